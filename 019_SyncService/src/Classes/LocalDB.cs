/*
 * Reads and writes a Firebird database for a sync service, moving rows between the database and
 * ADO.NET DataSets and DataTables. Every method opens its own connection from the stored
 * connection string, runs its queries on it and closes it in a finally block, so no connection or
 * transaction is shared between calls. The appointment and contact readers return a joined display
 * table and hand back the raw rows of each underlying table through out parameters. Those raw
 * tables are named after their database tables, and the save methods later rely on that name to
 * find the target table. Writes go through FbCommandBuilder, which turns row states into INSERT,
 * UPDATE and DELETE commands.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using FirebirdSql.Data.FirebirdClient;
using EWSoftware.PDI;
using System.Globalization;

namespace SyncService.Classes
{
    /// <summary>
    /// Holds only the connection string and date formatting settings, so one instance can serve
    /// many calls; each method builds and disposes its own database objects.
    /// </summary>
    public class LocalDB
    {
        /// <summary>
        /// Connection string given to every new FbConnection; it is set once in the constructor and
        /// never changed.
        /// </summary>
        private String connsstr;
        /// <summary>
        /// Culture passed to DateTime.ToString when appointment window bounds are written into SQL
        /// text, so the result does not depend on the regional settings of the machine running the
        /// service.
        /// </summary>
        private CultureInfo germanDateInfo;
        /// <summary>
        /// Pattern for the window bounds in the appointment queries: four-digit year, month and
        /// day, then 24-hour hours and minutes. Seconds are dropped, so both bounds fall on whole
        /// minutes.
        /// </summary>
        String sqlDateTimeFormat = "yyyy-MM-dd HH:mm";

        /// <summary>
        /// Stores the connection string without opening a connection, so a bad string only shows up
        /// when a method first opens one.
        /// </summary>
        public LocalDB(String connectionString)
            : base()
        {
            this.germanDateInfo = new CultureInfo("de-DE");

            connsstr = connectionString;
        }

        #region Sync

        /// <summary>
        /// Returns every row of one SYNCRES_ table that belongs to the given remote host and
        /// folder, wrapped in a new DataSet. The connection is closed before the caller sees the
        /// set, which then works fully disconnected.
        /// </summary>
        internal DataSet GetSyncRes(String rHost, String type, String folderId)
        {   
            FbConnection fbcon = null;
            string strSql;
            try
            {
                fbcon = new FbConnection(connsstr);
                fbcon.Open();

                // The type argument is appended to the table name as a suffix and cannot be a
                // bound parameter, because table names cannot be parameters; the host and folder
                // values are bound.
                strSql = "SELECT * FROM SYNCRES_" + type + " WHERE RHOST = @rHost AND FOLDEROID = @folderId";
                using (FbDataAdapter dapt = new FbDataAdapter(strSql, fbcon))
                {
                    dapt.SelectCommand.Parameters.AddWithValue("@rHost", rHost);
                    dapt.SelectCommand.Parameters.AddWithValue("@folderId", folderId);
                    DataSet ds = new DataSet();
                    dapt.Fill(ds);
                    // Returning from inside the using block still runs the finally below, so the
                    // connection is closed once the rows have been copied into the DataSet.
                    return ds;
                }
            }
            finally
            {
                if(fbcon != null)
                    fbcon.Close();
            }

        }

        /// <summary>
        /// Writes the caller's pending changes in the first table of the set back to the SYNCRES_
        /// table named by type. A null set returns at once without opening a connection. Tables
        /// after the first are ignored.
        /// </summary>
        internal void SaveSyncRes(DataSet dsSyncRes, String type)
        {
            if (dsSyncRes == null)
                return;

            FbConnection fbcon = null;
            try
            {
                fbcon = new FbConnection(connsstr);
                fbcon.Open();

                // The WHERE clause is never true, so Fill loads no stored rows into Tables[0] before
                // the update. The command builder derives its commands from this SELECT.
                string sql = "SELECT * FROM SYNCRES_" + type + " WHERE 1 = 0";
                using (FbDataAdapter dapt = new FbDataAdapter(sql, fbcon))
                {
                    // Fill targets the caller's own table by name. Because the query returns
                    // nothing, this only lines the table up with the database schema and leaves
                    // the caller's added, changed and deleted rows untouched.
                    dapt.Fill(dsSyncRes, dsSyncRes.Tables[0].TableName);
                    // Creating the builder attaches it to the adapter; from then on the adapter
                    // can produce the INSERT, UPDATE and DELETE commands that Update needs. Only
                    // the construction matters; the variable is not read again.
                    FbCommandBuilder cb = new FbCommandBuilder(dapt);
                    // Sends one command per row according to its RowState: Added becomes an
                    // INSERT, Modified an UPDATE and Deleted a DELETE, while Unchanged rows are
                    // skipped.
                    dapt.Update(dsSyncRes, dsSyncRes.Tables[0].TableName);
                }
            }
            finally
            {
                if (fbcon != null)
                    fbcon.Close();
            }
        }
        #endregion

        /// <summary>
        /// Looks up a user by login and password and returns that user's OID as a string, or null
        /// when no row matches. Only users whose SyncronizableItem row has a null GCRecord count.
        /// If several rows match, the first one returned by the database wins.
        /// </summary>
        internal string GetUserId(string login, string pass)
        {
            FbConnection fbcon = null;
            try
            {
                fbcon = new FbConnection(connsstr);
                fbcon.Open();

                // The quoted identifiers keep their mixed case in Firebird; without the quotes,
                // the names would be folded to upper case and would not match these tables.
                string strSql = @"SELECT * 
                                          FROM ""User"" U
                                          INNER JOIN ""SyncronizableItem"" S On S.OID = U.OID
                                          WHERE S.""GCRecord"" IS NULL AND U.""Login"" = @login AND U.""Password"" = @pass";
                using (FbDataAdapter dapt = new FbDataAdapter(strSql, fbcon))
                {
                    dapt.SelectCommand.Parameters.AddWithValue("@login", login);
                    dapt.SelectCommand.Parameters.AddWithValue("@pass", pass);
                    DataSet ds = new DataSet();
                    dapt.Fill(ds);
                    if (ds.Tables[0].Rows.Count > 0)
                        return ds.Tables[0].Rows[0]["OID"].ToString();
                    return null;
                }
            }
            finally
            {
                if (fbcon != null)
                    fbcon.Close();
            }
        }

        /// <summary>
        /// Returns OID and NAME for every appointment folder owned by the given user, leaving out
        /// folders whose SyncronizableItem row has a GCRecord, sorted by name. An unknown user
        /// gives an empty table, not null.
        /// </summary>
        internal DataTable GetApptFoldersForUser(string userId)
        {
            FbConnection fbcon = null;
            try
            {
                fbcon = new FbConnection(connsstr);
                fbcon.Open();
                string strSql = " SELECT AF.OID, F.\"Name\" as NAME FROM \"ApptFolder\" AF INNER JOIN \"Folder\" F ON (AF.OID=F.OID) INNER JOIN \"SyncronizableItem\" S ON (S.OID=F.OID) WHERE S.\"GCRecord\" is null and F.\"Owner\" = @userId ORDER BY NAME";
                using (FbDataAdapter dapt = new FbDataAdapter(strSql, fbcon))
                {
                    dapt.SelectCommand.Parameters.AddWithValue("@userId", userId);
                    DataSet ds = new DataSet();
                    dapt.Fill(ds);
                    return ds.Tables[0];
                }
            }
            finally
            {
                if (fbcon != null)
                    fbcon.Close();
            }
        }

        /// <summary>
        /// Same lookup as GetApptFoldersForUser, but for contact folders: it joins ContactFolder
        /// instead of ApptFolder, keeps the same owner and GCRecord filter, and sorts by name.
        /// </summary>
        internal DataTable GetContactFoldersForUser(string userId)
        {
            FbConnection fbcon = null;
            try
            {
                fbcon = new FbConnection(connsstr);
                fbcon.Open();
                string strSql = " SELECT CF.OID, F.\"Name\" as NAME FROM \"ContactFolder\" CF INNER JOIN \"Folder\" F ON (CF.OID=F.OID) INNER JOIN \"SyncronizableItem\" S ON (S.OID=F.OID) WHERE S.\"GCRecord\" is null and F.\"Owner\" = @userId ORDER BY NAME";
                using (FbDataAdapter dapt = new FbDataAdapter(strSql, fbcon))
                {
                    dapt.SelectCommand.Parameters.AddWithValue("@userId", userId);
                    DataSet ds = new DataSet();
                    dapt.Fill(ds);
                    return ds.Tables[0];
                }
            }
            finally
            {
                if (fbcon != null)
                    fbcon.Close();
            }
        }

        private static void AddLocalIdParameters(FbCommand cmd, List<string> localIds)
        {
            for (int i = 0; i < localIds.Count; i++)
                cmd.Parameters.AddWithValue("@localId" + i, localIds[i]);
        }

        /// <summary>
        /// Loads the non-recurring appointments of one folder that either start inside the window
        /// from start to end, both ends included, or whose OID appears in
        /// allLocalIdsForRemoteAppts, even if they lie outside the window. Five queries on one
        /// connection fill the out tables with raw rows of each table in the join chain plus the
        /// folder link rows. A sixth query returns a joined table with the fields needed for
        /// display and comparison. The same filter is repeated in each query, so all the tables
        /// describe the same set of items.
        /// </summary>
        internal DataTable GetNonRecurringTable_ByFolder(string folderId, DateTime start, DateTime end
                , out DataTable dtlSynchronizable
                , out DataTable dtlFolderItem
                , out DataTable dtlFolderRecurItem
                , out DataTable dtlFolderApptItem
                , out DataTable dtlAppt2Folder
                , List<string> allLocalIdsForRemoteAppts
            )
        {
            // Builds the text of the IN list. Only parameter placeholders go into the SQL; the id
            // values are bound later by AddLocalIdParameters.
            StringBuilder IdListApptOIDs = new StringBuilder();
                                    
            // A fixed literal always leads the list, so the IN clause stays valid SQL when the id
            // list is empty. It only needs to match no real OID.
            IdListApptOIDs.Append("'SYNTAX_DUMMY',");
            int idIndex = 0;
            foreach(string sLocalId in allLocalIdsForRemoteAppts)
                IdListApptOIDs.Append(String.Format("@localId{0},", idIndex++));

            // Removes the trailing comma left by the last append. With two ids the list reads
            // 'SYNTAX_DUMMY',@localId0,@localId1; with none it is only the literal.
            IdListApptOIDs.Remove(IdListApptOIDs.Length - 1, 1);

            FbConnection fbcon = null;
            try
            {
                fbcon = new FbConnection(connsstr);
                fbcon.Open();
                // The bounds are inserted as text in the fixed format, not as parameters, and
                // Firebird converts them when it compares them with Start. The OR puts the window
                // test and the id list on equal footing, and the recurrence flag and the folder
                // apply to both.
                string strSql = "SELECT \"SyncronizableItem\".* FROM \"FolderRecurItem\" INNER JOIN \"FolderItem\" ON (\"FolderRecurItem\".OID = \"FolderItem\".OID) INNER JOIN \"SyncronizableItem\" ON (\"FolderRecurItem\".OID = \"SyncronizableItem\".OID) INNER JOIN \"FolderApptItemItems_Ap_DFF0F5F4\" ON (\"SyncronizableItem\".OID = \"FolderApptItemItems_Ap_DFF0F5F4\".\"Items\") WHERE ((\"FolderRecurItem\".\"Start\" >= '" + start.ToString(this.sqlDateTimeFormat, germanDateInfo) + "'  AND \"FolderRecurItem\".\"Start\" <= '" + end.ToString(this.sqlDateTimeFormat, germanDateInfo) + "') OR \"SyncronizableItem\".OID IN (" + IdListApptOIDs + ")) AND \"FolderRecurItem\".\"IsRecurrening\" = 0 AND (\"FolderApptItemItems_Ap_DFF0F5F4\".\"Folders\" = @folderId)";
                using (FbDataAdapter dapt = new FbDataAdapter(strSql, fbcon))
                {
                    dapt.SelectCommand.Parameters.AddWithValue("@folderId", folderId);
                    AddLocalIdParameters(dapt.SelectCommand, allLocalIdsForRemoteAppts);
                    DataSet ds = new DataSet();
                    dapt.Fill(ds);
                    dtlSynchronizable = ds.Tables[0];
                    // The table is renamed to the database table name because SaveGenericDataSet
                    // later takes the target table name from Tables[0].TableName when these rows
                    // are saved.
                    dtlSynchronizable.TableName = "SyncronizableItem";
                }
                // Same join and filter as the query above; only the selected columns change, so
                // the FolderItem rows line up with the SyncronizableItem rows by OID.
                strSql = "SELECT \"FolderItem\".* FROM \"FolderRecurItem\" INNER JOIN \"FolderItem\" ON (\"FolderRecurItem\".OID = \"FolderItem\".OID) INNER JOIN \"SyncronizableItem\" ON (\"FolderRecurItem\".OID = \"SyncronizableItem\".OID) INNER JOIN \"FolderApptItemItems_Ap_DFF0F5F4\" ON (\"SyncronizableItem\".OID = \"FolderApptItemItems_Ap_DFF0F5F4\".\"Items\") WHERE ((\"FolderRecurItem\".\"Start\" >= '" + start.ToString(this.sqlDateTimeFormat, germanDateInfo) + "'  AND \"FolderRecurItem\".\"Start\" <= '" + end.ToString(this.sqlDateTimeFormat, germanDateInfo) + "') OR \"SyncronizableItem\".OID IN (" + IdListApptOIDs + ")) AND \"FolderRecurItem\".\"IsRecurrening\" = 0 AND (\"FolderApptItemItems_Ap_DFF0F5F4\".\"Folders\" = @folderId)";
                using (FbDataAdapter dapt = new FbDataAdapter(strSql, fbcon))
                {
                    dapt.SelectCommand.Parameters.AddWithValue("@folderId", folderId);
                    AddLocalIdParameters(dapt.SelectCommand, allLocalIdsForRemoteAppts);
                    DataSet ds = new DataSet();
                    dapt.Fill(ds);
                    dtlFolderItem = ds.Tables[0];
                    dtlFolderItem.TableName = "FolderItem";
                }
                // Again the same filter, now returning the FolderRecurItem rows, which hold Start,
                // End, the recurrence flag and the other schedule fields.
                strSql = "SELECT \"FolderRecurItem\".* FROM \"FolderRecurItem\" INNER JOIN \"FolderItem\" ON (\"FolderRecurItem\".OID = \"FolderItem\".OID) INNER JOIN \"SyncronizableItem\" ON (\"FolderRecurItem\".OID = \"SyncronizableItem\".OID) INNER JOIN \"FolderApptItemItems_Ap_DFF0F5F4\" ON (\"SyncronizableItem\".OID = \"FolderApptItemItems_Ap_DFF0F5F4\".\"Items\") WHERE ((\"FolderRecurItem\".\"Start\" >= '" + start.ToString(this.sqlDateTimeFormat, germanDateInfo) + "'  AND \"FolderRecurItem\".\"Start\" <= '" + end.ToString(this.sqlDateTimeFormat, germanDateInfo) + "') OR \"SyncronizableItem\".OID IN (" + IdListApptOIDs + ")) AND \"FolderRecurItem\".\"IsRecurrening\" = 0 AND (\"FolderApptItemItems_Ap_DFF0F5F4\".\"Folders\" = @folderId)";
                using (FbDataAdapter dapt = new FbDataAdapter(strSql, fbcon))
                {
                    dapt.SelectCommand.Parameters.AddWithValue("@folderId", folderId);
                    AddLocalIdParameters(dapt.SelectCommand, allLocalIdsForRemoteAppts);
                    DataSet ds = new DataSet();
                    dapt.Fill(ds);
                    dtlFolderRecurItem = ds.Tables[0];
                    dtlFolderRecurItem.TableName = "FolderRecurItem";
                }
                // Starts the join at FolderApptItem. Since every join is an inner join, only items
                // present in all four tables and linked to the folder come back.
                strSql = "SELECT \"FolderApptItem\".* FROM \"FolderApptItem\" INNER JOIN \"FolderRecurItem\" ON (\"FolderApptItem\".OID = \"FolderRecurItem\".OID) INNER JOIN \"FolderItem\" ON (\"FolderApptItem\".OID = \"FolderItem\".OID) INNER JOIN \"SyncronizableItem\" ON (\"FolderApptItem\".OID = \"SyncronizableItem\".OID) INNER JOIN \"FolderApptItemItems_Ap_DFF0F5F4\" ON (\"SyncronizableItem\".OID = \"FolderApptItemItems_Ap_DFF0F5F4\".\"Items\") WHERE ((\"FolderRecurItem\".\"Start\" >= '" + start.ToString(this.sqlDateTimeFormat, germanDateInfo) + "'  AND \"FolderRecurItem\".\"Start\" <= '" + end.ToString(this.sqlDateTimeFormat, germanDateInfo) + "') OR \"SyncronizableItem\".OID IN (" + IdListApptOIDs + ")) AND \"FolderRecurItem\".\"IsRecurrening\" = 0 AND (\"FolderApptItemItems_Ap_DFF0F5F4\".\"Folders\" = @folderId)";
                using (FbDataAdapter dapt = new FbDataAdapter(strSql, fbcon))
                {
                    dapt.SelectCommand.Parameters.AddWithValue("@folderId", folderId);
                    AddLocalIdParameters(dapt.SelectCommand, allLocalIdsForRemoteAppts);
                    DataSet ds = new DataSet();
                    dapt.Fill(ds);
                    dtlFolderApptItem = ds.Tables[0];
                    dtlFolderApptItem.TableName = "FolderApptItem";
                }
                // Link rows are loaded for the whole folder, with no date or id filter, so this
                // table can hold links to items that are missing from the other out tables.
                strSql = "SELECT * FROM \"FolderApptItemItems_Ap_DFF0F5F4\" WHERE \"Folders\" = @folderId";
                using (FbDataAdapter dapt = new FbDataAdapter(strSql, fbcon))
                {
                    dapt.SelectCommand.Parameters.AddWithValue("@folderId", folderId);
                    DataSet ds = new DataSet();
                    dapt.Fill(ds);
                    dtlAppt2Folder = ds.Tables[0];
                    dtlAppt2Folder.TableName = "FolderApptItemItems_Ap_DFF0F5F4";
                }
                // Flattens the join into one row per appointment with aliased columns, including
                // GCRecord, so the caller can tell removed items apart. Unlike the recurring
                // variant, it has no RecurPattern or AppointmentType column.
                strSql = "SELECT \"FolderItem\".\"Description\" AS \"Description\" , \"FolderItem\".\"Subject\" AS \"Subject\", \"FolderRecurItem\".\"Location\"  AS \"Location\", \"FolderRecurItem\".\"Status\", \"FolderRecurItem\".\"Start\" AS \"Start\" , \"FolderRecurItem\".OID AS \"OID\", \"FolderRecurItem\".\"End\" AS \"End\", \"SyncronizableItem\".\"GCRecord\", \"FolderRecurItem\".\"AllDay\" AS \"AllDay\" FROM \"FolderApptItem\" INNER JOIN \"FolderRecurItem\" ON (\"FolderApptItem\".OID = \"FolderRecurItem\".OID) INNER JOIN \"FolderItem\" ON (\"FolderApptItem\".OID = \"FolderItem\".OID) INNER JOIN \"SyncronizableItem\" ON (\"FolderApptItem\".OID = \"SyncronizableItem\".OID) INNER JOIN \"FolderApptItemItems_Ap_DFF0F5F4\" ON (\"SyncronizableItem\".OID = \"FolderApptItemItems_Ap_DFF0F5F4\".\"Items\") WHERE ((\"FolderRecurItem\".\"Start\" >= '" + start.ToString(this.sqlDateTimeFormat, germanDateInfo) + "'  AND \"FolderRecurItem\".\"Start\" <= '" + end.ToString(this.sqlDateTimeFormat, germanDateInfo) + "') OR \"SyncronizableItem\".OID IN (" + IdListApptOIDs + ")) AND \"FolderRecurItem\".\"IsRecurrening\" = 0 AND (\"FolderApptItemItems_Ap_DFF0F5F4\".\"Folders\" = @folderId)";
                using (FbDataAdapter dapt = new FbDataAdapter(strSql, fbcon))
                {
                    dapt.SelectCommand.Parameters.AddWithValue("@folderId", folderId);
                    AddLocalIdParameters(dapt.SelectCommand, allLocalIdsForRemoteAppts);
                    DataSet ds = new DataSet();
                    dapt.Fill(ds);
                    return ds.Tables[0];
                }
            }
            finally
            {
                if (fbcon != null)
                    fbcon.Close();
            }
        }


        /// <summary>
        /// Loads every recurring appointment of one folder, with no date window or id list, because
        /// a series can produce occurrences far from its Start. The shape matches
        /// GetNonRecurringTable_ByFolder: five raw out tables named after their database tables,
        /// plus a joined table that is returned.
        /// </summary>
        internal DataTable GetRecurringTable_ByFolder(string folderId
                , out DataTable dtlSynchronizable
                , out DataTable dtlFolderItem
                , out DataTable dtlFolderRecurItem
                , out DataTable dtlFolderApptItem
                , out DataTable dtlAppt2Folder)
        {
            FbConnection fbcon = null;
            try
            {
                fbcon = new FbConnection(connsstr);
                fbcon.Open();
                // Only the flag test changes compared with the non-recurring reader: IsRecurrening
                // = 1 selects the series rows.
                string strSql = "SELECT \"SyncronizableItem\".* FROM \"FolderRecurItem\" INNER JOIN \"FolderItem\" ON (\"FolderRecurItem\".OID = \"FolderItem\".OID) INNER JOIN \"SyncronizableItem\" ON (\"FolderRecurItem\".OID = \"SyncronizableItem\".OID) INNER JOIN \"FolderApptItemItems_Ap_DFF0F5F4\" ON (\"SyncronizableItem\".OID = \"FolderApptItemItems_Ap_DFF0F5F4\".\"Items\") WHERE \"FolderRecurItem\".\"IsRecurrening\" = 1 AND (\"FolderApptItemItems_Ap_DFF0F5F4\".\"Folders\" = @folderId)";
                using (FbDataAdapter dapt = new FbDataAdapter(strSql, fbcon))
                {
                    dapt.SelectCommand.Parameters.AddWithValue("@folderId", folderId);
                    DataSet ds = new DataSet();
                    dapt.Fill(ds);
                    dtlSynchronizable = ds.Tables[0];
                    dtlSynchronizable.TableName = "SyncronizableItem";
                }
                strSql = "SELECT \"FolderItem\".* FROM \"FolderRecurItem\" INNER JOIN \"FolderItem\" ON (\"FolderRecurItem\".OID = \"FolderItem\".OID) INNER JOIN \"SyncronizableItem\" ON (\"FolderRecurItem\".OID = \"SyncronizableItem\".OID) INNER JOIN \"FolderApptItemItems_Ap_DFF0F5F4\" ON (\"SyncronizableItem\".OID = \"FolderApptItemItems_Ap_DFF0F5F4\".\"Items\") WHERE \"FolderRecurItem\".\"IsRecurrening\" = 1 AND (\"FolderApptItemItems_Ap_DFF0F5F4\".\"Folders\" = @folderId)";
                using (FbDataAdapter dapt = new FbDataAdapter(strSql, fbcon))
                {
                    dapt.SelectCommand.Parameters.AddWithValue("@folderId", folderId);
                    DataSet ds = new DataSet();
                    dapt.Fill(ds);
                    dtlFolderItem = ds.Tables[0];
                    dtlFolderItem.TableName = "FolderItem";
                }
                strSql = "SELECT \"FolderRecurItem\".* FROM \"FolderRecurItem\" INNER JOIN \"FolderItem\" ON (\"FolderRecurItem\".OID = \"FolderItem\".OID) INNER JOIN \"SyncronizableItem\" ON (\"FolderRecurItem\".OID = \"SyncronizableItem\".OID) INNER JOIN \"FolderApptItemItems_Ap_DFF0F5F4\" ON (\"SyncronizableItem\".OID = \"FolderApptItemItems_Ap_DFF0F5F4\".\"Items\") WHERE \"FolderRecurItem\".\"IsRecurrening\" = 1 AND (\"FolderApptItemItems_Ap_DFF0F5F4\".\"Folders\" = @folderId)";
                using (FbDataAdapter dapt = new FbDataAdapter(strSql, fbcon))
                {
                    dapt.SelectCommand.Parameters.AddWithValue("@folderId", folderId);
                    DataSet ds = new DataSet();
                    dapt.Fill(ds);
                    dtlFolderRecurItem = ds.Tables[0];
                    dtlFolderRecurItem.TableName = "FolderRecurItem";
                }
                strSql = "SELECT \"FolderApptItem\".* FROM \"FolderApptItem\" INNER JOIN \"FolderRecurItem\" ON (\"FolderApptItem\".OID = \"FolderRecurItem\".OID) INNER JOIN \"FolderItem\" ON (\"FolderApptItem\".OID = \"FolderItem\".OID) INNER JOIN \"SyncronizableItem\" ON (\"FolderApptItem\".OID = \"SyncronizableItem\".OID) INNER JOIN \"FolderApptItemItems_Ap_DFF0F5F4\" ON (\"SyncronizableItem\".OID = \"FolderApptItemItems_Ap_DFF0F5F4\".\"Items\") WHERE \"FolderRecurItem\".\"IsRecurrening\" = 1 AND (\"FolderApptItemItems_Ap_DFF0F5F4\".\"Folders\" = @folderId)";
                using (FbDataAdapter dapt = new FbDataAdapter(strSql, fbcon))
                {
                    dapt.SelectCommand.Parameters.AddWithValue("@folderId", folderId);
                    DataSet ds = new DataSet();
                    dapt.Fill(ds);
                    dtlFolderApptItem = ds.Tables[0];
                    dtlFolderApptItem.TableName = "FolderApptItem";
                }
                strSql = "SELECT * FROM \"FolderApptItemItems_Ap_DFF0F5F4\" WHERE \"Folders\" = @folderId";
                using (FbDataAdapter dapt = new FbDataAdapter(strSql, fbcon))
                {
                    dapt.SelectCommand.Parameters.AddWithValue("@folderId", folderId);
                    DataSet ds = new DataSet();
                    dapt.Fill(ds);
                    dtlAppt2Folder = ds.Tables[0];
                    dtlAppt2Folder.TableName = "FolderApptItemItems_Ap_DFF0F5F4";
                }
                // Besides the columns of the non-recurring joined table, this one also returns
                // RecurPattern and AppointmentType, which a caller needs to expand a series.
                strSql = "SELECT \"FolderItem\".\"Description\" AS \"Description\" , \"FolderItem\".\"Subject\" AS \"Subject\", \"FolderRecurItem\".\"Location\"  AS \"Location\", \"FolderRecurItem\".\"Status\", \"FolderRecurItem\".\"RecurPattern\", \"FolderRecurItem\".\"AppointmentType\", \"FolderRecurItem\".\"Start\" AS \"Start\" , \"FolderRecurItem\".OID AS \"OID\", \"FolderRecurItem\".\"End\" AS \"End\", \"SyncronizableItem\".\"GCRecord\", \"FolderRecurItem\".\"AllDay\" AS \"AllDay\" FROM \"FolderApptItem\" INNER JOIN \"FolderRecurItem\" ON (\"FolderApptItem\".OID = \"FolderRecurItem\".OID) INNER JOIN \"FolderItem\" ON (\"FolderApptItem\".OID = \"FolderItem\".OID) INNER JOIN \"SyncronizableItem\" ON (\"FolderApptItem\".OID = \"SyncronizableItem\".OID) INNER JOIN \"FolderApptItemItems_Ap_DFF0F5F4\" ON (\"SyncronizableItem\".OID = \"FolderApptItemItems_Ap_DFF0F5F4\".\"Items\") WHERE \"FolderRecurItem\".\"IsRecurrening\" = 1 AND (\"FolderApptItemItems_Ap_DFF0F5F4\".\"Folders\" = @folderId)";
                using (FbDataAdapter dapt = new FbDataAdapter(strSql, fbcon))
                {
                    dapt.SelectCommand.Parameters.AddWithValue("@folderId", folderId);
                    DataSet ds = new DataSet();
                    dapt.Fill(ds);
                    return ds.Tables[0];
                }
            }
            finally
            {
                if (fbcon != null)
                    fbcon.Close();
            }
        }

        /// <summary>
        /// Loads the contacts of one folder, filtered by last name. A non-empty fCharLastName keeps
        /// contacts whose upper-cased last name starts with it. An empty or null value keeps only
        /// contacts with an empty or null last name. The out tables receive raw rows for saving,
        /// and the returned table flattens each contact with one phone number per type code.
        /// </summary>
        internal DataTable GetContactTable_ByFolder(string folderId, string fCharLastName
                , out DataTable dtlSynchronizable
                , out DataTable dtlFolderItem
                , out DataTable dtlFolderContactItem
                , out DataTable dtlContact2Folder
                , out DataTable dtlPhoneNumbers
                )
        {
            FbConnection fbcon = null;
            try
            {
                fbcon = new FbConnection(connsstr);
                fbcon.Open();
                // Reads every SyncronizableItem row, with no folder or name filter, unlike the
                // other out tables of this method.
                string strSql = "SELECT \"SyncronizableItem\".* FROM \"SyncronizableItem\"";
                using (FbDataAdapter dapt = new FbDataAdapter(strSql, fbcon))
                {
                    DataSet ds = new DataSet();
                    dapt.Fill(ds);
                    dtlSynchronizable = ds.Tables[0];
                    dtlSynchronizable.TableName = "SyncronizableItem";
                }
                strSql = "SELECT \"FolderItem\".* FROM \"FolderContactItem\" INNER JOIN \"FolderItem\" ON (\"FolderContactItem\".OID = \"FolderItem\".OID) INNER JOIN \"SyncronizableItem\" ON (\"FolderContactItem\".OID = \"SyncronizableItem\".OID) INNER JOIN \"FolderContactItemItems_E07C250E\" ON (\"SyncronizableItem\".OID = \"FolderContactItemItems_E07C250E\".\"Items\") WHERE \"FolderContactItemItems_E07C250E\".\"Folders\" = @folderId ";
                // UPPER is applied to the column only, not to the bound value, so the prefix
                // matches only when the caller passes it in upper case. For example, "M" becomes
                // "M%" and matches both Meyer and miller, while "m" matches neither. A % or _ in
                // the argument acts as a wildcard.
                if (!String.IsNullOrEmpty(fCharLastName))
                    strSql += " AND UPPER(\"FolderContactItem\".\"Lastname\") LIKE @lastNamePrefix";
                else
                    strSql += " AND (\"FolderContactItem\".\"Lastname\" = '' OR \"FolderContactItem\".\"Lastname\" IS NULL)";

                using (FbDataAdapter dapt = new FbDataAdapter(strSql, fbcon))
                {
                    dapt.SelectCommand.Parameters.AddWithValue("@folderId", folderId);
                    // The parameter is bound only on the branch whose SQL text contains
                    // @lastNamePrefix, so the parameter list and the placeholders stay in step.
                    if (!String.IsNullOrEmpty(fCharLastName))
                        dapt.SelectCommand.Parameters.AddWithValue("@lastNamePrefix", fCharLastName + "%");
                    DataSet ds = new DataSet();
                    dapt.Fill(ds);
                    dtlFolderItem = ds.Tables[0];
                    dtlFolderItem.TableName = "FolderItem";
                }
                strSql = "SELECT \"FolderContactItem\".* FROM \"FolderContactItem\" INNER JOIN \"FolderItem\" ON (\"FolderContactItem\".OID = \"FolderItem\".OID) INNER JOIN \"SyncronizableItem\" ON (\"FolderContactItem\".OID = \"SyncronizableItem\".OID) INNER JOIN \"FolderContactItemItems_E07C250E\" ON (\"SyncronizableItem\".OID = \"FolderContactItemItems_E07C250E\".\"Items\") WHERE \"FolderContactItemItems_E07C250E\".\"Folders\" = @folderId";
                if (!String.IsNullOrEmpty(fCharLastName))
                    strSql += " AND UPPER(\"FolderContactItem\".\"Lastname\") LIKE @lastNamePrefix";
                else
                    strSql += " AND (\"FolderContactItem\".\"Lastname\" = '' OR \"FolderContactItem\".\"Lastname\" IS NULL)";
                using (FbDataAdapter dapt = new FbDataAdapter(strSql, fbcon))
                {
                    dapt.SelectCommand.Parameters.AddWithValue("@folderId", folderId);
                    if (!String.IsNullOrEmpty(fCharLastName))
                        dapt.SelectCommand.Parameters.AddWithValue("@lastNamePrefix", fCharLastName + "%");
                    DataSet ds = new DataSet();
                    dapt.Fill(ds);
                    dtlFolderContactItem = ds.Tables[0];
                    dtlFolderContactItem.TableName = "FolderContactItem";
                }
                // Link rows come back for the whole folder, whatever the name filter, so this
                // table may include contacts the filtered tables leave out.
                strSql = "SELECT * FROM \"FolderContactItemItems_E07C250E\" WHERE \"Folders\" = @folderId";
                using (FbDataAdapter dapt = new FbDataAdapter(strSql, fbcon))
                {
                    dapt.SelectCommand.Parameters.AddWithValue("@folderId", folderId);
                    DataSet ds = new DataSet();
                    dapt.Fill(ds);
                    dtlContact2Folder = ds.Tables[0];
                    dtlContact2Folder.TableName = "FolderContactItemItems_E07C250E";
                }

                // Phone numbers are selected through their Contact column and filtered by the same
                // folder and last-name rule, so they belong to the contacts in the other filtered
                // tables.
                strSql = "SELECT PN.* FROM \"PhoneNumber\" PN INNER JOIN \"FolderContactItem\" FCI ON (FCI.OID = PN.\"Contact\") INNER JOIN \"FolderItem\" FI ON (FI.OID = FCI.OID) INNER JOIN \"FolderContactItemItems_E07C250E\" C2F ON (C2F.\"Items\" = FI.OID) WHERE C2F.\"Folders\" = @folderId";
                if (!String.IsNullOrEmpty(fCharLastName))
                    strSql += " AND UPPER(FCI.\"Lastname\") LIKE @lastNamePrefix";
                else
                    strSql += " AND (FCI.\"Lastname\" = '' OR FCI.\"Lastname\" IS NULL)";
                using (FbDataAdapter dapt = new FbDataAdapter(strSql, fbcon))
                {
                    dapt.SelectCommand.Parameters.AddWithValue("@folderId", folderId);
                    if (!String.IsNullOrEmpty(fCharLastName))
                        dapt.SelectCommand.Parameters.AddWithValue("@lastNamePrefix", fCharLastName + "%");
                    DataSet ds = new DataSet();
                    dapt.Fill(ds);
                    dtlPhoneNumbers = ds.Tables[0];
                    dtlPhoneNumbers.TableName = "PhoneNumber";
                }

                // Each subselect takes FIRST 1 number with one PhoneNumberType code and exposes it
                // under its alias. A contact without such a number gets null in that column.
                // Because the subselects have no ORDER BY, which number is taken when several
                // share a type is not fixed.
                strSql = "SELECT \"FolderItem\".\"Description\" AS \"Description\" , \"SyncronizableItem\".\"GCRecord\", FCI.OID, FCI.\"Firstname\", FCI.\"Lastname\", FCI.\"Birthday\" , FCI.\"CompanyName\" ,FCI.\"Department\" , FCI.\"JobTitle\" ,FCI.\"HomeAddressStreet\" ,FCI.\"HomeAddressPostalCode\" , FCI.\"HomeAddressCity\" ,FCI.\"HomeAddressCountry\" ,FCI.\"BusinessAddressStreet\" , FCI.\"BusinessAddressPostalCode\" ,FCI.\"BusinessAddressCity\" ,FCI.\"BusinessAddressCountry\" , FCI.\"Email1Address\" ,FCI.\"Email2Address\" ,FCI.\"Email3Address\",  FCI.\"WebPage\",  ( SELECT FIRST 1 PN.\"Number\" FROM \"PhoneNumber\" PN WHERE PN.\"Contact\"=FCI.OID AND PN.\"PhoneNumberType\" = 1) as P_WORK, ( SELECT FIRST 1 PN.\"Number\" FROM \"PhoneNumber\" PN WHERE PN.\"Contact\"=FCI.OID AND PN.\"PhoneNumberType\" = 5) as P_HOME, ( SELECT FIRST 1 PN.\"Number\" FROM \"PhoneNumber\" PN WHERE PN.\"Contact\"=FCI.OID AND PN.\"PhoneNumberType\" = 7) as P_MOB, ( SELECT FIRST 1 PN.\"Number\" FROM \"PhoneNumber\" PN WHERE PN.\"Contact\"=FCI.OID AND PN.\"PhoneNumberType\" = 3) as P_MAIN, ( SELECT FIRST 1 PN.\"Number\" FROM \"PhoneNumber\" PN WHERE PN.\"Contact\"=FCI.OID AND PN.\"PhoneNumberType\" = 10) as P_PAGER, ( SELECT FIRST 1 PN.\"Number\" FROM \"PhoneNumber\" PN WHERE PN.\"Contact\"=FCI.OID AND PN.\"PhoneNumberType\" = 11) as P_OTHER, ( SELECT FIRST 1 PN.\"Number\" FROM \"PhoneNumber\" PN WHERE PN.\"Contact\"=FCI.OID AND PN.\"PhoneNumberType\" = 4) as F_WORK, ( SELECT FIRST 1 PN.\"Number\" FROM \"PhoneNumber\" PN WHERE PN.\"Contact\"=FCI.OID AND PN.\"PhoneNumberType\" = 8) as F_HOME FROM \"FolderContactItem\" FCI INNER JOIN \"FolderItem\" ON (FCI.OID = \"FolderItem\".OID) INNER JOIN \"SyncronizableItem\" ON (FCI.OID = \"SyncronizableItem\".OID) INNER JOIN \"FolderContactItemItems_E07C250E\" ON (FCI.OID = \"FolderContactItemItems_E07C250E\".\"Items\") WHERE \"FolderContactItemItems_E07C250E\".\"Folders\" = @folderId";
                if (!String.IsNullOrEmpty(fCharLastName))
                    strSql += " AND UPPER(FCI.\"Lastname\") LIKE @lastNamePrefix";
                else
                    strSql += " AND (FCI.\"Lastname\" = '' OR FCI.\"Lastname\" IS NULL)";
                using (FbDataAdapter dapt = new FbDataAdapter(strSql, fbcon))
                {
                    dapt.SelectCommand.Parameters.AddWithValue("@folderId", folderId);
                    if (!String.IsNullOrEmpty(fCharLastName))
                        dapt.SelectCommand.Parameters.AddWithValue("@lastNamePrefix", fCharLastName + "%");
                    DataSet ds = new DataSet();
                    dapt.Fill(ds);
                    return ds.Tables[0];
                }
            }
            finally
            {
                if (fbcon != null)
                    fbcon.Close();
            }
        }

        /// <summary>
        /// Saves the five appointment DataSets on one connection, in a fixed order: the base item
        /// rows first, then the tables that share the same OID, and the folder link table last. If
        /// the schema enforces references between these tables, another order could make an insert
        /// fail. A null set is skipped inside SaveGenericDataSet.
        /// </summary>
        internal void SaveNonRecurringTables(DataSet dslSynchronizable, DataSet dslFolderItem, DataSet dslFolderRecurItem, DataSet dslFolderApptItem, DataSet dslAppt2Folder)
        {
            FbConnection fbcon = null;
            try
            {
                fbcon = new FbConnection(connsstr);
                fbcon.Open();

                // Each call writes its own rows at once; a failure in a later call throws out of
                // this method, and the rows from earlier calls are not rolled back.
                SaveGenericDataSet(fbcon, dslSynchronizable, "OID");
                SaveGenericDataSet(fbcon, dslFolderItem, "OID");
                SaveGenericDataSet(fbcon, dslFolderRecurItem, "OID");
                SaveGenericDataSet(fbcon, dslFolderApptItem, "OID");
                SaveGenericDataSet(fbcon, dslAppt2Folder, "OID");

            }
            finally
            {
                if (fbcon != null)
                    fbcon.Close();
            }
        }

        /// <summary>
        /// Contact counterpart of SaveNonRecurringTables: the same single connection and save
        /// order, with PhoneNumber saved after the contact and link tables.
        /// </summary>
        internal void SaveContactTables(DataSet dslSynchronizable, DataSet dslFolderItem, DataSet dslFolderContactItem, DataSet dslContact2Folder, DataSet dslPhoneNumber)
        {
            FbConnection fbcon = null;
            try
            {
                fbcon = new FbConnection(connsstr);
                fbcon.Open();

                SaveGenericDataSet(fbcon, dslSynchronizable, "OID");
                SaveGenericDataSet(fbcon, dslFolderItem, "OID");
                SaveGenericDataSet(fbcon, dslFolderContactItem, "OID");
                SaveGenericDataSet(fbcon, dslContact2Folder, "OID");
                SaveGenericDataSet(fbcon, dslPhoneNumber, "OID");
            }
            finally
            {
                if (fbcon != null)
                    fbcon.Close();
            }
        }

        /// <summary>
        /// Writes the pending changes of the first table in ds to the database table with the same
        /// name; a null set returns at once. The select exists to give the command builder the
        /// table's columns. Its key test is meant to match no stored rows, so Fill adds nothing the
        /// caller did not already have before Update sends the Added, Modified and Deleted rows.
        /// </summary>
        private void SaveGenericDataSet(FbConnection fbcon, DataSet ds, String keyColumn)
        {
            if (ds == null)
                return;

            // Makes string comparisons in the set's tables, such as key and constraint checks
            // during the merge done by Fill, treat letter case as significant.
            ds.CaseSensitive = true;
            String tableName = ds.Tables[0].TableName;

            // The table name is quoted and must match the database name exactly, including case.
            // The key column is unquoted, so Firebird folds it to upper case, which matches OID.
            string sql = "SELECT * FROM \"" + tableName + "\" WHERE " + keyColumn + " IS NULL";
            using (FbDataAdapter dapt = new FbDataAdapter(sql, fbcon))
            {
                // Fill merges into the caller's table under the same name, so its rows and their
                // RowState stay as they are for the Update below.
                dapt.Fill(ds, tableName);
                // Attaching the builder is what makes the adapter able to produce the INSERT,
                // UPDATE and DELETE commands for this table.
                FbCommandBuilder cb = new FbCommandBuilder(dapt);
                dapt.Update(ds, tableName);
            }
        }



        /// <summary>
        /// Returns every row of XPObjectType unfiltered, in a table still named by the adapter's
        /// default rather than after the database table.
        /// </summary>
        internal DataTable GetObjectTypesTable()
        {
            FbConnection fbcon = null;
            try
            {
                fbcon = new FbConnection(connsstr);
                fbcon.Open();
                string strSql = "SELECT * FROM \"XPObjectType\"";
                using (FbDataAdapter dapt = new FbDataAdapter(strSql, fbcon))
                {
                    DataSet ds = new DataSet();
                    dapt.Fill(ds);
                    return ds.Tables[0];
                }
            }
            finally
            {
                if (fbcon != null)
                    fbcon.Close();
            }
        }

        /// <summary>
        /// Returns true when a folder with this OID exists and its SyncronizableItem row has a null
        /// GCRecord. Any exception, including a failed connection, also returns false, so a
        /// database fault looks the same as an unknown folder.
        /// </summary>
        internal bool CheckFolderId(string folderId)
        {
            FbConnection fbcon = null;
            try
            {
                fbcon = new FbConnection(connsstr);
                fbcon.Open();
                String strSql = "SELECT Count(*) FROM \"Folder\" FO  INNER JOIN \"SyncronizableItem\" SY ON FO.OID = SY.oid WHERE FO.OID = @folderId AND SY.\"GCRecord\" IS NULL";

                using (FbCommand dataCmd = new FbCommand(strSql, fbcon))
                {
                    dataCmd.Parameters.AddWithValue("@folderId", folderId);
                    // COUNT(*) always yields one row, so ExecuteScalar returns a number even when
                    // nothing matches, and Convert.ToInt32 turns it into an int.
                    Object retObj = dataCmd.ExecuteScalar();
                    Int32 result = Convert.ToInt32(retObj);

                    return (result > 0);
                }
            }
            catch(Exception)
            {
                return false;
            }
            finally
            {
                if (fbcon != null)
                    fbcon.Close();
            }
        }
    }
}
