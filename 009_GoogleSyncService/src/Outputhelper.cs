/*
 * Turns service replies into XML text and writes them to an HTTP response. WriteMessage,
 * WriteStatusXML, WriteGSyncServiceResult and WriteFolderList each build a document with an
 * XmlTextWriter over a StringWriter, close the writer, and hand the finished string to
 * WriteResponse, which sets the response encoding before writing. WriteException reuses
 * WriteMessage, so errors and plain messages share the GARTAREL_RESPONSE/MESSAGE shape. No state
 * is kept between calls; every method builds its own writer.
 */
using System.Xml;
using System.Web;
using System.IO;
using System.Data;

namespace GoogleSyncService
{
    public class OutputHelper
    {
        /// <summary>
        /// A StringWriter reports UTF-16, so the XML declaration produced by the callers names
        /// utf-16; setting ContentEncoding to Unicode makes the bytes sent match that declaration.
        /// Callers pass a complete document, and nothing here checks or changes its text.
        /// </summary>
        internal static void WriteResponse(HttpResponse p_httpResponse, string p_output)
        {
            var encoding = System.Text.Encoding.Unicode;
            encoding.GetBytes(p_output);
            p_httpResponse.ContentEncoding = encoding;
            p_httpResponse.Write(p_output);
        }

        /// <summary>
        /// Wraps a single text message in GARTAREL_RESPONSE/MESSAGE. A null string makes WriteValue
        /// throw, so callers must pass a value.
        /// </summary>
        internal static void WriteMessage(HttpResponse p_httpResponse, string strong)
        {
            StringWriter sw = new StringWriter();
            // The XmlTextWriter takes its encoding from the StringWriter, which is why the
            // declaration says utf-16 rather than utf-8.
            XmlTextWriter w = new XmlTextWriter(sw);

            // Passing false writes standalone="no" into the XML declaration.
            w.WriteStartDocument(false);
            w.WriteStartElement("GARTAREL_RESPONSE");

            w.WriteStartElement("MESSAGE");
            w.WriteValue(strong);
            w.WriteEndElement();
            
            w.WriteEndElement();
            w.WriteEndDocument();
            // Close flushes any pending output into sw, so the string is read only after this
            // call.
            w.Close();

            string output = sw.ToString();

            WriteResponse(p_httpResponse, output);

        }

        /// <summary>
        /// Sends progress as GARTAREL_RESPONSE/STATUS with PROZENT and STATUSTEXT children; both
        /// arrive as strings and are written as given, so no range or number format is checked
        /// here.
        /// </summary>
        internal static void WriteStatusXML(HttpResponse p_httpResponse, string prozent, string statustext)
        {
            StringWriter sw = new StringWriter();
            XmlTextWriter w = new XmlTextWriter(sw);

            w.WriteStartDocument(false);
            w.WriteStartElement("GARTAREL_RESPONSE");

            w.WriteStartElement("STATUS");

            // A null percentage becomes an empty PROZENT element.
            w.WriteElementString("PROZENT", prozent ?? "");
            w.WriteElementString("STATUSTEXT", statustext);

            w.WriteEndElement();

            w.WriteEndElement();
            w.WriteEndDocument();
            w.Close();

            string output = sw.ToString();

            WriteResponse(p_httpResponse, output);

        }


