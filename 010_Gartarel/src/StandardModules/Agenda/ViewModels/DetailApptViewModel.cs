/*
 * Backs the appointment detail view. LoadData copies fields from the selected
 * ApptInstanceViewModel into editable properties and builds checkable folder and category lists.
 * SaveChanges validates, writes the edits back to the instance, then either creates a new stored
 * appointment or updates the existing one, syncing folder and category membership, and finally
 * stores the reminder. The Start and End setters keep the end from falling before the start. The
 * derived Show and Text properties are refreshed through change notifications when their inputs or
 * the edit mode change. LoadData and SaveChanges read the instance without a null check, so
 * ListItemViewModel must hold an ApptInstanceViewModel first.
 */
using System;
using BLL;
using System.Linq;
using StandardModules;
using System.Collections.Generic;
using Gartarel.StandardModules.Agenda.Res;
using SharedComponents;
using Trace = BLL.Trace;
namespace Gartarel.StandardModules.Agenda.ViewModels
{
    public class DetailApptViewModel: DetailFolderItemViewModel
    {
        /// <summary>
        /// Defaults for a new appointment are the next full hour, one hour long, marked busy; at
        /// 14:37 this gives Start 15:00 and End 16:00. MinDate and MaxDate bound the selectable
        /// dates to 2000 through 2100.
        /// </summary>
        public DetailApptViewModel()
        {
            Start = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, 0, 0).AddHours(1);
            End = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, 0, 0).AddHours(2);
            Allocation = AllocationViewModels.Busy;
            MinDate = new DateTime(2000, 1, 1);
            MaxDate = new DateTime(2100, 1, 1);
        }

        /// <summary>
        /// This is null when no list entry is set or the entry is of another type.
        /// </summary>
        private ApptInstanceViewModel ApptInstanceViewModel
        {
            get
            {
                return ListItemViewModel as ApptInstanceViewModel;
            }
        }

        public override void LoadData()
        {
            // A new item without a stored appointment counts as writable; otherwise the stored
            // item must allow writing content, and in both cases the user must be allowed to see
            // details.
            CanEdit = ApptInstanceViewModel.UserCanSeeDetails && (ApptInstanceViewModel.folderApptItem == null || ApptInstanceViewModel.folderApptItem.CanWriteContent);
                
            Start = ApptInstanceViewModel.Start;
            End = ApptInstanceViewModel.End;
            IsAllDay = ApptInstanceViewModel.IsAllDay;
            IsPrivate = ApptInstanceViewModel.IsPrivate;
            Subject = ApptInstanceViewModel.Subject;
            Location = ApptInstanceViewModel.Location;
            Description = ApptInstanceViewModel.Description;

            if (ApptInstanceViewModel.folderApptItem != null)
            {
                // An unknown status number gives null here, which the next block turns into Busy;
                // without a stored item, Allocation keeps its current value.
                Allocation = Allacations.Where(a => a.Value == ApptInstanceViewModel.folderApptItem.Status).FirstOrDefault();
            }
            if (Allocation == null)
            {
                // Value 2 is Busy, the same default the constructor uses, so Allocation is never
                // left null for SaveChanges.
                Allocation = Allacations.Where(a => a.Value == 2).First();
            }

            // The folder list is rebuilt from folders where the user may both create and read
            // items, sorted by SortName. For a stored item, a folder is checked when the item is
            // already in it. For a new item, only the acting user's own default folder is
            // pre-checked.
            AllFolders.Clear();
            foreach (ApptFolder folder in App.Instance.GetFoldersWithTypeAndRight(typeof(ApptFolder), App.AccessRightTypes.CreateItem, App.AccessRightTypes.ReadItem).OrderBy(f => f.SortName))
            {
                bool isInsideFolder = false;
                if (ApptInstanceViewModel.folderApptItem != null)
                {
                    isInsideFolder = ApptInstanceViewModel.folderApptItem.GetFolders().Where(f => f == folder).Any();
                }
                else
                {
                    isInsideFolder = folder.Owner == App.Instance.GetActingUser() && folder.IsDefaultFolder;
                }
                CheckableObjectViewModel vm = new CheckableObjectViewModel(folder, isInsideFolder);
                AllFolders.Add(vm);
            }

            // Only the first user reminder is used. Without a stored item, HasReminder and
            // RemindTime keep their previous values.
            if (ApptInstanceViewModel.folderApptItem != null)
            {
                var reminder = ApptInstanceViewModel.folderApptItem.GetUserReminders().FirstOrDefault();
                if (reminder != null)
                {
                    var ts = reminder.GetTimeBeforeStart();
                    HasReminder = ts.HasValue;

                    if (ts.HasValue)
                    {
                        // The whole minutes of the span are negated before matching, so a 15
                        // minute span matches the entry whose minutesOffset is -15. A span
                        // matching no default entry leaves RemindTime null while HasReminder stays
                        // true.
                        RemindTime = RemindTimes.Where(rt => rt.minutesOffset == -(int)ts.Value.TotalMinutes).FirstOrDefault();
                    }
                }
                else
                {
                    HasReminder = false;
                    RemindTime = null;
                }
            }

            // The category list is rebuilt the same way, sorted by name. For a new item, no
            // category is pre-checked.
            AllCategories.Clear();
            foreach (Category cat in App.Instance.GetCategories(false).OrderBy(c => c.Name))
            {
                bool isCatInItem = false;
                if (ApptInstanceViewModel.folderApptItem != null)
                {
                    isCatInItem = ApptInstanceViewModel.folderApptItem.GetCategories().Where(c => c == cat).Any();
                }
                CheckableObjectViewModel vm = new CheckableObjectViewModel(cat, isCatInItem);
                AllCategories.Add(vm);
            }

            // These two properties depend on the instance and its stored item rather than on a
            // setter of this class, so their changes are raised by hand after loading.
            FirePropertyChanged("UserCanSeeDetails");
            FirePropertyChanged("ShowCategoriesCaption");
        }

        /// <summary>
        /// The check passes only when at least one folder is checked. It also sets ShowErrorFolder,
        /// so the view can show the error until HideValidation clears it.
        /// </summary>
        public bool Validate()
        {
            ShowErrorFolder = !AllFolders.Where(f => f.IsChecked).Any();

            return !ShowErrorFolder;
        }

        public void HideValidation()
        {
            ShowErrorFolder = false;
        }

        private bool showErrorFolder;
        public bool ShowErrorFolder
        {
            get
            {
                return showErrorFolder;
            }
            set
            {
                SetProperty(ref showErrorFolder, value, "ShowErrorFolder");
            }
        }

        /// <summary>
        /// The edits are first copied into the instance, and the later steps read from there. The
        /// method returns false on failed validation or when copying throws. Exceptions in the
        /// storing steps that follow are not caught here.
        /// </summary>
        public override bool SaveChanges()
        {
            if (!Validate())
            {
                return false;
            }
            // Only the assignments to the instance are guarded. A failure is logged and returns
            // false before anything is stored.
            try
            {
                ApptInstanceViewModel.Start = Start;
                ApptInstanceViewModel.End = End;
                ApptInstanceViewModel.IsAllDay = IsAllDay;
                ApptInstanceViewModel.IsPrivate = IsPrivate;
                ApptInstanceViewModel.Subject = Subject;
                ApptInstanceViewModel.Location = Location;
                ApptInstanceViewModel.Description = Description;
            }
            catch (Exception ex)
            {
                Trace.Tracer.Instance.WriteLine(ex.ToString(), Trace.Tracer.MessageTypes.Error);
                return false;
            }

    
            // New item path: a fresh stored appointment is filled from the instance. The checked
            // folders and categories are passed as id lists, each id followed by a semicolon, so
            // two checked folders give "id1;id2;".
            if (ApptInstanceViewModel.IsNewItem)
            {
                FolderApptItem folderApptItem = ObjectFactory.CreateFolderApptItem();
                folderApptItem.Start = ApptInstanceViewModel.Start;
                folderApptItem.End = ApptInstanceViewModel.End;
                folderApptItem.AllDay = ApptInstanceViewModel.IsAllDay;
                folderApptItem.IsPrivate = ApptInstanceViewModel.IsPrivate;
                folderApptItem.Subject = ApptInstanceViewModel.Subject;
                folderApptItem.Location = ApptInstanceViewModel.Location;
                folderApptItem.Description = ApptInstanceViewModel.Description;
                // Allocation is non-null here because the constructor and LoadData both fall back
                // to Busy.
                folderApptItem.Status = Allocation.Value;

                folderApptItem.DesiredFolderIds = "";
                foreach (var item in AllFolders)
                {
                    // The entries were built only from ApptFolder objects in LoadData, so the cast
                    // yields the folder.
                    var folder = item.TheObject as ApptFolder;
                    if (item.IsChecked)
                    {
                        folderApptItem.DesiredFolderIds += folder.OidString + ";";
                    }
                }

                folderApptItem.DesiredCatIds = "";
                foreach (var item in AllCategories)
                {
                    var cat = item.TheObject as Category;
                    if (item.IsChecked)
                    {
                        folderApptItem.DesiredCatIds += cat.OidString + ";";
                    }
                }

                // Blocking until the item is added means the instance can then point at it. Once
                // IsNewItem is cleared, a later save takes the update path instead of adding a
                // duplicate.
                var task = App.Instance.AddAppointment(folderApptItem);
                if (task != null) task.Wait();

                ApptInstanceViewModel.folderApptItem = folderApptItem;
                ApptInstanceViewModel.IsNewItem = false;
            }
            else
            {
                FolderApptItem folderApptItem = ApptInstanceViewModel.folderApptItem;
                // An occurrence of a series is stored as its changed occurrence (the series' pattern
                // with the occurrence's index, in the series' folders), so the series keeps its times.
                if (folderApptItem.AppointmentType == 1)
                {
                    // Only type 1 takes this detour; other types are updated in place. The
                    // occurrence is added and waited for before its fields are set, and the
                    // instance is repointed to it. Because of that, the field update, the
                    // membership sync and the reminder below all apply to the occurrence, not the
                    // series.
                    System.Xml.Linq.XElement pattern = System.Xml.Linq.XElement.Parse(folderApptItem.RecurPattern);
                    pattern.SetAttributeValue("Index", ApptInstanceViewModel.SeriesInstance);
                    FolderApptItem occurrence = ObjectFactory.CreateFolderApptItem();
                    occurrence.AppointmentType = 3;
                    occurrence.RecurPattern = pattern.ToString(System.Xml.Linq.SaveOptions.DisableFormatting);
                    occurrence.DesiredFolderIds = folderApptItem.GetFoldersCSV();
                    occurrence.DesiredCatIds = "";
                    App.Instance.AddAppointment(occurrence).Wait();
                    ApptInstanceViewModel.folderApptItem = folderApptItem = occurrence;
                }
                // The stored item gets the edited fields and is saved, waiting for completion
                // before membership is changed.
                folderApptItem.Start = ApptInstanceViewModel.Start;
                folderApptItem.End = ApptInstanceViewModel.End;
                folderApptItem.AllDay = ApptInstanceViewModel.IsAllDay;
                folderApptItem.IsPrivate = ApptInstanceViewModel.IsPrivate;
                folderApptItem.Subject = ApptInstanceViewModel.Subject;
                folderApptItem.Location = ApptInstanceViewModel.Location;
                folderApptItem.Description = ApptInstanceViewModel.Description;
                folderApptItem.Status = Allocation.Value;
                var task = App.Instance.SaveObject(folderApptItem);
                if (task != null) task.Wait();

                // Only differences cause calls: a checked folder the item is not in is added, and
                // an unchecked folder it is in is removed. Membership is queried again for each
                // entry, and each call is waited on, so changes run one after another.
                foreach (var item in AllFolders)
                {
                    var folder = item.TheObject as ApptFolder;
                    if (item.IsChecked && !folderApptItem.GetFolders().Where(f => f == folder).Any())
                    {
                        App.Instance.AddAppointmentToFolder(folderApptItem, folder).Wait();
                    }
                    else if (!item.IsChecked && folderApptItem.GetFolders().Where(f => f == folder).Any())
                    {
                        App.Instance.RemoveAppointmentFromFolder(folderApptItem, folder).Wait();
                    }
                }

                // Category membership is synced by the same add-or-remove comparison.
                foreach (var item in AllCategories)
                {
                    var cat = item.TheObject as Category;
                    if (item.IsChecked && !folderApptItem.GetCategories().Where(c => c == cat).Any())
                    {
                        App.Instance.AddCategoryToItem(folderApptItem, cat).Wait();
                    }
                    else if (!item.IsChecked && folderApptItem.GetCategories().Where(c => c == cat).Any())
                    {
                        App.Instance.RemoveCategoryFromItem(folderApptItem, cat).Wait();
                    }
                }
            }

            // This runs on both paths after the instance points at the stored item.
            // UpdateAllUserReminders is raised only around the assignment of the reminder XML,
            // which is built from HasReminder, the chosen RemindTime and the saved start.
            ApptInstanceViewModel.folderApptItem.UpdateAllUserReminders = true;
            ApptInstanceViewModel.folderApptItem.CurrentUserReminder = RemindTime.GetXmlString(HasReminder, RemindTime, ApptInstanceViewModel.folderApptItem.Start);
            ApptInstanceViewModel.folderApptItem.UpdateAllUserReminders = false;

            return true;
        }
 
        /// <summary>
        /// Entering or leaving edit mode changes which fields are shown, so every dependent
        /// visibility property is raised. Leaving edit mode also clears any folder error left from
        /// a failed save. The new value is cast to bool because IsInEditMode is a bool property.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName, object newValue)
        {
            base.OnPropertyChanged(propertyName, newValue);

            if (propertyName == "IsInEditMode")
            {
                FirePropertyChanged("ShowSubject");
                FirePropertyChanged("ShowLocation");
                FirePropertyChanged("ShowAllDay");
                FirePropertyChanged("ShowPrivate");
                FirePropertyChanged("ShowReminderCaption");
                FirePropertyChanged("ShowCategoriesCaption");
                if (!(bool)newValue)
                {
                    HideValidation();
                }
            }
        }


        private bool canEdit;
        public bool CanEdit
        {
            get 
            { 
                return canEdit; 
            }
            set 
            { 
                SetProperty(ref canEdit, value, "CanEdit"); 
            }
        }

