using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using EvbeBex;
using EvbeBex.ModelClasses;
using Gartarel.Views;
using System.Runtime.InteropServices;

namespace Gartarel
{
    public partial class Controller
    {
        #region Inititalisation/Loading

        #region Main View

        /// <summary>
        /// Initializes one instance of the MainView and connect it to the controller
        /// </summary>
        private void InitMainView()
        {


            try
            {
                mainView = new MainView(Model.Instance);

                // The main view starts out above other windows. Nothing in this method clears
                // TopMost again, unlike InitTodoView, which resets it right after Show.
                mainView.TopMost = true;

                // check, if we have to adapt to the standard variant
                if (ProductInfo.productVariant == Configuration.ProductVariants.Standard)
                    mainView.AdaptToStandardVariant();

                // Display the MainView in the last stored position and size
                if (Model.Instance.MainViewState.bounds.Width > 100 & Model.Instance.MainViewState.bounds.Height > 100)
                {
                    // Without Manual the form would pick its own start location and ignore the
                    // stored Bounds on first show.
                    mainView.StartPosition = FormStartPosition.Manual;
                    mainView.Bounds = Model.Instance.MainViewState.bounds;
                    // The window state is applied after Bounds, so a window stored as maximized
                    // still has its normal bounds to return to.
                    mainView.WindowState = Model.Instance.MainViewState.windowState;
                }
                else
                {
                    mainView.WindowState = FormWindowState.Maximized;
                }
                mainView.SetOverlayCheckState(Model.Instance.MainViewState.overlayCalendars);
                // These names must match the tab page names exactly. An empty or unknown name
                // leaves whichever page the view shows by default.
                if (Model.Instance.MainViewState.frontPageName == "tabPageAppointments")
                    mainView.BringAppointmentMapToFront(false);
                else if (Model.Instance.MainViewState.frontPageName == "tabPageTodos")
                    mainView.BringTodoMapToFront(false);
                else if (Model.Instance.MainViewState.frontPageName == "tabPageContacts")
                    mainView.BringContactMapToFront(false);

                // Connect events from the MainView					
                mainView.TimeRangeChanged += new Gartarel.Components.DatePicker.TimeRangeChangedDelegate(HandleTimeRangeChanged);
                mainView.visibleMonthsChanged += new Gartarel.Components.DatePicker.VisibleMonthsChangedDelegate(HandleVisibleMonthsChanged);
                mainView.UserChecked += new ItemCheckedEventHandler(HandleUserChecked);
                mainView.OverlayChecked += new EventHandler(HandleOverlayChecked);
                mainView.AppointmentDoubleClicked += new Gartarel.CalendarComponents.CalendarMap.AppointmentDoubleClickedDelegate(HandleAppointmentDoubleClicked);
                mainView.AppointmentClicked += new Gartarel.CalendarComponents.CalendarMap.AppointmentClickedDelegate(HandleAppointmentClicked);
                mainView.AppointmentDropped += new Gartarel.CalendarComponents.CalendarMap.AppointmentDroppedDelegate(HandleAppointmentDropped);
                mainView.AppointmentResized += new Gartarel.CalendarComponents.CalendarMap.AppointmentResizedDelegate(HandleAppointmentResized);
                mainView.DayPanelDoubleClicked += new Gartarel.CalendarComponents.CalendarMap.DayPanelDoubleClickedDelegate(HandleDayPanelDoubleClicked);
                mainView.DayPanelClicked += new Gartarel.CalendarComponents.CalendarMap.DayPanelClickedDelegate(HandleDayPanelClicked);
                mainView.AllDayAreaClicked += new Gartarel.CalendarComponents.CalendarMap.AllDayAreaClickedDelegate(HandleAllDayAreaClicked);
                mainView.AllDayAreaDoubleClicked += new Gartarel.CalendarComponents.CalendarMap.AllDayAreaDoubleClickedDelegate(HandleAllDayAreaDoubleClicked);
                mainView.ToolbarButtonClicked += new EventHandler(HandleToolbarButtonClicked);
                mainView.ContextMenuItemClicked += new EventHandler(HandleMainViewContextMenuItemClicked);
                mainView.MenuItemClicked += new EventHandler(HandleMainViewMenuItemClicked);
                mainView.TrayMenuItemClicked += new EventHandler(HandleTrayIconMenuClicked);
                mainView.userListClicked += new MainView.UserListClicked(HandleUserListClicked);
                mainView.TodoDoubleClicked += new Gartarel.Components.TodoMap.TodoDoubleClickedDelegate(HandleTodoDoubleClicked);

                // Connect events from MainView's Contact Panel
                mainView.ApplyContactChangesClicked += new Gartarel.ContactComponents.ContactFolder.ApplyChangesClickedDelegate(HandleContactApplyChanges);
                mainView.DeleteContactClicked += new Gartarel.ContactComponents.ContactFolder.DeleteContactClickedDelegate(HandleContactDelete);
                mainView.ContactBirthdayClicked += new Gartarel.ContactComponents.ContactFolder.ContactBirthdayClickedDelegate(HandleContactBirthdayClicked);
                mainView.contactCallItemClicked += new EventHandler(HandleContactCallItemClicked);
                mainView.contactEmailItemClicked += new EventHandler(HandleContactEmailItemClicked);
                mainView.contactEmailLinkClicked += new Gartarel.ContactComponents.ContactFolder.EmailLinkClickedDelegate(HandleContactEmailLinkClicked);
                mainView.contactWebpageItemClicked += new Gartarel.ContactComponents.ContactFolder.UrlClickedDelegate(HandleContactWebpageItemClicked);
                mainView.EditContactCallInformationClicked += new Gartarel.ContactComponents.ContactFolder.EditContactCallInformationClickedDelegate(HandleEditContactCallInformationClicked);
                mainView.MoveContactToCategory += new Gartarel.ContactComponents.ContactFolder.MoveContactToCategoryDelegate(HandleContactMoveToCategory);
                mainView.ContactCategoryDelete += new Gartarel.ContactComponents.ContactFolder.ContactCategoryDelete(HandleContactCategoryDelete);
                mainView.ContactCategoryEdit += new Gartarel.ContactComponents.ContactFolder.ContactCategoryEdit(HandleContactCategoryEdit);
                mainView.ContactCategoryNew += new Gartarel.ContactComponents.ContactFolder.ContactCategoryNew(HandleContactCategoryNew);
                mainView.ContactCategoryRename += new Gartarel.ContactComponents.ContactFolder.ContactCategoryRename(HandleContactCategoryRename);
                mainView.ContactShowAppointments += new Gartarel.ContactComponents.ContactFolder.ContactShowAppointments(HandleContactShowAppointments);
                mainView.editContactClickedDelegate += new Gartarel.ContactComponents.ContactFolder.EditContactClickedDelegate(HandleEditContact);
                mainView.newContactClickedDelegate += new Gartarel.ContactComponents.ContactFolder.NewContactClickedDelegate(HandleNewContact);
                mainView.newContactAppointmentDelegate += new Gartarel.ContactComponents.ContactFolder.NewAppointmentClickedDelegate(HandleNewContactAppointment);
                mainView.ContactExportToVcf += new Gartarel.ContactComponents.ContactFolder.ContactExportToVcf(HandleContactExportVcf);

                mainView.EditToolStripMenuItem_DropDownOpening += new EventHandler(HandleMainViewEditMenuOpen);
                mainView.TodoClicked += new Gartarel.Components.TodoMap.TodoClickedDelegate(HandleTodoClicked);
                mainView.MainViewMouseWheel += new MainView.MainViewMouseWheelDelegate(HandleMainViewMouseWheel);

                mainView.MoveLeftClicked += new Gartarel.CalendarComponents.CalendarMap.MoveLeftClickedDelegate(HandleCalendarMoveLeft);
                mainView.MoveRightClicked += new Gartarel.CalendarComponents.CalendarMap.MoveRightClickedDelegate(HandleCalendarMoveRight);

                mainView.FormClosing += new FormClosingEventHandler(HandleMainViewClosing);


                // Connect events from time tine to react on clicks and scrolling
                mainView.TimeLineHotHourClicked += new Gartarel.Components.TimeLine.HotHourClickedDelegate(HandleTimeLineHotHourClicked);

                // These event are served, when the MainView has finished loading
                mainView.Load += new EventHandler(HandleMainViewLoad);

                mainView.AppointmentSelectionChanged += new EventHandler(HandleAppointmentSelectionChanged);
                mainView.TodoSelectionChanged += new EventHandler(HandleTodoSelectionChanged);

                // The start range sets the initial time range before the view has loaded. Every
                // case passes true as the last argument. An unlisted TimeRanges value leaves the
                // time range unchanged.
                switch (ConfigLocal.mainViewStartTimeRange)
                {
                    case Configuration.ConfigurationLocal.TimeRanges.Day:
                        // The range covers today from 00:00 to 23:59. For example, on 10 May at
                        // 14:00 it is 10 May 00:00 to 10 May 23:59.
                        Model.Instance.ChangeMainViewTimeRange(System.DateTime.Now.Date, System.DateTime.Now.Date.AddDays(1).AddMinutes(-1), true);
                        break;

                    // On a Saturday or Sunday, adding four days lands on the Wednesday or Thursday
                    // of the following week. The Monday taken from that date is therefore the
                    // coming Monday. In that case the range runs six days, to Sunday. On weekdays
                    // it runs four days, Monday to Friday.
                    case Configuration.ConfigurationLocal.TimeRanges.WorkWeek:
                        // show next week if today is saturday or sunday
                        if (System.DateTime.Now.DayOfWeek == DayOfWeek.Saturday || System.DateTime.Now.DayOfWeek == DayOfWeek.Sunday)
                            Model.Instance.ChangeMainViewTimeRange(Utilities.GetMondayBeforeDate(DateTime.Now.AddDays(4)), Utilities.GetMondayBeforeDate(DateTime.Now.AddDays(4)).AddDays(6), true);
                        else
                            Model.Instance.ChangeMainViewTimeRange(Utilities.GetMondayBeforeDate(DateTime.Now), Utilities.GetMondayBeforeDate(DateTime.Now).AddDays(4), true);
                        break;

                    case Configuration.ConfigurationLocal.TimeRanges.Week:
                        Model.Instance.ChangeMainViewTimeRange(Utilities.GetWeekStartBeforeDate(System.DateTime.Now), Utilities.GetWeekStartBeforeDate(System.DateTime.Now).AddDays(6), true);
                        break;

                    case Configuration.ConfigurationLocal.TimeRanges.Month:
                        // Now is read once so both ends of the range come from the same instant.
                        // The range starts at the current time of day, not at midnight, and spans
                        // 28 days. For example, 3 March 09:15 gives 3 March 09:15 to 31 March
                        // 09:15.
                        System.DateTime now = System.DateTime.Now;
                        Model.Instance.ChangeMainViewTimeRange(now, now.AddDays(28), true);
                        break;
                }

                // Attach tray context menu
                trayIcon.NotifyIcon.ContextMenuStrip = mainView.contextMenuStripTray;
            }
            catch (Exception exc)
            {
                // Any failure above is only logged. The main view may then be only partly wired,
                // or still null, and the tray icon keeps its previous context menu.
                Debug.WriteLogLine(exc);
            }
        }

