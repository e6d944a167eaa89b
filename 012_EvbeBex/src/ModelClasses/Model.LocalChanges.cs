using System;
using System.Collections.Generic;
using System.Text;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Drawing;
using devBiz.Groupware;
using System.ComponentModel;

namespace EvbeBex.ModelClasses
{
	public partial class Model : IXmlIO
	{
		public ModelContent MarkAsDoneLocalTodo(Todo todo)
		{
			ModelContent modelChangedEventArgs = null;
			try
			{
				modelChangedEventArgs = new ModelContent();
				string[] uidsForItemId = this.GetUsersForItemId(todo.ItemId, false, true, false);
				if (uidsForItemId == null || uidsForItemId.Length == 0)
				{
					return null;
				}
				for (int i = 0; i < uidsForItemId.Length; i++)
				{
					User userForId = this.GetUserForId(uidsForItemId[i]);
					if (userForId != null)
					{
						InfoItem infoItem = userForId.GetTodoForId(todo.ItemId, true);
						if (infoItem != null)
						{
							((Todo)infoItem).Done = true;
							infoItem.BuildContentHash(false, this.ActingUser);
							modelChangedEventArgs.AddTodo(userForId, (Todo)infoItem, this.ActingUser);
						}
						userForId.BuildTodosContentHash(false, this.ActingUser);
						userForId.BuildContentHash(false, this.ActingUser);
					}
				}
				// The delegate fires once, after every participant has been updated, not once per
				// user.
				if (this.modelChangedDelegate != null)
				{
					this.modelChangedDelegate();
				}
				return modelChangedEventArgs;
			}
			catch (Exception exception)
			{
				Debug.WriteLogLine(exception);
				return null;
			}
		}

		public ModelContent ChangeLocalTodo(string todoId, bool done, DateTime deadLine, bool doRemind, DateTime remindTime, int priority, string categoryId, string locationText, bool isPrivate, string subject, string body, string[] participatingUsers, bool deleted, bool archived)
		{
			ModelContent modelChangedEventArgs=null;
			try
			{
				modelChangedEventArgs = new ModelContent();
				// findDeleted is true here. A user whose copy is already deleted still counts as
				// an old participant, so it falls into the kept or removed group instead of
				// receiving a second, new copy.
				string[] oldParticipatingUsers = this.GetUsersForItemId(todoId, false, true, true);
				List<User> removedUsers = this.FindRemovedEntries(oldParticipatingUsers, participatingUsers);
				List<User> addedUsers = this.FindAddedEntries(oldParticipatingUsers, participatingUsers);
				foreach (User user2 in this.FindIntersectionsEntries(oldParticipatingUsers, participatingUsers))
				{
					Todo todo = user2.GetTodoForId(todoId, true) as Todo;
					todo.Done = done;
					todo.Priority = priority;
					todo.Deadline = deadLine;
					todo.SetSubject(subject);
					todo.SetBody(body);
					todo.CategoryId = categoryId;
					todo.SetLocation(locationText);
					todo.DoRemind = doRemind;
					todo.RemindTime = remindTime;
					todo.IsPrivate = isPrivate;
					todo.Deleted = deleted;
					todo.Archived = archived;
					todo.BuildContentHash(false, this.ActingUser);
					user2.BuildTodosContentHash(false, this.ActingUser);
					user2.BuildContentHash(false, this.ActingUser);
					modelChangedEventArgs.AddTodo(user2, todo, this.ActingUser);
				}
				foreach (User user3 in addedUsers)
				{
					Todo todo1 = new Todo(todoId, false, this.ActingUser);
					todo1.Done = done;
					todo1.Priority = priority;
					todo1.Deadline = deadLine;
					todo1.SetSubject(subject);
					todo1.SetBody(body);
					todo1.CategoryId = categoryId;
					todo1.SetLocation(locationText);
					todo1.DoRemind = doRemind;
					todo1.RemindTime = remindTime;
					todo1.IsPrivate = isPrivate;
					todo1.Deleted = deleted;
					todo1.Archived = archived;
					user3.AddTodo(todo1, false, this.ActingUser);
					todo1.BuildContentHash(false, this.ActingUser);
					user3.BuildTodosContentHash(false, this.ActingUser);
					user3.BuildContentHash(false, this.ActingUser);
					modelChangedEventArgs.AddTodo(user3, todo1, this.ActingUser);
				}
				// For removed users, the copy is taken into the change record before DeleteTodo is
				// called, so the record still carries that item. A user with no copy is not
				// recorded, but still gets DeleteTodo and the hash rebuilds.
				foreach (User user4 in removedUsers)
				{
					Todo todoForId = user4.GetTodoForId(todoId, true) as Todo;
					if (todoForId != null)
					{
						modelChangedEventArgs.AddTodo(user4, todoForId, this.ActingUser);
					}
					user4.DeleteTodo(todoId, this.ActingUser);
					user4.BuildTodosContentHash(false, this.ActingUser);
					user4.BuildContentHash(false, this.ActingUser);
				}
				if (this.modelChangedDelegate != null)
				{
					this.modelChangedDelegate();
				}
				return modelChangedEventArgs;
			}
			catch (Exception exception)
			{
				Debug.WriteLogLine(exception);
				return null;
			}
		}

