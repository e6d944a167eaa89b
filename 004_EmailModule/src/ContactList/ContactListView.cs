/*
 * Edits one mail-merge address list: a name plus the checked contacts that have a mail address. In
 * new mode it starts from an empty EmailAddressList. In edit mode it first asks ContactListLoad
 * for a saved list and closes itself if none is picked. OK checks the name against the lists
 * already on disk, gives a new list the next free Id and serializes it to "Id.pal" in EmailApp's
 * address list folder. Editing a list overwrites its own file, because the Id stays the same.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BLL;
using DevExpress.XtraEditors;

namespace EmailModule.ContactList
{
    /// <summary>
    /// Creates a new address list for mail merge or edits a saved one (picked through
    /// ContactListLoad): a name and the contacts with a mail address, saved as "Id.pal" in the
    /// address list folder where ContactListLoad and ContactPicker read them.
    /// </summary>
    public class ContactListView : XtraForm
    {
        /// <summary>
        /// Chooses between new mode and edit mode in ContactListView_Load and in the name check on
        /// OK.
        /// </summary>
        private readonly bool editList;
        /// <summary>
        /// Set on Load, either new and empty or picked from ContactListLoad; OK fills in its Id,
        /// name and contacts.
        /// </summary>
        private EmailAddressList list;
        private TextEdit textEditName;
        private CheckedListBox listContacts;

        public ContactListView(bool editList)
        {
            this.editList = editList;
            Text = Res.Strings.STR_ADRESS_LIST.Trim(' ', ':');
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            ClientSize = new Size(320, 380);

            LabelControl label = new LabelControl();
            label.Text = "Name:";
            label.SetBounds(12, 12, 60, 20);
            textEditName = new TextEdit();
            textEditName.SetBounds(72, 9, 236, 20);

            listContacts = new CheckedListBox();
            listContacts.CheckOnClick = true;
            listContacts.DisplayMember = "Fullname";
            listContacts.SetBounds(12, 38, 296, 300);
            foreach (FolderContactItem contact in App.Instance.GetContactsReadable())
            {
                // Contacts without an Email1Address are never offered.
                if (!string.IsNullOrEmpty(contact.Email1Address))
                    listContacts.Items.Add(contact);
            }

            SimpleButton ok = new SimpleButton();
            ok.Text = "OK";
            ok.SetBounds(152, 348, 75, 23);
            ok.Click += simpleButtonOK_Click;
            SimpleButton cancel = new SimpleButton();
            cancel.Text = Res.Strings.CANCEL;
            cancel.SetBounds(233, 348, 75, 23);
            cancel.DialogResult = DialogResult.Cancel;
            // Cancel closes the form with DialogResult Cancel and writes nothing.
            cancel.Click += (s, e) => Close();
            Controls.AddRange(new Control[] { label, textEditName, listContacts, ok, cancel });
            CancelButton = cancel;

            Load += ContactListView_Load;
        }

        private void ContactListView_Load(object sender, EventArgs e)
        {
            if (!editList)
            {
                list = new EmailAddressList();
                return;
            }
            using (ContactListLoad load = new ContactListLoad())
            {
                if (load.ShowDialog(this) != DialogResult.OK || load.SelectedList == null)
                {
                    // Closing is deferred with BeginInvoke until Load has finished; the method
                    // returns before the fields are filled.
                    BeginInvoke(new MethodInvoker(Close));
                    return;
                }
                list = load.SelectedList;
            }
            textEditName.Text = list.Name;
            // Checks each shown contact whose OID the list holds. Contacts in the list that are
            // not shown, because they have no mail address, cannot be checked here.
            for (int i = 0; i < listContacts.Items.Count; i++)
            {
                if (list.ContactOids.Contains(((FolderContactItem)listContacts.Items[i]).OID))
                    listContacts.SetItemChecked(i, true);
            }
        }

        private void simpleButtonOK_Click(object sender, EventArgs e)
        {
            string name = textEditName.Text.Trim();
            // An empty or blank name returns silently and the form stays open.
            if (name.Length == 0)
                return;
            List<EmailAddressList> saved = loadLists();
            // Names are unique among the saved lists; the edited list may keep its own name.
            if (saved.Any(l => l.Name == name && (!editList || l.Id != list.Id)))
            {
                XtraMessageBox.Show(ContactListStrings.MSG_EXISTING, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (!editList)
                list.Id = saved.Count == 0 ? 1 : saved.Max(l => l.Id) + 1;
            list.Name = name;
            // Replaces the whole set with the checked contacts only, so a contact that was not
            // shown drops out of an edited list.
            list.ContactOids = new HashSet<Guid>(listContacts.CheckedItems.Cast<FolderContactItem>().Select(c => c.OID));
            // The file name comes from the Id alone, so the same Id always writes to the same
            // file.
            Utility.serializeIt(list, Path.Combine(EmailApp.Instance.ConfigAdrList, list.Id + ".pal"));
            DialogResult = DialogResult.OK;
            Close();
        }

        private static List<EmailAddressList> loadLists()
        {
            List<EmailAddressList> lists = new List<EmailAddressList>();
            string path = EmailApp.Instance.ConfigAdrList;
            // Creates the folder when it is missing so that GetFiles has a folder to read and the
            // later save has a place to write.
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);
            foreach (string file in Directory.GetFiles(path, "*pal"))
            {
                // Files that do not deserialize to an EmailAddressList are skipped.
                EmailAddressList saved = Utility.deserializeIt(file) as EmailAddressList;
                if (saved != null)
                    lists.Add(saved);
            }
            return lists;
        }
    }
}
