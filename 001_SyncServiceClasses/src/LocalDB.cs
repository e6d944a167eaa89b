/*
 * Reads and writes sync data in a Firebird database for appointments, contacts, notes and tasks,
 * plus per-host sync result tables. Each method except SaveGenericDataSet opens its own
 * FbConnection from the stored connection string and closes it in a finally block. Calls therefore
 * share no open connection or transaction and can come in any order. The folder readers fill
 * DataSets through FbDataAdapter with a parameterized folder id, return a flat table, and pass
 * each joined table's raw rows out under its database table name. The Save methods take those
 * tables back as DataSets and hand them to SaveGenericDataSet, which derives insert, update and
 * delete commands from a schema query through FbCommandBuilder and uses the table name to choose
 * the database table.
 */
using System;
using System.Data;
using FirebirdSql.Data.FirebirdClient;
using System.Globalization;

namespace SyncService.Classes
{
    /// <summary>
    /// Holds only a connection string and two formatting fields and keeps no connection open
    /// between calls. Every query runs on a connection created and closed inside the calling
    /// method. The two date fields are used only by the appointment reader to build its range
    /// literals.
    /// </summary>
    public class LocalDB
    {
        /// <summary>
        /// Custom pattern with minute precision that drops seconds and fractions. A range end of
        /// 10:30:59 becomes the literal 10:30, so an item starting at 10:30:30 falls outside the
        /// range.
        /// </summary>
        private string sqlDateTimeFormat = "yyyy-MM-dd HH:mm";
        /// <summary>
        /// Culture passed to ToString for the range literals. Because the pattern is custom, the
        /// hyphens stay literal and only the ':' time separator comes from this culture; in de-DE
        /// that separator is a colon.
        /// </summary>
        private CultureInfo germanDateInfo = new CultureInfo("de-DE");

        /// <summary>
        /// Connection string for every FbConnection this class creates; only the constructor sets
        /// it.
        /// </summary>
        private string connsstr = "";

        /// <summary>
        /// Only stores the string; nothing is opened or checked here, so a bad connection string
        /// first fails when a method calls Open.
        /// </summary>
        public LocalDB(string connectionString)
        {
            connsstr = connectionString;
        }

        /// <summary>
        /// Loads every row of the table SYNCRES_ plus type whose RHOST and FOLDEROID match the
        /// arguments. The type text is joined into the SQL as written and unquoted, so Firebird
        /// resolves it as an uppercase identifier: a type of appt reads SYNCRES_APPT. The filled
        /// table keeps the adapter's default name, Table.
        /// </summary>
        internal DataSet GetSyncRes(string rHost, string type, string folderId)
        {
            // Declared outside try so the finally block can reach it; it stays null if the
            // constructor throws, which the null check covers.
            FbConnection objConn = null;
            string strSQL;
            try
            {
                objConn = new FbConnection(connsstr);
                objConn.Open();
                strSQL = "SELECT * FROM SYNCRES_" + type + " WHERE RHOST = @rHost" +
                         " AND FOLDEROID = @folderId";
                using (FbDataAdapter objAdapter = new FbDataAdapter(strSQL, objConn))
                {
                    // Null arguments are sent as empty strings. A null host therefore matches rows
                    // whose RHOST is empty, rather than becoming an SQL NULL comparison that
                    // matches nothing.
                    objAdapter.SelectCommand.Parameters.AddWithValue("@rHost", rHost ?? "");
                    objAdapter.SelectCommand.Parameters.AddWithValue("@folderId", folderId ?? "");
                    DataSet dsSyncRes = new DataSet();
                    objAdapter.Fill(dsSyncRes);
                    // Returned from inside the using block. Disposing the adapter leaves the
                    // filled DataSet intact, and the finally block still closes the connection
                    // after the return value is taken.
                    return dsSyncRes;
                }
            }
            finally
            {
                if (objConn != null)
                {
                    objConn.Close();
                }
            }
        }

        /// <summary>
        /// Writes the added, changed and deleted rows of the first table in dsSyncRes to SYNCRES_
        /// plus type. The DataSet must hold at least one table: an empty Tables collection throws
        /// after the connection opens and before any row is written. Rows in tables other than the
        /// first are not written.
        /// </summary>
        internal void SaveSyncRes(DataSet dsSyncRes, string type)
        {
            // A null DataSet is a no-op and no connection is opened.
            if (dsSyncRes == null)
            {
                return;
            }
            FbConnection objConn = null;
            try
            {

                objConn = new FbConnection(connsstr);
                objConn.Open();

                // The WHERE clause is never true, so the schema fill loads no rows into dsSyncRes
                // before FbCommandBuilder builds the commands.
                string strSQL = "SELECT * FROM SYNCRES_" + type + " WHERE 1 = 0";

                using (FbDataAdapter dAdapter = new FbDataAdapter(strSQL, objConn))
                {
                    // Filling into the caller's existing table adds any database columns it lacks,
                    // so the command builder and the table agree on column names. The caller's
                    // rows and their row states stay as they are, which the Update below relies
                    // on.
                    dAdapter.Fill(dsSyncRes, dsSyncRes.Tables[0].TableName);
                    // The builder attaches itself to the adapter and derives insert, update and
                    // delete commands from its select, so it must exist before Update. The
                    // variable is not read again because attaching is all it is for. Generated
                    // update and delete commands need a primary or unique key among the selected
                    // columns.
                    FbCommandBuilder cb = new FbCommandBuilder(dAdapter);
                    // Sends each row by its RowState: Added rows are inserted, Modified rows
                    // updated, Deleted rows deleted and Unchanged rows skipped. The rows are
                    // accepted afterwards, so a second call with the same DataSet sends nothing.
                    dAdapter.Update(dsSyncRes, dsSyncRes.Tables[0].TableName);

                }
            }
            finally
            {
                if (objConn != null)
                {
                    objConn.Close();
                }
            }
        }

        /// <summary>
        /// Looks up a user by login and password and returns that user's OID as a string, or null
        /// when no row matches. The password parameter is compared with the stored Password column
        /// exactly as given. Users whose SyncronizableItem row has GCRecord set are excluded.
        /// </summary>
        internal string GetUserId(string login, string pass)
        {
            FbConnection objConn = null;
            try
            {
                objConn = new FbConnection(connsstr);
                objConn.Open();
                // SELECT * over the join returns the columns of both tables, so OID appears twice.
                // Both copies hold the same value because of the ON clause, so the OID read below
                // is the same whichever copy keeps the plain name.
                string strSQL = @"SELECT * 
                                          FROM ""User"" U
                                          INNER JOIN ""SyncronizableItem"" S On S.OID = U.OID
                                          WHERE S.""GCRecord"" IS NULL AND U.""Login"" = @login AND U.""Password"" = @pass";
                using (FbDataAdapter dAdapter = new FbDataAdapter(strSQL, objConn))
                {
                    dAdapter.SelectCommand.Parameters.AddWithValue("@login", login ?? "");
                    dAdapter.SelectCommand.Parameters.AddWithValue("@pass", pass ?? "");
                    DataSet ds = new DataSet();
                    dAdapter.Fill(ds);
                    // When several rows match, only the first one read is used.
                    if(ds.Tables[0].Rows.Count > 0)
                    {
                        // Concatenating with an empty string turns the OID value into text; a
                        // DBNull value would give an empty string, not null.
                        return ds.Tables[0].Rows[0]["OID"]+"";
                    }
                    // No matching row gives null, which callers can tell apart from a found user.
                    return null;
                }
            }
            finally
            {
                if (objConn != null)
                {
                    objConn.Close();
                }
            }
        }

