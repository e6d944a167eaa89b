using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace BLL
{
    /// <summary>
    /// An appointment: a recurring-capable item in one or more appointment folders, with
    /// categories, linked contacts and per-user reminders.
    /// </summary>
    public class FolderApptItem : FolderRecurItem
    {
        private static readonly string[] StoredProperties =
        {
            "Start", "End", "RecurPattern", "IsRecurrening", "AllDay", "Location", "Status", "AppointmentType",
            "LocalOutlookEntryId", "Subject", "Description", "Label", "IsPrivate"
        };

        private string desiredFolderIds = "";
        private string desiredContactIds = "";
        private string tempReminder;

        public FolderApptItem()
        {
        }

        /// <summary>
        /// The folder OIDs the item is to be stored in, separated by ";" (column DesiredFolderIds).
        /// </summary>
        public string DesiredFolderIds
        {
            get { return desiredFolderIds; }
            set { desiredFolderIds = value; }
        }

        /// <summary>
        /// The contact OIDs linked to the item, separated by ";" (column DesiredContactIds).
        /// </summary>
        public string DesiredContactIds
        {
            get { return desiredContactIds; }
            set { desiredContactIds = value; }
        }

        /// <summary>
        /// The OIDs of the linked contacts, each followed by ";".
        /// </summary>
        [XmlIgnore]
        public string ContactIDsCSV
        {
            get { return string.Concat(App.Instance.GetContactsForAppointment(this).Select(c => c.OidString + ";")); }
        }

        public IEnumerable<ApptFolder> GetFolders()
        {
            return App.Instance.GetApptFoldersForAppointment(this);
        }

        /// <summary>
        /// The OIDs of the item's folders, the calendar resources it belongs to (the store raises
        /// "ResourceIds" when they change).
        /// </summary>
        [XmlIgnore]
        public IEnumerable<Guid> ResourceIds
        {
            get { return GetFolders().Select(f => f.OID).ToList(); }
        }

        public override string GetFoldersCSV(string separator = ";")
        {
            return GetFolderIDsCSV(GetFolders().Cast<Folder>(), separator);
        }

        public override string GetFolderNamesCSV(string separator = ", ")
        {
            return string.Join(separator, GetFolders().Select(f => f.Name));
        }

        public IEnumerable<UserApptReminder> GetUserReminders()
        {
            return App.Instance.GetApptReminders(this);
        }

        /// <summary>
        /// The reminder of the acting user (RemindTime string). A stored item keeps it as a
        /// UserApptReminder in the store; an item not yet stored keeps it until it is added.
        /// </summary>
        public string CurrentUserReminder
        {
            get
            {
                if (!IsStoreItem)
                    return tempReminder;
                User user = App.Instance.GetActingUser();
                UserApptReminder reminder = GetUserReminders().FirstOrDefault(r => user != null && r.UserId == user.OID);
                return (reminder == null) ? null : reminder.Reminder;
            }
            set
            {
                if (!IsStoreItem)
                {
                    tempReminder = value;
                    return;
                }
                User user = App.Instance.GetActingUser();
                if (user == null || (!UpdateAllUserReminders && CurrentUserReminder == value))
                    return;
                List<Guid> userIds = new List<Guid> { user.OID };
                if (UpdateAllUserReminders)
                    userIds.AddRange(GetUserReminders().Select(r => r.UserId));
                foreach (UserApptReminder old in GetUserReminders().Where(r => userIds.Contains(r.UserId)).ToList())
                    WaitFor(App.Instance.DeleteApptReminder(old));
                if (!string.IsNullOrEmpty(value))
                {
                    foreach (Guid userId in userIds.Distinct())
                    {
                        UserApptReminder reminder = ObjectFactory.CreateUserApptReminder(userId, OID);
                        reminder.Reminder = value;
                        WaitFor(App.Instance.AddApptReminder(reminder));
                    }
                }
                OnPropertyChanged("CurrentUserReminder");
            }
        }

        /// <summary>
        /// While true, setting CurrentUserReminder sets the reminder of every user who has one
        /// for this appointment, not only the acting user's.
        /// </summary>
        [XmlIgnore]
        public bool UpdateAllUserReminders { get; set; }

        /// <summary>
        /// True when one of the appointment's folders lets the acting user change its content.
        /// </summary>
        [XmlIgnore]
        public bool CanWriteContent
        {
            get { return GetFolders().Any(f => f.CanWriteContent); }
        }

        public override void Reload(SyncronizableItem reloadedItem)
        {
            ReloadValues(reloadedItem, StoredProperties);
        }

        public override string ToMimeString(string mimeType)
        {
            if (mimeType == "text/xml")
                return ToXmlMimeString();
            return base.ToMimeString(mimeType);
        }

        public static FolderApptItem FromMimeString(string s, string mimeType)
        {
            return FromXmlMimeString<FolderApptItem>(s, mimeType);
        }
    }
}
