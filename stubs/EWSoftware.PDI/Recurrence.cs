// Stand-in for EWSoftware.PDI's recurrence classes (Recurrence, RecurFrequency, DayInstance and the
// collections): real RRULE parsing, ToString and expansion (InstancesBetween) for the rule parts this
// project writes and reads (FREQ DAILY/WEEKLY/MONTHLY/YEARLY, INTERVAL, COUNT, UNTIL, BYDAY, BYMONTHDAY,
// BYMONTH, BYSETPOS, WKST). Written here because Ical.Net 5.2.4 does not restore for net48.
// Holds only the members this project calls.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;

namespace EWSoftware.PDI
{
    /// <summary>
    /// Only four frequencies exist here, so the parser rejects FREQ=HOURLY, MINUTELY or SECONDLY
    /// with an ArgumentException. The library's RecurFrequency also has Hourly, Minutely and
    /// Secondly, and an Undefined value. Because Daily is this enum's first value, a Recurrence
    /// made with the parameterless constructor starts out Daily here, not Undefined.
    /// </summary>
    public enum RecurFrequency { Daily, Weekly, Monthly, Yearly }

    /// <summary>A day of the week, with an optional instance (2 = second, -1 = last) in the period.</summary>
    public class DayInstance
    {
        static readonly string[] names = { "SU", "MO", "TU", "WE", "TH", "FR", "SA" };

        public DayInstance(DayOfWeek dayOfWeek) { DayOfWeek = dayOfWeek; }
        public DayInstance(int instance, DayOfWeek dayOfWeek) { Instance = instance; DayOfWeek = dayOfWeek; }

        public DayOfWeek DayOfWeek { get; private set; }
        public int Instance { get; private set; }

        /// <summary>The RRULE form: "MO", "2MO", "-1FR".</summary>
        public override string ToString()
        {
            return (Instance != 0 ? Instance.ToString(CultureInfo.InvariantCulture) : "") + names[(int)DayOfWeek];
        }

        internal static DayInstance Parse(string s)
        {
            s = s.Trim().ToUpperInvariant();
            int day = Array.IndexOf(names, s.Length >= 2 ? s.Substring(s.Length - 2) : s);
            if (day < 0)
                throw new ArgumentException("Invalid BYDAY value: " + s);
            string n = s.Substring(0, s.Length - 2);
            return new DayInstance(n.Length == 0 ? 0 : int.Parse(n, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture), (DayOfWeek)day);
        }
    }

    public class DayInstanceCollection : Collection<DayInstance>
    {
        public void Add(DayOfWeek dayOfWeek) { Add(new DayInstance(dayOfWeek)); }
    }

    /// <summary>Integers without repeats; adding a value already held does nothing.</summary>
    public class UniqueIntegerCollection : Collection<int>
    {
        protected override void InsertItem(int index, int item)
        {
            if (!Contains(item))
                base.InsertItem(index, item);
        }
    }

    public class DateTimeCollection : Collection<DateTime> { }

    public class Recurrence
    {
        bool untilIsDate;

        public Recurrence()
        {
            Interval = 1;
            WeekStart = DayOfWeek.Monday;
            RecurUntil = DateTime.MaxValue;
            StartDateTime = DateTime.Today;
            ByDay = new DayInstanceCollection();
            ByMonth = new UniqueIntegerCollection();
            ByMonthDay = new UniqueIntegerCollection();
            BySetPos = new UniqueIntegerCollection();
        }

        /// <summary>Parses a rule such as "FREQ=WEEKLY;BYDAY=MO,WE;INTERVAL=2;" (an "RRULE:" prefix is allowed).</summary>
        public Recurrence(string rule) : this()
        {
            if (rule == null)
                throw new ArgumentNullException("rule");
            if (rule.StartsWith("RRULE:", StringComparison.OrdinalIgnoreCase))
                rule = rule.Substring(6);
            bool hasFreq = false;
            foreach (string part in rule.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = part.IndexOf('=');
                if (eq < 0)
                    throw new ArgumentException("Invalid recurrence rule part: " + part);
                string key = part.Substring(0, eq).Trim().ToUpperInvariant(), value = part.Substring(eq + 1).Trim();
                string[] list = value.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                switch (key)
                {
                    case "FREQ":
                        RecurFrequency f;
                        if (!Enum.TryParse(value, true, out f) || !Enum.IsDefined(typeof(RecurFrequency), f))
                            throw new ArgumentException("Unsupported frequency: " + value);
                        Frequency = f;
                        hasFreq = true;
                        break;
                    case "INTERVAL": Interval = Int(value); break;
                    case "COUNT": MaximumOccurrences = Int(value); break;
                    case "UNTIL": ParseUntil(value); break;
                    case "WKST": WeekStart = DayInstance.Parse(value).DayOfWeek; break;
                    case "BYDAY": foreach (string s in list) ByDay.Add(DayInstance.Parse(s)); break;
                    case "BYMONTH": foreach (string s in list) ByMonth.Add(Int(s)); break;
                    case "BYMONTHDAY": foreach (string s in list) ByMonthDay.Add(Int(s)); break;
                    case "BYSETPOS": foreach (string s in list) BySetPos.Add(Int(s)); break;
                    // This stub throws on any part it does not list, such as BYWEEKNO, BYYEARDAY,
                    // BYHOUR, BYMINUTE or BYSECOND. The library's Recurrence takes in the full
                    // RRULE set and uses these parts when it expands instances.
                    default: throw new ArgumentException("Unsupported recurrence rule part: " + key);
                }
            }
            if (!hasFreq)
                throw new ArgumentException("The recurrence rule has no FREQ: " + rule);
        }

