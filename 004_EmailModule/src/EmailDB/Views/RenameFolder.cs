using System;
using System.Drawing;
using System.Windows.Forms;

namespace EmailModule.EmailDB.Views
{
    /// <summary>
    /// Asks for the new name of a mail folder. The full folder name keeps its parent path (parts
    /// split by the account's IMAP delimiter); only the last part is replaced.
    /// </summary>
    public class RenameFolder : Form
    {
        private readonly string currentName;
        private readonly string delimiter;
        private TextBox txtName;

        public RenameFolder(string currentName, string delimiter)
        {
            this.currentName = currentName;
            this.delimiter = string.IsNullOrEmpty(delimiter) ? "/" : delimiter;

            Text = Res.ModuleStrings.MOD_FUNC_RENAMEFOLDER;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new Size(320, 80);

            txtName = new TextBox();
            txtName.SetBounds(12, 12, 296, 20);
            txtName.Text = global::EmailModule.Utility.stripDisplayName(currentName, this.delimiter);
            Button ok = new Button();
            ok.Text = "OK";
            ok.SetBounds(152, 45, 75, 23);
            ok.Click += ok_Click;
            Button cancel = new Button();
            cancel.Text = Res.Strings.CANCEL;
            cancel.SetBounds(233, 45, 75, 23);
            cancel.DialogResult = DialogResult.Cancel;
            Controls.AddRange(new Control[] { txtName, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>The name as the user sees it.</summary>
        public string NewDisplayName { get { return txtName.Text.Trim(); } }

        /// <summary>The full folder name: the old parent path with the new last part.</summary>
        public string NewFolderName
        {
            get
            {
                int index = currentName.LastIndexOf(delimiter);
                return index < 0 ? NewDisplayName : currentName.Substring(0, index + delimiter.Length) + NewDisplayName;
            }
        }

        private void ok_Click(object sender, EventArgs e)
        {
            if (NewDisplayName.Length == 0 || NewDisplayName.Contains(delimiter))
            {
                MessageBox.Show(Res.Strings.VAL_INVALIDFOLDERNAME);
                return;
            }
            DialogResult = DialogResult.OK;
        }
    }
}
