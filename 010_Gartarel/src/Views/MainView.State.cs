using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BLL;
using BLL.Config;
using BLL.ModuleBase;
using BLL.Trace;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraScheduler;
using GartarelChatClient;
using StandardModules;

namespace Gartarel.Views
{
    /// <summary>
    /// The main window's state, its constructor and the members its handlers call.
    /// </summary>
    public partial class MainView
    {
        private User actingUser;
        private UserLocalConfig userLocalConfig;
        private SFClient.Client sfClient;
        private ChatClient chatclient;
        private int MsgCount;
        private List<string> errorList = new List<string>();
        private Dictionary<string, string> dockLayouts = new Dictionary<string, string>();
        private EmailModule.Progress.SendReceiveProgressView emailProgressView;
        private BLL.GoogleSyncClient.GoogleClient googleClient;
        private GoogleSyncLiveView GLiveView;
        internal bool showGoogleSyncLiveView = true;
        private bool itemUpdateViewIsActive;
        private bool maxWindowStateAfterTrayClick;
        private bool initializingScheduler;
        private bool timelinecheck;
        private bool bildIsOld;

        private RibbonPage ribbonPageToday, ribbonPageTasks, ribbonPageContacts, ribbonPageEmail, ribbonPageNotes;
        private ModuleTasks moduleTasks;
        private ModuleContacts moduleContacts;
        private ModuleNotes moduleNotes;
        private IRibbonPage moduleEmail;
        private Assembly standardModuleAssembly, emailModuleAssembly;

        /// <summary>
        /// Raised by the quick-view button.
        /// </summary>
        public event EventHandler SwitchView;

        /// <summary>
        /// The window of the user who logged in (App.Instance.Login): the calendar with the
        /// appointments of the user's open folders, the module pages, chat and server sync.
        /// </summary>
        public MainView()
        {
            initializingScheduler = true;
            InitializeComponent();
            actingUser = App.Instance.GetActingUser();
            userLocalConfig = actingUser.GetLocalConfig();
            SetMainViewLanguage(Thread.CurrentThread.CurrentCulture);
            FindModules();
            reminderView = new ReminderView(this);
            Disposed += (s, e) => reminderView.Dispose();

            LoadAllApptsIntoStorage();
            FillStorage();
            App.Instance.ObjectStoreChanged += App_ObjectStoreChanged;
            ApplyUserLocalConfig();
            if (userLocalConfig.StartMinimized)
            {
                // Starts in the tray as the tray icon's left click (notifyIcon1_MouseClick) takes a window
                // from there: hidden and off the taskbar once shown, maximized when that click shows it.
                WindowState = FormWindowState.Minimized;
                ShowInTaskbar = false;
                maxWindowStateAfterTrayClick = true;
                Shown += (s, e) => Hide();
                ShowTrayIcon();
            }
            initializingScheduler = false;
            FormClosing += MainView_FormClosing;

            LocalConfig localConfig = App.Instance.CurrentLocalConfig;
            if (localConfig.SyncWithServer)
            {
                // The client compares the folders' owner (a user's OID) with the acting user.
                sfClient = new SFClient.Client(localConfig.ServerAddress, localConfig.ServerPort, App.GetSfConnectionString(), actingUser.OidString);
                sfClient.StatusChanged += sfClient_StatusChanged;
                sfClient.SyncProgressChanged += sfClient_SyncProgressChanged;
                sfClient.StartBackgroundSync(localConfig.SyncIntervall * 60);
            }
            googleClient = new BLL.GoogleSyncClient.GoogleClient(actingUser);
            googleClient.StatusChanged += googleClient_StatusChanged;
            chatclient = new ChatClient(localConfig, userLocalConfig, actingUser.Login);
            chatclient.MessageReceived += (s, e) =>
            {
                MsgCount++;
                barButtonItemInstantMSG.Caption = string.Format("Instant Messenger ({0})", MsgCount);
            };
            if (localConfig.AllowRssRead)
            {
                rssTimer.Start();
            }
            // The agenda, made last of the pages (FindModules), is the start page: selected as a ribbon
            // page change selects it (once the ribbon has its window), which loads its module.
            Load += (s, e) => ribbon.SelectedPage = ribbonPageToday;
        }

        /// <summary>
        /// The calendar shows the appointments of the folders the user may read, as the store
        /// holds them now, and those folders as its resources.
        /// </summary>
        private void FillStorage()
        {
            schedulerStorage1.Appointments.DataSource = App.Instance.GetAppointmentsReadable().ToList();
            schedulerStorage1.Resources.DataSource = App.Instance.GetApptFoldersWithReadRights().ToList();
        }

