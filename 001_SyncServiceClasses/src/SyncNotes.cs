/*
 * Synchronizes the notes of one local folder with a remote device whose notes arrive as request
 * form fields. Sync first builds one comparison table, in which each row joins a stored link
 * between a remote id and a local id, the remote note's current values and the local note's
 * current values. It then walks that table twice: once to write XML actions for the remote side,
 * and once to change local tables and append NOTE_SERVER nodes to the same XML. dtSyncRes is
 * shared by all three steps and saved at the end, and SyncOk is a later call that confirms remote
 * ids for notes sent as new.
 */
using System;
using System.Data;
using System.Web;
using System.Collections.Generic;
using System.Xml;
using System.IO;

using GoogleSyncService;

namespace SyncService.Classes
{
    public class SyncNotes
    {
        /// <summary>
        /// These maps give remote field names (id, title, note) R-prefixed column names and local
        /// note columns L-prefixed ones, so the remote and local values of one note can sit side by
        /// side in one comparison row.
        /// </summary>
        static Dictionary<string, string> colNamesSync2Remote = null;
        static Dictionary<string, string> colNamesRemote2Sync = null;
        static Dictionary<string, string> colNamesSync2Local = null;
        static Dictionary<string, string> colNamesLocal2Sync = null;

        /// <summary>
        /// Each memo_i value is split into properties by {--}, and each property is URL-decoded and
        /// split into name and value by {__}. Each mapping_i value holds a local id and a remote id
        /// separated by {==}.
        /// </summary>
        static string[] splitterValue = new string[] { "{--}" };
        static string[] splitterProperty = new string[] { "{__}" };
        static string[] splitterIds = new string[] { "{==}" };
        private LocalDB localDB;
        private Hash hash;
        private ValueConverter valueConverter;
        /// <summary>
        /// Link rows for this remote host, the NOTE kind and this folder. They are loaded in
        /// BuildCompareTableNotes or SyncOk, edited by both action passes, and persisted by
        /// MakeLocalActions or SyncOk.
        /// </summary>
        private DataTable dtSyncRes;
        private string syncFolder;
        private DataTable dtObjectTypes;
        private HttpRequest Request;
        private string userId;
        private XmlLogger logger;

        public SyncNotes(LocalDB p_localDB, HttpRequest p_request, string p_userId, XmlLogger logger)
		{
			localDB = p_localDB;
			Request = p_request;
			userId = p_userId;
            this.logger = logger;

			// memoCount, folderId and version must all be present and non-empty, and version must
			// be exactly "1"; otherwise construction ends with ArgumentException and no maps are
			// built.
			if(Request["memoCount"] == null || Request["memoCount"] == "")
				throw new ArgumentException("No 'memoCount'");

            if (Request["folderId"] == null || Request["folderId"] == "")
                throw new ArgumentException("No 'folderId' specified");

            if (Request["version"] == null || Request["version"] == "")
				throw new ArgumentException("No 'version' specified");
			
			if(Request["version"] !="1")
				throw new ArgumentException("Sync protocol version mismatch. iGartarel is " + Request["version"] + ", Gartarel is 1");

			syncFolder = Request["folderId"];

            // The maps are static but rebuilt by every constructor call with the same content. The
            // static helpers AppendRemoteColumns and GetRemoteId read them, so a constructor must
            // have run before they are used.
            colNamesSync2Remote = new Dictionary<string, string>() {
                {"RID", "id"},
                {"RTITLE", "title"},
                {"RNOTE", "note"}
            };
            colNamesRemote2Sync = new Dictionary<string, string>() {
				{"id", "RID"},
				{"title", "RTITLE"},
				{"note", "RNOTE"}
			};
            colNamesSync2Local = new Dictionary<string, string>() {
                {"LID", "OID"},
                {"LTITLE", "Title"},
                {"LNOTE", "Note"},
                {"LGCRECORD", "GCRecord"}
            };
            colNamesLocal2Sync = new Dictionary<string, string>() {
                {"OID", "LID"},
                {"Title", "LTITLE"},
                {"Note", "LNOTE"},
                {"GCRecord", "LGCRECORD"}
            };

            hash = new Hash();

            valueConverter = new ValueConverter();
            
            // Read later by MakeLocalActions to find the object-type OID written on new local
            // notes.
            dtObjectTypes = localDB.GetObjectTypesTable();
        }

