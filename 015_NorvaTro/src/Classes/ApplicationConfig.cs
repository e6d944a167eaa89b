/*
 * Locates the installed Gartarel executable one directory above the application base directory and
 * derives database connection settings from it. GartarelVersion reads that file's product version,
 * or falls back to "9.2" when the file is missing. DbServerPort turns the first two version parts
 * into a decimal and picks a port from it, reading fbserver/firebird.conf for newer versions. The
 * port is cached in a static field the first time it is read. ConnectionStringFormat takes user,
 * password, database and port as placeholders 0 to 3.
 */
using System;
using System.Linq;
using System.IO;
using System.Diagnostics;
using System.Resources;
using System.Globalization;
using System.Security.Principal;
using System.Security.Permissions;

namespace NorvaTro.Classes
{
    /// <summary>
    /// Static configuration class.
    /// </summary>
    public class ApplicationConfig
    {
        #region Fields

        /// <summary>
        /// Placeholders are {0} user, {1} password, {2} database and {3} port; the host is fixed to
        /// the local loopback address.
        /// </summary>
        public const string ConnectionStringFormat = "Port={3};User={0};Password={1};Database={2};DataSource=127.0.0.1;Role=PIMEROROLE;ServerType=0;Charset=UTF8";

        // Cached database server port
        private static int dbServerPort = 0;
        #endregion

        /// <summary>
        /// Gets the installed Gartarel version.
        /// </summary>
        public static String GartarelVersion
        {
            get
            {
                // The path is relative to the base directory, so the executable is looked for in
                // its parent directory; the "9.2" fallback is not below 9.2, so DbServerPort then
                // takes its config-file branch.
                string fileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..\\Gartarel.exe");

                if (File.Exists(fileName))
                {
                    FileVersionInfo fileVersion = FileVersionInfo.GetVersionInfo(fileName);
                    return fileVersion.ProductVersion;
                }
                else
                    return "9.2";
            }
        }

        public static int DbServerPort
        {
            get
            {
                // Zero marks the port as not yet computed, so the lookup runs until a value is
                // stored; a failed lookup stores the 42000 default, so either way it runs once per
                // process.
                if (dbServerPort == 0)
                {
                    try
                    {
                        decimal dbVersion = Convert.ToDecimal(string.Join(".", ApplicationConfig.GartarelVersion.Split('.').Take(2).ToArray()), CultureInfo.InvariantCulture);

                        if (dbVersion < 9.2m)
                        {
                            dbServerPort = 3050;
                        }
                        else
                        {
                            // Two GetParent calls are needed because BaseDirectory ends with a
                            // separator, so the first call only strips it (Mono leaves the
                            // separator off, so it is put back here).
                            string parentPath = Directory.GetParent(Directory.GetParent(AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar).FullName).FullName; // Dir above GartarelIPhoneServer
                            string fbServerPath = Path.Combine(parentPath, "fbserver");
                            string firebirdPath = Path.Combine(fbServerPath,"firebird.conf");
                            if (File.Exists(firebirdPath))
                            {
                                string serverIni = File.ReadAllText(firebirdPath);
                                // Lines are split on CRLF only. For example, "RemoteServicePort =
                                // 3051" splits at '=' into "RemoteServicePort " and " 3051", which
                                // gives 3051.
                                String[] serverIniLines = serverIni.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                                foreach (string line in serverIniLines)
                                    if (!line.TrimStart().StartsWith("#") && line.Contains("RemoteServicePort"))
                                    {
                                        String[] parts = line.Split(new string[] { "=" }, StringSplitOptions.RemoveEmptyEntries);
                                        // Commented-out lines are skipped; a matching line with no
                                        // value after '=' throws; the last matching line wins.
                                        dbServerPort = Int32.Parse(parts[1].Trim());
                                    }
                            }
                        }
                    }
                    catch (Exception) { }

                    // Reached with zero when the version or file read failed, the file is missing
                    // or no line matched; a parse failure after an earlier match keeps that
                    // earlier value.
                    if (dbServerPort == 0)
                        dbServerPort = 42000;
                }
                return dbServerPort;
            }
        }
    }
}
