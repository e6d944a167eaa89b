/*
 * Adapts a server-style Synchronization Services provider to act as the client side of a sync over
 * a Firebird database. The class owns an inner DbServerSyncProvider, gives it the Firebird
 * connection, the stored-procedure anchor command and the sync adapters, and forwards GetChanges
 * and ApplyChanges to it. Per-table sent and received anchors live in the Anchor table, and the
 * client id lives in the Metaguid table. All database work shares one reference-counted
 * transaction. BeginTransaction and EndTransaction calls must be paired, and only the outermost
 * EndTransaction commits or rolls back. Handlers on the inner provider resolve conflicts by
 * comparing OSFLASTMODIFIED stamps, report progress, and attach the shared transaction to incoming
 * changes.
 */
using BLL.Trace;
using FirebirdSql.Data.FirebirdClient;
using Microsoft.Synchronization.Data;
using Microsoft.Synchronization.Data.Server;
using SFService;
using System;
using System.Data;
using System.Text;

namespace SFClient
{
    /// <summary>
    /// The public surface is mostly pass-through. The connection, the anchor command and the
    /// adapter collection all belong to _dbSyncProvider, so setting them here configures the inner
    /// provider directly.
    /// </summary>
    class FirebirdClientSyncProvider : ClientSyncProvider
    {
        /// <summary>
        /// Holds the single client id row that GetClientId reads from column GUIDMETA.
        /// </summary>
        private const string GuidTableName = "Metaguid";
        /// <summary>
        /// Holds one row per synchronized table, with RECEIVEDANCHOR and SENTANCHOR columns. The
        /// Set methods only update existing rows, so each table's row must already exist.
        /// </summary>
        private const string AnchorTableName = "Anchor";

        #region Properties
        /// <summary>
        /// Each adapter field is created once in the constructor and also added to SyncAdapters.
        /// The collection order follows the constructor's sequence, not the order of these
        /// declarations.
        /// </summary>
        private XPObjectTypeSyncAdapter _XPObjectTypeSyncAdapter;

        private SyncronizableItemSyncAdapter _SyncronizableItemSyncAdapter;

        private PhoneNumberSyncAdapter _PhoneNumberSyncAdapter;

        private PhoneNumberTypeSyncAdapter _PhoneNumberTypeSyncAdapter;

        private FolderContactItemSyncAdapter _FolderContactItemSyncAdapter;

        private FolderItemSyncAdapter _FolderItemSyncAdapter;

        private CategorySyncAdapter _CategorySyncAdapter;

        private FolderItemFolderItems__0D3753B0SyncAdapter _FolderItemFolderItems__0D3753B0SyncAdapter;

        private CustomValueSyncAdapter _CustomValueSyncAdapter;

        private CustomFieldSyncAdapter _CustomFieldSyncAdapter;

        private ContactFolderSyncAdapter _ContactFolderSyncAdapter;

        private FolderSyncAdapter _FolderSyncAdapter;

        private UserSyncAdapter _UserSyncAdapter;

        private GroupSyncAdapter _GroupSyncAdapter;

        private UserUsers_GroupGroupsSyncAdapter _UserUsers_GroupGroupsSyncAdapter;

        private GroupRightSyncAdapter _GroupRightSyncAdapter;

        private FolderRightSyncAdapter _FolderRightSyncAdapter;

        private UserRightSyncAdapter _UserRightSyncAdapter;

        private FolderContactItemItems_E07C250ESyncAdapter _FolderContactItemItems_E07C250ESyncAdapter;

        private FolderApptItemSyncAdapter _FolderApptItemSyncAdapter;

        private FolderRecurItemSyncAdapter _FolderRecurItemSyncAdapter;

        private ApptFolderSyncAdapter _ApptFolderSyncAdapter;

        private FolderApptItemItems_Ap_DFF0F5F4SyncAdapter _FolderApptItemItems_Ap_DFF0F5F4SyncAdapter;

        private FolderContactItemConta_FE4F38FCSyncAdapter _FolderContactItemConta_FE4F38FCSyncAdapter;

        private UserApptReminderSyncAdapter _UserApptReminderSyncAdapter;

        private UserReminderSyncAdapter _UserReminderSyncAdapter;

        private ContactFilterSyncAdapter _ContactFilterSyncAdapter;

        private FolderNoteItemSyncAdapter _FolderNoteItemSyncAdapter;

        private NoteFolderSyncAdapter _NoteFolderSyncAdapter;

