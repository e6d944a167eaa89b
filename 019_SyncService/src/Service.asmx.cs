/*
 * Serves a device sync endpoint. Each request must carry command, remoteHost, user and pass, and
 * the user must resolve to an id in the local database. A request is saved to a numbered log file
 * with its password masked, then dispatched by command. Login and folder-list commands write their
 * output and end the response at once. Sync commands hand LocalDB, Request and the user id to
 * SyncAppts or SyncContacts, and the string they return goes out through
 * OutputHelper.WriteResponse. Other errors are reported by OutputHelper.WriteException.
 */
using System;
using System.IO;
using System.Web;
using SyncService.Classes;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Threading;
using System.Text.RegularExpressions;

namespace SyncService
{
    public class Service : System.Web.UI.Page
    {
        public const bool debug = true;
        /// <summary>
        /// Created per request in Page_Load and passed to the sync helpers; it stays null if a
        /// required parameter is missing.
        /// </summary>
        private LocalDB localDB = null;

        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.TextBox TextBox1;

        /// <summary>
        /// Missing parameters fail before the database is touched, and the user lookup comes before
        /// folder checks and dispatch, so every command runs with a resolved userId.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(Request["command"]))
                    throw new ArgumentException("No 'command'");
                if (string.IsNullOrEmpty(Request["remoteHost"]))
                    throw new ArgumentException("No 'remoteHost' (device token)");
                if (string.IsNullOrEmpty(Request["user"]))
                    throw new ArgumentException("No 'user' specified");
                if (string.IsNullOrEmpty(Request["pass"]))
                    throw new ArgumentException("No 'pass' specified");

                localDB = new LocalDB(this.GetConnectionString());              
                string userId = localDB.GetUserId(Request["user"].ToString(), Request["pass"].ToString());
                if (string.IsNullOrEmpty(userId))
                    throw new Exception("Invalid user or password (user = '" + Request["user"] + "')");

                // folderId is optional; when given, an unknown id stops the request before logging
                // or dispatch.
                if (!string.IsNullOrEmpty(Request["folderId"]))
                {
                    bool folderExists = localDB.CheckFolderId(Request["folderId"]);
                    if (!folderExists) throw new Exception("Gartarel folder does not exist. Id: '" + Request["folderId"] + "'");
                }

                //save request file
                string fileName = null;
                try
                {
                    int logNum;
                    // The count of files already in the log directory becomes the sequence number,
                    // e.g. 7 existing files gives 07_Request.txt.
                    string logDir = Service.GetLogDirAndNum(out logNum);
                    fileName = Path.Combine(logDir, logNum.ToString("D2") + "_Request.txt");
                    Request.SaveAs(fileName, true);

                    string saved = File.ReadAllText(fileName);
                    // Masks a pass= value at a line start or after ?, & or whitespace, up to the
                    // next & or whitespace; user=a&pass=xyz&command=X becomes
                    // user=a&pass=***&command=X.
                    saved = Regex.Replace(saved, @"(?<=(^|[?&\s])pass=)[^&\s]*", "***", RegexOptions.Multiline);
                    File.WriteAllText(fileName, saved);
                }
                catch (Exception ex)
                {
                    //a request log whose password could not be masked is not kept
                    try
                    {
                        // A logging failure never stops the request; a file left behind by a
                        // failed step is removed so an unmasked password is not kept.
                        if (fileName != null && File.Exists(fileName))
                            File.Delete(fileName);
                    }
                    catch (Exception) { }
                }
                
                string command  = Request["command"];
                // Stays empty for the _OK commands and for unrecognised commands, so those reach
                // WriteResponse with an empty string.
                string response = "";

