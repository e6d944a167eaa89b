/*
 * Runs one Google sync against a remote HTTP service without blocking the caller, and turns the
 * service's XML answer into a flat table. SyncAsync starts Sync on a background thread. Sync sends
 * the SYNC_ALL request on a second thread and, while that request runs, polls the status page with
 * the same session id and raises StatusChanged for each answer. When the request ends, Sync parses
 * the answer with ReadResult into a table from CreateResultTable, or records an error text. It
 * then publishes syncResult and raises one last event. Every download goes through Download, which
 * decodes the bytes as UTF-16.
 */
using System;
using System.Data;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using System.Xml;
using BLL.Config;
using BLL.Trace;

namespace BLL.GoogleSyncClient
{
    /// <summary>
    /// One progress report from the sync, fixed at construction. Progress is 0 when the status text
    /// held no number. The last report of a run always carries 100 with Complete true.
    /// </summary>
    public class StatusEventArgs : EventArgs
    {
        public StatusEventArgs(string userMsg, int progress, string url, bool complete)
        {
            UserMsg = userMsg; Progress = progress; Url = url; Complete = complete;
        }
        public string UserMsg { get; private set; }
        public int Progress { get; private set; }
        public string Url { get; private set; }
        public bool Complete { get; private set; }
    }

    /// <summary>
    /// Runs a user's Google sync on the server's Google sync service (Service.aspx, command SYNC_ALL)
    /// and reports its progress (Status.aspx) through StatusChanged. After the last report
    /// (Complete) errorMessage holds the service's message if it did not sync, else syncResult holds
    /// one row per changed item: Host (gartarel or google, the side that took the change), Kind,
    /// Folder, Action (New, Update, Delete), Title, Subtitle.
    /// </summary>
    public class GoogleClient
    {
        /// <summary>
        /// Supplies the login, password and stored Google settings that Sync reads each time it
        /// builds its request URL.
        /// </summary>
        private readonly User user;

        /// <summary>
        /// Reset to null when a sync starts. It stays null only when the service answered with a
        /// GSyncServiceResult document that parsed.
        /// </summary>
        public string errorMessage;
        /// <summary>
        /// Starts as an empty table with the result columns, so readers never see null. Each sync
        /// replaces the whole table at its end rather than filling it in place.
        /// </summary>
        public DataTable syncResult = CreateResultTable();

        /// <summary>
        /// Raised from the sync thread, roughly once a second while the request runs, and then once
        /// more with Complete set.
        /// </summary>
        public event EventHandler<StatusEventArgs> StatusChanged;

        public GoogleClient(User user)
        {
            this.user = user;
        }

        /// <summary>
        /// Returns at once. The background thread does not keep the process alive, and its outcome
        /// is seen only through StatusChanged and the two public fields.
        /// </summary>
        public void SyncAsync()
        {
            Thread thread = new Thread(Sync) { IsBackground = true };
            thread.Start();
        }

        private void Sync()
        {
            LocalConfig config = App.Instance.CurrentLocalConfig;
            // The service page and the status page share this base, built from the local
            // configuration's server address and port.
            string baseUrl = string.Format("http://{0}:{1}/GoogleSyncService/", config.ServerAddress, config.ServerGoogleSyncServicePort);
            // The "N" format gives 32 hex digits without hyphens, so the id goes into both URLs
            // unencoded. The same id ties each Status.aspx poll to this run.
            string sessionId = Guid.NewGuid().ToString("N");
            GoogleUserConfig google = GoogleUserConfig.FromCSV(user.XConfigGoogle);
            // Login, password, Google account and machine name are URL-encoded because they may
            // hold characters such as & or spaces. The week counts are inserted in their default
            // string form.
            string url = string.Format("{0}Service.aspx?pimerouser={1}&pimeropass={2}&googleuser={3}&remoteHost={4}&command=SYNC_ALL&sessionid={5}&scopeStart={6}&scopeEnd={7}",
                baseUrl, HttpUtility.UrlEncode(user.Login), HttpUtility.UrlEncode(user.Password), HttpUtility.UrlEncode(google.Account),
                HttpUtility.UrlEncode(Environment.MachineName), sessionId, google.WeeksBefore, google.WeeksAfter);

            // Cleared before the run, so an error from an earlier sync is not reported again.
            errorMessage = null;
            // Rows go into a fresh table, and syncResult keeps the previous run's rows until this
            // run finishes.
            DataTable result = CreateResultTable();
            string response = null;
            // The request thread writes response or failure. Sync reads them only after Join has
            // returned true, when that thread has ended.
            Exception failure = null;
            Thread request = new Thread(() =>
            {
                try { response = Download(url); }
                catch (Exception ex) { failure = ex; }
            }) { IsBackground = true };
            request.Start();

            // Join(1000) returns false after a second while the request still runs, so each pass
            // polls once. A request that ends within the first second gets no poll, and one of
            // about 3.5 seconds gets about three.
            while (!request.Join(1000))
            {
                try
                {
                    // The status page answers in lines: the progress number, the user message,
                    // then a URL. Missing lines fall back to empty text below.
                    string[] status = Download(baseUrl + "Status.aspx?sessionid=" + sessionId).Split('\n');
                    int progress;
                    // TryParse leaves progress at 0 when the first line is not a number, for
                    // example on an empty answer.
                    int.TryParse(status[0], out progress);
                    OnStatusChanged(new StatusEventArgs(status.Length > 1 ? status[1] : "", progress, status.Length > 2 ? status[2] : "", false));
                }
                catch (Exception ex)
                {
                    // A failed poll is only logged at Debug level, and the loop keeps waiting for
                    // the request.
                    Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Debug);
                }
            }

