/*
 * Runs read-only Firebird queries for the mail module: folders, accounts, rules, signatures,
 * download history and mail lists. Each method opens its own connection from connectionString,
 * runs one SELECT, and returns a detached DataTable or DataSet, or a value derived from it.
 * connectionString is the only state the methods share, so they can be called in any order. Local
 * folders are the MAILFOLDER rows with a NULL ACCOUNTID, and several queries pair MAILFOLDER with
 * MAILACCOUNT to match account folders by the IMAP folder names stored on the account. GetMails
 * and GetTheFollowingMails route by folder ID: non-negative IDs go to per-folder loaders, -98 and
 * -99 go to dedicated loaders, and any other negative ID gets an empty EMAIL table.
 */
using System;
using System.Collections.Generic;
using FirebirdSql.Data.FirebirdClient;
using System.Data;
using System.Windows.Forms;

namespace EmailModule.EmailDB.DAL
{
    public partial class DataAccess
    {
        /// <summary>
        /// Returns only local folders, because ACCOUNTID must be NULL, and leaves out the rows
        /// named 'data' and 'localfolders'. The result includes the parent and flag columns a
        /// caller needs to build a folder tree.
        /// </summary>
        internal DataTable GetPopFolders()
        {
            // Every reader opens its own connection and closes it in finally, so the connection is
            // released even when Fill throws. Fill loads all rows up front, so the returned table
            // does not need the connection.
            FbConnection dbcon = null;
            DataTable dt = new DataTable();

            try
            {
                dbcon = new FbConnection(connectionString);
                dbcon.Open();

                string queryString = @"SELECT FOLDERID, FOLDERNAME, DISPLAYNAME, PARENTFOLDERID, ISIMAP, ISSTATIC, ISINCOMING, ACCOUNTID FROM MAILFOLDER 
                                       WHERE ACCOUNTID IS NULL AND FOLDERNAME <> 'data' AND FOLDERNAME <> 'localfolders' ORDER BY FOLDERID;";

                FbCommand dbcmd = new FbCommand(queryString, dbcon);

                FbDataAdapter fb = new FbDataAdapter(dbcmd);
                fb.Fill(dt);
            }
            finally
            {
                if (dbcon != null)
                    dbcon.Close();
            }

            return dt;
        }

