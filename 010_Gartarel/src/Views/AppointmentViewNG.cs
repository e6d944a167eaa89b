/*
 * A dialog for entering or editing one appointment: text fields, category, location, busy state,
 * reminder, start and end date and time, a recurrence pattern, participating users and assigned
 * contacts. On load it fills the pick lists with defaults, then builds the participant list with
 * each user's busy state for the chosen span, and then copies values from a preset appointment if
 * one was set. Callers set PresetParticipants and PresetTemplate before the form loads. They read
 * the result through the public properties and react to the OnOk and OnCancel events, which fire
 * before the form closes. Change handlers on the date and time controls move the end along with
 * the start and refresh the busy states and the occupied warning.
 */
using EvbeBex.ModelClasses;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using Gartarel.Resources;
using EvbeBex;

namespace Gartarel.Views
{
	/// <summary>
	/// Zusammenfassung für AppointmentViewNG.
	/// </summary>
	public class AppointmentViewNG : DevComponents.DotNetBar.Office2007Form
	{
		#region fields

		/// <summary>
		/// Backing delegate for the OnOk event; buttonOk_Click invokes it before closing the form.
		/// </summary>
		private System.EventHandler OnOkEventHandler;

		private System.EventHandler OnCancelEventHandler;

		/// <summary>
		/// Ids of the contacts assigned to the appointment. The move buttons rebuild it,
		/// FillAssignedContacts turns it into list entries, and AssignedContacts returns it only
		/// while the assignment box is checked.
		/// </summary>
		private string[] tmpAssignedContacts;

		public Contact birthdayContact;

		/// <summary>
		/// Passed to every GetUsersBusyState call in UpdateParticipants, and returned unchanged by
		/// ExistingOriginalOccurrenceId.
		/// </summary>
		private string editExistingOriginalOccurrenceId;

		/// <summary>
		/// Users whose rows start checked when UpdateParticipants first creates them. It must be
		/// set before the form loads, because UpdateParticipants calls Contains on it.
		/// </summary>
		private List<User> presetParticipants;

		/// <summary>
		/// Appointment whose values DisplayPresetValues copies into the controls. Null leaves the
		/// defaults from DisplayDefaultValues in place.
		/// </summary>
		private Appointment presetTemplate;

		/// <summary>
		/// Recomputed from scratch on each UpdateOccupationLabels call and used there to show or
		/// hide both warning labels.
		/// </summary>
		private bool someUsersOccupied = false;

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// There is one ErrorProvider per validated control, so each error icon can be set or
		/// cleared on its own. SetError with an empty string clears the icon.
		/// </summary>
		private ErrorProvider startTimeEP = new ErrorProvider();

		private ErrorProvider endTimeEP = new ErrorProvider();

		private ErrorProvider endDateEP = new ErrorProvider();

		private ErrorProvider reminderValueEP = new ErrorProvider();

		private ErrorProvider dayOfWeekEP = new ErrorProvider();

		/// <summary>
		/// Start time captured when the start combo gets focus, then moved forward after each
		/// shift. MinValue means there is no baseline, so HandleStartTimeChanged leaves the end
		/// time alone.
		/// </summary>
		private DateTime startTimeOnEnter = DateTime.MinValue;

		/// <summary>
		/// Start date captured when the start picker gets focus. MinValue disables the end-date
		/// shift in dateTimePickerStart_ValueChanged.
		/// </summary>
		private DateTime startDateOnEnter = DateTime.MinValue;

		private DevComponents.DotNetBar.ButtonX buttonCancel;
		private DevComponents.DotNetBar.ButtonX buttonOk;
		private DevComponents.DotNetBar.TabControl tabControl2;
		private DevComponents.DotNetBar.TabControlPanel tabControlPanel1;
		private DevComponents.DotNetBar.TabItem tabItem1;
		private DevComponents.DotNetBar.TabControlPanel tabControlPanel5;
		private DevComponents.DotNetBar.TabItem tabItem2;
		private DevComponents.DotNetBar.TabControlPanel tabControlPanel7;
		private DevComponents.DotNetBar.TabItem tabItem4;
		private DevComponents.DotNetBar.Controls.TextBoxX textBoxText;
		private DevComponents.DotNetBar.LabelX labelX7;
		private DevComponents.DotNetBar.Controls.TextBoxX textBoxSubject;
		private DevComponents.DotNetBar.LabelX labelX6;
		private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxPrivate;
		private DevComponents.DotNetBar.LabelX labelX5;
		private DevComponents.DotNetBar.Controls.ComboBoxEx comboBoxLocation;
		private DevComponents.DotNetBar.LabelX labelX4;
		private DevComponents.DotNetBar.LabelX labelX3;
		private DevComponents.DotNetBar.Controls.ComboBoxEx comboBoxBusyState;
		private DevComponents.DotNetBar.Controls.ComboBoxEx comboBoxReminderType;
		private DevComponents.DotNetBar.Controls.TextBoxX textBoxReminderValue;
		private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxReminder;
		private System.Windows.Forms.DateTimePicker dateTimePickerEnd;
		private System.Windows.Forms.DateTimePicker dateTimePickerStart;
		private DevComponents.DotNetBar.LabelX labelX2;
		private DevComponents.DotNetBar.LabelX labelX1;
		private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxFullTime;
		private DevComponents.DotNetBar.TabControlPanel tabControlPanel6;
		private DevComponents.DotNetBar.TabItem tabItem3;
		private System.Windows.Forms.Label labelOccupiedText;
		private System.Windows.Forms.Label labelOccupiedImage;
		private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxIsRecurring;
		private DevComponents.DotNetBar.Controls.GroupPanel groupBoxStartEnd;
		private DevComponents.DotNetBar.Controls.GroupPanel groupBoxOccurrence;
		private DevComponents.DotNetBar.LabelX labelX8;
		private DevComponents.DotNetBar.LabelX labelX9;
		private System.Windows.Forms.DateTimePicker dateTimePickerStartRecurring;
		private DevComponents.DotNetBar.Controls.CheckBoxX radioButtonEnds;
		private DevComponents.DotNetBar.Controls.CheckBoxX radioButtonEndless;
		private DevComponents.DotNetBar.Controls.CheckBoxX radioButtonEndsOcurrences;
		private System.Windows.Forms.DateTimePicker dateTimePickerEndRecurring;
		private DevComponents.DotNetBar.LabelX labelX10;
		private System.Windows.Forms.NumericUpDown numericUpDownOccurrences;
		private DevComponents.DotNetBar.Controls.CheckBoxX radioButtonOccurrsN;
		private DevComponents.DotNetBar.Controls.ComboBoxEx comboBoxIntervallType;
		private System.Windows.Forms.NumericUpDown numericUpDownN;
		private DevComponents.DotNetBar.Controls.CheckBoxX radioButtonWeekDayOccurrance;
		private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxMonday;
		private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxWednesday;
		private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxTuesday;
		private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxSunday;
		private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxSaturday;
		private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxFriday;
		private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxThursday;
		private PictureBox pictureBox1;
		private DevComponents.DotNetBar.Controls.ListViewEx checkedListBoxParticipatingUsers;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.Label label18;
		private System.Windows.Forms.Label label19;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.Label labelCreationTime;
		private System.Windows.Forms.Label labelChangeUser;
		private System.Windows.Forms.Label labelChangeTime;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.Label labelCreationUser;
		private System.Windows.Forms.Label label12;
		private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxMakeContactAssignment;
		private DevComponents.DotNetBar.Controls.GroupPanel groupPanel3;
		private DevComponents.DotNetBar.Controls.ComboBoxEx comboBoxContactsToDisplay;
		private ListBox listBoxAllContacts;
		private DevComponents.DotNetBar.LabelX labelX11;
		private ListBox listBoxAssignedContacts;
		private DevComponents.DotNetBar.ButtonX buttonMoveContactRight;
		private DevComponents.DotNetBar.ButtonX buttonMoveContactLeft;
		private Gartarel.Components.EndTimeComboBox endTimeComboBox;
		private System.Windows.Forms.ComboBox comboBoxStartTime;
		private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxAskForEmailNotification;
		private DevComponents.DotNetBar.SuperTooltip toolTip;
		private ImageList imageListOccupation;
		private Components.CategorieComboBoxNG comboBoxCategory;
		#endregion

		#region custom events

		/// <summary>
		/// Public add and remove forward to the private delegate, so only this class can raise the
		/// event.
		/// </summary>
		public event System.EventHandler OnOk 
		{
			add 
			{
				OnOkEventHandler += value;
			} 
			remove
			{
				OnOkEventHandler -= value;
			}
		}

		public event System.EventHandler OnCancel 
		{
			add 
			{
				OnCancelEventHandler += value;
			} 
			remove
			{
				OnCancelEventHandler -= value;
			}
		}
		#endregion

		/// <summary>
		/// The id is stored before InitializeComponent runs. The Load handler later uses it when it
		/// queries busy states.
		/// </summary>
		public AppointmentViewNG(string editExistingOriginalOccurrenceId)
		{
			this.editExistingOriginalOccurrenceId = editExistingOriginalOccurrenceId;
			//
			// Erforderlich für die Windows Form-Designerunterstützung
			//
			InitializeComponent();
		}

		#region private methods

