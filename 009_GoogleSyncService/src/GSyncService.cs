/*
 * Runs one sync session between the local database and a Google account. The constructor opens a
 * LocalDB, then callers resolve the user with connectToFirebird, open the XML log with
 * startLogger, run sync_appts and/or sync_contacts, and close the log with endLogger. Google
 * access goes through the lazily built Credentials, which are authorized by OAuth with tokens kept
 * in a file store and are used for the calendar and contact-group listings. The settings, result,
 * logger and this service are handed to each sync worker, which share them.
 */
using Google.Apis.Auth.OAuth2;
using Google.Apis.Calendar.v3;
using Google.Apis.Calendar.v3.Data;
using Google.Apis.Http;
using Google.Apis.Services;
using Google.Apis.Util.Store;
using Google.Contacts;
using Google.GData.Client;
using Google.GData.Contacts;
using GoogleSyncService.Classes;
using SyncService.Classes;
using System;
using System.Data;
using System.IO;
using System.Threading;
using System.Web;

namespace GoogleSyncService
{
    public class GSyncService
    {
        private const string clientId = "YOUR_CLIENT_ID.apps.googleusercontent.com";
        private const string clientSecret = "YOUR_CLIENT_SECRET";
        /// <summary>
        /// Sent as the application name both to the Calendar API client and to the contacts
        /// RequestSettings.
        /// </summary>
        public const string applicationName = "Gartarel";

        private GSyncServiceSettings gsettings;
        private GSyncServiceResult gresult;
        /// <summary>
        /// The application state and session id are only passed on to the sync workers.
        /// </summary>
        private HttpApplicationState Application;
        private string sessionid;

        /// <summary>
        /// Set by connectToFirebird; until then it is null, and startLogger and the sync workers
        /// receive that null, so connectToFirebird has to run first.
        /// </summary>
        private string userID;
        internal LocalDB localDB;
        private SyncAppts syncAppts;
        private SyncContacts syncContacts;

        private UserCredential credentials;
        /// <summary>
        /// Authenticates on first access only; when Authenticate returns null after its timeout the
        /// field stays null, so every later access tries again and can wait up to 3 seconds each
        /// time.
        /// </summary>
        public UserCredential Credentials
        {
            get
            {
                if (credentials == null)
                    credentials = Authenticate();
                return credentials;
            }
        }

        internal XmlLogger logger;

        public GSyncService(GSyncServiceSettings gsettings, GSyncServiceResult gresult, HttpApplicationState Application, string sessionid)
        {
            this.gsettings = gsettings;
            this.Application = Application;
            this.sessionid = sessionid;
            this.gresult = gresult;
            this.localDB = new LocalDB(this.getConnectionString());
        }

