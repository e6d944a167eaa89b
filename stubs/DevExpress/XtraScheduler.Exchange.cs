// Stand-in for DevExpress.XtraScheduler.Exchange, .iCalendar, .VCalendar and .Outlook: holds only
// the members this project calls. The iCalendar importer reads the VEVENTs of an .ics file into
// a storage; the exporters write a storage's appointments as an .ics file (a series with its rule, from the
// EWSoftware.PDI stand-in's recurrence) or a .vcs file. Outlook is not
// installed here, so the Outlook helpers fail as they do on a machine without it.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using DevExpress.XtraScheduler.Exchange;

namespace DevExpress.XtraScheduler.Exchange
{
    public enum SynchronizeOperation { Create, Replace, Delete, Update }

    public class AppointmentSynchronizingEventArgs : CancelEventArgs
    {
        public AppointmentSynchronizingEventArgs(Appointment appointment, SynchronizeOperation operation) { Appointment = appointment; Operation = operation; }
        public Appointment Appointment { get; private set; }
        public SynchronizeOperation Operation { get; private set; }
    }
    public delegate void AppointmentSynchronizingEventHandler(object sender, AppointmentSynchronizingEventArgs e);

    public interface ISupportCalendarFolders
    {
        string CalendarFolderName { get; set; }
    }

    public abstract class AppointmentExchanger
    {
        protected AppointmentExchanger(SchedulerStorageBase storage) { Storage = storage; }
        public SchedulerStorageBase Storage { get; private set; }
    }

    public abstract class AppointmentImporter : AppointmentExchanger
    {
        protected AppointmentImporter(SchedulerStorageBase storage) : base(storage) { }

        public event AppointmentImportingEventHandler AppointmentImporting;
        public event AppointmentImportedEventHandler AppointmentImported;

        public void Import(string path)
        {
            using (Stream s = File.OpenRead(path)) Import(s);
        }

        public abstract void Import(Stream stream);

        /// <summary>Offers the appointment to the handlers and, unless cancelled, adds it to the storage.</summary>
        protected void ImportAppointment(Appointment appointment)
        {
            var e = new AppointmentImportingEventArgs(appointment);
            if (AppointmentImporting != null) AppointmentImporting(this, e);
            if (e.Cancel) return;
            Storage.Appointments.Add(appointment);
            if (AppointmentImported != null) AppointmentImported(this, new AppointmentImportedEventArgs(appointment));
        }
    }

    public abstract class AppointmentExporter : AppointmentExchanger
    {
        protected AppointmentExporter(SchedulerStorageBase storage) : base(storage) { }

        public event AppointmentExportingEventHandler AppointmentExporting;

        public void Export(string path)
        {
            using (Stream s = File.Create(path)) Export(s);
        }

        public abstract void Export(Stream stream);

        /// <summary>The storage's appointments that no handler cancelled.</summary>
        protected IEnumerable<Appointment> AppointmentsToExport()
        {
            foreach (Appointment a in Storage.Appointments.Items.ToList())
            {
                var e = new AppointmentExportingEventArgs(a);
                if (AppointmentExporting != null) AppointmentExporting(this, e);
                if (!e.Cancel) yield return a;
            }
        }
    }

    /// <summary>Synchronizes a storage with Outlook's calendar; Outlook is not installed here.</summary>
    public abstract class AppointmentSynchronizer : AppointmentExchanger, ISupportCalendarFolders
    {
        protected AppointmentSynchronizer(SchedulerStorageBase storage) : base(storage) { }

        public event AppointmentSynchronizingEventHandler AppointmentSynchronizing;
        public string ForeignIdFieldName { get; set; }
        public string CalendarFolderName { get; set; }

        public int SourceObjectCount { get { throw Outlook.OutlookExchangeHelper.NotInstalled(); } }

        public void Synchronize()
        {
            throw Outlook.OutlookExchangeHelper.NotInstalled();
        }
    }

    public class AppointmentImportSynchronizer : AppointmentSynchronizer
    {
        public AppointmentImportSynchronizer(SchedulerStorageBase storage) : base(storage) { }
    }

