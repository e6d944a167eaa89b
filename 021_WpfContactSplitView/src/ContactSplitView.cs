using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;

namespace WpfContactSplitView
{
    /// <summary>
    /// The contact list with the focused contact's details beside it. A contact is shown read-only
    /// until SetInEditMode; SaveChanges hands the edited (or new) contact to the host through
    /// ContactChanged or ContactCreated.
    /// </summary>
    public partial class ContactSplitView : UserControl
    {
        private bool isNewContact;
        private bool isInEditMode;

        public ContactSplitView()
        {
            InitializeComponent();
            ViewModel = new ContactSplitViewModel();
            DataContext = ViewModel;
        }

        public event EventHandler<ContactViewModelEventHandler> ContactChanged;
        public event EventHandler<ContactViewModelEventHandler> ContactCreated;

        public ContactSplitViewModel ViewModel { get; private set; }

        /// <summary>While editing, the fields take input and the list keeps the edited contact focused.</summary>
        public bool IsInEditMode
        {
            get { return isInEditMode; }
            private set
            {
                isInEditMode = value;
                details.IsEnabled = value;
                contactList.IsEnabled = !value;
            }
        }

        /// <summary>True while a contact is open for editing and not yet saved or dropped.</summary>
        public bool ContactDirty { get { return IsInEditMode && ViewModel.FocusedContact != null; } }

        /// <summary>The picture was replaced or removed during this edit.</summary>
        public bool ImageDataChanged { get; set; }

        public void SetInEditMode()
        {
            IsInEditMode = ViewModel.FocusedContact != null;
            ImageDataChanged = false;
        }

        public void SetInReadOnlyMode()
        {
            if (isNewContact)
                ViewModel.FocusedContact = null;
            isNewContact = false;
            IsInEditMode = false;
        }

        public void CreateNewContact()
        {
            ViewModel.FocusedContact = new ContactViewModel(null) { OID = Guid.NewGuid() };
            isNewContact = true;
            SetInEditMode();
        }

        /// <summary>A contact needs a first name, last name or company.</summary>
        public bool ValidateBeforeSave()
        {
            ContactViewModel c = ViewModel.FocusedContact;
            return c != null && new[] { c.Firstname, c.Lastname, c.CompanyName }.Any(s => !string.IsNullOrWhiteSpace(s));
        }

        public void SaveChanges()
        {
            ContactViewModel contact = ViewModel.FocusedContact;
            EventHandler<ContactViewModelEventHandler> handler = isNewContact ? ContactCreated : ContactChanged;
            if (contact != null && handler != null)
                handler(this, new ContactViewModelEventHandler(contact, ImageDataChanged));
            isNewContact = false;
            IsInEditMode = false;
        }

        /// <summary>Republishes the phone number types, whose names the host has just set, to the view's bindings.</summary>
        public void ApplyTranslation()
        {
            Resources["NumberTypes"] = ContactSplitViewModel.NumberTypes.ToList();
        }

        public void ApplyColors(SkinColors colors)
        {
            Resources["BookGradientColor_0"] = colors.BookGradientColor_0;
            Resources["BookGradientColor_1"] = colors.BookGradientColor_1;
            Resources["BookGradientColor_2"] = colors.BookGradientColor_2;
            Resources["BookGradientColor_3"] = colors.BookGradientColor_3;
            Resources["SimpleBorderColor"] = colors.SimpleBorderColor;
            Resources["CharBoxBorderColor"] = colors.CharBoxBorderColor;
            Resources["CharBoxVerlaufColor_0"] = colors.CharBoxVerlaufColor_0;
            Resources["CharBoxVerlaufColor_1"] = colors.CharBoxVerlaufColor_1;
            Foreground = new SolidColorBrush(colors.NormalTextColor);
        }
    }
}