		/// <summary>
		/// Fills every pick list and then sets the initial selections. The reminder, busy and
		/// interval items are added in a fixed order that other members rely on: Busy casts the
		/// selected index straight to Appointment.BusyStatus, RemindTime maps 0/1/2 to minutes,
		/// hours and days, and OccurrenceType maps 0/1/2 to days, months and years.
		/// </summary>
		private void DisplayDefaultValues()
		{
			List<Category> allCategories = Model.Instance.GetAllAppointmentCategories(Controller.ConfigLocal.GermanLanguage);
			comboBoxCategory.BeginUpdate();
			foreach(Category cat in allCategories)
			{
				DevComponents.Editors.ComboItem cItem = new DevComponents.Editors.ComboItem();
				cItem.Text = cat.Name;
				cItem.Image = cat.Image;
				cItem.Tag = cat;
				comboBoxCategory.Items.Add(cItem);
			}
			comboBoxCategory.EndUpdate();
			comboBoxLocation.BeginUpdate();
			foreach (string location in Model.Instance.GetAllAppointmentLocations())
			{
				DevComponents.Editors.ComboItem locItem = new DevComponents.Editors.ComboItem();
				locItem.Text = location;
				comboBoxLocation.Items.Add(locItem);
			}
			comboBoxLocation.EndUpdate();

			// Index 0 is the user's own contacts and index 1 is the shared contacts;
			// FillAvailableContacts tests for index 1.
			comboBoxContactsToDisplay.Items.Clear();
			comboBoxContactsToDisplay.BeginUpdate();
			DevComponents.Editors.ComboItem itemNMC = new DevComponents.Editors.ComboItem();
			itemNMC.Text = Strings.SHOW_MY_CONTACTS;
			comboBoxContactsToDisplay.Items.Add(itemNMC);
			DevComponents.Editors.ComboItem itemNSC = new DevComponents.Editors.ComboItem();
			itemNSC.Text = Strings.SHOW_SHARED_CONTACTS;
			comboBoxContactsToDisplay.Items.Add(itemNSC);
			comboBoxContactsToDisplay.EndUpdate();

			comboBoxReminderType.BeginUpdate();
			comboBoxReminderType.Items.Add(new DevComponents.DotNetBar.ComboBoxItem("COMBO_REMIND_MINUTES", Strings.COMBO_REMIND_MINUTES));
			comboBoxReminderType.Items.Add(new DevComponents.DotNetBar.ComboBoxItem("COMBO_REMIND_HOURS", Strings.COMBO_REMIND_HOURS));
			comboBoxReminderType.Items.Add(new DevComponents.DotNetBar.ComboBoxItem("COMBO_REMIND_DAYS", Strings.COMBO_REMIND_DAYS));
			comboBoxReminderType.EndUpdate();

			comboBoxBusyState.BeginUpdate();
			comboBoxBusyState.Items.Add(new DevComponents.DotNetBar.ComboBoxItem("COMBO_BUSY_BUSY", Strings.COMBO_BUSY_BUSY));
			comboBoxBusyState.Items.Add(new DevComponents.DotNetBar.ComboBoxItem("COMBO_BUSY_FREE", Strings.COMBO_BUSY_FREE));
			comboBoxBusyState.Items.Add(new DevComponents.DotNetBar.ComboBoxItem("COMBO_BUSY_OOO", Strings.COMBO_BUSY_OOO));
			comboBoxBusyState.EndUpdate();

			comboBoxIntervallType.BeginUpdate();
			comboBoxIntervallType.Items.Add(new DevComponents.DotNetBar.ComboBoxItem("COMBO_RECURRING_DAYS", Strings.COMBO_RECURRING_DAYS));
			comboBoxIntervallType.Items.Add(new DevComponents.DotNetBar.ComboBoxItem("COMBO_RECURRING_MONTHS", Strings.COMBO_RECURRING_MONTHS));
			comboBoxIntervallType.Items.Add(new DevComponents.DotNetBar.ComboBoxItem("COMBO_RECURRING_YEARS", Strings.COMBO_RECURRING_YEARS));

			comboBoxIntervallType.EndUpdate();

			// now set initial values in the controls:
			comboBoxBusyState.SelectedIndex = 0;
			// Selecting index 0 assumes that GetAllAppointmentCategories returned at least one
			// category.
			comboBoxCategory.SelectedIndex = 0;
			comboBoxReminderType.SelectedIndex = 0; // minutes
			textBoxReminderValue.Text = "30";
			comboBoxIntervallType.SelectedIndex = 0; // days
			checkBoxAskForEmailNotification.Checked = Controller.ConfigLocal.askForEmailNotification;
			checkBoxReminder.Checked = Controller.ConfigLocal.newAppoDoRemind;
			checkBoxPrivate.Checked = Controller.ConfigLocal.newAppoAndTodoIsPrivate;

			// Both pickers are set before the time lists are rebuilt, because UpdateStartTimeCombo
			// and UpdateEndTimeCombo read their range from Start and End, which take the date from
			// these pickers.
			dateTimePickerStart.Value = DateTime.Today;
			dateTimePickerEnd.Value = DateTime.Today;

			UpdateStartTimeCombo();
			UpdateEndTimeCombo();

			// Rounds up to the next full hour: 14:37 minus 37 minutes gives 14:00, plus one hour
			// gives 15:00. The seconds are kept but dropped by ToShortTimeString. The next line
			// sets the end to that time plus the configured default duration, for example 15:00
			// plus 60 gives 16:00.
			DateTime now = DateTime.Now;
			DateTime curTimeTrunced = now.AddMinutes(-DateTime.Now.Minute);
			DateTime nextFullHour = curTimeTrunced.AddHours(1);
			comboBoxStartTime.Text = nextFullHour.ToShortTimeString();
			// set also default duration
			endTimeComboBox.Text = nextFullHour.AddMinutes(Controller.ConfigLocal.newAppoDuration).ToShortTimeString();
		}

		/// <summary>
		/// Copies the preset appointment over the defaults and does nothing when there is no
		/// preset. An archived preset disables all four tab panels and OK, so only Cancel remains
		/// to leave the dialog.
		/// </summary>
		private void DisplayPresetValues()
		{
			if(presetTemplate == null)
				return;

			if(presetTemplate.Archived)
			{
				this.Text += " (Archived)";
				tabControlPanel1.Enabled = false;
				tabControlPanel5.Enabled = false;
				tabControlPanel6.Enabled = false;
				tabControlPanel7.Enabled = false;
				buttonOk.Enabled = false;
			}

			// Checking the assignment box raises its CheckedChanged handler, which enables the
			// contact controls and may fill the available list. The assigned list is filled
			// afterwards from the copied ids.
			if(presetTemplate.HasAssignedContacts)
			{
				tmpAssignedContacts = presetTemplate.AssignedContactIds;
				checkBoxMakeContactAssignment.Checked = true;
				FillAssignedContacts();
			}
			
			// busy
			comboBoxBusyState.SelectedIndex = (int)presetTemplate.Busy;
			
			// category
			Category cat = Model.Instance.GetAppointmentCategoryForId(presetTemplate.CategoryId);
			// FindString picks the first item whose text starts with the category name. If nothing
			// matches, the index is -1, the selection is cleared and CategoryId returns null.
			if(cat != null)
			{
				int catIndex = comboBoxCategory.FindString(cat.Name);
				comboBoxCategory.SelectedIndex = catIndex;
			}

			// created & changed
			User creationUser = null;
			// The creation labels are set only when the id is present and resolves to a user;
			// otherwise they keep their designer text. The change labels below follow the same
			// rule.
			if(presetTemplate.CreatedByUserId != null)
				creationUser = Model.Instance.GetUserForId(presetTemplate.CreatedByUserId);

			if(creationUser != null)
			{
				labelCreationUser.Text = creationUser.ToString();
				labelCreationTime.Text = presetTemplate.CreationDateTime.ToString();
			}
			
			User changeUser = null;
			if(presetTemplate.LastModifiedByUserId != null)
				changeUser = Model.Instance.GetUserForId(presetTemplate.LastModifiedByUserId);

			if(changeUser != null)
			{
				labelChangeUser.Text = changeUser.ToString();
				labelChangeTime.Text = presetTemplate.TimeStamp.ToString();
			}
			
			// reminder:
			checkBoxReminder.Checked = presetTemplate.DoRemind;

			// time
			endTimeComboBox.Text = presetTemplate.End.ToShortTimeString();
			// Setting the picker values below raises their ValueChanged handlers, which refresh
			// participant busy states. startDateOnEnter is still MinValue here, because the start
			// picker has not been entered, so no end-date shift happens.
			comboBoxStartTime.Text = presetTemplate.Start.ToShortTimeString();
			dateTimePickerEnd.Value = presetTemplate.End.Date;
			dateTimePickerStart.Value = presetTemplate.Start.Date;

			checkBoxFullTime.Checked = presetTemplate.IsAllDayEvent;
			checkBoxPrivate.Checked = presetTemplate.IsPrivate;

			// recurring:
			if(presetTemplate.IsRecurring)
			{
				// Each recurrence property setter writes into its control. ActiveDaysOfWeek only
				// checks boxes, so days not in the preset stay unchecked from the designer state.
				// The radio buttons are then set explicitly from the same flags.
				checkBoxIsRecurring.Checked = true;
				RecurranceStarts = presetTemplate.Recurrance.Start;
				RecurranceEnds = presetTemplate.Recurrance.End;
				ExpiresOn = presetTemplate.Recurrance.ExpiresOn;
				ExpiresAfter = presetTemplate.Recurrance.ExpiresAfter;
				ExpiresNever = presetTemplate.Recurrance.ExpiresNever;
				Occurrences = presetTemplate.Recurrance.Occurrences;
				Intervall = presetTemplate.Recurrance.Intervall;
				OccurrenceType = presetTemplate.Recurrance.Type;
				ActiveDaysOfWeek = presetTemplate.Recurrance.ActiveDaysOfWeek;

				radioButtonEnds.Checked = presetTemplate.Recurrance.ExpiresOn;
				radioButtonEndsOcurrences.Checked = presetTemplate.Recurrance.ExpiresAfter;
				radioButtonEndless.Checked = presetTemplate.Recurrance.ExpiresNever;
				radioButtonOccurrsN.Checked = presetTemplate.Recurrance.Type != IntervallType.SomeWeekdays;
				radioButtonWeekDayOccurrance.Checked = presetTemplate.Recurrance.Type == IntervallType.SomeWeekdays;
			}

			// reminder
			if(presetTemplate.DoRemind)
			{
				// Picks the largest unit that keeps the value small. 30 minutes before start gives
				// minutes and "30". 90 minutes is not below 60 but is below 24 hours, so it gives
				// hours and "1.5". 48 hours gives days and "2".
				TimeSpan span = presetTemplate.Start - presetTemplate.RemindTime;
				if(span.TotalMinutes < 60)
				{
					comboBoxReminderType.SelectedIndex = 0;
					textBoxReminderValue.Text = "" + span.TotalMinutes;
				}
				else if(span.TotalHours < 24)
				{
					comboBoxReminderType.SelectedIndex = 1;
					textBoxReminderValue.Text = "" + span.TotalHours;
				}
				else
				{
					comboBoxReminderType.SelectedIndex = 2;
					textBoxReminderValue.Text = "" + span.TotalDays;
				}
			}

			// general
			textBoxSubject.Text = presetTemplate.Subject(Controller.ApplicationSession.ActingUser, Model.Instance);
			textBoxText.Text = presetTemplate.Body(Controller.ApplicationSession.ActingUser, Model.Instance);
			comboBoxLocation.Text = presetTemplate.Location(Controller.ApplicationSession.ActingUser, Model.Instance);
		}

		/// <summary>
		/// Adds or refreshes one row per write-enabled user, keyed by the user's ItemId, so
		/// repeated calls update rows instead of duplicating them. The row's ImageIndex is the
		/// BusyStatus cast to int, which picks an icon from imageListOccupation;
		/// UpdateOccupationLabels casts it back. Preset participants are checked only when their
		/// row is created, so later refreshes keep the user's own checks.
		/// </summary>
		private void UpdateParticipants()
		{
			InfoItemCollection users = Model.Instance.GetWriteEnabledUsers(false, Controller.ProductInfo.EffectiveLicenses);

			checkedListBoxParticipatingUsers.BeginUpdate();
			foreach(User cur in users.Values)
			{
				ListViewItem item = null;
				if(checkedListBoxParticipatingUsers.Items.ContainsKey(cur.ItemId) == false)
				{
					item = new ListViewItem(cur.RealName);
					item.Name = cur.ItemId;
					item.Tag = cur;
					string toolTipText;
					// The busy state covers the current Start to End span. The tooltip text
					// returned here may hold "header|body", which the MouseMove handler splits.
					User.BusyStatus bs = Model.Instance.GetUsersBusyState(this.editExistingOriginalOccurrenceId, cur, Start, End, 
						Controller.ApplicationSession.ActingUser, out toolTipText, Model.Instance);

					item.ToolTipText = toolTipText;
					item.ImageIndex = (int)bs;

					if(presetParticipants.Contains(cur))
						item.Checked = true;
					checkedListBoxParticipatingUsers.Items.Add(item);
				} else
				{
					item = checkedListBoxParticipatingUsers.Items[cur.ItemId];
					item.Text = cur.RealName;
					string toolTipText;
					User.BusyStatus bs = Model.Instance.GetUsersBusyState(this.editExistingOriginalOccurrenceId, cur, Start, End, 
						Controller.ApplicationSession.ActingUser, out toolTipText, Model.Instance);

					item.ToolTipText = toolTipText;
					item.ImageIndex = (int)bs;
				}
			}
			checkedListBoxParticipatingUsers.EndUpdate();
		}

		/// <summary>
		/// Rebuilds the start time list from the day-start hour on the start date to the day-end
		/// hour on the end date, in steps of the configured interval. With 8, 18 and 30 minutes on
		/// one date this gives 08:00, 08:30 … 18:00, which is 21 entries. A span of several days
		/// runs through the night hours, so times repeat. The interval must be positive or the loop
		/// never advances.
		/// </summary>
		private void UpdateStartTimeCombo()
		{
			DateTime from = new DateTime(Start.Year, Start.Month, Start.Day, Controller.ConfigLocal.mainViewDayStartHour, 0, 0);
			DateTime to = new DateTime(End.Year, End.Month, End.Day, Controller.ConfigLocal.mainViewDayEndHour, 0, 0);
			this.comboBoxStartTime.BeginUpdate();
			this.comboBoxStartTime.Items.Clear();
			for(DateTime cur = from; cur <= to; cur = cur.AddMinutes(Controller.ConfigLocal.mainViewIntervallMinutes))
			{
				comboBoxStartTime.Items.Add(cur.ToShortTimeString());
			}
			this.comboBoxStartTime.EndUpdate();
		}

