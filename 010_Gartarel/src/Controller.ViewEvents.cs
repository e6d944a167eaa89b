using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Timers;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using EvbeBex;
using EvbeBex.AppInterop;
using EvbeBex.ModelClasses;
using EvbeBex.sessionSettings;
using Gartarel.Components;
using Gartarel.Configuration;
using Gartarel.Forms;
using Gartarel.Network;
using Gartarel.Views;
using Gartarel.Dialogs;
using Gartarel.Printing;
using Gartarel.Utilities;
using System.Runtime.InteropServices;
using Gartarel.Resources;

namespace Gartarel
{
	public partial class Controller
	{
		#region MainView eventhandlers
		/// <summary>
		/// Enables cut/copy/paste when any focused dock (calendar, tasks or contacts) has pastable
		/// content. The three checks are independent, so one match is enough to set the state to
		/// true.
		/// </summary>
		private void HandleMainViewEditMenuOpen(object sender, EventArgs e)
		{
			bool state = false;

			if (mainView.DockCalendarFocused && mainView.AppointmentsPastable)
			{
				state = true;
			}
			if (mainView.DockTasksFocused && mainView.TodosPastable)
			{
				state = true;
			}
			if (mainView.DockContactsFocused && mainView.ContactsPastable)
			{
				state = true;
			}
			mainView.SetCutCopyPasteMenuStates(state);
		}

		/// <summary>
		/// Only the date picker and calendar areas react to the wheel; any other area falls through
		/// the switch and does nothing.
		/// </summary>
		private void HandleMainViewMouseWheel(MainView.MainViewAreas area, int delta)
		{
			try
			{
				switch (area)
				{
					case MainView.MainViewAreas.DatePicker:
						mainView.ScrollDatePicker(delta);
						break;
					case MainView.MainViewAreas.Calendar:
						mainView.ScrollCalendars(delta);
						break;
				}
			}
			catch (Exception ex)
			{
				EvbeBex.Debug.WriteLogLine(ex);
			}
		}
		
		/// <summary>
		/// Shifts the visible range back by a week when it spans more than 7 days, otherwise by one
		/// day. A 14-day range moves by 7 days; a span of exactly 7.0 days is not greater than 7
		/// and moves by 1 day.
		/// </summary>
		private void HandleCalendarMoveLeft(List<User> calendarUsers, DateTime nullTime)
		{
			try
			{
				if ((Model.Instance.MainViewEnd - Model.Instance.MainViewStart).TotalDays > 7.0)
				{
					Model.Instance.ChangeMainViewTimeRange(Model.Instance.MainViewStart.AddDays(-7.0), Model.Instance.MainViewEnd.AddDays(-7.0), true);
				}
				else
				{
					Model.Instance.ChangeMainViewTimeRange(Model.Instance.MainViewStart.AddDays(-1.0), Model.Instance.MainViewEnd.AddDays(-1.0), true);
				}
			}
			catch (Exception ex)
			{
				EvbeBex.Debug.WriteLogLine(ex);
			}
		}

		/// <summary>
		/// Mirror of HandleCalendarMoveLeft: forward by 7 days for spans over 7 days, otherwise by
		/// 1 day.
		/// </summary>
		private void HandleCalendarMoveRight(List<User> calendarUsers, DateTime nullTime)
		{
			try
			{
				if ((Model.Instance.MainViewEnd - Model.Instance.MainViewStart).TotalDays > 7.0)
				{
				    Model.Instance.ChangeMainViewTimeRange(Model.Instance.MainViewStart.AddDays(7.0), Model.Instance.MainViewEnd.AddDays(7.0), true);
				}
				else
				{
					Model.Instance.ChangeMainViewTimeRange(Model.Instance.MainViewStart.AddDays(1.0), Model.Instance.MainViewEnd.AddDays(1.0), true);
				}
			}
			catch (Exception ex)
			{
				EvbeBex.Debug.WriteLogLine(ex);
			}
		}

		/// <summary>
		/// The ribbon's enabled commands depend on the current selection, so it is refreshed on
		/// every change.
		/// </summary>
		private void HandleAppointmentSelectionChanged(object sender, EventArgs e)
		{
			mainView.UpdateRibbon();
		}

		private void HandleTodoSelectionChanged(object sender, EventArgs e)
		{
			mainView.UpdateRibbon();
		}
		#endregion

		#region application state logic

