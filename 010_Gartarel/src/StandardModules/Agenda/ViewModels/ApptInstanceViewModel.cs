/*
 * Holds the display state for one appointment row in an agenda column list. The row wraps a
 * FolderApptItem, and a null item marks a dummy row. Each setter raises PropertyChanged for its
 * own property and for the computed properties that depend on it: Start and IsAllDay refresh
 * StartTimeText, and the header flags refresh IsListTopOrGroupTop. SetPrivacy decides
 * UserCanSeeDetails from the item's private flag and its folders, and Subject, Location and
 * Description mask their text when details are hidden.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using System.Linq;
using Gartarel.StandardModules.Agenda.Res;

using StandardModules.Agenda;
using EmailModule.EmailDB.BLL;
using BLL;
using System.Globalization;
using EmailModule.EmailDB.DAL;

namespace Gartarel.StandardModules.Agenda.ViewModels
{
	public class ApptInstanceViewModel : ListItemViewModel
	{
        /// <summary>
        /// Null for dummy rows. SetPrivacy and StartTimeText both check for null before using it.
        /// </summary>
        internal FolderApptItem folderApptItem;
        // Where folderApptItem is a series: the index of this row's occurrence in it.
        internal int SeriesInstance;

		#region Private


        #region GroupTop, ListTop

        /// <summary>
        /// The two header flags are combined in IsListTopOrGroupTop.
        /// </summary>
        bool isGroupTop = false;
        bool isListTop = false;
        #endregion GroupTop, ListTop

        #region Subject
        private string subject;
        #endregion Subject

        #region Location
        private string location;
        #endregion Location

        #region Description
        private string description;
        #endregion Description

        #region Start
        private DateTime start;
        #endregion Start

        #region IsAllDay
        private bool isAllDay;
        #endregion IsAllDay

        #region IsPrivate
        private bool isPrivate;
        #endregion IsPrivate
        /// <summary>
        /// Defaults to false, but the constructor always calls SetPrivacy, so it is assigned before
        /// any getter reads it.
        /// </summary>
        private bool userCanSeeDetails;

        #region End
        private DateTime end;
        #endregion End

        #region IsVisibleDespiteActiveFilter
        private bool isVisibleDespiteActiveFilter;
        #endregion IsVisibleDespiteActiveFilter


        #endregion Private

      
        /// <summary>
        /// With a null item, IsDummy becomes true and SetPrivacy leaves details visible, because
        /// its hidden flag stays false.
        /// </summary>
        public ApptInstanceViewModel(ColumnApptViewModel parentViewModel, FolderApptItem folderApptItem)
        {
            this.ParentViewModel = parentViewModel;
			this.folderApptItem = folderApptItem;
			this.IsDummy = folderApptItem == null;
            SetPrivacy();
        }

        /// <summary>
        /// Hides the base property with a typed view of it. The value is stored in the base as a
        /// ColumnViewModel, so the getter returns null if the base holds some other column type.
        /// </summary>
        new public ColumnApptViewModel ParentViewModel
        {
            get { return base.ParentViewModel as ColumnApptViewModel; }
            set
            {
                base.ParentViewModel = value;
            }
        }

        #region GroupTop, ListTop
        public bool IsListTopOrGroupTop
        {
            get
            {
                // A row that is shown despite the active filter never draws a header, whatever its
                // group or list flags are.
                if (isVisibleDespiteActiveFilter)
                    return false;
                else
                return isGroupTop || isListTop;
            }
        }

        public bool IsGroupTop
        {
            get { return this.isGroupTop; }
            set
            {
                if (this.SetProperty(ref isGroupTop, value, "IsGroupTop"))
                {
                    this.FirePropertyChanged("IsListTopOrGroupTop");
                }
            }
        }
        public bool IsListTop
        {
            get { return this.isListTop; }
            set
            {
                if (this.SetProperty(ref isListTop, value, "IsListTop"))
                {
                    this.FirePropertyChanged("IsListTopOrGroupTop");
                }
            }
        }
        /// <summary>
        /// Buckets by calendar date only. Today gives Today, the next day gives Tomorrow, and every
        /// other date, past ones included, gives Later. For example, a Start of yesterday at 09:00
        /// falls into Later.
        /// </summary>
        public string GroupHeaderText
        {
            get
            {
                if (this.Start.Date == DateTime.Today)
                    return Strings.Today;
                if (this.Start.Date == DateTime.Today.AddDays(1))
                    return Strings.Tomorrow;

                return Strings.Later;
            }
        }
        #endregion GroupTop, ListTop


        #region Subject
        public string Subject
        {
            get
            {
                // Subject is masked even when it is empty, unlike Location and Description.
                if (!userCanSeeDetails)
                    return BLL.Resources.Strings.HIDDEN_BY_PRIVACY;
                return this.subject;
            }

            set
            {
                this.SetProperty(ref subject, value, "Subject");
            }
        }
        #endregion Subject

        #region Location
        public string Location
        {
            get
            {
                if (!userCanSeeDetails)
                {
                    // An empty location stays empty while hidden, so no placeholder appears for a
                    // value that does not exist.
                    if (this.HasLocation)
                        return BLL.Resources.Strings.HIDDEN_BY_PRIVACY;
                }

                return this.location;
            }

            set
            {
                if (this.SetProperty(ref location, value, "Location"))
                {
                    this.FirePropertyChanged("HasLocation");
                }
            }
        }
        /// <summary>
        /// Reads the raw field, so it still reports true while the displayed Location is masked.
        /// </summary>
        public bool HasLocation
        {
            get { return !String.IsNullOrEmpty(this.location); }
        }
        #endregion Location

        #region Description
        public string Description
        {
            get
            {
                if (!userCanSeeDetails)
                {
                    if (this.HasDescription)
                        return BLL.Resources.Strings.HIDDEN_BY_PRIVACY;
                }

                return this.description;
            }

            set
            {
                if (this.SetProperty(ref description, value, "Description"))
                {
                    this.FirePropertyChanged("HasDescription");
                }
            }
        }
        public bool HasDescription
        {
            get { return !String.IsNullOrEmpty(this.description); }
        }
        #endregion Description

        #region Start
        public DateTime Start
        {
            get { return this.start; }
            set
            {
                if (this.SetProperty(ref start, value, "Start"))
                {
                    this.FirePropertyChanged("StartTimeText");
                }
            }
        }
        #endregion Start

        #region IsAllDay
        public bool IsAllDay
        {
            get { return this.isAllDay; }
            set
            {
                if (this.SetProperty(ref isAllDay, value, "IsAllDay"))
                {
                    this.FirePropertyChanged("StartTimeText");
                }
            }
        }
        #endregion IsAllDay

        #region IsPrivate
        public bool IsPrivate
        {
            get { return this.isPrivate; }
            set
            {
                // The recalculation below reads the flags and folders of folderApptItem, not this
                // field.
                if (this.SetProperty(ref isPrivate, value, "IsPrivate"))
                {
                    this.SetPrivacy();
                }
            }
        }
        

        private void SetPrivacy()
        {
            bool hidden = false;
            // Hidden only when the item is private and none of its folders is public or owned by
            // the acting user. For example, a private item that sits in two non-public folders
            // owned by other users is hidden, and adding a single public folder reveals it.
            if (folderApptItem != null && folderApptItem.IsPrivate && !folderApptItem.GetFolders().Where(f => f.IsPublic || f.Owner == App.Instance.GetActingUser()).Any() )
                hidden = true;
            this.UserCanSeeDetails = !hidden;
        }
        public bool UserCanSeeDetails
        {
            get { return this.userCanSeeDetails; }
            set
            {
                // A change re-raises the three masked properties, so bound views switch between
                // real text and the placeholder.
                if (this.SetProperty(ref userCanSeeDetails, value, "UserCanSeeDetails"))
                {
                    this.FirePropertyChanged("Subject");
                    this.FirePropertyChanged("Location");
                    this.FirePropertyChanged("Description");
                }
            }
        }

        #endregion IsPrivate

        #region StartTimeText
        public string StartTimeText
        {
            get
            {
                // Dummy rows show no time at all, not even the all-day text.
                if(folderApptItem == null)
                    return "";

                if (this.isAllDay)
                    return Strings.AllDay;
                return this.start.ToShortTimeString();
            }
        }
        public string StartDateText
        {
            get
            {
                // Uses the weekday, day and month pattern from DateUtils, formatted in the current
                // UI culture.
                return this.start.ToString(BLL.Utilities.DateUtils.Instance.WeekDayDayAndMonthDatePattern, CultureInfo.CurrentUICulture);
            }
        }
        public bool ShowStartDate
        {
            // True for dates after tomorrow, and always true for rows shown despite the filter. If
            // today is Monday, a Wednesday start shows its date and a Tuesday start does not.
            get { return this.isVisibleDespiteActiveFilter ? true : this.start.Date > DateTime.Today.AddDays(1); }
        }

        #endregion StartTimeText

        #region End
        public DateTime End
        {
            get { return this.end; }
            set
            {
                this.SetProperty(ref end, value, "End");
            }
        }
        #endregion End

        #region EndTimeText
        public string EndTimeText
        {
            get
            {
                // All-day rows show no end, and other rows show the word for "until" followed by
                // the short end time.
                if (this.isAllDay)
                    return "";
                return Strings.until + " " + this.end.ToShortTimeString();
            }
        }
        #endregion EndTimeText

        #region IsVisibleDespiteActiveFilter
        public bool IsVisibleDespiteActiveFilter
        {
            get { return this.isVisibleDespiteActiveFilter; }
            set
            {
                // Both dependent properties read this flag, so both are re-raised when it changes.
                if (this.SetProperty(ref isVisibleDespiteActiveFilter, value, "IsVisibleDespiteActiveFilter"))
                {
                    this.FirePropertyChanged("ShowStartDate");
                    this.FirePropertyChanged("IsListTopOrGroupTop");
                }
            }
        }
        #endregion IsVisibleDespiteActiveFilter

    }
}
