/*
 * Picks the WPF DataTemplate for each agenda column item by testing its runtime view-model type,
 * with templates supplied through the settable properties.
 */
using System.Windows;
using System.Windows.Controls;

namespace StandardModules.Agenda
{
    public class DataTemplateSelector_ColumnViewModel : DataTemplateSelector
    {
        public DataTemplate ApptTemplate { get; set; }
        public DataTemplate ContactTemplate { get; set; }
        public DataTemplate MailTemplate { get; set; }
        public DataTemplate NoteTemplate { get; set; }
        public DataTemplate TaskTemplate { get; set; }
        public DataTemplate FreeSpaceTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Checks run in order and the first match wins, so if one listed type derives from
            // another, the earlier check decides.
            if (item is ColumnApptViewModel) return ApptTemplate;
            if (item is ColumnContactViewModel) return ContactTemplate;
            if (item is ColumnMailViewModel) return MailTemplate;
            if (item is ColumnNoteViewModel) return NoteTemplate;
            if (item is ColumnTaskViewModel) return TaskTemplate;
            // A null item or any other type falls through to here; an unassigned template property
            // yields null.
            return FreeSpaceTemplate;
        }


    }
}
