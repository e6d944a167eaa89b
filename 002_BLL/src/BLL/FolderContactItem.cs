/*
 * Models one contact. Name, company, address and social fields are stored through
 * SetPropertyValue, while phone numbers live in PhoneNumber items reached through App.Instance,
 * along with the contact's folder membership. Numbers given before the contact is stored wait in a
 * dictionary and are read in preference to stored ones. The picture is requested from App.Instance
 * on its first read and travels through XML as a byte array. The contact can also be rendered as a
 * shipping label or as vCard 3.0 text, and Reload copies the properties named in StoredProperties
 * from a freshly read copy.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using BLL.Resources;
using EWSoftware.PDI.Objects;
using EWSoftware.PDI.Parser;

namespace BLL
{
    /// <summary>
    /// A contact in one or more contact folders, with categories, phone numbers (PhoneNumber
    /// items) and a picture that is loaded on first use.
    /// </summary>
    public class FolderContactItem : FolderItem
    {
        /// <summary>
        /// UNKNOWN is the zero value, so a new contact's gender is UNKNOWN and GenderString gives
        /// an empty string for it.
        /// </summary>
        public enum Genders
        {
            UNKNOWN,
            MALE,
            FEMALE
        }

        /// <summary>
        /// Names of the properties that Reload copies from a reloaded item. A stored property
        /// missing from this list keeps its old value after a reload.
        /// </summary>
        private static readonly string[] StoredProperties =
        {
            "Firstname", "Middlename", "Lastname", "Suffix", "Title", "Salutation",
            "Spouse", "Children", "Hobby", "Language", "CompanyName", "Department",
            "JobTitle", "OfficeLocation", "AssistantName", "CustomerID", "WebPage", "Email1Address",
            "Email2Address", "Email3Address", "HomeAddressStreet", "HomeAddressCity", "HomeAddressState", "HomeAddressPostalCode",
            "HomeAddressCountry", "HomeAddressPostOfficeBox", "BusinessAddressStreet", "BusinessAddressCity", "BusinessAddressState", "BusinessAddressPostalCode",
            "BusinessAddressCountry", "BusinessAddressPostOfficeBox", "OtherAddressStreet", "OtherAddressCity", "OtherAddressState", "OtherAddressPostalCode",
            "OtherAddressCountry", "OtherAddressPostOfficeBox", "TwitterId", "FacebookId", "LinkedinId", "Birthday",
            "Anniversary", "Gender", "Description", "IsPrivate", "Label", "LocalOutlookEntryId",
            "Subject"
        };

        /// <summary>
        /// The text fields start as empty strings, not null, so a new contact's fields can be
        /// joined and tested without null checks.
        /// </summary>
        private string firstname = "";
        private string middlename = "";
        private string lastname = "";
        private string suffix = "";
        private string title = "";
        private string salutation = "";
        private string spouse = "";
        private string children = "";
        private string hobby = "";
        private string language = "";
        private string companyName = "";
        private string department = "";
        private string jobTitle = "";
        private string officeLocation = "";
        private string assistantName = "";
        private string customerID = "";
        private string webPage = "";
        private string email1Address = "";
        private string email2Address = "";
        private string email3Address = "";
        private string homeAddressStreet = "";
        private string homeAddressCity = "";
        private string homeAddressState = "";
        private string homeAddressPostalCode = "";
        private string homeAddressCountry = "";
        private string homeAddressPostOfficeBox = "";
        private string businessAddressStreet = "";
        private string businessAddressCity = "";
        private string businessAddressState = "";
        private string businessAddressPostalCode = "";
        private string businessAddressCountry = "";
        private string businessAddressPostOfficeBox = "";
        private string otherAddressStreet = "";
        private string otherAddressCity = "";
        private string otherAddressState = "";
        private string otherAddressPostalCode = "";
        private string otherAddressCountry = "";
        private string otherAddressPostOfficeBox = "";
        private string twitterId = "";
        private string facebookId = "";
        private string linkedinId = "";
        /// <summary>
        /// Stays at DateTime.MinValue until set; ToVCardString treats that value as having no
        /// birthday.
        /// </summary>
        private DateTime birthday;
        private DateTime anniversary;
        private Genders gender;
        /// <summary>
        /// Unlike the other fields, this one is kept as a plain field and not set through
        /// SetPropertyValue, so setting it goes through no change handling.
        /// </summary>
        private string desiredFolderIds = "";
        private string shippingLabel = "";
        /// <summary>
        /// Holds at most one pending number per type; setting a type again replaces its number.
        /// </summary>
        private Dictionary<App.PhoneNumerTypes, string> tempPhoneNumbers = new Dictionary<App.PhoneNumerTypes, string>();
        /// <summary>
        /// Internal, so other classes in the assembly can reset it, which makes the next Picture
        /// read call RequestContactPicture again.
        /// </summary>
        internal bool pictureRequested;

        public FolderContactItem()
        {
        }

        public string Firstname
        {
            get { return firstname; }
            // Every text setter passes the value through Truncate400 before storing it with
            // SetPropertyValue.
            set { SetPropertyValue("Firstname", ref firstname, Truncate400(value)); }
        }

        public string Middlename
        {
            get { return middlename; }
            set { SetPropertyValue("Middlename", ref middlename, Truncate400(value)); }
        }

        public string Lastname
        {
            get { return lastname; }
            set { SetPropertyValue("Lastname", ref lastname, Truncate400(value)); }
        }

        public string Suffix
        {
            get { return suffix; }
            set { SetPropertyValue("Suffix", ref suffix, Truncate400(value)); }
        }

        public string Title
        {
            get { return title; }
            set { SetPropertyValue("Title", ref title, Truncate400(value)); }
        }

        public string Salutation
        {
            get { return salutation; }
            set { SetPropertyValue("Salutation", ref salutation, Truncate400(value)); }
        }

        public string Spouse
        {
            get { return spouse; }
            set { SetPropertyValue("Spouse", ref spouse, Truncate400(value)); }
        }

        public string Children
        {
            get { return children; }
            set { SetPropertyValue("Children", ref children, Truncate400(value)); }
        }

        public string Hobby
        {
            get { return hobby; }
            set { SetPropertyValue("Hobby", ref hobby, Truncate400(value)); }
        }

        public string Language
        {
            get { return language; }
            set { SetPropertyValue("Language", ref language, Truncate400(value)); }
        }

        public string CompanyName
        {
            get { return companyName; }
            set { SetPropertyValue("CompanyName", ref companyName, Truncate400(value)); }
        }

        public string Department
        {
            get { return department; }
            set { SetPropertyValue("Department", ref department, Truncate400(value)); }
        }

        public string JobTitle
        {
            get { return jobTitle; }
            set { SetPropertyValue("JobTitle", ref jobTitle, Truncate400(value)); }
        }

        public string OfficeLocation
        {
            get { return officeLocation; }
            set { SetPropertyValue("OfficeLocation", ref officeLocation, Truncate400(value)); }
        }

        public string AssistantName
        {
            get { return assistantName; }
            set { SetPropertyValue("AssistantName", ref assistantName, Truncate400(value)); }
        }

        public string CustomerID
        {
            get { return customerID; }
            set { SetPropertyValue("CustomerID", ref customerID, Truncate400(value)); }
        }

        public string WebPage
        {
            get { return webPage; }
            set { SetPropertyValue("WebPage", ref webPage, Truncate400(value)); }
        }

        public string Email1Address
        {
            get { return email1Address; }
            set { SetPropertyValue("Email1Address", ref email1Address, Truncate400(value)); }
        }

        public string Email2Address
        {
            get { return email2Address; }
            set { SetPropertyValue("Email2Address", ref email2Address, Truncate400(value)); }
        }

        public string Email3Address
        {
            get { return email3Address; }
            set { SetPropertyValue("Email3Address", ref email3Address, Truncate400(value)); }
        }

        public string HomeAddressStreet
        {
            get { return homeAddressStreet; }
            set { SetPropertyValue("HomeAddressStreet", ref homeAddressStreet, Truncate400(value)); }
        }

        public string HomeAddressCity
        {
            get { return homeAddressCity; }
            set { SetPropertyValue("HomeAddressCity", ref homeAddressCity, Truncate400(value)); }
        }

        public string HomeAddressState
        {
            get { return homeAddressState; }
            set { SetPropertyValue("HomeAddressState", ref homeAddressState, Truncate400(value)); }
        }

        public string HomeAddressPostalCode
        {
            get { return homeAddressPostalCode; }
            set { SetPropertyValue("HomeAddressPostalCode", ref homeAddressPostalCode, Truncate400(value)); }
        }

        public string HomeAddressCountry
        {
            get { return homeAddressCountry; }
            set { SetPropertyValue("HomeAddressCountry", ref homeAddressCountry, Truncate400(value)); }
        }

        public string HomeAddressPostOfficeBox
        {
            get { return homeAddressPostOfficeBox; }
            set { SetPropertyValue("HomeAddressPostOfficeBox", ref homeAddressPostOfficeBox, Truncate400(value)); }
        }

        public string BusinessAddressStreet
        {
            get { return businessAddressStreet; }
            set { SetPropertyValue("BusinessAddressStreet", ref businessAddressStreet, Truncate400(value)); }
        }

        public string BusinessAddressCity
        {
            get { return businessAddressCity; }
            set { SetPropertyValue("BusinessAddressCity", ref businessAddressCity, Truncate400(value)); }
        }

        public string BusinessAddressState
        {
            get { return businessAddressState; }
            set { SetPropertyValue("BusinessAddressState", ref businessAddressState, Truncate400(value)); }
        }

        public string BusinessAddressPostalCode
        {
            get { return businessAddressPostalCode; }
            set { SetPropertyValue("BusinessAddressPostalCode", ref businessAddressPostalCode, Truncate400(value)); }
        }

        public string BusinessAddressCountry
        {
            get { return businessAddressCountry; }
            set { SetPropertyValue("BusinessAddressCountry", ref businessAddressCountry, Truncate400(value)); }
        }

        public string BusinessAddressPostOfficeBox
        {
            get { return businessAddressPostOfficeBox; }
            set { SetPropertyValue("BusinessAddressPostOfficeBox", ref businessAddressPostOfficeBox, Truncate400(value)); }
        }

        public string OtherAddressStreet
        {
            get { return otherAddressStreet; }
            set { SetPropertyValue("OtherAddressStreet", ref otherAddressStreet, Truncate400(value)); }
        }

        public string OtherAddressCity
        {
            get { return otherAddressCity; }
            set { SetPropertyValue("OtherAddressCity", ref otherAddressCity, Truncate400(value)); }
        }

        public string OtherAddressState
        {
            get { return otherAddressState; }
            set { SetPropertyValue("OtherAddressState", ref otherAddressState, Truncate400(value)); }
        }

        public string OtherAddressPostalCode
        {
            get { return otherAddressPostalCode; }
            set { SetPropertyValue("OtherAddressPostalCode", ref otherAddressPostalCode, Truncate400(value)); }
        }

        public string OtherAddressCountry
        {
            get { return otherAddressCountry; }
            set { SetPropertyValue("OtherAddressCountry", ref otherAddressCountry, Truncate400(value)); }
        }

        public string OtherAddressPostOfficeBox
        {
            get { return otherAddressPostOfficeBox; }
            set { SetPropertyValue("OtherAddressPostOfficeBox", ref otherAddressPostOfficeBox, Truncate400(value)); }
        }

        public string TwitterId
        {
            get { return twitterId; }
            set { SetPropertyValue("TwitterId", ref twitterId, Truncate400(value)); }
        }

        public string FacebookId
        {
            get { return facebookId; }
            set { SetPropertyValue("FacebookId", ref facebookId, Truncate400(value)); }
        }

        public string LinkedinId
        {
            get { return linkedinId; }
            set { SetPropertyValue("LinkedinId", ref linkedinId, Truncate400(value)); }
        }

        public DateTime Birthday
        {
            get { return birthday; }
            set { SetPropertyValue("Birthday", ref birthday, value); }
        }

        public DateTime Anniversary
        {
            get { return anniversary; }
            set { SetPropertyValue("Anniversary", ref anniversary, value); }
        }

        public Genders Gender
        {
            get { return gender; }
            set { SetPropertyValue("Gender", ref gender, value); }
        }

        [XmlIgnore]
        public string GenderString
        {
            get
            {
                if (Gender == Genders.MALE)
                    return Strings.MALE;
                if (Gender == Genders.FEMALE)
                    return Strings.FEMALE;
                return "";
            }
        }

        /// <summary>
        /// "Lastname, Firstname"; only the part that is set when the other is empty.
        /// </summary>
        [XmlIgnore]
        public string Fullname
        {
            get
            {
                // For example, Lastname "Lee" and Firstname "Ann" give "Lee, Ann". With no last
                // name it gives "Ann", and with neither it gives an empty string.
                if (string.IsNullOrEmpty(Lastname))
                    return Firstname ?? "";
                if (string.IsNullOrEmpty(Firstname))
                    return Lastname;
                return Lastname + ", " + Firstname;
            }
        }

        /// <summary>
        /// The first read asks App.Instance for the picture once; setting it marks it as
        /// requested, so no request overwrites it.
        /// </summary>
        [XmlIgnore]
        public Image Picture
        {
            get
            {
                // The flag is set before the request, so a read made again while the request runs
                // does not start a second one. The read returns whatever Picture holds at that
                // moment, which may be null.
                if (!pictureRequested)
                {
                    pictureRequested = true;
                    App.Instance.RequestContactPicture(this);
                }
                return GetPropertyValue<Image>("Picture");
            }
            set
            {
                // Marking the picture as requested keeps a later first read from calling
                // RequestContactPicture after a picture was set here.
                pictureRequested = true;
                SetPropertyValue("Picture", value);
            }
        }

        /// <summary>
        /// The serialized form of Picture, which the XML serializer itself ignores. Reading this
        /// property triggers the picture request like any other Picture read.
        /// </summary>
        [XmlElement("PictureByteArray")]
        public byte[] PictureByteArray
        {
            get
            {
                if (Picture == null)
                    return null;
                // The converter registered for the image's runtime type produces the bytes; a null
                // picture gives null before any conversion.
                TypeConverter converter = TypeDescriptor.GetConverter(Picture.GetType());
                return (byte[])converter.ConvertTo(Picture, typeof(byte[]));
            }
            set
            {
                // The MemoryStream is not disposed, because a Bitmap read from a stream needs that
                // stream for its whole lifetime. A null array clears the picture.
                Picture = (value == null) ? null : new Bitmap(new System.IO.MemoryStream(value));
            }
        }

        /// <summary>
        /// The folder OIDs the item is to be stored in, separated by ";" (column DesiredFolderIds).
        /// </summary>
        public string DesiredFolderIds
        {
            get { return desiredFolderIds; }
            set { desiredFolderIds = value; }
        }

        public string GetDesiredFolderIds()
        {
            // Joins the current folder OIDs with ";", the format SetDesiredReferences splits, so
            // the result can be stored in DesiredFolderIds.
            return GetFoldersCSV(";");
        }

        /// <summary>
        /// A stored contact (a pasted one) is put into the folders DesiredFolderIds names.
        /// </summary>
        public override void SetDesiredReferences()
        {
            // RemoveEmptyEntries skips empty parts, so "id1;;id2;" gives two ids. Each id must
            // parse as a Guid, or new Guid throws FormatException.
            foreach (string id in DesiredFolderIds.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // The folder is cast to ContactFolder, so an id of another folder type throws
                // InvalidCastException. Each returned task is waited for before the next folder,
                // and a null task is skipped.
                System.Threading.Tasks.Task t = App.Instance.AddContactToFolder(this, (ContactFolder)App.Instance.GetFolderById(new Guid(id)));
                if (t != null)
                    t.Wait();
            }
        }

        public IEnumerable<ContactFolder> GetFolders()
        {
            return App.Instance.GetContactFoldersForContact(this);
        }

        public override string GetFoldersCSV(string separator = ";")
        {
            // Defaults to ";" so that the result can be parsed back as DesiredFolderIds.
            return GetFolderIDsCSV(GetFolders().Cast<Folder>(), separator);
        }

        public override string GetFolderNamesCSV(string separator = ", ")
        {
            // Joins the folder names for display, with ", " by default.
            return string.Join(separator, GetFolders().Select(f => f.Name));
        }

        public IEnumerable<PhoneNumber> GetPhoneNumbers()
        {
            return App.Instance.GetPhoneNumbersForContact(this);
        }

        /// <summary>
        /// Numbers given to a contact before it is stored; they are written with it.
        /// </summary>
        public Dictionary<App.PhoneNumerTypes, string> GetTempPhoneNumbers()
        {
            return tempPhoneNumbers;
        }

        public void SetPhoneNumber(App.PhoneNumerTypes type, string number)
        {
            // Only the pending dictionary changes here; no change notification is raised and no
            // existing PhoneNumber item is touched.
            tempPhoneNumbers[type] = number;
        }

        /// <summary>
        /// The number of a kind given before the contact is stored, else the stored number of that kind.
        /// </summary>
        private string GetPhoneNumber(App.PhoneNumerTypes type)
        {
            string number;
            // A pending number wins only when it is non-empty, so after SetPhoneNumber(Home_Fax,
            // "") the stored home fax is still read. An unstored contact without a pending number
            // gives null.
            if (tempPhoneNumbers.TryGetValue(type, out number) && !string.IsNullOrEmpty(number))
                return number;
            // The enum value of the kind is compared with the OID of the stored PhoneNumberType,
            // so the PhoneNumerTypes values must equal those OIDs. If there are several numbers of
            // one kind, the first is taken.
            return IsStoreItem ? GetPhoneNumbers().Where(n => n.PhoneNumberType != null && n.PhoneNumberType.OID == (int)type).Select(n => n.Number).FirstOrDefault() : null;
        }

        // The numbers by kind, as the CSV import sets them (written with the contact) and the lists show them.
        [XmlIgnore]
        public string BusinessPhone { get { return GetPhoneNumber(App.PhoneNumerTypes.Business_Phone); } set { SetPhoneNumber(App.PhoneNumerTypes.Business_Phone, value); } }
        /// <summary>
        /// Like BusinessPhone, every getter here reads through GetPhoneNumber, so an empty pending
        /// value still shows the stored number.
        /// </summary>
        [XmlIgnore]
        public string BusinessPhone2 { get { return GetPhoneNumber(App.PhoneNumerTypes.Business_Phone_2); } set { SetPhoneNumber(App.PhoneNumerTypes.Business_Phone_2, value); } }
        [XmlIgnore]
        public string BusinessMobilePhone { get { return GetPhoneNumber(App.PhoneNumerTypes.Business_Mobile_Phone); } set { SetPhoneNumber(App.PhoneNumerTypes.Business_Mobile_Phone, value); } }
        [XmlIgnore]
        public string BusinessFax { get { return GetPhoneNumber(App.PhoneNumerTypes.Business_Fax); } set { SetPhoneNumber(App.PhoneNumerTypes.Business_Fax, value); } }
        [XmlIgnore]
        public string HomePhone { get { return GetPhoneNumber(App.PhoneNumerTypes.Home_Phone); } set { SetPhoneNumber(App.PhoneNumerTypes.Home_Phone, value); } }
        [XmlIgnore]
        public string HomePhone2 { get { return GetPhoneNumber(App.PhoneNumerTypes.Home_Phone_2); } set { SetPhoneNumber(App.PhoneNumerTypes.Home_Phone_2, value); } }
        [XmlIgnore]
        public string HomeMobilePhone { get { return GetPhoneNumber(App.PhoneNumerTypes.Home_Mobile_Phone); } set { SetPhoneNumber(App.PhoneNumerTypes.Home_Mobile_Phone, value); } }
        [XmlIgnore]
        public string HomeFax { get { return GetPhoneNumber(App.PhoneNumerTypes.Home_Fax); } set { SetPhoneNumber(App.PhoneNumerTypes.Home_Fax, value); } }
        [XmlIgnore]
        public string CarPhone { get { return GetPhoneNumber(App.PhoneNumerTypes.Car_Phone); } set { SetPhoneNumber(App.PhoneNumerTypes.Car_Phone, value); } }
        [XmlIgnore]
        public string Pager { get { return GetPhoneNumber(App.PhoneNumerTypes.Pager); } set { SetPhoneNumber(App.PhoneNumerTypes.Pager, value); } }
        [XmlIgnore]
        public string Skype { get { return GetPhoneNumber(App.PhoneNumerTypes.Skype); } set { SetPhoneNumber(App.PhoneNumerTypes.Skype, value); } }

        /// <summary>
        /// The cards of a vCard file.
        /// </summary>
        public static List<VCard> GetVCards(string fileName)
        {
            // The parsed cards are copied into a new list, so the caller owns the list and may
            // change it.
            return new List<VCard>(VCardParser.ParseFromFile(fileName));
        }

        /// <summary>
        /// The address block of a label, set by SetShippingLabel.
        /// </summary>
        [XmlIgnore]
        public string ShippingLabel
        {
            // Empty until SetShippingLabel is called. Later changes to the address do not update
            // it.
            get { return shippingLabel; }
        }

        /// <summary>
        /// Builds ShippingLabel from the home (isPrivate) or business address: name, company
        /// (business only), street or post office box, postal code and city (city, state and
        /// postal code for en-US) and, with withCountry, the country.
        /// </summary>
        public void SetShippingLabel(bool isPrivate, CultureInfo culture, bool withCountry)
        {
            string street = isPrivate ? HomeAddressStreet : BusinessAddressStreet;
            string box = isPrivate ? HomeAddressPostOfficeBox : BusinessAddressPostOfficeBox;
            string city = isPrivate ? HomeAddressCity : BusinessAddressCity;
            string state = isPrivate ? HomeAddressState : BusinessAddressState;
            string postalCode = isPrivate ? HomeAddressPostalCode : BusinessAddressPostalCode;
            string country = isPrivate ? HomeAddressCountry : BusinessAddressCountry;

            List<string> lines = new List<string>();
            // The name line joins only the parts that are set, so Title "Dr.", Firstname "Ann" and
            // Lastname "Lee" give "Dr. Ann Lee".
            lines.Add(string.Join(" ", new[] { Title, Firstname, Middlename, Lastname, Suffix }.Where(s => !string.IsNullOrEmpty(s))));
            if (!isPrivate && !string.IsNullOrEmpty(CompanyName))
                lines.Add(CompanyName);
            // The street wins; the post office box is used only when the street is empty.
            lines.Add(string.IsNullOrEmpty(street) ? box : street);
            // en-US puts city, state and postal code on one line: "Austin", "TX" and "78701" give
            // "Austin, TX 78701". With no city, the lone "," is dropped and "TX 78701" remains.
            // Other cultures write the postal code before the city, as in "10115 Berlin".
            if (culture != null && culture.Name == "en-US")
                lines.Add(string.Join(" ", new[] { city + ",", state, postalCode }.Where(s => !string.IsNullOrEmpty(s) && s != ",")));
            else
                lines.Add(string.Join(" ", new[] { postalCode, city }.Where(s => !string.IsNullOrEmpty(s))));
            if (withCountry)
                lines.Add(country);
            // Empty lines are dropped here, so a missing company, address part or country leaves
            // no blank line in the label.
            shippingLabel = string.Join(Environment.NewLine, lines.Where(l => !string.IsNullOrEmpty(l)));
        }

        /// <summary>
        /// The contact as a vCard 3.0 text.
        /// </summary>
        public string ToVCardString()
        {
            StringBuilder vcard = new StringBuilder();
            vcard.AppendLine("BEGIN:VCARD");
            vcard.AppendLine("VERSION:3.0");
            // N lists family name, given name, additional names, prefix and suffix in that order,
            // so Title goes in the prefix place. Every value passes through VCardText.
            vcard.AppendLine("N:" + VCardText(Lastname) + ";" + VCardText(Firstname) + ";" + VCardText(Middlename) + ";" + VCardText(Title) + ";" + VCardText(Suffix));
            vcard.AppendLine("FN:" + VCardText(string.Join(" ", new[] { Firstname, Lastname }.Where(s => !string.IsNullOrEmpty(s)))));
            if (!string.IsNullOrEmpty(CompanyName) || !string.IsNullOrEmpty(Department))
                vcard.AppendLine("ORG:" + VCardText(CompanyName) + ";" + VCardText(Department));
            if (!string.IsNullOrEmpty(JobTitle))
                vcard.AppendLine("TITLE:" + VCardText(JobTitle));
            // MinValue means no birthday, so no BDAY line is written.
            if (Birthday != DateTime.MinValue)
                vcard.AppendLine("BDAY:" + Birthday.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
            // The home, business and other addresses go out as HOME, WORK and POSTAL.
            AppendAddress(vcard, "HOME", HomeAddressPostOfficeBox, HomeAddressStreet, HomeAddressCity, HomeAddressState, HomeAddressPostalCode, HomeAddressCountry);
            AppendAddress(vcard, "WORK", BusinessAddressPostOfficeBox, BusinessAddressStreet, BusinessAddressCity, BusinessAddressState, BusinessAddressPostalCode, BusinessAddressCountry);
            AppendAddress(vcard, "POSTAL", OtherAddressPostOfficeBox, OtherAddressStreet, OtherAddressCity, OtherAddressState, OtherAddressPostalCode, OtherAddressCountry);
            // Only stored numbers are written, without a type. Pending numbers from
            // SetPhoneNumber, and all numbers of an unstored contact, give no TEL lines.
            foreach (PhoneNumber number in IsStoreItem ? GetPhoneNumbers() : Enumerable.Empty<PhoneNumber>())
                vcard.AppendLine("TEL:" + VCardText(number.Number));
            foreach (string email in new[] { Email1Address, Email2Address, Email3Address }.Where(s => !string.IsNullOrEmpty(s)))
                vcard.AppendLine("EMAIL;TYPE=INTERNET:" + VCardText(email));
            if (!string.IsNullOrEmpty(WebPage))
                vcard.AppendLine("URL:" + VCardText(WebPage));
            if (!string.IsNullOrEmpty(Description))
                vcard.AppendLine("NOTE:" + VCardText(Description));
            vcard.AppendLine("END:VCARD");
            return vcard.ToString();
        }

        private static void AppendAddress(StringBuilder vcard, string type, string box, string street, string city, string state, string postalCode, string country)
        {
            // Skipped when the box, street, city, postal code and country are all empty, so a
            // state alone writes no ADR line.
            if (string.IsNullOrEmpty(box) && string.IsNullOrEmpty(street) && string.IsNullOrEmpty(city) && string.IsNullOrEmpty(postalCode) && string.IsNullOrEmpty(country))
                return;
            // The empty part between the box and the street is the extended address, which this
            // class does not hold.
            vcard.AppendLine("ADR;TYPE=" + type + ":" + VCardText(box) + ";;" + VCardText(street) + ";" + VCardText(city) + ";" + VCardText(state) + ";" + VCardText(postalCode) + ";" + VCardText(country));
        }

        private static string VCardText(string value)
        {
            // The backslash is escaped first so the backslashes added for ";" and "," are not
            // doubled. CRLF is replaced before LF so it becomes a single \n. For example, a;b
            // gives a\;b, and null gives an empty string.
            return (value ?? "").Replace("\\", "\\\\").Replace(";", "\\;").Replace(",", "\\,").Replace("\r\n", "\\n").Replace("\n", "\\n");
        }

        public override void Reload(SyncronizableItem reloadedItem)
        {
            // Copies only the properties named in StoredProperties; the picture and phone numbers
            // are not in that list.
            ReloadValues(reloadedItem, StoredProperties);
        }

        public override string ToMimeString(string mimeType)
        {
            // Only text/xml is handled here; every other MIME type goes to the base
            // implementation.
            if (mimeType == "text/xml")
                return ToXmlMimeString();
            return base.ToMimeString(mimeType);
        }

        public static FolderContactItem FromMimeString(string s, string mimeType)
        {
            // Counterpart of the text/xml form of ToMimeString.
            return FromXmlMimeString<FolderContactItem>(s, mimeType);
        }

        public override string ToString()
        {
            // Returns Fullname, so a contact without a first or last name prints as an empty
            // string.
            return Fullname;
        }
    }
}