		/// <summary>
		/// Saves all persistent state in a fixed order. The tray icon is hidden and LAN locks are
		/// dumped before the model data is written with the network password. The view state and
		/// layout are saved only while mainView is visible. They sit inside their own try, so a
		/// failure there is logged and the config and session files are still written.
		/// </summary>
		private void ApplicationExit()
		{
			// Hiding the notify icon here stops it lingering in the tray after the process ends.
			if ((trayIcon != null) && (trayIcon.NotifyIcon != null))
			{
				trayIcon.NotifyIcon.Visible = false;
			}
			if (lanClient != null)
			{
				lanClient.DumpLocks();
			}
            EvbeBex.ModelClasses.Model.Instance.SaveData(dataBasedir + "\\userdata", dataBasedir + "\\categoriesa", dataBasedir + "\\categoriesc", dataBasedir + "\\customContactFields", true, ApplicationSession.NetworkPassword);
			try
			{
                // On the quick-view closing path mainView is already hidden before this runs, so
                // the main view state and layout are skipped there.
                if (mainView != null && mainView.Visible)
				{
                    MainViewStates mainViewStates = mainView.UpdateMainViewStateValues();
                    Model.Instance.MainViewState = mainViewStates;
                    Model.Instance.SaveMainViewStates(dataBasedir);
                    mainView.SaveLayout(dataBasedir + "\\Layout", ApplicationSession.ActingUser.ItemId);
				}
			}
			catch (Exception e)	{ EvbeBex.Debug.WriteLogLine(e); }
            // The local and global configuration and the session file are written last, outside
            // the try, on every exit path.
            ConfigLocal.WriteConfiguration(dataBasedir + "\\config_Local");
            ConfigGlobal.WriteConfiguration(dataBasedir + "\\config_Global");
            ApplicationSession.WriteSessionFile(dataBasedir + "\\session");
		}

		/// <summary>
		/// Application.Exit raises FormClosing again with ApplicationExitCall. Returning early for
		/// that reason keeps the prompt and the save from running twice.
		/// </summary>
		private void HandleMainViewClosing(object sender, FormClosingEventArgs e)
		{
			if (e.CloseReason == CloseReason.ApplicationExitCall)
			{
				return;
			}

			// No separate message loop form means closing the main view ends the application:
			// confirm if needed, save, hide, then exit.
			if (mainMessageLoopForm == null)
			{
                // A machine acting as static LAN server asks before closing. Button2 (No) is the
                // default, so pressing Enter keeps the application running.
                if (ConfigGlobal.LanServerSetting == ConfigurationGlobal.LanServerSettings.StaticServer)
                {
                    DialogResult res = MessageBoxEx.Show(Strings.MSG_WARN_CLOSING_SERVER,
                                                         "Gartarel",
                                                         MessageBoxButtons.YesNo,
                                                         MessageBoxIcon.Warning,
                                                         MessageBoxDefaultButton.Button2);

                    if (res == DialogResult.No)
                    {
                        e.Cancel = true;
                        return;
                    }
                }
				// ApplicationExit runs while mainView is still visible, which lets it save the
				// layout and view state before the window is hidden.
				ApplicationExit();
				mainView.Visible = false;
				Application.Exit();
			}
			else
			{
				// The mainView is not the main message loop form. In this case
				// the main message loop form will be closed and the mainView
				// will not be closed but hidden.
				
				if (mainMessageLoopForm != mainView)
				{
					// At this point mainMessageLoopForm is a different Form 
					// (QuickView in this case). It is safe to close it and
					// to cancel closing the mainView.
					
					mainMessageLoopForm.Close();
					// Cancelling keeps mainView alive, because closing the loop form already
					// triggers the real shutdown path.
					e.Cancel = true;
				}
				else
				{
					// mainView must not be closed. It will be hidden first.
                    if (ConfigGlobal.LanServerSetting == ConfigurationGlobal.LanServerSettings.StaticServer)
                    {
                        DialogResult res = MessageBoxEx.Show(Strings.MSG_WARN_CLOSING_SERVER,
                                                             "Gartarel",
                                                             MessageBoxButtons.YesNo,
                                                             MessageBoxIcon.Warning, 
                                                             MessageBoxDefaultButton.Button2);

                        if (res == DialogResult.No)
                        {
                            e.Cancel = true;
                            return;
                        }
                    }
					// Saving data.
					ApplicationExit();
					// The close is not cancelled here, so it goes ahead once the data has been
					// saved.
					mainView.Visible = false;
					
					// We are after Form.FormClosing event, so closing the
					// message loop form, because mainView was the message
					// loop form.
				}
			}
		}
		#endregion


