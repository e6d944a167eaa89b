/*
 * Template selector that exposes a folder item view model plus normal-mode and edit-mode templates
 * as properties that markup can set.
 */
using Gartarel.StandardModules.Agenda.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace StandardModules.Agenda
{
    public class DataTemplateSelector_FolderChecker : DataTemplateSelector
    {
        public ColumnFolderItemViewModel ColFolderItemVM { get; set; }
        public DataTemplate NormalModeTemplate { get; set; }
        public DataTemplate EditModeTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            return null;
        }
    }
}
