/*
 * Read-only dialog that shows the value the caller puts in pwd so it can be copied, then closes
 * with OK.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace ServerAdmin
{
    /// <summary>
    /// Shows the network password in the encrypted form the clients are given (pwd), to copy.
    /// </summary>
    public class ShowPwdForm : XtraForm
    {
        /// <summary>
        /// Set this before the form is shown. It is copied into the box once, when the form loads.
        /// </summary>
        public string pwd;
        private TextEdit textEdit1 = new TextEdit();

        public ShowPwdForm()
        {
            Text = "Gartarel Server";
            ClientSize = new System.Drawing.Size(420, 110);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            LabelControl label = new LabelControl { Text = "Network password:", Location = new System.Drawing.Point(12, 15) };
            // Read-only stops editing, but the text can still be selected for copying.
            textEdit1.Properties.ReadOnly = true;
            textEdit1.SetBounds(12, 35, 396, 22);
            SimpleButton close = new SimpleButton { Text = "OK", DialogResult = DialogResult.OK };
            close.SetBounds(333, 72, 75, 25);
            Controls.AddRange(new Control[] { label, textEdit1, close });
            // The single button serves as both accept and cancel, so Enter and Esc each close the
            // form with OK.
            AcceptButton = CancelButton = close;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            textEdit1.Text = pwd;
        }
    }
}
