/*
 * Dialog that takes a new network password twice and saves it. The two fields drive CheckInput,
 * which enables OK only when the entries match and are not empty. Clicking OK runs ChangePassword,
 * which rewrites the server session file, and then closes the form with OK. ChangePassword is
 * public and static, so it can also be called without the form.
 */
using System;
using System.IO;
using System.Windows.Forms;
using BLL.Config;
using BLL.LowLevelTools;
using DevExpress.XtraEditors;

namespace ServerAdmin
{
    /// <summary>
    /// Sets a new network (administrator) password: typed twice, stored encrypted in the server
    /// session file.
    /// </summary>
    public class NetworkPasswordChangeView : XtraForm
    {
        private TextEdit textEditNew = new TextEdit();
        private TextEdit textEditRepeat = new TextEdit();
        /// <summary>
        /// OK has no DialogResult. ok_Click sets it after saving, so the form closes only once
        /// ChangePassword has returned.
        /// </summary>
        private SimpleButton ok = new SimpleButton { Text = "OK" };

        public NetworkPasswordChangeView()
        {
            Text = "Gartarel Server";
            ClientSize = new System.Drawing.Size(300, 160);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            LabelControl labelNew = new LabelControl { Text = "New network password:", Location = new System.Drawing.Point(12, 15) };
            textEditNew.SetBounds(12, 35, 276, 22);
            LabelControl labelRepeat = new LabelControl { Text = "Repeat:", Location = new System.Drawing.Point(12, 65) };
            textEditRepeat.SetBounds(12, 85, 276, 22);
            textEditNew.Properties.PasswordChar = textEditRepeat.Properties.PasswordChar = '*';
            textEditNew.EditValueChanged += (s, e) => CheckInput();
            textEditRepeat.EditValueChanged += (s, e) => CheckInput();
            ok.SetBounds(132, 122, 75, 25);
            // OK starts disabled because both fields start empty. CheckInput then enables it only
            // for a non-empty password typed the same way twice.
            ok.Enabled = false;
            ok.Click += ok_Click;
            SimpleButton cancel = new SimpleButton { Text = "Cancel", DialogResult = DialogResult.Cancel };
            cancel.SetBounds(213, 122, 75, 25);
            Controls.AddRange(new Control[] { labelNew, textEditNew, labelRepeat, textEditRepeat, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        private void CheckInput()
        {
            ok.Enabled = textEditNew.Text != "" && textEditNew.Text == textEditRepeat.Text;
        }

        private void ok_Click(object sender, EventArgs e)
        {
            ChangePassword(textEditNew.Text);
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Writes the encrypted password into the server session (DataDir\session).
        /// </summary>
        public static void ChangePassword(string plainPassword)
        {
            // Read-modify-write: the session is loaded from this file, only NetworkPassword is
            // replaced with the encrypted form of the new password, and the session is written
            // back to the same file. The plain password itself is not written.
            string sessionFile = Path.Combine(BLL.App.DataDir, "session");
            LoginSession session = LoginSession.ReadSessionFromFile(sessionFile);
            session.NetworkPassword = EncryptionUtils.EncryptAdminPassword(plainPassword, false);
            session.WriteSessionNew(sessionFile);
        }
    }
}
