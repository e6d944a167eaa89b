// Stand-in for Microsoft Sync Framework (Sync Services for ADO.NET), namespace Microsoft.Synchronization.Data.Server:
// DbServerSyncProvider, SyncAdapter and SyncAdapterCollection. The provider runs the adapters' commands
// on its connection: the incremental selects (inserts, updates, deletes between the last and the new
// anchor) and the insert/update/delete commands, with conflicts settled by the ApplyChangeFailed
// handlers. Holds only the members this project calls.
using System;
using System.Collections.ObjectModel;
using System.Data;

namespace Microsoft.Synchronization.Data.Server
{
    /// <summary>The commands of one table. A parameter @X takes the value of the change row's column X;
    /// @sync_… parameters take the session's values.</summary>
    public class SyncAdapter
    {
        public string TableName { get; set; }
        public IDbCommand InsertCommand { get; set; }
        public IDbCommand UpdateCommand { get; set; }
        public IDbCommand DeleteCommand { get; set; }
        public IDbCommand SelectConflictUpdatedRowsCommand { get; set; }
        public IDbCommand SelectConflictDeletedRowsCommand { get; set; }
        public IDbCommand SelectIncrementalInsertsCommand { get; set; }
        public IDbCommand SelectIncrementalUpdatesCommand { get; set; }
        public IDbCommand SelectIncrementalDeletesCommand { get; set; }
    }

    public class SyncAdapterCollection : Collection<SyncAdapter>
    {
    }

    public class DbServerSyncProvider : ServerSyncProvider
    {
        public DbServerSyncProvider()
        {
            SyncAdapters = new SyncAdapterCollection();
        }

        public IDbConnection Connection { get; set; }
        public IDbCommand SelectNewAnchorCommand { get; set; }
        public int BatchSize { get; set; }
        public SyncAdapterCollection SyncAdapters { get; private set; }

        public event EventHandler<ApplyChangeFailedEventArgs> ApplyChangeFailed;
        public event EventHandler<ApplyingChangesEventArgs> ApplyingChanges;
        public event EventHandler<ChangesAppliedEventArgs> ChangesApplied;
        public event EventHandler<ChangesSelectedEventArgs> ChangesSelected;

        /// <summary>The values of one command run: the session's and the table's.</summary>
        private class Values
        {
            public SyncSession Session;
            public object LastReceivedAnchor;
            public object NewReceivedAnchor;
            public bool ForceWrite;
            public DataRow Row;
            public DataRowVersion Version;
            public SyncStage Stage;
        }

        public override SyncContext GetChanges(SyncGroupMetadata groupMetadata, SyncSession syncSession)
        {
            SyncContext context = new SyncContext();
            context.DataSet = new DataSet();
            context.OriginatorId = syncSession.ClientIdHash;
            bool opened = OpenConnection();
            IDbTransaction transaction = Connection.BeginTransaction();
            try
            {
                Values values = new Values { Session = syncSession, Stage = SyncStage.SelectingChanges };
                values.LastReceivedAnchor = groupMetadata.TablesMetadata.Count > 0 ? SyncAnchor.ValueOf(groupMetadata.TablesMetadata[0].LastReceivedAnchor) : SyncAnchor.EmptyValue;
                SelectNewAnchorCommand.Connection = Connection;
                SelectNewAnchorCommand.Transaction = transaction;
                Bind(SelectNewAnchorCommand, values);
                SelectNewAnchorCommand.ExecuteNonQuery();
                object newAnchor = Output(SelectNewAnchorCommand, "sync_new_received_anchor");
                object batchCount = Output(SelectNewAnchorCommand, "sync_batch_count");
                // The batch count is only passed on in the metadata. Every change between the two
                // anchors is selected in this one call, while the Sync Framework provider, when
                // BatchSize is set, sends one batch per call up to @sync_max_received_anchor.
                groupMetadata.BatchCount = batchCount is int ? (int)batchCount : 1;
                context.NewAnchor = SyncAnchor.FromValue(newAnchor);
                groupMetadata.NewAnchor = context.NewAnchor;
                values.NewReceivedAnchor = newAnchor;

                foreach (SyncAdapter adapter in SyncAdapters)
                {
                    SyncTableMetadata meta = FindTable(groupMetadata, adapter.TableName);
                    if (meta == null) continue;
                    values.LastReceivedAnchor = SyncAnchor.ValueOf(meta.LastReceivedAnchor);
                    DataTable table = new DataTable(adapter.TableName);
                    Select(adapter.SelectIncrementalInsertsCommand, values, transaction, table, DataRowState.Added);
                    Select(adapter.SelectIncrementalUpdatesCommand, values, transaction, table, DataRowState.Modified);
                    Select(adapter.SelectIncrementalDeletesCommand, values, transaction, table, DataRowState.Deleted);
                    context.TotalChanges += table.Rows.Count;
                    context.DataSet.Tables.Add(table);
                }
                transaction.Commit();
            }
            catch
            {
                transaction.Rollback();
                throw;
            }
            finally
            {
                if (opened) Connection.Close();
            }
            if (ChangesSelected != null)
                ChangesSelected(this, new ChangesSelectedEventArgs(groupMetadata, context));
            return context;
        }

