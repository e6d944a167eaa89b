using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BLL;
using BLL.Trace;
using DevExpress.XtraEditors;
using DevExpress.XtraScheduler;

namespace Gartarel.Views
{
    /// <summary>
    /// The contact editor: name, company, job, e-mail, web page, business and home address and
    /// notes of a contact. A new contact (null) is stored in the chosen contact folder; OK stores,
    /// Cancel drops the edits.
    /// </summary>
    public class ContactView : XtraForm
    {
        private static readonly string[] Fields = { "Firstname", "Lastname", "CompanyName", "JobTitle", "Email1Address", "WebPage",
            "BusinessAddressStreet", "BusinessAddressPostalCode", "BusinessAddressCity", "BusinessAddressCountry",
            "HomeAddressStreet", "HomeAddressPostalCode", "HomeAddressCity", "HomeAddressCountry" };
        private readonly FolderContactItem contact;
        private ComboBoxEdit comboBoxEditFolder = new ComboBoxEdit { Name = "comboBoxEditFolder" };
        private MemoEdit memoEditDescription = new MemoEdit { Name = "memoEditDescription" };
        private SimpleButton simpleButtonOk = new SimpleButton { Name = "simpleButtonOk", Text = "OK" };
        private SimpleButton simpleButtonCancel = new SimpleButton { Name = "simpleButtonCancel", Text = "Cancel", DialogResult = DialogResult.Cancel };

        public ContactView(FolderContactItem contact, SchedulerControl schedulerControl, Form mainView)
        {
            this.contact = contact;
            Text = contact == null ? "New contact" : contact.Fullname;
            ClientSize = new Size(460, 36 + (Fields.Length + 1) * 26 + 100);
            StartPosition = FormStartPosition.CenterParent;
            for (int i = 0; i < Fields.Length; i++)
            {
                TextEdit edit = new TextEdit { Name = "textEdit" + Fields[i], Bounds = new Rectangle(150, 10 + i * 26, 298, 22) };
                if (contact != null)
                    edit.Text = (string)typeof(FolderContactItem).GetProperty(Fields[i]).GetValue(contact);
                Controls.Add(new LabelControl { Text = Fields[i], Bounds = new Rectangle(12, 12 + i * 26, 135, 20) });
                Controls.Add(edit);
            }
            int y = 10 + Fields.Length * 26;
            Controls.Add(new LabelControl { Text = "Folder", Bounds = new Rectangle(12, y + 2, 135, 20) });
            comboBoxEditFolder.SetBounds(150, y, 298, 22);
            memoEditDescription.SetBounds(12, y + 30, 436, 60);
            simpleButtonOk.SetBounds(292, y + 98, 75, 25);
            simpleButtonCancel.SetBounds(373, y + 98, 75, 25);
            Controls.AddRange(new Control[] { comboBoxEditFolder, memoEditDescription, simpleButtonOk, simpleButtonCancel });
            AcceptButton = simpleButtonOk;
            CancelButton = simpleButtonCancel;
            simpleButtonOk.Click += simpleButtonOk_Click;

            foreach (Folder folder in App.Instance.GetContactFoldersWithCreateRight())
                comboBoxEditFolder.Properties.Items.Add(folder);
            if (contact == null)
            {
                comboBoxEditFolder.EditValue = comboBoxEditFolder.Properties.Items.Cast<Folder>().FirstOrDefault();
                return;
            }
            memoEditDescription.Text = contact.Description;
            comboBoxEditFolder.EditValue = contact.GetFolders().FirstOrDefault();
            comboBoxEditFolder.Enabled = false;
        }

        /// <summary>An e-mail sender ("Name &lt;address&gt;" or an address) that a new contact starts with.</summary>
        public string AutoFillPreset { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (string.IsNullOrEmpty(AutoFillPreset))
                return;
            string address = AutoFillPreset.Trim();
            int open = address.IndexOf('<');
            if (open >= 0)
            {
                string[] names = address.Substring(0, open).Trim().Trim('"').Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (names.Length > 0)
                {
                    Editor("Firstname").Text = string.Join(" ", names.Take(names.Length - 1));
                    Editor("Lastname").Text = names.Last();
                }
                address = address.Substring(open + 1).TrimEnd('>');
            }
            Editor("Email1Address").Text = address;
        }

        private TextEdit Editor(string field)
        {
            return (TextEdit)Controls["textEdit" + field];
        }

        private void simpleButtonOk_Click(object sender, EventArgs e)
        {
            ContactFolder folder = comboBoxEditFolder.EditValue as ContactFolder;
            if (contact == null && folder == null)
            {
                XtraMessageBox.Show(this, "Please choose a contact folder.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // As the split view's editor (ContactSplitView.ValidateBeforeSave): a contact needs a first name, last name or company.
            if (new[] { "Firstname", "Lastname", "CompanyName" }.All(field => string.IsNullOrWhiteSpace(Editor(field).Text)))
            {
                XtraMessageBox.Show(this, "Please enter a first name, last name or company.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            try
            {
                FolderContactItem item = contact ?? ObjectFactory.CreateFolderContactItem();
                foreach (string field in Fields)
                    typeof(FolderContactItem).GetProperty(field).SetValue(item, Editor(field).Text);
                item.Description = memoEditDescription.Text;
                if (contact == null)
                {
                    App.Instance.AddContact(item).Wait();
                    App.Instance.AddContactToFolder(item, folder).Wait();
                }
                else
                    App.Instance.SaveObject(item).Wait();
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                XtraMessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
