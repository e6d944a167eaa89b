/*
 * Synchronises appointments between the local database and a mobile client, using fields read from
 * an HTTP request. The constructor checks the request and fixes the date window. Sync then runs
 * three steps in a fixed order. BuildCompareTableAppts pairs local rows with device records
 * through the sync-result table, BuildRemoteActions writes the actions the device must apply, and
 * MakeLocalActions applies the device's changes locally and appends its own report. The
 * sync-result table dtSyncRes is shared by all three steps and saved at the end. SyncOk runs on a
 * later request and stores the IDs the device assigned to new items.
 */
using System;
using System.IO;
using System.Xml;
using System.Data;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using NorvaTro.Classes;
using NorvaTro.NG;

namespace SyncService.Classes
{
	/// <summary>
	/// Synchronisiert die Termine mit dem iPhone-Client
	/// </summary>
	public class SyncAppts
	{
		///--------------------------------------------------------------------
		/// <summary>
		/// string Array
		/// Teiler für die Datensätze
		/// </summary>
		private static string[]splitterValue			= new string[] {"{--}"};
		///--------------------------------------------------------------------
		/// <summary>
		/// string Array
		/// Teiler für die einzelnen Datenfelder eines Datensatzes
		/// </summary>
		private static string[]splitterProperty			= new string[] {"{__}"};
		///--------------------------------------------------------------------
		/// <summary>
		/// string Array
		/// Teiler für Items bei einem item-Datenfeld
		/// </summary>
		private static string[]splitterInnerItem		= new string[] {"{<-->}"};
		///--------------------------------------------------------------------
		/// <summary>
		/// string Array
		/// Teiler für Properties bei einem item-Datenfeld
		/// </summary>
		private static string[]splitterInnerProperty	= new string[] {"{<&&>}"};
		///--------------------------------------------------------------------
		/// <summary>
		/// string Array
		/// Teiler für Values bei einem item-Datenfeld
		/// </summary>
		private static string[]splitterInnerValue		= new string[] {"{<==>}"};
		///--------------------------------------------------------------------
		/// <summary>
		/// string Array
		/// Teiler von LID, RID
		/// </summary>
		private static string[]splitterIds				= new string[] {"{==}"};
		///--------------------------------------------------------------------
		/// <summary>
		/// string
		/// Lokale Datenbank
		/// </summary>
		private LocalDB localDB;

		/// <summary>
		/// Holds the sync rows for this remote host, the type "APPT" and this folder, with columns
		/// LID, RID, HASHVAL and CONFIRMED. It is loaded by BuildCompareTableAppts or SyncOk,
		/// edited by BuildRemoteNodeAppt and MakeLocalActions, and stays in memory until one of the
		/// save calls runs.
		/// </summary>
		private DataTable dtSyncRes = null;

		/// <summary>
		/// Both bounds are measured in days from today, or both are DateTime.MinValue when the
		/// recurring scope is chosen. They are only set for the SYNC_APPTS command.
		/// </summary>
		private DateTime apptScopeStart;
		private DateTime apptScopeEnd;
		/// <summary>
		/// Comes from the folderId field and is used as the folder filter, the FOLDEROID of sync
		/// rows and the Folders link of new appointments.
		/// </summary>
		private string syncFolder;

		/// <summary>
		/// Loaded once in the constructor so that MakeLocalActions can look up the object type OID.
		/// </summary>
		private DataTable dtObjectTypes;

