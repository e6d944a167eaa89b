using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

using BLL.Trace;
using BLL.Utilities;

namespace BLL
{
    public class App
    {
        /// <summary>
        /// Folder id strings per access right, keyed by the int value of AccessRightTypes (Read 0,
        /// Create 1, Write 2, Delete 3). LoadFolderAccessMatrix fills it for the acting user, and
        /// it stays null until the first Login, so every readable or right-filtered query below
        /// needs a login first.
        /// </summary>
        private Dictionary<int, List<string>> folderAccessMatrix;
        /// <summary>
        /// Root folder used only in WebRoot mode: DataDir then resolves to its "data" subfolder,
        /// and Instance throws when this is still empty in that mode.
        /// </summary>
        private static string webRoot;
        public static string WebRoot
        {
            get { return webRoot; }
            set { webRoot = value; }
        }
        /// <summary>
        /// Set once inside Instance from CreateDataLayer according to the session's database mode;
        /// DataInfo, backups and the access matrix use it directly, everything else goes through
        /// objectStore.
        /// </summary>
        private global::DAL.DataLayer dataLayer;
        public global::DAL.DataLayer DataLayer
        {
            get { return dataLayer; }
        }
        /// <summary>
        /// In-memory cache built over the data layer inside Instance; almost every query and write
        /// method below delegates to it.
        /// </summary>
        private ObjectStore objectStore;
        private static string encryptedNetPwd;

        /// <summary>
        /// The mode can change only while no instance exists: assigning a different value after
        /// Instance succeeded throws, and assigning the current value does nothing. Instance itself
        /// writes the backing field from the session's mode without passing this guard.
        /// </summary>
        public static App.DatabaseModes DatabaseMode
        {
            get
            {
                return App.databaseMode;
            }
            set
            {
                if (value != databaseMode)
                {
                    if (app != null)
                    {
                        throw new Exception("Can't switch database mode while app is initialized.");
                    }
                    databaseMode = value;
                }
            }
        }

        /// <summary>
        /// CreateDataLayer picks AccessFileDataLayer for 0 and FirebirdServerDataLayer for 1; any
        /// other value leaves it with no data layer.
        /// </summary>
        public enum DatabaseModes
        {
            AccessFileDB = 0,
            FirebirdServerDB = 1
        }

        /// <summary>
        /// Selects the base folder that DataDir resolves: the program folder, the per-user or
        /// all-users application data folder, or webRoot.
        /// </summary>
        public enum DataDirModes
        {
            StartupPath,
            WindowsUser,
            CommonUser,
            WebRoot
        }
        private static DataDirModes dataDirMode = DataDirModes.WindowsUser;
        public static DataDirModes DataDirMode
        {
            get
            {
                return App.dataDirMode;
            }
            // Clearing the cached folder first makes the next DataDir read recompute it for the
            // new mode; GetCreateDataDir relies on this to switch modes for one read.
            set
            {
                App.dataDir = null;
                App.dataDirMode = value;
            }
        }

        /// <summary>
        /// Cached result of DataDir, where null means not computed yet. The DataDirMode setter and
        /// DisconnectDatabase clear it, while SetDataDirManually and set_dataDir overwrite it
        /// directly and bypass the mode.
        /// </summary>
        private static string dataDir = null;
        public static string DataDir
        {
            get
            {
                // Computed once and cached. Errors while resolving or creating the folder are
                // traced, not thrown, and the getter then returns whatever dataDir held when the
                // exception occurred.
                try
                {
                    if (dataDir == null)
                    {
                        switch (App.DataDirMode)
                        {
                            case DataDirModes.StartupPath:
                                // Program folder plus a "9.2" subfolder; this mode is the only one
                                // that skips the normalization step below.
                                dataDir = Path.Combine(Application.StartupPath, "9.2");
                                break;

                            case DataDirModes.WindowsUser:
                                // Per-user application data folder plus the fixed three-level
                                // subpath; the step below walks back to the special folder's root
                                // and appends the same subpath again.
                                dataDir = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                                dataDir = Path.Combine(dataDir, "talbelio\\Gartarel\\9.2");
                                break;

                            case DataDirModes.CommonUser:
                                // Application.CommonAppDataPath ends in company, product and
                                // version folders derived from the assembly; the step below
                                // replaces those three levels with the fixed subpath.
                                dataDir = Application.CommonAppDataPath;
                                break;

                            case DataDirModes.WebRoot:
                                dataDir = webRoot;
                                break;

                            default:
                                dataDir = Application.StartupPath;
                                break;
                        }
                        // WebRoot mode always adds a "data" subfolder under webRoot.
                        if ((App.DataDirMode == DataDirModes.WebRoot))
                        {
                            dataDir = Path.Combine(dataDir, "data");
                        }
                        else if (App.DataDirMode != DataDirModes.StartupPath)
                        {
                            // Goes three levels up and appends the fixed three-level subpath, so
                            // both user modes end directly under their special folder root. Trace
                            // for WindowsUser: Roaming\X\Y\9.2 goes up to Roaming and comes back
                            // to the same path; for CommonUser,
                            // ProgramData\Company\Product\Version goes up to ProgramData and gets
                            // the fixed subpath instead.
                            dataDir = Directory.GetParent(dataDir).Parent.Parent.FullName;
                            dataDir = Path.Combine(dataDir, "talbelio\\Gartarel\\9.2");
                        }
                        // The folder is created on first resolution, so merely reading DataDir or
                        // any path built from it can create folders on disk.
                        if (!Directory.Exists(dataDir))
                        {
                            Directory.CreateDirectory(dataDir);
                        }
                    }
                }
                catch (Exception Ex)
                {
                    // The message includes the value held at the failure point, which may still be
                    // null if resolution failed before assignment.
                    Tracer.Instance.WriteLine(Ex.ToString(), BLL.Trace.Tracer.MessageTypes.Error, "Can't locate data directory: " + App.dataDir);
                }
                return dataDir;
            }
        }

    
        /// <summary>
        /// Overrides the cached folder without changing DataDirMode; the value lasts until the
        /// DataDirMode setter or DisconnectDatabase clears it. Same effect as set_dataDir.
        /// </summary>
        public static void SetDataDirManually(string p_dataDir){

            App.dataDir = p_dataDir;
        }

        public static string DataFileName
        {
            get
            {
                return "GartarelData";
            }
        }

        public static string DataFileExtension
        {
            get
            {
                return "mdb";
            }
        }

        public static string DataPath
        {
            get
            {
                // Joined with a plain backslash; CreateDataLayer uses this as the Access database
                // file in AccessFileDB mode. Reading it also triggers DataDir resolution and
                // folder creation.
                return App.DataDir + @"\" + App.DataFileName + "." + App.DataFileExtension;
            }
        }

        public static string OpenExtFilePath
        {
            get
            {
                // Not created here; only the DataDir part is ensured by reading DataDir.
                return App.DataDir + @"\ExtFile";
            }
        }

        public static string LicenseDir
        {
            get
            {
                // Licence folder path below DataDir; not created by this getter.
                return App.DataDir + @"\Licenses";
            }
        }

        public static string HolidaysLocalFileDir
        {
            get
            {
                // Returns a file path inside DataDir, not a folder.
                return App.DataDir + "\\holidays2009.xml";
            }
        }

        /// <summary>
        /// Host that, combined with HolidaysRemoteFile, names the remote holiday file; the file
        /// part is relative, without a leading slash.
        /// </summary>
        public static string HolidaysRemoteHost
        {
            get
            {
                return "http://www.vendor.example";
            }
        }

        /// <summary>
        /// Raised synchronously on the calling thread, which is a pool thread when called from the
        /// async loaders, ReloadDatabaseAsync and the Delete* tasks. The bool argument is true for
        /// changes made through this class's write methods and false for data newly loaded from the
        /// database.
        /// </summary>
        public event EventHandler<ObjectStoreChangedEventArgs> ObjectStoreChanged;

        /// <summary>
        /// Diagnostic text with database mode, data folder and the user connection string; it needs
        /// an initialized dataLayer, since it calls into it directly.
        /// </summary>
        public string DataInfo
        {
            get
            {
                string result = "";
                object o = result;

                // The connection string is asked of the current data layer, so the text reflects
                // the session used when Instance was built, not a later ReloadLoginSession.
                result = "DatabaseMode:" + DatabaseMode + 
                         " \n- Credetials from directory '" + DataDir + "'\n- ConnStr (user): '" + dataLayer.GetUserConnectionString_UTF8() + "'";

                return result;
            }
        }


        public static string HolidaysRemoteFile
        {
            get
            {
                // Relative file part joined to HolidaysRemoteHost by the caller.
                return "download/holidays2009_free.xml";
            }
        }

        public static Uri SplashScreenURI_DE
        {
            get
            {               
                // German splash image address; SplashScreenLocalFile is where a local copy lives.
                return new Uri("http://www.vendor.example/splashScreen/splash_image_free.jpg");              
            }
        }

        public static Uri SplashScreenURI_EN
        {
            get
            {
                // English variant of the splash image address.
                return new Uri("http://www.vendor.example/en/splashScreen/splash_image_free.jpg");
            }
        }

        public static string SplashScreenLocalFile
        {
            get
            {
                // Local copy of the splash image inside DataDir.
                return App.DataDir + "\\splash_image.jpg";
            }
        }

        /// <summary>
        /// Same effect as SetDataDirManually: replaces the cached folder without changing the mode.
        /// </summary>
        public static void set_dataDir(string s)
        {
            App.dataDir = s;
        }

        /// <summary>
        /// Builds the fixed base address plus type, trial flag and language. The trial flag is
        /// printed as .NET prints a bool and the language is the first two characters of the
        /// current culture name, so a non-trial German culture ends in
        /// &amp;type=free&amp;trial=False&amp;language=de.
        /// </summary>
        public static string ClickURL
        {
            get
            {
                string result = "http://www.vendor.example/fromProgram.php?version=9.2";
                string type = "";
                
                    type = "free";

                if (type == "") type = "full";

                result += "&type=" + type;

                result += "&trial=" + BLL.Management.Info.Instance.IsTrial;

                // Substring(0, 2) takes the language part of a name such as "de-DE" or "en-US".
                result += "&language=" + Thread.CurrentThread.CurrentCulture.ToString().Substring(0,2);

                return result;
            }
        }


        /// <summary>
        /// Same query parameters as ClickURL, appended to a different base address.
        /// </summary>
        public static string StartURL
        {
            get
            {
                string result = "http://www.vendor.example/checkForUpdate.php?version=9.2";
               string type = "";

                    type = "free";

                if (type == "") type = "full";

                result += "&type=" + type;
                result += "&trial=" + BLL.Management.Info.Instance.IsTrial;
                result += "&language=" + Thread.CurrentThread.CurrentCulture.ToString().Substring(0, 2);
                return result;
            }
        }

        /// <summary>
        /// Reading LoginSession loads the session file on first use, so this can trigger DataDir
        /// resolution.
        /// </summary>
        public static string GetDefaultConnectionString()
        {

            return LoginSession.DbConnectionString;
        }

        /// <summary>
        /// Second connection string of the session, used by CheckDatabaseUserAndPath to test the Sf
        /// login.
        /// </summary>
        public static string GetSfConnectionString()
        {
            return LoginSession.SfConnectionString;
        }

        private static DatabaseModes databaseMode = DatabaseModes.AccessFileDB;
        public static bool IsWindowsService = false;

        /// <summary>
        /// Cached session read from DataDir\session by the LoginSession getter; ReloadLoginSession
        /// replaces it, and DisconnectDatabase keeps it.
        /// </summary>
        private static BLL.Config.LoginSession loginSession = null;


        /// <summary>
        /// AccessFileDB points the data layer at DataPath with an empty user and the session's
        /// network password; FirebirdServerDB uses the session's database name, login and password.
        /// Any other mode returns null.
        /// </summary>
        private static global::DAL.DataLayer CreateDataLayer(BLL.Config.LoginSession loginSession)
        {

            global::DAL.DataLayer dataLayer = null;


            if (loginSession.DbMode == DatabaseModes.AccessFileDB)
            {
                dataLayer = new DAL.AccessFileDataLayer();
                dataLayer.SetUserCredentials(DataPath, "", loginSession.NetworkPassword);
            }
            else if (loginSession.DbMode == DatabaseModes.FirebirdServerDB)
            {
                dataLayer = new global::DAL.FirebirdServerDataLayer();

                dataLayer.SetUserCredentials(loginSession.DbName, loginSession.DbUserLogin, loginSession.DbUserPassword);

            }

            return dataLayer;
        }



        /// <summary>
        /// Creates and returns DataDir\Local user settings\&lt;user OID&gt;, or the "Default"
        /// subfolder for a null user. Any IO error is traced and null is returned, so callers must
        /// handle a null path.
        /// </summary>
        public string GetLocalUserSettingsPath(User user)
        {
            try
            {
                string Path2 = System.IO.Path.Combine(DataDir, "Local user settings");
                if (!System.IO.Directory.Exists(Path2))
                {
                    System.IO.Directory.CreateDirectory(Path2);
                }

                string folderName = "Default";
                if (user != null)
                {
                    folderName = user.OID.ToString();
                }

                string result = System.IO.Path.Combine(Path2, folderName);
                if (!System.IO.Directory.Exists(result))
                {
                    System.IO.Directory.CreateDirectory(result);
                }
                return result;
            }
            catch (Exception Ex)
            {
                Tracer.Instance.WriteLine(Ex.ToString(), BLL.Trace.Tracer.MessageTypes.Error, "Unable to find or create path for local user settings in " + DataDir);
                return null;
            }
        }

