/*
 * Base for the detail views: holds the list entry being shown and an edit-mode flag, and offers
 * virtual hooks to react to a new entry, load data and save. ListItemModelChanged runs only when
 * SetProperty reports that the entry actually changed. While editing, CanExitDetailMode asks
 * whether to save: Yes returns the SaveChanges result, Cancel returns false, and No returns true,
 * dropping the edits.
 */
using BLL;
using StandardModules;
using System.Windows;

namespace Gartarel.StandardModules.Agenda.ViewModels
{
    public class DetailItemViewModel: ViewModelBase
    {
        public DetailItemViewModel()
        {
        }

        private ListItemViewModel listItemViewModel;
        public ListItemViewModel ListItemViewModel
        {
            get
            {
                return listItemViewModel;
            }
            set
            {
                if (SetProperty(ref listItemViewModel, value, "ListItemViewModel"))
                {
                    ListItemModelChanged();
                }
            }
        }

        private bool isInEditMode;
        public bool IsInEditMode
        {
            get
            {
                return isInEditMode;
            }
            set
            {
                SetProperty(ref isInEditMode, value, "IsInEditMode");
            }
        }

        protected virtual void ListItemModelChanged()
        {
        }

        public virtual void LoadData()
        {
        }

        /// <summary>
        /// Because the base returns false, a derived model that does not override saving keeps the
        /// user in the view when they answer Yes.
        /// </summary>
        public virtual bool SaveChanges()
        {
            return false;
        }

        public bool CanExitDetailMode()
        {
            if (IsInEditMode)
            {
                MessageBoxResult res = MessageBox.Show(Gartarel.StandardModules.Agenda.Res.Strings.DoSave, Gartarel.StandardModules.Agenda.Res.Strings.DoSaveCap, MessageBoxButton.YesNoCancel, MessageBoxImage.Question, MessageBoxResult.Yes);
                if (res == MessageBoxResult.Yes)
                {
                    return SaveChanges();
                }
                else if (res == MessageBoxResult.Cancel)
                {
                    return false;
                }
                return true;
            }
            else
            {
                return true;
            }
        }
    }


}
