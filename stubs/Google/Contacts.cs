// Stand-in for the Google Data API contacts library (Google.GData.Client, .Contacts, .Extensions and
// Google.Contacts; not served by NuGet, and Google's feed is retired): the contacts request works on
// the local account folder (see Account.cs). Holds only the members this project calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Google.GData.Client;
using Google.GData.Contacts;
using Google.GData.Extensions;
using Newtonsoft.Json;

namespace Google.GData.Client
{
    /// <summary>An entry of a feed; its Id is the entry's URL, ending in the short id.</summary>
    public abstract class Entry
    {
        [JsonProperty("id")] public string Id { get; set; }

        internal static string ShortId(string url)
        {
            return url == null ? "" : url.Substring(url.LastIndexOf('/') + 1);
        }
    }

    public class Feed<T> where T : Entry
    {
        internal Feed(IEnumerable<T> entries) { Entries = entries; }
        public IEnumerable<T> Entries { get; private set; }
    }

    public class OAuth2Parameters
    {
        public string AccessToken { get; set; }
    }

    public class RequestSettings
    {
        /// <summary>
        /// Both constructors drop their arguments, and AutoPaging is never read: every request here
        /// returns all stored entries at once, while the real library fetches one page per request
        /// unless AutoPaging is set.
        /// </summary>
        public RequestSettings(string applicationName, OAuth2Parameters parameters) { }
        public RequestSettings(string applicationName, string userName, string password) { }
        public bool AutoPaging { get; set; }
    }

    public class GDataRequestException : Exception
    {
        /// <summary>
        /// ResponseString holds only the message here; the real exception carries the body of the
        /// server's HTTP response.
        /// </summary>
        public GDataRequestException(string message) : base(message) { ResponseString = message; }
        public string ResponseString { get; private set; }
    }
}

namespace Google.GData.Extensions
{
    public class Name
    {
        [JsonProperty("givenName")] public string GivenName { get; set; }
        [JsonProperty("familyName")] public string FamilyName { get; set; }
        [JsonProperty("fullName")] public string FullName { get; set; }
    }

    public class PhoneNumber
    {
        public PhoneNumber() { }
        public PhoneNumber(string value) { Value = value; }
        [JsonProperty("rel")] public string Rel { get; set; }
        [JsonProperty("value")] public string Value { get; set; }
    }

    public class EMail
    {
        public EMail() { }
        public EMail(string address) { Address = address; }
        [JsonProperty("rel")] public string Rel { get; set; }
        [JsonProperty("address")] public string Address { get; set; }
    }

    public class StructuredPostalAddress
    {
        [JsonProperty("rel")] public string Rel { get; set; }
        [JsonProperty("street")] public string Street { get; set; }
        [JsonProperty("postcode")] public string Postcode { get; set; }
        [JsonProperty("city")] public string City { get; set; }
        [JsonProperty("country")] public string Country { get; set; }
        /// <summary>Lines "street", "postcode city", "country"; made by the server when a client
        /// sends only the parts.</summary>
        [JsonProperty("formattedAddress")] public string FormattedAddress { get; set; }
    }

    public class Organization
    {
        [JsonProperty("rel")] public string Rel { get; set; }
        [JsonProperty("name")] public string Name { get; set; }
        [JsonProperty("department")] public string Department { get; set; }
        [JsonProperty("title")] public string Title { get; set; }
    }

    public static class OrganizationRelationships
    {
        public const string IsWork = "http://schemas.google.com/g/2005#work";
    }
}

namespace Google.GData.Contacts
{
    public static class ContactsRelationships
    {
        const string ns = "http://schemas.google.com/g/2005#";
        public const string IsHome = ns + "home";
        public const string IsWork = ns + "work";
        public const string IsMobile = ns + "mobile";
        public const string IsMain = ns + "main";
        public const string IsHomeFax = ns + "home_fax";
        public const string IsWorkFax = ns + "work_fax";
        public const string IsPager = ns + "pager";
        public const string IsOther = ns + "other";
    }

    public class GroupMembership
    {
        [JsonProperty("href")] public string HRef { get; set; }
    }

    public class Website
    {
        [JsonProperty("rel")] public string Rel { get; set; }
        [JsonProperty("href")] public string Href { get; set; }
    }

    public class ContactEntry
    {
        /// <summary>"yyyy-MM-dd".</summary>
        [JsonProperty("birthday")] public string Birthday { get; set; }
        [JsonProperty("websites")] public List<Website> Websites { get; private set; } = new List<Website>();
    }

    public class ContactsQuery
    {
        public ContactsQuery(string uri) { Uri = uri; }
        public string Uri { get; private set; }
        public int NumberToRetrieve { get; set; }
        /// <summary>Id (URL) of the group whose members are asked for.</summary>
        public string Group { get; set; }

        public static string CreateContactsUri(string user)
        {
            return "https://www.google.com/m8/feeds/contacts/" + user + "/full";
        }
    }
}

