/*
 * Reads mail rows from the Firebird EMAIL table for the mail views and for IMAP sync, and deletes
 * signatures. queryMails is the one builder for the paged view lists. It adds a WHERE fragment and
 * the SearchHandling filter, sorts newest first and pages with FIRST and SKIP. It then adds the
 * date group, the display time and a short address to each row. The sync readers key the stored
 * mails of a folder by server id and report which bodies are already fetched. Each call opens its
 * own connection and closes it in finally.
 */
using System;
using System.Collections.Generic;
using System.Data;
using FirebirdSql.Data.FirebirdClient;
using EmailModule.EmailDB.BLL;

namespace EmailModule.EmailDB.DAL
{
    public partial class DataAccess
    {
        /// <summary>
        /// The kinds of folder that every account has once (local folders have them too).
        /// </summary>
        public enum LocalFolderType
        {
            /// <summary>
            /// Means no type was chosen; GetMails then returns an empty set when no folder id is
            /// given either.
            /// </summary>
            none,
            inbox,
            draft,
            sent,
            trash
        }

        /// <summary>
        /// The columns shared by every mail query here; queryMails appends ADDRESS, and the sync
        /// and outbox reads append ORGFOLDERID and BODYFETCHED.
        /// </summary>
        private const string MailColumns = "EMAIL.EMAILID, EMAIL.ACCOUNTID, EMAIL.FOLDERID, EMAIL.FROMADDRESS, EMAIL.TOADDRESS, EMAIL.SUBJECT, EMAIL.RECEIVED, EMAIL.FILENAME, EMAIL.FILESIZE, EMAIL.STATUSVAL, EMAIL.CATEGORYVAL, EMAIL.HASATTACHMENT, EMAIL.UNREAD, EMAIL.EMAILIDSERVER";

        #region mail lists for the views
        /// <summary>
        /// Mails of the iPad view: the mails of one folder, or of the folders of one type of all
        /// accounts when no folder is chosen; skipCount rows on for the next batch.
        /// </summary>
        internal DataSet GetMails(int accountId, int folderId, LocalFolderType folderType, bool onlyUnread, SearchOptions options, int skipCount = 0)
        {
            DataSet ds;
            // A folder id of 0 or more wins over folderType; a negative id with the type none
            // gives an empty "EMAIL" table with no columns.
            if (folderId >= 0)
                ds = getFollowingMailsAllAccounts(folderId, onlyUnread, options, skipCount);
            else if (folderType != LocalFolderType.none)
                ds = getFollowingMailsAllAccounts(folderType, onlyUnread, options, skipCount);
            else
                return emptyMailSet();
            // addShortAddress does nothing when ADDRESS is absent or ADDRESS_SHORT already exists,
            // so calling it again here is harmless.
            addShortAddress(ds);
            return ds;
        }

        DataSet getMailsByFolder(int folderId, int count, SearchOptions options, bool isIncoming, bool includePreview)
        {
            return GetFollowingMails(folderId, count, options, isIncoming, 0, includePreview);
        }

        DataSet getMailsVirtualInbox(int count, SearchOptions options, bool includePreview)
        {
            return getFollowingMailsVirtualInbox(count, options, 0, includePreview);
        }

        DataSet getMailsVirtualUnread(int count, SearchOptions options, bool includePreview)
        {
            return getFollowingMailsVirtualUnread(count, options, 0, includePreview);
        }

        DataSet GetFollowingMails(int folderId, int count, SearchOptions options, bool isIncoming, int initialSkipCount, bool includePreview)
        {
            // The folder id is passed as a parameter, while the rest of the WHERE clause is fixed
            // text.
            return queryMails(" AND EMAIL.FOLDERID = @folderid", new FbParameter[] { new FbParameter("@folderid", folderId) },
                              options, isIncoming, count, initialSkipCount, includePreview);
        }

