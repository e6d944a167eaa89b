using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.ServiceModel;
using System.Threading;
using System.Windows.Forms;
using AlvaNix.IPC;
using BLL;
using BLL.Shared;
using BLL.Trace;
using Gartarel.Views;

namespace Gartarel
{
    /// <summary>
    /// Start of the program: one instance per user, the login session and database of the BLL
    /// data folder, the login dialog, the master data and the main window. With --service the
    /// same program runs without windows as the server that AlvaNix starts and stops.
    /// </summary>
    static class Program
    {
        internal static class NativeMethods
        {
            public const int HWND_BROADCAST = 0xffff;
            public static readonly int WM_SHOWME = RegisterWindowMessage("WM_SHOWME_GARTAREL");
            public static readonly int WM_OPENEXTFILE = RegisterWindowMessage("WM_OPENEXTFILE_GARTAREL");

            [DllImport("user32")]
            public static extern bool PostMessage(IntPtr hwnd, int msg, IntPtr wparam, IntPtr lparam);

            [DllImport("user32", CharSet = CharSet.Unicode)]
            private static extern int RegisterWindowMessageW(string message);

            private static int RegisterWindowMessage(string message)
            {
                try
                {
                    return RegisterWindowMessageW(message);
                }
                catch (Exception)
                {
                    // No user32 (Mono on Linux): fixed numbers from the application's range.
                    return message == "WM_SHOWME_GARTAREL" ? 0xC0F1 : 0xC0F2;
                }
            }
        }

        private static ServerHost serverHost;
        private static ServiceHost syncHost;
        private static BLL.Config.ServerConfig serverConfig;
        private static System.Threading.Timer backupTimer;
        private static readonly ManualResetEvent serviceClosed = new ManualResetEvent(false);

        [STAThread]
        static void Main(string[] args)
        {
            bool service = args.Contains("--service");
            string fileToOpen = args.FirstOrDefault(a => !a.StartsWith("--"));

            bool firstInstance;
            using (Mutex mutex = new Mutex(true, service ? "Global\\GartarelService" : "GartarelMainView", out firstInstance))
            {
                if (!firstInstance)
                {
                    // The running instance comes to the front or opens the file.
                    if (fileToOpen != null)
                    {
                        File.WriteAllText(App.OpenExtFilePath, fileToOpen);
                    }
                    NativeMethods.PostMessage((IntPtr)NativeMethods.HWND_BROADCAST, fileToOpen != null ? NativeMethods.WM_OPENEXTFILE : NativeMethods.WM_SHOWME, IntPtr.Zero, IntPtr.Zero);
                    return;
                }

                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                // The service keeps its data for all users of the machine; the program per user.
                App.IsWindowsService = service;
                App.DataDirMode = service ? App.DataDirModes.CommonUser : App.DataDirModes.WindowsUser;
                App.DatabaseMode = App.DatabaseModes.FirebirdServerDB;

                if (App.Instance == null || !App.Instance.HasDbAccess)
                {
                    Tracer.Instance.WriteLine("No login session or no access to the database in " + App.DataDir, Tracer.MessageTypes.Error);
                    if (!service)
                    {
                        MessageBox.Show("No database is set up in " + App.DataDir + ".", "Gartarel");
                    }
                    return;
                }
                App.Instance.LoadMasterDataAsync().Wait();

                if (service)
                {
                    RunService();
                    return;
                }

                if (!Login())
                {
                    return;
                }
                MainView mainView = new MainView();
                // The user's appointments, tasks, contacts and notes load behind the window, which
                // has loaded its calendar and follows the store's changes from here on.
                App.Instance.LoadInitialDataAsync();
                if (fileToOpen != null)
                {
                    File.WriteAllText(App.OpenExtFilePath, fileToOpen);
                    mainView.Shown += (s, e) =>
                    {
                        try
                        {
                            NativeMethods.PostMessage(mainView.Handle, NativeMethods.WM_OPENEXTFILE, IntPtr.Zero, IntPtr.Zero);
                        }
                        catch (Exception)
                        {
                            // No user32 (Mono on Linux): the main view handles the message at once.
                            mainView.OpenPassedFile();
                        }
                    };
                }
                Application.Run(mainView);
            }
        }

