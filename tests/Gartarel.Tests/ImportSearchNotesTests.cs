/*
 * Starts the program's main window through WithMainWindow and drives it by reflection: private
 * fields, ribbon items, buttons and event handlers. The scenarios are notes typed one after
 * another, a vCard import into a folder, Search from the calendar page, and two imports of another
 * data folder's database. The steps handed to WithMainWindow return false to be called again and
 * true to move on, as the counters inside them rely on. OpenFolder creates a folder for the acting
 * user and marks it in her local config before a window starts; Module selects a ribbon page and
 * returns the module it loads. OldDataFolder and UseDataFolder switch the database between data
 * folders, and the old databases are dropped in finally blocks.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BLL;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraGrid;
using DevExpress.XtraScheduler;
using Gartarel.Views;
using Xunit;
using static Gartarel.Tests.CalendarRibbonTests;

namespace Gartarel.Tests
{
    /// <summary>
    /// The main window from the program's start: new notes, contact imports, Search and the import of another
    /// database.
    /// </summary>
    [Collection("program")]
    public class ImportSearchNotesTests : IClassFixture<StartFixture>
    {
        /// <summary>
        /// Public and non-public instance members, enough to reach the private fields and handlers
        /// of forms and modules. Static members are not included, which is why the static
        /// OpenImportedFolders lookup passes its own flags.
        /// </summary>
        private static readonly BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        /// <summary>A folder of alice's, opened in her settings as the program opens a folder it creates.</summary>
        internal static T OpenFolder<T>(FolderTypes type, string name) where T : Folder
        {
            // The folder is created for the acting user and added with Wait, so it exists in the
            // store before the local config refers to it.
            T folder = (T)ObjectFactory.CreateFolder(type, name, App.Instance.GetActingUser());
            App.Instance.AddFolder(folder).Wait();
            // The folder is checked in alice's local config under the type's name. The config is
            // saved at once, so the setting is in place before the main window starts.
            App.Instance.GetUserLocalConfig().CheckFolder(folder, typeof(T).Name, true);
            App.Instance.GetUserLocalConfig().Save();
            return folder;
        }

        /// <summary>Selects the module's ribbon page, which loads the module, and hands the module on.</summary>
        internal static object Module(Form main, string page)
        {
            // The module loader looks in the entry assembly, here the test host: it is handed the program's.
            typeof(MainView).GetField("standardModuleAssembly", Any).SetValue(main, typeof(MainView).Assembly);
            // The page is a field of the main window named by the caller. Selecting it loads the
            // module, which the page's Tag then holds.
            RibbonPage ribbonPage = Field<RibbonPage>(main, page);
            Field<RibbonControl>(main, "ribbon").SelectedPage = ribbonPage;
            return ribbonPage.Tag;
        }

        private static string[] ContactsListed(Form main)
        {
            object table = Field<object>(Module(main, "ribbonPageContacts"), "gridView");
            // The grid's data source is enumerated as FolderContactItem and reduced to last names,
            // which is all the tests compare.
            return ((IEnumerable)Field<GridControl>(table, "gridControlContacts").DataSource).Cast<FolderContactItem>().Select(c => c.Lastname).ToArray();
        }

        [Fact]
        public void NotesTypedOneAfterTheOtherKeepTheirTexts()
        {
            NoteFolder folder = OpenFolder<NoteFolder>(FolderTypes.NoteFolder, "Jottings");
            string[] texts = { "First", "Second", "Third" };
            int typed = 0;
            WithMainWindow(main =>
            {
                object module = Module(main, "ribbonPageNotes");
                // Each call of this step clicks New and types the next of the three texts, so the
                // step runs three times before it returns true.
                Field<BarItem>(module, "bbi_new").PerformClick();
                Field<Control>(module, "memoDescription").Text = texts[typed++];
                if (typed == texts.Length)
                    module.GetType().GetMethod("memoDescription_Leave", Any).Invoke(module, new object[] { null, EventArgs.Empty });
                return typed == texts.Length;
            });
            // The notes of the folder are read from the store and sorted. "First", "Second" and
            // "Third" are already in alphabetical order, so the sorted list must equal texts.
            Assert.Equal(texts, App.Instance.GetNotes(new[] { folder.OidString }).Select(n => n.Description).OrderBy(s => s));
        }

        [Fact]
        public void VCardImportAssignedToAllShowsTheContactsAtOnceAndAfterARestart()
        {
            ContactFolder folder = OpenFolder<ContactFolder>(FolderTypes.ContactFolder, "Birds");
            // A unique file name in the temp folder; the file is deleted after both window runs.
            string file = Path.Combine(Path.GetTempPath(), "i48-" + Guid.NewGuid().ToString("N") + ".vcf");
            File.WriteAllText(file, "BEGIN:VCARD\r\nVERSION:3.0\r\nN:Vogel;Vera;;;\r\nFN:Vera Vogel\r\nEND:VCARD\r\n" +
                "BEGIN:VCARD\r\nVERSION:3.0\r\nN:Kranich;Karl;;;\r\nFN:Karl Kranich\r\nEND:VCARD\r\n");
            string[] atOnce = null, afterRestart = null;
            VCFImportView view = null;
            int waits = 0;
            WithMainWindow(main =>
            {
                // Listing the contacts first opens the contacts module, so it is loaded before the
                // import window is shown.
                ContactsListed(main);
                view = new VCFImportView { m_strFileName = file };
                view.Show();
                Field<DevExpress.XtraEditors.CheckEdit>(view, "CCHECK_IMPORT").Checked = true;
                Field<DevExpress.XtraEditors.CheckEdit>(view, "CCHECK_ALL").Checked = true;
                DevExpress.XtraEditors.LookUpEdit folders = Field<DevExpress.XtraEditors.LookUpEdit>(view, "CC_FOLDERS");
                // ItemIndex is set to the index of the lookup row whose NAME equals the folder's
                // display name.
                folders.ItemIndex = ((DataTable)folders.Properties.DataSource).Rows.Cast<DataRow>().ToList().FindIndex(r => (string)r["NAME"] == folder.ResourceDisplayName);
                // The user's choice closes the drop-down list.
                ComboBox list = folders.Controls.OfType<ComboBox>().Single();
                // OnDropDownClosed is protected, so it is invoked by reflection on the editor's
                // single inner ComboBox.
                list.GetType().GetMethod("OnDropDownClosed", Any).Invoke(list, new object[] { EventArgs.Empty });
                // The Import click is queued with BeginInvoke. The step returns first and the
                // window keeps processing messages while the import runs; later steps poll for the
                // result.
                main.BeginInvoke((Action)(() => Field<DevExpress.XtraEditors.SimpleButton>(view, "CB_IMPORT").PerformClick()));
                return true;
            }, main =>
            {
                atOnce = ContactsListed(main);
                // Polls until two contacts are listed, giving up after 20 calls so the asserts
                // report whatever is shown.
                return atOnce.Length == 2 || ++waits == 20;
            }, main =>
            {
                // After an earlier program run in this test process the progress view's await does not come back
                // to this thread (the program runs once a process): it is closed here, as is a message of the import.
                foreach (Form progress in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "VCFImportProgressView" || f.GetType().Name.Contains("MessageBox")).ToList())
                    progress.Close();
                view.Close();
                return true;
            });
            // A second WithMainWindow call starts the window anew. The contacts listed there were
            // read back from storage, not kept from the first run.
            WithMainWindow(main => { afterRestart = ContactsListed(main); return true; });
            File.Delete(file);
            // Sorted, "Kranich" comes before "Vogel", matching the expected order.
            Assert.Equal(new[] { "Kranich", "Vogel" }, atOnce.OrderBy(s => s));
            Assert.Equal(new[] { "Kranich", "Vogel" }, afterRestart.OrderBy(s => s));
        }

        [Fact]
        public void SearchFromTheCalendarPageFindsATaskAndShowsANotesText()
        {
            FolderTaskItem task = ObjectFactory.CreateFolderTaskItem();
            task.Subject = "Call the plumber";
            // DesiredFolderIds takes the new task folder's OidString, placing the task in the
            // Chores folder.
            task.DesiredFolderIds = OpenFolder<TaskFolder>(FolderTypes.TaskFolder, "Chores").OidString;
            App.Instance.AddTask(task).Wait();
            FolderNoteItem note = ObjectFactory.CreateFolderNoteItem();
            note.Description = "plumber's number";
            App.Instance.AddNote(note).Wait();
            // The note is first added on its own and then put into the Numbers folder; each call
            // is awaited with Wait.
            App.Instance.AddNoteToFolder(note, OpenFolder<NoteFolder>(FolderTypes.NoteFolder, "Numbers")).Wait();

            string[] found = null;
            WithMainWindow(main =>
            {
                // The calendar page is selected so that Search is started from it.
                Field<RibbonControl>(main, "ribbon").SelectedPage = Field<RibbonPage>(main, "ribbonPageCalendar");
                // The Search click is queued so this step can return. The next step polls until
                // the search window is visible.
                main.BeginInvoke((Action)(() => Field<BarItem>(main, "barButtonItemSearch").PerformClick()));
                return true;
            }, main =>
            {
                Form search = Visible("SearchView");
                // Returning false while Visible finds no SearchView makes the step run again on a
                // later call.
                if (search == null) return false;
                Field<Control>(search, "textEditSearch").Text = "plumber";
                Field<DevExpress.XtraEditors.SimpleButton>(search, "simpleButtonSearch").PerformClick();
                found = Field<ListBox>(search, "listBoxResults").Items.Cast<object>().Select(o => o.ToString()).ToArray();
                search.Close();
                return true;
            });
            // Sorted, the "Note: …" entry comes before the "Task: …" entry, so both the task
            // subject and the note text must have been found.
            Assert.Equal(new[] { "Note: plumber's number", "Task: Call the plumber" }, found.OrderBy(s => s));
        }

        /// <summary>An older data folder of alice, left open: her own database with a calendar and the appointment today at 11:00.</summary>
        private static string OldDataFolder(string subject, out string oldDb)
        {
            string oldDir = Path.Combine(Path.GetTempPath(), "i48-old-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(oldDir);
            System.Diagnostics.Process.Start("chmod", "777 " + oldDir).WaitForExit();
            // The path of the old database file is handed back to the caller, which drops it in
            // its finally block.
            oldDb = Path.Combine(oldDir, "OLD.FDB");
            // The current database is disconnected before the data directory is changed, so
            // CreateWithAlice builds the new database in the old folder.
            App.DisconnectDatabase();
            App.SetDataDirManually(oldDir);
            User oldAlice = TestSupport.TestDatabase.CreateWithAlice(oldDb, "i48_old");
            // The calendar folder belongs to the old database's alice, looked up by her OID.
            App.Instance.AddFolder(ObjectFactory.CreateFolder(FolderTypes.AppointmentFolder, "Old calendar", App.Instance.GetUserById(oldAlice.OID))).Wait();
            // The appointment is added at today's date plus 11 hours, that is at 11:00.
            AddAppointment(subject, null, DateTime.Today.AddHours(11));
            return oldDir;
        }

        /// <summary>alice's session in the data folder (null: the program's own), as the program's start opens it.</summary>
        private static void UseDataFolder(string dir)
        {
            // The order matters: disconnect, choose the data directory, reload the login session,
            // load master data and only then log alice in.
            App.DisconnectDatabase();
            // A null dir selects the WindowsUser data directory mode, the program's own folder.
            // Any other value is set as a manual data directory.
            if (dir == null) App.DataDirMode = App.DataDirModes.WindowsUser; else App.SetDataDirManually(dir);
            App.ReloadLoginSession();
            App.Instance.LoadMasterDataAsync().Wait();
            App.Instance.Login("alice", "secret");
        }

        [Fact]
        public void AppointmentsOfAnImportedDataFolderShowAtOnce()
        {
            string oldDb;
            string oldDir = OldDataFolder("Imported meeting", out oldDb);
            // Back in the program's own data folder, the session is reloaded without a login,
            // leaving the login to the window's start.
            App.DisconnectDatabase();
            App.DataDirMode = App.DataDirModes.WindowsUser;
            App.ReloadLoginSession();

            string[] shown = null;
            bool clicked = false;
            try
            {
                // After an earlier import (its reload of the master data) a right-click on an appointment of her own
                // calendar reads the acting user anew.
                WithMainWindow(main => { App.Instance.LoadMasterDataAsync().Wait(); return true; }, Select("Review"), main =>
                {
                    SchedulerControl calendar = Field<SchedulerControl>(main, "schedulerControl1");
                    // The scheduler's private List field holds a ListView. The menu is shown 5
                    // pixels right of and below the selected item's top-left corner, a point
                    // inside the item.
                    ListView list = (ListView)typeof(SchedulerControl).GetField("List", Any).GetValue(calendar);
                    typeof(SchedulerControl).GetMethod("ShowMenu", Any).Invoke(calendar, new object[] { list.SelectedItems[0].Bounds.Location + new System.Drawing.Size(5, 5) });
                    // clicked is set only after the menu item's click has run. The last step waits
                    // for it before reading the calendar.
                    main.BeginInvoke((Action)(() => { Field<BarItem>(main, "barButtonItem21").PerformClick(); clicked = true; }));
                    return true;
                }, main =>
                {
                    Form import = Visible("GartarelImportView");
                    if (import == null) return false;
                    // What its Import button does; the button awaits the import, and after an earlier program run in
                    // this test process an await does not come back to this thread (the program runs once a process).
                    System.Collections.Generic.HashSet<Guid> before = new System.Collections.Generic.HashSet<Guid>(App.Instance.GetFolders().Select(f => f.OID));
                    BLL.Utilities.Install.ImportClientDatabase(oldDir, 0m);
                    App.Instance.LoadMasterDataAsync().Wait();
                    // OpenImportedFolders is private and static, so it is found with NonPublic and
                    // Static flags and invoked with a null target.
                    typeof(ProgressView).GetMethod("OpenImportedFolders", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { before });
                    import.Close();
                    return true;
                }, main =>
                {
                    // Once the item's handler has reloaded the calendar after its window.
                    if (!clicked) return false;
                    // The subjects are taken from the scheduler storage's appointments, which is
                    // what the calendar shows.
                    shown = Field<SchedulerStorage>(main, "schedulerStorage1").Appointments.Items.Select(a => a.Subject).ToArray();
                    return true;
                });
            }
            finally
            {
                // The old database is dropped in finally, so it is removed even when a step or
                // assert throws.
                new global::DAL.FirebirdServerDataLayer().DropDatabase(oldDb);
            }
            Assert.Contains("Imported meeting", shown);
        }

        [Fact]
        public void AppointmentImportedAgainIntoAShownCalendarShowsAtOnce()
        {
            string oldDb;
            string oldDir = OldDataFolder("Kick-off", out oldDb);
            // Imported once, as the import window does it: its calendar is open in alice's window.
            UseDataFolder(null);
            System.Collections.Generic.HashSet<Guid> before = new System.Collections.Generic.HashSet<Guid>(App.Instance.GetFolders().Select(f => f.OID));
            BLL.Utilities.Install.ImportClientDatabase(oldDir, 0m);
            App.Instance.LoadMasterDataAsync().Wait();
            typeof(ProgressView).GetMethod("OpenImportedFolders", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { before });
            // The local config is saved so the opened imported calendar is still open in the later
            // window.
            App.Instance.GetUserLocalConfig().Save();
            // Then a second appointment there, imported from the window that shows the first.
            UseDataFolder(oldDir);
            AddAppointment("Follow-up", null, DateTime.Today.AddHours(14));
            // The program's own data folder is reloaded without a login before the window starts.
            App.DisconnectDatabase();
            App.DataDirMode = App.DataDirModes.WindowsUser;
            App.ReloadLoginSession();

            string[] shown = null;
            int waits = 0;
            try
            {
                WithMainWindow(Select("Kick-off"), main =>
                {
                    main.BeginInvoke((Action)(() => Field<BarItem>(main, "barButtonItem21").PerformClick()));
                    return true;
                }, main =>
                {
                    Form import = Visible("GartarelImportView");
                    if (import == null) return false;
                    // What its Import button does (see the test above).
                    BLL.Utilities.Install.ImportClientDatabase(oldDir, 0m);
                    App.Instance.LoadMasterDataAsync().Wait();
                    import.Close();
                    return true;
                }, main =>
                {
                    shown = Field<SchedulerStorage>(main, "schedulerStorage1").Appointments.Items.Select(a => a.Subject).ToArray();
                    // Polls until "Follow-up" is shown, giving up after 50 calls so the assert
                    // reports what the calendar holds.
                    return shown.Contains("Follow-up") || ++waits == 50;
                });
            }
            finally
            {
                new global::DAL.FirebirdServerDataLayer().DropDatabase(oldDb);
            }
            Assert.Contains("Follow-up", shown);
        }
    }
}
