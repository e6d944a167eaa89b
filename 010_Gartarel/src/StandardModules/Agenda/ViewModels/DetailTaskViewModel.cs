/*
 * Detail view model for tasks, using only the inherited folder and category lists.
 */
using BLL;
using StandardModules;
using SharedComponents;
using System.Windows; 

namespace Gartarel.StandardModules.Agenda.ViewModels
{
    public class DetailTaskViewModel: DetailFolderItemViewModel
    {
        public DetailTaskViewModel()
        {
        }
    }
}
