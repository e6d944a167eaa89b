/*
 * Holds one address-book contact and converts it between several forms: a sorted field dictionary
 * and CSV row built by reflection, display and salutation strings, multi-line text blocks that can
 * be parsed back, and vCard files read or written through devBiz.Groupware. BuildContentHash turns
 * the field values into a hash plus a timestamp. That hash reflects the fields only as of its last
 * call, so setters alone do not refresh it. The static displayMode is shared by every instance and
 * decides what GetDisplayName and ToString return. The custom-field parts of GetContactData also
 * read the global Model.Instance.
 */
using System;
using System.IO;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.Windows.Forms;
using EvbeBex.Resources;
using devBiz.Groupware;

namespace EvbeBex.ModelClasses
{
	/// <summary>
	/// CompareTo orders contacts by last name, and ToString returns GetDisplayName. Many helpers
	/// catch every exception, log it through Debug.WriteLogLine, and return null, an empty or
	/// partial string, or 1 instead of throwing.
	/// </summary>
	[Serializable]
	public class Contact : InfoItem, IComparable
	{
		/// <summary>
		/// Unknown is the enum's zero value, so a new contact starts as Unknown. The salutation
		/// properties treat every value other than Female as male once gender is known.
		/// </summary>
		public enum GenderBender
		{
			Unknown,
			Male,
			Female
		}

		/// <summary>
		/// Static and shared by all contacts, so changing it changes the display name of every
		/// instance at once.
		/// </summary>
		public static ContactDisplayModes displayMode = ContactDisplayModes.LastNameFirstName;

		public enum ContactDisplayModes
		{
			LastNameFirstName,
			Company,
			CompanyLastNameFirstName
		}

		/// <summary>
		/// Compared by exact name against the reflected field names in GetContactData when
		/// hideInvisibleFields is set. Renaming a field changes whether it is hidden. A name here
		/// that matches no reflected field has no effect.
		/// </summary>
		private static string[] invisiblePrivateFields = { 
				"archived", "birthdayAppoId", "contentHash", "createdByUserId", "lastModifiedByUserId", "customValues" };
		private string lastname;
		private string firstname;
		private string categoryId;
		private bool isPrivate;
		private string body;
		/// <summary>
		/// A DateTime defaults to DateTime.MinValue when never set. The hash uses its Ticks, and
		/// SearchableContent uses its ToString text.
		/// </summary>
		private DateTime birthday;
		private string birthdayAppoId;
		private string businessAddressCity;
		private string businessAddressCountry;
		private string businessAddressPostalCode;
		private string businessAddressPostOfficeBox;
		private string businessAddressState;
		private string businessAddressStreet;
		private string businessFaxNumber;
		private string businessMobileTelephoneNumber;
		private string businessTelephoneNumber;
		private string carTelephoneNumber;
		private string pagerNumber;
		private string primaryTelephoneNumber;
		private string privateMobileTelephoneNumber;
		private string privateTelephoneNumber;
		private string companyName;
		private string department;
		private string email1Address;
		private string email2Address;
		private string email3Address;
		private GenderBender gender;
		private string hobby;
		private string privateAddressCity;
		private string privateAddressCountry;
		private string privateAddressPostalCode;
		private string privateAddressState;
		private string privateAddressStreet;
		private string jobTitle;
		private string language;
		private string webPage;
		private string salutation;
		private string title;
		private string phoneChatInfo;
		/// <summary>
		/// Keyed by the ItemId of a custom contact field, as GetContactData looks values up by
		/// cf.ItemId. The setter accepts null, which the hash code and GetContactData both
		/// tolerate.
		/// </summary>
		Dictionary<string, object> customValues = new Dictionary<string, object>();

		/// <summary>
		/// Only body, contentHash and itemId are set. All other string fields stay null, so the
		/// formatting properties below must cope with nulls.
		/// </summary>
		public Contact(string itemId)
		{
			body = "";
			contentHash = new HashObject();
			this.itemId = itemId;
		}

		/// <summary>
		/// Convenience overload that passes false for forceSubItemUpdate.
		/// </summary>
		void BuildContentHash(User actingUser)
		{
			BuildContentHash(false, actingUser);
		}

		/// <summary>
		/// Appends the fields in a fixed order with no separators and hashes the UTF-8 bytes of the
		/// result into contentHash.array. Null strings append nothing. Bools append "True" or
		/// "False", and the enum appends its name. Changing the order or the set of appended fields
		/// changes the hash of every contact. forceSubItemUpdate is not read here. The timestamp
		/// becomes local DateTime.Now, and lastModifiedByUserId changes only when actingUser is not
		/// null.
		/// </summary>
		public override void BuildContentHash(bool forceSubItemUpdate, User actingUser)
		{
			StringBuilder fieldContentForHash = new StringBuilder();
			fieldContentForHash.Append(birthday.Ticks);
			fieldContentForHash.Append(birthdayAppoId);
			fieldContentForHash.Append(body);
			fieldContentForHash.Append(businessAddressCity);
			fieldContentForHash.Append(businessAddressCountry);
			fieldContentForHash.Append(businessAddressPostalCode);
			fieldContentForHash.Append(businessAddressPostOfficeBox);
			fieldContentForHash.Append(businessAddressState);
			fieldContentForHash.Append(businessAddressStreet);
			fieldContentForHash.Append(businessFaxNumber);
			fieldContentForHash.Append(businessMobileTelephoneNumber);
			fieldContentForHash.Append(businessTelephoneNumber);
			fieldContentForHash.Append(carTelephoneNumber);
			fieldContentForHash.Append(categoryId);
			fieldContentForHash.Append(companyName);
			fieldContentForHash.Append(department);
			fieldContentForHash.Append(email1Address);
			fieldContentForHash.Append(email2Address);
			fieldContentForHash.Append(email3Address);
			fieldContentForHash.Append(firstname);
			fieldContentForHash.Append(gender);
			fieldContentForHash.Append(hobby);
			fieldContentForHash.Append(isPrivate);
			fieldContentForHash.Append(jobTitle);
			fieldContentForHash.Append(language);
			fieldContentForHash.Append(lastname);
			fieldContentForHash.Append(pagerNumber);
			fieldContentForHash.Append(primaryTelephoneNumber);
			fieldContentForHash.Append(privateAddressCity);
			fieldContentForHash.Append(privateAddressCountry);
			fieldContentForHash.Append(privateAddressPostalCode);
			fieldContentForHash.Append(privateAddressState);
			fieldContentForHash.Append(privateAddressStreet);
			fieldContentForHash.Append(privateMobileTelephoneNumber);
			fieldContentForHash.Append(privateTelephoneNumber);
			fieldContentForHash.Append(title);
			fieldContentForHash.Append(salutation);
			fieldContentForHash.Append(webPage);
			fieldContentForHash.Append(deleted);
			fieldContentForHash.Append(archived);
			fieldContentForHash.Append(phoneChatInfo);

			// Custom values are appended in the dictionary's enumeration order. Null entries are
			// skipped.
			if (customValues != null)
			{
				foreach (object val in customValues.Values)
				{
					if (val != null)
						fieldContentForHash.Append(val.ToString());
				}
			}

			contentHash.array = Utilities.MD5Hasher.ComputeHash(Encoding.UTF8.GetBytes(fieldContentForHash.ToString()));
			this.timestamp = DateTime.Now;

			if (actingUser != null)
				this.lastModifiedByUserId = actingUser.ItemId;
		}