		/// <summary>
		/// Moves both RemindTime and Deadline by the same span. For example, a shift of +1 day
		/// moves a 09:00 reminder and a 17:00 deadline each one day later. Only changeUser's copy
		/// is changed. Unlike its neighbours, on an exception this method returns the ModelContent
		/// built so far rather than null.
		/// </summary>
		public ModelContent ChangeLocalTodo(Todo todo, User changeUser, TimeSpan shiftBy)
		{
			ModelContent modelChangedEventArgs = null;
			ModelContent modelChangedEventArg;
			try
			{
				modelChangedEventArgs = new ModelContent();
				todo.RemindTime = todo.RemindTime.Add(shiftBy);
				todo.Deadline = todo.Deadline.Add(shiftBy);
				// The item hash is built with changeUser, while the collection and user hashes use
				// ActingUser.
				todo.BuildContentHash(false, changeUser);
				changeUser.BuildTodosContentHash(false, this.ActingUser);
				changeUser.BuildContentHash(false, this.ActingUser);
				modelChangedEventArgs.AddTodo(changeUser, todo, this.ActingUser);
				if (this.modelChangedDelegate != null)
				{
					this.modelChangedDelegate();
				}
				modelChangedEventArg = modelChangedEventArgs;
			}
			catch (Exception exception)
			{
				Debug.WriteLogLine(exception);
				modelChangedEventArg = modelChangedEventArgs;
			}
			return modelChangedEventArg;
		}

		/// <summary>
		/// Turns off the reminder and sets Done to the given value on one user's copy only. Other
		/// participants' copies keep their own values.
		/// </summary>
		public ModelContent ChangeLocalTodoStopReminder(Todo todo, User changeUser, bool done)
		{
			ModelContent modelChangedEventArgs=null;
			try
			{
				modelChangedEventArgs = new ModelContent();
				todo.DoRemind = false;
				todo.Done = done;
				todo.BuildContentHash(false, changeUser);
				changeUser.BuildTodosContentHash(false, this.ActingUser);
				changeUser.BuildContentHash(false, this.ActingUser);
				modelChangedEventArgs.AddTodo(changeUser, todo, this.ActingUser);
				if (this.modelChangedDelegate != null)
				{
					this.modelChangedDelegate();
				}
				return modelChangedEventArgs;
			}
			catch (Exception exception)
			{
				Debug.WriteLogLine(exception);
				return null;
			}
		}

		/// <summary>
		/// Sets RemindTime to an absolute time, whereas the shiftBy overload adds a span. Deadline
		/// and DoRemind are left as they are.
		/// </summary>
		public ModelContent ChangeLocalTodoShiftReminder(Todo todo, User changeUser, DateTime shiftTo)
		{
			ModelContent modelChangedEventArgs=null;
			try
			{
				modelChangedEventArgs = new ModelContent();
				todo.RemindTime = shiftTo;
				todo.BuildContentHash(false, changeUser);
				changeUser.BuildTodosContentHash(false, this.ActingUser);
				changeUser.BuildContentHash(false, this.ActingUser);
				modelChangedEventArgs.AddTodo(changeUser, todo, this.ActingUser);
				if (this.modelChangedDelegate != null)
				{
					this.modelChangedDelegate();
				}
				return modelChangedEventArgs;
			}
			catch (Exception exception)
			{
				Debug.WriteLogLine(exception);
				return null;
			}
		}

		/// <summary>
		/// Deletes a contact from the user that owns it. The change record carries a cloned owner
		/// that still lists the contact, not the live owner.
		/// </summary>
		public ModelContent DeleteLocalContact(Contact contact)
		{
			ModelContent modelChangedEventArgs = null;
			try
			{
				modelChangedEventArgs = new ModelContent();
				modelChangedEventArgs.users = new InfoItemCollection("changesCollection");
				// This scan ignores deleted contacts. If no user holds the contact, the owner is
				// null, Clone throws, and the method returns null from the catch block.
				User userForContactId = this.GetUserForContactId(contact.ItemId);
				// The clone gets new collections, so adding the contact back to the clone's
				// contacts leaves the live owner's collection alone.
				User user = (User)userForContactId.Clone(User.CloneMethod.CloneCreateNewCollections);
				if (!user.contacts.Contains(contact.ItemId))
				{
					user.contacts.AddInfoItemSort(contact, true, this.ActingUser);
				}
				if (!modelChangedEventArgs.users.Contains(user.ItemId))
				{
					modelChangedEventArgs.users.AddInfoItemSort(user, true, this.ActingUser);
				}
				// The live owner is changed only after the snapshot has been placed in the change
				// record.
				userForContactId.DeleteContact(contact.ItemId, this.ActingUser);
				userForContactId.BuildContactsContentHash(false, this.ActingUser);
				userForContactId.BuildContentHash(false, this.ActingUser);
				if (this.modelChangedDelegate != null)
				{
					this.modelChangedDelegate();
				}
				return modelChangedEventArgs;
			}
			catch (Exception exception)
			{
				Debug.WriteLogLine(exception);
				return null;
			}
		}

		/// <summary>
		/// Deletes several contacts. A contact is skipped, and left out of the change record, when
		/// no owner is found or when MayUserWrite denies the acting user. An empty list still
		/// returns an empty ModelContent and still fires the delegate.
		/// </summary>
		public ModelContent DeleteLocalContacts(List<Contact> contacts)
		{
			ModelContent modelChangedEventArgs = null;
			try
			{
				modelChangedEventArgs = new ModelContent();
				foreach (Contact contact in contacts)
				{
					User userForContactId = this.GetUserForContactId(contact.ItemId);
					if (userForContactId == null || !userForContactId.MayUserWrite(this.ActingUser))
					{
						continue;
					}
					userForContactId.DeleteContact(contact.ItemId, this.ActingUser);
					userForContactId.BuildContactsContentHash(false, this.ActingUser);
					userForContactId.BuildContentHash(false, this.ActingUser);
					// Unlike DeleteLocalContact, the live owner is recorded here, after its
					// deletion and hash rebuilds.
					modelChangedEventArgs.AddContact(userForContactId, contact, this.ActingUser);
				}
				if (this.modelChangedDelegate != null)
				{
					this.modelChangedDelegate();
				}
				return modelChangedEventArgs;
			}
			catch (Exception exception)
			{
				Debug.WriteLogLine(exception);
				return null;
			}
		}

