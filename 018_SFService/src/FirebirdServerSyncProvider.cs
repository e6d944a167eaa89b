/*
 * Acts as the server side of a Sync Framework session over a Firebird database, using one
 * connection shared with the event handlers. The constructor opens the connection, sets up a
 * stored-procedure anchor command that splits work into batches, registers table adapters in a
 * fixed order and then attaches three event handlers. When a client uploads, the applying handler
 * adds one random offset to the lock field of each incoming non-deleted row and logs which
 * registered client sent the changes. The conflict handler settles conflicts by comparing the
 * OSFLASTMODIFIED values of the client and server rows, so the later write wins. A static counter
 * is bumped on each change selection.
 */
using System;
using Microsoft.Synchronization.Data;
using Microsoft.Synchronization.Data.Server;
using FirebirdSql.Data.FirebirdClient;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using BLL;
using System.Text;
using BLL.Trace;
namespace SFService {
    /// <summary>
    /// Inherits its selection and apply machinery from DbServerSyncProvider; this class only adds
    /// configuration and event handling on top of it.
    /// </summary>
    internal class FirebirdServerSyncProvider : DbServerSyncProvider {
        /// <summary>
        /// Each adapter field keeps a reference to an adapter that is also placed in
        /// base.SyncAdapters. The order of these declarations has no effect; the Add calls in the
        /// constructor set the collection order.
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

