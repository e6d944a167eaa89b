/*
 * Collects changes in four InfoItemCollections, each left null until the first Add method that
 * needs it creates it. Per-user items go into a copy of the user, cloned with
 * CloneCreateNewCollections and stored in users. Later items for the same user are added to that
 * clone's collections. Each Add removes an existing entry with the same ItemId before adding, so
 * the latest version wins. Every Add logs and swallows exceptions. WriteCollection and
 * ReadFromFile persist the whole object through Utilities.
 */
using System;
using System.Collections.Generic;

namespace EvbeBex.ModelClasses
{
	[Serializable()]
	public class ModelContent
	{
		public InfoItemCollection customAppointmentCategories;
		public InfoItemCollection customContactCategories;
		public InfoItemCollection customContactFields;
		public InfoItemCollection users;

		internal void AddTodo(User changeUser, Todo todo, User actingUser)
		{
			try
			{
				if (this.users == null)
					this.users = new InfoItemCollection("userChanges");
				// A null result here, whether the id is absent or the entry is not a User, makes
				// the method add a fresh clone of changeUser.
				User user = this.users[changeUser.ItemId] as User;
				if (user == null)
				{
					user = changeUser.Clone(User.CloneMethod.CloneCreateNewCollections) as User;
					this.users.AddInfoItemSort(user, true, actingUser);
				}
				if (user.todos.Contains(todo.ItemId))
				{
					user.todos.Remove(todo.ItemId);
				}
				user.todos.AddInfoItemSort(todo, true, actingUser);
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
			}
		}

		internal void AddContact(User changeUser, Contact contact, User actingUser)
		{
			try
			{
				if (this.users == null)
					this.users = new InfoItemCollection("userChanges");
				User user = this.users[changeUser.ItemId] as User;
				if (user == null)
				{
					user = changeUser.Clone(User.CloneMethod.CloneCreateNewCollections) as User;
					this.users.AddInfoItemSort(user, true, actingUser);
				}
				if (user.contacts.Contains(contact.ItemId))
				{
					user.contacts.Remove(contact.ItemId);
				}
				user.contacts.AddInfoItemSort(contact, true, actingUser);
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
			}
		}

		internal void AddAppointment(User changeUser, Appointment appo, User actingUser)
		{
			try
			{
				if (this.users == null)
					this.users = new InfoItemCollection("userChanges");
				User user = this.users[changeUser.ItemId] as User;
				if (user == null)
				{
					user = changeUser.Clone(User.CloneMethod.CloneCreateNewCollections) as User;

					users.AddInfoItemSort(user, true, actingUser);
				}
				if (user.appointments.Contains(appo.ItemId))
				{
					user.appointments.Remove(appo.ItemId);
				}
				user.appointments.AddInfoItemSort(appo, true, actingUser);
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
			}
		}

		internal void AddCustomAppoCategory(Category changeCategory, User actingUser)
		{
			try
			{
				if (this.customAppointmentCategories == null)
					this.customAppointmentCategories = new InfoItemCollection("customAppoChanges");
				if (this.customAppointmentCategories.Contains(changeCategory.ItemId))
				{
					this.customAppointmentCategories.Remove(changeCategory.ItemId);
				}
				this.customAppointmentCategories.AddInfoItemSort(changeCategory, true, actingUser);
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
			}
		}

		internal void AddCustomContactCategory(Category changeCategory, User actingUser)
		{
			try
			{
				if (this.customContactCategories == null)
					this.customContactCategories = new InfoItemCollection("customContactChanges");
				if (this.customContactCategories.Contains(changeCategory.ItemId))
				{
					this.customContactCategories.Remove(changeCategory.ItemId);
				}
				this.customContactCategories.AddInfoItemSort(changeCategory, true, actingUser);
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
			}
		}

		internal void AddCustomContactField(CustomContactField field, User actingUser)
		{
			try
			{
				if (this.customContactFields == null)
					this.customContactFields = new InfoItemCollection("customContactFieldChanges");
				if (this.customContactFields.Contains(field.ItemId))
				{
					this.customContactFields.Remove(field.ItemId);
				}
				this.customContactFields.AddInfoItemSort(field, true, actingUser);
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
			}
		}

		internal void AddUser(User changeUser, User actingUser)
		{
			try
			{
				if (this.users == null)
					this.users = new InfoItemCollection("userChanges");
				// Adds a clone only when the user is missing. An existing entry, possibly already
				// holding queued items, is kept untouched.
				if (!this.users.Contains(changeUser.ItemId))
				{
					User newUser = changeUser.Clone(User.CloneMethod.CloneCreateNewCollections) as User;
					users.AddInfoItemSort(newUser, true, actingUser);
				}
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
			}
		}

		public void WriteCollection(string path, string networkPassword)
		{
			try
			{
				Utilities.SaveDataToDisk(path, this, networkPassword);
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
				// Unlike the Add methods, save failures are rethrown after logging so the caller
				// sees them.
				throw;
			}
		}

		public static ArchiveCollection ReadFromFile(string path, string networkPassword)
		{
			try
			{
				object o = Utilities.ReadDataFromDisk(path, networkPassword);
				// Anything that is not an ArchiveCollection, including a plain ModelContent, fails
				// this cast. The catch then returns an empty archive, so a read error looks the
				// same as an empty archive.
				return (ArchiveCollection) o;
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
				return new ArchiveCollection();
			}
		}
	}
}
