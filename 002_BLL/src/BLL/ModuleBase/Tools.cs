/*
 * Event argument types that carry either a single string or a list of strings to event handlers.
 */
using System;
using System.Collections.Generic;

namespace BLL.ModuleBase
{
    #region Event argument classes
    public class StringDataEventArgs : EventArgs
    {
        public string Data { get; set; }

        public StringDataEventArgs(string data)
        {
            this.Data = data;
        }
    }

    public class StringListDataEventArgs : EventArgs
    {
        public List<string> Data { get; set; }

        public StringListDataEventArgs(List<string> data)
        {
            this.Data = data;
            // A null list is replaced with an empty one, so Data is non-null right after
            // construction.
            if (this.Data == null) this.Data = new List<string>();

        }
    }

    #endregion Event argument classes
}
