using System.Windows.Forms;

namespace Gartarel.Dialogs
{
    /// <summary>
    /// The small input dialogs of the older contact and mail merge screens: a column of captioned
    /// inputs with OK and Cancel below; OK keeps the inputs.
    /// </summary>
    public class FieldDialog : DevComponents.DotNetBar.Office2007Form
    {
        private readonly TableLayoutPanel table = new TableLayoutPanel();

        public FieldDialog(string title)
        {
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            table.ColumnCount = 2;
            table.AutoSize = true;
            table.Dock = DockStyle.Fill;
            table.Padding = new Padding(6);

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
        protected void AddRow(string caption, Control input, int width = 240)
        {
            Label label = new Label();
            label.Text = caption;
            label.AutoSize = true;
            label.Anchor = AnchorStyles.Left;
            input.Width = width;
            table.Controls.Add(label, 0, table.RowCount);
            table.Controls.Add(input, 1, table.RowCount);
            table.RowCount++;
        }
    }
}
