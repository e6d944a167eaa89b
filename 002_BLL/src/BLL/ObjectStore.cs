/*
 * Keeps an in-memory cache of the program's data, read through FirebirdServerDataLayer. Master
 * data (users, groups, folders, folder rights, reminders, categories, phone number types, custom
 * fields) is read in one load. Folder items (appointments, tasks, contacts, notes) and their
 * folder and category links are read folder by folder on demand, and appointments also by date
 * range. Reload methods reread the database and return the differences as ObjectStoreChanges
 * without altering the cache; IncludeStoreChangesFromGUIThread applies such a set later, so
 * reading and applying are separate steps. Add, Delete and Save methods change the cached
 * collections first, then return the database Task, or null when the cache already matched. Link
 * lists hold Tuple<Guid, Guid> pairs: the first item is the item, user or appointment OID, and the
 * second the folder, category, group or contact OID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.ComponentModel;
using DAL;
using System.Data;
using FirebirdSql.Data.FirebirdClient;
using BLL.Utilities;
using System.Web;

namespace BLL
{
    /// <summary>
    /// Holds every cached collection for one data layer. The master-data dictionaries have no
    /// initializer and stay null until LoadMasterData assigns them, so the getters and Add methods
    /// that use them need that load to have run first.
    /// </summary>
    public class ObjectStore
    {
        /// <summary>
        /// Data layer behind every load, insert, update and delete in the class; it is set once by
        /// the constructor.
        /// </summary>
        private FirebirdServerDataLayer database;
        /// <summary>
        /// Users keyed by OID. LoadMasterData fills this dictionary, and IncludeUserChanges,
        /// AddUser and DeleteUser keep it current.
        /// </summary>
        private Dictionary<Guid, User> users;
        private Dictionary<Guid, Folder> folders;
        private Dictionary<Guid, Group> groups;
        /// <summary>
        /// User-to-group links, with Item1 the user OID and Item2 the group OID, as AddUserToGroup
        /// reads them. It is a list rather than a set, so each Add is preceded by an Exists check
        /// that keeps duplicates out.
        /// </summary>
        private List<Tuple<Guid, Guid>> users2Groups;
        /// <summary>
        /// Folder rights are split by subtype when loaded: user rights go here and group rights
        /// into groupRights, each keyed by the right's OID.
        /// </summary>
        private Dictionary<Guid, UserRight> userRights;
        private Dictionary<Guid, GroupRight> groupRights;
        private Dictionary<Guid, Category> categories;
        /// <summary>
        /// Phone number types keyed by an int OID rather than a Guid. They are loaded with the
        /// master data and are only read after that.
        /// </summary>
        private Dictionary<int, PhoneNumberType> phoneNumberTypes;
        /// <summary>
        /// Custom field definitions keyed by OID. Custom values are linked to them through
        /// DesiredCustomField when they load.
        /// </summary>
        private Dictionary<Guid, CustomField> customFields;

        /// <summary>
        /// Appointment-to-contact links, with Item1 the appointment OID and Item2 the contact OID.
        /// LoadMasterData replaces the whole list; otherwise only AddContactToAppointment and
        /// RemoveContactFromAppointment change it.
        /// </summary>
        private List<Tuple<Guid, Guid>> contacts2Appointments;

        /// <summary>
        /// The reminder lists are searched with List.Contains, so membership follows the reminder
        /// classes' own equality. Reminders of all users share one list and are filtered by ApptId
        /// or TaskId.
        /// </summary>
        private List<UserApptReminder> apptReminder;
        private List<UserTaskReminder> taskReminder;
        /// <summary>
        /// Serialises LoadMasterData, ReloadMasterData and GetContactsForAppointment against each
        /// other.
        /// </summary>
        private object masterdataLoaderLock = new object();

        /// <summary>
        /// Folder ids, as strings, whose appointments are cached for the current range. A folder is
        /// added here before its rows are read, and nothing in the class removes an entry.
        /// </summary>
        private List<string> apptsRangeFolders = new List<string>();
        private Dictionary<Guid, FolderApptItem> appts = new Dictionary<Guid, FolderApptItem>();
        // Held while appointments load: a load asked for on another thread meanwhile waits for it, then loads what is
        // still missing.
        private readonly object apptLoaderLock = new object();
        /// <summary>
        /// Inclusive bounds of the cached appointment range, to the second. DateTime.MinValue in
        /// apptRangeStart marks that no range has been requested yet.
        /// </summary>
        private DateTime apptRangeStart = DateTime.MinValue;
        private DateTime apptRangeEnd = DateTime.MinValue;
        /// <summary>
        /// Appointment-to-folder and appointment-to-category links, with Item1 the appointment OID.
        /// GetApptFoldersForAppointment, GetCategoriesForItem and GetItemsForCategory answer from
        /// these lists.
        /// </summary>
        private List<Tuple<Guid, Guid>> appts2folders = new List<Tuple<Guid, Guid>>();
        private List<Tuple<Guid, Guid>> appts2cats = new List<Tuple<Guid, Guid>>();
        private List<string> noteRangeFolders = new List<string>();
        private Dictionary<Guid, FolderNoteItem> notes = new Dictionary<Guid, FolderNoteItem>();
        /// <summary>
        /// Bool flag set and cleared around note loads and reloads. While it is set, another note
        /// load returns at once, and a note reload returns empty change sets instead of waiting.
        /// </summary>
        private bool noteLoaderLock = false;
        private List<Tuple<Guid, Guid>> notes2folders = new List<Tuple<Guid, Guid>>();
        private List<Tuple<Guid, Guid>> notes2cats = new List<Tuple<Guid, Guid>>();
        /// <summary>
        /// Folder ids whose contacts, links and phone numbers are cached. ReloadCurrentContactRange
        /// rereads exactly these folders.
        /// </summary>
        private List<string> contactsRangeFolders = new List<string>();
        private Dictionary<Guid, FolderContactItem> contacts = new Dictionary<Guid, FolderContactItem>();
        /// <summary>
        /// Phone numbers of cached contacts, keyed by the number's own OID and filled from
        /// LoadPhoneNumbers2Contacts.
        /// </summary>
        private Dictionary<Guid, PhoneNumber> phoneNumbers = new Dictionary<Guid, PhoneNumber>();
        private bool contactLoaderLock = false;
        private List<Tuple<Guid, Guid>> contacts2folders = new List<Tuple<Guid, Guid>>();
        /// <summary>
        /// Index from contact OID to the OIDs of its folders, mirroring contacts2folders so that
        /// IsContactInLoadedFolder can test membership without scanning the list. Each method that
        /// adds or removes a contact-folder link updates it as well.
        /// </summary>
        private Dictionary<Guid, HashSet<Guid>> foldersByContact = new Dictionary<Guid, HashSet<Guid>>(); /*Key ContactGuid => InFolderGuid */
        private List<Tuple<Guid, Guid>> contacts2cats = new List<Tuple<Guid, Guid>>();

        /// <summary>
        /// Set after the first EnsureContactRangeLoaded has read all contact custom values, so
        /// later calls skip that read.
        /// </summary>
        private bool customValuesForContactsLoaded = false;

        /// <summary>
        /// Contact custom values keyed by the value's OID. They are kept apart from the task values
        /// so each reload compares only its own kind.
        /// </summary>
        private Dictionary<Guid, CustomValue> customValuesForContacts = new Dictionary<Guid, CustomValue>();
        private List<string> taskRangeFolders = new List<string>();
        private bool taskLoaderLock = false;
        private Dictionary<Guid, FolderTaskItem> tasks = new Dictionary<Guid, FolderTaskItem>();
        private List<Tuple<Guid, Guid>> tasks2folders = new List<Tuple<Guid, Guid>>();
        private List<Tuple<Guid, Guid>> tasks2cats = new List<Tuple<Guid, Guid>>();
        /// <summary>
        /// Becomes true once a caller asks for finished and cancelled tasks, and nothing sets it
        /// back to false. From then on, ReloadCurrentTaskRange asks for them in every cached task
        /// folder.
        /// </summary>
        private bool taskRangeFinishedAndCancelled = false;

        private Dictionary<Guid, CustomValue> customValuesForTasks = new Dictionary<Guid, CustomValue>();
        /// <summary>
        /// Task counterpart of customValuesForContactsLoaded, set by the first
        /// EnsureTaskRangeLoaded.
        /// </summary>
        private bool customValuesForTasksLoaded = false;

        /// <summary>
        /// Stores the data layer only; nothing is read until LoadMasterData runs.
        /// </summary>
        public ObjectStore(FirebirdServerDataLayer database)
        {
            this.database = database;
        }

        /// <summary>
        /// Reads all master data into new dictionaries and lists under masterdataLoaderLock,
        /// replacing whatever was there. It then links rights to their folders, users and groups,
        /// and categories to their parents. Users, groups and folders are loaded before the rights,
        /// because each right looks them up by id. TaskTracer times the whole load.
        /// </summary>
        internal void LoadMasterData()
        {
            var t = TaskTracer.Instance.Start();
            lock (masterdataLoaderLock)
            {
                // Objects cached here are flagged IsStoreItem. Objects that later reloads read for
                // comparison are not flagged, so the two can be told apart.
                this.users = database.LoadUsers();
                foreach (var user in this.users.Values)
                    user.IsStoreItem = true;

                this.groups = database.LoadGroups();
                foreach (var group in this.groups.Values)
                    group.IsStoreItem = true;

                // Folders get their IsStoreItem flag and their references in the loop after the
                // rights, once every other piece they may point to is present.
                this.folders = database.LoadFolders();

                this.users2Groups = database.LoadUsers2Groups();

                // One read returns both kinds of rights. They are sorted into the two dictionaries
                // by their runtime type.
                var folderRights = database.LoadFolderRights();
                this.userRights = new Dictionary<Guid, UserRight>();
                this.groupRights = new Dictionary<Guid, GroupRight>();
                foreach (FolderRight fr in folderRights)
                {
                    // BeginLoad and EndLoad bracket the reference assignments. The finally block
                    // makes sure EndLoad runs even when Dictionary.Add throws an ArgumentException
                    // for a duplicate OID.
                    try
                    {
                        fr.IsStoreItem = true;
                        fr.BeginLoad();
                        if (fr is UserRight)
                        {
                            var ur = (UserRight)fr;
                            // A right whose folder, user or group id is not among the loaded ones
                            // keeps that reference unset rather than failing the load.
                            if (folders.ContainsKey(fr.DesiredFolderId))
                                fr.Folder = folders[fr.DesiredFolderId];
                            if (this.users.ContainsKey(ur.DesiredUserId))
                            {
                                User u = this.users[ur.DesiredUserId];
                                ur.User = u;
                            }
                            userRights.Add(fr.OID, ur);
                        }
                        else
                        {
                            var gr = (GroupRight)fr;
                            if (folders.ContainsKey(fr.DesiredFolderId))
                                fr.Folder = folders[fr.DesiredFolderId];
                            if (this.groups.ContainsKey(gr.DesiredGroupId))
                            {
                                Group g = this.groups[gr.DesiredGroupId];
                                gr.Group = g;
                            }
                            groupRights.Add(fr.OID, gr);
                        }
                    }
                    finally
                    {
                        fr.EndLoad();
                    }
                }

                // SetDesiredReferences runs only after users, groups and rights are cached, so
                // whatever it resolves against is already in place.
                foreach (Folder f in folders.Values)
                {
                    f.IsStoreItem = true;
                    f.SetDesiredReferences();
                }

                // Reminders are plain lists; each entry is flagged as a cached instance.
                this.contacts2Appointments = database.LoadContacts2Appointments();
                this.apptReminder = database.LoadApptReminder();
                foreach (var rem in this.apptReminder)
                    rem.IsStoreItem = true;
                this.taskReminder = database.LoadTaskReminder();
                foreach (var rem in this.taskReminder)
                    rem.IsStoreItem = true;
                this.categories = database.LoadCategories();
                foreach (var cat in this.categories.Values)
                {
                    try
                    {
                        cat.IsStoreItem = true;
                        cat.BeginLoad();
                        // Finds the parent by scanning every category for the one whose OID equals
                        // DesiredParentOid, so the loop is quadratic: 100 categories cost up to
                        // 10,000 comparisons. A category with no match keeps Parent unset, as a
                        // root would.
                        var parent = this.categories.Values.Where(c => c.OID == cat.DesiredParentOid).FirstOrDefault();
                        if (parent != null)
                        {
                            cat.Parent = parent;
                        }
                    }
                    finally
                    {
                        cat.EndLoad();
                    }
                }
                // Phone number types and custom fields need no wiring and are read last.
                this.phoneNumberTypes = database.LoadPhoneNumberTypes();
                this.customFields = database.LoadCustomFields();
            }
            t.Stop();
        }

        /// <summary>
        /// Rereads each kind of master data under masterdataLoaderLock and compares it with the
        /// cache, returning one ObjectStoreChanges per kind with added, changed and removed
        /// objects. The cached dictionaries are left as they are. IncludeStoreChangesFromGUIThread
        /// is the method that merges results of this kind.
        /// </summary>
        internal void ReloadMasterData(out ObjectStoreChanges userChanges, out ObjectStoreChanges groupChanges, out ObjectStoreChanges folderChanges, out ObjectStoreChanges user2GroupChanges, out ObjectStoreChanges groupRightChanges, out ObjectStoreChanges userRightChanges, out ObjectStoreChanges apptReminderChanges, out ObjectStoreChanges taskReminderChanges, out ObjectStoreChanges customFieldChanges, out ObjectStoreChanges categoryChanges)
        {
            lock (masterdataLoaderLock)
            {
                var usersAfterReload = database.LoadUsers();
                // ListComparerById pairs old and new users by id. A user whose fields differ comes
                // back as a pair of the cached object and the freshly read copy.
                var userComparer = new ListComparerById<User>(this.users.Values, usersAfterReload.Values);
                // Pictures are read separately from the user rows. When the cached user has had
                // its picture requested, the fresh copy reads the Picture column too, so the merge
                // receives the current picture.
                foreach (var changed in userComparer.GetChangedItemsAsComparedObjects())
                {
                    if (((User)changed.StoreObject).pictureRequested)
                    {
                        try
                        {
                            ((User)changed.ModifiedTempObject).BeginLoad();
                            // The condition is built as OID = '<guid>' around the copy's OID. A
                            // DBNull result becomes a null picture.
                            var value = DBLookup("\"User\"", "\"Picture\"", @"OID = '" + ((User)changed.ModifiedTempObject).OID + @"'");
                            if (value != DBNull.Value)
                                ((User)changed.ModifiedTempObject).PictureByteArray = (byte[])value;
                            else
                                ((User)changed.ModifiedTempObject).PictureByteArray = null;
                        }
                        finally
                        {
                            ((User)changed.ModifiedTempObject).EndLoad();
                        }
                    }
                }
                // Each ObjectStoreChanges is tagged with the kind of object it carries, so
                // IncludeStoreChangesFromGUIThread can route it.
                userChanges = new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.User);
                userChanges.AddedObjects = userComparer.NewItems;
                // The comparer is asked for the changed items again here; the picture loop above
                // used its own call.
                userChanges.ChangedObjects = userComparer.GetChangedItemsAsComparedObjects();
                userChanges.RemovedObjects = userComparer.DeletedItems;

                var groupsAfterReload = database.LoadGroups();
                var groupComparer = new ListComparerById<Group>(this.groups.Values, groupsAfterReload.Values);
                groupChanges = new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.Group);
                groupChanges.AddedObjects = groupComparer.NewItems;
                groupChanges.ChangedObjects = groupComparer.GetChangedItemsAsComparedObjects();
                groupChanges.RemovedObjects = groupComparer.DeletedItems;

                var u2gAfterReload = database.LoadUsers2Groups();
                // Links are compared as whole tuples, so a link can only be added or removed. No
                // ChangedObjects are set for them.
                var u2gComparer = new ListComparer<Tuple<Guid, Guid>>(this.users2Groups, u2gAfterReload);
                user2GroupChanges = new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.User2Group);
                user2GroupChanges.AddedObjects = u2gComparer.NewItems;
                user2GroupChanges.RemovedObjects = u2gComparer.DeletedItems;

                var foldersAfterReload = database.LoadFolders();
                // Folders get the same picture handling as users, using the Folder table.
                var foldersComparer = new ListComparerById<Folder>(this.folders.Values, foldersAfterReload.Values);
                foreach (var changed in foldersComparer.GetChangedItemsAsComparedObjects())
                {
                    var orginal = (Folder)changed.StoreObject;
                    var modifiedTemp = (Folder)changed.ModifiedTempObject;
                    if (orginal.pictureRequested)
                    {
                        try
                        {
                            modifiedTemp.BeginLoad();
                            var value = DBLookup("\"Folder\"", "\"Picture\"", @"OID = '" + modifiedTemp.OID + @"'");
                            if (value != DBNull.Value)
                                modifiedTemp.PictureByteArray = (byte[])value;
                            else
                                modifiedTemp.PictureByteArray = null;
                        }
                        finally
                        {
                            modifiedTemp.EndLoad();
                        }
                    }
                }
                folderChanges = new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.Folder);
                folderChanges.AddedObjects = foldersComparer.NewItems;
                folderChanges.ChangedObjects = foldersComparer.GetChangedItemsAsComparedObjects();
                folderChanges.RemovedObjects = foldersComparer.DeletedItems;

                var frAfterReload = database.LoadFolderRights();
                // One read of all folder rights is split with OfType, so each half is compared
                // with its own dictionary.
                var groupRAfterReload = frAfterReload.OfType<GroupRight>();
                var userRAfterReload = frAfterReload.OfType<UserRight>();
                var groupRComparer = new ListComparerById<GroupRight>(this.groupRights.Values, groupRAfterReload);
                var userRComparer = new ListComparerById<UserRight>(this.userRights.Values, userRAfterReload);
                groupRightChanges = new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.GroupRight);
                groupRightChanges.AddedObjects = groupRComparer.NewItems;
                groupRightChanges.ChangedObjects = groupRComparer.GetChangedItemsAsComparedObjects();
                groupRightChanges.RemovedObjects = groupRComparer.DeletedItems;
                userRightChanges = new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.UserRight);
                userRightChanges.AddedObjects = userRComparer.NewItems;
                userRightChanges.ChangedObjects = userRComparer.GetChangedItemsAsComparedObjects();
                userRightChanges.RemovedObjects = userRComparer.DeletedItems;

                var arAfterReload = database.LoadApptReminder();
                // Reminders are compared with ListComparerByIdentifying instead of by id.
                var apptRemComparer = new ListComparerByIdentifying<UserApptReminder>(this.apptReminder, arAfterReload);
                apptReminderChanges = new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.ApptReminder);
                apptReminderChanges.AddedObjects = apptRemComparer.NewItems;
                apptReminderChanges.ChangedObjects = apptRemComparer.GetChangedItemsAsComparedObjects();
                apptReminderChanges.RemovedObjects = apptRemComparer.DeletedItems;

                var trAfterReload = database.LoadTaskReminder();
                var taskRemComparer = new ListComparerByIdentifying<UserTaskReminder>(this.taskReminder, trAfterReload);
                taskReminderChanges = new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.TaskReminder);
                taskReminderChanges.AddedObjects = taskRemComparer.NewItems;
                taskReminderChanges.ChangedObjects = taskRemComparer.GetChangedItemsAsComparedObjects();
                taskReminderChanges.RemovedObjects = taskRemComparer.DeletedItems;

                var cfAfterReload = database.LoadCustomFields();
                // Custom fields and categories are compared by id like users and groups.
                var cfComparer = new ListComparerById<CustomField>(this.customFields.Values, cfAfterReload.Values);
                customFieldChanges = new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.CustomField);
                customFieldChanges.AddedObjects = cfComparer.NewItems;
                customFieldChanges.ChangedObjects = cfComparer.GetChangedItemsAsComparedObjects();
                customFieldChanges.RemovedObjects = cfComparer.DeletedItems;

                var catsAfterReload = database.LoadCategories();
                var catComparer = new ListComparerById<Category>(this.categories.Values, catsAfterReload.Values);
                categoryChanges = new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.Category);
                categoryChanges.AddedObjects = catComparer.NewItems;
                categoryChanges.ChangedObjects = catComparer.GetChangedItemsAsComparedObjects();
                categoryChanges.RemovedObjects = catComparer.DeletedItems;
            }
        }

        /// <summary>
        /// Rereads appointments, tasks, contacts and notes for the folders and range already
        /// cached, in that order, and returns the differences without changing the cache. The
        /// appointment part waits for apptLoaderLock. The task, contact and note parts return empty
        /// change sets when their loader flag is already set.
        /// </summary>
        internal void ReloadData(out ObjectStoreChanges apptChanges, out ObjectStoreChanges appt2FolderChanges, out ObjectStoreChanges appt2CatChanges, out ObjectStoreChanges taskChanges, out ObjectStoreChanges task2FolderChanges, out ObjectStoreChanges task2CatChanges, out ObjectStoreChanges contactChanges, out ObjectStoreChanges contact2FolderChanges, out ObjectStoreChanges contact2CatChanges, out ObjectStoreChanges phoneNumberChanges, out ObjectStoreChanges customValueForContactsChanges, out ObjectStoreChanges customValueForTasksChanges, out ObjectStoreChanges noteChanges, out ObjectStoreChanges note2FolderChanges, out ObjectStoreChanges note2CatChanges)
        {
            ReloadCurrentAppointmentRange(out apptChanges, out appt2FolderChanges, out appt2CatChanges);
            ReloadCurrentTaskRange(out taskChanges, out task2FolderChanges, out task2CatChanges, out customValueForTasksChanges);
            ReloadCurrentContactRange(out contactChanges, out contact2FolderChanges, out contact2CatChanges, out phoneNumberChanges, out customValueForContactsChanges);
            ReloadCurrentNoteRange(out noteChanges, out note2FolderChanges, out note2CatChanges);
        }




        /// <summary>
        /// Merges one ObjectStoreChanges into the cache by dispatching on StoreType; a type not
        /// listed here is ignored. The methods it calls change the collections without taking
        /// masterdataLoaderLock, apptLoaderLock or the loader flags.
        /// </summary>
        internal void IncludeStoreChangesFromGUIThread(ObjectStoreChanges changes)
        {
            if (changes.StoreType == ObjectStoreChanges.ObjectStoreTypes.User)
                IncludeUserChanges(changes);
            else if (changes.StoreType == ObjectStoreChanges.ObjectStoreTypes.Group)
                IncludeGroupChanges(changes);
            else if (changes.StoreType == ObjectStoreChanges.ObjectStoreTypes.Folder)
                IncludeFolderChanges(changes);
            else if (changes.StoreType == ObjectStoreChanges.ObjectStoreTypes.User2Group)
                IncludeUser2GroupChanges(changes);
            else if (changes.StoreType == ObjectStoreChanges.ObjectStoreTypes.GroupRight)
                IncludeGroupRightChanges(changes);
            else if (changes.StoreType == ObjectStoreChanges.ObjectStoreTypes.UserRight)
                IncludeUserRightChanges(changes);
            else if (changes.StoreType == ObjectStoreChanges.ObjectStoreTypes.Appt)
                IncludeApptChanges(changes);
            else if (changes.StoreType == ObjectStoreChanges.ObjectStoreTypes.Appt2Folder)
                IncludeAppt2FolderChanges(changes);
            else if (changes.StoreType == ObjectStoreChanges.ObjectStoreTypes.Appt2Cat)
                IncludeAppt2CatChanges(changes);
            else if (changes.StoreType == ObjectStoreChanges.ObjectStoreTypes.ApptReminder)
                IncludeApptReminderChanges(changes);
            else if (changes.StoreType == ObjectStoreChanges.ObjectStoreTypes.Task)
                IncludeTaskChanges(changes);
            else if (changes.StoreType == ObjectStoreChanges.ObjectStoreTypes.Task2Folder)
                IncludeTask2FolderChanges(changes);
            else if (changes.StoreType == ObjectStoreChanges.ObjectStoreTypes.Task2Cat)
                IncludeTask2CatChanges(changes);
            else if (changes.StoreType == ObjectStoreChanges.ObjectStoreTypes.TaskReminder)
                IncludeTaskReminderChanges(changes);
            else if (changes.StoreType == ObjectStoreChanges.ObjectStoreTypes.Contact)
                IncludeContactChanges(changes);
            else if (changes.StoreType == ObjectStoreChanges.ObjectStoreTypes.Contact2Folder)
                IncludeContact2FolderChanges(changes);
            else if (changes.StoreType == ObjectStoreChanges.ObjectStoreTypes.Contact2Cat)
                IncludeContact2CatChanges(changes);
            else if (changes.StoreType == ObjectStoreChanges.ObjectStoreTypes.PhoneNumber)
                IncludePhoneNumberChanges(changes);
            else if (changes.StoreType == ObjectStoreChanges.ObjectStoreTypes.Note)
                IncludeNoteChanges(changes);
            else if (changes.StoreType == ObjectStoreChanges.ObjectStoreTypes.Note2Folder)
                IncludeNote2FolderChanges(changes);
            else if (changes.StoreType == ObjectStoreChanges.ObjectStoreTypes.Note2Cat)
                IncludeNote2CatChanges(changes);
            else if (changes.StoreType == ObjectStoreChanges.ObjectStoreTypes.CustomField)
                IncludeCustomFieldChanges(changes);
            else if (changes.StoreType == ObjectStoreChanges.ObjectStoreTypes.CustomValue)
                IncludeCustomValueChanges(changes);
            else if (changes.StoreType == ObjectStoreChanges.ObjectStoreTypes.Category)
                IncludeCategoryChanges(changes);
        }

        /// <summary>
        /// Added reminders join the list when it does not already contain them. Changed ones reload
        /// from the new copy, and removed ones leave the list. Each time, the cached task raises
        /// change notices for CurrentUserReminder and CurrentUserReminderSet, so listeners of those
        /// properties see the update. A reminder whose task is not cached changes the list without
        /// any notice.
        /// </summary>
        private void IncludeTaskReminderChanges(ObjectStoreChanges changes)
        {
            foreach (var nu in changes.AddedObjects.Cast<UserTaskReminder>())
            {
                if (!this.taskReminder.Contains(nu))
                {
                    this.taskReminder.Add(nu);
                    nu.IsStoreItem = true;
                    if (this.tasks.ContainsKey(nu.TaskId))
                    {
                        var task = this.tasks[nu.TaskId];
                        task.OnPropertyChanged("CurrentUserReminder");
                        task.OnPropertyChanged("CurrentUserReminderSet");
                    }
                }
            }
            foreach (var changed in changes.ChangedObjectsAsTupel<UserTaskReminder>())
            {
                // Changed reminders are reloaded without the IsStoreItem check that item changes
                // use.
                changed.Item1.Reload(changed.Item2);
                if (this.tasks.ContainsKey(changed.Item1.TaskId))
                {
                    var task = this.tasks[changed.Item1.TaskId];
                    task.OnPropertyChanged("CurrentUserReminder");
                    task.OnPropertyChanged("CurrentUserReminderSet");
                }
            }
            foreach (var remOld in changes.RemovedObjects.Cast<UserTaskReminder>())
            {
                if (this.taskReminder.Contains(remOld))
                {
                    this.taskReminder.Remove(remOld);
                    if (this.tasks.ContainsKey(remOld.TaskId))
                    {
                        var task = this.tasks[remOld.TaskId];
                        task.OnPropertyChanged("CurrentUserReminder");
                        task.OnPropertyChanged("CurrentUserReminderSet");
                    }
                }
            }
        }

        /// <summary>
        /// A task-category link is added only if it is absent and its task is cached, so links for
        /// tasks outside the loaded folders are dropped. A link is removed when an equal one
        /// exists. After each change, the task raises notices for its two category CSV properties
        /// inside BeginLoad/EndLoad.
        /// </summary>
        private void IncludeTask2CatChanges(ObjectStoreChanges changes)
        {
            foreach (Tuple<Guid, Guid> new2C in changes.AddedObjects)
            {
                if (!this.tasks2cats.Exists(ac => ac.Item1 == new2C.Item1 && ac.Item2 == new2C.Item2) && this.tasks.ContainsKey(new2C.Item1))
                {
                    this.tasks2cats.Add(new2C);
                    var t = this.tasks[new2C.Item1];
                    try
                    {
                        t.BeginLoad();
                        t.OnPropertyChanged("CategoryNamesCSV");
                        t.OnPropertyChanged("CategoryIDsCSV");
                    }
                    finally
                    {
                        t.EndLoad();
                    }
                }
            }
            foreach (Tuple<Guid, Guid> old2C in changes.RemovedObjects)
            {
                if (this.tasks2cats.Exists(ac => ac.Item1 == old2C.Item1 && ac.Item2 == old2C.Item2))
                {
                    // List.Remove finds the first tuple equal to old2C. Tuple<Guid, Guid> compares
                    // its items, so the instance need not be the one stored.
                    this.tasks2cats.Remove(old2C);
                    if (this.tasks.ContainsKey(old2C.Item1))
                    {
                        var t = this.tasks[old2C.Item1];
                        try
                        {
                            t.BeginLoad();
                            t.OnPropertyChanged("CategoryNamesCSV");
                            t.OnPropertyChanged("CategoryIDsCSV");
                        }
                        finally
                        {
                            t.EndLoad();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same rule for task-folder links: an added link needs a cached task, and each change
        /// raises a ResourceIds notice on the task.
        /// </summary>
        private void IncludeTask2FolderChanges(ObjectStoreChanges changes)
        {
            foreach (Tuple<Guid, Guid> new2F in changes.AddedObjects)
            {
                if (!this.tasks2folders.Exists(af => af.Item1 == new2F.Item1 && af.Item2 == new2F.Item2) && this.tasks.ContainsKey(new2F.Item1))
                {
                    this.tasks2folders.Add(new2F);
                    var t = this.tasks[new2F.Item1];
                    try
                    {
                        t.BeginLoad();
                        t.OnPropertyChanged("ResourceIds");
                    }
                    finally
                    {
                        t.EndLoad();
                    }
                }
            }
            foreach (Tuple<Guid, Guid> old2F in changes.RemovedObjects)
            {
                if (this.tasks2folders.Exists(af => af.Item1 == old2F.Item1 && af.Item2 == old2F.Item2))
                {
                    this.tasks2folders.Remove(old2F);
                    if (this.tasks.ContainsKey(old2F.Item1))
                    {
                        var t = this.tasks[old2F.Item1];
                        try
                        {
                            t.BeginLoad();
                            t.OnPropertyChanged("ResourceIds");
                        }
                        finally
                        {
                            t.EndLoad();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// New tasks are flagged and added when their OID is free; for a duplicate OID the cached
        /// instance stays, although the new object is still flagged. Changed tasks update the
        /// cached instance in place through Reload, which is skipped when that instance has since
        /// left the store. Removed tasks are unflagged and dropped from the dictionary.
        /// </summary>
        private void IncludeTaskChanges(ObjectStoreChanges changes)
        {
            foreach (var nu in changes.AddedObjects.Cast<FolderTaskItem>())
            {
                nu.IsStoreItem = true;
                if (!this.tasks.ContainsKey(nu.OID))
                    this.tasks.Add(nu.OID, nu);
            }
            foreach (var changed in changes.ChangedObjectsAsTupel<FolderTaskItem>())
            {
                var old = changed.Item1;
                var mod = changed.Item2;
                if (old.IsStoreItem)
                    old.Reload(mod);
            }
            foreach (var old in changes.RemovedObjects.Cast<FolderTaskItem>())
            {
                old.IsStoreItem = false;
                if (this.tasks.ContainsKey(old.OID))
                    this.tasks.Remove(old.OID);
            }
        }

        /// <summary>
        /// Contact-category links follow the same add and remove rules as task-category links, with
        /// the contact raising the CSV notices.
        /// </summary>
        private void IncludeContact2CatChanges(ObjectStoreChanges changes)
        {
            foreach (Tuple<Guid, Guid> new2C in changes.AddedObjects)
            {
                if (!this.contacts2cats.Exists(ac => ac.Item1 == new2C.Item1 && ac.Item2 == new2C.Item2) && this.contacts.ContainsKey(new2C.Item1))
                {
                    this.contacts2cats.Add(new2C);
                    var c = this.contacts[new2C.Item1];
                    try
                    {
                        c.BeginLoad();
                        c.OnPropertyChanged("CategoryNamesCSV");
                        c.OnPropertyChanged("CategoryIDsCSV");
                    }
                    finally
                    {
                        c.EndLoad();
                    }
                }
            }
            foreach (Tuple<Guid, Guid> old2C in changes.RemovedObjects)
            {
                if (this.contacts2cats.Exists(ac => ac.Item1 == old2C.Item1 && ac.Item2 == old2C.Item2))
                {
                    this.contacts2cats.Remove(old2C);
                    if (this.contacts.ContainsKey(old2C.Item1))
                    {
                        var c = this.contacts[old2C.Item1];
                        try
                        {
                            c.BeginLoad();
                            c.OnPropertyChanged("CategoryNamesCSV");
                            c.OnPropertyChanged("CategoryIDsCSV");
                        }
                        finally
                        {
                            c.EndLoad();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Contact-folder links follow the task-folder rules. In addition, the foldersByContact
        /// index gains or loses the same folder, so IsContactInLoadedFolder stays consistent with
        /// the list.
        /// </summary>
        private void IncludeContact2FolderChanges(ObjectStoreChanges changes)
        {
            foreach (Tuple<Guid, Guid> new2F in changes.AddedObjects)
            {
                if (!this.contacts2folders.Exists(af => af.Item1 == new2F.Item1 && af.Item2 == new2F.Item2) && this.contacts.ContainsKey(new2F.Item1))
                {
                    this.contacts2folders.Add(new2F);
                    // The index entry is created on first use. Both steps are guarded, so repeated
                    // links do not throw.
                    if (!this.foldersByContact.ContainsKey(new2F.Item1))
                        this.foldersByContact.Add(new2F.Item1, new HashSet<Guid>());
                    if (!this.foldersByContact[new2F.Item1].Contains(new2F.Item2))
                        this.foldersByContact[new2F.Item1].Add(new2F.Item2);
                    var c = this.contacts[new2F.Item1];
                    try
                    {
                        c.BeginLoad();
                        c.OnPropertyChanged("ResourceIds");
                    }
                    finally
                    {
                        c.EndLoad();
                    }
                }
            }
            foreach (Tuple<Guid, Guid> old2F in changes.RemovedObjects)
            {
                if (this.contacts2folders.Exists(af => af.Item1 == old2F.Item1 && af.Item2 == old2F.Item2))
                {
                    this.contacts2folders.Remove(old2F);
                    if (this.foldersByContact.ContainsKey(old2F.Item1))
                    {
                        if (this.foldersByContact[old2F.Item1].Contains(old2F.Item2))
                            this.foldersByContact[old2F.Item1].Remove(old2F.Item2);
                    }
                    if (this.contacts.ContainsKey(old2F.Item1))
                    {
                        var c = this.contacts[old2F.Item1];
                        try
                        {
                            c.BeginLoad();
                            c.OnPropertyChanged("ResourceIds");
                        }
                        finally
                        {
                            c.EndLoad();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Contacts are merged like tasks: flagged on add, reloaded in place only while still
        /// cached, and unflagged on removal.
        /// </summary>
        private void IncludeContactChanges(ObjectStoreChanges changes)
        {
            foreach (var nu in changes.AddedObjects.Cast<FolderContactItem>())
            {
                nu.IsStoreItem = true;
                if (!this.contacts.ContainsKey(nu.OID))
                    this.contacts.Add(nu.OID, nu);
            }
            foreach (var changed in changes.ChangedObjectsAsTupel<FolderContactItem>())
            {
                var old = changed.Item1;
                var mod = changed.Item2;
                if (old.IsStoreItem)
                    old.Reload(mod);
            }
            foreach (var old in changes.RemovedObjects.Cast<FolderContactItem>())
            {
                old.IsStoreItem = false;
                if (this.contacts.ContainsKey(old.OID))
                    this.contacts.Remove(old.OID);
            }
        }

        /// <summary>
        /// Phone numbers are merged with the same three steps as contacts, keyed by the number's
        /// OID.
        /// </summary>
        private void IncludePhoneNumberChanges(ObjectStoreChanges changes)
        {
            foreach (var nu in changes.AddedObjects.Cast<PhoneNumber>())
            {
                nu.IsStoreItem = true;
                if (!this.phoneNumbers.ContainsKey(nu.OID))
                    this.phoneNumbers.Add(nu.OID, nu);
            }
            foreach (var changed in changes.ChangedObjectsAsTupel<PhoneNumber>())
            {
                var old = changed.Item1;
                var mod = changed.Item2;
                if (old.IsStoreItem)
                    old.Reload(mod);
            }
            foreach (var old in changes.RemovedObjects.Cast<PhoneNumber>())
            {
                old.IsStoreItem = false;
                if (this.phoneNumbers.ContainsKey(old.OID))
                    this.phoneNumbers.Remove(old.OID);
            }
        }

        /// <summary>
        /// Note-category links follow the task-category rules.
        /// </summary>
        private void IncludeNote2CatChanges(ObjectStoreChanges changes)
        {
            foreach (Tuple<Guid, Guid> new2C in changes.AddedObjects)
            {
                if (!this.notes2cats.Exists(ac => ac.Item1 == new2C.Item1 && ac.Item2 == new2C.Item2) && this.notes.ContainsKey(new2C.Item1))
                {
                    this.notes2cats.Add(new2C);
                    var n = this.notes[new2C.Item1];
                    try
                    {
                        n.BeginLoad();
                        n.OnPropertyChanged("CategoryNamesCSV");
                        n.OnPropertyChanged("CategoryIDsCSV");
                    }
                    finally
                    {
                        n.EndLoad();
                    }
                }
            }
            foreach (Tuple<Guid, Guid> old2C in changes.RemovedObjects)
            {
                if (this.notes2cats.Exists(ac => ac.Item1 == old2C.Item1 && ac.Item2 == old2C.Item2))
                {
                    this.notes2cats.Remove(old2C);
                    if (this.notes.ContainsKey(old2C.Item1))
                    {
                        var n = this.notes[old2C.Item1];
                        try
                        {
                            n.BeginLoad();
                            n.OnPropertyChanged("CategoryNamesCSV");
                            n.OnPropertyChanged("CategoryIDsCSV");
                        }
                        finally
                        {
                            n.EndLoad();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Note-folder links follow the task-folder rules, raising ResourceIds on the note.
        /// </summary>
        private void IncludeNote2FolderChanges(ObjectStoreChanges changes)
        {
            foreach (Tuple<Guid, Guid> new2F in changes.AddedObjects)
            {
                if (!this.notes2folders.Exists(af => af.Item1 == new2F.Item1 && af.Item2 == new2F.Item2) && this.notes.ContainsKey(new2F.Item1))
                {
                    this.notes2folders.Add(new2F);
                    var n = this.notes[new2F.Item1];
                    try
                    {
                        n.BeginLoad();
                        n.OnPropertyChanged("ResourceIds");
                    }
                    finally
                    {
                        n.EndLoad();
                    }
                }
            }
            foreach (Tuple<Guid, Guid> old2F in changes.RemovedObjects)
            {
                if (this.notes2folders.Exists(af => af.Item1 == old2F.Item1 && af.Item2 == old2F.Item2))
                {
                    this.notes2folders.Remove(old2F);
                    if (this.notes.ContainsKey(old2F.Item1))
                    {
                        var n = this.notes[old2F.Item1];
                        try
                        {
                            n.BeginLoad();
                            n.OnPropertyChanged("ResourceIds");
                        }
                        finally
                        {
                            n.EndLoad();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Notes are merged like tasks and contacts.
        /// </summary>
        private void IncludeNoteChanges(ObjectStoreChanges changes)
        {
            foreach (var nu in changes.AddedObjects.Cast<FolderNoteItem>())
            {
                nu.IsStoreItem = true;
                if (!this.notes.ContainsKey(nu.OID))
                    this.notes.Add(nu.OID, nu);
            }
            foreach (var changed in changes.ChangedObjectsAsTupel<FolderNoteItem>())
            {
                var old = changed.Item1;
                var mod = changed.Item2;
                if (old.IsStoreItem)
                    old.Reload(mod);
            }
            foreach (var old in changes.RemovedObjects.Cast<FolderNoteItem>())
            {
                old.IsStoreItem = false;
                if (this.notes.ContainsKey(old.OID))
                    this.notes.Remove(old.OID);
            }
        }

        /// <summary>
        /// Appointment reminders mirror the task reminders, raising the same two notices on the
        /// cached appointment named by ApptId.
        /// </summary>
        private void IncludeApptReminderChanges(ObjectStoreChanges changes)
        {
            foreach (var nu in changes.AddedObjects.Cast<UserApptReminder>())
            {
                if (!this.apptReminder.Contains(nu))
                {
                    this.apptReminder.Add(nu);
                    nu.IsStoreItem = true;
                    if (this.appts.ContainsKey(nu.ApptId))
                    {
                        var appt = this.appts[nu.ApptId];
                        appt.OnPropertyChanged("CurrentUserReminder");
                        appt.OnPropertyChanged("CurrentUserReminderSet");
                    }
                }
            }
            foreach (var changed in changes.ChangedObjectsAsTupel<UserApptReminder>())
            {
                changed.Item1.Reload(changed.Item2);
                if (this.appts.ContainsKey(changed.Item1.ApptId))
                {
                    var appt = this.appts[changed.Item1.ApptId];
                    appt.OnPropertyChanged("CurrentUserReminder");
                    appt.OnPropertyChanged("CurrentUserReminderSet");
                }
            }
            foreach (var remOld in changes.RemovedObjects.Cast<UserApptReminder>())
            {
                if (this.apptReminder.Contains(remOld))
                {
                    this.apptReminder.Remove(remOld);
                    if (this.appts.ContainsKey(remOld.ApptId))
                    {
                        var appt = this.appts[remOld.ApptId];
                        appt.OnPropertyChanged("CurrentUserReminder");
                        appt.OnPropertyChanged("CurrentUserReminderSet");
                    }
                }
            }
        }

        /// <summary>
        /// Appointment-category links follow the task-category rules.
        /// </summary>
        private void IncludeAppt2CatChanges(ObjectStoreChanges changes)
        {
            foreach (Tuple<Guid, Guid> new2C in changes.AddedObjects)
            {
                if (!this.appts2cats.Exists(ac => ac.Item1 == new2C.Item1 && ac.Item2 == new2C.Item2) && this.appts.ContainsKey(new2C.Item1))
                {
                    this.appts2cats.Add(new2C);
                    var appt = this.appts[new2C.Item1];
                    try
                    {
                        appt.BeginLoad();
                        appt.OnPropertyChanged("CategoryNamesCSV");
                        appt.OnPropertyChanged("CategoryIDsCSV");
                    }
                    finally
                    {
                        appt.EndLoad();
                    }
                }
            }
            foreach (Tuple<Guid, Guid> old2C in changes.RemovedObjects)
            {
                if (this.appts2cats.Exists(ac => ac.Item1 == old2C.Item1 && ac.Item2 == old2C.Item2))
                {
                    this.appts2cats.Remove(old2C);
                    if (this.appts.ContainsKey(old2C.Item1))
                    {
                        var appt = this.appts[old2C.Item1];
                        try
                        {
                            appt.BeginLoad();
                            appt.OnPropertyChanged("CategoryNamesCSV");
                            appt.OnPropertyChanged("CategoryIDsCSV");
                        }
                        finally
                        {
                            appt.EndLoad();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Appointment-folder links follow the task-folder rules.
        /// </summary>
        private void IncludeAppt2FolderChanges(ObjectStoreChanges changes)
        {
            foreach (Tuple<Guid, Guid> new2F in changes.AddedObjects)
            {
                if (!this.appts2folders.Exists(af => af.Item1 == new2F.Item1 && af.Item2 == new2F.Item2) && this.appts.ContainsKey(new2F.Item1))
                {
                    this.appts2folders.Add(new2F);
                    var appt = this.appts[new2F.Item1];
                    try
                    {
                        appt.BeginLoad();
                        appt.OnPropertyChanged("ResourceIds");
                    }
                    finally
                    {
                        appt.EndLoad();
                    }
                }
            }
            foreach (Tuple<Guid, Guid> old2F in changes.RemovedObjects)
            {
                if (this.appts2folders.Exists(af => af.Item1 == old2F.Item1 && af.Item2 == old2F.Item2))
                {
                    this.appts2folders.Remove(old2F);
                    if (this.appts.ContainsKey(old2F.Item1))
                    {
                        var appt = this.appts[old2F.Item1];
                        try
                        {
                            appt.BeginLoad();
                            appt.OnPropertyChanged("ResourceIds");
                        }
                        finally
                        {
                            appt.EndLoad();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Appointments are merged like the other folder items.
        /// </summary>
        private void IncludeApptChanges(ObjectStoreChanges changes)
        {
            foreach (var nu in changes.AddedObjects.Cast<FolderApptItem>())
            {
                nu.IsStoreItem = true;
                if (!this.appts.ContainsKey(nu.OID))
                    this.appts.Add(nu.OID, nu);
            }
            foreach (var changed in changes.ChangedObjectsAsTupel<FolderApptItem>())
            {
                var old = changed.Item1;
                var mod = changed.Item2;
                if (old.IsStoreItem)
                    old.Reload(mod);
            }
            foreach (var old in changes.RemovedObjects.Cast<FolderApptItem>())
            {
                old.IsStoreItem = false;
                if (this.appts.ContainsKey(old.OID))
                    this.appts.Remove(old.OID);
            }
        }

        /// <summary>
        /// Added user rights are cached, and SetDesiredReferences then resolves their references.
        /// Changed rights are reloaded and resolved again, so references follow any changed ids;
        /// there is no IsStoreItem check before Reload. Removed rights are unflagged and dropped.
        /// </summary>
        private void IncludeUserRightChanges(ObjectStoreChanges changes)
        {
            // The foreach casts each added object to UserRight, so any other type throws
            // InvalidCastException.
            foreach (UserRight nu in changes.AddedObjects)
            {
                nu.IsStoreItem = true;
                if (!this.userRights.ContainsKey(nu.OID))
                {
                    this.userRights.Add(nu.OID, nu);
                    nu.SetDesiredReferences();
                }
            }
            foreach (var changed in changes.ChangedObjectsAsTupel<UserRight>())
            {
                var old = changed.Item1;
                var mod = changed.Item2;
                old.Reload(mod);
                old.SetDesiredReferences();
            }
            foreach (UserRight old in changes.RemovedObjects.Cast<UserRight>())
            {
                old.IsStoreItem = false;
                if (this.userRights.ContainsKey(old.OID))
                    this.userRights.Remove(old.OID);
            }
        }

        /// <summary>
        /// Group rights are merged exactly like user rights.
        /// </summary>
        private void IncludeGroupRightChanges(ObjectStoreChanges changes)
        {
            foreach (var nu in changes.AddedObjects.Cast<GroupRight>())
            {
                nu.IsStoreItem = true;
                if (!this.groupRights.ContainsKey(nu.OID))
                {
                    this.groupRights.Add(nu.OID, nu);
                    nu.SetDesiredReferences();
                }
            }
            foreach (var changed in changes.ChangedObjectsAsTupel<GroupRight>())
            {
                var old = changed.Item1;
                var mod = changed.Item2;
                old.Reload(mod);
                old.SetDesiredReferences();
            }
            foreach (var old in changes.RemovedObjects.Cast<GroupRight>())
            {
                old.IsStoreItem = false;
                if (this.groupRights.ContainsKey(old.OID))
                    this.groupRights.Remove(old.OID);
            }
        }

        /// <summary>
        /// User-group links are added when absent and removed when an equal tuple exists; they
        /// carry no other data to reload.
        /// </summary>
        private void IncludeUser2GroupChanges(ObjectStoreChanges changes)
        {
            foreach (Tuple<Guid, Guid> u2g in changes.AddedObjects)
            {
                if (!this.users2Groups.Exists(ug => ug.Item1 == u2g.Item1 && ug.Item2 == u2g.Item2))
                {
                    this.users2Groups.Add(u2g);
                }
            }
            foreach (Tuple<Guid, Guid> u2g in changes.RemovedObjects)
            {
                if (this.users2Groups.Exists(ug => ug.Item1 == u2g.Item1 && ug.Item2 == u2g.Item2))
                {
                    this.users2Groups.Remove(u2g);
                }
            }
        }

        /// <summary>
        /// Added folders are cached and resolved with SetDesiredReferences. Changed folders are
        /// reloaded and resolved again, and removed ones are unflagged and dropped.
        /// </summary>
        private void IncludeFolderChanges(ObjectStoreChanges changes)
        {
            foreach (Folder nu in changes.AddedObjects)
            {
                nu.IsStoreItem = true;
                if (!this.folders.ContainsKey(nu.OID))
                {
                    this.folders.Add(nu.OID, nu);
                    nu.SetDesiredReferences();
                }
            }
            foreach (var changed in changes.ChangedObjectsAsTupel<Folder>())
            {
                var old = changed.Item1;
                var mod = changed.Item2;

                old.Reload(mod);
                old.SetDesiredReferences();
            }
            foreach (Folder old in changes.RemovedObjects.Cast<Folder>())
            {
                old.IsStoreItem = false;
                if (this.folders.ContainsKey(old.OID))
                    this.folders.Remove(old.OID);
            }
        }

        /// <summary>
        /// Groups, custom fields, users and categories are merged in three plain steps: add when
        /// the OID is free, reload changed pairs, unflag and drop removed ones.
        /// </summary>
        private void IncludeGroupChanges(ObjectStoreChanges changes)
        {
            foreach (var nu in changes.AddedObjects.Cast<Group>())
            {
                nu.IsStoreItem = true;
                if (!this.groups.ContainsKey(nu.OID))
                    this.groups.Add(nu.OID, nu);
            }
            foreach (var changed in changes.ChangedObjectsAsTupel<Group>())
            {
                var old = changed.Item1;
                var mod = changed.Item2;
                old.Reload(mod);
            }
            foreach (Group old in changes.RemovedObjects.Cast<Group>())
            {
                old.IsStoreItem = false;
                if (this.groups.ContainsKey(old.OID))
                    this.groups.Remove(old.OID);
            }
        }

        private void IncludeCustomFieldChanges(ObjectStoreChanges changes)
        {
            foreach (var nu in changes.AddedObjects.Cast<CustomField>())
            {
                nu.IsStoreItem = true;
                if (!this.customFields.ContainsKey(nu.OID))
                    this.customFields.Add(nu.OID, nu);
            }
            foreach (var changed in changes.ChangedObjectsAsTupel<CustomField>())
            {
                var old = changed.Item1;
                var mod = changed.Item2;
                old.Reload(mod);
            }
            foreach (CustomField old in changes.RemovedObjects.Cast<CustomField>())
            {
                old.IsStoreItem = false;
                if (this.customFields.ContainsKey(old.OID))
                    this.customFields.Remove(old.OID);
            }
        }

        /// <summary>
        /// Custom values live in two dictionaries, chosen per value by its FolderItem. A
        /// FolderContactItem selects customValuesForContacts; anything else, a null FolderItem
        /// included, selects customValuesForTasks. Changed values reload without a dictionary
        /// lookup.
        /// </summary>
        private void IncludeCustomValueChanges(ObjectStoreChanges changes)
        {
            foreach (var nu in changes.AddedObjects.Cast<CustomValue>())
            {
                nu.IsStoreItem = true;
                if (!GetCustomValueDict(nu.FolderItem is FolderContactItem).ContainsKey(nu.OID))
                    GetCustomValueDict(nu.FolderItem is FolderContactItem).Add(nu.OID, nu);
            }
            foreach (var changed in changes.ChangedObjectsAsTupel<CustomValue>())
            {
                var old = changed.Item1;
                var mod = changed.Item2;
                old.Reload(mod);
            }
            foreach (CustomValue old in changes.RemovedObjects.Cast<CustomValue>())
            {
                old.IsStoreItem = false;
                if (GetCustomValueDict(old.FolderItem is FolderContactItem).ContainsKey(old.OID))
                    GetCustomValueDict(old.FolderItem is FolderContactItem).Remove(old.OID);
            }
        }

        private void IncludeUserChanges(ObjectStoreChanges changes)
        {
            foreach (var nu in changes.AddedObjects.Cast<User>())
            {
                nu.IsStoreItem = true;
                if (!this.users.ContainsKey(nu.OID))
                    this.users.Add(nu.OID, nu);
            }
            foreach (var changed in changes.ChangedObjectsAsTupel<User>())
            {
                var old = changed.Item1;
                var mod = changed.Item2;
                old.Reload(mod);
            }
            foreach (var old in changes.RemovedObjects.Cast<User>())
            {
                old.IsStoreItem = false;
                if (this.users.ContainsKey(old.OID))
                    this.users.Remove(old.OID);
            }
        }

        private void IncludeCategoryChanges(ObjectStoreChanges changes)
        {
            foreach (var nu in changes.AddedObjects.Cast<Category>())
            {
                nu.IsStoreItem = true;
                if (!this.categories.ContainsKey(nu.OID))
                    this.categories.Add(nu.OID, nu);
            }
            foreach (var changed in changes.ChangedObjectsAsTupel<Category>())
            {
                var old = changed.Item1;
                var mod = changed.Item2;
                old.Reload(mod);
            }
            foreach (Category old in changes.RemovedObjects.Cast<Category>())
            {
                old.IsStoreItem = false;
                if (this.categories.ContainsKey(old.OID))
                    this.categories.Remove(old.OID);
            }
        }

        /// <summary>
        /// Returns the contact dictionary when forContacts is true and the task dictionary
        /// otherwise. Callers pass "FolderItem is FolderContactItem".
        /// </summary>
        private Dictionary<Guid, CustomValue> GetCustomValueDict(bool forContacts)
        {
            if (forContacts)
                return this.customValuesForContacts;
            else
                return this.customValuesForTasks;
        }

        /// <summary>
        /// Returns the live list, not a copy, so later adds and removes show through to anyone
        /// holding it.
        /// </summary>
        internal IEnumerable<Tuple<Guid, Guid>> GetUsers2Groups()
        {
            return this.users2Groups;
        }

        /// <summary>
        /// Returns null for an OID that is not cached.
        /// </summary>
        internal User GetUserById(Guid guid)
        {
            if (this.users.ContainsKey(guid))
                return this.users[guid];
            return null;
        }

        /// <summary>
        /// Returns the first user whose Login and Password both equal the arguments by ordinal
        /// string comparison, or null when none matches.
        /// </summary>
        internal User GetUserByLogin(string login, string password)
        {
            return this.users.Values.Where(u => u.Login == login && u.Password == password).FirstOrDefault();
        }

        internal IEnumerable<User> GetUsers()
        {
            return this.users.Values;
        }

        /// <summary>
        /// Returns 0 while users is still null, before LoadMasterData has run.
        /// </summary>
        internal int GetUserCount()
        {
            if (this.users == null)
                return 0;
            return this.users.Count;
        }

        /// <summary>
        /// Returns null for an unknown type OID.
        /// </summary>
        internal PhoneNumberType GetPhoneNumberTypeByOID(int oid)
        {
            if (this.phoneNumberTypes.ContainsKey(oid))
                return this.phoneNumberTypes[oid];
            return null;
        }

        internal IEnumerable<Group> GetGroups()
        {
            return this.groups.Values;
        }

        internal Group GetGroupById(Guid oid)
        {
            if (this.groups.ContainsKey(oid))
                return this.groups[oid];
            return null;
        }

        internal IEnumerable<Folder> GetFolders()
        {
            return this.folders.Values;
        }

        /// <summary>
        /// Keeps folders whose FolderType is AppointmentFolder, casts each one to ApptFolder and
        /// copies them into a new list, so the result does not change when the cache does. The cast
        /// needs every such folder to be an ApptFolder instance.
        /// </summary>
        internal IEnumerable<ApptFolder> GetApptFolders()
        {
            var ret = this.folders.Values.Where(f => f.FolderType == FolderTypes.AppointmentFolder);
            var list = new List<ApptFolder>();
            foreach (var app in ret)
                list.Add((ApptFolder)app);
            return list;
        }

        /// <summary>
        /// Deferred query over the live reminder list. It runs when enumerated, so reminders added
        /// or removed before then are reflected.
        /// </summary>
        internal IEnumerable<UserApptReminder> GetApptReminders(FolderApptItem appt)
        {
            return this.apptReminder.Where(a => a.ApptId == appt.OID);
        }

        internal IEnumerable<Category> GetCategories()
        {
            return this.categories.Values;
        }

        /// <summary>
        /// Returns null for an unknown category OID.
        /// </summary>
        internal Category GetCatergoryById(Guid oid)
        {
            if (this.categories.ContainsKey(oid))
                return this.categories[oid];
            return null;
        }

        internal IEnumerable<PhoneNumberType> GetPhoneNumberTypes()
        {
            return this.phoneNumberTypes.Values;
        }

        internal IEnumerable<PhoneNumber> GetPhoneNumbers()
        {
            return this.phoneNumbers.Values;
        }

        /// <summary>
        /// Returns the first type whose TypeName_EN equals the argument, or null.
        /// </summary>
        internal PhoneNumberType GetPhoneNumberTypeByTypeName_EN(string typeNameEN)
        {
            return this.phoneNumberTypes.Values.Where(t => t.TypeName_EN == typeNameEN).FirstOrDefault();
        }

        internal IEnumerable<CustomField> GetCustomFields()
        {
            return this.customFields.Values;
        }

        /// <summary>
        /// Returns the live values of one of the two custom-value dictionaries.
        /// </summary>
        internal IEnumerable<CustomValue> GetCustomValues(bool forContacts)
        {
            if (forContacts)
                return this.customValuesForContacts.Values;
            else
                return this.customValuesForTasks.Values;
        }

        /// <summary>
        /// Widens the cached appointments so that every requested folder covers at least the
        /// requested span, reading only what is missing, and reports the newly cached appointments
        /// in apptChanges. Folders not cached before are read over the union of the current range
        /// and the request. Folders already cached are read only over the gaps below and above the
        /// current range. apptLoaderLock makes concurrent calls and ReloadCurrentAppointmentRange
        /// run one at a time, and nothing cached is removed.
        /// </summary>
        internal void EnsureAppointmentRangeLoaded(DateTime start, DateTime end, IEnumerable<string> folderIds, out ObjectStoreChanges apptChanges, out ObjectStoreChanges appt2FolderChanges, out ObjectStoreChanges appt2CatChanges)
        {
            var t = TaskTracer.Instance.Start();
            // All three results are created first so the out parameters are set on every path.
            // appt2FolderChanges and appt2CatChanges stay empty, because links are written
            // straight into the cache below.
            apptChanges = new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.Appt);
            appt2FolderChanges = new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.Appt2Folder);
            appt2CatChanges = new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.Appt2Cat);
            // Monitor.Enter and Exit in try/finally behave like a lock statement: the lock is
            // released even when a database read throws.
            System.Threading.Monitor.Enter(apptLoaderLock);
            try
            {
                // The requested end is treated as exclusive and becomes an inclusive bound one
                // second earlier; an end of 18:00:00 becomes 17:59:59.
                end = end.AddSeconds(-1);

                List<string> loadFolderItemsForFolders = new List<string>();
                // Folders not yet cached are recorded in apptsRangeFolders at once and also listed
                // for a full read.
                foreach (string x in folderIds)
                {
                    if (!apptsRangeFolders.Contains(x))
                    {
                        apptsRangeFolders.Add(x);
                        loadFolderItemsForFolders.Add(x);
                    }
                }

                // low1/up1 is the span the new folders are read over. The low2/up2 pairs are the
                // gaps for folders already cached, with DateTime.MinValue meaning "no gap".
                var low1 = apptRangeStart;
                var up1 = apptRangeEnd;
                var low2From = DateTime.MinValue;
                var low2To = DateTime.MinValue;
                var up2From = DateTime.MinValue;
                var up2To = DateTime.MinValue;

                //if current range is empty simply fill it, otherwise adjust it for less/greater. choose fields to load until adjusted range is equal to requested range. 
                if (apptRangeStart == DateTime.MinValue)
                {
                    // First request: the range becomes the request itself and there are no gaps.
                    low1 = start;
                    up1 = end;
                    apptRangeStart = start;
                    apptRangeEnd = end;
                }
                else
                {
                    // Example: with a range of 08:00:00–16:59:59 and a request from 06:00 to 19:00
                    // (end now 18:59:59), the lower gap is 06:00:00–07:59:59 and the upper gap
                    // 17:00:00–18:59:59. low1/up1 grow to 06:00:00–18:59:59.
                    if (start < this.apptRangeStart)
                    {
                        low2From = start;
                        low2To = apptRangeStart.AddSeconds(-1);
                        low1 = start;
                    }
                    // A request inside the current range leaves both gaps at MinValue, so only new
                    // folders are read.
                    if (end > this.apptRangeEnd)
                    {
                        up2From = apptRangeEnd.AddSeconds(+1);
                        up2To = end;
                        up1 = end;
                    }
                }

                FbDataReader folderApptItems1 = null;
                FbDataReader a2f1 = null;
                FbDataReader a2c1 = null;
                // New folders are read over low1..up1, the current range widened by the request,
                // so they reach the same coverage as folders cached earlier. The range bounds then
                // widen to match.
                if (loadFolderItemsForFolders.Count > 0)
                {
                    folderApptItems1 = this.database.LoadFolderApptItems(loadFolderItemsForFolders, low1, up1, null, null);
                    a2f1 = this.database.LoadApptItems2Folders(loadFolderItemsForFolders, low1, up1, null, null);
                    a2c1 = this.database.LoadApptItems2Cats(loadFolderItemsForFolders, low1, up1, null, null);
                    if (low1 < apptRangeStart)
                        apptRangeStart = low1;
                    if (up1 > apptRangeEnd)
                        apptRangeEnd = up1;
                }
                FbDataReader folderApptItems2 = null;
                FbDataReader a2f2 = null;
                FbDataReader a2c2 = null;
                // The gap reads use apptsRangeFolders, which already holds the folders just added,
                // so those folders are read over the gaps a second time. The OID and link checks
                // below skip the repeated rows. When both gaps exist, one call takes both spans.
                if (apptsRangeFolders.Count > 0 && low2From != DateTime.MinValue && up2From != DateTime.MinValue)
                {

                    folderApptItems2 = this.database.LoadFolderApptItems(apptsRangeFolders, low2From, low2To, up2From, up2To);
                    a2f2 = this.database.LoadApptItems2Folders(apptsRangeFolders, low2From, low2To, up2From, up2To);
                    a2c2 = this.database.LoadApptItems2Cats(apptsRangeFolders, low2From, low2To, up2From, up2To);
                    if (low2From < apptRangeStart)
                        apptRangeStart = low2From;
                    if (up2To > apptRangeEnd)
                        apptRangeEnd = up2To;
                }
                else
                    if (apptsRangeFolders.Count > 0 && low2From != DateTime.MinValue)
                    {

                        folderApptItems2 = this.database.LoadFolderApptItems(apptsRangeFolders, low2From, low2To, null, null);
                        a2f2 = this.database.LoadApptItems2Folders(apptsRangeFolders, low2From, low2To, null, null);
                        a2c2 = this.database.LoadApptItems2Cats(apptsRangeFolders, low2From, low2To, null, null);
                        if (low2From < apptRangeStart)
                            apptRangeStart = low2From;
                        if (low2To > apptRangeEnd)
                            apptRangeEnd = low2To;
                    }
                    else if (apptsRangeFolders.Count > 0 && up2From != DateTime.MinValue)
                    {
                        folderApptItems2 = this.database.LoadFolderApptItems(apptsRangeFolders, up2From, up2To, null, null);
                        a2f2 = this.database.LoadApptItems2Folders(apptsRangeFolders, up2From, up2To, null, null);
                        a2c2 = this.database.LoadApptItems2Cats(apptsRangeFolders, up2From, up2To, null, null);
                        if (up2From < apptRangeStart)
                            apptRangeStart = up2From;
                        if (up2To > apptRangeEnd)
                            apptRangeEnd = up2To;
                    }
                // Collects only the appointments newly added to the cache; apptChanges reports
                // these.
                var allAppts = new List<FolderApptItem>();
                if (folderApptItems1 != null)
                {
                    try
                    {
                        // Each row's OID is parsed first so that a cached appointment is not built
                        // again. The second check uses the OID of the object the factory built.
                        while (folderApptItems1.Read())
                        {
                            // The OID column is read as a string and parsed; a value that is not a
                            // Guid throws FormatException.
                            Guid oid = new Guid(folderApptItems1["OID"].ToString());
                            if (!this.appts.ContainsKey(oid))
                            {
                                var nu = ObjectFactory.CreateFolderApptItem(folderApptItems1);
                                if (!this.appts.ContainsKey(nu.OID))
                                {
                                    this.appts.Add(nu.OID, nu);
                                    nu.IsStoreItem = true;
                                    allAppts.Add(nu);
                                }
                            }
                        }
                    }
                    finally
                    {
                        // Readers are closed in finally blocks, so a failing row does not leave
                        // them open. The link readers are used only inside this branch, since they
                        // were opened together with the item reader.
                        if (!folderApptItems1.IsClosed)
                            folderApptItems1.Close();
                    }
                    try
                    {
                        while (a2f1.Read())
                        {
                            // Columns Items and Folders give the appointment and folder OIDs.
                            // Exists keeps the list free of duplicates at the cost of a full scan
                            // per row.
                            var new2F = new Tuple<Guid, Guid>(new Guid(a2f1["Items"].ToString()), new Guid(a2f1["Folders"].ToString()));
                            if (!this.appts2folders.Exists(x => x.Item1 == new2F.Item1 && x.Item2 == new2F.Item2))
                                this.appts2folders.Add(new2F);
                        }
                    }
                    finally
                    {
                        if (!a2f1.IsClosed)
                            a2f1.Close();
                    }
                    try
                    {
                        while (a2c1.Read())
                        {
                            // Columns FolderItems and Categories give the appointment and category
                            // OIDs.
                            var new2C = new Tuple<Guid, Guid>(new Guid(a2c1["FolderItems"].ToString()), new Guid(a2c1["Categories"].ToString()));
                            if (!this.appts2cats.Exists(x => x.Item1 == new2C.Item1 && x.Item2 == new2C.Item2))
                                this.appts2cats.Add(new2C);
                        }
                    }
                    finally
                    {
                        if (!a2c1.IsClosed)
                            a2c1.Close();
                    }
                }
                // The gap readers are handled the same way. A cached OID is skipped, and every new
                // appointment joins allAppts.
                if (folderApptItems2 != null)
                {
                    try
                    {
                        while (folderApptItems2.Read())
                        {
                            Guid oid = new Guid(folderApptItems2["OID"].ToString());
                            if (!this.appts.ContainsKey(oid))
                            {
                                var nu = ObjectFactory.CreateFolderApptItem(folderApptItems2);
                                this.appts.Add(nu.OID, nu);
                                nu.IsStoreItem = true;
                                allAppts.Add(nu);
                            }
                        }
                    }
                    finally
                    {
                        if (!folderApptItems2.IsClosed)
                            folderApptItems2.Close();
                    }
                    try
                    {
                        while (a2f2.Read())
                        {
                            var new2F = new Tuple<Guid, Guid>(new Guid(a2f2["Items"].ToString()), new Guid(a2f2["Folders"].ToString()));
                            if (!this.appts2folders.Exists(x => x.Item1 == new2F.Item1 && x.Item2 == new2F.Item2))
                                this.appts2folders.Add(new2F);
                        }
                    }
                    finally
                    {
                        if (!a2f2.IsClosed)
                            a2f2.Close();
                    }
                    try
                    {
                        while (a2c2.Read())
                        {
                            var new2C = new Tuple<Guid, Guid>(new Guid(a2c2["FolderItems"].ToString()), new Guid(a2c2["Categories"].ToString()));
                            if (!this.appts2cats.Exists(x => x.Item1 == new2C.Item1 && x.Item2 == new2C.Item2))
                                this.appts2cats.Add(new2C);
                        }
                    }
                    finally
                    {
                        if (!a2c2.IsClosed)
                            a2c2.Close();
                    }
                }
                //intentionally don't remove any items. they have already been exported/opend by others and we want to keep them for them
                apptChanges.AddedObjects = allAppts;
            }
            finally
            {
                System.Threading.Monitor.Exit(apptLoaderLock);
            }
            t.Stop();
        }        

        /// <summary>
        /// Rereads every cached appointment folder over the whole current range, builds fresh
        /// objects and link lists, and compares them with the cache. It returns added, changed and
        /// removed appointments and added and removed links, leaving the cache untouched. It holds
        /// apptLoaderLock so no range extension runs at the same time.
        /// </summary>
        internal void ReloadCurrentAppointmentRange(out ObjectStoreChanges apptChanges, out ObjectStoreChanges appt2FolderChanges, out ObjectStoreChanges appt2CatChanges)
        {
            apptChanges = new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.Appt);
            appt2FolderChanges = new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.Appt2Folder);
            appt2CatChanges = new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.Appt2Cat);
            System.Threading.Monitor.Enter(apptLoaderLock);
            try
            {
                // The span passed is the inclusive range kept by EnsureAppointmentRangeLoaded,
                // with no second span.
                var folderApptItems = this.database.LoadFolderApptItems(apptsRangeFolders, apptRangeStart, apptRangeEnd, null, null);
                var a2f = this.database.LoadApptItems2Folders(apptsRangeFolders, apptRangeStart, apptRangeEnd, null, null);
                var a2c = this.database.LoadApptItems2Cats(apptsRangeFolders, apptRangeStart, apptRangeEnd, null, null);

                // The fresh collections are local and deduplicated the same way as the cache, so
                // the comparers see at most one entry per OID or link.
                var apptsAfterReload = new Dictionary<Guid, FolderApptItem>();
                var newAppts2folders = new List<Tuple<Guid, Guid>>();
                var newAppts2cats = new List<Tuple<Guid, Guid>>();
                if (folderApptItems != null)
                {
                    try
                    {
                        while (folderApptItems.Read())
                        {
                            Guid oid = new Guid(folderApptItems["OID"].ToString());
                            if (!apptsAfterReload.ContainsKey(oid))
                            {
                                var nu = ObjectFactory.CreateFolderApptItem(folderApptItems);
                                apptsAfterReload.Add(nu.OID, nu);
                            }
                        }
                    }
                    finally
                    {
                        if (!folderApptItems.IsClosed)
                            folderApptItems.Close();
                    }
                    try
                    {
                        while (a2f.Read())
                        {
                            var new2F = new Tuple<Guid, Guid>(new Guid(a2f["Items"].ToString()), new Guid(a2f["Folders"].ToString()));
                            if (!newAppts2folders.Exists(t => t.Item1 == new2F.Item1 && t.Item2 == new2F.Item2))
                                newAppts2folders.Add(new2F);
                        }
                    }
                    finally
                    {
                        if (!a2f.IsClosed)
                            a2f.Close();
                    }
                    try
                    {
                        while (a2c.Read())
                        {
                            var new2C = new Tuple<Guid, Guid>(new Guid(a2c["FolderItems"].ToString()), new Guid(a2c["Categories"].ToString()));
                            if (!newAppts2cats.Exists(t => t.Item1 == new2C.Item1 && t.Item2 == new2C.Item2))
                                newAppts2cats.Add(new2C);
                        }
                    }
                    finally
                    {
                        if (!a2c.IsClosed)
                            a2c.Close();
                    }
                }
                // The whole cache is compared with the reread, so a cached appointment the reread
                // does not return ends up on the removed side of the comparison.
                var comparer = new ListComparerById<FolderApptItem>(this.appts.Values, apptsAfterReload.Values);
                apptChanges.AddedObjects = comparer.NewItems;
                apptChanges.ChangedObjects = comparer.GetChangedItemsAsComparedObjects();
                apptChanges.RemovedObjects = comparer.DeletedItems;

                var comparer2 = new ListComparer<Tuple<Guid, Guid>>(this.appts2folders, newAppts2folders);
                appt2FolderChanges.AddedObjects = comparer2.NewItems;
                appt2FolderChanges.RemovedObjects = comparer2.DeletedItems;

                var comparer3 = new ListComparer<Tuple<Guid, Guid>>(this.appts2cats, newAppts2cats);
                appt2CatChanges.AddedObjects = comparer3.NewItems;
                appt2CatChanges.RemovedObjects = comparer3.DeletedItems;
            }
            finally
            {
                System.Threading.Monitor.Exit(apptLoaderLock);
            }
        }

        /// <summary>
        /// Task counterpart of the appointment reload. Tasks have no date range; the filter is the
        /// cached folders plus taskRangeFinishedAndCancelled. While another task load runs, it
        /// returns four empty change sets at once. Task custom values are reread and compared as
        /// well.
        /// </summary>
        internal void ReloadCurrentTaskRange(out ObjectStoreChanges taskChanges, out ObjectStoreChanges task2FolderChanges, out ObjectStoreChanges task2CatChanges, out ObjectStoreChanges customValueChanges)
        {
            // The bool flag is checked and set without a lock; the finally block clears it again
            // on every path that set it.
            if (taskLoaderLock)
            {
                taskChanges = new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.Task);
                task2FolderChanges = new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.Task2Folder);
                task2CatChanges = new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.Task2Cat);
                customValueChanges = new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.CustomValue);
                return;
            }
            try
            {
                taskLoaderLock = true;
                taskChanges = new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.Task);
                task2FolderChanges = new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.Task2Folder);
                task2CatChanges = new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.Task2Cat);
                customValueChanges = new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.CustomValue);
                var folderTaskItems = this.database.LoadFolderTaskItems(taskRangeFolders, this.taskRangeFinishedAndCancelled);
                var t2f = this.database.LoadTaskItems2Folders(taskRangeFolders, this.taskRangeFinishedAndCancelled);
                var t2c = this.database.LoadTaskItems2Cats(taskRangeFolders, this.taskRangeFinishedAndCancelled);

                var tasksAfterReload = new Dictionary<Guid, FolderTaskItem>();
                var newTasks2folders = new List<Tuple<Guid, Guid>>();
                var newTasks2cats = new List<Tuple<Guid, Guid>>();
                var cvAfterReload = new Dictionary<Guid, CustomValue>();
                if (folderTaskItems != null)
                {
                    try
                    {
                        while (folderTaskItems.Read())
                        {
                            Guid oid = new Guid(folderTaskItems["OID"].ToString());
                            if (!tasksAfterReload.ContainsKey(oid))
                            {
                                var nu = ObjectFactory.CreateFolderTaskItem(folderTaskItems);
                                tasksAfterReload.Add(nu.OID, nu);
                            }
                        }
                    }
                    finally
                    {
                        if (!folderTaskItems.IsClosed)
                            folderTaskItems.Close();
                    }
                    try
                    {
                        while (t2f.Read())
                        {
                            var new2F = new Tuple<Guid, Guid>(new Guid(t2f["Items"].ToString()), new Guid(t2f["Folders"].ToString()));
                            if (!newTasks2folders.Exists(t => t.Item1 == new2F.Item1 && t.Item2 == new2F.Item2))
                                newTasks2folders.Add(new2F);
                        }
                    }
                    finally
                    {
                        if (!t2f.IsClosed)
                            t2f.Close();
                    }
                    try
                    {
                        while (t2c.Read())
                        {
                            var new2C = new Tuple<Guid, Guid>(new Guid(t2c["FolderItems"].ToString()), new Guid(t2c["Categories"].ToString()));
                            if (!newTasks2cats.Exists(t => t.Item1 == new2C.Item1 && t.Item2 == new2C.Item2))
                                newTasks2cats.Add(new2C);
                        }
                    }
                    finally
                    {
                        if (!t2c.IsClosed)
                            t2c.Close();
                    }
                    // Custom values are read only when the item reader exists. LoadCustomValues
                    // receives no folder list, only the task/contact switch.
                    cvAfterReload = this.database.LoadCustomValues(false);
                }
                var comparer = new ListComparerById<FolderTaskItem>(this.tasks.Values, tasksAfterReload.Values);
                taskChanges.AddedObjects = comparer.NewItems;
                taskChanges.ChangedObjects = comparer.GetChangedItemsAsComparedObjects();
                taskChanges.RemovedObjects = comparer.DeletedItems;

                var comparer2 = new ListComparer<Tuple<Guid, Guid>>(this.tasks2folders, newTasks2folders);
                task2FolderChanges.AddedObjects = comparer2.NewItems;
                task2FolderChanges.RemovedObjects = comparer2.DeletedItems;

                var comparer3 = new ListComparer<Tuple<Guid, Guid>>(this.tasks2cats, newTasks2cats);
                task2CatChanges.AddedObjects = comparer3.NewItems;
                task2CatChanges.RemovedObjects = comparer3.DeletedItems;

                // New custom values are linked to their task: the cached task when there is one,
                // otherwise the instance read in this reload. Their custom field is looked up in
                // the cache. Changed and removed values keep the references they already had.
                var comparerCV = new ListComparerById<CustomValue>(this.customValuesForTasks.Values, cvAfterReload.Values);
                /*CustomValue Loading*/
                foreach (var nu in comparerCV.NewItems)
                {
                    if (this.tasks.ContainsKey(nu.DesiredFolderItem)) nu.FolderItem = this.tasks[nu.DesiredFolderItem];
                    else if (tasksAfterReload.ContainsKey(nu.DesiredFolderItem)) nu.FolderItem = tasksAfterReload[nu.DesiredFolderItem];
                    if (this.customFields.ContainsKey(nu.DesiredCustomField)) nu.CustomField = this.customFields[nu.DesiredCustomField];
                }
                customValueChanges.AddedObjects = comparerCV.NewItems;
                customValueChanges.ChangedObjects = comparerCV.GetChangedItemsAsComparedObjects();
                customValueChanges.RemovedObjects = comparerCV.DeletedItems;
            }
            finally
            {
                taskLoaderLock = false;
            }
        }



        /// <summary>
        /// Contact counterpart of the reload, adding phone numbers and contact custom values to the
        /// comparison. It returns five empty change sets when a contact load is already running.
        /// </summary>
        internal void ReloadCurrentContactRange(out ObjectStoreChanges contactChanges, out ObjectStoreChanges contact2FolderChanges, out ObjectStoreChanges contact2CatChanges, out ObjectStoreChanges phoneNumberChanges, out ObjectStoreChanges customValueChanges)
        {
            if (contactLoaderLock)
            {
                contactChanges = new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.Contact);
                contact2FolderChanges = new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.Contact2Folder);
                contact2CatChanges = new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.Contact2Cat);
                phoneNumberChanges = new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.PhoneNumber);
                customValueChanges = new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.CustomValue);
                return;
            }
            try
            {
                contactLoaderLock = true;
                contactChanges = new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.Contact);
                contact2FolderChanges = new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.Contact2Folder);
                contact2CatChanges = new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.Contact2Cat);
                phoneNumberChanges = new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.PhoneNumber);
                customValueChanges = new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.CustomValue);
                var folderContactItems = this.database.LoadFolderContactItems(contactsRangeFolders);
                var c2f = this.database.LoadContactItems2Folders(contactsRangeFolders);
                var c2c = this.database.LoadContactItems2Cats(contactsRangeFolders);
                var p2c = this.database.LoadPhoneNumbers2Contacts(contactsRangeFolders);


                var contactsAfterReload = new Dictionary<Guid, FolderContactItem>();
                var newContacts2folders = new List<Tuple<Guid, Guid>>();
                var newContacts2cats = new List<Tuple<Guid, Guid>>();
                var pnAfterReload = new Dictionary<Guid, PhoneNumber>(); /*Key PhoneNumberOid  Value: PhoneNumber */
                var cvAfterReload = new Dictionary<Guid, CustomValue>();
                if (folderContactItems != null)
                {
                    try
                    {
                        while (folderContactItems.Read())
                        {
                            Guid oid = new Guid(folderContactItems["OID"].ToString());
                            if (!contactsAfterReload.ContainsKey(oid))
                            {
                                var nu = ObjectFactory.CreateFolderContactItem(folderContactItems);
                                contactsAfterReload.Add(nu.OID, nu);
                            }
                        }
                    }
                    finally
                    {
                        if (!folderContactItems.IsClosed)
                            folderContactItems.Close();
                    }
                    try
                    {
                        while (c2f.Read())
                        {
                            var new2F = new Tuple<Guid, Guid>(new Guid(c2f["Items"].ToString()), new Guid(c2f["Folders"].ToString()));
                            if (!newContacts2folders.Exists(t => t.Item1 == new2F.Item1 && t.Item2 == new2F.Item2))
                            {
                                newContacts2folders.Add(new2F);
                                // The contact-folder index is updated here at once, while
                                // contacts2folders changes only when contact2FolderChanges is
                                // merged; until then, the index can hold links the list lacks.
                                if (!this.foldersByContact.ContainsKey(new2F.Item1))
                                    this.foldersByContact.Add(new2F.Item1, new HashSet<Guid>());
                                if (!this.foldersByContact[new2F.Item1].Contains(new2F.Item2))
                                    this.foldersByContact[new2F.Item1].Add(new2F.Item2);
                            }
                        }
                    }
                    finally
                    {
                        if (!c2f.IsClosed)
                            c2f.Close();
                    }
                    try
                    {
                        while (c2c.Read())
                        {
                            var new2C = new Tuple<Guid, Guid>(new Guid(c2c["FolderItems"].ToString()), new Guid(c2c["Categories"].ToString()));
                            if (!newContacts2cats.Exists(t => t.Item1 == new2C.Item1 && t.Item2 == new2C.Item2))
                                newContacts2cats.Add(new2C);
                        }
                    }
                    finally
                    {
                        if (!c2c.IsClosed)
                            c2c.Close();
                    }
                    try
                    {
                        while (p2c.Read())
                        {
                            // Each phone number row is built into an object and keyed by its own
                            // OID; repeated rows are skipped.
                            var pn = ObjectFactory.CreatePhoneNumber(p2c);
                            if (!pnAfterReload.ContainsKey(pn.OID))
                                pnAfterReload.Add(pn.OID, pn);
                        }
                    }
                    finally
                    {
                        if (!p2c.IsClosed)
                            p2c.Close();
                    }
                    cvAfterReload = this.database.LoadCustomValues(true);
                }
                var comparer = new ListComparerById<FolderContactItem>(this.contacts.Values, contactsAfterReload.Values);
                contactChanges.AddedObjects = comparer.NewItems;
                contactChanges.ChangedObjects = comparer.GetChangedItemsAsComparedObjects();
                contactChanges.RemovedObjects = comparer.DeletedItems;

                var comparer2 = new ListComparer<Tuple<Guid, Guid>>(this.contacts2folders, newContacts2folders);
                contact2FolderChanges.AddedObjects = comparer2.NewItems;
                contact2FolderChanges.RemovedObjects = comparer2.DeletedItems;

                var comparer3 = new ListComparer<Tuple<Guid, Guid>>(this.contacts2cats, newContacts2cats);
                contact2CatChanges.AddedObjects = comparer3.NewItems;
                contact2CatChanges.RemovedObjects = comparer3.DeletedItems;

                var comparer4 = new ListComparerById<PhoneNumber>(this.phoneNumbers.Values, pnAfterReload.Values);
                phoneNumberChanges.AddedObjects = comparer4.NewItems;
                phoneNumberChanges.ChangedObjects = comparer4.GetChangedItemsAsComparedObjects();
                phoneNumberChanges.RemovedObjects = comparer4.DeletedItems;

                var comparerCV = new ListComparerById<CustomValue>(this.customValuesForContacts.Values, cvAfterReload.Values);
                /*CustomValue Loading*/
                foreach (var nu in comparerCV.NewItems)
                {
                    if (this.contacts.ContainsKey(nu.DesiredFolderItem)) nu.FolderItem = this.contacts[nu.DesiredFolderItem];
                    else if (contactsAfterReload.ContainsKey(nu.DesiredFolderItem)) nu.FolderItem = contactsAfterReload[nu.DesiredFolderItem];
                    if (this.customFields.ContainsKey(nu.DesiredCustomField)) nu.CustomField = this.customFields[nu.DesiredCustomField];
                }
                customValueChanges.AddedObjects = comparerCV.NewItems;
                customValueChanges.ChangedObjects = comparerCV.GetChangedItemsAsComparedObjects();
                customValueChanges.RemovedObjects = comparerCV.DeletedItems;
            }
            finally
            {
                contactLoaderLock = false;
            }
        }

        /// <summary>
        /// Note counterpart of the reload. Notes have no date range and no custom values; the
        /// filter is noteRangeFolders.
        /// </summary>
        internal void ReloadCurrentNoteRange(out ObjectStoreChanges noteChanges, out ObjectStoreChanges note2FolderChanges, out ObjectStoreChanges note2CatChanges)
        {
            if (noteLoaderLock)
            {
                noteChanges = new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.Note);
                note2FolderChanges = new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.Note2Folder);
                note2CatChanges = new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.Note2Cat);
                return;
            }
            try
            {
                noteLoaderLock = true;
                noteChanges = new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.Note);
                note2FolderChanges = new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.Note2Folder);
                note2CatChanges = new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.Note2Cat);
                var folderNoteItems = this.database.LoadFolderNoteItems(noteRangeFolders);
                var t2f = this.database.LoadNoteItems2Folders(noteRangeFolders);
                var t2c = this.database.LoadNoteItems2Cats(noteRangeFolders);


                var notesAfterReload = new Dictionary<Guid, FolderNoteItem>();
                var newNotes2folders = new List<Tuple<Guid, Guid>>();
                var newNotes2cats = new List<Tuple<Guid, Guid>>();
                if (folderNoteItems != null)
                {
                    try
                    {
                        while (folderNoteItems.Read())
                        {
                            Guid oid = new Guid(folderNoteItems["OID"].ToString());
                            if (!notesAfterReload.ContainsKey(oid))
                            {
                                var nu = ObjectFactory.CreateFolderNoteItem(folderNoteItems);
                                notesAfterReload.Add(nu.OID, nu);
                            }
                        }
                    }
                    finally
                    {
                        if (!folderNoteItems.IsClosed)
                            folderNoteItems.Close();
                    }
                    try
                    {
                        while (t2f.Read())
                        {
                            var new2F = new Tuple<Guid, Guid>(new Guid(t2f["Items"].ToString()), new Guid(t2f["Folders"].ToString()));
                            if (!newNotes2folders.Exists(t => t.Item1 == new2F.Item1 && t.Item2 == new2F.Item2))
                                newNotes2folders.Add(new2F);
                        }
                    }
                    finally
                    {
                        if (!t2f.IsClosed)
                            t2f.Close();
                    }
                    try
                    {
                        while (t2c.Read())
                        {
                            var new2C = new Tuple<Guid, Guid>(new Guid(t2c["FolderItems"].ToString()), new Guid(t2c["Categories"].ToString()));
                            if (!newNotes2cats.Exists(t => t.Item1 == new2C.Item1 && t.Item2 == new2C.Item2))
                                newNotes2cats.Add(new2C);
                        }
                    }
                    finally
                    {
                        if (!t2c.IsClosed)
                            t2c.Close();
                    }
                }
                var comparer = new ListComparerById<FolderNoteItem>(this.notes.Values, notesAfterReload.Values);
                noteChanges.AddedObjects = comparer.NewItems;
                noteChanges.ChangedObjects = comparer.GetChangedItemsAsComparedObjects();
                noteChanges.RemovedObjects = comparer.DeletedItems;

                var comparer2 = new ListComparer<Tuple<Guid, Guid>>(this.notes2folders, newNotes2folders);
                note2FolderChanges.AddedObjects = comparer2.NewItems;
                note2FolderChanges.RemovedObjects = comparer2.DeletedItems;

                var comparer3 = new ListComparer<Tuple<Guid, Guid>>(this.notes2cats, newNotes2cats);
                note2CatChanges.AddedObjects = comparer3.NewItems;
                note2CatChanges.RemovedObjects = comparer3.DeletedItems;
            }
            finally
            {
                noteLoaderLock = false;
            }
        }

        /// <summary>
        /// Returns the live values, so appointments added by later loads show through.
        /// </summary>
        internal IEnumerable<FolderApptItem> GetAppointments()
        {
            return this.appts.Values;
        }

        /// <summary>
        /// Reads notes and their folder and category links for folders not yet cached and adds them
        /// straight to the cache; no change set is returned. If a note load or reload is running,
        /// the call returns before recording any folder, so the requested folders stay unloaded.
        /// </summary>
        internal void EnsureNoteRangeLoaded(IEnumerable<string> folderIds)
        {
            if (noteLoaderLock)
                return;
            try
            {
                noteLoaderLock = true;

                List<string> loadFolderItemsForFolders = new List<string>();
                foreach (string x in folderIds)
                {
                    if (!noteRangeFolders.Contains(x))
                    {
                        noteRangeFolders.Add(x);
                        loadFolderItemsForFolders.Add(x);
                    }
                }

                FbDataReader folderNoteItems = null;
                FbDataReader t2f = null;
                FbDataReader t2c = null;
                if (loadFolderItemsForFolders.Count > 0)
                {
                    folderNoteItems = this.database.LoadFolderNoteItems(loadFolderItemsForFolders);
                    t2f = this.database.LoadNoteItems2Folders(loadFolderItemsForFolders);
                    t2c = this.database.LoadNoteItems2Cats(loadFolderItemsForFolders);
                }

                if (folderNoteItems != null)
                {
                    try
                    {
                        while (folderNoteItems.Read())
                        {
                            // Unlike the appointment load, each row is built into an object before
                            // its OID is checked, and a duplicate is discarded.
                            var nu = ObjectFactory.CreateFolderNoteItem(folderNoteItems);
                            if (!this.notes.ContainsKey(nu.OID))
                            {
                                nu.IsStoreItem = true;
                                this.notes.Add(nu.OID, nu);
                            }
                        }
                    }
                    finally
                    {
                        if (!folderNoteItems.IsClosed)
                            folderNoteItems.Close();
                    }
                    try
                    {
                        while (t2f.Read())
                        {
                            var new2F = new Tuple<Guid, Guid>(new Guid(t2f["Items"].ToString()), new Guid(t2f["Folders"].ToString()));
                            if (!this.notes2folders.Exists(t => t.Item1 == new2F.Item1 && t.Item2 == new2F.Item2))
                                this.notes2folders.Add(new2F);
                        }
                    }
                    finally
                    {
                        if (!t2f.IsClosed)
                            t2f.Close();
                    }
                    try
                    {
                        while (t2c.Read())
                        {
                            var new2C = new Tuple<Guid, Guid>(new Guid(t2c["FolderItems"].ToString()), new Guid(t2c["Categories"].ToString()));
                            if (!this.notes2cats.Exists(t => t.Item1 == new2C.Item1 && t.Item2 == new2C.Item2))
                                this.notes2cats.Add(new2C);
                        }
                    }
                    finally
                    {
                        if (!t2c.IsClosed)
                            t2c.Close();
                    }
                }
            }
            finally
            {
                noteLoaderLock = false;
            }
        }

        internal IEnumerable<FolderNoteItem> GetNotes()
        {
            return this.notes.Values;
        }

        /// <summary>
        /// Takes the distinct folder ids linked to the appointment, skips folders not cached and
        /// casts the rest to ApptFolder. The result is a new list.
        /// </summary>
        internal IEnumerable<ApptFolder> GetApptFoldersForAppointment(FolderApptItem appt)
        {
            var folderIds = this.appts2folders.Where(tuple => tuple.Item1 == appt.OID).Select(tuple => tuple.Item2).Distinct();
            var apptFolders = new List<ApptFolder>();
            foreach (Guid fId in folderIds.ToList())
                if (this.folders.ContainsKey(fId))
                    apptFolders.Add((ApptFolder)this.folders[fId]);
            return apptFolders;
        }

        internal IEnumerable<ContactFolder> GetContactFoldersForContact(FolderContactItem contact)
        {
            var folderIds = this.contacts2folders.Where(tuple => tuple.Item1 == contact.OID).Select(tuple => tuple.Item2).Distinct();
            var contactFolders = new List<ContactFolder>();
            foreach (Guid fId in folderIds.ToList())
                if (this.folders.ContainsKey(fId))
                    contactFolders.Add((ContactFolder)this.folders[fId]);
            return contactFolders;
        }

        /// <summary>
        /// Returns the cached items linked to a category: appointments when IsAppointmentCategory
        /// is set, otherwise contacts; tasks and notes are not searched. SelectMany pairs every
        /// link with every cached item before filtering, so 200 links and 1,000 appointments make
        /// 200,000 pairs. The result is a copied list.
        /// </summary>
        internal IEnumerable<FolderItem> GetItemsForCategory(Category cat)
        {
            IEnumerable<FolderApptItem> apptIds;
            IEnumerable<FolderContactItem> contactIds;
            if (cat.IsAppointmentCategory)
            {
                var appts = this.appts2cats.SelectMany(i2c => this.appts, (i2c, appt) => new { i2c, appt }).Where(a => a.i2c.Item2 == cat.OID && a.appt.Key == a.i2c.Item1).Select(a => a.appt.Value).Distinct();
                apptIds = appts.ToList();
                return new List<FolderItem>(apptIds);
            }
            else
            {
                var contacts = this.contacts2cats.SelectMany(i2c => this.contacts, (i2c, contact) => new { i2c, contact }).Where(a => a.i2c.Item2 == cat.OID && a.contact.Key == a.i2c.Item1).Select(a => a.contact.Value).Distinct();
                contactIds = contacts.ToList();
                return new List<FolderItem>(contactIds);
            }
        }

        /// <summary>
        /// Picks the link list that matches the item's runtime type and returns the cached
        /// categories it names. Any other item type yields an empty list, and links to uncached
        /// categories are skipped.
        /// </summary>
        internal IEnumerable<Category> GetCategoriesForItem(FolderItem folderItem)
        {
            var cats = new List<Category>();
            IEnumerable<Guid> catIds = null;
            if (folderItem is FolderApptItem)
                catIds = this.appts2cats.Where(t => t.Item1 == folderItem.OID).Select(t => t.Item2);
            else if (folderItem is FolderContactItem)
                catIds = this.contacts2cats.Where(t => t.Item1 == folderItem.OID).Select(t => t.Item2);
            else if (folderItem is FolderTaskItem)
                catIds = this.tasks2cats.Where(t => t.Item1 == folderItem.OID).Select(t => t.Item2);
            else if (folderItem is FolderNoteItem)
                catIds = this.notes2cats.Where(t => t.Item1 == folderItem.OID).Select(t => t.Item2);
            if (catIds != null && catIds.Any())
                foreach (var catId in catIds)
                    if (this.categories.ContainsKey(catId))
                        cats.Add(this.categories[catId]);
            return cats;
        }

        /// <summary>
        /// Reads contacts, their folder and category links and their phone numbers for folders not
        /// yet cached, adding them straight to the cache. If a contact load is running, it returns
        /// before recording any folder.
        /// </summary>
        internal void EnsureContactRangeLoaded(IEnumerable<string> folderIds)
        {
            if (contactLoaderLock)
                return;
            try
            {
                contactLoaderLock = true;

                List<string> loadFolderItemsForFolders = new List<string>();
                foreach (string x in folderIds)
                {
                    if (!this.contactsRangeFolders.Contains(x))
                    {
                        this.contactsRangeFolders.Add(x);
                        loadFolderItemsForFolders.Add(x);
                    }
                }

                FbDataReader folderContactItems = null;
                FbDataReader c2f = null;
                FbDataReader c2c = null;
                FbDataReader p2c = null;
                if (loadFolderItemsForFolders.Count > 0)
                {
                    folderContactItems = this.database.LoadFolderContactItems(loadFolderItemsForFolders);
                    c2f = this.database.LoadContactItems2Folders(loadFolderItemsForFolders);
                    c2c = this.database.LoadContactItems2Cats(loadFolderItemsForFolders);
                    p2c = this.database.LoadPhoneNumbers2Contacts(loadFolderItemsForFolders);
                }
                // Each reader is checked on its own, since all four are null together when no
                // folder is new.
                if (folderContactItems != null)
                {
                    try
                    {
                        while (folderContactItems.Read())
                        {
                            var nu = ObjectFactory.CreateFolderContactItem(folderContactItems);
                            if (!this.contacts.ContainsKey(nu.OID))
                            {
                                nu.IsStoreItem = true;
                                this.contacts.Add(nu.OID, nu);
                            }
                        }
                    }
                    finally
                    {
                        if (!folderContactItems.IsClosed)
                            folderContactItems.Close();
                    }
                }
                if (c2f != null)
                {
                    try
                    {
                        while (c2f.Read())
                        {
                            var new2F = new Tuple<Guid, Guid>(new Guid(c2f["Items"].ToString()), new Guid(c2f["Folders"].ToString()));
                            if (!this.contacts2folders.Exists(t => t.Item1 == new2F.Item1 && t.Item2 == new2F.Item2))
                            {
                                this.contacts2folders.Add(new2F);
                                if (!this.foldersByContact.ContainsKey(new2F.Item1))
                                    this.foldersByContact.Add(new2F.Item1, new HashSet<Guid>());
                                if (!this.foldersByContact[new2F.Item1].Contains(new2F.Item2))
                                    this.foldersByContact[new2F.Item1].Add(new2F.Item2);
                            }
                        }
                    }
                    finally
                    {
                        if (!c2f.IsClosed)
                            c2f.Close();
                    }
                }
                if (c2c != null)
                {
                    try
                    {
                        while (c2c.Read())
                        {
                            var new2C = new Tuple<Guid, Guid>(new Guid(c2c["FolderItems"].ToString()), new Guid(c2c["Categories"].ToString()));
                            if (!this.contacts2cats.Exists(t => t.Item1 == new2C.Item1 && t.Item2 == new2C.Item2))
                                this.contacts2cats.Add(new2C);
                        }
                    }
                    finally
                    {
                        if (!c2c.IsClosed)
                            c2c.Close();
                    }
                }
                if (p2c != null)
                {
                    try
                    {
                        while (p2c.Read())
                        {
                            var pn = ObjectFactory.CreatePhoneNumber(p2c);
                            if (!this.phoneNumbers.ContainsKey(pn.OID))
                                this.phoneNumbers.Add(pn.OID, pn);
                        }
                    }
                    finally
                    {
                        if (!p2c.IsClosed)
                            p2c.Close();
                    }
                }
                // Contact custom values are read once, for all contacts, on the first call. Each
                // value is linked only to a contact cached at that moment, so a value whose
                // contact arrives in a later call keeps FolderItem unset.
                if (!this.customValuesForContactsLoaded)
                {
                    this.customValuesForContacts = this.database.LoadCustomValues(true);
                    foreach (var new2C in this.customValuesForContacts.Values)
                    {
                        if (this.contacts.ContainsKey(new2C.DesiredFolderItem))
                            new2C.FolderItem = this.contacts[new2C.DesiredFolderItem];
                        if (this.customFields.ContainsKey(new2C.DesiredCustomField))
                            new2C.CustomField = this.customFields[new2C.DesiredCustomField];
                        new2C.IsStoreItem = true;
                    }
                    this.customValuesForContactsLoaded = true;
                }
            }
            finally
            {
                contactLoaderLock = false;
            }
        }

        internal IEnumerable<FolderContactItem> GetContacts()
        {
            return this.contacts.Values;
        }

        /// <summary>
        /// Looks the contact up in the cache. With extendLoadedRangeIfNotFound set, it asks the
        /// database which contact folders hold the contact, loads those whole folders and looks
        /// again. It returns null when the contact is still missing, which includes the case where
        /// a contact load was already running and EnsureContactRangeLoaded returned at once.
        /// </summary>
        internal FolderContactItem GetContactById(Guid oid, bool extendLoadedRangeIfNotFound)
        {
            if (this.contacts.ContainsKey(oid))
                return this.contacts[oid];
            if (extendLoadedRangeIfNotFound)
            {
                var ids = new List<Guid>(1);
                ids.Add(oid);
                var contactFolderIds = this.database.LoadContactFolderIdsForContactIds(ids);
                EnsureContactRangeLoaded(contactFolderIds.Select(f => f.ToString()));
                if (this.contacts.ContainsKey(oid))
                    return this.contacts[oid];
                return null;
            }
            else
                return null;
        }

        /// <summary>
        /// Deferred query over contacts2Appointments, run when enumerated.
        /// </summary>
        internal IEnumerable<Guid> GetContactIdsForAppointment(FolderApptItem folderApptItem)
        {
            var contactIds = this.contacts2Appointments.Where(c=> c.Item1 == folderApptItem.OID)
                                                        .Select(c=>c.Item2);
            return contactIds;
        }

        /// <summary>
        /// Holds masterdataLoaderLock, the lock LoadMasterData holds while it assigns
        /// contacts2Appointments. With no linked contacts it returns an empty list and skips the
        /// database. Otherwise it loads every folder holding a linked contact. The returned
        /// sequence is a deferred query that runs after the lock is released, against whatever the
        /// contacts dictionary then holds.
        /// </summary>
        internal IEnumerable<FolderContactItem> GetContactsForAppointment(FolderApptItem folderApptItem)
        {
            lock (this.masterdataLoaderLock)
            {
                var contactIds = this.contacts2Appointments.Where(c => c.Item1 == folderApptItem.OID)
                                                       .Select(c => c.Item2);
                // avoid unecessary database call
                if (!contactIds.Any())
                    return new List<FolderContactItem>();
                var folderIds = this.database.LoadContactFolderIdsForContactIds(contactIds);
                /*load all needed folderitems*/
                EnsureContactRangeLoaded(folderIds.Select(cf => cf.ToString()));
                var contacts = this.contacts.Values.Where(c => contactIds.Contains(c.OID));
                return contacts;
            }
        }

        /// <summary>
        /// Reads tasks and their links for folders not yet cached, honouring
        /// loadFinishedAndCancelled, and reports the new tasks in taskChanges. Example: folder A is
        /// cached without finished tasks, and a call arrives for A and B with true. B is read
        /// including finished tasks, A is read again including them (only uncached tasks are
        /// added), and the flag becomes true. A later call with false still reads its new folders
        /// without finished tasks, while the flag stays true for reloads.
        /// </summary>
        internal void EnsureTaskRangeLoaded(IEnumerable<string> folderIds, bool loadFinishedAndCancelled, out ObjectStoreChanges taskChanges, out ObjectStoreChanges task2FolderChanges, out ObjectStoreChanges task2CatChanges)
        {
            // While another task load or reload runs, it returns empty change sets without loading
            // or recording folders.
            if (taskLoaderLock)
            {
                taskChanges = new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.Task);
                task2FolderChanges = new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.Task2Folder);
                task2CatChanges = new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.Task2Cat);
                return;
            }
            try
            {
                taskLoaderLock = true;
                taskChanges = new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.Task);
                task2FolderChanges = new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.Task2Folder);
                task2CatChanges = new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.Task2Cat);
                // Snapshot of the folders cached before this call, taken before new folders are
                // added, so the second read covers only those older folders.
                List<string> loadTaskItemsBegin = new List<string>(this.taskRangeFolders);
                List<string> loadFolderItemsForFolders = new List<string>();
                foreach (string x in folderIds)
                {
                    if (!taskRangeFolders.Contains(x))
                    {
                        taskRangeFolders.Add(x);
                        loadFolderItemsForFolders.Add(x);
                    }
                }

                // Load FolderTaskItems for new folders, respecing loadFinishedAndCancelled
                FbDataReader folderTaskItems = null;
                FbDataReader t2f = null;
                FbDataReader t2c = null;
                if (loadFolderItemsForFolders.Count > 0)
                {
                    folderTaskItems = this.database.LoadFolderTaskItems(loadFolderItemsForFolders, loadFinishedAndCancelled);
                    t2f = this.database.LoadTaskItems2Folders(loadFolderItemsForFolders, loadFinishedAndCancelled);
                    t2c = this.database.LoadTaskItems2Cats(loadFolderItemsForFolders, loadFinishedAndCancelled);
                }


                // If required, load FolderTaskItems for already loaded folders, load finished and cancelled
                FbDataReader folderTaskItems2 = null;
                FbDataReader t2f2 = null;
                FbDataReader t2c2 = null;
                if (loadTaskItemsBegin.Count > 0)
                {
                    // Older folders need a second read only the first time finished and cancelled
                    // tasks are asked for. Once the flag is true, they already include them.
                    if (loadFinishedAndCancelled && !this.taskRangeFinishedAndCancelled)
                    {
                        folderTaskItems2 = this.database.LoadFolderTaskItems(loadTaskItemsBegin, true);
                        t2f2 = this.database.LoadTaskItems2Folders(loadTaskItemsBegin, true);
                        t2c2 = this.database.LoadTaskItems2Cats(loadTaskItemsBegin, true);
                        taskRangeFinishedAndCancelled = true;
                    }
                }

                if (loadFinishedAndCancelled)
                    this.taskRangeFinishedAndCancelled = true;

                // Collects only tasks newly added to the cache. The link changes stay empty
                // because links go straight into tasks2folders and tasks2cats.
                var allTasks = new List<FolderTaskItem>();
                if (folderTaskItems != null)
                {
                    try
                    {
                        while (folderTaskItems.Read())
                        {
                            var nu = ObjectFactory.CreateFolderTaskItem(folderTaskItems);
                            if (!this.tasks.ContainsKey(nu.OID))
                            {
                                this.tasks.Add(nu.OID, nu);
                                allTasks.Add(nu);
                                nu.IsStoreItem = true;
                            }
                        }
                    }
                    finally
                    {
                        if (!folderTaskItems.IsClosed)
                            folderTaskItems.Close();
                    }
                    try
                    {
                        while (t2f.Read())
                        {
                            var new2F = new Tuple<Guid, Guid>(new Guid(t2f["Items"].ToString()), new Guid(t2f["Folders"].ToString()));
                            if (!this.tasks2folders.Exists(t => t.Item1 == new2F.Item1 && t.Item2 == new2F.Item2))
                                this.tasks2folders.Add(new2F);
                        }
                    }
                    finally
                    {
                        if (!t2f.IsClosed)
                            t2f.Close();
                    }
                    try
                    {
                        while (t2c.Read())
                        {
                            var new2C = new Tuple<Guid, Guid>(new Guid(t2c["FolderItems"].ToString()), new Guid(t2c["Categories"].ToString()));
                            if (!this.tasks2cats.Exists(t => t.Item1 == new2C.Item1 && t.Item2 == new2C.Item2))
                                this.tasks2cats.Add(new2C);
                        }
                    }
                    finally
                    {
                        if (!t2c.IsClosed)
                            t2c.Close();
                    }
                }
                if (folderTaskItems2 != null)
                {
                    try
                    {
                        while (folderTaskItems2.Read())
                        {
                            var nu = ObjectFactory.CreateFolderTaskItem(folderTaskItems2);
                            if (!this.tasks.ContainsKey(nu.OID))
                            {
                                this.tasks.Add(nu.OID, nu);
                                allTasks.Add(nu);
                                nu.IsStoreItem = true;
                            }
                        }
                    }
                    finally
                    {
                        if (!folderTaskItems2.IsClosed)
                            folderTaskItems2.Close();
                    }
                    try
                    {
                        while (t2f2.Read())
                        {
                            var new2F = new Tuple<Guid, Guid>(new Guid(t2f2["Items"].ToString()), new Guid(t2f2["Folders"].ToString()));
                            if (!this.tasks2folders.Exists(t => t.Item1 == new2F.Item1 && t.Item2 == new2F.Item2))
                                this.tasks2folders.Add(new2F);
                        }
                    }
                    finally
                    {
                        if (!t2f2.IsClosed)
                            t2f2.Close();
                    }
                    try
                    {
                        while (t2c2.Read())
                        {
                            var new2C = new Tuple<Guid, Guid>(new Guid(t2c2["FolderItems"].ToString()), new Guid(t2c2["Categories"].ToString()));
                            if (!this.tasks2cats.Exists(t => t.Item1 == new2C.Item1 && t.Item2 == new2C.Item2))
                                this.tasks2cats.Add(new2C);
                        }
                    }
                    finally
                    {
                        if (!t2c2.IsClosed)
                            t2c2.Close();
                    }
                }
                //intentionally don't remove any items. they have already been exported/opend by others and we want to keep them for them
                taskChanges.AddedObjects = allTasks;

                // Task custom values are read once on the first call. Each is linked to a task
                // cached at that time, so values of tasks loaded later keep FolderItem unset.
                if (!this.customValuesForTasksLoaded)
                {
                    this.customValuesForTasks = this.database.LoadCustomValues(false);
                    foreach (var new2C in this.customValuesForTasks.Values)
                    {
                        if (this.tasks.ContainsKey(new2C.DesiredFolderItem))
                            new2C.FolderItem = this.tasks[new2C.DesiredFolderItem];
                        if (this.customFields.ContainsKey(new2C.DesiredCustomField))
                            new2C.CustomField = this.customFields[new2C.DesiredCustomField];
                        new2C.IsStoreItem = true;
                    }
                    this.customValuesForTasksLoaded = true;
                }
            }
            finally
            {
                taskLoaderLock = false;
            }
        }

        internal IEnumerable<FolderTaskItem> GetTasks()
        {
            return this.tasks.Values;
        }

        /// <summary>
        /// Returns null for an appointment that is not cached.
        /// </summary>
        internal FolderApptItem GetAppointmnetById(Guid guid)
        {
            if (this.appts.ContainsKey(guid))
                return this.appts[guid];
            else
                return null;
        }

        internal FolderTaskItem GetTaskById(Guid guid)
        {
            if (this.tasks.ContainsKey(guid))
                return this.tasks[guid];
            else
                return null;
        }

        /// <summary>
        /// Adds the appointment-contact link and writes it to the database. It returns null without
        /// a database call when the link already exists, so callers must allow a null Task.
        /// DesiredContactIds is refreshed from ContactIDsCSV after the list changes, once the new
        /// link is in place.
        /// </summary>
        internal Task AddContactToAppointment(FolderApptItem appt, FolderContactItem contact)
        {
            if (this.contacts2Appointments.Exists(c2f => c2f.Item1 == appt.OID && c2f.Item2 == contact.OID))
                return null;
            this.contacts2Appointments.Add(new Tuple<Guid, Guid>(appt.OID, contact.OID));
            appt.DesiredContactIds = appt.ContactIDsCSV;
            return this.database.AddContactToAppointment(appt, contact);;
        }

        /// <summary>
        /// Removes the first matching link and deletes it in the database. It returns null when
        /// there is no such link.
        /// </summary>
        internal Task RemoveContactFromAppointment(FolderApptItem appt, FolderContactItem contact)
        {
            var tuple = this.contacts2Appointments.FirstOrDefault(c2f => c2f.Item1 == appt.OID && c2f.Item2 == contact.OID);
            if (tuple == null)
                return null;
            this.contacts2Appointments.Remove(tuple);
            appt.DesiredContactIds = appt.ContactIDsCSV;
            return this.database.DeleteContactFromAppointment(appt, contact);
        }

        /// <summary>
        /// Adds the appointment-folder link in the cache, refreshes DesiredFolderIds as a
        /// ";"-separated list, then adds the item to the folder in the database. It returns null
        /// for an existing link.
        /// </summary>
        internal Task AddAppointmentToFolder(FolderApptItem appt, ApptFolder folder)
        {
            if (this.appts2folders.Exists(a2f => a2f.Item1 == appt.OID && a2f.Item2 == folder.OID))
                return null;
            this.appts2folders.Add(new Tuple<Guid, Guid>(appt.OID, folder.OID));
            appt.DesiredFolderIds = appt.GetFoldersCSV(";");
            return this.database.AddItemToFolder(appt, folder);
        }

        /// <summary>
        /// Removes the link from the cache, refreshes DesiredFolderIds and deletes the link in the
        /// database; returns null when there is no link.
        /// </summary>
        internal Task RemoveAppointmentFromFolder(FolderApptItem appt, ApptFolder folder)
        {
            var tuple = this.appts2folders.FirstOrDefault(c2f => c2f.Item1 == appt.OID && c2f.Item2 == folder.OID);
            if (tuple == null)
                return null;
            this.appts2folders.Remove(tuple);
            appt.DesiredFolderIds = appt.GetFoldersCSV(";");
            return this.database.DeleteItemFromFolder(appt, folder);
        }

        /// <summary>
        /// Adds the link to contacts2folders and to the foldersByContact index, creating the index
        /// entry if needed, and refreshes DesiredFolderIds before the database call.
        /// </summary>
        internal Task AddContactToFolder(FolderContactItem contact, ContactFolder folder)
        {
            if (this.contacts2folders.Exists(c2f => c2f.Item1 == contact.OID && c2f.Item2 == folder.OID))
                return null;
            this.contacts2folders.Add(new Tuple<Guid, Guid>(contact.OID, folder.OID));
            if (!this.foldersByContact.ContainsKey(contact.OID))
                this.foldersByContact.Add(contact.OID, new HashSet<Guid>());
            if (!this.foldersByContact[contact.OID].Contains(folder.OID))
                this.foldersByContact[contact.OID].Add(folder.OID);
            contact.DesiredFolderIds = contact.GetDesiredFolderIds();
            return this.database.AddItemToFolder(contact, folder);
        }

        /// <summary>
        /// Removes the link from both the list and the index before the database call; returns null
        /// when there is no link.
        /// </summary>
        internal Task RemoveContactFromFolder(FolderContactItem contact, ContactFolder folder)
        {
            var tuple = this.contacts2folders.FirstOrDefault(c2f => c2f.Item1 == contact.OID && c2f.Item2 == folder.OID);
            if (tuple == null)
                return null;
            this.contacts2folders.Remove(tuple);
            if (this.foldersByContact.ContainsKey(contact.OID))
                if (this.foldersByContact[contact.OID].Contains(folder.OID))
                    this.foldersByContact[contact.OID].Remove(folder.OID);
            contact.DesiredFolderIds = contact.GetDesiredFolderIds();
            return this.database.DeleteItemFromFolder(contact, folder);
        }

        /// <summary>
        /// Chooses the category link list by the item's runtime type, adds the link when absent,
        /// refreshes DesiredCatIds and writes it to the database. The item must be one of the four
        /// item types, because the list otherwise stays null when Exists is called.
        /// </summary>
        internal Task AddCategoryToItem(FolderItem folderItem, Category cat)
        {
            List<Tuple<Guid, Guid>> i2cList = null;
            if (folderItem is FolderApptItem)
                i2cList = this.appts2cats;
            else if (folderItem is FolderContactItem)
                i2cList = this.contacts2cats;
            else if (folderItem is FolderTaskItem)
                i2cList = this.tasks2cats;
            else if (folderItem is FolderNoteItem)
                i2cList = this.notes2cats;
            if (i2cList.Exists(i2f => i2f.Item1 == folderItem.OID && i2f.Item2 == cat.OID))
                return null;
            i2cList.Add(new Tuple<Guid, Guid>(folderItem.OID, cat.OID));
            folderItem.DesiredCatIds = folderItem.CategoryIDsCSV;
            return this.database.AddCategoryToItem(folderItem, cat);
        }

        /// <summary>
        /// Removes the first matching category link from the list for the item's type, refreshes
        /// DesiredCatIds and deletes the link in the database; returns null when there is no link.
        /// </summary>
        internal Task RemoveCategoryFromItem(FolderItem folderItem, Category cat)
        {
            List<Tuple<Guid, Guid>> i2cList = null;
            if (folderItem is FolderApptItem)
                i2cList = this.appts2cats;
            else if (folderItem is FolderContactItem)
                i2cList = this.contacts2cats;
            else if (folderItem is FolderTaskItem)
                i2cList = this.tasks2cats;
            else if (folderItem is FolderNoteItem)
                i2cList = this.notes2cats;
            var tuple = i2cList.FirstOrDefault(c2f => c2f.Item1 == folderItem.OID && c2f.Item2 == cat.OID);
            if (tuple == null)
                return null;
            i2cList.Remove(tuple);
            folderItem.DesiredCatIds = folderItem.CategoryIDsCSV;
            return this.database.DeleteCategoryFromItem(folderItem, cat);
        }

        /// <summary>
        /// Removes a contained reminder from the list, unflags it and deletes it in the database;
        /// returns null for a reminder not in the list.
        /// </summary>
        internal Task DeleteApptReminder(UserApptReminder reminder)
        {
            if (!this.apptReminder.Contains(reminder))
                return null;
            this.apptReminder.Remove(reminder);
            reminder.IsStoreItem = false;
            return this.database.DeleteReminder(reminder);
        }

        /// <summary>
        /// Adds a reminder that the list does not already contain, flags it and inserts it; returns
        /// null otherwise.
        /// </summary>
        internal Task AddApptReminder(UserApptReminder reminder)
        {
            if (this.apptReminder.Contains(reminder))
                return null;
            this.apptReminder.Add(reminder);
            reminder.IsStoreItem = true;
            return this.database.InsertReminder(reminder);
        }

        /// <summary>
        /// Adds a user right whose OID is new, flags it and writes it with InsertOrUpdateUserRight;
        /// returns null for a known OID.
        /// </summary>
        internal Task AddUserRight(UserRight ur)
        {
            if (this.userRights.ContainsKey(ur.OID))
                return null;
            this.userRights.Add(ur.OID, ur);
            ur.IsStoreItem = true;
            return this.database.InsertOrUpdateUserRight(ur);
        }

        /// <summary>
        /// Group-right counterpart of AddUserRight.
        /// </summary>
        internal Task AddGroupRight(GroupRight gr)
        {
            if (this.groupRights.ContainsKey(gr.OID))
                return null;
            this.groupRights.Add(gr.OID, gr);
            gr.IsStoreItem = true;
            return this.database.InsertOrUpdateGroupRight(gr);
        }

        /// <summary>
        /// Writes an already cached object back to the database and reports its kind through
        /// changeType. The runtime type is tested in the order below and the first match wins.
        /// changeType is set before the membership check, so the out parameter is assigned even on
        /// paths that go on to throw. An object not found in its collection throws, as do null and
        /// any unsupported type.
        /// </summary>
        internal Task SaveObject(object obj, out ObjectStoreChanges.ObjectStoreTypes changeType)
        {
            if (obj == null)
                throw new Exception("Cannot save null object");
            else if (obj is UserApptReminder)
            {
                changeType = ObjectStoreChanges.ObjectStoreTypes.ApptReminder;
                if (!this.apptReminder.Contains(obj))
                    ThrowNotInStoreException(obj);
                return this.database.UpdateReminder(obj as UserApptReminder);
            }
            else if (obj is UserTaskReminder)
            {
                changeType = ObjectStoreChanges.ObjectStoreTypes.TaskReminder;
                if (!this.taskReminder.Contains(obj))
                    ThrowNotInStoreException(obj);
                return this.database.UpdateReminder(obj as UserTaskReminder);
            }
            else if (obj is FolderApptItem)
            {
                FolderApptItem appt = (FolderApptItem)obj;
                changeType = ObjectStoreChanges.ObjectStoreTypes.Appt;
                if (!this.appts.ContainsKey(appt.OID))
                    ThrowNotInStoreException(obj);
                return this.database.InsertOrUpdateAppointment(appt);
            }
            else if (obj is FolderTaskItem)
            {
                FolderTaskItem task = (FolderTaskItem)obj;
                changeType = ObjectStoreChanges.ObjectStoreTypes.Task;
                if (!this.tasks.ContainsKey(task.OID))
                    ThrowNotInStoreException(obj);
                return this.database.InsertOrUpdateTask(task);
            }
            else if (obj is FolderNoteItem)
            {
                FolderNoteItem note = (FolderNoteItem)obj;
                changeType = ObjectStoreChanges.ObjectStoreTypes.Note;
                if (!this.notes.ContainsKey(note.OID))
                    ThrowNotInStoreException(obj);
                return this.database.InsertOrUpdateNote(note);
            }
            else if (obj is FolderContactItem)
            {
                FolderContactItem contact = (FolderContactItem)obj;
                changeType = ObjectStoreChanges.ObjectStoreTypes.Contact;
                if (!this.contacts.ContainsKey(contact.OID))
                    ThrowNotInStoreException(obj);
                return this.database.InsertOrUpdateContact(contact);
            }
            else if (obj is PhoneNumber)
            {
                changeType = ObjectStoreChanges.ObjectStoreTypes.PhoneNumber;
                // Phone numbers are found by value with ContainsValue, a linear scan, instead of
                // by OID as the other types are.
                if (!this.phoneNumbers.ContainsValue((PhoneNumber)obj))
                    ThrowNotInStoreException(obj);
                return this.database.InsertOrUpdatePhoneNumber((PhoneNumber)obj);
            }
            else if (obj is Folder)
            {
                changeType = ObjectStoreChanges.ObjectStoreTypes.Folder;
                if (!this.folders.ContainsKey(((Folder)obj).OID))
                    ThrowNotInStoreException(obj);
                return this.database.InsertOrUpdateFolder((Folder)obj);
            }
            else if (obj is User)
            {
                changeType = ObjectStoreChanges.ObjectStoreTypes.User;
                if (!this.users.ContainsKey(((User)obj).OID))
                    ThrowNotInStoreException(obj);
                return this.database.InsertOrUpdateUser((User)obj);
            }
            else if (obj is Group)
            {
                changeType = ObjectStoreChanges.ObjectStoreTypes.Group;
                if (!this.groups.ContainsKey(((Group)obj).OID))
                    ThrowNotInStoreException(obj);
                return this.database.InsertOrUpdateGroup((Group)obj);
            }
            else if (obj is UserRight)
            {
                changeType = ObjectStoreChanges.ObjectStoreTypes.UserRight;
                if (!this.userRights.ContainsKey(((UserRight)obj).OID))
                    ThrowNotInStoreException(obj);
                return this.database.InsertOrUpdateUserRight((UserRight)obj);
            }
            else if (obj is GroupRight)
            {
                changeType = ObjectStoreChanges.ObjectStoreTypes.GroupRight;
                if (!this.groupRights.ContainsKey(((GroupRight)obj).OID))
                    ThrowNotInStoreException(obj);
                return this.database.InsertOrUpdateGroupRight((GroupRight)obj);
            }
            else if (obj is CustomField)
            {
                changeType = ObjectStoreChanges.ObjectStoreTypes.CustomField;
                if (!this.customFields.ContainsKey(((CustomField)obj).OID))
                    ThrowNotInStoreException(obj);
                return this.database.InsertOrUpdateCustomField((CustomField)obj);
            }
            else if (obj is CustomValue)
            {
                changeType = ObjectStoreChanges.ObjectStoreTypes.CustomValue;
                // A custom value counts as cached when either the contact or the task dictionary
                // holds its OID.
                if (!this.customValuesForContacts.ContainsKey(((CustomValue)obj).OID) &&!this.customValuesForTasks.ContainsKey(((CustomValue)obj).OID))
                    ThrowNotInStoreException(obj);
                return this.database.InsertOrUpdateCustomValue((CustomValue)obj);
            }
            else if (obj is Category)
            {
                changeType = ObjectStoreChanges.ObjectStoreTypes.Category;
                if (!this.categories.ContainsKey(((Category)obj).OID) && !this.categories.ContainsKey(((Category)obj).OID))
                    ThrowNotInStoreException(obj);
                return this.database.InsertOrUpdateCategory((Category)obj);
            }
            else
                throw new Exception("Saving not supported for type " + obj.GetType());
        }

        /// <summary>
        /// Always throws. The check above each save therefore stops before the database call.
        /// </summary>
        private void ThrowNotInStoreException(object obj)
        {
            throw new Exception("Trying to save (update) object that is not part of the object store: " + obj.GetType().ToString());
        }

        /// <summary>
        /// Caches a new task, links it to each folder in DesiredFolderIds and each category in
        /// DesiredCatIds, and creates one reminder per distinct folder owner when the task carries
        /// a reminder. It then inserts the task. Example: "A;B;" with both folders owned by the
        /// same user gives two folder links and one reminder. It returns null for a known OID.
        /// </summary>
        internal Task AddTask(FolderTaskItem task)
        {
            if (this.tasks.ContainsKey(task.OID))
                return null;
            this.tasks.Add(task.OID, task);
            // The reminder text is read before the task is flagged as a store item, and it is
            // copied into each owner's reminder below.
            string reminder = task.CurrentUserReminder;
            task.IsStoreItem = true;
            var fldIds = task.DesiredFolderIds.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
            var users = new List<User>();
            foreach (string fIdCsv in fldIds)
            {
                // Each folder id must be cached, since the indexer throws KeyNotFoundException for
                // an unknown Guid.
                var f = this.folders[new Guid(fIdCsv)];
                if (f.Owner != null && !users.Contains(f.Owner))
                    users.Add(f.Owner);
                this.tasks2folders.Add(new Tuple<Guid, Guid>(task.OID, f.OID));
            }
            if (!string.IsNullOrEmpty(task.DesiredCatIds))
            {
                var catIdList = task.DesiredCatIds.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var catId in catIdList)
                    this.tasks2cats.Add(new Tuple<Guid, Guid>(task.OID, new Guid(catId)));
            }
            if (!string.IsNullOrEmpty(reminder))
                foreach (var u in users)
                {
                    var rem = ObjectFactory.CreateUserTaskReminder(u.OID, task.OID);
                    rem.Reminder = reminder;
                    this.taskReminder.Add(rem);
                    rem.IsStoreItem = true;
                }
            var tasks = new List<FolderTaskItem>();
            tasks.Add(task);
            return this.database.InsertTasks(tasks);
        }

        /// <summary>
        /// Caches each task whose OID is new and links it to the folders and categories named in
        /// its Desired strings, without looking the folders up. The new tasks are reported through
        /// changes before the database insert. Every element of newItems must be a FolderTaskItem,
        /// because the foreach casts each one.
        /// </summary>
        internal Task AddTasksBulk(List<FolderItem> newItems, out ObjectStoreChanges changes)
        {
            changes = new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.Task);
            List<FolderTaskItem> allTasks = new List<FolderTaskItem>();
            foreach (FolderTaskItem task in newItems)
            {
                if (!this.tasks.ContainsKey(task.OID))
                {
                    var fldIds = task.DesiredFolderIds.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);

                    this.tasks.Add(task.OID, task);
                    task.IsStoreItem = true;
                    foreach (string fIdCsv in fldIds)
                    {
                        this.tasks2folders.Add(new Tuple<Guid, Guid>(task.OID, new Guid(fIdCsv)));
                    }
                    if (!string.IsNullOrEmpty(task.DesiredCatIds))
                    {
                        var catIdList = task.DesiredCatIds.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (var catId in catIdList)
                            this.tasks2cats.Add(new Tuple<Guid, Guid>(task.OID, new Guid(catId)));
                    }
                    allTasks.Add(task);
                }
            }
            changes.AddedObjects = allTasks;
            return this.database.InsertTasks(newItems.OfType<FolderTaskItem>());
        }

        /// <summary>
        /// Note counterpart of AddTasksBulk: links come from DesiredFolderIds and DesiredCatIds,
        /// and each element must be a FolderNoteItem.
        /// </summary>
        internal Task AddNotesBulk(List<FolderItem> newItems, out ObjectStoreChanges changes)
        {
            changes = new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.Note);
            List<FolderNoteItem> allNotes = new List<FolderNoteItem>();
            foreach (FolderNoteItem note in newItems)
            {
                if (!this.notes.ContainsKey(note.OID))
                {
                    var fldIds = note.DesiredFolderIds.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);

                    this.notes.Add(note.OID, note);
                    note.IsStoreItem = true;
                    foreach (string fIdCsv in fldIds)
                    {
                        this.notes2folders.Add(new Tuple<Guid, Guid>(note.OID, new Guid(fIdCsv)));
                    }
                    if (!string.IsNullOrEmpty(note.DesiredCatIds))
                    {
                        var catIdList = note.DesiredCatIds.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (var catId in catIdList)
                            this.notes2cats.Add(new Tuple<Guid, Guid>(note.OID, new Guid(catId)));
                    }
                    allNotes.Add(note);
                }
            }
            changes.AddedObjects = allNotes;
            return this.database.InsertNotes(newItems.OfType<FolderNoteItem>());
        }

        /// <summary>
        /// Adds a custom field with a new OID, flags it and writes it; returns null for a known
        /// OID.
        /// </summary>
        internal Task AddCustomField(CustomField cf)
        {
            if (this.customFields.ContainsKey(cf.OID))
                return null;
            this.customFields.Add(cf.OID, cf);
            cf.IsStoreItem = true;
            return this.database.InsertOrUpdateCustomField(cf);
        }

        /// <summary>
        /// Unflags and removes a cached custom field, then deletes it; returns null when it is not
        /// cached.
        /// </summary>
        internal Task DeleteCustomField(CustomField cf)
        {
            if (!this.customFields.ContainsKey(cf.OID))
                return null;
            cf.IsStoreItem = false;
            this.customFields.Remove(cf.OID);
            return this.database.DeleteSyncronizableItem(cf);
        }

        /// <summary>
        /// Picks the contact dictionary when the value's FolderItem is a contact and the task
        /// dictionary otherwise. It adds the value when its OID is new in that dictionary and
        /// writes it.
        /// </summary>
        internal Task AddCustomValue(CustomValue value)
        {
            var dict = this.customValuesForContacts;
            if (!(value.FolderItem is FolderContactItem))
                dict = this.customValuesForTasks;
            if (dict.ContainsKey(value.OID))
                return null;
            dict.Add(value.OID, value);
            value.IsStoreItem = true;
            return this.database.InsertOrUpdateCustomValue(value);
        }

        /// <summary>
        /// Caches a new appointment and links its folders and categories like AddTask. It creates a
        /// reminder for each distinct folder owner whether or not the appointment's reminder text
        /// is empty. Folder ids must be cached, since they are looked up with the indexer.
        /// </summary>
        internal Task AddAppointment(FolderApptItem appt)
        {
            if (this.appts.ContainsKey(appt.OID))
                return null;
            this.appts.Add(appt.OID, appt);
            string reminder = appt.CurrentUserReminder;
            appt.IsStoreItem = true;
            var fldIds = appt.DesiredFolderIds.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
            var users = new List<User>();
            foreach (string fIdCsv in fldIds)
            {
                var f = this.folders[new Guid(fIdCsv)];
                if (f.Owner != null && !users.Contains(f.Owner))
                    users.Add(f.Owner);
                this.appts2folders.Add(new Tuple<Guid, Guid>(appt.OID, f.OID));
            }
            if (!string.IsNullOrEmpty(appt.DesiredCatIds))
            {
                var catIdList = appt.DesiredCatIds.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var catId in catIdList)
                    this.appts2cats.Add(new Tuple<Guid, Guid>(appt.OID, new Guid(catId)));
            }
            foreach (var u in users)
            {
                var rem = ObjectFactory.CreateUserApptReminder(u.OID, appt.OID);
                rem.Reminder = reminder;
                this.apptReminder.Add(rem);
                rem.IsStoreItem = true;
            }
            var appts = new List<FolderApptItem>();
            appts.Add(appt);
            return this.database.InsertAppointments(appts);
        }

        /// <summary>
        /// Appointment counterpart of AddTasksBulk. newItems is enumerated twice, once for the
        /// cache and once for the insert, and each element must be a FolderApptItem.
        /// </summary>
        internal Task AddAppointmentsBulk(IEnumerable<FolderItem> newItems, out ObjectStoreChanges changes)
        {
            changes = new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.Appt);
            List<FolderApptItem> allAppts = new List<FolderApptItem>();
            foreach (FolderApptItem appt in newItems)
            {
                if (!this.appts.ContainsKey(appt.OID))
                {
                    var fldIds = appt.DesiredFolderIds.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                    this.appts.Add(appt.OID, appt);
                    appt.IsStoreItem = true;
                    foreach (string fIdCsv in fldIds)
                    {
                        this.appts2folders.Add(new Tuple<Guid, Guid>(appt.OID, new Guid(fIdCsv)));
                    }
                    if (!string.IsNullOrEmpty(appt.DesiredCatIds))
                    {
                        var catIdList = appt.DesiredCatIds.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (var catId in catIdList)
                            this.appts2cats.Add(new Tuple<Guid, Guid>(appt.OID, new Guid(catId)));
                    }
                    allAppts.Add(appt);
                }
            }
            changes.AddedObjects = allAppts;
            return this.database.InsertAppointments(newItems.OfType<FolderApptItem>());
        }

        /// <summary>
        /// Contact counterpart of AddTasksBulk that also fills foldersByContact. Dictionary.Add
        /// creates the index entry, so a contact that already has an entry throws ArgumentException
        /// there.
        /// </summary>
        internal Task AddContactsBulk(List<FolderItem> newItems, out ObjectStoreChanges changes)
        {
            changes = new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.Contact);
            List<FolderContactItem> allContacts = new List<FolderContactItem>();
            foreach (FolderContactItem contact in newItems)
            {
                if (!this.contacts.ContainsKey(contact.OID))
                {
                    var fldIds = contact.DesiredFolderIds.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                    this.contacts.Add(contact.OID, contact);
                    contact.IsStoreItem = true;
                    this.foldersByContact.Add(contact.OID, new HashSet<Guid>());
                    foreach (string fIdCsv in fldIds)
                    {
                        var fId = new Guid(fIdCsv);
                        this.contacts2folders.Add(new Tuple<Guid, Guid>(contact.OID, fId));
                        this.foldersByContact[contact.OID].Add(fId);
                    }
                    if (!string.IsNullOrEmpty(contact.DesiredCatIds))
                    {
                        var catIdList = contact.DesiredCatIds.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (var catId in catIdList)
                            this.contacts2cats.Add(new Tuple<Guid, Guid>(contact.OID, new Guid(catId)));
                    }
                    allContacts.Add(contact);
                }
            }
            changes.AddedObjects = allContacts;
            return this.database.InsertContacts(newItems.OfType<FolderContactItem>());
        }

        /// <summary>
        /// Caches a contact with a new OID and writes it. No folder or category links are made
        /// here.
        /// </summary>
        internal Task AddContact(FolderContactItem contact)
        {
            if (this.contacts.ContainsKey(contact.OID))
                return null;
            this.contacts.Add(contact.OID, contact);
            contact.IsStoreItem = true;
            return this.database.InsertOrUpdateContact(contact);
        }

        /// <summary>
        /// Adds a phone number with a new OID, flags it and writes it; returns null for a known
        /// OID.
        /// </summary>
        internal Task AddPhoneNumber(PhoneNumber n)
        {
            if (this.phoneNumbers.ContainsKey(n.OID))
                return null;
            this.phoneNumbers.Add(n.OID, n);
            n.IsStoreItem = true;
            return this.database.InsertOrUpdatePhoneNumber(n);
        }


        /// <summary>
        /// Removes and unflags a cached phone number, then deletes it; returns null when it is not
        /// cached.
        /// </summary>
        internal Task DeletePhoneNumber(PhoneNumber n)
        {
            if (!this.phoneNumbers.ContainsKey(n.OID))
                return null;
            this.phoneNumbers.Remove(n.OID);
            n.IsStoreItem = false;
            return this.database.DeleteSyncronizableItem(n);
        }

        /// <summary>
        /// Removes the note-folder link, refreshes DesiredFolderIds from GetDesiredFolderIds and
        /// deletes the link; returns null when there is no link.
        /// </summary>
        internal Task RemoveNoteFromFolder(FolderNoteItem note, NoteFolder folder)
        {
            var tuple = this.notes2folders.FirstOrDefault(c2f => c2f.Item1 == note.OID && c2f.Item2 == folder.OID);
            if (tuple == null)
                return null;
            this.notes2folders.Remove(tuple);
            note.DesiredFolderIds = note.GetDesiredFolderIds();
            return this.database.DeleteItemFromFolder(note, folder);
        }

        /// <summary>
        /// Adds the note-folder link when absent, refreshes DesiredFolderIds and writes the link.
        /// </summary>
        internal Task AddNoteToFolder(FolderNoteItem note, NoteFolder folder)
        {
            if (this.notes2folders.Exists(c2f => c2f.Item1 == note.OID && c2f.Item2 == folder.OID))
                return null;
            this.notes2folders.Add(new Tuple<Guid, Guid>(note.OID, folder.OID));
            note.DesiredFolderIds = note.GetDesiredFolderIds();
            return this.database.AddItemToFolder(note, folder);
        }

        /// <summary>
        /// Distinct cached folders of the note, cast to NoteFolder, in a new list.
        /// </summary>
        internal IEnumerable<NoteFolder> GetNoteFoldersForNote(FolderNoteItem note)
        {
            var folderIds = this.notes2folders.Where(tuple => tuple.Item1 == note.OID).Select(tuple => tuple.Item2).Distinct();
            var noteFolders = new List<NoteFolder>();
            foreach (Guid fId in folderIds.ToList())
                if (this.folders.ContainsKey(fId))
                    noteFolders.Add((NoteFolder)this.folders[fId]);
            return noteFolders;
        }

        /// <summary>
        /// Distinct cached folders of the task, cast to TaskFolder, in a new list.
        /// </summary>
        internal IEnumerable<TaskFolder> GetTaskFoldersForTask(FolderTaskItem task)
        {
            var folderIds = this.tasks2folders.Where(tuple => tuple.Item1 == task.OID).Select(tuple => tuple.Item2).Distinct();
            var tasksFolders = new List<TaskFolder>();
            foreach (Guid fId in folderIds.ToList())
                if (this.folders.ContainsKey(fId))
                    tasksFolders.Add((TaskFolder)this.folders[fId]);
            return tasksFolders;
        }

        /// <summary>
        /// Adds the task-folder link when absent, refreshes DesiredFolderIds and writes it; returns
        /// null for an existing link.
        /// </summary>
        internal Task AddTaskToFolder(FolderTaskItem task, TaskFolder folder)
        {
            if (this.tasks2folders.Exists(c2f => c2f.Item1 == task.OID && c2f.Item2 == folder.OID))
                return null;
            this.tasks2folders.Add(new Tuple<Guid, Guid>(task.OID, folder.OID));
            task.DesiredFolderIds = task.GetDesiredFolderIds();
            return this.database.AddItemToFolder(task, folder);
        }

        /// <summary>
        /// Removes the task-folder link, refreshes DesiredFolderIds and deletes it; returns null
        /// when there is no link.
        /// </summary>
        internal Task RemoveTaskFromFolder(FolderTaskItem task, TaskFolder folder)
        {
            var tuple = this.tasks2folders.FirstOrDefault(c2f => c2f.Item1 == task.OID && c2f.Item2 == folder.OID);
            if (tuple == null)
                return null;
            this.tasks2folders.Remove(tuple);
            task.DesiredFolderIds = task.GetDesiredFolderIds();
            return this.database.DeleteItemFromFolder(task, folder);
        }

        /// <summary>
        /// Deferred query over the live task reminder list.
        /// </summary>
        internal IEnumerable<UserTaskReminder> GetTaskReminders(FolderTaskItem task)
        {
            return this.taskReminder.Where(t => t.TaskId == task.OID);
        }

        /// <summary>
        /// Removes and unflags a contained task reminder, then deletes it; returns null otherwise.
        /// </summary>
        internal Task DeleteTaskReminder(UserTaskReminder reminder)
        {
            if (!this.taskReminder.Contains(reminder))
                return null;
            this.taskReminder.Remove(reminder);
            reminder.IsStoreItem = false;
            return this.database.DeleteReminder(reminder);
        }

        /// <summary>
        /// Adds a task reminder the list does not contain, flags it and inserts it.
        /// </summary>
        internal Task AddTaskReminder(UserTaskReminder reminder)
        {
            if (this.taskReminder.Contains(reminder))
                return null;
            this.taskReminder.Add(reminder);
            reminder.IsStoreItem = true;
            return this.database.InsertReminder(reminder);
        }

        /// <summary>
        /// Adds a folder with a new OID, flags it and writes it; returns null for a known OID.
        /// </summary>
        internal Task AddFolder(Folder folder)
        {
            if (this.folders.ContainsKey(folder.OID))
                return null;
            this.folders.Add(folder.OID, folder);
            folder.IsStoreItem = true;
            return this.database.InsertOrUpdateFolder(folder);
        }

        /// <summary>
        /// Removes the folder from the dictionary if present, then unflags it and issues the
        /// database delete whether or not it was cached.
        /// </summary>
        internal Task DeleteFolder(Folder folder)
        {
            if (this.folders.ContainsKey(folder.OID))
                this.folders.Remove(folder.OID);
            folder.IsStoreItem = false;
            return this.database.DeleteSyncronizableItem(folder);
        }

        /// <summary>
        /// Same pattern for users: remove if present, unflag, delete in the database.
        /// </summary>
        internal Task DeleteUser(User user)
        {
            if (this.users.ContainsKey(user.OID))
                this.users.Remove(user.OID);
            user.IsStoreItem = false;
            return this.database.DeleteSyncronizableItem(user);
        }

        /// <summary>
        /// Adds a category with a new OID, flags it and writes it. Parent is not resolved here.
        /// </summary>
        internal Task AddCategorie(Category cat)
        {
            if (this.categories.ContainsKey(cat.OID))
                return null;
            this.categories.Add(cat.OID, cat);
            cat.IsStoreItem = true;
            return this.database.InsertOrUpdateCategory(cat);
        }

        internal IEnumerable<UserRight> GetUserRights()
        {
            return this.userRights.Values;
        }

        public IEnumerable<GroupRight> GetGroupRights()
        {
            return this.groupRights.Values;
        }

        /// <summary>
        /// Caches the user and writes it. Dictionary.Add throws ArgumentException when the OID is
        /// already cached, so the caller must pass a new user.
        /// </summary>
        internal Task AddUser(User user)
        {
            this.users.Add(user.OID, user);
            return this.database.InsertOrUpdateUser(user);
        }

        /// <summary>
        /// Returns null for a note that is not cached.
        /// </summary>
        internal FolderNoteItem GetNoteById(Guid oid)
        {
            if (this.notes.ContainsKey(oid))
                return this.notes[oid];
            else
                return null;
        }

        /// <summary>
        /// Caches a note with a new OID and writes it. No links are made here.
        /// </summary>
        internal Task AddNote(FolderNoteItem note)
        {
            if (this.notes.ContainsKey(note.OID))
                return null;
            this.notes.Add(note.OID, note);
            note.IsStoreItem = true;
            return this.database.InsertOrUpdateNote(note);
        }

        /// <summary>
        /// Searches appointments, tasks, contacts and notes in that order and returns the first
        /// hit, or null.
        /// </summary>
        internal FolderItem GetFolderItemById(Guid guid)
        {
            if (this.appts.ContainsKey(guid))
                return this.appts[guid];
            else if (this.tasks.ContainsKey(guid))
                return this.tasks[guid];
            else if (this.contacts.ContainsKey(guid))
                return this.contacts[guid];
            else if (this.notes.ContainsKey(guid))
                return this.notes[guid];
            else
                return null;
        }

        /// <summary>
        /// Removes the category and every link to it from all four item link lists before deleting
        /// it in the database. Each Where result is copied into a new list first, because removing
        /// from a List while enumerating it throws InvalidOperationException.
        /// </summary>
        internal Task DeleteCategory(Category cat)
        {
            if (this.categories.ContainsKey(cat.OID))
                this.categories.Remove(cat.OID);
            foreach (var c2i in new List<Tuple<Guid, Guid>>(this.appts2cats.Where(i2c => i2c.Item2 == cat.OID)))
                this.appts2cats.Remove(c2i);
            foreach (var c2i in new List<Tuple<Guid, Guid>>(this.tasks2cats.Where(i2c => i2c.Item2 == cat.OID)))
                this.tasks2cats.Remove(c2i);
            foreach (var c2i in new List<Tuple<Guid, Guid>>(this.contacts2cats.Where(i2c => i2c.Item2 == cat.OID)))
                this.contacts2cats.Remove(c2i);
            foreach (var c2i in new List<Tuple<Guid, Guid>>(this.notes2cats.Where(i2c => i2c.Item2 == cat.OID)))
                this.notes2cats.Remove(c2i);
            cat.IsStoreItem = false;
            return this.database.DeleteSyncronizableItem(cat);
        }

        /// <summary>
        /// Removes the task from the dictionary if present, unflags it and deletes it. Its folder
        /// and category links stay in the lists.
        /// </summary>
        internal Task DeleteTask(FolderTaskItem task)
        {
            if (this.tasks.ContainsKey(task.OID))
                this.tasks.Remove(task.OID);
            task.IsStoreItem = false;
            return this.database.DeleteSyncronizableItem(task);
        }

        /// <summary>
        /// Appointment counterpart of DeleteTask.
        /// </summary>
        internal Task DeleteAppointment(FolderApptItem appt)
        {
            if (this.appts.ContainsKey(appt.OID))
                this.appts.Remove(appt.OID);
            appt.IsStoreItem = false;
            return this.database.DeleteSyncronizableItem(appt);
        }

        /// <summary>
        /// Contact counterpart of DeleteTask. foldersByContact keeps its entry for the contact.
        /// </summary>
        internal Task DeleteContact(FolderContactItem contact)
        {
            if (this.contacts.ContainsKey(contact.OID))
                this.contacts.Remove(contact.OID);
            contact.IsStoreItem = false;
            return this.database.DeleteSyncronizableItem(contact);
        }

        /// <summary>
        /// Note counterpart of DeleteTask.
        /// </summary>
        internal Task DeleteNote(FolderNoteItem note)
        {
            if (this.notes.ContainsKey(note.OID))
                this.notes.Remove(note.OID);
            note.IsStoreItem = false;
            return this.database.DeleteSyncronizableItem(note);
        }

        /// <summary>
        /// Caches and flags the group, then writes it. Dictionary.Add throws ArgumentException for
        /// a known OID.
        /// </summary>
        internal Task AddGroup(Group g)
        {
            this.groups.Add(g.OID, g);
            g.IsStoreItem = true;
            return this.database.InsertOrUpdateGroup(g);
        }

        /// <summary>
        /// Dictionary.Remove ignores an unknown OID; the database delete is issued either way, and
        /// users2Groups keeps its links.
        /// </summary>
        internal Task DeleteGroup(Group g)
        {
            this.groups.Remove(g.OID);
            g.IsStoreItem = false;
            return this.database.DeleteSyncronizableItem(g);
        }

        /// <summary>
        /// Adds a user-group link when absent and refreshes the group's DesiredUserIds. Both the
        /// user and the group must be cached, since they are read with the indexer, which throws
        /// KeyNotFoundException otherwise. The link is already in the list by then.
        /// </summary>
        internal Task AddUserToGroup(Tuple<Guid, Guid> u2g)
        {
            if (this.users2Groups.Exists(ug => ug.Item1 == u2g.Item1 && ug.Item2 == u2g.Item2))
                return null;
            this.users2Groups.Add(u2g);
            var g = this.groups[u2g.Item2];
            g.DesiredUserIds = g.GetDesiredUserIds();
            var u = users[u2g.Item1];
            return this.database.AddUserToGroup(u, g);
        }

        /// <summary>
        /// Removes the matching link, refreshes the group's DesiredUserIds and deletes the link;
        /// returns null when there is no link.
        /// </summary>
        internal Task DeleteUserToGroup(Tuple<Guid, Guid> u2g)
        {
            var tuple = this.users2Groups.Where(ug => ug.Item1 == u2g.Item1 && ug.Item2 == u2g.Item2).FirstOrDefault();
            if (tuple == null)
                return null;
            this.users2Groups.Remove(tuple);
            var g = this.groups[u2g.Item2];
            g.DesiredUserIds = g.GetDesiredUserIds();
            var u = users[u2g.Item1];
            return this.database.DeleteUserToGroup(u, g);
        }

        /// <summary>
        /// Removes the right if present (Remove ignores an unknown key), unflags it and deletes it
        /// in the database.
        /// </summary>
        internal Task DeleteUserRight(UserRight ur)
        {
            this.userRights.Remove(ur.OID);
            ur.IsStoreItem = false;
            return this.database.DeleteSyncronizableItem(ur);
        }

        /// <summary>
        /// Group-right counterpart of DeleteUserRight.
        /// </summary>
        internal Task DeleteGroupRight(GroupRight gr)
        {
            this.groupRights.Remove(gr.OID);
            gr.IsStoreItem = false;
            return this.database.DeleteSyncronizableItem(gr);
        }

        /// <summary>
        /// Counted by the database, not from the cached link lists.
        /// </summary>
        internal int GetItemCountForFolder(Folder folder)
        {
            return this.database.GetItemCountForFolder(folder);
        }

        /// <summary>
        /// Left entirely to the database; the cache is not changed here.
        /// </summary>
        internal Task DeleteAllFolderExclusiveItems(Folder folder)
        {
            return this.database.DeleteAllFolderExclusiveItems(folder);
        }

        /// <summary>
        /// Unflags the item and drops it from the dictionary for its type, without a database call.
        /// Its folder and category links stay in the lists.
        /// </summary>
        internal void RemoveItemFromMemory(FolderItem item)
        {
            item.IsStoreItem = false;
            if (item is FolderApptItem && this.appts.ContainsKey(item.OID))
                this.appts.Remove(item.OID);
            else if (item is FolderContactItem && this.contacts.ContainsKey(item.OID))
                this.contacts.Remove(item.OID);
            else if (item is FolderTaskItem && this.tasks.ContainsKey(item.OID))
                this.tasks.Remove(item.OID);
            else if (item is FolderNoteItem && this.notes.ContainsKey(item.OID))
                this.notes.Remove(item.OID);
        }

        /// <summary>
        /// Removes every cached link to the folder from the list for the folder's type, clearing
        /// the contact index as well for contact folders. It then asks the database to do the same.
        /// Each Where result is copied with ToList so the list can be changed while looping.
        /// </summary>
        internal Task DeleteAllItemsFromFolder(Folder folder)
        {
            if (folder is ApptFolder)
                foreach (var d in this.appts2folders.Where(t => t.Item2 == folder.OID).ToList())
                    this.appts2folders.Remove(d);
            else if (folder is TaskFolder)
                foreach (var d in this.tasks2folders.Where(t => t.Item2 == folder.OID).ToList())
                    this.tasks2folders.Remove(d);
            else if (folder is ContactFolder)
                foreach (var d in this.contacts2folders.Where(t => t.Item2 == folder.OID).ToList())
                {
                    this.contacts2folders.Remove(d);
                    if (this.foldersByContact.ContainsKey(d.Item1) && this.foldersByContact[d.Item1].Contains(d.Item2))
                        this.foldersByContact[d.Item1].Remove(d.Item2);
                }
            else if (folder is NoteFolder)
                foreach (var d in this.notes2folders.Where(t => t.Item2 == folder.OID).ToList())
                    this.notes2folders.Remove(d);
            return this.database.DeleteAllItemsFromFolder(folder);
        }

        /// <summary>
        /// Returns one column value for the condition as the database layer gives it; callers test
        /// for DBNull.Value.
        /// </summary>
        internal object DBLookup(string table, string column, string condition)
        {
            return this.database.DBLookup(table, column, condition);
        }

        /// <summary>
        /// Uses the foldersByContact index: true as soon as one of folderGuids is among the
        /// contact's folders. An unknown contact or an empty sequence gives false.
        /// </summary>
        internal bool IsContactInLoadedFolder(FolderContactItem contact, IEnumerable<Guid> folderGuids)
        {
            if (!this.foldersByContact.ContainsKey(contact.OID))
                return false;
            foreach (var g in folderGuids)
            {
                if (this.foldersByContact[contact.OID].Contains(g))
                    return true;
            }
            return false;
        }
    }
}
