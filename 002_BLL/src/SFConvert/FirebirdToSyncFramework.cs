using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using FirebirdSql.Data.FirebirdClient;

namespace SFConvert
{
    /// <summary>
    /// Makes a Firebird database synchronizable with the Sync Framework providers (SFClient,
    /// SFService): the guid, anchor, statistics and client tables, per table the change columns
    /// SFCREATIONDATE, SFLASTMODIFIED, SYNC_SOURCE and SFLASTEDITDATE (the statistics' edit mark: one
    /// second after SFCREATIONDATE until the row is changed) kept by triggers, a tombstone table for
    /// deletes (for the folder link tables with their ITEMS and FOLDERS), and the adapter procedures SP_INSERT_, SP_UPDATE_, SP_DELETE_, SP_INCINS_,
    /// SP_INCUPD_, SP_INCDEL_, SP_CONUPD_, SP_CONDEL_ and SP_GETNEWBATCHANCHOR.
    /// A change made through a procedure carries the client's hash (sync_client_id_hash) as
    /// SYNC_SOURCE, so it is not sent back to that client; local changes carry 0.
    /// </summary>
    public class FirebirdToSyncFramework
    {
        private const int MaxNameLength = 31;
        private readonly bool client;
        private FbConnection connection;

        public FirebirdToSyncFramework(bool client)
        {
            this.client = client;
        }

        /// <summary>
        /// The name of an object made for a table: prefix + table name, or, where that is longer
        /// than Firebird allows, prefix + "A" + the last 8 characters of the table name (the hash
        /// part of the long intermediate-table names).
        /// </summary>
        public static string ObjectName(string prefix, string table)
        {
            string name = prefix + table;
            return name.Length <= MaxNameLength ? name : prefix + "A" + table.Substring(table.Length - 8);
        }

        public static string TombstoneName(string table)
        {
            string name = table + "_TOMBSTONE";
            return name.Length <= MaxNameLength ? name : "A" + table.Substring(table.Length - 8) + "_TOMBSTONE";
        }

        public void OpenDatabase(string connectionString)
        {
            connection = new FbConnection(connectionString);
            connection.Open();
        }

        public void CloseDatabase()
        {
            if (connection != null)
            {
                connection.Close();
                connection.Dispose();
                connection = null;
            }
        }

        /// <summary>
        /// Client side: the guid table (this database's id and the server it syncs with) and the
        /// anchor table.
        /// </summary>
        public void AddClientTables()
        {
            AddGuidTable();
            if (!TableExists("ANCHOR"))
                Execute("CREATE TABLE ANCHOR (TABLENAME VARCHAR(100) NOT NULL PRIMARY KEY, SENTANCHOR BLOB, RECEIVEDANCHOR BLOB)");
        }

        /// <summary>
        /// Server side: the guid table that identifies this database to its clients.
        /// </summary>
        public void AddServerGuid()
        {
            AddGuidTable();
        }

        private void AddGuidTable()
        {
            if (!TableExists("METAGUID"))
                Execute("CREATE TABLE METAGUID (GUIDMETA CHAR(36), GUIDHASH INTEGER, SERVERGUID CHAR(36))");
            if (Convert.ToInt32(Scalar("SELECT COUNT(*) FROM METAGUID")) == 0)
            {
                Guid guid = Guid.NewGuid();
                Execute("INSERT INTO METAGUID (GUIDMETA, GUIDHASH) VALUES (@guid, @hash)",
                        new FbParameter("@guid", guid.ToString()), new FbParameter("@hash", guid.GetHashCode()));
            }
        }

        /// <summary>
        /// The procedure the providers ask for the anchor of a new sync run.
        /// </summary>
        public void AddNewAnchor()
        {
            AddProcedureGetAnchor();
        }

