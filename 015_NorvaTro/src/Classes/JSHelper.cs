using System;
using System.Linq;
using NorvaTro.Classes.JSON;
using System.Drawing;

namespace NorvaTro.Classes
{
    /// <summary>
    /// JavaScript Helper class for data conversion from .net to Javascript objects.
    /// </summary>
    public static class JSHelper
    {
        /// <summary>
        /// Converts a date time object to a javascript timestamp.
        /// </summary>
        /// <param name="t">Date to convert from.</param>
        /// <returns>Javascript timestamp.</returns>
        public static long Timestamp(DateTime t)
        {
            // Global javascript time origin
            DateTime dtJava = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

            // Source timzone
            DateTime src = t;

            // Difference ticks between both zones       
            dtJava = dtJava.ToUniversalTime();
            // An Unspecified kind is treated as local time here, so the same wall clock gives
            // different timestamps on servers in different zones.
            src = src.ToUniversalTime();

            // javascript timestamp is UTC+0 and GMT timezone based. number of ticks since 1.1.1970 in .net is configured by time zone
            TimeSpan tick = new TimeSpan(src.Ticks - dtJava.Ticks);
            // Example: 1970-01-02 00:00 UTC gives 86400000.
            return (long)tick.TotalMilliseconds;
        }

        /// <summary>
        /// Currently identical to Timestamp; kept separate so recurrence dates can be converted
        /// differently.
        /// </summary>
        public static long TimestampRecurrence(DateTime t)
        {
            // Global javascript time origin
            DateTime dtJava = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

            // Source timzone
            DateTime src = t;

            // Difference ticks between both zones       
            dtJava = dtJava.ToUniversalTime();
            src = src.ToUniversalTime();

            // javascript timestamp is UTC+0 and GMT timezone based. number of ticks since 1.1.1970 in .net is configured by time zone
            TimeSpan tick = new TimeSpan(src.Ticks - dtJava.Ticks);
            return (long)tick.TotalMilliseconds;
        }

        public static UTCTime UTCTime(DateTime t)
        {
            return new UTCTime(t);
        }

        /// <summary>
        /// Converts a javascript timestamp to a .net date object.
        /// </summary>
        /// <param name="ts">Javascript timestamp to convert from.</param>
        /// <returns>.net <see cref="DateTime"/> object.</returns>
        public static DateTime Date(String ts)
        {
            // A null timestamp maps to DateTime.MinValue; an empty or non-numeric string throws.
            if (ts == null)
                return DateTime.MinValue;

            return Date(Convert.ToDouble(ts));
        }

        /// <summary>
        /// Converts a javascript timestamp to a .net date object.
        /// </summary>
        /// <param name="ts">Javascript timestamp to convert from.</param>
        /// <returns>.net <see cref="DateTime"/> object.</returns>
        public static DateTime Date(double ts)
        {
            // The result has Unspecified kind and represents UTC; it is not converted back to
            // local time.
            DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, 0);
            dt = dt.AddMilliseconds(ts);
            return dt;
        }

        public static DateTime Date(UTCTime t)
        {
            // Throws if any component is out of range, for instance month 0 from a
            // default-initialised UTCTime.
            return new DateTime(t.year, t.month, t.day, t.hour, t.minute, t.second);
        }

        /// <summary>
        /// Converts a .net <see cref="Color"/> value to a Javascript hex color string.
        /// </summary>
        /// <param name="c">A .net <see cref="Color"/> value.</param>
        /// <returns>Javascript color string #RRGGBB.</returns>
        public static String Color(Color c)
        {
            // Alpha is discarded; example: Color.FromArgb(255, 10, 200) gives "#0AC8FF".
            return "#" + c.R.ToString("X2") + c.G.ToString("X2") + c.B.ToString("X2");
        }
    }
}
