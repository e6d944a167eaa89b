using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using BLL;
using BLL.Config;
using BLL.Shared;
using SFService.Tests;
using Xunit;

namespace Gartarel.Tests
{
    /// <summary>
    /// Starts the program as AlvaNix does (Gartarel.exe --service) on a server database in the
    /// service's own data folder; a client database (SFService.Tests' Side) syncs with it, and the
    /// server admin's IPC client asks it. Stopping the service as the console's restore and the updater
    /// do (Install.StopAlvaNix: here, without a service manager, by IPC) ends the program.
    /// </summary>
    public class ServiceFixture : IDisposable
    {
        public readonly Side Server, Client;
        public readonly int Port;
        public readonly string DataDir;
        private readonly string dir, clientDir, session, config;
        private readonly string[] kept;
        private readonly Process program;
        private readonly List<AppDomain> domains = new List<AppDomain>();

        public ServiceFixture()
        {
            DataDir = App.GetCreateDataDir(App.DataDirModes.CommonUser);
            dir = DataDir.Replace('\\', '/'); // the Firebird server takes the folder with "/" only
            clientDir = Path.Combine(Path.GetTempPath(), "service-client-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(clientDir);
            Process.Start("chmod", "777 " + dir + " " + clientDir).WaitForExit();
            // A session and settings that the machine's own server had stay aside until the end.
            session = Path.Combine(dir, "session");
            config = Path.Combine(Path.Combine(dir, "Local settings"), "localConfig");
            kept = new[] { session, config }.Where(File.Exists).ToArray();
            foreach (string file in kept)
                File.Move(file, file + ".kept");
            Server = NewSide("server");
            Client = NewSide("client");
            Server.Create(dir, true, "net");
            Client.Create(clientDir, false, "net");

            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            Port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            // The settings the service reads: this machine's address and the sync port.
            Directory.CreateDirectory(Path.GetDirectoryName(config));
            LocalConfig localConfig = LocalConfig.Load(config);
            localConfig.ServerAddress = "127.0.0.1";
            localConfig.ServerPort = Port;
            localConfig.Save(config);

            program = Process.Start(new ProcessStartInfo("mono", "Gartarel.exe --service") { WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory, UseShellExecute = false });
            for (int i = 0; i < 120 && ServerAdmin.IPC.Client.SendMessage(MessageTypes.GetDataDir, "ServerAdmin") == null; i++)
                System.Threading.Thread.Sleep(500); // until its IPC host answers
        }

        private Side NewSide(string name)
        {
            AppDomain domain = AppDomain.CreateDomain(name, null, AppDomain.CurrentDomain.SetupInformation);
            domains.Add(domain);
            return (Side)domain.CreateInstanceAndUnwrap(typeof(Side).Assembly.FullName, typeof(Side).FullName);
        }

        public void Dispose()
        {
            Exception error = null;
            bool ended = BLL.Utilities.Install.StopAlvaNix(ref error) && program.WaitForExit(30000);
            if (!ended) program.Kill();
            foreach (AppDomain domain in domains)
                domain.DoCallBack(FirebirdSql.Data.FirebirdClient.FbConnection.ClearAllPools); // their database files are deleted below
            foreach (string file in new[] { session, config, Path.Combine(dir, "SERVER.FDB") })
                File.Delete(file);
            foreach (string file in kept)
                File.Move(file + ".kept", file);
            Directory.Delete(clientDir, true);
            Assert.True(ended, "the service mode did not end on the stop");
        }
    }

    [Collection("program")]
    public partial class ServiceTests : IClassFixture<ServiceFixture>
    {
        private readonly ServiceFixture sf;

        public ServiceTests(ServiceFixture sf)
        {
            this.sf = sf;
        }

        [Fact]
        public void ClientSyncsWithTheServiceModeBothWays()
        {
            sf.Server.AddContactAndAppointment("Server");
            sf.Client.AddContactAndAppointment("Client");
            Assert.True(sf.Client.Sync(sf.Port, "net"), sf.Client.State);
            Assert.Contains("Client", sf.Server.Stored());
            Assert.Contains("Server", sf.Client.Stored());
        }

        [Fact]
        public void ServerAdminGetsDataDirAndPartnersOverIpc()
        {
            Assert.True(sf.Client.Sync(sf.Port, "net"), sf.Client.State);
            Assert.Equal(sf.DataDir, ServerAdmin.IPC.Client.SendMessage(MessageTypes.GetDataDir, "ServerAdmin"));
            BindingList<PartnershipInfo> partners = (BindingList<PartnershipInfo>)ServerAdmin.IPC.Client.SendMessage(MessageTypes.GetClientList, "localhost");
            Assert.Single(partners);
        }
    }
}