        public string connectToFirebird()
        {
            // A null or empty id means no matching local user and ends with an exception; on
            // success the id is also copied into the shared settings for the workers.
            userID = localDB.GetUserId(gsettings.gartarelUsername, gsettings.gartarelPassword);
            if (string.IsNullOrEmpty(userID))
                throw new Exception(Resources.Strings.PIMEROUSER_NOT_EXISTING);
            gsettings.gartarelUserId = userID;
            return userID;
        }
        /// <summary>
        /// Only the first call builds a logger. If creating the log file throws an IOException, a
        /// non-debug logger is used instead, and every write on it does nothing. The header
        /// elements are written inside a Sync element that stays open until endLogger.
        /// </summary>
        public void startLogger()
        {
            if (logger == null)
            {
                try
                {
                    logger = new XmlLogger(true);
                }
                catch (IOException)
                {
                    logger = new XmlLogger(false);
                }
                logger.WriteStartDocument(false);
                logger.WriteStartElement("Sync");
                logger.WriteElementString("Date", DateTime.Now.ToString());
                logger.WriteElementString("User", gsettings.gartarelUsername);
                logger.WriteElementString("GartarelUserID", userID);
                logger.WriteElementString("Google-Username", gsettings.googleUsername);
            }
        }
        /// <summary>
        /// Closes the Sync element and the document; any failure is swallowed, including a call
        /// before startLogger, when logger is still null.
        /// </summary>
        public void endLogger()
        {
            try
            {
                logger.WriteEndElement(); // Sync
                logger.WriteEndDocument();
                logger.Flush();
                logger.Close();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Uses logger directly, so startLogger must have been called. The worker's run is wrapped
        /// in an ApptsFolder element.
        /// </summary>
        public void sync_appts()
        {
            if (string.IsNullOrEmpty(gsettings.gartarelUsername)) { throw new ArgumentException("No 'gartarel-user' specified."); }
            if (string.IsNullOrEmpty(gsettings.gartarelPassword)) { throw new ArgumentException("No 'gartarel-pass' specified."); }
            if (string.IsNullOrEmpty(gsettings.googleUsername)) { throw new ArgumentException("No 'google-user' specified."); }
            if (string.IsNullOrEmpty(gsettings.googleUsername)) { throw new ArgumentException("No 'google-pass' specified."); }

            // The scope must run strictly forward: equal or reversed dates throw here, and the
            // noScopeStart and noScopeEnd flags are not consulted.
            if (gsettings.scopeStartDate == gsettings.scopeEndDate) { throw new ArgumentException("Scope-start and scope-end are equal."); }
            if (gsettings.scopeStartDate > gsettings.scopeEndDate) { throw new ArgumentException("Scope-start greater than scope-end."); }

            logger.WriteStartElement("ApptsFolder");
            syncAppts = new SyncAppts(localDB, userID, gsettings, gresult, logger, Application, sessionid, this);
            try
            {
                syncAppts.sync();
            }
            catch (Exception ex)
            {
                // Recording the exception marks the log, so Close renames it with an -error
                // suffix. The ApptsFolder element is left open; WriteEndDocument in endLogger
                // closes any still-open elements.
                logger.WriteException(ex);
                throw ex;
            }
            syncAppts = null;
            logger.WriteEndElement();
        }

        /// <summary>
        /// Same order and log rules as sync_appts, wrapped in a ContactsFolder element, but with no
        /// date-scope checks.
        /// </summary>
        public void sync_contacts()
        {
            if (string.IsNullOrEmpty(gsettings.gartarelUsername)) { throw new ArgumentException("No 'gartarel-user' specified."); }
            if (string.IsNullOrEmpty(gsettings.gartarelPassword)) { throw new ArgumentException("No 'gartarel-pass' specified."); }
            if (string.IsNullOrEmpty(gsettings.googleUsername)) { throw new ArgumentException("No 'google-user' specified."); }
            if (string.IsNullOrEmpty(gsettings.googleUsername)) { throw new ArgumentException("No 'google-pass' specified."); }

            logger.WriteStartElement("ContactsFolder");
            syncContacts = new SyncContacts(localDB, userID, gsettings, gresult, logger, Application, sessionid, this);
            try
            {
                syncContacts.Sync();
            }
            catch (Exception ex)
            {
                logger.WriteException(ex);
                throw ex;
            }
            syncContacts = null;
            logger.WriteEndElement();
        }


        /// <summary>
        /// The placeholders are {0} user, {1} password, {2} database path and {3} port, and the
        /// server is always the local host. The version "9.2" loses its dot, giving the file name
        /// PIMEROSERVER_92.FDB in the install folder.
        /// </summary>
        private string getConnectionString()
        {
            string ServerVersion = "9.2";
            string ConnectionString = "Port={3};User={0};Password={1};Database={2};DataSource=127.0.0.1;Role=PIMEROROLE;ServerType=0;Charset=UTF8";
            string strVers = ServerVersion.Replace(".", "");

            string spath = @"";
            string localAppDataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            string installPath = Path.Combine(localAppDataPath, "talbelio\\Gartarel\\9.2");
            string cfile = string.Format(@"{0}PIMEROSERVER_{1}.FDB", spath, strVers);
            string fnDB = (installPath + "\\" + cfile).Replace('\\', Path.DirectorySeparatorChar); // the server opens it: this machine's separators

            string sConectionString = string.Format(ConnectionString,
                                    "SYSDBA", "masterkey", fnDB, ApplicationConfig.DbServerPort);
            return sConectionString;
        }

        public DataTable GetApptFoldersForUser(string userId)
        {
            return localDB.GetApptFoldersForUser(userId);
        }

        public DataTable GetContactFoldersForUser(string userId)
        {
            return localDB.GetContactFoldersForUser(userId);
        }

        /// <summary>
        /// Throws when authorization failed or timed out. Only calendars whose access role is
        /// "owner" are returned, as OID and Name rows.
        /// </summary>
        public DataTable GetGoogleApptFoldersForUser()
        {
            if (Credentials == null)
                throw new Exception("No valid authorization for user " + gsettings.googleUsername);

            Google.Apis.Services.BaseClientService.Initializer init = new Google.Apis.Services.BaseClientService.Initializer();
            init.HttpClientInitializer = Credentials;
            init.ApplicationName = applicationName;
            CalendarService calendarService = new CalendarService(init);
            DataTable oTable = new DataTable();
            oTable.Columns.Add("OID");
            oTable.Columns.Add("Name");
            foreach (Google.Apis.Calendar.v3.Data.CalendarListEntry item in calendarService.CalendarList.List().Execute().Items)
            {
                if (item.AccessRole != "owner")
                    continue;
                DataRow row = oTable.NewRow();
                row["OID"] = item.Id;
                row["Name"] = item.Summary;
                oTable.Rows.Add(row);
            }
            return oTable;
        }
        /// <summary>
        /// AutoPaging makes the contacts request fetch every page of groups, not just the first.
        /// </summary>
        public DataTable GetGoogleContactFoldersForUser()
        {
            if (Credentials == null)
                throw new Exception("No valid authorization for user " + gsettings.googleUsername);
            RequestSettings rs = GetRequestSettings();
            rs.AutoPaging = true;
            ContactsRequest cr = new ContactsRequest(rs);
            DataTable oTable = new DataTable();
            oTable.Columns.Add("OID");
            oTable.Columns.Add("Name");
            Google.GData.Client.Feed<Google.Contacts.Group> f = cr.GetGroups();
            foreach (Google.Contacts.Group group in f.Entries)
            {
                DataRow row = oTable.NewRow();
                row["OID"] = group.Id.Replace("http", "https");
                row["Name"] = group.Title.Replace("System Group: ", "");
                oTable.Rows.Add(row);
            }
            return oTable;

        }

        /// <summary>
        /// Reading Credentials triggers authorization, so this reports whether a usable token
        /// exists or can be obtained within the timeout.
        /// </summary>
        public string TestUserConsent()
        {
            if (Credentials != null)
                return "ok";
            return "Authorization failed for user " + gsettings.googleUsername;
        }

        /// <summary>
        /// Requests the calendar scope and the contacts feed scope. Tokens are read from and saved
        /// to StorageHelper.GetTokenDir, keyed by the Google user name.
        /// </summary>
        private UserCredential Authenticate()
        {
            ClientSecrets secrets = new ClientSecrets
            {
                ClientId = clientId,
                ClientSecret = clientSecret
            };

            var scopes = new System.Collections.Generic.List<string>();
            scopes.Add(Google.Apis.Calendar.v3.CalendarService.Scope.Calendar);
            scopes.Add("https://www.google.com/m8/feeds");

            var fileDataStore = new FileDataStore(StorageHelper.GetTokenDir(), true);


            var task = GoogleWebAuthorizationBroker.AuthorizeAsync(secrets, scopes,
                                                     gsettings.googleUsername,
                                                     CancellationToken.None, fileDataStore);

            // The authorization task was started with CancellationToken.None. If it has not
            // finished within 3000 ms, the method returns null, so callers must handle a null
            // credential.
            var cancelToken = new CancellationTokenSource();
            if (!task.Wait(3000, cancelToken.Token))
            {
                cancelToken.Cancel();
                return null;
            }
            // A faulted authorization has already surfaced as an AggregateException from Wait, so
            // reaching this line means the task completed.
            Google.Apis.Auth.OAuth2.UserCredential credential = task.Result;
            return credential;
        }

        /// <summary>
        /// Accepts only tokens of 50 to 2000 characters inclusive. The file name matches the key
        /// FileDataStore uses for a TokenResponse stored under the Google user name, so the next
        /// Authenticate loads it; an existing file is overwritten.
        /// </summary>
        public string StoreUserConsent(string token)
        {
            if (token.Length < 50 || token.Length > 2000)
                throw new Exception("Invalid token length " + token.Length);
            string userFile = Path.Combine(StorageHelper.GetTokenDir(), "Google.Apis.Auth.OAuth2.Responses.TokenResponse-" + gsettings.googleUsername);
            File.WriteAllText(userFile, token);
            return "ok";
        }

        /// <summary>
        /// Passes only the current access token to the GData contacts API. Credentials must be
        /// non-null, which both callers check first.
        /// </summary>
        internal RequestSettings GetRequestSettings()
        {
            OAuth2Parameters parameters = new OAuth2Parameters();
            parameters.AccessToken = Credentials.Token.AccessToken;
            RequestSettings requestSettings = new RequestSettings(applicationName, parameters);
            return requestSettings;
        }
    }
}
