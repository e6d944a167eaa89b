/*
 * Appends timestamped entries to a daily text log under the application's data directory and
 * removes earlier days' files. One public overload writes an entry with an exception text; the
 * other writes an entry with user and action columns. Any failure while logging is swallowed, so
 * logging never throws to callers.
 */
using System;
using System.Windows.Forms;
using System.IO;
using BLL;

namespace JalreRo
{
    class Logger
    {

        public static void WriteLine(String entry, String exceptionText)
        {
            WriteLogLine(entry, exceptionText);
        }

         public static void WriteLine(String entry, string User, string Action)
         {
             WriteLog(entry, User, Action);
         }

        private static void WriteLogLine(String entry, String exceptionText)
        {
            try
            {
                String dir = BLL.App.DataDir + @"\Log\ChatLog\";
                // Year, month and day are not zero-padded, and each calendar day gets its own file
                // name.
                string strLog = "CHATLOG_" + DateTime.Now.Year + "_" + DateTime.Now.Month + "_" + DateTime.Now.Day + ".txt";

                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                else
                {
                    string[] files = Directory.GetFiles(dir);
                    // With more than one file present, every file except today's is deleted, so
                    // older logs vanish once today's file exists beside them. GetFiles returns
                    // full paths, hence the comparison with dir + strLog.
                    if (files.Length > 1)
                    {
                        foreach (string f in files)
                        {
                            if (f != dir + strLog)
                                File.Delete(f);
                        }
                    }
                }
                
                dir = Path.Combine(dir, strLog);

                using (StreamWriter w = new StreamWriter(dir, true))
                {
                    if (w == null) return;
                    // Layout: time of day, a tab and the entry, then the exception text on the
                    // next line, followed by a separator line.
                    String strLogger = string.Format("{0:T}", DateTime.Now) + "\t" + entry + Environment.NewLine + exceptionText;
                    w.WriteLine(strLogger);
                    w.WriteLine("________________________________________________________________________________________________________________________________________________________");
                    w.Close();
                }
            }
            catch (Exception)
            {
            }
        }

        private static void WriteLog(String entry, String User, string Action)
        {
            try
            {
                String dir = BLL.App.DataDir + @"\Log\ChatLog\";
                string strLog = "CHATLOG_" + DateTime.Now.Year + "_" + DateTime.Now.Month + "_" + DateTime.Now.Day + ".txt";

                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                else
                {
                    string[] files = Directory.GetFiles(dir);
                    if (files.Length > 1)
                    {
                        foreach (string f in files)
                        {
                            if (f != dir + strLog)
                                File.Delete(f);
                        }
                    }
                }

                dir = Path.Combine(dir, strLog);

                using (StreamWriter w = new StreamWriter(dir, true))
                {
                    if (w == null) return;
                    // User needs at least 36 characters, because Substring(36) throws otherwise
                    // and the swallowed exception leaves the entry unwritten. The line holds the
                    // full User, a tab padded with spaces to 40 characters, then User from
                    // position 36 and the action.
                    String strLogger = string.Format("{0:T}", DateTime.Now) + "\t" + entry + Environment.NewLine + User + "\t".PadRight(40, ' ') + User.Substring(36) + " " + Action;
                    w.WriteLine(strLogger);
                    w.WriteLine(
                        "________________________________________________________________________________________________________________________________________________________"
                        );
                    w.Close();
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
