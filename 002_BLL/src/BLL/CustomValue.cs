using System;
using System.Xml.Serialization;
using System.Globalization;
using System.IO;
using BLL.LowLevelTools;
using BLL.Trace;

namespace BLL
{
    /// <summary>
    /// The value of one custom field on one folder item, kept as text. FolderItem and CustomField
    /// are not serialized. Their OIDs travel in DesiredFolderItem and DesiredCustomField instead.
    /// </summary>
    public class CustomValue : SyncronizableItem
    {
        private string internalValue;
        [XmlIgnore]
        public FolderItem FolderItem;
        [XmlIgnore]
        public CustomField CustomField;
        private Guid desiredFolderItem;
        private Guid desiredCustomField;
        /// <summary>
        /// Created on the first ToXMLString call from the runtime type of that instance. It is then
        /// shared by all later calls on every instance.
        /// </summary>
        private static XmlSerializer xmlSerializer = null;

        /// <summary>
        /// Gets or sets the custom field's value.
        /// </summary>
        /// <remarks>
        /// If the calling code knows what type the value really is, it can use the Value property.
        /// </remarks>
        public string InternalValue
        {
            get { return internalValue; }
            // Goes through Truncate300 before being stored, so a later read may return less text
            // than was set.
            set { SetPropertyValue("InternalValue", ref internalValue, SyncronizableItem.Truncate300(value)); }
        }

        /// <summary>
        /// Gets or sets the custom field's value.
        /// </summary>
        /// <remarks>
        /// Should only be set if it is known that the calling code really knows what type the value is and wants it to be converted.
        /// </remarks>
        [XmlIgnore]
        public object Value
        {
            get
            {
                CustomField cf = CustomField;
                // A value with no field attached, or no stored text, always reads as null. Null is
                // never parsed.
                if (cf == null || internalValue == null)
                {
                    return null;
                }
                else
                {
                    try
                    {
                        if (cf.FieldType == typeof(string))
                        {
                            return internalValue;
                        }
                        else if (cf.FieldType == typeof(decimal))
                        {
                            // decimal.Parse, bool.Parse and DateTime.Parse use the current
                            // culture. Text written under one culture may fail here under another.
                            // Decimals are read without group separators, so such text is not misread.
                            decimal ret = decimal.Parse(internalValue, NumberStyles.Float);
                            return ret;
                        }
                        else if (cf.FieldType == typeof(bool))
                        {
                            bool ret = bool.Parse(internalValue);
                            return ret;
                        }
                        else if (cf.FieldType == typeof(DateTime))
                        {
                            DateTime ret = DateTime.Parse(internalValue);
                            return ret;
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failed parse is traced and not rethrown. Control falls through to
                        // return the raw text.
                        Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error, "Cannot convert custom value.");
                    }
                }
                // Reached for unknown field types and after a failed parse. A decimal field can
                // therefore return a string, so callers must check the type.
                if (internalValue != null)
                {
                    return internalValue;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                if (value != null)
                {
                    // Relies on ToString, which also uses the current culture. DateTime.ToString()
                    // drops fractions, so 12:30:45.678 is stored as 12:30:45.
                    InternalValue = value.ToString();
                }
                else
                {
                    InternalValue = null;
                }
            }
        }

        public CustomValue()
            : base()
        { }

        public Guid DesiredFolderItem
        {
            get { return desiredFolderItem; }
            set { desiredFolderItem = value; }
        }

        public Guid DesiredCustomField
        {
            get { return desiredCustomField; }
            set { desiredCustomField = value; }
        }

        /// <summary>
        /// Converts the object to a mime string.
        /// </summary>
        /// <param name="mimeType">The mime type, e.g.(text/xml). </param>
        /// <returns>Mime-formatted text string.</returns>
        public override string ToMimeString(string mimeType)
        {
            // Set helpers
            DesiredFolderItem = (FolderItem == null ? Guid.Empty : FolderItem.OID);
            DesiredCustomField = (CustomField == null ? Guid.Empty : CustomField.OID);
            switch (mimeType)
            {
                case "text/xml":
                    {
                        return this.ToXMLString();
                    }
                default:
                    {
                        // Only "text/xml" is handled. Any other mime type throws, even though the
                        // helper GUIDs above were already updated.
                        throw new NotImplementedException("ToMimeString not implemented for specified ContentType.");
                    }
            }
        }

        /// <summary>
        /// Converts the object to an XML string.
        /// </summary>
        /// <returns>XML-formatted string.</returns>
        public string ToXMLString()
        {
			try
			{
	            if (xmlSerializer == null)
	            {
	                xmlSerializer = new XmlSerializer(this.GetType());
	            }
	            // A StringWriter makes the XML declaration say utf-16. The whole text is then
	            // passed to Tools.EncodeTo64.
	            TextWriter wrt = new StringWriter();
	
	            xmlSerializer.Serialize(wrt, this);
	            string serializedContent = wrt.ToString();
				string ret = Tools.EncodeTo64(serializedContent);
	            return ret;
			}
			catch (Exception ex)
			{
				Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error, null);
				// Any failure, including building the serializer, is traced and gives null.
				// Callers must handle a null result.
				return null;
			}
        }

        public override void SetDesiredReferences()
        {
        }

        public override void Reload(SyncronizableItem changedFieldItem)
        {
            // The cast runs before the try, so a non-CustomValue argument throws
            // InvalidCastException, and neither EndLoad nor the LastModified copy runs.
            CustomValue c = (CustomValue)changedFieldItem;
            try
            {
                InternalValue = c.InternalValue;
            }
            finally
            {
                // Runs even if setting InternalValue throws, so loading is always ended.
                // LastModified is taken from the source item, not set from the local change.
                EndLoad();
                LastModified = c.LastModified;
            }
        }
    }
}