        /// <summary>
        /// Virtual inbox: the inboxes of all accounts and the local inbox.
        /// </summary>
        DataSet getFollowingMailsVirtualInbox(int count, SearchOptions options, int initialSkipCount, bool includePreview)
        {
            // The folder ids are put into the SQL text as a list produced by
            // getFolderIdsInArgument, so no parameters are passed.
            return queryMails(" AND EMAIL.FOLDERID IN (" + getFolderIdsInArgument(LocalFolderType.inbox) + ")", new FbParameter[0],
                              options, true, count, initialSkipCount, includePreview);
        }

        /// <summary>
        /// Virtual unread folder: every unread mail of every folder.
        /// </summary>
        DataSet getFollowingMailsVirtualUnread(int count, SearchOptions options, int initialSkipCount, bool includePreview)
        {
            // Unread is stored as the text '1', and isIncoming is true, so ADDRESS is always the
            // sender.
            return queryMails(" AND EMAIL.UNREAD = '1'", new FbParameter[0], options, true, count, initialSkipCount, includePreview);
        }

        private DataSet queryMails(string where, FbParameter[] whereParams, SearchOptions options, bool isIncoming, int count, int skip, bool includePreview)
        {
            // Without options, a default SearchHandling is used; its Sql and Parameters are
            // appended whatever they contain.
            SearchHandling sh = options != null ? options.GetSearchHandling() : new SearchHandling();
            // Incoming lists show the sender and outgoing lists the recipient, both under the
            // alias ADDRESS.
            string address = isIncoming ? "EMAIL.FROMADDRESS AS ADDRESS" : "EMAIL.TOADDRESS AS ADDRESS";
            // WHERE 1 = 1 lets every fragment start with " AND". Negative counts become 0.
            // Example: count 50 with skip 100 returns the 101st to 150th newest mails.
            string sql = "SELECT FIRST " + Math.Max(count, 0) + " SKIP " + Math.Max(skip, 0) + " " + MailColumns + ", " + address +
                         (includePreview ? ", EMAIL.PREVIEW" : "") +
                         " FROM EMAIL WHERE 1 = 1" + where + sh.Sql + " ORDER BY EMAIL.RECEIVED DESC;";

            DataSet ds = new DataSet();
            FbConnection conn = null;
            try
            {
                conn = new FbConnection(connectionString);
                conn.Open();
                FbCommand cmd = new FbCommand(sql, conn);
                // Both the fragment's parameters and the search parameters go on the same command.
                cmd.Parameters.AddRange(whereParams);
                cmd.Parameters.AddRange(sh.Parameters);
                new FbDataAdapter(cmd).Fill(ds, "EMAIL");
            }
            finally
            {
                if (conn != null)
                    conn.Close();
            }

            // The derived text columns are added after Fill, so they never come from the database.
            ds.Tables["EMAIL"].Columns.Add("DATEGROUPING");
            ds.Tables["EMAIL"].Columns.Add("TIMESTRING");
            foreach (DataRow r in ds.Tables["EMAIL"].Rows)
            {
                // RECEIVED is read as a DateTime for each row.
                DateTime received = (DateTime)r["RECEIVED"];
                r["DATEGROUPING"] = getDateGr(received);
                r["TIMESTRING"] = getTimeString(received);
            }
            addShortAddress(ds);
            return ds;
        }

        private static DataSet emptyMailSet()
        {
            DataSet ds = new DataSet();
            DataTable dt = new DataTable();
            dt.TableName = "EMAIL";
            ds.Tables.Add(dt);
            return ds;
        }

        /// <summary>
        /// Takes the first address of ADDRESS through MakeShortAddress for each row.
        /// </summary>
        private static void addShortAddress(DataSet ds)
        {
            DataTable dt = ds.Tables["EMAIL"];
            if (!dt.Columns.Contains("ADDRESS") || dt.Columns.Contains("ADDRESS_SHORT"))
                return;
            dt.Columns.Add("ADDRESS_SHORT");
            foreach (DataRow r in dt.Rows)
                r["ADDRESS_SHORT"] = MakeShortAddress(r["ADDRESS"].ToString());
        }
        #endregion