    public class AppointmentExportSynchronizer : AppointmentSynchronizer
    {
        public AppointmentExportSynchronizer(SchedulerStorageBase storage) : base(storage) { }
    }
}

namespace DevExpress.XtraScheduler
{
    public class AppointmentImportingEventArgs : CancelEventArgs
    {
        public AppointmentImportingEventArgs(Appointment appointment) { Appointment = appointment; }
        public Appointment Appointment { get; private set; }
    }
    public delegate void AppointmentImportingEventHandler(object sender, AppointmentImportingEventArgs e);

    public class AppointmentImportedEventArgs : EventArgs
    {
        public AppointmentImportedEventArgs(Appointment appointment) { Appointment = appointment; }
        public Appointment Appointment { get; private set; }
    }
    public delegate void AppointmentImportedEventHandler(object sender, AppointmentImportedEventArgs e);

    public class AppointmentExportingEventArgs : CancelEventArgs
    {
        public AppointmentExportingEventArgs(Appointment appointment) { Appointment = appointment; }
        public Appointment Appointment { get; private set; }
    }
    public delegate void AppointmentExportingEventHandler(object sender, AppointmentExportingEventArgs e);

    public partial class SchedulerStorageBase
    {
        public AppointmentImportSynchronizer CreateOutlookImportSynchronizer() { return new AppointmentImportSynchronizer(this); }
        public AppointmentExportSynchronizer CreateOutlookExportSynchronizer() { return new AppointmentExportSynchronizer(this); }
    }
}

namespace DevExpress.XtraScheduler.Outlook
{
    public class OutlookAppointmentSynchronizingEventArgs : AppointmentSynchronizingEventArgs
    {
        public OutlookAppointmentSynchronizingEventArgs(Appointment appointment, SynchronizeOperation operation) : base(appointment, operation) { }
        public string OutlookEntryId { get; set; }
    }

    public static class OutlookExchangeHelper
    {
        internal static Exception NotInstalled() { return new InvalidOperationException("Microsoft Outlook is not installed."); }

        public static string[] GetOutlookCalendarPaths() { throw NotInstalled(); }
    }
}

namespace DevExpress.XtraScheduler.iCalendar
{
    public class iCalendarInvalidFileFormatException : Exception
    {
        public iCalendarInvalidFileFormatException(string message) : base(message) { }
    }

    public class TextProperty
    {
        public TextProperty(string value) { Value = value; }
        public string Value { get; private set; }
    }

    public class DateTimeProperty
    {
        public DateTimeProperty(DateTime value) { Value = value; }
        public DateTime Value { get; private set; }
    }

    /// <summary>One VEVENT as read from the file.</summary>
    public class VEvent
    {
        internal readonly Dictionary<string, List<KeyValuePair<string, string>>> Properties = new Dictionary<string, List<KeyValuePair<string, string>>>();
        public TextProperty Summary { get { return new TextProperty(Text("SUMMARY")); } }
        public DateTimeProperty Start { get { DateTime d; bool allDay; ICal.TryDate(Raw("DTSTART"), out d, out allDay); return new DateTimeProperty(d); } }

        internal string Raw(string name)
        {
            List<KeyValuePair<string, string>> v;
            return Properties.TryGetValue(name, out v) ? v[0].Value : null;
        }

        internal string Params(string name)
        {
            List<KeyValuePair<string, string>> v;
            return Properties.TryGetValue(name, out v) ? v[0].Key : "";
        }

        internal string Text(string name) { return ICal.Unescape(Raw(name)); }
    }

    public class iCalendarEventImportException : Exception
    {
        public iCalendarEventImportException(List<VEvent> events) : base("Some events could not be imported.") { Events = events; }
        public List<VEvent> Events { get; private set; }
    }

    /// <summary>Reads the VEVENTs of an iCalendar (RFC 5545) file into the storage.</summary>
    public class iCalendarImporter : AppointmentImporter
    {
        public iCalendarImporter(SchedulerStorageBase storage) : base(storage) { }