        private NoteFolderFolders_Fold_801F169ESyncAdapter _NoteFolderFolders_Fold_801F169ESyncAdapter;

        private TaskFolderSyncAdapter _TaskFolderSyncAdapter;

        private FolderTaskItemSyncAdapter _FolderTaskItemSyncAdapter;

        private TaskFolderFolders_Fold_207F1058SyncAdapter _TaskFolderFolders_Fold_207F1058SyncAdapter;

        private UserTaskReminderSyncAdapter _UserTaskReminderSyncAdapter;
        #endregion

        #region Events
        /// <summary>
        /// Raised with the inner provider's arguments before this class picks the conflict action.
        /// In non-error cases that choice then overwrites whatever Action a subscriber set.
        /// </summary>
        public event EventHandler<ApplyChangeFailedEventArgs> ApplyChangeFailed;
        /// <summary>
        /// Raised once per table in each ApplyingChanges call, carrying the shared batch counter
        /// and the batch count from the group metadata.
        /// </summary>
        public event EventHandler<SyncProgressEventArgs> SyncProgressChanged;
        #endregion

        #region Public functions
        /// <summary>
        /// Any failure during construction is logged together with the connection string and then
        /// rethrown.
        /// </summary>
        public FirebirdClientSyncProvider(string connStr)
        {
            try
            {
                // All sync logic runs in this inner provider; this class adds anchor storage, the
                // transaction sharing and conflict rules around it.
                _dbSyncProvider = new DbServerSyncProvider();
                // ChangesSelected and ChangesApplied get empty handlers; only ApplyingChanges and
                // ApplyChangeFailed do work.
                _dbSyncProvider.ApplyingChanges += new EventHandler<ApplyingChangesEventArgs>(_dbSyncProvider_ApplyingChanges);
                _dbSyncProvider.ApplyChangeFailed += new EventHandler<ApplyChangeFailedEventArgs>(_dbSyncProvider_ApplyChangeFailed);
                _dbSyncProvider.ChangesApplied += new EventHandler<ChangesAppliedEventArgs>(_dbSyncProvider_ChangesApplied);
                _dbSyncProvider.ChangesSelected += new EventHandler<ChangesSelectedEventArgs>(_dbSyncProvider_ChangesSelected);
                // Guid.Empty marks the client id as not yet loaded, so the first ClientId read
                // queries the database.
                _clientId = Guid.Empty;
                _refCntSession = 0;
                _transaction = null;

                FbConnection conn = new FbConnection(connStr);
                // The Connection setter opens a closed connection once before closing it again, so
                // an unreachable database fails here and is logged by the catch below.
                this.Connection = conn;

                // The inner provider runs this stored procedure to get the new anchor for a sync.
                // The anchor comes back through the VarChar output parameter, not a result set.
                FbCommand dbcSelectAnchor = new FbCommand();
                dbcSelectAnchor.CommandText = "SP_GETNEWBATCHANCHOR";
                dbcSelectAnchor.CommandType = CommandType.StoredProcedure;
                dbcSelectAnchor.Parameters.Add(new FbParameter("@sync_new_received_anchor", FbDbType.VarChar));
                dbcSelectAnchor.Parameters["@sync_new_received_anchor"].Direction = ParameterDirection.Output;
                dbcSelectAnchor.Connection = conn;
                this.SelectNewAnchorCommand = dbcSelectAnchor;

                // Each adapter is kept in its own field and registered with the inner provider
                // through SyncAdapters.
                _XPObjectTypeSyncAdapter = new XPObjectTypeSyncAdapter();
                this.SyncAdapters.Add(_XPObjectTypeSyncAdapter);
                _SyncronizableItemSyncAdapter = new SyncronizableItemSyncAdapter();
                this.SyncAdapters.Add(_SyncronizableItemSyncAdapter);
                _UserSyncAdapter = new UserSyncAdapter();
                this.SyncAdapters.Add(_UserSyncAdapter);
                _FolderSyncAdapter = new FolderSyncAdapter();
                this.SyncAdapters.Add(_FolderSyncAdapter);
                _ApptFolderSyncAdapter = new ApptFolderSyncAdapter();
                this.SyncAdapters.Add(_ApptFolderSyncAdapter);
                _ContactFolderSyncAdapter = new ContactFolderSyncAdapter();
                this.SyncAdapters.Add(_ContactFolderSyncAdapter);
                _CustomFieldSyncAdapter = new CustomFieldSyncAdapter();
                this.SyncAdapters.Add(_CustomFieldSyncAdapter);
                _FolderItemSyncAdapter = new FolderItemSyncAdapter();
                this.SyncAdapters.Add(_FolderItemSyncAdapter);
                _FolderRecurItemSyncAdapter = new FolderRecurItemSyncAdapter();
                this.SyncAdapters.Add(_FolderRecurItemSyncAdapter);
                _FolderContactItemSyncAdapter = new FolderContactItemSyncAdapter();
                this.SyncAdapters.Add(_FolderContactItemSyncAdapter);
                _FolderApptItemSyncAdapter = new FolderApptItemSyncAdapter();
                this.SyncAdapters.Add(_FolderApptItemSyncAdapter);
                _FolderNoteItemSyncAdapter = new FolderNoteItemSyncAdapter();
                this.SyncAdapters.Add(_FolderNoteItemSyncAdapter);
                _FolderTaskItemSyncAdapter = new FolderTaskItemSyncAdapter();
                this.SyncAdapters.Add(_FolderTaskItemSyncAdapter);
                _GroupSyncAdapter = new GroupSyncAdapter();
                this.SyncAdapters.Add(_GroupSyncAdapter);
                _NoteFolderSyncAdapter = new NoteFolderSyncAdapter();
                this.SyncAdapters.Add(_NoteFolderSyncAdapter);
                _TaskFolderSyncAdapter = new TaskFolderSyncAdapter();
                this.SyncAdapters.Add(_TaskFolderSyncAdapter);
                _UserReminderSyncAdapter = new UserReminderSyncAdapter();
                this.SyncAdapters.Add(_UserReminderSyncAdapter);
                _PhoneNumberTypeSyncAdapter = new PhoneNumberTypeSyncAdapter();
                this.SyncAdapters.Add(_PhoneNumberTypeSyncAdapter);
                _CategorySyncAdapter = new CategorySyncAdapter();
                this.SyncAdapters.Add(_CategorySyncAdapter);
                _CustomValueSyncAdapter = new CustomValueSyncAdapter();
                this.SyncAdapters.Add(_CustomValueSyncAdapter);
                _FolderApptItemItems_Ap_DFF0F5F4SyncAdapter = new FolderApptItemItems_Ap_DFF0F5F4SyncAdapter();
                this.SyncAdapters.Add(_FolderApptItemItems_Ap_DFF0F5F4SyncAdapter);
                _FolderContactItemConta_FE4F38FCSyncAdapter = new FolderContactItemConta_FE4F38FCSyncAdapter();
                this.SyncAdapters.Add(_FolderContactItemConta_FE4F38FCSyncAdapter);
                _FolderContactItemItems_E07C250ESyncAdapter = new FolderContactItemItems_E07C250ESyncAdapter();
                this.SyncAdapters.Add(_FolderContactItemItems_E07C250ESyncAdapter);
                _FolderItemFolderItems__0D3753B0SyncAdapter = new FolderItemFolderItems__0D3753B0SyncAdapter();
                this.SyncAdapters.Add(_FolderItemFolderItems__0D3753B0SyncAdapter);
                _FolderRightSyncAdapter = new FolderRightSyncAdapter();
                this.SyncAdapters.Add(_FolderRightSyncAdapter);
                _GroupRightSyncAdapter = new GroupRightSyncAdapter();
                this.SyncAdapters.Add(_GroupRightSyncAdapter);
                _NoteFolderFolders_Fold_801F169ESyncAdapter = new NoteFolderFolders_Fold_801F169ESyncAdapter();
                this.SyncAdapters.Add(_NoteFolderFolders_Fold_801F169ESyncAdapter);
                _PhoneNumberSyncAdapter = new PhoneNumberSyncAdapter();
                this.SyncAdapters.Add(_PhoneNumberSyncAdapter);
                _TaskFolderFolders_Fold_207F1058SyncAdapter = new TaskFolderFolders_Fold_207F1058SyncAdapter();
                this.SyncAdapters.Add(_TaskFolderFolders_Fold_207F1058SyncAdapter);
                _UserApptReminderSyncAdapter = new UserApptReminderSyncAdapter();
                this.SyncAdapters.Add(_UserApptReminderSyncAdapter);
                _UserRightSyncAdapter = new UserRightSyncAdapter();
                this.SyncAdapters.Add(_UserRightSyncAdapter);
                _UserTaskReminderSyncAdapter = new UserTaskReminderSyncAdapter();
                this.SyncAdapters.Add(_UserTaskReminderSyncAdapter);
                _UserUsers_GroupGroupsSyncAdapter = new UserUsers_GroupGroupsSyncAdapter();
                this.SyncAdapters.Add(_UserUsers_GroupGroupsSyncAdapter);
                _ContactFilterSyncAdapter = new ContactFilterSyncAdapter();
                this.SyncAdapters.Add(_ContactFilterSyncAdapter);
            }
            catch (Exception ex)
            {
                // The error is logged and then rethrown to the caller.
                Tracer.Instance.WriteLine("FirebirdClientSyncProvider()/OpenConnection: " + ex.ToString() + "\r\nConnectionString: " + connStr, Tracer.MessageTypes.Error);
                // A bare throw keeps the original stack trace for the caller.
                throw;
            }
        }
        #endregion  
    
