using System;

using DevExpress.Xpo;

namespace GartarelMobile
{
    public class MobileItem : XPObject
    {
        /// <summary>
        /// Reference end of the device's MobileItems association; both ends name the same
        /// association.
        /// </summary>
        [Association("MobileDevice_MobileItems", typeof(MobileDevice))]
        public MobileDevice MobileDevice;

        // Fields...
        private string deviceId;
        private Guid gartarelId;
        private int appointmentType;
        

        public MobileItem(Session session) : base(session) { }

        /// <summary>
        /// DeviceId is a separate string, and this code does not tie it to the MobileDevice
        /// reference.
        /// </summary>
        public string DeviceId
        {
            get { return deviceId; }
            set
            {
                if (value == deviceId) return;
                SetPropertyValue<string>("DeviceId", ref deviceId, value);
            }
        }

        public Guid GartarelId
        {
            get { return gartarelId; }
            set
            {
                if (value == gartarelId) return;
                SetPropertyValue<Guid>("GartarelId", ref gartarelId, value);
            }
        }

        public int AppointmentType
        {
            get { return appointmentType; }
            set
            {
                if (value == appointmentType) return;
                SetPropertyValue<int>("AppointmentType", ref appointmentType, value);
            }
        }
    }
}
