using System;
using System.IO;
using System.Xml.Serialization;
using BLL.LowLevelTools;
using BLL.Trace;

namespace  BLL
{
    /// <summary>
    /// This class represents a folder containing NoteItems.
    /// </summary>
    public class NoteFolder : Folder
    {
        /// <summary>
        /// One serializer is shared by all instances and built on first use; GetType() of the first
        /// caller decides its type, so a subclass calling first would fix it to that subclass.
        /// </summary>
        private static XmlSerializer xmlSerializer;

        /// <summary>
        /// Returns the name of the class
        /// </summary>
        public override string TypeName
        {
            get
            {
                return "Note Folder";
            }
        }

        public override FolderTypes FolderType
        {
            get
            {
                return FolderTypes.NoteFolder;
            }
        }


        public NoteFolder()
        {

        }


        /// <summary>
        /// Creates and returns an XML representation of the NoteFolder object.
        /// </summary>
        public override string ToXMLString()
        {
            try
            {
                if (xmlSerializer == null)
                {
                    // Creation is not locked, so concurrent first calls can each build a
                    // serializer.
                    xmlSerializer = new XmlSerializer(GetType());
                }
                TextWriter textWriter = new StringWriter();
                xmlSerializer.Serialize(textWriter, this);

                string xmlString = textWriter.ToString();
                // The XML is returned base64-encoded via Tools.EncodeTo64, not as plain XML.
                string encodedXmlString = Tools.EncodeTo64(xmlString);
                return encodedXmlString;
            }
			catch (Exception exc)
            {
                Tracer.Instance.WriteLine(exc.ToString(), Tracer.MessageTypes.Error, null);
				// Returns null on any serialization failure, so callers must check for null.
				return null;
			}
        }

    }
}
