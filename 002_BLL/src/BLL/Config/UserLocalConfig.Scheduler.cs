/*
 * Adds the calendar display settings to the per-user configuration. Each setter goes through the
 * shared Set helper, so PropertyChanged fires only when a value really changes.
 */
using DevExpress.XtraScheduler;

namespace BLL.Config
{
    /// <summary>
    /// The calendar display settings of UserLocalConfig (types of the scheduler control).
    /// </summary>
    public partial class UserLocalConfig
    {
        private AppointmentTimeVisibility m_ShowStartTime = AppointmentTimeVisibility.Always;
        private AppointmentTimeVisibility m_ShowEndTime = AppointmentTimeVisibility.Always;
        /// <summary>
        /// Start and end time visibility default to Always. These three fields keep the zero value
        /// of their enum until a user sets them.
        /// </summary>
        private AppointmentTimeDisplayType m_TimeDisplayType;
        private AppointmentStatusDisplayType m_ApptDisplayType;
        private AppointmentStatusDisplayType m_AllDayApptDisplayType;

        public AppointmentTimeVisibility ShowStartTime { get { return m_ShowStartTime; } set { Set(ref m_ShowStartTime, value, "ShowStartTime"); } }
        public AppointmentTimeVisibility ShowEndTime { get { return m_ShowEndTime; } set { Set(ref m_ShowEndTime, value, "ShowEndTime"); } }
        public AppointmentTimeDisplayType TimeDisplayType { get { return m_TimeDisplayType; } set { Set(ref m_TimeDisplayType, value, "TimeDisplayType"); } }
        public AppointmentStatusDisplayType ApptDisplayType { get { return m_ApptDisplayType; } set { Set(ref m_ApptDisplayType, value, "ApptDisplayType"); } }
        public AppointmentStatusDisplayType AllDayApptDisplayType { get { return m_AllDayApptDisplayType; } set { Set(ref m_AllDayApptDisplayType, value, "AllDayApptDisplayType"); } }
    }
}
