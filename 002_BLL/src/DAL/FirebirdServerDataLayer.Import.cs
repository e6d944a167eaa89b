/*
 * Imports the contents of another database file, either a Firebird file or an Access .mdb, into
 * the server's Firebird database, and also reads per-user folder access lists and summary figures
 * of a file. ImportDatabase switches off the logging triggers and opens one server transaction. It
 * then reads the object-type, empty-reminder and user-login lookups into instance fields and
 * copies the four SYNCRES tables. Next it merges each sync table row by row through ImportTable
 * and commits. ImportTable reads the lookups filled by ReadObjectTypes, ReadEmptyUserReminders and
 * ReadImportedUsers, so they must be filled earlier in the same run. Progress goes out through two
 * events, one per table and one every tenth row, while GetFolderAccessMatrix and GetDatabaseInfos
 * each work alone on their own connection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Diagnostics;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using BLL;
using BLL.LowLevelTools;
using BLL.Trace;
using DevExpress.Utils;
using DevExpress.XtraScheduler;
using FirebirdSql.Data.FirebirdClient;

namespace DAL
{
    /// <summary>
    /// Summary description for FirebirdServerDataLayer.
    /// </summary>
    public partial class FirebirdServerDataLayer : DataLayer
    {
        /// <summary>
        /// Returns, for one user, the folder OIDs as strings under keys 0 to 3 as listed below.
        /// Each key's list is the union of three sources: folders that have no owner, are owned by
        /// the user or carry the matching AllUsersCan flag; folders granted through a group the
        /// user belongs to; and folders granted to the user directly.
        /// </summary>
        public override Dictionary<int, List<string>> GetFolderAccessMatrix(string userId)
        {
            /*
             * 0 is read acccess
             * 1 is create access
             * 2 is write access
             * 3 is remove access
             */

            Dictionary<int, List<string>> result = new Dictionary<int, List<string>>(4);

            // Declared outside the try so the finally can close it; it stays null if the
            // constructor throws, which the null check covers.
            FbConnection connection = null;

            try
            {
                // Uses the user connection string, not the root one the import methods use.
                connection = new FbConnection(this.GetUserConnectionString_UTF8());
                connection.Open();

                // UNION also removes duplicates, so a folder reached both through ownership and
                // through a group right appears once. A GroupRight or UserRight row is joined to
                // the FolderRight row with the same OID. The outer join to SyncronizableItem keeps
                // only OIDs whose GCRecord is null.
                string strReadSql = "select A.OID from (" +
                                    "SELECT \"Folder\".OID " +
                                        "FROM \"Folder\" " +
                                            "WHERE \"Folder\".\"Owner\" IS NULL OR \"Folder\".\"Owner\" = @userId OR \"Folder\".\"AllUsersCanRead\" = 1 " +
                                    "UNION " +
                                        "select \"FolderRight\".\"Folder\" " +
                                            "from \"UserUsers_GroupGroups\", \"Group\", \"GroupRight\", \"FolderRight\" " +
                                            "where \"UserUsers_GroupGroups\".\"Users\" = @userId and " +
                                            "\"Group\".OID = \"UserUsers_GroupGroups\".\"Groups\" and " +
                                            "\"GroupRight\".\"Group\" = \"Group\".OID and \"FolderRight\".OID = \"GroupRight\".OID and \"FolderRight\".\"Read\" = 1 " +
                                    "UNION " +
                                        "select \"FolderRight\".\"Folder\" " +
                                            "from \"UserRight\", \"FolderRight\" " +
                                            "where \"FolderRight\".OID = \"UserRight\".OID and \"FolderRight\".\"Read\" = 1 and \"UserRight\".\"User\" = @userId)" +
                            " as A, \"SyncronizableItem\" WHERE \"SyncronizableItem\".OID=A.OID AND \"SyncronizableItem\".\"GCRecord\" is null";

                // Same shape as the read query; only the AllUsersCanCreate flag and the
                // FolderRight.Create column differ, and likewise Write and Remove in the next two.
                string strCreateSql = "select A.OID from (" +
                                    "SELECT \"Folder\".OID " +
                                        "FROM \"Folder\" " +
                                            "WHERE \"Folder\".\"Owner\" IS NULL OR \"Folder\".\"Owner\" = @userId OR \"Folder\".\"AllUsersCanCreate\" = 1 " +
                                    "UNION " +
                                        "select \"FolderRight\".\"Folder\" " +
                                            "from \"UserUsers_GroupGroups\", \"Group\", \"GroupRight\", \"FolderRight\" " +
                                            "where \"UserUsers_GroupGroups\".\"Users\" = @userId and " +
                                            "\"Group\".OID = \"UserUsers_GroupGroups\".\"Groups\" and " +
                                            "\"GroupRight\".\"Group\" = \"Group\".OID and \"FolderRight\".OID = \"GroupRight\".OID and \"FolderRight\".\"Create\" = 1 " +
                                    "UNION " +
                                        "select \"FolderRight\".\"Folder\" " +
                                            "from \"UserRight\", \"FolderRight\" " +
                                            "where \"FolderRight\".OID = \"UserRight\".OID and \"FolderRight\".\"Create\" = 1 and \"UserRight\".\"User\" = @userId)" +
                            " as A, \"SyncronizableItem\" WHERE \"SyncronizableItem\".OID=A.OID AND \"SyncronizableItem\".\"GCRecord\" is null";

                string strWriteSql = "select A.OID from (" +
                                    "SELECT \"Folder\".OID " +
                                        "FROM \"Folder\" " +
                                            "WHERE \"Folder\".\"Owner\" IS NULL OR \"Folder\".\"Owner\" = @userId OR \"Folder\".\"AllUsersCanWrite\" = 1 " +
                                    "UNION " +
                                        "select \"FolderRight\".\"Folder\" " +
                                            "from \"UserUsers_GroupGroups\", \"Group\", \"GroupRight\", \"FolderRight\" " +
                                            "where \"UserUsers_GroupGroups\".\"Users\" = @userId and " +
                                            "\"Group\".OID = \"UserUsers_GroupGroups\".\"Groups\" and " +
                                            "\"GroupRight\".\"Group\" = \"Group\".OID and \"FolderRight\".OID = \"GroupRight\".OID and \"FolderRight\".\"Write\" = 1 " +
                                    "UNION " +
                                        "select \"FolderRight\".\"Folder\" " +
                                            "from \"UserRight\", \"FolderRight\" " +
                                            "where \"FolderRight\".OID = \"UserRight\".OID and \"FolderRight\".\"Write\" = 1 and \"UserRight\".\"User\" = @userId)" +
                            " as A, \"SyncronizableItem\" WHERE \"SyncronizableItem\".OID=A.OID AND \"SyncronizableItem\".\"GCRecord\" is null";

                string strRemoveSql = "select A.OID from (" +
                                    "SELECT \"Folder\".OID " +
                                        "FROM \"Folder\" " +
                                            "WHERE \"Folder\".\"Owner\" IS NULL OR \"Folder\".\"Owner\" = @userId OR \"Folder\".\"AllUsersCanRemove\" = 1 " +
                                    "UNION " +
                                        "select \"FolderRight\".\"Folder\" " +
                                            "from \"UserUsers_GroupGroups\", \"Group\", \"GroupRight\", \"FolderRight\" " +
                                            "where \"UserUsers_GroupGroups\".\"Users\" = @userId and " +
                                            "\"Group\".OID = \"UserUsers_GroupGroups\".\"Groups\" and " +
                                            "\"GroupRight\".\"Group\" = \"Group\".OID and \"FolderRight\".OID = \"GroupRight\".OID and \"FolderRight\".\"Remove\" = 1 " +
                                    "UNION " +
                                        "select \"FolderRight\".\"Folder\" " +
                                            "from \"UserRight\", \"FolderRight\" " +
                                            "where \"FolderRight\".OID = \"UserRight\".OID and \"FolderRight\".\"Remove\" = 1 and \"UserRight\".\"User\" = @userId)" +
                            " as A, \"SyncronizableItem\" WHERE \"SyncronizableItem\".OID=A.OID AND \"SyncronizableItem\".\"GCRecord\" is null";

                // The four queries run one after another on the same connection, each filling one
                // key. Example: a user who owns folder 12 and reaches folder 30 through a group
                // whose right has Read set gets "12" and "30" in result[0], plus any ownerless or
                // AllUsersCanRead folders.
                FbCommand command = new FbCommand(strReadSql, connection);
                // A null userId is sent as an empty string, so the owner and rights branches match
                // only rows whose user column holds that value; ownerless and AllUsersCan folders
                // still come back.
                command.Parameters.AddWithValue("@userId", userId ?? string.Empty);
                FbDataReader reader = command.ExecuteReader();
                List<string> list = new List<string>(reader.RecordsAffected);
                while (reader.Read())
                {
                    // Concatenating with "" gives the OID's string form; a DBNull value becomes an
                    // empty string instead of throwing.
                    list.Add("" + reader[0]);
                }
                result[0] = list;

                command = new FbCommand(strCreateSql, connection);
                command.Parameters.AddWithValue("@userId", userId ?? string.Empty);
                reader = command.ExecuteReader();
                list = new List<string>(reader.RecordsAffected);
                while (reader.Read())
                {
                    list.Add("" + reader[0]);
                }
                result[1] = (list);

                command = new FbCommand(strWriteSql, connection);
                command.Parameters.AddWithValue("@userId", userId ?? string.Empty);
                reader = command.ExecuteReader();
                list = new List<string>(reader.RecordsAffected);
                while (reader.Read())
                {
                    list.Add("" + reader[0]);
                }
                result[2] = (list);

                command = new FbCommand(strRemoveSql, connection);
                command.Parameters.AddWithValue("@userId", userId ?? string.Empty);
                reader = command.ExecuteReader();
                list = new List<string>(reader.RecordsAffected);
                while (reader.Read())
                {
                    list.Add("" + reader[0]);
                }
                result[3] = (list);
            }
            catch (Exception e)
            {
                // A failure is only traced. The caller still gets the dictionary with the keys
                // filled before the failure, for example only key 0 when the create query throws,
                // so it cannot assume all four keys exist.
                Tracer.Instance.WriteLine(e.ToString(), BLL.Trace.Tracer.MessageTypes.Error);
            }
            finally
            {
                if (connection != null)
                {
                    connection.Close();
                }
            }

            return result;
        }

		/// <summary>
		/// Reports the latest LastModified and the count of items with a null GCRecord in another
		/// database file. Returns true when both queries succeed. Any failure returns false, with
		/// the out values left as set before it: MinValue and 0 unless the first query had already
		/// succeeded.
		/// </summary>
		public override bool GetDatabaseInfos(string database, out int syncItemCount,out DateTime sfLastModified)
		{
            sfLastModified = DateTime.MinValue;
		    syncItemCount = 0;

            // Called outside the try, so an exception thrown while building the connection reaches
            // the caller. A cancelled password dialog gives null here; the Open below then throws
            // inside the try, and the method returns false.
            IDbConnection importConnection = GetImportDbConnection(database);
            try
            {
                importConnection.Open();

                string lastModifiedSql = "SELECT MAX(\"LastModified\") FROM \"SyncronizableItem\";";
                // An Access file (OleDbConnection) needs bracket quoting instead of the Firebird
                // double quotes.
                if (importConnection is OleDbConnection)
                {
                    lastModifiedSql = "SELECT MAX([LastModified]) FROM [SyncronizableItem];";
                }
                // One command object serves both queries by swapping its CommandText.
                IDbCommand cmd = importConnection.CreateCommand();
                cmd.CommandText = lastModifiedSql;

                object cnt = cmd.ExecuteScalar();
                // An empty table gives a NULL maximum (DBNull), which leaves sfLastModified at
                // DateTime.MinValue.
                if (cnt != DBNull.Value)
                {
                    sfLastModified = (DateTime) cnt;
                }

                string syncItemSql = "SELECT COUNT (*) FROM \"SyncronizableItem\" WHERE \"GCRecord\" IS NULL";
                if (importConnection is OleDbConnection)
                {
                    syncItemSql = "SELECT COUNT (*) FROM [SyncronizableItem] WHERE [GCRecord] IS NULL";
                }
                cmd.CommandText = syncItemSql;
                // COUNT comes back as a 64-bit integer from the Firebird client: converted, not cast.
                syncItemCount = Convert.ToInt32(cmd.ExecuteScalar());

                return true;
            }
            catch (Exception)
            {
                
            }
            finally
            {
                if (importConnection != null)
                {
                    importConnection.Close();
                }
            }
            // Reached only through the catch, because the try returns true on success.
            return false;
        }
        /// <summary>
        /// Delegates behind the two events below: mi holds the handlers added through
        /// ImportProgressChanged, raised per table, and mj those of ImportRowProgressChanged,
        /// raised every tenth row of a table.
        /// </summary>
        private EventHandler<ProgressEventArgs> mi;
        private EventHandler<ProgressEventArgs> mj;

        public event EventHandler<ProgressEventArgs> ImportProgressChanged
        {
            add { mi += value; }
            remove { mi -= value; }
        }
        public event EventHandler<ProgressEventArgs> ImportRowProgressChanged
        {
            add { mj += value; }
            remove { mj -= value; }
        }
		/// <summary>
		/// Copies importDb into serverDb and returns text for the caller. That is the
		/// IMPORT_SUMMARY filled with the counts of new and overwritten item OIDs, "Import
		/// cancelled." when the password dialog is dismissed, or the exception text on failure. All
		/// row writes share one transaction, so a failure in any table rolls back the rows of every
		/// table.
		/// </summary>
		public string ImportDatabase(string serverDb, string importDb)
		{
            // Reset on every call. ImportTable fills preSyncFrameworkLastMods from tables carrying
            // LastModified and reads it back for tables without a date of their own.
            preSyncFrameworkLastMods = new Dictionary<string, DateTime>();
            preSyncFrameworkReminders = new Dictionary<string, string>();

			FbConnection fbconServer = null;
            IDbConnection importConnection = null;
            FbTransaction fbTransaction = null;
            try
            {
                // The root connection string for serverDb, the database being written to.
                fbconServer = new FbConnection(this.GetRootConnectionString_UTF8(serverDb));
                fbconServer.Open();

                FbCommand cmd = null;

                //disable sync durin import
                cmd = new FbCommand("ALTER TRIGGER LOG_FOLDERAPPTITEM INACTIVE", fbconServer);
                // The logging triggers are switched off before the transaction starts, so imported
                // rows are not recorded as sync changes. They are switched back on after the
                // commit, or, when the import fails or is cancelled, after the rollback (finally).
                cmd.ExecuteNonQuery();
                cmd = new FbCommand("ALTER TRIGGER LOG_FOLDERCONTACTITEM INACTIVE", fbconServer);
                cmd.ExecuteNonQuery();
                cmd = new FbCommand("ALTER TRIGGER LOG_FOLDERNOTEITEM INACTIVE", fbconServer);
                cmd.ExecuteNonQuery();
                cmd = new FbCommand("ALTER TRIGGER LOG_FOLDERTASKITEM INACTIVE", fbconServer);
                cmd.ExecuteNonQuery();
                cmd = new FbCommand("ALTER TRIGGER LOG_SYNCRONIZABLEITEM INACTIVE", fbconServer);
                cmd.ExecuteNonQuery();


                // The transaction begins only after the trigger statements, which therefore run
                // outside it; every later server command is given fbTransaction.
                fbTransaction = fbconServer.BeginTransaction();

                // Because this comes after the triggers were switched off, a cancelled dialog
                // returns through the finally, which rolls back and switches them on again.
                importConnection = GetImportDbConnection(importDb);
                if (importConnection == null)
                {
                    return "Import cancelled.";
                }
                importConnection.Open();

                // These three fill instance lookups that ImportTable reads: object types, OIDs of
                // empty user reminders, and the import-to-server user map. They must run before
                // any table is merged, and the server reads use the open transaction.
                ReadObjectTypes(fbconServer, fbTransaction, importConnection);
                ReadEmptyUserReminders(importConnection);
                ReadImportedUsers(fbconServer, fbTransaction, importConnection);

                // OID sets shared by all tables, so an item stored in several tables under one OID
                // counts once. importedOverwrittenRows also tells later tables without a date
                // column whether the item was overwritten.
                HashSet<string> importedNewRows = new HashSet<string>();
                HashSet<string> importedOverwrittenRows = new HashSet<string>();

                // Counts finished tables and is the progress value sent with each
                // ImportProgressChanged event, for example 3 once the third table is done.
                int progressStep = 0;

                //read tablenames
                ArrayList alTables = GetSyncTableList();

                // importiere die exceptional tabellen
                if (this.mi != null)
                    this.mi(this, new ProgressEventArgs(0, alTables.Count, 0,
                                                                           BLL.Resources.Strings.DB_IMPORTING));
                // Each SYNCRES table is copied only when the server's table is empty and the
                // import file is a Firebird database; otherwise the call returns without writing.
                ImportSyncresTable(fbTransaction, fbconServer, importConnection, "SYNCRES_APPT");
                ImportSyncresTable(fbTransaction, fbconServer, importConnection, "SYNCRES_CONTACT");
                ImportSyncresTable(fbTransaction, fbconServer, importConnection, "SYNCRES_NOTE");
                ImportSyncresTable(fbTransaction, fbconServer, importConnection, "SYNCRES_TASK");

                //importiere die bis jetzt importierten tabellen
                foreach (string tablename in alTables)
                {
                    // Any failure that leaves ImportTable, meaning anything other than a single
                    // bad row, breaks out of the loop into the catch below, so the whole import is
                    // rolled back.
                    ImportTable(fbTransaction, fbconServer, importConnection, tablename, ref importedNewRows,
                                ref importedOverwrittenRows);

                    progressStep++;
                    if (this.mi != null)
                        this.mi(this, new ProgressEventArgs(0, alTables.Count, progressStep,
                                                                               BLL.Resources.Strings.DB_IMPORTING_TABLE +
                                                                               " " + (progressStep + 1) + " / " +
                                                                               alTables.Count));
                }
                if (this.mi != null)
                    this.mi(this, new ProgressEventArgs(0, alTables.Count, progressStep,
                                                                           BLL.Resources.Strings.DB_IMPORT_FIN));

                fbTransaction.Commit();

                //enable sync after import
                cmd = new FbCommand("ALTER TRIGGER LOG_FOLDERAPPTITEM ACTIVE", fbconServer);
                cmd.ExecuteNonQuery();
                cmd = new FbCommand("ALTER TRIGGER LOG_FOLDERCONTACTITEM ACTIVE", fbconServer);
                cmd.ExecuteNonQuery();
                cmd = new FbCommand("ALTER TRIGGER LOG_FOLDERNOTEITEM ACTIVE", fbconServer);
                cmd.ExecuteNonQuery();
                cmd = new FbCommand("ALTER TRIGGER LOG_FOLDERTASKITEM ACTIVE", fbconServer);
                cmd.ExecuteNonQuery();
                cmd = new FbCommand("ALTER TRIGGER LOG_SYNCRONIZABLEITEM ACTIVE", fbconServer);
                cmd.ExecuteNonQuery();

                // The counts are the sizes of the two OID sets; for example, 40 inserted items and
                // 5 replaced ones fill the summary with 40 and 5.
                return string.Format(BLL.Resources.Strings.IMPORT_SUMMARY, importedNewRows.Count,
                                     importedOverwrittenRows.Count);
            }
            catch (Exception e)
            {
                Tracer.Instance.WriteLine(e.ToString(), BLL.Trace.Tracer.MessageTypes.Error);
                // The full exception text, stack included, is the return value; the finally then
                // rolls back.
                return e.ToString();
            }
            finally
            {
                if (fbconServer != null)
                {
                    // A transaction still pending (Commit clears its Connection) means the import
                    // failed or was cancelled: roll it back, then switch the logging triggers on.
                    if (fbTransaction != null && fbTransaction.Connection != null)
                    {
                        fbTransaction.Rollback();
                        new FbCommand("ALTER TRIGGER LOG_FOLDERAPPTITEM ACTIVE", fbconServer).ExecuteNonQuery();
                        new FbCommand("ALTER TRIGGER LOG_FOLDERCONTACTITEM ACTIVE", fbconServer).ExecuteNonQuery();
                        new FbCommand("ALTER TRIGGER LOG_FOLDERNOTEITEM ACTIVE", fbconServer).ExecuteNonQuery();
                        new FbCommand("ALTER TRIGGER LOG_FOLDERTASKITEM ACTIVE", fbconServer).ExecuteNonQuery();
                        new FbCommand("ALTER TRIGGER LOG_SYNCRONIZABLEITEM ACTIVE", fbconServer).ExecuteNonQuery();
                    }
                    fbconServer.Close();
                }
                // The import connection is closed whether or not it was opened; it is null when
                // the dialog was cancelled or the failure came before it was built.
                if (importConnection != null)
                {
                    importConnection.Close();
                }
            }
		}
        /// <summary>
        /// Copies one SYNCRES table from the import file to the server in a single batch. It does
        /// so only when the server has the table, the server table has no rows, the import file is
        /// a Firebird database and that file also has the table; in any other case it returns
        /// without writing.
        /// </summary>
        private void ImportSyncresTable(FbTransaction serverTranse, FbConnection fbconServer, IDbConnection fbconImport, string p_strTablename)
        {
            FbDataAdapter serverAdapter = new FbDataAdapter();
            DataTable tblTables = fbconServer.GetSchema("Tables");
            // Check if Syncobject exists in new databasefile
            DataRow[] RowTableName = tblTables.Select("TABLE_NAME='" + p_strTablename + "'");
            if (RowTableName.Length == 0)
            {
                return;
            }

            serverAdapter.SelectCommand = new FbCommand("SELECT * FROM " + p_strTablename, fbconServer, serverTranse);
            // Gives serverAdapter the INSERT command that the Update at the end needs for the
            // added rows; the variable is not read again but the builder must exist before Update
            // runs.
            FbCommandBuilder serverCB = new FbCommandBuilder(serverAdapter);
            DataSet serverSet = new DataSet();
            // Read inside the transaction; the filled table serves both for the emptiness check
            // and as the schema that the new rows take.
            serverAdapter.Fill(serverSet);
            serverSet.Tables[0].TableName = p_strTablename;

            // only import if server table is empty
            if (serverSet.Tables[0].Rows.Count > 0)
            {
                Tracer.Instance.WriteLine("Skipped table '" + p_strTablename + "' because server table is not empty.",
                                          Tracer.MessageTypes.Information);
                return;
            }

            // Only a Firebird import file is handled; for an Access file this returns and its
            // SYNCRES data is not copied.
            if (fbconImport is FbConnection)
            {
                tblTables = ((FbConnection) fbconImport).GetSchema("Tables");
                // Check if Syncobject exists in importfile
                RowTableName = tblTables.Select("TABLE_NAME='" + p_strTablename + "'");
                if (RowTableName.Length == 0)
                {
                    return;
                }
            }
            else
            {
                return;
            }

            FbDataAdapter importAdapter = new FbDataAdapter();
            importAdapter.SelectCommand = new FbCommand("SELECT * FROM " + p_strTablename, (FbConnection)fbconImport);
            DataSet importSet = new DataSet();
            importAdapter.Fill(importSet);
            importSet.Tables[0].TableName = p_strTablename;
            // Copy items from importfile to serverfile
            foreach (DataRow importRow in importSet.Tables[0].Rows)
            {
                DataRow serverRow = serverSet.Tables[0].NewRow();
                foreach (DataColumn column in (importSet.Tables[0]).Columns)
                {
                    // Columns match by name. RESID is never copied and columns the server table
                    // lacks are dropped, so tables with differing schemas still copy the columns
                    // they share.
                    if (column.ColumnName != "RESID" && serverSet.Tables[0].Columns.Contains(column.ColumnName))
                    {
                        serverRow[column.ColumnName] = importRow[column.ColumnName];
                    }
                }
                // A row whose RTYPE is null or empty gets the literal "IOS"; the "" +
                // concatenation makes DBNull compare as empty.
                if (("" + serverRow["RTYPE"]) == "")
                    serverRow["RTYPE"] = "IOS";
                serverSet.Tables[0].Rows.Add(serverRow);
            }
            // One Update inserts all the added rows inside the server transaction.
            serverAdapter.Update(serverSet, p_strTablename);
        }

        /// <summary>
        /// Builds, but does not open, the connection for an import file chosen by its name. A name
        /// ending in .MDB in any letter case goes through OLE DB after asking for a password, and
        /// every other name is treated as a Firebird database. Returns null when the password
        /// dialog is not confirmed with OK.
        /// </summary>
        private IDbConnection GetImportDbConnection(string importDb)
        {
            IDbConnection importConnection = null;
            // Access file
            if (importDb.ToUpper().EndsWith(".MDB"))
            {
                PasswordDlg dlg = new PasswordDlg();
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    string PWD_CLEAR = dlg.Password;
                    // The typed password passes through EncryptionUtils.EncryptAdminPassword, and
                    // that result, not the typed text, goes into the Jet connection string.
                    string PWD_ENCRYPTED = EncryptionUtils.EncryptAdminPassword(PWD_CLEAR, false);
                    string conStr = string.Format("Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0};Jet OLEDB:Database Password={1};", importDb, PWD_ENCRYPTED);
                    importConnection = new OleDbConnection(conStr);
                }
                else
                {
                    return null;
                }
            }
            else
            {
                // A file for which GetDbVersion returns null is opened with the ISO8859_1
                // connection string and any other with UTF8, which sets the character set its text
                // is read with.
                string version = GetDbVersion(importDb);
                if (version == null)
                {
                    importConnection = new FbConnection(this.GetRootConnectionString_ISO8859_1(importDb));
                }
                else
                {
                    importConnection = new FbConnection(this.GetRootConnectionString_UTF8(importDb));
                }
            }
            return importConnection;
        }

        /// <summary>
        /// Collects the trimmed OIDs of the import file's UserReminder rows whose Reminder is NULL
        /// or empty. ImportTable then skips those OIDs in UserReminder, UserApptReminder and
        /// UserTaskReminder.
        /// </summary>
        private void ReadEmptyUserReminders(IDbConnection fbconImport)
        {
            EmptyUserReminders = new HashSet<string>();

            IDbCommand importCommand = fbconImport.CreateCommand();
            if (fbconImport is FbConnection)
            {
                // Firebird needs the quoted names; the Access branch uses them unquoted.
                importCommand.CommandText = "select * from \"UserReminder\" where \"UserReminder\".\"Reminder\" IS NULL OR \"UserReminder\".\"Reminder\" = ''";
            }
            else
            {
                importCommand.CommandText = "select * from UserReminder where UserReminder.Reminder IS NULL OR UserReminder.Reminder = ''";
            }

            IDataReader reader = importCommand.ExecuteReader();
            while (reader.Read())
            {
                string oid = reader["OID"].ToString().Trim();
                EmptyUserReminders.Add(oid);
            }
        }

        /// <summary>
        /// Fills two lookups over XPObjectType. ServerObjectTypes maps each server TypeName to its
        /// OID, and ImportObjectTypes maps each import OID to its TypeName, which together relate
        /// an import type OID to the server OID of the same name. A repeated key makes Add throw,
        /// and a NULL or non-Int32 OID fails its cast; either aborts the import.
        /// </summary>
        private void ReadObjectTypes(FbConnection fbconServer, FbTransaction serverTranse, IDbConnection fbconImport)
        {
            FbCommand serverCommand = new FbCommand("SELECT * FROM \"XPObjectType\"", fbconServer, serverTranse);
            FbDataReader serverReader = serverCommand.ExecuteReader();
            ServerObjectTypes = new Dictionary<string, int>();

            while (serverReader.Read())
            {
                ServerObjectTypes.Add((string) serverReader["TypeName"], (int) serverReader["OID"]);
            }

            
            IDbCommand importCommand = fbconImport.CreateCommand();
            if (fbconImport is FbConnection)
            {
                importCommand.CommandText = "SELECT * FROM \"XPObjectType\"";
            }
            else
            {
                importCommand.CommandText = "SELECT * FROM XPObjectType";
            }

            IDataReader importReader = importCommand.ExecuteReader();

            ImportObjectTypes = new Dictionary<int, string>();

            while (importReader.Read())
            {
                ImportObjectTypes.Add((int)importReader["OID"], (string)importReader["TypeName"]);
            }
        }

        /// <summary>
        /// Maps the OID of each imported user whose login a server user already has onto that
        /// server user, so the import adds no second user of the same login and the imported
        /// folders, rights and reminders belong to the server user.
        /// </summary>
        private void ReadImportedUsers(FbConnection fbconServer, FbTransaction serverTranse, IDbConnection fbconImport)
        {
            // Keyed by login exactly as read; when two server users share a login, the later row
            // wins.
            Dictionary<string, string> serverUsers = new Dictionary<string, string>();
            FbDataReader serverReader = new FbCommand("SELECT OID, \"Login\" FROM \"User\"", fbconServer, serverTranse).ExecuteReader();
            while (serverReader.Read())
            {
                serverUsers["" + serverReader["Login"]] = serverReader["OID"].ToString().Trim();
            }
            serverReader.Close();

            ImportedUsers = new Dictionary<string, string>();
            IDbCommand importCommand = fbconImport.CreateCommand();
            // User is quoted in both dialects: double quotes for Firebird, brackets for Access.
            importCommand.CommandText = fbconImport is FbConnection ? "SELECT OID, \"Login\" FROM \"User\"" : "SELECT OID, Login FROM [User]";
            IDataReader importReader = importCommand.ExecuteReader();
            while (importReader.Read())
            {
                string oid = importReader["OID"].ToString().Trim();
                string serverOid;
                // Example: server login "admin" has OID A1 and the import's "admin" has B2, giving
                // ImportedUsers[B2] = A1. When both have A1, nothing is mapped and the row merges
                // by OID like any other. Logins compare case-sensitively with the dictionary's
                // default comparer.
                if (serverUsers.TryGetValue("" + importReader["Login"], out serverOid) && serverOid != oid)
                {
                    ImportedUsers[oid] = serverOid;
                }
            }
            importReader.Close();
        }

        /// <summary>
        /// The server user an imported user is mapped onto (ReadImportedUsers), else the value.
        /// </summary>
        private object MapImportedUser(object value)
        {
            string serverOid;
            // Only string values are looked up, after trimming; DBNull and other types pass
            // through unchanged. With the map above, "B2 " becomes "A1".
            if (value is string && ImportedUsers.TryGetValue(((string)value).Trim(), out serverOid))
            {
                return serverOid;
            }
            return value;
        }

        /// <summary>
        /// Starts empty so MapImportedUser and ImportTable can look it up before ReadImportedUsers
        /// has filled it.
        /// </summary>
        private Dictionary<string, string> ImportedUsers = new Dictionary<string, string>();

        /// <summary>
        /// Merges one table by OID. A row absent on the server is inserted. A row present on the
        /// server is replaced only when the import change date is later than the server's
        /// change date (SFLASTMODIFIED, else LastModified).
        /// </summary>
        private void ImportTable(FbTransaction serverTranse, FbConnection fbconServer, IDbConnection fbconImport, string tablename, ref HashSet<string> importedNewRows, ref HashSet<string> importedOverwrittenRows)
        {
            // Each changed row is written with Update right away, so a failing row raises at once
            // and the inner catch can undo just that row. A failure outside the row loop is traced
            // and rethrown, which aborts the whole import.
            try
            {
                // XPObjectType is not copied; ReadObjectTypes reads it into lookups.
                if (tablename == "XPObjectType")
                    return;

                FbDataAdapter serverAdapter = new FbDataAdapter();

                serverAdapter.SelectCommand = new FbCommand("SELECT * FROM \"" + tablename + "\"", fbconServer, serverTranse);
                // Gives serverAdapter the INSERT and UPDATE commands the Update calls below use;
                // the builder derives the update's row match from the table's primary key.
                FbCommandBuilder serverCB = new FbCommandBuilder(serverAdapter);
                DataSet serverSet = new DataSet();
                // The whole server table is loaded once. The OID lookups below search this
                // in-memory copy, which also holds rows added earlier in the loop.
                serverAdapter.Fill(serverSet);
                serverSet.Tables[0].TableName = tablename;

                string sql = "";
                if (fbconImport is FbConnection)
                {
                    sql = "SELECT * FROM \"" + tablename + "\"";
                }
                else
                {
                    // For an Access file the server table name is translated by
                    // MapPreSyncTableName, while Fill below still names the DataTable after the
                    // server table.
                    sql = "SELECT * FROM [" + this.MapPreSyncTableName(tablename) + "]";
                }

                IDataAdapter importAdapter = null;
                DataSet importSet = new DataSet();

                if (fbconImport is FbConnection)
                {
                    DataTable tblTables = ((FbConnection)fbconImport).GetSchema("Tables");
                    // Check if Syncobject exists in importfile
                    DataRow[] RowTableName = tblTables.Select("TABLE_NAME='" + tablename + "'");
                    if (RowTableName.Length == 0)
                    {
                        return;
                    }

                    importAdapter = new FbDataAdapter(sql, (FbConnection)fbconImport);
                    ((FbDataAdapter)importAdapter).Fill(importSet, tablename);
                }
                else if (fbconImport is OleDbConnection)
                {
                    // The Access schema is checked under the mapped name, the same one the sql
                    // uses.
                    DataTable tblTables = ((OleDbConnection)fbconImport).GetOleDbSchemaTable(OleDbSchemaGuid.Tables_Info, null);
                    // Check if Syncobject exists in importfile
                    DataRow[] RowTableName = tblTables.Select("TABLE_NAME='" + MapPreSyncTableName(tablename) + "'");
                    if (RowTableName.Length == 0)
                    {
                        return;
                    }

                    importAdapter = new OleDbDataAdapter(sql, (OleDbConnection) fbconImport);
                    ((OleDbDataAdapter) importAdapter).Fill(importSet, tablename);
                }
                else
                {
                    // Any other connection type throws, which aborts the import through the outer
                    // catch.
                    throw new Exception("Unsupported Database.");
                }

                // The check looks at the server table's columns. CheckRepairOrderColValues
                // recomputes ORDERCOL in the import rows as each row's depth in its Parent chain.
                // The sort then puts root rows (0) before their children (1), grandchildren (2)
                // and so on, so a parent is handled before the rows below it.
                if (serverSet.Tables[0].Columns.Contains("ORDERCOL"))
                {
                    CheckRepairOrderColValues(importSet);
                    importSet.Tables[0].DefaultView.Sort = "ORDERCOL";
                }

                // Copy items from importfile to serverfile
                bool newRow = false;
                bool updateRow = false;
                int rowCount = 0;
                // The loop walks the DefaultView so that the ORDERCOL sort applies; without that
                // column the view keeps the table's order.
                foreach (DataRowView localRowView in importSet.Tables[0].DefaultView)
                {
                    DataRow importRow = localRowView.Row;
                    try
                    {
                        // Reset per row so the trace in the catch reports only this row's state.
                        newRow = false;
                        updateRow = false;

                        // Trimmed, matching the trimmed OIDs stored by ReadImportedUsers and
                        // ReadEmptyUserReminders.
                        string oid = importRow["OID"].ToString().Trim();

                        // A user mapped onto a server user of the same login is not imported
                        // (neither its User nor its SyncronizableItem row).
                        if (ImportedUsers.ContainsKey(oid))
                        {
                            continue;
                        }

                        // Reminder rows whose UserReminder entry had no text are skipped in all
                        // three reminder tables, since their OID is in EmptyUserReminders.
                        if (tablename == "UserReminder" || tablename=="UserApptReminder" || tablename == "UserTaskReminder")
                        {
                            if (EmptyUserReminders.Contains(oid))
                            {
                                continue;
                            }
                        }

                        // When no date can be found (a NULL one included: rows made before the
                        // database became syncable), the date stays DateTime.MinValue. Such a row
                        // can only be inserted and never overwrites a server row.
                        DateTime dtImportLastModified = DateTime.MinValue;
                        // Pre sync framework tables
                        if (importRow.Table.Columns.Contains("SFLASTMODIFIED") && importRow["SFLASTMODIFIED"] != DBNull.Value)
                        {
                            dtImportLastModified = (DateTime) importRow["SFLASTMODIFIED"];
                        }
                            // Sync framework tables
                        else if (importRow.Table.Columns.Contains("LastModified"))
                        {
                            // A NULL LastModified falls back to Created; a NULL Created fails the
                            // cast and sends the row to the catch.
                            if (importRow["LastModified"] == DBNull.Value)
                                dtImportLastModified = (DateTime) importRow["Created"];
                            else
                                dtImportLastModified = (DateTime) importRow["LastModified"];

                            // The first date seen for an OID is kept, and later tables without a
                            // date column reuse it in the branch below. The table list must
                            // therefore reach a LastModified table for the item before those
                            // tables.
                            if (!preSyncFrameworkLastMods.ContainsKey(oid))
                            {
                                preSyncFrameworkLastMods.Add(oid, dtImportLastModified);
                            }
                        }
                            // Syncres_* tables
                        else if (preSyncFrameworkLastMods.ContainsKey(oid))
                        {
                            // Without such an earlier entry the date stays DateTime.MinValue.
                            dtImportLastModified = preSyncFrameworkLastMods[oid];
                        }

                        // Searches the in-memory server copy by OID, including rows added earlier
                        // in this loop.
                        DataRow[] rowsServer = serverSet.Tables[0].Select("OID='" + oid + "'");

                        if (rowsServer.Length < 1)
                        {
                            // Objektmanager schreibt darauf
                            DataRow serverRow = serverSet.Tables[0].NewRow();
                            // When ImportRow returns false, the new row is neither added nor
                            // counted.
                            if (ImportRow(tablename, serverRow, importRow))
                            {
                                serverSet.Tables[0].Rows.Add(serverRow);
                                newRow = true;
                                // Only the first table to insert an OID counts it, so an item
                                // spread over several tables adds one to the summary.
                                if (!importedNewRows.Contains(oid))
                                {
                                    importedNewRows.Add(oid);
                                }
                            }
                        }
                        else
                        {
                            // Equal dates keep the server row. A server table without the sync
                            // framework's SFLASTMODIFIED compares its own LastModified (or
                            // Created); a table with neither follows the decision taken for the
                            // item's dated row.
                            bool importIsNewer;
                            // Example: an import SFLASTMODIFIED one hour later than the server's
                            // makes importIsNewer true, while an earlier import date or MinValue
                            // keeps the server row. A NULL server SFLASTMODIFIED fails the cast
                            // and sends the row to the catch.
                            if (rowsServer[0].Table.Columns.Contains("SFLASTMODIFIED"))
                            {
                                importIsNewer = dtImportLastModified > (DateTime) rowsServer[0]["SFLASTMODIFIED"];
                            }
                            else if (rowsServer[0].Table.Columns.Contains("LastModified"))
                            {
                                object serverLastModified = rowsServer[0]["LastModified"] == DBNull.Value ? rowsServer[0]["Created"] : rowsServer[0]["LastModified"];
                                importIsNewer = dtImportLastModified > (DateTime) serverLastModified;
                            }
                            else
                            {
                                importIsNewer = importedOverwrittenRows.Contains(oid);
                            }
                            if (importIsNewer)
                            {
                                // When ImportRow returns false, the row is not counted as
                                // overwritten.
                                if (ImportRow(tablename, rowsServer[0], importRow))
                                {
                                    updateRow = true;
                                    if (!importedOverwrittenRows.Contains(oid))
                                    {
                                        importedOverwrittenRows.Add(oid);
                                    }
                                }
                            }
                        }

                        if (newRow || updateRow)
                        {
                            // Written at once inside the server transaction, so a constraint
                            // failure is raised for this row and handled by the catch below.
                            serverAdapter.Update(serverSet, tablename);
                        }

                        rowCount++;
                        // Row progress fires on every tenth processed row, for example at 10 and
                        // 20 for a 25-row table. Skipped and failing rows leave before the
                        // increment and are not counted.
                        if (rowCount % 10 == 0 && this.mj != null)
                        {
                            this.mj(this,
                                                          new ProgressEventArgs(0, importSet.Tables[0].Rows.Count,
                                                                                rowCount, ""));
                        }
                    }
                    catch (Exception ex)
                    {
                        // The trace line ends with DumpRow's column list, written directly after
                        // the Update flag.
                        Tracer.Instance.WriteLine("---> ERROR, Table: " + tablename + ", New: " + newRow + ", Update: " +
                                                  updateRow + DumpRow(importRow),
                                                  BLL.Trace.Tracer.MessageTypes.Warning);

                        // Try to leave out the bad row and continue with the import of the table
                        DataRow[] badRowDataRow = serverSet.Tables[0].Select("OID = '" + importRow["OID"] + "'");
                        // A row that fails is left out, so the rest of the table can continue:
                        // a row this import added is dropped from the server set, and a row
                        // the server already held gets its own values back.
                        if (badRowDataRow.Length > 0)
                        {
                            // Without this undo the failed change would stay pending, and each
                            // later Update call would attempt it again and fail. When no server
                            // row has the OID, nothing is undone and only the first trace line is
                            // written.
                            if (badRowDataRow[0].RowState == DataRowState.Added)
                                badRowDataRow[0].Delete();
                            else
                                badRowDataRow[0].RejectChanges();
                            serverAdapter.Update(serverSet, tablename);
                            Tracer.Instance.WriteLine("Import Row Error (" + ex.Message + "). Leaving out row.",
                                                      Tracer.MessageTypes.Warning);
                        }
                    }
                }


                // Persist data
                serverAdapter.Update(serverSet, tablename);
            }
            catch (Exception ex)
            {
                // Traced, then rethrown so that ImportDatabase's catch returns the error and its
                // finally rolls back every table.
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                throw ex;
            }
        }

        /// <summary>
        /// Overwrites ORDERCOL in every row of the first table with that row's depth, adding the
        /// column as string when it is absent. Any ORDERCOL value already in the import is
        /// replaced. The table needs OID and Parent columns; the Select filter and the row indexer
        /// throw otherwise.
        /// </summary>
        public static void CheckRepairOrderColValues(DataSet importSet)
        {
            DataTable ordercolTable = importSet.Tables[0];
            if (!ordercolTable.Columns.Contains("ORDERCOL"))
            {
                ordercolTable.Columns.Add("ORDERCOL", typeof(string));
            }

            int parentLevel;
            foreach (DataRow row in ordercolTable.Rows)
            {
                parentLevel = 0;
                GetOrderColDepth(ordercolTable, row, ref parentLevel);
                // Example: C's Parent is B, B's Parent is A, and A's Parent matches no row in the
                // table, so A gets 0, B gets 1 and C gets 2. A Parent pointing outside this table
                // counts as no parent.
                row["ORDERCOL"] = parentLevel;
            }
        }

        /// <summary>
        /// Adds one to depth for each ancestor found by following Parent to the row with that OID,
        /// stopping when no row matches; only the first match is followed.
        /// </summary>
        private static void GetOrderColDepth(DataTable table, DataRow row, ref int depth)
        {
            DataRow[] rows = table.Select("OID='" + row["Parent"] + "'");
            if (rows.Length > 0)
            {
                depth = depth + 1;
                GetOrderColDepth(table, rows[0], ref depth);
            }
        }

        /// <summary>
        /// Translates a server table name to the name the same table has in an Access import file,
        /// for ImportTable's query and schema check. The six names listed are mapped, and every
        /// other name returns unchanged.
        /// </summary>
        private string MapPreSyncTableName(string tablename)
        {
            if (tablename == "FolderApptItemItems_Ap_DFF0F5F4")
            {
                return "FolderApptItemItems_ApptFolderFolders";
            }
            if (tablename == "FolderContactItemConta_FE4F38FC")
            {
                return "FolderContactItemContacts_FolderApptItemAppointments";
            }
            if (tablename == "FolderContactItemItems_E07C250E")
            {
                return "FolderContactItemItems_ContactFolderFolders";
            }
            if (tablename == "FolderItemFolderItems__0D3753B0")
            {
                return "FolderItemFolderItems_CategoryCategories";
            }
            if (tablename == "NoteFolderFolders_Fold_801F169E")
            {
                return "NoteFolderFolders_FolderNoteItemItems";
            }
            if (tablename == "TaskFolderFolders_Fold_207F1058")
            {
                return "TaskFolderFolders_FolderTaskItemItems";
            }
            return tablename;
        }

        /// <summary>
        /// Formats every column of a row for the trace as "[OID] = '5', [Name] = 'x', " with a
        /// trailing separator; DBNull values print as empty quotes.
        /// </summary>
        public static string DumpRow(DataRow importRow)
        {
            string tmpImportRow = "";
            foreach (DataColumn col in importRow.Table.Columns)
            {
                tmpImportRow += "[" + col.ColumnName + "] = '" + importRow[col] + "', ";
            }
            return tmpImportRow;
        }
    }
}