        /// <summary>
        /// Returns OID and NAME of every appointment folder owned by userId that has no GCRecord,
        /// sorted by name. A null userId is sent as an empty string, which matches only folders
        /// whose Owner is empty.
        /// </summary>
        internal DataTable GetApptFoldersForUser(string userId)
        {
            FbConnection objConn = null;
            try
            {
                objConn = new FbConnection(connsstr);
                objConn.Open();
                // The ORDER BY uses the NAME alias, so the returned table has exactly the columns
                // OID and NAME.
                string strSql = " SELECT AF.OID, F.\"Name\" as NAME" +
                          " FROM \"ApptFolder\" AF" +
                          " INNER JOIN \"Folder\" F ON (AF.OID=F.OID)" +
                          " INNER JOIN \"SyncronizableItem\" S ON (S.OID=F.OID)" +
                          " WHERE S.\"GCRecord\" is null and F.\"Owner\" = @userId" +
                          " ORDER BY NAME";
                using (FbDataAdapter dAdapter = new FbDataAdapter(strSql, objConn))
                {
                    dAdapter.SelectCommand.Parameters.AddWithValue("@userId", userId ?? "");
                    DataSet ds = new DataSet();
                    dAdapter.Fill(ds);
                    // The table still belongs to the local DataSet. It holds all rows already
                    // loaded, because the connection closes right after this return.
                    return ds.Tables[0];
                }
            }
            finally
            {
                if (objConn != null)
                {
                    objConn.Close();
                }
            }
        }

        /// <summary>
        /// Same query shape and null handling as GetApptFoldersForUser, joined through
        /// ContactFolder instead of ApptFolder.
        /// </summary>
        internal DataTable GetContactFoldersForUser(string userId)
        {
            FbConnection objConn = null;
            try
            {
                objConn = new FbConnection(connsstr);
                objConn.Open();
                string strSql = " SELECT CF.OID, F.\"Name\" as NAME" +
                          " FROM \"ContactFolder\" CF" +
                          " INNER JOIN \"Folder\" F ON (CF.OID=F.OID)" +
                          " INNER JOIN \"SyncronizableItem\" S ON (S.OID=F.OID)" +
                          " WHERE S.\"GCRecord\" is null and F.\"Owner\" = @userId" +
                          " ORDER BY NAME";
                using (FbDataAdapter dAdapter = new FbDataAdapter(strSql, objConn))
                {
                    dAdapter.SelectCommand.Parameters.AddWithValue("@userId", userId ?? "");
                    DataSet ds = new DataSet();
                    dAdapter.Fill(ds);
                    return ds.Tables[0];
                }
            }
            finally
            {
                if (objConn != null)
                {
                    objConn.Close();
                }
            }
        }

        /// <summary>
        /// Same query shape and null handling as GetApptFoldersForUser, joined through NoteFolder.
        /// </summary>
        internal DataTable GetNoteFoldersForUser(string userId)
        {
            FbConnection objConn = null;
            try
            {
                objConn = new FbConnection(connsstr);
                objConn.Open();
                string strSql = " SELECT CF.OID, F.\"Name\" as NAME" +
                          " FROM \"NoteFolder\" CF" +
                          " INNER JOIN \"Folder\" F ON (CF.OID=F.OID)" +
                          " INNER JOIN \"SyncronizableItem\" S ON (S.OID=F.OID)" +
                          " WHERE S.\"GCRecord\" is null and F.\"Owner\" = @userId" +
                          " ORDER BY NAME";
                using (FbDataAdapter dAdapter = new FbDataAdapter(strSql, objConn))
                {
                    dAdapter.SelectCommand.Parameters.AddWithValue("@userId", userId ?? "");
                    DataSet ds = new DataSet();
                    dAdapter.Fill(ds);
                    return ds.Tables[0];
                }
            }
            finally
            {
                if (objConn != null)
                {
                    objConn.Close();
                }
            }
        }

        /// <summary>
        /// Same query shape and null handling as GetApptFoldersForUser, joined through TaskFolder.
        /// </summary>
        internal DataTable GetTaskFoldersForUser(string userId)
        {
            FbConnection objConn = null;
            try
            {
                objConn = new FbConnection(connsstr);
                objConn.Open();
                string strSql = " SELECT CF.OID, F.\"Name\" as NAME"+
                          " FROM \"TaskFolder\" CF"+
                          " INNER JOIN \"Folder\" F ON (CF.OID=F.OID)"+
                          " INNER JOIN \"SyncronizableItem\" S ON (S.OID=F.OID)"+
                          " WHERE S.\"GCRecord\" is null and F.\"Owner\" = @userId" +
                          " ORDER BY NAME";
                using (FbDataAdapter dAdapter = new FbDataAdapter(strSql, objConn))
                {
                    dAdapter.SelectCommand.Parameters.AddWithValue("@userId", userId ?? "");
                    DataSet ds = new DataSet();
                    dAdapter.Fill(ds);
                    return ds.Tables[0];
                }
            }
            finally
            {
                if (objConn != null)
                {
                    objConn.Close();
                }
            }
        }

