/*
 * Sends text results to an HTTP response. Plain messages and exception messages are wrapped in a
 * MESSAGE XML document, and folder rows become a GARTAREL_FOLDERS document. Each XML builder
 * writes into an in-memory string first. It then hands the finished text to WriteResponse, which
 * sets the response encoding to UTF-16 and writes it. WriteException goes through WriteMessage, so
 * errors reach the client in the same shape as ordinary messages.
 */
using System;
using System.Web;
using System.IO;
using System.Xml;
using System.Data;

namespace SyncService.Classes
{
    public class OutputHelper
    {
        #region internal methods
        internal static void WriteResponse(
            HttpResponse p_httpResponse, string p_output)
        { 
            Byte[] lb1 = 
                System.Text.Encoding.Unicode.GetBytes(p_output);
 
            // The UTF-16 content encoding matches the encoding that an XmlTextWriter over a
            // StringWriter declares in the XML header.
            p_httpResponse.ContentEncoding = 
                System.Text.Encoding.Unicode;
            p_httpResponse.Write(p_output);
        }
 
        internal static void WriteMessage(
            HttpResponse p_httpResponse, string strong)
        { 
            // use a XmlTextWriter since HttpResponse can
            // contain Xml
            StringWriter sw = new StringWriter();
            XmlTextWriter xw = new XmlTextWriter(sw);
 
            xw.WriteStartDocument(false);
            xw.WriteStartElement("MESSAGE");
            // WriteValue escapes markup characters such as < and &, so any message text stays
            // well-formed XML content.
            xw.WriteValue(strong);
            xw.WriteEndElement();
            xw.WriteEndDocument();
            // Closing flushes the writer into the StringWriter, so the string must be read only
            // after this call or buffered output could be missing.
            xw.Close();
 
            String str = sw.ToString();
            WriteResponse(p_httpResponse, str);
        }
 
        internal static void WriteException(HttpResponse p_httpResponse, 
            Exception ex)
        { 
            string str = ex.Message;
            // Only the message text is sent, so the exception type and stack trace never reach the
            // client.
            WriteMessage(p_httpResponse, str);
        }

        /* 
         * <GARTAREL_FOLDERS>
         *  <GARTAREL_FOLDER>
         *      <GARTAREL_FOLDER_NAME>
         *          Folder Name
         *      </GARTAREL_FOLDER_NAME>
         *      <GARTAREL_FOLDER_ID>
         *          15
         *      </GARTAREL_FOLDER_ID>
         *  </GARTAREL_FOLDER>
         * </GARTAREL_FOLDERS>
         */
        internal static void WriteFolderList(
            HttpResponse p_httpResponse, DataTable l_dtFolders)
        {
            // use a XmlTextWriter since HttpResponse can
            // contain Xml
            StringWriter sw = new StringWriter();
            XmlTextWriter xw = new XmlTextWriter(sw);
 
            xw.WriteStartDocument(false);
            xw.WriteStartElement("GARTAREL_FOLDERS");

            // An empty table still yields a valid, empty GARTAREL_FOLDERS element. Each row must
            // have NAME and OID columns, and DBNull values become empty text.
            foreach (DataRow l_drFolder in l_dtFolders.Rows)
            {
                xw.WriteStartElement("GARTAREL_FOLDER");
                xw.WriteStartElement("GARTAREL_FOLDER_NAME");
                xw.WriteValue(l_drFolder["NAME"].ToString());
                xw.WriteEndElement();   // GARTAREL_FOLDER_NAME
                xw.WriteStartElement("GARTAREL_FOLDER_ID");
                // The id is written as the text of the row value, so an OID of 15 becomes the text
                // 15.
                xw.WriteValue(l_drFolder["OID"].ToString());
                xw.WriteEndElement();   // GARTAREL_FOLDER_ID
                xw.WriteEndElement();   // GARTAREL_FOLDER
            }
            xw.WriteEndElement();   // GARTAREL_FOLDERS
            xw.WriteEndDocument();
            xw.Close();

            String str = sw.ToString();
            WriteResponse(p_httpResponse, str);
        }
        #endregion
    }
}