        /// <summary>
        /// Like GetLocalUserSettingsPath but shared by all users: DataDir\Local settings, created
        /// on demand, null on error.
        /// </summary>
        public string GetLocalSettingsPath()
        {
            try
            {
                string result = System.IO.Path.Combine(DataDir, "Local settings");
                if (!System.IO.Directory.Exists(result))
                {
                    System.IO.Directory.CreateDirectory(result);
                }
                return result;
            }
            catch (Exception Ex)
            {
                Tracer.Instance.WriteLine(Ex.ToString(), BLL.Trace.Tracer.MessageTypes.Error, "Unable to find or create path for local setting in " + DataDir);
                return null;
            }
        }

        #region Singleton
        /// <summary>
        /// Single instance; stays null until Instance succeeds and is reset by a failed
        /// initialization and by DisconnectDatabase, after which the next Instance read builds a
        /// new one.
        /// </summary>
        private static App app = null;
        private App() { }
        /// <summary>
        /// Initialization order matters: session check, webroot check, server wait, path and user
        /// repair, data layer creation from the possibly rewritten session, mode copy, object
        /// store, then the access and user probes. Any exception clears app and is rethrown, so the
        /// next read starts over.
        /// </summary>
        public static App Instance
        {
            get
            {
                if (app == null)
                {
                    app = new App();
                    try
                    {
                    // Set before the checks, so a later successful attempt records its own time on
                    // its new instance.
                    app.InitializationTime = System.DateTime.Now;


                    // The method returns null here and clears the static app field, so a later
                    // call tries the initialization again.
                    if (LoginSession == null || String.IsNullOrEmpty(LoginSession.NetworkPassword))
                    {
                        BLL.Trace.Tracer.Instance.WriteLine("No login session or empty network password in login session. (New configuration?)", BLL.Trace.Tracer.MessageTypes.Error);
                        app = null;
                        return null;
                    }


                    // Fails early in WebRoot mode without a root; the catch below clears app and
                    // rethrows.
                    if ((App.dataDirMode == DataDirModes.WebRoot) && (String.IsNullOrEmpty(App.webRoot))) throw new Exception("webroot not defined");

                    // Called in every database mode; a false result aborts initialization with
                    // PublicException 10000.
                    bool b = global::DAL.FirebirdServerDataLayer.WaitForDatabaseServer();
                    if (!b) throw new BLL.Utilities.PublicException(10000);

                    // Runs before CreateDataLayer because it may rewrite the session's DbName,
                    // which the data layer then picks up from the same session object.
                    CheckDatabaseUserAndPath(loginSession);

                    app.dataLayer = CreateDataLayer(loginSession);

                    // Writes the backing field directly, so the DatabaseMode setter's guard does
                    // not apply here.
                    databaseMode = LoginSession.DbMode;

                    string connStr = GetDefaultConnectionString();
                    app.objectStore = new ObjectStore((global::DAL.FirebirdServerDataLayer)app.dataLayer);

                    // HasUsers is probed only when database access works; otherwise it keeps its
                    // default false.
                    app.HasDbAccess = app.dataLayer.HasDbAccess();
                    if (app.HasDbAccess)
                    {
                        app.HasUsers = app.dataLayer.HasUsers();
                    }
                    }
                    catch
                    {
                        // Leaves no half-built instance behind; the exception still reaches the
                        // caller.
                        app = null;
                        throw;
                    }
                }
                return app;
            }

        }
        #endregion

        /// <summary>
        /// Result of the data layer's access probe taken once during initialization.
        /// </summary>
        public bool HasDbAccess { get; private set; }
        /// <summary>
        /// Only probed when HasDbAccess is true, otherwise false.
        /// </summary>
        public bool HasUsers { get; private set; }

        /// <summary>
        /// These events are raised from pool threads by the async loaders, so handlers touching
        /// controls must marshal to the UI thread.
        /// </summary>
        public event EventHandler MasterDataLoaded;
        public event EventHandler InitialDataLoaded_Appts;
        public event EventHandler InitialDataLoaded_Tasks;
        public event EventHandler InitialDataLoaded_Contacts;
        public event EventHandler InitialDataLoaded_Notes;

        /// <summary>
        /// Runs objectStore.LoadMasterData on a pool task and raises MasterDataLoaded from that
        /// task when done; the returned task lets callers wait. An exception in LoadMasterData
        /// faults the task and the event is not raised.
        /// </summary>
        public System.Threading.Tasks.Task LoadMasterDataAsync()
        {

            Task t = System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                objectStore.LoadMasterData();

                if (app.MasterDataLoaded != null) app.MasterDataLoaded(this, new EventArgs());
                return;
            });

