/*
 * A contact-type folder that serializes itself to XML and returns the text base64-encoded through
 * Tools.EncodeTo64.
 */
using System;
using BLL.LowLevelTools;
using System.Xml.Serialization;
using System.IO;
using BLL.Trace;

namespace BLL
{
	public class ContactFolder : Folder
	{
		public override string TypeName
		{
			get { return "Contact Folder"; }
		}

		public override FolderTypes FolderType
		{
			get { return FolderTypes.ContactFolder; }
		}

		public ContactFolder()
			: base()
		{
		}

		static XmlSerializer xmlSerializer;

		public override string ToXMLString()
		{
			try
			{
				// The serializer is created lazily on first use and then shared by all instances.
				if (xmlSerializer == null)
					xmlSerializer = new XmlSerializer(this.GetType());

				TextWriter writer = new StringWriter();
				xmlSerializer.Serialize(writer, this);
				string valueString = writer.ToString();
				string encoded = Tools.EncodeTo64(valueString);
				return encoded;
			}
			catch (Exception ex)
			{
				Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
				return null;
			}
		}
	}
}