		/// <summary>
		/// Same range as UpdateStartTimeCombo, but any exception, such as an hour outside 0–23 in
		/// the DateTime constructor, is logged and the list keeps whatever was built.
		/// </summary>
		private void UpdateEndTimeCombo()
		{
			try
			{
				DateTime from = new DateTime(Start.Year, Start.Month, Start.Day, Controller.ConfigLocal.mainViewDayStartHour, 0, 0);
				DateTime to = new DateTime(End.Year, End.Month, End.Day, Controller.ConfigLocal.mainViewDayEndHour, 0, 0);
				this.endTimeComboBox.BeginUpdate();
				this.endTimeComboBox.Items.Clear();
				for(DateTime cur = from; cur <= to; cur = cur.AddMinutes(Controller.ConfigLocal.mainViewIntervallMinutes))
				{
					endTimeComboBox.Items.Add(cur.ToShortTimeString());
				}
				this.endTimeComboBox.EndUpdate();
			}
			catch(Exception ex)
			{
				Debug.WriteLogLine(ex);
			}
		}

		/// <summary>
		/// Shows the occupied warning when any checked participant's icon index reads back as
		/// NonBlockingAppointment or BlockingAppointment. The loop stops at the first match.
		/// </summary>
		private void UpdateOccupationLabels()
		{
			try
			{
				someUsersOccupied = false;
				if(checkedListBoxParticipatingUsers.CheckedItems != null && checkedListBoxParticipatingUsers.CheckedItems.Count > 0)
				{
					foreach(ListViewItem item in this.checkedListBoxParticipatingUsers.CheckedItems)
					{
						User.BusyStatus bs = (User.BusyStatus)item.ImageIndex;
						if(bs == User.BusyStatus.NonBlockingAppointment ||
							bs == User.BusyStatus.BlockingAppointment)
						{
							someUsersOccupied = true;
							break;
						}
					}
				}
				labelOccupiedImage.Visible = someUsersOccupied;
				labelOccupiedText.Visible = someUsersOccupied;
			} 
			catch(Exception)
			{
			}
		}