        #region Dispose Method
        public override void Dispose()
        {
            // Dispose(true) disposes the inner provider, which owns the connection and adapters.
            // Finalization is suppressed afterwards.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the unmanaged resources used by this object and optionally disposes the managed resources
        /// </summary>
        /// <param name="disposing">
        /// Set to true if called from within the Dispose() method 
        /// Set to false if called from within the destructor
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // The disposing flag is not consulted; the inner provider is disposed in both cases.
            _dbSyncProvider.Dispose();
        }
        #endregion

        public IDbCommand SelectNewAnchorCommand
        {
            get { return _dbSyncProvider.SelectNewAnchorCommand; }
            set { _dbSyncProvider.SelectNewAnchorCommand = value; }
        }

        public IDbConnection Connection
        {
            get { return _dbSyncProvider.Connection; }
            set
            {
                // A closed connection is briefly opened before the inner provider receives it. An
                // already open connection is handed over as is, and this setter leaves it open.
                if (value == null) { throw new ArgumentNullException("value"); }
                // If connection provided is not open, open it and set the sync provider to use it
                if ((value.State == ConnectionState.Closed))
                {
                    value.Open();
                    _dbSyncProvider.Connection = value;
                    value.Close();
                }
                // If connection provided is open, just set the parent to use it
                else
                {
                    _dbSyncProvider.Connection = value;
                }
            }
        }

