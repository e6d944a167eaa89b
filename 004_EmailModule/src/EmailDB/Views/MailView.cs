/*
 * Builds a read-only mail preview entirely in code and keeps the shown message and its email id as
 * shared state. ViewMail and ViewMail_WaitingForAttachments both go through showMessage, which
 * clears the view and fills the header and body; fillAttachments then fills the attachment list.
 * RefreshAttachments compares against the stored id so late results apply only to the mail still
 * on screen. ClearView resets that state, and the context menu and link handlers read it to find
 * the sender.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Rebex.Mail;
using BLL.ModuleBase;
using BLL.Trace;

namespace EmailModule.EmailDB.Views
{
    /// <summary>
    /// The mail preview of the views and of MailDetailReadOnly: a header (from, to, cc, date,
    /// subject), the list of attachments and the text of the mail. A click on the sender raises
    /// EmailAddressClicked, a double click on an attachment saves it to the temp folder and raises
    /// OpenAttachment with its path; the context menu asks the host to create a contact, print
    /// the text or save the mail.
    /// </summary>
    public class MailView : DevExpress.XtraEditors.XtraUserControl
    {
        public event EventHandler<StringDataEventArgs> OpenAttachment;
        public event EventHandler<StringDataEventArgs> CreateContact;
        public event EventHandler<StringDataEventArgs> EmailAddressClicked;
        public event EventHandler PrintAsTextRequested;
        public event EventHandler SaveAsEmlRequested;
        public event EventHandler SaveAsHtmlRequested;

        private Panel panelHeader;
        private LinkLabel lblFrom;
        private Label lblTo;
        private Label lblCc;
        private Label lblDate;
        private Label lblSubject;
        private ListView listAttachments;
        private TextBox txtBody;

        private MailMessage currentMessage;
        /// <summary>
        /// -1 means no mail is shown; showMessage sets it and ClearView resets it.
        /// </summary>
        private int currentEmailId = -1;

        public MailView()
        {
            panelHeader = new Panel();
            panelHeader.Dock = DockStyle.Top;
            // 92 fits the five header labels placed at tops 4, 24, 40, 56 and 72; the last ends at
            // 72 + 16 = 88.
            panelHeader.Height = 92;
            lblSubject = headerLabel(new Label(), 4, true);
            // The cast holds because headerLabel returns the same instance it was given.
            lblFrom = (LinkLabel)headerLabel(new LinkLabel(), 24, false);
            lblFrom.LinkClicked += lblFrom_LinkClicked;
            lblTo = headerLabel(new Label(), 40, false);
            lblCc = headerLabel(new Label(), 56, false);
            lblDate = headerLabel(new Label(), 72, false);

            listAttachments = new ListView();
            listAttachments.Dock = DockStyle.Top;
            listAttachments.Height = 40;
            listAttachments.View = View.List;
            listAttachments.Visible = false;
            listAttachments.DoubleClick += listAttachments_DoubleClick;

            txtBody = new TextBox();
            txtBody.Dock = DockStyle.Fill;
            txtBody.Multiline = true;
            txtBody.ReadOnly = true;
            txtBody.ScrollBars = ScrollBars.Vertical;
            txtBody.BackColor = SystemColors.Window;

            ContextMenuStrip menu = new ContextMenuStrip();
            // Passes the first sender address, or an empty string when no mail or sender is shown.
            menu.Items.Add("Create contact", null, (s, e) => raise(CreateContact, senderAddress()));
            menu.Items.Add(Res.ModuleStrings.MOD_FUNC_PRINT, null, (s, e) => raise(PrintAsTextRequested));
            menu.Items.Add(Res.ModuleStrings.MOD_FUNC_SAVE_EML, null, (s, e) => raise(SaveAsEmlRequested));
            menu.Items.Add(Res.ModuleStrings.MOD_FUNC_SAVE_HTML, null, (s, e) => raise(SaveAsHtmlRequested));
            txtBody.ContextMenuStrip = menu;
            panelHeader.ContextMenuStrip = menu;

            // Docking is laid out starting from the last-added control. The header therefore takes
            // the top edge, the attachment list sits beneath it and the body fills the rest.
            // Reordering these calls changes that stacking.
            Controls.Add(txtBody);
            Controls.Add(listAttachments);
            Controls.Add(panelHeader);
            // Starts with an empty body, a hidden attachment list and an id of -1.
            ClearView(true);
        }

        private Label headerLabel(Label label, int top, bool bold)
        {
            label.AutoSize = false;
            // Labels start 600 wide and, being right-anchored, stretch with the panel; the bold
            // subject line is 20 high, the others 16.
            label.SetBounds(6, top, 600, bold ? 20 : 16);
            label.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
            if (bold)
                label.Font = new Font(Font, FontStyle.Bold);
            panelHeader.Controls.Add(label);
            return label;
        }

        public Color HeaderBackColor
        {
            get { return panelHeader.BackColor; }
            set { panelHeader.BackColor = value; }
        }

        /// <summary>Shows a mail with its attachments.</summary>
        public void ViewMail(MailMessage msg, int emailId)
        {
            showMessage(msg, emailId);
            fillAttachments(msg);
        }

        /// <summary>Shows a mail whose attachments are still being loaded.</summary>
        public void ViewMail_WaitingForAttachments(MailMessage msg, int emailId)
        {
            showMessage(msg, emailId);
            // The placeholder item has no Tag, so double-clicking it does nothing, because
            // listAttachments_DoubleClick finds no Attachment.
            listAttachments.Items.Clear();
            listAttachments.Items.Add("...");
            listAttachments.Visible = true;
        }

        /// <summary>Shows the attachments once they are loaded, if the mail is still shown.</summary>
        public void RefreshAttachments(MailMessage msg, int emailId)
        {
            // Drops stale results. If id 7 is shown and a refresh for id 5 arrives, it returns;
            // after ClearView the id is -1, so every refresh is ignored.
            if (emailId != currentEmailId)
                return;
            currentMessage = msg;
            fillAttachments(msg);
        }

        /// <summary>Shows the view while a mail is loaded from the server.</summary>
        public void viewHtmlPage()
        {
            ClearView(true);
            txtBody.Text = "...";
        }

        public void ClearView(bool clearHeader)
        {
            currentMessage = null;
            currentEmailId = -1;
            // ClearView(false) keeps the header text but still drops the message and id, so later
            // refreshes and "Create contact" no longer see this mail.
            txtBody.Text = string.Empty;
            listAttachments.Items.Clear();
            listAttachments.Visible = false;
            if (clearHeader)
            {
                foreach (Label label in new Label[] { lblSubject, lblFrom, lblTo, lblCc, lblDate })
                    label.Text = string.Empty;
            }
        }

        /// <summary>Prints the mail as a memo.</summary>
        public void Print(MailMessage msg)
        {
            if (msg == null)
                return;
            Reports.EmailMemo memo = new Reports.EmailMemo();
            memo.DataSource = new List<MailMessage> { msg };
            memo.PrintDialog();
        }

        private void showMessage(MailMessage msg, int emailId)
        {
            // Clearing first means a null msg leaves an empty view with id -1.
            ClearView(true);
            if (msg == null)
                return;
            currentMessage = msg;
            currentEmailId = emailId;
            lblSubject.Text = msg.Subject;
            lblFrom.Text = msg.From.ToString();
            lblTo.Text = msg.To.ToString();
            lblCc.Text = msg.CC.Count > 0 ? msg.CC.ToString() : string.Empty;
            try
            {
                // An exception while reading the date leaves the date label blank instead of
                // aborting the display.
                lblDate.Text = msg.Date != null ? msg.Date.LocalTime.ToString() : string.Empty;
            }
            catch (Exception)
            {
                lblDate.Text = string.Empty;
            }
            string body = msg.BodyText;
            // Plain text is preferred; HTML is stripped only when there is no text body.
            if (string.IsNullOrEmpty(body) && msg.HasBodyHtml)
                body = global::EmailModule.Utility.StripHtml(msg.BodyHtml);
            // Every line break becomes CRLF so the TextBox breaks lines. First CRLF becomes LF,
            // then all LF become CRLF, so "a\r\nb\nc" turns into "a\r\nb\r\nc" without doubling.
            txtBody.Text = (body ?? string.Empty).Replace("\r\n", "\n").Replace("\n", "\r\n");
        }

        private void fillAttachments(MailMessage msg)
        {
            listAttachments.Items.Clear();
            if (msg != null)
            {
                foreach (Attachment att in msg.Attachments)
                {
                    ListViewItem item = new ListViewItem(att.FileName);
                    // The Attachment is kept in Tag for the double-click handler.
                    item.Tag = att;
                    listAttachments.Items.Add(item);
                }
            }
            // The list is visible only when the mail has at least one attachment.
            listAttachments.Visible = listAttachments.Items.Count > 0;
        }

        private string senderAddress()
        {
            // Handlers receive an empty Data string when there is no mail or the From list is
            // empty.
            if (currentMessage == null || currentMessage.From.Count == 0)
                return string.Empty;
            return currentMessage.From[0].Address;
        }

        private void lblFrom_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            raise(EmailAddressClicked, senderAddress());
        }

        private void listAttachments_DoubleClick(object sender, EventArgs e)
        {
            if (listAttachments.SelectedItems.Count == 0)
                return;
            Attachment att = listAttachments.SelectedItems[0].Tag as Attachment;
            if (att == null)
                return;
            try
            {
                // The file is written under MailTemp with a sanitized name. On any failure the
                // error is traced and OpenAttachment is not raised.
                string path = Path.Combine(EmailApp.Instance.MailTemp, global::EmailModule.Utility.makeSafeFileName(att.FileName));
                att.Save(path);
                raise(OpenAttachment, path);
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmailModule::MailView::OpenAttachment: " + ex, Tracer.MessageTypes.Error);
            }
        }

        /// <summary>Raises OpenAttachment for an attachment opened in a read window of this view.</summary>
        internal void RelayOpenAttachment(object sender, StringDataEventArgs e)
        {
            // Forwards the path unchanged, with this view as the sender.
            raise(OpenAttachment, e.Data);
        }

        private void raise(EventHandler<StringDataEventArgs> handler, string data)
        {
            // The delegate arrives as a parameter, so the null check and the call use the same
            // instance even if subscribers change in between.
            if (handler != null)
                handler(this, new StringDataEventArgs(data));
        }

        private void raise(EventHandler handler)
        {
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }
}
