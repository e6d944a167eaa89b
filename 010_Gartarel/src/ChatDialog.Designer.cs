namespace Gartarel
{
	partial class ChatDialog
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.TabPage CHAT_RECEIVED_MSGS;
		private System.Windows.Forms.TabPage CHAT_SEND_MSGS;
		private System.Windows.Forms.TextBox textBoxReceivedMessage;
		private System.Windows.Forms.ListBox listBoxReceivedMessages;
		private System.Windows.Forms.Label CHAT_RECIPIENTS;
		private System.Windows.Forms.Label CHAT_MESSAGE;
		private System.Windows.Forms.Button CHAT_SEND;
		private System.Windows.Forms.TextBox textBoxMessage;
		private System.Windows.Forms.CheckedListBox checkedListBoxRecipients;
		private System.Windows.Forms.Button CHAT_SELECT_ALL;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChatDialog));
			this.tabControl = new System.Windows.Forms.TabControl();
			this.CHAT_RECEIVED_MSGS = new System.Windows.Forms.TabPage();
			this.textBoxReceivedMessage = new System.Windows.Forms.TextBox();
			this.listBoxReceivedMessages = new System.Windows.Forms.ListBox();
			this.CHAT_SEND_MSGS = new System.Windows.Forms.TabPage();
			this.CHAT_SELECT_ALL = new System.Windows.Forms.Button();
			this.CHAT_RECIPIENTS = new System.Windows.Forms.Label();
			this.CHAT_MESSAGE = new System.Windows.Forms.Label();
			this.CHAT_SEND = new System.Windows.Forms.Button();
			this.textBoxMessage = new System.Windows.Forms.TextBox();
			this.checkedListBoxRecipients = new System.Windows.Forms.CheckedListBox();
			this.tabControl.SuspendLayout();
			this.CHAT_RECEIVED_MSGS.SuspendLayout();
			this.CHAT_SEND_MSGS.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl
			// 
			this.tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.tabControl.Controls.Add(this.CHAT_RECEIVED_MSGS);
			this.tabControl.Controls.Add(this.CHAT_SEND_MSGS);
			this.tabControl.Location = new System.Drawing.Point(12, 12);
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new System.Drawing.Size(470, 285);
			this.tabControl.TabIndex = 0;
			// 
			// CHAT_RECEIVED_MSGS
			// 
			this.CHAT_RECEIVED_MSGS.Controls.Add(this.textBoxReceivedMessage);
			this.CHAT_RECEIVED_MSGS.Controls.Add(this.listBoxReceivedMessages);
			this.CHAT_RECEIVED_MSGS.Location = new System.Drawing.Point(4, 22);
			this.CHAT_RECEIVED_MSGS.Name = "CHAT_RECEIVED_MSGS";
			this.CHAT_RECEIVED_MSGS.Padding = new System.Windows.Forms.Padding(3);
			this.CHAT_RECEIVED_MSGS.Size = new System.Drawing.Size(462, 259);
			this.CHAT_RECEIVED_MSGS.TabIndex = 0;
			this.CHAT_RECEIVED_MSGS.Text = "CHAT_RECEIVED_MSGS";
			this.CHAT_RECEIVED_MSGS.UseVisualStyleBackColor = true;
			// 
			// textBoxReceivedMessage
			// 
			this.textBoxReceivedMessage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxReceivedMessage.Location = new System.Drawing.Point(6, 111);
			this.textBoxReceivedMessage.Multiline = true;
			this.textBoxReceivedMessage.Name = "textBoxReceivedMessage";
			this.textBoxReceivedMessage.ReadOnly = true;
			this.textBoxReceivedMessage.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.textBoxReceivedMessage.Size = new System.Drawing.Size(450, 141);
			this.textBoxReceivedMessage.TabIndex = 1;
			// 
			// listBoxReceivedMessages
			// 
			this.listBoxReceivedMessages.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.listBoxReceivedMessages.FormattingEnabled = true;
			this.listBoxReceivedMessages.Location = new System.Drawing.Point(6, 15);
			this.listBoxReceivedMessages.Name = "listBoxReceivedMessages";
			this.listBoxReceivedMessages.Size = new System.Drawing.Size(450, 82);
			this.listBoxReceivedMessages.TabIndex = 0;
			this.listBoxReceivedMessages.SelectedIndexChanged += new System.EventHandler(this.listBoxReceivedMessages_SelectedIndexChanged);
			// 
			// CHAT_SEND_MSGS
			// 
			this.CHAT_SEND_MSGS.Controls.Add(this.CHAT_SELECT_ALL);
			this.CHAT_SEND_MSGS.Controls.Add(this.CHAT_RECIPIENTS);
			this.CHAT_SEND_MSGS.Controls.Add(this.CHAT_MESSAGE);
			this.CHAT_SEND_MSGS.Controls.Add(this.CHAT_SEND);
			this.CHAT_SEND_MSGS.Controls.Add(this.textBoxMessage);
			this.CHAT_SEND_MSGS.Controls.Add(this.checkedListBoxRecipients);
			this.CHAT_SEND_MSGS.Location = new System.Drawing.Point(4, 22);
			this.CHAT_SEND_MSGS.Name = "CHAT_SEND_MSGS";
			this.CHAT_SEND_MSGS.Padding = new System.Windows.Forms.Padding(3);
			this.CHAT_SEND_MSGS.Size = new System.Drawing.Size(462, 259);
			this.CHAT_SEND_MSGS.TabIndex = 1;
			this.CHAT_SEND_MSGS.Text = "CHAT_SEND_MSGS";
			this.CHAT_SEND_MSGS.UseVisualStyleBackColor = true;
			// 
			// CHAT_SELECT_ALL
			// 
			this.CHAT_SELECT_ALL.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.CHAT_SELECT_ALL.Location = new System.Drawing.Point(336, 227);
			this.CHAT_SELECT_ALL.Name = "CHAT_SELECT_ALL";
			this.CHAT_SELECT_ALL.Size = new System.Drawing.Size(120, 23);
			this.CHAT_SELECT_ALL.TabIndex = 5;
			this.CHAT_SELECT_ALL.Text = "CHAT_SELECT_ALL";
			this.CHAT_SELECT_ALL.UseVisualStyleBackColor = true;
			this.CHAT_SELECT_ALL.Click += new System.EventHandler(this.CHAT_SELECT_ALL_Click);
			// 
			// CHAT_RECIPIENTS
			// 
			this.CHAT_RECIPIENTS.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.CHAT_RECIPIENTS.AutoSize = true;
			this.CHAT_RECIPIENTS.Location = new System.Drawing.Point(333, 12);
			this.CHAT_RECIPIENTS.Name = "CHAT_RECIPIENTS";
			this.CHAT_RECIPIENTS.Size = new System.Drawing.Size(106, 13);
			this.CHAT_RECIPIENTS.TabIndex = 4;
			this.CHAT_RECIPIENTS.Text = "CHAT_RECIPIENTS";
			// 
			// CHAT_MESSAGE
			// 
			this.CHAT_MESSAGE.AutoSize = true;
			this.CHAT_MESSAGE.Location = new System.Drawing.Point(6, 12);
			this.CHAT_MESSAGE.Name = "CHAT_MESSAGE";
			this.CHAT_MESSAGE.Size = new System.Drawing.Size(94, 13);
			this.CHAT_MESSAGE.TabIndex = 3;
			this.CHAT_MESSAGE.Text = "CHAT_MESSAGE";
			// 
			// CHAT_SEND
			// 
			this.CHAT_SEND.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.CHAT_SEND.Location = new System.Drawing.Point(6, 227);
			this.CHAT_SEND.Name = "CHAT_SEND";
			this.CHAT_SEND.Size = new System.Drawing.Size(324, 23);
			this.CHAT_SEND.TabIndex = 2;
			this.CHAT_SEND.Text = "CHAT_SEND";
			this.CHAT_SEND.UseVisualStyleBackColor = true;
			this.CHAT_SEND.Click += new System.EventHandler(this.CHAT_SEND_Click);
			// 
			// textBoxMessage
			// 
			this.textBoxMessage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxMessage.Location = new System.Drawing.Point(6, 36);
			this.textBoxMessage.Multiline = true;
			this.textBoxMessage.Name = "textBoxMessage";
			this.textBoxMessage.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textBoxMessage.Size = new System.Drawing.Size(324, 185);
			this.textBoxMessage.TabIndex = 1;
			// 
			// checkedListBoxRecipients
			// 
			this.checkedListBoxRecipients.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.checkedListBoxRecipients.CheckOnClick = true;
			this.checkedListBoxRecipients.FormattingEnabled = true;
			this.checkedListBoxRecipients.Location = new System.Drawing.Point(336, 36);
			this.checkedListBoxRecipients.Name = "checkedListBoxRecipients";
			this.checkedListBoxRecipients.Size = new System.Drawing.Size(120, 184);
			this.checkedListBoxRecipients.TabIndex = 0;
			// 
			// ChatDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(494, 309);
			this.Controls.Add(this.tabControl);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "ChatDialog";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "ChatDialog";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ChatDialog_FormClosing);
			this.tabControl.ResumeLayout(false);
			this.CHAT_RECEIVED_MSGS.ResumeLayout(false);
			this.CHAT_RECEIVED_MSGS.PerformLayout();
			this.CHAT_SEND_MSGS.ResumeLayout(false);
			this.CHAT_SEND_MSGS.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