		/// <summary>
		/// Validates the controls in a fixed order and returns false at the first failure, leaving
		/// that error icon set. Each passing step clears its own icon, and valid times are
		/// rewritten in short-time form. The Leave handlers ignore the result and use it only for
		/// the icons.
		/// </summary>
		private bool CheckForErrors()
		{
			try
			{
				DateTime startTime = EvbeBex.Utilities.GetTimeForText(comboBoxStartTime.Text);
				DateTime endTime = EvbeBex.Utilities.GetTimeForText(endTimeComboBox.Text);
				DateTime start = dateTimePickerStart.Value;
				DateTime end = dateTimePickerEnd.Value;

				// GetTimeForText returns MinValue for text it cannot read, so MinValue is treated
				// as invalid input.
				if(startTime == DateTime.MinValue)
				{
					startTimeEP.SetError(comboBoxStartTime, "!");
					return false;
				}
				else
				{
					startTimeEP.SetError(comboBoxStartTime, "");
					comboBoxStartTime.Text = startTime.ToShortTimeString();
				}
				if(endTime == DateTime.MinValue)
				{
					endTimeEP.SetError(endTimeComboBox, "!");
					return false;
				}
				else
				{
					endTimeEP.SetError(endTimeComboBox, "");
					endTimeComboBox.Text = endTime.ToShortTimeString();
				}
				// Times are compared only on the same date. 10:00 to 09:30 on one day fails, but
				// 10:00 to 09:30 on the next day passes.
				if(end.Date == start.Date)
				{
					if(endTime <= startTime)
					{
						startTimeEP.SetError(comboBoxStartTime, Strings.APPO_VIEW_END_BEFORE_START);
						endTimeEP.SetError(endTimeComboBox, Strings.APPO_VIEW_END_BEFORE_START);
						return false;
					}
					else
					{
						startTimeEP.SetError(comboBoxStartTime, "");
						endTimeEP.SetError(endTimeComboBox, "");
					}
				}
				// Compares the full picker values, including their time of day.
				if(end < start)
				{
					endDateEP.SetError(dateTimePickerEnd, Strings.APPO_VIEW_END_BEFORE_START);
					return false;
				} 
				else
				{
					endDateEP.SetError(dateTimePickerEnd, "");
				}

				// The reminder value only has to parse as a double; no range is checked.
				if(checkBoxReminder.Checked)
				{
					double val;
					if(double.TryParse(textBoxReminderValue.Text, out val) == false)
					{
						reminderValueEP.SetError(textBoxReminderValue, "!");
						return false;
					}
					else
					{
						reminderValueEP.SetError(textBoxReminderValue, "");
					}
				}

				// The weekday pattern needs at least one checked day.
				if(checkBoxIsRecurring.Checked && radioButtonWeekDayOccurrance.Checked)
				{
					if(!checkBoxMonday.Checked && !checkBoxTuesday.Checked && !checkBoxWednesday.Checked
						&& !checkBoxThursday.Checked && !checkBoxFriday.Checked && !checkBoxSaturday.Checked && !checkBoxSunday.Checked)
					{
						string error = "At least one day of week has to be checked."; 
						dayOfWeekEP.SetError(radioButtonWeekDayOccurrance, error);
						return false;
					}
					else
					{
						dayOfWeekEP.SetError(radioButtonWeekDayOccurrance, "");
					}
				}
				return true;
			}
			catch(System.Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Enables or disables every contact assignment control together.
		/// </summary>
		private void SetContactEnabled(bool enabled)
		{
			comboBoxContactsToDisplay.Enabled = enabled;
			listBoxAllContacts.Enabled = enabled;
			listBoxAssignedContacts.Enabled = enabled;
			buttonMoveContactRight.Enabled = enabled;
			buttonMoveContactLeft.Enabled = enabled;
		}

		// refil assigned contacts list box:

		private void FillAssignedContacts()
		{
			// Ids that no longer resolve to a contact are skipped in the list, but they stay in
			// tmpAssignedContacts.
			listBoxAssignedContacts.BeginUpdate();
			listBoxAssignedContacts.Items.Clear();

			if(tmpAssignedContacts != null)
			{
				foreach(string contactId in tmpAssignedContacts)
				{
					Contact contact = Model.Instance.GetContactForContactId(contactId);
					if(contact != null)
					{
						listBoxAssignedContacts.Items.Add(contact);
					}
				}
			}
			listBoxAssignedContacts.EndUpdate();
		}
		// refill available contacts list box:

		private void FillAvailableContacts()
		{
			// Loads the chosen source, shared contacts for index 1 and the user's own contacts
			// otherwise. It then drops contacts already in the assigned list, comparing with
			// Contains on the list items.
			InfoItemCollection allContacts = new InfoItemCollection("contacts");

			// show shared contacts
			if(comboBoxContactsToDisplay.SelectedIndex == 1)
			{
				allContacts = Model.Instance.GetReadEnabledUsersContacts(
					Controller.ApplicationSession.ActingUser, "", "", Controller.ProductInfo.EffectiveLicenses);
			} 
			else // my contacts
			{
				// The collection is passed by ref and also replaced with the return value.
				allContacts = Controller.ApplicationSession.ActingUser.GetContacts(Controller.ApplicationSession.ActingUser,
					"", false, ref allContacts, 
					Model.Instance.ContactViewFilter);
			}

			// filter out contacts that are already assigned:
			List<Contact> availableContacts = new List<Contact>(allContacts.Count);
			foreach(Contact cur in allContacts.Values)
			{
				if(listBoxAssignedContacts.Items.Contains(cur) == false)
				{
					availableContacts.Add(cur);
				}
			}

			// fill available listbox
			Contact[] availableArray = new Contact[availableContacts.Count];
			availableContacts.CopyTo(availableArray, 0);

			listBoxAllContacts.BeginUpdate();
			listBoxAllContacts.Items.Clear();
			listBoxAllContacts.Items.AddRange(availableArray);
			listBoxAllContacts.EndUpdate();
		}
		#endregion

		#region public properties
		public string ExistingOriginalOccurrenceId
		{
			get { return editExistingOriginalOccurrenceId; }
		}
		/// <summary>
		/// Combines the date from the picker with the hour and minute parsed from the combo text,
		/// with seconds set to zero. Text that cannot be read comes back from GetTimeForText as
		/// MinValue, so it yields midnight on the picked date.
		/// </summary>
		public DateTime Start
		{
			get 
			{ 
				DateTime StartTime = EvbeBex.Utilities.GetTimeForText(comboBoxStartTime.Text);
				DateTime startDate = dateTimePickerStart.Value;
				return new DateTime(startDate.Year, startDate.Month, startDate.Day, StartTime.Hour, StartTime.Minute, 0);
			}
		}

		/// <summary>
		/// Built the same way as Start, from the end picker and the end time combo.
		/// </summary>
		public DateTime End
		{
			get 
			{ 
				DateTime EndTime = EvbeBex.Utilities.GetTimeForText(endTimeComboBox.Text);
				DateTime endDate = dateTimePickerEnd.Value;
				return new DateTime(endDate.Year, endDate.Month, endDate.Day, EndTime.Hour, EndTime.Minute, 0);
			}
		}

		/// <summary>
		/// Returns null when nothing is selected, because the cast of a null SelectedItem throws
		/// and the exception is logged.
		/// </summary>
		public string CategoryId
		{ 
			get
			{ 
				try 
				{
					Category cat = (Category)((DevComponents.Editors.ComboItem)comboBoxCategory.SelectedItem).Tag; 
					return cat.ItemId;
				}
				catch(System.Exception ex)
				{
					Debug.WriteLogLine(ex);
					return null;
				}
			}
		}
		public string Subject
		{ 
			get { return textBoxSubject.Text; }
		}

		public string LocationText
		{ 
			get { return comboBoxLocation.Text; }
		}

		// busy state as number from enumeration Busy
		public Appointment.BusyStatus Busy
		{ 
			// The selected index is cast straight to the enum, so the order of the items added in
			// DisplayDefaultValues must match the enum values.
			get { return (Appointment.BusyStatus)comboBoxBusyState.SelectedIndex; }
		}

		public string Body
		{ 
			get { return textBoxText.Text; }
		}

		public bool DoRemind
		{ 
			get { return checkBoxReminder.Checked; }
		}

		/// <summary>
		/// Subtracts the entered value from Start in the unit chosen by the reminder type index.
		/// With Start at 15:00, "30" in minutes gives 14:30 and "1.5" in hours gives 13:30. Text
		/// that does not parse makes the method return MinValue.
		/// </summary>
		public DateTime RemindTime
		{ 
			get 
			{ 
				try 
				{
					DateTime returnValue = Start;
					double value = double.Parse(this.textBoxReminderValue.Text);
					if(this.comboBoxReminderType.SelectedIndex == 0)
					{
						returnValue = returnValue.AddMinutes(-value);
					}
					if(this.comboBoxReminderType.SelectedIndex == 1)
					{
						returnValue = returnValue.AddHours(-value);
					}

					if(this.comboBoxReminderType.SelectedIndex == 2)
					{
						returnValue = returnValue.AddDays(-value);
					}
					return returnValue;
				}
				catch(Exception)
				{
					return DateTime.MinValue;
				}
			}
		}
		public bool IsPrivate
		{ 
			get { return checkBoxPrivate.Checked; }
		}
		public bool IsAllDayEvent
		{ 
			get { return checkBoxFullTime.Checked; }
		}

		public bool IsRecurring
		{ 
			get { return checkBoxIsRecurring.Checked; }
			set { checkBoxIsRecurring.Checked = value; }
		}
		public DateTime RecurranceStarts
		{ 
			get { return dateTimePickerStartRecurring.Value; }
			set { dateTimePickerStartRecurring.Value = value; }
		}

		public DateTime RecurranceEnds
		{ 
			// if setting 00.00. the recurring event would not display on the 23.30! // end appointment at end of day:
			get { DateTime endDate = dateTimePickerEndRecurring.Value; return (endDate.Date).AddDays(1).AddMinutes(-1); }
			// The getter moves any picked value to 23:59 of that day. The setter skips MinValue
			// and MaxValue, which a DateTimePicker cannot hold.
			set { if(value > DateTime.MinValue && value < DateTime.MaxValue) dateTimePickerEndRecurring.Value = value; }
		}

		public bool ExpiresOn
		{
			get { return radioButtonEnds.Checked; }
			set { radioButtonEnds.Checked = value; }
		}
		public bool ExpiresAfter
		{
			get { return radioButtonEndsOcurrences.Checked; }
			set { radioButtonEndsOcurrences.Checked = value; }
		}

		public bool ExpiresNever
		{
			get { return radioButtonEndless.Checked; }
			set { radioButtonEndless.Checked = value; }
		}

		public int Occurrences
		{
			get { return (int)numericUpDownOccurrences.Value; }
			set 
			{
				// Values outside the control's range are ignored; the designer sets the minimum to
				// 1.
				if((decimal)value >= numericUpDownOccurrences.Minimum && (decimal)value <= numericUpDownOccurrences.Maximum)
						numericUpDownOccurrences.Value = (decimal)value; 
			}
		}

		public int Intervall
		{
			get { return (int)numericUpDownN.Value; }
			// Unlike Occurrences, there is no range check here; NumericUpDown throws for a value
			// outside its range.
			set { numericUpDownN.Value = (decimal)value; }
		}

		//depending on radioButton choice:
		public IntervallType OccurrenceType
		{ 
			// The weekday radio wins. Otherwise combo index 0, 1 or 2 maps to days, months or
			// years, and any other index falls back to NDays.
			get 
			{ 
				if(radioButtonWeekDayOccurrance.Checked)
					return EvbeBex.ModelClasses.IntervallType.SomeWeekdays;
				else
				{
					switch(comboBoxIntervallType.SelectedIndex)
					{
						case 0 : return EvbeBex.ModelClasses.IntervallType.NDays;
						case 1 : return EvbeBex.ModelClasses.IntervallType.NMonths;
						case 2 : return EvbeBex.ModelClasses.IntervallType.NYears;
						default: return EvbeBex.ModelClasses.IntervallType.NDays;
					}
					
				}
			}
			set
			{
				// Each case checks the matching radio; any other value leaves the controls
				// unchanged.
				switch(value)
				{
					case IntervallType.NDays: radioButtonOccurrsN.Checked = true; comboBoxIntervallType.SelectedIndex = 0; break;
					case IntervallType.NMonths: radioButtonOccurrsN.Checked = true; comboBoxIntervallType.SelectedIndex = 1; break;
					case IntervallType.NYears: radioButtonOccurrsN.Checked = true; comboBoxIntervallType.SelectedIndex = 2; break;
					case IntervallType.SomeWeekdays: radioButtonWeekDayOccurrance.Checked = true; break;
				}
				
			}
		}

		/// <summary>
		/// The getter lists checked days from Sunday to Saturday, so it can return an empty array.
		/// </summary>
		public DayOfWeek[] ActiveDaysOfWeek
		{
			get 
			{
				List<DayOfWeek> returnValue = new List<DayOfWeek>();
				if(checkBoxSunday.Checked)
					returnValue.Add(DayOfWeek.Sunday);
				if(checkBoxMonday.Checked)
					returnValue.Add(DayOfWeek.Monday);
				if(checkBoxTuesday.Checked)
					returnValue.Add(DayOfWeek.Tuesday);
				if(checkBoxWednesday.Checked)
					returnValue.Add(DayOfWeek.Wednesday);
				if(checkBoxThursday.Checked)
					returnValue.Add(DayOfWeek.Thursday);
				if(checkBoxFriday.Checked)
					returnValue.Add(DayOfWeek.Friday);
				if(checkBoxSaturday.Checked)
					returnValue.Add(DayOfWeek.Saturday);
				return  returnValue.ToArray();
			}

			// Only checks boxes and never unchecks them, so days missing from the array keep their
			// current state.
			set 
			{ 
				foreach(DayOfWeek dow in value)
				{
					if(dow == DayOfWeek.Sunday)
						checkBoxSunday.Checked = true;
					if(dow == DayOfWeek.Monday)
						checkBoxMonday.Checked = true;
					if(dow == DayOfWeek.Tuesday)
						checkBoxTuesday.Checked = true;
					if(dow == DayOfWeek.Wednesday)
						checkBoxWednesday.Checked = true;
					if(dow == DayOfWeek.Thursday)
						checkBoxThursday.Checked = true;
					if(dow == DayOfWeek.Friday)
						checkBoxFriday.Checked = true;
					if(dow == DayOfWeek.Saturday)
						checkBoxSaturday.Checked = true;
				}
			}
		}

		public List<User> PresetParticipants
		{ 
			set 
			{ 
				presetParticipants = value; 
			}
		}

		public Appointment PresetTemplate
		{ 
			set 
			{ 
				presetTemplate = value; 
			}
		}

		/// <summary>
		/// Returns the User stored in the Tag of each checked row.
		/// </summary>
		public List<User> Participants
		{ 
			get 
			{ 
				List<User> returnValue = new List<User>();
				foreach(ListViewItem item in checkedListBoxParticipatingUsers.CheckedItems)
				{
					returnValue.Add((User)item.Tag);
				}
				return returnValue;
			}
		}

		public string[] ParticipantsIds
		{ 
			get 
			{ 
				// Participants is read twice, and each read builds a fresh list from the checked
				// rows.
				string[] returnValue = new string[Participants.Count];
				int currentIndex = 0;
				foreach(User u in Participants)
				{
					returnValue[currentIndex] = u.ItemId;
					currentIndex++;
				}
				return returnValue;
			}
		}

		public bool AskForEmailNotification { get { return checkBoxAskForEmailNotification.Checked; } }

		public string[] AssignedContacts
		{
			get 
			{ 
				// Null means no assignment was requested, even if ids were collected.
				return checkBoxMakeContactAssignment.Checked ? tmpAssignedContacts : null;
			}
		}
		#endregion

		#region event handlers

		/// <summary>
		/// The order matters: defaults first so the lists and times exist, participants next using
		/// the default span, and the preset last so it overrides both. The preset setters raise
		/// change handlers that refresh participants again.
		/// </summary>
		private void AppointmentViewNG_Load(object sender, EventArgs e)
		{
			DisplayDefaultValues();
			UpdateParticipants();
			DisplayPresetValues();
			this.ActiveControl = this.textBoxSubject;
		}

		/// <summary>
		/// Only hides the time combos; Start and End still read their text.
		/// </summary>
		private void checkBoxIsAllDay_CheckedChanged(object sender, EventArgs e)
		{
			this.comboBoxStartTime.Visible = !checkBoxFullTime.Checked;
			this.endTimeComboBox.Visible = !checkBoxFullTime.Checked;
		}

		/// <summary>
		/// Keeps the duration when the start time moves. If the baseline is 09:00, the end is 10:30
		/// and the new start is 11:00, the 1:30 difference puts the end at 12:30, and the baseline
		/// becomes 11:00. An end past midnight is shown as its clock time, and the end date is not
		/// changed.
		/// </summary>
		private void HandleStartTimeChanged(object sender, EventArgs e)
		{
			try
			{
				endTimeComboBox.CompanionStartTime = Start;
				if(!string.IsNullOrEmpty(endTimeComboBox.Text) && !string.IsNullOrEmpty(comboBoxStartTime.Text) && startTimeOnEnter != DateTime.MinValue)
				{
					DateTime end = Utilities.GetTimeForText(endTimeComboBox.Text);
					TimeSpan diffToEnd = (end - startTimeOnEnter);
					DateTime newStart = Utilities.GetTimeForText(comboBoxStartTime.Text);
					DateTime newEnd = (newStart.Add(diffToEnd));
					endTimeComboBox.Text = newEnd.ToShortTimeString();
					startTimeOnEnter = newStart;
				}
				UpdateParticipants();
				UpdateOccupationLabels();
			} 
			catch(Exception ex)
			{
				Debug.WriteLogLine(ex);
			}
		}

		/// <summary>
		/// Records the baseline for the duration shift and clears any old error icon.
		/// </summary>
		private void comboBoxStartTime_Enter(object sender, EventArgs e)
		{
			startTimeOnEnter = Utilities.GetTimeForText(this.comboBoxStartTime.Text);
			startTimeEP.SetError(comboBoxStartTime, "");
		}

		/// <summary>
		/// Validation runs first, so the text is already in short-time form when the shift reads
		/// it.
		/// </summary>
		private void comboBoxStartTime_Leave(object sender, EventArgs e)
		{
			CheckForErrors();
			HandleStartTimeChanged(sender, e);
		}

		private void endTimeComboBox_Enter(object sender, EventArgs e)
		{
			endTimeEP.SetError(endTimeComboBox, "");
		}

		private void endTimeComboBox_Leave(object sender, EventArgs e)
		{
			CheckForErrors();
		}

		/// <summary>
		/// The recurrence start follows Start, and busy states are refreshed for the new span.
		/// </summary>
		private void endTimeComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			dateTimePickerStartRecurring.Value = Start;
			UpdateParticipants();
			UpdateOccupationLabels();
		}

		/// <summary>
		/// Baseline for the end-date shift in dateTimePickerStart_ValueChanged.
		/// </summary>
		private void dateTimePickerStart_Enter(object sender, EventArgs e)
		{
			this.startDateOnEnter = dateTimePickerStart.Value;
		}
		
		private void dateTimePickerStart_Leave(object sender, System.EventArgs e)
		{
			CheckForErrors();
		}

		/// <summary>
		/// Moves the end date by the same amount as the start date, so a Monday to Wednesday span
		/// moved to Tuesday ends on Thursday. Setting the end picker raises its own ValueChanged
		/// handler as well.
		/// </summary>
		private void dateTimePickerStart_ValueChanged(object sender, EventArgs e)
		{
			dateTimePickerStartRecurring.Value = Start;
			endTimeComboBox.CompanionStartTime = Start;
			if(this.startDateOnEnter != DateTime.MinValue)
			{
				DateTime end = dateTimePickerEnd.Value;
				TimeSpan diffToEnd = end - startDateOnEnter;
				DateTime newStart = dateTimePickerStart.Value;
				DateTime newEnd = newStart.Add(diffToEnd);
				dateTimePickerEnd.Value = newEnd;
				this.startDateOnEnter = newStart;
			}
			UpdateParticipants();
			UpdateOccupationLabels();
		}

		private void dateTimePickerEnd_Leave(object sender, System.EventArgs e)
		{
			CheckForErrors();
		}

		/// <summary>
		/// Passes the end date to the end time combo and refreshes the busy states.
		/// </summary>
		private void dateTimePickerEnd_ValueChanged(object sender, System.EventArgs e)
		{
			endTimeComboBox.EndDatePart = dateTimePickerEnd.Value;
			UpdateParticipants();
			UpdateOccupationLabels();
		}

		/// <summary>
		/// The reminder inputs are usable only while the reminder is on.
		/// </summary>
		private void checkBoxReminder_CheckedChanged(object sender, System.EventArgs e)
		{
			textBoxReminderValue.Enabled = checkBoxReminder.Checked;
			comboBoxReminderType.Enabled = checkBoxReminder.Checked;
		}
		private void textBoxReminderValue_Enter(object sender, System.EventArgs e)
		{
			reminderValueEP.SetError(textBoxReminderValue, "");
		}

		private void textBoxReminderValue_Leave(object sender, System.EventArgs e)
		{
			CheckForErrors();
		}

		/// <summary>
		/// Both recurrence groups are usable only while the recurring box is checked.
		/// </summary>
		private void checkBoxIsRecurring_CheckedChanged(object sender, System.EventArgs e)
		{
			groupBoxStartEnd.Enabled = checkBoxIsRecurring.Checked;
			groupBoxOccurrence.Enabled = checkBoxIsRecurring.Checked; 
		}

		/// <summary>
		/// The three end-mode handlers share one rule: the end date picker is enabled for "ends on"
		/// and the count is enabled for "ends after".
		/// </summary>
		private void radioButtonEnds_CheckedChanged_CheckedChanged(object sender, System.EventArgs e)
		{
			dateTimePickerEndRecurring.Enabled = radioButtonEnds.Checked;
			numericUpDownOccurrences.Enabled = radioButtonEndsOcurrences.Checked;
		}

		private void radioButtonEndsOcurrences_CheckedChanged(object sender, System.EventArgs e)
		{
			dateTimePickerEndRecurring.Enabled = radioButtonEnds.Checked;
			numericUpDownOccurrences.Enabled = radioButtonEndsOcurrences.Checked;
		}

		private void radioButtonEndless_CheckedChanged(object sender, System.EventArgs e)
		{
			dateTimePickerEndRecurring.Enabled = radioButtonEnds.Checked;
			numericUpDownOccurrences.Enabled = radioButtonEndsOcurrences.Checked; 
		}

		/// <summary>
		/// Enables the interval controls or the weekday boxes, reading both radios. Only this radio
		/// has a handler for this.
		/// </summary>
		private void radioButtonOccurrsN_CheckedChanged(object sender, System.EventArgs e)
		{
			numericUpDownN.Enabled = radioButtonOccurrsN.Checked;
			comboBoxIntervallType.Enabled = radioButtonOccurrsN.Checked; 
			checkBoxMonday.Enabled = radioButtonWeekDayOccurrance.Checked; 
			checkBoxTuesday.Enabled = radioButtonWeekDayOccurrance.Checked; 
			checkBoxWednesday.Enabled = radioButtonWeekDayOccurrance.Checked; 
			checkBoxThursday.Enabled = radioButtonWeekDayOccurrance.Checked; 
			checkBoxFriday.Enabled = radioButtonWeekDayOccurrance.Checked; 
			checkBoxSaturday.Enabled = radioButtonWeekDayOccurrance.Checked; 
			checkBoxSunday.Enabled = radioButtonWeekDayOccurrance.Checked; 
		}

		private void checkedListBoxParticipatingUsers_ItemChecked(object sender, System.Windows.Forms.ItemCheckedEventArgs e)
		{
			UpdateOccupationLabels();
		}

		/// <summary>
		/// Splits the row's tooltip at "|" into header and body; text that does not split into
		/// exactly two parts becomes the whole body. The tooltip is replaced only when its text
		/// changes, so moving inside one row does not show it again. Empty text hides it.
		/// </summary>
		private void checkedListBoxParticipatingUsers_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			ListViewItem item = null;			
			item = checkedListBoxParticipatingUsers.GetItemAt(e.Location.X, e.Location.Y);
			string headerText = "";
			string bodyText = "";
			if(item != null)
			{
				bodyText = item.ToolTipText;
				if(!string.IsNullOrEmpty(bodyText))
				{
					string[] splits = bodyText.Split(new string[]{"|"}, StringSplitOptions.RemoveEmptyEntries);
					if(splits.Length == 2)
					{
						headerText = splits[0];
						bodyText = splits[1];
					}
				}				
				
			}
			DevComponents.DotNetBar.SuperTooltipInfo superooltipInfo = toolTip.GetSuperTooltip(checkedListBoxParticipatingUsers);
			string curHeader = superooltipInfo == null ? null : superooltipInfo.HeaderText;
			string curBody = superooltipInfo == null ? null : superooltipInfo.BodyText;
			if(curHeader != headerText || curBody != bodyText)
			{
				DevComponents.DotNetBar.SuperTooltipInfo newToolTip = new SuperTooltipInfo();
				newToolTip.HeaderText = headerText;
				newToolTip.BodyText = bodyText;
				toolTip.SetSuperTooltip(this.checkedListBoxParticipatingUsers, newToolTip);
				if(!string.IsNullOrEmpty(bodyText))
					toolTip.ShowTooltip(checkedListBoxParticipatingUsers);
				else
					toolTip.HideTooltip();
			}
		}

