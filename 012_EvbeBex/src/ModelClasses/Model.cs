namespace EvbeBex.ModelClasses
{
   using System;
   using System.Data;
   using System.Drawing;
   using System.Windows.Forms;
   using System.Collections;
   using System.Collections.Generic;
   using System.Runtime.InteropServices;
   using System.Security.Cryptography;
   using System.Collections.Specialized;

   using EvbeBex;
   using EvbeBex.Resources;


   /// <summary>
   /// This is the application model for the GARTAREL. It contains all data objects 
   /// like users and special views on the page etc.
   /// </summary>
   [GuidAttribute("8DD9F64A-FBA1-4927-8D0D-894F71106358")]
   public partial class Model : IXmlIO
   {
      #region class instances / collections / lists

      /// <summary>
      /// Pending new, changed and deleted items of the acting user; ResetChanges clears all three
      /// together and then raises the model-changed notification.
      /// </summary>
      public OrderedDictionary actingUsersNewItems = new OrderedDictionary();
      public OrderedDictionary actingUsersChangedItems = new OrderedDictionary();
      public OrderedDictionary actingUsersDeletedItems = new OrderedDictionary();

      public User ActingUser;

      /// <summary>
      /// Holiday names per day, built by BuildHolidayTable: each key is the Ticks of a date at
      /// midnight, and each value is a List&lt;string&gt; of names for that day.
      /// </summary>
      private Hashtable holidays;
      private Hashtable actingUserAppoCount = new Hashtable();

      public int actingUsersNewEntryCount = 0;
      public int actingUsersEditEntryCount = 0;
      public int actingUsersDeletedEntryCount = 0;

      private Hashtable newsPots;

      #endregion

      #region Variables

      public AppointmentViewFilter AppointmentViewFilter;
      public TodoViewFilter TodoViewFilter;
      public ContactViewFilter ContactViewFilter;

      /// <summary>Collection of GARTAREL users.</summary>
      private InfoItemCollection users;

      /// <summary>Archive.</summary>
      private ArchiveCollection archive;
      private bool archiveIntegratedWithData;

      /// <summary>
      /// Built-in categories are read both by key and by position; GetAllAppointmentCategories and
      /// GetAllContactCategories step through them two positions at a time.
      /// </summary>
      private OrderedDictionary
         appointmentCategories,
         contactCategories;
      private InfoItemCollection
         customAppointmentCategories,
         customContactCategories,
         customContactFields;
      private OrderedDictionary dataImportCsvSettings;

      private List<ChatMessage> chatMessages;

      private DataSet holidaySet;
      /// <summary>
      /// Public, but SetSynchronizationState is the path that fires the change delegate; writing
      /// this field directly sends no notification.
      /// </summary>
      public SynchronizationStates synchronizationState;

      private DateTime mainViewStart;
      private DateTime mainViewEnd;
      public DateTime datePickerStart;
      public DateTime datePickerEnd;

      private InfoItemCollection mainViewKnownUsers,
         mainViewDisplayedUsers;
      private MainViewStates mainViewStates;

      public int quickViewShowDays;

      private ModelChangedDelegate modelChangedDelegate;
      private ModelNewChatMessageDelegate modelNewChatMessageDelegate;
      private ModelSyncStateChangedDelegate modelSyncStateChangedDelegate;

      #endregion

      #region constructors

      public static Model Instance
      {
         get { return instance; }
      }

      /// <summary>
      /// Private, so the model is reached only through Instance. It builds empty user, archive,
      /// view and custom-category collections. appointmentCategories, contactCategories and
      /// holidaySet are not created here; category lookups dereference them, so they must hold data
      /// before those calls.
      /// </summary>
      private Model()
      {
         this.users = new InfoItemCollection("users");
         this.archive = new ArchiveCollection();

         this.mainViewKnownUsers = new InfoItemCollection("knownUsers");
         this.mainViewDisplayedUsers = new InfoItemCollection("displayedUsers");
         this.mainViewStates = new MainViewStates();

         this.customAppointmentCategories = new InfoItemCollection("customAppointmentCategories");
         this.customContactCategories = new InfoItemCollection("customContactCategories");
         this.customContactFields = new InfoItemCollection("customContactFields");

         this.chatMessages = new List<ChatMessage>();

         this.CreateDefaultDataImportCsvSettings();
      }

      #endregion

      /// <summary>
      /// Login to GARTAREL.
      /// </summary>
      /// <param name="userId">user id</param>
      /// <param name="password">(encrypted) password</param>
      public bool Login(string userId, string password)
      {
         // An unknown id gives a null user, and reading its Password throws; the catch logs that
         // and returns false, so a failed lookup and a wrong password look the same to the caller.
         // ActingUser only changes on success.
         try
         {
            User user = this.GetUserForId(userId);
            if (user.Password == password)
            {
               this.ActingUser = user;
               return true;
            }
            return false;
         }
         catch(Exception ex)
         {
            Debug.WriteLogLine(ex);
            return false;
         }
      }
      

      /// <summary>
      /// Build a collection like the main view uses. Only create the gui main elements
      /// like month view appointment / attendee items.
      /// </summary>
      /// <param name="userList">nullable:show all users if null</param>
      /// <param name="phrase"> </param>
      /// <param name="start"> </param>
      /// <param name="end"> </param>
      /// <returns></returns>
      public ModelContent GetSearchResults(List<User> userList, string phrase, DateTime start, DateTime end)
      {
         try
         {
            ModelContent content = new ModelContent();
            // The phrase is lowercased once and each candidate text is lowercased before Contains,
            // so matching ignores case. A null phrase throws here and the method returns null. An
            // empty phrase matches every item with non-null text.
            string s = phrase.ToLower();
            // A null userList means search every user in the model, deleted ones included. Each
            // searched user is added to the result even when none of their items match.
            foreach (User user in (ICollection)userList ?? this.users.Values)
            {
               content.AddUser(user, this.ActingUser);

               InfoItemCollection userApos = user.GetAppointments(start, end, true, this.ActingUser, null);
               foreach (Appointment appo in userApos.Values)
               {
                  if (appo.Subject(this.ActingUser, this) != null && appo.Subject(this.ActingUser, this).ToLower().Contains(s))
                  {
                     content.AddAppointment(user, appo, this.ActingUser);
                  }
                  else if (appo.Body(this.ActingUser, this) != null && appo.Body(this.ActingUser, this).ToLower().Contains(s))
                  {
                     content.AddAppointment(user, appo, this.ActingUser);
                  }
               }
               // do the todos
               InfoItemCollection userTodos = user.GetTodos(true, true, true, this.ActingUser, this.TodoViewFilter);
               foreach (Todo todo in userTodos.Values)
               {
                  string subject = todo.Subject(this.ActingUser, this);
                  string body = todo.Body(this.ActingUser, this);

                  if (!string.IsNullOrEmpty(subject) && subject.ToLower().Contains(s))
                  {
                     content.AddTodo(user, todo, this.ActingUser);
                  }
                  else if (!string.IsNullOrEmpty(body) && body.ToLower().Contains(s))
                  {
                     content.AddTodo(user, todo, this.ActingUser);
                  }
               }
            }// for each user

            // now from all contacts, regardless of any users or filter or anything:
            InfoItemCollection contacts = this.GetReadEnabledUsersContacts(Instance.ActingUser, "", "", int.MaxValue);
           
            foreach (Contact contact in contacts.Values)
            {
               if (contact.SearchableContent.ToLower().Contains(s))
               {
                  content.AddContact(Instance.ActingUser, contact, this.ActingUser);
               }
            }

            return content;
         }
         catch (Exception ex)
         {
            Debug.WriteLogLine(ex);
            return null;
         }
      }

      public List<ChatMessage> GetChatMessages()
      {
         try
         {
            // Without a logged-in user there is no list at all, which differs from an empty list
            // for a user with no messages.
            if (this.ActingUser == null)
            {
               return null;
            }

            List<ChatMessage> returnMessages = new List<ChatMessage>();
            foreach (ChatMessage msg in this.chatMessages)
            {
               // Messages without a recipient list are never returned, not even to their sender.
               // Otherwise a message is returned when the acting user's id is among the recipients
               // or is contained in senderId.
               if (msg.userIds != null)
               {
                  if (msg.userIds.Contains(this.ActingUser.ItemId))
                  {
                     returnMessages.Add(msg);
                  }
                  else if (msg.senderId.Contains(this.ActingUser.ItemId))
                  {
                     returnMessages.Add(msg);
                  }
               }
            }
            return returnMessages;
         }
         catch (Exception ex)
         {
            Debug.WriteLogLine(ex);
            return null;
         }
      }

      /// <summary>
      /// builds the map
      /// </summary>
      /// <param name="holidayCountry"></param>
      public void BuildHolidayTable(string holidayCountry)
      {
         try
         {
            // With no holiday data loaded, any previous holidays table is kept as it is.
            if (this.holidaySet == null)
               return;

            // Doubling single quotes keeps a country name with an apostrophe inside the quoted
            // literal of the DataView row filter. A null country becomes an empty string and
            // matches only rows whose country is empty.
            string filter = "country = '" + (holidayCountry ?? "").Replace("'", "''") + "'";
            DataTable table = this.holidaySet.Tables["holiday"];
            if (table != null)
            {
               DataView view = new DataView(table, filter, "", DataViewRowState.CurrentRows);
               // The table is replaced only when a "holiday" table exists; the rebuild starts from
               // an empty map, so old countries do not leak into the new one.
               this.holidays = new Hashtable();

               for (int i = 0; i < view.Count; ++i)
               {
                  DataRow row = view[i].Row;
                  // A missing name becomes an empty string, and a missing date becomes
                  // DateTime.MinValue, so such rows all land under that single day.
                  string holiday = (row["name"] != System.DBNull.Value && row["name"] != null ? (string)row["name"] : "");
                  DateTime time = (row["date"] != System.DBNull.Value && row["date"] != null ? (DateTime)row["date"] : DateTime.MinValue);
                  // Several holidays on one day share one list. Two rows dated on the same day,
                  // one at 00:00 and one at 15:00, both key on that day's midnight Ticks and
                  // produce a list of two names.
                  if(this.holidays.ContainsKey(time.Date.Ticks))
                  {
                     List<string> holidayNames = (List<string>)this.holidays[time.Date.Ticks];
                     holidayNames.Add(holiday);
                  }
                  else
                  {
                     List<string> holidayNames = new List<string>();
                     holidayNames.Add(holiday);
                     this.holidays.Add(time.Date.Ticks, holidayNames);
                  }
               }
            }
         }
         catch (Exception ex)
         {
            Debug.WriteLogLine(ex);
         }
      }

      /// <summary>
      /// Return the holiday(s) between the given date.
      /// </summary>
      /// <param name="date"></param>
      /// <returns></returns>
      public List<string> GetHolidays(DateTime date)
      {
         try
         {
            // Returns null both before any table was built and for a day with no holiday. A found
            // list is the same object stored in the map, so a caller who changes it changes the
            // table.
            if (this.holidays == null)
               return null;

            // Only the date part is used, so any time of day finds that day's holidays.
            if (this.holidays.ContainsKey(date.Date.Ticks))
            {
               List<string> holidayNames = (List<string>)this.holidays[date.Date.Ticks];
               return holidayNames;
            }
            else
               return null;
         }
         catch (Exception ex)
         {
            Debug.WriteLogLine(ex);
            return null;
         }
      }

      public SynchronizationStates SynchronizationState
      {
         get
         {
            return this.synchronizationState;
         }
      }

       public void SetSynchronizationState(SynchronizationStates newState)
      {
         // Setting the current state again is ignored and sends no notification; the delegate is
         // called only when the value actually changes.
         if(newState != this.synchronizationState)
         {
            this.synchronizationState = newState;

            if(modelSyncStateChangedDelegate != null)
            { 
               this.modelSyncStateChangedDelegate();
            }
         }
      }

      public InfoItemCollection GetCustomAppointmentCategories(bool sorted)
      {
         // The unsorted result is the live collection, including deleted categories. The sorted
         // result is a new collection without deleted ones, ordered by Category's own comparison
         // through List.Sort.
         if (!sorted)
         {
            return this.customAppointmentCategories;
         }
         else
         {
            List<Category> cats = new List<Category>(this.customAppointmentCategories.Count);
            foreach (Category c in this.customAppointmentCategories.Values)
            {
               if(!c.Deleted)
                  cats.Add(c);
            }
            cats.Sort();
            InfoItemCollection sortedCats = new InfoItemCollection("Sorted cats");
            foreach (Category cat in cats)
            {
               sortedCats.Add(cat.ItemId, cat);
            }
            return sortedCats;
         }
      }

      public InfoItemCollection GetCustomContactCategories(bool sorted, bool findDeleted)
      {
         InfoItemCollection returnCats = new InfoItemCollection("custom cats");
         // With findDeleted the live collection comes back, deleted entries included; otherwise a
         // new collection holds only the non-deleted categories in their stored order.
         if (findDeleted)
         {
            return this.customContactCategories;
         }
         else
         {
            foreach (Category c in this.customContactCategories.Values)
            {
               if (!c.Deleted)
               {
                  returnCats.Add(c.ItemId, c);
               }
            }
         }
         return returnCats;
      }

      public InfoItemCollection GetCustomContactFields(bool sorted, bool findDeleted)
      {
         InfoItemCollection returnFields = new InfoItemCollection("custom fields");
         // Same split as for contact categories: the live collection including deleted fields, or
         // a new collection with only the non-deleted fields.
         if (findDeleted)
         {
            return this.customContactFields;
         }
         else
         {
            foreach (CustomContactField c in this.customContactFields.Values)
            {
               if (!c.Deleted)
               {
                  returnFields.Add(c.ItemId, c);
               }
            }
         }
         return returnFields;
      }

      /// <summary>
      /// Return all sorted and filtered contacts for all users.
      /// </summary>
      /// <param name="categoryId"></param>
      /// <param name="filter"></param>
      /// <param name="maxLicensedUsers"></param>
      /// <returns></returns>
      public InfoItemCollection GetReadEnabledUsersContacts(User actingUser, string categoryId, string filter, int maxLicensedUsers)
      {
         // The readable users are capped by maxLicensedUsers; each user then appends its matching
         // contacts into the shared collection passed by ref, using the model's ContactViewFilter,
         // and the hash is built once at the end.
         InfoItemCollection users = this.GetReadEnabledUsers(false, maxLicensedUsers);
         InfoItemCollection sortedArrayList = new InfoItemCollection("contactslist");
         foreach (User user in users.Values)
         {
            user.GetContacts(actingUser, categoryId, true, ref sortedArrayList, this.ContactViewFilter);
         }
         sortedArrayList.BuildContentHash(false, this.ActingUser);
         return sortedArrayList;
      }

      public InfoItemCollection GetReadEnabledUsersContactsUnfiltered(int maxLicensedUsers)
      {
         // Same as GetReadEnabledUsersContacts, but every contact of every readable user is
         // collected, with no category and no view filter, and always for ActingUser.
         InfoItemCollection users = this.GetReadEnabledUsers(false, maxLicensedUsers);
         InfoItemCollection sortedArrayList = new InfoItemCollection("contactslist");
         foreach (User user in users.Values)
         {
            user.GetContacts(this.ActingUser, "", true, ref sortedArrayList, null);
         }
         sortedArrayList.BuildContentHash(false, this.ActingUser);
         return sortedArrayList;
      }

      /// <summary>
      /// For ContactView and export view.
      /// </summary>
      /// <param name="findAllUsersContacts"></param>
      /// <param name="categoryId"></param>
      /// <param name="filter"></param>
      /// <returns></returns>
      public InfoItemCollection GetSortedContacts(User actingUser, bool findAllUsersContacts, string categoryId, string filter, int maxLicensedUsers)
      {
         InfoItemCollection returnArray = new InfoItemCollection("GetSortedContacts");
         try
         {
            // Either every readable user's contacts or only the acting user's own contacts, and
            // only the latter are fetched with false as the third argument.
            if (findAllUsersContacts)
            {
               returnArray = this.GetReadEnabledUsersContacts(actingUser, categoryId, filter, maxLicensedUsers);
            }
            else
            {
               returnArray = actingUser.GetContacts(actingUser, categoryId, false, ref returnArray, this.ContactViewFilter);
            }

            // The contacts are copied out, sorted by Contact's own comparison, then reinserted
            // into a fresh collection so that its order follows the sort.
            List<Contact> sortList = new List<Contact>(returnArray.Count);
            foreach (Contact c in returnArray.Values)
            {
               sortList.Add(c);
            }

            sortList.Sort();

            returnArray = new InfoItemCollection("GetSortedContacts sorted");
            foreach (Contact c in sortList)
            {
               returnArray.Add(c.ItemId, c);
            }
         }
         catch (Exception ex)
         {
            // After an exception the caller gets whatever returnArray held at that moment, which
            // may be unsorted or still empty.
            Debug.WriteLogLine(ex);
         }
         return returnArray;
      }

      /// <summary>
      /// Builds a summary of the whole model for comparison: the content hash of each custom
      /// collection, the ids each one holds, and one UserContentInfo per user. If anything throws,
      /// the result may be partly filled or null.
      /// </summary>
      public ModelContentInfo GetModelContentInfo()
      {
         ModelContentInfo contentInfo = null;
         try
         {
            contentInfo = new ModelContentInfo(this.users.Count);
            contentInfo.customAppointmentCategoryHash = this.customAppointmentCategories.ContentHash;
            contentInfo.customContactCategoryHash = this.customContactCategories.ContentHash;
            contentInfo.customContactFieldHash = this.customContactFields.ContentHash;
            contentInfo.allKnownCustomAppoCatIds = new ArrayList(this.customAppointmentCategories.Count);
            foreach (Category c in this.customAppointmentCategories.Values)
            {
               contentInfo.allKnownCustomAppoCatIds.Add(c.ItemId);
            }
            contentInfo.allKnownCustomContactCatIds = new ArrayList(this.customContactCategories.Count);
            foreach (Category c in this.customContactCategories.Values)
            {
               contentInfo.allKnownCustomContactCatIds.Add(c.ItemId);
            }
            contentInfo.allKnownCustomContactFieldIds = new ArrayList(this.customContactFields.Count);
            foreach (CustomContactField customField in this.customContactFields.Values)
            {
               contentInfo.allKnownCustomContactFieldIds.Add(customField.ItemId);
            }

            foreach (User user in this.users.Values)
            {
               UserContentInfo userInfo = UserContentInfo.FromUser(user);
               contentInfo.allUserInfos.Add(userInfo);
            }
         }
         catch (Exception ex)
         {
            Debug.WriteLogLine(ex);
         }
         return contentInfo;
      }

      public ModelContent GetContentForContentInfo(ModelContentInfo allNeededHashs)
      {
         try
         {
            ModelContent content = new ModelContent();
            // A non-null hash in the request means that part is wanted; it is sent as a deep clone
            // so the receiver cannot change the model's own objects.
            if (allNeededHashs.customAppointmentCategoryHash != null)
            {
               content.customAppointmentCategories = InfoItemCollection.CloneDeep(this.customAppointmentCategories);
            }
            if (allNeededHashs.customContactCategoryHash != null)
            {
               content.customContactCategories = InfoItemCollection.CloneDeep(this.customContactCategories);
            }
            if (allNeededHashs.customContactFieldHash != null)
            {
               content.customContactFields = InfoItemCollection.CloneDeep(this.customContactFields);
            }

            InfoItemCollection neededContentCollection = new InfoItemCollection("neededContentCollection");
            foreach (UserContentInfo userInfo in allNeededHashs.allUserInfos)
            {
               // An id unknown here gives a null user; when userHash is set, Clone then throws,
               // and the whole method returns null rather than a partial result.
               User user = this.GetUserForId(userInfo.userId);
               if (userInfo.userHash != null)
               {
                  User neededContentUser = (User)user.Clone(User.CloneMethod.CloneButReferenceOldCollections);
                  if (userInfo.appoHash != null)
                  {
                     neededContentUser.CloneAppointments();
                  }
                  else
                  {
                     neededContentUser.ClearAppointments();
                  }

                  if (userInfo.todoHash != null)
                  {
                     neededContentUser.CloneTodos();
                  }
                  else
                  {
                     neededContentUser.ClearTodos();
                  }

                  if (userInfo.contactHash != null)
                  {
                     neededContentUser.CloneContacts();
                  }
                  else
                  {
                     neededContentUser.ClearContacts();
                  }
                  
                  neededContentCollection.AddInfoItemSort(neededContentUser, false, this.ActingUser);
               }
            }
            // The collection hash is built only after every requested user has been added, so it
            // covers the final set.
            neededContentCollection.BuildContentHash(false, this.ActingUser);
            content.users = neededContentCollection;
            return content;
         }
         catch (Exception ex)
         {
            Debug.WriteLogLine(ex);
            return null;
         }
      }

      internal bool HasUserAppointments(DateTime currentDate)
      {
         try
         {
            // Without a logged-in user this throws, and the catch reports false.
            return this.ActingUser.HasUserAppointments(currentDate, this.ActingUser);
         }
         catch (Exception ex)
         {
            Debug.WriteLogLine(ex);
            return false;
         }
      }

      /// <summary>
      /// Returns the user ids of all users who take part of the appointment
      /// </summary>
      /// <param name="appo"></param>
      /// <returns></returns>
      public string[] GetParticipatingUserIds(Appointment appo)
      {
         try
         {
            List<string> userIds = new List<string>();
            // A user counts as a participant when their own collection holds an appointment under
            // the given appointment's OriginalOccurrenceId, not under its ItemId. Deleted users
            // are checked too.
            foreach (User user in this.users.Values)
            {
               Appointment userAppoCopy = user.GetAppointmentForId(appo.OriginalOccurrenceId, false);
               if (userAppoCopy != null)
               {
                  userIds.Add(user.ItemId);
               }
            }
            return userIds.ToArray();
         }
         catch (Exception ex)
         {
            Debug.WriteLogLine(ex);
            // On failure the caller gets an empty array, never null.
            return new string[0];
         }
      }

      public List<User> GetParticipatingUsers(Appointment appo)
      {
         try
         {
            List<User> users = new List<User>();
            // Same test as GetParticipatingUserIds for appointments, but returns the User objects,
            // and an empty list on failure.
            foreach (User user in this.users.Values)
            {
               Appointment userAppoCopy = user.GetAppointmentForId(appo.OriginalOccurrenceId, false);
               if (userAppoCopy != null)
               {
                  users.Add(user);
               }
            }
            return users;
         }
         catch (Exception ex)
         {
            Debug.WriteLogLine(ex);
            return new List<User>();
         }
      }
      /// <summary>
      /// Returns the user ids of all users who take part of the todos
      /// </summary>
      /// <param name="todo"></param>
      /// <returns></returns>
      public string[] GetParticipatingUserIds(Todo todo)
      {
         try
         {
            List<string> userIds = new List<string>();
            foreach (User user in this.users.Values)
            {
               Todo userTodoCopy = user.GetTodoForId(todo.ItemId, false);
               if (userTodoCopy != null)
               {
                  userIds.Add(user.ItemId);
               }
            }
            return userIds.ToArray();
         }
         catch (Exception ex)
         {
            Debug.WriteLogLine(ex);
            return new string[0];
         }
      }

      /// <summary>
      /// returns a list of sorted user in the order of the enabled list
      /// </summary>
      /// <param name="findDeleted"></param>
      /// <returns></returns>
      public InfoItemCollection GetReadEnabledUsers(bool findDeleted, int maxLicensedUsers)
      {
         InfoItemCollection returnList = new InfoItemCollection("readEnabledUsers");
         // The counter starts at 1 and only goes up when a user is added, so at most
         // maxLicensedUsers users are returned. With a limit of 3, the first three readable users
         // in the collection's order are kept and later ones are dropped; a limit of 0 returns
         // none.
         int licenseCount = 1;
         foreach (User user in this.users.Values)
         {
            if(user.MayUserRead(this.ActingUser))
            {
               // This reduces to "not deleted, or deleted users were requested".
               if(!user.Deleted || (user.Deleted && findDeleted != false))
               {
                  if(licenseCount <= maxLicensedUsers)
                  {   
                     returnList.AddInfoItemSort(user, false, this.ActingUser);
                     ++licenseCount;
                  }
               }
            }
         }
         returnList.BuildContentHash(false, this.ActingUser);
         return returnList;
      }

      public List<User> GetReadEnabledUserList(int maxLicensedUsers)
      {
         try
         {
            List<User> returnList = new List<User>();
            int licenseCount = 1;
            foreach (User user in this.users.Values)
            {
               // Same readable, non-deleted and licence-capped choice as GetReadEnabledUsers. The
               // cap is applied in the users collection's order, and only the kept users are
               // sorted afterwards.
               if (user.MayUserRead(this.ActingUser) && !user.Deleted && licenseCount <= maxLicensedUsers)
               {
                  returnList.Add(user);
                  ++licenseCount;
               }
            }
            returnList.Sort();
            return returnList;
         }
         catch (Exception ex)
         {
            Debug.WriteLogLine(ex);
            return new List<User>();
         }
      }

      /// <summary>
      /// returns a list of sorted user in the order of the enabled list
      /// </summary>
      /// <param name="findDeleted"></param>
      /// <returns></returns>
      public InfoItemCollection GetWriteEnabledUsers(bool findDeleted, int maxLicensedUsers)
      {
         InfoItemCollection returnList = new InfoItemCollection("writeEnabledUsers");
         int licenseCount = 1;
         foreach (User user in this.users.Values)
         {
            // Same logic as GetReadEnabledUsers, with MayUserWrite as the permission test.
            if(user.MayUserWrite(this.ActingUser))
            {
               if(!user.Deleted || (user.Deleted && findDeleted != false))
               {
                  if(licenseCount <= maxLicensedUsers)
                  {
                     returnList.AddInfoItemSort(user, false, this.ActingUser);
                     ++licenseCount;
                  }
               }
            }
         }
         returnList.BuildContentHash(false, this.ActingUser);
         return returnList;
      }

      public InfoItemCollection GetEnabledUsers(int maxLicensedUsers)
      {
         InfoItemCollection returnList = new InfoItemCollection("enabledUsers");
         int licenseCount = 1;
         // No permission test here: every non-deleted user counts, up to the licence cap.
         foreach (User user in this.users.Values)
         {
            if(!user.Deleted)
            {
               if (licenseCount <= maxLicensedUsers)
               {
                  returnList.AddInfoItemSort(user, false, this.ActingUser);
                  ++licenseCount;
               }
            }
         }
         returnList.BuildContentHash(false, this.ActingUser);
         return returnList;
      }

      public InfoItemCollection GetAllUsers()
      {
         // Returns the live collection itself, deleted users included, so changes to it change the
         // model.
         return this.users;
      }

      /// <summary>
      /// returns a user through it's id
      /// </summary>
      /// <param name="itemId"></param>
      /// <returns></returns>
      public User GetUserForId(string itemId)
      {
         try
         {
            // Any exception from the lookup is logged and turned into null.
            return (User)this.users[itemId];
         }
         catch (Exception ex)
         {
            Debug.WriteLogLine(ex);
            return null;
         }
      }

      /// <summary>
      /// returns a custom category through it's id
      /// </summary>
      /// <param name="itemId"></param>
      /// <returns></returns>
      private Category GetCustomCategoryForId(string itemId)
      {
         try
         {
            // Appointment categories are searched first, so an id present in both collections
            // resolves to the appointment category.
            if (this.customAppointmentCategories.Contains(itemId))
            {
               return (Category)this.customAppointmentCategories[itemId];
            }
            else if (this.customContactCategories.Contains(itemId))
            {
               return (Category)this.customContactCategories[itemId];
            }
            else
            {
               return null;
            }
         }
         catch (Exception ex)
         {
            Debug.WriteLogLine(ex);
            return null;
         }
      }

      /// <summary>
      /// returns a custom contact field through it's id
      /// </summary>
      /// <param name="itemId"></param>
      /// <returns></returns>
      private CustomContactField GetCustomContactFieldForId(string itemId)
      {
         // Returns null when the id is unknown, without a try/catch.
         if (this.customContactFields.Contains(itemId))
         {
            return (CustomContactField)this.customContactFields[itemId];
         }
         else
         {
            return null;
         }
      }

      /// <summary>
      /// returns all users in a list
      /// </summary>
      public InfoItemCollection Users
      {
         get { return this.users; }
      }

      /// <summary>
      /// returns a user through it's login and password
      /// </summary>
      /// <param name="login"></param>
      /// <param name="password"></param>
      /// <returns></returns>
      public User GetUserForLogin(string login, string password)
      {
         try
         {
            foreach (User user in this.users.Values)
            {
               // Deleted users never log in this way. The first user in iteration order whose
               // login and password both match is returned.
               if (user.Login == login && user.Password == password && !user.Deleted)
                  return user;
            }
            return null;
         }
         catch (Exception ex)
         {
            Debug.WriteLogLine(ex);
            return null;
         }
      }

      /// <summary>
      /// returns an appointment category through its id, else returns the default category
      /// </summary>
      /// <param name="id"></param>
      /// <returns></returns>
      public Category GetAppointmentCategoryForId(string id)
      {
         // Null or empty ids fall back to the default category, as does any id found neither as a
         // built-in key nor as a custom category's ItemId.
         if (id == null || id == "")
         {
            return (Category)this.appointmentCategories[Strings.CAT_DEFAULT];
         }
         if (this.appointmentCategories.Contains(id))
         {
            return (Category)this.appointmentCategories[id];
         }
         else
         {
            // Custom categories are not keyed in this lookup path; they are matched by scanning
            // for ItemId.
            foreach (Category c in this.customAppointmentCategories.Values)
            {
               if (c.ItemId == id)
               {
                  return c;
               }
            }
         }
         return (Category)this.appointmentCategories[Strings.CAT_DEFAULT];
      }

      /// <summary>
      /// returns an appointment category through its name, else returns the default category
      /// </summary>
      /// <param name="id"></param>
      /// <returns></returns>
      public Category GetAppointmentCategoryForName(string id)
      {
         // Despite its name, this matches the argument only against built-in keys and built-in
         // ItemIds; custom categories are never consulted.
         if (id == null || id == "")
         {
            return (Category)this.appointmentCategories[Strings.CAT_DEFAULT];
         }
         if (this.appointmentCategories.Contains(id))
         {
            return (Category)this.appointmentCategories[id];
         }
         else
         {
            foreach (Category c in this.appointmentCategories.Values)
            {
               if (c.ItemId == id)
               {
                  return c;
               }
            }
         }
         return (Category)this.appointmentCategories[Strings.CAT_DEFAULT];
      }

      /// <summary>
      /// returns a contact category through its name or id
      /// returns null if the name / id cant be found either by its id or english name
      /// </summary>
      /// <param name="nameOrId"></param>
      /// <returns></returns>
      public Category GetContactCategoryExcact(string nameOrId)
      {
         // The search order is: built-in key, then custom key, then custom category name. Null is
         // returned for an empty input or when nothing matches.
         if (nameOrId == null || nameOrId == "")
         {
            return null;
         }
         if (this.contactCategories.Contains(nameOrId))
         {
            return (Category)this.contactCategories[nameOrId];
         }
         if (this.customContactCategories.Contains(nameOrId))
         {
            return (Category)this.customContactCategories[nameOrId];
         }
         else
         {
            foreach (Category c in this.customContactCategories.Values)
            {
               if (c.name == nameOrId)
               {
                  return c;
               }
            }
            foreach (Category c in this.customContactCategories.Values)
            {
               if (c.name == nameOrId)
               {
                  return c;
               }
            }
         }
         return null;
      }
      
      /// <summary>
      /// returns a contact category through its name or id
      /// returns the default contact category if the name / id cant be found either by its id
      /// or english name
      /// </summary>
      /// <param name="nameOrId"></param>
      /// <returns></returns>
      public Category GetContactCategory(string nameOrId)
      {
         // Same search order as GetContactCategoryExcact, but any miss, including null or empty
         // input, yields the built-in default category.
         if (nameOrId == null || nameOrId == "")
         {
            return (Category)this.contactCategories[Strings.CAT_DEFAULT];
         }
         if (this.contactCategories.Contains(nameOrId))
         {
            return (Category)this.contactCategories[nameOrId];
         }
         if (this.customContactCategories.Contains(nameOrId))
         {
            return (Category)this.customContactCategories[nameOrId];
         }
         else
         {
            foreach (Category c in this.customContactCategories.Values)
            {
               if (c.name == nameOrId)
               {
                  return c;
               }
            }
            foreach (Category c in this.customContactCategories.Values)
            {
               if (c.name == nameOrId)
               {
                  return c;
               }
            }
         }
         return (Category)this.contactCategories[Strings.CAT_DEFAULT];
      }

      public List<Category> GetAllAppointmentCategories(bool germanLanguage)
      {
         // The built-in dictionary is read by position, every second entry, starting at 0 or at 1
         // for German. With six entries, German reads positions 1, 3 and 5 and the other language
         // reads 0, 2 and 4. Non-deleted custom categories are appended after them.
         int i = 0;
         if (germanLanguage)
            i = 1;

         List<Category> allAvail = new List<Category>(this.appointmentCategories.Count/2);
         for (; i < this.appointmentCategories.Count; i += 2)
         {
            Category cat = (Category)this.appointmentCategories[i];
            if(!cat.Deleted)
               allAvail.Add(cat);
         }
         foreach (Category c in this.customAppointmentCategories.Values)
         {
            if(!c.Deleted)
               allAvail.Add(c);
         }
         return allAvail;
      }

      public List<Category> GetAllContactCategories(bool germanLanguage)
      {
         int i = 0;
         if (germanLanguage)
            i = 1;

         // Unlike the appointment version, built-in contact categories are added without checking
         // Deleted; only the custom ones are filtered.
         List<Category> allAvail = new List<Category>(this.contactCategories.Count/2);
         for (; i < this.contactCategories.Count; i += 2)
         {
            allAvail.Add((Category)this.contactCategories[i]);
         }
         foreach (Category c in this.customContactCategories.Values)
         {
            if(!c.Deleted)
               allAvail.Add(c);
         }
         return allAvail;
      }

      public InfoItemCollection GetAllCustomContactFields()
      {
         return this.customContactFields;
      }

      public HashObject GetCustomContactCategoriesHash()
      {
         // The hash is rebuilt before it is returned, so it reflects the collection's current
         // content.
         this.customContactCategories.BuildContentHash(false, this.ActingUser);
         return this.customContactCategories.ContentHash;
      }

      public HashObject GetCustomContactFieldsHash()
      {
         this.customContactFields.BuildContentHash(false, this.ActingUser);
         return this.customContactFields.ContentHash;
      }

      public Contact GetContactForContactId(string contactId)
      {
         try
         {
            if (string.IsNullOrEmpty(contactId))
            {
               return null;
            }

            // Users are searched in order and deleted users are skipped; the first user holding a
            // non-deleted contact with this id decides the result.
            foreach (User user in this.users.Values)
            {
               if (!user.Deleted)
               {
                  Contact c = (Contact)user.contacts[contactId];
                  if (c != null && !c.Deleted)
                  {
                     // Someone else's private contact ends the search with null at once; other
                     // users are not checked after that.
                     if (c.IsPrivate && user != this.ActingUser)
                     {
                        return null;
                     }
                     return c;
                  }
               }
            }
            return null;
         }
         catch (Exception ex)
         {
            Debug.WriteLogLine(ex);
            return null;
         }
      }

      /// <summary>
      /// returns an imagelist containing all categories with their image / and id
      /// the categories can be retrieved with the objects ident
      /// </summary>
      /// <returns></returns>
      public ImageList GetAppointmentCategoryImages()
      {
         // Each image is stored under its category's ItemId, so a caller can look up a category's
         // image by that id.
         ImageList imgs = new ImageList();
         imgs.ColorDepth = ColorDepth.Depth32Bit;
         foreach (Category c in appointmentCategories.Values)
         {
            imgs.Images.Add(c.ItemId, c.Image);
         }
         // Custom appointment categories without an image are left out of the list.
         foreach (Category c in customAppointmentCategories.Values)
         {
            if (c.Image != null)
            {
               imgs.Images.Add(c.ItemId, c.Image);
            }
         }
         return imgs;
      }

      /// <summary>
      /// returns an imagelist containing all categories with their image / and id
      /// the categories can be retrieved with the objects ident
      /// </summary>
      /// <returns></returns>
      public ImageList GetContactCategoryImages()
      {
         ImageList imgs = new ImageList();
         imgs.ColorDepth = ColorDepth.Depth32Bit;
         // Custom contact categories without an image get the image of the "Default" contact
         // category, so every custom category has an entry.
         Image defaultImg = this.GetContactCategory("Default").Image;
         foreach (Category c in contactCategories.Values)
         {
            imgs.Images.Add(c.ItemId, c.Image);
         }
         foreach (Category c in customContactCategories.Values)
         {
            if (c.Image != null)
            {
               imgs.Images.Add(c.ItemId, c.Image);
            }
            else
            {
               imgs.Images.Add(c.ItemId, defaultImg);
            }
         }
         return imgs;
      }

      public MainViewStates MainViewState
      {
         get { return this.mainViewStates; }
         set { this.mainViewStates = value; }
      }

      public DateTime MainViewStart
      {
         get { return this.mainViewStart; }
      }

      public DateTime MainViewEnd
      {
         get { return this.mainViewEnd; }
      }

      public InfoItemCollection MainViewDisplayedUsers
      {
         get { return this.mainViewDisplayedUsers; }
      }

      public string GetSynchronizationStateText()
      {
         // Any state other than Checking or Syncing is reported with the ready text.
         switch(this.synchronizationState)
         {
         case SynchronizationStates.Checking:
            return Strings.SYNCSTATE_CHECKING;

         case SynchronizationStates.Syncing:
            return Strings.SYNCSTATE_SYNCING;

         default:
         {
            return Strings.SYNCSTATE_READY;
          }
         }
      }

      public string GetNetworkStatusText(bool dynamicServerElection, bool staticClient, 
         bool staticServer, string electedLanServerIp, string lanClientConnectToHost, 
         int lanClientConnectPort, string localIp, int lanServerListenPort, bool electedIsReachable,
         bool startupSessionCompleted, int clientStatus)
      {
         string result = "";
         try
         {
            // Dynamic election takes precedence over the static settings. No elected IP means
            // still looking; an elected IP equal to localIp means this machine is the server and
            // the listen port is shown; otherwise reachability and whether the startup session
            // finished pick the text.
            if(dynamicServerElection)
            {
               if(string.IsNullOrEmpty(electedLanServerIp))
               {
                  result = Strings.STATUS_LOOKING_FOR_DYNAMIC_SERVER;
               }
               else if(electedLanServerIp == localIp)
               {
                  result = Strings.STATUS_DYNAMIC_LISTENING + lanServerListenPort;
               }
               else if(electedIsReachable && startupSessionCompleted != false)
               {
                  result = Strings.STATUS_CONNECTED_TO + electedLanServerIp;
               }
               else if(electedIsReachable && startupSessionCompleted == false)
               {
                  result = Strings.STATUS_CONNECTED_TO + electedLanServerIp + ", " + Strings.STATUS_NOT_YET_SYNCHRONIZED;
               }
               else
               {
                  result = Strings.STATUS_CANT_CONNECT_TO + electedLanServerIp;
               }
            }
            else
            {
               if(staticClient)
               {
                  // Only client status values 1, 2 and 3 produce text; any other value leaves the
                  // result empty. The result is also empty when neither a static client nor a
                  // static server is configured.
                  switch(clientStatus)
                  {
                  case 1:
                     result = Strings.STATUS_CLIENT_CONNECT_TO + lanClientConnectToHost + ": " + lanClientConnectPort;
                     break;
                  case 2:
                     result = Strings.STATUS_SERVER + lanClientConnectToHost + ": " + lanClientConnectPort + " " + Strings.STATUS_UNREACHABLE;
                     break;
                  case 3:
                     result = Strings.STATUS_CONNECTION_ERROR;
                     break;
                  }
               }
               else if(staticServer)
               {
                  result = Strings.STATUS_SERVER_LISTENING + lanServerListenPort;
               }
            }
            return result;
         }
         catch(Exception ex)
         {
            Debug.WriteLogLine(ex);
            return "";
         }
      }

      public void ResetChanges()
      {
         try
         {
            // The three pending-item dictionaries are cleared before observers are told, so a
            // listener sees an empty change set. The entry counters are not touched here.
            this.actingUsersChangedItems.Clear();
            this.actingUsersDeletedItems.Clear();
            this.actingUsersNewItems.Clear();

            if(this.modelChangedDelegate != null)
            {
               this.modelChangedDelegate.Invoke();
            }
         }
         catch(Exception ex)
         {
            Debug.WriteLogLine(ex);
         }
      }

      public void AddChatMessage(ChatMessage newMsg)
      {
         try
         {
            bool alreadyExisting = false;
            // A message counts as already present when its sent time, body and userIds all compare
            // equal with == to an existing one; only then is it skipped.
            foreach(ChatMessage existing in this.chatMessages)
            {           
               if(existing.sentTime == newMsg.sentTime && existing.body == newMsg.body && existing.userIds == newMsg.userIds)
               {
                  alreadyExisting = true;
                  break;
               }
            }
            if(!alreadyExisting)
            {
               this.chatMessages.Add(newMsg);
            }
         }
         catch(Exception ex)
         {
            Debug.WriteLogLine(ex);
         }
      }

      public void RebuildAllContentHash()
      {
         // Rebuilds the hash over the whole user collection, passing true as the first argument
         // where the other calls here pass false.
         this.users.BuildContentHash(true, this.ActingUser);
      }

      private Category CreateAppointmentCategoryFromRemote(Category remoteCat)
      {
         try
         {
            // A new local category is built from the remote one's values, keeping its id, deleted
            // and archived flags. Its hash is built before it is inserted sorted into the custom
            // appointment categories. Null is returned if anything fails.
            Category localCat = new Category(remoteCat.ItemId, remoteCat.Name, remoteCat.Color, remoteCat.Image, remoteCat.Indentation, remoteCat.Order);
            localCat.Deleted = remoteCat.Deleted;
            localCat.Archived = remoteCat.Archived;
            localCat.BuildContentHash(false, this.ActingUser);
            this.customAppointmentCategories.AddInfoItemSort(localCat, true, this.ActingUser);
            return localCat;
         }
         catch(Exception ex)
         {
            Debug.WriteLogLine(ex);
            return null;
         }
      }

      private Category CreateContactCategoryFromRemote(Category remoteCat)
      {
         try
         {
            // Same as CreateAppointmentCategoryFromRemote, but the copy goes into the custom
            // contact categories.
            Category localCat = new Category(remoteCat.ItemId, remoteCat.Name, remoteCat.Color, remoteCat.Image, remoteCat.Indentation, remoteCat.Order);
            localCat.Deleted = remoteCat.Deleted;
            localCat.Archived = remoteCat.Archived;
            localCat.BuildContentHash(false, this.ActingUser);
            this.customContactCategories.AddInfoItemSort(localCat, true, this.ActingUser);
            return localCat;
         }
         catch(Exception ex)
         {
            Debug.WriteLogLine(ex);
            return null;
         }
      }

      private CustomContactField CreateCustomContactFieldFromRemote(CustomContactField remoteField)
      {
         try
         {
            // Copies the remote field's values into a new local field with the same id and flags
            // and inserts it sorted into the custom contact fields. Unlike the category versions,
            // no hash is built for the new field first.
            CustomContactField localField = new CustomContactField(remoteField.ItemId, remoteField.Name, 
               remoteField.Type,  remoteField.DisplayIndex,  remoteField.Description, 
               remoteField.Rows,  remoteField.Decimals);

            localField.Deleted = remoteField.Deleted;
            localField.Archived = remoteField.Archived;
            
            this.customContactFields.AddInfoItemSort(localField, true, this.ActingUser);
            return localField;
         }
         catch(Exception ex)
         {
            Debug.WriteLogLine(ex);
            return null;
         }
      }
   }
}