        /// <summary>
        /// Writes the sync result as two sides, Gartarel and Google, each holding calendar folders
        /// and then contact folders. Each folder always has New, Update and Delete elements, even
        /// when they are empty, so readers can rely on all three being present. The four lists on
        /// gresult and each folder's three lists must not be null.
        /// </summary>
        internal static void WriteGSyncServiceResult(HttpResponse p_httpResponse, GSyncServiceResult gresult)
        {
            StringWriter sw = new StringWriter();
            XmlTextWriter w = new XmlTextWriter(sw);

            w.WriteStartDocument(false);
            w.WriteStartElement("GSyncServiceResult");

            w.WriteStartElement("Gartarel");
            w.WriteStartElement("GartarelAppts");

            // Each SyncResultList becomes one GartarelCalendarFolder; when the list is empty,
            // GartarelAppts is still written, just with no children.
            foreach (SyncResultList list in gresult.lApptsGartarel)
            {
                w.WriteStartElement("GartarelCalendarFolder");
                w.WriteElementString("Name", list.foldername);

                w.WriteStartElement("New");

                foreach (SyncResultListEntry entry in list.lNew)
                {
                    // Entries in every group of every section share this Title then Subtitle
                    // layout, so a reader can treat them alike.
                    w.WriteStartElement("Entry");
                    w.WriteElementString("Title", entry.title);
                    w.WriteElementString("Subtitle", entry.subtitle);
                    w.WriteEndElement();
                }

                w.WriteEndElement();


                w.WriteStartElement("Update");

                foreach (SyncResultListEntry entry in list.lUpdate)
                {
                    w.WriteStartElement("Entry");
                    w.WriteElementString("Title", entry.title);
                    w.WriteElementString("Subtitle", entry.subtitle);
                    w.WriteEndElement();
                }

                w.WriteEndElement();

                w.WriteStartElement("Delete");
                foreach (SyncResultListEntry entry in list.lDelete)
                {
                    w.WriteStartElement("Entry");
                    w.WriteElementString("Title", entry.title);
                    w.WriteElementString("Subtitle", entry.subtitle);
                    w.WriteEndElement();
                }
                w.WriteEndElement();

                // Closes GartarelCalendarFolder; each WriteEndElement must pair with the matching
                // WriteStartElement, or later folders end up nested inside the wrong parent.
                w.WriteEndElement();
            }

            // Closes GartarelAppts before the contact folders begin, so calendar and contact
            // folders sit in sibling sections.
            w.WriteEndElement();

            w.WriteStartElement("GartarelContacts");

            foreach (SyncResultList list in gresult.lContactsGartarel)
            {
                w.WriteStartElement("GartarelContactFolder");
                w.WriteElementString("Name", list.foldername);

                w.WriteStartElement("New");
                
                foreach (SyncResultListEntry entry in list.lNew)
                {
                    w.WriteStartElement("Entry");
                    w.WriteElementString("Title", entry.title);
                    w.WriteElementString("Subtitle", entry.subtitle);
                    w.WriteEndElement();
                }

                w.WriteEndElement();


                w.WriteStartElement("Update");
                
                foreach (SyncResultListEntry entry in list.lUpdate)
                {
                    w.WriteStartElement("Entry");
                    w.WriteElementString("Title", entry.title);
                    w.WriteElementString("Subtitle", entry.subtitle);
                    w.WriteEndElement();
                }
                w.WriteEndElement();


                w.WriteStartElement("Delete");
                foreach (SyncResultListEntry entry in list.lDelete)
                {
                    w.WriteStartElement("Entry");
                    w.WriteElementString("Title", entry.title);
                    w.WriteElementString("Subtitle", entry.subtitle);
                    w.WriteEndElement();
                }

                w.WriteEndElement();


                w.WriteEndElement();
            }

            // Closes GartarelContacts; the next call closes the Gartarel side itself.
            w.WriteEndElement();

            w.WriteEndElement();


            // Google comes after Gartarel; readers that walk the document in order depend on this
            // sequence.
            w.WriteStartElement("Google");

            w.WriteStartElement("GoogleAppts");

            // Mirrors the Gartarel calendar loop with Google element names; a change to the folder
            // or entry layout has to be made in all four loops to keep the sides alike.
            foreach (SyncResultList list in gresult.lApptsGoogle)
            {
                w.WriteStartElement("GoogleCalendarFolder");
                w.WriteElementString("Name", list.foldername);

                w.WriteStartElement("New");

                foreach (SyncResultListEntry entry in list.lNew)
                {
                    w.WriteStartElement("Entry");
                    w.WriteElementString("Title", entry.title);
                    w.WriteElementString("Subtitle", entry.subtitle);
                    w.WriteEndElement();
                }

                w.WriteEndElement();


                w.WriteStartElement("Update");

                foreach (SyncResultListEntry entry in list.lUpdate)
                {
                    w.WriteStartElement("Entry");
                    w.WriteElementString("Title", entry.title);
                    w.WriteElementString("Subtitle", entry.subtitle);
                    w.WriteEndElement();
                }

                w.WriteEndElement();

                w.WriteStartElement("Delete");
                foreach (SyncResultListEntry entry in list.lDelete)
                {
                    w.WriteStartElement("Entry");
                    w.WriteElementString("Title", entry.title);
                    w.WriteElementString("Subtitle", entry.subtitle);
                    w.WriteEndElement();
                }
                w.WriteEndElement();

                w.WriteEndElement();
            }

            w.WriteEndElement();

            w.WriteStartElement("GoogleContacts");

            // Same folder layout again for Google contacts, read from lContactsGoogle.
            foreach (SyncResultList list in gresult.lContactsGoogle)
            {
                w.WriteStartElement("GoogleContactFolder");
                w.WriteElementString("Name", list.foldername);

                w.WriteStartElement("New");

                foreach (SyncResultListEntry entry in list.lNew)
                {
                    w.WriteStartElement("Entry");
                    w.WriteElementString("Title", entry.title);
                    w.WriteElementString("Subtitle", entry.subtitle);
                    w.WriteEndElement();
                }

                w.WriteEndElement();


                w.WriteStartElement("Update");

                foreach (SyncResultListEntry entry in list.lUpdate)
                {
                    w.WriteStartElement("Entry");
                    w.WriteElementString("Title", entry.title);
                    w.WriteElementString("Subtitle", entry.subtitle);
                    w.WriteEndElement();
                }
                w.WriteEndElement();


                w.WriteStartElement("Delete");
                foreach (SyncResultListEntry entry in list.lDelete)
                {
                    w.WriteStartElement("Entry");
                    w.WriteElementString("Title", entry.title);
                    w.WriteElementString("Subtitle", entry.subtitle);
                    w.WriteEndElement();
                }

                w.WriteEndElement();


                w.WriteEndElement();
            }

            w.WriteEndElement();

            w.WriteEndElement();


            // Closes the GSyncServiceResult root; WriteEndDocument then has no open elements left
            // to close.
            w.WriteEndElement();
            w.WriteEndDocument();
            w.Close();

            string output = sw.ToString();

            WriteResponse(p_httpResponse, output);

        }

