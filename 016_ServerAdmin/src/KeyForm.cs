/*
 * Modal dialog that asks for a licence key in a plain text box. The caller reads the public
 * textEdit1 after OK.
 */
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace ServerAdmin
{
    /// <summary>
    /// Asks for a licence key. The caller writes textEdit1's text to key.txt after OK.
    /// </summary>
    public class KeyForm : XtraForm
    {
        public TextEdit textEdit1 = new TextEdit();

        public KeyForm()
        {
            Text = "Gartarel";
            ClientSize = new System.Drawing.Size(420, 110);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            LabelControl label = new LabelControl { Text = "Licence key:", Location = new System.Drawing.Point(12, 15) };
            // Unlike the password dialogs, this box has no mask, so the key is shown as typed.
            textEdit1.SetBounds(12, 35, 396, 22);
            SimpleButton ok = new SimpleButton { Text = "OK", DialogResult = DialogResult.OK };
            ok.SetBounds(252, 72, 75, 25);
            SimpleButton cancel = new SimpleButton { Text = "Cancel", DialogResult = DialogResult.Cancel };
            cancel.SetBounds(333, 72, 75, 25);
            Controls.AddRange(new Control[] { label, textEdit1, ok, cancel });
            // Enter and Esc map to OK and Cancel, and each button's DialogResult closes the form.
            AcceptButton = ok;
            CancelButton = cancel;
        }
    }
}
