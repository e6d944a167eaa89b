/*
 * Holds one named set of CSV import options in public fields. The constructor sets only
 * settingName and columnMappings. Every other field keeps its default: null strings, false, and
 * the first InfoItemTypes value, Appointment. columnMappings is an OrderedDictionary, so mappings
 * keep the order they were added in.
 */
using System;
using System.Collections.Specialized;

namespace EvbeBex.ModelClasses
{
	[Serializable]
	public class DataImportCsvSettings
	{
		public string settingName;
		public string fileName;
		public InfoItem.InfoItemTypes importType;
		public string separator;
		public OrderedDictionary columnMappings;
		public bool firstRowContainsColumnNames;
		public string qualifier;

		public DataImportCsvSettings(string settingName)
		{
			this.settingName = settingName;
			columnMappings = new OrderedDictionary();
		}

		public void ShowMappings()
		{
			string result = "";
			foreach (string s in this.columnMappings.Keys)
			{
				result += s + " -> " + columnMappings[s] + "\n";
			}
		}
	}
}
