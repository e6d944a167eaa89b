// Stand-in for Microsoft Sync Framework (Sync Services for ADO.NET), namespace Microsoft.Synchronization.Data:
// the providers' events, conflicts and exceptions. Holds only the members this project calls.
using System;
using System.Data;

namespace Microsoft.Synchronization.Data
{
    public enum ConflictType
    {
        ErrorsOccurred,
        ClientInsertServerInsert,
        ClientUpdateServerUpdate,
        ClientUpdateServerDelete,
        ClientDeleteServerUpdate
    }

    /// <summary>
    /// Only Continue and RetryWithForceWrite exist in this stub, unlike the Sync Framework enum,
    /// which also has RetryApplyingRow and RetryNextSync.
    /// </summary>
    public enum ApplyAction
    {
        Continue,
        RetryWithForceWrite
    }

    public class SyncConflict
    {
        public ConflictType ConflictType { get; set; }
        /// <summary>The incoming row (one row).</summary>
        public DataTable ClientChange { get; set; }
        /// <summary>The stored row it collides with, or null when there is none.</summary>
        public DataTable ServerChange { get; set; }
        public string ErrorMessage { get; set; }
    }

    public class ApplyChangeFailedEventArgs : EventArgs
    {
        public ApplyChangeFailedEventArgs(SyncConflict conflict, SyncContext context, Exception error, IDbConnection connection, IDbTransaction transaction)
        {
            Conflict = conflict;
            Context = context;
            Error = error;
            Connection = connection;
            Transaction = transaction;
            Action = ApplyAction.Continue;
        }

        public SyncConflict Conflict { get; private set; }
        public SyncContext Context { get; private set; }
        public Exception Error { get; private set; }
        public IDbConnection Connection { get; private set; }
        public IDbTransaction Transaction { get; private set; }
        public ApplyAction Action { get; set; }
    }

    public class ApplyingChangesEventArgs : EventArgs
    {
        public ApplyingChangesEventArgs(SyncGroupMetadata groupMetadata, DataSet changes, SyncContext context, IDbConnection connection)
        {
            GroupMetadata = groupMetadata;
            Changes = changes;
            Context = context;
            Connection = connection;
        }

        public SyncGroupMetadata GroupMetadata { get; private set; }
        public DataSet Changes { get; private set; }
        public SyncContext Context { get; private set; }
        public IDbConnection Connection { get; private set; }
        /// <summary>A handler may hand in a transaction; the changes are then applied in it and it is not committed.</summary>
        public IDbTransaction Transaction { get; set; }
    }

    public class ChangesAppliedEventArgs : EventArgs
    {
        public ChangesAppliedEventArgs(SyncGroupMetadata groupMetadata, SyncContext context)
        {
            GroupMetadata = groupMetadata;
            Context = context;
        }

        public SyncGroupMetadata GroupMetadata { get; private set; }
        public SyncContext Context { get; private set; }
    }

    public class ChangesSelectedEventArgs : EventArgs
    {
        public ChangesSelectedEventArgs(SyncGroupMetadata groupMetadata, SyncContext context)
        {
            GroupMetadata = groupMetadata;
            Context = context;
        }

        public SyncGroupMetadata GroupMetadata { get; private set; }
        public SyncContext Context { get; private set; }
    }

    /// <summary>
    /// This stub holds three stages; the Sync Framework enum names more, such as the
    /// schema-creating and metadata stages.
    /// </summary>
    public enum SyncStage
    {
        ReadingSchema,
        SelectingChanges,
        ApplyingChanges
    }

    /// <summary>A command names an @sync_ parameter that the session has no value for.</summary>
    public class SessionVariableException : Exception
    {
        public SessionVariableException(IDataParameter parameter, SyncStage syncStage, string syncSource)
            : base("The session has no value for the parameter " + parameter.ParameterName + ".")
        {
            Parameter = parameter;
            SyncStage = syncStage;
            SyncSource = syncSource;
        }

        public IDataParameter Parameter { get; private set; }
        public SyncStage SyncStage { get; private set; }
        public string SyncSource { get; private set; }
    }
}
