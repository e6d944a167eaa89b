/*
 * Starts a web application in a child Mono process on a free loopback port, and gives it a shared
 * Firebird database holding a user and two folders of its own. The constructor makes sure the
 * database exists, inserts the rows, picks a port, launches the host and then blocks until that
 * port accepts connections. Dispose kills the process. Post sends form fields to a page and
 * decodes the reply, while the static Query and Execute open a fresh connection for every call.
 * EnsureDatabase serialises creation across processes through an exclusive lock file, so parallel
 * fixtures build the schema only once.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using FirebirdSql.Data.FirebirdClient;

namespace SyncTests
{
    /// <summary>
    /// A sync web application served by stubs/WebHost on a free loopback port, on the suite's
    /// server database (created from 002's schema SQL when it is missing), with a user and an
    /// appointment and a contact folder of its own.
    /// </summary>
    public class SyncServer : IDisposable
    {
        /// <summary>
        /// The compiler fills SourceFile's argument with this file's path at build time, so two
        /// folders up from tests/NorvaTro.Tests is the repository root. This only resolves where
        /// the sources still sit at that path.
        /// </summary>
        public static readonly string RepoRoot = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(SourceFile()), "..", ".."));

        // The database the pages open: CommonApplicationData\talbelio\Gartarel\9.2\PIMEROSERVER_92.FDB.
        public static readonly string DatabasePath = (Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"talbelio\Gartarel\9.2") + @"\PIMEROSERVER_92.FDB").Replace('\\', Path.DirectorySeparatorChar);
        /// <summary>
        /// Query, Execute and EnsureDatabase all connect with this string: the server on loopback
        /// at port 3050, with a role and UTF8 characters.
        /// </summary>
        public static readonly string ConnectionString = "Port=3050;User=SYSDBA;Password=masterkey;Database=" + DatabasePath + ";DataSource=127.0.0.1;Role=PIMEROROLE;ServerType=0;Charset=UTF8";

        /// <summary>
        /// A random suffix of ten hex characters gives each instance its own login, so logins left
        /// in the shared database by earlier runs or other fixtures are not reused.
        /// </summary>
        public readonly string Login = "sync" + Guid.NewGuid().ToString("N").Substring(0, 10);
        public readonly string Password = "secret";
        /// <summary>
        /// The same value is the OID of the user's base row and the Owner of both folders.
        /// </summary>
        public readonly string UserId = Guid.NewGuid().ToString();
        public readonly string ApptFolderId = Guid.NewGuid().ToString();
        public readonly string ContactFolderId = Guid.NewGuid().ToString();
        public readonly int Port;
        private readonly Process host;
        private readonly Encoding replyEncoding;

        /// <summary>
        /// This is the encoding the served pages reply in; Post decodes every reply with it.
        /// </summary>
        public SyncServer(string appFolder, Encoding replyEncoding)
        {
            this.replyEncoding = replyEncoding;
            EnsureDatabase();
            // The base SyncronizableItem row goes in before the User row that shares its OID. The
            // user's password column gets Password unchanged.
            Execute("INSERT INTO \"SyncronizableItem\" (OID, \"Created\", \"LastModified\", \"OptimisticLockField\", \"ObjectType\") VALUES (@oid, CURRENT_TIMESTAMP, CURRENT_TIMESTAMP, 0, 7)", "@oid", UserId);
            Execute("INSERT INTO \"User\" (OID, \"FirstName\", \"LastName\", \"Login\", \"Email\", \"Password\") VALUES (@oid, 'Eva', 'Sync', @login, 'eva@example.org', @pass)", "@oid", UserId, "@login", Login, "@pass", Password);
            // The folder names carry the login, so each instance's folders can be told apart.
            AddFolder(ApptFolderId, "ApptFolder", "Termine " + Login);
            AddFolder(ContactFolderId, "ContactFolder", "Kontakte " + Login);

            // Binding to port 0 lets the system pick a free port. The listener is stopped again so
            // the host can bind that port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            // The host gets the WebHost assembly, the application folder resolved under the
            // repository root, and the port. MONO_IOMAP=all lets Mono match file paths regardless
            // of case and separator style.
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + typeof(WebHost.Program).Assembly.Location + "\" \"" + Path.Combine(RepoRoot, appFolder) + "\" " + Port);
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            start.RedirectStandardError = true;
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            host = Process.Start(start);
            // Both redirected streams are read asynchronously and thrown away, so the child never
            // blocks on a full pipe.
            host.OutputDataReceived += (s, e) => { };
            host.ErrorDataReceived += (s, e) => { };
            host.BeginOutputReadLine();
            host.BeginErrorReadLine();
            // The loop tries up to 100 connections, 200 ms apart, for about 20 seconds. The first
            // connection that succeeds is disposed at once and ends the constructor.
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    using (TcpClient client = new TcpClient("127.0.0.1", Port))
                        return;
                }
                catch (SocketException)
                {
                    Thread.Sleep(200);
                }
            }
            throw new Exception("The web host did not start on port " + Port);
        }

        /// <summary>
        /// A folder is three rows sharing one OID: the base item, the Folder row owned by the user,
        /// and a row in the given table. The table name is spliced into the SQL, so it only ever
        /// receives the fixed names the constructor passes.
        /// </summary>
        private void AddFolder(string oid, string table, string name)
        {
            Execute("INSERT INTO \"SyncronizableItem\" (OID, \"Created\", \"LastModified\", \"OptimisticLockField\", \"ObjectType\") VALUES (@oid, CURRENT_TIMESTAMP, CURRENT_TIMESTAMP, 0, 2)", "@oid", oid);
            Execute("INSERT INTO \"Folder\" (OID, \"Name\", \"Owner\", \"ColorOle\", \"AllUsersCanRead\", \"AllUsersCanWrite\") VALUES (@oid, @name, @owner, 255, '0', '0')", "@oid", oid, "@name", name, "@owner", UserId);
            Execute("INSERT INTO \"" + table + "\" (OID) VALUES (@oid)", "@oid", oid);
        }

        /// <summary>
        /// Posts the values as a form and returns the reply, read in the page's encoding.
        /// </summary>
        public string Post(string page, params string[] namesAndValues)
        {
            // The arguments come as name, value pairs; an odd count throws on the last index.
            NameValueCollection form = new NameValueCollection();
            for (int i = 0; i < namesAndValues.Length; i += 2)
                form.Add(namesAndValues[i], namesAndValues[i + 1]);
            using (WebClient client = new WebClient())
            {
                // UploadValues posts the form URL-encoded and returns the raw reply bytes.
                byte[] reply = client.UploadValues("http://127.0.0.1:" + Port + "/" + page, form);
                // A byte order mark decodes to U+FEFF; stripping it makes the reply start with the
                // page's own text.
                return replyEncoding.GetString(reply).TrimStart('\uFEFF');
            }
        }

        /// <summary>
        /// Fill opens and closes the connection itself. Parameters are taken as name, value pairs,
        /// as in Execute.
        /// </summary>
        public static DataTable Query(string sql, params object[] namesAndValues)
        {
            using (FbConnection con = new FbConnection(ConnectionString))
            using (FbDataAdapter adapter = new FbDataAdapter(sql, con))
            {
                for (int i = 0; i < namesAndValues.Length; i += 2)
                    adapter.SelectCommand.Parameters.AddWithValue((string)namesAndValues[i], namesAndValues[i + 1]);
                DataTable table = new DataTable();
                adapter.Fill(table);
                return table;
            }
        }

        /// <summary>
        /// A new connection is opened for each statement, and nothing is kept between calls.
        /// </summary>
        public static void Execute(string sql, params object[] namesAndValues)
        {
            using (FbConnection con = new FbConnection(ConnectionString))
            {
                con.Open();
                using (FbCommand cmd = new FbCommand(sql, con))
                {
                    for (int i = 0; i < namesAndValues.Length; i += 2)
                        cmd.Parameters.AddWithValue((string)namesAndValues[i], namesAndValues[i + 1]);
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Creates the server database from 002's CREATEDB_SERVER and INSERT_NUMTYPES when it is
        /// not there yet (one creator at a time, through a lock file beside it).
        /// </summary>
        public static void EnsureDatabase()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(DatabasePath));
            // The lock is held across both the existence check and the creation. A second caller
            // therefore waits, then finds the file and returns.
            using (FileStream lockFile = OpenLock(DatabasePath + ".lock"))
            {
                if (File.Exists(DatabasePath))
                    return;
                // The schema scripts are read from the data layer's resource file in the
                // repository, not from a built assembly.
                XDocument resx = XDocument.Load(Path.Combine(RepoRoot, "002_BLL", "src", "DAL", "SQL_RES.resx"));
                // Creates the database with page size 4096 and forced writes on, without
                // overwriting an existing file.
                FbConnection.CreateDatabase(ConnectionString, 4096, true, false);
                // The schema script runs first, then the rows that depend on it. Every resx data
                // entry whose name attribute matches is parsed as an isql script and run as a
                // batch.
                foreach (string name in new[] { "CREATEDB_SERVER", "INSERT_NUMTYPES" })
                {
                    foreach (XElement data in resx.Root.Elements("data"))
                    {
                        if ((string)data.Attribute("name") != name)
                            continue;
                        FirebirdSql.Data.Isql.FbScript script = new FirebirdSql.Data.Isql.FbScript((string)data.Element("value"));
                        script.Parse();
                        using (FbConnection con = new FbConnection(ConnectionString))
                        {
                            FirebirdSql.Data.Isql.FbBatchExecution batch = new FirebirdSql.Data.Isql.FbBatchExecution(con);
                            batch.AppendSqlStatements(script);
                            batch.Execute();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// FileShare.None makes any second opener fail with IOException until the holder disposes,
        /// and DeleteOnClose removes the file at that point. The attempt with i = 301 rethrows,
        /// after about 30 seconds of waiting.
        /// </summary>
        private static FileStream OpenLock(string path)
        {
            for (int i = 0; ; i++)
            {
                try
                {
                    return new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None, 1, FileOptions.DeleteOnClose);
                }
                catch (IOException)
                {
                    if (i > 300)
                        throw;
                    Thread.Sleep(100);
                }
            }
        }

        private static string SourceFile([CallerFilePath] string path = "")
        {
            return path;
        }

        /// <summary>
        /// Waits up to five seconds for the host to end. If the process has already exited, Kill
        /// throws, and that is ignored.
        /// </summary>
        public void Dispose()
        {
            try
            {
                host.Kill();
                host.WaitForExit(5000);
            }
            catch (Exception) { }
        }
    }
}