        /// <summary>
        /// Reads the non-recurring appointments of one folder whose Start lies in the inclusive
        /// range from start to end. The result is six tables: five raw tables through out
        /// parameters, each renamed to its database table so the Save methods can write it back,
        /// plus a returned flat view. Every query opens a new adapter on the same connection. All
        /// except the link-table query apply the same joins, date range and IsRecurrening = 0
        /// filter, so those tables cover the same OIDs.
        /// </summary>
        internal DataTable GetNonRecurringTable_ByFolder(string folderId, DateTime start, DateTime end,
            out DataTable dtlSynchronizable, out DataTable dtlFolderItem,
            out DataTable dtlFolderRecurItem, out DataTable dtlFolderApptItem, out DataTable dtlAppt2Folder)
        {
            FbConnection objConn = null;
            string strSQL;
            try
            {
                // If any query throws, the exception leaves the method after the finally block
                // closes the connection, and none of the out tables reaches the caller.
                objConn = new FbConnection(connsstr);
                objConn.Open();
                // The dates go into the SQL as quoted literals built with sqlDateTimeFormat, while
                // the folder id goes in as a parameter. Firebird converts the text to a timestamp
                // for the comparison, so both ends are cut to the minute: a start of 08:00:45
                // becomes 08:00 and includes an item at 08:00:10.
                strSQL = "SELECT \"SyncronizableItem\".* FROM \"FolderRecurItem\" INNER JOIN \"FolderItem\" ON (\"FolderRecurItem\".OID = \"FolderItem\".OID)" +
                    " INNER JOIN \"SyncronizableItem\" ON (\"FolderRecurItem\".OID = \"SyncronizableItem\".OID) INNER" +
          " JOIN \"FolderApptItemItems_Ap_DFF0F5F4\" ON (\"SyncronizableItem\".OID = \"FolderApptItemItems_Ap_DFF0F5F4\".\"Items\") WHERE" +
          " (\"FolderRecurItem\".\"Start\" >= '" + start.ToString(sqlDateTimeFormat, germanDateInfo) + "' " +
          " AND \"FolderRecurItem\".\"Start\" <= '" + end.ToString(sqlDateTimeFormat, germanDateInfo) + "') " +
          "AND \"FolderRecurItem\".\"IsRecurrening\" = 0 " +
          "AND (\"FolderApptItemItems_Ap_DFF0F5F4\".\"Folders\" = @folderId)";

                
                using (FbDataAdapter dAdapter = new FbDataAdapter(strSQL, objConn))
                {
                    // As in every query here, a null folderId is sent as an empty string.
                    dAdapter.SelectCommand.Parameters.AddWithValue("@folderId", folderId ?? "");
                    DataSet ds = new DataSet();
                    dAdapter.Fill(ds);
                    dtlSynchronizable = ds.Tables[0];
                    // Renamed to match the database table name exactly, including case.
                    // SaveGenericDataSet later reads TableName to choose which table to write to.
                    dtlSynchronizable.TableName = "SyncronizableItem";
                }

                // Same joins and filter as the previous query, selecting only the FolderItem
                // columns of the matched items.
                strSQL = "SELECT \"FolderItem\".* FROM \"FolderRecurItem\" INNER JOIN \"FolderItem\" ON (\"FolderRecurItem\".OID = \"FolderItem\".OID) " +
                    "INNER JOIN \"SyncronizableItem\" ON (\"FolderRecurItem\".OID = \"SyncronizableItem\".OID) INNER JOIN " +
                    "\"FolderApptItemItems_Ap_DFF0F5F4\" ON (\"SyncronizableItem\".OID = \"FolderApptItemItems_Ap_DFF0F5F4\".\"Items\") WHERE " +
                    "(\"FolderRecurItem\".\"Start\" >= '" + start.ToString(sqlDateTimeFormat, germanDateInfo) + "' "+
          " AND \"FolderRecurItem\".\"Start\" <= '" + end.ToString(sqlDateTimeFormat, germanDateInfo) + "') " +
          "AND \"FolderRecurItem\".\"IsRecurrening\" = 0 " +
          "AND (\"FolderApptItemItems_Ap_DFF0F5F4\".\"Folders\" = @folderId)";

                using (FbDataAdapter dAdapter = new FbDataAdapter(strSQL, objConn))
                {
                    dAdapter.SelectCommand.Parameters.AddWithValue("@folderId", folderId ?? "");
                    DataSet ds = new DataSet();
                    dAdapter.Fill(ds);
                    dtlFolderItem = ds.Tables[0];
                    dtlFolderItem.TableName = "FolderItem";
                }

                // Same joins and filter, selecting only the FolderRecurItem columns.
                strSQL = "SELECT \"FolderRecurItem\".* FROM \"FolderRecurItem\" INNER JOIN \"FolderItem\" ON (\"FolderRecurItem\".OID = \"FolderItem\".OID) " +
                    "INNER JOIN \"SyncronizableItem\" ON (\"FolderRecurItem\".OID = \"SyncronizableItem\".OID) INNER JOIN " +
                    "\"FolderApptItemItems_Ap_DFF0F5F4\" ON (\"SyncronizableItem\".OID = \"FolderApptItemItems_Ap_DFF0F5F4\".\"Items\") WHERE " +
                    "(\"FolderRecurItem\".\"Start\" >= '" + start.ToString(sqlDateTimeFormat, germanDateInfo) + "' " +
          " AND \"FolderRecurItem\".\"Start\" <= '" + end.ToString(sqlDateTimeFormat, germanDateInfo) + "') " +
          "AND \"FolderRecurItem\".\"IsRecurrening\" = 0 " +
          "AND (\"FolderApptItemItems_Ap_DFF0F5F4\".\"Folders\" = @folderId)";

                using (FbDataAdapter dAdapter = new FbDataAdapter(strSQL, objConn))
                {
                    dAdapter.SelectCommand.Parameters.AddWithValue("@folderId", folderId ?? "");
                    DataSet ds = new DataSet();
                    dAdapter.Fill(ds);
                    dtlFolderRecurItem = ds.Tables[0];
                    dtlFolderRecurItem.TableName = "FolderRecurItem";
                }

                // This query starts from FolderApptItem, so only items that also have an
                // appointment row appear here. The three earlier queries do not require that row.
                strSQL = "SELECT \"FolderApptItem\".* FROM \"FolderApptItem\" INNER JOIN \"FolderRecurItem\" ON (\"FolderApptItem\".OID = \"FolderRecurItem\".OID) " +
                    "INNER JOIN \"FolderItem\" ON (\"FolderApptItem\".OID = \"FolderItem\".OID) INNER JOIN \"SyncronizableItem\" ON " +
                    "(\"FolderApptItem\".OID = \"SyncronizableItem\".OID) INNER JOIN \"FolderApptItemItems_Ap_DFF0F5F4\" ON " +
                    "(\"SyncronizableItem\".OID = \"FolderApptItemItems_Ap_DFF0F5F4\".\"Items\") WHERE (\"FolderRecurItem\".\"Start\" >= '" +
                    start.ToString(sqlDateTimeFormat, germanDateInfo) + "' " +
          " AND \"FolderRecurItem\".\"Start\" <= '" + end.ToString(sqlDateTimeFormat, germanDateInfo) + "') " +
          "AND \"FolderRecurItem\".\"IsRecurrening\" = 0 " +
          "AND (\"FolderApptItemItems_Ap_DFF0F5F4\".\"Folders\" = @folderId)";

                using (FbDataAdapter dAdapter = new FbDataAdapter(strSQL, objConn))
                {
                    dAdapter.SelectCommand.Parameters.AddWithValue("@folderId", folderId ?? "");
                    DataSet ds = new DataSet();
                    dAdapter.Fill(ds);
                    dtlFolderApptItem = ds.Tables[0];
                    dtlFolderApptItem.TableName = "FolderApptItem";
                }

                // Loads every link row of the folder, regardless of date. This table can therefore
                // hold links whose items are missing from the other raw tables.
                strSQL = "SELECT * FROM \"FolderApptItemItems_Ap_DFF0F5F4\" WHERE \"Folders\" = @folderId";

                using (FbDataAdapter dAdapter = new FbDataAdapter(strSQL, objConn))
                {
                    dAdapter.SelectCommand.Parameters.AddWithValue("@folderId", folderId ?? "");
                    DataSet ds = new DataSet();
                    dAdapter.Fill(ds);
                    dtlAppt2Folder = ds.Tables[0];
                    dtlAppt2Folder.TableName = "FolderApptItemItems_Ap_DFF0F5F4";
                }

                // Flat view of each matched appointment: Description, Subject, Location, Status,
                // Start, End, AllDay, OID and GCRecord. Status and GCRecord have no alias and keep
                // their source column names. Like FolderApptItem, this query requires an
                // appointment row.
                strSQL = "SELECT \"FolderItem\".\"Description\" AS \"Description\" , \"FolderItem\".\"Subject\" AS \"Subject\", " +
                    "\"FolderRecurItem\".\"Location\"  AS \"Location\", \"FolderRecurItem\".\"Status\", " +
                    "\"FolderRecurItem\".\"Start\" AS \"Start\" , \"FolderRecurItem\".OID AS \"OID\", " +
                    "\"FolderRecurItem\".\"End\" AS \"End\", \"SyncronizableItem\".\"GCRecord\", " +
                    "\"FolderRecurItem\".\"AllDay\" AS \"AllDay\" FROM \"FolderApptItem\" " +
                    " INNER JOIN \"FolderRecurItem\" ON (\"FolderApptItem\".OID = \"FolderRecurItem\".OID) " +
                    "INNER JOIN \"FolderItem\" ON (\"FolderApptItem\".OID = \"FolderItem\".OID) INNER JOIN " +
                    "\"SyncronizableItem\" ON (\"FolderApptItem\".OID = \"SyncronizableItem\".OID) INNER JOIN \"FolderApptItemItems_Ap_DFF0F5F4\" " +
                    "ON (\"SyncronizableItem\".OID = \"FolderApptItemItems_Ap_DFF0F5F4\".\"Items\") WHERE " +
                    "(\"FolderRecurItem\".\"Start\" >= '" + start.ToString(sqlDateTimeFormat, germanDateInfo) + "' " +
          " AND \"FolderRecurItem\".\"Start\" <= '" + end.ToString(sqlDateTimeFormat, germanDateInfo) + "') " +
          "AND \"FolderRecurItem\".\"IsRecurrening\" = 0 " +
          "AND (\"FolderApptItemItems_Ap_DFF0F5F4\".\"Folders\" = @folderId)";
                using (FbDataAdapter dAdapter = new FbDataAdapter(strSQL, objConn))
                {
                    dAdapter.SelectCommand.Parameters.AddWithValue("@folderId", folderId ?? "");
                    DataSet ds = new DataSet();
                    dAdapter.Fill(ds);
                    // Returned only after all five out parameters are assigned; each out table
                    // comes from its own DataSet.
                    return ds.Tables[0];
                }
            }
            finally
            {
                if (objConn != null)
                {
                    objConn.Close();
                }
            }
        }