        private void App_ObjectStoreChanged(object sender, ObjectStoreChangedEventArgs e)
        {
            if (IsHandleCreated)
            {
                // A change the store found (its reload) is taken into it on the UI thread, before it is shown.
                if (!e.IsSelfMadeChange)
                    BeginInvoke(new MethodInvoker(() => App.Instance.IncludeStoreChangesFromGUIThread(e.Changes)));
                BeginInvoke(new MethodInvoker(FillStorage));
                // The module lists follow the store on the UI thread, once the change is in the
                // store: a change made on the UI thread at once, so the code that made it finds its
                // item in the lists; one from another thread later, so a thread that waits for the
                // store's write never waits on them.
                if (InvokeRequired)
                    BeginInvoke(new MethodInvoker(() => App.Instance.DoStoreChangedAndIncluded(e)));
                else
                    App.Instance.DoStoreChangedAndIncluded(e);
            }
        }

        /// <summary>
        /// An appointment put into the calendar from outside the store (an iCalendar or Outlook
        /// import, a new one from the calendar) is stored in the folder chosen as its resource, else
        /// in the user's first calendar folder that takes new items (a changed or deleted occurrence
        /// in its series' folders); the calendar then shows it bound to its stored item.
        /// </summary>
        private void schedulerStorage1_AppointmentsInserted(object sender, PersistentObjectsEventArgs e)
        {
            List<FolderItem> newItems = new List<FolderItem>();
            Dictionary<FolderApptItem, Reminder> reminders = new Dictionary<FolderApptItem, Reminder>();
            foreach (Appointment appointment in e.Objects)
            {
                if (GetFolderApptItem(appointment) != null)
                    continue;
                FolderApptItem appt = ObjectFactory.CreateFolderApptItem();
                appt.Subject = appointment.Subject;
                appt.Location = appointment.Location;
                appt.Description = appointment.Description;
                appt.Start = appointment.Start;
                appt.End = appointment.End;
                appt.AllDay = appointment.AllDay;
                appt.AppointmentType = (int)appointment.Type;
                // A series, or an occurrence of one that was changed or deleted (its series' pattern with the occurrence's index).
                if (appointment.Type != AppointmentType.Normal)
                    appt.RecurPattern = new DevExpress.XtraScheduler.Xml.RecurrenceInfoXmlPersistenceHelper(appointment.RecurrenceInfo).ToXml();
                appt.IsPrivate = Convert.ToBoolean(appointment.CustomFields["IsPrivate"] ?? false);
                FolderApptItem series = GetFolderApptItem(appointment.RecurrencePattern);
                appt.DesiredFolderIds = series != null ? series.GetFoldersCSV() : appointment.ResourceId != null ? Convert.ToString(appointment.ResourceId) : DefaultApptFolderId();
                newItems.Add(appt);
                if (appointment.HasReminder)
                    reminders.Add(appt, appointment.Reminder);
            }
            if (newItems.Count > 0)
            {
                App.Instance.AddAppointmentsBulk(newItems).Wait();
                // The bulk insert stores no reminder: the one the editor gave is the acting user's.
                foreach (KeyValuePair<FolderApptItem, Reminder> r in reminders)
                    r.Key.CurrentUserReminder = RemindTime.GetXmlString(true, new RemindTime(-(int)r.Value.TimeBeforeStart.TotalMinutes), r.Key.Start);
                FillStorage();
            }
        }

        /// <summary>
        /// An appointment changed or deleted in the calendar (its editor, the delete command) is
        /// saved to or deleted from the store.
        /// </summary>
        private void schedulerStorage1_AppointmentsChanged(object sender, PersistentObjectsEventArgs e)
        {
            foreach (Appointment appointment in e.Objects)
            {
                FolderApptItem appt = GetFolderApptItem(appointment);
                if (appt != null)
                    App.Instance.SaveObject(appt).Wait();
            }
        }

        private void schedulerStorage1_AppointmentsDeleted(object sender, PersistentObjectsEventArgs e)
        {
            foreach (Appointment appointment in e.Objects)
            {
                FolderApptItem appt = GetFolderApptItem(appointment);
                if (appt != null)
                    App.Instance.DeleteAppointment(appt).Wait();
            }
        }

        private void MainView_FormClosing(object sender, FormClosingEventArgs e)
        {
            App.Instance.ObjectStoreChanged -= App_ObjectStoreChanged;
            UnloadActiveModules(true);
            SaveUserLocalSettings();
            chatclient.Logoff();
            if (sfClient != null)
            {
                sfClient.Close();
            }
        }

