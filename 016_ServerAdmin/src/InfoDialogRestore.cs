/*
 * Modal restore dialog built entirely in code. It shows read-only information and three option
 * boxes, plus two masked password fields whose agreement gates the Restore button. It is opened
 * only through ShowInfoDialog. That method creates the form, shows it, copies the user's choices
 * back into the caller's array and ref string on Restore, and disposes the form.
 */
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace ServerAdmin
{
    /// <summary>
    /// Shows what a restore will do and asks for its options: preferences[0] update the sync
    /// anchors, [1] give the database a new GUID, [2] convert a single-user database into a server
    /// database. A network password typed here is set for the restored database.
    /// </summary>
    public class InfoDialogRestore : XtraForm
    {
        private MemoEdit memoInfo = new MemoEdit();
        private CheckEdit[] checks = new CheckEdit[3];
        private TextEdit textEditPassword = new TextEdit();
        private TextEdit textEditRepeat = new TextEdit();
        private SimpleButton ok = new SimpleButton { Text = "Restore", DialogResult = DialogResult.OK };

        private InfoDialogRestore(bool[] preferences, string information)
        {
            Text = "Gartarel Server";
            ClientSize = new System.Drawing.Size(460, 400);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            memoInfo.Properties.ReadOnly = true;
            memoInfo.SetBounds(12, 12, 436, 180);
            memoInfo.Text = information;
            Controls.Add(memoInfo);
            string[] captions = { "Update the synchronization anchors", "Give the database a new identity (GUID)", "Convert a single-user database into a server database" };
            for (int i = 0; i < checks.Length; i++)
            {
                checks[i] = new CheckEdit();
                checks[i].Properties.Caption = captions[i];
                // The initial state of each box comes from preferences by index, so the array
                // needs at least three entries.
                checks[i].Checked = preferences[i];
                checks[i].SetBounds(12, 200 + i * 25, 436, 22);
                Controls.Add(checks[i]);
            }
            Controls.Add(new LabelControl { Text = "Network password (empty: keep it):", Location = new System.Drawing.Point(12, 282) });
            textEditPassword.SetBounds(12, 300, 210, 22);
            textEditRepeat.SetBounds(238, 300, 210, 22);
            textEditPassword.Properties.PasswordChar = textEditRepeat.Properties.PasswordChar = '*';
            // All three handlers rerun CheckInput, because whether Restore is allowed depends on
            // both fields and on the conversion box.
            textEditPassword.EditValueChanged += (s, e) => CheckInput();
            textEditRepeat.EditValueChanged += (s, e) => CheckInput();
            checks[2].CheckedChanged += (s, e) => CheckInput();
            ok.SetBounds(292, 362, 75, 25);
            SimpleButton cancel = new SimpleButton { Text = "Cancel", DialogResult = DialogResult.Cancel };
            cancel.SetBounds(373, 362, 75, 25);
            Controls.AddRange(new Control[] { textEditPassword, textEditRepeat, ok, cancel });
            CancelButton = cancel;
        }

        /// <summary>
        /// Both password fields must agree; a conversion needs a password for its admin login.
        /// </summary>
        private void CheckInput()
        {
            // Example: two empty fields with conversion unchecked enable Restore, and the password
            // is kept. The same empty fields with conversion checked disable it. "abc" and "abd"
            // disable it either way.
            ok.Enabled = textEditPassword.Text == textEditRepeat.Text && (!checks[2].Checked || textEditPassword.Text != "");
        }

        /// <summary>
        /// On Restore, writes the check states back into preferences and the typed password into
        /// password. On Cancel, both keep the caller's values. An empty password means the current
        /// one is kept.
        /// </summary>
        public static DialogResult ShowInfoDialog(bool[] preferences, string information, ref string password)
        {
            using (InfoDialogRestore dialog = new InfoDialogRestore(preferences, information))
            {
                DialogResult result = dialog.ShowDialog();
                if (result == DialogResult.OK)
                {
                    for (int i = 0; i < preferences.Length; i++)
                        preferences[i] = dialog.checks[i].Checked;
                    password = dialog.textEditPassword.Text;
                }
                return result;
            }
        }
    }
}
