/*
 * Lets the compose window pick recipients, either as checked contacts or as one saved address
 * list. Both lists sit at the same bounds, and the radio buttons decide which one is visible. The
 * caller reads SendToContactList after the dialog closes. When it is true, SelectedContactList is
 * the pick; otherwise the caller reads SelectedContacts. With contactsOnly set, the Lists option
 * is hidden and no lists are loaded.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace EmailModule
{
    /// <summary>
    /// Picks recipients for the compose window: contacts with a mail address, or (unless
    /// contactsOnly) one of the saved address lists. showList opens it on the lists.
    /// </summary>
    public class ContactPicker : DevExpress.XtraEditors.XtraForm
    {
        private CheckedListBox listContacts;
        private ListBox listLists;
        private RadioButton rbContacts;
        private RadioButton rbLists;

        public ContactPicker(Control anchor, bool showList, bool contactsOnly)
        {
            Text = Res.Strings.STR_ADRESS_LIST.Trim(' ', ':');
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            ClientSize = new Size(320, 360);
            // With an anchor the picker opens just below it: the anchor's bottom-left corner in
            // screen coordinates.
            if (anchor != null)
            {
                StartPosition = FormStartPosition.Manual;
                Location = anchor.PointToScreen(new Point(0, anchor.Height));
            }

            rbContacts = new RadioButton();
            rbContacts.Text = "Contacts";
            rbContacts.SetBounds(12, 8, 140, 20);
            rbLists = new RadioButton();
            rbLists.Text = "Lists";
            rbLists.SetBounds(160, 8, 140, 20);
            // Hidden, not removed, so rbLists.Checked can still be read; with contactsOnly it is
            // never set true.
            rbLists.Visible = !contactsOnly;

            listContacts = new CheckedListBox();
            listContacts.CheckOnClick = true;
            listContacts.SetBounds(12, 32, 296, 288);
            // The contacts as they stand now: the module's list was read once, before contacts
            // made since then.
            EmailApp.Instance.EmailContacts.Reload();
            foreach (EmailContact contact in EmailApp.Instance.EmailContacts)
                listContacts.Items.Add(contact);

            listLists = new ListBox();
            listLists.SetBounds(12, 32, 296, 288);
            listLists.DisplayMember = "Name";
            if (!contactsOnly)
                foreach (EmailAddressList list in loadLists())
                    listLists.Items.Add(list);

            Button ok = new Button();
            ok.Text = "OK";
            ok.SetBounds(152, 328, 75, 23);
            ok.DialogResult = DialogResult.OK;
            Button cancel = new Button();
            cancel.Text = Res.Strings.CANCEL;
            cancel.SetBounds(233, 328, 75, 23);
            cancel.DialogResult = DialogResult.Cancel;
            Controls.AddRange(new Control[] { rbContacts, rbLists, listContacts, listLists, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;

            // Toggles which of the two overlapping lists is visible; the two radio buttons share
            // the form, so checking one unchecks the other.
            rbContacts.CheckedChanged += (s, e) => { listContacts.Visible = rbContacts.Checked; listLists.Visible = !rbContacts.Checked; };
            // Example: showList true and contactsOnly false opens on the lists; with contactsOnly
            // true the picker opens on the contacts even when showList is true.
            rbLists.Checked = showList && !contactsOnly;
            rbContacts.Checked = !rbLists.Checked;
            // Set directly as well, because assigning the value a radio button already has does
            // not raise CheckedChanged.
            listContacts.Visible = rbContacts.Checked;
            listLists.Visible = !rbContacts.Checked;
        }

        /// <summary>True when a saved address list was picked instead of contacts.</summary>
        public bool SendToContactList
        {
            // False in list mode when no list is selected, as well as in contact mode.
            get { return rbLists.Checked && listLists.SelectedItem != null; }
        }

        public EmailAddressList SelectedContactList
        {
            get { return listLists.SelectedItem as EmailAddressList; }
        }

        public List<EmailContact> SelectedContacts
        {
            // Builds a new list from the checked contacts on each read; checks stay in place while
            // the lists view is shown.
            get
            {
                List<EmailContact> contacts = new List<EmailContact>();
                foreach (object item in listContacts.CheckedItems)
                    contacts.Add((EmailContact)item);
                return contacts;
            }
        }

        /// <summary>
        /// The address lists saved as *.pal files in the address list folder (as ContactListLoad reads them).
        /// </summary>
        private static List<EmailAddressList> loadLists()
        {
            List<EmailAddressList> lists = new List<EmailAddressList>();
            string path = EmailApp.Instance.ConfigAdrList;
            // A missing folder gives an empty list; unlike ContactListView, this method does not
            // create the folder.
            if (!Directory.Exists(path))
                return lists;
            foreach (string file in Directory.GetFiles(path))
            {
                // Only files whose names end in "pal" are read; the rest of the folder is ignored.
                if (!file.EndsWith("pal"))
                    continue;
                // Files that do not deserialize to an EmailAddressList are skipped.
                EmailAddressList list = Utility.deserializeIt(file) as EmailAddressList;
                if (list != null)
                    lists.Add(list);
            }
            return lists;
        }
    }
}
