/*
 * Runs the service-mode IPC host in its own AppDomain and sends it a data-folder request from the
 * admin client in the test's domain. It then stops a service object in a third domain and checks
 * the messages the host recorded. Runner is created inside each domain and reached through a
 * remoting proxy, so its host and its Received list live in the domain that created them. StopHost
 * runs in finally so the host's channel is closed even when sending fails.
 */
using System;
using System.Collections.Generic;
using AlvaNix.IPC;
using BLL.Shared;
using Xunit;

namespace AlvaNix.Tests
{
    /// <summary>
    /// The IPC host of the service mode (013 ServerHost) answers the server admin's client (016)
    /// and receives AlvaNix's Close when the service stops. Host, service and admin each run in
    /// their own AppDomain, as in their own processes (one IPC channel each).
    /// </summary>
    public class IpcTests
    {
        /// <summary>
        /// Exposes the protected OnStop so the test can run the service's stop path, which the test
        /// expects to send Close to the host.
        /// </summary>
        private class StoppableAlvaNix : AlvaNix
        {
            public void Stop() { OnStop(); }
        }

        public class Runner : MarshalByRefObject
        {
            private ServerHost host;
            public List<string> Received = new List<string>();

            public bool StartHost()
            {
                host = new ServerHost();
                host.messageReceived += (message, value) =>
                {
                    Received.Add(message + " " + value);
                    // Each message is recorded as "type value"; only GetDataDir gets a non-null
                    // reply, which the admin's SendMessage returns.
                    return message == MessageTypes.GetDataDir ? "/tmp/data" : null;
                };
                return host.connected;
            }

            public string[] StopHost()
            {
                host.stop();
                return Received.ToArray();
            }

            public void StopService()
            {
                new StoppableAlvaNix().Stop();
            }
        }

        private static Runner InDomain(string name)
        {
            AppDomain domain = AppDomain.CreateDomain(name, null, AppDomain.CurrentDomain.SetupInformation);
            return (Runner)domain.CreateInstanceAndUnwrap(typeof(Runner).Assembly.FullName, typeof(Runner).FullName);
        }

        [Fact]
        public void HostAnswersAdminAndReceivesCloseFromService()
        {
            Runner program = InDomain("program");
            Assert.True(program.StartHost());
            object dataDir;
            string[] received;
            try
            {
                dataDir = ServerAdmin.IPC.Client.SendMessage(MessageTypes.GetDataDir, "ServerAdmin");
                InDomain("service").StopService();
            }
            finally
            {
                received = program.StopHost();
            }
            Assert.Equal("/tmp/data", dataDir);
            Assert.Equal(new[] { "GetDataDir ServerAdmin", "Close AlvaNix" }, received);
        }
    }
}
