#region

using System;
using System.IO;
using System.Windows.Forms;
using BLL.Trace;
using DevExpress.XtraEditors;
using Rebex.Net;

#endregion

namespace EmailModule.EmailDB.Views
{
    /// <summary>
    ///     Summary description for SelectImapFolder.
    /// </summary>
    public partial class SelectImapFolderView : XtraForm
    {
        private string delimiter = ".";
        private Imap imap;
        private proposedPathType proposedType;
        private string proposedPath = "";
        private string rootpath;

        public SelectImapFolderView() : base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// rootPtah is passed to the folder browser on each ShowFolders call, and type picks the
        /// caption text.
        /// </summary>
        public SelectImapFolderView(proposedPathType type, Imap imap, string rootPtah) : base()
        {
            this.proposedType = type;
            this.imap = imap;
            this.rootpath = rootPtah;
            this.InitializeComponent();
            this.lblCaption.Text = this.Caption;
        }

        /// <summary>
        ///     will fetch the folders for the selected user
        /// </summary>
        public void ShowFolders()
        {
            this.ifbAccount.ProposedPath = this.proposedPath;
            this.ifbAccount.InitData(this.rootpath);
        }

        /// <summary>
        ///     will set or fetch the selected Path
        /// </summary>
        public string ProposedPath
        {
            get { return this.proposedPath; }
            set { this.proposedPath = value; }
        }

        /// <summary>
        ///     will set or fetch the folder delimiter
        /// </summary>
        public string Delimiter
        {
            get { return this.delimiter; }
            set { this.delimiter = value; }
        }

        private string Caption
        {
            get {
                switch (this.proposedType)
                {
                    case proposedPathType.draft:
                        return Res.Strings.CREATEIMAPFOLDER_SELECT_DRAFT;
                    case proposedPathType.sent:
                        return Res.Strings.CREATEIMAPFOLDER_SELECT_SENT;
                    case proposedPathType.trash:
                        return Res.Strings.CREATEIMAPFOLDER_SELECT_TRASH;
                    case proposedPathType.inbox:
                        return Res.Strings.CREATEIMAPFOLDER_SELECT_INBOX;
                    default:
                        // An undefined type value gives an empty caption.
                        return "";
                }
            }
        }

        /// <summary>
        ///     will return the selected Folder
        /// </summary>
        public string SelectedFolder
        {
            get {
                var path = this.ifbAccount.SelectedFolderPath;
                return path;
            }
        }

        /// <summary>
        /// Drops everything up to the first "@" and then up to the first backslash after it, so
        /// "x@host\Inbox\Sub" gives "Inbox\Sub"; a / (the path under Mono) counts as a backslash, so
        /// "x@host/Inbox/Sub" gives "Inbox\Sub" too. If either character is missing, IndexOf
        /// returns -1 and that step keeps the whole string.
        /// </summary>
        internal static string stripImapFolderName(string fullpath)
        {
            var atpos = fullpath.IndexOf("@");
            var retValue = fullpath.Substring(atpos + 1).Replace('/', '\\');
            var slashpos = retValue.IndexOf("\\");
            retValue = retValue.Substring(slashpos + 1);
            return retValue;
        }

        /// <summary>
        ///     Handling a New selected folder
        /// </summary>
        private void btNewFolder_Click(object sender, EventArgs e) {
            try{
                var createFolder = new CreateNewImapFolderView();
                if (createFolder.ShowDialog() == DialogResult.OK) {
                    // The new name is joined under the folder selected in the tree, so a folder
                    // must be selected before the name is combined.
                    var newFolderName = Path.Combine(this.ifbAccount.SelectedFolderPath, createFolder.NewFolderName);
                    var imapFolder = stripImapFolderName(newFolderName);
                    // The wait cursor covers the server round trip, and the finally block restores
                    // it on every path, including exceptions.
                    this.Cursor = Cursors.WaitCursor;
                    string message;
                    var folderAllowed = this.checkFolderAllowed(imapFolder, out message);
                    if (folderAllowed) {
                        // The local folder is created only after the server accepted the name, so
                        // the tree never shows a folder the server would refuse.
                        Directory.CreateDirectory(newFolderName);
                        // Setting the proposed path before ShowFolders lets the reloaded tree
                        // select the folder just added.
                        this.proposedPath = newFolderName;
                        this.ShowFolders();
                    } else {
                        this.Cursor = Cursors.Default;
                        XtraMessageBox.Show(this, message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
            }
            catch(Exception ex){
                Tracer.Instance.WriteLine("EmailModule::SelectImapFolderView::NewFolderClick::EX: " + ex.ToString(), Tracer.MessageTypes.ERROR);
            }
            finally{
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        ///     checking if a folder is allowed
        /// </summary>
        private bool checkFolderAllowed(string newFolderName, out string message) {
            message = "";
            var retValue = true;
            // The local path uses backslashes, but the server expects its own hierarchy delimiter,
            // so "Inbox\Sub" becomes "Inbox.Sub" with the default ".".
            var testFolderName = newFolderName.Replace("\\", this.delimiter);
            try{
                // The folder is created on the server and deleted again at once, so success proves
                // the name may be created without leaving a folder behind. If DeleteFolder fails,
                // the test folder stays on the server and false is still returned.
                this.imap.CreateFolder(testFolderName);
                this.imap.DeleteFolder(testFolderName);
            }
            catch (ImapException ex){
                message = ex.Message;
                retValue = false;
            }
            catch (Exception ex) {
                message = ex.Message;
                retValue = false;
            }
            return retValue;
        }

        /// <summary>
        ///     Enum for the different folder purposes
        /// </summary>
        public enum proposedPathType : int
        {
            draft = 0,
            sent = 1,
            trash = 2,
            inbox = 3
        }
    }
}
