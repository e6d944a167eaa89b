namespace EvbeBex.ModelClasses
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    public partial class Model : IXmlIO
    {
        /// <summary>
        /// The names of the CSV import settings saved under dataBaseDir, one file a setting named as the setting
        /// (SaveCustomDataImportCsvSettings writes them, LoadDataImportCsvSetting reads them by that name). None
        /// while nothing was saved.
        /// </summary>
        public List<string> GetCustomImportSettings(string dataBaseDir)
        {
            List<string> names = new List<string>();
            try
            {
                string settingsDir = dataBaseDir + "\\CustomImportSettings";
                if (Directory.Exists(settingsDir))
                {
                    foreach (string settingsFile in Directory.GetFiles(settingsDir))
                    {
                        names.Add(Path.GetFileName(settingsFile));
                    }
                }
            }
            catch (Exception exc)
            {
                Debug.WriteLogLine(exc);
            }
            return names;
        }
    }
}
