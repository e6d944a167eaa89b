/*
 * Records the last IMAP sync time of one account. It is read from a database row or filled through
 * its setters, and Create inserts it through the data access layer.
 */
using System;
using System.Data;
using BLL;

namespace EmailModule.EmailDB.BLL
{
    class LastImapSync
    {
        #region --- member ---

        private DateTime lastSyncDate;
        private int accountId;
        private int lastSyncId;

        #endregion --- member ---


        #region --- constructors ---

        public LastImapSync() 
        {
        }

        /// <summary>
        /// Each column must hold a non-null value of exactly the cast type, or the unboxing throws.
        /// </summary>
        public LastImapSync( DataRow row )
        {
            this.lastSyncId = (int)row["LASTIMAPSYNCID"];
            this.accountId = (int)row["ACCOUNTID"];
            this.lastSyncDate = (DateTime)row["LASTSYNCDATE"];
        }

        #endregion --- constructors ---


        #region --- properties ---

        /// <summary>
        /// Read-only, and only the row constructor sets it, so an object from the default
        /// constructor reports 0.
        /// </summary>
        public int LastSyncId
        {
            get { return lastSyncId; }
        }

        public int AccountId
        {
            get { return accountId; }
            set { accountId = value; }
        }

        public DateTime LastSyncDate
        {
            get { return lastSyncDate; }
            set { lastSyncDate = value; }
        }

        #endregion --- properties ---


        #region --- public methods ---

        public void Create(  EmailModule.EmailDB.DAL.DataAccess dataAccess )
        {
            dataAccess.InsertLastImapSyncEntry( this );
        }

        #endregion --- public methods ---
    }
}
