/*
 * Builds agenda columns from the acting user's saved agenda configuration and checks what they
 * list. Helpers create the user's calendar folder on demand and add appointments, optionally as a
 * series described by a RecurrenceInfo XML string. The tests add items to the user's folders,
 * build AgendaViewConfig entries, turn them into column view models with ColumnViewModel.Create
 * and call LoadData before reading rows. Each test deletes what it added after its assertions,
 * because the folders are shared with the other tests of the class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BLL;
using BLL.Config;
using Gartarel.StandardModules.Agenda.ViewModels;
using StandardModules.Agenda;
using Xunit;

namespace Gartarel.Modules.Tests
{
    /// <summary>
    /// The agenda page's columns, made from the user's saved agenda as the page makes them (its
    /// WPF view does not load under Mono; the column view models do).
    /// </summary>
    public partial class ModuleTests
    {
        /// <summary>The user's calendar folder, made once (the folder rights are read at login).</summary>
        private ApptFolder Calendar()
        {
            // Any readable appointment folder is used. A new one is created only when the user has
            // none.
            ApptFolder calendar = (ApptFolder)App.Instance.GetFoldersWithTypeAndRight(typeof(ApptFolder), App.AccessRightTypes.Read).FirstOrDefault();
            if (calendar != null)
                return calendar;
            // Relogin runs before the lookup. Single then expects exactly one readable appointment
            // folder and throws otherwise.
            App.Instance.AddFolder(ObjectFactory.CreateFolder(FolderTypes.AppointmentFolder, "Calendar", App.Instance.GetActingUser())).Wait();
            fx.Relogin();
            return (ApptFolder)App.Instance.GetFoldersWithTypeAndRight(typeof(ApptFolder), App.AccessRightTypes.Read).Single();
        }

        private FolderApptItem Appointment(string subject, DateTime start, string recurPattern = null)
        {
            FolderApptItem appt = ObjectFactory.CreateFolderApptItem();
            appt.Subject = subject;
            appt.Start = start;
            appt.End = start.AddHours(1);
            // Only a series gets the type, the recurring flag and the pattern. A single
            // appointment keeps the values the factory gave it.
            if (recurPattern != null)
            {
                appt.AppointmentType = 1;
                appt.IsRecurrening = true;
                appt.RecurPattern = recurPattern;
            }
            // Calendar may create a folder and log in again the first time it is used, before the
            // item is added.
            appt.DesiredFolderIds = Calendar().OidString;
            appt.DesiredCatIds = "";
            // Waiting makes sure the appointment is stored before the caller reads its OID or
            // deletes it.
            App.Instance.AddAppointment(appt).Wait();
            return appt;
        }

        /// <summary>
        /// A new column of each kind takes the user's folders of that kind; saved with the others in
        /// the user's settings, it comes back as the same kind after a new login and lists the
        /// user's appointments, open tasks, notes and contacts.
        /// </summary>
        [Fact]
        public void SavedColumnsComeBackAndListTheUsersAppointmentsTasksNotesAndContacts()
        {
            // Only the id is kept, because the appointment is fetched again by id when it is
            // deleted.
            Guid dentistId = Appointment("Dentist", DateTime.Today.AddDays(1).AddHours(10)).OID;
            FolderTaskItem task = ObjectFactory.CreateFolderTaskItem();
            task.Subject = "Call Bob";
            task.DesiredFolderIds = fx.Tasks.OidString;
            App.Instance.AddTask(task).Wait();
            // A finished task is added so the test can check that the task column leaves it out.
            FolderTaskItem done = ObjectFactory.CreateFolderTaskItem();
            done.Subject = "Old errand";
            done.Finished = true;
            done.DesiredFolderIds = fx.Tasks.OidString;
            App.Instance.AddTask(done).Wait();
            FolderNoteItem note = ObjectFactory.CreateFolderNoteItem();
            note.Subject = "Shopping list";
            // The note is stored first and then linked to the notes folder in a second call. The
            // contact below is added the same way.
            App.Instance.AddNote(note).Wait();
            App.Instance.AddNoteToFolder(note, fx.Notes).Wait();
            FolderContactItem contact = ObjectFactory.CreateFolderContactItem();
            contact.Firstname = "Carol";
            contact.Lastname = "Agenda";
            App.Instance.AddContact(contact).Wait();
            App.Instance.AddContactToFolder(contact, fx.Contacts).Wait();

            // There is one config per column kind. The last one, made with no folder type, is
            // expected back as a mail config and builds the mail column.
            App.Instance.UserLocalConfig.AgendaViews = new List<AgendaViewConfig>
            {
                ColumnViewModel.NewConfig(typeof(ApptFolder), "Dates"),
                ColumnViewModel.NewConfig(typeof(TaskFolder), "Work"),
                ColumnViewModel.NewConfig(typeof(NoteFolder), "Ideas"),
                ColumnViewModel.NewConfig(typeof(ContactFolder), "People"),
                ColumnViewModel.NewConfig(null, "Mail"),
            };
            // The second column is minimized so the test can check that the flag survives saving
            // and a new login.
            App.Instance.UserLocalConfig.AgendaViews[1].IsMinimized = true;
            // Save runs before Relogin, so the configuration read afterwards has been through a
            // save and a new login.
            App.Instance.UserLocalConfig.Save();
            fx.Relogin();

            List<AgendaViewConfig> saved = App.Instance.UserLocalConfig.AgendaViews;
            Assert.Equal(new[] { "Dates", "Work", "Ideas", "People", "Mail" }, saved.Select(c => c.Name));
            Assert.True(saved[1].IsMinimized);
            Assert.Equal(new[] { -98 }, ((AgendaMailViewConfig)saved[4]).FolderIds);
            // Create picks the view model class from each config, and the expected list of types
            // that follows checks the choice.
            List<ColumnViewModel> columns = saved.Select(ColumnViewModel.Create).ToList();
            Assert.Equal(new[] { typeof(ColumnApptViewModel), typeof(ColumnTaskViewModel), typeof(ColumnNoteViewModel), typeof(ColumnContactViewModel), typeof(ColumnMailViewModel) },
                columns.Select(c => c.GetType()));
            // Only the first four columns load data. The mail column is built but not loaded.
            foreach (ColumnViewModel column in columns.Take(4))
                column.LoadData();

            // Single also checks that the appointment appears exactly once.
            ApptInstanceViewModel dentist = ((ColumnApptViewModel)columns[0]).ApptInstances.Single(a => a.Subject == "Dentist");
            Assert.Equal(DateTime.Today.AddDays(1).AddHours(10), dentist.Start);
            Assert.Contains(((ColumnTaskViewModel)columns[1]).Items.Cast<FolderItemViewModel>(), i => i.Text == "Call Bob");
            Assert.DoesNotContain(((ColumnTaskViewModel)columns[1]).Items.Cast<FolderItemViewModel>(), i => i.Text == "Old errand");
            Assert.Equal(new[] { "Shopping list" }, ((ColumnNoteViewModel)columns[2]).Items.Cast<FolderItemViewModel>().Select(i => i.Text));
            Assert.Contains(((ColumnContactViewModel)columns[3]).Items.Cast<FolderItemViewModel>(), i => i.FolderItem.OID == contact.OID);
            // Leaves alice's folders as they were for the other tests.
            App.Instance.DeleteAppointment(App.Instance.GetAppointmnetById(dentistId)).Wait();
            // ToList copies the tasks first, so the loop walks a fixed list while tasks are
            // deleted. The finished task is deleted as well.
            foreach (FolderTaskItem t in App.Instance.GetTasks(new[] { fx.Tasks.OidString }, true, true).ToList())
                App.Instance.DeleteTask(t).Wait();
            App.Instance.DeleteNote(App.Instance.GetNoteById(note.OID)).Wait();
            App.Instance.DeleteContact(App.Instance.GetContactById(contact.OID)).Wait();
        }

        /// <summary>
        /// A daily series gives one row per day of the column's range, among the single
        /// appointments in start order, with a group top at the first row of today, tomorrow and
        /// later; a series that ends before the range gives none.
        /// </summary>
        [Fact]
        public void AppointmentColumnListsEachOccurrenceInStartOrderGroupedByDay()
        {
            // The Start attribute uses a fixed month-first format with the invariant culture, so
            // the XML comes out the same under any culture.
            string seriesStart = DateTime.Today.AddHours(8).ToString("MM/dd/yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
            FolderApptItem standup = Appointment("Standup", DateTime.Today.AddHours(8),
                "<RecurrenceInfo Start=\"" + seriesStart + "\" Id=\"" + Guid.NewGuid() + "\" OccurrenceCount=\"30\" Range=\"1\" Type=\"0\" />");
            string oldStart = DateTime.Today.AddDays(-10).AddHours(7).ToString("MM/dd/yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
            // This series starts ten days back with three occurrences. The expected rows below
            // contain none of it, so all its occurrences must fall before today.
            FolderApptItem course = Appointment("Old course", DateTime.Today.AddDays(-10).AddHours(7),
                "<RecurrenceInfo Start=\"" + oldStart + "\" Id=\"" + Guid.NewGuid() + "\" OccurrenceCount=\"3\" Range=\"1\" Type=\"0\" />");
            // A single appointment tomorrow at noon, which falls between the series rows.
            FolderApptItem lunch = Appointment("Lunch", DateTime.Today.AddDays(1).AddHours(12));

            AgendaApptViewConfig config = (AgendaApptViewConfig)ColumnViewModel.NewConfig(typeof(ApptFolder), "Three days");
            // Three days give a range of today, tomorrow and the day after. The expected day
            // offsets are therefore 0, 1, 1 and 2: the series at 08:00 each day, and lunch at
            // 12:00 after tomorrow's 08:00 row.
            config.ShowNextDays = 3;
            ColumnApptViewModel column = (ColumnApptViewModel)ColumnViewModel.Create(config);
            column.LoadData();

            // Rows are filtered by subject, so other appointments in the calendar do not change
            // the lists being compared.
            List<ApptInstanceViewModel> rows = column.ApptInstances.Where(a => a.Subject == "Standup" || a.Subject == "Lunch" || a.Subject == "Old course").ToList();
            Assert.Equal(new[] { "Standup", "Standup", "Lunch", "Standup" }, rows.Select(r => r.Subject));
            Assert.Equal(new[] { 0, 1, 1, 2 }, rows.Select(r => (r.Start.Date - DateTime.Today).Days));
            Assert.True(column.ApptInstances[0].IsListTop);
            // The whole list, not only the filtered rows, must be in start order.
            Assert.Equal(column.ApptInstances.Select(r => r.Start).OrderBy(s => s), column.ApptInstances.Select(r => r.Start));
            // A row is a group top when it is the first row of its day. That holds for today's
            // series row, tomorrow's series row and the day after's, but not for lunch, which
            // follows tomorrow's series row.
            Assert.Equal(new[] { true, true, false, true }, rows.Select(r => r.IsGroupTop));
            foreach (FolderApptItem appt in new[] { standup, course, lunch })
                App.Instance.DeleteAppointment(appt).Wait();
        }

        /// <summary>
        /// Ticking a folder off a column changes its saved folders and its rows; the last ticked
        /// folder stays ticked.
        /// </summary>
        [Fact]
        public void ColumnFoldersAreTickedOnAndOffButNeverAllOff()
        {
            // A second task folder is added, so the column has one folder ticked and one not.
            TaskFolder other = (TaskFolder)ObjectFactory.CreateFolder(FolderTypes.TaskFolder, "Errands", App.Instance.GetActingUser());
            App.Instance.AddFolder(other).Wait();
            fx.Relogin();
            FolderTaskItem task = ObjectFactory.CreateFolderTaskItem();
            task.Subject = "Post office";
            task.DesiredFolderIds = other.OidString;
            App.Instance.AddTask(task).Wait();

            // The column starts with only the tasks folder ticked, so the task in the new folder
            // is left out.
            AgendaFolderItemConfig config = new AgendaFolderItemConfig { Name = "Work" };
            config.FolderIds.Add(fx.Tasks.OID);
            ColumnTaskViewModel column = (ColumnTaskViewModel)ColumnViewModel.Create(config);
            column.LoadData();
            Assert.DoesNotContain(column.Items.Cast<FolderItemViewModel>(), i => i.Text == "Post office");

            // Ticking reloads the rows and updates the config's folder ids at once, without
            // another LoadData call.
            column.AllFolders.Single(f => ((Folder)f.TheObject).OID == other.OID).IsChecked = true;
            Assert.Contains(column.Items.Cast<FolderItemViewModel>(), i => i.Text == "Post office");
            // Both sides are sorted, so the order of the ids does not matter.
            Assert.Equal(new[] { fx.Tasks.OID, other.OID }.OrderBy(g => g), config.FolderIds.OrderBy(g => g));

            column.AllFolders.Single(f => ((Folder)f.TheObject).OID == fx.Tasks.OID).IsChecked = false;
            // Unticking the last ticked folder is refused: it stays ticked and remains the
            // config's only folder.
            column.AllFolders.Single(f => ((Folder)f.TheObject).OID == other.OID).IsChecked = false;
            Assert.Equal(new[] { other.OID }, config.FolderIds);
            Assert.True(column.AllFolders.Single(f => ((Folder)f.TheObject).OID == other.OID).IsChecked);
            // One of the user's two task folders is ticked.
            Assert.Equal("1/2 folders", column.CurrentViewSettingsText);
            App.Instance.DeleteTask(task).Wait();
            // The folder is fetched again by id before it is deleted.
            App.Instance.DeleteFolder(App.Instance.GetFolderById(other.OID)).Wait();
        }
    }
}
