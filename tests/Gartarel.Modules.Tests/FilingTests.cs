/*
 * Drives the tasks and contacts modules through their own menus and dialogs. It files a task into
 * a category and another folder from the task context menu, and exports a contact as a vCard that
 * the vCard import view then reads. One helper opens a menu entry's drop-down and clicks an item
 * in it. The other answers a save dialog that an action opens while it runs.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BLL;
using BLL.ModuleBase;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using Gartarel.Views;
using Xunit;

namespace Gartarel.Modules.Tests
{
    public partial class ModuleTests
    {
        /// <summary>Opens the drop-down menu of an entry of a module's context menu and clicks the entry with the given caption in it.</summary>
        private static void ClickInDropDown(PopupMenu menu, string entry, string caption)
        {
            // Single throws unless exactly one button link in the menu carries the entry caption.
            BarButtonItemLink link = menu.ItemLinks.OfType<BarButtonItemLink>().Single(l => l.Caption == entry);
            link.ShowPopup();
            // After the popup is shown, the drop-down's item strip is read from the button's
            // drop-down control.
            ContextMenuStrip strip = Field<ContextMenuStrip>(((BarButtonItem)link.Item).DropDownControl, "strip");
            strip.Items.Cast<ToolStripItem>().Single(i => i.Text == caption).PerformClick();
            strip.Close();
        }

        /// <summary>Runs the action and answers the save dialog it opens with the given file.</summary>
        private static void SavingAs(string file, Action action)
        {
            // A Windows Forms timer ticks on the UI message loop, which keeps running inside a
            // modal dialog. So it is started before the action and can answer a dialog that the
            // action opens and waits on.
            using (Timer timer = new Timer { Interval = 200 })
            {
                timer.Tick += delegate
                {
                    // The dialog is found by the type name of its form. Until it is open, each
                    // tick returns and the timer polls again every 200 ms.
                    Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "DialogForm");
                    if (dialog == null)
                        return;
                    // The timer is stopped first so a later tick cannot answer another dialog.
                    timer.Stop();
                    // The file name box and the save button of the owning FileDialog are reached
                    // through reflection. Clicking the button confirms the typed name.
                    FileDialog owner = Field<FileDialog>(dialog, "owner");
                    ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", Any).GetValue(owner)).Text = file;
                    ((Button)typeof(FileDialog).GetField("openSaveButton", Any).GetValue(owner)).PerformClick();
                };
                timer.Start();
                action();
            }
        }

        [Fact]
        public void TaskIsCategorisedAndMovedToAnotherFolderThroughModuleTasks()
        {
            TaskFolder archive = (TaskFolder)ObjectFactory.CreateFolder(FolderTypes.TaskFolder, "Archive", fx.Tasks.Owner);
            App.Instance.AddFolder(archive).Wait();
            Category urgent = ObjectFactory.CreateCategory();
            urgent.Name = "Urgent";
            urgent.FolderType = FolderTypes.TaskFolder;
            App.Instance.AddCategorie(urgent).Wait();
            // Folder rights are read at login.
            fx.Relogin();
            using (Form editor = Editor("TaskView4", new object[] { null }))
            {
                editor.Controls["textEditSubject"].Text = "File taxes";
                ComboBoxEdit folders = (ComboBoxEdit)editor.Controls["comboBoxEditFolder"];
                // The folder is picked by OID from the editor's folder items, and Single needs
                // exactly one match.
                folders.EditValue = folders.Properties.Items.Cast<Folder>().Single(f => f.OID == fx.Tasks.OID);
                Ok(editor);
            }

            RibbonPage page;
            IRibbonPage module = Load("ModuleTasks", out page);
            Focus(Field<GridView>(module, "gridViewTasks"), App.Instance.GetTasks(new[] { fx.Tasks.OidString }, true, true).Single(t => t.Subject == "File taxes"));
            PopupMenu menu = Field<PopupMenu>(module, "popupMenuTask");
            // The three clicks put the task in the category, add it to the archive and take it off
            // the tasks folder, in that order.
            ClickInDropDown(menu, "Categorize...", "Urgent");
            ClickInDropDown(menu, "Add to...", archive.ResourceDisplayName);
            ClickInDropDown(menu, "Remove from...", fx.Tasks.ResourceDisplayName);
            // The module stores without waiting for the writes.
            for (int i = 0; i < 40; i++)
            {
                System.Threading.Thread.Sleep(500);
                fx.Relogin();
                if (App.Instance.GetTasks(new[] { archive.OidString }, true, true).Any() && !App.Instance.GetTasks(new[] { fx.Tasks.OidString }, true, true).Any())
                    break;
            }
            // Single fails if the archive holds no task or more than one.
            FolderTaskItem moved = App.Instance.GetTasks(new[] { archive.OidString }, true, true).Single();
            Assert.Equal("File taxes", moved.Subject);
            Assert.Equal(new[] { "Urgent" }, moved.GetCategories().Select(c => c.Name));
            Assert.Empty(App.Instance.GetTasks(new[] { fx.Tasks.OidString }, true, true));
            // Leaves alice's task folders as they were for the other tests.
            App.Instance.DeleteFolder(App.Instance.GetFolderById(archive.OID)).Wait();
        }

        [Fact]
        public void ContactExportWritesAVCardThatTheVCardImportReadsBack()
        {
            FolderContactItem contact = ObjectFactory.CreateFolderContactItem();
            contact.Lastname = "Roe";
            contact.Firstname = "Richard";
            contact.Email1Address = "richard@example.org";
            App.Instance.AddContact(contact).Wait();
            App.Instance.AddContactToFolder(contact, fx.Contacts).Wait();

            // The split view is WPF, which mono lacks; the table is the user's other view.
            App.Instance.GetUserLocalConfig().ContactViewMode = BLL.Config.UserLocalConfig.ContactViewModes.Table;
            RibbonPage page;
            IRibbonPage module = Load("ModuleContacts", out page);
            // The contacts grid sits inside the module's gridView field. The only contact in the
            // folder is focused before the export.
            Focus(Field<GridView>(Field<object>(module, "gridView"), "gridViewContacts"), App.Instance.GetContacts(new[] { fx.Contacts.OidString }).Single());
            string file = Path.Combine(fx.Dir, "export.vcf");
            // The export button opens a save dialog, which is answered with this file path.
            SavingAs(file, () => Field<BarItem>(module, "bbi_export_vcf").PerformClick());
            // Leaves the contacts folder empty for the other tests.
            App.Instance.DeleteContact(App.Instance.GetContacts(new[] { fx.Contacts.OidString }).Single()).Wait();

            // Setting m_strFileName before Show makes the import view read the exported file into
            // its grid, where exactly one card is expected.
            using (VCFImportView view = new VCFImportView())
            {
                view.m_strFileName = file;
                view.Show();
                ColumnView grid = (ColumnView)Field<GridControl>(view, "CG_CONTACTS").MainView;
                Assert.Equal(1, grid.RowCount);
                DataRowView card = (DataRowView)grid.GetRow(0);
                Assert.Equal(new object[] { "Roe", "Richard", "richard@example.org" }, new[] { card["NAME"], card["FNAME"], card["EMAIL"] });
            }
        }
    }
}
