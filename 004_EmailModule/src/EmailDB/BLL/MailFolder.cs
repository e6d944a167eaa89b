using System;
using System.Data;

namespace EmailModule.EmailDB.BLL
{
    /// <summary>
    /// Represents a Maildatabase folder. May represent virtual or static folders.
    /// </summary>
    public class MailFolder
    {
        // Felder
        int folderID;
        int parentFolderID;
        int accountID;
        string folderName;
        string displayName;
        bool isImap;
        bool isStatic;
        bool isIncoming;

        // Enumerationen
        /// <summary>
        /// possible values for MailForlder's IsDraft-, IsTrash- or IsSentFolder property.
        /// </summary>
        public enum MailFolderType
        {
            draft,
            trash,
            sent,
            outgoing,
            incoming,
            virt,
            imap,
            none
        }

        /// <summary>
        /// an empty parameterless constructor
        /// </summary>
        public MailFolder()
        {
        }


        /// <summary>
        /// Create a MailFolder item by a row returned from a query.
        /// </summary>
        /// <param name="row">DataRow representing a line of table MAILFOLDERS</param>
        public MailFolder(DataRow row)
        {
            // FOLDERID and FOLDERNAME must be non-null; only the other columns have DBNull
            // fallbacks.
            folderID = (int)row["FOLDERID"];
            folderName = (string)row["FOLDERNAME"];
            // Lowercased copy used only for the name-based detection below; the stored folderName
            // keeps its original case.
            string foldernameAllMaj = folderName.ToLower();

            // Without a display name the technical folder name is shown instead, so displayName is
            // never null after loading.
            if (row["DISPLAYNAME"].GetType() == typeof (System.DBNull))
                displayName = folderName;
            else
                displayName = (string) row["DISPLAYNAME"];
            // -1 marks a top-level folder or one that belongs to no account.
            if (row["PARENTFOLDERID"].GetType() == typeof(System.DBNull))
                parentFolderID = -1;
            else
                parentFolderID = (int)row["PARENTFOLDERID"];

            if (row["ACCOUNTID"].GetType() == typeof(System.DBNull))
                accountID = -1;
            else
                accountID = (int)row["ACCOUNTID"];

            if (row["ISIMAP"].GetType() == typeof(System.DBNull))
                isImap = false;
            else
                isImap = ((string)row["ISIMAP"] == "1") ? true : false;

            if (row["ISSTATIC"].GetType()==typeof(System.DBNull))
                isStatic = false;
            else
                isStatic = ((string)row["ISSTATIC"] == "1") ? true : false;
            if (row["ISINCOMING"].GetType() == typeof(System.DBNull))
                isIncoming = false;
            else
                isIncoming = ((string)row["ISINCOMING"] == "1") ? true : false;

            // Spezifikatoren setzen
            if (this.isIncoming && this.isImap)
            {
                if (foldernameAllMaj.Contains("send") || foldernameAllMaj.Contains("sent"))
                {
                    this.isIncoming = false;
                    this.isSentFolder = true;

                }
            }

            // Trash detection applies to every folder type and matches substrings, so a name like
            // "undeleted" would also be flagged.
            if (foldernameAllMaj.Contains("lösch") || foldernameAllMaj.Contains("papierkorb") || foldernameAllMaj.Contains("trash") || foldernameAllMaj.Contains("delete"))
                this.isTrahsFodler = true;


            // Folders im TreeView sortieren
            if (this.folderName == "localfolders")
                this.TreeSort = "02" + displayName;
            else
                this.TreeSort = "03" + displayName;
        }

        public int FolderID
        {
            get { return folderID; }
        }

        public int ParentFolderID
        {
            get { return parentFolderID; }
            set { parentFolderID = value; }
        }

        public int AccountID
        {
            get { return accountID; }
            set { accountID = value; }
        }

        public string FolderName
        {
            get { return folderName; }
            set { folderName = value; }
        }

        public string DisplayName
        {
            get { return displayName; }
            set { displayName = value; }
        }

        public bool IsImap
        {
            get { return isImap; }
            set { isImap = value; }
        }