        #endregion

        #region Quick View

        /// <summary>
        /// Initializes one instance of the QuickView and connect it to the controller
        /// </summary>
        private void InitQuickView()
        {
            quickView = new QuickView();

            // Connect events from the QuickView
            quickView.Load += new EventHandler(HandleQuickViewLoad);
            quickView.MenuItemClicked += new EventHandler(HandleQuickViewMenuItemClicked);
            quickView.AppoMenuItemClicked += new EventHandler(HandleQuickViewAppoMenuClicked);
            quickView.TodoMenuItemClicked += new EventHandler(HandleQuickViewTodoMenuClicked);
            quickView.AppointmentClicked += new MouseEventHandler(HandleQuickViewAppointmentClicked);
            quickView.AppointmentDoubleClicked += new EventHandler(HandleQuickViewAppointmentDoubleClicked);
            quickView.TodoClicked += new MouseEventHandler(HandleQuickViewTodoClicked);
            quickView.TodoDoubleClicked += new EventHandler(HandleQuickViewTodoDoubleClicked);
            quickView.StatusBarDoubleClicked += new EventHandler(HandleQuickViewStatusBarDoubleClicked);
            quickView.FormClosing += new FormClosingEventHandler(HandleQuickViewClosing);

            // Start a timer that checks, if the mouse is above the quick-view-window. In these cases, the window will be displayed
            quickViewStateTimer = new Timer();
            // The timer polls every 200 ms whether the mouse is over the quick view. A longer
            // interval would make the window react noticeably late. It runs for as long as the
            // controller runs, because nothing here stops it.
            quickViewStateTimer.Interval = 200;
            quickViewStateTimer.Tick += new EventHandler(HandleQuickViewStateTimerTick);
            quickViewStateTimer.Start();

        }

