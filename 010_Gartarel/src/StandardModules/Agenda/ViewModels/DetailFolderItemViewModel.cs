/*
 * Adds two observable lists of checkable entries to the detail base, one for folders and one for
 * categories, which derived detail models fill and read. Both lists are created empty in the
 * constructor. Replacing a list raises a change notification, while the appointment model clears
 * and refills the existing instances instead.
 */
using BLL;
using System.Collections.ObjectModel;
using StandardModules;
using SharedComponents;
using System.Windows;

namespace Gartarel.StandardModules.Agenda.ViewModels
{
    public class DetailFolderItemViewModel: DetailItemViewModel
    {
        private ObservableCollection<CheckableObjectViewModel> allFolders;
        private ObservableCollection<CheckableObjectViewModel> allCategories;

        
        public DetailFolderItemViewModel()
        {
            AllFolders = new System.Collections.ObjectModel.ObservableCollection<CheckableObjectViewModel>();
            AllCategories = new System.Collections.ObjectModel.ObservableCollection<CheckableObjectViewModel>();
        }

        public ObservableCollection<CheckableObjectViewModel> AllFolders
        {
            get
            {
                return allFolders;
            }
            set
            {
                SetProperty(ref allFolders, value, "AllFolders");
            }
        }

        public ObservableCollection<CheckableObjectViewModel> AllCategories
        {
            get
            {
                return allCategories;
            }
            set
            {
                SetProperty(ref allCategories, value, "AllCategories");
            }
        }
    }


}
