using System;
using System.Collections.Generic;
using System.Linq;

namespace BLL
{
    /// <summary>
    /// A note in one or more note folders, with categories.
    /// </summary>
    public class FolderNoteItem : FolderItem
    {
        private static readonly string[] StoredProperties =
        {
            "Description", "IsPrivate", "Label", "LocalOutlookEntryId", "Subject"
        };

        private string desiredFolderIds = "";

        public FolderNoteItem()
        {
        }

        /// <summary>
        /// The folder OIDs the item is to be stored in, separated by ";" (column DesiredFolderIds).
        /// </summary>
        public string DesiredFolderIds
        {
            get { return desiredFolderIds; }
            set { desiredFolderIds = value; }
        }

        public IEnumerable<NoteFolder> GetFolders()
        {
            return App.Instance.GetNoteFoldersForNote(this);
        }

        public string GetDesiredFolderIds()
        {
            return GetFoldersCSV(";");
        }

        /// <summary>
        /// A stored note (a pasted one) is put into the folders DesiredFolderIds names.
        /// </summary>
        public override void SetDesiredReferences()
        {
            foreach (string id in DesiredFolderIds.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                System.Threading.Tasks.Task t = App.Instance.AddNoteToFolder(this, (NoteFolder)App.Instance.GetFolderById(new Guid(id)));
                if (t != null)
                    t.Wait();
            }
        }

        public override string GetFoldersCSV(string separator = ";")
        {
            return GetFolderIDsCSV(GetFolders().Cast<Folder>(), separator);
        }

        public override string GetFolderNamesCSV(string separator = ", ")
        {
            return string.Join(separator, GetFolders().Select(f => f.Name));
        }

        /// <summary>
        /// True when one of the note's folders lets the acting user change its content.
        /// </summary>
        public bool CanWriteContent
        {
            get { return GetFolders().Any(f => f.CanWriteContent); }
        }

        public bool CanRemoveContent
        {
            get { return GetFolders().Any(f => f.CanRemoveContent); }
        }

        public override void Reload(SyncronizableItem reloadedItem)
        {
            ReloadValues(reloadedItem, StoredProperties);
        }
    }
}
