namespace EvbeBex.ModelClasses
{
    using System;   
    using System.Collections.Specialized;
    using System.Text;
    using System.IO;
    using System.Collections.Generic;
    using Microsoft.Office.Interop.Outlook;
    using Exception = System.Exception;


    public class DataExport
    {
        public enum ExportStates
        {
            PreparingExport,
            Exporting,
            Finished,
            ErrorOpeningFiles,
            Error
        }

        public enum ExportTypes
        {
            GartarelAppointmentsCSV,
            GartarelTodosCSV,
            GartarelContactsCSV,
            GartarelAppointmentsXML,
            GartarelTodosXML,
            GartarelContactsXML,            
            GartarelXml,
            Outlook
        }

        /// <summary>
        /// percentage runs from 0 to 100, and statusInfo holds the exception message on Error and
        /// an empty string otherwise.
        /// </summary>
        public delegate void StatusUpdateDelegate(ExportStates newState, int percentage, string statusInfo);
        /// <summary>
        /// Every call site tests for null, so leaving this unset simply turns off progress
        /// reporting.
        /// </summary>
        public StatusUpdateDelegate statusUpdateDelegate = null;


        /// <summary>
        /// Target file for the CSV exports and the contact XML export; the file is overwritten, not
        /// appended to.
        /// </summary>
        public string exportPath;
        /// <summary>
        /// When true, the CSV exports walk allUsers; when false, they export only actingUser. The
        /// Outlook export always uses only actingUser.
        /// </summary>
        public bool exportAllUsers;

        public bool exportAppos;
        /// <summary>
        /// Lower bound for the Outlook export: appointments whose End is earlier than this are
        /// neither exported nor deleted from Outlook.
        /// </summary>
        public DateTime oldestAppo;

        public bool exportTodos;
        public bool exportFinishedTodos;

        public bool exportContacts;
        public InfoItemCollection allUsers;
        public User actingUser;
        public Model model;

        public DataExport()
        {
        }


        #region Appointments as CSV

        /// <summary>
        /// Writes the header, then the rows for every user or only the acting user, and reports
        /// per-user progress. Any exception thrown here, outside the helpers' own handlers, is
        /// logged and reported as Error with percentage 0.
        /// </summary>
        public void ExportGartarelAppointmentsCSV()
        {
            try
            {
                if (statusUpdateDelegate != null)
                {
                    statusUpdateDelegate(ExportStates.PreparingExport, 0, "");
                }

                // The false argument overwrites an existing file. Encoding.Default is the system's
                // current ANSI code page, not UTF-8.
                StreamWriter writer = new StreamWriter(exportPath, false, Encoding.Default);

                CSVWriteAppointmnetHeader(writer);

                // Both counters are doubles so that the division does real division instead of
                // integer division. With 3 users the reports are 33, 66 and 100. With an empty
                // allUsers the loop never runs, so no division by zero occurs.
                double currUser = 0;
                if (exportAllUsers)
                {
                    double allUserCount = allUsers.Count;
                    foreach (User user in allUsers.Values)
                    {
                        CSVWriteUserAppointmnets(writer, user, actingUser);
                        currUser++;
                        if (statusUpdateDelegate != null)
                        {
                            statusUpdateDelegate(ExportStates.Exporting, (int)((currUser / allUserCount) * 100), "");
                        }
                    }
                }
                else
                {
                    // The single-user path sends no Exporting report, so progress jumps straight
                    // from 0 to Finished.
                    CSVWriteUserAppointmnets(writer, actingUser, actingUser);
                }
                writer.Close();
                if (statusUpdateDelegate != null)
                {
                    statusUpdateDelegate(ExportStates.Finished, 100, "");
                }
            }
            catch (Exception e)
            {
                Debug.WriteLogLine(e);
                if (statusUpdateDelegate != null)
                {
                    statusUpdateDelegate(ExportStates.Error, 0, e.Message);
                }
            }
        }

