/*
 * Exercises the second device sync page end to end through a fixture that adds a note folder and a
 * task folder for the test user next to the appointment and contact folders it already exposes.
 * Insert and AddItem write rows straight into the tables the page reads. Each sync test then posts
 * one device item and checks the reply and the stored rows. Post sends the login and protocol
 * version 1 with every request, and Record and Unix build the device's item format. Confirm runs
 * the closing id mapping and checks the sync record it leaves.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using SyncTests;
using Xunit;

namespace SyncServiceClasses.Tests
{
    /// <summary>
    /// The BlackBerry sync page (001) served from 001_SyncServiceClasses/BBSyncService: each item
    /// type goes both ways (one item made on the device, one in the folder) and the device then
    /// confirms the id it gave the folder's item.
    /// </summary>
    public class ServiceTests : IClassFixture<ServiceTests.Server>
    {
        public class Server : SyncServer
        {
            public readonly string NoteFolderId = Guid.NewGuid().ToString();
            public readonly string TaskFolderId = Guid.NewGuid().ToString();

            public Server() : base("001_SyncServiceClasses/BBSyncService", System.Text.Encoding.Unicode)
            {
                // Each folder takes three rows sharing one OID: a base sync row with ObjectType 2,
                // a Folder row named after its type and the login and owned by the fixture's user,
                // and a row in the table named like the type.
                foreach (string[] folder in new[] { new[] { NoteFolderId, "NoteFolder" }, new[] { TaskFolderId, "TaskFolder" } })
                {
                    Insert("SyncronizableItem", "OID", folder[0], "ObjectType", 2);
                    Insert("Folder", "OID", folder[0], "Name", folder[1] + " " + Login, "Owner", UserId);
                    Insert(folder[1], "OID", folder[0]);
                }
            }
        }

        private readonly Server server;

        public ServiceTests(Server server)
        {
            this.server = server;
        }

        private static void Insert(string table, params object[] columnsAndValues)
        {
            string[] columns = Enumerable.Range(0, columnsAndValues.Length / 2).Select(i => (string)columnsAndValues[2 * i]).ToArray();
            object[] parameters = Enumerable.Range(0, columnsAndValues.Length).Select(i => i % 2 == 0 ? "@p" + i / 2 : columnsAndValues[i]).ToArray();
            SyncServer.Execute("INSERT INTO \"" + table + "\" (" + string.Join(", ", columns.Select(c => "\"" + c + "\"")) + ") VALUES ("
                + string.Join(", ", columns.Select((c, i) => "@p" + i)) + ")", parameters);
        }

        /// <summary>An item of the folder as the desktop program stores it; returns its OID.</summary>
        private static string AddItem(int objectType, string linkTable, string folderId, string subject, string description, params object[] tablesAndColumns)
        {
            string oid = Guid.NewGuid().ToString();
            Insert("SyncronizableItem", "OID", oid, "Created", DateTime.Now, "LastModified", DateTime.Now, "OptimisticLockField", 0, "ObjectType", objectType);
            Insert("FolderItem", "OID", oid, "Subject", subject, "Description", description, "Label", 0, "IsPrivate", "0");
            // tablesAndColumns alternates a table name with an object[] of column/value pairs.
            // Each table gets the new OID prepended, so the subtype rows share the base rows' key,
            // and the link row then places the item in the folder.
            for (int i = 0; i < tablesAndColumns.Length; i += 2)
                Insert((string)tablesAndColumns[i], new object[] { "OID", oid }.Concat((object[])tablesAndColumns[i + 1]).ToArray());
            Insert(linkTable, "OID", Guid.NewGuid().ToString(), "Items", oid, "Folders", folderId, "OptimisticLockField", 0);
            return oid;
        }

        private string Post(string command, params string[] values)
        {
            // Every request carries protocol version 1 after the login fields; the
            // version-mismatch test builds its request by hand to send another.
            return server.Post("Service.aspx", new[] { "command", command, "remoteHost", "bb-" + server.Login, "user", server.Login, "pass", server.Password, "version", "1" }.Concat(values).ToArray());
        }

        private static string Record(params string[] keysAndValues)
        {
            // Same format as the other page: key{__}URL-encoded value, with pairs joined by {--}.
            return string.Join("{--}", Enumerable.Range(0, keysAndValues.Length / 2).Select(i => keysAndValues[2 * i] + "{__}" + HttpUtility.UrlEncode(keysAndValues[2 * i + 1])));
        }

        private static string Unix(DateTime local)
        {
            // Epoch seconds of a local time at the machine's offset for that date.
            return new DateTimeOffset(local).ToUnixTimeSeconds().ToString();
        }

        /// <summary>The sync record of a folder item, after the device confirmed the id it gave it.</summary>
        private void Confirm(string type, string countName, string folderId, string lid)
        {
            // For type "APPT" this posts SYNC_APPTS_OK and reads SYNCRES_APPT. The confirm command
            // must answer with an empty body, and the device id given is the local id with a bb-
            // prefix. CONFIRMED goes through Convert.ToInt32, so any integer column type passes.
            Assert.Equal("", Post("SYNC_" + type + "S_OK", "folderId", folderId, countName, "1", "mapping_0", lid + "{==}bb-" + lid));
            DataTable res = SyncServer.Query("SELECT RID, CONFIRMED FROM SYNCRES_" + type + " WHERE LID = @lid", "@lid", lid);
            Assert.Equal("bb-" + lid, res.Rows[0]["RID"]);
            Assert.Equal(1, Convert.ToInt32(res.Rows[0]["CONFIRMED"]));
        }

        [Fact]
        public void LoginAndFolderLists()
        {
            Assert.Contains("Login successful!", Post("LOGIN_CHECK"));
            // Bypasses Post to send a wrong password.
            Assert.Contains("Invalid user or password", server.Post("Service.aspx", "command", "LOGIN_CHECK", "remoteHost", "bb", "user", server.Login, "pass", "wrong"));
            Assert.Contains(server.ApptFolderId, Post("GET_GARTAREL_APPT_FOLDERS"));
            Assert.Contains(server.ContactFolderId, Post("GET_GARTAREL_CONTACT_FOLDERS"));
            Assert.Contains(server.NoteFolderId, Post("GET_GARTAREL_NOTE_FOLDERS"));
            string tasks = Post("GET_GARTAREL_TASK_FOLDERS");
            Assert.Contains(server.TaskFolderId, tasks);
            // The task list must not include the note folder.
            Assert.DoesNotContain(server.NoteFolderId, tasks);
        }

        [Fact]
        public void AppointmentsSyncBothWays()
        {
            DateTime day = DateTime.Today.AddDays(1);
            // Seeds a 9:00 to 10:00 appointment; FolderApptItem needs only its OID.
            string lid = AddItem(13, "FolderApptItemItems_Ap_DFF0F5F4", server.ApptFolderId, "Review", "at the office",
                "FolderRecurItem", new object[] { "Start", day.AddHours(9), "End", day.AddHours(10), "IsRecurrening", "0", "AllDay", "0", "Location", "Room 1", "Status", 2, "AppointmentType", 0 },
                "FolderApptItem", new object[0]);

            // The device sends one 14:00 to 15:00 appointment inside a window of one day back to
            // seven days ahead.
            string reply = Post("SYNC_APPTS", "folderId", server.ApptFolderId, "apptCount", "1", "SCOPEFROM", "-1", "SCOPETO", "7",
                "appt_0", Record("id", "bb-appt-1", "sd", Unix(day.AddHours(14)), "ed", Unix(day.AddHours(15)), "ttl", "Dentist", "nts", "bring the card", "ad", "0", "loc", "Town"));

            Assert.Contains("<GARTAREL_ID>" + lid + "</GARTAREL_ID>", reply);
            Assert.Contains("<TITLE>Review</TITLE>", reply);
            Assert.Contains("<START_DATE>" + Unix(day.AddHours(9)) + "</START_DATE>", reply);
            DataTable stored = SyncServer.Query("SELECT FI.\"Description\", FRI.\"Start\", FRI.\"Location\" FROM \"FolderItem\" FI JOIN \"FolderRecurItem\" FRI ON FRI.OID = FI.OID " +
                "JOIN \"FolderApptItemItems_Ap_DFF0F5F4\" L ON L.\"Items\" = FI.OID WHERE L.\"Folders\" = @f AND FI.\"Subject\" = 'Dentist'", "@f", server.ApptFolderId);
            Assert.Equal(day.AddHours(14), stored.Rows[0]["Start"]);
            Assert.Equal("Town", stored.Rows[0]["Location"]);
            // Confirm maps the seeded item to bb- plus its OID, the id the next round uses for it.
            Confirm("APPT", "apptCount", server.ApptFolderId, lid);

            // Both sides now hold both appointments unchanged: the next sync has nothing to do.
            string again = Post("SYNC_APPTS", "folderId", server.ApptFolderId, "apptCount", "2", "SCOPEFROM", "-1", "SCOPETO", "7",
                "appt_0", Record("id", "bb-appt-1", "sd", Unix(day.AddHours(14)), "ed", Unix(day.AddHours(15)), "ttl", "Dentist", "nts", "bring the card", "ad", "0", "loc", "Town"),
                "appt_1", Record("id", "bb-" + lid, "sd", Unix(day.AddHours(9)), "ed", Unix(day.AddHours(10)), "ttl", "Review", "nts", "at the office", "ad", "0", "loc", "Room 1"));
            // The second record is the seeded item as the device holds it after Confirm.
            Assert.Contains("<ACTION>empty</ACTION>", again);
            Assert.DoesNotContain("APPT_SERVER", again);
        }

        [Fact]
        public void DeviceIdThatNeedsEncodingIsKnownOnTheNextSync()
        {
            string folderId = Guid.NewGuid().ToString();
            // A fresh appointment folder for the user, built like the fixture's folders, so the
            // query below sees only this test's items.
            Insert("SyncronizableItem", "OID", folderId, "ObjectType", 2);
            Insert("Folder", "OID", folderId, "Name", "ApptFolder2 " + server.Login, "Owner", server.UserId);
            Insert("ApptFolder", "OID", folderId);
            DateTime day = DateTime.Today.AddDays(2);
            // The id has a space and a slash, so it travels encoded; the identical second send
            // must match it to the item the first send created.
            string appt = Record("id", "bb appt/2", "sd", Unix(day.AddHours(8)), "ed", Unix(day.AddHours(9)), "ttl", "Walk", "nts", "", "ad", "0", "loc", "Park");

            Post("SYNC_APPTS", "folderId", folderId, "apptCount", "1", "SCOPEFROM", "-1", "SCOPETO", "7", "appt_0", appt);
            string again = Post("SYNC_APPTS", "folderId", folderId, "apptCount", "1", "SCOPEFROM", "-1", "SCOPETO", "7", "appt_0", appt);

            Assert.Contains("<ACTION>empty</ACTION>", again);
            // Exactly one item means the second round added no duplicate.
            Assert.Equal(1, SyncServer.Query("SELECT FI.OID FROM \"FolderItem\" FI JOIN \"FolderApptItemItems_Ap_DFF0F5F4\" L ON L.\"Items\" = FI.OID " +
                "WHERE L.\"Folders\" = @f AND FI.\"Subject\" = 'Walk'", "@f", folderId).Rows.Count);
        }

        [Fact]
        public void ContactsSyncBothWays()
        {
            // The seeded contact has no subject and no phone number.
            string lid = AddItem(14, "FolderContactItemItems_E07C250E", server.ContactFolderId, null, "met at the fair",
                "FolderContactItem", new object[] { "Firstname", "Berta", "Lastname", "Brandt", "CompanyName", "Brandt AG" });

            string reply = Post("SYNC_CONTACTS", "folderId", server.ContactFolderId, "contactCount", "1", "firstCharOfLastname", "B",
                "contact_0", Record("id", "bb-contact-1", "fn", "Bruno", "ln", "Bauer", "comp", "Bauer KG", "p_wor", "+49 30 1234", "note", "old friend"));

            Assert.Contains(lid, reply);
            Assert.Contains("<LASTNAME>Brandt</LASTNAME>", reply);
            // The LEFT JOIN keeps the contact row even without a phone; the device's work number
            // is expected under type 1.
            DataTable stored = SyncServer.Query("SELECT C.\"CompanyName\", PN.\"Number\" FROM \"FolderContactItem\" C JOIN \"FolderContactItemItems_E07C250E\" L ON L.\"Items\" = C.OID " +
                "LEFT JOIN \"PhoneNumber\" PN ON PN.\"Contact\" = C.OID AND PN.\"PhoneNumberType\" = 1 WHERE L.\"Folders\" = @f AND C.\"Lastname\" = 'Bauer'", "@f", server.ContactFolderId);
            Assert.Equal("Bauer KG", stored.Rows[0]["CompanyName"]);
            Assert.Equal("+49 30 1234", stored.Rows[0]["Number"]);
            Confirm("CONTACT", "contactCount", server.ContactFolderId, lid);
        }

        [Fact]
        public void NotesSyncBothWays()
        {
            // The seeded description uses CR LF line breaks.
            string lid = AddItem(20, "NoteFolderFolders_Fold_801F169E", server.NoteFolderId, "Ideas", "first\r\nsecond", "FolderNoteItem", new object[0]);

            string reply = Post("SYNC_NOTES", "folderId", server.NoteFolderId, "memoCount", "1",
                "memo_0", Record("id", "bb-note-1", "title", "Shopping", "note", "milk"));

            Assert.Contains(lid, reply);
            // The reply must carry those breaks as bare line feeds.
            Assert.Contains("first\nsecond", reply);
            DataTable stored = SyncServer.Query("SELECT FI.\"Description\" FROM \"FolderItem\" FI JOIN \"NoteFolderFolders_Fold_801F169E\" L ON L.\"Items\" = FI.OID " +
                "WHERE L.\"Folders\" = @f AND FI.\"Subject\" = 'Shopping'", "@f", server.NoteFolderId);
            Assert.Equal("milk", stored.Rows[0]["Description"]);
            Confirm("NOTE", "memoCount", server.NoteFolderId, lid);
        }

        [Fact]
        public void TasksSyncBothWays()
        {
            DateTime due = DateTime.Today.AddDays(3).AddHours(12);
            // A task needs a FolderRecurItem row as well as its FolderTaskItem row, both under the
            // same OID.
            string lid = AddItem(17, "TaskFolderFolders_Fold_207F1058", server.TaskFolderId, "Report", "quarterly",
                "FolderRecurItem", new object[] { "IsRecurrening", "0" },
                "FolderTaskItem", new object[] { "Deadline", due, "Finished", "0", "Priority", 1 });

            string reply = Post("SYNC_TASKS", "folderId", server.TaskFolderId, "todoCount", "1",
                "todo_0", Record("id", "bb-task-1", "summary", "Call back", "note", "before noon", "due", Unix(due), "complete", "0", "prio", "2"));

            Assert.Contains(lid, reply);
            // The deadline goes out as the epoch seconds of the stored local time.
            Assert.Contains("<DUE>" + Unix(due) + "</DUE>", reply);
            DataTable stored = SyncServer.Query("SELECT T.\"Deadline\", T.\"Priority\" FROM \"FolderTaskItem\" T JOIN \"FolderItem\" FI ON FI.OID = T.OID " +
                "JOIN \"TaskFolderFolders_Fold_207F1058\" L ON L.\"Items\" = T.OID WHERE L.\"Folders\" = @f AND FI.\"Subject\" = 'Call back'", "@f", server.TaskFolderId);
            Assert.Equal(due, stored.Rows[0]["Deadline"]);
            Assert.Equal(2, Convert.ToInt32(stored.Rows[0]["Priority"]));
            Confirm("TASK", "todoCount", server.TaskFolderId, lid);
        }

        [Fact]
        public void OtherProtocolVersionIsRefused()
        {
            // Sent by hand with version 2, and with no memos in the batch.
            string reply = server.Post("Service.aspx", "command", "SYNC_NOTES", "remoteHost", "bb", "user", server.Login, "pass", server.Password,
                "version", "2", "folderId", server.NoteFolderId, "memoCount", "0");
            Assert.Contains("Sync protocol version mismatch", reply);
        }
    }
}