        /// <summary>
        /// The order is fixed. BuildRemoteActions adds and deletes dtSyncRes rows before
        /// MakeLocalActions saves the changed rows of that table, so the changes from both passes
        /// are stored together. The remote XML is parsed again so that the local pass can append
        /// under /BBNOTESYNC, and the returned string carries both sets of nodes.
        /// </summary>
        public string Sync()
        {
            logger.WriteStartElement("BuildCompareTable");
            DataTable dtlSynchronizable;
            DataTable dtlFolderItem;
            DataTable dtlFolderNoteItem;
            DataTable dtlNote2Folder;
            DataTable dtSyncResults = BuildCompareTableNotes(out dtlSynchronizable, out dtlFolderItem, out dtlFolderNoteItem, out dtlNote2Folder);
            logger.writedtCompare(dtSyncResults);
            logger.WriteEndElement();
            logger.WriteStartElement("makeRemoteActions");
            string strXML = BuildRemoteActions(dtSyncResults);
            logger.WriteEndElement();
            XmlDocument xmld = new XmlDocument();
            xmld.LoadXml(strXML);
            XmlNode root = xmld.SelectSingleNode("/BBNOTESYNC");
            logger.WriteStartElement("makeLocalActions");
            MakeLocalActions(dtSyncResults, dtlSynchronizable, dtlFolderItem, dtlFolderNoteItem, dtlNote2Folder, root);
            logger.WriteEndElement();
            string output = xmld.OuterXml;
            return output;
        }

        /// <summary>
        /// Reloads the link rows from the database, discarding any in-memory state. For each i
        /// below memoCount it reads mapping_i and confirms the row with that LID. For example,
        /// "abc{==}42" sets RID 42 and CONFIRMED 1 on the row whose LID is abc. Ids with no
        /// matching row are ignored.
        /// </summary>
        public void SyncOk()
        {
            dtSyncRes = localDB.GetSyncRes(Request["remoteHost"], "NOTE", syncFolder).Tables[0];

            int count = Convert.ToInt32(Request["memoCount"]);

            for (int i = 0; i < count; i++)
            {
                string mapping = Request["mapping_" + i];
                // RemoveEmptyEntries drops empty parts, so "{==}42" yields a single element and
                // reading ids[1] throws IndexOutOfRangeException.
                string[] ids = mapping.Split(splitterIds, StringSplitOptions.RemoveEmptyEntries);
                string lid = ids[0];
                string rid = ids[1];
                // The id is escaped so that a quote inside it cannot end the DataTable filter
                // literal.
                DataRow[] r = dtSyncRes.Select("LID = '" + EscapeFilterValue(lid) + "'");
                if (r.Length > 0)
                {
                    r[0]["RID"] = rid;
                    r[0]["CONFIRMED"] = 1;
                }
            }
            // Unlike MakeLocalActions, this passes the whole DataSet rather than only its changes.
            localDB.SaveSyncRes(dtSyncRes.DataSet, "NOTE");
        }

