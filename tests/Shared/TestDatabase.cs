using System;
using System.IO;
using System.Linq;
using BLL;
using BLL.Config;
using Xunit;

namespace TestSupport
{
    /// <summary>
    /// A database made through BLL's own create path on the Firebird server of this machine (the port of the
    /// fbserver/firebird.conf beside the tests), named by a session in App.DataDir, with the user alice
    /// (password "secret") logged in.
    /// </summary>
    public static class TestDatabase
    {
        public static User CreateWithAlice(string db, string dbUser)
        {
            string conf = File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "fbserver", "firebird.conf")).First(l => l.StartsWith("RemoteServicePort"));
            global::DAL.FirebirdServerDataLayer.DefaulFirebirdPort = int.Parse(conf.Split('=')[1].Trim());
            new LoginSession
            {
                DbName = db, DbUserLogin = dbUser, DbUserPassword = "dbpw1", DbMode = App.DatabaseModes.FirebirdServerDB,
                Sf_User = dbUser + "_sf", Sf_Password = "sfpw1", Sf_DbName = db, UserId = "alice", NetworkPassword = "net"
            }.WriteSessionNew(App.DataDir + "\\session");
            App.ReloadLoginSession();
            global::DAL.FirebirdServerDataLayer layer = new global::DAL.FirebirdServerDataLayer();
            Assert.True(layer.CreateDatabase(db, dbUser, true));
            layer.CreateGartarelRole(db);
            layer.GrantAllTo("PIMEROROLE", db);
            App.Instance.LoadMasterDataAsync().Wait();
            User alice = ObjectFactory.CreateUser("Alice", "A", "alice", "alice@example.org", "secret");
            App.Instance.AddUser(alice).Wait();
            App.Instance.Login("alice", "secret");
            return alice;
        }
    }
}
