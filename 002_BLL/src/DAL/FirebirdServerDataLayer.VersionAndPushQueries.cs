/*
 * Handles the Firebird side of several jobs: mapping imported rows onto server rows, adding and
 * reading the schema version, probing connections and columns, and reading appointments, category
 * links and push reminders. Every database method opens its own FbConnection from a
 * connection-string helper, runs one or more SQL statements, and closes the connection in finally.
 * Exceptions are written to Tracer and swallowed, so callers see null, false, an empty result or
 * unset outputs instead of an exception. ImportRow shares the class-level maps ImportObjectTypes,
 * ServerObjectTypes and preSyncFrameworkReminders across calls, so the same old reminder OID gets
 * the same replacement in every reminder table.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data;

using System.Text;
using FirebirdSql.Data.FirebirdClient;
using BLL.Trace;
using BLL;


namespace DAL
{
    public partial class FirebirdServerDataLayer : DataLayer
    {
        /// <summary>
        /// Walks the server table's columns, not the import table's, and fills serverNewRow from
        /// importRow. Server columns missing from the import keep their existing values. Returns
        /// false as soon as an ObjectType cannot be mapped; columns already handled before that
        /// point stay written into serverNewRow.
        /// </summary>
        private bool ImportRow(string tablename, DataRow serverNewRow, DataRow importRow) {
            foreach(DataColumn column in serverNewRow.Table.Columns) {
                // update ObjectType for Conflict-Table
                if(tablename == "SyncronizableItem" || tablename == "UserReminder") { // conflict-replace for SyncronizableItem & UserReminder
                    // ObjectType numbers can differ between the import database and the server, so
                    // the value is translated through its type name. For example, an imported 7
                    // whose name maps to 12 in ServerObjectTypes is stored as 12.
                    if(column.ColumnName == "ObjectType") {
                        int type = (int)importRow["ObjectType"];
                        string typeName = ImportObjectTypes[type];

                        if(ServerObjectTypes.ContainsKey(typeName)) {
                            int curr_type = ServerObjectTypes[typeName];
                            serverNewRow["ObjectType"] = curr_type;
                        } else {
                            // The import's type name has no server counterpart, so the row cannot
                            // be stored with a valid ObjectType.
                            return false;
                        }
                        // Skips the generic copy below, which would overwrite the mapped id with
                        // the raw imported number.
                        continue;
                    }
                }

                // update reminder OIDs to 36 chars
                if(tablename == "UserReminder" || tablename == "UserApptReminder" || tablename == "UserTaskReminder") {
                    if(column.ColumnName == "OID") {
                        // Concatenating with an empty string turns a DBNull OID into an empty
                        // string instead of throwing.
                        String OIDString = "" + importRow["OID"];

                        // A GUID in its standard text form is 36 characters, so values this long
                        // are copied unchanged. Only shorter OIDs get a replacement.
                        if(OIDString.Length >= 36) {
                            serverNewRow["OID"] = importRow["OID"];
                            continue;
                        }

                        String new_OID;

                        // preSyncFrameworkReminders persists across calls and tables. An old OID
                        // first seen in UserReminder and later in UserApptReminder gets the same
                        // GUID both times, which keeps the U.OID = A.OID joins in the
                        // push-reminder queries matching.
                        if(preSyncFrameworkReminders.ContainsKey(OIDString)) {
                            new_OID = preSyncFrameworkReminders[OIDString];
                        } else {
                            new_OID = Guid.NewGuid().ToString();
                            preSyncFrameworkReminders.Add(OIDString, new_OID);
                        }

                        serverNewRow["OID"] = new_OID;
                        continue;
                    }
                }
                // update current values where applicable
                if(importRow.Table.Columns.Contains(column.ColumnName) && importRow[column.ColumnName].GetType() == typeof(Boolean))
                    serverNewRow[column] = ((bool)importRow[column.ColumnName]) == true ? 1 : 0;
                else if(importRow.Table.Columns.Contains(column.ColumnName))
                    serverNewRow[column] = MapImportedUser(importRow[column.ColumnName]);

            }
            //make sure the originatorId will be set
            if(serverNewRow["UPDATE_ORIGINATOR_ID"] == DBNull.Value) {
                // A column the import lacks, or a null imported value, would otherwise leave this
                // column as DBNull.
                serverNewRow["UPDATE_ORIGINATOR_ID"] = 0;
            }
            // Every column was mapped or copied without an unmapped ObjectType.
            return true;
        }

        /// <summary>
        /// Adds the DBVERSION column to METAGUID through the user connection. If it fails, for
        /// example because the column already exists, the error is only traced, so a repeated call
        /// does not throw.
        /// </summary>
        internal void CreateVersionColumn() {
            FbConnection conn = null; ;
            try {
                conn = new FbConnection(GetUserConnectionString_UTF8());
                conn.Open();
                FbCommand cmd = new FbCommand("ALTER TABLE METAGUID ADD DBVERSION VARCHAR(5) CHARACTER SET UTF8 COLLATE UTF8", conn);
                cmd.ExecuteNonQuery();
            }
            catch(Exception e) {
                Tracer.Instance.WriteLine(e.ToString(), Tracer.MessageTypes.Error);
            }
            finally {
                if(conn != null) conn.Close();
            }
        }

        /// <summary>
        /// Creates the NOTIFICATION table. The id columns are CHAR(36), which fits GUID text.
        /// Failure, including an already existing table, is only traced.
        /// </summary>
        internal void CreateNotifyTable() {
            FbConnection conn = null; ;
            try {
                conn = new FbConnection(GetUserConnectionString_UTF8());
                conn.Open();
                String sql = "CREATE TABLE NOTIFICATION ( NID CHAR(36) NOT NULL, TEXT VARCHAR(255), CREATED TIMESTAMP, USERID CHAR(36), ITEMID CHAR(36), ITEM_TYPE INTEGER)";

                FbCommand cmd = new FbCommand(sql, conn);
                cmd.ExecuteNonQuery();
            }
            catch(Exception e) {
                Tracer.Instance.WriteLine(e.ToString(), Tracer.MessageTypes.Error);
            }
            finally {
                if(conn != null) conn.Close();
            }
        }

        /// <summary>
        /// The UPDATE has no WHERE clause, so every METAGUID row gets the same version. A null
        /// argument is stored as an empty string. The DBVERSION column must already exist (see
        /// CreateVersionColumn); otherwise the error is traced and nothing changes.
        /// </summary>
        internal void SetDbVersion(String shortVersion) {
            FbConnection conn = null; ;
            try {
                conn = new FbConnection(GetUserConnectionString_UTF8());
                conn.Open();
                FbCommand cmd = new FbCommand("UPDATE metaguid set metaguid.dbversion=@version", conn);
                cmd.Parameters.AddWithValue("@version", shortVersion ?? "");
                cmd.ExecuteNonQuery();
            }
            catch(Exception e) {
                Tracer.Instance.WriteLine(e.ToString(), Tracer.MessageTypes.Error);
            }
            finally {
                if(conn != null) conn.Close();
            }
        }

        /// <summary>
        /// Connects with the root connection string for the named database rather than the user
        /// connection. Returns three kinds of result: null when the query fails, such as when
        /// DBVERSION is missing; an empty string when METAGUID has no rows or the value is null;
        /// otherwise the stored text.
        /// </summary>
        internal String GetDbVersion(String database) {
            FbConnection conn = null;
            try {
                conn = new FbConnection(GetRootConnectionString_UTF8(database));
                conn.Open();
                FbCommand cmd = new FbCommand("SELECT dbversion from METAGUID", conn);
                // ExecuteScalar gives the first column of the first row, or null when there are no
                // rows. Appending an empty string turns both null and DBNull into an empty string.
                String result = cmd.ExecuteScalar() + "";
                return result;
            }
            catch(Exception e) {
                Tracer.Instance.WriteLine(e.ToString(), Tracer.MessageTypes.Warning);
                Tracer.Instance.WriteLine("Column DBVERSION exists from version 5.1 on. No column means older version.", Tracer.MessageTypes.Warning);
                return null;
            }
            finally {
                if(conn != null) conn.Close();
            }
        }

        /// <summary>
        /// Checks for the column by selecting it. Firebird rejects the statement if the table or
        /// column is missing, and the catch turns that into false. Both names are wrapped in double
        /// quotes with embedded quotes doubled, so they are matched exactly and case-sensitively.
        /// </summary>
        public bool CheckDbColumnExists(string database, string table, string column) {
            FbConnection conn = null; ;
            try {
                conn = new FbConnection(GetRootConnectionString_UTF8(database));
                conn.Open();
                FbCommand cmd = new FbCommand("SELECT \"" + column.Replace("\"", "\"\"") + "\" FROM \"" + table.Replace("\"", "\"\"") + "\"", conn);
                FbDataReader reader = cmd.ExecuteReader();
                // A successful one-column SELECT reports FieldCount 1, so this returns true
                // whenever the statement ran.
                return reader.FieldCount > 0;
            }
            catch(Exception e) {
                Tracer.Instance.WriteLine(e.ToString(), Tracer.MessageTypes.Warning);
                return false;
            }
            finally {
                if(conn != null) conn.Close();
            }
        }

        /// <summary>
        /// Opens and closes a connection with the given string only to see whether it succeeds.
        /// Unlike the other methods, it discards the exception without tracing it.
        /// </summary>
        internal static Boolean TryConnect(string connStr) {
            FbConnection conn = null;

            try {
                conn = new FbConnection(connStr);
                conn.Open();
                return true;
            }
            catch(Exception) {
                return false;
            }
            finally {
                if(conn != null) { conn.Close(); conn = null; }
            }
        }

        /// <summary>
        /// Returns series masters (AppointmentType 1) that are not soft-deleted (GCRecord null) and
        /// sit in folders with no owner or owned by ownerId. A null ownerId is bound as an empty
        /// string. The query has no DISTINCT, so an appointment linked to two qualifying folders
        /// yields two rows.
        /// </summary>
        public DataTable GetSeriesTable_PublicOwning(string ownerId) {
            FbConnection conn = null;
            try {
                conn = new FbConnection(GetUserConnectionString_UTF8());
                conn.Open();
                String sqlStr = @"SELECT ""FolderItem"".""Description"" AS Description , ""FolderItem"".""Subject"" AS Subject, ""FolderRecurItem"".""Status"" AS Status , ""FolderRecurItem"".""Location""  AS Location, ""FolderRecurItem"".""Start"" AS ""Start"" , ""FolderRecurItem"".OID AS ""OID"", ""FolderRecurItem"".""End"" AS ""End"", ""FolderRecurItem"".""AllDay"" AS ""AllDay"", ""FolderRecurItem"".""RecurPattern"" AS ""RecurPattern"" FROM ""FolderApptItem"" INNER JOIN ""FolderRecurItem"" ON (""FolderApptItem"".OID = ""FolderRecurItem"".OID) INNER JOIN ""FolderItem"" ON (""FolderApptItem"".OID = ""FolderItem"".OID) INNER JOIN ""SyncronizableItem"" ON (""FolderApptItem"".OID = ""SyncronizableItem"".OID) INNER JOIN ""FolderApptItemItems_Ap_DFF0F5F4"" ON (""SyncronizableItem"".OID = ""FolderApptItemItems_Ap_DFF0F5F4"".""Items"") INNER JOIN ""Folder"" ON ( ""FolderApptItemItems_Ap_DFF0F5F4"".""Folders"" = ""Folder"".OID) WHERE ""SyncronizableItem"".""GCRecord"" IS NULL AND ""FolderRecurItem"".""AppointmentType"" = 1 AND (""Folder"".""Owner"" is null OR ""Folder"".""Owner"" = @ownerId)";
                FbDataAdapter da = new FbDataAdapter(sqlStr, conn);
                da.SelectCommand.Parameters.AddWithValue("@ownerId", ownerId ?? "");
                DataSet ds = new DataSet();
                da.Fill(ds);

                return ds.Tables[0];
            }
            catch(Exception e) {
                Tracer.Instance.WriteLine(e.ToString(), Tracer.MessageTypes.Error);
                return null;
            }
            finally {
                if(conn != null) conn.Close();
            }
        }

        /// <summary>
        /// Returns exception and occurrence rows (AppointmentType 3 or 4) under the same folder and
        /// owner filter as GetSeriesTable_PublicOwning. The empty ID and zero INSTANCE columns are
        /// placeholders, filled afterwards from each row's RecurPattern. The table is keyed on the
        /// ID and INSTANCE pair.
        /// </summary>
        public DataTable GetExceptionTable_PublicOwning(String ownerId) {
            FbConnection conn = null;
            try {
                conn = new FbConnection(GetUserConnectionString_UTF8());
                conn.Open();

                string sqlStrExceptions = "SELECT '' AS ID, 0 AS INSTANCE, \"FolderItem\".\"Description\" AS Description , \"FolderItem\".\"Subject\" AS Subject, \"FolderRecurItem\".\"Status\" AS Status , \"FolderRecurItem\".\"Location\"  AS Location, \"FolderRecurItem\".\"Start\" AS \"Start\" , \"FolderRecurItem\".OID AS \"OID\", \"FolderRecurItem\".\"End\" AS \"End\", \"FolderRecurItem\".\"RecurPattern\" AS \"RecurPattern\", \"FolderRecurItem\".\"AllDay\" AS \"AllDay\", \"FolderRecurItem\".\"AppointmentType\" AS \"AppointmentType\" FROM \"FolderApptItem\" INNER JOIN \"FolderRecurItem\" ON (\"FolderApptItem\".OID = \"FolderRecurItem\".OID) INNER JOIN \"FolderItem\" ON (\"FolderApptItem\".OID = \"FolderItem\".OID) INNER JOIN \"SyncronizableItem\" ON (\"FolderApptItem\".OID = \"SyncronizableItem\".OID) INNER JOIN \"FolderApptItemItems_Ap_DFF0F5F4\" ON (\"SyncronizableItem\".OID = \"FolderApptItemItems_Ap_DFF0F5F4\".\"Items\") INNER JOIN \"Folder\" ON ( \"FolderApptItemItems_Ap_DFF0F5F4\".\"Folders\" = \"Folder\".OID) WHERE \"SyncronizableItem\".\"GCRecord\" IS NULL AND (\"FolderRecurItem\".\"AppointmentType\" = 3 OR \"FolderRecurItem\".\"AppointmentType\" = 4) AND (\"Folder\".\"Owner\" is null OR \"Folder\".\"Owner\" = @ownerId)";
                FbDataAdapter daExceptions = new FbDataAdapter(sqlStrExceptions, conn);
                daExceptions.SelectCommand.Parameters.AddWithValue("@ownerId", ownerId ?? "");
                DataSet dsExceptions = new DataSet();
                // fills ds with tables

                daExceptions.Fill(dsExceptions);

                //ID & INSTANCE setzen + duplicates raus
                HashSet<String> handledRecurIDs = new HashSet<string>();
                // Builds a key from the pattern's Id and Index values: Id "abc" with Index 2 gives
                // "abc:2". The first row with a given key keeps it and gets ID and INSTANCE set.
                // Later rows with the same key are marked Deleted. They stay in Rows with RowState
                // Deleted, so consumers must skip them. Reading their values throws.
                foreach(DataRow row in dsExceptions.Tables[0].Rows) {
                    String recurPattern = (String)row["RecurPattern"];
                    String oldExceptionId = RecurrenceHelper.FindValueString("Id", null, recurPattern);
                    int instance = RecurrenceHelper.FindValueInt("Index", 0, recurPattern);

                    String newId = oldExceptionId + ":" + instance;
                    if(!handledRecurIDs.Contains(newId)) {
                        row["ID"] = oldExceptionId;
                        row["INSTANCE"] = instance;
                        handledRecurIDs.Add(newId);
                    } else {
                        row.Delete();
                    }
                }
                // primary keys setzen
                dsExceptions.Tables[0].PrimaryKey = new DataColumn[] { dsExceptions.Tables[0].Columns["ID"], dsExceptions.Tables[0].Columns["INSTANCE"] };


                return dsExceptions.Tables[0];

            } catch(Exception e) {
                Tracer.Instance.WriteLine(e.ToString(), Tracer.MessageTypes.Error);
                return null;
            }
            finally {
                if(conn != null) conn.Close();
            }
        }

        /// <summary>
        /// Returns appointments that are not recurring (IsRecurrening = 0) and start between start
        /// and end inclusive, under the same folder and owner filter as the other public-owning
        /// queries. The dates are written into the SQL text with sqlDateTimeFormat and
        /// germanDateInfo. Only ownerId is a bound parameter.
        /// </summary>
        public DataTable GetNonRecurringTable_PublicOwning(string ownerId, DateTime start, DateTime end) {
            FbConnection conn = null; ;
            try {
                conn = new FbConnection(GetUserConnectionString_UTF8());
                conn.Open();
                String sqlStr = @"SELECT ""FolderItem"".""Description"" AS Description , ""FolderItem"".""Subject"" AS Subject, ""FolderRecurItem"".""Status"" AS Status , ""FolderRecurItem"".""Location""  AS Location, ""FolderRecurItem"".""Start"" AS ""Start"" , ""FolderRecurItem"".OID AS ""OID"", ""FolderRecurItem"".""End"" AS ""End"", ""FolderRecurItem"".""AllDay"" AS ""AllDay"", ""FolderRecurItem"".""RecurPattern"" AS ""RecurPattern"" FROM ""FolderApptItem"" INNER JOIN ""FolderRecurItem"" ON (""FolderApptItem"".OID = ""FolderRecurItem"".OID) INNER JOIN ""FolderItem"" ON (""FolderApptItem"".OID = ""FolderItem"".OID) INNER JOIN ""SyncronizableItem"" ON (""FolderApptItem"".OID = ""SyncronizableItem"".OID) INNER JOIN ""FolderApptItemItems_Ap_DFF0F5F4"" ON (""SyncronizableItem"".OID = ""FolderApptItemItems_Ap_DFF0F5F4"".""Items"") INNER JOIN ""Folder"" ON ( ""FolderApptItemItems_Ap_DFF0F5F4"".""Folders"" = ""Folder"".OID) WHERE ""SyncronizableItem"".""GCRecord"" IS NULL AND (""FolderRecurItem"".""Start"" >= '" + start.ToString(sqlDateTimeFormat, germanDateInfo) + @"'  AND ""FolderRecurItem"".""Start"" <= '" + end.ToString(sqlDateTimeFormat, germanDateInfo) + @"') AND ""FolderRecurItem"".""IsRecurrening"" = 0 AND (""Folder"".""Owner"" is null OR ""Folder"".""Owner"" = @ownerId)";
                FbDataAdapter da = new FbDataAdapter(sqlStr, conn);
                da.SelectCommand.Parameters.AddWithValue("@ownerId", ownerId ?? "");
                DataSet ds = new DataSet();
                da.Fill(ds);

                return ds.Tables[0];
            }
            catch(Exception e) {
                Tracer.Instance.WriteLine(e.ToString(), Tracer.MessageTypes.Error);
                return null;
            }
            finally {
                if(conn != null) conn.Close();
            }
        }

        private static void AddFolderParameters(FbCommand cmd, List<String> folderIDs) {
            for(int i = 0; i < folderIDs.Count; i++) {
                cmd.Parameters.AddWithValue("@folder" + i, folderIDs[i] ?? "");
            }
        }

        /// <summary>
        /// Runs three queries on one connection, for series, exceptions and single appointments,
        /// restricted to the given folders. On an exception the error is traced. Outputs assigned
        /// before the failing step keep their tables, and later ones stay null.
        /// </summary>
        public void GetApptsByFolderList(List<String> folderIDs, string contactFilter, DateTime start, DateTime end, out DataTable p_dtApptSeries, out DataTable p_dtApptExeptions, out DataTable p_dtApptSingle) {
            //default
            p_dtApptSeries = null;
            p_dtApptExeptions = null;
            p_dtApptSingle = null;

            // An empty list returns with all three outputs null. It also keeps the Remove below
            // from getting a negative start index.
            if(folderIDs.Count == 0) return;

            FbConnection conn = null;
            try {
                // For three ids this builds "@folder0, @folder1, @folder2". The Remove call strips
                // the trailing ", ".
                StringBuilder idbuild = new StringBuilder();
                int folderIndex = 0;
                foreach(string folderId in folderIDs) {
                    idbuild.Append("@folder").Append(folderIndex++).Append(", ");
                }
                idbuild.Remove(idbuild.Length - 2, 2);
                string folderFilter = idbuild.ToString();

                conn = new FbConnection(GetUserConnectionString_UTF8());
                conn.Open();
                String sqlStrSeries = @"
                             SELECT DISTINCT ""FolderItem"".""Description"" AS Description , ""FolderItem"".""Subject"" AS Subject,
                             ""FolderRecurItem"".""Status"" AS Status , ""FolderRecurItem"".""Location"" AS Location,
                             ""FolderRecurItem"".""Start""AS ""Start"", ""FolderRecurItem"".OID AS ""OID"",
                             ""FolderRecurItem"".""End"" AS ""End"",
                             ""FolderRecurItem"".""AllDay"" AS ""AllDay"",
                             ""FolderRecurItem"".""RecurPattern"" AS ""RecurPattern"",
                             F.""Owner"" as OWNER, ""FolderItem"".""IsPrivate"" as PRIVATE

                             FROM ""FolderApptItem"" INNER JOIN ""FolderRecurItem""
                             ON (""FolderApptItem"".OID = ""FolderRecurItem"".OID)";
                // When a contact is given, joining the contact link table limits results to
                // appointments linked to that contact. The join is spliced in before the remaining
                // joins.
                if(contactFilter != null) {
                    sqlStrSeries += @"INNER JOIN ""FolderContactItemConta_FE4F38FC"" A2C ON A2C.""Appointments"" = ""FolderApptItem"".OID";
                }
                sqlStrSeries += @"
                             INNER JOIN ""FolderItem"" ON (""FolderApptItem"".OID = ""FolderItem"".OID)
                             INNER JOIN ""SyncronizableItem"" ON (""FolderApptItem"".OID = ""SyncronizableItem"".OID)
                             INNER JOIN ""FolderApptItemItems_Ap_DFF0F5F4"" ON (""SyncronizableItem"".OID = ""FolderApptItemItems_Ap_DFF0F5F4"".""Items"")
                             INNER JOIN ""Folder"" F ON ( ""FolderApptItemItems_Ap_DFF0F5F4"".""Folders"" = F.OID)

                             WHERE ""SyncronizableItem"".""GCRecord"" IS NULL";
                if(contactFilter != null) {
                    sqlStrSeries += string.Format(@"
                             AND A2C.""Contacts"" = @contact
                             AND ""FolderRecurItem"".""AppointmentType"" = 1
                             AND F.OID IN ({0})
                             ", folderFilter);
                } else {
                    sqlStrSeries += string.Format(@"
                             AND ""FolderRecurItem"".""AppointmentType"" = 1
                             AND F.OID IN ({0})
                             ", folderFilter);
                }

                // DISTINCT collapses rows repeated by the joins. OWNER and PRIVATE are part of
                // each row, though, so an appointment in two selected folders with different
                // owners still appears twice.
                FbDataAdapter daSeries = new FbDataAdapter(sqlStrSeries, conn);
                AddFolderParameters(daSeries.SelectCommand, folderIDs);
                if(contactFilter != null) daSeries.SelectCommand.Parameters.AddWithValue("@contact", contactFilter);

                DataSet dsSeries = new DataSet();
                daSeries.Fill(dsSeries);
                p_dtApptSeries = dsSeries.Tables[0];

                // The exception query applies neither contactFilter nor the date range. It filters
                // only by folder and by AppointmentType 3 or 4.
                sqlStrSeries = string.Format(@"
                             SELECT DISTINCT '' AS ID, 0 AS INSTANCE, ""FolderItem"".""Description"" AS Description , ""FolderItem"".""Subject"" AS Subject,
                             ""FolderRecurItem"".""Status"" AS Status , ""FolderRecurItem"".""Location"" AS Location,
                             ""FolderRecurItem"".""Start"" AS ""Start"", ""FolderRecurItem"".OID AS ""OID"",
                             ""FolderRecurItem"".""End"" AS ""End"",
                             ""FolderRecurItem"".""RecurPattern"" AS ""RecurPattern"",
                             ""FolderRecurItem"".""AllDay""AS ""AllDay"",
                             ""FolderRecurItem"".""AppointmentType""AS ""AppointmentType"",
                             F.""Owner"" as OWNER, ""FolderItem"".""IsPrivate"" as PRIVATE

                             FROM ""FolderApptItem""INNER JOIN ""FolderRecurItem""
                             ON (""FolderApptItem"".OID = ""FolderRecurItem"".OID)
                             INNER JOIN ""FolderItem""ON (""FolderApptItem"".OID = ""FolderItem"".OID)
                             INNER JOIN ""SyncronizableItem""ON (""FolderApptItem"".OID = ""SyncronizableItem"".OID)
                             INNER JOIN ""FolderApptItemItems_Ap_DFF0F5F4"" ON (""SyncronizableItem"".OID = ""FolderApptItemItems_Ap_DFF0F5F4"".""Items"")
                             INNER JOIN ""Folder"" F ON ( ""FolderApptItemItems_Ap_DFF0F5F4"".""Folders""= F.OID)

                             WHERE ""SyncronizableItem"".""GCRecord"" IS NULL
                             AND (""FolderRecurItem"".""AppointmentType""= 3 OR ""FolderRecurItem"".""AppointmentType""= 4)
                             AND F.OID IN({0})", folderFilter);

                // Reuses the daSeries variable with a new adapter. It needs only the folder
                // parameters, since this SQL has no @contact.
                daSeries = new FbDataAdapter(sqlStrSeries, conn);
                AddFolderParameters(daSeries.SelectCommand, folderIDs);

                dsSeries = new DataSet();
                daSeries.Fill(dsSeries);

                p_dtApptExeptions = dsSeries.Tables[0];

                //ID & INSTANCE setzen + duplicates raus
                HashSet<string> handledRecurIDs = new HashSet<string>();
                // Same de-duplication as in GetExceptionTable_PublicOwning: rows sharing an
                // Id:Index key after the first are marked Deleted but remain in the table.
                foreach(DataRow row in p_dtApptExeptions.Rows) {
                    string recurPattern = (string)row["RecurPattern"];
                    string oldExceptionId = RecurrenceHelper.FindValueString("Id", null, recurPattern);
                    int index = RecurrenceHelper.FindValueInt("Index", 0, recurPattern);

                    string newId = oldExceptionId + ":" + index;
                    if(!handledRecurIDs.Contains(newId)) {
                        row["ID"] = oldExceptionId;
                        row["INSTANCE"] = index;
                        handledRecurIDs.Add(newId);
                    } else {
                        row.Delete();
                    }
                }
                // The key is set after duplicates are marked Deleted, so the uniqueness check
                // passes.
                p_dtApptExeptions.PrimaryKey = new DataColumn[] { p_dtApptExeptions.Columns["ID"], p_dtApptExeptions.Columns["INSTANCE"] };

                //apptSingle
                string sqlStrSingle = @"
                            SELECT DISTINCT ""FolderItem"".""Description"" AS Description , ""FolderItem"".""Subject"" AS Subject,
                            ""FolderRecurItem"".""Status"" AS Status , ""FolderRecurItem"".""Location""  AS Location,
                            ""FolderRecurItem"".""Start"" AS ""Start"" , ""FolderRecurItem"".OID AS ""OID"",
                            ""FolderRecurItem"".""End"" AS ""End"",
                            ""FolderRecurItem"".""AllDay"" AS ""AllDay"",
                            ""FolderRecurItem"".""RecurPattern"" AS ""RecurPattern"",
                            F.""Owner"" as OWNER, ""FolderItem"".""IsPrivate"" as PRIVATE

                            FROM ""FolderApptItem"" INNER JOIN ""FolderRecurItem""
                            ON (""FolderApptItem"".OID = ""FolderRecurItem"".OID)";
                // The same contact join as in the series query. It is needed because the WHERE
                // clause below refers to A2C when a contact is given.
                if(contactFilter != null) {
                    sqlStrSingle = sqlStrSingle + @"INNER JOIN ""FolderContactItemConta_FE4F38FC"" A2C ON A2C.""Appointments"" = ""FolderApptItem"".OID";
                }
                sqlStrSingle = sqlStrSingle + @"
                            INNER JOIN ""FolderItem"" ON (""FolderApptItem"".OID = ""FolderItem"".OID)
                            INNER JOIN ""SyncronizableItem"" ON (""FolderApptItem"".OID = ""SyncronizableItem"".OID)
                            INNER JOIN ""FolderApptItemItems_Ap_DFF0F5F4"" ON (""SyncronizableItem"".OID = ""FolderApptItemItems_Ap_DFF0F5F4"".""Items"")
                            INNER JOIN ""Folder"" F ON ( ""FolderApptItemItems_Ap_DFF0F5F4"".""Folders"" = F.OID)

                            WHERE ""SyncronizableItem"".""GCRecord"" IS NULL                            
                            AND ""FolderRecurItem"".""IsRecurrening"" = 0";
                // The dates are inlined as text in sqlDateTimeFormat with germanDateInfo,
                // not bound as parameters. Both bounds are inclusive.
                if(contactFilter != null) {
                    sqlStrSingle = sqlStrSingle + string.Format(@"
                            AND (""FolderRecurItem"".""Start"" >= '{0}'  AND ""FolderRecurItem"".""Start"" <= '{1}')
                            AND F.OID IN({2})
                            AND A2C.""Contacts"" = @contact
                            ", start.ToString(sqlDateTimeFormat, germanDateInfo), end.ToString(sqlDateTimeFormat, germanDateInfo), folderFilter);
                } else {
                    sqlStrSingle = sqlStrSingle + string.Format(@"
                            AND (""FolderRecurItem"".""Start"" >= '{0}'  AND ""FolderRecurItem"".""Start"" <= '{1}')
                            AND F.OID IN({2})
                            ", start.ToString(sqlDateTimeFormat, germanDateInfo), end.ToString(sqlDateTimeFormat, germanDateInfo), folderFilter);
                }

                // Binds the same folder placeholders as the series query, plus @contact only when
                // the SQL contains it.
                daSeries = new FbDataAdapter(sqlStrSingle, conn);
                AddFolderParameters(daSeries.SelectCommand, folderIDs);
                if(contactFilter != null) daSeries.SelectCommand.Parameters.AddWithValue("@contact", contactFilter);
                dsSeries = new DataSet();
                daSeries.Fill(dsSeries);
                p_dtApptSingle = dsSeries.Tables[0];
            }
            catch(Exception e) {
                Tracer.Instance.WriteLine(e.ToString(), Tracer.MessageTypes.Error);
            }
            finally {
                if(conn != null) conn.Close();
            }
        }

        /// <summary>
        /// Returns one row per link between a category and an appointment, ordered by category
        /// name. The inner join with FolderApptItem drops links to items that are not appointments.
        /// An appointment with several categories appears once per category.
        /// </summary>
        public DataTable GetCat2ApptTable() {
            FbConnection conn = null;
            try {
                conn = new FbConnection(GetUserConnectionString_UTF8());
                conn.Open();
                String sqlStr = @"
                              SELECT CAT.OID as OID_CAT, APPT.OID as OID_APPT, CAT.""Name"" as CATNAME
                              FROM ""FolderItemFolderItems__0D3753B0"" CAT2ITEM
                              INNER JOIN ""FolderApptItem"" APPT ON APPT.OID=CAT2ITEM.""FolderItems""
                              INNER JOIN ""Category"" CAT ON CAT.OID=CAT2ITEM.""Categories""                                
                              ORDER BY CATNAME
                              ";
                FbDataAdapter da = new FbDataAdapter(sqlStr, conn);
                DataSet ds = new DataSet();
                da.Fill(ds);

                return ds.Tables[0];
            }
            catch(Exception e) {
                Tracer.Instance.WriteLine(e.ToString(), Tracer.MessageTypes.Error);
                return null;
            }
            finally {
                if(conn != null) conn.Close();
            }
        }

        /// <summary>
        /// Returns, as a whole DataSet with one table, appointment reminders that have push
        /// enabled, are not soft-deleted, have a non-empty Reminder, and belong to users whose
        /// PushMethod is 'apple_push'. The comma-separated FROM list with WHERE equalities acts as
        /// inner joins, so a reminder missing any linked row is left out.
        /// </summary>
        public DataSet GetApptPushReminders() {
            FbConnection conn = null;
            try {
                conn = new FbConnection(GetUserConnectionString_UTF8());
                conn.Open();
                String sqlStr = @"SELECT U.OID, U.""UserId"", U.""Reminder"", U.""PushReminderSent"", A.""Appt"", F.""Start"", F.""End"", F.""AppointmentType"", FI.""Subject"", US.""MobileToken"" FROM ""UserReminder"" U, ""UserApptReminder"" A, ""FolderRecurItem"" F, ""FolderItem"" FI, ""User"" US WHERE U.OID=A.OID AND A.""Appt""=F.OID AND F.OID=FI.OID AND US.oid=U.""UserId"" AND U.""PushReminder""=1 AND U.""GCRecord"" is null AND U.""Reminder"" is not null AND U.""Reminder"" <> '' AND US.""PushMethod""='apple_push'";
                FbDataAdapter da = new FbDataAdapter(sqlStr, conn);
                DataSet ds = new DataSet();
                da.Fill(ds);

                return ds;
            }
            catch(Exception e) {
                Tracer.Instance.WriteLine(e.ToString(), Tracer.MessageTypes.Error);
                return null;
            }
            finally {
                if(conn != null) conn.Close();
            }
        }

        /// <summary>
        /// The task counterpart of GetApptPushReminders. It joins UserTaskReminder on the shared
        /// OID and FolderRecurItem through Task. It returns PushMethod but not AppointmentType, and
        /// applies the same push, deletion, reminder and 'apple_push' filters.
        /// </summary>
        internal DataSet GetTaskPushReminders() {
            FbConnection conn = null;
            try {
                conn = new FbConnection(GetUserConnectionString_UTF8());
                conn.Open();
                String sqlStr = @"SELECT US.""PushMethod"", U.OID, U.""UserId"", U.""Reminder"", U.""PushReminderSent"", UTR.""Task"", F.""Start"", F.""End"", FI.""Subject"", US.""MobileToken"" FROM ""UserReminder"" U, ""UserTaskReminder"" UTR, ""FolderRecurItem"" F, ""FolderItem"" FI, ""User"" US WHERE U.OID=UTR.OID AND UTR.""Task""=F.OID AND F.OID=FI.OID AND US.oid=U.""UserId"" AND U.""PushReminder""=1 AND U.""GCRecord"" is null AND U.""Reminder"" is not null AND U.""Reminder"" <> '' AND US.""PushMethod""='apple_push'";
                FbDataAdapter da = new FbDataAdapter(sqlStr, conn);
                DataSet ds = new DataSet();
                da.Fill(ds);

                return ds;
            }
            catch(Exception e) {
                Tracer.Instance.WriteLine(e.ToString(), Tracer.MessageTypes.Error);
                return null;
            }
            finally {
                if(conn != null) conn.Close();
            }
        }
    }

}
