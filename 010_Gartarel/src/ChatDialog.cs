using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;

namespace Gartarel
{
	/// <summary>
	/// Dialog for sending and receiving chat messages.
	/// </summary>
	public partial class ChatDialog : Form
	{

		private delegate void AddReceivedMessageDelegate(ChatMessage chatMessage);
		private delegate void ShowReceivedMessagesDelegate();
		private delegate void ShowSendMessagesDelegate(string recipientIds);
		private delegate void OnlineUsersChangedDelegate();

		private User actingUser;
		private OnlineChecker onlineChecker;
		private UDPInterface udpInterface;
		private string netPassword;
		private PIMModel model;
		private ConfigurationLocal configLocal;

		public ChatDialog(User actingUser, PIMModel model, OnlineChecker onlineChecker, UDPInterface udpInterface,
			string netPassword, ConfigurationLocal configLocal)
		{
			this.actingUser = actingUser;
			this.model = model;
			this.onlineChecker = onlineChecker;
			this.udpInterface = udpInterface;
			this.netPassword = netPassword;

			this.configLocal = configLocal;

			// InitializeComponent has to run before UpdateRecipientList, which fills
			// checkedListBoxRecipients. The fields above must already be set, because it reads
			// onlineChecker and actingUser.
			InitializeComponent();

			UpdateRecipientList();
			UpdateLanguage();

			if (this.onlineChecker != null)
			{
				// The event may be raised off the UI thread, so OnlineUsersChanged marshals itself
				// back with Invoke.
				this.onlineChecker.OnlineUsersChanged += new OnlineChecker.OnlineUsersChangedDelegate(OnlineUsersChanged);
			}
		}

		public void UpdateLanguage()
		{
			this.Text = Culture.GetString("CHAT_TITLE");

			// Control names double as culture keys, three levels deep. Nested TextBoxes are
			// skipped so that typed or received text is not replaced.
			foreach (Control c in this.Controls)
			{
				c.Text = Culture.GetString(c.Name);
				foreach (Control c2 in c.Controls)
				{
					// Das Text-Attribut der Text-Control-Objekte sollte nicht gesetzt werden!
					if (c2.GetType().ToString() != "System.Windows.Forms.TextBox")
						c2.Text = Culture.GetString(c2.Name);
					foreach (Control c3 in c2.Controls)
					{
						if (c3.GetType().ToString() != "System.Windows.Forms.TextBox")
							c3.Text = Culture.GetString(c3.Name);
					}
				}
			}
		}

		/// <summary>
		/// Switches to the display form for all received messages.
		/// </summary>
		public void ShowReceivedMessages()
		{
			if (this.InvokeRequired)
			{
				ShowReceivedMessagesDelegate d = new ShowReceivedMessagesDelegate(ShowReceivedMessages);
				// Invoke blocks the calling thread until this method has run again on the UI
				// thread.
				this.Invoke(d);
			}
			else
			{
				this.BringToFront();
				this.Visible = true;

				if (this.WindowState == FormWindowState.Minimized)
				{
					this.WindowState = FormWindowState.Normal;
				}

				this.tabControl.SelectedTab = this.CHAT_RECEIVED_MSGS;
			}
		}

		/// <summary>
		/// Append a new message to the list of received messages.
		/// </summary>
		/// <param name="chatMessage">Chat message to add.</param>
		public void AddReceivedMessage(ChatMessage chatMessage)
		{
			if (this.InvokeRequired)
			{
				AddReceivedMessageDelegate d = new AddReceivedMessageDelegate(AddReceivedMessage);
				this.Invoke(d, new Object[] { chatMessage });
			}
			else
			{
				// Selecting the new item raises SelectedIndexChanged, which shows its content in
				// textBoxReceivedMessage.
				int index = this.listBoxReceivedMessages.Items.Add(chatMessage);
				this.listBoxReceivedMessages.SelectedIndex = index;
			}
		}

