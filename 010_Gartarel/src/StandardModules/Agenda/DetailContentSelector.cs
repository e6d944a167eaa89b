/*
 * Picks the detail-pane template by the detail view model's runtime type, checking appointment,
 * contact, mail, note and task in turn. Any item matching none of these, including null, gets
 * ContactTemplate, so the pane falls back to the contact layout rather than to no template.
 */
using System.Windows;
using System.Windows.Controls;
using Gartarel.StandardModules.Agenda.ViewModels;

namespace StandardModules.Agenda
{
    public class DetailContentSelector : DataTemplateSelector
    {
        public DataTemplate ApptTemplate { get; set; }
        public DataTemplate ContactTemplate { get; set; }
        public DataTemplate MailTemplate { get; set; }
        public DataTemplate NoteTemplate { get; set; }
        public DataTemplate TaskTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is DetailApptViewModel)
            { return ApptTemplate; }
            if (item is DetailContactViewModel)
            { return ContactTemplate; }
            if (item is DetailMailViewModel)
            { return MailTemplate; }
            if (item is DetailNoteViewModel)
            { return NoteTemplate; }
            if (item is DetailTaskViewModel)
            { return TaskTemplate; }

            return ContactTemplate;
        }
    }
}
