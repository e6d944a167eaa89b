using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using BLL;
using BLL.Config;
using Xunit;

namespace GartarelUpdater.Tests
{
    /// <summary>
    /// The updater program, started as its own process, upgrades the 9.1 data folder of the user
    /// (under a temporary XDG_CONFIG_HOME) into the current version's folder; the main program's
    /// login then works on the result.
    /// </summary>
    [Collection("data root")]
    public class UpgradeTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "upg-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            App.DisconnectDatabase();
            Directory.Delete(root, true);
        }

        [Fact]
        public void OlderUserDataIsUpgradedAndTheProgramLogsInOnTheResult()
        {
            string dataRoot = Path.Combine(root, "talbelio", "Gartarel");
            string oldDir = Path.Combine(dataRoot, "9.1");
            string newDir = Path.Combine(dataRoot, Constants.ShortVersion);
            Directory.CreateDirectory(Path.Combine(oldDir, "Local settings"));
            Directory.CreateDirectory(newDir);
            // The Firebird server (user firebird) writes the database files into these folders.
            Process.Start("chmod", "-R 777 " + root).WaitForExit();
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", root);
            string conf = File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "fbserver", "firebird.conf")).First(l => l.StartsWith("RemoteServicePort"));
            global::DAL.FirebirdServerDataLayer.DefaulFirebirdPort = int.Parse(conf.Split('=')[1].Trim());

            // The 9.1 folder of a sync client: session, local settings and a database with the user alice, made
            // syncable afterwards (the rows made before have no SFLASTMODIFIED).
            string oldDb = Path.Combine(oldDir, "PIMUSER_91.FDB");
            App.SetDataDirManually(oldDir);
            new LoginSession { DbName = oldDb, DbUserLogin = "upd_test", DbUserPassword = "dbpw1", DbMode = App.DatabaseModes.FirebirdServerDB, Sf_User = "upd_sf", Sf_Password = "sfpw1", Sf_DbName = oldDb, NetworkPassword = "net" }
                .WriteSessionNew(Path.Combine(oldDir, "session"));
            new LocalConfig { BackupDir = Path.Combine(root, "backup", "9.1"), SyncWithServer = true }.Save(Path.Combine(oldDir, "Local settings", "localConfig"));
            App.ReloadLoginSession();
            global::DAL.FirebirdServerDataLayer layer = new global::DAL.FirebirdServerDataLayer();
            Assert.True(layer.CreateDatabase(oldDb, "upd_test", false));
            layer.CreateGartarelRole(oldDb);
            layer.GrantAllTo("PIMEROROLE", oldDb);
            Assert.True(App.Instance.HasDbAccess);
            App.Instance.LoadMasterDataAsync().Wait();
            App.Instance.AddUser(ObjectFactory.CreateUser("Alice", "A", "alice", "alice@example.org", "secret")).Wait();
            App.DisconnectDatabase();
            layer.MakeDbSyncFrameworkCompatible(true, oldDb);

            ProcessStartInfo start = new ProcessStartInfo("mono", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GartarelUpdater.exe")) { UseShellExecute = false };
            using (Process updater = Process.Start(start))
            {
                Assert.True(updater.WaitForExit(180000), "the updater did not finish");
                Assert.Equal(0, updater.ExitCode);
            }

            // The main program's start (010 Program): the user's data folder, its database, login.
            App.DataDirMode = App.DataDirModes.WindowsUser;
            App.DatabaseMode = App.DatabaseModes.FirebirdServerDB;
            App.ReloadLoginSession();
            Assert.True(App.LoginSession.DbName.StartsWith(newDir), App.LoginSession.DbName);
            Assert.Equal(new[] { "dbpw1", "upd_sf", "sfpw1" }, new[] { App.LoginSession.DbUserPassword, App.LoginSession.Sf_User, App.LoginSession.Sf_Password });
            Assert.True(App.Instance.HasDbAccess);
            App.Instance.LoadMasterDataAsync().Wait();
            App.Instance.Login("alice", "secret");
            Assert.Equal("alice", App.Instance.GetActingUser(true).Login);
            Assert.Equal(Path.Combine(root, "backup", Constants.ShortVersion), App.Instance.CurrentLocalConfig.BackupDir);
        }
    }
}
