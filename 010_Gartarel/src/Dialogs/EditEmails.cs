/*
 * Shows a dialog of three text rows, labelled "E-mail 1" to "E-mail 3". Email1, Email2 and Email3
 * map to array index 0, 1 and 2.
 */
using System.Windows.Forms;

namespace Gartarel.Dialogs
{
    /// <summary>
    /// Edits a contact's three e-mail addresses; OK keeps them.
    /// </summary>
    public class EditEmails : FieldDialog
    {
        private readonly TextBox[] textBoxes = { new TextBox(), new TextBox(), new TextBox() };

        public EditEmails()
            : base(Gartarel.Resources.Strings.CONTACT_EMAIL.TrimEnd(' ', ':'))
        {
            for (int i = 0; i < textBoxes.Length; i++)
                AddRow("E-mail " + (i + 1), textBoxes[i], 260);
        }

        public string Email1 { get { return textBoxes[0].Text; } set { textBoxes[0].Text = value; } }
        public string Email2 { get { return textBoxes[1].Text; } set { textBoxes[1].Text = value; } }
        public string Email3 { get { return textBoxes[2].Text; } set { textBoxes[2].Text = value; } }
    }
}