		///--------------------------------------------------------------------
		public SyncAppts(LocalDB p_localDB, HttpRequest p_request, string p_userId)
		{
			localDB = p_localDB;
			Request = p_request;
			userId = p_userId;

			// Each check throws ArgumentException before any data is read. The version must equal
			// the string "4" exactly, so "04" or "4.0" is rejected.
			if (string.IsNullOrEmpty(Request["apptCount"])) { throw new ArgumentException("No 'apptCount'"); }
			if (string.IsNullOrEmpty(Request["folderId"])) { throw new ArgumentException("No 'folderId' specified"); }
			if (string.IsNullOrEmpty(Request["version"])) { throw new ArgumentException("No 'version' specified"); }
			if (Request["version"] != "4") { throw new ArgumentException("Sync protocol version mismatch. iGartarel is " + Request["version"] + ", Gartarel is 4"); }

			// Only SYNC_APPTS reads a scope. For any other command both scope dates keep their
			// default and isRecurringScope stays false.
			string action = Request["command"];
			syncFolder = Request["folderId"];

			try
			{
				if (action == "SYNC_APPTS")
				{
					// A missing SCOPEFROM or SCOPETO field fails on ToString, and a non-numeric
					// one fails in int.Parse. Either failure reaches the catch below.
					string strApptScopeStart	= Request["SCOPEFROM"].ToString();
					string strApptScopeEnd		= Request["SCOPETO"].ToString();

					int i_apptScopeStart		= int.Parse(strApptScopeStart);
					int i_apptScopeEnd			= int.Parse(strApptScopeEnd);

					// The pair 9999/9999 selects the recurring query in BuildCompareTableAppts,
					// which ignores the dates. Otherwise SCOPEFROM=-7 and SCOPETO=30 give a window
					// from midnight seven days ago to midnight thirty days ahead.
					if (i_apptScopeStart == 9999 && i_apptScopeEnd == 9999)
					{
						this.apptScopeStart = DateTime.MinValue;
						this.apptScopeEnd = DateTime.MinValue;
						this.isRecurringScope = true;
					}
					else
					{
						this.apptScopeStart = DateTime.Today.AddDays(i_apptScopeStart);
						this.apptScopeEnd = DateTime.Today.AddDays(i_apptScopeEnd);
					}
				}
			}
			catch (Exception)
			{
				// Every failure in the scope block becomes one ArgumentException. The original
				// exception is not kept.
				throw new ArgumentException("Error while reading appointment scope (SCOPEFROM/SCOPETO).");
			}

			dtObjectTypes = localDB.GetObjectTypesTable();
		}

		///--------------------------------------------------------------------
		/// <summary>
		/// Http Request mit der Sync-Info
		/// </summary>
		private HttpRequest Request;
		///--------------------------------------------------------------------
		/// <summary>
		/// Id des anfragenden Users
		/// </summary>
		private string userId;

		///--------------------------------------------------------------------
		/// <summary>
		/// Synchronisiert die Termin-Daten 
		/// </summary>
		public string Sync()
		{
			#region Daten von Gartarel holen

			#region Gartarel Items auslesen

			// BuildCompareTableAppts fills these tables, MakeLocalActions edits them in place, and
			// their DataSets are then saved.
			DataTable dtlSynchronizable;
			DataTable dtlFolderItem;
			DataTable dtlFolderRecurItem;
			DataTable dtlFolderApptItem;
			DataTable dtlAppt2Folder;

			// The compare step also loads dtSyncRes, which the two later steps depend on.
			SyncObjectCollection dtCompare = BuildCompareTableAppts(out dtlSynchronizable, out dtlFolderItem, out dtlFolderRecurItem, out dtlFolderApptItem, out dtlAppt2Folder);

			#endregion

			#region Iphone Items holen, Actions für Iphone erstellen

			// This must run before MakeLocalActions. It adds and deletes rows in dtSyncRes, and
			// MakeLocalActions saves those changes through GetChanges.
			string siActions = BuildRemoteActions(dtCompare);

			#endregion

			#region lokale Actions im Xml notieren

			// XML vorbereiten und um die Aktionen für die lokale DB erweitern
			XmlDocument actionsDoc = new XmlDocument();
			// The writer's string is parsed again so that MakeLocalActions can append APPT_SERVER
			// elements under the same IPHONEAPPTSYNC root.
			actionsDoc.LoadXml(siActions);
			XmlNode myRoot = actionsDoc.SelectSingleNode("/IPHONEAPPTSYNC");

			MakeLocalActions(dtCompare, dtlSynchronizable, dtlFolderItem, dtlFolderRecurItem, dtlFolderApptItem, dtlAppt2Folder, myRoot);

			#endregion

			#region an das iPhone zurück schicken
			// The reply holds APPT elements for the device to apply and APPT_SERVER elements
			// reporting what was done locally.
			string buffer = actionsDoc.OuterXml;

			#endregion

			return (buffer);

		}
		#endregion