#region Sichtbarkeit

        public bool UserCanSeeDetails
        {
            get 
            { 
                // This is false when no appointment entry is set.
                return ApptInstanceViewModel != null && ApptInstanceViewModel.UserCanSeeDetails; 
            }
        }
        #endregion

        #region Allgemein
        private bool hasReminder;
        public bool HasReminder
        {
            get 
            { 
                return hasReminder; 
            }
            set 
            {
                // The caption depends on HasReminder, so it is raised only when the value actually
                // changed.
                if (SetProperty(ref hasReminder, value, "HasReminder"))
                {
                    FirePropertyChanged("ShowReminderCaption");
                }
            }
        }

        private bool isAllDay;
        public bool IsAllDay
        {
            get 
            { 
                return isAllDay; 
            }
            set 
            { 
                // The all-day flag changes what StartTimeText and DurationText return, so both are
                // refreshed together with ShowAllDay.
                if (SetProperty(ref isAllDay, value, "IsAllDay"))
                {
                    FirePropertyChanged("ShowAllDay"); 
                    FirePropertyChanged("StartTimeText");
                    FirePropertyChanged("DurationText");
                }
            }
        }

        private bool isPrivate;
        public bool IsPrivate
        {
            get 
            { 
                return isPrivate; 
            }
            set 
            { 
                if (SetProperty(ref isPrivate, value, "IsPrivate"))
                {
                    FirePropertyChanged("ShowPrivate");
                }
            }
        }

        private string subject;
        public string Subject
        {
            get 
            { 
                return subject; 
            }
            set 
            { 
                if (SetProperty(ref subject, value, "Subject"))
                {
                    FirePropertyChanged("ShowSubject");
                }
            }
        }

        private string location;
        public string Location
        {
            get 
            { 
                return location; 
            }
            set 
            { 
                if (SetProperty(ref location, value, "Location"))
                {
                    FirePropertyChanged("ShowLocation");
                }
            }
        }

        #endregion
        #region Darstellung
        /// <summary>
        /// In view mode, subject and location are shown only when they are not empty. The all-day
        /// and private flags are shown when set or while editing. The reminder caption is shown
        /// only outside edit mode, when a reminder exists.
        /// </summary>
        public bool ShowSubject
        {
            get 
            { 
                return !String.IsNullOrEmpty(Subject) && !IsInEditMode; 
            }
        }

        public bool ShowLocation
        {
            get 
            { 
                return !String.IsNullOrEmpty(Location) && !IsInEditMode; 
            }
        }

        public bool ShowAllDay
        {
            get 
            { 
                return IsAllDay || IsInEditMode; 
            }
        }

        public bool ShowPrivate
        {
            get 
            { 
                return IsPrivate || IsInEditMode; 
            }
        }

        public bool ShowReminderCaption
        {
            get 
            {
                return !IsInEditMode && HasReminder;
            }
        }

        public bool ShowCategoriesCaption
        {
            get 
            {
                // Without an entry there is nothing to show. In view mode, the caption appears
                // only when the stored item has categories; a new item has none until saved.
                if (ApptInstanceViewModel == null) return false;

                return IsInEditMode || (ApptInstanceViewModel.folderApptItem != null && ApptInstanceViewModel.folderApptItem.GetCategories().Any());
            }
        }
        #endregion