        /// <summary>
        /// Everything runs inside one try block, and any exception is written to the tracer rather
        /// than rethrown. A failure partway through can therefore leave the provider with only some
        /// of its adapters or handlers attached, and the caller is not told.
        /// </summary>
        public FirebirdServerSyncProvider() {
            try {

                //Open SQL connection
                FbConnection serverConn = new FbConnection(App.GetSfConnectionString());
                // The connection is assigned to the base before it is opened; ApplyingChanges
                // later reads it back through this.Connection and casts it to FbConnection, so it
                // must stay a Firebird connection.
                base.Connection = serverConn;
                serverConn.Open();

                // Set up new anchor command for Bulk operations. Bulk operations don't use queries.
                FbCommand selectNewAnchorCommand = new FbCommand();
                selectNewAnchorCommand.CommandText = "SP_GETNEWBATCHANCHOR";
                selectNewAnchorCommand.CommandType = System.Data.CommandType.StoredProcedure;
                // The @sync_ parameter names are Sync Framework session variables, which the
                // framework fills by name. The last received anchor, the batch size and the client
                // hash go in, while the max anchor, new anchor and batch count come back as
                // outputs below.
                selectNewAnchorCommand.Parameters.Add(new FbParameter("@sync_last_received_anchor", FirebirdSql.Data.FirebirdClient.FbDbType.TimeStamp));
                selectNewAnchorCommand.Parameters.Add(new FbParameter("@sync_batch_size", FirebirdSql.Data.FirebirdClient.FbDbType.Integer));
                selectNewAnchorCommand.Parameters.Add(new FbParameter("@sync_client_id_hash", FirebirdSql.Data.FirebirdClient.FbDbType.Integer));
                selectNewAnchorCommand.Parameters.Add(new FbParameter("@sync_max_received_anchor", FirebirdSql.Data.FirebirdClient.FbDbType.TimeStamp));
                selectNewAnchorCommand.Parameters.Add(new FbParameter("@sync_new_received_anchor", FirebirdSql.Data.FirebirdClient.FbDbType.TimeStamp));
                // Add returns the new parameter, so the output direction is set on it in the same
                // statement.
                selectNewAnchorCommand.Parameters.Add(new FbParameter("@sync_batch_count", FirebirdSql.Data.FirebirdClient.FbDbType.Integer)).Direction = ParameterDirection.Output;
                selectNewAnchorCommand.Parameters["@sync_max_received_anchor"].Direction = ParameterDirection.Output;
                selectNewAnchorCommand.Parameters["@sync_new_received_anchor"].Direction = ParameterDirection.Output;
                selectNewAnchorCommand.Connection = serverConn;
                // This value becomes @sync_batch_size, so the stored procedure decides how many
                // batches of roughly 200 changes a download needs.
                base.BatchSize = 200;
                base.SelectNewAnchorCommand = selectNewAnchorCommand;

                //Add new sync adapter
                //DO NOT CHANGE ORDER OF ADAPTERS
                //ADD ONLY TO THE END OF THIS LIST
                _XPObjectTypeSyncAdapter = new XPObjectTypeSyncAdapter();
                base.SyncAdapters.Add(_XPObjectTypeSyncAdapter);

                _SyncronizableItemSyncAdapter = new SyncronizableItemSyncAdapter();
                base.SyncAdapters.Add(_SyncronizableItemSyncAdapter);

                _UserSyncAdapter = new UserSyncAdapter();
                base.SyncAdapters.Add(_UserSyncAdapter);

                _FolderSyncAdapter = new FolderSyncAdapter();
                base.SyncAdapters.Add(_FolderSyncAdapter);

                _ApptFolderSyncAdapter = new ApptFolderSyncAdapter();
                base.SyncAdapters.Add(_ApptFolderSyncAdapter);

                _ContactFolderSyncAdapter = new ContactFolderSyncAdapter();
                base.SyncAdapters.Add(_ContactFolderSyncAdapter);

                _CustomFieldSyncAdapter = new CustomFieldSyncAdapter();
                base.SyncAdapters.Add(_CustomFieldSyncAdapter);

                _FolderItemSyncAdapter = new FolderItemSyncAdapter();
                base.SyncAdapters.Add(_FolderItemSyncAdapter);

                _FolderRecurItemSyncAdapter = new FolderRecurItemSyncAdapter();
                base.SyncAdapters.Add(_FolderRecurItemSyncAdapter);

                _FolderContactItemSyncAdapter = new FolderContactItemSyncAdapter();
                base.SyncAdapters.Add(_FolderContactItemSyncAdapter);

                _FolderApptItemSyncAdapter = new FolderApptItemSyncAdapter();
                base.SyncAdapters.Add(_FolderApptItemSyncAdapter);

                _FolderNoteItemSyncAdapter = new FolderNoteItemSyncAdapter();
                base.SyncAdapters.Add(_FolderNoteItemSyncAdapter);

                _FolderTaskItemSyncAdapter = new FolderTaskItemSyncAdapter();
                base.SyncAdapters.Add(_FolderTaskItemSyncAdapter);

                _GroupSyncAdapter = new GroupSyncAdapter();
                base.SyncAdapters.Add(_GroupSyncAdapter);

                _NoteFolderSyncAdapter = new NoteFolderSyncAdapter();
                base.SyncAdapters.Add(_NoteFolderSyncAdapter);

                _TaskFolderSyncAdapter = new TaskFolderSyncAdapter();
                base.SyncAdapters.Add(_TaskFolderSyncAdapter);

                _UserReminderSyncAdapter = new UserReminderSyncAdapter();
                base.SyncAdapters.Add(_UserReminderSyncAdapter);

                _PhoneNumberTypeSyncAdapter = new PhoneNumberTypeSyncAdapter();
                base.SyncAdapters.Add(_PhoneNumberTypeSyncAdapter);

                _CategorySyncAdapter = new CategorySyncAdapter();
                base.SyncAdapters.Add(_CategorySyncAdapter);

                _CustomValueSyncAdapter = new CustomValueSyncAdapter();
                base.SyncAdapters.Add(_CustomValueSyncAdapter);

                _FolderApptItemItems_Ap_DFF0F5F4SyncAdapter = new FolderApptItemItems_Ap_DFF0F5F4SyncAdapter();
                base.SyncAdapters.Add(_FolderApptItemItems_Ap_DFF0F5F4SyncAdapter);

                _FolderContactItemConta_FE4F38FCSyncAdapter = new FolderContactItemConta_FE4F38FCSyncAdapter();
                base.SyncAdapters.Add(_FolderContactItemConta_FE4F38FCSyncAdapter);

                _FolderContactItemItems_E07C250ESyncAdapter = new FolderContactItemItems_E07C250ESyncAdapter();
                base.SyncAdapters.Add(_FolderContactItemItems_E07C250ESyncAdapter);

                _FolderItemFolderItems__0D3753B0SyncAdapter = new FolderItemFolderItems__0D3753B0SyncAdapter();
                base.SyncAdapters.Add(_FolderItemFolderItems__0D3753B0SyncAdapter);

                _FolderRightSyncAdapter = new FolderRightSyncAdapter();
                base.SyncAdapters.Add(_FolderRightSyncAdapter);

                _GroupRightSyncAdapter = new GroupRightSyncAdapter();
                base.SyncAdapters.Add(_GroupRightSyncAdapter);

                _NoteFolderFolders_Fold_801F169ESyncAdapter = new NoteFolderFolders_Fold_801F169ESyncAdapter();
                base.SyncAdapters.Add(_NoteFolderFolders_Fold_801F169ESyncAdapter);

                _PhoneNumberSyncAdapter = new PhoneNumberSyncAdapter();
                base.SyncAdapters.Add(_PhoneNumberSyncAdapter);

                _TaskFolderFolders_Fold_207F1058SyncAdapter = new TaskFolderFolders_Fold_207F1058SyncAdapter();
                base.SyncAdapters.Add(_TaskFolderFolders_Fold_207F1058SyncAdapter);

                _UserApptReminderSyncAdapter = new UserApptReminderSyncAdapter();
                base.SyncAdapters.Add(_UserApptReminderSyncAdapter);

                _UserRightSyncAdapter = new UserRightSyncAdapter();
                base.SyncAdapters.Add(_UserRightSyncAdapter);

                _UserTaskReminderSyncAdapter = new UserTaskReminderSyncAdapter();
                base.SyncAdapters.Add(_UserTaskReminderSyncAdapter);

                _UserUsers_GroupGroupsSyncAdapter = new UserUsers_GroupGroupsSyncAdapter();
                base.SyncAdapters.Add(_UserUsers_GroupGroupsSyncAdapter);

                _ContactFilterSyncAdapter = new ContactFilterSyncAdapter();
                base.SyncAdapters.Add(_ContactFilterSyncAdapter);

                //REgister events handlers
                this.ApplyChangeFailed += new EventHandler<ApplyChangeFailedEventArgs>(TestServerProvider_ApplyChangeFailed);
                // Handlers are attached only after every adapter Add has succeeded, because an
                // earlier exception jumps straight to the catch.
                this.ApplyingChanges += new EventHandler<ApplyingChangesEventArgs>(FirebirdServerSyncProvider_ApplyingChanges);
                this.ChangesSelected += new EventHandler<ChangesSelectedEventArgs>(FirebirdServerSyncProvider_ChangesSelected);

            } catch (Exception exx) {
                Tracer.Instance.WriteLine("FirebirdServerSyncProvider(): " + exx.ToString(), Tracer.MessageTypes.Error);
            }
        }
        /// <summary>
        /// Because the counter is static, it counts ChangesSelected events across every provider
        /// instance in the process, and the increment has no locking.
        /// </summary>
        private  static int counter;
        void FirebirdServerSyncProvider_ChangesSelected(object sender, ChangesSelectedEventArgs e) {
            counter++;            
        }

