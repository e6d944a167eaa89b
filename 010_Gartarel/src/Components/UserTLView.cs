using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using EvbeBex.ModelClasses;

namespace Gartarel.Components
{
    public class UserTLView
    {
        public User user;
        /// <summary>
        /// true means free. The array is indexed by hours since the control's start.
        /// </summary>
        public bool[] hours; // every hour as index
        public OrderedDictionary appoViews; // appointment in the user line
        public bool checkedForChecking;

        public UserTLView()
        {
            appoViews = new OrderedDictionary();
        }

        internal void ResetHourIndexes(int totalHours)
        {
            hours = new bool[totalHours];

            // mark every hour as free
            for (int i = 0; i < hours.Length; i++)
                hours[i] = true;
        }

        internal void AddBusyHours(int startHourIndex, int endHourIndex)
        {
            // Clamps only the end, so appointments running past the range stop at the last slot.
            endHourIndex = Math.Min(endHourIndex, hours.Length - 1);

            // change to busy at the appointment hours
            for (int i = startHourIndex; i <= endHourIndex; i++)
                hours[i] = false;
        }

    }
}
