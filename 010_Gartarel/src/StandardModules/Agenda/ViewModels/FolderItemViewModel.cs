using BLL;
using StandardModules.Agenda;

namespace Gartarel.StandardModules.Agenda.ViewModels
{
    /// <summary>
    /// List row for one task, note or contact of a folder column. Its text is the item's own (a
    /// subject, or a contact's full name).
    /// </summary>
    public class FolderItemViewModel : ListItemViewModel
    {
        public FolderItemViewModel(ColumnFolderItemViewModel parentViewModel, FolderItem folderItem)
        {
            ParentViewModel = parentViewModel;
            FolderItem = folderItem;
        }

        public FolderItem FolderItem { get; private set; }

        public string Text
        {
            get { return FolderItem.ToString(); }
        }

        public string Description
        {
            get { return FolderItem.Description; }
        }
    }
}
