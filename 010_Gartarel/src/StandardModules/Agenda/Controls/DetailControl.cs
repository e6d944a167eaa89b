using System.Windows.Controls;

namespace Gartarel.StandardModules.Agenda.Controls
{
    /// <summary>
    /// Base of the controls that the agenda's detail pane shows for one item; its DataContext is
    /// the item's detail view model.
    /// </summary>
    public class DetailControl : UserControl
    {
    }
}
