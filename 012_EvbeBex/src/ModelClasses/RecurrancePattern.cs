/*
 * Describes how a repeating item recurs, by start, end, expiry mode, interval kind and length,
 * occurrence count and active weekdays, and works out the last possible day from them. The private
 * instance fields are read and written by reflection: GetRecurrancePatternData lists them sorted
 * by name, MemberValuesCSV joins their values in that order with ';', and FromCsvString reads
 * values back into fields in the same order. Renaming, adding or removing a private field
 * therefore changes the CSV layout. ShiftBy moves the start and rotates the weekdays, and Clone
 * gives a copy with its own weekday array.
 */
using System;
using System.Collections.Specialized;
using System.Reflection;
using System.Collections.Generic;
using System.Text;

namespace EvbeBex.ModelClasses {
    /// <summary>
    /// extracting each members name, type and value
    /// we need this for building the CSV string
    /// and restoring an object from CSV
    /// </summary>
    public class RecurrancePatternData : IComparable {
        /// <summary>
        /// Field name; sort key in CompareTo and dictionary key in GetRecurrancePatternData.
        /// </summary>
        public string MemberName;
        public Type Type;
        public object Value;

        public override string ToString() {
            return string.Format("{0} ({1}) - {2}", MemberName, Type.ToString(), Value);
        }

        #region IComparable Members

        /// <summary>
        /// bye members don't stay where defined, we need this
        /// </summary>
        public int CompareTo(object obj) {
            try {
                // Compares field names with string.CompareTo; if obj is not a
                // RecurrancePatternData or a name is null, the exception is passed to
                // Debug.WriteLogLine and the two count as equal.
                return this.MemberName.CompareTo(((RecurrancePatternData)obj).MemberName);
            } catch (Exception ex) {
                Debug.WriteLogLine(ex);
                return 0;
            }
        }
        #endregion

    }

    [Serializable]
    public class RecurrancePattern {
        // static informations of current recurring items
        private string originalItemId;
        private DateTime start;
        private DateTime end;
        /// <summary>
        /// A new pattern never expires, so CalculatedEnd returns DateTime.MaxValue until
        /// ExpiresNever is set false.
        /// </summary>
        private bool expiresNever = true;
        private bool expiresAfter;
        private bool expiresOn;
        private IntervallType intervallType;
        /// <summary>
        /// Step size, counted in days, months or years by CalculatedEnd depending on intervallType;
        /// defaults to 7.
        /// </summary>
        private int intervall = 7;
        private int occurrences;
        private DayOfWeek[] activeWeekDays;
        private DateTime remindersAcknowlagedUntil;

        /// <summary>
        /// describes how to generate new items
        /// </summary>
        /// <param name="originalItemId"></param>
        public RecurrancePattern(string originalItemId) {
            this.originalItemId = originalItemId;
            // An empty array rather than null lets CalculatedEnd, ToString and ShiftBy read Length
            // and loop over it.
            activeWeekDays = new DayOfWeek[0];
        }