		/// <summary>
		/// Fills the passed contact from the parameters and adds it to ActingUser's contacts, so a
		/// contact created here always belongs to the acting user. Deleted and Archived are forced
		/// to false.
		/// </summary>
		public ModelContent CreateLocalContact(Contact contact, string privateStreet, string privateCity, string privatePostalCode, string privateState, string privateCountry, string businessStreet, string businessCity, string businessPostalCode, string businessState, string businessCountry, string businessPostOfficeBox, string phoneNumbersPrivate, string salutation, string title, string firstName, string lastName, string categoryID, bool isPrivate, string body, string webPage, string emails, string language, string hobby, string companyName, string jobTitle, string department, string phoneNumbersBusiness, int gender, DateTime birthday, string phoneChatInfoString, Dictionary<string, object> customValues)
		{
			ModelContent modelChangedEventArgs = null;
			try
			{
				modelChangedEventArgs = new ModelContent();
				User actingUser = this.ActingUser;
				User user = (User)actingUser.Clone(User.CloneMethod.CloneCreateNewCollections);
				contact.Archived = false;
				contact.Birthday = birthday;
				contact.Body = body;
				contact.BusinessAddressStreet = businessStreet;
				contact.BusinessAddressCity = businessCity;
				contact.BusinessAddressPostalCode = businessPostalCode;
				contact.BusinessAddressState = businessState;
				contact.BusinessAddressCountry = businessCountry;
				contact.BusinessAddressPostOfficeBox = businessPostOfficeBox;
				contact.PrivateAddressStreet = privateStreet;
				contact.PrivateAddressCity = privateCity;
				contact.PrivateAddressPostalCode = privatePostalCode;
				contact.PrivateAddressState = privateState;
				contact.PrivateAddressCountry = privateCountry;
				// The phone and email parameters are whole strings handed to the Fill methods,
				// which turn them into the contact's entries.
				contact.FillFromPhoneNumbersPrivate(phoneNumbersPrivate);
				contact.FillFromPhoneNumbersBusiness(phoneNumbersBusiness);
				contact.FillFromEmails(emails);
				// An empty categoryID leaves the contact's current category unchanged. A null
				// value is not equal to "" and is therefore assigned.
				if (categoryID != "")
				{
					contact.CategoryId = categoryID;
				}
				contact.CompanyName = companyName;
				contact.Deleted = false;
				contact.Department = department;
				contact.FirstName = firstName;
				// Casting an int to an enum does not check the value in C#, so any int given for
				// gender is stored as is.
				contact.Gender = (Contact.GenderBender)gender;
				contact.Hobby = hobby;
				contact.IsPrivate = isPrivate;
				contact.JobTitle = jobTitle;
				contact.Language = language;
				contact.LastName = lastName;
				contact.Salutation = salutation;
				contact.Title = title;
				contact.WebPage = webPage;
				contact.PhoneChatInfo = phoneChatInfoString;
				contact.CustomValues = customValues;
				// The contact's hash is built before it is added. After that come the acting
				// user's contact-collection hash and then the user hash.
				contact.BuildContentHash(false, this.ActingUser);
				actingUser.AddContact(contact, false, this.ActingUser);
				actingUser.BuildContactsContentHash(false, this.ActingUser);
				actingUser.BuildContentHash(false, this.ActingUser);
				modelChangedEventArgs.AddContact(actingUser, contact, this.ActingUser);
				if (this.modelChangedDelegate != null)
				{
					this.modelChangedDelegate();
				}
				return modelChangedEventArgs;
			}
			catch (Exception exception)
			{
				Debug.WriteLogLine(exception);
				return null;
			}
		}

		/// <summary>
		/// Duplicates a template contact under a new id through CloneWithNewId and adds the copy to
		/// the acting user. The template itself is neither changed nor added. Deleted and Archived
		/// are reset, so copying a deleted or archived template gives a live contact.
		/// </summary>
		public ModelContent CreateLocalContact(Contact templateContact)
		{
			ModelContent modelChangedEventArgs = null;
			try
			{
				modelChangedEventArgs = new ModelContent();
				User actingUser = this.ActingUser;
				User user = (User)actingUser.Clone(User.CloneMethod.CloneCreateNewCollections);
				Contact contact = templateContact.CloneWithNewId() as Contact;
				contact.Deleted = false;
				contact.Archived = false;
				contact.BuildContentHash(false, this.ActingUser);
				actingUser.AddContact(contact, false, this.ActingUser);
				actingUser.BuildContactsContentHash(false, this.ActingUser);
				actingUser.BuildContentHash(false, this.ActingUser);
				modelChangedEventArgs.AddContact(actingUser, contact, this.ActingUser);
				if (this.modelChangedDelegate != null)
				{
					this.modelChangedDelegate();
				}
				return modelChangedEventArgs;
			}
			catch (Exception exception)
			{
				Debug.WriteLogLine(exception);
				return null;
			}
		}

