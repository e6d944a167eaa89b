using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using BLL.Config;
using FirebirdSql.Data.FirebirdClient;
using Xunit;

namespace ServerAdmin.Tests
{
    /// <summary>
    /// README "Server setup", step 6: a desktop program's data folder made by first-run.csx (in a temporary
    /// XDG_CONFIG_HOME) becomes a sync client with sync-client.csx, both run by Mono's csharp shell.
    /// </summary>
    public class SyncClientScriptTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "syncclient-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            FbConnection.ClearAllPools();
            Directory.Delete(root, true);
        }

        private void Run(string part, string script)
        {
            ProcessStartInfo start = new ProcessStartInfo("csharp", "-r:BLL.dll -r:System.Windows.Forms.dll \"" + Path.Combine(SyncTests.SyncServer.RepoRoot, part, script) + "\"")
            {
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory, UseShellExecute = false
            };
            start.EnvironmentVariables["XDG_CONFIG_HOME"] = root;
            using (Process shell = Process.Start(start))
                Assert.True(shell.WaitForExit(300000), script);
        }

        [Fact]
        public void TheSessionsDatabaseUserReadsTheSyncStatistics()
        {
            string dir = Path.Combine(root, "talbelio", "Gartarel", BLL.Constants.ShortVersion);
            Directory.CreateDirectory(dir);
            Process.Start("chmod", "-R 777 " + root).WaitForExit(); // the Firebird server writes the database there
            Run("010_Gartarel", "first-run.csx");
            Run("016_ServerAdmin", "sync-client.csx");

            // The program's sync statistics (the alert after a sync) read SYNCSTATS as the session's database user.
            LoginSession session = LoginSession.ReadSessionFromFile(Path.Combine(dir, "session"));
            string conf = File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "fbserver", "firebird.conf")).First(l => l.StartsWith("RemoteServicePort"));
            global::DAL.FirebirdServerDataLayer.DefaulFirebirdPort = int.Parse(conf.Split('=')[1].Trim());
            using (FbConnection con = new FbConnection(session.DbConnectionString))
            {
                con.Open();
                Assert.NotEqual(0, Convert.ToInt32(new FbCommand("SELECT COUNT(*) FROM SYNCSTATS", con).ExecuteScalar()));
            }
        }
    }
}