		#region QuickView eventhandlers
		/// <summary>
		/// UpdateView fills the quick view list on first load; failures are logged so the Load
		/// event does not throw.
		/// </summary>
		private void HandleQuickViewLoad(object sender, EventArgs e)
		{
			try
			{
				quickView.UpdateView();
			}
			catch (Exception ex)
			{
				EvbeBex.Debug.WriteLogLine(ex);
			}
		}

		/// <summary>
		/// Dispatches on the designer Name of the clicked item. Renaming a menu item leaves its
		/// case silently unmatched.
		/// </summary>
		private void HandleQuickViewMenuItemClicked(object sender, EventArgs e)
		{
			ToolStripMenuItem menuItem = (ToolStripMenuItem) sender;
			
			switch (menuItem.Name)
			{
				case "switchToMainviewToolStripMenuItem":
					SwitchToMainView();
					break;
					
				case "minimizeToTrayToolStripMenuItem":
					ToggleCurrentViewVisibility();
					break;
					
				case "quitToolStripMenuItem":
					// Closing the quick view runs HandleQuickViewClosing, which decides between
					// hiding and full shutdown.
					quickView.Close();
					break;

				case "oneWeekToolStripMenuItem":
					// Each week entry sets the number of days shown (7, 14, 21 or 28) and redraws
					// the view.
					Model.Instance.quickViewShowDays = 7;
					quickView.UpdateView();
					break;

				case "twoWeeksToolStripMenuItem":
					Model.Instance.quickViewShowDays = 14;
					quickView.UpdateView();
					break;

				case "threeWeeksToolStripMenuItem":
					Model.Instance.quickViewShowDays = 21;
					quickView.UpdateView();
					break;

				case "fourWeeksToolStripMenuItem":
					Model.Instance.quickViewShowDays = 28;
					quickView.UpdateView();
					break;

				case "appointmentToolStripMenuItem":
					// A new appointment starts now, with only the acting user as participant.
					List<User> appoUsers = new List<User>();
					appoUsers.Add(Model.Instance.ActingUser);
					Appointment appo = CreateNewAppointment(DateTime.Now);
					DisplayNewAppointment(appoUsers, appo);
					break;

				case "taskToolStripMenuItem":
					InitTodoView(ApplicationSession.ActingUser, null, true);
					break;

			}
		}

		/// <summary>
		/// The item under the cursor is carried in the owning ContextMenuStrip's Tag as a
		/// ContextMenuInfo. The casts assume the menu was built that way and throw otherwise.
		/// </summary>
		private void HandleQuickViewAppoMenuClicked(object sender, EventArgs e)
		{
			ToolStripMenuItem menuItem = (ToolStripMenuItem)sender;
			ContextMenuStrip parent = (ContextMenuStrip) menuItem.Owner;
			MainView.ContextMenuInfo contextMenuInfo = (MainView.ContextMenuInfo)parent.Tag;
			Appointment appo;

			switch (menuItem.Name)
			{
				case "appointmentDelete":
					appo = (Appointment)contextMenuInfo.context;
					DisplayDeleteAppointment(contextMenuInfo.calendarUsers, appo);
					break;
				case "appointmentProperties":
					appo = (Appointment)contextMenuInfo.context;
					// The editor is opened by OriginalOccurrenceId, not by the clicked item's own
					// id.
					DisplayEditAppointment(appo.OriginalOccurrenceId);
					break;
			}
		}

		private void HandleQuickViewTodoMenuClicked(object sender, EventArgs e)
		{
			ToolStripMenuItem menuItem = (ToolStripMenuItem)sender;
			ContextMenuStrip parent = (ContextMenuStrip)menuItem.Owner;
			MainView.ContextMenuInfo contextMenuInfo = (MainView.ContextMenuInfo) parent.Tag;
			Todo todo;
			List<User> todoUsers;
			ModelContent mc;

			switch (menuItem.Name)
			{
				case "deleteToolStripMenuItem":
					todo = (Todo) contextMenuInfo.context;
					todoUsers = new List<User>(1);
					todoUsers.Add(ApplicationSession.ActingUser);
					DisplayDeleteTodo(todoUsers, todo);
					break;
				
				case "todoMarkAsDone":
					try
					{
						todo = (Todo)contextMenuInfo.context;
						mc = Model.Instance.ChangeLocalTodo(todo.ItemId, true,
							todo.Deadline, todo.DoRemind, todo.RemindTime, todo.Priority, todo.CategoryId, todo.Location(ApplicationSession.ActingUser, Model.Instance), todo.IsPrivate,
							todo.Subject(ApplicationSession.ActingUser, Model.Instance), todo.Body(ApplicationSession.ActingUser, Model.Instance), Model.Instance.GetParticipatingUserIds(todo), false, false);
						UpdateNetwork(mc);
					}
					catch (Exception ex)
					{
						EvbeBex.Debug.WriteLogLine(ex);
					}
					break;

				case "todoProperties":
					todo = (Todo) contextMenuInfo.context;
					InitTodoView(ApplicationSession.ActingUser, todo, false);
					break;
			}
		}