        /// <summary>
        /// Works in three phases: it seeds one row per stored link, merges in the remote notes by
        /// RID, then merges in the local notes by LID. toDel begins with every seeded row and loses
        /// each one that a remote or local note matches. Rows still left are removed, so a link
        /// whose note is missing on both sides takes no part in the comparison. The four out tables
        /// come from GetNoteTable_ByFolder so that MakeLocalActions can edit and save them.
        /// </summary>
        private DataTable BuildCompareTableNotes(out DataTable dtlSynchronizable, out DataTable dtlFolderItem, out DataTable dtlFolderNoteItem, out DataTable dtlNote2Folder)
        {
            DataTable dtResult = new DataTable("COMPARE_NOTE");
            dtResult.Columns.Add("RID", typeof(string));
            dtResult.Columns.Add("LID", typeof(string));
            dtResult.Columns.Add("RHOST", typeof(string));
            dtResult.Columns.Add("RHASH", typeof(string));
            dtResult.Columns.Add("LHASH", typeof(string));
            // HASHVAL is the hash both sides last agreed on. RHASH and LHASH are the current
            // hashes of the remote and local notes, and each stays DBNull when that side sent no
            // note.
            dtResult.Columns.Add("HASHVAL", typeof(string));
            List<DataRow> toDel = new List<DataRow>();
            logger.WriteStartElement("SyncRes_Note");
            dtSyncRes = localDB.GetSyncRes(Request["remoteHost"], "NOTE", syncFolder).Tables[0];
            foreach (DataRow r in dtSyncRes.Rows)
            {
                logger.WriteStartElement("SyncRes_NoteRow");
                logger.WriteElementString("RHOST", r["RHOST"].ToString());
                logger.WriteElementString("RID", r["RID"].ToString());
                logger.WriteElementString("LID", r["LID"].ToString());
                logger.WriteElementString("HASHVAL", r["HASHVAL"].ToString());
                logger.WriteEndElement();
                DataRow nr = dtResult.NewRow();
                nr["RHOST"] = r["RHOST"];
                nr["RID"] = r["RID"];
                nr["LID"] = r["LID"];
                nr["HASHVAL"] = r["HASHVAL"];
                dtResult.Rows.Add(nr);
                toDel.Add(nr);
            }
            logger.WriteEndElement();

            logger.WriteStartElement("RemoteInput");
            {
                // memoCount sets how many memo_i fields are read; a missing memo_i makes the Split
                // call throw.
                int count = Convert.ToInt32(Request["memoCount"]);
                AppendRemoteColumns(dtResult);
                for (int i = 0; i < count; i++)
                {
                    logger.WriteStartElement("NoteRemoteInputRow");
                    string notevalue = Request["memo_" + i];
                    string[] memos = notevalue.Split(splitterValue, StringSplitOptions.RemoveEmptyEntries);
                    string remoteId = GetRemoteId(memos);
                    DataRow dr = null;
                    bool alreadyExists = false;
                    // With no match a fresh row is built; with one match the seeded row is reused
                    // and stops being a removal candidate.
                    DataRow[] r = dtResult.Select("RID='" + EscapeFilterValue(remoteId) + "'");
                    if (r.Length == 0)
                    {
                        dr = dtResult.NewRow();
                        logger.WriteElementString("ExistingID", "false");
                    }
                    else if (r.Length == 1)
                    {
                        dr = r[0];
                        alreadyExists = true;
                        toDel.Remove(r[0]);
                        logger.WriteElementString("ExistingID", "true");
                    }
                    foreach (string memoprop in memos)
                    {
                        // Each property name must be id, title or note, or the map lookup throws
                        // KeyNotFoundException. A property without {__} makes memoentry[1] throw.
                        string memodata = HttpUtility.UrlDecode(memoprop);
                        string[] memoentry = memodata.Split(splitterProperty, StringSplitOptions.None);
                        dr[colNamesRemote2Sync[memoentry[0]]] = memoentry[1];
                    }
                    dr["RHOST"] = Request["remoteHost"];
                    // The hash is taken only after every remote value is in the row; which columns
                    // it covers is decided inside Hash.
                    dr["RHASH"] = hash.GetBBNoteRowHash(dr);
                    logger.WriteElementString("RHASH", dr["RHASH"] + "");
                    logger.WriteElementString("RID", dr["RID"] + "");
                    logger.WriteElementString("RHOST", dr["RHOST"] + "");
                    logger.WriteElementString("RTITLE", dr["RTITLE"] + "");
                    logger.WriteElementString("RNOTE", dr["RNOTE"] + "");
                    logger.WriteEndElement();
                    // A reused row is already in the table, so only a freshly built row is added.
                    if (!alreadyExists)
                        dtResult.Rows.Add(dr);
                }
                logger.WriteEndElement();
            
                logger.WriteStartElement("LocalInput");
                DataTable dtNote = localDB.GetNoteTable_ByFolder(syncFolder, out dtlSynchronizable, out dtlFolderItem, out dtlFolderNoteItem, out dtlNote2Folder);

                AppendLocalColumns(dtResult);
                foreach (DataRow noteRow in dtNote.Rows)
                {
                    // Rows with GCRecord set are skipped. A linked note deleted locally therefore
                    // leaves LHASH DBNull, which the remote pass reads as a delete.
                    if (noteRow["GCRecord"] == DBNull.Value)
                    {
                        logger.WriteStartElement("NoteLocalInputRow");
                        string localId = GetLocalId(noteRow);
                        DataRow dr = null;
                        bool alreadyExists = false;
                        DataRow[] r = dtResult.Select("LID='" + localId + "'");
                        if (r.Length == 0)
                        {
                            dr = dtResult.NewRow();
                            logger.WriteElementString("ExistingID", "false");
                        }
                        else if (r.Length == 1)
                        {
                            dr = r[0];
                            alreadyExists = true;
                            toDel.Remove(r[0]);
                            logger.WriteElementString("ExistingID", "true");
                        }
                        // Every column of the local note table must be a key of colNamesLocal2Sync
                        // (OID, Title, Note, GCRecord), or the lookup throws. Values go into
                        // string columns.
                        foreach (DataColumn dc in noteRow.Table.Columns)
                        {
                            string key = dc.ColumnName;
                            object val = noteRow[dc];
                            dr[colNamesLocal2Sync[key]] = val;
                            logger.WriteElementString(colNamesLocal2Sync[key], val + "");
                        }
                        dr["RHOST"] = Request["remoteHost"];
                        dr["LHASH"] = hash.GetLocalNoteRowHash(dr);
                        if (!alreadyExists)
                            dtResult.Rows.Add(dr);
                        logger.WriteEndElement();
                    }
                }
                // Only seeded rows that neither a remote nor a local note matched are still in
                // toDel; they leave the comparison table but stay in dtSyncRes.
                foreach (DataRow dr in toDel)
                {
                    dtResult.Rows.Remove(dr);
                }
                logger.WriteEndElement();
            }

            return dtResult;
        }