		/// <summary>
		/// Stores the given id as the contact's BirthdayAppoId. No other field changes.
		/// </summary>
		public ModelContent ChangeLocalContact(string itemId, string birtdayAppoId)
		{
			ModelContent modelChangedEventArgs = null;
			try
			{
				modelChangedEventArgs = new ModelContent();
				User userForContactId = this.GetUserForContactId(itemId);
				// The owner lookup only finds non-deleted contacts. The lookup here passes true,
				// but it only runs once an owner has been found. A missing owner makes this line
				// throw, and the method returns null.
				Contact contactForId = userForContactId.GetContactForId(itemId, true) as Contact;
				User user = (User)userForContactId.Clone(User.CloneMethod.CloneCreateNewCollections);
				contactForId.BirthdayAppoId = birtdayAppoId;
				contactForId.BuildContentHash(false, this.ActingUser);
				userForContactId.BuildContactsContentHash(false, this.ActingUser);
				userForContactId.BuildContentHash(false, this.ActingUser);
				modelChangedEventArgs.AddContact(userForContactId, contactForId, this.ActingUser);
				if (this.modelChangedDelegate != null)
				{
					this.modelChangedDelegate();
				}
				return modelChangedEventArgs;
			}
			catch (Exception exception)
			{
				Debug.WriteLogLine(exception);
				return null;
			}
		}

		/// <summary>
		/// Moves the contact to newCategory's ItemId. If newCategory is null, the access throws and
		/// the method returns null.
		/// </summary>
		public ModelContent ChangeLocalContact(string itemId, Category newCategory)
		{
			ModelContent modelChangedEventArgs = null;
			try
			{
				modelChangedEventArgs = new ModelContent();
				User userForContactId = this.GetUserForContactId(itemId);
				Contact contactForId = userForContactId.GetContactForId(itemId, true) as Contact;
				User user = (User)userForContactId.Clone(User.CloneMethod.CloneCreateNewCollections);
				contactForId.CategoryId = newCategory.ItemId;
				contactForId.BuildContentHash(false, this.ActingUser);
				userForContactId.BuildContactsContentHash(false, this.ActingUser);
				userForContactId.BuildContentHash(false, this.ActingUser);
				modelChangedEventArgs.AddContact(userForContactId, contactForId, this.ActingUser);
				if (this.modelChangedDelegate != null)
				{
					this.modelChangedDelegate();
				}
				return modelChangedEventArgs;
			}
			catch (Exception exception)
			{
				Debug.WriteLogLine(exception);
				return null;
			}
		}

		/// <summary>
		/// Changes only PhoneChatInfo, then rebuilds the same three hashes and records the contact
		/// with its owner.
		/// </summary>
		public ModelContent ChangeLocalContactPhoneChatInfo(string itemId, string phoneChatInfo)
		{
			ModelContent modelChangedEventArgs = null;
			try
			{
				modelChangedEventArgs = new ModelContent();
				User userForContactId = this.GetUserForContactId(itemId);
				Contact contactForId = userForContactId.GetContactForId(itemId, true) as Contact;
				User user = (User)userForContactId.Clone(User.CloneMethod.CloneCreateNewCollections);
				contactForId.PhoneChatInfo = phoneChatInfo;
				contactForId.BuildContentHash(false, this.ActingUser);
				userForContactId.BuildContactsContentHash(false, this.ActingUser);
				userForContactId.BuildContentHash(false, this.ActingUser);
				modelChangedEventArgs.AddContact(userForContactId, contactForId, this.ActingUser);
				if (this.modelChangedDelegate != null)
				{
					this.modelChangedDelegate();
				}
				return modelChangedEventArgs;
			}
			catch (Exception exception)
			{
				Debug.WriteLogLine(exception);
				return null;
			}
		}

		/// <summary>
		/// Full edit of an existing contact. Unlike CreateLocalContact, Deleted and Archived come
		/// from the caller, so this overload can soft-delete or restore a contact.
		/// </summary>
		public ModelContent ChangeLocalContact(string itemId, string privateStreet, string privateCity, string privatePostalCode, string privateState, string privateCountry, string businessStreet, string businessCity, string businessPostalCode, string businessState, string businessCountry, string businessPostOfficeBox, string phoneNumbersPrivate, string salutation, string title, string firstName, string lastName, string category, bool isPrivate, string body, string webPage, string emails, string language, string hobby, string companyName, string jobTitle, string department, string phoneNumbersBusiness, int gender, DateTime birthday, string phoneChatInfo, Dictionary<string, object> customValues, bool deleted, bool archived)
		{
			ModelContent modelChangedEventArgs = null;
			try
			{
				modelChangedEventArgs = new ModelContent();
				User userForContactId = this.GetUserForContactId(itemId);
				Contact contactForId = userForContactId.GetContactForId(itemId, true) as Contact;
				User user = (User)userForContactId.Clone(User.CloneMethod.CloneCreateNewCollections);
				contactForId.Archived = archived;
				contactForId.Birthday = birthday;
				contactForId.Body = body;
				contactForId.BusinessAddressStreet = businessStreet;
				contactForId.BusinessAddressCity = businessCity;
				contactForId.BusinessAddressPostalCode = businessPostalCode;
				contactForId.BusinessAddressState = businessState;
				contactForId.BusinessAddressCountry = businessCountry;
				contactForId.BusinessAddressPostOfficeBox = businessPostOfficeBox;
				contactForId.PrivateAddressStreet = privateStreet;
				contactForId.PrivateAddressCity = privateCity;
				contactForId.PrivateAddressPostalCode = privatePostalCode;
				contactForId.PrivateAddressState = privateState;
				contactForId.PrivateAddressCountry = privateCountry;
				contactForId.FillFromPhoneNumbersPrivate(phoneNumbersPrivate);
				contactForId.FillFromPhoneNumbersBusiness(phoneNumbersBusiness);
				contactForId.FillFromEmails(emails);
				// Same rule as on creation: an empty category string keeps the current CategoryId.
				if (category != "")
				{
					contactForId.CategoryId = category;
				}
				contactForId.CompanyName = companyName;
				contactForId.Deleted = deleted;
				contactForId.Department = department;
				contactForId.FirstName = firstName;
				contactForId.Gender = (Contact.GenderBender)gender;
				contactForId.Hobby = hobby;
				contactForId.IsPrivate = isPrivate;
				contactForId.JobTitle = jobTitle;
				contactForId.Language = language;
				contactForId.LastName = lastName;
				contactForId.Salutation = salutation;
				contactForId.Title = title;
				contactForId.WebPage = webPage;
				contactForId.PhoneChatInfo = phoneChatInfo;
				contactForId.CustomValues = customValues;
				contactForId.BuildContentHash(false, this.ActingUser);
				userForContactId.BuildContactsContentHash(false, this.ActingUser);
				userForContactId.BuildContentHash(false, this.ActingUser);
				modelChangedEventArgs.AddContact(userForContactId, contactForId, this.ActingUser);
				if (this.modelChangedDelegate != null)
				{
					this.modelChangedDelegate();
				}
				return modelChangedEventArgs;
			}
			catch (Exception exception)
			{
				Debug.WriteLogLine(exception);
				return null;
			}
		}

