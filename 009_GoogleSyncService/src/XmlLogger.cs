/*
 * Writes a structured XML log of a sync run to a time-named file in a fixed log folder under
 * common application data. With debug on, the constructor first prunes old logs, then opens the
 * file with an indented XmlWriter; with debug off no file is opened and every method does nothing.
 * Start and end calls must nest in order, as XmlWriter requires. WriteException marks the log so
 * that Close renames it with an -error suffix, and such error logs are kept for about three days
 * while plain logs go at the next debug start.
 */
using System;
using System.IO;
using System.Xml;
using System.Data;
using System.Linq;

namespace GoogleSyncService
{
    public class XmlLogger
    {
        private string logfile;
        private XmlWriter logger;
        private Stream xmlFile;
        /// <summary>
        /// Set by WriteException and read by Close to choose the -error file name.
        /// </summary>
        private bool includesException = false;

        private bool debug = true;

        public XmlLogger(bool debug)
        {
            this.debug = debug;
            if(debug)
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                settings.IndentChars = "  ";
                deleteOldLogFiles();
                logfile = getLogFileName();
                // Two loggers created in the same second get the same name; while the first still
                // holds its stream, opening the second throws an IOException, which startLogger
                // catches.
                xmlFile = new FileStream(logfile, FileMode.Create);
                logger = XmlWriter.Create(xmlFile, settings);
            }
        }

        /// <summary>
        /// When the folder is missing it is only created, since there is nothing to prune. Only
        /// top-level files matching log_*.xml are considered.
        /// </summary>
        private void deleteOldLogFiles()
        {
            string localAppDataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            string logPath = Path.Combine(localAppDataPath, "talbelio\\Gartarel\\9.2");
            logPath = Path.Combine(logPath, "GoogleSyncServiceLogs");
            if (!Directory.Exists(logPath))
            {
                Directory.CreateDirectory(logPath);
                return;
            }

            DirectoryInfo dirInfo = new DirectoryInfo(logPath);
            FileInfo[] files = dirInfo.GetFiles("log_*.xml", SearchOption.TopDirectoryOnly);
            for (int i = 0; i < files.Length; i++)
            {
                try
                {
                    // Plain logs are deleted regardless of age, so only error logs survive past
                    // the next debug start.
                    if (files[i].Name.Contains("error"))
                    {
                        // 0123456789012345678901234567890123456789
                        // log_2015-1-9_19-10-54-error.xml
                        string fname = files[i].Name;
                        // The year is read from the four characters after "log_". Because the
                        // prefix has no dash, the first dash follows the year; the month lies
                        // between the first and second dash, and the day between the second dash
                        // and the next underscore. A name that fails to parse or gives an invalid
                        // date lands in the catch and is kept.
                        int yearTo = int.Parse(fname.Substring(4,4));
                        int firstDash = fname.IndexOf("-");
                        int secondDash = fname.IndexOf("-", firstDash + 1);
                        int firstUnderline = fname.IndexOf("_", secondDash + 1);
                        int monthTo = int.Parse(fname.Substring(firstDash + 1, secondDash - firstDash - 1));
                        int dayTo = int.Parse(fname.Substring(secondDash + 1, firstUnderline - secondDash - 1));
                        DateTime logDateTime = new DateTime(yearTo, monthTo, dayTo);
                        // Age is measured from midnight of the logged day. At noon, a log dated
                        // three days earlier is 3.5 days old and is deleted, while one from two
                        // days earlier is 2.5 days old and is kept.
                        if ((DateTime.Now - logDateTime).TotalDays > 3)
                        {
                            files[i].Delete();
                        }
                    }
                    else
                    {
                        files[i].Delete();
                    }
                }
                catch (Exception) { }
            }
        }


        private string getLogFileName()
        {
            string localAppDataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            string logPath = Path.Combine(localAppDataPath, "talbelio\\Gartarel\\9.2");
            logPath = Path.Combine(logPath, "GoogleSyncServiceLogs");
            if (!Directory.Exists(logPath))
                Directory.CreateDirectory(logPath);

            // Time parts are not zero-padded, so 9:05:07 gives a name ending "_9-5-7.xml", and two
            // names made in the same second are equal.
            string fname = "log_" + DateTime.Now.Year + "-" + DateTime.Now.Month + "-" + DateTime.Now.Day + "_" + DateTime.Now.Hour + "-" + DateTime.Now.Minute + "-" + DateTime.Now.Second + ".xml";
            return Path.Combine(logPath, fname);
        }

        public void WriteStartDocument(bool standalone)
        {
            if (debug)
                logger.WriteStartDocument(standalone);
        }
        public void WriteEndDocument()
        {
            if (debug)
                logger.WriteEndDocument();
        }
        public void WriteStartElement(string localname)
        {
            if (debug)
                logger.WriteStartElement(localname);
        }
        public void WriteEndElement()
        {
            if (debug)
                logger.WriteEndElement();
        }
        public void WriteElementString(string localname, string value)
        {
            if (debug)
                logger.WriteElementString(localname, value);
        }

        public void Flush()
        {
            if (debug)
                logger.Flush();
        }
        /// <summary>
        /// The writer is closed before the stream so buffered output is written out. The rename
        /// inserts "-error" before the extension.
        /// </summary>
        public void Close()
        {
            if (debug)
            {
                logger.Close();
                xmlFile.Close();
                if (includesException)
                {
                    File.Move(logfile, logfile.Replace(".xml", "-error.xml"));
                }
            }
        }

        /// <summary>
        /// Writes the exception's type, message and stack trace in an EXCEPTION element.
        /// </summary>
        public void WriteException(Exception ex)
        {
            if (debug)
            {
                includesException = true;
                logger.WriteStartElement("EXCEPTION");
                logger.WriteElementString("TYPE", ex.GetType().ToString());
                logger.WriteElementString("MESSAGE", ex.Message);
                logger.WriteElementString("STACK", ex.StackTrace);
                logger.WriteEndElement();
            }
        }

        public void WriteDebugInfo(string info)
        {
            if (debug)
            {
                logger.WriteStartElement("DebugInfo");
                logger.WriteElementString("Info", info);
                logger.WriteEndElement();
            }
        }

        /// <summary>
        /// Writes one dtCompareRow per row, with one child element per column named after that
        /// column, so column names must be valid XML element names. Values are joined to an empty
        /// string, so DBNull is written as empty text.
        /// </summary>
        public void writedtCompare(DataTable dtCompare)
        {
            if(debug)
            {
                logger.WriteStartElement("dtCompare");
                foreach (DataRow row in dtCompare.Rows)
                {
                    logger.WriteStartElement("dtCompareRow");
                    for (int i = 0; i < row.ItemArray.Count(); i++)
                    {
                        logger.WriteElementString(dtCompare.Columns[i].ColumnName, row.ItemArray[i] + "");
                    }
                    logger.WriteEndElement();
                }
                logger.WriteEndElement();
            }
        }
    }
}