        #endregion

        #region Views

        /// <summary>
        /// Initialise all views
        /// </summary>
        private void InitViews()
        {
            // The lists must exist before any dialog can open, because every Init...View adds its
            // new window here and every closed handler removes it again.
            appoViews = new System.Collections.Generic.List<AppointmentViewNG>();
            todoViews = new System.Collections.Generic.List<TodoView>();
            adminViews = new System.Collections.Generic.List<AdministratorView>();
            configViews = new System.Collections.Generic.List<ConfigView>();
            categoryViews = new System.Collections.Generic.List<CategoryView>();
            searchViews = new System.Collections.Generic.List<SearchView>();
            chatViews = new System.Collections.Generic.List<ChatView>();
            reminderViews = new List<ReminderView>();
            journalViews = new List<JournalView>();
            contactViews = new List<ContactViewNG>();
            contactFilterViews = new List<ContactFilterView>();
            mailMergeViews = new List<MailMergeView>();
            customContactFieldsViews = new List<CustomContactFieldsView>();

            // Create one instance of the MainView, so that this instance is ready for first use when
            // clicking on the notify icon in the notification area of the operating system. Afterwards
            // the MainView may be displayed, but invisible.
            InitMainView();

            // Create one instance of the QuickView (_quickView) to be ready fo first use when clicking on
            // the notify icon in the notification area of the operating system. Afterwards
            // this instance of QuickView may be displayed, but invisible.
            InitQuickView();

            // The phase is set before the reminder timer starts, so anything that reads
            // currentStartupPhase during that step sees InitRemindTimer. The phase only becomes
            // Finished after both views and the timer exist.
            currentStartupPhase = StartupPhase.InitRemindTimer;
            InitReminderTimer();

            currentStartupPhase = StartupPhase.Finished;
        }

