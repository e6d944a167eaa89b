/*
 * Runs the note, task and contact modules of the main program against a real Firebird database in
 * a temporary directory, and drives them as the UI would. Modules are loaded by reflection onto
 * ribbon pages. Ribbon items are clicked by caption, editor controls are filled in, and private
 * handlers are invoked. xUnit creates one ModuleFixture for the whole class and shares it with
 * every test, so folders and the logged-in session carry over from test to test. Each test
 * therefore removes what it made. Modules store without waiting, so tests sleep or poll, and a
 * Relogin then proves the value reached the database.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BLL;
using BLL.Config;
using BLL.ModuleBase;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Xunit;

namespace Gartarel.Modules.Tests
{
    /// <summary>
    /// A database made through BLL with alice logged in and one open folder of each kind; store
    /// changes are handed to the modules as the main window does.
    /// </summary>
    public class ModuleFixture : IDisposable
    {
        /// <summary>
        /// A unique temporary directory that holds the database file. It is also passed to modules
        /// and views as their data directory.
        /// </summary>
        public readonly string Dir;
        /// <summary>
        /// Tests use these folders mainly for their OID and OidString. After a Relogin, the live
        /// folder objects are looked up again by OID through App.Instance.
        /// </summary>
        public NoteFolder Notes;
        public TaskFolder Tasks;
        public ContactFolder Contacts;

        public ModuleFixture()
        {
            // The "N" format gives 32 hex digits without hyphens, so each fixture gets its own
            // directory.
            Dir = Path.Combine(Path.GetTempPath(), "gartarel-modules-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Dir);
            // chmod 777 makes the directory readable, writable and searchable by every user.
            // WaitForExit makes sure the permissions are in place before the database file is
            // created. This requires a chmod executable on the path.
            Process.Start("chmod", "777 " + Dir).WaitForExit();
            string db = Path.Combine(Dir, "MODULES.FDB");
            // The data directory is set before the database is created, so App resolves its files
            // inside Dir.
            App.SetDataDirManually(Dir);
            User alice = TestSupport.TestDatabase.CreateWithAlice(db, "mod_test");
            // The folders are owned by the user object held by App.Instance, not by the object the
            // helper returned.
            User owner = App.Instance.GetUserById(alice.OID);
            Notes = (NoteFolder)ObjectFactory.CreateFolder(FolderTypes.NoteFolder, "Notes", owner);
            Tasks = (TaskFolder)ObjectFactory.CreateFolder(FolderTypes.TaskFolder, "Tasks", owner);
            Contacts = (ContactFolder)ObjectFactory.CreateFolder(FolderTypes.ContactFolder, "Contacts", owner);
            // Each AddFolder is waited on, so all three folders are in the database before Relogin
            // reads it back.
            foreach (Folder f in new Folder[] { Notes, Tasks, Contacts })
                App.Instance.AddFolder(f).Wait();
            Relogin();
        }

        /// <summary>Reads everything back from the database, logs alice in again and opens the folders.</summary>
        public void Relogin()
        {
            // Disconnecting drops the live connection so the load below reads from the database.
            // The data directory is set again after disconnecting.
            App.DisconnectDatabase();
            App.SetDataDirManually(Dir);
            // Wait blocks until the master data is loaded, so Login and the folder lookups after
            // it see the reloaded data.
            App.Instance.LoadMasterDataAsync().Wait();
            App.Instance.Login("alice", "secret");
            foreach (Folder f in new Folder[] { Notes, Tasks, Contacts })
                App.Instance.GetUserLocalConfig().CheckFolder(App.Instance.GetFolderById(f.OID), f.GetType().Name, true);
            // Forwards every store change to DoStoreChangedAndIncluded, which is how a new item
            // reaches a module's list.
            App.Instance.ObjectStoreChanged += (s, e) => App.Instance.DoStoreChangedAndIncluded(e);
        }

        public void Dispose()
        {
            // The connection is closed before the database is dropped. The recursive delete then
            // also removes any subdirectory that tests created under Dir.
            App.DisconnectDatabase();
            App.SetDataDirManually(Dir);
            new global::DAL.FirebirdServerDataLayer().DropDatabase(Path.Combine(Dir, "MODULES.FDB"));
            Directory.Delete(Dir, true);
        }
    }

    public partial class ModuleTests : IClassFixture<ModuleFixture>
    {
        /// <summary>
        /// Covers private instance fields and methods, because the tests read the modules' designer
        /// fields and call their event handlers.
        /// </summary>
        private static readonly BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        private readonly ModuleFixture fx;

        public ModuleTests(ModuleFixture fx)
        {
            this.fx = fx;
        }

        /// <summary>Loads a module by name and starts it on a ribbon page, as the main window does.</summary>
        private IRibbonPage Load(string name, out RibbonPage page)
        {
            // Passing true to GetType makes a missing or renamed module throw here instead of
            // returning null.
            IRibbonPage module = (IRibbonPage)Activator.CreateInstance(Assembly.Load("Gartarel").GetType("StandardModules." + name, true));
            RibbonControl ribbon = new RibbonControl();
            page = new RibbonPage();
            ribbon.Pages.Add(page);
            // The page is added to a ribbon before InitializeModule, and LoadData runs only after
            // initialisation.
            module.InitializeModule("en-US", page, fx.Dir);
            module.LoadData();
            return module;
        }

        private static void Click(RibbonPage page, string caption)
        {
            // Flattens the links of all groups on the page. First throws if no item has the
            // caption, and the first match wins when captions repeat.
            BarItem item = page.Groups.Cast<RibbonPageGroup>().SelectMany(g => g.ItemLinks.Cast<BarItemLink>()).Select(l => l.Item).First(i => i.Caption == caption);
            item.PerformClick();
        }

        private static T Field<T>(object o, string name)
        {
            // A missing field makes GetField return null, which fails with a
            // NullReferenceException. A field of another type fails the cast.
            return (T)o.GetType().GetField(name, Any).GetValue(o);
        }

        private static void Focus(GridView view, object row)
        {
            // Rows are compared by reference. A row that is not in the view leaves the focus
            // unchanged, and with duplicates the last match gets the focus.
            for (int i = 0; i < view.RowCount; i++)
                if (view.GetRow(i) == row)
                    view.FocusedRowHandle = i;
        }

        /// <summary>The modules store without waiting for the write: waits up to 5 s for the condition.</summary>
        private static bool Eventually(Func<bool> condition)
        {
            // 50 tries of 100 ms give the 5 s. The condition is checked once more after the loop,
            // so the result reflects the final state.
            for (int i = 0; i < 50 && !condition(); i++)
                System.Threading.Thread.Sleep(100);
            return condition();
        }

        private static Form Editor(string name, params object[] args)
        {
            // args are passed to the view's constructor. A null args array makes Activator pick
            // the parameterless constructor.
            return (Form)Activator.CreateInstance(Assembly.Load("Gartarel").GetType("Gartarel.Views." + name, true), args);
        }

        private static void Ok(Form editor)
        {
            // The form is shown first so its controls exist. The assertion fails if OK did not
            // accept the input.
            editor.Show();
            ((Button)editor.Controls["simpleButtonOk"]).PerformClick();
            Assert.Equal(DialogResult.OK, editor.DialogResult);
        }

        [Fact]
        public void NoteIsCreatedEditedAndDeletedThroughModuleNotes()
        {
            RibbonPage page;
            IRibbonPage module = Load("ModuleNotes", out page);
            Click(page, "New Note");
            // Single requires exactly one note in the folder, so the folder must be empty when the
            // test starts.
            FolderNoteItem note = App.Instance.GetNotes(new[] { fx.Notes.OidString }).Single();

            // The new note reaches the module's list through the store change.
            Assert.Contains(note, ((IEnumerable)Field<GridControl>(module, "gridControlNotes").DataSource).Cast<object>());
            GridView grid = Field<GridView>(module, "gridViewNotes");
            Focus(grid, note);
            Control memo = Field<Control>(module, "memoDescription");
            memo.Text = "Buy milk";
            // The memo never gets focus in the test, so its Leave handler is invoked directly to
            // commit the text.
            module.GetType().GetMethod("memoDescription_Leave", Any).Invoke(module, new object[] { memo, EventArgs.Empty });
            // The description is already set on the in-memory note, whatever the write's progress.
            Assert.Equal("Buy milk", note.Description);
            // The module stores the text without waiting for the write.
            System.Threading.Thread.Sleep(2000);
            // Reloading from the database shows whether the write actually landed.
            fx.Relogin();
            Assert.Equal("Buy milk", App.Instance.GetNotes(new[] { fx.Notes.OidString }).Single().Description);

            // The module is loaded again because Relogin replaced the objects it had shown.
            module = Load("ModuleNotes", out page);
            Click(page, "Delete");
            // Deletion completes asynchronously, so the empty folder is polled for.
            Assert.True(Eventually(() => !App.Instance.GetNotes(new[] { fx.Notes.OidString }).Any()));
        }

        [Fact]
        public void TaskIsCreatedAndEditedInTaskView4AndDeletedThroughModuleTasks()
        {
            // Wrapping null in an array passes one null argument to the constructor. A bare null
            // would make args itself null.
            using (Form editor = Editor("TaskView4", new object[] { null }))
            {
                editor.Controls["textEditSubject"].Text = "Write report";
                Ok(editor);
            }
            FolderTaskItem task = App.Instance.GetTasks(new[] { fx.Tasks.OidString }, true, true).Single();
            Assert.Equal("Write report", task.Subject);
            // The stored task is passed in, so the editor opens on it and OK updates it instead of
            // adding a second task.
            using (Form editor = Editor("TaskView4", task))
            {
                Assert.Equal("Write report", editor.Controls["textEditSubject"].Text);
                editor.Controls["textEditSubject"].Text = "Write final report";
                Ok(editor);
            }
            Assert.Equal("Write final report", App.Instance.GetTasks(new[] { fx.Tasks.OidString }, true, true).Single().Subject);

            RibbonPage page;
            IRibbonPage module = Load("ModuleTasks", out page);
            // Comparing the whole list checks that the module shows exactly this task, and the
            // very same instance.
            Assert.Equal(new object[] { task }, ((IEnumerable)Field<GridControl>(module, "gridControlTasks").DataSource).Cast<object>());
            GridView grid = Field<GridView>(module, "gridViewTasks");
            Focus(grid, task);
            Click(page, "Delete");
            Assert.True(Eventually(() => !App.Instance.GetTasks(new[] { fx.Tasks.OidString }, true, true).Any()));
        }

        [Fact]
        public void ContactIsCreatedAndEditedInContactViewShownAndDeletedThroughTheGridView()
        {
            using (Form editor = Editor("ContactView", null, null, null))
            {
                editor.Controls["textEditLastname"].Text = "Doe";
                editor.Controls["textEditEmail1Address"].Text = "jane@example.org";
                Ok(editor);
            }
            FolderContactItem contact = App.Instance.GetContacts(new[] { fx.Contacts.OidString }).Single();
            using (Form editor = Editor("ContactView", contact, null, null))
            {
                editor.Controls["textEditFirstname"].Text = "Jane";
                Ok(editor);
            }
            // Fullname is built as "last, first" from the two fields set in the two editor runs.
            Assert.Equal("Doe, Jane", App.Instance.GetContacts(new[] { fx.Contacts.OidString }).Single().Fullname);

            var view = (global::ContactControls.ContactBaseView)Activator.CreateInstance(Assembly.Load("Gartarel").GetType("ContactControls.ContactGridView", true));
            view.InitializeView(fx.Dir, new RibbonPage());
            view.LoadData(true);
            // LoadData(true) fills the grid with the one stored contact, compared as the same
            // instance.
            Assert.Equal(new[] { contact }, ((IEnumerable)Field<GridControl>(view, "gridControlContacts").DataSource).Cast<FolderContactItem>());
            Focus(Field<GridView>(view, "gridViewContacts"), contact);
            view.DeleteSelectedContacts();
            // The check runs without waiting after DeleteSelectedContacts.
            Assert.Empty(App.Instance.GetContacts(new[] { fx.Contacts.OidString }));
        }
    }
}
