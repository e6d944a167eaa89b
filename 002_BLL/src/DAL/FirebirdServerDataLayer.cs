/*
 * Manages a local Firebird server and the application's databases on it. The server's port and
 * service name are read from configuration files in the fbserver folder beside the executable,
 * with fallbacks when those files are missing or unreadable. Root credentials drive the SQL
 * connections used for creating databases, roles, grants and foreign keys. The same root
 * credentials are passed to the gsec and gbak command-line tools, which manage users and make
 * backups and restores. The static connection strings are copied from the login session in the
 * constructor, so the login session must exist before any instance is created. The last part
 * prepares a database for the Sync Framework: it adds sync tables, fills them for a fixed list of
 * tables, and then grants the role access to every object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Windows.Forms;
using System.Globalization;
using System.ServiceProcess;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Timers;

using FirebirdSql.Data.FirebirdClient;
using FirebirdSql.Data.Isql;
using EWSoftware.PDI;
using SFConvert;


using BLL.Trace;
using BLL.Utilities;

using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.iCalendar;

namespace DAL
{
    /// <summary>
    /// Provides methods that are required for Firebird 2.0 server operation.
    /// </summary>
    public partial class FirebirdServerDataLayer : DataLayer
    {
        #region - Properties & Constructors -

        /// <summary>
        /// German culture object, created once in the constructor for date formatting and parsing.
        /// </summary>
        private System.Globalization.CultureInfo germanDateInfo;

        /// <summary>
        /// Static, so every instance shares these; each constructor call overwrites them with the
        /// current login session's values.
        /// </summary>
        private static string DbConnectionString;
        private static string SfConnectionString;

        private int iDHash;
        private ArrayList tablenames;

        private HashSet<string> EmptyUserReminders;
        private Dictionary<int, string> ImportObjectTypes;
        private Dictionary<string, int> ServerObjectTypes;

        /// <summary>
        /// Reminder connection held open across calls; CloseAllConnections closes it before the
        /// pools are cleared.
        /// </summary>
        private FbConnection reminderFbcon;
        private int reminderFbconHitcount;

        /// <summary>
        /// Invariant ISO-style patterns for dates in SQL text: four-digit year, then two-digit
        /// month and day, with hours and minutes in 24-hour form for the second pattern.
        /// </summary>
        private string sqlDateFormat = "yyyy-MM-dd";
        private string sqlDateTimeFormat = "yyyy-MM-dd HH:mm";

        #region - Properties -

        /// <summary>
        /// Path to the database server.
        /// </summary>
        public static string ServerPath
        {
            get
            {
                // An empty string marks the value as not yet computed. After the first access, the
                // cached path is returned without touching ProcessHelper again.
                if (serverPath == "") serverPath = Path.Combine(ProcessHelper.GartarelExeDir, @"fbserver");

                return serverPath;
            }
        }
        // Under Linux the tools and the security database are those of the system's Firebird server (Debian: /usr/bin, alias security.db).
        private static bool IsUnix { get { return Path.DirectorySeparatorChar == '/'; } }
        /// <summary>
        /// The Windows branches build paths with backslashes relative to ServerPath. The Unix
        /// branches use fixed system locations instead. AliasesPath has no Unix branch and always
        /// lies under ServerPath.
        /// </summary>
        public static string GsecPath { get { return IsUnix ? "/usr/bin/gsec" : Path.Combine(ServerPath, @"bin\gsec.exe"); } }    // Path to the administration tool gsec
        public static string GbakPath { get { return IsUnix ? "/usr/bin/gbak" : Path.Combine(ServerPath, @"bin\gbak.exe"); } }    // Path to the backup tool gbak
        public static string SecurityFdbPath { get { return IsUnix ? "security.db" : Path.Combine(ServerPath, "security2.fdb"); } }
        public static string AliasesPath { get { return Path.Combine(ServerPath, "aliases.conf"); } }

        /// <summary>Return Firebird instance name.</summary>
        public static string GetInstanceName(string gartarelExeDir)
        {
            // The trailing separator is removed first; otherwise GetFileName returns an empty
            // string. Example: C:\Apps\Gartarel\ gives Gartarel.
            string pE1 = Path.GetFullPath(gartarelExeDir).TrimEnd(Path.DirectorySeparatorChar);
            string pE2 = Path.GetFileName(pE1);

            return pE2;
        }

        /// <summary>
        /// Name of the Firebird windows service.
        /// </summary>
        public static string ServiceName
        {
            get
            {
                // The value is cached only once it is found, so a missing or unreadable
                // gartarel.conf is retried on the next access.
                if (serviceName == "")
                {
                    // Read ServerInstanceName from \fbserver\gartarel.conf
                    try
                    {
                        // The conf file is split on CRLF only, and empty lines are dropped. Each
                        // remaining line is then checked for the key.
                        string instBase = Path.Combine(ProcessHelper.GartarelExeDir, @"fbserver");
                        string gartarelInstFile = Path.Combine(instBase, @"gartarel.conf");

                        if (File.Exists(gartarelInstFile))
                        {
                            string[] iniFileLines;
                            string iniFileContent = File.ReadAllText(gartarelInstFile);
                            iniFileLines = iniFileContent.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                            foreach (string iniLine in iniFileLines)
                            {
                                // The key is matched with a trailing space, so a line written as
                                // InstanceName=... without that space is not recognised. Later
                                // matching lines overwrite earlier ones.
                                if (iniLine.Contains("InstanceName "))
                                {
                                    string[] splittedLine = iniLine.Split(new string[] { "=" }, StringSplitOptions.RemoveEmptyEntries);
                                    // The value is the text after the first '='. Example:
                                    // InstanceName = Gartarel gives FirebirdServerGartarel. A line
                                    // without a value throws, and the exception is logged.
                                    string instanceName = splittedLine[1].Trim();

                                    serviceName = "FirebirdServer" + instanceName;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // On any failure the cached name stays empty. ServiceController calls that
                        // use it will then fail and be handled by their own catch blocks.
                        Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Warning);
                    }
                }

                return serviceName;
            }
        }

        #endregion

        /// <summary>
        /// Order matters here. The port and default credentials are set before the login session is
        /// checked, and the session's two connection strings must both be non-empty, or
        /// construction fails with an exception.
        /// </summary>
        public FirebirdServerDataLayer()
            : base()
        {
            // The port is read once here. The gsec and gbak helpers read firebird.conf again on
            // each call, so a changed file affects the tools but not the connection strings of
            // this instance.
            dbServerPort = FindFirebirdPort();

            rootLogin = DefaulRootLogin;
            rootPassword = DefaulRootPass;
            userPassword = DefaulUserPass;

            this.germanDateInfo = new System.Globalization.CultureInfo("de-DE");

            // A missing session or an empty connection string stops construction, so no instance
            // ever exists with blank static connection strings.
            if (BLL.App.LoginSession == null)
                throw new Exception("FirebirdServerDataLayer::FirebirdServerDataLayer() - No LoginSession.");
            if (string.IsNullOrEmpty(BLL.App.LoginSession.DbConnectionString))
                throw new Exception("FirebirdServerDataLayer::FirebirdServerDataLayer() - No DbConnectionString.");
            if (string.IsNullOrEmpty(BLL.App.LoginSession.SfConnectionString))
                throw new Exception("FirebirdServerDataLayer::FirebirdServerDataLayer() - No SfConnectionString.");

            DbConnectionString = BLL.App.LoginSession.DbConnectionString;
            SfConnectionString = BLL.App.LoginSession.SfConnectionString;
        }

        /// <summary>
        /// Scans firebird.conf line by line and returns the port from the first line that holds
        /// RemoteServicePort and does not start with '#'. Leading whitespace is ignored for the '#'
        /// test. A missing file, no matching line, or a value that is not a number all lead to
        /// DefaulFirebirdPort.
        /// </summary>
        public static int FindFirebirdPort()
        {
            try
            {
                string instBase = Path.Combine(ProcessHelper.GartarelExeDir, @"fbserver");
                string fbinstFile = Path.Combine(instBase, @"firebird.conf");

                if (File.Exists(fbinstFile))
                {
                    string[] iniFileLines;
                    string iniFileContent = File.ReadAllText(fbinstFile);
                    iniFileLines = iniFileContent.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string iniLine in iniFileLines)
                    {
                        // The first uncommented line that contains the key decides the port.
                        if (iniLine.Contains("RemoteServicePort") && !iniLine.TrimStart().StartsWith("#"))
                        {
                            string[] splittedLine = iniLine.Split(new string[] { "=" }, StringSplitOptions.RemoveEmptyEntries);

                            // Example: "RemoteServicePort = 3051" splits into "RemoteServicePort "
                            // and " 3051", and the trimmed second part parses to 3051. A line such
                            // as "# RemoteServicePort = 3050" is skipped.
                            return int.Parse(splittedLine[1].Trim());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Warning);
            }

            // Reached when the file is absent, when no line matches, or after a logged parse or IO
            // exception.
            return DefaulFirebirdPort;
        }

        /// <summary>
        /// These fields feed the root connection strings and the -user and -password arguments of
        /// every gsec and gbak call. They should be set before those methods run, or the defaults
        /// from the constructor are used.
        /// </summary>
        public override void SetRootCredentials(string rootLogin, string rootPassword)
        {
            this.rootLogin = rootLogin;
            this.rootPassword = rootPassword;
        }

        /// <summary>
        /// userDatabase set here is also what UserDatabase, BackupUserDatabase, the foreign key
        /// methods and GrantAllTo work on.
        /// </summary>
        public override void SetUserCredentials(string dbName, string login, string password)
        {
            userDatabase = dbName;
            userLogin = login;
            userPassword = password;
        }

        public override string GetUserConnectionString_UTF8()
        {
            // Connects as the application user through the loopback address with ServerType=0,
            // which selects a normal server connection rather than an embedded one. The role is
            // fixed to PIMEROROLE, so the user's rights come from that role.
            string conString = string.Format(@"Port={3};User={0};Password={1};Database={2};DataSource=127.0.0.1;Role=PIMEROROLE;ServerType=0;Charset=UTF8", userLogin, userPassword, userDatabase, dbServerPort);

            return conString;
        }

        public override string GetRootConnectionString_ISO8859_1(string database)
        {
            // Same as the UTF8 root string except for the connection character set, which controls
            // how text is converted between client and server.
            string conString = string.Format(@"Port={3};User={0};Password={1};Database={2};DataSource=127.0.0.1;Role=PIMEROROLE;ServerType=0;Charset=ISO8859_1", rootLogin, rootPassword, database, dbServerPort);

            return conString;
        }
        public override string GetRootConnectionString_UTF8(string database)
        {
            string conString = string.Format(@"Port={3};User={0};Password={1};Database={2};DataSource=127.0.0.1;Role=PIMEROROLE;ServerType=0;Charset=UTF8", rootLogin, rootPassword, database, dbServerPort);

            return conString;
        }


        #endregion - Properties & Constructors -


        #region - Server access and management -

            /// <summary>
            /// Determine whether or not the installation is complete.
            /// </summary>
            public static bool IsInstallationOk
            {
                // gsec must exist on disk. Reading Status forces the service lookup; an unknown
                // service name throws, and the catch turns that into false. The value read into x
                // is only there to trigger that check.
                get
                {
                    try
                    {
                        if (!File.Exists(GsecPath))
                        {
                            Tracer.Instance.WriteLine("Firebirds Admin Tool 'gsec.exe' not found!", Tracer.MessageTypes.Error);
                            return false;
                        }

                        ServiceController myController = new ServiceController(ServiceName);
                        string x = myController.Status.ToString();
                        
                        return true;
                    }
                    catch (Exception ex)
                    {
                        Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.FailureAudit);
                        return false;
                    }
                }
            }

            /// <summary>
            /// Determine whether or not the DBMS is running.
            /// </summary>
            public static bool IsDBMSRunning
            {
                get
                {
                    try
                    {
                        ServiceController myController = new ServiceController(ServiceName);
                        // Any state other than Running counts as false, including StartPending. A
                        // lookup failure also gives false.
                        return myController.Status == ServiceControllerStatus.Running;
                    }
                    catch (Exception ex)
                    {
                        Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.FailureAudit);
                        return false;
                    }
                }
            }

            /// <summary>
            /// Waits for service first time or after wake up when database server is slow to start.
            /// </summary>
            public static bool WaitForDatabaseServer()
            {
                // No Windows service here (the server runs as a system daemon), so go on as when the service is missing.
                if (IsUnix) return true;
                // Blocks for up to one minute until the service is running. A missing service
                // throws InvalidOperationException and is treated as success, so callers go on and
                // fail later at connect time. A timeout or other error returns false.
                try
                {
                    ServiceController serviceController = new ServiceController(ServiceName);
                    if (serviceController == null)
                    {
                        Tracer.Instance.WriteLine("FirebirdServerDataLayer::WaitForDatabaseServer() - serviceController is null", Tracer.MessageTypes.Error);
                        return false;
                    }

                    // WaitForStatus returns at once if the service is already running. It throws a
                    // timeout exception after one minute, and that exception is handled by the
                    // general catch below.
                    serviceController.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromMinutes(1));
                    return true;
                }
                catch (System.InvalidOperationException ex)
                {
                    Tracer.Instance.WriteLine("Cannot execute WaitForDatabaseServer(): " + ex.Message, Tracer.MessageTypes.Warning);
                    return true;
                }
                catch (Exception ex)
                {
                    Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.FailureAudit);
                    return false;
                }
            }


            /// <summary>
            /// Determine wheter or not the server can be accessed and managed.
            /// </summary>
            public override bool IsRootAccessOk
            {
                get
                {
                    try
                    {
                        // The getter returns true without opening a connection to the server.
                        return true;
                    }
                    catch (Exception ex)
                    {
                        Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.FailureAudit);
                        return false;
                    }
                }
            }


            /// <summary>
            /// Determine whether or not the specified database exists.
            /// </summary>
            public override bool DatabasesExists(string database)
            {
                try
                {
                    // Only the file system is checked and the server is not asked, so the argument
                    // must be a file path visible to this process.
                    return File.Exists(database);
                }
                catch (Exception ex)
                {
                    Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.FailureAudit);
                    return false;
                }
            }

            /// <summary>
            /// Create a new database.
            /// User can't login to that database yet.
            /// </summary>
            public override bool CreateDatabase(string database)
            {
                // Callers must use the three-argument overload; this one always throws.
                throw new Exception("Deprecated!");
            }
            /// <summary>
            /// Recreates a database from scratch. Existing connections are closed, the file is
            /// deleted, a new file is created with the role-based root string, and then the client
            /// or server schema script and the phone-number-type rows are run in one batch. Any
            /// failure is logged and returns false, which can leave a half-built file behind.
            /// </summary>
            public bool CreateDatabase(string database, string dbUserName, bool isServer)
            {
                try
                {
                    // Disconnect in case a connection exists
                    CloseAllConnections();

                    // Remember root connection
                    string conString = GetRootConnectionString_UTF8(database);
                    // Clearing the pools first matters: pooled connections to the file would keep
                    // it open, and the File.Delete below would then fail.
                    Tracer.Instance.WriteLine("Create new db with: " + database, Tracer.MessageTypes.Information);

                    // Delete existing database, because
                    // FbConnection.CreateDatabase() requires the database to be overwritten.  
                    if (File.Exists(database))
                        File.Delete(database);

                    // Valid PageSize values are 1024, 2048, 4096, 8192, 16384.
                    FbConnection.CreateDatabase(conString, 4096, true, true);

                    // The server and client schemas differ; isServer picks between them, and the
                    // client script is the default.
                    string sqlString = BLL.DAL.SQL_RES.CREATEDB_CLIENT;
                    if (isServer) sqlString = BLL.DAL.SQL_RES.CREATEDB_SERVER;

                    // Two placeholder tokens in the script text are replaced before parsing. The
                    // first becomes the given database user name, and the second becomes
                    // PIMEROADMIN.
                    sqlString = sqlString.Replace("DBG_ALEXANDER", dbUserName);
                    sqlString = sqlString.Replace("DBG_PIMEROADMIN", "PIMEROADMIN");
                    FbScript script = new FbScript(sqlString);
                    script.Parse();


                    // The phone number types (master data the contacts' numbers refer to) are seeded with it.
                    FbScript numberTypes = new FbScript(BLL.DAL.SQL_RES.INSERT_NUMTYPES);
                    numberTypes.Parse();

                    // Both scripts run in order through one connection. The schema must come first
                    // so that the number-type table exists before its rows are inserted.
                    using (FbConnection c = new FbConnection(conString))
                    {
                        FbBatchExecution fbe = new FbBatchExecution(c);

                        fbe.AppendSqlStatements(script);
                        fbe.AppendSqlStatements(numberTypes);

                        fbe.Execute();
                    }

                    return true;
                }
                catch (Exception ex)
                {
                    Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.FailureAudit);
                    return false;
                }
            }

            /// <summary>
            /// Creates PIMEROROLE in the given database as root. Errors, for instance when the role
            /// already exists, are only logged, so the method can be called again without harm. The
            /// connection is closed in the finally block.
            /// </summary>
            public override void CreateGartarelRole(string database)
            {
                FbConnection fbcon = null;
                try
                {
                    // Remember root connection
                    string conString = GetRootConnectionString_UTF8(database);
                    string query = "CREATE ROLE PIMEROROLE";

                    // Open a new firebird connection
                    fbcon = new FbConnection(conString);
                    fbcon.Open();

                    // execute the query
                    FbCommand cmd = new FbCommand(query, fbcon);
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.FailureAudit);
                }
                finally
                {
                    // close the connection
                    if (fbcon != null)
                        fbcon.Close();
                }
            }

            /// <summary>
            /// Recreates a server login through gsec against the security database over the
            /// loopback port. A missing gsec throws PublicException(10001) before the try, so
            /// callers see that error; later failures are only logged.
            /// </summary>
            public override void CreateDatabaseUser(string database, string dbUserLogin, string pwd)
            {
                if (File.Exists( GsecPath ) == false)
                {
                    throw new PublicException(10001);
                }

                try
                {
                    Process p = new Process();
                    p.StartInfo.FileName = GsecPath;
                    p.StartInfo.CreateNoWindow = true;
                    p.StartInfo.RedirectStandardError = true;
                    p.StartInfo.RedirectStandardOutput = true;
                    p.StartInfo.UseShellExecute = false;

                    int dbPort = FindFirebirdPort();
                    // The first run deletes any login with this name. Its exit code is not
                    // checked, so a missing login does not stop the add that follows.
                    p.StartInfo.Arguments = ("-database \"127.0.0.1/" + dbPort + ":" + SecurityFdbPath + "\"" + " -user " + QuoteProcessArgument(rootLogin) + " -password " + QuoteProcessArgument(rootPassword) + " -del " + QuoteProcessArgument(dbUserLogin));
                    p.Start();
                    p.WaitForExit();

                    // The second run reuses the same Process object with new arguments. It adds
                    // the login with its password and the PIMEROROLE role.
                    p.StartInfo.Arguments = ("-database \"127.0.0.1/" + dbPort + ":" + SecurityFdbPath + "\"" + " -user " + QuoteProcessArgument(rootLogin) + " -password " + QuoteProcessArgument(rootPassword) + " -role PIMEROROLE" + " -add " + QuoteProcessArgument(dbUserLogin) + " -pw " + QuoteProcessArgument(pwd));
                    p.Start();
                    p.WaitForExit();

                    // The logged exit code is from the add step only.
                    Tracer.Instance.WriteLine("FirebirdServerDataLayer::CreateDatabaseUser() exited with " + p.ExitCode, Tracer.MessageTypes.Information);
                }
                catch (Exception ex)
                {
                    Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                }
            }

            /// <summary>
            /// Wraps a value in double quotes using the Windows argument-splitting rules.
            /// Backslashes are kept as they are unless they come before a quote or the closing
            /// quote; in those cases they are doubled, and a quote also gets one more escaping
            /// backslash. A null value is treated as empty and yields "".
            /// </summary>
            private static string QuoteProcessArgument(string value)
            {
                if (value == null) value = "";
                System.Text.StringBuilder sb = new System.Text.StringBuilder("\"");
                int backslashes = 0;
                foreach (char ch in value)
                {
                    if (ch == '\\') { backslashes++; continue; }
                    // Example: a\"b holds one backslash before the quote, so 1*2+1 = 3 backslashes
                    // are written, giving "a\\\"b" after quoting.
                    if (ch == '"') sb.Append('\\', backslashes * 2 + 1);
                    else sb.Append('\\', backslashes);
                    backslashes = 0;
                    sb.Append(ch);
                }
                // Trailing backslashes are doubled so they do not escape the closing quote.
                // Example: C:\dir\ becomes "C:\dir\\".
                sb.Append('\\', backslashes * 2);
                sb.Append('"');
                return sb.ToString();
            }

            public override void AddUserToGartarelRole(string database, string dbUserLogin)
            {
                try
                {
                    // dbUserLogin goes into the SQL unquoted, so it must already be a valid plain
                    // identifier, such as one produced by MakeSafeUserName.
                    string query = "GRANT PIMEROROLE TO " + dbUserLogin;

                    FbConnection fbcon = new FbConnection(GetRootConnectionString_UTF8(database));
                    fbcon.Open();

                    // execute the query
                    FbCommand cmd = new FbCommand(query, fbcon);
                    cmd.ExecuteNonQuery();

                    fbcon.Close();
                }
                catch (Exception ex)
                {
                    Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                }
            }

            /// <summary>
            /// Grants ALL on every table or view and EXECUTE on every procedure to userOrRole. When
            /// UserDatabase is set, it is used instead of the database argument. Errors are logged
            /// and rethrown, and the connection is always closed.
            /// </summary>
            public override void GrantAllTo(string userOrRole, string database)
            {
                FbConnection fbcon = null;
                try
                {
                    string conString;
                  if (UserDatabase != null)
                  {
                      conString = GetRootConnectionString_UTF8(UserDatabase);
                  }
                  else
                  {
                      conString = GetRootConnectionString_UTF8(database);
                  }      
                          

                    // Open connection
                    fbcon = new FbConnection(conString);
                    fbcon.Open();

                    // execute query

                    // Tabellen finden
                    string query = "SELECT  r.rdb$relation_name AS TABLENAME,  r.rdb$system_flag FROM rdb$relations r";
                    FbCommand cmd = new FbCommand(query, fbcon);
                    FbDataReader reader = cmd.ExecuteReader();

                    while (reader.Read())
                    {
                        string tableName = "" + reader["TABLENAME"];
                        // Names containing '$' are system objects such as RDB$ tables, so they are
                        // skipped.
                        if (!tableName.Contains("$"))
                        {
                            // Names from the system tables are fixed-width and padded with spaces,
                            // and they are placed in double quotes below, so they must be trimmed
                            // first or the quoted name would not match.
                            tableName = tableName.Trim();

                            // Rechte anwenden
                            string grant = string.Format("GRANT ALL ON \"{0}\" TO {1}", tableName, userOrRole);
                            FbCommand grantCmd = new FbCommand(grant, fbcon);
                            grantCmd.ExecuteNonQuery();
                        }
                    }

                    // Prozeduren finden
                    query = "SELECT  r.rdb$procedure_name AS PROCEDURENAME FROM rdb$procedures r";
                    // Procedures are handled in the same way as tables, with their own GRANT
                    // EXECUTE statement for each procedure name.
                    cmd = new FbCommand(query, fbcon);
                    reader = cmd.ExecuteReader();

                    while (reader.Read())
                    {
                        string procedureName = "" + reader["PROCEDURENAME"];
                        if (!procedureName.Contains("$"))
                        {
                            procedureName = procedureName.Trim();

                            // Rechte anwenden
                            string grant = string.Format("GRANT EXECUTE ON PROCEDURE \"{0}\" TO {1}", procedureName, userOrRole );
                            FbCommand grantCmd = new FbCommand(grant, fbcon);
                            grantCmd.ExecuteNonQuery();
                        }
                    }

                }
                catch (Exception ex)
                {
                    Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                    // Rethrown so that callers such as MakeDbSyncFrameworkCompatible see the
                    // failure.
                    throw;
                }
                finally
                {
                    if (fbcon != null)
                        fbcon.Close();
                }
            }

            /// <summary>
            /// Disposes of all of any currently idle connections in the connection pool 
            /// as well as any open reminder connections.
            /// </summary>
            public override void CloseAllConnections()
            {
                // The reminder connection is closed but its reference is kept. Clearing all pools
                // makes later FbConnection objects open fresh physical connections.
                if (reminderFbcon != null)
                    reminderFbcon.Close();
                // Otherwise, the connection string would remain pooled by the driver.
                FbConnection.ClearAllPools();
            }


            #region Foreign Keys

            /// <summary>
            /// Reads every foreign key of the user database from the system tables, drops each
            /// constraint, and returns the descriptors. The caller can pass the list to
            /// AddForeignKeys to restore the constraints after changing tables. Errors are logged
            /// and rethrown, which can leave only some keys dropped.
            /// </summary>
            public override List<ForeignKeyDescriptor> DropAllForeignKeys()
            {
                FbConnection fbcon = null;
                try
                {
                    string conString = GetRootConnectionString_UTF8(UserDatabase);

                    // open connection
                    fbcon = new FbConnection(conString);
                    fbcon.Open();

                    // One descriptor is made per index segment, so a constraint with several
                    // columns appears once for each column.
                    List<ForeignKeyDescriptor> backUp = new List<ForeignKeyDescriptor>();

                    // Tabellen finden
                    string query = "SELECT" +
                        " RC.RDB$CONSTRAINT_NAME AS CONSTRAINT_NAME," +
                        " I.RDB$RELATION_NAME AS TABLE_NAME," +
                        " S.RDB$FIELD_NAME AS FIELD_NAME," +
                        " I.RDB$DESCRIPTION AS DESCRIPTION," +
                        " RC.RDB$DEFERRABLE AS IS_DEFERRABLE," +
                        " RC.RDB$INITIALLY_DEFERRED AS IS_DEFERRED," +
                        " REFC.RDB$UPDATE_RULE AS ON_UPDATE," +
                        " REFC.RDB$DELETE_RULE AS ON_DELETE," +
                        " REFC.RDB$MATCH_OPTION AS MATCH_TYPE," +
                        " I2.RDB$RELATION_NAME AS REFERENCES_TABLE," +
                        " S2.RDB$FIELD_NAME AS REFERENCES_FIELD," +
                        " (S.RDB$FIELD_POSITION + 1) AS FIELD_POSITION" +
                        " FROM RDB$INDEX_SEGMENTS S" +
                        " LEFT OUTER JOIN RDB$INDICES I ON (I.RDB$INDEX_NAME = S.RDB$INDEX_NAME)" +
                        " LEFT OUTER JOIN RDB$RELATION_CONSTRAINTS RC ON (RC.RDB$INDEX_NAME = S.RDB$INDEX_NAME)" +
                        " LEFT OUTER JOIN RDB$REF_CONSTRAINTS REFC ON (RC.RDB$CONSTRAINT_NAME = REFC.RDB$CONSTRAINT_NAME)" +
                        " LEFT OUTER JOIN RDB$RELATION_CONSTRAINTS RC2 ON (RC2.RDB$CONSTRAINT_NAME = REFC.RDB$CONST_NAME_UQ)" +
                        " LEFT OUTER JOIN RDB$INDICES I2 ON (I2.RDB$INDEX_NAME = RC2.RDB$INDEX_NAME)" +
                        " LEFT OUTER JOIN RDB$INDEX_SEGMENTS S2 ON (I2.RDB$INDEX_NAME = S2.RDB$INDEX_NAME)" +
                        " WHERE RC.RDB$CONSTRAINT_TYPE = 'FOREIGN KEY'" +
                        " ORDER BY S.RDB$FIELD_POSITION";
                    // The joins go from each foreign key index segment to its constraint and its
                    // referential rules, then to the referenced unique constraint, and from there
                    // to that constraint's index and columns. Rows are ordered by column position.
                    FbCommand cmd = new FbCommand(query, fbcon);
                    FbDataReader reader = cmd.ExecuteReader();

                    while (reader.Read())
                    {
                        ForeignKeyDescriptor fkd = new ForeignKeyDescriptor();
                        // Values are string-concatenated so that DBNull becomes "", and then
                        // trimmed to remove the padding of fixed-width system columns.
                        fkd.constraint_name = ("" + reader["constraint_name"]).Trim();
                        fkd.description = ("" + reader["description"]).Trim();
                        fkd.field_name = ("" + reader["field_name"]).Trim();
                        fkd.field_position = ("" + reader["field_position"]).Trim();
                        fkd.is_deferrable = ("" + reader["is_deferrable"]).Trim();
                        fkd.is_deferred = ("" + reader["is_deferred"]).Trim();
                        fkd.match_type = ("" + reader["match_type"]).Trim();
                        fkd.on_delete = ("" + reader["on_delete"]).Trim();
                        fkd.on_update = ("" + reader["on_update"]).Trim();
                        fkd.references_field = ("" + reader["references_field"]).Trim();
                        fkd.references_table = ("" + reader["references_table"]).Trim();
                        fkd.table_name = ("" + reader["table_name"]).Trim();

                        backUp.Add(fkd);
                    }

                    // Drop fks
                    if (backUp != null && backUp.Count > 0)
                    {
                        HashSet<string> droppedConstraints = new HashSet<string>();
                        foreach (ForeignKeyDescriptor fk in backUp)
                        {
                            // HashSet.Add returns false for a name it already holds, so a
                            // constraint listed for several columns is dropped only once.
                            if (!droppedConstraints.Add(fk.constraint_name))
                                continue;
                            query = "ALTER TABLE \"" + fk.table_name + "\" drop CONSTRAINT \"" + fk.constraint_name + "\"";
                            FbCommand dropConstraintCmd = new FbCommand(query, fbcon);
                            dropConstraintCmd.ExecuteNonQuery();
                        }
                    }

                    return backUp;  // Wir geben die FK's nach oben weiter. Die Liste braucht der Aufrufer eventuell wieder
                }
                catch (Exception ex)
                {
                    Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                    throw;
                }
                finally
                {
                    if (fbcon != null)
                        fbcon.Close();
                }
            }

            /// <summary>
            /// Issues one ALTER TABLE ADD CONSTRAINT for each descriptor in list order, using its
            /// table, constraint, field and referenced table and field. The first failure is logged
            /// together with the statement that failed, then rethrown; statements that ran before
            /// it stay in effect.
            /// </summary>
            public override void AddForeignKeys(List<ForeignKeyDescriptor> fks)
            {
                FbConnection fbcon = null;
                int countError = 0;
                string lastCommand = "";
                try
                {
                    string conString = GetRootConnectionString_UTF8(UserDatabase);

                    // open connection
                    fbcon = new FbConnection(conString);
                    fbcon.Open();

                    // Add foreign keys
                    if (fks.Count > 0)
                    {
                        foreach (ForeignKeyDescriptor fk in fks)
                        {
                            // lastCommand keeps the statement being run, so the catch block can
                            // log exactly which one failed.
                            lastCommand = "ALTER TABLE \"" + fk.table_name + "\" ADD CONSTRAINT \"" + fk.constraint_name + "\" FOREIGN KEY (\"" + fk.field_name + "\") REFERENCES \"" + fk.references_table + "\"(\"" + fk.references_field + "\")";
                            FbCommand addConstraintCmd = new FbCommand(lastCommand, fbcon);
                            addConstraintCmd.ExecuteNonQuery();
                            countError++;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Tracer.Instance.WriteLine(ex.ToString() + "\n" + lastCommand, Tracer.MessageTypes.Error);
                    throw;
                }
                finally
                {
                    if (fbcon != null)
                        fbcon.Close();
                }
            }

            #endregion

            /// <summary>
            /// Starts gbak to back up the database set by SetUserCredentials. A trailing .fdb is
            /// removed in any case, the log file gets the resulting base name plus .log, and .fbk
            /// is added unless already present. Example: C:\b\data.FDB gives C:\b\data.fbk and
            /// C:\b\data.log.
            /// </summary>
            public override void BackupUserDatabase(string destinationPath)
            {
                try
                {
                    // Trailing .fdb remove, since we execute gbak
                    if (destinationPath.ToUpper().EndsWith(".FDB"))
                        destinationPath = destinationPath.Remove(destinationPath.Length - 4);

                    // Log file
                    string logPath = destinationPath + ".log";

                    // The .fbk check is case-sensitive, so a name ending in .FBK gets a second
                    // extension.
                    if (destinationPath.EndsWith (".fbk") == false)
                       destinationPath = destinationPath + ".fbk";
 
                    // The old log is deleted because gbak will not write its log over an existing
                    // file.
                    if (File.Exists(logPath))
                        File.Delete(logPath);

                    Process process = new Process();
                    process.StartInfo.FileName = GbakPath;
                    process.StartInfo.CreateNoWindow = true;
                    process.StartInfo.RedirectStandardError = true;
                    process.StartInfo.RedirectStandardOutput = true;
                    process.StartInfo.UseShellExecute = false;

                    string arguments;

                    int dbPort = FindFirebirdPort();
                    // -v gives verbose output, -t makes a transportable backup, and -y writes that
                    // output to the log file. The source is addressed through the loopback address
                    // and the port found at call time.
                    arguments = "-v -t -user " + QuoteProcessArgument(rootLogin) + " -password " + QuoteProcessArgument(rootPassword) + " 127.0.0.1/" + dbPort + ":" + "\"" + userDatabase + "\" \"" + destinationPath + "\" -y \"" + logPath + "\"";
                    process.StartInfo.Arguments = arguments;
                    // The process is started but not awaited, and its exit code is never read. The
                    // method returns while the backup may still be running, and gbak failures show
                    // only in the log file.
                    process.Start();
                }
                catch (Exception ex)
                {
                    Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                }
            }

            /// <summary>
            /// Same as BackupUserDatabase, but the database is given by dbName, and backslashes in
            /// the destination are first changed to this system's path separator.
            /// </summary>
            public override void BackupNamedDatabase(string destinationPath, string dbName)
            {
                try
                {
                    // gbak, an outside program, takes the path with this system's separators
                    // (under Mono "\" is mapped for the program's own file calls only).
                    destinationPath = destinationPath.Replace('\\', Path.DirectorySeparatorChar);
                    // Trailing .fdb remove, since we execute gbak
                    if (destinationPath.ToUpper().EndsWith(".FDB"))
                        destinationPath = destinationPath.Remove(destinationPath.Length - 4);

                    // Log file
                    string logPath = destinationPath + ".log";

                    if (destinationPath.EndsWith(".fbk") == false)
                        destinationPath = destinationPath + ".fbk";

                    if (File.Exists(logPath))
                        File.Delete(logPath);

                    Process process = new Process();
                    process.StartInfo.FileName = GbakPath;
                    process.StartInfo.CreateNoWindow = true;
                    process.StartInfo.RedirectStandardError = true;
                    process.StartInfo.RedirectStandardOutput = true;
                    process.StartInfo.UseShellExecute = false;

                    string arguments;

                    int dbPort = FindFirebirdPort();
                    // The redirected output of the gbak process is never read. The method returns
                    // at once, so the result of the backup is only visible in the log file.
                    arguments = "-v -t -user " + QuoteProcessArgument(rootLogin) + " -password " + QuoteProcessArgument(rootPassword) + " 127.0.0.1/" + dbPort + ":" + "\"" + dbName + "\" \"" + destinationPath + "\" -y \"" + logPath + "\"";
                    process.StartInfo.Arguments = arguments;
                    process.Start();
                }
                catch (Exception ex)
                {
                    Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                }
            }
        #endregion - Server access and management -


        #region - User database access and management -

            /// <summary>
            /// Runs gbak with -REP to replace an existing database and -c to create it, then waits
            /// for exit and returns true only for exit code 0. Because UseShellExecute is true,
            /// output is not redirected. Start failures are logged and return false.
            /// </summary>
            public override bool RestoreUserDatabase(string backupSource, string destinationDatabase)
            {
                try
                {
                    Process process = new Process();
                    process.StartInfo.FileName = GbakPath;
                    process.StartInfo.CreateNoWindow = true;
                    process.StartInfo.RedirectStandardError = false;
                    process.StartInfo.RedirectStandardOutput = false;
                    process.StartInfo.UseShellExecute = true;

                    int dbPort = FindFirebirdPort();
                    // Placeholder 0 is the backup file and placeholder 1 the target on the
                    // loopback server. Placeholders 2 and 3 are the quoted root credentials, and
                    // the port is read from firebird.conf at call time.
                    process.StartInfo.Arguments = (String.Format (@"-REP -c -v -user {2} -password {3} " + "\"{0}\" \"127.0.0.1/" + dbPort + ":{1}\"",
                                                    backupSource, destinationDatabase, QuoteProcessArgument(rootLogin), QuoteProcessArgument(rootPassword)));

                    process.Start();
                    process.WaitForExit ();
                    int result = process.ExitCode;
                    return (result == 0);
                }
                catch (Exception ex)
                {
                    Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                    return false;
                }
            }

            /// <summary>
            /// Returns the path given to SetUserCredentials, or null if it was never called.
            /// </summary>
            public override string UserDatabase { get { return userDatabase; } }

            /// <summary>
            /// Drops the database through the driver using root credentials. Any exception is
            /// swallowed without logging, and the method returns false.
            /// </summary>
            public override bool DropDatabase(string database)
            {
                try
                {
                    string root_conString = GetRootConnectionString_UTF8(database);
                    FbConnection.DropDatabase(root_conString);

                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }

        #endregion - User database access and management -


        #region - Name cleansing -

            /// <summary>
            /// Builds a login name by keeping letters with a code of 128 or less and turning every
            /// other character into '_'; digits count as others too. Example: "Jörg Müller 2"
            /// becomes "J_rg_M_ller__". A null input fails inside the try and falls back to a
            /// generated name.
            /// </summary>
            public static string MakeSafeUserName(string wildUserName)
            {
                string safeUserName = "";

                // Ensure a firebird compliant name
                try
                {
                    for (int i = 0; i < wildUserName.Length; i++)
                    {
                        if (char.IsLetter(wildUserName, i) && wildUserName[i] <= 128)
                            safeUserName += wildUserName[i];
                        else
                            safeUserName += '_';
                    }

                    // Max userName length is limited to 31 by fbserver
                    if (safeUserName.Length > 31)
                        safeUserName = safeUserName.Substring(0, 31);

                    // 'Admin' is reserved by fbserver, try to avoid it
                    if (safeUserName.ToLower() == "admin") safeUserName = "WinAdmin";

                    // A name equal to max, in any case, is replaced with _max_. This check runs
                    // after truncation, so only the final name is compared.
                    if (safeUserName.ToLower() == "max") safeUserName = "_max_";
                }
                catch (Exception ex)
                {
                    Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                    // The fallback name carries the current millisecond (0 to 999), so it is not
                    // guaranteed to be unique.
                    safeUserName = "SAFE_USER_" + DateTime.Now.Millisecond;
                }

                return safeUserName;
            }


            /// <summary>
            /// Cleans a file name in the same way as MakeSafeUserName but cuts it to 22 characters.
            /// A '.' also becomes '_', so the .fdb check never sees the suffix and .fdb is always
            /// appended. Example: "Meine Daten.fdb" gives "Meine_Daten_fdb.fdb".
            /// </summary>
            public static string MakeSafeDatabaseName(string wildDatabaseName)
            {
                string safeDatabaseName = "";

                // Ensure a firebird compliant name
                try
                {
                    for (int i = 0; i < wildDatabaseName.Length; i++)
                    {
                        UnicodeCategory uni = char.GetUnicodeCategory(wildDatabaseName, i);
                        if (char.IsLetter(wildDatabaseName, i) && wildDatabaseName[i] <= 128)
                            safeDatabaseName += wildDatabaseName[i];
                        else
                            safeDatabaseName += '_';
                    }

                    // Max dbName length is limited to 22 by fbserver
                    if (safeDatabaseName.Length > 22)
                        safeDatabaseName = safeDatabaseName.Substring(0, 22);

                    // .fdb Suffix
                    if (safeDatabaseName.EndsWith(".fdb") == false) safeDatabaseName += ".fdb";
                }
                catch (Exception ex)
                {
                    Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                    // A null input ends up here, giving SAFE_DBNAME_ followed by the current
                    // millisecond and then .fdb.
                    safeDatabaseName = "SAFE_DBNAME_" + DateTime.Now.Millisecond + ".fdb";
                }

                return safeDatabaseName;
            }

        #endregion - Name cleansing -



        #region - Sync Framework Compatibility-------------------------------------------------

            // internal
            private System.EventHandler<BLL.ProgressEventArgs> OnOperationStart;
            private System.EventHandler<BLL.ProgressEventArgs> OnOperationEnd;

            private Dictionary<string, DateTime> preSyncFrameworkLastMods;
            private Dictionary<string, string> preSyncFrameworkReminders;

            /// <summary>
            /// Converts a database for the Sync Framework as root. A client gets client tables, a
            /// server gets a server GUID, and both get a new anchor. A client's anchor tables and
            /// sync statistics are then filled for every table in GetSyncTableList. Errors are
            /// logged and not rethrown, so callers cannot tell whether the conversion succeeded.
            /// </summary>
            public override void MakeDbSyncFrameworkCompatible(bool client, string database)
            {
                try
                {
                    // The owner's connection makes the tables (Firebird 3 refuses CREATE TABLE to a
                    // plain user); they are granted to the role afterwards.
                    string conString = GetRootConnectionString_UTF8(database);
                    Tracer.Instance.WriteLine("Install::ConvertDb() - " + userDatabase, Tracer.MessageTypes.Information);

                    // Convert existing SyncFramework clients to work with sync framework
                    SFConvert.FirebirdToSyncFramework ftosf = new SFConvert.FirebirdToSyncFramework(client);
                    // OpenDatabase must come before the other calls on ftosf, and CloseDatabase
                    // after them.
                    ftosf.OpenDatabase(conString);

                    // Add ClientGuid and fill SyncTables...
                    if (client)
                        ftosf.AddClientTables();
                    else
                        ftosf.AddServerGuid();

                    // Add anchor
                    ftosf.AddNewAnchor();

                    // Fill SyncTables if done to the client.
                    if (client)
                    {
                        // The anchor tables are filled once per table in list order, and the same
                        // list is then given to AddSyncStatsTable.
                        ArrayList tableList = GetSyncTableList();
                        foreach (string tableName in tableList)
                        {
                            ftosf.FillAnchorTables(tableName);
                        }

                        ftosf.AddSyncStatsTable(tableList);
                    }

                    ftosf.CloseDatabase();
                    // The database is closed first, then every new object is granted to the role.
                    // GrantAllTo uses UserDatabase instead of the database argument when
                    // UserDatabase is set.
                    GrantAllTo("PIMEROROLE", database);
                    Tracer.Instance.WriteLine("Install::ConvertDb() - Done.", Tracer.MessageTypes.Information);
                }
                catch (Exception ex)
                {
                    Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                }
            }


            /// <summary>
            /// Returns the fixed, ordered list of table names that take part in syncing on a
            /// client. Long join table names are kept exactly as written, because they must match
            /// the table names in the database character for character.
            /// </summary>
            private ArrayList GetSyncTableList()
            {
                ArrayList tables = new ArrayList();
                tables.Add("XPObjectType");

                // User Tabellen
                tables.Add("SyncronizableItem");
                tables.Add("User");
                tables.Add("Folder");
                    tables.Add("ApptFolder");
                    tables.Add("ContactFolder");
                    tables.Add("CustomField");
                    tables.Add("FolderItem");
                        tables.Add("FolderRecurItem");
                        tables.Add("FolderContactItem");
                        tables.Add("FolderApptItem");
                        tables.Add("FolderNoteItem");
                        tables.Add("FolderTaskItem");
                    tables.Add("Group");
                    tables.Add("NoteFolder");
                    tables.Add("TaskFolder");
                    tables.Add("UserReminder");

            // MasterData Tabellen
                tables.Add("PhoneNumberType");
                tables.Add("Category");
                tables.Add("CustomValue");

            // Join Tabellen
                tables.Add("FolderApptItemItems_Ap_DFF0F5F4");
                tables.Add("FolderContactItemConta_FE4F38FC");
                tables.Add("FolderContactItemItems_E07C250E");
                tables.Add("FolderItemFolderItems__0D3753B0");
                tables.Add("FolderRight");
                tables.Add("GroupRight");
                tables.Add("NoteFolderFolders_Fold_801F169E");
                tables.Add("PhoneNumber");

                tables.Add("TaskFolderFolders_Fold_207F1058");
                tables.Add("UserApptReminder");
                tables.Add("UserRight");
                tables.Add("UserTaskReminder");
                tables.Add("UserUsers_GroupGroups");

                // Contactfter table is created at runtime
                tables.Add("ContactFilter");

                // A new list is built on each call, so callers may change it without affecting
                // later calls.
                return tables;
            }
            #endregion ------ Sync Framework Compatibility
    }
}
