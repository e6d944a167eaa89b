/*
 * A small modal prompt laid out at fixed positions: OK and Cancel close it through their
 * DialogResult, Enter and Escape trigger them, and the caller reads EnteredCode afterwards.
 */
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Gartarel.Views
{
    /// <summary>
    /// Asks for a registration code; its caller checks it: MainView through BLL.Management.License, the older
    /// RegisterFreeDialog through Configuration.ProductInfo.
    /// </summary>
    public class EnterRegCodeDialog : XtraForm
    {
        private readonly TextEdit textEditCode = new TextEdit();

        public EnterRegCodeDialog()
        {
            LabelControl label = new LabelControl();
            label.Text = "Registration code:";
            label.SetBounds(12, 15, 120, 20);
            textEditCode.SetBounds(130, 12, 260, 20);
            SimpleButton ok = new SimpleButton();
            ok.Text = "OK";
            ok.DialogResult = DialogResult.OK;
            ok.SetBounds(230, 44, 75, 24);
            SimpleButton cancel = new SimpleButton();
            cancel.Text = "Cancel";
            cancel.DialogResult = DialogResult.Cancel;
            cancel.SetBounds(315, 44, 75, 24);
            Controls.AddRange(new Control[] { label, textEditCode, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
            Text = "Gartarel";
            ClientSize = new System.Drawing.Size(402, 80);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
        }

        public string EnteredCode
        {
            // Leading and trailing spaces are cut on every read; inner spaces stay, and an empty
            // box gives an empty string, which this dialog does not reject.
            get { return textEditCode.Text.Trim(); }
        }
    }
}
