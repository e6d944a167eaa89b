using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BLL;
using StandardModules;

namespace WpfContactSplitView
{
    /// <summary>
    /// The split view's data: the contact list, the focused contact, the quick-search text and
    /// the folders and categories a contact can be put in.
    /// </summary>
    public class ContactSplitViewModel : ViewModelBase
    {
        /// <summary>One entry per BLL phone number type, in the order of their ids (id 1 first).</summary>
        public static readonly IList<PhoneNumberType> NumberTypes =
            Enum.GetValues(typeof(App.PhoneNumerTypes)).Cast<int>().Select(id => new PhoneNumberType(id)).ToList();

        private ContactViewModel focusedContact;
        private string filterString;
        private int updateCount;

        public ContactSplitViewModel()
        {
            ContactVMs = new ObservableCollection<ContactViewModel>();
            FoldersCollection = new ObservableCollection<MultiCheckItemViewModel>();
            CategoriesCollection = new ObservableCollection<MultiCheckItemViewModel>();
        }

        public ObservableCollection<ContactViewModel> ContactVMs { get; private set; }
        public ObservableCollection<MultiCheckItemViewModel> FoldersCollection { get; private set; }
        public ObservableCollection<MultiCheckItemViewModel> CategoriesCollection { get; private set; }

        public ContactViewModel FocusedContact
        {
            get { return focusedContact; }
            set { SetProperty(ref focusedContact, value, "FocusedContact"); }
        }

        public string FilterString
        {
            get { return filterString; }
            set { SetProperty(ref filterString, value, "FilterString"); }
        }

        /// <summary>Between BeginUpdate and the matching EndUpdate the list announces no change; EndUpdate announces one.</summary>
        public void BeginUpdate() { updateCount++; }

        public void EndUpdate()
        {
            if (updateCount > 0 && --updateCount == 0)
                FirePropertyChanged("ContactVMs");
        }

        public void LoadData(List<ContactViewModel> contacts)
        {
            BeginUpdate();
            ContactVMs.Clear();
            foreach (ContactViewModel contact in contacts.OrderBy(c => c.Lastname).ThenBy(c => c.Firstname))
                ContactVMs.Add(contact);
            EndUpdate();
        }

        public void AddContactViewModel(ContactViewModel contact)
        {
            ContactVMs.Add(contact);
        }

        public void RemoveContactViewModel(ContactViewModel contact)
        {
            ContactVMs.Remove(contact);
            if (FocusedContact == contact)
                FocusedContact = null;
        }
    }
}