        /// <summary>
        /// Column names come from GetAppointmentData on a blank appointment, while the rows come
        /// from MemberValuesCSV. Both must list members in the same order, or the columns will not
        /// line up. Exceptions are logged and swallowed, so the export goes on even if no header
        /// line was written.
        /// </summary>
        void CSVWriteAppointmnetHeader(StreamWriter writer)
        {
            try
            {
                Appointment a = new Appointment("", true, actingUser);
                StringBuilder sBuilder = new StringBuilder();
                sBuilder.Append("\"user\",");
                foreach (AppointmentData data in a.GetAppointmentData(actingUser, model, false).Values)
                {
                    string memName = data.MemberName.ToString();
                    sBuilder.Append("\"").Append(memName).Append("\",");
                }

                // Drops the trailing comma: "user","a", becomes "user","a". Because "user" is
                // always appended, the builder is never empty here.
                sBuilder.Remove(sBuilder.Length - 1, 1);
                writer.WriteLine(sBuilder.ToString());
            }
            catch (Exception e)
            {
                Debug.WriteLogLine(e);
            }
        }

        /// <summary>
        /// The actingUser parameter hides the field of the same name and is passed through to the
        /// per-appointment formatting. An exception ends this user's rows early, but the caller
        /// continues with the next user.
        /// </summary>
        private void CSVWriteUserAppointmnets(System.IO.StreamWriter writer, User user, User actingUser)
        {
            try
            {
                foreach (Appointment appo in user.appointments.Values)
                {
                    if (!appo.Deleted)
                    {
                        // Deleted items are skipped. The user's login fills the leading "user"
                        // column that the header announced.
                        string csv = "\"" + user.Login + "\"," + appo.MemberValuesCSV(actingUser, model);
                        writer.WriteLine(csv);
                    }
                }
            }
            catch (Exception e)
            {
                Debug.WriteLogLine(e);
            }
        }

        #endregion

        #region Todos as CSV

        public void ExportGartarelTodosCSV()
        {
            try
            {
                if (statusUpdateDelegate != null)
                {
                    statusUpdateDelegate(ExportStates.PreparingExport, 0, "");
                }

                StreamWriter writer = new StreamWriter(this.exportPath, false, Encoding.Default);

                CSVWriteTodoHeader(writer);

                double currUser = 0;
                if (exportAllUsers)
                {
                    double allUserCount = allUsers.Count;
                    foreach (User user in allUsers.Values)
                    {
                        CSVWriteUserTodos(writer, user);
                        currUser++;
                        if (statusUpdateDelegate != null)
                        {
                            statusUpdateDelegate(ExportStates.Exporting, (int)((currUser / allUserCount) * 100), "");
                        }
                    }
                }
                else
                {
                    CSVWriteUserTodos(writer, actingUser);
                }
                writer.Close();
                if (statusUpdateDelegate != null)
                {
                    statusUpdateDelegate(ExportStates.Finished, 100, "");
                }
            }
            catch (Exception e)
            {
                Debug.WriteLogLine(e);
                if (statusUpdateDelegate != null)
                {
                    statusUpdateDelegate(ExportStates.Error, 0, e.Message);
                }
            }
        }

        void CSVWriteTodoHeader(StreamWriter writer)
        {
            try
            {
                StringBuilder sBuilder = new StringBuilder();
                sBuilder.Append("\"user\",");
                foreach (string memberName in Todo.MemberNames)
                {
                    sBuilder.Append("\"").Append(memberName).Append("\",");
                }

                sBuilder.Remove(sBuilder.Length - 1, 1);
                writer.WriteLine(sBuilder.ToString());
            }
            catch (Exception e)
            {
                Debug.WriteLogLine(e);
            }
        }

        private void CSVWriteUserTodos(System.IO.StreamWriter writer, User user)
        {
            try
            {
                foreach (Todo todo in user.todos.Values)
                {
                    if (!todo.Deleted)
                    {
                        string csv = "\"" + user.Login + "\"," + todo.MemberValuesCSV;
                        writer.WriteLine(csv);
                    }
                }
            }
            catch (Exception e)
            {
                Debug.WriteLogLine(e);
            }
        }

        #endregion

        #region Contacts as CSV

