using System;
using System.Collections.Generic;
using System.Linq;
using BLL;
using BLL.Config;

namespace StandardModules.Agenda
{
    /// <summary>
    /// One column of the agenda, made from one saved AgendaViewConfig. The kinds below fill their
    /// rows from BLL (appointments, tasks, notes, contacts) or from the e-mail module (mails).
    /// </summary>
    public class ColumnViewModel : ViewModelBase
    {
        /// <summary>
        /// The mail folder id of the virtual inbox (the inboxes of all accounts), as the e-mail
        /// module's lists name it.
        /// </summary>
        public const int VirtualInboxFolderId = -98;

        public ColumnViewModel()
        {
        }

        protected ColumnViewModel(AgendaViewConfig config)
        {
            Config = config;
            if (config != null)
            {
                ColumnName = config.Name;
            }
        }

        /// <summary>
        /// The saved settings of this column; AgendaViewModel writes them back in column order.
        /// </summary>
        public AgendaViewConfig Config { get; private set; }

        private string columnName;
        public string ColumnName
        {
            get { return columnName; }
            set { SetProperty(ref columnName, value, "ColumnName"); }
        }

        private int visibleIndex;
        public int VisibleIndex
        {
            get { return visibleIndex; }
            set { SetProperty(ref visibleIndex, value, "VisibleIndex"); }
        }

        /// <summary>
        /// True while the column shows its settings (the folders it is made of) above its rows.
        /// </summary>
        private bool showViewSettingDetails;
        public bool ShowViewSettingDetails
        {
            get { return showViewSettingDetails; }
            set { SetProperty(ref showViewSettingDetails, value, "ShowViewSettingDetails"); }
        }

        private string currentViewSettingsText;
        public string CurrentViewSettingsText
        {
            get { return currentViewSettingsText; }
            set { SetProperty(ref currentViewSettingsText, value, "CurrentViewSettingsText"); }
        }

        /// <summary>
        /// Reads the column's rows again.
        /// </summary>
        public virtual void LoadData()
        {
        }

        public override string ToString()
        {
            return ColumnName;
        }

        /// <summary>
        /// The column of a saved config: mail and appointment configs by their type, the other
        /// folder configs by the type of their first folder that still stands (task, note or
        /// contact folder). Null when no kind fits.
        /// </summary>
        public static ColumnViewModel Create(AgendaViewConfig config)
        {
            if (config is AgendaMailViewConfig)
                return new ColumnMailViewModel((AgendaMailViewConfig)config);
            if (config is AgendaApptViewConfig)
                return new ColumnApptViewModel((AgendaApptViewConfig)config);
            AgendaFolderItemConfig folderConfig = config as AgendaFolderItemConfig;
            if (folderConfig == null)
                return null;
            Folder folder = folderConfig.FolderIds.Select(id => App.Instance.GetFolderById(id)).FirstOrDefault(f => f != null);
            if (folder is TaskFolder)
                return new ColumnTaskViewModel(folderConfig);
            if (folder is NoteFolder)
                return new ColumnNoteViewModel(folderConfig);
            if (folder is ContactFolder)
                return new ColumnContactViewModel(folderConfig);
            return null;
        }

        /// <summary>
        /// The config of a new column named name: mails of the virtual inbox for a null folder
        /// type, otherwise every folder of that type that the user may read (appointments for the
        /// next 7 days).
        /// </summary>
        public static AgendaViewConfig NewConfig(Type folderType, string name)
        {
            if (folderType == null)
            {
                AgendaMailViewConfig mailConfig = new AgendaMailViewConfig { Name = name, ShowReadMails = true };
                mailConfig.FolderIds.Add(VirtualInboxFolderId);
                return mailConfig;
            }
            AgendaFolderItemConfig config = folderType == typeof(ApptFolder) ? new AgendaApptViewConfig { ShowNextDays = 7 } : new AgendaFolderItemConfig();
            config.Name = name;
            config.FolderIds.AddRange(App.Instance.GetFoldersWithTypeAndRight(folderType, App.AccessRightTypes.Read).Select(f => f.OID));
            return config;
        }
    }
}
