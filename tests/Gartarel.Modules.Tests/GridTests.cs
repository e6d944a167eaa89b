using System.Linq;
using System.Windows.Forms;
using BLL;
using BLL.Config;
using BLL.ModuleBase;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Card;
using DevExpress.XtraGrid.Views.Grid;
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

        private static int RowOf(GridView view, object row)
        {
            return Enumerable.Range(0, view.RowCount).Single(h => view.GetRow(h) == row);
        }

        [Fact]
        public void MultipleLinesShowsTheTasksDescriptionsAndCardsShowsTheContactsAsCards()
        {
            FolderTaskItem task = NewTask("Order paper", "Two boxes\r\nfrom the shop\r\nbefore Friday");
            FolderContactItem contact = NewContact("Berg", "Berg AG");
            RibbonPage page;
            IRibbonPage tasks = Load("ModuleTasks", out page);
            GridControl grid = Field<GridControl>(tasks, "gridControlTasks");
            GridView view = Field<GridView>(tasks, "gridViewTasks");
            int height = grid.Rows[RowOf(view, task)].Height;
            Click(page, "Multiple Lines");
            // The task's row grows by its description's three lines.
            Assert.True(grid.Rows[RowOf(view, task)].Height >= height + 3 * grid.Font.Height);
            Click(page, "Single Line");

            IRibbonPage contacts = Load("ModuleContacts", out page);
            Click(page, "Cards");
            GridControl cards = Field<GridControl>(Field<object>(contacts, "currentView"), "gridControlContacts");
            Assert.IsType<CardView>(cards.MainView);
            Click(page, "Table");
            Assert.IsType<GridView>(cards.MainView);
            System.Threading.Tasks.Task[] deleting = { App.Instance.DeleteTask(task), App.Instance.DeleteContact(contact) };
            Assert.True(Pumping(() => deleting.All(d => d.IsCompleted)));
        }
    }
}
