/*
 * Runs one appointment synchronisation round between a remote device and one local folder, taking
 * all input from the HTTP request. Sync merges stored sync records, the device list from apptData
 * and the folder's local rows into one SyncObjectCollection. It then writes device-side actions
 * into an XML reply through BuildRemoteActions, and MakeLocalActions applies local-side actions to
 * the loaded tables, appends APPT_SERVER elements to the same reply and saves. The dtSyncRes table
 * is shared by all these steps, so they must run in that order on one instance. SyncOk is a
 * separate round that confirms the remote ids the device reports back.
 */
#region

using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Xml;
using System.Data;
using NorvaTro.NG;

#endregion

namespace NorvaTro.Classes
{
    #region Classes

    /// <summary>
    /// Implement new mappings with this sample: push apptprops...
    /// </summary>
    public class SyncAppts
    {
        #region Constructors

        /// <summary>
        /// Validates folder and protocol version, fixes the month scope for SYNC_APPTS and loads
        /// the object-type table; every validation failure throws ArgumentException.
        /// </summary>
        public SyncAppts(LocalDB p_localDB, HttpRequest p_request, string p_userId)
        {
            this.localDB = p_localDB;
            Request = p_request;
            userId = p_userId;

            if (String.IsNullOrEmpty(Request["folderId"]))
                throw new ArgumentException("No 'folderId' specified");
            if (String.IsNullOrEmpty(Request["version"]))
                throw new ArgumentException("No 'version' specified");
            // The version must be exactly the string "1", which makes this a separate protocol
            // from RequestData, where 2 is required.
            if (Request["version"] != "1")
                throw new ArgumentException("Sync protocol version mismatch. iGartarel is " + Request["version"] +
                                            ", Gartarel is 1");
          

            string command = Request["command"];
            syncFolder = Request["folderId"];

            try
            {
                // Only SYNC_APPTS sets a scope, and other commands leave apptScopeStart and
                // apptScopeEnd at default(DateTime).
                if (command == "SYNC_APPTS")
                {
                    // A missing year or month becomes "", which int.Parse rejects; that failure
                    // and an out-of-range month such as 13, rejected by the DateTime constructor,
                    // both surface as the same ArgumentException below.
                    int scopeYear = int.Parse(Request["year"] ?? "");
                    int scopeMonth = int.Parse(Request["month"] ?? "");
                    apptScopeStart = new DateTime(scopeYear, scopeMonth, 1);
                    // The scope covers the whole month: month 2 gives the 1st at midnight through
                    // 23:59:59 on the last day of February, whatever that month's length.
                    apptScopeEnd = apptScopeStart.AddMonths(1).AddSeconds(-1);
                }
            }
            catch (Exception)
            {
                throw new ArgumentException("Error while reading appointment scope (SCOPEFROM/SCOPETO).");
            }

            //only use in remote/local action functions
            dtObjectTypes = this.localDB.GetObjectTypesTable();
        }

        #endregion Constructors

        #region Instance Variables

        /// <summary>
        /// These are multi-character delimiters for string.Split. splitterIds separates the local
        /// and remote id in each mapping value of SyncOk, and splitterProperty is handed to
        /// IOSAppointment parsing and GetRemoteId.
        /// </summary>
        private static string[] splitterValue = new string[] { "{--}" };
        private static string[] splitterProperty = new string[] { "{__}" };
        private static string[] splitterInnerItem = new string[] { "{<-->}" };
        private static string[] splitterInnerProperty = new string[] { "{<&&>}" };
        private static string[] splitterInnerValue = new string[] { "{<==>}" };
        private static string[] splitterIds = new string[] { "{==}" };

        private LocalDB localDB;
        /// <summary>
        /// Sync records for this remote host, type APPT and folder, loaded by
        /// BuildCompareTableAppts or SyncOk and written back through SaveSyncRes.
        /// </summary>
        private DataTable dtSyncRes = null; // information about syncres
        private DateTime apptScopeStart; //needed for ordering the table into year-month selections
        private DateTime apptScopeEnd;
        private string syncFolder;
        private DataTable dtObjectTypes = null;
        private HttpRequest Request = null;
        private string userId;
        /// <summary>
        /// While false, BuildCompareTableAppts loads non-recurring rows limited to the month scope
        /// instead of the recurring table.
        /// </summary>
        private bool isRecurringScope = false;
        #endregion Instance Variables

        #region Public Methods

