/*
 * Drives the calendar page of the main window through its ribbon items, reached by reflection, and
 * checks the stored appointments, views, grouping, menus, settings and reminders that result. Each
 * test seeds data through App.Instance where needed and then hands WithMainWindow a list of steps.
 * Every step gets the main window and returns true to move on, so a step that waits for a dialog
 * returns false until Visible finds it. Items that open an edit form are pressed through
 * BeginInvoke so the step returns before that form runs, and the next step fills it. The helpers
 * are internal static so the other test classes in the program collection can import them with
 * using static.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BLL;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraScheduler;
using Xunit;
using static Gartarel.Tests.EditorsPasteGroupingTests;

namespace Gartarel.Tests
{
    /// <summary>
    /// The main window's calendar page, driven from the program's start through the login and its ribbon items.
    /// </summary>
    [Collection("program")]
    public class CalendarRibbonTests : IClassFixture<StartFixture>
    {
        /// <summary>
        /// Covers public and non-public, instance and static members, so Field can reach the
        /// designer's private controls and the resource lookup further down can read static
        /// properties.
        /// </summary>
        private static readonly BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        /// <summary>
        /// Reads a field of the owner's runtime type by name and casts it. A misspelt name makes
        /// GetField return null and the call throw NullReferenceException, and a wrong T throws
        /// InvalidCastException, so a renamed designer field fails the test at once.
        /// </summary>
        internal static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, Any).GetValue(owner);
        }

        /// <summary>
        /// Clicks synchronously on the current tick, so the tick waits for the item's handler; the
        /// items that open a form go through BeginInvoke instead.
        /// </summary>
        private static void Click(Form main, string item)
        {
            Field<BarItem>(main, item).PerformClick();
        }

        /// <summary>Logs alice in and runs the steps on the main window, one a tick, until a step returns true; then closes it.</summary>
        internal static void WithMainWindow(params Func<Form, bool>[] steps)
        {
            // Index of the step still to pass. It only grows, so a step runs again on every tick
            // until it returns true and is never run after that.
            int next = 0;
            // The callback gets the login form and the main window as they currently exist. While
            // only the login is up it enters the credentials, then it runs the steps in order, and
            // once every step has passed it closes the main window; with neither form present a
            // tick does nothing.
            StartTests.RunProgram((login, main) =>
            {
                if (main == null && login != null)
                    StartTests.Enter(login, "alice", "secret");
                else if (main != null && next < steps.Length)
                {
                    if (steps[next](main)) next++;
                }
                else if (main != null)
                    main.Close();
            });
            // Fails when the run ended before every step returned true. For example, with three
            // steps and the window gone after the second, next is 2 where 3 is expected.
            Assert.Equal(steps.Length, next);
        }

        internal static Form Visible(string typeName)
        {
            // Returns the first shown form of exactly that class name among all open forms, or
            // null. Hidden forms are skipped, so a form that is created but not yet shown is not
            // returned.
            return Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name == typeName);
        }

        /// <summary>Presses the item (as the message loop would), then fills the edit form it opens and presses OK.</summary>
        private static Func<Form, bool>[] EditWith(string item, string subject)
        {
            // The first step posts the click and returns true at once, so its tick is not held
            // inside whatever the click opens. The second step returns false on later ticks until
            // the AppointmentForm is visible, then fills it and presses its accept button.
            return new Func<Form, bool>[]
            {
                main => { main.BeginInvoke((Action)(() => Click(main, item))); return true; },
                main =>
                {
                    Form form = Visible("AppointmentForm");
                    if (form == null) return false;
                    // Only the first TextBox among the form's direct children receives the
                    // subject, so the subject box has to stay first there.
                    form.Controls.OfType<TextBox>().First().Text = subject;
                    ((Button)form.AcceptButton).PerformClick();
                    return true;
                }
            };
        }

        private static ListView List(Form main)
        {
            object control = Field<SchedulerControl>(main, "schedulerControl1");
            // The appointment list is a non-public field named List on SchedulerControl itself,
            // read by reflection. Its rows carry either an Appointment or a TimeInterval in Tag,
            // as the lookups below rely on.
            return (ListView)typeof(SchedulerControl).GetField("List", Any).GetValue(control);
        }

        internal static Func<Form, bool> Select(string subject)
        {
            return main =>
            {
                // Switches the ribbon to the calendar page before looking. Returning false while
                // no matching row exists makes WithMainWindow retry on the next tick, so this also
                // waits for the appointment to appear in the list.
                Field<DevExpress.XtraBars.Ribbon.RibbonControl>(main, "ribbon").SelectedPage = Field<DevExpress.XtraBars.Ribbon.RibbonPage>(main, "ribbonPageCalendar");
                // The as-cast passes over rows tagged with a TimeInterval or with nothing. Only
                // the first match is taken, so duplicate subjects select a single row.
                ListViewItem item = List(main).Items.Cast<ListViewItem>().FirstOrDefault(i => (i.Tag as Appointment)?.Subject == subject);
                if (item != null) item.Selected = true;
                return item != null;
            };
        }

        /// <summary>Stores an appointment of an hour (today at 12:00 unless a start is given) in the first calendar folder, a series where a recurrence is given.</summary>
        internal static FolderApptItem AddAppointment(string subject, string reminder = null, DateTime? start = null, RecurrenceInfo recurrence = null)
        {
            FolderApptItem appt = ObjectFactory.CreateFolderApptItem();
            appt.Subject = subject;
            // Noon of the current day unless a start is given, and End always follows one hour
            // later; for example, a start of 09:00 gives 09:00 to 10:00.
            appt.Start = start ?? DateTime.Today.AddHours(12);
            appt.End = appt.Start.AddHours(1);
            if (recurrence != null)
            {
                // A series is marked by AppointmentType Pattern together with the recurrence
                // serialized to XML by the DevExpress persistence helper. Without a recurrence the
                // type keeps its default.
                appt.AppointmentType = (int)AppointmentType.Pattern;
                appt.RecurPattern = new DevExpress.XtraScheduler.Xml.RecurrenceInfoXmlPersistenceHelper(recurrence).ToXml();
            }
            // Files the item in the first ApptFolder that App returns; First throws when the user
            // has no appointment folder.
            appt.DesiredFolderIds = App.Instance.GetFolders().OfType<ApptFolder>().First().OidString;
            appt.DesiredCatIds = "";
            appt.CurrentUserReminder = reminder;
            // Waits for the store so that a window started afterwards loads the item together with
            // the rest of the data.
            App.Instance.AddAppointment(appt).Wait();
            return appt;
        }

        [Fact]
        public void NewAppointmentIsStoredInTheUsersCalendar()
        {
            WithMainWindow(EditWith("barButtonItemNewCalItem", "Dentist"));
            FolderApptItem stored = App.Instance.GetAppointments().Single(a => a.Subject == "Dentist");
            // Single also fails if the new item ended up in more than one folder.
            Assert.Equal("Calendar", stored.GetFolders().Single().Name);
        }

        [Fact]
        public void EditAndDeleteWorkOnTheSelectedAppointment()
        {
            FolderApptItem appt = AddAppointment("Lunch");
            // The order is select, edit and rename, wait for the store, select again and delete.
            // The list row is looked up again by its new subject because the rename changed what
            // the first select matched on.
            var steps = new List<Func<Form, bool>> { Select("Lunch") };
            steps.AddRange(EditWith("barButtonItemCalItemEdit", "Lunch with Bob"));
            // Returns false while the rename has not yet reached the store, so the following
            // select only runs after the save.
            steps.Add(main => App.Instance.GetAppointments().Single(a => a.OID == appt.OID).Subject == "Lunch with Bob");
            steps.Add(Select("Lunch with Bob"));
            // Delete is clicked directly on the tick; the assertion after the window has closed
            // checks that the OID is gone from the store.
            steps.Add(main => { Click(main, "barButtonItemDeleteAppt"); return true; });
            WithMainWindow(steps.ToArray());
            Assert.DoesNotContain(App.Instance.GetAppointments(), a => a.OID == appt.OID);
        }

        [Fact]
        public void NavigationViewAndGroupItemsChangeTheCalendar()
        {
            FolderApptItem appt = AddAppointment("Planning");
            WithMainWindow(main =>
            {
                SchedulerControl calendar = Field<SchedulerControl>(main, "schedulerControl1");
                // The user's first view: the day view of this week.
                DateTime start = calendar.Start;
                Assert.Equal(7, (calendar.ActiveView.GetVisibleIntervals().End - start).TotalDays);
                // Forward and backward move by the seven days shown: one step forward from start,
                // then two back, lands a week before start, and Today returns to the first Start.
                Click(main, "viewNavigatorForwardItem1");
                Assert.Equal(start.AddDays(7), calendar.Start);
                Click(main, "viewNavigatorBackwardItem1");
                Click(main, "viewNavigatorBackwardItem1");
                Assert.Equal(start.AddDays(-7), calendar.Start);
                Click(main, "viewNavigatorTodayItem1");
                Assert.Equal(start, calendar.Start);

                // A chosen view stays while the user moves on.
                Click(main, "viewSelectorItem3");
                Click(main, "viewNavigatorForwardItem1");
                Assert.Equal(SchedulerViewType.Week, calendar.ActiveViewType);
                Assert.Equal(start.AddDays(7), calendar.Start);
                // Zooming out doubles the shown span of the week view from 7 to 14 days, and
                // zooming in brings it back to 7.
                Click(main, "viewNavigatorZoomOutItem1");
                TimeIntervalCollection shown = calendar.ActiveView.GetVisibleIntervals();
                Assert.Equal(14, (shown.End - shown.Start).TotalDays);
                Click(main, "viewNavigatorZoomInItem1");
                shown = calendar.ActiveView.GetVisibleIntervals();
                Assert.Equal(7, (shown.End - shown.Start).TotalDays);
                Click(main, "barButtonItemMonth");
                Assert.Equal(SchedulerViewType.Month, calendar.ActiveViewType);

                // Date grouping turns on list groups and clears the None check.
                Click(main, "iGroupDate");
                Assert.Equal(SchedulerGroupType.Date, calendar.GroupType);
                Assert.True(List(main).ShowGroups);
                Assert.False(Field<BarCheckItem>(main, "iGroupNone").Checked);
                // Today is pressed first so that today's noon Planning appointment is within the
                // shown range when folder grouping is checked.
                Click(main, "viewNavigatorTodayItem1");
                Click(main, "barButtonItemGroupFolder");
                Assert.Equal(SchedulerGroupType.Resource, calendar.GroupType);
                ListViewItem planning = List(main).Items.Cast<ListViewItem>().Single(i => ((Appointment)i.Tag).Subject == "Planning");
                // With resource grouping, the group header of each row is the display name of the
                // appointment's folder.
                Assert.Equal(appt.GetFolders().Single().ResourceDisplayName, planning.Group.Header);
                Click(main, "iGroupNone");
                Assert.Equal(SchedulerGroupType.None, calendar.GroupType);
                return true;
            });
        }

        [Fact]
        public void RightClickShowsTheMenuWithFoldersAndCategories()
        {
            AddAppointment("Meeting");
            var menus = new List<SchedulerPopupMenu>();
            WithMainWindow(Select("Meeting"), main =>
            {
                SchedulerControl calendar = Field<SchedulerControl>(main, "schedulerControl1");
                // Subscribed inside the step, so only the two menus shown below are captured, in
                // the order they are shown.
                calendar.PreparePopupMenu += (s, e) => menus.Add(e.Menu);
                ListView list = List(main);
                // The non-public ShowMenu takes a point within the control. A point 5,5 inside the
                // selected row's top-left corner gives the appointment menu as menus[0], and a
                // point 5 pixels above the list's bottom edge gives the menu for empty space as
                // menus[1].
                MethodInfo showMenu = typeof(SchedulerControl).GetMethod("ShowMenu", Any);
                showMenu.Invoke(calendar, new object[] { list.SelectedItems[0].Bounds.Location + new System.Drawing.Size(5, 5) });
                showMenu.Invoke(calendar, new object[] { new System.Drawing.Point(5, list.Height - 5) });
                return true;
            });
            // Reads the FOLDERS and CATEGORY captions from the static properties of
            // Gartarel.Resources.Strings in the views' assembly, so the expected items follow the
            // resources.
            Func<string, string> text = key => (string)typeof(Views.MainView).Assembly.GetType("Gartarel.Resources.Strings").GetProperty(key, Any).GetValue(null);
            string[] onAppointment = menus[0].Items.Select(i => i.Caption).ToArray();
            // The appointment menu must hold exactly these seven items in this order; the
            // empty-space menu only has to contain New Appointment.
            Assert.Equal(new[] { "Open", "Delete", text("FOLDERS"), text("CATEGORY"), "New Appointment", "New All Day Event", "New Recurring Appointment" }, onAppointment);
            Assert.Contains("New Appointment", menus[1].Items.Select(i => i.Caption));
        }

        [Fact]
        public void CategoryGivenByRightClickColoursTheAppointmentAtOnce()
        {
            AddAppointment("Workshop");
            Category category = ObjectFactory.CreateCategory();
            category.Name = "Training";
            category.Color = System.Drawing.Color.Orange;
            category.FolderType = FolderTypes.Appointments;
            // An orange category of the Appointments folder type is stored before the window
            // starts, so it is there when the menu is built.
            App.Instance.AddCategorie(category).Wait();
            var menus = new List<SchedulerPopupMenu>();
            System.Drawing.Color shown = System.Drawing.Color.Empty;
            WithMainWindow(Select("Workshop"), main =>
            {
                SchedulerControl calendar = Field<SchedulerControl>(main, "schedulerControl1");
                calendar.PreparePopupMenu += (s, e) => menus.Add(e.Menu);
                typeof(SchedulerControl).GetMethod("ShowMenu", Any).Invoke(calendar, new object[] { List(main).SelectedItems[0].Bounds.Location + new System.Drawing.Size(5, 5) });
                // Category → Training, as the user's click on it.
                menus[0].Items.OfType<DevExpress.Utils.Menu.DXSubMenuItem>().SelectMany(m => m.Items).OfType<DevExpress.Utils.Menu.DXMenuCheckItem>().Single(i => i.Caption == "Training").OnClick();
                // The row's colour is read on the same tick right after the click, so the colour
                // must be applied without waiting for a later reload.
                shown = List(main).Items.Cast<ListViewItem>().Single(i => (i.Tag as Appointment)?.Subject == "Workshop").BackColor;
                return true;
            });
            // Compared through ToArgb, because Color.Equals also compares whether a colour is a
            // named one.
            Assert.Equal(System.Drawing.Color.Orange.ToArgb(), shown.ToArgb());
        }

        [Fact]
        public void CalendarSettingsGiveTheDayViewItsCellsAndANewAppointmentItsReminder()
        {
            TimeInterval[] cells = null;
            // The assertions expect indices 8 and 17 to give a day from 08:00 to 17:00, with
            // 15-minute cells and a one-hour default reminder. OK saves the settings before the
            // later steps run.
            var steps = new List<Func<Form, bool>>(Opening("iOptions", "UserLocalConfigView", form =>
            {
                Field<ComboBoxEdit>(form, "comboBoxEditTimeRangeStart").SelectedIndex = 8;
                Field<ComboBoxEdit>(form, "comboBoxEditTimeRangeEnd").SelectedIndex = 17;
                Field<ComboBoxEdit>(form, "comboBoxEditPartition").SelectedItem = "15";
                Field<ComboBoxEdit>(form, "comboBoxEditDefaultReminder").SelectedItem = "1 hour";
                Field<SimpleButton>(form, "simpleButtonOk").PerformClick();
            }));
            steps.Add(main =>
            {
                // The empty time cells of a day to come, in the day view.
                Click(main, "viewSelectorItem1");
                for (int i = 0; i < 5; i++) Click(main, "viewNavigatorForwardItem1");
                // The rows tagged with a TimeInterval are the time cells. They are grouped by date
                // and only the last date's cells are kept.
                cells = List(main).Items.Cast<ListViewItem>().Select(i => i.Tag).OfType<TimeInterval>().GroupBy(c => c.Start.Date).Last().ToArray();
                return true;
            });
            steps.AddRange(EditWith("barButtonItemNewCalItem", "Planning call"));
            WithMainWindow(steps.ToArray());
            // 08:00 to 17:00 in 15-minute cells gives 9 hours × 4 = 36 cells.
            Assert.Equal(36, cells.Length);
            Assert.Equal(TimeSpan.FromHours(8), cells.First().Start.TimeOfDay);
            Assert.Equal(TimeSpan.FromHours(17), cells.Last().End.TimeOfDay);
            Assert.All(cells, c => Assert.Equal(TimeSpan.FromMinutes(15), c.Duration));
            FolderApptItem stored = App.Instance.GetAppointments().Single(a => a.Subject == "Planning call");
            // The default reminder is stored as RemindTime's XML for an offset of -60 measured
            // against the new item's own start.
            Assert.Equal(RemindTime.GetXmlString(true, new RemindTime(-60), stored.Start), stored.CurrentUserReminder);
        }

        [Fact]
        public void DueReminderOfAnAppointmentPopsUpAndIsDismissed()
        {
            // The offset is 24 times the -60 that the settings test pairs with one hour, set
            // against today's noon, so the reminder is expected to be due as soon as the window
            // starts.
            FolderApptItem appt = AddAppointment("Standup", RemindTime.GetXmlString(true, new RemindTime(-1440), DateTime.Today.AddHours(12)));

            // The first step waits tick by tick until the RemindersForm is shown. The second
            // presses its Dismiss button, found by its text among the form's direct children.
            WithMainWindow(main => Visible("RemindersForm") != null, main =>
            {
                Visible("RemindersForm").Controls.OfType<Button>().First(b => b.Text == "Dismiss").PerformClick();
                return true;
            });
            // Dismissing must leave the stored reminder null or empty.
            Assert.True(string.IsNullOrEmpty(App.Instance.GetAppointments().Single(a => a.OID == appt.OID).CurrentUserReminder));
        }
    }
}