        public override void Import(Stream stream)
        {
            List<VEvent> events = ICal.Read(stream);
            var failed = new List<VEvent>();
            foreach (VEvent ev in events)
            {
                Appointment a = ICal.ToAppointment(ev);
                if (a == null) { failed.Add(ev); continue; }
                ImportAppointment(a);
            }
            if (failed.Count > 0) throw new iCalendarEventImportException(failed);
        }
    }

    /// <summary>Writes the storage's appointments as an iCalendar file.</summary>
    public class iCalendarExporter : AppointmentExporter
    {
        public iCalendarExporter(SchedulerStorageBase storage) : base(storage) { }
        public override void Export(Stream stream) { ICal.Write(stream, AppointmentsToExport(), "2.0"); }
    }

    internal static class ICal
    {
        public static List<VEvent> Read(Stream stream)
        {
            string text = new StreamReader(stream, Encoding.UTF8, true).ReadToEnd();
            var lines = new List<string>();
            foreach (string raw in text.Replace("\r\n", "\n").Replace("\r", "\n").Split('\n'))
            {
                if ((raw.StartsWith(" ") || raw.StartsWith("\t")) && lines.Count > 0) lines[lines.Count - 1] += raw.Substring(1);
                else if (raw.Length > 0) lines.Add(raw);
            }
            if (lines.Count == 0 || !lines[0].Trim().Equals("BEGIN:VCALENDAR", StringComparison.OrdinalIgnoreCase))
                throw new iCalendarInvalidFileFormatException("The file is not an iCalendar file.");

            var events = new List<VEvent>();
            VEvent current = null;
            int nested = 0;
            foreach (string line in lines)
            {
                int colon = line.IndexOf(':');
                if (colon < 0) continue;
                string head = line.Substring(0, colon), value = line.Substring(colon + 1);
                int semi = head.IndexOf(';');
                string name = (semi < 0 ? head : head.Substring(0, semi)).ToUpperInvariant();
                string parameters = semi < 0 ? "" : head.Substring(semi + 1);
                if (name == "BEGIN" && value.Trim().Equals("VEVENT", StringComparison.OrdinalIgnoreCase)) { current = new VEvent(); nested = 0; continue; }
                if (current == null) continue;
                if (name == "BEGIN") { nested++; continue; }
                if (name == "END")
                {
                    if (nested > 0) { nested--; continue; }
                    events.Add(current);
                    current = null;
                    continue;
                }
                if (nested > 0) continue;
                List<KeyValuePair<string, string>> list;
                if (!current.Properties.TryGetValue(name, out list)) current.Properties[name] = list = new List<KeyValuePair<string, string>>();
                list.Add(new KeyValuePair<string, string>(parameters, value));
            }
            return events;
        }

        public static Appointment ToAppointment(VEvent ev)
        {
            DateTime start, end;
            bool allDay, endAllDay;
            // The TZID parameter of DTSTART and DTEND is never read here, so such times count as
            // local time. DevExpress converts them by the file's VTIMEZONE.
            if (!TryDate(ev.Raw("DTSTART"), out start, out allDay)) return null;
            if (!TryDate(ev.Raw("DTEND"), out end, out endAllDay))
            {
                TimeSpan duration;
                end = TryDuration(ev.Raw("DURATION"), out duration) ? start + duration : (allDay ? start.AddDays(1) : start);
            }
            // EXDATE and RECURRENCE-ID are not read here. A series comes in without its deleted
            // occurrences, and an event carrying RECURRENCE-ID is imported as a separate normal
            // appointment. DevExpress joins both to their series as exceptions.
            string rrule = ev.Raw("RRULE");
            Appointment a = new Appointment(string.IsNullOrEmpty(rrule) ? AppointmentType.Normal : AppointmentType.Pattern);
            a.Loading = true;
            a.Start = start;
            a.End = end;
            a.AllDay = allDay;
            a.Subject = ev.Text("SUMMARY");
            a.Location = ev.Text("LOCATION");
            a.Description = ev.Text("DESCRIPTION");
            if (!string.IsNullOrEmpty(rrule)) a.RecurrenceInfo = ToRecurrence(rrule, start);
            a.Loading = false;
            return a;
        }