        /// <summary>
        /// Reads the contacts of one folder, filtered by last name, and returns them as a flat
        /// table, with the raw tables passed out for writing back. A non-empty fCharLastName keeps
        /// contacts whose uppercased Lastname starts with it. A null or empty value keeps only
        /// contacts whose Lastname is empty or null, not all contacts.
        /// </summary>
        internal DataTable GetContactTable_ByFolder(string folderId, string fCharLastName, out DataTable dtlSynchronizable,
                                                    out DataTable dtlFolderItem, out DataTable dtlFolderContactItem,
                                                    out DataTable dtlContact2Folder, out DataTable dtlPhoneNumbers)
        {
            FbConnection objConn = null;
            try
            {
                objConn = new FbConnection(connsstr);
                objConn.Open();
                // This query has no WHERE clause, so the SyncronizableItem table holds every row
                // of that table, not only the rows of this folder. The note and task readers load
                // it the same way.
                string strSQL = "SELECT \"SyncronizableItem\".* FROM \"SyncronizableItem\"";

                using (FbDataAdapter dAdapter = new FbDataAdapter(strSQL, objConn))
                {
                    DataSet ds = new DataSet();
                    dAdapter.Fill(ds);
                    dtlSynchronizable = ds.Tables[0];
                    dtlSynchronizable.TableName = "SyncronizableItem";
                }

                strSQL = "SELECT \"FolderItem\".* FROM \"FolderContactItem\" INNER JOIN \"FolderItem\" ON " +
                    "(\"FolderContactItem\".OID = \"FolderItem\".OID) INNER JOIN \"SyncronizableItem\" ON (\"FolderContactItem\".OID = \"SyncronizableItem\".OID)" +
                    " INNER JOIN \"FolderContactItemItems_E07C250E\" ON (\"SyncronizableItem\".OID = \"FolderContactItemItems_E07C250E\".\"Items\") " +
                    "WHERE \"FolderContactItemItems_E07C250E\".\"Folders\" = @folderId ";
                // The condition text is chosen here, and the matching parameter is added below
                // under the same test. The two must stay in step, or the command has a placeholder
                // without a value or a value without a placeholder.
                if (!string.IsNullOrEmpty(fCharLastName))
                {
                    strSQL = strSQL + " AND UPPER(\"FolderContactItem\".\"Lastname\") LIKE @lastNamePrefix";
                }
                else
                {
                    // The empty-prefix branch needs no parameter, because the comparison values
                    // are written into the SQL.
                    strSQL += " AND (\"FolderContactItem\".\"Lastname\" = '' OR \"FolderContactItem\".\"Lastname\" IS NULL)";
                }
                using (FbDataAdapter dAdapter = new FbDataAdapter(strSQL, objConn))
                {
                    dAdapter.SelectCommand.Parameters.AddWithValue("@folderId", folderId ?? "");
                    if (!string.IsNullOrEmpty(fCharLastName))
                    {
                        // The wildcard is appended to the value, not to the SQL. Only the column
                        // is uppercased, so the prefix must already be uppercase: MA gives MA% and
                        // matches Mayer, while ma matches nothing. A % or _ inside the prefix also
                        // acts as a LIKE wildcard.
                        dAdapter.SelectCommand.Parameters.AddWithValue("@lastNamePrefix", fCharLastName + "%");
                    }
                    DataSet ds = new DataSet();
                    dAdapter.Fill(ds);
                    dtlFolderItem = ds.Tables[0];
                    dtlFolderItem.TableName = "FolderItem";
                }

                // Same folder and last-name filter as the FolderItem query, returning the
                // FolderContactItem columns, so both tables hold rows for the same OIDs.
                strSQL = "SELECT \"FolderContactItem\".* FROM \"FolderContactItem\" INNER JOIN \"FolderItem\" ON " +
                    "(\"FolderContactItem\".OID = \"FolderItem\".OID) INNER JOIN \"SyncronizableItem\" ON (\"FolderContactItem\".OID = \"SyncronizableItem\".OID)" +
                    " INNER JOIN \"FolderContactItemItems_E07C250E\" ON (\"SyncronizableItem\".OID = \"FolderContactItemItems_E07C250E\".\"Items\") " +
                    "WHERE \"FolderContactItemItems_E07C250E\".\"Folders\" = @folderId";
                if (!string.IsNullOrEmpty(fCharLastName))
                {
                    strSQL = strSQL + " AND UPPER(\"FolderContactItem\".\"Lastname\") LIKE @lastNamePrefix";
                }
                else
                {
                    strSQL += " AND (\"FolderContactItem\".\"Lastname\" = '' OR \"FolderContactItem\".\"Lastname\" IS NULL)";
                }
                using (FbDataAdapter dAdapter = new FbDataAdapter(strSQL, objConn))
                {
                    dAdapter.SelectCommand.Parameters.AddWithValue("@folderId", folderId ?? "");
                    if (!string.IsNullOrEmpty(fCharLastName))
                    {
                        dAdapter.SelectCommand.Parameters.AddWithValue("@lastNamePrefix", fCharLastName + "%");
                    }
                    DataSet ds = new DataSet();
                    dAdapter.Fill(ds);
                    dtlFolderContactItem = ds.Tables[0];
                    dtlFolderContactItem.TableName = "FolderContactItem";
                }

                // Link rows are not filtered by last name, so every link of the folder is loaded,
                // including links of contacts missing from the other tables.
                strSQL = "SELECT * FROM \"FolderContactItemItems_E07C250E\" WHERE \"Folders\" = @folderId";

                using (FbDataAdapter dAdapter = new FbDataAdapter(strSQL, objConn))
                {
                    dAdapter.SelectCommand.Parameters.AddWithValue("@folderId", folderId ?? "");
                    DataSet ds = new DataSet();
                    dAdapter.Fill(ds);
                    dtlContact2Folder = ds.Tables[0];
                    dtlContact2Folder.TableName = "FolderContactItemItems_E07C250E";
                }

                // Phone numbers point to their contact through the Contact column. The same folder
                // and last-name filter limits them to the contacts loaded above. This query does
                // not join SyncronizableItem.
                strSQL = "SELECT PN.* FROM \"PhoneNumber\" PN INNER JOIN \"FolderContactItem\" FCI ON " +
                    "(FCI.OID = PN.\"Contact\") INNER JOIN \"FolderItem\" FI ON (FI.OID = FCI.OID) " +
                    "INNER JOIN \"FolderContactItemItems_E07C250E\" C2F ON (C2F.\"Items\" = FI.OID) " +
                    "WHERE C2F.\"Folders\" = @folderId";
                // Same branch as the earlier queries, applied through the FCI alias.
                if (!string.IsNullOrEmpty(fCharLastName))
                {
                    strSQL = strSQL + " AND UPPER(FCI.\"Lastname\") LIKE @lastNamePrefix";
                }
                else
                {
                    strSQL += " AND (FCI.\"Lastname\" = '' OR FCI.\"Lastname\" IS NULL)";
                }
                using (FbDataAdapter dAdapter = new FbDataAdapter(strSQL, objConn))
                {
                    dAdapter.SelectCommand.Parameters.AddWithValue("@folderId", folderId ?? "");
                    if (!string.IsNullOrEmpty(fCharLastName))
                    {
                        dAdapter.SelectCommand.Parameters.AddWithValue("@lastNamePrefix", fCharLastName + "%");
                    }
                    DataSet ds = new DataSet();
                    dAdapter.Fill(ds);
                    dtlPhoneNumbers = ds.Tables[0];
                    dtlPhoneNumbers.TableName = "PhoneNumber";
                }

                // Flat view with one row per contact: the contact's own columns plus eight phone
                // columns. Each phone column comes from a correlated subquery that takes FIRST 1
                // number of the contact with one PhoneNumberType code. A contact with no number of
                // that code gets NULL in that column.
                strSQL = "SELECT \"FolderItem\".\"Description\" AS \"Description\" , \"SyncronizableItem\".\"GCRecord\", " +
                "FCI.OID, FCI.\"Firstname\", FCI.\"Lastname\", FCI.\"Birthday\" , " +
                "FCI.\"CompanyName\" , FCI.\"JobTitle\" ,FCI.\"HomeAddressStreet\" ,FCI.\"HomeAddressPostalCode\" , " +
                "FCI.\"HomeAddressCity\" ,FCI.\"HomeAddressCountry\" ,FCI.\"BusinessAddressStreet\" , FCI.\"BusinessAddressPostalCode\" ," +
                "FCI.\"BusinessAddressCity\" ,FCI.\"BusinessAddressCountry\" ," +
                " FCI.\"Email1Address\" ,FCI.\"Email2Address\" ,FCI.\"Email3Address\",  FCI.\"WebPage\",  " +
                "( SELECT FIRST 1 PN.\"Number\" FROM \"PhoneNumber\" PN WHERE PN.\"Contact\"=FCI.OID AND PN.\"PhoneNumberType\" = 1) as P_WORK, "+
                "( SELECT FIRST 1 PN.\"Number\" FROM \"PhoneNumber\" PN WHERE PN.\"Contact\"=FCI.OID AND PN.\"PhoneNumberType\" = 5) as P_HOME, " +
                "( SELECT FIRST 1 PN.\"Number\" FROM \"PhoneNumber\" PN WHERE PN.\"Contact\"=FCI.OID AND PN.\"PhoneNumberType\" = 7) as P_MOB, " +
                "( SELECT FIRST 1 PN.\"Number\" FROM \"PhoneNumber\" PN WHERE PN.\"Contact\"=FCI.OID AND PN.\"PhoneNumberType\" = 3) as P_MAIN, " +
                "( SELECT FIRST 1 PN.\"Number\" FROM \"PhoneNumber\" PN WHERE PN.\"Contact\"=FCI.OID AND PN.\"PhoneNumberType\" = 10) as P_PAGER, " +
                "( SELECT FIRST 1 PN.\"Number\" FROM \"PhoneNumber\" PN WHERE PN.\"Contact\"=FCI.OID AND PN.\"PhoneNumberType\" = 11) as P_OTHER, " +
                "( SELECT FIRST 1 PN.\"Number\" FROM \"PhoneNumber\" PN WHERE PN.\"Contact\"=FCI.OID AND PN.\"PhoneNumberType\" = 4) as F_WORK, " +
                "( SELECT FIRST 1 PN.\"Number\" FROM \"PhoneNumber\" PN WHERE PN.\"Contact\"=FCI.OID AND PN.\"PhoneNumberType\" = 8) as F_HOME " +
                "FROM \"FolderContactItem\" FCI INNER JOIN \"FolderItem\" ON (FCI.OID = \"FolderItem\".OID) " +
                "INNER JOIN \"SyncronizableItem\" ON (FCI.OID = \"SyncronizableItem\".OID) INNER" +
                " JOIN \"FolderContactItemItems_E07C250E\" ON (FCI.OID = \"FolderContactItemItems_E07C250E\".\"Items\") WHERE" +
                " \"FolderContactItemItems_E07C250E\".\"Folders\" = @folderId";
                // The last-name branch must match the one used for the raw tables, so the flat
                // view and the tables cover the same contacts.
                if (!string.IsNullOrEmpty(fCharLastName))
                {
                    strSQL = strSQL + " AND UPPER(FCI.\"Lastname\") LIKE @lastNamePrefix";
                }
                else
                {
                    strSQL += " AND (FCI.\"Lastname\" = '' OR FCI.\"Lastname\" IS NULL)";
                }

                using (FbDataAdapter dAdapter = new FbDataAdapter(strSQL, objConn))
                {
                    dAdapter.SelectCommand.Parameters.AddWithValue("@folderId", folderId ?? "");
                    if (!string.IsNullOrEmpty(fCharLastName))
                    {
                        dAdapter.SelectCommand.Parameters.AddWithValue("@lastNamePrefix", fCharLastName + "%");
                    }
                    DataSet ds = new DataSet();
                    dAdapter.Fill(ds);
                    return ds.Tables[0];
                }
            }
            finally
            {
                if (objConn != null)
                {
                    objConn.Close();
                }
            }
        }

