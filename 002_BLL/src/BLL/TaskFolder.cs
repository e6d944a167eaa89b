/*
 * Folder type for tasks. It reports a fixed type name and FolderTypes value, and turns itself into
 * base64 XML through one XmlSerializer shared by all instances.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using BLL.LowLevelTools;
using BLL.Trace;

namespace BLL
{
    /// <summary>
    /// This class represents a folder containing TaskItems.
    /// </summary>
    public class TaskFolder : Folder
    {
        /// <summary>
        /// Created on first use in ToXMLString for the runtime type of that first instance, then
        /// shared by every later call.
        /// </summary>
        private static XmlSerializer xmlSerializer;

        public override string TypeName
        {
            get
            {
                return "Task Folder";
            }
        }

        public override FolderTypes FolderType
        {
            get
            {
                return FolderTypes.TaskFolder;
            }
        }

        public TaskFolder()
        {
        }

        /// <summary>
        /// Creates and returns an XML representation of the TaskFolder object, base64-encoded.
        /// </summary>
        public override string ToXMLString()
        {
            try
            {
                if (xmlSerializer == null)
                {
                    xmlSerializer = new XmlSerializer(GetType());
                }
                TextWriter textWriter = new StringWriter();
                xmlSerializer.Serialize(textWriter, this);
                return Tools.EncodeTo64(textWriter.ToString());
            }
            catch (Exception exc)
            {
                // A failure is traced with the full exception text and turned into a null return,
                // so callers have to handle null.
                Tracer.Instance.WriteLine(exc.ToString(), Tracer.MessageTypes.Error, null);
                return null;
            }
        }
    }
}
