/*
 * Migrates installed data from an older version to the current one, in a small window with a
 * marquee bar and a status label. When the window is shown, a background task runs a server phase
 * and then a user phase, and a continuation on the UI thread closes the window. Each phase finds a
 * source version in a data directory collection, possibly by asking the user in a dialog. It
 * refuses sources below 4.6 and skips the data work when the source equals Constants.ShortVersion;
 * otherwise it copies newer sources or rebuilds and imports older ones. Dialogs, label text and
 * directory lookups go through Invoke, while file, database and registry work stays on the
 * background thread.
 */
using BLL.Trace;
using DAL;
using BLL;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading.Tasks;
using System.Diagnostics;
using BLL.Config;
using System.IO;
using System.Data;
using System.Text.RegularExpressions;
using BLL.Utilities;
using System.Globalization;
using System.Threading;

namespace GartarelUpdater
{

    public class GartarelUpdater_MainView : Form
    {
        /// <summary>
        /// Container for designer components; Dispose releases it only when it has been set.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Status text for the running step, set through Invoke from the background task.
        /// </summary>
        private Label labelControl1;
        /// <summary>
        /// Marquee-style bar, so it shows activity rather than a measured percentage.
        /// </summary>
        private ProgressBar progressBar1;

        public GartarelUpdater_MainView()
        {
            // Builds the two controls and subscribes MainView_Shown to Shown, so the update starts
            // only once the window is visible.
            InitializeComponent();
        }

        /// <summary>
        /// Runs the whole update off the UI thread so the window keeps repainting. The server phase
        /// runs before the user phase, and a refused server version stops before any user data is
        /// touched. The continuation closes the form whatever the outcome, because the task body
        /// catches its own exceptions.
        /// </summary>
        private void MainView_Shown(object sender, EventArgs e)
        {
            // Capture the UI thread scheduler.
            TaskScheduler ui = TaskScheduler.FromCurrentSynchronizationContext();
            // The continuation passed with the ui scheduler runs Close on the UI thread after the
            // task body finishes, on every path including the early return and the catch.
            Task.Factory.StartNew(() =>
                {
                    try
                    {
                        // enforce at least 1 second for showing the progress marquee
                        DateTime now = DateTime.Now + new TimeSpan(0, 0, 1);

                        // Controls belong to the UI thread, so the label change is marshalled with
                        // Invoke, which blocks this task until the text is set.
                        Invoke(new Action(() =>
                        {
                            labelControl1.Text = Strings.SAVE_COMMON_DATA_MSG;
                        }));

                        // False only when the server source is older than 4.6; in that case the
                        // user phase is skipped and the window closes.
                        bool success = excecute_server_update();
                        if (!success)
                        {
                            Close();
                            return;
                        }

                        // Holds the server message until at least one second has passed since the
                        // first deadline, then sets a fresh one-second deadline for the user
                        // message.
                        while (DateTime.Now < now) { Application.DoEvents(); }
                        now = DateTime.Now + new TimeSpan(0, 0, 1);

                        Invoke(new Action(() =>
                        {
                            labelControl1.Text = Strings.SAVE_USER_DATA_MSG;
                        }));

                        // Its return value is not used; a refused user version simply ends the
                        // task normally.
                        excecute_user_update();

                        // enforce at least 1 second for showing the progress marquee
                        while (DateTime.Now < now) { Application.DoEvents(); }
                    }
                    catch (Exception ex)
                    {
                        // Any exception from either phase lands here, so an exception in the
                        // server phase means the user phase never runs. It is logged in full, and
                        // only its message is shown to the user.
                        Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.ERROR);
                        Invoke(new Action(() =>
                        {
                            MessageBox.Show(this, ex.Message, "Gartarel Update Error");
                        }));
                    }
                }
            ).ContinueWith(task =>
            {
                this.Close();
            },
            ui
            );
        }

