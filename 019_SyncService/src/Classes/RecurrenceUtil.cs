/*
 * Converts recurrence rules between two text forms. One is iCalendar RRULE strings, parsed and
 * written through the EWSoftware.PDI Recurrence class; the other is attribute strings of the form
 * <RecurrenceInfo Start=... Type=... />. ConvertRule2ical reads the attribute form with the
 * FindValue helpers, hands it by its Type to one of four builders, and normalizes the resulting
 * RRULE text by a round trip through Recurrence. GetDevExpressPattern goes the other way: it
 * parses an RRULE, sets its start and writes the attribute form through ConvertiCal2DevRule and
 * getWeekDays. Both directions share one weekday bitmask, Sunday 1 up to Saturday 64, and several
 * attributes are left out when they hold the value the reading side assumes by default.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using EWSoftware.PDI;

namespace SyncService.Classes
{
    /// <summary>
    /// Summary description for RecurrenceUtil
    /// </summary>
    public class RecurrenceUtil
    {
        #region from FirebirdUtil

        /// <summary>
        /// Must run before ExtractRecurrencePatternToTable, which writes into recPat_Id; a DataRow
        /// rejects a column its table does not have.
        /// </summary>
        internal static void AddApptTableColumns(DataTable p_dtAppts)
        {
            p_dtAppts.Columns.Add("recPat_Id", typeof(string));
        }

        /// <summary>
        /// For each row, takes the Id attribute out of the RecurPattern text and stores it in
        /// recPat_Id. FindValueString returns null when the pattern has no Id attribute.
        /// </summary>
        internal static void ExtractRecurrencePatternToTable(DataTable p_dtAppts)
        {
            String l_strRecurPattern, l_strApptType, l_strguid;
            foreach (DataRow row in p_dtAppts.Rows)
            {
                // Prefixing with an empty string turns DBNull into an empty string, so rows
                // without a pattern or type still go through the lookup.
                l_strRecurPattern = "" + row["RecurPattern"];
                l_strApptType = "" + row["AppointmentType"];

                l_strguid = FindValueString("Id", null, l_strRecurPattern);
                row["AppointmentType"] = l_strApptType;
                row["recPat_Id"] = l_strguid;
            }
        }
        #endregion

        #region to FirebirdUtil

        /// <summary>
        /// Joins the integers with commas and removes the trailing comma, e.g. {1, 15} gives
        /// "1,15". An empty collection gives an empty string. FillUniqueIntegerCollection reads
        /// this form back.
        /// </summary>
        internal static String GetIntergerList(UniqueIntegerCollection uniqueIntegerCollection)
        {
            StringBuilder l_sb = new StringBuilder();
            foreach (int i in uniqueIntegerCollection)
            {
                l_sb.Append(i.ToString()).Append(",");
            }
            if (l_sb.Length > 0)
            {
                l_sb.Remove(l_sb.Length - 1, 1);
            }
            return l_sb.ToString();
        }

        /// <summary>
        /// Same comma join as GetIntergerList, with each entry written in DayInstance's own
        /// ToString form.
        /// </summary>
        internal static string GetByDayList(DayInstanceCollection dayInstanceCollection)
        {
            StringBuilder l_sb = new StringBuilder();
            foreach (DayInstance i in dayInstanceCollection)
            {
                l_sb.Append(i.ToString()).Append(",");
            }
            if (l_sb.Length > 0)
            {
                l_sb.Remove(l_sb.Length - 1, 1);
            }
            return l_sb.ToString();
        }

        #endregion

        #region ANDROID


        /// <summary>
        /// Finds the first occurrence of a space followed by the name, skips the name and the two
        /// characters =" after it, and reads up to the next quote. For example, ... Type="2" ...
        /// gives 2. A missing name returns defaultVal, and a value that is not an integer makes
        /// int.Parse throw.
        /// </summary>
        public static int FindValueInt(String name, int defaultVal, String txt)
        {
            name = " " + name;
            int start = txt.IndexOf(name);
            if (start == -1)
                return defaultVal;
            start = start + name.Length + 2;
            int end = txt.IndexOf(@"""", start);
            string val = txt.Substring(start, end - start);

            return int.Parse(val);
        }

        /// <summary>
        /// Same lookup as FindValueInt, returning the raw text between the quotes.
        /// </summary>
        public static String FindValueString(String name, String defaultVal, String txt)
        {
            name = " " + name;
            int start = txt.IndexOf(name);
            if (start == -1)
                return defaultVal;
            start = start + name.Length + 2;
            int end = txt.IndexOf(@"""", start);
            string val = txt.Substring(start, end - start);
            return val;
        }

        /// <summary>
        /// Same lookup, then reads the value by fixed character positions, the layout
        /// ConvertiCal2DevRule writes. For example, 03/15/2012 08:30:00 gives 15 March 2012
        /// 08:30:00. A shorter or differently laid out value throws.
        /// </summary>
        public static DateTime FindValueDateTimeTTMMYYYY(String name, DateTime defaultVal, String txt)
        {
            name = " " + name;
            int start = txt.IndexOf(name);
            if (start == -1)
                return defaultVal;
            start = start + name.Length + 2;
            int end = txt.IndexOf(@"""", start);
            string val = txt.Substring(start, end - start);
            //mm/dd/yyyy hh:mm:ss
            int month = int.Parse(val.Substring(0, 2));
            int day = int.Parse(val.Substring(3, 2)); ;
            int year = int.Parse(val.Substring(6, 4));
            int hours = int.Parse(val.Substring(11, 2));
            int min = int.Parse(val.Substring(14, 2));
            int sec = int.Parse(val.Substring(17, 2));
            return new DateTime(year, month, day, hours, min, sec);
        }

        /// <summary>
        /// Picks a builder by the Type attribute: 0 or a missing Type is daily, 1 weekly, 2
        /// monthly, 3 yearly. Any other value returns null without normalizing.
        /// </summary>
        internal static string ConvertRule2ical(string devRule)
        {
            try
            {
                int type = RecurrenceUtil.FindValueInt("Type", 0, devRule);
                string icalRec = null;
                if (type == 0)
                {
                    icalRec = ConvertRule2ical_daily(devRule);
                }
                else if (type == 1)
                {
                    icalRec = ConvertRule2ical_weekly(devRule);
                }
                else if (type == 2)
                {
                    icalRec = ConvertRule2ical_monthly(devRule);
                }
                else if (type == 3)
                {
                    icalRec = ConvertRule2ical_yearly(devRule);
                }
                if (icalRec != null)
                {
                    // The built text, such as FREQ=DAILY;INTERVAL=2;, is parsed by Recurrence and
                    // written back out by its ToString.
                    icalRec = GetNormalizedICALPattern(icalRec);
                    return icalRec;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// A WeekDays mask gives a BYDAY list; e.g. 62 (2+4+8+16+32) gives
        /// FREQ=DAILY;BYDAY=MO,TU,WE,TH,FR;INTERVAL=1;. Without WeekDays only FREQ and INTERVAL are
        /// written, the interval taken from Periodicity or 1.
        /// </summary>
        private static string ConvertRule2ical_daily(string devRule)
        {
            string ical_rec;
            int weekDays = RecurrenceUtil.FindValueInt("WeekDays", -1, devRule);
            if (weekDays != -1)
            {
                string byDay = "";
                if ((weekDays & 1) == 1)
                {
                    byDay += "SU,";
                }
                if ((weekDays & 2) == 2)
                {
                    byDay += "MO,";
                }
                if ((weekDays & 4) == 4)
                {
                    byDay += "TU,";
                }
                if ((weekDays & 8) == 8)
                {
                    byDay += "WE,";
                }
                if ((weekDays & 16) == 16)
                {
                    byDay += "TH,";
                }
                if ((weekDays & 32) == 32)
                {
                    byDay += "FR,";
                }
                if ((weekDays & 64) == 64)
                {
                    byDay += "SA,";
                }
                if (byDay.EndsWith(","))
                {
                    byDay = byDay.Substring(0, byDay.Length - 1);
                }
                ical_rec = String.Format("FREQ=DAILY;BYDAY={0};INTERVAL={1};",byDay,RecurrenceUtil.FindValueInt("Periodicity", 1, devRule));
            }
            else
            {
                int periodicity = RecurrenceUtil.FindValueInt("Periodicity", 1, devRule);
                ical_rec = String.Format("FREQ=DAILY;INTERVAL={0};",periodicity);
            }

            // Range 1 ends after OccurrenceCount instances and Range 2 on the End date. A missing
            // or other Range adds no end part, so the rule has no end.
            int range = RecurrenceUtil.FindValueInt("Range", 0, devRule);
            if (range == 1) //occurance
            {
                int occurances = RecurrenceUtil.FindValueInt("OccurrenceCount", 1, devRule);
                ical_rec += "COUNT=" + occurances + ";";
            }
            else if (range == 2) //date
            {
                DateTime end = RecurrenceUtil.FindValueDateTimeTTMMYYYY("End", DateTime.MinValue, devRule);
                DateTime dtUntil = end.Date;
                // UNTIL is the last second of the End day, e.g. 03/15/2012 gives
                // UNTIL=20120315T235959Z.
                ical_rec += "UNTIL=" + dtUntil.Year + dtUntil.Month.ToString("d2") + dtUntil.Day.ToString("d2") + "T235959Z;";
            }
            return ical_rec;
        }

        /// <summary>
        /// With a WeekDays mask the days are listed as in the daily builder; without one, every day
        /// of the week is listed.
        /// </summary>
        private static string ConvertRule2ical_weekly(string devRule)
        {
            string ical_rec = "FREQ=WEEKLY;";
            int weekDays = RecurrenceUtil.FindValueInt("WeekDays", -1, devRule);
            if (weekDays != -1)
            {
                string byDay = "";
                if ((weekDays & 1) == 1)
                {
                    byDay += "SU,";
                }
                if ((weekDays & 2) == 2)
                {
                    byDay += "MO,";
                }
                if ((weekDays & 4) == 4)
                {
                    byDay += "TU,";
                }
                if ((weekDays & 8) == 8)
                {
                    byDay += "WE,";
                }
                if ((weekDays & 16) == 16)
                {
                    byDay += "TH,";
                }
                if ((weekDays & 32) == 32)
                {
                    byDay += "FR,";
                }
                if ((weekDays & 64) == 64)
                {
                    byDay += "SA,";
                }
                if (byDay.EndsWith(","))
                {
                    byDay = byDay.Substring(0, byDay.Length - 1);
                }
                // When only one day is set and it is the weekday of Start, BYDAY is left out,
                // because a weekly rule without BYDAY repeats on its start day. For example, Start
                // on a Monday with WeekDays=2 gives FREQ=WEEKLY;INTERVAL=1;.
                bool addBYDAY_Weekdays = true;
                ////working around device bug
                if (!byDay.Contains(","))
                {
                    DateTime d = RecurrenceUtil.FindValueDateTimeTTMMYYYY("Start", DateTime.MinValue, devRule);
                    DayOfWeek w = d.DayOfWeek;
                    if (w == DayOfWeek.Sunday && byDay == "SU")
                    {
                        addBYDAY_Weekdays = false;
                    }
                    else if (w == DayOfWeek.Saturday && byDay == "SA")
                    {
                        addBYDAY_Weekdays = false;
                    }
                    else if (w == DayOfWeek.Saturday && byDay == "SA")
                    {
                        addBYDAY_Weekdays = false;
                    }
                    else if (w == DayOfWeek.Friday && byDay == "FR")
                    {
                        addBYDAY_Weekdays = false;
                    }
                    else if (w == DayOfWeek.Thursday && byDay == "TH")
                    {
                        addBYDAY_Weekdays = false;
                    }
                    else if (w == DayOfWeek.Wednesday && byDay == "WE")
                    {
                        addBYDAY_Weekdays = false;
                    }
                    else if (w == DayOfWeek.Tuesday && byDay == "TU")
                    {
                        addBYDAY_Weekdays = false;
                    }
                    else if (w == DayOfWeek.Monday && byDay == "MO")
                    {
                        addBYDAY_Weekdays = false;
                    }
                }
                if (addBYDAY_Weekdays)
                {
                    ical_rec += String.Format("BYDAY={0};",byDay);
                }
            }
            else
            {
                // With no WeekDays attribute all seven days are listed, so the weekly rule repeats
                // every day.
                ical_rec += "BYDAY=SU,MO,TU,WE,TH,FR,SA;";
            }

            int periodicity = RecurrenceUtil.FindValueInt("Periodicity", 1, devRule);
            ical_rec += "INTERVAL=" + periodicity + ";";

            int range = RecurrenceUtil.FindValueInt("Range", 0, devRule);
            if (range == 1) //occurance
            {
                int occurances = RecurrenceUtil.FindValueInt("OccurrenceCount", 1, devRule);
                ical_rec += "COUNT=" + occurances + ";";
            }
            else if (range == 2) //date
            {
                DateTime end = RecurrenceUtil.FindValueDateTimeTTMMYYYY("End", DateTime.MinValue, devRule);
                DateTime dtUntil = end.Date;
                // As in the daily builder, UNTIL is the last second of the End day.
                ical_rec += "UNTIL="+dtUntil.Year + dtUntil.Month.ToString("d2") + dtUntil.Day.ToString("d2") + "T235959Z;";
            }
            return ical_rec;
        }

        /// <summary>
        /// WeekOfMonth 0 means a fixed day of the month. A missing WeekOfMonth is taken as 1, which
        /// selects the weekday form.
        /// </summary>
        private static string ConvertRule2ical_monthly(string devRule)
        {
            string ical_rec = "FREQ=MONTHLY;";
            int weekofmonth = RecurrenceUtil.FindValueInt("WeekOfMonth", 1, devRule);
            if (weekofmonth == 0)
            {
                string dayNumber = RecurrenceUtil.FindValueString("DayNumber", "1", devRule);
                DateTime d = RecurrenceUtil.FindValueDateTimeTTMMYYYY("Start", DateTime.MinValue, devRule);
                DateTime D = d.Date;
                // BYMONTHDAY is written only when DayNumber differs from the day of Start;
                // otherwise the rule falls back on the start day. For example, Start 03/15 with
                // DayNumber 15 adds nothing, while DayNumber 1 adds BYMONTHDAY=1;.
                if (D.Day.ToString() != dayNumber)
                {
                    ical_rec += "BYMONTHDAY=" + dayNumber + ";";
                }
            }
            else
            {
                int weekDays = RecurrenceUtil.FindValueInt("WeekDays", -1, devRule);
                string byDay = "";
                if (weekDays != -1)
                {
                    if ((weekDays & 1) == 1)
                    {
                        byDay += "SU,";
                    }
                    if ((weekDays & 2) == 2)
                    {
                        byDay += "MO,";
                    }
                    if ((weekDays & 4) == 4)
                    {
                        byDay += "TU,";
                    }
                    if ((weekDays & 8) == 8)
                    {
                        byDay += "WE,";
                    }
                    if ((weekDays & 16) == 16)
                    {
                        byDay += "TH,";
                    }
                    if ((weekDays & 32) == 32)
                    {
                        byDay += "FR,";
                    }
                    if ((weekDays & 64) == 64)
                    {
                        byDay += "SA,";
                    }
                    if (byDay.EndsWith(","))
                    {
                        byDay = byDay.Substring(0, byDay.Length - 1);
                    }
                }
                else
                {
                    // Without WeekDays all seven days are listed, so BYSETPOS then picks the nth
                    // day of the month; e.g. BYSETPOS=3 gives the third day.
                    byDay = "SU,MO,TU,WE,TH,FR,SA";
                }
                // WeekOfMonth becomes BYSETPOS over the chosen days. For example, WeekOfMonth 2
                // with WeekDays 2 gives BYDAY=MO;BYSETPOS=2;, the second Monday.
                ical_rec += String.Format("BYDAY={0};BYSETPOS={1};",byDay,weekofmonth);
            }
            int periodicity = RecurrenceUtil.FindValueInt("Periodicity", 1, devRule);
            ical_rec += "INTERVAL=" + periodicity + ";";

            int range = RecurrenceUtil.FindValueInt("Range", 0, devRule);
            if (range == 1) //occurance
            {
                int occurances = RecurrenceUtil.FindValueInt("OccurrenceCount", 1, devRule);
                ical_rec += "COUNT=" + occurances + ";";
            }
            else if (range == 2) //date
            {
                DateTime end = RecurrenceUtil.FindValueDateTimeTTMMYYYY("End", DateTime.MinValue, devRule);
                DateTime dtUntil = end.Date;
                ical_rec += "UNTIL="+dtUntil.Year + dtUntil.Month.ToString("d2") + dtUntil.Day.ToString("d2") + "T235959Z;";
            }
            return ical_rec;
        }

        /// <summary>
        /// Month and WeekOfMonth are each taken as 1 when missing.
        /// </summary>
        private static string ConvertRule2ical_yearly(string devRule)
        {
            string ical_rec = "FREQ=YEARLY;";
            int month = RecurrenceUtil.FindValueInt("Month", 1, devRule);
            int weekofmonth = RecurrenceUtil.FindValueInt("WeekOfMonth", 1, devRule);
            if (weekofmonth == 0)
            {
                int dayNumber = RecurrenceUtil.FindValueInt("DayNumber", 1, devRule);
                DateTime d = RecurrenceUtil.FindValueDateTimeTTMMYYYY("Start", DateTime.MinValue, devRule);
                // BYMONTH and BYMONTHDAY are written only when the month or day differs from
                // Start, so a yearly rule on the start date itself is just FREQ=YEARLY plus
                // interval and end.
                if (d.Month != month || d.Day != dayNumber)
                {
                    ical_rec += String.Format("BYMONTH={0};BYMONTHDAY={1};",month,dayNumber);
                }
            }
            else
            {
                int weekDays = RecurrenceUtil.FindValueInt("WeekDays", -1, devRule);
                string byDay = "";
                if (weekDays != -1)
                {
                    if ((weekDays & 1) == 1)
                    {
                        byDay += "SU,";
                    }
                    if ((weekDays & 2) == 2)
                    {
                        byDay += "MO,";
                    }
                    if ((weekDays & 4) == 4)
                    {
                        byDay += "TU,";
                    }
                    if ((weekDays & 8) == 8)
                    {
                        byDay += "WE,";
                    }
                    if ((weekDays & 16) == 16)
                    {
                        byDay += "TH,";
                    }
                    if ((weekDays & 32) == 32)
                    {
                        byDay += "FR,";
                    }
                    if ((weekDays & 64) == 64)
                    {
                        byDay += "SA,";
                    }
                    if (byDay.EndsWith(","))
                    {
                        byDay = byDay.Substring(0, byDay.Length - 1);
                    }
                }
                else
                {
                    byDay = "SU,MO,TU,WE,TH,FR,SA";
                }
                // For example, Month 11, WeekOfMonth 4 and WeekDays 16 give
                // BYMONTH=11;BYDAY=TH;BYSETPOS=4;, the fourth Thursday of November.
                ical_rec += String.Format("BYMONTH={0};BYDAY={1};BYSETPOS={2};", month,byDay,weekofmonth);
            }
            int periodicity = RecurrenceUtil.FindValueInt("Periodicity", 1, devRule);
            ical_rec += "INTERVAL=" + periodicity + ";";

            int range = RecurrenceUtil.FindValueInt("Range", 0, devRule);
            if (range == 1) //occurance
            {
                int occurances = RecurrenceUtil.FindValueInt("OccurrenceCount", 1, devRule);
                ical_rec += "COUNT=" + occurances + ";";
            }
            else if (range == 2) //date
            {
                DateTime end = RecurrenceUtil.FindValueDateTimeTTMMYYYY("End", DateTime.MinValue, devRule);
                DateTime dtUntil = end.Date;
                ical_rec += "UNTIL="+dtUntil.Year + dtUntil.Month.ToString("d2") + dtUntil.Day.ToString("d2") + "T235959Z;";
            }
            return ical_rec;
        }
        #endregion

        #region IOS

        /// <summary>
        /// Sets the start before conversion, because the attribute form needs Start and several
        /// fallbacks use the start's day, month and weekday. The returned object is a string.
        /// </summary>
        internal static object GetDevExpressPattern(Guid p_SeriesId, string p_strPattern, DateTime start)
        {
            Recurrence r = new Recurrence(p_strPattern);
            r.StartDateTime = start;
            string l_strConvert = ConvertiCal2DevRule(r, p_SeriesId.ToString());
            return l_strConvert;
        }

        #region recurrence pattern auxiliaries
        /// <summary>
        /// Splits a comma list, dropping empty entries, and adds each number to the collection. A
        /// non-numeric entry makes Convert.ToInt32 throw.
        /// </summary>
        private static void FillUniqueIntegerCollection(UniqueIntegerCollection uniqueIntegerCollection, string p_strCSV)
        {
            string[] list = p_strCSV.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            foreach (String s in list)
            {
                Int32 i = Convert.ToInt32(s);
                uniqueIntegerCollection.Add(i);
            }
        }

        /// <summary>
        /// Each entry is a DayOfWeek number, 0 for Sunday up to 6 for Saturday; e.g. "1,3" adds
        /// Monday and Wednesday.
        /// </summary>
        private static void FillDayInstanceCollection(DayInstanceCollection dayInstanceCollection, string p_RRECPAT_ByDay)
        {
            string[] list = p_RRECPAT_ByDay.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            foreach (String s in list)
            {
                var dayOfWeek = (DayOfWeek)Convert.ToInt32(s);
                dayInstanceCollection.Add(dayOfWeek);
            }
        }
        
        #endregion

        /// <summary>
        /// Builds the attribute string in a fixed order: Start and End, then the frequency-specific
        /// attributes, then Id, OccurrenceCount, Periodicity, Range and Type. Dates use the layout
        /// FindValueDateTimeTTMMYYYY reads by position.
        /// </summary>
        private static String ConvertiCal2DevRule(Recurrence r, String guid)
        {
            String l_strRule = "<RecurrenceInfo ";

            l_strRule += "Start=\"";
            // A / in a .NET custom format string stands for the culture's date separator, so dots
            // produced under such cultures are turned back into slashes.
            l_strRule += String.Format("{0:MM/dd/yyyy HH:mm:ss}",r.StartDateTime).Replace(".", "/");
            l_strRule += "\" ";

            // Without UNTIL, RecurUntil is DateTime.MaxValue and End is set one month after Start.
            if (r.RecurUntil == DateTime.MaxValue)
            {
                l_strRule += "End=\"";
                l_strRule += String.Format("{0:MM/dd/yyyy HH:mm:ss}", r.StartDateTime.AddMonths(1)).Replace(".", "/");
                l_strRule += "\" ";
            }
            else
            {
                l_strRule += "End=\"";
                l_strRule += String.Format("{0:MM/dd/yyyy HH:mm:ss}",r.RecurUntil).Replace(".", "/");
                l_strRule += "\" ";
            }

            int type = 0;
            switch (r.Frequency)
            {
                // A daily rule stays Type 0 only for masks 65 (Sunday and Saturday), 62 (Monday to
                // Friday) or 127 (every day, also what getWeekDays gives without BYDAY). Any other
                // day set is written as weekly, Type 1. The comparison ignores case and spaces.
                case RecurFrequency.Daily:
                    string hasWeekDays = getWeekDays(r);
                    l_strRule += hasWeekDays;
                    if (hasWeekDays.ToLower().Replace(" ", "") == "WeekDays = \"65\"".ToLower().Replace(" ", "")
                    || hasWeekDays.ToLower().Replace(" ", "") == "WeekDays = \"62\"".ToLower().Replace(" ", "")
                    || hasWeekDays.ToLower().Replace(" ", "") == "WeekDays = \"127\"".ToLower().Replace(" ", ""))
                    {
                        type = 0; //daily
                    }
                    else
                    {
                        type = 1; //weekly
                    }
                    break;
                case RecurFrequency.Weekly:
                    l_strRule += getWeekDays(r);
                    type = 1; //weekly
                    break;
                case RecurFrequency.Monthly:
                    if (r.ByMonthDay.Count > 0)
                    {
                        l_strRule += "DayNumber=\"";
                        foreach (int d in r.ByMonthDay)
                        {
                            l_strRule += d + ",";
                            break;
                        }
                        // Only the first day is kept, so BYMONTHDAY=1,15 gives DayNumber="1".
                        l_strRule = l_strRule.Substring(0, l_strRule.Length - 1);
                        l_strRule += "\" WeekOfMonth=\"0\" ";
                    }
                    else
                    {
                        // BYSETPOS is used first; otherwise an ordinal on the first BYDAY entry,
                        // e.g. 2MO, gives WeekOfMonth 2. A BYDAY without ordinal and no BYSETPOS
                        // writes no WeekOfMonth, which ConvertRule2ical_monthly then reads as 1.
                        if (r.BySetPos.Count > 0 || r.ByDay.Count>0)
                        {
                            if (r.BySetPos.Count > 0)
                            {
                                l_strRule += "WeekOfMonth=\"" + r.BySetPos.First() + "\" ";
                            }
                            else if (r.ByDay.Count > 0 && r.ByDay.First().Instance>0)
                            {
                                l_strRule += "WeekOfMonth=\"" + r.ByDay.First().Instance + "\" ";
                            }
                        }
                        else
                        {
                            // A monthly rule with no BYMONTHDAY, BYSETPOS or BYDAY repeats on the
                            // start's day of the month.
                            l_strRule += String.Format("DayNumber=\"{0}\" WeekOfMonth=\"0\" ",r.StartDateTime.Day);
                        }
                        l_strRule += getWeekDays(r);
                    }
                    type = 2; //monthly 
                    break;
                case RecurFrequency.Yearly:
                    if (r.ByMonthDay.Count() > 0)
                    {
                        // Without BYMONTH the month of the series start is taken.
                        l_strRule += "DayNumber=\"" + r.ByMonthDay.First() + "\" WeekOfMonth=\"0\" Month=\"" + (r.ByMonth.Count > 0 ? r.ByMonth.First() : r.StartDateTime.Month) + "\" ";
                    }
                    else if (r.ByMonth.Count > 0 && r.BySetPos.Count > 0)
                    {
                        // Only the first BYMONTH and BYSETPOS values are kept.
                        l_strRule += "WeekOfMonth=\"" + r.BySetPos.First() + "\" " + getWeekDays(r) + " Month=\"" + r.ByMonth.First() + "\" ";
                    }
                    else if (r.ByMonth.Count > 0 && r.ByDay.Count > 0 && r.ByDay.First().Instance > 0)
                    {
                        l_strRule += "WeekOfMonth=\"" + r.ByDay.First().Instance + "\" " + getWeekDays(r) + " Month=\"" + r.ByMonth.First() + "\" ";
                    }
                    else
                    {
                        // With no BYMONTHDAY and no BYSETPOS or BYDAY ordinal together with
                        // BYMONTH, the start's day and month are used.
                        l_strRule += String.Format("DayNumber=\"{0}\" WeekOfMonth=\"0\" Month=\"{1}\" ",r.StartDateTime.Day,r.StartDateTime.Month);
                    }
                    type = 3; //yearly
                    break;
            }
            l_strRule += "Id=\"" + guid + "\" ";
            // Without COUNT, OccurrenceCount is still written as 10. Range is then 2 or absent, so
            // the reading side does not use it.
            if (r.MaximumOccurrences > 0)
            {
                l_strRule += "OccurrenceCount=\"" + r.MaximumOccurrences + "\" ";
            }
            else
            {
                l_strRule += "OccurrenceCount=\"10\" ";
            }
            // Periodicity and Type are left out at 1 and 0, the values ConvertRule2ical and its
            // builders assume when they are missing.
            if (r.Interval > 1)
            {
                l_strRule += "Periodicity=\"" + r.Interval + "\" ";
            }
            if (r.MaximumOccurrences > 0)
            {
                l_strRule += "Range=\"1\" "; //count
            }
            // Range 2 is written only when there is an UNTIL and no COUNT. With neither, no Range
            // is written and the reading side adds no end.
            if (r.RecurUntil < DateTime.MaxValue && r.MaximumOccurrences == 0)
            {
                l_strRule += "Range=\"2\" ";
            }
            if (type > 0)
            {
                l_strRule += "Type=\"" + type + "\" ";
            }
            l_strRule = l_strRule + " />";
            return l_strRule;
        }
        
        /// <summary>
        /// Turns the BYDAY entries into the bitmask, Sunday 1 up to Saturday 64, and returns it as
        /// WeekDays="n" followed by a space; e.g. BYDAY=MO,WE gives WeekDays="10". Ordinals on the
        /// days are ignored.
        /// </summary>
        private static string getWeekDays(Recurrence r)
        {
            int weekDays = 0;

            foreach (DayInstance d in r.ByDay)
            {
                switch (d.DayOfWeek)
                {
                    case System.DayOfWeek.Sunday:
                        weekDays |= 1;
                        break;
                    case System.DayOfWeek.Monday:
                        weekDays |= 2;
                        break;
                    case System.DayOfWeek.Tuesday:
                        weekDays |= 4;
                        break;
                    case System.DayOfWeek.Wednesday:
                        weekDays |= 8;
                        break;
                    case System.DayOfWeek.Thursday:
                        weekDays |= 16;
                        break;
                    case System.DayOfWeek.Friday:
                        weekDays |= 32;
                        break;
                    case System.DayOfWeek.Saturday:
                        weekDays |= 64;
                        break;
                }
            }


            // With no BYDAY, weekly rules take the start's weekday. Monthly rules get an empty
            // string, so no WeekDays is written, and all other frequencies get 127, every day.
            if (r.Frequency == RecurFrequency.Weekly)
            {
                if (weekDays == 0) //no days specified, goes by the start=wkday
                {
                    switch (r.StartDateTime.DayOfWeek)
                    {
                        case System.DayOfWeek.Sunday:
                            weekDays = 1;
                            break;
                        case System.DayOfWeek.Monday:
                            weekDays = 2;
                            break;
                        case System.DayOfWeek.Tuesday:
                            weekDays = 4;
                            break;
                        case System.DayOfWeek.Wednesday:
                            weekDays = 8;
                            break;
                        case System.DayOfWeek.Thursday:
                            weekDays = 16;
                            break;
                        case System.DayOfWeek.Friday:
                            weekDays = 32;
                            break;
                        case System.DayOfWeek.Saturday:
                            weekDays = 64;
                            break;
                    }
                }
            }
            else if (r.Frequency == RecurFrequency.Monthly)
            {
                if (weekDays == 0)
                {
                    return "";
                }
            }
            else
            {
                if (weekDays == 0)
                {
                    weekDays = 127;
                }
            }
            return @"WeekDays=""" + weekDays + @""" ";
        }
        #endregion
        /// <summary>
        /// Cuts the text down to the rule itself and reformats it through Recurrence.
        /// </summary>
        internal static String GetNormalizedICALPattern(string p_strIOS_Pattern)
        {
            // Everything up to and including "RRULE " (six characters) is dropped.
            if (p_strIOS_Pattern.Contains("RRULE "))
            {
                int n1 = p_strIOS_Pattern.IndexOf("RRULE ");
                p_strIOS_Pattern = p_strIOS_Pattern.Substring(n1 + 6);
            }
            // WKST= and its two-letter day are cut out, e.g. FREQ=WEEKLY;WKST=MO;INTERVAL=1
            // becomes FREQ=WEEKLY;;INTERVAL=1, whose double semicolon is then collapsed.
            if (p_strIOS_Pattern.Contains("WKST="))
            {
                int n1 = p_strIOS_Pattern.IndexOf("WKST=");
                p_strIOS_Pattern = p_strIOS_Pattern.Substring(0, n1) + p_strIOS_Pattern.Substring(n1 + 3 + 4);
            }
            p_strIOS_Pattern = p_strIOS_Pattern.Replace(";;", ";");
            Recurrence rr = new Recurrence(p_strIOS_Pattern);
            String l_strICALPatternNormalized = rr.ToString();
            return l_strICALPatternNormalized;
        }

    }
}
