/*
 * Reconciles the appointments of one folder between the local database tables and the appointment
 * list that a remote device sends in the HTTP request. The constructor validates the request and
 * fills the shared static column-name maps once. Sync then builds a single compare table from
 * three sources: the stored sync records, the remote appt_N fields and the local rows. From that
 * table it writes the XML actions for the device and applies the matching local inserts, updates
 * and deletes. dtSyncRes is loaded during the compare and changed by both action builders, and it
 * is saved only at the end of MakeLocalActions. SyncOk later confirms the remote ids the device
 * reports back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Xml;
using System.IO;

using GoogleSyncService;

namespace SyncService.Classes
{
    /// <summary>
    /// Holds the state of one sync request. Sync or SyncOk must be called on an instance built from
    /// the same request, because both read the folder, remote host and counts from Request.
    /// </summary>
    public class SyncAppts
    {
        #region Members

        private LocalDB localDB;
        private Hash hash;
        private ValueConverter valueConverter;
        /// <summary>
        /// Sync-record table for this remote host, the APPT type and this folder. It stays null
        /// until BuildCompareTableAppts or SyncOk loads it, and every action builder edits this
        /// shared instance.
        /// </summary>
        private DataTable dtSyncRes = null;
        /// <summary>
        /// Static maps shared by all instances and filled once under colNamesLock. Columns in the
        /// compare table starting with R hold remote values, and those starting with L hold local
        /// values.
        /// </summary>
        private static Dictionary<string, string> colNamesSync2Remote = null;
        private static Dictionary<string, string> colNamesRemote2Sync = null;
        private static Dictionary<string, string> colNamesSync2Local = null;
        private static Dictionary<string, string> colNamesLocal2Sync = null;
        /// <summary>
        /// Maps a remote or local column name to the conversion type name handed to ValueConverter.
        /// Columns missing from these maps are copied through unchanged.
        /// </summary>
        private static Dictionary<string, string> convertibleColTypesRemote = null;
        private static Dictionary<string, string> convertibleColTypesLocal = null;
        private DateTime apptScopeStart;
        private DateTime apptScopeEnd;
        private string syncFolder;
        /// <summary>
        /// splitterValue separates the properties inside one appt_N field, splitterProperty
        /// separates a name from its value after URL decoding, and splitterIds separates the LID
        /// from the RID in a mapping_N field.
        /// </summary>
        private static string[] splitterValue = new string[]{"{--}"};
        private static string[] splitterProperty = new string[]{"{__}"};
        private static string[] splitterInnerItem = new string[] { "{<-->}" };
        private static string[] splitterInnerProperty = new string[] { "{<&&>}" };
        private static string[] splitterInnerValue = new string[] { "{<==>}" };
        private static string[] splitterIds = new string[] { "{==}" };
        /// <summary>
        /// Guards the one-time initialization of the static maps against concurrent requests.
        /// </summary>
        private static readonly object colNamesLock = new object();
        private DataTable dtObjectTypes;
        /// <summary>
        /// Every input (counts, ids, appointment fields, remoteHost) is read through this request's
        /// indexer.
        /// </summary>
        private HttpRequest Request;
        private string userId;
        private XmlLogger logger;
        #endregion Members

        #region PerObject

        /// <summary>
        /// Rejects the request with ArgumentException when apptCount, folderId or version is empty,
        /// or when version is not exactly "1". For the SYNC_APPTS command it also reads the date
        /// scope. Any other command leaves apptScopeStart and apptScopeEnd at their default
        /// DateTime values.
        /// </summary>
        public SyncAppts(LocalDB p_localDB, HttpRequest p_request, string p_userId, XmlLogger logger)
        {
            localDB = p_localDB;
            Request = p_request;
            userId = p_userId;
            this.logger = logger;

            // Perform client version control
            if (String.IsNullOrEmpty(Request["apptCount"]))
                throw new ArgumentException("No 'apptCount'");
            if (String.IsNullOrEmpty(Request["folderId"]))
                throw new ArgumentException("No 'folderId' specified");
            if (String.IsNullOrEmpty(Request["version"]))
                throw new ArgumentException("No 'version' specified");
            // The version check compares strings, so a value such as "1.0" fails it.
            if (Request["version"] != "1")
                throw new ArgumentException("Sync protocol version mismatch. iGartarel is " + Request["version"] + ", Gartarel is 1");

            string p_strCommand = Request["command"];
            syncFolder = Request["folderId"];

            // Parse appointment scope for synchronizing appointments
            try
            {
                // SCOPEFROM and SCOPETO are day offsets from today's midnight. For example,
                // SCOPEFROM=-30 and SCOPETO=60 give a range from 30 days before today to 60 days
                // after today.
                if (p_strCommand == "SYNC_APPTS")
                {
                    string p_strApptScopeStart = Request["SCOPEFROM"];
                    string p_strApptScopeEnd = Request["SCOPETO"];

                    int p_nApptScopeStart;
                    int p_nApptScopeEnd;

                    // int.Parse throws on a missing or non-numeric value. The catch below logs the
                    // real exception and replaces it with a generic ArgumentException.
                    p_nApptScopeStart = int.Parse(p_strApptScopeStart);
                    p_nApptScopeEnd = int.Parse(p_strApptScopeEnd);
                    apptScopeStart = DateTime.Today.AddDays(p_nApptScopeStart);
                    apptScopeEnd = DateTime.Today.AddDays(p_nApptScopeEnd);
                }
            }
            catch (Exception ex)
            {
                logger.WriteException(ex);
                throw new ArgumentException("Error while reading appointment scope (SCOPEFROM/SCOPETO).");
            }

            lock (colNamesLock)
            {
            // Only colNamesSync2Remote is tested, so all six maps must be assigned together inside
            // this block to keep them consistent.
            if (colNamesSync2Remote == null)
            {
            colNamesSync2Remote = new Dictionary<string, string>();
            colNamesSync2Remote.Add("RID", "id");
            colNamesSync2Remote.Add("RSTART", "sd");
            colNamesSync2Remote.Add("REND", "ed");
            colNamesSync2Remote.Add("RSUBJECT", "ttl");
            colNamesSync2Remote.Add("RDESC", "nts");
            colNamesSync2Remote.Add("RALLDAY", "ad");
            colNamesSync2Remote.Add("RLOCATION", "loc");
            colNamesSync2Remote.Add("RALARM", "alrms");
            colNamesSync2Remote.Add("RAVAIL", "av");
            colNamesSync2Remote.Add("RISDETACHED", "isDet");

            // Every property name the device sends must be a key here. BuildCompareTableAppts
            // indexes this map directly, so an unknown name throws KeyNotFoundException.
            colNamesRemote2Sync = new Dictionary<string, string>();
            colNamesRemote2Sync.Add("id", "RID");
            colNamesRemote2Sync.Add("sd", "RSTART");
            colNamesRemote2Sync.Add("ed", "REND");
            colNamesRemote2Sync.Add("ttl", "RSUBJECT");
            colNamesRemote2Sync.Add("nts", "RDESC");
            colNamesRemote2Sync.Add("ad", "RALLDAY");
            colNamesRemote2Sync.Add("loc", "RLOCATION");
            colNamesRemote2Sync.Add("alrms", "RALARM");
            colNamesRemote2Sync.Add("av", "RAVAIL");
            colNamesRemote2Sync.Add("isDet", "RISDETACHED");

            // A remote property listed here goes through ConvertToSyncFormat with the given type
            // name before it is stored in its R column.
            convertibleColTypesRemote = new Dictionary<string, string>();
            convertibleColTypesRemote.Add("sd", "UNIX_TIMESTAMP");
            convertibleColTypesRemote.Add("ed", "UNIX_TIMESTAMP");
            convertibleColTypesRemote.Add("av", "IOS_AVAILABILITIES");
            convertibleColTypesRemote.Add("nts", "UNIX_NEWLINE");

            colNamesSync2Local = new Dictionary<string, string>();
            colNamesSync2Local.Add("LID", "OID");
            colNamesSync2Local.Add("LSTART", "Start");
            colNamesSync2Local.Add("LEND", "End");
            colNamesSync2Local.Add("LSUBJECT", "Subject");
            colNamesSync2Local.Add("LDESC", "Description");
            colNamesSync2Local.Add("LALLDAY", "AllDay");
            colNamesSync2Local.Add("LLOCATION", "Location");
            colNamesSync2Local.Add("LSTATUS", "Status");
            colNamesSync2Local.Add("LGCRECORD", "GCRecord");

            // Every column of the table returned by GetNonRecurringTable_ByFolder must be a key
            // here, because the local pass looks up each column by name.
            colNamesLocal2Sync = new Dictionary<string, string>();
            colNamesLocal2Sync.Add("OID", "LID");
            colNamesLocal2Sync.Add("Start", "LSTART");
            colNamesLocal2Sync.Add("End", "LEND");
            colNamesLocal2Sync.Add("Subject", "LSUBJECT");
            colNamesLocal2Sync.Add("Description", "LDESC");
            colNamesLocal2Sync.Add("AllDay", "LALLDAY");
            colNamesLocal2Sync.Add("Location", "LLOCATION");
            colNamesLocal2Sync.Add("Status", "LSTATUS");
            colNamesLocal2Sync.Add("GCRecord", "LGCRECORD");

            convertibleColTypesLocal = new Dictionary<string, string>();
            convertibleColTypesLocal.Add("Start", "DateTime");
            convertibleColTypesLocal.Add("End", "DateTime");
            }
            }

            hash = new Hash();
            valueConverter = new ValueConverter();

            // Used by MakeLocalActions to find the ObjectType OID of 'BLL.FolderApptItem'.
            dtObjectTypes = localDB.GetObjectTypesTable();
        }

        #endregion PerObject

        #region PerCall


        /// <summary>
        /// Builds the compare table and the local working tables, writes the remote actions, then
        /// appends the local-action replies into the same XML. It returns one document whose
        /// BBAPPTSYNC root holds both APPT and APPT_SERVER elements.
        /// </summary>
        public string Sync()
        {
            logger.WriteStartElement("BuildCompareTable");
            DataTable dtlSynchronizable;
            DataTable dtlFolderItem;
            DataTable dtlFolderRecurItem;
            DataTable dtlFolderApptItem;
            DataTable dtlAppt2Folder;
            // The out tables are the local rows loaded for this folder and scope. MakeLocalActions
            // edits them and saves them.
            DataTable dtCompare = BuildCompareTableAppts(out dtlSynchronizable, out dtlFolderItem, out dtlFolderRecurItem, out dtlFolderApptItem, out dtlAppt2Folder);
            logger.writedtCompare(dtCompare);
            logger.WriteEndElement();

            String xml;
            XmlDocument xd = new XmlDocument();
            logger.WriteStartElement("makeRemoteActions");
            // Must run before MakeLocalActions. The root node comes from this output, and the
            // dtSyncRes changes made here are saved only by MakeLocalActions.
            xml = BuildRemoteActions(dtCompare);
            logger.WriteEndElement();
            // The string is parsed back into a document so that MakeLocalActions can append nodes
            // under the existing root.
            xd.LoadXml(xml);
            XmlNode root = xd.SelectSingleNode("/BBAPPTSYNC");
            logger.WriteStartElement("makeLocalActions");
            MakeLocalActions(dtCompare, dtlSynchronizable, dtlFolderItem, dtlFolderRecurItem, dtlFolderApptItem, dtlAppt2Folder, root);
            logger.WriteEndElement();

            string result = xd.OuterXml;
            return result;
        }



        /// <summary>
        /// Second step after Sync. For each i from 0 to apptCount-1 it reads mapping_i, for example
        /// "abc{==}42", which gives LId "abc" and RId "42". It then stores the RID on the matching
        /// sync record and marks the record confirmed. Each mapping_i must be present and must
        /// contain both ids.
        /// </summary>
        public void SyncOk()
        {
            DataSet dsSyncRes = localDB.GetSyncRes(Request["remoteHost"], "APPT", syncFolder);
            dtSyncRes = dsSyncRes.Tables[0];
            int apptCount = Convert.ToInt32(Request["apptCount"]);
            for (int i = 0; i < apptCount; i++)
            {
                string key = "mapping_" + i;
                string value = Request[key];
                string[] valueArray = value.Split(splitterIds, StringSplitOptions.RemoveEmptyEntries);
                string LId = valueArray[0];
                string RId = valueArray[1];
                // Single quotes are doubled so the id stays a single literal inside the DataTable
                // filter expression.
                DataRow[] dra = dtSyncRes.Select("LID = '" + LId.Replace("'", "''") + "'");
                // A LID with no stored record is ignored.
                if (dra.Length > 0)
                {  
                    dra[0]["RID"] = RId;
                    dra[0]["CONFIRMED"] = 1;
                }
            }

            localDB.SaveSyncRes(dsSyncRes, "APPT");
        }

        #endregion PerCall

        #region Compare

        /// <summary>
        /// Applies device-side changes to the local tables. A row is new when it has only an RID
        /// and no stored HASHVAL. It is a delete when both ids are known but the device sent no
        /// hash this time. It is an update when the remote hash differs from HASHVAL while the
        /// local hash still equals it. When both sides changed, no local update happens here, and
        /// BuildRemoteActions sends the local version instead.
        /// </summary>
        void MakeLocalActions(DataTable dtCompare, DataTable dtlSynchronizable, DataTable dtlFolderItem, DataTable dtlFolderRecurItem,
            DataTable dtlFolderApptItem, DataTable dtlAppt2Folder, XmlNode root)
        {
            
            // Select(...)[0] throws IndexOutOfRangeException when the object types table has no
            // such type.
            int folderApptType = (int)dtObjectTypes.Select(@"TypeName='BLL.FolderApptItem'")[0]["OID"];

           
            foreach (DataRow row in dtCompare.Rows)
            {
                logger.WriteStartElement("ApptLocalActionRow");
                string RId = row["RID"].ToString();
                string LId = row["LID"].ToString();
                logger.WriteElementString("RID", RId);
                logger.WriteElementString("LID", LId);
                logger.WriteElementString("RHASH", row["RHASH"].ToString());
                logger.WriteElementString("LHASH", row["LHASH"].ToString());
                logger.WriteElementString("HASHVAL", row["HASHVAL"].ToString());
                string actionType = "";
               
                // Comparing against DBNull.Value by reference works because DBNull.Value is a
                // singleton.
                if (RId != "" && LId == "" && row["HASHVAL"] == DBNull.Value)
                    actionType = "new";
                else if (RId != "" && LId != "")
                {
                    if (row["RHASH"] == DBNull.Value)
                        actionType = "delete";
                    else
                    {
                        // Example: HASHVAL "h1", RHASH "h2" and LHASH "h1" give an update. With
                        // LHASH "h3" instead, actionType stays empty here.
                        if (row["RHASH"].ToString() != row["HASHVAL"].ToString() && 
                            row["LHASH"].ToString() == row["HASHVAL"].ToString())
                        {
                            actionType = "update";
                        }
                    }
                }

                // Rows with no action are only logged, and no APPT_SERVER node is written for
                // them.
                if (actionType == "")
                {
                    logger.WriteElementString("ACTION", actionType);
                    logger.WriteEndElement();
                    continue;
                }

                XmlElement serverItem = root.OwnerDocument.CreateElement("APPT_SERVER");
                root.AppendChild(serverItem);

                if (actionType == "new")
                {
                    // New appt!
                    string OID = Guid.NewGuid().ToString();
                    // The five new rows share one OID. The folder-link row gets its own separate
                    // Guid.
                    DateTime dtNow = DateTime.Now;

                    {
                        // Replicable
                        DataRow rSynchronizable = dtlSynchronizable.NewRow();
                        rSynchronizable["OID"] = OID;
                        rSynchronizable["Created"] = dtNow;
                        rSynchronizable["LastModified"] = dtNow;
                        rSynchronizable["ObjectType"] = folderApptType;
                        rSynchronizable["OptimisticLockField"] = 0;
                        rSynchronizable["UPDATE_ORIGINATOR_ID"] = 0;
                        dtlSynchronizable.Rows.Add(rSynchronizable);
                    }

                    {
                        // FolderItem
                        DataRow rFolderItem = dtlFolderItem.NewRow();
                        rFolderItem["OID"] = OID;
                        rFolderItem["Subject"] = row["RSUBJECT"];
                        rFolderItem["Description"] = row["RDESC"];
                        rFolderItem["Label"] = 0;
                        rFolderItem["IsPrivate"] = 0;
                        rFolderItem["UPDATE_ORIGINATOR_ID"] = 0;
                        dtlFolderItem.Rows.Add(rFolderItem);
                    }

                    {
                        // FolderRecurItem
                        DataRow rFolderRecur = dtlFolderRecurItem.NewRow();
                        rFolderRecur["OID"] = OID;
                        rFolderRecur["AllDay"] = row["RALLDAY"];
                        // Remote start and end values in the sync format are converted back to
                        // local DateTime values.
                        rFolderRecur["Start"] = valueConverter.ConvertToLocalFormat(row["RSTART"], "DateTime");
                        rFolderRecur["End"] = valueConverter.ConvertToLocalFormat(row["REND"], "DateTime");
                        rFolderRecur["RecurPattern"] = DBNull.Value;
                        rFolderRecur["IsRecurrening"] = 0;
                        rFolderRecur["Location"] = row["RLOCATION"];
                        rFolderRecur["Status"] = 2;
                        rFolderRecur["AppointmentType"] = 0;
                        rFolderRecur["UPDATE_ORIGINATOR_ID"] = 0;
                        dtlFolderRecurItem.Rows.Add(rFolderRecur);
                    }
                    {
                        // FolderApptItem
                        DataRow rFolderAppt = dtlFolderApptItem.NewRow();
                        rFolderAppt["OID"] = OID;
                        rFolderAppt["UPDATE_ORIGINATOR_ID"] = 0;
                        dtlFolderApptItem.Rows.Add(rFolderAppt);
                    }

                    {
                        // Appt to folder ref
                        DataRow rAppt2Folder = dtlAppt2Folder.NewRow();
                        rAppt2Folder["OID"] = Guid.NewGuid();
                        rAppt2Folder["Folders"] = syncFolder;
                        rAppt2Folder["Items"] = OID;
                        rAppt2Folder["OptimisticLockField"] = 0;
                        rAppt2Folder["UPDATE_ORIGINATOR_ID"] = 0;
                        dtlAppt2Folder.Rows.Add(rAppt2Folder);
                    }

                    {
                        // Sync Res 
                        DataRow rSyncRes = null;
                        // The OID was just generated, so this lookup normally finds nothing and a
                        // new record is created. The else branch reuses any record that is found.
                        DataRow[] drs = dtSyncRes.Select("LID='" + OID + "'");
                        if (drs.Length == 0)
                        {
                            rSyncRes = dtSyncRes.NewRow();
                            rSyncRes["RTYPE"] = "BLACKBERRY";
                        }
                        else
                        {
                            rSyncRes = drs[0];
                        }

                        rSyncRes["LID"] = OID;
                        rSyncRes["RID"] = RId;
                        // Storing the remote hash as HASHVAL means the next sync sees RHASH equal
                        // to HASHVAL and takes no remote-side action.
                        rSyncRes["HASHVAL"] = row["RHASH"];
                        rSyncRes["CONFIRMED"] = 1;
                        rSyncRes["RHOST"] = Request["remoteHost"];
                        rSyncRes["FOLDEROID"] = syncFolder;
                        // Only rows created by NewRow are still Detached, so an existing record is
                        // not added twice.
                        if (rSyncRes.RowState == DataRowState.Detached)
                            dtSyncRes.Rows.Add(rSyncRes);
                    }

                    // The reply for a new or updated item carries only the action and the RID.
                    AppendActionNodes(root.OwnerDocument, serverItem, actionType, RId, null, null, null, null);
                }
                else if (actionType == "update")
                {
                    // update appt
                    DateTime dtNow = DateTime.Now;

                    {
                        // Replicable
                        DataRow[] drSynchronizable = dtlSynchronizable.Select("OID='" + LId + "'");
                        if (drSynchronizable.Length > 0)
                        {
                            drSynchronizable[0]["LastModified"] = dtNow;
                            drSynchronizable[0]["ObjectType"] = folderApptType;
                            // The lock counter is incremented only when it already holds a value.
                            if (drSynchronizable[0]["OptimisticLockField"] != DBNull.Value)
                                drSynchronizable[0]["OptimisticLockField"] = Convert.ToInt32(drSynchronizable[0]["OptimisticLockField"]) + 1;
                        }
                    }

                    {
                        // FolderItem
                        DataRow[] drFolderItems = dtlFolderItem.Select("OID='" + LId + "'");
                        if (drFolderItems.Length > 0)
                        {
                            drFolderItems[0]["Subject"] = row["RSUBJECT"];
                            drFolderItems[0]["Description"] = row["RDESC"];
                        }
                    }

                    {
                        // FolderRecurItem
                        DataRow[] drFolderRecurs = dtlFolderRecurItem.Select("OID='" + LId + "'");
                        if (drFolderRecurs.Length > 0)
                        {
                            drFolderRecurs[0]["Start"] = valueConverter.ConvertToLocalFormat(row["RSTART"], "DateTime");
                            drFolderRecurs[0]["End"] = valueConverter.ConvertToLocalFormat(row["REND"], "DateTime");
                            drFolderRecurs[0]["RecurPattern"] = DBNull.Value;
                            drFolderRecurs[0]["IsRecurrening"] = 0;
                            drFolderRecurs[0]["AllDay"] = row["RALLDAY"];
                            drFolderRecurs[0]["Location"] = row["RLOCATION"];
                            drFolderRecurs[0]["AppointmentType"] = 0;
                        }
                    }

                    {
                        // Sync Res
                        DataRow[] drSyncRess = dtSyncRes.Select("LID='" + LId + "'");
                        if (drSyncRess.Length > 0)
                        {
                            // Updates the stored hash and confirmation only when the pair is
                            // already tracked.
                            drSyncRess[0]["HASHVAL"] = row["RHASH"];
                            drSyncRess[0]["CONFIRMED"] = 1;
                        }
                    }
                    AppendActionNodes(root.OwnerDocument, serverItem, actionType, RId, null, null, null, null);
                }
                else if (actionType == "delete")
                {
                    //delete
                    DataRow[] drSynchronizables = dtlSynchronizable.Select("OID='" + LId + @"' AND GCRecord IS NULL");
                    if (drSynchronizables.Length > 0)
                    {
                        DataRow dr = drSynchronizables[0];
                        dr["GCRecord"] = "333"; //Hard-Coded GCRecord value on the Server
                    }

                    // Deleting the sync record stops the pair from being tracked. The row is only
                    // marked Deleted until SaveSyncRes runs.
                    DataRow[] drSyncRess = dtSyncRes.Select("LID='" + LId + "'");
                    if (drSyncRess.Length > 0)
                        drSyncRess[0].Delete();
                    // A delete reply echoes the local subject, description and timestamps so the
                    // device can identify the item.
                    AppendActionNodes(root.OwnerDocument, serverItem, actionType, RId, row["LSUBJECT"].ToString(), row["LDESC"].ToString(), valueConverter.ConvertToIOSFormat(row["LSTART"], "UNIX_TIMESTAMP"), valueConverter.ConvertToIOSFormat(row["LEND"], "UNIX_TIMESTAMP"));
                }
                logger.WriteElementString("ACTION", actionType);
                logger.WriteEndElement();
            }
            // Saves the DataSets that own the local working tables, then only the pending changes
            // of the sync-record set. Those changes include the new, updated and deleted records
            // created earlier by BuildRemoteNodeAppt.
            localDB.SaveNonRecurringTables(dtlSynchronizable.DataSet, dtlFolderItem.DataSet, dtlFolderRecurItem.DataSet, dtlFolderApptItem.DataSet, dtlAppt2Folder.DataSet);
            DataSet changes = dtSyncRes.DataSet.GetChanges();
            localDB.SaveSyncRes(changes, "APPT");
        }


        /// <summary>
        /// Always writes the action and the RID. Subject, notes, start and end are written only
        /// when non-empty, so new and update replies contain just the first two elements.
        /// </summary>
        void AppendActionNodes(XmlDocument doc, XmlElement serverItem, string p_strAction, string p_strRID, string p_strSubj, string p_strDesc, string p_strStart, string p_strEnd)
        {
            XmlElement jsonAction = doc.CreateElement("ACTION_SERVER");
            jsonAction.InnerText = p_strAction;
            serverItem.AppendChild(jsonAction);
            jsonAction = doc.CreateElement(@"EVENT_IDENTIFIER_SERVER");
            jsonAction.InnerText = p_strRID;
            serverItem.AppendChild(jsonAction);
            if (!string.IsNullOrEmpty(p_strSubj))
            {
                jsonAction = doc.CreateElement(@"TITLE_SERVER");
                jsonAction.InnerText = p_strSubj;
                serverItem.AppendChild(jsonAction);
            }
            if (!string.IsNullOrEmpty(p_strDesc))
            {
                jsonAction = doc.CreateElement(@"NOTES_SERVER");
                jsonAction.InnerText = p_strDesc;
                serverItem.AppendChild(jsonAction);
            }
            if (!string.IsNullOrEmpty(p_strStart))
            {
                jsonAction = doc.CreateElement(@"START_DATE_SERVER");
                jsonAction.InnerText = p_strStart;
                serverItem.AppendChild(jsonAction);
            }
            if (!string.IsNullOrEmpty(p_strEnd))
            {
                jsonAction = doc.CreateElement(@"END_DATE_SERVER");
                jsonAction.InnerText = p_strEnd;
                serverItem.AppendChild(jsonAction);
            }
        }
        #endregion Compare


        #region sync helpers

        /// <summary>
        /// Writes one APPT element per row that needs a change on the device. A row is new when it
        /// has only a LID and no stored HASHVAL. It is a delete when both ids are known but no
        /// local row set LHASH. It is an update when LHASH differs from HASHVAL and the device
        /// still sent a hash.
        /// </summary>
        string BuildRemoteActions(DataTable dtCompare)
        {
            StringWriter stws = new StringWriter();
            XmlTextWriter xml = new XmlTextWriter(stws);
            xml.WriteStartDocument(false);
            xml.WriteStartElement("BBAPPTSYNC");
            bool empty = true;
            foreach (DataRow row in dtCompare.Rows)
            {
                string actionType = "";
                try
                {
                    logger.WriteStartElement("ApptRemoteActionRow");
                    string RId = row["RID"].ToString();
                    string LId = row["LID"].ToString();
                    logger.WriteElementString("RID", RId);
                    logger.WriteElementString("LID", LId);
                    logger.WriteElementString("RHASH", row["RHASH"].ToString());
                    logger.WriteElementString("LHASH", row["LHASH"].ToString());
                    logger.WriteElementString("HASHVAL", row["HASHVAL"].ToString());
                    // Local rows marked with GCRecord are skipped while the compare table is
                    // built. Their LHASH stays null, so a tracked pair whose local row was marked
                    // falls into the delete branch below.
                    if (LId != "" && RId == "" && row["HASHVAL"] == DBNull.Value)
                    {
                        // New item on gartarel -> New item for iGartarel
                        actionType = "new";
                        logger.WriteElementString("RIDNEW", "");
                    }
                    else if (RId != "" && LId != "")
                    {
                        // Item exists on both sides
                        if (row["LHASH"] == DBNull.Value)
                        {
                            // Deleted item on gartarel -> Deleted item for iGartarel
                            actionType = "delete";
                        }
                        else
                        {
                            // Changed item
                            if ((row["LHASH"].ToString() != row["HASHVAL"].ToString()) && (!String.IsNullOrEmpty(row["RHASH"].ToString())))
                            {
                                // Changed item on gartarel -> Changed item for iGartarel
                                actionType = "update";
                            }
                        }
                    }
                    logger.WriteElementString("ACTION", actionType);
                    if (actionType != "")
                    {
                        BuildRemoteNodeAppt(xml, actionType, row);
                        empty = false;
                    }
                    logger.WriteEndElement();
                }
                catch (System.Net.WebException webEx)
                {
                    logger.WriteException(webEx);
                    throw webEx;
                }
                catch (Exception ex)
                {
                    logger.WriteException(ex);
                    throw ex;
                }
            }
            // When no row produced an action, a single APPT with ACTION "empty" is written, so the
            // root always has at least one child.
            if (empty == true)
            {
                xml.WriteStartElement("APPT");
                xml.WriteStartElement("ACTION");
                xml.WriteValue("empty");
                xml.WriteEndElement();
                xml.WriteEndElement();
            }

            xml.WriteEndElement();
            xml.WriteEndDocument();
            // Closing flushes the writer before the StringWriter text is read.
            xml.Close();
            return stws.ToString();
        }

        /// <summary>
        /// Writes one APPT element and adjusts dtSyncRes to match. A delete echoes the remote
        /// values and drops the sync record. A new item sends the LID and adds an unconfirmed
        /// record. An update sends the RID and stores the new local hash. New and update then write
        /// the full set of local fields.
        /// </summary>
        private void BuildRemoteNodeAppt(XmlTextWriter xml, string action, DataRow row)
        {
            xml.WriteStartElement("APPT");
            xml.WriteStartElement("ACTION");
            xml.WriteValue(action);
            xml.WriteEndElement();
            if (action == "delete")
            {
                xml.WriteStartElement("EVENT_IDENTIFIER");
                xml.WriteValue(row["RID"]);
                xml.WriteEndElement();

                xml.WriteStartElement("TITLE");
                // "NOTNNULL_STRING" and "NOTNULL_UNIXNEWLINE" are passed to ConvertToIOSFormat as
                // type names and must match what that converter accepts.
                xml.WriteValue(valueConverter.ConvertToIOSFormat(row["RSUBJECT"], "NOTNNULL_STRING"));
                xml.WriteEndElement();

                xml.WriteStartElement("NOTES");
                xml.WriteValue(valueConverter.ConvertToIOSFormat(row["RDESC"], "NOTNULL_UNIXNEWLINE"));
                xml.WriteEndElement();

                xml.WriteStartElement("START_DATE");
                xml.WriteValue(valueConverter.ConvertToIOSFormat(row["RSTART"], "UNIX_TIMESTAMP"));
                xml.WriteEndElement();

                xml.WriteStartElement("END_DATE");
                xml.WriteValue(valueConverter.ConvertToIOSFormat(row["REND"], "UNIX_TIMESTAMP"));
                xml.WriteEndElement();

                // The RID is not escaped here, so the filter relies on the RID containing no
                // single quote.
                DataRow[] drs = dtSyncRes.Select(@"RID='" + row["RID"] + "'");
                if (drs.Length > 0)
                {
                    drs[0].Delete();
                }
            }
            else if (action == "new" || action == "update")
            {
                if (action == "new")
                {
                    xml.WriteStartElement("GARTAREL_ID");
                    xml.WriteValue(row["LID"]);
                    xml.WriteEndElement();

                    // A new record has no RID and CONFIRMED=0 until SyncOk stores the id the
                    // device assigned. HASHVAL holds the local hash that was sent.
                    DataRow rSyncRes = dtSyncRes.NewRow();
                    rSyncRes["RTYPE"] = "BLACKBERRY";
                    rSyncRes["LID"] = row["LID"];
                    rSyncRes["RHOST"] = Request["remoteHost"];
                    rSyncRes["FOLDEROID"] = syncFolder;
                    rSyncRes["CONFIRMED"] = 0;
                    rSyncRes["HASHVAL"] = row["LHASH"];
                    dtSyncRes.Rows.Add(rSyncRes);
                }
                else if (action == "update")
                {
                    xml.WriteStartElement("EVENT_IDENTIFIER");
                    xml.WriteValue(row["RID"]);
                    xml.WriteEndElement();

                    DataRow[] dra = dtSyncRes.Select(@"RID='" + row["RID"] + "'");
                    if (dra.Length > 0)
                    {
                        // Recording the hash that was sent makes the next sync see LHASH equal to
                        // HASHVAL and skip the item.
                        dra[0]["HASHVAL"] = row["LHASH"];
                    }
                }
                
                xml.WriteStartElement("ALL_DAY");
                xml.WriteValue(valueConverter.ConvertToIOSFormat(row["LALLDAY"], "NOTNNULL_STRING"));
                xml.WriteEndElement();
                
                xml.WriteStartElement("START_DATE");
                xml.WriteValue(valueConverter.ConvertToIOSFormat(row["LSTART"], "UNIX_TIMESTAMP"));
                xml.WriteEndElement();

                // Compared as a string against "1". For all-day items the end is converted with
                // the separate "UNIX_TIMESTAMP_ALLDAYEND" type.
                if (row["LALLDAY"].ToString() == "1")
                {
                    xml.WriteStartElement("END_DATE");
                    xml.WriteValue(valueConverter.ConvertToIOSFormat(row["LEND"], "UNIX_TIMESTAMP_ALLDAYEND"));
                    xml.WriteEndElement();
                } 
                else
                {
                    xml.WriteStartElement("END_DATE");
                    xml.WriteValue(valueConverter.ConvertToIOSFormat(row["LEND"], "UNIX_TIMESTAMP"));
                    xml.WriteEndElement();
                }

                xml.WriteStartElement("TITLE");
                xml.WriteValue(valueConverter.ConvertToIOSFormat(row["LSUBJECT"], "NOTNNULL_STRING"));
                xml.WriteEndElement();

                xml.WriteStartElement("NOTES");
                xml.WriteValue(valueConverter.ConvertToIOSFormat(row["LDESC"], "NOTNNULL_STRING"));
                xml.WriteEndElement();

                xml.WriteStartElement("AVAILABILITY");
                xml.WriteValue(valueConverter.ConvertToIOSFormat(row["LSTATUS"], "IOS_AVAILABILITIES"));
                xml.WriteEndElement();

                xml.WriteStartElement("LOCATION");
                xml.WriteValue(valueConverter.ConvertToIOSFormat(row["LLOCATION"], "NOTNNULL_STRING"));
                xml.WriteEndElement();
            }
            xml.WriteEndElement();
        }

        /// <summary>
        /// Builds the compare table in three passes. First, every stored sync record becomes a row
        /// and a delete candidate. Next, remote items are matched to rows by RID. Then local rows
        /// not marked with GCRecord are matched by LID. Candidates matched by neither side are
        /// removed at the end. Example: a stored record with LID "A", RID "7" and HASHVAL "h",
        /// where the device sends id 7 and local row A exists with both hashes equal to "h", ends
        /// as one row with no action.
        /// </summary>
        DataTable BuildCompareTableAppts(out DataTable dtlSynchronizable, out DataTable dtlFolderItem,
            out DataTable dtlFolderRecurItem, out DataTable dtlFolderApptItem, out DataTable dtlAppt2Folder)
        {
            DataTable dtApptCompare = new DataTable("COMPARE_APPT");
            // Only these six columns exist at first. The remote and local value columns are added
            // just before their passes.
            dtApptCompare.Columns.Add("RID", typeof(string));
            dtApptCompare.Columns.Add("LID", typeof(string));
            dtApptCompare.Columns.Add("RHOST", typeof(string));
            dtApptCompare.Columns.Add("RHASH", typeof(string));
            dtApptCompare.Columns.Add("LHASH", typeof(string));
            dtApptCompare.Columns.Add("HASHVAL", typeof(string));

            List<DataRow> deleteCandidates = new List<DataRow>();

            logger.WriteStartElement("SyncRes_Appt");
            DataSet dsSyncRes = localDB.GetSyncRes(Request["remoteHost"], "APPT", syncFolder);
            dtSyncRes = dsSyncRes.Tables[0];
            foreach (DataRow row in dtSyncRes.Rows)
            {
                logger.WriteStartElement("SyncRes_ApptRow");
                logger.WriteElementString("RHOST", row["RHOST"].ToString());
                logger.WriteElementString("RID", row["RID"].ToString());
                logger.WriteElementString("LID", row["LID"].ToString());
                logger.WriteElementString("HASHVAL", row["HASHVAL"].ToString());
                logger.WriteEndElement();
                DataRow dr = dtApptCompare.NewRow();
                dr["RHOST"] = row["RHOST"];
                dr["RID"] = row["RID"];
                dr["LID"] = row["LID"];
                dr["HASHVAL"] = row["HASHVAL"];
                dtApptCompare.Rows.Add(dr);
                deleteCandidates.Add(dr);
            }
            logger.WriteEndElement();

            logger.WriteStartElement("RemoteInput");
            // apptCount is trusted as the number of appt_N fields, from appt_0 upward.
            int rApptCount = Convert.ToInt32(Request["apptCount"]);
            AppendRemoteColumns(dtApptCompare);
            for (int rows = 0; rows < rApptCount; rows++)
            {
                logger.WriteStartElement("ApptRemoteInputRow");
                string apptValues = Request["appt_" + rows];
                // RemoveEmptyEntries drops empty segments between separators.
                string[] apptPropertiesAndValues = apptValues.Split(splitterValue, StringSplitOptions.RemoveEmptyEntries);
                string RId = GetRemoteId(apptPropertiesAndValues);
                DataRow dr = null;
                bool existing = false;
                // When the device sent no id, the null converts to an empty string, so the filter
                // becomes RID=''.
                DataRow[] drs = dtApptCompare.Select("RID='" + (RId == null ? null : RId.Replace("'", "''")) + "'");
                if (drs.Length == 0)
                {
                    dr = dtApptCompare.NewRow();
                    logger.WriteElementString("ExistingID", "false");
                }
                else if (drs.Length == 1)
                {
                    dr = drs[0];
                    existing = true;
                    // Seeing the item on the device means this stored record is not dropped at the
                    // end.
                    deleteCandidates.Remove(drs[0]);
                    logger.WriteElementString("ExistingID", "true");
                }
                foreach (string apptPropAndVal in apptPropertiesAndValues)
                {
                    string toDecode = apptPropAndVal;
                    string decoded = HttpUtility.UrlDecode(toDecode);
                    // StringSplitOptions.None keeps an empty value, so "ttl{__}" gives ["ttl", ""]
                    // and nameValue[1] still exists.
                    string[] nameValue = decoded.Split(splitterProperty, StringSplitOptions.None);
                    if (convertibleColTypesRemote.ContainsKey(nameValue[0]))
                        dr[colNamesRemote2Sync[nameValue[0]]] = valueConverter.ConvertToSyncFormat(nameValue[1], convertibleColTypesRemote[nameValue[0]]);
                    else
                        dr[colNamesRemote2Sync[nameValue[0]]] = nameValue[1];
                }
                
                dr["RHOST"] = Request["remoteHost"];
                // The hash is taken after every remote column and RHOST are set, so it reflects
                // the complete row.
                dr["RHASH"] = hash.GetIphoneRowHash(dr);

                // These converted dates are used only for logging.
                object tmpStart = dr["RSTART"];
                object tmpEnd = dr["REND"];
                string sStart = valueConverter.ConvertToLocalFormat(tmpStart, "DateTime").ToString();
                string sEnd = valueConverter.ConvertToLocalFormat(tmpEnd, "DateTime").ToString();

                logger.WriteElementString("RHASH", dr["RHASH"].ToString());
                logger.WriteElementString("RTITLE", dr["RSUBJECT"].ToString());
                logger.WriteElementString("RLOCATION", dr["RLOCATION"].ToString());
                logger.WriteElementString("RCONTENT", dr["RDESC"].ToString());
                logger.WriteElementString("RSTART", sStart);
                logger.WriteElementString("RID", dr["RID"].ToString());
                logger.WriteElementString("REND", sEnd);
                logger.WriteElementString("RHOST", dr["RHOST"].ToString());
                logger.WriteElementString("RALLDAY", dr["RALLDAY"].ToString());
                logger.WriteEndElement();

                // A new row is added only after it is filled. A matched row is already in the
                // table.
                if (!existing)
                {
                    dtApptCompare.Rows.Add(dr);
                }
            }
            logger.WriteEndElement();

            logger.WriteStartElement("LocalInput");
            // The out tables returned here are the same ones MakeLocalActions later edits and
            // saves.
            DataTable dtLocal = localDB.GetNonRecurringTable_ByFolder(syncFolder, apptScopeStart, apptScopeEnd, out dtlSynchronizable,
                out dtlFolderItem, out dtlFolderRecurItem, out dtlFolderApptItem, out dtlAppt2Folder);
            AppendLocalColumns(dtApptCompare);
            foreach (DataRow lApptRow in dtLocal.Rows)
            {
                // Marked rows are skipped entirely, so they neither clear a delete candidate nor
                // set LHASH.
                if (lApptRow["GCRecord"] == DBNull.Value)
                {
                    logger.WriteStartElement("ApptLocalInputRow");
                    string LId = GetLocalId(lApptRow);
                    DataRow dr = null;
                    bool existing = false;
                    DataRow[] drs = dtApptCompare.Select("LID='" + LId + "'");
                    if (drs.Length == 0)
                    {
                        dr = dtApptCompare.NewRow();
                        logger.WriteElementString("ExistingID", "false");
                    }
                    else if (drs.Length == 1)
                    {
                        dr = drs[0];
                        existing = true;
                        deleteCandidates.Remove(drs[0]);
                        logger.WriteElementString("ExistingID", "true");
                    }

                    // Every column of the local table is copied. A column missing from
                    // colNamesLocal2Sync throws KeyNotFoundException.
                    foreach (DataColumn lCol in lApptRow.Table.Columns)
                    {
                        string lColName = lCol.ColumnName;
                        object lVal = lApptRow[lCol];
                        if (convertibleColTypesLocal.ContainsKey(lColName))
                            dr[colNamesLocal2Sync[lColName]] = valueConverter.ConvertToSyncFormat(lVal, convertibleColTypesLocal[lColName]);
                        else
                            dr[colNamesLocal2Sync[lColName]] = lVal;
                        logger.WriteElementString(colNamesLocal2Sync[lColName], lVal.ToString());
                    }
                    dr["RHOST"] = Request["remoteHost"];
                    // The local hash is taken after the row is filled, in the same way as the
                    // remote hash.
                    dr["LHASH"] = hash.GetLocalRowHash(dr);

                    if (!existing)
                    {
                        dtApptCompare.Rows.Add(dr);
                    }
                    logger.WriteEndElement();
                }
            }
            
            // Candidates are removed only after both passes, because either pass can still match a
            // stored record.
            foreach (DataRow dr in deleteCandidates)
            {
                dtApptCompare.Rows.Remove(dr);
            }
            logger.WriteEndElement();
            return dtApptCompare;
        }

        /// <summary>
        /// Adds each remote sync column as a string column. The Contains check makes the call
        /// harmless when a column already exists.
        /// </summary>
        private static void AppendRemoteColumns(DataTable dtCompare)
        {
            foreach (string col in colNamesRemote2Sync.Values)
            {
                if (!dtCompare.Columns.Contains(col))
                    dtCompare.Columns.Add(col, typeof(string));
            }
        }

        /// <summary>
        /// Returns the decoded value of the first property named "id", or null when no property has
        /// that name. Each property is decoded the same way as in the main loop.
        /// </summary>
        private static string GetRemoteId(string[] apptProps)
        {
            foreach (string apptProp in apptProps)
            {
                string[] nsRID = HttpUtility.UrlDecode(apptProp).Split(splitterProperty, StringSplitOptions.None);
                if (nsRID[0] == "id") return nsRID[1];
            }
            return null;
        }

        private void AppendLocalColumns(DataTable dtCompare)
        {
            foreach (string col in colNamesLocal2Sync.Values)
            {
                if (!dtCompare.Columns.Contains(col))
                    dtCompare.Columns.Add(col, typeof(string));
            }
        }

        /// <summary>
        /// Uses the local OID as the LID, converted to a string.
        /// </summary>
        private string GetLocalId(DataRow apptRow)
        {
            return apptRow["OID"].ToString();
        }
        #endregion Sync helpers
    }
}
