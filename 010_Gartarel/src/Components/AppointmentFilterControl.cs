/*
 * Shows the model's current appointment filter as check boxes, a category list and a location box,
 * and rebuilds a filter object from what the user sets there. Load copies the stored filter into
 * the controls and only then clears ignoreEvents. After that, every check box toggle, category
 * check and location edit raises SettingsChanged. A listener then reads AppointmentFilter to get a
 * fresh filter built from the controls' current state.
 */
using System;
using System.Collections.Generic;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using System.Windows.Forms;
using System.Drawing;

namespace Gartarel.Components
{
	public partial class AppointmentFilterControl : UserControl
	{
		public event EventHandler SettingsChanged;

		/// <summary>
		/// Starts true because the assignments in Load raise CheckedChanged and ItemChecked.
		/// Without it, loading the stored filter would fire SettingsChanged. Only the last line of
		/// Load clears it.
		/// </summary>
		private bool ignoreEvents = true;

		public AppointmentFilterControl()
		{			
			InitializeComponent();
		}

		/// <summary>
		/// Keys each image by category name, so a ListViewItem's ImageKey finds it and categories
		/// without an image show no icon. Any exception, such as a null list, is logged and gives
		/// null, which leaves the list view without small images.
		/// </summary>
		private ImageList GetImageList(List<EvbeBex.ModelClasses.Category> cats)
		{
			try
			{
				ImageList images = new ImageList();
				images.ImageSize = new Size(16, 16);
				images.ColorDepth = ColorDepth.Depth32Bit;
				foreach (EvbeBex.ModelClasses.Category cat in cats)
				{
					if (cat.Image != null)
					{
						images.Images.Add(cat.Name, cat.Image);
					}
				}

				return images;
			}
			catch (Exception ex)
			{
				EvbeBex.Debug.WriteLogLine(ex);
			}

			return null;
		}

		private void AppointmentFilterControl_Load(object sender, EventArgs e)
		{
			// This early return leaves ignoreEvents true, so later edits report no
			// SettingsChanged.
			if (Controller.ConfigLocal == null || EvbeBex.ModelClasses.Model.Instance == null)
				return;

			if (EvbeBex.ModelClasses.Model.Instance.AppointmentViewFilter != null)
			{
				comboBoxExLocation.Text = EvbeBex.ModelClasses.Model.Instance.AppointmentViewFilter.locationContains;
				checkBoxRecurringSeries.Checked = EvbeBex.ModelClasses.Model.Instance.AppointmentViewFilter.calRecurringAppointments;
				checkBoxRecurringSingle.Checked = EvbeBex.ModelClasses.Model.Instance.AppointmentViewFilter.calNonRecurringAppointments;
				checkBoxBusyBusy.Checked = EvbeBex.ModelClasses.Model.Instance.AppointmentViewFilter.calBusyAppts;
				checkBoxBusyFree.Checked = EvbeBex.ModelClasses.Model.Instance.AppointmentViewFilter.calFreeAppts;
				checkBoxBusyOOO.Checked = EvbeBex.ModelClasses.Model.Instance.AppointmentViewFilter.calOOOAppts;
			}

			// Clearing the items first means a repeated Load rebuilds the list instead of
			// appending duplicates.
			List<EvbeBex.ModelClasses.Category> cats = EvbeBex.ModelClasses.Model.Instance.GetAllAppointmentCategories(Controller.ConfigLocal.GermanLanguage);
			listViewCategory.Items.Clear();
			listViewCategory.SmallImageList = GetImageList(cats);
			foreach (EvbeBex.ModelClasses.Category category in cats)
			{
				ListViewItem item = new ListViewItem(category.Name);
				item.ImageKey = category.Name;				
				item.Tag = category;
				item.ForeColor = category.Color;
				item.IndentCount = category.Indentation;
				// This mirrors the AppointmentFilter getter, where null ids means every category.
				// With stored ids {"a"} and categories a and b, only a is checked. With no stored
				// filter or null ids, every category is checked.
				if (EvbeBex.ModelClasses.Model.Instance.AppointmentViewFilter != null && 
					EvbeBex.ModelClasses.Model.Instance.AppointmentViewFilter.calCategoryIds != null)
				{
					if (EvbeBex.ModelClasses.Model.Instance.AppointmentViewFilter.calCategoryIds.Contains(category.ItemId))
					{
						item.Checked = true;
					}
				}
				else
				{
					item.Checked = true;
				}
				
				listViewCategory.Items.Add(item);				
			}

			ignoreEvents = false;
    }

		/// <summary>
		/// Each control whose state actually changes can raise SettingsChanged on its own, so a
		/// single click may notify listeners several times.
		/// </summary>
		private void buttonItemReset_Click(object sender, EventArgs e)
		{
			checkBoxBusyBusy.Checked = true;
			checkBoxBusyFree.Checked = true;
			checkBoxBusyOOO.Checked = true;
			checkBoxRecurringSeries.Checked = true;
			checkBoxRecurringSingle.Checked = true;
			foreach (ListViewItem item in listViewCategory.Items)
			{
				item.Checked = true;
			}
		}

		private void buttonItemAll_Click(object sender, EventArgs e)
		{
			checkBoxBusyBusy.Checked = true;
			checkBoxBusyFree.Checked = true;
			checkBoxBusyOOO.Checked = true;
			checkBoxRecurringSeries.Checked = true;
			checkBoxRecurringSingle.Checked = true;
			foreach (ListViewItem item in listViewCategory.Items)
			{
				item.Checked = true;
			}
		}

