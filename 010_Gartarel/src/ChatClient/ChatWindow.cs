/*
 * Shows a ChatClient's messages and the other logged-in users, and sends the typed text to them.
 * Every Changed event from the client rebuilds the whole view on the UI thread from client.Users
 * and client.Messages, and the selection in the user list survives the rebuild by name. Sending
 * passes the selected names joined by "|" as the receiver, or null when none is selected. When the
 * user closes the window it is only hidden.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using WelsaTec;

namespace GartarelChatClient
{
    /// <summary>
    /// The chat window: the logged-in users, the messages, and a line to send. A message goes to the
    /// users selected in the list, or to all when none is selected.
    /// </summary>
    internal class ChatWindow : Form
    {
        private readonly ChatClient client;
        private SplitContainer splitContainer;
        private ListBox listBoxUsers;
        private TextBox textBoxHistory;
        private TextBox textBoxSend;
        private Button buttonSend;

        public ChatWindow(ChatClient client)
        {
            this.client = client;
            InitializeComponent();
            // Subscribing before the first UpdateView means any change after this point triggers a
            // rebuild, while earlier state is picked up by that first call.
            client.Changed += client_Changed;
            UpdateView();
        }

        private void InitializeComponent()
        {
            this.splitContainer = new SplitContainer();
            this.listBoxUsers = new ListBox();
            this.textBoxHistory = new TextBox();
            this.textBoxSend = new TextBox();
            this.buttonSend = new Button();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = DockStyle.Fill;
            this.splitContainer.Panel1.Controls.Add(this.textBoxHistory);
            this.splitContainer.Panel2.Controls.Add(this.listBoxUsers);
            this.splitContainer.SplitterDistance = 380;
            // 
            // textBoxHistory
            // 
            this.textBoxHistory.Dock = DockStyle.Fill;
            this.textBoxHistory.Multiline = true;
            this.textBoxHistory.ReadOnly = true;
            this.textBoxHistory.ScrollBars = ScrollBars.Vertical;
            // 
            // listBoxUsers
            // 
            this.listBoxUsers.Dock = DockStyle.Fill;
            this.listBoxUsers.SelectionMode = SelectionMode.MultiExtended;
            // 
            // textBoxSend
            // 
            this.textBoxSend.Dock = DockStyle.Bottom;
            // 
            // buttonSend
            // 
            this.buttonSend.Dock = DockStyle.Bottom;
            this.buttonSend.Text = "Send";
            this.buttonSend.Click += new EventHandler(this.buttonSend_Click);
            // 
            // ChatWindow
            // 
            this.AcceptButton = this.buttonSend;
            this.ClientSize = new System.Drawing.Size(560, 400);
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.textBoxSend);
            this.Controls.Add(this.buttonSend);
            this.Text = "Instant Messenger";
            this.FormClosing += new FormClosingEventHandler(this.ChatWindow_FormClosing);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel1.PerformLayout();
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void client_Changed(object sender, EventArgs e)
        {
            if (IsDisposed)
                return;
            // Changed may be raised off the UI thread, so BeginInvoke queues the rebuild there.
            if (InvokeRequired)
                BeginInvoke(new MethodInvoker(UpdateView));
            else
                UpdateView();
        }

        private void UpdateView()
        {
            this.Text = "Instant Messenger - " + client.UserName;

            // The selected names are saved before the list is cleared and selected again
            // afterwards, so a refresh keeps the chosen receivers; a user who has left is simply
            // not selected again.
            List<string> selected = new List<string>();
            foreach (object item in listBoxUsers.SelectedItems)
                selected.Add((string)item);
            listBoxUsers.BeginUpdate();
            listBoxUsers.Items.Clear();
            foreach (string user in client.Users)
            {
                // The user's own name is left out, so it cannot be chosen as a receiver.
                if (user == client.UserName)
                    continue;
                int index = listBoxUsers.Items.Add(user);
                if (selected.Contains(user))
                    listBoxUsers.SetSelected(index, true);
            }
            listBoxUsers.EndUpdate();

            StringBuilder history = new StringBuilder();
            foreach (ChatMessage msg in client.Messages)
            {
                // Each line holds the date, the sender, the receivers if any and the text.
                // Receivers are stored "|"-separated and shown comma-separated, e.g. "a|b" becomes
                // " -> a, b".
                history.Append(msg.date.ToString("g")).Append("  ").Append(msg.Sender);
                if (!string.IsNullOrEmpty(msg.Receiver))
                    history.Append(" -> ").Append(msg.Receiver.Replace("|", ", "));
                history.Append(": ").Append(msg.TextMessage).Append(Environment.NewLine);
            }
            textBoxHistory.Text = history.ToString();
            // Moving the caret to the end and scrolling to it keeps the newest message in view
            // after each rebuild.
            textBoxHistory.SelectionStart = textBoxHistory.TextLength;
            textBoxHistory.ScrollToCaret();
        }

        private void buttonSend_Click(object sender, EventArgs e)
        {
            if (textBoxSend.Text.Length == 0)
                return;
            List<string> receivers = new List<string>();
            foreach (object item in listBoxUsers.SelectedItems)
                receivers.Add((string)item);
            // The text is cleared only when Send reports success, so a message that failed stays
            // in the box and can be sent again.
            if (client.Send(textBoxSend.Text, receivers.Count == 0 ? null : string.Join("|", receivers.ToArray())))
                textBoxSend.Clear();
        }

        private void ChatWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The window only hides: the client stays logged in and counts what arrives meanwhile.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
        }
    }
}