        /// <summary>
        /// This is the inner provider's own collection, so adapters added through it are the ones
        /// that provider uses.
        /// </summary>
        public SyncAdapterCollection SyncAdapters
        {
            get { return _dbSyncProvider.SyncAdapters; }
        }

        /// <summary>
        /// The getter loads the id lazily from Metaguid. Setting Guid.Empty clears the cache and
        /// forces a fresh read on the next get.
        /// </summary>
        public override Guid ClientId
        {
            get { return GetClientId(); }

            set { _clientId = value; }
        }

        public override SyncContext ApplyChanges(SyncGroupMetadata groupMetadata, DataSet dataSet, SyncSession syncSession)
        {
            SyncContext context = null;
            try
            {

                // Conflicts during this call go to _dbSyncProvider_ApplyChangeFailed. An exception
                // thrown there surfaces here and lands in the catch below.
                context = _dbSyncProvider.ApplyChanges(groupMetadata, dataSet, syncSession);

                // After ApplyChanges,
                // update LastReceivedAnchor for each table to record most recent change that has been applied to that table
                // we need this to use the batching feature (see GetChanges())
                foreach (SyncTableMetadata tableMetadata in groupMetadata.TablesMetadata)
                {
                    // Each table's RECEIVEDANCHOR row is updated in its own Begin/EndTransaction
                    // pair. Those writes join an outer transaction if one is open, and commit on
                    // their own if not.
                    SetTableReceivedAnchor(tableMetadata.TableName, groupMetadata.NewAnchor);
                }
                return context;
            }
            catch (Exception ex)
            {
                // Any exception is logged rather than rethrown, so callers get null instead of a
                // SyncContext when applying fails.
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
            }
            return null;
        }

        public override void CreateSchema(SyncTable syncTable, SyncSchema syncSchema)
        {
            // The client never builds tables; the Firebird schema, including the Anchor and
            // Metaguid tables, must already exist.
            throw new NotSupportedException("Create Schema is not supported in this version.Please make sure client and server have same schema!");
        }