        #endregion

        /// <summary>
        /// Initializes the Printer class
        /// </summary>
        private void InitPrinting()
        {
            print = new Gartarel.Printing.Print();
        }

        /// <summary>
        /// Initializes the Holidays class
        /// </summary>
        private void InitHolidays()
        {
            try
            {
                // With holidays switched off, the holidays field is never assigned here and no
                // download starts.
                if (ConfigLocal.showHolidays == false)
                    return;

                // Create a EvbeBex.ModelClasses.Holidays-class and connect it to get the result event
                holidays = new EvbeBex.ModelClasses.Holidays();
                // Both handlers are attached before StartHolidayDownload, so an error or a finish
                // reported during the call itself still reaches the controller.
                holidays.downloadError += new EvbeBex.ModelClasses.DownloadErrorDelegate(HandleHolidayDownloadError);
                holidays.downloadFinished += new EvbeBex.ModelClasses.DownloadFinishedDelegate(HandleHolidayDownloadFinished);

                // start holiday download
                holidays.StartHolidayDownload(ProductInfo.HolidaysUrl, dataBasedir);
            }
            catch (Exception exc)
            {
                Debug.WriteLogLine(exc);
            }
        }


        /// <summary>
        /// Create a new instance of the Timer-class that is starts instantly
        /// </summary>
        private void InitReminderTimer()
        {
            remiderTimer = new Timer();
            // Reminders are checked every 5 seconds, so a reminder can appear up to about 5
            // seconds after it is due.
            remiderTimer.Interval = 5000;       // check every 5 seconds
            remiderTimer.Tick += new EventHandler(HandleReminderTimerTick);
            remiderTimer.Start();
        }
        private void InitBackupTimer()
        {
            fileSaveTimer = new Timer();
            // Data is saved every minute, so at most about one minute of changes is unsaved at any
            // time.
            fileSaveTimer.Interval = 60000;     // save every minute
            fileSaveTimer.Tick += new EventHandler(HandleFileSaveTimerTick);
            fileSaveTimer.Start();
        }

