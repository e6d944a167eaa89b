/*
 * Runs the application's startup: the Controller constructor goes through configuration, network
 * hardware, session, model, the registration or splash dialog, then either the setup wizard or
 * local networking, debug hooks, the tray icon, the IPC server, and for non-server setups the
 * login, views, printing and holidays, and finally the timers. Configuration picks the data
 * directory, and the files in it decide whether the wizard runs. Modal dialogs decide whether
 * startup goes on, and a refusal or failure sets ProgrammInitOk to false. The fields hold the
 * views, timers and helpers that these phases create.
 */
using Gartarel.Configuration;
using Gartarel.Network;
using Gartarel.Printing;
using Gartarel.Resources;
using Gartarel.Utils;
using Gartarel.Views;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Threading;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using EvbeBex;
using EvbeBex.ModelClasses;
using Gartarel.Dialogs;
using Gartarel.IPC;
using Gartarel.IPC.Server;
using SKYPE4COMLib;
using Debug = EvbeBex.Debug;

namespace Gartarel
{
	public partial class Controller
	{
		#region Declarations
		/// <summary>
		/// Static and assigned before each phase starts. The catch in the constructor does not
		/// reset it, so after a failure it still names the phase that was running.
		/// </summary>
		public static StartupPhase currentStartupPhase;
		public TrayIcon trayIcon;
		public QuickView quickView;
		public MainView mainView;
		public System.Windows.Forms.Form currentView;
		/// <summary>
		/// One list per kind of window, so several windows of the same kind can be open at once.
		/// </summary>
		public List<AppointmentViewNG> appoViews;
		public List<TodoView> todoViews;
		public List<AdministratorView> adminViews;
		public List<ConfigView> configViews;
		public List<CategoryView> categoryViews;
		public List<SearchView> searchViews;
		public List<ChatView> chatViews;
		public List<ReminderView> reminderViews;
		public List<ContactViewNG> contactViews;
		public List<ContactFilterView> contactFilterViews;
		public List<MailMergeView> mailMergeViews;
		public List<CustomContactFieldsView> customContactFieldsViews;
		public List<JournalView> journalViews;
		public ChangesView changesView;
		public FilterView filterView;
		public Gartarel.Dialogs.UserLoginDialog userLoginDialog;
		private Print print;
		private Holidays holidays;
		private System.Windows.Forms.Timer fileSaveTimer;
		private System.Windows.Forms.Timer minuteTimer;
		private System.Windows.Forms.Timer quickViewStateTimer;
		private System.Windows.Forms.Timer remiderTimer;
		private SkypeWrapper skypeWrapper;
		private ServerHost ipcServer;
		private int lastBackupNumber;
		public static StartupArgs startupArgs;
		private int remderTimerIgnoreTicks = 2;
		/// <summary>
		/// Starts true. The constructor sets it to false on each early return and in its catch, so
		/// callers should check it before using the controller.
		/// </summary>
		public bool ProgrammInitOk = true;
		private DateTime lastBackup = DateTime.MinValue;
		#endregion Declarations

		#region Constructor

