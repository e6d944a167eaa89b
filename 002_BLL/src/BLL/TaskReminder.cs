using System;

namespace BLL
{
    /// <summary>
    /// A due reminder of a task for one user (FirebirdServerDataLayer.GetTaskCurrentReminders).
    /// </summary>
    public class TaskReminder
    {
        public Guid OID { get; set; }
        public DateTime AlertTime { get; set; }
        public DateTime Deadline { get; set; }
        public string Subject { get; set; }
    }
}
