// Stand-in for Microsoft Sync Framework (Sync Services for ADO.NET), namespace Microsoft.Synchronization.Data:
// the session, anchor, metadata, context and statistics types. Holds only the members this project calls.
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace Microsoft.Synchronization.Data
{
    /// <summary>An anchor: the serialized value returned by a new-anchor command. Empty when never set.</summary>
    [DataContract]
    public class SyncAnchor
    {
        /// <summary>Stands for an empty anchor in the commands, so the first run selects every row.</summary>
        internal static readonly DateTime EmptyValue = new DateTime(1900, 1, 1);

        public SyncAnchor() { }

        public SyncAnchor(byte[] anchor) { Anchor = anchor; }

        [DataMember]
        public byte[] Anchor { get; set; }

        internal static SyncAnchor FromValue(object value)
        {
            if (value == null || value == DBNull.Value) return new SyncAnchor();
            using (MemoryStream stream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(stream, value);
                return new SyncAnchor(stream.ToArray());
            }
        }

        internal static object ValueOf(SyncAnchor anchor)
        {
            if (anchor == null || anchor.Anchor == null || anchor.Anchor.Length == 0) return EmptyValue;
            using (MemoryStream stream = new MemoryStream(anchor.Anchor))
                return new BinaryFormatter().Deserialize(stream);
        }
    }

    [DataContract]
    public class SyncSession
    {
        [DataMember]
        public Guid ClientId { get; set; }

        /// <summary>The value the commands receive as @sync_client_id_hash.</summary>
        public int ClientIdHash { get { return ClientId.GetHashCode(); } }
    }

    [DataContract]
    public class SyncTableMetadata
    {
        public SyncTableMetadata() { }

        public SyncTableMetadata(string tableName) { TableName = tableName; }

        [DataMember]
        public string TableName { get; set; }

        [DataMember]
        public SyncAnchor LastReceivedAnchor { get; set; }

        [DataMember]
        public SyncAnchor LastSentAnchor { get; set; }
    }

    [DataContract]
    public class SyncGroupMetadata
    {
        public SyncGroupMetadata() { TablesMetadata = new Collection<SyncTableMetadata>(); }

        [DataMember]
        public Collection<SyncTableMetadata> TablesMetadata { get; set; }

        [DataMember]
        public SyncAnchor NewAnchor { get; set; }

        [DataMember]
        public int BatchCount { get; set; }
    }

    /// <summary>What one provider call hands back: the selected changes, the new anchor and the counts.</summary>
    [DataContract]
    public class SyncContext
    {
        [DataMember]
        public DataSet DataSet { get; set; }

        [DataMember]
        public SyncAnchor NewAnchor { get; set; }

        [DataMember]
        public int OriginatorId { get; set; }

        [DataMember]
        public int TotalChanges { get; set; }

        [DataMember]
        public int TotalChangesFailed { get; set; }
    }

    /// <summary>The tables' column schemas (empty tables).</summary>
    [DataContract]
    public class SyncSchema
    {
        [DataMember]
        public DataSet SchemaDataSet { get; set; }
    }

    [DataContract]
    public class SyncServerInfo
    {
        [DataMember]
        public Collection<string> TableNames { get; set; }
    }

    public class SyncTable
    {
        public SyncTable(string tableName) { TableName = tableName; }

        public string TableName { get; set; }
    }

    public class SyncStatistics
    {
        public DateTime SyncStartTime { get; set; }
        public DateTime SyncCompleteTime { get; set; }
        public int TotalChangesUploaded { get; set; }
        public int UploadChangesApplied { get; set; }
        public int UploadChangesFailed { get; set; }
        public int TotalChangesDownloaded { get; set; }
        public int DownloadChangesApplied { get; set; }
        public int DownloadChangesFailed { get; set; }
    }
}