        /// <summary>
        /// last possible day of recurring item
        /// </summary>
        public DateTime CalculatedEnd {
            get {
                // The flags are checked in order: ExpiresNever wins over ExpiresOn, and if neither
                // is set the end is computed from occurrences whether or not ExpiresAfter is set.
                if (expiresNever) {
                    return DateTime.MaxValue;
                } else if (expiresOn) {
                    return end;
                } else {
                    DateTime ret;
                    // expiresAfter, we need to find the end 
                    switch (intervallType) {
                        case IntervallType.NDays:
                            // Adds intervall days once per occurrence: a start on day 1 with
                            // intervall 7 and 3 occurrences ends 21 days later, on day 22.
                            ret = start;
                            for (int i = 0; i < occurrences; i++) {
                                ret = ret.AddDays(intervall);
                            }
                            return ret;
                        // Each occurrence advances by intervall months.
                        case IntervallType.NMonths:
                            // Months are added one step at a time and AddMonths clamps to the
                            // month's last day, so a start on the 31st with intervall 1 moves to
                            // the 28th or 29th and stays on that day for later steps.
                            ret = start;
                            for (int i = 0; i < occurrences; i++) {
                                ret = ret.AddMonths(intervall);
                            }
                            return ret;
                        // Each occurrence advances by intervall years.
                        case IntervallType.NYears:
                            ret = start;
                            for (int i = 0; i < occurrences; i++) {
                                ret = ret.AddYears(intervall);
                            }
                            return ret;
                        case IntervallType.SomeWeekdays:
                            ret = start;
                            // No active weekdays would make the division below divide by zero, so
                            // DateTime.MinValue is returned instead.
                            if (activeWeekDays.Length == 0) {
                                return DateTime.MinValue;
                            }
           
                            // Integer division counts whole weeks: 7 occurrences on 3 active days
                            // give 2 weeks, so the end is start plus 14 days.
                            int weeks = occurrences / activeWeekDays.Length;
                            for (int i = 0; i < weeks; i++) {
                                ret = ret.AddDays(7);
                            }
                            return ret;
                        default:
                            // Any other interval type has no computed end and yields
                            // DateTime.MinValue.
                            return DateTime.MinValue;
                    }
                }
            }
        }

        /// <summary>
        /// extract information about each field in this class for listing and comparing
        /// </summary>
        /// <returns></returns>
        public OrderedDictionary GetRecurrancePatternData() {
            try {
                // Sorting by name gives this order for this class: activeWeekDays, end,
                // expiresAfter, expiresNever, expiresOn, intervall, intervallType, occurrences,
                // originalItemId, remindersAcknowlagedUntil, start.
                List<RecurrancePatternData> retList = new List<RecurrancePatternData>();

                // Get Dynamic Fields from class RecurrancePattern:
                FieldInfo[] fi2 = this.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic);
                foreach (FieldInfo f in fi2) {
                    RecurrancePatternData rpd = new RecurrancePatternData();
                    rpd.MemberName = f.Name;
                    rpd.Type = f.FieldType;
                    rpd.Value = f.GetValue(this);
                    retList.Add(rpd);
                }
                // sort
                retList.Sort();

                // resort into OrderedDictionaty and return
                OrderedDictionary retObj = new OrderedDictionary(retList.Count);
                foreach (RecurrancePatternData rpd in retList) {
                    // Keys are field names, unique within the class, and insertion keeps the
                    // sorted order that MemberValuesCSV walks.
                    retObj.Add(rpd.MemberName, rpd);
                }
                return retObj;
            } catch (Exception ex) {
                Debug.WriteLogLine(ex);
                // On failure the exception is passed to Debug.WriteLogLine and null is returned.
                return null;
            }
        }

        /// <summary>
        /// all members as a CSV string, separated by ";"
        /// </summary>
        /// <returns></returns>
        public string MemberValuesCSV() {
            StringBuilder retString = new StringBuilder();

            OrderedDictionary list = GetRecurrancePatternData();

            int i = 0;
            foreach (RecurrancePatternData data in list.Values) {
                if (data.Value != null) {
                    // check for different variable types
                    if (data.Type == typeof(DateTime)) {
                        // Dates are stored as their tick count, which FromCsvString turns back
                        // into a DateTime.
                        retString.Append(((DateTime)data.Value).Ticks);
                    } else if (data.Type == typeof(IntervallType)) {
                        retString.Append((int)data.Value);
                    } else if (data.Type == typeof(DayOfWeek[])) {
                        int j = 0;
                        foreach (DayOfWeek day in (DayOfWeek[])data.Value) {
                            // Weekdays are written as numbers joined by '-', so Monday and
                            // Wednesday give "1-3" and an empty array gives an empty slot.
                            retString.Append((int)day);
                            // this is about putting "-" between the numbers
                            // but not at the very end.
                            if (j < ((DayOfWeek[])data.Value).Length - 1) {
                                retString.Append("-");
                            }
                            j++;
                        }
                    } else {
                        // Remaining types, bool, int and string, use ToString; bools come out as
                        // "True" or "False", which bool.TryParse accepts.
                        retString.Append(data.Value.ToString());
                    }
                } else {
                    // A null value, such as an unset originalItemId, leaves an empty slot so later
                    // positions stay aligned.
                    retString.Append("");
                }
                // Separators go only between slots, so the eleven fields give ten ';'.
                if (i < list.Count - 1) {
                    retString.Append(";");
                }
                i++;
            }

            return retString.ToString();
        }

