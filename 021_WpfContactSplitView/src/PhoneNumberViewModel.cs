using System;
using System.Collections.Generic;
using StandardModules;

namespace WpfContactSplitView
{
    /// <summary>A kind of phone number as the view lists it; the host sets the shown name.</summary>
    public class PhoneNumberType
    {
        public PhoneNumberType(int id) { Id = id; }
        public int Id { get; private set; }
        public string NumberTypeName { get; set; }
        public override string ToString() { return NumberTypeName; }
    }

    /// <summary>One phone number of a contact in the view.</summary>
    public class PhoneNumberViewModel : ViewModelBase
    {
        private string number;
        private PhoneNumberType numberType;

        public PhoneNumberViewModel(ContactViewModel contact) { Contact = contact; }

        public Guid OID { get; set; }
        public ContactViewModel Contact { get; private set; }
        public string Number { get { return number; } set { SetProperty(ref number, value, "Number"); } }
        public PhoneNumberType NumberType { get { return numberType; } set { SetProperty(ref numberType, value, "NumberType"); } }
    }

    /// <summary>A folder or category that can be ticked for a contact.</summary>
    public class MultiCheckItemViewModel : ViewModelBase
    {
        private bool isChecked;

        public MultiCheckItemViewModel(Guid oid) { OID = oid; }

        public Guid OID { get; private set; }
        public string Name { get; set; }
        public string SortName { get; set; }
        public System.Windows.Media.Brush Color { get; set; }
        public System.Windows.Media.ImageSource Image { get; set; }
        /// <summary>False where the user may not change the contact's membership.</summary>
        public bool Checkable { get; set; }
        public bool IsChecked { get { return isChecked; } set { SetProperty(ref isChecked, value, "IsChecked"); } }
    }

    /// <summary>The contact the split view saved, and whether its picture changed.</summary>
    public class ContactViewModelEventHandler : EventArgs
    {
        public ContactViewModelEventHandler(ContactViewModel contact, bool imageDataChanged)
        {
            Contact = contact;
            ImageDataChanged = imageDataChanged;
        }

        public ContactViewModel Contact { get; private set; }
        public bool ImageDataChanged { get; private set; }
    }
}