        /// <summary>
        /// Only ex.Message is sent; the exception type, stack trace and inner exceptions are not
        /// written to the response. A null ex throws here before anything is written.
        /// </summary>
        internal static void WriteException(HttpResponse p_httpResponse, System.Exception ex)
        {
            string strong = ex.Message;

            WriteMessage(p_httpResponse, strong);
        }


        /// <summary>
        /// Lists folders with element names built from type: for type "CAL" the output is
        /// CAL_FOLDERS holding one CAL_FOLDER per row, each with CAL_FOLDER_NAME and CAL_FOLDER_ID.
        /// Rows must have NAME and OID columns.
        /// </summary>
        internal static void WriteFolderList(HttpResponse p_httpResponse, DataTable l_dtFolders, string type)
        {
            StringWriter sw = new StringWriter();
            XmlTextWriter w = new XmlTextWriter(sw);

            w.WriteStartDocument(false);
            // type goes straight into element names, so it must be a value that forms valid XML
            // names once the suffixes are added.
            w.WriteStartElement(type + "_FOLDERS");

            // An empty table yields only the empty root element.
            foreach (DataRow l_drFolder in l_dtFolders.Rows)
            {
                w.WriteStartElement(type + "_FOLDER");

                w.WriteStartElement(type + "_FOLDER_NAME");
                // Concatenating with "" turns a DBNull or null cell into an empty string, so
                // WriteValue never receives null, and other values are written as their ToString
                // text.
                w.WriteValue(l_drFolder["NAME"] + "");
                w.WriteEndElement();

                w.WriteStartElement(type + "_FOLDER_ID");
                // The OID column is emitted as text whatever its column type, e.g. a numeric 42
                // becomes the string "42".
                w.WriteValue(l_drFolder["OID"] + "");
                w.WriteEndElement();

                w.WriteEndElement();
            }

            w.WriteEndElement();
            w.WriteEndDocument();
            w.Close();

            string output = sw.ToString();

            WriteResponse(p_httpResponse, output);
        }

    }
}
