/*
 * Converts calendar recurrence rules between two text forms. One is an attribute string shaped
 * like <RecurrenceInfo Start="…" Type="…" … />. The other is an iCalendar RRULE, parsed and
 * rendered by the EWSoftware.PDI Recurrence class. ConvertRule2ical reads attributes with the
 * FindValue helpers, picks one builder per frequency from Type, and passes the result through
 * GetNormalizedICALPattern. GetDevExpressPattern goes the other way: it parses an RRULE, attaches
 * the start time, and ConvertiCal2DevRule writes the attribute string, using getWeekDays to turn
 * BYDAY into a bit mask. Both directions share the weekday mask (Sunday 1 through Saturday 64) and
 * the MM/dd/yyyy HH:mm:ss date layout, so a change on one side must be matched on the other; the
 * class keeps no state and every method is static.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using EWSoftware.PDI;
using System.Data;

namespace NorvaTro.Classes
{
    public class RecurrenceUtil
    {
        /// <summary>
        /// Add a column to the appointment table so that pointers to the recurrence pattern table could be stored.
        /// </summary>
        /// <param name="p_drAppt"></param>
        internal static void AddApptTableColumns(DataTable p_dtAppts)
        {
            // Must run before ExtractRecurrencePatternToTable, which writes into this column;
            // DataTable rejects a second column with the same name, so calling this twice on one
            // table throws.
            p_dtAppts.Columns.Add("recPat_Id", typeof(string));
        }

        /// <summary>
        /// Find a recurrence pattern associated with an appointment and set ref values in it's columns
        /// </summary>
        /// <param name="p_drAppt"></param>
        internal static void ExtractRecurrencePatternToTable(DataTable p_dtAppts)
        {
            string recPat = "";
            string Type = "";
            string recPatId = "";

            // Concatenating with "" turns DBNull into an empty string, so a row without a pattern
            // is searched as empty text and FindValueString returns its null default for
            // recPat_Id.
            foreach (DataRow appt in p_dtAppts.Rows)
            {
                recPat = "" + appt["RecurPattern"];
                Type = "" + appt["AppointmentType"];

                recPatId =     FindValueString  ("Id", null, recPat);

                // Writing the string form back means a DBNull AppointmentType becomes an empty
                // string in the row.
                appt["AppointmentType"] = Type;
                appt["recPat_Id"] = recPatId;
            }
         }

        internal static string GetIntergerList(UniqueIntegerCollection uniqueIntegerCollection)
        {
            // Joins the values with commas; for example 1, 15 and 31 give "1,15,31".
            StringBuilder sb = new StringBuilder();

            foreach (int i in uniqueIntegerCollection)
            {
                sb.Append(i.ToString()).Append(",");
            }

            // Length is zero only when the collection was empty, so this guard keeps Remove from
            // being called with index -1 and an empty collection yields "".
            if (sb.Length > 0)
            {
                //trim last comma
                sb.Remove(sb.Length - 1, 1);
            }

            return sb.ToString();
        }

        internal static string GetByDayList(DayInstanceCollection dayInstanceCollection)
        {
            // Same joining as GetIntergerList, but each entry is written with
            // DayInstance.ToString.
            StringBuilder sb = new StringBuilder();

            foreach (DayInstance i in dayInstanceCollection)
            {
                sb.Append(i.ToString()).Append(",");
            }

            if (sb.Length > 0)
            {
                //trim last comma
                sb.Remove(sb.Length - 1, 1);
            }

            return sb.ToString();
        }

        public static int FindValueInt(string name, int defaultVal, string txt)
        {
            // Reads one attribute by plain text search, not XML parsing. The leading space stops a
            // short name from matching inside a longer one, so searching Days cannot hit WeekDays.
            // The value must be written as name="value" with no spaces around the equals sign.
            name = " " + name;
            int iName = txt.IndexOf(name);

            if (iName == -1)
            {
                return defaultVal;
            }

            // The +2 skips the =" after the name. Example: in ` Type="2" />` the search for "
            // Type" lands on the space, istart moves 5 + 2 characters past it, and the next quote
            // closes "2". A non-numeric value makes Int32.Parse throw.
            int istart = iName + name.Length + 2;
            int iend = txt.IndexOf("\"", istart);
            string stringVal = txt.Substring(istart, iend - istart);

            return Int32.Parse(stringVal);
        }

        public static string FindValueString(string name, string defaultVal, string txt)
        {
            // Same scan as FindValueInt but returns the raw text between the quotes, which is an
            // empty string when the attribute is written as name="".
            name = " " + name;
            int iName = txt.IndexOf(name);

            if (iName == -1)
            {
                return defaultVal;
            }

            int istart = iName + name.Length + 2;
            int iend = txt.IndexOf("\"", istart);
            string stringVal = txt.Substring(istart, iend - istart);

            return stringVal;
        }

        public static DateTime FindValueDateTimeTTMMYYYY(string name, DateTime defaultVal, string txt)
        {
            name = " " + name;
            int iName = txt.IndexOf(name);

            if (iName == -1)
            {
                return defaultVal;
            }

            int istart = iName + name.Length + 2;
            int iend = txt.IndexOf("\"", istart);
            string stringVal = txt.Substring(istart, iend - istart);

            // These fixed offsets read the month first: 0–1 month, 3–4 day, 6–9 year, 11–12 hour,
            // 14–15 minute, 17–18 second. That matches the MM/dd/yyyy HH:mm:ss layout
            // ConvertiCal2DevRule writes. A shorter value makes Substring throw, and an impossible
            // date makes the DateTime constructor throw.
            int mm = Int32.Parse(stringVal.Substring(0, 2));
            int dd = Int32.Parse(stringVal.Substring(3, 2));
            int yyyy = Int32.Parse(stringVal.Substring(6, 4));
            int hh = Int32.Parse(stringVal.Substring(11, 2));
            int m = Int32.Parse(stringVal.Substring(14, 2));
            int ss = Int32.Parse(stringVal.Substring(17, 2));

            return new DateTime(yyyy, mm, dd, hh, m, ss);
        }

        #region ========== Devexpress rrule from iOS/Mac recurrencedata ==========

        internal static string ConvertRule2ical(string devRule)
        {
            try
            {
                // Type chooses the builder: 0 or absent is daily, 1 weekly, 2 monthly, 3 yearly.
                // Any other value leaves iCal null, and null is returned without normalizing.
                int type = FindValueInt("Type", 0, devRule);

                string iCal = null;

                if (type == 0)
                {
                    iCal = ConvertRule2ical_daily(devRule);
                }
                else if (type == 1)
                {
                    iCal = ConvertRule2ical_weekly(devRule);
                }
                else if (type == 2)
                {
                    iCal = ConvertRule2ical_monthly(devRule);
                }
                else if (type == 3)
                {
                    iCal = ConvertRule2ical_yearly(devRule);
                }

                if (iCal != null)
                {
                    // Each builder leaves a trailing semicolon; normalization re-renders the rule
                    // through the library so callers get its canonical text.
                    iCal = GetNormalizedICALPattern(iCal);
                    return iCal;
                }

                return null;
            }
            catch (Exception)
            {
                throw;
            }
        }

        private static string ConvertRule2ical_daily(string devRule)
        {
            string icalRule = "";

            // WeekDays is a bit mask with Sunday 1 through Saturday 64, and -1 when absent. For
            // example 62 = 2+4+8+16+32 gives MO,TU,WE,TH,FR; bits above 64 are ignored.
            int weekdays = FindValueInt("WeekDays", -1, devRule);
            if (weekdays != -1)
            {

                string days = "";
                if ((weekdays & 1) == 1)
                    days += "SU,";
                if ((weekdays & 2) == 2)
                    days += "MO,";
                if ((weekdays & 4) == 4)
                    days += "TU,";
                if ((weekdays & 8) == 8)
                    days += "WE,";
                if ((weekdays & 16) == 16)
                    days += "TH,";
                if ((weekdays & 32) == 32)
                    days += "FR,";
                if ((weekdays & 64) == 64)
                    days += "SA,";

                // Drops the comma after the last day; a mask of 0 sets no bit and leaves the list
                // empty.
                if (days.EndsWith(","))
                {
                    days = days.Substring(0, days.Length - 1);
                }

                // Periodicity defaults to 1 here and in every builder, because ConvertiCal2DevRule
                // writes it only for intervals above 1.
                icalRule = string.Format("FREQ=DAILY;BYDAY={0};INTERVAL={1};", days, FindValueInt("Periodicity", 1, devRule));
            }
            else
            {
                int periodicity = FindValueInt("Periodicity", 1, devRule);
                icalRule = string.Format("FREQ=DAILY;INTERVAL={0};", periodicity);
            }

            //end condition
            int range = FindValueInt("Range", 0, devRule);
            // Range 1 adds COUNT from OccurrenceCount (default 1) and Range 2 adds UNTIL. Any
            // other value, including the absent default 0, adds no end condition, so the RRULE is
            // unbounded.
            if (range == 1)
            {
                int count = FindValueInt("OccurrenceCount", 1, devRule);
                icalRule += "COUNT=" + count + ";";
            }
            else if (range == 2)
            {
                // .Date discards the time in End, and Month and Day are zero padded with d2, so
                // March 5 yields 0305 after the year.
                DateTime enddate = FindValueDateTimeTTMMYYYY("End", DateTime.MinValue, devRule);
                DateTime dateEnd = enddate.Date;
                // UNTIL is the last second of the End day, yyyyMMddT235959Z.
                icalRule += "UNTIL=" + dateEnd.Year + dateEnd.Month.ToString("d2") + dateEnd.Day.ToString("d2") + "T235959Z;";//Zulu=GMT
            }

            return icalRule;
        }

        private static string ConvertRule2ical_weekly(string devRule)
        {
            // BYDAY is built from the same mask as in the daily builder, and INTERVAL and the end
            // condition follow.
            string icalRule = "FREQ=WEEKLY;";

            int weekdays = FindValueInt("WeekDays", -1, devRule);
            if (weekdays != -1)
            {
                string byDay = "";
                if ((weekdays & 1) == 1)
                    byDay += "SU,";
                if ((weekdays & 2) == 2)
                    byDay += "MO,";
                if ((weekdays & 4) == 4)
                    byDay += "TU,";
                if ((weekdays & 8) == 8)
                    byDay += "WE,";
                if ((weekdays & 16) == 16)
                    byDay += "TH,";
                if ((weekdays & 32) == 32)
                    byDay += "FR,";
                if ((weekdays & 64) == 64)
                    byDay += "SA,";

                if (byDay.EndsWith(","))
                {
                    byDay = byDay.Substring(0, byDay.Length - 1);
                }

                //if the dial pattern is just one day and the recurrence begin date is of the same day, don't add byDay
                bool bAddByDay = true;
                // With one day, for example WeekDays=2 giving "MO", BYDAY is left out when Start
                // falls on that weekday, so the day comes from the series start. Two or more days
                // always keep BYDAY. A mask of 0 also has no comma and enters this check.
                if (!byDay.Contains(","))//single day only
                {
                    DateTime beginDate = FindValueDateTimeTTMMYYYY("Start", DateTime.MinValue, devRule);
                    DayOfWeek beginDay = beginDate.DayOfWeek;

                    if (beginDay == DayOfWeek.Sunday && byDay == "SU")
                        bAddByDay = false;
                    else if (beginDay == DayOfWeek.Saturday && byDay == "SA")
                        bAddByDay = false;
                    else if (beginDay == DayOfWeek.Saturday && byDay == "SA")
                        bAddByDay = false;
                    else if (beginDay == DayOfWeek.Friday && byDay == "FR")
                        bAddByDay = false;
                    else if (beginDay == DayOfWeek.Thursday && byDay == "TH")
                        bAddByDay = false;
                    else if (beginDay == DayOfWeek.Wednesday && byDay == "WE")
                        bAddByDay = false;
                    else if (beginDay == DayOfWeek.Tuesday && byDay == "TU")
                        bAddByDay = false;
                    else if (beginDay == DayOfWeek.Monday && byDay == "MO")
                        bAddByDay = false;
                }

                if (bAddByDay)
                    icalRule += string.Format("BYDAY={0};", byDay);
            }
            else//not set, assume every day
            {
                // When no mask is given, all seven days are written.
                icalRule += "BYDAY=SU,MO,TU,WE,TH,FR,SA;";
            }

            int periodicity = FindValueInt("Periodicity", 1, devRule);
            icalRule += "INTERVAL=" + periodicity + ";";

            //end condition
            int range = FindValueInt("Range", 0, devRule);
            // Same end condition as the daily builder: COUNT for Range 1, UNTIL at 23:59:59 UTC of
            // the End day for Range 2.
            if (range == 1)
            {
                int count = FindValueInt("OccurrenceCount", 1, devRule);
                icalRule += "COUNT=" + count + ";";
            }
            else if (range == 2)
            {
                DateTime enddate = FindValueDateTimeTTMMYYYY("End", DateTime.MinValue, devRule);
                DateTime dateEnd = enddate.Date;
                icalRule += "UNTIL=" + dateEnd.Year + dateEnd.Month.ToString("d2") + dateEnd.Day.ToString("d2") + "T235959Z;";//Zulu=GMT
            }

            return icalRule;
        }

        private static string ConvertRule2ical_monthly(string devRule)
        {
            string icalRule = "FREQ=MONTHLY;";

            // WeekOfMonth defaults to 1; 0 selects day-of-month mode, and any other value is
            // copied into BYSETPOS.
            int weekdayOfMonth = FindValueInt("WeekOfMonth", 1, devRule);
            if (weekdayOfMonth == 0)
            {
                // day number
                int dayNumber = FindValueInt("DayNumber", 1, devRule);
                // Example: DayNumber 15 with Start on the 15th writes no BYMONTHDAY, so the day
                // comes from the series start; DayNumber 15 with Start on the 3rd gives
                // BYMONTHDAY=15.
                DateTime beginDate = FindValueDateTimeTTMMYYYY("Start", DateTime.MinValue, devRule);
                DateTime dateInitial = beginDate.Date;//dropped tiem since we use only Y-M-D in the ICAL rule
                if( dateInitial.Day != dayNumber)//if frstance begin on the same day, don't bother putting in DevRule basic, otherwise device shows last occurrence but can't save :(
                {
                    icalRule += "BYMONTHDAY=" + dayNumber + ";";
                }
            }
            else
            {
                int weekdays = FindValueInt("WeekDays", -1, devRule);
                string byDay = "";

                if (weekdays != -1)
                {
                    if ((weekdays & 1) == 1)
                        byDay += "SU,";
                    if ((weekdays & 2) == 2)
                        byDay += "MO,";
                    if ((weekdays & 4) == 4)
                        byDay += "TU,";
                    if ((weekdays & 8) == 8)
                        byDay += "WE,";
                    if ((weekdays & 16) == 16)
                        byDay += "TH,";
                    if ((weekdays & 32) == 32)
                        byDay += "FR,";
                    if ((weekdays & 64) == 64)
                        byDay += "SA,";

                    if (byDay.EndsWith(","))
                    {
                        byDay = byDay.Substring(0, byDay.Length - 1);
                    }
                }
                else
                {
                    // With no mask every weekday is listed, so BYSETPOS picks the nth day of the
                    // month whatever weekday it is.
                    byDay = "SU,MO,TU,WE,TH,FR,SA";
                }

                // Example: WeekOfMonth 2 and WeekDays 8 give BYDAY=WE;BYSETPOS=2, the second
                // Wednesday of each month.
                icalRule += string.Format("BYDAY={0};BYSETPOS={1};", byDay, weekdayOfMonth);
            }

            //periodicity
            int periodicity = FindValueInt("Periodicity", 1, devRule);
            icalRule += "INTERVAL=" + periodicity + ";";

            //end condition
            int range = FindValueInt("Range", 0, devRule);
            if (range == 1)
            {
                int count = FindValueInt("OccurrenceCount", 1, devRule);
                icalRule += "COUNT=" + count + ";";
            }
            else if (range == 2)
            {
                DateTime enddate = FindValueDateTimeTTMMYYYY("End", DateTime.MinValue, devRule);
                DateTime dateEnd = enddate.Date;
                icalRule += "UNTIL=" + dateEnd.Year + dateEnd.Month.ToString("d2") + dateEnd.Day.ToString("d2") + "T235959Z;";//Zulu=GMT
            }

            return icalRule;
        }

        private static string ConvertRule2ical_yearly(string devRule)
        {
            string icalRule = "FREQ=YEARLY;";

            // Month defaults to 1 when absent and is used by both branches below.
            int month = FindValueInt("Month", 1, devRule);
            int weekdayOfMonth = FindValueInt("WeekOfMonth", 1, devRule);

            if (weekdayOfMonth == 0)
            {
                //day number
                int dayNumber = FindValueInt("DayNumber", 1, devRule);
                // Example: Month 6 and DayNumber 10 with Start on June 10 write no BYMONTH or
                // BYMONTHDAY; a Start on any other month or day gives BYMONTH=6;BYMONTHDAY=10.
                DateTime beginDate = FindValueDateTimeTTMMYYYY("Start", DateTime.MinValue, devRule);

                if (!(beginDate.Month == month &&//if the series start on the same month and same day, don't bother putting BYDAY in the devRule (which has an added Nth occurrence func), so that the last occurrence is displayed it
                      beginDate.Day == dayNumber
                ))//when entire pattern is the same as the series start, the last occurrence ISN't displayed!
                {
                    icalRule += string.Format("BYMONTH={0};BYMONTHDAY={1};", month, dayNumber);
                }
            }
            else
            {
                int weekdays = FindValueInt("WeekDays", -1, devRule);
                string byDay = "";
                if (weekdays != -1)
                {
                    if ((weekdays & 1) == 1)
                        byDay += "SU,";
                    if ((weekdays & 2) == 2)
                        byDay += "MO,";
                    if ((weekdays & 4) == 4)
                        byDay += "TU,";
                    if ((weekdays & 8) == 8)
                        byDay += "WE,";
                    if ((weekdays & 16) == 16)
                        byDay += "TH,";
                    if ((weekdays & 32) == 32)
                        byDay += "FR,";
                    if ((weekdays & 64) == 64)
                        byDay += "SA,";

                    if (byDay.EndsWith(","))
                    {
                        byDay = byDay.Substring(0, byDay.Length - 1);
                    }
                }
                else
                {
                    byDay = "SU,MO,TU,WE,TH,FR,SA";
                }

                // Example: Month 11, WeekOfMonth 4 and WeekDays 16 give
                // BYMONTH=11;BYDAY=TH;BYSETPOS=4, the fourth Thursday of November.
                icalRule += string.Format("BYMONTH={0};BYDAY={1};BYSETPOS={2};", month, byDay, weekdayOfMonth);
            }

            //periodicity
            int periodicity = FindValueInt("Periodicity", 1, devRule);
            icalRule += "INTERVAL=" + periodicity + ";";

            //end condition
            int range = FindValueInt("Range", 0, devRule);
            if (range == 1)
            {
                int count = FindValueInt("OccurrenceCount", 1, devRule);
                icalRule += "COUNT=" + count + ";";
            }
            else if (range == 2)
            {
                DateTime enddate = FindValueDateTimeTTMMYYYY("End", DateTime.MinValue, devRule);
                DateTime dateEnd = enddate.Date;
                icalRule += "UNTIL=" + dateEnd.Year + dateEnd.Month.ToString("d2") + dateEnd.Day.ToString("d2") + "T235959Z;";//Zulu=GMT
            }

            return icalRule;
        }


        #endregion 

        internal static object GetDevExpressPattern(Guid p_SeriesId, string p_strPattern, DateTime start)
        {
            // The rule text carries no start, so StartDateTime is set afterwards.
            // ConvertiCal2DevRule needs it for Start, for the default End and for fallback
            // weekday, day and month values. The result is the attribute string, returned as
            // object.
            Recurrence rec = new Recurrence(p_strPattern);
            rec.StartDateTime = start;//not sure this is the best way, but the recurrence parser doesn't take other info but rrule.

            string devRule = ConvertiCal2DevRule(rec, p_SeriesId.ToString());
            return devRule;
        }

        #region ========== DevExpress rrule from ia (ical Appointment) ==========

        private static void FillUniqueIntegerCollection(UniqueIntegerCollection uniqueIntegerCollection, string p_strCSV)
        {
            // Empty entries, such as the one after a trailing comma, are skipped; a non-numeric
            // entry makes Convert.ToInt32 throw.
            string[] vals = p_strCSV.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            int val;

            foreach (string s in vals)
            {
                val = Convert.ToInt32(s);
                uniqueIntegerCollection.Add(val);
            }
        }

        private static void FillDayInstanceCollection(DayInstanceCollection dayInstanceCollection, string p_RRECPAT_ByDay)
        {
            string[] vals = p_RRECPAT_ByDay.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            DayOfWeek day;

            foreach (string s in vals)
            {
                // Each number is cast straight to DayOfWeek, where 0 is Sunday and 6 is Saturday;
                // no nth-instance prefix is read.
                day = (DayOfWeek)Convert.ToInt32(s);
                dayInstanceCollection.Add(day);
            }
        }

        private static string ConvertiCal2DevRule(Recurrence r, string guid)
        {
            // Attribute order does not matter to the FindValue readers, which search by name; each
            // attribute ends with a space that separates it from the next.
            string pat = "<RecurrenceInfo ";
            pat += "Start=\"";
            // In a .NET custom format "/" becomes the current culture's date separator, so a
            // culture using dots would print 03.05.…; replacing dots restores the slashes that the
            // fixed offsets in FindValueDateTimeTTMMYYYY expect.
            pat += string.Format("{0:MM/dd/yyyy HH:mm:ss}", r.StartDateTime).Replace(".", "/");
            pat += "\" ";

            string addWeekDay = "";
            int type;

            // A RecurUntil of DateTime.MaxValue is treated as no end date, and End is then filled
            // with start plus one month so the attribute always holds a parseable date.
            if (r.RecurUntil == DateTime.MaxValue)
            {
                pat += "End=\"";
                pat += string.Format("{0:MM/dd/yyyy HH:mm:ss}", r.StartDateTime.AddMonths(1)).Replace(".", "/");
                pat += "\" ";
            }
            else
            {
                pat += "End=\"";
                pat += string.Format("{0:MM/dd/yyyy HH:mm:ss}", r.RecurUntil).Replace(".", "/");
                pat += "\" ";
            }

            type = 0;

            switch (r.Frequency)
            {
                case RecurFrequency.Daily:
                    addWeekDay = getWeekDays(r);
                    pat += addWeekDay;
                    // Masks 65 (Saturday and Sunday), 62 (Monday to Friday) and 127 (every day)
                    // stay Type 0; any other set becomes weekly Type 1. For example
                    // FREQ=DAILY;BYDAY=MO,WE gives mask 10 and Type 1. Both sides are lowercased
                    // and stripped of spaces, so the trailing space in the attribute does not stop
                    // a match.
                    if (addWeekDay.ToLower().Replace(" ", "") == "WeekDays = \"65\"".ToLower().Replace(" ", "") ||
                       addWeekDay.ToLower().Replace(" ", "") == "WeekDays = \"62\"".ToLower().Replace(" ", "") ||
                       addWeekDay.ToLower().Replace(" ", "") == "WeekDays = \"127\"".ToLower().Replace(" ", ""))
                    {
                        type = 0;
                    }
                    else
                    {
                        type = 1;
                    }
                    break;
                case RecurFrequency.Weekly:
                    // For weekly rules getWeekDays falls back to the start weekday when BYDAY is
                    // empty, so WeekDays is always written.
                    pat += getWeekDays(r);
                    type = 1;
                    break;
                case RecurFrequency.Monthly:
                    // Only the first BYMONTHDAY is used: the loop breaks after one value, and
                    // Substring drops the comma appended after it, so BYMONTHDAY=1,15 gives
                    // DayNumber="1".
                    if (r.ByMonthDay.Count > 0)
                    {
                        pat += "DayNumber=\"";
                        foreach (int dayOfMonth in r.ByMonthDay)
                        {
                            pat += dayOfMonth + ",";
                            break;
                        }
                        pat = pat.Substring(0, pat.Length - 1);
                        pat += "\" WeekOfMonth=\"0\" ";
                    }
                    else
                    {
                        if (r.BySetPos.Count > 0 || r.ByDay.Count > 0)
                        {
                            // BYSETPOS is preferred; otherwise the nth instance of the first BYDAY
                            // entry is used, so 3TU gives WeekOfMonth="3". A non-positive
                            // instance, such as -1 for last, adds no WeekOfMonth.
                            if (r.BySetPos.Count > 0)
                                pat += "WeekOfMonth=\"" + r.BySetPos.First() + "\" ";
                            else if (r.ByDay.Count > 0 && r.ByDay.First().Instance > 0)
                            {
                                pat += "WeekOfMonth=\"" + r.ByDay.First().Instance + "\" ";
                            }
                        }
                        else
                        {
                            // With neither BYSETPOS nor BYDAY the rule falls back to the day of
                            // the series start, in day-number mode.
                            pat += string.Format("DayNumber=\"{0}\" WeekOfMonth=\"0\" ", r.StartDateTime.Day);
                        }
                        pat += getWeekDays(r);
                    }
                    type = 2;
                    break;
                case RecurFrequency.Yearly:
                    // Branches are tried in order: BYMONTHDAY, then BYMONTH with BYSETPOS, then
                    // BYMONTH with a positive BYDAY instance, else the start's day and month. For
                    // example BYMONTH=11;BYDAY=4TH gives WeekOfMonth="4" WeekDays="16" Month="11".
                    if (r.ByMonthDay.Any() == true)
                    {
                        pat += "DayNumber=\"" + r.ByMonthDay.First() + "\" WeekOfMonth=\"0\" Month=\"" + (r.ByMonth.Count > 0 ? r.ByMonth.First() : r.StartDateTime.Month) + "\" ";
                    }
                    else if (r.ByMonth.Count > 0 && r.BySetPos.Count > 0)
                    {
                        pat += "WeekOfMonth=\"" + r.BySetPos.First() + "\" " + getWeekDays(r) + " Month=\"" + r.ByMonth.First() + "\" ";
                    }
                    else if (r.ByMonth.Count > 0 && r.ByDay.Count > 0 && r.ByDay.First().Instance > 0)
                    {
                        pat += "WeekOfMonth=\"" + r.ByDay.First().Instance + "\" " + getWeekDays(r) + " Month=\"" + r.ByMonth.First() + "\" ";
                    }
                    else
                    {
                        pat += string.Format("DayNumber=\"{0}\" WeekOfMonth=\"0\" Month=\"{1}\" ", r.StartDateTime.Day, r.StartDateTime.Month);
                    }
                    type = 3;
                    break;
            }

            // The series GUID goes into Id, which ExtractRecurrencePatternToTable later reads back
            // into recPat_Id.
            pat += "Id=\"" + guid + "\" ";

            // OccurrenceCount is always written and is 10 when the rule has no count;
            // ConvertRule2ical reads it only when Range is 1, which is set just when a real count
            // exists.
            if (r.MaximumOccurrences > 0)
            {
                pat += "OccurrenceCount=\"" + r.MaximumOccurrences + "\" ";
            }
            else//force a real occurrence value
            {
                pat += "OccurrenceCount=\"10\" ";
            }

            // An interval of 1 is left out because the reverse builders default Periodicity to 1.
            if (r.Interval > 1)
                pat += "Periodicity=\"" + r.Interval + "\" ";//{0} - Every one week, {1} - Every two weeks

            if (r.MaximumOccurrences > 0)
            {
                pat += "Range=\"1\" ";
            }

            // Range 2 is written only for an end date without a count; with neither, no Range
            // appears and the reverse conversion adds no end condition.
            if (r.RecurUntil < DateTime.MaxValue && 
                r.MaximumOccurrences == 0)
            {
                pat += "Range=\"2\" ";
            }

            // Type 0 is omitted, which FindValueInt("Type", 0, …) reads back as daily.
            if (type > 0)
            {
                pat += "Type=\"" + type + "\" ";//appear to not use "none" type of 0
            }

            pat += " />";

            return pat;
        }

        private static string getWeekDays(Recurrence r)
        {
            // ORs one bit per BYDAY entry and ignores instance numbers, so 2MO and FR give 2|32 =
            // 34; a repeated day sets the same bit once.
            int weekDays = 0;
            foreach (DayInstance dayInstance in r.ByDay)
            {
                DayOfWeek day = dayInstance.DayOfWeek;
                switch (day)
                {
                    case DayOfWeek.Sunday:
                        weekDays |= 1;
                        break;
                    case DayOfWeek.Monday:
                        weekDays |= 2;
                        break;
                    case DayOfWeek.Tuesday:
                        weekDays |= 4;
                        break;
                    case DayOfWeek.Wednesday:
                        weekDays |= 8;
                        break;
                    case DayOfWeek.Thursday:
                        weekDays |= 16;
                        break;
                    case DayOfWeek.Friday:
                        weekDays |= 32;
                        break;
                    case DayOfWeek.Saturday:
                        weekDays |= 64;
                        break;
                }
            }
            // A weekly rule with no days takes the bit of the start weekday alone; a start on a
            // Thursday gives 16.
            if (r.Frequency == RecurFrequency.Weekly)//devxp expects the day of the week the appointment falls on unless overriden
            {
                if (weekDays == 0)
                {
                    switch (r.StartDateTime.DayOfWeek)
                    {
                        case DayOfWeek.Sunday:
                            weekDays = 1;
                            break;
                        case DayOfWeek.Monday:
                            weekDays = 2;
                            break;
                        case DayOfWeek.Tuesday:
                            weekDays = 4;
                            break;
                        case DayOfWeek.Wednesday:
                            weekDays = 8;
                            break;
                        case DayOfWeek.Thursday:
                            weekDays = 16;
                            break;
                        case DayOfWeek.Friday:
                            weekDays = 32;
                            break;
                        case DayOfWeek.Saturday:
                            weekDays = 64;
                            break;
                    }
                }
            }
            else if (r.Frequency == RecurFrequency.Monthly)//devxp just doesn't need the info if not there
            {
                // A monthly rule with no days gets no WeekDays attribute at all, which is why this
                // path returns "" instead of a mask.
                if (weekDays == 0)
                {
                    return "";
                }
            }
            else//empty means all days
            {
                // Daily, yearly and any other frequency with no days get 127, every day.
                if (weekDays == 0)
                {
                    weekDays = 127;
                }
            }
            // The trailing space separates this attribute from whatever the caller appends next.
            return "WeekDays=\"" + weekDays + "\" ";
        }

        internal static string GetNormalizedICALPattern(string p_strIOS_Pattern)
        {
            //remove random $id in ical specification
            if (p_strIOS_Pattern.Contains("RRULE "))
            {
                // Keeps only the text after the first "RRULE ", so a prefixed line is reduced to
                // the rule body.
                int ind = p_strIOS_Pattern.IndexOf("RRULE ");
                p_strIOS_Pattern = p_strIOS_Pattern.Substring(ind + "RRULE ".Length);
            }

            //contains pattern
            if (p_strIOS_Pattern.Contains("WKST="))
            {
                // Cuts seven characters starting at WKST=, the length of WKST=MO, so any
                // two-letter start day is removed. For example "FREQ=WEEKLY;WKST=SU;INTERVAL=2"
                // becomes "FREQ=WEEKLY;;INTERVAL=2", whose doubled semicolon the next step folds.
                int ind2 = p_strIOS_Pattern.IndexOf("WKST=");
                p_strIOS_Pattern = p_strIOS_Pattern.Substring(0, ind2) + p_strIOS_Pattern.Substring(ind2 + "WKST=MO".Length);
            }

            //remove double semicolon
            p_strIOS_Pattern = p_strIOS_Pattern.Replace(";;", ";");

            //normalize keyword
            Recurrence r = new Recurrence(p_strIOS_Pattern);
            // Parsing and rendering through the library returns its own canonical form of the
            // rule, whatever order or spelling the input used.
            string p_strNormalizedPattern = r.ToString();

            return p_strNormalizedPattern;
        }

        #endregion
    }
}
