/*
 * Appends timestamped, encrypted lines to a per-day file in a log folder under the application
 * folder, and writes entries to the Windows event log. The exception overloads pass their text to
 * the string overload, which holds a lock, prunes older files and then appends one line.
 */
using System;
using System.Diagnostics;
using EvbeBex.Resources;
using System.IO;
using System.Windows.Forms;

namespace EvbeBex
{
  /// <summary>
  /// Writes log entries to a daily log file and to the event log.
  /// </summary>
  public class Debug
  {
    
    
    static EventLog eventLog = new EventLog();

    /// <summary>
    /// Base folder for the log directory; changing it before the next write changes where log files
    /// go.
    /// </summary>
    public static string dataBaseDir=Application.StartupPath;

    //this is just for the console
    public static bool SERVICE=false;

    public static void WriteLogLine (Exception ex)
    {
      WriteLogLine(ex, true);
    }

    public static void WriteLogLine (Exception ex, bool showMessageBox)
    {
    
      WriteLogLine(ex.ToString());

    }

    public static void WriteLogLine(string entry)
    {
      try
      {
        // Locking on the type makes concurrent callers write one at a time, so pruning and
        // appending never interleave.
        lock (typeof(Debug))
        {
          string logDir = dataBaseDir + "\\log\\";
          // Month and day are not zero-padded; a new name each day starts a new file.
          string logFileName = "LOG_" + DateTime.Now.Year + "_" + DateTime.Now.Month + "_" + DateTime.Now.Day;
        
          if(!Directory.Exists(logDir))
          	Directory.CreateDirectory(logDir);
          //delete the logfile after rotation; just save one; now every day...
          else
          {
            string[]files =Directory.GetFiles(logDir);
            // Pruning runs only when two or more files exist. A lone file from yesterday survives
            // while today's file is created, and the next write deletes it.
            if(files.Length > 1)
            {
              foreach(string f in files)
                if(f != logDir + logFileName)
                  File.Delete(f);
            }
              
          }
          StreamWriter writer =new StreamWriter(logDir + logFileName, true);
        
          if(writer!=null)
          { 
            string writable;
            // The entry is prefixed with the time and a "<%>" separator, then encrypted with a
            // fixed key, giving one ciphertext per line.
            writable = Utilities.EncryptTripleDES (
              DateTime.Now.ToLongTimeString() +"<%>" +entry, "2006");
            writer.WriteLine(writable);
            writer.Close();
          }
        }
      }
      catch(Exception ex)
      {
        // Any failure, including file access errors, is shown in a message box instead of being
        // thrown.
        MessageBox.Show(ex.ToString());
      }
    }

    public static void WriteEventLogLine(string log, EventLogEntryType type)
    {
      try
      {
        // Any failure here, for example lacking the rights to create the source, is swallowed, so
        // event logging never throws.
        if (!EventLog.SourceExists("Gartarel"))
          EventLog.CreateEventSource("Gartarel", "GartarelLog");
    
        eventLog.Source="Gartarel";
      
        eventLog.WriteEntry(log, type);
      }
      catch(Exception)
      {
      }
    }
  }
}
