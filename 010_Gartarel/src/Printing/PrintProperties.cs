#region Using directives

using Gartarel.Printing;
using System;
using System.Collections.Generic;
using EvbeBex.ModelClasses;
using static Gartarel.Controller;

#endregion

namespace Gartarel.Printing
{
    public class PrintProperties
    {
        public PrintingTypes printingType;
        public DateTime start;
        public DateTime end;
        public List<User> appoUsers;
        public List<User> todoUsers;
        public Contacts contactcs;
        public ContactListTypes contactListType;
        public bool urgentTodos;
        public bool normalTodos;
        public bool doneTodos;
        public int startPrio;
        public int endPrio;
        public bool sheetIncludeTodos;
        public bool overlayCalendars = false;

        public PrintProperties()
        {
            // The range copies the view at construction time and does not follow later view
            // changes.
            start = Model.Instance.MainViewStart;
            end = Model.Instance.MainViewEnd;

            appoUsers = new List<User>();
            appoUsers.Add(ApplicationSession.ActingUser);

            todoUsers = new List<User>();
            todoUsers.Add(ApplicationSession.ActingUser);

            urgentTodos = true;
            // doneTodos, sheetIncludeTodos and overlayCalendars start false, and both priority
            // bounds start at 0.
            normalTodos = true;
        }

    }
}