        public RecurFrequency Frequency { get; set; }
        public int Interval { get; set; }
        /// <summary>COUNT; 0 when the rule has none.</summary>
        public int MaximumOccurrences { get; set; }
        /// <summary>UNTIL in local time; DateTime.MaxValue when the rule has none.</summary>
        public DateTime RecurUntil { get; set; }
        public DayOfWeek WeekStart { get; set; }
        /// <summary>The series start (DTSTART): the first possible instance and the time of day of all.</summary>
        public DateTime StartDateTime { get; set; }
        public DayInstanceCollection ByDay { get; private set; }
        public UniqueIntegerCollection ByMonth { get; private set; }
        public UniqueIntegerCollection ByMonthDay { get; private set; }
        public UniqueIntegerCollection BySetPos { get; private set; }

        static int Int(string s)
        {
            return int.Parse(s, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);
        }

        void ParseUntil(string value)
        {
            bool utc = value.EndsWith("Z", StringComparison.OrdinalIgnoreCase);
            string v = value.TrimEnd('Z', 'z');
            untilIsDate = v.Length == 8;
            DateTime d = DateTime.ParseExact(v, untilIsDate ? "yyyyMMdd" : "yyyyMMdd'T'HHmmss", CultureInfo.InvariantCulture);
            // A date-only UNTIL takes in the whole day.
            RecurUntil = untilIsDate ? d.AddDays(1).AddSeconds(-1)
                       : utc ? DateTime.SpecifyKind(d, DateTimeKind.Utc).ToLocalTime() : d;
        }

        /// <summary>The rule in RRULE form, e.g. "FREQ=MONTHLY;INTERVAL=2;COUNT=5;BYDAY=MO;BYSETPOS=2".</summary>
        public override string ToString()
        {
            var parts = new List<string> { "FREQ=" + Frequency.ToString().ToUpperInvariant() };
            if (Interval > 1)
                parts.Add("INTERVAL=" + Interval.ToString(CultureInfo.InvariantCulture));
            if (MaximumOccurrences > 0)
                parts.Add("COUNT=" + MaximumOccurrences.ToString(CultureInfo.InvariantCulture));
            else if (RecurUntil != DateTime.MaxValue)
                parts.Add("UNTIL=" + (untilIsDate ? RecurUntil.ToString("yyyyMMdd", CultureInfo.InvariantCulture)
                                                  : RecurUntil.ToUniversalTime().ToString("yyyyMMdd'T'HHmmss'Z'", CultureInfo.InvariantCulture)));
            if (ByMonth.Count > 0) parts.Add("BYMONTH=" + string.Join(",", ByMonth));
            if (ByMonthDay.Count > 0) parts.Add("BYMONTHDAY=" + string.Join(",", ByMonthDay));
            if (ByDay.Count > 0) parts.Add("BYDAY=" + string.Join(",", ByDay));
            if (BySetPos.Count > 0) parts.Add("BYSETPOS=" + string.Join(",", BySetPos));
            if (WeekStart != DayOfWeek.Monday) parts.Add("WKST=" + new DayInstance(WeekStart));
            return string.Join(";", parts);
        }

        /// <summary>All instances of the series from fromDate to toDate (both included), in order.
        /// COUNT counts from the series start, not from fromDate.</summary>
        public DateTimeCollection InstancesBetween(DateTime fromDate, DateTime toDate)
        {
            var result = new DateTimeCollection();
            DateTime start = StartDateTime;
            int count = 0;
            for (int period = 0; ; period++)
            {
                DateTime periodStart;
                try { periodStart = PeriodStart(period * Math.Max(Interval, 1)); }
                catch (ArgumentOutOfRangeException) { break; }
                if (periodStart > toDate || periodStart > RecurUntil)
                    break;
                foreach (DateTime day in PeriodDays(periodStart))
                {
                    DateTime t = day.Date + start.TimeOfDay;
                    if (t < start)
                        continue;
                    if (t > RecurUntil || t > toDate || (MaximumOccurrences > 0 && count >= MaximumOccurrences))
                        return result;
                    count++;
                    if (t >= fromDate)
                        result.Add(t);
                }
            }
            return result;
        }