		public override bool Deleted
		{
			get { return deleted; }
			set { deleted = value; }
		}

		public override bool Archived
		{
			get { return archived; }
			set { archived = value; }
		}

		public Dictionary<string, object> CustomValues
		{
			get { return customValues; }
			set { customValues = value; }
		}

		/// <summary>
		/// Concatenates most visible fields with no separators, so a search term can match across
		/// the joint between two fields. Unlike the hash, it excludes categoryId, isPrivate,
		/// birthdayAppoId, phoneChatInfo, the deleted and archived flags, and custom values.
		/// Birthday is added as its culture-formatted ToString text, so an unset birthday still
		/// contributes the text of DateTime.MinValue.
		/// </summary>
		public string SearchableContent
		{
			get
			{
				StringBuilder searchableFields = new StringBuilder();
				searchableFields.Append(birthday);
				searchableFields.Append(body);
				searchableFields.Append(businessAddressCity);
				searchableFields.Append(businessAddressCountry);
				searchableFields.Append(businessAddressPostalCode);
				searchableFields.Append(businessAddressPostOfficeBox);
				searchableFields.Append(businessAddressState);
				searchableFields.Append(businessAddressStreet);
				searchableFields.Append(businessFaxNumber);
				searchableFields.Append(businessMobileTelephoneNumber);
				searchableFields.Append(businessTelephoneNumber);
				searchableFields.Append(carTelephoneNumber);
				searchableFields.Append(companyName);
				searchableFields.Append(department);
				searchableFields.Append(email1Address);
				searchableFields.Append(email2Address);
				searchableFields.Append(email3Address);
				searchableFields.Append(firstname);
				searchableFields.Append(gender);
				searchableFields.Append(hobby);
				searchableFields.Append(jobTitle);
				searchableFields.Append(language);
				searchableFields.Append(lastname);
				searchableFields.Append(pagerNumber);
				searchableFields.Append(primaryTelephoneNumber);
				searchableFields.Append(privateAddressCity);
				searchableFields.Append(privateAddressCountry);
				searchableFields.Append(privateAddressPostalCode);
				searchableFields.Append(privateAddressState);
				searchableFields.Append(privateAddressStreet);
				searchableFields.Append(privateMobileTelephoneNumber);
				searchableFields.Append(privateTelephoneNumber);
				searchableFields.Append(title);
				searchableFields.Append(salutation);
				searchableFields.Append(webPage);

				return searchableFields.ToString();
			}
		}

		/// <summary>
		/// Builds a throwaway contact only to read the keys of GetContactData. The names therefore
		/// come out in that method's sorted order, with custom fields shaped as "Name(label)".
		/// Returns null if anything throws, or if GetContactData returned null, because the null
		/// Keys access throws.
		/// </summary>
		public static List<String> GetMemberNames(bool hideInvisibleFields, bool withCustomFields)
		{
			try
			{
				Contact model = new Contact("empty");
				OrderedDictionary data = model.GetContactData(hideInvisibleFields, withCustomFields);
				List<String> memberNames = new List<string>(data.Count);
				foreach (object key in data.Keys)
					memberNames.Add((string)key);
				return memberNames;
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
				return null;
			}
		}