        /// <summary>
        /// The order is required: comparison fills dtSyncRes and the out tables, remote actions add
        /// and delete sync rows in memory, and local actions change the tables and then persist
        /// everything.
        /// </summary>
        public string Sync()
        {
            #region Build "comparison table"

            DataTable dtlSynchronizable = null;
            DataTable dtlFolderItem = null;
            DataTable dtlFolderRecurItem = null;
            DataTable dtlFolderApptItem = null;
            DataTable dtlAppt2Folder = null;

            SyncObjectCollection dtCompare = BuildCompareTableAppts(out dtlSynchronizable,
                                                                    out dtlFolderItem,
                                                                    out dtlFolderRecurItem,
                                                                    out dtlFolderApptItem,
                                                                    out dtlAppt2Folder);

            #endregion Build "comparison table"

            #region Remote actions

            //iPhone-Actions
            string strRes = BuildRemoteActions(dtCompare);

            #endregion Remote actions

            #region Local actions

            XmlDocument xmlResponse = new XmlDocument();
            // The remote XML is parsed back into a DOM so local actions can append their elements
            // under the same root.
            xmlResponse.LoadXml(strRes);

            // This element name must match the root written by BuildRemoteActions; otherwise the
            // lookup returns null and MakeLocalActions fails when appending.
            XmlNode xmlRoot = xmlResponse.SelectSingleNode("/IPHONEAPPTSYNC");

            //lokale DatensÃ¤tze verarbeiten
            MakeLocalActions(dtCompare,
                             dtlSynchronizable,
                             dtlFolderItem,
                             dtlFolderRecurItem,
                             dtlFolderApptItem,
                             dtlAppt2Folder,
                             xmlRoot);

            #endregion Local actions

            string strCompleteRes = xmlResponse.OuterXml;


            return strCompleteRes;
        }