        /// <summary>
        /// Puts the user's settings into effect: the calendar view and the news feed.
        /// </summary>
        private void ApplyUserLocalConfig()
        {
            userLocalConfig = actingUser.GetLocalConfig();
            barCheckItemCalendarWMonday.Checked = userLocalConfig.WorkingWeekMonday;
            barCheckItemCalendarWTuesday.Checked = userLocalConfig.WorkingWeekTuesday;
            barCheckItemCalendarWWednesday.Checked = userLocalConfig.WorkingWeekWednesday;
            barCheckItemCalendarWThursday.Checked = userLocalConfig.WorkingWeekThursday;
            barCheckItemCalendarWFriday.Checked = userLocalConfig.WorkingWeekFriday;
            barCheckItemCalendarWSaturday.Checked = userLocalConfig.WorkingWeekSaturday;
            barCheckItemCalendarWSunday.Checked = userLocalConfig.WorkingWeekSunday;
            barCheckItemWeekShowAllDay.Checked = userLocalConfig.ShowAllDayArea;
            barCheckItemWeekShowDayHeaders.Checked = userLocalConfig.ShowDayHeaders;
            barCheckItemWeekShowTimeOnly.Checked = userLocalConfig.ShowWorkTimeOnly;
            barCheckItemMonthShowWeekend.Checked = userLocalConfig.SchedMonthShowWE;
            barCheckItemMonthCompressWeekend.Checked = userLocalConfig.SchedMonthCompressedWE;
            ApplyCalendarSettings();
            ApplyDaysShown(this, EventArgs.Empty);
            schedulerControl1_VisibleIntervalChanged(schedulerControl1, EventArgs.Empty);
            dockPanelRss.Visible = App.Instance.CurrentLocalConfig.AllowRssRead && !string.IsNullOrEmpty(userLocalConfig.RssUrl);
        }

        private static readonly int[] TimeScaleMinutes = { 60, 30, 15, 10, 6, 5 };
        private static readonly int[] ReminderMinutes = { 0, 5, 10, 15, 30, 60, 120, 1440, 2880, 10080 };

        /// <summary>
        /// The calendar settings (the Settings window's Calendar page, the ribbon's view menus) on the calendar: the
        /// day views' time scale, work time and parts, the work days, the month view's weekend.
        /// </summary>
        private void ApplyCalendarSettings()
        {
            foreach (DayView view in new DayView[] { schedulerControl1.DayView, schedulerControl1.WorkWeekView })
            {
                if (userLocalConfig.SelectedPartitionIndex >= 0 && userLocalConfig.SelectedPartitionIndex < TimeScaleMinutes.Length)
                    view.TimeScale = TimeSpan.FromMinutes(TimeScaleMinutes[userLocalConfig.SelectedPartitionIndex]);
                if (userLocalConfig.SchedulerStartTimeIndex >= 0 && userLocalConfig.SchedulerEndTimeIndex > userLocalConfig.SchedulerStartTimeIndex)
                    view.WorkTime = new TimeOfDayInterval { Start = TimeSpan.FromHours(userLocalConfig.SchedulerStartTimeIndex), End = TimeSpan.FromHours(userLocalConfig.SchedulerEndTimeIndex) };
                view.ShowWorkTimeOnly = userLocalConfig.ShowWorkTimeOnly;
                view.ShowAllDayArea = userLocalConfig.ShowAllDayArea;
                view.ShowDayHeaders = userLocalConfig.ShowDayHeaders;
            }
            schedulerControl1.WorkDays.Clear();
            schedulerControl1.WorkDays.Add((userLocalConfig.WorkingWeekMonday ? WeekDays.Monday : 0) | (userLocalConfig.WorkingWeekTuesday ? WeekDays.Tuesday : 0)
                | (userLocalConfig.WorkingWeekWednesday ? WeekDays.Wednesday : 0) | (userLocalConfig.WorkingWeekThursday ? WeekDays.Thursday : 0)
                | (userLocalConfig.WorkingWeekFriday ? WeekDays.Friday : 0) | (userLocalConfig.WorkingWeekSaturday ? WeekDays.Saturday : 0)
                | (userLocalConfig.WorkingWeekSunday ? WeekDays.Sunday : 0));
            schedulerControl1.MonthView.ShowWeekend = userLocalConfig.SchedMonthShowWE;
            schedulerControl1.MonthView.CompressWeekend = userLocalConfig.SchedMonthCompressedWE;
            schedulerControl1.RefreshData();
            UpdateActiveIntervallLabel();
        }

