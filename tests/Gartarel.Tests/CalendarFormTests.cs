/*
 * Drives the calendar of the program's main window through the shared StartFixture. The tests sit
 * in the "program" collection, so xUnit does not run them in parallel with other tests of that
 * collection. WithMainWindow, Visible, Field, AddAppointment and Select come from
 * CalendarRibbonTests through using static. Steps are functions of the main form that return a
 * bool, and steps looking for a form return false while it is not yet visible. What the calendar
 * shows is read through SchedulerControl's private ListView, whose item Tags hold appointments or
 * time intervals.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BLL;
using DevExpress.XtraBars;
using DevExpress.XtraScheduler;
using Xunit;
using static Gartarel.Tests.CalendarRibbonTests;

namespace Gartarel.Tests
{
    /// <summary>
    /// The main window's calendar from the program's start: its views after a restart, the appointment form (a time
    /// cell's double click, recurrence, reminder) and the iCalendar export of a series.
    /// </summary>
    [Collection("program")]
    public class CalendarFormTests : IClassFixture<StartFixture>
    {
        private static readonly BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        private static ListView List(Form main)
        {
            // The private field is looked up on SchedulerControl itself, not on the runtime type
            // of the control.
            return (ListView)typeof(SchedulerControl).GetField("List", Any).GetValue(Field<SchedulerControl>(main, "schedulerControl1"));
        }

        private static string[] Shown(Form main)
        {
            // OfType keeps only items tagged with an appointment and skips time-interval cells.
            return List(main).Items.Cast<ListViewItem>().Select(i => i.Tag).OfType<Appointment>().Select(a => a.Subject).ToArray();
        }

        private static bool Click(Form main, string item)
        {
            // The calendar page is selected first, so the bar item is clicked with that page
            // showing. It always returns true, so it can serve as a step.
            Field<DevExpress.XtraBars.Ribbon.RibbonControl>(main, "ribbon").SelectedPage = Field<DevExpress.XtraBars.Ribbon.RibbonPage>(main, "ribbonPageCalendar");
            Field<BarItem>(main, item).PerformClick();
            return true;
        }

        /// <summary>"New Recurring Appointment" from the month view's menu; the form (a weekly series) gets the subject, then the changes, and OK.</summary>
        private static Func<Form, bool>[] NewRecurring(string subject, Action<Form> change)
        {
            return new Func<Form, bool>[]
            {
                main => Click(main, "barButtonItemMonth"),
                main =>
                {
                    SchedulerControl calendar = Field<SchedulerControl>(main, "schedulerControl1");
                    // The menu is clicked through BeginInvoke, so the click runs after the popup
                    // preparation returns. The handler is added on each call and never removed.
                    calendar.PreparePopupMenu += (s, e) =>
                        main.BeginInvoke((Action)(() => e.Menu.Items.First(i => i.Caption == "New Recurring Appointment").OnClick()));
                    // The point lies 5 px from the left and bottom edges of the list, in the last
                    // visible row of the month view.
                    typeof(SchedulerControl).GetMethod("ShowMenu", Any).Invoke(calendar, new object[] { new System.Drawing.Point(5, List(main).Height - 5) });
                    return true;
                },
                main =>
                {
                    // Returns false until the appointment form is shown, so the step is retried.
                    Form form = Visible("AppointmentForm");
                    if (form == null) return false;
                    form.Controls.OfType<TextBox>().First().Text = subject;
                    change(form);
                    ((Button)form.AcceptButton).PerformClick();
                    return true;
                }
            };
        }

        [Fact]
        public void WeekAndMonthViewsAfterARestartStartAtTheirWeekAndMonth()
        {
            DateTime today = DateTime.Today;
            // Goes back to the first day of the week. On a Thursday (4) with Monday (1) first: (4
            // − 1 + 7) % 7 = 3 days back. On a Sunday (0) it is 6 days back. The +7 keeps the
            // value non-negative before the modulo.
            AddAppointment("Week start", start: today.AddDays(-(((int)today.DayOfWeek - (int)CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek + 7) % 7)).AddHours(8));
            // On the 17th, 1 − 17 = −16 days gives the 1st of the month.
            AddAppointment("Month start", start: today.AddDays(1 - today.Day).AddHours(8));
            string[] week = null, month = null;
            // Each view is chosen in one WithMainWindow call and read in the next, so each list
            // comes from the view the window opens with.
            WithMainWindow(main => Click(main, "viewSelectorItem3"));
            WithMainWindow(main => { week = Shown(main); return Click(main, "barButtonItemMonth"); });
            WithMainWindow(main => { month = Shown(main); return true; });
            Assert.Contains("Week start", week);
            Assert.Contains("Month start", month);
        }

        [Fact]
        public void DoubleClickOnAnEmptyTimeCellMakesAnAppointmentThereThatReminds()
        {
            DateTime cell = DateTime.MinValue;
            WithMainWindow(main => Click(main, "viewSelectorItem1"), main =>
            {
                for (int i = 0; i < 5; i++) Click(main, "viewNavigatorForwardItem1");
                // Picks the first cell that starts at 10 o'clock and remembers its start for the
                // check in the form.
                ListViewItem ten = List(main).Items.Cast<ListViewItem>().First(i => i.Tag is TimeInterval && ((TimeInterval)i.Tag).Start.Hour == 10);
                cell = ((TimeInterval)ten.Tag).Start;
                ten.Selected = true;
                // The double click is deferred with BeginInvoke, so this step returns before the
                // handler opens the form. OnDoubleClick is protected and reached by reflection.
                main.BeginInvoke((Action)(() => typeof(Control).GetMethod("OnDoubleClick", Any).Invoke(List(main), new object[] { EventArgs.Empty })));
                return true;
            }, main =>
            {
                Form form = Visible("AppointmentForm");
                if (form == null) return false;
                DateTimePicker[] times = form.Controls.OfType<DateTimePicker>().ToArray();
                // The form's start picker must hold the clicked cell's time.
                Assert.Equal(cell, times[0].Value);
                // Made to start in two minutes, with a reminder five minutes before.
                form.Controls.OfType<TextBox>().First().Text = "Call back";
                // The end is set before the start, so the start never lies after the end while the
                // values change.
                times[1].Value = DateTime.Now.AddMinutes(32);
                times[0].Value = DateTime.Now.AddMinutes(2);
                form.Controls.OfType<CheckBox>().Single().Checked = true;
                ComboBox before = form.Controls.OfType<ComboBox>().Single();
                before.SelectedItem = "5 minutes";
                ((Button)form.AcceptButton).PerformClick();
                return true;
            }, main =>
            {
                Form reminders = Visible("RemindersForm");
                // The reminder is due as soon as the appointment is saved, since it starts in two
                // minutes and reminds five minutes before. The step waits until the reminders list
                // has an entry ending with the subject.
                return reminders != null && reminders.Controls.OfType<ListBox>().Single().Items.Cast<object>().Any(i => i.ToString().EndsWith("Call back"));
            });
            // The stored appointment carries a reminder for the current user.
            Assert.False(string.IsNullOrEmpty(App.Instance.GetAppointments().Single(a => a.Subject == "Call back").CurrentUserReminder));
        }

        [Fact]
        public void NewRecurringAppointmentDailyThreeTimesShowsThreeTimes()
        {
            WithMainWindow(NewRecurring("Stretching", form =>
            {
                GroupBox recurrence = form.Controls.OfType<GroupBox>().Single();
                recurrence.Controls.OfType<ComboBox>().Single().SelectedItem = "Daily";
                recurrence.Controls.OfType<RadioButton>().Single(r => r.Text == "End after").Checked = true;
                // The last NumericUpDown in the group is the occurrence count for "End after".
                recurrence.Controls.OfType<NumericUpDown>().Last().Value = 3;
            }).Concat(new Func<Form, bool>[] { main => Shown(main).Count(s => s == "Stretching") == 3 }).ToArray());
        }

        [Fact]
        public void NewWeeklySeriesMovedToAnotherDayInTheFormLiesOnThatDay()
        {
            WithMainWindow(NewRecurring("Choir", form =>
            {
                DateTimePicker[] times = form.Controls.OfType<DateTimePicker>().ToArray();
                // Both pickers move three days ahead, end first, so the series is moved rather
                // than lengthened.
                times[1].Value = times[1].Value.AddDays(3);
                times[0].Value = times[0].Value.AddDays(3);
            }));
            FolderApptItem stored = App.Instance.GetAppointments().Single(a => a.Subject == "Choir");
            RecurrenceInfo info = DevExpress.XtraScheduler.Xml.RecurrenceInfoXmlPersistenceHelper.ObjectFromXml(stored.RecurPattern);
            // WeekDays has one bit per day, from Sunday = 1. A start on a Thursday (4) needs 1 <<
            // 4 = 16, so the series recurs only on the day it was moved to.
            Assert.Equal((WeekDays)(1 << (int)stored.Start.DayOfWeek), info.WeekDays);
        }

        [Fact]
        public void ICalendarExportWritesTheSeriesRuleWithoutItsDeletedOccurrence()
        {
            FolderApptItem series = RecurringCalendarTests.AddWeeklySeries("Swim", 6);
            // A unique temporary file. It is deleted after being read.
            string file = Path.Combine(Path.GetTempPath(), "i54-" + Guid.NewGuid().ToString("N") + ".ics");
            WithMainWindow(Select("Swim"), main =>
            {
                // Delete this occurrence (the form's choice as it opens).
                main.BeginInvoke((Action)(() => Click(main, "barButtonItemDeleteAppt")));
                return true;
            }, main =>
            {
                Form form = Visible("DeleteRecurrenceForm");
                if (form == null) return false;
                ((Button)form.AcceptButton).PerformClick();
                return true;
            }, main =>
            {
                // Waits until the delete form has closed before exporting.
                if (Visible("DeleteRecurrenceForm") != null) return false;
                // What the iCalendar export view does with the file the user chose.
                new DevExpress.XtraScheduler.iCalendar.iCalendarExporter(Field<SchedulerStorage>(main, "schedulerStorage1")).Export(file);
                return true;
            });
            string ics = File.ReadAllText(file);
            File.Delete(file);
            Assert.Contains("RRULE:FREQ=WEEKLY;BYDAY=", ics);
            // The expected excluded date is the series start in UTC, in the compact iCalendar form
            // ending in Z.
            Assert.Contains("EXDATE:" + series.Start.ToUniversalTime().ToString("yyyyMMdd'T'HHmmss'Z'"), ics);
            // Splitting on the summary leaves one piece per occurrence of "SUMMARY:Swim" after the
            // first split point. Exactly one means the deleted occurrence is not written as an
            // event of its own.
            Assert.Single(ics.Split(new[] { "SUMMARY:Swim" }, StringSplitOptions.None).Skip(1));
        }
    }
}
