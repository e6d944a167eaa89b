/*
 * Runs a one-time upgrade of free-edition data when the form is first shown. It finds the previous
 * per-user database and refuses to continue if data for the current version already exists, on the
 * server or the client. It then runs a server configurator process, imports the old database into
 * the server database, creates local client data and applies DDL updates. Next it syncs the client
 * with localhost and imports mail. All steps run on the UI thread and share the static App
 * settings, which are switched several times. Each failure shows a message, pauses and returns,
 * and the form always closes at the end.
 */
using System;
using System.IO;
using System.Windows.Forms;

using DevExpress.XtraEditors;

using BLL;

using DAL;
using System.Diagnostics;
using System.Threading;

namespace GartarelUpdater
{
    public partial class GartarelUpdater_MainViewFree : Form
    {
        public GartarelUpdater_MainViewFree()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This handler is wired to Shown in the designer. Because all work blocks the UI thread,
        /// each label change becomes visible only through the Application.DoEvents call after it.
        /// Every exit path reaches the finally block, including early returns and exceptions.
        /// </summary>
        private void GartarelUpdater_MainViewFree_Shown(object sender, EventArgs e)
        {
            try
            {
                BLL.Trace.Tracer.Instance.WriteLine("Starting GartarelUpdater for Free Edition", BLL.Trace.Tracer.MessageTypes.Info);

                // The database is disconnected before DatabaseMode and DataDirMode change, and the
                // same disconnect-then-set sequence comes before each later switch. DataDir is
                // read only after the modes are set, so each path follows the mode chosen just
                // above it.
                App.DisconnectDatabase();
                App.DatabaseMode = App.DatabaseModes.FirebirdServerDB;
                App.DataDirMode = App.DataDirModes.WindowsUser;

                string userDb = FirebirdServerDataLayer.MakeSafeUserName(SystemInformation.UserName);
                string dbName = FirebirdServerDataLayer.MakeSafeDatabaseName("PIMUSER" + userDb);
                dbName = BLL.Utilities.Install.VersionateDbName(dbName);
                string prevDbPath = Path.Combine(App.DataDir, dbName);

                string prevVersion = Constants.ShortVersion;
                string prevVersionNoDots = prevVersion.Replace(".", "");
                string currentVersion = "6.3";
                string currentVersionNoDots = "63";
                // This rewrites the whole path, folders included: the current version (e.g. "9.2")
                // becomes "6.3", then its digits ("92") become "63", so a path holding either
                // spelling points at the database this code imports from.
                prevDbPath = prevDbPath.Replace(prevVersion, currentVersion).Replace(prevVersionNoDots, currentVersionNoDots);

                // A missing previous database is not treated as an error. The method logs it and
                // returns, and finally still closes the form.
                if (!File.Exists(prevDbPath))
                {
                    BLL.Trace.Tracer.Instance.WriteLine("No previous data found in " + prevDbPath + ".", BLL.Trace.Tracer.MessageTypes.Info);
                    return;
                }

                // Verificaciones de previo
                // NO debería haber datos de versión actual.


                // Verificamos que NO exista la BD del server de la versión actual. 
                App.DisconnectDatabase();
                // The server database path is built under CommonUser mode. Here only its existence
                // is recorded.
                App.DatabaseMode = App.DatabaseModes.FirebirdServerDB;
                App.DataDirMode = App.DataDirModes.CommonUser;
                dbName = "PIMEROSERVER.FDB";
                dbName = BLL.Utilities.Install.VersionateDbName(dbName);
                var newServerDbPath = Path.Combine(App.DataDir, dbName);
                bool exists_new_server_bd = File.Exists(newServerDbPath);

                App.DisconnectDatabase();
                App.DatabaseMode = App.DatabaseModes.FirebirdServerDB;
                App.DataDirMode = App.DataDirModes.WindowsUser;
                userDb = FirebirdServerDataLayer.MakeSafeUserName(SystemInformation.UserName);
                dbName = FirebirdServerDataLayer.MakeSafeDatabaseName("PIMUSER" + userDb);
                dbName = BLL.Utilities.Install.VersionateDbName(dbName);
                var newClientDbPath = Path.Combine(App.DataDir, dbName);

                // If either the client or the server database already exists for the current
                // version, the update stops before anything is installed or imported.
                if (File.Exists(newClientDbPath) ||
                    exists_new_server_bd)
                {
                    BLL.Trace.Tracer.Instance.WriteLine("Found data for current version (server or client) - will not overwrite, stop update." +
                        "\r\nClient: " + newClientDbPath + "\r\nServer: " + newServerDbPath, BLL.Trace.Tracer.MessageTypes.Info);

                    MessageBox.Show(Strings.FREE_ALREADY_DATA);
                    return;
                }

                BLL.Trace.Tracer.Instance.WriteLine("Checks ok, starting...", BLL.Trace.Tracer.MessageTypes.Info);

                labelControl1.Text = Strings.FREE_INSTALL_SERVER;
                Application.DoEvents();

                bool done;

                // Ahora que tenemos la BD de anterior tenemos que instalar el server y la nueva BD 
                // y pasar los datos de anterior a esta.
                // Primero el server.
                App.DisconnectDatabase();

                // Only exit code 0 counts as success. Any other value shows the failure text for 4
                // seconds and then returns.
                int r = BLL.Utilities.ProcessHelper.StartProcess("WindowsServerConfigurator", "");
                done = r == 0;
                BLL.Trace.Tracer.Instance.WriteLine("Local server installed? Exit code (should be 0): " + r, BLL.Trace.Tracer.MessageTypes.Info);

                if (!done)
                {
                    labelControl1.Text = Strings.FREE_SERVER_FAILED;
                    Application.DoEvents();
                    Thread.Sleep(4000);
                    return;
                }

                // CommonUser mode is set before loading "Local settings\localConfig", so the
                // config is read from the common data directory. Its ports feed both client
                // creation and the sync below.
                App.DatabaseMode = App.DatabaseModes.FirebirdServerDB;
                App.DataDirMode = App.DataDirModes.CommonUser;
                var config = BLL.Config.LocalConfig.Load(
                    Path.Combine(App.DataDir, "Local settings\\localConfig"));

                App.ReloadLoginSession(App.DataDir);

                // Traemos la instancia de la aplicación para que se genere toda la basura necesaria para su funcionamiento (bd - config. local)
                var tmp = App.Instance;
                if (!done)
                {
                    labelControl1.Text = Strings.FREE_NO_SERVER_CONFIG;
                    Application.DoEvents();
                    Thread.Sleep(4000);
                    return;
                }


                // The import copies prevDbPath into newServerDbPath through App.Instance.DataLayer
                // cast to FirebirdServerDataLayer. If the layer is any other type, the cast throws
                // InvalidCastException, which the catch handles.
                labelControl1.Text = Strings.FREE_IMPORT_DATA;
                Application.DoEvents();

                // ESTO PASA SI O SI, INDEPENDIENTE DE LOS PARAMETROS DE INSTALACIÓN
                ((FirebirdServerDataLayer)App.Instance.DataLayer).ImportDatabase(
                    newServerDbPath, prevDbPath);


                // Ahora que tenemos el server, 
                // instalamos el cliente.
                labelControl1.Text = Strings.FREE_INSTALL_LOCAL;
                Application.DoEvents();

                // Local installation is requested with personal sync off and "localhost" as the
                // sync host. Every service port comes from the loaded config, and each port is
                // followed by true.
                bool is_personal_sync = false;
                done = BLL.Utilities.Install.CreateNewData_V92(
                    BLL.Utilities.Install.GartarelInstallationTypes.Local,
                    null,
                    "",
                    "",
                    is_personal_sync,
                    config.ServerPort,
                    config.ServerChatPort,

                    "localhost",
                    config.ServerSyncServicePort,
                    true,

                    config.ServerGoogleSyncServicePort,
                    true,
                    config.ServerBBSyncServicePort,
                    true,
                    config.ServeriGartarel3SyncServicePort,
                    true);

                if (!done)
                {
                    labelControl1.Text = Strings.FREE_INSTALL_LOCAL_FAIL;
                    Application.DoEvents();
                    Thread.Sleep(4000);
                    return;
                }

                // DDL updates run on the user connection string only after client data was created
                // successfully.
                DAL.DatabaseUpdater uppdatGartarel = new DatabaseUpdater();
                uppdatGartarel.ApplyDDLUpdates(App.Instance.DataLayer.GetUserConnectionString_UTF8(), false);


                // Habilitamos email y rss, por las dudas.
                App.Instance.CurrentLocalConfig.AllowEmail = true;
                App.Instance.CurrentLocalConfig.AllowRssRead = true;


                // SYNCEAMOS.
                labelControl1.Text = Strings.FREE_SYNCING;
                Application.DoEvents();


                //Procedemos, ahora, a realizar un sync para subir lo que pudiera haber habido en el servidor previo.
                App.DisconnectDatabase();
                // The mode switches back to WindowsUser before the station-file connection string
                // is taken. This differs from the CommonUser mode used to load the config.
                App.DatabaseMode = App.DatabaseModes.FirebirdServerDB;
                App.DataDirMode = App.DataDirModes.WindowsUser;
                var cs = App.GetSfConnectionString();

                // The client syncs with localhost on config.ServerPort, and a false result from
                // Sync is handled like the other failures.
                done = new SFClient.Client("localhost" /* Server */, config.ServerPort /* Srvport */,
                                                cs /* StationFileConnectionString */)
                                    .Sync();



                if (!done)
                {
                    labelControl1.Text = Strings.FREE_SYNC_FAILED;
                    Application.DoEvents();
                    Thread.Sleep(4000);
                    return;
                }

                labelControl1.Text = Strings.FREE_IMPORT_EMAIL;
                Application.DoEvents();

                // Mail import runs last. It returns nothing that is checked, so only an exception
                // can stop the flow here.
                EmailModule.EmailDB.Import.ImportGartarelMails.ImportIt();

                labelControl1.Text = Strings.FREE_UPDATE_OK;
                Application.DoEvents();

                // This pause keeps the success text on screen before finally closes the form.
                Thread.Sleep(4000);
            }
            catch (Exception ex)
            {
                // The full exception text goes to the trace. The user sees only ex.Message, and it
                // stays visible for 2 seconds instead of the 4 used for step failures.
                BLL.Trace.Tracer.Instance.WriteLine(ex.ToString(), BLL.Trace.Tracer.MessageTypes.Error);

                labelControl1.Text = string.Format(Strings.FREE_FAILED_EXCEPTION, ex.Message);
                Application.DoEvents();
                Thread.Sleep(2000);
            }
            finally
            {
                // Close runs after every return path and after the catch, so the form never stays
                // open once the update ends.
                Close();
            }
        }

    }
}
