/*
 * Modal dialog that collects the administrator password with masked input and OK/Cancel buttons.
 * The caller reads the public textEdit1 after ShowDialog returns.
 */
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace ServerAdmin
{
    /// <summary>
    /// Asks for the administrator (network) password before the console window opens. The caller
    /// checks textEdit1's text after OK.
    /// </summary>
    public class AdminPasswordQueryForm : XtraForm
    {
        public TextEdit textEdit1 = new TextEdit();

        public AdminPasswordQueryForm()
        {
            Text = "Gartarel Server";
            ClientSize = new System.Drawing.Size(300, 110);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MinimizeBox = MaximizeBox = false;
            LabelControl label = new LabelControl { Text = "Administrator password:", Location = new System.Drawing.Point(12, 15) };
            // The mask only affects display; textEdit1.Text still returns the typed text.
            textEdit1.Properties.PasswordChar = '*';
            textEdit1.SetBounds(12, 35, 276, 22);
            SimpleButton ok = new SimpleButton { Text = "OK", DialogResult = DialogResult.OK };
            ok.SetBounds(132, 72, 75, 25);
            SimpleButton cancel = new SimpleButton { Text = "Cancel", DialogResult = DialogResult.Cancel };
            cancel.SetBounds(213, 72, 75, 25);
            Controls.AddRange(new Control[] { label, textEdit1, ok, cancel });
            // Enter presses OK and Esc presses Cancel. Each button's DialogResult closes the form,
            // and ShowDialog returns that result.
            AcceptButton = ok;
            CancelButton = cancel;
        }
    }
}