		/// <summary>
		/// Uses reflection over the runtime type's non-public instance fields. The member names are
		/// therefore field names, such as privateTelephoneNumber, not property names such as
		/// PrivatePhoneNumber. Static fields like displayMode are excluded. The list is sorted with
		/// ContactData's own comparison and keyed by MemberName. OrderedDictionary.Add throws on a
		/// duplicate name, which is caught, so the method then returns null.
		/// </summary>
		public OrderedDictionary GetContactData(bool hideInvisibleFields, bool withCustomFields)
		{
			try
			{
				List<ContactData> privateFields = new List<ContactData>();
				FieldInfo[] fields = this.GetType().GetFields(
					BindingFlags.Instance | BindingFlags.NonPublic);
				foreach (FieldInfo fieldInfo in fields)
				{
					if (hideInvisibleFields && Utilities.StringArrayContains(invisiblePrivateFields, fieldInfo.Name))
						continue;
					ContactData privateField = new ContactData();
					privateField.MemberName = fieldInfo.Name;
					privateField.Type = fieldInfo.FieldType;
					// A body starting with the RTF header is converted to plain text through a
					// RichTextBox, so exports see text rather than RTF markup.
					if (fieldInfo.Name == "body")
					{
						string val = (string)fieldInfo.GetValue(this);
						if (val != null && val.StartsWith("{\\rtf"))
						{
							RichTextBox rtfBox = new RichTextBox();
							rtfBox.Rtf = val;
							val = rtfBox.Text;
						}
						privateField.Value = val;
					}
					else
						privateField.Value = fieldInfo.GetValue(this);
					privateFields.Add(privateField);
				}
				if (withCustomFields)
				{
					// Each custom field known to the model gets an entry. Its value stays null
					// when this contact has no value stored under the field's ItemId.
					foreach (CustomContactField cf in Model.Instance.GetCustomContactFields(false, false).Values)
					{
						ContactData privateField = new ContactData();
						privateField.MemberName = cf.Name + "(" + Strings.CUSTOM_FIELD + ")";
						privateField.Type = cf.Type;
						if (customValues != null && customValues.ContainsKey(cf.ItemId))
							privateField.Value = customValues[cf.ItemId];
						privateFields.Add(privateField);
					}
				}
				privateFields.Sort();
				OrderedDictionary fieldDict = new OrderedDictionary(privateFields.Count);
				foreach (ContactData privateField in privateFields)
					fieldDict.Add(privateField.MemberName, privateField);
				return fieldDict;
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
				return null;
			}
		}

		/// <summary>
		/// Uses a comma as the separator.
		/// </summary>
		public string GetMemberValuesCSV(bool hideInvisibleFields, bool withCustomFields)
		{
			return GetMemberValuesCSV(hideInvisibleFields, ",", withCustomFields);
		}

		/// <summary>
		/// Writes one masked value per entry of GetContactData in its sorted order. Other fields
		/// get a separator unless they are the last entry, but body always gets one. For entries a,
		/// body and c the result is "a,body,c". If body sorts last, the row is "a,c,body," with a
		/// trailing separator. Returns an empty string when data is null. On an exception it
		/// returns whatever had been built so far.
		/// </summary>
		public string GetMemberValuesCSV(bool hideInvisibleFields, string separator, bool withCustomFields)
		{
			StringBuilder retval = new StringBuilder();
			try
			{
				OrderedDictionary data = GetContactData(hideInvisibleFields, withCustomFields);
				// Counts every entry, body included, so the last-entry check compares against the
				// full data.Count.
				int i = 0;
				if (data != null)
					foreach (ContactData privateField in data.Values)
					{
						if (privateField.MemberName == "body")
						{
							if (privateField.Value != null)
							{
								if (privateField.Value.ToString().StartsWith("{\\rtf"))
								{
									RichTextBox rtfBox = new RichTextBox();
									rtfBox.Rtf = privateField.Value.ToString();
									retval.Append(Contact.MaskField(rtfBox.Text)).Append(separator);
								}
								else
									retval.Append(Contact.MaskField(privateField.Value.ToString())).Append(separator);
							}
							else
								retval.Append(Contact.MaskField("")).Append(separator);
						}
						else
						{
							if (privateField.Value != null)
								retval.Append(Contact.MaskField(privateField.Value.ToString()));
							else
								retval.Append(Contact.MaskField(""));
							if (i < data.Count - 1)
								retval.Append(separator);
						}
						++i;
					}
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
			}
			return retval.ToString();
		}

		/// <summary>
		/// German formal greeting. A known gender needs both names. For example, Female with first
		/// name A and last name B gives "Sehr geehrte A B,". Without a gender both names give the
		/// neutral "Sehr geehrte(r) A B,". A last name alone gives the "Herr / Frau" form.
		/// Otherwise the general "Damen und Herren" line is returned.
		/// </summary>
		public string AutoSalutationDeOfficial
		{
			get
			{
				if (gender != GenderBender.Unknown && !String.IsNullOrEmpty(firstname) && !String.IsNullOrEmpty(lastname))
					if (gender == GenderBender.Female)
						return "Sehr geehrte " + firstname + " " + lastname + ",";
					else
						return "Sehr geehrter " + firstname + " " + lastname + ",";
				else if (!String.IsNullOrEmpty(firstname) && !String.IsNullOrEmpty(lastname))
					return "Sehr geehrte(r) " + firstname + " " + lastname + ",";
				else if (!String.IsNullOrEmpty(lastname))
					return "Sehr geehrte(r) Herr / Frau " + lastname + ",";
				else
					return "Sehr geehrte Damen und Herren,";
			}
		}

		/// <summary>
		/// English formal greeting. Unlike the German form, a known gender needs only the last
		/// name: Female with last name B gives "Dear Ms B,". It falls back to full name, then
		/// "Mr/Ms" plus last name, then "Dear Sir/Madam,".
		/// </summary>
		public string AutoSalutationEnOfficial
		{
			get
			{
				if (gender != GenderBender.Unknown && !String.IsNullOrEmpty(lastname))
					if (gender == GenderBender.Female)
						return "Dear Ms " + lastname + ",";
					else
						return "Dear Mr " + lastname + ",";
				else if (!String.IsNullOrEmpty(firstname) && !String.IsNullOrEmpty(lastname))
					return "Dear " + firstname + " " + lastname + ",";
				else if (!String.IsNullOrEmpty(lastname))
					return "Dear Mr/Ms " + lastname + ",";
				else
					return "Dear Sir/Madam,";
			}
		}

		/// <summary>
		/// A first name always wins, regardless of gender. Only without one does a known gender
		/// plus last name give "Hallo Frau B," or "Hallo Herr B,".
		/// </summary>
		public string AutoSalutationDePersonal
		{
			get
			{
				if (!String.IsNullOrEmpty(firstname))
					return "Hallo " + firstname + ",";
				else if (gender != GenderBender.Unknown && !String.IsNullOrEmpty(lastname))
					if (gender == GenderBender.Female)
						return "Hallo Frau " + lastname + ",";
					else
						return "Hallo Herr " + lastname + ",";
				else
					return "Hallo,";
			}
		}

