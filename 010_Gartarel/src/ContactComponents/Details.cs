/*
 * Builds its layout in code: a contact tree on the left, a two-column table of labelled fields,
 * and Save/Cancel buttons that are visible only while editing. UpdateData rebuilds the category
 * choices and the tree from parentFolder.contacts and selects the folder's first selected contact.
 * Selecting in the tree reports back through AddSelection and fills the fields through
 * ShowContact. Edit mode belongs to the folder: the buttons, a double-click and StartAddNewContact
 * ask the folder to change it, and ToggleEditMode applies the folder's DetailedEditMode here,
 * saving or discarding as it leaves.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Gartarel.Components;
using Gartarel.Resources;

using static Gartarel.Controller;

using EvbeBex;
using EvbeBex.ModelClasses;

namespace Gartarel.ContactComponents
{
    /// <summary>
    /// The detail view of the contact folder: the folder's contacts in a tree (under their categories
    /// in the grouped mode, as one list in the flat mode) beside the fields of the selected contact.
    /// The fields are read-only until the folder enters its edit mode; leaving it with save hands the
    /// contact and this view (whose fields and address parts the owner reads) to the folder's
    /// applyChangesClicked.
    /// </summary>
    public class Details : UserControl
    {
        private readonly ContactFolder parentFolder;
        private readonly TreeView treeViewContacts = new TreeView();
        private readonly TableLayoutPanel tableFields = new TableLayoutPanel();
        private readonly FlowLayoutPanel panelButtons = new FlowLayoutPanel();
        private readonly TextBox textBoxBusinessAddress = new TextBox();
        private readonly TextBox textBoxPrivateAddress = new TextBox();
        /// <summary>
        /// The contact shown in the fields. It can be null, and then the fields hold an empty
        /// Contact.
        /// </summary>
        private Contact currentContact;
        /// <summary>
        /// The edit state last applied by SetEditing. ToggleEditMode compares it with the folder's
        /// flag to detect a change.
        /// </summary>
        private bool editing;
        /// <summary>
        /// Set while UpdateData rebuilds the tree, so the selection it restores is not reported
        /// back to the folder as a user selection.
        /// </summary>
        private bool updating;

        /// <summary>True while the contact in the fields is a new one that is not stored yet.</summary>
        public bool currentContactIsNew;

        public readonly TextBox textBoxSalutation = new TextBox();
        public readonly TextBox textBoxTitle = new TextBox();
        public readonly TextBox textBoxFirstname = new TextBox();
        public readonly TextBox textBoxLastname = new TextBox();
        public readonly CategorieComboBox comboBoxCategory = new CategorieComboBox();
        public readonly CheckBox checkBoxIsPrivate = new CheckBox();
        public readonly TextBox textBoxCompanyName = new TextBox();
        public readonly TextBox textBoxJobTitle = new TextBox();
        public readonly TextBox textBoxDepartment = new TextBox();
        public readonly TextBox textBoxPhoneNumbersBusiness = new TextBox();
        public readonly TextBox textBoxPhoneNumbersPrivate = new TextBox();
        public readonly TextBox textBoxEmails = new TextBox();
        public readonly TextBox textBoxWebPage = new TextBox();
        public readonly TextBox textBoxLanguage = new TextBox();
        public readonly TextBox textBoxHobby = new TextBox();
        public readonly ComboBox comboBoxGnder = new ComboBox();
        public readonly DateTimePicker dateTimePickerBrthday = new DateTimePicker();
        public readonly RichTextBox richTextBoxNotes = new RichTextBox();

        // The address parts, edited through the address dialogs and shown in the address boxes.
        public string businessAddressStreet, businessAddressCity, businessAddressPostalCode, businessAddressState, businessAddressCountry, businessAddressPostOfficeBox;
        public string privateAddressStreet, privateAddressCity, privateAddressPostalCode, privateAddressState, privateAddressCountry;

        public Details(ContactFolder parentFolder)
        {
            this.parentFolder = parentFolder;

            treeViewContacts.Dock = DockStyle.Left;
            treeViewContacts.Width = 220;
            treeViewContacts.HideSelection = false;
            // NodeSorter orders the nodes when UpdateData calls treeViewContacts.Sort.
            treeViewContacts.TreeViewNodeSorter = new NodeSorter();
            treeViewContacts.AfterSelect += new TreeViewEventHandler(treeViewContacts_AfterSelect);
            treeViewContacts.NodeMouseClick += new TreeNodeMouseClickEventHandler(treeViewContacts_NodeMouseClick);
            treeViewContacts.NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(treeViewContacts_NodeMouseDoubleClick);

            tableFields.Dock = DockStyle.Fill;
            tableFields.AutoScroll = true;
            tableFields.ColumnCount = 2;
            tableFields.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            tableFields.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            AddField(Strings.SALUTATION, textBoxSalutation);
            AddField(Strings.CONTACT_TITLE, textBoxTitle);
            AddField(Strings.FIRSTNAME, textBoxFirstname);
            AddField(Strings.LASTNAME, textBoxLastname);
            AddField(Strings.CATEGORY, comboBoxCategory);
            AddField(Strings.IS_PRIVATE, checkBoxIsPrivate);
            AddField(Strings.CONTACT_COMPANY, textBoxCompanyName);
            AddField(Strings.CONTACT_JOBTITLE, textBoxJobTitle);
            AddField(Strings.CONTACT_DEPARTMENT, textBoxDepartment);
            AddField(Strings.CONTACT_BUSINESS_ADDR, textBoxBusinessAddress, 4);
            AddField(Strings.BUSINESS_PHONE, textBoxPhoneNumbersBusiness, 5);
            AddField(Strings.CONTACT_PRIVATE_ADDR, textBoxPrivateAddress, 4);
            AddField(Strings.HOME_PHONE, textBoxPhoneNumbersPrivate, 3);
            AddField(Strings.CONTACT_EMAIL, textBoxEmails, 3);
            AddField(Strings.CONTACT_WEBPAGE, textBoxWebPage);
            AddField(Strings.LANGUAGE, textBoxLanguage);
            AddField(Strings.HOBBY, textBoxHobby);
            AddField(Strings.GENDER, comboBoxGnder);
            AddField(Strings.CONTACT_BIRTHDAY, dateTimePickerBrthday);
            AddField(Strings.NOTES, richTextBoxNotes);
            // This is set after AddField because AddField only sizes multi-line TextBoxes, and a
            // RichTextBox is not a TextBox.
            richTextBoxNotes.Height = 120;

            comboBoxGnder.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxGnder.Items.AddRange(new object[] { Strings.GENDER_UNKNOWN, Strings.GENDER_MALE, Strings.GENDER_FEMALE });
            dateTimePickerBrthday.ShowCheckBox = true;
            dateTimePickerBrthday.Format = DateTimePickerFormat.Short;
            // The address boxes stay read-only even while editing, and they change only through
            // the address dialogs that a click opens.
            textBoxBusinessAddress.ReadOnly = true;
            textBoxPrivateAddress.ReadOnly = true;
            textBoxBusinessAddress.Click += new EventHandler(textBoxAddress_Click);
            textBoxPrivateAddress.Click += new EventHandler(textBoxAddress_Click);

            Button buttonSave = new Button();
            buttonSave.Text = Strings.CONTACT_CONTEXTITEM_SAVE;
            // Save and Cancel do not change this view directly; they ask the folder to end its
            // edit mode, with or without saving.
            buttonSave.Click += delegate { parentFolder.FinishDetailedEditMode(true); };
            Button buttonCancel = new Button();
            buttonCancel.Text = "Cancel";
            buttonCancel.Click += delegate { parentFolder.FinishDetailedEditMode(false); };
            panelButtons.Dock = DockStyle.Bottom;
            panelButtons.AutoSize = true;
            // The right-to-left flow puts Cancel, which is added first, at the far right.
            panelButtons.FlowDirection = FlowDirection.RightToLeft;
            panelButtons.Controls.Add(buttonCancel);
            panelButtons.Controls.Add(buttonSave);

            // Docking works from the last added control backwards. The tree therefore takes the
            // left edge first, the buttons take the bottom of what remains, and the table fills
            // the rest.
            Controls.Add(tableFields);
            Controls.Add(panelButtons);
            Controls.Add(treeViewContacts);
            // The view starts read-only, with the buttons hidden.
            SetEditing(false);
        }

        private void AddField(string caption, Control input)
        {
            AddField(caption, input, 1);
        }

        /// <summary>
        /// Adds a caption and its input as a new table row. Rows are appended in call order, so the
        /// constructor's calling order is the order on screen.
        /// </summary>
        private void AddField(string caption, Control input, int lines)
        {
            Label label = new Label();
            label.Text = caption;
            label.AutoSize = true;
            label.Anchor = AnchorStyles.Left | AnchorStyles.Top;
            TextBox textBox = input as TextBox;
            if (textBox != null && lines > 1)
            {
                textBox.Multiline = true;
                // The lines argument sets the box height in text lines; e.g. 4 lines at
                // Font.Height 13 give 4 * (13 + 2) + 6 = 66 pixels.
                textBox.Height = lines * (Font.Height + 2) + 6;
            }
            input.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            // RowCount is the index of the next free row and grows by one for each field.
            tableFields.Controls.Add(label, 0, tableFields.RowCount);
            tableFields.Controls.Add(input, 1, tableFields.RowCount);
            tableFields.RowCount++;
        }

        /// <summary>
        /// Rebuilds the tree from the folder's contacts, selects the folder's first selected contact
        /// and, unless a contact is being edited, shows it.
        /// </summary>
        public void UpdateData()
        {
            try
            {
                // Before the folder has loaded any contacts there is nothing to show, and the view
                // keeps its previous content.
                if (parentFolder.contacts == null)
                    return;
                updating = true;
                // The categories are reloaded on every call, so the combo box and the groups
                // follow changes to the category list.
                List<Category> categories = Model.Instance.GetAllContactCategories(ConfigLocal.GermanLanguage);
                categories.Sort();
                comboBoxCategory.Items.Clear();
                comboBoxCategory.Items.AddRange(categories.ToArray());

                treeViewContacts.BeginUpdate();
                treeViewContacts.Nodes.Clear();
                Dictionary<string, TreeNode> groups = new Dictionary<string, TreeNode>();
                // In the grouped mode each category gets one group node. Contacts without a
                // category, or with an unknown one, stay at the top level.
                if (parentFolder.ViewMode == ContactFolder.ContactViewModes.DetailsGrouped)
                {
                    foreach (Category category in categories)
                        groups[category.ItemId] = new TreeNode(category.Name);
                }
                TreeNode selectedNode = null;
                foreach (Contact contact in parentFolder.contacts)
                {
                    TreeNode node = new TreeNode(contact.ToString());
                    node.Name = contact.ItemId;
                    node.Tag = contact;
                    TreeNode group;
                    if (contact.CategoryId != null && groups.TryGetValue(contact.CategoryId, out group))
                        group.Nodes.Add(node);
                    else
                        treeViewContacts.Nodes.Add(node);
                    // This is a reference comparison: only the node holding the same object as the
                    // folder's first selection is selected.
                    if (contact == parentFolder.FirstSelectedContact)
                        selectedNode = node;
                }
                foreach (TreeNode group in groups.Values)
                {
                    // Categories with no contacts are not shown.
                    if (group.Nodes.Count > 0)
                        treeViewContacts.Nodes.Add(group);
                }
                treeViewContacts.Sort();
                treeViewContacts.ExpandAll();
                treeViewContacts.EndUpdate();
                // Setting the selection here raises AfterSelect, which does nothing because
                // updating is still true.
                treeViewContacts.SelectedNode = selectedNode;
                // While editing, the fields are left alone so that unsaved input is kept.
                if (!editing)
                    ShowContact(parentFolder.FirstSelectedContact);
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
            }
            finally
            {
                // The flag is reset in finally so that a failed rebuild does not leave tree
                // selections ignored for good.
                updating = false;
            }
        }

        /// <summary>
        /// Fills the fields with a contact (empty fields for null).
        /// </summary>
        private void ShowContact(Contact contact)
        {
            // currentContact keeps the argument as given, null included; only the field display
            // falls back to an empty Contact.
            currentContact = contact;
            if (contact == null)
                contact = new Contact(string.Empty);
            textBoxSalutation.Text = contact.Salutation;
            textBoxTitle.Text = contact.Title;
            textBoxFirstname.Text = contact.FirstName;
            textBoxLastname.Text = contact.LastName;
            Category category = string.IsNullOrEmpty(contact.CategoryId) ? null : Model.Instance.GetContactCategory(contact.CategoryId);
            // The selection is cleared first and set again only when an item with the contact's
            // category id is found, so a missing or unknown category leaves nothing selected.
            comboBoxCategory.SelectedIndex = -1;
            foreach (Category item in comboBoxCategory.Items)
            {
                if (category != null && item.ItemId == category.ItemId)
                    comboBoxCategory.SelectedItem = item;
            }
            checkBoxIsPrivate.Checked = contact.IsPrivate;
            textBoxCompanyName.Text = contact.CompanyName;
            textBoxJobTitle.Text = contact.JobTitle;
            textBoxDepartment.Text = contact.Department;
            textBoxPhoneNumbersBusiness.Text = contact.PhoneNumbersBusinessInfo;
            textBoxPhoneNumbersPrivate.Text = contact.PhoneNumbersPrivateInfo;
            textBoxEmails.Text = contact.EmailsInfo;
            textBoxWebPage.Text = contact.WebPage;
            textBoxLanguage.Text = contact.Language;
            textBoxHobby.Text = contact.Hobby;
            // The gender value is used as the item index, so its numbers must follow the item
            // order unknown, male, female set up in the constructor.
            comboBoxGnder.SelectedIndex = (int)contact.Gender;
            // DateTime.MinValue means there is no birthday. The picker's check box is then cleared
            // and its date is left as it was.
            dateTimePickerBrthday.Checked = contact.Birthday != DateTime.MinValue;
            if (contact.Birthday != DateTime.MinValue)
                dateTimePickerBrthday.Value = contact.Birthday;
            // Notes that start with the RTF header are loaded as RTF, anything else is loaded as
            // plain text, and null shows as empty.
            if (contact.Body != null && contact.Body.StartsWith("{\\rtf"))
                richTextBoxNotes.Rtf = contact.Body;
            else
                richTextBoxNotes.Text = contact.Body ?? string.Empty;

            // The address parts are copied into the public fields, which the address dialogs edit
            // and the folder's save handler reads.
            businessAddressStreet = contact.BusinessAddressStreet;
            businessAddressCity = contact.BusinessAddressCity;
            businessAddressPostalCode = contact.BusinessAddressPostalCode;
            businessAddressState = contact.BusinessAddressState;
            businessAddressCountry = contact.BusinessAddressCountry;
            businessAddressPostOfficeBox = contact.BusinessAddressPostOfficeBox;
            privateAddressStreet = contact.PrivateAddressStreet;
            privateAddressCity = contact.PrivateAddressCity;
            privateAddressPostalCode = contact.PrivateAddressPostalCode;
            privateAddressState = contact.PrivateAddressState;
            privateAddressCountry = contact.PrivateAddressCountry;
            textBoxBusinessAddress.Text = contact.BusinessAddressInfo;
            textBoxPrivateAddress.Text = contact.PrivateAddressInfo;
        }

        /// <summary>
        /// Makes the text fields writable or read-only and enables or disables the other inputs,
        /// leaving labels untouched; the address boxes stay read-only in both modes. The tree is
        /// disabled while editing, so the shown contact cannot change under unsaved input.
        /// </summary>
        private void SetEditing(bool on)
        {
            editing = on;
            foreach (Control control in tableFields.Controls)
            {
                TextBoxBase text = control as TextBoxBase;
                if (text != null)
                    text.ReadOnly = !on || control == textBoxBusinessAddress || control == textBoxPrivateAddress;
                else if (!(control is Label))
                    control.Enabled = on;
            }
            panelButtons.Visible = on;
            treeViewContacts.Enabled = !on;
        }

        /// <summary>
        /// Brings the fields into the folder's edit mode. Leaving it saves the changes if asked, or
        /// else drops them (and a new contact) and shows the selected contact again.
        /// </summary>
        public void ToggleEditMode(bool save)
        {
            // The folder's flag is the wanted state and editing is the applied one. When they
            // agree there is nothing to do, so repeated calls are harmless.
            bool edit = parentFolder.DetailedEditMode;
            if (edit == editing)
                return;
            // Saving has to happen before SetEditing(false), because SaveChanges does nothing once
            // editing is off.
            if (!edit && save)
                SaveChanges();
            SetEditing(edit);
            if (!edit)
            {
                currentContactIsNew = false;
                // Showing the folder's selection again throws away unsaved field contents,
                // including a new contact.
                ShowContact(parentFolder.FirstSelectedContact);
            }
        }

        /// <summary>
        /// Hands the contact being edited, with this view, to the folder's applyChangesClicked.
        /// Outside the edit mode there is nothing to save.
        /// </summary>
        public void SaveChanges()
        {
            // Without a shown contact nothing is handed over. Afterwards currentContactIsNew is
            // cleared, so a later save treats the contact as already stored.
            if (!editing || currentContact == null)
                return;
            if (parentFolder.applyChangesClicked != null)
                parentFolder.applyChangesClicked(currentContact, currentContactIsNew, this);
            currentContactIsNew = false;
        }

        /// <summary>
        /// Shows empty fields for a new contact and starts the folder's edit mode on them.
        /// </summary>
        public void StartAddNewContact()
        {
            // An edit in progress is ended without saving before the new contact replaces the
            // fields.
            if (editing)
                parentFolder.FinishDetailedEditMode(false);
            ShowContact(new Contact(InfoItem.CreateId()));
            // This tells SaveChanges and DeleteContact that the contact has not been stored yet.
            currentContactIsNew = true;
            parentFolder.SetDetailedEditMode(true, false);
        }

        /// <summary>
        /// Deletes the contact shown, through the folder's deleteContactClicked; a new contact that
        /// is not stored yet is only dropped.
        /// </summary>
        public void DeleteContact()
        {
            if (currentContactIsNew)
            {
                // Ending the edit mode without saving drops the unsaved contact and shows the
                // folder's selection again through ToggleEditMode's path.
                parentFolder.FinishDetailedEditMode(false);
                return;
            }
            if (currentContact != null && parentFolder.deleteContactClicked != null)
                parentFolder.deleteContactClicked(new List<Contact> { currentContact });
        }

        private void treeViewContacts_AfterSelect(object sender, TreeViewEventArgs e)
        {
            Contact contact = e.Node == null ? null : e.Node.Tag as Contact;
            // Selections made by UpdateData itself are ignored, and so are group nodes, which
            // carry no contact.
            if (updating || contact == null)
                return;
            // The folder is told about the selection before the fields show the contact.
            parentFolder.AddSelection(contact, false);
            ShowContact(contact);
        }

        private void treeViewContacts_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Button == MouseButtons.Right && e.Node.Tag is Contact)
            {
                // A right-click selects the node first, so the context menu acts on the contact
                // that was clicked.
                treeViewContacts.SelectedNode = e.Node;
                parentFolder.ShowContactContextMenu();
            }
        }

        private void treeViewContacts_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Double-clicking a contact starts the folder's edit mode; double-clicking a group
            // node does nothing.
            if (e.Node.Tag is Contact)
                parentFolder.SetDetailedEditMode(true, false);
        }

        /// <summary>
        /// While editing, a click on an address box opens its dialog on the address parts (the
        /// business one with a post office box) and shows the result.
        /// </summary>
        private void textBoxAddress_Click(object sender, EventArgs e)
        {
            if (!editing)
                return;
            // A temporary Contact is used only to build the summary text from the new parts, the
            // same way ShowContact gets it from a stored contact.
            Contact shown = new Contact("tmp");
            if (sender == textBoxBusinessAddress)
            {
                // The business address includes a post office box, and the private address in the
                // other branch has none.
                Gartarel.Dialogs.EditPrivateAddress dlg = new Gartarel.Dialogs.EditPrivateAddress();
                dlg.Street = businessAddressStreet;
                dlg.POBox = businessAddressPostOfficeBox;
                dlg.PostalCode = businessAddressPostalCode;
                dlg.City = businessAddressCity;
                dlg.State = businessAddressState;
                dlg.Country = businessAddressCountry;
                // Cancelling the dialog leaves the address parts and the box unchanged.
                if (dlg.ShowDialog() != DialogResult.OK)
                    return;
                // Each value goes both into the public part field, which is read on save, and into
                // the temporary contact that builds the summary.
                shown.BusinessAddressStreet = businessAddressStreet = dlg.Street;
                shown.BusinessAddressPostOfficeBox = businessAddressPostOfficeBox = dlg.POBox;
                shown.BusinessAddressPostalCode = businessAddressPostalCode = dlg.PostalCode;
                shown.BusinessAddressCity = businessAddressCity = dlg.City;
                shown.BusinessAddressState = businessAddressState = dlg.State;
                shown.BusinessAddressCountry = businessAddressCountry = dlg.Country;
                textBoxBusinessAddress.Text = shown.BusinessAddressInfo;
            }
            else
            {
                Gartarel.Dialogs.EditAddress dlg = new Gartarel.Dialogs.EditAddress();
                dlg.Street = privateAddressStreet;
                dlg.PostalCode = privateAddressPostalCode;
                dlg.City = privateAddressCity;
                dlg.State = privateAddressState;
                dlg.Country = privateAddressCountry;
                if (dlg.ShowDialog() != DialogResult.OK)
                    return;
                shown.PrivateAddressStreet = privateAddressStreet = dlg.Street;
                shown.PrivateAddressPostalCode = privateAddressPostalCode = dlg.PostalCode;
                shown.PrivateAddressCity = privateAddressCity = dlg.City;
                shown.PrivateAddressState = privateAddressState = dlg.State;
                shown.PrivateAddressCountry = privateAddressCountry = dlg.Country;
                textBoxPrivateAddress.Text = shown.PrivateAddressInfo;
            }
        }
    }
}