        /// <summary>
        /// Reads the notes of one folder. The out parameters receive SyncronizableItem as a whole
        /// table plus FolderItem, FolderNoteItem and the folder link rows; the flat table returned
        /// has Note, Title, OID and GCRecord. Notes are tied to the folder through
        /// NoteFolderFolders_Fold_801F169E, matched on its Folders column.
        /// </summary>
        internal DataTable GetNoteTable_ByFolder(string folderId, out DataTable dtlSynchronizable,
                                            out DataTable dtlFolderItem, out DataTable dtlFolderNoteItem, out DataTable dtlNote2Folder)
        {
            FbConnection objConn = null;
            try
            {
                objConn = new FbConnection(connsstr);
                objConn.Open();
                // Unfiltered, like the contact reader: every SyncronizableItem row is loaded.
                string strSQL = "SELECT \"SyncronizableItem\".* FROM \"SyncronizableItem\"";

                using (FbDataAdapter dAdapter = new FbDataAdapter(strSQL, objConn))
                {
                    DataSet ds = new DataSet();
                    dAdapter.Fill(ds);
                    dtlSynchronizable = ds.Tables[0];
                    dtlSynchronizable.TableName = "SyncronizableItem";
                }

                // FolderItem columns of the notes linked to the folder. The FolderNoteItem query
                // below uses the same joins, so both tables cover the same OIDs.
                strSQL = "SELECT \"FolderItem\".* FROM \"FolderNoteItem\" INNER JOIN \"FolderItem\" ON (\"FolderNoteItem\".OID = \"FolderItem\".OID) " +
                    "INNER JOIN \"SyncronizableItem\" ON (\"FolderNoteItem\".OID = \"SyncronizableItem\".OID) INNER JOIN \"NoteFolderFolders_Fold_801F169E\"" +
                    " ON (\"SyncronizableItem\".OID = \"NoteFolderFolders_Fold_801F169E\".\"Items\") WHERE" +
                    " \"NoteFolderFolders_Fold_801F169E\".\"Folders\" = @folderId ";

                using (FbDataAdapter dAdapter = new FbDataAdapter(strSQL, objConn))
                {
                    dAdapter.SelectCommand.Parameters.AddWithValue("@folderId", folderId ?? "");
                    DataSet ds = new DataSet();
                    dAdapter.Fill(ds);
                    dtlFolderItem = ds.Tables[0];
                    dtlFolderItem.TableName = "FolderItem";
                }

                strSQL = "SELECT \"FolderNoteItem\".* FROM \"FolderNoteItem\" INNER JOIN \"FolderItem\" ON (\"FolderNoteItem\".OID = \"FolderItem\".OID)" +
                    " INNER JOIN \"SyncronizableItem\" ON (\"FolderNoteItem\".OID = \"SyncronizableItem\".OID) INNER JOIN " +
                    "\"NoteFolderFolders_Fold_801F169E\" ON (\"SyncronizableItem\".OID = \"NoteFolderFolders_Fold_801F169E\".\"Items\") WHERE" +
                    " \"NoteFolderFolders_Fold_801F169E\".\"Folders\" = @folderId";
                using (FbDataAdapter dAdapter = new FbDataAdapter(strSQL, objConn))
                {
                    dAdapter.SelectCommand.Parameters.AddWithValue("@folderId", folderId ?? "");
                    DataSet ds = new DataSet();
                    dAdapter.Fill(ds);
                    dtlFolderNoteItem = ds.Tables[0];
                    dtlFolderNoteItem.TableName = "FolderNoteItem";
                }

                // All link rows of the folder, renamed below so SaveGenericDataSet writes them
                // back to the same table.
                strSQL = "SELECT * FROM \"NoteFolderFolders_Fold_801F169E\" WHERE \"Folders\" = @folderId";

                using (FbDataAdapter dAdapter = new FbDataAdapter(strSQL, objConn))
                {
                    dAdapter.SelectCommand.Parameters.AddWithValue("@folderId", folderId ?? "");
                    DataSet ds = new DataSet();
                    dAdapter.Fill(ds);
                    dtlNote2Folder = ds.Tables[0];
                    dtlNote2Folder.TableName = "NoteFolderFolders_Fold_801F169E";
                }
                // Description is exposed as Note and Subject as Title; callers read these aliases,
                // not the source column names.
                strSQL = "SELECT \"FolderItem\".\"Description\" AS \"Note\" , \"FolderItem\".\"Subject\" AS \"Title\", " +
                    "\"FolderNoteItem\".OID AS \"OID\", \"SyncronizableItem\".\"GCRecord\"  FROM \"FolderNoteItem\" INNER JOIN \"FolderItem\" " +
                    "ON (\"FolderNoteItem\".OID = \"FolderItem\".OID) INNER JOIN \"SyncronizableItem\" ON (\"FolderNoteItem\".OID = \"SyncronizableItem\".OID)" +
                    " INNER JOIN \"NoteFolderFolders_Fold_801F169E\" ON (\"SyncronizableItem\".OID = \"NoteFolderFolders_Fold_801F169E\".\"Items\") WHERE" +
                    " \"NoteFolderFolders_Fold_801F169E\".\"Folders\" = @folderId ";

                using (FbDataAdapter dAdapter = new FbDataAdapter(strSQL, objConn))
                {
                    dAdapter.SelectCommand.Parameters.AddWithValue("@folderId", folderId ?? "");
                    DataSet ds = new DataSet();
                    dAdapter.Fill(ds);
                    return ds.Tables[0];
                }
            }
            finally
            {
                if (objConn != null)
                {
                    objConn.Close();
                }
            }
        }