        private static RecurrenceInfo ToRecurrence(string rrule, DateTime start)
        {
            var info = new RecurrenceInfo(start);
            foreach (string part in rrule.Split(';'))
            {
                string[] kv = part.Split('=');
                if (kv.Length != 2) continue;
                string v = kv[1].ToUpperInvariant();
                switch (kv[0].ToUpperInvariant())
                {
                    case "FREQ":
                        info.Type = v == "WEEKLY" ? RecurrenceType.Weekly : v == "MONTHLY" ? RecurrenceType.Monthly
                            : v == "YEARLY" ? RecurrenceType.Yearly : v == "HOURLY" ? RecurrenceType.Hourly
                            : v == "MINUTELY" ? RecurrenceType.Minutely : RecurrenceType.Daily;
                        break;
                    case "INTERVAL": int i; if (int.TryParse(v, out i)) info.Periodicity = Math.Max(1, i); break;
                    case "COUNT": int c; if (int.TryParse(v, out c)) { info.OccurrenceCount = c; info.Range = RecurrenceRange.OccurrenceCount; } break;
                    case "UNTIL": DateTime u; bool ad; if (TryDate(v, out u, out ad)) { info.End = u; info.Range = RecurrenceRange.EndByDate; } break;
                    case "BYMONTHDAY": int d; if (int.TryParse(v, out d)) info.DayNumber = d; break;
                    case "BYMONTH": int m; if (int.TryParse(v, out m)) info.Month = m; break;
                    case "BYDAY":
                        string[] days = { "SU", "MO", "TU", "WE", "TH", "FR", "SA" };
                        foreach (string day in v.Split(','))
                        {
                            string code = day.Length >= 2 ? day.Substring(day.Length - 2) : day;
                            int index = Array.IndexOf(days, code);
                            if (index >= 0) info.WeekDays |= (WeekDays)(1 << index);
                            int n;
                            if (day.Length > 2 && int.TryParse(day.Substring(0, day.Length - 2), out n))
                                info.WeekOfMonth = n < 0 ? WeekOfMonth.Last : (WeekOfMonth)Math.Min(n, 4);
                        }
                        break;
                }
            }
            return info;
        }