        /// <summary>
        /// Server phase. Returns false only for a found source below 4.6. Finding no source,
        /// finding the current version, or finishing a migration all return true, so the user phase
        /// still runs in those cases.
        /// </summary>
        private bool excecute_server_update()
        {

            decimal latestServerVersion = 0;
            DataDirInfo latestServerData = null;
            Invoke(new Action(() =>
            {
                // Runs on the UI thread because FindLatestServerData may open a modal selection
                // dialog owned by this form.
                latestServerData = FindLatestServerData(out latestServerVersion);
            }));
            if (latestServerData != null)
            {

                // for server database only versions >= 4.6 can be upgraded
                if (latestServerVersion < (decimal)4.6)
                {
                    // depending on server version, create a url to the import manual
                    if ((Thread.CurrentThread.CurrentCulture.ToString().Contains("de") ? "DE" : "EN") == "DE")
                    {
                        // Help page chosen by source version. For example, 4.0 keeps the first
                        // page and 2.9 gets the second, because it is below 3.1.
                        string topicId = "von2009R3bis2009R5.html";
                        if (latestServerVersion < (decimal)3.1)
                            topicId = "2007R6.html";

                        Invoke(new Action(() =>
                        {
                            // A Yes answer opens the manual page through the shell; the update is
                            // refused either way.
                            if (MessageBox.Show(this, Strings.NO_IMPORT, "Gartarel", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                                Process.Start("http://www.updatehelp.example/knowledgebase/files/" + topicId);
                        }));
                    }
                    else
                    {
                        // Cultures whose name does not contain "de" get only an OK message without
                        // the help link.
                        Invoke(new Action(() =>
                        {
                            MessageBox.Show(this, Strings.NO_IMPORT, "Gartarel");
                        }));
                    }

                    // Nothing is copied or changed for a refused source.
                    return false;
                }

                // short direct update for equal version
                if (latestServerVersion == decimal.Parse(Constants.ShortVersion, new CultureInfo("en-US")))
                {
                    // Data already at the current version is left in place; only the service step runs.
                    InstallService();
                    // The version is parsed with en-US so that "11.1" gives 11.1m on any machine
                    // culture. Decimal equality ignores trailing zeros, so 11.10 also matches.
                    return true;
                }

                // Logged only when real data work follows.
                Tracer.Instance.WriteLine("Update Server Data from version " + latestServerVersion, Tracer.MessageTypes.STATUS);

                // Sources at 9.2 or above are copied file by file. Anything below 9.2, such as 9.1
                // or 8.3, is rebuilt in a fresh data folder and its database imported.
                if (latestServerVersion >= 9.2m)
                {
                    DoServerUpdate_SourceVersion_92_OrNewer(latestServerVersion, latestServerData);
                }
                else
                {
                    DoServerUpdate_SourceVersion_91_OrOlder(latestServerVersion, latestServerData.Directory);
                }

                // Runs after either migration path. An exception raised here comes after the data
                // work is done.
                InstallService();
            }
            return true;
        }

        /// <summary>
        /// Copies a 9.2-or-newer server folder into the current version's common data folder: the
        /// database under a versioned name, both config files, the session and the Tokens folder,
        /// then applies schema updates. Every exception is caught and logged here, so
        /// excecute_server_update still goes on to InstallService after a partial copy.
        /// </summary>
        private void DoServerUpdate_SourceVersion_92_OrNewer(decimal latestServerVersion, DataDirInfo sourceDirInfo)
        {
            try
            {
                //Data dirs
                string oldDataDir = sourceDirInfo.Directory;
                // Target folder for the current version's common data, supplied by App.
                string newDataDir = App.GetCreateDataDir(App.DataDirModes.CommonUser);

                // Database
                string oldDbFile = sourceDirInfo.DatabaseFile;
                // The database file gets a version-specific name in the new folder; the source
                // file stays where it is.
                string newDbName = Install.VersionateDbName("PIMEROSERVER.FDB");
                string newDbFile = Path.Combine(newDataDir, newDbName);
                Exception ex = null;
                // The ex filled in by StopAlvaNix is not examined in this method. The database
                // copy follows these two calls.
                Install.StopAlvaNix(ref ex);
                Install.RestartAllFirebirdServerInstances();
                // File.Copy without overwrite throws when the target already exists. The catch
                // below then ends the method, so configs, session, tokens and schema updates are
                // skipped.
                File.Copy(oldDbFile, newDbFile);

                // Server Config
                string oldServerConfigFile = Path.Combine(Path.Combine(oldDataDir, "Server settings"), "serverConfig");
                string newServerConfigDir = Path.Combine(newDataDir, "Server settings");
                // The settings subfolder may not exist yet in a fresh data folder, so it is
                // created before saving.
                if (!Directory.Exists(newServerConfigDir))
                    Directory.CreateDirectory(newServerConfigDir);
                string newServerConfigFile = Path.Combine(newServerConfigDir, "serverConfig");

                // The server config is loaded and saved again rather than copied as a file, so the
                // backup path can be rewritten on the way.
                ServerConfig sc = ServerConfig.Load(oldServerConfigFile);
                // Example: source 10.2 turns a backup dir "D:\Backup\Gartarel\10.2" into
                // "D:\Backup\Gartarel\11.1"; every occurrence of the text is replaced.
                sc.BackupDir = sc.BackupDir.Replace(latestServerVersion.ToString(new CultureInfo("en-US")), Constants.ShortVersion);
                // The old server config file is left unchanged.
                sc.Save(newServerConfigFile);

                // Local Config (used by server to talk to its local database)
                string oldLocalConfigFile = Path.Combine(Path.Combine(oldDataDir, "Local settings"), "localConfig");

                string newLocalConfigDir = Path.Combine(newDataDir, "Local settings");
                if (!Directory.Exists(newLocalConfigDir))
                    Directory.CreateDirectory(newLocalConfigDir);

                string newLocalConfigFile = Path.Combine(newLocalConfigDir, "localConfig");
                // The local config is copied as it is, and like the database copy it throws if the
                // target file already exists.
                File.Copy(oldLocalConfigFile, newLocalConfigFile);

                // Login Session

                string oldLoginSessionFile = Path.Combine(oldDataDir, "session");
                string newLoginSessionFile = Path.Combine(newDataDir, "session");

                // The session is rewritten so that both DbName and Sf_DbName point at the copied
                // database file, with fixed database credentials. It is written only to the new
                // folder.
                LoginSession ls = LoginSession.ReadSessionFromFile(oldLoginSessionFile);
                ls.DbName = newDbFile;
                ls.DbUserLogin = "SYSDBA";
                ls.DbUserPassword = "masterkey";
                ls.Sf_DbName = newDbFile;
                ls.WriteSessionNew(newLoginSessionFile);

                // The Tokens subfolder is copied from the old data folder to the new one.
                Install.copyDirectory(oldDataDir + "\\Tokens", newDataDir + "\\Tokens", false);

                DatabaseUpdater dbUpdater = new DatabaseUpdater();
                // Schema updates run last, against the connection string of the rewritten session,
                // so they touch only the copied database. The server path passes true, while both
                // client paths pass false.
                dbUpdater.ApplyDDLUpdates(ls.DbConnectionString, true);
            }
            catch (Exception ex)
            {
                // Logged only; nothing is reported to the user and the caller carries on.
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.ERROR);
            }
        }


        /// <summary>
        /// The new session (App's, in dataDir) keeps the old database user and sync account with their
        /// passwords, as the login connects with them; it is read again, since the connection strings
        /// made from a session are kept.
        /// </summary>
        private static void KeepDatabaseUsers(LoginSession old, string dataDir)
        {
            App.LoginSession.DbUserLogin = old.DbUserLogin;
            App.LoginSession.DbUserPassword = old.DbUserPassword;
            App.LoginSession.Sf_User = old.Sf_User;
            App.LoginSession.Sf_Password = old.Sf_Password;
            App.LoginSession.WriteSessionNew(Path.Combine(dataDir, "session"));
            // Reloading makes App.LoginSession and the connection strings built from it reflect
            // the file just written.
            App.ReloadLoginSession(dataDir);
        }

        /// <summary>
        /// Rebuilds server data for sources up to 9.1. It reads the old session and configs first
        /// and creates fresh data in the common folder of the current version with network access
        /// on and all four sync services enabled. It then imports the old database and carries
        /// over backup and sync settings. Exceptions are not caught here; they reach
        /// MainView_Shown, which skips the user phase.
        /// </summary>
        private static void DoServerUpdate_SourceVersion_91_OrOlder(decimal latestServerVersion, string latestServerDataPath)
        {
            // there is an old version and a new one, exchange the database and directories.
            var ls = LoginSession.ReadSessionFromFile(Path.Combine(latestServerDataPath, "session"));
            var sc = ServerConfig.Load(Path.Combine(latestServerDataPath, "Server settings\\serverConfig"));
            var lc = LocalConfig.Load(Path.Combine(latestServerDataPath, "Local settings\\localConfig"));
            // Target is the common application data folder under the current short version; unlike
            // the 9.2 path, it is built directly and not taken from App.
            string newServerDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "talbelio", "Gartarel", Constants.ShortVersion);

            // Creates fresh server data: no fixed network user, the old network password, network
            // access on, the old server and chat ports, no server address, and the four sync
            // services enabled on 8084 to 8087.
            Install.CreateNewData_V92(
                Install.GartarelInstallationTypes.Server,
                newServerDataPath,
                "", //no static network user
                ls.NetworkPassword,
                true, //always enable network access during update
                lc.ServerPort,
                lc.ServerChatPort,
                null,
                8084,
                true,
                8085,
                true,
                8086,
                true,
                8087,
                true
            );

            // Must follow CreateNewData_V92, since it overwrites the session that call created and
            // reloads it into App.
            KeepDatabaseUsers(ls, newServerDataPath);

            Exception ex = null;
            // The ex from StopAlvaNix is not examined here either.
            Install.StopAlvaNix(ref ex);
            Install.RestartAllFirebirdServerInstances();

            //copy database over
            Install.ImportServerDatabase(latestServerDataPath, latestServerVersion);
            DatabaseUpdater dbu = new DatabaseUpdater();
            // The cast requires the active data layer to be a FirebirdServerDataLayer; any other
            // type throws InvalidCastException, which reaches MainView_Shown.
            FirebirdServerDataLayer dl = (FirebirdServerDataLayer)BLL.App.Instance.DataLayer;
            // Schema updates use the root UTF-8 connection to the user database, with the same
            // true flag as the 9.2 server path.
            dbu.ApplyDDLUpdates(dl.GetRootConnectionString_UTF8(dl.UserDatabase), true);

            //copy or recreate configuration over
            if (!Directory.Exists(Path.Combine(newServerDataPath, "Server settings")))
                Directory.CreateDirectory(Path.Combine(newServerDataPath, "Server settings"));

            // Despite its name, serverConfigOld holds the config just created in the new folder.
            // Only backup settings are taken from the old config sc, and every other value stays
            // as created.
            ServerConfig serverConfigOld = ServerConfig.Load(Path.Combine(newServerDataPath, "Server settings\\serverConfig"));
            // Example: source 8.3 turns a backup dir ending in "\8.3" into one ending in the
            // current short version.
            serverConfigOld.BackupDir = sc.BackupDir.Replace(latestServerVersion.ToString(new CultureInfo("en-US")), Constants.ShortVersion);
            serverConfigOld.BackupCount = sc.BackupCount;
            serverConfigOld.BackupGenerations = sc.BackupGenerations;
            serverConfigOld.BackupInterval = sc.BackupInterval;
            serverConfigOld.DoBackups = sc.DoBackups;
            serverConfigOld.Save(newServerDataPath + "\\Server settings\\serverConfig");

            // Same pattern for the local config: the new file is loaded and backup settings from
            // the old lc are laid over it.
            LocalConfig localConfOld = LocalConfig.Load(Path.Combine(newServerDataPath, "Local settings\\localConfig"));
            localConfOld.BackupDir = lc.BackupDir.Replace(latestServerVersion.ToString(new CultureInfo("en-US")), Constants.ShortVersion);
            localConfOld.BackupCount = lc.BackupCount;
            localConfOld.BackupGenerations = lc.BackupGenerations;
            localConfOld.BackupInterval = lc.BackupInterval;
            // Config files below version 54, 55, 62 or 81 get the matching sync service switched
            // on at 8084, 8085, 8086 or 8087, the same values passed to CreateNewData_V92 above.
            // From that version on, the saved values are kept. Example: a file at version 60 keeps
            // its sync and Google sync settings but gets the BB and iGartarel3 defaults.
            if (lc.configFileVersion < 54)
            {
                // Old configs without this setting get the same port and enabled state that
                // CreateNewData_V92 received above.
                localConfOld.EnableSyncService = true;
                localConfOld.ServerSyncServicePort = 8084;
            }
            else
            {
                localConfOld.EnableSyncService = lc.EnableSyncService;
                localConfOld.ServerSyncServicePort = lc.ServerSyncServicePort;
            }
            if (lc.configFileVersion < 55)
            {
                localConfOld.EnableGoogleSyncService = true;
                localConfOld.ServerGoogleSyncServicePort = 8085;
            }
            else
            {
                localConfOld.EnableGoogleSyncService = lc.EnableGoogleSyncService;
                localConfOld.ServerGoogleSyncServicePort = lc.ServerGoogleSyncServicePort;
            }
            if (lc.configFileVersion < 62)
            {
                localConfOld.EnableBBSyncService = true;
                localConfOld.ServerBBSyncServicePort = 8086;
            }
            else
            {
                localConfOld.EnableBBSyncService = lc.EnableBBSyncService;
                localConfOld.ServerBBSyncServicePort = lc.ServerBBSyncServicePort;
            }
            if (lc.configFileVersion < 81)
            {
                localConfOld.EnableiGartarel3SyncService = true;
                localConfOld.ServeriGartarel3SyncServicePort = 8087;
            }
            else
            {
                localConfOld.EnableiGartarel3SyncService = lc.EnableiGartarel3SyncService;
                localConfOld.ServeriGartarel3SyncServicePort = lc.ServeriGartarel3SyncServicePort;
            }
            localConfOld.DoBackups = lc.DoBackups;
            // Saved back into the new folder; the old local config file is not written.
            localConfOld.Save(newServerDataPath + "\\Local settings\\localConfig");
        }

