/*
 * Imports contacts from Outlook through the Outlook COM interop into one of the application's
 * contact folders, and offers static helpers that detect Outlook and list its contact folders. A
 * caller sets the public flags and folder fields, subscribes to statusUpdateDelegate, and then
 * calls LoadFromOutlook. That method logs on to MAPI, counts the selected Outlook items, copies
 * each readable Outlook contact into a new or previously imported FolderContactItem through
 * App.Instance, and reports progress as an ImportStates value plus a percentage. Small string
 * helpers for number and date parsing and for qualifier-aware splitting sit alongside.
 */
namespace BLL
{
    using BLL.Resources;
    using BLL.Trace;
    using Microsoft.Office.Interop.Outlook;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using Exception = System.Exception;

    /// <summary>
    /// Settings live in public fields that LoadFromOutlook reads when it runs; the instance is
    /// configured before the call and nothing here resets it afterwards.
    /// </summary>
    public class DataImport
    {
        /// <summary>
        /// Multicast delegate behind the statusUpdateDelegate event. It stays null until a handler
        /// is added, so each invocation in LoadFromOutlook checks it first.
        /// </summary>
        private StatusUpdateDelegate statusUpdateHandler;
        public ImportDataTypes importType;
        public string importDirectory;
        public string networkPassword;
        public bool defaultPassword;
        public DateTime importStart;
        /// <summary>
        /// These flags decide which Outlook default folders LoadFromOutlook opens and counts. Only
        /// importContacts leads to items being copied.
        /// </summary>
        public bool importAppos;
        public bool importTodos;
        public bool importContacts;
        public bool importNotices;
        /// <summary>
        /// Optional Outlook folder to read contacts from, as returned by GetOutlookContactFolders.
        /// When it is null, the default Contacts folder is used.
        /// </summary>
        public OutlookFolder sourceFolder;
        /// <summary>
        /// Target of the contact import. LoadFromOutlook casts it to ContactFolder and uses its
        /// OidString to look up contacts imported earlier.
        /// </summary>
        public Folder destinationFolder;
        public bool germanLanguage;

        public event StatusUpdateDelegate statusUpdateDelegate
        {
            // Synchronized on the instance, so concurrent subscribe and unsubscribe calls each
            // combine with the latest delegate and no handler is lost.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.statusUpdateHandler = (StatusUpdateDelegate) Delegate.Combine(this.statusUpdateHandler, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.statusUpdateHandler = (StatusUpdateDelegate) Delegate.Remove(this.statusUpdateHandler, value);
            }
        }

        public DataImport()
        {
        }

        /// <summary>
        /// Returns 0 for any text that int.Parse rejects, including null, "12a" or values beyond
        /// the int range. The exception is written to the tracer instead of being thrown.
        /// </summary>
        private int GetIntFromString(string intTxt)
        {
            int result = 0;
            try
            {
                result = int.Parse(intTxt);
            }
            catch (Exception e)
            {
                Tracer.Instance.WriteLine(e.ToString(), Tracer.MessageTypes.Error, null);
            }
            return result;
        }

        /// <summary>
        /// TryParse sets its out value to DateTime.MinValue when the text does not parse.
        /// Unparsable or null text therefore yields MinValue rather than an exception.
        /// </summary>
        private DateTime GetDateTimeFromString(string dateTimeTxt)
        {
            DateTime minValue = DateTime.MinValue;
            try
            {
                DateTime.TryParse(dateTimeTxt, out minValue);
            }
            catch (Exception e)
            {
                Tracer.Instance.WriteLine(e.ToString(), Tracer.MessageTypes.Error, null);
            }
            return minValue;
        }

