/*
 * Base class for rows in the agenda columns. It holds the owning column, the dummy and new-item
 * flags, and a selection flag that raises change notifications. A static factory maps a column
 * view model type to a matching empty detail view model.
 */
using StandardModules.Agenda;
using System;

namespace Gartarel.StandardModules.Agenda.ViewModels
{
    public class ListItemViewModel: global::StandardModules.ViewModelBase
    {
        public ListItemViewModel()
        {
        }

        /// <summary>
        /// Subclasses hide this with a typed version that casts the stored value.
        /// </summary>
        public ColumnViewModel ParentViewModel { get; set; }

        public bool IsDummy { get; set; } //for any list item kind

        public bool IsNewItem { get; set; } //for any list item kind


        private bool isSelected = false;
        public bool IsSelected
        {
            get {return this.isSelected;}
            set { this.SetProperty(ref isSelected, value, "IsSelected"); }
        }

        /// <summary>
        /// Matches exact types only, so a subclass of one of these column types, or any other type,
        /// returns null.
        /// </summary>
        internal static DetailItemViewModel CreateDetailItemViewModel(System.Type columnViewModeltype)
        { 
            DetailItemViewModel result = null;
            if (columnViewModeltype == typeof(ColumnMailViewModel))
                result = new DetailMailViewModel();
            else if (columnViewModeltype == typeof(ColumnApptViewModel))
                result = new DetailApptViewModel();
            else if (columnViewModeltype == typeof(ColumnNoteViewModel))
                result = new DetailNoteViewModel();
            else if (columnViewModeltype == typeof(ColumnTaskViewModel))
                result = new DetailTaskViewModel();
            else if (columnViewModeltype == typeof(ColumnContactViewModel))
                result = new DetailContactViewModel();

            return result;
        }
    }
}