        public override SyncContext GetChanges(SyncGroupMetadata groupMetadata, SyncSession syncSession)
        {
            SyncAnchor tmpAnchor;
            // The inner provider is a server provider, so it reads each table's anchors from the
            // other side's point of view. Swapping makes it read LastSentAnchor wherever it would
            // read LastReceivedAnchor, and vice versa.
            foreach (SyncTableMetadata tableMetadata in groupMetadata.TablesMetadata)
            {
                tmpAnchor = tableMetadata.LastReceivedAnchor;
                tableMetadata.LastReceivedAnchor = tableMetadata.LastSentAnchor;
                tableMetadata.LastSentAnchor = tmpAnchor;
            }
            SyncContext context = _dbSyncProvider.GetChanges(groupMetadata, syncSession);
            // This second swap restores both anchors, so the caller's metadata holds its own
            // values again after GetChanges returns.
            foreach (SyncTableMetadata tableMetadata in groupMetadata.TablesMetadata)
            {
                tmpAnchor = tableMetadata.LastReceivedAnchor;
                tableMetadata.LastReceivedAnchor = tableMetadata.LastSentAnchor;
                tableMetadata.LastSentAnchor = tmpAnchor;
            }
            return context;
        }

        /// <summary>
        /// Get the unique identifier associated with the client
        /// </summary>
        /// <returns></returns>
        public Guid GetClientId()
        {
            // Only the first call, or a call after ClientId was reset to Guid.Empty, reaches the
            // database. If Metaguid has no row, the id stays Empty and the next call queries
            // again.
            if (_clientId == Guid.Empty)
            {
                IDbCommand selectCommand = null;
                IDataReader reader = null;
                try
                {
                    // This joins the shared transaction, or opens the connection and starts one if
                    // none is active.
                    BeginTransaction(null);
                    //SELECT Id of table
                    string commandSql = "SELECT GUIDMETA FROM " + GuidTableName;

                    selectCommand = new FbCommand(commandSql);
                    selectCommand.Connection = _dbSyncProvider.Connection;
                    selectCommand.CommandType = CommandType.Text;
                    selectCommand.Transaction = _transaction;

                    reader = selectCommand.ExecuteReader();
                    if (reader.Read())
                        _clientId = new Guid(reader.GetString(0));
                }
                catch
                {
                    // The cached id is cleared before rethrowing, so a failed read is never
                    // cached.
                    _clientId = Guid.Empty;
                    throw;
                }
                finally
                {
                    // The reader is closed and disposed before EndTransaction, which may commit
                    // the transaction and close the connection.
                    if ((reader != null) && !reader.IsClosed) { reader.Close(); }
                    if (reader != null) { reader.Dispose(); }
                    if (selectCommand != null) { selectCommand.Dispose(); }
                    // This always asks for a commit, including after an exception. It only takes
                    // effect when this call ends the outermost transaction.
                    EndTransaction(true, null);
                }
            }
            return _clientId;
        }

        /// <summary>
        /// Get last received anchor
        /// </summary>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public override SyncAnchor GetTableReceivedAnchor(string tableName)
        {
            // SELECT last anchor of table      
            string commandSql = "SELECT " + "RECEIVEDANCHOR" + " FROM " + AnchorTableName + " WHERE TableName = @tableName";

            // The command is built before BeginTransaction, so its transaction is assigned again
            // after BeginTransaction creates one.
            IDbCommand selectCommand = new FbCommand(commandSql);
            // Stored table names include double quotes. For example, tableName Folder is matched
            // against the stored value "Folder" with the quote characters included.
            selectCommand.Parameters.Add(new FbParameter("@tableName", "\"" + tableName + "\""));
            selectCommand.Connection = _dbSyncProvider.Connection;
            selectCommand.CommandType = CommandType.Text;
            selectCommand.Transaction = _transaction;
            object anchor = null;
            bool commit = false;
            try
            {
                BeginTransaction(null);
                selectCommand.Transaction = _transaction;
                anchor = selectCommand.ExecuteScalar();
                // Setting commit only after the scalar read means a failed query rolls back, but
                // only when this is the outermost transaction.
                commit = true;
            }
            finally
            {
                selectCommand.Dispose();
                EndTransaction(commit, null);
            }

            // ExecuteScalar gives null when no row matches and DBNull when the column is null.
            // Both become an empty SyncAnchor.
            if (anchor == null || anchor == DBNull.Value)
                return new SyncAnchor(); // anchor is later bumped to 0 if flagged as 'empty', which we need to do the first sync
            // A stored anchor comes back as a byte array and is wrapped as is.
            return new SyncAnchor((byte[])anchor);
        }

