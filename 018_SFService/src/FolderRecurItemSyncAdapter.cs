/*
 * Binds the Sync Framework server operations for the FolderRecurItem table to Firebird stored
 * procedures, one per SyncAdapter command slot. Of the three adapters this one has the widest row:
 * start and end timestamps, two Char flags, a location, a recurrence pattern stored as a text
 * blob, and integer type and status values, all sent alongside the shared @OOID and sync
 * bookkeeping columns. The constructor builds all commands first and then names the table. At sync
 * time the framework supplies values by name and reads @sync_row_count after every write to decide
 * whether a conflict occurred.
 */
using Microsoft.Synchronization.Data.Server;

namespace SFService {
    /// <summary>
    /// Carries no fields; the base SyncAdapter stores the commands and table name that the
    /// constructor sets.
    /// </summary>
    public class FolderRecurItemSyncAdapter : SyncAdapter {
        
        /// <summary>
        /// Running both setup methods here makes every instance ready for use. Neither method reads
        /// what the other sets, so their order has no effect.
        /// </summary>
        public FolderRecurItemSyncAdapter() {
            this.InitializeCommands();
            this.InitializeAdapterProperties();
        }
        
        /// <summary>
        /// The debugger skips this method under Just My Code. None of the commands has a
        /// connection, so each depends on one being attached before it runs.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitializeCommands() {
            // Every table column is passed in, because the framework maps a row's values onto
            // parameters with the same names. A column missing here would simply not reach the
            // procedure.
            this.InsertCommand = new global::FirebirdSql.Data.FirebirdClient.FbCommand();
            this.InsertCommand.CommandText = "SP_INSERT_FolderRecurItem";
            this.InsertCommand.CommandType = global::System.Data.CommandType.StoredProcedure;
            // @OAllDay and @OIsRecurrening are declared as Char, so they travel as strings, not
            // booleans. Whatever values the rows hold are passed through unchanged.
            this.InsertCommand.Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter("@OAllDay", global::FirebirdSql.Data.FirebirdClient.FbDbType.Char));
            // An Integer is sent as-is; this class assigns no meaning to its values.
            this.InsertCommand.Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter("@OAppointmentType", global::FirebirdSql.Data.FirebirdClient.FbDbType.Integer));
            // @OEnd and @OStart are both TimeStamp, so date and time travel together. Nothing here
            // checks that the start falls before the end.
            this.InsertCommand.Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter("@OEnd", global::FirebirdSql.Data.FirebirdClient.FbDbType.TimeStamp));
            this.InsertCommand.Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter("@OIsRecurrening", global::FirebirdSql.Data.FirebirdClient.FbDbType.Char));
            // VarChar for the location, while the recurrence pattern below uses Text. The pattern
            // is therefore not bounded by a declared string length.
            this.InsertCommand.Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter("@OLocation", global::FirebirdSql.Data.FirebirdClient.FbDbType.VarChar));
            this.InsertCommand.Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter("@OOID", global::FirebirdSql.Data.FirebirdClient.FbDbType.Char));
            // Treated as opaque text; it is neither parsed nor validated anywhere in this class.
            this.InsertCommand.Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter("@ORecurPattern", global::FirebirdSql.Data.FirebirdClient.FbDbType.Text));
            this.InsertCommand.Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter("@OSFLASTMODIFIED", global::FirebirdSql.Data.FirebirdClient.FbDbType.TimeStamp));
            this.InsertCommand.Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter("@OSYNC_SOURCE", global::FirebirdSql.Data.FirebirdClient.FbDbType.Integer));
            this.InsertCommand.Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter("@OStart", global::FirebirdSql.Data.FirebirdClient.FbDbType.TimeStamp));
            // Another Integer passed through unchanged, with no range checked here.
            this.InsertCommand.Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter("@OStatus", global::FirebirdSql.Data.FirebirdClient.FbDbType.Integer));
            this.InsertCommand.Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter("@OUPDATE_ORIGINATOR_ID", global::FirebirdSql.Data.FirebirdClient.FbDbType.Integer));
            // Identifies the sending client to the procedure; it is a session value, not a column
            // of the row.
            this.InsertCommand.Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter("@sync_client_id_hash", global::FirebirdSql.Data.FirebirdClient.FbDbType.Integer));
            // The procedure writes the affected row count here. A value of 0 makes the framework
            // treat the insert as failed and look for a conflict, while 1 marks it as applied.
            global::FirebirdSql.Data.FirebirdClient.FbParameter fbParameter = new global::FirebirdSql.Data.FirebirdClient.FbParameter("@sync_row_count", global::FirebirdSql.Data.FirebirdClient.FbDbType.Integer);
            fbParameter.Direction = global::System.Data.ParameterDirection.Output;
            this.InsertCommand.Parameters.Add(fbParameter);
            // A delete needs only the key, so none of the appointment columns are declared for it.
            this.DeleteCommand = new global::FirebirdSql.Data.FirebirdClient.FbCommand();
            this.DeleteCommand.CommandText = "SP_DELETE_FolderRecurItem";
            this.DeleteCommand.CommandType = global::System.Data.CommandType.StoredProcedure;
            this.DeleteCommand.Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter("@OOID", global::FirebirdSql.Data.FirebirdClient.FbDbType.Char));
            // With this flag false, the procedure can compare the server row against
            // @sync_last_received_anchor and decline the delete if the row changed after that
            // anchor. The framework sets it true to force the client's delete through during
            // conflict resolution.
            this.DeleteCommand.Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter("@sync_force_write", global::FirebirdSql.Data.FirebirdClient.FbDbType.Boolean));
            this.DeleteCommand.Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter("@sync_last_received_anchor", global::FirebirdSql.Data.FirebirdClient.FbDbType.TimeStamp));
            this.DeleteCommand.Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter("@sync_client_id_hash", global::FirebirdSql.Data.FirebirdClient.FbDbType.Integer));
            // The delete has its own row-count output, read by the framework once this command
            // finishes.
            global::FirebirdSql.Data.FirebirdClient.FbParameter fbParameter2 = new global::FirebirdSql.Data.FirebirdClient.FbParameter("@sync_row_count", global::FirebirdSql.Data.FirebirdClient.FbDbType.Integer);
            fbParameter2.Direction = global::System.Data.ParameterDirection.Output;
            this.DeleteCommand.Parameters.Add(fbParameter2);
            // The update repeats the insert's full column list in the same order and adds the
            // force-write and anchor session values. Any change to one column list belongs in the
            // other as well.
            this.UpdateCommand = new global::FirebirdSql.Data.FirebirdClient.FbCommand();
            this.UpdateCommand.CommandText = "SP_UPDATE_FolderRecurItem";
            this.UpdateCommand.CommandType = global::System.Data.CommandType.StoredProcedure;
            this.UpdateCommand.Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter("@OAllDay", global::FirebirdSql.Data.FirebirdClient.FbDbType.Char));
            this.UpdateCommand.Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter("@OAppointmentType", global::FirebirdSql.Data.FirebirdClient.FbDbType.Integer));
            this.UpdateCommand.Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter("@OEnd", global::FirebirdSql.Data.FirebirdClient.FbDbType.TimeStamp));
            this.UpdateCommand.Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter("@OIsRecurrening", global::FirebirdSql.Data.FirebirdClient.FbDbType.Char));
            this.UpdateCommand.Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter("@OLocation", global::FirebirdSql.Data.FirebirdClient.FbDbType.VarChar));
            this.UpdateCommand.Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter("@OOID", global::FirebirdSql.Data.FirebirdClient.FbDbType.Char));
            this.UpdateCommand.Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter("@ORecurPattern", global::FirebirdSql.Data.FirebirdClient.FbDbType.Text));
            this.UpdateCommand.Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter("@OSFLASTMODIFIED", global::FirebirdSql.Data.FirebirdClient.FbDbType.TimeStamp));
            this.UpdateCommand.Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter("@OSYNC_SOURCE", global::FirebirdSql.Data.FirebirdClient.FbDbType.Integer));
            this.UpdateCommand.Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter("@OStart", global::FirebirdSql.Data.FirebirdClient.FbDbType.TimeStamp));
            this.UpdateCommand.Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter("@OStatus", global::FirebirdSql.Data.FirebirdClient.FbDbType.Integer));
            this.UpdateCommand.Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter("@OUPDATE_ORIGINATOR_ID", global::FirebirdSql.Data.FirebirdClient.FbDbType.Integer));
            // These session values let the procedure decline an update that would overwrite a
            // newer server change. It reports 0 rows when it does.
            this.UpdateCommand.Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter("@sync_force_write", global::FirebirdSql.Data.FirebirdClient.FbDbType.Boolean));
            this.UpdateCommand.Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter("@sync_last_received_anchor", global::FirebirdSql.Data.FirebirdClient.FbDbType.TimeStamp));
            this.UpdateCommand.Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter("@sync_client_id_hash", global::FirebirdSql.Data.FirebirdClient.FbDbType.Integer));
            // Row-count output for the update, kept separate from the insert's and delete's so
            // each write reports on its own.
            global::FirebirdSql.Data.FirebirdClient.FbParameter fbParameter3 = new global::FirebirdSql.Data.FirebirdClient.FbParameter("@sync_row_count", global::FirebirdSql.Data.FirebirdClient.FbDbType.Integer);
            fbParameter3.Direction = global::System.Data.ParameterDirection.Output;
            this.UpdateCommand.Parameters.Add(fbParameter3);
            // Run after a write reports 0 rows, to fetch the server's copy of the row by key so
            // the framework can describe the conflict.
            this.SelectConflictUpdatedRowsCommand = new global::FirebirdSql.Data.FirebirdClient.FbCommand();
            this.SelectConflictUpdatedRowsCommand.CommandText = "SP_CONUPD_FolderRecurItem";
            this.SelectConflictUpdatedRowsCommand.CommandType = global::System.Data.CommandType.StoredProcedure;
            this.SelectConflictUpdatedRowsCommand.Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter("@OOID", global::FirebirdSql.Data.FirebirdClient.FbDbType.Char));
            // For deleted-row conflicts, the client row's @OSFLASTMODIFIED value is passed
            // alongside the key, so the procedure can match on both.
            this.SelectConflictDeletedRowsCommand = new global::FirebirdSql.Data.FirebirdClient.FbCommand();
            this.SelectConflictDeletedRowsCommand.CommandText = "SP_CONDEL_FolderRecurItem";
            this.SelectConflictDeletedRowsCommand.CommandType = global::System.Data.CommandType.StoredProcedure;
            this.SelectConflictDeletedRowsCommand.Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter("@OOID", global::FirebirdSql.Data.FirebirdClient.FbDbType.Char));
            this.SelectConflictDeletedRowsCommand.Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter("@OSFLASTMODIFIED", global::FirebirdSql.Data.FirebirdClient.FbDbType.TimeStamp));
            // Returns rows inserted between the last and the new anchor. For example, with a last
            // anchor at 09:00 and a new one at 09:30, inserts stamped after 09:00 up to 09:30 are
            // sent, and 09:30 becomes the next sync's starting anchor.
            this.SelectIncrementalInsertsCommand = new global::FirebirdSql.Data.FirebirdClient.FbCommand();
            this.SelectIncrementalInsertsCommand.CommandText = "SP_INCINS_FolderRecurItem";
            this.SelectIncrementalInsertsCommand.CommandType = global::System.Data.CommandType.StoredProcedure;
            this.SelectIncrementalInsertsCommand.Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter("@sync_last_received_anchor", global::FirebirdSql.Data.FirebirdClient.FbDbType.TimeStamp));
            this.SelectIncrementalInsertsCommand.Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter("@sync_new_received_anchor", global::FirebirdSql.Data.FirebirdClient.FbDbType.TimeStamp));
            // The queries get no column values, so any per-client filtering depends on this hash
            // inside the procedure.
            this.SelectIncrementalInsertsCommand.Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter("@sync_client_id_hash", global::FirebirdSql.Data.FirebirdClient.FbDbType.Integer));
            // Update selection uses the same three inputs as inserts, so both change sets come
            // from one anchor window.
            this.SelectIncrementalUpdatesCommand = new global::FirebirdSql.Data.FirebirdClient.FbCommand();
            this.SelectIncrementalUpdatesCommand.CommandText = "SP_INCUPD_FolderRecurItem";
            this.SelectIncrementalUpdatesCommand.CommandType = global::System.Data.CommandType.StoredProcedure;
            this.SelectIncrementalUpdatesCommand.Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter("@sync_last_received_anchor", global::FirebirdSql.Data.FirebirdClient.FbDbType.TimeStamp));
            this.SelectIncrementalUpdatesCommand.Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter("@sync_new_received_anchor", global::FirebirdSql.Data.FirebirdClient.FbDbType.TimeStamp));
            this.SelectIncrementalUpdatesCommand.Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter("@sync_client_id_hash", global::FirebirdSql.Data.FirebirdClient.FbDbType.Integer));
            // Deletes are selected within the same window, so a removal reaches the client in the
            // same sync as the inserts and updates.
            this.SelectIncrementalDeletesCommand = new global::FirebirdSql.Data.FirebirdClient.FbCommand();
            this.SelectIncrementalDeletesCommand.CommandText = "SP_INCDEL_FolderRecurItem";
            this.SelectIncrementalDeletesCommand.CommandType = global::System.Data.CommandType.StoredProcedure;
            this.SelectIncrementalDeletesCommand.Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter("@sync_last_received_anchor", global::FirebirdSql.Data.FirebirdClient.FbDbType.TimeStamp));
            this.SelectIncrementalDeletesCommand.Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter("@sync_new_received_anchor", global::FirebirdSql.Data.FirebirdClient.FbDbType.TimeStamp));
            this.SelectIncrementalDeletesCommand.Parameters.Add(new global::FirebirdSql.Data.FirebirdClient.FbParameter("@sync_client_id_hash", global::FirebirdSql.Data.FirebirdClient.FbDbType.Integer));
        }
        
        /// <summary>
        /// Also skipped by the debugger under Just My Code.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitializeAdapterProperties() {
            // The framework matches this string against the sync table's name. A mismatch leaves
            // FolderRecurItem changes without these commands.
            this.TableName = "FolderRecurItem";
        }
    }
}