        /// <summary>
        /// Runs before uploaded changes are written to the server. A new Random is created on every
        /// call, and Next(100, 1000) yields 100 through 999, since the upper bound is exclusive.
        /// That single offset is shared by every row in this call.
        /// </summary>
        void FirebirdServerSyncProvider_ApplyingChanges(object sender, ApplyingChangesEventArgs e) {
            int serverOffset;
            Random random = new Random();            
            serverOffset = random.Next(100, 1000);

            StringBuilder sb = new StringBuilder();
            // The log text is built only when the change set has tables; otherwise nothing is
            // logged later either.
            if (e.Changes.Tables.Count > 0) {
                sb.Append("Server Provider - ApplyingChanges. TableCount: ").Append(e.Changes.Tables.Count);
                // Log who request the changes
                try {
                    // Looks up the stored description of the uploading client in
                    // REGISTEREDCLIENTS, using OriginatorId as the hash key, on the provider's own
                    // open connection.
                    FbCommand fbCommand = new FbCommand("SELECT CLIENTINFORMATION FROM REGISTEREDCLIENTS WHERE CLIENTIDHASH = @clientIdHash", (FbConnection)this.Connection);
                    fbCommand.Parameters.Add(new FbParameter("@clientIdHash", e.Context.OriginatorId));
                    // ExecuteScalar is re-run for the null test, the DBNull test and the append,
                    // so a matching client costs three round trips. When no row exists or the
                    // value is NULL, only the originator id is logged.
                    if (fbCommand.ExecuteScalar() != null && fbCommand.ExecuteScalar() != System.DBNull.Value) {
                        sb.Append(", OriginatorId: ").Append(e.Context.OriginatorId).Append("\n\n " + fbCommand.ExecuteScalar().ToString());
                    } else {
                        sb.Append(", OriginatorId: ").Append(e.Context.OriginatorId).Append("\n\n ");
                    }
                } catch (Exception ex) {
                    Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                    sb.Append(", OriginatorId: ").Append(e.Context.OriginatorId).Append("\n\n ");
                }
            }

            try {

                // All updated records will have their OptimisticLockField shifted by the same offset
                for (int t = 0; t < e.Changes.Tables.Count; t++) {
                    for (int r = 0; r < e.Changes.Tables[t].Rows.Count; r++) {
                        if (e.Changes.Tables[t].Rows[r].RowState != DataRowState.Deleted && e.Changes.Tables[t].Columns.Contains("OOptimisticLockField")) {
                            var value = e.Changes.Tables[t].Rows[r]["OOptimisticLockField"];
                            // A NULL lock value counts as 0. For example, with an offset of 437, a
                            // NULL becomes 437 and a stored 5 becomes 442. The (int) cast assumes
                            // the column holds boxed Int32 values.
                            if (value == System.DBNull.Value) value = 0;
                            e.Changes.Tables[t].Rows[r]["OOptimisticLockField"] = ((int)value) + serverOffset;
                        }
                    }
                }

                // The summary is logged only after all rows have been shifted; if the loop throws,
                // just the error below is written.
                if (e.Changes.Tables.Count > 0) {
                    Tracer.Instance.WriteLine(sb.ToString(), Tracer.MessageTypes.Information);
                }
            } catch (Exception ex) {
                Tracer.Instance.WriteLine("ServerProvider_ApplyingChanges: " + ex.ToString(), Tracer.MessageTypes.Error);

            }
        }