        public override SyncContext ApplyChanges(SyncGroupMetadata groupMetadata, DataSet dataSet, SyncSession syncSession)
        {
            SyncContext context = new SyncContext();
            context.DataSet = dataSet;
            context.NewAnchor = groupMetadata.NewAnchor;
            context.OriginatorId = syncSession.ClientIdHash;
            if (dataSet == null) return context;
            bool opened = OpenConnection();
            try
            {
                ApplyingChangesEventArgs applying = new ApplyingChangesEventArgs(groupMetadata, dataSet, context, Connection);
                if (ApplyingChanges != null)
                    ApplyingChanges(this, applying);
                IDbTransaction transaction = applying.Transaction ?? Connection.BeginTransaction();
                try
                {
                    foreach (SyncAdapter adapter in SyncAdapters)
                    {
                        DataTable table = dataSet.Tables[adapter.TableName];
                        SyncTableMetadata meta = FindTable(groupMetadata, adapter.TableName);
                        if (table == null) continue;
                        Values values = new Values { Session = syncSession, Stage = SyncStage.ApplyingChanges };
                        values.LastReceivedAnchor = SyncAnchor.ValueOf(meta != null ? meta.LastReceivedAnchor : null);
                        values.NewReceivedAnchor = SyncAnchor.ValueOf(groupMetadata.NewAnchor);
                        foreach (DataRow row in table.Rows)
                        {
                            context.TotalChanges++;
                            if (!Apply(adapter, row, values, transaction, context))
                                context.TotalChangesFailed++;
                        }
                    }
                    if (applying.Transaction == null) transaction.Commit();
                }
                catch
                {
                    if (applying.Transaction == null) transaction.Rollback();
                    throw;
                }
            }
            finally
            {
                if (opened && Connection.State != ConnectionState.Closed) Connection.Close();
            }
            if (ChangesApplied != null)
                ChangesApplied(this, new ChangesAppliedEventArgs(groupMetadata, context));
            return context;
        }

        /// <summary>The tables' columns as the incremental insert selects return them, without rows.</summary>
        public SyncSchema GetSchema(Collection<string> tableNames, SyncSession syncSession)
        {
            SyncSchema schema = new SyncSchema();
            schema.SchemaDataSet = new DataSet();
            bool opened = OpenConnection();
            IDbTransaction transaction = Connection.BeginTransaction();
            try
            {
                Values values = new Values { Session = syncSession, Stage = SyncStage.ReadingSchema, LastReceivedAnchor = SyncAnchor.EmptyValue, NewReceivedAnchor = SyncAnchor.EmptyValue };
                foreach (SyncAdapter adapter in SyncAdapters)
                {
                    if (!tableNames.Contains(adapter.TableName)) continue;
                    DataTable table = new DataTable(adapter.TableName);
                    Select(adapter.SelectIncrementalInsertsCommand, values, transaction, table, DataRowState.Added);
                    schema.SchemaDataSet.Tables.Add(table);
                }
                transaction.Commit();
            }
            catch
            {
                transaction.Rollback();
                throw;
            }
            finally
            {
                if (opened) Connection.Close();
            }
            return schema;
        }

