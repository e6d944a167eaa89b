using System.Linq;
using BLL;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Card;
using Xunit;
using static Gartarel.Tests.CalendarRibbonTests;

namespace Gartarel.Tests
{
    /// <summary>
    /// The contacts module's cards after a custom field of the contacts is renamed (as a sync brings it): each
    /// refresh of the custom fields keeps one card field for it.
    /// </summary>
    [Collection("program")]
    public class ContactCardsTests : IClassFixture<StartFixture>
    {
        [Fact]
        public void RenamedCustomFieldStaysOneCardFieldOverRefreshes()
        {
            string[] cardFields = null;
            WithMainWindow(main =>
            {
                var view = (ContactControls.ContactGridView)Field<object>(ImportSearchNotesTests.Module(main, "ribbonPageContacts"), "gridView");
                CustomField field = ObjectFactory.CreateCustomField();
                field.FieldName = "Shoe size";
                field.FieldType = typeof(string);
                field.FolderItemType = FolderTypes.ContactFolder;
                App.Instance.AddCustomField(field).Wait();
                view.InitializeCustomFields();
                field.FieldName = "Boot size";
                for (int i = 0; i < 3; i++)
                    view.InitializeCustomFields();
                cardFields = Field<CardView>(view, "cardViewContacts").Columns.Cast<GridColumn>()
                    .Where(c => c.Tag is CustomField || c.FieldName == "").Select(c => c.Caption).ToArray();
                return true;
            });
            Assert.Equal(new[] { "Boot size" }, cardFields);
        }
    }
}
