/*
 * A user-defined field attached to a folder type, with a name, comment, value type, sort order and
 * row count. Setters go through SetPropertyValue. FieldType and FolderItemType are excluded from
 * XML and travel through converter-backed "Serializable" companion properties. ToMimeString
 * supports only XML, which is base64-encoded. Reload copies another instance's values into this
 * one.
 */
using System;
using BLL.Trace;
using System.Xml.Serialization;
using System.IO;
using System.Threading;
using BLL.LowLevelTools;

namespace BLL
{
	public class CustomField : SyncronizableItem
	{
		private string fieldName;
		public string FieldName
		{
			get { return fieldName; }
			// The name passes through Truncate300 before it is stored.
			set { SetPropertyValue("FieldName", ref fieldName, Truncate300(value)); }
		}

		private string fieldComment = null;
		public string FieldComment
		{
			get { return fieldComment; }
			set { SetPropertyValue("FieldComment", ref fieldComment, Truncate300(value)); }
		}

		private System.Type fieldType;
		[XmlIgnoreAttribute()]
		public System.Type FieldType
		{
			get { return fieldType; }
			set { SetPropertyValue("FieldType", ref fieldType, value); }
		}

		/// <summary>
		/// XML serialization uses this property, converting the ignored System.Type to and from a
		/// storage form via VariableTypeValueConverter.
		/// </summary>
		public object FieldTypeSerializable
		{
			get
			{
				VariableTypeValueConverter converter = new VariableTypeValueConverter();
				return converter.ConvertToStorageType(FieldType);
			}

			set
			{
				VariableTypeValueConverter converter = new VariableTypeValueConverter();
				this.FieldType = (Type)converter.ConvertFromStorageType(value);
			}
		}

		public string LocalizedTypeName
		{
			get
			{
				// Only the exact culture name "de-DE" gets German text; for example, "de-AT" falls
				// through to English.
				if (Thread.CurrentThread.CurrentCulture.Name == "de-DE")
				{
					if (this.FieldType == typeof(string)) return "Text";
					if (this.FieldType == typeof(decimal)) return "Nummer";
					if (this.FieldType == typeof(bool)) return "Ja / Nein";
					// Any type other than string, decimal or bool, including null, is reported as
					// a date.
					return "Datum";
				}

				if (this.FieldType == typeof(string)) return "Text";
				if (this.FieldType == typeof(decimal)) return "Numbers";
				if (this.FieldType == typeof(bool)) return "Yes / No";
				return "Date";
			}
		}

		private int sort;
		public int Sort
		{
			get { return sort; }
			set { SetPropertyValue("Sort", ref sort, value); }
		}

		private int rows;
		public int Rows
		{
			get { return rows; }
			set { SetPropertyValue("Rows", ref rows, value); }
		}

		private FolderTypes folderItemType;
		[XmlIgnore]
		public FolderTypes FolderItemType
		{
			get { return folderItemType; }
			set { SetPropertyValue("FolderItemType", ref folderItemType, value); }
		}

		public object FolderItemTypeSerializable
		{
			get
			{
				FolderTypesValueConverter converter = new FolderTypesValueConverter();
				return converter.ConvertToStorageType(FolderItemType);
			}

			set
			{
				FolderTypesValueConverter converter = new FolderTypesValueConverter();
				this.FolderItemType = (FolderTypes)converter.ConvertFromStorageType(value);
			}
		}

		public CustomField()
			: base()
		{
		}

		public override string ToMimeString(string mimeType)
		{
			switch (mimeType)
			{
				case "text/xml":
					return this.ToXMLString();

				default:
					// Any MIME type other than "text/xml" throws.
					throw new NotImplementedException("ToMimeString not implemented for specified ContentType.");
			}
		}

		private static XmlSerializer xmlSerializer;
		public string ToXMLString()
		{
			try
			{
				// The serializer is created on first call and shared by all instances.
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

		public override void SetDesiredReferences()
		{
		}

		public override void Reload(SyncronizableItem changedFieldItem)
		{
			// The cast runs before the try block, so a non-CustomField argument throws without
			// EndLoad being called.
			CustomField field = (CustomField)changedFieldItem;
			try
			{
				// The backing fields are assigned directly, bypassing SetPropertyValue.
				this.fieldComment = field.FieldComment;
				this.fieldName = field.FieldName;
				this.fieldType = field.FieldType;
				this.folderItemType = field.FolderItemType;
				this.rows = field.Rows;
				this.sort = field.Sort;
			}
			finally
			{
				// EndLoad runs and LastModified is copied from the source even if copying a field
				// throws.
				this.EndLoad();
				this.LastModified = field.LastModified;
			}
		}

	}
}
