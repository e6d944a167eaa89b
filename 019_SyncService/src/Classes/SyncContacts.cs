/*
 * Reconciles one folder's contacts held in LocalDB with the contacts a mobile device posts in an
 * HTTP request, and returns an XML reply describing the actions. Sync merges the stored sync
 * results, the device's contacts (keyed RID) and the local contacts (keyed LID) into one compare
 * table. It then writes the actions the device must take, followed by the changes made locally,
 * into one document. Hashes decide changes: HASHVAL is the last agreed hash, RHASH is the device's
 * hash and LHASH is the local hash. The sync-result table dtSyncRes is shared state: loaded first,
 * edited by both action passes, then saved. A later SyncOk request confirms the ids the device
 * assigned.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Web;
using System.Xml;
using NorvaTro.Classes;

namespace SyncService.Classes
{
	/// <summary>
	/// Synchronises the contacts of one folder with the iPhone client (protocol version 4): the
	/// device sends its contacts of one last-name letter, the reply tells it what to create, change
	/// or delete, and SYNC_CONTACTS_OK stores the ids it gave the new ones.
	/// </summary>
	public class SyncContacts
	{
		#region Properties

		/// <summary>
		/// Data access object supplied by the caller; it reads and saves every table this class
		/// touches.
		/// </summary>
		private LocalDB localDB;
		private Hash hash;

		/// <summary>
		/// Stored RID/LID pairings for this remote host and folder. Both BuildCompareTable and
		/// SyncOk reload it, and both action passes must run after it is loaded.
		/// </summary>
		private DataTable dtSyncRes;

		string syncFolder;
		/// <summary>
		/// Object type table used to look up the OIDs of the contact and phone number types by
		/// TypeName.
		/// </summary>
		DataTable dtObjectTypes;

		HttpRequest Request;
		string userId;
		/// <summary>
		/// Last-name initial sent to LocalDB to pick which local contacts are compared. It is null
		/// both for "noLastName" and for any command other than SYNC_CONTACTS.
		/// </summary>
		string fCharLastName;

		/// <summary>
		/// Device field name to compare column. The R columns here and the L columns in
		/// colNamesLocal2Sync line up one to one, e.g. "p_mob" → RP_MOB and "P_MOB" → LP_MOB, which
		/// lets the hashes of the two sides be compared.
		/// </summary>
		private Dictionary<string, string> colNamesRemote2Sync = null;
		private Dictionary<string, string> colNamesLocal2Sync = null;
		/// <summary>
		/// Device fields that SetRemoteValue converts to sync format before storing; every other
		/// field is stored as the raw string.
		/// </summary>
		private Dictionary<string, string> convertibleColTypesRemote = null;
		private Dictionary<string, string> convertibleColTypesLocal = null;
		/// <summary>
		/// Nesting of a posted contact: "contact_i" splits on {--} into properties, and each is
		/// URL-decoded and split on {__} into name and value. An "adr" value splits on {&lt;--&gt;}
		/// into addresses, each on {&gt;&lt;} into fields, each on {==} into name and value. For
		/// example "job{__}Engineer" gives RJOB "Engineer".
		/// </summary>
		private static string[] splitterValue = new[] { "{--}" };
		private static string[] splitterProperty = new[] { "{__}" };
		private static string[] splitterInnerItem = new[] { "{<-->}" };
		private static string[] splitterInnerProperty = new[] { "{><}" };
		private static string[] splitterInnerValue = new[] { "{==}" };
		/// <summary>
		/// Separator inside a SyncOk mapping "LID{==}RID"; it is the same text as
		/// splitterInnerValue.
		/// </summary>
		private static string[] splitterIds = new[] { "{==}" };

		#endregion

		/// <summary>
		/// Rejects the request with ArgumentException when contactCount, folderId or version is
		/// missing, or when version differs from Constants.version. No tables are read in that
		/// case.
		/// </summary>
		public SyncContacts(LocalDB p_localDB, HttpRequest p_request, string p_userId)
		{
			localDB = p_localDB;
			Request = p_request;
			userId = p_userId;

			if (string.IsNullOrEmpty(Request["contactCount"])) { throw new ArgumentException("No 'contactCount'"); }
			if (string.IsNullOrEmpty(Request["folderId"])) { throw new ArgumentException("No 'folderId' specified"); }
			if (string.IsNullOrEmpty(Request["version"])) { throw new ArgumentException("No 'version' specified"); }
			if (Request["version"] != Constants.version) { throw new ArgumentException("Sync protocol version mismatch. iGartarel is " + Request["version"] + ", Gartarel is " + Constants.version); }

			string command = Request["command"];
			syncFolder = Request["folderId"];
			// Only the SYNC_CONTACTS command reads the last-name initial; the sentinel
			// "noLastName" is turned into null.
			if (command == "SYNC_CONTACTS")
			{
				fCharLastName = Request["firstCharOfLastname"];
				if (fCharLastName == "noLastName")
				{
					fCharLastName = null;
				}
			}

			colNamesRemote2Sync = new Dictionary<string, string>();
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

			convertibleColTypesRemote = new Dictionary<string, string>();
			convertibleColTypesRemote.Add("birth", "UNIX_TIMESTAMP");
			convertibleColTypesRemote.Add("note", "UNIX_NEWLINE");

			colNamesLocal2Sync = new Dictionary<string, string>();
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
			// GCRecord is copied into LGCRECORD, but BuildCompareTable skips local contacts whose
			// GCRecord is set, so those rows never reach the compare table.
			colNamesLocal2Sync.Add("GCRecord", "LGCRECORD");

			// Birthday is the only local column converted: its DateTime becomes sync-format text
			// so it compares equal to the device's converted "birth".
			convertibleColTypesLocal = new Dictionary<string, string>();
			convertibleColTypesLocal.Add("Birthday", "DateTime");

			hash = new Hash();

			dtObjectTypes = localDB.GetObjectTypesTable();
		}

		#region public methods

		/// <summary>
		/// Order matters. BuildCompareTable loads dtSyncRes and the five local tables, and
		/// BuildRemoteActions edits dtSyncRes while writing the CONTACT elements. MakeLocalActions
		/// then appends CONTACT_SERVER elements after those and saves everything.
		/// </summary>
		public string Sync()
		{
			DataTable dtlSynchronizable;
			DataTable dtlFolderItem;
			DataTable dtlFolderContactItem;
			DataTable dtlContact2Folder;
			DataTable dtlPhoneNumbers;

			DataTable dtCompare = BuildCompareTable(out dtlSynchronizable, out dtlFolderItem, out dtlFolderContactItem, out dtlContact2Folder, out dtlPhoneNumbers);

			string actions = BuildRemoteActions(dtCompare);

			XmlDocument actionsDoc = new XmlDocument();
			// The reply string is parsed back into a document so MakeLocalActions can append its
			// result nodes under the same root.
			actionsDoc.LoadXml(actions);
			XmlNode root = actionsDoc.SelectSingleNode("/IPHONECONTACTSYNC");

			MakeLocalActions(dtCompare, dtlSynchronizable, dtlFolderItem, dtlFolderContactItem, dtlContact2Folder, dtlPhoneNumbers, root);

			return actionsDoc.OuterXml;
		}

		/// <summary>
		/// Confirms contacts sent as "new". Each "mapping_i" for i from 0 to contactCount-1 holds
		/// "LID{==}RID", e.g. "L1{==}R9" sets RID "R9" and CONFIRMED 1 on the row whose LID is
		/// "L1". LIDs with no sync-result row are ignored.
		/// </summary>
		public void SyncOk()
		{
			dtSyncRes = localDB.GetSyncRes(Request["remoteHost"], "CONTACT", syncFolder).Tables[0];
			int contactCount = Convert.ToInt32(Request["contactCount"]);
			for (int i = 0; i < contactCount; i++)
			{
				string mapping = Request["mapping_" + i];
				string[] values = mapping.Split(splitterIds, StringSplitOptions.RemoveEmptyEntries);
				string lId = values[0];
				string rId = values[1];
				DataRow[] rows = dtSyncRes.Select("LID = '" + EscapeFilterValue(lId) + "'");
				if (rows.Length > 0)
				{
					rows[0]["RID"] = rId;
					rows[0]["CONFIRMED"] = 1;
				}
			}

			// Saves the whole DataSet, not only its changes as MakeLocalActions does.
			localDB.SaveSyncRes(dtSyncRes.DataSet, "CONTACT");
		}

		#endregion

		#region private methods

		/// <summary>
		/// Device-to-local rules per compare row. "new" means a device contact unknown locally with
		/// no stored hash. "delete" means a known pair the device no longer sent (RHASH null).
		/// "update" means the device hash differs from HASHVAL while the local hash still equals
		/// it. E.g. HASHVAL h1, RHASH h2, LHASH h1 updates locally; with LHASH h3, only the device
		/// is updated, by BuildRemoteActions.
		/// </summary>
		private void MakeLocalActions(DataTable dtCompare, DataTable dtlSynchronizable, DataTable dtlFolderItem, DataTable dtlFolderContactItem, DataTable dtlContact2Folder, DataTable dtlPhoneNumber, XmlNode root)
		{
			// Indexing [0] requires the object type table to contain both type names; otherwise
			// the lookup throws before any row is processed.
			int contactObjectType = (int)dtObjectTypes.Select("TypeName='BLL.FolderContactItem'")[0]["OID"];
			int phoneNumberObjectType = (int)dtObjectTypes.Select("TypeName='BLL.PhoneNumber'")[0]["OID"];

			foreach (DataRow dr in dtCompare.Rows)
			{
				string rId = dr["RID"] + "";
				string lId = dr["LID"] + "";

				string action = "";
				if (rId != "" && lId == "" && dr["HASHVAL"] == DBNull.Value)
				{
					action = "new";
				}
				else if (rId != "" && lId != "")
				{
					if (dr["RHASH"] == DBNull.Value)
					{
						action = "delete";
					}
					else if (dr["RHASH"] + "" != dr["HASHVAL"] + "" && dr["LHASH"] + "" == dr["HASHVAL"] + "")
					{
						action = "update";
					}
				}

				// A CONTACT_SERVER element is created only when an action applies, so the device
				// hears only about contacts the server changed.
				XmlElement serverItem = null;
				if (action != "")
				{
					serverItem = root.OwnerDocument.CreateElement("CONTACT_SERVER");
					root.AppendChild(serverItem);
				}

				if (action == "new")
				{
					// One new GUID becomes the OID of the Synchronizable, FolderItem and
					// FolderContactItem rows and the Items value of the folder link. The link row
					// gets its own GUID.
					lId = Guid.NewGuid().ToString();
					DateTime now = DateTime.Now;

					DataRow drSynchronizable = dtlSynchronizable.NewRow();
					drSynchronizable["OID"] = lId;
					drSynchronizable["Created"] = now;
					drSynchronizable["LastModified"] = now;
					drSynchronizable["ObjectType"] = contactObjectType;
					drSynchronizable["OptimisticLockField"] = 0;
					drSynchronizable["UPDATE_ORIGINATOR_ID"] = 0;
					dtlSynchronizable.Rows.Add(drSynchronizable);

					DataRow drFolderItem = dtlFolderItem.NewRow();
					drFolderItem["OID"] = lId;
					// The device's note goes to FolderItem.Description; FillLocalContact writes
					// the remaining fields.
					drFolderItem["Description"] = dr["RDESC"];
					drFolderItem["Label"] = 0;
					drFolderItem["UPDATE_ORIGINATOR_ID"] = 0;
					dtlFolderItem.Rows.Add(drFolderItem);

					DataRow drFolderContactItem = dtlFolderContactItem.NewRow();
					drFolderContactItem["OID"] = lId;
					drFolderContactItem["UPDATE_ORIGINATOR_ID"] = 0;
					FillLocalContact(drFolderContactItem, dr);
					dtlFolderContactItem.Rows.Add(drFolderContactItem);

					DataRow drContact2Folder = dtlContact2Folder.NewRow();
					drContact2Folder["OID"] = Guid.NewGuid();
					drContact2Folder["Folders"] = this.syncFolder;
					drContact2Folder["Items"] = lId;
					drContact2Folder["OptimisticLockField"] = 0;
					drContact2Folder["UPDATE_ORIGINATOR_ID"] = 0;
					dtlContact2Folder.Rows.Add(drContact2Folder);

					// Phone numbers are separate rows with their own Synchronizable rows, each
					// linked to the contact through lId.
					CheckPhoneNumbers(dr, dtlSynchronizable, dtlPhoneNumber, lId, phoneNumberObjectType);

					DataRow drSyncRes = null;
					DataRow[] syncRows = dtSyncRes.Select("LID='" + lId + "'");
					if (syncRows.Length == 0)
					{
						drSyncRes = dtSyncRes.NewRow();
						drSyncRes["RTYPE"] = "IOS";
					}
					else
					{
						drSyncRes = syncRows[0];
					}
					drSyncRes["LID"] = lId;
					drSyncRes["RID"] = rId;
					// The new pairing stores the device's hash as HASHVAL and is confirmed at
					// once, because the device already owns the RID.
					drSyncRes["HASHVAL"] = dr["RHASH"];
					drSyncRes["CONFIRMED"] = 1;
					drSyncRes["RHOST"] = Request["remoteHost"];
					drSyncRes["FOLDEROID"] = this.syncFolder;
					// Only a row created above is still Detached, so an existing sync-result row
					// is never added twice.
					if (drSyncRes.RowState == DataRowState.Detached)
					{
						dtSyncRes.Rows.Add(drSyncRes);
					}

					AppendActionNodes(root.OwnerDocument, serverItem, action, rId, null, null, null);
				}
				else if (action == "update")
				{
					DateTime now = DateTime.Now;

					// The lock field is incremented only when it already holds a value; a null
					// field stays null.
					DataRow[] syncRows = dtlSynchronizable.Select("OID='" + lId + "'");
					if (syncRows.Length > 0)
					{
						syncRows[0]["LastModified"] = now;
						syncRows[0]["ObjectType"] = contactObjectType;
						if (syncRows[0]["OptimisticLockField"] != DBNull.Value)
						{
							syncRows[0]["OptimisticLockField"] = Convert.ToInt32(syncRows[0]["OptimisticLockField"]) + 1;
						}
					}

					DataRow[] folderItemRow = dtlFolderItem.Select("OID='" + lId + "'");
					if (folderItemRow.Length > 0)
					{
						folderItemRow[0]["Description"] = dr["RDESC"];
					}

					DataRow[] folderContactItemRows = dtlFolderContactItem.Select("OID='" + lId + "'");
					if (folderContactItemRows.Length > 0)
					{
						FillLocalContact(folderContactItemRows[0], dr);
					}

					CheckPhoneNumbers(dr, dtlSynchronizable, dtlPhoneNumber, lId, phoneNumberObjectType);

					DataRow[] syncResRows = dtSyncRes.Select("LID='" + lId + "'");
					if (syncResRows.Length > 0)
					{
						syncResRows[0]["HASHVAL"] = dr["RHASH"];
						syncResRows[0]["CONFIRMED"] = 1;
					}

					AppendActionNodes(root.OwnerDocument, serverItem, action, rId, null, null, null);
				}
				else if (action == "delete")
				{
					// Deletion marks GCRecord on the contact's Synchronizable row instead of
					// removing it, and only if it is not already marked. The phone rows are left
					// untouched.
					DataRow[] syncRows = dtlSynchronizable.Select("OID='" + lId + "' AND GCRecord IS NULL");
					if (syncRows.Length > 0)
					{
						syncRows[0]["GCRecord"] = "333";
					}

					DataRow[] syncResRows = dtSyncRes.Select("LID='" + lId + "'");
					if (syncResRows.Length > 0)
					{
						// Removing the pairing means the contact is not matched again on the next
						// run; its marked local row is skipped by BuildCompareTable.
						syncResRows[0].Delete();
					}

					// The local names and company are taken from the compare row so the device can
					// identify which contact was removed.
					AppendActionNodes(root.OwnerDocument, serverItem, action, rId, dr["LFIRSTN"].ToString(), dr["LLASTN"].ToString(), dr["LCOMPANY"].ToString());
				}
			}
			// All five local DataSets are saved together, followed by only the changed sync-result
			// rows. Those include the rows BuildRemoteActions added, edited or deleted.
			localDB.SaveContactTables(
				dtlSynchronizable.DataSet,
				dtlFolderItem.DataSet,
				dtlFolderContactItem.DataSet,
				dtlContact2Folder.DataSet,
				dtlPhoneNumber.DataSet);

			localDB.SaveSyncRes(dtSyncRes.DataSet.GetChanges(), "CONTACT");
		}

		/// <summary>
		/// Writes the device's values of one compare row into a FolderContactItem row.
		/// </summary>
		private static void FillLocalContact(DataRow fci, DataRow dr)
		{
			fci["Firstname"] = dr["RFIRSTN"];
			fci["Lastname"] = dr["RLASTN"];
			// An empty or unparsable RBIRTH comes back as DateTime.MinValue and is stored as
			// DBNull.
			DateTime birthday = ConvertToLocalFormat(dr["RBIRTH"]);
			fci["Birthday"] = birthday == DateTime.MinValue ? (object)DBNull.Value : birthday;
			fci["CompanyName"] = dr["RCOMPANY"];
			fci["Department"] = dr["RDEPART"];
			fci["JobTitle"] = dr["RJOB"];
			fci["WebPage"] = dr["RWWW"];
			fci["HomeAddressStreet"] = dr["RAP_STREET"];
			fci["HomeAddressPostalCode"] = dr["RAP_ZIP"];
			fci["HomeAddressCity"] = dr["RAP_CITY"];
			fci["HomeAddressCountry"] = dr["RAP_COUNTRY"];
			fci["BusinessAddressStreet"] = dr["RAB_STREET"];
			fci["BusinessAddressPostalCode"] = dr["RAB_ZIP"];
			fci["BusinessAddressCity"] = dr["RAB_CITY"];
			fci["BusinessAddressCountry"] = dr["RAB_COUNTRY"];
			fci["Email1Address"] = dr["REMAIL1"];
			fci["Email2Address"] = dr["REMAIL2"];
			fci["Email3Address"] = dr["REMAIL3"];
		}

		/// <summary>
		/// The phone columns of a compare row with the PhoneNumberType each one is stored under
		/// (the same types LocalDB reads them from).
		/// </summary>
		private void CheckPhoneNumbers(DataRow dr, DataTable dtlSynchronizable, DataTable dtlPhoneNumber, string lId, int phoneNumberObjectType)
		{
			// The flag is passed by reference through all eight calls. Once one number changes,
			// later calls whose phone already has a live Synchronizable row also refresh its
			// LastModified and lock field.
			bool changed = false;
			CheckPhoneNumber(ref changed, dr["RP_MOB"], dtlSynchronizable, dtlPhoneNumber, lId, "7", phoneNumberObjectType);
			CheckPhoneNumber(ref changed, dr["RP_WORK"], dtlSynchronizable, dtlPhoneNumber, lId, "1", phoneNumberObjectType);
			CheckPhoneNumber(ref changed, dr["RP_HOME"], dtlSynchronizable, dtlPhoneNumber, lId, "5", phoneNumberObjectType);
			CheckPhoneNumber(ref changed, dr["RP_MAIN"], dtlSynchronizable, dtlPhoneNumber, lId, "3", phoneNumberObjectType);
			CheckPhoneNumber(ref changed, dr["RF_HOME"], dtlSynchronizable, dtlPhoneNumber, lId, "8", phoneNumberObjectType);
			CheckPhoneNumber(ref changed, dr["RF_WORK"], dtlSynchronizable, dtlPhoneNumber, lId, "4", phoneNumberObjectType);
			CheckPhoneNumber(ref changed, dr["RP_PAGER"], dtlSynchronizable, dtlPhoneNumber, lId, "10", phoneNumberObjectType);
			CheckPhoneNumber(ref changed, dr["RP_OTHER"], dtlSynchronizable, dtlPhoneNumber, lId, "11", phoneNumberObjectType);
		}

		/// <summary>
		/// Every result element carries the action and the device id. The name and company elements
		/// are added only when non-empty, which in practice means delete results.
		/// </summary>
		private void AppendActionNodes(XmlDocument doc, XmlElement serverItem, string p_strAction, string p_strRID, string p_strFirst, string p_strLast, string p_strCompany)
		{
			XmlElement serverItemdoc = doc.CreateElement("CONTACT_ACTION_SERVER");
			serverItemdoc.InnerText = p_strAction;
			serverItem.AppendChild(serverItemdoc);

			serverItemdoc = doc.CreateElement("CONTACT_ID_SERVER");
			serverItemdoc.InnerText = p_strRID;
			serverItem.AppendChild(serverItemdoc);

			if (!string.IsNullOrEmpty(p_strFirst))
			{
				serverItemdoc = doc.CreateElement("FIRSTNAME_SERVER");
				serverItemdoc.InnerText = p_strFirst;
				serverItem.AppendChild(serverItemdoc);
			}

			if (!string.IsNullOrEmpty(p_strLast))
			{
				serverItemdoc = doc.CreateElement("LASTNAME_SERVER");
				serverItemdoc.InnerText = p_strLast;
				serverItem.AppendChild(serverItemdoc);
			}

			if (!string.IsNullOrEmpty(p_strCompany))
			{
				serverItemdoc = doc.CreateElement("COMPANY_SERVER");
				serverItemdoc.InnerText = p_strCompany;
				serverItem.AppendChild(serverItemdoc);
			}
		}

		/// <summary>
		/// A non-empty number updates or creates the phone row of this type for the contact, then
		/// ensures a live Synchronizable row exists. A marked row is revived by clearing its
		/// GCRecord; a missing one is created. An empty number marks the existing phone's
		/// Synchronizable row as deleted and keeps the phone row.
		/// </summary>
		private void CheckPhoneNumber(ref bool changed, object number, DataTable dtlSynchronizable, DataTable dtlPhoneNumber, string contactId, string numberType, int phoneNumberObjectType)
		{
			string newNumber = number + "";
			if ((number + "") != "")
			{
				// A contact holds at most one number per type: the match uses the type and contact
				// id, and only the first row found is used.
				DataRow[] phoneRows = dtlPhoneNumber.Select("PhoneNumberType='" + numberType + "' AND Contact='" + contactId + "'");
				string phoneId;
				if (phoneRows.Length > 0)
				{
					phoneId = phoneRows[0]["OID"] + "";
					if ((phoneRows[0]["Number"] + "") != newNumber)
					{
						phoneRows[0]["Number"] = newNumber;
						changed = true;
					}
				}
				else
				{
					phoneId = Guid.NewGuid().ToString();
					DataRow drPhone = dtlPhoneNumber.NewRow();
					drPhone["OID"] = phoneId;
					drPhone["Number"] = newNumber;
					drPhone["PhoneNumberType"] = numberType;
					drPhone["Contact"] = contactId;
					drPhone["UPDATE_ORIGINATOR_ID"] = 0;
					dtlPhoneNumber.Rows.Add(drPhone);
					changed = true;
				}

				DataRow[] syncRows = dtlSynchronizable.Select("OID='" + phoneId + "'");
				if (syncRows.Length > 0)
				{
					// An existing live row is refreshed only when something changed. A marked row
					// is revived whether or not the number changed.
					if (changed && syncRows[0]["GCRecord"] == DBNull.Value)
					{
						syncRows[0]["LastModified"] = DateTime.Now;
						if (syncRows[0]["OptimisticLockField"] != DBNull.Value)
						{
							syncRows[0]["OptimisticLockField"] = Convert.ToInt32(syncRows[0]["OptimisticLockField"]) + 1;
						}
					}
					else if (syncRows[0]["GCRecord"] != DBNull.Value)
					{
						syncRows[0]["LastModified"] = DateTime.Now;
						syncRows[0]["GCRecord"] = DBNull.Value;
						if (syncRows[0]["OptimisticLockField"] != DBNull.Value)
						{
							syncRows[0]["OptimisticLockField"] = Convert.ToInt32(syncRows[0]["OptimisticLockField"]) + 1;
						}
						changed = true;
					}
				}
				else
				{
					DateTime now = DateTime.Now;
					DataRow drSynchronizable = dtlSynchronizable.NewRow();
					drSynchronizable["OID"] = phoneId;
					drSynchronizable["Created"] = now;
					drSynchronizable["LastModified"] = now;
					drSynchronizable["ObjectType"] = phoneNumberObjectType;
					drSynchronizable["OptimisticLockField"] = 0;
					drSynchronizable["UPDATE_ORIGINATOR_ID"] = 0;
					dtlSynchronizable.Rows.Add(drSynchronizable);
					changed = true;
				}
			}
			else
			{
				// An empty device value means the device has no number of this type, so the local
				// one is soft-deleted through its Synchronizable row.
				string deletePhoneId = null;
				DataRow[] phoneRows = dtlPhoneNumber.Select("PhoneNumberType='" + numberType + "' AND Contact='" + contactId + "'");
				if (phoneRows.Length > 0)
				{
					deletePhoneId = phoneRows[0]["OID"] + "";
					changed = true;
				}
				if (deletePhoneId != null)
				{
					DataRow[] syncRows = dtlSynchronizable.Select("OID='" + deletePhoneId + "'");
					if (syncRows.Length > 0)
					{
						syncRows[0]["GCRecord"] = "333";
						changed = true;
					}
				}
			}
		}

		/// <summary>
		/// Local-to-device rules, mirroring MakeLocalActions. "new" means a local contact with no
		/// RID and no stored hash. "delete" means a known pair whose local contact is gone or
		/// marked (LHASH null). "update" means the local hash differs from HASHVAL and the device
		/// sent the contact. When both sides changed, this update sends the local version.
		/// </summary>
		private string BuildRemoteActions(DataTable dtCompare)
		{
			StringWriter strWriter = new StringWriter();
			XmlTextWriter xml = new XmlTextWriter(strWriter);

			// Writes an XML declaration with standalone="no".
			xml.WriteStartDocument(false);
			xml.WriteStartElement("IPHONECONTACTSYNC");

			bool empty = true;

			foreach (DataRow dr in dtCompare.Rows)
			{
				string rId = dr["RID"] + "";
				string lId = dr["LID"] + "";

				string action = "";
				if (lId != "" && rId == "" && dr["HASHVAL"] == DBNull.Value)
				{
					action = "new";
				}
				else if (rId != "" && lId != "")
				{
					if (dr["LHASH"] == DBNull.Value)
					{
						action = "delete";
					}
					else if (dr["LHASH"] + "" != dr["HASHVAL"] + "" && dr["RHASH"] + "" != "")
					{
						action = "update";
					}
				}

				if (action != "")
				{
					BuildRemoteNodeContact(xml, action, dr);
					empty = false;
				}
			}

			// With no actions, one CONTACT with action "empty" is written, so the root is never
			// empty.
			if (empty)
			{
				xml.WriteStartElement("CONTACT");
				xml.WriteStartElement("CONTACT_ACTION");
				xml.WriteValue("empty");
				xml.WriteEndElement();
				xml.WriteEndElement();
			}

			xml.WriteEndElement();
			xml.WriteEndDocument();

			// Closing the writer flushes its buffer into the StringWriter; reading the string
			// before this could miss the final elements.
			xml.Close();

			return strWriter.ToString();
		}

		private void WriteElement(XmlTextWriter xml, string name, object value)
		{
			xml.WriteStartElement(name);
			xml.WriteValue(value);
			xml.WriteEndElement();
		}

		/// <summary>
		/// Writes one CONTACT element. Delete sends only the device id and names; new and update
		/// send every local field in device format. New rows are identified by the local id, and
		/// update rows by the device id.
		/// </summary>
		private void BuildRemoteNodeContact(XmlTextWriter xml, string action, DataRow row)
		{
			xml.WriteStartElement("CONTACT");
			WriteElement(xml, "CONTACT_ACTION", action);

			if (action == "delete")
			{
				WriteElement(xml, "CONTACT_ID", row["RID"]);
				WriteElement(xml, "FIRSTNAME", ConvertToIOSFormat(row["RFIRSTN"], "NOTNNULL_STRING"));
				WriteElement(xml, "LASTNAME", ConvertToIOSFormat(row["RLASTN"], "NOTNNULL_STRING"));

				// The pairing is deleted as soon as the device is told to delete, so
				// MakeLocalActions saves that removal with the other changes.
				DataRow[] syncResRow = dtSyncRes.Select("RID='" + EscapeFilterValue(row["RID"]) + "'");
				if (syncResRow.Length > 0)
				{
					syncResRow[0].Delete();
				}
			}
			else if (action == "new" || action == "update")
			{
				if (action == "new")
				{
					WriteElement(xml, "CONTACT_GARTAREL_ID", row["LID"]);
					// A sync-result row for a contact sent as new stays unconfirmed, with no RID,
					// until SyncOk receives the id the device assigned.
					DataRow drSyncRes = dtSyncRes.NewRow();
					drSyncRes["RTYPE"] = "IOS";
					drSyncRes["LID"] = row["LID"];
					drSyncRes["RHOST"] = Request["remoteHost"];
					drSyncRes["FOLDEROID"] = this.syncFolder;
					drSyncRes["CONFIRMED"] = 0;
					drSyncRes["HASHVAL"] = row["LHASH"];
					dtSyncRes.Rows.Add(drSyncRes);
				}
				else if (action == "update")
				{
					WriteElement(xml, "CONTACT_ID", row["RID"]);

					DataRow[] dr = dtSyncRes.Select("RID='" + EscapeFilterValue(row["RID"]) + "'");
					if (dr.Length > 0)
					{
						// Storing the local hash as agreed means the contact will not be sent
						// again unless it changes locally.
						dr[0]["HASHVAL"] = row["LHASH"];
					}
				}

				WriteElement(xml, "FIRSTNAME", ConvertToIOSFormat(row["LFIRSTN"], "NOTNNULL_STRING"));
				WriteElement(xml, "LASTNAME", ConvertToIOSFormat(row["LLASTN"], "NOTNNULL_STRING"));
				WriteElement(xml, "BIRTHDAY", ConvertToIOSFormat(row["LBIRTH"], "UNIX_TIMESTAMP"));
				WriteElement(xml, "COMPANY", ConvertToIOSFormat(row["LCOMPANY"], "NOTNNULL_STRING"));
				WriteElement(xml, "DEPARTMENT", ConvertToIOSFormat(row["LDEPART"], "NOTNNULL_STRING"));
				WriteElement(xml, "JOBTITLE", ConvertToIOSFormat(row["LJOB"], "NOTNNULL_STRING"));
				WriteElement(xml, "HOMEPAGE", ConvertToIOSFormat(row["LWWW"], "NOTNNULL_STRING"));
				WriteElement(xml, "P_MOBILE", ConvertToIOSFormat(row["LP_MOB"], "NOTNNULL_STRING"));
				WriteElement(xml, "P_WORK", ConvertToIOSFormat(row["LP_WORK"], "NOTNNULL_STRING"));
				WriteElement(xml, "P_HOME", ConvertToIOSFormat(row["LP_HOME"], "NOTNNULL_STRING"));
				WriteElement(xml, "P_MAIN", ConvertToIOSFormat(row["LP_MAIN"], "NOTNNULL_STRING"));
				WriteElement(xml, "PAGER", ConvertToIOSFormat(row["LP_PAGER"], "NOTNNULL_STRING"));
				WriteElement(xml, "P_OTHER", ConvertToIOSFormat(row["LP_OTHER"], "NOTNNULL_STRING"));
				WriteElement(xml, "F_WORK", ConvertToIOSFormat(row["LF_WORK"], "NOTNNULL_STRING"));
				WriteElement(xml, "F_HOME", ConvertToIOSFormat(row["LF_HOME"], "NOTNNULL_STRING"));
				WriteElement(xml, "E_WORK", ConvertToIOSFormat(row["LEMAIL1"], "NOTNNULL_STRING"));
				WriteElement(xml, "E_HOME", ConvertToIOSFormat(row["LEMAIL2"], "NOTNNULL_STRING"));
				WriteElement(xml, "E_OTHER", ConvertToIOSFormat(row["LEMAIL3"], "NOTNNULL_STRING"));
				WriteElement(xml, "CONTACT_NOTES", ConvertToIOSFormat(row["LDESC"], "NOTNULL_UNIXNEWLINE"));

				// Both the private and business ADDRESS elements are always written, with empty
				// strings for missing fields.
				xml.WriteStartElement("ADDRESSES");

				xml.WriteStartElement("ADDRESS");
				WriteElement(xml, "ADR_TYPE", "priv");
				WriteElement(xml, "STREET", ConvertToIOSFormat(row["LAP_STREET"], "NOTNNULL_STRING"));
				WriteElement(xml, "ZIP", ConvertToIOSFormat(row["LAP_ZIP"], "NOTNNULL_STRING"));
				WriteElement(xml, "CITY", ConvertToIOSFormat(row["LAP_CITY"], "NOTNNULL_STRING"));
				WriteElement(xml, "COUNTRY", ConvertToIOSFormat(row["LAP_COUNTRY"], "NOTNNULL_STRING"));
				xml.WriteEndElement();

				xml.WriteStartElement("ADDRESS");
				WriteElement(xml, "ADR_TYPE", "bus");
				WriteElement(xml, "STREET", ConvertToIOSFormat(row["LAB_STREET"], "NOTNNULL_STRING"));
				WriteElement(xml, "ZIP", ConvertToIOSFormat(row["LAB_ZIP"], "NOTNNULL_STRING"));
				WriteElement(xml, "CITY", ConvertToIOSFormat(row["LAB_CITY"], "NOTNNULL_STRING"));
				WriteElement(xml, "COUNTRY", ConvertToIOSFormat(row["LAB_COUNTRY"], "NOTNNULL_STRING"));
				xml.WriteEndElement();

				xml.WriteEndElement();
			}

			xml.WriteEndElement();
		}

		/// <summary>
		/// Fills one compare row per contact in three passes: stored pairings, device contacts
		/// matched on RID, and local contacts matched on LID. E.g. pairing (L1,R1) plus device R1
		/// plus local L1 gives one row with HASHVAL, RHASH and LHASH. Device-only R2 gives a row
		/// with only RID; local-only L3 gives one with only LID. The local tables are returned
		/// through the out parameters for MakeLocalActions to edit.
		/// </summary>
		private DataTable BuildCompareTable(out DataTable dtlSynchronizable, out DataTable dtlFolderItem, out DataTable dtlFolderContactItem, out DataTable dtlContact2Folder, out DataTable dtlPhoneNumbers)
		{
			DataTable dtCompare = new DataTable("COMPARE_CONTACT");

			dtCompare.Columns.Add("RID", typeof(string));
			dtCompare.Columns.Add("LID", typeof(string));
			dtCompare.Columns.Add("RHOST", typeof(string));
			dtCompare.Columns.Add("RHASH", typeof(string));
			dtCompare.Columns.Add("LHASH", typeof(string));
			dtCompare.Columns.Add("HASHVAL", typeof(string));
			// Tracks pairing rows not yet matched by either side; any still listed at the end are
			// removed from the compare table.
			List<DataRow> rowsForCleanup = new List<DataRow>();

			// stored sync results
			dtSyncRes = localDB.GetSyncRes(Request["remoteHost"], "CONTACT", syncFolder).Tables[0];
			foreach (DataRow dr in dtSyncRes.Rows)
			{
				DataRow newRow = dtCompare.NewRow();
				newRow["RHOST"] = dr["RHOST"];
				newRow["RID"] = dr["RID"];
				newRow["LID"] = dr["LID"];
				newRow["HASHVAL"] = dr["HASHVAL"];
				dtCompare.Rows.Add(newRow);
				rowsForCleanup.Add(newRow);
			}

			// the device's contacts
			int contactCount = Convert.ToInt32(Request["contactCount"]);

			// The R columns are added only now, after the pairing rows exist, so those rows get
			// DBNull in every device column.
			AppendColumns(dtCompare, colNamesRemote2Sync.Values);
			for (int i = 0; i < contactCount; i++)
			{
				string contactStr = Request["contact_" + i];
				string[] contact = contactStr.Split(splitterValue, StringSplitOptions.RemoveEmptyEntries);

				string rId = GetRemoteId(contact);
				DataRow row = null;
				bool rowAlreadyExists = false;
				DataRow[] existingRows = dtCompare.Select("RID='" + EscapeFilterValue(rId) + "'");
				if (existingRows.Length == 0)
				{
					row = dtCompare.NewRow();
				}
				else if (existingRows.Length == 1)
				{
					row = existingRows[0];
					rowAlreadyExists = true;
					rowsForCleanup.Remove(existingRows[0]);
				}
				// Every property is URL-decoded before splitting, so the separators are recognised
				// only after decoding.
				foreach (string property in contact)
				{
					string decodedProperty = HttpUtility.UrlDecode(property);
					string[] nameValue = decodedProperty.Split(splitterProperty, StringSplitOptions.None);
					if (nameValue[0] == "adr")
					{
						string[] adrs = nameValue[1].Split(splitterInnerItem, StringSplitOptions.None);
						foreach (string adr in adrs)
						{
							string[] adrProperties = adr.Split(splitterInnerProperty, StringSplitOptions.RemoveEmptyEntries);
							for (int j = 0; j < adrProperties.Length; j++)
							{
								string[] adrNameValue = adrProperties[j].Split(splitterInnerValue, StringSplitOptions.None);
								// Address type entries are skipped; the street, zip, city and
								// country fields carry their own names (e.g. "ap_city"), which say
								// which address they belong to.
								if (!adrNameValue[0].StartsWith("adrTyp"))
								{
									SetRemoteValue(row, adrNameValue[0], adrNameValue[1]);
								}
							}
						}
					}
					else
					{
						SetRemoteValue(row, nameValue[0], nameValue[1]);
					}
				}

				row["RHOST"] = Request["remoteHost"];
				// The device hash is computed only after all fields are set, and it includes the
				// converted values.
				row["RHASH"] = hash.GetIphoneContactRowHash(row);
				if (!rowAlreadyExists)
				{
					dtCompare.Rows.Add(row);
				}
			}

			// Gartarel's contacts
			DataTable dtLocalContacts = localDB.GetContactTable_ByFolder(syncFolder, fCharLastName, out dtlSynchronizable, out dtlFolderItem, out dtlFolderContactItem, out dtlContact2Folder, out dtlPhoneNumbers);
			AppendColumns(dtCompare, colNamesLocal2Sync.Values);
			foreach (DataRow dr in dtLocalContacts.Rows)
			{
				// Contacts marked by GCRecord are left out, so a paired contact that was deleted
				// locally keeps LHASH null and becomes a device delete.
				if (dr["GCRecord"] == DBNull.Value)
				{
					string lId = dr["OID"] + "";
					DataRow row = null;
					bool rowAlreadyExists = false;
					DataRow[] existingRows = dtCompare.Select("LID='" + lId + "'");
					if (existingRows.Length == 0)
					{
						row = dtCompare.NewRow();
					}
					else if (existingRows.Length == 1)
					{
						row = existingRows[0];
						rowAlreadyExists = true;
						rowsForCleanup.Remove(existingRows[0]);
					}
					foreach (DataColumn column in dr.Table.Columns)
					{
						string colName = column.ColumnName;
						if (colNamesLocal2Sync.ContainsKey(colName))
						{
							if (convertibleColTypesLocal.ContainsKey(colName))
							{
								row[colNamesLocal2Sync[colName]] = ConvertToSyncFormat(dr[column], convertibleColTypesLocal[colName]);
							}
							else
							{
								row[colNamesLocal2Sync[colName]] = dr[column];
							}
						}
					}

					row["RHOST"] = Request["remoteHost"];
					row["LHASH"] = hash.GetLocalContactRowHash(row);
					if (!rowAlreadyExists)
					{
						dtCompare.Rows.Add(row);
					}
				}
			}
			// Removal happens after both passes, so a pairing matched by either side survives.
			foreach (DataRow row in rowsForCleanup)
			{
				dtCompare.Rows.Remove(row);
			}
			return dtCompare;
		}

		/// <summary>
		/// Converted fields go through ConvertToSyncFormat. A name missing from colNamesRemote2Sync
		/// throws KeyNotFoundException from the dictionary.
		/// </summary>
		private void SetRemoteValue(DataRow row, string name, string value)
		{
			if (convertibleColTypesRemote.ContainsKey(name))
			{
				row[colNamesRemote2Sync[name]] = ConvertToSyncFormat(value, convertibleColTypesRemote[name]);
			}
			else
			{
				row[colNamesRemote2Sync[name]] = value;
			}
		}

		/// <summary>
		/// Adds only missing columns, all typed string, so calling it again with the same names
		/// changes nothing.
		/// </summary>
		private static void AppendColumns(DataTable dtCompare, IEnumerable<string> columns)
		{
			foreach (string column in columns)
			{
				if (!dtCompare.Columns.Contains(column))
				{
					dtCompare.Columns.Add(column, typeof(string));
				}
			}
		}

		/// <summary>
		/// Returns the value of the first "id" property, or null when the contact has none.
		/// </summary>
		private static string GetRemoteId(string[] apptProps)
		{
			foreach (string property in apptProps)
			{
				string[] nameVal = HttpUtility.UrlDecode(property).Split(splitterProperty, StringSplitOptions.None);
				if (nameVal[0] == "id")
				{
					return nameVal[1];
				}
			}
			return null;
		}

		/// <summary>
		/// Doubles single quotes for DataTable.Select literals, e.g. "a'b" becomes "a''b". A null
		/// value becomes the empty string.
		/// </summary>
		private static string EscapeFilterValue(object value)
		{
			return (value + "").Replace("'", "''");
		}

		#endregion

		#region value formats

		// Sync format: the form both sides are compared in. Dates are "yyyy-MM-dd HH:mm:ss" text,
		// notes use CRLF line breaks as Gartarel stores them. The device sends dates as seconds
		// since 1970 (UTC) and notes with LF line breaks.
		private const string SyncDateFormat = "yyyy-MM-dd HH:mm:ss";

		/// <summary>
		/// Null and DBNull become DBNull. UNIX_TIMESTAMP turns seconds into local time text, e.g.
		/// "0" gives "1970-01-01 01:00:00" in a UTC+1 zone; non-numeric input gives DBNull.
		/// UNIX_NEWLINE first collapses CRLF to LF, so "a\r\nb\nc" becomes "a\r\nb\r\nc" without
		/// doubling any CR.
		/// </summary>
		private static object ConvertToSyncFormat(object value, string type)
		{
			if (value == null || value == DBNull.Value)
				return DBNull.Value;
			if (type == "DateTime")
				return ((DateTime)value).ToString(SyncDateFormat, CultureInfo.InvariantCulture);
			string text = value + "";
			if (type == "UNIX_TIMESTAMP")
			{
				long seconds;
				if (!long.TryParse(text, out seconds))
					return DBNull.Value;
				return DateTimeOffset.FromUnixTimeSeconds(seconds).LocalDateTime.ToString(SyncDateFormat, CultureInfo.InvariantCulture);
			}
			if (type == "UNIX_NEWLINE")
				return text.Replace("\r\n", "\n").Replace("\n", "\r\n");
			return text;
		}

		/// <summary>
		/// Accepts only the exact sync date format; anything else, including empty, returns
		/// DateTime.MinValue as the no-date marker.
		/// </summary>
		private static DateTime ConvertToLocalFormat(object syncValue)
		{
			DateTime result;
			if (DateTime.TryParseExact(syncValue + "", SyncDateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out result))
				return result;
			return DateTime.MinValue;
		}

		/// <summary>
		/// Null and DBNull become "". NOTNULL_UNIXNEWLINE turns CRLF into LF. UNIX_TIMESTAMP
		/// reverses the sync conversion, e.g. "1970-01-01 01:00:00" in a UTC+1 zone gives "0", and
		/// unparsable text gives "". Any other type returns the text unchanged.
		/// </summary>
		private static object ConvertToIOSFormat(object value, string type)
		{
			string text = value == null || value == DBNull.Value ? "" : value + "";
			if (type == "NOTNULL_UNIXNEWLINE")
				return text.Replace("\r\n", "\n");
			if (type == "UNIX_TIMESTAMP")
			{
				DateTime date = ConvertToLocalFormat(text);
				return date == DateTime.MinValue ? "" : new DateTimeOffset(DateTime.SpecifyKind(date, DateTimeKind.Local)).ToUnixTimeSeconds().ToString(CultureInfo.InvariantCulture);
			}
			return text;
		}

		#endregion
	}
}