        /// <summary>
        /// Splits on delimiter only outside qualifier-enclosed runs and keeps the qualifier
        /// characters in the parts. Example with delimiter "," and qualifier a double quote on
        /// a,"b,c",d: the comma at index 1 yields "a"; the quote at 2 opens a run, so the comma at
        /// 4 is ignored; the quote at 6 closes the run; the comma at 7 yields the quoted "b,c"; the
        /// tail yields "d". An empty expression returns an empty array.
        /// </summary>
        public string[] SplitWithQualifier(string expression, string delimiter, string qualifier, bool ignoreCase)
        {
            bool insideQualifier = false;
            int startIndex = 0;
            ArrayList parts = new ArrayList();
            // An empty qualifier is treated as none. A zero-length Compare would match at every
            // index and flip the quoted state on each character.
            if (qualifier == "")
            {
                qualifier = null;
            }
            // The scan covers every character, so a delimiter in the last position is split on.
            // The tail is picked up by the check after the loop.
            for (int i = 0; i < expression.Length; i++)
            {
                // The qualifier is tested before the delimiter, so a character matching both
                // toggles the quoted state and never splits.
                if ((qualifier != null) && (string.Compare(expression, i, qualifier, 0, qualifier.Length, ignoreCase) == 0))
                {
                    insideQualifier = !insideQualifier;
                }
                else if (!insideQualifier & !(delimiter == null))
                {
                    if (string.Compare(expression, i, delimiter, 0, delimiter.Length, ignoreCase) == 0)
                    {
                        // The part runs up to, but not including, the delimiter. The next part
                        // starts one character after it.
                        parts.Add(expression.Substring(startIndex, i - startIndex));
                        startIndex = i + 1;
                    }
                }
            }
            // Adds the trailing part. This also covers an empty tail after a final delimiter: for
            // "a,b," startIndex ends at 4, equal to the length but greater than 0, so the result
            // is "a", "b", "". With a null delimiter nothing splits and the whole expression is
            // returned as one part.
            if ((startIndex < expression.Length) || (startIndex > 0))
            {
                parts.Add(expression.Substring(startIndex, expression.Length - startIndex));
            }
            string[] result = new string[parts.Count];
            parts.CopyTo(result);
            return result;
        }

