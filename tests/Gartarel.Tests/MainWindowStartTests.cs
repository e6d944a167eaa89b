/*
 * Drives the main window through CalendarRibbonTests' shared helpers and through a full program
 * start. It checks a reminder that is due at start, the Edit drop-down's Edit series item, the
 * page chosen at start, and a start into the tray. The first two tests pass WithMainWindow a
 * series of lambdas, each returning false while the window it needs has not shown yet, and end
 * with a condition on the stored data. The tray test calls StartTests.RunProgram directly and
 * counts its timer ticks. All tests share the StartFixture database and the "program" collection,
 * so they run one at a time.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BLL;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraScheduler;
using Gartarel.Views;
using Xunit;
using static Gartarel.Tests.CalendarRibbonTests;

namespace Gartarel.Tests
{
    /// <summary>
    /// The main window from the program's start: a task reminder due at start, Edit series from the Edit drop-down,
    /// the start page, and a start into the tray.
    /// </summary>
    [Collection("program")]
    public class MainWindowStartTests : IClassFixture<StartFixture>
    {
        [Fact]
        public void TaskReminderDueAtStartIsDismissedForGood()
        {
            // A folder of its own for the task. It is added and awaited before the task is stored
            // with that folder's id as its wanted folder.
            TaskFolder tasks = (TaskFolder)ObjectFactory.CreateFolder(FolderTypes.TaskFolder, "Errands", App.Instance.GetActingUser());
            App.Instance.AddFolder(tasks).Wait();
            FolderTaskItem task = ObjectFactory.CreateFolderTaskItem();
            task.Subject = "Pay the rent";
            task.DesiredFolderIds = tasks.OidString;
            App.Instance.AddTask(task).Wait();
            // The reminder value is a bracketed UTC tick count from one minute ago, so the
            // reminder is already overdue when the window comes up.
            task.CurrentUserReminder = "[" + DateTime.UtcNow.AddMinutes(-1).Ticks + "]";

            // No page has loaded the task's folder when its reminder pops.
            WithMainWindow(main => Visible("ReminderView") != null, main =>
            {
                // A disabled Dismiss button fails the test, since it means the reminder view could
                // not find the task.
                Button dismiss = Field<Button>(Visible("ReminderView"), "simpleButtonDismiss");
                Assert.True(dismiss.Enabled, "the reminder's task is not found");
                dismiss.PerformClick();
                return true;
            }, main => Visible("ReminderView") == null);
            // Reads the due reminders for the acting user straight from the data layer. The
            // dismissed task must be gone from them, which shows the dismissal reached the
            // database and not just the view.
            var due = ((DAL.FirebirdServerDataLayer)App.Instance.DataLayer).GetTaskCurrentReminders(App.Instance.GetActingUser().OID);
            Assert.DoesNotContain(due, r => r.OID == task.OID);
        }

        [Fact]
        public void EditSeriesInTheEditDropDownOpensTheSeries()
        {
            // Today at 15:00 is the first occurrence of a weekly series with no end given.
            DateTime start = DateTime.Today.AddHours(15);
            FolderApptItem appt = AddAppointment("Weekly sync", start: start, recurrence: new RecurrenceInfo(start) { Type = RecurrenceType.Weekly });

            // The starting value is non-empty, so the hint assert fails if the step never read the
            // hint.
            string hintWhileOpen = "?";
            WithMainWindow(Select("Weekly sync"), main =>
            {
                // Here the ribbon's first child control is a TabControl. Its Calendar tab holds a
                // ToolStrip whose Edit item is a split button.
                TabPage calendar = ((TabControl)Field<Control>(main, "ribbon").Controls[0]).TabPages.Cast<TabPage>().First(t => t.Text == "Calendar");
                ToolStripSplitButton edit = ((ToolStrip)calendar.Controls[0]).Items.OfType<ToolStripSplitButton>().First(i => i.Text == "Edit");
                edit.ShowDropDown();
                // The hint is read while the drop-down is open, and it must be empty at that
                // moment.
                hintWhileOpen = edit.ToolTipText;
                ToolStripItem series = edit.DropDownItems.Cast<ToolStripItem>().First(i => i.Text == "Edit series");
                // The click is queued on the window's message loop, so this step returns before
                // the appointment form opens. The next step waits for that form.
                main.BeginInvoke((Action)(() => series.PerformClick()));
                return true;
            }, main =>
            {
                // Returns false until the appointment form is visible, so the step runs again on a
                // later tick.
                Form form = Visible("AppointmentForm");
                if (form == null) return false;
                // The form's first TextBox takes the new subject, and its accept button saves it.
                form.Controls.OfType<TextBox>().First().Text = "Weekly sync moved";
                ((Button)form.AcceptButton).PerformClick();
                return true;
            }, main => App.Instance.GetAppointments().Single(a => a.OID == appt.OID).Subject == "Weekly sync moved");
            Assert.True(string.IsNullOrEmpty(hintWhileOpen), "the Edit button's hint lies over its open drop-down");
            // The stored item must still be the series pattern, showing that Edit series changed
            // the whole series and did not split off an occurrence.
            Assert.Equal((int)AppointmentType.Pattern, App.Instance.GetAppointments().Single(a => a.OID == appt.OID).AppointmentType);
        }

        [Fact]
        public void StartSelectsAndLoadsTheAgendaPage()
        {
            WithMainWindow(main =>
            {
                // The Today ribbon page must be selected, and the main tab control must show the
                // agenda module's page.
                RibbonPage agenda = Field<RibbonPage>(main, "ribbonPageToday");
                Assert.Same(agenda, Field<RibbonControl>(main, "ribbon").SelectedPage);
                Assert.Equal("ModuleAgenda", Field<DevExpress.XtraTab.XtraTabControl>(main, "xtraTabControlMain").SelectedTabPage.Name);
                // The page change ran: the agenda page hides the ribbon. (Its module's load finds no module type here,
                // where the entry assembly is the test host.)
                Assert.False(Field<RibbonControl>(main, "ribbon").Visible);
                return true;
            });
        }

        [Fact]
        public void StartMinimizedWindowComesBackWithOneTrayClick()
        {
            // StartMinimized is saved in the acting user's local config before the program starts.
            // The finally block sets it back so later starts in this fixture open normally.
            BLL.Config.UserLocalConfig config = App.Instance.GetActingUser().GetLocalConfig();
            config.StartMinimized = true;
            config.Save();
            bool? hiddenAtStart = null, shownAfterClick = null;
            // Ticks are counted only once the main window has a handle, because the && skips
            // ++ticks before then. On tick 2 the tray state is checked and the icon clicked. On
            // the next tick the first test raises ticks to 3 and fails, so the ticks == 3 branch
            // runs.
            int ticks = 0;
            try
            {
                StartTests.RunProgram((login, visibleMain) =>
                {
                    MainView main = Application.OpenForms.OfType<MainView>().FirstOrDefault();
                    if (main == null)
                    {
                        // Until the main window exists, the login window is answered with the test
                        // user's credentials.
                        if (login != null) StartTests.Enter(login, "alice", "secret");
                    }
                    else if (main.IsHandleCreated && ++ticks == 2)
                    {
                        // Shown and put into the tray by now; a left click on the tray icon.
                        hiddenAtStart = !main.Visible && !main.ShowInTaskbar;
                        // Calls the tray icon's private click handler directly, with the window's
                        // own NotifyIcon as sender and a single left click at 0,0.
                        typeof(MainView).GetMethod("notifyIcon1_MouseClick", BindingFlags.NonPublic | BindingFlags.Instance)
                            .Invoke(main, new object[] { Field<NotifyIcon>(main, "notifyIcon1"), new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0) });
                    }
                    else if (ticks == 3)
                    {
                        // Shown again means visible and back in the taskbar. Closing the window
                        // ends the program run.
                        shownAfterClick = main.Visible && main.ShowInTaskbar;
                        main.Close();
                    }
                });
            }
            finally
            {
                // The config is loaded again here instead of reusing the object saved before the
                // run.
                config = App.Instance.GetActingUser().GetLocalConfig();
                config.StartMinimized = false;
                config.Save();
            }
            Assert.True(hiddenAtStart, "the window did not start in the tray");
            Assert.True(shownAfterClick, "one left click on the tray icon did not bring the window back");
        }
    }
}
