using System.Windows.Forms;

namespace Gartarel.Dialogs
{
    /// <summary>
    /// Edits a contact's three e-mail addresses; OK keeps them.
    /// </summary>
    public class EditEmails : DevComponents.DotNetBar.Office2007Form
    {
        private readonly TextBox[] textBoxes = { new TextBox(), new TextBox(), new TextBox() };

        public EditEmails()
        {
            Text = Gartarel.Resources.Strings.CONTACT_EMAIL.TrimEnd(' ', ':');
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            TableLayoutPanel table = new TableLayoutPanel();
            table.ColumnCount = 2;
            table.AutoSize = true;
            table.Dock = DockStyle.Fill;
            table.Padding = new Padding(6);
            for (int i = 0; i < textBoxes.Length; i++)
            {
                Label label = new Label();
                label.Text = "E-mail " + (i + 1);
                label.AutoSize = true;
                label.Anchor = AnchorStyles.Left;
                textBoxes[i].Width = 260;
                table.Controls.Add(label, 0, i);
                table.Controls.Add(textBoxes[i], 1, i);
            }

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

        public string Email1 { get { return textBoxes[0].Text; } set { textBoxes[0].Text = value; } }
        public string Email2 { get { return textBoxes[1].Text; } set { textBoxes[1].Text = value; } }
        public string Email3 { get { return textBoxes[2].Text; } set { textBoxes[2].Text = value; } }
    }
}