        /// <summary>
        /// Compares each one-character substring with valueKeeper, so only a one-character
        /// valueKeeper can match. For "a;b;c" and ";" the result is 2.
        /// </summary>
        private int CountString(string tmpLine, string valueKeeper)
        {
            int count = 0;
            for (int i = 0; i < tmpLine.Length; i++)
            {
                if (tmpLine.Substring(i, 1) == valueKeeper)
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Depth-first walk that appends every folder whose default item type is contact, then
        /// recurses into its subfolders. An exception inside one folder is logged and ends the walk
        /// of that folder's remaining subfolders. The caller's loop still goes on with the sibling
        /// folders.
        /// </summary>
        private static void ProcessFolder(MAPIFolder startFolder, List<OutlookFolder> foundFolders)
        {
            try
            {
                if (startFolder.DefaultItemType == OlItemType.olContactItem)
                {
                    foundFolders.Add(new OutlookFolder(startFolder.FolderPath, startFolder.EntryID, startFolder.StoreID));
                }
                foreach (MAPIFolder folder in startFolder.Folders)
                {
                    ProcessFolder(folder, foundFolders);
                }
            }
            catch (Exception exception)
            {
                Tracer.Instance.WriteLine(exception.ToString(), Tracer.MessageTypes.Error, "Can not read Outlook contact folder.");
            }
        }

        /// <summary>
        /// Returns true when Outlook can be started through COM and its major version is at least
        /// 11. Any exception, such as Outlook not being registered, gives false.
        /// </summary>
        public static bool CheckForInstalledOutlook()
        {
            try
            {
                bool installed = false;
                Microsoft.Office.Interop.Outlook.Application application = new Microsoft.Office.Interop.Outlook.Application();
                Microsoft.Office.Interop.Outlook.NameSpace ns = application.GetNamespace("MAPI");
                ns.Logon("", null, null, null);
                string version = application.Version;
                // Keeps the text before the first dot as the major version: "16.0.0.1234" becomes
                // "16", which is at least 11, so the result is true. A version without a dot makes
                // Substring throw, and the catch below returns false.
                version = version.Substring(0, version.IndexOf("."));
                if (Convert.ToInt32(version) >= 11)
                {
                    installed = true;
                }
                ns.Logoff();
                application = null;
                return installed;
            }
            catch (Exception exception)
            {
                Tracer.Instance.WriteLine(exception.ToString(), Tracer.MessageTypes.FailureAudit, null);
                return false;
            }
        }

        /// <summary>
        /// Collects contact folders from every top-level MAPI folder, recursing through
        /// ProcessFolder. On failure it returns the folders found so far, so the result is never
        /// null but may be empty or partial.
        /// </summary>
        public static List<OutlookFolder> GetOutlookContactFolders()
        {
            List<OutlookFolder> foundFolders = new List<OutlookFolder>();
            try
            {
                Microsoft.Office.Interop.Outlook.Application application = new Microsoft.Office.Interop.Outlook.Application();
                Microsoft.Office.Interop.Outlook.NameSpace ns = application.GetNamespace("MAPI");
                ns.Logon("", null, null, null);
                foreach (MAPIFolder folder in ns.Folders)
                {
                    ProcessFolder(folder, foundFolders);
                }
            }
            catch (Exception exception)
            {
                Tracer.Instance.WriteLine(exception.ToString(), Tracer.MessageTypes.Error, "Can not find Outlook contact folders.");
            }
            return foundFolders;
        }

        /// <summary>
        /// Runs synchronously on the calling thread. It reports OpeningFiles, then ReadingContent
        /// with a percentage per contact, and ends with Finished at 100 or, when the outer catch is
        /// reached, Error at 0.
        /// </summary>
        public void LoadFromOutlook()
        {
            Tracer.Instance.WriteLine("DataImport::LoadFromOutlook()", Tracer.MessageTypes.Information, null);
            Microsoft.Office.Interop.Outlook.Application application = null;
            Microsoft.Office.Interop.Outlook.NameSpace nameSpace = null;
            try
            {
                if (this.statusUpdateHandler != null)
                {
                    this.statusUpdateHandler(ImportStates.OpeningFiles, 0);
                }
                application = new Microsoft.Office.Interop.Outlook.Application();
                nameSpace = application.GetNamespace("MAPI");
                Tracer.Instance.WriteLine("  Outlook.ApplicationClass found, Version " + application.Version, Tracer.MessageTypes.Information, null);
                // Missing.Value keeps Outlook's default profile and password, and the two true
                // values ask for a logon dialog and a new session. Outlook may therefore prompt
                // the user here.
                nameSpace.Logon(Missing.Value, Missing.Value, true, true);
                MAPIFolder calendarFolder = null;
                MAPIFolder tasksFolder = null;
                Microsoft.Office.Interop.Outlook.Items tasks = null;
                MAPIFolder notesFolder = null;
                Microsoft.Office.Interop.Outlook.Items notes = null;
                MAPIFolder contactsFolder = null;
                Microsoft.Office.Interop.Outlook.Items contacts = null;
                if (this.importAppos)
                {
                    calendarFolder = nameSpace.GetDefaultFolder(OlDefaultFolders.olFolderCalendar);
                    Microsoft.Office.Interop.Outlook.Items appointments = calendarFolder.Items;
                }
                if (this.importTodos)
                {
                    tasksFolder = nameSpace.GetDefaultFolder(OlDefaultFolders.olFolderTasks);
                    tasks = tasksFolder.Items;
                }
                if (this.importNotices)
                {
                    notesFolder = nameSpace.GetDefaultFolder(OlDefaultFolders.olFolderNotes);
                    notes = notesFolder.Items;
                }
                if (this.importContacts)
                {
                    if (this.sourceFolder != null)
                    {
                        // The stored folder and store IDs locate the chosen folder. When no source
                        // folder is set, or the lookup returns null, the default Contacts folder
                        // is used instead.
                        contactsFolder = nameSpace.GetFolderFromID(this.sourceFolder.FolderId, this.sourceFolder.StoreId);
                    }
                    if (contactsFolder == null)
                    {
                        contactsFolder = nameSpace.GetDefaultFolder(OlDefaultFolders.olFolderContacts);
                    }
                    contacts = contactsFolder.Items;
                }
                // A failure while counting one kind of item is logged and leaves that count at 0,
                // so the import itself still goes ahead.
                Tracer.Instance.WriteLine("  Counting...", Tracer.MessageTypes.Information, null);
                int taskCount = 0;
                if (this.importTodos)
                {
                    try
                    {
                        taskCount = tasks.Count;
                    }
                    catch (Exception exception)
                    {
                        Tracer.Instance.WriteLine(exception.ToString(), Tracer.MessageTypes.Error, "Error while counting outlook tasks.");
                    }
                }
                int noteCount = 0;
                if (this.importNotices)
                {
                    try
                    {
                        noteCount = notes.Count;
                    }
                    catch (Exception exception)
                    {
                        Tracer.Instance.WriteLine(exception.ToString(), Tracer.MessageTypes.Error, "Error while counting outlook notes.");
                    }
                }
                int contactCount = 0;
                if (this.importContacts)
                {
                    try
                    {
                        contactCount = contacts.Count;
                    }
                    catch (Exception exception)
                    {
                        Tracer.Instance.WriteLine(exception.ToString(), Tracer.MessageTypes.Error, "Error while counting outlook contacts.");
                    }
                }
                // The total is the divisor for the progress percentage. It sums every selected
                // kind, while processedCount grows by one per contact.
                int totalCount = ((taskCount + noteCount) + contactCount);
                int processedCount = 0;
                if (this.importContacts)
                {
                    try
                    {
                        // If the destination is not a ContactFolder, this cast throws. The outer
                        // contacts catch logs it, no contacts are copied, and the method still
                        // logs off and reports Finished.
                        ContactFolder contactFolder = (ContactFolder) this.destinationFolder;
                        foreach (object entry in contacts)
                        {
                            // Pumps pending Windows messages between contacts, so a UI that calls
                            // this on its own thread keeps repainting while the loop runs.
                            System.Windows.Forms.Application.DoEvents();
                            try
                            {
                                ContactItem outlookContact = (ContactItem) entry;
                                // Looks for a contact in the destination folder that already
                                // carries this Outlook EntryID. A match is updated instead of
                                // duplicated, so repeated imports stay idempotent per Outlook
                                // contact. The folder's contacts are fetched again for every
                                // Outlook contact.
                                FolderContactItem item = App.Instance.GetContacts(new List<string> { this.destinationFolder.OidString }).Where<FolderContactItem>(c => c.LocalOutlookEntryId == outlookContact.EntryID).FirstOrDefault<FolderContactItem>();
                                bool isNew = false;
                                if (item == null)
                                {
                                    isNew = true;
                                    item = ObjectFactory.CreateFolderContactItem();
                                }
                                // Stores the Outlook EntryID on the item, which is the key the
                                // lookup above uses on later runs.
                                item.LocalOutlookEntryId = outlookContact.EntryID;
                                if (outlookContact.Anniversary < new DateTime(0xfa0, 1, 1))
                                {
                                    item.Anniversary = outlookContact.Anniversary;
                                }
                                item.AssistantName = outlookContact.AssistantName;
                                // Outlook reports "no birthday" as a far-future date, so only
                                // dates before year 4000 are copied. Anniversary is copied with
                                // the same check.
                                if (outlookContact.Birthday < new DateTime(0xfa0, 1, 1))
                                {
                                    item.Birthday = outlookContact.Birthday;
                                }
                                item.Description = outlookContact.Body;
                                item.BusinessAddressCity = outlookContact.BusinessAddressCity;
                                item.BusinessAddressCountry = outlookContact.BusinessAddressCountry;
                                item.BusinessAddressPostalCode = outlookContact.BusinessAddressPostalCode;
                                item.BusinessAddressPostOfficeBox = outlookContact.BusinessAddressPostOfficeBox;
                                item.BusinessAddressState = outlookContact.BusinessAddressState;
                                item.BusinessAddressStreet = outlookContact.BusinessAddressStreet;
                                item.CompanyName = outlookContact.CompanyName;
                                item.CustomerID = outlookContact.CustomerID;
                                item.Department = outlookContact.Department;
                                item.Email1Address = outlookContact.Email1Address;
                                item.Email2Address = outlookContact.Email2Address;
                                item.Email3Address = outlookContact.Email3Address;
                                item.Firstname = outlookContact.FirstName;
                                switch (outlookContact.Gender)
                                {
                                    case OlGender.olFemale:
                                        item.Gender = FolderContactItem.Genders.FEMALE;
                                        break;

                                    case OlGender.olMale:
                                        item.Gender = FolderContactItem.Genders.MALE;
                                        break;

                                    case OlGender.olUnspecified:
                                        item.Gender = FolderContactItem.Genders.UNKNOWN;
                                        break;
                                }
                                item.Hobby = outlookContact.Hobby;
                                item.HomeAddressCity = outlookContact.HomeAddressCity;
                                item.HomeAddressCountry = outlookContact.HomeAddressCountry;
                                item.HomeAddressPostalCode = outlookContact.HomeAddressPostalCode;
                                item.HomeAddressState = outlookContact.HomeAddressState;
                                item.HomeAddressStreet = outlookContact.HomeAddressStreet;
                                item.HomeAddressPostOfficeBox = outlookContact.HomeAddressPostOfficeBox;
                                item.JobTitle = outlookContact.JobTitle;
                                item.Language = outlookContact.Language;
                                item.Lastname = outlookContact.LastName;
                                item.Middlename = outlookContact.MiddleName;
                                item.OfficeLocation = outlookContact.OfficeLocation;
                                item.OtherAddressCity = outlookContact.OtherAddressCity;
                                item.OtherAddressCountry = outlookContact.OtherAddressCountry;
                                item.OtherAddressPostalCode = outlookContact.OtherAddressPostalCode;
                                item.OtherAddressState = outlookContact.OtherAddressState;
                                item.OtherAddressStreet = outlookContact.OtherAddressStreet;
                                item.OtherAddressPostOfficeBox = outlookContact.OtherAddressPostOfficeBox;
                                item.Salutation = outlookContact.Title;
                                item.WebPage = outlookContact.WebPage;
                                item.Spouse = outlookContact.Spouse;
                                item.Subject = outlookContact.Subject;
                                item.Suffix = outlookContact.Suffix;
                                // A new item is first added and the task awaited, then linked to
                                // the folder. An existing item is only saved. Both calls block on
                                // their task.
                                if (isNew)
                                {
                                    Task addTask = App.Instance.AddContact(item);
                                    addTask.Wait();
                                    App.Instance.AddContactToFolder(item, contactFolder);
                                }
                                else
                                {
                                    Task saveTask = App.Instance.SaveObject(item);
                                    saveTask.Wait();
                                }
                                // Phone numbers are set after the add or save, so a new item
                                // already exists through App.Instance when they are written.
                                item.SetPhoneNumber(App.PhoneNumerTypes.Pager, outlookContact.PagerNumber);
                                item.SetPhoneNumber(App.PhoneNumerTypes.Business_Mobile_Phone, outlookContact.MobileTelephoneNumber);
                                item.SetPhoneNumber(App.PhoneNumerTypes.Home_Phone, outlookContact.HomeTelephoneNumber);
                                item.SetPhoneNumber(App.PhoneNumerTypes.Business_Fax, outlookContact.BusinessFaxNumber);
                                item.SetPhoneNumber(App.PhoneNumerTypes.Business_Phone, outlookContact.BusinessTelephoneNumber);
                                item.SetPhoneNumber(App.PhoneNumerTypes.Car_Phone, outlookContact.CarTelephoneNumber);
                                if (this.statusUpdateHandler != null)
                                {
                                    // The percentage is computed before the increment, so the
                                    // first contact reports 0. With 4 contacts and no other kinds
                                    // selected, the steps are 0, 25, 50 and 75, and the Finished
                                    // state then reports 100.
                                    this.statusUpdateHandler(ImportStates.ReadingContent, (int) ((((double) processedCount) / ((double) totalCount)) * 100.0));
                                }
                                processedCount++;
                            }
                            catch (Exception exception)
                            {
                                Tracer.Instance.WriteLine(exception.ToString(), Tracer.MessageTypes.Error, "Error while importing contact.");
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        Tracer.Instance.WriteLine(exception.ToString(), Tracer.MessageTypes.Error, "Error while importing contacts.");
                    }
                }
                // Logs off, drops the Application reference and forces a collection, so the
                // runtime can release the Outlook COM objects it wrapped.
                nameSpace.Logoff();
                application = null;
                GC.Collect();
                if (this.statusUpdateHandler != null)
                {
                    this.statusUpdateHandler(ImportStates.Finished, 100);
                }
            }
            catch (Exception exception)
            {
                Tracer.Instance.WriteLine(exception.ToString(), Tracer.MessageTypes.Error, "Error while importing contact.");
                if (nameSpace != null)
                {
                    nameSpace.Logoff();
                }
                application = null;
                GC.Collect();
                if (this.statusUpdateHandler != null)
                {
                    this.statusUpdateHandler(ImportStates.Error, 0);
                }
            }
        }

        public enum ImportDataTypes
        {
            GartarelV1 = 0,
            Outlook = 1,
            Csv = 2,
            iCalendar = 3,
            Vcf = 4
        }

        /// <summary>
        /// States passed to StatusUpdateDelegate. LoadFromOutlook reports OpeningFiles,
        /// ReadingContent, Finished and Error.
        /// </summary>
        public enum ImportStates
        {
            OpeningFiles = 0,
            ReadingContent = 1,
            Waiting = 2,
            Finished = 3,
            ErrorOpeningFiles = 4,
            Error = 5
        }

        /// <summary>
        /// Progress callback. LoadFromOutlook invokes it synchronously on its own thread with
        /// percentages from 0 to 100.
        /// </summary>
        public delegate void StatusUpdateDelegate(ImportStates newState, int percentage);
    }
}
