using System;
using System.IO;

namespace SyncService.Classes
{
    public class ApplicationConfig
    {
        public const string GartarelVersion = "9.2";
        /// <summary>
        /// Placeholders are {0} user, {1} password, {2} database and {3} port. The port comes last
        /// in the argument order even though it appears first in the string.
        /// </summary>
        public const string ConnectionStringFormat = "Port={3};User={0};Password={1};Database={2};DataSource=127.0.0.1;Role=PIMEROROLE;ServerType=0;Charset=UTF8";
        private static int dbServerPort = 0;
        public static int DbServerPort
        {
            get
            {
                if (dbServerPort == 0)
                {
                    try
                    {
                        // Install root is two levels above the base directory. Directory.GetParent
                        // on a path ending in a separator yields that same folder, so this lands
                        // one level up from the app folder (the base directory is taken with its
                        // closing separator, which Mono leaves off).
                        String installPath = Directory.GetParent(Directory.GetParent(AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar).FullName).FullName;
                        //uzskatām, ka firebird ir 1+y formātā, ielasām firebird.conf un atrodam RemoteServicePort parametru
                        String firebirdServerPath = Path.Combine(installPath, "fbserver");
                        String firebirdConfigFile = Path.Combine(firebirdServerPath, "firebird.conf");
                        if (File.Exists(firebirdConfigFile))
                        {
                            String content = File.ReadAllText(firebirdConfigFile);
                            // Only CRLF line breaks are split. A file with bare LF line ends is
                            // read as one line.
                            String[] lines = content.Split(new String[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                            foreach (String line in lines)
                            {
                                // Commented-out lines are skipped, and every matching line
                                // overwrites the port, so the last match wins.
                                if (!line.TrimStart().StartsWith("#") && line.Contains("RemoteServicePort"))
                                {
                                    // A line with no value after "=" leaves a single element.
                                    // Index 1 then throws, and the catch falls back to the
                                    // default.
                                    String[] lineSplitted = (line).Split(new String[] { "=" }, StringSplitOptions.RemoveEmptyEntries);
                                    dbServerPort = int.Parse(lineSplitted[1].Trim());
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                    // Zero doubles as "not yet read", so a configured port of 0 is replaced by
                    // 42000. A failed read is retried on each access until a nonzero port is
                    // cached.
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
