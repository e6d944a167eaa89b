/*
 * Loads the contacts of one user, or of every user the acting user may read, keeps a selection,
 * and hosts a single child view control chosen by the view mode. Context-menu clicks go out
 * through public delegate fields that the host assigns. UpdateData is the refresh path:
 * DataChanged fetches the contacts and compares content hashes to decide whether to rebuild the
 * sorted contacts list, and ViewChanged compares a snapshot of the selection and display settings.
 * A change from either one makes UpdateViewControl cast the child to its view type and call its
 * UpdateData. The ViewMode setter swaps that child, and the edit-mode methods switch to a details
 * view first, so later casts to Details match the mode. The context-menu sub-items are rebuilt
 * from the first selected contact each time the menu is shown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using EvbeBex;
using EvbeBex.ModelClasses;

namespace Gartarel.ContactComponents
{
    /// <summary>
    /// This class is the main control holding all contact information of the user. It contains the data and shows the
    /// correct view (there are currently five view modes available). Furthermore it displays the buttons to select the
    /// view modes.
    /// </summary>
    public partial class ContactFolder : UserControl
    {
        #region Delegates, events, constructors

        /// <summary>
        /// Stores the user whose contacts are fetched when ShowAllUsers is false. No contacts are
        /// loaded and no child view exists until UpdateData and ViewMode are called, because
        /// InitializeComponent adds only the context menu component.
        /// </summary>
        public ContactFolder(User user)
        {
            this.user = user;
            InitializeComponent();
        }

        public delegate void EditContactClickedDelegate(Contact contact);
        public delegate void NewContactClickedDelegate();
        public delegate void EditContactCallInformationClickedDelegate(Contact contact);
        public delegate void ContactCategoryDelete(Category cat);
        public delegate void ContactCategoryEdit(Category cat);
        public delegate void ContactCategoryNew();
        public delegate void ContactCategoryRename(Category cat, string newName);
        public delegate void UrlClickedDelegate(string url);
        public delegate void MoveContactToCategoryDelegate(List<Contact> contacts, Category cat);
        public delegate void DeleteContactClickedDelegate(List<Contact> contacts);
        public delegate void ApplyChangesClickedDelegate(Contact contact, bool newContact, Details detailsView);
        /// <summary>
        /// Attached as the Click handler of each email item built by GetEmailMenuItems, so it
        /// receives that menu item as sender, and the item text is the resource prefix followed by
        /// the address. The field's value is read when the items are built, so assigning it later
        /// does not reach items already built.
        /// </summary>
        public EventHandler EmailContactClicked;
        public delegate void EmailLinkClickedDelegate(string address);
        public EmailLinkClickedDelegate EmailLinkClicked;
        public delegate void ContactShowAppointments(Contact contact);
        public delegate void ContactBirthdayClickedDelegate(Contact contact, DateTime currentBirthdayValue, string contactName);
        /// <summary>
        /// Wired the same way to the call items from GetPhoneToolStripItems and
        /// GetVoIpToolStripItems, whose text is either the name, a colon and the number, or a fixed
        /// prefix, the number and a bracketed label.
        /// </summary>
        public EventHandler CallContactClicked;
        public delegate void ContactExportToVcf(Contact contact);

        /// <summary>
        /// These are plain delegate fields, not events. The host assigns them, and this control
        /// checks each one for null before calling it, so an unassigned field makes its menu action
        /// do nothing.
        /// </summary>
        public EditContactClickedDelegate editContactClicked;
        public NewContactClickedDelegate newContactClicked;
        public EditContactCallInformationClickedDelegate editContactCallInformationClicked;
        public ContactCategoryDelete contactCategoryDelete;
        public ContactCategoryEdit contactCategoryEdit;
        public ContactCategoryNew contactCategoryNew;
        public ContactCategoryRename contactCategoryRename;
        public UrlClickedDelegate webpageContactClicked;
        public MoveContactToCategoryDelegate moveContactToCategory;
        public DeleteContactClickedDelegate deleteContactClicked;
        public ApplyChangesClickedDelegate applyChangesClicked;
        public ContactShowAppointments contactShowAppointments;
        public ContactBirthdayClickedDelegate contactBirthdayClicked;
        public ContactExportToVcf contactExportToVcf;

        /// <summary>
        /// Raised after ClearSelection, AddSelection or AddContactToSelection changes the
        /// selection. Assigning SelectedContacts does not raise it.
        /// </summary>
        public event EventHandler SelectionChanged;     // selected index changed
        /// <summary>
        /// Raised at the end of the ViewMode setter, after the child view has been updated, but not
        /// when the new mode has no view control.
        /// </summary>
        public event EventHandler ViewModeChanged;      // viewmode changed
        /// <summary>
        /// DetailedEditModeStarted is raised by SetDetailedEditMode after the details view has
        /// switched into edit mode.
        /// </summary>
        public event EventHandler DetailedEditModeStarted;
        public event EventHandler DetailedEditModeFinished;

        public delegate void NewAppointmentClickedDelegate(List<Contact> contacts);
        /// <summary>
        /// Raised from the context menu with the live selected list, which may be empty.
        /// </summary>
        public event NewAppointmentClickedDelegate NewAppointmentClicked;
        #endregion

        /// <summary>
        /// Field containing all currently selected contacts.
        /// </summary>
        List<Contact> selectedContacts = new List<Contact>();

        /// <summary>
        /// Makes no filtering, selects all contacts available.
        /// </summary>
        internal void ClearSelection()
        {
            // A new list is assigned instead of clearing the old one, so a list obtained earlier
            // from SelectedContacts keeps its contents. Nothing is repainted here; the next
            // UpdateData sees the empty selection through ViewChanged.
            this.selectedContacts = new List<Contact>();
            if (this.SelectionChanged != null)
            {
                this.SelectionChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Adds a contact to the current selection. If the parameter 'addToSelection' is false, all other selected contacts
        /// are replaced by this contact.
        /// </summary>
        /// <param name="contact"></param>
        /// <param name="addToSelection"></param>
        internal void AddSelection(Contact contact, bool addToSelection)
        {
            // With addToSelection false the list is replaced, as in ClearSelection. Nothing checks
            // for duplicates, so adding contact A with true while A is already selected gives [A,
            // A].
            try
            {
                if (!addToSelection)
                {
                    this.selectedContacts = new List<Contact>();
                }
                this.selectedContacts.Add(contact);

                if (this.SelectionChanged != null)
                {
                    this.SelectionChanged(this, new EventArgs());
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
            }
        }

        /// <summary>
        /// The available view modes.
        /// </summary>
        public enum ContactViewModes
        {
            /// <summary>
            /// None is the first member, so it is the default of contactViewMode. While it holds
            /// there is no child view and UpdateViewControl does nothing.
            /// </summary>
            None,                   // error/unknown
            Cards,                  // contact cards
            Table,                  // table view
            TableByCategory,        // table view with category rows
            TableByCompany,         // table view with company rows
            DetailsGrouped,         // grouped detail view
            DetailsFlat             // flat detail view
        }

        /// <summary>
        /// Link to the user of this control.
        /// </summary>
        public User user;

        /// <summary>
        /// The contacts currently loaded, sorted.
        /// </summary>
        public List<Contact> contacts;

        /// <summary>
        /// Set to true if the detailed edit mode is activated.
        /// </summary>
        bool detailedEditMode = false;

        /// <summary>
        /// Finishes the detailed edit mode if it is currently active.
        /// </summary>
        /// <param name="save"></param>
        internal void FinishDetailedEditMode(bool save)
        {
            // SetDetailedEditMode toggles the details view out of edit mode and saves it (if
            // asked), once.
            this.SetDetailedEditMode(false, save);
        }

        /// <summary>
        /// Compared only in ViewChanged, so changing it alone makes the next UpdateData refresh the
        /// view.
        /// </summary>
        public bool flatView = false;

        /// <summary>
        /// If neither details mode is active, the ViewMode setter first replaces the child with a
        /// Details control; an active details mode keeps its control. The null check returns when
        /// the child is still not a Details view.
        /// </summary>
        public void StartNewContactDetaild()
        {
            if (ViewMode != ContactViewModes.DetailsFlat && ViewMode != ContactViewModes.DetailsGrouped)
            {
                ViewMode = ContactViewModes.DetailsGrouped;
            } 

            Details detailsView = ViewControl as Details;
            if (detailsView == null)
            {
                return;
            }
            detailsView.StartAddNewContact();
        }

        /// <summary>
        /// False whenever the child view is not a Details control, whatever state an earlier
        /// Details view had.
        /// </summary>
        public bool CurrentlyEditingContactIsNew
        {
            get
            {
                Details detailsView = ViewControl as Details;
                if (detailsView == null)
                {
                    return false;
                }
                return detailsView.currentContactIsNew;
            }
        }

        /// <summary>
        /// The single-contact actions, such as edit, show appointments and export, and the email
        /// and call sub-items all use this first entry. It is null when the selection is empty.
        /// </summary>
        internal Contact FirstSelectedContact
        {
            get
            {
                if (this.selectedContacts.Count > 0)
                {
                    return this.selectedContacts[0];
                }
                return null;
            }
        }

        /// <summary>
        /// The selection becomes just this contact. UpdateData then refreshes the view because
        /// ViewChanged sees a selection different from its snapshot, unless that contact was
        /// already the only one selected and nothing else changed.
        /// </summary>
        internal void ShowContact(Contact contact)
        {
            AddSelection(contact, false);
            UpdateData();
        }

        /// <summary>
        /// Compairs two lists of contacts if they are the same. Returns true in this case.
        /// This method does not matter the order of the contacts.
        /// </summary>
        /// <param name="list1"></param>
        /// <param name="list2"></param>
        /// <returns></returns>
        bool ContactListsEqual(List<Contact> list1, Contact[] list2)
        {
            // Compares position by position with the != operator, so lists holding the same
            // contacts in a different order count as different; for example [A, B] against [B, A]
            // fails at index 0. Two nulls count as equal, and a null against a non-null counts as
            // different.
            try
            {
                if (list1 == null && list2 != null)
                {
                    return false;
                }
                else if (list1 != null && list2 == null)
                {
                    return false;
                }
                else if (list1 == null && list2 == null)
                {
                    return true;
                }

                // An empty list against an empty array passes this check and the empty loop, and
                // returns true.
                if (list1.Count != list2.Length)
                {
                    return false;
                }

                for (int i = 0; i < list1.Count; i++)
                {
                    if (list1[i] != list2[i])
                    {
                        return false;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
                return false;
            }
        }

        /// <summary>
        /// Examines changes in the underlying data by building a new view and comparing the hash values.
        /// </summary>
        /// <returns></returns>
        private bool DataChanged()
        {
            // Fetches the contacts the same way UpdateData does, either from all read-enabled
            // users or from this user with the model's contact filter. It then compares the hex
            // forms of the collection's content hash and the custom categories hash with the
            // stored strings. On a difference it stores both, so a second call with nothing
            // changed in between returns false. When it returns true, UpdateData fetches the
            // collection a second time to build the list.
            try
            {
                InfoItemCollection informationCollection = new InfoItemCollection("testContacts");
                // get the contacts
                if (ShowAllUsers)
                {
                    // ALL users
                    informationCollection = Model.Instance.GetReadEnabledUsersContacts(Controller.ApplicationSession.ActingUser,
                                                                                    "", // no filtering here
                                                                                    "",
                                                                                    Controller.ProductInfo.EffectiveLicenses);
                    // not filtered
                }
                else
                {
                    // CURRENT user only
                    informationCollection = user.GetContacts(Controller.ApplicationSession.ActingUser, string.Empty, false, ref informationCollection, Model.Instance.ContactViewFilter);
                }

                string newContentHashStr = informationCollection.ContentHash.ArrayToHexString();
                string newContactCatsContentHashStr = Model.Instance.GetCustomContactCategoriesHash().ArrayToHexString();
                if (this.currentContentHashStr == newContentHashStr && this.currentContactCatsContentHashStr == newContactCatsContentHashStr)
                {
                    return false;
                }
                else
                {
                    currentContentHashStr = newContentHashStr;
                    currentContactCatsContentHashStr = newContactCatsContentHashStr;
                    return true;
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
                // Any exception counts as a change, so UpdateData reloads the list rather than
                // skipping the reload.
                return true;
            }
        }

        /// <summary>
        /// Snapshot strings written by DataChanged and ViewChanged, recording what the current list
        /// and view were built from.
        /// </summary>
        string currentContentHashStr = string.Empty;
        string currentFilter = string.Empty;
        string currentContactCatsContentHashStr = "";

        /// <summary>
        /// Compares the current view with the view shown before. Returns true if there has been changes.
        /// </summary>
        /// <returns></returns>
        bool currentShowAllUsers = false, currentFlatView = false;
        /// <summary>
        /// Copy of the selection taken when the view was last refreshed or when SelectedContacts
        /// was assigned. ViewChanged compares the live list against it with ContactListsEqual.
        /// </summary>
        Contact[] currentSelectedContacts = null;
        Contact.ContactDisplayModes currentDisplayName = Contact.ContactDisplayModes.LastNameFirstName;
        /// <summary>
        /// Returns true when the flat-view flag, the all-users flag, the configured display-name
        /// mode or the selection differs from the stored snapshot, and then stores the new values
        /// so the same state is not reported twice. The selection is copied with ToArray, so later
        /// additions to the live list still show up as a difference. An exception counts as a
        /// change.
        /// </summary>
        bool ViewChanged()
        {
            try
            {
                if (this.currentFilter == string.Empty && this.currentFlatView == this.flatView && this.currentShowAllUsers == this.ShowAllUsers && this.currentDisplayName == Controller.ConfigLocal.contactDisplayName && ContactListsEqual(this.selectedContacts, this.currentSelectedContacts))
                {
                    return false;
                }
                else
                {
                    this.currentFilter = string.Empty;
                    this.currentFlatView = this.flatView;
                    this.currentShowAllUsers = this.ShowAllUsers;
                    currentSelectedContacts = new Contact[this.selectedContacts.Count];
                    this.currentDisplayName = Controller.ConfigLocal.contactDisplayName;
                    this.currentSelectedContacts = this.selectedContacts.ToArray();
                    return true;
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
                return true;
            }
        }

        /// <summary>
        /// Retrieves the user's contacts as a sorted list
        /// </summary>
        internal void UpdateData()
        {
            // contacts data model
            bool newData = DataChanged();
            // When the data changed, both the list and the view are rebuilt. Because || stops at a
            // true left side, ViewChanged is not called in that case, so its snapshot keeps the
            // older selection and settings and may report a change on the next call.
            if (newData)
            {
                // this collection will be filled with the users contacts
                InfoItemCollection informationCollection = new InfoItemCollection("contactCollection");
                if (ShowAllUsers)
                {
                    informationCollection = Model.Instance.GetReadEnabledUsersContacts(Controller.ApplicationSession.ActingUser,
                                                                                       "", // no filtering here
                                                                                       "",
                                                                                       Controller.ProductInfo.EffectiveLicenses);
                }
                else
                {
                    informationCollection = user.GetContacts(Controller.ApplicationSession.ActingUser, string.Empty, false, ref informationCollection, Model.Instance.ContactViewFilter);
                }
                // save the contacts in the list
                this.contacts = new List<Contact>(informationCollection.Count);
                // The collection's values are copied into a new list on each reload, so a list
                // previously read from the contacts field is left as it was. Sort then orders the
                // new list with Contact's default comparison.
                foreach (Contact contact in informationCollection.Values)
                {
                    this.contacts.Add(contact);
                }
                // sort the list
                this.contacts.Sort();
            }
            // view
            if (newData || ViewChanged())
            {
                // The child view is updated only after the contacts list has been rebuilt, and the
                // control is then repainted.
                this.UpdateViewControl();
                this.Refresh();
            }
        }

        /// <summary>
        /// Casts the child to the type that matches the view mode and asks it to reload. The
        /// ViewMode setter creates the child for each mode, so the two stay in step. With no child,
        /// or in None mode, nothing happens.
        /// </summary>
        private void UpdateViewControl()
        {
            if (this.ViewControl == null)
            {
                return;
            }

            switch (this.ViewMode)
            {
                // all table modes
                case ContactViewModes.Table:
                case ContactViewModes.TableByCategory:
                case ContactViewModes.TableByCompany:
                {
                    ((Table)(this.ViewControl)).UpdateData();
                    break;
                }
                // both detailed modes
                case ContactViewModes.DetailsGrouped:
                case ContactViewModes.DetailsFlat:
                {
                    ((Details)this.ViewControl).UpdateData();
                    break;
                }
                // and cards mode
                case ContactViewModes.Cards:
                {
                    ((Cards)(this.ViewControl)).UpdateData();
                    break;
                }
            }
        }

        #region Context menu

        /// <summary>
        /// Each item is first enabled or disabled by whether a contact is selected.
        /// AddContextMenuSubItems can then disable the email and call items again when the contact
        /// has no addresses or numbers. Edit mode overrides both: the edit item becomes the save
        /// item, and delete and move stay off. The menu opens at the cursor, converted to this
        /// control's coordinates. If building the sub-items throws, the error is logged and the
        /// menu is not shown.
        /// </summary>
        internal void ShowContactContextMenu()
        {
            try
            {
                newToolStripMenuItem.Enabled = true;

                if (this.FirstSelectedContact == null)
                {
                    editToolStripMenuItem.Enabled = false;
                    deleteToolStripMenuItem.Enabled = false;
                    moveToCaToolStripMenuItem.Enabled = false;
                    placeCallToolStripMenuItem.Enabled = false;
                    writeEmailToolStripMenuItem.Enabled = false;
                    this.showAssignedAppointmentsToolStripMenuItem.Enabled = false;
                    this.exportToVCardvcToolStripMenuItem.Enabled = false;
                }
                else
                {
                    editToolStripMenuItem.Enabled = true;
                    deleteToolStripMenuItem.Enabled = true;
                    moveToCaToolStripMenuItem.Enabled = true;
                    placeCallToolStripMenuItem.Enabled = true;
                    writeEmailToolStripMenuItem.Enabled = true;
                    this.showAssignedAppointmentsToolStripMenuItem.Enabled = true;
                    this.exportToVCardvcToolStripMenuItem.Enabled = true;

                    AddContextMenuSubItems();
                }

                if (this.detailedEditMode)
                {
                    editToolStripMenuItem.Text = Gartarel.Resources.Strings.CONTACT_CONTEXTITEM_SAVE;
                    deleteToolStripMenuItem.Enabled = false;
                    moveToCaToolStripMenuItem.Enabled = false;
                }
                else
                {
                    editToolStripMenuItem.Text = Gartarel.Resources.Strings.CONTACT_CONTEXTITEM_EDIT;
                }

                contextMenuStripContact.Show(this, this.PointToClient(Cursor.Position));
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
            }
        }

        /// <summary>
        /// The sub-menus are cleared and rebuilt on every call, so they follow the current first
        /// selected contact and the current category list.
        /// </summary>
        internal void AddContextMenuSubItems()
        {
            // add categories
            this.moveToCaToolStripMenuItem.DropDownItems.Clear();
            List<Category> categories;
            categories = Model.Instance.GetAllContactCategories(Controller.ConfigLocal.GermanLanguage);
            
            // Sorted in place with Category's default comparison, which sets the order of the move
            // sub-menu.
            categories.Sort();
            foreach (Category category in categories)
            {
                // The category is kept in the item's Tag, where HandleContextItemMoveCategory
                // reads it back on click.
                ToolStripMenuItem item = new ToolStripMenuItem(category.Name, category.Image, new EventHandler(HandleContextItemMoveCategory));
                item.Tag = category;
                moveToCaToolStripMenuItem.DropDownItems.Add(item);
            }

            // paste contact data into the correct context menu items
            ToolStripItem[] menuItems = null;
            menuItems = this.GetEmailMenuItems();
            writeEmailToolStripMenuItem.DropDownItems.Clear();
            writeEmailToolStripMenuItem.DropDownItems.AddRange(menuItems);
            if (menuItems.Length == 0)
            {
                writeEmailToolStripMenuItem.Enabled = false;
            }
            else
            {
                writeEmailToolStripMenuItem.Enabled = true;
            }
            menuItems = null;
            // The call menu holds the VoIP items, a separator if there were any, the phone items,
            // and a separator if there were any. One VoIP entry and two numbers give VoIP,
            // separator, phone, phone, separator. The item is enabled when either list is not
            // empty.
            menuItems = this.GetVoIpToolStripItems();
            bool enabled = false;
            placeCallToolStripMenuItem.DropDownItems.Clear();
            placeCallToolStripMenuItem.DropDownItems.AddRange(menuItems);
            if (menuItems.Length > 0)
            {
                enabled = true;
                placeCallToolStripMenuItem.DropDownItems.Add("-");
            }
            menuItems = this.GetPhoneToolStripItems(true, true);
            placeCallToolStripMenuItem.DropDownItems.AddRange(menuItems);
            if (menuItems.Length > 0)
            {
                enabled = true;
                placeCallToolStripMenuItem.DropDownItems.Add("-");
            }

            placeCallToolStripMenuItem.Enabled = enabled;
        }

        #region Context menu - assign phone calls and emails

        /// <summary>
        /// Builds one item per line from PhoneInfoLines for the first selected contact; the flags
        /// choose which groups of numbers are included. Click is wired to the current value of
        /// CallContactClicked, so if that is null the items do nothing when clicked. With no
        /// selection the array is empty.
        /// </summary>
        internal ToolStripItem[] GetPhoneToolStripItems(bool priv, bool business)
        {
            List<ToolStripMenuItem> list = new List<ToolStripMenuItem>();
            
            if (this.FirstSelectedContact != null)
            {
                List<string> infoLines = this.PhoneInfoLines(this.FirstSelectedContact, priv, business);
                ToolStripMenuItem item;
                foreach (string line in infoLines)
                {
                    item = new ToolStripMenuItem(line);
                    item.Click += this.CallContactClicked;
                    list.Add(item);
                }
            }

            return list.ToArray();
        }

        internal ToolStripItem[] GetVoIpToolStripItems()
        {
            List<ToolStripItem> list = new List<ToolStripItem>();

            if (this.FirstSelectedContact != null && !string.IsNullOrEmpty(this.FirstSelectedContact.PhoneChatInfo))
            {
                // PhoneChatInfo holds entries separated by ';', each with fields separated by ':'.
                // An entry becomes an item only when it has at least four fields, a non-empty name
                // and number, and a third field that parses as true. For example
                // "Office:12345:true:false" gives "Office: 12345", while "Office:12345:false:true"
                // is skipped. Because && stops early, bool.Parse runs only after the other checks
                // pass. A third field that is not a boolean string throws FormatException, which
                // this method does not catch.
                string[] entries = this.FirstSelectedContact.PhoneChatInfo.Split(';');
                string[] entryParts;
                ToolStripMenuItem item;
                foreach (string entry in entries)
                {
                    entryParts = entry.Split(':'); // [0] = name, [1] = number, [2] = VoIP (true or false), [3] = Chat (true or false)
                    if (entryParts.Length >= 4 && !string.IsNullOrEmpty(entryParts[0]) && !string.IsNullOrEmpty(entryParts[1]) && bool.Parse(entryParts[2]))
                    {
                        item = new ToolStripMenuItem(entryParts[0] + ": " + entryParts[1]);
                        item.Click += this.CallContactClicked;
                        list.Add(item);
                    }
                }
            }

            return list.ToArray();
        }

        /// <summary>
        /// Adds an item, in order, for each of the three email addresses that is not empty,
        /// labelled with the resource prefix followed by the address. Errors are logged, and the
        /// items built so far are returned.
        /// </summary>
        internal ToolStripItem[] GetEmailMenuItems()
        {
            List<ToolStripItem> list = new List<ToolStripItem>();

            try
            {
                if (this.FirstSelectedContact != null)
                {
                    if (!string.IsNullOrEmpty(this.FirstSelectedContact.Email1Address))
                    {
                        string path = Gartarel.Resources.Strings.CONTEXT_ITEM_WRITE_EMAIL + this.FirstSelectedContact.Email1Address;
                        ToolStripMenuItem item = new ToolStripMenuItem(path);
                        item.Click += this.EmailContactClicked;
                        list.Add(item);
                    }

                    if (!string.IsNullOrEmpty(this.FirstSelectedContact.Email2Address))
                    {
                        string path = Gartarel.Resources.Strings.CONTEXT_ITEM_WRITE_EMAIL + this.FirstSelectedContact.Email2Address;
                        ToolStripMenuItem item = new ToolStripMenuItem(path);
                        item.Click += this.EmailContactClicked;
                        list.Add(item);
                    }

                    if (!string.IsNullOrEmpty(this.FirstSelectedContact.Email3Address))
                    {
                        string path = Gartarel.Resources.Strings.CONTEXT_ITEM_WRITE_EMAIL + this.FirstSelectedContact.Email3Address;
                        ToolStripMenuItem item = new ToolStripMenuItem(path);
                        item.Click += this.EmailContactClicked;
                        list.Add(item);
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
            }

            return list.ToArray();
        }
        
        #endregion

        /// <summary>
        /// Lays out the VoIP items first, then a separator only if there were any, then the phone
        /// items. For example, two VoIP entries and three numbers give a length of 6: indices 0 and
        /// 1 are VoIP, 2 is the separator, and 3 to 5 are the numbers. With no VoIP entries the
        /// phone items start at index 0. Returns null, not an empty array, if anything throws.
        /// </summary>
        internal ToolStripItem[] GetMixedPhoneToolStripItems(bool priv, bool business)
        {
            try
            {
                ToolStripItem[] items1 = this.GetVoIpToolStripItems();
                ToolStripItem[] items2 = this.GetPhoneToolStripItems(priv, business);
                int count = items1.Length + items2.Length;
                if (items1.Length > 0)
                {
                    count += 1; // for the separator menu item
                }
                ToolStripItem[] items = new ToolStripItem[count];

                int index;
                for (index = 0; index < items1.Length; index++)
                {
                    items[index] = items1[index];
                }

                int startIndex = items1.Length;
                if (items1.Length > 0)
                {
                    items[startIndex] = new ToolStripSeparator();
                    startIndex += 1;
                }

                for (int i = startIndex; i < startIndex + items2.Length; i++)
                {
                    items[i] = items2[i - startIndex];
                }

                return items;
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
                return null;
            }
        }

        /// <summary>
        /// The primary number is listed whatever the flags are. The business flag adds the
        /// business, business mobile and car numbers, and the priv flag adds the private and
        /// private mobile numbers, each only when not empty, so at most six lines come back. Each
        /// line is a fixed prefix, the number and the bracketed resource label. A null contact
        /// throws inside the try and yields null.
        /// </summary>
        internal List<string> PhoneInfoLines(Contact contact, bool priv, bool business)
        {
            try
            {
                List<string> items = new List<string>();

                if (!string.IsNullOrEmpty(contact.PrimaryTelephoneNumber))
                {
                    items.Add("Skype: " + contact.PrimaryTelephoneNumber + " [" + Gartarel.Resources.Strings.CONTACT_PRIMARY_TELEPHONE_NAME + "]");
                }
                if (business)
                {
                    if (!string.IsNullOrEmpty(contact.BusinessTelephoneNumber))
                    {
                        items.Add("Skype: " + contact.BusinessTelephoneNumber + " [" + Gartarel.Resources.Strings.CONTACT_BUSINESS_TELEPHONE_NAME + "]");
                    }
                    if (!string.IsNullOrEmpty(contact.BusinessMobileTelephoneNumber))
                    {
                        items.Add("Skype: " + contact.BusinessMobileTelephoneNumber + " [" + Gartarel.Resources.Strings.CONTACT_BUSINESS_MOBILE_TELEPHONE_NAME + "]");
                    }
                    if (!string.IsNullOrEmpty(contact.CarTelephoneNumber))
                    {
                        items.Add("Skype: " + contact.CarTelephoneNumber + " [" + Gartarel.Resources.Strings.CONTACT_CAR_TELEPHONE_NAME + "]");
                    }
                }
                if (priv)
                {
                    if (!string.IsNullOrEmpty(contact.PrivatePhoneNumber))
                    {
                        items.Add("Skype: " + contact.PrivatePhoneNumber + " [" + Gartarel.Resources.Strings.CONTACT_PRIVATE_TELEPHONE_NAME + "]");
                    }
                    if (!string.IsNullOrEmpty(contact.PrivateMobileTelephoneNumber))
                    {
                        items.Add("Skype: " + contact.PrivateMobileTelephoneNumber + " [" + Gartarel.Resources.Strings.CONTACT_PRIVATE_MOBILE_TELEPHONE_NAME + "]");
                    }
                }

                return items;
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
                return null;
            }
        }

        #endregion

        #region View mode - properties, methods

        /// <summary>
        /// Reads false whenever the child is not a Details view, even if the stored flag is still
        /// true.
        /// </summary>
        internal bool DetailedEditMode
        {
            get 
            { 
                if (this.ViewControl as Details == null)
                {
                    return false;
                }
                return this.detailedEditMode;
            }
        }

        /// <summary>
        /// Returns at once when the requested state equals the current one, so repeated start or
        /// finish calls have no effect. Outside a details mode it first switches to the grouped
        /// details view. Leaving edit mode passes save on to ToggleEditMode, while entering always
        /// passes false. The flag is set before the toggle, and only entering raises
        /// DetailedEditModeStarted.
        /// </summary>
        internal void SetDetailedEditMode(bool edit, bool save)
        {
            if (edit == this.detailedEditMode)
            {
                return;
            }

            if (ViewMode != ContactViewModes.DetailsFlat && ViewMode != ContactViewModes.DetailsGrouped)
            {
                ViewMode = ContactViewModes.DetailsGrouped;
            } 

            Details detailsView = ViewControl as Details;
            // If there is still no Details control after the switch, the flag is left unchanged.
            if (detailsView == null)
            {
                return;
            }

            this.detailedEditMode = edit;

            if (!edit)
            {
                detailsView.ToggleEditMode(save);
            }
            else
            {
                detailsView.ToggleEditMode(false);
            }

            if (edit && this.DetailedEditModeStarted != null)
            {
                this.DetailedEditModeStarted(this, new EventArgs());
            }
        }

        /// <summary>
        /// The getter returns the live list, so a caller that changes it alters the selection
        /// without raising SelectionChanged. The setter raises no event and copies the new list
        /// into the view snapshot, so ViewChanged does not count this assignment as a change. A
        /// null value throws at value.Count.
        /// </summary>
        public List<Contact> SelectedContacts
        {
            get
            {
                return this.selectedContacts;
            }
            set
            {
                this.selectedContacts = value;
                currentSelectedContacts = new Contact[value.Count];
                value.CopyTo(currentSelectedContacts);
            }
        }

        /// <summary>
        /// Behaves like AddSelection, including replacing the list rather than clearing it and
        /// allowing duplicates.
        /// </summary>
        public void AddContactToSelection(Contact contact, bool addToExisting)
        {
            try
            {
                if (!addToExisting)
                {
                    this.selectedContacts = new List<Contact>();
                }
                this.selectedContacts.Add(contact);

                if (this.SelectionChanged != null)
                {
                    this.SelectionChanged(this, new EventArgs());
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
            }
        }
        
        /// <summary>
        /// The first child control is the view. The ViewMode setter clears Controls before adding,
        /// so that path leaves at most one child.
        /// </summary>
        Control ViewControl
        {
            get
            {
                if (this.Controls.Count > 0)
                {
                    return this.Controls[0];
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Sets or gets the current view mode.
        /// </summary>
        public ContactViewModes ViewMode
        {
            get
            {
                return this.contactViewMode;
            }
            // Setting the current mode returns at once, with no update and no event. A switch
            // between the two details modes keeps the existing Details control and only updates
            // it; any other switch clears the child and creates the control for the new mode. For
            // None no control is created, so the setter returns after clearing: the field reads
            // None, no child remains and ViewModeChanged is not raised.
            set
            {
                if (ViewMode == value)
                {
                    return;
                }

                // needs change per se, table view or < detailed flat/grouped view
                bool rebuild = (contactViewMode == ContactViewModes.DetailsFlat && value == ContactViewModes.DetailsGrouped) ||
                        (contactViewMode == ContactViewModes.DetailsGrouped && value == ContactViewModes.DetailsFlat);

                // The new mode is stored before the child is built, so UpdateViewControl picks the
                // cast for the new mode.
                this.contactViewMode = value;

                // clear controls and build up the correct view mode
                if (!rebuild)
                {
                    this.Controls.Clear();
                    Control newControl = null;
                    switch (value)
                    {
                        // switch view mode so new control is shown
                        // GUI: load table view
                        case ContactViewModes.Table:
                        case ContactViewModes.TableByCategory:
                        case ContactViewModes.TableByCompany:
                        {
                            newControl = new Table(this);
                            break;
                        }
                        // GUI: load detail view
                        case ContactViewModes.DetailsGrouped:
                        case ContactViewModes.DetailsFlat:
                        {
                            newControl = new Details(this);
                            break;
                        }
                        // GUI: load cards view
                        case ContactViewModes.Cards:
                        {
                            newControl = new Cards(this);
                            break;
                        }
                    }

                    if (newControl == null)
                    {
                        return;
                    }

                    newControl.Dock = DockStyle.Fill;
                    this.Controls.Add(newControl); // add the new control to the contact folder
                }

                UpdateViewControl();
                if (this.ViewModeChanged != null)
                {
                    this.ViewModeChanged(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Starts true, so a new folder fetches contacts from every read-enabled user until
        /// ShowAllUsers is set to false.
        /// </summary>
        bool showAllUsers = true;   // whether contact cards from all available users are shown

        public string filter = "";

        /// <summary>
        /// Gets or sets the view mode for contacts cards.
        /// </summary>
        public bool ShowAllUsers
        {
            get
            {
                return this.showAllUsers;
            }
            // A real change reloads at once. ViewChanged also tracks this flag, so the view is
            // refreshed even if the fetched collection hashes the same.
            set
            {
                // whether all users' contacts are shown or just the contacts from the currently selected user
                if (value == this.showAllUsers)
                {
                    return;
                }
                this.showAllUsers = value;
                this.UpdateData(); // add or remove the shared users' contact cards
            }
        }

        public string Filter
        {
            get
            {
                return this.filter;
            }
            set
            {
                this.filter = value;
            }
        }

        /// <summary>
        /// Stores the current view mode.
        /// </summary>
        ContactViewModes contactViewMode;

        #endregion

        #region GUI events

        private void ContactFolder_Load(object sender, EventArgs e)
        {
            // Nothing to do here
        }

        /// <summary>
        /// The explicit UpdateViewControl call still refreshes the view when the mode was already
        /// Table, because the ViewMode setter returns early in that case. On a real switch the view
        /// is updated twice. The other toolbar handlers follow the same pattern.
        /// </summary>
        private void toolStripButtonTable_Click(object sender, EventArgs e)
        {
            ViewMode = ContactViewModes.Table;
            this.UpdateViewControl();
        }

        private void toolStripButtonTableByCat_Click(object sender, EventArgs e)
        {
            ViewMode = ContactViewModes.TableByCategory;
            this.UpdateViewControl();
        }

        private void toolStripButtonTableByCompany_Click(object sender, EventArgs e)
        {
            ViewMode = ContactViewModes.TableByCompany;
            this.UpdateViewControl();
        }

        /// <summary>
        /// Selects the grouped details view; a current flat details view keeps its Details control.
        /// </summary>
        private void toolStripButtonSplit_Click(object sender, EventArgs e)
        {
            ViewMode = ContactViewModes.DetailsGrouped;
            this.UpdateViewControl();
        }

        /// <summary>
        /// Shows contact cards.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStripButtonCards_Click(object sender, EventArgs e)
        {
            ViewMode = ContactViewModes.Cards;
            this.UpdateViewControl();
        }

        #endregion

        #region Events for context menu

        /// <summary>
        /// The category comes from the Tag set when the sub-menu was built. The live selection list
        /// is passed on, not a copy.
        /// </summary>
        private void HandleContextItemMoveCategory(object sender, EventArgs e)
        {
            try
            {
                Category cat = (Category)((ToolStripMenuItem)sender).Tag;
                if (this.moveContactToCategory != null)
                {
                    this.moveContactToCategory(this.SelectedContacts, cat);
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
            }
        }

        /// <summary>
        /// Only the grouped details mode adds the contact inside the view; the flat details mode
        /// and every other mode go to newContactClicked. The cast relies on the ViewMode setter
        /// having put a Details control in place for that mode.
        /// </summary>
        private void newToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.contactViewMode == ContactViewModes.DetailsGrouped)
            {
                ((Details)(this.ViewControl)).StartAddNewContact();
            }
            else
            {
                if (this.newContactClicked != null)
                {
                    this.newContactClicked();
                }
            }
        }

        private void newAppointmentToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (NewAppointmentClicked != null)
            {
                NewAppointmentClicked(this.SelectedContacts);
            }
        }

        /// <summary>
        /// In either details mode the item toggles edit mode and saves when leaving it, which is
        /// why ShowContactContextMenu relabels it as save while editing. In other modes the first
        /// contact goes to editContactClicked. With no selection nothing happens.
        /// </summary>
        private void editToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.FirstSelectedContact != null)
            {
                if (contactViewMode == ContactViewModes.DetailsGrouped || contactViewMode == ContactViewModes.DetailsFlat)
                {
                    this.SetDetailedEditMode(!this.detailedEditMode, true);
                }
                else
                {
                    if (this.editContactClicked != null)
                    {
                        this.editContactClicked(this.FirstSelectedContact);
                    }
                }
            }
        }

        /// <summary>
        /// The grouped details mode deletes through the view. Every other mode, flat details
        /// included, passes the live selection to deleteContactClicked, and that selection may be
        /// empty.
        /// </summary>
        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.SelectedContacts != null)
            {
                if (contactViewMode == ContactViewModes.DetailsGrouped)
                {
                    ((Details)(this.ViewControl)).DeleteContact();
                }
                else
                {
                    if (this.deleteContactClicked != null)
                    {
                        this.deleteContactClicked(this.SelectedContacts);
                    }
                }
            }
        }

        /// <summary>
        /// FirstSelectedContact is null when the selection is empty. ShowContactContextMenu
        /// disables this item and the export item in that case, so the delegate receives a contact
        /// when the menu is opened through that method.
        /// </summary>
        private void showAssignedAppointmentsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.contactShowAppointments != null)
            {
                this.contactShowAppointments(this.FirstSelectedContact);
            }
        }

        private void exportToVCardvcToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.contactExportToVcf != null)
            {
                this.contactExportToVcf(this.FirstSelectedContact);
            }
        }
        #endregion

        internal void AdaptToConfig()
        {
            // nothing to do here
        }
    }
}