        /// <summary>
        /// Installs the service only when Install.AlvaNixRegistered reports true. The status label
        /// is set and the step is held for at least one second. The error text from InstallService
        /// is not checked here.
        /// </summary>
        private void InstallService()
        {
            Exception ex = null;
            // The ref ex is filled by this call, and it is checked after the install step.
            if (Install.AlvaNixRegistered(ref ex))
            {
                Invoke(new Action(() =>
                {
                    labelControl1.Text = Strings.START_SERVICE_MSG;
                }));

                // enforce at least 1 second for showing the progress marquee
                DateTime now = DateTime.Now + new TimeSpan(0, 0, 1);
                string error = "";
                Install.InstallService(ref error, Program.appDirService);
                while (DateTime.Now < now) { Application.DoEvents(); }
            }
            // ex comes only from AlvaNixRegistered. Rethrowing sends it to MainView_Shown's
            // catch, which skips the user phase.
            if (ex != null)
                throw ex;
        }

        /// <summary>
        /// returns path to the server data
        /// </summary>
        /// <returns></returns>
        private DataDirInfo FindLatestServerData(out decimal prev_version)
        {
            // Returns the server source folder and its version, or null with version 0.
            // LoadCollection(true) loads the server entries. If the collection has no update dir
            // but holds more than one entry, the user picks in ChooseUpdateVersion, and the same
            // collection is asked again after OK. With zero or one entries, Cancel, or still no
            // update dir, the result is null and the server phase does nothing.
            prev_version = 0;
            DataDirInfoCollection coll = new DataDirInfoCollection();
            coll.LoadCollection(true);
            DataDirInfo updDir = coll.GetUpdateDir();
            if (updDir != null)
            {
                prev_version = updDir.VersionNum;
                return updDir;
            }
            if (coll.List.Count > 1)
            {
                // ask user to select version
                using (ChooseUpdateVersion dlg = new ChooseUpdateVersion(coll))
                {
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                    {
                        updDir = coll.GetUpdateDir();
                        if (updDir != null)
                        {
                            prev_version = updDir.VersionNum;
                            return updDir;
                        }
                    }
                }
            }
            return null;
        }

