/*
 * Collects a sync run's per-folder outcomes, one SyncResultList per folder, kept apart for
 * appointments and contacts on the local side and the Google side.
 */
using System.Collections.Generic;

namespace GoogleSyncService
{
    public class GSyncServiceResult
    {
        public List<SyncResultList> lApptsGartarel = new List<SyncResultList>();
        public List<SyncResultList> lContactsGartarel = new List<SyncResultList>();
        public List<SyncResultList> lApptsGoogle = new List<SyncResultList>();
        public List<SyncResultList> lContactsGoogle = new List<SyncResultList>();
    }
}