		/// <summary>
		/// Runs the startup phases in a fixed order and records each one in currentStartupPhase
		/// before it starts. Configuration must come first because later phases read dataBasedir,
		/// ConfigLocal and ConfigGlobal. Any exception is logged and swallowed. ProgrammInitOk
		/// turns false on the explicit early returns and on a caught exception.
		/// </summary>
		public Controller()
		{
		    try {
		        currentStartupPhase = StartupPhase.InitConfig;
		        InitConfiguration();

		        currentStartupPhase = StartupPhase.InitNetworkHardware;
		        InitNetworkHardware();

		        Debug.WriteLogLine("Controller::Controller() - Build:" + ProductInfo.FullProductName + " (" +
		                           Assembly.GetEntryAssembly().GetName().Version + ")");

		        currentStartupPhase = StartupPhase.InitSession;
		        InitSession();

		        currentStartupPhase = StartupPhase.InitModel;
		        InitModel();

		        // The registration or splash dialog must succeed before the wizard or networking
		        // runs. Cancelling it, or failing registration, stops startup here.
		        if (!InitSplahsScreen()) {
		            Debug.WriteLogLine("InitSplahsScreen() == false");
		            ProgrammInitOk = false;
		            return;
		        }

		        // In service mode no dialog can be shown. The wizard is skipped and an event log
		        // error is written, but startup still goes on without calling InitLocalNetworking.
		        if (WizardNeeded) {
		            if (Debug.SERVICE) {
		                Debug.WriteEventLogLine("Configuration or data file missing. Start Gartarel without the option --service to call the setup wizard",
		                                        EventLogEntryType.Error);
		            } else {
		                currentStartupPhase = StartupPhase.SetupWizard;
		                if (!InitSetupWizard()) {
		                    Debug.WriteLogLine("InitSetupWizard() == false");
		                    ProgrammInitOk = false;
		                    return;
		                }
		            }
		        }

		        else {
		            currentStartupPhase = StartupPhase.SplashScreen;

		            currentStartupPhase = StartupPhase.InitNetworking;
		            // Local networking starts here only when no wizard was needed.
		            InitLocalNetworking(true);
		        }

		        DebugHandler.model = Model.Instance;
		        DebugHandler.localEnvironment = LocalEnvironment;
		        DebugHandler.lanServer = lanServer;
		        DebugHandler.lanClient = lanClient;
		        DebugHandler.ShowDebugView();

		        currentStartupPhase = StartupPhase.InitTrayIcon;
		        InitTrayIcon();

		        // The IPC server is created in every mode, and after the tray icon.
		        InitIPCServer();

		        // Any setting other than StaticServer means an interactive client. It needs a
		        // logged-in user and gets views, printing and holidays. A static server skips all
		        // four, and in service mode a non-server setting ends startup.
		        if (ConfigGlobal.LanServerSetting != ConfigurationGlobal.LanServerSettings.StaticServer) {
		            if (Debug.SERVICE) {
		                Debug.WriteEventLogLine("When using option --service Gartarel must be configured as static server. Restart without this option to change the administrator options.",
		                                        EventLogEntryType.Error);
		                ProgrammInitOk = false;
		                return;
		            } else {
		                currentStartupPhase = StartupPhase.UserLogin;
		                if (!UserLogin()) {
		                    ProgrammInitOk = false;
		                    return;
		                }
		            }
		            currentStartupPhase = StartupPhase.InitViews;
		            InitViews();

		            currentStartupPhase = StartupPhase.InitPrinting;
		            InitPrinting();

		            currentStartupPhase = StartupPhase.InitHolidays;
		            InitHolidays();
		        }
		        // The backup timer and the minute timer run in both client and server mode.
		        currentStartupPhase = StartupPhase.InitBackupTimer;
		        InitBackupTimer();

		        currentStartupPhase = StartupPhase.InitStatistikTimer;
		        InitMinuteTimer();

		        Debug.WriteEventLogLine("Gartarel started successfully.", EventLogEntryType.Information);
		    } catch (Exception e) {
		        // Every failure in the phases that have no catch of their own, such as
		        // InitNetworkHardware and InitSession, ends up here and stops the remaining
		        // phases.
		        Debug.WriteLogLine(e);
		        ProgrammInitOk = false;
		    }
		}

		#endregion Constructor

		private void InitIPCServer()
		{
			try
			{
				// If the host cannot be created, the error is only logged. ipcServer stays null
				// and startup continues without IPC.
				ipcServer = new ServerHost();
				ipcServer.messageReceived += HandleIPCMessageReceived;
			}
			catch (Exception e)
			{
				Debug.WriteLogLine(e);
			}
		}

        private bool InitSplahsScreen()
        {
            try {
                // This relies on the enum order. States that compare below Failed get the free
                // registration dialog, and startup goes on only if the dialog leaves the state at
                // Registered. All other states get the normal splash screen.
                if (ProductInfo.freeRegistrationState < FreeRegistrationStates.Failed) {
                    RegisterFreeDialog dialog = new RegisterFreeDialog();
                    dialog.ShowDialog();

                    if (ProductInfo.freeRegistrationState ==
                        FreeRegistrationStates.Registered) {
                        return true;
                    } else {
                        return false;
                    }
                } else {
                    return OpenSplashScreen();
                }
            } catch (Exception e) {
                Debug.WriteLogLine(e);
                // Any exception from the dialogs counts as a refusal, so the constructor stops
                // startup.
                return false;
            }
        }

