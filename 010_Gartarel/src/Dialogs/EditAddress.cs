using System.Windows.Forms;

namespace Gartarel.Dialogs
{
    /// <summary>
    /// Edits the parts of an address (street, postal code, city, state, country); OK keeps them.
    /// </summary>
    public class EditAddress : DevComponents.DotNetBar.Office2007Form
    {
        private readonly TableLayoutPanel table = new TableLayoutPanel();
        private readonly TextBox textBoxStreet = new TextBox();
        private readonly TextBox textBoxPostalCode = new TextBox();
        private readonly TextBox textBoxCity = new TextBox();
        private readonly TextBox textBoxState = new TextBox();
        private readonly TextBox textBoxCountry = new TextBox();

        public EditAddress()
        {
            Text = "Address";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            table.ColumnCount = 2;
            table.AutoSize = true;
            table.Dock = DockStyle.Fill;
            table.Padding = new Padding(6);
            AddRow("Street", textBoxStreet);
            AddRow("Postal code", textBoxPostalCode);
            AddRow("City", textBoxCity);
            AddRow("State", textBoxState);
            AddRow("Country", textBoxCountry);

            Button buttonOk = new Button();
            buttonOk.Text = "OK";
            buttonOk.DialogResult = DialogResult.OK;
            Button buttonCancel = new Button();
            buttonCancel.Text = "Cancel";
            buttonCancel.DialogResult = DialogResult.Cancel;
            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.AutoSize = true;
            buttons.Dock = DockStyle.Bottom;
            buttons.FlowDirection = FlowDirection.RightToLeft;
            buttons.Controls.Add(buttonCancel);
            buttons.Controls.Add(buttonOk);
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
            Controls.Add(table);
            Controls.Add(buttons);
        }

        /// <summary>
        /// Adds a captioned input row; inputs added later come after the ones added here.
        /// </summary>
        protected void AddRow(string caption, Control input)
        {
            Label label = new Label();
            label.Text = caption;
            label.AutoSize = true;
            label.Anchor = AnchorStyles.Left;
            input.Width = 240;
            table.Controls.Add(label, 0, table.RowCount);
            table.Controls.Add(input, 1, table.RowCount);
            table.RowCount++;
        }

        public string Street { get { return textBoxStreet.Text; } set { textBoxStreet.Text = value; } }
        public string PostalCode { get { return textBoxPostalCode.Text; } set { textBoxPostalCode.Text = value; } }
        public string City { get { return textBoxCity.Text; } set { textBoxCity.Text = value; } }
        public string State { get { return textBoxState.Text; } set { textBoxState.Text = value; } }
        public string Country { get { return textBoxCountry.Text; } set { textBoxCountry.Text = value; } }
    }
}
