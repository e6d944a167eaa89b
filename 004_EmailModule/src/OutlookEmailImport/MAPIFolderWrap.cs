/*
 * Wraps an Outlook MAPI folder with a link to its parent wrapper, which lets the full folder path
 * be rebuilt by walking up the chain. It also exposes the Outlook IDs and item count, and checks
 * whether the folder can be written to disk as a directory.
 */
using System;

namespace OutlookEmailImport
{
    public class MAPIFolderWrap
    {
        public Microsoft.Office.Interop.Outlook.MAPIFolder OutlookFolder { get; set; }
        public MAPIFolderWrap Parent { get; set; }
        public MAPIFolderWrap(Microsoft.Office.Interop.Outlook.MAPIFolder mf, MAPIFolderWrap pa)
        {
            OutlookFolder = mf;
            Parent = pa;
        }

        public string DisplayName
        {
            get { return OutlookFolder.Name; }
        }

        /// <summary>
        /// Prepends each ancestor's name with a backslash; folder "Work" under "Inbox" gives
        /// "Inbox\Work".
        /// </summary>
        public string RelativePath
        {
            get
            {
                string path = DisplayName;
                MAPIFolderWrap parent = Parent;
                while (parent != null)
                {
                    path = parent.DisplayName + "\\" + path;
                    parent = parent.Parent;
                }
                return path;
            }
        }
        public string ID
        {
            get
            {
                return OutlookFolder.EntryID;
            }
        }
        /// <summary>
        /// Null for a top-level folder, which has no parent wrapper.
        /// </summary>
        public string ParentID
        {
            get
            {
                return Parent == null ? null : Parent.OutlookFolder.EntryID;
            }
        }

        public int ItemCount
        {
            get { return OutlookFolder.Items.Count; }
        }

        /// <summary>
        /// False when there is no folder or its name contains a character that is not allowed in
        /// file names.
        /// </summary>
        public bool IsValid
        {
            get
            {
                if (OutlookFolder == null) return false;
                if (OutlookFolder.Name.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) != -1) return false;

                return true;
            }
        }

        /// <summary>
        /// True only when the combined path is shorter than 215 characters; any exception while
        /// building the path counts as false.
        /// </summary>
        public bool CheckFileSystem(string basePath)
        {
            try
            {
                string folderPath = System.IO.Path.Combine(basePath, RelativePath);
                if (folderPath.Length < 215) return true;
                return false;
            }
            catch
            {
                return false;
            }
        }
    }
}
