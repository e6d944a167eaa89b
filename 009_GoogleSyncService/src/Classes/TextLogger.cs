/*
 * Appends text lines to a log file in a fixed log folder under the common application-data folder.
 * The folder is created when missing, and the file is named after the current local time.
 */
using System;
using System.IO;

namespace GoogleSyncService.Classes
{
    public class TextLogger
    {
        private string logfile;
        private string getLogFileName()
        {
            string localAppDataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            string logPath = Path.Combine(localAppDataPath, "talbelio\\Gartarel\\9.2");
            logPath = Path.Combine(logPath, "GoogleSyncServiceLogs");
            if (!Directory.Exists(logPath))
                Directory.CreateDirectory(logPath);

            string fname = "log_" + DateTime.Now.Year + "-" + DateTime.Now.Month + "-" + DateTime.Now.Day + "_" + DateTime.Now.Hour + "-" + DateTime.Now.Minute + "-" + DateTime.Now.Second + ".txt";
            return Path.Combine(logPath, fname);
        }

        public void AppendLine(string txt)
        {
            // The file name is computed again on every call, so lines written in different seconds
            // go to different files and lines within one second share a file; time parts are not
            // zero-padded, so 14:03:07 gives a name ending "_14-3-7.txt".
            File.AppendAllText(getLogFileName(), txt + "\r\n");
        }
    }
}
