/*
 * Plain in-memory message for a mobile push notification, with no persistence or logic; only Badge
 * is nullable, so it can stay unset.
 */
using System;

namespace BLL.GartarelMobile
{
    public class PushNotifyMsg
    {
        public Guid NId { get; set; }
        public String Text { get; set; }
        public String MobileDeviceToken { get; set; }
        public DateTime Created { get; set; }

        public Guid UserId { get; set; }

        public Guid ItemId { get; set; }
        public int ItemType { get; set; }
        public Guid ReminderId { get; set; }

        public int? Badge { get; set; }


        public PushNotifyMsg()
        {
        }
    }
}
