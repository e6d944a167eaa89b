// Stand-in for Microsoft Sync Framework (Sync Services for ADO.NET), namespace Microsoft.Synchronization.Data:
// the client and server provider bases and the proxy that reaches a server provider through a service
// client. Holds only the members this project calls.
using System;
using System.Data;
using System.Reflection;

namespace Microsoft.Synchronization.Data
{
    /// <summary>The client store: its id, per-table anchors, a transaction, and the changes in and out.</summary>
    public abstract class ClientSyncProvider : IDisposable
    {
        public abstract Guid ClientId { get; set; }
        public abstract SyncContext ApplyChanges(SyncGroupMetadata groupMetadata, DataSet dataSet, SyncSession syncSession);
        public abstract SyncContext GetChanges(SyncGroupMetadata groupMetadata, SyncSession syncSession);
        public abstract void CreateSchema(SyncTable syncTable, SyncSchema syncSchema);
        public abstract SyncAnchor GetTableReceivedAnchor(string tableName);
        public abstract SyncAnchor GetTableSentAnchor(string tableName);
        public abstract void SetTableReceivedAnchor(string tableName, SyncAnchor anchor);
        public abstract void SetTableSentAnchor(string tableName, SyncAnchor anchor);
        public abstract void BeginTransaction(SyncSession syncSession);
        public abstract void EndTransaction(bool commit, SyncSession syncSession);
        public abstract void Dispose();
    }

    /// <summary>The server store as the agent sees it.</summary>
    public abstract class ServerSyncProvider : IDisposable
    {
        public abstract SyncContext ApplyChanges(SyncGroupMetadata groupMetadata, DataSet dataSet, SyncSession syncSession);
        public abstract SyncContext GetChanges(SyncGroupMetadata groupMetadata, SyncSession syncSession);
        public virtual void Dispose() { }
    }

    /// <summary>
    /// A server provider behind a service client (e.g. a WCF proxy): its ApplyChanges and GetChanges
    /// methods of the same signature are called.
    /// </summary>
    public class ServerSyncProviderProxy : ServerSyncProvider
    {
        private readonly object serviceProxy;

        public ServerSyncProviderProxy(object serviceProxy)
        {
            if (serviceProxy == null) throw new ArgumentNullException("serviceProxy");
            this.serviceProxy = serviceProxy;
        }

        public override SyncContext ApplyChanges(SyncGroupMetadata groupMetadata, DataSet dataSet, SyncSession syncSession)
        {
            return (SyncContext)Call("ApplyChanges", groupMetadata, dataSet, syncSession);
        }

        public override SyncContext GetChanges(SyncGroupMetadata groupMetadata, SyncSession syncSession)
        {
            return (SyncContext)Call("GetChanges", groupMetadata, syncSession);
        }

        private object Call(string method, params object[] args)
        {
            try
            {
                return serviceProxy.GetType().GetMethod(method).Invoke(serviceProxy, args);
            }
            catch (TargetInvocationException x)
            {
                throw x.InnerException;
            }
        }
    }
}

namespace Microsoft.Synchronization
{
    using System.Collections.ObjectModel;
    using Microsoft.Synchronization.Data;

    public class SyncConfiguration
    {
        public SyncConfiguration() { SyncTables = new Collection<SyncTable>(); }

        public Collection<SyncTable> SyncTables { get; private set; }
    }

    /// <summary>
    /// Runs a bidirectional session over the configured tables: the client's changes since its sent
    /// anchors go up and are applied on the server, then the server's changes since the client's
    /// received anchors come down and are applied on the client (which stores the received anchors).
    /// </summary>
    public class SyncAgent
    {
        public SyncAgent() { Configuration = new SyncConfiguration(); }

        public ClientSyncProvider LocalProvider { get; set; }
        public ServerSyncProvider RemoteProvider { get; set; }
        public SyncConfiguration Configuration { get; private set; }

        public SyncStatistics Synchronize()
        {
            SyncStatistics stats = new SyncStatistics();
            stats.SyncStartTime = DateTime.Now;
            SyncSession session = new SyncSession();
            session.ClientId = LocalProvider.ClientId;

            SyncGroupMetadata group = new SyncGroupMetadata();
            LocalProvider.BeginTransaction(session);
            try
            {
                foreach (SyncTable table in Configuration.SyncTables)
                {
                    SyncTableMetadata meta = new SyncTableMetadata(table.TableName);
                    meta.LastReceivedAnchor = LocalProvider.GetTableReceivedAnchor(table.TableName);
                    meta.LastSentAnchor = LocalProvider.GetTableSentAnchor(table.TableName);
                    group.TablesMetadata.Add(meta);
                }
            }
            finally
            {
                LocalProvider.EndTransaction(true, session);
            }

            // Upload
            SyncContext local = LocalProvider.GetChanges(group, session);
            stats.TotalChangesUploaded = local.TotalChanges;
            group.NewAnchor = local.NewAnchor;
            SyncContext remote = RemoteProvider.ApplyChanges(group, local.DataSet, session);
            // An answer without the anchor it was applied under is a failed call.
            if (remote == null || remote.NewAnchor == null)
                throw new InvalidOperationException("The server could not apply the client's changes.");
            stats.UploadChangesFailed = remote.TotalChangesFailed;
            stats.UploadChangesApplied = stats.TotalChangesUploaded - stats.UploadChangesFailed;
            bool commit = false;
            LocalProvider.BeginTransaction(session);
            try
            {
                foreach (SyncTableMetadata meta in group.TablesMetadata)
                {
                    LocalProvider.SetTableSentAnchor(meta.TableName, local.NewAnchor);
                    meta.LastSentAnchor = local.NewAnchor;
                }
                commit = true;
            }
            finally
            {
                LocalProvider.EndTransaction(commit, session);
            }

            // Download
            group.NewAnchor = null;
            remote = RemoteProvider.GetChanges(group, session);
            if (remote == null || remote.NewAnchor == null)
                throw new InvalidOperationException("The server could not select its changes.");
            stats.TotalChangesDownloaded = remote.TotalChanges;
            group.NewAnchor = remote.NewAnchor;
            group.BatchCount = 1; // the changes come down in one batch
            // The changes and the received anchors are stored in one transaction of the client.
            local = null;
            LocalProvider.BeginTransaction(session);
            try
            {
                local = LocalProvider.ApplyChanges(group, remote.DataSet, session);
            }
            finally
            {
                LocalProvider.EndTransaction(local != null, session);
            }
            if (local == null)
                throw new InvalidOperationException("The client could not apply the server's changes.");
            stats.DownloadChangesFailed = local.TotalChangesFailed;
            stats.DownloadChangesApplied = stats.TotalChangesDownloaded - stats.DownloadChangesFailed;

            stats.SyncCompleteTime = DateTime.Now;
            return stats;
        }
    }
}
