/*
 * Runs the device sync page over HTTP against a shared SyncServer fixture and checks both the XML
 * it answers and the rows it leaves in the database. Post puts the command and the fixture's login
 * ahead of each test's own name/value pairs. Record packs one device item into the wire format,
 * and Unix gives the epoch seconds that format uses for times. The sync tests seed an item
 * straight into the tables, send device items, read the merged rows back, confirm an id mapping,
 * then resend everything to show that a settled folder yields no work.
 */
using System;
using System.Data;
using System.Web;
using SyncTests;
using Xunit;

namespace SyncService.Tests
{
    /// <summary>
    /// The iPhone XML sync page (019) served from 019_SyncService/GartarelSyncService.
    /// </summary>
    public class ServiceTests : IClassFixture<ServiceTests.Server>
    {
        /// <summary>
        /// xUnit hands one instance to every test in the class, so the row counts asserted later
        /// hold only because no other test here adds items to the same folders.
        /// </summary>
        public class Server : SyncServer
        {
            // The page answers in UTF-16 (OutputHelper.WriteResponse).
            public Server() : base("019_SyncService/GartarelSyncService", System.Text.Encoding.Unicode) { }
        }

        private readonly Server server;

        public ServiceTests(Server server)
        {
            this.server = server;
        }

        /// <summary>
        /// The four fixed pairs fill indexes 0 to 7, so Post("LOGIN_CHECK") sends just those 8
        /// strings, and any caller pairs are copied in from index 8, after the login fields.
        /// </summary>
        private string Post(string command, params string[] values)
        {
            string[] all = new string[8 + values.Length];
            new[] { "command", command, "remoteHost", "device-" + server.Login, "user", server.Login, "pass", server.Password }.CopyTo(all, 0);
            values.CopyTo(all, 8);
            return server.Post("Service.aspx", all);
        }

        /// <summary>
        /// Only values are URL-encoded, so spaces, ampersands and accents cannot clash with the
        /// {__} and {--} separators: "ttl", "Lunch &amp; talk" becomes ttl{__}Lunch+%26+talk. A
        /// trailing key without a value is dropped by the halved length.
        /// </summary>
        private static string Record(params string[] keysAndValues)
        {
            string[] props = new string[keysAndValues.Length / 2];
            for (int i = 0; i < props.Length; i++)
                props[i] = keysAndValues[2 * i] + "{__}" + HttpUtility.UrlEncode(keysAndValues[2 * i + 1]);
            return string.Join("{--}", props);
        }

        /// <summary>
        /// Uses the machine's local offset for that date, so a 09:00 start in a zone one hour ahead
        /// of UTC gives the seconds of 08:00 UTC, matching how the page reports stored local times.
        /// </summary>
        private static string Unix(DateTime local)
        {
            return new DateTimeOffset(local).ToUnixTimeSeconds().ToString();
        }

        [Fact]
        public void LoginCheckAcceptsTheRightPasswordOnly()
        {
            Assert.Contains("<MESSAGE>Login successful!</MESSAGE>", Post("LOGIN_CHECK"));
            // Built by hand because Post always sends the fixture's real password.
            string bad = server.Post("Service.aspx", "command", "LOGIN_CHECK", "remoteHost", "d", "user", server.Login, "pass", "wrong");
            Assert.Contains("Invalid user or password", bad);
        }

        [Fact]
        public void FoldersListsTheUsersFolders()
        {
            string appt = Post("GET_GARTAREL_APPT_FOLDERS");
            Assert.Contains("<GARTAREL_FOLDER_ID>" + server.ApptFolderId + "</GARTAREL_FOLDER_ID>", appt);
            // The appointment list must not carry the contact folder's id anywhere.
            Assert.DoesNotContain(server.ContactFolderId, appt);
            Assert.Contains("<GARTAREL_FOLDER_ID>" + server.ContactFolderId + "</GARTAREL_FOLDER_ID>", Post("GET_GARTAREL_CONTACT_FOLDERS"));
        }

