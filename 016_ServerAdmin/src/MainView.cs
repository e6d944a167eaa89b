/*
 * A tray-resident admin window for a local background service and its database. The constructor
 * fixes the app's database and data-dir modes, loads the server config, and builds a database
 * layer from the saved session. It then starts a timer. Each tick polls the service through a
 * `ServiceController` and an IPC query, which enables or disables the management tabs and switches
 * the tray icon. The form starts hidden, and showing it requires a verified admin password. A user
 * close only hides it, so the menu's quit item is the way out. Other handlers list and delete
 * partner devices over IPC and write the sync and chat ports to the local config before restarting
 * the service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BLL.Management;
using BLL.Shared;
using BLL.Config;
using DevExpress.XtraEditors;
using BLL.LowLevelTools;
using ServerAdmin.IPC;
using System.Collections.Concurrent;
using System.Threading;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using BLL.Trace;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using System.ComponentModel;
using System.Data;
using Trace = BLL.Trace;

namespace ServerAdmin
{
    public partial class MainView : XtraForm
    {
        /// <summary>
        /// Set true by the caller when the password was given at launch, or by `CanOpenWindow`
        /// after a match. While it is true the window opens without asking again.
        /// </summary>
        private bool admin_password_was_provided;
        /// <summary>
        /// Holds the typed admin text next to the flag above. A failed check sets it to null.
        /// </summary>
        private string plainAdminPassword;

        private BLL.Config.ServerConfig sconfig;

        /// <summary>
        /// Stays null when the session file cannot be read or the credentials cannot be applied.
        /// Code using it must allow for null.
        /// </summary>
        private DAL.FirebirdServerDataLayer layer = null;
        private string configPath;
        private LoginSession session;

        private BLL.Config.ServerConfig config;

        /// <summary>
        /// False until the first device refresh has filled the port editors. Before that, value
        /// changes do not show the apply button.
        /// </summary>
        private bool m_bServerGartarelLoaded = false;

        private bool m_bSelfUpdateServerLogging = false;
        private string newDirectory;


        private BindingList<System.IO.FileInfo> backupFiles = new BindingList<System.IO.FileInfo>();
        private DataTable logTable = new DataTable();
        private bool moduleIntegrateServerOk = false;
        private bool moduleIntegrateImportOk = false;

        private bool m_biPhoneLoaded = false;

        private bool m_bGoogleLoaded = false;

        private bool m_bBBPhoneLoaded = false;
        private bool m_biGartarel3Loaded = false;
        private DataSet m_dsFolders;
        private DataSet m_dsDeletedItems;
        private bool m_bSettingFirewallSuccess = false;
        private bool m_bSettingPortsSuccess = false;

        private DevExpress.LookAndFeel.DefaultLookAndFeel defaultLookAndFeel1;

        public MainView(bool admin_password_was_provided, string plainAdminPassword, int selectedTab, string filepath)
        {
            // Both modes are set first, ahead of every read of `BLL.App.DataDir` in this
            // constructor.
            BLL.App.DatabaseMode = BLL.App.DatabaseModes.FirebirdServerDB;
            BLL.App.DataDirMode = BLL.App.DataDirModes.CommonUser;
			this.InitializeComponent();
			
			this.admin_password_was_provided = admin_password_was_provided;
            this.plainAdminPassword = plainAdminPassword;

			
			this.timerUpdate.Start();
            // The argument is the balloon's timeout in milliseconds, so 10000 is ten seconds.
            this.notifyIcon1.ShowBalloonTip(10000);
            
            configPath = System.IO.Path.Combine(BLL.App.DataDir, "Server settings");
            sconfig = BLL.Config.ServerConfig.Load(System.IO.Path.Combine(configPath, "serverConfig"));


            try
            {
                LoginSession session = null;
    

                // The session file supplies the database name and user credentials. Any failure
                // here or in `SetUserCredentials` leaves `layer` null and is only traced.
                session = BLL.Config.LoginSession.ReadSessionFromFile(System.IO.Path.Combine(BLL.App.DataDir, "session"));

                layer = new DAL.FirebirdServerDataLayer();
                layer.SetUserCredentials(session.DbName, session.DbUserLogin, session.DbUserPassword);

            }
            catch (Exception ex)
            {
                layer = null;
                Trace.Tracer.Instance.WriteLine(ex.ToString(), Trace.Tracer.MessageTypes.Error, "Unable to initialize Firebird Database");
            }

            // The pages load on selection and read the settings and the layer above.
            xtraTabControl1.SelectedTabPageIndex = selectedTab;

            // An empty string means no file was passed. A given path goes into the import box and
            // its details are shown at once.
            if (filepath != "")
            {
                textEditImportLocation.Text = filepath;
                this.ShowFDBInfos();
            }

		}

        /// <summary>
        /// Reading `Status` throws for a service the controller cannot find. Any exception
        /// therefore counts as not installed.
        /// </summary>
        private bool ServiceInstalled(System.ServiceProcess.ServiceController serviceController)
        {
            try
            {
                serviceController.Status.ToString();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private void UpdateServiceState()
        {
            try
            {
                System.ServiceProcess.ServiceController service = new System.ServiceProcess.ServiceController("AlvaNix");
                bool running = false;
                labelControlServiceDataDir.Text = string.Concat(IPC.Client.SendMessage(MessageTypes.GetDataDir, null));
                // Where it is not registered with a service manager (none under Mono), the service is
                // known by its IPC answer alone: it counts as installed and running while it answers.
                Exception notRegistered = null;
                bool managed = BLL.Utilities.Install.AlvaNixRegistered(ref notRegistered);
                bool serviceInstalled = managed ? ServiceInstalled(service) : labelControlServiceDataDir.Text != "";
                // Example: unregistered with a non-empty answer gives installed = true and status
                // Running, which makes `service2Present` true and disables uninstall. Registered
                // and StartPending instead falls into the WAIT branch, which disables start/stop.
                System.ServiceProcess.ServiceControllerStatus status = managed && serviceInstalled ? service.Status : System.ServiceProcess.ServiceControllerStatus.Running;
                // True only for an installed service in the Running state. It blocks uninstalling
                // a running service from this window.
                bool service2Present = serviceInstalled ? (status == System.ServiceProcess.ServiceControllerStatus.Running) : false;

                labelControlServiceState.Text = serviceInstalled ? status.ToString() : "";
                labelControlServiceInstallState.Text = serviceInstalled ? Strings.YES : Strings.NO;
                // Without a service manager there is nothing to start or stop it with.
                simpleButtonServiceStartStop.Enabled = serviceInstalled && managed;
                // The license group and every management tab follow the install state, so nothing
                // can be edited while no service exists.
                groupControlLicense.Enabled = serviceInstalled;
                xtraTabPageSync.PageEnabled = serviceInstalled;
                xtraTabPageSettings.PageEnabled = serviceInstalled;
                xtraTabPageLogging.PageEnabled = serviceInstalled;
                xtraTabPageBackupRestore.PageEnabled = serviceInstalled;
                this.xtraTabPageIntegrate.PageEnabled = serviceInstalled;
                this.tabUndelete.PageEnabled = serviceInstalled;
                this.tabUndelete.Enabled = serviceInstalled;
                if (serviceInstalled)
                {
                    if (status == System.ServiceProcess.ServiceControllerStatus.Stopped)
                    {
                        simpleButtonServiceStartStop.Text = Strings.START_SERVICE;
                    }
                    else if (status == System.ServiceProcess.ServiceControllerStatus.Running)
                    {
                        simpleButtonServiceStartStop.Text = Strings.STOP_SERVICE;
                        running = true;
                    }
                    else
                    {
                        simpleButtonServiceStartStop.Text = Strings.WAIT;
                        simpleButtonServiceStartStop.Enabled = false;
                    }
                    this.CB_InstallUninstallGartarelServer.Text = Strings.UNINSTALL_SERVICE;
                    this.CB_InstallUninstallGartarelServer.Enabled = !service2Present;
                }
                else
                {
                    this.CB_InstallUninstallGartarelServer.Text = Strings.INSTALL_SERVICE1;
                    this.CB_InstallUninstallGartarelServer.Enabled = true;
                }

                // `running` is set only in the Running branch, so pending and stopped states both
                // get the disabled icon.
                if (running)
                {
                    notifyIcon1.Icon = Icons.world_lock_16;
                }
                else
                {
                    notifyIcon1.Icon = Icons.world_lock_16_dis;
                }
            }
            catch (Exception e)
            {
                // Failures, IPC included, are only traced. The next timer tick tries again.
                Trace.Tracer.Instance.WriteLine(e.ToString(), Trace.Tracer.MessageTypes.Error);
            }
        }

        /// <summary>
        /// Binds the installed-product list directly. The license values are copied into an array
        /// sized by `Count`, so the list box shows a snapshot rather than the live collection.
        /// </summary>
        private void UpdateLicenseInfo()
        {
            listBoxInstalledProducts.DataSource = Info.Instance.InstalledProducts;
            BLL.Management.License[] licensesArray = new BLL.Management.License[Info.Instance.AcumulatedLicenses.Count];
            Info.Instance.AcumulatedLicenses.Values.CopyTo(licensesArray, 0);
            listBoxLicensedProducts.DataSource = licensesArray;
        }

        /// <summary>
        /// Fills the service and license state once at load instead of waiting for the first timer
        /// tick.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            // So, dass Form beim Starten unsichtbar ist
            this.Visible = false;
            this.UpdateServiceState();
            this.UpdateLicenseInfo();
        }
        private void timerUpdate_Tick(object sender, EventArgs e)
        {
            this.UpdateServiceState();
        }
        /// <summary>
        /// Status is read fresh on click. In a pending state neither branch runs and nothing
        /// happens; the button text catches up on the next tick.
        /// </summary>
        private void simpleButtonServiceStartStop_Click(object sender, EventArgs e)
        {
            try
            {
                System.ServiceProcess.ServiceController service = new System.ServiceProcess.ServiceController("AlvaNix");
                if (service.Status == System.ServiceProcess.ServiceControllerStatus.Stopped)
                {
                    service.Start();
                }
                else if (service.Status == System.ServiceProcess.ServiceControllerStatus.Running)
                {
                    service.Stop();
                }
            }
            catch (Exception ex)
            {
                Trace.Tracer.Instance.WriteLine(ex.ToString(), Trace.Tracer.MessageTypes.Error);
                DevExpress.XtraEditors.XtraMessageBox.Show(Strings.RESTART_PROBLEM);
            }
        }
       


        /// <summary>
        /// The ports are written only when the local config file already exists. The service is
        /// restarted either way. The apply button is hidden only if the restart call returns
        /// without throwing.
        /// </summary>
        private void simpleButtonGartarelApply_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                string filename = System.IO.Path.Combine(BLL.App.DataDir, "Local settings");
                filename = System.IO.Path.Combine(filename, "localConfig");
                if (System.IO.File.Exists(filename))
                {
                    BLL.Config.LocalConfig config = BLL.Config.LocalConfig.Load(filename);
                    // Spin edit values are decimals, and the cast to int drops any fraction.
                    config.ServerPort = (int)spinEditSyncGartarelPort.Value;
                    config.ServerChatPort = (int)spinEditChatGartarelPort.Value;
                    config.Save(filename);
                }
                BLL.Utilities.Install.RestartAlvaNix();
                simpleButtonGartarelApply.Visible = false;
            }
            catch (Exception ex)
            {
                Trace.Tracer.Instance.WriteLine(ex.ToString(), Trace.Tracer.MessageTypes.Error);
                MessageBox.Show("Cannot update server settings. (Server)");
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Shows apply only after the first refresh, so loading the stored values does not offer to
        /// re-save them.
        /// </summary>
        private void spinEditSyncGartarelPort_EditValueChanged(object sender, EventArgs e)
        {
            if (m_bServerGartarelLoaded)
            {
                simpleButtonGartarelApply.Visible = true;
            }
        }

        private void spinEditChatGartarelPort_EditValueChanged(object sender, EventArgs e)
        {
            if (m_bServerGartarelLoaded)
            {
                simpleButtonGartarelApply.Visible = true;
            }
        }
        /// <summary>
        /// Asks the service over IPC for the partner list of "localhost", then loads the stored
        /// ports. A reply of another type fails the cast and is only traced, leaving the load flag
        /// unchanged.
        /// </summary>
        private void simpleButtonServerRefresh_Click(object sender, EventArgs e)
        {
            try
            {

                BindingList<PartnershipInfo> partnertips = (BindingList<PartnershipInfo>)IPC.Client.SendMessage(MessageTypes.GetClientList, "localhost");
                gridControlDevices.DataSource = partnertips;

                string filename = System.IO.Path.Combine(BLL.App.DataDir, "Local settings");
                filename = System.IO.Path.Combine(filename, "localConfig");
                if (System.IO.File.Exists(filename))
                {
                    BLL.Config.LocalConfig config = BLL.Config.LocalConfig.Load(filename);
                    spinEditSyncGartarelPort.Value = config.ServerPort;
                    spinEditChatGartarelPort.Value = config.ServerChatPort;
                }
                else
                {
                    // `Load` is called on the missing path and the result saved to create the
                    // file. If the file still does not exist, both port editors are disabled.
                    BLL.Config.LocalConfig config = BLL.Config.LocalConfig.Load(filename);
                    config.Save(filename);
                    if (!System.IO.File.Exists(filename))
                    {
                        spinEditChatGartarelPort.Enabled = false;
                        spinEditSyncGartarelPort.Enabled = false;
                    }
                }
                m_bServerGartarelLoaded = true;
        }
        catch (Exception ex)
        {
                Trace.Tracer.Instance.WriteLine(ex.ToString(), Trace.Tracer.MessageTypes.Error);

            }

        }



        /// <summary>
        /// Null when no row is focused or the focused row is not a `PartnershipInfo`.
        /// </summary>
        private PartnershipInfo SelectedPartnershipInfo
        {
            get
            {
                return gridViewDevices.GetRow(gridViewDevices.FocusedRowHandle) as PartnershipInfo;
            }
        }

        private void simpleButtonDeleteDevice_Click(object sender, EventArgs e)
        {
            try
            {
                if (SelectedPartnershipInfo == null)
                {
                    return;
                }
                if (XtraMessageBox.Show(string.Format(Strings.MSG_DELETE_DEVICE, SelectedPartnershipInfo.ToString()), "Gartarel Server", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    // The delete key is `ServerId` and `ClientId` joined with no separator. The
                    // list is then fetched again so the grid matches the service.
                    IPC.Client.SendMessage(MessageTypes.DeleteClient, string.Concat(SelectedPartnershipInfo.ServerId, SelectedPartnershipInfo.ClientId));

                    BindingList<PartnershipInfo> partnertips = (BindingList<PartnershipInfo>)IPC.Client.SendMessage(MessageTypes.GetClientList, "localhost");
                    gridControlDevices.DataSource = partnertips;
                }
            }
            catch (Exception ex)
            {
                Trace.Tracer.Instance.WriteLine(ex.ToString(), Trace.Tracer.MessageTypes.Error);
            }
        }

        private void gridViewDevices_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            // The delete button follows focus, so it is disabled on an empty grid.
            this.simpleButtonDeleteDevice.Enabled = (SelectedPartnershipInfo != null);
        }
        
        
        private void minimizeMaximizeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                this.CheckToggleWindow();
            }
            catch (Exception ex)
            {
                Trace.Tracer.Instance.WriteLine(ex.ToString(), Trace.Tracer.MessageTypes.Error);
            }
        }

        /// <summary>
        /// A visible window is simply hidden. A hidden one is shown, in normal state and in the
        /// taskbar, only if `CanOpenWindow` allows it.
        /// </summary>
        private void CheckToggleWindow()
        {
            if (!this.Visible)
            {
                if (this.CanOpenWindow())
                {
                    this.Visible = true;
                    this.ShowInTaskbar = true;
                    this.WindowState = FormWindowState.Normal;
                }
            }
            else
            {
                this.Visible = false;
            }
        }

        /// <summary>
        /// Checks in order: an earlier verification returns true at once. Otherwise, when
        /// `is_admin()` is false, the user may decline and get false. Otherwise the password dialog
        /// decides.
        /// </summary>
        private bool CanOpenWindow()
        {
            try
            {
                if (this.admin_password_was_provided)
                {
                    return true;
                }
                if (!is_admin() && MessageBox.Show(Strings.NO_ADMIN,Strings.NO_ADMIN_HEAD,MessageBoxButtons.YesNo,MessageBoxIcon.Question,MessageBoxDefaultButton.Button1) == DialogResult.No)
                {
                    return false;
                }
                using (AdminPasswordQueryForm dlg = new AdminPasswordQueryForm())
                {
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                    {
                        LoginSession session = BLL.Config.LoginSession.ReadSessionFromFile(System.IO.Path.Combine(BLL.App.DataDir, "session"));

                        // The typed text is run through `EncryptAdminPassword` and compared with
                        // the session's `NetworkPassword`. Cancelling the dialog skips this and
                        // leaves the flag as it was.
                        if (BLL.LowLevelTools.EncryptionUtils.EncryptAdminPassword(dlg.textEdit1.Text, false) == session.NetworkPassword)
                        {
                            this.admin_password_was_provided = true;
                            this.plainAdminPassword = dlg.textEdit1.Text;
                        }
                        else
                        {
                            this.admin_password_was_provided = false;
                            this.plainAdminPassword = null;
                            MessageBox.Show(Strings.PW_WRONG, Strings.PW_WRONG_HEAD);
                        }
                    }
                }
                // Returns the flag itself, so a wrong or cancelled entry yields false without
                // another prompt.
                return this.admin_password_was_provided;

            }
            catch (Exception ex)
            {
                Trace.Tracer.Instance.WriteLine(ex.ToString(), Trace.Tracer.MessageTypes.Error);
                // Errors, including an unreadable session file, keep the window closed.
                return false;
            }
        }

        private void quitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        /// <summary>
        /// Only a user close is turned into hiding to the tray. `Application.Exit` from the quit
        /// item and other close reasons let the form close.
        /// </summary>
        private void MainView_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                this.Visible = false;
                e.Cancel = true;
            }
        }

        }
}
