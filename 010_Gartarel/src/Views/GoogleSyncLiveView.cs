using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Gartarel.Views
{
    /// <summary>
    /// Small window at the lower left of the main window that shows the page the Google sync is
    /// working on (the URL of each status message).
    /// </summary>
    public class GoogleSyncLiveView : XtraForm
    {
        private readonly WebBrowser browser = new WebBrowser();

        public GoogleSyncLiveView(int left, int top)
        {
            browser.Dock = DockStyle.Fill;
            browser.ScriptErrorsSuppressed = true;
            Controls.Add(browser);
            StartPosition = FormStartPosition.Manual;
            Location = new System.Drawing.Point(left, top);
            Size = new System.Drawing.Size(400, 570);
            Text = "Google Sync";
            ShowInTaskbar = false;
            // Closed by the user it hides, and the next sync shows it again: disposed, its browser
            // would shut Mono's browser engine down under the main window's idle news browser,
            // whose refresh then fails when a dialog disables the main window.
            FormClosing += (s, e) =>
            {
                if (e.CloseReason == CloseReason.UserClosing)
                {
                    e.Cancel = true;
                    Hide();
                }
            };
        }

        public void setUrl(string url)
        {
            if (!string.IsNullOrEmpty(url))
            {
                browser.Navigate(new Uri(url));
            }
        }
    }
}
