/*
 * These tests extend ModuleTests, so they share its fixture and helpers. They cover store changes
 * that arrive from worker threads, the contacts module falling back from the split view to the
 * table, the category editor, and importing an older data folder. Some store changes are
 * marshalled to the UI thread through Invoke. Waits here therefore pump the message loop with
 * Application.DoEvents instead of only sleeping. The import test switches the application to a
 * second database and back before it drives the import view. Its finally block closes the imported
 * folder and drops that database.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BLL;
using BLL.Config;
using BLL.ModuleBase;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Gartarel.Views;
using StandardModules;
using Xunit;

namespace Gartarel.Modules.Tests
{
    public partial class ModuleTests
    {
        /// <summary>Lets the UI thread run (store changes of worker threads come through Invoke) until the condition holds, up to 5 s.</summary>
        private static bool Pumping(Func<bool> condition)
        {
            // Uses the same 50 × 100 ms budget as Eventually. DoEvents runs the queued Invoke
            // calls, which a plain sleep on the UI thread would keep waiting.
            for (int i = 0; i < 50 && !condition(); i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(100);
            }
            return condition();
        }

        /// <summary>Deletes the items one after another, as the program does: the store takes one change at a time.</summary>
        private static void DeleteEach<T>(Func<T, System.Threading.Tasks.Task> delete, params T[] items)
        {
            foreach (T item in items)
            {
                // Each delete is started only after the previous one has completed. A delete that
                // does not complete within 5 s fails the assertion.
                System.Threading.Tasks.Task deleting = delete(item);
                Assert.True(Pumping(() => deleting.IsCompleted));
            }
        }

        [Fact]
        public void ContactsModuleShowsTheTableWhereTheSplitViewCannotLoadAndItsButtonsRunThere()
        {
            UserLocalConfig config = App.Instance.GetUserLocalConfig();
            // The config object is changed in memory. The module reads the view mode when it
            // loads.
            config.ContactViewMode = UserLocalConfig.ContactViewModes.Split;
            FolderContactItem contact = ObjectFactory.CreateFolderContactItem();
            contact.Lastname = "Berg";
            App.Instance.AddContact(contact).Wait();
            // Both steps are waited on, so the contact is stored and in the open folder before the
            // module loads.
            App.Instance.AddContactToFolder(contact, fx.Contacts).Wait();

            RibbonPage page;
            ModuleContacts module = (ModuleContacts)Load("ModuleContacts", out page);
            // Mono has no PresentationFramework: the table stands in for the split view.
            Assert.Equal(UserLocalConfig.ContactViewModes.Table, config.ContactViewMode);
            Assert.IsType<global::ContactControls.ContactGridView>(Field<object>(module, "currentView"));

            // Handlers record the event arguments. This shows the ribbon buttons raise the
            // module's events, which a test can observe without any dialog opening.
            ContactEventArgs created = null, edited = null, journal = null;
            module.CreateContactDialog += (s, e) => created = e;
            module.EditContactDialog += (s, e) => edited = e;
            module.OpenJournalDialog += (s, e) => journal = e;
            // The focus goes to the grid of the view actually in use, so Edit and Journal act on
            // this contact.
            Focus(Field<GridView>(Field<object>(module, "currentView"), "gridViewContacts"), contact);
            Click(page, "New contact");
            Click(page, "Edit");
            Click(page, "Journal");
            Assert.NotNull(created);
            Assert.Equal(contact, edited.Contact);
            Assert.Equal(contact, journal.Contact);
            // Removes the contact so later tests sharing the folder find it empty.
            System.Threading.Tasks.Task deleting = App.Instance.DeleteContact(contact);
            Assert.True(Pumping(() => deleting.IsCompleted));
        }

        [Fact]
        public void TasksAddedAndDeletedElsewhereFollowInModuleTasks()
        {
            RibbonPage page;
            IRibbonPage module = Load("ModuleTasks", out page);
            Func<IEnumerable> shown = () => (IEnumerable)Field<GridControl>(module, "gridControlTasks").DataSource;
            FolderTaskItem task = ObjectFactory.CreateFolderTaskItem();
            task.Subject = "Renew passport";
            // The task is placed in the open task folder through DesiredFolderIds, not through a
            // separate call.
            task.DesiredFolderIds = fx.Tasks.OidString;
            App.Instance.AddTask(task).Wait();
            // The check runs right after the add's Wait, with no pumping.
            Assert.Contains(task, shown().Cast<object>());

            // The delete is not awaited. Pumping lets its change reach the grid, and the check
            // passes once the task has left the list.
            App.Instance.DeleteTask(task);
            Assert.True(Pumping(() => !shown().Cast<object>().Contains(task)));
        }

        [Fact]
        public void CategoryMadeInTheEditorStaysAnAppointmentCategory()
        {
            using (CategoryView view = new CategoryView(false))
            using (Timer timer = new Timer { Interval = 200 })
            {
                view.Show();
                // The timer ticks on the UI thread, including while a dialog opened by the add
                // handler runs its own message loop. That lets it fill in and accept the detail
                // dialog. It stops itself on the first dialog it finds, so only one is answered.
                timer.Tick += delegate
                {
                    CategoryDetailView detail = Application.OpenForms.OfType<CategoryDetailView>().FirstOrDefault();
                    if (detail == null)
                        return;
                    timer.Stop();
                    detail.Catname = "Workshop";
                    ((IButtonControl)detail.AcceptButton).PerformClick();
                };
                timer.Start();
                // The appointment add button is passed as the sender, which is what makes the new
                // category an appointment category.
                view.GetType().GetMethod("simpleButtonAdd_Click", Any).Invoke(view, new object[] { Field<object>(view, "simpleButtonAddAppt"), EventArgs.Empty });
                view.GetType().GetMethod("simpleButtonOk_Click", Any).Invoke(view, new object[] { view, EventArgs.Empty });
            }
            // Reloading from the database shows whether the editor's OK stored the category with
            // its kind.
            fx.Relogin();
            // Read back from the database: the tasks' Categorize menu lists the non-contact categories.
            Category workshop = App.Instance.GetCategories(false).Single(c => c.Name == "Workshop");
            Assert.True(workshop.IsAppointmentCategory);
        }

        [Fact]
        public void CategoryDraggedOutOfItsParentIsStoredAtTheTop()
        {
            Category parent = ObjectFactory.CreateCategory();
            parent.Name = "Clients";
            parent.FolderType = FolderTypes.Appointments;
            // The parent is stored first, so the child's Parent refers to a stored category. The
            // Relogin makes the editor load both from the database.
            App.Instance.AddCategorie(parent).Wait();
            Category child = ObjectFactory.CreateCategory();
            child.Name = "Key clients";
            child.FolderType = FolderTypes.Appointments;
            child.Parent = parent;
            App.Instance.AddCategorie(child).Wait();
            fx.Relogin();
            using (CategoryView view = new CategoryView(false))
            {
                view.Show();
                DevExpress.XtraTreeList.TreeList tree = Field<DevExpress.XtraTreeList.TreeList>(view, "treeListCategoriesAppt");
                // As the tree does on a drop at the top: the node moves to the root, then AfterDragNode.
                DevExpress.XtraTreeList.Nodes.TreeListNode node = tree.FindNodeByFieldValue("Name", "Key clients");
                DevExpress.XtraTreeList.Nodes.TreeListNode oldParent = node.ParentNode;
                Assert.NotNull(oldParent);
                // Detaching and re-adding the node leaves it at the root before the handler runs,
                // with its former parent passed in the event arguments.
                node.Remove();
                ((TreeView)tree).Nodes.Add(node);
                view.GetType().GetMethod("TreeListCategoriesApptNeu_AfterDragNode", Any).Invoke(view, new object[] { tree, new DevExpress.XtraTreeList.AfterDragNodeEventArgs(node, oldParent) });
                view.GetType().GetMethod("simpleButtonOk_Click", Any).Invoke(view, new object[] { view, EventArgs.Empty });
            }
            // The editor saves a changed category without waiting for the write.
            System.Threading.Thread.Sleep(2000);
            fx.Relogin();
            // After a reload the category has no parent, so the move to the top was stored.
            Assert.Null(App.Instance.GetCategories(false).Single(c => c.Name == "Key clients").Parent);
        }

        [Fact]
        public void OlderDataFolderImportsIntoTheUsersWindowWithoutASecondUser()
        {
            // An older data folder of alice: her own database with a folder and a contact.
            string oldDir = Path.Combine(fx.Dir, "9.1");
            Directory.CreateDirectory(oldDir);
            System.Diagnostics.Process.Start("chmod", "777 " + oldDir).WaitForExit();
            string oldDb = Path.Combine(oldDir, "OLD.FDB");
            // Switches App to a new data directory with its own database and a user of the same
            // login, and gives that user a folder with one contact.
            App.DisconnectDatabase();
            App.SetDataDirManually(oldDir);
            User oldAlice = TestSupport.TestDatabase.CreateWithAlice(oldDb, "mod_old");
            ContactFolder oldFolder = (ContactFolder)ObjectFactory.CreateFolder(FolderTypes.ContactFolder, "Old contacts", App.Instance.GetUserById(oldAlice.OID));
            App.Instance.AddFolder(oldFolder).Wait();
            FolderContactItem oldContact = ObjectFactory.CreateFolderContactItem();
            oldContact.Lastname = "Weber";
            App.Instance.AddContact(oldContact).Wait();
            App.Instance.AddContactToFolder(oldContact, oldFolder).Wait();
            // Returns the session to the fixture's directory, and Relogin reopens the fixture's
            // folders there.
            App.ReloadLoginSession(fx.Dir);
            fx.Relogin();
            try
            {
                using (GartarelImportView view = new GartarelImportView())
                using (Timer timer = new Timer { Interval = 200 })
                {
                    // Every 200 ms the timer closes any open form whose type name contains
                    // MessageBox, so a message box raised during the import cannot stall the test.
                    timer.Tick += delegate
                    {
                        foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToList())
                            f.Close();
                    };
                    timer.Start();
                    view.Show();
                    view.Controls.OfType<DevExpress.XtraEditors.TextEdit>().Single().Text = oldDir;
                    view.Controls.OfType<DevExpress.XtraEditors.SimpleButton>().Single(b => b.Text == "Import").PerformClick();
                    // The import ends by setting DialogResult to OK. Pumping lets it finish on the
                    // UI thread.
                    Assert.True(Pumping(() => view.DialogResult == DialogResult.OK));
                }
                // Exactly one user with this login shows the imported user was merged into the
                // existing one.
                Assert.Single(App.Instance.GetUsers().Where(u => u.Login == "alice"));
                // The imported folder now belongs to the acting user.
                Assert.Equal(App.Instance.GetActingUser().OID, App.Instance.GetFolderById(oldFolder.OID).Owner.OID);
                UserLocalConfig config = App.Instance.GetUserLocalConfig();
                // The imported folder is open for contacts, so its contact is among those of the
                // open folders.
                Assert.Contains(App.Instance.GetContacts(config.GetOpenFolderIds(typeof(ContactFolder).Name)), c => c.OID == oldContact.OID);

                // Importing the same rows again merges them instead of failing on each one.
                global::DAL.FirebirdServerDataLayer layer = (global::DAL.FirebirdServerDataLayer)App.Instance.DataLayer;
                // A second import of the same database reports a summary formatted with two zeros.
                Assert.Equal(string.Format(BLL.Resources.Strings.IMPORT_SUMMARY, 0, 0), layer.ImportDatabase(layer.UserDatabase, oldDb));
                fx.Relogin();
                Assert.Contains(App.Instance.GetContacts(oldFolder.OidString), c => c.OID == oldContact.OID);
            }
            finally
            {
                // Closes the imported folder in the local config so it no longer counts among the
                // open contact folders in later tests.
                App.Instance.GetUserLocalConfig().CheckFolder(oldFolder, typeof(ContactFolder).Name, false);
                new global::DAL.FirebirdServerDataLayer().DropDatabase(oldDb);
            }
        }
    }
}
