/*
 * Expands stored recurrence rules into concrete appointment occurrences inside a time window. A
 * rule is an attribute string on each series; the FindValue helpers pull single quoted attributes
 * out of it, ConvertRule2ical dispatches on its Type to build an iCalendar RRULE body, and
 * EWSoftware.PDI.Recurrence enumerates the dates. GetInstanceTable does this for DataTable input
 * and returns one row per visible occurrence plus every non-recurring row, while
 * CreateApptInstances does the same over FolderApptItem objects. In both, occurrences are numbered
 * from the series start, and that number is what links an occurrence to its exception or
 * cancellation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using BLL.Resources;

namespace BLL
{
    /// <summary>
    /// Holds no fields, so one instance can be reused across calls.
    /// </summary>
    public class RecurrenceHelper
    {
        /// <summary>
        /// For each series row, every occurrence from the series start up to end is numbered, those
        /// before start are dropped, cancelled ones are skipped, edited ones are replaced by their
        /// exception row, and text fields are masked unless the acting user may see them. dtSeries
        /// needs RecurPattern, Start, End, OID, AllDay, Subject, Description and Location, plus
        /// OWNER and PRIVATE when actingUserOidString is set; dtExceptions needs ID, INSTANCE,
        /// AppointmentType and the same detail columns.
        /// </summary>
        public DataTable GetInstanceTable(DataTable dtSeries, DataTable dtExceptions,
                                          DataTable dtNonRecurring, DateTime start,
                                          DateTime end, string actingUserOidString, DataTable dtAppt2Cats)
        {
            try
            {
                // An open end of DateTime.MaxValue is replaced by 100 years from today, so the
                // enumeration below has a finite bound.
                if (end == DateTime.MaxValue)
                    end = DateTime.Today.AddYears(100);

                DataTable dtInstances = new DataTable("Instances");

                dtInstances.Columns.Add("SeriesId", typeof(string));
                dtInstances.Columns.Add("SeriesInstance", typeof(int));

                dtInstances.Columns.Add("OID", typeof(Guid));
                dtInstances.Columns.Add("Start", typeof(DateTime));
                dtInstances.Columns.Add("End", typeof(DateTime));
                dtInstances.Columns.Add("Subject", typeof(string));
                dtInstances.Columns.Add("AllDay", typeof(bool));
                dtInstances.Columns.Add("Description", typeof(string));
                dtInstances.Columns.Add("Location", typeof(string));
                // The Categories column exists only when a category map is passed; every later
                // write to it is guarded by the same null check.
                if(dtAppt2Cats!=null)
                    dtInstances.Columns.Add("Categories", typeof(string));

                foreach (DataRow drSeries in dtSeries.Rows)
                {
                    string devRule = drSeries["RecurPattern"] + "";
                    // Series rows without a rule produce no occurrences at all.
                    if (devRule == "")
                    {
                        //ignore for now
                        continue;
                    }

                    // ical is null when the rule's Type is outside 0 to 3.
                    string ical = ConvertRule2ical(devRule);

                    // The series Id comes from the rule text, not from the row; it is the key that
                    // exceptions are looked up by.
                    String seriesId = FindValueString("Id", null, devRule);

                    // Each generated occurrence keeps the series length; a 09:00 to 10:30 series
                    // gives 1:30, so an occurrence at 14:00 ends at 15:30.
                    TimeSpan duration = (DateTime)(drSeries["End"]) -
                                        (DateTime)(drSeries["Start"]);

                    string owner = null;
                    bool isPrivate = false;
                    bool showDetails = false;
                    // Without an acting user, OWNER and PRIVATE are never read, so these columns
                    // may then be absent from dtSeries.
                    if (actingUserOidString != null)
                    {
                        owner = drSeries["OWNER"] + "";
                        isPrivate = (drSeries["PRIVATE"] + "") == "1";
                    }
                    // Details are shown when nobody is acting, the row is not private, the acting
                    // user is the owner, or no owner is stored; otherwise the three text fields
                    // are replaced by the PRIVATE text.
                    if (actingUserOidString == null || !isPrivate || actingUserOidString == owner || owner == "")
                        showDetails = true;

                    string categoriesCSV = null;
                    // Looked up once per series and reused for all its plain occurrences;
                    // exception rows look up their own OID instead.
                    if(dtAppt2Cats!=null)
                        categoriesCSV = GetCategoriesCSV(dtAppt2Cats, drSeries["OID"].ToString());

                    EWSoftware.PDI.Recurrence rec = new
                                                        EWSoftware.PDI.
                                                            Recurrence(ical);
                    // Week start matters to weekly rules with INTERVAL above 1, where it decides
                    // which weeks count.
                    rec.WeekStart = System.DayOfWeek.Monday;
                    rec.StartDateTime = (DateTime)drSeries["Start"];

                    // Enumeration starts at DateTime.MinValue rather than start so occurrences
                    // before the window are still counted, which keeps index equal to the
                    // occurrence number stored in exceptions.
                    EWSoftware.PDI.DateTimeCollection times = rec.
                        InstancesBetween(DateTime.MinValue, end);

                    // Zero-based occurrence number within the series; it advances for every
                    // enumerated time, inside the window or not.
                    int index = 0;
                    foreach (DateTime time in times)
                    {
                        if (time >= start)
                        {
                            // Looks up an exception by series Id and occurrence number; the Id is
                            // escaped because it is spliced into a quoted Select filter literal.
                            // Only the first match is used.
                            DataRow[] exceptions =
                                dtExceptions.
                                    Select("ID='" + EscapeFilterValue(seriesId) +
                                           "' AND INSTANCE='" + index +
                                           "'");

                            // AppointmentType 4 marks a cancelled occurrence, which produces no
                            // row. The column must hold an int for the cast to succeed.
                            if (exceptions.Length > 0 && (int)exceptions[0]["AppointmentType"] == 4)
                            {
                                // The continue bypasses the increment at the loop end, so index
                                // must be advanced here to stay aligned with later occurrences.
                                index++;
                                continue;
                                //only cancelation exception...
                            }


                            DataRow dr = dtInstances.NewRow();
                            // Set when an exception moved the occurrence outside the window; the
                            // row is then built but never added.
                            bool skip = false;

                            // SeriesId and SeriesInstance are filled for every occurrence row,
                            // plain or exception.
                            dr["SeriesInstance"] = index;
                            dr["SeriesId"] = seriesId;

                            if (exceptions.Length == 0)
                            {
                                // A plain occurrence keeps the series OID, so all such rows of one
                                // series share an OID and are told apart by SeriesInstance.
                                dr["OID"] = drSeries["OID"];
                                dr["Start"] = time;
                                dr["End"] = time.Add(duration);
                                dr["AllDay"] = (((drSeries["AllDay"]+"") == "1") ? true : false);
                                
                                if (showDetails)
                                {
                                    // [n] in the subject becomes the zero-based occurrence number,
                                    // so Lesson [n] at index 3 shows as Lesson 3.
                                    string subject = (drSeries["Subject"] + "").Replace("[n]", "" + index);
                                    dr["Subject"] = subject;
                                    dr["Description"] = drSeries["Description"];
                                    dr["Location"] = drSeries["Location"];
                                }
                                else
                                {
                                    dr["Subject"] = Strings.PRIVATE;
                                    dr["Description"] = Strings.PRIVATE;
                                    dr["Location"] = Strings.PRIVATE;
                                }
                                // categoriesCSV is null when the series has no category rows,
                                // which leaves the cell DBNull.
                                if (dtAppt2Cats != null && categoriesCSV != null)
                                    dr["Categories"] = categoriesCSV;
                            }
                            else
                            {
                                // The exception row supplies its own Start and End rather than
                                // time plus duration, so an occurrence moved to another slot
                                // appears at its new time.
                                DataRow drException = exceptions[0];
                                dr["OID"] = drException["OID"];
                                dr["Start"] = drException["Start"];
                                dr["End"] = drException["End"];
                                dr["AllDay"] = (((drException["AllDay"]+"") == "1") ? true : false);
                                
                                if (showDetails)
                                {
                                    string subject = (drException["Subject"] + "").Replace("[n]", "" + index);
                                    dr["Subject"] = subject;
                                    dr["Description"] = drException["Description"];
                                    dr["Location"] = drException["Location"];
                                }
                                else
                                {
                                    dr["Subject"] = Strings.PRIVATE;
                                    dr["Description"] = Strings.PRIVATE;
                                    dr["Location"] = Strings.PRIVATE;
                                }
                                if (dtAppt2Cats != null)
                                {
                                    string excCategoriesCSV = GetCategoriesCSV(dtAppt2Cats, drException["OID"].ToString());
                                    dr["Categories"] = excCategoriesCSV;
                                }


                                // The exception is judged by its own Start, so an occurrence
                                // generated inside the window but moved outside it is dropped.
                                if ((DateTime)drException["Start"] < start || (DateTime)drException["Start"] > end)
                                {
                                    skip = true;
                                }
                            }

                            if (!skip)
                                dtInstances.Rows.Add(dr);
                        }
                        index++;
                    }
                }

                //show non recurring too - can include categories...
                foreach (DataRow drNonRecur in dtNonRecurring.Rows)
                {
                    // Non-recurring rows get the same privacy masking as series but are added as
                    // they are: no window check, no [n] replacement, and SeriesId and
                    // SeriesInstance stay DBNull.
                    string owner = null;
                    bool isPrivate = false;
                    if (actingUserOidString != null)
                    {
                        owner = drNonRecur["OWNER"] + "";
                        isPrivate = (drNonRecur["PRIVATE"] + "") == "1";
                    }
                    bool showDetails = false;
                    if (actingUserOidString == null || !isPrivate || actingUserOidString == owner || owner == "")
                        showDetails = true;

                    DataRow dr = dtInstances.NewRow();
                    dr["OID"] = drNonRecur["OID"];
                    dr["Start"] = drNonRecur["Start"];
                    dr["End"] = drNonRecur["End"];
                    dr["AllDay"] = (((drNonRecur["AllDay"]+"") == "1") ? true : false);
                    
                    if (showDetails)
                    {
                        dr["Subject"] = drNonRecur["Subject"];
                        dr["Description"] = drNonRecur["Description"];
                        dr["Location"] = drNonRecur["Location"];
                    }
                    else
                    {
                        dr["Subject"] = Strings.PRIVATE;
                        dr["Description"] = Strings.PRIVATE;
                        dr["Location"] = Strings.PRIVATE;
                    }

                    if (dtAppt2Cats != null)
                    {
                        string nonRecurCategoriesCSV = GetCategoriesCSV(dtAppt2Cats, drNonRecur["OID"].ToString());
                        dr["Categories"] = nonRecurCategoriesCSV;
                    }
                    dtInstances.Rows.Add(dr);
                }


                return dtInstances;
            }
            catch (Exception)
            {
                // Rethrows unchanged, keeping the original stack trace.
                throw;
            }
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted DataTable.Select literal, for
        /// example O'Neil becomes O''Neil; null becomes an empty string.
        /// </summary>
        private static string EscapeFilterValue(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// Joins the CATNAME of every map row whose OID_APPT equals the appointment OID, in table
        /// order, separated by a comma and a space; returns null, not an empty string, when there
        /// is none.
        /// </summary>
        private string GetCategoriesCSV(DataTable dtAppt2Cats, string apptOID)
        {
            DataRow[] rows = dtAppt2Cats.Select("OID_APPT = '"+EscapeFilterValue(apptOID)+"'");
            if (rows.Length > 0)
            {
                StringBuilder sbCategoriesCSV = new StringBuilder();
                foreach (DataRow row in rows)
                {
                    sbCategoriesCSV.Append(row["CATNAME"].ToString());
                    sbCategoriesCSV.Append(", ");
                }
                // Drops the trailing separator: Work and Home build Work, Home, and cutting the
                // last two characters gives Work, Home.
                return sbCategoriesCSV.ToString(0, sbCategoriesCSV.Length-2);
            }
            return null;
        }

        /// <summary>
        /// Reads the first name="value" attribute from txt and parses it as an integer; defaultVal
        /// is returned only when the name is absent, while a present but non-numeric value makes
        /// Int32.Parse throw.
        /// </summary>
        public static int FindValueInt(string name, int defaultVal, string txt)
        {
            // The leading space makes a match start at an attribute boundary, so Type does not
            // match inside AppointmentType.
            name = " " + name;
            int index = txt.IndexOf(name);
            if (index == -1)
                return defaultVal;

            // Skips the name plus the two characters =" to land on the value; with name Id found
            // at position 10, the search text is three characters long and the value starts at 15.
            int start = index + name.Length + 2;
            // If no closing quote follows, end is -1 and Substring throws.
            int end = txt.IndexOf("\"", start);

            string strValue = txt.Substring(start, end - start);

            return Int32.Parse(strValue);
        }

        /// <summary>
        /// Same scan as FindValueInt but returns the raw text between the quotes without parsing
        /// it.
        /// </summary>
        public static string FindValueString(string name, string defaultVal, string txt)
        {
            //<Appointment Index="1" Id="6370f459-85ee-46af-b9e3-04f573a1dc44" AppointmentType="1"
            name = " " + name;
            int index = txt.IndexOf(name);
            if (index == -1)
                return defaultVal;

            int start = index + name.Length + 2;
            int end = txt.IndexOf("\"", start);

            string strValue = txt.Substring(start, end - start);

            return strValue;
        }

        //EWSOFT: Start="12/07/2008 00:00:00"
        public static DateTime FindValueDateTimeTTMMYYYY(string name, DateTime defaultVal, string txt)
        {
            // Reads the value by fixed positions: characters 0-1 as the month, 3-4 as the day, 6-9
            // as the year and 11-12, 14-15, 17-18 as hours, minutes and seconds, so the value must
            // be in exactly that layout.
            name = " " + name;
            int index = txt.IndexOf(name);
            if (index == -1)
                return defaultVal;

            int start = index + name.Length + 2;
            int end = txt.IndexOf("\"", start);

            string strValue = txt.Substring(start, end - start);

            // With Start="12/07/2008 00:00:00" this yields month 12, day 7 and year 2008.
            int month = Int32.Parse(strValue.Substring(0, 2));
            int day = Int32.Parse(strValue.Substring(3, 2));
            int year = Int32.Parse(strValue.Substring(6, 4));
            int hour = Int32.Parse(strValue.Substring(11, 2));
            int minutes = Int32.Parse(strValue.Substring(14, 2));
            int seconds = Int32.Parse(strValue.Substring(17, 2));

            // The result has Kind Unspecified, which ToUniversalTime in the converters treats as
            // local time.
            return new DateTime(year, month, day, hour, minutes, seconds);
        }

        /// <summary>
        /// Picks the converter by the rule's Type attribute, an absent Type meaning daily; a value
        /// outside 0 to 3 returns null. Every result starts with FREQ= and ends each part with a
        /// semicolon.
        /// </summary>
        private string ConvertRule2ical(string devRule)
        {
            try
            {
                //type 0: daily, 1: weekly, 2: monthly, 3: yearly
                int recurType = FindValueInt("Type", 0, devRule);

                if (recurType == 0)
                    return ConvertRule2ical_daily(devRule);
                if (recurType == 1)
                    return ConvertRule2ical_weekly(devRule);
                if (recurType == 2)
                    return ConvertRule2ical_monthly(devRule);
                if (recurType == 3)
                    return ConvertRule2ical_yearly(devRule);

                return null;
            }
            catch (Exception)
            {
                throw;
            }
        }

        private string ConvertRule2ical_daily(string devRule)
        {
            string ical;

            int weekDays = FindValueInt("WeekDays", -1, devRule);//if this is here then we're only working weekdays
            // WeekDays is a bit mask with 1 for Sunday up to 64 for Saturday; for example 62 gives
            // MO,TU,WE,TH,FR and the rule FREQ=DAILY;BYDAY=MO,TU,WE,TH,FR;. Periodicity is not
            // read in this branch.
            if (weekDays != -1)
            {
                string weekDaysString = "";
                if ((weekDays & 1) == 1)
                    weekDaysString += "SU,";
                if ((weekDays & 2) == 2)
                    weekDaysString += "MO,";
                if ((weekDays & 4) == 4)
                    weekDaysString += "TU,";
                if ((weekDays & 8) == 8)
                    weekDaysString += "WE,";
                if ((weekDays & 16) == 16)
                    weekDaysString += "TH,";
                if ((weekDays & 32) == 32)
                    weekDaysString += "FR,";
                if ((weekDays & 64) == 64)
                    weekDaysString += "SA,";

                // Removes the comma left after the last day.
                if (weekDaysString.EndsWith(","))
                    weekDaysString = weekDaysString.Substring(0,
                                                              weekDaysString.
                                                                  Length -
                                                              1);

                ical = string.Format("FREQ=DAILY;BYDAY={0};",
                                     weekDaysString);
            }
            else
            {
                // Without a mask the rule repeats every Periodicity days, default 1; Periodicity 3
                // gives FREQ=DAILY;INTERVAL=3;.
                int periodicity = FindValueInt("Periodicity", 1, devRule);
                ical = string.Format("FREQ=DAILY;INTERVAL={0};",
                                     periodicity);
            }

            // Range 1 appends COUNT, 2 appends UNTIL, and any other value leaves the rule without
            // an end, so only the bound passed to InstancesBetween limits it.
            int finiteType = FindValueInt("Range", 0, devRule);
            if (finiteType == 1) //number of occurrences
            {
                // A missing OccurrenceCount counts as 1.
                int occurrenceCount = FindValueInt("OccurrenceCount",
                                                   1, devRule);
                ical +=
                    "COUNT=" + occurrenceCount + ";";
            }
            else if (finiteType == 2) //end date
            {
                // A missing End attribute yields DateTime.MinValue.
                DateTime endDate = FindValueDateTimeTTMMYYYY("End",
                                                             DateTime.
                                                                 MinValue,
                                                             devRule);
                // The end is the last second of the End day in local time, converted to UTC, for
                // example 2008-12-07 at UTC+1 becomes 20081207T225959Z.
                endDate = endDate.Date.AddDays(1).AddSeconds(-1);
                // Month and day are padded to two digits to form the basic date-time layout
                // followed by Z for UTC.
                DateTime endDateUTC = endDate.ToUniversalTime();
                ical +=
                    "UNTIL=" + endDateUTC.Year +
                    endDateUTC.Month.ToString("d2") +
                    endDateUTC.Day.ToString("d2") +
                    "T" + endDateUTC.ToString("HHmmss") + "Z;";
            }


            return ical;
        }

        private string ConvertRule2ical_weekly(string devRule)
        {
            // Weekly rules always carry a BYDAY list: the WeekDays mask when present, otherwise
            // all seven days.
            string ical = "FREQ=WEEKLY;";

            int weeklyWeekdaysMask = FindValueInt("WeekDays", -1, devRule);
            if (weeklyWeekdaysMask != -1)
            {
                string weekDaysString = "";
                if ((weeklyWeekdaysMask & 1) == 1)
                    weekDaysString += "SU,";
                if ((weeklyWeekdaysMask & 2) == 2)
                    weekDaysString += "MO,";
                if ((weeklyWeekdaysMask & 4) == 4)
                    weekDaysString += "TU,";
                if ((weeklyWeekdaysMask & 8) == 8)
                    weekDaysString += "WE,";
                if ((weeklyWeekdaysMask & 16) == 16)
                    weekDaysString += "TH,";
                if ((weeklyWeekdaysMask & 32) == 32)
                    weekDaysString += "FR,";
                if ((weeklyWeekdaysMask & 64) == 64)
                    weekDaysString += "SA,";
                if (weekDaysString.EndsWith(","))
                    weekDaysString = weekDaysString.Substring(0,
                                                              weekDaysString.
                                                                  Length - 1);

                // For example mask 10 (2 plus 8) with Periodicity 2 yields
                // FREQ=WEEKLY;BYDAY=MO,WE;INTERVAL=2;, every other Monday and Wednesday.
                ical += string.Format("BYDAY={0};", weekDaysString);
            }
            else
            {
                // Without a mask, every day of each active week recurs.
                ical += "BYDAY=SU,MO,TU,WE,TH,FR,SA;";
            }

            int interval = FindValueInt("Periodicity", 1, devRule);
            ical += "INTERVAL=" + interval + ";";

            // End handling matches the daily converter, including the end-of-day UNTIL converted
            // to UTC.
            int finiteType = FindValueInt("Range", 0, devRule);
            if (finiteType == 1) //number of occurrences
            {
                int occurrenceCount = FindValueInt("OccurrenceCount",
                                                   1, devRule);
                ical +=
                    "COUNT=" + occurrenceCount + ";";
            }
            else if (finiteType == 2) //end date
            {
                DateTime endDate = FindValueDateTimeTTMMYYYY("End",
                                                             DateTime.
                                                                 MinValue,
                                                             devRule);
                endDate = endDate.Date.AddDays(1).AddSeconds(-1);
                DateTime endDateUTC = endDate.ToUniversalTime();
                ical +=
                    "UNTIL=" + endDateUTC.Year +
                    endDateUTC.Month.ToString("d2") +
                    endDateUTC.Day.ToString("d2") +
                    "T" + endDateUTC.ToString("HHmmss") + "Z;";
            }

            return ical;
        }

        private string ConvertRule2ical_monthly(string devRule)
        {
            string ical = "FREQ=MONTHLY;";

            int weekOfMonth = FindValueInt("WeekOfMonth", 1, devRule);
            if (weekOfMonth == 0) //if dayNumber set instead of weekOfMonth
            {
                // WeekOfMonth 0 selects a fixed day of the month, for example DayNumber 15 gives
                // BYMONTHDAY=15;.
                int dayNumber = FindValueInt("DayNumber", 1, devRule);
                ical +=
                    "BYMONTHDAY=" + dayNumber + ";";
            }
            else
            {
                // Otherwise the WeekDays mask, or all seven days when it is missing, forms the
                // candidate set and BYSETPOS picks the WeekOfMonth-th of them in each month.
                int weekDay = FindValueInt("WeekDays", -1, devRule);
                string days = "";
                if (weekDay != -1)
                {
                    if ((weekDay & 1) == 1)
                        days += "SU,";
                    if ((weekDay & 2) == 2)
                        days += "MO,";
                    if ((weekDay & 4) == 4)
                        days += "TU,";
                    if ((weekDay & 8) == 8)
                        days += "WE,";
                    if ((weekDay & 16) == 16)
                        days += "TH,";
                    if ((weekDay & 32) == 32)
                        days += "FR,";
                    if ((weekDay & 64) == 64)
                        days += "SA,";
                    if (days.EndsWith(","))
                        days = days.Substring(0, days.Length - 1);
                }
                else
                { 
                    days = "SU,MO,TU,WE,TH,FR,SA";
                }

                // For example WeekOfMonth 2 and mask 4 give BYDAY=TU;BYSETPOS=2;, the second
                // Tuesday; with all seven days and WeekOfMonth 1 it is the first day of the month.
                ical += string.Format("BYDAY={0};BYSETPOS={1};",
                                      days, weekOfMonth);
            }

            // Periodicity sets the month step, default 1, appended after BYDAY or BYMONTHDAY.
            int interval = FindValueInt("Periodicity", 1, devRule);
            ical += "INTERVAL=" + interval + ";";

            // Same COUNT or UNTIL handling as the other converters.
            int finiteType = FindValueInt("Range", 0, devRule);
            if (finiteType == 1) //number of occurrences
            {
                int occurrenceCount = FindValueInt("OccurrenceCount",
                                                   1, devRule);
                ical +=
                    "COUNT=" + occurrenceCount + ";";
            }
            else if (finiteType == 2) //end date
            {
                DateTime endDate = FindValueDateTimeTTMMYYYY("End",
                                                             DateTime.
                                                                 MinValue,
                                                             devRule);
                endDate = endDate.Date.AddDays(1).AddSeconds(-1);
                DateTime endDateUTC = endDate.ToUniversalTime();
                ical +=
                    "UNTIL=" + endDateUTC.Year +
                    endDateUTC.Month.ToString("d2") +
                    endDateUTC.Day.ToString("d2") +
                    "T" + endDateUTC.ToString("HHmmss") + "Z;";
            }

            return ical;
        }

        private string ConvertRule2ical_yearly(string devRule)
        {
            // Periodicity is not read here, so yearly rules get no INTERVAL and repeat every year.
            string ical = "FREQ=YEARLY;";

            // A missing Month defaults to 1.
            int month = FindValueInt("Month", 1, devRule);

            int weekOfMonth = FindValueInt("WeekOfMonth", 1, devRule);
            if (weekOfMonth == 0) //if dayNumber set instead of weekOfMonth
            {
                int dayNumber = FindValueInt("DayNumber", 1, devRule);
                // For example Month 3 and DayNumber 15 give FREQ=YEARLY;BYMONTH=3;BYMONTHDAY=15;.
                ical +=
                    "BYMONTH=" + month + ";BYMONTHDAY=" + dayNumber +
                    ";";
            }
            else
            {
                int weekDay = FindValueInt("WeekDays", -1, devRule);
                string days = "";
                if (weekDay != -1)
                {
                    if ((weekDay & 1) == 1)
                        days += "SU,";
                    if ((weekDay & 2) == 2)
                        days += "MO,";
                    if ((weekDay & 4) == 4)
                        days += "TU,";
                    if ((weekDay & 8) == 8)
                        days += "WE,";
                    if ((weekDay & 16) == 16)
                        days += "TH,";
                    if ((weekDay & 32) == 32)
                        days += "FR,";
                    if ((weekDay & 64) == 64)
                        days += "SA,";
                    if (days.EndsWith(","))
                        days = days.Substring(0, days.Length - 1);
                }
                else
                {
                    days = "SU,MO,TU,WE,TH,FR,SA";
                }

                // BYMONTH limits the candidate days to one month before BYSETPOS picks among them;
                // Month 11, mask 16 and WeekOfMonth 4 give the fourth Thursday of November.
                ical += string.Format(
                    "BYMONTH={0};BYDAY={1};BYSETPOS={2};",
                    month, days, weekOfMonth);
            }


            // Same COUNT or UNTIL handling as the other converters.
            int finiteType = FindValueInt("Range", 0, devRule);
            if (finiteType == 1) //number of occurrences
            {
                int occurrenceCount = FindValueInt("OccurrenceCount",
                                                   1, devRule);
                ical +=
                    "COUNT=" + occurrenceCount + ";";
            }
            else if (finiteType == 2) //end date
            {
                DateTime endDate = FindValueDateTimeTTMMYYYY("End",
                                                             DateTime.
                                                                 MinValue,
                                                             devRule);
                endDate = endDate.Date.AddDays(1).AddSeconds(-1);
                DateTime endDateUTC = endDate.ToUniversalTime();
                ical +=
                    "UNTIL=" + endDateUTC.Year +
                    endDateUTC.Month.ToString("d2") +
                    endDateUTC.Day.ToString("d2") +
                    "T" + endDateUTC.ToString("HHmmss") + "Z;";
            }

            return ical;
        }

        /// <summary>
        /// Wraps a single appointment as one occurrence, copying its times, text fields and its
        /// categories joined with a comma and a space; no privacy masking or [n] replacement is
        /// applied.
        /// </summary>
        public AppointmentInstance CreateNonRecurringInstance(FolderApptItem appt)
        {
            AppointmentInstance apptInstance = new AppointmentInstance(appt);
            apptInstance.OID = appt.OID;
            apptInstance.Start = appt.Start;
            apptInstance.End = appt.End;
            apptInstance.AllDay = appt.AllDay;
            apptInstance.Subject = appt.Subject;
            apptInstance.Location = appt.Location;
            apptInstance.Description = appt.Description;
            apptInstance.Categories = appt.GetCategoriesCSV(", ");
            return apptInstance;
        }

        /// <summary>
        /// Object-based counterpart of GetInstanceTable: series are items with AppointmentType 1,
        /// while exceptions (3) and cancellations (4) sit in the same list and are linked to an
        /// occurrence by the Index and Id attributes of their own RecurPattern. Unlike the table
        /// version it masks no text, and items of other types produce no instances.
        /// </summary>
        public IEnumerable<AppointmentInstance> CreateApptInstances(List<FolderApptItem> seriesAndExceptions, DateTime von, DateTime bis)
        {
            var apptInstances = new List<AppointmentInstance>();
            foreach (var seriesAppt in seriesAndExceptions.Where(a => a.AppointmentType == 1))
            {
                // A null RecurPattern is treated like an empty one and the series is skipped.
                var devRule = seriesAppt.RecurPattern ?? "";

                if (devRule == "")
                {
                    //ignore for now
                    continue;
                }

                var ical = ConvertRule2ical(devRule);

                var seriesId = RecurrenceHelper.FindValueString("Id", null, devRule);

                var duration = seriesAppt.End - seriesAppt.Start;

                // Series categories are computed once and reused for all plain occurrences.
                var categoriesCSV = seriesAppt.GetCategoriesCSV(", ");

                var rec = new EWSoftware.PDI.Recurrence(ical);
                rec.WeekStart = System.DayOfWeek.Monday;
                rec.StartDateTime = seriesAppt.Start;

                // As in GetInstanceTable, enumeration starts at DateTime.MinValue so index counts
                // occurrences from the series start.
                var times = rec.InstancesBetween(DateTime.MinValue, bis);

                var index = 0;
                foreach (DateTime time in times)
                {
                    if (time >= von)
                    {
                        // Deferred query: it is evaluated again by each Any, FirstOrDefault and
                        // First below, parsing every candidate's RecurPattern each time. An
                        // exception without an Index attribute matches occurrence 0.
                        var exceptions = seriesAndExceptions.Where(appt =>
                             (appt.AppointmentType == 3 || appt.AppointmentType == 4) //exception or deletion
                             && (RecurrenceHelper.FindValueInt("Index", 0, appt.RecurPattern) == index)
                             && (RecurrenceHelper.FindValueString("Id", null, appt.RecurPattern) == seriesId)
                            );

                        // A cancellation produces nothing; index is advanced here because continue
                        // bypasses the increment at the loop end.
                        if (exceptions.Any() && exceptions.FirstOrDefault().AppointmentType == 4)
                        {
                            index++;
                            continue; //only cancelation exception...
                        }


                        // The instance is constructed from the series item; the assignments below
                        // then set the values this occurrence needs.
                        var apptInstance = new AppointmentInstance(seriesAppt);

                        var show = true;

                        apptInstance.SeriesInstance = index;
                        apptInstance.SeriesId = seriesId;

                        if (!exceptions.Any())
                        //series instance - not an exception appointment
                        {
                            apptInstance.OID = seriesAppt.OID;
                            apptInstance.Start = time;
                            apptInstance.End = time.Add(duration);
                            apptInstance.AllDay = seriesAppt.AllDay;

                            var subject = seriesAppt.Subject.Replace("[n]", "" + index);
                            apptInstance.Subject = subject;
                            apptInstance.Description = seriesAppt.Description;
                            apptInstance.Location = seriesAppt.Location;
                            apptInstance.Categories = categoriesCSV;
                        }
                        else
                        {
                            var excppt = exceptions.First();
                            apptInstance.BaseApptItem = excppt;

                            // The exception is judged by its own Start, with von and bis both
                            // inclusive.
                            if (excppt.Start < von || excppt.Start > bis)
                            {
                                show = false; //skip non matching exceptions - but this item is needed elsewhere, so set reference first
                            }
                            else
                            {
                                apptInstance.OID = excppt.OID;
                                apptInstance.Start = excppt.Start;
                                apptInstance.End = excppt.End;
                                apptInstance.AllDay = excppt.AllDay;


                                // The occurrence number used for [n] is the series index even
                                // though the text comes from the exception.
                                var subject = excppt.Subject.Replace("[n]", "" + index);
                                apptInstance.Subject = subject;
                                apptInstance.Description = excppt.Description;
                                apptInstance.Location = excppt.Location;
                                apptInstance.Categories = excppt.GetCategoriesCSV(", ");
                            }

                        }

                        if (show)
                        {
                            apptInstances.Add(apptInstance);
                        }
                    }
                    // Counts every enumerated time, including those before von.
                    index++;
                }
            }

            return apptInstances;
        }
    }
}
