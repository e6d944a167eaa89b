/*
 * Bundles a table name with batch and table positions and counts into an EventArgs subclass, so
 * they can travel as event data.
 */
using System;

namespace SFClient
{
    public class SyncProgressEventArgs : EventArgs
    {
        public String TableName;
        public Int32 BatchNumber;
        public Int32 BatchCount;
        public Int32 TableNumber;
        public Int32 TableCount;

        /// <summary>
        /// Copies each argument into its matching public field unchecked, so null names or
        /// out-of-range numbers pass through as given.
        /// </summary>
        public SyncProgressEventArgs(String tablename, Int32 batchnumber, Int32 batchcount, Int32 tablenumber, Int32 tablecount)
        {
            this.TableName = tablename;
            this.BatchNumber = batchnumber;
            this.BatchCount = batchcount;
            this.TableNumber = tablenumber;
            this.TableCount = tablecount;
        }
    }
}