        /// <summary>
        /// Chooses one remote action per row and writes it as a NOTE element. For example, with
        /// HASHVAL h1, LHASH h2 and RHASH h1, the local side changed, so the action is update. If
        /// RHASH were h3, the action would still be update here while the local pass does nothing,
        /// so the local version wins a conflict.
        /// </summary>
        private string BuildRemoteActions(DataTable dtCompare)
        {
            StringWriter t = new StringWriter();
            XmlTextWriter xml = new XmlTextWriter(t);
            xml.WriteStartDocument(false);
            xml.WriteStartElement("BBNOTESYNC");

            bool allActionsEmpty = true;
            foreach (DataRow dr in dtCompare.Rows)
            {
                string action = "";
                try
                {
                    logger.WriteStartElement("NoteRemoteActionRow");
                    string rid = dr["RID"] + "";
                    string lid = dr["LID"] + "";
                    logger.WriteElementString("RID", rid);
                    logger.WriteElementString("LID", lid);
                    logger.WriteElementString("RHASH", dr["RHASH"] + "");
                    logger.WriteElementString("LHASH", dr["LHASH"] + "");
                    logger.WriteElementString("HASHVAL", dr["HASHVAL"] + "");
                    // The note exists only locally and was never linked, so it is sent as new.
                    if (lid != "" && rid == "" && dr["HASHVAL"] == DBNull.Value)
                    {
                        action = "new";
                        logger.WriteElementString("RIDNEW", "");
                    }
                    else if (rid != "" && lid != "")
                    {
                        // The note is linked but no live local note was found, so the remote copy
                        // is deleted.
                        if (dr["LHASH"] == DBNull.Value)
                        {
                            action = "delete";
                        }
                        else if (dr["LHASH"] + "" != dr["HASHVAL"] + "")
                        {
                            // An empty RHASH means the remote side no longer sent the note; no
                            // update is sent, and the local pass deletes the note instead.
                            if (!string.IsNullOrEmpty((dr["RHASH"] + "")))
                                action = "update";
                        }
                    }
                    logger.WriteElementString("ACTION", action);
                    if (action != "")
                    {
                        BuildRemoteNodeNote(xml, action, dr);
                        allActionsEmpty = false;
                    }
                    logger.WriteEndElement();
                }
                catch (System.Net.WebException wex)
                {
                    logger.WriteException(wex);
                    throw wex;
                }
                catch (Exception ex)
                {
                    logger.WriteException(ex);
                    throw ex;
                }
            }
            // When no row needs a remote action, a single NOTE with ACTION "empty" is written so
            // the reply always holds at least one NOTE element.
            if (allActionsEmpty)
            {
                xml.WriteStartElement("NOTE");
                xml.WriteStartElement("ACTION");
                xml.WriteValue("empty");
                xml.WriteEndElement();
                xml.WriteEndElement();
            }
            xml.WriteEndElement();
            xml.WriteEndDocument();
            // Closing the writer flushes its output into the StringWriter before the text is read.
            xml.Close();

            return t.ToString();
        }

