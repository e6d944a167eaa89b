using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;
using System.Resources;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;
using devBiz.Groupware;
using EvbeBex.GartarelV21;
using EvbeBex.Resources;

namespace EvbeBex.ModelClasses
{
    /*
     * main interface class, every ui function must use this to manipulate and read data
     */
    public partial class Model : IXmlIO
    {
        #region custom csv settings
        /// <summary>
        /// Writes the settings with BinaryFormatter to CustomImportSettings\&lt;settingName&gt;
        /// under dataBaseDir, creating the folder if needed. A setting with the same name is
        /// overwritten, because the file is opened with FileMode.Create.
        /// </summary>
        public void SaveCustomDataImportCsvSettings(DataImportCsvSettings settings, string dataBaseDir)
        {
            try
            {
                string settingsDir = dataBaseDir + "\\CustomImportSettings";
                if (!Directory.Exists(settingsDir))
                {
                    Directory.CreateDirectory(settingsDir);
                }
                string settingsFile = settingsDir + "\\" + settings.settingName;
                IFormatter formatter = new BinaryFormatter();
                Stream settingsStream = new FileStream(settingsFile, FileMode.Create, FileAccess.Write, FileShare.None);
                formatter.Serialize(settingsStream, settings);
                settingsStream.Close();

                // Listeners are notified only after the file has been written, so a reload sees
                // the new setting.
                if (modelChangedDelegate != null)
                {
                    modelChangedDelegate();
                }
            }
            catch (Exception exc)
            {
                Debug.WriteLogLine(exc);
            }
        }

        /// <summary>
        /// Returns the stored settings with this name, or null when no such file exists or reading
        /// fails.
        /// </summary>
        public DataImportCsvSettings LoadDataImportCsvSetting(string settingsName, string dataBaseDir)
        {
            try
            {
                DataImportCsvSettings settings = null;
                string settingsFile = dataBaseDir + "\\CustomImportSettings\\" + settingsName;
                if (File.Exists(settingsFile))
                {
                    IFormatter formatter = new BinaryFormatter();
                    // Type names in older files are resolved through SerializationBinder21To22
                    // during deserialization.
                    formatter.Binder = new SerializationBinder21To22();
                    Stream settingsStream = new FileStream(settingsFile, FileMode.Open, FileAccess.Read, FileShare.Read);
                    settings = (DataImportCsvSettings)formatter.Deserialize(settingsStream);
                    settingsStream.Close();
                }
                return settings;
            }
            catch (Exception exc)
            {
                Debug.WriteLogLine(exc);
                return null;
            }
        }
        #endregion

        #region update & newspot

        public Hashtable NewsPots 
        { 
            get 
            {
                return newsPots;
            }
        }


        /// <summary>
        /// Drops every pot, and any news pending in them, by starting a new empty table.
        /// </summary>
        public void ResetNewsPots()
        {
            try
            {
                newsPots = new Hashtable();
            }
            catch (Exception exc)
            {
                Debug.WriteLogLine(exc);
            }
        }

        /// <summary>
        /// Always leaves a fresh, empty pot for ip, discarding any news still queued in an existing
        /// one.
        /// </summary>
        public void ForceCreateNewsPot(string ip)
        {
            try
            {
                lock (this)
                {
                    if (newsPots.Contains(ip))
                    {
                        // remove and create a new newspot
                        newsPots.Remove(ip);
                    }
                    NewsPot newNewsPot = new NewsPot(ip, this);
                    newsPots.Add(ip, newNewsPot);
                }
            }
            catch (Exception exc)
            {
                Debug.WriteLogLine(exc);
            }
        }

        /// <summary>
        /// Keeps an existing pot and its pending news, and creates one only for an unknown ip.
        /// </summary>
        public void CreateNewsPotIfNotExits(string ip)
        {
            try
            {
                lock (this)
                {
                    if (!newsPots.Contains(ip))
                    {
                        NewsPot newNewsPot = new NewsPot(ip, this);
                        newsPots.Add(ip, newNewsPot);
                    }
                }
            }
            catch (Exception exc)
            {
                Debug.WriteLogLine(exc);
            }
        }

