/*
 * Runs a two-way sync of non-recurring appointments between one Google calendar and one local
 * calendar folder. sync() resolves both folder names, then buildCompareTableAppts merges three
 * inputs into one compare table keyed by RID and LID: the stored sync records with their last
 * agreed HASHVAL, the Google events, and the local appointments. makeRemoteActions pushes local
 * inserts, changes and deletions to Google and records each through saveAction. makeLocalActions
 * then applies Google inserts, changes and deletions to the local tables and saves them.
 * dtSyncRes, rHost and the result lists are shared instance state, so the compare table must be
 * built before either action method runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using BLL;
using GoogleSyncService.Resources;
using System.Data.OleDb;

using System.Globalization;
using Google.GData.Client;
using Google.GData.Extensions;
using System.Text.RegularExpressions;
using Google.Apis.Calendar.v3;
using Google.Apis.Calendar.v3.Data;
using Google.Apis.Services;
using System.Web;

namespace GoogleSyncService
{
    /// <summary>
    /// All members work on the one pair of folders named in gsettings, and the action methods read
    /// fields that sync() and buildCompareTableAppts fill in first.
    /// </summary>
    internal class SyncAppts
    {
        /// <summary>
        /// Only its Credentials are used, by GetCalendarService; buildCompareTableAppts and
        /// makeRemoteActions each declare a local variable of the same name that hides this field.
        /// </summary>
        GSyncService service;
        LocalDB localDB;

        string pUserID;
        GSyncServiceSettings gsettings;
        GSyncServiceResult gresult;

        /// <summary>
        /// Per-side result lists, created in sync() and appended to gresult when it ends:
        /// sResultGoogle collects what was sent to Google, sResultGartarel what was changed
        /// locally.
        /// </summary>
        SyncResultList sResultGartarel;
        SyncResultList sResultGoogle;

        /// <summary>
        /// Progress store written by status(); when it is null, status() does nothing.
        /// </summary>
        private HttpApplicationState Application;
        private string sessionid;

        /// <summary>
        /// Google calendar id, assigned in buildCompareTableAppts and written into every compare
        /// row and every new sync record, so it must be set before saveAction or makeLocalActions
        /// run.
        /// </summary>
        String rHost;

        // List mit Infos bezüglich des letzten Sync läd Daten ein
        DataTable dtSyncRes;

        // zum Vergleichen von Googledaten mit lokalen Daten
        Dictionary<string, string> colNamesLocal2Sync;

        // für lokale Datenbearbeitung
        DataTable dtObjectTypes;

        /// <summary>
        /// Each phase opens and closes its own element on this logger, so start and end calls must
        /// stay paired for the log to nest correctly.
        /// </summary>
        XmlLogger logger;

        /// <summary>
        /// Stores the collaborators for one run and loads the object-types table once, because
        /// makeLocalActions needs the type id for every local row it creates or changes.
        /// </summary>
        public SyncAppts(LocalDB localDB, string userID, GSyncServiceSettings gsettings, GSyncServiceResult gresult, XmlLogger logger, HttpApplicationState Application, string sessionid, GSyncService service)
        {
            this.service = service;
            this.localDB = localDB;
            this.pUserID = userID;
            this.gsettings = gsettings;
            this.logger = logger;
            this.Application = Application;
            this.sessionid = sessionid;
            this.gresult = gresult;
            // Maps each column of the local appointment table to its compare-table column. The
            // local input loop looks up every local column here, so a column absent from this map
            // makes that loop throw KeyNotFoundException.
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

            dtObjectTypes = localDB.GetObjectTypesTable();
        }

        /// <summary>
        /// Validates the folder settings, then runs the phases in a fixed order (compare, remote,
        /// local) and returns the shared gresult with one result list added per side. Errors from
        /// folder lookup or from a remote action other than a GDataRequestException propagate out
        /// of this method.
        /// </summary>
        public GSyncServiceResult sync()
        {
            // Both folder ids are required; an empty value fails before any Google or database
            // call is made.
            if (String.IsNullOrEmpty(gsettings.gartarelCalendarFolder))
            {
                throw new ArgumentException(Strings.NO_GARTAREL_CALENDAR_FOLDER_SPECIFIED);
            }
            if (String.IsNullOrEmpty(gsettings.googleCalendarFolder))
            {
                throw new ArgumentException(Strings.NO_GOOGLE_CALENDAR_FOLDER_SPECIFIED);
            }

            // Both names serve only for logging, status text and the result lists, but
            // getGoogleFolderName also fails early when the calendar id cannot be read.
            string gartarelFolderName = localDB.getGartarelFolderName(gsettings.gartarelCalendarFolder);
            string googleFolderName = this.getGoogleFolderName(gsettings.googleCalendarFolder);
            sResultGartarel = new SyncResultList();
            sResultGartarel.foldername = gartarelFolderName;
            sResultGoogle = new SyncResultList();
            sResultGoogle.foldername = googleFolderName;

            logger.WriteElementString("GoogleFolder", googleFolderName);
            logger.WriteElementString("GartarelFolder", gartarelFolderName);

            // Sets text and URL only, leaving any earlier percentage in place.
            status(null, Strings.LOADING_CALENDAR + googleFolderName + ", " + gartarelFolderName, "https://www.google.com/calendar/");

            logger.WriteStartElement("BuildCompareTable");
            DataTable dtlFolderRecurItem;
            DataTable dtlSynchronizable;
            DataTable dtlConfiguration;
            DataTable dtlFolderApptItem;
            DataTable dtlAppt2Folder;
            // The five out tables are the local tables that buildCompareTableAppts receives from
            // the database. They are passed on to makeLocalActions, which edits them and saves
            // them.
            DataTable dtCompare = buildCompareTableAppts(out dtlSynchronizable, out dtlConfiguration, out dtlFolderRecurItem, out dtlFolderApptItem, out dtlAppt2Folder);
            logger.writedtCompare(dtCompare);
            logger.WriteEndElement();

            status(null, Strings.UPDATING_GOOGLE_CALENDAR + googleFolderName, null);
            logger.WriteStartElement("makeRemoteActions");
            // Remote actions must come first: saveAction inside them persists dtSyncRes and calls
            // AcceptChanges, so the later GetChanges in makeLocalActions only sends what the local
            // phase changed.
            makeRemoteActions(dtCompare);
            logger.WriteEndElement();
            status(null, Strings.UPDATING_GARTAREL_CALENDAR + gartarelFolderName, null);
            logger.WriteStartElement("makeLocalActions");
            makeLocalActions(dtCompare, dtlSynchronizable, dtlConfiguration, dtlFolderRecurItem, dtlFolderApptItem, dtlAppt2Folder);
            logger.WriteEndElement();

            // The lists are added even if they are empty, so gresult gains one entry per side for
            // every completed run.
            gresult.lApptsGoogle.Add(sResultGoogle);
            gresult.lApptsGartarel.Add(sResultGartarel);
            return gresult;
        }

        #region helpers
        /// <summary>
        /// Reads the calendar-list entry for the id and returns its Summary. Any failure is logged
        /// and replaced by a folder-not-existing exception, so the original error survives only in
        /// the log.
        /// </summary>
        private String getGoogleFolderName(string folderid)
        {
            try
            {
                var ws = this.GetCalendarService();

                var acls = ws.CalendarList.Get(folderid).Execute();
                return acls.Summary;
            }
            catch (Exception e)
            {
                logger.WriteException(e);
                throw new Exception(Strings.GOOGLE_CALENDAR_FOLDER_NOT_EXISTING);
            }
        }
        /// <summary>
        /// Builds a new CalendarService from the run's credentials on every call; it is called once
        /// each for the name lookup, the event read and the remote actions.
        /// </summary>
        private CalendarService GetCalendarService()
        {
            BaseClientService.Initializer init = new BaseClientService.Initializer();

            init.HttpClientInitializer = service.Credentials;
            init.ApplicationName = "Gartarel";

            var calendarService = new CalendarService(init);
            return calendarService;
        }

        /// <summary>
        /// Publishes progress under keys formed from the session id plus a suffix. Null or empty
        /// arguments are skipped, so each call changes only the values it passes and the others
        /// keep their last value.
        /// </summary>
        private void status(string prozent, string text, string url)
        {
            if (Application != null)
            {
                if (!String.IsNullOrEmpty(prozent))
                {
                    Application[sessionid + "prozent"] = prozent; // Save your variables in the application
                }
                if (!String.IsNullOrEmpty(text))
                {
                    Application[sessionid + "text"] = text; // Save your variables in the application
                }
                if (!String.IsNullOrEmpty(url))
                {
                    Application[sessionid + "url"] = url; // Save your variables in the application
                }
            }
        }
        #endregion


        #region compare tables

        /// <summary>
        /// Returns one row per appointment pair. Each sync record first adds a row with RID, LID
        /// and HASHVAL. A Google event with a matching RID fills that row's R columns and RHASH,
        /// otherwise it adds a row with no LID. A local appointment with a matching LID fills the L
        /// columns and LHASH, otherwise it adds a row with no RID. Sync-record rows matched by
        /// neither side are removed at the end. The out tables are reassigned by the local database
        /// call, so the empty tables created first are never the ones returned.
        /// </summary>
        private DataTable buildCompareTableAppts(out DataTable dtlSynchronizable, out DataTable dtlConfiguration, out DataTable dtlFolderRecurItem, out DataTable dtlFolderApptItem, out DataTable dtlAppt2Folder)
        {
            Hash appthash = new Hash();
            dtlAppt2Folder = new DataTable();
            dtlFolderApptItem = new DataTable();
            dtlConfiguration = new DataTable();
            dtlFolderRecurItem = new DataTable();
            dtlSynchronizable = new DataTable();

            DataTable dtCompare = new DataTable("COMPARE_APPT");
            dtCompare.Columns.Add("RID", typeof(string));
            dtCompare.Columns.Add("RIDNEW", typeof(string));
            dtCompare.Columns.Add("LID", typeof(string));
            dtCompare.Columns.Add("RHOST", typeof(string));
            dtCompare.Columns.Add("RHASH", typeof(string));
            dtCompare.Columns.Add("LHASH", typeof(string));
            dtCompare.Columns.Add("HASHVAL", typeof(string));
            dtCompare.Columns.Add("CONFIRMED", typeof(string));
            appendRemoteColumns(dtCompare);
            appendLocalColumns(dtCompare);

            // Compare rows and later sync records store the calendar id as their host.
            rHost = gsettings.googleCalendarFolder;

            // einlesen: bereits synchronisierte GARTAREL-Elemente
            List<DataRow> toRemove = new List<DataRow>();

            logger.WriteStartElement("SyncRes_Appt");
            // Only the sync records for this calendar, type APPT and local folder are loaded; the
            // same table is later edited by saveAction and makeLocalActions.
            dtSyncRes = localDB.GetSyncRes(rHost, "APPT", gsettings.gartarelCalendarFolder).Tables[0];

            foreach (DataRow existhash in dtSyncRes.Rows)
            {
                logger.WriteStartElement("SyncRes_ApptRow");
                logger.WriteElementString("RHOST", (string)existhash["RHOST"]);
                logger.WriteElementString("RID", (string)existhash["RID"]);
                logger.WriteElementString("LID", (string)existhash["LID"]);
                logger.WriteElementString("HASHVAL", (string)existhash["HASHVAL"]);
                logger.WriteEndElement();

                DataRow newrow = dtCompare.NewRow();

                newrow["RHOST"] = existhash["RHOST"];
                newrow["RID"] = existhash["RID"];
                newrow["LID"] = existhash["LID"];
                newrow["HASHVAL"] = existhash["HASHVAL"];

                dtCompare.Rows.Add(newrow);
                // Every sync-record row starts as a removal candidate and leaves this list as soon
                // as either side matches it.
                toRemove.Add(newrow);
            }
            logger.WriteEndElement();

            logger.WriteStartElement("RemoteInput");

            var service = GetCalendarService();

            // Define parameters of request.
            EventsResource.ListRequest listRequest = service.Events.List(gsettings.googleCalendarFolder);
            // Pages are requested in turn via NextPageToken until the service returns no further
            // token, and the events of all pages are collected.
            listRequest.MaxResults = 100000;
            // Each scope end is applied only when its no-scope flag is false; the local query
            // receives the same scope values further down.
            if (!gsettings.noScopeStart) listRequest.TimeMin = gsettings.scopeStartDate;
            if (!gsettings.noScopeEnd) listRequest.TimeMax = gsettings.scopeEndDate;

            // List events.
            Events calFeed = listRequest.Execute();
            List<Event> feedItems = new List<Event>(calFeed.Items);
            while (!String.IsNullOrEmpty(calFeed.NextPageToken))
            {
                listRequest.PageToken = calFeed.NextPageToken;
                calFeed = listRequest.Execute();
                feedItems.AddRange(calFeed.Items);
            }
            
            DataRow dRow;

            foreach (Event feedItem in feedItems)
            {
                // Events with a Recurrence rule or without a start or end are left out, so they
                // get no compare row and their sync records can be dropped from the comparison.
                if (feedItem.Recurrence != null || feedItem.Start == null || feedItem.End == null) continue;

                logger.WriteStartElement("ApptRemoteInputRow");
                // zugehörigen Eintrag finden!!!
                bool isold = false;
                dRow = dtCompare.NewRow();

                String RID = feedItem.Id;
                // RID is the Google event id; a match means this event was synced before and its
                // sync-record row is reused.
                DataRow[] existing = dtCompare.Select("RID='" + RID + "'");
                if (existing.Length == 0)
                {
                    dRow = dtCompare.NewRow();
                    logger.WriteElementString("ExistingID", "false");
                }
                else
                {
                    // The reused row already belongs to dtCompare, which is why it is not added
                    // again below.
                    dRow = existing[0];
                    isold = true;
                    logger.WriteElementString("ExistingID", "true");
                    toRemove.Remove(existing[0]);
                }
                dRow["RID"] = RID;
                dRow["RHOST"] = rHost;

                // A Start.Date string marks an all-day event; timed events carry Start.DateTime
                // instead, and the branch below reads only the matching field.
                Boolean allDay = !String.IsNullOrEmpty(feedItem.Start.Date);

                if (allDay)
                {
                    // All-day dates are parsed with the fixed yyyy-MM-dd pattern to midnight
                    // DateTime values, so they compare the same way as timed values.
                    dRow["RSTART"] = DateTime.ParseExact(feedItem.Start.Date, "yyyy-MM-dd", CultureInfo.InvariantCulture);
                    dRow["REND"] = DateTime.ParseExact(feedItem.End.Date, "yyyy-MM-dd", CultureInfo.InvariantCulture);
                }
                else
                {
                    dRow["RSTART"] = feedItem.Start.DateTime.Value;
                    dRow["REND"] = feedItem.End.DateTime.Value;
                }

                dRow["RTITLE"] = feedItem.Summary;
                dRow["RALLDAY"] = allDay;
                dRow["RLOCATION"] = feedItem.Location;
                // Converts every bare LF to CRLF while leaving existing CRLF pairs alone, so
                // "a\nb\r\nc" becomes "a\r\nb\r\nc" before the hash is taken; a null description
                // becomes an empty string.
                String desc = Regex.Replace(feedItem.Description ?? "", @"(?<!\r)\n", "\r\n");
                dRow["RCONTENT"] = desc;

                // The Event object itself is kept in the row so that the remote delete and update
                // can reuse it without another request.
                dRow["REVENT"] = feedItem;
                // RHASH is computed after all R columns are set. A row with no RHASH later means
                // the Google event was not read in this run.
                dRow["RHASH"] = appthash.GetGoogleRowHash(dRow);
                logger.WriteElementString("RID", "" + dRow["RID"]);
                logger.WriteElementString("RHOST", "" + dRow["RHOST"]);
                logger.WriteElementString("RTITLE", "" + dRow["RTITLE"]);
                logger.WriteElementString("RSTART", "" + dRow["RSTART"]);
                logger.WriteElementString("REND", "" + dRow["REND"]);
                logger.WriteElementString("RALLDAY", "" + dRow["RALLDAY"]);
                logger.WriteElementString("RLOCATION", "" + dRow["RLOCATION"]);
                logger.WriteElementString("RCONTENT", "" + dRow["RCONTENT"]);
                logger.WriteElementString("RHASH", "" + dRow["RHASH"]);
                logger.WriteEndElement();
                // Only new rows are added; a matched sync-record row is already in the table and
                // has been filled in place.
                if (!isold)
                    dtCompare.Rows.Add(dRow);
            }
            logger.WriteEndElement();

            // einlesen: GARTAREL-Elemente
            logger.WriteStartElement("LocalInput");
            // The second out parameter here is named dtlConfiguration, and that same table later
            // reaches makeLocalActions as its dtlFolderItem parameter, where it receives Subject
            // and Description values.
            DataTable dtGoogleEventFields = localDB.GetNonRecurringTable_ByFolder(
                gsettings.gartarelCalendarFolder,
                gsettings.scopeStartDate,
                gsettings.noScopeStart,
                gsettings.scopeEndDate,
                gsettings.noScopeEnd,
                out dtlSynchronizable,
                out dtlConfiguration,
                out dtlFolderRecurItem,
                out dtlFolderApptItem,
                out dtlAppt2Folder);

            // Local rows are merged after the remote ones, so a compare row may end up with the R
            // columns, the L columns, or both.
            foreach (DataRow drow in dtGoogleEventFields.Rows)
            {
                // Rows with a non-null GCRecord are treated as deleted and skipped, so their
                // compare row keeps a null LHASH.
                if (drow["GCRecord"] != DBNull.Value)
                    continue;
                logger.WriteStartElement("ApptLocalInputRow");
                // zugehörigen Eintrag finden!!!
                bool isold = false;
                dRow = null;
                String LID = drow["OID"].ToString();
                // LID is the local OID as a string; a match attaches the local values to the
                // existing sync-record row.
                DataRow[] existing = dtCompare.Select("LID='" + LID + "'");

                if (existing.Length == 0)
                {
                    dRow = dtCompare.NewRow();
                    logger.WriteElementString("ExistingID", "false");
                }
                else
                {
                    dRow = existing[0];
                    isold = true;
                    logger.WriteElementString("ExistingID", "true");
                    toRemove.Remove(existing[0]);
                }
                // Copies every local column into its mapped compare column and logs it under the
                // compare-column name.
                foreach (DataColumn col in drow.Table.Columns)
                {
                    String colName = col.ColumnName;
                    object val = drow[col];

                    // convert 0-1 (bool) values
                    if (col.ColumnName.Equals("AllDay"))
                        dRow[colNamesLocal2Sync[colName]] = val.Equals("1");
                    else
                        dRow[colNamesLocal2Sync[colName]] = val;
                    logger.WriteElementString("" + colNamesLocal2Sync[colName], "" + val);
                }
                // Set again here because a row created only from local data has no host yet.
                dRow["RHOST"] = rHost;
                // LHASH is computed from the filled compare row after all L columns have been
                // copied.
                dRow["LHASH"] = appthash.GetLocalRowHash(dRow);
                if (!isold)
                    dtCompare.Rows.Add(dRow);
                logger.WriteEndElement();
            }

            // Removes compare rows whose sync record matched neither a Google event nor a local
            // appointment in this run, so neither action phase touches them; the sync record
            // itself stays in dtSyncRes.
            foreach (DataRow drow in toRemove)
            {
                dtCompare.Rows.Remove(drow);
            }
            logger.WriteEndElement();

            return dtCompare;
        }
        #endregion

        /// <summary>
        /// Versendung der Änderungen nach Google
        /// </summary>
        /// <param name="dtCompare"></param>
        private void makeRemoteActions(DataTable dtCompare)
        {
            // A new service instance is used for all requests in this phase.
            var service = GetCalendarService();

            // progress to add
            if (dtCompare.Rows.Count == 0)
            {
                // With no rows, the divisor is set to 1 and one step is taken, so progress still
                // advances once for this phase.
                gsettings.divpercent_entries = 1;
                gsettings.performPercentStep();
                status(gsettings.getCurrentPercent(), null, null);
            }
            else
            {
                // One progress step is taken for each compare row in the loop below.
                gsettings.divpercent_entries = dtCompare.Rows.Count;
            }

            foreach (DataRow drow in dtCompare.Rows)
            {
                String action = "";
                try
                {
                    // progress
                    gsettings.performPercentStep();
                    // The step is reported before the row is handled, so a row that throws has
                    // already been counted.
                    status(gsettings.getCurrentPercent(), null, null);

                    logger.WriteStartElement("ApptRemoteActionRow");

                    // string.Concat turns DBNull into an empty string, so the empty-string tests
                    // below also cover columns that were never filled.
                    String RID = string.Concat(drow["RID"]);
                    String LID = string.Concat(drow["LID"]);
                    logger.WriteElementString("RID", RID);
                    logger.WriteElementString("LID", LID);
                    logger.WriteElementString("RHASH", string.Concat(drow["RHASH"]));
                    logger.WriteElementString("LHASH", string.Concat(drow["LHASH"]));
                    logger.WriteElementString("HASHVAL", drow["HASHVAL"].ToString());

                    // Fall 1 - neu hinzugefügt
                    if (LID != "" && RID == "" && drow["HASHVAL"] == DBNull.Value)
                    {
                        // Case 1 covers a local appointment with no Google event and no sync
                        // record. The id is a GUID in lower case without dashes (32 hex
                        // characters), created here so it is known without reading the insert
                        // response.
                        String id = Guid.NewGuid().ToString().ToLower().Replace("-", "");

                        action = "new";
                        Event newEvent = new Event();
                        newEvent.Id = id;
                        newEvent.Summary = string.Concat(drow["LSUBJECT"]);
                        newEvent.Description = string.Concat(drow["LDESC"]);
                        newEvent.Location = string.Concat(drow["LLOCATION"]);

                        newEvent.Start = new EventDateTime();
                        newEvent.End = new EventDateTime();
                        // The cast requires LALLDAY to be filled, which holds here because LID is
                        // set only by the local input loop or by a sync record.
                        if ((bool)drow["LALLDAY"])
                        {
                            newEvent.Start.Date = ((DateTime)drow["LSTART"]).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                            newEvent.End.Date = ((DateTime)drow["LEND"]).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            newEvent.Start.DateTime = (DateTime)drow["LSTART"];
                            newEvent.End.DateTime = (DateTime)drow["LEND"];
                        }

                        // The insert response is ignored; the event is identified later by the id
                        // set above.
                        service.Events.Insert(newEvent, gsettings.googleCalendarFolder).Execute();

                        // The new id goes to RIDNEW and RID stays empty; saveAction reads RIDNEW
                        // when it creates the sync record.
                        drow["RIDNEW"] = newEvent.Id;
                        drow["CONFIRMED"] = "1";
                        logger.WriteElementString("RIDNEW", string.Concat(drow["RIDNEW"]));
                        // The result entry is added only after the insert has succeeded.
                        sResultGoogle.lNew.Add(new SyncResultListEntry(newEvent.Summary, getSubtitle((DateTime)drow["LSTART"], (DateTime)drow["LEND"])));
                    }
                    // Fall 2 - existiert schon
                    else if (RID != "" && LID != "")
                    {
                        // Hash nicht angewendet, also löschen
                        if (drow["LHASH"] == DBNull.Value)
                        {
                            // A row with both ids but no LHASH has a sync record whose local
                            // appointment was not read in this run (deleted, marked with GCRecord,
                            // or outside the scope), so the Google event is deleted.
                            action = "delete";

                            // REVENT is filled only when the Google event was read, so this path
                            // assumes the event is still present on Google.
                            Event existingEvent = (Event)drow["REVENT"];
                            service.Events.Delete(gsettings.googleCalendarFolder, existingEvent.Id).Execute();
                            sResultGoogle.lDelete.Add(new SyncResultListEntry(existingEvent.Summary, ""));
                        }
                        // Update durchführen
                        else
                        {
                            // Update Google when the local hash differs from the last agreed
                            // HASHVAL and the Google event was read. For example, with HASHVAL h,
                            // RHASH h and LHASH k, Google is updated. If both sides changed (RHASH
                            // m, LHASH k), Google is still updated and makeLocalActions skips the
                            // row, so local changes win.
                            if (string.Concat(drow["LHASH"]) != string.Concat(drow["HASHVAL"]) && !String.IsNullOrEmpty(string.Concat(drow["RHASH"])))
                            {
                                action = "update";

                                Event existingEvent = (Event)drow["REVENT"];

                                existingEvent.Summary = string.Concat(drow["LSUBJECT"]);
                                existingEvent.Description = string.Concat(drow["LDESC"]);
                                existingEvent.Location = string.Concat(drow["LLOCATION"]);

                                if ((bool)drow["LALLDAY"])
                                {
                                    // Clearing the DateTime fields before setting Date leaves the
                                    // event with a single time form when it switches from timed to
                                    // all-day.
                                    existingEvent.Start.DateTime = null;
                                    existingEvent.End.DateTime = null;
                                    existingEvent.Start.Date = ((DateTime)drow["LSTART"]).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                                    existingEvent.End.Date = ((DateTime)drow["LEND"]).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                                }
                                else
                                {
                                    // The reverse of the all-day branch: the Date strings are
                                    // cleared before the timed values are set.
                                    existingEvent.Start.Date = null;
                                    existingEvent.End.Date = null;
                                    existingEvent.Start.DateTime = (DateTime)drow["LSTART"];
                                    existingEvent.End.DateTime = (DateTime)drow["LEND"];
                                }

                                // This entry is added before the update request runs, so it is
                                // already in lUpdate if the request fails.
                                sResultGoogle.lUpdate.Add(new SyncResultListEntry(existingEvent.Summary, getSubtitle((DateTime)drow["LSTART"], (DateTime)drow["LEND"])));

                                service.Events.Update(existingEvent, gsettings.googleCalendarFolder, existingEvent.Id).Execute();

                                drow["CONFIRMED"] = "1";
                            }
                        }
                    }
                    // Only rows that led to an action are written to the sync records; rows with
                    // no action leave dtSyncRes unchanged.
                    logger.WriteElementString("ACTION", action);
                    if (action != "")
                        saveAction(action, drow);
                    logger.WriteEndElement();
                }
                catch (System.Net.WebException wex)
                {
                    // Network failures abort the whole sync after being logged.
                    logger.WriteException(wex);
                    throw wex;
                }
                catch (Google.GData.Client.GDataRequestException grex)
                {
                    // For a GDataRequestException, the last entry in the list for the current
                    // action is moved to the end with an "Error: " prefix, and the loop continues
                    // with the next row.
                    logger.WriteException(grex);
                    switch (action)
                    {
                        case "new":
                            SyncResultListEntry newItem = sResultGoogle.lNew.Last();
                            sResultGoogle.lNew.RemoveAt(sResultGoogle.lNew.LastIndexOf(newItem));
                            newItem.title = "Error: " + newItem.title;
                            sResultGoogle.lNew.Add(newItem);
                            break;
                        case "update":
                            SyncResultListEntry updateItem = sResultGoogle.lUpdate.Last();
                            sResultGoogle.lUpdate.RemoveAt(sResultGoogle.lUpdate.LastIndexOf(updateItem));
                            updateItem.title = "Error: " + updateItem.title;
                            sResultGoogle.lUpdate.Add(updateItem);
                            break;
                        case "delete":
                            SyncResultListEntry deleteItem = sResultGoogle.lDelete.Last();
                            sResultGoogle.lDelete.RemoveAt(sResultGoogle.lDelete.LastIndexOf(deleteItem));
                            deleteItem.title = "Error: " + deleteItem.title;
                            sResultGoogle.lDelete.Add(deleteItem);
                            break;
                        default:
                            break;
                    }

                }
                catch (Exception ex)
                {
                    // Any other exception is logged and ends the sync, so later rows are not
                    // processed.
                    logger.WriteException(ex);
                    throw ex; 
                }
            }
        }

        /// <summary>
        /// Builds text from the start's abbreviated weekday followed by a dot, its short date and
        /// start time, then the localized TO text and the end's time only. All parts use the
        /// current culture, and the end date never appears.
        /// </summary>
        private String getSubtitle(DateTime start, DateTime end)
        {
            return String.Format("{0:ddd}. {0:d} - {0:t}", start) + " " + Strings.TO + " " + String.Format("{0:t}", end);
        }

        /// <summary>
        /// Bearbeitung der lokalen Kalender-Ansicht
        /// </summary>
        /// <param name="dtCompare"></param>
        /// <param name="dtlFolderRecurItem"></param>
        /// <param name="dtlFolderItem"></param>
        /// <param name="dtlSynchronizable"></param>
        public void makeLocalActions(DataTable dtCompare, DataTable dtlSynchronizable, DataTable dtlFolderItem, DataTable dtlFolderRecurItem, DataTable dtlFolderApptItem, DataTable dtlAppt2Folder)
        {
            // Looks up the object-type id of the local appointment class; indexing [0] throws if
            // that type name is missing from the table.
            int objecttype = (int)(dtObjectTypes.Select("TypeName='BLL.FolderApptItem'")[0]["OID"]);

            foreach (DataRow drow in dtCompare.Rows)
            {
                logger.WriteStartElement("ApptLocalActionRow");
                String RID = string.Concat(drow["RID"]);
                String LID = string.Concat(drow["LID"]);
                logger.WriteElementString("RID", RID);
                logger.WriteElementString("LID", LID);
                logger.WriteElementString("RHASH", string.Concat(drow["RHASH"]));
                logger.WriteElementString("LHASH", string.Concat(drow["LHASH"]));
                logger.WriteElementString("HASHVAL", drow["HASHVAL"].ToString());

                String action = "";

                // A Google event with no local appointment and no sync record is new locally.
                if (RID != "" && LID == "" && drow["HASHVAL"] == DBNull.Value)
                {
                    action = "new";
                }
                else if (RID != "" && LID != "")
                {
                    // Both ids set but no RHASH means the Google event of an existing pair was not
                    // read in this run, so the local appointment is deleted.
                    if (drow["RHASH"] == DBNull.Value)
                    {
                        action = "delete";
                    }
                    else if (string.Concat(drow["RHASH"]) != string.Concat(drow["HASHVAL"]) && string.Concat(drow["LHASH"]) == string.Concat(drow["HASHVAL"]))
                    {
                        // Update only when Google changed and the local side did not. For example,
                        // with HASHVAL h, RHASH m and LHASH h, the local side is updated; with
                        // LHASH k it is left alone.
                        action = "update";
                    }
                }

                if (action == "new")
                {
                    // The local OID is a GUID string with dashes and is used as the key in all
                    // five local tables and in the sync record.
                    LID = Guid.NewGuid().ToString(); // LID

                    DateTime date = DateTime.Now;
                    // insert new row in syncronizable table
                    DataRow drowsync = dtlSynchronizable.NewRow();
                    // Every new appointment gets one row in each of the five tables, all sharing
                    // this OID, plus a relation row to the folder.
                    drowsync["OID"] = LID;
                    drowsync["Created"] = date;
                    drowsync["LastModified"] = date;
                    drowsync["ObjectType"] = objecttype;
                    drowsync["OptimisticLockField"] = 0;
                    drowsync["UPDATE_ORIGINATOR_ID"] = 0;
                    dtlSynchronizable.Rows.Add(drowsync);

                    // insert new row in folderitem table
                    DataRow drowitem = dtlFolderItem.NewRow();
                    // This table is the third argument, which sync() passes from its
                    // dtlConfiguration variable.
                    drowitem["OID"] = LID;
                    drowitem["Subject"] = drow["RTITLE"];
                    drowitem["Description"] = drow["RCONTENT"];
                    drowitem["Label"] = 0;
                    drowitem["IsPrivate"] = 0;
                    drowitem["UPDATE_ORIGINATOR_ID"] = 0;
                    dtlFolderItem.Rows.Add(drowitem);

                    // insert new row in folderrecuritem table
                    DataRow drowrecur = dtlFolderRecurItem.NewRow();
                    drowrecur["OID"] = LID;
                    String mAllDay;
                    // AllDay is stored as the string "1" or "0", the same form the local input
                    // loop reads back.
                    if ((bool)drow["RALLDAY"])
                    {
                        mAllDay = "1";
                    }
                    else
                    {
                        mAllDay = "0";
                    }
                    drowrecur["AllDay"] = mAllDay;

                    drowrecur["Start"] = (DateTime)drow["RSTART"];
                    drowrecur["End"] = (DateTime)drow["REND"];
                    // Rows created here are always non-recurring, which matches the non-recurring
                    // table they are loaded from.
                    drowrecur["RecurPattern"] = DBNull.Value;
                    drowrecur["IsRecurrening"] = 0;
                    drowrecur["Location"] = drow["RLOCATION"];
                    drowrecur["Status"] = LongIDMapping.ofDefault;
                    drowrecur["AppointmentType"] = OutlookAppointmentTypes.ofNormal;
                    drowrecur["UPDATE_ORIGINATOR_ID"] = 0;
                    dtlFolderRecurItem.Rows.Add(drowrecur);

                    DataRow drowApptItem = dtlFolderApptItem.NewRow();
                    drowApptItem["OID"] = LID;
                    drowApptItem["UPDATE_ORIGINATOR_ID"] = 0;
                    dtlFolderApptItem.Rows.Add(drowApptItem);

                    // insert relation to folder
                    DataRow drowf2i = dtlAppt2Folder.NewRow();
                    // The relation row gets its own OID and links the folder id to the item OID.
                    drowf2i["OID"] = Guid.NewGuid();
                    drowf2i["Folders"] = gsettings.gartarelCalendarFolder;
                    drowf2i["Items"] = LID;
                    drowf2i["OptimisticLockField"] = 0;
                    drowf2i["UPDATE_ORIGINATOR_ID"] = 0;
                    dtlAppt2Folder.Rows.Add(drowf2i);

                    // insert or update row in syncres table
                    DataRow drowsr = null;
                    // The new sync record stores HASHVAL equal to RHASH, so on the next run the
                    // Google side counts as unchanged while RHASH stays the same.
                    DataRow[] resultsr = dtSyncRes.Select("LID='" + LID + "'");
                    if (resultsr.Length == 0)
                    {
                        drowsr = dtSyncRes.NewRow();
                        drowsr["RTYPE"] = "GOOGLE";
                    }
                    else
                    {
                        drowsr = resultsr[0];
                    }
                    drowsr["LID"] = LID;
                    drowsr["RID"] = RID;
                    drowsr["HASHVAL"] = drow["RHASH"];
                    drowsr["CONFIRMED"] = 1;
                    drowsr["RHOST"] = rHost;
                    drowsr["FOLDEROID"] = gsettings.gartarelCalendarFolder;

                    sResultGartarel.lNew.Add(new SyncResultListEntry(string.Concat(drow["RTITLE"]), 
                        getSubtitle((DateTime)drow["RSTART"], (DateTime)drow["REND"])));

                    // Only a row that was newly created (still detached) is added; a found row is
                    // already in the table.
                    if (drowsr.RowState == DataRowState.Detached)
                    {
                        dtSyncRes.Rows.Add(drowsr);
                    }

                }
                else if (action == "update")
                {
                    // Each lookup below is guarded by a length check, so a missing row in any one
                    // table is skipped without an error.
                    DateTime date = DateTime.Now;
                    // update synctable
                    DataRow[] rowssync = dtlSynchronizable.Select("OID='" + LID + "'");
                    if (rowssync.Length > 0)
                    {
                        rowssync[0]["LastModified"] = date;
                        rowssync[0]["ObjectType"] = objecttype;
                        if (rowssync[0]["OptimisticLockField"] != DBNull.Value)
                        {
                            // The optimistic-lock counter is incremented only when it already has
                            // a value.
                            rowssync[0]["OptimisticLockField"] = (Convert.ToInt32(rowssync[0]["OptimisticLockField"]) + 1);
                        }
                    }

                    // update itemtable
                    DataRow[] rowsitem = dtlFolderItem.Select("OID='" + LID + "'");
                    if (rowsitem.Length > 0)
                    {
                        rowsitem[0]["Subject"] = drow["RTITLE"];
                        rowsitem[0]["Description"] = drow["RCONTENT"];
                    }

                    // update recuritemtable
                    DataRow[] rowsrecur = dtlFolderRecurItem.Select("OID='" + LID + "'");
                    // The Status column is set only when a row is created; an update leaves it
                    // unchanged.
                    if (rowsrecur.Length > 0)
                    {
                        rowsrecur[0]["Start"] = (DateTime)drow["RSTART"];
                        rowsrecur[0]["End"] = (DateTime)drow["REND"];
                        rowsrecur[0]["RecurPattern"] = DBNull.Value;
                        rowsrecur[0]["IsRecurrening"] = 0;
                        String mAllDay;
                        if ((bool)drow["RALLDAY"])
                        {
                            mAllDay = "1";
                        }
                        else
                        {
                            mAllDay = "0";
                        }
                        rowsrecur[0]["AllDay"] = mAllDay;

                        rowsrecur[0]["Location"] = drow["RLOCATION"];
                        rowsrecur[0]["AppointmentType"] = OutlookAppointmentTypes.ofNormal;
                    }
                    // update synctable
                    DataRow[] rowssr = dtSyncRes.Select("LID='" + LID + "'");
                    if (rowssr.Length > 0)
                    {
                        // Setting HASHVAL to RHASH marks the Google version as the agreed state
                        // for the next comparison.
                        rowssr[0]["HASHVAL"] = drow["RHASH"];
                        rowssr[0]["CONFIRMED"] = 1;
                    }
                    sResultGartarel.lUpdate.Add(new SyncResultListEntry(string.Concat(drow["RTITLE"]),
                        getSubtitle((DateTime)drow["RSTART"], (DateTime)drow["REND"])));


                }

                else if (action == "delete")
                {
                    // Only a row not yet marked is matched. The delete sets GCRecord instead of
                    // removing the row, so the record stays in the table but is marked.
                    DataRow[] rowssync = dtlSynchronizable.Select("OID='" + LID + "' AND GCRecord IS NULL");
                    if (rowssync.Length > 0)
                    {
                        DataRow rowsync = rowssync[0];
                        rowsync["GCRecord"] = "333";
                    }
                    sResultGartarel.lDelete.Add(new SyncResultListEntry(string.Concat(drow["LSUBJECT"]), ""));
                    // The sync record is deleted so the pair is not compared again on the next
                    // run.
                    DataRow[] rowssr = dtSyncRes.Select("LID='" + LID + "'");
                    if (rowssr.Length > 0)
                    {
                        rowssr[0].Delete();
                    }
                }

                logger.WriteElementString("ACTION", action);
                logger.WriteEndElement();
            }
            // Saves the DataSets that own the local tables, including the rows added, changed or
            // marked in the loop above.
            localDB.SaveNonRecurringTables(dtlSynchronizable.DataSet, dtlFolderItem.DataSet, dtlFolderRecurItem.DataSet, dtlFolderApptItem.DataSet, dtlAppt2Folder.DataSet);
            // Sends only the sync-record changes made since the last AcceptChanges, which
            // saveAction calls after each remote action.
            localDB.SaveSyncRes(dtSyncRes.DataSet.GetChanges(), "APPT");
        }

        /// <summary>
        /// Für die final gesyncten Zeilen wird das Protokoll gespeichert
        /// </summary>
        /// <param name="action"></param>
        /// <param name="row"></param>
        private void saveAction(String action, DataRow row)
        {
            // Records the result of one remote action in dtSyncRes and saves it right away, so
            // actions already done on Google stay recorded even if a later row aborts the sync.
            if (action == "delete")
            {
                // Delete removes the sync record found by the row's RID, so the pair is not
                // compared again.
                DataRow[] results = dtSyncRes.Select("RID='" + row["RID"] + "'");
                if (results.Length > 0)
                    results[0].Delete();
            }
            else if (action == "new" || action == "update")
            {
                if (action == "new")
                {
                    // A new record pairs the id just created on Google with the local OID and
                    // stores LHASH as the agreed hash, so the local side counts as unchanged on
                    // the next run.
                    DataRow newRow = dtSyncRes.NewRow();
                    newRow["RTYPE"] = "GOOGLE";
                    newRow["RID"] = row["RIDNEW"];
                    newRow["LID"] = row["LID"];
                    newRow["RHOST"] = rHost;
                    newRow["FOLDEROID"] = gsettings.gartarelCalendarFolder;
                    newRow["CONFIRMED"] = row["CONFIRMED"];
                    newRow["HASHVAL"] = row["LHASH"];
                    dtSyncRes.Rows.Add(newRow);
                }
                else if (action == "update")
                {
                    // Update moves the agreed hash to the local hash, which was just sent to
                    // Google.
                    DataRow[] results = dtSyncRes.Select("RID='" + row["RID"] + "'");
                    if (results.Length > 0)
                        results[0]["HASHVAL"] = row["LHASH"];
                }
            }
            // Saves the whole DataSet after every action; the AcceptChanges below keeps later
            // GetChanges calls to rows changed after this point.
            localDB.SaveSyncRes(dtSyncRes.DataSet, "APPT");
            dtSyncRes.DataSet.AcceptChanges();
        }

        #region helpers
        /// <summary>
        /// Adds the columns filled from Google events; RALLDAY is Boolean so the action methods can
        /// cast it directly.
        /// </summary>
        private void appendRemoteColumns(DataTable dtCompare)
        {
            dtCompare.Columns.Add("RTITLE", typeof(string));
            dtCompare.Columns.Add("RSTART", typeof(DateTime));
            dtCompare.Columns.Add("REND", typeof(DateTime));
            dtCompare.Columns.Add("RALLDAY", typeof(Boolean));
            dtCompare.Columns.Add("RCONTENT", typeof(string));
            dtCompare.Columns.Add("RLOCATION", typeof(string));
            // Holds the Event object read from Google, which the remote delete and update reuse.
            dtCompare.Columns.Add("REVENT", typeof(Event));

        }
        #endregion

        #region helpers
        /// <summary>
        /// Adds the columns filled through the local-to-compare column map; LALLDAY is Boolean
        /// because the local AllDay value is converted before it is stored.
        /// </summary>
        private void appendLocalColumns(DataTable dtCompare)
        {
            dtCompare.Columns.Add("LSTART", typeof(DateTime));
            dtCompare.Columns.Add("LEND", typeof(DateTime));
            dtCompare.Columns.Add("LSUBJECT", typeof(string));
            dtCompare.Columns.Add("LDESC", typeof(string));
            dtCompare.Columns.Add("LALLDAY", typeof(Boolean));
            dtCompare.Columns.Add("LLOCATION", typeof(string));
            dtCompare.Columns.Add("LSTATUS", typeof(string));
            dtCompare.Columns.Add("LGCRECORD", typeof(string));
        }
        #endregion

        /// <summary>
        /// Only clears references to a few fields and releases nothing else.
        /// </summary>
        ~SyncAppts()
        {
            dtSyncRes = null;
            dtObjectTypes = null;
            logger = null;
            service = null;
        }
    }
}