		/// <summary>
		/// Creates a user with a fresh id from InfoItem.CreateId and inserts it sorted into the
		/// model's users collection. On an exception it returns whatever ModelContent was built,
		/// not null.
		/// </summary>
		public ModelContent CreateLocalUser(string login, string pass, string realName, string email, string readEnabledUserIds, string writeEnabledUserIds, bool readEnableAllUsers, bool writeEnableAllUsers, string calendarTimeSpansCsv, Color baseColor)
		{
			ModelContent modelChangedEventArgs = null;
			try
			{
				modelChangedEventArgs = new ModelContent();
				User user = new User(InfoItem.CreateId(), login, pass, realName, email, readEnabledUserIds, writeEnabledUserIds, readEnableAllUsers, writeEnableAllUsers, calendarTimeSpansCsv, this.ActingUser, baseColor);
				this.users.AddInfoItemSort(user, true, this.ActingUser);
				modelChangedEventArgs.AddUser(user, this.ActingUser);
				if (this.modelChangedDelegate != null)
				{
					this.modelChangedDelegate();
				}
			}
			catch (Exception exception)
			{
				Debug.WriteLogLine(exception);
			}
			return modelChangedEventArgs;
		}

		/// <summary>
		/// Creates an appointment category with a fresh id and builds its hash before storing it.
		/// Appointment categories are kept in customAppointmentCategories, separate from contact
		/// categories. On failure the partly built ModelContent is returned.
		/// </summary>
		public ModelContent CreateLocalAppointmentCategory(string name, Color color, Image image, int indentation, int order)
		{
			ModelContent modelChangedEventArgs = null;
			try
			{
				modelChangedEventArgs = new ModelContent();
				Category category = new Category(InfoItem.CreateId(), name, color, image, indentation, order);
				category.BuildContentHash(false, this.ActingUser);
				this.customAppointmentCategories.AddInfoItemSort(category, true, this.ActingUser);
				modelChangedEventArgs.AddCustomAppoCategory(category, this.ActingUser);
				if (this.modelChangedDelegate != null)
				{
					this.modelChangedDelegate();
				}
			}
			catch (Exception exception)
			{
				Debug.WriteLogLine(exception);
			}
			return modelChangedEventArgs;
		}

		/// <summary>
		/// Same as the appointment variant, but stores the category in customContactCategories and
		/// records it with AddCustomContactCategory.
		/// </summary>
		public ModelContent CreateLocalContactCategory(string name, Color color, Image image, int indentation, int order)
		{
			ModelContent modelChangedEventArgs = null;
			try
			{
				modelChangedEventArgs = new ModelContent();
				Category category = new Category(InfoItem.CreateId(), name, color, image, indentation, order);
				category.BuildContentHash(false, this.ActingUser);
				this.customContactCategories.AddInfoItemSort(category, true, this.ActingUser);
				modelChangedEventArgs.AddCustomContactCategory(category, this.ActingUser);
				if (this.modelChangedDelegate != null)
				{
					this.modelChangedDelegate();
				}
			}
			catch (Exception exception)
			{
				Debug.WriteLogLine(exception);
			}
			return modelChangedEventArgs;
		}

		/// <summary>
		/// A null category returns null before anything is built, and the delegate is not called.
		/// Passing deleted true soft-deletes the category in place.
		/// </summary>
		public ModelContent ChangeLocalAppointmentCategory(Category changeCategory, string name, Color color, Image image, int indentation, int order, bool deleted, bool archived)
		{
			if (changeCategory == null)
			{
				return null;
			}
			ModelContent modelChangedEventArgs = null;
			try
			{
				modelChangedEventArgs = new ModelContent();
				changeCategory.Name = name;
				changeCategory.Color = color;
				changeCategory.Image = image;
				changeCategory.Indentation = indentation;
				changeCategory.Order = order;
				changeCategory.Deleted = deleted;
				changeCategory.Archived = archived;
				changeCategory.BuildContentHash(false, this.ActingUser);
				modelChangedEventArgs.AddCustomAppoCategory(changeCategory, this.ActingUser);
				if (this.modelChangedDelegate != null)
				{
					this.modelChangedDelegate();
				}
				return modelChangedEventArgs;
			}
			catch (Exception exception)
			{
				Debug.WriteLogLine(exception);
				return null;
			}
		}

