// Stand-in for Microsoft.Office.Interop.Outlook (the Outlook object model): holds only the members this
// project calls (002 BLL/DataImport.cs, 004 OutlookEmailImport, 010 OutlookInterface.cs, 012 DataImport.cs
// and DataExport.cs). Outlook is not installed here: creating its Application fails as COM creation
// fails on a machine without it, so no object of the interfaces below ever exists.
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
    /// <summary>
    /// The enums hold only the members this project uses, with the numbers of the Outlook object
    /// model, so casts to and from int agree with real Outlook.
    /// </summary>
    public enum OlDefaultFolders { olFolderInbox = 6, olFolderCalendar = 9, olFolderContacts = 10, olFolderNotes = 12, olFolderTasks = 13 }
    public enum OlItemType { olMailItem = 0, olAppointmentItem = 1, olContactItem = 2, olTaskItem = 3, olJournalItem = 4, olNoteItem = 5, olPostItem = 6, olDistributionListItem = 7 }
    public enum OlBodyFormat { olFormatUnspecified = 0, olFormatPlain = 1, olFormatHTML = 2, olFormatRichText = 3 }
    public enum OlImportance { olImportanceLow = 0, olImportanceNormal = 1, olImportanceHigh = 2 }
    public enum OlBusyStatus { olFree = 0, olTentative = 1, olBusy = 2, olOutOfOffice = 3 }
    public enum OlTaskStatus { olTaskNotStarted = 0, olTaskInProgress = 1, olTaskComplete = 2, olTaskWaiting = 3, olTaskDeferred = 4 }
    public enum OlRecurrenceType { olRecursDaily = 0, olRecursWeekly = 1, olRecursMonthly = 2, olRecursMonthNth = 3, olRecursYearly = 5, olRecursYearNth = 6 }
    public enum OlRecurrenceState { olApptNotRecurring = 0, olApptMaster = 1, olApptOccurrence = 2, olApptException = 3 }
    [Flags]
    public enum OlDaysOfWeek { olSunday = 1, olMonday = 2, olTuesday = 4, olWednesday = 8, olThursday = 16, olFriday = 32, olSaturday = 64 }
    public enum OlGender { olUnspecified = 0, olFemale = 1, olMale = 2 }
    public enum OlUserPropertyType { olText = 1 }

    public interface _Application
    {
        NameSpace Session { get; }
        string Version { get; }
        NameSpace GetNamespace(string Type);
        object CreateItem(OlItemType ItemType);
    }

    /// <summary>
    /// Through CoClass, new Application() in C# runs the ApplicationClass constructor below, which
    /// always throws, whereas with Outlook installed COM would start or attach to Outlook.
    /// </summary>
    [ComImport, Guid("00063001-0000-0000-C000-000000000046"), CoClass(typeof(ApplicationClass))]
    public interface Application : _Application
    {
    }

    /// <summary>The Outlook application object; Outlook is not installed, so creating it fails.</summary>
    public class ApplicationClass : Application
    {
        public ApplicationClass()
        {
            // What COM creation reports when the class is not registered (REGDB_E_CLASSNOTREG).
            throw new COMException("Retrieving the COM class factory for component with CLSID {0006F03A-0000-0000-C000-000000000046} failed due to the following error: 80040154 Class not registered.", unchecked((int)0x80040154));
        }

        public NameSpace Session { get { throw new InvalidOperationException(); } }
        public string Version { get { throw new InvalidOperationException(); } }
        public NameSpace GetNamespace(string Type) { throw new InvalidOperationException(); }
        public object CreateItem(OlItemType ItemType) { throw new InvalidOperationException(); }
    }

    public interface NameSpace
    {
        Folders Folders { get; }
        void Logon(object Profile, object Password, object ShowDialog, object NewSession);
        void Logoff();
        MAPIFolder GetDefaultFolder(OlDefaultFolders FolderType);
        MAPIFolder GetFolderFromID(string EntryIDFolder, object EntryIDStore);
    }

    public interface MAPIFolder
    {
        OlItemType DefaultItemType { get; }
        string EntryID { get; }
        string StoreID { get; }
        string FolderPath { get; }
        string Name { get; set; }
        Folders Folders { get; }
        Items Items { get; }
    }

    public interface Folders : IEnumerable
    {
        int Count { get; }
    }

    public interface Items : IEnumerable
    {
        int Count { get; }
    }

    public interface UserProperty
    {
        object Value { get; set; }
    }

    public interface UserProperties
    {
        UserProperty Find(string Name, object Custom);
        UserProperty Add(string Name, OlUserPropertyType Type, object AddToFolderFields, object DisplayFormat);
    }

    public interface RecurrencePattern
    {
        OlRecurrenceType RecurrenceType { get; }
        int Interval { get; }
        OlDaysOfWeek DayOfWeekMask { get; }
        bool NoEndDate { get; }
        int Occurrences { get; }
        DateTime PatternStartDate { get; }
        DateTime PatternEndDate { get; }
    }

    public interface Attachment
    {
        string FileName { get; }
        void SaveAsFile(string Path);
    }

    public interface Attachments : IEnumerable
    {
    }

    public interface AppointmentItem
    {
        string EntryID { get; set; }
        string Subject { get; set; }
        string Body { get; set; }
        string Location { get; set; }
        DateTime Start { get; set; }
        DateTime End { get; set; }
        DateTime LastModificationTime { get; set; }
        bool AllDayEvent { get; set; }
        bool IsRecurring { get; set; }
        bool ReminderSet { get; set; }
        int ReminderMinutesBeforeStart { get; set; }
        OlBusyStatus BusyStatus { get; set; }
        OlRecurrenceState RecurrenceState { get; }
        UserProperties UserProperties { get; }
        RecurrencePattern GetRecurrencePattern();
        void Save();
        void Delete();
    }

    public interface TaskItem
    {
        string EntryID { get; set; }
        string Subject { get; set; }
        string Body { get; set; }
        DateTime DueDate { get; set; }
        DateTime ReminderTime { get; set; }
        DateTime LastModificationTime { get; set; }
        bool ReminderSet { get; set; }
        OlImportance Importance { get; set; }
        OlTaskStatus Status { get; set; }
        UserProperties UserProperties { get; }
        void Save();
        void Delete();
    }

    public interface ContactItem
    {
        string EntryID { get; set; }
        string Subject { get; set; }
        string Body { get; set; }
        string Title { get; set; }
        string FirstName { get; set; }
        string MiddleName { get; set; }
        string LastName { get; set; }
        string Suffix { get; set; }
        string CompanyName { get; set; }
        string Department { get; set; }
        string JobTitle { get; set; }
        string OfficeLocation { get; set; }
        string AssistantName { get; set; }
        string Spouse { get; set; }
        string Hobby { get; set; }
        string Language { get; set; }
        string CustomerID { get; set; }
        string WebPage { get; set; }
        string Email1Address { get; set; }
        string Email2Address { get; set; }
        string Email3Address { get; set; }
        string PrimaryTelephoneNumber { get; set; }
        string BusinessTelephoneNumber { get; set; }
        string HomeTelephoneNumber { get; set; }
        string MobileTelephoneNumber { get; set; }
        string CarTelephoneNumber { get; set; }
        string PagerNumber { get; set; }
        string BusinessFaxNumber { get; set; }
        string BusinessAddressStreet { get; set; }
        string BusinessAddressPostOfficeBox { get; set; }
        string BusinessAddressPostalCode { get; set; }
        string BusinessAddressCity { get; set; }
        string BusinessAddressState { get; set; }
        string BusinessAddressCountry { get; set; }
        string HomeAddressStreet { get; set; }
        string HomeAddressPostOfficeBox { get; set; }
        string HomeAddressPostalCode { get; set; }
        string HomeAddressCity { get; set; }
        string HomeAddressState { get; set; }
        string HomeAddressCountry { get; set; }
        string OtherAddressStreet { get; set; }
        string OtherAddressPostOfficeBox { get; set; }
        string OtherAddressPostalCode { get; set; }
        string OtherAddressCity { get; set; }
        string OtherAddressState { get; set; }
        string OtherAddressCountry { get; set; }
        DateTime Birthday { get; set; }
        DateTime Anniversary { get; set; }
        DateTime LastModificationTime { get; set; }
        OlGender Gender { get; set; }
    }

    public interface MailItem
    {
        string Subject { get; set; }
        string Body { get; set; }
        string HTMLBody { get; set; }
        string To { get; set; }
        string CC { get; set; }
        string BCC { get; set; }
        string SenderName { get; set; }
        string SenderEmailAddress { get; set; }
        DateTime ReceivedTime { get; }
        OlBodyFormat BodyFormat { get; set; }
        Attachments Attachments { get; }
    }
}