            try
            {
                // Rethrowing sends a download failure through the same catch as a bad XML answer,
                // so both end up in errorMessage.
                if (failure != null) throw failure;
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(response);
                // Only a GSyncServiceResult root counts as a result. For any other root element,
                // its text is taken as the service's own message.
                if (doc.DocumentElement.Name == "GSyncServiceResult")
                    ReadResult(doc.DocumentElement, result);
                else
                    errorMessage = doc.DocumentElement.InnerText;
            }
            catch (Exception ex)
            {
                // The full exception text goes to the trace, and errorMessage gets only its
                // message.
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                errorMessage = ex.Message;
            }
            // Assigned even after a failure. If ReadResult threw partway, the rows it had already
            // added are published together with errorMessage.
            syncResult = result;
            // The last report carries errorMessage, or empty text when there is none, together
            // with progress 100.
            OnStatusChanged(new StatusEventArgs(errorMessage ?? "", 100, "", true));
        }

        /// <summary>
        /// Invokes handlers synchronously on the calling thread, which here is always the sync
        /// thread. A handler that updates WinForms controls has to marshal to the UI thread itself.
        /// </summary>
        private void OnStatusChanged(StatusEventArgs e)
        {
            if (StatusChanged != null) StatusChanged(this, e);
        }

        /// <summary>
        /// The service answers in UTF-16.
        /// </summary>
        private static string Download(string url)
        {
            using (WebClient client = new WebClient())
            {
                // DownloadData returns raw bytes, decoded here as UTF-16 little-endian. GetString
                // keeps a leading byte order mark as the character U+FEFF, and TrimStart removes
                // it before the text is parsed as a number or as XML.
                return Encoding.Unicode.GetString(client.DownloadData(url)).TrimStart('\uFEFF');
            }
        }

        /// <summary>
        /// GSyncServiceResult / side (Gartarel, Google) / kind (…Appts, …Contacts) / folder (Name,
        /// New, Update, Delete) / Entry (Title, Subtitle).
        /// </summary>
        private static void ReadResult(XmlElement root, DataTable result)
        {
            // Walks four fixed levels and adds one row per entry. For a side element Google
            // holding GoogleContacts, Kind becomes Contacts, the kind name minus the side name's
            // length, and Host becomes google. A missing Name, Title or Subtitle child throws, as
            // does a kind name shorter than its side name; Sync then reports it as errorMessage.
            foreach (XmlElement side in root.ChildNodes.OfType<XmlElement>())
                foreach (XmlElement kind in side.ChildNodes.OfType<XmlElement>())
                    foreach (XmlElement folder in kind.ChildNodes.OfType<XmlElement>())
                        foreach (XmlElement action in folder.ChildNodes.OfType<XmlElement>())
                        {
                            // Name holds the folder's title rather than an action. It is read
                            // through folder["Name"] and skipped here.
                            if (action.Name == "Name") continue;
                            // Values are passed in the column order set by CreateResultTable.
                            foreach (XmlElement entry in action.ChildNodes.OfType<XmlElement>())
                                result.Rows.Add(side.Name.ToLowerInvariant(), kind.Name.Substring(side.Name.Length), folder["Name"].InnerText,
                                    action.Name, entry["Title"].InnerText, entry["Subtitle"].InnerText);
                        }
        }

        private static DataTable CreateResultTable()
        {
            DataTable table = new DataTable("GoogleSyncResult");
            // This column order fixes the order of the values that ReadResult passes to Rows.Add.
            foreach (string column in new[] { "Host", "Kind", "Folder", "Action", "Title", "Subtitle" })
                table.Columns.Add(column, typeof(string));
            return table;
        }
    }
}
