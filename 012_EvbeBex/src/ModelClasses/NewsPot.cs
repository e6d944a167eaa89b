using System;
using System.Threading;
using System.Collections.Generic;

namespace EvbeBex.ModelClasses
{
	public class NewsPot
	{
		/// <summary>
		/// Used only to name the internal collections and in ToString.
		/// </summary>
		private string ip;
		private InfoItemCollection users;
		private InfoItemCollection customAppointmentCategories;
		private InfoItemCollection customContactCategories;
		private InfoItemCollection customContactFields;
		private List<ChatMessage> chatMessages;
		/// <summary>
		/// Even the draining methods take the writer lock, because they replace the collections
		/// while reading them.
		/// </summary>
		private ReaderWriterLock potLock;
		/// <summary>
		/// In milliseconds. AcquireWriterLock throws ApplicationException when the lock is not free
		/// within 100 ms. The method's catch then logs it, so that add or drain is simply not
		/// performed.
		/// </summary>
		private int lockingTimeOut = 100;
		private Model model;

		public NewsPot(string ip, Model model)
		{
			this.model = model;
			this.ip = ip;
			users = new InfoItemCollection("newsPotFor_" + ip);
			customAppointmentCategories = new InfoItemCollection("appoCatNewsPotFor_" + ip);
			customContactCategories = new InfoItemCollection("contactCatNewsPotFor_" + ip);
			customContactFields = new InfoItemCollection("customContactFieldNewsPotFor_" + ip);
			chatMessages = new List<ChatMessage>();
			potLock = new ReaderWriterLock();
		}

		public string IP
		{
			get
			{
				return this.ip;
			}
		}

		/// <summary>
		/// Stores the passed user object itself when its id is not yet queued. An already queued
		/// user with that id is left as it is.
		/// </summary>
		public void AddUser(User user, User actingUser)
		{
			if (user == null)
				return;

			try
			{
				potLock.AcquireWriterLock(lockingTimeOut);
				if (!users.Contains(user.ItemId))
				{
					users.AddInfoItemSort(user, true, actingUser);
				}

			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
			}
			finally
			{
				// ReleaseWriterLock runs only when the lock was actually obtained, so a timed-out
				// AcquireWriterLock leaves the method quietly.
				if (potLock.IsWriterLockHeld)
					potLock.ReleaseWriterLock();
			}
		}

		internal void AddAppointmentCategory(Category cat, User actingUser)
		{
			if (cat == null)
				return;

			try
			{
				potLock.AcquireWriterLock(lockingTimeOut);
				if (!customAppointmentCategories.Contains(cat.ItemId))
				{
					customAppointmentCategories.AddInfoItemSort(cat, true, actingUser);
				}
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
			}
			finally
			{
				if (potLock.IsWriterLockHeld)
					potLock.ReleaseWriterLock();
			}
		}

		internal void AddContactCategory(Category cat, User actingUser)
		{
			if (cat == null)
				return;

			try
			{
				potLock.AcquireWriterLock(lockingTimeOut);
				if (!customContactCategories.Contains(cat.ItemId))
				{
					customContactCategories.AddInfoItemSort(cat, true, actingUser);
				}
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
			}
			finally
			{
				if (potLock.IsWriterLockHeld)
					potLock.ReleaseWriterLock();
			}
		}

		internal void AddCustomContactField(CustomContactField field, User actingUser)
		{
			if (field == null)
				return;

			try
			{
				potLock.AcquireWriterLock(lockingTimeOut);
				if (!customContactFields.Contains(field.ItemId))
				{
					customContactFields.AddInfoItemSort(field, true, actingUser);
				}
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
			}
			finally
			{
				if (potLock.IsWriterLockHeld)
					potLock.ReleaseWriterLock();
			}
		}

		public void AddAppointment(string userId, Appointment appo, User actingUser)
		{
			if (appo == null)
				return;

			try
			{
				potLock.AcquireWriterLock(lockingTimeOut);
				// A user not yet in the pot is fetched from the model and cloned with
				// CloneCreateNewCollections, so the appointment goes into the clone's collection.
				// If GetUserForId yields null, the Clone call throws, is logged, and the
				// appointment is not queued.
				if (!users.Contains(userId))
				{
					User realUser = model.GetUserForId(userId).Clone(User.CloneMethod.CloneCreateNewCollections) as User;
					users.AddInfoItemSort(realUser, true, actingUser);
				}

				User user = users[userId] as User;
				if (user.appointments == null)
				{
					Debug.WriteLogLine("NewsPot::AddAppointment() - user.appointments = null");
					Debug.WriteLogLine(this.ToString());
				}
				else
					if (!user.appointments.Contains(appo.ItemId) &&
						!user.recurringAppointments.Contains(appo.ItemId))
				{
					user.appointments.AddInfoItemSort(appo, true, actingUser);
				}
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
			}
			finally
			{
				if (potLock.IsWriterLockHeld)
					potLock.ReleaseWriterLock();
			}
		}

