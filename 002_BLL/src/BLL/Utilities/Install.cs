using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.ServiceProcess;
using BLL.Config;
using BLL.Shared;
using BLL.Trace;
using DAL;

namespace BLL.Utilities
{
    /// <summary>
    /// Installation steps shared by the updater and the server console: data folders and their
    /// settings, database names and imports, the AlvaNix service, Firebird and the router ports.
    /// </summary>
    public static class Install
    {
        public enum GartarelInstallationTypes
        {
            Standalone,
            Client,
            Server,
            Local
        }

        private const string ServiceName = "AlvaNix";

        /// <summary>
        /// The database name of this version: "_" and the version without dots before the
        /// extension, e.g. "PIMEROSERVER.FDB" gives "PIMEROSERVER_92.FDB", the name under which
        /// the chat server and the sync pages open the server database.
        /// </summary>
        public static string VersionateDbName(string dbName)
        {
            string extension = Path.GetExtension(dbName);
            return dbName.Substring(0, dbName.Length - extension.Length) + "_" + Constants.ShortVersion.Replace(".", "") + extension;
        }

        /// <summary>
        /// Sets up a data folder of this version (dataDir, or the current one when empty): the
        /// local settings with the server address and ports, the server settings on a server,
        /// the database of this version and the session that points at it. An existing database
        /// is kept. Returns false when a step failed (it is traced).
        /// </summary>
        public static bool CreateNewData_V92(GartarelInstallationTypes installationType, string dataDir, string staticNetworkUser,
            string networkPassword, bool enableNetworkAccess, int serverPort, int chatPort, string serverAddress,
            int syncServicePort, bool enableSyncService, int googleSyncServicePort, bool enableGoogleSyncService,
            int bbSyncServicePort, bool enableBBSyncService, int iGartarel3SyncServicePort, bool enableiGartarel3SyncService)
        {
            try
            {
                string dir = string.IsNullOrEmpty(dataDir) ? App.DataDir : dataDir;
                bool isServer = installationType == GartarelInstallationTypes.Server;

                string localConfigDir = Path.Combine(dir, "Local settings");
                Directory.CreateDirectory(localConfigDir);
                string localConfigFile = Path.Combine(localConfigDir, "localConfig");
                LocalConfig localConfig = LocalConfig.Load(localConfigFile);
                localConfig.ServerAddress = string.IsNullOrEmpty(serverAddress) ? "localhost" : serverAddress;
                localConfig.ServerPort = serverPort;
                localConfig.ServerChatPort = chatPort;
                localConfig.EnableGartarelSync = enableNetworkAccess;
                localConfig.EnableGartarelChat = enableNetworkAccess;
                localConfig.ServerSyncServicePort = syncServicePort;
                localConfig.EnableSyncService = enableSyncService;
                localConfig.ServerGoogleSyncServicePort = googleSyncServicePort;
                localConfig.EnableGoogleSyncService = enableGoogleSyncService;
                localConfig.ServerBBSyncServicePort = bbSyncServicePort;
                localConfig.EnableBBSyncService = enableBBSyncService;
                localConfig.ServeriGartarel3SyncServicePort = iGartarel3SyncServicePort;
                localConfig.EnableiGartarel3SyncService = enableiGartarel3SyncService;
                localConfig.SyncWithServer = installationType == GartarelInstallationTypes.Client || installationType == GartarelInstallationTypes.Local;
                localConfig.Save(localConfigFile);

                if (isServer)
                {
                    string serverConfigDir = Path.Combine(dir, "Server settings");
                    Directory.CreateDirectory(serverConfigDir);
                    string serverConfigFile = Path.Combine(serverConfigDir, "serverConfig");
                    ServerConfig.Load(serverConfigFile).Save(serverConfigFile);
                }

                string dbName = isServer ? DataLayer.DEFAULT_SERVER_DB_NAME
                    : FirebirdServerDataLayer.MakeSafeDatabaseName(DataLayer.DEFAULT_USER_DB_PREFIX + FirebirdServerDataLayer.MakeSafeUserName(Environment.UserName));
                string dbFile = Path.Combine(dir, VersionateDbName(dbName));
                LoginSession session = new LoginSession();
                session.DbMode = App.DatabaseModes.FirebirdServerDB;
                session.DbName = dbFile;
                session.Sf_DbName = dbFile;
                if (!string.IsNullOrEmpty(staticNetworkUser))
                    session.DbUserLogin = staticNetworkUser;
                session.NetworkPassword = networkPassword;
                session.AutoNetworkLogin = !string.IsNullOrEmpty(networkPassword);
                session.WriteSessionNew(Path.Combine(dir, "session"));
                // The data layer is made on a login session, so the session comes first.
                App.ReloadLoginSession(dir);

                if (!File.Exists(dbFile))
                {
                    FirebirdServerDataLayer dataLayer = new FirebirdServerDataLayer();
                    if (!dataLayer.CreateDatabase(dbFile, string.IsNullOrEmpty(staticNetworkUser) ? "PIMEROADMIN" : staticNetworkUser, isServer))
                        return false;
                    dataLayer.CreateGartarelRole(dbFile);
                }
                return true;
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error, "Install::CreateNewData_V92");
                return false;
            }
        }

