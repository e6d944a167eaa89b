namespace GoogleSyncService
{
    /// <summary>The appointment status codes of the database (FolderRecurItem.Status).</summary>
    internal static class LongIDMapping
    {
        /// <summary>Busy, the status a new appointment gets.</summary>
        public const int ofDefault = 2;
    }

    /// <summary>The appointment type codes of the database (FolderRecurItem.AppointmentType).</summary>
    internal static class OutlookAppointmentTypes
    {
        /// <summary>A single appointment, not part of a series.</summary>
        public const int ofNormal = 0;
    }
}
