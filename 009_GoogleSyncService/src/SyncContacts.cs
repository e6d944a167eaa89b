/*
 * Synchronizes the contacts of one Google Contacts group with one local contact folder in both
 * directions. Sync resolves both folder names, then BuildCompareTable merges three sources into
 * one compare row per contact: the stored mapping rows (RID to LID, with HASHVAL as the last
 * agreed hash), the contacts of the Google group (R columns and RHASH) and the local contact rows
 * (L columns and LHASH). makeRemoteActions then pushes local inserts, changes and deletions to
 * Google and saves the mapping after every action. makeLocalActions afterwards writes remote
 * inserts, changes and deletions into the local tables and saves them together with its own
 * mapping changes. The steps must run in this order, because BuildCompareTable creates the request
 * objects and the mapping table that both action passes use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
using System.Xml.Serialization;
using System.Data;
using Google.Contacts;
using Google.GData.Contacts;
using Google.GData.Client;
using Google.GData.Extensions;
using System.Net;
using System.Web;
using GoogleSyncService.Resources;

namespace GoogleSyncService
{
    /// <summary>
    /// One instance serves one sync run for a single group and folder pair. The fields below carry
    /// state from BuildCompareTable into the two action passes and collect the per-side results
    /// that Sync returns.
    /// </summary>
    public class SyncContacts
    {
        // Translation dictionaries for google column names to syncres column names and other way around
        private Dictionary<string, string> colNamesRemote2Sync;
        /// <summary>
        /// These dictionaries are filled by every constructor for its own instance. Their values
        /// become the R* and L* columns of the compare table.
        /// </summary>
        private Dictionary<string, string> colNamesLocal2Sync;

        /// <summary>
        /// Supplies folder names, object types, mapping rows and contact tables, and receives every
        /// save at the end of each pass.
        /// </summary>
        private LocalDB localDB;

        private Hash hash;

        /// <summary>
        /// Mapping rows for this host, type CONTACT and local folder. BuildCompareTable loads them,
        /// saveAction and makeLocalActions edit them, and each row links one RID to one LID with
        /// the HASHVAL agreed at the last sync.
        /// </summary>
        private DataTable dtSyncRes;
        /// <summary>
        /// Lookup of object type names to OIDs, loaded once in the constructor and read by
        /// makeLocalActions for new Synchronizable rows.
        /// </summary>
        private DataTable dtObjectTypes;

        private string pUserID;
        /// <summary>
        /// The Google group feed URL. It is written into the RHOST column of compare and mapping
        /// rows and limits which mapping rows GetSyncRes returns.
        /// </summary>
        private string rHost;

        /// <summary>
        /// gsettings holds both folder identifiers and the percent counters that makeRemoteActions
        /// advances; gresult receives the two result lists at the end of Sync.
        /// </summary>
        private GSyncServiceSettings gsettings;
        private GSyncServiceResult gresult;

        /// <summary>
        /// Entries for new, updated and deleted contacts on each side, created fresh in every Sync
        /// call and used for the reported result.
        /// </summary>
        private SyncResultList sResultGoogle;
        private SyncResultList sResultGartarel;

        private XmlLogger logger;
        
        /// <summary>
        /// Progress is published through ASP.NET application state, so these two fields decide
        /// where status() writes and under which key prefix.
        /// </summary>
        private HttpApplicationState Application;
        private string sessionid;

        private GSyncService service;

        /// <summary>
        /// Created in BuildCompareTable and reused by makeRemoteActions for Insert, Update and
        /// Delete, so makeRemoteActions cannot run first.
        /// </summary>
        private RequestSettings rs;
        private ContactsRequest cr;

        public SyncContacts(LocalDB localDB, string pUserID, GSyncServiceSettings gsettings, GSyncServiceResult gresult, XmlLogger logger, 
                            HttpApplicationState Application, string sessionid, GSyncService service)
        {
            this.service = service;
            this.localDB = localDB;

            this.pUserID = pUserID;
            this.gsettings = gsettings;
            this.logger = logger;

            this.Application = Application;
            this.sessionid = sessionid;

            // The folder URL doubles as the remote host key, which ties each stored mapping row to
            // exactly one Google group.
            rHost = gsettings.googleContactFolder;
            this.gresult = gresult;

            // dictionaries for linking columns from remote- and localDB to sync-database
            colNamesRemote2Sync = new Dictionary<string, string>();
            // AppendRemoteColumns turns these values into compare-table columns, and
            // BuildCompareTable then fills those columns by name from the contact fields.
            // Dictionary.Add throws if the same key is added twice.
            colNamesRemote2Sync.Add("id", "RID");
            colNamesRemote2Sync.Add("fn", "RFIRSTN");
            colNamesRemote2Sync.Add("ln", "RLASTN");
            colNamesRemote2Sync.Add("birth", "RBIRTH");
            colNamesRemote2Sync.Add("comp", "RCOMPANY");
            colNamesRemote2Sync.Add("dep", "RDEPART");
            colNamesRemote2Sync.Add("job", "RJOB");
            colNamesRemote2Sync.Add("p_mob", "RP_MOB");
            colNamesRemote2Sync.Add("p_wor", "RP_WORK");
            colNamesRemote2Sync.Add("p_hom", "RP_HOME");
            colNamesRemote2Sync.Add("p_mai", "RP_MAIN");
            colNamesRemote2Sync.Add("f_hom", "RF_HOME");
            colNamesRemote2Sync.Add("f_wor", "RF_WORK");
            colNamesRemote2Sync.Add("p_pag", "RP_PAGER");
            colNamesRemote2Sync.Add("p_oth", "RP_OTHER");
            colNamesRemote2Sync.Add("ap_strt", "RAP_STREET");
            colNamesRemote2Sync.Add("ap_zip", "RAP_ZIP");
            colNamesRemote2Sync.Add("ap_city", "RAP_CITY");
            colNamesRemote2Sync.Add("ap_cntr", "RAP_COUNTRY");
            colNamesRemote2Sync.Add("ab_strt", "RAB_STREET");
            colNamesRemote2Sync.Add("ab_zip", "RAB_ZIP");
            colNamesRemote2Sync.Add("ab_city", "RAB_CITY");
            colNamesRemote2Sync.Add("ab_cntr", "RAB_COUNTRY");
            colNamesRemote2Sync.Add("e_wor", "REMAIL1");
            colNamesRemote2Sync.Add("e_hom", "REMAIL2");
            colNamesRemote2Sync.Add("e_oth", "REMAIL3");
            colNamesRemote2Sync.Add("note", "RDESC");
            colNamesRemote2Sync.Add("www", "RWWW");

            colNamesLocal2Sync = new Dictionary<string, string>();
            // Keys must equal the local column names exactly. BuildCompareTable copies a local
            // column only if its name is a key here, so a local column missing from this map is
            // never compared or synced.
            colNamesLocal2Sync.Add("OID", "LID");
            colNamesLocal2Sync.Add("Firstname", "LFIRSTN");
            colNamesLocal2Sync.Add("Lastname", "LLASTN");
            colNamesLocal2Sync.Add("Birthday", "LBIRTH");
            colNamesLocal2Sync.Add("CompanyName", "LCOMPANY");
            colNamesLocal2Sync.Add("Department", "LDEPART");
            colNamesLocal2Sync.Add("JobTitle", "LJOB");
            colNamesLocal2Sync.Add("P_MOB", "LP_MOB");
            colNamesLocal2Sync.Add("P_WORK", "LP_WORK");
            colNamesLocal2Sync.Add("P_HOME", "LP_HOME");
            colNamesLocal2Sync.Add("P_MAIN", "LP_MAIN");
            colNamesLocal2Sync.Add("F_HOME", "LF_HOME");
            colNamesLocal2Sync.Add("F_WORK", "LF_WORK");
            colNamesLocal2Sync.Add("P_PAGER", "LP_PAGER");
            colNamesLocal2Sync.Add("P_OTHER", "LP_OTHER");
            colNamesLocal2Sync.Add("HomeAddressStreet", "LAP_STREET");
            colNamesLocal2Sync.Add("HomeAddressPostalCode", "LAP_ZIP");
            colNamesLocal2Sync.Add("HomeAddressCity", "LAP_CITY");
            colNamesLocal2Sync.Add("HomeAddressCountry", "LAP_COUNTRY");
            colNamesLocal2Sync.Add("BusinessAddressStreet", "LAB_STREET");
            colNamesLocal2Sync.Add("BusinessAddressPostalCode", "LAB_ZIP");
            colNamesLocal2Sync.Add("BusinessAddressCity", "LAB_CITY");
            colNamesLocal2Sync.Add("BusinessAddressCountry", "LAB_COUNTRY");
            colNamesLocal2Sync.Add("Email1Address", "LEMAIL1");
            colNamesLocal2Sync.Add("Email2Address", "LEMAIL2");
            colNamesLocal2Sync.Add("Email3Address", "LEMAIL3");
            colNamesLocal2Sync.Add("Description", "LDESC");
            colNamesLocal2Sync.Add("WebPage", "LWWW");
            // Local rows whose GCRecord is set are skipped before copying, so LGCRECORD only ever
            // receives the null of live rows.
            colNamesLocal2Sync.Add("GCRecord", "LGCRECORD");

            hash = new Hash();
            // Read once here; makeLocalActions indexes the first match for each type name and
            // throws if a type name is absent.
            dtObjectTypes = localDB.GetObjectTypesTable();
        }

        /// <summary>
        /// Publishes progress under sessionid plus "prozent", "text" or "url". A null or empty
        /// argument leaves the previous value of that key in place, so callers can update one part
        /// alone; without application state nothing is written.
        /// </summary>
        private void status(String prozent, String text, String url)
        {
            
            if (this.Application != null)
            {                
                if(!String.IsNullOrEmpty(prozent))
                    this.Application[this.sessionid + "prozent"] = prozent;
                if (!String.IsNullOrEmpty(text))
                    this.Application[this.sessionid + "text"] = text;
                if (!String.IsNullOrEmpty(url))
                    this.Application[this.sessionid + "url"] = url;
            }               
        }

        /// <summary>
        /// Runs one full sync and returns the shared result object with one SyncResultList added
        /// per side. ArgumentException or folder-lookup exceptions stop the run before any data is
        /// read or written.
        /// </summary>
        public GSyncServiceResult Sync()
        {
            // get the gartarel and google contact folder name
            if (String.IsNullOrEmpty(gsettings.gartarelContactFolder ?? ""))
                throw new ArgumentException(Strings.NO_GARTAREL_CONTACT_FOLDER_SPECIFIED);
            if (String.IsNullOrEmpty(gsettings.googleContactFolder ?? ""))
                throw new ArgumentException(Strings.NO_GOOGLE_CONTACT_FOLDER_SPECIFIED);

            string pFolder = localDB.getGartarelFolderName(gsettings.gartarelContactFolder);
            // getGoogleFolderName contacts Google, so a wrong group URL fails here, before any
            // compare table is built.
            string gFolder = getGoogleFolderName(gsettings.googleContactFolder);
            this.sResultGoogle = new SyncResultList();
            this.sResultGoogle.foldername = gFolder;
            this.sResultGartarel = new SyncResultList();
            this.sResultGartarel.foldername = pFolder;
            this.logger.WriteElementString("GoogleFolder", gFolder);
            this.logger.WriteElementString("GartarelFolder", pFolder);

            
            // Builds the browser link shown with the status text. It is display only and plays no
            // part in the sync.
            String gurl = "";
            if (gFolder.StartsWith("System Group:"))
            {
                // Known system-group titles map to fixed links; any other title with that prefix
                // leaves the link empty.
                switch (gFolder) {
                    case "System Group: My Contacts": gurl = "https://mail.google.com/mail/u/0/?tab=cm#contacts";
                            break;
                    case "System Group: Friends": gurl = "https://mail.google.com/mail/u/0/?tab=cm#contacts/group/d/Friends";
                            break;
                    case "System Group: Family": gurl = "https://mail.google.com/mail/u/0/?tab=cm#contacts/group/e/Family";
                            break;
                    case "System Group: Coworkers": gurl = "https://mail.google.com/mail/u/0/?tab=cm#contacts/group/f/Coworks";
                            break;
                }
            }
            else
            {
                // The label keeps the leading slash: a folder URL ending in /base/abc gives
                // "/abc", so the link ends in group/abc/ followed by the group name.
                string gLable = gsettings.googleContactFolder.Substring(gsettings.googleContactFolder.LastIndexOf('/'));
                gurl = "https://mail.google.com/mail/u/0/?tab=cm#contacts/group" + gLable + "/" + gFolder;
            }
            status(null, Strings.LOADING_CONTACTS + gFolder + ", " + pFolder, gurl);

            DataTable dtlSynchronizable;
            DataTable dtlFolderItem;
            DataTable dtlFolderContactItem;
            DataTable dtlContact2Folder;
            DataTable dtlPhoneNumbers;

            logger.WriteStartElement("BuildCompareTable");
            // Returns the merged compare table and, through the out parameters, the local tables
            // that makeLocalActions edits and saves.
            DataTable dtCompare = BuildCompareTable(out dtlSynchronizable, out dtlFolderItem, out dtlFolderContactItem, out dtlContact2Folder, out dtlPhoneNumbers);
            logger.writedtCompare(dtCompare);
            logger.WriteEndElement();
            status(null, Strings.UPDATING_GOOGLE_CONTACTS + gFolder, null);
            logger.WriteStartElement("makeRemoteActions");
            // Remote actions run before local ones. Their saveAction calls accept the mapping
            // changes, so the later GetChanges in makeLocalActions holds only the local pass's own
            // changes.
            makeRemoteActions(dtCompare);
            logger.WriteEndElement();
            status(null, Strings.UPDATING_GARTAREL_CONTACTS + pFolder, null);
            logger.WriteStartElement("makeLocalActions");
            makeLocalActions(dtCompare, dtlSynchronizable, dtlFolderItem, dtlFolderContactItem, dtlContact2Folder, dtlPhoneNumbers);
            logger.WriteEndElement();

            // Appends rather than replaces, so a result object shared by several runs collects one
            // list per run.
            gresult.lContactsGoogle.Add(sResultGoogle);
            gresult.lContactsGartarel.Add(sResultGartarel);

            return gresult;
        }

        /// <summary>
        /// Get the google group name (folder-name)
        /// </summary>
        /// <param name="foldername">Google-Folder-Name since 2013 (the group feed URL)</param>
        /// <returns>Folder name (eg. Family)</returns>
        private string getGoogleFolderName(string foldername)
        {
            try
            {
                // Uses its own request objects, because the rs and cr fields are only created
                // later in BuildCompareTable.
                RequestSettings rs = service.GetRequestSettings();
                ContactsRequest cr = new ContactsRequest(rs);
                Google.Contacts.Group g = cr.Retrieve<Google.Contacts.Group>(new Uri(foldername));

                // Turns titles such as "System Group: Family" into "Family"; ordinary group titles
                // pass through unchanged.
                return g.Title.Replace("System Group: ", "");
            }
            catch (Exception) { 
                // Any failure, such as a bad URL, a network error or a missing group, becomes this
                // single exception with a localized message, and the original exception is
                // discarded.
                throw new Exception(Strings.GOOGLE_CONTACTS_FOLDER_NOT_EXISTING);
            }
        }

        /// <summary>
        /// Applies remote changes to the local tables. Each compare row is classified from RID, LID
        /// and the three hashes; only rows with an action touch the tables, and all tables are
        /// saved once after the loop.
        /// </summary>
        private void makeLocalActions(DataTable dtCompare, 
                                      DataTable dtlSynchronizable,
                                      DataTable dtlFolderItem,
                                      DataTable dtlFolderContactItem,
                                      DataTable dtlContact2Folder,
                                      DataTable dtlPhoneNumber)
        {
            // The first matching row's OID is taken; if the type name is missing, indexing [0]
            // throws and no local change is made.
            int objectTypeContactOID = (int)dtObjectTypes.Select("TypeName='BLL.FolderContactItem'")[0]["OID"];
            int objectTypePhoneNumberOID = (int)dtObjectTypes.Select("TypeName='BLL.PhoneNumber'")[0]["OID"];

            foreach (DataRow row in dtCompare.Rows)
            {
                logger.WriteStartElement("ContactLocalActionRow");
                string RID = "" + row["RID"];
                string LID = "" + row["LID"];
                logger.WriteElementString("RID", RID);
                logger.WriteElementString("LID", LID);
                logger.WriteElementString("RHASH", "" + row["RHASH"]);
                logger.WriteElementString("LHASH", "" + row["LHASH"]);
                logger.WriteElementString("HASHVAL", "" + row["HASHVAL"]);
                string action = "";

                // Remote-only rows (RID set, no LID, no stored HASHVAL) are new locally. Linked
                // rows are deleted locally when the remote side is missing (RHASH null), and
                // updated when Google changed but local did not. Example: HASHVAL "A", RHASH "B",
                // LHASH "A" gives update. With LHASH "C" the rule does not fire, because
                // makeRemoteActions has already pushed the local version to Google.
                if (RID != "" && LID == "" && row["HASHVAL"] == System.DBNull.Value)
                    action = "new";
                else if (RID != "" && LID != "")
                {
                    if (row["RHASH"] == System.DBNull.Value)
                        action = "delete";
                    else if (("" + row["RHASH"]) != ("" + row["HASHVAL"]) && ("" + row["LHASH"]) == ("" + row["HASHVAL"]))
                        action = "update";
                }

                if (action == "new")
                {
                    // The new LID becomes the OID of the rows in every local table, which is how
                    // those rows refer to one another.
                    LID = Guid.NewGuid().ToString();
                    DateTime now = DateTime.Now;
                    // Base record with the new contact's object type and optimistic lock counter
                    // starting at zero.
                    DataRow newSynchronizable = dtlSynchronizable.NewRow();
                    newSynchronizable["OID"] = LID;
                    newSynchronizable["Created"] = now;
                    newSynchronizable["LastModified"] = now;
                    newSynchronizable["ObjectType"] = objectTypeContactOID;
                    newSynchronizable["OptimisticLockField"] = 0;
                    newSynchronizable["UPDATE_ORIGINATOR_ID"] = 0;
                    dtlSynchronizable.Rows.Add(newSynchronizable);
                    
                    // The description lives on the folder item row, not on the contact row.
                    DataRow newFolderItem = dtlFolderItem.NewRow();
                    newFolderItem["OID"] = LID;
                    newFolderItem["Description"] = row["RDESC"];
                    newFolderItem["Label"] = 0;
                    newFolderItem["UPDATE_ORIGINATOR_ID"] = 0;
                    dtlFolderItem.Rows.Add(newFolderItem);
                    
                    // Phone numbers are not columns here; they go into the phone table through
                    // CheckPhoneNumber below.
                    DataRow newFolderContactItem = dtlFolderContactItem.NewRow();
                    newFolderContactItem["OID"] = LID;
                    newFolderContactItem["Firstname"] = row["RFIRSTN"];
                    newFolderContactItem["Lastname"] = row["RLASTN"];
                    newFolderContactItem["Birthday"] = row["RBIRTH"];
                    newFolderContactItem["CompanyName"] = row["RCOMPANY"];
                    newFolderContactItem["Department"] = row["RDEPART"];
                    newFolderContactItem["JobTitle"] = row["RJOB"];
                    newFolderContactItem["WebPage"] = row["RWWW"];
                    newFolderContactItem["HomeAddressStreet"] = row["RAP_STREET"];
                    newFolderContactItem["HomeAddressPostalCode"] = row["RAP_ZIP"];
                    newFolderContactItem["HomeAddressCity"] = row["RAP_CITY"];
                    newFolderContactItem["HomeAddressCountry"] = row["RAP_COUNTRY"];
                    newFolderContactItem["BusinessAddressStreet"] = row["RAB_STREET"];
                    newFolderContactItem["BusinessAddressPostalCode"] = row["RAB_ZIP"];
                    newFolderContactItem["BusinessAddressCity"] = row["RAB_CITY"];
                    newFolderContactItem["BusinessAddressCountry"] = row["RAB_COUNTRY"];
                    newFolderContactItem["Email1Address"] = row["REMAIL1"];
                    newFolderContactItem["Email2Address"] = row["REMAIL2"];
                    newFolderContactItem["Email3Address"] = row["REMAIL3"];
                    newFolderContactItem["UPDATE_ORIGINATOR_ID"] = 0;
                    dtlFolderContactItem.Rows.Add(newFolderContactItem);

                    // The link row gets its own GUID and ties the new contact (Items) to the
                    // configured local folder (Folders).
                    DataRow newContact2Folder = dtlContact2Folder.NewRow();
                    newContact2Folder["OID"] = Guid.NewGuid();
                    newContact2Folder["Folders"] = gsettings.gartarelContactFolder;
                    newContact2Folder["Items"] = LID;
                    newContact2Folder["OptimisticLockField"] = 0;
                    newContact2Folder["UPDATE_ORIGINATOR_ID"] = 0;
                    dtlContact2Folder.Rows.Add(newContact2Folder);
                    

                    bool changed = false;
                    // Each remote phone column is checked with its own PhoneNumberType code, and
                    // the same eight pairs are used in the update branch.
                    CheckPhoneNumber(ref changed, row["RP_MOB"], dtlSynchronizable, dtlPhoneNumber, LID, "7", objectTypePhoneNumberOID);
                    CheckPhoneNumber(ref changed, row["RP_WORK"], dtlSynchronizable, dtlPhoneNumber, LID, "1", objectTypePhoneNumberOID);
                    CheckPhoneNumber(ref changed, row["RP_HOME"], dtlSynchronizable, dtlPhoneNumber, LID, "5", objectTypePhoneNumberOID);
                    CheckPhoneNumber(ref changed, row["RP_MAIN"], dtlSynchronizable, dtlPhoneNumber, LID, "3", objectTypePhoneNumberOID);
                    CheckPhoneNumber(ref changed, row["RF_HOME"], dtlSynchronizable, dtlPhoneNumber, LID, "8", objectTypePhoneNumberOID);
                    CheckPhoneNumber(ref changed, row["RF_WORK"], dtlSynchronizable, dtlPhoneNumber, LID, "4", objectTypePhoneNumberOID);
                    CheckPhoneNumber(ref changed, row["RP_PAGER"], dtlSynchronizable, dtlPhoneNumber, LID, "10", objectTypePhoneNumberOID);
                    CheckPhoneNumber(ref changed, row["RP_OTHER"], dtlSynchronizable, dtlPhoneNumber, LID, "11", objectTypePhoneNumberOID);

                    // The mapping row written here links the Google ID to the new LID so that the
                    // next sync sees a linked pair.
                    DataRow existingSyncRow = null;
                    DataRow[] existingSyncRows = this.dtSyncRes.Select("LID='" + LID + "'");
                    if (existingSyncRows.Length == 0)
                    {
                        existingSyncRow = this.dtSyncRes.NewRow();
                        existingSyncRow["RTYPE"] = "GOOGLE";
                    }
                    else
                    {
                        existingSyncRow = existingSyncRows[0];
                    }
                    existingSyncRow["LID"] = LID;
                    existingSyncRow["RID"] = RID;
                    // The remote hash becomes the agreed hash, so on the next run this row counts
                    // as unchanged on both sides unless one side is edited.
                    existingSyncRow["HASHVAL"] = row["RHASH"];
                    existingSyncRow["CONFIRMED"] = 1;
                    existingSyncRow["RHOST"] = this.rHost;
                    existingSyncRow["FOLDEROID"] = gsettings.gartarelContactFolder;

                    // The entry name joins first and last name with a space, so a missing first
                    // name leaves a leading space.
                    sResultGartarel.lNew.Add(new SyncResultListEntry(row["RFIRSTN"] + " " + row["RLASTN"], "" + row["RCOMPANY"] ));

                    // A row from NewRow is detached until added, and a row found by Select is
                    // already in the table; this keeps it from being added twice.
                    if (existingSyncRow.RowState == DataRowState.Detached)
                        this.dtSyncRes.Rows.Add(existingSyncRow);
                }
                else if (action == "update")
                {
                    // Updates only rows that exist: each lookup that finds nothing is skipped
                    // without error, and only the first match is changed.
                    DateTime now = DateTime.Now;
                    DataRow[] rowsSynchronizables = dtlSynchronizable.Select("OID='" + LID + "'");
                    if (rowsSynchronizables.Length > 0)
                    {
                        rowsSynchronizables[0]["LastModified"] = now;
                        rowsSynchronizables[0]["ObjectType"] = objectTypeContactOID;
                        // The lock counter is incremented only when present; a null counter stays
                        // null.
                        if(rowsSynchronizables[0]["OptimisticLockField"] != System.DBNull.Value)
                            rowsSynchronizables[0]["OptimisticLockField"] = System.Convert.ToInt32(rowsSynchronizables[0]["OptimisticLockField"]) + 1; 
                    }

                    // The description is mirrored into the folder item row that was created
                    // together with the contact.
                    DataRow[] rowsFolderItem = dtlFolderItem.Select("OID='" + LID + "'");
                    if (rowsFolderItem.Length > 0)
                    {
                        rowsFolderItem[0]["Description"] = row["RDESC"];
                    }

                    DataRow[] rowsFolderContactItem = dtlFolderContactItem.Select("OID='" + LID + "'");
                    if (rowsFolderContactItem.Length > 0)
                    {
                        rowsFolderContactItem[0]["Firstname"] = row["RFIRSTN"];
                        rowsFolderContactItem[0]["Lastname"] = row["RLASTN"];
                        rowsFolderContactItem[0]["Birthday"] = row["RBIRTH"];
                        rowsFolderContactItem[0]["CompanyName"] = row["RCOMPANY"];
                        rowsFolderContactItem[0]["Department"] = row["RDEPART"];
                        rowsFolderContactItem[0]["JobTitle"] = row["RJOB"];
                        rowsFolderContactItem[0]["WebPage"] = row["RWWW"];
                        rowsFolderContactItem[0]["HomeAddressStreet"] = row["RAP_STREET"];
                        rowsFolderContactItem[0]["HomeAddressPostalCode"] = row["RAP_ZIP"];
                        rowsFolderContactItem[0]["HomeAddressCity"] = row["RAP_CITY"];
                        rowsFolderContactItem[0]["HomeAddressCountry"] = row["RAP_COUNTRY"];
                        rowsFolderContactItem[0]["BusinessAddressStreet"] = row["RAB_STREET"];
                        rowsFolderContactItem[0]["BusinessAddressPostalCode"] = row["RAB_ZIP"];
                        rowsFolderContactItem[0]["BusinessAddressCity"] = row["RAB_CITY"];
                        rowsFolderContactItem[0]["BusinessAddressCountry"] = row["RAB_COUNTRY"];
                        rowsFolderContactItem[0]["Email1Address"] = row["REMAIL1"];
                        rowsFolderContactItem[0]["Email2Address"] = row["REMAIL2"];
                        rowsFolderContactItem[0]["Email3Address"] = row["REMAIL3"];
                    }

                    // Phone numbers are reconciled: changed ones are rewritten, missing ones are
                    // added, and emptied ones are soft-deleted through their Synchronizable row.
                    bool changed = false;
                    CheckPhoneNumber(ref changed, row["RP_MOB"], dtlSynchronizable, dtlPhoneNumber, LID, "7", objectTypePhoneNumberOID);
                    CheckPhoneNumber(ref changed, row["RP_WORK"], dtlSynchronizable, dtlPhoneNumber, LID, "1", objectTypePhoneNumberOID);
                    CheckPhoneNumber(ref changed, row["RP_HOME"], dtlSynchronizable, dtlPhoneNumber, LID, "5", objectTypePhoneNumberOID);
                    CheckPhoneNumber(ref changed, row["RP_MAIN"], dtlSynchronizable, dtlPhoneNumber, LID, "3", objectTypePhoneNumberOID);
                    CheckPhoneNumber(ref changed, row["RF_HOME"], dtlSynchronizable, dtlPhoneNumber, LID, "8", objectTypePhoneNumberOID);
                    CheckPhoneNumber(ref changed, row["RF_WORK"], dtlSynchronizable, dtlPhoneNumber, LID, "4", objectTypePhoneNumberOID);
                    CheckPhoneNumber(ref changed, row["RP_PAGER"], dtlSynchronizable, dtlPhoneNumber, LID, "10", objectTypePhoneNumberOID);
                    CheckPhoneNumber(ref changed, row["RP_OTHER"], dtlSynchronizable, dtlPhoneNumber, LID, "11", objectTypePhoneNumberOID);

                    sResultGartarel.lUpdate.Add(new SyncResultListEntry(row["RFIRSTN"] + " " + row["RLASTN"], "" + row["RCOMPANY"]));

                    // Stores the new remote hash as agreed. A mapping row missing for this LID is
                    // left missing.
                    DataRow[] syncRows = this.dtSyncRes.Select("LID='" + LID + "'");
                    if (syncRows.Length > 0)
                    {
                        syncRows[0]["HASHVAL"] = row["RHASH"];
                        syncRows[0]["CONFIRMED"] = 1;
                    }
                }
                else if (action == "delete")
                {
                    // Soft delete: only a live base row (GCRecord null) is marked, so a row that
                    // is already deleted keeps its marker. The contact, folder and phone rows stay
                    // in place.
                    DataRow[] createdRows = dtlSynchronizable.Select("OID='" + LID + "' AND GCRecord IS NULL");
                    if (createdRows.Length > 0)
                    {
                        DataRow existingRow = createdRows[0];
                        // Any non-null GCRecord makes the row count as deleted, and
                        // BuildCompareTable skips such rows on the next run.
                        existingRow["GCRecord"] = "333";
                    }

                    // Names come from the L columns, because the remote contact no longer exists
                    // and its R columns are empty.
                    sResultGartarel.lDelete.Add(new SyncResultListEntry(row["LFIRSTN"] + " " + row["LLASTN"], ""));

                    DataRow[] syncRows = this.dtSyncRes.Select("LID='" + LID + "'");
                    if (syncRows.Length > 0)
                    {
                        // Deleting the mapping row ends the link, so the pair is not considered
                        // again.
                        syncRows[0].Delete();
                    }
                }
                logger.WriteElementString("ACTION", action);
                logger.WriteEndElement();
            }

            // Saves the DataSets behind the out tables from GetContactTable_ByFolder, so every
            // edit made above is written in one call.
            this.localDB.SaveContactTables(dtlSynchronizable.DataSet, dtlFolderItem.DataSet, dtlFolderContactItem.DataSet, dtlContact2Folder.DataSet, dtlPhoneNumber.DataSet);
            // GetChanges holds only the changes made since the last AcceptChanges in saveAction,
            // that is, the mapping rows this pass added, changed or deleted; it is null when there
            // are none.
            this.localDB.SaveSyncRes(this.dtSyncRes.DataSet.GetChanges(), "CONTACT");

        }

        /// <summary>
        /// Makes the local phone row of one type match the remote number for one contact. Phone
        /// rows are keyed by PhoneNumberType and Contact, and their Synchronizable rows by the
        /// phone OID. Once changed is true it stays true for the rest of the caller's sequence.
        /// </summary>
        private void CheckPhoneNumber(ref bool changed, object number, DataTable dtlSynchronizable, DataTable dtlPhoneNumber, string contactId, string numberType, int phoneNumberObjectType)
        {
            // "" + turns both null and DBNull into an empty string, so either one counts as no
            // number.
            string strNumber = "" + number;
            string PhoneNumberOID;

            if ("" + number != "")
            {
                // Only the first phone row of this type for this contact is used.
                DataRow[] rowsPhoneNumber = dtlPhoneNumber.Select("PhoneNumberType='" + numberType + "' AND Contact='" + contactId + "'");
                if (rowsPhoneNumber.Length > 0)
                {
                    PhoneNumberOID = "" + rowsPhoneNumber[0]["OID"];
                    // Example: stored "123" and remote "456" gives an overwrite and changed; equal
                    // text leaves the row untouched.
                    if ("" + rowsPhoneNumber[0]["Number"] != strNumber)
                    {
                        rowsPhoneNumber[0]["Number"] = strNumber;
                        changed = true;
                    }
                }
                else
                {
                    // A new phone row gets a fresh GUID, which is also used as the OID of its
                    // Synchronizable row created below.
                    PhoneNumberOID = Guid.NewGuid().ToString();
                    DataRow newPhoneNumber = dtlPhoneNumber.NewRow();
                    newPhoneNumber["OID"] = PhoneNumberOID;
                    newPhoneNumber["Number"] = strNumber;
                    newPhoneNumber["PhoneNumberType"] = numberType;
                    newPhoneNumber["Contact"] = contactId;
                    newPhoneNumber["UPDATE_ORIGINATOR_ID"] = 0;
                    dtlPhoneNumber.Rows.Add(newPhoneNumber);
                    changed = true;
                }

                // The phone's base row tracks its soft-delete state: it is revived, refreshed or
                // created here.
                DataRow[] rowsSynchronizables = dtlSynchronizable.Select("OID='" + PhoneNumberOID + "'");
                if (rowsSynchronizables.Length > 0)
                {
                    // A live row is only touched when something changed; a row marked deleted is
                    // revived by clearing GCRecord, which happens when a number is removed and
                    // later reappears.
                    if (changed && rowsSynchronizables[0]["GCRecord"] == System.DBNull.Value)
                    {
                        rowsSynchronizables[0]["LastModified"] = DateTime.Now;
                        if (rowsSynchronizables[0]["OptimisticLockField"] != System.DBNull.Value)
                            rowsSynchronizables[0]["OptimisticLockField"] = System.Convert.ToInt32(rowsSynchronizables[0]["OptimisticLockField"]) + 1; 
                    }
                    else if (rowsSynchronizables[0]["GCRecord"] != System.DBNull.Value)
                    {
                        rowsSynchronizables[0]["LastModified"] = DateTime.Now;
                        rowsSynchronizables[0]["GCRecord"] = System.DBNull.Value;
                        if (rowsSynchronizables[0]["OptimisticLockField"] != System.DBNull.Value)
                            rowsSynchronizables[0]["OptimisticLockField"] = System.Convert.ToInt32(rowsSynchronizables[0]["OptimisticLockField"]) + 1; 
                        changed = true;
                    }
                }
                else
                {
                    // No base row exists yet for this phone, so one is created with the phone
                    // object type passed by the caller.
                    DateTime now = DateTime.Now;
                    DataRow newSynchronizable = dtlSynchronizable.NewRow();
                    newSynchronizable["OID"] = PhoneNumberOID;
                    newSynchronizable["Created"] = now;
                    newSynchronizable["LastModified"] = now;
                    newSynchronizable["ObjectType"] = phoneNumberObjectType;
                    newSynchronizable["OptimisticLockField"] = 0;
                    newSynchronizable["UPDATE_ORIGINATOR_ID"] = 0;
                    dtlSynchronizable.Rows.Add(newSynchronizable);
                    changed = true;
                }
            }
            else
            {
                // An empty remote number soft-deletes the existing phone of that type by marking
                // its base row. The phone row keeps its old number, so a later non-empty value
                // revives and overwrites it.
                string guidToDelete = null;
                DataRow[] rowsPhoneNumber = dtlPhoneNumber.Select("PhoneNumberType='" + numberType + "' AND Contact='" + contactId + "'");
                if (rowsPhoneNumber.Length > 0)
                {
                    guidToDelete = "" + rowsPhoneNumber[0]["OID"];
                    changed = true;
                }

                if (guidToDelete != null)
                {
                    DataRow[] rowsSynchronizables = dtlSynchronizable.Select("OID='" + guidToDelete + "'");
                    if (rowsSynchronizables.Length > 0)
                    {
                        rowsSynchronizables[0]["GCRecord"] = "333";
                        changed = true;
                    }
                }
            }
        }

        /// <summary>
        /// Copies the L columns of a compare row onto a Google Contact. It only adds addresses,
        /// numbers, e-mails, websites and organizations, so callers updating an existing contact
        /// must clear those lists first.
        /// </summary>
        private void createContactFromRow(Contact con, DataRow row)
        {
            // set names
            con.Name.GivenName = "" + row["LFIRSTN"];
            con.Name.FamilyName = "" + row["LLASTN"];
            // FullName joins the parts with a space, so an empty first name gives a leading space.
            con.Name.FullName = row["LFIRSTN"] +" " + row["LLASTN"];

            // set bday
            if (!String.IsNullOrEmpty("" + row["LBIRTH"]))
            {
                // The local birthday is parsed with the current culture and sent as a zero-padded
                // date, for example 7 March 1980 becomes "1980-03-07"; text that cannot be parsed
                // throws and is handled by the caller's exception handling.
                DateTime db = DateTime.Parse("" + row["LBIRTH"]);
                con.ContactEntry.Birthday = String.Format("{0:0000}", db.Year) + "-" + String.Format("{0:00}", db.Month) + "-" + String.Format("{0:00}", db.Day);
            }

            // set content / description
            con.Content = "" + row["LDESC"];

            // set home addresses
            if (!String.IsNullOrEmpty("" + row["LAP_STREET"]) ||
                !String.IsNullOrEmpty("" + row["LAP_ZIP"]) ||
                !String.IsNullOrEmpty("" + row["LAP_CITY"]) ||
                !String.IsNullOrEmpty("" + row["LAP_COUNTRY"]))
            {
                // An address is added only if at least one of its four parts is non-empty, so an
                // all-empty home address produces no entry.
                StructuredPostalAddress ap = new StructuredPostalAddress();
                ap.Street = "" + row["LAP_STREET"];
                ap.Postcode = "" + row["LAP_ZIP"];
                ap.City = "" + row["LAP_CITY"];
                ap.Country = "" + row["LAP_COUNTRY"];
                ap.Rel = ContactsRelationships.IsHome;
                con.PostalAddresses.Add(ap);
            }

            // set business addresses
            if (!String.IsNullOrEmpty("" + row["LAB_STREET"]) ||
                !String.IsNullOrEmpty("" + row["LAB_ZIP"]) ||
                !String.IsNullOrEmpty("" + row["LAB_CITY"]) ||
                !String.IsNullOrEmpty("" + row["LAB_COUNTRY"]))
            {
                // The business address follows the same rule and is tagged as work.
                StructuredPostalAddress ab = new StructuredPostalAddress();
                ab.Street = "" + row["LAB_STREET"];
                ab.Postcode = "" + row["LAB_ZIP"];
                ab.City = "" + row["LAB_CITY"];
                ab.Country = "" + row["LAB_COUNTRY"];
                ab.Rel = ContactsRelationships.IsWork;
                con.PostalAddresses.Add(ab);
            }

            // set phone numbers
            if (!String.IsNullOrEmpty("" + row["LP_MOB"]))
            {
                // Each non-empty phone column becomes one entry with its own relationship, the
                // reverse of the relationship switch in BuildCompareTable.
                PhoneNumber p_mobile = new PhoneNumber("" + row["LP_MOB"]);
                p_mobile.Rel = ContactsRelationships.IsMobile;
                con.Phonenumbers.Add(p_mobile);
            }
            if (!String.IsNullOrEmpty("" + row["LP_WORK"]))
            {
                PhoneNumber p_work = new PhoneNumber("" + row["LP_WORK"]);
                p_work.Rel = ContactsRelationships.IsWork;
                con.Phonenumbers.Add(p_work);
            }
            if (!String.IsNullOrEmpty("" + row["LP_HOME"]))
            {
                PhoneNumber p_home = new PhoneNumber("" + row["LP_HOME"]);
                p_home.Rel = ContactsRelationships.IsHome;
                con.Phonenumbers.Add(p_home);
            }
            if (!String.IsNullOrEmpty("" + row["LP_MAIN"]))
            {
                PhoneNumber p_main = new PhoneNumber("" + row["LP_MAIN"]);
                p_main.Rel = ContactsRelationships.IsMain;
                con.Phonenumbers.Add(p_main);
            }
            if (!String.IsNullOrEmpty("" + row["LF_HOME"]))
            {
                PhoneNumber p_fhome = new PhoneNumber("" + row["LF_HOME"]);
                p_fhome.Rel = ContactsRelationships.IsHomeFax;
                con.Phonenumbers.Add(p_fhome);
            }
            if (!String.IsNullOrEmpty("" + row["LF_WORK"]))
            {
                PhoneNumber p_fwork = new PhoneNumber("" + row["LF_WORK"]);
                p_fwork.Rel = ContactsRelationships.IsWorkFax;
                con.Phonenumbers.Add(p_fwork);
            }
            if (!String.IsNullOrEmpty("" + row["LP_PAGER"]))
            {
                PhoneNumber p_pager = new PhoneNumber("" + row["LP_PAGER"]);
                p_pager.Rel = ContactsRelationships.IsPager;
                con.Phonenumbers.Add(p_pager);
            }
            if (!String.IsNullOrEmpty("" + row["LP_OTHER"]))
            {
                PhoneNumber p_other = new PhoneNumber("" + row["LP_OTHER"]);
                p_other.Rel = ContactsRelationships.IsOther;
                con.Phonenumbers.Add(p_other);
            }

            // set mails
            if (!String.IsNullOrEmpty("" + row["LEMAIL1"]))
            {
                // Non-empty e-mail columns are added in column order, so LEMAIL1 comes first,
                // which keeps the positional REMAIL1 to REMAIL3 mapping stable on the way back.
                EMail p_email_h = new EMail("" + row["LEMAIL1"]);
                p_email_h.Rel = ContactsRelationships.IsHome;
                con.Emails.Add(p_email_h);
            }
            if (!String.IsNullOrEmpty("" + row["LEMAIL2"]))
            {
                EMail p_email_w = new EMail("" + row["LEMAIL2"]);
                p_email_w.Rel = ContactsRelationships.IsHome;
                con.Emails.Add(p_email_w);
            }
            if (!String.IsNullOrEmpty("" + row["LEMAIL3"]))
            {
                EMail p_email_o = new EMail("" + row["LEMAIL3"]);
                p_email_o.Rel = ContactsRelationships.IsHome;
                con.Emails.Add(p_email_o);
            }

            // set www
            if (!String.IsNullOrEmpty("" + row["LWWW"]))
            {
                // Only one website is sent. BuildCompareTable likewise reads only the first
                // website.
                Website p_web = new Google.GData.Contacts.Website();
                p_web.Href = "" + row["LWWW"];
                p_web.Rel = "work";
                con.ContactEntry.Websites.Add(p_web);
            }

            // set organisation
            if (!String.IsNullOrEmpty("" + row["LCOMPANY"]) ||
                !String.IsNullOrEmpty("" + row["LDEPART"]) ||
                !String.IsNullOrEmpty("" + row["LJOB"]))
            {
                // One work organization is created if company, department or job is set, and on
                // the way back only the first organization is read.
                Organization org = new Organization();
                org.Rel = Google.GData.Extensions.OrganizationRelationships.IsWork;
                org.Title = "" + row["LJOB"];
                org.Department = "" + row["LDEPART"];
                org.Name = "" + row["LCOMPANY"];
                con.Organizations.Add(org);
            }
        }

        /// <summary>
        /// Pushes local changes to Google, one compare row at a time. Each successful action is
        /// saved to the mapping table at once through saveAction.
        /// </summary>
        private void makeRemoteActions(DataTable dtCompare)
        {
            if (dtCompare.Rows.Count == 0)
            {
                // With no rows the loop never steps, so one step is taken here to keep the overall
                // percent moving.
                gsettings.divpercent_entries = 1;
                gsettings.performPercentStep();
                status(gsettings.getCurrentPercent(), null, null);
            }
            else
            {
                // One percent step per compare row; performPercentStep is called once per row at
                // the top of the loop.
                gsettings.divpercent_entries = dtCompare.Rows.Count;
            }

            foreach (DataRow row in dtCompare.Rows)
            {
                string action = "";
                try
                {
                    // Progress is advanced before the row is processed, so a failing row still
                    // counts as done.
                    gsettings.performPercentStep();
                    status(gsettings.getCurrentPercent(), null, null);
                    logger.WriteStartElement("ContactRemoteActionRow");
                    string RID = "" + row["RID"];
                    string LID = "" + row["LID"];
                    logger.WriteElementString("RID", RID);
                    logger.WriteElementString("LID", LID);
                    logger.WriteElementString("RHASH", "" + row["RHASH"]);
                    logger.WriteElementString("LHASH", "" + row["LHASH"]);
                    logger.WriteElementString("HASHVAL", "" + row["HASHVAL"]);

                    // Local-only rows (LID set, no RID, no stored HASHVAL) are created on Google.
                    if (LID != "" && RID == "" && row["HASHVAL"] == System.DBNull.Value)
                    {
                        action = "new";
                        Contact newCon = new Contact();
                        this.createContactFromRow(newCon, row);

                        // Without the group membership the contact would only be created under the
                        // account and not in the synced group, and the next run would not find it.
                        GroupMembership gm = new GroupMembership();
                        gm.HRef = gsettings.googleContactFolder;
                        newCon.GroupMembership.Add(gm);

                        string company = "";
                        if(newCon.Organizations.Count > 0)
                            company = newCon.Organizations.First().Name;

                        sResultGoogle.lNew.Add(new SyncResultListEntry(newCon.Name.FullName, company));
                        // Creates the contact in the default user's contacts feed; the group
                        // membership above places it in the synced group.
                        Uri createContactsUri = new Uri(ContactsQuery.CreateContactsUri("default"));
                        Contact createdCont = cr.Insert<Contact>(createContactsUri, newCon);
                        // The new ID goes to RIDNEW, not RID, so makeLocalActions still sees an
                        // empty RID and takes no local action for this row.
                        row["RIDNEW"] = getIdFromContact(createdCont);
                        logger.WriteElementString("RIDNEW", "" + row["RIDNEW"]);
                    }
                    else if (RID != "" && LID != "")
                    {
                        // A linked row whose local side is gone (LHASH null) is deleted on Google,
                        // using the Contact object kept from the feed.
                        if (row["LHASH"] == System.DBNull.Value)
                        {
                            action = "delete";
                            // The cast works because BuildCompareTable stored the feed Contact in
                            // CONTACTENTRY for every row with a remote match.
                            Contact delcon = (Contact)row["CONTACTENTRY"];

                            string company = "";
                            if (delcon.Organizations.Count > 0)
                                company = delcon.Organizations.First().Name;

                            sResultGoogle.lDelete.Add(new SyncResultListEntry(delcon.Name.FullName, company));

                            cr.Delete(delcon);                            
                        }
                        else if (("" + row["LHASH"]) != ("" + row["HASHVAL"]) && !String.IsNullOrEmpty("" + row["RHASH"]))
                        {
                            // if source doesn't exist, then (re-)create contact
                            action = "update";
                            // Local changes win when local differs from the agreed hash and a
                            // remote contact exists. A missing remote contact (empty RHASH) is
                            // left to makeLocalActions as a local delete.
                            Contact upCon = (Contact)row["CONTACTENTRY"];

                            // bevor update we need to clear the entries
                            upCon.Phonenumbers.Clear();
                            upCon.PostalAddresses.Clear();
                            upCon.Emails.Clear();
                            upCon.ContactEntry.Websites.Clear();
                            upCon.Organizations.Clear();

                            // The cleared lists are rebuilt entirely from the local values, so
                            // remote-only entries such as a second website are dropped.
                            this.createContactFromRow(upCon, row);

                            string company = "";
                            if (upCon.Organizations.Count > 0)
                                company = upCon.Organizations.First().Name;

                            sResultGoogle.lUpdate.Add(new SyncResultListEntry(upCon.Name.FullName,company));

                            // Sends the modified feed entry back.
                            cr.Update(upCon);                            
                        }
                    }
                    logger.WriteElementString("ACTION", action);
                    // Rows without an action are not saved, so their mapping rows keep their
                    // state.
                    if(action != "")
                        this.saveAction(action, row);
                    logger.WriteEndElement();
                }
                catch (WebException ex)
                {
                    // Network failures stop the whole sync. Actions already done are safe, because
                    // saveAction stored each of them.
                    logger.WriteException(ex);
                    throw ex;
                }
                catch (GDataRequestException ex)
                {
                    // A rejected request marks the entry already added for this row with "Error: "
                    // and moves it to the end, then continues with the next row. saveAction is
                    // skipped, so the row is retried on the next sync.
                    logger.WriteException(ex);
                    switch (action)
                    {
                        case "new":
                            // The last entry of the matching list is this row's, because it was
                            // added just before the request was sent.
                            SyncResultListEntry newentry = sResultGoogle.lNew.Last();
                            sResultGoogle.lNew.RemoveAt(sResultGoogle.lNew.LastIndexOf(newentry));
                            newentry.title = "Error: " + newentry.title;
                            sResultGoogle.lNew.Add(newentry);
                            break;
                        case "update":
                            SyncResultListEntry upentry = sResultGoogle.lUpdate.Last();
                            sResultGoogle.lUpdate.RemoveAt(sResultGoogle.lUpdate.LastIndexOf(upentry));
                            upentry.title = "Error: " + upentry.title;
                            sResultGoogle.lUpdate.Add(upentry);
                            break;
                        case "delete":
                            SyncResultListEntry delentry = sResultGoogle.lDelete.Last();
                            sResultGoogle.lDelete.RemoveAt(sResultGoogle.lDelete.LastIndexOf(delentry));
                            delentry.title = "Error: " + delentry.title;
                            sResultGoogle.lDelete.Add(delentry);
                            break;
                    }
                }
                catch (Exception ex)
                {
                    // Any other error is logged and ends the run, as for network errors.
                    logger.WriteException(ex);
                    throw ex;
                }
            } // end foreach
        }

        private bool isNumeric(string s)
        {
            // try to convert the group to an integer, the success of 
            // the operation is storred in the out variable res
            int res;
            // Example: "80331" is numeric, "D-80331" and values beyond the int range are not.
            return int.TryParse(s, out res);
        }

        private void completeStructuredAddress(StructuredPostalAddress address)
        {
            // Single line example: "80331 Munich" gives Postcode "80331" and City "Munich".
            // Numeric tokens go to the postcode, so the last one wins, and all other tokens are
            // joined into the city.
            if (address.FormattedAddress.Split('\n').Length == 1)
            {
                address.City = "";
                string[] saSplit = address.FormattedAddress.Split(' ');
                foreach (string sSplit in saSplit)
                {
                    if (isNumeric(sSplit))
                        address.Postcode = sSplit;
                    else
                    {
                        if (address.City != "") address.City += " ";
                        address.City += sSplit;
                    }
                }

            }
            else if (address.FormattedAddress.Split('\n').Length > 1)
            {
                // Example: "Main St 5\n12345 Springfield\nUSA" gives Street "Main St 5", Postcode
                // "12345", City "Springfield" and Country "USA".
                address.Street = address.FormattedAddress.Split('\n')[0];
                address.City = "";
                string[] saSplit = address.FormattedAddress.Split('\n')[1].Split(' ');
                foreach (string sSplit in saSplit)
                {
                    if (isNumeric(sSplit))
                        address.Postcode = sSplit;
                    else
                    {
                        if (!String.IsNullOrEmpty(address.City))
                            address.City += " ";
                        address.City += sSplit;
                    }
                }
                // Lines beyond the third are ignored, and with only two lines the Country keeps
                // its previous value.
                if (address.FormattedAddress.Split('\n').Length > 2)
                {
                    address.Country = address.FormattedAddress.Split('\n')[2];
                }
            }
        }

        private string getIdFromContact(Google.Contacts.Contact con)
        {
            // Contact IDs are URLs; the part after the last '/' is used as RID. An ID ending in
            // /base/abc123 gives "abc123", and an ID with no '/' is returned whole.
            int intpos = con.Id.LastIndexOf("/");
            string sid = con.Id.Substring(intpos + 1);
            return sid;
        }

        /// <summary>
        /// Updates the mapping table for one successful remote action and saves it immediately, so
        /// a later failure in the run cannot lose the link to a contact already created on Google.
        /// </summary>
        private void saveAction(string action, DataRow row)
        {
            if (action == "delete")
            {
                // The mapping row is found by the Google ID, and only the first match is removed.
                DataRow[] presRows = dtSyncRes.Select("RID='" + row["RID"] + "'");
                if (presRows.Length > 0)
                    presRows[0].Delete();
            }
            else if (action == "new" || action == "update")
            {
                if (action == "new")
                {
                    // The new link stores the local hash as agreed, because Google now holds
                    // exactly the local values.
                    DataRow newSyncRow = dtSyncRes.NewRow();
                    newSyncRow["RTYPE"] = "GOOGLE";
                    newSyncRow["RID"] = row["RIDNEW"];
                    newSyncRow["LID"] = row["LID"];
                    newSyncRow["RHOST"] = rHost;
                    newSyncRow["FOLDEROID"] = gsettings.gartarelContactFolder;
                    newSyncRow["CONFIRMED"] = 1;
                    newSyncRow["HASHVAL"] = row["LHASH"];
                    dtSyncRes.Rows.Add(newSyncRow);
                }
                else if (action == "update")
                {
                    // After an update both sides hold the local values, so LHASH becomes the
                    // agreed hash.
                    DataRow[] upRows = dtSyncRes.Select("RID='" + row["RID"] + "'");
                    if (upRows.Length > 0)
                        upRows[0]["HASHVAL"] = row["LHASH"];
                }
            }
            // The whole DataSet is saved and then accepted, so Deleted rows leave the table and
            // the next GetChanges starts empty.
            this.localDB.SaveSyncRes(dtSyncRes.DataSet, "CONTACT");
            this.dtSyncRes.DataSet.AcceptChanges();
        }

        /// <summary>
        /// Builds one row per contact pair. Rows come first from the mapping table, then Google
        /// contacts merged by RID, then live local contacts merged by LID; mapping rows that
        /// neither side matched are dropped. The out tables come from the local read and are edited
        /// later by makeLocalActions.
        /// </summary>
        private DataTable BuildCompareTable(out DataTable dtlSynchronizable, out DataTable dtlFolderItem, out DataTable dtlFolderContactItem, out DataTable dtlContact2Folder, out DataTable dtlPhoneNumbers)
        {
            Hash hash = new Hash();

            dtlContact2Folder = new DataTable();
            dtlFolderContactItem = new DataTable();
            dtlFolderItem = new DataTable();
            dtlPhoneNumbers = new DataTable();
            dtlSynchronizable = new DataTable();

            // Base columns only; the R and L data columns are added just before each side is read.
            DataTable dtCompare = new DataTable("COMPARE_CONTACT");
            dtCompare.Columns.Add("RID", typeof(string));
            dtCompare.Columns.Add("LID", typeof(string));
            dtCompare.Columns.Add("RHOST", typeof(string));
            dtCompare.Columns.Add("RHASH", typeof(string));
            dtCompare.Columns.Add("LHASH", typeof(string));
            dtCompare.Columns.Add("HASHVAL", typeof(string));


            // Fill Compare-Table with SyncRes
            List<DataRow> notParsedRows = new List<DataRow>();
            DataRow tmpRow;
            logger.WriteStartElement("SyncRes_Contacts");
            // This assignment replaces the mapping table used by saveAction and makeLocalActions,
            // so BuildCompareTable must run before them.
            this.dtSyncRes = localDB.GetSyncRes(this.rHost, "CONTACT", gsettings.gartarelContactFolder).Tables[0];
            
            foreach (DataRow row in dtSyncRes.Rows)
            {
                logger.WriteStartElement("SyncRes_ContactsRow");
                logger.WriteElementString("RHOST", "" + row["RHOST"]);
                logger.WriteElementString("RID", "" + row["RID"]);
                logger.WriteElementString("LID", "" + row["LID"]);
                logger.WriteElementString("HASHVAL", "" + row["HASHVAL"]);
                logger.WriteEndElement();

                // Each mapping row seeds a compare row with its IDs and agreed hash; until one
                // side claims it, the row is also listed as not parsed.
                tmpRow = dtCompare.NewRow();
                tmpRow["RHOST"] = row["RHOST"];
                tmpRow["RID"] = row["RID"];
                tmpRow["LID"] = row["LID"];
                tmpRow["HASHVAL"] = row["HASHVAL"];
                dtCompare.Rows.Add(tmpRow);
                notParsedRows.Add(tmpRow);
            }
            logger.WriteEndElement();

            
            logger.WriteStartElement("RemoteInput");
            // R columns must exist before any remote values are written into the rows.
            AppendRemoteColumns(dtCompare);
            // Fill Compare-Table with remote Items

            rs = service.GetRequestSettings();
            // Kept in fields so that makeRemoteActions writes through the same request objects.
            cr = new ContactsRequest(rs);

            ContactsQuery query = new ContactsQuery(ContactsQuery.CreateContactsUri("default"));
            // A high limit so that the whole group is read in one feed, restricted to the
            // configured group URL.
            query.NumberToRetrieve = 100000;
            query.Group = gsettings.googleContactFolder;
            Feed<Contact> feed = cr.Get<Contact>(query);

            foreach (Contact con in feed.Entries)
            {
                string RID = getIdFromContact(con);
                DataRow newRow = null;
                bool ridFound = false;

                // A Google contact already linked in the mapping table reuses that row and is no
                // longer a purge candidate; otherwise a fresh row is built and added only after
                // all values are set.
                DataRow[] foundrows = dtCompare.Select("RID='" + RID + "'");
                if (foundrows.Length == 0)
                {
                    newRow = dtCompare.NewRow();
                }
                else
                {
                    newRow = foundrows[0];
                    ridFound = true;
                    notParsedRows.Remove(foundrows[0]);
                }

                newRow["RID"] = RID;
                newRow["RHOST"] = rHost;
                // Every R value is taken from the current contact, overwriting nothing else in a
                // linked row, because the L columns are filled only later.
                newRow["RFIRSTN"] = con.Name.GivenName;
                newRow["RLASTN"] = con.Name.FamilyName;

                if (con.ContactEntry.Websites.Count > 0)
                {
                    newRow["RWWW"] = con.ContactEntry.Websites.First().Href;
                }

                try
                {
                    // Birthdays that are missing or cannot be parsed leave RBIRTH null instead of
                    // stopping the run.
                    newRow["RBIRTH"] = DateTime.Parse(con.ContactEntry.Birthday);
                }
                catch (Exception) { }

                if (con.Organizations.Count > 0)
                {
                    Organization org = con.Organizations.First();
                    newRow["RCOMPANY"] = org.Name;
                    newRow["RDEPART"] = org.Department;
                    newRow["RJOB"] = org.Title;
                }

                // normalize the linefeeds, because different clients respond with windows (\r\n) or just unix (\n) feeds
                // all of it should be unified to windows linefeeds
                string desc;
                // If Content is null, Regex.Replace throws and the catch keeps the null as the
                // description.
                try
                {
                    desc = Regex.Replace(con.Content, @"(?<!\r)\n", "\r\n");
                }
                catch (Exception) {
                    desc = con.Content;
                }
                newRow["RDESC"] = desc;
                // The live Contact object is kept so that makeRemoteActions can update or delete
                // it without fetching it again.
                newRow["CONTACTENTRY"] = con;

                // decode phonenumbers
                foreach (PhoneNumber p in con.Phonenumbers)
                {
                    // One column per relationship; if a contact has two numbers with the same
                    // relationship, the later one wins.
                    switch (p.Rel)
                    {
                        case "http://schemas.google.com/g/2005#mobile":
                            newRow["RP_MOB"] = p.Value;
                            break;
                        case "http://schemas.google.com/g/2005#home":
                            newRow["RP_HOME"] = p.Value;
                            break;
                        case "http://schemas.google.com/g/2005#work":
                            newRow["RP_WORK"] = p.Value;
                            break;
                        case "http://schemas.google.com/g/2005#main":
                            newRow["RP_MAIN"] = p.Value;
                            break;
                        case "http://schemas.google.com/g/2005#home_fax":
                            newRow["RF_HOME"] = p.Value;
                            break;
                        case "http://schemas.google.com/g/2005#work_fax":
                            newRow["RF_WORK"] = p.Value;
                            break;
                        case "http://schemas.google.com/g/2005#pager":
                            newRow["RP_PAGER"] = p.Value;
                            break;
                        case "http://schemas.google.com/g/2005#other":
                            newRow["RP_OTHER"] = p.Value;
                            break;
                        default:
                            Console.WriteLine("Unkown: " + p.Rel);
                            break;
                    }
                }

                // decode addresses
                foreach (StructuredPostalAddress p in con.PostalAddresses)
                {
                    // The address is re-parsed from its formatted text before its parts are read
                    // into the row.
                    completeStructuredAddress(p);
                    switch (p.Rel)
                    {
                        case "http://schemas.google.com/g/2005#home":
                            newRow["RAP_STREET"] = p.Street;
                            newRow["RAP_ZIP"] = p.Postcode;
                            newRow["RAP_CITY"] = p.City;
                            newRow["RAP_COUNTRY"] = p.Country;
                            break;
                        case "http://schemas.google.com/g/2005#work":
                            newRow["RAB_STREET"] = p.Street;
                            newRow["RAB_ZIP"] = p.Postcode;
                            newRow["RAB_CITY"] = p.City;
                            newRow["RAB_COUNTRY"] = p.Country;
                            break;
                        default:
                            break;

                    }
                }

               // Google e-mails map by position: the first three go to REMAIL1 to REMAIL3,
               // whatever their type, and any further ones are ignored.
               int i = 1;
                // decode Emails
                foreach (EMail em in con.Emails)
                {
                    if (i <= 3)
                    {
                        newRow["REMAIL" + i] = em.Address;
                        i++;
                    }
                    else
                        break; // only 3 emails possible to save in the local-db
                }

                // The hash is taken only after all R values are set; it is compared with the
                // agreed HASHVAL to detect remote edits.
                newRow["RHASH"] = hash.GetGoogleContactRowHash(newRow);

                logger.WriteStartElement("ContactRemoteInputRow");
                // Logs only non-empty columns whose names start with R, so the L columns of a
                // reused row are never written here.
                for (int idx = 0; idx < newRow.ItemArray.Count(); idx++)
                {
                    // write only R-Values
                    if(newRow.Table.Columns[idx].ColumnName.Substring(0,1).Equals("R") && !String.IsNullOrEmpty("" + newRow[idx]))
                        logger.WriteElementString(newRow.Table.Columns[idx].ColumnName, "" + newRow[idx]);
                }
                logger.WriteEndElement();

                // Reused rows are already in the table; adding them again would throw.
                if (!ridFound)
                    dtCompare.Rows.Add(newRow);
            }
            logger.WriteEndElement();
            
            // Fill Compare-Table with local Items
            logger.WriteStartElement("LocalInput");
            // Also fills the out tables that makeLocalActions edits; their DataSets are saved at
            // the end of that pass.
            DataTable dtLocContacts = localDB.GetContactTable_ByFolder(gsettings.gartarelContactFolder, out dtlSynchronizable, out dtlFolderItem, out dtlFolderContactItem, out dtlContact2Folder, out dtlPhoneNumbers);
            // L columns are added after the remote rows, so those rows get null L values, which
            // the action rules read as a missing local side.
            AppendLocalColumns(dtCompare);
            foreach (DataRow row in dtLocContacts.Rows)
            {
                // Soft-deleted local contacts are skipped, so a linked pair whose local row was
                // deleted keeps LHASH null and is deleted on Google.
                if (row["GCRecord"] == System.DBNull.Value)
                {
                    logger.WriteStartElement("ContactLocalInputRow");
                    string LID = GetLocalId(row);
                    DataRow newRow = null;
                    bool lidFound = false;
                    DataRow[] foundrows = dtCompare.Select("LID='" + LID + "'");
                    if (foundrows.Length == 0)
                    {
                        newRow = dtCompare.NewRow();
                    }
                    else
                    {
                        newRow = foundrows[0];
                        lidFound = true;
                        notParsedRows.Remove(foundrows[0]);
                    }

                    // Only mapped columns are copied; other local columns are ignored.
                    foreach (DataColumn col in row.Table.Columns)
                    {
                        string colName = col.ColumnName;
                        object o = row[col];

                        if (colNamesLocal2Sync.ContainsKey(colName))
                        {
                            newRow[colNamesLocal2Sync[colName]] = o;
                            if (!String.IsNullOrEmpty("" + o))
                                logger.WriteElementString(colNamesLocal2Sync[colName], "" + o);
                        }
                    }

                    // Local-only rows get the same host as the remote ones so that every row names
                    // the synced group.
                    newRow["RHOST"] = rHost;
                    // The local hash covers the L values just copied and is compared with HASHVAL
                    // by both action passes.
                    newRow["LHASH"] = hash.GetLocalContactRowHash(newRow);
                    logger.WriteElementString("RHOST", rHost);
                    logger.WriteElementString("LHASH", "" + newRow["LHASH"]);
                    if (!lidFound)
                        dtCompare.Rows.Add(newRow);
                    logger.WriteEndElement();
                }
            }
            logger.WriteEndElement();
            
            // purge the not parsed rows, because they were once removed by the user or should be deleted
            foreach (DataRow row in notParsedRows)
            {
                // Removing a row only drops it from the compare table; the mapping row itself
                // stays in dtSyncRes.
                dtCompare.Rows.Remove(row);
            }

            return dtCompare;
        }

        /// <summary>
        /// Adds an R column for every mapped name not already present; RID already exists and is
        /// skipped. The two extra columns are added without a check, so this must run once per
        /// table.
        /// </summary>
        private void AppendRemoteColumns(DataTable dtCompare)
        {
            foreach (string colName in colNamesRemote2Sync.Values)
            {
                if (!dtCompare.Columns.Contains(colName))
                    dtCompare.Columns.Add(colName, typeof(string));
            }

            // Typed as Contact so the feed object itself, not a copy of its text, stays with the
            // row.
            dtCompare.Columns.Add("CONTACTENTRY", typeof(Contact));
            dtCompare.Columns.Add("RIDNEW", typeof(string));
        }

        /// <summary>
        /// LID already exists from the base columns and is skipped; all other L columns are added
        /// as strings.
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
        /// Null and DBNull both give an empty LID, which the Select lookups then treat as an
        /// unlinked ID.
        /// </summary>
        private string GetLocalId(DataRow apptRow)
        {
            string apptId = "" + apptRow["OID"];

            return apptId;
        }

        /// <summary>
        /// When the garbage collector finalizes the instance, this drops its references to the
        /// database, hash, tables, logger, request objects and service.
        /// </summary>
        ~SyncContacts()
        {
            localDB = null;

            hash = null;

            dtSyncRes = null;
            dtObjectTypes = null;

            pUserID = null;
            rHost = null;

            logger = null;

            rs = null;
            cr = null;
            
            service = null;
        }
    }
}