        private void InitMinuteTimer()
        {
            minuteTimer = new Timer();
            minuteTimer.Interval = 60000;       // every minute
            minuteTimer.Tick += new EventHandler(HandleMinuteTimerTick);
            minuteTimer.Start();
        }

        #endregion

        #region View Management

        /// <summary>
        /// Switches to the mainView, making it visible and hiding _quickView
        /// </summary>
        private void SwitchToMainView()
        {
            currentView = mainView;
            // The quick view is hidden before the main view is shown, so both are never visible at
            // the same time through this switch.
            quickView.Visible = false;
            mainView.Visible = true;
            mainView.UpdateView();
        }

        /// <summary>
        /// Switches to the quickView, making it visible and hiding _mainView
        /// </summary>
        private void SwitchToQuickView()
        {
            currentView = quickView;
            quickView.Visible = true;		// bring to front and show
            mainView.Visible = false;		// hide mainView
            quickView.UpdateView();
        }

        /// <summary>
        /// Toggles the visibility of the current view (_quickView or _mainView)
        /// </summary>
        private void ToggleCurrentViewVisibility()
        {
            // The notification icon can be clicked before either view exists. In that case the
            // click does nothing.
            if (currentView == null)
                return;

            // bring mainview to top to be visible or hide
            // this event is executed on left click on the notify-icon

            // if current view is invisible OR its opacity level is zero --> set opacity to 100% and bring into foreground
            // otherwise (visible and level above 0) --> set visible to false
            if (currentView.Visible == false || currentView.Opacity == 0)
            {
                currentView.Visible = true;
                currentView.Opacity = 100;

                // Only the main view is put into the taskbar. The quick view keeps its own taskbar
                // setting.
                if (currentView.GetType() == typeof(MainView))
                {
                    currentView.ShowInTaskbar = true;
                }

                // bring to font
                currentView.BringToFront();
                currentView.Activate();

                // update to show actual state
                if (currentView is MainView)
                    (currentView as MainView).UpdateView();
                else
                    (currentView as QuickView).UpdateView();
            }
            else // if view is visible, set visible to false
            {
                currentView.Visible = false;
            }
        }


        private void HideQuickView()
        {
            // The quick view may not have been created yet.
            if (quickView == null)
                return;

            quickView.Visible = false;
        }


        #endregion


        #region Opening Windows

