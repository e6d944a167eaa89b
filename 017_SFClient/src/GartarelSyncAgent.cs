using System;
using Microsoft.Synchronization;
using Microsoft.Synchronization.Data;
using Microsoft.Synchronization.Data.Server;

namespace SFClient
{
    /// <summary>
    /// The agent of one sync run: the local Firebird database through FirebirdClientSyncProvider, the
    /// server through the WCF service client, over every table the client provider holds an adapter for.
    /// </summary>
    class GartarelSyncAgent : SyncAgent
    {
        public event EventHandler<SyncProgressEventArgs> SyncProgressChanged;

        public GartarelSyncAgent(WCFTest.Service1Client wcfClient, string connStr)
        {
            FirebirdClientSyncProvider clientProvider = new FirebirdClientSyncProvider(connStr);
            clientProvider.SyncProgressChanged += new EventHandler<SyncProgressEventArgs>(clientProvider_SyncProgressChanged);
            this.LocalProvider = clientProvider;
            this.RemoteProvider = new ServerSyncProviderProxy(wcfClient);
            foreach (SyncAdapter adapter in clientProvider.SyncAdapters)
            {
                this.Configuration.SyncTables.Add(new SyncTable(adapter.TableName));
            }
        }

        private void clientProvider_SyncProgressChanged(object sender, SyncProgressEventArgs e)
        {
            if (SyncProgressChanged != null)
                SyncProgressChanged(this, e);
        }
    }
}