        /// <summary>
        /// parse a csv string made by previous function
        /// </summary>
        /// <param name="csvString"></param>
        /// <returns></returns>
        public static RecurrancePattern FromCsvString(string csvString) {
            try {
                RecurrancePattern ret = new RecurrancePattern("");

                // Slot i must hold the value of the i-th field in sorted order; too few slots make
                // vals[i] throw, which returns null, and extra slots are ignored.
                string[] vals = csvString.Split(';');

                int i = 0;

                List<RecurrancePatternData> retList = new List<RecurrancePatternData>();

                // Get Dynamic Fields from class RecurrancePattern:
                FieldInfo[] fi2 = ret.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic);
                foreach (FieldInfo f in fi2) {
                    RecurrancePatternData rpd = new RecurrancePatternData();
                    rpd.MemberName = f.Name;
                    rpd.Type = f.FieldType;
                    retList.Add(rpd);
                }
                // sort
                retList.Sort();

                // fill fields of ret with settings from vals
                foreach (RecurrancePatternData rpd in retList) {
                    object parsedValue = null;
                    // check for different variable types
                    if (rpd.Type == typeof(DateTime)) {
                        long dt;
                        // Unparseable numbers become 0, and zero ticks is DateTime.MinValue.
                        if (!long.TryParse(vals[i], out dt)) {
                            dt = 0;
                        }
                        parsedValue = new DateTime(dt);
                    } else if (rpd.Type == typeof(int)) {
                        int dt;
                        if (!int.TryParse(vals[i], out dt)) {
                            dt = 0;
                        }
                        parsedValue = dt;
                    } else if (rpd.Type == typeof(bool)) {
                        bool dt;
                        if (!bool.TryParse(vals[i], out dt)) {
                            dt = false;
                        }
                        parsedValue = dt;
                    } else if (rpd.Type == typeof(string)) {
                        // An empty slot stays an empty string, so a null originalItemId comes back
                        // as "".
                        parsedValue = vals[i];
                    } else if (rpd.Type == typeof(DayOfWeek[])) {
                        // An empty slot splits into no parts, which gives an empty array.
                        string[] parts = vals[i].Split(new char[] { '-' }, StringSplitOptions.RemoveEmptyEntries);
                        parsedValue = new DayOfWeek[parts.Length];
                        int j = 0;
                        foreach (string s in parts) {
                            int dt;
                            if (!int.TryParse(s, out dt)) {
                                dt = 0;
                            }
                            ((DayOfWeek[])parsedValue)[j] = (DayOfWeek)dt;
                            j++;
                        }
                    } else if (rpd.Type == typeof(IntervallType)) {
                        int dt;
                        if (!int.TryParse(vals[i], out dt)) {
                            dt = 0;
                        }
                        parsedValue = (IntervallType)dt;
                    }
                    // Each field is found again by its name and set to the parsed value, which is
                    // why the list above only needs names and types.
                    ret.GetType().GetField(rpd.MemberName, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(ret, parsedValue);
                    i++;
                }
                return ret;
            } catch (Exception ex) {
                Debug.WriteLogLine(ex);
                return null;
            }
        }

        #region Properties
        public string OriginalItemId { get { return originalItemId; } set { originalItemId = value; } }
        public DateTime Start { get { return start; } set { start = value; } }
        public DateTime End { get { return end; } set { end = value; } }
        public bool ExpiresNever { get { return expiresNever; } set { expiresNever = value; } }
        public bool ExpiresAfter { get { return expiresAfter; } set { expiresAfter = value; } }
        public bool ExpiresOn { get { return expiresOn; } set { expiresOn = value; } }
        public IntervallType Type { get { return intervallType; } set { intervallType = value; } }
        public int Intervall { get { return intervall; } set { intervall = value; } }
        public int Occurrences { get { return occurrences; } set { occurrences = value; } }
        /// <summary>
        /// Returns and stores the array itself, not a copy, so editing its elements changes this
        /// pattern.
        /// </summary>
        public DayOfWeek[] ActiveDaysOfWeek { get { return activeWeekDays; } set { activeWeekDays = value; } }
        public DateTime RemindersAcknowlagedUntil { get { return remindersAcknowlagedUntil; } set { remindersAcknowlagedUntil = value; } }