        /// <summary>
        /// Get last sent anchor
        /// </summary>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public override SyncAnchor GetTableSentAnchor(string tableName)
        {
            // SELECT last anchor of table      
            string commandSql = "SELECT " + "SENTANCHOR" + " FROM " + AnchorTableName + " WHERE TableName = @tableName";

            IDbCommand selectCommand = new FbCommand(commandSql);
            // The quoting matches GetTableReceivedAnchor, so both anchors are read from the same
            // quoted row.
            selectCommand.Parameters.Add(new FbParameter("@tableName", "\"" + tableName + "\""));
            selectCommand.Connection = _dbSyncProvider.Connection;
            selectCommand.CommandType = CommandType.Text;
            selectCommand.Transaction = _transaction;
            object anchor = null;
            bool commit = false;

            try
            {
                BeginTransaction(null);
                selectCommand.Transaction = _transaction;
                anchor = selectCommand.ExecuteScalar();
                commit = true;
            }
            finally
            {
                selectCommand.Dispose();
                EndTransaction(commit, null);
            }

            // A null SENTANCHOR becomes an empty anchor, like an unset received anchor.
            if (anchor == DBNull.Value)
                return new SyncAnchor(); // anchor is later bumped to 0 if flagged as 'empty', which we need to do the first sync
            return new SyncAnchor((byte[])anchor);
        }

        /// <summary>
        /// Set LastReceivedAnchor for this table in metadata table
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="anchor"></param>
        public override void SetTableReceivedAnchor(string tableName, SyncAnchor anchor)
        {
            // Update last anchor
            string commandSql = "UPDATE " + AnchorTableName + " SET RECEIVEDANCHOR" + " = @anchor" + " WHERE TableName = @tableName";
            
            FbCommand updateCommand = new FbCommand(commandSql);
            // The anchor is stored as its raw byte array, the same form the Get methods cast back
            // to byte[].
            updateCommand.Parameters.AddWithValue("@anchor", anchor.Anchor);
            updateCommand.Parameters.AddWithValue("@tableName", "\"" + tableName + "\"");
            updateCommand.Connection = (FbConnection)_dbSyncProvider.Connection;
            // This assignment is replaced after BeginTransaction, which may create the transaction
            // it should use.
            updateCommand.Transaction = (FbTransaction)_transaction;

            bool commit = false;
            
            try
            {
                BeginTransaction(null);

                updateCommand.Transaction = (FbTransaction)_transaction;
                int rowCount = updateCommand.ExecuteNonQuery();
                // Zero rows means the Anchor table has no row for this table. The exception leaves
                // commit false, so the outermost EndTransaction rolls back.
                if (rowCount == 0)
                    throw new Exception("SetTableReceivedAnchor() had no effect");
                commit = true;
            }
            finally
            {
                updateCommand.Dispose();
                EndTransaction(commit, null);
            }
        }

        /// <summary>
        /// Set LastSentAnchor for our destination table in our metadata table
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="anchor"></param>
        public override void SetTableSentAnchor(string tableName, SyncAnchor anchor)
        {
            // Update last anchor
            string commandSql = "UPDATE " + AnchorTableName + " SET SENTANCHOR" + " = @anchor" + " WHERE TableName = @tableName";
            
            FbCommand updateCommand = new FbCommand(commandSql);
            updateCommand.Parameters.AddWithValue("@anchor", anchor.Anchor);
            // The table name is quoted like the other anchor methods, so an unquoted stored name
            // would match nothing and trigger the zero-row exception.
            updateCommand.Parameters.AddWithValue("@tableName", "\"" + tableName + "\"");
            updateCommand.Connection = (FbConnection)_dbSyncProvider.Connection;
            updateCommand.Transaction = (FbTransaction)_transaction;

            bool commit = false;
            
            try
            {
                BeginTransaction(null);
                updateCommand.Transaction = (FbTransaction)_transaction;
                // Any exception from the update leaves commit false, so EndTransaction is asked to
                // roll back.
                int rowCount = updateCommand.ExecuteNonQuery();
                if (rowCount == 0)
                    throw new Exception("SetTableSentAnchor() had no effect");
                commit = true;
            }
            finally
            {
                updateCommand.Dispose();
                EndTransaction(commit, null);
            }
        }