        /// <summary>
        /// Sends the user to every pot except the one of the client that sent it and the local
        /// machine's own pot, so no one is sent its own change back.
        /// </summary>
        internal void AddUserToAllPots(string exceptOfClientIP, User user, string localIp)
        {
            try
            {
                lock (this)
                {
                    foreach (NewsPot pot in newsPots.Values)
                    {
                        if (pot.IP != exceptOfClientIP && pot.IP != localIp)
                        {
                            pot.AddUser(user, ActingUser);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                Debug.WriteLogLine(exc);
            }
        }

        /// <summary>
        /// The pot for clientIP must already exist. The hashtable returns null for a missing key,
        /// and the call on that pot is not guarded.
        /// </summary>
        internal void AddUserToPot(string clientIP, User user)
        {
            NewsPot clientPot = (NewsPot)newsPots[clientIP];
            clientPot.AddUser(user, ActingUser);
        }

        /// <summary>
        /// Same exclusion rule as AddUserToAllPots, but this walk takes no lock.
        /// </summary>
        internal void AddAppointmentCategoryToAllPots(string exceptOfClientIP, Category cat, string localIp)
        {
            try
            {
                foreach (NewsPot pot in newsPots.Values)
                {
                    if (pot.IP != exceptOfClientIP && pot.IP != localIp)
                    {
                        pot.AddAppointmentCategory(cat, this.ActingUser);
                    }
                }
            }
            catch (Exception exc)
            {
                Debug.WriteLogLine(exc);
            }
        }

        /// <summary>
        /// Requires an existing pot for clientIP, as with the other single-pot methods.
        /// </summary>
        internal void AddContactCategoryToPot(string clientIP, Category cat)
        {
            NewsPot clientPot = (NewsPot)newsPots[clientIP];
            clientPot.AddContactCategory(cat, this.ActingUser);
        }

        /// <summary>
        /// Skips the sender's and the local pot, and walks the table without locking it.
        /// </summary>
        internal void AddContactCategoryToAllPots(string exceptOfClientIP, Category cat, string localIp)
        {
            try
            {
                foreach (NewsPot pot in newsPots.Values)
                {
                    if (pot.IP != exceptOfClientIP && pot.IP != localIp)
                    {
                        pot.AddContactCategory(cat, this.ActingUser);
                    }
                }
            }
            catch (Exception exc)
            {
                Debug.WriteLogLine(exc);
            }
        }

        internal void AddCustomContactFieldToPot(string clientIP, CustomContactField field)
        {
            NewsPot clientPot = (NewsPot)newsPots[clientIP];
            clientPot.AddCustomContactField(field, this.ActingUser);
        }

        /// <summary>
        /// Private, unlike the other fan-out methods. It walks the pots without a lock and skips
        /// the sender's and the local pot.
        /// </summary>
        private void AddCustomContactFieldToAllPots(string exceptOfClientIP, CustomContactField field, string localIp)
        {
            try
            {
                foreach (NewsPot pot in newsPots.Values)
                {
                    if (pot.IP != exceptOfClientIP && pot.IP != localIp)
                    {
                        pot.AddCustomContactField(field, this.ActingUser);
                    }
                }
            }
            catch (Exception exc)
            {
                Debug.WriteLogLine(exc);
            }
        }

        internal void AddChatMessageToPot(string clientIP, ChatMessage msg)
        {
            NewsPot clientPot = (NewsPot)newsPots[clientIP];
            clientPot.AddChatMessage(msg);
        }

        /// <summary>
        /// Runs under the model lock, so no pot can be added or removed from the table while the
        /// message is being delivered.
        /// </summary>
        internal void AddChatMessageToAllPots(string exceptOfClientIP, ChatMessage msg, string localIp)
        {
            try
            {
                lock (this)
                {
                    foreach (NewsPot pot in newsPots.Values)
                    {
                        if (pot.IP != exceptOfClientIP && pot.IP != localIp)
                        {
                            pot.AddChatMessage(msg);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                Debug.WriteLogLine(exc);
            }
        }

        internal void AddAppointmentCategoryToPot(string clientIP, Category cat)
        {
            NewsPot clientPot = (NewsPot)newsPots[clientIP];
            clientPot.AddAppointmentCategory(cat, this.ActingUser);
        }

        /// <summary>
        /// Files the appointment under userId in the pot for clientIP. That pot must already exist.
        /// </summary>
        public void AddAppointmentToPot(string clientIP, string userId, Appointment appo)
        {
            NewsPot clientPot = (NewsPot)newsPots[clientIP];
            clientPot.AddAppointment(userId, appo, this.ActingUser);
        }

        public void AddTodoToPot(string clientIP, string userId, Todo todo)
        {
            NewsPot clientPot = (NewsPot)newsPots[clientIP];
            clientPot.AddTodo(userId, todo, this.ActingUser);
        }

        public void AddContactToPot(string clientIP, string userId, Contact contact)
        {
            NewsPot clientPot = (NewsPot)newsPots[clientIP];
            clientPot.AddContact(userId, contact, this.ActingUser);
        }

        /// <summary>
        /// Under the model lock, queues the appointment for every client except the sender and the
        /// local machine.
        /// </summary>
        public void AddAppointmentToAllPots(string exceptOfClientIP, string userId, Appointment appo, string localIp)
        {
            try
            {
                lock (this)
                {
                    foreach (NewsPot pot in newsPots.Values)
                    {
                        if (pot.IP != exceptOfClientIP && pot.IP != localIp)
                        {
                            pot.AddAppointment(userId, appo, this.ActingUser);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                Debug.WriteLogLine(exc);
            }
        }

        public void AddTodoToAllPots(string exceptOfClientIP, string userId, Todo todo, string localIp)
        {
            try
            {
                lock (this)
                {
                    foreach (NewsPot pot in newsPots.Values)
                    {
                        if (pot.IP != exceptOfClientIP && pot.IP != localIp)
                        {
                            pot.AddTodo(userId, todo, this.ActingUser);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                Debug.WriteLogLine(exc);
            }
        }

        public void AddContactToAllPots(string exceptOfClientIP, string userId, Contact contact, string localIp)
        {
            try
            {
                lock (this)
                {
                    foreach (NewsPot pot in newsPots.Values)
                    {
                        if (pot.IP != exceptOfClientIP && pot.IP != localIp)
                        {
                            pot.AddContact(userId, contact, this.ActingUser);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                Debug.WriteLogLine(exc);
            }
        }

        /// <summary>
        /// Queues a whole change set for every pot but the local one. The sender is not excluded
        /// here. The synchronization state shows Syncing for the length of the loop.
        /// </summary>
        public void AddChangesToAllPots(ModelContent contentChanges, string localIp)
        {
            try
            {
                // A missing table or change set returns at once, before the state is switched to
                // Syncing.
                if (newsPots == null || contentChanges == null) return;
                this.SetSynchronizationState(SynchronizationStates.Syncing);
                lock (this)
                {
                    foreach (NewsPot pot in newsPots.Values)
                    {
                        if (pot.IP != localIp)
                        {
                            pot.AddChanges(contentChanges, this.ActingUser);
                        }
                    }
                }
                this.SetSynchronizationState(SynchronizationStates.Ready);
            }
            catch (Exception exc)
            {
                Debug.WriteLogLine(exc);
            }
        }

        /// <summary>
        /// Returns the news the pot has collected for ip, or null when there is no pot or the read
        /// fails.
        /// </summary>
        public ModelContent GetNewsFromPot(string ip)
        {
            try
            {
                NewsPot ipPot = (NewsPot)newsPots[ip];
                ModelContent news = ipPot.GetNews();
                return news;
            }
            catch (Exception exc)
            {
                Debug.WriteLogLine(exc);
                return null;
            }
        }

        /// <summary>
        /// Returns the chat messages collected for ip, or null when there is no pot or the read
        /// fails.
        /// </summary>
        public List<ChatMessage> GetChatMessagesFromPot(string ip)
        {
            try
            {
                NewsPot ipPot = (NewsPot)newsPots[ip];
                List<ChatMessage> chatMessages = ipPot.GetChatMessages();
                return chatMessages;
            }
            catch (Exception exc)
            {
                Debug.WriteLogLine(exc);
                return null;
            }
        }

        /// <summary>
        /// Reads the whole archive file into the archive field; a missing or unreadable file gives
        /// an empty archive (ModelContent.ReadFromFile).
        /// </summary>
        private void LoadArchiveFull(string archivePath, string netPassword)
        {
            archive = ModelContent.ReadFromFile(archivePath, netPassword);
        }

        /// <summary>
        /// Merges the archived appointments back into the live users so they show in the views,
        /// then sets archiveIntegratedWithData and notifies listeners.
        /// </summary>
        public void IntegrateArchiveData(string archivePath, string netPassword)
        {
            try
            {
                LoadArchiveFull(archivePath, netPassword);
                // An unreadable or empty archive leaves the model unchanged and the flag unset.
                if (archive == null || archive.users == null)
                {
                    return;
                }
                foreach (User archivedUser in archive.users.Values)
                {
                    User realUser = this.GetUserForId(archivedUser.ItemId);
                    // Archived users that no longer exist in the model are skipped.
                    if (realUser != null && archivedUser.appointments != null)
                    {
                        foreach (Appointment appo in archivedUser.appointments.Values)
                        {
                            if (appo.IsRecurring)
                            {
                                realUser.recurringAppointments.Add(appo.ItemId, appo);
                            }
                            else
                            {
                                // A non-recurring appointment that is already live is not added a
                                // second time from the archive.
                                if (!realUser.appointments.Contains(appo.ItemId))
                                {
                                    realUser.appointments.Add(appo.ItemId, appo);
                                }
                            }
                        }
                    }
                }
                archiveIntegratedWithData = true;
                if (modelChangedDelegate != null)
                {
                    modelChangedDelegate();
                }
            }
            catch (Exception exc)
            {
                Debug.WriteLogLine(exc);
            }
        }

        public void ArchiveData(int archivingBoundary, bool archiveAppos, bool archiveTodos, string archivePath, string netPassword)
        {
            try
            {
                // Ages are measured from this moment. For example, archivingBoundary = 30 on the
                // 31st gives a boundary of the 1st at the same time of day.
                DateTime boundaryDate = DateTime.Now.AddDays(-archivingBoundary);

                // The existing archive is loaded first, so new items are added to it and do not
                // replace it.
                LoadArchiveFull(archivePath, netPassword);

                if (archiveAppos)
                {
                    foreach (User user in users.Values)
                    {
                        // The loop walks the clone's copy of the collection while removing items
                        // from the real user's collection, so the collection being enumerated
                        // never changes mid-loop.
                        User userForIteration = (User)user.Clone(User.CloneMethod.CloneButReferenceOldCollections);
                        userForIteration.CloneAppointments();

                        foreach (Appointment appo in userForIteration.appointments.Values)
                        {
                            // Both conditions must hold. An appointment edited recently, or one
                            // that ends after the boundary, stays live.
                            if (appo.TimeStamp < boundaryDate && appo.End < boundaryDate)
                            {
                                appo.Archived = true;
                                archive.AddAppointment(user, appo, ActingUser);
                                user.appointments.Remove(appo.ItemId);
                            }
                        }

                        userForIteration.CloneRecurringAppointments();

                        foreach (Appointment appo in userForIteration.recurringAppointments.Values)
                        {
                            // Recurring appointments are judged by the calculated end of their
                            // series, not by the end of one occurrence.
                            if (appo.TimeStamp < boundaryDate && appo.Recurrance.CalculatedEnd < boundaryDate)
                            {
                                appo.Archived = true;
                                archive.AddAppointment(user, appo, ActingUser);
                                user.recurringAppointments.Remove(appo.ItemId);
                            }
                        }
                    }
                }
                if (archiveTodos)
                {
                    foreach (User user in users.Values)
                    {
                        User userForIteration = (User)user.Clone(User.CloneMethod.CloneButReferenceOldCollections);
                        userForIteration.CloneTodos();

                        foreach (Todo todo in userForIteration.todos.Values)
                        {
                            if (todo.Deadline < DateTime.Now && todo.TimeStamp < boundaryDate)
                            {
                                todo.Archived = true;
                                archive.AddTodo(user, todo, ActingUser);
                                user.todos.Remove(todo.ItemId);
                            }
                        }
                    }
                }

                // The archiving time is recorded inside the archive content before it is saved.
                archive.lastArchiving = DateTime.Now;

                Utilities.SaveDataToDisk(archivePath, archive, netPassword);

                if (modelChangedDelegate != null)
                {
                    modelChangedDelegate();
                }
            }
            catch (Exception exc)
            {
                Debug.WriteLogLine(exc);
            }
        }

        /// <summary>
        /// Re-encrypts the archive by reading it with the old password and writing it back to the
        /// same path with the new one.
        /// </summary>
        public void UpdateArchivePassword(string archivePath, string oldPassword, string newPassword)
        {
            try
            {
                ModelContent archiveContent = ModelContent.ReadFromFile(archivePath, oldPassword);
                Utilities.SaveDataToDisk(archivePath, archiveContent, newPassword);
            }
            catch (Exception exc)
            {
                Debug.WriteLogLine(exc);
            }
        }
        #endregion

        #region helper
        /// <summary>
        /// Looks up the count built by InitAppoCount, keyed by the ticks of the day's midnight, and
        /// returns 0 for days it did not count.
        /// </summary>
        public int GetAppointmentCount(DateTime currentDate)
        {
            try
            {
                if (this.actingUserAppoCount.ContainsKey(currentDate.Date.Ticks))
                {
                    int res = (int)actingUserAppoCount[currentDate.Date.Ticks];
                    return res;
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception exc)
            {
                Debug.WriteLogLine(exc);
                return 0;
            }
        }

        /// <summary>
        /// Rebuilds the per-day appointment counts for the acting user over the date picker's
        /// range, with the current appointment filter applied.
        /// </summary>
        public void InitAppoCount()
        {
            try
            {
                DateTime start = datePickerStart;
                DateTime end = datePickerEnd;
                actingUserAppoCount = new Hashtable();

                // The table is cleared before this check, so with no acting user every day counts
                // 0.
                if (ActingUser == null) return;
                InfoItemCollection appos = ActingUser.GetAppointments(start, end, true, ActingUser, AppointmentViewFilter);
                // Appointments are counted on their start day only. Two appointments starting on
                // the 5th give that day's key the count 2, even if one of them runs into the 6th.
                foreach (Appointment appo in appos.Values)
                {
                    if (actingUserAppoCount.ContainsKey(appo.Start.Date.Ticks))
                    {
                        int count = (int)actingUserAppoCount[appo.Start.Date.Ticks];
                        count++;
                        actingUserAppoCount[appo.Start.Date.Ticks] = count;
                    }
                    else
                    {
                        actingUserAppoCount.Add(appo.Start.Date.Ticks, 1);
                    }
                }
            }
            catch (Exception exc)
            {
                Debug.WriteLogLine(exc);
            }
        }

        /// <summary>
        /// gets all appointments for a specific contact of the given user considering the archive
        /// </summary>
        /// <param name="contact">the contact searched for</param>
        /// <param name="user">the user the contact belongs</param>
        /// <param name="archiveDir">directory of archive file</param>
        /// <returns>all appointments for the given contact - null on error</returns>
        public List<Appointment> GetAppointmentsForContact(Contact contact, User user, string archiveDir, string netPassword)
        {
            try
            {
                List<Appointment> appos = new List<Appointment>();
                foreach (Appointment appo in user.appointments.Values)
                {
                    if (!appo.Deleted && appo.HasAssignedContacts)
                    {
                        foreach (string id in appo.AssignedContactIds)
                        {
                            if (contact.ItemId == id)
                            {
                                appos.Add(appo);
                            }
                        }
                    }
                }
                // This replaces the model's archive field with the archive read from archiveDir,
                // which is used as the archive file path.
                LoadArchiveFull(archiveDir, netPassword);
                if (archive != null && archive.users != null)
                {
                    User userArchive = (User)archive.users[user.ItemId];
                    if (userArchive != null && userArchive.appointments != null)
                    {
                        foreach (Appointment appo in userArchive.appointments.Values)
                        {
                            if (!appo.Deleted && appo.HasAssignedContacts)
                            {
                                foreach (string id in appo.AssignedContactIds)
                                {
                                    if (contact.ItemId == id)
                                    {
                                        appos.Add(appo);
                                    }
                                }
                            }
                        }
                    }
                }
                // The live and archived matches are put in one order using Appointment's own
                // comparison.
                appos.Sort();
                return appos;
            }
            catch (Exception exc)
            {
                Debug.WriteLogLine(exc);
                return null;
            }
        }

        /// <summary>
        /// Reports how busy user is between start and end, ignoring the appointment exceptAppoId,
        /// and returns a tooltip text listing the appointments found.
        /// </summary>
        public User.BusyStatus GetUsersBusyState(string exceptAppoId, User user, DateTime start, DateTime end, User actingUser, out string appoInformation, Model model)
        {
            try
            {
                // The text starts with a header ending in "|". If nothing is added after it, the
                // check further down clears the text.
                appoInformation = Strings.TOOLTIP_APPOS_FOR + " " + user.ToString() + "|";
                // The query ends one minute before end.
                InfoItemCollection appos = user.GetAppointments(start, end.AddMinutes(-1), true, actingUser, AppointmentViewFilter);
                User.BusyStatus busyStatus = User.BusyStatus.Free;
                foreach (Appointment appo in appos.Values)
                {
                    if (appo.ItemId != exceptAppoId)
                    {
                        appoInformation += appo.Subject(actingUser, model);
                        if (appo.IsAllDayEvent)
                        {
                            appoInformation += " (" + Strings.TOOLTIP_ALL_DAY + ")\n";
                        }
                        else
                        {
                            appoInformation += " (" + appo.Start.ToShortTimeString() + " - " + appo.End.ToShortTimeString() + ")\n";
                        }
                        // Blocking wins over everything and is never downgraded. A free
                        // appointment raises the state only from Free to NonBlockingAppointment.
                        // For example, a free appointment followed by a busy one gives
                        // BlockingAppointment.
                        if (appo.Busy == Appointment.BusyStatus.Free)
                        {
                            if (busyStatus == User.BusyStatus.Free)
                            {
                                busyStatus = User.BusyStatus.NonBlockingAppointment;
                            }
                        }
                        else
                        {
                            busyStatus = User.BusyStatus.BlockingAppointment;
                        }
                    }
                }
                // A text that still ends with the header's "|" means no appointment was listed, so
                // the caller gets an empty string.
                if (appoInformation.EndsWith("|"))
                {
                    appoInformation = "";
                }
                return busyStatus;

            }
            catch (Exception exc)
            {
                // On an error the user is reported as Free with no tooltip text.
                Debug.WriteLogLine(exc);
                appoInformation = "";
                return User.BusyStatus.Free;
            }
        }

        /// <summary>
        /// Write access requires permission from every user in the list, so an empty list returns
        /// true.
        /// </summary>
        public bool MayUserWrite(User askingUser, List<User> userList)
        {
            try
            {
                foreach (User user in userList)
                {
                    if (!user.MayUserWrite(askingUser))
                    {
                        return false;
                    }
                }
                return true;
            }
            catch (Exception exc)
            {
                Debug.WriteLogLine(exc);
                return false;
            }
        }

        /// <summary>
        /// An id that matches no user denies access, the same as a refused permission.
        /// </summary>
        public bool MayUserWrite(User askingUser, string[] participatingUserIds)
        {
            try
            {
                foreach (string userId in participatingUserIds)
                {
                    User dummyUser = GetUserForId(userId);
                    if (dummyUser == null || !dummyUser.MayUserWrite(askingUser))
                    {
                        return false;
                    }
                }
                return true;
            }
            catch (Exception exc)
            {
                Debug.WriteLogLine(exc);
                return false;
            }
        }

        /// <summary>
        /// Read access requires permission from every listed user, so an empty list returns true.
        /// </summary>
        public bool MayUserRead(User askingUser, List<User> userList)
        {
            try
            {
                foreach (User user in userList)
                {
                    if (!user.MayUserRead(askingUser))
                    {
                        return false;
                    }
                }
                return true;
            }
            catch (Exception exc)
            {
                Debug.WriteLogLine(exc);
                return false;
            }
        }
        #endregion

        #region filter
        #region Appointment-Filter
        /// <summary>
        /// A filter counts as active whenever one is set, whatever its content.
        /// </summary>
        public bool AppointmentViewFilterActive
        {
            get
            {
                if (AppointmentViewFilter == null)
                {
                    return false;
                }
                return true;
            }
        }


        public bool TodoFilterActive
        {
            get
            {
                if (TodoViewFilter == null)
                {
                    return false;
                }
                return true;
            }
        }

        public bool ContactViewFilterActive
        {
            get
            {
                if (ContactViewFilter == null)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// The notification is raised only when asked for, so callers can set several filters and
        /// refresh once.
        /// </summary>
        public void SetAppointmentFilter(AppointmentViewFilter apptFilter, bool fireModelChenged)
        {
            try
            {
                AppointmentViewFilter = apptFilter;
                if (fireModelChenged && modelChangedDelegate != null)
                {
                    modelChangedDelegate();
                }
            }
            catch (Exception exc)
            {
                Debug.WriteLogLine(exc);
            }
        }

        /// <summary>
        /// Clearing the filter to null is what makes AppointmentViewFilterActive false.
        /// </summary>
        public void ResetAppointmentFilter(bool fireModelChenged)
        {
            AppointmentViewFilter = null;
            if (fireModelChenged && modelChangedDelegate != null)
            {
                modelChangedDelegate();
            }
        }
        #endregion

        public void SetTodoFilter(TodoViewFilter todoFilter, bool fireModelChenged)
        {
            try
            {
                TodoViewFilter = todoFilter;
                if (fireModelChenged && modelChangedDelegate != null)
                {
                    modelChangedDelegate();
                }
            }
            catch (Exception exc)
            {
                Debug.WriteLogLine(exc);
            }
        }

        public void SetContactFilter(ContactViewFilter contactViewFilter, bool fireModelChenged)
        {
            try
            {
                ContactViewFilter = contactViewFilter;
                if (fireModelChenged && modelChangedDelegate != null)
                {
                    modelChangedDelegate();
                }
            }
            catch (Exception exc)
            {
                Debug.WriteLogLine(exc);
            }
        }

        public void ResetTodoFilter(bool fireModelChenged)
        {
            TodoViewFilter = null;
            if (fireModelChenged && modelChangedDelegate != null)
            {
                modelChangedDelegate();
            }
        }

        public void ResetContactFilter(bool fireModelChenged)
        {
            ContactViewFilter = null;
            if (fireModelChenged && modelChangedDelegate != null)
            {
                modelChangedDelegate();
            }
        }

        /// <summary>
        /// Collects business and private countries from all readable contacts in first-seen order.
        /// Duplicates are found case-insensitively through upper-cased keys, so "Germany" followed
        /// by "GERMANY" keeps only "Germany".
        /// </summary>
        public List<string> GetAllContactCountries()
        {
            List<string> countries = new List<string>();

            try
            {
                InfoItemCollection contacts = GetReadEnabledUsersContactsUnfiltered(int.MaxValue);
                Hashtable countryHash = new Hashtable();
                foreach (Contact contact in contacts.Values)
                {
                    if (!string.IsNullOrEmpty(contact.BusinessAddressCountry) && !countryHash.ContainsKey(contact.BusinessAddressCountry.ToUpper()))
                    {
                        countries.Add(contact.BusinessAddressCountry);
                        countryHash.Add(contact.BusinessAddressCountry.ToUpper(), null);
                    }
                    if (!string.IsNullOrEmpty(contact.PrivateAddressCountry) && !countryHash.ContainsKey(contact.PrivateAddressCountry.ToUpper()))
                    {
                        countries.Add(contact.PrivateAddressCountry);
                        countryHash.Add(contact.PrivateAddressCountry.ToUpper(), null);
                    }
                }
                return countries;
            }
            catch (Exception exc)
            {
                // On an error the list gathered so far is returned, not null.
                Debug.WriteLogLine(exc);
            }

            return countries;
        }

        /// <summary>
        /// Same case-insensitive, first-spelling-wins collection as for countries, here over the
        /// business and private states.
        /// </summary>
        public List<string> GetAllContactStates()
        {
            List<string> states = new List<string>();

            try
            {
                InfoItemCollection contacts = GetReadEnabledUsersContactsUnfiltered(int.MaxValue);
                Hashtable stateHash = new Hashtable();
                foreach (Contact contact in contacts.Values)
                {
                    if (!string.IsNullOrEmpty(contact.BusinessAddressState) && !stateHash.ContainsKey(contact.BusinessAddressState.ToUpper()))
                    {
                        states.Add(contact.BusinessAddressState);
                        stateHash.Add(contact.BusinessAddressState.ToUpper(), null);
                    }
                    if (!string.IsNullOrEmpty(contact.PrivateAddressState) && !stateHash.ContainsKey(contact.PrivateAddressState.ToUpper()))
                    {
                        states.Add(contact.PrivateAddressState);
                        stateHash.Add(contact.PrivateAddressState.ToUpper(), null);
                    }
                }
            }
            catch (Exception exc)
            {
                Debug.WriteLogLine(exc);
            }
            return states;
        }

        /// <summary>
        /// Distinct business and private cities in first-seen order, deduplicated
        /// case-insensitively.
        /// </summary>
        public List<string> GetAllContactCities()
        {
            List<string> cities = new List<string>();

            try
            {
                Hashtable cityHash = new Hashtable();
                InfoItemCollection contacts = GetReadEnabledUsersContactsUnfiltered(int.MaxValue);
                foreach (Contact contact in contacts.Values)
                {
                    if (!string.IsNullOrEmpty(contact.BusinessAddressCity) && !cityHash.ContainsKey(contact.BusinessAddressCity.ToUpper()))
                    {
                        cities.Add(contact.BusinessAddressCity);
                        cityHash.Add(contact.BusinessAddressCity.ToUpper(), null);
                    }
                    if (!string.IsNullOrEmpty(contact.PrivateAddressCity) && !cityHash.ContainsKey(contact.PrivateAddressCity.ToUpper()))
                    {
                        cities.Add(contact.PrivateAddressCity);
                        cityHash.Add(contact.PrivateAddressCity.ToUpper(), null);
                    }
                }
            }
            catch (Exception exc)
            {
                Debug.WriteLogLine(exc);
            }
            return cities;
        }

        /// <summary>
        /// Distinct contact languages, deduplicated case-insensitively, keeping the first spelling
        /// seen.
        /// </summary>
        public List<string> GetAllContactLanguages()
        {
            List<string> languages = new List<string>();

            try
            {
                InfoItemCollection contacts = GetReadEnabledUsersContactsUnfiltered(int.MaxValue);
                Hashtable languageHash = new Hashtable();
                foreach (Contact contact in contacts.Values)
                {
                    if (!string.IsNullOrEmpty(contact.Language) && !languageHash.ContainsKey(contact.Language.ToUpper()))
                    {
                        languages.Add(contact.Language);
                        languageHash.Add(contact.Language.ToUpper(), null);
                    }
                }
            }
            catch (Exception exc)
            {
                Debug.WriteLogLine(exc);
            }
            return languages;
        }

        /// <summary>
        /// Distinct company names across all readable contacts, deduplicated case-insensitively.
        /// </summary>
        public List<string> GetAllContactCompanies()
        {
            List<string> companies = new List<string>();

            try
            {
                InfoItemCollection contacts = GetReadEnabledUsersContactsUnfiltered(int.MaxValue);
                Hashtable companyHash = new Hashtable();
                foreach (Contact contact in contacts.Values)
                {
                    if (!string.IsNullOrEmpty(contact.CompanyName) && !companyHash.ContainsKey(contact.CompanyName.ToUpper()))
                    {
                        companies.Add(contact.CompanyName);
                        companyHash.Add(contact.CompanyName.ToUpper(), null);
                    }
                }
            }
            catch (Exception exc)
            {
                Debug.WriteLogLine(exc);
            }
            return companies;
        }

        /// <summary>
        /// Gathers distinct locations of non-deleted appointments across readable users, as the
        /// acting user sees them.
        /// </summary>
        public List<string> GetAllAppointmentLocations()
        {
            List<string> locations = new List<string>();

            try
            {
                InfoItemCollection users = GetReadEnabledUsers(false, int.MaxValue);
                Hashtable locationHash = new Hashtable();
                InfoItemCollection appos;
                foreach (User user in users.Values)
                {
                    appos = user.appointments;
                    foreach (Appointment appo in appos.Values)
                    {
                        if (!appo.Deleted)
                        {
                            string loc = appo.Location(Model.Instance.ActingUser, Model.Instance);
                            // The placeholder shown for private appointments is left out, so it
                            // never appears as a location choice.
                            if (!string.IsNullOrEmpty(loc) && !locationHash.ContainsKey(loc.ToUpper())
                                && loc != Strings.PRIVATE_STRING)
                            {
                                locations.Add(loc);
                                locationHash.Add(loc.ToUpper(), null);
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                Debug.WriteLogLine(exc);
            }
            return locations;
        }
        #endregion

        #region import / export advance
        /// <summary>
        /// Loads the whole iCalendar file only to count its events, and returns 0 when the file
        /// cannot be read.
        /// </summary>
        public int GetICalEventCount(string filename)
        {
            try
            {
                iCalendar ical = new iCalendar();
                ical.LoadFromFile(filename);
                return ical.Events.Length;
            }
            catch (Exception exc)
            {
                Debug.WriteLogLine(exc);
                return 0;
            }
        }
        #endregion

        public void WriteXml(string path)
        {
            // This shortcut always writes the contacts XML export type with the two remaining
            // arguments fixed to null and false.
            WriteXml(path, null, DataExport.ExportTypes.GartarelContactsXML, false);
        }
    }
}
