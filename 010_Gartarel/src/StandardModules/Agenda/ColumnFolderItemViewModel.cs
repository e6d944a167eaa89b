using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using BLL;
using BLL.Config;
using Gartarel.StandardModules.Agenda.Res;
using Gartarel.StandardModules.Agenda.ViewModels;
using SharedComponents;

namespace StandardModules.Agenda
{
    /// <summary>
    /// A column made of BLL folders of one type. Its settings list every folder of that type that
    /// the user may read, ticked when it belongs to the column; ticking one changes the saved
    /// config and reads the rows again. The last ticked folder can't be unticked.
    /// </summary>
    public class ColumnFolderItemViewModel : ColumnViewModel
    {
        private readonly Type folderType;
        private readonly AgendaFolderItemConfig folderConfig;

        public ColumnFolderItemViewModel(AgendaFolderItemConfig config, Type folderType)
            : base(config)
        {
            this.folderConfig = config ?? new AgendaFolderItemConfig();
            this.folderType = folderType;
            AllFolders = new ObservableCollection<CheckableObjectViewModel>();
            Items = new ObservableCollection<ListItemViewModel>();
        }

        public ObservableCollection<CheckableObjectViewModel> AllFolders { get; private set; }

        /// <summary>
        /// The rows of a task, note or contact column.
        /// </summary>
        public ObservableCollection<ListItemViewModel> Items { get; private set; }

        public override void LoadData()
        {
            AllFolders.Clear();
            foreach (Folder folder in App.Instance.GetFoldersWithTypeAndRight(folderType, App.AccessRightTypes.Read))
            {
                CheckableObjectViewModel vm = new CheckableObjectViewModel(folder, folderConfig.FolderIds.Contains(folder.OID));
                vm.PropertyChanged += folder_PropertyChanged;
                AllFolders.Add(vm);
            }
            LoadItems();
        }

        private void LoadItems()
        {
            CurrentViewSettingsText = string.Format(Strings.XYFolders, AllFolders.Count(f => f.IsChecked), AllFolders.Count);
            LoadRows(folderConfig.FolderIds.Select(id => id.ToString()).ToList());
        }

        /// <summary>
        /// Reads the rows of the ticked folders.
        /// </summary>
        protected virtual void LoadRows(List<string> folderIds)
        {
            Items.Clear();
            foreach (FolderItem item in GetItems(folderIds))
            {
                Items.Add(new FolderItemViewModel(this, item));
            }
        }

        protected virtual IEnumerable<FolderItem> GetItems(List<string> folderIds)
        {
            return Enumerable.Empty<FolderItem>();
        }

        private void folder_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "IsChecked")
                return;
            List<Guid> ids = AllFolders.Where(f => f.IsChecked).Select(f => ((Folder)f.TheObject).OID).ToList();
            if (ids.Count == 0)
            {
                // Ticking it again raises this handler once more, with one folder ticked.
                ((CheckableObjectViewModel)sender).IsChecked = true;
                return;
            }
            folderConfig.FolderIds = ids;
            App.Instance.UserLocalConfig.SaveAsync();
            LoadItems();
        }
    }

    public class ColumnTaskViewModel : ColumnFolderItemViewModel
    {
        public ColumnTaskViewModel(AgendaFolderItemConfig config)
            : base(config, typeof(TaskFolder))
        {
        }

        /// <summary>
        /// The open tasks (neither finished nor cancelled), the nearest deadline first.
        /// </summary>
        protected override IEnumerable<FolderItem> GetItems(List<string> folderIds)
        {
            return App.Instance.GetTasks(folderIds, false, false).OrderBy(t => t.Deadline).ToList();
        }
    }

    public class ColumnNoteViewModel : ColumnFolderItemViewModel
    {
        public ColumnNoteViewModel(AgendaFolderItemConfig config)
            : base(config, typeof(NoteFolder))
        {
        }

        protected override IEnumerable<FolderItem> GetItems(List<string> folderIds)
        {
            return App.Instance.GetNotes(folderIds).OrderBy(n => n.Subject).ToList();
        }
    }

    public class ColumnContactViewModel : ColumnFolderItemViewModel
    {
        public ColumnContactViewModel(AgendaFolderItemConfig config)
            : base(config, typeof(ContactFolder))
        {
        }

        protected override IEnumerable<FolderItem> GetItems(List<string> folderIds)
        {
            return App.Instance.GetContacts(folderIds).OrderBy(c => c.ToString()).ToList();
        }
    }
}
