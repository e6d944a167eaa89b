/*
 * Turns events from the controller's views, timers and IPC server into model calls and window
 * bookkeeping. Category, reminder and other edits go to a Model.Instance method that returns a
 * ModelContent, which is then handed to UpdateNetwork. The closed handlers drop the form from the
 * controller's tracking list or clear its field. Timer ticks show reminders, save data and rotate
 * backups. The pause handler and the reminder tick share the remderTimerIgnoreTicks counter. All
 * handlers except HandleReminderViewPauseReminding and HandleUserLoginNewUserClicked catch and log
 * every exception with Debug.WriteLogLine instead of rethrowing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Media;
using System.Net;
using System.Threading;
using System.Windows.Forms;

using DevComponents.DotNetBar;

using Gartarel.IPC.Server;
using Gartarel.Views;
using EvbeBex;
using EvbeBex.ModelClasses;
using Gartarel.Dialogs;
using Gartarel.Configuration;
using Gartarel.Network;

using Debug = EvbeBex.Debug;

namespace Gartarel
{
	public partial class Controller
	{
		#region event handlers
		/// <summary>
		/// Fills a CategorieDialog from the category and applies the edited name, color and image
		/// only on OK. The category's indentation is kept unchanged.
		/// </summary>
		private void HandleCategoryViewEditCategory(CategoryView catView, Category category)
		{
			try
			{
				CategorieDialog dlgEditCategory = new CategorieDialog();
				dlgEditCategory.ImageDirectory = catView.ImageDirectory;
				dlgEditCategory.Image = category.Image;
				dlgEditCategory.CategoryColor = category.Color;
				dlgEditCategory.CategoryName = category.Name;
				if (dlgEditCategory.ShowDialog() == DialogResult.OK)
				{
					// Copying the directory back lets the view reuse the last folder chosen in the
					// dialog the next time it is opened.
					catView.ImageDirectory = dlgEditCategory.ImageDirectory;

					ModelContent modelContent = null;
					// Any CategoryType other than AppointmentCategory is handled as a contact
					// category.
					if (catView.CategoryType == ModelContent.ModelContentTypes.AppointmentCategory)
					{
						// The order argument is the current count of custom appointment
						// categories.
						modelContent = Model.Instance.ChangeLocalAppointmentCategory(category,
							dlgEditCategory.CategoryName, dlgEditCategory.CategoryColor, dlgEditCategory.Image, category.Indentation,
							Model.Instance.GetCustomAppointmentCategories(false).Count, false, false);
					}
					else
					{
						// The order argument is the current count of custom contact categories.
						modelContent = Model.Instance.ChangeLocalContactCategory(category,
							dlgEditCategory.CategoryName, dlgEditCategory.CategoryColor, dlgEditCategory.Image, category.Indentation,
							Model.Instance.GetCustomContactCategories(false, true).Count, false, false);
					}
					UpdateNetwork(modelContent);
				}
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
			}
		}

		/// <summary>
		/// The deletion is recorded against ApplicationSession.ActingUser, and the returned change
		/// goes to UpdateNetwork as in the edit handler.
		/// </summary>
		private void HandleCategoryViewDeleteCategory(CategoryView catView, Category category)
		{
			try
			{
				ModelContent modelContent = null;
				if (catView.CategoryType == ModelContent.ModelContentTypes.AppointmentCategory)
				{
					modelContent = Model.Instance.DeleteLocalAppointmentCategory(category, ApplicationSession.ActingUser);
				}
				else
				{
					modelContent = Model.Instance.DeleteLocalContactCategory(category, ApplicationSession.ActingUser);
				}
				UpdateNetwork(modelContent);
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
			}
		}

		/// <summary>
		/// Both offsets are relative and are not clamped here. For example, indentation 1 with
		/// indentationOffset -1 gives 0, and order 3 with orderOffset +1 gives 4.
		/// </summary>
		private void HandleCategoryViewMoveCategory(CategoryView catView, Category category, int indentationOffset, int orderOffset)
		{
			try
			{
				ModelContent modelContent = null;
				if (catView.CategoryType == ModelContent.ModelContentTypes.AppointmentCategory)
				{
					modelContent = Model.Instance.ChangeLocalAppointmentCategory(category,
						category.Name, category.Color, category.Image, category.Indentation + indentationOffset,
						category.Order + orderOffset, false, false);
				}
				else
				{
					modelContent = Model.Instance.ChangeLocalContactCategory(category,
						category.Name, category.Color, category.Image, category.Indentation + indentationOffset,
						category.Order + orderOffset, false, false);
				}
				UpdateNetwork(modelContent);
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
			}
		}

		private void HandleSearchViewShowItem(InfoItem item, User user)
		{
			try
			{
				// The checks compare the exact runtime type, so an item of a subclass or of any
				// other InfoItem type matches no branch, and nothing happens.
				if (item.GetType() == typeof(Appointment))
				{
					Appointment app = (Appointment)item;
					// The user's panels are added to the large view before the time range moves to
					// the appointment's start and the appointment is selected.
					Model.Instance.AddLargeViewUserPanels(user, false);
					Model.Instance.ChangeMainViewTimeRange(app.Start, true);
					mainView.BringAppointmentMapToFront(true);
					mainView.AddAppointmentToSelection(app, false);
				}
				else if (item.GetType() == typeof(Todo))
				{
					Todo todo = (Todo)item;
					Model.Instance.AddLargeViewUserPanels(user, false);
					if (Model.Instance.ModelChanged != null)
					{
						Model.Instance.ModelChanged();
					}
					mainView.BringTodoMapToFront(true);
					mainView.AddTodoToSelection(todo, false);
				}
				else if (item.GetType() == typeof(Contact))
				{
					// Contacts need no user panel: only the contact map is brought forward and the
					// contact is shown and selected.
					Contact contact = (Contact)item;
					mainView.BringContactMapToFront(true);
					mainView.ShowContact(contact);
					mainView.AddContactToSelection(contact, false);
				}
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
			}
		}

		private void HandleSearchViewClosed(object sender, FormClosedEventArgs e)
		{
			try
			{
				// A sender that is not a SearchView throws InvalidCastException, which is logged.
				// The same holds for the other closed handlers below.
				searchViews.Remove((SearchView)sender);
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
			}
		}

		private void HandleChatViewClosed(object sender, FormClosedEventArgs e)
		{
			try
			{
				chatViews.Remove((ChatView)sender);
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
			}
		}

		private void HandleReminderViewPauseReminding()
		{
			// Assigns rather than adds, so pausing again restarts the count at 60 skipped reminder
			// ticks.
			remderTimerIgnoreTicks = 60;
		}

		private void HandleReminderItemDoubleClicked(object sender, EventArgs e)
		{
			try
			{
				ReminderView rv = sender as ReminderView;
				// Only the first selected item is used. An empty selection throws and is only
				// logged.
				InfoItem item = rv.SelectedInfoItems[0] as InfoItem;
				if (item.GetType() == typeof(Appointment))
				{
					Appointment a = (Appointment)item;

					Model.Instance.ChangeMainViewTimeRange(a.Start, true);
					mainView.BringAppointmentMapToFront(true);
					mainView.AddAppointmentToSelection(a, false);
				}
				else if (item.GetType() == typeof(Todo))
				{
					Todo todo = (Todo)item;
					if (Model.Instance.ModelChanged != null)
					{
						Model.Instance.ModelChanged();
					}
					mainView.BringTodoMapToFront(true);
					mainView.AddTodoToSelection(todo, false);
				}
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
			}
		}

		private void HandleReminderApplyChanges(InfoItemCollection items,
			ReminderView.ReminderActions action, TimeSpan shiftBy, bool done)
		{
			try
			{
				foreach (InfoItem item in items.Values)
				{
					if (item.GetType() == typeof(Appointment))
					{
						Appointment a = (Appointment)item;
						ModelContent modelContent = null;
						switch (action)
						{
							case ReminderView.ReminderActions.ShiftRemindTime:
								// The new remind time is relative to now, not to the old remind
								// time. For example, at 10:00 with shiftBy of 15 minutes it
								// becomes 10:15.
								DateTime newRemindTime = DateTime.Now + shiftBy;
								modelContent = Model.Instance.ChangeLocalAppointmentShiftReminder(a, ApplicationSession.ActingUser,
									newRemindTime);
								break;

							case ReminderView.ReminderActions.ShiftItemTime:
								// ShiftItemTime moves the appointment itself by shiftBy and keeps
								// its all-day flag.
								modelContent = Model.Instance.ChangeLocalAppointment(a, shiftBy, a.IsAllDayEvent);
								break;

							case ReminderView.ReminderActions.StopReminding:
								modelContent = Model.Instance.ChangeLocalAppointmentStopReminder(a, ApplicationSession.ActingUser);
								break;
						}
						// An action outside the three cases leaves modelContent null, so nothing
						// is sent.
						if (modelContent != null)
						{
							UpdateNetwork(modelContent);
						}
					}

					if (item.GetType() == typeof(Todo))
					{
						Todo t = (Todo)item;
						ModelContent modelContent = null;
						switch (action)
						{
							case ReminderView.ReminderActions.ShiftRemindTime:
								DateTime newRemindTime = DateTime.Now + shiftBy;
								modelContent = Model.Instance.ChangeLocalTodoShiftReminder(t, ApplicationSession.ActingUser,
									newRemindTime);
								break;

							case ReminderView.ReminderActions.ShiftItemTime:
								modelContent = Model.Instance.ChangeLocalTodo(t, ApplicationSession.ActingUser, shiftBy);
								break;

							case ReminderView.ReminderActions.StopReminding:
								modelContent = Model.Instance.ChangeLocalTodoStopReminder(t, ApplicationSession.ActingUser, done);
								break;
						}
						if (modelContent != null)
						{
							UpdateNetwork(modelContent);
						}
					}
				}
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
			}
		}

		private void HandleReminderViewClosed(object sender, FormClosedEventArgs e)
		{
			try
			{
				reminderViews.Remove((ReminderView)sender);
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
			}
		}

		private void HandleContactViewClosed(object sender, FormClosedEventArgs e)
		{
			try
			{
				contactViews.Remove((ContactViewNG)sender);
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
			}
		}

		private void HandleContactFilterViewClosed(object sender, FormClosedEventArgs e)
		{
			try
			{
				contactFilterViews.Remove((ContactFilterView)sender);
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
			}
		}

		private void HandleContactFilterViewContact(object sender, EventArgs e)
		{
			try
			{
				ListView lv = (ListView)sender;
				Contact con = (Contact)lv.SelectedItems[0].Tag;
				if (con != null)
				{
					InitContactView(con, ContactViewNG.ContactViewModes.EditExisting);
				}
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
			}
		}

		private void HandleMailMergeViewClosed(object sender, FormClosedEventArgs e)
		{
			try
			{
				mailMergeViews.Remove((MailMergeView)sender);
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
			}
		}

		private void HandleMailMergeViewNewFilter(object sender, EventArgs e)
		{
			try
			{
				InitContactFilterView();
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
			}
		}

		private void HandleChangesViewClosed(object sender, FormClosedEventArgs e)
		{
			try
			{
				// Clearing the field makes HandlePopupMessageMouseClick create a new changes view
				// next time. The model is then asked to reset its changes.
				changesView = null;
				Model.Instance.ResetChanges();
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
			}
		}

		private void HandleChangesViewItemDoubleClicked(InfoItem item)
		{
			try
			{
				try
				{
					if (item.GetType() == typeof(Appointment))
					{
						Appointment app = (Appointment)item;
						Model.Instance.AddLargeViewUserPanels(ApplicationSession.ActingUser, false);
						// The range runs from the start day's midnight to 23:59 on the end day.
						// For example, an appointment ending at 14:00 gives a range ending at
						// 23:59 that same day.
						Model.Instance.ChangeMainViewTimeRange(app.Start.Date, app.End.Date.AddDays(1).AddMinutes(-1), true);
						mainView.BringAppointmentMapToFront(true);
					}
					else if (item.GetType() == typeof(Todo))
					{
						Todo todo = (Todo)item;
						Model.Instance.AddLargeViewUserPanels(ApplicationSession.ActingUser, false);
						if (Model.Instance.ModelChanged != null)
						{
							Model.Instance.ModelChanged();
						}
						mainView.BringTodoMapToFront(true);
					}
					else if (item.GetType() == typeof(Contact))
					{
						Contact contact = (Contact)item;
						mainView.BringContactMapToFront(true);
						mainView.ShowContact(contact);
					}
				}
				catch (Exception ex)
				{
					Debug.WriteLogLine(ex);
				}
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
			}
		}

		/// <summary>
		/// Each tick first uses up any pause counter. After that, it opens a reminder view with a
		/// sound when none is open and items are due. Otherwise it updates each open view, or
		/// closes them all once no items remain.
		/// </summary>
		private void HandleReminderTimerTick(object sender, EventArgs e)
		{
			try
			{
				if (remderTimerIgnoreTicks > 0)
				{
					remderTimerIgnoreTicks--;
				}
				else
				{
					InfoItemCollection col = ApplicationSession.ActingUser.GetReminderItems(ApplicationSession.ActingUser);
					// With no views open and no items, control reaches the else branch and loops
					// over an empty array.
					if (reminderViews.Count == 0 && col.Count > 0)
					{
						InitReminderView();
						SoundPlayer sp = new SoundPlayer(Gartarel.Resources.Sounds.reminder);
						sp.Play();
					}
					else
					{
						// The views are iterated over a copy because closing one may remove it
						// from reminderViews through HandleReminderViewClosed while the loop runs.
						ReminderView[] arrRemViews = new ReminderView[reminderViews.Count];
						reminderViews.CopyTo(arrRemViews);
						foreach (ReminderView view in arrRemViews)
						{
							if (col.Count == 0)
							{
								view.Close();
							}
							else
							{
								view.UpdateView(col);
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
			}
		}

		private void HandleFileSaveTimerTick(object sender, EventArgs e)
		{
			try
			{
				// Every tick saves the four data files under dataBasedir with the flag set to
				// true. The backup save below passes false instead.
				Model.Instance.SaveData(dataBasedir + @"\userdata", dataBasedir + @"\categoriesa", dataBasedir + @"\categoriesc",
					dataBasedir + @"\customContactFields", true, ApplicationSession.NetworkPassword);
				if (lastBackup + ConfigGlobal.BackupPeriod <= DateTime.Now)
				{
					// lastBackup is set before saving, so a failed backup waits a full period.
					// Since lastBackupNumber is then not incremented, the next attempt reuses the
					// same slot.
					lastBackup = DateTime.Now;
					// Backup sets rotate through slots 1 to BackupRingSize. With a ring size of 5,
					// lastBackupNumber 0 to 4 gives slots 1 to 5, and 5 gives slot 1 again,
					// overwriting that set.
					int currentBackupRingNumber = lastBackupNumber % ConfigGlobal.BackupRingSize + 1;
					string ringKey = "backup_" + currentBackupRingNumber + "_";

					Model.Instance.SaveData(ConfigGlobal.BackupFolder + @"\" + ringKey + "userdata",
						ConfigGlobal.BackupFolder + @"\" + ringKey + "categoriesa", ConfigGlobal.BackupFolder + @"\" + ringKey + "categoriesc",
						ConfigGlobal.BackupFolder + @"\" + ringKey + "customContactFields", false, ApplicationSession.NetworkPassword);
					lastBackupNumber++;
				}
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
			}
		}

		private void HandleMinuteTimerTick(object sender, EventArgs e)
		{
			try
			{
				// Each tick refreshes the main view and logs the LAN server's statistics, or a
				// note that there is none.
				if (mainView != null)
					mainView.UpdateView();

				if (lanServer != null)
					Debug.WriteLogLine(lanServer.StatistikInfo);
				else
					Debug.WriteLogLine("No LAN-Server");
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
			}
		}

		private void HandleUserLoginNewUserClicked()
		{
			DisplayNewUser(false);
		}

		private void HandlePopupMessageMouseClick(object sender, MouseEventArgs e)
		{
			try
			{
				// When the acting user has no changed, deleted or new items, a click only toggles
				// the current view's visibility. Otherwise it opens the changes view if needed and
				// refreshes it.
				if (Model.Instance.actingUsersChangedItems.Count == 0
					&& Model.Instance.actingUsersDeletedItems.Count == 0
					&& Model.Instance.actingUsersNewItems.Count == 0)
				{
					ToggleCurrentViewVisibility();
				}
				else
				{
					if (changesView == null)
					{
						InitChangesView();
					}
					changesView.UpdateView();
				}
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
			}
		}

		private void HandleIPCMessageReceived(EvbeBex.Shared.MessageTypes message, string value)
		{
			try
			{
				if (message == EvbeBex.Shared.MessageTypes.ExitProcess)
				{
					// ExitProcess is always logged, but the application exits only when
					// Debug.SERVICE is set. Without it, execution falls through to the dispatch
					// below.
					Debug.WriteLogLine("Received ExitProcess from " + value);
					if (Debug.SERVICE)
					{
						ApplicationExit();
						Debug.WriteEventLogLine("Gartarel exited.", EventLogEntryType.Information);
						Application.Exit();
					}
				}

				// With no message loop form, messages other than ExitProcess are dropped.
				Form messageLoopForm = Controller.mainMessageLoopForm;
				if (messageLoopForm != null)
				{
					if (messageLoopForm.InvokeRequired)
					{
						// A call from another thread re-enters this method on the form's UI thread
						// with the same arguments. Invoke blocks until that call finishes.
						messageLoopForm.Invoke(new ServerHost.MessageReceivedDelegate(HandleIPCMessageReceived),
							message, value);
					}
					else
					{
						switch (message)
						{
							case EvbeBex.Shared.MessageTypes.OpenUrl:
								if (!String.IsNullOrEmpty(value))
								{
									string url = value;
									// ToLower makes the extension check case-insensitive, so
									// "a.ICS" is imported as iCal. A null or empty value is
									// ignored.
									if (url.ToLower().EndsWith(".ics"))
									{
										ImportFromICALFile(url);
									}
									else if (url.ToLower().EndsWith(".vcf"))
									{
										InitContactView(url);
									}
									else
									{
										DevComponents.DotNetBar.MessageBoxEx.Show(Gartarel.Resources.Strings.ERROR_UNKNOWN_FILE_FORMAT,
											"Gartarel", MessageBoxButtons.OK, MessageBoxIcon.Information);
									}
								}
								break;
							case EvbeBex.Shared.MessageTypes.BringGartarelToFront:
								//bring application to front
								messageLoopForm.BringToFront();
								if (messageLoopForm.WindowState == FormWindowState.Minimized)
								{
									// A minimized window is restored maximized, not to its earlier
									// size.
									messageLoopForm.WindowState = FormWindowState.Maximized;
								}
								break;
						}
					}
				}
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
			}
		}

		private void HandleFilterViewClosed(object sender, FormClosedEventArgs e)
		{
			try
			{
				// The bounds and closed state are stored in MainViewState before the filter is
				// reset. The filterView field is read here, so it is cleared only at the end.
				Model.Instance.MainViewState.filterViewBounds = filterView.Bounds;
				Model.Instance.MainViewState.filterViewOpen = false;

				Model.Instance.ResetAppointmentFilter(true);
				filterView = null;
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
			}
		}

		private void HandleFilterViewChanged(object sender, EventArgs e)
		{
			try
			{
				// This local shadows the filterView field. The filter always comes from the
				// sender, and a sender of another type is ignored.
				FilterView filterView = sender as FilterView;
				if (filterView != null)
				{
					Model.Instance.SetAppointmentFilter(filterView.AppointmentFilter, true);
				}
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
			}
		}
		#endregion

	}
}