		/// <summary>
		/// Reloads dtSyncRes fresh from the database. Each mapping_i has the form "lid{==}rid", so
		/// "abc{==}X1" sets RID X1 and CONFIRMED 1 on the row whose LID is abc. LIDs with no row
		/// are skipped, and the whole DataSet is saved afterwards.
		/// </summary>
		public void SyncOk()
		{

			dtSyncRes = localDB.GetSyncRes(Request["remoteHost"], "APPT", syncFolder).Tables[0];

			int count = Convert.ToInt32(Request["apptCount"].ToString());
			for (int i = 0; i < count; ++i)
			{
				string mapping = Request["mapping_" + i];
				string[] entries = mapping.Split(splitterIds, StringSplitOptions.RemoveEmptyEntries);
				string lid = entries[0];
				string rid = entries[1];
				// Single quotes are doubled so the LID stays inside the filter's string literal.
				DataRow[] rows = dtSyncRes.Select("LID = '" + lid.Replace("'", "''") + "'");
				if (rows.Length > 0)
				{
					rows[0]["RID"] = rid;
					rows[0]["CONFIRMED"] = 1;
				}
			}

			localDB.SaveSyncRes(dtSyncRes.DataSet, "APPT");
		}

		/// <summary>
		/// führt lokalen Änderungen durch und
		/// erstellt Rückmeldungen für das iPhone im spez. Format
		/// Termine
		/// </summary>
		/// <param name="dtCompare"></param>
		/// <param name="dtlSynchronizable"></param>
		/// <param name="dtlFolderItem"></param>
		/// <param name="dtlFolderRecurItem"></param>
		/// <param name="dtlFolderApptItem"></param>
		/// <param name="dtlAppt2Folder"></param>
		/// <param name="actionsDoc"></param>
		private void MakeLocalActions(SyncObjectCollection dtCompare, DataTable dtlSynchronizable, DataTable dtlFolderItem, DataTable dtlFolderRecurItem, DataTable dtlFolderApptItem, DataTable dtlAppt2Folder, XmlNode actionsDoc)
		{
			// The first row whose TypeName is 'BLL.FolderApptItem' supplies the ObjectType. If no
			// such row exists, indexing [0] throws.
			int objectType = (int)dtObjectTypes.Select("TypeName='BLL.FolderApptItem'")[0]["OID"];

			foreach (SyncObject x in dtCompare)
			{
				// An empty action means this object needs no local change.
				string action = x.GetLocalAction();
				if (action == "")
					continue;

				if (action != "delete")
				{
					// New and updated items take the device's values first, so the table writes
					// below see them. Deletes keep the old local values so the reply can report
					// them.
					x.AcceptIOSValues();
				}

				// Every object with an action gets one APPT_SERVER element under the root.
				XmlElement row_entry = actionsDoc.OwnerDocument.CreateElement("APPT_SERVER");
				actionsDoc.AppendChild(row_entry);

				if (action == "new")
				{
					DataRow row;
					DateTime loaded;

					// The fresh GUID is used as OID in all five tables, which is what ties the
					// rows together.
					x.LID = Guid.NewGuid().ToString();

					#region "Synchronizable" Tabelle

					// Created and LastModified get the same timestamp.
					loaded = System.DateTime.Now;

					row = dtlSynchronizable.NewRow();
					row["OID"] = x.LID;
					row["Created"] = loaded;
					row["LastModified"] = loaded;
					row["ObjectType"] = objectType;
					row["OptimisticLockField"] = 0;
					row["UPDATE_ORIGINATOR_ID"] = 0;
					dtlSynchronizable.Rows.Add(row);

					#endregion

					#region "FolderItem" Tabelle

					row = dtlFolderItem.NewRow();
					row["OID"] = x.LID;
					row["Subject"] = x.GartarelAppt.Subject.GetDeviceValue();
					row["Description"] = x.GartarelAppt.Description.GetDeviceValue();
					row["Label"] = 0;
					row["IsPrivate"] = 0;
					row["UPDATE_ORIGINATOR_ID"] = 0;
					dtlFolderItem.Rows.Add(row);

					#endregion

					#region "FolderRecurItem" Tabelle

					row = dtlFolderRecurItem.NewRow();
					row["OID"] = x.LID;
					row["AllDay"] = x.GartarelAppt.AllDay.GetDeviceValue();
					row["Start"] = x.GartarelAppt.Start.GetDeviceValue();
					row["End"] = x.GartarelAppt.End.GetDeviceValue();

					// Only a recType sync value of 1 marks the item recurring. Any other value
					// clears RecurPattern and sets both flags to 0.
					if ((int)x.IOSAppt.recType.GetSyncValue() == 1)
					{
						row["IsRecurrening"] = 1;
						row["AppointmentType"] = 1;
					}
					else
					{
						row["RecurPattern"] = DBNull.Value;
						row["IsRecurrening"] = 0;
						row["AppointmentType"] = 0;
					}

					row["Location"] = x.GartarelAppt.Location.GetDeviceValue();
					row["Status"] = 2;
					row["UPDATE_ORIGINATOR_ID"] = 0;
					dtlFolderRecurItem.Rows.Add(row);

					#endregion

					#region "FolderApptItem" Tabelle

					row = dtlFolderApptItem.NewRow();
					row["OID"] = x.LID;
					row["UPDATE_ORIGINATOR_ID"] = 0;
					dtlFolderApptItem.Rows.Add(row);

					#endregion

					#region "Appt2Folder" Tabelle

					row = dtlAppt2Folder.NewRow();
					// The link row gets its own GUID and joins the new item (Items) to the synced
					// folder (Folders).
					row["OID"] = Guid.NewGuid();
					row["Folders"] = syncFolder;
					row["Items"] = x.LID;
					row["OptimisticLockField"] = 0;
					row["UPDATE_ORIGINATOR_ID"] = 0;
					dtlAppt2Folder.Rows.Add(row);

					#endregion

					#region SyncRes

					// An existing ResRow is reused. Otherwise a detached row is created with RTYPE
					// "IOS", and only a detached row is added, so a row already in the table is
					// never added twice. CONFIRMED is 1 because the device's RID is already known.
					DataRow syncRow = x.ResRow;
					if (syncRow == null)
					{
						syncRow = dtSyncRes.NewRow();
						syncRow["RTYPE"] = "IOS";
					}
					syncRow["LID"] = x.LID;
					syncRow["RID"] = x.RID;
					syncRow["HASHVAL"] = x.RHASH;
					syncRow["CONFIRMED"] = 1;
					syncRow["RHOST"] = Request["remoteHost"];
					syncRow["FOLDEROID"] = syncFolder;
					if (syncRow.RowState == DataRowState.Detached)
					{
						dtSyncRes.Rows.Add(syncRow);
					}

					#endregion

					#region Xml für die Rückmeldung

					// The new and update replies carry only the action and the RID.
					AppendActionNodes(actionsDoc.OwnerDocument, row_entry, action, x.RID, null, null, null, null);

					#endregion
				}
				else if (action == "update")
				{
					DateTime loaded = System.DateTime.Now;

					#region "Synchronizable" Tabelle
					// Each table is found by OID, and a missing row is skipped without error.
					// OptimisticLockField rises by one only when it is not null, for example 3
					// becomes 4.
					DataRow[] synchros = dtlSynchronizable.Select("OID='" + x.LID + "'");

					if (synchros.Length > 0)
					{
						synchros[0]["LastModified"] = loaded;
						synchros[0]["ObjectType"] = objectType;
						if (synchros[0]["OptimisticLockField"] != DBNull.Value)
						{
							synchros[0]["OptimisticLockField"] = Convert.ToInt32(synchros[0]["OptimisticLockField"]) + 1;
						}
					}
					#endregion

					#region "FolderItem" Tabelle
					DataRow[] folderitems = dtlFolderItem.Select("OID='" + x.LID + "'");

					if (folderitems.Length > 0)
					{
						folderitems[0]["Subject"] = x.GartarelAppt.Subject.GetDeviceValue();
						folderitems[0]["Description"] = x.GartarelAppt.Description.GetDeviceValue();
					}
					#endregion

					#region "FolderRecurItem" Tabelle
					DataRow[] folderrecurs = dtlFolderRecurItem.Select("OID='" + x.LID + "'");

					if (folderrecurs.Length > 0)
					{
						folderrecurs[0]["Start"] = x.GartarelAppt.Start.GetDeviceValue();
						folderrecurs[0]["End"] = x.GartarelAppt.End.GetDeviceValue();

						// Only the non-recurring case is reset here. The stored recurrence flags
						// of a recurring item are left unchanged.
						if ((int)x.IOSAppt.recType.GetSyncValue() != 1)
						{
							folderrecurs[0]["RecurPattern"] = DBNull.Value;
							folderrecurs[0]["IsRecurrening"] = 0;
							folderrecurs[0]["AppointmentType"] = 0;
						}

						folderrecurs[0]["AllDay"] = x.GartarelAppt.AllDay.GetDeviceValue();
						folderrecurs[0]["Location"] = x.GartarelAppt.Location.GetDeviceValue();
					}
					#endregion

					#region SyncRes

					// Storing the device hash as HASHVAL records the item as in step with the
					// device.
					DataRow[] resRows = dtSyncRes.Select("LID='" + x.LID + "'");
					if (resRows.Length > 0)
					{
						resRows[0]["HASHVAL"] = x.RHASH;
						resRows[0]["CONFIRMED"] = 1;
					}

					#endregion
					#region Xml für die Rückmeldung

					AppendActionNodes(actionsDoc.OwnerDocument, row_entry, action, x.RID, null, null, null, null);

					#endregion
				}
				else if (action == "delete")
				{
					// The delete marks only the not-yet-marked Synchronizable row through
					// GCRecord. The other four tables are not touched, and removing the sync row
					// drops the pairing.
					DataRow[] syncs = dtlSynchronizable.Select("OID='" + x.LID + "' AND GCRecord IS NULL");
					if (syncs.Length > 0)
					{
						DataRow syncRow = syncs[0];
						syncRow["GCRecord"] = "333";
					}

					DataRow[] resRows = dtSyncRes.Select("LID='" + x.LID + "'");
					if (resRows.Length > 0)
					{
						resRows[0].Delete();
					}

					#region Xml für die Rückmeldung

					// The subject, description and dates come from the local sync values.
					// Appending "" turns null into empty, and AppendActionNodes then leaves those
					// elements out.
					AppendActionNodes(actionsDoc.OwnerDocument, row_entry, action, x.RID,
						x.GartarelAppt.Subject.GetSyncValue() + "",
						x.GartarelAppt.Description.GetSyncValue() + "",
						NorvaTro.NG.IOSDateValue.FromSyncValue("sd", null, x.GartarelAppt.Start.SyncValue).GetDeviceValue() + "",
						NorvaTro.NG.IOSDateValue.FromSyncValue("ed", null, x.GartarelAppt.End.SyncValue).GetDeviceValue() + "");

					#endregion
				}
			}

			#region Änderungen speichern

			// All five tables are saved after the loop. For sync rows only the pending changes
			// from both builders are passed, through GetChanges.
			localDB.SaveNonRecurringTables(
				dtlSynchronizable.DataSet,
				dtlFolderItem.DataSet,
				dtlFolderRecurItem.DataSet,
				dtlFolderApptItem.DataSet,
				dtlAppt2Folder.DataSet);

			localDB.SaveSyncRes(dtSyncRes.DataSet.GetChanges(), "APPT");

			#endregion

		}

