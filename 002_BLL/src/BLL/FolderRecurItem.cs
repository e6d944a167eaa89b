/*
 * Extends FolderItem with a time range, all-day flag, location, status, type and recurrence
 * pattern, each stored through SetPropertyValue. Setting RecurPattern also updates IsRecurrening,
 * Duration is derived from Start and End, and StatusString maps the numeric Status to localized
 * text.
 */
namespace BLL
{
    using BLL.Resources;
    using System;

    public class FolderRecurItem : FolderItem
    {
        /// <summary>
        /// Defaults to the empty pattern, so a new item starts out as not recurring.
        /// </summary>
        private string recurPattern = "";
        private bool isRecurring;
        private DateTime start;
        private DateTime end;
        private bool allDay;
        private string location = "";
        private int status;
        private int appointmentType;

        public FolderRecurItem()
        {
        }

        /// <summary>
        /// Goes through the property setters. Because RecurPattern is set there, IsRecurrening
        /// follows it, and any non-empty pattern makes the item recurring.
        /// </summary>
        public FolderRecurItem(DateTime start, DateTime end, string recurPattern)
        {
            this.Start = start;
            this.End = end;
            this.RecurPattern = recurPattern;
        }

        public bool AllDay
        {
            get
            {
                return this.allDay;
            }
            set
            {
                base.SetPropertyValue<bool>("AllDay", ref this.allDay, value);
            }
        }

        public int AppointmentType
        {
            get
            {
                return this.appointmentType;
            }
            set
            {
                base.SetPropertyValue<int>("AppointmentType", ref this.appointmentType, value);
            }
        }

        public DateTime End
        {
            get
            {
                return this.end;
            }
            set
            {
                base.SetPropertyValue<DateTime>("End", ref this.end, value);
            }
        }

        /// <summary>
        /// End minus Start. It is negative when End precedes Start, and zero for a new item whose
        /// dates are both default.
        /// </summary>
        public TimeSpan Duration
        {
            get
            {
                return (this.End - this.Start);
            }
        }

        public bool IsRecurrening
        {
            get
            {
                return this.isRecurring;
            }
            set
            {
                base.SetPropertyValue<bool>("IsRecurrening", ref this.isRecurring, value);
            }
        }

        public string Location
        {
            get
            {
                return this.location;
            }
            set
            {
                // The value passes through SyncronizableItem.Truncate400 before it is stored.
                base.SetPropertyValue<string>("Location", ref this.location, SyncronizableItem.Truncate400(value));
            }
        }

        public string RecurPattern
        {
            get
            {
                return this.recurPattern;
            }
            set
            {
                base.SetPropertyValue<string>("RecurPattern", ref this.recurPattern, value);
                // Any non-empty pattern marks the item as recurring.
                // Null or the empty default clears the flag.
                this.IsRecurrening = !string.IsNullOrEmpty(value);
            }
        }

        public DateTime Start
        {
            get
            {
                return this.start;
            }
            set
            {
                base.SetPropertyValue<DateTime>("Start", ref this.start, value);
            }
        }

        public int Status
        {
            get
            {
                return this.status;
            }
            set
            {
                base.SetPropertyValue<int>("Status", ref this.status, value);
            }
        }

        /// <summary>
        /// Maps 0 to free, 1 to tentative, 2 to busy and 3 to out of office. Any other value, such
        /// as 7, also falls back to FREE.
        /// </summary>
        public string StatusString
        {
            get
            {
                if (this.Status == 0)
                {
                    return Strings.FREE;
                }
                if (this.Status == 2)
                {
                    return Strings.BUSY;
                }
                if (this.Status == 1)
                {
                    return Strings.TENTATIVE;
                }
                if (this.Status == 3)
                {
                    return Strings.OUT_OF_OFFICE;
                }
                return Strings.FREE;
            }
        }
    }
}
