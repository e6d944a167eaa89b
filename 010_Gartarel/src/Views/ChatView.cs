/*
 * A chat window that shows the message history held by the model, lets the acting user type a
 * message, and lets them pick receivers from a checkable user list. The listCheckedUsers list
 * keeps the chosen receivers across refreshes: UpdateView rebuilds the list view from the model
 * each time and re-checks the users found in that list, while the ItemChecked handler keeps the
 * list in step with clicks. UpdateView moves itself onto the UI thread, so other threads can call
 * it. A message is sent by the button or by Ctrl+Enter, then the view is refreshed.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using EvbeBex;
using EvbeBex.ModelClasses;
using DevComponents.DotNetBar;
using DevComponents.Editors;
using System.ComponentModel;

namespace Gartarel.Views
{
    public class ChatView : DevComponents.DotNetBar.Office2007Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TextBox textBoxHistory;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.TextBox textBoxSend;
        private System.Windows.Forms.Button buttonSend;
        private System.Windows.Forms.ListView listViewUsers;
        private System.Windows.Forms.ImageList imageListUserIcons;
        private System.Windows.Forms.SplitContainer splitContainer2;

        /// <summary>
        /// Receivers that stay checked across rebuilds of listViewUsers, matched with List.Contains
        /// and therefore by User equality.
        /// </summary>
        List<EvbeBex.ModelClasses.User> listCheckedUsers;

        /// <summary>
        /// The message count at the last refresh that raised the window, e.g. with 3 stored and 4
        /// in the model, the window is raised and restored and this becomes 4.
        /// </summary>
        private int messageCountBeforeUpdate = 0;
        /// <summary>
        /// Set by Ctrl+Enter so that the next KeyUp empties textBoxSend, discarding whatever that
        /// key press left in it.
        /// </summary>
        private bool deleteLastKey = false;

        public ChatView()
        {
            InitializeComponent();
            listCheckedUsers = new List<User>();
        }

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChatView));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.textBoxHistory = new System.Windows.Forms.TextBox();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.textBoxSend = new System.Windows.Forms.TextBox();
            this.listViewUsers = new System.Windows.Forms.ListView();
            this.imageListUserIcons = new System.Windows.Forms.ImageList(this.components);
            this.buttonSend = new System.Windows.Forms.Button();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.textBoxHistory);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
            // 
            // textBoxHistory
            // 
            resources.ApplyResources(this.textBoxHistory, "textBoxHistory");
            this.textBoxHistory.BackColor = System.Drawing.Color.White;
            this.textBoxHistory.Name = "textBoxHistory";
            this.textBoxHistory.ReadOnly = true;
            // 
            // splitContainer2
            // 
            resources.ApplyResources(this.splitContainer2, "splitContainer2");
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.textBoxSend);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.listViewUsers);
            this.splitContainer2.Panel2.Controls.Add(this.buttonSend);
            // 
            // textBoxSend
            // 
            resources.ApplyResources(this.textBoxSend, "textBoxSend");
            this.textBoxSend.Name = "textBoxSend";
            this.textBoxSend.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.textBoxSend_PreviewKeyDown);
            this.textBoxSend.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBoxSend_KeyUp);
            // 
            // listViewUsers
            // 
            resources.ApplyResources(this.listViewUsers, "listViewUsers");
            this.listViewUsers.CheckBoxes = true;
            this.listViewUsers.Name = "listViewUsers";
            this.listViewUsers.SmallImageList = this.imageListUserIcons;
            this.listViewUsers.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.listViewUsers.UseCompatibleStateImageBehavior = false;
            this.listViewUsers.View = System.Windows.Forms.View.SmallIcon;
            this.listViewUsers.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.listViewUsers_ItemChecked);
            // 
            // imageListUserIcons
            // 
            this.imageListUserIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListUserIcons.ImageStream")));
            this.imageListUserIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListUserIcons.Images.SetKeyName(0, "user_offline_16_hot.png");
            this.imageListUserIcons.Images.SetKeyName(1, "user_online_16_hot.png");
            // 
            // buttonSend
            // 
            resources.ApplyResources(this.buttonSend, "buttonSend");
            this.buttonSend.Name = "buttonSend";
            this.buttonSend.UseVisualStyleBackColor = true;
            this.buttonSend.Click += new System.EventHandler(this.buttonSend_Click);
            // 
            // ChatView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Name = "ChatView";
            this.Load += new System.EventHandler(this.ChatView_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel1.PerformLayout();
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Checks the user with this id; an id the model doesn't know is ignored, and the view is
        /// rebuilt only when the user was newly added.
        /// </summary>
        public void CheckReceiver(string receiverId)
        {
            try
            {
                EvbeBex.ModelClasses.User user = EvbeBex.ModelClasses.Model.Instance.GetUserForId(receiverId);
                if(user == null)
                {
                    return;
                }
                if (!listCheckedUsers.Contains(user))
                {
                    listCheckedUsers.Add(user);
                    UpdateView();
                }
            }
            catch(Exception ex)
            {
                Debug.WriteLogLine(ex);
            }
        }



        /// <summary>
        /// Adds each receiver not already checked, then rebuilds once even if nothing changed; a
        /// null list throws inside the try and is only logged.
        /// </summary>
        public void CheckReceiver(List<User> receivers)
        {
            try
            {
                foreach (EvbeBex.ModelClasses.User user in receivers)
                {
                    if (!listCheckedUsers.Contains(user))
                    {
                        listCheckedUsers.Add(user);                        
                    }
                }
                UpdateView();
            }
            catch(Exception ex)
            {
                Debug.WriteLogLine(ex);
            }
        }



        /// <summary>
        /// Builds a message from the send box, addressed to the users checked in the list view at
        /// that moment rather than to listCheckedUsers.
        /// </summary>
        private void SendMessage()
        {
            try
            {
                ChatMessage chatMessage = new ChatMessage();
                chatMessage.body = textBoxSend.Text;
                chatMessage.senderId = Controller.ApplicationSession.ActingUser.ItemId;
                chatMessage.sentTime = DateTime.Now;

                //Receivers
                foreach (ListViewItem item in listViewUsers.CheckedItems)
                {
                    User user = item.Tag as User;
                    if (user != null)
                    {
                        // Receiver ids are stored with a ';' after each one, e.g. "a;b;" for ids a
                        // and b; UpdateView relies on this format.
                        chatMessage.userIds += user.ItemId + ";";
                    }
                }
                // When this machine is the local server, the message is passed to the server
                // update with the local address given for both address arguments.
                if (Controller.LocalEnvironment.IAmLocalServer)
                {
                    Model.Instance.ServerChatMessagesUpdate(chatMessage, Controller.LocalEnvironment.LocalIPAddress.ToString(), Controller.LocalEnvironment.LocalIPAddress.ToString()); 
                }
                else
                {
                    // Otherwise the message is stored in the local model first, so it appears in
                    // the history, then sent through the LAN client and the box is cleared.
                    Model.Instance.AddChatMessage(chatMessage);
                    Controller.lanClient.StartChatMessageSession(chatMessage);
                    textBoxSend.Text = "";          
                }
                UpdateView();
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
            }
        }

        private void ChatView_Load(object sender, EventArgs e)
        {
            UpdateView();
        }

        private delegate void UpdateViewDelegate();
        /// <summary>
        /// Redraws the history from every message in the model and rebuilds the user list, so it
        /// can be called again at any time without losing the chosen receivers.
        /// </summary>
        public void UpdateView()
        {
            // Invoke blocks the calling thread until the UI thread has run the refresh.
            if (this.InvokeRequired)
            {
                UpdateViewDelegate updateViewDelegate = new UpdateViewDelegate(UpdateView);
                this.Invoke(updateViewDelegate);
                return;
            }
            try
            {
                EvbeBex.ModelClasses.User actingUser = Controller.ApplicationSession.ActingUser;
                List<ChatMessage> messages = EvbeBex.ModelClasses.Model.Instance.GetChatMessages();
                StringBuilder sb = new StringBuilder();
                foreach (ChatMessage m in messages)
                {
                    // Every message gets its time and a line break, so a message neither from nor
                    // to the acting user shows as a line with only a time.
                    sb.Append(m.sentTime.ToShortTimeString());

                    if (m.senderId == actingUser.ItemId)
                    {
                        sb.Append(" >> ");
                        sb.Append(m.body);
                    }
                    else if ((";" + m.userIds).Contains(";" + actingUser.ItemId + ";"))
                    {
                        User sender = EvbeBex.ModelClasses.Model.Instance.GetUserForId(m.senderId);                        
                        sb.Append(" << ");
                        if (sender != null)
                        {
                            sb.Append("(").Append(sender.RealName).Append(") ");
                        }
                        sb.Append(m.body);
                    }
                    sb.Append("\r\n");
                }
                textBoxHistory.Text = sb.ToString();
                // Moving the caret to the end and scrolling keeps the newest message in view.
                textBoxHistory.SelectionStart = textBoxHistory.TextLength;
                textBoxHistory.ScrollToCaret();

                //Update users
                listViewUsers.BeginUpdate();
                listViewUsers.Items.Clear();

                InfoItemCollection users = Model.Instance.GetReadEnabledUsers(false, Controller.ProductInfo.EffectiveLicenses);
                foreach (User user in users.Values)
                {
                    ListViewItem item = new ListViewItem(user.RealName);
                    item.Tag = user;
                    item.Name = user.ItemId;
                    // Restores each user's check from listCheckedUsers, since clearing the items
                    // dropped every check.
                    if (listCheckedUsers.Contains(user))
                    {
                        item.Checked = true;
                    }
                    // Image 1 is the online icon and 0 the offline one; with no LocalEnvironment
                    // no icon is set.
                    if (Controller.LocalEnvironment != null)
                    {
                        if (Controller.LocalEnvironment.IsUserActive(user.ItemId))
                        {
                            item.ImageIndex = 1;
                        }
                        else
                        {
                            item.ImageIndex = 0;
                        }
                    }                    
                    listViewUsers.Items.Add(item);
                }

                listViewUsers.EndUpdate();

                ActiveControl = textBoxSend;

                // The count is only raised, so a shrinking message list never raises the window
                // until it grows past the stored count.
                if (messages.Count > messageCountBeforeUpdate)
                {
                    this.BringToFront();
                    if (this.WindowState == FormWindowState.Minimized)
                    {
                        this.WindowState = FormWindowState.Normal;
                    }
                    messageCountBeforeUpdate = messages.Count;
                }

            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
            }                                
        }

        private void buttonSend_Click(object sender, EventArgs e)
        {
            SendMessage();
        }

        private void buttonClear_Click(object sender, EventArgs e)
        {
            textBoxSend.Text = "";
        }

        private void checkedListBoxReceiver_ItemCheck(object sender, ItemCheckEventArgs e)
        {        
        }


        /// <summary>
        /// Adds the user without a refresh, so the check shows on the next UpdateView.
        /// </summary>
        public void CheckUser(User user)
        {
            if (!listCheckedUsers.Contains(user))
            {
                listCheckedUsers.Add(user);
            }
        }

        /// <summary>
        /// Keeps listCheckedUsers in step with the checkboxes so a later rebuild restores the same
        /// selection.
        /// </summary>
        private void listViewUsers_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            User user = e.Item.Tag as User;
            if (user != null)
            {

                if (e.Item.Checked)
                {
                    if (!listCheckedUsers.Contains(user))
                    {
                        listCheckedUsers.Add(user);
                    }
                }
                else
                {
                    if (listCheckedUsers.Contains(user))
                    {
                        listCheckedUsers.Remove(user);
                    }
                }
            }            

        }

        /// <summary>
        /// Ctrl+Enter sends at once and flags the following KeyUp to clear the box.
        /// </summary>
        private void textBoxSend_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.Enter)
            {
                SendMessage();
                deleteLastKey = true;
            }
        }

        private void textBoxSend_KeyUp(object sender, KeyEventArgs e)
        {
            if (deleteLastKey)
            {
                textBoxSend.Text = "";
                deleteLastKey = false;
            }
        }

    }
}
