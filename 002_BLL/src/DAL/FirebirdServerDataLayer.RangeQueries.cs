/*
 * Reads and maintains a Firebird user database for the data layer: it empties all user tables,
 * reads the client's identifiers from METAGUID, builds a synchronization summary from change
 * timestamps, and serves paged and filtered views of contacts and tasks. Each method opens its own
 * FbConnection from a connection string and closes it before returning or in a finally block, so
 * no connection is shared between calls. GetSyncStats depends on the iDHash field, which it loads
 * through getIdHash while the field is still zero, and on the tablenames list that FillTablenames
 * creates on first use. The contact and task queries share one visibility rule: an item counts
 * when its GCRecord is null and it sits in a default folder, in a folder owned by the acting user,
 * or (for birthdays) in a folder listed in the given rights. Each count method uses the same
 * filter as its matching range method, so paging totals agree with the pages.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using System.Collections.Generic;

using BLL;
using FirebirdSql.Data.FirebirdClient;

// EWSoftware
using EWSoftware.PDI.Objects;

// Trace
using BLL.Trace;

namespace DAL
{
    public partial class FirebirdServerDataLayer : DataLayer
    {
        /// <summary>
        /// Foreign keys are dropped first so the tables can be emptied in any order, then restored
        /// from the returned descriptors. An exception is traced, the dropped keys are restored and
        /// the exception is rethrown, so callers learn that some tables may still hold data.
        /// </summary>
        public override void DeleteAllTableData()
        {
            // Declared outside the try so the catch block can see it. It stays null until
            // DropAllForeignKeys returns, so the catch restores keys only when they were actually
            // dropped.
            List<ForeignKeyDescriptor> fksToReadd = null;
            // Kept outside the try so the catch block can close a connection that was opened
            // before the failure.
            FbConnection db = null;
            try
            {
                Tracer.Instance.WriteLine("FirebirdServerDataLayer::DeleteAllTableData()", Tracer.MessageTypes.Warning);

                // The keys are dropped before any connection opens here. If dropping throws,
                // fksToReadd is still null and nothing is re-added.
                fksToReadd = DropAllForeignKeys();

                string sql;
                string tableName;

                // Opened with the root connection string for userDatabase, unlike the other
                // methods here, which use the user connection string.
                db = new FbConnection(GetRootConnectionString_UTF8(this.userDatabase));

                db.Open();

                // Lists every relation, system tables included. System tables are filtered out
                // below by their names.
                sql = "SELECT  r.rdb$relation_name AS TABLENAME,  r.rdb$system_flag FROM rdb$relations r";

                FbCommand cmd = new FbCommand(sql, db);

                FbDataReader reader = cmd.ExecuteReader();

                while (reader.Read())
                {
                    // Concatenating with an empty string turns a DBNull name into "" instead of
                    // throwing, and that empty name then passes the "$" check.
                    tableName = "" + reader["TABLENAME"];
                    // Skips every relation whose name contains "$", which covers the Firebird
                    // system relations such as RDB$ and MON$ tables. A user table with "$" in its
                    // name is also left untouched.
                    if (!tableName.Contains("$"))
                    {
                        // Relation names come back padded with trailing blanks. Without the trim,
                        // the quoted identifier would include those blanks and would not match the
                        // table.
                        tableName = tableName.Trim(); // Entferne alle Leerzeichen davor und dahinter
                        // The name is quoted so mixed-case table names are matched exactly as
                        // stored.
                        sql = "DELETE FROM \"" + tableName + "\"";

                        FbCommand deleteTableCmd = new FbCommand(sql, db);

                        // Each DELETE runs on the same connection while the reader over
                        // rdb$relations is still open, one table at a time in the order the reader
                        // returns them.
                        deleteTableCmd.ExecuteNonQuery();
                    }
                }

                // Closes the connection before the keys are restored.
                db.Close();

                // Runs only after the connection is closed; on an exception before this point the
                // keys are restored in the catch block.
                AddForeignKeys(fksToReadd);
            }
            catch (Exception e)
            {
                // The full exception text is traced before cleanup, so the cause is logged even if
                // closing or restoring fails.
                Tracer.Instance.WriteLine(e.ToString(), Tracer.MessageTypes.Error);
                // db is null when the failure happened before the connection object was created,
                // for example inside DropAllForeignKeys.
                if (db != null)
                {
                    db.Close();
                }
                if (fksToReadd != null)
                {
                    AddForeignKeys(fksToReadd);
                }
                // Rethrows with the original stack trace after the keys are back, so the caller
                // still sees the failure.
                throw;
            }
        }

        /// <summary>
        /// holt die ClientId des aktuellen Clients
        /// </summary>
        /// <returns>ClientId</returns>
        public override string GetClientId()
        {
            // Unlike most methods here, this one has no try block, so a failure in Open or
            // ExecuteScalar goes straight to the caller.
            FbConnection db = new FbConnection(GetUserConnectionString_UTF8());

            // Only the first row's value is used. If METAGUID is empty, ExecuteScalar returns null
            // and the ToString call below throws.
            string sql = "SELECT \"GUIDMETA\" FROM \"METAGUID\"";

            db.Open();

            FbCommand cmd = new FbCommand(sql, db);

            string id = cmd.ExecuteScalar().ToString();

            db.Close();

            return id;
        }

        /// <summary>
        /// Loads GUIDHASH from METAGUID into the iDHash field, which GetSyncStats compares against
        /// SYNC_SOURCE. Errors are traced and swallowed, so iDHash keeps its previous value,
        /// usually 0.
        /// </summary>
        public override void getIdHash()
        {
            FbConnection db = null;
            try
            {
                db = new FbConnection(GetUserConnectionString_UTF8());

                string sql = "SELECT GUIDHASH FROM METAGUID;";

                db.Open();

                FbCommand cmd = new FbCommand(sql, db);

                // The direct cast requires the value to be a boxed Int32. A DBNull or any other
                // numeric type throws InvalidCastException, which is caught below.
                iDHash = (int)cmd.ExecuteScalar();

                db.Close();
            }
            catch (Exception e)
            {
                Tracer.Instance.WriteLine(e.ToString(), Tracer.MessageTypes.Error);
            }
            finally
            {
                // Runs on both paths. On success the connection was already closed above, so this
                // is a second Close.
                if (db != null)
                {
                    db.Close();
                }
            }
        }

        /// <summary>
        /// Fills the four table names that GetSyncStats walks. Their order decides the order of
        /// items in every summary list, and GetSyncStats picks its link tables by comparing against
        /// these exact strings.
        /// </summary>
        private void FillTablenames()
        {
            tablenames = new ArrayList();
            tablenames.Add("FolderApptItem");
            tablenames.Add("FolderNoteItem");
            tablenames.Add("FolderContactItem");
            tablenames.Add("FolderTaskItem");
        }

        /// <summary>
        /// Builds a SynchronizationSummary for all four item tables. For each table it splits rows
        /// edited or created since the timestamp stored in SYNCSTATS into remote ones (SYNC_SOURCE
        /// differs from iDHash) and local ones (SYNC_SOURCE equals iDHash). It then stores
        /// MAXCOUNT's timestamp as the new starting point. Any exception makes the whole call
        /// return null.
        /// </summary>
        public override object GetSyncStats(bool single, string actingUser)
        {
            // The list is created lazily on the first call and reused afterwards.
            if (tablenames == null)
            {
                FillTablenames();
            }

            FbConnection db = null;

            // Summary die zurückgegeben wird
            BLL.SyncClient.SynchronizationSummary summary = new BLL.SyncClient.SynchronizationSummary();

            FbDataReader readerAdded;
            FbDataReader readerDeleted;
            FbDataReader readerChanged;

            // Um das Datum für den vorherigen Count zu speichern
            DateTime now;

            // One command variable is reused for the timestamp reads and for the final UPDATE.
            FbCommand cmd = null;

            // Name des Feldes, aus dem der vorherige Count gelesen werden soll.
            string column = "STATCOUNT";

            // COUNT, um hier die Tabellen zu füllen
            // Der vorherige COUNT wird genutzt, um diese wiederum auszufüllen
            if (!single)
            {
                column = "STATMAXCOUNT";
            }

            foreach (string tablename in tablenames)
            {
                // Zero is treated as "not loaded yet". If getIdHash fails, the value stays 0, the
                // load is retried for every table, and the queries compare SYNC_SOURCE against 0.
                if (iDHash == 0)
                {
                    getIdHash();
                }

                // Feldname 
                string collumn2 = "Subject";

                // ContactItem speichert Subject anders
                if (tablename == "FolderContactItem")
                {
                    collumn2 = "LastName";
                }

                // index ist die Tabelle, die auf FolderTabelle zeigt
                string index = "";

                // column ist der Feldname des "Tombstones" für die von SyncStats gewählte Tabelle
                string column3 = "";

                // index names the link table that joins items to folders in the added and changed
                // queries. column3 names the table joined in the remote deleted query.
                if (tablename == "FolderApptItem")
                {
                    index = "FolderApptItemItems_Ap_DFF0F5F4";
                    column3 = "ADFF0F5F4_TOMBSTONE";
                }
                else if (tablename == "FolderNoteItem")
                {
                    index = "NoteFolderFolders_Fold_801F169E";
                    column3 = "A801F169E_TOMBSTONE";
                }
                else if (tablename == "FolderTaskItem")
                {
                    index = "TaskFolderFolders_Fold_207F1058";
                    column3 = "A207F1058_TOMBSTONE";
                }
                else if (tablename == "FolderContactItem")
                {
                    index = "FolderContactItemItems_E07C250E";
                    column3 = "AE07C250E_TOMBSTONE";
                }

                // Each table gets a fresh connection inside its own try, so the finally block
                // closes it before the next table starts.
                try
                {
                    db = new FbConnection(GetUserConnectionString_UTF8());

                    db.Open();

                    // lese aus der Tabelle SYNC_STATS den CNT der entsprechenden Tabelle aus
                    cmd = new FbCommand("SELECT " + column + " FROM SYNCSTATS WHERE TABLENAME = '" + tablename + "';", db);

                    summary.LastRowCount = (DateTime)cmd.ExecuteScalar();

                    // The value read here is kept as "now" and written back only after all six
                    // queries for this table have run.
                    cmd = new FbCommand("SELECT ROWCOUNT FROM MAXCOUNT;", db);

                    now = (DateTime)cmd.ExecuteScalar();

                    // nur die Changes sollen geholt werden
                    readerChanged = new FbDataAdapter("SELECT * " + "FROM \"" + tablename + "\" AS A INNER JOIN \"SyncronizableItem\" AS B ON A.OID = B.OID INNER JOIN \"FolderItem\" AS C ON A.OID = C.OID " + "INNER JOIN \"" + index + "\" AS D ON A.OID = D.\"Items\" INNER JOIN \"Folder\" AS E ON D.\"Folders\" = E.OID " + "WHERE (A.\"SFLASTEDITDATE\" >= '" + summary.LastRowCount.ToString(this.sqlDateTimeFormat, germanDateInfo) + "' AND (A.SYNC_SOURCE <> " + this.iDHash + ") AND B.\"GCRecord\" IS NULL AND A.\"SFLASTEDITDATE\" <> DATEADD(SECOND, 1,A.\"SFCREATIONDATE\"));", db).SelectCommand.ExecuteReader();

                    while (readerChanged.Read())
                    {
                        // The row's Owner value is compared as a string with actingUser. The
                        // boolean passed to ItemSummary records whether the two match.
                        if (readerChanged["Owner"].ToString() == actingUser)
                        {
                            // SFLASTMODIFIED is cast directly. A NULL there throws and makes the
                            // whole call return null.
                            summary.ChangedFromRemote.Add(new BLL.SyncClient.ItemSummary(tablename, readerChanged["OID"].ToString(), readerChanged[collumn2].ToString(), true) { ModificationTime = (DateTime)readerChanged["SFLASTMODIFIED"] });                               
                        }
                        else
                        {
                            summary.ChangedFromRemote.Add(new BLL.SyncClient.ItemSummary(tablename, readerChanged["OID"].ToString(), readerChanged[collumn2].ToString(), false) { ModificationTime = (DateTime)readerChanged["SFLASTMODIFIED"] });  
                        }
                    }

                    // Each reader is disposed before the next query runs on the same connection.
                    readerChanged.Dispose();

                    // nur die Elemente, die erstellt wurden, werden geholt
                    readerAdded = new FbDataAdapter("SELECT * " + "FROM \"" + tablename + "\" AS A INNER JOIN \"SyncronizableItem\" AS B ON A.OID = B.OID INNER JOIN \"FolderItem\" AS C ON A.OID = C.OID " + "INNER JOIN \"" + index + "\" AS D ON A.OID = D.\"Items\" INNER JOIN \"Folder\" AS E ON D.\"Folders\" = E.OID " + "WHERE (A.\"SFCREATIONDATE\" >= '" + summary.LastRowCount.ToString(this.sqlDateTimeFormat, germanDateInfo) + "' AND (A.SYNC_SOURCE <> " + this.iDHash + ") AND B.\"GCRecord\" IS NULL);", db).SelectCommand.ExecuteReader();

                    while (readerAdded.Read())
                    {
                        if (readerAdded["Owner"].ToString() == actingUser)
                        {
                            summary.AddedFromRemote.Add(new BLL.SyncClient.ItemSummary(tablename, readerAdded["OID"].ToString(), readerAdded[collumn2].ToString(), true) { ModificationTime = (DateTime)readerAdded["SFLASTMODIFIED"] });
                        }
                        else
                        {
                            summary.AddedFromRemote.Add(new BLL.SyncClient.ItemSummary(tablename, readerAdded["OID"].ToString(), readerAdded[collumn2].ToString(), false) { ModificationTime = (DateTime)readerAdded["SFLASTMODIFIED"] });
                        }
                    }

                    readerAdded.Dispose();

                    // nur die Elemente, die gelöscht wurden, werden geholt
                    readerDeleted = new FbDataAdapter("SELECT * " + "FROM \"" + tablename + "\" AS A INNER JOIN \"SyncronizableItem\" AS B ON A.OID = B.OID INNER JOIN \"FolderItem\" AS C ON A.OID = C.OID " + "INNER JOIN \"" + column3 + "\" AS D ON A.OID = D.\"ITEMS\" INNER JOIN \"Folder\" AS E ON D.\"FOLDERS\" = E.OID " + "WHERE (A.\"SFLASTEDITDATE\" >= '" + summary.LastRowCount.ToString(this.sqlDateTimeFormat, germanDateInfo) + "' AND (A.SYNC_SOURCE <> " + this.iDHash + ") AND B.\"GCRecord\" IS NOT NULL);", db).SelectCommand.ExecuteReader();

                    while (readerDeleted.Read())
                    {
                        if (readerDeleted["Owner"].ToString() == actingUser)
                        {
                            summary.DeletedFromRemote.Add(new BLL.SyncClient.ItemSummary(tablename, readerDeleted["OID"].ToString(), readerDeleted[collumn2].ToString(), true) { ModificationTime = (DateTime)readerDeleted["SFLASTMODIFIED"] });
                        }
                        else
                        {
                            summary.DeletedFromRemote.Add(new BLL.SyncClient.ItemSummary(tablename, readerDeleted["OID"].ToString(), readerDeleted[collumn2].ToString(), false) { ModificationTime = (DateTime)readerDeleted["SFLASTMODIFIED"] });
                        }
                    }

                    readerDeleted.Dispose();

                    // nur die Changes sollen geholt werden
                    readerChanged = new FbDataAdapter("SELECT * " + "FROM \"" + tablename + "\" AS A INNER JOIN \"SyncronizableItem\" AS B ON A.OID = B.OID INNER JOIN \"FolderItem\" AS C ON A.OID = C.OID " + "INNER JOIN \"" + index + "\" AS D ON A.OID = D.\"Items\" INNER JOIN \"Folder\" AS E ON D.\"Folders\" = E.OID " + "WHERE (A.\"SFLASTEDITDATE\" >= '" + summary.LastRowCount.ToString(this.sqlDateTimeFormat, germanDateInfo) + "' AND (A.SYNC_SOURCE = " + this.iDHash + ") AND B.\"GCRecord\" IS NULL AND A.\"SFCREATIONDATE\" <= '" + summary.LastRowCount.ToString(this.sqlDateTimeFormat, germanDateInfo) + "' );", db).SelectCommand.ExecuteReader();

                    while (readerChanged.Read())
                    {
                        if (readerChanged["Owner"].ToString() == actingUser)
                        {
                            summary.ChangedFromHere.Add(new BLL.SyncClient.ItemSummary(tablename, readerChanged["OID"].ToString(), readerChanged[collumn2].ToString(), true) { ModificationTime = (DateTime)readerChanged["SFLASTMODIFIED"] });
                        }
                        else
                        {
                            summary.ChangedFromHere.Add(new BLL.SyncClient.ItemSummary(tablename, readerChanged["OID"].ToString(), readerChanged[collumn2].ToString(), false) { ModificationTime = (DateTime)readerChanged["SFLASTMODIFIED"] });
                        }
                    }

                    readerChanged.Dispose();

                    // Local additions are rows from this source created at or after the starting
                    // point, with GCRecord still null.
                    readerAdded = new FbDataAdapter("SELECT * " + "FROM \"" + tablename + "\" AS A INNER JOIN \"SyncronizableItem\" AS B ON A.OID = B.OID INNER JOIN \"FolderItem\" AS C ON A.OID = C.OID " + "INNER JOIN \"" + index + "\" AS D ON A.OID = D.\"Items\" INNER JOIN \"Folder\" AS E ON D.\"Folders\" = E.OID " + "WHERE (A.\"SFCREATIONDATE\" >= '" + summary.LastRowCount.ToString(this.sqlDateTimeFormat, germanDateInfo) + "' AND (A.SYNC_SOURCE = " + this.iDHash + ") AND B.\"GCRecord\" IS NULL );", db).SelectCommand.ExecuteReader();

                    while (readerAdded.Read())
                    {
                        if (readerAdded["Owner"].ToString() == actingUser)
                        {
                            summary.AddedFromHere.Add(new BLL.SyncClient.ItemSummary(tablename, readerAdded["OID"].ToString(), readerAdded[collumn2].ToString(), true) { ModificationTime = (DateTime)readerAdded["SFLASTMODIFIED"] });
                        }
                        else
                        {
                            summary.AddedFromHere.Add(new BLL.SyncClient.ItemSummary(tablename, readerAdded["OID"].ToString(), readerAdded[collumn2].ToString(), false) { ModificationTime = (DateTime)readerAdded["SFLASTMODIFIED"] });
                        }
                    }

                    readerAdded.Dispose();

                    // Local deletions join the same index link table as the added and changed
                    // queries, unlike the remote deletion query.
                    readerDeleted = new FbDataAdapter("SELECT * " + "FROM \"" + tablename + "\" AS A INNER JOIN \"SyncronizableItem\" AS B ON A.OID = B.OID INNER JOIN \"FolderItem\" AS C ON A.OID = C.OID " + "INNER JOIN \"" + index + "\" AS D ON A.OID = D.\"Items\" INNER JOIN \"Folder\" AS E ON D.\"Folders\" = E.OID " + "WHERE (A.\"SFLASTEDITDATE\" >= '" + summary.LastRowCount.ToString(this.sqlDateTimeFormat, germanDateInfo) + "' AND (A.SYNC_SOURCE = " + this.iDHash + ") AND B.\"GCRecord\" IS NOT NULL );", db).SelectCommand.ExecuteReader();

                    while (readerDeleted.Read())
                    {
                        if (readerDeleted["Owner"].ToString() == actingUser)
                        {
                            summary.DeletedFromHere.Add(new BLL.SyncClient.ItemSummary(tablename, readerDeleted["OID"].ToString(), readerDeleted[collumn2].ToString(), true) { ModificationTime = (DateTime)readerDeleted["SFLASTMODIFIED"] });
                        }
                        else
                        {
                            summary.DeletedFromHere.Add(new BLL.SyncClient.ItemSummary(tablename, readerDeleted["OID"].ToString(), readerDeleted[collumn2].ToString(), false) { ModificationTime = (DateTime)readerDeleted["SFLASTMODIFIED"] });
                        }
                    }


                    // Writing "now" makes the next call with the same single flag start from this
                    // point. Tables handled earlier in the loop keep their new timestamps even
                    // when a later table fails and the call returns null.
                    string update = "UPDATE SYNCSTATS SET " + column + " = '" + now.ToString(this.sqlDateTimeFormat, germanDateInfo) + "' WHERE TABLENAME = '" + tablename + "';";

                    cmd = new FbCommand(update, db);

                    cmd.ExecuteNonQuery();

                    db.Close();
                }
                catch (Exception e)
                {
                    Tracer.Instance.WriteLine(e.ToString(), Tracer.MessageTypes.Error);
                    // Callers get null rather than a partial summary and must check for it.
                    return null;
                }
                finally
                {
                    if (db != null)
                    {
                        db.Close();
                    }
                }
            }

            return summary;
        }

        /// <summary>
        /// Returns contacts whose birthday month and day fall between start and end, ignoring the
        /// year. Visible contacts are those in a default folder, in a folder owned by the acting
        /// user, or in a folder whose OID is listed in rights.
        /// </summary>
        public override System.Data.DataTable GetContactsByBirthday(string[] rights, DateTime start, DateTime end)
        {
            FbConnection db = null;

            FbDataAdapter dataAdapter = null;

            DataSet dataSet = null;

            try
            {
                string connectionString = GetUserConnectionString_UTF8();
                db = new FbConnection(connectionString);
                db.Open();

                // Each right gets its own named parameter, so OIDs are bound as values.
                string[] rightParameters = new string[rights.Length];
                for (int i = 0; i < rights.Length; i++)
                {
                    rightParameters[i] = "@right" + i;
                }

                // With an empty rights array, the comparison against '' limits the result to
                // default and owned folders. With ["a","b"], it becomes "Folder"."OID" = @right0
                // OR "Folder"."OID" = @right1.
                string rightsString = rights.Length == 0 ? "\"Folder\".\"OID\" = ''" : "\"Folder\".\"OID\" = " + string.Join(" OR \"Folder\".\"OID\" = ", rightParameters);
                
                // A birthday is compared as month*100 + day, for example 24 December becomes 1224.
                // GROUP BY collapses a contact that is linked to several visible folders into one
                // row. ORDER BY Birthday sorts by the full stored date, year included, not by
                // month and day.
                string sql = "SELECT * FROM (SELECT OID,Lastname,Firstname,Birthday FROM (SELECT \"SyncronizableItem\".OID AS OID, \"FolderContactItem\".\"Lastname\" AS Lastname, \"FolderContactItem\".\"Firstname\" AS Firstname, \"FolderContactItem\".\"Birthday\" AS Birthday FROM \"FolderContactItem\" INNER JOIN \"SyncronizableItem\" ON (\"FolderContactItem\".OID = \"SyncronizableItem\".OID) INNER JOIN \"FolderContactItemItems_E07C250E\" ON (\"SyncronizableItem\".OID = \"FolderContactItemItems_E07C250E\".\"Items\") " +
                    "INNER JOIN \"Folder\" ON ( \"FolderContactItemItems_E07C250E\".\"Folders\" = \"Folder\".OID) " +
                    "WHERE (\"SyncronizableItem\".\"GCRecord\" IS NULL AND ( " +
                    "((extract(month from \"FolderContactItem\".\"Birthday\") * 100 + extract(day from \"FolderContactItem\".\"Birthday\")) >= {0} {1} " +
                    "(extract(month from \"FolderContactItem\".\"Birthday\") * 100 + extract(day from \"FolderContactItem\".\"Birthday\")) <= {2}) " +
                    ") AND ((\"Folder\".\"IsDefaultFolder\") = 1 OR \"Folder\".\"Owner\" = @owner OR ( " + rightsString + " )))) " +
                    "GROUP BY OID,Firstname,Lastname,Birthday) ORDER BY Birthday";

                // Fills {0} and {2} with start and end as month * 100 + day; {1} joins them with
                // "or" when the range crosses the year end.
                string sql2 = string.Format(sql, start.Month * 100 + start.Day, (start.Month * 100 + start.Day) <= (end.Month * 100 + end.Day) ? "and" : "or", end.Month * 100 + end.Day, rightsString);

                dataAdapter = new FbDataAdapter(sql2, db);

                // @owner is bound to the acting user's OID string, which also makes that user's
                // own folders visible.
                dataAdapter.SelectCommand.Parameters.AddWithValue("@owner", App.Instance.GetActingUser().OidString);

                for (int i = 0; i < rights.Length; i++)
                {
                    dataAdapter.SelectCommand.Parameters.AddWithValue(rightParameters[i], rights[i]);
                }

                dataSet = new DataSet();

                dataAdapter.Fill(dataSet);

                // The adapter fills one table, since the SQL has a single SELECT.
                return dataSet.Tables[0];
            }
            catch (Exception e)
            {
                Tracer.Instance.WriteLine(e.ToString(), Tracer.MessageTypes.Error);
                throw;
            }
            finally
            {
                if (db != null)
                {
                    db.Close();
                }
            }
        }

        /// <summary>
        /// Returns one page of visible contacts, sorted by last name and then first name. FIRST
        /// end-start SKIP start makes end exclusive: start 20 and end 40 return the 21st through
        /// 40th contacts. end must not be below start.
        /// </summary>
        public override DataTable GetContactsByRange(int start, int end)
        {
            FbConnection db = null;

            FbDataAdapter dataAdapter = null;

            DataSet dataSet = null;

            try
            {
                string connectionString = GetUserConnectionString_UTF8();

                db = new FbConnection(connectionString);

                db.Open();

                // Grouping on all five columns collapses a contact that is linked to several
                // visible folders, so the page counts distinct contacts. This is the same set that
                // GetContactItemCount counts.
                string sql = "SELECT FIRST " + (end - start) + " SKIP " + start + "* FROM (SELECT OID,Salutation,Lastname,Firstname,Picture FROM (SELECT \"SyncronizableItem\".OID AS OID, " +
                    "\"FolderContactItem\".\"Salutation\" AS Salutation , " +
                    "\"FolderContactItem\".\"Lastname\" AS Lastname, " + 
                    "\"FolderContactItem\".\"Firstname\" AS Firstname, " +
                    "\"FolderContactItem\".\"Picture\" AS Picture " +
                    "FROM \"FolderContactItem\" " + 
                    "INNER JOIN \"SyncronizableItem\" " +
                    "ON (\"FolderContactItem\".OID = \"SyncronizableItem\".OID) " +
                    "INNER JOIN \"FolderContactItemItems_E07C250E\" " +
                    "ON (\"SyncronizableItem\".OID = \"FolderContactItemItems_E07C250E\".\"Items\") " +
                    "INNER JOIN \"Folder\" " +
                    "ON ( \"FolderContactItemItems_E07C250E\".\"Folders\" = \"Folder\".OID) " +
                    "WHERE (\"SyncronizableItem\".\"GCRecord\" IS NULL AND ((\"Folder\".\"IsDefaultFolder\") = 1 OR \"Folder\".\"Owner\""
                    + " = @owner" + "))) " +
                    "GROUP BY OID,Salutation,Lastname,Firstname,Picture) ORDER BY Lastname, Firstname";

                dataAdapter = new FbDataAdapter(sql, db);

                dataAdapter.SelectCommand.Parameters.AddWithValue("@owner", App.Instance.GetActingUser().OidString);

                dataSet = new DataSet();

                dataAdapter.Fill(dataSet);

                return dataSet.Tables[0];
            }
            catch (Exception e)
            {
                Tracer.Instance.WriteLine(e.ToString(), Tracer.MessageTypes.Error);
                throw;
            }
            finally
            {
                if (db != null)
                {
                    db.Close();
                }
            }
        }

        /// <summary>
        /// Same paging as GetContactsByRange, restricted to contacts whose last name contains the
        /// given text, compared in upper case.
        /// </summary>
        public override DataTable GetContactsByRangeAndLetter(int start, int end, string letter)
        {
            FbConnection db = null;

            FbDataAdapter dataAdapter = null;

            DataSet dataSet = null;

            try
            {
                string connectionString = GetUserConnectionString_UTF8();

                db = new FbConnection(connectionString);

                db.Open();

                // The pattern matches anywhere in the name, not only at the start. For example,
                // "m" becomes "%M%", which also matches "Hammer". A null letter throws here and is
                // traced and rethrown.
                string letterPattern = "%" + letter.ToUpper() + "%";

                string sql = "SELECT FIRST " + (end - start) + " SKIP " + start + "* FROM (SELECT OID,Salutation,Lastname,Firstname,Picture FROM (SELECT \"SyncronizableItem\".OID AS OID, " +
                    "\"FolderContactItem\".\"Salutation\" AS Salutation , " +
                    "\"FolderContactItem\".\"Lastname\" AS Lastname, " +
                    "\"FolderContactItem\".\"Firstname\" AS Firstname, " +
                    "\"FolderContactItem\".\"Picture\" AS Picture " +
                    "FROM \"FolderContactItem\" " +
                    "INNER JOIN \"SyncronizableItem\" " +
                    "ON (\"FolderContactItem\".OID = \"SyncronizableItem\".OID) " +
                    "INNER JOIN \"FolderContactItemItems_E07C250E\" " +
                    "ON (\"SyncronizableItem\".OID = \"FolderContactItemItems_E07C250E\".\"Items\") " +
                    "INNER JOIN \"Folder\" " +
                    "ON ( \"FolderContactItemItems_E07C250E\".\"Folders\" = \"Folder\".OID) " +
                    "WHERE (\"SyncronizableItem\".\"GCRecord\" IS NULL AND " +
                    "((\"Folder\".\"IsDefaultFolder\") = 1 OR \"Folder\".\"Owner\"" + " = @owner" + ")) " +
                    "AND UPPER(\"FolderContactItem\".\"Lastname\") LIKE @letter) " +
                    "GROUP BY OID,Salutation,Lastname,Firstname,Picture) ORDER BY Lastname, Firstname";

                // Prints the SQL text with the @owner and @letter placeholders, not their bound
                // values.
                System.Console.WriteLine(sql);

                dataAdapter = new FbDataAdapter(sql, db);

                dataAdapter.SelectCommand.Parameters.AddWithValue("@owner", App.Instance.GetActingUser().OidString);
                dataAdapter.SelectCommand.Parameters.AddWithValue("@letter", letterPattern);

                dataSet = new DataSet();

                dataAdapter.Fill(dataSet);

                return dataSet.Tables[0];
            }
            catch (Exception e)
            {
                Tracer.Instance.WriteLine(e.ToString(), Tracer.MessageTypes.Error);
                throw;
            }
            finally
            {
                if (db != null)
                {
                    db.Close();
                }
            }
        }

        /// <summary>
        /// Counts the distinct visible contacts that GetContactsByRange pages through, using the
        /// same folder filter. Callers can use it to work out the number of pages.
        /// </summary>
        public override int GetContactItemCount() 
        {
            FbConnection db = null;

            try
            {
                string connectionString = GetUserConnectionString_UTF8();

                db = new FbConnection(connectionString);

                db.Open();

                // The inner GROUP BY OID yields one row per contact, so COUNT counts contacts
                // rather than contact-folder links.
                string sql = "SELECT COUNT (*) FROM (SELECT \"FolderItem\".OID From \"FolderItem\" INNER JOIN \"FolderContactItem\" ON (\"FolderItem\".OID = \"FolderContactItem\".OID) INNER JOIN \"SyncronizableItem\" " +
                                "ON (\"SyncronizableItem\".OID = \"FolderItem\".OID) " +
                                "INNER JOIN \"FolderContactItemItems_E07C250E\" ON (\"SyncronizableItem\".OID = \"FolderContactItemItems_E07C250E\".\"Items\") INNER JOIN \"Folder\" ON ( \"FolderContactItemItems_E07C250E\".\"Folders\" = \"Folder\".OID) " +
                                "WHERE (\"SyncronizableItem\".\"GCRecord\" IS NULL AND" +
                                "((\"Folder\".\"IsDefaultFolder\") = 1 OR \"Folder\".\"Owner\" = @owner)) " +
                                "GROUP BY OID)";

                FbCommand cmd = new FbCommand(sql, db);

                cmd.Parameters.AddWithValue("@owner", App.Instance.GetActingUser().OidString);

                // Convert.ToInt32 accepts whatever numeric type the provider returns for COUNT,
                // where a direct cast would need an exact Int32.
                int count = Convert.ToInt32(cmd.ExecuteScalar());

                return count;
            }
            catch (Exception e)
            {
                Tracer.Instance.WriteLine(e.ToString(), Tracer.MessageTypes.Error);
                throw;
            }
            finally
            {
                if (db != null)
                {
                    db.Close();
                }
            }
        }

        /// <summary>
        /// Counts visible contacts whose last name contains the given text, compared in upper case
        /// on both sides like GetContactsByRangeAndLetter.
        /// </summary>
        public override int GetContactItemCountLetter(string letter)
        {
            FbConnection db = null;

            try
            {
                string connectionString = GetUserConnectionString_UTF8();

                db = new FbConnection(connectionString);

                db.Open();

                string sql = "SELECT COUNT (*) FROM (SELECT OID,Salutation,Lastname,Firstname,Picture FROM (SELECT \"SyncronizableItem\".OID AS OID, " +
                    "\"FolderContactItem\".\"Salutation\" AS Salutation , " +
                    "\"FolderContactItem\".\"Lastname\" AS Lastname, " +
                    "\"FolderContactItem\".\"Firstname\" AS Firstname, " +
                    "\"FolderContactItem\".\"Picture\" AS Picture " +
                    "FROM \"FolderContactItem\" " +
                    "INNER JOIN \"SyncronizableItem\" " +
                    "ON (\"FolderContactItem\".OID = \"SyncronizableItem\".OID) " +
                    "INNER JOIN \"FolderContactItemItems_E07C250E\" " +
                    "ON (\"SyncronizableItem\".OID = \"FolderContactItemItems_E07C250E\".\"Items\") " +
                    "INNER JOIN \"Folder\" " +
                    "ON ( \"FolderContactItemItems_E07C250E\".\"Folders\" = \"Folder\".OID) " +
                    "WHERE (\"SyncronizableItem\".\"GCRecord\" IS NULL AND ((\"Folder\".\"IsDefaultFolder\") = 1 OR \"Folder\".\"Owner\""
                    + " = @owner" + ")) " +
                     "AND UPPER(\"FolderContactItem\".\"Lastname\") LIKE @letter) " +
                    "GROUP BY OID,Salutation,Lastname,Firstname,Picture) ";

                FbCommand cmd = new FbCommand(sql, db);

                cmd.Parameters.AddWithValue("@owner", App.Instance.GetActingUser().OidString);
                // Builds the same "%TEXT%" upper-case pattern as GetContactsByRangeAndLetter, so
                // the count matches that method's pages.
                cmd.Parameters.AddWithValue("@letter", "%" + letter.ToUpper() + "%");

                int count = Convert.ToInt32(cmd.ExecuteScalar());

                return count;
            }
            catch (Exception e)
            {
                Tracer.Instance.WriteLine(e.ToString(), Tracer.MessageTypes.Error);
                throw;
            }
            finally
            {
                if (db != null)
                {
                    db.Close();
                }
            }
        }
        
        /// <summary>
        /// Holt eine DataTable mit OID und titel und priority und deadline und finished einer Suchanfrage
        /// am Server
        /// </summary>
        /// <returns> list of tasks</returns>
        public override DataTable GetTasksByRange(int start, int end)
        {
            FbConnection db = null;

            FbDataAdapter dataAdapter = null;

            DataSet dataSet = null;

            try
            {
                string connectionString = GetUserConnectionString_UTF8();

                db = new FbConnection(connectionString);

                db.Open();

                // Paging works as in GetContactsByRange: start 0 and end 10 give the first ten
                // rows. This query has no ORDER BY, so the order of pages is whatever the grouped
                // result yields. GROUP BY collapses a task linked to several visible folders into
                // one row.
                string sql = "SELECT FIRST " + (end - start) + " SKIP " + start + " OID,Priority,Deadline,Finished,Subject FROM (SELECT \"FolderTaskItem\".OID AS OID, " +
                    "\"FolderTaskItem\".\"Priority\" AS Priority, " +
                    "\"FolderTaskItem\".\"Deadline\" AS Deadline, " +
                    "\"FolderTaskItem\".\"Finished\" AS Finished, " +
                    "\"FolderItem\".\"Subject\" AS Subject " +
                    "FROM \"FolderTaskItem\" " +
                    "INNER JOIN \"FolderItem\" " +
                    "ON (\"FolderTaskItem\".OID = \"FolderItem\".OID) " +
                    "INNER JOIN \"SyncronizableItem\" " +
                    "ON (\"FolderTaskItem\".OID = \"SyncronizableItem\".OID) " +
                    "INNER JOIN \"TaskFolderFolders_Fold_207F1058\" " +
                    "ON (\"SyncronizableItem\".OID = \"TaskFolderFolders_Fold_207F1058\".\"Items\") " +
                    "INNER JOIN \"Folder\" " +
                    "ON ( \"TaskFolderFolders_Fold_207F1058\".\"Folders\" = \"Folder\".OID) " +
                    "WHERE (\"SyncronizableItem\".\"GCRecord\" IS NULL AND"
                    + "((\"Folder\".\"IsDefaultFolder\") = 1 OR \"Folder\".\"Owner\"" + " = @owner" + "))) " +
                    "GROUP BY OID,Priority,Deadline,Finished,Subject";

                dataAdapter = new FbDataAdapter(sql, db);

                // Visible tasks are those in default folders or in folders owned by the acting
                // user.
                dataAdapter.SelectCommand.Parameters.AddWithValue("@owner", App.Instance.GetActingUser().OidString);

                dataSet = new DataSet();

                dataAdapter.Fill(dataSet);

                return dataSet.Tables[0];
            }
            catch (Exception e)
            {
                Tracer.Instance.WriteLine(e.ToString(), Tracer.MessageTypes.Error);
                throw;
            }
            finally
            {
                if (db != null)
                {
                    db.Close();
                }
            }
        }
    }
}