        /// <summary>
        /// Begin transaction
        /// </summary>
        /// <param name="syncSession"></param>
        public override void BeginTransaction(SyncSession syncSession)
        {
            // The count tracks nesting depth, and each call must be paired with one
            // EndTransaction. For example, an anchor update inside an open sync raises the count
            // from 1 to 2 and reuses the existing transaction.
            _refCntSession = _refCntSession + 1;

            // The connection is opened on demand here and closed again by the EndTransaction that
            // brings the count to zero.
            if (this.Connection.State == ConnectionState.Closed)
            {
                this.Connection.Open();
            }

            // Only the outermost call creates a transaction; nested calls share it through
            // _transaction.
            if (_transaction == null)
            {
                // The transaction is started on the inner provider's connection, the same object
                // that Connection returns.
                _transaction = _dbSyncProvider.Connection.BeginTransaction();
            }
        }

        /// <summary>
        /// End transaction
        /// </summary>
        /// <param name="commit"></param>
        /// <param name="syncSession"></param>
        public override void EndTransaction(bool commit, SyncSession syncSession)
        {
            // Nested calls only decrement the count, so their commit flags are ignored. For
            // example, a failed inner read at depth 2 drops to 1, and the outermost call's flag
            // decides the result.
            _refCntSession = _refCntSession - 1;

            if (_refCntSession == 0)
            {
                // The commit flag passed to this final call decides the result of all work done
                // inside the nested calls.
                if (commit)
                {
                    _transaction.Commit();
                }
                else
                {
                    _transaction.Rollback();
                }
                // Clearing _transaction lets the next BeginTransaction start a fresh transaction.
                _transaction.Dispose();
                _transaction = null;

                // If we opened the connection, close it now that we're done.
                this.Connection.Close();
            }

            // Ensure we don't ever end up with a reference count < 0
            if (_refCntSession < 0)
                _refCntSession = 0;
        }

        #region Events
        /// <summary>
        /// Intentionally empty; only subscribed to satisfy the inner provider's events.
        /// </summary>
        private void _dbSyncProvider_ChangesSelected(object sender, ChangesSelectedEventArgs e)
        {
        }

        private void _dbSyncProvider_ChangesApplied(object sender, ChangesAppliedEventArgs e)
        {
        }

        private void _dbSyncProvider_ApplyChangeFailed(object sender, ApplyChangeFailedEventArgs e)
        {
            // Outside subscribers see the conflict first. The rules below then set Action for
            // every case except ErrorsOccurred.
            if (ApplyChangeFailed != null)
            {
                ApplyChangeFailed(sender, e);
            }
            // For real conflicts, a missing side or a ClientChange stamp no later than the
            // ServerChange stamp gives Continue, which skips the incoming row. For example, equal
            // OSFLASTMODIFIED values keep the existing row.
            if (e.Conflict.ConflictType != ConflictType.ErrorsOccurred &&
                (e.Conflict.ClientChange == null || e.Conflict.ServerChange == null || ((DateTime)e.Conflict.ClientChange.Rows[0]["OSFLASTMODIFIED"] <= (DateTime)e.Conflict.ServerChange.Rows[0]["OSFLASTMODIFIED"])))
            {
                e.Action = ApplyAction.Continue;
            }
            else if (e.Conflict.ConflictType != ConflictType.ErrorsOccurred)
            {
                // Reached only when both changes exist and the ClientChange row's OSFLASTMODIFIED
                // is later. RetryWithForceWrite applies that row over the existing one.
                e.Action = ApplyAction.RetryWithForceWrite;                
            }
                    
            if (e.Conflict.ConflictType == ConflictType.ErrorsOccurred)
            {
                // The OOID of the first ClientChange row is logged when one exists; otherwise a
                // blank placeholder is logged.
                if (e.Conflict.ClientChange.Rows.Count > 0)                
                    Tracer.Instance.WriteLine("_dbSyncProvider_ApplyChangeFailed (Client):\r\n" +
                        e.Error.Message + "\r\n" + e.Conflict.ClientChange.Rows[0]["OOID"].ToString() + "\r\n", Tracer.MessageTypes.Error);
                else
                    Tracer.Instance.WriteLine("_dbSyncProvider_ApplyChangeFailed (Client):\r\n" +
                        e.Error.Message + "\r\n" + " " + "\r\n", Tracer.MessageTypes.Error);
                // Throwing here aborts the inner ApplyChanges; the outer ApplyChanges then logs it
                // and returns null.
                throw new Exception(e.Error.Message);
            }


            if (e.Connection.State == ConnectionState.Broken || e.Connection.State == ConnectionState.Closed)
            {
                // With the connection gone, the change's transaction is rolled back before
                // throwing, so no partial work stays pending.
                e.Transaction.Rollback();
                Tracer.Instance.WriteLine(e.Conflict.ErrorMessage, Tracer.MessageTypes.Error);
                throw new Exception(e.Conflict.ErrorMessage);
            }
        }

