/*
 * Tests the server console's MainView against a throwaway server database, reaching its private
 * controls and handlers by reflection. The fixture puts App into server mode with the common data
 * folder and writes a session naming the new database. It then creates that database with a role,
 * grants and a sync trigger, adds a user and a calendar, logs in and builds the view; all tests
 * share this one view and database. Dispose undoes the setup in order: view, App connection,
 * pooled connections, database, session file, the user's settings folder and the temp folder.
 * AnswerDialogs lets a test click through handlers that open modal dialogs, and one test starts a
 * SyncServer to probe the sync page.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BLL;
using BLL.Config;
using FirebirdSql.Data.FirebirdClient;
using ServerAdmin;
using Xunit;

namespace ServerAdmin.Tests
{
    /// <summary>
    /// A server database of its own (in a temp folder) on the Firebird server of this machine, named
    /// by the server session in the console's data folder (CommonApplicationData\talbelio\Gartarel\9.2
    /// under Mono), with a user, a calendar and the console's MainView opened on it. A session that
    /// was there before is put back at the end.
    /// </summary>
    public class ServerFixture : IDisposable
    {
        /// <summary>
        /// Dir is the temp folder holding the database file Db; SessionFile is the session path
        /// inside App's data folder.
        /// </summary>
        public readonly string Dir, Db, SessionFile;
        public User Alice;
        public ApptFolder Calendar;
        public MainView View;
        /// <summary>
        /// The bytes of the session file found at start, or null when there was none. Dispose
        /// writes them back or deletes the file.
        /// </summary>
        private readonly byte[] oldSession;

        public ServerFixture()
        {
            Dir = Path.Combine(Path.GetTempPath(), "srvadmin-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Dir);
            // The folder is opened to all users so the database server, running as another user,
            // can create files in it.
            Process.Start("chmod", "777 " + Dir).WaitForExit();
            Db = Path.Combine(Dir, "SERVER.FDB");
            // The Firebird port is taken from the value of the RemoteServicePort line in the test
            // copy of firebird.conf.
            string conf = File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "fbserver", "firebird.conf")).First(l => l.StartsWith("RemoteServicePort"));
            global::DAL.FirebirdServerDataLayer.DefaulFirebirdPort = int.Parse(conf.Split('=')[1].Trim());

            // Both statics are set before App.DataDir is read, so the session path lies in the
            // common data folder used in server mode.
            App.DatabaseMode = App.DatabaseModes.FirebirdServerDB;
            App.DataDirMode = App.DataDirModes.CommonUser;
            SessionFile = Path.Combine(App.DataDir, "session");
            oldSession = File.Exists(SessionFile) ? File.ReadAllBytes(SessionFile) : null;
            LoginSession session = new LoginSession
            {
                DbName = Db, DbUserLogin = "srvadmin_test", DbUserPassword = "dbpw1", DbMode = App.DatabaseModes.FirebirdServerDB,
                Sf_User = "srvadmin_sf", Sf_Password = "sfpw1", Sf_DbName = Db, NetworkPassword = "net"
            };
            session.WriteSessionNew(SessionFile);
            // A failed setup still runs Dispose, which copes with View and Alice being null, so
            // the database and session are undone before the exception propagates.
            try
            {
                Open();
            }
            catch
            {
                Dispose();
                throw;
            }
        }

        private void Open()
        {
            global::DAL.FirebirdServerDataLayer layer = new global::DAL.FirebirdServerDataLayer();
            Assert.True(layer.CreateDatabase(Db, "srvadmin_test", true));
            layer.CreateGartarelRole(Db);
            layer.GrantAllTo("PIMEROROLE", Db);
            // The sync columns (SFLASTMODIFIED) that the undelete range reads, kept by a trigger.
            SFConvert.FirebirdToSyncFramework converter = new SFConvert.FirebirdToSyncFramework(false);
            // The converter works over the root UTF8 connection and is closed again before App
            // opens the database.
            converter.OpenDatabase(layer.GetRootConnectionString_UTF8(Db));
            converter.AddNewTrigger("SyncronizableItem", 1);
            converter.CloseDatabase();
            // App reads the session written in the constructor only now, after the database
            // exists.
            App.ReloadLoginSession();
            Assert.True(App.Instance.HasDbAccess);
            App.Instance.LoadMasterDataAsync().Wait();
            Alice = ObjectFactory.CreateUser("Alice", "A", "alice", "alice@example.org", "secret");
            App.Instance.AddUser(Alice).Wait();
            // The owner is fetched back from App by OID rather than reusing the object that was
            // passed to AddUser.
            Calendar = (ApptFolder)ObjectFactory.CreateFolder(FolderTypes.AppointmentFolder, "Calendar", App.Instance.GetUserById(Alice.OID));
            App.Instance.AddFolder(Calendar).Wait();
            // Logging in creates a settings folder for the user under the data folder; Dispose
            // deletes it.
            App.Instance.Login("alice", "secret");

            // The view is built last, after login, so it loads with the user and the calendar
            // already present.
            View = new MainView(false, null, 0, "");
        }

        public void Dispose()
        {
            if (View != null)
                View.Dispose();
            // All of App's connections are closed and the pool is emptied before the drop, because
            // Firebird refuses to drop a database that still has attachments.
            App.DisconnectDatabase();
            FbConnection.ClearAllPools();
            new global::DAL.FirebirdServerDataLayer().DropDatabase(Db);
            // The machine's earlier session is put back byte for byte; if there was none, the test
            // session is removed.
            if (oldSession != null)
                File.WriteAllBytes(SessionFile, oldSession);
            else
                File.Delete(SessionFile);
            // The settings folder that logging in made for the user.
            string userSettings = Path.Combine(Path.GetDirectoryName(SessionFile), "Local user settings", Alice == null ? "none" : Alice.OID.ToString());
            if (Directory.Exists(userSettings))
                Directory.Delete(userSettings, true);
            Directory.Delete(Dir, true);
        }

        public DataTable Query(string sql, params object[] namesAndValues)
        {
            // Pooling is off, so each query's attachment ends on dispose and does not hold the
            // database during a restore or the drop.
            using (FbConnection con = new FbConnection("User=SYSDBA;Password=masterkey;DataSource=127.0.0.1;Port=" + global::DAL.FirebirdServerDataLayer.DefaulFirebirdPort + ";Database=" + Db + ";Charset=UTF8;Pooling=false"))
            using (FbDataAdapter adapter = new FbDataAdapter(sql, con))
            {
                for (int i = 0; i < namesAndValues.Length; i += 2)
                    adapter.SelectCommand.Parameters.AddWithValue((string)namesAndValues[i], namesAndValues[i + 1]);
                DataTable table = new DataTable();
                adapter.Fill(table);
                return table;
            }
        }

        /// <summary>
        /// Reads a private instance field of the view by name. A wrong name gives a null FieldInfo
        /// and a NullReferenceException; a wrong type gives an InvalidCastException.
        /// </summary>
        public T Get<T>(string field)
        {
            return (T)typeof(MainView).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(View);
        }

        /// <summary>
        /// Invokes a private instance method of the view. The arguments must match its parameters,
        /// for example null and EventArgs.Empty for a click handler. Exceptions arrive wrapped in a
        /// TargetInvocationException.
        /// </summary>
        public void Call(string method, params object[] args)
        {
            typeof(MainView).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(View, args);
        }

        /// <summary>
        /// Runs a console action that opens modal dialogs (the restore options, message boxes):
        /// each is answered OK.
        /// </summary>
        public void AnswerDialogs(Action action)
        {
            // A Windows Forms timer ticks on the UI thread. A modal dialog's message loop keeps
            // pumping it, so the tick still runs while the action waits inside ShowDialog.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                // Every open modal form other than View gets DialogResult OK, which ends its
                // ShowDialog with OK. The forms are copied to a list first, so the loop does not
                // run over the live collection while they close.
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f != View && f.Modal).ToList())
                    form.DialogResult = DialogResult.OK;
            };
            timer.Start();
            try { action(); }
            finally { timer.Stop(); timer.Dispose(); }
        }
    }

    /// <summary>
    /// xUnit creates one ServerFixture for this class, so all tests act on the same view, database
    /// and logged-in App, in any order.
    /// </summary>
    public class MainViewTests : IClassFixture<ServerFixture>
    {
        private readonly ServerFixture server;

        public MainViewTests(ServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public void SyncPageIsFoundAvailable()
        {
            // The sync application replies in UTF-16. Its port goes into the console's port box,
            // and the check button's handler probes it.
            using (SyncTests.SyncServer page = new SyncTests.SyncServer("019_SyncService/GartarelSyncService", System.Text.Encoding.Unicode))
            {
                server.Get<DevExpress.XtraEditors.SpinEdit>("spinEditServreSyncServicePort").Value = page.Port;

                server.Call("simpleButtonICheck_Click", null, EventArgs.Empty);

                // The label must report the exact port the host received.
                Assert.Equal("The service is available on port " + page.Port + ".", server.Get<DevExpress.XtraEditors.LabelControl>("labelControliCheck").Text);
            }
        }

        [Fact]
        public void MobileWebApplicationStandsWhereTheIGartarelPageReadsItsVersion()
        {
            // The page reads NorvaTro\bin\NorvaTro.dll in ServerAdmin.exe's folder (Application.StartupPath,
            // which in a test is the test host's); the build puts 015's assembly there.
            string placed = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "NorvaTro", "bin", "NorvaTro.dll");
            string built = Path.Combine(SyncTests.SyncServer.RepoRoot, "015_NorvaTro", "NorvaTro", "bin", "NorvaTro.dll");

            Assert.Equal(File.ReadAllBytes(built), File.ReadAllBytes(placed));
        }

        [Fact]
        public void ServerLogShowsEntries()
        {
            // The OID ties the inserted log row to the row looked up afterwards in the grid.
            string oid = Guid.NewGuid().ToString();
            // A change the server logged.
            server.Query("INSERT INTO LOGTABLE (CHANGEDATE, USERNAME, DOINGACTION, FOLDERTYPE, OID) VALUES (CURRENT_TIMESTAMP, 'alice', 'UPDATE', 'BLL.FolderApptItem', @oid)", "@oid", oid);

            server.Call("LoadLogTable");

            // In the grid's table the type column shows a display name: the stored
            // "BLL.FolderApptItem" must appear as "Appointment".
            DataTable shown = (DataTable)server.Get<DevExpress.XtraGrid.GridControl>("gridControlLogTable").DataSource;
            DataRow row = shown.Rows.Cast<DataRow>().Single(r => r["OID"].ToString() == oid);
            Assert.Equal("Appointment", row["FOLDERTYPE"]);
            // The grid's columns (with an UnboundType) show the log table's fields.
            DevExpress.XtraGrid.Views.Grid.GridView grid = server.Get<DevExpress.XtraGrid.Views.Grid.GridView>("gridView1");
            // Row handles run from 0 to RowCount - 1. Single requires exactly one row with this
            // OID, and that row's user name text must match the inserted one.
            Assert.Equal("alice", grid.GetRowCellDisplayText(Enumerable.Range(0, grid.RowCount).Single(h => grid.GetRowCellDisplayText(h, "OID") == oid), "USERNAME"));
        }

        [Fact]
        public void StateAndRestoreValuesHaveTheirCaptionsBeside()
        {
            // For each value control, a caption counts only if it is a LabelControl with text in
            // the same parent, at the same Top, and to the left of the control.
            foreach (string value in new[] { "listBoxLicensedProducts", "listBoxInstalledProducts", "textEditDestinationDatabase", "labelControlInfo" })
            {
                Control control = server.Get<Control>(value);
                Assert.Contains(control.Parent.Controls.OfType<DevExpress.XtraEditors.LabelControl>(), l => l.Top == control.Top && l.Left < control.Left && l.Text != "");
            }
            // Its handler shows the network password (ShowPwdForm).
            Assert.Equal("Show network password", server.Get<DevExpress.XtraEditors.SimpleButton>("simpleButtonNetPwd").Text);
        }

        [Fact]
        public void DeletedAppointmentIsUndeleted()
        {
            // The appointment is added and then deleted through App. The empty result for today
            // confirms the deletion before the console is involved.
            FolderApptItem appt = ObjectFactory.CreateFolderApptItem();
            appt.Subject = "Review";
            appt.Start = DateTime.Today.AddHours(9);
            appt.End = DateTime.Today.AddHours(10);
            appt.DesiredFolderIds = server.Calendar.OidString;
            appt.DesiredCatIds = "";
            App.Instance.AddAppointment(appt).Wait();
            App.Instance.DeleteAppointment(appt).Wait();
            Assert.Empty(App.Instance.GetAppointments(DateTime.Today, DateTime.Today.AddDays(1), new[] { server.Calendar.OidString }));

            // The user picks today's range and the appointments, ticks the item and a calendar.
            server.Get<DevExpress.XtraEditors.DateEdit>("dateEditUndelStart").DateTime = DateTime.Today;
            server.Get<DevExpress.XtraEditors.DateEdit>("dateEditUndelEnd").DateTime = DateTime.Today;
            server.Get<DevExpress.XtraEditors.ComboBoxEdit>("comboBoxEditUndelType").SelectedIndex = 1;
            // The grid's table is read after the range and type are set, and it must hold exactly
            // one row with the appointment's OID.
            DataTable deleted = (DataTable)server.Get<DevExpress.XtraGrid.GridControl>("gridControlUndel").DataSource;
            DataRow row = deleted.Rows.Cast<DataRow>().Single(r => (string)r["OID"] == appt.OidString);
            // The row is marked for undeleting by setting UNDELETE directly in the bound table.
            row["UNDELETE"] = true;
            DevExpress.XtraEditors.ComboBoxEdit destinations = server.Get<DevExpress.XtraEditors.ComboBoxEdit>("comboBoxEditUndelDest");
            // The destination is the fixture's calendar, found by OID among the box's
            // UndeleteDestination items.
            destinations.SelectedItem = destinations.Properties.Items.Cast<MainView.UndeleteDestination>().Single(d => d.OID == server.Calendar.OidString);

            // The handler's options dialog and message boxes are all answered OK.
            server.AnswerDialogs(() => server.Call("simpleButtonUndelete_Click", null, EventArgs.Empty));

            // The cached App is dropped and rebuilt with the fixture's data folder mode and login,
            // so the check reads the appointment back from the database.
            App.DisconnectDatabase();
            App.DataDirMode = App.DataDirModes.CommonUser;
            App.Instance.LoadMasterDataAsync().Wait();
            App.Instance.Login("alice", "secret");
            Assert.Equal("Review", App.Instance.GetAppointments(DateTime.Today, DateTime.Today.AddDays(1), new[] { server.Calendar.OidString }).Single().Subject);
        }

        [Fact]
        public void BackupIsMadeAndRestored()
        {
            // The backup folder lies inside the fixture's temp folder and is opened to all users
            // so the database server can write into it.
            string backupDir = Path.Combine(server.Dir, "Backups");
            Directory.CreateDirectory(backupDir);
            Process.Start("chmod", "777 " + backupDir).WaitForExit();
            string marker = Guid.NewGuid().ToString();
            // A marker row that can only come back through the restore.
            server.Query("INSERT INTO LOGTABLE (USERNAME) VALUES (@m)", "@m", marker);

            // The server's backup: the data folder and a gbak backup of the database in Backup_0.
            ManualResetEvent done = new ManualResetEvent(false);
            App.Instance.BackupCompleted += (s, e) => done.Set();
            // Completion is signalled through BackupCompleted, which the test waits on for up to a
            // minute.
            App.Instance.CreateFullBackup(backupDir, 0, 1);
            Assert.True(done.WaitOne(60000));
            // For SERVER.FDB the files are Backup_0/SERVER.fbk and Backup_0/SERVER.log.
            string fbk = Path.Combine(backupDir, "Backup_0", Path.GetFileNameWithoutExtension(server.Db) + ".fbk");
            string log = Path.Combine(backupDir, "Backup_0", Path.GetFileNameWithoutExtension(server.Db) + ".log");
            // The log is polled up to 300 times at 100 ms, about 30 seconds, until it reports the
            // file closed. This ensures the backup is finished before the table is emptied and the
            // backup is listed.
            for (int i = 0; i < 300 && !(File.Exists(log) && File.ReadAllText(log).Contains("closing file")); i++)
                Thread.Sleep(100);
            // Emptying LOGTABLE means the marker's return is the proof that the restore ran.
            server.Query("DELETE FROM LOGTABLE");

            // The backup folder saved on the Settings page is the one the Restore page then lists; the user
            // selects the backup and restores it.
            string configFile = Path.Combine(App.DataDir, "Server settings", "serverConfig");
            // The machine's server settings file is saved first, because saving the backup folder
            // on the Settings page overwrites it.
            byte[] keptConfig = File.Exists(configFile) ? File.ReadAllBytes(configFile) : null;
            server.Get<DevExpress.XtraTab.XtraTabControl>("xtraTabControl1").SelectedTabPage = server.Get<DevExpress.XtraTab.XtraTabPage>("xtraTabPageSettings");
            server.Get<DevExpress.XtraEditors.TextEdit>("textEditBackupDir").Text = backupDir;
            // Saving the folder writes it into the server settings, and LoadBackupRestore then
            // fills the Restore page's list from there.
            server.Call("simpleButtonBackupUpdate_Click", null, EventArgs.Empty);
            server.Call("LoadBackupRestore");
            // The settings file is put back as soon as the list is loaded, so the machine's
            // configuration ends up as it was.
            if (keptConfig != null) File.WriteAllBytes(configFile, keptConfig); else File.Delete(configFile);
            // App's connections and the pool are closed so that no attachment blocks the restore
            // over the database.
            App.DisconnectDatabase();
            FbConnection.ClearAllPools();
            DevExpress.XtraGrid.Views.Grid.GridView backups = server.Get<DevExpress.XtraGrid.Views.Grid.GridView>("gridView2");
            // Focuses the row whose FileInfo has the new .fbk's full path. Single fails if the
            // list holds none or several.
            backups.FocusedRowHandle = Enumerable.Range(0, backups.RowCount).Single(h => ((FileInfo)backups.GetRow(h)).FullName == fbk);
            // Selecting the backup must fill the destination with the fixture's database path, so
            // the restore replaces that database.
            Assert.Equal(server.Db, server.Get<DevExpress.XtraEditors.TextEdit>("textEditDestinationDatabase").Text);

            server.AnswerDialogs(() => server.Call("simpleButtonRestore_Click", null, EventArgs.Empty));

            // The marker must be among the restored rows; values are trimmed before the
            // comparison.
            Assert.Contains(marker, server.Query("SELECT USERNAME FROM LOGTABLE").Rows.Cast<DataRow>().Select(r => r[0].ToString().Trim()));
        }
    }
}
