/*
 * Event handlers for the maintenance pages of the server administration form. They restore deleted
 * items, open the admin password dialog, and manage firewall exceptions and port forwarding. They
 * also install or uninstall the AlvaNix service and keep the NorvaTro component up to date.
 * Showing the update tab reads the local NorvaTro version and compares it, on a background task,
 * with a remote version text. If the remote one is newer, "Update now" becomes visible, and that
 * button downloads a zip, extracts it over the NorvaTro folder and restarts the AlvaNix service.
 * Most handlers log exceptions to the tracer and show a message rather than letting them escape to
 * the form.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DAL;
using BLL;
using DevExpress.XtraEditors.Controls;
using System.ServiceProcess;
using System.IO;
using Ionic.Zip;
using System.Diagnostics;
using System.Net;
using BLL.Utilities;
using Trace = BLL.Trace;
namespace ServerAdmin
{
    public partial class MainView : DevExpress.XtraEditors.XtraForm
    {
        #region event handlers
        /// <summary>
        /// Restores the items held in m_dsDeletedItems into the destination chosen in the combo,
        /// for the folder type read from the type combo.
        /// </summary>
        private void simpleButtonUndelete_Click(object sender, EventArgs e)
        {
            try
            {
                // The "as" cast gives null when nothing is selected, so dest.OID then throws,
                // which lands in the catch and shows the generic undelete error.
                UndeleteDestination dest = (comboBoxEditUndelDest.SelectedItem as UndeleteDestination);
                String folderType = GetFolderTypeFromCombo();
                int nrEntities = layer.UndeleteItems(m_dsDeletedItems, dest.OID, folderType);
                // The count returned by the layer goes into the success text; appending "" turns a
                // null selected type into an empty string instead of throwing.
                XtraMessageBox.Show(String.Format(Strings.UNDEL_SUCC, nrEntities, comboBoxEditUndelType.SelectedItem + ""));
            }
            catch (Exception ex)
            {
                Trace.Tracer.Instance.WriteLine(ex.ToString(), Trace.Tracer.MessageTypes.Error);
                XtraMessageBox.Show(Strings.UNDEL_ERR);
            }
        }



        private void simpleButtonChangeAdminPwd_Click(object sender, EventArgs e)
        {
            try
            {
                using (NetworkPasswordChangeView pwcv = new NetworkPasswordChangeView())
                    pwcv.ShowDialog(this);
            }
            catch (Exception ex)
            {
                Trace.Tracer.Instance.WriteLine(ex.ToString(), Trace.Tracer.MessageTypes.Error);
                XtraMessageBox.Show("An error occurred: " + ex.Message);
            }
        }



        void xtraTabPageiGartarel3_Paint(object sender, PaintEventArgs e)
        {
        }


        /// <summary>
        /// Selecting the update tab refreshes the server URL text, then runs the connection test
        /// and the update check by calling their click handlers directly with null arguments.
        /// </summary>
        private void xtraTabControl2_SelectedPageChanged(object sender, DevExpress.XtraTab.TabPageChangedEventArgs e)
        {
            try
            {
                if (e.Page == xtraTabPageiGartarel3)
                {
                    UpdateServerURLText();
                    simpleButtoniGartarel3Test_Click(null, null);
                    simpleButtoniGartarelChechUpdates_Click(null, null);
                }
            }
            catch (Exception ex)
            {
                Trace.Tracer.Instance.WriteLine(ex.ToString(), Trace.Tracer.MessageTypes.Error);
                XtraMessageBox.Show("An error occurred: " + ex.Message);
            }
        }



        /// <summary>
        /// Reads the installed NorvaTro version synchronously, then fetches the remote version on a
        /// background task so the form stays responsive while the web request runs.
        /// </summary>
        private void simpleButtoniGartarelChechUpdates_Click(object sender, EventArgs e)
        {
            try
            {
                // Resets the update labels and buttons so that only the "checking" label shows
                // until the background task decides which result to display.
                this.labelControliGartarel3Checking.Visible = true;
                this.labelControliGartarel3NewVersionHere.Visible = false;
                this.labelControliGartarel3InstalledRecent.Visible = false;
                this.simpleButtoniGartarel3UpdateNow.Visible = false;
                this.labelControliGartarelUpdateInfo.Visible = false;
                FileVersionInfo fi = null;
                // Under a debugger, the version is read from the Release build output three
                // folders above the startup path; otherwise it comes from the NorvaTro\bin folder
                // beside the executable.
                if (Debugger.IsAttached)
                {
                    fi = System.Diagnostics.FileVersionInfo.GetVersionInfo(System.IO.Path.Combine(Application.StartupPath, @"..\..\..\NorvaTro\bin\Release\NorvaTro.dll"));
                }
                else
                {
                    fi = System.Diagnostics.FileVersionInfo.GetVersionInfo(System.IO.Path.Combine(Application.StartupPath, @"NorvaTro\bin\NorvaTro.dll"));
                }
                this.labelControliGartarel3InstVersion.Text = fi.ProductVersion;
                // Lets the label changes paint before the background task is created.
                Application.DoEvents();
                System.Threading.Tasks.Task task = new System.Threading.Tasks.Task(
                () =>
                {
                    try
                    {
                        System.Net.WebClient wc = new System.Net.WebClient();
                        string remoteVersion = wc.DownloadString("http://www.vendor.example/download/current_versions/gartarel_mobile.txt");
                        // Strips spaces and line breaks at both ends so that a trailing newline in
                        // the downloaded text does not break int.Parse in CompareDottedVersion.
                        remoteVersion = remoteVersion.TrimEnd(new char[] { '\r', '\n', ' ' }).TrimStart(new char[] { '\r', '\n', ' ' });
                        // A non-numeric version part makes int.Parse throw inside
                        // CompareDottedVersion; that exception is caught by the task's own catch,
                        // not the outer one.
                        if (CompareDottedVersion(fi.ProductVersion, remoteVersion))
                        {
                            // Control changes are marshalled back to the UI thread through Invoke,
                            // because this code runs on a thread-pool thread.
                            this.labelControliGartarel3NewVersionHere.Invoke((System.Action)(() =>
                            {
                                this.labelControliGartarel3Checking.Visible = false;
                                // The label's Tag holds the format text, and its {0} placeholder
                                // receives the remote version.
                                this.labelControliGartarel3NewVersionHere.Text = string.Format(this.labelControliGartarel3NewVersionHere.Tag + "", remoteVersion);
                                this.labelControliGartarel3NewVersionHere.Visible = true;
                                this.simpleButtoniGartarel3UpdateNow.Visible = true;
                            }
                            ));
                        }
                        else
                        {
                            this.labelControliGartarel3InstalledRecent.Invoke((System.Action)(() =>
                            {
                                this.labelControliGartarel3Checking.Visible = false;
                                this.labelControliGartarel3InstalledRecent.Visible = true;
                            }
                            ));
                        }
                    }
                    catch (Exception ex)
                    {
                        Trace.Tracer.Instance.WriteLine(ex.ToString(), Trace.Tracer.MessageTypes.Error);
                        XtraMessageBox.Show("An error occurred: " + ex.Message);
                    }
                }
                );
                task.Start();
            }
            catch (Exception ex)
            {
                Trace.Tracer.Instance.WriteLine(ex.ToString(), Trace.Tracer.MessageTypes.Error);
                XtraMessageBox.Show("An error occurred: " + ex.Message);
            }
        }


        /// <summary>
        /// Returns true only when the remote version is newer, comparing numeric parts from the
        /// left and stopping at the first difference. For example, local "1.2.10" and remote "1.3"
        /// compare 1 with 1, then 3 with 2, giving true. Parts beyond the shorter version are
        /// ignored, so "1.2" against "1.2.1" gives false.
        /// </summary>
        private bool CompareDottedVersion(string localVersion, string remoteVersion)
        {
            string[] aLocal = localVersion.Split(".".ToCharArray()),
                aRemote = remoteVersion.Split(".".ToCharArray());
            for (int i = 0, iLen = Math.Min(aLocal.Length, aRemote.Length), iRemote; i < iLen; i++)
            {
                int iLocal = int.Parse(aLocal[i]);
                if ((iRemote = int.Parse(aRemote[i])) > iLocal)
                    return true;
                if (iRemote < iLocal)
                    return false;
            }
            return false;
        }


        /// <summary>
        /// Runs entirely on the UI thread, calling Application.DoEvents after each status change so
        /// the progress label repaints between the blocking steps.
        /// </summary>
        private void simpleButtoniGartarel3UpdateNow_Click(object sender, EventArgs e)
        {
            try
            {
                this.labelControliGartarelUpdateInfo.Text = Strings.LOADING;
                this.labelControliGartarelUpdateInfo.Visible = true;
                Application.DoEvents();

                // download update package
                WebClient webClient = new WebClient();
                // GetTempFileName creates an empty temporary file, and DownloadFile then
                // overwrites it with the downloaded zip package.
                string resultFileName = Path.GetTempFileName();
                webClient.DownloadFile(new Uri("http://www.vendor.example/download/gartarel_mobile.zip"), resultFileName);

                this.labelControliGartarelUpdateInfo.Text = Strings.UNPACKING;
                Application.DoEvents();

                String destDir = Path.Combine(Application.StartupPath, "NorvaTro");
                // extract downloaded file
                using (ZipFile zip = ZipFile.Read(resultFileName))
                {
                    // Every entry is extracted into the NorvaTro folder under the startup path,
                    // silently replacing files that already exist.
                    foreach (ZipEntry entry in zip)
                        entry.Extract(destDir, ExtractExistingFileAction.OverwriteSilently);
                }

                File.Delete(resultFileName);

                // restart the web service wo require machine restart
                try
                {
                    this.labelControliGartarelUpdateInfo.Text = Strings.RESTARTING;
                    Application.DoEvents();
                    // The service is stopped and waited on before it is started again, so the
                    // extracted files are loaded on start. Start is called even when the service
                    // was not running.
                    ServiceController sc = new ServiceController("AlvaNix");
                    if (sc.Status == ServiceControllerStatus.Running)
                    {
                        sc.Stop();
                        sc.WaitForStatus(ServiceControllerStatus.Stopped);
                    }
                    sc.Start();
                    sc.WaitForStatus(ServiceControllerStatus.Running);
                }
                catch (Exception)
                {
                    // A restart failure only shows its own message; the status label still reaches
                    // INSTALLED because the files are already in place.
                    XtraMessageBox.Show(Strings.RESTART_PROBLEM);
                }
                this.labelControliGartarelUpdateInfo.Text = Strings.INSTALLED;
                Application.DoEvents();
            }
            catch (Exception ex)
            {
                Trace.Tracer.Instance.WriteLine(ex.ToString(), Trace.Tracer.MessageTypes.Error);
                XtraMessageBox.Show("An error occurred: " + ex.Message);
                this.labelControliGartarelUpdateInfo.Text = Strings.ERROR;
            }
        }



        /// <summary>
        /// The wait cursor is always restored in finally; failures are only traced, and the result
        /// appears through the picture box and error label set in AddExcptionsFirewall.
        /// </summary>
        private void simpleButtonCreateFWExceptions_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                AddExcptionsFirewall();
            }
            catch (Exception ex)
            {
                Trace.Tracer.Instance.WriteLine(ex.ToString(), Trace.Tracer.MessageTypes.Error);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }



        void simpleButtonCreatePortforwarding_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                AddExcptionsPorts();
            }

            catch (Exception ex)
            {
                Trace.Tracer.Instance.WriteLine(ex.ToString(), Trace.Tracer.MessageTypes.Error);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }



        /// <summary>
        /// Passes the six port values from the spin editors, space separated, as arguments to
        /// ServiceHelper after the word InitFirewallOnly. Exit code 0 counts as success and is also
        /// kept in m_bSettingFirewallSuccess.
        /// </summary>
        private bool AddExcptionsFirewall()
        {
            int nReturnCode = ProcessHelper.StartProcess("ServiceHelper", "InitFirewallOnly " +
                       (int)spinEditSyncGartarelPort.Value + " " +
                       (int)spinEditChatGartarelPort.Value + " " +
                       (int)spinEditServreSyncServicePort.Value + " " +
                       (int)spinEditSyncGoogle.Value + " " +
                       (int)spinEditBBPort.Value + " " +
                       (int)spinEditiGartarel3Port.Value);
            if (nReturnCode == 0)
            {
                m_bSettingFirewallSuccess = true;
            }
            else
            {
                m_bSettingFirewallSuccess = false;
            }
            pictureBoxFirewall.Visible = m_bSettingFirewallSuccess;
            labelErrorFirewall.Visible = !m_bSettingFirewallSuccess;
            // The error text is set every time but is only visible on failure, because the label's
            // visibility is the inverse of success.
            labelErrorFirewall.Text = Strings.ERROR_FIREWALLEXCEPTIONS;
            return m_bSettingFirewallSuccess;
        }


        /// <summary>
        /// Asks Install.CreatePortForwarding to forward the same six ports and shows its error
        /// message beside the result icon.
        /// </summary>
        private bool AddExcptionsPorts()
        {
            string err_msg = "";
            string hyperlink = "";
            m_bSettingPortsSuccess = false;
            m_bSettingPortsSuccess = Install.CreatePortForwarding(
                (int)spinEditSyncGartarelPort.Value,
                (int)spinEditChatGartarelPort.Value,
                (int)spinEditServreSyncServicePort.Value,
                (int)spinEditSyncGoogle.Value,
                (int)spinEditBBPort.Value,
                (int)spinEditiGartarel3Port.Value,
                out err_msg, out hyperlink);

            pictureBoxPorts.Visible = m_bSettingPortsSuccess;
            labelErrorPorts.Visible = !m_bSettingPortsSuccess;
            labelErrorPorts.Text = err_msg;
            // The help link is only changed when a hyperlink comes back; with an empty one it
            // keeps its earlier text and visibility.
            if (hyperlink.Length > 0)
            {
                LINK_HELP.Visible = !m_bSettingPortsSuccess;
                LINK_HELP.Text = hyperlink;
            }
            return m_bSettingPortsSuccess;
        }


        private void LINK_HELP_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // Opens the link text through the shell; any failure is only traced.
                Process.Start(LINK_HELP.Text);
            }
            catch (Exception ex)
            {
                Trace.Tracer.Instance.WriteLine(ex.ToString(), Trace.Tracer.MessageTypes.Error);
            }
        }



        /// <summary>
        /// The update timer is stopped while the install or uninstall runs, and the buttons are
        /// disabled with a wait text. The timer is restarted in finally even if InstallService
        /// throws.
        /// </summary>
        private void CB_InstallUninstallGartarelServer_Click(object sender, EventArgs e)
        {
            try
            {
                timerUpdate.Stop();

                ((Control)CB_InstallUninstallGartarelServer).Enabled = false;
                ((Control)CB_InstallUninstallGartarelServer).Text = Strings.WAIT;
                ((Control)simpleButtonServiceStartStop).Enabled = false;
                InstallService();
            }
            catch (Exception ex)
            {
                Trace.Tracer.Instance.WriteLine(ex.ToString(), Trace.Tracer.MessageTypes.Error, true);
            }
            finally
            {
                timerUpdate.Start();
            }
        }


        /// <summary>
        /// Switches the AlvaNix service's state: it is uninstalled when already registered and
        /// installed from the startup path otherwise. An install failure shows the error text
        /// returned by Install.InstallService.
        /// </summary>
        private void InstallService()
        {
            System.Exception exception1 = null;
            if (Install.AlvaNixRegistered(ref exception1))
                Install.UninstallService();
            else
            {
                //install
                string strError = "";
                if (!Install.InstallService(ref strError, Application.StartupPath))
                    XtraMessageBox.Show(strError);
            }
            // An exception captured by the registration check is rethrown only after the uninstall
            // or install attempt, so the caller traces it.
            if (exception1 != null)
                throw exception1;
        }

        #endregion

        /// <summary>
        /// Disposes the container of designer-created components before the base form releases its
        /// own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