            return t;
        }

        /// <summary>
        /// Time at which the current instance began initializing, set inside Instance.
        /// </summary>
        public DateTime InitializationTime;

        /// <summary>
        /// Fire-and-forget loader: the task is not returned, so progress is visible only through
        /// the four IsInitialDataLoaded_* flags and events, set in the fixed order appointments,
        /// tasks, contacts, notes. It needs a logged-in user, because the open folder ids come from
        /// that user's local config, and an exception in any step stops the later steps and their
        /// events.
        /// </summary>
        public void LoadInitialDataAsync()
        {
            System.Threading.Tasks.Task t = System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                Wurst wcai = TaskTracer.Instance.Start("LoadInitialDataAsync (Appts)"); // metrik
                BLL.Config.UserLocalConfig localUserSettings = GetUserLocalConfig();

                DateTime von, bis;

                System.DateTime today = DateTime.Today;
                // Window starts on the first of the previous month and spans seven months: for a
                // day in month M, von is the first of M-1 and bis the first of M+6.
                von = new System.DateTime(today.Year, System.DateTime.Today.Month, 1).AddMonths(-1);
                bis = von.AddMonths(7);

                List<string> rights = new List<string>(localUserSettings.GetOpenFolderIds(typeof(ApptFolder).Name));

                // Called for its loading and change events; the returned sequence is discarded.
                GetAppointments(von, bis, rights);

                wcai.Stop();
                IsInitialDataLoaded_Appts = true;
                if (app.InitialDataLoaded_Appts != null) app.InitialDataLoaded_Appts(this, new EventArgs());

                wcai = TaskTracer.Instance.Start("LoadInitialDataAsync (Tasks)"); // metrik

                // Uses the user's saved finished and cancelled filters, which decide how widely
                // the store loads tasks.
                GetTasks(localUserSettings.GetOpenFolderIds(typeof(TaskFolder).Name), localUserSettings.TaskFilterShowFinished, localUserSettings.TaskFilterShowCancelled);

                wcai.Stop();

                IsInitialDataLoaded_Tasks = true;
                if (app.InitialDataLoaded_Tasks != null)
                {
                    app.InitialDataLoaded_Tasks(this, new EventArgs());
                }


                wcai = TaskTracer.Instance.Start("LoadInitialDataAsync (Contacts)"); // metrik

                GetContacts(localUserSettings.GetOpenFolderIds(typeof(ContactFolder).Name));

                // Runs after contacts, tasks and appointments are loaded; it starts its own tasks
                // and returns at once, so the contacts event below does not wait for the MRU
                // lists.
                LoadMruDictionary();


                wcai.Stop();

                IsInitialDataLoaded_Contacts = true;
                if (app.InitialDataLoaded_Contacts != null) app.InitialDataLoaded_Contacts(this, new EventArgs());



                wcai = TaskTracer.Instance.Start("LoadInitialDataAsync (Notes)"); // metrik

                GetNotes(localUserSettings.GetOpenFolderIds(typeof(NoteFolder).Name));

                wcai.Stop();

                IsInitialDataLoaded_Notes = true;
                if (app.InitialDataLoaded_Notes != null) app.InitialDataLoaded_Notes(this, new EventArgs());

                return;
            });
        }

        /// <summary>
        /// Set to true by LoadInitialDataAsync after each stage; nothing in this class sets them
        /// back to false.
        /// </summary>
        public bool IsInitialDataLoaded_Appts;
        public bool IsInitialDataLoaded_Tasks;
        public bool IsInitialDataLoaded_Contacts;
        public bool IsInitialDataLoaded_Notes;

        /// <summary>
        /// True while ReloadDatabaseAsync runs; reset in its finally block even when the reload
        /// throws.
        /// </summary>
        public bool IsReloadingDatabase;

        public event EventHandler ReloadDatabaseCompleted;

        /// <summary>
        /// Fire-and-forget reload on a pool task: master data first, then item data, each batch
        /// published through ObjectStoreChanged only when it has items, then the MRU lists are
        /// rebuilt. The finally clears IsReloadingDatabase and raises ReloadDatabaseCompleted even
        /// when a step throws, so the event alone does not tell success from failure.
        /// </summary>
        public void ReloadDatabaseAsync()
        {
            System.Threading.Tasks.Task t = System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                IsReloadingDatabase = true;
                try
                {
                    // The timing handle is stopped only on success; an exception skips wcai.Stop.
                    Wurst wcai = TaskTracer.Instance.Start(""); // metrik

                    ObjectStoreChanges loadedDataContext, loadedDataPaymentMethods, loadedDataUsersList, loadedDataLabelLists, loadedDataRights, loadedDataRightsPublic, loadedDataUserLabels, loadedDataUserPaymentMethodDefault, loadedDataUserPaymentMethods, loadedDataOther;
                    objectStore.ReloadMasterData(out loadedDataContext, out loadedDataPaymentMethods, out loadedDataUsersList, out loadedDataLabelLists, out loadedDataRights, out loadedDataRightsPublic, out loadedDataUserLabels, out loadedDataUserPaymentMethodDefault, out loadedDataUserPaymentMethods, out loadedDataOther);

                    // Events go out in a fixed order that differs from the out-parameter order:
                    // label lists are published before the users list.
                    if (ObjectStoreChanged != null)
                    {
                        if (loadedDataContext.HasItems)
                        {
                            ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(false, loadedDataContext));
                        }

                        if (loadedDataPaymentMethods.HasItems)
                        {
                            ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(false, loadedDataPaymentMethods));
                        }

                        if (loadedDataLabelLists.HasItems)
                        {
                            ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(false, loadedDataLabelLists));
                        }
                        if (loadedDataUsersList.HasItems)
                        {
                            ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(false, loadedDataUsersList));
                        }
                        if (loadedDataRights.HasItems)
                        {
                            ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(false, loadedDataRights));
                        }
                        if (loadedDataRightsPublic.HasItems)
                        {
                            ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(false, loadedDataRightsPublic));
                        }
                        if (loadedDataUserLabels.HasItems)
                        {
                            ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(false, loadedDataUserLabels));
                        }
                        if (loadedDataUserPaymentMethodDefault.HasItems)
                        {
                            ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(false, loadedDataUserPaymentMethodDefault));
                        }
                        if (loadedDataUserPaymentMethods.HasItems)
                        {
                            ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(false, loadedDataUserPaymentMethods));
                        }
                        if (loadedDataOther.HasItems)
                        {
                            ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(false, loadedDataOther));
                        }
                    }

                    // Second stage: appointments, tasks, contacts, notes, categories, users,
                    // folders, custom fields and the link tables, each published only when it has
                    // items.
                    ObjectStoreChanges dataAppointments, dataTasks, dataContacts, dataNotes, dataCategories, dataUsers, 
                        dataFolders, dataCustomFields, loadedDataAppts2Folders, loadedDataGroups, loadedDataUsers2Groups, loadedDataContact2Folder, loadedDataNotes2Folder, loadedDataTasks2Folder, loadedDataCustomValues;

                    objectStore.ReloadData(out dataAppointments, out dataTasks, out dataContacts, out dataNotes, out dataCategories, out dataUsers,
                        out dataFolders, out dataCustomFields, out loadedDataAppts2Folders, out loadedDataGroups, out loadedDataUsers2Groups, out loadedDataContact2Folder, out loadedDataNotes2Folder, out loadedDataTasks2Folder, out loadedDataCustomValues);

                    if (ObjectStoreChanged != null)
                    {
                        if (dataAppointments.HasItems)
                        {
                            ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(false, dataAppointments));
                        }
                        if (dataTasks.HasItems)
                        {
                            ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(false, dataTasks));
                        }
                        if (dataContacts.HasItems)
                        {
                            ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(false, dataContacts));
                        }
                        if (dataNotes.HasItems)
                        {
                            ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(false, dataNotes));
                        }
                        if (dataCategories.HasItems)
                        {
                            ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(false, dataCategories));
                        }
                        if (dataUsers.HasItems)
                        {
                            ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(false, dataUsers));
                        }
                        if (dataFolders.HasItems)
                        {
                            ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(false,
                                dataFolders));
                        }
                        if (dataCustomFields.HasItems)
                        {
                            ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(false,
                                dataCustomFields));
                        }
                        if (loadedDataAppts2Folders.HasItems)
                        {
                            ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(false, loadedDataAppts2Folders));
                        }
                        if (loadedDataGroups.HasItems)
                        {
                            ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(false, loadedDataGroups));
                        }
                        if (loadedDataUsers2Groups.HasItems)
                        {
                            ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(false, loadedDataUsers2Groups));
                        }
                        if (loadedDataContact2Folder.HasItems)
                        {
                            ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(false, loadedDataContact2Folder));
                        }
                        if (loadedDataNotes2Folder.HasItems)
                        {
                            ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(false, loadedDataNotes2Folder));
                        }
                        if (loadedDataTasks2Folder.HasItems)
                        {
                            ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(false, loadedDataTasks2Folder));
                        }
                        if (loadedDataCustomValues.HasItems)
                        {
                            ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(false, loadedDataCustomValues));
                        }
                    }


                    // Rebuilt after item data so the lists reflect the reloaded contacts, tasks
                    // and appointments.
                    LoadMruDictionary();

                    wcai.Stop();
                }
                finally
                {
                    IsReloadingDatabase = false;
                    if (ReloadDatabaseCompleted != null) ReloadDatabaseCompleted(this, new EventArgs());
                }

                return;
            });
        }

        /// <summary>
        /// Forwards changes to the object store unchanged; nothing here raises an event for them.
        /// </summary>
        public void IncludeStoreChangesFromGUIThread(ObjectStoreChanges changes)
        {
            objectStore.IncludeStoreChangesFromGUIThread(changes);
        }

        /// <summary>
        /// Not raised by this class on its own; it fires only when a caller invokes
        /// DoStoreChangedAndIncluded.
        /// </summary>
        public event EventHandler<ObjectStoreChangedEventArgs> StoreChangedAndIncluded;

        public void DoStoreChangedAndIncluded(ObjectStoreChangedEventArgs e)
        {
            if (StoreChangedAndIncluded != null)
            {
                StoreChangedAndIncluded(this, e);
            }
        }

        /// <summary>
        /// Only acts for Firebird sessions. It resolves a relative DbName against DataDir, and if
        /// that file is missing and DataDir holds exactly one .fdb file, it points DbName and
        /// Sf_DbName at that file and rewrites the session file. It then tries the user and the Sf
        /// connections and, for each that fails, creates the database user and adds it to the
        /// database role. PublicException passes through; any other error is only traced, so
        /// Instance carries on.
        /// </summary>
        private static void CheckDatabaseUserAndPath(BLL.Config.LoginSession loginSession)
        {

            try
            {
                if (loginSession.DbMode != DatabaseModes.FirebirdServerDB)
                {
                    return;
                }


                string dbName = loginSession.DbName;

                // Example: DbName "data.fdb" becomes DataDir\data.fdb; a rooted name is kept as
                // is.
                if (!Path.IsPathRooted(dbName))
                {
                    dbName = Path.Combine(App.DataDir, loginSession.DbName);
                }

                // With zero or several .fdb files nothing is changed and the connection attempts
                // below use the old name.
                if (!File.Exists(dbName))
                {
                    string[] files = Directory.GetFiles(App.DataDir, "*.fdb");
                    if (files.Length == 1)
                    {
                        string filename = Path.GetFileName(files[0]);

                        string path = Path.Combine(App.DataDir, filename);

                        loginSession.DbName = path;

                        loginSession.Sf_DbName = path;

                        // Rewrites the same file LoginSession reads; the in-memory session object
                        // is already updated, so CreateDataLayer sees the new path without a
                        // reload.
                        loginSession.WriteSessionNew(Path.Combine(DataDir, "session"));
                    }

                }

                global::DAL.FirebirdServerDataLayer tmpFirebirdDataLayer = new global::DAL.FirebirdServerDataLayer();
                // A temporary data layer used only to build the connection string and create
                // users; Instance builds its own data layer afterwards.
                tmpFirebirdDataLayer.SetUserCredentials(loginSession.DbName, loginSession.DbUserLogin, loginSession.DbUserPassword);

                string connStr = tmpFirebirdDataLayer.GetUserConnectionString_UTF8();

                if (!global::DAL.FirebirdServerDataLayer.TryConnect(connStr))
                {
                    // User creation and role membership happen only when connecting with the
                    // session's own credentials fails.
                    tmpFirebirdDataLayer.CreateDatabaseUser(loginSession.DbName, loginSession.DbUserLogin, loginSession.DbUserPassword);
                    tmpFirebirdDataLayer.AddUserToGartarelRole(loginSession.DbName, loginSession.DbUserLogin);
                }
                connStr = GetSfConnectionString();
                if (!global::DAL.FirebirdServerDataLayer.TryConnect(connStr))
                {
                    // The Sf user is checked separately against Sf_DbName with the Sf credentials.
                    tmpFirebirdDataLayer.CreateDatabaseUser(loginSession.Sf_DbName, loginSession.Sf_User, loginSession.Sf_Password);
                    tmpFirebirdDataLayer.AddUserToGartarelRole(loginSession.Sf_DbName, loginSession.Sf_User);
                }
            }
            catch (PublicException Ex)
            {
                // Public exceptions reach Instance, which clears app and rethrows them to the
                // caller.
                throw Ex;
            }
            catch (Exception Ex)
            {
                Tracer.Instance.WriteLine(Ex.ToString(), BLL.Trace.Tracer.MessageTypes.Error);
            }
        }

        /// <summary>
        /// Maps an editor key such as "ContactView.mruEditCompany" to its value list; AddToMruDict
        /// writes entries under a Monitor lock on this dictionary.
        /// </summary>
        public Dictionary<string, List<string>> mruDict = new Dictionary<string, List<string>>();

        /// <summary>
        /// Starts two independent pool tasks and returns at once: one collects distinct non-empty
        /// values of ten contact fields from readable contacts, the other distinct locations of
        /// readable tasks and of readable appointments. Each finished list replaces the whole entry
        /// for its key. The catch blocks see only errors raised while starting a task, not errors
        /// from the work inside it.
        /// </summary>
        private void LoadMruDictionary()
        {
            try
            {
                List<string> companies = new List<string>();
                List<string> languages = new List<string>();
                List<string> departments = new List<string>();
                List<string> jobTitles = new List<string>();
                List<string> citiesBusi = new List<string>();
                List<string> statesBusi = new List<string>();
                List<string> countriesBusi = new List<string>();
                List<string> citiesPriv = new List<string>();
                List<string> statesPriv = new List<string>();
                List<string> countriesPriv = new List<string>();



                Task.Factory.StartNew(() =>
                {
                    // GetContactsReadable loads every readable contact folder first and reads the
                    // access matrix, so this needs a logged-in user.
                    foreach (FolderContactItem contact in BLL.App.Instance.GetContactsReadable())
                    {
                        if (!string.IsNullOrEmpty(contact.CompanyName))
                        {
                            // List.Contains keeps each value once in first-seen order;
                            // GetMruValues sorts later, so order here does not matter.
                            if (!companies.Contains(contact.CompanyName)) companies.Add(contact.CompanyName);
                        }
                        if (!string.IsNullOrEmpty(contact.Language))
                        {
                            if (!languages.Contains(contact.Language)) languages.Add(contact.Language);
                        }
                        if (!string.IsNullOrEmpty(contact.Department))
                        {
                            if (!departments.Contains(contact.Department)) departments.Add(contact.Department);
                        }
                        if (!string.IsNullOrEmpty(contact.JobTitle))
                        {
                            if (!jobTitles.Contains(contact.JobTitle)) jobTitles.Add(contact.JobTitle);
                        }
                        if (!string.IsNullOrEmpty(contact.BusinessAddressCity))
                        {
                            if (!citiesBusi.Contains(contact.BusinessAddressCity)) citiesBusi.Add(contact.BusinessAddressCity);
                        }
                        if (!string.IsNullOrEmpty(contact.BusinessAddressState))
                        {
                            if (!statesBusi.Contains(contact.BusinessAddressState)) statesBusi.Add(contact.BusinessAddressState);
                        }
                        if (!string.IsNullOrEmpty(contact.BusinessAddressCountry))
                        {
                            if (!countriesBusi.Contains(contact.BusinessAddressCountry)) countriesBusi.Add(contact.BusinessAddressCountry);
                        }
                        if (!string.IsNullOrEmpty(contact.HomeAddressCity))
                        {
                            if (!citiesPriv.Contains(contact.HomeAddressCity)) citiesPriv.Add(contact.HomeAddressCity);
                        }
                        if (!string.IsNullOrEmpty(contact.HomeAddressState))
                        {
                            if (!statesPriv.Contains(contact.HomeAddressState)) statesPriv.Add(contact.HomeAddressState);
                        }
                        if (!string.IsNullOrEmpty(contact.HomeAddressCountry))
                        {
                            if (!countriesPriv.Contains(contact.HomeAddressCountry)) countriesPriv.Add(contact.HomeAddressCountry);
                        }
                    }

                    // Keys are written only after the whole loop, so readers see either the old
                    // list or the complete new one for each key.
                    AddToMruDict("ContactView.mruEditCompany", companies);
                    AddToMruDict("ContactView.mruEditLanguage", languages);
                    AddToMruDict("ContactView.mruEditDepartment", departments);
                    AddToMruDict("ContactView.mruEditJobTitle", jobTitles);
                    AddToMruDict("ContactView.mruEditCityBusi", citiesBusi);
                    AddToMruDict("ContactView.mruEditStateBusy", statesBusi);
                    AddToMruDict("ContactView.mruEditCountryBusi", countriesBusi);
                    AddToMruDict("ContactView.mruEditCityPriv", citiesPriv);
                    AddToMruDict("ContactView.mruEditStatePriv", statesPriv);
                    AddToMruDict("ContactView.mruEditCountryPriv", countriesPriv);

                    

                    return;
                });
            }
            catch (Exception Ex)
            {
                Tracer.Instance.WriteLine(Ex.ToString(), BLL.Trace.Tracer.MessageTypes.Error, "Error while loading mru dict.");
            }


            try
            {
                Task.Factory.StartNew(() =>
                    {
                        List<string> locations = new List<string>();
                        // Reads only already cached tasks, unlike the contact pass, which loads
                        // readable folders first.
                        foreach (FolderTaskItem task in BLL.App.Instance.GetTasksReadable())
                        {
                            if (!string.IsNullOrEmpty(task.Location))
                            {
                                if (!locations.Contains(task.Location)) locations.Add(task.Location);
                            }
                        }

                        // Task and appointment locations are kept under separate keys and are
                        // never merged.
                        AddToMruDict("TaskView4.mruEditLocation", locations);

                        List<string> locationsAppts = new List<string>();
                        foreach (FolderApptItem appt in BLL.App.Instance.GetAppointmentsReadable())
                        {
                            if (!string.IsNullOrEmpty(appt.Location))
                            {
                                if (!locationsAppts.Contains(appt.Location)) locationsAppts.Add(appt.Location);
                            }
                        }
                        AddToMruDict("ApptView.mruEditLocation", locationsAppts);

                        return;
                    });
            }
            catch (Exception Ex)
            {
                Tracer.Instance.WriteLine(Ex.ToString(), BLL.Trace.Tracer.MessageTypes.Error, "Error while loading mru dict.");
            }
        }

        /// <summary>
        /// Replaces or adds the entry under a Monitor lock on mruDict; lockTaken makes sure Exit
        /// runs only when Enter actually acquired the lock.
        /// </summary>
        private void AddToMruDict(string key, List<string> list)
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this.mruDict, ref lockTaken);
                if (mruDict.ContainsKey(key))
                {
                    mruDict[key] = list;
                }
                else
                {
                    mruDict.Add(key, list);
                }
            }
            finally { if (lockTaken) Monitor.Exit(this.mruDict); }
        }

        /// <summary>
        /// Returns a sorted copy, so the stored list is neither reordered nor handed out. The
        /// comparison is invariant-culture and case-insensitive, so "berlin" and "Berlin" sort next
        /// to each other but both stay; an unknown key gives an empty list.
        /// </summary>
        public List<string> GetMruValues(string mruEditorName)
        {
            if (mruDict.ContainsKey(mruEditorName))
            {
                List<string> list = new List<string>(mruDict[mruEditorName]);
                StringComparer sc = StringComparer.InvariantCultureIgnoreCase;
                list.Sort(sc);
                return list;
            }
            return new List<string>();
        }

        /// <summary>
        /// Stores the caller's list object itself; the next LoadMruDictionary run replaces it for
        /// keys it fills.
        /// </summary>
        public void SaveMruValues(string mruEditorName, List<string> values)
        {
            if (mruDict.ContainsKey(mruEditorName))
            {
                mruDict[mruEditorName] = values;
            }
            else
            {
                mruDict.Add(mruEditorName, values);
            }
        }


        /// <summary>
        /// Raised by Login and Logoff after the id, local config and matrix are updated;
        /// ActingUserChanging is raised before any of them change.
        /// </summary>
        public event EventHandler ActingUserChanged;

        public event EventHandler ActingUserChanging;

        public IEnumerable<PhoneNumberType> GetPhoneNumberTypes()
        {
            return objectStore.GetPhoneNumberTypes();
        }

        /// <summary>
        /// Turns the enum name into the English type name by replacing underscores with spaces:
        /// Business_Mobile_Phone looks up "Business Mobile Phone".
        /// </summary>
        public PhoneNumberType GetPhoneNumberTypeByTypeDef(PhoneNumerTypes typedef)
        {
            return objectStore.GetPhoneNumberTypeByTypeName_EN(typedef.ToString().Replace("_", " "));
        }

        public PhoneNumberType GetPhoneNumberTypeByOID(int oid)
        {
            return objectStore.GetPhoneNumberTypeByOID(oid);
        }

        public User GetActingUser()
        {
            return GetActingUser(false);
        }

        /// <summary>
        /// Caches the user object and fetches it again from the store when none is cached, after a
        /// Login or Logoff set the change flag, or on forceReload. Without an acting id it returns
        /// null before clearing the flag, so after Logoff every call returns null until the next
        /// Login.
        /// </summary>
        public User GetActingUser(bool forceReload)
        {

            if (currentActingUser == null || actingUserHasChanged || forceReload)
            {
                if (actingUserId == Guid.Empty)
                {
                    return null;
                }
                else
                {
                    currentActingUser = objectStore.GetUserById(actingUserId);
                    actingUserHasChanged = false;
                }

            }
            return currentActingUser;

        }

        /// <summary>
        /// Set by Login from the user object's GetLocalConfig and cleared by Logoff;
        /// GetPopupFolders reads it without a null check.
        /// </summary>
        private BLL.Config.UserLocalConfig userLocalConfig;

        public BLL.Config.UserLocalConfig UserLocalConfig
        {
            get
            { return userLocalConfig; }
        }



        /// <summary>
        /// With an acting user it asks the user object; without one it loads the config from the
        /// "Default" folder under the local user settings, passing a null user.
        /// </summary>
        private BLL.Config.UserLocalConfig GetCurrentUserLocalConfig()
        {



            if (GetActingUser() != null)
            {
                return GetActingUser().GetLocalConfig();
            }
            else
            {

                string localSettingPath = Path.Combine(Instance.GetLocalUserSettingsPath(null), "userLocalConfig");
                BLL.Config.UserLocalConfig result = BLL.Config.UserLocalConfig.Load(localSettingPath, GetActingUser());

                return result;



            }
        }

        BLL.Config.LocalConfig currentLocalConfig;

        /// <summary>
        /// Loaded once per instance from DataDir\Local settings\localConfig and kept cached
        /// afterwards.
        /// </summary>
        public BLL.Config.LocalConfig CurrentLocalConfig
        {
            get
            {
                if (currentLocalConfig == null)
                {

                    string localSettingPath = Path.Combine(Instance.GetLocalSettingsPath(), "localConfig");
                    currentLocalConfig = BLL.Config.LocalConfig.Load(localSettingPath);

                }
                return currentLocalConfig;
            }
        }

        public User GetUserById(Guid oid)
        {
            return objectStore.GetUserById(oid);
        }

        public Group GetGroupById(Guid oid)
        {
            return objectStore.GetGroupById(oid);
        }

        public User GetUserByLogin(string login, string password)
        {

            return objectStore.GetUserByLogin(login, password);
        }

        /// <summary>
        /// Sorted by FullName; the ordering is deferred, so every enumeration reads the store
        /// again.
        /// </summary>
        public IEnumerable<User> GetUsers(bool inTransaction = true)
        {
            IEnumerable<User> result = objectStore.GetUsers();
            return result.OrderBy(u => u.FullName);
        }

        public int GetUserCount()
        {
            return objectStore.GetUserCount();
        }

        /// <summary>
        /// The first entry is a placeholder with the localized PUBLIC text and a null User, the
        /// same null that marks a public folder owner; then one entry per user in name order.
        /// </summary>
        public BindingList<UserInfo> GetUsersWithPublicDummy()
        {
            BindingList<UserInfo> result = new BindingList<UserInfo>();
            UserInfo emptyRes = new UserInfo();
            emptyRes.FullName = Resources.Strings.PUBLIC;
            emptyRes.User = null;
            result.Add(emptyRes);


            foreach (User u in GetUsers())
            {
                emptyRes = new UserInfo();
                emptyRes.FullName = u.FullName;
                emptyRes.User = u;
                result.Add(emptyRes);
            }

            return result;
        }

        /// <summary>
        /// Filters users by the keys of selectedUsers; the public placeholder is always first,
        /// whatever the selection.
        /// </summary>
        public BindingList<UserInfo> GetUsersWithPublicDummy(Dictionary<Guid, object> selectedUsers)
        {
            BindingList<UserInfo> result = new BindingList<UserInfo>();
            UserInfo emptyRes = new UserInfo();
            emptyRes.FullName = Resources.Strings.PUBLIC;
            emptyRes.User = null;
            result.Add(emptyRes);


            foreach (User u in GetUsers())
            {
                if (selectedUsers.ContainsKey(u.OID))
                {
                    emptyRes = new UserInfo();
                    emptyRes.FullName = u.FullName;
                    emptyRes.User = u;
                    result.Add(emptyRes);
                }
            }

            return result;
        }

        public IEnumerable<Group> GetGroups(bool inTransaction = true)
        {
            IEnumerable<Group> result = objectStore.GetGroups();

            // Deferred like GetUsers, so the order is applied each time the result is enumerated.
            return result.OrderBy(g => g.Name);
        }

        /// <summary>
        /// Only folders marked IsRoot, in SortName order.
        /// </summary>
        public IEnumerable<Folder> GetRootFolders()
        {

            IEnumerable<Folder> dt = objectStore.GetFolders();


            return dt.Where(f => f.IsRoot).OrderBy(f => f.SortName);
        }

        /// <summary>
        /// All cached appointment folders in SortName order, without right checks.
        /// </summary>
        public IEnumerable<ApptFolder> GetApptFolders()
        {

            IEnumerable<ApptFolder> dt = objectStore.GetApptFolders();


            return dt.OrderBy(f => f.SortName);
        }

        /// <summary>
        /// Returns only what the object store has cached; nothing is loaded.
        /// </summary>
        public IEnumerable<FolderApptItem> GetAppointments()
        {
            IEnumerable<FolderApptItem> appointments = objectStore.GetAppointments();

            return appointments;
        }

        /// <summary>
        /// Filters the cache only and loads nothing. With several ids, Distinct drops repeats of an
        /// appointment filed in more than one of the folders; the single-id branch applies no
        /// Distinct.
        /// </summary>
        public IEnumerable<FolderApptItem> GetAppointments(IEnumerable<string> folderIds)
        {
            // Count is taken up to twice, so a lazily built folderIds sequence is enumerated again
            // each time.
            if (folderIds.Count() == 0)
            {
                return new List<FolderApptItem>();
            }
            else if (folderIds.Count() == 1)
            {
                IEnumerable<FolderApptItem> collection1 = from a in (from appt in this.GetAppointments()
                                                                     from f in appt.GetFolders()
                                                                     select new { appt, f })
                                                          where a.f.OidString == folderIds.First()
                                                          select a.appt;
                return collection1;
            }
            else
            {
                IEnumerable<FolderApptItem> collection2 = (from a in (from appt in this.GetAppointments()
                                                                       from f in appt.GetFolders()
                                                                       select new { appt, f })
                                                           where folderIds.Contains<string>(a.f.OidString)
                                                           select a.appt).Distinct<FolderApptItem>();
                return collection2;
            }
        }

        /// <summary>
        /// Wraps one folder id into a list for the multi-id overload.
        /// </summary>
        public IEnumerable<FolderApptItem> GetAppointments(string folderId)
        {
            List<string> idList = new List<string>();
            idList.Add(folderId);
            return GetAppointments(idList);
        }

        /// <summary>
        /// Asks the store to load the range for those folders, then filters the whole cache by
        /// folder and by a start inside [start, end], both ends inclusive; recurring appointments
        /// pass whatever their start. The query is deferred, while the change events below are
        /// raised now, before the caller enumerates.
        /// </summary>
        public IEnumerable<FolderApptItem> GetAppointments(DateTime start, DateTime end, IEnumerable<string> folderIds)
        {
            ObjectStoreChanges dataAppointments, dataRecAppointments, dataAppts2Folders;

            objectStore.EnsureAppointmentRangeLoaded(start, end, folderIds, out dataAppointments, out dataRecAppointments, out dataAppts2Folders);

            IEnumerable<FolderApptItem> apptsAll = objectStore.GetAppointments();

            var apptsAll2 = from a in
                                from appt in apptsAll
                                from f in appt.GetFolders()
                                select new { appt, f }
                            where folderIds.Contains(a.f.OidString)
                                && (a.appt.IsRecurrening
                                || (a.appt.Start >= start && a.appt.Start <= end))
                            select a.appt;

            if (ObjectStoreChanged != null)
            {
                if (dataAppointments.HasItems)
                {
                    ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(false, dataAppointments));
                }

                if (dataRecAppointments.HasItems)
                {
                    ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(false, dataRecAppointments));
                }


                if (dataAppts2Folders.HasItems)
                {
                    ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(false, dataAppts2Folders));
                }
            }

            return apptsAll2;
        }

        /// <summary>
        /// Filters cached appointments by the matrix's read list; needs a logged-in user and loads
        /// nothing.
        /// </summary>
        public IEnumerable<FolderApptItem> GetAppointmentsReadable()
        {

            IEnumerable<FolderApptItem> appointmtnesAll = objectStore.GetAppointments();

            var appointmtnes = (from a in
                                    from appt in appointmtnesAll
                                    from f in appt.GetFolders()
                                    select new { appt, f }
                                where folderAccessMatrix[(int)AccessRightTypes.Read].Contains(a.f.OidString)
                                select a.appt).Distinct();

            return appointmtnes;
        }

        /// <summary>
        /// Loads the contact folders, then keeps contacts the store reports as lying in one of
        /// them. Ids must parse as Guids; because Select is deferred, a bad id throws only when the
        /// result is enumerated.
        /// </summary>
        public IEnumerable<FolderContactItem> GetContacts(IEnumerable<string> folderIds)
        {
            objectStore.EnsureContactRangeLoaded(folderIds);


            var folderGuids = folderIds.Select(fi => new Guid(fi));

            IEnumerable<FolderContactItem> contacts = objectStore.GetContacts();

            var result = contacts.Where(contact => objectStore.IsContactInLoadedFolder(contact, folderGuids));

            return result;

        }

        /// <summary>
        /// Single-folder wrapper around the multi-id overload.
        /// </summary>
        public IEnumerable<FolderContactItem> GetContacts(string folderId)
        {
            List<string> idList = new List<string>();
            idList.Add(folderId);
            return GetContacts(idList);
        }

        /// <summary>
        /// Loads the folder's contacts without raising ObjectStoreChanged, unlike the appointment
        /// and task variants.
        /// </summary>
        public void EnsureContactFolderLoaded(Guid folderId)
        {

            List<string> ids = new List<string>();
            ids.Add(folderId.ToString());

            objectStore.EnsureContactRangeLoaded(ids);

        }

        /// <summary>
        /// Uses the full DateTime range, so every appointment of the folder is loaded, then
        /// publishes each non-empty change batch.
        /// </summary>
        public void EnsureApptFolderLoaded(Guid folderId)
        {
            List<string> ids = new List<string>();
            ids.Add(folderId.ToString());

            ObjectStoreChanges dataAppointments, dataRecAppointments, dataAppts2Folders;

            objectStore.EnsureAppointmentRangeLoaded(DateTime.MinValue, DateTime.MaxValue, ids, out dataAppointments, out dataRecAppointments, out dataAppts2Folders);

            if (ObjectStoreChanged != null)
            {
                if (dataAppointments.HasItems)
                {
                    ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(false, dataAppointments));
                }

                if (dataRecAppointments.HasItems)
                {
                    ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(false, dataRecAppointments));
                }

                if (dataAppts2Folders.HasItems)
                {
                    ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(false, dataAppts2Folders));
                }

            }


        }

        /// <summary>
        /// Same loading and publishing as EnsureApptFolderLoaded, but for a date range and several
        /// folders.
        /// </summary>
        public void EnsureApptRangeLoaded(DateTime von, DateTime bis, IEnumerable<string> folderIds)
        {
            ObjectStoreChanges dataAppointments, dataRecAppointments, dataAppts2Folders;

            objectStore.EnsureAppointmentRangeLoaded(von, bis, folderIds, out dataAppointments, out dataRecAppointments, out dataAppts2Folders);


            if (ObjectStoreChanged != null)
            {
                if (dataAppointments.HasItems)
                {
                    ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(false, dataAppointments));
                }

                if (dataRecAppointments.HasItems)
                {
                    ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(false, dataRecAppointments));
                }

                if (dataAppts2Folders.HasItems)
                {
                    ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(false, dataAppts2Folders));
                }

            }


        }

        /// <summary>
        /// Passes true for the flag that GetTasks sets to loadFinished || loadCancelled, then
        /// publishes tasks, reminders and folder links when non-empty.
        /// </summary>
        public void EnsureTaskFolderLoaded(Guid folderId)
        {
            List<string> ids = new List<string>();
            ids.Add(folderId.ToString());
            ObjectStoreChanges dataTasks, dataUserReminder, dataTask2Folders;
            objectStore.EnsureTaskRangeLoaded(ids, true, out dataTasks, out dataUserReminder, out dataTask2Folders);

            if (ObjectStoreChanged != null)
            {
                if (dataTasks.HasItems)
                {
                    ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(false, dataTasks));
                }

                if (dataUserReminder.HasItems)
                {
                    ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(false, dataUserReminder));
                }


                if (dataTask2Folders.HasItems)
                {
                    ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(false, dataTask2Folders));
                }

            }

        }

        /// <summary>
        /// Loads the folder's notes without raising any change event.
        /// </summary>
        public void EnsureNoteFolderLoaded(Guid folderId)
        {
            List<string> ids = new List<string>();
            ids.Add(folderId.ToString());
            objectStore.EnsureNoteRangeLoaded(ids);
        }

        /// <summary>
        /// Ids of the readable contact folders as strings; reading them needs the access matrix.
        /// </summary>
        public List<string> GetRights()
        {
            List<string> result = new List<string>();

            foreach (ContactFolder cf in GetContactFoldersWithReadRight())
            {
                result.Add(cf.OidString);
            }

            return result;
        }

        /// <summary>
        /// Loads every readable contact folder, then filters the cache by the matrix's read list;
        /// Distinct removes contacts filed in several readable folders.
        /// </summary>
        public IEnumerable<FolderContactItem> GetContactsReadable()
        {

            List<string> folderIds = GetRights();


            objectStore.EnsureContactRangeLoaded(folderIds);

            IEnumerable<FolderContactItem> contacts = objectStore.GetContacts();

            var contactsReadable = (from a in (from contact in contacts
                                               from f in contact.GetFolders()
                                               select new { contact, f })
                                    where folderAccessMatrix[(int)AccessRightTypes.Read].Contains(a.f.OidString)
                                    select a.contact).Distinct();

            return contactsReadable;
        }

        /// <summary>
        /// Loads the folders, then filters the cache in one of four branches. loadFinished true
        /// with loadCancelled false keeps finished tasks and drops cancelled ones, so a task both
        /// finished and cancelled is dropped; both false drops either kind.
        /// </summary>
        public IEnumerable<FolderTaskItem> GetTasks(IEnumerable<string> folderIds, bool loadFinished, bool loadCancelled)
        {
            ObjectStoreChanges dataTasks, dataReminders, dataTask2Folders;

            // The store is told to include finished or cancelled tasks whenever at least one of
            // them is wanted; the branches below narrow the result again.
            objectStore.EnsureTaskRangeLoaded(folderIds, loadFinished || loadCancelled, out dataTasks, out dataReminders, out dataTask2Folders);

            IEnumerable<FolderTaskItem> tasksAll = objectStore.GetTasks();

            IEnumerable<FolderTaskItem> result = null;

            if (loadCancelled && loadFinished)
            {
                result = (from a in (from task in tasksAll
                                     from f in task.GetFolders()
                                     select new { task, f })
                          where folderIds.Contains(a.f.OidString)
                          select a.task).Distinct();
            }
            else if (loadCancelled && !loadFinished)
            {
                result = (from a in (from task in tasksAll
                                     from f in task.GetFolders()
                                     select new { task, f })
                          where folderIds.Contains(a.f.OidString) && !a.task.Finished
                          select a.task).Distinct();
            }
            else if (!loadCancelled && loadFinished)
            {
                result = (from a in (from task in tasksAll
                                     from f in task.GetFolders()
                                     select new { task, f })
                          where folderIds.Contains(a.f.OidString) && !a.task.Cancelled
                          select a.task).Distinct();

            }
            else
            {
                result = (from a in (from task in tasksAll
                                     from f in task.GetFolders()
                                     select new { task, f })
                          where folderIds.Contains(a.f.OidString) && !a.task.Cancelled && !a.task.Finished
                          select a.task).Distinct();

            }

            


            // Events are raised now, while the returned query is evaluated later by the caller.
            if (ObjectStoreChanged != null)
            {
                if (dataTasks.HasItems)
                {
                    ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(false, dataTasks));
                }

                if (dataReminders.HasItems)
                {
                    ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(false, dataReminders));
                }


                if (dataTask2Folders.HasItems)
                {
                    ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(false, dataTask2Folders));
                }
            }
            return result;
        }

        public IEnumerable<FolderTaskItem> GetTasks(string folderId, bool loadFinished, bool loadCancelled)
        {
            List<string> idList = new List<string>();
            idList.Add(folderId);
            return GetTasks(idList, loadFinished, loadCancelled);
        }

        /// <summary>
        /// Loads the folders, then filters cached notes by folder id; Distinct removes notes filed
        /// in several requested folders.
        /// </summary>
        public IEnumerable<FolderNoteItem> GetNotes(IEnumerable<string> folderIds)
        {
            objectStore.EnsureNoteRangeLoaded(folderIds);

            IEnumerable<FolderNoteItem> notes = objectStore.GetNotes();

            var result = (from a in (from note in notes
                                     from f in note.GetFolders()
                                     select new { note, f })
                          where folderIds.Contains(a.f.OidString)
                          select a.note).Distinct();

            return result;
        }

        public IEnumerable<FolderNoteItem> GetNotes(string folderId)
        {
            List<string> idList = new List<string>();
            idList.Add(folderId);
            return GetNotes(idList);
        }

        /// <summary>
        /// Contact categories and the others are disjoint sets, each sorted by name.
        /// </summary>
        public IEnumerable<Category> GetCategories(bool getContactCats)
        {


            IEnumerable<Category> cats = objectStore.GetCategories();
            if (getContactCats)
            {
                return cats.Where(c => c.IsContactCategory).OrderBy(c => c.Name);
            }
            else
            {
                return cats.Where(c => !c.IsContactCategory).OrderBy(c => c.Name);
            }
        }

        /// <summary>
        /// Create ImageList from all categories. "Categories" images are assigned to the ImageList
        /// sequential and their OID's will be stored in the IndexDictionary. Since categories may
        /// have pictures = NULL, the sequential "Categories" images don't correspond to the 
        /// sequential ImageList images. Use Dictionary to retrieve the correct ImageList position.
        /// </summary>
        public ImageList GetCategoryImages(out Dictionary<string, int> categoryIndices, bool getContactCats)
        {
            IEnumerable<Category> cats = GetCategories(getContactCats);
            // The capacity is the full category count, while only categories with a picture get an
            // entry.
            categoryIndices = new Dictionary<string, int>(cats.Count());

            ImageList result = new ImageList();
            result.ColorDepth = ColorDepth.Depth32Bit;
            // i counts only categories with a picture: for categories A (no picture), B and C, B
            // maps to 0 and C to 1, matching their ImageList positions.
            int i = 0;
            foreach (Category c in cats)
            {
                if (c.Picture != null)
                {
                    result.Images.Add(c.OID.ToString(), c.Picture);
                    categoryIndices.Add(c.OID.ToString(), i);
                    i++;
                }
            }

            return result;
        }

        /// <summary>
        /// Custom fields for one item type, in their Sort order.
        /// </summary>
        public IEnumerable<CustomField> GetCustomFields(FolderTypes folderItemType)
        {
            IEnumerable<CustomField> dataCustomFields = objectStore.GetCustomFields();

            var cfs = from cf in dataCustomFields
                         where cf.FolderItemType == folderItemType
                         orderby cf.Sort
                         select cf;

            return cfs;
        }

        /// <summary>
        /// Linear search over all cached folders; returns null when the id is not cached.
        /// </summary>
        public Folder GetFolderById(Guid oid)
        {
            Folder result = null;


            
                result = objectStore.GetFolders().Where(f => f.OID == oid).FirstOrDefault();
            

            return result;
        }

        /// <summary>
        /// Does nothing when the credentials match no user or that user is already acting. Order:
        /// Changing with the old user still active, then the id, the user's local config and the
        /// access matrix, then Changed, and finally the flag that makes GetActingUser fetch the new
        /// user.
        /// </summary>
        public void Login(string login, string password)
        {
            User u = GetUserByLogin(login, password);
            if ((u != null) && (u.OID != actingUserId))
            {
                if (ActingUserChanging != null)
                {
                    ActingUserChanging(this, new EventArgs());
                }

                actingUserId = u.OID;

                userLocalConfig = u.GetLocalConfig();

                LoadFolderAccessMatrix();

                if (ActingUserChanged != null)
                {
                    ActingUserChanged(this, new EventArgs());
                }

                actingUserHasChanged = true;
            }

        }

        /// <summary>
        /// Reads the matrix from the data layer, not the object store, for the current
        /// actingUserId; Login calls it right after setting the id.
        /// </summary>
        public void LoadFolderAccessMatrix()
        {
            folderAccessMatrix = this.DataLayer.GetFolderAccessMatrix(actingUserId.ToString());
        }

        /// <summary>
        /// Does nothing when nobody is logged in; clears the id and the local config between the
        /// Changing and Changed events.
        /// </summary>
        public void Logoff()
        {
            if (actingUserId != Guid.Empty)
            {
                if (ActingUserChanging != null)
                {
                    ActingUserChanging(this, new EventArgs());
                }

                actingUserId = Guid.Empty;

                userLocalConfig = null;


                if (ActingUserChanged != null)
                {
                    ActingUserChanged(this, new EventArgs());
                }
                actingUserHasChanged = true;
            }
        }

        /// <summary>
        /// Guid.Empty means no acting user; GetActingUser and Logoff test against it.
        /// </summary>
        private Guid actingUserId = Guid.Empty;
        /// <summary>
        /// Set after Login and Logoff so the next GetActingUser call refetches or returns null.
        /// </summary>
        private bool actingUserHasChanged = false;

        private User currentActingUser = null;

        /// <summary>
        /// Lazily read from DataDir\session; Instance treats a null result as a missing session,
        /// and while it is null every access reads the file again.
        /// </summary>
        public static BLL.Config.LoginSession LoginSession
        {
            get
            {
                if (loginSession == null)
                {
                    loginSession = BLL.Config.LoginSession.ReadSessionFromFile(App.DataDir + "\\session");
                }
                return loginSession;
            }
        }

        /// <summary>
        /// Rereads the session file; an existing instance keeps the data layer built from the old
        /// session until DisconnectDatabase drops it.
        /// </summary>
        public static void ReloadLoginSession()
        {
            loginSession = BLL.Config.LoginSession.ReadSessionFromFile(App.DataDir + "\\session");
        }

        /// <summary>
        /// Reads the session file from another folder; path is joined to "\session" with a plain
        /// backslash.
        /// </summary>
        public static void ReloadLoginSession(string path)
        {
            loginSession = BLL.Config.LoginSession.ReadSessionFromFile(path + "\\session");
        }


        /// <summary>
        /// First public appointment folder in cache order, or null when there is none.
        /// </summary>
        public ApptFolder GetPublicApptFolder()
        {
            ApptFolder result = null;


            result = objectStore.GetFolders().Where(f => f.IsPublic && f.FolderType == FolderTypes.AppointmentFolder).FirstOrDefault() as ApptFolder;


            return result;
        }

        public TaskFolder GetPublicTaskFolder()
        {
            TaskFolder result = null;


            // Same lookup for task folders; the as cast returns null if the matching folder is not
            // a TaskFolder.
            result = objectStore.GetFolders().Where(f => f.IsPublic && f.FolderType == FolderTypes.TaskFolder).FirstOrDefault() as TaskFolder;


            return result;
        }


        public ContactFolder GetPublicContactFolder()
        {
            ContactFolder result = null;


            // Same lookup for contact folders.
            result = objectStore.GetFolders().Where(f => f.IsPublic && f.FolderType == FolderTypes.ContactFolder).FirstOrDefault() as ContactFolder;


            return result;
        }

        public NoteFolder GetPublicNoteFolder()
        {
            NoteFolder result = null;


            // Same lookup for note folders.
            result = objectStore.GetFolders().Where(f => f.IsPublic && f.FolderType == FolderTypes.NoteFolder).FirstOrDefault() as NoteFolder;


            return result;
        }




        /// <summary>
        /// Returns null without an acting user, which is why LoadInitialDataAsync needs a login
        /// before it runs.
        /// </summary>
        public BLL.Config.UserLocalConfig GetUserLocalConfig()
        {

            if (GetActingUser() != null)
            {
                // The login's config: a reload of the master data brings new user objects, which read theirs anew.
                return userLocalConfig;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// By default the store may widen its loaded range when the contact is not cached yet.
        /// </summary>
        public FolderContactItem GetContactById(Guid oid, bool extendLoadedRangeIfNotFound = true)
        {


            return objectStore.GetContactById(oid, extendLoadedRangeIfNotFound);
        }

        public Category GetCatergoryById(Guid oid)
        {


            return objectStore.GetCatergoryById(oid);
        }

        public IEnumerable<Folder> GetFolders()
        {
            return objectStore.GetFolders();
        }

        /// <summary>
        /// Filters only cached tasks by the matrix's read list and loads nothing, unlike
        /// GetContactsReadable.
        /// </summary>
        public IEnumerable<FolderTaskItem> GetTasksReadable()
        {

            IEnumerable<FolderTaskItem> tasks = objectStore.GetTasks();

            IEnumerable<FolderTaskItem> tasksReadable = (from a in (from task in tasks
                                                                    from f in task.GetFolders()
                                                                    select new { task, f })
                                                         where folderAccessMatrix[(int)AccessRightTypes.Read].Contains(a.f.OidString)
                                                         select a.task).Distinct();

            return tasksReadable;
        }

        /// <summary>
        /// Returns the live dictionary, not a copy, so callers see later reloads only if they ask
        /// again.
        /// </summary>
        public Dictionary<int, List<string>> GetFolderAccessMatrix()
        {
            return folderAccessMatrix;
        }

        /// <summary>
        /// IsAssignableFrom lets typeof(Folder) match every folder type. The query is deferred, so
        /// the try only covers building it; an error from the matrix surfaces when the caller
        /// enumerates, not here.
        /// </summary>
        public IEnumerable<Folder> GetFoldersWithTypeAndRight(Type folderType, AccessRightTypes right)
        {
            try
            {
                IEnumerable<Folder> dt = objectStore.GetFolders();

                var result = from folder in dt
                             where folderType.IsAssignableFrom(folder.GetType())
                                   && folderAccessMatrix[(int)right].Contains(folder.OidString)
                             orderby folder.SortName
                             select folder;

                return result;
            }
            catch (Exception Ex)
            {
                Tracer.Instance.WriteLine(Ex.ToString(), BLL.Trace.Tracer.MessageTypes.Error);
                return null;
            }

        }

        /// <summary>
        /// Groups folders by owner OID, with Guid.Empty for folders without owner, and checks no
        /// rights. Each list is built in SortName order and then re-sorted by FolderComparer, whose
        /// order wins. Unlike the right-filtered methods, this one enumerates inside the try, so
        /// errors return null.
        /// </summary>
        public Dictionary<Guid, List<Folder>> GetFoldersWithTypeByOwner(Type folderType)
        {
            try
            {
                Dictionary<Guid, List<Folder>> result = new Dictionary<Guid, List<Folder>>();

                IEnumerable<Folder> dt = objectStore.GetFolders();

                var folders = from folder in dt
                              where folderType.IsAssignableFrom(folder.GetType())
                              orderby folder.SortName
                              select folder;


                foreach (Folder f in folders)
                {
                    if (f != null)
                    {
                        Guid ownerId = Guid.Empty; // public
                        if (f.Owner != null)
                        {
                            ownerId = f.Owner.OID;
                        }

                        if (!result.ContainsKey(ownerId))
                        {
                            result.Add(ownerId, new List<Folder>());
                        }
                        result[ownerId].Add(f);


                    }

                }

                foreach (KeyValuePair<Guid, List<Folder>> kvp in result)
                {
                    kvp.Value.Sort(new FolderComparer());
                }

                return result;

            }
            catch (Exception Ex)
            {
                Tracer.Instance.WriteLine(Ex.ToString(), BLL.Trace.Tracer.MessageTypes.Error);
                return null;
            }

        }

        /// <summary>
        /// Keeps folders that appear in the matrix lists for both rights; right1 equal to right2
        /// acts like the single-right overload.
        /// </summary>
        public IEnumerable<Folder> GetFoldersWithTypeAndRight(Type folderType, AccessRightTypes right1, AccessRightTypes right2)
        {
            try
            {


                IEnumerable<Folder> dt = objectStore.GetFolders();

                var result = from folder in dt
                             where folderType.IsAssignableFrom(folder.GetType())
                                && folderAccessMatrix[(int)right1].Contains(folder.OidString)
                                && folderAccessMatrix[(int)right2].Contains(folder.OidString)
                             orderby folder.SortName
                             select folder;

                return result;
            }
            catch (Exception Ex)
            {
                Tracer.Instance.WriteLine(Ex.ToString(), BLL.Trace.Tracer.MessageTypes.Error);
                return null;
            }

        }

        /// <summary>
        /// The helpers from here on only fix the folder type and right(s) for
        /// GetFoldersWithTypeAndRight.
        /// </summary>
        public IEnumerable<Folder> GetApptFoldersWithCreateRights()
        {


            return GetFoldersWithTypeAndRight(typeof(ApptFolder), AccessRightTypes.Create);


        }

        public IEnumerable<Folder> GetApptFoldersWithCreateAndWriteRights()
        {
            return GetFoldersWithTypeAndRight(typeof(ApptFolder), AccessRightTypes.Create, AccessRightTypes.Write);
            
        }

        public IEnumerable<Folder> GetApptFoldersWithReadRights()
        {

            return GetFoldersWithTypeAndRight(typeof(ApptFolder), AccessRightTypes.Read);

        }

        /// <summary>
        /// GetRights and GetContactsReadable depend on this list.
        /// </summary>
        public IEnumerable<Folder> GetContactFoldersWithReadRight()
        {
            return GetFoldersWithTypeAndRight(typeof(ContactFolder), AccessRightTypes.Read);
        }

        public IEnumerable<Folder> GetContactFoldersWithCreateRight()
        {


            return GetFoldersWithTypeAndRight(typeof(ContactFolder), AccessRightTypes.Create);


        }

        public IEnumerable<Folder> GetContactFoldersWithCreateAndWriteRight()
        {
            return GetFoldersWithTypeAndRight(typeof(ContactFolder), AccessRightTypes.Create, AccessRightTypes.Write);
        }

        public IEnumerable<Folder> GetContactFoldersWithRemoveRight()
        {
            return GetFoldersWithTypeAndRight(typeof(ContactFolder), AccessRightTypes.Delete);
        }

        /// <summary>
        /// typeof(Folder) matches every folder type, so this returns all readable folders.
        /// </summary>
        public IEnumerable<Folder> GetFoldersWithReadRight()
        {
            return GetFoldersWithTypeAndRight(typeof(Folder), AccessRightTypes.Read);
        }


        public IEnumerable<Folder> GetTaskFoldersWithCreateRight()
        {


            return GetFoldersWithTypeAndRight(typeof(TaskFolder), AccessRightTypes.Create);


        }

        public IEnumerable<Folder> GetTaskFoldersWithCreateAndWriteRight()
        {
            return GetFoldersWithTypeAndRight(typeof(TaskFolder), AccessRightTypes.Create, AccessRightTypes.Write);
        }

        public IEnumerable<Folder> GetTaskFoldersWithRemoveRight()
        {
            return GetFoldersWithTypeAndRight(typeof(TaskFolder), AccessRightTypes.Delete);
        }

        /// <summary>
        /// GetTaskById uses this list for its fallback load.
        /// </summary>
        public IEnumerable<Folder> GetTaskFoldersWithReadRight()
        {
            return GetFoldersWithTypeAndRight(typeof(TaskFolder), AccessRightTypes.Read);
        }

        public IEnumerable<Folder> GetNoteFoldersWithCreateRight()
        {

            return GetFoldersWithTypeAndRight(typeof(NoteFolder), AccessRightTypes.Create);
        }

        public IEnumerable<Folder> GetNoteFoldersWithReadRight()
        {

            return GetFoldersWithTypeAndRight(typeof(NoteFolder), AccessRightTypes.Read);
        }

        public IEnumerable<Folder> GetNoteFoldersWithCreateAndWriteRight()
        {
            return GetFoldersWithTypeAndRight(typeof(NoteFolder), AccessRightTypes.Create, AccessRightTypes.Write);
        }

        /// <summary>
        /// Values 0 to 3 index folderAccessMatrix; CreateItem and ReadItem share the numbers of
        /// Create and Read, so both names index the same list.
        /// </summary>
        public enum AccessRightTypes
        {
            Read,
            Create,
            Write,
            Delete,
            // The older names of Create and Read.
            CreateItem = Create,
            ReadItem = Read
        }

        /// <summary>
        /// GetPhoneNumberTypeByTypeDef turns these names into the store's English type names; the
        /// numbers run from 1 to 11.
        /// </summary>
        public enum PhoneNumerTypes
        {
            Business_Phone = 1,
            Business_Phone_2 = 2,
            Business_Mobile_Phone = 3,
            Business_Fax = 4,
            Home_Phone = 5,
            Home_Phone_2 = 6,
            Home_Mobile_Phone = 7,
            Home_Fax = 8,
            Car_Phone = 9,
            Pager = 10,
            Skype = 11
        }


        /// <summary>
        /// The data folder of the given mode, created when missing; the current mode stays.
        /// </summary>
        public static string GetCreateDataDir(DataDirModes mode)
        {
            DataDirModes currentMode = DataDirMode;
            // Setting the mode clears the cache, so DataDir recomputes and creates the folder for
            // mode; restoring clears it again, so the next read recomputes the current mode's
            // folder. A folder set by SetDataDirManually does not survive this call.
            DataDirMode = mode;
            string result = DataDir;
            DataDirMode = currentMode;
            return result;
        }

        /// <summary>
        /// Closes all open connections in connection pool. This is nessessary to ensure the
        /// database is not locked anymore when someone wants to access it. Call before delete
        /// the database file or adopt connection settings.
        /// </summary>
        public static void DisconnectDatabase()
        {
            try
            {
                if ((app != null) && (app.dataLayer != null))
                {
                    app.dataLayer.CloseAllConnections();
                }
                // Also drops the instance and the cached folder, so the next Instance read
                // rebuilds both; the cached loginSession stays.
                app = null;
                dataDir = null;
            }
            catch (Exception Ex)
            {
                Tracer.Instance.WriteLine(Ex.ToString(), BLL.Trace.Tracer.MessageTypes.Error);
            }
        }

        /// <summary>
        /// Carried to the backup thread and reused as event args; backupCount is already
        /// incremented when BackupCompleted fires.
        /// </summary>
        public class BackupInfo : EventArgs
        {
            public string backupDir;
            public int backupCount;
            public int generations;
        }

        public event EventHandler<App.BackupInfo> BackupCompleted;

        /// <summary>
        /// Rotates over generations slots named Backup_&lt;n&gt;, with n = backupCount %
        /// generations: count 7 with 3 generations writes Backup_1. A generations value of 0
        /// divides by zero, which the catch traces, and no event is raised.
        /// </summary>
        private void DoCreateFullBackup(object backupInfoObj)
        {
            try
            {
                BackupInfo bi = (BackupInfo)backupInfoObj;

                int bNo = bi.backupCount % bi.generations;

                string backupName = "Backup_" + bNo;
                string backupFolder = Path.Combine(bi.backupDir, backupName);

                if (Directory.Exists(backupFolder))
                {
                    // The slot is emptied first, so it ends up holding only this run's copy.
                    Directory.Delete(backupFolder, true);
                }


                // Copies the data folder file by file; the database copy below is then written
                // into the same slot under the database file's name.
                CopyFolder(DataDir, backupFolder);

                // WindowsUser mode backs up the data layer's user database; other modes back up
                // the session's DbName.
                if (DataDirMode == BLL.App.DataDirModes.WindowsUser)
                {
                    dataLayer.BackupUserDatabase(Path.Combine(backupFolder, Path.GetFileName(dataLayer.UserDatabase)));
                }
                else
                {
                    dataLayer.BackupNamedDatabase(Path.Combine(backupFolder, Path.GetFileName(LoginSession.DbName)), LoginSession.DbName);
                }


                // Incremented only on success, so a failed run neither advances the rotation for
                // the handler nor raises BackupCompleted.
                bi.backupCount++;
                if (BackupCompleted != null)
                {
                    BackupCompleted(this, bi);
                }

            }
            catch (Exception Ex)
            {
                Tracer.Instance.WriteLine(Ex.ToString(), BLL.Trace.Tracer.MessageTypes.Error);
            }
        }

        /// <summary>
        /// Starts a background thread and returns at once; completion is reported only through
        /// BackupCompleted and failures only through the tracer.
        /// </summary>
        public void CreateFullBackup(string backupDir, int backupCount, int generations)
        {
            BackupInfo bi = new BackupInfo();
            bi.backupDir = backupDir;
            bi.backupCount = backupCount;
            bi.generations = generations;

            Thread t = new Thread(new ParameterizedThreadStart(DoCreateFullBackup));
            t.IsBackground = true;
            t.Start(bi);

        }

        /// <summary>
        /// Copies recursively, overwriting existing files. Errors are traced and rethrown at each
        /// recursion level, so a deep failure is traced once per level and ends in
        /// DoCreateFullBackup's catch.
        /// </summary>
        private void CopyFolder(string StartFolder, string ZielFolder)
        {
            try
            {
                string[] folders = Directory.GetDirectories(StartFolder);
                
                string curTargetFolder = string.Empty;

                foreach (string currentFolder in folders)
                {
                    
                    // The suffix test runs on the full path, so any folder whose name ends in one
                    // of these words is skipped, for example one ending in "Log".
                    if (currentFolder.EndsWith("Backup") ||
                        currentFolder.EndsWith("email") ||
                        currentFolder.EndsWith("BBSyncServiceLogs") ||
                        currentFolder.EndsWith("GoogleSyncServiceLogs") ||
                        currentFolder.EndsWith("Log") ||
                        currentFolder.EndsWith("SyncServiceLogs"))
                        continue;

                    // The target path is derived from the source path by swapping the start folder
                    // for the target folder.
                    curTargetFolder = currentFolder.Replace(StartFolder, ZielFolder);

                    Directory.CreateDirectory(curTargetFolder);

                    CopyFolder(currentFolder, curTargetFolder);
                }
                string[] files = Directory.GetFiles(StartFolder);
                foreach (string currentFile in files)

                {
                    string str = Path.Combine(ZielFolder, Path.GetFileName(currentFile));


                    File.Copy(currentFile, str, true);
                }

                folders = null;
                files = null;

            }
            catch (Exception Ex)
            {
                Tracer.Instance.WriteLine(Ex.ToString(), BLL.Trace.Tracer.MessageTypes.Error);
                throw;
            }
        }

        /// <summary>
        /// Needs a logged-in user, since it reads userLocalConfig. With ShowOnlySelectedUsers set
        /// it keeps public folders and folders whose owner is among the selected users; the public
        /// test comes first, so the owner is read only for non-public folders.
        /// </summary>
        public IEnumerable<Folder> GetPopupFolders(Type type, AccessRightTypes right1, AccessRightTypes right2)
        {
            IEnumerable<Folder> result = GetFoldersWithTypeAndRight(type, right1, right2);

            if (userLocalConfig.ShowOnlySelectedUsers)
            {
                result = result.Where(folder => folder.IsPublic || userLocalConfig.UsersShownInSelector.ContainsKey(folder.Owner.OID))
                          .OrderBy(folder => folder.SortName);
            }
            return result;
        }

        /// <summary>
        /// Reads the picture column on a pool task and assigns it on the synchronization context
        /// captured at call time, which FromCurrentSynchronizationContext requires to exist.
        /// BeginLoad and EndLoad bracket the assignment, with EndLoad in finally; DBNull becomes a
        /// null picture.
        /// </summary>
        internal void RequestFolderPicture(Folder folder)
        {

            Task<byte[]>.Factory.StartNew(() =>
            {
                object o = objectStore.DBLookup("\"Folder\"", "\"Picture\"", "OID = '" + folder.OID + "'");
                if (o != DBNull.Value)
                {
                    return (byte[])o;
                }
                else
                {
                    return null;
                }
            }).ContinueWith(tc =>
            {
                try
                {
                    folder.BeginLoad();
                    // tc.Result rethrows a failed lookup as AggregateException; EndLoad still runs
                    // because BeginLoad already did.
                    folder.PictureByteArray = tc.Result;

                    return tc.Result;
                }
                finally
                {
                    folder.EndLoad();
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }


        /// <summary>
        /// Same two-step load for a user picture.
        /// </summary>
        internal void RequestUserPicture(User user)
        {

            Task<byte[]>.Factory.StartNew(() =>
            {
                object o = objectStore.DBLookup("\"User\"", "\"Picture\"", "OID = '" + user.OID + "'");
                if (o != DBNull.Value)
                {
                    return (byte[])o;
                }
                else
                {
                    return null;
                }
            }).ContinueWith(tc =>
            {
                try
                {
                    user.BeginLoad();
                    user.PictureByteArray = tc.Result;
                    return tc.Result;
                }
                finally
                {
                    user.EndLoad();
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Blocks the caller on the database read. The MemoryStream is not disposed, which Bitmap
        /// needs for as long as the image lives.
        /// </summary>
        public System.Drawing.Image RequestContactPictureSyncronous(FolderContactItem contact)
        {
            {
                object o = objectStore.DBLookup("\"FolderContactItem\"", "\"Picture\"", "OID = '" + contact.OID + "'");
                if (o != DBNull.Value)
                {
                    System.Drawing.Image bmpTmp = new System.Drawing.Bitmap(new MemoryStream((byte[])o));
                    return bmpTmp;
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Same two-step load as for folders, plus a PropertyChanged for "Picture" so bindings
        /// re-read the new image.
        /// </summary>
        internal void RequestContactPicture(FolderContactItem folderContactItem)
        {

            Task<byte[]>.Factory.StartNew(() =>
            {
                object o = objectStore.DBLookup("\"FolderContactItem\"", "\"Picture\"", "OID = '" + folderContactItem.OID + "'");
                if (o != DBNull.Value)
                {
                    return (byte[])o;
                }
                else
                {
                    return null;
                }
            }).ContinueWith(tc =>
            {
                try
                {
                    folderContactItem.BeginLoad();
                    folderContactItem.PictureByteArray = tc.Result;
                    folderContactItem.OnPropertyChanged("Picture");
                    return tc.Result;
                }
                finally
                {
                    folderContactItem.EndLoad();
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }


        /// <summary>
        /// Synchronous category variant; same blocking read and stream handling as the contact
        /// version.
        /// </summary>
        public System.Drawing.Image RequestCategoryPictureSyncronous(Category category)
        {
            {
                object o = objectStore.DBLookup("\"Category\"", "\"Picture\"", "OID = '" + category.OID + "'");
                if (o != DBNull.Value)
                {
                    System.Drawing.Image bmpTmp = new System.Drawing.Bitmap(new MemoryStream((byte[])o));
                    return bmpTmp;
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// After the picture is set, every item using the category raises PropertyChanged for
        /// "CategoryIDsCSV", so anything bound to that property re-reads it.
        /// </summary>
        internal void RequestCategoryPicture(Category category)
        {


            Task<byte[]>.Factory.StartNew(() =>
                {
                    object o = objectStore.DBLookup("\"Category\"", "\"Picture\"", "OID = '" + category.OID + "'");
                    if (o != DBNull.Value)
                    {
                        return (byte[])o;
                    }
                    else
                    {
                        return null;
                    }
                }
            ).ContinueWith(tc =>
            {
                try
                {
                    category.BeginLoad();
                    category.PictureByteArray = tc.Result;

                    var items = objectStore.GetItemsForCategory(category);
                    foreach (FolderItem item in items)
                    {
                        item.OnPropertyChanged("CategoryIDsCSV");
                    }
                    return tc.Result;
                }
                finally
                {
                    category.EndLoad();
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        public FolderApptItem GetAppointmnetById(Guid guid)
        {
            return objectStore.GetAppointmnetById(guid);
        }

        public FolderTaskItem GetTaskById(Guid guid)
        {
            // A task whose folder no page has loaded yet (a due reminder at start) is looked for in the
            // task folders the user may read.
            if (objectStore.GetTaskById(guid) == null)
                GetTasks(GetTaskFoldersWithReadRight().Select(f => f.OidString), false, false);
            // The fallback passes false for finished and cancelled, so a task outside that load is
            // still absent and null is returned.
            return objectStore.GetTaskById(guid);
        }

        /// <summary>
        /// Plain delegations to the object store follow; they raise no ObjectStoreChanged event.
        /// </summary>
        public IEnumerable<Guid> GetContactIdsForAppointment(FolderApptItem folderApptItem)
        {
            return objectStore.GetContactIdsForAppointment(folderApptItem);
        }

        public IEnumerable<FolderContactItem> GetContactsForAppointment(FolderApptItem folderApptItem)
        {
            return objectStore.GetContactsForAppointment(folderApptItem);
        }

        public Task AddContactToAppointment(FolderApptItem appt, FolderContactItem contact)
        {
            return objectStore.AddContactToAppointment(appt, contact);
        }

        public Task RemoveContactFromAppointment(FolderApptItem appt, FolderContactItem contact)
        {
            return objectStore.RemoveContactFromAppointment(appt, contact);
        }

        public IEnumerable<UserApptReminder> GetApptReminders(FolderApptItem appt)
        {
            return objectStore.GetApptReminders(appt);
        }

        public Task DeleteApptReminder(UserApptReminder userApptReminder)
        {
            return objectStore.DeleteApptReminder(userApptReminder);
        }

        public Task AddApptReminder(UserApptReminder reminder)
        {
            return objectStore.AddApptReminder(reminder);
        }

        public IEnumerable<UserTaskReminder> GetTaskReminders(FolderTaskItem task)
        {
            return objectStore.GetTaskReminders(task);
        }

        public Task DeleteTaskReminder(UserTaskReminder reminder)
        {
            return objectStore.DeleteTaskReminder(reminder);
        }

        public Task AddTaskReminder(UserTaskReminder reminder)
        {
            return objectStore.AddTaskReminder(reminder);
        }

        /// <summary>
        /// Raises the event right after starting the save, before the returned task completes. The
        /// object goes in the second of the three slots; the Add methods fill the first and the
        /// Delete methods the third.
        /// </summary>
        public Task SaveObject(object obj)
        {
            ObjectStoreChanges.ObjectStoreTypes type;
            Task t = objectStore.SaveObject(obj, out type);
            if (ObjectStoreChanged != null)
            {
                ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(true, new ObjectStoreChanges(type, null, obj, null)));
            }
            return t;
        }

        /// <summary>
        /// Event raised right away with the folder in the added slot.
        /// </summary>
        public Task AddFolder(Folder folder)
        {
            Task t = objectStore.AddFolder(folder);
            if (ObjectStoreChanged != null)
            {
                ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(true, new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.Folder, folder, null, null)));
            }
            return t;
        }

        /// <summary>
        /// Prepares synchronously: waits on each user-right and group-right deletion, drops items
        /// linked only to this folder from memory, waits for the store to delete exclusive items
        /// and all item links, then starts the folder deletion and returns that task. Events follow
        /// in the order rights, items, folder, all raised before that task ends.
        /// </summary>
        public Task DeleteFolder(Folder folder)
        {
            // UserRights
            IEnumerable<UserRight> uRights = objectStore.GetUserRights().Where(r => r.Folder != null ? r.Folder.OID == folder.OID : false);
            ObjectStoreChanges uRightsChanges = new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.UserRight);
            uRightsChanges.RemovedObjects = uRights;
            // ToList fixes the set before deleting, so the deletions do not run over the query
            // they change.
            foreach (UserRight r in uRights.ToList())
            {
                objectStore.DeleteUserRight(r).Wait();
            }

            // GroupRights
            IEnumerable<GroupRight> gRights = objectStore.GetGroupRights().Where(r => r.Folder != null ? r.Folder.OID == folder.OID : false);
            ObjectStoreChanges gRightsChanges = new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.GroupRight);
            gRightsChanges.RemovedObjects = gRights;
            foreach (GroupRight r in gRights.ToList())
            {
                objectStore.DeleteGroupRight(r).Wait();
            }

            // only if the items is linked to this folder alone, delete the item as well

            ObjectStoreChanges itemChanges = null;

            List<FolderItem> itemsToRemove = new List<FolderItem>();

            // Appointments
            if (folder is ApptFolder)
            {
                itemChanges = new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.Appt);
                IEnumerable<FolderApptItem> appointments = objectStore.GetAppointments().Where(a => a.GetFolders().Contains(folder));
                foreach (FolderApptItem a in appointments)
                {
                    // Only items filed in exactly one folder, this one, are removed from memory;
                    // items also filed elsewhere stay cached.
                    if (a.GetFolders().Count() == 1)
                    {
                        itemsToRemove.Add(a);
                    }
                }
            }
            // Tasks
            else if (folder is TaskFolder)
            {
                itemChanges = new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.Task);
                IEnumerable<FolderTaskItem> tasks = objectStore.GetTasks().Where(a => a.GetFolders().Contains(folder));
                foreach (FolderTaskItem a in tasks)
                {
                    if (a.GetFolders().Count() == 1)
                    {
                        itemsToRemove.Add(a);
                    }
                }
            }
            // Notes
            else if (folder is NoteFolder)
            {
                itemChanges = new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.Note);
                IEnumerable<FolderNoteItem> notes = objectStore.GetNotes().Where(a => a.GetFolders().Contains(folder));
                foreach (FolderNoteItem a in notes)
                {
                    if (a.GetFolders().Count() == 1)
                    {
                        itemsToRemove.Add(a);
                    }
                }
            }
            // Contacts
            else if (folder is ContactFolder)
            {
                itemChanges = new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.Contact);
                IEnumerable<FolderContactItem> contacts = objectStore.GetContacts().Where(a => a.GetFolders().Contains(folder));
                foreach (FolderContactItem a in contacts)
                {
                    if (a.GetFolders().Count() == 1)
                    {
                        itemsToRemove.Add(a);
                    }
                }
            }

            // Stays null for a folder of none of the four types, and then no item event is raised.
            if (itemChanges != null)
            {
                foreach (FolderItem item in itemsToRemove)
                {
                    objectStore.RemoveItemFromMemory(item);
                }
                itemChanges.RemovedObjects = itemsToRemove;
            }

            objectStore.DeleteAllFolderExclusiveItems(folder).Wait();

            objectStore.DeleteAllItemsFromFolder(folder).Wait();



            Task t = objectStore.DeleteFolder(folder);
            if (ObjectStoreChanged != null)
            {
                if (uRightsChanges.HasItems)
                {
                    ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(true, uRightsChanges));
                }
                if (gRightsChanges.HasItems)
                {
                    ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(true, gRightsChanges));
                }
                if (itemChanges != null && itemChanges.HasItems)
                {
                    ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(true, itemChanges));
                }

                ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(true, new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.Folder, null, null, folder)));
            }

            return t;
        }

        /// <summary>
        /// Deletes the user's folders in descending CalcOrderCol order, waiting on each, then the
        /// user's rights from a copy taken before the loop, then the user itself; only the user
        /// deletion task is returned.
        /// </summary>
        public Task DeleteUser(User user)
        {

            var folders = user.GetAllFolders();

            foreach (Folder f in folders.OrderByDescending(f => f.CalcOrderCol()))
            {
                DeleteFolder(f).Wait();
            }

            var userRights = new List<UserRight>(user.GetUserRights());

            foreach (UserRight r in userRights)
            {
                DeleteUserRight(r).Wait();
            }

            Task t = objectStore.DeleteUser(user);
            if (ObjectStoreChanged != null)
            {
                ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(true, new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.User, null, null, user)));
            }
            return t;
        }

        /// <summary>
        /// Right changes are published at once, before the store task completes.
        /// </summary>
        public Task AddUserRight(UserRight ur)
        {
            Task t = objectStore.AddUserRight(ur);
            if (ObjectStoreChanged != null)
            {
                ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(true, new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.UserRight, ur, null, null)));
            }
            return t;
        }

        public Task DeleteUserRight(UserRight ur)
        {
            Task t = objectStore.DeleteUserRight(ur);
            if (ObjectStoreChanged != null)
            {
                ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(true, new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.UserRight, null, null, ur)));
            }
            return t;
        }

        public Task AddGroupRight(GroupRight gr)
        {
            Task t = objectStore.AddGroupRight(gr);
            if (ObjectStoreChanged != null)
            {
                ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(true, new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.GroupRight, gr, null, null)));
            }
            return t;
        }

        public Task DeleteGroupRight(GroupRight gr)
        {
            Task t = objectStore.DeleteGroupRight(gr);
            if (ObjectStoreChanged != null)
            {
                ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(true, new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.GroupRight, null, null, gr)));
            }
            return t;
        }

        public IEnumerable<ApptFolder> GetApptFoldersForAppointment(FolderApptItem appt)
        {
            return objectStore.GetApptFoldersForAppointment(appt);
        }

        /// <summary>
        /// The link is published as a (appointment OID, folder OID) tuple in the added slot;
        /// removals below use the removed slot.
        /// </summary>
        public Task AddAppointmentToFolder(FolderApptItem appt, ApptFolder folder)
        {
            Task t = objectStore.AddAppointmentToFolder(appt, folder);
            if (ObjectStoreChanged != null)
            {
                ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(true, new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.Appt2Folder,
                    new Tuple<Guid, Guid>(appt.OID, folder.OID), null, null)));
            }
            return t;
        }

        public Task RemoveAppointmentFromFolder(FolderApptItem appt, ApptFolder folder)
        {
            Task t = objectStore.RemoveAppointmentFromFolder(appt, folder);
            if (ObjectStoreChanged != null)
            {
                ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(true, new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.Appt2Folder,
                    null, null, new Tuple<Guid, Guid>(appt.OID, folder.OID))));
            }
            return t;
        }

        public IEnumerable<ContactFolder> GetContactFoldersForContact(FolderContactItem contact)
        {
            return objectStore.GetContactFoldersForContact(contact);
        }

        /// <summary>
        /// Contact links use the same tuple layout as appointment links.
        /// </summary>
        public Task AddContactToFolder(FolderContactItem contact, ContactFolder folder)
        {
            Task t = objectStore.AddContactToFolder(contact, folder);
            if (ObjectStoreChanged != null)
            {
                ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(true, new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.Contact2Folder,
                    new Tuple<Guid, Guid>(contact.OID, folder.OID), null, null)));
            }
            return t;
        }

        public Task RemoveContactFromFolder(FolderContactItem contact, ContactFolder folder)
        {
            Task t = objectStore.RemoveContactFromFolder(contact, folder);
            if (ObjectStoreChanged != null)
            {
                ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(true, new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.Contact2Folder,
                    null, null, new Tuple<Guid, Guid>(contact.OID, folder.OID))));
            }
            return t;
        }
        public IEnumerable<NoteFolder> GetNoteFoldersForNote(FolderNoteItem note)
        {
            return objectStore.GetNoteFoldersForNote(note);
        }

        /// <summary>
        /// Note links, same tuple layout.
        /// </summary>
        public Task AddNoteToFolder(FolderNoteItem note, NoteFolder folder)
        {
            Task t = objectStore.AddNoteToFolder(note, folder);
            if (ObjectStoreChanged != null)
            {
                ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(true, new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.Note2Folder,
                    new Tuple<Guid, Guid>(note.OID, folder.OID), null, null)));
            }
            return t;
        }

        public Task RemoveNoteFromFolder(FolderNoteItem note, NoteFolder folder)
        {
            Task t = objectStore.RemoveNoteFromFolder(note, folder);
            if (ObjectStoreChanged != null)
            {
                ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(true, new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.Note2Folder,
                    null, null, new Tuple<Guid, Guid>(note.OID, folder.OID))));
            }
            return t;
        }

        public IEnumerable<TaskFolder> GetTaskFoldersForTask(FolderTaskItem task)
        {
            return objectStore.GetTaskFoldersForTask(task);
        }

        /// <summary>
        /// Task links, same tuple layout.
        /// </summary>
        public Task AddTaskToFolder(FolderTaskItem task, TaskFolder folder)
        {
            Task t = objectStore.AddTaskToFolder(task, folder);
            if (ObjectStoreChanged != null)
            {
                ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(true, new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.Task2Folder,
                    new Tuple<Guid, Guid>(task.OID, folder.OID), null, null)));
            }
            return t;
        }

        public Task RemoveTaskFromFolder(FolderTaskItem task, TaskFolder folder)
        {
            Task t = objectStore.RemoveTaskFromFolder(task, folder);
            if (ObjectStoreChanged != null)
            {
                ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(true, new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.Task2Folder,
                    null, null, new Tuple<Guid, Guid>(task.OID, folder.OID))));
            }
            return t;
        }

        public IEnumerable<Category> GetCategoriesForItem(FolderItem folderItem)
        {
            return objectStore.GetCategoriesForItem(folderItem);
        }

        /// <summary>
        /// Category links raise no event here.
        /// </summary>
        public Task AddCategoryToItem(FolderItem folderItem, Category cat)
        {
            return objectStore.AddCategoryToItem(folderItem, cat);
        }

        public Task RemoveCategoryFromItem(FolderItem folderItem, Category cat)
        {
            return objectStore.RemoveCategoryFromItem(folderItem, cat);
        }

        /// <summary>
        /// Asks the store for contact or non-contact values depending on the item type, then keeps
        /// those belonging to this item.
        /// </summary>
        public IEnumerable<CustomValue> GetCustomValueForItem(FolderItem folderItem)
        {

            var result = from cv in objectStore.GetCustomValues(folderItem is FolderContactItem)
                         where cv.FolderItem == folderItem
                         select cv;

            return result;
        }

        /// <summary>
        /// Phone numbers are matched by ContactId against the contact's OID.
        /// </summary>
        public IEnumerable<PhoneNumber> GetPhoneNumbersForContact(FolderContactItem contact)
        {

            var result = from pn in objectStore.GetPhoneNumbers()
                         where pn.ContactId == contact.OID
                         select pn;

            return result;
        }

        public Task AddPhoneNumber(PhoneNumber n)
        {

            Task t = objectStore.AddPhoneNumber(n);

            if (ObjectStoreChanged != null)
            {

                ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(true, new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.PhoneNumber, n, null, null)));

            }


            return t;
        }


        public Task DeletePhoneNumber(PhoneNumber n)
        {

            Task t = objectStore.DeletePhoneNumber(n);

            if (ObjectStoreChanged != null)
            {

                ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(true, new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.PhoneNumber, null, null, n)));

            }


            return t;
        }

        /// <summary>
        /// The event is raised only when the store returned a task; a null task is passed back as
        /// is.
        /// </summary>
        public Task AddContact(FolderContactItem contact)
        {

            Task t = objectStore.AddContact(contact);
            if (t != null && ObjectStoreChanged != null)
            {
                ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(true, new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.Contact, contact, null, null)));
            }
            return t;
        }

        /// <summary>
        /// Publishes whatever change set the store filled, with no check that it has items.
        /// </summary>
        public Task AddContactsBulk(List<FolderItem> newItems)
        {
            ObjectStoreChanges oscOutParam;
            var t = objectStore.AddContactsBulk(newItems, out oscOutParam);
            if (ObjectStoreChanged != null)
            {
                ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(true, oscOutParam));

            }
            return t;

        }

        public Task AddUser(User user)
        {

            Task t = objectStore.AddUser(user);

            if (ObjectStoreChanged != null)
            {

                ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(true, new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.User, user, null, null)));

            }


            return t;
        }

        public Task AddCategorie(Category cat)
        {

            Task t = objectStore.AddCategorie(cat);
            if (ObjectStoreChanged != null)
            {
                ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(true, new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.Category, cat, null, null)));
            }
            return t;
        }

        public IEnumerable<UserRight> GetUserRights()
        {
            return objectStore.GetUserRights();
        }

        public IEnumerable<GroupRight> GetGroupRights()
        {
            return objectStore.GetGroupRights();
        }

        public IEnumerable<Tuple<Guid, Guid>> GetUsers2Groups()
        {
            return objectStore.GetUsers2Groups();
        }

        public FolderNoteItem GetNoteById(Guid oid)
        {

            return objectStore.GetNoteById(oid);

        }

        public Task AddNote(FolderNoteItem note)
        {



            Task t = objectStore.AddNote(note);
            if (ObjectStoreChanged != null)
            {
                ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(true, new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.Note, note, null, null)));
            }
            return t;

        }

        public FolderItem GetFolderItemById(Guid guid)
        {
            return objectStore.GetFolderItemById(guid);
        }

        /// <summary>
        /// Removes the category through the store without raising ObjectStoreChanged.
        /// </summary>
        public Task DeleteCategory(Category cat)
        {

            return objectStore.DeleteCategory(cat);
        }

        public Task AddTask(FolderTaskItem task)
        {


            Task t = objectStore.AddTask(task);

            // As in AddContact, no event when the store returns no task.
            if (t != null && ObjectStoreChanged != null)
            {
                ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(true,
                            new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.Task, task, null, null)));
            }

            return t;

        }

        public Task AddGroup(Group g)
        {
            Task t = objectStore.AddGroup(g);
            if (ObjectStoreChanged != null)
            {
                ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(true, new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.Group, g, null, null)));
            }
            return t;

        }

        /// <summary>
        /// Deletes the group's rights one by one, waiting on each and publishing each removal,
        /// before the group itself.
        /// </summary>
        public Task DeleteGroup(Group g)
        {
            var groupRights = new List<GroupRight>(
                from gr in BLL.App.Instance.GetGroupRights()
                where gr.Group != null && gr.Group.OID == g.OID
                select gr);

            foreach (GroupRight gr in groupRights)
            {
                DeleteGroupRight(gr).Wait();
            }

            Task t = objectStore.DeleteGroup(g);
            if (ObjectStoreChanged != null)
            {
                ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(true, new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.Group, null, null, g)));
            }
            return t;

        }

        public Task AddCustomField(CustomField cf)
        {
            Task t = objectStore.AddCustomField(cf);
            if (ObjectStoreChanged != null)
            {
                ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(true, new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.CustomField, cf, null, null)));
            }
            return t;
        }

        public Task AddCustomValue(CustomValue value)
        {
            Task t = objectStore.AddCustomValue(value);
            if (ObjectStoreChanged != null)
            {
                ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(true, new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.CustomValue, value, null, null)));
            }
            return t;
        }

        /// <summary>
        /// Field removals are published at once, before the store task completes.
        /// </summary>
        public Task DeleteCustomField(CustomField cf)
        {
            Task t = objectStore.DeleteCustomField(cf);
            if (ObjectStoreChanged != null)
            {
                ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(true, new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.CustomField, null, null, cf)));
            }
            return t;
        }

        public Task AddAppointment(FolderApptItem appt)
        {
            {

                Task t = objectStore.AddAppointment(appt);

                // As in AddContact, no event when the store returns no task.
                if (t != null && ObjectStoreChanged != null)
                {
                    ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(true, new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.Appt, appt, null, null)));
                }
                return t;
            }
        }

        /// <summary>
        /// Same pattern for the other bulk adds below: the store fills the change set and it is
        /// published unconditionally.
        /// </summary>
        public Task AddAppointmentsBulk(IEnumerable<FolderItem> newItems)
        {

            ObjectStoreChanges osc;
            Task t = objectStore.AddAppointmentsBulk(newItems, out osc);
            if (ObjectStoreChanged != null)
            {
                ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(true, osc));
            }
            return t;
        }

        public Task AddNotesBulk(List<FolderItem> newItems)
        {

            ObjectStoreChanges osc;
            Task t = objectStore.AddNotesBulk(newItems, out osc);
            if (ObjectStoreChanged != null)
            {
                ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(true, osc));
            }
            return t;
        }

        public Task AddTasksBulk(List<FolderItem> newItems)
        {

            ObjectStoreChanges osc;
            Task t = objectStore.AddTasksBulk(newItems, out osc);
            if (ObjectStoreChanged != null)
            {
                ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(true, osc));
            }
            return t;
        }

        /// <summary>
        /// Runs on a pool task: unlinks folders, categories and reminders one at a time, waiting on
        /// each non-null task, walking over copies taken before any unlinking. It then deletes the
        /// task and raises the event from the pool thread.
        /// </summary>
        public Task DeleteTask(FolderTaskItem task)
        {


            return Task.Factory.StartNew(() =>
            {
                var folders = new List<TaskFolder>(task.GetFolders());

                foreach (TaskFolder folder in folders)
                {
                    Task t = objectStore.RemoveTaskFromFolder(task, folder);
                    if (t != null)
                    {
                        t.Wait();
                    }
                }

                var cats = new List<Category>(task.GetCategories());

                foreach (Category cat in cats)
                {
                    Task t = objectStore.RemoveCategoryFromItem(task, cat);
                    if (t != null)
                    {
                        t.Wait();
                    }
                }

                var reminders = new List<UserTaskReminder>(task.GetUserReminders());

                foreach (UserTaskReminder reminder in reminders)
                {

                    Task tAppt = objectStore.DeleteTaskReminder(reminder);
                    if (tAppt != null)
                    {
                        tAppt.Wait();
                    }
                }
                objectStore.DeleteTask(task).Wait();

                if (ObjectStoreChanged != null)
                {
                    ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(true, new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.Task, null, null, task)));
                }

                return;
            });





        }



        /// <summary>
        /// Same sequence as DeleteTask, with contact links removed as well, before the appointment
        /// itself is deleted.
        /// </summary>
        public Task DeleteAppointment(FolderApptItem appt)
        {
            return Task.Factory.StartNew(() =>
            {


                var folders = new List<ApptFolder>(appt.GetFolders());

                foreach (ApptFolder folder in folders)
                {
                    Task t = objectStore.RemoveAppointmentFromFolder(appt, folder);
                    if (t != null)
                    {
                        t.Wait();
                    }
                }

                var cats = new List<Category>(appt.GetCategories());

                foreach (Category cat in cats)
                {
                    Task t = objectStore.RemoveCategoryFromItem(appt, cat);
                    if (t != null)
                    {
                        t.Wait();
                    }
                }

                var contacts = new List<FolderContactItem>(objectStore.GetContactsForAppointment(appt));

                foreach (FolderContactItem contact in contacts)
                {
                    Task t = objectStore.RemoveContactFromAppointment(appt, contact);
                    if (t != null)
                    {
                        t.Wait();
                    }
                }

                var reminders = new List<UserApptReminder>(appt.GetUserReminders());

                foreach (UserApptReminder reminder in reminders)
                {

                    Task tAppt = objectStore.DeleteApptReminder(reminder);
                    if (tAppt != null)
                    {
                        tAppt.Wait();
                    }
                }

                objectStore.DeleteAppointment(appt).Wait();

                if (ObjectStoreChanged != null)
                {
                    ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(true, new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.Appt, null, null, appt)));
                }
                return;



            });
        }

        /// <summary>
        /// Removes folder and category links only, then deletes the contact on the pool thread.
        /// </summary>
        public Task DeleteContact(FolderContactItem contact)
        {
            return Task.Factory.StartNew(() =>
            {


                var folders = new List<ContactFolder>(contact.GetFolders());

                foreach (ContactFolder folder in folders)
                {
                    Task t = objectStore.RemoveContactFromFolder(contact, folder);
                    if (t != null)
                    {
                        t.Wait();
                    }
                }

                var cats = new List<Category>(contact.GetCategories());

                foreach (Category cat in cats)
                {
                    Task t = objectStore.RemoveCategoryFromItem(contact, cat);
                    if (t != null)
                    {
                        t.Wait();
                    }
                }

                objectStore.DeleteContact(contact).Wait();

                if (ObjectStoreChanged != null)
                {
                    ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(true, new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.Contact, null, null, contact)));
                }


                return;
            });
        }

        /// <summary>
        /// Deletes directly without unlinking folders or categories, and publishes the removal at
        /// once.
        /// </summary>
        public Task DeleteNote(FolderNoteItem note)
        {
            Task t = objectStore.DeleteNote(note);

            if (ObjectStoreChanged != null)
            {
                ObjectStoreChanged(this, new ObjectStoreChangedEventArgs(true, new ObjectStoreChanges(ObjectStoreChanges.ObjectStoreTypes.Note, null, null, note)));
            }

            return t;
        }



        /// <summary>
        /// Group memberships are (user, group) tuples and raise no event.
        /// </summary>
        public Task AddUserToGroup(Tuple<Guid, Guid> u2g)
        {

            return objectStore.AddUserToGroup(u2g);
        }

        public Task DeleteUserToGroup(Tuple<Guid, Guid> u2g)
        {

            return objectStore.DeleteUserToGroup(u2g);
        }

        /// <summary>
        /// Count comes from the store, not from the filtered query methods above.
        /// </summary>
        public int GetItemCountForFolder(Folder folder)
        {

            return objectStore.GetItemCountForFolder(folder);
        }
    }
}