        /// <summary>
        /// Same flow as the appointment CSV export. The header and the rows both call into Contact
        /// with the flags (false, true), which keeps the column sets matched.
        /// </summary>
        public void ExportGartarelContactsCSV()
        {
            try
            {
                if (statusUpdateDelegate != null)
                {
                    statusUpdateDelegate(ExportStates.PreparingExport, 0, "");
                }

                StreamWriter writer = new StreamWriter(exportPath, false, Encoding.Default);

                CSVWriteContactHeader(writer);

                double currUser = 0;
                if (exportAllUsers)
                {
                    double allUserCount = allUsers.Count;
                    foreach (User user in allUsers.Values)
                    {
                        CSVWriteUserContacts(writer, user);
                        currUser++;
                        if (statusUpdateDelegate != null)
                        {
                            statusUpdateDelegate(ExportStates.Exporting, (int)((currUser / allUserCount) * 100), "");
                        }
                    }
                }
                else
                {
                    CSVWriteUserContacts(writer, actingUser);
                }
                writer.Close();
                if (statusUpdateDelegate != null)
                {
                    statusUpdateDelegate(ExportStates.Finished, 100, "");
                }
            }
            catch (Exception e)
            {
                Debug.WriteLogLine(e);
                if (statusUpdateDelegate != null)
                {
                    statusUpdateDelegate(ExportStates.Error, 0, e.Message);
                }
            }
        }

        void CSVWriteContactHeader(StreamWriter writer)
        {
            try
            {
                StringBuilder sBuilder = new StringBuilder();
                Contact c = new Contact("");

                sBuilder.Append("\"user\",");
                // A null dictionary leaves just the "user" column, and the comma removal below
                // still has a character to remove.
                OrderedDictionary orderedDict = c.GetContactData(false, true);
                if (orderedDict != null)
                {
                    foreach (ContactData data in orderedDict.Values)
                    {
                        string memName = data.MemberName.ToString();
                        sBuilder.Append("\"").Append(memName).Append("\",");   
                    }
                }

                sBuilder.Remove(sBuilder.Length - 1, 1);
                writer.WriteLine(sBuilder.ToString());
            }
            catch (Exception e)
            {
                Debug.WriteLogLine(e);
            }
        }

        private void CSVWriteUserContacts(System.IO.StreamWriter writer, User user)
        {
            try
            {
                foreach (Contact contact in user.contacts.Values)
                {
                    if (!contact.Deleted)
                    {
                        // Uses the same (false, true) flags as GetContactData in the header, so
                        // each row carries the header's columns.
                        string csv = "\"" + user.Login + "\"," + contact.GetMemberValuesCSV(false, true);
                        writer.WriteLine(csv);
                    }            
                }
            }
            catch (Exception e)
            {
                Debug.WriteLogLine(e);
            }
        }

        #endregion

        #region Contacts as XML

        /// <summary>
        /// The actual writing is done by the Model singleton, which receives the path and the
        /// exportAllUsers flag. WriteXml catches and logs its own exceptions, so a failed write
        /// still ends here with Finished.
        /// </summary>
        public void ExportGartarelContactsXml()
        {
            try
            {
                if (statusUpdateDelegate != null)
                {
                    statusUpdateDelegate(ExportStates.PreparingExport, 0, "");
                }


                Model.Instance.WriteXml(exportPath, statusUpdateDelegate, ExportTypes.GartarelContactsXML, exportAllUsers);


                if (statusUpdateDelegate != null)
                {
                    statusUpdateDelegate(ExportStates.Finished, 100, "");
                }
            }
            catch (Exception e)
            {
                Debug.WriteLogLine(e);
                if (statusUpdateDelegate != null)
                {
                    statusUpdateDelegate(ExportStates.Error, 0, e.Message);
                }
            }
        }

        #endregion

        #region Outlook

