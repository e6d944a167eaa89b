/*
 * Builds small XML documents for HTTP replies and sends them as UTF-16 text. WriteMessage wraps
 * one text in a MESSAGE element, and WriteException passes an exception's message to it.
 * WriteFolderList turns a table of folders into a GARTAREL_FOLDERS list. Each of these ends in
 * WriteResponse, which writes the reply and then keeps a copy of it in a log directory.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Web;
using System.Xml;

namespace SyncService.Classes
{
    public class OutputHelper
    {
        #region NEW OUTPUT

        internal static void WriteResponse(HttpResponse p_httpResponse, String p_output)
        {
            // The response encoding is set to UTF-16 to agree with the XML declaration. That
            // declaration reads utf-16 because a StringWriter reports that encoding to the
            // XmlTextWriter built on it.
            Encoding unicode = Encoding.Unicode;
            unicode.GetBytes(p_output);
            p_httpResponse.ContentEncoding = unicode;
            p_httpResponse.Write(p_output);
            // The copy goes to NN_Response.xml in the directory from Service.GetLogDirAndNum, with
            // the number padded to two digits (7 gives 07_Response.xml). Any failure here is
            // swallowed, so logging never stops a reply that has already been written.
            try
            {
                Int32 l_intNum;
                String l_strLogDir = Service.GetLogDirAndNum(out l_intNum);
                String l_strOutputFile = Path.Combine(l_strLogDir, l_intNum.ToString("D2") + "_Response.xml");
                System.IO.File.WriteAllText(l_strOutputFile, p_output, Encoding.Unicode);
            }
            catch (Exception)
            {
            }
        }

        internal static void WriteMessage(HttpResponse p_httpResponse, String strong)
        {
            StringWriter l_stringWriter = new StringWriter();
            XmlTextWriter l_xmlTextWriter = new XmlTextWriter(l_stringWriter);
            // WriteStartDocument(false) adds standalone="no" to the declaration. WriteValue
            // escapes characters such as < and & in the text.
            l_xmlTextWriter.WriteStartDocument(false);
            l_xmlTextWriter.WriteStartElement("MESSAGE");
            l_xmlTextWriter.WriteValue(strong);
            l_xmlTextWriter.WriteEndElement();
            l_xmlTextWriter.WriteEndDocument();
            // The writer is closed before the StringWriter is read so that all output has been
            // flushed into it.
            l_xmlTextWriter.Close();
            string l_strOutput = l_stringWriter.ToString();
            WriteResponse(p_httpResponse, l_strOutput);
        }

        internal static void WriteException(HttpResponse p_httpResponse, Exception ex)
        {
            // Only the message is sent; the stack trace and any inner exception are dropped.
            String l_strMsg = ex.Message;
            WriteMessage(p_httpResponse, l_strMsg);
        }

        /// <summary>
        /// Writes one GARTAREL_FOLDER per row, with NAME and OID as text. An empty table gives an
        /// empty GARTAREL_FOLDERS element.
        /// </summary>
        internal static void WriteFolderList(HttpResponse p_httpResponse, DataTable l_dtFolders)
        {
            StringWriter l_stringWriter = new StringWriter();
            XmlTextWriter l_xmlTextWriter = new XmlTextWriter(l_stringWriter);

            l_xmlTextWriter.WriteStartDocument(false);
            l_xmlTextWriter.WriteStartElement("GARTAREL_FOLDERS");

            foreach (DataRow l_dataRow in l_dtFolders.Rows)
            {
                l_xmlTextWriter.WriteStartElement("GARTAREL_FOLDER");

                l_xmlTextWriter.WriteStartElement("GARTAREL_FOLDER_NAME");
                // Prefixing with an empty string turns a DBNull cell into an empty element instead
                // of an error.
                l_xmlTextWriter.WriteValue("" + l_dataRow["NAME"]);
                l_xmlTextWriter.WriteEndElement();

                l_xmlTextWriter.WriteStartElement("GARTAREL_FOLDER_ID");
                l_xmlTextWriter.WriteValue("" + l_dataRow["OID"]);
                l_xmlTextWriter.WriteEndElement();

                l_xmlTextWriter.WriteEndElement();
            }

            l_xmlTextWriter.WriteEndElement();
            l_xmlTextWriter.WriteEndDocument();
            l_xmlTextWriter.Close();

            {
                string l_strOutput = l_stringWriter.ToString();
                WriteResponse(p_httpResponse, l_strOutput);
            }
        }

        #endregion OUTPUT

    }
}
