/*
 * Drives the desktop views against one shared test database, much as a user would. ViewFixture
 * creates the database, logs a user in and passes store changes on to App's lists. Each test
 * creates its own folder through NewFolder, opens a view, fills its private controls through the
 * reflection helpers Field and Call, and then reads back from App what the view stored. Windows
 * Forms messages are pumped with Application.DoEvents in bounded wait loops, and
 * AnsweringMessageBoxes closes dialogs that would otherwise block a test.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Base;
using BLL;
using BLL.Config;
using Gartarel.Views;
using Xunit;

namespace Gartarel.Views.Tests
{
    /// <summary>
    /// A database made through BLL with alice logged in; store changes are handed on as the main window does.
    /// </summary>
    public class ViewFixture : IDisposable
    {
        /// <summary>
        /// Temporary folder holding the database file and the test's input files; it is removed,
        /// with everything in it, on Dispose.
        /// </summary>
        public readonly string Dir;

        public ViewFixture()
        {
            // A new GUID in the name keeps separate runs from sharing a folder.
            Dir = Path.Combine(Path.GetTempPath(), "gartarel-views-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Dir);
            // Gives every user full access to the folder before the database file is created in
            // it; WaitForExit makes sure this has finished before the next step.
            Process.Start("chmod", "777 " + Dir).WaitForExit();
            string db = Path.Combine(Dir, "VIEWS.FDB");
            App.SetDataDirManually(Dir);
            // The data directory has to be set before the database is created, so App finds the
            // same folder later.
            TestSupport.TestDatabase.CreateWithAlice(db, "views_test");
            // As the main window does: store changes reach App's lists.
            App.Instance.ObjectStoreChanged += (s, e) => App.Instance.DoStoreChangedAndIncluded(e);
        }

        /// <summary>
        /// Creates a folder of the given type as the acting user and stores it, waiting for the
        /// asynchronous add. The cast to T throws if type does not produce a T.
        /// </summary>
        public T NewFolder<T>(FolderTypes type, string name) where T : Folder
        {
            // ObjectFactory decides the concrete folder class from type; T only has to match it.
            T folder = (T)ObjectFactory.CreateFolder(type, name, App.Instance.GetActingUser());
            App.Instance.AddFolder(folder).Wait();
            // Rights are read at login; FolderInfoView reloads them the same way after a change.
            App.Instance.LoadFolderAccessMatrix();
            return folder;
        }

        /// <summary>
        /// Teardown order matters: the connection is closed first, then the database is dropped,
        /// then the folder is deleted. Deleting while the file is still in use would fail.
        /// </summary>
        public void Dispose()
        {
            App.DisconnectDatabase();
            // Points App at the folder again, as the drop works against the data directory.
            App.SetDataDirManually(Dir);
            new global::DAL.FirebirdServerDataLayer().DropDatabase(Path.Combine(Dir, "VIEWS.FDB"));
            Directory.Delete(Dir, true);
        }
    }

    public partial class ViewTests : IClassFixture<ViewFixture>
    {
        /// <summary>
        /// xUnit builds one fixture for all tests in this class, so folders made by earlier tests
        /// are still there. Each test therefore makes its own folder and only checks that folder.
        /// </summary>
        private readonly ViewFixture fx;

        public ViewTests(ViewFixture fx)
        {
            this.fx = fx;
        }

        /// <summary>
        /// Public and private instance members, so the helpers can reach the designer fields and
        /// event handlers of the views.
        /// </summary>
        private static readonly BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        /// <summary>
        /// Reads a field declared on the object's runtime type. Private fields of base classes are
        /// not found; GetField then returns null and the call throws NullReferenceException.
        /// </summary>
        private static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, Any).GetValue(o);
        }

        /// <summary>
        /// Invokes an instance method by name. If the name is overloaded, GetMethod throws
        /// AmbiguousMatchException.
        /// </summary>
        private static void Call(object o, string name, params object[] args)
        {
            o.GetType().GetMethod(name, Any).Invoke(o, args);
        }

        /// <summary>Answers every message box that turns up while the action runs.</summary>
        private static void AnsweringMessageBoxes(Action action)
        {
            // A Windows Forms timer ticks on the UI thread, so it only fires while action pumps
            // messages, for example in a DoEvents loop or inside a modal dialog's own message
            // loop.
            using (Timer timer = new Timer { Interval = 200 })
            {
                timer.Tick += delegate
                {
                    // ToList takes a copy first, because closing a form removes it from OpenForms
                    // while the loop is still running.
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                        if (f.GetType().Name.Contains("MessageBox"))
                            f.Close();
                };
                timer.Start();
                action();
            }
        }

        /// <summary>
        /// Sorted by last name, so the assertions do not depend on the order in which items were
        /// stored.
        /// </summary>
        private List<FolderContactItem> ContactsIn(ContactFolder folder)
        {
            return App.Instance.GetContacts(folder.OidString).OrderBy(c => c.Lastname).ToList();
        }

        [Fact]
        public void VCardFileImportsIntoTheChosenFolder()
        {
            ContactFolder folder = fx.NewFolder<ContactFolder>(FolderTypes.ContactFolder, "vCards");
            string file = Path.Combine(fx.Dir, "two.vcf");
            // Two vCards, one in version 3.0 and one in version 2.1, so both formats go through
            // the same import.
            File.WriteAllText(file, "BEGIN:VCARD\r\nVERSION:3.0\r\nN:Meier;Carla;;;\r\nEMAIL;TYPE=INTERNET:carla@example.org\r\nEND:VCARD\r\n"
                                  + "BEGIN:VCARD\r\nVERSION:2.1\r\nN:Huber;Jonas\r\nEMAIL:jonas@example.org\r\nEND:VCARD\r\n");
            using (VCFImportView view = new VCFImportView())
            {
                // The file name is set directly and no file dialog is used; it must be set before
                // Show so the view can load the rows.
                view.m_strFileName = file;
                view.Show();
                // The FOLDER cell holds an index into the view's contactFolders list, not a
                // folder. For example, if the new folder is the third entry, the index is 2. An
                // unknown folder would give -1.
                int index = Field<List<Folder>>(view, "contactFolders").FindIndex(f => f.OID == folder.OID);
                ColumnView grid = (ColumnView)Field<DevExpress.XtraGrid.GridControl>(view, "CG_CONTACTS").MainView;
                for (int i = 0; i < grid.RowCount; i++)
                {
                    // Every row is ticked and sent to the new folder, so both cards are imported.
                    grid.SetRowCellValue(i, grid.Columns["CHECK"], true);
                    grid.SetRowCellValue(i, grid.Columns["FOLDER"], index);
                }
                // Runs the import button's handler directly, passing the view as sender.
                Call(view, "CB_IMPORT_Click", view, EventArgs.Empty);
                // Imported rows leave the list.
                Assert.Equal(0, grid.RowCount);
            }
            List<FolderContactItem> read = ContactsIn(folder);
            // After sorting, Huber comes before Meier, so Meier's row is read[1].
            Assert.Equal(new[] { "Huber", "Meier" }, read.Select(c => c.Lastname));
            Assert.Equal("carla@example.org", read[1].Email1Address);
        }

        /// <summary>A click on a cell of the CSV wizard's assignment grid, as the grid hands it on.</summary>
        private static void ClickCell(DevExpress.XtraGrid.GridControl grid, string column, int row)
        {
            // Pumps pending messages so the grid is ready before the click is simulated.
            Application.DoEvents();
            int col = grid.Columns[column].Index;
            // The protected click handler is reached through DataGridView, so grid must derive
            // from it. The click is one left-button click at offset 5,5 inside the cell at the
            // given column index and row.
            typeof(DataGridView).GetMethod("OnCellMouseClick", Any).Invoke(grid, new object[] { new DataGridViewCellMouseEventArgs(col, row, 5, 5, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0)) });
        }

        [Fact]
        public void CsvWizardImportsContactsWithTheFieldsPickedInItsGrid()
        {
            ContactFolder folder = fx.NewFolder<ContactFolder>(FolderTypes.ContactFolder, "CSV");
            string file = Path.Combine(fx.Dir, "contacts.csv");
            File.WriteAllText(file, "First name,Last name,E-mail,Company,Business phone\r\nCarla,Meier,carla@example.org,Meier AG,0301234\r\n"
                                  + "Jonas,Huber,jonas@example.org,Huber GmbH,0405678\r\nLena,Vogt,lena@example.org,Vogt KG,0509876\r\n");
            CSVImportView3 view = new CSVImportView3();
            view.Show();
            // The lambda is declared null first so its body can call itself; it yields every
            // nested control, depth first.
            Func<Control, IEnumerable<Control>> all = null;
            all = c => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(all(x)));
            // Single throws unless exactly one button on the form has this text.
            Func<string, Button> button = text => all(view).OfType<Button>().Single(b => b.Text == text);
            // Next waits for a type and a file, and follows them after Back.
            Assert.False(button("Next >").Enabled);
            // Sets the input file without opening the file dialog.
            view.GetType().GetField("inputFile", Any).SetValue(view, file);
            Field<ComboBoxEdit>(view, "comboBoxEditType").SelectedIndex = 1;
            button("Next >").PerformClick();
            // Setting the header option and going back checks that Next stays enabled, because the
            // type and file are still set.
            Field<CheckEdit>(view, "checkEditFirstLineIsHeader").Checked = true;
            button("< Back").PerformClick();
            Assert.True(button("Next >").Enabled);
            // Two further steps lead to the page with the field-assignment grid.
            button("Next >").PerformClick();
            button("Next >").PerformClick();

            // The E-mail and Company columns get the fields picked from the lookup; Business phone is not ticked.
            var grid = Field<DevExpress.XtraGrid.GridControl>(view, "gridControlFields");
            // Row numbers follow the CSV header counted from 0: 0 First name, 1 Last name, 2
            // E-mail, 3 Company, 4 Business phone.
            foreach (var pick in new[] { Tuple.Create(2, "Email address 1"), Tuple.Create(3, "Company name") })
            {
                ClickCell(grid, "gridColumnAssignedField", pick.Item1);
                // The click opens a lookup editor inside the grid; the newest one is the last in
                // its Controls list.
                LookUpEdit lookup = grid.Controls.OfType<LookUpEdit>().Last();
                // Picks the entry by display name; its position in the lookup's data source
                // becomes ItemIndex.
                lookup.ItemIndex = ((List<GartarelField>)lookup.Properties.DataSource).FindIndex(f => f.FieldDisplayName == pick.Item2);
            }
            // The click on row 4 (Business phone) must leave that row not imported, which the
            // empty phone list at the end confirms.
            ClickCell(grid, "gridColumnImport", 4);
            button("Next >").PerformClick();
            LookUpEdit target = Field<LookUpEdit>(view, "lookUpEditTargetFolder");
            // The target folder is chosen by OID from the lookup's own list, so EditValue is the
            // very object the lookup holds.
            target.EditValue = ((List<Folder>)target.Properties.DataSource).Single(f => f.OID == folder.OID);
            AnsweringMessageBoxes(() =>
            {
                button("Finish").PerformClick();
                // The form closes itself when the import is done.
                for (int i = 0; i < 600 && !view.IsDisposed; i++)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(50);
                }
            });
            Assert.True(view.IsDisposed);
            List<FolderContactItem> read = ContactsIn(folder);
            // Sorted by last name, the order is Huber, Meier, Vogt, and the e-mail and company
            // checks follow that same order.
            Assert.Equal(new[] { "Huber", "Meier", "Vogt" }, read.Select(c => c.Lastname));
            Assert.Equal(new[] { "jonas@example.org", "carla@example.org", "lena@example.org" }, read.Select(c => c.Email1Address));
            Assert.Equal(new[] { "Huber GmbH", "Meier AG", "Vogt KG" }, read.Select(c => c.CompanyName));
            Assert.Empty(read.SelectMany(c => c.GetPhoneNumbers()));
        }

        [Fact]
        public void ReminderDueNowPopsUp()
        {
            // The task is stored in a new task folder; the reminder is then set on the copy App
            // holds, not on the local object.
            FolderTaskItem task = ObjectFactory.CreateFolderTaskItem();
            task.Subject = "Call Carla";
            task.DesiredFolderIds = fx.NewFolder<TaskFolder>(FolderTypes.TaskFolder, "Tasks").OidString;
            App.Instance.AddTask(task).Wait();
            // Stored as the UTC ticks between two marks.
            App.Instance.GetTaskById(task.OID).CurrentUserReminder = "[" + DateTime.UtcNow.AddMinutes(-1).Ticks + "]";
            using (Form parent = new Form())
            {
                parent.Show();
                ReminderView reminder = new ReminderView(parent);
                // The test never shows the view itself; this loop pumps messages for at most 200 ×
                // 50 ms = 10 s until the view has shown itself.
                for (int i = 0; i < 200 && !reminder.Visible; i++)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(50);
                }
                Assert.True(reminder.Visible);
                // Single also checks that exactly one reminder is listed.
                Assert.Equal("Call Carla", ((System.ComponentModel.BindingList<TaskReminder>)Field<DevExpress.XtraGrid.GridControl>(reminder, "gridControlTasks").DataSource).Single().Subject);
            }
        }

        [Fact]
        public void PrintWindowTakesAnEmptiedDateOfThePeriod()
        {
            // The customizer is built on the scheduler control of a real main window, taken from
            // the window's private field.
            using (MainView main = new MainView())
            using (SchedulerReportCustomizer customizer = new SchedulerReportCustomizer(Field<DevExpress.XtraScheduler.SchedulerControl>(main, "schedulerControl1")))
            {
                customizer.Show();
                DateEdit start = Field<DateEdit>(customizer, "DATESTART_DAY");
                DateEdit end = Field<DateEdit>(customizer, "DATEEND_DAY");
                // The end date shown at start is the base for both checks.
                DateTime day = (DateTime)end.EditValue;
                // The user empties the start date; the period then runs from the end date.
                start.EditValue = null;
                // Once emptied, the start takes the end date: with end = D, start becomes D.
                Assert.Equal(day, start.EditValue);
                // Moving the end to D + 2 leaves the start at D, so an emptied start is filled
                // only once.
                end.EditValue = day.AddDays(2);
                Assert.Equal(day, start.EditValue);
            }
        }
    }
}
