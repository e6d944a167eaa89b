/*
 * Dialog that lists the saved contact lists from the configured folder and lets the user pick or
 * delete one. On load, and again after each delete, every file there whose name ends in "pal" is
 * deserialized and bound to the list box. The chosen entry is read back through SelectedList once
 * the dialog closes with OK, either from the OK button or from a double click.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BLL;
using DevExpress.XtraEditors;

namespace EmailModule.ContactList
{
    public partial class ContactListLoad : XtraForm
    {
        public ContactListLoad()
        {
            InitializeComponent();
        }

        private void ContactListLoad_Load(object sender, EventArgs e)
        {
            this.loadLists();
        }

        /// <summary>
        /// The folder is read again on each call, so the list box matches the files on disk; files
        /// that don't deserialize to a list are skipped. With no lists, OK and Delete are disabled
        /// and neither can act on an empty selection.
        /// </summary>
        private void loadLists()
        {
            string path = EmailApp.Instance.ConfigAdrList;
            string[] files = System.IO.Directory.GetFiles(path);
            List<EmailAddressList> lists = new List<EmailAddressList>();
            EmailAddressList list;
            foreach (string item in files)
            {
                // The test is on the ending "pal" with no dot, so any file name ending in those
                // letters is tried.
                if (item.EndsWith("pal"))
                {
                    list = (EmailAddressList)Utility.deserializeIt(item);
                    if (list != null) lists.Add(list);
                }
            }
            this.lbLists.DisplayMember = "Name";
            this.lbLists.ValueMember = "Id";
            // Each list shows by its Name; DataSource is set last, after DisplayMember and
            // ValueMember.
            this.lbLists.DataSource = lists;
            if (lists.Count == 0)
            {
                this.simpleButtonDelete.Enabled = false;
                this.simpleButtonOK.Enabled = false;
            }
            else
            {
                this.simpleButtonDelete.Enabled = true;
                this.simpleButtonOK.Enabled = true;
            }
        }

        public EmailAddressList SelectedList 
        {
            get
            {
                // Null when nothing is selected; otherwise the deserialized object itself.
                EmailAddressList list = (EmailAddressList)this.lbLists.SelectedItem;
                return list;
            }
        }

        private void simpleButtonDelete_Click(object sender, EventArgs e)
        {
            DialogResult result = DevExpress.XtraEditors.XtraMessageBox.Show(String.Format(ContactListStrings.QST_DELETE,this.SelectedList.Name), ContactListStrings.STR_DELETE_CAPTION, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
            if (result == DialogResult.OK) 
            {
                this.DeleteSelectedList();
            }
        }

        /// <summary>
        /// The file name is rebuilt from the list's Id plus ".pal", not taken from the path it was
        /// loaded from, so the file is removed only when it was saved under that name; the list is
        /// reloaded either way.
        /// </summary>
        private void DeleteSelectedList()
        {
            EmailAddressList list = SelectedList;
            string controlName = list.Id + ".pal";
            string path = System.IO.Path.Combine(EmailApp.Instance.ConfigAdrList, controlName);
            if (System.IO.File.Exists(path))
            {
                System.IO.File.Delete(path);
            }
            this.loadLists();
        }

        /// <summary>
        /// Empty because the button's DialogResult of OK already closes the dialog.
        /// </summary>
        private void simpleButtonOK_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// A double click gives the same result as pressing OK.
        /// </summary>
        private void lbLists_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        
    }
}
