/*
 * Hosts a WPF contact split view inside a Windows Forms control and keeps the view and the
 * application's object store in step in both directions. InitializeView builds the WPF view and
 * hooks up its view model, the user config and the store's change event. It must run before
 * LoadData and before any save reaches the handlers, because those use the view and the phone-type
 * maps it fills. Edits and new contacts raised by the view are copied field by field into
 * FolderContactItem objects and written to the store, and their phone numbers, folders and
 * categories are reconciled against the view model's lists. Store change events flow back the
 * other way and patch the matching view models, found by OID, while skin and language settings
 * become colours and labels for the view.
 */
using System;
using System.Windows.Forms;
using System.Windows;
using System.ComponentModel;
using DevExpress.XtraBars.Ribbon;
using BLL;
using System.Drawing;
using System.Windows.Forms.Integration;
using WpfContactSplitView;
using System.Linq;
using BLL.Config;
using BLL.Trace;
using BLL.Utilities;
using BLL.LowLevelTools;
using ContactControls;
using System.Collections.Generic;
using System.Windows.Media.Imaging;
using System.Windows.Interop;
using System.Windows.Media;
using System.IO;
using Color = System.Windows.Media.Color;
using ColorConverter = System.Windows.Media.ColorConverter;
using PhoneNumberType = BLL.PhoneNumberType;

namespace StandardModules.ContactControls
{
    /// <summary>
    /// A Windows Forms view that shows contacts through a WPF ContactSplitView held in an
    /// ElementHost. It adapts between the store's FolderContactItem objects and the WPF
    /// ContactViewModel objects, and the two sides are always matched by OID.
    /// </summary>
    public class WpfSplitViewWrapper : ContactBaseView
    {
        // handle conversion between number types
        private Dictionary<PhoneNumberType, WpfContactSplitView.PhoneNumberType> numTypesBLL2Wpf;
        /// <summary>
        /// Reverse of the BLL-to-WPF map: the save paths use it to turn the type chosen in the view
        /// back into a store phone-number type. Both maps are filled by GetNumberMappings and stay
        /// null until InitializeView runs.
        /// </summary>
        private Dictionary<WpfContactSplitView.PhoneNumberType, PhoneNumberType> numTypesWpf2BLL;
        /// <summary>
        /// The hosted WPF view. It is created in InitializeView, so every member that touches it
        /// needs that call first.
        /// </summary>
        private ContactSplitView contactSplitView;
        /// <summary>
        /// Scratch base colour used only inside ApplyColors; each skin case that derives colours
        /// from it sets it first.
        /// </summary>
        private Color tmpColor;
        /// <summary>
        /// Designer container; Dispose releases it when it is set.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Windows Forms host for the WPF view; it fills the control and gets its child in
        /// InitializeView.
        /// </summary>
        private System.Windows.Forms.Integration.ElementHost elementHost1;

        /// <summary>
        /// Makes sure a WPF Application with the view's resource dictionaries exists, then builds
        /// the Forms layout. The WPF view itself is created later, in InitializeView.
        /// </summary>
        public WpfSplitViewWrapper(UserLocalConfig p_userLocalConfig)
        {
            try
            {
                // Only one WPF Application can exist per AppDomain, so one is created only when
                // none exists yet (the Agenda page may have made it). The hosted WPF controls look
                // up their styles in Application.Current.Resources, which is why the two
                // dictionaries are merged here, into whichever Application stands.
                if (System.Windows.Application.Current == null)
                    new System.Windows.Application();
                // The relative URI uses the assembly;component/path form, so it names a XAML
                // resource compiled into the WpfContactSplitView assembly.
                System.Windows.Application.Current.Resources.MergedDictionaries.Add(
                    System.Windows.Application.LoadComponent(new Uri("WpfContactSplitView;component/ResourceDictionary_Media.xaml", UriKind.Relative)) as ResourceDictionary);
                System.Windows.Application.Current.Resources.MergedDictionaries.Add(
                    System.Windows.Application.LoadComponent(new Uri("WpfContactSplitView;component/ResourceDictionaryCommonStyles.xaml", UriKind.Relative)) as ResourceDictionary);
            }
            catch (Exception ex)
            {
                // A failure while setting up the WPF resources is only shown to the user;
                // construction goes on.
                System.Windows.Forms.MessageBox.Show(ex.ToString());
            }
            // Runs even after a failure above, so the control always gets its ElementHost.
            InitializeComponent();
        }

        /// <summary>
        /// Second stage of setup, after the constructor: builds the WPF view and wires it to the
        /// store and the user's settings. Order matters here. The phone-type maps must exist before
        /// ApplyTranslation, which indexes them, and before the ContactChanged and ContactCreated
        /// handlers, which convert types through them.
        /// </summary>
        public override void InitializeView(string pathToUserSettingsDir, RibbonPage ribbonPage)
        {
            base.InitializeView(pathToUserSettingsDir, ribbonPage);
            contactSplitView = new ContactSplitView();
            // Placing the view in the host is what makes it appear inside the Forms control.
            this.elementHost1.Child = contactSplitView;
            // Focus and filter changes in the view drive the selection notification and the
            // refiltering of the list.
            contactSplitView.ViewModel.PropertyChanged += new PropertyChangedEventHandler(ViewModel_PropertyChanged);
            this.userLocalConfig.PropertyChanged += new PropertyChangedEventHandler(userLocalConfig_PropertyChanged);
            // Store changes made anywhere in the application come back through this event and are
            // mirrored into the view.
            App.Instance.StoreChangedAndIncluded += new EventHandler<ObjectStoreChangedEventArgs>(Instance_StoreChangedAndIncluded);
            GetNumberMappings();
            ApplyColors();
            ApplyTranslation();
            // Save handlers are attached last, after the maps they depend on are in place.
            this.contactSplitView.ContactChanged += new EventHandler<ContactViewModelEventHandler>(contactSplitView_ContactChanged);
            this.contactSplitView.ContactCreated += new EventHandler<ContactViewModelEventHandler>(contactSplitView_ContactCreated);
        }

        /// <summary>
        /// Pushes the current names of the store's phone-number types into the matching WPF type
        /// objects, then lets the view relabel itself. It runs at setup and again whenever
        /// LanguageIndex changes. A type missing from numTypesBLL2Wpf throws KeyNotFoundException,
        /// which the config handler traces.
        /// </summary>
        private void ApplyTranslation()
        {
            foreach (PhoneNumberType nt in App.Instance.GetPhoneNumberTypes())
            {
                this.numTypesBLL2Wpf[nt].NumberTypeName = nt.TypeName;
            }
            this.contactSplitView.ApplyTranslation();
        }

