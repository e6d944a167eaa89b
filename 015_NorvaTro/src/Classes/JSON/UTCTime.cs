/*
 * Stores a DateTime's calendar and clock parts as plain integers, copied as given with no time
 * zone conversion. ToString prints them unpadded and leaves out seconds, so times that differ only
 * in seconds print alike.
 */
using System;

namespace NorvaTro.Classes.JSON
{
    public class UTCTime
    {
        public int year;
        public int month;
        public int day;
        public int hour;
        public int minute;
        public int second;

        public UTCTime(DateTime t)
        {
            this.year = t.Year;
            this.month = t.Month;
            this.day = t.Day;
            this.hour = t.Hour;
            this.minute = t.Minute;
            this.second = t.Second;
        }

        public override string ToString()
        {
            return String.Format("{0}-{1}-{2} {3}:{4}", year, month, day, hour, minute);
        }
    }
}
