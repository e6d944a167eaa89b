/*
 * Chooses the template for a minimized column by the column view model's type: appointment columns
 * get ApptTemplate, mail columns get MailTemplate, and any other item, including null, gets null.
 */
using Gartarel.StandardModules.Agenda.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace StandardModules.Agenda
{
    public class DataTemplateSelector_MinimizedView : DataTemplateSelector
    {
        public DataTemplate ApptTemplate { get; set; }
        public DataTemplate MailTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is ColumnApptViewModel) { return ApptTemplate; }
            if (item is ColumnMailViewModel) { return MailTemplate; }

            return null;
        }
    }
}