        /// <summary>
        /// Besides writing the XML, this keeps dtSyncRes in step with the remote side. Delete
        /// removes the link row found by RID, and new adds an unconfirmed link row that has no RID
        /// until SyncOk fills it. Update stores LHASH as the agreed hash so that the next run sees
        /// the two sides equal.
        /// </summary>
        private void BuildRemoteNodeNote(XmlTextWriter xml, string action, DataRow row)
        {
            xml.WriteStartElement("NOTE");
            xml.WriteStartElement("ACTION");
            xml.WriteValue(action);
            xml.WriteEndElement();

            if (action == "delete")
            {
                xml.WriteStartElement("NOTE_ID");
                xml.WriteValue(row["RID"]);
                xml.WriteEndElement();
                xml.WriteStartElement("TITLE");
                // A delete echoes the remote's own title and note from the R columns, while new
                // and update send the local values from the L columns. The format tokens are read
                // by ValueConverter as written.
                xml.WriteValue(valueConverter.ConvertToIOSFormat(row["RTITLE"], "NOTNNULL_STRING"));
                xml.WriteEndElement();
                xml.WriteStartElement("NOTES");
                xml.WriteValue(valueConverter.ConvertToIOSFormat(row["RNOTE"], "NOTNULL_UNIXNEWLINE"));
                xml.WriteEndElement();
                // DataRow.Delete marks an existing row as deleted, so the save through GetChanges
                // removes it; a row added in this run is dropped outright.
                DataRow[] toDel = dtSyncRes.Select("RID='" + EscapeFilterValue(row["RID"] + "") + "'");
                if (toDel.Length > 0)
                {
                    toDel[0].Delete();
                }
            }
            else if (action == "new" || action == "update")
            {
                if (action == "new")
                {
                    xml.WriteStartElement("GARTAREL_ID");
                    xml.WriteValue(row["LID"]);
                    xml.WriteEndElement();
                    DataRow nr = dtSyncRes.NewRow();
                    nr["RTYPE"] = "BLACKBERRY";
                    nr["LID"] = row["LID"];
                    nr["RHOST"] = Request["remoteHost"];
                    nr["FOLDEROID"] = syncFolder;
                    // Stays 0 until SyncOk receives the remote id for this LID.
                    nr["CONFIRMED"] = 0;
                    nr["HASHVAL"] = row["LHASH"];
                    dtSyncRes.Rows.Add(nr);
                }
                else if (action == "update")
                {
                    xml.WriteStartElement("NOTE_ID");
                    xml.WriteValue(row["RID"]);
                    xml.WriteEndElement();
                    DataRow[] sync = dtSyncRes.Select("RID='" + EscapeFilterValue(row["RID"] + "") + "'");
                    if (sync.Length > 0)
                    {
                        sync[0]["HASHVAL"] = row["LHASH"];
                    }
                }
                xml.WriteStartElement("TITLE");
                xml.WriteValue(valueConverter.ConvertToIOSFormat(row["LTITLE"], "NOTNNULL_STRING"));
                xml.WriteEndElement();
                xml.WriteStartElement("NOTES");
                xml.WriteValue(valueConverter.ConvertToIOSFormat(row["LNOTE"], "NOTNULL_UNIXNEWLINE"));
                xml.WriteEndElement();

            }
            xml.WriteEndElement();
        }