        /// <summary>
        /// Starts an Outlook instance through COM, works only on actingUser, and for each enabled
        /// kind deletes the earlier copies before creating new ones. The catch block logs off and
        /// releases Outlook the same way the success path does, then reports Error.
        /// </summary>
        public void ExportToOutlokk()
        {
            Microsoft.Office.Interop.Outlook.Application exportOutlook = null;
            NameSpace oNS = null;
            try
            {
                if (statusUpdateDelegate != null)
                {
                    statusUpdateDelegate(ExportStates.PreparingExport, 0, "");
                }

                exportOutlook = new Microsoft.Office.Interop.Outlook.ApplicationClass();
                oNS = exportOutlook.GetNamespace("MAPI");

                int maxItems = 0;
                int currItems = 0;
                if (exportAppos)
                {
                    maxItems += actingUser.appointments.Count;
                }
                if (exportTodos)
                {
                    maxItems += actingUser.todos.Count;
                }
                if (exportContacts)
                {
                    maxItems += actingUser.contacts.Count;
                }

                if (exportAppos)
                {
                    MAPIFolder olAppos = oNS.GetDefaultFolder(OlDefaultFolders.olFolderCalendar);
                    Items apposFromGuid = olAppos.Items;
                    // Must run before the creation loop. Otherwise the newly saved items would
                    // match their own GartarelItemId and be deleted as well.
                    DeleteExistingAppointments(apposFromGuid, actingUser.appointments);

                    foreach (Appointment appo in actingUser.appointments.Values)
                    {
                        currItems++;

                        if (ExportAppointment(appo))
                        {
                            // CreateItem returns an unsaved item. Save stores it in the default
                            // calendar folder.
                            AppointmentItem exportAppo = (AppointmentItem)exportOutlook.CreateItem(OlItemType.olAppointmentItem);

                            // This tag is what DeleteExistingAppointments looks up on the next run
                            // to find this item again.
                            AddUserProperty(exportAppo, "GartarelItemId", appo.ItemId);

                            exportAppo.Body = appo.Body(actingUser, model);
                            exportAppo.BusyStatus = GetBusyState(appo.Busy);
                            AddUserProperty(exportAppo, "GartarelCategoryId", appo.CategoryId);
                            exportAppo.Start = appo.Start;
                            // End is copied only when it is strictly later than Start. An equal or
                            // earlier End leaves whatever end time Outlook gave the new item.
                            if (appo.End > appo.Start)
                            {
                                exportAppo.End = appo.End;
                            }
                            exportAppo.AllDayEvent = appo.IsAllDayEvent;
                            exportAppo.Location = appo.Location(actingUser, model);
                            exportAppo.ReminderSet = appo.DoRemind;
                            if (appo.DoRemind)
                            {
                                // The lead time is Start minus RemindTime: a start of 10:00 with a
                                // reminder at 9:45 gives 15. A reminder at or after the start
                                // gives 0 or less, so no lead time is set, but ReminderSet stays
                                // true.
                                int remindMins = (int)(appo.Start - appo.RemindTime).TotalMinutes;
                                if (remindMins > 0)
                                {
                                    exportAppo.ReminderMinutesBeforeStart = remindMins;
                                }

                            }
                            exportAppo.Subject = appo.Subject(actingUser, model);  
                          
                            exportAppo.Save();

                            if (statusUpdateDelegate != null)
                            {
                                statusUpdateDelegate(ExportStates.Exporting, (int)(((double)currItems / (double)maxItems) * 100), "");
                            }
                        }
                    }
                }

                if (exportTodos)
                {
                    MAPIFolder olTodos = oNS.GetDefaultFolder(OlDefaultFolders.olFolderTasks);
                    Items todosFromGuid = olTodos.Items;

                    DeleteExistingTodos(todosFromGuid, actingUser.todos);

                    foreach (Todo todo in actingUser.todos.Values)
                    {
                        currItems++;

                        if (ExportTodo(todo))
                        {
                            TaskItem exportTodo = (TaskItem)exportOutlook.CreateItem(OlItemType.olTaskItem);

                            AddUserProperty(exportTodo, "GartarelItemId", todo.ItemId);

                            // Tasks take RawBody and RawSubject directly. Appointments instead
                            // build their text from actingUser and model.
                            exportTodo.Body = todo.RawBody;
                            AddUserProperty(exportTodo, "GartarelCategoryId", todo.CategoryId);
                            exportTodo.Importance = GetPriority(todo.Priority);
                            exportTodo.DueDate = todo.Deadline;
                            exportTodo.ReminderSet = todo.DoRemind;
                            if (todo.DoRemind)
                            {
                                exportTodo.ReminderTime = todo.RemindTime;
                            }
                            exportTodo.Subject = todo.RawSubject;
                            
                            exportTodo.Save();

                            if (statusUpdateDelegate != null)
                            {
                                statusUpdateDelegate(ExportStates.Exporting, (int)(((double)currItems / (double)maxItems) * 100), "");
                            }
                        }                        
                    }
                }

                if (exportContacts)
                {
                    MAPIFolder olContacts = oNS.GetDefaultFolder(OlDefaultFolders.olFolderContacts);
                    Items contactsFromGuid = olContacts.Items;
                }

                // Dropping the reference and forcing a collection lets the COM wrappers around
                // Outlook be finalized and released.
                oNS.Logoff();
                exportOutlook = null;

                GC.Collect();
                
                if (statusUpdateDelegate != null)
                {
                    statusUpdateDelegate(ExportStates.Finished, 100, "");
                }

            }
            catch (Exception e)
            {
                Debug.WriteLogLine(e);
                // oNS is still null if the failure happened before GetNamespace returned, so there
                // is nothing to log off from.
                if (oNS != null)
                {
                    oNS.Logoff();
                }
                exportOutlook = null;
                GC.Collect();
                if (statusUpdateDelegate != null)
                {
                    statusUpdateDelegate(ExportStates.Error, 0, e.Message);
                }
            }
        }

