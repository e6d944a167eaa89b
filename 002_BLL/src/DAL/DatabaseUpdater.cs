/*
 * Brings a Firebird database's schema up to date by running numbered DDL statements newer than the
 * version stored in METAGUID.DDL_VERSION. The constructor fills one ordered list for server
 * databases and one for client databases. ApplyDDLUpdates reads the stored version through
 * GetDatabaseDDLVersion, picks the pending steps with GetStatementsNewerThan, runs them in one
 * transaction and then writes the highest applied number back. A database without the column
 * counts as version 0, so step 1, which adds it, runs first.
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
    /// Klasse zur Aktualisierung der Datenbank
    /// </summary>
    public class DatabaseUpdater
    {

        #region Konstruktoren

        /// <summary>
        /// Original-Konstruktoren
        /// </summary>
        public DatabaseUpdater()
        {
            // Version numbers must be unique and rising within each list, because they are
            // compared with the stored DDL_VERSION; a new step takes the next number, here 6.
            serverStatements = new List<UpdateStatement>();
            serverStatements.Add(new UpdateStatement(1, @"ALTER TABLE METAGUID ADD DDL_VERSION INTEGER;"));
            serverStatements.Add(new UpdateStatement(2, @"ALTER TABLE SYNCRES_APPT ALTER RID TYPE varchar(1024)"));
            serverStatements.Add(new UpdateStatement(3, @"ALTER TABLE SYNCRES_CONTACT ALTER RID TYPE varchar(1024)"));
            serverStatements.Add(new UpdateStatement(4, @"ALTER TABLE SYNCRES_NOTE ALTER RID TYPE varchar(1024)"));
            serverStatements.Add(new UpdateStatement(5, @"ALTER TABLE SYNCRES_TASK ALTER RID TYPE varchar(1024)"));

            // Client databases share step 1 but get none of the RID column widenings.
            clientStatements = new List<UpdateStatement>();
            clientStatements.Add(new UpdateStatement(1, @"ALTER TABLE METAGUID ADD DDL_VERSION INTEGER;"));
        }

        #endregion

        #region Eigenschaften

        /// <summary>
        /// Schlüssel ist das DB-Version
        /// </summary>
        private List<UpdateStatement> serverStatements { get; set; }
        private List<UpdateStatement> clientStatements { get; set; }

        #endregion

        #region Methoden

        /// <summary>
        /// Keeps only numbers strictly above the stored version, in ascending order; a server
        /// database at version 2 gets steps 3, 4 and 5, one at 5 or higher gets an empty list.
        /// </summary>
        private List<UpdateStatement> GetStatementsNewerThan(int version, bool isServer)
        {
            if (isServer)
                return serverStatements.Where(s => s.Version > version).OrderBy(s => s.Version).ToList();
            else
                return clientStatements.Where(s => s.Version > version).OrderBy(s => s.Version).ToList();
        }

        /// <summary>
        /// Any failure of the query, such as a missing column, is logged and turned into 0, making
        /// every step of the chosen list pending; a NULL or missing value also ends as 0, either
        /// through Convert or through the catch.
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

        public void ApplyDDLUpdates(string connStr, bool isServer)
        {
            using(var fbcon = new FbConnection(connStr))
            {
                fbcon.Open();

                int ddlVersion = GetDatabaseDDLVersion(fbcon);
                var updates = GetStatementsNewerThan(ddlVersion, isServer);
                if (updates.Any())
                {
                    // All pending steps share one transaction, committed only after the last ran;
                    // if one throws, the exception leaves the method before the commit.
                    using (var transaction = fbcon.BeginTransaction())
                    {
                        foreach (var statement in updates)
                        {
                            Tracer.Instance.WriteLine("Excecuting statement nr. " + statement.Version + ": " + statement.SQL, Tracer.MessageTypes.Information);
                            using (var cmd = new FbCommand(statement.SQL, fbcon, transaction))
                            {
                                int ret = cmd.ExecuteNonQuery();
                                Tracer.Instance.WriteLine("Done. Result: " + ret, Tracer.MessageTypes.Information);
                            }

                            // Tracks the last step run, so the stored version ends at the highest
                            // one, e.g. 5 after steps 3 to 5.
                            ddlVersion = statement.Version;
                        }
                        transaction.Commit();
                    }

                    // Update the DDL version
                    using (var cmd = new FbCommand(@"UPDATE METAGUID SET DDL_VERSION = " + ddlVersion, fbcon))
                    {
                        // Runs outside the transaction and after the commit, so the new number is
                        // only written once every step succeeded.
                        int ret = cmd.ExecuteNonQuery();
                        Tracer.Instance.WriteLine("Setting DDL_VERSION to " + ddlVersion + ". Result: " + ret, Tracer.MessageTypes.Information);
                    }

                }

                fbcon.Close();

            }
        }

        #endregion

    }
}