        /// <summary>
        /// Returns the same local-folder set as GetPopFolders, minus 'outbox' and 'sent', with
        /// fewer columns. PARENTFOLDERID and the IS* flags are absent, so code that reads those
        /// columns from this table fails.
        /// </summary>
        internal DataTable GetPopMoveTargetFolders()
        {
            FbConnection dbcon = null;
            DataTable dt = new DataTable();

            try
            {
                dbcon = new FbConnection(connectionString);
                dbcon.Open();

                string queryString = string.Format(@"SELECT FOLDERID, FOLDERNAME, DISPLAYNAME, ACCOUNTID FROM MAILFOLDER WHERE ACCOUNTID IS NULL AND 
                                                                                                                       FOLDERNAME <> 'data' AND 
                                                                                                                       FOLDERNAME <> 'localfolders' AND 
                                                                                                                       FOLDERNAME <> 'outbox' AND 
                                                                                                                       FOLDERNAME <> 'sent' ORDER BY FOLDERID;");

                // The adapter builds its own command from the SQL text and the connection. No
                // parameters are bound because every filter value is a literal in the SQL.
                FbDataAdapter fb = new FbDataAdapter(queryString, dbcon);
                fb.Fill(dt);
            }
            finally
            {
                if (dbcon != null)
                    dbcon.Close();
            }

            return dt;
        }

        /// <summary>
        /// An accountId of -1 selects local folders (ACCOUNTID IS NULL), and any other value
        /// selects that account's folders. LOWER is applied to the column but not to the argument,
        /// so only a folderName already in lowercase can match. For example, "inbox" finds a folder
        /// stored as "Inbox", while "Inbox" finds nothing.
        /// </summary>
        internal DataTable GetFolderByName(string folderName, int accountId)
        {
            FbConnection dbcon = null;
            DataTable dt = new DataTable();

            try
            {
                dbcon = new FbConnection(connectionString);
                dbcon.Open();

                FbCommand dbcmd;

                if (accountId == -1)
                {
                    string queryString = @"SELECT FOLDERID, FOLDERNAME, DISPLAYNAME, PARENTFOLDERID, ISIMAP, ISSTATIC, ISINCOMING, ACCOUNTID 
                                           FROM MAILFOLDER WHERE LOWER(FOLDERNAME) = @foldername AND ACCOUNTID IS NULL ORDER BY FOLDERID;";
                    
                    dbcmd = new FbCommand(queryString, dbcon);

                    dbcmd.Parameters.Add("@foldername", folderName);
                }
                else 
                {
                    string queryString = @"SELECT FOLDERID, FOLDERNAME, DISPLAYNAME, PARENTFOLDERID, ISIMAP, ISSTATIC, ISINCOMING, ACCOUNTID 
                                           FROM MAILFOLDER WHERE LOWER(FOLDERNAME) = @foldername AND ACCOUNTID = @accountid ORDER BY FOLDERID;";
                    
                    dbcmd = new FbCommand(queryString, dbcon);

                    dbcmd.Parameters.Add("@foldername", folderName);
                    // Bound without the '@' prefix, unlike the other parameters in this file.
                    dbcmd.Parameters.Add("accountid", accountId);
                }

                FbDataAdapter fb = new FbDataAdapter(dbcmd);
                fb.Fill(dt);
            }
            finally
            {
                if (dbcon != null)
                    dbcon.Close();
            }

            return dt;
        }

        /// <summary>
        /// Unlike GetFolderByName with -1, this compares FOLDERNAME without LOWER. The caller must
        /// therefore pass the name as it is stored.
        /// </summary>
        internal DataTable GetLocalFolderByName(string folderName)
        {
            FbConnection dbcon = null;
            DataTable dt = new DataTable();

            try
            {
                dbcon = new FbConnection(connectionString);
                dbcon.Open();

                string queryString = @"SELECT FOLDERID, FOLDERNAME, DISPLAYNAME, PARENTFOLDERID, ISIMAP, ISSTATIC, ISINCOMING, ACCOUNTID 
                                       FROM MAILFOLDER WHERE FOLDERNAME = @foldername AND ACCOUNTID IS NULL ORDER BY FOLDERID;";

                FbCommand dbcmd = new FbCommand(queryString, dbcon);

                dbcmd.Parameters.Add("@foldername", folderName);

                FbDataAdapter fb = new FbDataAdapter(dbcmd);
                fb.Fill(dt);
            }
            finally
            {
                if (dbcon != null)
                    dbcon.Close();
            }

            return dt;
        }

        /// <summary>
        /// An unknown ID gives an empty table, not an exception. Callers must check Rows.Count
        /// before reading row 0.
        /// </summary>
        internal DataTable GetFolderById(int folderId)
        {
            FbConnection dbcon = null;
            DataTable dt = new DataTable();

            try
            {
                dbcon = new FbConnection(connectionString);
                dbcon.Open();

                string queryString = @"SELECT FOLDERID, FOLDERNAME, DISPLAYNAME, PARENTFOLDERID, ISIMAP, ISSTATIC, ISINCOMING, ACCOUNTID 
                                       FROM MAILFOLDER WHERE FOLDERID = @folderid ORDER BY FOLDERID;";
                
                FbCommand dbcmd = new FbCommand(queryString, dbcon);
                dbcmd.Parameters.Add("@folderid", folderId);

                FbDataAdapter fb = new FbDataAdapter(dbcmd);
                fb.Fill(dt);
            }
            finally
            {
                if (dbcon != null)
                    dbcon.Close();
            }

            return dt;
        }

        /// <summary>
        /// There is no ACCOUNTID filter, so the name counts as existing if any account folder or
        /// any local folder uses it. Only the row count is used, so several matching rows still
        /// give true.
        /// </summary>
        internal bool FolderExists(string name)
        {
            FbConnection dbcon = null;
            DataTable dt = new DataTable();

            try
            {
                dbcon = new FbConnection(connectionString);
                dbcon.Open();

                string queryString = @"SELECT FOLDERID FROM MAILFOLDER WHERE FOLDERNAME = @name;";
                
                FbCommand dbcmd = new FbCommand(queryString, dbcon);
                dbcmd.Parameters.Add("@name", name);

                FbDataAdapter fb = new FbDataAdapter(dbcmd);
                fb.Fill(dt);
            }
            finally
            {
                if (dbcon != null)
                    dbcon.Close();
            }

            return dt.Rows.Count > 0;
        }

        /// <summary>
        /// Returns every column of every MAILACCOUNT row except the one with ACCOUNTID 9999,
        /// ordered by ACCOUNTID.
        /// </summary>
        internal DataTable GetAccounts()
        {
            FbConnection dbcon = null;
            DataTable dt = new DataTable();

            try
            {
                dbcon = new FbConnection(connectionString);
                dbcon.Open();

                string queryString = string.Format(@"SELECT * FROM MAILACCOUNT WHERE ACCOUNTID <> 9999 ORDER BY ACCOUNTID;");

                FbDataAdapter fb = new FbDataAdapter(queryString, dbcon);
                fb.Fill(dt);
            }
            finally
            {
                if (dbcon != null)
                    dbcon.Close();
            }

            return dt;
        }

        /// <summary>
        /// Loads the single account whose ID is Constants.ImportedAccountId. An empty table means
        /// that row is not in the database.
        /// </summary>
        internal DataTable GetImportedMailsAccount()
        {
            FbConnection dbcon = null;
            DataTable dt = new DataTable();

            try
            {
                dbcon = new FbConnection(connectionString);
                dbcon.Open();

                string queryString = @"SELECT * FROM MAILACCOUNT WHERE ACCOUNTID = @accountid;";

                FbCommand dbcmd = new FbCommand(queryString, dbcon);
                dbcmd.Parameters.Add("@accountid", EmailModule.EmailDB.BLL.Constants.ImportedAccountId);

                FbDataAdapter fb = new FbDataAdapter(dbcmd);
                fb.Fill(dt);
            }
            finally
            {
                if (dbcon != null)
                    dbcon.Close();
            }

            return dt;
        }

        /// <summary>
        /// The RULEID values in these rows are the keys that GetActionsOfRule and
        /// GetConditionsOfRule take to load each rule's actions and conditions.
        /// </summary>
        internal DataTable GetRulesOfAccount(int accountId)
        {
            FbConnection dbcon = null;
            DataTable dt = new DataTable();

            try
            {
                dbcon = new FbConnection(connectionString);
                dbcon.Open();

                // The extra Format argument is not used by the string. The account ID is bound as
                // a parameter.
                string queryString = string.Format(@"SELECT * FROM RULE WHERE ACCOUNTID = @accountid ORDER BY RULEID;", accountId);

                FbCommand dbcmd = new FbCommand(queryString, dbcon);
                dbcmd.Parameters.Add("@accountid", accountId);

                FbDataAdapter fb = new FbDataAdapter(dbcmd);
                fb.Fill(dt);
            }
            finally
            {
                if (dbcon != null)
                    dbcon.Close();
            }

            return dt;
        }

        internal DataTable GetSignatures()
        {
            FbConnection dbcon = null;
            DataTable dt = new DataTable();

            try
            {
                dbcon = new FbConnection(connectionString);
                dbcon.Open();

                // Sorting on LOWER(NAME) makes the order ignore letter case, so "alpha" and "Beta"
                // sort as a, b.
                string queryString = string.Format(@"SELECT * FROM SIGNATURE ORDER BY LOWER(NAME);");

                FbDataAdapter fb = new FbDataAdapter(queryString, dbcon);
                fb.Fill(dt);
            }
            finally
            {
                if (dbcon != null)
                    dbcon.Close();
            }

            return dt;
        }

        /// <summary>
        /// Gives an empty table when no signature has this ID.
        /// </summary>
        internal DataTable GetSignatureById(int signatureId)
        {
            FbConnection dbcon = null;
            DataTable dt = new DataTable();

            try
            {
                dbcon = new FbConnection(connectionString);
                dbcon.Open();

                string queryString = @"SELECT * FROM SIGNATURE WHERE SIGNATUREID = @signatureid;";

                FbCommand dbcmd = new FbCommand(queryString, dbcon);
                dbcmd.Parameters.Add("@signatureid", signatureId);

                FbDataAdapter fb = new FbDataAdapter(dbcmd);
                fb.Fill(dt);
            }
            finally
            {
                if (dbcon != null)
                    dbcon.Close();
            }

            return dt;
        }

        /// <summary>
        /// Actions come back in RULEACTIONID order, so callers that apply them in row order follow
        /// the order in which the IDs were assigned.
        /// </summary>
        internal DataTable GetActionsOfRule(int ruleId)
        {
            FbConnection dbcon = null;
            DataTable dt = new DataTable();

            try
            {
                dbcon = new FbConnection(connectionString);
                dbcon.Open();

                string queryString = @"SELECT * FROM RULEACTION WHERE RULEID = @ruleid ORDER BY RULEACTIONID;";

                FbCommand dbcmd = new FbCommand(queryString, dbcon);
                dbcmd.Parameters.Add("@ruleid", ruleId);

                FbDataAdapter fb = new FbDataAdapter(dbcmd);
                fb.Fill(dt);
            }
            finally
            {
                if (dbcon != null)
                    dbcon.Close();
            }

            return dt;
        }

        /// <summary>
        /// Conditions come back in RULECONDITIONID order. An unknown ruleId gives an empty table.
        /// </summary>
        internal DataTable GetConditionsOfRule(int ruleId)
        {
            FbConnection dbcon = null;
            DataTable dt = new DataTable();

            try
            {
                dbcon = new FbConnection(connectionString);
                dbcon.Open();

                string queryString = @"SELECT * FROM RULECONDITION WHERE RULEID = @ruleid ORDER BY RULECONDITIONID;";

                FbCommand dbcmd = new FbCommand(queryString, dbcon);
                dbcmd.Parameters.Add("@ruleid", ruleId);

                FbDataAdapter fb = new FbDataAdapter(dbcmd);
                fb.Fill(dt);
            }
            finally
            {
                if (dbcon != null)
                    dbcon.Close();
            }

            return dt;
        }

        /// <summary>
        /// SELECT * returns every MAILACCOUNT column, including the IMAP folder-name columns that
        /// the folder-ID queries below compare against.
        /// </summary>
        internal DataTable GetAccountById(int accountId)
        {
            FbConnection dbcon = null;
            DataTable dt = new DataTable();

            try
            {
                dbcon = new FbConnection(connectionString);
                dbcon.Open();

                string queryString = @"SELECT * FROM MAILACCOUNT WHERE ACCOUNTID = @accountid;";

                FbCommand dbcmd = new FbCommand(queryString, dbcon);
                dbcmd.Parameters.Add("@accountid", accountId);

                FbDataAdapter fb = new FbDataAdapter(dbcmd);
                fb.Fill(dt);
            }
            finally
            {
                if (dbcon != null)
                    dbcon.Close();
            }

            return dt;
        }

        /// <summary>
        /// ISDEFAULT is stored as the text '1'. The table has zero rows when no account is marked
        /// default, and nothing in this query limits it to one row.
        /// </summary>
        internal DataTable GetDefaultAccount()
        {
            FbConnection dbcon = null;
            DataTable dt = new DataTable();

            try
            {
                dbcon = new FbConnection(connectionString);
                dbcon.Open();

                string queryString = @"SELECT * FROM MAILACCOUNT WHERE ISDEFAULT = '1';";

                FbCommand dbcmd = new FbCommand(queryString, dbcon);

                FbDataAdapter fb = new FbDataAdapter(dbcmd);
                fb.Fill(dt);
            }
            finally
            {
                if (dbcon != null)
                    dbcon.Close();
            }

            return dt;
        }

        /// <summary>
        /// SELECT * returns the complete EMAIL row, including any columns that GetMailsByFolder
        /// does not select.
        /// </summary>
        internal DataTable GetEmailById(int emailId)
        {
            FbConnection dbcon = null;
            DataTable dt = new DataTable();

            try
            {
                dbcon = new FbConnection(connectionString);
                dbcon.Open();

                string queryString = @"SELECT * FROM EMAIL WHERE EMAILID = @emailid;";

                FbCommand dbcmd = new FbCommand(queryString, dbcon);
                dbcmd.Parameters.Add("@emailid", emailId);

                FbDataAdapter fb = new FbDataAdapter(dbcmd);
                fb.Fill(dt);
            }
            finally
            {
                if (dbcon != null)
                    dbcon.Close();
            }

            return dt;
        }

        /// <summary>
        /// Returns a FOLDERID only when exactly one static folder has this name. Zero matches, or
        /// two or more, both give -1.
        /// </summary>
        internal int GetIdOfStaticFolder(string foldername)
        {
            FbConnection dbcon = null;
            DataTable dt = new DataTable();

            try
            {
                dbcon = new FbConnection(connectionString);
                dbcon.Open();

                string queryString = @"SELECT FOLDERID FROM MAILFOLDER WHERE FOLDERNAME = @foldername AND ISSTATIC = '1';";

                FbCommand dbcmd = new FbCommand(queryString, dbcon);
                dbcmd.Parameters.Add("@foldername", foldername);

                FbDataAdapter fb = new FbDataAdapter(dbcmd);
                fb.Fill(dt);

                // Returning from inside try still runs the finally block, so the connection is
                // closed on this path as well as on the fall-through to -1.
                if (dt.Rows.Count == 1)
                    return ((int)dt.Rows[0]["FOLDERID"]);
            }
            finally
            {
                if (dbcon != null)
                    dbcon.Close();
            }

            return -1;

        }

        /// <summary>
        /// DISTINCT in SQL and the HashSet together ensure each server-side mail ID appears once.
        /// Callers can then test with Contains whether a server mail is already recorded for this
        /// account.
        /// </summary>
        internal HashSet<string> GetDownloadedMails(int accountId)
        {
            FbConnection dbcon = null;
            DataTable dt = new DataTable();
            HashSet<string> returnSet = new HashSet<string>();

            try
            {
                dbcon = new FbConnection(connectionString);
                dbcon.Open();

                string queryString = @"SELECT DISTINCT EMAILIDSERVER FROM DOWNLOADLIST WHERE ACCOUNTID = @accountid;";

                FbCommand dbcmd = new FbCommand(queryString, dbcon);
                dbcmd.Parameters.Add("@accountid", accountId);

                FbDataAdapter fb = new FbDataAdapter(dbcmd);
                fb.Fill(dt);
            }
            finally
            {
                if (dbcon != null)
                    dbcon.Close();
            }

            // The set is built after the connection is closed, from the filled table. A NULL
            // EMAILIDSERVER would make the string cast throw.
            foreach (DataRow dr in dt.Rows)
            {
                returnSet.Add((string)dr["EMAILIDSERVER"]);
            }

            return returnSet;
        }
        
        /// <summary>
        /// Returns every mail of one folder, newest first, with no paging. The EMAIL table also
        /// gets an extra DATEGROUPING column.
        /// </summary>
        internal DataSet GetMailsByFolder(int folderId)
        {
            DataSet ds = new DataSet();
            FbConnection dbcon = null;

            try
            {
                dbcon = new FbConnection(connectionString);
                dbcon.Open();

                string queryString = @"SELECT EMAILID, ACCOUNTID, FOLDERID, FROMADDRESS, TOADDRESS, SUBJECT, RECEIVED, FILENAME, FILESIZE, STATUSVAL, 
                                       CATEGORYVAL, HASATTACHMENT, UNREAD, EMAILIDSERVER FROM EMAIL WHERE FOLDERID = @folderid ORDER BY RECEIVED DESC;";

                FbCommand dbcmd = new FbCommand(queryString, dbcon);
                dbcmd.Parameters.Add("@folderid", folderId);

                FbDataAdapter fb = new FbDataAdapter(dbcmd);
                // The table is named "EMAIL" because the code below and GetMails' callers look it
                // up by that name.
                fb.Fill(ds, "EMAIL");
            }
            finally
            {
                if (dbcon != null)
                    dbcon.Close();
            }

            // DATEGROUPING is not stored in the database. It is computed per row after the
            // connection is closed, from RECEIVED, and used for grouping by date. A null RECEIVED
            // would make the DateTime cast throw.
            ds.Tables["EMAIL"].Columns.Add("DATEGROUPING");

            foreach (DataRow dr in ds.Tables["EMAIL"].Rows)
            {
                DateTime receiverDate = (DateTime)dr["RECEIVED"];
                dr["DATEGROUPING"] = this.getDateGr(receiverDate);
            }

            return ds;
        }

        /// <summary>
        /// Builds a comma-separated FOLDERID list for an SQL IN clause. It covers every account
        /// folder whose name equals that account's configured IMAP folder for the requested role,
        /// plus the local folder with the same role name. For example, trash folders 12 and 30 on
        /// two accounts plus local folder 4 give a string such as "4,12,30".
        /// </summary>
        internal string getFolderIdsInArgument(LocalFolderType locFolderType)
        {
            string retString = string.Empty;
            string mailaccTableField;
            string localFolderName;

            switch (locFolderType)
            {
                case LocalFolderType.inbox:
                    mailaccTableField = "MAILACCOUNT.IMAPINBOXFOLDER";
                    localFolderName = "inbox";
                    break;
                case LocalFolderType.draft:
                    mailaccTableField = "MAILACCOUNT.IMAPDRAFTFOLDER";
                    localFolderName = "draft";
                    break;
                case LocalFolderType.sent:
                    mailaccTableField = "MAILACCOUNT.IMAPSENTFOLDER";
                    localFolderName = "sent";
                    break;
                case LocalFolderType.trash:
                    mailaccTableField = "MAILACCOUNT.IMAPTRASHFOLDER";
                    localFolderName = "trash";
                    break;
                default:
                    // Enum values outside the four handled cases return "-1" without opening a
                    // connection.
                    return "-1";
            }

            // The column name comes only from the fixed switch cases above, never from a caller.
            // It is formatted into the SQL because a column cannot be bound as a parameter. The
            // local folder name is still passed as a parameter.
            string queryString = string.Format(@"SELECT DISTINCT MAILFOLDER.FOLDERID FROM MAILFOLDER, MAILACCOUNT 
                                                 WHERE (MAILFOLDER.ACCOUNTID = MAILACCOUNT.ACCOUNTID AND MAILFOLDER.FOLDERNAME = {0}) OR 
                                                 (MAILFOLDER.FOLDERNAME = @localfolderparam AND MAILFOLDER.ACCOUNTID IS NULL)", mailaccTableField);

            DataTable dt = new DataTable();
            FbConnection dbcon = null;

            try
            {
                dbcon = new FbConnection(connectionString);
                dbcon.Open();

                // FROM lists both tables without a join condition. The local-folder branch
                // therefore matches once for every account row, and DISTINCT collapses those
                // repeats into one ID.
                FbCommand dbcmd = new FbCommand(queryString, dbcon);
                dbcmd.Parameters.Add("@localfolderparam", localFolderName);

                FbDataAdapter fb = new FbDataAdapter(dbcmd);
                fb.Fill(dt);
            }
            finally
            {
                if (dbcon != null)
                    dbcon.Close();
            }

            foreach (DataRow dr in dt.Rows)
            {
                // Each ID is followed by a comma: IDs 4 and 12 build "4,12," before the trim
                // below.
                retString += ((int)dr["FOLDERID"]) + ",";  
            }

            // Strips the trailing comma added after the last ID.
            if (retString.Length > 0)
                retString = retString.Substring(0, retString.Length - 1);

            // "-1" keeps the IN list valid when no folder matched.
            if (string.IsNullOrEmpty(retString))
                retString = "-1";

            return retString;
        }

        /// <summary>
        /// Returns the same folder set as getFolderIdsInArgument for trash, but with the full
        /// folder columns instead of a string of IDs. Because the two tables are combined with no
        /// join condition, the local 'trash' folder is returned only when MAILACCOUNT has at least
        /// one row.
        /// </summary>
        internal DataTable GetAllTrashFolders()
        {
            DataTable dt = new DataTable();
            FbConnection dbcon = null;

            try
            {
                dbcon = new FbConnection(connectionString);
                dbcon.Open();

                string queryString = string.Format(@"SELECT DISTINCT MAILFOLDER.FOLDERID, MAILFOLDER.FOLDERNAME, MAILFOLDER.DISPLAYNAME, MAILFOLDER.PARENTFOLDERID, 
                                                    MAILFOLDER.ISIMAP, MAILFOLDER.ISSTATIC, MAILFOLDER.ISINCOMING, MAILFOLDER.ACCOUNTID FROM MAILFOLDER, MAILACCOUNT 
                                                    WHERE (MAILFOLDER.ACCOUNTID = MAILACCOUNT.ACCOUNTID AND MAILFOLDER.FOLDERNAME = MAILACCOUNT.IMAPTRASHFOLDER) OR 
                                                    (MAILFOLDER.FOLDERNAME = @localfolderparam AND MAILFOLDER.ACCOUNTID IS NULL)");

                FbCommand dbcmd = new FbCommand(queryString, dbcon);
                dbcmd.Parameters.Add("@localfolderparam", "trash");

                FbDataAdapter fb = new FbDataAdapter(dbcmd);
                fb.Fill(dt);
            }
            finally
            {
                if (dbcon != null)
                    dbcon.Close();
            }

            return dt;
        }

        /// <summary>
        /// Runs the same query as GetAllTrashFolders and reduces it to a list of IDs. The rows are
        /// read inside try, after Fill has already loaded them all.
        /// </summary>
        internal List<int> GetAllTrashFolderIds()
        {
            List<int> returnIds = new List<int>();
            DataTable dt = new DataTable();
            FbConnection dbcon = null;

            try
            {
                dbcon = new FbConnection(connectionString);
                dbcon.Open();

                string queryString = string.Format(@"SELECT DISTINCT MAILFOLDER.FOLDERID, MAILFOLDER.FOLDERNAME, MAILFOLDER.DISPLAYNAME, MAILFOLDER.PARENTFOLDERID, 
                                                     MAILFOLDER.ISIMAP, MAILFOLDER.ISSTATIC, MAILFOLDER.ISINCOMING, MAILFOLDER.ACCOUNTID FROM MAILFOLDER, MAILACCOUNT 
                                                     WHERE (MAILFOLDER.ACCOUNTID = MAILACCOUNT.ACCOUNTID AND MAILFOLDER.FOLDERNAME = MAILACCOUNT.IMAPTRASHFOLDER) OR 
                                                     (MAILFOLDER.FOLDERNAME = @localfolderparam AND MAILFOLDER.ACCOUNTID IS NULL)");

                FbCommand dbcmd = new FbCommand(queryString, dbcon);
                dbcmd.Parameters.Add("@localfolderparam", "trash");

                FbDataAdapter fb = new FbDataAdapter(dbcmd);
                fb.Fill(dt);

                foreach (DataRow dr in dt.Rows)
                {
                    returnIds.Add(((int)dr["FOLDERID"]));
                }
            }
            finally
            {
                if (dbcon != null)
                    dbcon.Close();
            }

            return returnIds;
        }

        /// <summary>
        /// The inbox counterpart of GetAllTrashFolderIds. It returns account folders named after
        /// each account's IMAPINBOXFOLDER plus the local folder named "inbox", with DISTINCT
        /// removing the repeats caused by pairing with every account row.
        /// </summary>
        internal List<int> GetAllInboxFolderIds()
        {
            List<int> returnIds = new List<int>();
            DataTable dt = new DataTable();
            FbConnection dbcon = null;

            try
            {
                dbcon = new FbConnection(connectionString);
                dbcon.Open();

                string queryString = string.Format(@"SELECT DISTINCT MAILFOLDER.FOLDERID FROM MAILFOLDER, MAILACCOUNT 
                                                     WHERE (MAILFOLDER.ACCOUNTID = MAILACCOUNT.ACCOUNTID AND MAILFOLDER.FOLDERNAME = MAILACCOUNT.IMAPINBOXFOLDER) OR 
                                                     (MAILFOLDER.FOLDERNAME = @localfolderparam AND MAILFOLDER.ACCOUNTID IS NULL)");

                FbCommand dbcmd = new FbCommand(queryString, dbcon);
                dbcmd.Parameters.Add("@localfolderparam", "inbox");

                FbDataAdapter fb = new FbDataAdapter(dbcmd);
                fb.Fill(dt);

                foreach (DataRow dr in dt.Rows)
                {
                    returnIds.Add(((int)dr["FOLDERID"]));
                }
            }
            finally
            {
                if (dbcon != null)
                    dbcon.Close();
            }

            return returnIds;
        }

        /// <summary>
        /// ISINCOMING is read as text, and only the exact value "0" makes the result false. An
        /// unknown folder ID, or any other stored value, leaves the default of true. A NULL
        /// ISINCOMING would make the string cast throw.
        /// </summary>
        private bool folderIsIncoming(int folderid)
        {
            bool retVal = true;

            string queryString = @"SELECT ISINCOMING FROM MAILFOLDER WHERE FOLDERID = @folderid";
            DataTable dt = new DataTable();
            FbConnection dbcon = null;

            try
            {
                dbcon = new FbConnection(connectionString);
                dbcon.Open();

                FbCommand dbcmd = new FbCommand(queryString, dbcon);
                dbcmd.Parameters.Add("@folderid", folderid);

                FbDataAdapter fb = new FbDataAdapter(dbcmd);
                fb.Fill(dt);

                if (dt.Rows.Count > 0)
                    if ((string)dt.Rows[0]["ISINCOMING"] == "0")
                        retVal = false;
            }
            finally
            {
                if (dbcon != null)
                    dbcon.Close();
            }

            return retVal;
        }

        /// <summary>
        /// Non-negative IDs load a real folder, passing isIncoming through. -98 and -99 go to
        /// getMailsVirtualInbox and getMailsVirtualUnread, which receive no folder ID or isIncoming
        /// flag.
        /// </summary>
        public DataSet GetMails(int folderId, int count, SearchOptions currentSearchOptions, bool isIncoming, bool includePreview)
        {
            DataSet ds = new DataSet();

            if (folderId >= 0)
                ds = this.getMailsByFolder(folderId, count, currentSearchOptions, isIncoming, includePreview);
            else
            {
                switch (folderId)
                {
                    case -98:
                        ds = this.getMailsVirtualInbox(count, currentSearchOptions, includePreview);
                        break;
                    case -99:
                        ds = this.getMailsVirtualUnread(count, currentSearchOptions, includePreview);
                        break;
                    // Any other negative ID returns a DataSet holding one empty, column-less table
                    // named EMAIL. Callers that index ds.Tables["EMAIL"] therefore get an empty
                    // table rather than null.
                    default:
                        DataTable dt = new DataTable();
                        dt.TableName = "EMAIL";
                        ds.Tables.Add(dt);
                        break;
                }
            }

            return ds;
        }

        /// <summary>
        /// This is the paged continuation of GetMails, with the same routing by folder ID.
        /// initialSkipCount is only passed through; the called loaders do the skipping.
        /// </summary>
        internal DataSet GetTheFollowingMails(int folderId, int count, SearchOptions currentSearchOptions, bool isIncoming, int initialSkipCount, bool includePreview)
        {
            DataSet ds = new DataSet();

            if (folderId >= 0)
                ds = GetFollowingMails(folderId, count, currentSearchOptions, isIncoming, initialSkipCount, includePreview);
            else
            {
                switch (folderId)
                {
                    case -98:
                        ds = this.getFollowingMailsVirtualInbox(count, currentSearchOptions, initialSkipCount, includePreview);
                        break;
                    case -99:
                        ds = this.getFollowingMailsVirtualUnread(count, currentSearchOptions, initialSkipCount, includePreview);
                        break;
                    // As in GetMails, an unrecognised negative ID yields an empty EMAIL table, so
                    // a paging caller simply receives no further rows.
                    default:
                        DataTable dt = new DataTable();
                        dt.TableName = "EMAIL";
                        ds.Tables.Add(dt);
                        break;
                }
            }

            return ds;
        }
    }
}
