/*
 * Describes a weekly time slot, made of a weekday, start and end times, a type label and a color,
 * and tests slots for overlap. CsvString writes the five-field semicolon form that FromCsvString
 * parses, so a span survives the round trip.
 */
using System;
using System.Drawing;

namespace EvbeBex.ModelClasses
{
    public class CalendarTimeSpan
    {
        private DayOfWeek dayOfWeek;
        private DateTime from;
        private DateTime until;
        private String type;
        private Color color;

        public CalendarTimeSpan(DayOfWeek dayOfWeek, DateTime from, DateTime until, String type, Color color)
        {
            this.dayOfWeek = dayOfWeek;
            this.from = from;
            this.until = until;
            this.type = type;
            this.color = color;
        }

        /// <summary>
        /// Parses "day;HH:mm;HH:mm;type;argb", e.g. "1;08:00;12:30;Work;-1" gives Monday
        /// 08:00–12:30 in opaque white. A field count other than five, "8:00" instead of "08:00",
        /// an hour above 23 or a null string is logged and gives null. The weekday number is cast
        /// without a range check.
        /// </summary>
        public static CalendarTimeSpan FromCsvString(String timeSpanAsCsv)
        {
            try
            {
                String[] data = timeSpanAsCsv.Split(new String[] { ";" }, StringSplitOptions.None);
                if (data.Length != 5)
                {
                    return null;
                }
                DayOfWeek dayOfWeek = (DayOfWeek)Convert.ToInt32(data[0]);

                Int32 hour = Convert.ToInt32(data[1].Substring(0, 2));
                Int32 minute = Convert.ToInt32(data[1].Substring(3, 2));
                // Both times use the same fixed day, so only the time of day matters.
                DateTime from = new DateTime(2000, 1, 1, hour, minute, 0);

                hour = Convert.ToInt32(data[2].Substring(0, 2));
                minute = Convert.ToInt32(data[2].Substring(3, 2));
                DateTime until = new DateTime(2000, 1, 1, hour, minute, 0);

                String type = data[3];
                Int32 rgb = Convert.ToInt32(data[4]);
                Color color = Color.FromArgb(rgb);

                return new CalendarTimeSpan(dayOfWeek, from, until, type, color);
            }
            catch (Exception e)
            {
                Debug.WriteLogLine(e);
                return null;
            }
        }

        public String CsvString
        {
            get
            {
                String csv = "";
                csv += (Int32)dayOfWeek + ";";
                csv += String.Format("{0:d2}", from.Hour) + ":" + String.Format("{0:d2}", from.Minute) + ";";
                csv += String.Format("{0:d2}", until.Hour) + ":" + String.Format("{0:d2}", until.Minute) + ";";
                // Semicolons and pipes are removed from the type, so the written string always
                // splits back into five fields.
                csv += type.Replace(";", "").Replace("|", "") + ";";
                csv += color.ToArgb().ToString();
                return csv;
            }
        }

        /// <summary>
        /// Compares time of day only and ignores the weekday. The bounds are inclusive, so
        /// 10:00–12:00 and 12:00–14:00 intersect. The third test catches a span that encloses this
        /// one, e.g. 08:00–18:00 around 10:00–12:00. A null otherSpan is logged and gives false.
        /// </summary>
        public Boolean Intersects(CalendarTimeSpan otherSpan)
        {
            try
            {
                if (otherSpan.until.TimeOfDay >= this.from.TimeOfDay && otherSpan.until.TimeOfDay <= this.until.TimeOfDay)
                {
                    return true;
                }

                if (otherSpan.from.TimeOfDay >= this.from.TimeOfDay && otherSpan.from.TimeOfDay <= this.until.TimeOfDay)
                {
                    return true;
                }

                if (otherSpan.from.TimeOfDay <= this.from.TimeOfDay && otherSpan.until.TimeOfDay >= this.until.TimeOfDay)
                {
                    return true;
                }

                return false;
            }
            catch (Exception e)
            {
                Debug.WriteLogLine(e);
                return false;
            }
        }

        public DateTime From
        {
            get { return from; }
            set { from = value; }
        }

        public DateTime Until
        {
            get { return until; }
            set { until = value; }
        }

        public String Type
        {
            get { return type; }
            set { type = value; }
        }

        public Color Color
        {
            get { return color; }
            set { color = value; }
        }

        public DayOfWeek DayOfWeek
        {
            get { return dayOfWeek; }
            set { dayOfWeek = value; }
        }
    }
}