        public bool IsStatic
        {
            get { return isStatic; }
            set { isStatic = value;}
        }

        public bool IsIncoming
        {
            get { return isIncoming; }
            set { isIncoming = value; }
        }

        /// <summary>
        /// Returns if this is the draftFolder.
        /// </summary>
        public bool isDraftFolder
        {
            get;
            set;
        }
        /// <summary>
        /// Returns if this is the trashFolder.
        /// </summary>
        public bool isTrahsFodler
        {
            get;
            set;
        }
        /// <summary>
        /// returns if this is the SentItemFolder.
        /// </summary>
        public bool isSentFolder
        {
            get;
            set;
        }
        /// <summary>
        /// Create this MailFolder instance as item in the Database.
        /// </summary>
        /// <param name="dataAccess">The dataAccess object used for this operation.</param>
        /// <returns>The associated folderID.</returns>
        public int Create(DAL.DataAccess dataAccess)
        {
            return dataAccess.InsertMailFolder(this);
        }
        /// <summary>
        /// Create this MailFolder instance as item in the Database and optional create it in the file system.
        /// </summary>
        /// <param name="dataAccess">The dataAccess object used for this operation.</param>
        /// <param name="createOnFilesystem">Bool; indicating to create it on file system, as well.</param>
        /// <returns>The associated folderId</returns>
        public int Create(DAL.DataAccess dataAccess,bool createOnFilesystem)
        {
            // The file-system folder is created before the database row, so a failing insert
            // leaves the directory behind.
            if (createOnFilesystem == true)
            {
                Utility.IOMaster.createPopFolder(folderName);
            }
            return dataAccess.InsertMailFolder(this);
        }
        /// <summary>
        /// Rename the MailFolder. (FolderName) and rename it in the database, as well as rename it in the file system.
        /// </summary>
        /// <param name="dataAccess">The dataAccess object used for this renaming operation.</param>
        /// <param name="oldFolderName">The oldFolderName used to identify the item on the file system.
        /// Must be a valid folderName on filesystem and on database!.</param>
        /// <returns></returns>
        public bool Rename(DAL.DataAccess dataAccess, string oldFolderName)
        {
            // An empty or null old name skips the file-system rename and only updates the database
            // row.
            if (oldFolderName != null && oldFolderName != "")    //bei einem zu speichernden Entwurf für eine neue Mail wird eine virtuelle Mail verwendet, für die noch keine Mailordner angelegt sind.
                Utility.IOMaster.renameFolder(oldFolderName, this.folderName);

            return dataAccess.UpdateFolder(this);
        }


        /// <summary>
        /// This method sets the foldersId on newly created outgoing folders, which will be virtual folders.
        /// </summary>
        /// <param name="vId"></param>
        public void SetVirtualFolderId(int vId)
        {
            // Virtual folders get their id here because they are not loaded from a row.
            folderID = vId;
        }
        /// <summary>
        /// This method evaluates the download priority based on the folder name
        /// </summary>
        /// <returns>10 for the inbox, 0 for a trash folder, 5 otherwise.</returns>
        public int GetDownloadPriority()
        {
            // A null name counts as empty and falls through to the default priority 5.
            string folderNameAllMaj = (this.folderName ?? "").ToLower().Trim();

            // Only an exact match on the inbox name gets priority 10; "inbox2" gets 5.
            if (folderNameAllMaj == "inbox" || folderNameAllMaj == "posteingang")
                return 10;

            if (folderNameAllMaj.Contains("deleted") || folderNameAllMaj.Contains("gelöscht") || folderNameAllMaj.Contains("trash") || folderNameAllMaj.Contains("müll") || folderNameAllMaj.Contains("papier"))
                return 0;
            return 5;
        }

        /// <summary>
        /// Sortbier-Eigenschaft im Treeview
        /// </summary>
        public string TreeSort
        {
            get;
            set;
        }

        /// <summary>
        /// Returns the sort key, so anything that displays a folder through ToString shows the "02"
        /// or "03" prefix.
        /// </summary>
        public override string ToString()
        {
            return TreeSort;
        }
    }
}