        public SyncServerInfo GetServerInfo(SyncSession syncSession)
        {
            SyncServerInfo info = new SyncServerInfo();
            info.TableNames = new Collection<string>();
            foreach (SyncAdapter adapter in SyncAdapters)
                info.TableNames.Add(adapter.TableName);
            return info;
        }

        public override void Dispose()
        {
            if (Connection != null) Connection.Dispose();
        }

        private bool OpenConnection()
        {
            if (Connection.State != ConnectionState.Closed) return false;
            Connection.Open();
            return true;
        }

        private static SyncTableMetadata FindTable(SyncGroupMetadata groupMetadata, string tableName)
        {
            foreach (SyncTableMetadata meta in groupMetadata.TablesMetadata)
                if (meta.TableName == tableName) return meta;
            return null;
        }

        /// <summary>Runs a select and adds its rows to the table in the given state.</summary>
        private void Select(IDbCommand command, Values values, IDbTransaction transaction, DataTable table, DataRowState state)
        {
            if (command == null) return;
            command.Connection = Connection;
            command.Transaction = transaction;
            Bind(command, values);
            using (IDataReader reader = command.ExecuteReader())
            {
                for (int i = 0; i < reader.FieldCount; i++)
                    if (!table.Columns.Contains(reader.GetName(i)))
                        table.Columns.Add(reader.GetName(i), reader.GetFieldType(i));
                while (reader.Read())
                {
                    DataRow row = table.NewRow();
                    for (int i = 0; i < reader.FieldCount; i++)
                        row[reader.GetName(i)] = reader.GetValue(i);
                    table.Rows.Add(row);
                    if (state == DataRowState.Added) continue;
                    row.AcceptChanges();
                    if (state == DataRowState.Modified) row.SetModified();
                    else row.Delete();
                }
            }
        }

        /// <summary>Applies one change row; false when it stays unapplied.</summary>
        private bool Apply(SyncAdapter adapter, DataRow row, Values values, IDbTransaction transaction, SyncContext context)
        {
            values.Row = row;
            values.Version = row.RowState == DataRowState.Deleted ? DataRowVersion.Original : DataRowVersion.Current;
            values.ForceWrite = false;
            IDbCommand command = row.RowState == DataRowState.Added ? adapter.InsertCommand
                : row.RowState == DataRowState.Deleted ? adapter.DeleteCommand : adapter.UpdateCommand;
            SyncConflict conflict = new SyncConflict();
            Exception error = null;
            try
            {
                Exception insertError = null;
                try
                {
                    if (Execute(command, values, transaction) > 0) return true;
                }
                catch (Exception x) when (row.RowState == DataRowState.Added)
                {
                    insertError = x; // a key already stored is a conflict, not an error
                }
                DataTable server = SelectConflict(adapter.SelectConflictUpdatedRowsCommand, values, transaction);
                if (server.Rows.Count > 0)
                    conflict.ConflictType = row.RowState == DataRowState.Added ? ConflictType.ClientInsertServerInsert
                        : row.RowState == DataRowState.Deleted ? ConflictType.ClientDeleteServerUpdate : ConflictType.ClientUpdateServerUpdate;
                else if (row.RowState == DataRowState.Modified)
                {
                    conflict.ConflictType = ConflictType.ClientUpdateServerDelete;
                    server = SelectConflict(adapter.SelectConflictDeletedRowsCommand, values, transaction);
                    if (server.Rows.Count == 0) server = null;
                }
                else if (insertError != null)
                    throw insertError;
                else
                    return row.RowState == DataRowState.Deleted; // deleted on both sides
                conflict.ServerChange = server;
            }
            catch (Exception x)
            {
                conflict.ConflictType = ConflictType.ErrorsOccurred;
                conflict.ErrorMessage = x.Message;
                error = x;
            }
            conflict.ClientChange = RowTable(row, values.Version);
            ApplyChangeFailedEventArgs failed = new ApplyChangeFailedEventArgs(conflict, context, error, Connection, transaction);
            if (ApplyChangeFailed != null)
                ApplyChangeFailed(this, failed);
            // Only RetryWithForceWrite retries the row here. Any other action, RetryApplyingRow
            // included, leaves the row unapplied, whereas the Sync Framework provider runs the
            // row's command again for RetryApplyingRow.
            if (failed.Action != ApplyAction.RetryWithForceWrite) return false;
            values.ForceWrite = true;
            command = row.RowState == DataRowState.Deleted ? adapter.DeleteCommand : adapter.UpdateCommand;
            if (Execute(command, values, transaction) > 0) return true;
            // a row deleted here comes back through the insert
            return row.RowState != DataRowState.Deleted && Execute(adapter.InsertCommand, values, transaction) > 0;
        }