		public void AddTodo(string userId, Todo todo, User actingUser)
		{
			if (todo == null)
				return;
			
			try
			{
				potLock.AcquireWriterLock(lockingTimeOut);
				if (!users.Contains(userId))
				{
					User realUser = model.GetUserForId(userId).Clone(User.CloneMethod.CloneCreateNewCollections) as User;
					users.AddInfoItemSort(realUser, true, actingUser);
				}
				User user = users[userId] as User;
				if (user.todos == null)
				{
					Debug.WriteLogLine("NewsPot::AddTodo() - user.todos = null");
					Debug.WriteLogLine(this.ToString());
				}
				else
					if (!user.todos.Contains(todo.ItemId))
				{
					user.todos.AddInfoItemSort(todo, true, actingUser);
				}
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
			}
			finally
			{
				if (potLock.IsWriterLockHeld)
					potLock.ReleaseWriterLock();
			}
		}

		public void AddContact(string userId, Contact contact, User actingUser)
		{
			if (contact == null)
				return;

			try
			{
				potLock.AcquireWriterLock(lockingTimeOut);
				if (!users.Contains(userId))
				{
					User realUser = model.GetUserForId(userId).Clone(User.CloneMethod.CloneCreateNewCollections) as User;
					users.AddInfoItemSort(realUser, true, actingUser);
				}
				User user = users[userId] as User;
				if (user.contacts == null)
				{
					Debug.WriteLogLine("NewsPot::AddContact() - user.contacts = null");
					Debug.WriteLogLine(this.ToString());
				}
				else
					if (!user.contacts.Contains(contact.ItemId))
				{
					user.contacts.AddInfoItemSort(contact, true, actingUser);
				}
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
			}
			finally
			{
				if (potLock.IsWriterLockHeld)
					potLock.ReleaseWriterLock();
			}
		}