        /// <summary>
        /// SP_GETNEWBATCHANCHOR: the current time is the new anchor, all changes go in one batch.
        /// </summary>
        public void AddProcedureGetAnchor()
        {
            if (client)
                Execute(@"CREATE OR ALTER PROCEDURE SP_GETNEWBATCHANCHOR
RETURNS (SYNC_NEW_RECEIVED_ANCHOR VARCHAR(30))
AS
BEGIN
  SYNC_NEW_RECEIVED_ANCHOR = CAST(CURRENT_TIMESTAMP AS VARCHAR(30));
  SUSPEND;
END");
            else
                Execute(@"CREATE OR ALTER PROCEDURE SP_GETNEWBATCHANCHOR (
  SYNC_LAST_RECEIVED_ANCHOR TIMESTAMP, SYNC_BATCH_SIZE INTEGER, SYNC_CLIENT_ID_HASH INTEGER)
RETURNS (SYNC_MAX_RECEIVED_ANCHOR TIMESTAMP, SYNC_NEW_RECEIVED_ANCHOR TIMESTAMP, SYNC_BATCH_COUNT INTEGER)
AS
BEGIN
  SYNC_NEW_RECEIVED_ANCHOR = CURRENT_TIMESTAMP;
  SYNC_MAX_RECEIVED_ANCHOR = SYNC_NEW_RECEIVED_ANCHOR;
  SYNC_BATCH_COUNT = 1;
  SUSPEND;
END");
        }

        /// <summary>
        /// Client side: one anchor row per table (the providers look it up by the quoted name).
        /// </summary>
        public void FillAnchorTables(string tableName)
        {
            string name = "\"" + tableName + "\"";
            if (Convert.ToInt32(Scalar("SELECT COUNT(*) FROM ANCHOR WHERE TABLENAME = @name", new FbParameter("@name", name))) == 0)
                Execute("INSERT INTO ANCHOR (TABLENAME) VALUES (@name)", new FbParameter("@name", name));
        }

        /// <summary>
        /// The per-table marks of the sync statistics (SYNCSTATS) and the highest row mark
        /// (MAXCOUNT).
        /// </summary>
        public void AddSyncStatsTable(ArrayList tableList)
        {
            if (!TableExists("SYNCSTATS"))
                Execute("CREATE TABLE SYNCSTATS (TABLENAME VARCHAR(100) NOT NULL PRIMARY KEY, STATCOUNT TIMESTAMP, STATMAXCOUNT TIMESTAMP)");
            if (!TableExists("MAXCOUNT"))
                Execute("CREATE TABLE MAXCOUNT (ROWCOUNT TIMESTAMP, ALLOWLOCKING SMALLINT)");
            if (Convert.ToInt32(Scalar("SELECT COUNT(*) FROM MAXCOUNT")) == 0)
                Execute("INSERT INTO MAXCOUNT (ROWCOUNT, ALLOWLOCKING) VALUES (CURRENT_TIMESTAMP, 0)");
            foreach (string table in tableList)
            {
                if (Convert.ToInt32(Scalar("SELECT COUNT(*) FROM SYNCSTATS WHERE TABLENAME = @name", new FbParameter("@name", table))) == 0)
                    Execute("INSERT INTO SYNCSTATS (TABLENAME, STATCOUNT, STATMAXCOUNT) VALUES (@name, CURRENT_TIMESTAMP, CURRENT_TIMESTAMP)", new FbParameter("@name", table));
            }
        }

        /// <summary>
        /// Server side: the clients registered with this server.
        /// </summary>
        public void AddRegisteredLicenseTable()
        {
            if (!TableExists("REGISTEREDCLIENTS"))
                Execute("CREATE TABLE REGISTEREDCLIENTS (CLIENTID CHAR(36) NOT NULL PRIMARY KEY, CLIENTIDHASH INTEGER, CLIENTINFORMATION VARCHAR(1000), LASTLOGIN TIMESTAMP)");
        }

        /// <summary>
        /// Adds the change columns to the table, the tombstone table for its deletes, and the
        /// triggers LASTEDITDATE_INSERT{number} (stamps inserts and updates) and DELETE_{table}.
        /// </summary>
        public void AddNewTrigger(string table, int number)
        {
            List<string> columns = GetColumns(table).Select(c => c.Name).ToList();
            if (!columns.Contains("SFCREATIONDATE"))
                Execute("ALTER TABLE \"" + table + "\" ADD SFCREATIONDATE TIMESTAMP");
            if (!columns.Contains("SFLASTMODIFIED"))
                Execute("ALTER TABLE \"" + table + "\" ADD SFLASTMODIFIED TIMESTAMP");
            if (!columns.Contains("SYNC_SOURCE"))
                Execute("ALTER TABLE \"" + table + "\" ADD SYNC_SOURCE INTEGER");
            if (!columns.Contains("SFLASTEDITDATE"))
                Execute("ALTER TABLE \"" + table + "\" ADD SFLASTEDITDATE TIMESTAMP");
            bool link = columns.Contains("Items") && columns.Contains("Folders");
            string tombstone = TombstoneName(table);
            if (!TableExists(tombstone))
                Execute("CREATE TABLE \"" + tombstone + "\" (OID CHAR(36) NOT NULL, SFLASTMODIFIED TIMESTAMP, SYNC_SOURCE INTEGER" + (link ? ", ITEMS CHAR(36), FOLDERS CHAR(36)" : "") + ")");
            // Rows stored before the table became syncable (the number types seeded with the database) get the
            // change dates that the trigger below gives a row inserted now.
            Execute("UPDATE \"" + table + "\" SET SFCREATIONDATE = CURRENT_TIMESTAMP, SFLASTMODIFIED = CURRENT_TIMESTAMP, SFLASTEDITDATE = DATEADD(SECOND, 1, CURRENT_TIMESTAMP), SYNC_SOURCE = 0 WHERE SFLASTMODIFIED IS NULL");

            Execute("CREATE OR ALTER TRIGGER LASTEDITDATE_INSERT" + number + " FOR \"" + table + @""" BEFORE INSERT OR UPDATE
AS
BEGIN
  IF (INSERTING) THEN NEW.SFCREATIONDATE = CURRENT_TIMESTAMP;
  ELSE NEW.SFCREATIONDATE = OLD.SFCREATIONDATE;
  NEW.SFLASTMODIFIED = CURRENT_TIMESTAMP;
  IF (INSERTING) THEN NEW.SFLASTEDITDATE = DATEADD(SECOND, 1, NEW.SFCREATIONDATE);
  ELSE NEW.SFLASTEDITDATE = NEW.SFLASTMODIFIED;
  NEW.SYNC_SOURCE = COALESCE(CAST(RDB$GET_CONTEXT('USER_TRANSACTION', 'SYNC_SOURCE') AS INTEGER), 0);
END");
            Execute("CREATE OR ALTER TRIGGER " + ObjectName("DELETE_", table) + " FOR \"" + table + @""" AFTER DELETE
AS
BEGIN
  INSERT INTO """ + tombstone + @""" (OID, SFLASTMODIFIED, SYNC_SOURCE" + (link ? ", ITEMS, FOLDERS" : "") + @")
    VALUES (OLD.OID, CURRENT_TIMESTAMP, COALESCE(CAST(RDB$GET_CONTEXT('USER_TRANSACTION', 'SYNC_SOURCE') AS INTEGER), 0)" + (link ? ", OLD.\"Items\", OLD.\"Folders\"" : "") + @");
END");
        }

        /// <summary>
        /// Creates the adapter procedures of the table. Their parameters are the columns with the
        /// prefix "O" (OOID, OSFLASTMODIFIED, ...) in name order, as the sync adapters pass them
        /// (by position); columns in excludedColumns are not
        /// synchronized. isFolderTable is kept for the callers' table list; folders sync like
        /// every other table.
        /// </summary>
        public void AddProcedures(string table, bool isFolderTable, ArrayList excludedColumns)
        {
            List<Column> columns = GetColumns(table)
                .Where(c => c.Name != "SFCREATIONDATE" && c.Name != "SFLASTEDITDATE" && (excludedColumns == null || !excludedColumns.Contains(c.Name)))
                .OrderBy(c => c.Name, StringComparer.Ordinal)
                .ToList();
            string q = "\"" + table + "\"";
            string names = string.Join(", ", columns.Select(c => "\"" + c.Name + "\""));
            string outs = string.Join(", ", columns.Select(c => "\"O" + c.Name + "\" " + c.SqlType));
            string into = string.Join(", ", columns.Select(c => ":\"O" + c.Name + "\""));
            string setSource = "  RDB$SET_CONTEXT('USER_TRANSACTION', 'SYNC_SOURCE', :SYNC_CLIENT_ID_HASH);\n";
            string range = "(SYNC_LAST_RECEIVED_ANCHOR TIMESTAMP, SYNC_NEW_RECEIVED_ANCHOR TIMESTAMP, SYNC_CLIENT_ID_HASH INTEGER)";
            string notFromClient = " AND SYNC_SOURCE IS DISTINCT FROM :SYNC_CLIENT_ID_HASH";
            string canWrite = "(:SYNC_FORCE_WRITE OR SFLASTMODIFIED IS NULL OR SFLASTMODIFIED <= :SYNC_LAST_RECEIVED_ANCHOR)";

            Execute("CREATE OR ALTER PROCEDURE " + ObjectName("SP_INCINS_", table) + " " + range + " RETURNS (" + outs + ")\nAS\nBEGIN\n  FOR SELECT " + names + " FROM " + q +
                    " WHERE SFCREATIONDATE > :SYNC_LAST_RECEIVED_ANCHOR AND SFCREATIONDATE <= :SYNC_NEW_RECEIVED_ANCHOR" + notFromClient +
                    " INTO " + into + " DO SUSPEND;\nEND");
            Execute("CREATE OR ALTER PROCEDURE " + ObjectName("SP_INCUPD_", table) + " " + range + " RETURNS (" + outs + ")\nAS\nBEGIN\n  FOR SELECT " + names + " FROM " + q +
                    " WHERE SFLASTMODIFIED > :SYNC_LAST_RECEIVED_ANCHOR AND SFLASTMODIFIED <= :SYNC_NEW_RECEIVED_ANCHOR AND SFCREATIONDATE <= :SYNC_LAST_RECEIVED_ANCHOR" + notFromClient +
                    " INTO " + into + " DO SUSPEND;\nEND");
            Execute("CREATE OR ALTER PROCEDURE " + ObjectName("SP_INCDEL_", table) + " " + range + " RETURNS (\"OOID\" CHAR(36), \"OSFLASTMODIFIED\" TIMESTAMP)\nAS\nBEGIN\n  FOR SELECT OID, SFLASTMODIFIED FROM \"" + TombstoneName(table) +
                    "\" WHERE SFLASTMODIFIED > :SYNC_LAST_RECEIVED_ANCHOR AND SFLASTMODIFIED <= :SYNC_NEW_RECEIVED_ANCHOR" + notFromClient +
                    " INTO :\"OOID\", :\"OSFLASTMODIFIED\" DO SUSPEND;\nEND");

            string ins = string.Join(", ", columns.Select(c => "\"O" + c.Name + "\" " + c.SqlType));
            Execute("CREATE OR ALTER PROCEDURE " + ObjectName("SP_INSERT_", table) + " (" + ins + ", SYNC_CLIENT_ID_HASH INTEGER) RETURNS (SYNC_ROW_COUNT INTEGER)\nAS\nBEGIN\n" + setSource +
                    "  INSERT INTO " + q + " (" + names + ") VALUES (" + into + ");\n  SYNC_ROW_COUNT = ROW_COUNT;\n  SUSPEND;\nEND");
            string sets = string.Join(", ", columns.Where(c => c.Name != "OID").Select(c => "\"" + c.Name + "\" = :\"O" + c.Name + "\""));
            Execute("CREATE OR ALTER PROCEDURE " + ObjectName("SP_UPDATE_", table) + " (" + ins + ", SYNC_FORCE_WRITE BOOLEAN, SYNC_LAST_RECEIVED_ANCHOR TIMESTAMP, SYNC_CLIENT_ID_HASH INTEGER) RETURNS (SYNC_ROW_COUNT INTEGER)\nAS\nBEGIN\n" + setSource +
                    "  UPDATE " + q + " SET " + sets + " WHERE OID = :\"OOID\" AND " + canWrite + ";\n  SYNC_ROW_COUNT = ROW_COUNT;\n  SUSPEND;\nEND");
            Execute("CREATE OR ALTER PROCEDURE " + ObjectName("SP_DELETE_", table) + " (\"OOID\" CHAR(36), SYNC_FORCE_WRITE BOOLEAN, SYNC_LAST_RECEIVED_ANCHOR TIMESTAMP, SYNC_CLIENT_ID_HASH INTEGER) RETURNS (SYNC_ROW_COUNT INTEGER)\nAS\nBEGIN\n" + setSource +
                    "  DELETE FROM " + q + " WHERE OID = :\"OOID\" AND " + canWrite + ";\n  SYNC_ROW_COUNT = ROW_COUNT;\n  SUSPEND;\nEND");
            Execute("CREATE OR ALTER PROCEDURE " + ObjectName("SP_CONUPD_", table) + " (KEYOID CHAR(36)) RETURNS (" + outs + ")\nAS\nBEGIN\n  FOR SELECT " + names + " FROM " + q +
                    " WHERE OID = :KEYOID INTO " + into + " DO SUSPEND;\nEND");
            Execute("CREATE OR ALTER PROCEDURE " + ObjectName("SP_CONDEL_", table) + " (KEYOID CHAR(36), KEYSFLASTMODIFIED TIMESTAMP) RETURNS (\"OOID\" CHAR(36), \"OSFLASTMODIFIED\" TIMESTAMP)\nAS\nBEGIN\n  FOR SELECT OID, SFLASTMODIFIED FROM \"" + TombstoneName(table) +
                    "\" WHERE OID = :KEYOID INTO :\"OOID\", :\"OSFLASTMODIFIED\" DO SUSPEND;\nEND");
        }

        private class Column
        {
            public string Name;
            public string SqlType;
        }

        /// <summary>
        /// The table's columns in order, with their SQL types, from the system tables.
        /// </summary>
        private List<Column> GetColumns(string table)
        {
            List<Column> columns = new List<Column>();
            using (FbCommand command = new FbCommand(@"SELECT TRIM(RF.RDB$FIELD_NAME), F.RDB$FIELD_TYPE, F.RDB$FIELD_SUB_TYPE,
  F.RDB$CHARACTER_LENGTH, F.RDB$FIELD_SCALE, F.RDB$FIELD_PRECISION
FROM RDB$RELATION_FIELDS RF JOIN RDB$FIELDS F ON F.RDB$FIELD_NAME = RF.RDB$FIELD_SOURCE
WHERE RF.RDB$RELATION_NAME = @table ORDER BY RF.RDB$FIELD_POSITION", connection))
            {
                command.Parameters.AddWithValue("@table", table);
                using (FbDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        int type = Convert.ToInt32(reader[1]);
                        int subType = reader.IsDBNull(2) ? 0 : Convert.ToInt32(reader[2]);
                        int length = reader.IsDBNull(3) ? 0 : Convert.ToInt32(reader[3]);
                        int scale = reader.IsDBNull(4) ? 0 : -Convert.ToInt32(reader[4]);
                        int precision = reader.IsDBNull(5) ? 18 : Convert.ToInt32(reader[5]);
                        columns.Add(new Column { Name = reader.GetString(0), SqlType = SqlType(type, subType, length, scale, precision) });
                    }
                }
            }
            return columns;
        }

        private static string SqlType(int type, int subType, int length, int scale, int precision)
        {
            if (scale > 0 && (type == 7 || type == 8 || type == 16))
                return "NUMERIC(" + Math.Max(precision, scale) + "," + scale + ")";
            switch (type)
            {
                case 7: return "SMALLINT";
                case 8: return "INTEGER";
                case 16: return "BIGINT";
                case 10: return "FLOAT";
                case 27: return "DOUBLE PRECISION";
                case 12: return "DATE";
                case 13: return "TIME";
                case 35: return "TIMESTAMP";
                case 23: return "BOOLEAN";
                case 14: return "CHAR(" + length + ")";
                case 37: return "VARCHAR(" + length + ")";
                case 261: return "BLOB SUB_TYPE " + subType;
                default: throw new NotSupportedException("Column type " + type + " cannot be synchronized.");
            }
        }

        private bool TableExists(string table)
        {
            return Convert.ToInt32(Scalar("SELECT COUNT(*) FROM RDB$RELATIONS WHERE RDB$RELATION_NAME = @table", new FbParameter("@table", table))) > 0;
        }

        private object Scalar(string sql, params FbParameter[] parameters)
        {
            using (FbCommand command = new FbCommand(sql, connection))
            {
                command.Parameters.AddRange(parameters);
                return command.ExecuteScalar();
            }
        }

        private void Execute(string sql, params FbParameter[] parameters)
        {
            using (FbCommand command = new FbCommand(sql, connection))
            {
                command.Parameters.AddRange(parameters);
                command.ExecuteNonQuery();
            }
        }
    }
}