		/// <summary>
		/// ACTION_SERVER and EVENT_IDENTIFIER_SERVER are always appended. Title, notes and the
		/// start and end elements appear only for non-empty strings, which only the delete branch
		/// passes.
		/// </summary>
		private void AppendActionNodes(XmlDocument doc, XmlElement serverItem, string p_strAction, string p_strRID, string p_strSubj, string p_strDesc, string p_strStart, string p_strEnd)
		{
			XmlElement child_2;

			child_2 = doc.CreateElement("ACTION_SERVER");
			child_2.InnerText = p_strAction;
			serverItem.AppendChild(child_2);

			child_2 = doc.CreateElement("EVENT_IDENTIFIER_SERVER");
			child_2.InnerText = p_strRID;
			serverItem.AppendChild(child_2);

			if (!string.IsNullOrEmpty(p_strSubj))
			{
				child_2 = doc.CreateElement("TITLE_SERVER");
				child_2.InnerText = p_strSubj;
				serverItem.AppendChild(child_2);
			}

			if (!string.IsNullOrEmpty(p_strDesc))
			{
				child_2 = doc.CreateElement("NOTES_SERVER");
				child_2.InnerText = p_strDesc;
				serverItem.AppendChild(child_2);
			}

			if (!string.IsNullOrEmpty(p_strStart))
			{
				child_2 = doc.CreateElement("START_DATE_SERVER");
				child_2.InnerText = p_strStart;
				serverItem.AppendChild(child_2);
			}

			if (!string.IsNullOrEmpty(p_strEnd))
			{
				child_2 = doc.CreateElement("END_DATE_SERVER");
				child_2.InnerText = p_strEnd;
				serverItem.AppendChild(child_2);
			}

		}

