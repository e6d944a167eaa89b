/*
 * Handles the main window's sync, alert and assorted ribbon events. A Google sync click either
 * starts a background thread or opens the local config dialog at its Google page. That thread
 * first waits for or starts a server sync on sfClient, then starts the Google client's sync. The
 * Google client's status events are marshalled back to the UI thread to drive the status caption,
 * progress bar and live view, and on completion another server wait or sync runs in the
 * background. The iGartarel3 check runs on a BackgroundWorker that builds an http address from the
 * configured server and sync service port; its completion shows either the info alert (tagged with
 * that address) or the help alert, whose clicks set DontShowMsg_IGartarel. The RSS browser
 * handlers keep web links out of the embedded control.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars.Alerter;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars.Ribbon.ViewInfo;
using DevExpress.XtraEditors;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Reporting;
using DevExpress.XtraTab;
using Gartarel.Properties;
using SFClient;
using Appointment = DevExpress.XtraScheduler.Appointment;
using Rebex.Net;
using DevExpress.XtraBars;
using System.Web;
using BLL.Config;
using BLL.GoogleSyncClient;
using BLL.Trace;
using DevExpress.XtraWizard;
using mshtml;
using Resources = Gartarel.Resources.Strings;
using BLL.Resources;
using GartarelChatClient;
using System.Diagnostics;
using LumenWorks.Framework.IO.Csv;
using System.IO;

namespace Gartarel.Views
{
    public partial class MainView
    {
        /// <summary>
        /// Opens at most one ItemUpdateView, filled with the stats sfClient returns;
        /// itemUpdateViewIsActive blocks a second window while it is set, and the handler hooked to
        /// FormClosed runs when the window closes.
        /// </summary>
        private void alertControlSyncMsg_AlertClick(object sender, DevExpress.XtraBars.Alerter.AlertClickEventArgs e)
        {
            if (!this.itemUpdateViewIsActive)
            {
                // Show(this) makes the window owned by the main form but not modal, so the main
                // window stays usable.
                Form updateView = new ItemUpdateView(this.sfClient.GetCompleteStats(), this);
                updateView.Show(this);
                this.itemUpdateViewIsActive = true;
                updateView.FormClosed +=new FormClosedEventHandler(ItemUpdateView_FormClosed);
            }
        }

        /// <summary>
        /// Raises SwitchView only when something is subscribed, so a click with no listener does
        /// nothing instead of throwing.
        /// </summary>
        private void barButtonItemQuickView_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (this.SwitchView != null)
            {
                this.SwitchView(this, new EventArgs());
            }
        }

        internal void HideTrayIcon()
        {
            this.notifyIcon1.Visible = false;
        }

        internal void ShowTrayIcon()
        {
            this.notifyIcon1.Visible = true;
        }

        private void alertControlNewMails_AlertClick(object sender, DevExpress.XtraBars.Alerter.AlertClickEventArgs e)
        {
            // Acts only when the email module has a running instance; otherwise the alert stays
            // open and nothing changes.
            if (EmailModule.EmailApp.Instance != null)
            {
                this.ribbon.SelectedPage = this.ribbonPageEmail;
                EmailModule.EmailApp.Instance.NotifierClicked();
                e.AlertForm.Close();
            }
        }

        /// <summary>
        /// Reminders are switched off both in ReminderView and in the scheduler storage while the
        /// modal progress form runs the import, and are switched back on only after the calendar
        /// has been reloaded.
        /// </summary>
        private void barButtonItemImportStandAlone_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Show progress form
            ReminderView.Paused = true;
            this.schedulerStorage1.EnableReminders = false;
            // ShowDialog blocks until the progress form closes, and the using block disposes it
            // right after.
            using (ProgressView form = new ProgressView())
            {
                form.ShowDialog(this);
            }
            // The calendar loads its visible range of the folders the import opened, and shows what the store then
            // holds, also after its reload (as after the Gartarel data import).
            schedulerControl1_VisibleIntervalChanged(schedulerControl1, EventArgs.Empty);
            FillStorage();
            BLL.App.Instance.ReloadDatabaseAsync();
            ReminderView.Paused = false;
            this.schedulerStorage1.EnableReminders = true;
        }
        
        private void buttonEditFind_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // An empty search text is replaced by null before the scheduler data is refreshed;
                // any exception is traced and swallowed so typing never brings the form down.
                if (this.buttonEditFind.Text == "")
                {
                    this.buttonEditFind.Text = null;
                }
                schedulerControl1.RefreshData();

            }
            catch (Exception exc)
            {
                Tracer.Instance.WriteLine(exc.ToString());
            }
        }

        private void buttonEditFind_Properties_Click(object sender, EventArgs e)
        {
            try
            {
                // When the text was not already empty, clearing it raises TextChanged, which
                // refreshes the scheduler.
                this.buttonEditFind.Text = "";
            }
            catch (Exception exc)
            {
                Tracer.Instance.WriteLine(exc.ToString());
            }
        }

        /// <summary>
        /// Does nothing when there is no acting user. On Cancel it returns without saving or
        /// applying anything. Otherwise it saves the local settings, applies them, and shows a hint
        /// balloon if the Google sync button is visible.
        /// </summary>
        private void bbi_configMobileSync_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                if (this.actingUser != null)
                {
                    // The dialog opens directly on its Mobile tab; bildIsOld is handed through to
                    // the dialog unchanged.
                    using (UserLocalConfigView form = new UserLocalConfigView(this.actingUser.GetLocalConfig(), this.defaultLookAndFeel1, this.bildIsOld))
                    {
                        // The dialog's Apply button applies the config at once, before the dialog
                        // closes.
                        form.ApplyButtonClickedHandler += new ApplyButtonClicked(this.ApplyUserLocalConfig);
                        form.tabControlUserLocalConfig.SelectedTabPage = form.xtraTabPageMobile;

                        if (form.ShowDialog(this) == DialogResult.Cancel)
                        {
                            return;
                        }
                        this.SaveUserLocalSettings();
                    }

                    this.ApplyUserLocalConfig();

                    // highlightBtn only decides whether the balloon is shown; it is set only when
                    // the Google sync button is visible.
                    BarItem highlightBtn = null;
                    if (this.bbi_google_sync.Visibility == DevExpress.XtraBars.BarItemVisibility.Always)
                    {
                        highlightBtn = this.bbi_google_sync;
                    }

                    if (highlightBtn != null)
                    {
                        // The balloon stays up for 5000 ms.
                        new ToolTip { IsBalloon = true, ToolTipIcon = ToolTipIcon.Info, ToolTipTitle = "Synchronization configured successfully", Active = true, ShowAlways = true, AutoPopDelay = 5000 }.Show("Click here to sync now!", this, 100, this.Bottom - 100, 5000);
                    }
                }
            }
            catch (Exception exc) { Tracer.Instance.WriteLine(exc.ToString()); }
        }

        /// <summary>
        /// Shows a fixed German message box saying that client and smartphone sync is disabled,
        /// then opens a purchase page with the system's default handler.
        /// </summary>
        private static void ShowBildIsOld()
        {
            XtraMessageBox.Show("\r\nVielen Dank, dass Sie die ZalneTia Edition von Gartarel verwenden!\r\n\r\nDie Synchronisation der Clients und Smartphones wurde deaktiviert.\r\n\r\nBesuchen Sie jetzt www.gartarel.example und entscheiden Sie sich für die Vorteile der neuen Version! Sie erhalten\r\n\r\n  - Eine zeitlich unbegrenzt lauffähige Version mit allen Funktionen\r\n  - zusätzlich 12 Monate kostenlose Updates\r\n  - Zugriff auf alle neuen Funktionen, die Gartarel Ihnen bietet\r\n");
            Process.Start("http://www.gartarel.example/purchase.php");
        }
       
        /// <summary>
        /// Syncing needs both SyncWithServer and an active Google config for the acting user.
        /// Otherwise the config dialog opens at its Google page, and nothing is saved here whatever
        /// the result.
        /// </summary>
        private void bbi_google_sync_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                if (BLL.App.Instance.CurrentLocalConfig.SyncWithServer && this.actingUser.HasActiveGoogleConfig)
                {
                    // The progress bar runs from 0 to 100 and starts at 0. The Google info button
                    // stays hidden until a sync completes without error.
                    this.repositoryItemProgressBarSchlotze.Minimum = 0;
                    this.repositoryItemProgressBarSchlotze.Maximum = 100;
                    this.barButton_GoogleInfo.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;                      
                    this.iStatusPhoneSync.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
                    this.iStatusPhoneSync.Caption = Strings.WAIT_FOR_SERVER;
                    this.iPhoneSyncSchlotze.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
                    this.iPhoneSyncSchlotze.EditValue = 0;
                    // The live view is created once, placed at the window's left edge and 570 px
                    // above its bottom, and reused by later syncs.
                    this.GLiveView = this.GLiveView ?? new GoogleSyncLiveView(this.Left, this.Bottom - 570);
                    // A background thread keeps the UI responsive while the server sync is
                    // awaited, and does not keep the process alive on exit.
                    Thread thread = new Thread(new ThreadStart(this.SyncServerAndGoogle))
                    {
                        IsBackground = true
                    };
                    thread.Start();
                }
                else
                {
                    using (UserLocalConfigView form = new UserLocalConfigView(this.actingUser.GetLocalConfig(), this.defaultLookAndFeel1, this.bildIsOld))
                    {
                        form.ApplyButtonClickedHandler += new ApplyButtonClicked(this.ApplyUserLocalConfig);
                        form.GotoGoogleConfig();

                        if (form.ShowDialog(this) == DialogResult.Cancel)
                        {
                            return;
                        }
                    }
                }

            }
            catch (Exception exc)
            {
                Tracer.Instance.WriteLine(exc.ToString());
            }
        }

        /// <summary>
        /// Runs on the background thread. The server sync is waited for first, and only then the
        /// Google sync is started; its progress arrives through googleClient_StatusChanged.
        /// Exceptions are traced so they never end the thread unhandled.
        /// </summary>
        private void SyncServerAndGoogle()
        {
            try { 
                this.WaitForServerSync();
                googleClient.SyncAsync();
            } catch (Exception exc) {
                Tracer.Instance.WriteLine(exc.ToString());
            }
        }

        /// <summary>
        /// Returns at once when sfClient is null. If the client is working, starting or dirty, it
        /// polls once a second until the client leaves those states and returns without starting
        /// another sync. Only when the client is idle in some other state does it call Sync.
        /// </summary>
        private void WaitForServerSync()
        {
            if (this.sfClient != null)
            {
                if (this.sfClient.ClientState == SFClient.Client.ClientStates.working || this.sfClient.ClientState == SFClient.Client.ClientStates.starting || this.sfClient.ClientState == SFClient.Client.ClientStates.dirty)
                {
                    while (this.sfClient.ClientState == SFClient.Client.ClientStates.working || this.sfClient.ClientState == SFClient.Client.ClientStates.starting || this.sfClient.ClientState == SFClient.Client.ClientStates.dirty)
                    {
                        Thread.Sleep(1000);
                    }
                    return;
                }
                this.sfClient.Sync();
            }
        }

        /// <summary>
        /// Raised from the sync thread. Each event updates the caption and progress value. On
        /// completion it either shows the error or counts the result rows per host, hides the
        /// progress bar, and starts a background server wait or sync.
        /// </summary>
        private void googleClient_StatusChanged(object sender, StatusEventArgs e)
        {
            try {
                if (this.InvokeRequired)
                {
                    // Invoke re-runs this same handler on the UI thread with the same arguments
                    // and blocks the sync thread until it returns.
                    this.Invoke(new EventHandler<StatusEventArgs>(this.googleClient_StatusChanged), new object[] { sender, e });
                }
                else
                {
                    this.iStatusPhoneSync.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
                    this.iStatusPhoneSync.Caption = e.UserMsg;
                    this.iPhoneSyncSchlotze.EditValue = e.Progress;

                    // The live view is shown and pointed at the event's Url only while
                    // showGoogleSyncLiveView is set; any failure there is ignored so the status
                    // update still finishes.
                    if (this.showGoogleSyncLiveView)
                    {
                        try { 
                            GLiveView.Visible = true;
                            GLiveView.setUrl(e.Url);
                        } catch (Exception) { 
                        }
                    }

                    if (e.Complete == false)
                    {
                        this.iPhoneSyncSchlotze.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
                    }
                    else
                    {
                        // On error the caption becomes "ERROR: " plus the message. The Google info
                        // button stays hidden and showGoogleSyncLiveView stays set.
                        if (googleClient.errorMessage != null)
                        {
                            this.iPhoneSyncSchlotze.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                            this.iStatusPhoneSync.Caption = "ERROR: " + googleClient.errorMessage;
                        }
                        else
                        {
                            // Counts syncResult rows by their Host column through a filter
                            // expression; for example, 3 gartarel rows and 1 google row give the
                            // caption "Gartarel: 3 - Google: 1", and 0 and 0 give the no-changes
                            // text.
                            int cntGartarel = googleClient.syncResult.Select("Host = 'gartarel'").Length;
                            int cntGoogle = googleClient.syncResult.Select("Host = 'google'").Length;
                            if (cntGartarel > 0 || cntGoogle > 0)
                            {
                                this.iStatusPhoneSync.Caption = string.Format("Gartarel: {0} - Google: {1}", cntGartarel, cntGoogle);
                            }
                            else
                            {
                                this.iStatusPhoneSync.Caption = Strings.NO_CHANGES;
                            }                            

                            this.barButton_GoogleInfo.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;                     
                            // Clearing the flag stops later status events from showing the live
                            // view again.
                            this.showGoogleSyncLiveView = false;
                        }
                        this.iPhoneSyncSchlotze.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;

                        // After every completed Google sync, a background thread calls
                        // WaitForServerSync. It starts a server sync when the client is idle, or
                        // only waits when one is already running.
                        new Thread(() => { try { this.WaitForServerSync(); } catch (Exception exc) { Tracer.Instance.WriteLine(exc.ToString()); } }) { IsBackground = true }.Start();
                    }
                }
            } catch (Exception exc) {
                Tracer.Instance.WriteLine(exc.ToString());
            }
        }

        private void schedulerControl1_InitNewAppointment(object sender, AppointmentEventArgs e)
        {
            // A positive DefaultApptDuration is taken as minutes; for example, 45 makes each new
            // appointment 45 minutes long, while 0 keeps the scheduler's default.
            if (this.userLocalConfig.DefaultApptDuration > 0)
            {
                e.Appointment.Duration = TimeSpan.FromMinutes(this.userLocalConfig.DefaultApptDuration);
            }
            // The reminder is set only when the index lies within ReminderMinutes; for example,
            // index 2 puts it ReminderMinutes[2] minutes before start, and an index out of range
            // leaves the reminder untouched.
            if (this.userLocalConfig.DefaultReminder && this.userLocalConfig.DefaultReminderIndex >= 0 && this.userLocalConfig.DefaultReminderIndex < ReminderMinutes.Length)
            {
                e.Appointment.HasReminder = true;
                e.Appointment.Reminder.TimeBeforeStart = TimeSpan.FromMinutes(ReminderMinutes[this.userLocalConfig.DefaultReminderIndex]);
            }
        }

        private void barButton_GoogleInfo_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {            
            // Shows the last sync result in a modal dialog.
            GoogleSyncResultView form = new GoogleSyncResultView(this.googleClient.syncResult);
            form.ShowDialog();
        }

        private void iError_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // After the modal error dialog closes, the shared errorList is emptied and the error
            // button hidden, so the same errors are not shown twice.
            ErrorView view = new ErrorView(errorList);
            view.ShowDialog();
            errorList.Clear();
            iError.Visibility = BarItemVisibility.Never;
        }
        
        private void barButton_EmailProgress_ItemClick(object sender, ItemClickEventArgs e)
        {            
            ShowEmailProgress();
        }

        private void ShowEmailProgress()
        {
            // An open, visible progress window is only brought to the front. A missing or hidden
            // one is replaced by a new instance, which gets Init before Show.
            if (emailProgressView != null && emailProgressView.Visible)
            {
                emailProgressView.BringToFront();
            }
            else
            {
                emailProgressView = new EmailModule.Progress.SendReceiveProgressView();                
                emailProgressView.Init();
                emailProgressView.Show();
                emailProgressView.BringToFront();
            }
        }

        private void ribbon_MouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                RibbonHitInfo hitInfo = this.ribbon.CalcHitInfo(e.Location);
                if (hitInfo != null)
                {
                    RibbonHitTest hit = hitInfo.HitTest;
                }
            }
            catch (Exception exc)
            {
                Tracer.Instance.WriteLine(exc.ToString());
            }
        }

        private void barButtonItemInstantMSG_ItemClick(object sender, ItemClickEventArgs e)
        {

            try
            {             
                // Opening the chat window also resets the button caption and sets MsgCount back to
                // 0.
                chatclient.OpenWindow();
                this.barButtonItemInstantMSG.Caption = "Instant Messenger";
                MsgCount = 0;
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString());
            }
        }

        private void iStatusNetClient_ItemClick(object sender, ItemClickEventArgs e)
        {

        }

        /// <summary>
        /// Runs both from the button and from code with a null sender. Only a real button click
        /// sets DontShowMsg_IGartarel.
        /// </summary>
        private void bbi_iGartarel3_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // The IsBusy guard keeps RunWorkerAsync from being called while a check is still
                // running, which would throw.
                if (backgroundWorkeriGartarel3Check.IsBusy) return;

                // close all alert for misleading the user :)
                this.CloseiGartarel3Alert_Info();
                // All three iGartarel3 alerts are closed first, so only the new check alert is
                // left on screen.
                this.CloseiGartarel3Alert_Check();
                this.CloseiGartarel3Alert_Help();

                // (re-)spawn the info alert
                Application.DoEvents();
                // DoEvents lets the closing alerts be processed before the check alert is shown.
                AlertInfo info = new AlertInfo(Gartarel.Resources.Strings.IPIMERO3_CHECK_CAPTION, Gartarel.Resources.Strings.IPIMERO3_CHECK_TEXT);
                info.Image = Properties.Resources.phone_iphone;
                alertControliGartarel3Check.FormDisplaySpeed = DevExpress.XtraBars.Alerter.AlertFormDisplaySpeed.Slow;
                alertControliGartarel3Check.Show(this, info);

                // start ip-search
                backgroundWorkeriGartarel3Check.RunWorkerAsync();

                // the button click (sender != null) means the user is interested
                // in iGartarel3 support so lets turn off showing the pasive message
                if (sender != null)
                {
                    BLL.App.Instance.GetUserLocalConfig().DontShowMsg_IGartarel = true;
                }
            }
            catch (Exception exc)
            {
                Tracer.Instance.WriteLine(exc.ToString());
            }

        }

        /// <summary>
        /// Returns the first IPv4 address of the local host name, or an empty string if there is
        /// none; a failed DNS lookup throws.
        /// </summary>
        public string LocalIPAddress()
        {
            string localIP = "";
            foreach (System.Net.IPAddress ip in System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName()).AddressList)
            {
                if (ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                {
                    localIP = ip.ToString();
                    break;
                }
            }
            return localIP;
        }

        /// <summary>
        /// Runs on the worker thread. e.Result stays null when ServerAddress is empty or
        /// SyncWithServer is off, and the completion handler then shows the help alert. DNS
        /// exceptions reach the completion handler through e.Error.
        /// </summary>
        private void backgroundWorkeriGartarel3Check_DoWork(object sender, DoWorkEventArgs e)
        {
            #region a) get ServerAddress
            string serverAddress = BLL.App.Instance.CurrentLocalConfig.ServerAddress;
            if (string.IsNullOrEmpty(serverAddress)) return;

            // if it is an IP address (cheesy check) take it directly
            if (serverAddress.Contains(".") && serverAddress != "127.0.0.1")
            {
                // do nothing
            }
            else 
            {
                // "localhost" in any case, with or without surrounding spaces, is replaced by this
                // machine's first IPv4 address.
                if (serverAddress.Trim().ToLower() == "localhost")
                {
                    serverAddress = LocalIPAddress();
                }
                else
                {
                    // Resolves the configured value, not the trimmed copy, and takes the first
                    // IPv4 address; if there is none, serverAddress keeps the configured name.
                    foreach (System.Net.IPAddress ip in System.Net.Dns.GetHostEntry(BLL.App.Instance.CurrentLocalConfig.ServerAddress).AddressList)
                    {
                        if (ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                        {
                            serverAddress = ip.ToString();
                            break;
                        }
                    }
                }
            }
            #endregion
            #region b) get ServerPort
            // syncService port is housekept in a separate property
            string serverPort = "http://" + serverAddress + ":" + BLL.App.Instance.CurrentLocalConfig.ServeriGartarel3SyncServicePort;
            #endregion
            #region c) decision
            if (BLL.App.Instance.CurrentLocalConfig.SyncWithServer)
            {
                e.Result = serverPort;
            }   
            #endregion
        }

        /// <summary>
        /// Runs on the UI thread after the worker finishes. Every earlier alert is closed, then
        /// exactly one new alert is shown.
        /// </summary>
        private void backgroundWorkeriGartarel3Check_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            #region a) close alerts
            this.CloseiGartarel3Alert_Info();
            this.CloseiGartarel3Alert_Check();
            this.CloseiGartarel3Alert_Help();
            #endregion
            #region b) raise alert depending on result
            // Appending "" turns a null Result into an empty string, so both a worker error and a
            // missing address lead to the help alert.
            string result = e.Error == null ? e.Result + "" : "";

            if (result != "")
            {
                // The info text gets the address and the acting user's login; Tag keeps the
                // address for alertControliGartarelInfo_AlertClick.
                AlertInfo info = new AlertInfo(
                            Gartarel.Resources.Strings.IPIMERO3_INFO_CAPTION,
                            string.Format(Gartarel.Resources.Strings.IPIMERO3_INFO_TEXT, result, BLL.App.Instance.GetActingUser().Login));
                info.Image = Properties.Resources.phone_iphone;
                info.Tag = result;
                alertControliGartarelInfo.Show(this, info);
            }
            else
            {
                AlertInfo help = new AlertInfo(
                            Gartarel.Resources.Strings.IPIMERO3_HELP_CAPTION,
                            Gartarel.Resources.Strings.IPIMERO3_HELP_TEXT);
                help.Image = Properties.Resources.phone_iphone;
                alertControliGartarel3Help.Show(this, help);
            }
            #endregion
        }

        /// <summary>
        /// Each of these three helpers closes only the first open form of its alert control, if
        /// there is one; any further forms stay open.
        /// </summary>
        private void CloseiGartarel3Alert_Check()
        {
            // close_all is too buggy in this situation so lets limit on two alerts we might have opened
            if ((this.alertControliGartarel3Check.AlertFormList.Count > 0))
            {
                this.alertControliGartarel3Check.AlertFormList[0].Close();
            }
        }

        private void CloseiGartarel3Alert_Help()
        {
            if ((this.alertControliGartarel3Help.AlertFormList.Count > 0))
            {
                this.alertControliGartarel3Help.AlertFormList[0].Close();
            }
        }

        private void CloseiGartarel3Alert_Info()
        {
            if ((this.alertControliGartarelInfo.AlertFormList.Count > 0))
            {
                this.alertControliGartarelInfo.AlertFormList[0].Close();
            }
        }

        private void alertControliGartarel3Check_BeforeFormShow(object sender, AlertFormEventArgs e)
        {
            try
            {
                // too bad we cannot access the controls of the alert, therefore we cannot correcly align things in a sexy way
                // let's do the following ugly hack
                e.AlertForm.Size = new System.Drawing.Size(350, 80);
                // The check alert is fixed at 350×80 and placed 400 px right of the main window's
                // left edge, its bottom 50 px above the window's bottom; for example, a window
                // bottom of 900 puts its top at 770.
                e.Location = new System.Drawing.Point(this.Left + 400, this.Bottom - e.AlertForm.Size.Height - 50);
            }
            catch (Exception exc)
            {
                Tracer.Instance.WriteLine(exc.ToString());
            }
        }

        private void alertControliGartarelInfo_BeforeFormShow(object sender, AlertFormEventArgs e)
        {
            try
            {
                // too bad we cannot access the controls of the alert, therefore we cannot correcly align things in a sexy way
                // let's do the following ugly hack
                e.AlertForm.Size = new System.Drawing.Size(350, 165);
                // Same placement as the check alert, but 165 px high for the longer info text.
                e.Location = new System.Drawing.Point(this.Left + 400, this.Bottom - e.AlertForm.Size.Height - 50);
            }
            catch (Exception exc)
            {
                Tracer.Instance.WriteLine(exc.ToString());
            }
        }

        /// <summary>
        /// Opens the address kept in Tag with the system's default handler. The flag is set and the
        /// alert closed only when that start does not throw; otherwise both stay as they were.
        /// </summary>
        private void alertControliGartarelInfo_AlertClick(object sender, AlertClickEventArgs e)
        {
            try
            {
                // start browser
                System.Diagnostics.Process.Start(e.Info.Tag.ToString());
                // do not show again once the user has overcome any barrier
                BLL.App.Instance.GetUserLocalConfig().DontShowMsg_IGartarel = true;
                // close Alert
                this.CloseiGartarel3Alert_Info();
            }
            catch (Exception exc)
            {
                Tracer.Instance.WriteLine(exc.ToString());
            }
        }

        private void alertControliGartarelInfo_ButtonClick(object sender, AlertButtonClickEventArgs e)
        {
            try
            {
                // Only the help button opens a help page, with the German page chosen when the
                // culture name starts with "De" (for example, de-DE). Every button sets the flag
                // and closes the alert.
                if ((e.ButtonName == "alertButtonHelp"))
                {
                    string helpURI = "http://gartarel.example/en/knowledgebase/index.htm";
                    if (System.Threading.Thread.CurrentThread.CurrentCulture.ToString().StartsWith("De", StringComparison.OrdinalIgnoreCase))
                    {
                        helpURI = "http://gartarel.example/knowledgebase/index.htm";
                    }
                    System.Diagnostics.Process.Start(helpURI);
                }
                // do not show again once the user has overcome any barrier
                BLL.App.Instance.GetUserLocalConfig().DontShowMsg_IGartarel = true;
                // close Alert
                this.CloseiGartarel3Alert_Info();
            }
            catch (Exception exc)
            {
                Tracer.Instance.WriteLine(exc.ToString());
            }
        }

        private void alertControliGartarel3Help_BeforeFormShow(object sender, AlertFormEventArgs e)
        {
            try
            {
                // too bad we cannot access the controls of the alert, therefore we cannot correcly align things in a sexy way
                // let's do the following ugly hack
                e.AlertForm.Size = new System.Drawing.Size(350, 150);
                // Same placement as the check alert, but 150 px high.
                e.Location = new System.Drawing.Point(this.Left + 400, this.Bottom - e.AlertForm.Size.Height - 50);
            }
            catch (Exception exc)
            {
                Tracer.Instance.WriteLine(exc.ToString());
            }
        }

        private void alertControliGartarel3Help_AlertClick(object sender, AlertClickEventArgs e)
        {
            try
            {
                // Starts GuidedHelp.exe from the application's folder with the IPIMERO3_SETUP
                // argument; if that throws, the flag and the alert stay as they were.
                System.Diagnostics.Process.Start(
                        Path.Combine(System.Windows.Forms.Application.StartupPath, "GuidedHelp.exe"),
                        "IPIMERO3_SETUP");
                // do not show again once the user has overcome any barrier
                BLL.App.Instance.GetUserLocalConfig().DontShowMsg_IGartarel = true;
                // close Alert
                this.CloseiGartarel3Alert_Help();

            }
            catch (Exception exc)
            {
                Tracer.Instance.WriteLine(exc.ToString());
            }
        }

        private void buttonAgenda_Click(object sender, EventArgs e)
        {
            try
            {
                // Tab index 0 is the agenda page.
                this.xtraTabControlMain.SelectedTabPageIndex = 0; //Agenda
            }
            catch (Exception exc) { Tracer.Instance.WriteLine(exc.ToString()); }
        }

        /// <summary>
        /// this intercepts clicks on links in the rss reader.  The links to external sites don't work when embedded in the current browser.  This function forces them to open in a new window using the
        /// Process.Start command.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rssWebBrowser_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            try
            {
                // http and https addresses are opened with the system's default handler and the
                // embedded navigation is cancelled; other schemes load inside the control as
                // usual.
                string url = e.Url.AbsoluteUri;
                if (url.StartsWith("http://") || url.StartsWith("https://"))
                {
                    Process.Start(url);
                    e.Cancel = true;
                }
            }
            catch (Exception exc)
            {
                Tracer.Instance.WriteLine(exc.ToString());
            }
        }

        //this just jumps off any popup windows the rss reader tries to open.
        private void rssWebBrowser_NewWindow(object sender, CancelEventArgs e)
        {
            // Every new-window request from the RSS browser is cancelled.
            e.Cancel = true;
        }

        /// <summary>
        /// After each load, the target is cleared on every anchor so links navigate in the same
        /// control, where rssWebBrowser_Navigating sends them outside.
        /// </summary>
        private void rssWebBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            try
            {
                for (int i = 0; i < this.rssWebBrowser.Document.Links.Count; i++)
                {
                    HtmlElement element = this.rssWebBrowser.Document.Links[i];
                    if (element.DomElement != null && element.DomElement is HTMLAnchorElement)
                    {
                        ((HTMLAnchorElement)element.DomElement).target = "";
                    }
                }
            }
            catch (Exception exc)
            {
                Tracer.Instance.WriteLine(exc.ToString());
            }
        }

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            // Any exception while disposing is traced and swallowed, so closing the form never
            // throws from here.
            try
            {
                if (disposing && (components != null))
                {
                    components.Dispose();
                }
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                BLL.Trace.Tracer.Instance.WriteLine(ex.ToString());
            }
        }
    }
}