		internal void AddChanges(ModelContent contentChanges, User actingUser)
		{
			// Logged before the null check, so even a null change set leaves a log line.
			Debug.WriteLogLine("NewsPot::AddChanges(), " + this.ToString());
			if (contentChanges == null)
				return;

			try
			{
				potLock.AcquireWriterLock(lockingTimeOut);
				if (contentChanges.customAppointmentCategories != null)
				{
					foreach (Category cat in contentChanges.customAppointmentCategories.Values)
					{
						if (!customAppointmentCategories.Contains(cat.ItemId))
						{
							customAppointmentCategories.AddInfoItemSort(cat, false, actingUser);
						}
					}
				}
				if (contentChanges.customContactCategories != null)
				{
					foreach (Category cat in contentChanges.customContactCategories.Values)
					{
						if (!customContactCategories.Contains(cat.ItemId))
						{
							customContactCategories.AddInfoItemSort(cat, false, actingUser);
						}
					}
				}
				if (contentChanges.customContactFields != null)
				{
					foreach (CustomContactField field in contentChanges.customContactFields.Values)
					{
						if (!customContactFields.Contains(field.ItemId))
						{
							customContactFields.AddInfoItemSort(field, false, actingUser);
						}
					}
				}
				if (contentChanges.users != null)
				{
					Debug.WriteLogLine(" - users");
					foreach (User user in contentChanges.users.Values)
					{
						if (!users.Contains(user.ItemId))
						{
							users.AddInfoItemSort(user, false, actingUser);
							Debug.WriteLogLine("   - Adding potuser " + user);
						}
						foreach (Appointment appo in user.appointments.Values)
						{
							// Looks up the queued user by id rather than using the incoming
							// object, so items land in whichever user instance the pot already
							// held.
							User realUser = users[user.ItemId] as User;
							Debug.WriteLogLine("   - Using potuser " + realUser);
							if (!realUser.appointments.Contains(appo.ItemId))
							{
								realUser.appointments.AddInfoItemSort(appo, false, actingUser);
								Debug.WriteLogLine("   - Adding Appo " + appo);
							}
							else
								Debug.WriteLogLine("   - Appo already known " + appo);
						}
						foreach (Todo todo in user.todos.Values)
						{
							User realUser = users[user.ItemId] as User;
							if (!realUser.todos.Contains(todo.ItemId))
							{
								realUser.todos.AddInfoItemSort(todo, false, actingUser);
							}
						}
						foreach (Contact contact in user.contacts.Values)
						{
							User realUser = users[user.ItemId] as User;
							if (!realUser.contacts.Contains(contact.ItemId))
							{
								realUser.contacts.AddInfoItemSort(contact, false, actingUser);
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
			}
			finally
			{
				if (potLock.IsWriterLockHeld)
					potLock.ReleaseWriterLock();
			}
		}

		public void AddChatMessage(ChatMessage msg)
		{
			if (msg == null)
				return;
			try
			{
				potLock.AcquireWriterLock(lockingTimeOut);
				// Returning here still runs the finally block, which releases the lock.
				if (chatMessages == null)
					return;
				// Duplicates are detected by List.Contains, that is by ChatMessage's equality.
				if (!chatMessages.Contains(msg))
				{
					chatMessages.Add(msg);
				}
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
			}
			finally
			{
				if (potLock.IsWriterLockHeld)
					potLock.ReleaseWriterLock();
			}
		}

		/// <summary>
		/// Returns copies of the four queued collections and replaces them with new empty ones.
		/// Both steps happen under the lock, so no concurrent add can fall between the copy and the
		/// reset. Chat messages are not included; GetChatMessages drains those. On a lock timeout
		/// or other failure it returns null and leaves the queued content in place.
		/// </summary>
		public ModelContent GetNews()
		{
			try
			{
				potLock.AcquireWriterLock(lockingTimeOut);
				if (users == null && customAppointmentCategories == null && customContactCategories == null && customContactFields == null)
					return null;
				InfoItemCollection usersCopy = users.Clone() as InfoItemCollection;
				InfoItemCollection appoCatsCopy = customAppointmentCategories.Clone() as InfoItemCollection;
				InfoItemCollection contactCatsCopy = customContactCategories.Clone() as InfoItemCollection;
				InfoItemCollection customContactFieldsCopy = customContactFields.Clone() as InfoItemCollection;
				ModelContent news = new ModelContent();
				news.users = usersCopy;
				news.customAppointmentCategories = appoCatsCopy;
				news.customContactCategories = contactCatsCopy;
				news.customContactFields = customContactFieldsCopy;
				users = new InfoItemCollection("newsPotFor_" + ip);
				customAppointmentCategories = new InfoItemCollection("acNewsPotFor_" + ip);
				customContactCategories = new InfoItemCollection("ccNewsPotFor_" + ip);
				customContactFields = new InfoItemCollection("ccfNewsPotFor_" + ip);
				return news;
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
				return null;
			}
			finally
			{
				if (potLock.IsWriterLockHeld)
					potLock.ReleaseWriterLock();
			}
		}

		/// <summary>
		/// IsReaderLockHeld and IsWriterLockHeld report the calling thread only. Called from inside
		/// a locked method, it shows writeLocked: True. Called from elsewhere, it shows False even
		/// while another thread holds the lock.
		/// </summary>
		public override string ToString()
		{
			return "Pot for " + ip +
				", readLocked: " + potLock.IsReaderLockHeld +
				", writeLocked: " + potLock.IsWriterLockHeld;
		}

		/// <summary>
		/// Returns the live internal collection without taking the lock. The next GetNews replaces
		/// it with a new one, so a reference kept by a caller stops reflecting the pot.
		/// </summary>
		public InfoItemCollection DebugUsers
		{
			get
			{
				return users;
			}
		}

		public InfoItemCollection DebugAppointmentCategories
		{
			get
			{
				return customAppointmentCategories;
			}
		}

		public InfoItemCollection DebugContactCategories
		{
			get
			{
				return customContactCategories;
			}
		}

		public InfoItemCollection DebugContactFields
		{
			get
			{
				return customContactFields;
			}
		}

		/// <summary>
		/// Copies the queued messages into a new list and replaces the queue with an empty one, all
		/// under the lock. If the lock times out, null is returned and the messages stay queued for
		/// the next call.
		/// </summary>
		internal List<ChatMessage> GetChatMessages()
		{
			try
			{
				potLock.AcquireWriterLock(lockingTimeOut);
				if (chatMessages == null)
					return null;
				// Sized to the current count so the copy needs no resizing.
				List<ChatMessage> newMessages = new List<ChatMessage>(chatMessages.Count);
				foreach (ChatMessage msg in chatMessages)
				{
					newMessages.Add(msg);
				}
				chatMessages = new List<ChatMessage>();
				return newMessages;
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
				return null;
			}
			finally
			{
				if (potLock.IsWriterLockHeld)
					potLock.ReleaseWriterLock();
			}
		}
	}
}