        /// <summary>
        /// Reads the tasks of one folder in the same pattern as the note reader, adding
        /// FolderRecurItem rows. It returns Note, Subject, GCRecord, Priority, Finished, Deadline
        /// and OID, with task items tied to the folder through TaskFolderFolders_Fold_207F1058.
        /// </summary>
        internal DataTable GetTaskTable_ByFolder(string folderId,
        out DataTable dtlSynchronizable,
        out DataTable dtlFolderItem, out DataTable dtlFolderRecurItem,
        out DataTable dtlFolderTaskItem, out DataTable dtlTask2Folder)
        {
            FbConnection objConn = null;
            try
            {
                objConn = new FbConnection(connsstr);
                objConn.Open();
                // Unfiltered: the whole SyncronizableItem table is loaded.
                string strSQL = "SELECT \"SyncronizableItem\".* FROM \"SyncronizableItem\"";

                using (FbDataAdapter dAdapter = new FbDataAdapter(strSQL, objConn))
                {
                    DataSet ds = new DataSet();
                    dAdapter.Fill(ds);
                    dtlSynchronizable = ds.Tables[0];
                    dtlSynchronizable.TableName = "SyncronizableItem";
                }

                // This query does not join FolderRecurItem, while the FolderTaskItem and result
                // queries do. A task without a FolderRecurItem row therefore appears in this table
                // but in neither of those.
                strSQL = "SELECT \"FolderItem\".* FROM \"FolderTaskItem\" INNER JOIN \"FolderItem\" ON (\"FolderTaskItem\".OID = \"FolderItem\".OID) " +
                    "INNER JOIN \"SyncronizableItem\" ON (\"FolderTaskItem\".OID = \"SyncronizableItem\".OID) INNER JOIN \"TaskFolderFolders_Fold_207F1058\" " +
                    "ON (\"SyncronizableItem\".OID = \"TaskFolderFolders_Fold_207F1058\".\"Items\") WHERE \"TaskFolderFolders_Fold_207F1058\".\"Folders\" = " +
                    "@folderId ";
                using (FbDataAdapter dAdapter = new FbDataAdapter(strSQL, objConn))
                {
                    dAdapter.SelectCommand.Parameters.AddWithValue("@folderId", folderId ?? "");
                    DataSet ds = new DataSet();
                    dAdapter.Fill(ds);
                    dtlFolderItem = ds.Tables[0];
                    dtlFolderItem.TableName = "FolderItem";
                }

                // Joins neither FolderTaskItem nor the date fields, so it holds the recur row of
                // every item linked to the folder.
                strSQL = "SELECT \"FolderRecurItem\".* FROM \"FolderRecurItem\" INNER JOIN \"FolderItem\" ON (\"FolderRecurItem\".OID = \"FolderItem\".OID) " +
                    "INNER JOIN \"SyncronizableItem\" ON (\"FolderRecurItem\".OID = \"SyncronizableItem\".OID) INNER JOIN \"TaskFolderFolders_Fold_207F1058\" " +
                    "ON (\"SyncronizableItem\".OID = \"TaskFolderFolders_Fold_207F1058\".\"Items\") WHERE \"TaskFolderFolders_Fold_207F1058\".\"Folders\" = " +
                    "@folderId";
                using (FbDataAdapter dAdapter = new FbDataAdapter(strSQL, objConn))
                {
                    dAdapter.SelectCommand.Parameters.AddWithValue("@folderId", folderId ?? "");
                    DataSet ds = new DataSet();
                    dAdapter.Fill(ds);
                    dtlFolderRecurItem = ds.Tables[0];
                    dtlFolderRecurItem.TableName = "FolderRecurItem";
                }

                // Requires both a FolderRecurItem and a FolderItem row for each task.
                strSQL = "SELECT \"FolderTaskItem\".* FROM \"FolderTaskItem\" INNER JOIN \"FolderRecurItem\"" +
                         " ON (\"FolderTaskItem\".OID = \"FolderRecurItem\".OID) " +
                    "INNER JOIN \"FolderItem\" ON (\"FolderTaskItem\".OID = \"FolderItem\".OID) INNER JOIN \"SyncronizableItem\"" +
                        " ON (\"FolderTaskItem\".OID = \"SyncronizableItem\".OID) INNER JOIN \"TaskFolderFolders_Fold_207F1058\"" +
                        " ON (\"SyncronizableItem\".OID = \"TaskFolderFolders_Fold_207F1058\".\"Items\") WHERE" +
                        " \"TaskFolderFolders_Fold_207F1058\".\"Folders\" = @folderId";

                using (FbDataAdapter dAdapter = new FbDataAdapter(strSQL, objConn))
                {
                    dAdapter.SelectCommand.Parameters.AddWithValue("@folderId", folderId ?? "");
                    DataSet ds = new DataSet();
                    dAdapter.Fill(ds);
                    dtlFolderTaskItem = ds.Tables[0];
                    dtlFolderTaskItem.TableName = "FolderTaskItem";
                }

                // Every link row of the folder, unfiltered.
                strSQL = "SELECT * FROM \"TaskFolderFolders_Fold_207F1058\" WHERE \"Folders\" = @folderId";

                using (FbDataAdapter dAdapter = new FbDataAdapter(strSQL, objConn))
                {
                    dAdapter.SelectCommand.Parameters.AddWithValue("@folderId", folderId ?? "");
                    DataSet ds = new DataSet();
                    dAdapter.Fill(ds);
                    dtlTask2Folder = ds.Tables[0];
                    dtlTask2Folder.TableName = "TaskFolderFolders_Fold_207F1058";
                }

                // Description is exposed as Note, as in the note reader; Priority, Finished and
                // Deadline come from FolderTaskItem.
                strSQL = "SELECT \"FolderItem\".\"Description\" AS \"Note\", \"FolderItem\".\"Subject\" AS \"Subject\", " +
                    "\"SyncronizableItem\".\"GCRecord\", " +
                       "\"FolderTaskItem\".\"Priority\" AS \"Priority\", \"FolderTaskItem\".\"Finished\" AS \"Finished\", " +
                       "\"FolderTaskItem\".\"Deadline\" AS \"Deadline\", \"FolderTaskItem\".OID AS \"OID\" " +
                    "FROM \"FolderTaskItem\" INNER JOIN \"FolderRecurItem\" ON (\"FolderTaskItem\".OID = \"FolderRecurItem\".OID) " +
                    "INNER JOIN \"FolderItem\" ON (\"FolderTaskItem\".OID = \"FolderItem\".OID) INNER JOIN \"SyncronizableItem\" ON " +
                    "(\"FolderTaskItem\".OID = \"SyncronizableItem\".OID) INNER JOIN \"TaskFolderFolders_Fold_207F1058\" ON (\"SyncronizableItem\".OID = " +
                    "\"TaskFolderFolders_Fold_207F1058\".\"Items\") WHERE \"TaskFolderFolders_Fold_207F1058\".\"Folders\" = @folderId ";
                using (FbDataAdapter dAdapter = new FbDataAdapter(strSQL, objConn))
                {
                    dAdapter.SelectCommand.Parameters.AddWithValue("@folderId", folderId ?? "");
                    DataSet ds = new DataSet();
                    dAdapter.Fill(ds);
                    return ds.Tables[0];
                }
            }
            finally
            {
                if (objConn != null)
                {
                    objConn.Close();
                }
            }
        }

