/*
 * Provides stateless static helpers for the help window and GuideHelper. They start and kill
 * external programs by name, build paths and file URIs to pages in the HelpFiles folder under the
 * current directory, and find the data file in the newest versioned folder. GetServerStatus
 * classifies a single HTTP GET into the ServerStatus values that GuideHelper tests for Avail.
 */
using System;
using System.Linq;
using System.ServiceProcess;
using System.Threading;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Globalization;


namespace GuidedHelp
{
    public static class HelperClass
    {
        /// <summary>
        /// The numeric values are explicit. GuideHelper treats only Avail as success.
        /// </summary>
        public enum ServerStatus
        {
            UnknownError = 0,
            Avail = 1,
            WrongServer = 2,
            NoServer = 3
        }


        /// <summary>
        /// Waits two seconds first, then starts the named service if it exists but is not running.
        /// Returns true whenever the service is found, even though Start only issues the request
        /// and does not wait for the Running state. Returns false if no service has that name.
        /// </summary>
        public static bool CheckServiceIsRunning()
        {
            Thread.Sleep(2000);

            ServiceController[] services = System.ServiceProcess.ServiceController.GetServices();

            foreach (ServiceController service in services)
            {
                if (service.ServiceName == "AlvaNix")
                {
                    if (service.Status != ServiceControllerStatus.Running)
                    {
                        service.Start();
                    }
                    return true;
                }
            }

            return false;
        }

        public static void StartProcess(string programName, string args, ProcessWindowStyle style)
        { 
            // Under a debugger the program is resolved relative to the working directory, into the
            // sibling project's Release output. For example, 'ConfigWizard' becomes
            // '..\..\..\ConfigWizard\bin\Release\ConfigWizard.exe', which is then made absolute.
            // Otherwise the program is expected next to this program's executable.
            if (Debugger.IsAttached)
            {
                string build = "Release";
                programName = @"..\..\..\" + programName + @"\bin\" + build + @"\" + programName + @".exe";
                programName = Path.GetFullPath(programName);
            }
            else
            {
                programName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, programName + @".exe");
                
            }
            ProcessStartInfo info = new ProcessStartInfo()
            {
                FileName = programName,
                Arguments = args,
                WindowStyle = style
            };
            Process p = new Process();
            p.StartInfo = info;
            // Returns as soon as the process has started, without waiting for it to finish.
            p.Start();
        }

        /// <summary>
        /// Reads the file line by line and joins the lines with no separator, so line breaks are
        /// dropped. For example, lines 'a' and 'b' give 'ab'.
        /// </summary>
        public static string GetHTMLContent(string file)
        {
            string html = "";
            using (StreamReader textReader = new StreamReader(@file))
            {
                string line = String.Empty; 
                while ((line = textReader.ReadLine()) != null)
                {
                    html = html + line;                    
                }
            }
            return html;
        }

        /// <summary>
        /// True if at least one process has this name, given without '.exe'.
        /// </summary>
        public static bool IsProcessActive(string processname)
        {
            Process[] p = null;
            p = Process.GetProcessesByName(processname);

            if (p.Length == 0) 
            {
                return false;
            }
            return true;

        }

        /// <summary>
        /// Kills only the first matching process and returns quietly when there is no match. The
        /// finally block disposes every returned Process object, including when Kill throws.
        /// </summary>
        public static void KillProcess(string processname)
        {
            Process[] p = null;
            try
            {
                p = Process.GetProcessesByName(processname);

                if (p.Length == 0) return;

                Process proc = p[0];

                if (!proc.HasExited)
                {
                    proc.Kill();
                }
            }
            finally
            {
                if (p != null)
                {
                    foreach (Process obji in p)
                    {
                        obji.Dispose();
                    }
                }
            }
               
        }

        public static Uri GetUri(String file)
        {
            string dir = Directory.GetCurrentDirectory();
            LocalIPAddress();

            Uri uri = new Uri(string.Format("file:///{0}/{1}", dir, "HelpFiles/" + file));
            return uri;
        }

        /// <summary>
        /// Points to the same location as GetUri, but as a plain path with a backslash separator.
        /// </summary>
        public static string GetFilePath(String file)
        {
            string dir = Directory.GetCurrentDirectory();

            string filePath = Path.Combine(dir, @"HelpFiles\" + file);

            return filePath;
        }

        /// <summary>
        /// Returns the last IPv4 address in the host's address list, or an empty string if there is
        /// none.
        /// </summary>
        private static string LocalIPAddress()
        {
            IPHostEntry host;
            string localIP = "";
            host = Dns.GetHostEntry(Dns.GetHostName());
            foreach (IPAddress ip in host.AddressList)
            {
                if (ip.AddressFamily == AddressFamily.InterNetwork)
                {
                    localIP = ip.ToString();
                }
            }
            return localIP;
        }

        /// <summary>
        /// Picks the subfolder whose name parses as the highest version. A name without a dot gets
        /// '.0' appended, and names that do not parse are skipped. For example, folders '3', '3.1'
        /// and 'tmp' yield '3.1'. If no folder parses, '0' is used.
        /// </summary>
        public static string GetFileDir()
        {
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"talbelio\Gartarel");
            string[] versions = Directory.GetDirectories(path);
            Version maxVersion = new Version(0, 0);
            string resultVersion = "0";
            foreach (string dir in versions)
            {
                // Removes the parent path and its separator, leaving only the folder name.
                string version = dir.Substring(path.Length + 1);
                Version res;

                if (Version.TryParse(version.Contains(".") ? version : version + ".0", out res))
                {
                    if (res > maxVersion)
                    {
                        maxVersion = res;
                        resultVersion = version;
                    }
                }
            }

            var fullpath = Path.Combine(path, resultVersion);
            fullpath = GetFileName(fullpath, resultVersion);

            return fullpath;

        }

        /// <summary>
        /// Returns the first file whose full path ends with '.FDB' (case-sensitive) and contains
        /// the version without dots. For example, version '3.1' needs '31' somewhere in the path.
        /// Returns an empty string if no file matches.
        /// </summary>
        private static string GetFileName(string path, string version)
        {
            string[] files = Directory.GetFiles(path);
            foreach (string file in files)
            {
                if (file.EndsWith(".FDB") && file.Contains(version.Replace(".", "")))
                {
                    return file;
                }
            }

            return "";
        }


        /// <summary>
        /// A single GET decides the status. Success gives Avail. An HTTP error status or a receive
        /// failure means something answered but not as expected, which gives WrongServer. Other web
        /// errors, such as a refused connection or a failed name lookup, give NoServer. Any other
        /// exception gives UnknownError.
        /// </summary>
        public static ServerStatus GetServerStatus(string url)
        {
            try
            {
                WebClient webClient = new WebClient();
                webClient.DownloadString(url);
                return ServerStatus.Avail;
            }
            catch (System.Net.WebException e)
            {
                if (e.Status == WebExceptionStatus.ProtocolError || //The remote server returned an error: (404)
                                                                            //Requested page not found
                    e.Status == WebExceptionStatus.ReceiveFailure)
                {
                    return ServerStatus.WrongServer;
                }
                else
                {
                    return ServerStatus.NoServer;
                }                
            }
            catch (Exception)
            {
                return ServerStatus.UnknownError;
            }
        }        

        public static string GetServerAdminProcessName()
        {
            return "ServerAdmin";
        }
    }
}
