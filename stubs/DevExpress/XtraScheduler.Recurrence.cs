// Stand-in for DevExpress.XtraScheduler's occurrences of recurring appointments: holds only what this project's
// calendar needs. A pattern appointment shows in the storage's appointments of an interval as its occurrences there,
// counted from the pattern's start by the recurrence of the EWSoftware.PDI stand-in (daily, weekly, monthly, yearly;
// periodicity, weekdays, day or week of the month, month; no end, a count or an end date), with its exceptions
// applied: a deleted occurrence is left out, a changed one shows as its exception. An occurrence that is changed or
// deleted becomes such an exception, which the storage adds.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using EWSoftware.PDI;

namespace DevExpress.XtraScheduler
{
    public partial class SchedulerStorageBase
    {
        /// <summary>The occurrences of the pattern that meet the interval, with its exceptions applied.</summary>
        private IEnumerable<Appointment> Occurrences(Appointment pattern, TimeInterval interval)
        {
            List<Appointment> exceptions = AppointmentStorage.Items.Where(e => IsExceptionOf(e, pattern)).ToList();
            Recurrence rule = RuleOf(pattern.RecurrenceInfo, pattern.Start);
            if (rule == null)
            {
                if (new TimeInterval(pattern.Start, pattern.End).IntersectsWith(interval)) yield return pattern;
                yield break;
            }
            // Counted from the series' start, as the exceptions' indexes are.
            int index = 0;
            foreach (DateTime start in rule.InstancesBetween(DateTime.MinValue, interval.End))
            {
                int i = index++;
                if (exceptions.Any(e => e.RecurrenceIndex == i) || !new TimeInterval(start, start + pattern.Duration).IntersectsWith(interval)) continue;
                Appointment o = pattern.Copy();
                o.Type = AppointmentType.Occurrence;
                o.Start = start;
                o.End = start + pattern.Duration;
                foreach (var m in AppointmentStorage.CustomFieldMappings) o.CustomFields.Load(m.Name, pattern.CustomFields[m.Name]);
                o.RecurrencePattern = pattern;
                o.RecurrenceIndex = i;
                o.Storage = this;
                yield return o;
            }
            foreach (Appointment e in exceptions)
            {
                e.RecurrencePattern = pattern;
                if (e.Type == AppointmentType.ChangedOccurrence && new TimeInterval(e.Start, e.End).IntersectsWith(interval)) yield return e;
            }
        }

        internal static bool IsExceptionOf(Appointment exception, Appointment pattern)
        {
            return exception.IsException && exception.RecurrenceInfo != null && pattern.RecurrenceInfo != null && exception.RecurrenceInfo.Id == pattern.RecurrenceInfo.Id;
        }

        /// <summary>Makes the occurrence an exception of its pattern: its recurrence is the pattern's with the occurrence's index.</summary>
        internal static Appointment ToException(Appointment occurrence, AppointmentType type)
        {
            occurrence.Type = type;
            occurrence.RecurrenceInfo = Xml.RecurrenceInfoXmlPersistenceHelper.ObjectFromXml(new Xml.RecurrenceInfoXmlPersistenceHelper(occurrence.RecurrencePattern.RecurrenceInfo).ToXml());
            occurrence.RecurrenceInfo.Index = occurrence.RecurrenceIndex;
            return occurrence;
        }

        /// <summary>The recurrence rule of the info from the pattern's start (null for minutely and hourly ones).</summary>
        internal static Recurrence RuleOf(RecurrenceInfo info, DateTime start)
        {
            if (info == null || info.Type > RecurrenceType.Yearly) return null;
            // Both name daily, weekly, monthly and yearly in that order.
            var rule = new Recurrence { Frequency = (RecurFrequency)(int)info.Type, Interval = Math.Max(1, info.Periodicity), StartDateTime = start, WeekStart = DayOfWeek.Monday };
            switch (info.Type)
            {
                case RecurrenceType.Daily:
                    // Every work day, else every Periodicity days.
                    if (info.WeekDays == WeekDays.WorkDays) { rule.Interval = 1; AddDays(rule, info.WeekDays); }
                    break;
                case RecurrenceType.Weekly:
                    AddDays(rule, info.WeekDays != 0 ? info.WeekDays : (WeekDays)(1 << (int)start.DayOfWeek));
                    break;
                default:
                    if (info.Type == RecurrenceType.Yearly) rule.ByMonth.Add(info.Month > 0 ? info.Month : start.Month);
                    // A day of the month, or the first to fourth or the last of the weekdays in the month.
                    if (info.WeekOfMonth == WeekOfMonth.None)
                        rule.ByMonthDay.Add(info.DayNumber > 0 ? info.DayNumber : start.Day);
                    else
                    {
                        AddDays(rule, info.WeekDays != 0 ? info.WeekDays : WeekDays.EveryDay);
                        rule.BySetPos.Add(info.WeekOfMonth == WeekOfMonth.Last ? -1 : (int)info.WeekOfMonth);
                    }
                    break;
            }
            if (info.Range == RecurrenceRange.OccurrenceCount) rule.MaximumOccurrences = Math.Max(1, info.OccurrenceCount);
            else if (info.Range == RecurrenceRange.EndByDate) rule.RecurUntil = info.End.Date.AddDays(1).AddTicks(-1);
            return rule;
        }

        private static void AddDays(Recurrence rule, WeekDays days)
        {
            for (int d = 0; d < 7; d++)
                if (((int)days & (1 << d)) != 0) rule.ByDay.Add((DayOfWeek)d);
        }
    }
}

namespace DevExpress.XtraScheduler.UI
{
    /// <summary>Asks whether the delete takes only the occurrence or the whole series.</summary>
    internal class DeleteRecurrenceForm : Form
    {
        private readonly RadioButton series;

        public DeleteRecurrenceForm(string subject)
        {
            Text = "Confirm Delete";
            Size = new Size(400, 200);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            var occurrence = new RadioButton { Text = "Delete this occurrence", Left = 20, Top = 55, Width = 300, Checked = true };
            series = new RadioButton { Text = "Delete the series", Left = 20, Top = 80, Width = 300 };
            var ok = new Button { Text = "OK", Left = 210, Top = 120, DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", Left = 295, Top = 120, DialogResult = DialogResult.Cancel };
            Controls.Add(new Label { Text = "\"" + subject + "\" is a recurring appointment. Delete only this occurrence or the series?", Left = 10, Top = 10, Width = 370, Height = 40 });
            Controls.AddRange(new Control[] { occurrence, series, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public bool Series { get { return series.Checked; } }
    }
}
