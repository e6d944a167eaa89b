/*
 * Exercises business-layer objects and helpers. It covers change tracking during and after
 * loading, comparing and reloading items by id, the tracer's log file and its zip pack, and saving
 * and reloading the user's local config. It also covers the Sync Framework conversion of a
 * Firebird table, CSV splitting, culture handling of decimal custom values, and the week-end
 * calculation. Tests that write files first point App's data folder at a fresh temporary web root.
 * Tests that change the thread culture restore it in finally, because both the data folder and the
 * culture are shared static or thread state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using BLL;
using BLL.Config;
using BLL.Trace;
using BLL.Utilities;
using FirebirdSql.Data.FirebirdClient;
using Xunit;

// The business layer keeps its data folder in static state (App.DataDir), so its tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BLL.Tests
{
    public class BusinessLayerTests
    {
        /// <summary>
        /// Sets a uniquely named temp web root and the web-root mode before reading App.DataDir, so
        /// the returned folder lies under a path that no other test uses.
        /// </summary>
        private static string UseTempDataDir()
        {
            App.WebRoot = Path.Combine(Path.GetTempPath(), "bll-tests-" + Guid.NewGuid().ToString("N"));
            App.DataDirMode = App.DataDirModes.WebRoot;
            return App.DataDir;
        }

        [Fact]
        public void A_change_stamps_LastModified_and_notifies_but_loading_does_not()
        {
            FolderApptItem appt = ObjectFactory.CreateFolderApptItem();
            var changed = new List<string>();
            appt.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            // Property sets between BeginLoad and EndLoad count as loading: they raise no
            // PropertyChanged and leave LastModified equal to Created.
            appt.BeginLoad();
            appt.Subject = "loaded";
            appt.EndLoad();
            Assert.Empty(changed);
            Assert.Equal(appt.Created, appt.LastModified);

            appt.Subject = "edited";
            // Assigning the same value a second time raises no further notification, so Subject
            // appears in the list only once.
            appt.Subject = "edited";
            Assert.Equal(new[] { "Subject" }, changed);
            Assert.True(appt.LastModified > appt.Created);
        }

        [Fact]
        public void Reload_finds_the_items_changed_in_the_database_and_takes_their_values()
        {
            FolderTaskItem stored = ObjectFactory.CreateFolderTaskItem();
            FolderTaskItem reloaded = ObjectFactory.CreateFolderTaskItem();
            reloaded.BeginLoad();
            // The copy takes over the stored item's OID and new values in load mode; its
            // LastModified, one minute past the stored one, is set only after EndLoad.
            reloaded.OID = stored.OID;
            reloaded.Subject = "changed elsewhere";
            reloaded.Progress = 50;
            reloaded.EndLoad();
            reloaded.LastModified = stored.LastModified.AddMinutes(1);

            var comparer = new ListComparerById<FolderTaskItem>(new[] { stored }, new[] { reloaded });
            // The comparer pairs items of the two lists by id; exactly one pair is reported, and
            // its StoreObject is the first list's instance, not the reloaded copy.
            ComparedObjects pair = Assert.Single(comparer.GetChangedItemsAsComparedObjects());
            Assert.Same(stored, pair.StoreObject);

            stored.Reload(reloaded);
            Assert.Equal("changed elsewhere", stored.Subject);
            Assert.Equal(50, stored.Progress);
            Assert.Equal(reloaded.LastModified, stored.LastModified);
            // After Reload has copied the values and the timestamp, comparing the same two lists
            // again reports no changed item.
            Assert.Empty(new ListComparerById<FolderTaskItem>(new[] { stored }, new[] { reloaded }).GetChangedItemsAsComparedObjects());
        }

        [Fact]
        public void Tracer_writes_to_the_log_folder_and_packs_it()
        {
            string dataDir = UseTempDataDir();
            string line = "trace test " + Guid.NewGuid();

            // The message type is written into the log line with the text, which is why "Error"
            // can be found in the file.
            Tracer.Instance.WriteLine(line, Tracer.MessageTypes.Error, "context");

            // The tracer writes into a Log folder under the data folder; because the folder is
            // new, exactly one .log file is expected there.
            string logFile = Assert.Single(Directory.GetFiles(Path.Combine(dataDir, "Log"), "*.log"));
            string logged = File.ReadAllText(logFile);
            Assert.Contains(line, logged);
            Assert.Contains("Error", logged);

            string xip = Path.Combine(dataDir, "LOG.xip");
            // CreateXIP packs the log into a zip archive at the given path; the archive holds a
            // single entry whose text contains the traced line.
            Assert.True(Tracer.Instance.CreateXIP(true, false, xip));
            using (ZipArchive archive = new ZipArchive(File.OpenRead(xip)))
            using (StreamReader reader = new StreamReader(Assert.Single(archive.Entries).Open()))
                Assert.Contains(line, reader.ReadToEnd());
        }

        [Fact]
        public void UserLocalConfig_keeps_its_settings_across_save_and_load()
        {
            string path = Path.Combine(UseTempDataDir(), "userLocalConfig");
            Folder folder = ObjectFactory.CreateFolder(FolderTypes.ContactFolder, "Customers", null);
            var opened = new List<string>();

            // Load is called on a path where no file exists yet and still returns a config that
            // can be filled and saved.
            UserLocalConfig config = UserLocalConfig.Load(path, null);
            config.FolderOpened += (s, e) => opened.Add(e.oidString);
            config.ContactViewMode = UserLocalConfig.ContactViewModes.Table;
            config.EmailMarkAsReadTime = 5000;
            config.WindowStates["MailDetailReadOnly"] = new WindowState { X = 10, Width = 640 };
            // Checking the same folder twice raises FolderOpened once and stores its id once, as
            // the later assertions show.
            config.CheckFolder(folder, typeof(ContactFolder).Name, true);
            config.CheckFolder(folder, typeof(ContactFolder).Name, true);
            config.Save();

            // A second Load reads the saved file back; view mode, mark-as-read time, window width,
            // open folder ids and culture name must all survive the round trip.
            UserLocalConfig loaded = UserLocalConfig.Load(path, null);
            Assert.Equal(new[] { folder.OidString }, opened);
            Assert.Equal(UserLocalConfig.ContactViewModes.Table, loaded.ContactViewMode);
            Assert.Equal(5000, loaded.EmailMarkAsReadTime);
            Assert.Equal(640, loaded.WindowStates["MailDetailReadOnly"].Width);
            Assert.Equal(new[] { folder.OidString }, loaded.GetOpenFolderIds(typeof(ContactFolder).Name).ToArray());
            Assert.Equal(config.CurrentCulture.Name, loaded.CurrentCulture.Name);
        }
        [Fact]
        public void SyncFramework_conversion_selects_changes_that_did_not_come_from_the_client()
        {
            // Each run gets its own folder for the database file, so earlier runs cannot
            // interfere.
            string dir = Path.Combine(Path.GetTempPath(), "bll-sf-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // The server process (user firebird) writes the database file into this folder.
            System.Diagnostics.Process.Start("chmod", "777 " + dir).WaitForExit();
            // The local Firebird server's port is taken from its config file beside the test
            // binaries: the first line that starts with RemoteServicePort, and the value after its
            // equals sign.
            string conf = File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "fbserver", "firebird.conf")).First(l => l.StartsWith("RemoteServicePort"));
            string connectionString = new FbConnectionStringBuilder
            {
                DataSource = "127.0.0.1", Port = int.Parse(conf.Split('=')[1].Trim()), Database = Path.Combine(dir, "SF.FDB"), Charset = "UTF8",
                UserID = global::DAL.FirebirdServerDataLayer.DefaulRootLogin, Password = global::DAL.FirebirdServerDataLayer.DefaulRootPass
            }.ToString();
            // Creates the database with a page size of 4096, with forced writes, overwriting any
            // file of that name.
            FbConnection.CreateDatabase(connectionString, 4096, true, true);
            using (FbConnection connection = new FbConnection(connectionString))
            {
                connection.Open();
                new FbCommand("CREATE TABLE \"Folder\" (OID CHAR(36) NOT NULL PRIMARY KEY, \"Name\" VARCHAR(100))", connection).ExecuteNonQuery();
            }

            // The converter adds a server id, an insert trigger on Folder, the Folder procedures
            // and an anchor, then closes the database before plain connections use them.
            var converter = new SFConvert.FirebirdToSyncFramework(false);
            converter.OpenDatabase(connectionString);
            converter.AddServerGuid();
            converter.AddNewTrigger("Folder", 1);
            converter.AddProcedures("Folder", true, null);
            converter.AddNewAnchor();
            converter.CloseDatabase();

            DateTime before = DateTime.Now.AddHours(-1);
            using (FbConnection connection = new FbConnection(connectionString))
            {
                connection.Open();
                // This row goes through the generated procedure with client id 7 as its last
                // argument; the second row is inserted directly, so it does not come from that
                // client.
                FbCommand insert = new FbCommand("EXECUTE PROCEDURE SP_INSERT_Folder(@name, @oid, NULL, NULL, 7)", connection);
                insert.Parameters.AddWithValue("@name", "from client 7");
                insert.Parameters.AddWithValue("@oid", "11111111-1111-1111-1111-111111111111");
                insert.ExecuteNonQuery();
                new FbCommand("INSERT INTO \"Folder\" (OID, \"Name\") VALUES ('22222222-2222-2222-2222-222222222222', 'local')", connection).ExecuteNonQuery();

                // The batch anchor for client 7 gives the database's current time; one second past
                // it closes the window, so both inserts fall inside it.
                FbCommand anchor = new FbCommand("SELECT SYNC_NEW_RECEIVED_ANCHOR FROM SP_GETNEWBATCHANCHOR(NULL, 0, 7)", connection);
                DateTime now = (DateTime)anchor.ExecuteScalar();
                FbCommand inserts = new FbCommand("SELECT \"OOID\" FROM SP_INCINS_Folder(@last, @new, 7)", connection);
                inserts.Parameters.AddWithValue("@last", before);
                inserts.Parameters.AddWithValue("@new", now.AddSeconds(1));
                // The incremental-insert procedure for client 7 yields the directly inserted row
                // as its first result, not the row client 7 sent.
                Assert.Equal("22222222-2222-2222-2222-222222222222", inserts.ExecuteScalar());

                new FbCommand("DELETE FROM \"Folder\" WHERE OID = '22222222-2222-2222-2222-222222222222'", connection).ExecuteNonQuery();
                FbCommand deletes = new FbCommand("SELECT \"OOID\" FROM SP_INCDEL_Folder(@last, @new, 7)", connection);
                deletes.Parameters.AddWithValue("@last", before);
                deletes.Parameters.AddWithValue("@new", DateTime.Now.AddMinutes(1));
                // The incremental-delete procedure likewise reports the deleted local row for
                // client 7, within a window from an hour back to a minute ahead.
                Assert.Equal("22222222-2222-2222-2222-222222222222", deletes.ExecuteScalar());
            }
        }

        [Fact]
        public void A_CSV_line_ending_in_the_delimiter_keeps_its_empty_last_field()
        {
            // The result keeps the quoted field's quotes and the delimiter inside it, and the
            // trailing delimiter produces a third, empty field.
            Assert.Equal(new[] { "Name", "\"Phone;Fax\"", "" }, new DataImport().SplitWithQualifier("Name;\"Phone;Fax\";", ";", "\"", true));
        }

        [Fact]
        public void A_decimal_custom_value_written_with_a_decimal_comma_is_not_read_as_thousands()
        {
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // Under en-US a comma is a group separator, so this culture shows whether stored text
            // is parsed with the current culture.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                CustomField field = ObjectFactory.CreateCustomField();
                field.FieldType = typeof(decimal);
                CustomValue value = ObjectFactory.CreateCustomValue(field);
                value.Value = 2.5m;
                Assert.Equal(2.5m, value.Value);
                // Text with a decimal comma set as the internal value comes back from Value as the
                // same string, neither 15 nor 1.5.
                value.InternalValue = "1,5";
                Assert.Equal("1,5", value.Value);
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void A_week_starting_on_Saturday_ends_on_the_Friday()
        {
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // A clone of the invariant culture is writable, so its first weekday can be set to
            // Saturday without changing any shared culture.
            var saturdayWeek = (System.Globalization.CultureInfo)System.Globalization.CultureInfo.InvariantCulture.Clone();
            saturdayWeek.DateTimeFormat.FirstDayOfWeek = DayOfWeek.Saturday;
            System.Threading.Thread.CurrentThread.CurrentCulture = saturdayWeek;
            try
            {
                // Monday 2 June 2025: the week runs Saturday 31 May to Friday 6 June.
                Assert.Equal(new DateTime(2025, 6, 6), BLL.LowLevelTools.Tools.GetWeekEndAfterDate(new DateTime(2025, 6, 2, 15, 0, 0)));
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