		/// <summary>
		/// Updates the section to send chat messages and displays it.
		/// </summary>
		/// <param name="recipientIds">Preselected recipients when viewing the section.</param>
		public void ShowSendMessages(string recipientIds)
		{
			if (this.InvokeRequired)
			{
				ShowSendMessagesDelegate d = new ShowSendMessagesDelegate(ShowSendMessages);
				this.Invoke(d, new object[] { recipientIds });
			}
			else
			{
				this.BringToFront();
				this.Visible = true;

				if (this.WindowState == FormWindowState.Minimized)
				{
					this.WindowState = FormWindowState.Normal;
				}

				this.tabControl.SelectedTab = this.CHAT_SEND_MSGS;
				//Clear all selected receivers in the box.
				for (int i = 0; i < this.checkedListBoxRecipients.Items.Count; i++)
				{
					this.checkedListBoxRecipients.SetItemChecked(i, false);
				}

				// Stores the online users in an array to release the get_Items property ASAP because other
				// concurrent threads may wish to acquire the lock on 'this.checkedListBoxRecipients.Items'.
				OnlineUser[] onlineUsers = new OnlineUser[this.checkedListBoxRecipients.Items.Count];
				this.checkedListBoxRecipients.Items.CopyTo(onlineUsers, 0);

				foreach (OnlineUser ou in onlineUsers)
				{
					// A user is preselected when its Id occurs anywhere in recipientIds, so
					// recipientIds must not be null.
					if (recipientIds.IndexOf(ou.User.Id) >= 0)
					{
						int pos = this.checkedListBoxRecipients.Items.IndexOf(ou);
						this.checkedListBoxRecipients.SetItemChecked(pos, true);
					}
				}
			}
		}

		private void OnlineUsersChanged()
		{
			if (this.InvokeRequired)
			{
				OnlineUsersChangedDelegate d = new OnlineUsersChangedDelegate(OnlineUsersChanged);
				this.Invoke(d);
			}
			else
			{
				UpdateRecipientList();
			}
		}

		/// <summary>
		/// Updates the list of possible recipients to the list of currently online users.
		/// </summary>
		private void UpdateRecipientList()
		{
			if (this.onlineChecker == null)
			{
				return;
			}

			// Rebuilding re-adds every item unchecked, so a change in online users drops the
			// recipients already ticked.
			this.checkedListBoxRecipients.Items.Clear();

			OnlineUser[] onlineUsers = this.onlineChecker.GetOnlineUsers();
			foreach (OnlineUser u in onlineUsers)
			{
				// Acting user does not show as an online-user
				if (u.User.Id != this.actingUser.Id)
				{
					this.checkedListBoxRecipients.Items.Add(u);
				}
			}
			this.checkedListBoxRecipients.Refresh();
		}

		private void CHAT_SEND_Click(object sender, EventArgs e)
		{
			//Insert message into sending - queue plus some info about sending status
			UserCollection recipients = new UserCollection();

			foreach (OnlineUser ou in this.checkedListBoxRecipients.CheckedItems)
			{
				recipients.Add(ou.User);
			}

			// With nothing checked, nothing is sent and the typed text is kept.
			if (recipients.Count == 0)
			{
				MessageBox.Show(Culture.GetString("CHAT_ERROR_NO_RECIPIENT"));
				return;
			}
			ChatMessage chatMessage = new ChatMessage(actingUser, model, recipients, this.textBoxMessage.Text);

			string messageToSend = chatMessage.ToMulticastMessage();

			if (this.udpInterface != null)
			{
				byte[] byteMessage = NetHelper.EncodeByteMessage(messageToSend, this.netPassword, true);
				udpInterface.SendMessage(byteMessage);
			}

			// The text is cleared even when udpInterface is null and nothing went out.
			this.textBoxMessage.Text = "";
		}

		private void ChatDialog_FormClosing(object sender, FormClosingEventArgs e)
		{
			// A user close only hides the dialog, so received messages and the event subscription
			// survive. Other close reasons really close it.
			if (e.CloseReason == CloseReason.UserClosing)
			{
				this.Visible = false;
				e.Cancel = true;
			}

		}

		private void listBoxReceivedMessages_SelectedIndexChanged(object sender, EventArgs e)
		{
			ChatMessage cm = (ChatMessage)this.listBoxReceivedMessages.SelectedItem;
			// A null selection leaves the previous text in place.
			if (cm != null)
			{
				this.textBoxReceivedMessage.Text = cm.MessageContent;
			}
		}

		private void CHAT_SELECT_ALL_Click(object sender, EventArgs e)
		{			
			// Stores the online users in an array to release the get_Items property ASAP because otehr
			// concurrent threads may wish to acquire the lock on 'this.checkedListBoxRecipients.Items'.
			OnlineUser[] onlineUsers = new OnlineUser[this.checkedListBoxRecipients.Items.Count];
			this.checkedListBoxRecipients.Items.CopyTo(onlineUsers, 0);

			// The copy has the same count as Items, so its indexes address the same rows.
			for (int i = 0; i < onlineUsers.Length; i++)
			{
				this.checkedListBoxRecipients.SetItemChecked(i, true);
			}
		}
	}
}
