using System;
using System.IO;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace EvbeBex.ModelClasses
{
	public partial class Model : IXmlIO
	{
		private Todo ChangeTodoFromRemote(string userId, Todo localTodo, Todo remoteTodo)
		{
			try
			{
				User owner = GetUserForId(userId);
				localTodo.SetSubject(remoteTodo.RawSubject);
				localTodo.SetBody(remoteTodo.RawBody);
				localTodo.Priority = remoteTodo.Priority;
				localTodo.CategoryId = remoteTodo.CategoryId;
				localTodo.SetLocation(remoteTodo.RawLocation);
				localTodo.DoRemind = remoteTodo.DoRemind;
				localTodo.RemindTime = remoteTodo.RemindTime;
				localTodo.IsPrivate = remoteTodo.IsPrivate;
				localTodo.Deleted = remoteTodo.Deleted;
				localTodo.Archived = remoteTodo.Archived;
				localTodo.Deadline = remoteTodo.Deadline;
				localTodo.Done = remoteTodo.Done;
				// The content hash is rebuilt from the copied fields. TimeStamp and the last
				// modifier are copied only after this step, so the remote values are what remains,
				// whatever the hash step changes.
				localTodo.BuildContentHash(false, ActingUser);
				localTodo.TimeStamp = remoteTodo.TimeStamp;
				localTodo.LastModifiedByUserId = remoteTodo.LastModifiedByUserId;
				return localTodo;
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
				// Callers get null on failure here, whereas ChangeContactFromRemote returns the
				// partly updated local contact.
				return null;
			}
		}

		/// <summary>
		/// Builds a new local contact with the remote contact's ItemId, copies every field, and
		/// registers it with localUser. It returns null if any step throws.
		/// </summary>
		private Contact CreateContactFromRemote(User localUser, Contact remoteContact)
		{
			try
			{
				// Keeping the remote ItemId lets later updates for the same item find this contact
				// again.
				Contact localContact = new Contact(remoteContact.ItemId);
				localContact.Birthday = remoteContact.Birthday;
				localContact.BirthdayAppoId = remoteContact.BirthdayAppoId;
				localContact.Body = remoteContact.Body;
				localContact.BusinessAddressCity = remoteContact.BusinessAddressCity;
				localContact.BusinessAddressCountry = remoteContact.BusinessAddressCountry;
				localContact.BusinessAddressPostalCode = remoteContact.BusinessAddressPostalCode;
				localContact.BusinessAddressPostOfficeBox = remoteContact.BusinessAddressPostOfficeBox;
				localContact.BusinessAddressState = remoteContact.BusinessAddressState;
				localContact.BusinessAddressStreet = remoteContact.BusinessAddressStreet;
				localContact.BusinessFaxNumber = remoteContact.BusinessFaxNumber;
				localContact.BusinessMobileTelephoneNumber = remoteContact.BusinessMobileTelephoneNumber;
				localContact.BusinessTelephoneNumber = remoteContact.BusinessTelephoneNumber;
				localContact.CarTelephoneNumber = remoteContact.CarTelephoneNumber;
				localContact.CategoryId = remoteContact.CategoryId;
				localContact.CompanyName = remoteContact.CompanyName;
				localContact.Department = remoteContact.Department;
				localContact.Email1Address = remoteContact.Email1Address;
				localContact.Email2Address = remoteContact.Email2Address;
				localContact.Email3Address = remoteContact.Email3Address;
				localContact.FirstName = remoteContact.FirstName;
				localContact.Gender = remoteContact.Gender;
				localContact.Hobby = remoteContact.Hobby;
				localContact.IsPrivate = remoteContact.IsPrivate;
				localContact.JobTitle = remoteContact.JobTitle;
				localContact.Language = remoteContact.Language;
				localContact.LastName = remoteContact.LastName;
				localContact.PagerNumber = remoteContact.PagerNumber;
				localContact.PrimaryTelephoneNumber = remoteContact.PrimaryTelephoneNumber;
				localContact.PrivateAddressCity = remoteContact.PrivateAddressCity;
				localContact.PrivateAddressCountry = remoteContact.PrivateAddressCountry;
				localContact.PrivateAddressPostalCode = remoteContact.PrivateAddressPostalCode;
				localContact.PrivateAddressState = remoteContact.PrivateAddressState;
				localContact.PrivateAddressStreet = remoteContact.PrivateAddressStreet;
				localContact.PrivateMobileTelephoneNumber = remoteContact.PrivateMobileTelephoneNumber;
				localContact.PrivatePhoneNumber = remoteContact.PrivatePhoneNumber;
				localContact.Salutation = remoteContact.Salutation;
				localContact.Title = remoteContact.Title;
				localContact.WebPage = remoteContact.WebPage;
				localContact.Deleted = remoteContact.Deleted;
				localContact.Archived = remoteContact.Archived;
				localContact.PhoneChatInfo = remoteContact.PhoneChatInfo;
				localContact.CustomValues = remoteContact.CustomValues;
				// Unlike the change path, no TimeStamp or LastModifiedByUserId is copied here, so
				// the new contact keeps whatever its constructor and hash step set.
				localContact.BuildContentHash(false, ActingUser);
				// The contact is added only after its hash has been built, so it enters the user's
				// collection already hashed.
				localUser.AddContact(localContact, false, ActingUser);
				return localContact;
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
				return null;
			}
		}

		/// <summary>
		/// Same field copy as CreateContactFromRemote, but applied to an existing contact, followed
		/// by the remote TimeStamp and modifier.
		/// </summary>
		private Contact ChangeContactFromRemote(string userId, Contact localContact, Contact remoteContact)
		{
			try
			{
				User owner = GetUserForId(userId);
				localContact.Birthday = remoteContact.Birthday;
				localContact.BirthdayAppoId = remoteContact.BirthdayAppoId;
				localContact.Body = remoteContact.Body;
				localContact.BusinessAddressCity = remoteContact.BusinessAddressCity;
				localContact.BusinessAddressCountry = remoteContact.BusinessAddressCountry;
				localContact.BusinessAddressPostalCode = remoteContact.BusinessAddressPostalCode;
				localContact.BusinessAddressPostOfficeBox = remoteContact.BusinessAddressPostOfficeBox;
				localContact.BusinessAddressState = remoteContact.BusinessAddressState;
				localContact.BusinessAddressStreet = remoteContact.BusinessAddressStreet;
				localContact.BusinessFaxNumber = remoteContact.BusinessFaxNumber;
				localContact.BusinessMobileTelephoneNumber = remoteContact.BusinessMobileTelephoneNumber;
				localContact.BusinessTelephoneNumber = remoteContact.BusinessTelephoneNumber;
				localContact.CarTelephoneNumber = remoteContact.CarTelephoneNumber;
				localContact.CategoryId = remoteContact.CategoryId;
				localContact.CompanyName = remoteContact.CompanyName;
				localContact.Department = remoteContact.Department;
				localContact.Email1Address = remoteContact.Email1Address;
				localContact.Email2Address = remoteContact.Email2Address;
				localContact.Email3Address = remoteContact.Email3Address;
				localContact.FirstName = remoteContact.FirstName;
				localContact.Gender = remoteContact.Gender;
				localContact.Hobby = remoteContact.Hobby;
				localContact.IsPrivate = remoteContact.IsPrivate;
				localContact.JobTitle = remoteContact.JobTitle;
				localContact.Language = remoteContact.Language;
				localContact.LastName = remoteContact.LastName;
				localContact.PagerNumber = remoteContact.PagerNumber;
				localContact.PrimaryTelephoneNumber = remoteContact.PrimaryTelephoneNumber;
				localContact.PrivateAddressCity = remoteContact.PrivateAddressCity;
				localContact.PrivateAddressCountry = remoteContact.PrivateAddressCountry;
				localContact.PrivateAddressPostalCode = remoteContact.PrivateAddressPostalCode;
				localContact.PrivateAddressState = remoteContact.PrivateAddressState;
				localContact.PrivateAddressStreet = remoteContact.PrivateAddressStreet;
				localContact.PrivateMobileTelephoneNumber = remoteContact.PrivateMobileTelephoneNumber;
				localContact.PrivatePhoneNumber = remoteContact.PrivatePhoneNumber;
				localContact.Salutation = remoteContact.Salutation;
				localContact.Title = remoteContact.Title;
				localContact.WebPage = remoteContact.WebPage;
				localContact.Deleted = remoteContact.Deleted;
				localContact.Archived = remoteContact.Archived;
				localContact.PhoneChatInfo = remoteContact.PhoneChatInfo;
				localContact.CustomValues = remoteContact.CustomValues;
				// The remote TimeStamp and modifier are copied after the hash step, so they stay
				// as the remote side set them.
				localContact.BuildContentHash(false, ActingUser);
				localContact.TimeStamp = remoteContact.TimeStamp;
				localContact.LastModifiedByUserId = remoteContact.LastModifiedByUserId;
				return localContact;
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
				// On an error the caller still gets the local contact, possibly with only some
				// fields copied.
				return localContact;
			}
		}

		/// <summary>
		/// Hands the contacts of the users being removed to moveToUser and returns a ModelContent
		/// that records the move. It returns null if either argument is null or if something
		/// throws.
		/// </summary>
		public ModelContent MoveContacts(List<User> deleteUsers, User moveToUser, Boolean invokeDelegate)
		{
			ModelContent wasContent = null;
			try
			{
				wasContent = new ModelContent();

				// wasContent has already been created, but it is dropped here, and null is
				// returned for missing input.
				if ((deleteUsers == null) || (moveToUser == null))
					return null;

				foreach (User fromUser in deleteUsers)
				{
					foreach (Contact c in fromUser.contacts.Values)
					{
						// Deleted and private contacts are not added to the target user.
						if ((!c.Deleted) && (!c.IsPrivate))
						{
							moveToUser.AddContact(c, false, ActingUser);
						}
						// This runs for every contact, deleted and private ones included, so the
						// returned content lists them all under moveToUser.
						wasContent.AddContact(moveToUser, c, ActingUser);
					}
				}

				// The hash is rebuilt once after all additions, not once per contact.
				moveToUser.BuildContactsContentHash(false, ActingUser);

				// The listeners are told only if a delegate exists and the caller asked for the
				// notification.
				if (modelChangedDelegate != null)
				{
					if (invokeDelegate)
					{
						modelChangedDelegate.Invoke();
					}
				}

				return wasContent;
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);

				return null;
			}
		}

		/// <summary>
		/// Shifts the main view to the week containing visibleTime, but only when visibleTime lies
		/// outside the current range. The length of the range is kept, with a minimum of one week.
		/// </summary>
		public void ChangeMainViewTimeRange(DateTime visibleTime, Boolean invokeModelChanged)
		{
			// The upper bound is 23:59 of the last visible day. For example, if the view runs from
			// Monday the 1st to Sunday the 7th, 7th 23:59 still counts as inside and the 8th at
			// 00:00 triggers a shift.
			if ((visibleTime < mainViewStart.Date) || (visibleTime > mainViewEnd.Date.AddDays(1).AddMinutes(-1)))
			{
				// The range length is counted in whole days, both ends included. Mon 1st to Sun
				// 7th gives 6 + 1 = 7, and a two-week view gives 14.
				int daysOfWeek = (int)(mainViewEnd.Date - mainViewStart.Date).TotalDays + 1;

				// The new start comes from Utilities.GetWeekStartBeforeDate, and the end is
				// measured from it.
				mainViewStart = Utilities.GetWeekStartBeforeDate(visibleTime);

				// Views of seven days or fewer always become one full week, start + 6. A 14-day
				// view keeps its length: end = start + 13.
				if (daysOfWeek <= 7)
					mainViewEnd = mainViewStart.AddDays(6);
				else
					mainViewEnd = mainViewStart.AddDays(daysOfWeek - 1);

				if ((invokeModelChanged) && (modelChangedDelegate != null))
				{
					modelChangedDelegate.Invoke();
				}
			}
		}

		/// <summary>
		/// Sets the range exactly as given, with no checks that newStart is before newEnd and no
		/// rounding to weeks.
		/// </summary>
		public void ChangeMainViewTimeRange(DateTime newStart, DateTime newEnd, Boolean invokeModelChanged)
		{
			mainViewStart = newStart;
			mainViewEnd = newEnd;

			if ((invokeModelChanged) && (modelChangedDelegate != null))
			{
				modelChangedDelegate.Invoke();
			}
		}

		/// <summary>
		/// Stores the ids of the currently displayed user panels in mainViewStates and writes it
		/// with BinaryFormatter to mainViewStates_&lt;ActingUser id&gt;. Errors are only logged.
		/// </summary>
		public void SaveMainViewStates(String dataBaseDir)
		{
			try
			{
				// The id list is rebuilt from scratch, so panels that have been removed do not
				// linger in the saved state.
				mainViewStates.displayUserIds = new List<string>();

				foreach (User userPanel in mainViewDisplayedUsers.Values)
				{
					mainViewStates.displayUserIds.Add(userPanel.ItemId);
				}

				// The file name carries the acting user's id. LoadMainViewStates must be given the
				// same id to find the file again.
				String mainViewStatesFileName = dataBaseDir + "\\mainViewStates_" + ActingUser.ItemId;

				IFormatter serializeFormatter = new BinaryFormatter();

				Stream serializeStream = new FileStream(mainViewStatesFileName, FileMode.Create, FileAccess.Write, FileShare.None);

				serializeFormatter.Serialize(serializeStream, mainViewStates);

				serializeStream.Close();
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
			}
		}

		/// <summary>
		/// Restores mainViewStates for loadUserId and re-adds its saved users to the displayed
		/// panels. If there is no file or reading fails, fresh default states are used instead.
		/// </summary>
		public void LoadMainViewStates(String dataBaseDir, String loadUserId)
		{
			try
			{
				// Uses the same path pattern as SaveMainViewStates.
				String mainViewStatesFileName = dataBaseDir + "\\mainViewStates_" + loadUserId;

				if (File.Exists(mainViewStatesFileName))
				{
					IFormatter deSerializeFormatter = new BinaryFormatter();

					Stream deSerializeStream = new FileStream(mainViewStatesFileName, FileMode.Open, FileAccess.Read, FileShare.Read);

					// Stored type names are resolved through SerializationBinder21To22 while the
					// file is read.
					deSerializeFormatter.Binder = new GartarelV21.SerializationBinder21To22();

					mainViewStates = (MainViewStates)deSerializeFormatter.Deserialize(deSerializeStream);

					deSerializeStream.Close();

					User p;

					// Each saved id is looked up in the current model and added to the displayed
					// users.
					foreach (String id in mainViewStates.displayUserIds)
					{
						p = GetUserForId(id);

						// Users that are already displayed are skipped, so a reload does not add
						// duplicate panels.
						if (!mainViewDisplayedUsers.Contains(p.ItemId))
						{
							mainViewDisplayedUsers.Add(p.ItemId, p);
						}
					}
				}
				else
				{
					// With no saved file, the view starts from default states, and the displayed
					// users are left untouched.
					mainViewStates = new MainViewStates();
				}
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);

				// Any failure while reading or restoring falls back to default states. Users added
				// before the failure stay displayed.
				mainViewStates = new MainViewStates();
			}
		}

		/// <summary>
		/// Adds a user panel to the main view. Null users and users already displayed are ignored.
		/// </summary>
		public void AddLargeViewUserPanels(User user, Boolean invokeModelChanged)
		{
			if ((user == null) || (mainViewDisplayedUsers.Contains(user.ItemId)))
				return;

			mainViewDisplayedUsers.Add(user.ItemId, user);

			if ((invokeModelChanged) && (modelChangedDelegate != null))
			{
				modelChangedDelegate.Invoke();
			}
		}

		/// <summary>
		/// Removes a user panel. It does nothing for null users or users not shown, and it rebuilds
		/// the collection's content hash for actingUser after the removal.
		/// </summary>
		public void RemoveLargeViewUserPanels(User user, Boolean invokeModelChanged, User actingUser)
		{
			if ((user == null) || (!mainViewDisplayedUsers.Contains(user.ItemId)))
				return;

			mainViewDisplayedUsers.Remove(user.ItemId);

			mainViewDisplayedUsers.BuildContentHash(false, actingUser);

			if ((invokeModelChanged) && (modelChangedDelegate != null))
			{
				modelChangedDelegate.Invoke();
			}
		}

		/// <summary>
		/// Replaces both category tables with fresh defaults, dropping any existing entries. Each
		/// category is stored twice, under an English key and a German key, with the same display
		/// string, color and image, so lookups by either key find the same settings.
		/// </summary>
		public void CreateDefaultCategories()
		{
			appointmentCategories = new OrderedDictionary();

			// Appointment categories are added in a fixed order, and OrderedDictionary keeps that
			// insertion order for later enumeration.
			Category c = new Category("Default", EvbeBex.Resources.Strings.CAT_DEFAULT, Color.FromArgb(189, 224, 103), EvbeBex.Resources.Categories.Images.ATTACH_16, 0);
			appointmentCategories.Add("Default", c);
			c = new Category("Standard", EvbeBex.Resources.Strings.CAT_DEFAULT, Color.FromArgb(189, 224, 103), EvbeBex.Resources.Categories.Images.ATTACH_16, 0);
			appointmentCategories.Add("Standard", c);

			Category business = new Category("Business", EvbeBex.Resources.Strings.CAT_BUSINESS, Color.FromArgb(150, 191, 241), EvbeBex.Resources.Categories.Images.ADMINISTRATOR_16, 0);
			appointmentCategories.Add("Business", business);
			business = new Category("Geschäftlich", EvbeBex.Resources.Strings.CAT_BUSINESS, Color.FromArgb(150, 191, 241), EvbeBex.Resources.Categories.Images.ADMINISTRATOR_16, 0);
			appointmentCategories.Add("Geschäftlich", business);

			Category phonecall = new Category("Phonecall", EvbeBex.Resources.Strings.CAT_PHONECALL, Color.FromArgb(137, 138, 139), EvbeBex.Resources.Categories.Images.TELEPHONE_16, 1);
			appointmentCategories.Add("Phonecall", phonecall);
			phonecall = new Category("Anruf", EvbeBex.Resources.Strings.CAT_PHONECALL, Color.FromArgb(137, 138, 139), EvbeBex.Resources.Categories.Images.TELEPHONE_16, 1);
			appointmentCategories.Add("Anruf", phonecall);

			Category visit = new Category("Visit", EvbeBex.Resources.Strings.CAT_VISIT, Color.FromArgb(126, 208, 159), EvbeBex.Resources.Categories.Images.CLIENTS_16, 1);
			appointmentCategories.Add("Visit", visit);
			visit = new Category("Kundenbesuch", EvbeBex.Resources.Strings.CAT_VISIT, Color.FromArgb(126, 208, 159), EvbeBex.Resources.Categories.Images.CLIENTS_16, 1);
			appointmentCategories.Add("Kundenbesuch", visit);

			Category conference = new Category("Conference", EvbeBex.Resources.Strings.CAT_CONFERENCE, Color.FromArgb(251, 210, 102), EvbeBex.Resources.Categories.Images.GROUP_16, 1);
			appointmentCategories.Add("Conference", conference);
			conference = new Category("Konferenz", EvbeBex.Resources.Strings.CAT_CONFERENCE, Color.FromArgb(251, 210, 102), EvbeBex.Resources.Categories.Images.GROUP_16, 1);
			appointmentCategories.Add("Konferenz", conference);

			Category priteStandard = new Category("Private", EvbeBex.Resources.Strings.CAT_PRIVATE, Color.FromArgb(241, 208, 97), EvbeBex.Resources.Categories.Images.HOME_16, 0);
			appointmentCategories.Add("Private", priteStandard);
			priteStandard = new Category("Privat", EvbeBex.Resources.Strings.CAT_PRIVATE, Color.FromArgb(241, 208, 97), EvbeBex.Resources.Categories.Images.HOME_16, 0);
			appointmentCategories.Add("Privat", priteStandard);

			Category important = new Category("Important", EvbeBex.Resources.Strings.CAT_IMPORTANT, Color.FromArgb(206, 61, 16), EvbeBex.Resources.Categories.Images.exclamation, 0);
			appointmentCategories.Add("Important", important);
			important = new Category("Wichtig", EvbeBex.Resources.Strings.CAT_IMPORTANT, Color.FromArgb(206, 61, 16), EvbeBex.Resources.Categories.Images.exclamation, 0);
			appointmentCategories.Add("Wichtig", important);

			Category holiday = new Category("Holiday", EvbeBex.Resources.Strings.CAT_HOLIDAY, Color.FromArgb(210, 195, 243), EvbeBex.Resources.Categories.Images._WORLD_16, 0);
			appointmentCategories.Add("Holiday", holiday);
			holiday = new Category("Urlaub", EvbeBex.Resources.Strings.CAT_HOLIDAY, Color.FromArgb(210, 195, 243), EvbeBex.Resources.Categories.Images._WORLD_16, 0);
			appointmentCategories.Add("Urlaub", holiday);

			Category birthday = new Category("Birthday", EvbeBex.Resources.Strings.CAT_BIRTHDAY, Color.FromArgb(236, 206, 70), EvbeBex.Resources.Categories.Images.STAR_16, 0);
			appointmentCategories.Add("Birthday", birthday);
			birthday = new Category("Geburtstag", EvbeBex.Resources.Strings.CAT_BIRTHDAY, Color.FromArgb(236, 206, 70), EvbeBex.Resources.Categories.Images.STAR_16, 0);
			appointmentCategories.Add("Geburtstag", birthday);

			Category anniversary = new Category("Anniversary", EvbeBex.Resources.Strings.CAT_ANNIVERSARY, Color.FromArgb(142, 206, 82), EvbeBex.Resources.Categories.Images.starclock_16, 0);
			appointmentCategories.Add("Anniversary", anniversary);
			anniversary = new Category("Jubiläum", EvbeBex.Resources.Strings.CAT_ANNIVERSARY, Color.FromArgb(142, 206, 82), EvbeBex.Resources.Categories.Images.starclock_16, 0);
			appointmentCategories.Add("Jubiläum", anniversary);

			contactCategories = new OrderedDictionary();

			c = new Category("Default", EvbeBex.Resources.Strings.CAT_DEFAULT, Color.FromArgb(189, 224, 103), EvbeBex.Resources.Categories.Images.ATTACH_16, 0);
			contactCategories.Add("Default", c);
			c = new Category("Standard", EvbeBex.Resources.Strings.CAT_DEFAULT, Color.FromArgb(189, 224, 103), EvbeBex.Resources.Categories.Images.ATTACH_16, 0);
			contactCategories.Add("Standard", c);

			// The contact Business category uses a different color from the appointment Business
			// category, and the contact table holds only Default, Business and Private.
			business = new Category("Business", EvbeBex.Resources.Strings.CAT_BUSINESS, Color.FromArgb(74, 133, 163), EvbeBex.Resources.Categories.Images.ADMINISTRATOR_16, 0);
			contactCategories.Add("Business", business);
			business = new Category("Geschäftlich", EvbeBex.Resources.Strings.CAT_BUSINESS, Color.FromArgb(74, 133, 163), EvbeBex.Resources.Categories.Images.ADMINISTRATOR_16, 0);
			contactCategories.Add("Geschäftlich", business);

			priteStandard = new Category("Private", EvbeBex.Resources.Strings.CAT_PRIVATE, Color.FromArgb(241, 208, 97), EvbeBex.Resources.Categories.Images.HOME_16, 0);
			contactCategories.Add("Private", priteStandard);
			priteStandard = new Category("Privat", EvbeBex.Resources.Strings.CAT_PRIVATE, Color.FromArgb(241, 208, 97), EvbeBex.Resources.Categories.Images.HOME_16, 0);
			contactCategories.Add("Privat", priteStandard);
		}

		/// <summary>
		/// Resets the CSV import presets to a single built-in contact preset, stored under the name
		/// "Sugar Contacts". Errors are only logged.
		/// </summary>
		private void CreateDefaultDataImportCsvSettings()
		{
			try
			{
				dataImportCsvSettings = new OrderedDictionary();

				DataImportCsvSettings defaultSettings = new DataImportCsvSettings("Sugar Contacts");
				defaultSettings.separator = ",";
				defaultSettings.importType = InfoItem.InfoItemTypes.Contact;
				defaultSettings.fileName = Application.StartupPath;
				defaultSettings.firstRowContainsColumnNames = true;
				defaultSettings.qualifier = "\"";

				// Each mapping links a contact field to a source column, written as the quoted
				// header name followed by its column index in brackets.
				defaultSettings.columnMappings.Add("itemId", "\"id\" [0]");
				defaultSettings.columnMappings.Add("deleted", "\"deleted\" [1]");
				defaultSettings.columnMappings.Add("timestamp", "\"date_modified\" [3]");
				defaultSettings.columnMappings.Add("lastname", "\"last_name\" [9]");
				defaultSettings.columnMappings.Add("firstname", "\"first_name\" [8]");
				// The entry "<Don't use> [-1]" marks a field that is not filled from the file.
				defaultSettings.columnMappings.Add("category", "<Don't use> [-1]");
				defaultSettings.columnMappings.Add("isPrivate", "<Don't use> [-1]");
				defaultSettings.columnMappings.Add("body", "\"description\" [36]");
				defaultSettings.columnMappings.Add("birthday", "\"birthdate\" [14]");
				defaultSettings.columnMappings.Add("businessAddressCity", "\"primary_address_city\" [27]");
				defaultSettings.columnMappings.Add("businessAddressCountry", "\"primary_address_country\" [30]");
				defaultSettings.columnMappings.Add("businessAddressPostalCode", "\"primary_address_postalcode\" [29]");
				defaultSettings.columnMappings.Add("businessAddressPostOfficeBox", "<Don't use> [-1]");
				defaultSettings.columnMappings.Add("businessAddressState", "\"primary_address_state\" [28]");
				defaultSettings.columnMappings.Add("businessAddressStreet", "\"primary_address_street\" [26]");
				defaultSettings.columnMappings.Add("businessFaxNumber", "\"phone_fax\" [20]");
				defaultSettings.columnMappings.Add("businessMobileTelephoneNumber", "\"phone_mobile\" [17]");
				defaultSettings.columnMappings.Add("businessTelephoneNumber", "\"phone_work\" [18]");
				defaultSettings.columnMappings.Add("carTelephoneNumber", "\"phone_other\" [19]");
				defaultSettings.columnMappings.Add("pagerNumber", "<Don't use> [-1]");
				// One source column can feed several fields. Here phone_work [18] fills both the
				// business and the primary number, and phone_mobile [17] fills both mobile
				// numbers.
				defaultSettings.columnMappings.Add("primaryTelephoneNumber", "\"phone_work\" [18]");
				defaultSettings.columnMappings.Add("privateMobileTelephoneNumber", "\"phone_mobile\" [17]");
				defaultSettings.columnMappings.Add("privateTelephoneNumber", "\"phone_home\" [16]");
				defaultSettings.columnMappings.Add("companyName", "\"account_name\" [41]");
				defaultSettings.columnMappings.Add("department", "\"department\" [12]");
				defaultSettings.columnMappings.Add("email1Address", "\"email1\" [21]");
				defaultSettings.columnMappings.Add("email2Address", "\"email2\" [22]");
				defaultSettings.columnMappings.Add("email3Address", "<Don't use> [-1]");
				defaultSettings.columnMappings.Add("gender", "<Don't use> [-1]");
				defaultSettings.columnMappings.Add("hobby", "<Don't use> [-1]");
				defaultSettings.columnMappings.Add("privateAddressCity", "\"alt_address_city\" [32]");
				defaultSettings.columnMappings.Add("privateAddressCountry", "\"alt_address_country\" [35]");
				defaultSettings.columnMappings.Add("privateAddressPostalCode", "\"alt_address_postalcode\" [34]");
				defaultSettings.columnMappings.Add("privateAddressState", "\"alt_address_state\" [33]");
				defaultSettings.columnMappings.Add("privateAddressStreet", "\"alt_address_street\" [31]");
				defaultSettings.columnMappings.Add("jobTitle", "<Don't use> [-1]");
				defaultSettings.columnMappings.Add("language", "<Don't use> [-1]");
				defaultSettings.columnMappings.Add("webPage", "<Don't use> [-1]");
				defaultSettings.columnMappings.Add("salutation", "\"salutation\" [7]");
				defaultSettings.columnMappings.Add("title", "\"title\" [11]");

				this.dataImportCsvSettings.Add("Sugar Contacts", defaultSettings);
			}
			catch(Exception ex)
			{
				Debug.WriteLogLine(ex);
			}
		}		
	}
}