		/// <summary>
		/// Contact-category counterpart of ChangeLocalAppointmentCategory. It records the category
		/// with AddCustomContactCategory instead.
		/// </summary>
		public ModelContent ChangeLocalContactCategory(Category changeCategory, string name, Color color, Image image, int indentation, int order, bool deleted, bool archived)
		{
			if (changeCategory == null)
			{
				return null;
			}
			ModelContent modelChangedEventArgs = null;
			try
			{
				modelChangedEventArgs = new ModelContent();
				changeCategory.Name = name;
				changeCategory.Color = color;
				changeCategory.Image = image;
				changeCategory.Indentation = indentation;
				changeCategory.Order = order;
				changeCategory.Deleted = deleted;
				changeCategory.Archived = archived;
				changeCategory.BuildContentHash(false, this.ActingUser);
				modelChangedEventArgs.AddCustomContactCategory(changeCategory, this.ActingUser);
				if (this.modelChangedDelegate != null)
				{
					this.modelChangedDelegate();
				}
				return modelChangedEventArgs;
			}
			catch (Exception exception)
			{
				Debug.WriteLogLine(exception);
				return null;
			}
		}

		/// <summary>
		/// Soft delete: the category is flagged Deleted and rehashed, but stays in
		/// customAppointmentCategories. Hashing and recording use the actingUser parameter, not
		/// this.ActingUser.
		/// </summary>
		public ModelContent DeleteLocalAppointmentCategory(Category remCategory, User actingUser)
		{
			ModelContent modelChangedEventArgs = null;
			try
			{
				modelChangedEventArgs = new ModelContent();
				// The change record gets its own new collection, so it holds only this category.
				modelChangedEventArgs.customAppointmentCategories = new InfoItemCollection("changesCollection");
				if (remCategory == null)
				{
					return null;
				}
				remCategory.Deleted = true;
				remCategory.BuildContentHash(false, actingUser);
				if (!modelChangedEventArgs.customAppointmentCategories.Contains(remCategory.ItemId))
				{
					modelChangedEventArgs.customAppointmentCategories.AddInfoItemSort(remCategory, true, actingUser);
				}
				if (this.modelChangedDelegate != null)
				{
					this.modelChangedDelegate();
				}
				return modelChangedEventArgs;
			}
			catch (Exception exception)
			{
				Debug.WriteLogLine(exception);
				return null;
			}
		}

		/// <summary>
		/// Contact-category counterpart of DeleteLocalAppointmentCategory. It also uses the
		/// actingUser parameter and leaves the category in customContactCategories.
		/// </summary>
		public ModelContent DeleteLocalContactCategory(Category remCategory, User actingUser)
		{
			ModelContent modelChangedEventArgs = null;
			try
			{
				modelChangedEventArgs = new ModelContent();
				modelChangedEventArgs.customContactCategories = new InfoItemCollection("changesCollection");
				if (remCategory == null)
				{
					return null;
				}
				remCategory.Deleted = true;
				remCategory.BuildContentHash(false, actingUser);
				if (!modelChangedEventArgs.customContactCategories.Contains(remCategory.ItemId))
				{
					modelChangedEventArgs.customContactCategories.AddInfoItemSort(remCategory, true, actingUser);
				}
				if (this.modelChangedDelegate != null)
				{
					this.modelChangedDelegate();
				}
				return modelChangedEventArgs;
			}
			catch (Exception exception)
			{
				Debug.WriteLogLine(exception);
				return null;
			}
		}

		/// <summary>
		/// Inserts the field as given into customContactFields. No id is created, so the field
		/// keeps the id it already has. A null field returns null without calling the delegate.
		/// </summary>
		public ModelContent CreateLocalCustomContactField(CustomContactField field)
		{
			ModelContent modelChangedEventArgs = null;
			try
			{
				modelChangedEventArgs = new ModelContent();
				if (field == null)
				{
					return null;
				}
				this.customContactFields.AddInfoItemSort(field, true, this.ActingUser);
				modelChangedEventArgs.AddCustomContactField(field, this.ActingUser);
				if (this.modelChangedDelegate != null)
				{
					this.modelChangedDelegate();
				}
			}
			catch (Exception exception)
			{
				Debug.WriteLogLine(exception);
				return null;
			}
			return modelChangedEventArgs;
		}

		/// <summary>
		/// Soft delete: only the Deleted flag is set. The field stays in customContactFields and is
		/// recorded as changed.
		/// </summary>
		public ModelContent DeleteLocalCustomContactField(CustomContactField field)
		{
			ModelContent modelChangedEventArgs = null;
			try
			{
				modelChangedEventArgs = new ModelContent();
				if (field == null)
				{
					return null;
				}
				field.Deleted = true;
				modelChangedEventArgs.AddCustomContactField(field, this.ActingUser);
				if (this.modelChangedDelegate != null)
				{
					this.modelChangedDelegate();
				}
			}
			catch (Exception exception)
			{
				Debug.WriteLogLine(exception);
				return null;
			}
			return modelChangedEventArgs;
		}