        // collect all the paths to all the users of the current windows to update.
        // 
        private bool excecute_user_update()
        {

            // User phase. It finds the user source version and refuses it below 4.6. If the
            // version is not current, it updates every matching user folder on the machine,
            // imports old mail for 6.3 and older, updates each mail store's schema and copies the
            // machine-wide key value. Exceptions from the per-folder updates are not caught here
            // and end the phase.
            decimal latestUserVersion = 0;
            DataDirInfo latestUserData = null;
            Invoke(new Action(() =>
            {
                // Marshalled to the UI thread because a selection dialog may be shown.
                latestUserData = FindLatestUserData(out latestUserVersion);
            }));
            if (latestUserData != null)
            {
                // for local database only versions >= 4.6 can be upgraded
                if (latestUserVersion < (decimal)4.6)
                {
                    // version too old, ask for import manual

                    // depending on user version, create a url to the import manual
                    if ((Thread.CurrentThread.CurrentCulture.ToString().Contains("de") ? "DE" : "EN") == "DE")
                    {
                        // Same help page choice as the server phase; for example, 3.0 selects the
                        // second page.
                        string topicId = "von2009R3bis2009R5.html";
                        if (latestUserVersion < (decimal)3.1)
                            topicId = "2007R6.html";

                        Invoke(new Action(() =>
                        {
                            if (MessageBox.Show(this, Strings.NO_IMPORT, "Gartarel", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                                Process.Start("http://www.updatehelp.example/knowledgebase/files/" + topicId);
                        }));
                    }
                    else
                    {
                        Invoke(new Action(() =>
                        {
                            MessageBox.Show(this, Strings.NO_IMPORT, "Gartarel");
                        }));
                    }
                    // The window still closes normally, since the caller ignores this result.
                    return false;
                }

                // user data is already at the current version
                if (latestUserVersion == decimal.Parse(Constants.ShortVersion, new CultureInfo("en-US")))
                    return true;

                // Logged before any folder is touched, so the trace shows the source version even
                // if the first folder fails.
                Tracer.Instance.WriteLine("Update User Data from version " + latestUserVersion, Tracer.MessageTypes.STATUS);

                // list all the user directories for updating
                List<string> userDataDirs = GetUserAppDataDirectories(latestUserVersion.ToString(new CultureInfo("en-US")));
                // Every folder found is logged before any is updated.
                foreach (string s in userDataDirs)
                {
                    Tracer.Instance.WriteLine(" - " + s, Tracer.MessageTypes.STATUS);
                }

                // do update for each user
                foreach (string user_dir in userDataDirs)
                {
                    // The split differs from the server phase: sources at 9.1 or below are rebuilt
                    // here, and a source above 9.1 takes the copy path.
                    if (latestUserVersion <= (decimal)9.1)
                    {
                        DoClientUpdate_SourceVersion_91_OrOlder(user_dir, latestUserVersion);
                    }
                    else
                    {
                        DoClientUpdate_SourceVersion_92_OrNewer(user_dir, latestUserVersion);
                    }
                }

                // OLD emails are always stored locally 
                if (latestUserVersion <= (decimal)6.3)
                {
                    // Runs once for the machine, after all user folders, and only for sources of
                    // 6.3 or older.
                    Tracer.Instance.WriteLine("Import E-Mails from versions <= 6.3 into new email database. Latest user version is: " + latestUserVersion, Tracer.MessageTypes.STATUS);
                    EmailModule.EmailDB.Import.ImportGartarelMails.ImportIt();
                }

                // update new email db
                string emailDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "talbelio\\Gartarel\\Email");
                // Only folders whose names contain at least four dashes count as mail stores, and
                // only the current Windows user's Email folder is searched. The Email folder is
                // there only once the program's e-mail page was opened; without it there is no
                // mail store to update.
                string[] dirs = Directory.Exists(emailDir) ? Directory.GetDirectories(emailDir, "*-*-*-*-*") : new string[0];
                // Each folder is expected to hold a PIMEROMAILDB.FDB file, whose schema is updated
                // in place.
                foreach (string dir in dirs)
                {
                    string dbcon = EmailModule.EmailDB.DAL.DataAccess.GetConnectionString(Path.Combine(dir, "PIMEROMAILDB.FDB"));
                    DatabaseUpdaterMail dbu = new DatabaseUpdaterMail();
                    dbu.ApplyDDLUpdates(dbcon);
                }

                try
                {
                    // Copies the "Key" value from the old version's machine-wide key to the
                    // current one. GetValue returns null when the value is missing, so nothing is
                    // written then. Failures such as missing rights are only logged.
                    object v = Microsoft.Win32.Registry.GetValue(
                        @"HKEY_LOCAL_MACHINE\Software\talbelio\Gartarel\" + latestUserVersion.ToString(new CultureInfo("en-US")) + @"\Gartarel", "Key", null);
                    if (v != null)
                        Microsoft.Win32.Registry.SetValue(
                        @"HKEY_LOCAL_MACHINE\SOFTWARE\talbelio\Gartarel\" + Constants.ShortVersion + @"\Gartarel", "Key", v);
                }
                catch (Exception ex)
                {
                    Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.ERROR);
                }
            }
            return true;
        }

        /// <summary>
        /// Copies a 9.2-or-newer user folder to its twin of the current version, renames the
        /// database, points config and session at it, updates the schema and copies the licence key.
        /// </summary>
        private void DoClientUpdate_SourceVersion_92_OrNewer(string sourceDir, decimal oldVersion)
        {
            // en-US formatting, so 10.2 gives "10.2" with a dot on every machine culture.
            string oldVersionStr = oldVersion.ToString(new CultureInfo("en-US"));

            // Replace rewrites every occurrence of the version text in the path, e.g.
            // "...\talbelio\Gartarel\10.2" becomes "...\talbelio\Gartarel\11.1". en-US formatting keeps
            // '.' as the separator whatever the machine culture.
            string targetDir = sourceDir.Replace(oldVersionStr, Constants.ShortVersion);

            // Logs both paths so a failed folder can be traced to its target.
            Tracer.Instance.WriteLine("Update User Data from " + sourceDir + " to " + targetDir, Tracer.MessageTypes.STATUS);

            // The database server is restarted before the folder copy.
            Install.RestartAllFirebirdServerInstances();

            // copy the user data, keeping all the additional files in Local User settings
            Install.copyDirectory(sourceDir, targetDir, true);

            //move database file copied
            string[] dbs = Directory.GetFiles(targetDir, "PIMUSER*.FDB");
            // Without a user database the rest of this folder's update is skipped, but the copied
            // target folder stays in place.
            if (dbs.Length == 0)
            {
                Tracer.Instance.WriteLine("No database file for update found in directory " + targetDir, Tracer.MessageTypes.ERROR);
                return;
            }
            string newVersionStr = Constants.ShortVersion;
            // File names carry the version without the dot. Example: 10.2 becomes "102" and "11.1"
            // becomes "111", so "...\PIMUSER_102.FDB" turns into "...\PIMUSER_111.FDB". Only the
            // first matching file is renamed, and Replace acts on the whole path.
            string oldFileVersionStr = oldVersion.ToString(CultureInfo.InvariantCulture).Replace(".", "");
            string newFileVersionStr = newVersionStr.Replace(".", "");
            string newDbFile = dbs[0].Replace("_" + oldFileVersionStr, "_" + newFileVersionStr);
            // File.Move throws if a file with the new name already exists.
            File.Move(dbs[0], newDbFile);


            // update the local config to use the new database file name
            string localConfigFile = Path.Combine(targetDir, "Local settings\\localConfig");
            // Only the backup path is changed in the copied local config, and only when it is set;
            // the file is saved in place.
            var localConfig = LocalConfig.Load(localConfigFile);
            if (!string.IsNullOrEmpty(localConfig.BackupDir))
            {
                localConfig.BackupDir = localConfig.BackupDir.Replace(oldVersionStr, newVersionStr);
            }
            localConfig.Save(localConfigFile);

            string sessionFile = Path.Combine(targetDir, "session");
            // The copied session is pointed at the renamed database, on both DbName and Sf_DbName,
            // with fixed database credentials.
            var sessionConfig = LoginSession.ReadSessionFromFile(sessionFile);
            sessionConfig.DbName = newDbFile;
            sessionConfig.Sf_DbName = newDbFile;
            sessionConfig.DbUserLogin = "SYSDBA";
            sessionConfig.DbUserPassword = "masterkey";
            sessionConfig.WriteSessionNew(sessionFile);

            DatabaseUpdater dbUpdater = new DatabaseUpdater();
            // Schema updates run on the renamed copy through the rewritten session.
            dbUpdater.ApplyDDLUpdates(sessionConfig.DbConnectionString, false);

            try
            {
                // HKEY_CURRENT_USER belongs to the account running the updater, for every folder
                // processed in the loop. A missing old value writes nothing, and errors are only
                // logged.
                object v = Microsoft.Win32.Registry.GetValue(
                    string.Format(@"HKEY_CURRENT_USER\Software\talbelio\Gartarel\{0}\Gartarel", oldVersionStr), "Key", null);
                if (v != null)
                    Microsoft.Win32.Registry.SetValue(
                    string.Format(@"HKEY_CURRENT_USER\Software\talbelio\Gartarel\{0}\Gartarel", Constants.ShortVersion), "Key", v);
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.ERROR);
            }


        }

        /// <summary>
        /// Migrates a user folder from 9.1 or older. It reads the old session and config before
        /// copying, then creates fresh data in the target, imports the old database and updates its
        /// schema. It then applies version-specific cleanups, restores login and backup settings
        /// through App's in-memory session and config, and copies the per-user key.
        /// </summary>
        private void DoClientUpdate_SourceVersion_91_OrOlder(string sourceDir, decimal oldVersion)
        {
            // en-US keeps the dot, so the Replace on the next step matches the folder name.
            string oldVersionStr = oldVersion.ToString(new CultureInfo("en-US"));

            // Example: a source folder ending in "\8.3" maps to the same path ending in the
            // current short version.
            string targetDir = sourceDir.Replace(oldVersionStr, Constants.ShortVersion);

            Tracer.Instance.WriteLine("Update User Data from " + sourceDir + " to " + targetDir, Tracer.MessageTypes.STATUS);

            // Read from the source folder before anything in the target is created or overwritten.
            LoginSession oldLoginSession = LoginSession.ReadSessionFromFile(sourceDir + "\\session");
            LocalConfig oldLocalConfig = LocalConfig.Load(sourceDir + "\\Local settings\\localConfig");

            // copy the user data, keeping all the additional files in Local User settings
            Install.copyDirectory(sourceDir, targetDir, false);
            // The installation type is Client when the old config synced with a server, otherwise
            // Standalone. All four sync services are created disabled, unlike the server rebuild.
            // The old user login, network password, ports and server address are carried over.
            Install.CreateNewData_V92(
                oldLocalConfig.SyncWithServer ? Install.GartarelInstallationTypes.Client : Install.GartarelInstallationTypes.Standalone,
                targetDir,
                oldLoginSession.DbUserLogin,
                oldLoginSession.NetworkPassword,
                true,
                oldLocalConfig.ServerPort,
                oldLocalConfig.ServerChatPort,
                oldLocalConfig.ServerAddress,
                8084,
                false,
                8085,
                false,
                8086,
                false,
                8087,
                false
            );
            // Reloads App.LoginSession from the target folder; the schema update and the session
            // writes below use that reloaded session.
            KeepDatabaseUsers(oldLoginSession, targetDir);

            // Restart comes after the new data is created and before the database import.
            Install.RestartAllFirebirdServerInstances();

            // copy database
            Install.ImportClientDatabase(sourceDir, oldVersion);

            DatabaseUpdater dbUpdater = new DatabaseUpdater();
            // Uses App.LoginSession, which KeepDatabaseUsers just reloaded from the target, so the
            // update hits the imported database.
            dbUpdater.ApplyDDLUpdates(App.LoginSession.DbConnectionString, false);

            // update the not imported parts as needed

            if (oldVersion <= (decimal)4.6)
            {
                // import user's list.pim from 4.6 
                update_user_files_from_46(targetDir, oldLoginSession, oldLocalConfig);
            }
            else if (oldVersion == (decimal)5.1) // avoid import for 5.2, because 6.0 is the active system, with importer for lists from 5.1
            {
                // import user's list.pim from 5.0 
                update_user_files_from_51(targetDir, oldLoginSession, oldLocalConfig);
            }

            // must delete old dockManager files in the local user settings
            if (oldVersion < (decimal)5.3 && BLL.Constants.ShortVersionDecimal >= (decimal)5.3)
            {
                // Sources below 4.6 are refused earlier, so the 4.6 branch above only sees exactly
                // 4.6. Example: 4.6 gets the 4.6 import and this cleanup, 5.1 gets its import and
                // this cleanup, and 5.2 gets this cleanup only. The cleanup runs only while the
                // current version is 5.3 or newer.
                update_user_files_older_53(targetDir, oldLoginSession, oldLocalConfig);
            }

            // keep autologin user
            App.LoginSession.AutoUserLogin = oldLoginSession.AutoUserLogin;
            // These session writes, and the config save below, overwrite the files the
            // update_user_files helpers wrote, so what ends up on disk is what App's in-memory
            // objects hold.
            App.LoginSession.UserId = oldLoginSession.UserId;
            App.LoginSession.UserPassword = oldLoginSession.UserPassword;
            App.LoginSession.WriteSessionNew(Path.Combine(targetDir, "session"));

            // Settings copied from the old config into App's current config, with the backup path
            // moved to the current version, then saved to the target's localConfig.
            App.Instance.CurrentLocalConfig.AllowEmail = oldLocalConfig.AllowEmail;
            App.Instance.CurrentLocalConfig.AllowRssRead = oldLocalConfig.AllowRssRead;
            App.Instance.CurrentLocalConfig.BackupCount = oldLocalConfig.BackupCount;
            App.Instance.CurrentLocalConfig.BackupDir = oldLocalConfig.BackupDir.Replace(oldVersionStr, Constants.ShortVersion);
            App.Instance.CurrentLocalConfig.BackupGenerations = oldLocalConfig.BackupGenerations;
            App.Instance.CurrentLocalConfig.BackupInterval = oldLocalConfig.BackupInterval;
            App.Instance.CurrentLocalConfig.DoBackups = oldLocalConfig.DoBackups;
            App.Instance.CurrentLocalConfig.SyncIntervall = oldLocalConfig.SyncIntervall;
            App.Instance.CurrentLocalConfig.Save(Path.Combine(targetDir, "Local settings\\localConfig"));


            // Same per-user key copy as in the 9.2 path, with errors only logged.
            try
            {
                object v = Microsoft.Win32.Registry.GetValue(
                    string.Format(@"HKEY_CURRENT_USER\Software\talbelio\Gartarel\{0}\Gartarel", oldVersionStr), "Key", null);
                if (v != null)
                    Microsoft.Win32.Registry.SetValue(
                    string.Format(@"HKEY_CURRENT_USER\Software\talbelio\Gartarel\{0}\Gartarel", Constants.ShortVersion), "Key", v);
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.ERROR);
            }


        }