        /// <summary>
        /// Writes the five appointment tables back over one connection, each through
        /// SaveGenericDataSet with OID as the key column. No transaction is opened here, and the
        /// tables are updated one after another. If one throws, the later tables are not written,
        /// while the finally block still closes the connection.
        /// </summary>
        internal void SaveNonRecurringTables(DataSet dslSynchronizable, DataSet dslFolderItem,
            DataSet dslFolderRecurItem, DataSet dslFolderApptItem, DataSet dslAppt2Folder)
        {
            FbConnection objConn = null;
            try
            {
                objConn = new FbConnection(connsstr);
                objConn.Open();

                // The order runs from SyncronizableItem to the link table, so the base rows of a
                // new OID are written before the rows of the tables joined to it. A null DataSet
                // in any position is skipped.
                SaveGenericDataSet(objConn, dslSynchronizable, "OID");
                SaveGenericDataSet(objConn, dslFolderItem, "OID");
                SaveGenericDataSet(objConn, dslFolderRecurItem, "OID");
                SaveGenericDataSet(objConn, dslFolderApptItem, "OID");
                SaveGenericDataSet(objConn, dslAppt2Folder, "OID");
            }
            finally
            {
                if (objConn != null)
                {
                    objConn.Close();
                }
            }
        }

        /// <summary>
        /// Writes the five contact tables in the same way and order pattern as
        /// SaveNonRecurringTables, with phone numbers last.
        /// </summary>
        internal void SaveContactTables(DataSet dslSynchronizable, DataSet dslFolderItem, DataSet dslFolderContactItem,
                                        DataSet dslContact2Folder, DataSet dslPhoneNumber)
        {
            FbConnection objConn = null;
            try
            {
                objConn = new FbConnection(connsstr);
                objConn.Open();

                // Every call passes OID as the key column, which only shapes the schema query in
                // SaveGenericDataSet.
                SaveGenericDataSet(objConn, dslSynchronizable, "OID");
                SaveGenericDataSet(objConn, dslFolderItem, "OID");
                SaveGenericDataSet(objConn, dslFolderContactItem, "OID");
                SaveGenericDataSet(objConn, dslContact2Folder, "OID");
                SaveGenericDataSet(objConn, dslPhoneNumber, "OID");
            }
            finally
            {
                if (objConn != null)
                {
                    objConn.Close();
                }
            }
        }

