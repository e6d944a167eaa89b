/*
 * Answers each request to the page by opening the local database, parsing the request, running a
 * sync worker and writing its result back, or writing the exception through the output helper
 * instead. The connection string is built once and kept in application state for later requests. A
 * static helper picks the sync log directory and a log number for callers.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using NorvaTro.Classes;

namespace NorvaTro
{
    public partial class Service : System.Web.UI.Page
    {
        public const bool debug = true;
        #region members

        private LocalDB localDB;
        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // The database object is held in a field but rebuilt on every page load, one per
                // request.
                this.localDB = new LocalDB(GetConnectionString());

                RequestData reqDat = new RequestData(Request, this.localDB);

                SyncWorker Worker = new SyncWorker(reqDat);

                OutputHelper.Write(Response, Worker.Work());

                // Response.End stops the request by raising ThreadAbortException; the first catch
                // swallows it so the general handler does not append an error after the finished
                // output.
                Response.End();
            }
            catch (System.Threading.ThreadAbortException)
            {
                // ignore Thread aborts!
            }
            catch (Exception ex)
            {
                OutputHelper.WriteException(Response, ex, Request);
            }
        }

        /// <summary>
        /// The first call builds the string and stores it under the ConnectionString key; later
        /// calls from any request return the cached text, so a changed version or port only applies
        /// once application state is reset.
        /// </summary>
        private string GetConnectionString()
        {
            if (this.Application["ConnectionString"] == null)
            {
                // Dots are dropped for the database file name, so version 5.1 becomes 51.
                string shortVersion = ApplicationConfig.GartarelVersion.Replace(".", "");

                string psp = "";
                string compDatDir = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
                String VeltaVia_Path = System.IO.Path.Combine(compDatDir, @"talbelio\Gartarel\" + ApplicationConfig.GartarelVersion);
                String SrvFileName = String.Format("{0}PIMEROSERVER_{1}.FDB", psp, shortVersion);
                // The server opens this path itself, so it takes this machine's directory separator.
                String ServerFile = (VeltaVia_Path + @"\" + SrvFileName).Replace('\\', System.IO.Path.DirectorySeparatorChar);
                string serverConnectionString = String.Format(
                    "Port={3};User={0};Password={1};Database={2};DataSource=127.0.0.1;Role=PIMEROROLE;ServerType=0;Charset=UTF8",
                    "SYSDBA",
                    "masterkey",
                           ServerFile,
                           ApplicationConfig.DbServerPort
                );

                this.Application["ConnectionString"] = serverConnectionString;

                return serverConnectionString;
            }
            else
                return this.Application["ConnectionString"].ToString();
        }

        /// <summary>
        /// Returns the log folder under the versioned data directory, creating it if absent, and
        /// sets logNum to the number of files already in it.
        /// </summary>
        internal static string GetLogDirAndNum(out int logNum)
        {
            String compDatDir = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
            String VeltaVia_Path = System.IO.Path.Combine(compDatDir, @"talbelio\Gartarel\" + ApplicationConfig.GartarelVersion);
            VeltaVia_Path = System.IO.Path.Combine(VeltaVia_Path, @"SyncServiceLogs");

            if (!System.IO.Directory.Exists(VeltaVia_Path))
                System.IO.Directory.CreateDirectory(VeltaVia_Path);

            String[] files = System.IO.Directory.GetFiles(VeltaVia_Path, "*", System.IO.SearchOption.TopDirectoryOnly);
            int count = files.Length;
            // Above 99 files the folder is emptied and numbering restarts: 100 files gives logNum
            // 0, 42 files gives 42. If a delete fails, the exception is swallowed and count keeps
            // the original total, though some files may already be gone.
            if (count > 99)
            {
                try
                {
                    foreach (String f in files)
                    {
                        System.IO.File.Delete(f);
                    }
                    count = 0;
                }
                catch (System.Exception)
                { }
            }

            logNum = count;

            return VeltaVia_Path;
        }
    }
}