        DateTime PeriodStart(int offset)
        {
            DateTime s = StartDateTime.Date;
            switch (Frequency)
            {
                case RecurFrequency.Daily: return s.AddDays(offset);
                case RecurFrequency.Weekly: return s.AddDays(-(((int)s.DayOfWeek - (int)WeekStart + 7) % 7)).AddDays(7.0 * offset);
                case RecurFrequency.Monthly: return new DateTime(s.Year, s.Month, 1).AddMonths(offset);
                default: return new DateTime(s.Year, 1, 1).AddYears(offset);
            }
        }

        /// <summary>The days of one period that the BY parts select, sorted, after BYSETPOS.</summary>
        IEnumerable<DateTime> PeriodDays(DateTime ps)
        {
            IEnumerable<DateTime> days;
            switch (Frequency)
            {
                case RecurFrequency.Daily:
                    days = new[] { ps }.Where(d => (ByMonth.Count == 0 || ByMonth.Contains(d.Month)) && MatchesMonthDay(d) && MatchesWeekday(d));
                    break;
                case RecurFrequency.Weekly:
                    days = Enumerable.Range(0, 7).Select(i => ps.AddDays(i))
                        .Where(d => (ByDay.Count > 0 ? MatchesWeekday(d) : d.DayOfWeek == StartDateTime.DayOfWeek)
                                    && (ByMonth.Count == 0 || ByMonth.Contains(d.Month)));
                    break;
                case RecurFrequency.Monthly:
                    days = ByMonth.Count > 0 && !ByMonth.Contains(ps.Month) ? Enumerable.Empty<DateTime>() : MonthDays(ps);
                    break;
                default:
                    if (ByMonth.Count > 0)
                        days = ByMonth.Where(m => m >= 1 && m <= 12).SelectMany(m => MonthDays(new DateTime(ps.Year, m, 1)));
                    else if (ByMonthDay.Count > 0)
                        days = Enumerable.Range(1, 12).SelectMany(m => MonthDays(new DateTime(ps.Year, m, 1)));
                    else if (ByDay.Count > 0)
                        days = ExpandByDay(ps, ps.AddYears(1));
                    else
                        days = MonthDays(new DateTime(ps.Year, StartDateTime.Month, 1));
                    break;
            }
            List<DateTime> sorted = days.Distinct().OrderBy(d => d).ToList();
            if (BySetPos.Count == 0)
                return sorted;
            return BySetPos.Select(p => p > 0 ? p - 1 : sorted.Count + p).Where(i => i >= 0 && i < sorted.Count)
                           .Select(i => sorted[i]).Distinct().OrderBy(d => d).ToList();
        }

        /// <summary>The days of the month starting at first: BYMONTHDAY (limited by BYDAY), else BYDAY,
        /// else the start's day number.</summary>
        IEnumerable<DateTime> MonthDays(DateTime first)
        {
            int len = DateTime.DaysInMonth(first.Year, first.Month);
            if (ByMonthDay.Count > 0)
                return ByMonthDay.Select(md => md > 0 ? md : len + md + 1).Where(d => d >= 1 && d <= len)
                                 .Select(d => first.AddDays(d - 1)).Where(MatchesWeekday);
            if (ByDay.Count > 0)
                return ExpandByDay(first, first.AddMonths(1));
            return StartDateTime.Day <= len ? new[] { first.AddDays(StartDateTime.Day - 1) } : new DateTime[0];
        }

        /// <summary>The BYDAY days from first up to (not including) end; "2MO" takes only the second
        /// Monday, "-1FR" only the last Friday.</summary>
        IEnumerable<DateTime> ExpandByDay(DateTime first, DateTime end)
        {
            var all = new List<DateTime>();
            for (DateTime d = first; d < end; d = d.AddDays(1))
                all.Add(d);
            foreach (DayInstance di in ByDay)
            {
                List<DateTime> match = all.Where(d => d.DayOfWeek == di.DayOfWeek).ToList();
                if (di.Instance == 0)
                    foreach (DateTime d in match) yield return d;
                else
                {
                    int i = di.Instance > 0 ? di.Instance - 1 : match.Count + di.Instance;
                    if (i >= 0 && i < match.Count) yield return match[i];
                }
            }
        }

        bool MatchesWeekday(DateTime d)
        {
            return ByDay.Count == 0 || ByDay.Any(di => di.DayOfWeek == d.DayOfWeek);
        }

        bool MatchesMonthDay(DateTime d)
        {
            int len = DateTime.DaysInMonth(d.Year, d.Month);
            return ByMonthDay.Count == 0 || ByMonthDay.Any(md => (md > 0 ? md : len + md + 1) == d.Day);
        }
    }
}