		/// <summary>
		/// Same precedence as the German personal form. First name A gives "Dear A,". A known
		/// gender with last name B gives "Dear Ms B," or "Dear Mr B,". The last resort is "Hello,".
		/// </summary>
		public string AutoSalutationEnPersonal
		{
			get
			{
				if (!String.IsNullOrEmpty(firstname))
					return "Dear " + firstname + ",";
				else if (gender != GenderBender.Unknown && !String.IsNullOrEmpty(lastname))
					if (gender == GenderBender.Female)
						return "Dear Ms " + lastname + ",";
					else
						return "Dear Mr " + lastname + ",";
				else
					return "Hello,";
			}
		}

		/// <summary>
		/// Lists the non-empty numbers with fixed English labels in a set order. A ", " is inserted
		/// only when the text so far ends with ")", which holds after any earlier entry. Primary
		/// "1" and business "2" give "1 (Primary), 2 (Business)". The fax number is not part of
		/// this line.
		/// </summary>
		public string PhoneTextLine
		{
			get
			{
				StringBuilder result = new StringBuilder();
				if (primaryTelephoneNumber != null && primaryTelephoneNumber != "")
					result.Append(primaryTelephoneNumber).
						Append(" (").Append("Primary").Append(")");
				if (businessTelephoneNumber != null && businessTelephoneNumber != "")
				{
					if (result.ToString().EndsWith(")"))
						result.Append(", ");
					result.Append(businessTelephoneNumber).
						Append(" (").Append("Business").Append(")");
				}
				if (businessMobileTelephoneNumber != null && businessMobileTelephoneNumber != "")
				{
					if (result.ToString().EndsWith(")"))
						result.Append(", ");
					result.Append(businessMobileTelephoneNumber).
						Append(" (").Append("Business mobile").Append(")");
				}
				if (privateTelephoneNumber != null && privateTelephoneNumber != "")
				{
					if (result.ToString().EndsWith(")"))
						result.Append(", ");
					result.Append(privateTelephoneNumber).
						Append(" (").Append("Private").Append(")");
				}
				if (privateMobileTelephoneNumber != null && privateMobileTelephoneNumber != "")
				{
					if (result.ToString().EndsWith(")"))
						result.Append(", ");
					result.Append(privateMobileTelephoneNumber).
						Append(" (").Append("Private mobile").Append(")");
				}
				if (carTelephoneNumber != null && carTelephoneNumber != "")
				{
					if (result.ToString().EndsWith(")"))
						result.Append(", ");
					result.Append(carTelephoneNumber).
						Append(" (").Append("Car phone").Append(")");
				}
				if (pagerNumber != null && pagerNumber != "")
				{
					if (result.ToString().EndsWith(")"))
						result.Append(", ");
					result.Append(pagerNumber).
						Append(" (").Append("Pager").Append(")");
				}
				return result.ToString();
			}
		}

		/// <summary>
		/// Joins the non-empty addresses with ", ". The result is empty when all three are null or
		/// empty.
		/// </summary>
		public string MailTextLine
		{
			get
			{
				StringBuilder result = new StringBuilder();
				if (email1Address != null && email1Address != "")
					result.Append(email1Address);
				if (email2Address != null && email2Address != "")
				{
					if (result.Length > 0)
						result.Append(", ");
					result.Append(email2Address);
				}
				if (email3Address != null && email3Address != "")
				{
					if (result.Length > 0)
						result.Append(", ");
					result.Append(email3Address);
				}

				return result.ToString();
			}
		}


		/// <summary>
		/// True as soon as any one of the six business address parts is non-empty. This differs
		/// from PrivateAddressInfoFilled, which measures formatted text.
		/// </summary>
		public bool BusinessAddressInfoFilled
		{
			get
			{
				if ((businessAddressStreet != null && businessAddressStreet != "") ||
						(businessAddressPostalCode != null && businessAddressPostalCode != "") ||
						(businessAddressCity != null && businessAddressCity != "") ||
						(businessAddressPostOfficeBox != null && businessAddressPostOfficeBox != "") ||
						(businessAddressCountry != null && businessAddressCountry != "") ||
						(businessAddressState != null && businessAddressState != ""))
					return true;
				else
					return false;
			}
		}

		/// <summary>
		/// Layout depends on the culture string. "de…" puts postal code before city. "en-GB" gives
		/// one part per line. Any other culture puts city, state and postal code on one line when
		/// the state is 1–3 characters. For example, city X, state CA and code 1 give "X CA 1".
		/// Null parts become empty text, so blank lines are kept, and the post-office-box line
		/// appears only when that field is set.
		/// </summary>
		public string BusinessAddressInfo
		{
			get
			{
				string result = "";

				if (Model.CurrentCulture.ToString().StartsWith("de"))
				{
					result += (businessAddressStreet + "\r\n");
					if (!String.IsNullOrEmpty(businessAddressPostOfficeBox))
						result += Strings.CONTACT_POST_BOX + ": " + businessAddressPostOfficeBox + "\r\n";
					result += (businessAddressPostalCode + " " + businessAddressCity + "\r\n");
					result += (businessAddressState + "\r\n" + businessAddressCountry + "\r\n");
				}
				else if (Model.CurrentCulture.ToString() == "en-GB")
				{
					result += (businessAddressStreet + "\r\n");
					if (!String.IsNullOrEmpty(businessAddressPostOfficeBox))
						result += Strings.CONTACT_POST_BOX + ": " + businessAddressPostOfficeBox + "\r\n";
					result += (businessAddressCity + "\r\n");
					result += (businessAddressState + "\r\n");
					result += (businessAddressPostalCode + "\r\n");
					result += (businessAddressCountry + "\r\n");
				}
				else
				{
					result += (businessAddressStreet + "\r\n");
					if (!String.IsNullOrEmpty(businessAddressPostOfficeBox))
						result += Strings.CONTACT_POST_BOX + ": " + businessAddressPostOfficeBox + "\r\n";
					if (!String.IsNullOrEmpty(businessAddressState) && businessAddressState.Length <= 3)
						result += (businessAddressCity + " " + businessAddressState + " " + businessAddressPostalCode + "\r\n");
					else
					{
						result += (businessAddressCity + "\r\n");
						result += (businessAddressState + " " + businessAddressPostalCode + "\r\n");
					}
					result += (businessAddressCountry + "\r\n");
				}

				return result;
			}
		}

