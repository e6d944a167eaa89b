/*
 * Checks the Firebird server data layer against the shared database fixture, which each test's
 * constructor reopens for a test user. One test covers change logging with item types and
 * importing into a freshly created, server-converted database. Another covers keeping existing
 * rows when an imported row fails, and a third covers the state of the logging triggers after a
 * failed import. Target databases are created in the fixture's folder, and each test that creates
 * one drops it at its end.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using FirebirdSql.Data.FirebirdClient;
using Xunit;

namespace BLL.Tests
{
    public class ImportTests : IClassFixture<DatabaseFixture>
    {
        private readonly DatabaseFixture db;

        public ImportTests(DatabaseFixture db)
        {
            this.db = db;
            db.Reopen("alice", "secret");
        }

        [Fact]
        public async Task ChangesAreLoggedWithTheirTypeAndImportTakesInAppointment()
        {
            ApptFolder folder = db.NewFolder<ApptFolder>(FolderTypes.AppointmentFolder, "Calendar");
            FolderApptItem appt = ObjectFactory.CreateFolderApptItem();
            appt.Subject = "Review";
            appt.Start = DateTime.Today.AddHours(9);
            appt.End = DateTime.Today.AddHours(10);
            appt.DesiredFolderIds = folder.OidString;
            // The appointment is stored in the calendar folder that DesiredFolderIds names.
            await App.Instance.AddAppointment(appt);
            // A contact stored on its own and one stored in a bulk (the CSV import's path).
            ContactFolder contacts = db.NewFolder<ContactFolder>(FolderTypes.ContactFolder, "Contacts");
            FolderContactItem single = ObjectFactory.CreateFolderContactItem(), bulk = ObjectFactory.CreateFolderContactItem();
            await App.Instance.AddContact(single);
            bulk.DesiredFolderIds = contacts.OidString;
            // The bulk contact gets its folder and an empty category list before AddContactsBulk
            // stores it.
            bulk.DesiredCatIds = "";
            await App.Instance.AddContactsBulk(new System.Collections.Generic.List<FolderItem> { bulk });

            // With logging switched on, a change is written to the log that the server console reads.
            global::DAL.FirebirdServerDataLayer layer = (global::DAL.FirebirdServerDataLayer)App.Instance.DataLayer;
            // Logging is switched on only around the three saves, so that each of these items gets
            // a row in the log table.
            layer.SwitchLogging(true);
            appt.Subject = "Review (moved)";
            await App.Instance.SaveObject(appt);
            single.JobTitle = bulk.JobTitle = "Buyer";
            await App.Instance.SaveObject(single);
            await App.Instance.SaveObject(bulk);
            layer.SwitchLogging(false);
            DataTable log = layer.GetLogtable();
            // Finds an item's log row by a case-insensitive OID match; Single also requires
            // exactly one such row per item.
            Func<FolderItem, DataRow> logged = item => log.Rows.Cast<DataRow>().Single(r => string.Equals(r["OID"].ToString(), item.OidString, StringComparison.OrdinalIgnoreCase));
            Assert.Equal("UPDATE", logged(appt)["DOINGACTION"]);
            Assert.Equal("BLL.FolderApptItem", logged(appt)["FOLDERTYPE"]);
            Assert.Equal("BLL.FolderContactItem", logged(single)["FOLDERTYPE"]);
            // The bulk-stored contact is logged with the same type as the contact stored on its
            // own.
            Assert.Equal("BLL.FolderContactItem", logged(bulk)["FOLDERTYPE"]);

            // A server database from the same create path, made syncable as server-setup.csx does, takes the first
            // one in and keeps its own rows (the number types seeded before it became syncable).
            string target = Path.Combine(db.Dir, "TARGET.FDB");
            global::DAL.FirebirdServerDataLayer targetLayer = new global::DAL.FirebirdServerDataLayer();
            Assert.True(targetLayer.CreateDatabase(target, "bll_test", true));
            targetLayer.ConvertStandAloneToServer(target);
            // ImportDatabase reports problems in its returned summary text instead of throwing, so
            // an error shows up as the word Exception in it.
            string summary = targetLayer.ImportDatabase(target, db.Db);
            Assert.DoesNotContain("Exception", summary);
            using (FbConnection conn = new FbConnection(targetLayer.GetRootConnectionString_UTF8(target)))
            {
                conn.Open();
                FbCommand cmd = new FbCommand("SELECT \"Subject\" FROM \"FolderItem\" WHERE OID = @oid", conn);
                cmd.Parameters.AddWithValue("@oid", appt.OidString);
                Assert.Equal("Review (moved)", cmd.ExecuteScalar());
                Assert.Equal(11, Convert.ToInt32(new FbCommand("SELECT COUNT(*) FROM \"PhoneNumberType\"", conn).ExecuteScalar()));
            }
            targetLayer.DropDatabase(target);
        }

        [Fact]
        public async Task AnImportRowThatFailsLeavesTheServerRowOfItsOid()
        {
            ApptFolder folder = db.NewFolder<ApptFolder>(FolderTypes.AppointmentFolder, "Calendar");
            FolderApptItem appt = ObjectFactory.CreateFolderApptItem();
            appt.Subject = "Kept";
            appt.Start = DateTime.Today.AddHours(14);
            appt.End = DateTime.Today.AddHours(15);
            appt.DesiredFolderIds = folder.OidString;
            await App.Instance.AddAppointment(appt);
            string target = Path.Combine(db.Dir, "KEEP.FDB");
            global::DAL.FirebirdServerDataLayer targetLayer = new global::DAL.FirebirdServerDataLayer();
            Assert.True(targetLayer.CreateDatabase(target, "bll_test", true));
            targetLayer.ConvertStandAloneToServer(target);
            // The first import copies the appointment, with its dates, into the target.
            Assert.DoesNotContain("Exception", targetLayer.ImportDatabase(target, db.Db));

            // The second import's row of the appointment has no date at all, so that row fails.
            string summary;
            using (FbConnection source = new FbConnection(targetLayer.GetRootConnectionString_UTF8(db.Db)))
            {
                source.Open();
                FbCommand read = new FbCommand("SELECT \"Created\", \"LastModified\" FROM \"SyncronizableItem\" WHERE OID = @oid", source);
                read.Parameters.AddWithValue("@oid", appt.OidString);
                object created, lastModified;
                // The source's Created and LastModified values are saved so they can be written
                // back, since the fixture's database is shared with the other tests.
                using (FbDataReader r = read.ExecuteReader()) { r.Read(); created = r[0]; lastModified = r[1]; }
                FbCommand write = new FbCommand("UPDATE \"SyncronizableItem\" SET \"Created\" = @c, \"LastModified\" = @m WHERE OID = @oid", source);
                write.Parameters.AddWithValue("@c", DBNull.Value);
                write.Parameters.AddWithValue("@m", DBNull.Value);
                write.Parameters.AddWithValue("@oid", appt.OidString);
                write.ExecuteNonQuery();
                // The import runs while the source row has null dates, and the saved values are
                // written back right after it.
                summary = targetLayer.ImportDatabase(target, db.Db);
                write.Parameters["@c"].Value = created;
                write.Parameters["@m"].Value = lastModified;
                write.ExecuteNonQuery();
            }
            Assert.DoesNotContain("Exception", summary);
            using (FbConnection conn = new FbConnection(targetLayer.GetRootConnectionString_UTF8(target)))
            {
                conn.Open();
                FbCommand cmd = new FbCommand("SELECT COUNT(*) FROM \"SyncronizableItem\" WHERE OID = @oid", conn);
                cmd.Parameters.AddWithValue("@oid", appt.OidString);
                // The failed row neither removes nor duplicates the target's row: the count for
                // the OID stays at one.
                Assert.Equal(1, Convert.ToInt32(cmd.ExecuteScalar()));
            }
            targetLayer.DropDatabase(target);
        }

        [Fact]
        public void AFailedImportLeavesTheLoggingTriggersActive()
        {
            // A file that is no database: opening it fails after the triggers were switched off.
            string notADatabase = Path.Combine(db.Dir, "NOTES.FDB");
            // A plain text file with a database-like name serves as the source that cannot be
            // opened.
            File.WriteAllText(notADatabase, "not a database");
            global::DAL.FirebirdServerDataLayer layer = new global::DAL.FirebirdServerDataLayer();
            // Here the fixture's database is the target and the text file is the source, so the
            // failure happens during an import into the live database.
            Assert.Contains("Exception", layer.ImportDatabase(db.Db, notADatabase));
            using (FbConnection conn = new FbConnection(layer.GetRootConnectionString_UTF8(db.Db)))
            {
                conn.Open();
                FbCommand cmd = new FbCommand("SELECT COUNT(*) FROM RDB$TRIGGERS WHERE RDB$TRIGGER_NAME STARTING WITH 'LOG_' AND RDB$TRIGGER_INACTIVE = 0", conn);
                // Five active triggers whose names start with LOG_ must remain, so whatever the
                // import switched off has been switched back on.
                Assert.Equal(5, Convert.ToInt32(cmd.ExecuteScalar()));
            }
        }
    }
}