		/// <summary>
		/// Shows the appointment context menu only for right clicks on non-protected items. The
		/// menu is given the appointment looked up by OriginalOccurrenceId from the acting user,
		/// not the clicked occurrence itself.
		/// </summary>
		private void HandleQuickViewAppointmentClicked(object sender, MouseEventArgs e)
        {
			if (e.Button != MouseButtons.Right)
            {
                return;
            }
            QuickViewItem qvItem = (QuickViewItem)sender;
            Appointment appo = (Appointment)qvItem.Tag;
            if (appo == null)
            {
				return;
            }
            if (appo.PrivateProtected(ApplicationSession.ActingUser, Model.Instance))
            {
                return;
            }
            Appointment realOriginal = ApplicationSession.ActingUser.GetAppointmentForId(appo.OriginalOccurrenceId, false);
            quickView.ShowAppointmentContextMenu(realOriginal);
        }

		/// <summary>
		/// A double click opens the editor unless the item is private-protected for the acting
		/// user; empty Tags are ignored.
		/// </summary>
		private void HandleQuickViewAppointmentDoubleClicked(object sender, EventArgs e)
        {
            QuickViewItem qvItem = (QuickViewItem)sender;
            Appointment appo = (Appointment)qvItem.Tag;
            if (appo == null)
            {
				return;
            }
            if (appo.PrivateProtected(ApplicationSession.ActingUser, Model.Instance))
            {
                return;
            }
			DisplayEditAppointment(appo.OriginalOccurrenceId);
        }

		/// <summary>
		/// Same guards as the appointment click: right button only, non-null Tag, not
		/// private-protected.
		/// </summary>
		private void HandleQuickViewTodoClicked(object sender, MouseEventArgs e)
        {
			if (e.Button != MouseButtons.Right)
            {
                return;
            }
            QuickViewItem qvItem = (QuickViewItem)sender;
            Todo todo = (Todo)qvItem.Tag;
            if (todo == null)
            {
				return;
            }
            if (todo.PrivateProtected(ApplicationSession.ActingUser, Model.Instance))
            {
                return;
            }
            quickView.ShowTodoContextMenu(todo);
        }

		private void HandleQuickViewTodoDoubleClicked(object sender, EventArgs e)
        {
            QuickViewItem qvItem = (QuickViewItem)sender;
            Todo todo = (Todo)qvItem.Tag;
            if (todo == null)
            {
				return;
            }
            if (todo.PrivateProtected(ApplicationSession.ActingUser, Model.Instance))
            {
                return;
            }
            InitTodoView(ApplicationSession.ActingUser, todo, false);
        }

        private void HandleQuickViewStatusBarDoubleClicked(object sender, EventArgs e)
        {
            SwitchToMainView();
        }

