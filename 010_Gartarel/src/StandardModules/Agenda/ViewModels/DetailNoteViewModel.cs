using BLL;

using StandardModules;
using StandardModules.Agenda.Dialogs;
using SharedComponents;
using System.Windows; 

namespace Gartarel.StandardModules.Agenda.ViewModels
{
    /// <summary>
    /// Note panel adds nothing yet; folder and category lists come from the base.
    /// </summary>
    public class DetailNoteViewModel: DetailFolderItemViewModel
    {
        public DetailNoteViewModel()
        {
        }
    }
}