		/// <summary>
		/// erstellt das Xml mit den Änderungen, die über iphone gemacht wurden
		/// </summary>
		/// <param name="appts"></param>
		/// <returns></returns>
		private string BuildRemoteActions(SyncObjectCollection appts)
		{
			// The document is built in memory, and WriteStartDocument(false) writes
			// standalone="no" into the declaration.
			var sw = new StringWriter();
			var xml = new XmlTextWriter(sw);
			xml.WriteStartDocument(false);
			xml.WriteStartElement("IPHONEAPPTSYNC");
			bool allEmpty = true;
			foreach (SyncObject appt in appts)
			{
				// An empty remote action means the device needs nothing for this object.
				string action = appt.GetRemoteAction();
				if (action != "")
				{
					int oldStartDateDeviceValue = 0;
					// For deletes the old start value comes from the device record, or stays 0
					// when there is none. For new and updated items it is taken from the local
					// start before AcceptGartarelValues runs.
					if (action == "delete")
					{
						if (appt.IOSAppt != null)
						{
							oldStartDateDeviceValue = (int)appt.IOSAppt.sd.GetDeviceValue();
						}
					}
					else
					{
						oldStartDateDeviceValue = (int)NorvaTro.NG.IOSDateValue.FromSyncValue("sd", null, appt.GartarelAppt.Start.SyncValue).GetDeviceValue();
						appt.AcceptGartarelValues();
					}

					BuildRemoteNodeAppt(xml, action, appt, appts, oldStartDateDeviceValue);
					allEmpty = false;
				}
			}
			// A single APPT with ACTION "empty" is written when no action was produced, so the
			// reply always holds at least one APPT element.
			if (allEmpty)
			{
				xml.WriteStartElement("APPT");
				xml.WriteStartElement("ACTION");
				xml.WriteValue("empty");
				xml.WriteEndElement(); // action
				xml.WriteEndElement(); // APPT
			}
			xml.WriteEndElement(); // IPHONEAPPTSYNC
			xml.WriteEndDocument();
			xml.Close();

			string strResponse = sw.ToString();

			return strResponse;
		}

