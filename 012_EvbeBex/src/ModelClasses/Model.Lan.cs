using System;
using System.Collections;
using System.Collections.Generic;

namespace EvbeBex.ModelClasses
{
	/// <summary>
	/// LAN synchronisation, as 010's LanServer and LanClient hand content to the model. An item
	/// from another workstation is taken when it is new here or its TimeStamp is later than the
	/// local copy's (the Create/Change...FromRemote methods). The server hands what it took on to
	/// the news pots of the other workstations, and puts what a starting client lacks, or holds
	/// in an older version, into that client's pot.
	/// </summary>
	public partial class Model : IXmlIO
	{
		/// <summary>
		/// The listeners of the model's changes, of its synchronisation state and of new chat
		/// messages (the older screens subscribe with +=; the LAN sync raises all three).
		/// </summary>
		public ModelChangedDelegate ModelChanged
		{
			get { return modelChangedDelegate; }
			set { modelChangedDelegate = value; }
		}

		public ModelSyncStateChangedDelegate ModelSyncStateChanged
		{
			get { return modelSyncStateChangedDelegate; }
			set { modelSyncStateChangedDelegate = value; }
		}

		public ModelNewChatMessageDelegate ModelNewChatMessage
		{
			get { return modelNewChatMessageDelegate; }
			set { modelNewChatMessageDelegate = value; }
		}

		/// <summary>
		/// Client: takes the news the LAN server collected for this workstation.
		/// </summary>
		public void InsertNews(ModelContent news)
		{
			TakeRemoteContent(news, null, null);
		}

		/// <summary>
		/// Client: takes the chat messages the LAN server collected for this workstation.
		/// </summary>
		public void InsertChatMessages(List<ChatMessage> chatMessages)
		{
			foreach (ChatMessage msg in chatMessages)
				TakeChatMessage(msg);
		}

		/// <summary>
		/// Server: takes the changes a client posted and hands them on to the other pots.
		/// </summary>
		public void ServerDataUpdate(ModelContent content, string senderIP, string localIp)
		{
			TakeRemoteContent(content, senderIP, localIp);
		}

		/// <summary>
		/// Server: takes a chat message (posted by a client, or written here) and hands it on to
		/// the other pots.
		/// </summary>
		public void ServerChatMessagesUpdate(ChatMessage chatMessage, string senderIP, string localIp)
		{
			TakeChatMessage(chatMessage);
			if (newsPots != null)
				AddChatMessageToAllPots(senderIP, chatMessage, localIp);
		}

		/// <summary>
		/// Server, startup session of a client: clientContent holds the client's version of the
		/// parts whose hashes differ (those left non-null in differences). The server takes what
		/// is newer there, then puts into the client's pot what the client lacks (an id missing
		/// from its known ids) or holds in an older version.
		/// </summary>
		public void ServerDataComparision(ModelContent clientContent, ModelContentInfo differences, string clientIP,
			ArrayList clientUserIds, ArrayList clientAppoCatIds, ArrayList clientContactCatIds, ArrayList clientFieldIds,
			string localIp)
		{
			if (clientContent == null)
				clientContent = new ModelContent();
			TakeRemoteContent(clientContent, clientIP, localIp);
			try
			{
				lock (this)
				{
					foreach (Category cat in customAppointmentCategories.Values)
						if (ClientLacks(cat, clientAppoCatIds) || ClientNeeds(cat, clientContent.customAppointmentCategories, null))
							AddAppointmentCategoryToPot(clientIP, cat);
					foreach (Category cat in customContactCategories.Values)
						if (ClientLacks(cat, clientContactCatIds) || ClientNeeds(cat, clientContent.customContactCategories, null))
							AddContactCategoryToPot(clientIP, cat);
					foreach (CustomContactField field in customContactFields.Values)
						if (ClientLacks(field, clientFieldIds) || ClientNeeds(field, clientContent.customContactFields, null))
							AddCustomContactFieldToPot(clientIP, field);

					foreach (User user in users.Values)
					{
						bool unknownUser = ClientLacks(user, clientUserIds);
						User clientUser = clientContent.users == null ? null : clientContent.users[user.ItemId] as User;
						// A user known to the client and not sent back is equal on both sides.
						if (!unknownUser && clientUser == null)
							continue;
						if (unknownUser || user.TimeStamp > clientUser.TimeStamp)
							AddUserToPot(clientIP, (User)user.Clone(User.CloneMethod.CloneCreateNewCollections));
						foreach (Appointment appo in user.appointments.Values)
							if (unknownUser || ClientNeeds(appo, clientUser.appointments, clientUser.recurringAppointments))
								AddAppointmentToPot(clientIP, user.ItemId, appo);
						foreach (Appointment appo in user.recurringAppointments.Values)
							if (unknownUser || ClientNeeds(appo, clientUser.recurringAppointments, clientUser.appointments))
								AddAppointmentToPot(clientIP, user.ItemId, appo);
						foreach (Todo todo in user.todos.Values)
							if (unknownUser || ClientNeeds(todo, clientUser.todos, null))
								AddTodoToPot(clientIP, user.ItemId, todo);
						foreach (Contact contact in user.contacts.Values)
							if (unknownUser || ClientNeeds(contact, clientUser.contacts, null))
								AddContactToPot(clientIP, user.ItemId, contact);
					}
				}
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
			}
		}

