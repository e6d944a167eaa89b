/*
 * Builds a scrollable form with one labelled input per custom contact field from Model.Instance,
 * filled from the current Contact's CustomValues, and reads the entered values back. UpdateView
 * does the layout: it sorts the fields, measures the widest name to place four column edges,
 * disposes the old inputs and creates a text box, numeric box, checkbox or date-and-time picker
 * pair for each field type. Each input carries its field's ItemId in its Tag, and CustomValues and
 * RestoreValues use that Tag to find the inputs again. Setting Contact, loading and each resize
 * rebuild the view; on resize the entered values are read first and written back afterwards, so
 * edits survive.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using EvbeBex;
using EvbeBex.ModelClasses;

namespace Gartarel.ContactComponents
{
    public partial class CustomFieldControl : UserControl
    {
        /// <summary>
        /// Column x-positions set by UpdateView: t1 is the left margin, t2 the right edge of the
        /// name labels, t3 the left edge of the inputs and t4 their right edge.
        /// </summary>
        private int t1, t2, t3, t4;

        public CustomFieldControl()
        {
            InitializeComponent();
            // With AutoScroll a long list of fields can be scrolled instead of being cut off at
            // the bottom.
            this.AutoScroll = true;
            // Every resize rebuilds all inputs through UpdateView, and the entered values are put
            // back into the new inputs afterwards.
            this.Resize += CustomFieldControl_Resize;
        }

        void CustomFieldControl_Resize(object sender, EventArgs e)
        {
            // Values are read only when inputs already exist; before the first layout there is
            // nothing to keep, so the restore step is skipped.
            Dictionary<string, object> entered = Controls.Count > 0 ? CustomValues : null;
            UpdateView();
            if (entered != null)
            {
                RestoreValues(entered);
            }
        }

        /// <summary>
        /// Matches each child's Tag to a key and writes the saved value back; labels have no Tag
        /// and are skipped, as are missing or null values. Both pickers of a DateTime field share
        /// one Tag and receive the same combined value, so one shows its date and the other its
        /// time. The casts expect the value types that CustomValues produced.
        /// </summary>
        private void RestoreValues(Dictionary<string, object> values)
        {
            foreach (Control child in Controls)
            {
                string id = child.Tag as string;
                if (id == null || !values.ContainsKey(id) || values[id] == null)
                {
                    continue;
                }
                object val = values[id];
                if (child is NumericUpDown)
                {
                    ((NumericUpDown)child).Value = (decimal)val;
                }
                else if (child is CheckBox)
                {
                    ((CheckBox)child).Checked = (bool)val;
                }
                else if (child is DateTimePicker)
                {
                    ((DateTimePicker)child).Value = (DateTime)val;
                }
                else if (child is TextBox)
                {
                    child.Text = (string)val;
                }
            }
        }


        private Contact contact;
        /// <summary>
        /// Setting Contact rebuilds every input from the new contact's stored values, so anything
        /// typed but not yet read through CustomValues is discarded.
        /// </summary>
        public Contact Contact
        {
            get { return contact; }
            set
            {
                contact = value;
                UpdateView();
            }
        }

        /// <summary>
        /// Building on load means the fields show even before a Contact is set; with no Contact
        /// each input gets its type's empty value.
        /// </summary>
        private void CustomFieldControl_Load(object sender, EventArgs e)
        {
            UpdateView();
        }

        /// <summary>
        /// Collects the current input values keyed by field ItemId, for the fields Model.Instance
        /// reports at the time of the call. A field gets an entry only when its input is found and
        /// its type is string, decimal, bool or DateTime; a DateTime field needs both of its
        /// pickers.
        /// </summary>
        public Dictionary<string, object> CustomValues
        {
            get
            {
                Dictionary<string, object> customValues = new Dictionary<string, object>();

                foreach (CustomContactField cf in
                    Model.Instance.GetCustomContactFields(false, false).Values)
                {
                    Control left = null;
                    Control right = null;

                    // Finds this field's inputs by Tag. A DateTime field has two pickers with the
                    // same Tag, told apart by Format: the Time picker is the time half and the
                    // other is the date half.
                    foreach (Control child in Controls)
                    {
                        if (child.Tag as string == cf.ItemId)
                        {
                            if (cf.Type == typeof(DateTime))
                            {
                                if (child is DateTimePicker)
                                {
                                    if (((DateTimePicker)child).Format == DateTimePickerFormat.Time)
                                    {
                                        right = child;
                                    }
                                    else
                                    {
                                        left = child;
                                    }
                                }
                            }
                            else
                            {
                                left = child;
                                // Every other type has a single input, so the first match is
                                // enough.
                                break;
                            }
                        }
                    }

                    if (left != null)
                    {
                        // The ContainsKey guards keep a repeated ItemId from making Add throw; the
                        // first field with that id keeps its entry.
                        if (cf.Type == typeof(string))
                        {
                            if (!customValues.ContainsKey(cf.ItemId))
                            {
                                customValues.Add(cf.ItemId, left.Text);
                            }
                        }
                        else if (cf.Type == typeof(decimal))
                        {
                            if (!customValues.ContainsKey(cf.ItemId))
                            {
                                customValues.Add(cf.ItemId, ((NumericUpDown)left).Value);
                            }
                        }
                        else if (cf.Type == typeof(bool))
                        {
                            if (!customValues.ContainsKey(cf.ItemId))
                            {
                                customValues.Add(cf.ItemId, ((CheckBox)left).Checked);
                            }
                        }
                        else if (cf.Type == typeof(DateTime))
                        {
                            if (right != null)
                            {
                                if (!customValues.ContainsKey(cf.ItemId))
                                {
                                    DateTime datePart = ((DateTimePicker)left).Value.Date;
                                    DateTime timePart = ((DateTimePicker)right).Value;

                                    // Takes the date of the left picker at midnight and adds the
                                    // right picker's time of day, e.g. a date part at 00:00 plus a
                                    // time of 14:30 gives that same day at 14:30; the right
                                    // picker's own date is ignored.
                                    DateTime date = datePart.Add(timePart.TimeOfDay);

                                    customValues.Add(cf.ItemId, date);
                                }
                            }
                        }
                    }
                }
                return customValues;
            }
        }

        /// <summary>
        /// Rebuilds all inputs from the field list and the current Contact. Rows are laid out top
        /// to bottom, and top holds the y-position of the next row.
        /// </summary>
        private void UpdateView()
        {
            List<CustomContactField> list = new List<CustomContactField>();
            foreach (CustomContactField cf in
                        Model.Instance.GetCustomContactFields(false, false).Values)
            {
                list.Add(cf);
            }
            // Sorting uses CustomContactField's own ordering, and the rows appear in that order.
            list.Sort();

            t1 = 10;
            int maxNameLabelWidth = 0;

            // Each name is measured with its trailing colon in the control's Font, and the widest
            // result sets the label column.
            using (System.Drawing.Graphics graphics = CreateGraphics())
            foreach (CustomContactField cf in list)
            {
                String fieldName = cf.Name + ":";

                int labelWidth
                    = (int)graphics.MeasureString(fieldName, Font).Width;

                maxNameLabelWidth = Math.Max(maxNameLabelWidth, labelWidth);
            }

            // Example: a widest label of 80 px and a client width of 400 px give t2 = 90, t3 = 100
            // and t4 = 390, so the inputs span 290 px.
            t2 = t1 + maxNameLabelWidth;
            t3 = t2 + 10;
            t4 = ClientRectangle.Width - 10;

            int top = 10;

            // The old controls are cleared before layout is suspended. They are removed from the
            // control and disposed here, together with label fonts of their own.
            List<Control> oldControls = new List<Control>();
            List<System.Drawing.Font> oldFonts = new List<System.Drawing.Font>();
            foreach (Control child in Controls)
            {
                oldControls.Add(child);
                // Description labels carry a font created further down; it is collected here so it
                // can be disposed together with its label.
                if (child is Label && child.Font != Font)
                {
                    oldFonts.Add(child.Font);
                }
            }
            Controls.Clear();
            foreach (Control child in oldControls)
            {
                child.Dispose();
            }
            foreach (System.Drawing.Font oldFont in oldFonts)
            {
                oldFont.Dispose();
            }
            SuspendLayout();

            foreach (CustomContactField cf in list)
            {
                Label label = new Label();
                label.Text = cf.Name + ":";
                label.TextAlign = System.Drawing.ContentAlignment.TopRight;
                // Labels start 3 px below their row so their text lines up with the pickers and
                // checkbox; text and numeric rows undo that offset below.
                label.Bounds = new System.Drawing.Rectangle(t1, top + 3, t2 - t1, 23);
                Controls.Add(label);

                if (cf.Type == typeof(string))
                {
                    label.Top -= 3;
                    TextBox textBox = new TextBox();
                    textBox.Tag = cf.ItemId;
                    textBox.BackColor = System.Drawing.Color.WhiteSmoke;
                    textBox.BorderStyle = BorderStyle.None;
                    // Height grows with Rows: one font line per row plus 4 px. More than one row
                    // turns on multiline with a vertical scrollbar.
                    textBox.Bounds = new System.Drawing.Rectangle(t3, top, t4 - t3, Font.Height * cf.Rows + 4);
                    if (cf.Rows > 1)
                    {
                        textBox.Multiline = true;
                        textBox.ScrollBars = ScrollBars.Vertical;
                    }
                    // A missing or unreadable value yields null, which leaves the box empty.
                    textBox.Text = GetCustomTextValue(cf.ItemId);
                    Controls.Add(textBox);

                    // The row is as tall as the text box, so multiline fields push the later rows
                    // further down.
                    top += textBox.Height;
                }
                else if (cf.Type == typeof(decimal))
                {
                    label.Top -= 3;
                    NumericUpDown numeric = new NumericUpDown();
                    numeric.Tag = cf.ItemId;
                    numeric.BackColor = System.Drawing.Color.WhiteSmoke;
                    numeric.DecimalPlaces = (int)cf.Decimals;
                    // Opening the range to the full decimal range lets any stored value be
                    // assigned, since setting Value outside Minimum and Maximum throws.
                    numeric.Minimum = Decimal.MinValue;
                    numeric.Maximum = Decimal.MaxValue;
                    numeric.BorderStyle = BorderStyle.None;
                    numeric.Bounds = new System.Drawing.Rectangle(t3, top, t4 - t3, Font.Height + 4);
                    numeric.Value = GetCustomDecimalValue(cf.ItemId);
                    Controls.Add(numeric);

                    // Rows other than text advance by the label height of 23 px, not by the height
                    // of the input.
                    top += label.Height;
                }
                else if (cf.Type == typeof(DateTime))
                {
                    DateTimePicker datePicker = new DateTimePicker();
                    datePicker.Tag = cf.ItemId;
                    // The date picker takes two thirds of the input width less a 4 px gap; e.g. a
                    // 290 px column gives 290 / 3 * 2 - 4 = 189.3, truncated to 189.
                    int dateWidth = (int)((double)(t4 - t3) / 3 * 2 - 4);
                    datePicker.Bounds = new System.Drawing.Rectangle(t3, top, dateWidth, Font.Height + 4);
                    DateTime date = GetCustomDateTimeValue(cf.ItemId);
                    // DateTime.MinValue is the getter's marker for no stored value; in that case
                    // the picker keeps its own default.
                    if (date > DateTime.MinValue)
                    {
                        datePicker.Value = date;
                    }
                    Controls.Add(datePicker);

                    DateTimePicker timePicker = new DateTimePicker();
                    // The time picker shares the field's Tag, and CustomValues tells it apart by
                    // its Time format.
                    timePicker.Tag = cf.ItemId;
                    timePicker.Name = "timebox" + cf.ItemId;
                    timePicker.Format = DateTimePickerFormat.Time;
                    timePicker.ShowUpDown = true;
                    // It fills the rest of the row, from 4 px right of the date picker up to t4.
                    timePicker.Bounds = new System.Drawing.Rectangle(datePicker.Right + 4, top, t4 - datePicker.Right - 4, Font.Height + 4);
                    if (date > DateTime.MinValue)
                    {
                        timePicker.Value = date;
                    }
                    Controls.Add(timePicker);

                    top += label.Height;

                }

                else if (cf.Type == typeof(bool))
                {
                    CheckBox checkBox = new CheckBox();
                    checkBox.Tag = cf.ItemId;
                    checkBox.Location = new System.Drawing.Point(t3, top);
                    checkBox.Checked = GetCustomBoolValue(cf.ItemId);
                    Controls.Add(checkBox);

                    top += label.Height;
                }
                // An optional description goes under the input in a 7-point font, one pixel
                // higher, followed by a 7 px gap; without a description the gap alone separates
                // the rows.
                if (!string.IsNullOrEmpty(cf.Description))
                {
                    label = new Label();
                    label.Text = cf.Description;
                    label.TextAlign = System.Drawing.ContentAlignment.TopLeft;
                    label.Font = new System.Drawing.Font(Font.FontFamily.Name, 7);
                    label.Bounds = new System.Drawing.Rectangle(t3, top - 1, t4 - t3, 23);
                    Controls.Add(label);

                    top += label.Height + 7;
                }
                else
                {
                    top += 7;
                }
            }

            ResumeLayout();
        }

        /// <summary>
        /// Each of the four getters looks up the field's stored value in Contact.CustomValues and
        /// casts it to the input's type. A missing Contact, dictionary, key or a null value gives
        /// the type's empty result; a failed cast is caught, passed to Debug.WriteLogLine and gives
        /// that same result.
        /// </summary>
        private string GetCustomTextValue(string customFieldId)
        {
            try
            {
                if (Contact != null && Contact.CustomValues != null)
                {
                    if (Contact.CustomValues.ContainsKey(customFieldId))
                    {
                        object val = Contact.CustomValues[customFieldId];
                        if (val != null)
                        {
                            return (string)val;
                        }
                    }
                }
                return null;
            }
            catch (Exception x)
            {
                Debug.WriteLogLine(x);
                return null;
            }
        }

        /// <summary>
        /// Returns 0 when nothing usable is stored, so the numeric input shows zero.
        /// </summary>
        private decimal GetCustomDecimalValue(string customFieldId)
        {
            try
            {
                if (Contact != null && Contact.CustomValues != null)
                {
                    if (Contact.CustomValues.ContainsKey(customFieldId))
                    {
                        object val = Contact.CustomValues[customFieldId];
                        if (val != null)
                        {
                            return (decimal)val;
                        }
                    }
                }
                return 0;
            }
            catch (Exception x)
            {
                Debug.WriteLogLine(x);
                return 0;
            }
        }

        /// <summary>
        /// DateTime.MinValue means no value here, and UpdateView checks for it before it sets
        /// either picker.
        /// </summary>
        private DateTime GetCustomDateTimeValue(string customFieldId)
        {
            try
            {
                if (Contact != null && Contact.CustomValues != null)
                {
                    if (Contact.CustomValues.ContainsKey(customFieldId))
                    {
                        object val = Contact.CustomValues[customFieldId];
                        if (val != null)
                        {
                            return (DateTime)val;
                        }
                    }
                }
                return DateTime.MinValue;
            }
            catch (Exception x)
            {
                Debug.WriteLogLine(x);
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Unset or unreadable values give false, so the checkbox starts unchecked.
        /// </summary>
        private bool GetCustomBoolValue(string customFieldId)
        {
            try
            {
                if (Contact != null && Contact.CustomValues != null)
                {
                    if (Contact.CustomValues.ContainsKey(customFieldId))
                    {
                        object val = Contact.CustomValues[customFieldId];
                        if (val != null)
                        {
                            return (bool)val;
                        }
                    }
                }
                return false;
            }
            catch (Exception x)
            {
                Debug.WriteLogLine(x);
                return false;
            }
        }
    }
}