        /// <summary>
        /// Handles conflicts and errors raised while applying changes on the server. The framework
        /// reads e.Action back after the handler returns.
        /// </summary>
        private void TestServerProvider_ApplyChangeFailed(object sender, ApplyChangeFailedEventArgs e) {
            // In this case,a server or client update has occurred since the last sync.
            //  The last update wins.
            if (e.Conflict.ConflictType != ConflictType.ErrorsOccurred) {
                // If the client update is newer than the server update,
                //   set the Action property value to RetryWithForceWrite.
                object clientModified = LastModified(e.Conflict.ClientChange);
                object serverModified = LastModified(e.Conflict.ServerChange);
                if (clientModified is DateTime && serverModified is DateTime && ((DateTime)clientModified > (DateTime)serverModified)) {
                    e.Action = ApplyAction.RetryWithForceWrite;
                } else {
                    // Otherwise, the server update wins. Set the Action
                    //   property value to continue and do nothing.
                    e.Action = ApplyAction.Continue;
                }
            }

            // Errors are not settled here and e.Action is left unchanged; the handler only writes
            // e.Error to the tracer twice.
            if (e.Conflict.ConflictType == ConflictType.ErrorsOccurred) {
                Tracer.Instance.WriteLine("ServerProvider_ApplyChangeFailed: " + e.Error.ToString(), Tracer.MessageTypes.Error);
                Tracer.Instance.WriteLine("ServerProvider_ApplyChangeFailed: " + e.Error.Data.Keys.ToString() + " " + e.Error.ToString(), Tracer.MessageTypes.Error);
            }

            // If the connection is broken or closed, roll back the transaction.
            if (e.Connection.State == ConnectionState.Broken || e.Connection.State == ConnectionState.Closed) {
                e.Transaction.Rollback();
            }
        }

        /// <summary>
        /// Returns the last-modified value of the first row, or DBNull when there is no readable row.
        /// </summary>
        private static object LastModified(DataTable table) {
            // Only the first row is read, since each conflict side is handled as a single-row
            // table. A NULL column value comes back as DBNull and fails the DateTime test in the
            // caller, so that side never wins by date.
            if (table == null || table.Rows.Count == 0 || table.Rows[0].RowState == DataRowState.Deleted) return DBNull.Value;
            return table.Rows[0]["OSFLASTMODIFIED"];
        }
    }
}
