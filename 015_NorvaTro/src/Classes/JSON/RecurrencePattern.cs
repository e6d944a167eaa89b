/*
 * Describes how an appointment repeats. ToString joins every field, with no separator, into the
 * text that Appointment.ToString embeds in its fingerprint, and start and end are rendered by
 * UTCTime to the minute.
 */
using System;

namespace NorvaTro.Classes.JSON
{
    public class RecurrencePattern
    {
        public String id;
        public bool isException;
        public int index;

        public UTCTime start;
        public UTCTime end;

        public int periodicity;

        public String type;

        public String range ;

        public int count;

        public int day;
        public int month;

        public int weekdays;
        public String wom;

        public override string ToString()
        {
            return id + isException + index + start + end + periodicity + type + range + count + day + month + weekdays + wom;
        }
    }
}
