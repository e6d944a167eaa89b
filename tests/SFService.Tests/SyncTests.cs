/*
 * Runs a two-sided sync between a server database and a client database. Each is held by a Side in
 * its own AppDomain, which keeps their static App state apart. The fixture creates both databases,
 * picks a free loopback port and has the server side host the WCF service. The tests then add or
 * rename items through each side's App and call Sync on the client side, which connects to that
 * port. All tests share one fixture and therefore both databases, so each test uses its own names
 * and checks by containment rather than by exact lists.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using BLL;
using BLL.Config;
using FirebirdSql.Data.FirebirdClient;
using SFService;
using Xunit;

namespace SFService.Tests
{
    /// <summary>
    /// One side of the sync, in its own AppDomain (BLL.App is static): a database created through the
    /// project's own create path on the local Firebird server and made syncable by SFConvert, opened
    /// through BLL.App. The server side hosts Service1 on 127.0.0.1 as the program's service mode does.
    /// </summary>
    public class Side : MarshalByRefObject
    {
        /// <summary>
        /// CreateDatabase sets these. Reopen reads dir, and host is set only on the server side, by
        /// Host.
        /// </summary>
        private string db, dir;
        private ServiceHost host;
        /// <summary>
        /// Kept from the last Sync so that State can report its outcome; State throws if called
        /// before the first Sync.
        /// </summary>
        private SFClient.Client client;
        private ContactFolder contacts;
        private ApptFolder calendar;

        public void Create(string dir, bool isServer, string networkPassword)
        {
            try { CreateDatabase(dir, isServer, networkPassword); }
            catch (Exception x) { throw new Exception(x.ToString()); } // the Firebird exceptions do not cross AppDomains
        }

        /// <summary>
        /// The steps run in order. The port, data folder and session come first, because App reads
        /// them. Then come the database, roles, conversion and sync setup, then master data, owner
        /// and folders through App, and finally Reopen.
        /// </summary>
        private void CreateDatabase(string dir, bool isServer, string networkPassword)
        {
            db = Path.Combine(dir, isServer ? "SERVER.FDB" : "CLIENT.FDB");
            // The first line starting with RemoteServicePort gives the port: "RemoteServicePort =
            // 3051" splits at '=' into 3051. First throws if the line is missing.
            string conf = File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "fbserver", "firebird.conf")).First(l => l.StartsWith("RemoteServicePort"));
            global::DAL.FirebirdServerDataLayer.DefaulFirebirdPort = int.Parse(conf.Split('=')[1].Trim());
            // Each side has its own data folder, so its session file and App settings never touch
            // the other side's.
            App.SetDataDirManually(dir);
            string user = isServer ? "sf_srv" : "sf_cli";
            LoginSession session = new LoginSession
            {
                DbName = db, DbUserLogin = user, DbUserPassword = "dbpw1", DbMode = App.DatabaseModes.FirebirdServerDB,
                Sf_User = user + "_sf", Sf_Password = "sfpw1", Sf_DbName = db, UserId = "alice", NetworkPassword = networkPassword
            };
            // The session is written first and then reloaded, so App.Instance connects with these
            // database and sync credentials.
            session.WriteSessionNew(App.DataDir + "\\session");
            App.ReloadLoginSession();

            global::DAL.FirebirdServerDataLayer layer = new global::DAL.FirebirdServerDataLayer();
            // A false result stops setup with an exception, which Create passes on as text.
            if (!layer.CreateDatabase(db, user, isServer)) throw new Exception("CreateDatabase failed");
            layer.CreateGartarelRole(db);
            // The users may remain on the server from an earlier run; App then creates them not again.
            layer.AddUserToGartarelRole(db, user);
            layer.AddUserToGartarelRole(db, user + "_sf");
            // The sync tables, triggers and procedures, made as the server admin's conversion does.
            layer.ConvertStandAloneToServer(db);
            // The first argument is true only for the client side.
            layer.MakeDbSyncFrameworkCompatible(!isServer, db);
            // Confirms that App can reach the new database with the session's credentials before
            // anything is added.
            if (!App.Instance.HasDbAccess) throw new Exception("no database access");
            App.Instance.LoadMasterDataAsync().Wait();
            User owner = ObjectFactory.CreateUser(user, "U", user, user + "@example.org", "secret");
            App.Instance.AddUser(owner).Wait();
            // Both folders are owned by the user just added and are named after the side's
            // database login.
            contacts = (ContactFolder)ObjectFactory.CreateFolder(FolderTypes.ContactFolder, "Contacts " + user, owner);
            App.Instance.AddFolder(contacts).Wait();
            calendar = (ApptFolder)ObjectFactory.CreateFolder(FolderTypes.AppointmentFolder, "Calendar " + user, owner);
            App.Instance.AddFolder(calendar).Wait();
            // Reopen reads dir, so it is stored before the call.
            this.dir = dir;
            Reopen();
        }

        /// <summary>Drops the cached App and reads everything back from the database.</summary>
        private void Reopen()
        {
            App.DisconnectDatabase();
            App.SetDataDirManually(dir);
            App.Instance.LoadMasterDataAsync().Wait();
            // The folders are looked up again by OID so that later additions go to objects of the
            // fresh App. This requires that Create has run.
            contacts = (ContactFolder)App.Instance.GetFolderById(contacts.OID);
            calendar = (ApptFolder)App.Instance.GetFolderById(calendar.OID);
        }

        /// <summary>
        /// Only the server side calls this. Security is off, and every size and quota is raised to
        /// int.MaxValue so that large sync messages fit within the binding's limits.
        /// </summary>
        public void Host(int port)
        {
            NetTcpBinding binding = new NetTcpBinding(SecurityMode.None);
            binding.MaxReceivedMessageSize = int.MaxValue;
            binding.MaxBufferSize = int.MaxValue;
            binding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
            binding.ReaderQuotas.MaxArrayLength = int.MaxValue;
            host = new ServiceHost(typeof(Service1));
            host.AddServiceEndpoint(typeof(IService1), binding, "net.tcp://127.0.0.1:" + port + "/");
            host.Open();
            System.Transactions.Transaction.Current = null; // Mono's Open leaves an ambient transaction behind
        }

        public bool Sync(int port, string networkPassword)
        {
            // The password is set on the live session before the client is built, so each call can
            // try a different one, as the refused-password test does.
            App.LoginSession.NetworkPassword = networkPassword;
            client = new SFClient.Client("127.0.0.1", port, App.GetSfConnectionString());
            return client.Sync();
        }

        public string State { get { return client.ClientState.ToString(); } }

        /// <summary>
        /// Adds a contact with the given last name to the side's contact folder, and an appointment
        /// "&lt;name&gt; meeting" from 9 to 10 today to its calendar with no categories. It then
        /// reloads so the side sees what was stored.
        /// </summary>
        public void AddContactAndAppointment(string name)
        {
            FolderContactItem contact = ObjectFactory.CreateFolderContactItem();
            contact.Firstname = "Carla";
            contact.Lastname = name;
            App.Instance.AddContact(contact).Wait();
            App.Instance.AddContactToFolder(contact, contacts).Wait();
            FolderApptItem appt = ObjectFactory.CreateFolderApptItem();
            appt.Subject = name + " meeting";
            appt.Start = DateTime.Today.AddHours(9);
            appt.End = DateTime.Today.AddHours(10);
            appt.DesiredFolderIds = calendar.OidString;
            appt.DesiredCatIds = "";
            App.Instance.AddAppointment(appt).Wait();
            Reopen();
        }

        public void RenameContact(string name, string newName)
        {
            Reopen(); // to see what the sync brought
            // Searches the contacts of every contact folder, so a contact that the sync placed in
            // another folder is found too. First throws if no contact has that last name.
            FolderContactItem contact = App.Instance.GetContacts(App.Instance.GetFolders().OfType<ContactFolder>().Select(f => f.OidString)).First(c => c.Lastname == name);
            contact.Lastname = newName;
            App.Instance.SaveObject(contact).Wait();
            Reopen();
        }

        /// <summary>The last names of the contacts and the subjects of the appointments stored in the database.</summary>
        public string[] Stored()
        {
            // Reads straight from the database through App's default connection string, bypassing
            // App's cache.
            using (FbConnection conn = new FbConnection(App.GetDefaultConnectionString()))
            {
                conn.Open();
                // UNION ALL keeps duplicates and puts last names and subjects in one column, so a
                // contact "Server" and an appointment "Server meeting" both appear.
                FbCommand cmd = new FbCommand("SELECT \"Lastname\" FROM \"FolderContactItem\" UNION ALL SELECT i.\"Subject\" FROM \"FolderItem\" i JOIN \"FolderApptItem\" a ON a.OID = i.OID", conn);
                using (FbDataReader reader = cmd.ExecuteReader())
                {
                    var result = new System.Collections.Generic.List<string>();
                    while (reader.Read()) result.Add(reader.GetString(0));
                    return result.ToArray();
                }
            }
        }

        public void Close()
        {
            // Only the server side has a host to close.
            if (host != null) host.Close();
        }
    }

    public class SyncFixture : IDisposable
    {
        public readonly Side Server, Client;
        public readonly int Port;

        /// <summary>
        /// xUnit builds this once for all tests of SyncTests; each fixture gets a fresh temp folder
        /// with server and client subfolders.
        /// </summary>
        public SyncFixture()
        {
            string dir = Path.Combine(Path.GetTempPath(), "sf-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "server"));
            Directory.CreateDirectory(Path.Combine(dir, "client"));
            // The server process (user firebird) writes the database files into these folders.
            Process.Start("chmod", "-R 777 " + dir).WaitForExit();
            // Both domains exist before either database is created.
            Server = NewSide("server");
            Client = NewSide("client");
            // Both sides use the network password "net", which the tests pass to Sync.
            Server.Create(Path.Combine(dir, "server"), true, "net");
            Client.Create(Path.Combine(dir, "client"), false, "net");
            // Port 0 lets the system pick a free port, which is released before the server side
            // hosts on it.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            Port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            Server.Host(Port);
        }

        private static Side NewSide(string name)
        {
            // Copying SetupInformation gives the new domain the test host's base directory and
            // configuration, so Side and its dependencies resolve from there.
            AppDomain domain = AppDomain.CreateDomain(name, null, AppDomain.CurrentDomain.SetupInformation);
            return (Side)domain.CreateInstanceAndUnwrap(typeof(Side).Assembly.FullName, typeof(Side).FullName);
        }

        public void Dispose()
        {
            Server.Close();
        }
    }

    public class SyncTests : IClassFixture<SyncFixture>
    {
        private readonly SyncFixture sf;

        public SyncTests(SyncFixture sf)
        {
            this.sf = sf;
        }

        [Fact]
        public void ItemsOfBothSidesMeetAndChangesSyncBack()
        {
            // Each side adds its own items before a single client sync, so that one sync has to
            // carry items in both directions. Subset tolerates items left by other tests.
            sf.Server.AddContactAndAppointment("Server");
            sf.Client.AddContactAndAppointment("Client");
            Assert.True(sf.Client.Sync(sf.Port, "net"), sf.Client.State);
            foreach (Side side in new[] { sf.Server, sf.Client })
                Assert.Subset(new HashSet<string>(side.Stored()), new HashSet<string> { "Client", "Client meeting", "Server", "Server meeting" });

            // The rename happens on the client after the first sync, so the second sync carries an
            // update rather than an insert.
            sf.Client.RenameContact("Client", "Client2");
            Assert.True(sf.Client.Sync(sf.Port, "net"), sf.Client.State);
            Assert.Contains("Client2", sf.Server.Stored());
            Assert.DoesNotContain("Client", sf.Server.Stored());
        }

        [Fact]
        public void ChangedOnBothSidesTheNewerChangeWins()
        {
            sf.Client.AddContactAndAppointment("Both");
            Assert.True(sf.Client.Sync(sf.Port, "net"), sf.Client.State);
            // The server renames first and the client later. The client's change is therefore the
            // newer one and must prevail on both sides.
            sf.Server.RenameContact("Both", "Both older");
            sf.Client.RenameContact("Both", "Both newer");
            Assert.True(sf.Client.Sync(sf.Port, "net"), sf.Client.State);
            Assert.Contains("Both newer", sf.Server.Stored());
            Assert.DoesNotContain("Both older", sf.Client.Stored());
        }

        [Fact]
        public void WrongNetworkPasswordIsRefused()
        {
            // Any password other than the server's "net" must fail the sync and leave the client
            // in the FailureInvalidCredentials state.
            Assert.False(sf.Client.Sync(sf.Port, "wrong"));
            Assert.Equal("FailureInvalidCredentials", sf.Client.State);
        }
    }
}
