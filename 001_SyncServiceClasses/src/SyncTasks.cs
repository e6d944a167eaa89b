/*
 * Synchronizes the tasks of one local folder with a remote client across two requests. Sync builds
 * a compare table that joins the stored sync-result rows (the last agreed hash for each id pair)
 * with the tasks posted in the request and the tasks read from the local database. From that table
 * it chooses the actions the client must perform and the local changes to make, and returns both
 * in one XML reply. The client pass runs first and edits the in-memory sync-result table; the
 * local pass then saves the task tables and all pending sync-result changes together. SyncOk
 * handles the follow-up request: it stores the remote ids the client assigned to newly sent tasks
 * and marks those pairs confirmed.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Data;
using System.Web;
using System.Net;

using GoogleSyncService;

namespace SyncService.Classes
{
    /// <summary>
    /// Each instance is bound to one request, one user id and one folder id. The tables loaded
    /// during Sync live in instance fields, which the later steps of Sync read and change.
    /// </summary>
    public class SyncTasks
    {
        /// <summary>
        /// These maps are static and filled once, under a lock, by the first constructor, so all
        /// instances share one copy. The key sets must match the posted property names and the local column
        /// names exactly, or the lookups below throw KeyNotFoundException.
        /// </summary>
        static Dictionary<string, string> colNamesSync2Remote = null;
        static Dictionary<string, string> colNamesRemote2Sync = null;
        static Dictionary<string, string> colNamesSync2Local = null;
        static Dictionary<string, string> colNamesLocal2Sync = null;

        /// <summary>
        /// Only properties listed in these two maps go through the value converter, and the map
        /// value is the type name passed to it. Remote due and local Deadline are the only
        /// converted columns; every other value is copied as it is.
        /// </summary>
        static Dictionary<string, string> convertibleColTypesRemote = null;
        static Dictionary<string, string> convertibleColTypesLocal = null;
        static readonly object colNamesLock = new object();

        /// <summary>
        /// These are the separators of the posted format: {--} between the properties of a task,
        /// {__} between a property's name and value, and {==} between the local and remote id of a
        /// mapping. Each is a one-element array because String.Split with string separators takes
        /// an array.
        /// </summary>
        static string[] splitterValue = { "{--}" };
        static string[] splitterProperty = { "{__}" };
        static string[] splitterIds = { "{==}" };

        LocalDB localDB;
        Hash hash;
        ValueConverter valueConverter;
        /// <summary>
        /// Holds the sync-result rows for this host and folder. BuildCompareTableTasks loads them,
        /// both action passes edit them, and they are saved at the end of MakeLocalActions.
        /// </summary>
        DataTable dtSyncRes;

        string syncFolder;

        /// <summary>
        /// MakeLocalActions reads this table to find the object type id it stamps on new task rows.
        /// </summary>
        DataTable dtObjectTypes;

        HttpRequest Request;
        string userId;

        public SyncTasks(LocalDB p_localDB, HttpRequest p_request, string p_userId, XmlLogger logger)
        {
            localDB = p_localDB;
            this.Request = p_request;
            this.userId = p_userId;
            this.logger = logger;

            if (string.IsNullOrEmpty(this.Request["todoCount"]))
            {
                throw new ArgumentException("No 'todoCount'");
            }
            if (string.IsNullOrEmpty(this.Request["folderId"]))
            {
                throw new ArgumentException("No 'folderId' specified");
            }
            if (string.IsNullOrEmpty(this.Request["version"]))
            {
                throw new ArgumentException("No 'version' specified");
            }

            // Only protocol version 1 is accepted. Any other value, for example "2", throws, and
            // the exception message names both versions.
            if (this.Request["version"] != "1")
            {
                throw new ArgumentException("Sync protocol version mismatch. iGartarel is " + this.Request["version"] + ", Gartarel is 1");
            }
            string command = this.Request["command"];

            this.syncFolder = this.Request["folderId"];

            // The null check runs inside the lock and tests the map built last. The first
            // constructor therefore builds all six maps, and every later constructor skips the
            // block.
            lock (colNamesLock)
            {
            if (convertibleColTypesLocal == null)
            {
            colNamesSync2Remote = new Dictionary<string, string>();
            colNamesSync2Remote.Add("RID", "id");
            colNamesSync2Remote.Add("RSUBJECT", "summary");
            colNamesSync2Remote.Add("RNOTE", "note");
            colNamesSync2Remote.Add("RDUE", "due");
            colNamesSync2Remote.Add("RCOMPLETE", "complete");
            colNamesSync2Remote.Add("RPRIORITY", "prio");

            colNamesRemote2Sync = new Dictionary<string, string>();
            colNamesRemote2Sync.Add("id", "RID");
            colNamesRemote2Sync.Add("summary", "RSUBJECT");
            colNamesRemote2Sync.Add("note", "RNOTE");
            colNamesRemote2Sync.Add("due", "RDUE");
            colNamesRemote2Sync.Add("complete", "RCOMPLETE");
            colNamesRemote2Sync.Add("prio", "RPRIORITY");

            convertibleColTypesRemote = new Dictionary<string, string>();
            convertibleColTypesRemote.Add("due", "UNIX_TIMESTAMP");

            colNamesSync2Local = new Dictionary<string, string>();
            colNamesSync2Local.Add("LID", "OID");
            colNamesSync2Local.Add("LSUBJECT", "Subject");
            colNamesSync2Local.Add("LNOTE", "Note");
            colNamesSync2Local.Add("LDUE", "Deadline");
            colNamesSync2Local.Add("LCOMPLETE", "Finished");
            colNamesSync2Local.Add("LPRIORITY", "Priority");
            colNamesSync2Local.Add("LGCRECORD", "GCRecord");

            colNamesLocal2Sync = new Dictionary<string, string>();
            colNamesLocal2Sync.Add("OID", "LID");
            colNamesLocal2Sync.Add("Subject", "LSUBJECT");
            colNamesLocal2Sync.Add("Note", "LNOTE");
            colNamesLocal2Sync.Add("Deadline", "LDUE");
            colNamesLocal2Sync.Add("Finished", "LCOMPLETE");
            colNamesLocal2Sync.Add("Priority", "LPRIORITY");
            colNamesLocal2Sync.Add("GCRecord", "LGCRECORD");

            convertibleColTypesLocal = new Dictionary<string,string>();
            convertibleColTypesLocal.Add("Deadline", "DateTime");
            }
            }

            this.hash = new Hash();
            this.valueConverter = new ValueConverter();

            // This is loaded once per instance. It must contain a row whose TypeName is
            // 'BLL.FolderTaskItem', or MakeLocalActions throws.
            dtObjectTypes = localDB.GetObjectTypesTable();
        }

        XmlLogger logger;

        /// <summary>
        /// Converts the tasks posted by the remote client into sync-internal format (columns RID, [RSUBJECT,RNOTE,] LID, [LSUBJECT,LNOTE,] RHOST, HASH) 
        /// and creates sync internal actions for transferring to remote client.
        /// </summary>
        public string Sync()
        {
            // The compare table must exist before either action pass runs. The out tables are the
            // local task tables the database call loaded; they are kept so MakeLocalActions can
            // edit and save them.
            logger.WriteStartElement("BuildCompareTable");
            DataTable outdtlSynchronizable;
            DataTable outdtlFolderItem;
            DataTable outdtlFolderRecurItem;
            DataTable outdtlFolderTaskItem;
            DataTable outdtlTask2Folder;
            DataTable dtCompare = BuildCompareTableTasks(out outdtlSynchronizable, out outdtlFolderItem, out outdtlFolderRecurItem, out outdtlFolderTaskItem, out outdtlTask2Folder);
            logger.writedtCompare(dtCompare);
            logger.WriteEndElement();

            logger.WriteStartElement("makeRemoteActions");
            // This runs before the local pass because it changes dtSyncRes: it adds unconfirmed
            // rows, updates HASHVAL and deletes rows. Those changes reach the database only
            // through the SaveSyncRes call at the end of MakeLocalActions.
            string strXMLRemoteOut = BuildRemoteActions(dtCompare);
            logger.WriteEndElement();

            // The client reply is parsed again so the local pass can append TASK_SERVER elements
            // under the same BBTASKSYNC root. The combined document is what Sync returns.
            XmlDocument ry = new XmlDocument();
            ry.LoadXml(strXMLRemoteOut);
            XmlNode syncNode = ry.SelectSingleNode("/BBTASKSYNC");

            //
            // PHASE2: make all required local changes
            //
            logger.WriteStartElement("makeLocalActions");
            MakeLocalActions(dtCompare,
                outdtlSynchronizable, outdtlFolderItem, outdtlFolderRecurItem, outdtlFolderTaskItem, outdtlTask2Folder,
                syncNode);
            logger.WriteEndElement();
            string strXMLRemoteOut2 = ry.OuterXml;
            return strXMLRemoteOut2;
        }

        /// <summary>
        /// Handles the confirmation request. Each mapping_i holds 'localId{==}remoteId'; for
        /// example 'a1b2{==}77' gives LID a1b2 and RID 77. The sync row with that LID gets the RID
        /// and CONFIRMED 1, so the next Sync can match the task by its remote id. A mapping whose
        /// LID has no sync row is skipped.
        /// </summary>
        public void SyncOk()
        {
            this.dtSyncRes = localDB.GetSyncRes(this.Request["remoteHost"], "TASK", this.syncFolder).Tables[0];

            int todoCount = Convert.ToInt32(this.Request["todoCount"]);
            for (int i = 0; i < todoCount; i++)
            {
                string ridMapping = this.Request["mapping_" + i];
                // RemoveEmptyEntries drops empty parts. A mapping with an empty side therefore
                // yields fewer than two entries, and reading mapping[1] throws.
                string[] mapping = ridMapping.Split(splitterIds, StringSplitOptions.RemoveEmptyEntries);
                string localId = mapping[0];
                string remoteId = mapping[1];

                DataRow[] mappingRows = this.dtSyncRes.Select("LID = '" + EscapeFilterValue(localId) + "'");
                if (mappingRows.Length > 0)
                {
                    mappingRows[0]["RID"] = remoteId;
                    mappingRows[0]["CONFIRMED"] = 1;
                }
            }

            // This saves the whole data set, whereas MakeLocalActions saves only the changes.
            this.localDB.SaveSyncRes(this.dtSyncRes.DataSet, "TASK");
        }

        /// <summary>
        /// Build a DataTable for comparison, append all columns of remote and local related tables.
        /// </summary>
        private DataTable BuildCompareTableTasks(out DataTable dtlSynchronizable, out DataTable dtlFolderItem,
            out DataTable dtlFolderRecurItem, out DataTable dtlFolderTaskItem, out DataTable dtlTask2Folder)
        {
            // The compare table has one row per task pair, keyed by RID and LID. RHASH and LHASH
            // are hashes computed now from the remote and local data, and HASHVAL is the hash
            // stored at the last sync. Both action passes choose their action by comparing these
            // three values.
            DataTable dtCompare = new DataTable("COMPARE_TASK");
            dtCompare.Columns.Add("RID", typeof(string));
            dtCompare.Columns.Add("LID", typeof(string));
            dtCompare.Columns.Add("RHOST", typeof(string));
            dtCompare.Columns.Add("RHASH", typeof(string));
            dtCompare.Columns.Add("LHASH", typeof(string));
            dtCompare.Columns.Add("HASHVAL", typeof(string));

            // Starts with every row copied from the sync result. A row is removed from this list
            // once a remote or local task matches it, and the rows still listed at the end are
            // dropped from the compare table.
            List<DataRow> rowsAlreadyExisting = new List<DataRow>();

            //
            // PHASE 1: sync tables
            //
            logger.WriteStartElement("SyncRes_Task");
            // Only the rows for this remote host, for type TASK and for this folder are loaded.
            this.dtSyncRes = localDB.GetSyncRes(this.Request["remoteHost"], "TASK", this.syncFolder).Tables[0];

            foreach (DataRow dr in this.dtSyncRes.Rows)
            {
                logger.WriteStartElement("SyncRes_TaskRow");
                logger.WriteElementString("RHOST", dr["RHOST"].ToString());
                logger.WriteElementString("RID", dr["RID"].ToString());
                logger.WriteElementString("LID", dr["LID"].ToString());
                logger.WriteElementString("HASHVAL", dr["HASHVAL"].ToString());
                logger.WriteEndElement();
                // Seed rows carry only the ids, the host and the stored hash. RHASH and LHASH stay
                // DBNull until a remote or local task fills them, and the action passes read that
                // DBNull as "missing on that side".
                DataRow drTemp = dtCompare.NewRow();
                drTemp["RHOST"] = dr["RHOST"];
                drTemp["RID"] = dr["RID"];
                drTemp["LID"] = dr["LID"];
                drTemp["HASHVAL"] = dr["HASHVAL"];
                dtCompare.Rows.Add(drTemp);

                rowsAlreadyExisting.Add(drTemp);
            }
            logger.WriteEndElement();

            //
            // PHASE 2: input remote tasks
            //
            logger.WriteStartElement("RemoteInput");
            int todoCount = Convert.ToInt32(this.Request["todoCount"]);

            // Adds a string column for each compare column named in the remote map, such as
            // RSUBJECT and RNOTE. RID already exists, so it is skipped.
            AppendRemoteColumns(dtCompare);
            for (int i = 0; i < todoCount; i++)
            {
                logger.WriteStartElement("TaskRemoteInputRow");
                string todo = this.Request["todo_" + i];
                string[] noteProps = todo.Split(splitterValue, StringSplitOptions.RemoveEmptyEntries);

                string remoteId = GetRemoteId(noteProps);
                DataRow row = null;
                bool existingRow = false;
                // A posted task whose id already has a sync row fills that row in place, so the
                // pair keeps its LID and HASHVAL.
                DataRow[] rows = dtCompare.Select("RID='" + EscapeFilterValue(remoteId) + "'");
                if (rows.Length == 0)
                {
                    row = dtCompare.NewRow();
                    logger.WriteElementString("ExistingID", "false");
                }
                else if (rows.Length == 1)
                {
                    row = rows[0];
                    existingRow = true;
                    rowsAlreadyExisting.Remove(rows[0]);
                    logger.WriteElementString("ExistingID", "true");
                }

                foreach (string propLine in noteProps)
                {
                    string propStr = System.Web.HttpUtility.UrlDecode(propLine);
                    string[] propPair = propStr.Split(splitterProperty, StringSplitOptions.None);
                    // propPair[0] must be a key of the remote map, or the indexer throws. Only
                    // 'due' is converted; every other value is stored as posted.
                    if (convertibleColTypesRemote.ContainsKey(propPair[0]))
                    {
                        row[colNamesRemote2Sync[propPair[0]]] = this.valueConverter.ConvertToSyncFormat(propPair[1], convertibleColTypesRemote[propPair[0]]);
                    }
                    else
                    {
                        row[colNamesRemote2Sync[propPair[0]]] = propPair[1];
                    }
                }

                // Assume new or non-equal rows have changed and have to be synced
                row["RHOST"] = this.Request["remoteHost"];
                // RHASH is computed only after all posted properties and RHOST are set. A sync row
                // with no matching posted task keeps RHASH as DBNull, and MakeLocalActions reads
                // that as deleted on the client.
                row["RHASH"] = hash.GetBBTaskRowHash(row);

                // The due value is converted back to the local date form here only so it can be
                // written to the log.
                object comp = row["RDUE"];
                string comp2 = this.valueConverter.ConvertToLocalFormat(comp, "DateTime").ToString();

                logger.WriteElementString("RHASH", "" + row["RHASH"]);
                logger.WriteElementString("RTITLE", "" + row["RSUBJECT"]);
                logger.WriteElementString("RNOTE", "" + row["RNOTE"]);
                logger.WriteElementString("RDUE", "" + comp2);
                logger.WriteElementString("RID", "" + row["RID"]);
                logger.WriteElementString("RHOST", "" + row["RHOST"]);
                logger.WriteElementString("RCOMPLETE", "" + row["RCOMPLETE"]);
                logger.WriteElementString("RPRIORITY", "" + row["RPRIORITY"]);
                logger.WriteEndElement();

                // A row that was found by Select is already in the table, and adding it a second
                // time would throw.
                if (!existingRow)
                {
                    dtCompare.Rows.Add(row);
                }
            }
            logger.WriteEndElement();

            //
            // PHASE 3: input local tasks
            //
            logger.WriteStartElement("LocalInput");

            // Besides the task rows, this call returns, through its out parameters, the five
            // tables a task is stored in. MakeLocalActions edits and saves those tables.
            DataTable dtlTask = localDB.GetTaskTable_ByFolder(this.syncFolder,
                out dtlSynchronizable, out dtlFolderItem, out dtlFolderRecurItem, out dtlFolderTaskItem, out dtlTask2Folder);

            AppendLocalColumns(dtCompare);
            foreach (DataRow dbRow in dtlTask.Rows)
            {
                // A row with a GCRecord is skipped. Its pair then gets no LHASH, which
                // BuildRemoteActions turns into a delete on the client.
                if (dbRow["GCRecord"] != DBNull.Value)
                {
                    // Do not sync deleted data
                    continue;
                }
                logger.WriteStartElement("TaskLocalInputRow");
                string localId = GetLocalId(dbRow);
                DataRow row = null;
                bool existingRow = false;
                // A local task matches an existing compare row only by LID. A task with no sync
                // row therefore becomes a new compare row with no RID.
                DataRow[] rows = dtCompare.Select("LID='" + localId + "'");
                if (rows.Length == 0)
                {
                    row = dtCompare.NewRow();
                    logger.WriteElementString("ExistingID", "false");
                }
                else if (rows.Length == 1)
                {
                    row = rows[0];
                    existingRow = true;
                    rowsAlreadyExisting.Remove(rows[0]);
                    logger.WriteElementString("ExistingID", "true");
                }

                // Every column of the local task table must be a key of the local map (for
                // example, Deadline maps to LDUE), or the lookup throws. Deadline is passed
                // through the converter; all other values are copied as they are.
                foreach (DataColumn dbCol in dbRow.Table.Columns)
                {
                    string colName = dbCol.ColumnName;
                    object colVal = dbRow[dbCol];

                    row[colNamesLocal2Sync[colName]] = colVal;

                    if (convertibleColTypesLocal.ContainsKey(colName))
                    {
                        row[colNamesLocal2Sync[colName]] = this.valueConverter.ConvertToSyncFormat(colVal, convertibleColTypesLocal[colName]);
                    }
                    else
                    {
                        row[colNamesLocal2Sync[colName]] = colVal;
                    }
                    logger.WriteElementString(colNamesLocal2Sync[colName], "" + colVal);
                }

                row["RHOST"] = this.Request["remoteHost"];
                // LHASH is computed only after every local column is in the row. The action passes
                // compare it with HASHVAL to detect a local change.
                row["LHASH"] = hash.GetLocalTaskRowHash(row);

                if (!existingRow)
                {
                    dtCompare.Rows.Add(row);
                }
                logger.WriteEndElement();
            }

            // The rows left here are sync pairs that neither side's input matched. Removing them
            // from the compare table means no action is taken for them in this run; the
            // sync-result rows themselves are not changed here.
            foreach (DataRow rowSkip in rowsAlreadyExisting)
            {
                // Data is present in sync result table but rdb data has been deleted.
                // Delete unconfirmed row will result in an delete for remote system and deletion in sync result table.
                dtCompare.Rows.Remove(rowSkip);
            }
            logger.WriteEndElement();
            return dtCompare;
        }

        /// <summary>
        /// Writes the client part of the reply: one TASK element for each row that needs a client
        /// action. For example, HASHVAL h0, LHASH h1 and RHASH h2 give 'update' with the local
        /// values. MakeLocalActions then skips that row because LHASH differs from HASHVAL, so when
        /// both sides changed, the local change wins.
        /// </summary>
        private string BuildRemoteActions(DataTable dtCompare)
        {
            // Build answer

            StringWriter sw = new StringWriter();

            XmlTextWriter xml = new XmlTextWriter(sw);
            xml.WriteStartDocument(false);
            xml.WriteStartElement("BBTASKSYNC");

            bool nothingWritten = true;

            foreach (DataRow row in dtCompare.Rows)
            {
                string action = "";
                try
                {
                    this.logger.WriteStartElement("TaskRemoteActionRow");

                    string remoteId = "" + row["RID"];
                    string localId = "" + row["LID"];

                    this.logger.WriteElementString("RID", remoteId);
                    this.logger.WriteElementString("LID", localId);
                    this.logger.WriteElementString("RHASH", "" + row["RHASH"]);
                    this.logger.WriteElementString("LHASH", "" + row["LHASH"]);
                    this.logger.WriteElementString("HASHVAL", "" + row["HASHVAL"]);

                    // 'new' means a local task with no remote id and no stored hash, that is, a
                    // task never sent. A local-only row that has a HASHVAL (sent but not yet
                    // confirmed) gets no action, so it is not sent twice.
                    if (localId != "" && remoteId == "" && row["HASHVAL"] == DBNull.Value)
                    {
                        action = "new";
                        this.logger.WriteElementString("RIDNEW", "");
                    }
                    else if (remoteId != "" && localId != "")
                    {
                        // When both ids are set, a missing LHASH means the local task is gone or
                        // marked deleted, so the client must delete it. Otherwise the task is
                        // resent if it changed locally since the last sync, but only when the
                        // client still posted it (RHASH is set).
                        if (row["LHASH"] == DBNull.Value)
                        {
                            action = "delete";
                        }
                        else if ("" + row["LHASH"] != "" + row["HASHVAL"] && !String.IsNullOrEmpty("" + row["RHASH"]))
                        {
                            action = "update";
                        }
                    }
                    this.logger.WriteElementString("ACTION", action);

                    if (action != "")
                    {
                        BuildRemoteNodeTask(xml, action, row);
                        nothingWritten = false;
                    }
                    this.logger.WriteEndElement();
                }
                catch (WebException webException)
                {
                    // Each exception is written to the sync log before it is rethrown to the
                    // caller.
                    this.logger.WriteException(webException);
                    throw webException;
                }
                catch (Exception ex)
                {
                    this.logger.WriteException(ex);
                    throw ex;
                }
            }

            // A reply with no actions still gets one TASK whose ACTION is 'empty', so the root
            // element is never empty.
            if (nothingWritten)
            {
                xml.WriteStartElement("TASK");
                xml.WriteStartElement("ACTION");
                xml.WriteValue("empty");
                xml.WriteEndElement();
                xml.WriteEndElement();
            }

            xml.WriteEndElement();
            xml.WriteEndDocument();
            xml.Close();

            return sw.ToString();
        }

        /// <summary>
        /// Writes one TASK element and makes the matching dtSyncRes change for it. These in-memory
        /// changes are saved only at the end of MakeLocalActions.
        /// </summary>
        private void BuildRemoteNodeTask(XmlTextWriter xml, string action, DataRow row)
        {
            xml.WriteStartElement("TASK");
            xml.WriteStartElement("ACTION");
            xml.WriteValue(action);
            xml.WriteEndElement();

            // A delete sends the remote values RSUBJECT and RNOTE, because the local ones are
            // gone. It also deletes the sync row found by RID, so the pair is dropped.
            if (action == "delete")
            {
                xml.WriteStartElement("TASK_ID");
                xml.WriteValue(row["RID"]);
                xml.WriteEndElement();
                xml.WriteStartElement("TITLE");
                xml.WriteValue(this.valueConverter.ConvertToIOSFormat(row["RSUBJECT"], "NOTNNULL_STRING"));
                xml.WriteEndElement();
                xml.WriteStartElement("NOTES");
                xml.WriteValue(this.valueConverter.ConvertToIOSFormat(row["RNOTE"], "NOTNULL_UNIXNEWLINE"));
                xml.WriteEndElement();

                DataRow[] syncRows = dtSyncRes.Select("RID='" + EscapeFilterValue("" + row["RID"]) + "'");
                if (syncRows.Length > 0)
                {
                    syncRows[0].Delete();
                }
            }
            else if (action == "new" || action == "update")
            {
                // A new task is identified to the client by its local id. The sync row created
                // here has no RID and CONFIRMED 0 until SyncOk stores the id the client reports.
                // Its HASHVAL is the current LHASH, so an unchanged task is not sent again.
                if (action == "new")
                {
                    xml.WriteStartElement("GARTAREL_ID");
                    xml.WriteValue(row["LID"]);
                    xml.WriteEndElement();

                    DataRow newSyncRow = dtSyncRes.NewRow();
                    newSyncRow["RTYPE"] = "BLACKBERRY";
                    newSyncRow["LID"] = row["LID"];
                    newSyncRow["RHOST"] = this.Request["remoteHost"];
                    newSyncRow["FOLDEROID"] = this.syncFolder;
                    newSyncRow["CONFIRMED"] = 0;
                    newSyncRow["HASHVAL"] = row["LHASH"];
                    dtSyncRes.Rows.Add(newSyncRow);
                }
                else if (action == "update")
                {
                    // Storing the sent LHASH as HASHVAL means the next Sync finds LHASH equal to
                    // HASHVAL and sends nothing unless the task changes again.
                    xml.WriteStartElement("TASK_ID");
                    xml.WriteValue(row["RID"]);
                    xml.WriteEndElement();

                    DataRow[] updateRows = dtSyncRes.Select("RID='" + EscapeFilterValue("" + row["RID"]) + "'");
                    if (updateRows.Length > 0)
                    {
                        updateRows[0]["HASHVAL"] = row["LHASH"];
                    }
                }
                // For both new and update, the title, notes, completion and priority come from the
                // local compare columns and pass through the converter with the named format.
                xml.WriteStartElement("TITLE");
                xml.WriteValue(this.valueConverter.ConvertToIOSFormat(row["LSUBJECT"], "NOTNNULL_STRING"));
                xml.WriteEndElement();
                xml.WriteStartElement("NOTES");
                xml.WriteValue(this.valueConverter.ConvertToIOSFormat(row["LNOTE"], "NOTNULL_UNIXNEWLINE"));
                xml.WriteEndElement();

                xml.WriteStartElement("COMPLETED");
                xml.WriteValue(this.valueConverter.ConvertToIOSFormat(row["LCOMPLETE"], "NOTNNULL_STRING"));
                xml.WriteEndElement();

                xml.WriteStartElement("PRIORITY");
                xml.WriteValue(this.valueConverter.ConvertToIOSFormat(row["LPRIORITY"], "NOTNNULL_STRING"));
                xml.WriteEndElement();


                // Due is sent in the converter's UNIX_TIMESTAMP form, the same type name used to
                // read the posted due value.
                xml.WriteStartElement("DUE");
                xml.WriteValue(this.valueConverter.ConvertToIOSFormat(row["LDUE"], "UNIX_TIMESTAMP"));

                xml.WriteEndElement();
            }

            xml.WriteEndElement();
        }

        /// <summary>
        /// Applies client changes to the local tables and appends a TASK_SERVER element for each
        /// action. The action is 'new' when only a remote id exists and no hash was stored,
        /// 'delete' when both ids exist but the client did not post the task, and 'update' when the
        /// client hash differs from the stored one while the local hash still equals it. For
        /// example, HASHVAL h0, LHASH h0 and RHASH h2 update the local task with the posted values.
        /// </summary>
        private void MakeLocalActions(DataTable dtCompare,
            DataTable dtlSynchronizable, DataTable dtlFolderItem,
            DataTable dtlFolderRecurItem, DataTable dtlFolderTaskItem,
            DataTable dtlTask2Folder, XmlNode syncNode)
        {
            // Throws if the type table has no row with this TypeName. The cast assumes the OID
            // column holds an int.
            int intObjTypeTask = (int) this.dtObjectTypes.Select("TypeName='BLL.FolderTaskItem'")[0]["OID"];
            
            foreach (DataRow row in dtCompare.Rows)
            {
                this.logger.WriteStartElement("TaskLocalActionRow");
                string remoteId = "" + row["RID"];
                string localId = "" + row["LID"];

                this.logger.WriteElementString("RID", remoteId);
                this.logger.WriteElementString("LID", localId);
                this.logger.WriteElementString("RHASH", "" + row["RHASH"]);
                this.logger.WriteElementString("LHASH", "" + row["LHASH"]);
                this.logger.WriteElementString("HASHVAL", "" + row["HASHVAL"]);

                string action = "";
                {
                    if (remoteId != "" && localId == "" && row["HASHVAL"] == DBNull.Value)
                    {
                        action = "new";
                    }
                    else if (remoteId != "" && localId != "")
                    {
                        if (row["RHASH"] == DBNull.Value)
                        {
                            action = "delete";
                        }
                        else if ("" + row["RHASH"] != "" + row["HASHVAL"] && "" + row["LHASH"] == "" + row["HASHVAL"])
                        {
                            action = "update";
                        }
                    }
                }
                if (action == "")
                {
                    this.logger.WriteElementString("ACTION", action);
                    this.logger.WriteEndElement();
                    continue;
                }

                // This element is created only for rows that have an action; AppendActionNodes
                // fills it after the local change is made.
                XmlElement serverItem = syncNode.OwnerDocument.CreateElement("TASK_SERVER");
                syncNode.AppendChild(serverItem);

                if (action == "new")
                {
                    // Create new local id
                    localId = System.Guid.NewGuid().ToString();

                    DateTime timestamp = DateTime.Now;
                    
                    // A new task is stored as five rows. The Synchronizable, FolderItem,
                    // FolderRecurItem and FolderTaskItem rows share the new OID, and a Task2Folder
                    // row with its own GUID links the task to the synced folder.
                    DataRow rowSynchronizable = dtlSynchronizable.NewRow();
                    rowSynchronizable["OID"] = localId;
                    rowSynchronizable["Created"] = timestamp;
                    rowSynchronizable["LastModified"] = timestamp;
                    rowSynchronizable["ObjectType"] = intObjTypeTask;
                    rowSynchronizable["OptimisticLockField"] = 0;
                    rowSynchronizable["UPDATE_ORIGINATOR_ID"] = 0;
                    dtlSynchronizable.Rows.Add(rowSynchronizable);

                    DataRow rowFolderItem = dtlFolderItem.NewRow();
                    rowFolderItem["OID"] = localId;
                    rowFolderItem["Subject"] = row["RSUBJECT"];
                    rowFolderItem["Description"] = row["RNOTE"];
                    rowFolderItem["Label"] = 0;
                    rowFolderItem["IsPrivate"] = 0;
                    rowFolderItem["UPDATE_ORIGINATOR_ID"] = 0;
                    dtlFolderItem.Rows.Add(rowFolderItem);

                    DataRow rowFolderRecurItem = dtlFolderRecurItem.NewRow();
                    rowFolderRecurItem["OID"] = localId;
                    rowFolderRecurItem["UPDATE_ORIGINATOR_ID"] = 0;
                    dtlFolderRecurItem.Rows.Add(rowFolderRecurItem);

                    DataRow rowFolderTaskItem = dtlFolderTaskItem.NewRow();
                    rowFolderTaskItem["OID"] = localId;
                    rowFolderTaskItem["Priority"] = row["RPRIORITY"];
                    rowFolderTaskItem["Deadline"] = this.valueConverter.ConvertToLocalFormat(row["RDUE"], "DateTime");
                    rowFolderTaskItem["Finished"] = row["RCOMPLETE"];
                    rowFolderTaskItem["UPDATE_ORIGINATOR_ID"] = 0;
                    dtlFolderTaskItem.Rows.Add(rowFolderTaskItem);

                    DataRow rowTask2Folder = dtlTask2Folder.NewRow();
                    rowTask2Folder["OID"] = System.Guid.NewGuid();
                    rowTask2Folder["Folders"] = this.syncFolder;
                    rowTask2Folder["Items"] = localId;
                    rowTask2Folder["OptimisticLockField"] = 0;
                    rowTask2Folder["UPDATE_ORIGINATOR_ID"] = 0;
                    dtlTask2Folder.Rows.Add(rowTask2Folder);

                    // A freshly generated GUID normally has no sync row yet, so a new one is
                    // created; the Detached check below then decides whether it must be added to
                    // the table. The row is stored as confirmed, with the remote id and with RHASH
                    // as HASHVAL, so the client's current copy counts as already synced.
                    DataRow[] syncTableRows = this.dtSyncRes.Select("LID='" + localId + "'");
                    DataRow syncTableRow = null;
                    if (syncTableRows.Length == 0)
                    {
                        syncTableRow = this.dtSyncRes.NewRow();
                        syncTableRow["RTYPE"] = "BLACKBERRY";
                    }
                    else
                    {
                        syncTableRow = syncTableRows[0];
                    }
                    syncTableRow["LID"] = localId;
                    syncTableRow["RID"] = remoteId;
                    syncTableRow["HASHVAL"] = row["RHASH"];
                    syncTableRow["CONFIRMED"] = 1;
                    syncTableRow["RHOST"] = this.Request["remoteHost"];
                    syncTableRow["FOLDEROID"] = this.syncFolder;

                    if (syncTableRow.RowState == DataRowState.Detached)
                    {
                        this.dtSyncRes.Rows.Add(syncTableRow);
                    }

                    this.AppendActionNodes(syncNode.OwnerDocument, serverItem, action, remoteId, null, null);
                }
                else if (action == "update")
                {
                    // Only rows found by OID are changed; if any of the four tables lacks the row,
                    // that table is skipped without error. A non-null OptimisticLockField is
                    // raised by one (for example, 4 becomes 5), and recurrence is cleared.
                    DateTime timestamp = DateTime.Now;

                    DataRow[] rowsSynchronizable = dtlSynchronizable.Select("OID='" + localId + "'");
                    if (rowsSynchronizable.Length > 0)
                    {
                        rowsSynchronizable[0]["LastModified"] = timestamp;
                        rowsSynchronizable[0]["ObjectType"] = intObjTypeTask;
                        if (rowsSynchronizable[0]["OptimisticLockField"] != DBNull.Value)
                        {
                            rowsSynchronizable[0]["OptimisticLockField"] = Convert.ToInt32(rowsSynchronizable[0]["OptimisticLockField"]) + 1;
                        }
                    }

                    DataRow[] rowsFolderItem = dtlFolderItem.Select("OID='" + localId + "'");
                    if (rowsFolderItem.Length > 0)
                    {
                        rowsFolderItem[0]["Description"] = row["RNOTE"];
                        rowsFolderItem[0]["Subject"] = row["RSUBJECT"];
                    }

                    DataRow[] rowsFolderRecurItem = dtlFolderRecurItem.Select("OID='" + localId + "'");
                    if (rowsFolderRecurItem.Length > 0)
                    {
                        rowsFolderRecurItem[0]["RecurPattern"] = DBNull.Value;
                        rowsFolderRecurItem[0]["IsRecurrening"] = 0;
                    }

                    DataRow[] rowsFolderTaskItem = dtlFolderTaskItem.Select("OID='" + localId + "'");
                    if (rowsFolderTaskItem.Length > 0)
                    {
                        rowsFolderTaskItem[0]["Priority"] = row["RPRIORITY"];
                        rowsFolderTaskItem[0]["Deadline"] = this.valueConverter.ConvertToLocalFormat(row["RDUE"], "DateTime");
                        rowsFolderTaskItem[0]["Finished"] = row["RCOMPLETE"];
                    }

                    // The stored hash becomes the posted RHASH, so the same client data is not
                    // applied again on the next Sync.
                    DataRow[] syncTableRows = this.dtSyncRes.Select("LID='" + localId + "'");
                    if (syncTableRows.Length > 0)
                    {
                        syncTableRows[0]["HASHVAL"] = row["RHASH"];
                        syncTableRows[0]["CONFIRMED"] = 1;
                    }

                    this.AppendActionNodes(syncNode.OwnerDocument, serverItem, action, remoteId, null, null);
                }
                else if (action == "delete")
                {
                    // A local delete only marks the task: GCRecord is set on its Synchronizable
                    // row if that row has none yet. The sync row is then deleted, and the client
                    // is sent the local title and note.
                    DataRow[] rowsSynchronizable = dtlSynchronizable.Select("OID='" + localId + "' AND GCRecord IS NULL");
                    if (rowsSynchronizable.Length > 0)
                    {
                        DataRow rowSynchronizable = rowsSynchronizable[0];
                        rowSynchronizable["GCRecord"] = "333";
                    }

                    DataRow[] syncTableRows = this.dtSyncRes.Select("LID='" + localId + "'");
                    if (syncTableRows.Length > 0)
                    {
                        syncTableRows[0].Delete();
                    }

                    this.AppendActionNodes(syncNode.OwnerDocument, serverItem, action, remoteId, row["LSUBJECT"].ToString(), row["LNOTE"].ToString());
                }
                this.logger.WriteElementString("ACTION", action);
                this.logger.WriteEndElement();
            }

            // All five task tables are saved through their data sets. The sync-result save passes
            // only the changes made during this Sync, which include the rows BuildRemoteNodeTask
            // added, changed or deleted.
            this.localDB.SaveTaskTables(dtlSynchronizable.DataSet, dtlFolderItem.DataSet, dtlFolderRecurItem.DataSet,
                dtlFolderTaskItem.DataSet, dtlTask2Folder.DataSet);

            this.localDB.SaveSyncRes(this.dtSyncRes.DataSet.GetChanges(), "TASK");
        }

        /// <summary>
        /// Title and note elements are written only when they are non-empty. Because new and update
        /// pass null for both, only delete entries carry them.
        /// </summary>
        private void AppendActionNodes(XmlDocument doc, XmlElement serverItem,
                                        string p_strAction, string p_strRID, string p_strSubj, string p_strDesc)
        {
            XmlElement xmlElemAction = doc.CreateElement("TASK_ACTION_SERVER");
            xmlElemAction.InnerText = p_strAction;
            serverItem.AppendChild(xmlElemAction);

            xmlElemAction = doc.CreateElement("TASK_ID_SERVER");
            xmlElemAction.InnerText = p_strRID;
            serverItem.AppendChild(xmlElemAction);

            if (!string.IsNullOrEmpty(p_strSubj))
            {
                xmlElemAction = doc.CreateElement("TITLE_SERVER");
                xmlElemAction.InnerText = p_strSubj;
                serverItem.AppendChild(xmlElemAction);
            }
            if (!string.IsNullOrEmpty(p_strDesc))
            {
                xmlElemAction = doc.CreateElement("NOTE_SERVER");
                xmlElemAction.InnerText = p_strDesc;
                serverItem.AppendChild(xmlElemAction);
            }
        }

        /// <summary>
        /// Adds each remote-side compare column as a string column. This must run before posted
        /// values are copied into compare rows.
        /// </summary>
        private static void AppendRemoteColumns(DataTable dtCompare)
        {
            foreach (string localCol in colNamesRemote2Sync.Values)
            {
                if (!dtCompare.Columns.Contains(localCol))
                {
                    dtCompare.Columns.Add(localCol, typeof(string));
                }
            }
        }

        /// <summary>
        /// Returns null if the task has no "id" property. It reads the URL-decoded pair.
        /// </summary>
        private static string GetRemoteId(string[] noteProps)
        {
            foreach (string line in noteProps)
            {
                string[] currNotePair = HttpUtility.UrlDecode(line).Split(splitterProperty, StringSplitOptions.None);
                if (currNotePair[0] == "id")
                {
                    return currNotePair[1];
                }
            }
            return null;
        }

        /// <summary>
        /// Adds LSUBJECT, LNOTE and the other local-side compare columns as strings; LID already
        /// exists and is skipped. This must run before local values are copied into compare rows.
        /// </summary>
        private void AppendLocalColumns(DataTable dtCompare)
        {
            foreach (string localCol in colNamesLocal2Sync.Values)
            {
                if (!dtCompare.Columns.Contains(localCol))
                {
                    dtCompare.Columns.Add(localCol, typeof(string));
                }
            }
        }

        /// <summary>
        /// Returns the OID column as text; a DBNull OID gives an empty string.
        /// </summary>
        private string GetLocalId(DataRow noteRow)
        {
            return "" + noteRow["OID"];
        }

        /// <summary>
        /// Doubles single quotes so the value can sit inside a quoted DataTable.Select literal; for
        /// example, O'Neil becomes O''Neil. Null stays null, and it concatenates into the filter as
        /// an empty literal.
        /// </summary>
        private static string EscapeFilterValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
