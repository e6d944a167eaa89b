/*
 * Marks a folder as holding appointments by overriding the type name and folder type, and
 * serializes the folder to XML text that is then passed through Tools.EncodeTo64.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using DevExpress.Data.Filtering;
using FB = FirebirdSql.Data.FirebirdClient ;
using BLL.LowLevelTools;
using BLL.Trace;

namespace BLL
{
	/// <summary>
	/// Serves as a Folder-Container for Appointments.
	/// </summary>
	public class ApptFolder : Folder {

		public override string TypeName {
			get {return "Appointment Folder";}
		}

		public override FolderTypes FolderType {
			get { return FolderTypes.AppointmentFolder; }
		}

		public override string ToXMLString() {
			try {
				// The serializer is built lazily and kept in a static field shared by all
				// instances. On any exception the error is traced and null is returned.
				if (xmlSerializer == null)
					xmlSerializer = new System.Xml.Serialization.XmlSerializer(GetType());

				TextWriter sw = new StringWriter();
				xmlSerializer.Serialize(sw, this);

				string strXml = sw.ToString();
				string strEnc64 = Tools.EncodeTo64(strXml);

				return strEnc64;
			}catch( System.Exception err ) {
				Tracer.Instance.WriteLine(err.ToString(), Tracer.MessageTypes.Error, null);
				return null;
			}
		}
		static XmlSerializer xmlSerializer = null;
	}
}