		/// <summary>
		/// Runs on each timer tick to fade or hide an idle quick view. Opacity settings are
		/// percentages, so 80 becomes 0.8. Active and mouse-over states reset the idle counter.
		/// </summary>
		private void HandleQuickViewStateTimerTick(object sender, EventArgs e)
		{
			if (!quickView.Visible)
			{
				return;
			}
			switch (quickView.CurrentState)
			{
				case QuickView.QuickViewStates.Active:
				{
					quickView.InactiveSecods = 0.0;
					quickView.Opacity = ConfigLocal.quickViewActiveOpacity / 100.0;
					break;
				}
				case QuickView.QuickViewStates.MouseOver:
				{
					quickView.InactiveSecods = 0.0;
					quickView.Opacity = ConfigLocal.quickViewActiveOpacity / 100.0;
					break;
				}
				default:
					// Adds one tick's length in seconds. With a 500 ms interval and a 10-second
					// limit, the hide check is reached after 20 idle ticks. From then on the
					// opacity is no longer touched, and the view hides only if hiding is enabled.
					quickView.InactiveSecods += quickViewStateTimer.Interval / 1000.0;
					if (quickView.InactiveSecods >= ConfigLocal.quickViewHideInactiveAfter)
					{
						if (ConfigLocal.quickViewHideInactive)
						{
							HideQuickView();
						}
					}
					else
					{
						quickView.Opacity = ConfigLocal.quickViewInActiveOpacity / 100.0;
					}
					break;
			}
			// Tooltips are shown only when enabled and the view is not inactive. The item under
			// the screen cursor position decides which info text appears.
			if (ConfigLocal.infoTextPopups && quickView.CurrentState != QuickView.QuickViewStates.Inactive)
			{
				QuickViewItem qvItem;

				if ((qvItem = quickView.GetItemAt(Cursor.Position)) != null)
				{
					if (qvItem.itemType == QuickViewItem.ItemTypes.Appointment)
					{
						Appointment appo = (Appointment)qvItem.appo;
						quickView.SetCoolTip(qvItem, appo.InfoText(ApplicationSession.ActingUser, Model.Instance));
					}
					else if (qvItem.itemType == QuickViewItem.ItemTypes.Todos)
					{
						Todo todo = (Todo) qvItem.todo;
						quickView.SetCoolTip(qvItem, todo.InfoText(ApplicationSession.ActingUser, Model.Instance));					
					}
				}
			}
		}

		/// <summary>
		/// Closing logic for the quick view, with the same structure as HandleMainViewClosing. Note
		/// the order: mainView is hidden before ApplicationExit runs.
		/// </summary>
		private void HandleQuickViewClosing(object sender, FormClosingEventArgs e)
		{
			if (e.CloseReason == CloseReason.ApplicationExitCall)
			{
				return;
			}

			if (mainMessageLoopForm == null)
			{
                if (ConfigGlobal.LanServerSetting == ConfigurationGlobal.LanServerSettings.StaticServer)
                {
                    DialogResult res = MessageBoxEx.Show(Strings.MSG_WARN_CLOSING_SERVER,
                                                         "Gartarel",
                                                         MessageBoxButtons.YesNo,
                                                         MessageBoxIcon.Warning,
                                                         MessageBoxDefaultButton.Button2);

                    if (res == DialogResult.No)
                    {
                        e.Cancel = true;
                        return;
                    }
                }
				mainView.Visible = false;
				ApplicationExit();
				Application.Exit();
			}
			else
			{
				// The quickView is not the main message loop form. In this case
				// the main message loop form will be closed and the quickView
				// will not be closed but hidden.
				
				if (mainMessageLoopForm != quickView)
				{
					// At this point mainMessageLoopForm is a different Form 
					// (MainView in this case). It is safe to close it and
					// to cancel closing the quickView.

					mainMessageLoopForm.Close();
					// Cancelling keeps the quick view open while the loop form's own close drives
					// the shutdown.
					e.Cancel = true;
				}
				else
				{
					// quickView must not be closed. It will be hidden first.
                    if (ConfigGlobal.LanServerSetting == ConfigurationGlobal.LanServerSettings.StaticServer)
                    {
                        DialogResult res = MessageBoxEx.Show(Strings.MSG_WARN_CLOSING_SERVER,
                                                             "Gartarel",
                                                             MessageBoxButtons.YesNo,
                                                             MessageBoxIcon.Warning,
                                                             MessageBoxDefaultButton.Button2);

                        if (res == DialogResult.No)
                        {
                            e.Cancel = true;
                            return;
                        }
                    }
					// Hiding comes before saving here, as on the other quick-view path.
					quickView.Visible = false;
					ApplicationExit();
					
					// We are after Form.FormClosing event, so closing the
					// message loop form, because quickView was the message
				    // loop form.
				}
			}
		}
		#endregion
			
		#region AppointmentView events
		private void HandleAppointmentApplyChanges(object sender, EventArgs e)
		{
		}
		
		private void HandleCreateAppointment(string userId, string appoId, AppointmentViewNG view)
		{
		}

		/// <summary>
		/// Drops the closed editor from appoViews so the list keeps only open editors. A sender
		/// that is not an AppointmentViewNG is logged, not thrown.
		/// </summary>
		private void HandleAppointmentViewClosed(object sender, FormClosedEventArgs e)
		{
			try
			{
				AppointmentViewNG appoView = (AppointmentViewNG)sender;
				appoViews.Remove(appoView);
			}
			catch (Exception ex)
			{
				EvbeBex.Debug.WriteLogLine(ex);
			}
		}

