/*
 * Modal password prompt built entirely in code: a masked text box with OK and Cancel buttons.
 * Enter maps to OK and Escape to Cancel, and the caller reads Password after ShowDialog returns.
 */
using System;
using System.Windows.Forms;

namespace BLL
{
    /// <summary>
    /// Asks for the password of a database file to import; OK hands the typed text on in Password.
    /// </summary>
    public class PasswordDlg : Form
    {
        private readonly TextBox textBoxPassword = new TextBox();

        public PasswordDlg()
        {
            Text = "Password";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ClientSize = new System.Drawing.Size(280, 80);

            textBoxPassword.UseSystemPasswordChar = true;
            textBoxPassword.SetBounds(12, 12, 256, 20);

            // DialogResult on each button closes the modal dialog with that result, with no click
            // handler needed.
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            ok.SetBounds(112, 44, 75, 23);
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            cancel.SetBounds(193, 44, 75, 23);

            Controls.AddRange(new Control[] { textBoxPassword, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>
        /// Reads the text box directly, so it returns whatever was typed even after Cancel. Check
        /// the dialog result before using it.
        /// </summary>
        public string Password
        {
            get { return textBoxPassword.Text; }
        }
    }
}