        private void SaveUserLocalSettings()
        {
            actingUser.GetLocalConfig().Save();
        }

        private void UpdateActiveIntervallLabel()
        {
            TimeIntervalCollection visible = schedulerControl1.ActiveView.GetVisibleIntervals();
            labelControlSelectedTimeIntervall.Text = visible.Start.ToShortDateString() + " - " + visible.End.AddDays(-1).ToShortDateString();
        }

        private Appointment FindAppointmentByRow(FolderApptItem item)
        {
            foreach (Appointment appointment in schedulerStorage1.Appointments.Items)
            {
                if (appointment.GetRow(schedulerStorage1) == item)
                {
                    return appointment;
                }
            }
            return null;
        }

        private FolderContactItem FocusedContact
        {
            get { return moduleContacts == null ? null : moduleContacts.FocusedContact; }
        }

        private void ShowMe()
        {
            Show();
            if (WindowState == FormWindowState.Minimized)
            {
                WindowState = FormWindowState.Normal;
            }
            Activate();
        }

        /// <summary>
        /// Opens the file that the start passes on, as WM_OPENEXTFILE does, where no window message
        /// can be posted (no user32 under Mono).
        /// </summary>
        internal void OpenPassedFile()
        {
            Message m = Message.Create(Handle, Program.NativeMethods.WM_OPENEXTFILE, IntPtr.Zero, IntPtr.Zero);
            WndProc(ref m);
        }

        /// <summary>
        /// Opens a file (an attachment, or the file another start passes on): a mail (.eml) in the
        /// e-mail module's read window, any other file with its program.
        /// </summary>
        private void OpenExtFile(string path)
        {
            try
            {
                bool created = false;
                if (string.Equals(System.IO.Path.GetExtension(path), ".eml", StringComparison.OrdinalIgnoreCase)
                    && App.Instance.CurrentLocalConfig.AllowEmail)
                {
                    FindTabPage(ribbonPageEmail, true, out created);
                }
                if (created)
                    ((EmailModule.ModuleEmail)moduleEmail).OpenEmlMail(path);
                else
                    Process.Start(path);
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
            }
        }

        /// <summary>
        /// The server sync's state shows in the status bar; a sync that brought changes to the
        /// user's folders shows the sync alert (its buttons open the update view or discard). A
        /// sync that brought items reloads the store, whose changes the modules show; the calendar
        /// then loads, as at the start, the user's rights and the items of folders new to it.
        /// </summary>
        private void sfClient_StatusChanged(object sender, EventArgs e)
        {
            SFClient.Client.ClientStates state = sfClient.ClientState;
            string status = sfClient.LocalizedReadableState;
            BLL.SyncClient.SynchronizationSummary stats = sfClient.singleStats;
            if (!IsHandleCreated)
                return;
            BeginInvoke(new MethodInvoker(() =>
            {
                iStatusNetClient.Caption = status;
                if (state == SFClient.Client.ClientStates.CompleteSuccess && stats != null
                    && stats.AddedFromRemoteForMe().Count + stats.ChangedFromRemoteForMe().Count + stats.DeletedFromRemoteForMe().Count > 0)
                {
                    alertControlSyncMsg.Show(this, status, stats.GetSummaryTextActingUser());
                }
                if (state == SFClient.Client.ClientStates.CompleteSuccess && stats != null
                    && stats.AddedFromRemote.Count + stats.ChangedFromRemote.Count + stats.DeletedFromRemote.Count > 0)
                {
                    EventHandler reloaded = null;
                    reloaded = (s, a) =>
                    {
                        App.Instance.ReloadDatabaseCompleted -= reloaded;
                        BeginInvoke(new MethodInvoker(() => { App.Instance.LoadFolderAccessMatrix(); LoadAllApptsIntoStorage(); FillStorage(); }));
                    };
                    App.Instance.ReloadDatabaseCompleted += reloaded;
                    App.Instance.ReloadDatabaseAsync();
                }
            }));
        }

        private void sfClient_SyncProgressChanged(object sender, SFClient.SyncProgressEventArgs e)
        {
            string status = string.Format("{0} ({1}/{2})", sfClient.LocalizedReadableState, e.TableNumber, e.TableCount);
            if (IsHandleCreated)
                BeginInvoke(new MethodInvoker(() => iStatusNetClient.Caption = status));
        }

