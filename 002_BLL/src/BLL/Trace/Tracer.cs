using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace BLL.Trace
{
    /// <summary>
    /// The program's log: one text file per program and day in the log folder (DataDir\Log).
    /// </summary>
    public class Tracer
    {
        /// <summary>
        /// The kinds of log lines. The names are the ones the parts of the suite write with.
        /// </summary>
        public enum MessageTypes
        {
            Default,
            General,
            Debug,
            DEBUG,
            HeavyTrace,
            Info,
            Information,
            INFORMATION,
            Status,
            STATUS,
            Warning,
            WARNING,
            FailureAudit,
            ExpectedError,
            FehlerNichtKritisch,
            Error,
            ERROR,
            error,
            Fehler,
            Exception,
            EXCEPTION,
            EXCEPTION_CONTINUE,
            Critical,
            CRITICAL,
            CriticalError,
            Fatal,
            FatalError,
            FATAL_ERROR
        }

        private static readonly Tracer instance = new Tracer();
        private readonly object writeLock = new object();

        [ThreadStatic]
        private static bool writing;

        private Tracer()
        {
        }

        public static Tracer Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// The log folder, DataDir\Log (it follows a change of the data folder); created when missing.
        /// </summary>
        public string LogDir
        {
            get
            {
                string dir = Path.Combine(App.DataDir, "Log");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public string LogFile
        {
            get
            {
                string program = System.Diagnostics.Process.GetCurrentProcess().ProcessName;
                return Path.Combine(LogDir, program + "_" + DateTime.Now.ToString("yyyy-MM-dd") + ".log");
            }
        }

        public static void WriteLine(string message, MessageTypes type)
        {
            Instance.WriteLine(message, type, null);
        }

        public void WriteLine(Exception exception, string message, MessageTypes type)
        {
            WriteLine(message + Environment.NewLine + exception, type, null);
        }

        public void WriteLine(string message, MessageTypes type, bool showMessage)
        {
            WriteLine(message, type, null);
        }

        public void WriteLine(string message, MessageTypes type = MessageTypes.Default, string context = null)
        {
            // A failure while finding the log folder is traced by DataDir itself; that nested
            // call is dropped here instead of recursing.
            if (writing)
                return;
            writing = true;
            try
            {
                StringBuilder line = new StringBuilder();
                line.Append(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff")).Append('\t').Append(type);
                if (!string.IsNullOrEmpty(context))
                    line.Append('\t').Append(context);
                line.Append('\t').Append(message);
                lock (writeLock)
                {
                    File.AppendAllText(LogFile, line.ToString() + Environment.NewLine, Encoding.UTF8);
                }
            }
            catch (Exception)
            {
                // The log must never break the program.
            }
            finally
            {
                writing = false;
            }
        }

        /// <summary>
        /// Packs the log files (and a short description of this system) into the archive
        /// fileName, replacing an older one. Returns false when there was nothing to pack.
        /// </summary>
        public bool CreateXIP(bool includeLogFiles, bool includeSystemInfo, string fileName)
        {
            if (File.Exists(fileName))
                File.Delete(fileName);
            int entries = 0;
            lock (writeLock)
            {
                using (FileStream stream = new FileStream(fileName, FileMode.CreateNew))
                using (ZipArchive archive = new ZipArchive(stream, ZipArchiveMode.Create))
                {
                    if (includeLogFiles)
                    {
                        foreach (string file in Directory.GetFiles(LogDir, "*.log"))
                        {
                            ZipArchiveEntry entry = archive.CreateEntry(Path.GetFileName(file));
                            using (Stream target = entry.Open())
                            using (FileStream source = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                            {
                                source.CopyTo(target);
                            }
                            entries++;
                        }
                    }
                    if (includeSystemInfo)
                    {
                        ZipArchiveEntry entry = archive.CreateEntry("system.txt");
                        using (StreamWriter writer = new StreamWriter(entry.Open(), Encoding.UTF8))
                        {
                            writer.WriteLine("OS: " + Environment.OSVersion);
                            writer.WriteLine("CLR: " + Environment.Version);
                            writer.WriteLine("64 bit: " + Environment.Is64BitProcess);
                            writer.WriteLine("Machine: " + Environment.MachineName);
                            writer.WriteLine("DataDir: " + App.DataDir);
                            writer.WriteLine("Created: " + DateTime.Now.ToString("u"));
                        }
                        entries++;
                    }
                }
            }
            return entries > 0;
        }
    }
}