        /// <summary>
        /// One filter shared by the creation loop and the deletion pass, so only items that are
        /// about to be recreated get deleted. The comparison is strict: an appointment ending
        /// exactly at oldestAppo is kept, while one ending a minute earlier is skipped.
        /// </summary>
        private bool ExportAppointment(Appointment appo)
        {
            if (appo == null)
            {
                return false;
            }

            if (appo.Deleted || appo.End < oldestAppo)
            {
                return false;
            }

            return true;
        }

        private bool ExportTodo(Todo todo)
        {
            if (todo == null)
            {
                return false;
            }

            if (todo.Deleted)
            {
                return false;
            }

            if (exportFinishedTodos == false && todo.Done)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Adds a text user property and sets its value. A failure is only logged, so the item is
        /// still saved but cannot be matched by property on a later run.
        /// </summary>
        private void AddUserProperty(AppointmentItem exportAppo, string name, string value)
        {
            try
            {
                UserProperty customProp = exportAppo.UserProperties.Add(name, OlUserPropertyType.olText, Type.Missing, Type.Missing);
                customProp.Value = value;
            }
            catch (Exception e)
            {
                Debug.WriteLogLine(e);
            }
        }

        /// <summary>
        /// TaskItem counterpart of the overload above, with identical behaviour.
        /// </summary>
        private void AddUserProperty(TaskItem exportTodo, string name, string value)
        {
            try
            {
                UserProperty customProp = exportTodo.UserProperties.Add(name, OlUserPropertyType.olText, Type.Missing, Type.Missing);
                customProp.Value = value;
            }
            catch (Exception e)
            {
                Debug.WriteLogLine(e);
            }
        }

        /// <summary>
        /// Busy, Free and OutOfOffice map to their Outlook equivalents. Every other value becomes
        /// olTentative.
        /// </summary>
        private OlBusyStatus GetBusyState(Appointment.BusyStatus busyState)
        {
            try
            {
                switch (busyState)
                {
                    case Appointment.BusyStatus.Busy:
                        {
                            return OlBusyStatus.olBusy;
                        }
                    case Appointment.BusyStatus.Free:
                        {
                            return OlBusyStatus.olFree;
                        }
                    case Appointment.BusyStatus.OutOfOffice:
                        {
                            return OlBusyStatus.olOutOfOffice;
                        }
                    default:
                        {
                            return OlBusyStatus.olTentative;
                        }
                }
            }
            catch (Exception e)
            {
                Debug.WriteLogLine(e);
                return OlBusyStatus.olTentative;
            }
        }

        /// <summary>
        /// Priority buckets: 3 or less is low, 4 to 6 is normal, and 7 or more is high. For
        /// example, 5 gives normal, and 0 or a negative value gives low.
        /// </summary>
        private OlImportance GetPriority(int importance)
        {
            try
            {
                if (importance <= 3)
                {
                    return OlImportance.olImportanceLow;
                }
                else if (importance <= 6)
                {
                    return OlImportance.olImportanceNormal;
                }
                else
                {
                    return OlImportance.olImportanceHigh;
                }
            }
            catch (Exception e)
            {
                Debug.WriteLogLine(e);
                return OlImportance.olImportanceNormal;
            }
        }

        /// <summary>
        /// Collects the matching Outlook items first and deletes them afterwards, so the Items
        /// collection is not changed while it is being enumerated. Any exception during the scan is
        /// logged and skips every deletion, because the deletes only start once the scan is done.
        /// </summary>
        private void DeleteExistingAppointments(Microsoft.Office.Interop.Outlook.Items outlookAppos, InfoItemCollection localAppos)
        {
            try
            {
                List<AppointmentItem> itemsFromGuidInstances = new List<AppointmentItem>();
                foreach (AppointmentItem olAppo in outlookAppos)
                {
                    // The Gartarel property is matched first. If it is absent, the Outlook EntryID
                    // is tried as a local key.
                    UserProperty prop = olAppo.UserProperties.Find("GartarelItemId", Type.Missing);
                    // A property whose value is not a string yields null here.
                    string gartarelItemId = (prop == null) ? "" : (prop.Value as string);
                    string olAppoEntryId = olAppo.EntryID;
                    string validId = "";
                    Appointment gartarelAppo = null;

                    if (localAppos.Contains(gartarelItemId))
                    {
                        gartarelAppo = (Appointment)localAppos[gartarelItemId];
                        validId = gartarelItemId;
                    }
                    else if (localAppos.Contains(olAppoEntryId))
                    {
                        gartarelAppo = (Appointment)localAppos[olAppoEntryId];
                        validId = olAppoEntryId;
                    }

                    if (gartarelAppo != null)
                    {
                        // The local item's own ItemId must equal the key that found it. Only then,
                        // and only if the item will be exported again, is the Outlook copy marked
                        // for deletion. Outlook copies of deleted or too-old local items stay in
                        // Outlook.
                        if (gartarelAppo.ItemId == validId)
                        {
                            if (ExportAppointment(gartarelAppo))
                            {
                                itemsFromGuidInstances.Add(olAppo);      
                            }
                        }
                    }
                }

                int count = itemsFromGuidInstances.Count;
                for (int i = 0; i < count; i++)
                {
                    itemsFromGuidInstances[i].Delete();
                }
            }
            catch (Exception e)
            {
                Debug.WriteLogLine(e);
            }
        }

        /// <summary>
        /// Same collect-then-delete scan as for appointments, but the match goes through the
        /// GartarelItemId property alone, and the filter is ExportTodo.
        /// </summary>
        private void DeleteExistingTodos(Microsoft.Office.Interop.Outlook.Items outlookTodos, InfoItemCollection localTodos)
        {
            try
            {
                List<TaskItem> itemsFromGuidInstances = new List<TaskItem>();
                foreach (TaskItem olTodo in outlookTodos)
                {
                    UserProperty prop = olTodo.UserProperties.Find("GartarelItemId", Type.Missing);
                    // Unlike appointments, tasks without the Gartarel property are never matched
                    // by EntryID, so they are never deleted.
                    if (prop != null)
                    {
                        Todo gartarelTodo = null;
                        if (localTodos.Contains((string)prop.Value))
                        {
                            gartarelTodo = (Todo)localTodos[(string)prop.Value];

                            if (gartarelTodo != null)
                            {
                                if (gartarelTodo.ItemId == (string)prop.Value)
                                {
                                    if (ExportTodo(gartarelTodo))
                                    {
                                        itemsFromGuidInstances.Add(olTodo);
                                    }
                                }
                            }
                        }
                    }
                }

                int count = itemsFromGuidInstances.Count;
                for (int i = 0; i < count; i++)
                {
                    itemsFromGuidInstances[i].Delete();
                }
            }
            catch (Exception e)
            {
                Debug.WriteLogLine(e);
            }
        }

        #endregion
    }
}