        /// <summary>
        /// Local rules for each row: RID set, LID empty and HASHVAL DBNull gives new; RID and LID
        /// set with RHASH DBNull gives delete; RHASH different from HASHVAL while LHASH equals
        /// HASHVAL gives update. Each acted row gets a NOTE_SERVER node under root. At the end the
        /// four note DataSets are saved, along with only the changed link rows.
        /// </summary>
        private void MakeLocalActions(DataTable dtCompare, DataTable dtlSynchronizable, DataTable dtlFolderItem, DataTable dtlFolderNoteItem, DataTable dtlNote2Folder, XmlNode root)
        {
            // Throws if no object type is named BLL.FolderNoteItem, and the cast requires the OID
            // to be stored as an int.
            int noteType = (int)dtObjectTypes.Select("TypeName='BLL.FolderNoteItem'")[0]["OID"];

            foreach (DataRow dr in dtCompare.Rows)
            {
                logger.WriteStartElement("NoteLocalActionRow");
                string rid = dr["RID"] + "";
                string lid = dr["LID"] + "";
                logger.WriteElementString("RID", rid);
                logger.WriteElementString("LID", lid);
                logger.WriteElementString("RHASH", dr["RHASH"] + "");
                logger.WriteElementString("LHASH", dr["LHASH"] + "");
                logger.WriteElementString("HASHVAL", dr["HASHVAL"] + "");
                string action = "";
                if (rid != "" && lid == "" && dr["HASHVAL"] == DBNull.Value)
                {
                    action = "new";
                }
                else if (rid != "" && lid != "")
                {
                    if (dr["RHASH"] == DBNull.Value)
                    {
                        action = "delete";
                    }
                    else if (dr["RHASH"] + "" != dr["HASHVAL"] + "")
                    {
                        if (dr["LHASH"] + "" == dr["HASHVAL"] + "")
                            action = "update";
                    }
                }

                // A row with no action is logged only and adds no XML.
                if (action == "")
                {
                    logger.WriteElementString("ACTION", action);
                    logger.WriteEndElement();
                    continue;
                }

                XmlElement serverItem = root.OwnerDocument.CreateElement("NOTE_SERVER");
                root.AppendChild(serverItem);

                if (action == "new")
                {
                    // A new local note is four rows sharing one fresh OID: the Synchronizable base
                    // row, the FolderItem holding the remote title and note, the FolderNoteItem,
                    // and a Note2Folder row with its own Guid that ties the note to the sync
                    // folder.
                    lid = Guid.NewGuid().ToString();
                    DateTime now = DateTime.Now;
                    DataRow nrsync = dtlSynchronizable.NewRow();
                    nrsync["OID"] = lid;
                    nrsync["Created"] = now;
                    nrsync["LastModified"] = now;
                    nrsync["ObjectType"] = noteType;
                    nrsync["OptimisticLockField"] = 0;
                    nrsync["UPDATE_ORIGINATOR_ID"] = 0;
                    dtlSynchronizable.Rows.Add(nrsync);

                    DataRow nrfitem = dtlFolderItem.NewRow();
                    nrfitem["OID"] = lid;
                    nrfitem["Subject"] = dr["RTITLE"];
                    nrfitem["Description"] = dr["RNOTE"];
                    nrfitem["Label"] = 0;
                    nrfitem["IsPrivate"] = 0;
                    nrfitem["UPDATE_ORIGINATOR_ID"] = 0;
                    dtlFolderItem.Rows.Add(nrfitem);

                    DataRow nr = dtlFolderNoteItem.NewRow();
                    nr["OID"] = lid;
                    nr["UPDATE_ORIGINATOR_ID"] = 0;
                    dtlFolderNoteItem.Rows.Add(nr);

                    DataRow nrite = dtlNote2Folder.NewRow();
                    nrite["OID"] = Guid.NewGuid();
                    nrite["Folders"] = syncFolder;
                    nrite["Items"] = lid;
                    nrite["OptimisticLockField"] = 0;
                    nrite["UPDATE_ORIGINATOR_ID"] = 0;
                    dtlNote2Folder.Rows.Add(nrite);

                    DataRow sync = null;
                    // Because lid is a new Guid, this lookup normally finds nothing and a link row
                    // is created. The link is confirmed at once with the remote hash, since the
                    // remote id is already known.
                    DataRow[] syncs = dtSyncRes.Select("LID='" + lid + "'");
                    if (syncs.Length == 0)
                    {
                        sync = dtSyncRes.NewRow();
                        sync["RTYPE"] = "BLACKBERRY";
                    }
                    else
                    {
                        sync = syncs[0];
                    }
                    sync["LID"] = lid;
                    sync["RID"] = rid;
                    sync["HASHVAL"] = dr["RHASH"];
                    sync["CONFIRMED"] = 1;
                    sync["RHOST"] = Request["remoteHost"];
                    sync["FOLDEROID"] = syncFolder;
                    // Detached means the row came from NewRow and is not yet in the table.
                    if (sync.RowState == DataRowState.Detached)
                        dtSyncRes.Rows.Add(sync);

                    AppendActionNodes(root.OwnerDocument, serverItem, action, rid, null, null);
               
                }
                else if (action == "update")
                {
                    DateTime now = DateTime.Now;
                    // The remote values replace the local subject and description, and the lock
                    // counter is raised by one when it holds a value.
                    DataRow[] dsync = dtlSynchronizable.Select("OID='" + lid + "'");
                    if (dsync.Length > 0)
                    {
                        dsync[0]["LastModified"] = now;
                        dsync[0]["ObjectType"] = noteType;

                        if (dsync[0]["OptimisticLockField"] != DBNull.Value)
                            dsync[0]["OptimisticLockField"] = Convert.ToInt32(dsync[0]["OptimisticLockField"]) + 1;
                    }

                    DataRow[] dprefs = dtlFolderItem.Select("OID='" + lid + "'");
                    if (dprefs.Length > 0)
                    {
                        dprefs[0]["Description"] = dr["RNOTE"];
                        dprefs[0]["Subject"] = dr["RTITLE"];
                    }

                    DataRow[] syncs = dtSyncRes.Select("LID='" + lid + "'");
                    if (syncs.Length > 0)
                    {

                        // Storing RHASH as the agreed hash makes the next run see both sides as
                        // equal.
                        syncs[0]["HASHVAL"] = dr["RHASH"];
                        syncs[0]["CONFIRMED"] = 1;
                    }

                    AppendActionNodes(root.OwnerDocument, serverItem, action, rid, null, null);
                }
                else if (action == "delete")
                {
                    // The base row is marked through GCRecord instead of being removed, and only
                    // when it is not marked already. The stored literal is used as written.
                    DataRow[] deleteTarget = dtlSynchronizable.Select("OID='" + lid + "' AND GCRecord IS NULL");
                    if (deleteTarget.Length > 0)
                    {
                        DataRow todel = deleteTarget[0];

                        todel["GCRecord"] = "333";
                    }

                    DataRow[] syncs = dtSyncRes.Select("LID='" + lid + "'");
                    if (syncs.Length > 0)
                    {
                        syncs[0].Delete();
                    }

                    // The local title and note are reported back with the delete; empty values are
                    // left out by AppendActionNodes.
                    AppendActionNodes(root.OwnerDocument, serverItem, action, rid, dr["LTITLE"].ToString(), dr["LNOTE"].ToString());
                }

                logger.WriteElementString("ACTION", action);
                logger.WriteEndElement();
            }

            localDB.SaveNoteTables(dtlSynchronizable.DataSet, dtlFolderItem.DataSet, dtlFolderNoteItem.DataSet, dtlNote2Folder.DataSet);
            // GetChanges carries only added, changed and deleted link rows from both passes, and
            // it returns null when nothing changed.
            localDB.SaveSyncRes(dtSyncRes.DataSet.GetChanges(), "NOTE");
        }