        /// <summary>
        /// Creates an appointment from the editor's fields under a fresh id from InfoItem.CreateId
        /// and pushes the change to the network. It then links a birthday contact if one is set,
        /// and can optionally mail the participants. Everything is wrapped in one try, so a failure
        /// in a later step is logged after the earlier ones have already gone out.
        /// </summary>
        private void HandleAppointmentViewNew(object sender, EventArgs e)
        {
            try
            {
                AppointmentViewNG appoView = sender as AppointmentViewNG;
                if (appoView == null)
                {
                    return;
                }

                string appoId = InfoItem.CreateId();
                ModelContent mc =
                    Model.Instance.CreateLocalAppointment(appoId, appoView.Start, appoView.End, appoView.IsAllDayEvent, appoView.Subject, appoView.Body,
                        appoView.CategoryId, appoView.LocationText, appoView.Busy, appoView.DoRemind, appoView.RemindTime, appoView.IsPrivate, appoView.IsRecurring,
						appoView.RecurranceStarts, appoView.RecurranceEnds, appoView.ExpiresOn, appoView.ExpiresAfter, appoView.ExpiresNever, appoView.Occurrences, appoView.Intervall,
						appoView.OccurrenceType, appoView.ActiveDaysOfWeek, appoView.ParticipantsIds, appoView.AssignedContacts, false, false); 
                UpdateNetwork(mc);

                // A birthday contact whose ItemId differs from the new appointment id is pointed
                // at the appointment. That contact change goes to the network as its own
                // ModelContent.
                if ((appoView.birthdayContact != null) &&
                    (appoView.birthdayContact.ItemId != appoId))
                {
                    Contact cont = appoView.birthdayContact;
                    if (cont != null)
                    {
                        ModelContent mc2 = Model.Instance.ChangeLocalContact(cont.ItemId, appoId);
                        UpdateNetwork(mc2);
                    }
                }

                if (appoView.AskForEmailNotification)
                {
                    // The dialog lists the participants with all of them checked. Mail is sent
                    // only to the users still checked when OK is pressed.
                    SelectUsersDialogNG selectUsers = new SelectUsersDialogNG();
                    selectUsers.FillWithParticipatingUsersCheckAll(Model.Instance, appoView.ParticipantsIds, ApplicationSession.ActingUser);
					selectUsers.Explanation = Strings.EMAIL_NOTIFICATION_EXPLANATION;
					selectUsers.HeadText = Strings.EMAIL_NOTIFICATION_BOXNAME;
                    if (selectUsers.ShowDialog() == DialogResult.OK)
                    {
                        Model.Instance.SendAppoMailNotification(selectUsers.CheckedUsers, appoId, ConfigGlobal.SmtpSettingsValid, 
						                                        ConfigLocal.CurrentCulture, ConfigGlobal.SmtpHost, ConfigGlobal.SmtpAccount, ConfigGlobal.SmtpPassword);
                    }
                }
            }
            catch (Exception ex)
            {
                EvbeBex.Debug.WriteLogLine(ex);
            }
        }

