/*
 * Holds an appointment's time span and recurrence settings on top of Entry. Each property reads
 * and writes only its own backing field, with no checks, so End may come before Start and the
 * recurrence fields stay unset until a caller fills them.
 */
using System;
using System.Windows.Forms;


namespace EvbeBex.GartarelV1
{
    public class AppointmentV1 : Entry
    {
        private DateTime start;
        private DateTime end;
        private string recurringId;
        private string recurringType;
        private string recurringValue;
        /// <summary>
        /// Stays DateTime.MinValue, the type's default, until it is set; nothing here compares it
        /// with Start or End.
        /// </summary>
        private DateTime recurringEnd;
        private bool isAllDay;

        public DateTime End
        {
            set { end = value; }
            get { return end; }
        }

        public DateTime Start
        {
            set { start = value; }
            get { return start; }
        }
        public bool IsAllDay
        {
            set { isAllDay = value; }
            get { return isAllDay; }
        }

        public string RecurringId
        {
            set { recurringId = value; }
            get { return recurringId; }
        }

        public string RecurringType
        {
            set { recurringType = value; }
            get { return recurringType; }
        }

        public string RecurringValue
        {
            set { recurringValue = value; }
            get { return recurringValue; }
        }

        public DateTime RecurringEnd
        {
            set { recurringEnd = value; }
            get { return recurringEnd; }
        }

        
    }

}
