/*
 * Tests the Google sync service page through an HTTP host started by the Server fixture. Requests
 * go to Service.aspx with the Gartarel login, the Google user and a session id; the Google account
 * is a folder of JSON files, written here through GoogleFile. Test data is written straight into
 * the database with Insert and AddItem, and the results are checked both in the account files and
 * in the database. STORE_USER_CONSENT has to come before the commands that need the account.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using SyncTests;
using Xunit;

namespace GoogleSyncService.Tests
{
    /// <summary>
    /// The Google sync page (009) served from 009_GoogleSyncService/GoogleSyncService, against the
    /// Google stand-in's account folder (GOOGLE_ACCOUNT_DIR, set for the host).
    /// </summary>
    public class ServiceTests : IClassFixture<ServiceTests.Server>
    {
        /// <summary>
        /// One host for all tests in the class. Its account folder is static, so the files of
        /// earlier tests stay in place.
        /// </summary>
        public class Server : SyncServer
        {
            public static readonly string AccountDir = Path.Combine(Path.GetTempPath(), "google-" + Guid.NewGuid().ToString("N"));
            public readonly string GoogleUser;

            /// <summary>
            /// WithAccount runs while the base constructor's arguments are evaluated, so
            /// GOOGLE_ACCOUNT_DIR is set before the host starts.
            /// </summary>
            public Server() : base(WithAccount("009_GoogleSyncService/GoogleSyncService"), System.Text.Encoding.Unicode)
            {
                GoogleUser = Login + "@example.org";
            }

            private static string WithAccount(string appFolder)
            {
                Environment.SetEnvironmentVariable("GOOGLE_ACCOUNT_DIR", AccountDir);
                return appFolder;
            }
        }

        /// <summary>
        /// Contacts group the user's config points to; the same value is used to check group lists
        /// and contact files.
        /// </summary>
        private const string MyContacts = "https://www.google.com/m8/feeds/groups/default/base/6";
        private readonly Server server;

        public ServiceTests(Server server)
        {
            this.server = server;
        }

        /// <summary>
        /// Every command carries the same credentials and the session id "s-" + login, which
        /// Status.aspx is later asked about.
        /// </summary>
        private string Post(string command, params string[] values)
        {
            return server.Post("Service.aspx", new[] { "command", command, "pimerouser", server.Login, "pimeropass", server.Password,
                "googleuser", server.GoogleUser, "sessionid", "s-" + server.Login }.Concat(values).ToArray());
        }

        private string StoreConsent()
        {
            // Stores a token response with fixed access and refresh values, which the other
            // commands then use for the account.
            return Post("STORE_USER_CONSENT", "tokenResponse", "{\"access_token\":\"x\",\"token_type\":\"Bearer\",\"expires_in\":3599,\"refresh_token\":\"y\",\"Issued\":\"2026-01-01T00:00:00\",\"IssuedUtc\":\"2026-01-01T00:00:00Z\"}");
        }

        /// <summary>A file of the Google account, as the stand-in keeps it.</summary>
        private static void GoogleFile(string path, string json)
        {
            // The path is relative to the account folder; missing directories are created first.
            path = Path.Combine(Server.AccountDir, path);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, json);
        }

        private static void Insert(string table, params object[] columnsAndValues)
        {
            string[] columns = Enumerable.Range(0, columnsAndValues.Length / 2).Select(i => (string)columnsAndValues[2 * i]).ToArray();
            object[] parameters = Enumerable.Range(0, columnsAndValues.Length).Select(i => i % 2 == 0 ? "@p" + i / 2 : columnsAndValues[i]).ToArray();
            SyncServer.Execute("INSERT INTO \"" + table + "\" (" + string.Join(", ", columns.Select(c => "\"" + c + "\"")) + ") VALUES ("
                + string.Join(", ", columns.Select((c, i) => "@p" + i)) + ")", parameters);
        }

        /// <summary>
        /// One item uses a single OID across SyncronizableItem, FolderItem and its own table, and a
        /// link row with a fresh OID ties it to the folder.
        /// </summary>
        private static void AddItem(int objectType, string linkTable, string folderId, string subject, string table, params object[] columnsAndValues)
        {
            string oid = Guid.NewGuid().ToString();
            Insert("SyncronizableItem", "OID", oid, "Created", DateTime.Now, "LastModified", DateTime.Now, "OptimisticLockField", 0, "ObjectType", objectType);
            Insert("FolderItem", "OID", oid, "Subject", subject, "Label", 0, "IsPrivate", "0");
            Insert(table, new object[] { "OID", oid }.Concat(columnsAndValues).ToArray());
            // A recurring item also needs its FolderApptItem row, or it is not read as an
            // appointment.
            if (table == "FolderRecurItem")
                Insert("FolderApptItem", "OID", oid);
            Insert(linkTable, "OID", Guid.NewGuid().ToString(), "Items", oid, "Folders", folderId, "OptimisticLockField", 0);
        }

        [Fact]
        public void ConsentAndFolderLists()
        {
            // Consent is stored first, because the other commands check it.
            Assert.Contains("<MESSAGE>ok</MESSAGE>", StoreConsent());
            Assert.Contains("<MESSAGE>ok</MESSAGE>", Post("TEST_USER_CONSENT"));
            Assert.Contains(server.ApptFolderId, Post("GET_GARTAREL_APPT_FOLDERS"));
            Assert.Contains(server.ContactFolderId, Post("GET_GARTAREL_CONTACT_FOLDERS"));
            // The Google appointment folder list has to name the account's user.
            Assert.Contains(server.GoogleUser, Post("GET_GOOGLE_APPT_FOLDERS"));
            string groups = Post("GET_GOOGLE_CONTACT_FOLDERS");
            Assert.Contains(MyContacts, groups);
            Assert.Contains("My Contacts", groups);
        }

        [Fact]
        public void SyncAllMovesAppointmentsAndContactsBothWays()
        {
            StoreConsent();
            // Tomorrow, so the events lie ahead of the sync run.
            DateTime day = DateTime.Today.AddDays(1);
            // The user name is escaped, as the account folder names the calendar.
            string calendar = Path.Combine("calendars", Uri.EscapeDataString(server.GoogleUser));
            GoogleFile(Path.Combine(calendar, "calendar.json"), "{\"id\":\"" + server.GoogleUser + "\",\"summary\":\"Eva\",\"accessRole\":\"owner\"}");
            GoogleFile(Path.Combine("contacts", "groups", "6.json"), "{\"id\":\"http://www.google.com/m8/feeds/groups/default/base/6\",\"title\":\"System Group: My Contacts\"}");
            // Two items of each kind on each side. Google events run from 9–10 and 10–11; local
            // events run from 14–15 and 15–16 (hour 8 + i and 13 + i).
            for (int i = 1; i <= 2; i++)
            {
                GoogleFile(Path.Combine(calendar, "events", "g" + i + ".json"), "{\"id\":\"g" + i + "\",\"summary\":\"Google event " + i + "\",\"location\":\"Online\"," +
                    "\"start\":{\"dateTime\":\"" + day.AddHours(8 + i).ToString("s") + "\"},\"end\":{\"dateTime\":\"" + day.AddHours(9 + i).ToString("s") + "\"}}");
                GoogleFile(Path.Combine("contacts", "entries", "c" + i + ".json"), "{\"id\":\"http://www.google.com/m8/feeds/contacts/default/base/c" + i + "\"," +
                    "\"name\":{\"givenName\":\"Gina\",\"familyName\":\"Google" + i + "\"},\"groupMembership\":[{\"href\":\"http://www.google.com/m8/feeds/groups/default/base/6\"}]}");
                AddItem(13, "FolderApptItemItems_Ap_DFF0F5F4", server.ApptFolderId, "Local event " + i, "FolderRecurItem",
                    "Start", day.AddHours(13 + i), "End", day.AddHours(14 + i), "IsRecurrening", "0", "AllDay", "0", "Location", "Office", "Status", 2, "AppointmentType", 0);
                AddItem(14, "FolderContactItemItems_E07C250E", server.ContactFolderId, null, "FolderContactItem", "Firstname", "Lars", "Lastname", "Local" + i);
            }
            // Sets the user's Google sync settings, built from the account, both folder ids and
            // the contacts group.
            SyncServer.Execute("UPDATE \"User\" SET \"XConfigGoogle\" = @config WHERE OID = @oid", "@oid", server.UserId, "@config",
                server.GoogleUser + "------1---1---1---" + server.ApptFolderId + "%%%" + server.GoogleUser + "---1---" + server.ContactFolderId + "%%%" + MyContacts);

            // One run has to move both kinds of item in both directions.
            string result = Post("SYNC_ALL");

            Assert.Contains("Google event 2", result);
            Assert.Contains("Local event 2", result);
            string[] events = Directory.GetFiles(Path.Combine(Server.AccountDir, calendar, "events")).Select(File.ReadAllText).ToArray();
            // Four event files: the two Google events and the two local ones written to the
            // account.
            Assert.Equal(4, events.Length);
            // The local event 1 file has to carry its start of day + 14 h.
            Assert.Single(events, e => e.Contains("\"Local event 1\"") && e.Contains(day.AddHours(14).ToString("s")));
            DataTable appts = SyncServer.Query("SELECT FI.\"Subject\", FRI.\"Start\" FROM \"FolderItem\" FI JOIN \"FolderRecurItem\" FRI ON FRI.OID = FI.OID " +
                "JOIN \"FolderApptItemItems_Ap_DFF0F5F4\" L ON L.\"Items\" = FI.OID WHERE L.\"Folders\" = @f ORDER BY FRI.\"Start\"", "@f", server.ApptFolderId);
            // Ordered by start at 9, 10, 14 and 15 h, so the Google events come first.
            Assert.Equal(new[] { "Google event 1", "Google event 2", "Local event 1", "Local event 2" }, appts.Rows.Cast<DataRow>().Select(r => (string)r["Subject"]));
            Assert.Equal(day.AddHours(9), appts.Rows[0]["Start"]);

            string[] contacts = Directory.GetFiles(Path.Combine(Server.AccountDir, "contacts", "entries")).Select(File.ReadAllText).ToArray();
            Assert.Equal(4, contacts.Length);
            Assert.Single(contacts, c => c.Contains("\"Local2\"") && c.Contains(MyContacts.Replace("https", "")));
            DataTable names = SyncServer.Query("SELECT C.\"Lastname\" FROM \"FolderContactItem\" C JOIN \"FolderContactItemItems_E07C250E\" L ON L.\"Items\" = C.OID " +
                "WHERE L.\"Folders\" = @f ORDER BY C.\"Lastname\"", "@f", server.ContactFolderId);
            // Both imported contacts and both local ones are now in the folder.
            Assert.Equal(new[] { "Google1", "Google2", "Local1", "Local2" }, names.Rows.Cast<DataRow>().Select(r => (string)r["Lastname"]));

            string status = server.Post("Status.aspx", "sessionid", "s-" + server.Login);
            // The status for the same session reports 100 and Finished once the run is over.
            Assert.StartsWith("100\nFinished", status);

            // Both sides now agree: the next run changes nothing.
            string again = Post("SYNC_ALL");
            // No Entry element means nothing was sent in either direction.
            Assert.DoesNotContain("<Entry>", again);
        }

        [Fact]
        public void UnknownUserIsRefused()
        {
            // Sent without a session id and with an unknown login.
            string reply = server.Post("Service.aspx", "command", "LOGIN_CHECK", "pimerouser", "nobody-" + server.Login, "pimeropass", "x", "googleuser", server.GoogleUser);
            Assert.Contains("Gartarel user does not exist", reply);
        }
    }
}