        #region date and address texts
        /// <summary>
        /// The date group of a received date (Email.DateGroups name, so the groups sort in order).
        /// </summary>
        internal string getDateGr(DateTime received)
        {
            // Builds a throwaway Email only to use its DateGroup calculation on the given date.
            Email mail = new Email();
            mail.Date = received;
            return mail.DateGroup.ToString();
        }

        /// <summary>
        /// The time of a mail as the lists show it: the time for today's mails, else the date.
        /// </summary>
        public static string getTimeString(DateTime received)
        {
            // Uses the local date and the current culture's short formats: a mail from today shows
            // its time, an older one its date.
            if (received.Date == DateTime.Today)
                return received.ToShortTimeString();
            return received.ToShortDateString();
        }

        /// <summary>
        /// The display name of an address ("Name &lt;a@b&gt;" gives "Name"), else the address
        /// without its angle brackets.
        /// </summary>
        public static string MakeShortAddress(string address)
        {
            if (string.IsNullOrEmpty(address))
                return string.Empty;
            // Only the first address counts: "Ann <a@x>; Bob <b@y>" is cut at the ';' to "Ann
            // <a@x>".
            string first = address.Split(new char[] { ',', ';' })[0];
            int lt = first.IndexOf('<');
            // With text before the '<' that text becomes the name ("Ann "); with '<' at position 0
            // or no '<', the whole part is used.
            string name = lt > 0 ? first.Substring(0, lt) : first;
            name = name.Trim(global::EmailModule.Utility.BadCharsInMailAddressesToTrim);
            // When the name part trims to nothing, the text from '<' on is used, trimmed with the
            // same character set.
            if (name.Length == 0 && lt >= 0)
                name = first.Substring(lt).Trim(global::EmailModule.Utility.BadCharsInMailAddressesToTrim);
            return name;
        }
        #endregion

        #region IMAP sync lists
        /// <summary>
        /// Each public reader calls getMailsOfFolderByServerId and drops one of its two output
        /// sets.
        /// </summary>
        internal Dictionary<String, Email> GetMailServerIdsByFolder(int folderId, out HashSet<String> idHash)
        {
            HashSet<string> withBody;
            return getMailsOfFolderByServerId(folderId, false, out idHash, out withBody);
        }

        internal Dictionary<String, Email> GetMailServerIdsByFolderWithBodyFetchInfo(int folderId, out HashSet<String> mailsWithBody)
        {
            HashSet<string> ids;
            return getMailsOfFolderByServerId(folderId, false, out ids, out mailsWithBody);
        }

        internal Dictionary<String, Email> GetMailServerIdsByFolderWithoutBody(int folderId, out HashSet<String> idHash)
        {
            HashSet<string> withBody;
            return getMailsOfFolderByServerId(folderId, true, out idHash, out withBody);
        }

        /// <summary>
        /// The stored mails of a folder by server id. idHash holds every server id of the folder,
        /// withBody those whose body is fetched; onlyWithoutBody leaves the fetched ones out of
        /// the dictionary.
        /// </summary>
        private Dictionary<String, Email> getMailsOfFolderByServerId(int folderId, bool onlyWithoutBody, out HashSet<String> idHash, out HashSet<String> withBody)
        {
            Dictionary<string, Email> mails = new Dictionary<string, Email>();
            idHash = new HashSet<string>();
            withBody = new HashSet<string>();

            DataTable dt = new DataTable();
            FbConnection conn = null;
            try
            {
                conn = new FbConnection(connectionString);
                conn.Open();
                FbCommand cmd = new FbCommand("SELECT " + MailColumns + ", EMAIL.ORGFOLDERID, EMAIL.BODYFETCHED FROM EMAIL WHERE EMAIL.FOLDERID = @folderid;", conn);
                cmd.Parameters.Add("@folderid", folderId);
                new FbDataAdapter(cmd).Fill(dt);
            }
            finally
            {
                if (conn != null)
                    conn.Close();
            }

            foreach (DataRow row in dt.Rows)
            {
                string serverId = (string)row["EMAILIDSERVER"];
                // BODYFETCHED counts as fetched only when it is the string "1"; a NULL column is
                // not a string, so it counts as not fetched.
                bool fetched = row["BODYFETCHED"] is string && (string)row["BODYFETCHED"] == "1";
                idHash.Add(serverId);
                if (fetched)
                    withBody.Add(serverId);
                // A server id that appears twice keeps its first row in the dictionary, but idHash
                // and withBody still hold every id read.
                if ((onlyWithoutBody && fetched) || mails.ContainsKey(serverId))
                    continue;
                mails.Add(serverId, new Email(row));
            }
            return mails;
        }
        #endregion

