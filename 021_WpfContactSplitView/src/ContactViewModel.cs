/*
 * Builds the editable form of one contact for the WPF split view. The constructor copies the
 * contact's phone numbers, folders, categories and picture into bindable collections, and leaves
 * the plain fields below for the host to fill and read back. AddPhoneNumber and RemovePhoneNumber
 * keep PhoneNumbers in step with the stored numbers, matched by OID. The picture reaches WPF as a
 * BitmapSource by way of a PNG copy held in memory.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Media.Imaging;
using BLL;
using StandardModules;

namespace WpfContactSplitView
{
    /// <summary>
    /// A contact as the split view shows and edits it: its fields, phone numbers, folders and
    /// categories. The host copies it from and back to the FolderContactItem.
    /// </summary>
    public class ContactViewModel : ViewModelBase
    {
        /// <summary>The stored contact; set by the host once a new contact has been stored.</summary>
        public FolderContactItem folderContactItem;

        public ContactViewModel(FolderContactItem contact)
        {
            // Kept even when null, so a contact that has not been stored yet can still be edited;
            // the three collections are created before the null check, so they are never null.
            folderContactItem = contact;
            PhoneNumbers = new BindingList<PhoneNumberViewModel>();
            Folders = new List<MultiCheckItemViewModel>();
            Categories = new List<MultiCheckItemViewModel>();
            if (contact == null)
                return;
            foreach (PhoneNumber number in contact.GetPhoneNumbers())
                AddPhoneNumber(number);
            // Every folder returned by GetFolders is marked checked, because these are the folders
            // the contact already belongs to; the OID identifies the folder and
            // ResourceDisplayName is only shown.
            Folders.AddRange(contact.GetFolders().Select(f => new MultiCheckItemViewModel(f.OID) { Name = f.ResourceDisplayName, IsChecked = true }));
            Categories.AddRange(contact.GetCategories().Select(CreateCategoryViewModel));
            Image = LoadBitmapSource(contact);
        }

        public Guid OID { get; set; }
        /// <summary>True for the letter entries that divide the list; they are not contacts.</summary>
        public bool IsDividerChar { get; set; }
        public DateTime? Birthday { get; set; }
        public string Firstname { get; set; }
        public string Lastname { get; set; }
        public string CompanyName { get; set; }
        public string Salutation { get; set; }
        public string Title { get; set; }
        public string Department { get; set; }
        public string JobTitle { get; set; }
        public string Language { get; set; }
        public string Descripton { get; set; }
        public string Email1Address { get; set; }
        public string Email2Address { get; set; }
        public string Email3Address { get; set; }
        public int GenderIndex { get; set; }
        public string BusinessAddressStreet { get; set; }
        public string BusinessAddressCity { get; set; }
        public string BusinessAddressState { get; set; }
        public string BusinessAddressPostalCode { get; set; }
        public string BusinessAddressPostOfficeBox { get; set; }
        public string BusinessAddressCountry { get; set; }
        public string HomeAddressStreet { get; set; }
        public string HomeAddressCity { get; set; }
        public string HomeAddressState { get; set; }
        public string HomeAddressPostalCode { get; set; }
        public string HomeAddressPostOfficeBox { get; set; }
        public string HomeAddressCountry { get; set; }
        public BitmapSource Image { get; set; }
        public BindingList<PhoneNumberViewModel> PhoneNumbers { get; private set; }
        public List<MultiCheckItemViewModel> Folders { get; private set; }
        public List<MultiCheckItemViewModel> Categories { get; private set; }

        public void AddPhoneNumber(PhoneNumber number)
        {
            // The new entry gets this contact as its owner and copies only OID and Number from the
            // stored number.
            PhoneNumberViewModel vm = new PhoneNumberViewModel(this) { OID = number.OID, Number = number.Number };
            // Type OIDs are used as one-based positions in ContactSplitViewModel.NumberTypes: a
            // type with OID 3 maps to NumberTypes[2], so that list must be in OID order starting
            // at 1. A number without a type keeps the entry's default NumberType.
            if (number.PhoneNumberType != null)
                vm.NumberType = ContactSplitViewModel.NumberTypes[number.PhoneNumberType.OID - 1];
            PhoneNumbers.Add(vm);
        }

        public void RemovePhoneNumber(PhoneNumber number)
        {
            // Matches by OID, not by reference, so a different PhoneNumber object with the same
            // OID still removes the entry. Only the first match is removed, and an unknown OID
            // changes nothing.
            PhoneNumberViewModel vm = PhoneNumbers.FirstOrDefault(n => n.OID == number.OID);
            if (vm != null)
                PhoneNumbers.Remove(vm);
        }

        public static MultiCheckItemViewModel CreateCategoryViewModel(Category category)
        {
            // SortName is set equal to Name, and IsChecked is left unset, unlike the folders. The
            // colour is rebuilt channel by channel as a WPF brush, so A 255, R 0, G 128, B 0 gives
            // an opaque green SolidColorBrush.
            return new MultiCheckItemViewModel(category.OID)
            {
                Name = category.Name,
                SortName = category.Name,
                Color = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(category.Color.A, category.Color.R, category.Color.G, category.Color.B))
            };
        }

        /// <summary>The contact's picture for WPF, or null when it has none.</summary>
        public static BitmapSource LoadBitmapSource(FolderContactItem contact)
        {
            if (contact.Picture == null)
                return null;
            MemoryStream stream = new MemoryStream();
            // Re-encodes the stored image as PNG into memory so the WPF decoder can read it.
            contact.Picture.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
            // Save leaves the stream positioned at its end; without this reset the decoder would
            // find no data to read.
            stream.Position = 0;
            // OnLoad decodes the whole image during Create, so the returned bitmap no longer reads
            // from the stream.
            return BitmapFrame.Create(stream, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
        }
    }
}