        /// <summary>
        /// Confirms device ids for appointments sent as new: each reported pair stores the remote
        /// id on the matching sync record and marks it confirmed.
        /// </summary>
        public void SyncOk()
        {
            // Reloads the sync records itself, so it needs no earlier Sync call on this instance.
            dtSyncRes = localDB.GetSyncRes(Request["remoteHost"], "APPT", syncFolder).Tables[0];
            // Gives the number of parameters mapping_0 through mapping_{n-1}; a missing value
            // converts to 0, so nothing is changed before the save.
            int mappingCount = Convert.ToInt32(Request["apptCount"]);
            for (int i = 0; i < mappingCount; i++)
            {
                string apptMapping = Request["mapping_" + i];
                // Each mapping holds the local id and then the remote id. Because empty parts are
                // dropped, a value with one side empty yields fewer than two parts and the
                // indexing below throws.
                string[] mappingIds = apptMapping.Split(splitterIds, StringSplitOptions.RemoveEmptyEntries);
                string gartarelId = mappingIds[0];
                string remoteId = mappingIds[1];
                // Single quotes are doubled so the id stays a valid literal in the DataTable
                // filter expression.
                DataRow[] resRowSync = dtSyncRes.Select("LID = '" + gartarelId.Replace("'", "''") + "'");
                // Mappings whose local id has no sync record are ignored.
                if (resRowSync.Length > 0)
                {
                    resRowSync[0]["RID"] = remoteId;
                    // Completes rows that BuildRemoteNodeAppt added with CONFIRMED 0.
                    resRowSync[0]["CONFIRMED"] = 1;
                }
            }

            localDB.SaveSyncRes(dtSyncRes.DataSet, "APPT");
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Applies each object's local action to the five in-memory appointment tables and
        /// dtSyncRes, and records an APPT_SERVER element per action under root. It saves all tables
        /// at the end, including the sync rows BuildRemoteActions changed.
        /// </summary>
        private void MakeLocalActions(SyncObjectCollection dtCompare,
                                      DataTable dtlSynchronizable,
                                      DataTable dtlFolderItem,
                                      DataTable dtlFolderRecurItem,
                                      DataTable dtlFolderApptItem,
                                      DataTable dtlAppt2Folder,
                                      XmlNode root)
        {
            // Indexing [0] throws if the object-type table has no row with this type name.
            int typeAppt = (int) dtObjectTypes.Select("TypeName='BLL.FolderApptItem'")[0]["OID"];

            foreach (SyncObject obj in dtCompare)
            {
                // An empty action means nothing to do locally; otherwise it is new, update or
                // delete.
                string action = obj.GetLocalAction();

                if (action != "")
                {
                    if (action != "delete")
                    {
                        // For new and update the device values are accepted first, so the
                        // GartarelAppt reads below carry the device's data.
                        obj.AcceptIOSValues();
                    }

                    #region struct XML add new items

                    XmlElement serverItem = root.OwnerDocument.CreateElement("APPT_SERVER");
                    root.AppendChild(serverItem);

                    if (action == "new")
                    {
                        // A fresh GUID becomes the shared OID that ties the rows in all five
                        // tables to this appointment.
                        obj.LID = Guid.NewGuid().ToString();

                        DateTime dt = DateTime.Now;

                        DataRow drSynchronizable = dtlSynchronizable.NewRow();
                        drSynchronizable["OID"] = obj.LID; //quasi primary key
                        drSynchronizable["Created"] = dt;
                        drSynchronizable["LastModified"] = dt;
                        drSynchronizable["ObjectType"] = typeAppt;
                        drSynchronizable["OptimisticLockField"] = 0;
                        drSynchronizable["UPDATE_ORIGINATOR_ID"] = 0;
                        dtlSynchronizable.Rows.Add(drSynchronizable);

                        DataRow drFolderItem = dtlFolderItem.NewRow();
                        drFolderItem["OID"] = obj.LID; //quasi foreignkey
                        drFolderItem["Subject"] =
                            obj.GartarelAppt.Subject.GetDeviceValue(); //this one is CONTENT of the appointment
                        drFolderItem["Description"] = obj.GartarelAppt.Description.GetDeviceValue();
                        drFolderItem["Label"] = 0;
                        drFolderItem["IsPrivate"] = 0;
                        drFolderItem["UPDATE_ORIGINATOR_ID"] = 0;
                        dtlFolderItem.Rows.Add(drFolderItem);

                        //appointment-atributes (start stop etc)
                        DataRow drFolderRecurItem = dtlFolderRecurItem.NewRow();
                        drFolderRecurItem["OID"] = obj.LID; //quasi foreignkey
                        drFolderRecurItem["AllDay"] = obj.GartarelAppt.AllDay.GetDeviceValue();
                        drFolderRecurItem["Start"] = obj.GartarelAppt.Start.GetDeviceValue();
                        drFolderRecurItem["End"] = obj.GartarelAppt.End.GetDeviceValue();
                        // A recType sync value of 1 marks the appointment as recurring;
                        // RecurPattern is then left at the column's default.
                        if ((int) obj.IOSAppt.recType.GetSyncValue() == 1)
                        {
                            drFolderRecurItem["IsRecurrening"] = 1;
                            drFolderRecurItem["AppointmentType"] = 1;
                        }
                        else
                        {
                            drFolderRecurItem["RecurPattern"] = DBNull.Value;
                            drFolderRecurItem["IsRecurrening"] = 0;
                            drFolderRecurItem["AppointmentType"] = 0;
                        }

                        drFolderRecurItem["Location"] = obj.GartarelAppt.Location.GetDeviceValue();
                        drFolderRecurItem["Status"] = 2;
                        drFolderRecurItem["UPDATE_ORIGINATOR_ID"] = 0;
                        dtlFolderRecurItem.Rows.Add(drFolderRecurItem);

                        DataRow drFolderApptItem = dtlFolderApptItem.NewRow();
                        drFolderApptItem["OID"] = obj.LID; //quasi foreignkey
                        drFolderApptItem["UPDATE_ORIGINATOR_ID"] = 0;
                        dtlFolderApptItem.Rows.Add(drFolderApptItem);

                        // The folder link row gets its own GUID and refers to the folder and the
                        // new item.
                        DataRow drAppToFolder = dtlAppt2Folder.NewRow();
                        drAppToFolder["OID"] = Guid.NewGuid();
                        drAppToFolder["Folders"] = syncFolder; //foreignkey
                        drAppToFolder["Items"] = obj.LID; //foreignkey
                        drAppToFolder["OptimisticLockField"] = 0;
                        drAppToFolder["UPDATE_ORIGINATOR_ID"] = 0;
                        dtlAppt2Folder.Rows.Add(drAppToFolder);

                        // An existing sync record is reused; otherwise a new IOS row is created,
                        // and the Detached check makes sure only that new row is added to the
                        // table.
                        DataRow resRow = obj.ResRow;
                        if (resRow == null)
                        {
                            resRow = dtSyncRes.NewRow();
                            resRow["RTYPE"] = "IOS";
                        }
                        resRow["LID"] = obj.LID;
                        resRow["RID"] = obj.RID;
                        resRow["HASHVAL"] = obj.RHASH;
                        // The record is confirmed at once because the device's remote id is
                        // already known for items that came from the device.
                        resRow["CONFIRMED"] = 1; //is true
                        resRow["RHOST"] = Request["remoteHost"];
                        resRow["FOLDEROID"] = syncFolder;
                        if (resRow.RowState == DataRowState.Detached) dtSyncRes.Rows.Add(resRow);

                        AppendActionNodes(root.OwnerDocument,
                                          serverItem,
                                          action,
                                          obj.RID,
                                          null,
                                          null,
                                          null,
                                          null);
                    }
                        #endregion struct XML add new items

                        #region XML update items

                    else if (action == "update")
                    {
                        DateTime dt = DateTime.Now;

                        // Update rows are looked up by local id, and any table without a matching
                        // row is skipped.
                        DataRow[] drSynchronizable = dtlSynchronizable.Select("OID='" + obj.LID + "'");
                        if (drSynchronizable.Length > 0)
                        {
                            drSynchronizable[0]["LastModified"] = dt;
                            drSynchronizable[0]["ObjectType"] = typeAppt;
                            // The lock counter is incremented only when it is not null, for
                            // example 4 becomes 5.
                            if (drSynchronizable[0]["OptimisticLockField"] != System.DBNull.Value)
                                drSynchronizable[0]["OptimisticLockField"] =
                                    Convert.ToInt32(drSynchronizable[0]["OptimisticLockField"]) + 1;
                        }

                        DataRow[] drFolderItem = dtlFolderItem.Select("OID='" + obj.LID + "'");
                        if (drFolderItem.Length > 0)
                        {
                            drFolderItem[0]["Subject"] = obj.GartarelAppt.Subject.GetDeviceValue();
                            drFolderItem[0]["Description"] = obj.GartarelAppt.Description.GetDeviceValue();
                        }

                        //zeit und recurrence-attribute
                        DataRow[] drFolderRecurItem = dtlFolderRecurItem.Select("OID='" + obj.LID + "'");
                        if (drFolderRecurItem.Length > 0)
                        {
                            drFolderRecurItem[0]["Start"] = obj.GartarelAppt.Start.GetDeviceValue();
                            drFolderRecurItem[0]["End"] = obj.GartarelAppt.End.GetDeviceValue();
                            // An update can turn recurrence off, but this branch never sets the
                            // recurring flags.
                            if ((int) obj.IOSAppt.recType.GetSyncValue() != 1)
                            {
                                drFolderRecurItem[0]["RecurPattern"] = DBNull.Value;
                                drFolderRecurItem[0]["IsRecurrening"] = 0;
                                drFolderRecurItem[0]["AppointmentType"] = 0;
                            }
                            drFolderRecurItem[0]["AllDay"] = obj.GartarelAppt.AllDay.GetDeviceValue();
                            drFolderRecurItem[0]["Location"] = obj.GartarelAppt.Location.GetDeviceValue();
                        }

                        DataRow[] drSyncRes = dtSyncRes.Select("LID='" + obj.LID + "'");
                        if (drSyncRes.Length > 0)
                        {
                            drSyncRes[0]["HASHVAL"] = obj.RHASH;
                            drSyncRes[0]["CONFIRMED"] = 1;
                        }

                        AppendActionNodes(root.OwnerDocument,
                                          serverItem,
                                          action,
                                          obj.RID,
                                          null,
                                          null,
                                          null,
                                          null);
                    }
                        #endregion XML update items

                        #region XML delete items

                    else if (action == "delete")
                    {
                        // Delete only marks the Synchronizable row through GCRecord, and only if
                        // it is not already marked; the other four tables are not touched.
                        DataRow[] dr9 = dtlSynchronizable.Select("OID='" + obj.LID + "' AND GCRecord IS NULL");
                        if (dr9.Length > 0)
                        {
                            DataRow dr10 = dr9[0];
                            dr10["GCRecord"] = "333";
                        }

                        DataRow[] drSyncRes = dtSyncRes.Select("LID='" + obj.LID + "'");
                        if (drSyncRes.Length > 0)
                        {
                            // Removing the sync record stops this local id from pairing with the
                            // remote id in later rounds.
                            drSyncRes[0].Delete();
                        }


                        // Appending "" turns null values into empty strings, which
                        // AppendActionNodes then omits.
                        AppendActionNodes(root.OwnerDocument,
                                          serverItem,
                                          action,
                                          obj.RID,
                                          obj.GartarelAppt.Subject.GetSyncValue() + "",
                                          obj.GartarelAppt.Description.GetSyncValue() + "",
                                          IOSDateValue.FromSyncValue(
                                              "sd",
                                              null,
                                              obj.GartarelAppt.Start.SyncValue).GetDeviceValue() + "",
                                          IOSDateValue.FromSyncValue(
                                              "ed",
                                              null,
                                              obj.GartarelAppt.End.SyncValue).GetDeviceValue() + ""
                            );
                    }
                        #endregion XML delete items
                }
            }

            //die einzelenen Unterbausteine wurden bisher nur geÃ¤ndert, jetzt auch wirklich in die Datenbanken schreiben.
            localDB.SaveNonRecurringTables(dtlSynchronizable.DataSet,
                                           dtlFolderItem.DataSet,
                                           dtlFolderRecurItem.DataSet,
                                           dtlFolderApptItem.DataSet,
                                           dtlAppt2Folder.DataSet);

            // Only changed sync rows are passed on; GetChanges returns null when nothing changed.
            localDB.SaveSyncRes(dtSyncRes.DataSet.GetChanges(), "APPT");
        }

        /// <summary>
        /// Diese Funktion bildet den StruktÃ¼rte "server" der gÃ¤ngigen iSync-Aktionen XML-Zeilen an root
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="serverItem">root</param>
        /// <param name="p_strAction"></param>
        /// <param name="p_strRID"></param>
        /// <param name="p_strSubj"></param>
        /// <param name="p_strDesc"></param>
        /// <param name="p_strStart"></param>
        /// <param name="p_strEnd"></param>
        private void AppendActionNodes(XmlDocument doc,
                                       XmlElement serverItem,
                                       string p_strAction,
                                       string p_strRID,
                                       string p_strSubj,
                                       string p_strDesc,
                                       string p_strStart,
                                       string p_strEnd
            )
        {
            // ACTION_SERVER and EVENT_IDENTIFIER_SERVER are always written.
            XmlElement xmlAction = doc.CreateElement("ACTION_SERVER");
            xmlAction.InnerText = p_strAction;
            serverItem.AppendChild(xmlAction);

            xmlAction = doc.CreateElement("EVENT_IDENTIFIER_SERVER");
            xmlAction.InnerText = p_strRID;
            serverItem.AppendChild(xmlAction);

            // Optional nodes are skipped when null or empty, which is why the new and update calls
            // pass null for them.
            if (!String.IsNullOrEmpty(p_strSubj))
            {
                xmlAction = doc.CreateElement("TITLE_SERVER");
                xmlAction.InnerText = p_strSubj;
                serverItem.AppendChild(xmlAction);
            }

            if (!String.IsNullOrEmpty(p_strDesc))
            {
                xmlAction = doc.CreateElement("NOTES_SERVER");
                xmlAction.InnerText = p_strDesc;
                serverItem.AppendChild(xmlAction);
            }

            if (!String.IsNullOrEmpty(p_strStart))
            {
                xmlAction = doc.CreateElement("START_DATE_SERVER");
                xmlAction.InnerText = p_strStart;
                serverItem.AppendChild(xmlAction);
            }

            if (!String.IsNullOrEmpty(p_strEnd))
            {
                xmlAction = doc.CreateElement("END_DATE_SERVER");
                xmlAction.InnerText = p_strEnd;
                serverItem.AppendChild(xmlAction);
            }
        }

        /// <summary>
        /// Serialises one APPT element per object whose remote action is non-empty and returns the
        /// XML text that Sync parses again. On the way it accepts local values and adds or deletes
        /// sync rows in memory without saving them.
        /// </summary>
        private string BuildRemoteActions(SyncObjectCollection appts)
        {
            //Bereitet die Response einer Sync-Anfrage vor. Es wird ein XML-Stream vorbereitet, der dann an den Client geschickt wird,
            //damit dieser die Ã„nderungen lokal abarbeitet.

            StringWriter stringwriter = new StringWriter();
            XmlTextWriter xml = new XmlTextWriter(stringwriter);
            // Passing false writes standalone="no" into the XML declaration.
            xml.WriteStartDocument(false); //declaration

            xml.WriteStartElement("IPHONEAPPTSYNC");

            bool bNoActions = true;
            foreach (SyncObject s in appts)
            {
                string strAction = s.GetRemoteAction();
                if (strAction != "")
                {
                    int intOldStartDevVal = 0;

                    //new, update and also empty
                    if (strAction != "delete")
                    {
                        // The old start is taken from the local start before AcceptGartarelValues
                        // runs. For delete it comes from the device's own start when IOSAppt
                        // exists, and otherwise stays 0.
                        intOldStartDevVal = (int) IOSDateValue.FromSyncValue("sd", null,
                                                                             s.GartarelAppt.Start.SyncValue).
                            GetDeviceValue();
                        s.AcceptGartarelValues();
                    }
                    else
                    {
                        if (s.IOSAppt != null)
                            intOldStartDevVal = (int) s.IOSAppt.sd.GetDeviceValue();
                    }

                    BuildRemoteNodeAppt(xml, strAction, s, appts, intOldStartDevVal);
                    bNoActions = false;
                }
            }
            // If no object produced an action, a single APPT with ACTION "empty" is written, so
            // the root is never empty.
            if (bNoActions)
            {
                xml.WriteStartElement("APPT");
                xml.WriteStartElement("ACTION");
                xml.WriteValue("empty");
                xml.WriteEndElement();
                xml.WriteEndElement();
            }

            xml.WriteEndElement();
            xml.WriteEndDocument();
            xml.Close();

            return stringwriter.ToString();
        }

        /// <summary>
        /// Build remote node apt.
        /// </summary>
        private void BuildRemoteNodeAppt(XmlTextWriter xml, string action, SyncObject appt, SyncObjectCollection appts,
                                         int oldStartDateDeviceValue)
        {
            // Writes one APPT element. Delete and update need IOSAppt and ResRow set, and new adds
            // an unconfirmed sync row to dtSyncRes.
            xml.WriteStartElement("APPT");
            xml.WriteStartElement("ACTION");
            xml.WriteValue(action);
            xml.WriteEndElement();

            // Delete reads every value from IOSAppt, because no local values were accepted for it.
            if (action == "delete")
            {
                xml.WriteStartElement("EVENT_IDENTIFIER");
                xml.WriteValue(appt.RID);
                xml.WriteEndElement();

                xml.WriteStartElement("TITLE");
                xml.WriteValue(appt.IOSAppt.ttl.GetDeviceValue());
                xml.WriteEndElement();

                xml.WriteStartElement("NOTES");
                xml.WriteValue(appt.IOSAppt.nts.GetDeviceValue());
                xml.WriteEndElement();

                xml.WriteStartElement("START_DATE");
                xml.WriteValue(appt.IOSAppt.sd.GetDeviceValue());
                xml.WriteEndElement();

                xml.WriteStartElement("END_DATE");
                xml.WriteValue(appt.IOSAppt.ed.GetDeviceValue());
                xml.WriteEndElement();

                xml.WriteStartElement("START_DATE_OLD");
                xml.WriteValue(oldStartDateDeviceValue);
                xml.WriteEndElement();

                xml.WriteStartElement("RECTYPE");
                xml.WriteValue(appt.IOSAppt.recType.GetDeviceValue());
                xml.WriteEndElement();

                // The sync record is removed only in memory and is persisted when MakeLocalActions
                // saves the dtSyncRes changes.
                appt.ResRow.Delete();
            }
            else if (action == "new" || action == "update")
            {
                if (action == "new")
                {
                    // The device receives the local id here and sends it back in a mapping value,
                    // which SyncOk matches against LID.
                    xml.WriteStartElement("GARTAREL_ID");
                    xml.WriteValue(appt.LID);
                    xml.WriteEndElement();

                    DataRow resRow = dtSyncRes.NewRow();
                    resRow["RTYPE"] = "IOS";
                    resRow["LID"] = appt.LID;
                    resRow["RHOST"] = Request["remoteHost"];
                    resRow["FOLDEROID"] = syncFolder;
                    // The row stays unconfirmed and without RID until SyncOk fills both.
                    resRow["CONFIRMED"] = 0;
                    resRow["HASHVAL"] = appt.LHASH;
                    dtSyncRes.Rows.Add(resRow);
                }
                else if (action == "update")
                {
                    xml.WriteStartElement("EVENT_IDENTIFIER");
                    xml.WriteValue(appt.RID);
                    xml.WriteEndElement();
                    // The stored hash becomes the local hash that was just sent.
                    appt.ResRow["HASHVAL"] = appt.LHASH;
                }

                xml.WriteStartElement("ALL_DAY");
                xml.WriteValue(appt.IOSAppt.ad.GetDeviceValue());
                xml.WriteEndElement();

                xml.WriteStartElement("START_DATE");
                xml.WriteValue(appt.IOSAppt.sd.GetDeviceValue());
                xml.WriteEndElement();

                xml.WriteStartElement("END_DATE");
                xml.WriteValue(appt.IOSAppt.ed.GetDeviceValue());
                xml.WriteEndElement();

                xml.WriteStartElement("TITLE");
                xml.WriteValue(appt.IOSAppt.ttl.GetDeviceValue());
                xml.WriteEndElement();

                xml.WriteStartElement("NOTES");
                xml.WriteValue(appt.IOSAppt.nts.GetDeviceValue());
                xml.WriteEndElement();

                xml.WriteStartElement("LOCATION");
                xml.WriteValue(appt.IOSAppt.loc.GetDeviceValue());
                xml.WriteEndElement();

                if (appt.IOSAppt != null)
                {
                    xml.WriteStartElement("START_DATE_OLD");
                    xml.WriteValue(oldStartDateDeviceValue);
                    xml.WriteEndElement();

                    xml.WriteStartElement("RECID");
                    xml.WriteValue(appt.IOSAppt.recId.GetDeviceValue());
                    xml.WriteEndElement();
                }

                xml.WriteStartElement("RECTYPE");
                xml.WriteValue(appt.IOSAppt.recType.GetDeviceValue());
                xml.WriteEndElement();

                if ((int) appt.GartarelAppt.AppointmentType.GetSyncValue() == 1) //AppointmentType.Normal = 1
                {
                }
            }

            xml.WriteEndElement();
        }


        /// <summary>
        /// Builds the working set of sync objects by pairing stored sync records with the device
        /// entries from apptData (by RID) and with undeleted local rows (by LID). Stored records
        /// that neither side matched are dropped. The five local tables are returned through the
        /// out parameters for MakeLocalActions.
        /// </summary>
        private SyncObjectCollection BuildCompareTableAppts(out DataTable dtlSynchronizable,
                                                            out DataTable dtlFolderItem,
                                                            out DataTable dtlFolderRecurItem,
                                                            out DataTable dtlFolderApptItem,
                                                            out DataTable dtlAppt2Folder)
        {
            // zurueck Ã¼bergabewerte erstellen
            SyncObjectCollection objSync = new SyncObjectCollection(); //appts, die letztmalig synchronisiert sein sollen
            SyncObjectCollection objNoMatch = new SyncObjectCollection(); // appts, die in dt file sind, aber nicht in parameterAppts

            // Every stored record starts in both collections, and objNoMatch keeps only those not
            // yet paired with either side.
            dtSyncRes = localDB.GetSyncRes(Request["remoteHost"], "APPT", syncFolder).Tables[0];
            foreach (DataRow row in dtSyncRes.Rows)
            {
                SyncObject so = SyncObject.FromDataRow(row);
                objSync.Add(so);
                objNoMatch.Add(so);
            }

            List<string> dontLoad = new List<string>();
            string strSaverData = Request["apptData"] ?? "";

            // Strips the first and last character of apptData; an empty or one-character value
            // makes Substring throw.
            strSaverData = strSaverData.Substring(1, strSaverData.Length - 2);

            //Aus Request werden Appointments erstellt, die in "parameterAppts" abgelegt werden.
            string[] strApptArray = strSaverData.Split(new string[] {","}, StringSplitOptions.RemoveEmptyEntries);
            foreach (string strAppt in strApptArray)
            {
                string[] apptParams = strAppt.Split(new string[] {"<|>"},
                                                    StringSplitOptions.RemoveEmptyEntries);

                string strIOS_APPT_ID = apptParams[0];

                // A known RID pairs the entry with its stored record and puts that record's local
                // id on dontLoad, which goes to the non-recurring loader.
                SyncObject objSyncRes = objSync.GetByRID(strIOS_APPT_ID);
                if (objSyncRes == null)
                {
                    objSyncRes = new SyncObject();
                    objSyncRes.RID = strIOS_APPT_ID;
                    objSync.Add(objSyncRes);
                }
                else
                {
                    objNoMatch.Remove(objSyncRes);
                    string LID = objSyncRes.LID;
                    if (LID != "") dontLoad.Add(LID);
                }
                objSyncRes.RHOST = Request["remoteHost"] ?? "";
                objSyncRes.IOSAppt = new IOSAppointment();
                objSyncRes.IOSAppt.FillFromStringArray(splitterProperty, apptParams);
                // RHASH is the hash of the device's current values.
                objSyncRes.RHASH = objSyncRes.IOSAppt.GetSyncHash();
            }

            DataTable dtAppts = null;

            if (this.isRecurringScope)
            {
                dtAppts =
                    localDB.GetRecurringTable_ByFolder(syncFolder,
                                                       out dtlSynchronizable, out dtlFolderItem,
                                                       out dtlFolderRecurItem, out dtlFolderApptItem,
                                                       out dtlAppt2Folder);

                RecurrenceUtil.AddApptTableColumns(dtAppts);
                RecurrenceUtil.ExtractRecurrencePatternToTable(dtAppts);
            }
            else
            {
                dtAppts =
                    localDB.GetNonRecurringTable_ByFolder(syncFolder,
                                                          this.apptScopeStart, this.apptScopeEnd,
                                                          out dtlSynchronizable, out dtlFolderItem,
                                                          out dtlFolderRecurItem, out dtlFolderApptItem,
                                                          out dtlAppt2Folder, dontLoad);
            }

            foreach (DataRow row in dtAppts.Rows)
            {
                // Rows with GCRecord set are ignored.
                if (row["GCRecord"] == System.DBNull.Value)
                {
                    string strOID = "" + row["OID"];
                    SyncObject objSyncRes = objSync.GetByLID(strOID);

                    bool bExisting = false;
                    if (objSyncRes == null)
                    {
                        objSyncRes = new SyncObject();
                        objSyncRes.LID = strOID;
                    }
                    else
                    {
                        bExisting = true;
                        objNoMatch.Remove(objSyncRes);
                    }
                    objSyncRes.RHOST = Request["remoteHost"] ?? "";
                    objSyncRes.GartarelAppt = new GartarelAppointment();
                    objSyncRes.GartarelAppt.FillFromDataRow(row);
                    // LHASH is computed only when the stored record did not already supply one.
                    if (objSyncRes.LHASH == null || objSyncRes.LHASH == "")
                        objSyncRes.LHASH = objSyncRes.GartarelAppt.GetSyncHash();
                    // For a paired record the device did not send this round (RHASH still empty)
                    // whose local hash differs from the stored HASHVAL, RHASH takes LHASH; for
                    // example, HASHVAL "a", LHASH "b" and RHASH "" give RHASH "b".
                    if (bExisting && objSyncRes.RID != "" && objSyncRes.RHASH == "" &&
                        objSyncRes.LHASH != objSyncRes.HASHVAL)
                        objSyncRes.RHASH = objSyncRes.LHASH;
                    if (!bExisting) objSync.Add(objSyncRes);
                }
            }

            // Unmatched records leave only the working set; their rows stay in dtSyncRes.
            foreach (SyncObject so in objNoMatch)
            {
                objSync.Remove(so);
            }

            // Write Log to file
            try
            {
                // Logging failures are swallowed so the comparison result is returned regardless;
                // log index 7 gives the file name 07_SyncCompare.html.
                int idx;
                string logdir = Service.GetLogDirAndNum(out idx);
                string logfile = Path.Combine(logdir, idx.ToString("D2") + "_SyncCompare.html");

                objSync.WriteCompareLog(logfile, System.Data.XmlWriteMode.WriteSchema);
            }
            catch (Exception) { }


            return objSync;
        }


        /// <summary>
        /// Replaces selected lowercase percent escapes one after another. Uppercase forms such as
        /// %2B stay as they are. Because %25 is handled after %20, the input "%2520" ends as "%20"
        /// rather than a space.
        /// </summary>
        private string SaverUrlDecode(string apptProp)
        {
            string unescaped = apptProp
                .Replace("%20", " ")
                .Replace("%22", "\"")
                .Replace("%23", "#")
                .Replace("%24", "$")
                .Replace("%25", "%")
                .Replace("%26", "&")
                .Replace("%2b", "+")
                .Replace("%2c", ",")
                .Replace("%2f", "/")
                .Replace("%3a", ":")
                .Replace("%3b", ";")
                .Replace("%3c", "<")
                .Replace("%3d", "=")
                .Replace("%3e", ">")
                .Replace("%3f", "?")
                .Replace("%40", "@")
                .Replace("%5b", "[")
                .Replace("%5c", "\\")
                .Replace("%5d", "]")
                .Replace("%5e", "^")
                .Replace("%60", "`")
                .Replace("%7b", "{")
                .Replace("%7c", "|")
                .Replace("%7d", "}")
                .Replace("%7e", "~");

            return unescaped;
        }

        /// <summary>
        /// Gets the remote identifier.
        /// </summary>
        private static string GetRemoteId(string[] apptProps)
        {
            // Returns the value of the first property whose key before the delimiter is "id", or
            // null when none is found. A bare "id" entry without the delimiter throws when prop[1]
            // is read.
            foreach (string apptProp in apptProps)
            {
                string[] prop = apptProp.Split(splitterProperty, StringSplitOptions.None);
                if (prop[0] == "id")
                {
                    string retVal = prop[1];
                    return retVal;
                }
            }

            return null;
        }

        #endregion Private Methods


    }

    #endregion Classes


} // end namespace NorvaTro