		/// <summary>
		/// erstellt einen Xml-Knoten, in dem der Termin und dessen Änderungen so aufbereitet sind, 
		/// dass sie an das iPhone geschickt und von dort angezeigt werden können
		/// </summary>
		/// <param name="xml"></param>
		/// <param name="action"></param>
		/// <param name="appt"></param>
		/// <param name="appts"></param>
		/// <param name="oldStartDateDeviceValue"></param>
		private void BuildRemoteNodeAppt(XmlTextWriter xml, string action, SyncObject appt, SyncObjectCollection appts, int oldStartDateDeviceValue)
		{
			// Each APPT element begins with ACTION, and the fields that follow depend on it.
			xml.WriteStartElement("APPT");
			xml.WriteStartElement("ACTION");
			xml.WriteValue(action);
			xml.WriteEndElement();
			if (action == "delete")
			{
				// The delete branch reads IOSAppt and ResRow, so both must be set. The deleted row
				// is only marked here and reaches the database through GetChanges in
				// MakeLocalActions.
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

				appt.ResRow.Delete();
			}
			else if (action == "new" || action == "update")
			{
				if (action == "new")
				{
					// A new item is sent with its local ID. An unconfirmed sync row is added with
					// the local hash, and SyncOk later fills its RID from the device's mapping.
					xml.WriteStartElement("GARTAREL_ID");
					xml.WriteValue(appt.LID);
					xml.WriteEndElement(); // GARTAREL_ID

					DataRow syncRow = dtSyncRes.NewRow();
					syncRow["RTYPE"] = "IOS";
					syncRow["LID"] = appt.LID;
					syncRow["RHOST"] = Request["remoteHost"];
					syncRow["FOLDEROID"] = syncFolder;
					syncRow["CONFIRMED"] = 0;
					syncRow["HASHVAL"] = appt.LHASH;
					dtSyncRes.Rows.Add(syncRow);
				}
				else if (action == "update")
				{
					xml.WriteStartElement("EVENT_IDENTIFIER");
					xml.WriteValue(appt.RID);
					xml.WriteEndElement();

					// The stored hash becomes the local hash being sent, which records the pair as
					// matching.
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
					// START_DATE_OLD and RECID are written only in this branch when IOSAppt is
					// set.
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

				int appointmentType = (int)appt.GartarelAppt.AppointmentType.GetSyncValue();

			}
			xml.WriteEndElement(); // APPT

		}

		/// <summary>
		/// Liefert die Liste von Apppointments mit den aktuellen Werten aus der 
		/// Datenbank jeweils mit den Änderungsflags zum SyncService.
		/// </summary>
		/// <returns></returns>
		private SyncObjectCollection BuildCompareTableAppts(out DataTable dtlSynchronizable, out DataTable dtlFolderItem, out DataTable dtlFolderRecurItem, out DataTable dtlFolderApptItem, out DataTable dtlAppt2Folder)
		{
			// coll gathers every pairing. todelete starts with every stored sync row and loses
			// each one matched on the device or locally. Whatever remains is removed from coll, so
			// pairings found on neither side drop out.
			var coll = new SyncObjectCollection();
			var todelete = new SyncObjectCollection();

			dtSyncRes = localDB.GetSyncRes(Request["remoteHost"], "APPT", syncFolder).Tables[0];
			SyncObject obj;
			foreach (DataRow syncRow in dtSyncRes.Rows)
			{
				obj = SyncObject.FromDataRow(syncRow);
				coll.Add(obj);
				todelete.Add(obj);
			}

			{ // lokale Änderungen holen
				var existinglids = new List<string>();
				// Each appt_i is split into properties, and its "id" gives the RID. A known RID
				// keeps its pairing, and its LID is collected so the non-recurring query can
				// include it. A new RID starts a fresh object.
				int apptCount = Convert.ToInt32(Request["apptCount"]);
				for (var i = 0; i < apptCount; i++)
				{
					string apptData = Request["appt_" + i];
					string[] apptProps = apptData.Split(splitterValue, StringSplitOptions.RemoveEmptyEntries);
					string rid = GetRemoteId(apptProps);
					var appt = coll.GetByRID(rid);
					if (appt == null)
					{
						appt = new SyncObject();
						appt.RID = rid;
						coll.Add(appt);
					}
					else
					{
						todelete.Remove(appt);
						string existingLid = appt.LID;
						if (existingLid != "")
						{
							existinglids.Add(existingLid);
						}
					}
					// Appending "" stores an empty host instead of null when remoteHost is
					// missing.
					appt.RHOST = Request["remoteHost"] + "";
					appt.IOSAppt = new IOSAppointment();
					appt.IOSAppt.FillFromStringArray(splitterProperty, apptProps);
					// RHASH is computed from the device's values and compared later with the
					// stored HASHVAL and LHASH.
					appt.RHASH = appt.IOSAppt.GetSyncHash();
				}

				DataTable dt = null; // komplette Sicht

				// The recurring scope loads the folder's recurring items and expands their pattern
				// into columns. Otherwise the date window is used, together with existinglids.
				if (this.isRecurringScope)
				{
					dt = localDB.GetRecurringTable_ByFolder(syncFolder, out dtlSynchronizable, out dtlFolderItem, out dtlFolderRecurItem, out dtlFolderApptItem, out dtlAppt2Folder);
					RecurrenceUtil.AddApptTableColumns(dt);
					RecurrenceUtil.ExtractRecurrencePatternToTable(dt);
				}
				else
				{
					dt = localDB.GetNonRecurringTable_ByFolder(syncFolder, this.apptScopeStart, this.apptScopeEnd, out dtlSynchronizable, out dtlFolderItem, out dtlFolderRecurItem, out dtlFolderApptItem, out dtlAppt2Folder, existinglids);
				}

				string lid;
				SyncObject obj_2;
				bool exists;
				foreach (DataRow row in dt.Rows)
				{
					// Rows that have GCRecord set are skipped, so they are not removed from
					// todelete here.
					if (row["GCRecord"] != DBNull.Value)
					{
						continue;
					}
					lid = row["OID"] + "";
					obj_2 = coll.GetByLID(lid);
					exists = false;
					if (obj_2 == null)
					{
						obj_2 = new SyncObject();
						obj_2.LID = lid;
					}
					else
					{
						exists = true;
						todelete.Remove(obj_2);
					}
					obj_2.RHOST = Request["remoteHost"] + "";
					obj_2.GartarelAppt = new GartarelAppointment();
					obj_2.GartarelAppt.FillFromDataRow(row);
					// LHASH is computed only when the object does not already carry one.
					if ((obj_2.LHASH ?? "") == "")
					{
						obj_2.LHASH = obj_2.GartarelAppt.GetSyncHash();
					}
					// The pairing is known and the device sent no record for it, yet the local
					// hash differs from the stored one. RHASH is then set to LHASH.
					if (exists && obj_2.RID != "" && obj_2.RHASH == "" && obj_2.LHASH != obj_2.HASHVAL)
					{
						obj_2.RHASH = obj_2.LHASH;
					}
					if (!exists) { coll.Add(obj_2); }
				}

				// Removal happens after both passes, so a match on either side keeps the object.
				foreach (SyncObject o in todelete)
				{
					coll.Remove(o);
				}

				// A compare log is written to a numbered file, and any failure is ignored so
				// logging cannot stop the sync. D2 formats 7 as "07_SyncCompare.html".
				try
				{
					int logNum;
					string logPath = Service.GetLogDirAndNum(out logNum);
					string filename = Path.Combine(logPath, logNum.ToString("D2") + "_SyncCompare.html");
					coll.WriteCompareLog(filename, System.Data.XmlWriteMode.WriteSchema);
				} catch (Exception) { }

				return coll;
			}
		}

		/// <summary>
		/// decoded eine URL-codierte Zeichenfolge
		/// zu dieser Funktion gibt es eine Alternative im NET Framework: HttpUtility.UrlDecode (ist speicherhungrig)
		/// </summary>
		/// <param name="apptProp">Zeichenfolge</param>
		/// <returns>decodeiert</returns>
		private string SaverUrlDecode(string apptProp)
		{
			// Each pattern is replaced once, in order, and only in lowercase, so %2B is left as it
			// is. "%2520" gives "%20" because %25 is replaced after %20.
			string encoded = apptProp.Replace("%20", " ")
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

			return encoded;
		}

		/// <summary>
		/// Each property is split on {__}, and the first one whose key is "id" returns its value.
		/// If none matches the result is null. An "id" property without a separator would make
		/// keyValue[1] throw.
		/// </summary>
		private static string GetRemoteId(string[] apptProps)
		{
			foreach (string prop in apptProps)
			{
				string[] keyValue = prop.Split(splitterProperty, StringSplitOptions.None);
				if (keyValue[0] == "id")
				{
					return keyValue[1];
				}
			}
			return null;
		}

		/// <summary>
		/// Set only in the constructor, when SCOPEFROM and SCOPETO are both 9999.
		/// </summary>
		private bool isRecurringScope;
	}
}
