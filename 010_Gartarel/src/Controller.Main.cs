/*
 * Starts the single GUI instance of Gartarel and runs its message loop. Main reads the arguments,
 * hooks the global exception handlers and checks for a running copy. If one exists and multiple
 * instances are not allowed, it hands the file or a notify request to that copy over IPC and
 * exits. Otherwise it builds the Controller, whose constructor moves through the StartupPhase
 * steps. On success it picks the start view, opens any .ics or .vcf file given, and blocks in
 * Application.Run until that form closes.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using Gartarel.Views;
using System.Net.NetworkInformation;
using System.Management;
using System.Net.Sockets;
using EvbeBex;
using EvbeBex.Model;
using EvbeBex.Shared;
using Gartarel.Resources;
using Gartarel.Configuration;
using System.Diagnostics;
using EvbeBex.Database;
using Microsoft.Win32;
using Gartarel.Authentication;
using Gartarel.Printing;
using EvbeBex.Backup;
using EvbeBex.Sync;
using Gartarel.UI.Menu;
using System.Runtime.Remoting;
using EvbeBex.IPC;
using Debug = EvbeBex.Debug;

namespace Gartarel
{
    public partial class Controller
    {
        delegate void InitViewDelegate();
        delegate Views.ChatView InitChatViewDelegate();
        delegate void HandleModelChangedDelegate();
        /// <summary>
        /// Startup steps in their run order. When the Controller does not finish initialising, Main
        /// logs the value of currentStartupPhase, which shows the step where startup stopped.
        /// </summary>
        public enum StartupPhase
        {
            KickOff = 0,
            InitConfig = 1,
            InitNetworkHardware = 2,
            InitSession = 3,
            InitModel = 4,
            SetupWizard = 5,
            SplashScreen = 6,
            InitNetworking = 7,
            InitTrayIcon = 8,
            UserLogin = 9,
            InitViews = 10,
            InitPrinting = 11,
            InitHolidays = 12,
            InitRemindTimer = 13,
            InitBackupTimer = 14,
            InitStatistikTimer = 15,
            Finished = 16
        }

        [STAThread]
        static void Main(string[] args)
        {
            try
            {
                Debug.dataBaseDir = dataBasedir;
                startupArgs = StartupArgs.FromArgs(args);

                // The exception mode and handlers are set before any form is created, because
                // WinForms rejects a mode change once controls exist. With CatchException,
                // UI-thread errors go to Application_ThreadException instead of ending the
                // process.
                Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
                Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
                AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

                // The result includes the current process, so a count above 1 means another copy
                // with the same process name is running.
                Process[] processes = Process.GetProcessesByName("Gartarel");
                if ((processes.Length > 1) && !startupArgs.allowMultipleInstances)
                {
                    // The running copy opens the file through IPC. Only a bare second launch shows
                    // the warning and asks the other copy to get the user's attention.
                    if (!string.IsNullOrEmpty(startupArgs.fileToOpen))
                        IPC.Client.Client.SendMessage(MessageTypes.OPEN_FILE, startupArgs.fileToOpen);
                    else
                    {
                        MessageBoxEx.Show("Gartarel already running. Use option --allowMultipleInstances to start multiple copies per computer.");
                        IPC.Client.Client.SendMessage(MessageTypes.USER_NEEDS_NOTIFIACTION, "");
                    }
                    Application.Exit();
                    return;
                }

                // Visual styles must be enabled before the Controller creates its views, or those
                // views keep the classic look.
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Thread.CurrentThread.Name = ("MainThread (GUI)");

                if (startupArgs.service)
                    Debug.SERVICE = true;

                Controller controller = new Controller();
                if (controller.ProgrammInitOk)
                {
                    Debug.WriteLogLine("\n\n" + DateTime.Now.ToLongTimeString() + "\tApplication started");

                    if (ConfigLocal.startView == ConfigurationLocal.StartView.MAIN_VIEW)
                        mainMessageLoopForm = controller.mainView;
                    else
                        mainMessageLoopForm = controller.quickView;
                    // The start view is both the form whose closing ends Application.Run and the
                    // view the controller treats as current.
                    controller.currentView = mainMessageLoopForm;

                    // Start-minimized keeps the form running as the loop form but makes it
                    // invisible and hides it from the taskbar.
                    if (ConfigLocal.startMinimized)
                    {
                        controller.currentView.Opacity = 0;
                        controller.currentView.ShowInTaskbar = false;
                    }

                    if (!string.IsNullOrEmpty(startupArgs.fileToOpen))
                    {
                        // File handling is chosen by extension, ignoring case. For example,
                        // "Cal.ICS" is imported as iCalendar, and any other extension only shows
                        // the unknown-format box.
                        if (startupArgs.fileToOpen.EndsWith(".ics", StringComparison.OrdinalIgnoreCase))
                            controller.ImportFromICALFile(startupArgs.fileToOpen);
                        else if (startupArgs.fileToOpen.EndsWith(".vcf", StringComparison.OrdinalIgnoreCase))
                            controller.InitContactView(startupArgs.fileToOpen);
                        else
                            MessageBoxEx.Show(Strings.ERROR_UNKNOWN_FILE_FORMAT, "Gartarel", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    Application.Run(mainMessageLoopForm);
                }
                else
                {
                    Debug.WriteLogLine("Program init not completed - exiting. State: " + currentStartupPhase.ToString());
                }
            }
            catch (Exception ex)
            {
                // Any exception that escapes startup, or the loop itself, is logged here, and then
                // Main returns and the process ends.
                Debug.WriteLogLine(ex);
            }
        }

        /// <summary>
        /// Takes the main window of the first listed process. It brings that window forward and
        /// maximizes it only when the handle resolves to a form object in this process.
        /// </summary>
        private static void FindOtherForm(Process[] processes)
        {
            // Finds the other process - which does not nec. have to be 
            // this instance
            IntPtr hWnd = processes[0].MainWindowHandle;
            if (hWnd != IntPtr.Zero)
            {
                Form f = (Form)Control.FromHandle(hWnd);
                if (f != null)
                {
                    f.BringToFront();
                    f.WindowState = FormWindowState.Maximized;
                }
            }
        }

        /// <summary>
        /// Shows one generic error box to the user and writes the details to the log. Under
        /// CatchException the application keeps running after this.
        /// </summary>
        static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            string message = Strings.ERROR_UNHANDLED;
            MessageBoxEx.Show(message, "Gartarel - Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            Debug.WriteLogLine(e.Exception);
        }

        /// <summary>
        /// Only logs the exception. For errors on non-UI threads the runtime still ends the process
        /// after this event.
        /// </summary>
        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Debug.WriteLogLine("\n\n\nCurrentDomain_UnhandledException".ToUpper() + " object-> " + e.ExceptionObject);
        }
    }
}
