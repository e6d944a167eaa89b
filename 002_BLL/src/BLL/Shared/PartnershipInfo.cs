using System;

namespace BLL.Shared
{
    /// <summary>
    /// This class encapsulates information about a synchronization partnership
    /// </summary>
    [Serializable]
    public class PartnershipInfo
    {
        public DateTime LastSynced { get; set; }

        public Guid ClientId { get; set; }

        public Guid ServerId { get; set; }

        /// <summary>
        /// The Name of the Partnership on this Client
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Returns a useful description of the Partnership
        /// </summary>
        public override string ToString()
        {
            // LastSynced is formatted with the current culture's default DateTime format, so the
            // text differs between machines.
            return (Name + " (Last login: " + LastSynced + ")");
        }
    }
}