        /// <summary>
        /// Initialise a new instance of the TodoView and display it
        /// </summary>
        /// <param name="todo">the related Todo or null, if dialog is to create a new one</param>
        /// <param name="createNew">indicates, whether the dialog should create a new Todo item</param>
        private TodoView InitTodoView(User calendarUser, Todo todo, bool createNew)
        {
            TodoView view = new Views.TodoView(Model.Instance, createNew, calendarUser);
            // TopMost is true only around Show, so the new dialog first appears in front of the
            // main view. It is reset to false afterwards so the dialog does not stay above all
            // other windows.
            view.TopMost = true;

            view.ApplyChangesClicked += new TodoView.ApplyChangesClickedDelegate(HandleTodoApplyChanges);
            view.CreateTodoClicked += new TodoView.CreateTodoClickedDelegate(HandleCreateTodo);
            view.FormClosed += new FormClosedEventHandler(HandleTodoViewClosed);

            todoViews.Add(view);
            view.Show();
            view.TopMost = false;

            // in case of creating a new todo: instantiate a new todo, otherwise the context menu async to the datagrid is not working
            if (todo == null)
                todo = new Todo(InfoItem.CreateId(), createNew, ApplicationSession.ActingUser);

            // inherit privacy setting from config, is only for new todos
            if (createNew)
                todo.IsPrivate = ConfigLocal.newAppoAndTodoIsPrivate;

            view.DisplayTodo(calendarUser.ItemId, todo.ItemId, todo, true);

            return view;

        }