		/// <summary>
		/// When the box is first checked and the available list is empty, it switches to shared
		/// contacts, which raises SelectedIndexChanged. The explicit fill also covers the case
		/// where index 1 was already selected and no event fires.
		/// </summary>
		private void checkBoxMakeContactAssignment_CheckedChanged(object sender, System.EventArgs e)
		{
			SetContactEnabled(checkBoxMakeContactAssignment.Checked);
			if(checkBoxMakeContactAssignment.Checked && listBoxAllContacts.Items.Count == 0)
			{
				comboBoxContactsToDisplay.SelectedIndex = 1;
				FillAvailableContacts();
			}
		}

		private void comboBoxContactsToDisplay_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			FillAvailableContacts();
		}

		/// <summary>
		/// The new id list is the assigned contacts plus the selected available ones. The assigned
		/// list is refilled first, so the available list then filters them out.
		/// </summary>
		private void buttonMoveContactRight_Click(object sender, System.EventArgs e)
		{
			List<string> tmpIds = new List<string>();
			foreach(Contact cur in listBoxAssignedContacts.Items)
			{
				tmpIds.Add(cur.ItemId);
			}
			foreach(Contact cur in listBoxAllContacts.SelectedItems)
			{
				tmpIds.Add(cur.ItemId);
			}
			this.tmpAssignedContacts = tmpIds.ToArray();

			// refill both lists:
			FillAssignedContacts();
			FillAvailableContacts();
		}

		private void buttonMoveContactLeft_Click(object sender, System.EventArgs e)
		{
			try
			{
				// The selection is copied first, because removing items while iterating
				// SelectedItems would change the collection being walked.
				Contact[] assignedContactsToRemove = new Contact[listBoxAssignedContacts.SelectedItems.Count];
				listBoxAssignedContacts.SelectedItems.CopyTo(assignedContactsToRemove, 0);
				foreach(Contact cur in assignedContactsToRemove)
				{
					listBoxAssignedContacts.Items.Remove(cur);
				}
				FillAvailableContacts();
				// update assigned contacts Ids:
				List<string> tmpIds = new List<string>();
				foreach(Contact cur in listBoxAssignedContacts.Items)
				{
					tmpIds.Add(cur.ItemId);
				}
				foreach(Contact cur in listBoxAllContacts.SelectedItems)
				{
					tmpIds.Add(cur.ItemId);
				}
				tmpAssignedContacts = tmpIds.ToArray();
			}
			catch(Exception ex)
			{
				Debug.WriteLogLine(ex);
			}
		}

		/// <summary>
		/// OnOk is raised before Close, so handlers can still read the entered values through the
		/// properties.
		/// </summary>
		private void buttonOk_Click(object sender, EventArgs e)
		{
			if(OnOkEventHandler != null && OnOkEventHandler.GetInvocationList().Length > 0)
				OnOkEventHandler(this, e);
			this.Close();
		}

		/// <summary>
		/// Handlers are raised before the form closes, as with OK.
		/// </summary>
		private void buttonCancel_Click(object sender, EventArgs e)
		{
			if(OnCancelEventHandler != null && OnCancelEventHandler.GetInvocationList().Length > 0)
				OnCancelEventHandler(this, e);
			this.Close();
		}

