/*
 * Tests the JSON sync page through the Server fixture's host. Post sends each command with
 * protocol version 2, a device id, the user and the MD5 of the password. Server-side items are
 * inserted with raw SQL and device items are sent as serialized JSON. The tests check the create
 * and acceptedNew lists in the reply, the stored rows, confirmation by transaction id, and that a
 * second run with matching data returns nothing to do.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Newtonsoft.Json.Linq;
using NorvaTro.Classes;
using NorvaTro.Classes.JSON;
using SyncTests;
using Xunit;

namespace NorvaTro.Tests
{
    /// <summary>
    /// The JSON sync page (015) served from 015_NorvaTro/NorvaTro.
    /// </summary>
    public class ServiceTests : IClassFixture<ServiceTests.Server>
    {
        public class Server : SyncServer
        {
            /// <summary>
            /// Replies are read as UTF-8.
            /// </summary>
            public Server() : base("015_NorvaTro/NorvaTro", System.Text.Encoding.UTF8) { }
        }

        /// <summary>
        /// Shared by all tests in the class, so every test adds its own items and checks only
        /// those.
        /// </summary>
        private readonly Server server;

        public ServiceTests(Server server)
        {
            this.server = server;
        }

        private string Post(string command, params string[] values)
        {
            // The password is sent as its MD5, and the device id "dev-" + login names the device
            // the sync results are kept for.
            List<string> all = new List<string> { "command", command, "version", "2", "device", "dev-" + server.Login, "user", server.Login, "pass", HashHelper.PlainMD5(server.Password) };
            all.AddRange(values);
            return server.Post("Service.aspx", all.ToArray());
        }

        /// <summary>
        /// Converts local time to UTC before wrapping, so a local 12:00 is sent as the matching UTC
        /// time.
        /// </summary>
        private static UTCTime Utc(DateTime local)
        {
            return new UTCTime(local.ToUniversalTime());
        }

        [Fact]
        public void LoginChecksTheMd5OfThePassword()
        {
            Assert.Equal(server.Login, (string)JObject.Parse(Post("LOGIN"))["username"]);
            // Same user with the MD5 of a wrong password, and no device.
            string bad = server.Post("Service.aspx", "command", "LOGIN", "version", "2", "user", server.Login, "pass", HashHelper.PlainMD5("wrong"));
            Assert.StartsWith("ERROR:BAD_USER", bad);
        }

        [Fact]
        public void UnknownCommandIsRefused()
        {
            // Any command not in the service's list gets BAD_COMMAND.
            Assert.StartsWith("ERROR:BAD_COMMAND", Post("SYNC_EVERYTHING"));
        }

        [Fact]
        public void FoldersOfTheUserWithTheirType()
        {
            JObject set = JObject.Parse(Post("GET_FOLDERS"));
            // The appointment folder is listed with its type and color, and the rights list shows
            // it as writable.
            Assert.Contains(set["folders"], f => (string)f["OID"] == server.ApptFolderId && (string)f["TYPE"] == "APPT" && (string)f["COLOR"] == "#FF0000");
            Assert.Contains(set["folders"], f => (string)f["OID"] == server.ContactFolderId && (string)f["TYPE"] == "CONTACT");
            Assert.Contains(set["rights"], r => (string)r["id"] == server.ApptFolderId && !(bool)r["readOnly"]);
        }

        [Fact]
        public void UsersNeedNoLogin()
        {
            // Sent without user or password.
            string users = server.Post("Service.aspx", "command", "GET_USERS", "version", "2");
            Assert.Contains(JArray.Parse(users), u => (string)u["username"] == server.Login && (string)u["email"] == "eva@example.org");
        }

        [Fact]
        public void PhoneTypesAndPhones()
        {
            Assert.Contains(JArray.Parse(Post("GET_PHONETYPES")), t => (string)t["id"] == "7" && (string)t["name_en"] == "Home Mobile Phone");

            string contact = Guid.NewGuid().ToString(), phone = Guid.NewGuid().ToString();
            // A contact only needs its SyncronizableItem row here, so the phone number has
            // something to refer to.
            SyncServer.Execute("INSERT INTO \"SyncronizableItem\" (OID, \"Created\", \"LastModified\", \"OptimisticLockField\", \"ObjectType\") VALUES (@oid, CURRENT_TIMESTAMP, CURRENT_TIMESTAMP, 0, 14)", "@oid", contact);
            SyncServer.Execute("INSERT INTO \"PhoneNumber\" (OID, \"Contact\", \"Number\", \"PhoneNumberType\") VALUES (@oid, @c, '089 42', 5)", "@oid", phone, "@c", contact);
            // The phone comes back with its own id, contact id, number and type.
            Assert.Contains(JArray.Parse(Post("GET_PHONES")), p => (string)p["id"] == phone && (string)p["contact"] == contact && (string)p["number"] == "089 42" && (int)p["type"] == 5);
        }

        [Fact]
        public void AppointmentsSyncBothWays()
        {
            // Two days ahead, which lies inside the today to today + 7 window sent below.
            DateTime day = DateTime.Today.AddDays(2);
            string lid = Guid.NewGuid().ToString();
            // One appointment only the server has, built from the same tables the service reads.
            SyncServer.Execute("INSERT INTO \"SyncronizableItem\" (OID, \"Created\", \"LastModified\", \"OptimisticLockField\", \"ObjectType\") VALUES (@oid, CURRENT_TIMESTAMP, CURRENT_TIMESTAMP, 0, 13)", "@oid", lid);
            SyncServer.Execute("INSERT INTO \"FolderItem\" (OID, \"Subject\", \"Description\", \"Label\", \"IsPrivate\") VALUES (@oid, 'Review', 'at the office', 0, '0')", "@oid", lid);
            SyncServer.Execute("INSERT INTO \"FolderRecurItem\" (OID, \"Start\", \"End\", \"IsRecurrening\", \"AllDay\", \"Location\", \"Status\", \"AppointmentType\") VALUES (@oid, @s, @e, '0', '0', 'Room 1', 2, 0)", "@oid", lid, "@s", day.AddHours(9), "@e", day.AddHours(10));
            SyncServer.Execute("INSERT INTO \"FolderApptItem\" (OID) VALUES (@oid)", "@oid", lid);
            SyncServer.Execute("INSERT INTO \"FolderApptItemItems_Ap_DFF0F5F4\" (OID, \"Items\", \"Folders\") VALUES (@oid, @item, @folder)", "@oid", Guid.NewGuid().ToString(), "@item", lid, "@folder", server.ApptFolderId);

            string[] folder = { server.ApptFolderId };
            // Two appointments only the device has, each with a new id and the server folder.
            List<Appointment> device = new List<Appointment>
            {
                new Appointment { id = Guid.NewGuid().ToString(), subject = "Lunch", description = "with Anna", location = "Café", start = Utc(day.AddHours(12)), end = Utc(day.AddHours(13)), folder = folder },
                new Appointment { id = Guid.NewGuid().ToString(), subject = "Call", start = Utc(day.AddHours(15)), end = Utc(day.AddHours(16)), folder = folder },
            };
            // The window is sent as timestamps from JSHelper.
            string from = JSHelper.Timestamp(DateTime.Today).ToString();
            string to = JSHelper.Timestamp(DateTime.Today.AddDays(7)).ToString();

            JObject t = JObject.Parse(Post("SYNC_APPOINTMENTS", "folderId", server.ApptFolderId, "from", from, "to", to, "appdata", Converter.SerializeToJson(device)));
            // The reply sends the server-only appointment to the device as create, and accepts
            // both device items as new.
            Assert.Equal(lid, (string)t["create"].Single()["id"]);
            Assert.Equal("Review", (string)t["create"].Single()["subject"]);
            Assert.Equal(2, ((JArray)t["acceptedNew"]).Count);
            Assert.Empty(t["change"]);
            Assert.Empty(t["deleted"]);

            // The device appointment is stored with its location, and its UTC start is read back
            // as the local start of day + 12 h.
            DataTable lunch = SyncServer.Query("SELECT FI.\"Subject\", FRI.\"Location\", FRI.\"Start\" FROM \"FolderItem\" FI JOIN \"FolderRecurItem\" FRI ON FRI.OID = FI.OID JOIN \"FolderApptItemItems_Ap_DFF0F5F4\" L ON L.\"Items\" = FI.OID WHERE L.\"Folders\" = @f AND FI.OID = @id", "@f", server.ApptFolderId, "@id", device[0].id);
            Assert.Equal("Café", lunch.Rows[0]["Location"]);
            Assert.Equal(day.AddHours(12), lunch.Rows[0]["Start"]);
            Assert.Single(SyncServer.Query("SELECT * FROM \"FolderItem\" WHERE OID = @id AND \"Subject\" = 'Call'", "@id", device[1].id).Rows);

            string tid = (string)t["transactionId"];
            // SYNC_OK repeats the transaction id and marks this device's result row for the server
            // item as confirmed.
            Assert.Equal(tid, (string)JObject.Parse(Post("SYNC_OK", "transactionId", tid))["transactionId"]);
            DataTable res = SyncServer.Query("SELECT CONFIRMED FROM SYNCRES_APPT WHERE LID = @lid AND RHOST = @dev", "@lid", lid, "@dev", "dev-" + server.Login);
            // CONFIRMED is read as a short, so the expected value is a short too.
            Assert.Equal((short)1, res.Rows[0]["CONFIRMED"]);

            // The device now holds all three as the server does: nothing left to do.
            device.Add(t["create"].Single().ToObject<Appointment>());
            // Sending all three again has to give empty lists, so a second run changes nothing.
            JObject again = JObject.Parse(Post("SYNC_APPOINTMENTS", "folderId", server.ApptFolderId, "from", from, "to", to, "appdata", Converter.SerializeToJson(device)));
            Assert.Empty(again["create"]);
            Assert.Empty(again["change"]);
            Assert.Empty(again["acceptedNew"]);
            Assert.Empty(again["acceptedChanges"]);
        }

        [Fact]
        public void DailyRuleOnChosenWeekDaysKeepsItsPeriodicity()
        {
            // A daily rule every third day on the chosen week days.
            string devRule = "<RecurrenceInfo Start=\"01/05/2026 09:00:00\" WeekDays=\"127\" Id=\"" + Guid.NewGuid() + "\" Periodicity=\"3\" Range=\"0\" Type=\"0\" />";
            // The periodicity has to appear as INTERVAL=3 in the value passed on to sync.
            Assert.Contains("INTERVAL=3", (string)NorvaTro.NG.GartarelRecurPatternValue.FromDeviceValue("RecurPattern", devRule).SyncValue);
        }

        [Fact]
        public void ContactsSyncBothWays()
        {
            // One server-only contact with a company and one phone number.
            string lid = Guid.NewGuid().ToString();
            SyncServer.Execute("INSERT INTO \"SyncronizableItem\" (OID, \"Created\", \"LastModified\", \"OptimisticLockField\", \"ObjectType\") VALUES (@oid, CURRENT_TIMESTAMP, CURRENT_TIMESTAMP, 0, 14)", "@oid", lid);
            SyncServer.Execute("INSERT INTO \"FolderItem\" (OID, \"Label\") VALUES (@oid, 0)", "@oid", lid);
            SyncServer.Execute("INSERT INTO \"FolderContactItem\" (OID, \"Firstname\", \"Lastname\", \"CompanyName\") VALUES (@oid, 'Karl', 'Meier', 'Meier GmbH')", "@oid", lid);
            SyncServer.Execute("INSERT INTO \"FolderContactItemItems_E07C250E\" (OID, \"Items\", \"Folders\") VALUES (@oid, @item, @folder)", "@oid", Guid.NewGuid().ToString(), "@item", lid, "@folder", server.ContactFolderId);
            SyncServer.Execute("INSERT INTO \"PhoneNumber\" (OID, \"Contact\", \"Number\", \"PhoneNumberType\") VALUES (@oid, @c, '+49 30 1234', 1)", "@oid", Guid.NewGuid().ToString(), "@c", lid);

            string[] folder = { server.ContactFolderId };
            List<Contact> device = new List<Contact>
            {
                new Contact { id = Guid.NewGuid().ToString(), folder = folder, Firstname = "Anna", Lastname = "Mueller", Email1Address = "anna@example.org", Birthday = new UTCTime(new DateTime(1980, 5, 17)),
                    PhoneNumbers = new[] { new PhoneNumber { id = "p1", number = "0170 555", type = 7 } } },
                new Contact { id = Guid.NewGuid().ToString(), folder = folder, Firstname = "Max", Lastname = "Maier", CompanyName = "ACME" },
            };

            // The reply sends the server contact together with its phone, and accepts both device
            // contacts as new.
            JObject t = JObject.Parse(Post("SYNC_CONTACTS", "folderId", server.ContactFolderId, "contactdata", Converter.SerializeToJson(device)));
            JToken karl = t["create"].Single();
            Assert.Equal(lid, (string)karl["id"]);
            Assert.Equal("+49 30 1234", (string)karl["PhoneNumbers"].Single()["number"]);
            Assert.Equal(2, ((JArray)t["acceptedNew"]).Count);

            DataTable anna = SyncServer.Query("SELECT \"Firstname\", \"Email1Address\", \"Birthday\" FROM \"FolderContactItem\" WHERE OID = @id", "@id", device[0].id);
            Assert.Equal("anna@example.org", anna.Rows[0]["Email1Address"]);
            // The stored birthday is the sent date after ToLocalTime.
            Assert.Equal(new DateTime(1980, 5, 17).ToLocalTime(), anna.Rows[0]["Birthday"]);
            // The device phone is stored under the device contact's id with its type.
            Assert.Equal("0170 555", SyncServer.Query("SELECT \"Number\" FROM \"PhoneNumber\" WHERE \"Contact\" = @c AND \"PhoneNumberType\" = 7", "@c", device[0].id).Rows[0][0]);
            // The second device contact is linked to the contact folder.
            Assert.Single(SyncServer.Query("SELECT * FROM \"FolderContactItemItems_E07C250E\" WHERE \"Items\" = @id AND \"Folders\" = @f", "@id", device[1].id, "@f", server.ContactFolderId).Rows);

            string tid = (string)t["transactionId"];
            // Confirming the transaction marks the server contact's result row.
            Post("SYNC_CONTACTS_OK", "transactionId", tid);
            Assert.Equal((short)1, SyncServer.Query("SELECT CONFIRMED FROM SYNCRES_CONTACT WHERE LID = @lid", "@lid", lid).Rows[0][0]);

            // The device takes the server's versions: all three agree now.
            List<Contact> now = new List<Contact> { karl.ToObject<Contact>() };
            foreach (JToken c in t["acceptedNew"])
                now.Add(c.ToObject<Contact>());
            // With all three matching, every list in the reply has to be empty.
            JObject again = JObject.Parse(Post("SYNC_CONTACTS", "folderId", server.ContactFolderId, "contactdata", Converter.SerializeToJson(now)));
            Assert.Empty(again["create"]);
            Assert.Empty(again["change"]);
            Assert.Empty(again["acceptedNew"]);
            Assert.Empty(again["acceptedChanges"]);
        }
    }
}