		private static bool ClientLacks(InfoItem item, ArrayList clientIds)
		{
			return clientIds != null && !clientIds.Contains(item.ItemId);
		}

		/// <summary>
		/// True when the client sent this part (clientItems not null) and its copy, looked up in
		/// clientItems and then in otherClientItems, is missing or older.
		/// </summary>
		private static bool ClientNeeds(InfoItem item, InfoItemCollection clientItems, InfoItemCollection otherClientItems)
		{
			if (clientItems == null)
				return false;
			InfoItem clientItem = clientItems[item.ItemId] as InfoItem;
			if (clientItem == null && otherClientItems != null)
				clientItem = otherClientItems[item.ItemId] as InfoItem;
			return clientItem == null || item.TimeStamp > clientItem.TimeStamp;
		}

		/// <summary>
		/// Takes the new and newer items of remote; with a sender (server side) each taken item
		/// goes on to the pots of all workstations but the sender and this one.
		/// </summary>
		private void TakeRemoteContent(ModelContent remote, string senderIP, string localIp)
		{
			if (remote == null)
				return;
			bool forward = senderIP != null && newsPots != null;
			try
			{
				SetSynchronizationState(SynchronizationStates.Syncing);
				lock (this)
				{
					if (remote.customAppointmentCategories != null)
						foreach (Category remoteCat in remote.customAppointmentCategories.Values)
						{
							Category localCat = customAppointmentCategories[remoteCat.ItemId] as Category;
							if (localCat == null)
								localCat = CreateAppointmentCategoryFromRemote(remoteCat);
							else if (remoteCat.TimeStamp > localCat.TimeStamp)
								ChangeAppointmentCategoryFromRemote(remoteCat);
							else
								continue;
							if (forward)
								AddAppointmentCategoryToAllPots(senderIP, localCat, localIp);
						}
					if (remote.customContactCategories != null)
						foreach (Category remoteCat in remote.customContactCategories.Values)
						{
							Category localCat = customContactCategories[remoteCat.ItemId] as Category;
							if (localCat == null)
								localCat = CreateContactCategoryFromRemote(remoteCat);
							else if (remoteCat.TimeStamp > localCat.TimeStamp)
								ChangeContactCategoryFromRemote(remoteCat);
							else
								continue;
							if (forward)
								AddContactCategoryToAllPots(senderIP, localCat, localIp);
						}
					if (remote.customContactFields != null)
						foreach (CustomContactField remoteField in remote.customContactFields.Values)
						{
							CustomContactField localField = GetCustomContactFieldForId(remoteField.ItemId);
							if (localField == null)
								localField = CreateCustomContactFieldFromRemote(remoteField);
							else if (remoteField.TimeStamp > localField.TimeStamp)
								ChangeCustomContactFieldFromRemote(remoteField);
							else
								continue;
							if (forward)
								AddCustomContactFieldToAllPots(senderIP, localField, localIp);
						}
					if (remote.users != null)
						foreach (User remoteUser in remote.users.Values)
							TakeRemoteUser(remoteUser, forward, senderIP, localIp);

					customAppointmentCategories.BuildContentHash(false, ActingUser);
					customContactCategories.BuildContentHash(false, ActingUser);
					customContactFields.BuildContentHash(false, ActingUser);
					users.BuildContentHash(false, ActingUser);
				}
				InitAppoCount();
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
			}
			SetSynchronizationState(SynchronizationStates.Ready);
			if (modelChangedDelegate != null)
				modelChangedDelegate();
		}