		public string FirstName
		{
			get { return firstname; }
			set { firstname = value; }
		}

		public string LastName
		{
			get { return lastname; }
			set { lastname = value; }
		}

		public string CategoryId
		{
			get { return categoryId; }
			set { categoryId = value; }
		}

		public bool IsPrivate
		{
			get { return isPrivate; }
			set { isPrivate = value; }
		}

		public string Body
		{
			get { return body; }
			set { body = value; }
		}

		public string Title
		{
			get { return title; }
			set { title = value; }
		}

		public string Salutation
		{
			get { return salutation; }
			set { salutation = value; }
		}

		public string WebPage
		{
			get { return webPage; }
			set { webPage = value; }
		}

		public string Language
		{
			get { return language; }
			set { language = value; }
		}

		public string Hobby
		{
			get { return hobby; }
			set { hobby = value; }
		}

		public string CompanyName
		{
			get { return companyName; }
			set { companyName = value; }
		}

		public string JobTitle
		{
			get { return jobTitle; }
			set { jobTitle = value; }
		}

		public string Department
		{
			get { return department; }
			set { department = value; }
		}

		public GenderBender Gender
		{
			get { return gender; }
			set { gender = value; }
		}

		public DateTime Birthday
		{
			get { return birthday; }
			set { birthday = value; }
		}

		public string BirthdayAppoId
		{
			get { return birthdayAppoId; }
			set { birthdayAppoId = value; }
		}

		public string BusinessAddressCity
		{
			get { return businessAddressCity; }
			set { businessAddressCity = value; }
		}

		public string BusinessAddressCountry
		{
			get { return businessAddressCountry; }
			set { businessAddressCountry = value; }
		}

		public string BusinessAddressPostalCode
		{
			get { return businessAddressPostalCode; }
			set { businessAddressPostalCode = value; }
		}

		public string BusinessAddressPostOfficeBox
		{
			get { return businessAddressPostOfficeBox; }
			set { businessAddressPostOfficeBox = value; }
		}

		public string BusinessAddressState
		{
			get { return businessAddressState; }
			set { businessAddressState = value; }
		}

		public string BusinessAddressStreet
		{
			get { return businessAddressStreet; }
			set { businessAddressStreet = value; }
		}

		/// <summary>
		/// The empty "de" layout and the layout for other cultures each leave a single space after
		/// CRLFs are removed, which is why the test is Length &gt; 1. A single-character value can
		/// therefore count as empty. For example, city "X" alone in "en-GB" gives length 1, so the
		/// result is false.
		/// </summary>
		public bool PrivateAddressInfoFilled
		{
			get
			{
				string buf = PrivateAddressInfo.Replace("\r\n", "");
				return buf.Length > 1;
			}
		}

		/// <summary>
		/// Same culture rules as BusinessAddressInfo, but without a post-office-box line.
		/// </summary>
		public string PrivateAddressInfo
		{
			get
			{
				string result = "";

				if (Model.CurrentCulture.ToString().StartsWith("de"))
				{
					result += (privateAddressStreet + "\r\n");
					result += (privateAddressPostalCode + " " + privateAddressCity + "\r\n");
					result += (privateAddressState + "\r\n");
					result += (privateAddressCountry + "\r\n");
				}
				else if (Model.CurrentCulture.ToString() == "en-GB")
				{
					result += (privateAddressStreet + "\r\n");
					result += (privateAddressCity + "\r\n");
					result += (privateAddressState + "\r\n");
					result += (privateAddressPostalCode + "\r\n");
					result += (privateAddressCountry + "\r\n");
				}
				else
				{
					result += (privateAddressStreet + "\r\n");
					if (!String.IsNullOrEmpty(privateAddressState) && privateAddressState.Length <= 3)
						result += (privateAddressCity + " " + privateAddressState + " " + privateAddressPostalCode + "\r\n");
					else
					{
						result += (privateAddressCity + "\r\n");
						result += (privateAddressState + " " + privateAddressPostalCode + "\r\n");
					}
					result += (privateAddressCountry + "\r\n");
				}

				return result;
			}
		}

		public string PrivateAddressCity
		{
			get { return privateAddressCity; }
			set { privateAddressCity = value; }
		}

		public string PrivateAddressCountry
		{
			get { return privateAddressCountry; }
			set { privateAddressCountry = value; }
		}

		public string PrivateAddressPostalCode
		{
			get { return privateAddressPostalCode; }
			set { privateAddressPostalCode = value; }
		}

		public string PrivateAddressState
		{
			get { return privateAddressState; }
			set { privateAddressState = value; }
		}

		public string PrivateAddressStreet
		{
			get { return privateAddressStreet; }
			set { privateAddressStreet = value; }
		}

