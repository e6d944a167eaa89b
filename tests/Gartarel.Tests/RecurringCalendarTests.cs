/*
 * Checks that a weekly series shows one occurrence per week in the main window's calendar. It also
 * checks that deleting one occurrence removes it from both the calendar and the business layer's
 * expansion. Shown reads the starts that the scheduler control lists for a subject, Click presses
 * a ribbon item by field name, and AddWeeklySeries stores the series through the
 * CalendarRibbonTests helper. The test's steps move the calendar forward, delete the selected
 * occurrence through DeleteRecurrenceForm, and look again.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BLL;
using DevExpress.XtraBars;
using DevExpress.XtraScheduler;
using Xunit;

namespace Gartarel.Tests
{
    /// <summary>
    /// A recurring appointment in the main window's calendar, from the program's start: its occurrences in the weeks shown.
    /// </summary>
    [Collection("program")]
    public class RecurringCalendarTests : IClassFixture<StartFixture>
    {
        private static DateTime[] Shown(Form main, string subject)
        {
            object control = CalendarRibbonTests.Field<SchedulerControl>(main, "schedulerControl1");
            // The scheduler control keeps its listed appointments in a private ListView field
            // named List. Each item's Tag holds an Appointment, and only those with the given
            // subject are returned, as start times.
            var list = (ListView)typeof(SchedulerControl).GetField("List", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(control);
            return list.Items.Cast<ListViewItem>().Select(i => i.Tag).OfType<Appointment>().Where(a => a.Subject == subject).Select(a => a.Start).ToArray();
        }

        private static void Click(Form main, string item)
        {
            CalendarRibbonTests.Field<BarItem>(main, item).PerformClick();
        }

        /// <summary>Stores a weekly series of an hour, starting today at the hour given, in the first calendar folder.</summary>
        internal static FolderApptItem AddWeeklySeries(string subject, int hour)
        {
            DateTime start = DateTime.Today.AddHours(hour);
            // The weekday bit is 1 shifted by today's DayOfWeek, for example 1 << 3 = 8 on a
            // Wednesday, so the series repeats on today's weekday only.
            return CalendarRibbonTests.AddAppointment(subject, start: start,
                recurrence: new RecurrenceInfo(start) { Type = RecurrenceType.Weekly, WeekDays = (WeekDays)(1 << (int)start.DayOfWeek) });
        }

        [Fact]
        public void WeeklySeriesShowsInLaterWeeksWithoutItsDeletedOccurrence()
        {
            FolderApptItem series = AddWeeklySeries("Yoga", 7);
            // The occurrence one week after the first.
            DateTime next = series.Start.AddDays(7);

            CalendarRibbonTests.WithMainWindow(
                main =>
                {
                    CalendarRibbonTests.Field<DevExpress.XtraBars.Ribbon.RibbonControl>(main, "ribbon").SelectedPage = CalendarRibbonTests.Field<DevExpress.XtraBars.Ribbon.RibbonPage>(main, "ribbonPageCalendar");
                    // After one step forward, the calendar must list exactly one Yoga: the one a
                    // week later.
                    Click(main, "viewNavigatorForwardItem1");
                    Assert.Equal(new[] { next }, Shown(main, "Yoga"));
                    return true;
                },
                CalendarRibbonTests.Select("Yoga"),
                main => { main.BeginInvoke((Action)(() => Click(main, "barButtonItemDeleteAppt"))); return true; },
                main =>
                {
                    // Delete this occurrence (the form's choice as it opens).
                    Form form = CalendarRibbonTests.Visible("DeleteRecurrenceForm");
                    if (form == null) return false;
                    ((Button)form.AcceptButton).PerformClick();
                    return true;
                },
                main =>
                {
                    // Waits until the form is gone. The deleted occurrence must be missing from
                    // this view, and one more step forward must show the occurrence two weeks on.
                    if (CalendarRibbonTests.Visible("DeleteRecurrenceForm") != null) return false;
                    Assert.Empty(Shown(main, "Yoga"));
                    Click(main, "viewNavigatorForwardItem1");
                    Assert.Equal(new[] { next.AddDays(7) }, Shown(main, "Yoga"));
                    return true;
                });

            // The series stays; the business layer's expansion (the agenda's) leaves the occurrence out too.
            var stored = App.Instance.GetAppointments().Where(a => a.Subject == "Yoga").ToList();
            Assert.Contains(stored, a => a.OID == series.OID);
            // Expands the stored items over 15 days from today, which covers occurrences on days
            // 0, 7 and 14. Day 7 was deleted, so only the first start and the one 14 days on
            // remain.
            DateTime[] instances = new RecurrenceHelper().CreateApptInstances(stored, DateTime.Today, DateTime.Today.AddDays(15)).Select(i => i.Start).ToArray();
            Assert.Equal(new[] { series.Start, next.AddDays(7) }, instances);
        }
    }
}
