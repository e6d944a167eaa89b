/*
 * Collects the settings for a mail merge that is sent as e-mail. These are the subject text, a
 * format choice turned into Word's mail-format enum, and a merge-field name taken from a fixed
 * list.
 */
using System.Windows.Forms;

using Gartarel.Resources;

using Word = Microsoft.Office.Interop.Word;

namespace Gartarel.Dialogs
{
    /// <summary>
    /// Asks how a Word mail merge goes out as e-mail: the subject, plain text or HTML, and which of
    /// the contact's addresses (a merge field) receives it.
    /// </summary>
    public class MailMergeEmailInfo : FieldDialog
    {
        /// <summary>
        /// The item order in the recipient combo box matches this array, so RecipientField can
        /// index it by SelectedIndex.
        /// </summary>
        private static readonly string[] addressFields = { "email1Address", "email2Address", "email3Address" };

        private readonly TextBox textBoxSubject = new TextBox();
        private readonly ComboBox comboBoxFormat = new ComboBox();
        private readonly ComboBox comboBoxRecipientField = new ComboBox();

        public MailMergeEmailInfo()
            : base("E-mail")
        {
            comboBoxFormat.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxFormat.Items.AddRange(new object[] { "Text", "HTML" });
            comboBoxFormat.SelectedIndex = 0;
            comboBoxRecipientField.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxRecipientField.Items.AddRange(addressFields);
            // A DropDownList starting at index 0 cannot be cleared, so both getters always see a
            // valid index.
            comboBoxRecipientField.SelectedIndex = 0;
            AddRow(Strings.SUBJECT, textBoxSubject, 260);
            AddRow("Format", comboBoxFormat, 260);
            AddRow(Strings.CONTACT_EMAIL.TrimEnd(' ', ':'), comboBoxRecipientField, 260);
        }

        public string Subject { get { return textBoxSubject.Text; } }

        public Word.WdMailMergeMailFormat EmailFormat
        {
            // Index 1 ("HTML") gives HTML, and any other index gives plain text.
            get { return comboBoxFormat.SelectedIndex == 1 ? Word.WdMailMergeMailFormat.wdMailFormatHTML : Word.WdMailMergeMailFormat.wdMailFormatPlainText; }
        }

        public string RecipientField { get { return addressFields[comboBoxRecipientField.SelectedIndex]; } }
    }
}