		private void buttonItemNone_Click(object sender, EventArgs e)
		{
			checkBoxBusyBusy.Checked = false;
			checkBoxBusyFree.Checked = false;
			checkBoxBusyOOO.Checked = false;
			checkBoxRecurringSeries.Checked = false;
			checkBoxRecurringSingle.Checked = false;
			foreach (ListViewItem item in listViewCategory.Items)
			{
				item.Checked = false;
			}
		}

		/// <summary>
		/// Flips each box and category separately, so mixed states swap rather than collapse. For
		/// example, Busy on and Free off become Busy off and Free on.
		/// </summary>
		private void buttonItemInvert_Click(object sender, EventArgs e)
		{
			checkBoxBusyBusy.Checked = !checkBoxBusyBusy.Checked;
			checkBoxBusyFree.Checked = !checkBoxBusyFree.Checked;
			checkBoxBusyOOO.Checked = !checkBoxBusyOOO.Checked;
			checkBoxRecurringSeries.Checked = !checkBoxRecurringSeries.Checked;
			checkBoxRecurringSingle.Checked = !checkBoxRecurringSingle.Checked;
			foreach (ListViewItem item in listViewCategory.Items)
			{
				item.Checked = !item.Checked;
			}
		}

		private void comboBoxExLocation_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (ignoreEvents)
				return;

			if (SettingsChanged != null)
			{
				SettingsChanged(this, e);
			}
		}

		/// <summary>
		/// Each change handler forwards its own event args, so a listener sees ItemCheckedEventArgs
		/// for category changes and plain EventArgs otherwise.
		/// </summary>
		private void checkBoxBusyFree_CheckedChanged(object sender, EventArgs e)
		{
			if (ignoreEvents)
				return;

			if (SettingsChanged != null)
			{
				SettingsChanged(this, e);
			}
		}

		private void checkBoxBusyBusy_CheckedChanged(object sender, EventArgs e)
		{
			if (ignoreEvents)
				return;

			if (SettingsChanged != null)
			{
				SettingsChanged(this, e);
			}
		}

		private void checkBoxBusyOOO_CheckedChanged(object sender, EventArgs e)
		{
			if (ignoreEvents)
				return;

			if (SettingsChanged != null)
			{
				SettingsChanged(this, e);
			}
		}

		private void checkBoxRecurringSingle_CheckedChanged(object sender, EventArgs e)
		{
			if (ignoreEvents)
				return;

			if (SettingsChanged != null)
			{
				SettingsChanged(this, e);
			}
		}

		private void checkBoxRecurringSeries_CheckedChanged(object sender, EventArgs e)
		{
			if (ignoreEvents)
				return;

			if (SettingsChanged != null)
			{
				SettingsChanged(this, e);
			}
		}

		private void listViewCategory_ItemChecked(object sender, ItemCheckedEventArgs e)
		{
			if (ignoreEvents)
				return;

			if (SettingsChanged != null)
			{
				SettingsChanged(this, e);
			}
		}

		/// <summary>
		/// Location text is reported when focus leaves the box, not on each keystroke.
		/// </summary>
		private void comboBoxExLocation_Leave(object sender, EventArgs e)
		{
			if (ignoreEvents)
				return;

			if (SettingsChanged != null)
			{
				SettingsChanged(this, e);
			}
		}

		/// <summary>
		/// A new filter is built on every read. The all-day, normal, reminder and non-reminder
		/// flags are always true, because this control offers no choice for them.
		/// </summary>
		public EvbeBex.ModelClasses.AppointmentViewFilter AppointmentFilter
		{
			get
			{
				EvbeBex.ModelClasses.AppointmentViewFilter filter = new EvbeBex.ModelClasses.AppointmentViewFilter();
				filter.locationContains = this.comboBoxExLocation.Text;
				filter.calAllDayAppointments = true;
				filter.calNormalAppointments = true;
				filter.calReminderAppointments = true;
				filter.calNonReminderAppointments = true;

				filter.calRecurringAppointments = checkBoxRecurringSeries.Checked;
				filter.calNonRecurringAppointments = checkBoxRecurringSingle.Checked;

				// When all items are checked, and also when the list is empty (0 == 0), null is
				// stored to mean no category restriction. Otherwise the list holds the checked
				// ids, and with none checked it stays empty.
				if (listViewCategory.CheckedItems.Count == listViewCategory.Items.Count)
				{
					filter.calCategoryIds = null;
				}
				else
				{
					filter.calCategoryIds = new List<string>(listViewCategory.CheckedItems.Count);
					foreach (ListViewItem item in listViewCategory.CheckedItems)
					{
						// Items whose Tag is not a Category are skipped, so the id list can be
						// shorter than CheckedItems.
						EvbeBex.ModelClasses.Category category = item.Tag as EvbeBex.ModelClasses.Category;
						if(category != null)
							filter.calCategoryIds.Add(category.ItemId);
					}
				}
				filter.calBusyAppts = checkBoxBusyBusy.Checked;
				filter.calFreeAppts = checkBoxBusyFree.Checked;
				filter.calOOOAppts = checkBoxBusyOOO.Checked;

				return filter;
			}
		}
	}
}
