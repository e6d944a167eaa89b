/*
 * Builds its rows at run time with AddRow, which advances a shared y by 28 pixels per row, so the
 * buttons and the form height follow the number of rows. The text boxes start with the user's
 * current values, and OK copies the trimmed values back onto the User passed in before saving it.
 */
using System.Windows.Forms;
using BLL;
using DevExpress.XtraEditors;

namespace Gartarel.Views
{
    /// <summary>
    /// Shows a user's name, e-mail address and mobile phone number for editing and stores them on OK.
    /// The login can be entered only for a new user.
    /// </summary>
    public class CreateUserView : XtraForm
    {
        private readonly User user;
        private readonly TextEdit textEditLogin = new TextEdit();
        private readonly TextEdit textEditFirstName = new TextEdit();
        private readonly TextEdit textEditLastName = new TextEdit();
        private readonly TextEdit textEditEmail = new TextEdit();
        private readonly TextEdit textEditMobilePhone = new TextEdit();

        public CreateUserView(User user, bool isNewUser)
        {
            this.user = user;
            int y = 12;
            AddRow("Login:", textEditLogin, user.Login, ref y);
            AddRow("First name:", textEditFirstName, user.FirstName, ref y);
            AddRow("Last name:", textEditLastName, user.LastName, ref y);
            AddRow("E-mail:", textEditEmail, user.Email, ref y);
            AddRow("Mobile phone:", textEditMobilePhone, user.MobilePhone, ref y);
            // For an existing user the login is shown but cannot be edited, though Save still
            // writes the trimmed box value back.
            textEditLogin.Properties.ReadOnly = !isNewUser;
            SimpleButton ok = new SimpleButton();
            ok.Text = "OK";
            ok.SetBounds(230, y + 6, 75, 24);
            // OK has no DialogResult of its own; Save sets OK at its end, which closes the modal
            // dialog.
            ok.Click += delegate { Save(); };
            SimpleButton cancel = new SimpleButton();
            cancel.Text = "Cancel";
            cancel.DialogResult = DialogResult.Cancel;
            cancel.SetBounds(315, y + 6, 75, 24);
            Controls.AddRange(new Control[] { ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
            Text = "Gartarel - " + user.FullName;
            // Height follows the rows: five rows leave y at 12 + 5 × 28 = 152, so the buttons sit
            // at 158 and the client area is 192 high.
            ClientSize = new System.Drawing.Size(402, y + 40);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
        }

        private void AddRow(string caption, TextEdit edit, string value, ref int y)
        {
            LabelControl label = new LabelControl();
            label.Text = caption;
            label.SetBounds(12, y + 3, 110, 20);
            edit.SetBounds(130, y, 260, 20);
            edit.Text = value;
            Controls.AddRange(new Control[] { label, edit });
            // 28 pixels per row: a 20-pixel box and 8 pixels of space.
            y += 28;
        }

        private void Save()
        {
            user.Login = textEditLogin.Text.Trim();
            user.FirstName = textEditFirstName.Text.Trim();
            user.LastName = textEditLastName.Text.Trim();
            user.Email = textEditEmail.Text.Trim();
            user.MobilePhone = textEditMobilePhone.Text.Trim();
            App.Instance.SaveObject(user);
            DialogResult = DialogResult.OK;
        }
    }
}
