/*
 * Checks how the tasks and contacts grids show, sort and group their rows by working the grid
 * controls directly. Ribbon buttons switch the line and view modes, header clicks go through
 * OnColumnHeaderMouseClick by reflection, and grouping changes through the user's local
 * configuration. Helpers add tasks, contacts and categories and find the handle of a row. Each
 * test restores the settings it changed and deletes what it added after its assertions.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BLL;
using BLL.Config;
using BLL.ModuleBase;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Card;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Xunit;

namespace Gartarel.Modules.Tests
{
    public partial class ModuleTests
    {
        private FolderTaskItem NewTask(string subject, string description)
        {
            FolderTaskItem task = ObjectFactory.CreateFolderTaskItem();
            task.Subject = subject;
            task.Description = description;
            task.DesiredFolderIds = fx.Tasks.OidString;
            App.Instance.AddTask(task).Wait();
            return task;
        }

        private FolderContactItem NewContact(string lastname, string company)
        {
            FolderContactItem contact = ObjectFactory.CreateFolderContactItem();
            contact.Lastname = lastname;
            contact.CompanyName = company;
            App.Instance.AddContact(contact).Wait();
            App.Instance.AddContactToFolder(contact, fx.Contacts).Wait();
            return contact;
        }

        private static Category NewCategory(string name)
        {
            Category category = ObjectFactory.CreateCategory();
            category.Name = name;
            category.FolderType = FolderTypes.Appointments;
            App.Instance.AddCategorie(category).Wait();
            return category;
        }

        /// <summary>
        /// Walks the handles from 0 to RowCount − 1 and returns the one whose row is the same
        /// object. Single throws when the row is not shown or is shown twice.
        /// </summary>
        private static int RowOf(GridView view, object row)
        {
            return Enumerable.Range(0, view.RowCount).Single(h => view.GetRow(h) == row);
        }

        [Fact]
        public void MultipleLinesShowsTheTasksDescriptionsAndCardsShowsTheContactsAsCards()
        {
            // The description has three lines separated by CRLF.
            FolderTaskItem task = NewTask("Order paper", "Two boxes\r\nfrom the shop\r\nbefore Friday");
            FolderContactItem contact = NewContact("Berg", "Berg AG");
            RibbonPage page;
            IRibbonPage tasks = Load("ModuleTasks", out page);
            GridControl grid = Field<GridControl>(tasks, "gridControlTasks");
            GridView view = Field<GridView>(tasks, "gridViewTasks");
            // The height is taken in single-line mode, to compare against after the switch.
            int height = grid.Rows[RowOf(view, task)].Height;
            Click(page, "Multiple Lines");
            // The task's row grows by its description's three lines.
            Assert.True(grid.Rows[RowOf(view, task)].Height >= height + 3 * grid.Font.Height);
            // Single Line is set back so later tests start from it.
            Click(page, "Single Line");

            IRibbonPage contacts = Load("ModuleContacts", out page);
            Click(page, "Cards");
            // The contacts grid is reached through the module's currentView field. Its MainView
            // switches between the card view and the grid view.
            GridControl cards = Field<GridControl>(Field<object>(contacts, "currentView"), "gridControlContacts");
            Assert.IsType<CardView>(cards.MainView);
            Click(page, "Table");
            Assert.IsType<GridView>(cards.MainView);
            // Both deletes start together, and Pumping must report that both have finished.
            System.Threading.Tasks.Task[] deleting = { App.Instance.DeleteTask(task), App.Instance.DeleteContact(contact) };
            Assert.True(Pumping(() => deleting.All(d => d.IsCompleted)));
        }

        [Fact]
        public void AClickOnATaskColumnHeaderSortsTheTasksAndAGroupingSetInCodeShowsAtOnce()
        {
            FolderTaskItem[] added = { NewTask("Write report", ""), NewTask("Call Carla", ""), NewTask("Order paper", "") };
            RibbonPage page;
            IRibbonPage tasks = Load("ModuleTasks", out page);
            GridControl grid = Field<GridControl>(tasks, "gridControlTasks");
            GridView view = Field<GridView>(tasks, "gridViewTasks");
            // The DataGridView method is invoked on the GridControl, so the header click arrives
            // as DataGridView would raise it, with row index −1 for the header.
            MethodInfo headerClick = typeof(DataGridView).GetMethod("OnColumnHeaderMouseClick", Any);
            int subject = grid.Columns["gridColumnTSubject"].Index;
            var click = new DataGridViewCellMouseEventArgs(subject, -1, 5, 5, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
            headerClick.Invoke(grid, new object[] { click });
            // One click sorts by subject in ascending order, which gives added[1], added[2],
            // added[0]. Rows not added by this test are filtered out.
            Assert.Equal(new object[] { added[1], added[2], added[0] }, Enumerable.Range(0, view.RowCount).Select(view.GetRow).Where(r => added.Contains(r)));
            // A second click on the same header reverses the order.
            headerClick.Invoke(grid, new object[] { click });
            Assert.Equal(new object[] { added[0], added[2], added[1] }, Enumerable.Range(0, view.RowCount).Select(view.GetRow).Where(r => added.Contains(r)));

            // Grouping the contacts by company (as its radio item does) puts them in the companies' order at once.
            FolderContactItem abel = NewContact("Abel", "Zeta AG"), zorn = NewContact("Zorn", "Alpha AG");
            IRibbonPage contacts = Load("ModuleContacts", out page);
            GridView table = Field<GridView>(Field<object>(contacts, "currentView"), "gridViewContacts");
            UserLocalConfig config = App.Instance.GetUserLocalConfig();
            UserLocalConfig.ContactGroupings grouping = config.ContactGrouping;
            config.ContactGrouping = UserLocalConfig.ContactGroupings.ByCompany;
            // zorn comes before abel because Alpha AG sorts before Zeta AG. No reload runs between
            // setting the grouping and reading the rows.
            Assert.Equal(new object[] { zorn, abel }, Enumerable.Range(0, table.RowCount).Select(table.GetRow).Where(r => r == abel || r == zorn));
            config.ContactGrouping = grouping;
            DeleteEach(App.Instance.DeleteTask, added);
            DeleteEach(App.Instance.DeleteContact, abel, zorn);
        }

        [Fact]
        public void ContactsGroupedByCompanyShowEachCompanysGroupRowAboveItsContacts()
        {
            FolderContactItem abel = NewContact("Abel", "Zeta AG"), kurz = NewContact("Kurz", "Zeta AG"), zorn = NewContact("Zorn", "Alpha AG");
            RibbonPage page;
            IRibbonPage contacts = Load("ModuleContacts", out page);
            GridView table = Field<GridView>(Field<object>(contacts, "currentView"), "gridViewContacts");
            UserLocalConfig config = App.Instance.GetUserLocalConfig();
            UserLocalConfig.ContactGroupings grouping = config.ContactGrouping;
            config.ContactGrouping = UserLocalConfig.ContactGroupings.ByCompany;
            // The group rows as the grid draws them (after the module's own CustomDrawGroupRow handler).
            var drawn = new List<string>();
            // This handler is added after the module's own, so the collected text is what that
            // handler leaves.
            table.CustomDrawGroupRow += (s, e) => drawn.Add(((GridGroupRowInfo)e.Info).GroupText);
            // The module is docked into a shown form and drawn into a bitmap, so the grid paints
            // its group rows and raises the event.
            using (Form form = new Form { ClientSize = new Size(900, 600) })
            using (Bitmap shot = new Bitmap(900, 600))
            {
                ((Control)contacts).Dock = DockStyle.Fill;
                form.Controls.Add((Control)contacts);
                form.Show();
                table.GridControl.DrawToBitmap(shot, new Rectangle(Point.Empty, shot.Size));
            }
            // The setting is restored before the assertion, so it is back even when the assertion
            // fails.
            config.ContactGrouping = grouping;
            // Each company appears once even though two contacts share Zeta AG. The filter keeps
            // only the company group rows.
            Assert.Equal(new[] { "Company name: Alpha AG", "Company name: Zeta AG" }, drawn.Where(t => t.EndsWith(" AG")));
            DeleteEach(App.Instance.DeleteContact, abel, kurz, zorn);
        }

        [Fact]
        public void TheTasksFoldersAndCategoriesColumnsShowTheirNamesAndTheTasksGroupByCategory()
        {
            Category alpha = NewCategory("Alpha"), beta = NewCategory("Beta");
            FolderTaskItem[] added = { NewTask("Call Carla", ""), NewTask("Write report", ""), NewTask("Order paper", "") };
            added[0].AddCategoryToItem(beta);
            added[1].AddCategoryToItem(alpha);
            added[2].AddCategoryToItem(beta);
            RibbonPage page;
            IRibbonPage tasks = Load("ModuleTasks", out page);
            GridView view = Field<GridView>(tasks, "gridViewTasks");
            // The folders column shows the folder's display name, and the categories column shows
            // the category name.
            Assert.Equal("Tasks", view.GetRowCellDisplayText(RowOf(view, added[0]), Field<GridColumn>(tasks, "gridColumnTFolders")));
            Assert.Equal("Beta", view.GetRowCellDisplayText(RowOf(view, added[0]), Field<GridColumn>(tasks, "gridColumnTCategories")));
            UserLocalConfig config = App.Instance.GetUserLocalConfig();
            UserLocalConfig.TaskGroupings grouping = config.TaskGrouping;
            config.TaskGrouping = UserLocalConfig.TaskGroupings.Categories;
            // The rows are read while grouping by categories is set, before the setting is
            // restored.
            List<object> rows = Enumerable.Range(0, view.RowCount).Select(view.GetRow).Where(r => added.Contains(r)).ToList();
            config.TaskGrouping = grouping;
            // The Alpha group sorts before Beta, so added[1], the only task in Alpha, comes first.
            Assert.Equal(new object[] { added[1] }, rows.Take(1));
            DeleteEach(App.Instance.DeleteTask, added);
            DeleteEach(App.Instance.DeleteCategory, alpha, beta);
        }

        [Fact]
        public void ARightClickOnATaskColumnHeaderOffersThePriorityColumnWhichThenShowsTheTasksPriority()
        {
            FolderTaskItem task = ObjectFactory.CreateFolderTaskItem();
            task.Subject = "Fix the door";
            task.Priority = 7;
            task.DesiredFolderIds = fx.Tasks.OidString;
            App.Instance.AddTask(task).Wait();
            RibbonPage page;
            IRibbonPage tasks = Load("ModuleTasks", out page);
            GridControl grid = Field<GridControl>(tasks, "gridControlTasks");
            GridView view = Field<GridView>(tasks, "gridViewTasks");
            // The priority column is not in the grid before the chooser is used.
            Assert.False(grid.Columns.Contains("gridColumnTPrio"));
            var click = new DataGridViewCellMouseEventArgs(grid.Columns["gridColumnTSubject"].Index, -1, 5, 5, new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0));
            typeof(DataGridView).GetMethod("OnColumnHeaderMouseClick", Any).Invoke(grid, new object[] { click });
            // The right click opens the view's column chooser, whose first item hosts the list of
            // columns that can be ticked.
            ToolStripDropDown chooser = Field<ToolStripDropDown>(view, "columnChooser");
            CheckedListBox columns = (CheckedListBox)((ToolStripControlHost)chooser.Items[0]).Control;
            columns.SetItemChecked(columns.Items.IndexOf("Priority"), true);
            chooser.Close();
            // Once ticked, the column is added to the grid and shows the priority as text.
            Assert.Equal("7", grid.Rows[RowOf(view, task)].Cells["gridColumnTPrio"].Value);
            System.Threading.Tasks.Task deleting = App.Instance.DeleteTask(task);
            Assert.True(Pumping(() => deleting.IsCompleted));
        }
    }
}