        /// <summary>
        /// Initializes one instance of the AdministratorView, connect it to the Controller and afterwards display the new instance
        /// </summary>
        private AdministratorView InitAdminView()
        {
            //ask for network password if the login password is not the network password
            if (!Utilities.CorrectAdminPassword("", ApplicationSession.NetworkPassword))
            {
                Gartarel.Dialogs.AdminLoginDialog dialog = new Gartarel.Dialogs.AdminLoginDialog();
                // Cancel returns null, and so does a wrong password below. Callers must handle a
                // null view.
                if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                    return null; // pressed cancel

                if (!Utilities.CorrectAdminPassword(dialog.Password, ApplicationSession.NetworkPassword))
                {
                    DevComponents.DotNetBar.MessageBoxEx.Show(Resources.Strings.ERROR_NETWORK_PASSWORD, "Gartarel", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return null;
                }
            }

            // An AdministratorView is created only after the password check above has passed.
            AdministratorView view = new Views.AdministratorView();

            view.adminViewAddUserClicked += new AdministratorView.AdminViewAddUserClickedDelegate(HandleAdminViewAddUser);
            view.adminViewEditUserClicked += new AdministratorView.AdminViewEditUserClickedDelegate(HandleAdminViewEditUser);
            view.adminViewDeleteUserClicked += new AdministratorView.AdminViewDeleteUserClickedDelegate(HandleAdminViewDeleteUser);
            view.adminViewApplyChangesClicked += new AdministratorView.AdminViewApplyChangesClicked(HandleAdminViewApplyChanges);
            view.adminViewChangeAdminPassword += new AdministratorView.AdminViewChangeAdminPassword(HandleAdminViewChangeAdminPassword);
            view.adminViewChangeAdapter += new AdministratorView.AdminViewChangeAdapter(HandleAdminViewChangeAdapter);
            view.FormClosed += new FormClosedEventHandler(HandleAdminViewClosed);

            adminViews.Add(view);
            view.Show();
            return view;
        }

        /// <summary>
        /// Initializes one instance of the ConfigView, connects it to the controller
        /// and finally displays the instance by executing Show on it.
        /// </summary>
        private ConfigView InitConfigView()
        {
            // The main message loop form is given to the constructor and used as the owner in
            // Show, so this view stays above that form and closes with it.
            ConfigView view = new Views.ConfigView(mainMessageLoopForm);

            view.configViewApplyChangesClicked += new ConfigView.ConfigViewApplyChangesClicked(HandleConfigViewApplyChanges);
            view.FormClosed += new FormClosedEventHandler(HandleConfigViewClosed);

            configViews.Add(view);
            view.Show(mainMessageLoopForm);
            return view;
        }

        /// <summary>
        /// Creates a new instance of the CategoryView, connects it to the Controller and finally displays it
        /// </summary>
        private CategoryView InitCategoryView(CategoryView.CategoryTypes type)
        {
            CategoryView view = new Views.CategoryView(type);

            view.FormClosed += new FormClosedEventHandler(HandleCategoryViewFormClosed);

            view.categoryViewAddCategoryDelegate += new CategoryView.CategoryViewAddCategoryDelegate(HandleCategoryViewAddCategory);
            view.categoryViewEditCategoryDelegate += new CategoryView.CategoryViewEditCategoryDelegate(HandleCategoryViewEditCategory);
            view.categoryViewDeleteCategoryDelegate += new CategoryView.CategoryViewDeleteCategoryDelegate(HandleCategoryViewDeleteCategory);
            view.categoryViewMoveCategoryDelegate += new CategoryView.CategoryViewMoveCategoryDelegate(HandleCategoryViewMoveCategory);

            categoryViews.Add(view);
            view.Show();

            return view;
        }

        /// <summary>
        /// Creates a new instance of the SearchView, connect it to the controller and finally displays it
        /// </summary>
        /// <returns></returns>
        private SearchView InitSearchView()
        {
            SearchView view = new Views.SearchView();

            view.showItemClicked += new SearchView.ShowItemClickedDelegate(HandleSearchViewShowItem);
            view.FormClosed += new FormClosedEventHandler(HandleSearchViewClosed);

            searchViews.Add(view);
            // With mainMessageLoopForm as owner, the search view stays above that form and is
            // closed together with it.
            view.Show(mainMessageLoopForm);
            return view;
        }

        /// <summary>
        /// Creates a new instance of the journal view, connects it to the controller and finally displays it
        /// </summary>
        /// <returns></returns>
        private JournalView InitJournalView(Contact contact)
        {
            JournalView view = new Views.JournalView();

            view.FormClosed += new FormClosedEventHandler(HandleJournalFormClosed);
            view.AppointmentDoubleClicked += new EventHandler(HandleJournalAppointmentDoubleClicked);

            // The contact is set before Show, so the view already has it when its Load event runs.
            view.Contact = contact;

            journalViews.Add(view);
            view.Show(mainMessageLoopForm);
            return view;
        }

        /// <summary>
        /// React to double clicks on the listview-items in the journal dialog
        /// </summary>
        private void HandleJournalAppointmentDoubleClicked(object sender, EventArgs e)
        {
            JournalView view = sender as JournalView;

            // A sender that is not a JournalView, or an empty selection, does nothing.
            if (view == null || view.SelectedAppointments == null || view.SelectedAppointments.Count == 0)
                return;

            foreach (Appointment app in view.SelectedAppointments)
            {
                // Each selected appointment opens its own edit dialog, keyed by the id of its
                // original occurrence, so a repeated appointment is always edited through its
                // series.
                DisplayEditAppointment(app.OriginalOccurrenceId);
            }
        }

        /// <summary>
        /// React to a closing journal form
        /// </summary>
        private void HandleJournalFormClosed(object sender, FormClosedEventArgs e)
        {
            // If the sender is not a JournalView, the cast yields null, and List.Remove then
            // simply removes nothing.
            journalViews.Remove(sender as JournalView);
        }

        /// <summary>
        /// Creates a new instance of the contactview, connects it to the controller and finally displays it
        /// </summary>
        /// <returns></returns>
        private ContactViewNG InitContactView(ContactViewNG.ContactViewModes viewMode)
        {
            // The view mode is fixed when the view is created and cannot be changed by this
            // controller afterwards.
            ContactViewNG view = new Views.ContactViewNG(viewMode);

            view.FormClosed += new FormClosedEventHandler(HandleContactViewClosed);
            view.applyChanges += new ContactViewNG.ContactViewDelegate(HandleContactViewApplyChanges);
            view.ButtonBirthdayClicked += new ContactViewNG.ContactViewDelegate(HandleContactViewButtonBirthday);
            view.EditCustomFieldsClicked += new EventHandler(HandleContactViewEditCustomsClicked);

            contactViews.Add(view);
            view.Show(mainMessageLoopForm);
            return view;
        }
        #endregion
    }// public class Controller
}// namespace Gartarel