        /// <summary>
        /// Saves an edit to an existing appointment under ExistingOriginalOccurrenceId, with the
        /// same birthday-contact and mail steps as creation. There is no try/catch here, so
        /// exceptions reach whatever raised the event.
        /// </summary>
        private void HandleAppointmentViewEdit(object sender, EventArgs e)
        {
            AppointmentViewNG appoView = sender as AppointmentViewNG;
            if (appoView == null)
            {
                return;
            }

            ModelContent mc =
                Model.Instance.ChangeLocalAppointment(appoView.ExistingOriginalOccurrenceId, appoView.Start, appoView.End, appoView.IsAllDayEvent, appoView.Subject,
                    appoView.Body, appoView.CategoryId, appoView.LocationText, appoView.Busy, appoView.DoRemind, appoView.RemindTime,
					appoView.IsPrivate, appoView.IsRecurring, appoView.RecurranceStarts, appoView.RecurranceEnds, appoView.ExpiresOn, 
                    appoView.ExpiresAfter, appoView.ExpiresNever, appoView.Occurrences, appoView.Intervall, appoView.OccurrenceType, appoView.ActiveDaysOfWeek,
                    appoView.ParticipantsIds, appoView.AssignedContacts, false, false); 
            UpdateNetwork(mc);

            if ((appoView.birthdayContact != null) &&
                (appoView.birthdayContact.ItemId != appoView.ExistingOriginalOccurrenceId))
            {
                Contact cont = appoView.birthdayContact;
                if (cont != null)
                {
                    ModelContent mc2 = Model.Instance.ChangeLocalContact(cont.ItemId, appoView.ExistingOriginalOccurrenceId);
                    UpdateNetwork(mc2);
                }
            }

            if (appoView.AskForEmailNotification)
            {
                SelectUsersDialogNG selectUsers = new SelectUsersDialogNG();
				selectUsers.FillWithParticipatingUsersCheckAll(Model.Instance, appoView.ParticipantsIds, ApplicationSession.ActingUser);
				selectUsers.Explanation = Strings.EMAIL_NOTIFICATION_EXPLANATION;
				selectUsers.HeadText = Strings.EMAIL_NOTIFICATION_BOXNAME;
                if (selectUsers.ShowDialog() == DialogResult.OK)
                {
                    Model.Instance.SendAppoMailNotification(selectUsers.CheckedUsers, appoView.ExistingOriginalOccurrenceId, ConfigGlobal.SmtpSettingsValid, 
					                                        ConfigLocal.CurrentCulture, ConfigGlobal.SmtpHost, ConfigGlobal.SmtpAccount, ConfigGlobal.SmtpPassword);
                }
            }
        }

		#endregion
		
		#region TodoView events
		
		private void HandleTodoApplyChanges(string userId, string todoId, TodoView view)
		{
			try
			{
				ModelContent mc;
				
				mc = Model.Instance.ChangeLocalTodo(todoId, view.Done, 
				    	view.DeadLine, view.DoRemind, view.RemindTime, view.Priority, view.CategoryId, view.LocationText, view.IsPrivate,
				    	view.Subject, view.Body, view.ParticipationUsers, false, false);
				UpdateNetwork(mc);
				
				if (view.AskForEmailNotification)
				{
					SelectUsersDialogNG selectUsers = new SelectUsersDialogNG();
					selectUsers.FillWithParticipatingUsersCheckAll(Model.Instance, view.ParticipationUsers, ApplicationSession.ActingUser);
					selectUsers.Explanation = Strings.EMAIL_NOTIFICATION_EXPLANATION;
					selectUsers.HeadText = Strings.EMAIL_NOTIFICATION_BOXNAME;
					if (selectUsers.ShowDialog() == DialogResult.OK)
					{
						Model.Instance.SendTodoMailNotification(selectUsers.CheckedUsers, todoId, ConfigGlobal.SmtpSettingsValid, 
						                                        ConfigLocal.CurrentCulture, ConfigGlobal.SmtpHost, ConfigGlobal.SmtpAccount, ConfigGlobal.SmtpPassword);
					}
				}
			}
			catch (Exception ex)
			{
				EvbeBex.Debug.WriteLogLine(ex);
			}
		}

		private void HandleCreateTodo(string userId, string todoId, TodoView view)
		{
			try
			{
				ModelContent mc;

				mc = Model.Instance.CreateLocalTodo(todoId, view.Done, view.DeadLine, view.DoRemind, view.RemindTime, view.Priority, view.CategoryId, view.LocationText, view.IsPrivate,
				     view.Subject, view.Body, view.ParticipationUsers, false, false);
				UpdateNetwork(mc);

				if (view.AskForEmailNotification)
				{
					SelectUsersDialogNG selectUsers = new SelectUsersDialogNG();
					selectUsers.FillWithParticipatingUsersCheckAll(Model.Instance, view.ParticipationUsers, ApplicationSession.ActingUser);
					selectUsers.Explanation = Strings.EMAIL_NOTIFICATION_EXPLANATION;
					selectUsers.HeadText = Strings.EMAIL_NOTIFICATION_BOXNAME;
					if (selectUsers.ShowDialog() == DialogResult.OK)
					{
						Model.Instance.SendTodoMailNotification(selectUsers.CheckedUsers, todoId, ConfigGlobal.SmtpSettingsValid, 
						                                        ConfigLocal.CurrentCulture, ConfigGlobal.SmtpHost, ConfigGlobal.SmtpAccount, ConfigGlobal.SmtpPassword);
					}
				}
			}
			catch (Exception ex)
			{
				EvbeBex.Debug.WriteLogLine(ex);
			}
		}
		#endregion
		#region contactView events
		
