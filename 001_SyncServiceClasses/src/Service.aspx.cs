/*
 * Serves one sync request per page load. It checks the four required request values, looks up the
 * user in the local database, checks the folder if one is given, and then branches on the command.
 * The login and folder-list commands write their reply and end the response at once. The sync
 * commands build a reply string through the sync class of their item type, and the OK commands
 * only confirm. Every failure, including a missing value or a bad login, becomes an error reply
 * through OutputHelper.WriteException, and the logger is closed in the finally block on every
 * path.
 */
using System;
using System.IO;
using System.Threading;
using GoogleSyncService;
using SyncService.Classes;

namespace SyncService
{
    /// <summary>
    /// The BlackBerry sync page: checks the request values, logs the user in, and hands the
    /// command to the sync class of its item type. The reply is written straight to the response.
    /// </summary>
    public class Service : System.Web.UI.Page
    {
        /// <summary>
        /// Passed to every XmlLogger this page creates.
        /// </summary>
        public const bool debug = true;

        protected void Page_Load(object sender, EventArgs e)
        {
            XmlLogger logger = null;
            try
            {
                // Each missing value throws before the database is touched. The logger is still
                // null at that point, so the error goes only to the reply.
                if (string.IsNullOrEmpty(Request["command"]))
                    throw new ArgumentException("No 'command'");
                if (string.IsNullOrEmpty(Request["remoteHost"]))
                    throw new ArgumentException("No 'remoteHost' (device token)");
                if (string.IsNullOrEmpty(Request["user"]))
                    throw new ArgumentException("No 'user' specified");
                if (string.IsNullOrEmpty(Request["pass"]))
                    throw new ArgumentException("No 'pass' specified");

                LocalDB localDB = new LocalDB(GetConnectionString());
                string userId = localDB.GetUserId(Request["user"], Request["pass"]);
                // GetUserId gives null or empty for an unknown user or a wrong password, which
                // ends the request here.
                if (string.IsNullOrEmpty(userId))
                    throw new Exception("Invalid user or password (user = '" + Request["user"] + "')");

                // folderId is optional and is checked only when the request carries one.
                if (!string.IsNullOrEmpty(Request["folderId"]) && !localDB.CheckFolderId(Request["folderId"]))
                    throw new Exception("Gartarel folder does not exist. Id: '" + Request["folderId"] + "'");

                string command = Request["command"];
                // Created only after the login succeeds, so missing values and failed logins never
                // reach the log.
                logger = new XmlLogger(debug);
                logger.WriteStartDocument(false);
                logger.WriteStartElement("Sync");
                logger.WriteElementString("Command", command);
                logger.WriteElementString("User", Request["user"]);

                string response = "";
                if (command == "LOGIN_CHECK")
                {
                    // Response.End throws ThreadAbortException, so the rest of the command chain
                    // is never reached. The empty catch below absorbs it, and the finally block
                    // still closes the logger.
                    OutputHelper.WriteMessage(Response, "Login successful!"); Response.End();
                }
                else if (command == "GET_GARTAREL_APPT_FOLDERS")
                {
                    OutputHelper.WriteFolderList(Response, localDB.GetApptFoldersForUser(userId)); Response.End();
                }
                else if (command == "GET_GARTAREL_CONTACT_FOLDERS")
                {
                    OutputHelper.WriteFolderList(Response, localDB.GetContactFoldersForUser(userId)); Response.End();
                }
                else if (command == "GET_GARTAREL_NOTE_FOLDERS")
                {
                    OutputHelper.WriteFolderList(Response, localDB.GetNoteFoldersForUser(userId)); Response.End();
                }
                else if (command == "GET_GARTAREL_TASK_FOLDERS")
                {
                    OutputHelper.WriteFolderList(Response, localDB.GetTaskFoldersForUser(userId)); Response.End();
                }
                else if (command == "SYNC_APPTS")
                    response = new SyncAppts(localDB, Request, userId, logger).Sync();
                else if (command == "SYNC_APPTS_OK")
                    new SyncAppts(localDB, Request, userId, logger).SyncOk();
                else if (command == "SYNC_CONTACTS")
                    response = NewSyncContacts(localDB, userId, logger).Sync();
                else if (command == "SYNC_CONTACTS_OK")
                    NewSyncContacts(localDB, userId, logger).SyncOk();
                else if (command == "SYNC_NOTES")
                    response = new SyncNotes(localDB, Request, userId, logger).Sync();
                else if (command == "SYNC_NOTES_OK")
                    new SyncNotes(localDB, Request, userId, logger).SyncOk();
                else if (command == "SYNC_TASKS")
                    response = new SyncTasks(localDB, Request, userId, logger).Sync();
                else if (command == "SYNC_TASKS_OK")
                    new SyncTasks(localDB, Request, userId, logger).SyncOk();

                // The sync replies end here; the OK commands and unknown commands send an empty reply.
                OutputHelper.WriteResponse(Response, response);
                Response.End();
            }
            catch (ThreadAbortException)
            {
                // Response.End
            }
            catch (Exception ex)
            {
                // The exception is logged while the Sync element is still open, so it lands inside
                // that element before the finally block closes it.
                if (logger != null)
                    logger.WriteException(ex);
                OutputHelper.WriteException(Response, ex);
            }
            finally
            {
                // Closing the element and the document can itself fail. The empty catch keeps such
                // a failure from replacing the reply that was already written.
                try
                {
                    if (logger != null)
                    {
                        logger.WriteEndElement(); // Sync
                        logger.WriteEndDocument();
                        logger.Close();
                    }
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// The contact sync logs to the page's logger ("1"); bbversion is the device's OS version,
        /// above 5 it syncs the home fax number too.
        /// </summary>
        private SyncContacts NewSyncContacts(LocalDB localDB, string userId, XmlLogger logger)
        {
            // TryParse leaves 0 when bbversion is missing or not a number. For example, "6" gives
            // 6 and "abc" gives 0, so such a device counts as version 0.
            int bbversion;
            int.TryParse(Request["bbversion"], out bbversion);
            return new SyncContacts(localDB, Request, userId, logger, "1", null, bbversion);
        }

        /// <summary>
        /// The server database of this version in the common application data folder, on the
        /// port of the Firebird server beside the installation. Built once per application.
        /// </summary>
        private string GetConnectionString()
        {
            // Application state is shared by all requests, so the string is built on the first
            // request and only read afterwards.
            if (Application["ConnectionString"] == null)
            {
                string gartarelDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "talbelio", "Gartarel", ApplicationConfig.GartarelVersion);
                // Dots are removed from the version in the file name, so a version "4.2" gives
                // PIMEROSERVER_42.FDB inside the folder named after that version.
                string database = Path.Combine(gartarelDir, "PIMEROSERVER_" + ApplicationConfig.GartarelVersion.Replace(".", "") + ".FDB");
                // ConnectionStringFormat receives the user, the password, the database file and
                // the server port as arguments 0 to 3.
                Application["ConnectionString"] = string.Format(ApplicationConfig.ConnectionStringFormat, "SYSDBA", "masterkey", database, ApplicationConfig.DbServerPort);
            }
            return Application["ConnectionString"].ToString();
        }
    }
}