        [Fact]
        public void UnknownFolderIsRefused()
        {
            // The batch holds no items (apptCount 0), so the refusal can come only from the
            // freshly made folder id that matches no folder.
            Assert.Contains("Gartarel folder does not exist", Post("SYNC_APPTS", "folderId", Guid.NewGuid().ToString(), "version", "4", "apptCount", "0", "SCOPEFROM", "-1", "SCOPETO", "1"));
        }

        [Fact]
        public void AppointmentsSyncBothWays()
        {
            DateTime day = DateTime.Today.AddDays(1);
            string lid = Guid.NewGuid().ToString();
            // Seeds a 9:00 to 10:00 appointment by hand across the base sync row, the shared item
            // fields, the time fields, the appointment row and the link row that puts it in the
            // fixture's folder.
            SyncServer.Execute("INSERT INTO \"SyncronizableItem\" (OID, \"Created\", \"LastModified\", \"OptimisticLockField\", \"ObjectType\") VALUES (@oid, CURRENT_TIMESTAMP, CURRENT_TIMESTAMP, 0, 13)", "@oid", lid);
            SyncServer.Execute("INSERT INTO \"FolderItem\" (OID, \"Subject\", \"Description\", \"Label\", \"IsPrivate\") VALUES (@oid, 'Review', 'at the office', 0, '0')", "@oid", lid);
            SyncServer.Execute("INSERT INTO \"FolderRecurItem\" (OID, \"Start\", \"End\", \"IsRecurrening\", \"AllDay\", \"Location\", \"Status\", \"AppointmentType\") VALUES (@oid, @s, @e, '0', '0', 'Room 1', 2, 0)", "@oid", lid, "@s", day.AddHours(9), "@e", day.AddHours(10));
            SyncServer.Execute("INSERT INTO \"FolderApptItem\" (OID) VALUES (@oid)", "@oid", lid);
            SyncServer.Execute("INSERT INTO \"FolderApptItemItems_Ap_DFF0F5F4\" (OID, \"Items\", \"Folders\") VALUES (@oid, @item, @folder)", "@oid", Guid.NewGuid().ToString(), "@item", lid, "@folder", server.ApptFolderId);

            string a0 = Record("id", "ios-1", "sd", Unix(day.AddHours(12)), "ed", Unix(day.AddHours(13)), "ttl", "Lunch & talk", "nts", "with Anna", "loc", "Café", "ad", "0", "recType", "0");
            string a1 = Record("id", "ios-2", "sd", Unix(day.AddHours(15)), "ed", Unix(day.AddHours(16)), "ttl", "Call", "nts", "", "loc", "", "ad", "0", "recType", "0");
            string[] scope = { "folderId", server.ApptFolderId, "version", "4", "SCOPEFROM", "-7", "SCOPETO", "7" };

            string reply = Post("SYNC_APPTS", Join(scope, "apptCount", "2", "appt_0", a0, "appt_1", a1));
            Assert.Contains("<GARTAREL_ID>" + lid + "</GARTAREL_ID>", reply);
            Assert.Contains("<TITLE>Review</TITLE>", reply);
            Assert.Contains("<START_DATE>" + Unix(day.AddHours(9)) + "</START_DATE>", reply);
            Assert.Contains("<ACTION_SERVER>new</ACTION_SERVER><EVENT_IDENTIFIER_SERVER>ios-1</EVENT_IDENTIFIER_SERVER>", reply);
            Assert.Contains("<ACTION_SERVER>new</ACTION_SERVER><EVENT_IDENTIFIER_SERVER>ios-2</EVENT_IDENTIFIER_SERVER>", reply);

            // Ordering by Start fixes the positions: the seeded 9:00 item is row 0, the 12:00
            // device item is row 1 and the 15:00 one is row 2, so the decoded text and the local
            // start can be checked by index.
            DataTable stored = SyncServer.Query("SELECT FI.\"Subject\", FI.\"Description\", FRI.\"Location\", FRI.\"Start\", L.\"Folders\" FROM \"FolderItem\" FI JOIN \"FolderRecurItem\" FRI ON FRI.OID = FI.OID JOIN \"FolderApptItemItems_Ap_DFF0F5F4\" L ON L.\"Items\" = FI.OID WHERE L.\"Folders\" = @f ORDER BY FRI.\"Start\"", "@f", server.ApptFolderId);
            Assert.Equal(3, stored.Rows.Count);
            Assert.Equal("Lunch & talk", stored.Rows[1]["Subject"]);
            Assert.Equal("Café", stored.Rows[1]["Location"]);
            Assert.Equal(day.AddHours(12), stored.Rows[1]["Start"]);
            Assert.Equal("Call", stored.Rows[2]["Subject"]);

            // Mappings are LID{==}RID. Confirming ios-3 for the seeded item leaves its sync row
            // with that RID and CONFIRMED 1, giving three confirmed rows together with the two
            // device-made items.
            Post("SYNC_APPTS_OK", "folderId", server.ApptFolderId, "version", "4", "apptCount", "1", "mapping_0", lid + "{==}ios-3");
            DataTable res = SyncServer.Query("SELECT RID, CONFIRMED FROM SYNCRES_APPT WHERE LID = @lid", "@lid", lid);
            Assert.Equal("ios-3", res.Rows[0]["RID"]);
            Assert.Equal((short)1, res.Rows[0]["CONFIRMED"]);
            Assert.Equal(3, SyncServer.Query("SELECT * FROM SYNCRES_APPT WHERE FOLDEROID = @f AND CONFIRMED = 1", "@f", server.ApptFolderId).Rows.Count);

            // All three are now on both sides, unchanged: nothing left to do.
            string a2 = Record("id", "ios-3", "sd", Unix(day.AddHours(9)), "ed", Unix(day.AddHours(10)), "ttl", "Review", "nts", "at the office", "loc", "Room 1", "ad", "0", "recType", "0");
            // The seeded item comes back under its confirmed id with exactly the fields the server
            // sent, so all three records match their stored copies.
            string again = Post("SYNC_APPTS", Join(scope, "apptCount", "3", "appt_0", a0, "appt_1", a1, "appt_2", a2));
            Assert.Contains("<ACTION>empty</ACTION>", again);
            Assert.DoesNotContain("APPT_SERVER", again);
        }