        /// <summary>
        /// For a 4.6 source: deletes every list.pim and listup.pim anywhere under the target. It
        /// then copies login flags into the target session, and backup and sync settings into the
        /// target config.
        /// </summary>
        private void update_user_files_from_46(string targetDir, LoginSession oldLoginSession, LocalConfig oldLocalConfig)
        {
            // delete style settings
            foreach (string file in Directory.GetFiles(targetDir, "list.pim", SearchOption.AllDirectories))
            {
                File.Delete(file);
            }
            foreach (string file in Directory.GetFiles(targetDir, "listup.pim", SearchOption.AllDirectories))
            {
                File.Delete(file);
            }

            LoginSession newLoginSession = LoginSession.ReadSessionFromFile(targetDir + "\\session");
            newLoginSession.AutoNetworkLogin = oldLoginSession.AutoNetworkLogin;
            newLoginSession.AutoUserLogin = oldLoginSession.AutoUserLogin;
            newLoginSession.UserId = oldLoginSession.UserId;
            newLoginSession.UserPassword = oldLoginSession.UserPassword;
            newLoginSession.WriteSessionNew(Path.Combine(targetDir, "session"));

            LocalConfig newLocalConfig = LocalConfig.Load(targetDir + "\\Local settings\\localConfig");
            newLocalConfig.BackupCount = oldLocalConfig.BackupCount;
            // The literal "4.6" is replaced because this helper is reached only from a 4.6 source.
            newLocalConfig.BackupDir = oldLocalConfig.BackupDir.Replace("4.6", Constants.ShortVersion);
            newLocalConfig.BackupGenerations = oldLocalConfig.BackupGenerations;
            newLocalConfig.BackupInterval = oldLocalConfig.BackupInterval;
            newLocalConfig.DoBackups = oldLocalConfig.DoBackups;
            newLocalConfig.SyncIntervall = oldLocalConfig.SyncIntervall;
            newLocalConfig.SyncWithServer = oldLocalConfig.SyncWithServer;
            newLocalConfig.Save(targetDir + "\\Local settings\\localConfig");
        }

