/*
 * Holds one folder's sync outcome as new, updated and deleted entries, each a title and subtitle
 * pair. The lists start empty, so callers can add to them without creating them first.
 */
using System.Collections.Generic;

namespace GoogleSyncService
{
    public class SyncResultList
    {
        public string foldername;
        public List<SyncResultListEntry> lNew = new List<SyncResultListEntry>();
        public List<SyncResultListEntry> lUpdate = new List<SyncResultListEntry>();
        public List<SyncResultListEntry> lDelete = new List<SyncResultListEntry>();
    }

    public class SyncResultListEntry
    {
        internal string title = "";
        internal string subtitle = "";

        public SyncResultListEntry(string title, string subtitle)
        {
            this.title = title;
            this.subtitle = subtitle;
        }
    }
}
