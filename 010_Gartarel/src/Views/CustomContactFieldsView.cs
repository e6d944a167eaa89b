/*
 * Lists the model's custom contact fields and turns the user's add, edit, delete and reorder
 * actions into FieldAdded, FieldEdited and FieldDeleted events. The view never writes to the model
 * itself: subscribers must persist each change. After every change, UpdateView rereads the model
 * and rebuilds the list. Reordering swaps DisplayIndex between neighbouring rows and raises
 * FieldEdited for both. With no handler attached, the add, edit, delete and move-down actions do
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using EvbeBex;
using EvbeBex.ModelClasses;

namespace Gartarel.Views
{
	/// <summary>
	/// Lists the custom contact fields and lets the user add, edit, delete and reorder them.
	/// </summary>
	public partial class CustomContactFieldsView : DevComponents.DotNetBar.Office2007Form
	{
		#region Delegate and Events

		/// <summary>
		/// For edits and moves, the field object passed in already holds the new values.
		/// </summary>
		public delegate void FieldEventHandler(CustomContactField field);

		public event FieldEventHandler FieldAdded;
		public event FieldEventHandler FieldEdited;
		public event FieldEventHandler FieldDeleted;
		#endregion
		#region Public Methods
		public CustomContactFieldsView()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}


		#endregion
		#region Non Public Methods


		private void CustomContactFieldsView_Load(object sender, EventArgs e)
		{
			UpdateView();
		}


		/// <summary>
		/// Rebuilds the whole list from the model and then reselects the previously selected field
		/// by comparing with ==. The selection therefore survives only if the model returns an
		/// object that compares equal to the old one.
		/// </summary>
		private void UpdateView()
		{
			CustomContactField selectedField = null;
			if (listViewFields.SelectedItems.Count > 0)
			{
				selectedField = listViewFields.SelectedItems[0].Tag as CustomContactField;
			}
			InfoItemCollection fields = Model.Instance.GetCustomContactFields(false, false);
			List<CustomContactField> fieldList = new List<CustomContactField>();
			foreach (CustomContactField fld in fields.Values)
			{
				fieldList.Add(fld);
			}
			// The order comes from CustomContactField's own comparison, and the up and down
			// buttons treat the row position in this list as the neighbour order.
			fieldList.Sort();
			ListViewItem lvi;
			// BeginUpdate and EndUpdate hold back repainting while the items are cleared and
			// re-added.
			this.listViewFields.BeginUpdate();
			this.listViewFields.Items.Clear();
			foreach (CustomContactField field in fieldList)
			{
				lvi = new ListViewItem(field.Name);
				lvi.Tag = field;
				lvi.SubItems.Add(field.Type.Name);
				lvi.SubItems.Add(field.Description);
				this.listViewFields.Items.Add(lvi);
			}
			this.listViewFields.EndUpdate();

			// make selected field selected again (it was deselected when items of listview were cleared
			// above in UpdateView() )
			foreach (ListViewItem item in this.listViewFields.Items)
			{
				if (selectedField != null && selectedField == item.Tag as CustomContactField)
				{
					item.Selected = true;
					this.listViewFields.TopItem = item;

					break;
				}
			}

			// These buttons are enabled only while a row is selected, following the same rule as
			// listViewFields_SelectedIndexChanged.
			this.buttonDelete.Enabled = this.listViewFields.SelectedItems.Count > 0;
			this.buttonDown.Enabled = this.listViewFields.SelectedItems.Count > 0;
			this.buttonEdit.Enabled = this.listViewFields.SelectedItems.Count > 0;
			this.buttonUp.Enabled = this.listViewFields.SelectedItems.Count > 0;
		}


		/// <summary>
		/// With no selection, SelectedItems[0] throws; the exception is logged and the method
		/// returns null.
		/// </summary>
		private CustomContactField GetSelectedField()
		{
			try
			{
				return listViewFields.SelectedItems[0].Tag as CustomContactField;
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
				return null;
			}
		}


		private void EditSelectedField()
		{
			CustomContactField selectedField = GetSelectedField();
			if (selectedField != null)
			{
				EvbeBex.ModelClasses.CustomContactField modelfield = selectedField as EvbeBex.ModelClasses.CustomContactField;
				// Only the name, description, rows and decimals are copied back from the dialog,
				// and they are copied only if a FieldEdited handler is attached.
				Gartarel.Dialogs.CustomContactFieldDialog dlg = new Gartarel.Dialogs.CustomContactFieldDialog(modelfield.Name, modelfield.Description, modelfield.Type, modelfield.Rows, modelfield.Decimals, true);
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					if (FieldEdited != null)
					{
						modelfield.Name = dlg.FieldName;
						modelfield.Description = dlg.Description;
						modelfield.Rows = dlg.Rows;
						modelfield.Decimals = dlg.Decimals;
						FieldEdited(selectedField);
					}
				}
			}
		}


		/// <summary>
		/// Returns null for the top row, and also when nothing is selected, because that path
		/// throws and the exception is logged.
		/// </summary>
		private CustomContactField GetFieldAboveSeleted()
		{
			try
			{
				int index = listViewFields.SelectedIndices[0];
				if (index > 0)
				{
					return listViewFields.Items[index - 1].Tag as CustomContactField;
				}
				else
				{
					return null;
				}
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
				return null;
			}
		}


		/// <summary>
		/// Returns null for the bottom row, for example at index 2 of 3 items, and also when
		/// nothing is selected.
		/// </summary>
		private CustomContactField GetFieldBelowSeleted()
		{
			try
			{
				int index = listViewFields.SelectedIndices[0];
				if (listViewFields.Items.Count > (index + 1))
				{
					return listViewFields.Items[index + 1].Tag as CustomContactField;
				}
				else
				{
					return null;
				}
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
				return null;
			}
		}

		#endregion
		#region Event Handlers



		private void buttonNew_Click(object sender, EventArgs e)
		{
			// A new field starts as a string type with 1 row and 0 decimals.
			Dialogs.CustomContactFieldDialog dlg = new Gartarel.Dialogs.CustomContactFieldDialog("","", typeof(string), 1, 0, false);
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				if (FieldAdded != null)
				{
					// The new field's DisplayIndex is one past the highest listed index, so with
					// fields at 0, 1 and 2 listed it gets 3.
					int displayIndex = 0;
					foreach (ListViewItem item in listViewFields.Items)
					{
						CustomContactField existing = item.Tag as CustomContactField;
						if (existing != null && existing.DisplayIndex >= displayIndex)
						{
							displayIndex = existing.DisplayIndex + 1;
						}
					}
					// A fresh id comes from InfoItem.CreateId, and the field is passed to the
					// handler before the list is rebuilt.
					CustomContactField field = new CustomContactField(InfoItem.CreateId(), dlg.FieldName, dlg.Type, displayIndex, dlg.Description, dlg.Rows, dlg.Decimals);
					FieldAdded(field);
					this.UpdateView();
				}
			}
		}



		private void buttonEdit_Click(object sender, EventArgs e)
		{
			EditSelectedField();
			this.UpdateView();
		}

		private void listViewFields_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			EditSelectedField();
			this.UpdateView();
		}

		private void buttonDelete_Click(object sender, EventArgs e)
		{
			CustomContactField selectedField = GetSelectedField();
			if (selectedField != null)
			{
				if (FieldDeleted != null)
				{
					FieldDeleted(selectedField);
					this.UpdateView();
				}
			}
		}

		private void buttonDown_Click(object sender, EventArgs e)
		{
			CustomContactField selectedField = GetSelectedField();
			if (selectedField != null)
			{
				if (FieldEdited != null)
				{
					CustomContactField fieldbelow = GetFieldBelowSeleted();
					if (fieldbelow != null)
					{
						// Swaps positions with the row below: if the selected field is at 2 and
						// the one below is at 3, they become 3 and 2, and then UpdateView re-sorts
						// the list.
						var belowIndex = fieldbelow.DisplayIndex;
						fieldbelow.DisplayIndex = selectedField.DisplayIndex;
						selectedField.DisplayIndex = belowIndex;
						FieldEdited(fieldbelow);
						FieldEdited(selectedField);
						this.UpdateView();
						// Returning focus to the list lets the user keep moving the same row.
						this.ActiveControl = this.listViewFields;
					}
				}
			}
		}

		private void buttonUp_Click(object sender, EventArgs e)
		{
			CustomContactField selectedField = GetSelectedField();
			if (selectedField != null)
			{
				CustomContactField fieldabove = GetFieldAboveSeleted();
				if (fieldabove != null)
				{
					// Mirrors buttonDown_Click but swaps with the row above instead.
					var aboveIndex = fieldabove.DisplayIndex;
					fieldabove.DisplayIndex = selectedField.DisplayIndex;
					selectedField.DisplayIndex = aboveIndex;
					FieldEdited(fieldabove);
					FieldEdited(selectedField);
					this.UpdateView();
					this.ActiveControl = this.listViewFields;
				}
			}
		}

		/// <summary>
		/// Keep this in step with the enabling at the end of UpdateView.
		/// </summary>
		private void listViewFields_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.buttonDelete.Enabled = this.listViewFields.SelectedItems.Count > 0;
			this.buttonDown.Enabled = this.listViewFields.SelectedItems.Count > 0;
			this.buttonEdit.Enabled = this.listViewFields.SelectedItems.Count > 0;
			this.buttonUp.Enabled = this.listViewFields.SelectedItems.Count > 0;
		}

		/// <summary>
		/// Also closes with OK, because the designer sets this button's DialogResult to OK.
		/// </summary>
		private void buttonOk_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		#endregion


	}
}