        /// <summary>
        /// Same as the 4.6 helper without the file deletions, with "5.1" replaced in the backup
        /// path.
        /// </summary>
        private void update_user_files_from_51(string targetDir, LoginSession oldLoginSession, LocalConfig oldLocalConfig)
        {
            LoginSession newLoginSession = LoginSession.ReadSessionFromFile(targetDir + "\\session");
            newLoginSession.AutoNetworkLogin = oldLoginSession.AutoNetworkLogin;
            newLoginSession.AutoUserLogin = oldLoginSession.AutoUserLogin;
            newLoginSession.UserId = oldLoginSession.UserId;
            newLoginSession.UserPassword = oldLoginSession.UserPassword;
            newLoginSession.WriteSessionNew(Path.Combine(targetDir, "session"));

            LocalConfig newLocalConfig = LocalConfig.Load(targetDir + "\\Local settings\\localConfig");
            newLocalConfig.BackupCount = oldLocalConfig.BackupCount;
            newLocalConfig.BackupDir = oldLocalConfig.BackupDir.Replace("5.1", Constants.ShortVersion);
            newLocalConfig.BackupGenerations = oldLocalConfig.BackupGenerations;
            newLocalConfig.BackupInterval = oldLocalConfig.BackupInterval;
            newLocalConfig.DoBackups = oldLocalConfig.DoBackups;
            newLocalConfig.SyncIntervall = oldLocalConfig.SyncIntervall;
            newLocalConfig.SyncWithServer = oldLocalConfig.SyncWithServer;
            newLocalConfig.Save(targetDir + "\\Local settings\\localConfig");
        }