		/// <summary>
		/// Produces "label: value" lines in the order that FillFromPhoneNumbersPrivate expects.
		/// Changing a label, its ": " suffix or the line order breaks that parser.
		/// </summary>
		public string PhoneNumbersPrivateInfo
		{
			get
			{
				string result = "";

				result += Strings.CONTACT_PRIMARY_TELEPHONE + ": " + primaryTelephoneNumber + "\r\n";
				result += Strings.CONTACT_PRIVATE_TELEPHONE + ": " + privateTelephoneNumber + "\r\n";
				result += Strings.CONTACT_PRIVATE_MOBILE_TELEPHONE + ": " + privateMobileTelephoneNumber + "\r\n";

				return result;
			}
		}

		public string PrimaryTelephoneNumber
		{
			get { return primaryTelephoneNumber; }
			set { primaryTelephoneNumber = value; }
		}

		/// <summary>
		/// The property name differs from the field. Reflection-based exports use the field name
		/// privateTelephoneNumber.
		/// </summary>
		public string PrivatePhoneNumber
		{
			get { return privateTelephoneNumber; }
			set { privateTelephoneNumber = value; }
		}

		public string PrivateMobileTelephoneNumber
		{
			get { return privateMobileTelephoneNumber; }
			set { privateMobileTelephoneNumber = value; }
		}

		/// <summary>
		/// Five "label: value" lines, read back by position in FillFromPhoneNumbersBusiness.
		/// </summary>
		public string PhoneNumbersBusinessInfo
		{
			get
			{
				string result = "";

				result += Strings.CONTACT_BUSINESS_TELEPHONE + ": " + businessTelephoneNumber + "\r\n";
				result += Strings.CONTACT_BUSINESS_FAX + ": " + businessFaxNumber + "\r\n";
				result += Strings.CONTACT_BUSINESS_MOBILE_TELEPHONE + ": " + businessMobileTelephoneNumber + "\r\n";
				result += Strings.CONTACT_CAR_TELEPHONE + ": " + carTelephoneNumber + "\r\n";
				result += Strings.CONTACT_PAGER + ": " + pagerNumber + "\r\n";

				return result;
			}
		}

		public string BusinessFaxNumber
		{
			get { return businessFaxNumber; }
			set { businessFaxNumber = value; }
		}

		public string BusinessMobileTelephoneNumber
		{
			get { return businessMobileTelephoneNumber; }
			set { businessMobileTelephoneNumber = value; }
		}

		public string BusinessTelephoneNumber
		{
			get { return businessTelephoneNumber; }
			set { businessTelephoneNumber = value; }
		}

		public string CarTelephoneNumber
		{
			get { return carTelephoneNumber; }
			set { carTelephoneNumber = value; }
		}

		public string PagerNumber
		{
			get { return pagerNumber; }
			set { pagerNumber = value; }
		}

		/// <summary>
		/// Always three CRLF-terminated lines, with null addresses as empty lines. This is the
		/// layout FillFromEmails splits.
		/// </summary>
		public string EmailsInfo
		{
			get
			{
				string result = "";

				result += email1Address + "\r\n";
				result += email2Address + "\r\n";
				result += email3Address + "\r\n";

				return result;
			}
		}

		public string Email1Address
		{
			get { return email1Address; }
			set { email1Address = value; }
		}

		public string Email2Address
		{
			get { return email2Address; }
			set { email2Address = value; }
		}

		public string Email3Address
		{
			get { return email3Address; }
			set { email3Address = value; }
		}

		public string PhoneChatInfo
		{
			get { return phoneChatInfo; }
			set { phoneChatInfo = value; }
		}

		public override string ToString()
		{
			return GetDisplayName();
		}

		/// <summary>
		/// Returns "" if displayMode holds a value matched by no case. In the company modes a
		/// missing company is marked with "[?] " before the name. CompanyLastNameFirstName appends
		/// the person's name: company C, last name B and first name A give "C - B, A".
		/// </summary>
		public string GetDisplayName()
		{
			string result = "";
			switch (displayMode)
			{
				case ContactDisplayModes.LastNameFirstName:
					if (!String.IsNullOrEmpty(firstname))
						result = lastname + ", " + firstname;
					else
						result = lastname;
					break;
				case ContactDisplayModes.Company:
					if (!String.IsNullOrEmpty(companyName))
						result = companyName;
					else if (!String.IsNullOrEmpty(firstname))
						result = "[?] " + lastname + ", " + firstname;
					else
						result = "[?] " + lastname;
					break;
				case ContactDisplayModes.CompanyLastNameFirstName:
					if (!String.IsNullOrEmpty(companyName))
						result = companyName;
					else if (!String.IsNullOrEmpty(firstname))
						result = "[?] " + lastname + ", " + firstname;
					else
						result = "[?] " + lastname;
					if (!String.IsNullOrEmpty(companyName) && (!String.IsNullOrEmpty(lastname) || !String.IsNullOrEmpty(firstname)))
					{
						if (!String.IsNullOrEmpty(firstname))
							result += " - " + lastname + ", " + firstname;
						else
							result += " - " + lastname;
					}
					break;
			}
			return result;
		}

		/// <summary>
		/// Splits on CRLF and takes each line's text after the label's length plus 2, the ": "
		/// separator. The label text itself is not checked, only its length. A null input, fewer
		/// than three lines, or a line shorter than its label throws and is logged. Fields assigned
		/// before the failure keep their new values.
		/// </summary>
		public void FillFromPhoneNumbersPrivate(string phoneNumbersPrivate)
		{
			try
			{
				string[] tokens = phoneNumbersPrivate.Split(new string[] { "\r\n" }, StringSplitOptions.None);
				primaryTelephoneNumber = tokens[0].Substring(Strings.CONTACT_PRIMARY_TELEPHONE.Length + 2);
				privateTelephoneNumber = tokens[1].Substring(Strings.CONTACT_PRIVATE_TELEPHONE.Length + 2);
				privateMobileTelephoneNumber = tokens[2].Substring(Strings.CONTACT_PRIVATE_MOBILE_TELEPHONE.Length + 2);
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
			}
		}

