using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Gartarel.Views
{
    /// <summary>
    /// Lists the e-mail errors MainView collected since the list was last shown (iError).
    /// </summary>
    public class ErrorView : XtraForm
    {
        public ErrorView(List<string> errors)
        {
            // An error's text runs over several lines (account, what failed, the server's answer).
            TextBox list = new TextBox();
            list.Multiline = true;
            list.ReadOnly = true;
            list.ScrollBars = ScrollBars.Vertical;
            list.Dock = DockStyle.Fill;
            list.Text = string.Join("\r\n\r\n", errors.ToArray());
            SimpleButton ok = new SimpleButton();
            ok.Text = "OK";
            ok.Dock = DockStyle.Bottom;
            ok.DialogResult = DialogResult.OK;
            Controls.Add(list);
            Controls.Add(ok);
            AcceptButton = ok;
            Text = Resources.Strings.MAIL_ERROR;
            Size = new System.Drawing.Size(500, 300);
            StartPosition = FormStartPosition.CenterParent;
        }
    }
}