		#endregion

		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposes the designer component container only on an explicit dispose, then lets the
			// base form clean up.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AppointmentViewNG));
            this.buttonCancel = new DevComponents.DotNetBar.ButtonX();
            this.buttonOk = new DevComponents.DotNetBar.ButtonX();
            this.tabControl2 = new DevComponents.DotNetBar.TabControl();
            this.tabControlPanel1 = new DevComponents.DotNetBar.TabControlPanel();
            this.comboBoxCategory = new Gartarel.Components.CategorieComboBoxNG();
            this.comboBoxStartTime = new System.Windows.Forms.ComboBox();
            this.labelOccupiedText = new System.Windows.Forms.Label();
            this.labelOccupiedImage = new System.Windows.Forms.Label();
            this.textBoxText = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.labelX7 = new DevComponents.DotNetBar.LabelX();
            this.textBoxSubject = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.labelX6 = new DevComponents.DotNetBar.LabelX();
            this.checkBoxPrivate = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.labelX5 = new DevComponents.DotNetBar.LabelX();
            this.comboBoxLocation = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.labelX4 = new DevComponents.DotNetBar.LabelX();
            this.labelX3 = new DevComponents.DotNetBar.LabelX();
            this.comboBoxBusyState = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.comboBoxReminderType = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.textBoxReminderValue = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.checkBoxReminder = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.dateTimePickerEnd = new System.Windows.Forms.DateTimePicker();
            this.dateTimePickerStart = new System.Windows.Forms.DateTimePicker();
            this.labelX2 = new DevComponents.DotNetBar.LabelX();
            this.labelX1 = new DevComponents.DotNetBar.LabelX();
            this.checkBoxFullTime = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.endTimeComboBox = new Gartarel.Components.EndTimeComboBox();
            this.tabItem1 = new DevComponents.DotNetBar.TabItem(this.components);
            this.tabControlPanel7 = new DevComponents.DotNetBar.TabControlPanel();
            this.groupPanel3 = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.buttonMoveContactLeft = new DevComponents.DotNetBar.ButtonX();
            this.buttonMoveContactRight = new DevComponents.DotNetBar.ButtonX();
            this.labelX11 = new DevComponents.DotNetBar.LabelX();
            this.listBoxAssignedContacts = new System.Windows.Forms.ListBox();
            this.listBoxAllContacts = new System.Windows.Forms.ListBox();
            this.comboBoxContactsToDisplay = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.checkBoxMakeContactAssignment = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.tabItem4 = new DevComponents.DotNetBar.TabItem(this.components);
            this.tabControlPanel5 = new DevComponents.DotNetBar.TabControlPanel();
            this.groupBoxOccurrence = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.checkBoxSunday = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.checkBoxSaturday = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.checkBoxFriday = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.checkBoxThursday = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.checkBoxWednesday = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.checkBoxTuesday = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.checkBoxMonday = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.radioButtonWeekDayOccurrance = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.comboBoxIntervallType = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.numericUpDownN = new System.Windows.Forms.NumericUpDown();
            this.radioButtonOccurrsN = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.groupBoxStartEnd = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.labelX10 = new DevComponents.DotNetBar.LabelX();
            this.numericUpDownOccurrences = new System.Windows.Forms.NumericUpDown();
            this.dateTimePickerEndRecurring = new System.Windows.Forms.DateTimePicker();
            this.radioButtonEndless = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.radioButtonEndsOcurrences = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.radioButtonEnds = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.dateTimePickerStartRecurring = new System.Windows.Forms.DateTimePicker();
            this.labelX9 = new DevComponents.DotNetBar.LabelX();
            this.labelX8 = new DevComponents.DotNetBar.LabelX();
            this.checkBoxIsRecurring = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.tabItem2 = new DevComponents.DotNetBar.TabItem(this.components);
            this.tabControlPanel6 = new DevComponents.DotNetBar.TabControlPanel();
            this.checkBoxAskForEmailNotification = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.labelCreationTime = new System.Windows.Forms.Label();
            this.labelChangeUser = new System.Windows.Forms.Label();
            this.labelChangeTime = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.labelCreationUser = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.checkedListBoxParticipatingUsers = new DevComponents.DotNetBar.Controls.ListViewEx();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.imageListOccupation = new System.Windows.Forms.ImageList(this.components);
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.tabItem3 = new DevComponents.DotNetBar.TabItem(this.components);
            this.toolTip = new DevComponents.DotNetBar.SuperTooltip();
            ((System.ComponentModel.ISupportInitialize)(this.tabControl2)).BeginInit();
            this.tabControl2.SuspendLayout();
            this.tabControlPanel1.SuspendLayout();
            this.tabControlPanel7.SuspendLayout();
            this.groupPanel3.SuspendLayout();
            this.tabControlPanel5.SuspendLayout();
            this.groupBoxOccurrence.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownN)).BeginInit();
            this.groupBoxStartEnd.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownOccurrences)).BeginInit();
            this.tabControlPanel6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            this.buttonCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOk
            // 
            this.buttonOk.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // tabControl2
            // 
            this.tabControl2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(194)))), ((int)(((byte)(217)))), ((int)(((byte)(247)))));
            this.tabControl2.CanReorderTabs = true;
            this.tabControl2.Controls.Add(this.tabControlPanel7);
            this.tabControl2.Controls.Add(this.tabControlPanel6);
            this.tabControl2.Controls.Add(this.tabControlPanel1);
            this.tabControl2.Controls.Add(this.tabControlPanel5);
            resources.ApplyResources(this.tabControl2, "tabControl2");
            this.tabControl2.Name = "tabControl2";
            this.tabControl2.SelectedTabFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.tabControl2.SelectedTabIndex = 0;
            this.tabControl2.Style = DevComponents.DotNetBar.eTabStripStyle.Office2007Document;
            this.tabControl2.TabLayoutType = DevComponents.DotNetBar.eTabLayoutType.FixedWithNavigationBox;
            this.tabControl2.Tabs.Add(this.tabItem1);
            this.tabControl2.Tabs.Add(this.tabItem2);
            this.tabControl2.Tabs.Add(this.tabItem3);
            this.tabControl2.Tabs.Add(this.tabItem4);
            // 
            // tabControlPanel1
            // 
            this.tabControlPanel1.Controls.Add(this.comboBoxCategory);
            this.tabControlPanel1.Controls.Add(this.comboBoxStartTime);
            this.tabControlPanel1.Controls.Add(this.labelOccupiedText);
            this.tabControlPanel1.Controls.Add(this.labelOccupiedImage);
            this.tabControlPanel1.Controls.Add(this.textBoxText);
            this.tabControlPanel1.Controls.Add(this.labelX7);
            this.tabControlPanel1.Controls.Add(this.textBoxSubject);
            this.tabControlPanel1.Controls.Add(this.labelX6);
            this.tabControlPanel1.Controls.Add(this.checkBoxPrivate);
            this.tabControlPanel1.Controls.Add(this.labelX5);
            this.tabControlPanel1.Controls.Add(this.comboBoxLocation);
            this.tabControlPanel1.Controls.Add(this.labelX4);
            this.tabControlPanel1.Controls.Add(this.labelX3);
            this.tabControlPanel1.Controls.Add(this.comboBoxBusyState);
            this.tabControlPanel1.Controls.Add(this.comboBoxReminderType);
            this.tabControlPanel1.Controls.Add(this.textBoxReminderValue);
            this.tabControlPanel1.Controls.Add(this.checkBoxReminder);
            this.tabControlPanel1.Controls.Add(this.dateTimePickerEnd);
            this.tabControlPanel1.Controls.Add(this.dateTimePickerStart);
            this.tabControlPanel1.Controls.Add(this.labelX2);
            this.tabControlPanel1.Controls.Add(this.labelX1);
            this.tabControlPanel1.Controls.Add(this.checkBoxFullTime);
            this.tabControlPanel1.Controls.Add(this.endTimeComboBox);
            resources.ApplyResources(this.tabControlPanel1, "tabControlPanel1");
            this.tabControlPanel1.Name = "tabControlPanel1";
            this.tabControlPanel1.Style.BackColor1.Color = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(253)))), ((int)(((byte)(254)))));
            this.tabControlPanel1.Style.BackColor2.Color = System.Drawing.Color.FromArgb(((int)(((byte)(157)))), ((int)(((byte)(188)))), ((int)(((byte)(227)))));
            this.tabControlPanel1.Style.Border = DevComponents.DotNetBar.eBorderType.Etched;
            this.tabControlPanel1.Style.BorderColor.Color = System.Drawing.Color.FromArgb(((int)(((byte)(146)))), ((int)(((byte)(165)))), ((int)(((byte)(199)))));
            this.tabControlPanel1.Style.BorderSide = ((DevComponents.DotNetBar.eBorderSide)(((DevComponents.DotNetBar.eBorderSide.Left | DevComponents.DotNetBar.eBorderSide.Right) 
            | DevComponents.DotNetBar.eBorderSide.Bottom)));
            this.tabControlPanel1.Style.GradientAngle = 90;
            this.tabControlPanel1.TabItem = this.tabItem1;
            // 
            // comboBoxCategory
            // 
            this.comboBoxCategory.DisableInternalDrawing = true;
            this.comboBoxCategory.DisplayMember = "Text";
            this.comboBoxCategory.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboBoxCategory.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCategory.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxCategory, "comboBoxCategory");
            this.comboBoxCategory.Name = "comboBoxCategory";
            // 
            // comboBoxStartTime
            // 
            this.comboBoxStartTime.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxStartTime, "comboBoxStartTime");
            this.comboBoxStartTime.Name = "comboBoxStartTime";
            this.comboBoxStartTime.Leave += new System.EventHandler(this.comboBoxStartTime_Leave);
            this.comboBoxStartTime.Enter += new System.EventHandler(this.comboBoxStartTime_Enter);
            this.comboBoxStartTime.SelectedIndexChanged += new System.EventHandler(this.HandleStartTimeChanged);
            // 
            // labelOccupiedText
            // 
            this.labelOccupiedText.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.labelOccupiedText, "labelOccupiedText");
            this.labelOccupiedText.Name = "labelOccupiedText";
            // 
            // labelOccupiedImage
            // 
            this.labelOccupiedImage.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.labelOccupiedImage, "labelOccupiedImage");
            this.labelOccupiedImage.Name = "labelOccupiedImage";
            // 
            // textBoxText
            // 
            this.textBoxText.Border.Class = "TextBoxBorder";
            resources.ApplyResources(this.textBoxText, "textBoxText");
            this.textBoxText.Name = "textBoxText";
            // 
            // labelX7
            // 
            this.labelX7.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.labelX7, "labelX7");
            this.labelX7.Name = "labelX7";
            this.labelX7.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // textBoxSubject
            // 
            this.textBoxSubject.Border.Class = "TextBoxBorder";
            resources.ApplyResources(this.textBoxSubject, "textBoxSubject");
            this.textBoxSubject.Name = "textBoxSubject";
            // 
            // labelX6
            // 
            this.labelX6.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.labelX6, "labelX6");
            this.labelX6.Name = "labelX6";
            this.labelX6.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // checkBoxPrivate
            // 
            this.checkBoxPrivate.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.checkBoxPrivate, "checkBoxPrivate");
            this.checkBoxPrivate.Name = "checkBoxPrivate";
            // 
            // labelX5
            // 
            this.labelX5.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.labelX5, "labelX5");
            this.labelX5.Name = "labelX5";
            this.labelX5.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // comboBoxLocation
            // 
            this.comboBoxLocation.DisplayMember = "Text";
            this.comboBoxLocation.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboBoxLocation.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxLocation, "comboBoxLocation");
            this.comboBoxLocation.Name = "comboBoxLocation";
            this.comboBoxLocation.Sorted = true;
            // 
            // labelX4
            // 
            this.labelX4.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.labelX4, "labelX4");
            this.labelX4.Name = "labelX4";
            this.labelX4.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // labelX3
            // 
            this.labelX3.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.labelX3, "labelX3");
            this.labelX3.Name = "labelX3";
            this.labelX3.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // comboBoxBusyState
            // 
            this.comboBoxBusyState.DisplayMember = "Text";
            this.comboBoxBusyState.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboBoxBusyState.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxBusyState.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxBusyState, "comboBoxBusyState");
            this.comboBoxBusyState.Name = "comboBoxBusyState";
            // 
            // comboBoxReminderType
            // 
            this.comboBoxReminderType.DisplayMember = "Text";
            this.comboBoxReminderType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboBoxReminderType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxReminderType, "comboBoxReminderType");
            this.comboBoxReminderType.FormattingEnabled = true;
            this.comboBoxReminderType.Name = "comboBoxReminderType";
            // 
            // textBoxReminderValue
            // 
            this.textBoxReminderValue.Border.Class = "TextBoxBorder";
            resources.ApplyResources(this.textBoxReminderValue, "textBoxReminderValue");
            this.textBoxReminderValue.Name = "textBoxReminderValue";
            this.textBoxReminderValue.Enter += new System.EventHandler(this.textBoxReminderValue_Enter);
            this.textBoxReminderValue.Leave += new System.EventHandler(this.textBoxReminderValue_Leave);
            // 
            // checkBoxReminder
            // 
            this.checkBoxReminder.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.checkBoxReminder, "checkBoxReminder");
            this.checkBoxReminder.Name = "checkBoxReminder";
            this.checkBoxReminder.CheckedChanged += new System.EventHandler(this.checkBoxReminder_CheckedChanged);
            // 
            // dateTimePickerEnd
            // 
            resources.ApplyResources(this.dateTimePickerEnd, "dateTimePickerEnd");
            this.dateTimePickerEnd.Name = "dateTimePickerEnd";
            this.dateTimePickerEnd.ValueChanged += new System.EventHandler(this.dateTimePickerEnd_ValueChanged);
            this.dateTimePickerEnd.Leave += new System.EventHandler(this.dateTimePickerEnd_Leave);
            // 
            // dateTimePickerStart
            // 
            resources.ApplyResources(this.dateTimePickerStart, "dateTimePickerStart");
            this.dateTimePickerStart.Name = "dateTimePickerStart";
            this.dateTimePickerStart.Enter += new System.EventHandler(this.dateTimePickerStart_Enter);
            this.dateTimePickerStart.ValueChanged += new System.EventHandler(this.dateTimePickerStart_ValueChanged);
            this.dateTimePickerStart.Leave += new System.EventHandler(this.dateTimePickerStart_Leave);
            // 
            // labelX2
            // 
            this.labelX2.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.labelX2, "labelX2");
            this.labelX2.Name = "labelX2";
            this.labelX2.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // labelX1
            // 
            this.labelX1.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.labelX1, "labelX1");
            this.labelX1.Name = "labelX1";
            this.labelX1.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // checkBoxFullTime
            // 
            this.checkBoxFullTime.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.checkBoxFullTime, "checkBoxFullTime");
            this.checkBoxFullTime.Name = "checkBoxFullTime";
            this.checkBoxFullTime.CheckedChanged += new System.EventHandler(this.checkBoxIsAllDay_CheckedChanged);
            // 
            // endTimeComboBox
            // 
            this.endTimeComboBox.CompanionStartTime = new System.DateTime(9999, 12, 31, 23, 59, 59, 999);
            this.endTimeComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.endTimeComboBox.EndDatePart = new System.DateTime(2007, 5, 3, 0, 0, 0, 0);
            this.endTimeComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.endTimeComboBox, "endTimeComboBox");
            this.endTimeComboBox.Name = "endTimeComboBox";
            this.endTimeComboBox.Leave += new System.EventHandler(this.endTimeComboBox_Leave);
            this.endTimeComboBox.Enter += new System.EventHandler(this.endTimeComboBox_Enter);
            this.endTimeComboBox.SelectedIndexChanged += new System.EventHandler(this.endTimeComboBox_SelectedIndexChanged);
            // 
            // tabItem1
            // 
            this.tabItem1.AttachedControl = this.tabControlPanel1;
            this.tabItem1.Image = ((System.Drawing.Image)(resources.GetObject("tabItem1.Image")));
            this.tabItem1.Name = "tabItem1";
            resources.ApplyResources(this.tabItem1, "tabItem1");
            // 
            // tabControlPanel7
            // 
            this.tabControlPanel7.Controls.Add(this.groupPanel3);
            this.tabControlPanel7.Controls.Add(this.checkBoxMakeContactAssignment);
            resources.ApplyResources(this.tabControlPanel7, "tabControlPanel7");
            this.tabControlPanel7.Name = "tabControlPanel7";
            this.tabControlPanel7.Style.BackColor1.Color = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(253)))), ((int)(((byte)(254)))));
            this.tabControlPanel7.Style.BackColor2.Color = System.Drawing.Color.FromArgb(((int)(((byte)(157)))), ((int)(((byte)(188)))), ((int)(((byte)(227)))));
            this.tabControlPanel7.Style.Border = DevComponents.DotNetBar.eBorderType.Etched;
            this.tabControlPanel7.Style.BorderColor.Color = System.Drawing.Color.FromArgb(((int)(((byte)(146)))), ((int)(((byte)(165)))), ((int)(((byte)(199)))));
            this.tabControlPanel7.Style.BorderSide = ((DevComponents.DotNetBar.eBorderSide)(((DevComponents.DotNetBar.eBorderSide.Left | DevComponents.DotNetBar.eBorderSide.Right) 
            | DevComponents.DotNetBar.eBorderSide.Bottom)));
            this.tabControlPanel7.Style.GradientAngle = 90;
            this.tabControlPanel7.TabItem = this.tabItem4;
            // 
            // groupPanel3
            // 
            this.groupPanel3.BackColor = System.Drawing.Color.Transparent;
            this.groupPanel3.CanvasColor = System.Drawing.SystemColors.Control;
            this.groupPanel3.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.groupPanel3.Controls.Add(this.buttonMoveContactLeft);
            this.groupPanel3.Controls.Add(this.buttonMoveContactRight);
            this.groupPanel3.Controls.Add(this.labelX11);
            this.groupPanel3.Controls.Add(this.listBoxAssignedContacts);
            this.groupPanel3.Controls.Add(this.listBoxAllContacts);
            this.groupPanel3.Controls.Add(this.comboBoxContactsToDisplay);
            resources.ApplyResources(this.groupPanel3, "groupPanel3");
            this.groupPanel3.Name = "groupPanel3";
            this.groupPanel3.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.groupPanel3.Style.BackColorGradientAngle = 90;
            this.groupPanel3.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.groupPanel3.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel3.Style.BorderBottomWidth = 1;
            this.groupPanel3.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.groupPanel3.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel3.Style.BorderLeftWidth = 1;
            this.groupPanel3.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel3.Style.BorderRightWidth = 1;
            this.groupPanel3.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel3.Style.BorderTopWidth = 1;
            this.groupPanel3.Style.CornerDiameter = 4;
            this.groupPanel3.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.groupPanel3.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.groupPanel3.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.groupPanel3.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            // 
            // buttonMoveContactLeft
            // 
            this.buttonMoveContactLeft.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            resources.ApplyResources(this.buttonMoveContactLeft, "buttonMoveContactLeft");
            this.buttonMoveContactLeft.Image = ((System.Drawing.Image)(resources.GetObject("buttonMoveContactLeft.Image")));
            this.buttonMoveContactLeft.Name = "buttonMoveContactLeft";
            this.buttonMoveContactLeft.Click += new System.EventHandler(this.buttonMoveContactLeft_Click);
            // 
            // buttonMoveContactRight
            // 
            this.buttonMoveContactRight.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            resources.ApplyResources(this.buttonMoveContactRight, "buttonMoveContactRight");
            this.buttonMoveContactRight.Image = ((System.Drawing.Image)(resources.GetObject("buttonMoveContactRight.Image")));
            this.buttonMoveContactRight.Name = "buttonMoveContactRight";
            this.buttonMoveContactRight.Click += new System.EventHandler(this.buttonMoveContactRight_Click);
            // 
            // labelX11
            // 
            resources.ApplyResources(this.labelX11, "labelX11");
            this.labelX11.Name = "labelX11";
            // 
            // listBoxAssignedContacts
            // 
            this.listBoxAssignedContacts.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.listBoxAssignedContacts, "listBoxAssignedContacts");
            this.listBoxAssignedContacts.FormattingEnabled = true;
            this.listBoxAssignedContacts.Name = "listBoxAssignedContacts";
            this.listBoxAssignedContacts.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.listBoxAssignedContacts.Sorted = true;
            // 
            // listBoxAllContacts
            // 
            this.listBoxAllContacts.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.listBoxAllContacts, "listBoxAllContacts");
            this.listBoxAllContacts.FormattingEnabled = true;
            this.listBoxAllContacts.Name = "listBoxAllContacts";
            this.listBoxAllContacts.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.listBoxAllContacts.Sorted = true;
            // 
            // comboBoxContactsToDisplay
            // 
            this.comboBoxContactsToDisplay.DisplayMember = "Text";
            this.comboBoxContactsToDisplay.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboBoxContactsToDisplay.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxContactsToDisplay, "comboBoxContactsToDisplay");
            this.comboBoxContactsToDisplay.FormattingEnabled = true;
            this.comboBoxContactsToDisplay.Name = "comboBoxContactsToDisplay";
            this.comboBoxContactsToDisplay.SelectedIndexChanged += new System.EventHandler(this.comboBoxContactsToDisplay_SelectedIndexChanged);
            // 
            // checkBoxMakeContactAssignment
            // 
            this.checkBoxMakeContactAssignment.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.checkBoxMakeContactAssignment, "checkBoxMakeContactAssignment");
            this.checkBoxMakeContactAssignment.Name = "checkBoxMakeContactAssignment";
            this.checkBoxMakeContactAssignment.CheckedChanged += new System.EventHandler(this.checkBoxMakeContactAssignment_CheckedChanged);
            // 
            // tabItem4
            // 
            this.tabItem4.AttachedControl = this.tabControlPanel7;
            this.tabItem4.Image = ((System.Drawing.Image)(resources.GetObject("tabItem4.Image")));
            this.tabItem4.Name = "tabItem4";
            resources.ApplyResources(this.tabItem4, "tabItem4");
            // 
            // tabControlPanel5
            // 
            this.tabControlPanel5.Controls.Add(this.groupBoxOccurrence);
            this.tabControlPanel5.Controls.Add(this.groupBoxStartEnd);
            this.tabControlPanel5.Controls.Add(this.checkBoxIsRecurring);
            resources.ApplyResources(this.tabControlPanel5, "tabControlPanel5");
            this.tabControlPanel5.Name = "tabControlPanel5";
            this.tabControlPanel5.Style.BackColor1.Color = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(253)))), ((int)(((byte)(254)))));
            this.tabControlPanel5.Style.BackColor2.Color = System.Drawing.Color.FromArgb(((int)(((byte)(157)))), ((int)(((byte)(188)))), ((int)(((byte)(227)))));
            this.tabControlPanel5.Style.Border = DevComponents.DotNetBar.eBorderType.Etched;
            this.tabControlPanel5.Style.BorderColor.Color = System.Drawing.Color.FromArgb(((int)(((byte)(146)))), ((int)(((byte)(165)))), ((int)(((byte)(199)))));
            this.tabControlPanel5.Style.BorderSide = ((DevComponents.DotNetBar.eBorderSide)(((DevComponents.DotNetBar.eBorderSide.Left | DevComponents.DotNetBar.eBorderSide.Right) 
            | DevComponents.DotNetBar.eBorderSide.Bottom)));
            this.tabControlPanel5.Style.GradientAngle = 90;
            this.tabControlPanel5.TabItem = this.tabItem2;
            // 
            // groupBoxOccurrence
            // 
            this.groupBoxOccurrence.BackColor = System.Drawing.Color.Transparent;
            this.groupBoxOccurrence.CanvasColor = System.Drawing.SystemColors.Control;
            this.groupBoxOccurrence.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.groupBoxOccurrence.Controls.Add(this.checkBoxSunday);
            this.groupBoxOccurrence.Controls.Add(this.checkBoxSaturday);
            this.groupBoxOccurrence.Controls.Add(this.checkBoxFriday);
            this.groupBoxOccurrence.Controls.Add(this.checkBoxThursday);
            this.groupBoxOccurrence.Controls.Add(this.checkBoxWednesday);
            this.groupBoxOccurrence.Controls.Add(this.checkBoxTuesday);
            this.groupBoxOccurrence.Controls.Add(this.checkBoxMonday);
            this.groupBoxOccurrence.Controls.Add(this.radioButtonWeekDayOccurrance);
            this.groupBoxOccurrence.Controls.Add(this.comboBoxIntervallType);
            this.groupBoxOccurrence.Controls.Add(this.numericUpDownN);
            this.groupBoxOccurrence.Controls.Add(this.radioButtonOccurrsN);
            resources.ApplyResources(this.groupBoxOccurrence, "groupBoxOccurrence");
            this.groupBoxOccurrence.Name = "groupBoxOccurrence";
            this.groupBoxOccurrence.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.groupBoxOccurrence.Style.BackColorGradientAngle = 90;
            this.groupBoxOccurrence.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.groupBoxOccurrence.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupBoxOccurrence.Style.BorderBottomWidth = 1;
            this.groupBoxOccurrence.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.groupBoxOccurrence.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupBoxOccurrence.Style.BorderLeftWidth = 1;
            this.groupBoxOccurrence.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupBoxOccurrence.Style.BorderRightWidth = 1;
            this.groupBoxOccurrence.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupBoxOccurrence.Style.BorderTopWidth = 1;
            this.groupBoxOccurrence.Style.CornerDiameter = 4;
            this.groupBoxOccurrence.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.groupBoxOccurrence.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.groupBoxOccurrence.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.groupBoxOccurrence.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            // 
            // checkBoxSunday
            // 
            this.checkBoxSunday.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.checkBoxSunday, "checkBoxSunday");
            this.checkBoxSunday.Name = "checkBoxSunday";
            // 
            // checkBoxSaturday
            // 
            this.checkBoxSaturday.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.checkBoxSaturday, "checkBoxSaturday");
            this.checkBoxSaturday.Name = "checkBoxSaturday";
            // 
            // checkBoxFriday
            // 
            this.checkBoxFriday.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.checkBoxFriday, "checkBoxFriday");
            this.checkBoxFriday.Name = "checkBoxFriday";
            // 
            // checkBoxThursday
            // 
            this.checkBoxThursday.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.checkBoxThursday, "checkBoxThursday");
            this.checkBoxThursday.Name = "checkBoxThursday";
            // 
            // checkBoxWednesday
            // 
            this.checkBoxWednesday.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.checkBoxWednesday, "checkBoxWednesday");
            this.checkBoxWednesday.Name = "checkBoxWednesday";
            // 
            // checkBoxTuesday
            // 
            this.checkBoxTuesday.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.checkBoxTuesday, "checkBoxTuesday");
            this.checkBoxTuesday.Name = "checkBoxTuesday";
            // 
            // checkBoxMonday
            // 
            this.checkBoxMonday.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.checkBoxMonday, "checkBoxMonday");
            this.checkBoxMonday.Name = "checkBoxMonday";
            // 
            // radioButtonWeekDayOccurrance
            // 
            this.radioButtonWeekDayOccurrance.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            resources.ApplyResources(this.radioButtonWeekDayOccurrance, "radioButtonWeekDayOccurrance");
            this.radioButtonWeekDayOccurrance.Name = "radioButtonWeekDayOccurrance";
            // 
            // comboBoxIntervallType
            // 
            this.comboBoxIntervallType.DisplayMember = "Text";
            this.comboBoxIntervallType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboBoxIntervallType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxIntervallType.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxIntervallType, "comboBoxIntervallType");
            this.comboBoxIntervallType.Name = "comboBoxIntervallType";
            // 
            // numericUpDownN
            // 
            resources.ApplyResources(this.numericUpDownN, "numericUpDownN");
            this.numericUpDownN.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownN.Name = "numericUpDownN";
            this.numericUpDownN.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // radioButtonOccurrsN
            // 
            this.radioButtonOccurrsN.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.radioButtonOccurrsN.Checked = true;
            resources.ApplyResources(this.radioButtonOccurrsN, "radioButtonOccurrsN");
            this.radioButtonOccurrsN.Name = "radioButtonOccurrsN";
            this.radioButtonOccurrsN.CheckedChanged += new System.EventHandler(this.radioButtonOccurrsN_CheckedChanged);
            // 
            // groupBoxStartEnd
            // 
            this.groupBoxStartEnd.BackColor = System.Drawing.Color.Transparent;
            this.groupBoxStartEnd.CanvasColor = System.Drawing.SystemColors.Control;
            this.groupBoxStartEnd.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.groupBoxStartEnd.Controls.Add(this.labelX10);
            this.groupBoxStartEnd.Controls.Add(this.numericUpDownOccurrences);
            this.groupBoxStartEnd.Controls.Add(this.dateTimePickerEndRecurring);
            this.groupBoxStartEnd.Controls.Add(this.radioButtonEndless);
            this.groupBoxStartEnd.Controls.Add(this.radioButtonEndsOcurrences);
            this.groupBoxStartEnd.Controls.Add(this.radioButtonEnds);
            this.groupBoxStartEnd.Controls.Add(this.dateTimePickerStartRecurring);
            this.groupBoxStartEnd.Controls.Add(this.labelX9);
            this.groupBoxStartEnd.Controls.Add(this.labelX8);
            resources.ApplyResources(this.groupBoxStartEnd, "groupBoxStartEnd");
            this.groupBoxStartEnd.Name = "groupBoxStartEnd";
            this.groupBoxStartEnd.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.groupBoxStartEnd.Style.BackColorGradientAngle = 90;
            this.groupBoxStartEnd.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.groupBoxStartEnd.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupBoxStartEnd.Style.BorderBottomWidth = 1;
            this.groupBoxStartEnd.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.groupBoxStartEnd.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupBoxStartEnd.Style.BorderLeftWidth = 1;
            this.groupBoxStartEnd.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupBoxStartEnd.Style.BorderRightWidth = 1;
            this.groupBoxStartEnd.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupBoxStartEnd.Style.BorderTopWidth = 1;
            this.groupBoxStartEnd.Style.CornerDiameter = 4;
            this.groupBoxStartEnd.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.groupBoxStartEnd.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.groupBoxStartEnd.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.groupBoxStartEnd.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            // 
            // labelX10
            // 
            resources.ApplyResources(this.labelX10, "labelX10");
            this.labelX10.Name = "labelX10";
            // 
            // numericUpDownOccurrences
            // 
            resources.ApplyResources(this.numericUpDownOccurrences, "numericUpDownOccurrences");
            this.numericUpDownOccurrences.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownOccurrences.Name = "numericUpDownOccurrences";
            this.numericUpDownOccurrences.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // dateTimePickerEndRecurring
            // 
            resources.ApplyResources(this.dateTimePickerEndRecurring, "dateTimePickerEndRecurring");
            this.dateTimePickerEndRecurring.Name = "dateTimePickerEndRecurring";
            // 
            // radioButtonEndless
            // 
            this.radioButtonEndless.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.radioButtonEndless.Checked = true;
            resources.ApplyResources(this.radioButtonEndless, "radioButtonEndless");
            this.radioButtonEndless.Name = "radioButtonEndless";
            this.radioButtonEndless.CheckedChanged += new System.EventHandler(this.radioButtonEndless_CheckedChanged);
            // 
            // radioButtonEndsOcurrences
            // 
            this.radioButtonEndsOcurrences.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            resources.ApplyResources(this.radioButtonEndsOcurrences, "radioButtonEndsOcurrences");
            this.radioButtonEndsOcurrences.Name = "radioButtonEndsOcurrences";
            this.radioButtonEndsOcurrences.CheckedChanged += new System.EventHandler(this.radioButtonEndsOcurrences_CheckedChanged);
            // 
            // radioButtonEnds
            // 
            this.radioButtonEnds.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            resources.ApplyResources(this.radioButtonEnds, "radioButtonEnds");
            this.radioButtonEnds.Name = "radioButtonEnds";
            this.radioButtonEnds.CheckedChanged += new System.EventHandler(this.radioButtonEnds_CheckedChanged_CheckedChanged);
            // 
            // dateTimePickerStartRecurring
            // 
            resources.ApplyResources(this.dateTimePickerStartRecurring, "dateTimePickerStartRecurring");
            this.dateTimePickerStartRecurring.Name = "dateTimePickerStartRecurring";
            // 
            // labelX9
            // 
            resources.ApplyResources(this.labelX9, "labelX9");
            this.labelX9.Name = "labelX9";
            this.labelX9.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // labelX8
            // 
            resources.ApplyResources(this.labelX8, "labelX8");
            this.labelX8.Name = "labelX8";
            this.labelX8.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // checkBoxIsRecurring
            // 
            this.checkBoxIsRecurring.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.checkBoxIsRecurring, "checkBoxIsRecurring");
            this.checkBoxIsRecurring.Name = "checkBoxIsRecurring";
            this.checkBoxIsRecurring.CheckedChanged += new System.EventHandler(this.checkBoxIsRecurring_CheckedChanged);
            // 
            // tabItem2
            // 
            this.tabItem2.AttachedControl = this.tabControlPanel5;
            this.tabItem2.Image = ((System.Drawing.Image)(resources.GetObject("tabItem2.Image")));
            this.tabItem2.Name = "tabItem2";
            resources.ApplyResources(this.tabItem2, "tabItem2");
            // 
            // tabControlPanel6
            // 
            this.tabControlPanel6.Controls.Add(this.checkBoxAskForEmailNotification);
            this.tabControlPanel6.Controls.Add(this.labelCreationTime);
            this.tabControlPanel6.Controls.Add(this.labelChangeUser);
            this.tabControlPanel6.Controls.Add(this.labelChangeTime);
            this.tabControlPanel6.Controls.Add(this.label15);
            this.tabControlPanel6.Controls.Add(this.labelCreationUser);
            this.tabControlPanel6.Controls.Add(this.label12);
            this.tabControlPanel6.Controls.Add(this.label18);
            this.tabControlPanel6.Controls.Add(this.label19);
            this.tabControlPanel6.Controls.Add(this.label13);
            this.tabControlPanel6.Controls.Add(this.label16);
            this.tabControlPanel6.Controls.Add(this.label17);
            this.tabControlPanel6.Controls.Add(this.label14);
            this.tabControlPanel6.Controls.Add(this.checkedListBoxParticipatingUsers);
            this.tabControlPanel6.Controls.Add(this.pictureBox1);
            resources.ApplyResources(this.tabControlPanel6, "tabControlPanel6");
            this.tabControlPanel6.Name = "tabControlPanel6";
            this.tabControlPanel6.Style.BackColor1.Color = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(253)))), ((int)(((byte)(254)))));
            this.tabControlPanel6.Style.BackColor2.Color = System.Drawing.Color.FromArgb(((int)(((byte)(157)))), ((int)(((byte)(188)))), ((int)(((byte)(227)))));
            this.tabControlPanel6.Style.Border = DevComponents.DotNetBar.eBorderType.Etched;
            this.tabControlPanel6.Style.BorderColor.Color = System.Drawing.Color.FromArgb(((int)(((byte)(146)))), ((int)(((byte)(165)))), ((int)(((byte)(199)))));
            this.tabControlPanel6.Style.BorderSide = ((DevComponents.DotNetBar.eBorderSide)(((DevComponents.DotNetBar.eBorderSide.Left | DevComponents.DotNetBar.eBorderSide.Right) 
            | DevComponents.DotNetBar.eBorderSide.Bottom)));
            this.tabControlPanel6.Style.GradientAngle = 90;
            this.tabControlPanel6.TabItem = this.tabItem3;
            // 
            // checkBoxAskForEmailNotification
            // 
            this.checkBoxAskForEmailNotification.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.checkBoxAskForEmailNotification, "checkBoxAskForEmailNotification");
            this.checkBoxAskForEmailNotification.Name = "checkBoxAskForEmailNotification";
            // 
            // labelCreationTime
            // 
            resources.ApplyResources(this.labelCreationTime, "labelCreationTime");
            this.labelCreationTime.BackColor = System.Drawing.Color.Transparent;
            this.labelCreationTime.ForeColor = System.Drawing.Color.Navy;
            this.labelCreationTime.Name = "labelCreationTime";
            // 
            // labelChangeUser
            // 
            resources.ApplyResources(this.labelChangeUser, "labelChangeUser");
            this.labelChangeUser.BackColor = System.Drawing.Color.Transparent;
            this.labelChangeUser.ForeColor = System.Drawing.Color.Navy;
            this.labelChangeUser.Name = "labelChangeUser";
            // 
            // labelChangeTime
            // 
            resources.ApplyResources(this.labelChangeTime, "labelChangeTime");
            this.labelChangeTime.BackColor = System.Drawing.Color.Transparent;
            this.labelChangeTime.ForeColor = System.Drawing.Color.Navy;
            this.labelChangeTime.Name = "labelChangeTime";
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.BackColor = System.Drawing.Color.Transparent;
            this.label15.ForeColor = System.Drawing.Color.Black;
            this.label15.Name = "label15";
            // 
            // labelCreationUser
            // 
            resources.ApplyResources(this.labelCreationUser, "labelCreationUser");
            this.labelCreationUser.BackColor = System.Drawing.Color.Transparent;
            this.labelCreationUser.ForeColor = System.Drawing.Color.Navy;
            this.labelCreationUser.Name = "labelCreationUser";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.BackColor = System.Drawing.Color.Transparent;
            this.label12.Name = "label12";
            // 
            // label18
            // 
            resources.ApplyResources(this.label18, "label18");
            this.label18.BackColor = System.Drawing.Color.Transparent;
            this.label18.Name = "label18";
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.BackColor = System.Drawing.Color.Transparent;
            this.label19.Name = "label19";
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.BackColor = System.Drawing.Color.Transparent;
            this.label13.Name = "label13";
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.BackColor = System.Drawing.Color.Transparent;
            this.label16.Name = "label16";
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.BackColor = System.Drawing.Color.Transparent;
            this.label17.Name = "label17";
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.BackColor = System.Drawing.Color.Transparent;
            this.label14.Name = "label14";
            // 
            // checkedListBoxParticipatingUsers
            // 
            this.checkedListBoxParticipatingUsers.Border.Class = "ListViewBorder";
            this.checkedListBoxParticipatingUsers.CheckBoxes = true;
            this.checkedListBoxParticipatingUsers.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            resources.ApplyResources(this.checkedListBoxParticipatingUsers, "checkedListBoxParticipatingUsers");
            this.checkedListBoxParticipatingUsers.Name = "checkedListBoxParticipatingUsers";
            this.checkedListBoxParticipatingUsers.SmallImageList = this.imageListOccupation;
            this.checkedListBoxParticipatingUsers.UseCompatibleStateImageBehavior = false;
            this.checkedListBoxParticipatingUsers.View = System.Windows.Forms.View.Details;
            this.checkedListBoxParticipatingUsers.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.checkedListBoxParticipatingUsers_ItemChecked);
            this.checkedListBoxParticipatingUsers.MouseMove += new System.Windows.Forms.MouseEventHandler(this.checkedListBoxParticipatingUsers_MouseMove);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // imageListOccupation
            // 
            this.imageListOccupation.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListOccupation.ImageStream")));
            this.imageListOccupation.TransparentColor = System.Drawing.Color.White;
            this.imageListOccupation.Images.SetKeyName(0, "green.png");
            this.imageListOccupation.Images.SetKeyName(1, "orange.png");
            this.imageListOccupation.Images.SetKeyName(2, "red.png");
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // tabItem3
            // 
            this.tabItem3.AttachedControl = this.tabControlPanel6;
            this.tabItem3.Image = ((System.Drawing.Image)(resources.GetObject("tabItem3.Image")));
            this.tabItem3.Name = "tabItem3";
            resources.ApplyResources(this.tabItem3, "tabItem3");
            // 
            // toolTip
            // 
            this.toolTip.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
            // 
            // AppointmentViewNG
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl2);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.Name = "AppointmentViewNG";
            this.Load += new System.EventHandler(this.AppointmentViewNG_Load);
            ((System.ComponentModel.ISupportInitialize)(this.tabControl2)).EndInit();
            this.tabControl2.ResumeLayout(false);
            this.tabControlPanel1.ResumeLayout(false);
            this.tabControlPanel7.ResumeLayout(false);
            this.groupPanel3.ResumeLayout(false);
            this.tabControlPanel5.ResumeLayout(false);
            this.groupBoxOccurrence.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownN)).EndInit();
            this.groupBoxStartEnd.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownOccurrences)).EndInit();
            this.tabControlPanel6.ResumeLayout(false);
            this.tabControlPanel6.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion
	}
}
