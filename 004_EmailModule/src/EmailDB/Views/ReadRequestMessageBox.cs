/*
 * Builds a fixed-size Yes/No dialog for the read-receipt question. The caller writes the question
 * into lblInfo and reads the Yes or No result from ShowDialog.
 */
using System.Drawing;
using System.Windows.Forms;

namespace EmailModule.EmailDB.Views
{
    /// <summary>
    /// Asks whether a read receipt is sent for a mail: Yes sends it, No does not.
    /// </summary>
    public class ReadRequestMessageBox : Form
    {
        /// <summary>
        /// Public so that the caller can set the question text. The label spans the width above the
        /// buttons.
        /// </summary>
        public Label lblInfo;

        public ReadRequestMessageBox()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new Size(380, 110);

            lblInfo = new Label();
            lblInfo.SetBounds(12, 12, 356, 55);
            Button yes = new Button();
            yes.Text = Rules.MailRuleStrings.OP_YES;
            yes.SetBounds(212, 75, 75, 23);
            yes.DialogResult = DialogResult.Yes;
            Button no = new Button();
            no.Text = Rules.MailRuleStrings.OP_NO;
            no.SetBounds(293, 75, 75, 23);
            no.DialogResult = DialogResult.No;
            Controls.AddRange(new Control[] { lblInfo, yes, no });
            // Enter answers Yes and Esc answers No.
            AcceptButton = yes;
            CancelButton = no;
        }
    }
}
