using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Gartarel.Views
{
    /// <summary>
    /// Asks the user to allow the Google sync access to the given account and to paste the response
    /// that Google shows after consenting; UserLocalConfigView sends it to the sync service.
    /// </summary>
    public class GoogleSyncGetUserConsent : XtraForm
    {
        private readonly TextEdit textEditResponse = new TextEdit();

        public GoogleSyncGetUserConsent(string googleAccount)
        {
            LabelControl label = new LabelControl();
            label.Text = string.Format("Sign in to the Google account {0}, allow the access and paste the code shown:", googleAccount);
            label.SetBounds(12, 12, 480, 20);
            textEditResponse.SetBounds(12, 38, 480, 20);
            SimpleButton ok = new SimpleButton();
            ok.Text = "OK";
            ok.DialogResult = DialogResult.OK;
            ok.SetBounds(332, 70, 75, 24);
            SimpleButton cancel = new SimpleButton();
            cancel.Text = "Cancel";
            cancel.DialogResult = DialogResult.Cancel;
            cancel.SetBounds(417, 70, 75, 24);
            Controls.AddRange(new Control[] { label, textEditResponse, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
            Text = "Gartarel - Google";
            ClientSize = new System.Drawing.Size(504, 106);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
        }

        public string TokenResponse
        {
            get { return textEditResponse.Text.Trim(); }
        }
    }
}
