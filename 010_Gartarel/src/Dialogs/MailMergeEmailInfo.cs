using System.Windows.Forms;

using Gartarel.Resources;

using Word = Microsoft.Office.Interop.Word;

namespace Gartarel.Dialogs
{
    /// <summary>
    /// Asks how a Word mail merge goes out as e-mail: the subject, plain text or HTML, and which of
    /// the contact's addresses (a merge field) receives it.
    /// </summary>
    public class MailMergeEmailInfo : DevComponents.DotNetBar.Office2007Form
    {
        private static readonly string[] addressFields = { "email1Address", "email2Address", "email3Address" };

        private readonly TextBox textBoxSubject = new TextBox();
        private readonly ComboBox comboBoxFormat = new ComboBox();
        private readonly ComboBox comboBoxRecipientField = new ComboBox();

        public MailMergeEmailInfo()
        {
            Text = "E-mail";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            comboBoxFormat.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxFormat.Items.AddRange(new object[] { "Text", "HTML" });
            comboBoxFormat.SelectedIndex = 0;
            comboBoxRecipientField.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxRecipientField.Items.AddRange(addressFields);
            comboBoxRecipientField.SelectedIndex = 0;

            TableLayoutPanel table = new TableLayoutPanel();
            table.ColumnCount = 2;
            table.AutoSize = true;
            table.Dock = DockStyle.Fill;
            table.Padding = new Padding(6);
            Control[] inputs = { textBoxSubject, comboBoxFormat, comboBoxRecipientField };
            string[] captions = { Strings.SUBJECT, "Format", Strings.CONTACT_EMAIL.TrimEnd(' ', ':') };
            for (int i = 0; i < inputs.Length; i++)
            {
                Label label = new Label();
                label.Text = captions[i];
                label.AutoSize = true;
                label.Anchor = AnchorStyles.Left;
                inputs[i].Width = 260;
                table.Controls.Add(label, 0, i);
                table.Controls.Add(inputs[i], 1, i);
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

        public string Subject { get { return textBoxSubject.Text; } }

        public Word.WdMailMergeMailFormat EmailFormat
        {
            get { return comboBoxFormat.SelectedIndex == 1 ? Word.WdMailMergeMailFormat.wdMailFormatHTML : Word.WdMailMergeMailFormat.wdMailFormatPlainText; }
        }

        public string RecipientField { get { return addressFields[comboBoxRecipientField.SelectedIndex]; } }
    }
}