        /// <summary>
        /// Merges the newest database of an older server data folder into the current database.
        /// </summary>
        public static void ImportServerDatabase(string oldDataDir, decimal oldVersion)
        {
            ImportDatabase(oldDataDir, oldVersion);
        }

        /// <summary>
        /// Merges the newest database of an older client data folder into the current database.
        /// </summary>
        public static void ImportClientDatabase(string oldDataDir, decimal oldVersion)
        {
            ImportDatabase(oldDataDir, oldVersion);
        }

        private static void ImportDatabase(string oldDataDir, decimal oldVersion)
        {
            // The extension is matched without case: the databases are named "*.FDB".
            string importDb = new DirectoryInfo(oldDataDir).GetFiles().Where(f => f.Extension.Equals(".fdb", StringComparison.OrdinalIgnoreCase)).OrderByDescending(f => f.LastWriteTime).Select(f => f.FullName).FirstOrDefault();
            if (importDb == null)
            {
                Tracer.Instance.WriteLine("No database to import in " + oldDataDir + " (version " + oldVersion + ").", Tracer.MessageTypes.Warning);
                return;
            }
            FirebirdServerDataLayer dataLayer = (FirebirdServerDataLayer)App.Instance.DataLayer;
            string summary = dataLayer.ImportDatabase(dataLayer.UserDatabase, importDb);
            Tracer.Instance.WriteLine("Imported " + importDb + ": " + summary, Tracer.MessageTypes.Information);
        }

        /// <summary>
        /// Copies the files and subfolders of sourceDir into targetDir; existing files are
        /// replaced only with overwrite. A missing sourceDir copies nothing.
        /// </summary>
        public static void copyDirectory(string sourceDir, string targetDir, bool overwrite)
        {
            if (!Directory.Exists(sourceDir))
                return;
            Directory.CreateDirectory(targetDir);
            foreach (string file in Directory.GetFiles(sourceDir))
            {
                string target = Path.Combine(targetDir, Path.GetFileName(file));
                if (overwrite || !File.Exists(target))
                    File.Copy(file, target, overwrite);
            }
            foreach (string dir in Directory.GetDirectories(sourceDir))
                copyDirectory(dir, Path.Combine(targetDir, Path.GetFileName(dir)), overwrite);
        }

        /// <summary>
        /// True when the main program runs (process "Gartarel").
        /// </summary>
        public static bool GartarelProgramRunning(ref Exception exception)
        {
            try
            {
                return Process.GetProcessesByName("Gartarel").Length > 0;
            }
            catch (Exception ex)
            {
                exception = ex;
                return false;
            }
        }

        /// <summary>
        /// True when the AlvaNix service is registered on this machine.
        /// </summary>
        public static bool AlvaNixRegistered(ref Exception exception)
        {
            try
            {
                return ServiceController.GetServices().Any(s => s.ServiceName == ServiceName);
            }
            catch (NotImplementedException)
            {
                // No service manager (Mono): no service is registered.
                return false;
            }
            catch (Exception ex)
            {
                exception = ex;
                return false;
            }
        }

