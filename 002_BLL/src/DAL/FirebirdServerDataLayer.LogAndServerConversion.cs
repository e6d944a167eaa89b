/*
 * Reads and maintains a Firebird database for the data layer: paged notes and their count, single
 * and recurring appointments within a day window, object-type registration, the log table and its
 * on/off flag, and maintenance steps for restoring a database and converting a stand-alone one for
 * server use. The user-facing reads each open their own connection from
 * GetUserConnectionString_UTF8. They keep only rows whose GCRecord is NULL in folders that are
 * default folders or owned by the acting user, and they close the connection in finally. The
 * maintenance methods take a database path and connect through GetRootConnectionString_UTF8
 * instead. Error handling differs per method: some trace and rethrow, some trace and return null,
 * false or nothing, and the maintenance methods rethrow without tracing.
 */
using System;
using System.Collections.Generic;
using FirebirdSql.Data.FirebirdClient;
using System.Data;
using BLL.Trace;
using DAL;
using System.Collections;
using System.Security;
using System.Globalization;
using SFConvert;


namespace DAL
{
    public partial class FirebirdServerDataLayer : DataLayer
    {

        #region - Methoden

        /// <summary>
        /// Returns one page of notes as OID and Description. The page comes from FIRST (end -
        /// start) SKIP start, so end is exclusive: start 20 and end 30 give FIRST 10 SKIP 20, which
        /// is rows 21 to 30 of the grouped result. GetNoteItemCount applies the same joins and
        /// folder filter, so its count matches the rows that paging can reach.
        /// </summary>
        public override DataTable GetNotesByRange(int start, int end)
        {
            FbConnection conn = null;
            FbDataAdapter adap = null;
            DataSet ds = null;

            try
            {

                string conString = this.GetUserConnectionString_UTF8();
                conn = new FbConnection(conString);

                conn.Open();

                // The inner joins yield one row per note and matching folder, so a note linked to
                // several default or owned folders appears several times. The outer GROUP BY folds
                // these into one row per OID and Description before FIRST/SKIP picks the page.
                // Only the two ints go into the text; the owner is a parameter.
                string com = "SELECT FIRST " + (end - start) + " SKIP " + start + " OID,Description FROM (SELECT \"FolderNoteItem\".OID AS OID, \"FolderItem\".\"Description\" AS Description From \"FolderItem\" INNER JOIN \"FolderNoteItem\" ON (\"FolderItem\".OID = \"FolderNoteItem\".OID) INNER JOIN \"SyncronizableItem\" ON (\"SyncronizableItem\".OID = \"FolderItem\".OID) INNER JOIN \"NoteFolderFolders_Fold_801F169E\" ON (\"SyncronizableItem\".OID = \"NoteFolderFolders_Fold_801F169E\".\"Items\") INNER JOIN \"Folder\" ON ( \"NoteFolderFolders_Fold_801F169E\".\"Folders\" = \"Folder\".OID) WHERE (\"SyncronizableItem\".\"GCRecord\" IS NULL AND ((\"Folder\".\"IsDefaultFolder\") = 1 OR \"Folder\".\"Owner\" = @owner))) GROUP BY OID,Description";



                adap = new FbDataAdapter(com, conn);
                // The acting user's OidString fills @owner. Notes in folders owned by another user
                // are left out unless the folder is a default folder.
                adap.SelectCommand.Parameters.AddWithValue("@owner", BLL.App.Instance.GetActingUser().OidString);
                ds = new DataSet();

                adap.Fill(ds);
                // Fill puts the single result set into the first table of the new DataSet. With no
                // matching notes it is an empty table, not null.
                return ds.Tables[0];
            }
            catch (Exception ex)
            {
                // The error is traced and rethrown, so callers still see the failure, and the
                // finally closes the connection either way.
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                throw;
            }
            finally
            {
                if (conn != null)
                {
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// Counts the notes visible to the acting user with the same joins and folder filter as
        /// GetNotesByRange, so the two can be combined for paging.
        /// </summary>
        public override int GetNoteItemCount()
        {
            FbConnection conn = null;

            try
            {

                string conString = this.GetUserConnectionString_UTF8();
                conn = new FbConnection(conString);

                conn.Open();

                 // GROUP BY OID inside the subquery counts each note once even when it sits in
                 // several matching folders. Counting the joined rows directly would count it once
                 // per folder.
                 string com = "SELECT COUNT (*) FROM (Select \"FolderItem\".OID From \"FolderItem\" INNER JOIN \"FolderNoteItem\" ON (\"FolderItem\".OID = \"FolderNoteItem\".OID) INNER JOIN \"SyncronizableItem\" ON (\"SyncronizableItem\".OID = \"FolderItem\".OID) INNER JOIN \"NoteFolderFolders_Fold_801F169E\" ON (\"SyncronizableItem\".OID = \"NoteFolderFolders_Fold_801F169E\".\"Items\") INNER JOIN \"Folder\" ON ( \"NoteFolderFolders_Fold_801F169E\".\"Folders\" = \"Folder\".OID) WHERE (\"SyncronizableItem\".\"GCRecord\" IS NULL AND ((\"Folder\".\"IsDefaultFolder\") = 1 OR \"Folder\".\"Owner\" = @owner)) GROUP BY OID)";



                FbCommand comm = new FbCommand(com, conn);
                comm.Parameters.AddWithValue("@owner", BLL.App.Instance.GetActingUser().OidString);
                // COUNT(*) always yields a row, so ExecuteScalar returns a number here, and that
                // number is zero when nothing matches.
                int result = Convert.ToInt32(comm.ExecuteScalar());

                return result;
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                throw;
            }
            finally
            {
                if (conn != null)
                {
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// Returns non-recurring appointments (RecurPattern IS NULL) whose Start lies between today
        /// and today plus days, with both ends included. With days 0 only today's date is in range.
        /// A negative days value puts the upper bound before the lower one, and then no row can
        /// match.
        /// </summary>
        public override DataTable GetSingleApptData(int days)
        {
            FbConnection conn = null;
            FbDataAdapter adap = null;
            DataSet ds = null;

            try
            {

                string conString = this.GetUserConnectionString_UTF8();
                conn = new FbConnection(conString);
                conn.Open();

                // Datum formatieren
                DateTime today = DateTime.Now.Date;
                // DateTime.Now.Date drops the time, so the window is anchored to the start of
                // today. Both bounds are turned into text with sqlDateFormat and germanDateInfo
                // and compared to Start inside the SQL string.
                string todayStr = today.ToString(sqlDateFormat, germanDateInfo);
                string todayOverzStr = today.AddDays(days).ToString(sqlDateFormat, germanDateInfo);

                // Datumsbereich einschränken
                string com = "SELECT OID, Description, Subject, Status, Location, \"Start\" , \"End\", Created, LastModified FROM (SELECT \"FolderItem\".\"Description\" AS Description , \"FolderItem\".\"Subject\" AS Subject , \"FolderRecurItem\".\"Status\" AS Status , \"FolderRecurItem\".\"Location\"  AS Location, \"FolderRecurItem\".\"Start\" AS \"Start\" , \"FolderRecurItem\".OID AS \"OID\", \"FolderRecurItem\".\"End\" AS \"End\", \"SyncronizableItem\".\"Created\" AS Created, \"SyncronizableItem\".\"LastModified\" AS LastModified FROM \"FolderApptItem\" INNER JOIN \"FolderRecurItem\" ON (\"FolderApptItem\".OID = \"FolderRecurItem\".OID) INNER JOIN \"FolderItem\" ON (\"FolderApptItem\".OID = \"FolderItem\".OID) INNER JOIN \"SyncronizableItem\" ON (\"FolderApptItem\".OID = \"SyncronizableItem\".OID) INNER JOIN \"FolderApptItemItems_Ap_DFF0F5F4\" ON (\"SyncronizableItem\".OID = \"FolderApptItemItems_Ap_DFF0F5F4\".\"Items\") INNER JOIN \"Folder\" ON ( \"FolderApptItemItems_Ap_DFF0F5F4\".\"Folders\" = \"Folder\".OID) WHERE (\"SyncronizableItem\".\"GCRecord\" IS NULL AND \"FolderRecurItem\".\"RecurPattern\" IS NULL AND \"FolderRecurItem\".\"Start\" >='" + todayStr + "' AND \"FolderRecurItem\".\"Start\" <='" + todayOverzStr + "' AND ((\"Folder\".\"IsDefaultFolder\") = 1 OR \"Folder\".\"Owner\" = @owner))) GROUP BY OID, Description, Subject, Status, Location, \"Start\", \"End\", Created, LastModified";


                // The two date strings sit in the SQL text as quoted literals, while @owner is a
                // parameter. The GROUP BY over every selected column collapses the duplicate rows
                // that arise when an appointment is linked to more than one matching folder.
                adap = new FbDataAdapter(com, conn);
                adap.SelectCommand.Parameters.AddWithValue("@owner", BLL.App.Instance.GetActingUser().OidString);
                ds = new DataSet();

                adap.Fill(ds);
                return ds.Tables[0];
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                throw;
            }
            finally
            {
                if (conn != null)
                {
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// Returns recurring appointment rows (IsRecurrening = 1) with the fields needed to expand
        /// them, including RecurPattern, AppointmentType and GCRecord. Unlike GetSingleApptData,
        /// the window starts at the current time rather than midnight, and it is formatted with
        /// sqlDateTimeFormat.
        /// </summary>
        public override DataTable GetRecApptData(int days)
        {
            FbConnection conn = null;
            FbDataAdapter adap = null;
            DataSet ds = null;

            try
            {

                string conString = this.GetUserConnectionString_UTF8();
                conn = new FbConnection(conString);
                conn.Open();

                // Datum formatieren
                DateTime today = DateTime.Now;
                string todayStr = today.ToString(sqlDateTimeFormat, germanDateInfo);
                string todayOverzStr = today.AddDays(days).ToString(sqlDateTimeFormat, germanDateInfo);

                // Datumsbereich einschränken
                string com = "Select OID,AllDay,AppointmentType,Description,GCRecord,\"End\",Label,Location,RecurPattern, \"Start\",Status,Subject,Created,LastModified FROM (SELECT \"FolderRecurItem\".\"AllDay\" AS AllDay, \"FolderRecurItem\".\"AppointmentType\" AS AppointmentType, \"FolderItem\".\"Description\" AS Description, \"SyncronizableItem\".\"GCRecord\" AS GCRecord, \"FolderRecurItem\".\"End\" AS \"End\", \"FolderItem\".\"Label\" AS Label, \"FolderRecurItem\".OID AS \"OID\", \"FolderRecurItem\".\"Location\" AS Location, \"FolderRecurItem\".\"RecurPattern\" AS RecurPattern, \"FolderRecurItem\".\"Start\" AS \"Start\", \"FolderRecurItem\".\"Status\" AS Status, \"FolderItem\".\"Subject\" AS Subject, \"SyncronizableItem\".\"Created\" AS Created, \"SyncronizableItem\".\"LastModified\" AS LastModified FROM \"FolderRecurItem\" INNER JOIN \"FolderItem\" ON (\"FolderRecurItem\".OID = \"FolderItem\".OID) INNER JOIN \"SyncronizableItem\" ON (\"FolderRecurItem\".OID = \"SyncronizableItem\".OID) INNER JOIN \"FolderApptItemItems_Ap_DFF0F5F4\" ON (\"SyncronizableItem\".OID = \"FolderApptItemItems_Ap_DFF0F5F4\".\"Items\") INNER JOIN \"Folder\" ON ( \"FolderApptItemItems_Ap_DFF0F5F4\".\"Folders\" = \"Folder\".OID) WHERE \"SyncronizableItem\".\"GCRecord\" IS NULL AND \"IsRecurrening\"=1 AND NOT (\"FolderRecurItem\".\"AppointmentType\"=3 AND (\"FolderRecurItem\".\"Start\" <= '" + todayStr + "' OR \"FolderRecurItem\".\"Start\" >= '" + todayOverzStr + "')) AND ((\"Folder\".\"IsDefaultFolder\") = 1 OR \"Folder\".\"Owner\" = @owner)) GROUP BY OID,AllDay,AppointmentType,Description,GCRecord,\"End\",Label,Location,RecurPattern, \"Start\",Status,Subject,Created,LastModified";

                // The date filter applies only to rows with AppointmentType 3. Such a row is
                // dropped when its Start is at or before now, or at or after now plus days, so it
                // is kept only when Start falls strictly inside the window. Rows of any other type
                // are returned whatever their Start. Example with days 7: a type 3 row starting
                // tomorrow is kept, one starting last week is dropped, and a type 1 row starting
                // last year is kept.
                adap = new FbDataAdapter(com, conn);
                adap.SelectCommand.Parameters.AddWithValue("@owner", BLL.App.Instance.GetActingUser().OidString);
                ds = new DataSet();

                adap.Fill(ds);
                return ds.Tables[0];
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                throw;
            }
            finally
            {
                if (conn != null)
                {
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// Adds a row for typeName to XPObjectType unless a row with that name already exists.
        /// AssemblyName is written only on insert, so an existing row keeps its stored assembly
        /// name.
        /// </summary>
        public override void RegisterXPObjectType(string typeName, string assemblyName)
        {

            FbConnection conn = null;

            try
            {
                // database connection
                string connectionString = this.GetUserConnectionString_UTF8();

                // open connection
                conn = new FbConnection(connectionString);
                conn.Open();

                FbCommand cmd;

                // test Registration
                cmd = new FbCommand("select count(*) from \"XPObjectType\"  where \"XPObjectType\".\"TypeName\" = @typeName", conn);
                // A null typeName is sent as an empty string, both in this check and in the insert
                // below, so null and empty are treated as the same name.
                cmd.Parameters.AddWithValue("@typeName", typeName ?? string.Empty);

                int res = Convert.ToInt32(cmd.ExecuteScalar());

                // Any existing row with this TypeName ends the method without a write; the finally
                // still closes the connection.
                if (res > 0)
                {
                    return;
                }


                cmd = new FbCommand("select max(oid) from \"XPObjectType\"", conn);
                // MAX over an empty table gives NULL, which ExecuteScalar returns as DBNull.
                // DBNull becomes an empty string when concatenated, so "0" + value yields "0" and
                // the first OID is 1. With a maximum of 5 the text is "05", which parses as 5, and
                // the new row gets 6.
                int maxoid = Convert.ToInt32("0" + cmd.ExecuteScalar());


                // register
                cmd = new FbCommand("Insert into \"XPObjectType\"(OID, \"TypeName\", \"AssemblyName\") values (" + (maxoid + 1) + ", @typeName, @assemblyName)", conn);
                cmd.Parameters.AddWithValue("@typeName", typeName ?? string.Empty);
                cmd.Parameters.AddWithValue("@assemblyName", assemblyName ?? string.Empty);
                cmd.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                // Failures are only traced: the caller gets no exception and no result, so a
                // failed registration shows up only in the trace output.
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
            }
            finally
            {
                if (conn != null)
                {
                    conn.Close();
                }
            }
        }

        
        /// <summary>
        /// Reads every row and column of LOGTABLE into a new DataTable. On success the table is
        /// returned even when empty. On any failure the error is traced with the method name and
        /// null is returned, so callers must check for null.
        /// </summary>
        public override DataTable GetLogtable()
        {

            FbConnection conn = null;
            DataTable table = new DataTable();

            try
            {

                string com = "SELECT * FROM LOGTABLE";



                string connectionString = GetUserConnectionString_UTF8();
                conn = new FbConnection(connectionString);
                conn.Open();

                FbDataAdapter adapter = new FbDataAdapter(com, conn);
                // The adapter fills the DataTable directly; no DataSet is involved here.
                adapter.Fill(table);

                return table;
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("GetLogtable \r\n" + ex.ToString(), Tracer.MessageTypes.Error);
                return null;
            }
            finally
            {
                if (conn != null)
                {
                    conn.Close();
                }
            }
}


        
        /// <summary>
        /// Removes all rows from LOGTABLE and reports the outcome as a bool: true once the DELETE
        /// has run, and false after a traced failure.
        /// </summary>
        public override bool DeleteLogtable()
        {

            FbConnection conn = null;

            try
            {

                string com;

                com = "DELETE FROM LOGTABLE";

                string connectionString = GetUserConnectionString_UTF8();
                conn = new FbConnection(connectionString);
                conn.Open();

                FbCommand comm = new FbCommand(com, conn);
                comm.ExecuteNonQuery();

                return true;
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("DeleteLogtable \r\n" + ex.ToString(), Tracer.MessageTypes.Error);
                return false;
            }
            finally
            {
                if (conn != null)
                {
                    conn.Close();
                }
            }
        }
       
      

        /// <summary>
        /// True when logging is switched on (SwitchLogging): ALLOWLOCKING of MAXCOUNT is 1.
        /// </summary>
        public bool GetLogIsLoggingEnabled()
        {
            // ExecuteScalar takes the first column of the first row. An empty MAXCOUNT (null), a
            // NULL value and any value other than 1 all read as logging off. Unlike the other
            // methods here, errors are neither caught nor traced and reach the caller; the using
            // blocks still dispose the command and the connection.
            using (FbConnection conn = new FbConnection(GetUserConnectionString_UTF8()))
            {
                conn.Open();
                using (FbCommand command = new FbCommand("SELECT ALLOWLOCKING FROM MAXCOUNT", conn))
                {
                    object value = command.ExecuteScalar();
                    return value != null && value != DBNull.Value && Convert.ToInt32(value) == 1;
                }
            }
        }

        /// <summary>
        /// Writes 1 or 0 into ALLOWLOCKING of every row in MAXCOUNT, the value
        /// GetLogIsLoggingEnabled reads back. The UPDATE has no WHERE, so if MAXCOUNT has no row
        /// nothing is stored and logging still reads as off. Failures are traced and swallowed.
        /// </summary>
        public override void SwitchLogging(bool loggingEnable)
        {

            FbConnection conn = null;

            try
            {

                string com = "";

                if (loggingEnable)
                {
                    com = "UPDATE MAXCOUNT SET ALLOWLOCKING = 1;";
                }
                else
                {
                    com = "UPDATE MAXCOUNT SET ALLOWLOCKING = 0;";
                }


                string connectionString = GetUserConnectionString_UTF8();
                conn = new FbConnection(connectionString);
                conn.Open();

                FbCommand comm = new FbCommand(com, conn);
                comm.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("SwitchLogging" + " \r\n" + ex.ToString(), Tracer.MessageTypes.Error);
            }
            finally
            {
                if (conn != null)
                {
                    conn.Close();
                }
            }
        }
              
        /// <summary>
        /// Setzt die Ancor-Zeit aller bereits vorhandenen Items neu
        /// </summary>
        /// <param name="database">Datenbankpfad</param>
        /// <returns>gibt true zurück, wenn die Ancor-Zeit erfolgreich neu gesetzt wurde</returns>
        public override bool UpdateAnchorsInServerDB(string database)
        {

            // Database connection
            FbConnection conn = new FbConnection( this.GetRootConnectionString_UTF8(database));

            // Anzahl an Tabellen
           
                string com = "SELECT rdb$relation_name AS TABLENAME FROM rdb$relations";

                // isDND stays false unless a table named REGISTEREDCLIENTS exists. It is also the
                // return value, so false means the method returned before touching any row.
                bool isDND = false;
                FbCommand comm;
                FbDataReader DNDr;
                ArrayList tables, guids;
                // Maps each trimmed table name that has an SFLASTEDITDATE column to the list of
                // its OIDs as strings. The map is filled completely before any update runs.
                Dictionary<string, ArrayList> dict;

            try{

                    // Connection öffnen
                    conn.Open();

                    // Ausführen des Sql-Commands, Anzahl an Tabellen in Datenbank ermitteln
                    comm = new FbCommand(com, conn);
                    // rdb$relations lists every relation, system ones included. Each name is
                    // stored as read and is trimmed later wherever it is compared or used in SQL.
                    DNDr = comm.ExecuteReader();

                    // Alle Namen der Tabellen einlesen
                    tables = new ArrayList();
                    guids = new ArrayList();

                    dict = new Dictionary<string, ArrayList>();
                    while (DNDr.Read())
                    {
                        // The name is compared after Trim because relation names come back padded
                        // with trailing spaces.
                        if (DNDr["TABLENAME"].ToString().Trim() == "REGISTEREDCLIENTS") isDND = true;
                        tables.Add(DNDr["TABLENAME"].ToString());
                    }

                    DNDr.Dispose();

                    // The connection is closed after the table scan and opened again for the rest;
                    // on the early return below, the finally finds it already closed.
                    conn.Close();

                    // Without REGISTEREDCLIENTS the method stops here and returns false, before
                    // MAXCOUNT is read or any row is changed.
                    if (isDND==false) return isDND;

                    conn.Open();

                    // Currentkultur um Komma zu schreiben
                    CultureInfo info = new CultureInfo("de-DE");
                
                    // Höchste Rowcount aus der Tabelle MAXCOUNT herauslesen, da nach Reinstallation nicht das angehängte Datum verwendet wird
                    string com1 = "SELECT ROWCOUNT FROM MAXCOUNT;";

                    comm = new FbCommand(com1, conn);
                    // ROWCOUNT is the base time for the new stamps. The direct cast needs a
                    // non-null timestamp, so an empty MAXCOUNT or a NULL value ends in an
                    // exception, which the catch rethrows.
                    DateTime maxRowCount = (DateTime)comm.ExecuteScalar();
      

                     string com2 = "";
                     // i counts updated rows across all tables and is never reset. It both spaces
                     // the stamps apart and holds the final offset written back to MAXCOUNT.
                     int i = 0;

                    // Each table's columns are read from rdb$relation_fields with the table name
                    // as a parameter. Only tables with a column named SFLASTEDITDATE get their
                    // OIDs collected.
                    foreach (string table in tables)
                    {
                        // Prüfen ob vorhanden
                        com2 = "select rdb$field_name from rdb$relation_fields where rdb$relation_name = @relationName";

                        comm = new FbCommand(com2, conn);
                        comm.Parameters.AddWithValue("@relationName", table);
                        DNDr = comm.ExecuteReader();


                        while (DNDr.Read())
                        {

                            if (DNDr["rdb$field_name"].ToString().Trim() == "SFLASTEDITDATE")
                            {
                                // Ermiteln der Oids für das Update
                                string com3 = "SELECT \"OID\" FROM \"" + table.Trim() + "\""; ;

                                comm = new FbCommand(com3, conn);
                                // A second reader is opened while the column reader is still open
                                // on the same connection. Its OIDs are stored as strings and later
                                // passed back as the @oid parameter.
                                FbDataReader DRrow = comm.ExecuteReader();

                                guids = new ArrayList();

                                while (DRrow.Read())
                                {
                                    guids.Add(DRrow["OID"].ToString());
                                }
                                dict.Add(table.Trim(), guids);

                                DRrow.Dispose();
                            }
                        }
                        DNDr.Dispose();
                    }

                    conn.Close();


                    // Öffnen über Connection, damit eine Exception aufkommt
                    conn.Open();

                    // When dict is empty the loop below does nothing, and the connection opened
                    // just above is the one the MAXCOUNT update uses.
                    string com4 = "";

                    // Durchlaufen der Tabellen die Guids besitzen.
                    foreach (string key in dict.Keys)
                    {
                        conn.Close();
                        conn.Dispose();
                        // Each table gets a new connection: the previous one is closed and
                        // disposed, and conn is replaced, so the finally and the MAXCOUNT update
                        // below act on the latest connection.
                        conn = new FbConnection(this.GetRootConnectionString_UTF8(database));

                        conn.Open();

                        // Transaction für bessere Perfomance
                        FbTransaction ts = conn.BeginTransaction();

                        foreach (string guid in dict[key])
                        {
                            i++;
                            // Each row gets maxRowCount plus i seconds, written with the de-DE
                            // culture and cast to TIMESTAMP. Example: with ROWCOUNT 10:00:00,
                            // table A with two rows and table B with one row get A 10:00:01 and
                            // 10:00:02, then B 10:00:03. Every row thus ends with a distinct stamp
                            // later than ROWCOUNT.
                            com4 = "Update \"" + key.Trim() + "\" SET \"SFLASTEDITDATE\" = CAST('" + maxRowCount.AddSeconds(i).ToString(info) + "' AS TIMESTAMP) WHERE \"OID\" = @oid;";

                            FbCommand comm4 = new FbCommand(com4, conn, ts);
                            comm4.Parameters.AddWithValue("@oid", guid);
                            comm4.ExecuteNonQuery();
                        }

                        ts.Commit();
                        ts.Dispose();

                    }

                    // Maxcount updaten da nachzüglinge wie Recurren mit höherem SFLASTEDITDATE
                   string com5 = "UPDATE MAXCOUNT SET ROWCOUNT = CAST('" + maxRowCount.AddSeconds(i).ToString(info) + "' AS TIMESTAMP)";

                    // MAXCOUNT.ROWCOUNT is moved to the last stamp written, 10:00:03 in the
                    // example. If no table had rows to update, i is 0 and ROWCOUNT is rewritten
                    // with its old value. This statement runs outside the per-table transactions.
                    FbCommand comm5 = new FbCommand(com5, conn);
                    comm5.ExecuteNonQuery();

                    conn.Close();

                    return isDND;
                }

            catch (Exception ex)
            {
                // The exception is rethrown without tracing, so the caller has to report it; the
                // finally closes the current connection if it is not already closed.
                throw ex;
            }

            finally
            {
                // wird die Connection geschlossen, wenn sie nicht geschlossene ist?
                if (conn.State != System.Data.ConnectionState.Closed)
                { conn.Close(); }
            }
    }
                


        
        /// <summary>
        /// Stellt Informationen über den Inhalt einer Datenbank zusammen und wandelt sie ins Textformat
        /// </summary>
        /// <param name="database">Datenbankpfad</param>
        /// <returns>Informationen als Texstring</returns>
        public override string GetDatabaseInfosForRestore(string database)
        {

            // Database connection
            FbConnection conn = new FbConnection(this.GetRootConnectionString_UTF8(database));

            // Builds the text from five scalar queries on one connection. Every line is prefixed
            // with "\r\n", so the result begins with a line break, for example "\r\nLast Change:
            // …\r\nNumber of Appointments: 12" followed by the other counts.
            try
            {

                string info = "";

                // Connection öffnen
                conn.Open();

                // Abfrage auf höchste LastModified
                string com = "SELECT MAX(SFLASTMODIFIED) FROM \"SyncronizableItem\";";

                FbCommand comm = new FbCommand(com, conn);
                // On an empty SyncronizableItem the MAX is NULL. ExecuteScalar returns DBNull,
                // whose ToString is empty, so the line reads "Last Change: " with nothing after
                // it.
                info = info + "\r\nLast Change: " + comm.ExecuteScalar().ToString();

                // Anzahl an Apps
                string com1 = "SELECT COUNT (*) FROM \"FolderApptItem\" AS A INNER JOIN \"SyncronizableItem\" AS B ON A.OID = B.OID WHERE B.\"GCRecord\" IS NULL";

                comm = new FbCommand(com1, conn);
                // Each count joins the item table to SyncronizableItem and counts only rows whose
                // GCRecord is NULL, so deleted items are left out. Tasks, contacts and notes below
                // use the same filter.
                info = info + "\r\nNumber of Appointments: " + comm.ExecuteScalar().ToString();


                // Anzahl an Tasks
                string com2 = "SELECT COUNT (*) FROM \"FolderTaskItem\" AS A INNER JOIN \"SyncronizableItem\" AS B ON A.OID = B.OID WHERE B.\"GCRecord\" IS NULL";

                comm = new FbCommand(com2, conn);
                info = info + "\r\nNumber of Tasks: " + comm.ExecuteScalar().ToString();

                // Anzahl an Contacts
                string com3 = "SELECT COUNT (*) FROM \"FolderContactItem\" AS A INNER JOIN \"SyncronizableItem\" AS B ON A.OID = B.OID WHERE B.\"GCRecord\" IS NULL";

                comm = new FbCommand(com3, conn);
                info = info + "\r\nNumber of Contacts: " + comm.ExecuteScalar().ToString();

                // Anzahl an Notes
                string com4 = "SELECT COUNT (*) FROM \"FolderNoteItem\" AS A INNER JOIN \"SyncronizableItem\" AS B ON A.OID = B.OID WHERE B.\"GCRecord\" IS NULL";

                comm = new FbCommand(com4, conn);
                info = info + "\r\nNumber of Notes: " + comm.ExecuteScalar().ToString();

                conn.Close();

                return info;
            }
            catch (Exception ex)
            {
                // The exception is rethrown without tracing; the connection is closed in finally
                // if still open.
                throw ex;
            }

            finally
            {
                // wird die Connection geschlossen, wenn sie nicht geschlossene ist?
                if (conn.State != System.Data.ConnectionState.Closed)
                { conn.Close(); }
            }
}



       
        /// <summary>
        /// Erstellt eine neue Guid und überschreibt die Alte
        /// </summary>
        /// <param name="database">Datenbankpfad</param>
        public override void ChangeDatabaseGuid(string database)
        {

            // Database connection
            FbConnection conn = new FbConnection(this.GetRootConnectionString_UTF8(database));

            // Writes a newly generated GUID and its GetHashCode value into METAGUID. The UPDATE
            // has no WHERE, so every row gets the same pair, and an empty METAGUID stays empty.
            // The hash is an int, may be negative, and is then written with its minus sign inside
            // the quotes.
            try
            {

                // Neue Guid erstellen und anhängen
                Guid newGuid = Guid.NewGuid();

                // Connection öffnen
                conn.Open();

                // Abfrage
                string com = "UPDATE METAGUID SET GUIDMETA = '"+ newGuid.ToString() +"', GUIDHASH = '"+ newGuid.GetHashCode() +"'";
                 
                FbCommand comm = new FbCommand(com, conn);

                comm.ExecuteNonQuery();

                conn.Close();

                

            }
            catch (Exception ex)
            {
                // The exception is rethrown without tracing; finally closes the connection if the
                // UPDATE failed while it was open.
                throw ex;
            }

            finally
            {
                // wird die Connection geschlossen, wenn sie nicht geschlossene ist?
                if (conn.State != System.Data.ConnectionState.Closed)
                { conn.Close(); }
            }
}


       
        /// <summary>
        /// Entfernt alle Konfliktauflösungsmechanismen auf dem Server, sodass sie nicht mehr aktiv sind.
        /// Zudem wird die Berechtigung für die Gruppe PIMEROROLE auf Schreibrechte gehoben.
        /// </summary>
        /// <param name="database">Datenbankpfad</param>
        public override void ConvertStandAloneToServer(string database)
        {
            // FbConnection Object
            FbConnection conn = new FbConnection(this.GetRootConnectionString_UTF8(database));

            // SyncTableList
            ArrayList tables = this.GetSyncTableList();

            // Folgende Elemente werden nicht benötigt
            tables.Remove("FolderApptItemItems_Ap_DFF0F5F4");
            // The six long link-table names are taken out of the drop list. ArrayList.Remove
            // removes the first match and does nothing when a name is absent.
            tables.Remove("FolderContactItemConta_FE4F38FC");
            tables.Remove("FolderItemFolderItems__0D3753B0");
            tables.Remove("NoteFolderFolders_Fold_801F169E");
            tables.Remove("TaskFolderFolders_Fold_207F1058");
            tables.Remove("FolderContactItemItems_E07C250E");

            // Folgende müssen aber angefügt werden
            tables.Add("ADFF0F5F4");
            // Six short names are appended in their place, so the drop statements below are built
            // from them. The converter loop further down uses a second GetSyncTableList call, not
            // this edited list.
            tables.Add("AFE4F38FC");
            tables.Add("A0D3753B0");
            tables.Add("A801F169E");
            tables.Add("A207F1058");
            tables.Add("AE07C250E");

            try
            {
                // Connection öffnen
                conn.Open();

                // Löschung aller Konflikt- Prozeduren
                string comStr = "";
                FbCommand comm;

                // i gives the trigger numbering. It is incremented before each LASTEDITDATE_INSERT
                // drop, so the first entry drops LASTEDITDATE_INSERT1, the second
                // LASTEDITDATE_INSERT2, and so on, one per list entry.
                int i = 0;

                // A procedure or trigger that does not exist yet (a database converted for the
                // first time) is passed over; each statement commits on its own.
                foreach (string table in tables)
                {
                    // Eight procedures and one DELETE_ trigger are dropped per entry, each named
                    // as prefix plus entry, for example SP_INSERT_Folder for an entry Folder. A
                    // database error other than the two numbers DropSyncObject checks ends the
                    // whole conversion at that statement.
                    comStr = "DROP PROCEDURE SP_CONDEL_" + table;
                    comm = new FbCommand(comStr, conn);
                    DropSyncObject(comm);

                    comStr = "DROP PROCEDURE SP_CONUPD_" + table;
                    comm = new FbCommand(comStr, conn);
                    DropSyncObject(comm);

                    comStr = "DROP PROCEDURE SP_DELETE_" + table;
                    comm = new FbCommand(comStr, conn);
                    DropSyncObject(comm);

                    comStr = "DROP PROCEDURE SP_INCDEL_" + table;
                    comm = new FbCommand(comStr, conn);
                    DropSyncObject(comm);

                    comStr = "DROP PROCEDURE SP_INCINS_" + table;
                    comm = new FbCommand(comStr, conn);
                    DropSyncObject(comm);

                    comStr = "DROP PROCEDURE SP_INCUPD_" + table;
                    comm = new FbCommand(comStr, conn);
                    DropSyncObject(comm);

                    comStr = "DROP PROCEDURE SP_INSERT_" + table;
                    comm = new FbCommand(comStr, conn);
                    DropSyncObject(comm);

                    comStr = "DROP PROCEDURE SP_UPDATE_" + table;
                    comm = new FbCommand(comStr, conn);
                    DropSyncObject(comm);

                    comStr = "DROP TRIGGER DELETE_" + table;
                    comm = new FbCommand(comStr, conn);
                    DropSyncObject(comm);

                    i++;

                    comStr = "DROP TRIGGER LASTEDITDATE_INSERT" + i;
                    comm = new FbCommand(comStr, conn);
                    DropSyncObject(comm);

                }
               

                // The batch-anchor procedure is not tied to a table, so it is dropped once after
                // the loop.
                comStr = "DROP PROCEDURE SP_GETNEWBATCHANCHOR";
                comm = new FbCommand(comStr, conn);
                DropSyncObject(comm);

                // Gering maches Speedup durch offenhaltung der Connection
                // Die Prozeduren zeigen auf Classen der DLLs, diese müssen entladen(geschlossen) werden, um eine Disk-Lock zu vermeiden
                if (conn.State == System.Data.ConnectionState.Open)
                {
                    conn.Close();
                }

                // Aufruf von ConvertClienttoServer, fügt die Tabel LASTEDITDATE neu an.
                // Unnötende werden aus der OutlookEntryId rausgenommen --> Aufgrund der Serverstabilität.
                Dictionary<string, ArrayList> columndict = new Dictionary<string, ArrayList>();
                // Only FolderItem gets a column list, holding LocalOutlookEntryId; every other
                // table passes null to AddProcedures below.
                columndict.Add("FolderItem", new ArrayList(new string[] { "LocalOutlookEntryId" }));

                string db = this.GetRootConnectionString_UTF8(database);
                ArrayList tblList = this.GetSyncTableList();
                
                
                    int i1 = 0;
                    // The converter works on the same database through db, the root connection
                    // string. OpenDatabase comes first and CloseDatabase last; in between, the
                    // license table, then a trigger and procedures per table, then the anchor
                    // procedure are added in that order.
                    FirebirdToSyncFramework converter = new FirebirdToSyncFramework(false);
                    converter.OpenDatabase(db);
                    converter.AddRegisteredLicenseTable();
                    foreach (string tbl in tblList)
                    {
                        i1 += 1;
                        // i1 numbers the tables from 1 in list order and is passed with each table
                        // to AddNewTrigger.
                        converter.AddNewTrigger(tbl, i1);
                        // Folder and Category are the only tables flagged as folder tables for
                        // AddProcedures.
                        bool isFolderTable = tbl == "Folder" || tbl == "Category";
                        if (columndict.ContainsKey(tbl))
                        {
                            converter.AddProcedures(tbl, isFolderTable, columndict[tbl]);
                        }
                        else
                        {
                            converter.AddProcedures(tbl, isFolderTable, null);
                        }
                    }
                    converter.AddProcedureGetAnchor();
                    converter.CloseDatabase();
                    // conn is reopened only around GrantAllTo, which itself takes the database
                    // path, and is closed again right after the grant.
                    conn.Open();
                    this.GrantAllTo("PIMEROROLE", database);
                    if (conn.State == System.Data.ConnectionState.Open)
                    {
                        conn.Close();
                    }
            }
            catch (Exception ex)
            {
                // The exception is rethrown without tracing; finally closes conn if any step left
                // it open.
                throw ex;
            }
            finally
            {
                // wird die Connection geschlossen, wenn sie nicht geschlossene ist?
                if (conn.State != System.Data.ConnectionState.Closed)
                { conn.Close(); }
            }
        }



        /// <summary>
        /// Runs a DROP of a sync procedure or trigger; one that does not exist is passed over.
        /// </summary>
        private static void DropSyncObject(FbCommand comm)
        {
            // Every FbError in the exception is checked, and a match on either of the two numbers
            // returns quietly, so the caller moves on to the next DROP. Any other FbException is
            // rethrown unchanged, and exceptions of other types are not caught here at all.
            try
            {
                comm.ExecuteNonQuery();
            }
            catch (FbException ex)
            {
                foreach (FbError error in ex.Errors)
                    if (error.Number == 336068748 || error.Number == 336068755) return; // procedure / trigger not found
                throw;
            }
        }

        #endregion
    }
}