        public static bool TryDate(string value, out DateTime result, out bool allDay)
        {
            result = DateTime.MinValue;
            allDay = false;
            if (string.IsNullOrEmpty(value)) return false;
            value = value.Trim();
            if (value.Length == 8)
            {
                allDay = true;
                return DateTime.TryParseExact(value, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out result);
            }
            bool utc = value.EndsWith("Z", StringComparison.OrdinalIgnoreCase);
            if (!DateTime.TryParseExact(value.TrimEnd('Z', 'z'), "yyyyMMdd'T'HHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out result)) return false;
            if (utc) result = DateTime.SpecifyKind(result, DateTimeKind.Utc).ToLocalTime();
            return true;
        }

        private static bool TryDuration(string value, out TimeSpan duration)
        {
            duration = TimeSpan.Zero;
            if (string.IsNullOrEmpty(value)) return false;
            var m = System.Text.RegularExpressions.Regex.Match(value, @"^(-)?P(?:(\d+)W)?(?:(\d+)D)?(?:T(?:(\d+)H)?(?:(\d+)M)?(?:(\d+)S)?)?$");
            if (!m.Success) return false;
            Func<int, int> g = i => m.Groups[i].Success ? int.Parse(m.Groups[i].Value) : 0;
            duration = new TimeSpan(g(2) * 7 + g(3), g(4), g(5), g(6));
            if (m.Groups[1].Success) duration = -duration;
            return true;
        }

        public static string Unescape(string s)
        {
            if (s == null) return null;
            return s.Replace("\\n", "\n").Replace("\\N", "\n").Replace("\\,", ",").Replace("\\;", ";").Replace("\\\\", "\\");
        }

        private static string Escape(string s)
        {
            return (s ?? "").Replace("\\", "\\\\").Replace(";", "\\;").Replace(",", "\\,").Replace("\r\n", "\\n").Replace("\n", "\\n");
        }

        /// <summary>
        /// Writes the appointments as VEVENTs (version "1.0": vCalendar, "2.0": iCalendar, where a series has its rule
        /// and its deleted occurrences as EXDATEs); a deleted occurrence is no event of its own.
        /// </summary>
        public static void Write(Stream stream, IEnumerable<Appointment> appointments, string version)
        {
            var sb = new StringBuilder();
            sb.Append("BEGIN:VCALENDAR\r\nVERSION:").Append(version).Append("\r\nPRODID:-//Gartarel//Scheduler//EN\r\n");
            List<Appointment> all = appointments.ToList();
            // Changed occurrences are written here as separate events with no RECURRENCE-ID, so
            // nothing in the file ties them to their series. DevExpress marks them as exceptions
            // of the pattern.
            foreach (Appointment a in all.Where(a => a.Type != AppointmentType.DeletedOccurrence))
            {
                sb.Append("BEGIN:VEVENT\r\n");
                sb.Append("UID:").Append(a.Id).Append("\r\n");
                if (a.AllDay && version != "1.0")
                {
                    sb.Append("DTSTART;VALUE=DATE:").Append(a.Start.ToString("yyyyMMdd", CultureInfo.InvariantCulture)).Append("\r\n");
                    sb.Append("DTEND;VALUE=DATE:").Append(a.End.ToString("yyyyMMdd", CultureInfo.InvariantCulture)).Append("\r\n");
                }
                else
                {
                    sb.Append("DTSTART:").Append(a.Start.ToUniversalTime().ToString("yyyyMMdd'T'HHmmss'Z'", CultureInfo.InvariantCulture)).Append("\r\n");
                    sb.Append("DTEND:").Append(a.End.ToUniversalTime().ToString("yyyyMMdd'T'HHmmss'Z'", CultureInfo.InvariantCulture)).Append("\r\n");
                }
                sb.Append("SUMMARY:").Append(Escape(a.Subject)).Append("\r\n");
                if (!string.IsNullOrEmpty(a.Location)) sb.Append("LOCATION:").Append(Escape(a.Location)).Append("\r\n");
                if (!string.IsNullOrEmpty(a.Description)) sb.Append("DESCRIPTION:").Append(Escape(a.Description)).Append("\r\n");
                EWSoftware.PDI.Recurrence rule = a.Type == AppointmentType.Pattern && version != "1.0" ? SchedulerStorageBase.RuleOf(a.RecurrenceInfo, a.Start) : null;
                if (rule != null)
                {
                    sb.Append("RRULE:").Append(rule).Append("\r\n");
                    foreach (Appointment d in all.Where(d => d.Type == AppointmentType.DeletedOccurrence && SchedulerStorageBase.IsExceptionOf(d, a)))
                        sb.Append(a.AllDay ? "EXDATE;VALUE=DATE:" + d.Start.ToString("yyyyMMdd", CultureInfo.InvariantCulture)
                            : "EXDATE:" + d.Start.ToUniversalTime().ToString("yyyyMMdd'T'HHmmss'Z'", CultureInfo.InvariantCulture)).Append("\r\n");
                }
                sb.Append("END:VEVENT\r\n");
            }
            sb.Append("END:VCALENDAR\r\n");
            byte[] bytes = new UTF8Encoding(false).GetBytes(sb.ToString());
            stream.Write(bytes, 0, bytes.Length);
        }
    }
}

namespace DevExpress.XtraScheduler.VCalendar
{
    /// <summary>Writes the storage's appointments as a vCalendar 1.0 (.vcs) file.</summary>
    public class VCalendarExporter : AppointmentExporter
    {
        public VCalendarExporter(SchedulerStorageBase storage) : base(storage) { }
        public override void Export(Stream stream) { iCalendar.ICal.Write(stream, AppointmentsToExport(), "1.0"); }
    }
}