		/// <summary>
		/// Asks for confirmation before deleting the given contacts and pushes the deletion to the
		/// network. A null list is ignored.
		/// </summary>
		private void HandleContactDelete(List<Contact> contacts)
		{
			try
			{
				if (contacts == null)
				{
					return;
				}
				
				string caption = Strings.CONTACT_DELETE_CAPTION;
				string deleteText;
				
				// For several contacts the message lists names followed by "...". The counter
				// starts at 1 and is checked after each append, so 15 contacts show the first 11
				// names and then "...".
				if(contacts.Count > 1)
				{
					StringBuilder deleteTextB = new StringBuilder();
					deleteTextB.Append(Strings.REALLY_DELETE_CONTACTS);
					int i = 1;
					
					foreach(Contact contact in contacts)
					{
						deleteTextB.Append(contact.ToString()).Append("\n");
						if(i > 10)
						{
							deleteTextB.Append("...\n");
							break;
						}
						i++;
					}
					deleteText = deleteTextB.ToString();
				}
				else
				{
					deleteText = string.Format(Strings.CONTACT_DELETE_TEXT, contacts[0].ToString());
				}
			
				// No is the default button, and any answer other than Yes aborts the deletion.
				DialogResult res = MessageBoxEx.Show(deleteText, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);

				if (res != DialogResult.Yes)
				{
					return;
				}
				
				ModelContent mc = Model.Instance.DeleteLocalContacts(contacts);
				UpdateNetwork(mc);
			}
			catch (Exception ex)
			{
				EvbeBex.Debug.WriteLogLine(ex);
			}
		}
		#endregion
		#region Timeline and DayView events

		/// <summary>
		/// Builds an appointment from the clicked hour range, with End overwritten by the range
		/// end. Nothing is shown when no participant is selected; the user gets a hint instead.
		/// </summary>
		private void HandleTimeLineHotHourClicked(DateTime start, DateTime end, List<User> participants)
        {            	
        	Appointment newAppointment = CreateNewAppointment(start);
        	newAppointment.End = end;
			
			if ((participants == null) || (participants.Count == 0))
			{
				MessageBoxEx.Show(Strings.MSG_SELECT_ONE_USER, "Gartarel", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			
			DisplayNewAppointment(participants, newAppointment);
        }		
		
		/// <summary>
		/// Expects the sender text in the form "label:value" and passes the part after the colon to
		/// PlaceCall. Text with no colon, or with more than one, does nothing. The call wrapper is
		/// created on first use and skipped if it is still null afterwards.
		/// </summary>
		private void HandleContactCallItemClicked(object sender, EventArgs e)
		{
			try
			{
				mainView.Refresh();
				string actionString = sender.ToString();
				string[] actions = actionString.Split(':');
				if (actions.Length == 2)
				{
					if (skypeWrapper == null)
					{
					    InitSkypeWrapper();
					}
					if (skypeWrapper != null)
					{
					    skypeWrapper.PlaceCall(actions[1]);
					}
				}
			}
			catch (Exception ex)
			{
					EvbeBex.Debug.WriteLogLine(ex);
			}
		}

        /// <summary>
        /// Uses the same "label:value" split as the call item. The trimmed value is opened as a
        /// mailto URI through the shell, so an address containing a colon yields three parts and
        /// nothing happens.
        /// </summary>
        private void HandleContactEmailItemClicked(object sender, EventArgs e)
        {
            try
            {
                string actionString = sender.ToString();
                string[] actions = actionString.Split(':');
                if (actions.Length == 2)
                {
                    String addr = actions[1].Trim();
                    Process.Start("mailto:" + addr);
                }
            }
            catch (Exception ex)
            {
                EvbeBex.Debug.WriteLogLine(ex);
            }
        }

        /// <summary>
        /// Hands the address to the shell's default mail handler; a failure to start it is logged.
        /// </summary>
        private void HandleContactEmailLinkClicked(String address)
        {
            try
            {
                Process.Start("mailto:" + address);
            }
            catch (Exception ex)
            {
                EvbeBex.Debug.WriteLogLine(ex);
            }
        }

		private void HandleContactWebpageItemClicked(string url)
		{
			try
			{
				if (!url.StartsWith("http://") && !url.StartsWith("https://"))
				{
					url = "http://" + url;
				}
				Process.Start(url);
				
			}
			catch (Exception ex)
			{
				EvbeBex.Debug.WriteLogLine(ex);
			}
		}
		
		#endregion
    }
}
