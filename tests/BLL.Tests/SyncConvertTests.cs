/*
 * Creates a server database and converts it the way the sync code needs, then uses a plain user
 * connection to check what the sync adapters and GetSyncStats use. The data directory, the login
 * session and the server port are set before the data layer is used. The finally block drops the
 * database and deletes the folder even when an assertion fails.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using FirebirdSql.Data.FirebirdClient;
using BLL.Config;
using Xunit;

namespace BLL.Tests
{
    public class SyncConvertTests
    {
        /// <summary>
        /// A fresh client database converted as the code does it (ConvertStandAloneToServer by the
        /// owner, MakeDbSyncFrameworkCompatible by a database user) gets what the sync adapters and
        /// GetSyncStats use.
        /// </summary>
        [Fact]
        public void Sync_conversion_of_a_fresh_database_makes_what_adapters_and_stats_use()
        {
            string dir = Path.Combine(Path.GetTempPath(), "bll-sfconv-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // Gives every account full access to the folder before the database is created there,
            // so creating it does not depend on the account the server process runs under.
            Process.Start("chmod", "777 " + dir).WaitForExit();
            string db = Path.Combine(dir, "CONV.FDB");
            // Takes the first configuration line that starts with RemoteServicePort. A
            // commented-out setting starts with another character and is skipped, and First throws
            // when no line matches.
            string conf = File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "fbserver", "firebird.conf")).First(l => l.StartsWith("RemoteServicePort"));
            // A line such as "RemoteServicePort = 3051" splits at the equals sign into " 3051",
            // which trims and parses to 3051.
            global::DAL.FirebirdServerDataLayer.DefaulFirebirdPort = int.Parse(conf.Split('=')[1].Trim());
            App.SetDataDirManually(dir);
            // The session names the same database, user and password that are created below.
            // ReloadLoginSession follows so the application reads it.
            new LoginSession { DbName = db, DbUserLogin = "sfconv_test", DbUserPassword = "dbpw1", DbMode = App.DatabaseModes.FirebirdServerDB }.WriteSessionNew(App.DataDir + "\\session");
            App.ReloadLoginSession();
            global::DAL.FirebirdServerDataLayer layer = new global::DAL.FirebirdServerDataLayer();
            try
            {
                Assert.True(layer.CreateDatabase(db, "sfconv_test", false));
                layer.CreateGartarelRole(db);
                layer.CreateDatabaseUser(db, "sfconv_test", "dbpw1");
                layer.AddUserToGartarelRole(db, "sfconv_test");
                layer.ConvertStandAloneToServer(db);
                // From here on the layer works with the database user's credentials rather than
                // the owner's.
                layer.SetUserCredentials(db, "sfconv_test", "dbpw1");
                layer.MakeDbSyncFrameworkCompatible(true, db);
                Assert.NotNull(layer.GetSyncStats(true, "alice"));

                using (FbConnection conn = new FbConnection(layer.GetUserConnectionString_UTF8()))
                {
                    conn.Open();
                    // The arguments of 018's ContactFilterSyncAdapter: Description, Filter, Name, OID, SFLASTMODIFIED, SYNC_SOURCE, sync_client_id_hash.
                    new FbCommand("EXECUTE PROCEDURE SP_INSERT_ContactFilter('d', 'f', 'n', '11111111-1111-1111-1111-111111111111', NULL, NULL, 7)", conn).ExecuteNonQuery();
                    new FbCommand("DELETE FROM \"ContactFilter\"", conn).ExecuteNonQuery();
                    // The conflict handlers of 017 and 018 read OSFLASTMODIFIED of the deleted row.
                    FbCommand deleted = new FbCommand("SELECT \"OSFLASTMODIFIED\" FROM SP_CONDEL_ContactFilter('11111111-1111-1111-1111-111111111111', NULL)", conn);
                    // The row was inserted with NULL for SFLASTMODIFIED, so a DateTime here shows
                    // that the converted database filled in the timestamp itself.
                    Assert.IsType<DateTime>(deleted.ExecuteScalar());
                }
            }
            finally
            {
                // Pooled connections would keep the database attached, and dropping a Firebird
                // database fails while connections are attached to it.
                FbConnection.ClearAllPools();
                layer.DropDatabase(db);
                Directory.Delete(dir, true);
            }
        }
    }
}
