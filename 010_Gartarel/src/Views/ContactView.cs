/*
 * Builds one labelled TextEdit per entry of the parallel Fields and Captions arrays, names each
 * "textEdit" plus its field so Editor can find it again, and copies values between those boxes and
 * the same-named FolderContactItem properties by reflection. The last four fields are not written
 * back as properties but saved as separate PhoneNumber records through App. OK checks the input,
 * stores everything and closes with DialogResult.OK; an error is traced and shown, and the form
 * stays open.
 */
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
    /// The contact editor: name, company, job, e-mail, web page, business and home address, the
    /// phone numbers the contacts table shows and notes of a contact. A new contact (null) is stored in the chosen contact folder; OK stores,
    /// Cancel drops the edits.
    /// </summary>
    public class ContactView : XtraForm
    {
        /// <summary>
        /// Fields and Captions are matched by index, so both must keep the same length and order,
        /// with the phone fields last in the order of PhoneTypes.
        /// </summary>
        private static readonly string[] Fields = { "Firstname", "Lastname", "CompanyName", "JobTitle", "Email1Address", "WebPage",
            "BusinessAddressStreet", "BusinessAddressPostalCode", "BusinessAddressCity", "BusinessAddressCountry",
            "HomeAddressStreet", "HomeAddressPostalCode", "HomeAddressCity", "HomeAddressCountry",
            "BusinessPhone", "BusinessMobilePhone", "HomePhone", "CarPhone" };
        private static readonly string[] Captions = { "First name", "Last name", "Company", "Job title", "E-mail", "Web page",
            "Business street", "Business postal code", "Business city", "Business country",
            "Home street", "Home postal code", "Home city", "Home country",
            "Business phone", "Mobile phone", "Home phone", "Car phone" };
        // The phone fields (the last four) and the kinds of number they are stored as.
        private static readonly App.PhoneNumerTypes[] PhoneTypes = { App.PhoneNumerTypes.Business_Phone,
            App.PhoneNumerTypes.Business_Mobile_Phone, App.PhoneNumerTypes.Home_Phone, App.PhoneNumerTypes.Car_Phone };
        /// <summary>
        /// 18 fields less 4 phone kinds gives 14, so Fields[14] to Fields[17] are the phone rows.
        /// </summary>
        private static readonly int FirstPhone = Fields.Length - PhoneTypes.Length;
        private readonly FolderContactItem contact;
        private ComboBoxEdit comboBoxEditFolder = new ComboBoxEdit { Name = "comboBoxEditFolder" };
        private MemoEdit memoEditDescription = new MemoEdit { Name = "memoEditDescription" };
        private SimpleButton simpleButtonOk = new SimpleButton { Name = "simpleButtonOk", Text = "OK" };
        private SimpleButton simpleButtonCancel = new SimpleButton { Name = "simpleButtonCancel", Text = "Cancel", DialogResult = DialogResult.Cancel };

        public ContactView(FolderContactItem contact, SchedulerControl schedulerControl, Form mainView)
        {
            this.contact = contact;
            Text = contact == null ? "New contact" : contact.Fullname;
            // 26 pixels per row for 18 fields plus the folder row, 36 spare and 100 for notes and
            // buttons: 36 + 19 × 26 + 100 = 630.
            ClientSize = new Size(460, 36 + (Fields.Length + 1) * 26 + 100);
            StartPosition = FormStartPosition.CenterParent;
            for (int i = 0; i < Fields.Length; i++)
            {
                TextEdit edit = new TextEdit { Name = "textEdit" + Fields[i], Bounds = new Rectangle(150, 10 + i * 26, 298, 22) };
                if (contact != null)
                    edit.Text = (string)typeof(FolderContactItem).GetProperty(Fields[i]).GetValue(contact);
                Controls.Add(new LabelControl { Text = Captions[i], Bounds = new Rectangle(12, 12 + i * 26, 135, 20) });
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
                // A new contact starts in the first offered folder; with none offered the value is
                // null and OK asks for one.
                comboBoxEditFolder.EditValue = comboBoxEditFolder.Properties.Items.Cast<Folder>().FirstOrDefault();
                return;
            }
            memoEditDescription.Text = contact.Description;
            comboBoxEditFolder.EditValue = contact.GetFolders().FirstOrDefault();
            // An existing contact shows its first folder but cannot be moved; OK uses the folder
            // only for a new contact.
            comboBoxEditFolder.Enabled = false;
        }

        /// <summary>An e-mail sender ("Name &lt;address&gt;" or an address) that a new contact starts with.</summary>
        public string AutoFillPreset { get; set; }

        /// <summary>
        /// The preset is applied on load because it is set after construction, and it overwrites
        /// the shown names and e-mail. Example: "A B C &lt;addr&gt;" gives first name "A B", last
        /// name "C" and e-mail "addr"; a preset without '&lt;' fills only the e-mail.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (string.IsNullOrEmpty(AutoFillPreset))
                return;
            string address = AutoFillPreset.Trim();
            int open = address.IndexOf('<');
            if (open >= 0)
            {
                // Quotes and spaces around the display name are removed, and empty entries drop
                // doubled spaces; a single word leaves the first name empty.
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

        private void SavePhoneNumbers(FolderContactItem item)
        {
            // Phone row i maps to PhoneTypes[i], e.g. Fields[14] is stored as Business_Phone and
            // Fields[17] as Car_Phone.
            for (int i = 0; i < PhoneTypes.Length; i++)
                SavePhoneNumber(item, PhoneTypes[i], Editor(Fields[FirstPhone + i]).Text.Trim());
        }

        /// <summary>
        /// The contact's number of a kind is stored as its PhoneNumber item, as the split view's
        /// editor stores it: added, changed, or deleted when emptied.
        /// </summary>
        private static void SavePhoneNumber(FolderContactItem item, App.PhoneNumerTypes type, string number)
        {
            item.SetPhoneNumber(type, null);
            // The record is matched by its type's OID equal to the enum value; records without a
            // type are skipped, and only the first match counts.
            PhoneNumber stored = item.GetPhoneNumbers().FirstOrDefault(n => n.PhoneNumberType != null && n.PhoneNumberType.OID == (int)type);
            // No record and a number adds one, a record and an empty box deletes it, and a record
            // with another number updates it; otherwise nothing is stored.
            if (stored == null && number != "")
            {
                stored = ObjectFactory.CreatePhoneNumber();
                // For a new contact the OK handler has already run AddContact, so the record is
                // created after the contact it points to.
                stored.ContactId = item.OID;
                stored.PhoneNumberType = App.Instance.GetPhoneNumberTypeByTypeDef(type);
                stored.Number = number;
                App.Instance.AddPhoneNumber(stored).Wait();
            }
            else if (stored != null && number == "")
                App.Instance.DeletePhoneNumber(stored).Wait();
            else if (stored != null && stored.Number != number)
            {
                stored.Number = number;
                App.Instance.SaveObject(stored).Wait();
            }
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
                // Take(FirstPhone) stops before the phone rows, which are not set as properties
                // but stored by SavePhoneNumbers.
                foreach (string field in Fields.Take(FirstPhone))
                    typeof(FolderContactItem).GetProperty(field).SetValue(item, Editor(field).Text);
                item.Description = memoEditDescription.Text;
                // The numbers are stored before the contact's change is told, which shows them in the lists.
                if (contact == null)
                {
                    App.Instance.AddContact(item).Wait();
                    SavePhoneNumbers(item);
                    App.Instance.AddContactToFolder(item, folder).Wait();
                }
                else
                {
                    SavePhoneNumbers(item);
                    App.Instance.SaveObject(item).Wait();
                }
                // OK is set only after every store has finished; on an exception the form stays
                // open with the edits.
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