        /// <summary>
        /// Stops the AlvaNix service and waits for it; true when it is stopped (or not registered).
        /// </summary>
        public static bool StopAlvaNix(ref Exception exception)
        {
            try
            {
                if (!AlvaNixRegistered(ref exception))
                    return exception == null && CloseServiceMode();
                using (ServiceController service = new ServiceController(ServiceName))
                {
                    if (service.Status != ServiceControllerStatus.Stopped)
                    {
                        service.Stop();
                        service.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(30));
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                exception = ex;
                return false;
            }
        }

        /// <summary>
        /// Restarts the AlvaNix service where it is registered, so that it takes changed settings; the
        /// waits have no timeout. Without a service manager (Mono) it is restarted by hand.
        /// </summary>
        public static void RestartAlvaNix()
        {
            Exception notRegistered = null;
            if (!AlvaNixRegistered(ref notRegistered))
                return;
            using (ServiceController service = new ServiceController(ServiceName))
            {
                if (service.Status == ServiceControllerStatus.Running)
                {
                    service.Stop();
                    service.WaitForStatus(ServiceControllerStatus.Stopped);
                }
                service.Start();
                service.WaitForStatus(ServiceControllerStatus.Running);
            }
        }

        /// <summary>
        /// Without a service manager (Mono) the service mode is ended as AlvaNix ends it, by the IPC
        /// message Close; true once its IPC host no longer answers (at most 30 s).
        /// </summary>
        private static bool CloseServiceMode()
        {
            if (ChannelServices.GetChannel("Install") == null)
                ChannelServices.RegisterChannel(new IpcClientChannel("Install", new BinaryClientFormatterSinkProvider()), false);
            ISharedMessage service = (ISharedMessage)Activator.GetObject(typeof(ISharedMessage), "ipc://MessageServer/MessageServer.rem");
            try
            {
                service.SendMessage(MessageTypes.Close, "Install");
                for (int i = 0; i < 300; i++, System.Threading.Thread.Sleep(100))
                    service.SendMessage(MessageTypes.Unknown, "Install");
                return false;
            }
            catch (Exception)
            {
                return true;
            }
        }

        /// <summary>
        /// Registers the AlvaNix service (AlvaNix.exe in serviceDir) to start automatically and
        /// starts it. The failure text goes to error.
        /// </summary>
        public static bool InstallService(ref string error, string serviceDir)
        {
            Exception exception = null;
            string exe = Path.Combine(serviceDir, "AlvaNix.exe");
            if (!AlvaNixRegistered(ref exception) &&
                !RunTool("sc", "create " + ServiceName + " binPath= \"" + exe + "\" start= auto", ref error))
                return false;
            return RunTool("sc", "start " + ServiceName, ref error);
        }

        public static void UninstallService()
        {
            Exception exception = null;
            StopAlvaNix(ref exception);
            string error = "";
            if (!RunTool("sc", "delete " + ServiceName, ref error))
                Tracer.Instance.WriteLine(error, Tracer.MessageTypes.Warning, "Install::UninstallService");
        }

        /// <summary>
        /// Restarts every Firebird server service (FirebirdServer...) so that no database file
        /// stays open.
        /// </summary>
        public static void RestartAllFirebirdServerInstances()
        {
            try
            {
                foreach (ServiceController service in ServiceController.GetServices().Where(s => s.ServiceName.StartsWith("FirebirdServer")))
                {
                    if (service.Status != ServiceControllerStatus.Stopped)
                    {
                        service.Stop();
                        service.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(30));
                    }
                    service.Start();
                    service.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(30));
                }
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Warning, "Install::RestartAllFirebirdServerInstances");
            }
        }

        /// <summary>
        /// Asks the router (UPnP) to forward the server's TCP ports to this machine. Without a
        /// UPnP router the ports must be forwarded by hand: false, with the reason in errorMessage.
        /// </summary>
        public static bool CreatePortForwarding(int syncPort, int chatPort, int syncServicePort, int googleSyncServicePort,
            int bbSyncServicePort, int iGartarel3SyncServicePort, out string errorMessage, out string hyperlink)
        {
            errorMessage = "";
            hyperlink = "";
            try
            {
                Type natType = Type.GetTypeFromProgID("HNetCfg.NATUPnP");
                object mappings = natType == null ? null : ((dynamic)Activator.CreateInstance(natType)).StaticPortMappingCollection;
                if (mappings == null)
                {
                    errorMessage = "No UPnP router found; please forward the ports by hand.";
                    return false;
                }
                string localIp = System.Net.Dns.GetHostAddresses(System.Net.Dns.GetHostName())
                    .First(a => a.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork).ToString();
                foreach (int port in new[] { syncPort, chatPort, syncServicePort, googleSyncServicePort, bbSyncServicePort, iGartarel3SyncServicePort })
                    ((dynamic)mappings).Add(port, "TCP", port, localIp, true, "Gartarel");
                return true;
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
                return false;
            }
        }

        private static bool RunTool(string tool, string arguments, ref string error)
        {
            try
            {
                ProcessStartInfo info = new ProcessStartInfo(tool, arguments)
                {
                    UseShellExecute = false,
                    CreateNoWindow = true,
                    RedirectStandardOutput = true
                };
                using (Process process = Process.Start(info))
                {
                    string output = process.StandardOutput.ReadToEnd();
                    process.WaitForExit();
                    if (process.ExitCode == 0)
                        return true;
                    error = output;
                    return false;
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
                return false;
            }
        }
    }
}
