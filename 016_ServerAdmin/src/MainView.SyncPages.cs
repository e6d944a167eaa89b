/*
 * Event handlers of the MainView admin form for the phone sync pages and the undelete page. Each
 * sync page (iPhone, Google, BlackBerry, iGartarel3) has a Refresh handler that loads partnerships
 * of one type from layer into a grid and reads that service's enable flag and port from the
 * localConfig file under BLL.App.DataDir. A per-page loaded flag lets edits to those controls
 * reveal an Apply button only after the first load; Apply writes the values back, restarts the
 * server through Install.RestartAlvaNix and hides the button again. Test buttons probe a localhost
 * URL through GetServerStatus and turn the result into label text. The undelete page maps a type
 * combo to a folder type, lists deleted items for a date range and fills a destination folder
 * combo. Most handlers catch exceptions and log them through Tracer instead of letting them reach
 * the caller.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Net;
using System.Windows.Forms;

using BLL.Config;
using BLL.Trace;
using BLL.LowLevelTools;
using System.ServiceProcess;
using BLL;

using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Grid;

namespace ServerAdmin
{
    public partial class MainView : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Mirrors an import progress report onto the progress bar and its label.
        /// </summary>
        private void serverLayer_ImportProgressChanged(object sender, ProgressEventArgs e)
        {
            // The bounds are set before Position so the new position is judged against the new
            // range rather than the previous report's range.
            progressBarControlImport.Properties.Minimum = e.MinValue;
            progressBarControlImport.Properties.Maximum = e.MaxValue;
            progressBarControlImport.Position = e.CurrentValue;

            labelControlImportProgress.Text = e.Message;
            // Processes pending window messages so the bar and label repaint while the import
            // keeps running.
            Application.DoEvents();
        }

        /// <summary>
        /// Shows the admin password in encrypted form in a modal ShowPwdForm owned by this form.
        /// </summary>
        private void simpleButtonNetPwd_Click(object sender, EventArgs e)
        {
            try
            {
                // With no plain password held, the button silently does nothing.
                if (plainAdminPassword == null)
                {
                    return;
                }

                ShowPwdForm frm = new ShowPwdForm();
                // The second argument is passed as false exactly as given; the dialog only
                // receives the encrypted string, never the plain one.
                frm.pwd = EncryptionUtils.EncryptAdminPassword(plainAdminPassword, false);
                frm.ShowDialog(this);


            }
            catch (Exception exc)
            {
                Tracer.Instance.WriteLine(
                    exc.ToString(),
                    Tracer.MessageTypes.Error);
            }
        }

        #region iPhone

        /// <summary>
        /// Loads the iPhone partnership grid and the iPhone sync settings, then marks the page as
        /// loaded.
        /// </summary>
        private void simpleButtonRefreshiPhone_Click(object sender, EventArgs e)
        {
            try
            {

                // "IOS" selects the partnership type shown on this page; the other pages pass
                // "GOOGLE", "BLACKBERRY" and "iGartarel".
                DataTable dt = this.layer.GetPhonePartnerhips("IOS");

                gridControliPhone.DataSource = dt;

                // The settings file is DataDir\Local settings\localConfig; every Refresh and Apply
                // handler in this class builds the same path.
                string configPath = System.IO.Path.Combine(BLL.App.DataDir, "Local settings");
                configPath = System.IO.Path.Combine(configPath, "localConfig");
                if (System.IO.File.Exists(configPath))
                {
                    BLL.Config.LocalConfig localConfig = BLL.Config.LocalConfig.Load(configPath);


                    // Setting these values raises CheckedChanged and EditValueChanged; on the
                    // first load m_biPhoneLoaded is still false, so Apply stays hidden.
                    this.checkEditiPhoneOn.Checked = localConfig.EnableSyncService;
                    this.spinEditServreSyncServicePort.Value = localConfig.ServerSyncServicePort;

                }
                else
                {
                    // When no file exists, a config is loaded from the missing path and saved to
                    // create it; the controls are not filled from it on this pass.
                    BLL.Config.LocalConfig.Load(configPath).Save(configPath);

                    // If the save still produced no file, the controls are disabled so no change
                    // can be made that Apply could not store.
                    if (!System.IO.File.Exists(configPath))
                    {
                        this.checkEditiPhoneOn.Enabled = false;
                        this.spinEditServreSyncServicePort.Enabled = false;
                    }
                }


                // The flag is set and Apply hidden only after the controls are filled; on later
                // refreshes the fill may already have shown Apply, and the next line hides it
                // again.
                m_biPhoneLoaded = true;
                simpleButtoniPhoneApply.Visible = false;
            }
            catch (Exception exc)
            {
                Tracer.Instance.WriteLine(
                    exc.ToString(),
                    Tracer.MessageTypes.Error);
            }
        }

        /// <summary>
        /// Deletes the focused iPhone partnership after confirmation and reloads the page.
        /// </summary>
        private void simpleButtonDeleteiPhone_Click(object sender, EventArgs e)
        {
            try
            {
                // Group rows and an empty grid have no data row, so the handler returns without
                // asking.
                if (!this.gridViewiPhone.IsDataRow(this.gridViewiPhone.FocusedRowHandle))
                    return;

                // Button2 makes No the default, so pressing Enter does not delete.
                if (DevExpress.XtraEditors.XtraMessageBox.Show(
                    this,
                    Strings.DELIPHONE,
                    Strings.DELIPHONE_HEAD,
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Exclamation,
                    MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                    return;




                // RHOST and FOLDEROID from the bound row are the two values that identify the
                // partnership to delete.
                DataRow row = ((DataRowView)this.gridViewiPhone.GetRow(this.gridViewiPhone.FocusedRowHandle)).Row;
                layer.DeletePhonePartnership(row["RHOST"].ToString(), row["FOLDEROID"].ToString());
                // The refresh handler ignores its arguments, so it can be called with nulls to
                // reload grid and settings.
                this.simpleButtonRefreshiPhone_Click(null, null);
            }
            catch (Exception exc)
            {
                Tracer.Instance.WriteLine(
                    exc.ToString(),
                    Tracer.MessageTypes.Error);
            }
        }

        /// <summary>
        /// Keeps the delete button enabled only while a data row is focused, matching the guard in
        /// the delete handler.
        /// </summary>
        private void gridViewiPhone_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            simpleButtonDeleteiPhone.Enabled = gridViewiPhone.IsDataRow(gridViewiPhone.FocusedRowHandle);
        }

        /// <summary>
        /// Edits count as pending changes only after the first Refresh has filled the controls.
        /// </summary>
        private void checkEditiPhoneOn_CheckedChanged(object sender, EventArgs e)
        {
            if (m_biPhoneLoaded)
                simpleButtoniPhoneApply.Visible = true;
        }

        private void spinEditServreSyncServicePort_EditValueChanged(object sender, EventArgs e)
        {
            if (m_biPhoneLoaded)
                simpleButtoniPhoneApply.Visible = true;
        }

        /// <summary>
        /// Saves the iPhone enable flag and port, restarts the server and hides Apply.
        /// </summary>
        private void simpleButtoniPhoneApply_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;

                // update config
                string configPath = System.IO.Path.Combine(BLL.App.DataDir, "Local settings");
                configPath = System.IO.Path.Combine(configPath, "localConfig");
                // The file is only read and rewritten when it exists; when it is missing nothing
                // is saved, but the restart below still runs.
                if (System.IO.File.Exists(configPath))
                {
                    BLL.Config.LocalConfig localConfig = BLL.Config.LocalConfig.Load(configPath);

                    localConfig.EnableSyncService = this.checkEditiPhoneOn.Checked;
                    // The spin edit's Value is decimal, so it is cast to the int port the config
                    // stores.
                    localConfig.ServerSyncServicePort = (int)this.spinEditServreSyncServicePort.Value;

                    localConfig.Save(configPath);
                }




                // The restart comes after Save, so the config file has been written when the
                // server starts again.
                BLL.Utilities.Install.RestartAlvaNix();


                // Apply is hidden only when save and restart both succeed; after an exception it
                // stays visible so the change can be applied again.
                this.simpleButtoniPhoneApply.Visible = false;
            }
            catch (Exception exc)
            {
                Tracer.Instance.WriteLine(
                    exc.ToString(),
                    Tracer.MessageTypes.Error);

                // The full exception goes to the trace log; the user sees only a short message.
                MessageBox.Show("Cannot update server settings. (iPhone)");

            }
            finally
            {
                // The wait cursor set at the start is restored on both success and failure.
                Cursor = Cursors.Default;
            }
        }



        #endregion

        #region GOOGLE

        /// <summary>
        /// Google page counterpart of the iPhone refresh, using the Google enable flag, port and
        /// loaded flag.
        /// </summary>
        private void simpleButtonGoogleRefresh_Click(object sender, EventArgs e)
        {
            try
            {
                // Only "GOOGLE" partnerships are listed here.
                DataTable dt = this.layer.GetPhonePartnerhips("GOOGLE");

                this.gridControlSyncGoogle.DataSource = dt;


                string configPath = System.IO.Path.Combine(BLL.App.DataDir, "Local settings");
                configPath = System.IO.Path.Combine(configPath, "localConfig");
                if (System.IO.File.Exists(configPath))
                {
                    BLL.Config.LocalConfig localConfig = BLL.Config.LocalConfig.Load(configPath);


                    // As on the iPhone page, these assignments fire the change handlers, which
                    // show Apply only once m_bGoogleLoaded is true.
                    this.checkEditSyncGoogle.Checked = localConfig.EnableGoogleSyncService;
                    this.spinEditSyncGoogle.Value = localConfig.ServerGoogleSyncServicePort;

                }
                else
                {
                    // Creates the missing file by loading and saving; the controls are disabled
                    // below if the file still does not exist.
                    BLL.Config.LocalConfig.Load(configPath).Save(configPath);

                    if (!System.IO.File.Exists(configPath))
                    {
                        this.checkEditSyncGoogle.Enabled = false;
                        this.spinEditSyncGoogle.Enabled = false;
                    }
                }


                // Order matters: hiding Apply after the controls are filled cancels any Apply
                // shown by those assignments on later refreshes.
                m_bGoogleLoaded = true;
                this.simpleButtonSyncGoogleApply.Visible = false;
            }
            catch (Exception exc)
            {
                Tracer.Instance.WriteLine(
                    exc.ToString(),
                    Tracer.MessageTypes.Error);
            }
        }

        /// <summary>
        /// Deletes the focused Google partnership after a No-by-default confirmation and reloads
        /// the page.
        /// </summary>
        private void simpleButtonGoogleDelete_Click(object sender, EventArgs e)
        {

            try
            {
                if (!this.gridViewSyncGoogle.IsDataRow(this.gridViewSyncGoogle.FocusedRowHandle))
                    return;

                if (DevExpress.XtraEditors.XtraMessageBox.Show(
                    this,
                    Strings.DELGOOGLE,
                    Strings.DELGOOGLE_HEAD,
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Exclamation,
                    MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                    return;






                DataRow row = ((DataRowView)this.gridViewSyncGoogle.GetRow(this.gridViewSyncGoogle.FocusedRowHandle)).Row;
                // The same DeletePhonePartnership call as the other pages; the RHOST and FOLDEROID
                // of the row identify the entry.
                layer.DeletePhonePartnership(row["RHOST"].ToString(), row["FOLDEROID"].ToString());
                this.simpleButtonGoogleRefresh_Click(null, null);
            }
            catch (Exception exc)
            {
                Tracer.Instance.WriteLine(
                    exc.ToString(),
                    Tracer.MessageTypes.Error);
            }
        }

        /// <summary>
        /// Writes the Google enable flag and port to the config, restarts the server and hides
        /// Apply on success.
        /// </summary>
        private void simpleButtonSyncGoogleApply_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;

                // update config
                string configPath = System.IO.Path.Combine(BLL.App.DataDir, "Local settings");
                configPath = System.IO.Path.Combine(configPath, "localConfig");
                if (System.IO.File.Exists(configPath))
                {
                    BLL.Config.LocalConfig localConfig = BLL.Config.LocalConfig.Load(configPath);

                    localConfig.EnableGoogleSyncService = this.checkEditSyncGoogle.Checked;
                    // Decimal spin value cast to the int port field.
                    localConfig.ServerGoogleSyncServicePort = (int)this.spinEditSyncGoogle.Value;

                    localConfig.Save(configPath);

                }


                // Runs whether or not a config file existed to update.
                BLL.Utilities.Install.RestartAlvaNix();


                this.simpleButtonSyncGoogleApply.Visible = false;
            }
            catch (Exception exc)
            {
                Tracer.Instance.WriteLine(
                    exc.ToString(),
                    Tracer.MessageTypes.Error);

                MessageBox.Show("Cannot update server settings (Google).");

            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Like the other change handlers, this only reveals Apply after the page has been loaded
        /// once.
        /// </summary>
        private void checkEditSyncGoogle_CheckedChanged(object sender, EventArgs e)
        {
            if (m_bGoogleLoaded)
                this.simpleButtonSyncGoogleApply.Visible = true;
        }

        private void spinEditSyncGoogle_EditValueChanged(object sender, EventArgs e)
        {
            if (m_bGoogleLoaded)
                this.simpleButtonSyncGoogleApply.Visible = true;
        }

        /// <summary>
        /// Delete is possible only while a real data row has focus.
        /// </summary>
        private void gridViewSyncGoogle_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            this.simpleButtonGoogleDelete.Enabled = this.gridViewSyncGoogle.IsDataRow(this.gridViewSyncGoogle.FocusedRowHandle);

        }

        /// <summary>
        /// Synchronously probes the Google sync service on the port currently in the spin edit, not
        /// the saved port, so the form blocks until the request returns.
        /// </summary>
        private void simpleButtonGTestAvail_Click(object sender, EventArgs e)
        {
            try
            {
                string url = string.Format("http://localhost:{0}/GoogleSyncService/Service.aspx", (int)this.spinEditSyncGoogle.Value);

                ServerStatus status = GetServerStatus(url);

                // Each status picks a resource format that receives the port; an unknown result
                // uses a text without it.
                if (status == ServerStatus.Avail)
                    this.labelControlGAvail.Text = string.Format(Resources.Resource1.AVAILCHECK_OK, (int)this.spinEditSyncGoogle.Value);
                else if (status == ServerStatus.WrongServer)
                    this.labelControlGAvail.Text = string.Format(Resources.Resource1.AVAILCHECK_USED, (int)this.spinEditSyncGoogle.Value);
                else if (status == ServerStatus.NoServer)
                    this.labelControlGAvail.Text = string.Format(Resources.Resource1.AVAILCHECK_NO, (int)this.spinEditSyncGoogle.Value);
                else
                    this.labelControlGAvail.Text = Resources.Resource1.AVAILCHECK_UNKNOWN;
            }
            catch (Exception exc)
            {
                Tracer.Instance.WriteLine(
                    exc.ToString(),
                    Tracer.MessageTypes.Error);

                // Failures outside GetServerStatus show the raw exception message in the label.
                this.labelControlGAvail.Text = exc.Message;
            }
        }

        /// <summary>
        /// Classifies a URL by fetching it: Avail on success, WrongServer when something answered
        /// with an error, NoServer for other web failures, UnknownError otherwise.
        /// </summary>
        private ServerStatus GetServerStatus(string url)
        {
            try
            {
                WebClient client = new WebClient();
                // Any successful download counts as available; the response body is not inspected.
                client.DownloadString(url);

                return ServerStatus.Avail;
            }
            catch (System.Net.WebException webExc)
            {
                // ProtocolError means an HTTP error status came back, so a server is listening on
                // the port.
                if (webExc.Status == WebExceptionStatus.ProtocolError)
                    return ServerStatus.WrongServer; // server is avail, but wrong one

                else if (webExc.Status == WebExceptionStatus.ReceiveFailure) // means soap service not avail
                    return ServerStatus.WrongServer;


                else
                    return ServerStatus.NoServer;
            }
            catch (Exception exc)
            {
                Tracer.Instance.WriteLine(
                        exc.ToString(),
                        Tracer.MessageTypes.Error);

                // Non-web exceptions are logged here and never reach the caller.
                return ServerStatus.UnknownError;
            }
        }

        /// <summary>
        /// Probes a URL in the background and writes the outcome into the given label, formatting
        /// it with the given spin edit's port.
        /// </summary>
        private void UpdateServerStatusLabel(
            string url,
            DevExpress.XtraEditors.LabelControl label, 
            DevExpress.XtraEditors.SpinEdit spinEdit)
        {
            // The checking text is shown first and DoEvents lets it paint before the probe starts.
            label.Text = Resources.Resource1.CHECKING_AVAIL;
            Application.DoEvents();


            // The task is created here and started separately below; it runs GetServerStatus off
            // the UI thread, so the form stays responsive.
            System.Threading.Tasks.Task task = new System.Threading.Tasks.Task(() =>
                {
                    // Waits 2000 ms before probing, which after Apply gives the restarted server a
                    // moment to start listening.
                    System.Threading.Thread.Sleep(2000);


                    ServerStatus status = GetServerStatus(url);

                    // Invoke moves the label update back onto the thread that owns the control,
                    // since WinForms controls must not be touched from the task's thread.
                    label.Invoke(new Action(() =>
                    {
                        // spinEdit.Value is read when the result arrives, so if the port was
                        // changed meanwhile the label shows the new port, not the one probed.
                        if (status == ServerStatus.Avail)
                        label.Text = string.Format(Resources.Resource1.AVAILCHECK_OK, (int)spinEdit.Value);
                        else if (status == ServerStatus.WrongServer)
                            label.Text = string.Format(Resources.Resource1.AVAILCHECK_USED, (int)spinEdit.Value);
                        else if (status == ServerStatus.NoServer)
                            label.Text = string.Format(Resources.Resource1.AVAILCHECK_NO, (int)spinEdit.Value);
                        else
                            label.Text = Resources.Resource1.AVAILCHECK_UNKNOWN;
                    }));
                });

            task.Start();
            
            
        }

        #endregion


        #region iGartarel

        /// <summary>
        /// Synchronously probes the GartarelSyncService path, using the port from the iPhone page's
        /// spin edit.
        /// </summary>
        private void simpleButtonICheck_Click(object sender, EventArgs e)
        {
            try
            {
                string url = string.Format("http://localhost:{0}/GartarelSyncService/Service.aspx", (int)this.spinEditServreSyncServicePort.Value);

                ServerStatus status = GetServerStatus(url);

                if (status == ServerStatus.Avail)
                    this.labelControliCheck.Text = string.Format(Resources.Resource1.AVAILCHECK_OK, (int)this.spinEditServreSyncServicePort.Value);
                else if (status == ServerStatus.WrongServer)
                    this.labelControliCheck.Text = string.Format(Resources.Resource1.AVAILCHECK_USED, (int)this.spinEditServreSyncServicePort.Value);
                else if (status == ServerStatus.NoServer)
                    this.labelControliCheck.Text = string.Format(Resources.Resource1.AVAILCHECK_NO, (int)this.spinEditServreSyncServicePort.Value);
                else
                    this.labelControliCheck.Text = Resources.Resource1.AVAILCHECK_UNKNOWN;
            }
            catch (Exception exc)
            {
                Tracer.Instance.WriteLine(
                    exc.ToString(),
                    Tracer.MessageTypes.Error);

                // Exceptions thrown while probing or formatting end up as the label text.
                this.labelControliCheck.Text = exc.Message;
            }
        }

        #endregion

        #region BB

        /// <summary>
        /// BlackBerry page counterpart of the iPhone refresh, with the BB enable flag, port and
        /// loaded flag.
        /// </summary>
        private void simpleButtonRefreshBBPhone_Click(object sender, EventArgs e)
        {
            try
            {
                // "BLACKBERRY" selects the partnership type listed on this page.
                DataTable dt = this.layer.GetPhonePartnerhips(
                    "BLACKBERRY");

                this.gridControlBB.DataSource = dt;


                string configPath = System.IO.Path.Combine(BLL.App.DataDir, "Local settings");
                configPath = System.IO.Path.Combine(configPath, "localConfig");
                if (System.IO.File.Exists(configPath))
                {
                    BLL.Config.LocalConfig localConfig = BLL.Config.LocalConfig.Load(configPath);


                    // These assignments fire the change handlers; Apply is hidden again at the end
                    // of this handler.
                    this.checkEditBBEnabled.Checked = localConfig.EnableBBSyncService;
                    this.spinEditBBPort.Value = localConfig.ServerBBSyncServicePort;

                }
                else
                {
                    // Creates the file if possible; otherwise the BB controls are disabled below.
                    BLL.Config.LocalConfig.Load(configPath).Save(configPath);

                    if (!System.IO.File.Exists(configPath))
                    {
                        this.checkEditBBEnabled.Enabled = false;
                        this.spinEditBBPort.Enabled = false;
                    }
                }


                m_bBBPhoneLoaded = true;
                this.simpleButtonBBApply.Visible = false;
            }
            catch (Exception exc)
            {
                Tracer.Instance.WriteLine(
                    exc.ToString(),
                    Tracer.MessageTypes.Error);
            }
        }

        /// <summary>
        /// Deletes the focused BlackBerry partnership after confirmation and reloads the page.
        /// </summary>
        private void simpleButtonDeleteBBPhone_Click(object sender, EventArgs e)
        {
            try
            {
                if (!this.gridViewBB.IsDataRow(this.gridViewBB.FocusedRowHandle))
                    return;

                if (DevExpress.XtraEditors.XtraMessageBox.Show(
                    this,
                    Strings.DELBB,
                    Strings.DELBB_HEAD,
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Exclamation,
                    MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                    return;






                // The focused grid row is bound to a DataRowView, whose Row gives the RHOST and
                // FOLDEROID values.
                DataRow row = ((DataRowView)this.gridViewBB.GetRow(this.gridViewBB.FocusedRowHandle)).Row;
                layer.DeletePhonePartnership(row["RHOST"].ToString(), row["FOLDEROID"].ToString());
                this.simpleButtonRefreshBBPhone_Click(null, null);
            }
            catch (Exception exc)
            {
                Tracer.Instance.WriteLine(
                    exc.ToString(),
                    Tracer.MessageTypes.Error);
            }
        }

        /// <summary>
        /// Enables simpleButtonDelBB only while a data row has focus.
        /// </summary>
        private void gridViewBB_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            simpleButtonDelBB.Enabled = gridViewBB.IsDataRow(gridViewBB.FocusedRowHandle);
        }

        private void checkEditBBOn_CheckedChanged(object sender, EventArgs e)
        {
            if (m_bBBPhoneLoaded)
                this.simpleButtonBBApply.Visible = true;
        }

        private void spinEditServreBBSyncServicePort_EditValueChanged(object sender, EventArgs e)
        {
            if (m_bBBPhoneLoaded)
                this.simpleButtonBBApply.Visible = true;
        }

        /// <summary>
        /// Saves the BlackBerry enable flag and port, restarts the server and hides Apply on
        /// success.
        /// </summary>
        private void simpleButtonBBApply_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;

                // update config
                string configPath = System.IO.Path.Combine(BLL.App.DataDir, "Local settings");
                configPath = System.IO.Path.Combine(configPath, "localConfig");
                if (System.IO.File.Exists(configPath))
                {
                    BLL.Config.LocalConfig localConfig = BLL.Config.LocalConfig.Load(configPath);

                    localConfig.EnableBBSyncService = this.checkEditBBEnabled.Checked;
                    localConfig.ServerBBSyncServicePort = (int)this.spinEditBBPort.Value;

                    localConfig.Save(configPath);
                }




                // The restart runs after the save, and also when no config file existed.
                BLL.Utilities.Install.RestartAlvaNix();


                this.simpleButtonBBApply.Visible = false;
            }
            catch (Exception exc)
            {
                Tracer.Instance.WriteLine(
                    exc.ToString(),
                    Tracer.MessageTypes.Error);

                MessageBox.Show("Cannot update server settings. (BlackBerry)");

            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Synchronously probes the BB sync service on the port in spinEditBBPort.
        /// </summary>
        private void simpleButtonBBTest_Click(object sender, EventArgs e)
        {
            try
            {
                string url = string.Format("http://localhost:{0}/BBSyncService/Service.aspx", (int)this.spinEditBBPort.Value);

                ServerStatus status = GetServerStatus(url);

                if (status == ServerStatus.Avail)
                    this.labelControlBBCheck.Text = string.Format(Resources.Resource1.AVAILCHECK_OK, (int)this.spinEditBBPort.Value);
                else if (status == ServerStatus.WrongServer)
                    this.labelControlBBCheck.Text = string.Format(Resources.Resource1.AVAILCHECK_USED, (int)this.spinEditBBPort.Value);
                else if (status == ServerStatus.NoServer)
                    this.labelControlBBCheck.Text = string.Format(Resources.Resource1.AVAILCHECK_NO, (int)this.spinEditBBPort.Value);
                else
                    this.labelControlBBCheck.Text = Resources.Resource1.AVAILCHECK_UNKNOWN;
            }
            catch (Exception exc)
            {
                Tracer.Instance.WriteLine(
                    exc.ToString(),
                    Tracer.MessageTypes.Error);

                this.labelControlBBCheck.Text = exc.Message;
            }
        }
        #endregion

        #region iGartarel3


        /// <summary>
        /// iGartarel3 page refresh: lists "iGartarel" partnerships and loads this service's enable
        /// flag and port from the config.
        /// </summary>
        private void simpleButtonRefreshiGartarel3_Click(object sender, EventArgs e)
        {
            try
            {
                DataTable dt = this.layer.GetPhonePartnerhips(
                    "iGartarel");

                this.gridControliGartarel3.DataSource = dt;


                string configPath = System.IO.Path.Combine(BLL.App.DataDir, "Local settings");
                configPath = System.IO.Path.Combine(configPath, "localConfig");
                if (System.IO.File.Exists(configPath))
                {
                    BLL.Config.LocalConfig localConfig = BLL.Config.LocalConfig.Load(configPath);


                    // As on the other pages, the change handlers fired here show Apply only after
                    // the loaded flag is set, and Apply is hidden at the end.
                    this.checkEditiGartarel3Enabled.Checked = localConfig.EnableiGartarel3SyncService;
                    this.spinEditiGartarel3Port.Value = localConfig.ServeriGartarel3SyncServicePort;

                }
                else
                {
                    // Creates the missing config file if possible, disabling the controls below
                    // when it still is not there.
                    BLL.Config.LocalConfig.Load(configPath).Save(configPath);

                    if (!System.IO.File.Exists(configPath))
                    {
                        this.checkEditiGartarel3Enabled.Enabled = false;
                        this.spinEditiGartarel3Port.Enabled = false;
                    }
                }


                m_biGartarel3Loaded = true;
                this.simpleButtoniGartarel3Apply.Visible = false;
            }
            catch (Exception exc)
            {
                Tracer.Instance.WriteLine(
                    exc.ToString(),
                    Tracer.MessageTypes.Error);
            }
        }

        /// <summary>
        /// Shows the address other devices can use to reach the iGartarel3 service: the first IPv4
        /// address of this host plus the spin edit's port.
        /// </summary>
        private void UpdateServerURLText()
        {

            string IpAddress = "localhost";
            // Resolves this machine's own name; the call has no try block here, so a lookup
            // failure propagates to the caller.
            IPHostEntry HostEntry = Dns.GetHostEntry(Dns.GetHostName());

            foreach (IPAddress ip in HostEntry.AddressList)
            {
                // Only IPv4 addresses are taken, and the loop stops at the first one; IPv6 entries
                // are skipped.
                if (ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                {
                    IpAddress = string.Format("{0}", ip.ToString());
                    break;
                }
            }

            string url = string.Format("http://{0}:{1}", IpAddress, (int)this.spinEditiGartarel3Port.Value);

            this.textEditURLiGartarel3.Text = url;
        }

        /// <summary>
        /// Saves the iGartarel3 settings, restarts the server, refreshes the shown URL and starts a
        /// background availability check.
        /// </summary>
        private void simpleButtoniGartarel3Apply_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;

                // update config
                string configPath = System.IO.Path.Combine(BLL.App.DataDir, "Local settings");
                configPath = System.IO.Path.Combine(configPath, "localConfig");
                if (System.IO.File.Exists(configPath))
                {
                    BLL.Config.LocalConfig localConfig = BLL.Config.LocalConfig.Load(configPath);

                    localConfig.EnableiGartarel3SyncService = this.checkEditiGartarel3Enabled.Checked;
                    // Decimal spin value cast to the int port field.
                    localConfig.ServeriGartarel3SyncServicePort = (int)this.spinEditiGartarel3Port.Value;
                    
                    localConfig.Save(configPath);

                }

                
                // Restart happens before the URL text and status check, so the check below targets
                // the restarted server.
                BLL.Utilities.Install.RestartAlvaNix();



                this.simpleButtoniGartarel3Apply.Visible = false;
                
                // Runs inside the try block, so a failed host lookup leads to the error message
                // box below.
                UpdateServerURLText();

                // The root URL with no service path is probed here, unlike the other pages.
                string url = string.Format("http://localhost:{0}", (int)this.spinEditiGartarel3Port.Value);
                UpdateServerStatusLabel(
                    url,
                    this.labelControliGartarel3Check,
                    this.spinEditiGartarel3Port);												

            }
            catch (Exception exc)
            {
                Tracer.Instance.WriteLine(
                    exc.ToString(),
                    Tracer.MessageTypes.Error);

                MessageBox.Show("Cannot update server settings (iGartarel3).\r\n\r\n" + exc.Message);

            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Starts the same delayed background check that Apply uses, so the label first shows the
        /// checking text.
        /// </summary>
        private void simpleButtoniGartarel3Test_Click(object sender, EventArgs e)
        {
            try
            {
                string url = string.Format("http://localhost:{0}", (int)this.spinEditiGartarel3Port.Value);

                UpdateServerStatusLabel(
                    url,
                    this.labelControliGartarel3Check,
                    this.spinEditiGartarel3Port);												
            }
            catch (Exception exc)
            {
                Tracer.Instance.WriteLine(
                    exc.ToString(),
                    Tracer.MessageTypes.Error);

                // Only synchronous failures land here; errors inside the background task do not
                // reach this catch.
                this.labelControliGartarel3Check.Text = exc.Message;
            }
        }

        /// <summary>
        /// Opens the iGartarel3 root URL on localhost with the current spin port.
        /// </summary>
        private void simpleButtoniGartarel3OpenBrowser_Click(object sender, EventArgs e)
        {
            try
            {
                string url = string.Format("http://localhost:{0}", (int)this.spinEditiGartarel3Port.Value);
                // The URL is passed to Process.Start, which hands it to the shell to open.
                Process.Start(url);
            }
            catch (Exception exc)
            {
                Tracer.Instance.WriteLine(
                    exc.ToString(),
                    Tracer.MessageTypes.Error);

                // The user sees the failure reason in a message box; the full exception is in the
                // trace log.
                DevExpress.XtraEditors.XtraMessageBox.Show("Can't open URL in browser: " + exc.Message);
            }
        }

        /// <summary>
        /// Marks pending iGartarel3 changes only after the first refresh has filled the controls.
        /// </summary>
        private void checkEditiGartarel3Enabled_CheckedChanged(object sender, EventArgs e)
        {
            if (m_biGartarel3Loaded)
                this.simpleButtoniGartarel3Apply.Visible = true;
        }

        private void spinEditiGartarel3Port_EditValueChanged(object sender, EventArgs e)
        {
            if (m_biGartarel3Loaded)
                this.simpleButtoniGartarel3Apply.Visible = true;
        }


        #endregion



        #region undel


        /// <summary>
        /// Reloads the undelete page whenever the item type changes; errors are logged only.
        /// </summary>
        private void comboBoxEditUndelType_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                GetDeletedItems();
            }
            catch (Exception exc)
            {
                Tracer.Instance.WriteLine(
                        exc.ToString(),
                        Tracer.MessageTypes.Error);

            }
        }

        /// <summary>
        /// Rebuilds the undelete page for the selected item type: folder list for the destination
        /// combo, then deleted items in the chosen date range.
        /// </summary>
        private void GetDeletedItems()
        {
            // The grid and destination combo are cleared first, so no rows or folders from the
            // previous type remain if the type is empty or a later call fails.
            gridControlUndel.DataSource = null;
            comboBoxEditUndelDest.Properties.Items.Clear();
            comboBoxEditUndelDest.SelectedIndex = -1;

            string folderType = GetFolderTypeFromCombo();

            // An empty type, which includes the first combo entry, disables the two dependent
            // groups and stops before any query.
            if (folderType == "")
            {
                groupControlUndel2.Enabled = false;
                groupControlUndel3.Enabled = false;
                return;
            }

            // Folders of this type are kept in m_dsFolders, and FillComboFolders reads the combo
            // items from there.
            m_dsFolders = layer.GetAllFoldersByOwner(folderType);
            FillComboFolders();

            groupControlUndel2.Enabled = true;
            groupControlUndel3.Enabled = true;


            // The end date is widened to the last second of its day: an end at midnight of day D
            // becomes D at 23:59:59, so items deleted on that day are included.
            m_dsDeletedItems = layer.GetDeletedItems(
                folderType,
                dateEditUndelStart.DateTime,
                dateEditUndelEnd.DateTime.AddDays(1).AddSeconds(-1));

            // The UNDELETE column is added to the freshly fetched table after the query; existing
            // rows get DBNull there until a box is ticked.
            m_dsDeletedItems.Tables[0].Columns.Add("UNDELETE", typeof(Boolean));


            gridControlUndel.DataSource = m_dsDeletedItems.Tables[0];
        }

        /// <summary>
        /// Changing the start date reloads the deleted items and folders with the new range.
        /// </summary>
        private void dateEditUndelStart_EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                GetDeletedItems();
            }
            catch (Exception exc)
            {
                Tracer.Instance.WriteLine(
                        exc.ToString(),
                        Tracer.MessageTypes.Error);

            }
        }



        /// <summary>
        /// Adds one UndeleteDestination per folder in m_dsFolders, keyed by OID; it appends, so the
        /// combo must be cleared first, as GetDeletedItems does.
        /// </summary>
        private void FillComboFolders()
        {
            foreach (DataRow row in m_dsFolders.Tables[0].Rows)
            {
                string folderName;

                // An empty owner name labels the folder as public; otherwise the label is "owner:
                // name".
                if (row["OWNERNAME"].ToString() == "")
                    folderName = Strings.FOLDER_PUBLIC + " " + row["Name"];
                else
                    folderName = row["OWNERNAME"] + ": " + row["Name"];

                comboBoxEditUndelDest.Properties.Items.Add(
                    new MainView.UndeleteDestination(
                        row["OID"].ToString(),
                        folderName));

            }

            // Selects the first folder as the default destination, leaving no selection when there
            // are no folders.
            if (comboBoxEditUndelDest.Properties.Items.Count > 0)
                comboBoxEditUndelDest.SelectedIndex = 0;
        }

        /// <summary>
        /// Maps the type combo index to a folder type string: 1 appointments, 2 tasks, 3 contacts,
        /// 4 notes.
        /// </summary>
        private string GetFolderTypeFromCombo()
        {
            if (comboBoxEditUndelType.SelectedIndex == 1) // Appointments
                return "ApptFolder";
            else if (comboBoxEditUndelType.SelectedIndex == 2) // Tasks
                return "TaskFolder";
            else if (comboBoxEditUndelType.SelectedIndex == 3) // Contacts
                return "ContactFolder";
            else if (comboBoxEditUndelType.SelectedIndex == 4) // Notes
                return "NoteFolder";

            // Index 0, no selection (-1) and any other index give the empty string, which
            // GetDeletedItems treats as no type chosen.
            return "";
        }


        #endregion


    }
}