#region Inhalt
        string description;
        public string Description
        {
            get 
            { 
                return description; 
            }
            set 
            { 
                SetProperty(ref description, value, "Description"); 
            }
        }

        /// <summary>
        /// MinDate and MaxDate raise no change notification; they are set once in the constructor.
        /// </summary>
        public DateTime MinDate
        {
            get;
            set;
        }

        public DateTime MaxDate
        {
            get;
            set;
        }

        DateTime start;
        public DateTime Start
        {
            get 
            { 
                return start; 
            }
            set 
            { 
                // When the new start passes the end, End is pushed to start plus one hour, and
                // End's setter raises the text notifications. With Start 10:00 and End 11:00,
                // setting Start to 12:00 moves End to 13:00. An end equal to the start is allowed.
                if (SetProperty(ref start, value, "Start"))
                {
                    if (end < value)
                    {
                        End = value.AddHours(1);
                    }
                    else
                    {
                        FirePropertyChanged("StartDateText");
                        FirePropertyChanged("StartTimeText");
                        FirePropertyChanged("DurationText");
                    }
                }
            }
        }

        public string StartDateText
        {
            get
            {
                return start.ToLongDateString();
            }
        }

        public string StartTimeText
        {
            get
            {
                if (IsAllDay)
                {
                    return Strings.AllDay;
                }
                else
                {
                    return start.ToShortTimeString();
                }
            }
        }


        DateTime end;
        public DateTime End
        {
            get 
            { 
                return end; 
            }
            set 
            { 
                // Mirror of Start: an end before the start pulls Start to end minus one hour. With
                // Start 10:00, setting End to 9:30 moves Start to 8:30. Start's setter then finds
                // End not earlier and raises the texts, so the two setters do not loop.
                if (SetProperty(ref end, value, "End"))
                {
                    if (value < start)
                    {
                        Start = value.AddHours(-1);
                    }
                    else
                    {
                        FirePropertyChanged("StartDateText");
                        FirePropertyChanged("StartTimeText");
                        FirePropertyChanged("DurationText");
                    }
                }
            }
        }

        public string DurationText
        {
            get
            {
                if (IsAllDay)
                {
                    var ts = End - Start;
                    // For all-day items, days is whole hours divided by 24, plus one, minus one
                    // again when the span is an exact multiple of 24 hours. So 48 hours give 2, 30
                    // hours give 2, and 24 hours give 1. A result of one day or less returns an
                    // empty text.
                    int days = (int)ts.TotalHours / 24 + 1;
                    if ((ts.TotalHours % 24) == 0)
                    {
                        days -= 1;
                    }
                    if (days <= 1)
                    {
                        return "";
                    }
                    return days + " " + Strings.days;
                }
                var ts2 = end - start;
                if (ts2.TotalMinutes < 0)
                    return "";
                // Timed items show hours and two-digit minutes up to 24 hours, so 90 minutes give
                // "1:30h". Longer spans use the day and hour components with the localized unit
                // words, so 26 hours give 1 day and 2 hours. A negative span gives an empty text.
                if (ts2.TotalHours <= 24)
                {
                    return ts2.Hours + ":" + ts2.Minutes.ToString("00") + "h";
                }
                else
                {
                    return ts2.Days + " " + Strings.days + " " + ts2.Hours + " " + Strings.hours;
                }
            }
        }


        public List<AllocationViewModel> Allacations
        {
            get
            {
                // Each call returns the shared static instances, so a matched or selected
                // Allocation is the same object as one in this list.
                return AllocationViewModels.AsList();
            }
 
        }

        AllocationViewModel allocation;
        public AllocationViewModel Allocation
        {
            get 
            { 
                return allocation; 
            }
            set 
            { 
                SetProperty(ref allocation, value, "Allocation"); 
            }
        }



        List<RemindTime> remindTimes;
        public List<RemindTime> RemindTimes
        {
            get 
            {
                // The list is created once and cached, so the RemindTime chosen in LoadData is one
                // of the elements the view offers.
                if (remindTimes == null)
                {
                    remindTimes = RemindTime.GetDefaultTimes();
                }
                return remindTimes;
            }
        }

        RemindTime remindTime;
        public RemindTime RemindTime
        {
            get 
            { 
                return remindTime; 
            }
            set 
            { 
                if (SetProperty(ref remindTime, value, "RemindTime"))
                {
                    // Choosing a time while editing turns the reminder on. Outside edit mode, as
                    // during LoadData, HasReminder is left as loaded.
                    if (IsInEditMode)
                    {
                        HasReminder = true;
                    }
                }
            }
        }
#endregion

    }
}
