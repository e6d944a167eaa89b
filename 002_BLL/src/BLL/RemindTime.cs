/*
 * Represents a reminder or snooze offset in whole minutes relative to an appointment start,
 * negative meaning before. ToString renders it in the largest fitting unit with a localized before
 * or after word, FromString parses that text back, the two static lists supply preset offsets, and
 * GetXmlString turns an offset into a Reminders XML fragment with an absolute alert time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BLL.Resources;

namespace BLL
{
    public class RemindTime
    {
        /// <summary>
        /// Offset as a TimeSpan, negative for reminders before the start; -15 gives minus 15
        /// minutes.
        /// </summary>
        public TimeSpan TimeSpanOffset
        {
            get
            {
                return TimeSpan.FromMinutes(minutesOffset);
            }
        }
        /// <summary>
        /// Per-instance suffix texts used by ToString, initialised from the resources and
        /// replaceable by callers since they are public fields.
        /// </summary>
        public string MinutesBeforeText = BLL.Resources.Strings.REMINDER_BEFORE;
        public string MinutesAfterText = BLL.Resources.Strings.REMINDER_AFTER;

        /// <summary>
        /// Signed offset in minutes; zero and negative values render with the before text.
        /// </summary>
        public int minutesOffset;
        public RemindTime(int minutes)
        {
            minutesOffset = minutes;
        }

        public string Name
        {
            // Same text as ToString, exposed as a property.
            get { return ToString(); }
        }

        public override string ToString()
        {
            // Chooses the unit from the absolute offset: below 60 stays in minutes, below a day
            // becomes whole hours, otherwise whole days, with integer division dropping any
            // remainder, so 90 shows as 1 hour and 2000 as 1 day.
            int time = minutesOffset;
            string unit = BLL.Resources.Strings.MINUTE;

            if (Math.Abs(minutesOffset) == 1)
            {
                unit = BLL.Resources.Strings.MINUTE;
            }
            else if (Math.Abs(minutesOffset) < 60)
            {
                unit = BLL.Resources.Strings.MINUTES;
            }
            else if (Math.Abs(minutesOffset) < 60 * 24)
            {
                time = minutesOffset / 60;
                if (time == 1)
                {
                    unit = BLL.Resources.Strings.HOUR;
                }
                else
                {
                    unit = BLL.Resources.Strings.HOURS;
                }
            }
            else
            {
                time = minutesOffset / (60 * 24);
                if (time == 1)
                {
                    unit = BLL.Resources.Strings.DAY;
                }
                else
                {
                    unit = BLL.Resources.Strings.DAYS;
                }
            }

            // The sign is carried only by the suffix: -120 becomes 2 with HOURS and the before
            // text; zero also takes the before text because the test is below 1.
            string s = (time < 0 ? -time : time) + " " + unit + " " + (minutesOffset < 1 ? MinutesBeforeText : MinutesAfterText);
            return s;
        }

        /// <summary>
        /// Parses text produced by ToString. All digits are joined, the unit is detected by
        /// localized word, and the before suffix gives a negative value, so "5 minutes before"
        /// becomes -5. Any parse
        /// failure gives 0.
        /// </summary>
        public static RemindTime FromString(string timeSpanText)
        {
            try
            {
                int min = 0;

                string strNumber = "";
                // Digits are collected from anywhere in the text, so the localized words must
                // contain none.
                char[] curChArr = timeSpanText.ToCharArray();
                foreach (char ch in curChArr)
                {
                    if (Char.IsDigit(ch))
                    {
                        strNumber += ch;
                    }
                }

                int i = int.Parse(strNumber);
                // Plural and singular words are both tested, days before hours, anything else
                // counting as minutes; for example 2 days gives 2880.
                if (timeSpanText.Contains(BLL.Resources.Strings.DAYS) || timeSpanText.Contains(BLL.Resources.Strings.DAY))
                {
                    min = i*60*24;
                }
                else if (timeSpanText.Contains(BLL.Resources.Strings.HOURS) || timeSpanText.Contains(BLL.Resources.Strings.HOUR))
                {
                    min = i*60;
                }
                else //minutes
                {
                    min = i;
                }

                // Only text ending in the before word is negated; after texts stay positive,
                // matching ToString.
                if (timeSpanText.EndsWith(BLL.Resources.Strings.REMINDER_BEFORE))
                {
                    min = -min;
                }

                return new RemindTime(min);
            }
            catch (Exception)
            {
                return new RemindTime(0);
            }
        }

        /// <summary>
        /// Reminder presets, all at or before the start: 0, 5 to 30 minutes, each hour from 1 to
        /// 12, 1 to 7 days and 14 days, 25 entries in ascending distance.
        /// </summary>
        public static List<RemindTime> GetDefaultTimes()
        {
            List<RemindTime> times = new List<RemindTime>();

            RemindTime rt = new RemindTime(0);
            times.Add(rt);
            rt = new RemindTime(-5);
            times.Add(rt);
            rt = new RemindTime(-10);
            times.Add(rt);
            rt = new RemindTime(-15);
            times.Add(rt);
            rt = new RemindTime(-30);
            times.Add(rt);
            rt = new RemindTime(-60);
            times.Add(rt);
            rt = new RemindTime(-120);
            times.Add(rt);
            rt = new RemindTime(-180);
            times.Add(rt);
            rt = new RemindTime(-240);
            times.Add(rt);
            rt = new RemindTime(-300);
            times.Add(rt);
            rt = new RemindTime(-360);
            times.Add(rt);
            rt = new RemindTime(-420);
            times.Add(rt);
            rt = new RemindTime(-480);
            times.Add(rt);
            rt = new RemindTime(-540);
            times.Add(rt);
            rt = new RemindTime(-600);
            times.Add(rt);
            rt = new RemindTime(-660);
            times.Add(rt);
            rt = new RemindTime(-720);
            times.Add(rt);
            rt = new RemindTime(-1440); //1 day!
            times.Add(rt);
            rt = new RemindTime(-2880); //2 days
            times.Add(rt);
            rt = new RemindTime(-1440 * 3);
            times.Add(rt);
            rt = new RemindTime(-1440 * 4);
            times.Add(rt);
            rt = new RemindTime(-1440 * 5);
            times.Add(rt);
            rt = new RemindTime(-1440 * 6);
            times.Add(rt);
            rt = new RemindTime(-1440 * 7);
            times.Add(rt);
            rt = new RemindTime(-1440 * 14);
            times.Add(rt);

            return times;
        }

        /// <summary>
        /// Snooze presets are positive, so they render with the after text: 5 minutes up to 2 days,
        /// 9 entries.
        /// </summary>
        public static List<RemindTime> GetDefaultSnoozeTimes()
        {
            List<RemindTime> times = new List<RemindTime>();

            RemindTime rt = new RemindTime(5);
            times.Add(rt);
            rt = new RemindTime(10);
            times.Add(rt);
            rt = new RemindTime(15);
            times.Add(rt);
            rt = new RemindTime(30);
            times.Add(rt);
            rt = new RemindTime(60);
            times.Add(rt);
            rt = new RemindTime(120);
            times.Add(rt);
            rt = new RemindTime(240);
            times.Add(rt);
            rt = new RemindTime(1440);
            times.Add(rt);
            rt = new RemindTime(2880);
            times.Add(rt);

            return times;
        }

        public static string GetXmlString(bool HasReminder, RemindTime RemindTime, DateTime start)
        {
            // Returns an empty string when there is no reminder to store.
            if(!HasReminder || RemindTime == null)
            {
                return "";
            }

            // The alert time is start plus the signed offset, so start 10:00 with offset -15 gives
            // 09:45.
            DateTime reminderVisibleBeginning =
                start.AddMinutes(RemindTime.minutesOffset);
            // TimeBeforeStart is the offset negated, so -15 minutes is written as 00:15:00 in the
            // constant c format.
            TimeSpan timeBeforeStart = new TimeSpan(-RemindTime.TimeSpanOffset.Ticks);
            // Both values use the invariant culture; AlertTime puts the month first, the same
            // layout FindValueDateTimeTTMMYYYY reads by position.
            string strReminderXml = string.Format("<Reminders><Reminder AlertTime=\"{0}\" TimeBeforeStart=\"{1}\" /></Reminders>",
                                                    reminderVisibleBeginning.ToString("MM/dd/yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture),
                                                    timeBeforeStart.ToString("c", System.Globalization.CultureInfo.InvariantCulture));
            return strReminderXml;

        }
    }
}