		/// <summary>
		/// Same parsing as the private variant over five lines in PhoneNumbersBusinessInfo order. A
		/// failure part-way leaves the earlier fields already overwritten.
		/// </summary>
		public void FillFromPhoneNumbersBusiness(string phoneNumbersBusiness)
		{
			try
			{
				string[] tokens = phoneNumbersBusiness.Split(new string[] { "\r\n" }, StringSplitOptions.None);
				businessTelephoneNumber = tokens[0].Substring(Strings.CONTACT_BUSINESS_TELEPHONE.Length + 2);
				businessFaxNumber = tokens[1].Substring(Strings.CONTACT_BUSINESS_FAX.Length + 2);
				businessMobileTelephoneNumber = tokens[2].Substring(Strings.CONTACT_BUSINESS_MOBILE_TELEPHONE.Length + 2);
				carTelephoneNumber = tokens[3].Substring(Strings.CONTACT_CAR_TELEPHONE.Length + 2);
				pagerNumber = tokens[4].Substring(Strings.CONTACT_PAGER.Length + 2);
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
			}
		}

		/// <summary>
		/// Missing lines leave the matching address unchanged rather than clearing it. The trailing
		/// CRLF from EmailsInfo yields a fourth, empty token, which is ignored.
		/// </summary>
		public void FillFromEmails(string emails)
		{
			try
			{
				string[] tokens = emails.Split(new string[] { "\r\n" }, StringSplitOptions.None);
				if (tokens.Length > 0)
					email1Address = tokens[0];
				if (tokens.Length > 1)
					email2Address = tokens[1];
				if (tokens.Length > 2)
					email3Address = tokens[2];
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
			}

		}

		/// <summary>
		/// Uses culture-sensitive string comparison on LastName. A contact without a last name
		/// sorts before one with a name, and two without are equal. A non-Contact or null argument
		/// throws inside the try and is reported as 1.
		/// </summary>
		public int CompareTo(object obj)
		{
			try
			{
				Contact otherContact = (Contact)obj;
				if (this.LastName != null && otherContact.LastName != null)
					return this.LastName.CompareTo(otherContact.LastName);
				else if (this.LastName != null && otherContact.LastName == null)
					return 1;
				else if (this.LastName == null && otherContact.LastName == null)
					return 0;
				return -1;
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
				return 1;
			}
		}

		/// <summary>
		/// Creates a contact with a fresh id. A later address or number of the same type overwrites
		/// an earlier one. Fields the card lacks are set to defaults: default category, Unknown
		/// gender, and empty hobby, salutation and title. If any card member used here is null or a
		/// cast fails, the exception is logged and null is returned.
		/// </summary>
		public static Contact FromvCard(vCard card, User user)
		{
			try
			{
				Contact contact = new Contact(InfoItem.CreateId());
				contact.archived = false;

				contact.birthday = card.BirthDay.Date;
				contact.body = card.Note.Text;

				foreach (PDIDeliveryAddress addr in card.Addresses)
				{
					if (addr.AddressType == DeliveryAddressType.Work)
					{
						contact.businessAddressCity = addr.Locality;
						contact.businessAddressCountry = addr.Country;
						contact.businessAddressPostalCode = addr.PostalCode;
						contact.businessAddressPostOfficeBox = addr.PostOffice;
						contact.businessAddressState = addr.Region;
						contact.businessAddressStreet = addr.Street;
					}
					else if (addr.AddressType == DeliveryAddressType.Home)
					{
						contact.privateAddressCity = addr.Locality;
						contact.privateAddressCountry = addr.Country;
						contact.privateAddressPostalCode = addr.PostalCode;
						contact.privateAddressState = addr.Region;
						contact.privateAddressStreet = addr.Street;
					}
				}

				// A number with no type maps to the private phone, and unlisted types are ignored.
				foreach (PDITelNumber telnum in card.TelNumbers)
				{
					if (telnum.NumberType == TelNumberType.Car)
						contact.carTelephoneNumber = telnum.Text;
					else if (telnum.NumberType == TelNumberType.BusCellular)
					{
						contact.businessMobileTelephoneNumber = telnum.Text;
					}
					else if (telnum.NumberType == TelNumberType.BusFax)
						contact.businessFaxNumber = telnum.Text;
					else if (telnum.NumberType == TelNumberType.HomeCellular)
						contact.privateMobileTelephoneNumber = telnum.Text;
					else if (telnum.NumberType == TelNumberType.Pager)
						contact.pagerNumber = telnum.Text;
					else if (telnum.NumberType == TelNumberType.BusVoice)
						contact.businessTelephoneNumber = telnum.Text;
					else if (telnum.NumberType == TelNumberType.None)
						contact.privateTelephoneNumber = telnum.Text;

					// Checked separately from the type, so a preferred number also fills the
					// primary number alongside its typed field.
					if (telnum.Preferred)
						contact.primaryTelephoneNumber = telnum.Text;
				}

				contact.categoryId = Strings.CAT_DEFAULT;
				contact.companyName = card.Organization.Company;
				contact.deleted = false;
				contact.department = card.Organization.Department;
				// Only the first three card addresses are taken. Each is cast to PDITextValue to
				// read its Text.
				if (card.EmailAddresses.Length > 0)
					contact.email1Address = ((PDITextValue)card.EmailAddresses[0]).Text;
				if (card.EmailAddresses.Length > 1)
					contact.email2Address = ((PDITextValue)card.EmailAddresses[1]).Text;
				if (card.EmailAddresses.Length > 2)
					contact.email3Address = ((PDITextValue)card.EmailAddresses[2]).Text;
				contact.firstname = card.CardName.GivenName;
				contact.gender = GenderBender.Unknown;
				contact.hobby = "";
				contact.isPrivate = false;
				contact.jobTitle = card.Title.Text;
				contact.language = card.Organization.Language;
				contact.lastname = card.CardName.FamilyName;
				contact.salutation = "";
				contact.title = "";
				contact.webPage = card.Url.Text;

				return contact;
			}
			catch (Exception ex)
			{
				EvbeBex.Debug.WriteLogLine(ex);
				return null;
			}
		}