        /// <summary>
        /// An error of the e-mail module (sending, receiving) goes into the list that the Mail
        /// errors item shows; the item shows while the list holds any.
        /// </summary>
        private void emailApp_ErrorOccurred(object sender, BLL.ModuleBase.StringDataEventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler<BLL.ModuleBase.StringDataEventArgs>(emailApp_ErrorOccurred), sender, e);
                return;
            }
            errorList.Add(e.Data);
            iError.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
        }

        private void ItemUpdateView_FormClosed(object sender, FormClosedEventArgs e)
        {
            itemUpdateViewIsActive = false;
        }

        // readRss shows the feed once Retrieve returns; the event needs no further step.
        private void rssReader_FeedLoaded(object sender, EventArgs e)
        {
        }

        private void rssReader_Error(object sender, BLL.RSSFeedReader.RssReaderErrorEventArgs e)
        {
            Tracer.Instance.WriteLine(e.Exception.ToString(), Tracer.MessageTypes.Error);
        }

        #region Clipboard

        /// <summary>
        /// The items selected on the active page go to the clipboard as the list of strings that
        /// the Paste methods read.
        /// </summary>
        private void HandleGlobalCopy()
        {
            List<string> strings = new List<string>();
            foreach (FolderItem item in SelectedItems())
            {
                if (item is FolderNoteItem)
                {
                    FolderNoteItem note = (FolderNoteItem)item;
                    strings.Add(new ModuleNotes.CopyNoteItem { Description = note.Description, DesiredFolderIds = note.GetFoldersCSV(), CategoryIdsCSV = note.CategoryIDsCSV }.ToDataString());
                }
                else
                {
                    SetDesiredFolderIds(item);
                    // A contact's phone numbers are not in its XML: each follows it on a line of its own, its kind and number.
                    FolderContactItem contact = item as FolderContactItem;
                    strings.Add(item.ToMimeString("text/xml") + (contact == null ? "" : string.Concat(contact.GetPhoneNumbers()
                        .Where(n => n.PhoneNumberType != null).Select(n => "\n" + n.PhoneNumberType.OID + "\t" + n.Number))));
                }
            }
            if (strings.Count > 0)
            {
                DataObject data = new DataObject();
                data.SetData(typeof(List<string>).FullName, strings);
                Clipboard.SetDataObject(data, true);
            }
        }

        private void HandleGlobalCut()
        {
            List<FolderItem> items = SelectedItems();
            HandleGlobalCopy();
            foreach (FolderItem item in items)
            {
                if (item is FolderApptItem) App.Instance.DeleteAppointment((FolderApptItem)item).Wait();
                else if (item is FolderTaskItem) App.Instance.DeleteTask((FolderTaskItem)item).Wait();
                else if (item is FolderContactItem) App.Instance.DeleteContact((FolderContactItem)item).Wait();
                else if (item is FolderNoteItem) App.Instance.DeleteNote((FolderNoteItem)item).Wait();
            }
        }

        private void HandleGlobalPaste()
        {
            RibbonPage page = ribbon.SelectedPage;
            if (page == ribbonPageCalendar) PasteAppointments();
            else if (page == ribbonPageTasks) PasteTasks();
            else if (page == ribbonPageContacts) PasteContacts();
            else if (page == ribbonPageNotes) PasteNotes();
        }

        private List<FolderItem> SelectedItems()
        {
            RibbonPage page = ribbon.SelectedPage;
            if (page == ribbonPageCalendar)
                return schedulerControl1.SelectedAppointments.Select(a => (FolderItem)GetFolderApptItem(a)).Where(i => i != null).ToList();
            if (page == ribbonPageTasks && moduleTasks != null)
                return moduleTasks.SelectedTasks.Cast<FolderItem>().ToList();
            if (page == ribbonPageContacts && moduleContacts != null)
                return moduleContacts.SelectedContacts.Cast<FolderItem>().ToList();
            if (page == ribbonPageNotes && moduleNotes != null)
                return moduleNotes.SelectedNotes.Cast<FolderItem>().ToList();
            return new List<FolderItem>();
        }

        private static void SetDesiredFolderIds(FolderItem item)
        {
            if (item is FolderApptItem) ((FolderApptItem)item).DesiredFolderIds = item.GetFoldersCSV();
            else if (item is FolderTaskItem) ((FolderTaskItem)item).DesiredFolderIds = item.GetFoldersCSV();
            else if (item is FolderContactItem) ((FolderContactItem)item).DesiredFolderIds = item.GetFoldersCSV();
        }

        #endregion
    }
}
