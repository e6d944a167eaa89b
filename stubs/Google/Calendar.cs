// Stand-in for Google.Apis.Calendar.v3 (not served by NuGet): the calendar service works on the
// local account folder (see Account.cs) instead of Google's servers. The base classes
// (BaseClientService, UserCredential) are the real ones from Google.Apis / Google.Apis.Auth.
// Holds only the members this project calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Calendar.v3.Data;
using Google.Apis.Services;
using Newtonsoft.Json;

namespace Google.Apis.Calendar.v3
{
    public class CalendarService : BaseClientService
    {
        public static class Scope
        {
            public const string Calendar = "https://www.googleapis.com/auth/calendar";
        }

        /// <summary>
        /// The credential is read only for its UserId, which picks the local account folder;
        /// nothing is sent to Google, whereas the real service uses the credential to authorize
        /// every request.
        /// </summary>
        public CalendarService(Initializer initializer) : base(initializer)
        {
            UserCredential credential = initializer.HttpClientInitializer as UserCredential;
            string user = credential != null ? credential.UserId : null;
            CalendarList = new CalendarListResource(this, user);
            Events = new EventsResource(this, user);
        }

        public virtual CalendarListResource CalendarList { get; private set; }
        public virtual EventsResource Events { get; private set; }

        public override string Name { get { return "calendar"; } }
        public override string BaseUri { get { return "https://www.googleapis.com/calendar/v3/"; } }
        public override string BasePath { get { return "calendar/v3/"; } }
        public override IList<string> Features { get { return new string[0]; } }

        internal string CalendarDir(string user, string calendarId)
        {
            string dir = Path.Combine(GoogleAccount.Calendars(user), GoogleAccount.FileName(calendarId ?? ""));
            if (string.IsNullOrEmpty(calendarId) || !File.Exists(Path.Combine(dir, "calendar.json")))
                throw Error(HttpStatusCode.NotFound, "Calendar not found: " + calendarId);
            return dir;
        }

        internal GoogleApiException Error(HttpStatusCode status, string message)
        {
            return new GoogleApiException(Name, message) { HttpStatusCode = status };
        }
    }

    public class CalendarListResource
    {
        readonly CalendarService service;
        readonly string user;

        internal CalendarListResource(CalendarService service, string user)
        {
            this.service = service;
            this.user = user;
        }

        public virtual ListRequest List() { return new ListRequest(this); }
        public virtual GetRequest Get(string calendarId) { return new GetRequest(this, calendarId); }

        public class ListRequest
        {
            readonly CalendarListResource r;
            internal ListRequest(CalendarListResource r) { this.r = r; }

            public CalendarList Execute()
            {
                var items = Directory.GetDirectories(GoogleAccount.Calendars(r.user)).OrderBy(d => d, StringComparer.Ordinal)
                    .Select(d => Path.Combine(d, "calendar.json")).Where(File.Exists)
                    .Select(GoogleAccount.Read<CalendarListEntry>).ToList();
                return new CalendarList { Items = items };
            }
        }

        public class GetRequest
        {
            readonly CalendarListResource r;
            readonly string calendarId;
            internal GetRequest(CalendarListResource r, string calendarId) { this.r = r; this.calendarId = calendarId; }

            public CalendarListEntry Execute()
            {
                return GoogleAccount.Read<CalendarListEntry>(Path.Combine(r.service.CalendarDir(r.user, calendarId), "calendar.json"));
            }
        }
    }

    public class EventsResource
    {
        readonly CalendarService service;
        readonly string user;

        internal EventsResource(CalendarService service, string user)
        {
            this.service = service;
            this.user = user;
        }

        string EventFile(string calendarId, string eventId)
        {
            return Path.Combine(service.CalendarDir(user, calendarId), "events", GoogleAccount.FileName(eventId ?? ""));
        }

        string ExistingEventFile(string calendarId, string eventId)
        {
            string file = EventFile(calendarId, eventId) + ".json";
            if (string.IsNullOrEmpty(eventId) || !File.Exists(file))
                throw service.Error(HttpStatusCode.NotFound, "Event not found: " + eventId);
            return file;
        }

        public virtual ListRequest List(string calendarId) { return new ListRequest(this, calendarId); }
        public virtual InsertRequest Insert(Event body, string calendarId) { return new InsertRequest(this, body, calendarId); }
        public virtual UpdateRequest Update(Event body, string calendarId, string eventId) { return new UpdateRequest(this, body, calendarId, eventId); }
        public virtual DeleteRequest Delete(string calendarId, string eventId) { return new DeleteRequest(this, calendarId, eventId); }

        public class ListRequest
        {
            readonly EventsResource r;
            readonly string calendarId;
            internal ListRequest(EventsResource r, string calendarId) { this.r = r; this.calendarId = calendarId; }