		/// <summary>
		/// Loads a card from the file and converts it with FromvCard. Returns null if loading or
		/// conversion fails.
		/// </summary>
		public static Contact FromVcfFile(string importFileName, User actingUser)
		{

			try
			{
				vCard card = new vCard();
				card.LoadFromFile(importFileName);

				Contact savedContact = FromvCard(card, actingUser);
				return savedContact;
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
				return null;
			}
		}

		/// <summary>
		/// Writes a version 3.0 card with all three e-mail entries, both addresses and seven
		/// numbers, empty ones included. The first e-mail is marked preferred.
		/// primaryTelephoneNumber, department, notes and the private post-office box are not
		/// written. The file is overwritten with the system default encoding. Failures are only
		/// logged, so the caller gets no signal.
		/// </summary>
		public void ToVcf(string path)
		{
			try
			{
				devBiz.Groupware.vCard card = new devBiz.Groupware.vCard();
				card.Version.Text = "3.0";
				card.CardName.GivenName = this.firstname;
				card.CardName.FamilyName = this.lastname;
				card.FormattedName.Text = this.firstname + " " + this.lastname;
				card.Organization.Company = this.companyName;
				card.Title.Text = this.jobTitle;

				devBiz.Groupware.PDIEmailAddress em1 = new devBiz.Groupware.PDIEmailAddress();
				em1.Address = this.email1Address;
				em1.Preferred = true;
				devBiz.Groupware.PDIEmailAddress em2 = new devBiz.Groupware.PDIEmailAddress();
				em2.Address = this.email2Address;
				devBiz.Groupware.PDIEmailAddress em3 = new devBiz.Groupware.PDIEmailAddress();
				em3.Address = this.email3Address;
				devBiz.Groupware.PDIEmailAddress[] emails = { em1, em2, em3 };
				card.EmailAddresses = emails;

				PDIDeliveryAddress busAddr = new devBiz.Groupware.PDIDeliveryAddress();
				busAddr.AddressType = DeliveryAddressType.Work;
				busAddr.PostalCode = this.businessAddressPostalCode;
				busAddr.PostOffice = this.businessAddressPostOfficeBox;
				busAddr.Region = this.businessAddressState;
				busAddr.Street = this.businessAddressStreet;
				busAddr.Country = this.businessAddressCountry;
				busAddr.Locality = this.businessAddressCity;

				PDIDeliveryAddress privAddr = new devBiz.Groupware.PDIDeliveryAddress();
				privAddr.AddressType = DeliveryAddressType.Home;
				privAddr.PostalCode = this.privateAddressPostalCode;
				privAddr.Region = this.privateAddressState;
				privAddr.Street = this.privateAddressStreet;
				privAddr.Country = this.privateAddressCountry;
				privAddr.Locality = this.privateAddressCity;

				devBiz.Groupware.PDIDeliveryAddress[] addresses = { busAddr, privAddr };
				card.Addresses = addresses;

				// Written as a date-only value, so any time of day in birthday is dropped.
				card.BirthDay = new PDIDateTime(PDIDateTimeType.vDate);
				card.BirthDay.Date = this.birthday.Date;

				devBiz.Groupware.PDITelNumber carTel = new devBiz.Groupware.PDITelNumber();
				carTel.Number = this.carTelephoneNumber;
				carTel.NumberType = TelNumberType.Car;
				devBiz.Groupware.PDITelNumber priCell = new devBiz.Groupware.PDITelNumber();
				priCell.Number = this.privateMobileTelephoneNumber;
				priCell.NumberType = TelNumberType.HomeCellular;
				devBiz.Groupware.PDITelNumber busCell = new devBiz.Groupware.PDITelNumber();
				busCell.Number = this.businessMobileTelephoneNumber;
				busCell.NumberType = TelNumberType.BusCellular;
				devBiz.Groupware.PDITelNumber busFax = new devBiz.Groupware.PDITelNumber();
				busFax.Number = this.businessFaxNumber;
				busFax.NumberType = TelNumberType.BusFax;
				devBiz.Groupware.PDITelNumber priTel = new devBiz.Groupware.PDITelNumber();
				priTel.Number = this.privateTelephoneNumber;
				priTel.NumberType = TelNumberType.None;
				devBiz.Groupware.PDITelNumber pager = new devBiz.Groupware.PDITelNumber();
				pager.Number = this.pagerNumber;
				pager.NumberType = TelNumberType.Pager;
				devBiz.Groupware.PDITelNumber busTel = new devBiz.Groupware.PDITelNumber();
				busTel.Number = this.businessTelephoneNumber;
				busTel.NumberType = TelNumberType.BusVoice;

				devBiz.Groupware.PDITelNumber[] phones =
					{ carTel, priCell, busCell, busFax, priTel, pager, busTel };
				card.TelNumbers = phones;

				card.Title.Text = this.jobTitle;
				card.Url.Text = this.webPage;

				StreamWriter sw = new StreamWriter(path, false, System.Text.Encoding.Default);
				card.Save(sw);
				sw.Flush();
				sw.Close();
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
			}
		}

		/// <summary>
		/// MemberwiseClone is shallow. The clone shares the customValues dictionary and the
		/// contentHash object with the original, and only itemId is replaced. Changing one
		/// contact's custom values or hash array therefore also changes the other's.
		/// </summary>
		internal Contact CloneWithNewId()
		{
			try
			{
				Contact cloneContact = (Contact)this.MemberwiseClone();
				cloneContact.itemId = CreateId();
				return cloneContact;
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
				return null;
			}
		}


	}
}
