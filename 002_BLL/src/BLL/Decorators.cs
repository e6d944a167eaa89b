/*
 * Three XPO value converters map property values to database column types: a Color is stored as
 * its 32-bit ARGB integer, a FolderTypes enum as its integer value, and a Type as its name string.
 * Each converter returns null, in either direction, when the incoming value is not of the expected
 * type.
 */
using System;
using System.Drawing;
using DevExpress.Xpo.Metadata;

namespace BLL
{
	public class ColorValueConverter : ValueConverter
	{
		public override Type StorageType
		{
			get
			{
				return typeof(Int32);
			}
		}

		public override object ConvertToStorageType(object value)
		{
			if( !(value is Color) )
				return null;
			return ((Color)value).ToArgb(); 
		}

		public override object ConvertFromStorageType(object value)
		{
			if( !(value is Int32) )
				return null;
			return Color.FromArgb((Int32)value);
		}
	}

	public class FolderTypesValueConverter : ValueConverter
	{
		public override Type StorageType
		{
			get
			{
				return typeof(Int32);
			}
		}

		public override object ConvertToStorageType(object value)
		{
			if( !(value is FolderTypes) )
				return null;
			return (Int32)value; 
		}

		public override object ConvertFromStorageType(object value)
		{
			if( !(value is Int32) )
				return null;
			return (FolderTypes)value;
		}
	}


	public class VariableTypeValueConverter : ValueConverter
	{
		public override Type StorageType
		{
			get
			{
				return typeof(string);
			}
		}

		public override object ConvertToStorageType(object value)
		{
			if (!(value is Type))
				return null;
			return value.ToString();
		}

		public override object ConvertFromStorageType(object value)
		{
			if (!(value is string))
				return null;

			// Only Decimal, Boolean and DateTime are recognised by name; any other stored string,
			// e.g. "System.Int32", maps back to String.
			if (value + "" == "System.Decimal")
				return typeof (Decimal);
			if (value + "" == "System.Boolean")
				return typeof(Boolean);
			if (value + "" == "System.DateTime")
				return typeof(DateTime);

			return typeof(String);
		}
	}
}