            /// <summary>
            /// MaxResults only cuts the list and PageToken is never read, so one call returns every
            /// matching event and NextPageToken stays null; the real service returns its results
            /// one page at a time.
            /// </summary>
            public virtual int? MaxResults { get; set; }
            public virtual string PageToken { get; set; }
            /// <summary>Lower bound (exclusive) for an event's end time.</summary>
            public virtual DateTime? TimeMin { get; set; }
            /// <summary>Upper bound (exclusive) for an event's start time.</summary>
            public virtual DateTime? TimeMax { get; set; }

            public Events Execute()
            {
                IEnumerable<Event> items = GoogleAccount.ReadAll<Event>(Path.Combine(r.service.CalendarDir(r.user, calendarId), "events"));
                // The bounds compare only each stored event's own start and end, and recurrence
                // rules are not expanded, whereas the real service also returns a recurring event
                // when any of its instances falls in the range.
                if (TimeMin.HasValue)
                    items = items.Where(e => e.End == null || e.End.Value() > TimeMin.Value);
                if (TimeMax.HasValue)
                    items = items.Where(e => e.Start == null || e.Start.Value() < TimeMax.Value);
                if (MaxResults.HasValue)
                    items = items.Take(MaxResults.Value);
                return new Events { Items = items.ToList() };
            }
        }

        public class InsertRequest
        {
            readonly EventsResource r;
            readonly Event body;
            readonly string calendarId;
            internal InsertRequest(EventsResource r, Event body, string calendarId) { this.r = r; this.body = body; this.calendarId = calendarId; }

            public Event Execute()
            {
                string id = string.IsNullOrEmpty(body.Id) ? Guid.NewGuid().ToString("N") : body.Id;
                string file = r.EventFile(calendarId, id) + ".json";
                if (File.Exists(file))
                    throw r.service.Error(HttpStatusCode.Conflict, "The requested identifier already exists: " + id);
                Event stored = GoogleAccount.Copy(body);
                stored.Id = id;
                GoogleAccount.Write(file, stored);
                return GoogleAccount.Copy(stored);
            }
        }

        public class UpdateRequest
        {
            readonly EventsResource r;
            readonly Event body;
            readonly string calendarId, eventId;
            internal UpdateRequest(EventsResource r, Event body, string calendarId, string eventId) { this.r = r; this.body = body; this.calendarId = calendarId; this.eventId = eventId; }

            public Event Execute()
            {
                string file = r.ExistingEventFile(calendarId, eventId);
                Event stored = GoogleAccount.Copy(body);
                stored.Id = eventId;
                GoogleAccount.Write(file, stored);
                return GoogleAccount.Copy(stored);
            }
        }

        public class DeleteRequest
        {
            readonly EventsResource r;
            readonly string calendarId, eventId;
            internal DeleteRequest(EventsResource r, string calendarId, string eventId) { this.r = r; this.calendarId = calendarId; this.eventId = eventId; }

            public string Execute()
            {
                File.Delete(r.ExistingEventFile(calendarId, eventId));
                return "";
            }
        }
    }
}

namespace Google.Apis.Calendar.v3.Data
{
    public class CalendarList
    {
        [JsonProperty("items")] public virtual IList<CalendarListEntry> Items { get; set; }
    }

    public class CalendarListEntry
    {
        [JsonProperty("id")] public virtual string Id { get; set; }
        [JsonProperty("summary")] public virtual string Summary { get; set; }
        [JsonProperty("accessRole")] public virtual string AccessRole { get; set; }
    }

    public class Events
    {
        [JsonProperty("items")] public virtual IList<Event> Items { get; set; }
        [JsonProperty("nextPageToken")] public virtual string NextPageToken { get; set; }
    }

    public class Event
    {
        [JsonProperty("id")] public virtual string Id { get; set; }
        [JsonProperty("summary")] public virtual string Summary { get; set; }
        [JsonProperty("description")] public virtual string Description { get; set; }
        [JsonProperty("location")] public virtual string Location { get; set; }
        [JsonProperty("start")] public virtual EventDateTime Start { get; set; }
        [JsonProperty("end")] public virtual EventDateTime End { get; set; }
        [JsonProperty("recurrence")] public virtual IList<string> Recurrence { get; set; }
    }

    public class EventDateTime
    {
        /// <summary>"yyyy-MM-dd" for an all-day event.</summary>
        [JsonProperty("date")] public virtual string Date { get; set; }
        [JsonProperty("dateTime")] public virtual DateTime? DateTime { get; set; }

        internal System.DateTime Value()
        {
            return Date != null ? System.DateTime.ParseExact(Date, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture)
                                : DateTime.GetValueOrDefault();
        }
    }
}