        [Fact]
        public void ContactsSyncBothWays()
        {
            string lid = Guid.NewGuid().ToString();
            // Seeds a contact whose only phone row has type 1, which the reply must return as
            // P_WORK.
            SyncServer.Execute("INSERT INTO \"SyncronizableItem\" (OID, \"Created\", \"LastModified\", \"OptimisticLockField\", \"ObjectType\") VALUES (@oid, CURRENT_TIMESTAMP, CURRENT_TIMESTAMP, 0, 14)", "@oid", lid);
            SyncServer.Execute("INSERT INTO \"FolderItem\" (OID, \"Description\", \"Label\") VALUES (@oid, 'met at the fair', 0)", "@oid", lid);
            SyncServer.Execute("INSERT INTO \"FolderContactItem\" (OID, \"Firstname\", \"Lastname\", \"CompanyName\") VALUES (@oid, 'Karl', 'Meier', 'Meier GmbH')", "@oid", lid);
            SyncServer.Execute("INSERT INTO \"FolderContactItemItems_E07C250E\" (OID, \"Items\", \"Folders\") VALUES (@oid, @item, @folder)", "@oid", Guid.NewGuid().ToString(), "@item", lid, "@folder", server.ContactFolderId);
            SyncServer.Execute("INSERT INTO \"PhoneNumber\" (OID, \"Contact\", \"Number\", \"PhoneNumberType\") VALUES (@oid, @c, '+49 30 1234', 1)", "@oid", Guid.NewGuid().ToString(), "@c", lid);

            string c0 = Record("id", "abc-1", "fn", "Anna", "ln", "Mueller", "comp", "ACME", "p_mob", "0170 555", "e_wor", "anna@example.org", "note", "line1\nline2");
            string c1 = Record("id", "abc-2", "fn", "Max", "ln", "Maier", "p_wor", "030 777");
            // All three last names start with M, the letter sent as firstCharOfLastname.
            string[] batch = { "folderId", server.ContactFolderId, "version", "4", "firstCharOfLastname", "M" };

            string reply = Post("SYNC_CONTACTS", Join(batch, "contactCount", "2", "contact_0", c0, "contact_1", c1));
            Assert.Contains("<CONTACT_GARTAREL_ID>" + lid + "</CONTACT_GARTAREL_ID>", reply);
            Assert.Contains("<LASTNAME>Meier</LASTNAME>", reply);
            Assert.Contains("<P_WORK>+49 30 1234</P_WORK>", reply);
            Assert.Contains("<CONTACT_ACTION_SERVER>new</CONTACT_ACTION_SERVER><CONTACT_ID_SERVER>abc-1</CONTACT_ID_SERVER>", reply);
            Assert.Contains("<CONTACT_ACTION_SERVER>new</CONTACT_ACTION_SERVER><CONTACT_ID_SERVER>abc-2</CONTACT_ID_SERVER>", reply);

            DataTable anna = SyncServer.Query("SELECT FCI.OID, FCI.\"Firstname\", FCI.\"CompanyName\", FCI.\"Email1Address\", FI.\"Description\" FROM \"FolderContactItem\" FCI JOIN \"FolderItem\" FI ON FI.OID = FCI.OID JOIN \"FolderContactItemItems_E07C250E\" L ON L.\"Items\" = FCI.OID WHERE L.\"Folders\" = @f AND FCI.\"Lastname\" = 'Mueller'", "@f", server.ContactFolderId);
            Assert.Equal("Anna", anna.Rows[0]["Firstname"]);
            Assert.Equal("anna@example.org", anna.Rows[0]["Email1Address"]);
            // The device's bare line feed is stored as CR LF.
            Assert.Equal("line1\r\nline2", anna.Rows[0]["Description"]);
            // The mobile number is read from a PhoneNumber row of type 7 tied to the new contact's
            // OID.
            Assert.Equal("0170 555", SyncServer.Query("SELECT \"Number\" FROM \"PhoneNumber\" WHERE \"Contact\" = @c AND \"PhoneNumberType\" = 7", "@c", anna.Rows[0]["OID"]).Rows[0][0]);
            Assert.Single(SyncServer.Query("SELECT * FROM \"FolderContactItem\" FCI JOIN \"FolderContactItemItems_E07C250E\" L ON L.\"Items\" = FCI.OID WHERE L.\"Folders\" = @f AND FCI.\"Lastname\" = 'Maier'", "@f", server.ContactFolderId).Rows);

            Post("SYNC_CONTACTS_OK", "folderId", server.ContactFolderId, "version", "4", "contactCount", "1", "mapping_0", lid + "{==}abc-3");
            DataTable res = SyncServer.Query("SELECT RID, CONFIRMED FROM SYNCRES_CONTACT WHERE LID = @lid", "@lid", lid);
            Assert.Equal("abc-3", res.Rows[0]["RID"]);
            Assert.Equal((short)1, res.Rows[0]["CONFIRMED"]);

            // The seeded contact under its confirmed id abc-3, carrying the values the server
            // sent, so this third round finds nothing changed.
            string c2 = Record("id", "abc-3", "fn", "Karl", "ln", "Meier", "comp", "Meier GmbH", "p_wor", "+49 30 1234", "note", "met at the fair");
            string again = Post("SYNC_CONTACTS", Join(batch, "contactCount", "3", "contact_0", c0, "contact_1", c1, "contact_2", c2));
            Assert.Contains("<CONTACT_ACTION>empty</CONTACT_ACTION>", again);
            Assert.DoesNotContain("CONTACT_SERVER", again);
        }

        /// <summary>
        /// Keeps order, so the shared scope or batch fields go ahead of the item count and the
        /// items themselves.
        /// </summary>
        private static string[] Join(string[] first, params string[] more)
        {
            string[] all = new string[first.Length + more.Length];
            first.CopyTo(all, 0);
            more.CopyTo(all, first.Length);
            return all;
        }
    }
}