namespace Google.Contacts
{
    public class Contact : Entry
    {
        internal const string IdBase = "http://www.google.com/m8/feeds/contacts/default/base/";

        [JsonProperty("name")] public Name Name { get; private set; } = new Name();
        [JsonProperty("content")] public string Content { get; set; }
        [JsonProperty("entry")] public ContactEntry ContactEntry { get; private set; } = new ContactEntry();
        [JsonProperty("phoneNumbers")] public List<PhoneNumber> Phonenumbers { get; private set; } = new List<PhoneNumber>();
        [JsonProperty("emails")] public List<EMail> Emails { get; private set; } = new List<EMail>();
        [JsonProperty("postalAddresses")] public List<StructuredPostalAddress> PostalAddresses { get; private set; } = new List<StructuredPostalAddress>();
        [JsonProperty("organizations")] public List<Organization> Organizations { get; private set; } = new List<Organization>();
        [JsonProperty("groupMembership")] public List<GroupMembership> GroupMembership { get; private set; } = new List<GroupMembership>();
    }

    public class Group : Entry
    {
        internal const string IdBase = "http://www.google.com/m8/feeds/groups/default/base/";

        [JsonProperty("title")] public string Title { get; set; }
    }

    public class ContactsRequest
    {
        /// <summary>
        /// The settings are ignored, so no account or token is checked, and the feed and entry URIs
        /// passed to the calls below choose nothing; only the short id at the end of an entry's Id
        /// picks its file.
        /// </summary>
        public ContactsRequest(RequestSettings settings) { }

        static string Dir<T>()
        {
            return Path.Combine(GoogleAccount.Contacts(), typeof(T) == typeof(Group) ? "groups" : "entries");
        }

        static string File<T>(string id)
        {
            return Path.Combine(Dir<T>(), GoogleAccount.FileName(Entry.ShortId(id)) + ".json");
        }

        static string ExistingFile<T>(string id)
        {
            string file = File<T>(id);
            if (Entry.ShortId(id) == "" || !System.IO.File.Exists(file))
                throw new GDataRequestException(typeof(T).Name + " not found: " + id);
            return file;
        }

        /// <summary>The contacts; with query.Group only the members of that group (group ids are
        /// matched by their short id, so http and https forms of the URL both match).</summary>
        public Feed<T> Get<T>(ContactsQuery query) where T : Entry
        {
            IEnumerable<T> entries = GoogleAccount.ReadAll<T>(Dir<T>());
            if (!string.IsNullOrEmpty(query.Group))
                entries = entries.Where(e => !(e is Contact) ||
                    ((Contact)(Entry)e).GroupMembership.Any(m => Entry.ShortId(m.HRef) == Entry.ShortId(query.Group)));
            if (query.NumberToRetrieve > 0)
                entries = entries.Take(query.NumberToRetrieve);
            return new Feed<T>(entries.ToList());
        }

        public Feed<Group> GetGroups()
        {
            return new Feed<Group>(GoogleAccount.ReadAll<Group>(Dir<Group>()));
        }

        public T Retrieve<T>(Uri uri) where T : Entry
        {
            return GoogleAccount.Read<T>(ExistingFile<T>(uri.ToString()));
        }

        public T Insert<T>(Uri feedUri, T entry) where T : Entry
        {
            T stored = GoogleAccount.Copy(entry);
            stored.Id = (typeof(T) == typeof(Group) ? Group.IdBase : Contact.IdBase) + Guid.NewGuid().ToString("N");
            Save(File<T>(stored.Id), stored);
            return GoogleAccount.Copy(stored);
        }

        /// <summary>
        /// The entry is stored as sent, with no version check. Delete likewise removes the file
        /// without one. The real service rejects an update or delete of an entry that has changed
        /// since it was read.
        /// </summary>
        public T Update<T>(T entry) where T : Entry
        {
            T stored = GoogleAccount.Copy(entry);
            Save(ExistingFile<T>(entry.Id), stored);
            return GoogleAccount.Copy(stored);
        }

        public void Delete<T>(T entry) where T : Entry
        {
            System.IO.File.Delete(ExistingFile<T>(entry.Id));
        }

        /// <summary>Stores an entry; the server fills in an address's formatted text from its
        /// parts when the client did not send one.</summary>
        static void Save(string file, Entry entry)
        {
            Contact contact = entry as Contact;
            if (contact != null)
                foreach (StructuredPostalAddress a in contact.PostalAddresses.Where(a => string.IsNullOrEmpty(a.FormattedAddress)))
                    a.FormattedAddress = string.Join("\n", new[] { a.Street, ((a.Postcode ?? "") + " " + (a.City ?? "")).Trim(), a.Country }
                                                           .Where(l => !string.IsNullOrEmpty(l)));
            GoogleAccount.Write(file, entry);
        }
    }
}
