/*
 * Writes new or changed appointments, tasks and contacts into the user's Firebird database. Each
 * method runs on a thread pool task with its own connection and one transaction. An item is stored
 * as rows in several tables that share the item's OID: SyncronizableItem, FolderItem,
 * FolderRecurItem for appointments and tasks, and a type table. The batch methods also add folder
 * and category link rows, reminder rows and, for contacts, phone numbers. Rows are built in
 * DataSets from GetDataSet, written with SaveDataSet in base-first order, then committed.
 */
using System;
using FirebirdSql.Data.FirebirdClient;
using System.Data.Common;
using System.Data;
using BLL;
using BLL.Trace;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace DAL
{
        public partial class FirebirdServerDataLayer
        {

                /// <summary>
                /// Starts the insert on a thread pool task and returns it at once. All appointments
                /// are written in one transaction, so either every one is stored or none is.
                /// Failures are logged inside the task and not rethrown, so the returned task still
                /// completes normally when nothing was saved.
                /// </summary>
                internal Task InsertAppointments(IEnumerable<FolderApptItem> appts)
                {
                        // The lambda captures appts and enumerates it on the pool thread after
                        // this method has returned. A lazily built sequence is evaluated then, and
                        // changes the caller makes to the items in the meantime can end up in the
                        // rows.
                        Task t = Task.Factory.StartNew(() => {
                                try
                                {
                                        // Each call opens its own connection, so concurrent saves
                                        // do not share connection or transaction state.
                                        using (FbConnection conn = new FbConnection(GetUserConnectionString_UTF8()))
                                        {
                                                // If the connection cannot be opened, the exception
                                                // goes to the catch below and no table is touched.
                                                conn.Open();
                                                // The using block disposes the transaction on every
                                                // exit. Only the path that reaches Commit keeps the
                                                // rows.
                                                using (FbTransaction tran = conn.BeginTransaction())
                                                {
                                                        // The filter is used to get each table's column
                                                        // layout to add new rows to. Every row added below
                                                        // is written in the same transaction.
                                                        DataSet ds_si = GetDataSet("SyncronizableItem", "OID IS NULL", tran, conn);
                                                        // FolderItem, FolderRecurItem and FolderApptItem are
                                                        // loaded the same way. All four tables get rows
                                                        // keyed by the appointment's OID.
                                                        DataSet ds_fi = GetDataSet("FolderItem", "OID IS NULL", tran, conn);
                                                        DataSet ds_fri = GetDataSet("FolderRecurItem", "OID IS NULL", tran, conn);
                                                        DataSet ds_fai = GetDataSet("FolderApptItem", "OID IS NULL", tran, conn);

                                                        // The two link tables and two reminder tables get
                                                        // their empty layouts too, so the loop can add their
                                                        // rows in the same pass as the item rows.
                                                        DataSet ds_faif = GetDataSet("FolderApptItemItems_Ap_DFF0F5F4", "OID IS NULL", tran, conn);
                                                        DataSet ds_fifi = GetDataSet("FolderItemFolderItems__0D3753B0", "OID IS NULL", tran, conn);
                                                        // UserReminder and UserApptReminder together hold
                                                        // each reminder, one row in each.
                                                        DataSet ds_ur = GetDataSet("UserReminder", "OID IS NULL", tran, conn);
                                                        DataSet ds_uar = GetDataSet("UserApptReminder", "OID IS NULL", tran, conn);

                                                        // An exception anywhere in this loop skips Commit.
                                                        // Disposing the transaction then discards every row
                                                        // of the batch, not just the failing item.
                                                        foreach (FolderApptItem appt in appts)
                                                        {
                                                                // Split drops empty entries, so "a;;b;" gives two
                                                                // ids. DesiredFolderIds must not be null here, or
                                                                // the whole batch fails; no categories is null.
                                                                string[] fids = appt.DesiredFolderIds.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                                                                // For DesiredCatIds "g1;g2" this gives two ids, each
                                                                // looked up as a category further down.
                                                                string[] cids = (appt.DesiredCatIds ?? "").Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                                                                // An appointment with no folder aborts the whole
                                                                // batch, including appointments that were already
                                                                // valid.
                                                                if (fids.Length == 0)
                                                                {
                                                                        throw new Exception("Saving appointment without folder assignment is not supported.");
                                                                }

                                                                // SyncronizableItem
                                                                DataRow dr_si = ds_si.Tables[0].NewRow();
                                                                // The same OID keys the SyncronizableItem,
                                                                // FolderItem, FolderRecurItem and FolderApptItem
                                                                // rows, which together make up one appointment.
                                                                dr_si["OID"] = (Guid)appt.OID;
                                                                // Created and LastModified come from the appointment
                                                                // itself, not from the clock, so an item keeps the
                                                                // times it already has.
                                                                dr_si["Created"] = (DateTime)appt.Created;
                                                                dr_si["LastModified"] = (DateTime)appt.LastModified;
                                                                // New rows start their lock counter at 1.
                                                                dr_si["OptimisticLockField"] = 1;
                                                                // InsertOrUpdateAppointment writes the same 13 when
                                                                // it has to create the row, so both paths mark
                                                                // appointments alike.
                                                                dr_si["ObjectType"] = 13;// AppointmentItem 
                                                                // Every row written in this file gets
                                                                // UPDATE_ORIGINATOR_ID 0, link and reminder rows
                                                                // included.
                                                                dr_si["UPDATE_ORIGINATOR_ID"] = 0;
                                                                // NewRow only creates a row with the table's schema.
                                                                // Rows.Add attaches it to the table in the Added
                                                                // state.
                                                                ds_si.Tables[0].Rows.Add(dr_si);

                                                                // FolderItem
                                                                DataRow dr_fi = ds_fi.Tables[0].NewRow();
                                                                // FolderItem reuses the appointment's OID rather
                                                                // than getting its own.
                                                                dr_fi["OID"] = (Guid)appt.OID;
                                                                // Unlike the task path, appointments fill
                                                                // LocalOutlookEntryId, Label and IsPrivate in
                                                                // FolderItem.
                                                                dr_fi["LocalOutlookEntryId"] = (string)appt.LocalOutlookEntryId;
                                                                dr_fi["Subject"] = (string)appt.Subject;
                                                                dr_fi["Description"] = (string)appt.Description;
                                                                dr_fi["Label"] = appt.Label;
                                                                // Flags go through Net2DB instead of being stored as
                                                                // .NET booleans. The same helper is used for every
                                                                // flag in this file.
                                                                dr_fi["IsPrivate"] = Net2DB(appt.IsPrivate);
                                                                dr_fi["UPDATE_ORIGINATOR_ID"] = 0;
                                                                ds_fi.Tables[0].Rows.Add(dr_fi);

                                                                // FolderRecurItem
                                                                DataRow dr_fri = ds_fri.Tables[0].NewRow();
                                                                // FolderRecurItem reuses the appointment's OID too.
                                                                dr_fri["OID"] = (Guid)appt.OID;
                                                                // Appointments write both Start and End. The task
                                                                // path writes only Start.
                                                                dr_fri["Start"] = (DateTime)appt.Start;
                                                                dr_fri["End"] = (DateTime)appt.End;
                                                                // RecurPattern, Status and AppointmentType are
                                                                // stored without a cast, as the properties return
                                                                // them.
                                                                dr_fri["RecurPattern"] = appt.RecurPattern;
                                                                dr_fri["IsRecurrening"] = Net2DB(appt.IsRecurrening);
                                                                dr_fri["AllDay"] = Net2DB(appt.AllDay);
                                                                dr_fri["Location"] = (string)appt.Location;
                                                                dr_fri["Status"] = appt.Status;
                                                                dr_fri["AppointmentType"] = appt.AppointmentType;
                                                                dr_fri["UPDATE_ORIGINATOR_ID"] = 0;
                                                                ds_fri.Tables[0].Rows.Add(dr_fri);

                                                                // FolderApptItem
                                                                DataRow dr_fai = ds_fai.Tables[0].NewRow();
                                                                // FolderApptItem is the fourth row keyed by the
                                                                // appointment's OID.
                                                                dr_fai["OID"] = (Guid)appt.OID;
                                                                dr_fai["UPDATE_ORIGINATOR_ID"] = 0;
                                                                // The raw id lists are stored as given. The link
                                                                // rows below are derived from the parsed ids.
                                                                dr_fai["DesiredFolderIds"] = (string)appt.DesiredFolderIds;
                                                                dr_fai["DesiredCatIds"] = (string)appt.DesiredCatIds;
                                                                // DesiredContactIds is only stored as text. No
                                                                // contact link rows are made from it in this method.
                                                                dr_fai["DesiredContactIds"] = (string)appt.DesiredContactIds;
                                                                ds_fai.Tables[0].Rows.Add(dr_fai);

                                                                // FolderApptItemItems_Ap_DFF0F5F4
                                                                foreach (string fids_s in fids)
                                                                {
                                                                        // An id that is not a valid Guid string throws here
                                                                        // and fails the whole batch. The same id listed
                                                                        // twice gives two link rows, because each link row
                                                                        // gets its own new OID.
                                                                        Guid fid = new Guid(fids_s);
                                                                        // For DesiredFolderIds "f1;f2" the loop adds two
                                                                        // rows, each with its own new OID.
                                                                        DataRow dr_faif = ds_faif.Tables[0].NewRow();
                                                                        dr_faif["OID"] = (Guid)Guid.NewGuid();
                                                                        // Folders takes the parsed folder id and Items the
                                                                        // appointment's OID. The folder id is not checked
                                                                        // against known folders here.
                                                                        dr_faif["Folders"] = fid;
                                                                        dr_faif["Items"] = appt.OID;
                                                                        // Link rows start their lock counter at 1, like the
                                                                        // item rows.
                                                                        dr_faif["OptimisticLockField"] = 1; 
                                                                        dr_faif["UPDATE_ORIGINATOR_ID"] = 0;
                                                                        ds_faif.Tables[0].Rows.Add(dr_faif);
                                                            
                                                                }

                                                                // FolderItemFolderItems__0D3753B0
                                                                foreach (string cids_s in cids)
                                                                {
                                                                        // An id that is not a valid Guid string throws here,
                                                                        // before the lookup, and fails the batch.
                                                                        Guid cid = new Guid(cids_s);
                                                                        // Category ids with no matching category are skipped
                                                                        // without error, so DesiredCatIds may list more
                                                                        // categories than get linked.
                                                                        Category cat = App.Instance.GetCatergoryById(cid);
                                                                        if (cat != null)
                                                                        {
                                                                                DataRow dr_fifi = ds_fifi.Tables[0].NewRow();
                                                                                // Each category link gets its own new OID, so a
                                                                                // category listed twice gives two rows.
                                                                                dr_fifi["OID"] = (Guid)Guid.NewGuid();
                                                                                // Categories takes the category id and FolderItems
                                                                                // the appointment's OID.
                                                                                dr_fifi["Categories"] = cid;
                                                                                dr_fifi["FolderItems"] = appt.OID;
                                                                                dr_fifi["OptimisticLockField"] = 1;
                                                                                dr_fifi["UPDATE_ORIGINATOR_ID"] = 0; 
                                                                                ds_fifi.Tables[0].Rows.Add(dr_fifi);
                                                                        }
                                                                }

                                                                /* UserReminder */
                                                                foreach (UserApptReminder r in appt.GetUserReminders())
                                                                {
                                                                        // Each reminder of the appointment gives two rows,
                                                                        // one in UserReminder and one in UserApptReminder,
                                                                        // added side by side.
                                                                        DataRow dr_ur = ds_ur.Tables[0].NewRow();
                                                                        // The UserReminder row and its UserApptReminder row
                                                                        // share the reminder's OID.
                                                                        dr_ur["OID"] = r.OID;
                                                                        // Reminder and UserId are copied from the reminder
                                                                        // object as they are.
                                                                        dr_ur["Reminder"] = r.Reminder;
                                                                        dr_ur["UserId"] = r.UserId;
                                                                        dr_ur["ObjectType"] = 15;//UserApptReminder
                                                                        dr_ur["UPDATE_ORIGINATOR_ID"] = 0;
                                                                        ds_ur.Tables[0].Rows.Add(dr_ur);

                                                                        DataRow dr_uar = ds_uar.Tables[0].NewRow();
                                                                        dr_uar["OID"] = r.OID;
                                                                        // The link uses the reminder's own ApptId, not
                                                                        // appt.OID.
                                                                        dr_uar["Appt"] = r.ApptId;
                                                                        dr_uar["UPDATE_ORIGINATOR_ID"] = 0;
                                                                        ds_uar.Tables[0].Rows.Add(dr_uar);
                                                                }                                                                               
                                                        }

                                                        // Base tables are saved first and link and reminder
                                                        // tables last, so that rows referring to an item OID
                                                        // are written after the rows that carry it. Keep
                                                        // this order when adding tables.
                                                        SaveDataSet(ds_si, conn, tran);
                                                        SaveDataSet(ds_fi, conn, tran);
                                                        SaveDataSet(ds_fri, conn, tran);
                                                        SaveDataSet(ds_fai, conn, tran);

                                                        // Folder and category links are written after all
                                                        // four base tables. The reminder pairs come last,
                                                        // with UserReminder saved before UserApptReminder.
                                                        SaveDataSet(ds_faif, conn, tran);
                                                        SaveDataSet(ds_fifi, conn, tran);
                                                        SaveDataSet(ds_ur, conn, tran);
                                                        SaveDataSet(ds_uar, conn, tran);

                                                        // Nothing is visible to other connections until this
                                                        // point.
                                                        tran.Commit();
                                                }
                                        }
                                }
                                catch(Exception ex)
                                {
                                        // ex.ToString() writes the message, the stack trace and
                                        // any inner exceptions to the trace at Error level.
                                        Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                                }
                        });
                        // The task is returned without waiting. Waiting on it only tells that the
                        // attempt ended.
                        return t;
                }

                /// <summary>
                /// Updates the appointment's own four rows in place, or creates them if they are
                /// missing, in one transaction. Folder, category and reminder link rows are not
                /// touched here. Only the DesiredFolderIds, DesiredCatIds and DesiredContactIds
                /// strings change. Failures are logged, not raised.
                /// </summary>
                internal Task InsertOrUpdateAppointment(FolderApptItem appt)
                {
                        // As in the batch methods, appt's properties are read on the pool thread
                        // after this method has returned.
                        Task t = Task.Factory.StartNew(() => {
                                try
                                {
                                        using (FbConnection conn = new FbConnection(GetUserConnectionString_UTF8()))
                                        {
                                                // Each call opens a separate connection, so two
                                                // calls for the same OID use separate connections
                                                // and transactions.
                                                conn.Open();
                                                using (FbTransaction tran = conn.BeginTransaction())
                                                {
                                                        // Loads at most the row for this OID. An empty
                                                        // result leads to a new row being created below.
                                                        DataSet ds_si = GetDataSet("SyncronizableItem", "OID = '" + appt.OID + "'", tran, conn);
                                                        // Each of the four tables is loaded on its own. A
                                                        // row missing in only one table is therefore created
                                                        // there while the others are updated.
                                                        DataSet ds_fi = GetDataSet("FolderItem", "OID = '" + appt.OID + "'", tran, conn);
                                                        DataSet ds_fri = GetDataSet("FolderRecurItem", "OID = '" + appt.OID + "'", tran, conn);
                                                        DataSet ds_fai = GetDataSet("FolderApptItem", "OID = '" + appt.OID + "'", tran, conn);

                                                        // SyncronizableItem
                                                        DataRow dr_si = GetOrCreateSingleRow(ds_si.Tables[0]);
                                                        // Added means that no row existed. Created,
                                                        // ObjectType and the lock field are set only then,
                                                        // so an existing row keeps its creation time.
                                                        if (dr_si.RowState == DataRowState.Added)
                                                        {
                                                                // Only a new row gets its OID set. An existing row
                                                                // was found by that OID already.
                                                                dr_si["OID"] = (Guid)appt.OID;
                                                                // Created is written only here, when the row is new.
                                                                dr_si["Created"] = (DateTime)appt.Created;
                                                                dr_si["ObjectType"] = 13;//AppointmentItem
                                                                // On update the lock counter is not written in this
                                                                // method, so it keeps the value it was loaded with.
                                                                dr_si["OptimisticLockField"] = 1;
                                                                dr_si["UPDATE_ORIGINATOR_ID"] = 0;
                                                        }
                                                        // LastModified is written on both insert and update.
                                                        dr_si["LastModified"] = (DateTime)appt.LastModified;


                                                        // FolderItem
                                                        DataRow dr_fi = GetOrCreateSingleRow(ds_fi.Tables[0]);
                                                        // A new FolderItem row gets only its key and
                                                        // originator in this block. The content fields below
                                                        // are written for new and existing rows alike.
                                                        if (dr_fi.RowState == DataRowState.Added)
                                                        {
                                                                dr_fi["OID"] = (Guid)appt.OID;
                                                                dr_fi["UPDATE_ORIGINATOR_ID"] = 0;
                                                        }
                                                        // These fields are overwritten on every call, so the
                                                        // stored row always takes the appointment's current
                                                        // values, empty ones included.
                                                        dr_fi["LocalOutlookEntryId"] = (string)appt.LocalOutlookEntryId;
                                                        dr_fi["Subject"] = (string)appt.Subject;
                                                        dr_fi["Description"] = (string)appt.Description;
                                                        dr_fi["Label"] = appt.Label;
                                                        dr_fi["IsPrivate"] = Net2DB(appt.IsPrivate);


                                                        // FolderRecurItem
                                                        DataRow dr_fri = GetOrCreateSingleRow(ds_fri.Tables[0]);
                                                        // FolderRecurItem follows the same pattern: key
                                                        // fields only when the row is new, dates and
                                                        // recurrence on every call.
                                                        if (dr_fri.RowState == DataRowState.Added)
                                                        {
                                                                dr_fri["OID"] = (Guid)appt.OID;
                                                                dr_fri["UPDATE_ORIGINATOR_ID"] = 0;
                                                        }
                                                        // Start, End and the recurrence fields replace the
                                                        // stored ones even when they did not change.
                                                        dr_fri["Start"] = (DateTime)appt.Start;
                                                        dr_fri["End"] = (DateTime)appt.End;
                                                        dr_fri["RecurPattern"] = appt.RecurPattern;
                                                        dr_fri["IsRecurrening"] = Net2DB(appt.IsRecurrening);
                                                        dr_fri["AllDay"] = Net2DB(appt.AllDay);
                                                        dr_fri["Location"] = (string)appt.Location;
                                                        dr_fri["Status"] = appt.Status;
                                                        dr_fri["AppointmentType"] = appt.AppointmentType;


                                                        // FolderApptItem
                                                        DataRow dr_fai = GetOrCreateSingleRow(ds_fai.Tables[0]);
                                                        // FolderApptItem follows the same pattern as the
                                                        // three tables above.
                                                        if (dr_fai.RowState == DataRowState.Added)
                                                        {
                                                                dr_fai["OID"] = (Guid)appt.OID;
                                                                dr_fai["UPDATE_ORIGINATOR_ID"] = 0;
                                                        }
                                                        // The link rows made at insert are kept as they
                                                        // were. After an update, the stored text can
                                                        // therefore list folders or categories that differ
                                                        // from the existing link rows.
                                                        dr_fai["DesiredFolderIds"] = (string)appt.DesiredFolderIds;
                                                        dr_fai["DesiredCatIds"] = (string)appt.DesiredCatIds;
                                                        dr_fai["DesiredContactIds"] = (string)appt.DesiredContactIds;


                                                        // The tables are saved in the same order as on
                                                        // insert, with SyncronizableItem first.
                                                        SaveDataSet(ds_si, conn, tran);
                                                        SaveDataSet(ds_fi, conn, tran);
                                                        SaveDataSet(ds_fri, conn, tran);
                                                        SaveDataSet(ds_fai, conn, tran);

                                                        // All four tables commit together. If any save above
                                                        // threw, none of the changes are kept.
                                                        tran.Commit();
                                                }
                                        }
                                }
                                catch (Exception ex)
                                {
                                        Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                                }
                        });
                        return t;
                }

                /// <summary>
                /// Inserts all tasks in one transaction, in the same way as InsertAppointments.
                /// Tasks fill fewer FolderItem and FolderRecurItem columns than appointments. The
                /// rest are left to their column defaults.
                /// </summary>
                internal Task InsertTasks(IEnumerable<FolderTaskItem> tasks)
                {
                        Task t = Task.Factory.StartNew(() =>
                        {
                                try
                                {
                                        // Each batch call has its own connection and transaction,
                                        // as in InsertAppointments.
                                        using (FbConnection conn = new FbConnection(GetUserConnectionString_UTF8()))
                                        {
                                                conn.Open();
                                                using (FbTransaction tran = conn.BeginTransaction())
                                                {
                                                        DataSet ds_si = GetDataSet("SyncronizableItem", "OID IS NULL", tran, conn);
                                                        DataSet ds_fi = GetDataSet("FolderItem", "OID IS NULL", tran, conn);
                                                        DataSet ds_fri = GetDataSet("FolderRecurItem", "OID IS NULL", tran, conn);
                                                        // FolderTaskItem takes the place of FolderApptItem
                                                        // for tasks.
                                                        DataSet ds_fti = GetDataSet("FolderTaskItem", "OID IS NULL", tran, conn);

                                                        // Tasks use their own folder link table,
                                                        // TaskFolderFolders_Fold_207F1058, but share
                                                        // FolderItemFolderItems__0D3753B0 with appointments
                                                        // and contacts.
                                                        DataSet ds_tff = GetDataSet("TaskFolderFolders_Fold_207F1058", "OID IS NULL", tran, conn);
                                                        DataSet ds_fifi = GetDataSet("FolderItemFolderItems__0D3753B0", "OID IS NULL", tran, conn);
                                                        DataSet ds_ur = GetDataSet("UserReminder", "OID IS NULL", tran, conn);
                                                        DataSet ds_utr = GetDataSet("UserTaskReminder", "OID IS NULL", tran, conn);

                                                        // tasks is enumerated on the pool thread, after
                                                        // InsertTasks has returned.
                                                        foreach (FolderTaskItem task in tasks)
                                                        {
                                                                // Only DesiredFolderIds is required to be non-null
                                                                // here. DesiredCatIds is checked before it is split
                                                                // below.
                                                                string[] fids = task.DesiredFolderIds.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                                                                // A task with no folder aborts the whole batch.
                                                                if (fids.Length == 0)
                                                                {
                                                                        throw new Exception("Saving task without folder assignment is not supported.");
                                                                }

                                                                // SyncronizableItem
                                                                DataRow dr_si = ds_si.Tables[0].NewRow();
                                                                // The task's OID keys all four of its base rows.
                                                                dr_si["OID"] = (Guid)task.OID;
                                                                dr_si["Created"] = (DateTime)task.Created;
                                                                dr_si["LastModified"] = (DateTime)task.LastModified;
                                                                dr_si["OptimisticLockField"] = 1;
                                                                // ObjectType 17 marks these rows as tasks. The
                                                                // update path uses the same value.
                                                                dr_si["ObjectType"] = 17;// TaskItem 
                                                                dr_si["UPDATE_ORIGINATOR_ID"] = 0;
                                                                ds_si.Tables[0].Rows.Add(dr_si);

                                                                // FolderItem
                                                                DataRow dr_fi = ds_fi.Tables[0].NewRow();
                                                                // Tasks write only Subject and Description to
                                                                // FolderItem. LocalOutlookEntryId, Label and
                                                                // IsPrivate are not set.
                                                                dr_fi["OID"] = (Guid)task.OID;
                                                                dr_fi["UPDATE_ORIGINATOR_ID"] = 0;
                                                                dr_fi["Subject"] = (string)task.Subject;
                                                                dr_fi["Description"] = (string)task.Description;
                                                                ds_fi.Tables[0].Rows.Add(dr_fi);

                                                                // FolderRecurItem
                                                                DataRow dr_fri = ds_fri.Tables[0].NewRow();
                                                                // FolderRecurItem also carries the task's OID.
                                                                dr_fri["OID"] = (Guid)task.OID;
                                                                dr_fri["UPDATE_ORIGINATOR_ID"] = 0;
                                                                // Only Start and Location are written. End,
                                                                // RecurPattern, the flags, Status and
                                                                // AppointmentType are not set for tasks.
                                                                dr_fri["Start"] = (DateTime)task.Start;
                                                                dr_fri["Location"] = (string)task.Location;
                                                                ds_fri.Tables[0].Rows.Add(dr_fri);

                                                                // FolderTaskItem
                                                                DataRow dr_fti = ds_fti.Tables[0].NewRow();
                                                                // FolderTaskItem is the task's fourth row with the
                                                                // same OID.
                                                                dr_fti["OID"] = (Guid)task.OID;
                                                                dr_fti["UPDATE_ORIGINATOR_ID"] = 0;
                                                                // As for appointments, the raw id strings are stored
                                                                // next to the link rows built from them.
                                                                dr_fti["DesiredFolderIds"] = (string)task.DesiredFolderIds;
                                                                dr_fti["DesiredCatIds"] = (string)task.DesiredCatIds;
                                                                // The cast stores the enum value in the row.
                                                                dr_fti["Priority"] = (TaskItemPriority)task.Priority;
                                                                // Progress is stored as a double, and the two
                                                                // efforts below as Single values.
                                                                dr_fti["Progress"] = (double)task.Progress;
                                                                // Finished and Cancelled go through Net2DB like the
                                                                // other flags.
                                                                dr_fti["Finished"] = Net2DB(task.Finished);
                                                                dr_fti["Deadline"] = (DateTime)task.Deadline;
                                                                dr_fti["EffortPlanned"] = (Single)task.EffortPlanned;
                                                                dr_fti["EffortReal"] = (Single)task.EffortReal;
                                                                dr_fti["Cancelled"] = Net2DB(task.Cancelled);
                                                                ds_fti.Tables[0].Rows.Add(dr_fti);

                                                                // TaskFolderFolders_Fold_207F1058
                                                                foreach (string fids_s in fids)
                                                                {
                                                                        // An invalid folder id string throws and fails the
                                                                        // whole batch.
                                                                        Guid fid = new Guid(fids_s);
                                                                        // One link row per folder id, each with a new OID.
                                                                        // "f1;f1" gives two rows for the same folder.
                                                                        DataRow dr_tff = ds_tff.Tables[0].NewRow();
                                                                        dr_tff["OID"] = (Guid)Guid.NewGuid();
                                                                        dr_tff["Folders"] = fid;
                                                                        // Items takes the task's OID and Folders the parsed
                                                                        // folder id.
                                                                        dr_tff["Items"] = task.OID;
                                                                        dr_tff["OptimisticLockField"] = 1;
                                                                        dr_tff["UPDATE_ORIGINATOR_ID"] = 0;
                                                                        ds_tff.Tables[0].Rows.Add(dr_tff);
                                                                }

                                                                // FolderItemFolderItems__0D3753B0
                                                                if (!string.IsNullOrEmpty(task.DesiredCatIds))
                                                                {
                                                                        // Unlike appointments, category ids are not looked
                                                                        // up here. Every parsed id becomes a link row,
                                                                        // whether or not a matching category exists.
                                                                        string[] cids = task.DesiredCatIds.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);

                                                                        foreach (string cids_s in cids)
                                                                        {
                                                                                // An invalid Guid string throws and fails the whole
                                                                                // batch.
                                                                                Guid cid = new Guid(cids_s);
                                                                                DataRow dr_fifi = ds_fifi.Tables[0].NewRow();
                                                                                // Each category link row gets its own new OID.
                                                                                dr_fifi["OID"] = (Guid)Guid.NewGuid();
                                                                                // Categories takes the category id and FolderItems
                                                                                // the task's OID.
                                                                                dr_fifi["Categories"] = cid;
                                                                                dr_fifi["FolderItems"] = task.OID;
                                                                                dr_fifi["OptimisticLockField"] = 1;
                                                                                dr_fifi["UPDATE_ORIGINATOR_ID"] = 0;
                                                                                ds_fifi.Tables[0].Rows.Add(dr_fifi);
                                                                        }
                                                                }

                                                                /* UserReminder */
                                                                foreach (UserTaskReminder r in task.GetUserReminders())
                                                                {
                                                                        // Each reminder gives a UserReminder row and a
                                                                        // UserTaskReminder row.
                                                                        DataRow dr_ur = ds_ur.Tables[0].NewRow();
                                                                        dr_ur["OID"] = r.OID;
                                                                        // The UserReminder row and its UserTaskReminder row
                                                                        // share the reminder's OID.
                                                                        dr_ur["Reminder"] = r.Reminder;
                                                                        // Reminder and UserId are copied unchanged.
                                                                        dr_ur["UserId"] = r.UserId;
                                                                        dr_ur["ObjectType"] = 18;//UserTaskReminder
                                                                        dr_ur["UPDATE_ORIGINATOR_ID"] = 0;
                                                                        ds_ur.Tables[0].Rows.Add(dr_ur);

                                                                        DataRow dr_utr = ds_utr.Tables[0].NewRow();
                                                                        dr_utr["OID"] = (Guid)r.OID;
                                                                        // The link uses the reminder's own TaskId, not
                                                                        // task.OID.
                                                                        dr_utr["Task"] = (Guid)r.TaskId;
                                                                        dr_utr["UPDATE_ORIGINATOR_ID"] = 0;
                                                                        ds_utr.Tables[0].Rows.Add(dr_utr);
                                                                }
                                                        }

                                                        // Base tables are saved first, then link and
                                                        // reminder tables, so that rows referring to a task
                                                        // OID follow the rows that carry it.
                                                        SaveDataSet(ds_si, conn, tran);
                                                        SaveDataSet(ds_fi, conn, tran);
                                                        SaveDataSet(ds_fri, conn, tran);
                                                        SaveDataSet(ds_fti, conn, tran);

                                                        // Reminder pairs are written last, with UserReminder
                                                        // saved before UserTaskReminder.
                                                        SaveDataSet(ds_tff, conn, tran);
                                                        SaveDataSet(ds_fifi, conn, tran);
                                                        SaveDataSet(ds_ur, conn, tran);
                                                        SaveDataSet(ds_utr, conn, tran);

                                                        tran.Commit();
                                                }
                                        }
                                }
                                catch (Exception ex)
                                {
                                        Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                                }
                        });
                        return t;
                }

                /// <summary>
                /// Updates the task's own four rows in place, or creates them if they are missing.
                /// Folder, category and reminder link rows are not touched. Failures are logged,
                /// not raised.
                /// </summary>
                internal Task InsertOrUpdateTask(FolderTaskItem task)
                {
                        // task is read on the pool thread after this method has returned.
                        Task t = Task.Factory.StartNew(() => {
                                try
                                {
                                        using (FbConnection conn = new FbConnection(GetUserConnectionString_UTF8()))
                                        {
                                                conn.Open();
                                                using (FbTransaction tran = conn.BeginTransaction())
                                                {
                                                        // Each table is loaded by the task's OID, so at most
                                                        // its own row comes back, and a missing row is
                                                        // created below.
                                                        DataSet ds_si = GetDataSet("SyncronizableItem", "OID = '" + task.OID + "'", tran, conn);
                                                        DataSet ds_fi = GetDataSet("FolderItem", "OID = '" + task.OID + "'", tran, conn);
                                                        DataSet ds_fri = GetDataSet("FolderRecurItem", "OID = '" + task.OID + "'", tran, conn);
                                                        DataSet ds_fti = GetDataSet("FolderTaskItem", "OID = '" + task.OID + "'", tran, conn);

                                                        // SyncronizableItem
                                                        DataRow dr_si = GetOrCreateSingleRow(ds_si.Tables[0]);
                                                        // Created, ObjectType and the lock field are set
                                                        // only when the row is new, so an existing task
                                                        // keeps its creation time.
                                                        if (dr_si.RowState == DataRowState.Added)
                                                        {
                                                                // The OID is set only on a new row.
                                                                dr_si["OID"] = (Guid)task.OID;
                                                                dr_si["Created"] = (DateTime)task.Created;
                                                                dr_si["ObjectType"] = 17;//TaskItem
                                                                // An existing row's lock counter is left as loaded.
                                                                dr_si["OptimisticLockField"] = 1;
                                                                dr_si["UPDATE_ORIGINATOR_ID"] = 0;
                                                        }
                                                        dr_si["LastModified"] = (DateTime)task.LastModified;


                                                        // FolderItem
                                                        DataRow dr_fi = GetOrCreateSingleRow(ds_fi.Tables[0]);
                                                        // FolderItem gets its key fields only when new, and
                                                        // Subject and Description on every call.
                                                        if (dr_fi.RowState == DataRowState.Added)
                                                        {
                                                                dr_fi["OID"] = (Guid)task.OID;
                                                                dr_fi["UPDATE_ORIGINATOR_ID"] = 0;
                                                        }
                                                        // Subject and Description overwrite the stored
                                                        // values on every call.
                                                        dr_fi["Subject"] = (string)task.Subject;
                                                        dr_fi["Description"] = (string)task.Description;


                                                        // FolderRecurItem
                                                        DataRow dr_fri = GetOrCreateSingleRow(ds_fri.Tables[0]);
                                                        // As on insert, only Start and Location are kept
                                                        // current for tasks.
                                                        if (dr_fri.RowState == DataRowState.Added)
                                                        {
                                                                dr_fri["OID"] = (Guid)task.OID;
                                                                dr_fri["UPDATE_ORIGINATOR_ID"] = 0;
                                                        }
                                                        dr_fri["Start"] = (DateTime)task.Start;
                                                        dr_fri["Location"] = (string)task.Location;


                                                        // FolderTaskItem
                                                        DataRow dr_fti = GetOrCreateSingleRow(ds_fti.Tables[0]);
                                                        // FolderTaskItem holds the task's own fields and is
                                                        // overwritten in full apart from its key.
                                                        if (dr_fti.RowState == DataRowState.Added)
                                                        {
                                                                dr_fti["OID"] = (Guid)task.OID;
                                                                dr_fti["UPDATE_ORIGINATOR_ID"] = 0;
                                                        }
                                                        // The id strings change here while the link rows
                                                        // made at insert stay as they were, so the two can
                                                        // differ after an update.
                                                        dr_fti["DesiredFolderIds"] = (string)task.DesiredFolderIds;
                                                        dr_fti["DesiredCatIds"] = (string)task.DesiredCatIds;
                                                        dr_fti["Priority"] = (TaskItemPriority)task.Priority;
                                                        dr_fti["Progress"] = (double)task.Progress;
                                                        dr_fti["Finished"] = Net2DB(task.Finished);
                                                        dr_fti["Deadline"] = (DateTime)task.Deadline;
                                                        dr_fti["EffortPlanned"] = (Single)task.EffortPlanned;
                                                        dr_fti["EffortReal"] = (Single)task.EffortReal;
                                                        dr_fti["Cancelled"] = Net2DB(task.Cancelled);


                                                        // Saved in the same base-table order as InsertTasks,
                                                        // with SyncronizableItem first.
                                                        SaveDataSet(ds_si, conn, tran);
                                                        SaveDataSet(ds_fi, conn, tran);
                                                        SaveDataSet(ds_fri, conn, tran);
                                                        SaveDataSet(ds_fti, conn, tran);

                                                        // The four tables commit together or not at all.
                                                        tran.Commit();
                                                }
                                        }
                                }
                                catch (Exception ex)
                                {
                                        Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                                }
                        });
                        return t;
                }

                /// <summary>
                /// Inserts all contacts, with their folder links, category links and phone numbers,
                /// in one transaction. Contacts have no FolderRecurItem row. Failures are logged,
                /// not raised.
                /// </summary>
                internal Task InsertContacts(IEnumerable<FolderContactItem> contacts)
                {
                        // contacts is enumerated on the pool thread, after this method has
                        // returned.
                        Task t = Task.Factory.StartNew(() => {
                                try
                                {
                                        // One connection and one transaction cover the whole
                                        // contact batch.
                                        using (FbConnection conn = new FbConnection(GetUserConnectionString_UTF8()))
                                        {
                                                conn.Open();
                                                using (FbTransaction tran = conn.BeginTransaction())
                                                {
                                                        // Contacts get no reminder rows in this method, so
                                                        // only six layouts are loaded.
                                                        DataSet ds_si = GetDataSet("SyncronizableItem", "OID IS NULL", tran, conn);
                                                        DataSet ds_fi = GetDataSet("FolderItem", "OID IS NULL", tran, conn);
                                                        DataSet ds_fci = GetDataSet("FolderContactItem", "OID IS NULL", tran, conn);
                                                        // FolderContactItemItems_E07C250E is the folder link
                                                        // table for contacts. Category links go to the
                                                        // shared FolderItemFolderItems__0D3753B0 table.
                                                        DataSet ds_fcif = GetDataSet("FolderContactItemItems_E07C250E", "OID IS NULL", tran, conn);
                                                        DataSet ds_fifi = GetDataSet("FolderItemFolderItems__0D3753B0", "OID IS NULL", tran, conn);
                                                        // Phone numbers get their own rows here, and each
                                                        // also gets a SyncronizableItem row in ds_si.
                                                        DataSet ds_npcl = GetDataSet("PhoneNumber", "OID IS NULL", tran, conn);

                                                        // ds_si gets one row per contact plus one per stored
                                                        // phone number. A contact with two numbers adds
                                                        // three rows to it.
                                                        foreach (FolderContactItem contact in contacts)
                                                        {
                                                                // Both DesiredFolderIds and DesiredCatIds must be
                                                                // non-null here, or the whole batch fails.
                                                                string[] fids = contact.DesiredFolderIds.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                                                                string[] cids = contact.DesiredCatIds.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                                                                // A contact with no folder aborts the whole batch.
                                                                if (fids.Length == 0)
                                                                {
                                                                        throw new Exception("Saving contact without folder assignment is not supported.");
                                                                }

                                                                // SyncronizableItem
                                                                DataRow dr_si = ds_si.Tables[0].NewRow();
                                                                // The contact's OID keys its SyncronizableItem,
                                                                // FolderItem and FolderContactItem rows.
                                                                dr_si["OID"] = (Guid)contact.OID;
                                                                dr_si["Created"] = (DateTime)contact.Created;
                                                                dr_si["LastModified"] = (DateTime)contact.LastModified;
                                                                dr_si["OptimisticLockField"] = 1;
                                                                dr_si["ObjectType"] = 14;// FolderContactItem = 14
                                                                dr_si["UPDATE_ORIGINATOR_ID"] = 0;
                                                                ds_si.Tables[0].Rows.Add(dr_si);

                                                                // FolderItem
                                                                DataRow dr_fi = ds_fi.Tables[0].NewRow();
                                                                // FolderItem reuses the contact's OID.
                                                                dr_fi["OID"] = (Guid)contact.OID;
                                                                // Contacts fill the same FolderItem columns as
                                                                // appointments, including LocalOutlookEntryId, Label
                                                                // and IsPrivate.
                                                                dr_fi["LocalOutlookEntryId"] = (string)contact.LocalOutlookEntryId;
                                                                dr_fi["Subject"] = (string)contact.Subject;
                                                                dr_fi["Description"] = (string)contact.Description;
                                                                dr_fi["Label"] = contact.Label;
                                                                dr_fi["IsPrivate"] = Net2DB(contact.IsPrivate);
                                                                dr_fi["UPDATE_ORIGINATOR_ID"] = 0;
                                                                ds_fi.Tables[0].Rows.Add(dr_fi);

                                                                // FolderContactItem
                                                                DataRow dr_fci = ds_fci.Tables[0].NewRow();
                                                                // The contact fields below are copied one to one by
                                                                // column name, without casts, except Gender and
                                                                // Picture.
                                                                dr_fci["OID"] = (Guid)contact.OID;
                                                                dr_fci["UPDATE_ORIGINATOR_ID"] = 0;
                                                                dr_fci["Anniversary"] = contact.Anniversary;
                                                                dr_fci["AssistantName"] = contact.AssistantName;
                                                                dr_fci["Birthday"] = contact.Birthday;
                                                                dr_fci["BusinessAddressCity"] = contact.BusinessAddressCity;
                                                                dr_fci["BusinessAddressCountry"] = contact.BusinessAddressCountry;
                                                                dr_fci["BusinessAddressPostalCode"] = contact.BusinessAddressPostalCode;
                                                                dr_fci["BusinessAddressPostOfficeBox"] = contact.BusinessAddressPostOfficeBox;
                                                                dr_fci["BusinessAddressState"] = contact.BusinessAddressState;
                                                                dr_fci["BusinessAddressStreet"] = contact.BusinessAddressStreet;
                                                                dr_fci["Children"] = contact.Children;
                                                                dr_fci["CompanyName"] = contact.CompanyName;
                                                                dr_fci["CustomerID"] = contact.CustomerID;
                                                                dr_fci["Department"] = contact.Department;
                                                                dr_fci["Email1Address"] = contact.Email1Address;
                                                                dr_fci["Email2Address"] = contact.Email2Address;
                                                                dr_fci["Email3Address"] = contact.Email3Address;
                                                                dr_fci["FacebookId"] = contact.FacebookId;
                                                                dr_fci["Firstname"] = contact.Firstname;
                                                                // Gender is converted for storage rather than
                                                                // written as the .NET value.
                                                                dr_fci["Gender"] = Net2DB_Gender(contact.Gender);
                                                                dr_fci["Hobby"] = contact.Hobby;
                                                                dr_fci["HomeAddressCity"] = contact.HomeAddressCity;
                                                                dr_fci["HomeAddressCountry"] = contact.HomeAddressCountry;
                                                                dr_fci["HomeAddressPostalCode"] = contact.HomeAddressPostalCode;
                                                                dr_fci["HomeAddressPostOfficeBox"] = contact.HomeAddressPostOfficeBox;
                                                                dr_fci["HomeAddressState"] = contact.HomeAddressState;
                                                                dr_fci["HomeAddressStreet"] = contact.HomeAddressStreet;
                                                                dr_fci["JobTitle"] = contact.JobTitle;
                                                                dr_fci["Language"] = contact.Language;
                                                                dr_fci["Lastname"] = contact.Lastname;
                                                                dr_fci["LinkedinId"] = contact.LinkedinId;
                                                                dr_fci["Middlename"] = contact.Middlename;
                                                                dr_fci["OfficeLocation"] = contact.OfficeLocation;
                                                                dr_fci["OtherAddressCity"] = contact.OtherAddressCity;
                                                                dr_fci["OtherAddressCountry"] = contact.OtherAddressCountry;
                                                                dr_fci["OtherAddressPostalCode"] = contact.OtherAddressPostalCode;
                                                                dr_fci["OtherAddressPostOfficeBox"] = contact.OtherAddressPostOfficeBox;
                                                                dr_fci["OtherAddressState"] = contact.OtherAddressState;
                                                                dr_fci["OtherAddressStreet"] = contact.OtherAddressStreet;
                                                                // The picture is stored as the byte array from
                                                                // PictureByteArray.
                                                                dr_fci["Picture"] = (byte[])contact.PictureByteArray;
                                                                dr_fci["Salutation"] = contact.Salutation;
                                                                dr_fci["Spouse"] = contact.Spouse;
                                                                dr_fci["Suffix"] = contact.Suffix;
                                                                dr_fci["Title"] = contact.Title;
                                                                dr_fci["TwitterId"] = contact.TwitterId;
                                                                dr_fci["WebPage"] = contact.WebPage;
                                                                ds_fci.Tables[0].Rows.Add(dr_fci);

                                                                // FolderContactItemItems_E07C250E
                                                                foreach (string fids_s in fids)
                                                                {
                                                                        // An invalid folder id throws and fails the batch.
                                                                        // "f1;f2" gives two link rows with new OIDs.
                                                                        Guid fid = new Guid(fids_s);
                                                                        DataRow dr_fcif = ds_fcif.Tables[0].NewRow();
                                                                        dr_fcif["OID"] = (Guid)Guid.NewGuid();
                                                                        dr_fcif["Folders"] = fid;
                                                                        // Items takes the contact's OID and Folders the
                                                                        // parsed folder id.
                                                                        dr_fcif["Items"] = contact.OID;
                                                                        dr_fcif["OptimisticLockField"] = 1;
                                                                        dr_fcif["UPDATE_ORIGINATOR_ID"] = 0;
                                                                        ds_fcif.Tables[0].Rows.Add(dr_fcif);
                                                                }

                                                                // FolderItemFolderItems__0D3753B0
                                                                foreach (string cids_s in cids)
                                                                {
                                                                        // Category ids are not checked against known
                                                                        // categories here. Every parsed id gets a link row,
                                                                        // and an invalid Guid string fails the batch.
                                                                        Guid cid = new Guid(cids_s);
                                                                        DataRow dr_fifi = ds_fifi.Tables[0].NewRow();
                                                                        // Each category link gets a new OID, so "c1;c2"
                                                                        // gives two rows.
                                                                        dr_fifi["OID"] = (Guid)Guid.NewGuid();
                                                                        dr_fifi["Categories"] = cid;
                                                                        // FolderItems takes the contact's OID.
                                                                        dr_fifi["FolderItems"] = contact.OID;
                                                                        dr_fifi["OptimisticLockField"] = 1;
                                                                        dr_fifi["UPDATE_ORIGINATOR_ID"] = 0;
                                                                        ds_fifi.Tables[0].Rows.Add(dr_fifi);
                                                                }

                                                                //Phone Numbers
                                                                Dictionary<App.PhoneNumerTypes, string> tempPhonesNumers = contact.GetTempPhoneNumbers();
                                                                // Only non-empty numbers are stored. A null or empty
                                                                // entry produces no rows.
                                                                foreach(var tphone in tempPhonesNumers){
                                                                        if (!string.IsNullOrEmpty(tphone.Value)){
                                                                                // Each phone number becomes an item of its own. It
                                                                                // gets a new OID, the contact's timestamps and a
                                                                                // SyncronizableItem row.
                                                                                DataRow dr_si_phone = ds_si.Tables[0].NewRow();
                                                                                dr_si_phone["OID"] = Guid.NewGuid();
                                                                                dr_si_phone["Created"] = contact.Created;
                                                                                dr_si_phone["LastModified"] = contact.LastModified;
                                                                                dr_si_phone["OptimisticLockField"] = 1;
                                                                                dr_si_phone["ObjectType"] = 23;// PhoneNumber = 23
                                                                                dr_si_phone["UPDATE_ORIGINATOR_ID"] = 0;
                                                                                ds_si.Tables[0].Rows.Add(dr_si_phone);
                                                                                // The PhoneNumber row is built right after its
                                                                                // SyncronizableItem row.
                                                                                DataRow dr_ds_npcl = ds_npcl.Tables[0].NewRow();
                                                                                // The PhoneNumber row reuses the OID just generated
                                                                                // for its SyncronizableItem row, which ties the two
                                                                                // together.
                                                                                dr_ds_npcl["OID"] = dr_si_phone["OID"];
                                                                                // Number is stored as given, after the empty check
                                                                                // above.
                                                                                dr_ds_npcl["Number"] = tphone.Value;
                                                                                // The type key is converted with
                                                                                // Net2DB_PhoneNumberType before it is stored.
                                                                                dr_ds_npcl["PhoneNumberType"] = Net2DB_PhoneNumberType(tphone.Key);
                                                                                // Contact links the number to its owner by the
                                                                                // contact's OID.
                                                                                dr_ds_npcl["Contact"] = contact.OID;
                                                                                dr_ds_npcl["UPDATE_ORIGINATOR_ID"] = 0;
                                                                                ds_npcl.Tables[0].Rows.Add(dr_ds_npcl);
                                                                        }
                                                                }
                                                        }
                                                        // ds_si is saved first, so the SyncronizableItem
                                                        // rows of contacts and phone numbers are written
                                                        // before the FolderItem, FolderContactItem and
                                                        // PhoneNumber rows that share their OIDs.
                                                        SaveDataSet(ds_si, conn, tran);
                                                        // FolderItem and FolderContactItem follow, then the
                                                        // folder and category links.
                                                        SaveDataSet(ds_fi, conn, tran);
                                                        SaveDataSet(ds_fci, conn, tran);
                                                        SaveDataSet(ds_fcif, conn, tran);
                                                        SaveDataSet(ds_fifi, conn, tran);
                                                        // Phone numbers are saved last, after the
                                                        // SyncronizableItem rows their OIDs come from and
                                                        // the contact rows they point to.
                                                        SaveDataSet(ds_npcl, conn, tran);
                                                        // All contacts and their numbers commit together.
                                                        tran.Commit();
                                                }
                                        }
                                }
                                catch (Exception ex)
                                {
                                        Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                                }
                        });
                        // The caller gets the task at once, before any row is written.
                        return t;
                }
        }
}
