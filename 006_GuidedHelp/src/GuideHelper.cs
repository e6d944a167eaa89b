/*
 * Serves as the single target for actions started from the help pages: MainWindow's browser turns
 * each non-file link into a call of one of this class's public instance methods by name.
 * TestGartarelWeb runs a background check that reads the local configuration and queries the sync
 * server, then opens the server page or the setup page. Helpers marshal each UI update from that
 * worker onto the window's dispatcher. The wizard and admin starters require PasswordOK, which the
 * password popup sets, and they pass the stored password as a command-line argument. Window must
 * be assigned before any UI-touching method runs; MainWindow's constructor does this.
 */
using System;
using System.Linq;
using System.IO;
using System.Threading;
using System.Windows;
using System.ComponentModel;
using System.Diagnostics;
using BLL;

namespace GuidedHelp
{
    public class GuideHelper
    {
        /// <summary>
        /// The private constructor makes Instance the only way to obtain the object, which is
        /// created on first read and then reused.
        /// </summary>
        private GuideHelper() { }
        private static GuideHelper instance;
        public static GuideHelper Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GuideHelper();
                }
                return instance;
            }
        }

        public bool PasswordOK { get; set; }
        public MainWindow Window { get; set; }
        public string Password { get; set; }

        public string GartarelMobileServer
        {
            get
            {
                return "http://" + this.LConfig.ServerAddress + ":"
                + this.LConfig.ServeriGartarel3SyncServicePort;
            }
        }

        private BLL.Config.LocalConfig lconfig;
        /// <summary>
        /// Loaded once from 'Local settings\localConfig' under BLL.App.DataDir, then cached. Later
        /// changes to DataDir or to the file do not reload it.
        /// </summary>
        public BLL.Config.LocalConfig LConfig
        {
            get
            {
                if (lconfig == null)
                {                   
                    string localConfigPath = Path.Combine(BLL.App.DataDir, @"Local settings\localConfig");
                    lconfig = BLL.Config.LocalConfig.Load(localConfigPath);
                }
                return lconfig;
            }
        }
        

        /// <summary>
        /// Opens popLoading directly, so it must be called on the UI thread. The worker then
        /// reports status through dispatcher calls, and RunWorkerCompleted closes the popup again.
        /// </summary>
        public void TestGartarelWeb()
        {            
            this.Window.popLoading.IsOpen = true;
                       
            BackgroundWorker bw = new BackgroundWorker();
            bw.WorkerReportsProgress = true;
            bw.ProgressChanged += new ProgressChangedEventHandler(worker_ProgressChanged);
            bw.DoWork += new DoWorkEventHandler(worker_DoWork);
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);

            bw.RunWorkerAsync();          
        }

        /// <summary>
        /// Runs on the thread that started the worker. string.Concat turns a null UserState into an
        /// empty string.
        /// </summary>
        private void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            Window.txtJob.Text = string.Concat(e.UserState);
        }
       
        /// <summary>
        /// Auswertung der gartarel Webseite
        /// </summary>        
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                
                BLL.App.DataDirMode = BLL.App.DataDirModes.WindowsUser;
                BLL.App.DatabaseMode = BLL.App.DatabaseModes.FirebirdServerDB;

                string path = Path.Combine(BLL.App.DataDir, @"Local settings\localConfig");
                // Without the local config file neither the sync flag nor the server address can
                // be read, so the check ends here with an installation error.
                if (!File.Exists(path))
                {
                    this.ShowLoadingPopup(false);
                    this.ShowMessageBox(Properties.Resources.MSG_ERROR_INSTALLATION,
                        Properties.Resources.MSG_ERROR_INSTALLATION_TITLE,
                        MessageBoxButton.OK, MessageBoxImage.Error);
                }
                else if (this.LConfig.SyncWithServer)
                {
                    // wenn die Service läuft, soll der Server angefragt werden
                    this.ShowStatusMessage(Properties.Resources.BGServerReachable);
                    // Any status other than Avail (WrongServer, NoServer or UnknownError) leads to
                    // the same server error message.
                    HelperClass.ServerStatus status = 
                        HelperClass.GetServerStatus(GartarelMobileServer);
                    if (status != HelperClass.ServerStatus.Avail)
                    {
                        this.ShowLoadingPopup(false);
                        this.ShowMessageBox(Properties.Resources.MSG_ERROR_SERVER,
                            Properties.Resources.MSG_ERROR_SERVER_TITLE,
                            MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                    else
                    {
                        this.ShowStatusMessage(Properties.Resources.MSG_OK_SERVER);

                        // IGartarel3 Seite im IE starten und die News HTML laden
                        this.ShowStatusMessage(Properties.Resources.BGStartIGartarel);
                        this.ShowGartarelWebLogin();
                    }
                }
                else
                {
                    // keine Service vorhanden -> bitte IPIMERO3 Service installieren
                    this.ShowStatusMessage(Properties.Resources.BGServiceNotInstalled);

                    // Matches only the exact culture name 'de-DE'. For example, 'de-AT' gets the
                    // English setup page here.
                    if (System.Globalization.CultureInfo.CurrentCulture.Name == "de-DE")
                    {
                        DoNavigation(HelperClass.GetUri("IGartarel3_Setup.html"));
                    }
                    else
                    {
                        DoNavigation(HelperClass.GetUri("IGartarel3_Setup_EN.html"));
                    }
                }
            }
            catch (Exception ex)
            {
                // Every exception is caught here on the worker thread, so the worker still
                // completes normally and RunWorkerCompleted closes the loading popup.
                MessageBox.Show(ex.ToString());
            }
        }

        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            BackgroundWorker bw = sender as BackgroundWorker;
            // The finally block disposes the worker even if closing the popup throws.
            try
            {
                this.Window.popLoading.IsOpen = false;
            }
            finally
            {
                bw.Dispose();
            }
        }

        /// <summary>
        /// Public, so a help-page link can trigger it through MainWindow.Invoke. It is also called
        /// from the worker thread, which is why page changes go through DoNavigation's dispatcher
        /// call. Process.Start with a URL opens it in the shell's default handler.
        /// </summary>
        public void ShowGartarelWebLogin()
        {
            Process.Start(this.GartarelMobileServer);

            if (System.Globalization.CultureInfo.CurrentCulture.Name == "de-DE")
            {
                DoNavigation(HelperClass.GetUri("News.html"));
            }
            else
            {
                DoNavigation(HelperClass.GetUri("News_EN.html"));
            }
        }

        public void StartWizardServerConfig()
        {
            try
            {
                // Shows an error box and returns until the password popup has been confirmed at
                // least once.
                if (!this.PasswordOK)
                {
                    ShowMessageBox(Properties.Resources.MSG_ERROR,
                                        Properties.Resources.MSG_ERROR_TITLE,
                                        MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                // The arguments are 'ServerConfig', the number 5 and the password, for example
                // 'ServerConfig 5 secret'.
                HelperClass.StartProcess("ConfigWizard", "ServerConfig " + 5 + " " + this.Password, ProcessWindowStyle.Normal);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        private void ShowMessageBox(string text, string title, MessageBoxButton buttons, MessageBoxImage image)
        {
            MessageBox.Show(text, title, buttons, image);
        }

        public void StartWizardClientConfig()
        {
            try
            {
                if (!this.PasswordOK)
                {
                    ShowMessageBox(Properties.Resources.MSG_ERROR,
                                        Properties.Resources.MSG_ERROR_TITLE,
                                        MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                // A running ServerAdmin process is killed after the user dismisses the message,
                // before the client wizard starts.
                if (HelperClass.IsProcessActive(HelperClass.GetServerAdminProcessName()))
                {
                    MessageBox.Show(Properties.Resources.MSG_SERVERADMIN_KILL);
                    HelperClass.KillProcess(HelperClass.GetServerAdminProcessName());
                }
                // Builds, for example, 'ClientConfig 5 secret  PC01', with two spaces before the
                // machine name.
                HelperClass.StartProcess("ConfigWizard", "ClientConfig " + 5 + " " + this.Password + "  " + System.Environment.MachineName, ProcessWindowStyle.Normal);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
        public void StartServerAdmin()
        {
            try
            {
                if (!this.PasswordOK)
                {
                    ShowMessageBox(Properties.Resources.MSG_ERROR,
                                        Properties.Resources.MSG_ERROR_TITLE,
                                        MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                string path = HelperClass.GetFileDir();

                // The data-file path is quoted so that a path with spaces stays one argument. An
                // empty path from GetFileDir gives '""'.
                HelperClass.StartProcess("ServerAdmin", 5 + " " + this.Password + " \"" + path + "\"", ProcessWindowStyle.Normal);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        public void StopGartarel()
        {
            try
            {

                // Unlike the starters above, this needs no PasswordOK.
                HelperClass.KillProcess("Gartarel");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Opens the password popup and disables the browser, so no link action can run until
        /// PassOk_Click enables it again.
        /// </summary>
        public void EnterPassword()
        {
            this.Window.popPass.IsOpen = true;
            this.Window.webBrowser.IsEnabled = false;
        }
       
        /// <summary>
        /// Dispatcher.Invoke blocks the caller until Source has been set on the UI thread. This
        /// lets it be called from the worker thread as well as from the UI thread.
        /// </summary>
        public void DoNavigation(Uri filename)
        {
            Window.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, ((Action)delegate
            {
                Window.NavigateTo(filename);
            }));
        }

        /// <summary>
        /// The one-second sleep keeps each status text visible before the next one replaces it. The
        /// sleep runs on the calling thread.
        /// </summary>
        private void ShowStatusMessage(string message)
        {
            Window.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, ((Action)delegate
            {
                Window.txtJob.Text = message;
            }));
            Thread.Sleep(1000);
        }

        /// <summary>
        /// Marshalled through the dispatcher because the worker thread calls it.
        /// </summary>
        private void ShowLoadingPopup(bool isopen)
        {
            Window.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, ((Action)delegate
            {
                Window.popLoading.IsOpen = isopen;
            }));
        }
    }
}
