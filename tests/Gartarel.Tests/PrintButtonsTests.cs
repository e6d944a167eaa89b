/*
 * Builds a throwaway data folder with a Firebird database, a logged-in user, a calendar folder and
 * two appointments in the current week, then drives the main window's print-related bar buttons
 * against it. Each test reads private designer fields by reflection and presses a bar item. When
 * the item opens a dialog, a WinForms timer polls the open forms from the message loop, runs one
 * step on the dialog and closes it so the click can return. Report contents are checked by
 * exporting the report to PDF and searching its bytes as text.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using BLL;
using DevExpress.XtraBars;
using DevExpress.XtraScheduler;
using Gartarel.Views;
using Xunit;

namespace Gartarel.Tests
{
    /// <summary>
    /// A database made through BLL with alice logged in, her calendar folder and two appointments of this week:
    /// "Review" today and "Planning" on another day of the week.
    /// </summary>
    public class PrintFixture : IDisposable
    {
        public readonly string Dir;

        public PrintFixture()
        {
            // A fresh GUID-named folder per fixture keeps runs from sharing or overwriting each
            // other's database files.
            Dir = Path.Combine(Path.GetTempPath(), "gartarel-print-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Dir);
            // The Firebird server writes the database file into this folder, so it is opened to
            // all users.
            Process.Start("chmod", "777 " + Dir).WaitForExit();
            // This must come before CreateWithAlice, which writes its session file into
            // App.DataDir.
            App.SetDataDirManually(Dir);
            TestSupport.TestDatabase.CreateWithAlice(Path.Combine(Dir, "PRINT.FDB"), "print_test");
            ApptFolder folder = (ApptFolder)ObjectFactory.CreateFolder(FolderTypes.AppointmentFolder, "Calendar", App.Instance.GetActingUser());
            App.Instance.AddFolder(folder).Wait();
            App.Instance.LoadFolderAccessMatrix();
            // This steps back to this week's Monday; for example Wednesday (3) gives (3+6)%7 = 2
            // days back, and Sunday (0) gives 6 days back.
            DateTime monday = DateTime.Today.AddDays(-(((int)DateTime.Today.DayOfWeek + 6) % 7));
            Add(folder, "Review", DateTime.Today.AddHours(9));
            // Planning goes on Monday, or on Tuesday when today is Monday, so it is always in this
            // week but never on today's date.
            Add(folder, "Planning", (DateTime.Today == monday ? monday.AddDays(1) : monday).AddHours(14));
        }

        private static void Add(ApptFolder folder, string subject, DateTime start)
        {
            FolderApptItem appt = ObjectFactory.CreateFolderApptItem();
            appt.Subject = subject;
            appt.Start = start;
            appt.End = start.AddHours(1);
            // The folder's id string is what ties the appointment to the calendar folder created
            // above.
            appt.DesiredFolderIds = folder.OidString;
            appt.DesiredCatIds = "";
            App.Instance.AddAppointment(appt).Wait();
        }

        public void Dispose()
        {
            // The database is disconnected before the drop so the file is not held open while it
            // is removed.
            App.DisconnectDatabase();
            App.SetDataDirManually(Dir);
            new global::DAL.FirebirdServerDataLayer().DropDatabase(Path.Combine(Dir, "PRINT.FDB"));
            Directory.Delete(Dir, true);
        }
    }

    /// <summary>The calendar's Print, Page setup, System report and Timeline buttons of the main window.</summary>
    [Collection("program")]
    public class PrintButtonsTests : IClassFixture<PrintFixture>
    {
        /// <summary>
        /// NonPublic is included because the designer fields read by Field are private.
        /// </summary>
        private static readonly BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        /// <summary>
        /// Taking the fixture makes xUnit build the shared database once for the class; the
        /// instance itself is not needed.
        /// </summary>
        public PrintButtonsTests(PrintFixture fx) { }

        private static T Field<T>(object o, string name)
        {
            // A misspelled field name makes GetField return null, and the test then fails with a
            // NullReferenceException here.
            return (T)o.GetType().GetField(name, Any).GetValue(o);
        }

        /// <summary>Presses the main window's item and hands the window it opens to the step (once), then closes it.</summary>
        private static void WithOpenedWindow(MainView main, string item, string window, Action<Form> step)
        {
            bool stepped = false;
            // A Forms timer ticks on the UI thread through whatever message loop is running, so it
            // keeps firing while the pressed button's dialog is open.
            using (Timer timer = new Timer { Interval = 300 })
            {
                timer.Tick += delegate
                {
                    Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == window && f.Visible);
                    // The timer keeps ticking after the step, and this guard makes sure the step
                    // runs on only the first visible match.
                    if (form == null || stepped) return;
                    stepped = true;
                    // Closing in finally lets the dialog end and PerformClick return even when the
                    // step throws.
                    try { step(form); }
                    finally { if (!form.IsDisposed) form.Close(); }
                };
                timer.Start();
                Field<BarItem>(main, item).PerformClick();
            }
            Assert.True(stepped, window + " did not open");
        }

        /// <summary>The text of the print window's report, as its PDF export writes it.</summary>
        private static string ReportText(Form customizer)
        {
            using (MemoryStream pdf = new MemoryStream())
            {
                Field<DevExpress.XtraScheduler.Reporting.XtraSchedulerReport>(customizer, "rpt").PrintingSystem.ExportToPdf(pdf);
                // Code page 1252 maps each byte to one character, so ASCII subjects stored in the
                // PDF can be found with Contains.
                return Encoding.GetEncoding(1252).GetString(pdf.ToArray());
            }
        }

        [Fact]
        public void PrintShowsTheCalendarsAppointmentsAndTheWeekStyleShowsTheWholeWeek()
        {
            string day = null, week = null;
            using (MainView main = new MainView())
            {
                WithOpenedWindow(main, "barButtonItemPrint", "SchedulerReportCustomizer", customizer =>
                {
                    DevExpress.XtraTab.XtraTabControl styles = Field<DevExpress.XtraTab.XtraTabControl>(customizer, "TABCONTROL_STYLES");
                    // Tab 0 is the day style and tab 1 the week style, and the report is exported
                    // after each selection.
                    styles.SelectedTabPageIndex = 0;
                    day = ReportText(customizer);
                    styles.SelectedTabPageIndex = 1;
                    week = ReportText(customizer);
                });
            }
            Assert.Contains("Review", day);
            // Planning is never dated today (see the fixture), so the day report must leave it
            // out.
            Assert.DoesNotContain("Planning", day);
            Assert.Contains("Review", week);
            Assert.Contains("Planning", week);
        }

        /// <summary>The bottoms of the time ruler and of the time cells of the print window's report.</summary>
        private static int[] RulerAndCellsBottom(Form customizer)
        {
            DevExpress.XtraReports.UI.Band band = Field<DevExpress.XtraScheduler.Reporting.XtraSchedulerReport>(customizer, "rpt").Bands.GetBandByType(typeof(DevExpress.XtraReports.UI.DetailBand));
            // Single fails the test unless the detail band holds exactly one ruler and exactly one
            // cells control.
            return new[] { band.Controls.OfType<DevExpress.XtraScheduler.Reporting.DayViewTimeRuler>().Single().Bottom,
                band.Controls.OfType<DevExpress.XtraScheduler.Reporting.DayViewTimeCells>().Single().Bottom };
        }

        [Fact]
        public void TheDayAndWeekStylesTimeRulerEndsWithTheTimeCells()
        {
            int[] day = null, week = null;
            using (MainView main = new MainView())
            {
                WithOpenedWindow(main, "barButtonItemPrint", "SchedulerReportCustomizer", customizer =>
                {
                    DevExpress.XtraTab.XtraTabControl styles = Field<DevExpress.XtraTab.XtraTabControl>(customizer, "TABCONTROL_STYLES");
                    styles.SelectedTabPageIndex = 0;
                    day = RulerAndCellsBottom(customizer);
                    styles.SelectedTabPageIndex = 1;
                    // The week's days left to right, beside a time ruler.
                    Field<DevExpress.XtraEditors.RadioGroup>(customizer, "RG_ARRANGEDAYS").SelectedIndex = 1;
                    week = RulerAndCellsBottom(customizer);
                });
            }
            // Index 1 is the cells' bottom and index 0 the ruler's, so the two must end at the
            // same height.
            Assert.Equal(day[1], day[0]);
            Assert.Equal(week[1], week[0]);
        }

        [Fact]
        public void PageSetupChangesTheCalendarsPageSettings()
        {
            using (MainView main = new MainView())
            {
                DevExpress.XtraPrinting.PrintableComponentLink link = Field<DevExpress.XtraPrinting.PrintableComponentLink>(main, "printableComponentLinkAppts");
                // The test flips whatever the current orientation is, so it does not depend on the
                // default page settings.
                bool before = link.PrintingSystem.PageSettings.Landscape;
                WithOpenedWindow(main, "barButtonItemPrintPageSettings", "PageSetupForm", setup =>
                {
                    Field<CheckBox>(setup, "landscape").Checked = !before;
                    ((Button)setup.AcceptButton).PerformClick();
                });
                Assert.Equal(!before, link.PrintingSystem.PageSettings.Landscape);
            }
        }

        [Fact]
        public void SystemReportShowsThisMachinesFigures()
        {
            string html = null;
            using (MainView main = new MainView())
                WithOpenedWindow(main, "iSystemReport", "SystemReportView", view => html = ((SystemReportView)view).Html);
            // The report must mention this machine's host name and OS version string.
            Assert.Contains(System.Net.Dns.GetHostName(), html);
            Assert.Contains(Environment.OSVersion.ToString(), html);
        }

        [Fact]
        public void TimelineSwitchesTheCalendarToItsTimeline()
        {
            using (MainView main = new MainView())
            {
                // The form is shown because a control's Visible reads false while its form is
                // hidden, which would break the visibility checks.
                main.Show();
                SchedulerControl scheduler = Field<SchedulerControl>(main, "schedulerControl1");
                Field<BarItem>(main, "barButtonItemTimeLine").PerformClick();
                // Queued messages from the click are pumped here so the view switch has taken
                // effect before ActiveViewType is read.
                Application.DoEvents();
                Assert.Equal(SchedulerViewType.Timeline, scheduler.ActiveViewType);
                Assert.True(Field<Control>(main, "checkEdit1").Visible, "the time scale check boxes are hidden");
                // Switching away through the view selector must hide the time scale check boxes
                // again.
                Field<BarItem>(main, "viewSelectorItem1").PerformClick();
                Assert.False(Field<Control>(main, "checkEdit1").Visible, "the time scale check boxes stay");
                main.Close();
            }
        }
    }
}
