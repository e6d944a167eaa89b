using System.Collections.Generic;

namespace Gartarel.Views
{
    public partial class MainView
    {
        /// <summary>
        /// What a context menu acts on, carried in the menu's Tag: the item clicked (an appointment
        /// or a task) and the users whose calendar shows it.
        /// </summary>
        public class ContextMenuInfo
        {
            public List<EvbeBex.ModelClasses.User> calendarUsers;
            public object context;
        }
    }
}
