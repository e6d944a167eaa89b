/*
 * Routes the main window's and tray icon's UI events to the shared Model singleton, the views and
 * the network. Mouse handlers on calendar, task and user panels first check the acting user's read
 * or write rights and any private protection, then open editors or context menus. Drag and resize
 * handlers turn pointer positions into time offsets, apply them through the model, and pass the
 * returned content to UpdateNetwork. A single toolbar handler dispatches on the clicked item's
 * Name string to view changes, editors, printing, clipboard, import and export, licensing and
 * exit.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices.ActiveDirectory;
using System.Windows.Forms;
using System.Security.Cryptography;

using DevComponents.DotNetBar;
using STIKeyBoard;

using EvbeBex;
using EvbeBex.ModelClasses;

using Gartarel.Views;
using Gartarel.CalendarComponents;
using Gartarel.Printing;
using Gartarel.Dialogs;
using Gartarel.UserControls;
using Gartarel.Configuration;
using Gartarel.ImportExport;
using Gartarel.Search;
using Gartarel.Resources;

namespace Gartarel
{
    /// <summary>
    /// Controller class
    /// </summary>
    public partial class Controller
    {
        /// <summary>
        /// Dispatches on the menu item's Name, so a renamed designer item silently stops matching
        /// any case and the click does nothing.
        /// </summary>
        private void HandleTrayIconMenuClicked(object sender, EventArgs e)
        {
            // The hard cast throws InvalidCastException if this handler is ever wired to something
            // other than a ToolStripMenuItem.
            ToolStripMenuItem item = (ToolStripMenuItem)sender;

            switch (item.Name)
            {
                // Toggles between the main view and the quick view; if neither is visible, neither
                // branch runs and nothing happens.
                case "switchToMainviewToolStripMenuItem":
                    if (mainView.Visible)
                        SwitchToQuickView();
                    else if (quickView.Visible)
                        SwitchToMainView();

                    break;

                case "minimizeToTrayToolStripMenuItem":
                    ToggleCurrentViewVisibility();

                    break;

                // Without a separate message loop form, the application's own shutdown runs before
                // the WinForms message loop is ended; otherwise closing that form is the exit
                // path.
                case "trayQuitToolStripMenuItem":
                    if (mainMessageLoopForm == null)
                    {
                        ApplicationExit();
                        Application.Exit();
                    }
                    else
                    {
                        mainMessageLoopForm.Close();
                    }

                    break;

                case "toolStripMenuItemLogin":
                    ClientStartup();

                    break;

                case "toolStripMenuItemQuitServer":
                    // Button2 makes No the default, so pressing Enter on the warning keeps the
                    // server running.
                    DialogResult result = MessageBoxEx.Show(Strings.MSG_WARN_CLOSING_SERVER, "Gartarel", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                    if (result == DialogResult.Yes)
                    {
                        ApplicationExit();
                        Application.Exit();
                    }

                    break;
            }
        }

        /// <summary>
        /// Restores the main view's saved layout and state; any exception is logged, and the
        /// remaining steps after the failing one are skipped.
        /// </summary>
        private void HandleMainViewLoad(object sender, EventArgs e)
        {
            try
            {
                // The layout is loaded per user from the Layout folder under dataBasedir, keyed by
                // the acting user's ItemId, so ActingUser must already be set when the view loads.
                mainView.LoadLayout(dataBasedir + "\\Layout", ApplicationSession.ActingUser.ItemId);

                mainView.TopMost = false;

                // Splitter position and collapsed state come from the model's saved MainViewState
                // rather than from the layout file.
                mainView.LeftSplitterDistance = Model.Instance.MainViewState.leftSplitterDistance;
                mainView.SharedCalendarsCollapsed = Model.Instance.MainViewState.sharedCalendarsCollapsed;

                mainView.DatePickerVisibleStart = DateTime.Now;

                mainView.AdaptAllTodoMapsToConfig();

                // The filter view is reopened only if the saved state says it was open.
                if (Model.Instance.MainViewState.filterViewOpen)
                    InitFilterView();

                mainView.UpdateView();
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
            }
        }

        /// <summary>
        /// Applies a time range chosen in the view to the model, then brings the appointment map to
        /// the front so appointments are shown for the new range.
        /// </summary>
        private void HandleTimeRangeChanged(DateTime newStart, DateTime newEnd)
        {
            Model.Instance.ChangeMainViewTimeRange(newStart, newEnd, true);
            mainView.BringAppointmentMapToFront(false);
        }

        /// <summary>
        /// The picker's new first and last months are written to the model before InitAppoCount is
        /// called on it.
        /// </summary>
        private void HandleVisibleMonthsChanged(DateTime first, DateTime last)
        {
            Model.Instance.datePickerStart = first;
            Model.Instance.datePickerEnd = last;
            Model.Instance.InitAppoCount();
        }

        /// <summary>
        /// Adds or removes a user's panels in the large view as their list item is checked; while
        /// mainView.handleUserListBoxEvents is false the event is ignored entirely.
        /// </summary>
        private void HandleUserChecked(object sender, ItemCheckedEventArgs e)
        {
            try
            {
                if (mainView.handleUserListBoxEvents)
                {
                    // Each list item's Tag must hold a User; any other type throws here and is
                    // only logged.
                    User user = (User)e.Item.Tag;
                    if (e.Item.Checked)
                        Model.Instance.AddLargeViewUserPanels(user, false);
                    else
                        Model.Instance.RemoveLargeViewUserPanels(user, false, ApplicationSession.ActingUser);

                    mainView.UpdateUserPanels();
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
            }
        }

        /// <summary>
        /// Only a CheckBoxItem sender changes the overlay setting; any other sender is ignored.
        /// </summary>
        private void HandleOverlayChecked(object sender, EventArgs e)
        {
            try
            {
                CheckBoxItem cb = sender as CheckBoxItem;
                if (cb != null)
                {
                    Model.Instance.MainViewState.overlayCalendars = cb.Checked;
                    mainView.UpdateView();
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
            }
        }

        /// <summary>
        /// A right click opens the user context menu for just the clicked user; other buttons only
        /// reset the active control.
        /// </summary>
        private void HandleUserListClicked(User hotUser, MouseButtons button)
        {
            try
            {
                if (button == MouseButtons.Right)
                {
                    List<User> users = new List<User>(1);
                    users.Add(hotUser);

                    mainView.ShowUserContextMenu(users);
                }

                // activate another control in order to deactivate TodoListView
                if (mainView != null)
                    mainView.ActiveControl = null;
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
            }
        }

        /// <summary>
        /// Opens the task editor for the first task in the list, and only if the acting user may
        /// read the calendar.
        /// </summary>
        private void HandleTodoDoubleClicked(User calendarUser, List<Todo> todos)
        {
            // check read authorization
            if (!calendarUser.MayUserRead(ApplicationSession.ActingUser))
                return;

            // check protect (only show the task in its own calendar)
            bool foundPrivate = false;
            // One private-protected task in the list blocks the whole action, even if the others
            // are visible.
            foreach (Todo todo in todos)
            {
                if (todo.PrivateProtected(ApplicationSession.ActingUser, Model.Instance))
                {
                    foundPrivate = true;
                    break;
                }
            }
            if (foundPrivate)
                return;

            // An empty list passes both checks but opens nothing.
            if (todos.Count > 0)
                InitTodoView(calendarUser, todos[0], false);
        }

        /// <summary>
        /// Applies the same read and privacy checks as a double click, then shows the task context
        /// menu on a right click.
        /// </summary>
        private void HandleTodoClicked(User calendarUser, List<Todo> todos, MouseButtons button)
        {
            // check read authorization
            if (!calendarUser.MayUserRead(ApplicationSession.ActingUser))
                return;

            // check protect (only show the task in its own calendar)
            bool foundPrivate = false;
            foreach (Todo todo in todos)
            {
                if (todo.PrivateProtected(ApplicationSession.ActingUser, Model.Instance))
                {
                    foundPrivate = true;
                    break;
                }
            }
            if (foundPrivate)
                return;

            if (button == MouseButtons.Right)
            {
                List<User> list = new List<User>(1);
                list.Add(calendarUser);

                mainView.ShowTodoContextMenu(list, todos);
            }
        }

        /// <summary>
        /// Opens the editor by OriginalOccurrenceId, so for a recurring appointment this id, not
        /// the clicked instance, identifies what is edited.
        /// </summary>
        private void HandleAppointmentDoubleClicked(User calendarUser, Appointment appo)
        {
            DisplayEditAppointment(appo.OriginalOccurrenceId);
        }

        /// <summary>
        /// Requires write access to the calendar and no private protection before a right click
        /// shows the appointment context menu.
        /// </summary>
        private void HandleAppointmentClicked(User calendarUser, Appointment appo, MouseButtons button)
        {
            // check write authorization
            if (!calendarUser.MayUserWrite(ApplicationSession.ActingUser))
                return;

            // check protect (only show the appointment in its own calendar)
            if (appo.PrivateProtected(ApplicationSession.ActingUser, Model.Instance))
                return;

            if (button == MouseButtons.Right)
            {
                // The menu receives the appointment looked up in calendarUser by its original
                // occurrence id, not the clicked instance itself.
                Appointment app = calendarUser.GetAppointmentForId(appo.OriginalOccurrenceId, false);

                // The user list for the menu holds the acting user, not the calendar owner whose
                // panel was clicked.
                List<User> list = new List<User>(1);
                list.Add(ApplicationSession.ActingUser);

                mainView.ShowAppointmentContextMenu(list, app);
            }
        }

        /// <summary>
        /// Moves an appointment to the drop point by shifting it by the difference between the drop
        /// time and its current start.
        /// </summary>
        private void HandleAppointmentDropped(User calendarUser, Appointment appo, CalendarArea area, DateTime hitTime)
        {
            try
            {
                // An appointment starting at 09:00 and dropped at 11:15 gets an offset of +2:15,
                // which ChangeLocalAppointment applies; its all-day flag is passed through
                // unchanged.
                TimeSpan changeOffset = hitTime - appo.Start;
                ModelContent networkContent = Model.Instance.ChangeLocalAppointment(appo, changeOffset, appo.IsAllDayEvent);

                UpdateNetwork(networkContent);
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
            }
        }

        /// <summary>
        /// Only one edge is changed per call: a moved start takes priority, and the end is checked
        /// only when the start is unchanged.
        /// </summary>
        private void HandleAppointmentResized(User calendarUser, Appointment appo, DateTime newStart, DateTime newEnd)
        {
            try
            {
                if (appo.Start != newStart)
                {
                    // With the start moved from 10:00 to 09:30, the offset is -0:30 and the flags
                    // limit it to the start.
                    TimeSpan changeOffset = newStart - appo.Start;
                    ModelContent networkContent = Model.Instance.ChangeLocalAppointment(appo, changeOffset, true, false);

                    UpdateNetwork(networkContent);
                }
                else if (appo.End != newEnd)
                {
                    // With the end moved from 11:00 to 12:00, the offset is +1:00 and the flags
                    // limit it to the end.
                    TimeSpan changeOffset = newEnd - appo.End;
                    ModelContent networkContent = Model.Instance.ChangeLocalAppointment(appo, changeOffset, false, true);

                    UpdateNetwork(networkContent);
                }
                else
                {
                    // When neither edge moved, nothing is sent to the network and the model is
                    // only signalled as changed.
                    Model.Instance.ModelChanged();
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
            }
        }

        /// <summary>
        /// Creates a new appointment at the clicked time for the shown calendar users, provided the
        /// acting user may write to them as checked by the model.
        /// </summary>
        private void HandleDayPanelDoubleClicked(List<User> calendarUsers, DateTime hitTime)
        {
            bool mayWrite = Model.Instance.MayUserWrite(ApplicationSession.ActingUser, calendarUsers);

            // check write authorization
            if (!mayWrite)
                return;
            
            Appointment appo = CreateNewAppointment(hitTime);
            DisplayNewAppointment(calendarUsers, appo);
        }

        /// <summary>
        /// A right click on an empty time slot opens the calendar context menu at that time, but
        /// only with write access to the users shown.
        /// </summary>
        private void HandleDayPanelClicked(List<User> calendarUsers, MouseButtons button, DateTime hitTime)
        {
            bool mayWrite = Model.Instance.MayUserWrite(ApplicationSession.ActingUser, calendarUsers);

            // check write authorization
            if (!mayWrite)
                return;

            if (button == MouseButtons.Right)
                mainView.ShowCalendarContextMenu(calendarUsers, hitTime);
        }

        /// <summary>
        /// Mirrors HandleDayPanelClicked for the all-day strip, with the same write check and
        /// context menu.
        /// </summary>
        private void HandleAllDayAreaClicked(List<User> calendarUsers, MouseButtons button, DateTime hitTime)
        {
            bool mayWrite = Model.Instance.MayUserWrite(ApplicationSession.ActingUser, calendarUsers);

            // check write authorization
            if (!mayWrite)
                return;

            if (button == MouseButtons.Right)
                mainView.ShowCalendarContextMenu(calendarUsers, hitTime);
        }

        /// <summary>
        /// Like the day panel double click, except the new appointment is flagged all-day before
        /// the editor opens.
        /// </summary>
        private void HandleAllDayAreaDoubleClicked(List<User> calendarUsers, DateTime hitTime)
        {
            bool mayWrite = Model.Instance.MayUserWrite(ApplicationSession.ActingUser, calendarUsers);

            // check write authorization
            if (!mayWrite)
                return;

            Appointment appo = CreateNewAppointment(hitTime);
            appo.IsAllDayEvent = true;

            DisplayNewAppointment(calendarUsers, appo);
        }

        /// <summary>
        /// Handles every toolbar and menu button by its Name; the set of case labels is the
        /// contract with the designer-created button names.
        /// </summary>
        private void HandleToolbarButtonClicked(object sender, EventArgs e)
        {
            BaseItem button = (BaseItem)sender;

            // handle generic custom files
            if (button.Name.StartsWith("CUSTOM_IMPORT"))
            {
                // Button names that start with the 13-character CUSTOM_IMPORT prefix pass the rest
                // of the name as the import's identifier; no switch case begins with that prefix,
                // so the switch below does nothing for them.
                HandleImportFromGenericCsv(button.Name.Substring(13));
            }

            switch (button.Name)
            {
                case "buttonItemToday":
                    // Today spans from midnight to 23:59:59, one second before the next midnight.
                    Model.Instance.ChangeMainViewTimeRange(DateTime.Now.Date, DateTime.Now.Date.AddDays(1).AddSeconds(-1), true);
                    mainView.BringAppointmentMapToFront(false);
                    break;

                case "buttonItemWorkingWeek":
                {
                    // Starting from tomorrow and stepping back to a Monday gives this week's
                    // Monday on Monday to Saturday, but next week's Monday on a Sunday.
                    DateTime first = DateTime.Now.Date.AddDays(1);
                    while (first.DayOfWeek != DayOfWeek.Monday)
                        first = first.AddDays(-1);

                    // The range ends on the Friday at midnight, four days after the Monday.
                    DateTime last = first.AddDays(4);

                    Model.Instance.ChangeMainViewTimeRange(first, last, true);
                    mainView.BringAppointmentMapToFront(false);
                    break;
                }

                case "buttonItemThisWeek":
                {
                    DateTime first = Utilities.GetWeekStartBeforeDate(DateTime.Now.Date);
                    DateTime last = first.AddDays(6);

                    Model.Instance.ChangeMainViewTimeRange(first, last, true);
                    mainView.BringAppointmentMapToFront(false);
                    break;
                }

                case "buttonItemOneMonth":
                {
                    DateTime first = Utilities.GetMondayBeforeDate(DateTime.Now);
                    // Twenty-seven days after the Monday is a Sunday, so the range covers exactly
                    // four full weeks.
                    DateTime last = first.AddDays((4 * 7) - 1);

                    Model.Instance.ChangeMainViewTimeRange(first, last, true);
                    mainView.BringAppointmentMapToFront(false);
                    break;
                }

                case "buttonItemApptNew":
                    // A new appointment from the toolbar is started for the acting user alone and
                    // with no template appointment.
                    List<User> users = new List<User>();
                    users.Add(ApplicationSession.ActingUser);

                    DisplayNewAppointment(users, null);

                    break;

                case "buttonItemApptEdit":
                    // Each selected appointment gets its own editor, keyed by its original
                    // occurrence id.
                    foreach (Appointment ap in mainView.SelectedAppointments)
                    {
                        DisplayEditAppointment(ap.OriginalOccurrenceId);
                    }

                    break;

                case "buttonItemApptDelete":
                    foreach (Appointment ap in mainView.SelectedAppointments)
                    {
                        // The list of users currently displayed is copied from the model's
                        // dictionary values and handed to the delete dialog for each selected
                        // appointment.
                        List<User> visibleUsers = new List<User>(Model.Instance.MainViewDisplayedUsers.Count);
                        foreach (User user in Model.Instance.MainViewDisplayedUsers.Values)
                            visibleUsers.Add(user);

                        DisplayDeleteAppointment(visibleUsers, ap);
                    }

                    break;

                case "buttonItemPageSetup":
                    InitPageSetup();
                    break;

                case "buttonItemAppoSearch":
                    InitSearchView();
                    break;

                case "buttonItemAppoPreview":
                    HandlePrintPreview();
                    break;

                case "buttonItemAppoPrint":
                    HandlePrint();
                    break;

                case "buttonItemAppoCopy":
                    HandleGlobalCopy();
                    break;

                case "buttonItemAppoPaste":
                    HandleGlobalPaste();
                    break;

                case "buttonItemAppoCut":
                    HandleGlobalCut();
                    break;

                case "buttonItemTasksNew":
                    InitTodoView(ApplicationSession.ActingUser, null, true);
                    break;

                case "buttonItemTasksEdit":
                    foreach (Todo todo in mainView.SelectedTodos)
                    {
                        InitTodoView(ApplicationSession.ActingUser, todo, false);
                    }
                    break;

                case "buttonItemTasksMarkDone":
                    foreach (Todo todo in mainView.SelectedTodos)
                    {
                        // Each selected task is marked done in the model and sent to the network
                        // individually, one update per task.
                        ModelContent networkContent = Model.Instance.MarkAsDoneLocalTodo(todo);
                        UpdateNetwork(networkContent); 
                    }
                    break;

                case "buttonItemTasksDelete":
                    // The displayed-users list is built once and shared by the delete dialogs of
                    // all selected tasks.
                    List<User> visibleUserList = new List<User>(Model.Instance.MainViewDisplayedUsers.Count);
                    foreach (User user in Model.Instance.MainViewDisplayedUsers.Values)
                        visibleUserList.Add(user);

                    foreach (Todo todo in mainView.SelectedTodos)
                    {
                        DisplayDeleteTodo(visibleUserList, todo);
                    }
                    break;

                case "buttonItemTasksSharedCalendars":
                    break;

                case "buttonItemTasksSearch":
                    InitSearchView();
                    break;

                case "buttonItemTasksPageSetup":
                    InitPageSetup();
                    break;

                case "buttonItemTasksPreview":
                    HandlePrintPreview();
                    break;

                case "buttonItemTasksPrint":
                    HandlePrint();
                    break;


                case "buttonItemTasksCopy":
                    HandleGlobalCopy();
                    break;

                case "buttonItemTasksPaste":
                    HandleGlobalPaste();
                    break;

                case "buttonItemTasksCut":
                    HandleGlobalCut();
                    break;

                case "toolStripButtonContactAdd":
                    InitContactView(ContactViewNG.ContactViewModes.NewContact);
                    break;

                case "buttonItemContactMailMerge":
                    InitMailMergeView();
                    break;

                case "buttonItemContactMailMergeEdit":
                    InitMailMergeView();
                    break;

                case "buttonItemMailMergeFilter":
                    InitContactFilterView();
                    break;

                case "buttonItemContactJournal":
                    // The journal opens only for the first selected contact; with nothing
                    // selected, nothing happens.
                    if (mainView.SelectedContacts != null && mainView.SelectedContacts.Count > 0)
                        InitJournalView(mainView.SelectedContacts[0]);

                    break;

                case "buttonItemContactSearch":
                    InitSearchView();
                    break;

                case "buttonItemContactAll":
                    // These two buttons only switch whether the view shows all shared contacts or
                    // just the acting user's own.
                    mainView.ShowAllSharedContacts = true;

                    break;

                case "buttonItemContactMine":
                    mainView.ShowAllSharedContacts = false;

                    break;

                case "buttonItemContactPageSetup":
                    InitPageSetup();
                    break;

                case "buttonItemContactPreview":
                    HandlePrintPreview();
                    break;

                case "buttonItemContactPrint":
                    HandlePrint();
                    break;

                case "buttonItemContactPaste":
                    HandleGlobalPaste();
                    break;

                case "buttonItemContactCut":
                    HandleGlobalCut();
                    break;

                case "buttonItemContactCopy":
                    HandleGlobalCopy();
                    break;

                case "buttonItemChat":
                    InitChatView();
                    break;

                case "buttonItemQuickView":
                    SwitchToQuickView();
                    break;

                case "buttonItemSkype":
                    // The wrapper is created lazily on first use; if creation leaves it null, the
                    // manager simply isn't opened.
                    mainView.Refresh();
                    if (skypeWrapper == null)
                        InitSkypeWrapper();
                    if (skypeWrapper != null)
                        skypeWrapper.OpenManager();
                    break;

                case "buttonItemCategoriesA":
                    InitCategoryView(CategoryView.CategoryTypes.AppointmentCategory);
                    break;

                case "buttonItemCategoriesC":
                    InitCategoryView(CategoryView.CategoryTypes.ContactCategory);
                    break;

                case "buttonItemLocalOptions":
                    InitConfigView();
                    break;

                case "buttonItemOptionsAdmin":
                    InitAdminView();
                    break;

                case "buttonItemEditUser":
                    DisplayEditUser(ApplicationSession.ActingUser, false);
                    break;

                case "buttonItemArchiveWrite":
                    DisplayArchiving();
                    break;

                case "buttonItemArchiveLoad":
                    // Archive data is read from the archive folder under dataBasedir and
                    // integrated using the session's network password.
                    Model.Instance.IntegrateArchiveData(dataBasedir + "\\archive", ApplicationSession.NetworkPassword);
                    break;

                case "buttonItemLiveHelp":
                    LiveHelpView liveHelp = new LiveHelpView();
                    liveHelp.Show();

                    break;

                case "buttonItemSystemReport":
                    mainView.Refresh();
                    // The wait cursor covers only the creation and non-modal Show of the report
                    // dialog, and is reset as soon as Show returns.
                    mainView.Cursor = Cursors.WaitCursor;

                    SysReportDialog sysReportDialog = new SysReportDialog();
                    sysReportDialog.Show();
                    
                    mainView.Cursor = Cursors.Default;
                    break;

                case "buttonItemAbout":
                    AboutDialog aboutDialog = new AboutDialog();
                    aboutDialog.ShowDialog();
                    break;

                case "buttonItemHelp":
                    // A culture name beginning with "de" selects the German help file; every other
                    // culture gets the other file, both looked up in the startup folder.
                    if (ConfigLocal.CurrentCulture.ToString().StartsWith("de"))
                        Help.ShowHelp(currentView, Application.StartupPath + "\\GartarelHilfe.chm", HelpNavigator.TableOfContents);
                    else
                        Help.ShowHelp(currentView, Application.StartupPath + "\\GartarelHelp.chm", HelpNavigator.TableOfContents);
                    break;

                case "buttonItemMenuImportGartarel":
                    HandleImportFromGartarelV1();

                    break;

                case "buttonItemMenuImportOutlook":
                    HandleImportFromOutlook();

                    break;

                case "buttonItemMenuImportSugar":
                    HandleImportFromSugar();

                    break;

                case "buttonItemMenuImportiCal":
                    HandleImportFromiCalendar();

                    break;

                case "buttonItemMenuImportVcf":
                    HandleImportFromVCF();
                    break;

                case "buttonItemMenuImportNewCustom":
                    HandleImportFromNewGenericCsv();

                    break;

                case "buttonItemMenuExportCsv":
                    HandleExportGartarelCSV();

                    break;

                case "buttonItemMenuExportXml":
                    HandleExportGartarelXml();

                    break;

                case "buttonItemMenuExportOutlook":
                    HandleExportOutlook();

                    break;

                case "buttonItemWebsite":
                    System.Diagnostics.Process.Start("http://www.vendor.example");

                    break;

                case "buttonItemLicense":
                    // After an OK, the entered code is saved, registry values are read back and
                    // registration is run, in that order, so productVariant reflects the new key.
                    EnterRegCodeDialog dialog = new EnterRegCodeDialog();
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        ProductInfo.SaveRegKey(dialog.EnteredCode);

                        ProductInfo.GetValuesFromRegistry();
                        ProductInfo.RegisterGartarel();

                        // A key that leaves the product in the PraktikerReadonly variant is
                        // reported as an invalid registration; any other variant asks for a
                        // restart.
                        if (ProductInfo.productVariant == ProductInfo.Variant.PraktikerReadonly)
                        {
                            MessageBoxEx.Show(Strings.ERROR_INVALID_REGISTRATION, "Gartarel", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        else
                        {
                            MessageBoxEx.Show(Strings.NEED_RESTART);
                        }
                    }

                    break;

                case "buttonItemMenuExit":
                    // Same exit path as the tray menu's quit item.
                    if (mainMessageLoopForm == null)
                    {
                        ApplicationExit();
                        Application.Exit();
                    }
                    else
                    {
                        mainMessageLoopForm.Close();
                    }

                    break;
            }
        }
    }
}
