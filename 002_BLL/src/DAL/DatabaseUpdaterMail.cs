/*
 * Brings the mail database's schema up to date with one list of numbered statements and no
 * server/client split. Steps 1 and 2 create and fill METAGUID, since a database without it reads
 * as version 0; later steps add an index on EMAIL.UNREAD. ApplyDDLUpdates runs each pending step
 * without an explicit transaction and stores its number in DDL_VERSION right after it, so progress
 * is kept step by step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FirebirdSql.Data.FirebirdClient;
using System.Data;
using BLL.Trace;

namespace DAL
{
    /// <summary>
    /// Klasse zur Aktualisierung der MailDatenbank
    /// </summary>
    public class DatabaseUpdaterMail
    {

        #region Konstruktoren

        /// <summary>
        /// Original Konstruktoren
        /// </summary>
        public DatabaseUpdaterMail()
        {
            statements = new List<UpdateStatement>();

            // auch der alte DB erhält eine METAGUID Tabelle
            statements.Add(new UpdateStatement(1, @"CREATE TABLE METAGUID (DBID CHAR(36) NOT NULL,DDL_VERSION INTEGER)"));
            // The DBID is a new Guid made when this object is constructed, so each updater
            // instance inserts a different id.
            statements.Add(new UpdateStatement(2, @"INSERT INTO METAGUID (DBID, DDL_VERSION) VALUES ('" + Guid.NewGuid() + @"', 0)"));

            statements.Add(new UpdateStatement(3, @"CREATE INDEX IDX_UNREAD ON EMAIL(UNREAD)"));
            // Recomputes statistics for the index from step 3, so it has to stay after it.
            statements.Add(new UpdateStatement(4, @"SET STATISTICS INDEX IDX_UNREAD"));
        }

        #endregion

        #region Eigenschaften

        /// <summary>
        /// Schlüssel ist das DB-Version
        /// </summary>
        private List<UpdateStatement> statements { get; set; }

        #endregion

        #region Methoden

        private List<UpdateStatement> GetStatementsNewerThan(int version)
        {
            // Strictly greater than the stored version, ascending; a stored 2 yields steps 3 and
            // 4.
            return statements.Where(s => s.Version > version).OrderBy(s => s.Version).ToList();
        }

        /// <summary>
        /// Before step 1 has run the table itself is missing, so the query fails, is logged and 0
        /// is returned, making all four steps pending.
        /// </summary>
        private int GetDatabaseDDLVersion(FbConnection fbcon)
        {
            try
            {
                using (var cmd = fbcon.CreateCommand())
                {
                    cmd.CommandText = @"SELECT DDL_VERSION FROM METAGUID";
                    return Convert.ToInt32(cmd.ExecuteScalar());
                }
            }
            catch (Exception exc)
            {
                Tracer.Instance.WriteLine("GetDatabaseDDLVersion() funzt net - womöglich hat die METAGUID die Spalte net. -> Normal beim Update von 9.2 auf neuer",
                            Tracer.MessageTypes.FailureAudit);
                Tracer.Instance.WriteLine(exc.ToString(), Tracer.MessageTypes.FailureAudit);
                return 0;
            }
        }

        public void ApplyDDLUpdates(string connStr)
        {
            using(var fbcon = new FbConnection(connStr))
            {
                fbcon.Open();

                int ddlVersion = GetDatabaseDDLVersion(fbcon);
                var updates = GetStatementsNewerThan(ddlVersion);
                if (updates.Any())
                {
                    foreach (var statement in updates)
                    {
                        Tracer.Instance.WriteLine("Excecuting statement nr. " + statement.Version + ": " + statement.SQL, Tracer.MessageTypes.Information);
                        using (var cmd = new FbCommand(statement.SQL, fbcon))
                        {
                            int ret = cmd.ExecuteNonQuery();
                            Tracer.Instance.WriteLine("Done. Result: " + ret, Tracer.MessageTypes.Information);
                        }

                        // Update the DDL version
                        ddlVersion = statement.Version;
                        // Storing the number after each step means a later failure leaves the last
                        // successful one recorded for the next run. After step 1 the table has no
                        // row to change; step 2 inserts it with 0, and this update then sets 2.
                        using (var cmd = new FbCommand(@"UPDATE METAGUID SET DDL_VERSION = " + ddlVersion, fbcon))
                        {
                            int ret = cmd.ExecuteNonQuery();
                            Tracer.Instance.WriteLine("Setting DDL_VERSION to " + ddlVersion + ". Result: " + ret, Tracer.MessageTypes.Information);
                        }

                    }
                }

                fbcon.Close();

            }
        }

        #endregion

    }
}
