/*
 * Carries one appointment as exchanged in JSON. Its ToString builds the fingerprint string that
 * HashHelper hashes. That string covers the id, texts, start and end to the minute, the all-day
 * flag, recurrence, folders and the private and deleted flags. lastmodified, offset, reminder,
 * category, status and debugData do not affect it.
 */
using System;
using System.Linq;

namespace NorvaTro.Classes.JSON
{
    public class Appointment
    {
        public String id;

        public String subject;
        public String description;
        public String location;

        public UTCTime start;
        public UTCTime end;

        public long lastmodified;
        public long offset;

        public Boolean allday;

        public Object reminder;

        public RecurrencePattern recurrencePattern;

        public String[] folder;

        public String category;
        public Status status;

        public Boolean isPrivate;
        public Boolean deleted;

        public String debugData;

        public override String ToString()
        {
            try
            {
                // A null folder array gets a placeholder so the rest of the fingerprint still counts.
                String xs = id + subject + description + location + start + end + allday + ((recurrencePattern == null) ? "--0--" : recurrencePattern.ToString()) + ((folder == null) ? "--0--" : String.Join("-f-", folder) + folder.Length) + isPrivate + deleted;
                return xs;
            }
            catch (Exception)
            {
                // Any exception yields an empty fingerprint, which hashes the same for every
                // appointment.
                return "";
            }
        }
    }

    public class Status
    {
        public String id;
        public String msg;
        public String color;
    }
}