        /// <summary>
        /// NOTE_ACTION_SERVER and NOTE_ID_SERVER are always written. Title and note are added only
        /// when non-empty, so new and update, which pass null, carry only the action and id.
        /// </summary>
        private void AppendActionNodes(XmlDocument doc, XmlElement serverItem, String p_strAction, String p_strRID, String p_strSubj, String p_strDesc)
        {
            XmlElement elemAction = doc.CreateElement("NOTE_ACTION_SERVER");
            elemAction.InnerText = p_strAction;
            serverItem.AppendChild(elemAction);

            XmlElement elemID = doc.CreateElement("NOTE_ID_SERVER");
            elemID.InnerText = p_strRID;
            serverItem.AppendChild(elemID);

            if (!string.IsNullOrEmpty(p_strSubj))
            {
                XmlElement elemSubj = doc.CreateElement("TITLE_SERVER");
                elemSubj.InnerText = p_strSubj;
                serverItem.AppendChild(elemSubj);
            }

            if (!string.IsNullOrEmpty(p_strDesc))
            {
                XmlElement elemDesc = doc.CreateElement("NOTE_SERVER");
                elemDesc.InnerText = p_strDesc;
                serverItem.AppendChild(elemDesc);
            }
        }

        /// <summary>
        /// RID is already in the comparison table, so only RTITLE and RNOTE get added, both as
        /// strings.
        /// </summary>
        private static void AppendRemoteColumns(DataTable dtCompare)
        {
            foreach (string colName in colNamesRemote2Sync.Values)
            {
                if (!dtCompare.Columns.Contains(colName))
                    dtCompare.Columns.Add(colName, typeof(string));
            }
        }

