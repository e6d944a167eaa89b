using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace EvbeBex.ModelClasses
{
    [Serializable()]
    public class MainViewStates
    {
        public Rectangle bounds;
        public Boolean sharedCalendarsCollapsed;
        public Int32 leftSplitterDistance;
        public Int32 timelineSplitterDistance;
        public String frontPageName;
        public List<String> displayUserIds;
        public Boolean showTimeline;
        public Boolean overlayCalendars;
        public FormWindowState windowState;
        public Boolean contactsShowAllUsers;
        public Boolean contactsFlatView;
        public Int32 contactsViewMode;
        public Rectangle filterViewBounds;
        public Boolean filterViewOpen;
        public Boolean todoPanel1Collapsed;
        public Boolean todoPanel2Collapsed;
        public Boolean todoPanel3Collapsed;
        public Int32 todoPanel2ExpandedHeight;
        public Int32 todoPanel3ExpandedHeight;
        public Int32[] todoPanel1ColumnWidths;
        public Int32[] todoPanel2ColumnWidths;
        public Int32[] todoPanel3ColumnWidths;
        public String qatLayout;

        public MainViewStates()
            : base()
        {
            // Only displayUserIds starts non-null; the column-width arrays and the strings stay
            // null until assigned.
            displayUserIds = new List<String>();
        }
    }
}