        #endregion


        /// <summary>
        /// maybe used to find out if something changed,c an be befor/after compared
        /// </summary>
        /// <returns></returns>
        public override string ToString() {
            // Values are appended back to back with no separator, in a different order from the
            // CSV, and originalItemId is left out; bools appear as "True" or "False".
            StringBuilder sb = new StringBuilder();
            sb.Append(start.Ticks);
            sb.Append(end.Ticks);
            sb.Append(expiresNever);
            sb.Append(expiresAfter);
            sb.Append(expiresOn);
            sb.Append(occurrences);
            sb.Append((int)intervallType);
            sb.Append(intervall);
            sb.Append(remindersAcknowlagedUntil.Ticks);
            foreach (DayOfWeek day in activeWeekDays) {
                sb.Append((int)day);
            }
            return sb.ToString();
        }

        /// <summary>
        /// when dragging items which have a recurring pattern, they need to be shifted
        /// </summary>
        internal void ShiftBy(TimeSpan timeShift, int wholeDays) {
            try {
                // we don't just add the timespan as it would shift 1:00 to 0:00 next day and the weekday information
                // would be skewed

                DateTime whole = this.start.Date.AddDays(wholeDays);
                int weekDayShiftFactor = wholeDays;

                this.start = whole.Date;

                if (!ExpiresNever && this.end < DateTime.MaxValue) {
                    // The end moves by the full timeShift, time of day included, and only when the
                    // pattern can expire and end is below DateTime.MaxValue.
                    this.end += timeShift;
                 }

                if (intervallType == IntervallType.SomeWeekdays) {
                    for (int i = 0; i < activeWeekDays.Length; i++) {
                        int dayIndex = (int)activeWeekDays[i];
                        // Rotation by wholeDays: Saturday (6) shifted by 2 gives 8 % 7 = 1,
                        // Monday; Monday (1) shifted by -3 gives -2, and ((-2 % 7) + 7) % 7 = 5,
                        // Friday.
                        dayIndex += weekDayShiftFactor;
                        // wrap around the week
                        if (weekDayShiftFactor >= 0) {
                            dayIndex %= 7;
                        } else if (dayIndex < 0) {
                            dayIndex = ((dayIndex % 7) + 7) % 7;
                        }
                        activeWeekDays[i] = (DayOfWeek)dayIndex;
                    }

                    // resort
                    List<DayOfWeek> resort = new List<DayOfWeek>(activeWeekDays.Length);
                    for (int i = 0; i < activeWeekDays.Length; i++) {
                        resort.Add(activeWeekDays[i]);
                    }
                    resort.Sort();
                    activeWeekDays = resort.ToArray();
                }

            } catch (Exception ex) {
                // The exception is passed to Debug.WriteLogLine, and steps already done, such as
                // the new start, stay applied.
                Debug.WriteLogLine(ex);
            }
        }

        /// <summary>
        /// for dragging so that changes can be abandoned
        /// </summary>
        /// <returns></returns>
        internal RecurrancePattern Clone() {
            try {
                // MemberwiseClone shares the weekday array and ShiftBy writes into it in place, so
                // the copy gets its own array to keep the two patterns apart.
                RecurrancePattern rp = (RecurrancePattern)MemberwiseClone();
                if (activeWeekDays != null) {
                    rp.activeWeekDays = (DayOfWeek[])activeWeekDays.Clone();
                }
                return rp;
            } catch (Exception ex) {
                Debug.WriteLogLine(ex);
                return null;
            }
        }
    }
}
