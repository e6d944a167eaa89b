/*
 * Shows one row per entry of EmailApp.Instance.ProgressList, with its name, status text and a
 * current/max count, and rebuilds every row whenever EmailApp raises AccountFinished. Init must be
 * called after construction. It asks EmailApp to refresh its progress list, subscribes to
 * AccountFinished, arranges to unsubscribe when the form closes, and fills the list once. The
 * event may arrive on another thread, so the handler moves the rebuild onto the UI thread.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace EmailModule.Progress
{
    /// <summary>
    /// Window that shows EmailApp's send/receive progress list, one row per account, and
    /// refreshes whenever an account finishes.
    /// </summary>
    public class SendReceiveProgressView : Form
    {
        private ListView listProgress;

        public SendReceiveProgressView()
        {
            Text = "Send / Receive";
            Size = new Size(480, 240);
            StartPosition = FormStartPosition.CenterScreen;
            listProgress = new ListView();
            listProgress.Dock = DockStyle.Fill;
            listProgress.View = View.Details;
            listProgress.FullRowSelect = true;
            listProgress.Columns.Add("Account", 200);
            listProgress.Columns.Add("Status", 180);
            // The third column holds the progress count, e.g. "3/10", and has no header text.
            listProgress.Columns.Add("", 60);
            Controls.Add(listProgress);
        }

        /// <summary>
        /// Fills the list and follows EmailApp until the window closes.
        /// </summary>
        public void Init()
        {
            EmailApp.Instance.UpdateProgressList();
            EmailApp.Instance.AccountFinished += Instance_AccountFinished;
            // Unsubscribing on close stops the singleton from keeping a reference to the closed
            // form and calling into it.
            FormClosed += (s, e) => EmailApp.Instance.AccountFinished -= Instance_AccountFinished;
            fillList();
        }

        private void Instance_AccountFinished(object sender, EventArgs e)
        {
            // An event that arrives after the form is disposed is ignored, because BeginInvoke on
            // a disposed control throws.
            if (IsDisposed)
                return;
            // AccountFinished can be raised off the UI thread, so BeginInvoke queues the rebuild
            // there without blocking the caller.
            if (InvokeRequired)
                BeginInvoke(new MethodInvoker(fillList));
            else
                fillList();
        }

        private void fillList()
        {
            // BeginUpdate and EndUpdate suppress redrawing while all rows are cleared and added
            // again, so the list repaints only once.
            listProgress.BeginUpdate();
            listProgress.Items.Clear();
            foreach (ProgressItem item in EmailApp.Instance.ProgressList.Values)
            {
                ListViewItem lvi = new ListViewItem(item.Name);
                lvi.SubItems.Add(item.StatusText);
                lvi.SubItems.Add(item.CurrentValue + "/" + item.MaxValue);
                // The account id in Tag lets a row be mapped back to its account.
                lvi.Tag = item.AccountId;
                listProgress.Items.Add(lvi);
            }
            listProgress.EndUpdate();
        }
    }
}
