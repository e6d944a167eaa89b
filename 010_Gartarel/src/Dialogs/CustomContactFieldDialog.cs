using System;
using System.Windows.Forms;

using Gartarel.Resources;

namespace Gartarel.Dialogs
{
    /// <summary>
    /// Asks for a custom contact field: its name, description and value type (text, number, yes/no,
    /// date), the visible rows of a text and the decimals of a number. The type of an existing field
    /// (edit) stays as it is, since its stored values have that type.
    /// </summary>
    public class CustomContactFieldDialog : FieldDialog
    {
        private static readonly Type[] fieldTypes = { typeof(string), typeof(decimal), typeof(bool), typeof(DateTime) };

        private readonly TextBox textBoxName = new TextBox();
        private readonly TextBox textBoxDescription = new TextBox();
        private readonly ComboBox comboBoxType = new ComboBox();
        private readonly NumericUpDown numericRows = new NumericUpDown();
        private readonly NumericUpDown numericDecimals = new NumericUpDown();

        public CustomContactFieldDialog(string name, string description, Type type, int rows, byte decimals, bool edit)
            : base(Strings.FIELD_NAME)
        {
            comboBoxType.DropDownStyle = ComboBoxStyle.DropDownList;
            foreach (Type fieldType in fieldTypes)
                comboBoxType.Items.Add(fieldType.Name);
            comboBoxType.SelectedIndex = Math.Max(0, Array.IndexOf(fieldTypes, type));
            comboBoxType.Enabled = !edit;
            comboBoxType.SelectedIndexChanged += delegate { UpdateTypeOptions(); };
            numericRows.Minimum = 1;
            numericRows.Maximum = 20;
            numericRows.Value = Math.Max(1, Math.Min(20, rows));
            numericDecimals.Maximum = 10;
            numericDecimals.Value = Math.Min((byte)10, decimals);
            textBoxName.Text = name;
            textBoxDescription.Text = description;
            AddRow(Strings.FIELD_NAME, textBoxName);
            AddRow(Strings.DESCRIPTION, textBoxDescription);
            AddRow(Strings.FIELD_TYPE, comboBoxType);
            AddRow(Strings.FIELD_ROWS, numericRows);
            AddRow("Decimals", numericDecimals);
            UpdateTypeOptions();
        }

        /// <summary>
        /// Rows apply to a text, decimals to a number.
        /// </summary>
        private void UpdateTypeOptions()
        {
            numericRows.Enabled = Type == typeof(string);
            numericDecimals.Enabled = Type == typeof(decimal);
        }

        public string FieldName { get { return textBoxName.Text; } }
        public string Description { get { return textBoxDescription.Text; } }
        public Type Type { get { return fieldTypes[comboBoxType.SelectedIndex]; } }
        public int Rows { get { return (int)numericRows.Value; } }
        public byte Decimals { get { return (byte)numericDecimals.Value; } }
    }
}