        /// <summary>
        /// Writes the four note tables over one connection, in order from SyncronizableItem to the
        /// link table.
        /// </summary>
        internal void SaveNoteTables(DataSet dslSynchronizable, DataSet dslFolderItem,
                                        DataSet dslFolderNoteItem, DataSet dslNote2Folder)
        {
            FbConnection objConn = null;
            try
            {
                objConn = new FbConnection(connsstr);
                objConn.Open();

                // A failure in any call stops the remaining calls; the finally block still closes
                // the connection.
                SaveGenericDataSet(objConn, dslSynchronizable, "OID");
                SaveGenericDataSet(objConn, dslFolderItem, "OID");
                SaveGenericDataSet(objConn, dslFolderNoteItem, "OID");
                SaveGenericDataSet(objConn, dslNote2Folder, "OID");
            }
            finally
            {
                if (objConn != null)
                {
                    objConn.Close();
                }
            }
        }

        /// <summary>
        /// Writes the five task tables over one connection, in the same order as the task reader
        /// fills them.
        /// </summary>
        internal void SaveTaskTables(DataSet dslSynchronizable, DataSet dslFolderItem,
            DataSet dslFolderRecurItem, DataSet dslFolderTaskItem, DataSet dslTask2Folder)
        {
            FbConnection objConn = null;
            try
            {
                objConn = new FbConnection(connsstr);
                objConn.Open();

                // No transaction is opened, so each table's Update stands on its own.
                SaveGenericDataSet(objConn, dslSynchronizable, "OID");
                SaveGenericDataSet(objConn, dslFolderItem, "OID");
                SaveGenericDataSet(objConn, dslFolderRecurItem, "OID");
                SaveGenericDataSet(objConn, dslFolderTaskItem, "OID");
                SaveGenericDataSet(objConn, dslTask2Folder, "OID");
            }
            finally
            {
                if (objConn != null)
                {
                    objConn.Close();
                }
            }
        }

        /// <summary>
        /// Writes the changed rows of the first table of ds to the database table of the same name
        /// through fbcon, which the caller opens and closes. keyColumn is used only to build the
        /// schema query. A null ds is a no-op.
        /// </summary>
        private void SaveGenericDataSet(FbConnection fbcon, DataSet ds, string keyColumn)
        {
            if (ds == null)
            {
                return;
            }
            // The setting changes string comparison for every table in the caller's DataSet, not
            // only for this write.
            ds.CaseSensitive = true; // uppercase/lowercase relevant!!!
            string strSQL;
            // The TableName set by the reader chooses the database table. It is quoted below, so
            // it must match the stored name exactly, including case, as SyncronizableItem does.
            string strTableName = ds.Tables[0].TableName;

            // Selects only rows whose key is NULL. Where the key column never holds NULL, the fill
            // brings the table's columns and no rows to mix with the caller's changes. keyColumn
            // goes in unquoted, so OID resolves to the uppercase column name.
            strSQL = "SELECT * FROM \"" + strTableName + "\" WHERE " + keyColumn + " IS NULL";
            using (FbDataAdapter dAdapter = new FbDataAdapter(strSQL, fbcon))
            {
                // Filling into the caller's table adds any missing columns and leaves the caller's
                // row states as they are, which Update relies on.
                dAdapter.Fill(ds, strTableName);
                // Attaches generated commands to dAdapter. Without it, Update has no insert,
                // update or delete command for changed rows.
                FbCommandBuilder fcb = new FbCommandBuilder(dAdapter);
                // Rows are sent by RowState; Unchanged rows produce no statement, and the sent
                // rows are accepted afterwards.
                dAdapter.Update(ds, strTableName);
            }
        }

        /// <summary>
        /// Returns every row and column of XPObjectType, unfiltered.
        /// </summary>
        internal DataTable GetObjectTypesTable()
        {
            FbConnection objConn = null;
            try
            {
                objConn = new FbConnection(connsstr);
                objConn.Open();
                string strSQL = "SELECT * FROM \"XPObjectType\"";

                using (FbDataAdapter dAdapter = new FbDataAdapter(strSQL, objConn))
                {
                    DataSet ds = new DataSet();
                    dAdapter.Fill(ds);
                    return ds.Tables[0];
                }
            }
            finally
            {
                if (objConn != null)
                {
                    objConn.Close();
                }
            }
        }

        /// <summary>
        /// Returns true when a Folder row with this OID exists and its SyncronizableItem row has no
        /// GCRecord. Any exception, including a failed Open, is caught and turned into false. False
        /// therefore means either that no such folder exists or that a database error occurred.
        /// </summary>
        internal bool CheckFolderId(string folderId)
        {
            FbConnection objConn = null;
            try
            {
                objConn = new FbConnection(connsstr);
                objConn.Open();
                string strSQL = "SELECT Count(*) FROM \"Folder\" FO  INNER JOIN \"SyncronizableItem\" " +
                                    "SY ON FO.OID = SY.oid WHERE FO.OID = @folderId AND SY.\"GCRecord\" IS NULL";
                using (FbCommand command = new FbCommand(strSQL, objConn))
                {
                    // A null folderId is sent as an empty string and so counts only folders with
                    // an empty OID.
                    command.Parameters.AddWithValue("@folderId", folderId ?? "");
                    // ExecuteScalar returns the single COUNT value, boxed as whatever integer type
                    // the provider uses.
                    object count = command.ExecuteScalar();
                    // Convert.ToInt32 accepts that boxed type: a count of 1 returns true and 0
                    // returns false.
                    int iCount = Convert.ToInt32(count);
                    return iCount > 0;
                }
            }
            catch (Exception)
            {
                // The finally block still runs after this return and closes the connection if it
                // was created.
                return false;
            }
            finally
            {
                if (objConn != null)
                {
                    objConn.Close();
                }
            }
        }

    }
}