        /// <summary>
        /// The mails waiting in the local outbox.
        /// </summary>
        internal DataTable GetMailsFromOutbox()
        {
            DataTable dt = new DataTable();
            FbConnection conn = null;
            try
            {
                conn = new FbConnection(connectionString);
                conn.Open();
                // The local outbox is the folder named "outbox" with no account (ACCOUNTID NULL or
                // -1); rows come oldest first.
                FbCommand cmd = new FbCommand("SELECT " + MailColumns + ", EMAIL.ORGFOLDERID FROM EMAIL, MAILFOLDER WHERE EMAIL.FOLDERID = MAILFOLDER.FOLDERID AND MAILFOLDER.FOLDERNAME = @outbox AND (MAILFOLDER.ACCOUNTID IS NULL OR MAILFOLDER.ACCOUNTID = -1) ORDER BY EMAIL.RECEIVED;", conn);
                cmd.Parameters.Add("@outbox", "outbox");
                new FbDataAdapter(cmd).Fill(dt);
            }
            finally
            {
                if (conn != null)
                    conn.Close();
            }
            return dt;
        }

        /// <summary>
        /// Number of unread mails per folder id (folders without unread mails are absent).
        /// </summary>
        internal Dictionary<int, int> GetUnreadMailsPerFolder()
        {
            Dictionary<int, int> unread = new Dictionary<int, int>();
            DataTable dt = new DataTable();
            FbConnection conn = null;
            try
            {
                conn = new FbConnection(connectionString);
                conn.Open();
                FbCommand cmd = new FbCommand("SELECT FOLDERID, COUNT(*) AS UNREADCOUNT FROM EMAIL WHERE UNREAD = '1' GROUP BY FOLDERID;", conn);
                new FbDataAdapter(cmd).Fill(dt);
            }
            finally
            {
                if (conn != null)
                    conn.Close();
            }
            foreach (DataRow row in dt.Rows)
                unread[Convert.ToInt32(row["FOLDERID"])] = Convert.ToInt32(row["UNREADCOUNT"]);
            return unread;
        }

        internal bool DeleteSignature(int signatureId)
        {
            bool retStatus = false;
            FbConnection connection = null;
            FbTransaction transaction = null;
            try
            {
                connection = new FbConnection(this.connectionString);
                connection.Open();
                // The delete runs in a transaction that is committed only after ExecuteNonQuery
                // succeeds.
                transaction = connection.BeginTransaction();
                FbCommand command = new FbCommand("DELETE FROM SIGNATURE WHERE SIGNATUREID = @signatureid;", connection, transaction);
                command.Parameters.Add("@signatureid", signatureId);
                command.ExecuteNonQuery();
                transaction.Commit();
                // True after the commit even when no row had that id, because the affected-row
                // count is not checked.
                retStatus = true;
            }
            catch
            {
                // Any exception rolls back the transaction and is not passed on; the method then
                // returns false.
                if (transaction != null) { transaction.Rollback(); }
            }
            finally
            {
                if (connection != null) { connection.Close(); }
            }
            return retStatus;
        }
    }
}
