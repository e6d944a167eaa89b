// Stand-in for the Google account behind the Calendar v3 and GData Contacts services (no Google
// server can be reached here). The account is a local folder named by the environment variable
// GOOGLE_ACCOUNT_DIR; calendars, events, contact groups and contacts are JSON files in it:
//   calendars/<calendarId>/calendar.json, calendars/<calendarId>/events/<eventId>.json,
//   contacts/groups/<groupId>.json, contacts/entries/<contactId>.json
// Holds only what the stand-in services of this project need.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace Google
{
    internal static class GoogleAccount
    {
        public const string DirVariable = "GOOGLE_ACCOUNT_DIR";

        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            NullValueHandling = NullValueHandling.Ignore,
            DateTimeZoneHandling = DateTimeZoneHandling.RoundtripKind,
            DateParseHandling = DateParseHandling.None,
            Formatting = Formatting.Indented
        };

        public static string Root()
        {
            string root = Environment.GetEnvironmentVariable(DirVariable);
            if (string.IsNullOrEmpty(root))
                throw new InvalidOperationException("The Google account folder is not set (environment variable " + DirVariable + ").");
            return root;
        }

        /// <summary>The calendars folder. A new account gets its primary calendar, whose id is the
        /// user's address, as Google gives every account.</summary>
        public static string Calendars(string user)
        {
            string dir = Path.Combine(Root(), "calendars");
            if (!Directory.Exists(dir))
            {
                string id = string.IsNullOrEmpty(user) ? "primary" : user;
                Write(Path.Combine(dir, FileName(id), "calendar.json"),
                      new Apis.Calendar.v3.Data.CalendarListEntry { Id = id, Summary = id, AccessRole = "owner" });
            }
            return dir;
        }

        /// <summary>The contacts folder. A new account gets the four system groups.</summary>
        public static string Contacts()
        {
            string dir = Path.Combine(Root(), "contacts");
            if (!Directory.Exists(Path.Combine(dir, "groups")))
            {
                string[][] system = { new[] { "6", "My Contacts" }, new[] { "d", "Friends" }, new[] { "e", "Family" }, new[] { "f", "Coworkers" } };
                foreach (string[] g in system)
                    Write(Path.Combine(dir, "groups", g[0] + ".json"),
                          new Google.Contacts.Group { Id = Google.Contacts.Group.IdBase + g[0], Title = "System Group: " + g[1] });
            }
            return dir;
        }

        /// <summary>An id as a file name ('/' and other unsafe characters escaped).</summary>
        public static string FileName(string id)
        {
            return Uri.EscapeDataString(id);
        }

        public static T Read<T>(string file)
        {
            return JsonConvert.DeserializeObject<T>(File.ReadAllText(file), settings);
        }

        public static List<T> ReadAll<T>(string dir)
        {
            if (!Directory.Exists(dir))
                return new List<T>();
            return Directory.GetFiles(dir, "*.json").OrderBy(f => f, StringComparer.Ordinal).Select(Read<T>).ToList();
        }

        /// <summary>A detached copy, as a client gets it back from the server.</summary>
        public static T Copy<T>(T value)
        {
            return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(value, settings), settings);
        }

        public static void Write(string file, object value)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, JsonConvert.SerializeObject(value, settings));
        }
    }
}