		private bool OpenSplashScreen()
		{
			SplashScreen dialog = new SplashScreen();
			// TopMost keeps the splash above other windows, because no main window exists yet.
			dialog.TopMost = true;
			dialog.daysRemaining = ProductInfo.DaysRemaining;
			// With an expired product the continue button is disabled, so OK can no longer be used
			// to go on past the splash.
			if (ProductInfo.Expired)
				dialog.DisableContinueButton();
			DialogResult result = dialog.ShowDialog();
			// OK continues and Retry opens code entry. Any other result, such as closing the
			// dialog, returns false.
			if (result == DialogResult.OK)
				return true;
			else if (result == DialogResult.Retry)
			{
				EnterRegCodeDialog dialog2 = new EnterRegCodeDialog();
				if (dialog2.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				{
					// The key is saved, read back from the registry and then validated. The
					// variant is therefore only checked after RegisterGartarel has run on the stored
					// value.
					ProductInfo.SaveRegKey(dialog2.EnteredCode);
					ProductInfo.GetValuesFromRegistry();
					ProductInfo.RegisterGartarel();

					// NotRegistered after RegisterGartarel means the stored code was rejected. Any
					// other variant is overwritten below with FreeEdition, and the free
					// registration state is set to Registered.
					if (ProductInfo.productVariant == ProductVariants.NotRegistered)
					{
						MessageBoxEx.Show(Strings.ERROR_INVALID_REGISTRATION, "Gartarel", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
						return false;
					}
					else
					{
						ProductInfo.productVariant = ProductVariants.FreeEdition;
						ProductInfo.freeRegistrationState = FreeRegistrationStates.Registered;
						
						return true;
					}
				}
				// Reached when the code entry dialog is cancelled.
				return false;
			}
			else
				return false;
		}

		private bool WizardNeeded
		{
			get
			{
                // Each path is dataBasedir plus a backslash and a fixed file name. If any one of
                // the four files is missing, the wizard is needed.
                if (!File.Exists(dataBasedir + "\\session")
                    || !File.Exists(dataBasedir + "\\userdata")
                    || !File.Exists(dataBasedir + "\\config_Global")
                    || !File.Exists(dataBasedir + "\\config_Local"))
				{
					return true;
				}
				return false;
			}
		}

		private void InitConfiguration()
		{
		    try {
		        ProductInfo = new ProductInfo();

		        DriveInfo[] infos = DriveInfo.GetDrives();
		        DriveInfo currentDriveInf = null;
		        // The first three characters of the startup path form a drive root such as "D:\",
		        // which is the format DriveInfo.Name uses, so the two can be compared directly.
		        string currentDriveLetter = Application.StartupPath.Substring(0, 3);
		        foreach (DriveInfo inf in infos) {
		            if (inf.Name == currentDriveLetter) {
		                currentDriveInf = inf;
		                break;
		            }
		        }
		        // When the program runs from a removable drive, data and the debug log both live
		        // next to the executable. Otherwise dataBasedir keeps the value it already had.
		        if (currentDriveInf != null && currentDriveInf.DriveType == DriveType.Removable) {
		            dataBasedir = Application.StartupPath;
		            Debug.dataBaseDir = Application.StartupPath;
		        }

		        // Both configurations are read from dataBasedir, so they must be read after the
		        // removable-drive check.
		        ConfigLocal = ConfigurationLocal.ReadConfiguration(dataBasedir + "\\config_Local");

		        ConfigGlobal = ConfigurationGlobal.ReadConfiguration(dataBasedir + "\\config_Global");
		    } catch (Exception e) {
		        // A read error is only logged. ConfigLocal and ConfigGlobal then keep their
		        // earlier values, and later phases still read them.
		        Debug.WriteLogLine(e);
		    }
		}

		private void InitNetworkHardware()
		{
			// There is no catch here, so an exception goes to the constructor's catch and ends
			// startup.
			networkHardware = new NetworkHardware();
		}

		private void InitSession()
		{
			// A missing or unreadable session file is not handled here. Any exception reaches the
			// constructor's catch.
			ApplicationSession = ApplicationSession.ReadSessionFromFile(dataBasedir + "\\session");
		}

        private bool InitSetupWizard()
        {
            try {
                Gartarel.Dialogs.SetuptWizard frm = new Gartarel.Dialogs.SetuptWizard(this);
                frm.TopMost = true;
                // Only OK from the wizard lets startup continue. Cancelling or an exception
                // returns false.
                if (frm.ShowDialog() == DialogResult.OK) {
                    return true;
                } else {
                    return false;
                }
            } catch (Exception e) {
                Debug.WriteLogLine(e);
                return false;
            }
        }

		private void InitSkypeWrapper()
		{
			try
			{
				// A failed construction is reported as Skype not being installed, and skypeWrapper
				// stays null.
				skypeWrapper = new SkypeWrapper();
			}
			catch (Exception e)
			{
				Debug.WriteLogLine(e);
				MessageBoxEx.Show(Strings.ERROR_SKYPE_NOT_INSTALLED, "Gartarel - Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
			}
		}

		private void InitModel()
		{
			// Default categories are created before loading, so they exist even when loading
			// fails.
			Model.Instance.CreateDefaultCategories();

			bool loadingFailed = true;
			// The loop repeats only after a CryptographicException, which is treated as a wrong
			// network password. A new password is derived, written to the session file, and
			// loading is tried again. Cancelling the dialog, or any other exception, ends the loop
			// without loaded data.
			while (loadingFailed)
			{
				try
				{
					Model.Instance.LoadData(dataBasedir + "\\userdata", dataBasedir + "\\categoriesa", 
					                        dataBasedir + "\\categoriesc", dataBasedir + "\\customContactFields",
					                        ApplicationSession.NetworkPassword);

					loadingFailed = false;
				}
				catch (CryptographicException e)
				{
					Debug.WriteLogLine(e);
					NetPassDialog dialog = new NetPassDialog();
					dialog.File = e.Source;
					if (dialog.ShowDialog() == DialogResult.OK)
					{
						loadingFailed = true;
						ApplicationSession.NetworkPassword = Utilities.CreateNetPassword(dialog.NetPass);
						ApplicationSession.WriteSessionFile(dataBasedir + "\\session");
					}
					else
					{
						loadingFailed = false;
					}
				}
				catch (Exception e)
				{
					Debug.WriteLogLine(e);
					loadingFailed = false;
				}
			}
			// This runs even when loading failed, and it uses the network password current at that
			// point.
			Model.Instance.LoadArchivingDate(dataBasedir + "\\archive", ApplicationSession.NetworkPassword);

			Model.Instance.quickViewShowDays = ConfigLocal.quickViewStartShowDays;

			// The cache covers one month back to two months ahead. For example, on 15 March it
			// spans 15 February to 15 May.
			Model.Instance.BuildRecurringCacheForAllUsers(DateTime.Now.Date.AddMonths(-1), 
			                                              DateTime.Now.Date.AddMonths(2));

			
			// Handlers are attached only after loading and caching are done.
			Model.Instance.ModelChanged += HandleModelChanged;
			Model.Instance.ModelNewChatMessage += HandleModelNewChatMessage;
			Model.Instance.ModelSyncStateChanged += HandleSyncStateChanged;

		}

        private bool UserLogin()
        {
            bool result = false;

            // Auto-login needs the flag plus a non-empty stored user id and password. The stored
            // password must equal the user's password exactly, and deleted users are refused,
            // which falls back to the dialog.
            if (ApplicationSession.AutoUserLogin
                && ApplicationSession.UserId != null
                && ApplicationSession.UserId != ""
                && ApplicationSession.UserPassword != null
                && ApplicationSession.UserPassword != "") {
                    User user = Model.Instance.GetUserForId(ApplicationSession.UserId);
                    if (user != null && !user.Deleted && user.Password == ApplicationSession.UserPassword) {
                        result = true;

                        ApplicationSession.ActingUser = user;
                        Model.Instance.Login(user.ItemId, user.Password);

                        Model.Instance.AddLargeViewUserPanels(user, false);

                        Model.Instance.LoadMainViewStates(dataBasedir, user.ItemId);

                        return true;
                    }
            }

            // The field holds the dialog only while it is open, so its new-user handler can reach
            // it. It is cleared again below.
            userLoginDialog = new Gartarel.Dialogs.UserLoginDialog();
            userLoginDialog.newUserClicked += this.HandleUserLoginNewUserClicked;
            if (userLoginDialog.ShowDialog() == DialogResult.OK) {
                // If OK is pressed with a wrong password or no selection, the method returns false
                // without asking again, and the constructor stops startup.
                if (userLoginDialog.SelectedUser != null
                    && userLoginDialog.SelectedUser.Password == userLoginDialog.EnteredPassword) {
                    ApplicationSession.ActingUser = userLoginDialog.SelectedUser;
                    Model.Instance.Login(userLoginDialog.SelectedUser.ItemId, userLoginDialog.SelectedUser.Password);

                    // The login choice and credentials are stored in the session object here.
                    // Writing them to the session file is not part of this method.
                    ApplicationSession.AutoUserLogin = userLoginDialog.AutoUserLogin;
                    ApplicationSession.UserId = userLoginDialog.SelectedUser.ItemId;
                    ApplicationSession.UserPassword = userLoginDialog.EnteredPassword;
                    
                    Model.Instance.AddLargeViewUserPanels(userLoginDialog.SelectedUser, false);

                    Model.Instance.LoadMainViewStates(dataBasedir, userLoginDialog.SelectedUser.ItemId);

                    result = true;
                }
            } else {
                result = false;
            }
            userLoginDialog = null;
            return result;
        }

		#region TrayIcon Context Menu
		private ContextMenuStrip CreateContextMenuTrayServer()
		{
			// Only the server tray menu is built here. Both items share one click handler.
			ContextMenuStrip contextMenuStrip1 = new ContextMenuStrip();
			ToolStripMenuItem toolStripMenuItemLogin = new ToolStripMenuItem();
			ToolStripSeparator toolStripSeparator7 = new ToolStripSeparator();
			ToolStripMenuItem toolStripMenuItemQuitServer = new ToolStripMenuItem();
			contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			                                 	toolStripMenuItemLogin,
			                                 	toolStripSeparator7,
			                                 	toolStripMenuItemQuitServer});
			contextMenuStrip1.Name = "contextMenuStrip";
			toolStripMenuItemLogin.Name = "toolStripMenuItemLogin";
			toolStripMenuItemLogin.Text = Strings.TRAY_CONTEXT_LOGIN;
			toolStripMenuItemLogin.Click += HandleTrayIconMenuClicked;
			toolStripSeparator7.Name = "toolStripSeparator7";
			toolStripMenuItemQuitServer.Name = "toolStripMenuItemQuitServer";
			toolStripMenuItemQuitServer.Text = Strings.TRAY_CONTEXT_QUIT_SERVER;
			toolStripMenuItemQuitServer.Click += HandleTrayIconMenuClicked;

			return contextMenuStrip1;
		}
		private void InitTrayIcon()
		{
			// A service has no tray icon, so trayIcon stays null in that mode.
			if (Debug.SERVICE) {
				return;
			}
			trayIcon = new TrayIcon();
			
			trayIcon.NotifyIcon.MouseClick += HandleTrayIconMouseClick;
			trayIcon.NotifyIcon.MouseDoubleClick += HandleTrayIconDoubleClick;

			// Only a static server gets the context menu and a balloon tip, which is shown with a
			// 1000 ms timeout.
			if (ConfigGlobal.LanServerSetting == ConfigurationGlobal.LanServerSettings.StaticServer) {
				trayIcon.NotifyIcon.ContextMenuStrip = CreateContextMenuTrayServer();

				trayIcon.NotifyIcon.ShowBalloonTip(1000, "Gartarel Server", 
				                                   Strings.TRAY_MSG_SERVER_STARTED, ToolTipIcon.Info);
			}
		}
		#endregion TrayIcon Context Menu

	}
}
