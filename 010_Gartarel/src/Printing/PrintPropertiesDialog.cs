/*
 * A modal dialog that gathers print settings for one of four printing types and returns them as a
 * PrintProperties value. A caller assigns PrintProperties before showing the form: the setter
 * fills the controls and stores the user lists, and Load later builds the user checklists from
 * read-enabled users, checking those found in the stored lists. On OK the dialog stays open if the
 * selected type needs users and none are checked. The caller then reads PrintProperties, whose
 * getter takes dates and appointment users only from the controls of the selected type.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using EvbeBex.ModelClasses;
using Gartarel.Resources;

namespace Gartarel.Printing
{
	public partial class PrintPropertiesDialog : DevComponents.DotNetBar.Office2007Form
	{
		/// <summary>
		/// Users to pre-check in the appointment and calendar-sheet lists; assigned only by the
		/// PrintProperties setter and read in Load.
		/// </summary>
		private List<User> appoUsers;
		private List<User> todoUsers;
		private ErrorProvider epUserList = new ErrorProvider();

		public PrintPropertiesDialog()
		{
			this.InitializeComponent();
			this.DisplayDefaultValues();
		}

		private void DisplayDefaultValues()
		{
			// Moving the index from -1 to 0 raises SelectedIndexChanged, so the appointment group
			// is arranged before any caller sets values.
			this.comboBoxPrintingType.SelectedIndex = 0;
			this.comboBoxContactListType.SelectedIndex = 0;
		}

		public PrintProperties PrintProperties
		{
			get
			{
				// Each get builds a new object from the current control state, so repeated reads
				// reflect later edits.
				PrintProperties p = new PrintProperties();
				// The cast relies on PrintingTypes values following the order of the combo items.
				p.printingType = (PrintingTypes)this.comboBoxPrintingType.SelectedIndex;
				if (p.printingType == PrintingTypes.AppointmentList)
				{
					p.start = dateTimePickerAppoStart.Value;
					p.end = dateTimePickerAppoEnd.Value;
				}
				else if (p.printingType == PrintingTypes.CalendarPages)
				{
					p.start = dateTimePickerSheetFrom.Value;
					p.end = dateTimePickerSheetUntil.Value;
				}
				else
				{
					p.start = dateTimePickerTodoStart.Value;
					p.end = dateTimePickerTodoEnd.Value;
				}
				p.appoUsers = new List<User>();
				if (p.printingType == PrintingTypes.AppointmentList)
				{
					foreach (User checkUser in this.checkedListBoxAppoUsers.CheckedItems)
					{
						p.appoUsers.Add(checkUser);
					}
				}
				else if (p.printingType == PrintingTypes.CalendarPages)
				{
					foreach (User checkUser in this.checkedListBoxSheetUsers.CheckedItems)
					{
						p.appoUsers.Add(checkUser);
					}
				}
				p.todoUsers = new List<User>();
				foreach (User checkUser in this.checkedListBoxTodoUsers.CheckedItems)
				{
					p.todoUsers.Add(checkUser);
				}
				p.contactcs = radioButtonContactsMy.Checked ? Contacts.MyContacts : Contacts.AllContacts;
				p.contactListType = (ContactListTypes)comboBoxContactListType.SelectedIndex;
				p.urgentTodos = checkBoxTodoUrgent.Checked;
				p.normalTodos = checkBoxTodosNormal.Checked;
				p.doneTodos = checkBoxTodosDone.Checked;
				p.startPrio = (int)numericUpDownTodoStart.Value;
				p.endPrio = (int)numericUpDownTodoEnd.Value;
				p.sheetIncludeTodos = checkBoxCalendarSheetWithTodos.Checked;
				
				return p;
			}
			set
			{
				this.comboBoxPrintingType.SelectedIndex = (int)value.printingType;
				this.dateTimePickerAppoStart.Value = value.start;
				this.dateTimePickerAppoEnd.Value = value.end;
				this.dateTimePickerTodoStart.Value = value.start;
				this.dateTimePickerTodoEnd.Value = value.end;
				// The lists are only stored here; checkboxes are set in Load, so this setter has
				// to run before the form is shown.
				this.appoUsers = value.appoUsers;
				this.todoUsers = value.todoUsers;
				if (value.contactcs == Contacts.AllContacts)
				{
					this.radioButtonCopntactsAll.Checked = true;
				}
				else
				{
					this.radioButtonContactsMy.Checked = true;
				}
				this.comboBoxContactListType.SelectedIndex = (int)value.contactListType;
				this.checkBoxTodoUrgent.Checked = value.urgentTodos;
				this.checkBoxTodosNormal.Checked = value.normalTodos;
				this.checkBoxTodosDone.Checked = value.doneTodos;
				// NumericUpDown rejects values outside its 0 to 10 range with an exception.
				this.numericUpDownTodoStart.Value = value.startPrio;
				this.numericUpDownTodoEnd.Value = value.endPrio;
				this.checkBoxCalendarSheetWithTodos.Checked = value.sheetIncludeTodos;
			}		
		}

		private void PrintPropertiesDialog_Load(object sender, EventArgs e)
		{
			this.checkedListBoxAppoUsers.Items.Clear();
			foreach (User user in Model.Instance.GetReadEnabledUsers(false, Controller.ProductInfo.EffectiveLicenses).Values)
			{
				// Appointment and calendar-sheet lists get the same users and the same pre-checked
				// set from appoUsers.
				this.checkedListBoxAppoUsers.Items.Add(user, this.appoUsers.Contains(user));
				this.checkedListBoxSheetUsers.Items.Add(user, this.appoUsers.Contains(user));
			}

			this.checkedListBoxTodoUsers.Items.Clear();
			foreach (User user in Model.Instance.GetReadEnabledUsers(false, Controller.ProductInfo.EffectiveLicenses).Values)
			{
				this.checkedListBoxTodoUsers.Items.Add(user, this.todoUsers.Contains(user));
			}
		}

		private void comboBoxPrintingType_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The groups share one area, so the chosen group is brought to the front as well as
			// shown.
			if (this.comboBoxPrintingType.SelectedIndex == 0)
			{
				this.groupBoxAppoList.BringToFront();
				this.groupBoxAppoList.Visible = true;
				this.groupBoxTasksList.Visible = false;
				this.groupBoxContactsList.Visible = false;
			}
			else if (this.comboBoxPrintingType.SelectedIndex == 1)
			{
				this.groupBoxTasksList.BringToFront();
				this.groupBoxAppoList.Visible = false;
				this.groupBoxTasksList.Visible = true;
				this.groupBoxContactsList.Visible = false;
				this.groupBoxCalendarImage.Visible = false;
			}
			else if (this.comboBoxPrintingType.SelectedIndex == 2)
			{
				this.groupBoxContactsList.BringToFront();
				this.groupBoxAppoList.Visible = false;
				this.groupBoxTasksList.Visible = false;
				this.groupBoxContactsList.Visible = true;
				this.groupBoxCalendarImage.Visible = false;
			}
			else if (this.comboBoxPrintingType.SelectedIndex == 3)
			{
				this.groupBoxCalendarImage.BringToFront();
				this.groupBoxAppoList.Visible = false;
				this.groupBoxTasksList.Visible = false;
				this.groupBoxContactsList.Visible = false;
				this.groupBoxCalendarImage.Visible = true;
			}
		}

		private void buttonOk_Click(object sender, EventArgs e)
		{
			// The button's OK result is already on the form when Click runs; resetting it to None
			// keeps the dialog open. Example: calendar pages with no sheet user checked shows the
			// error mark and the dialog stays.
			if (this.PrintProperties.printingType == PrintingTypes.AppointmentList)
			{
				if (this.checkedListBoxAppoUsers.CheckedItems.Count == 0)
				{
					epUserList.SetError(this.checkedListBoxAppoUsers, Strings.ERROR_NO_PRINT_USER);
					this.DialogResult = DialogResult.None;
				}
			}
			else if (this.PrintProperties.printingType == PrintingTypes.CalendarPages)
			{
				if (this.checkedListBoxSheetUsers.CheckedItems.Count == 0)
				{
					epUserList.SetError(this.checkedListBoxSheetUsers, Strings.ERROR_NO_PRINT_USER);
					this.DialogResult = DialogResult.None;
				}
			}
		}

		private void checkedListBoxSheetUsers_SelectedIndexChanged(object sender, EventArgs e)
		{
			// An empty message removes the error mark once the user clicks in the list.
			epUserList.SetError(this.checkedListBoxSheetUsers, "");
		}

		private void checkedListBoxAppoUsers_SelectedIndexChanged(object sender, EventArgs e)
		{
			epUserList.SetError(this.checkedListBoxAppoUsers, "");
		}
	}
}
