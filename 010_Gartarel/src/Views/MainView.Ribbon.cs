using System;
using System.Linq;
using BLL;
using BLL.Config;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraScheduler;

namespace Gartarel.Views
{
    /// <summary>
    /// The calendar page's items that the window handles itself, the folder of a new appointment
    /// and the task reminders.
    /// </summary>
    public partial class MainView
    {
        private ReminderView reminderView;

        /// <summary>
        /// The user's first calendar folder that takes new items (the user's own first), for a new
        /// appointment with no folder chosen.
        /// </summary>
        private string DefaultApptFolderId()
        {
            Folder folder = App.Instance.GetFoldersWithTypeAndRight(typeof(ApptFolder), App.AccessRightTypes.Create)
                .OrderBy(f => f.Owner != null && f.Owner.OID == actingUser.OID ? 0 : 1).FirstOrDefault();
            return folder == null ? "" : folder.OidString;
        }

        private void iContactCategories_ItemClick(object sender, ItemClickEventArgs e)
        {
            using (CategoryView view = new CategoryView(true))
            {
                view.ShowDialog(this);
            }
        }

        /// <summary>
        /// Shows the news panel and reads the feed now, as the news timer does.
        /// </summary>
        private void barButtonItemRssFeed_ItemClick(object sender, ItemClickEventArgs e)
        {
            dockPanelRss.Visibility = DockVisibility.Visible;
            rssTimer_Elapsed(sender, null);
        }

        /// <summary>
        /// A view chosen on the calendar becomes the user's view type, which
        /// schedulerControl1_VisibleIntervalChanged maps back onto the control.
        /// </summary>
        private void schedulerControl1_ActiveViewChanged(object sender, EventArgs e)
        {
            switch (schedulerControl1.ActiveViewType)
            {
                case SchedulerViewType.Day:
                    if (userLocalConfig.SchedActiveViewType != UserLocalConfig.SchedViewTypes.Week)
                        userLocalConfig.SchedActiveViewType = UserLocalConfig.SchedViewTypes.Day;
                    break;
                case SchedulerViewType.Week:
                    userLocalConfig.SchedActiveViewType = UserLocalConfig.SchedViewTypes.WorkWeek;
                    break;
                case SchedulerViewType.WorkWeek:
                    userLocalConfig.SchedActiveViewType = UserLocalConfig.SchedViewTypes.Month;
                    break;
                case SchedulerViewType.Month:
                    userLocalConfig.SchedActiveViewType = UserLocalConfig.SchedViewTypes.FourWeeks;
                    break;
                case SchedulerViewType.Timeline:
                    userLocalConfig.SchedActiveViewType = UserLocalConfig.SchedViewTypes.Timeline;
                    break;
            }
            // The time scale check boxes go with the timeline.
            if (schedulerControl1.ActiveViewType != SchedulerViewType.Timeline)
                SetTimelineChecker(false);
            ApplyDaysShown(sender, e);
        }

        /// <summary>
        /// The days the day view shows: where the user's view type is Week (the day view from the
        /// week's first day), the week of the chosen working days (SchedMultiDayType); else one day.
        /// </summary>
        private void ApplyDaysShown(object sender, EventArgs e)
        {
            int days = 1;
            if (userLocalConfig.SchedActiveViewType == UserLocalConfig.SchedViewTypes.Week)
            {
                days = userLocalConfig.SchedMultiDayType == UserLocalConfig.SchedMultiDayTypes.Working5Days ? 5
                    : userLocalConfig.SchedMultiDayType == UserLocalConfig.SchedMultiDayTypes.Working6Days ? 6 : 7;
            }
            if (schedulerControl1.DayView.VisibleDayCount == days)
                return;
            schedulerControl1.DayView.VisibleDayCount = days;
            schedulerControl1.RefreshData();
            UpdateActiveIntervallLabel();
        }
    }
}