		private void TakeRemoteUser(User remoteUser, bool forward, string senderIP, string localIp)
		{
			User localUser = GetUserForId(remoteUser.ItemId);
			bool taken = true;
			if (localUser == null)
				localUser = CreateUserFromRemote(remoteUser);
			else if (remoteUser.TimeStamp > localUser.TimeStamp)
				ChangeUserFromRemote(remoteUser);
			else
				taken = false;
			if (localUser == null)
				return;
			if (taken && forward)
				AddUserToAllPots(senderIP, (User)localUser.Clone(User.CloneMethod.CloneCreateNewCollections), localIp);

			// A sent user carries only the parts that differ; the others are null.
			foreach (InfoItemCollection remoteAppos in new InfoItemCollection[] { remoteUser.appointments, remoteUser.recurringAppointments })
			{
				if (remoteAppos == null)
					continue;
				foreach (Appointment remoteAppo in remoteAppos.Values)
				{
					Appointment localAppo = localUser.GetAppointmentForId(remoteAppo.ItemId, true);
					if (localAppo == null)
						localAppo = CreateAppointmentFromRemote(localUser, remoteAppo);
					else if (remoteAppo.TimeStamp > localAppo.TimeStamp)
						localAppo = ChangeAppointmentFromRemote(localUser.ItemId, localAppo, remoteAppo);
					else
						continue;
					taken = true;
					if (forward)
						AddAppointmentToAllPots(senderIP, localUser.ItemId, localAppo, localIp);
				}
			}
			if (remoteUser.todos != null)
				foreach (Todo remoteTodo in remoteUser.todos.Values)
				{
					Todo localTodo = localUser.GetTodoForId(remoteTodo.ItemId, true);
					if (localTodo == null)
						localTodo = CreateTodoFromRemote(localUser, remoteTodo);
					else if (remoteTodo.TimeStamp > localTodo.TimeStamp)
						localTodo = ChangeTodoFromRemote(localUser.ItemId, localTodo, remoteTodo);
					else
						continue;
					taken = true;
					if (forward)
						AddTodoToAllPots(senderIP, localUser.ItemId, localTodo, localIp);
				}
			if (remoteUser.contacts != null)
				foreach (Contact remoteContact in remoteUser.contacts.Values)
				{
					Contact localContact = localUser.GetContactForId(remoteContact.ItemId, true);
					if (localContact == null)
						localContact = CreateContactFromRemote(localUser, remoteContact);
					else if (remoteContact.TimeStamp > localContact.TimeStamp)
						localContact = ChangeContactFromRemote(localUser.ItemId, localContact, remoteContact);
					else
						continue;
					taken = true;
					if (forward)
						AddContactToAllPots(senderIP, localUser.ItemId, localContact, localIp);
				}

			if (taken)
			{
				localUser.BuildAppointmentsContentHash(false, ActingUser);
				localUser.BuildRecurringAppointmentsContentHash(false, ActingUser);
				localUser.BuildTodosContentHash(false, ActingUser);
				localUser.BuildContactsContentHash(false, ActingUser);
				localUser.BuildContentHash(false, ActingUser);
				localUser.BuildRecurringCache(DateTime.Now.AddMonths(-1), DateTime.Now.AddMonths(2), ActingUser);
			}
		}

		/// <summary>
		/// Stores a chat message and tells the listeners when it is addressed to the acting user
		/// by someone else.
		/// </summary>
		private void TakeChatMessage(ChatMessage msg)
		{
			if (msg == null)
				return;
			lock (this)
			{
				AddChatMessage(msg);
			}
			if (ActingUser != null && msg.userIds != null && msg.userIds.Contains(ActingUser.ItemId)
				&& msg.senderId != ActingUser.ItemId && modelNewChatMessageDelegate != null)
				modelNewChatMessageDelegate(msg.senderId);
		}
	}
}