        private void _dbSyncProvider_ApplyingChanges(object sender, ApplyingChangesEventArgs e)
        {
            int random;
            Random rnd = new Random();
            // Random.Next has an exclusive upper bound, so the offset is 100 to 999. One offset is
            // shared by every row in this call.
            random = rnd.Next(100, 1000);
            StringBuilder stb = new StringBuilder();
            stb.Append("Client Provider - ApplyingChanges. TableCount: ").Append(e.Changes.Tables.Count)
                .Append(", OriginatorId: ").Append(e.Context.OriginatorId).Append("\n\n");
            try
            {
                for (int nTableCnt = 0; nTableCnt < e.Changes.Tables.Count; nTableCnt++)
                {
                    for (int nRowCount = 0; nRowCount < e.Changes.Tables[nTableCnt].Rows.Count; nRowCount++)
                    {
                        // Deleted rows are skipped, and so are tables without OOptimisticLockField
                        // and rows where the field is null.
                        if (e.Changes.Tables[nTableCnt].Rows[nRowCount].RowState != DataRowState.Deleted && e.Changes.Tables[nTableCnt].Columns.Contains("OOptimisticLockField")
                            && e.Changes.Tables[nTableCnt].Rows[nRowCount]["OOptimisticLockField"] != DBNull.Value)
                        {
                            try
                            {
                                // The lock value is shifted by the random offset; for example, 5
                                // becomes 255 when the offset is 250. A failing cast is logged,
                                // and only that row is left unchanged.
                                e.Changes.Tables[nTableCnt].Rows[nRowCount]["OOptimisticLockField"] = (int)e.Changes.Tables[nTableCnt].Rows[nRowCount]["OOptimisticLockField"] + random;
                            }
                            catch (Exception ex)
                            {
                                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                            }
                        }
                    }
                    // The counter is bumped just before reporting the last table. For three tables
                    // starting at 0, tables 1 and 2 report batch 0 and table 3 reports batch 1.
                    if (nTableCnt + 1 == e.Changes.Tables.Count)
                        batchnumber++;
                    if (SyncProgressChanged != null)
                        SyncProgressChanged(this, new SyncProgressEventArgs(e.Changes.Tables[nTableCnt].TableName, batchnumber, e.GroupMetadata.BatchCount, nTableCnt + 1, e.Changes.Tables.Count));
                }
                // The builder holds only the header line, so the heavy trace logs the table count
                // and OriginatorId.
                Tracer.Instance.WriteLine(stb.ToString(), Tracer.MessageTypes.HeavyTrace);
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
            }
            // Changes are applied inside the transaction opened by BeginTransaction, so they
            // commit or roll back together with the anchor updates. Without an active transaction,
            // e.Transaction is left as the inner provider set it.
            if (_transaction != null)
            {
                e.Transaction = _transaction;
            }
        }
        #endregion

        #region Private variables
        /// <summary>
        /// Owns the connection, anchor command and adapters, and is disposed by Dispose.
        /// </summary>
        private Microsoft.Synchronization.Data.Server.DbServerSyncProvider _dbSyncProvider;

        /// <summary>
        /// Guid.Empty means not loaded yet; GetClientId fills it and the ClientId setter overwrites
        /// it.
        /// </summary>
        private Guid _clientId;

        /// <summary>
        /// The current nesting depth of BeginTransaction calls. EndTransaction never lets it stay
        /// below zero.
        /// </summary>
        private int _refCntSession;

        /// <summary>
        /// Non-null only while the count is above zero, and shared by every command and by changes
        /// applied through ApplyingChanges.
        /// </summary>
        private IDbTransaction _transaction;
        #endregion

        /// <summary>
        /// Static, so every instance shares one counter. This code only increments it, once per
        /// ApplyingChanges call that has at least one table.
        /// </summary>
        static private int batchnumber = 0;
    }
}