		/// <summary>
		/// Overwrites every editable property of the field. A null changeField throws on the first
		/// assignment and the method returns null.
		/// </summary>
		public ModelContent ChangeLocalCustomContactField(CustomContactField changeField, string name, Type type, int displayIndex, string description, bool deleted, bool archived, int rows, byte decimals)
		{
			ModelContent modelChangedEventArgs = null;
			try
			{
				modelChangedEventArgs = new ModelContent();
				changeField.Archived = archived;
				changeField.Deleted = deleted;
				changeField.Description = description;
				changeField.DisplayIndex = displayIndex;
				changeField.Name = name;
				changeField.Type = type;
				changeField.Rows = rows;
				changeField.Decimals = decimals;
				modelChangedEventArgs.AddCustomContactField(changeField, this.ActingUser);
				if (this.modelChangedDelegate != null)
				{
					this.modelChangedDelegate();
				}
			}
			catch (Exception exception)
			{
				Debug.WriteLogLine(exception);
				return null;
			}
			return modelChangedEventArgs;
		}

		/// <summary>
		/// Overwrites all account and permission settings of an existing user, then rehashes the
		/// user. A null user returns null without calling the delegate.
		/// </summary>
		public ModelContent ChangeLocalUser(User changeUser, string login, string pass, string realName, string email, string readEnabledUserIds, string writeEnabledUserIds, bool readEnableAllUsers, bool writeEnableAllUsers, string calendarTimeSpans, bool deleted, bool archived, Color baseColor)
		{
			if (changeUser == null)
			{
				return null;
			}
			ModelContent modelChangedEventArgs = null;
			try
			{
				modelChangedEventArgs = new ModelContent();
				changeUser.Deleted = deleted;
				changeUser.Archived = archived;
				changeUser.Login = login;
				changeUser.Password = pass;
				changeUser.RealName = realName;
				changeUser.Email = email;
				changeUser.ReadEnabledUserIds = readEnabledUserIds;
				changeUser.WriteEnabledUserIds = writeEnabledUserIds;
				changeUser.ReadEnableAllUsers = readEnableAllUsers;
				changeUser.WriteEnableAllUsers = writeEnableAllUsers;
				changeUser.CalendarTimeSpansCsv = calendarTimeSpans;
				changeUser.BaseColor = baseColor;
				changeUser.BuildContentHash(false, this.ActingUser);
				modelChangedEventArgs.AddUser(changeUser, this.ActingUser);
				// Keeps the main view from listing a user who is now deleted, or whom MayUserRead
				// no longer lets the acting user read under the permission values just set.
				if (this.mainViewDisplayedUsers.Contains(changeUser.ItemId) && (changeUser.Deleted || !changeUser.MayUserRead(this.ActingUser)))
				{
					this.mainViewDisplayedUsers.Remove(changeUser.ItemId);
				}
				if (this.modelChangedDelegate != null)
				{
					this.modelChangedDelegate();
				}
				return modelChangedEventArgs;
			}
			catch (Exception exception)
			{
				Debug.WriteLogLine(exception);
				return null;
			}
		}

		/// <summary>
		/// Soft-deletes each selected user and removes each one from mainViewDisplayedUsers. A null
		/// or empty list returns null and the delegate is not called.
		/// </summary>
		public ModelContent DeleteLocalUsers(List<User> selectedUsers)
		{
			ModelContent modelChangedEventArgs = null;
			try
			{
				modelChangedEventArgs = new ModelContent();
				if (selectedUsers == null || selectedUsers.Count == 0)
				{
					return null;
				}
				foreach (User selectedUser in selectedUsers)
				{
					selectedUser.Deleted = true;
					selectedUser.BuildContentHash(false, this.ActingUser);
					if (this.mainViewDisplayedUsers.Contains(selectedUser.ItemId))
					{
						this.mainViewDisplayedUsers.Remove(selectedUser.ItemId);
					}
					modelChangedEventArgs.AddUser(selectedUser, this.ActingUser);
				}
				if (this.modelChangedDelegate != null)
				{
					this.modelChangedDelegate();
				}
				return modelChangedEventArgs;
			}
			catch (Exception exception)
			{
				Debug.WriteLogLine(exception);
				return null;
			}
		}

		/// <summary>
		/// Returns the users whose ids are in both arrays, in the order of the old array. With old
		/// {A,B} and new {B,C} the result is [B]. Whatever GetUserForId returns is added, including
		/// null.
		/// </summary>
		private List<User> FindIntersectionsEntries(string[] oldParticipatingUsers, string[] participatingUsers)
		{
			List<User> users = new List<User>();
			for (int i = 0; i < oldParticipatingUsers.Length; i++)
			{
				string str = oldParticipatingUsers[i];
				if (Utilities.StringArrayContains(participatingUsers, str))
				{
					User userForId = this.GetUserForId(str);
					users.Add(userForId);
				}
			}
			return users;
		}

		/// <summary>
		/// Returns the users whose ids are in the new array but not the old one, in new-array
		/// order. With old {A,B} and new {B,C} the result is [C].
		/// </summary>
		private List<User> FindAddedEntries(string[] oldParticipatingUsers, string[] participatingUsers)
		{
			List<User> users = new List<User>();
			for (int i = 0; i < participatingUsers.Length; i++)
			{
				string str = participatingUsers[i];
				if (!Utilities.StringArrayContains(oldParticipatingUsers, str))
				{
					User userForId = this.GetUserForId(str);
					users.Add(userForId);
				}
			}
			return users;
		}

		/// <summary>
		/// Returns the users whose ids are in the old array but not the new one. With old {A,B} and
		/// new {B,C} the result is [A].
		/// </summary>
		private List<User> FindRemovedEntries(string[] oldParticipatingUser, string[] participatingUsers)
		{
			List<User> users = new List<User>();
			for (int i = 0; i < oldParticipatingUser.Length; i++)
			{
				string str = oldParticipatingUser[i];
				if (!Utilities.StringArrayContains(participatingUsers, str))
				{
					User userForId = this.GetUserForId(str);
					users.Add(userForId);
				}
			}
			return users;
		}

