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
            return (ListView)typeof(SchedulerControl).GetField("List", Any).GetValue(Field<SchedulerControl>(main, "schedulerControl1"));
        }

        private static string[] Shown(Form main)
        {
            return List(main).Items.Cast<ListViewItem>().Select(i => i.Tag).OfType<Appointment>().Select(a => a.Subject).ToArray();
        }

        private static bool Click(Form main, string item)
        {
            Field<DevExpress.XtraBars.Ribbon.RibbonControl>(main, "ribbon").SelectedPage = Field<DevExpress.XtraBars.Ribbon.RibbonPage>(main, "ribbonPageCalendar");
            Field<BarItem>(main, item).PerformClick();
            return true;
        }

        private static FolderApptItem Add(string subject, DateTime start)
        {
            FolderApptItem appt = ObjectFactory.CreateFolderApptItem();
            appt.Subject = subject;
            appt.Start = start;
            appt.End = start.AddHours(1);
            appt.DesiredFolderIds = App.Instance.GetFolders().OfType<ApptFolder>().First().OidString;
            appt.DesiredCatIds = "";
            App.Instance.AddAppointment(appt).Wait();
            return appt;
        }

        [Fact]
        public void WeekAndMonthViewsAfterARestartStartAtTheirWeekAndMonth()
        {
            DateTime today = DateTime.Today;
            Add("Week start", today.AddDays(-(((int)today.DayOfWeek - (int)CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek + 7) % 7)).AddHours(8));
            Add("Month start", today.AddDays(1 - today.Day).AddHours(8));
            string[] week = null, month = null;
            WithMainWindow(main => Click(main, "viewSelectorItem3"));
            WithMainWindow(main => { week = Shown(main); return Click(main, "barButtonItemMonth"); });
            WithMainWindow(main => { month = Shown(main); return true; });
            Assert.Contains("Week start", week);
            Assert.Contains("Month start", month);
        }
    }
}
