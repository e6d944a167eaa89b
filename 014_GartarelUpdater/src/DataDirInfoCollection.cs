/*
 * Finds per-version data folders under a base directory (the machine-wide common application data
 * folder when loading server data, otherwise the user's application data folder), checking the
 * current short version first and then each previous one. A folder is kept only when it holds a
 * "session" file and the database file that session names exists. Each kept entry goes into a
 * binding list and is watched for property changes. After loading, the entry with the highest
 * version is preselected for update only if it is also the most recently written. Changing the
 * selection on one entry clears it on all the others and raises CheckedItemChanged.
 */
namespace GartarelUpdater
{
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using System.IO;
    using System.Linq;

    using BLL;
    using BLL.Config;

    public class DataDirInfoCollection
    {
        /// <summary>
        /// Используется для контроля и избежания рекурсивного зацикливания события.
        /// </summary>
        private bool switchingUseForUpdate;

        public DataDirInfoCollection()
        {
            this.List = new BindingList<DataDirInfo>();
        }

        public bool IsServerCollection { get; set; }

        public string BaseDir { get; set; }

        public BindingList<DataDirInfo> List { get; set; }

        public event EventHandler CheckedItemChanged;

        public void LoadCollection(bool loadServerData)
        {
            this.IsServerCollection = loadServerData;
            if (loadServerData)
            {
                this.BaseDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), Path.Combine("talbelio", "Gartarel"));
            }
            else
            {
                this.BaseDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Path.Combine("talbelio", "Gartarel"));
            }

            decimal versionNum;
            DataDirInfo dataDirInfo = new DataDirInfo()
            {
                Directory = DataPresent(Constants.ShortVersion, out versionNum),
                VersionNum = versionNum
            };

            // DataPresent returns an empty string when the folder or its session file is missing,
            // so that version is skipped.
            if (dataDirInfo.Directory != string.Empty)
            {
                this.AddDirInfo(dataDirInfo);
            }

            foreach (var prevShortVersion in Constants.PrevShortVersions)
            {
                dataDirInfo = new DataDirInfo()
                {
                    Directory = DataPresent(prevShortVersion, out versionNum),
                    VersionNum = versionNum
                };

                if (dataDirInfo.Directory != string.Empty)
                {
                    this.AddDirInfo(dataDirInfo);
                }
            }

            // Example: if 3.1 was last written yesterday and 3.0 today, the two first entries
            // differ and nothing is preselected, leaving the choice to the user. The Any checks
            // avoid First throwing on an empty list.
            var orderedByDate = this.List.OrderByDescending(di => di.LastWriteTime);
            var orderedByVersion = this.List.OrderByDescending(di => di.VersionNum);
            if (orderedByDate.Any() && orderedByVersion.Any() && orderedByDate.First() == orderedByVersion.First())
            {
                orderedByVersion.First().UseForUpdate = true;
            }
        }

        private void AddDirInfo(DataDirInfo dirInfo)
        {
            // The session is read before the database check because its DbName decides the
            // database path. An entry whose database file is missing is dropped without being
            // added or subscribed.
            var session = LoginSession.ReadSessionFromFile(Path.Combine(dirInfo.Directory, "session"));
            dirInfo.DatabaseFile = Path.Combine(dirInfo.Directory, session.DbName);
            if (!File.Exists(dirInfo.DatabaseFile))
            {
                return;
            }

            FileInfo fileInfo = new FileInfo(dirInfo.DatabaseFile);
            dirInfo.LastWriteTime = fileInfo.LastWriteTime;
            // Bytes are divided twice by 1024, so 5,242,880 bytes gives 5.00MB, using the current
            // culture's decimal separator.
            dirInfo.FileSize = (fileInfo.Length / 1024d / 1024d).ToString("0.00MB");
            this.List.Add(dirInfo);

            dirInfo.PropertyChanged += this.dirInfo_PropertyChanged;
        }

        private string DataPresent(string version, out decimal versionNum)
        {
            versionNum = 0;
            string dirName = Path.Combine(this.BaseDir, version);
            if (Directory.Exists(dirName) && File.Exists(Path.Combine(dirName, "session")))
            {
                // en-US parsing makes a folder named "3.1" give 3.1 on any machine culture. A
                // folder name that is not a number throws here.
                versionNum = decimal.Parse(version, new CultureInfo("en-US"));
                return dirName;
            }

            return string.Empty;
        }

        private void dirInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "UseForUpdate" && !this.switchingUseForUpdate)
            {
                try
                {
                    // Clearing the other entries raises their PropertyChanged events. This flag
                    // stops those nested calls from running the loop again.
                    this.switchingUseForUpdate = true;
                    foreach (var itemDirInfo in this.List)
                    {
                        if (sender != itemDirInfo)
                        {
                            itemDirInfo.UseForUpdate = false;
                        }
                    }
                }
                finally
                {
                    this.switchingUseForUpdate = false;
                }

                // Runs after the flag is reset, so it fires once per outside change and not for
                // the nested clearing.
                if (this.CheckedItemChanged != null)
                {
                    this.CheckedItemChanged(this, new EventArgs());
                }
            }
        }

        internal DataDirInfo GetUpdateDir()
        {
            // Returns null when no entry or more than one entry is checked.
            var checkedItems = this.List.Where(di => di.UseForUpdate);
            if (checkedItems.Count() == 1)
            {
                return checkedItems.First();
            }

            return null;
        }

        public bool HasCurrentVersionData
        {
            get
            {
                if (this.GetUpdateDir() == null)
                {
                    return false;
                }

                // True only when one entry is selected and any entry, not necessarily the selected
                // one, carries the current version number.
                return this.List.Where(di => di.VersionNum == Constants.ShortVersionDecimal).Any();
            }
        }
    }
}