		/// <summary>
		/// Linear scan of all users that returns the first one holding a non-deleted contact with
		/// this id. It returns null when none matches or the scan throws.
		/// </summary>
		public User GetUserForContactId(string itemId)
		{
			User user;
			try
			{
				foreach (User value in this.users.Values)
				{
					Contact contactForId = value.GetContactForId(itemId, false) as Contact;
					if (contactForId == null)
					{
						continue;
					}
					user = value;
					return user;
				}
				user = null;
			}
			catch (Exception exception)
			{
				Debug.WriteLogLine(exception);
				user = null;
			}
			return user;
		}

		/// <summary>
		/// Returns the first matching appointment in the order of the users collection. This method
		/// has no try block, so exceptions reach the caller.
		/// </summary>
		public Appointment GetAppointmentForId(string itemId, bool findDeleted)
		{
			foreach (User value in this.users.Values)
			{
				Appointment appointment = value.GetAppointmentForId(itemId, findDeleted) as Appointment;
				if (appointment == null)
				{
					continue;
				}
				return appointment;
			}
			return null;
		}

		/// <summary>
		/// Convenience overload that throws away the participant list.
		/// </summary>
		public string[] GetUsersForItemId(string itemId, bool searchInAppos, bool searchInTodos, bool findDeleted)
		{
			List<User> users;
			string[] usersForItemId = this.GetUsersForItemId(itemId, searchInAppos, searchInTodos, findDeleted, out users);
			return usersForItemId;
		}

		public string[] GetUsersForItemId(string itemId, bool searchInAppos, bool searchInTodos, bool findDeleted, out List<User> participants)
		{
			string[] strArrays;
			try
			{
				participants = new List<User>();
				foreach (User value in this.users.Values)
				{
					InfoItem itemForId = null;
					itemForId = (!searchInAppos ? (InfoItem)value.GetTodoForId(itemId, findDeleted) : value.GetAppointmentForId(itemId, findDeleted));
					if (itemForId == null)
					{
						continue;
					}
					participants.Add(value);
				}
				string[] strArrays1 = new string[participants.Count];
				int num = 0;
				foreach (User participant in participants)
				{
					strArrays1[num] = participant.ItemId;
					num++;
				}
				strArrays = strArrays1;
			}
			catch (Exception exception)
			{
				// On an exception both outputs are empty rather than null, so callers can read
				// Length or Count without a null check.
				Debug.WriteLogLine(exception);
				participants = new List<User>();
				strArrays = new string[0];
			}
			return strArrays;
		}

		/// <summary>
		/// Appends the ItemId of each user holding the appointment to the builder, in the order of
		/// the users collection. The lookup uses OriginalOccurrenceId, not ItemId. It returns an
		/// empty string when no user matches or an exception occurs.
		/// </summary>
		public string GetUserIdsCsvForAppo(Appointment testAppo, bool findDeleted)
		{
			string str;
			try
			{
				StringBuilder stringBuilders = new StringBuilder();
				foreach (User value in this.users.Values)
				{
					if (value.GetAppointmentForId(testAppo.OriginalOccurrenceId, findDeleted) == null)
					{
						continue;
					}
					stringBuilders.Append(value.ItemId);
				}
				str = stringBuilders.ToString();
			}
			catch (Exception exception)
			{
				Debug.WriteLogLine(exception);
				str = "";
			}
			return str;
		}

		public string GetUserIdsCsvForTodo(Todo testTodo, bool findDeleted)
		{
			string str;
			try
			{
				StringBuilder stringBuilders = new StringBuilder();
				foreach (User value in this.users.Values)
				{
					if (value.GetTodoForId(testTodo.ItemId, findDeleted) == null)
					{
						continue;
					}
					stringBuilders.Append(value.ItemId);
				}
				str = stringBuilders.ToString();
			}
			catch (Exception exception)
			{
				Debug.WriteLogLine(exception);
				str = "";
			}
			return str;
		}

		private Todo CreateTodoFromRemote(User localUser, Todo remoteTodo)
		{
			Todo todo;
			try
			{
				Todo todo1 = new Todo(remoteTodo.ItemId, false, this.ActingUser);
				todo1.SetSubject(remoteTodo.RawSubject);
				todo1.SetBody(remoteTodo.RawBody);
				todo1.CategoryId = remoteTodo.CategoryId;
				todo1.SetLocation(remoteTodo.RawLocation);
				todo1.DoRemind = remoteTodo.DoRemind;
				todo1.RemindTime = remoteTodo.RemindTime;
				todo1.IsPrivate = remoteTodo.IsPrivate;
				todo1.Deleted = remoteTodo.Deleted;
				todo1.Archived = remoteTodo.Archived;
				todo1.Deadline = remoteTodo.Deadline;
				todo1.Done = remoteTodo.Done;
				todo1.Priority = remoteTodo.Priority;
				todo1.CreatedByUserId = remoteTodo.CreatedByUserId;
				todo1.BuildContentHash(false, this.ActingUser);
				todo1.TimeStamp = remoteTodo.TimeStamp;
				todo1.LastModifiedByUserId = remoteTodo.LastModifiedByUserId;
				localUser.AddTodo(todo1, false, this.ActingUser);
				todo = todo1;
			}
			catch (Exception exception)
			{
				Debug.WriteLogLine(exception);
				todo = null;
			}
			return todo;
		}
	}
}