        /// <summary>
        /// Returns the value of the first id property, decoded the same way as in the main loop, or
        /// null when the memo has none.
        /// </summary>
        private static string GetRemoteId(string[] noteProps)
        {
            foreach (string memoprop in noteProps)
            {
                string[] memoentry = HttpUtility.UrlDecode(memoprop).Split(splitterProperty, StringSplitOptions.None);
                if (memoentry[0] == "id")
                {
                    return memoentry[1];
                }
            }
            return null;
        }

        /// <summary>
        /// LID is already present, so LTITLE, LNOTE and LGCRECORD get added as string columns.
        /// </summary>
        private void AppendLocalColumns(DataTable dtCompare)
        {
            foreach (string colName in colNamesLocal2Sync.Values)
            {
                if (!dtCompare.Columns.Contains(colName))
                    dtCompare.Columns.Add(colName, typeof(string));
            }
        }

        /// <summary>
        /// A DBNull OID turns into an empty string.
        /// </summary>
        private string GetLocalId(DataRow noteRow)
        {
            return noteRow["OID"] + "";
        }

        /// <summary>
        /// Doubles single quotes as DataTable filter literals require, so O'Neil becomes O''Neil;
        /// null passes through unchanged.
        /// </summary>
        private static string EscapeFilterValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
