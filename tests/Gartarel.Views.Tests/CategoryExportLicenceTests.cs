/*
 * Drives the categories editor, the vCalendar and vCard export-and-import round trips, and the
 * registration-code dialog through their event handlers, as a user would. A handler that opens a
 * modal dialog does not return until that dialog closes. Answering therefore starts a WinForms
 * timer, whose ticks keep arriving while the modal loop pumps messages. On each tick it offers
 * every open form to an answerer such as Filling or SavingAs. Each test creates its data through
 * App.Instance, works the view, and then checks the store or the view.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraScheduler;
using DevExpress.XtraTreeList;
using BLL;
using BLL.Management;
using Gartarel.Views;
using Xunit;

namespace Gartarel.Views.Tests
{
    public partial class ViewTests
    {
        /// <summary>While the action runs, hands each open form to answer until it says it answered one.</summary>
        private static void Answering(Func<Form, bool> answer, Action action)
        {
            // The 200 ms timer ticks inside the modal loop that action opens, so it can answer the
            // dialog before action() returns.
            using (Timer timer = new Timer { Interval = 200 })
            {
                timer.Tick += delegate
                {
                    // The open forms are copied to a list first, because answering a form closes
                    // it and so changes Application.OpenForms during the loop.
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                        if (answer(f))
                        {
                            // After one answered form the timer stops, so each call answers at
                            // most one form; if no form matches, it keeps ticking until the using
                            // block disposes it.
                            timer.Stop();
                            return;
                        }
                };
                timer.Start();
                action();
            }
        }

        /// <summary>Answers a modal form of type T: fills it, then presses its OK button.</summary>
        private static Func<Form, bool> Filling<T>(Action<T> fill) where T : Form
        {
            return f =>
            {
                // A form that is not a T is passed over by returning false, and Answering tries
                // again on the next tick.
                T form = f as T;
                if (form == null) return false;
                // fill runs before the accept button is clicked, so the dialog closes with the
                // filled values; T must have an AcceptButton set.
                fill(form);
                ((IButtonControl)form.AcceptButton).PerformClick();
                return true;
            };
        }

        /// <summary>Answers the file dialog (Mono's managed one) as a user typing the path and pressing Save.</summary>
        private static Func<Form, bool> SavingAs(string path)
        {
            return f =>
            {
                // The form handed in is the dialog's window, and it holds its FileDialog in a
                // private field named owner.
                var owner = f.GetType().GetField("owner", Any);
                FileDialog dialog = owner == null ? null : owner.GetValue(f) as FileDialog;
                // Forms without that field, or whose owner is not a FileDialog, are passed over.
                // For the dialog, the path goes into its file-name combo and its open/save button
                // is clicked.
                if (dialog == null) return false;
                ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", Any).GetValue(dialog)).Text = path;
                ((Button)typeof(FileDialog).GetField("openSaveButton", Any).GetValue(dialog)).PerformClick();
                return true;
            };
        }

        /// <summary>Opens the categories editor, does one edit on the appointment tree and presses OK.</summary>
        private static void EditCategories(Action<CategoryView, TreeList> edit)
        {
            // The editor is shown so its tree exists before edit runs; OK is pressed afterwards to
            // keep the changes, and using disposes the window.
            using (CategoryView view = new CategoryView(false))
            {
                view.Show();
                edit(view, Field<TreeList>(view, "treeListCategoriesAppt"));
                Call(view, "simpleButtonOk_Click", view, EventArgs.Empty);
            }
        }

        /// <summary>
        /// FindNodeByFieldValue gives null when no node has that Name. The Edit and Delete steps
        /// call this first so their handler has a category to act on.
        /// </summary>
        private static void Focus(TreeList tree, string name)
        {
            tree.FocusedNode = tree.FindNodeByFieldValue("Name", name);
        }

        [Fact]
        public void CategoriesEditorAddsRenamesAndDeletes()
        {
            // stored is a function rather than a list, so each call reads the categories afresh
            // after an editor has closed.
            Func<IEnumerable<string>> stored = () => App.Instance.GetCategories(false).Select(c => c.Name).ToList();
            // The Add handler opens a CategoryDetailView modally, and Filling sets its Catname and
            // clicks OK while the handler waits.
            EditCategories((view, tree) => Answering(Filling<CategoryDetailView>(d => d.Catname = "Workshop"),
                () => Call(view, "simpleButtonAdd_Click", Field<SimpleButton>(view, "simpleButtonAddAppt"), EventArgs.Empty)));
            Assert.Contains("Workshop", stored());

            // Both the new name and the old name are checked, so a copy left beside the old
            // category fails the test.
            EditCategories((view, tree) =>
            {
                Focus(tree, "Workshop");
                Answering(Filling<CategoryDetailView>(d => d.Catname = "Seminar"),
                    () => Call(view, "simpleButtonEdit_Click", Field<SimpleButton>(view, "simpleButtonEditAppt"), EventArgs.Empty));
            });
            Assert.Contains("Seminar", stored());
            Assert.DoesNotContain("Workshop", stored());

            // No Answering wraps Delete, so this step relies on Delete opening no dialog.
            EditCategories((view, tree) =>
            {
                Focus(tree, "Seminar");
                Call(view, "simpleButtonDelete_Click", Field<SimpleButton>(view, "simpleButtonDeleteAppt"), EventArgs.Empty);
            });
            Assert.DoesNotContain("Seminar", stored());
        }

        /// <summary>In one opening of the categories editor, its tree shows an added, renamed and deleted category at once.</summary>
        [Fact]
        public void CategoriesTreeShowsEachChangeAtOnce()
        {
            // The editor stays open throughout, so each check reads the tree rather than the
            // store.
            using (CategoryView view = new CategoryView(false))
            {
                view.Show();
                TreeList tree = Field<TreeList>(view, "treeListCategoriesAppt");
                // shown gives the node's text, or null through ?. when no node has that name; the
                // last assertion depends on that null.
                Func<string, string> shown = name => tree.FindNodeByFieldValue("Name", name)?.Text;
                Answering(Filling<CategoryDetailView>(d => d.Catname = "Offsite"),
                    () => Call(view, "simpleButtonAdd_Click", Field<SimpleButton>(view, "simpleButtonAddAppt"), EventArgs.Empty));
                Assert.Equal("Offsite", shown("Offsite"));
                Focus(tree, "Offsite");
                Answering(Filling<CategoryDetailView>(d => d.Catname = "Retreat"),
                    () => Call(view, "simpleButtonEdit_Click", Field<SimpleButton>(view, "simpleButtonEditAppt"), EventArgs.Empty));
                Assert.Equal("Retreat", shown("Retreat"));
                Focus(tree, "Retreat");
                Call(view, "simpleButtonDelete_Click", Field<SimpleButton>(view, "simpleButtonDeleteAppt"), EventArgs.Empty);
                Assert.Null(shown("Retreat"));
            }
        }

        /// <summary>
        /// An appointment in one folder is exported by the main window, imported into a second
        /// folder, and must keep its start and end.
        /// </summary>
        [Fact]
        public void VCalendarExportImportsBack()
        {
            ApptFolder source = fx.NewFolder<ApptFolder>(FolderTypes.AppointmentFolder, "Export source");
            FolderApptItem appt = ObjectFactory.CreateFolderApptItem();
            appt.Subject = "Quarterly review";
            appt.Start = new DateTime(2027, 3, 2, 9, 0, 0);
            appt.End = new DateTime(2027, 3, 2, 10, 30, 0);
            appt.DesiredFolderIds = source.OidString;
            appt.DesiredCatIds = "";
            App.Instance.AddAppointment(appt).Wait();
            ApptFolder target = fx.NewFolder<ApptFolder>(FolderTypes.AppointmentFolder, "Imported back");
            string file = Path.Combine(fx.Dir, "exported.vcs");
            using (MainView main = new MainView())
            {
                // The handler is called with null sender and arguments, and SavingAs answers its
                // save dialog; the file must exist once the handler returns.
                Answering(SavingAs(file), () => Call(main, "barButtonItem17_ItemClick", null, null));
                Assert.True(File.Exists(file));

                // The import view is not in a using block because it disposes itself when the
                // import is done, which the loop below waits for.
                iCalendarImportView view = new iCalendarImportView(file, Field<SchedulerStorage>(main, "schedulerStorage1"), main);
                view.Show();
                ComboBoxEdit folders = Field<ComboBoxEdit>(view, "comboBoxEdit1");
                // Single finds the target folder among the combo's items and fails if it is listed
                // twice or not at all.
                folders.SelectedItem = folders.Properties.Items.Cast<object>().Single(f => ((Folder)f).OID == target.OID);
                MessagesWhile(() =>
                {
                    Call(view, "simpleButtonImport_Click", view, EventArgs.Empty);
                    // The wait is at most 200 rounds of 50 ms, about ten seconds, and messages are
                    // pumped so the import can finish.
                    for (int i = 0; i < 200 && !view.IsDisposed; i++)
                    {
                        Application.DoEvents();
                        System.Threading.Thread.Sleep(50);
                    }
                });
            }
            // The copy is looked for only in the target folder, so the original in the source
            // folder is not counted.
            FolderApptItem back = App.Instance.GetAppointmentsReadable().Single(a => a.Subject == "Quarterly review" && a.GetFolders().Any(f => f.OID == target.OID));
            Assert.Equal(appt.Start, back.Start);
            Assert.Equal(appt.End, back.End);
        }

        /// <summary>
        /// The contact is focused in the main window's table, exported as a vCard, and imported
        /// into another folder; its names and first address must survive.
        /// </summary>
        [Fact]
        public void VCardExportOfTheFocusedContactImportsBack()
        {
            FolderContactItem contact = NewContact("Brandt");
            contact.Firstname = "Lena";
            contact.Email1Address = "lena@example.org";
            // The first name and address are set after NewContact has stored the contact, so
            // SaveObject writes them.
            App.Instance.SaveObject(contact);
            ContactFolder target = fx.NewFolder<ContactFolder>(FolderTypes.ContactFolder, "vCards back");
            string file = Path.Combine(fx.Dir, "Brandt,Lena.vcf");
            using (MainView main = new MainView())
            {
                // The modules come from the entry assembly, which in the program is this one.
                main.GetType().GetField("standardModuleAssembly", Any).SetValue(main, typeof(MainView).Assembly);
                main.Show();
                Field<DevExpress.XtraBars.Ribbon.RibbonControl>(main, "ribbon").SelectedPage = Field<DevExpress.XtraBars.Ribbon.RibbonPage>(main, "ribbonPageContacts");
                object module = Field<object>(main, "moduleContacts");
                // As the user ticking the contact's folder and choosing the table view (the split view is WPF).
                BLL.Config.UserLocalConfig config = Field<BLL.Config.UserLocalConfig>(module, "userLocalConfig");
                // Both settings are in place before LoadData is called below, so the grid is
                // filled from the contact's folder in table mode.
                config.CheckFolder(contact.GetFolders().First(), typeof(ContactFolder).Name, true);
                config.ContactViewMode = BLL.Config.UserLocalConfig.ContactViewModes.Table;
                object grid = Field<object>(module, "currentView");
                DevExpress.XtraGrid.Views.Grid.GridView rows = Field<DevExpress.XtraGrid.Views.Grid.GridView>(grid, "gridViewContacts");
                Call(module, "LoadData");
                // Rows may arrive later, so messages are pumped for at most 100 rounds of 50 ms,
                // about five seconds, until one appears.
                for (int i = 0; i < 100 && rows.RowCount == 0; i++)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(50);
                }
                // The focused row is the contact that gets exported; Single fails if the contact
                // is absent from the grid or shown twice.
                rows.FocusedRowHandle = Enumerable.Range(0, rows.RowCount).Single(i => ((FolderContactItem)rows.GetRow(i)).OID == contact.OID);
                Answering(SavingAs(file), () => Call(main, "barButtonContactExportToVCard_ItemClick", null, null));
            }
            using (VCFImportView view = new VCFImportView())
            {
                view.m_strFileName = file;
                view.Show();
                // The FOLDER cell takes the target's position in contactFolders rather than the
                // folder itself; FindIndex gives -1 if it is absent.
                int index = Field<List<Folder>>(view, "contactFolders").FindIndex(f => f.OID == target.OID);
                ColumnView grid = (ColumnView)Field<DevExpress.XtraGrid.GridControl>(view, "CG_CONTACTS").MainView;
                // Row 0 is the one contact in the file; it is ticked and given the target folder
                // before the import is pressed.
                grid.SetRowCellValue(0, grid.Columns["CHECK"], true);
                grid.SetRowCellValue(0, grid.Columns["FOLDER"], index);
                Call(view, "CB_IMPORT_Click", view, EventArgs.Empty);
            }
            // Single also proves that exactly one contact reached the target folder.
            FolderContactItem back = ContactsIn(target).Single();
            Assert.Equal("Brandt", back.Lastname);
            Assert.Equal("Lena", back.Firstname);
            Assert.Equal("lena@example.org", back.Email1Address);
        }

        /// <summary>
        /// A wrong code must be refused with one message, and it must reach neither the user
        /// registry, the machine registry, nor the licence file.
        /// </summary>
        [Fact]
        public void WrongLicenceKeyIsRefused()
        {
            const string wrongKey = "AAAA-BBBB-CCCC-DDDD";
            // installed starts true, so the assertion passes only if EnterRegistrationCode really
            // returns false.
            bool installed = true;
            List<string> messages;
            using (MainView main = new MainView())
            {
                // Two timers run together: Answering fills the code box and clicks OK, and
                // MessagesWhile closes and records the error box.
                messages = MessagesWhile(() => Answering(Filling<EnterRegCodeDialog>(d => Field<TextEdit>(d, "textEditCode").Text = wrongKey),
                    () => installed = (bool)main.GetType().GetMethod("EnterRegistrationCode", Any).Invoke(main, null)));
            }
            Assert.False(installed);
            // The expected text comes from the program's own resources, looked up for the current
            // UI culture.
            Assert.Equal(new[] { new System.Resources.ResourceManager("Gartarel.Resources.Strings", typeof(MainView).Assembly).GetString("ERROR_INVALID_REGISTRATION") }, messages);
            Assert.NotEqual(wrongKey, Info.Instance.GetCryptedKeyFromUserRegistry());
            Assert.NotEqual(wrongKey, Info.Instance.GetCryptedKeyFromMachineRegistry());
            string file = Path.Combine(App.LicenseDir, "gartarel");
            // The licence file may not exist; the check fails only when it exists and holds
            // exactly the wrong key.
            Assert.False(File.Exists(file) && File.ReadAllText(file) == wrongKey);
        }
    }
}
