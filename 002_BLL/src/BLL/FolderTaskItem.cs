/*
 * Models a task whose scalar fields change through SetPropertyValue. Its urgency is derived on
 * every read from Deadline against today's date, and drawn as a coloured mark for the grid. The
 * object holds neither its folders nor its reminders; each call fetches them from App.Instance.
 * The acting user's reminder is kept in tempReminder until the item is stored, and then in the
 * store. Reload copies only the names in StoredProperties. MIME conversion supports "text/xml" and
 * passes any other type to the base class.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Xml.Serialization;
using BLL.Resources;

namespace BLL
{
    /// <summary>
    /// A task: start, deadline, progress and effort, in one or more task folders, with
    /// categories and per-user reminders.
    /// </summary>
    public class FolderTaskItem : FolderItem
    {
        /// <summary>
        /// How urgent an open task is, from its deadline; higher is more urgent.
        /// </summary>
        public enum Instancies
        {
            /// <summary>
            /// These numeric values index InstancyColors, so reordering or adding a member needs a
            /// matching colour at the same position.
            /// </summary>
            None = 0,
            Later = 1,
            ThisWeek = 2,
            Today = 3,
            Overdue = 4
        }

        /// <summary>
        /// Reload copies exactly these properties from the reloaded item. A stored field missing
        /// here, such as DesiredFolderIds, keeps its old value after a reload.
        /// </summary>
        private static readonly string[] StoredProperties =
        {
            "Description", "Subject", "Priority", "Progress", "Finished", "Start", "Location", "Deadline",
            "EffortPlanned", "EffortReal", "Cancelled"
        };

        private DateTime start;
        private DateTime deadline;
        private bool finished;
        private bool cancelled;
        private int priority;
        private int progress;
        private int effortPlanned;
        private int effortReal;
        private string location = "";
        private string desiredFolderIds = "";
        /// <summary>
        /// Used only while IsStoreItem is false.
        /// </summary>
        private string tempReminder;

        public FolderTaskItem()
        {
        }

        public DateTime Start
        {
            get { return start; }
            set { SetPropertyValue("Start", ref start, value); }
        }

        public DateTime Deadline
        {
            get { return deadline; }
            set { SetPropertyValue("Deadline", ref deadline, value); }
        }

        public bool Finished
        {
            get { return finished; }
            set { SetPropertyValue("Finished", ref finished, value); }
        }

        public bool Cancelled
        {
            get { return cancelled; }
            set { SetPropertyValue("Cancelled", ref cancelled, value); }
        }

        /// <summary>
        /// A TaskItemPriority value.
        /// </summary>
        public int Priority
        {
            get { return priority; }
            set { SetPropertyValue("Priority", ref priority, value); }
        }

        /// <summary>
        /// Percent done.
        /// </summary>
        public int Progress
        {
            get { return progress; }
            set { SetPropertyValue("Progress", ref progress, value); }
        }

        public int EffortPlanned
        {
            get { return effortPlanned; }
            set { SetPropertyValue("EffortPlanned", ref effortPlanned, value); }
        }

        public int EffortReal
        {
            get { return effortReal; }
            set { SetPropertyValue("EffortReal", ref effortReal, value); }
        }

        public string Location
        {
            get { return location; }
            // The value goes through Truncate400 before it is compared and stored.
            set { SetPropertyValue("Location", ref location, Truncate400(value)); }
        }

        /// <summary>
        /// The folder OIDs the item is to be stored in, separated by ";" (column DesiredFolderIds).
        /// </summary>
        public string DesiredFolderIds
        {
            get { return desiredFolderIds; }
            // Assigned directly, not through SetPropertyValue, so a change here raises no property
            // notification.
            set { desiredFolderIds = value; }
        }

        /// <summary>
        /// Open tasks without a deadline, and finished or cancelled ones, have none.
        /// </summary>
        [XmlIgnore]
        public Instancies Instancy
        {
            get
            {
                // DateTime.MinValue is treated as "no deadline".
                if (Finished || Cancelled || Deadline == DateTime.MinValue)
                    return Instancies.None;
                DateTime today = DateTime.Today;
                // Only dates are compared, so the time of day never matters. If today is Monday, a
                // deadline on Sunday (6 days ahead) gives ThisWeek, and one on next Monday
                // (today.AddDays(7)) gives Later.
                if (Deadline.Date < today)
                    return Instancies.Overdue;
                if (Deadline.Date == today)
                    return Instancies.Today;
                if (Deadline.Date < today.AddDays(7))
                    return Instancies.ThisWeek;
                return Instancies.Later;
            }
        }

        [XmlIgnore]
        public string InstancyName
        {
            // The key comes from the upper-cased enum name, for example "INSTANCY_THISWEEK". If
            // that resource is missing, ResourceManager returns null.
            get { return Strings.ResourceManager.GetString("INSTANCY_" + Instancy.ToString().ToUpperInvariant(), Strings.Culture); }
        }

        private static readonly Color[] InstancyColors = { Color.Transparent, Color.LightGreen, Color.Gold, Color.Orange, Color.Red };

        /// <summary>
        /// A coloured mark for the urgency followed by its name, for the task grid.
        /// </summary>
        public Image GetInstancyImageAndText(int width, int height, Font font, Color backColor)
        {
            // Math.Max keeps the bitmap at least 1×1, which Bitmap requires. The fill below still
            // uses the raw width and height. The Tag links the image back to this task.
            Image image = new Bitmap(Math.Max(width, 1), Math.Max(height, 1));
            image.Tag = this;
            using (Graphics g = Graphics.FromImage(image))
            using (SolidBrush back = new SolidBrush(backColor))
            using (SolidBrush mark = new SolidBrush(InstancyColors[(int)Instancy]))
            {
                g.FillRectangle(back, 0, 0, width, height);
                if (Instancy != Instancies.None)
                    g.FillRectangle(mark, 2, (height - 10) / 2, 10, 10);
                // The text starts at x=16, just right of the mark, even when no mark is drawn.
                g.DrawString(InstancyName, font, Brushes.Black, 16f, (height - font.Height) / 2f);
            }
            return image;
        }

        public IEnumerable<TaskFolder> GetFolders()
        {
            return App.Instance.GetTaskFoldersForTask(this);
        }

        public string GetDesiredFolderIds()
        {
            return GetFoldersCSV(";");
        }

        public override string GetFoldersCSV(string separator = ";")
        {
            // The IDs come from the folders currently returned by GetFolders, not from the
            // DesiredFolderIds field. GetDesiredFolderIds gives the same result.
            return GetFolderIDsCSV(GetFolders().Cast<Folder>(), separator);
        }

        public override string GetFolderNamesCSV(string separator = ", ")
        {
            return string.Join(separator, GetFolders().Select(f => f.Name));
        }

        public IEnumerable<UserTaskReminder> GetUserReminders()
        {
            return App.Instance.GetTaskReminders(this);
        }

        /// <summary>
        /// The reminder of the acting user (RemindTime string). A stored item keeps it as a
        /// UserTaskReminder in the store; an item not yet stored keeps it until it is added.
        /// </summary>
        public string CurrentUserReminder
        {
            get
            {
                if (!IsStoreItem)
                    return tempReminder;
                User user = App.Instance.GetActingUser();
                // With no acting user the predicate is always false, so the getter returns null.
                UserTaskReminder reminder = GetUserReminders().FirstOrDefault(r => user != null && r.UserId == user.OID);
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
                // Comparing with the current value first avoids deleting a reminder and re-adding
                // an identical one.
                if (user == null || CurrentUserReminder == value)
                    return;
                // ToList copies the matches before any delete runs. Every reminder of this user is
                // removed, so duplicates collapse into at most one. WaitFor blocks on each delete
                // before the add below.
                foreach (UserTaskReminder old in GetUserReminders().Where(r => r.UserId == user.OID).ToList())
                    WaitFor(App.Instance.DeleteTaskReminder(old));
                // A null or empty value only removes the user's reminder.
                if (!string.IsNullOrEmpty(value))
                {
                    UserTaskReminder reminder = ObjectFactory.CreateUserTaskReminder(user.OID, OID);
                    reminder.Reminder = value;
                    WaitFor(App.Instance.AddTaskReminder(reminder));
                }
                // Only the stored-item path raises this notification; the unstored path returns
                // earlier without one.
                OnPropertyChanged("CurrentUserReminder");
            }
        }

        public override void Reload(SyncronizableItem reloadedItem)
        {
            ReloadValues(reloadedItem, StoredProperties);
        }

        public override string ToMimeString(string mimeType)
        {
            // Only the exact string "text/xml" is handled here.
            if (mimeType == "text/xml")
                return ToXmlMimeString();
            return base.ToMimeString(mimeType);
        }

        public static FolderTaskItem FromMimeString(string s, string mimeType)
        {
            return FromXmlMimeString<FolderTaskItem>(s, mimeType);
        }
    }
}