        /// <summary>
        /// Logs in the user of the session when it asks for it, else asks in the login dialog
        /// until a user logs in or the dialog is cancelled.
        /// </summary>
        private static bool Login()
        {
            BLL.Config.LoginSession session = App.LoginSession;
            if (session.AutoUserLogin)
            {
                App.Instance.Login(session.UserId, session.UserPassword);
            }
            User preSelect = App.Instance.GetUsers(true).FirstOrDefault(u => u.Login == session.UserId);
            while (App.Instance.GetActingUser(true) == null)
            {
                using (LoginView loginView = new LoginView(true, preSelect))
                {
                    if (loginView.ShowDialog() != DialogResult.OK)
                    {
                        return false;
                    }
                    App.Instance.Login(loginView.SelectedUser.Login, loginView.Password);
                    if (loginView.AutoLogin)
                    {
                        session.UserId = loginView.SelectedUser.Login;
                        session.UserPassword = loginView.Password;
                        session.AutoUserLogin = true;
                        session.WriteSessionNew(App.DataDir + "\\session");
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Service mode: the sync service for the clients (017) and the IPC host that AlvaNix and
        /// the server admin (016) talk to; runs until AlvaNix sends Close.
        /// </summary>
        private static void RunService()
        {
            try
            {
                syncHost = new ServiceHost(typeof(SFService.Service1));
                NetTcpBinding binding = new NetTcpBinding(SecurityMode.None);
                binding.MaxReceivedMessageSize = int.MaxValue;
                binding.MaxBufferSize = int.MaxValue;
                binding.ReaderQuotas = System.Xml.XmlDictionaryReaderQuotas.Max;
                // The address and the Gartarel sync port that the clients are given (LocalConfig); localhost when no address is set.
                BLL.Config.LocalConfig localConfig = App.Instance.CurrentLocalConfig;
                string address = string.IsNullOrEmpty(localConfig.ServerAddress) ? "localhost" : localConfig.ServerAddress;
                syncHost.AddServiceEndpoint(typeof(SFService.IService1), binding,
                    string.Format("net.tcp://{0}:{1}/", address, localConfig.ServerPort));
                syncHost.Open();
                // Under Mono, Open leaves an ambient transaction on this thread; later Firebird connections would enlist in it.
                System.Transactions.Transaction.Current = null;
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error, "Sync service not started.");
            }

            serverConfig = BLL.Config.ServerConfig.Load(ServerConfigPath);
            App.Instance.BackupCompleted += App_BackupCompleted;
            backupTimer = new System.Threading.Timer(state => MakeBackup());
            ScheduleBackups();
            serverHost = new ServerHost();
            serverHost.messageReceived += ServerHost_messageReceived;
            serviceClosed.WaitOne();

            backupTimer.Dispose();
            serverHost.stop();
            if (syncHost != null && syncHost.State == CommunicationState.Opened)
            {
                syncHost.Close();
            }
        }

        private static object ServerHost_messageReceived(MessageTypes message, string value)
        {
            switch (message)
            {
                case MessageTypes.Close:
                    serviceClosed.Set();
                    return null;
                case MessageTypes.GetDataDir:
                    return App.DataDir;
                case MessageTypes.GetClientList:
                    return SFService.Service1.GetPartnershipInfos();
                case MessageTypes.DeleteClient:
                    SFService.Service1.DeletePartnership(value);
                    return null;
                case MessageTypes.SettingsChanged:
                    serverConfig = BLL.Config.ServerConfig.Load(ServerConfigPath);
                    ScheduleBackups();
                    return null;
            }
            return null;
        }

        /// <summary>
        /// The backups that the server settings ask for: every BackupInterval minutes from now on,
        /// while DoBackups is set.
        /// </summary>
        private static void ScheduleBackups()
        {
            TimeSpan interval = TimeSpan.FromMinutes(serverConfig.BackupInterval);
            backupTimer.Change(serverConfig.DoBackups ? interval : Timeout.InfiniteTimeSpan, interval);
        }

        private static void MakeBackup()
        {
            BLL.Config.ServerConfig config = serverConfig;
            if (config.DoBackups)
            {
                App.Instance.CreateFullBackup(config.BackupDir, config.BackupCount, config.BackupGenerations);
            }
        }

        // The count that CreateFullBackup raised is kept, so that the next backup takes the next of the generations.
        private static void App_BackupCompleted(object sender, App.BackupInfo e)
        {
            serverConfig.BackupCount = e.backupCount;
            serverConfig.Save(ServerConfigPath);
        }

        // Where the server admin (016) saves the server settings.
        private static string ServerConfigPath
        {
            get { return Path.Combine(Path.Combine(App.DataDir, "Server settings"), "serverConfig"); }
        }
    }
}