        /// <summary>
        /// A FocusedContact change is reported through the base class's OnSelectionChanged, and a
        /// new FilterString rebuilds the visible list. All other properties are ignored.
        /// </summary>
        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "FocusedContact")
                OnSelectionChanged();
            else if (e.PropertyName == "FilterString")
                UpdateItemVisibility();
        }

        /// <summary>
        /// Runs when the user saves edits to an existing contact. A changed picture is turned from
        /// the WPF BitmapSource into a System.Drawing.Bitmap by encoding it as BMP into memory and
        /// reading it back, because the store picture path below takes System.Drawing images. Any
        /// exception is written to the trace and not rethrown.
        /// </summary>
        private void contactSplitView_ContactChanged(object sender, ContactViewModelEventHandler e)
        {
            try
            {
                ContactSaveData csd = new ContactSaveData();
                csd.Contact = e.Contact;
                // When ImageDataChanged is false the stored picture is left alone; when it is true
                // and the image is null, the picture was removed.
                csd.ImageDataChanged = e.ImageDataChanged;
                if (e.ImageDataChanged)
                {
                    if (e.Contact.Image == null)
                        csd.ChangedUnscaledImage = null;
                    else
                    {
                        // The new Bitmap reads its pixels from this stream, which holds the BMP
                        // written by the encoder.
                        MemoryStream memStream = new MemoryStream();
                        BitmapEncoder encoder = new BmpBitmapEncoder();
                        encoder.Frames.Add(BitmapFrame.Create(e.Contact.Image));
                        encoder.Save(memStream);
                        csd.ChangedUnscaledImage = new System.Drawing.Bitmap(memStream);
                    }
                }
                DoContactChanged(csd);
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
            }
        }

        /// <summary>
        /// Writes an edited contact back to the store. It copies the scalar fields and the picture,
        /// reconciles phone numbers, folders and categories, and saves the item last. Each store
        /// call is waited on, so the steps run strictly in order on the calling thread. If the
        /// contact's OID is no longer in the store, nothing is written.
        /// </summary>
        private void DoContactChanged(object csdObj)
        {
            ContactSaveData csd = (ContactSaveData)csdObj;
            var itemVM = App.Instance.GetContactById(csd.Contact.OID, true);
            if (itemVM == null)
                return;
            // A hard cast: any item type other than FolderContactItem throws InvalidCastException,
            // which the calling handler traces.
            FolderContactItem item = (FolderContactItem)itemVM;

            // The view uses null for no birthday and the store uses DateTime.MinValue. The reverse
            // mapping in CreateContactViewModel turns any year up to 1800 back into null.
            item.Birthday = csd.Contact.Birthday == null ? DateTime.MinValue : (DateTime)csd.Contact.Birthday;
            item.Firstname = csd.Contact.Firstname;
            item.Lastname = csd.Contact.Lastname;
            item.CompanyName = csd.Contact.CompanyName;
            item.Salutation = csd.Contact.Salutation;
            item.Title = csd.Contact.Title;

            item.BusinessAddressCity = csd.Contact.BusinessAddressCity;
            item.BusinessAddressCountry = csd.Contact.BusinessAddressCountry;
            item.BusinessAddressPostalCode = csd.Contact.BusinessAddressPostalCode;
            item.BusinessAddressPostOfficeBox = csd.Contact.BusinessAddressPostOfficeBox;
            item.BusinessAddressState = csd.Contact.BusinessAddressState;
            item.BusinessAddressStreet = csd.Contact.BusinessAddressStreet;
            item.Department = csd.Contact.Department;
            item.Description = csd.Contact.Descripton;
            item.Email1Address = csd.Contact.Email1Address;
            item.Email2Address = csd.Contact.Email2Address;
            item.Email3Address = csd.Contact.Email3Address;
            // GenderIndex is the enum's numeric value, the same int that CreateContactViewModel
            // writes from (int)Gender.
            item.Gender = (FolderContactItem.Genders)csd.Contact.GenderIndex;

            item.HomeAddressCity = csd.Contact.HomeAddressCity;
            item.HomeAddressCountry = csd.Contact.HomeAddressCountry;
            item.HomeAddressPostalCode = csd.Contact.HomeAddressPostalCode;
            item.HomeAddressPostOfficeBox = csd.Contact.HomeAddressPostOfficeBox;
            item.HomeAddressState = csd.Contact.HomeAddressState;
            item.HomeAddressStreet = csd.Contact.HomeAddressStreet;

            item.JobTitle = csd.Contact.JobTitle;
            item.Language = csd.Contact.Language;

            // The picture changes only when the view flagged an image change. A cleared image
            // removes it; otherwise the converted bitmap is resized to 200 by 300 before it is
            // stored.
            if (csd.ImageDataChanged)
            {
                if (csd.Contact.Image == null)
                    item.Picture = null;
                else
                    item.Picture = PaintUtils.ResizeImage(csd.ChangedUnscaledImage, new System.Drawing.Size(200, 300));
            }

            // handle changes on phone numbers
            HashSet<Guid> oldPhoneNumberOIDs = new HashSet<Guid>();
            // The set collects the OIDs of numbers that survive the edit, and any stored number
            // not in it is deleted afterwards. Example: the store holds A and B, and the view
            // holds A edited plus a new C. A is saved, C is added, and B is deleted.
            foreach (PhoneNumberViewModel pnVM in csd.Contact.PhoneNumbers.ToArray())
            {
                // Matched by OID; a view row with no stored counterpart is treated as a new
                // number.
                PhoneNumber phNum = item.GetPhoneNumbers().Where(pn => pn.OID == pnVM.OID).FirstOrDefault();
                if (phNum == null)
                {
                    // New rows with a blank or whitespace-only number, or with no type, are
                    // skipped and so never stored.
                    if ((pnVM.Number ?? "").Trim() != "" && pnVM.NumberType != null)
                    {
                        phNum = ObjectFactory.CreatePhoneNumber();
                        phNum.ContactId = pnVM.Contact.OID;
                        // The type chosen in the view is mapped back to the store type through
                        // numTypesWpf2BLL.
                        phNum.PhoneNumberType = numTypesWpf2BLL[pnVM.NumberType];
                        phNum.Number = pnVM.Number;
                        // The new store OID is written back to the row, so a later edit of the
                        // same row finds it as existing instead of adding it again.
                        pnVM.OID = phNum.OID;
                        oldPhoneNumberOIDs.Add(phNum.OID);
                        App.Instance.AddPhoneNumber(phNum).Wait();
                    }
                } // update only when data was changed
                else if ((phNum.Number != pnVM.Number) || (phNum.PhoneNumberType != numTypesWpf2BLL[pnVM.NumberType]))
                {
                    phNum.Number = pnVM.Number;
                    phNum.PhoneNumberType = numTypesWpf2BLL[pnVM.NumberType];
                    // Only rows whose number or type differ from the store are saved, so untouched
                    // numbers cause no store write.
                    App.Instance.SaveObject(phNum).Wait();
                    oldPhoneNumberOIDs.Add(pnVM.OID);
                }
                else
                    oldPhoneNumberOIDs.Add(pnVM.OID);
            }

            // delete all number that are not listed in csd.Contact.PhoneNumbers
            foreach (PhoneNumber pn in item.GetPhoneNumbers().ToArray())
                if (!oldPhoneNumberOIDs.Contains(pn.OID))
                    App.Instance.DeletePhoneNumber(pn).Wait();


            // Folders are reconciled the same way: each folder listed in the view is linked if the
            // item lacks it, then every link the view no longer lists is removed. Example: the
            // contact is stored in F1 and F2, and the view lists F2 and F3. F3 is added and F1 is
            // removed.
            HashSet<Guid> existingFolders = new HashSet<Guid>();
            foreach (var folder in csd.Contact.Folders)
            {
                existingFolders.Add(folder.OID);
                var contactFolder = item.GetFolders().Where(f => f.OID == folder.OID).FirstOrDefault();
                if (contactFolder == null)
                {
                    // The folder is fetched from the store by OID and cast to ContactFolder before
                    // linking.
                    contactFolder = (ContactFolder)App.Instance.GetFolderById(folder.OID);
                    App.Instance.AddContactToFolder(item, contactFolder).Wait();
                }
            }
            // Removal runs after the additions, so a folder that is both listed and linked is
            // kept.
            foreach (var contactFolder in item.GetFolders())
            {
                if (!existingFolders.Contains(contactFolder.OID))
                    App.Instance.RemoveContactFromFolder(item, contactFolder).Wait();
            }

            // Categories follow the same add-then-remove pattern as folders, keyed by category
            // OID.
            HashSet<Guid> existingCategories = new HashSet<Guid>();
            foreach (var cat in csd.Contact.Categories)
            {
                existingCategories.Add(cat.OID);
                var contactCat = item.GetCategories().Where(c => c.OID == cat.OID).FirstOrDefault();
                if (contactCat == null)
                {
                    contactCat = (Category)App.Instance.GetCatergoryById(cat.OID);
                    App.Instance.AddCategoryToItem(item, contactCat).Wait();
                }
            }
            foreach (var contactCat in item.GetCategories())
            {
                if (!existingCategories.Contains(contactCat.OID))
                    App.Instance.RemoveCategoryFromItem(item, contactCat).Wait();
            }

            // save
            App.Instance.SaveObject(item).Wait();
        }

        /// <summary>
        /// Runs when the user saves a new contact. It prepares the picture exactly as
        /// contactSplitView_ContactChanged does, then hands over to DoContactCreated. Failures are
        /// traced, not rethrown.
        /// </summary>
        private void contactSplitView_ContactCreated(object sender, ContactViewModelEventHandler e)
        {
            try
            {
                ContactSaveData csd = new ContactSaveData();
                csd.Contact = e.Contact;
                csd.ImageDataChanged = e.ImageDataChanged;
                if (e.ImageDataChanged)
                {
                    if (e.Contact.Image == null)
                        csd.ChangedUnscaledImage = null;
                    else
                    {
                        MemoryStream memStream = new MemoryStream();
                        BitmapEncoder encoder = new BmpBitmapEncoder();
                        encoder.Frames.Add(BitmapFrame.Create(e.Contact.Image));
                        encoder.Save(memStream);
                        csd.ChangedUnscaledImage = new System.Drawing.Bitmap(memStream);
                    }
                }
                DoContactCreated(csd);
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
            }
        }

        /// <summary>
        /// Creates the store item for a new contact, copies the fields and adds it to the store,
        /// then adds its phone numbers, folder links and category links. The contact is added
        /// before the numbers, which carry its OID as ContactId, and before the links that refer to
        /// it.
        /// </summary>
        private void DoContactCreated(object csdObj)
        {
            ContactSaveData csd = (ContactSaveData)csdObj;
            FolderContactItem item = ObjectFactory.CreateFolderContactItem();
            // Links the view model to the new store item, so later edits of this contact can be
            // matched to it (they look it up by OID).
            csd.Contact.folderContactItem = item;
            csd.Contact.OID = item.OID;

            // A null birthday is stored as DateTime.MinValue, the same as in DoContactChanged.
            item.Birthday = csd.Contact.Birthday == null ? DateTime.MinValue : (DateTime)csd.Contact.Birthday;
            item.Firstname = csd.Contact.Firstname;
            item.Lastname = csd.Contact.Lastname;
            item.CompanyName = csd.Contact.CompanyName;
            item.Salutation = csd.Contact.Salutation;
            item.Title = csd.Contact.Title;

            item.BusinessAddressCity = csd.Contact.BusinessAddressCity;
            item.BusinessAddressCountry = csd.Contact.BusinessAddressCountry;
            item.BusinessAddressPostalCode = csd.Contact.BusinessAddressPostalCode;
            item.BusinessAddressPostOfficeBox = csd.Contact.BusinessAddressPostOfficeBox;
            item.BusinessAddressState = csd.Contact.BusinessAddressState;
            item.BusinessAddressStreet = csd.Contact.BusinessAddressStreet;
            item.Department = csd.Contact.Department;
            item.Description = csd.Contact.Descripton;
            item.Email1Address = csd.Contact.Email1Address;
            item.Email2Address = csd.Contact.Email2Address;
            item.Email3Address = csd.Contact.Email3Address;
            item.Gender = (FolderContactItem.Genders)csd.Contact.GenderIndex;

            item.HomeAddressCity = csd.Contact.HomeAddressCity;
            item.HomeAddressCountry = csd.Contact.HomeAddressCountry;
            item.HomeAddressPostalCode = csd.Contact.HomeAddressPostalCode;
            item.HomeAddressPostOfficeBox = csd.Contact.HomeAddressPostOfficeBox;
            item.HomeAddressState = csd.Contact.HomeAddressState;
            item.HomeAddressStreet = csd.Contact.HomeAddressStreet;

            item.JobTitle = csd.Contact.JobTitle;
            item.Language = csd.Contact.Language;


            // A new contact gets a picture only when one was set; otherwise Picture is not
            // assigned at all.
            if (csd.ImageDataChanged && csd.ChangedUnscaledImage != null)
            {
                item.Picture = PaintUtils.ResizeImage(csd.ChangedUnscaledImage, new System.Drawing.Size(200, 300));
            }
            // Waiting here means the contact is in the store before anything that refers to it is
            // added.
            App.Instance.AddContact(item).Wait();

            foreach (PhoneNumberViewModel pnVM in csd.Contact.PhoneNumbers)
            {
                // A row with a blank number or with no type is not stored.
                if ((pnVM.Number ?? "").Trim() == "" || pnVM.NumberType == null)
                    continue;
                PhoneNumber pn = ObjectFactory.CreatePhoneNumber();
                pn.Number = pnVM.Number;
                pn.PhoneNumberType = numTypesWpf2BLL[pnVM.NumberType];
                // Numbers are tied to the contact only through ContactId, the OID of the item
                // added above.
                pn.ContactId = item.OID;
                App.Instance.AddPhoneNumber(pn).Wait();
            }
            // A contact made without a folder goes to the first folder that takes new contacts, as
            // a new contact of the table view does.
            if (csd.Contact.Folders.Count == 0)
                csd.Contact.Folders.AddRange(App.Instance.GetContactFoldersWithCreateRight().Take(1).Select(f => new MultiCheckItemViewModel(f.OID) { Name = f.ResourceDisplayName, IsChecked = true }));
            foreach (var folder in csd.Contact.Folders)
            {
                // Each listed folder is linked without checking for existing links, since the item
                // is new.
                ContactFolder contactFolder = (ContactFolder)App.Instance.GetFolderById(folder.OID);
                App.Instance.AddContactToFolder(item, contactFolder).Wait();
            }
            foreach (var cat in csd.Contact.Categories)
            {
                Category contactCat = (Category)App.Instance.GetCatergoryById(cat.OID);
                App.Instance.AddCategoryToItem(item, contactCat).Wait();
            }
        }

        /// <summary>
        /// Carries one save request from an event handler to its Do method. It holds the view model
        /// and, when the picture changed, its System.Drawing copy, which is converted before the
        /// store work begins.
        /// </summary>
        private class ContactSaveData
        {
            public bool ImageDataChanged;
            /// <summary>
            /// Null either when ImageDataChanged is false or when the picture was removed;
            /// ImageDataChanged tells the two apart.
            /// </summary>
            public System.Drawing.Image ChangedUnscaledImage;
            public ContactViewModel Contact;
        }

        /// <summary>
        /// A Skin change recolours the view and a LanguageIndex change relabels it. Errors are
        /// traced rather than thrown to the caller.
        /// </summary>
        private void userLocalConfig_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                if (e.PropertyName == "Skin")
                    ApplyColors();
                else if (e.PropertyName == "LanguageIndex")
                    ApplyTranslation();
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
            }
        }

        /// <summary>
        /// Routes each store change to the handler for its store type. Contact changes update the
        /// existing rows and then rerun UpdateItemVisibility; that pass is how added contacts reach
        /// the list, since HandleContactChanges handles only edits and deletions. Contact-to-folder
        /// changes alter which contacts belong to the open folders, so they need only the
        /// visibility pass. Other store types are ignored, and any exception is traced.
        /// </summary>
        private void Instance_StoreChangedAndIncluded(object sender, ObjectStoreChangedEventArgs e)
        {
            try
            {
                if (e.Changes.StoreType == ObjectStoreChanges.ObjectStoreTypes.Folder)
                    HandleFolderChanges(e);
                else if (e.Changes.StoreType == ObjectStoreChanges.ObjectStoreTypes.Category)
                    HandleCategoryChanges(e);
                else if (e.Changes.StoreType == ObjectStoreChanges.ObjectStoreTypes.Contact)
                {
                    HandleContactChanges(e);
                    UpdateItemVisibility();
                }
                else if (e.Changes.StoreType == ObjectStoreChanges.ObjectStoreTypes.Contact2Folder)
                    UpdateItemVisibility();
                else if (e.Changes.StoreType == ObjectStoreChanges.ObjectStoreTypes.PhoneNumber)
                    HandlePhoneNumberChanges(e);
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
            }
        }

        /// <summary>
        /// Brings the view's contact list in line with the contacts of the open contact folders
        /// that pass the filter. It compares the contacts now shown (divider rows excluded) with
        /// the freshly filtered store list. Only the difference is added or removed, each batch
        /// between BeginUpdate and EndUpdate.
        /// </summary>
        protected override void UpdateItemVisibility()
        {
            // Each shown row is looked up in the store by OID, and a row whose contact is gone can
            // yield null, which the removal loop checks for.
            IEnumerable<FolderContactItem> oldList = contactSplitView.ViewModel.ContactVMs.Where(vm => !vm.IsDividerChar).Select(vm => App.Instance.GetContactById(vm.OID, false));
            IEnumerable<FolderContactItem> newList = App.Instance.GetContacts(userLocalConfig.GetOpenFolderIds(typeof(ContactFolder).Name));

            // make a list of contactfolderitems from the filtered list
            List<FolderContactItem> filteredList = new List<FolderContactItem>(newList);
            // With an empty filter, every contact of the open folders is kept.
            if (!string.IsNullOrEmpty(contactSplitView.ViewModel.FilterString))
            {
                // The filter is lowercased, the wildcards * and % become spaces, and the result is
                // trimmed, so "Ab*" becomes "ab". The match itself is decided per contact by
                // IsFilteredOut.
                string filterString = contactSplitView.ViewModel.FilterString.ToLower().Replace("*", " ").Replace("%", " ").Trim();
                // The loop reads newList while removing from the copy, so the removals do not
                // disturb the enumeration.
                foreach (FolderContactItem folderContactItem in newList)
                {

                    if (IsFilteredOut(folderContactItem, filterString))
                        filteredList.Remove(folderContactItem);
                }
            }
            // ListComparer yields the items to add and the items to remove; either may be null,
            // which the checks below allow.
            ListComparer<FolderContactItem> comparer = new ListComparer<FolderContactItem>(oldList, filteredList);
            if (comparer.NewItems != null)
            {
                try
                {
                    contactSplitView.ViewModel.BeginUpdate();
                    foreach (FolderContactItem iteem in comparer.NewItems)
                    {
                        ContactViewModel itemViewModel = CreateContactViewModel(iteem);
                        contactSplitView.ViewModel.AddContactViewModel(itemViewModel);
                    }
                }
                finally
                {
                    // EndUpdate sits in finally, so the view model leaves update mode even if
                    // building a row throws.
                    contactSplitView.ViewModel.EndUpdate();
                }
            }
            if (comparer.DeletedItems != null)
            {
                try
                {
                    contactSplitView.ViewModel.BeginUpdate();
                    foreach (FolderContactItem iteem in comparer.DeletedItems)
                    {
                        if (iteem != null)
                        {
                            // Rows are found by OID rather than by object identity, since the view
                            // holds view models, not store items.
                            ContactViewModel itemViewModel = FindContactViewModel(iteem.OID);
                            if (itemViewModel != null)
                                contactSplitView.ViewModel.RemoveContactViewModel(itemViewModel);
                        }
                    }
                }
                finally
                {
                    contactSplitView.ViewModel.EndUpdate();
                }
            }
        }

        /// <summary>
        /// Mirrors folder additions, edits and deletions into the view's folder list. A folder is
        /// checkable only when its OID string is in all three sets taken from entries 1, 2 and 3 of
        /// the folder access matrix. For example, a folder in the first two sets but not the third
        /// is shown but not checkable.
        /// </summary>
        private void HandleFolderChanges(ObjectStoreChangedEventArgs e)
        {
            var folderAccesMatrix = App.Instance.GetFolderAccessMatrix();
            var createEnabledFolders = new HashSet<string>(folderAccesMatrix[1]);
            var writeEnabledFolders = new HashSet<string>(folderAccesMatrix[2]);
            var deleteeEnabledFolders = new HashSet<string>(folderAccesMatrix[3]);

            if (e.Changes.HasAddedItems)
            {
                foreach (ContactFolder pimFolder in e.Changes.AddedObjects)
                {
                    if (pimFolder != null)
                        AddFolder(createEnabledFolders, writeEnabledFolders, deleteeEnabledFolders, pimFolder);
                }
            }
            if (e.Changes.HasChangedItems)
            {
                foreach (Folder folder in e.Changes.ChangeObjectsAsList<ContactFolder>())
                {
                    if (folder is ContactFolder)
                    {
                        MultiCheckItemViewModel existing = FindMultiCheckItemViewModel(this.contactSplitView.ViewModel.FoldersCollection, folder.OID);
                        if (existing != null)
                        {
                            // Name, sort name, colour and checkability are refreshed in place, so
                            // the entry keeps its position and its check state.
                            existing.Name = folder.ResourceDisplayName;
                            existing.SortName = folder.SortName;
                            string oidStr = existing.OID.ToString();
                            // The System.Drawing colour is copied channel by channel into a WPF
                            // brush.
                            existing.Color = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(folder.Color.A, folder.Color.R, folder.Color.G, folder.Color.B));
                            existing.Checkable = (createEnabledFolders.Contains(oidStr) && writeEnabledFolders.Contains(oidStr) && deleteeEnabledFolders.Contains(oidStr));
                        }
                    }
                }
            }

            if (e.Changes.HasDeletedItems)
            {
                // A removed folder's entry is dropped only if the view lists it; otherwise nothing
                // happens.
                foreach (ContactFolder folder in e.Changes.RemovedObjects)
                {
                    if (folder != null)
                    {
                        MultiCheckItemViewModel existing = FindMultiCheckItemViewModel(this.contactSplitView.ViewModel.FoldersCollection, folder.OID);
                        if (existing != null)
                            this.contactSplitView.ViewModel.FoldersCollection.Remove(existing);
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors category additions, edits and deletions into the view's category list, matching
        /// entries by category OID.
        /// </summary>
        private void HandleCategoryChanges(ObjectStoreChangedEventArgs e)
        {
            if (e.Changes.HasAddedItems)
            {
                foreach (object o in e.Changes.AddedObjects)
                {
                    // Added objects are cast to Category, so any other type would throw and be
                    // traced by the dispatcher.
                    MultiCheckItemViewModel newVM = ContactViewModel.CreateCategoryViewModel((Category)o);
                    this.contactSplitView.ViewModel.CategoriesCollection.Add(newVM);
                }
            }
            if (e.Changes.HasChangedItems)
            {
                foreach (Category cat in e.Changes.ChangeObjectsAsList<Category>())
                {
                    MultiCheckItemViewModel existing = FindMultiCheckItemViewModel(this.contactSplitView.ViewModel.CategoriesCollection, cat.OID);
                    // Edits are applied to the existing entry through UpdateCategoryViewModel.
                    UpdateCategoryViewModel(cat, existing);
                }
            }
            if (e.Changes.HasDeletedItems)
            {
                foreach (Category cat in e.Changes.RemovedObjects)
                {
                    MultiCheckItemViewModel existing = FindMultiCheckItemViewModel(this.contactSplitView.ViewModel.CategoriesCollection, cat.OID);
                    if (existing != null)
                        this.contactSplitView.ViewModel.CategoriesCollection.Remove(existing);
                }
            }
        }

        /// <summary>
        /// Mirrors phone-number changes into the number lists of the contacts shown in the view;
        /// numbers of contacts not shown are skipped. Each of the three batches runs between
        /// BeginUpdate and EndUpdate.
        /// </summary>
        private void HandlePhoneNumberChanges(ObjectStoreChangedEventArgs e)
        {
            if (e.Changes.HasAddedItems)
            {
                this.contactSplitView.ViewModel.BeginUpdate();
                foreach (PhoneNumber number in e.Changes.AddedObjects)
                {
                    ContactViewModel contactVM = FindContactViewModel(number.ContactId);
                    if (contactVM != null)
                    {
                        PhoneNumberViewModel phoneNumberVM = FindPhoneNumberViewModel(contactVM.PhoneNumbers, number.OID);
                        if (phoneNumberVM == null)    // can already exist in the case of phone number that connects exchange addresses with folder contact items
                            contactVM.AddPhoneNumber(number);
                    }
                }
                contactSplitView.ViewModel.EndUpdate();
            }
            if (e.Changes.HasChangedItems)
            {
                this.contactSplitView.ViewModel.BeginUpdate();
                foreach (ComparedObjects comparedObjects in e.Changes.ChangedObjects)
                {
                    // For changed items, the current store object is taken from each
                    // ComparedObjects pair.
                    PhoneNumber number = (PhoneNumber)comparedObjects.StoreObject;
                    ContactViewModel contactVM = FindContactViewModel(number.ContactId);
                    if (contactVM != null)
                    {
                        PhoneNumberViewModel numVM = FindPhoneNumberViewModel(contactVM.PhoneNumbers, number.OID);
                        if (numVM != null)
                        {
                            numVM.Number = number.Number;
                            // The WPF type is picked by position: a type with OID 1 maps to
                            // NumberTypes[0], the same rule GetNumberMappings uses.
                            numVM.NumberType = WpfContactSplitView.ContactSplitViewModel.NumberTypes[number.PhoneNumberType.OID - 1];
                        }
                    }
                }
                contactSplitView.ViewModel.EndUpdate();
            }
            if (e.Changes.HasDeletedItems)
            {
                this.contactSplitView.ViewModel.BeginUpdate();
                foreach (PhoneNumber number in e.Changes.RemovedObjects)
                {
                    ContactViewModel contactVM = FindContactViewModel(number.ContactId);
                    if (contactVM != null)
                        contactVM.RemovePhoneNumber(number);
                }
                contactSplitView.ViewModel.EndUpdate();
            }
        }

        /// <summary>
        /// Refreshes the rows of contacts that were edited or deleted in the store. Added contacts
        /// are not handled here; the visibility pass that follows in
        /// Instance_StoreChangedAndIncluded adds them.
        /// </summary>
        private void HandleContactChanges(ObjectStoreChangedEventArgs e)
        {
            if (e.Changes.HasChangedItems)
            {
                foreach (FolderContactItem pimContact in e.Changes.ChangeObjectsAsList<FolderContactItem>())
                {
                    // Only rows currently in the view are updated; a contact not shown gets a
                    // fresh view model when it is later added.
                    ContactViewModel existing = FindContactViewModel(pimContact.OID);
                    if (existing != null)
                    {
                        // Years up to 1800, including the DateTime.MinValue stored for no
                        // birthday, show as no birthday.
                        existing.Birthday = pimContact.Birthday.Year > 1800 ? (DateTime?)pimContact.Birthday : null;
                        existing.Firstname = pimContact.Firstname;
                        existing.Lastname = pimContact.Lastname;
                        existing.CompanyName = pimContact.CompanyName;
                        existing.Salutation = pimContact.Salutation;
                        existing.Title = pimContact.Title;
                        existing.BusinessAddressCity = pimContact.BusinessAddressCity;
                        existing.BusinessAddressCountry = pimContact.BusinessAddressCountry;
                        existing.BusinessAddressPostalCode = pimContact.BusinessAddressPostalCode;
                        existing.BusinessAddressPostOfficeBox = pimContact.BusinessAddressPostOfficeBox;
                        existing.BusinessAddressState = pimContact.BusinessAddressState;
                        existing.BusinessAddressStreet = pimContact.BusinessAddressStreet;
                        existing.Department = pimContact.Department;
                        existing.Descripton = pimContact.Description;
                        existing.Email1Address = pimContact.Email1Address;
                        existing.Email2Address = pimContact.Email2Address;
                        existing.Email3Address = pimContact.Email3Address;
                        existing.GenderIndex = (int)pimContact.Gender;
                        existing.HomeAddressCity = pimContact.HomeAddressCity;
                        existing.HomeAddressCountry = pimContact.HomeAddressCountry;
                        existing.HomeAddressPostalCode = pimContact.HomeAddressPostalCode;
                        existing.HomeAddressPostOfficeBox = pimContact.HomeAddressPostOfficeBox;
                        existing.HomeAddressState = pimContact.HomeAddressState;
                        existing.HomeAddressStreet = pimContact.HomeAddressStreet;
                        existing.JobTitle = pimContact.JobTitle;
                        existing.Language = pimContact.Language;
                        // The picture is reloaded from the store item on every change of the
                        // contact.
                        existing.Image = ContactViewModel.LoadBitmapSource(pimContact);
                    }
                }
            }
            if (e.Changes.HasDeletedItems)
            {
                contactSplitView.ViewModel.BeginUpdate();
                foreach (FolderContactItem pimContact in e.Changes.RemovedObjects)
                {
                    ContactViewModel itemViewModel = FindContactViewModel(pimContact.OID);
                    if (itemViewModel != null)
                        contactSplitView.ViewModel.RemoveContactViewModel(itemViewModel);
                }
                contactSplitView.ViewModel.EndUpdate();
            }
        }

        /// <summary>
        /// Fills a SkinColors for the current skin name and hands it to the view. Several skins
        /// derive their shades from one base colour by scaling its channels with fixed factors,
        /// while others use fixed hex values. A skin name that is not listed leaves SkinColors as
        /// constructed.
        /// </summary>
        private void ApplyColors()
        {
            SkinColors skinColors = new SkinColors();
            // Skin names are matched exactly, with case, as C# string switches compare ordinally.
            switch (userLocalConfig.Skin)
            {
                case "Seven":
                case "Office 2007 Blue":
                case "Blue":
                case "Xmas 2008 Blue":
                case "Summer 2008":
                    // This group of skins uses fixed colours only, so no base colour is derived.
                    skinColors.BookGradientColor_0 = (Color)ColorConverter.ConvertFromString("#FFF7FBFF");
                    skinColors.BookGradientColor_1 = (Color)ColorConverter.ConvertFromString("#FFBAC4CE");
                    skinColors.BookGradientColor_2 = (Color)ColorConverter.ConvertFromString("#FFDCE8F5");
                    skinColors.BookGradientColor_3 = (Color)ColorConverter.ConvertFromString("#FFD1DBE5");

                    skinColors.SimpleBorderColor = (Color)ColorConverter.ConvertFromString("#7FBDC3CC");
                    skinColors.CharBoxBorderColor = (Color)ColorConverter.ConvertFromString("#FFBDC3CC");
                    skinColors.CharBoxVerlaufColor_0 = (Color)ColorConverter.ConvertFromString("#E0EAF6");
                    skinColors.CharBoxVerlaufColor_1 = (Color)ColorConverter.ConvertFromString("#F2F7FD");
                    skinColors.NormalTextColor = (Color)ColorConverter.ConvertFromString("#272727");
                    break;

                case "Office 2007 Green":
                    tmpColor = (Color)ColorConverter.ConvertFromString("#ABBCB0");
                    // Example with factor 1.282144437 on #ABBCB0 (171, 188, 176): 219.2, 241.0 and
                    // 225.7 are truncated to 219, 241 and 225, and alpha stays 255.
                    skinColors.BookGradientColor_0 = GetFactorizedColor(tmpColor, 1.0, 1.282144437);
                    skinColors.BookGradientColor_1 = tmpColor;
                    skinColors.BookGradientColor_2 = GetFactorizedColor(tmpColor, 1.0, 1.185263186);
                    skinColors.BookGradientColor_3 = GetFactorizedColor(tmpColor, 1.0, 1.117551113);

                    skinColors.CharBoxBorderColor = GetFactorizedColor(tmpColor, 1.0, 1.000439418);
                    skinColors.CharBoxVerlaufColor_0 = GetFactorizedColor(tmpColor, 1.0, 1.197451128);
                    skinColors.CharBoxVerlaufColor_1 = GetFactorizedColor(tmpColor, 1.0, 1.263144897);
                    // The simple border is the char-box border at half opacity: alpha 255 times
                    // 0.5 is 127.5, truncated to 127, with RGB unchanged.
                    skinColors.SimpleBorderColor = GetFactorizedColor(skinColors.CharBoxBorderColor, 0.5, 1.0);

                    skinColors.NormalTextColor = (Color)ColorConverter.ConvertFromString("#272727");
                    break;
                case "Office 2007 Black":
                case "Dark Side":
                    tmpColor = (Color)ColorConverter.ConvertFromString("#909090");
                    skinColors.BookGradientColor_0 = GetFactorizedColor(tmpColor, 1.0, 1.282144437);
                    skinColors.BookGradientColor_1 = tmpColor;
                    skinColors.BookGradientColor_2 = GetFactorizedColor(tmpColor, 1.0, 1.185263186);
                    skinColors.BookGradientColor_3 = GetFactorizedColor(tmpColor, 1.0, 1.117551113);

                    skinColors.CharBoxBorderColor = GetFactorizedColor(tmpColor, 1.0, 1.000439418);
                    skinColors.CharBoxVerlaufColor_0 = GetFactorizedColor(tmpColor, 1.0, 1.197451128);
                    skinColors.CharBoxVerlaufColor_1 = GetFactorizedColor(tmpColor, 1.0, 1.263144897);
                    skinColors.SimpleBorderColor = GetFactorizedColor(skinColors.CharBoxBorderColor, 0.5, 1.0);
                    skinColors.NormalTextColor = (Color)ColorConverter.ConvertFromString("#272727");
                    break;
                case "Darkroom":
                    tmpColor = (Color)ColorConverter.ConvertFromString("#202020");
                    // A factor of 1.0 returns the base colour unchanged, so all four gradient
                    // colours here are equal.
                    skinColors.BookGradientColor_0 = GetFactorizedColor(tmpColor, 1.0, 1.0);
                    skinColors.BookGradientColor_1 = tmpColor;
                    skinColors.BookGradientColor_2 = GetFactorizedColor(tmpColor, 1.0, 1.0);
                    skinColors.BookGradientColor_3 = GetFactorizedColor(tmpColor, 1.0, 1.0);

                    skinColors.CharBoxBorderColor = GetFactorizedColor(tmpColor, 1.0, 1.000439418);
                    skinColors.CharBoxVerlaufColor_0 = GetFactorizedColor(tmpColor, 1.0, 1.197451128);
                    // Example: 0x20 (32) times 1.263144897 is 40.4, so this colour is #282828.
                    skinColors.CharBoxVerlaufColor_1 = GetFactorizedColor(tmpColor, 1.0, 1.263144897);
                    skinColors.SimpleBorderColor = GetFactorizedColor(skinColors.CharBoxBorderColor, 0.5, 1.0);
                    skinColors.NormalTextColor = (Color)ColorConverter.ConvertFromString("#B4B4B4");
                    break;
                case "Sharp":
                case "Sharp Plus":
                    tmpColor = (Color)ColorConverter.ConvertFromString("#F8F8FF");
                    skinColors.BookGradientColor_0 = GetFactorizedColor(tmpColor, 1.0, 1.0);
                    skinColors.BookGradientColor_1 = tmpColor;
                    skinColors.BookGradientColor_2 = GetFactorizedColor(tmpColor, 1.0, 1.0);
                    skinColors.BookGradientColor_3 = GetFactorizedColor(tmpColor, 1.0, 1.0);

                    skinColors.CharBoxBorderColor = (Color)ColorConverter.ConvertFromString("#CBCDD9");
                    skinColors.CharBoxVerlaufColor_0 = (Color)ColorConverter.ConvertFromString("#D5DDF0");
                    skinColors.CharBoxVerlaufColor_1 = (Color)ColorConverter.ConvertFromString("#D5DDF0");
                    skinColors.SimpleBorderColor = (Color)ColorConverter.ConvertFromString("#CBCDD9");
                    skinColors.NormalTextColor = (Color)ColorConverter.ConvertFromString("#272727");
                    break;
                case "Foggy":
                    tmpColor = (Color)ColorConverter.ConvertFromString("#D2D5DD");
                    skinColors.BookGradientColor_0 = GetFactorizedColor(tmpColor, 1.0, 1.282144437);
                    skinColors.BookGradientColor_1 = tmpColor;
                    skinColors.BookGradientColor_2 = GetFactorizedColor(tmpColor, 1.0, 1.185263186);
                    skinColors.BookGradientColor_3 = GetFactorizedColor(tmpColor, 1.0, 1.117551113);

                    skinColors.CharBoxBorderColor = GetFactorizedColor(tmpColor, 1.0, 1.000439418);
                    skinColors.CharBoxVerlaufColor_0 = GetFactorizedColor(tmpColor, 1.0, 1.197451128);
                    skinColors.CharBoxVerlaufColor_1 = GetFactorizedColor(tmpColor, 1.0, 1.263144897);
                    skinColors.SimpleBorderColor = GetFactorizedColor(skinColors.CharBoxBorderColor, 0.5, 1.0);

                    skinColors.NormalTextColor = (Color)ColorConverter.ConvertFromString("#272727");
                    break;
                case "Caramel":
                case "Coffee":
                    tmpColor = (Color)ColorConverter.ConvertFromString("#F0EBE1");
                    skinColors.BookGradientColor_0 = GetFactorizedColor(tmpColor, 1.0, 1.282144437);
                    skinColors.BookGradientColor_1 = tmpColor;
                    skinColors.BookGradientColor_2 = GetFactorizedColor(tmpColor, 1.0, 1.185263186);
                    skinColors.BookGradientColor_3 = GetFactorizedColor(tmpColor, 1.0, 1.117551113);

                    skinColors.CharBoxBorderColor = GetFactorizedColor(tmpColor, 1.0, 1.000439418);
                    skinColors.CharBoxVerlaufColor_0 = (Color)ColorConverter.ConvertFromString("#E9E3D2");
                    skinColors.CharBoxVerlaufColor_1 = (Color)ColorConverter.ConvertFromString("#E9E1D1");
                    skinColors.SimpleBorderColor = GetFactorizedColor(skinColors.CharBoxBorderColor, 0.5, 1.0);

                    skinColors.NormalTextColor = (Color)ColorConverter.ConvertFromString("#272727");
                    break;
                case "Money Twins":
                    tmpColor = (Color)ColorConverter.ConvertFromString("#BDD5F2");
                    // This skin mixes fixed gradient values with one char-box border derived from
                    // the base colour.
                    skinColors.BookGradientColor_0 = (Color)ColorConverter.ConvertFromString("#D3E5F7");
                    skinColors.BookGradientColor_1 = tmpColor;
                    skinColors.BookGradientColor_2 = (Color)ColorConverter.ConvertFromString("#CFE3F7");
                    skinColors.BookGradientColor_3 = (Color)ColorConverter.ConvertFromString("#CDE2F7");

                    skinColors.CharBoxBorderColor = GetFactorizedColor(tmpColor, 1.0, 1.000439418);
                    skinColors.CharBoxVerlaufColor_0 = (Color)ColorConverter.ConvertFromString("#D3E5F7");
                    skinColors.CharBoxVerlaufColor_1 = (Color)ColorConverter.ConvertFromString("#CDE2F7");
                    skinColors.SimpleBorderColor = GetFactorizedColor(skinColors.CharBoxBorderColor, 0.5, 1.0);

                    skinColors.NormalTextColor = (Color)ColorConverter.ConvertFromString("#10257F");
                    break;
                case "Valentine":
                    tmpColor = (Color)ColorConverter.ConvertFromString("#E7D3DF");
                    skinColors.BookGradientColor_0 = GetFactorizedColor(tmpColor, 1.0, 1.282144437);
                    skinColors.BookGradientColor_1 = tmpColor;
                    skinColors.BookGradientColor_2 = GetFactorizedColor(tmpColor, 1.0, 1.185263186);
                    skinColors.BookGradientColor_3 = GetFactorizedColor(tmpColor, 1.0, 1.117551113);

                    skinColors.CharBoxBorderColor = GetFactorizedColor(tmpColor, 1.0, 1.000439418);
                    skinColors.CharBoxVerlaufColor_0 = GetFactorizedColor(tmpColor, 1.0, 1.197451128);
                    skinColors.CharBoxVerlaufColor_1 = GetFactorizedColor(tmpColor, 1.0, 1.263144897);
                    skinColors.SimpleBorderColor = GetFactorizedColor(skinColors.CharBoxBorderColor, 0.5, 1.0);

                    skinColors.NormalTextColor = (Color)ColorConverter.ConvertFromString("#272727");
                    break;
                case "Springtime":
                    tmpColor = (Color)ColorConverter.ConvertFromString("#CCE6BB");
                    skinColors.BookGradientColor_0 = GetFactorizedColor(tmpColor, 1.0, 1.282144437);
                    skinColors.BookGradientColor_1 = tmpColor;
                    skinColors.BookGradientColor_2 = GetFactorizedColor(tmpColor, 1.0, 1.185263186);
                    skinColors.BookGradientColor_3 = GetFactorizedColor(tmpColor, 1.0, 1.117551113);

                    skinColors.CharBoxBorderColor = GetFactorizedColor(tmpColor, 1.0, 1.000439418);
                    skinColors.CharBoxVerlaufColor_0 = GetFactorizedColor(tmpColor, 1.0, 1.197451128);
                    skinColors.CharBoxVerlaufColor_1 = GetFactorizedColor(tmpColor, 1.0, 1.263144897);
                    skinColors.SimpleBorderColor = GetFactorizedColor(skinColors.CharBoxBorderColor, 0.5, 1.0);

                    skinColors.NormalTextColor = (Color)ColorConverter.ConvertFromString("#272727");
                    break;
            }
            // Reached for every skin name, listed or not.
            this.contactSplitView.ApplyColors(skinColors);
        }

        /// <summary>
        /// Scales alpha by pA and each colour channel by p, capping at 255; the byte cast truncates
        /// fractions. Factors below 1 darken or fade, and factors above 1 lighten until a channel
        /// reaches 255. Example: a channel of 240 times 1.282144437 gives 307.7, which is capped at
        /// 255.
        /// </summary>
        private Color GetFactorizedColor(Color c1, double pA, double p)
        {
            byte a = (byte)Math.Min(255.0, c1.A * pA);
            byte red = (byte)Math.Min(255.0, c1.R * p);
            byte green = (byte)Math.Min(255.0, c1.G * p);
            byte blue = (byte)Math.Min(255.0, c1.B * p);
            return Color.FromArgb(a, red, green, blue);
        }

        /// <summary>
        /// Loads the folders, the categories and the contacts of the open folders into the view
        /// once. The base LoadData runs on every call, but the viewInitialdataLoaded flag lets the
        /// rest run only the first time, so later changes must arrive through the store change
        /// event. InitializeView must already have created the view.
        /// </summary>
        public override void LoadData(bool initialLoadingFinished)
        {
            base.LoadData(initialLoadingFinished);
            if (this.viewInitialdataLoaded)
                return;
            this.viewInitialdataLoaded = true;

            var folderAccesMatrix = App.Instance.GetFolderAccessMatrix();
            var createEnabledFolders = new HashSet<string>(folderAccesMatrix[1]);
            var writeEnabledFolders = new HashSet<string>(folderAccesMatrix[2]);
            var deleteeEnabledFolders = new HashSet<string>(folderAccesMatrix[3]);


            // Only folders the user can read are listed; whether each one is checkable then
            // depends on the three right sets.
            foreach (ContactFolder pimFolder in App.Instance.GetFoldersWithTypeAndRight(typeof(ContactFolder), App.AccessRightTypes.Read))
            {
                AddFolder(createEnabledFolders, writeEnabledFolders, deleteeEnabledFolders, pimFolder);
            }

            foreach (Category pimCat in App.Instance.GetCategories(true))
            {
                MultiCheckItemViewModel catVM = ContactViewModel.CreateCategoryViewModel(pimCat);
                this.contactSplitView.ViewModel.CategoriesCollection.Add(catVM);
            }

            // Contacts come from the folders currently open in the user's config, the same source
            // UpdateItemVisibility uses.
            IEnumerable<FolderContactItem> contacts = App.Instance.GetContacts(userLocalConfig.GetOpenFolderIds(typeof(ContactFolder).Name));
            List<ContactViewModel> itemViewModels = new List<ContactViewModel>();
            foreach (FolderContactItem pimContact in contacts)
            {
                ContactViewModel itemViewModel = CreateContactViewModel(pimContact);
                itemViewModels.Add(itemViewModel);
            }
            // Rows are collected first and passed in a single call rather than added one at a
            // time.
            contactSplitView.ViewModel.LoadData(itemViewModels);
        }

        /// <summary>
        /// Builds a view model for a store contact and keeps its OID, so later store events and
        /// saves can match the two. The inverse copy of these fields is done in DoContactChanged
        /// and DoContactCreated.
        /// </summary>
        private ContactViewModel CreateContactViewModel(FolderContactItem pimContact)
        {
            ContactViewModel itemViewModel = new ContactViewModel(pimContact) { OID = pimContact.OID };
            // A year up to 1800 stands for no birthday; DateTime.MinValue (year 1) becomes null.
            itemViewModel.Birthday = pimContact.Birthday.Year > 1800 ? (DateTime?)pimContact.Birthday : null;
            itemViewModel.Firstname = pimContact.Firstname;
            itemViewModel.Lastname = pimContact.Lastname;
            itemViewModel.CompanyName = pimContact.CompanyName;
            itemViewModel.Salutation = pimContact.Salutation;
            itemViewModel.Title = pimContact.Title;
            itemViewModel.BusinessAddressCity = pimContact.BusinessAddressCity;
            itemViewModel.BusinessAddressCountry = pimContact.BusinessAddressCountry;
            itemViewModel.BusinessAddressPostalCode = pimContact.BusinessAddressPostalCode;
            itemViewModel.BusinessAddressPostOfficeBox = pimContact.BusinessAddressPostOfficeBox;
            itemViewModel.BusinessAddressState = pimContact.BusinessAddressState;
            itemViewModel.BusinessAddressStreet = pimContact.BusinessAddressStreet;
            itemViewModel.Department = pimContact.Department;
            itemViewModel.Descripton = pimContact.Description;
            itemViewModel.Email1Address = pimContact.Email1Address;
            itemViewModel.Email2Address = pimContact.Email2Address;
            itemViewModel.Email3Address = pimContact.Email3Address;
            itemViewModel.GenderIndex = (int)pimContact.Gender;
            itemViewModel.HomeAddressCity = pimContact.HomeAddressCity;
            itemViewModel.HomeAddressCountry = pimContact.HomeAddressCountry;
            itemViewModel.HomeAddressPostalCode = pimContact.HomeAddressPostalCode;
            itemViewModel.HomeAddressPostOfficeBox = pimContact.HomeAddressPostOfficeBox;
            itemViewModel.HomeAddressState = pimContact.HomeAddressState;
            itemViewModel.HomeAddressStreet = pimContact.HomeAddressStreet;
            itemViewModel.JobTitle = pimContact.JobTitle;
            itemViewModel.Language = pimContact.Language;
            return itemViewModel;
        }

        /// <summary>
        /// Adds one folder entry to the view's folder list. The entry is checkable only when the
        /// folder's OID string is in all three right sets.
        /// </summary>
        private void AddFolder(HashSet<string> createEnabledFolders, HashSet<string> writeEnabledFolders, HashSet<string> deleteeEnabledFolders, ContactFolder pimFolder)
        {
            MultiCheckItemViewModel folderViewModel = new MultiCheckItemViewModel(pimFolder.OID);
            folderViewModel.Name = pimFolder.ResourceDisplayName;
            folderViewModel.SortName = pimFolder.SortName;
            string oid = folderViewModel.OID.ToString();
            folderViewModel.Checkable = (createEnabledFolders.Contains(oid) && writeEnabledFolders.Contains(oid) && deleteeEnabledFolders.Contains(oid));
            folderViewModel.Color = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(pimFolder.Color.A, pimFolder.Color.R, pimFolder.Color.G, pimFolder.Color.B));
            this.contactSplitView.ViewModel.FoldersCollection.Add(folderViewModel);
        }

        /// <summary>
        /// Refreshes a category entry from the store. A category with a picture shows that picture
        /// on a fully transparent brush (alpha 0); without one, the image is cleared and the
        /// category's own colour is used. SortName follows the name.
        /// </summary>
        private void UpdateCategoryViewModel(Category pimCat, MultiCheckItemViewModel existing)
        {
            existing.Name = pimCat.Name;
            existing.SortName = pimCat.Name;
            if (pimCat.Picture != null)
            {
                // The System.Drawing bitmap is turned into a WPF BitmapSource through a GDI bitmap
                // handle, at its full size.
                System.Windows.Media.Imaging.BitmapSource source = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(((System.Drawing.Bitmap)pimCat.Picture).GetHbitmap(), IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                existing.Image = source;
                existing.Color = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(0, 0, 0, 0));
            }
            else
            {
                existing.Image = null;
                existing.Color = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(pimCat.Color.A, pimCat.Color.R, pimCat.Color.G, pimCat.Color.B));
            }
        }

        /// <summary>
        /// Linear search by OID that returns the first match, or null; it serves both the folder
        /// list and the category list.
        /// </summary>
        private MultiCheckItemViewModel FindMultiCheckItemViewModel(IList<MultiCheckItemViewModel> iList, Guid oid)
        {
            foreach (MultiCheckItemViewModel iVM in iList)
                if (iVM.OID == oid)
                    return iVM;
            return null;
        }

        /// <summary>
        /// Linear search of a contact's numbers by OID; null when absent.
        /// </summary>
        private PhoneNumberViewModel FindPhoneNumberViewModel(BindingList<PhoneNumberViewModel> numbers, Guid oid)
        {
            foreach (PhoneNumberViewModel pheNum in numbers)
                if (pheNum.OID == oid)
                    return pheNum;
            return null;
        }

        /// <summary>
        /// Linear search over every row of the view, divider rows included; null when no row has
        /// the OID.
        /// </summary>
        private ContactViewModel FindContactViewModel(Guid oid)
        {
            foreach (ContactViewModel vm in this.contactSplitView.ViewModel.ContactVMs)
                if (vm.OID == oid)
                    return vm;
            return null;
        }

        /// <summary>
        /// Builds both phone-type maps from the store's types. The WPF type is taken by position,
        /// so OID n maps to NumberTypes[n - 1] and OID 1 is index 0. Dictionary.Add throws on a
        /// duplicate key, so two store types landing on one WPF entry would stop the build.
        /// </summary>
        private void GetNumberMappings()
        {
            numTypesBLL2Wpf = new Dictionary<PhoneNumberType, WpfContactSplitView.PhoneNumberType>();
            numTypesWpf2BLL = new Dictionary<WpfContactSplitView.PhoneNumberType, PhoneNumberType>();
            foreach (PhoneNumberType nt in App.Instance.GetPhoneNumberTypes())
            {
                var tmpWpfType = WpfContactSplitView.ContactSplitViewModel.NumberTypes[nt.OID - 1];
                numTypesBLL2Wpf.Add(nt, tmpWpfType);
                numTypesWpf2BLL.Add(tmpWpfType, nt);
            }

        }

        /// <summary>
        /// Forwards the view's ContactDirty flag; like the other forwarding members below, it needs
        /// InitializeView to have run.
        /// </summary>
        internal bool ContactDirty
        {
            get { return contactSplitView.ContactDirty; }
        }

        internal bool IsInEditMode
        {
            get { return contactSplitView.IsInEditMode; }
        }

        /// <summary>
        /// Forwards to the view, which starts a new contact in its editor.
        /// </summary>
        internal void CreateNewContact()
        {
            contactSplitView.CreateNewContact();
        }

        internal bool ValidateBeforeSave()
        {
            return contactSplitView.ValidateBeforeSave();
        }

        internal void SaveChanges()
        {
            contactSplitView.SaveChanges();
        }

        internal void SetInReadOnlyMode()
        {
            contactSplitView.SetInReadOnlyMode();
        }

        internal void SetInEditMode()
        {
            contactSplitView.SetInEditMode();
        }

        /// <summary>
        /// Calls the same view method as SetInReadOnlyMode; no store call is made here.
        /// </summary>
        internal void CancelChanges()
        {
            contactSplitView.SetInReadOnlyMode();
        }
        /// <summary>
        /// Looks up the store item of the view's focused row by OID. The result is null before
        /// InitializeView, when nothing is focused, or when the store no longer knows the OID.
        /// </summary>
        public override FolderContactItem FocusedContact
        {
            get
            {
                if (this.contactSplitView == null || this.contactSplitView.ViewModel == null || this.contactSplitView.ViewModel.FocusedContact == null)
                    return null;
                return App.Instance.GetContactById(contactSplitView.ViewModel.FocusedContact.OID, false);
            }
        }

        public override List<FolderContactItem> SelectedContacts
        {
            get
            {
                FolderContactItem item = FocusedContact;
                // The view has a single focus, so the selection is a one-item list, or null rather
                // than an empty list when nothing is focused.
                return item != null ? new List<FolderContactItem>(1) { item } : null;
            }
        }

        /// <summary>
        /// Releases the designer container when it is set, then lets the base class dispose the
        /// control and its children.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-style layout: an ElementHost docked to fill the control at 730 by 444, whose
        /// Child stays null until InitializeView.
        /// </summary>
        private void InitializeComponent()
        {
            this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
            this.SuspendLayout();
            // 
            // elementHost1
            // 
            this.elementHost1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elementHost1.Location = new System.Drawing.Point(0, 0);
            this.elementHost1.Margin = new System.Windows.Forms.Padding(0);
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Size = new System.Drawing.Size(730, 444);
            this.elementHost1.TabIndex = 3;
            this.elementHost1.Text = "elementHost1";
            this.elementHost1.Child = null;
            // 
            // WpfSplitViewWrapper
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.elementHost1);
            this.Name = "WpfSplitViewWrapper";
            this.Size = new System.Drawing.Size(730, 444);
            this.ResumeLayout(false);
        }
    }
}
