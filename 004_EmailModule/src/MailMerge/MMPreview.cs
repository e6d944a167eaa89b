/*
 * Keeps the merge message unchanged along with the contact list, and renders one contact at a
 * time. show clamps the requested index into range and fills the merge fields for that contact.
 * For HTML it also strips the markup so the result fits a plain read-only TextBox. The arrow
 * buttons step the index by one, and Send test raises TestMailRequested for the contact on screen;
 * the event's listener does the actual sending.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BLL;

namespace EmailModule
{
    /// <summary>
    /// Preview of a mail-merge text for each recipient contact (the merge fields filled by
    /// Utility.insertMergeFieldValues); "Send test" raises TestMailRequested with the shown
    /// contact and the test address.
    /// </summary>
    public class MMPreview : DevExpress.XtraEditors.XtraForm
    {
        public event EventHandler<TestMailRequestedEventArgs> TestMailRequested;

        private readonly string message;
        private readonly List<FolderContactItem> contacts;
        private readonly bool isHtml;
        /// <summary>
        /// Position of the contact on screen. show keeps it between 0 and Count - 1.
        /// </summary>
        private int index;
        private Label lblContact;
        private TextBox txtPreview;
        private TextBox txtTestAddress;

        public MMPreview(string message, List<FolderContactItem> contacts, bool isHtml)
        {
            this.message = message;
            this.contacts = contacts;
            this.isHtml = isHtml;

            Text = "Preview";
            ClientSize = new Size(520, 420);
            Button prev = new Button();
            prev.Text = "<";
            prev.SetBounds(12, 10, 30, 23);
            prev.Click += (s, e) => show(index - 1);
            Button next = new Button();
            next.Text = ">";
            next.SetBounds(48, 10, 30, 23);
            next.Click += (s, e) => show(index + 1);
            lblContact = new Label();
            lblContact.SetBounds(86, 14, 420, 20);
            txtPreview = new TextBox();
            txtPreview.Multiline = true;
            txtPreview.ReadOnly = true;
            txtPreview.ScrollBars = ScrollBars.Vertical;
            txtPreview.SetBounds(12, 40, 496, 336);
            txtTestAddress = new TextBox();
            txtTestAddress.SetBounds(12, 386, 380, 20);
            Button send = new Button();
            send.Text = "Send test";
            send.SetBounds(398, 384, 110, 23);
            send.Click += send_Click;
            Controls.AddRange(new Control[] { prev, next, lblContact, txtPreview, txtTestAddress, send });
            // Shows the first contact. With a null or empty list, the label and the box stay
            // empty.
            show(0);
        }

        private void show(int i)
        {
            if (contacts == null || contacts.Count == 0)
                return;
            // Clamps out-of-range steps. With 3 contacts, > on the last gives Min(2, 3) = 2 and <
            // on the first gives Max(0, -1) = 0, so the arrows stop at the ends.
            index = Math.Max(0, Math.Min(contacts.Count - 1, i));
            FolderContactItem contact = contacts[index];
            // Shows the 1-based position followed by the full name, for example 2/3 and then the
            // contact's name.
            lblContact.Text = (index + 1) + "/" + contacts.Count + "  " + contact.Fullname;
            // Filled from the original message each time, so values from earlier contacts never
            // carry over.
            string text = Utility.insertMergeFieldValues(message, contact);
            if (isHtml)
                text = Utility.StripHtml(text);
            // Turns CRLF into LF first and then every LF into CRLF. Both kinds of break end as a
            // single CRLF, which the Windows TextBox needs to break lines.
            txtPreview.Text = text.Replace("\r\n", "\n").Replace("\n", "\r\n");
        }

        private void send_Click(object sender, EventArgs e)
        {
            // The address is trimmed before the check. An invalid address shows ERR_NOVALIDADDRESS
            // and raises nothing.
            string address = txtTestAddress.Text.Trim();
            if (!Utility.IsValidEmail(address))
            {
                MessageBox.Show(this, MailMerge.MMStrings.ERR_NOVALIDADDRESS);
                return;
            }
            // With no contacts or no handler attached, the click does nothing after the address
            // check.
            if (TestMailRequested != null && contacts != null && contacts.Count > 0)
                TestMailRequested(this, new TestMailRequestedEventArgs(contacts[index], address));
        }
    }
}
