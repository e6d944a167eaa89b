using System;
using System.IO;
using System.Data;
using System.Text;
using System.Xml;
using System.Web;

namespace NorvaTro.Classes
{
    /// <summary>
    /// Builds the replies sent back to the device and keeps a copy of each one in the log
    /// directory.
    /// </summary>
    public class OutputHelper
    {
        #region Required output APIs

        internal static void Write(HttpResponse r, string s)
        {
            r.Write(s);
        }

        /// <summary>
        /// Writes a string to the output as the response, ensuring that encoding is 
        /// applied as well.
        /// </summary>
        /// <param name="p_output"></param>
        internal static void WriteResponse(HttpResponse p_httpResponse, string p_output)
        {
            // enforces the type of encoding on the response
            Encoding encoding = System.Text.Encoding.Unicode;
            byte[] encodedBytes = encoding.GetBytes(p_output);
            // The reply is sent as UTF-16, so the device has to decode it as Unicode rather than
            // UTF-8.
            p_httpResponse.ContentEncoding = encoding;

            // "converts" the string into this encoding type
            p_httpResponse.Write(p_output);

            // Logging
            try
            {
                // Logging sits in its own try block, and any error there is ignored, so a full
                // disk or a missing folder never blocks the reply. The file name is the two-digit
                // log number plus "_Response.xml", for example 07_Response.xml.
                int num;
                string path = Service.GetLogDirAndNum(out num);
                path = Path.Combine(path, num.ToString("D2") + "_Response.xml");
                File.WriteAllText(path, p_output, Encoding.Unicode);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Writes a message back to the caller
        /// </summary>
        /// <param name="strong"></param>
        internal static void WriteMessage(HttpResponse p_httpResponse, string strong)
        {
            StringWriter stringWriter = new StringWriter();
            XmlTextWriter xmlTextWriter = new XmlTextWriter(stringWriter);
            xmlTextWriter.WriteStartDocument(false);
            xmlTextWriter.WriteStartElement("MESSAGE");
            xmlTextWriter.WriteValue(strong);
            xmlTextWriter.WriteEndElement();
            xmlTextWriter.WriteEndDocument();
            xmlTextWriter.Close();

            string output = stringWriter.ToString();

            WriteResponse(p_httpResponse, output);
        }

        /// <summary>
        /// Writes the exception information to the output
        /// </summary>
        /// <param name="ex"></param>
        internal static void WriteException(HttpResponse p_httpResponse, Exception ex, HttpRequest rd)
        {
            string error = ex.Message;
            // Errors go out as plain text, not XML, and the caller has to recognise the leading
            // "ERROR:".
            p_httpResponse.ContentType = "text/plain";
            p_httpResponse.AddHeader("X-Content-Type-Options", "nosniff");
            OutputHelper.Write(p_httpResponse, "ERROR:" + error + "\nDATA DUMP\n" + rd["appdata"]);
            // End stops the rest of the request, so nothing written after this call reaches the
            // client.
            p_httpResponse.End();
        }

        #endregion

        internal static void WriteFolderList(HttpResponse p_httpResponse, DataTable l_dtFolders)
        {
            // Each row becomes one GARTAREL_FOLDER element holding its name and OID. An empty
            // table still gives a valid, empty GARTAREL_FOLDERS element.
            StringWriter stringWriter = new StringWriter();
            XmlTextWriter xmlTextWriter = new XmlTextWriter(stringWriter);
            xmlTextWriter.WriteStartDocument(false);
            xmlTextWriter.WriteStartElement("GARTAREL_FOLDERS");

            foreach(DataRow dr in l_dtFolders.Rows)
            {
                xmlTextWriter.WriteStartElement("GARTAREL_FOLDER");

                xmlTextWriter.WriteStartElement("GARTAREL_FOLDER_NAME");
                xmlTextWriter.WriteValue("" + dr["NAME"]);
                xmlTextWriter.WriteEndElement();//GARTAREL_FOLDER_NAME

                xmlTextWriter.WriteStartElement("GARTAREL_FOLDER_ID");
                xmlTextWriter.WriteValue("" + dr["OID"]);
                xmlTextWriter.WriteEndElement();//GARTAREL_FOLDER_ID

                xmlTextWriter.WriteEndElement();//GARTAREL_FOLDER
            }
            xmlTextWriter.WriteEndElement();//GARTAREL_FOLDERS
            xmlTextWriter.WriteEndDocument();
            xmlTextWriter.Close();

            string output = stringWriter.ToString();
            WriteResponse(p_httpResponse, output);
        }
    }
}
