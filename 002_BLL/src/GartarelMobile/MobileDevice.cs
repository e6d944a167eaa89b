/*
 * Persists a mobile device under a string id, recording its owner, its last sync time and whether
 * appointments, tasks and contacts were ever synced. It owns its MobileItem records through an
 * aggregated association. Each setter returns early when the value is unchanged, so a no-op
 * assignment raises no change notification.
 */
using System;

using DevExpress.Xpo;

namespace GartarelMobile
{
    public class MobileDevice : XPCustomObject
    {
        // Fields...
        private Guid deviceOwner;
        private DateTime lastSync;
        private bool everSyncedAppts;
        private bool everSyncedTasks;
        private bool everSyncedContacts;

        public MobileDevice(Session session) : base(session) { }

        /// <summary>
        /// Key(false) means the key is not generated, so MobileDeviceId must be set before the
        /// object is saved.
        /// </summary>
        [Persistent, Key(false)]
        public string MobileDeviceId { get; set; }

        /// <summary>
        /// The owner is kept as a bare Guid, not as an object reference.
        /// </summary>
        public Guid DeviceOwner
        {
            get { return deviceOwner; }
            set
            {
                if (value == deviceOwner) return;
                SetPropertyValue<Guid>("DeviceOwner", ref deviceOwner, value);
            }
        }

        public DateTime LastSync
        {
            get { return lastSync; }
            set
            {
                if (value == lastSync) return;
                SetPropertyValue<DateTime>("LastSync", ref lastSync, value);
            }
        }

        public bool EverSyncedAppts
        {
            get { return everSyncedAppts; }
            set
            {
                if (value == everSyncedAppts) return;
                SetPropertyValue<bool>("EverSyncedAppts", ref everSyncedAppts, value);
            }
        }

        public bool EverSyncedTasks
        {
            get { return everSyncedTasks; }
            set
            {
                if (value == everSyncedTasks) return;
                SetPropertyValue<bool>("EverSyncedTasks", ref everSyncedTasks, value);
            }
        }

        public bool EverSyncedContacts
        {
            get { return everSyncedContacts; }
            set
            {
                if (value == everSyncedContacts) return;
                SetPropertyValue<bool>("EverSyncedContacts", ref everSyncedContacts, value);
            }
        }

        /// <summary>
        /// Aggregated makes the items part of the device, so deleting the device also deletes its
        /// items; this collection pairs with MobileItem.MobileDevice through the shared association
        /// name.
        /// </summary>
        [Aggregated, Association("MobileDevice_MobileItems", typeof(MobileItem))]
        public XPCollection<MobileItem> MobileItems
        {
            get { return GetCollection<MobileItem>("MobileItems"); }
        }
    }
}