                if (command == "LOGIN_CHECK")
                {
                    // Response.End raises ThreadAbortException, which the outer catch swallows, so
                    // the shared WriteResponse below is skipped.
                    OutputHelper.WriteMessage(Response, "Login successful!"); Response.End();
                }
                else if (command == "GET_GARTAREL_APPT_FOLDERS")
                {
                    var dt = localDB.GetApptFoldersForUser(userId);
                    OutputHelper.WriteFolderList(Response, dt); Response.End();
                }
                else if (command == "GET_GARTAREL_CONTACT_FOLDERS")
                {
                    var dt = localDB.GetContactFoldersForUser(userId);
                    OutputHelper.WriteFolderList(Response, dt); Response.End();
                }
                else if (command == "SYNC_APPTS")
                {
                    var syncAppts = new SyncAppts(localDB, Request, userId);
                    response = syncAppts.Sync();
                }
                else if (command == "SYNC_APPTS_OK")
                {
                    var syncAppts = new SyncAppts(localDB, Request, userId);
                    syncAppts.SyncOk();
                }
                else if (command == "SYNC_CONTACTS")
                {
                    var syncContacts = new SyncContacts(localDB, Request, userId);
                    response = syncContacts.Sync();
                }
                else if (command == "SYNC_CONTACTS_OK")
                {
                    var syncContacts = new SyncContacts(localDB, Request, userId);
                    syncContacts.SyncOk();
                }

                OutputHelper.WriteResponse(Response, response);
                Response.End();              
            }
            catch (ThreadAbortException ex)
            {
                // do nothing
            }
            catch (Exception ex)
            {
                OutputHelper.WriteException(Response, ex);
            }
        }

        /// <summary>
        /// Builds the string once and caches it in Application state; later calls return the cached
        /// copy.
        /// </summary>
        private string GetConnectionString()
        {
            if (Application["ConnectionString"] == null)
            {
                string version      = "9.2";
                // The version without its dot is part of the database file name, so 9.2 gives 92.
                string dbVersion    = version.Replace(".", "");
                string unc          = "";

                string commonAppData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                string gartarelDir = Path.Combine(commonAppData, @"talbelio\Gartarel\9.2");
                string gartarelDbPath = string.Format("{0}PIMEROSERVER_{1}.FDB", unc, dbVersion);
                // The server opens this path itself, so it takes this machine's directory separator.
                string fullGartarelDbPath = (gartarelDir + @"\" + gartarelDbPath).Replace('\\', Path.DirectorySeparatorChar);

                // {0} user, {1} password, {2} database path, {3} port from
                // ApplicationConfig.DbServerPort; the host is the loopback address.
                string format = "Port={3};User={0};Password={1};Database={2};DataSource=127.0.0.1;Role=PIMEROROLE;ServerType=0;Charset=UTF8";

                string connectionString = string.Format(format, "SYSDBA", "masterkey", fullGartarelDbPath, ApplicationConfig.DbServerPort);

                Application["ConnectionString"] = connectionString;
                return connectionString;
            }
            else
                return Application["ConnectionString"].ToString();
        }

        /// <summary>
        /// Creates the log directory if needed and counts its files. Above 99 files, all are
        /// deleted and numbering restarts at 0; with 99 files the next log is 99. If a delete
        /// throws, the old count stays.
        /// </summary>
        internal static string GetLogDirAndNum(out int logNum)
        {
            string commonAppData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            string gartarelDir = Path.Combine(commonAppData, @"talbelio\Gartarel\9.2");
            string mySyncServiceLogPath = Path.Combine(gartarelDir, "SyncServiceLogs");

            if (!Directory.Exists(mySyncServiceLogPath))
                Directory.CreateDirectory(mySyncServiceLogPath);

            string[] dirStuff = Directory.GetFiles(mySyncServiceLogPath, "*", SearchOption.TopDirectoryOnly);
            int num = dirStuff.Length;
            if (num > 99)
            {
                try
                {
                    foreach (var tmp in dirStuff)
                        File.Delete(tmp);

                    num = 0;
                }
                catch (Exception ex) { }
            }

            logNum = num;
            return mySyncServiceLogPath;
        }
    }
}