        /// <summary>
        /// Deletes six named dockManager layout files in each folder returned for "Local user
        /// settings", checking each file before deleting it. Any exception, including a missing
        /// settings folder, is logged and ends the loop.
        /// </summary>
        private void update_user_files_older_53(string targetDir, LoginSession oldLoginSession, LocalConfig oldLocalConfig)
        {
            //Local User settings contains special directories
            try
            {
                var dirs = Directory.GetDirectories(Path.Combine(targetDir, "Local user settings"), "", SearchOption.TopDirectoryOnly);
                foreach (string dir in dirs)
                {
                    if (File.Exists(Path.Combine(dir, "dockManager_ModuleContacts.xml")))
                        File.Delete(Path.Combine(dir, "dockManager_ModuleContacts.xml"));
                    if (File.Exists(Path.Combine(dir, "dockManager_ModuleTasks.xml")))
                        File.Delete(Path.Combine(dir, "dockManager_ModuleTasks.xml"));
                    if (File.Exists(Path.Combine(dir, "dockManager_ModuleToday.xml")))
                        File.Delete(Path.Combine(dir, "dockManager_ModuleToday.xml"));
                    if (File.Exists(Path.Combine(dir, "dockManager_xtraTabPageCalendar.xml")))
                        File.Delete(Path.Combine(dir, "dockManager_xtraTabPageCalendar.xml"));
                    if (File.Exists(Path.Combine(dir, "dockManager_ModuleEmail.xml")))
                        File.Delete(Path.Combine(dir, "dockManager_ModuleEmail.xml"));
                    if (File.Exists(Path.Combine(dir, "dockManager_ModuleNotes.xml")))
                        File.Delete(Path.Combine(dir, "dockManager_ModuleNotes.xml"));
                }
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.ERROR);
            }
        }

        /// <summary>
        /// Lists the version's user data folders in every user profile. It splits the current
        /// user's roaming path at the first occurrence of the user name. For example,
        /// "C:\Users\&lt;name&gt;\AppData\Roaming\...\10.2" gives the root "C:\Users\" and the
        /// suffix "AppData\Roaming\...\10.2", which is then joined to every profile folder.
        /// </summary>
        private static List<string> GetUserAppDataDirectories(string version)
        {
            List<string> gartarelUserDataDirs = new List<string>();
            try
            {
                string curUserAppDataDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Path.Combine("talbelio", "Gartarel", version));
                string curUserName = Environment.UserName;

                // If the user name does not appear in the path, IndexOf returns -1 and Substring
                // throws, which sends control to the fallback below.
                string pathToUsersRoot = curUserAppDataDir.Substring(0, curUserAppDataDir.IndexOf(curUserName));
                // The +1 skips the separator that follows the user name.
                string suffix = curUserAppDataDir.Substring(curUserAppDataDir.IndexOf(curUserName) + curUserName.Length + 1);

                foreach (string userDir in Directory.GetDirectories(pathToUsersRoot, "*"))
                {
                    string gartarelUserData = Path.Combine(userDir, suffix);
                    // Folders without that suffix, or without a session file, are dropped.
                    if (IsValidUserDataDir(gartarelUserData, version))
                    {
                        gartarelUserDataDirs.Add(gartarelUserData);
                    }

                }
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.WARNING);
                // Partial results are cleared, so the fallback never mixes with a half-finished
                // scan.
                gartarelUserDataDirs.Clear();

                //if all above does not yield anything, try the current user only, but there can also be several users...
                string gartarelUserData = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Path.Combine("talbelio", "Gartarel", version));
                // The fallback checks only the current user's own folder for the version.
                if (IsValidUserDataDir(gartarelUserData, version))
                {
                    gartarelUserDataDirs.Add(gartarelUserData);
                }

            }

            return gartarelUserDataDirs;
        }

        /// <summary>
        /// True only when the folder exists, is not the common application data folder for the
        /// version (compared as exact strings), and contains a "session" file. Any exception gives
        /// false.
        /// </summary>
        private static bool IsValidUserDataDir(string gartarelUserData, string version)
        {
            try
            {

                string serverAppData = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), Path.Combine("talbelio", "Gartarel", version));

                // always exclude the server data
                if (Directory.Exists(gartarelUserData))
                {
                    if (serverAppData == gartarelUserData)
                        return false;

                    if (!File.Exists(Path.Combine(gartarelUserData, "session")))
                        return false;

                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.WARNING);
                return false;
            }
        }

        /// <summary>
        /// returns path to the user data
        /// </summary>
        /// <returns></returns>
        private DataDirInfo FindLatestUserData(out decimal prev_version)
        {
            // Same lookup as FindLatestServerData, but LoadCollection(false) loads the user
            // entries. It returns null with version 0 when nothing is selected.
            prev_version = 0;
            DataDirInfoCollection coll = new DataDirInfoCollection();
            coll.LoadCollection(false);
            DataDirInfo updDir = coll.GetUpdateDir();
            if (updDir != null)
            {
                prev_version = updDir.VersionNum;
                return updDir;
            }
            if (coll.List.Count > 1)
            {
                // ask user to select version
                using (ChooseUpdateVersion dlg = new ChooseUpdateVersion(coll))
                {
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                    {
                        updDir = coll.GetUpdateDir();
                        if (updDir != null)
                        {
                            prev_version = updDir.VersionNum;
                            return updDir;
                        }
                    }
                }
            }
            return null;
        }

        protected override void Dispose(bool disposing)
        {
            // Releases designer components only on an explicit dispose, then lets the base form
            // free its handle.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the label above a marquee bar that stretches with the window width, centers the
        /// window, and hooks MainView_Shown to Shown.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GartarelUpdater_MainView));
            this.labelControl1 = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // labelControl1
            // 
            this.labelControl1.AutoSize = true;
            this.labelControl1.Location = new System.Drawing.Point(9, 11);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(35, 13);
            this.labelControl1.TabIndex = 1;
            this.labelControl1.Text = "label1";
            // 
            // progressBar1
            // 
            this.progressBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar1.Location = new System.Drawing.Point(12, 36);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(364, 23);
            this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBar1.TabIndex = 2;
            // 
            // GartarelUpdater_MainView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(388, 78);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.labelControl1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "GartarelUpdater_MainView";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Gartarel Update";
            this.Shown += new System.EventHandler(this.MainView_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
