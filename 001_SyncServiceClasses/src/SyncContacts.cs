/*
 * Reconciles a device's contact list, posted as form fields, with the contacts of one local
 * folder, and returns an XML reply that lists what the device must change and what the server
 * changed. Sync builds one compare table that joins the stored sync-result rows (local id, device
 * id, last agreed hash) with the parsed device contacts and the local folder rows, hashing each
 * side. BuildRemoteActions turns hash differences into device actions, and MakeLocalActions
 * applies the other direction to the local tables and appends its own nodes to the same reply. The
 * sync-result table dtSyncRes is shared: BuildCompareTable loads it, both action builders edit it,
 * and only MakeLocalActions saves it, so the three must run in that order. Contacts sent to the
 * device as new stay unconfirmed until SyncOk, on a later request, stores the device ids reported
 * back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Xml;
using System.Data;
using System.IO;

using GoogleSyncService;

namespace SyncService.Classes
{
	/// <summary>
	/// One instance serves one request. The constructor reads and checks the request, and the
	/// fields below carry the compare and sync-result state between the phases of Sync.
	/// </summary>
	public class SyncContacts
	{

		#region Properties

		private LocalDB localDB;
		private Hash hash;
		private ValueConverter valueConverter;

		/// <summary>
		/// Sync-result rows for this remote host, folder and the CONTACT type. Each links a local
		/// id (LID) to a device id (RID) with the hash HASHVAL that both sides last matched and a
		/// CONFIRMED flag. BuildCompareTable or SyncOk loads it, and both action builders edit it.
		/// </summary>
		private DataTable dtSyncRes;

		/// <summary>
		/// Folder id from the request; it selects the local contacts and is written into new folder
		/// links and sync-result rows.
		/// </summary>
		string syncFolder;
		/// <summary>
		/// Object type table loaded once in the constructor; MakeLocalActions reads the type ids of
		/// contacts and phone numbers from it.
		/// </summary>
		DataTable dtObjectTypes;

		HttpRequest Request;
		string userId;
		/// <summary>
		/// Passed to GetContactTable_ByFolder to narrow the local contacts; null when the request
		/// sends "noLastName" or the command is not SYNC_CONTACTS.
		/// </summary>
		string fCharLastName;

		XmlLogger logger;

		/// <summary>
		/// Trace document loaded from filename when loggergoon is not "1"; every trace write
		/// selects a fixed XPath node in it, so those nodes must already exist in the file.
		/// </summary>
		XmlDocument doc;

		/// <summary>
		/// Set while the compare table is built and only used in trace output.
		/// </summary>
		string rHost;

		/// <summary>
		/// "1" traces through the streaming logger; any other value traces into the file at
		/// filename, and "0" also renames that file after a full run.
		/// </summary>
		string loggergoon;

		string filename;

		string allActions;

		/// <summary>
		/// Above 5 adds the f_hom / RF_HOME / LF_HOME / F_HOME field to every map, to the phone
		/// handling and to the reply.
		/// </summary>
		int bbversion;

		/// <summary>
		/// Column-name maps. R-prefixed compare columns pair with the device's short property
		/// names, and L-prefixed compare columns pair with local table columns. BuildCompareTable
		/// reads the Remote2Sync and Local2Sync maps; each map must stay the mirror of its partner
		/// when a field is added.
		/// </summary>
		private Dictionary<string, string> colNamesSync2Remote = null;
		private Dictionary<string, string> colNamesRemote2Sync = null;
		private Dictionary<string, string> colNamesSync2Local = null;
		private Dictionary<string, string> colNamesLocal2Sync = null;
		/// <summary>
		/// Device properties that need ValueConverter.ConvertToSyncFormat before storage, with the
		/// type key passed to it; all other properties are stored as sent.
		/// </summary>
		private Dictionary<string, string> convertibleColTypesRemote = null;
		private Dictionary<string, string> convertibleColTypesLocal = null;
		/// <summary>
		/// Delimiters of the posted contact format, from the outside in: {--} separates the
		/// properties of one contact, {__} separates a property's name from its value, {&lt;--&gt;}
		/// separates addresses, {&gt;&lt;} separates the properties of one address, and {==}
		/// separates an address property's name from its value.
		/// </summary>
		private static string[] splitterValue = new[] { "{--}" };
		private static string[] splitterProperty = new[] { "{__}" };
		private static string[] splitterInnerItem = new[] { "{<-->}" };
		private static string[] splitterInnerProperty = new[] { "{><}" };
		private static string[] splitterInnerValue = new[] { "{==}" };
		/// <summary>
		/// Uses the same token as splitterInnerValue; SyncOk splits each "lid{==}rid" mapping with
		/// it.
		/// </summary>
		private static string[] splitterIds = new[] { "{==}" };

		#endregion

		/// <summary>
		/// Validates the request before loading anything, so a bad request fails with
		/// ArgumentException and no table is read or written.
		/// </summary>
		public SyncContacts(LocalDB p_localDB, HttpRequest p_request, string p_userId, XmlLogger logger, string loggergoon, string filename, int bbversion)
		{

			localDB = p_localDB;
			Request = p_request;
			userId = p_userId;
			this.logger = logger;
			this.loggergoon = loggergoon;
			this.filename = filename;
			this.bbversion = bbversion;

			if (string.IsNullOrEmpty(Request["contactCount"]))
			{
				throw new ArgumentException("No 'contactCount'");
			}

			if (string.IsNullOrEmpty(Request["folderId"]))
			{
				throw new ArgumentException("No 'folderId' specified");
			}

			if (string.IsNullOrEmpty(Request["version"]))
			{
				throw new ArgumentException("No 'version' specified");
			}

			// The version is compared as an exact string, so only "1" passes; the message repeats
			// the value received.
			if (Request["version"] != "1")
			{
				throw new ArgumentException("Sync protocol version mismatch. iGartarel is " + Request["version"] + ", Gartarel is 1");
			}

			string command = Request["command"];
			syncFolder = Request["folderId"];
			// firstCharOfLastname is read only for SYNC_CONTACTS, so for any other command the
			// local query gets null, the same as for "noLastName".
			if (command == "SYNC_CONTACTS")
			{
				fCharLastName = Request["firstCharOfLastname"];
				if (fCharLastName == "noLastName")
				{
					fCharLastName = null;
				}
			}

			// The maps are built per instance because bbversion changes what they hold;
			// Dictionary.Add throws on a duplicate key, so each name may appear once.
			colNamesSync2Remote = new Dictionary<string, string>();
			colNamesSync2Remote.Add("RID", "id");
			colNamesSync2Remote.Add("RFIRSTN", "fn");
			colNamesSync2Remote.Add("RLASTN", "ln");
			colNamesSync2Remote.Add("RBIRTH", "birth");
			colNamesSync2Remote.Add("RCOMPANY", "comp");
			colNamesSync2Remote.Add("RJOB", "job");
			// The device's p_mob value lands in RP_OTHER, which MakeLocalActions stores as phone
			// type "7"; outbound, the mobile value is read from LP_MOB.
			colNamesSync2Remote.Add("RP_OTHER", "p_mob");
			colNamesSync2Remote.Add("RP_WORK", "p_wor");
			colNamesSync2Remote.Add("RP_HOME", "p_hom");
			colNamesSync2Remote.Add("RP_MAIN", "p_mai");
			// With bbversion 5 or lower no f_hom entry exists, and a posted f_hom property would
			// throw KeyNotFoundException when BuildCompareTable looks it up.
			if (bbversion > 5) { colNamesSync2Remote.Add("RF_HOME", "f_hom"); }
			colNamesSync2Remote.Add("RF_WORK", "f_wor");
			colNamesSync2Remote.Add("RP_PAGER", "p_pag");
			colNamesSync2Remote.Add("RAP_STREET", "ap_strt");
			colNamesSync2Remote.Add("RAP_ZIP", "ap_zip");
			colNamesSync2Remote.Add("RAP_CITY", "ap_city");
			colNamesSync2Remote.Add("RAP_COUNTRY", "ap_cntr");
			colNamesSync2Remote.Add("RAB_STREET", "ab_strt");
			colNamesSync2Remote.Add("RAB_ZIP", "ab_zip");
			colNamesSync2Remote.Add("RAB_CITY", "ab_city");
			colNamesSync2Remote.Add("RAB_COUNTRY", "ab_cntr");
			colNamesSync2Remote.Add("REMAIL1", "e_wor");
			colNamesSync2Remote.Add("REMAIL2", "e_hom");
			colNamesSync2Remote.Add("REMAIL3", "e_oth");
			colNamesSync2Remote.Add("RDESC", "note");
			colNamesSync2Remote.Add("RWWW", "www");

			colNamesRemote2Sync = new Dictionary<string, string>();
			colNamesRemote2Sync.Add("id", "RID");
			colNamesRemote2Sync.Add("fn", "RFIRSTN");
			colNamesRemote2Sync.Add("ln", "RLASTN");
			colNamesRemote2Sync.Add("birth", "RBIRTH");
			colNamesRemote2Sync.Add("comp", "RCOMPANY");
			colNamesRemote2Sync.Add("job", "RJOB");
			colNamesRemote2Sync.Add("p_mob", "RP_OTHER");
			colNamesRemote2Sync.Add("p_wor", "RP_WORK");
			colNamesRemote2Sync.Add("p_hom", "RP_HOME");
			colNamesRemote2Sync.Add("p_mai", "RP_MAIN");
			if (bbversion > 5) { colNamesRemote2Sync.Add("f_hom", "RF_HOME"); }
			colNamesRemote2Sync.Add("f_wor", "RF_WORK");
			colNamesRemote2Sync.Add("p_pag", "RP_PAGER");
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

			// GCRecord is mapped too, but BuildCompareTable only copies local rows whose GCRecord
			// is null, so LGCRECORD stays empty in the compare table.
			colNamesSync2Local = new Dictionary<string, string>();
			colNamesSync2Local.Add("LID", "OID");
			colNamesSync2Local.Add("LFIRSTN", "Firstname");
			colNamesSync2Local.Add("LLASTN", "Lastname");
			colNamesSync2Local.Add("LBIRTH", "Birthday");
			colNamesSync2Local.Add("LCOMPANY", "CompanyName");
			colNamesSync2Local.Add("LJOB", "JobTitle");
			colNamesSync2Local.Add("LP_MOB", "P_MOB");
			colNamesSync2Local.Add("LP_WORK", "P_WORK");
			colNamesSync2Local.Add("LP_HOME", "P_HOME");
			colNamesSync2Local.Add("LP_MAIN", "P_MAIN");
			if (bbversion > 5) { colNamesSync2Local.Add("LF_HOME", "F_HOME"); }
			colNamesSync2Local.Add("LF_WORK", "F_WORK");
			colNamesSync2Local.Add("LP_PAGER", "P_PAGER");
			colNamesSync2Local.Add("LAP_STREET", "HomeAddressStreet");
			colNamesSync2Local.Add("LAP_ZIP", "HomeAddressPostalCode");
			colNamesSync2Local.Add("LAP_CITY", "HomeAddressCity");
			colNamesSync2Local.Add("LAP_COUNTRY", "HomeAddressCountry");
			colNamesSync2Local.Add("LAB_STREET", "BusinessAddressStreet");
			colNamesSync2Local.Add("LAB_ZIP", "BusinessAddressPostalCode");
			colNamesSync2Local.Add("LAB_CITY", "BusinessAddressCity");
			colNamesSync2Local.Add("LAB_COUNTRY", "BusinessAddressCountry");
			colNamesSync2Local.Add("LEMAIL1", "Email1Address");
			colNamesSync2Local.Add("LEMAIL2", "Email2Address");
			colNamesSync2Local.Add("LEMAIL3", "Email3Address");
			colNamesSync2Local.Add("LDESC", "Description");
			colNamesSync2Local.Add("LWWW", "WebPage");
			colNamesSync2Local.Add("LGCRECORD", "GCRecord");

			colNamesLocal2Sync = new Dictionary<string, string>();
			colNamesLocal2Sync.Add("OID", "LID");
			colNamesLocal2Sync.Add("Firstname", "LFIRSTN");
			colNamesLocal2Sync.Add("Lastname", "LLASTN");
			colNamesLocal2Sync.Add("Birthday", "LBIRTH");
			colNamesLocal2Sync.Add("CompanyName", "LCOMPANY");
			colNamesLocal2Sync.Add("JobTitle", "LJOB");
			colNamesLocal2Sync.Add("P_MOB", "LP_MOB");
			colNamesLocal2Sync.Add("P_WORK", "LP_WORK");
			colNamesLocal2Sync.Add("P_HOME", "LP_HOME");
			colNamesLocal2Sync.Add("P_MAIN", "LP_MAIN");
			if (bbversion > 5) { colNamesLocal2Sync.Add("F_HOME", "LF_HOME"); }
			colNamesLocal2Sync.Add("F_WORK", "LF_WORK");
			colNamesLocal2Sync.Add("P_PAGER", "LP_PAGER");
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
			colNamesLocal2Sync.Add("GCRecord", "LGCRECORD");

			// Birthday is the only local column converted before it enters the compare table.
			convertibleColTypesLocal = new Dictionary<string, string>();
			convertibleColTypesLocal.Add("Birthday", "DateTime");

			hash = new Hash();
			valueConverter = new ValueConverter();

			// Loaded once here; MakeLocalActions expects rows with TypeName BLL.FolderContactItem
			// and BLL.PhoneNumber.
			dtObjectTypes = localDB.GetObjectTypesTable();

		}

		#region public methods

		/// <summary>
		/// Both branches run the same three phases in the same order and differ only in tracing.
		/// File mode saves the trace after each phase, so the file keeps whatever was traced before
		/// a later phase throws. Logger mode wraps each phase in a named element. The return value
		/// is the reply document with both remote and local actions.
		/// </summary>
		public string Sync()
		{
			if (!loggergoon.Equals("1"))
			{
				doc = new XmlDocument();

				// The file must exist and contain the BuildCompareTable (with SyncRes_Contacts,
				// RemoteInput, LocalInput, dtCompare), makeRemoteActions and makeLocalActions
				// nodes under /Sync/SyncContacts/ContactsFolder; AppendChild on a missing node
				// fails.
				doc.Load(filename);

				DataTable dtlSynchronizable;
				DataTable dtlFolderItem;
				DataTable dtlFolderContactItem;
				DataTable dtlContact2Folder;
				DataTable dtlPhoneNumbers;

				// Must come first: it loads dtSyncRes and hands back the local tables that
				// MakeLocalActions writes into.
				DataTable dtCompare = BuildCompareTable(out dtlSynchronizable,
									  out dtlFolderItem,
									  out dtlFolderContactItem,
									  out dtlContact2Folder,
									  out dtlPhoneNumbers);

				doc.Save(filename);
				{
					// Dumps each compare row as a dtCompareRow element with one child per column
					// named after the column; DBNull values become empty text.
					foreach (DataRow dr in dtCompare.Rows)
					{
						XmlNode dtCompareNode = doc.SelectSingleNode("/Sync/SyncContacts/ContactsFolder/BuildCompareTable/dtCompare");
						XmlNode dtCompareRow = doc.CreateElement("dtCompareRow");
						dtCompareNode.AppendChild(dtCompareRow);

						for (int i = 0; i < dr.ItemArray.Count(); i++)
						{
							XmlNode dtCompareRow2 = doc.SelectSingleNode("/Sync/SyncContacts/ContactsFolder/BuildCompareTable/dtCompare");
							dtCompareRow2.LastChild.AppendChild(doc.CreateElement(dtCompare.Columns[i].ColumnName)).InnerText = dr.ItemArray[i] + "";
						}
					}

					doc.Save(filename);
					{
						// Runs before MakeLocalActions because the sync-result rows it adds,
						// updates or deletes are saved only by the SaveSyncRes call at the end of
						// MakeLocalActions.
						string actions = BuildRemoteActions(dtCompare);
						doc.Save(filename);
						{
							XmlDocument Actionsdoc = new XmlDocument();

							// The reply is parsed back into a document so MakeLocalActions can
							// append CONTACT_SERVER nodes under the same root; allActions is that
							// combined document.
							Actionsdoc.LoadXml(actions);

							XmlNode root = Actionsdoc.SelectSingleNode("/BBCONTACTSYNC");

							MakeLocalActions(dtCompare,
											 dtlSynchronizable,
											 dtlFolderItem,
											 dtlFolderContactItem,
											 dtlContact2Folder,
											 dtlPhoneNumbers, root);

							allActions = Actionsdoc.OuterXml;

						}
						// Reached only when no phase threw; with "0" the file moves from its
						// _working.xml name to the plain .xml name, and any other value leaves it
						// under the working name.
						if (loggergoon.Equals("0"))
						{
							doc.Save(filename);
							File.Move(filename, filename.Replace("_working.xml", ".xml"));
						}
						else { doc.Save(filename); }
						return allActions;
					}
				}
			}
			else
			{
				// Same phases as above, traced into the streaming logger instead of the file.
				logger.WriteStartElement("BuildCompareTable");
				{
					DataTable dtlSynchronizable;
					DataTable dtlFolderItem;
					DataTable dtlFolderContactItem;
					DataTable dtlContact2Folder;
					DataTable dtlPhoneNumbers;

					DataTable dtCompare = BuildCompareTable(out dtlSynchronizable,
									  out dtlFolderItem,
									  out dtlFolderContactItem,
									  out dtlContact2Folder,
									  out dtlPhoneNumbers);
					logger.writedtCompare(dtCompare);
					logger.WriteEndElement();
					logger.WriteStartElement("makeRemoteActions");
					{
						string actions = BuildRemoteActions(dtCompare);
						logger.WriteEndElement();
						{

							XmlDocument Actionsdoc = new XmlDocument();

							Actionsdoc.LoadXml(actions);
							XmlNode root = Actionsdoc.SelectSingleNode("/BBCONTACTSYNC");

							logger.WriteStartElement("makeLocalActions");
							MakeLocalActions(dtCompare,
											 dtlSynchronizable,
											 dtlFolderItem,
											 dtlFolderContactItem,
											 dtlContact2Folder,
											 dtlPhoneNumbers,
											 root);
							logger.WriteEndElement();
							allActions = Actionsdoc.OuterXml;
							return allActions;
						}
					}
				}
			}
		}

		public void SyncOk()
		{
			// Runs on a later request after the device has stored the new contacts, so remoteHost
			// and folderId must match the earlier Sync. Here contactCount counts the mapping_i
			// fields, each "lid{==}rid". Example: "abc{==}17" sets RID 17 and CONFIRMED 1 on the
			// row with LID abc. A LID with no row is ignored, and a mapping with fewer than two
			// parts throws IndexOutOfRangeException.
			dtSyncRes = localDB.GetSyncRes(Request["remoteHost"], "CONTACT", syncFolder).Tables[0];
			int contactCount = Convert.ToInt32(Request["contactCount"]);
			for (int i = 0; i < contactCount; i++)
			{
				string mapping = Request["mapping_" + i];
				string[] values = mapping.Split(splitterIds, StringSplitOptions.RemoveEmptyEntries);
				string lId = values[0];
				string rId = values[1];
				// Perform update.
				DataRow[] rows = dtSyncRes.Select("LID = '" + EscapeFilterValue(lId) + "'");
				if (rows.Length > 0)
				{
					rows[0]["RID"] = rId;
					rows[0]["CONFIRMED"] = 1;
				}
			}

			// Saves the whole DataSet, not only the changed rows.
			localDB.SaveSyncRes(dtSyncRes.DataSet, "CONTACT");
		}

		#endregion

		#region private methods

		/// <summary>
		/// Walks the compare rows, decides per row what the device changed, and writes that into
		/// the local tables passed in, plus one CONTACT_SERVER node per action under root. At the
		/// end it saves the local tables and every pending sync-result change, including those
		/// BuildRemoteActions made.
		/// </summary>
		private void MakeLocalActions(
			DataTable dtCompare,
			DataTable dtlSynchronizable,
			DataTable dtlFolderItem,
			DataTable dtlFolderContactItem,
			DataTable dtlContact2Folder,
			DataTable dtlPhoneNumber, XmlNode root)
		{
			// Select(...)[0] throws IndexOutOfRangeException if the type row is missing, and the
			// (int) unboxing requires an Int32 OID column.
			int contactObjectType = (int)dtObjectTypes.Select("TypeName='BLL.FolderContactItem'")[0]["OID"];
			int phoneNumberObjectType = (int)dtObjectTypes.Select("TypeName='BLL.PhoneNumber'")[0]["OID"];

			foreach (DataRow dr in dtCompare.Rows)
			{
				// DBNull + "" yields "", so the empty checks below cover both missing and null
				// ids.
				string rId = dr["RID"] + "";
				string lId = dr["LID"] + "";

				if (!loggergoon.Equals("1"))
				{
					XmlNode localcompareNode = doc.SelectSingleNode("/Sync/SyncContacts/ContactsFolder/makeLocalActions");
					XmlNode Nodecomparcecontact = doc.CreateElement("ContactLocalActionRow");
					localcompareNode.AppendChild(Nodecomparcecontact);

					localcompareNode = doc.SelectSingleNode("/Sync/SyncContacts/ContactsFolder/makeLocalActions");
					localcompareNode.LastChild.AppendChild(doc.CreateElement("RID")).InnerText = rId ?? "";
					localcompareNode.LastChild.AppendChild(doc.CreateElement("LID")).InnerText = lId ?? "";
					localcompareNode.LastChild.AppendChild(doc.CreateElement("RHASH")).InnerText = dr["RHASH"] + "";
					localcompareNode.LastChild.AppendChild(doc.CreateElement("LHASH")).InnerText = dr["LHASH"] + "";
					localcompareNode.LastChild.AppendChild(doc.CreateElement("HASHVAL")).InnerText = dr["HASHVAL"] + "";
				}
				else
				{
					logger.WriteStartElement("ContactLocalActionRow");
					logger.WriteElementString("RID", rId);
					logger.WriteElementString("LID", lId);
					logger.WriteElementString("RHASH", dr["RHASH"] + "");
					logger.WriteElementString("LHASH", dr["LHASH"] + "");
					logger.WriteElementString("HASHVAL", dr["HASHVAL"] + "");
				}

				string action = "";
				// Rules: new is a device contact with no sync-result row. delete is a sync-result
				// row whose contact the device did not post, because RHASH is only set for posted
				// contacts. update is when the device hash moved from HASHVAL while the local hash
				// still equals it. Example: HASHVAL h1, RHASH h2, LHASH h1 gives update. If LHASH
				// is h3 instead, there is no local action and BuildRemoteActions sends the local
				// version, so the local side wins when both changed.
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

				if (!loggergoon.Equals("1"))
				{
					XmlNode localcompareNode = doc.SelectSingleNode("/Sync/SyncContacts/ContactsFolder/makeLocalActions");
					localcompareNode.LastChild.AppendChild(doc.CreateElement("ACTION")).InnerText = action;
				}
				else
				{
					logger.WriteElementString("ACTION", action);
					logger.WriteEndElement();
				}

				// Only rows with an action get a CONTACT_SERVER node, so the reply lists just the
				// contacts the server changed.
				XmlElement serverItem = null;
				if (action != "")
				{
					serverItem = root.OwnerDocument.CreateElement("CONTACT_SERVER");
					root.AppendChild(serverItem);
				}

				if (action == "new")
				{
					// A fresh GUID becomes the OID shared by the Synchronizable, FolderItem and
					// FolderContactItem rows of the new contact; the folder link below gets its
					// own GUID.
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
					drFolderItem["Description"] = dr["RDESC"];
					drFolderItem["Label"] = 0;
					drFolderItem["UPDATE_ORIGINATOR_ID"] = 0;
					dtlFolderItem.Rows.Add(drFolderItem);

					DataRow drFolderContactItem = dtlFolderContactItem.NewRow();
					drFolderContactItem["OID"] = lId;
					drFolderContactItem["Firstname"] = dr["RFIRSTN"];
					drFolderContactItem["Lastname"] = dr["RLASTN"];
					// The converter's result is unboxed as DateTime; DateTime.MinValue means no
					// birthday and is stored as DBNull.
					object birthday = valueConverter.ConvertToLocalFormat(dr["RBIRTH"], "DateTime");
					if ((DateTime)birthday == DateTime.MinValue)
					{
						drFolderContactItem["Birthday"] = DBNull.Value;
					}
					else
					{
						drFolderContactItem["Birthday"] = birthday;
					}
					drFolderContactItem["CompanyName"] = dr["RCOMPANY"];
					drFolderContactItem["JobTitle"] = dr["RJOB"];
					drFolderContactItem["WebPage"] = dr["RWWW"];
					drFolderContactItem["HomeAddressStreet"] = dr["RAP_STREET"];
					drFolderContactItem["HomeAddressPostalCode"] = dr["RAP_ZIP"];
					drFolderContactItem["HomeAddressCity"] = dr["RAP_CITY"];
					drFolderContactItem["HomeAddressCountry"] = dr["RAP_COUNTRY"];
					drFolderContactItem["BusinessAddressStreet"] = dr["RAB_STREET"];
					drFolderContactItem["BusinessAddressPostalCode"] = dr["RAB_ZIP"];
					drFolderContactItem["BusinessAddressCity"] = dr["RAB_CITY"];
					drFolderContactItem["BusinessAddressCountry"] = dr["RAB_COUNTRY"];
					drFolderContactItem["Email1Address"] = dr["REMAIL1"];
					drFolderContactItem["Email2Address"] = dr["REMAIL2"];
					drFolderContactItem["Email3Address"] = dr["REMAIL3"];
					drFolderContactItem["UPDATE_ORIGINATOR_ID"] = 0;
					dtlFolderContactItem.Rows.Add(drFolderContactItem);

					DataRow drContact2Folder = dtlContact2Folder.NewRow();
					drContact2Folder["OID"] = Guid.NewGuid();
					drContact2Folder["Folders"] = this.syncFolder;
					drContact2Folder["Items"] = lId;
					drContact2Folder["OptimisticLockField"] = 0;
					drContact2Folder["UPDATE_ORIGINATOR_ID"] = 0;
					dtlContact2Folder.Rows.Add(drContact2Folder);

					// Each non-empty device number creates or updates the phone row of its type
					// for this contact, and an empty one soft-deletes the existing row.
					bool changed = false;
					CheckPhoneNumber(ref changed, dr["RP_OTHER"], dtlSynchronizable, dtlPhoneNumber, lId, "7", phoneNumberObjectType);
					CheckPhoneNumber(ref changed, dr["RP_WORK"], dtlSynchronizable, dtlPhoneNumber, lId, "1", phoneNumberObjectType);
					CheckPhoneNumber(ref changed, dr["RP_HOME"], dtlSynchronizable, dtlPhoneNumber, lId, "5", phoneNumberObjectType);
					CheckPhoneNumber(ref changed, dr["RP_MAIN"], dtlSynchronizable, dtlPhoneNumber, lId, "3", phoneNumberObjectType);
					if (bbversion > 5) { CheckPhoneNumber(ref changed, dr["RF_HOME"], dtlSynchronizable, dtlPhoneNumber, lId, "8", phoneNumberObjectType); }
					CheckPhoneNumber(ref changed, dr["RF_WORK"], dtlSynchronizable, dtlPhoneNumber, lId, "4", phoneNumberObjectType);
					CheckPhoneNumber(ref changed, dr["RP_PAGER"], dtlSynchronizable, dtlPhoneNumber, lId, "10", phoneNumberObjectType);

					// lId was just generated, so this lookup normally finds nothing and a new row
					// is created; an existing row would be edited in place.
					DataRow drSyncRes = null;
					DataRow[] syncRows = dtSyncRes.Select("LID='" + lId + "'");
					if (syncRows.Length == 0)
					{
						drSyncRes = dtSyncRes.NewRow();
						drSyncRes["RTYPE"] = "BLACKBERRY";
					}
					else
					{
						drSyncRes = syncRows[0];
					}
					drSyncRes["LID"] = lId;
					drSyncRes["RID"] = rId;
					drSyncRes["HASHVAL"] = dr["RHASH"];
					// Confirmed at once because the device id is already known, and HASHVAL takes
					// the device hash so the next sync sees no change while the device copy stays
					// the same.
					drSyncRes["CONFIRMED"] = 1;
					drSyncRes["RHOST"] = Request["remoteHost"];
					drSyncRes["FOLDEROID"] = this.syncFolder;
					// A row from NewRow is Detached until added; a row found by Select is already
					// in the table.
					if (drSyncRes.RowState == DataRowState.Detached)
					{
						dtSyncRes.Rows.Add(drSyncRes);
					}

					//ANTWORT / manage


					AppendActionNodes(root.OwnerDocument, serverItem, action, rId, null, null, null);
				}
				else if (action == "update")
				{
					DateTime now = DateTime.Now;

					// The lock field is bumped only when it already holds a value; a missing
					// Synchronizable row is skipped silently.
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

					// The description lives in FolderItem and the other fields in
					// FolderContactItem; each is updated only if its row exists.
					DataRow[] folderItemRow = dtlFolderItem.Select("OID='" + lId + "'");
					if (folderItemRow.Length > 0)
					{
						folderItemRow[0]["Description"] = dr["RDESC"];
					}

					DataRow[] folderContactItemRows = dtlFolderContactItem.Select("OID='" + lId + "'");
					if (folderContactItemRows.Length > 0)
					{
						folderContactItemRows[0]["Firstname"] = dr["RFIRSTN"];
						folderContactItemRows[0]["Lastname"] = dr["RLASTN"];
						object birthday = valueConverter.ConvertToLocalFormat(dr["RBIRTH"], "DateTime");
						if ((DateTime)birthday == DateTime.MinValue)
						{
							folderContactItemRows[0]["Birthday"] = DBNull.Value;
						}
						else
						{
							folderContactItemRows[0]["Birthday"] = birthday;
						}
						folderContactItemRows[0]["CompanyName"] = dr["RCOMPANY"];
						folderContactItemRows[0]["JobTitle"] = dr["RJOB"];
						folderContactItemRows[0]["WebPage"] = dr["RWWW"];
						folderContactItemRows[0]["HomeAddressStreet"] = dr["RAP_STREET"];
						folderContactItemRows[0]["HomeAddressPostalCode"] = dr["RAP_ZIP"];
						folderContactItemRows[0]["HomeAddressCity"] = dr["RAP_CITY"];
						folderContactItemRows[0]["HomeAddressCountry"] = dr["RAP_COUNTRY"];
						folderContactItemRows[0]["BusinessAddressStreet"] = dr["RAB_STREET"];
						folderContactItemRows[0]["BusinessAddressPostalCode"] = dr["RAB_ZIP"];
						folderContactItemRows[0]["BusinessAddressCity"] = dr["RAB_CITY"];
						folderContactItemRows[0]["BusinessAddressCountry"] = dr["RAB_COUNTRY"];
						folderContactItemRows[0]["Email1Address"] = dr["REMAIL1"];
						folderContactItemRows[0]["Email2Address"] = dr["REMAIL2"];
						folderContactItemRows[0]["Email3Address"] = dr["REMAIL3"];
					}

					bool changed = false;
					CheckPhoneNumber(ref changed, dr["RP_OTHER"], dtlSynchronizable, dtlPhoneNumber, lId, "7", phoneNumberObjectType);
					CheckPhoneNumber(ref changed, dr["RP_WORK"], dtlSynchronizable, dtlPhoneNumber, lId, "1", phoneNumberObjectType);
					CheckPhoneNumber(ref changed, dr["RP_HOME"], dtlSynchronizable, dtlPhoneNumber, lId, "5", phoneNumberObjectType);
					CheckPhoneNumber(ref changed, dr["RP_MAIN"], dtlSynchronizable, dtlPhoneNumber, lId, "3", phoneNumberObjectType);
					if (bbversion > 5) { CheckPhoneNumber(ref changed, dr["RF_HOME"], dtlSynchronizable, dtlPhoneNumber, lId, "8", phoneNumberObjectType); }
					CheckPhoneNumber(ref changed, dr["RF_WORK"], dtlSynchronizable, dtlPhoneNumber, lId, "4", phoneNumberObjectType);
					CheckPhoneNumber(ref changed, dr["RP_PAGER"], dtlSynchronizable, dtlPhoneNumber, lId, "10", phoneNumberObjectType);

					// Update syncRes.
					DataRow[] syncResRows = dtSyncRes.Select("LID='" + lId + "'");
					if (syncResRows.Length > 0)
					{
						syncResRows[0]["HASHVAL"] = dr["RHASH"];
						syncResRows[0]["CONFIRMED"] = 1;
					}

					//ANTWORT / manage
					AppendActionNodes(root.OwnerDocument, serverItem, action, rId, null, null, null);
				}
				else if (action == "delete")
				{
					// The contact is marked rather than removed, and only if not already marked;
					// "333" is the same GCRecord value used for phone deletions below.
					DataRow[] syncRows = dtlSynchronizable.Select("OID='" + lId + "' AND GCRecord IS NULL");
					if (syncRows.Length > 0)
					{
						DataRow deleteRow = syncRows[0];
						deleteRow["GCRecord"] = "333";
					}

					// Dropping the sync-result row stops this pair from being matched on the next
					// sync.
					DataRow[] syncResRows = dtSyncRes.Select("LID='" + lId + "'");
					if (syncResRows.Length > 0)
					{
						syncResRows[0].Delete();
					}

					//answer
					AppendActionNodes(root.OwnerDocument, serverItem, action, rId, dr["LFIRSTN"].ToString(), dr["LLASTN"].ToString(), dr["LCOMPANY"].ToString());
				}
			}
			// Receives the whole DataSets behind the tables that this method and CheckPhoneNumber
			// edited.
			localDB.SaveContactTables(
				dtlSynchronizable.DataSet,
				dtlFolderItem.DataSet,
				dtlFolderContactItem.DataSet,
				dtlContact2Folder.DataSet,
				dtlPhoneNumber.DataSet);

			// GetChanges collects only added, modified and deleted rows, which includes the
			// sync-result edits from BuildRemoteActions and BuildRemoteNodeContact.
			localDB.SaveSyncRes(dtSyncRes.DataSet.GetChanges(), "CONTACT");
		}

		/// <summary>
		/// Always writes the action and the device id into serverItem. The name and company
		/// elements are written only when non-empty, so new and update nodes carry just those two
		/// elements.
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
		/// Keeps at most one phone row per contact and type in line with one device value, together
		/// with that phone's Synchronizable row. changed is passed by ref so each call can set it;
		/// only the first matching phone row is used.
		/// </summary>
		private void CheckPhoneNumber(ref bool changed, object number, DataTable dtlSynchronizable, DataTable dtlPhoneNumber, string contactId, string numberType, int phoneNumberObjectType)
		{
			// DBNull and null both become "", which counts as no number.
			string newNumber = number + "";
			if ((number + "") != "")
			{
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

				// The phone's Synchronizable row is handled in three cases: touched and
				// lock-bumped when something changed and it is live, revived when it was
				// soft-deleted, or created when missing.
				DataRow[] syncRows = dtlSynchronizable.Select("OID='" + phoneId + "'");
				if (syncRows.Length > 0)
				{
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
				// An empty device value soft-deletes the phone through its Synchronizable row; the
				// phone row itself stays in dtlPhoneNumber.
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
		/// Writes the reply root BBCONTACTSYNC with one CONTACT element per row where the local
		/// side changed; the trace output mirrors MakeLocalActions.
		/// </summary>
		private string BuildRemoteActions(DataTable dtCompare)
		{
			StringWriter strWriter = new StringWriter();
			XmlTextWriter xml = new XmlTextWriter(strWriter);

			xml.WriteStartDocument(false);
			xml.WriteStartElement("BBCONTACTSYNC");

			bool empty = true;

			foreach (DataRow dr in dtCompare.Rows)
			{
				string rId = dr["RID"] + "";
				string lId = dr["LID"] + "";
				if (loggergoon.Equals("1"))
				{
					logger.WriteStartElement("ContactRemoteActionRow");
					logger.WriteElementString("RID", rId);
					logger.WriteElementString("LID", lId);
					logger.WriteElementString("RHASH", dr["RHASH"] + "");
					logger.WriteElementString("LHASH", dr["LHASH"] + "");
					logger.WriteElementString("HASHVAL", dr["HASHVAL"] + "");
				}
				else
				{
					XmlNode remotecompareNode = doc.SelectSingleNode("/Sync/SyncContacts/ContactsFolder/makeRemoteActions");
					XmlNode Nodecomparecontact = doc.CreateElement("ContactRemoteActionRow");
					remotecompareNode.AppendChild(Nodecomparecontact);

					remotecompareNode = doc.SelectSingleNode("/Sync/SyncContacts/ContactsFolder/makeRemoteActions");
					remotecompareNode.LastChild.AppendChild(doc.CreateElement("RID")).InnerText = rId ?? "";
					remotecompareNode.LastChild.AppendChild(doc.CreateElement("LID")).InnerText = lId ?? "";
					remotecompareNode.LastChild.AppendChild(doc.CreateElement("RHASH")).InnerText = dr["RHASH"] + "";
					remotecompareNode.LastChild.AppendChild(doc.CreateElement("LHASH")).InnerText = dr["LHASH"] + "";
					remotecompareNode.LastChild.AppendChild(doc.CreateElement("HASHVAL")).InnerText = dr["HASHVAL"] + "";
				}

				string action = "";
				// Rules: new is a local contact with no sync-result row. delete is a sync-result
				// row whose local contact is not among the live local rows, because LHASH is only
				// set for those. update is when the local hash moved from HASHVAL and the device
				// posted this contact. Example: HASHVAL h1, LHASH h2, RHASH h1 gives update, and
				// BuildRemoteNodeContact then sets HASHVAL to h2.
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

				if (loggergoon.Equals("1"))
				{
					logger.WriteElementString("ACTION", action);
				}
				else
				{
					XmlNode remotecompareNode = doc.SelectSingleNode("/Sync/SyncContacts/ContactsFolder/makeRemoteActions");
					remotecompareNode.LastChild.AppendChild(doc.CreateElement("ACTION")).InnerText = action;
				}
				if (action != "")
				{
					BuildRemoteNodeContact(xml, action, dr);
					empty = false;
				}
				if (loggergoon.Equals("1"))
				{
					logger.WriteEndElement();
				}
			}

			// With no actions at all the reply still holds one CONTACT whose action is "empty".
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

			// Close flushes the writer so the StringWriter holds the full document before it is
			// read.
			xml.Close();

			return strWriter.ToString();
		}

		/// <summary>
		/// Writes one CONTACT element for a row and updates dtSyncRes to match what is sent; the
		/// sync-result changes are saved later by MakeLocalActions.
		/// </summary>
		private void BuildRemoteNodeContact(XmlTextWriter xml, string action, DataRow row)
		{
			xml.WriteStartElement("CONTACT");
			xml.WriteStartElement("CONTACT_ACTION");
			xml.WriteValue(action);
			xml.WriteEndElement();

			// For delete only the device id and the device-side names are sent, because the local
			// copy is gone.
			if (action == "delete")
			{
				xml.WriteStartElement("CONTACT_ID");
				xml.WriteValue(row["RID"]);
				xml.WriteEndElement();

				xml.WriteStartElement("FIRSTNAME");
				xml.WriteValue(valueConverter.ConvertToIOSFormat(row["RFIRSTN"], "NOTNNULL_STRING"));
				xml.WriteEndElement();

				xml.WriteStartElement("LASTNAME");
				xml.WriteValue(valueConverter.ConvertToIOSFormat(row["RLASTN"], "NOTNNULL_STRING"));
				xml.WriteEndElement();

				// Delete only marks the row; it is removed when MakeLocalActions saves the
				// changes.
				DataRow[] syncResRow = dtSyncRes.Select("RID='" + EscapeFilterValue(row["RID"]) + "'");
				if (syncResRow.Length > 0)
				{
					syncResRow[0].Delete();
				}
			}
			else if (action == "new" || action == "update")
			{
				// A new contact goes out with its local id and gets an unconfirmed sync-result row
				// with no RID until SyncOk records the device id.
				if (action == "new")
				{
					xml.WriteStartElement("CONTACT_GARTAREL_ID");
					xml.WriteValue(row["LID"]);
					xml.WriteEndElement();
					DataRow drSyncRes = dtSyncRes.NewRow();
					drSyncRes["RTYPE"] = "BLACKBERRY";
					drSyncRes["LID"] = row["LID"];
					drSyncRes["RHOST"] = Request["remoteHost"];
					drSyncRes["FOLDEROID"] = this.syncFolder;
					drSyncRes["CONFIRMED"] = 0;
					// HASHVAL starts as the local hash, so the next sync sees no local change
					// unless the contact is edited again.
					drSyncRes["HASHVAL"] = row["LHASH"];
					dtSyncRes.Rows.Add(drSyncRes);
				}
				else if (action == "update")
				{
					xml.WriteStartElement("CONTACT_ID");
					xml.WriteValue(row["RID"]);
					xml.WriteEndElement();

					// Moving HASHVAL to the new local hash marks this change as applied.
					DataRow[] dr = dtSyncRes.Select("RID='" + EscapeFilterValue(row["RID"]) + "'");
					if (dr.Length > 0)
					{
						dr[0]["HASHVAL"] = row["LHASH"];
					}
				}

				// All fields come from the local L-columns; the type keys are passed to the
				// converter exactly as spelled, and the birthday uses UNIX_TIMESTAMP.
				xml.WriteStartElement("FIRSTNAME");
				xml.WriteValue(valueConverter.ConvertToIOSFormat(row["LFIRSTN"], "NOTNNULL_STRING"));
				xml.WriteEndElement();

				xml.WriteStartElement("LASTNAME");
				xml.WriteValue(valueConverter.ConvertToIOSFormat(row["LLASTN"], "NOTNNULL_STRING"));
				xml.WriteEndElement();

				xml.WriteStartElement("BIRTHDAY");
				xml.WriteValue(valueConverter.ConvertToIOSFormat(row["LBIRTH"], "UNIX_TIMESTAMP"));
				xml.WriteEndElement();

				xml.WriteStartElement("COMPANY");
				xml.WriteValue(valueConverter.ConvertToIOSFormat(row["LCOMPANY"], "NOTNNULL_STRING"));
				xml.WriteEndElement();

				xml.WriteStartElement("JOBTITLE");
				xml.WriteValue(valueConverter.ConvertToIOSFormat(row["LJOB"], "NOTNNULL_STRING"));
				xml.WriteEndElement();

				xml.WriteStartElement("HOMEPAGE");
				xml.WriteValue(valueConverter.ConvertToIOSFormat(row["LWWW"], "NOTNNULL_STRING"));
				xml.WriteEndElement();

				xml.WriteStartElement("P_MOBILE");
				xml.WriteValue(valueConverter.ConvertToIOSFormat(row["LP_MOB"], "NOTNNULL_STRING"));
				xml.WriteEndElement();

				xml.WriteStartElement("P_WORK");
				xml.WriteValue(valueConverter.ConvertToIOSFormat(row["LP_WORK"], "NOTNNULL_STRING"));
				xml.WriteEndElement();

				xml.WriteStartElement("P_HOME");
				xml.WriteValue(valueConverter.ConvertToIOSFormat(row["LP_HOME"], "NOTNNULL_STRING"));
				xml.WriteEndElement();

				xml.WriteStartElement("P_MAIN");
				xml.WriteValue(valueConverter.ConvertToIOSFormat(row["LP_MAIN"], "NOTNNULL_STRING"));
				xml.WriteEndElement();

				xml.WriteStartElement("PAGER");
				xml.WriteValue(valueConverter.ConvertToIOSFormat(row["LP_PAGER"], "NOTNNULL_STRING"));
				xml.WriteEndElement();

				xml.WriteStartElement("F_WORK");
				xml.WriteValue(valueConverter.ConvertToIOSFormat(row["LF_WORK"], "NOTNNULL_STRING"));
				xml.WriteEndElement();

				// F_HOME is sent only for bbversion above 5, matching the maps built in the
				// constructor.
				if (bbversion > 5)
				{
					xml.WriteStartElement("F_HOME");
					xml.WriteValue(valueConverter.ConvertToIOSFormat(row["LF_HOME"], "NOTNNULL_STRING"));
					xml.WriteEndElement();
				}

				xml.WriteStartElement("E_WORK");
				xml.WriteValue(valueConverter.ConvertToIOSFormat(row["LEMAIL1"], "NOTNNULL_STRING"));
				xml.WriteEndElement();

				xml.WriteStartElement("E_HOME");
				xml.WriteValue(valueConverter.ConvertToIOSFormat(row["LEMAIL2"], "NOTNNULL_STRING"));
				xml.WriteEndElement();

				xml.WriteStartElement("E_OTHER");
				xml.WriteValue(valueConverter.ConvertToIOSFormat(row["LEMAIL3"], "NOTNNULL_STRING"));
				xml.WriteEndElement();

				xml.WriteStartElement("CONTACT_NOTES");
				xml.WriteValue(valueConverter.ConvertToIOSFormat(row["LDESC"], "NOTNULL_UNIXNEWLINE"));
				xml.WriteEndElement();

				// Both addresses are always written, priv first and then bus, even when their
				// fields are empty.
				xml.WriteStartElement("ADDRESSES");

				xml.WriteStartElement("ADDRESS");

				xml.WriteStartElement("ADR_TYPE");
				xml.WriteValue("priv");
				xml.WriteEndElement();

				xml.WriteStartElement("STREET");
				xml.WriteValue(valueConverter.ConvertToIOSFormat(row["LAP_STREET"], "NOTNNULL_STRING"));
				xml.WriteEndElement();

				xml.WriteStartElement("ZIP");
				xml.WriteValue(valueConverter.ConvertToIOSFormat(row["LAP_ZIP"], "NOTNNULL_STRING"));
				xml.WriteEndElement();

				xml.WriteStartElement("CITY");
				xml.WriteValue(valueConverter.ConvertToIOSFormat(row["LAP_CITY"], "NOTNNULL_STRING"));
				xml.WriteEndElement();

				xml.WriteStartElement("COUNTRY");
				xml.WriteValue(valueConverter.ConvertToIOSFormat(row["LAP_COUNTRY"], "NOTNNULL_STRING"));
				xml.WriteEndElement();

				xml.WriteEndElement();


				xml.WriteStartElement("ADDRESS");

				xml.WriteStartElement("ADR_TYPE");
				xml.WriteValue("bus");
				xml.WriteEndElement();

				xml.WriteStartElement("STREET");
				xml.WriteValue(valueConverter.ConvertToIOSFormat(row["LAB_STREET"], "NOTNNULL_STRING"));
				xml.WriteEndElement();

				xml.WriteStartElement("ZIP");
				xml.WriteValue(valueConverter.ConvertToIOSFormat(row["LAB_ZIP"], "NOTNNULL_STRING"));
				xml.WriteEndElement();

				xml.WriteStartElement("CITY");
				xml.WriteValue(valueConverter.ConvertToIOSFormat(row["LAB_CITY"], "NOTNNULL_STRING"));
				xml.WriteEndElement();

				xml.WriteStartElement("COUNTRY");
				xml.WriteValue(valueConverter.ConvertToIOSFormat(row["LAB_COUNTRY"], "NOTNNULL_STRING"));
				xml.WriteEndElement();

				xml.WriteEndElement();

				xml.WriteEndElement();
			}

			// Closes the CONTACT element opened at the top, for every action.
			xml.WriteEndElement();
		}

		/// <summary>
		/// Builds one compare row per contact in three passes: sync-result rows seed RID, LID and
		/// HASHVAL; device contacts are matched by RID and filled with R-columns and RHASH; live
		/// local contacts are matched by LID and filled with L-columns and LHASH. Unmatched device
		/// or local contacts get new rows. The local tables read in the third pass are handed back
		/// through the out parameters.
		/// </summary>
		private DataTable BuildCompareTable(
			out DataTable dtlSynchronizable,
			out DataTable dtlFolderItem,
			out DataTable dtlFolderContactItem,
			out DataTable dtlContact2Folder,
			out DataTable dtlPhoneNumbers)
		{
			DataTable dtCompare = new DataTable("COMPARE_CONTACT");

			dtCompare.Columns.Add("RID", typeof(string));
			dtCompare.Columns.Add("LID", typeof(string));
			dtCompare.Columns.Add("RHOST", typeof(string));
			dtCompare.Columns.Add("RHASH", typeof(string));
			dtCompare.Columns.Add("LHASH", typeof(string));
			dtCompare.Columns.Add("HASHVAL", typeof(string));
			// Sync-result rows that neither the device nor the local side matches are removed from
			// the compare table at the end.
			List<DataRow> rowsForCleanup = new List<DataRow>();

			//////SyncRes//

			if (loggergoon.Equals("1"))
			{ logger.WriteStartElement("SyncRes_Contacts"); }
			// Replaces any earlier dtSyncRes, so the action builders work on freshly loaded rows.
			dtSyncRes = localDB.GetSyncRes(Request["remoteHost"], "CONTACT", syncFolder).Tables[0];
			foreach (DataRow dr in dtSyncRes.Rows)
			{
				if (!loggergoon.Equals("1"))
				{
					XmlNode synccompareNode = doc.SelectSingleNode("/Sync/SyncContacts/ContactsFolder/BuildCompareTable/SyncRes_Contacts");
					XmlNode Nodecomparecontact = doc.CreateElement("SyncRes_ContactsRow");
					synccompareNode.AppendChild(Nodecomparecontact);

					synccompareNode.LastChild.AppendChild(doc.CreateElement("RHOST")).InnerText = dr["RHOST"] + "";
					synccompareNode.LastChild.AppendChild(doc.CreateElement("RID")).InnerText = dr["RID"] + "";
					synccompareNode.LastChild.AppendChild(doc.CreateElement("LID")).InnerText = dr["LID"] + "";
					synccompareNode.LastChild.AppendChild(doc.CreateElement("HASHVAL")).InnerText = dr["HASHVAL"] + "";
				}
				else
				{
					logger.WriteStartElement("SyncRes_ContactsRow");
					logger.WriteElementString("RHOST", dr["RHOST"] + "");
					logger.WriteElementString("RID", dr["RID"] + "");
					logger.WriteElementString("LID", dr["LID"] + "");
					logger.WriteElementString("HASHVAL", dr["HASHVAL"] + "");
					logger.WriteEndElement();
				}

				// Seed rows carry no RHASH or LHASH; these stay DBNull unless a side matches,
				// which is what the delete rules test.
				DataRow newRow = dtCompare.NewRow();
				newRow["RHOST"] = dr["RHOST"];
				newRow["RID"] = dr["RID"];
				newRow["LID"] = dr["LID"];
				newRow["HASHVAL"] = dr["HASHVAL"];
				dtCompare.Rows.Add(newRow);
				rowsForCleanup.Add(newRow);
			}
			if (loggergoon.Equals("1"))
			{
				logger.WriteEndElement();
				logger.WriteStartElement("RemoteInput");
			}

			/////RemoteInput//

			int contactCount = Convert.ToInt32(Request["contactCount"]);

			// The device columns are added before any device data is written, so every mapped name
			// exists as a string column.
			AppendRemoteColumns(dtCompare);
			for (int i = 0; i < contactCount; i++)
			{
				string contactStr = Request["contact_" + i];
				// RemoveEmptyEntries drops empty segments, for example after a trailing {--}.
				string[] contact = contactStr.Split(splitterValue, StringSplitOptions.RemoveEmptyEntries);

				string rId = GetRemoteId(contact);
				DataRow row = null;
				bool rowAlreadyExists = false;
				// A device contact whose RID is already in a seed row reuses that row and leaves
				// the cleanup list. Example: a seed row with RID r5 and a posted contact with id
				// r5 fill the same row.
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
				rHost = Request["remoteHost"];
				if (!loggergoon.Equals("1"))
				{
					XmlNode remotecompareNode = doc.SelectSingleNode("/Sync/SyncContacts/ContactsFolder/BuildCompareTable/RemoteInput");
					XmlNode Nodecomparcecontact = doc.CreateElement("ContactRemoteInputRow");
					remotecompareNode.AppendChild(Nodecomparcecontact);

					remotecompareNode = doc.SelectSingleNode("/Sync/SyncContacts/ContactsFolder/BuildCompareTable/RemoteInput");
					remotecompareNode.LastChild.AppendChild(doc.CreateElement("RID")).InnerText = rId ?? "";
					remotecompareNode.LastChild.AppendChild(doc.CreateElement("RHOST")).InnerText = rHost ?? "";
				}
				else
				{
					logger.WriteStartElement("ContactRemoteInputRow");
					logger.WriteElementString("RID", rId ?? "");
					logger.WriteElementString("RHOST", rHost ?? "");
				}
				foreach (string property in contact)
				{
					// Each property is URL-decoded only after the outer split, so an encoded
					// delimiter inside a value does not split the contact.
					string decodedProperty = HttpUtility.UrlDecode(property);
					string[] nameValue = decodedProperty.Split(splitterProperty, StringSplitOptions.None);
					// An adr value holds several addresses; adrTyp entries are skipped and the
					// other address properties are stored like top-level ones, since their ap_ and
					// ab_ names already tell the two addresses apart.
					if (nameValue[0] == "adr")
					{
						string[] adrs = nameValue[1].Split(splitterInnerItem, StringSplitOptions.None);
						foreach (string adr in adrs)
						{
							string[] adrProperties = adr.Split(splitterInnerProperty, StringSplitOptions.RemoveEmptyEntries);
							for (int j = 0; j < adrProperties.Length; j++)
							{
								string[] adrNameValue = adrProperties[j].Split(splitterInnerValue, StringSplitOptions.None);

								if (adrNameValue[0].StartsWith("adrTyp"))
								{
									if (adrProperties[0].Contains("bus"))
									{

									}
								}
								else
								{
									string name = adrNameValue[0];
									if (convertibleColTypesRemote.ContainsKey(name))
									{
										// A name missing from colNamesRemote2Sync throws
										// KeyNotFoundException, so the device may only send mapped
										// names.
										row[colNamesRemote2Sync[name]] = valueConverter.ConvertToSyncFormat(adrNameValue[1], convertibleColTypesRemote[name]);
									}
									else
									{
										row[colNamesRemote2Sync[name]] = adrNameValue[1];
									}
									if (loggergoon.Equals("1"))
									{
										logger.WriteElementString(colNamesRemote2Sync[name], adrNameValue[1] ?? "");
									}
									else
									{
										XmlNode remotecompareNode = doc.SelectSingleNode("/Sync/SyncContacts/ContactsFolder/BuildCompareTable/RemoteInput");
										remotecompareNode.LastChild.AppendChild(doc.CreateElement(colNamesRemote2Sync[name])).InnerText = adrNameValue[1] ?? "";
									}
								}
							}
						}
					}
					else
					{
						if (convertibleColTypesRemote.ContainsKey(nameValue[0]))
						{
							// Example: "birth{__}v" stores ConvertToSyncFormat(v,
							// "UNIX_TIMESTAMP") in RBIRTH, while "fn{__}v" stores v unchanged in
							// RFIRSTN.
							row[colNamesRemote2Sync[nameValue[0]]] = valueConverter.ConvertToSyncFormat(nameValue[1], convertibleColTypesRemote[nameValue[0]]);
						}
						else
						{
							row[colNamesRemote2Sync[nameValue[0]]] = nameValue[1];
						}
						if (loggergoon.Equals("1"))
						{
							logger.WriteElementString(colNamesRemote2Sync[nameValue[0]], nameValue[1] ?? "");
						}
						else
						{
							XmlNode remotecompareNode = doc.SelectSingleNode("/Sync/SyncContacts/ContactsFolder/BuildCompareTable/RemoteInput");
							remotecompareNode.LastChild.AppendChild(doc.CreateElement(colNamesRemote2Sync[nameValue[0]])).InnerText = nameValue[1] ?? "";
						}
					}
				}

				row["RHOST"] = Request["remoteHost"];
				// The hash is taken only after every property is set, and bbversion decides
				// whether RF_HOME takes part.
				row["RHASH"] = hash.GetIphoneContactRowHash(row, bbversion);
				if (loggergoon.Equals("1"))
				{
					logger.WriteEndElement();
				}
				// New rows are added only after they are filled; reused rows are already in the
				// table.
				if (!rowAlreadyExists)
				{
					dtCompare.Rows.Add(row);
				}
			}
			if (loggergoon.Equals("1"))
			{
				logger.WriteEndElement();
			}
			///////////LocalInput//

			if (loggergoon.Equals("1"))
			{ logger.WriteStartElement("LocalInput"); }
			DataTable dtSynchronizable;
			DataTable dtFolderItem;
			DataTable dtFolderContactItem;
			DataTable dtContact2Folder;
			DataTable dtPhoneNumbers;
			// The same query feeds the compare rows here and supplies the tables MakeLocalActions
			// later edits and saves.
			DataTable dtLocalContacts = localDB.GetContactTable_ByFolder(syncFolder, fCharLastName, out dtSynchronizable, out dtFolderItem, out dtFolderContactItem, out dtContact2Folder, out dtPhoneNumbers);
			dtlSynchronizable = dtSynchronizable;
			dtlFolderItem = dtFolderItem;
			dtlFolderContactItem = dtFolderContactItem;
			dtlContact2Folder = dtContact2Folder;
			dtlPhoneNumbers = dtPhoneNumbers;
			AppendLocalColumns(dtCompare);
			foreach (DataRow dr in dtLocalContacts.Rows)
			{
				// Soft-deleted local contacts are skipped, so their LHASH stays DBNull and
				// BuildRemoteActions asks the device to delete them.
				if (dr["GCRecord"] == DBNull.Value)
				{
					if (loggergoon.Equals("1"))
					{
						logger.WriteStartElement("ContactLocalInputRow");
					}
					else
					{
						XmlNode localcompareNode = doc.SelectSingleNode("/Sync/SyncContacts/ContactsFolder/BuildCompareTable/LocalInput");
						XmlNode Nodecomparcecontact = doc.CreateElement("ContactLocalInputRow");
						localcompareNode.AppendChild(Nodecomparcecontact);
					}
					string lId = GetLocalId(dr);
					DataRow row = null;
					bool rowAlreadyExists = false;
					// Matched by LID; a match reuses the seed row and leaves the cleanup list, as
					// for RID above.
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
					// Copies every mapped local column into its L-column; Birthday is converted
					// first, and unmapped columns are ignored.
					foreach (DataColumn column in dr.Table.Columns)
					{
						string colName = column.ColumnName;
						object colValue = dr[column];
						if (colNamesLocal2Sync.ContainsKey(colName))
						{
							if (convertibleColTypesLocal.ContainsKey(colName))
							{
								row[colNamesLocal2Sync[colName]] = valueConverter.ConvertToSyncFormat(colValue, convertibleColTypesLocal[colName]);
							}
							else
							{
								row[colNamesLocal2Sync[colName]] = colValue;
							}
							if (loggergoon.Equals("1"))
							{
								logger.WriteElementString(colNamesLocal2Sync[colName], colValue + "");
							}
							else
							{
								XmlNode localcompareNode = doc.SelectSingleNode("/Sync/SyncContacts/ContactsFolder/BuildCompareTable/LocalInput");
								localcompareNode.LastChild.AppendChild(doc.CreateElement(colNamesLocal2Sync[colName])).InnerText = colValue + "";
							}
						}
					}

					row["RHOST"] = Request["remoteHost"];
					rHost = Request["remoteHost"];
					// LHASH is taken from the filled compare row and compared later against
					// HASHVAL.
					row["LHASH"] = hash.GetLocalContactRowHash(row, bbversion);
					if (loggergoon.Equals("1"))
					{
						logger.WriteElementString("RHOST", rHost ?? "");
						logger.WriteElementString("LHASH", row["LHASH"] + "");
					}
					else
					{
						XmlNode localcompareNode = doc.SelectSingleNode("/Sync/SyncContacts/ContactsFolder/BuildCompareTable/LocalInput");
						localcompareNode.LastChild.AppendChild(doc.CreateElement("RHOST")).InnerText = rHost ?? "";
						localcompareNode.LastChild.AppendChild(doc.CreateElement("LHASH")).InnerText = row["LHASH"] + "";
					}
					if (!rowAlreadyExists)
					{
						dtCompare.Rows.Add(row);
					}
					if (loggergoon.Equals("1"))
					{
						logger.WriteEndElement();
					}
				}
			}
			if (loggergoon.Equals("1"))
			{
				logger.WriteEndElement();
			}
			// Example: a seed row with LID a and RID b that neither side sent is removed here, so
			// neither action builder sees it; its sync-result row is left as is.
			foreach (DataRow row in rowsForCleanup)
			{
				dtCompare.Rows.Remove(row);
			}
			return dtCompare;
		}

		/// <summary>
		/// Adds the R-columns named by the device map, skipping names that already exist such as
		/// RID.
		/// </summary>
		private void AppendRemoteColumns(DataTable dtCompare)
		{
			foreach (string remoteColumn in colNamesRemote2Sync.Values)
			{
				if (!dtCompare.Columns.Contains(remoteColumn))
				{
					dtCompare.Columns.Add(remoteColumn, typeof(string));
				}
			}
		}

		/// <summary>
		/// Returns the value of the first decoded property named id, or null when the contact has
		/// none.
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
		/// Adds the L-columns named by the local map, skipping any that already exist.
		/// </summary>
		private void AppendLocalColumns(DataTable dtCompare)
		{
			foreach (string localColumn in colNamesLocal2Sync.Values)
			{
				if (!dtCompare.Columns.Contains(localColumn))
				{
					dtCompare.Columns.Add(localColumn, typeof(string));
				}
			}
		}

		/// <summary>
		/// OID + "" gives "" for DBNull.
		/// </summary>
		private string GetLocalId(DataRow apptRow)
		{
			return apptRow["OID"] + "";
		}

		/// <summary>
		/// Doubles single quotes for use inside a quoted DataTable.Select literal; for example
		/// O'Neil becomes O''Neil, and null becomes "".
		/// </summary>
		private static string EscapeFilterValue(object value)
		{
			return (value + "").Replace("'", "''");
		}

		#endregion

	}
}
