using System;

namespace SyncService.Classes
{
    /// <summary>
    /// Application-wide COnstants
    /// </summary>
    public class ApplicationConfig
    {
        /// <summary>
        /// The version number of Gartarel
        /// </summary>
        public const string GartarelVersion = "9.2";

        /// <summary>
        /// Placeholders are filled positionally: {0} user, {1} password, {2} database, {3} port, so
        /// callers must pass arguments in that order.
        /// </summary>
        public const string ConnectionStringFormat = "Port={3};User={0};Password={1};Database={2};DataSource=127.0.0.1;Role=PIMEROROLE;ServerType=0;Charset=UTF8";

        /// <summary>
        /// Zero means not yet resolved; the getter caches the first non-zero result for the process
        /// lifetime.
        /// </summary>
        private static int dbServerPort;
        /// <summary>
        /// Gets the port we should use when contacting the database server.
        /// </summary>
        public static int DbServerPort
        {
            // The config file sits in an fbserver folder beside the parent of the application's
            // base directory, and is read only on the first call.
            get
            {
                if (dbServerPort == 0)
                {
                    try
                    {
                        // try to get the port from the host config file ...
                        // (the base directory is taken with its closing separator, which Mono leaves off)
                        string parent = System.IO.Directory.GetParent(System.IO.Directory.GetParent(AppDomain.CurrentDomain.BaseDirectory.TrimEnd(System.IO.Path.DirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar).FullName).FullName;
                        string fbserver = System.IO.Path.Combine(parent, "fbserver");
                        string configFile = System.IO.Path.Combine(fbserver, "firebird.conf");

                        if (System.IO.File.Exists(configFile))
                        {
                            string configContent = System.IO.File.ReadAllText(configFile);
                            // Only CRLF line breaks are split on, so a file with bare LF line
                            // endings is treated as one line.
                            string[] lines = configContent.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                            foreach (string line in lines)
                            {
                                // Every matching line is parsed and the last one wins; lines that
                                // are commented out in the file are skipped.
                                if (!line.TrimStart().StartsWith("#") && line.Contains("RemoteServicePort"))
                                {
                                    string[] parts = line.Split(new string[] { "=" }, StringSplitOptions.RemoveEmptyEntries);
                                    // A missing value or non-numeric text throws here, and the
                                    // catch below turns that into the default port.
                                    dbServerPort = int.Parse(parts[1].Trim());
                                }
                            }                            
                        }
                    }
                    catch (Exception)
                    {

                    }

                    // Reached when the file is absent, unreadable, lacks the setting or parses to
                    // zero.
                    if (dbServerPort == 0)
                    {
                        dbServerPort = 42000;
                    }
                }

                return dbServerPort;
            }
        }

    }
}
