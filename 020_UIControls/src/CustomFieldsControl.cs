/*
 * Builds a vertical form with one labelled editor per custom field defined for the folder type and
 * raises DataChanged when the user edits one. The first Load event calls UpdateFields with the
 * values given to the constructor. Any later UpdateFields call disposes every child control and
 * rebuilds the form. Each editor keeps its CustomField in Tag, so the change handler can report
 * which field changed along with the new value. With resizeToContent set, the control's height is
 * set to the bottom of the last placed editor row, which is 0 when no editor was created.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BLL;

using DevExpress.Data;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Drawing;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraEditors;

namespace UIControls
{
	public partial class CustomFieldsControl : DevExpress.XtraEditors.XtraUserControl
	{
		/// <summary>
		/// Raised on each EditValueChanged of a generated editor, carrying that editor's field and
		/// current value.
		/// </summary>
		public event EventHandler<CustomValueChangeEventArgs> DataChanged;
		FolderTypes folderType = FolderTypes.Contact;

		public CustomFieldsControl()
		{
			InitializeComponent();
		}

        /// <summary>
        /// Set after the first Load, so a repeated Load event does not rebuild the fields and
        /// discard what the user typed.
        /// </summary>
        bool isLoaded;
        bool resizeToContent;
        IEnumerable<CustomValue> initialCustomVals;

		/// <summary>
		/// The stored values are only read in the first Load handler, so no field editors exist
		/// until the control has loaded.
		/// </summary>
		public CustomFieldsControl(bool resizeToContent, FolderTypes folderType, IEnumerable<CustomValue> initialCustomVals)
        {
            this.resizeToContent = resizeToContent;
			this.folderType = folderType;
            this.initialCustomVals = initialCustomVals;
            InitializeComponent();
        }

		public void CustomFieldsControl_Load(object sender, EventArgs e)
		{
			if (isLoaded)
			{
				return;
			}
			
			UpdateFields(initialCustomVals);
			isLoaded = true;
		}

        public void UpdateFields(IEnumerable<CustomValue> customVals)
		{
			// The children are copied to an array before Clear, so each old child can still be
			// disposed after it has left the collection.
			Control[] oldControls = new Control[this.Controls.Count];
			this.Controls.CopyTo(oldControls, 0);
			this.Controls.Clear();
			foreach (Control oldControl in oldControls)
			{
				oldControl.Dispose();
			}
			IEnumerable<CustomField> customFields = App.Instance.GetCustomFields(folderType);
			int row = 0;
			// This is the height unit for multiline editors: font height plus 10 pixels. With a
			// 13-pixel font it is 23, so a 3-row memo is 69 pixels tall.
			int h = Font.Height + 10;

			// Get max width
			int maxDescWidth = 0;
			foreach (CustomField cd in customFields)
			{
				// The label column is as wide as the widest "Name: " text in the control's font.
				// Every editor starts at that width plus 10, so all the editors line up.
				int w = (int)CreateGraphics().MeasureString(cd.FieldName + ": ", Font).Width;
				if (w > maxDescWidth)
				{
					maxDescWidth = w;
				}
			}

			// top is the running y position of the next row; maxY holds the bottom of the last row
			// that got an editor.
			int top = 10;

			int maxY = 0;

			// Place 
            List<Control> controls = new List<Control>();
			foreach (CustomField cd in customFields)
			{
				LabelControl lc = new LabelControl();
				lc.AutoSizeMode = LabelAutoSizeMode.Horizontal;
				lc.Width = maxDescWidth;
				lc.BackColor = System.Drawing.Color.Transparent;
				lc.Text = cd.FieldName + ": ";
				lc.Location = new System.Drawing.Point(5, top);
				lc.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
				lc.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Bottom;
				controls.Add(lc);

				// Create children
				BaseEdit ctrl = null;
				// Field types other than string, decimal, bool and DateTime get only a label.
				// Because top advances only when an editor exists, the next row starts at the same
				// height.
				if (cd.FieldType == typeof(string))
				{
					// Rows below 2, including 0 or negative, give a single-line TextEdit.
					// Otherwise a MemoEdit of Rows times h is used, e.g. 3 rows give 3 × 23 = 69.
					if (cd.Rows < 2)
					{
						ctrl = new TextEdit();
					}
					else
					{
						// Multiline
						ctrl = new MemoEdit();
						ctrl.Properties.AutoHeight = false;
						ctrl.Height = h * Math.Max(1, cd.Rows);
					}
				}
				else if (cd.FieldType == typeof(decimal))
				{
					ctrl = new SpinEdit();
				}
				else if (cd.FieldType == typeof(bool))
				{
					ctrl = new CheckEdit();
					// A single-space caption leaves only the check box itself beside the label.
					ctrl.Text = " ";
				}
				else if (cd.FieldType == typeof(DateTime))
				{
					ctrl = new DateEdit();
					// The "F" full date and long time pattern is used for editing, display and the
					// mask, so all three agree on one text form.
					ctrl.Properties.EditFormat.FormatString = "F";
					ctrl.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
					ctrl.Properties.DisplayFormat.FormatString = "F";
					ctrl.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
					((DateEdit)ctrl).Properties.EditMask = "F";
				}
				if (ctrl != null)
				{
					ctrl.Location = new Point(maxDescWidth + 10, top);
					// The editor stretches to 10 pixels from the right edge. The Left|Right anchor
					// keeps that margin when the control is resized.
					ctrl.Width = Width - ctrl.Left - 10;
					ctrl.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
					ctrl.Tag = cd;
					// The editor is prefilled from the matching value, or set to null when there
					// is none.
					CustomValue cv = GetCustomValue(customVals, cd);
					if (cv != null)
					{
						ctrl.EditValue = cv.Value;
					}
					else
					{
						ctrl.EditValue = null;
					}
                    controls.Add(ctrl);

					// Rows are spaced as editor height + 4, then any comment label plus 4, then 4
					// more. For example, a 20-pixel TextEdit at top 10 with no comment moves top
					// to 38.
					top += ctrl.Height + 4;

					// Add Desc
					if (!string.IsNullOrEmpty(cd.FieldComment))
					{
						lc = new LabelControl();
						lc.AutoSizeMode = LabelAutoSizeMode.Vertical;
						lc.BackColor = System.Drawing.Color.Transparent;
						lc.Text = cd.FieldComment;
						// The comment sits under the editor column, 2 pixels higher, in gray.
						lc.Location = new System.Drawing.Point(maxDescWidth + 10, top - 2);
						lc.ForeColor = System.Drawing.Color.DarkGray;
						controls.Add(lc);
						top += lc.Height + 4;

					}

					top += 4;

					maxY = top;
					// The handler is attached only after EditValue is set, so filling in the
					// initial value does not raise DataChanged.
					ctrl.EditValueChanged += new EventHandler(ctrl_EditValueChanged);
				}
				row++;
			}

			if (resizeToContent)
			{
				Height = maxY;
			}

			// Add all controls at once - otherwise there will be flickering.
			this.Controls.AddRange(controls.ToArray());
			
		}

		void ctrl_EditValueChanged(object sender, EventArgs e)
		{
			// The field comes from the editor's Tag, which UpdateFields set to the CustomField the
			// editor was built for.
			if (DataChanged != null)
			{
				BaseEdit ctrl = sender as BaseEdit;
				CustomField cd = ctrl.Tag as CustomField;
				CustomValueChangeEventArgs arg = new CustomValueChangeEventArgs(cd, ctrl.EditValue);
				DataChanged(sender, arg);
			}
		}

		/// <summary>
		/// This is a linear search for the first value whose CustomField equals the field by ==. A
		/// null list or no match returns null.
		/// </summary>
		private static CustomValue GetCustomValue(IEnumerable<CustomValue> customValues, CustomField field)
		{
			if (customValues == null)
			{
				return null;
			}
			else
			{
				CustomValue res = null;
				foreach (CustomValue cv in customValues)
				{
					if (cv.CustomField == field)
					{
						res = cv;
						break;
					}
				}
				return res;
			}
		}

		private void CustomFieldsControl_Paint(object sender, PaintEventArgs e)
		{
		}


		public void SetInReadOnlyMode()
		{
		}

		public void SetInEditMode()
		{
		}

		public void SetInReadOnlyMode(Color c)
		{
		}
	}

	/// <summary>
	/// Carries the changed field and the editor's value as the editor holds it, which may be null.
	/// </summary>
	public class CustomValueChangeEventArgs : EventArgs
	{
		public CustomField Field { get; set; }
		public object Value { get; set; }

		public CustomValueChangeEventArgs(CustomField field, object value)
		{
			Field = field;
			Value = value;
		}
	}
}