        private int Execute(IDbCommand command, Values values, IDbTransaction transaction)
        {
            command.Connection = Connection;
            command.Transaction = transaction;
            Bind(command, values);
            int result = command.ExecuteNonQuery();
            object rowCount = Output(command, "sync_row_count");
            return rowCount == null || rowCount == DBNull.Value ? result : Convert.ToInt32(rowCount);
        }

        private DataTable SelectConflict(IDbCommand command, Values values, IDbTransaction transaction)
        {
            DataTable table = new DataTable(values.Row.Table.TableName);
            Select(command, values, transaction, table, DataRowState.Added);
            table.AcceptChanges();
            return table;
        }

        private static DataTable RowTable(DataRow row, DataRowVersion version)
        {
            DataTable table = row.Table.Clone();
            DataRow copy = table.NewRow();
            foreach (DataColumn column in row.Table.Columns)
                copy[column.ColumnName] = row[column, version];
            table.Rows.Add(copy);
            table.AcceptChanges();
            return table;
        }

        private static object Output(IDbCommand command, string name)
        {
            foreach (IDataParameter parameter in command.Parameters)
                if (parameter.ParameterName.TrimStart('@') == name && parameter.Direction != ParameterDirection.Input)
                    return parameter.Value;
            return null;
        }

        /// <summary>Gives each input parameter its value: @sync_… from the session, the others from the row's column of that name.</summary>
        private void Bind(IDbCommand command, Values values)
        {
            foreach (IDataParameter parameter in command.Parameters)
            {
                if (parameter.Direction == ParameterDirection.Output || parameter.Direction == ParameterDirection.ReturnValue)
                {
                    parameter.Value = DBNull.Value;
                    continue;
                }
                string name = parameter.ParameterName.TrimStart('@');
                if (name.StartsWith("sync_", StringComparison.OrdinalIgnoreCase))
                {
                    // Only these five session variables are filled in this stub. Any other @sync_
                    // input, such as @sync_initialized, @sync_table_name or @sync_client_id, which
                    // the Sync Framework provider supplies, throws SessionVariableException here.
                    switch (name.ToLowerInvariant())
                    {
                        case "sync_client_id_hash": parameter.Value = values.Session.ClientIdHash; break;
                        case "sync_last_received_anchor": parameter.Value = values.LastReceivedAnchor; break;
                        case "sync_new_received_anchor": parameter.Value = values.NewReceivedAnchor; break;
                        case "sync_force_write": parameter.Value = values.ForceWrite; break;
                        case "sync_batch_size": parameter.Value = BatchSize; break;
                        default: throw new SessionVariableException(parameter, values.Stage, GetType().Name);
                    }
                }
                else if (values.Row != null && values.Row.Table.Columns.Contains(name))
                    parameter.Value = values.Row[name, values.Version];
                else
                    parameter.Value = DBNull.Value;
            }
        }
    }
}
