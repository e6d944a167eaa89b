/*
 * Lets the user name a new mail folder and pick where it goes, for either an IMAP account or the
 * local POP folders. ShowFolders copies the existing folder tree into empty directories under a
 * random temporary root, and the folderBrowser control shows that tree. The chosen directory path
 * plus the typed name is then turned back into a folder name that uses the account's delimiter.
 * ParentFolderId looks up the parent folder in DataHandling and caches it, and IsIncoming reads
 * that cached value. On OK, FormClosing runs validation and a duplicate-name check, and it keeps
 * the dialog open if either one fails.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors.DXErrorProvider;
using EmailModule.EmailDB.BLL;
using EmailModule.Res;
using Rebex.Mail;
using Rebex.Net;
using EmailModule.EmailDB.UserControls;

namespace EmailModule.EmailDB.Views
{
    public class NewFolderView : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Chooses the IMAP or local branch in ShowFolders and ParentFolderId; FolderName uses
        /// account.IsImap instead.
        /// </summary>
        private bool isImap = false;
        private MailAccount account = null;
        private MailFolder folder = null;
        /// <summary>
        /// Set only as a side effect of reading ParentFolderId; IsIncoming depends on it.
        /// </summary>
        private MailFolder parentfolder = null;

        /// <summary>
        /// A random directory name under the system temp path, unique to each dialog instance, that
        /// holds the mirrored folder tree.
        /// </summary>
        private string rootPath;

        public NewFolderView()
        {
        }

        public NewFolderView(MailAccount currentAccount, MailFolder currentFolder, bool imap)
        {
            isImap = imap;
            account = currentAccount;
            folder = currentFolder;
            rootPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            InitializeComponent();

            teFolderName.Focus();
        }

        public string FolderName
        {
            get
            {
                if (account.IsImap)
                {
                    return NewFolderPath.Substring(rootPath.Length + account.MailAddress.Length + 2).Replace("\\",delimiter);
                }
                else
                {
                    return NewFolderPath.Substring(rootPath.Length + 14).Replace("\\", delimiter);
                }
            }
        }

        public string DisplayName
        {
            get
            {
                return teFolderName.Text;
            }
        }

        /// <summary>
        /// Takes the part of FolderName before the last delimiter as the parent name, so
        /// "Inbox/New" gives "Inbox". A top-level name such as "New" falls back to the account
        /// address for IMAP or "localfolders" otherwise. Returns -1 when no such folder is found.
        /// </summary>
        public int ParentFolderId
        {
            get
            {
                string parentfolderName = FolderName;
                int i = parentfolderName.LastIndexOf(delimiter);
                if (i > 0)
                    parentfolderName = parentfolderName.Substring(0, i);
                else
                    parentfolderName = isImap ? account.MailAddress : "localfolders";

                if (isImap)
                {
                    parentfolder = DataHandling.getFolderByName(parentfolderName, account.AccountId);
                    if (parentfolder != null) return parentfolder.FolderID;
                }
                else
                {
                    parentfolder = DataHandling.getLocalPopFolder(parentfolderName);
                    if (parentfolder != null) return parentfolder.FolderID;
                }

                return -1;
            }
        }

        /// <summary>
        /// Defaults to true until ParentFolderId has been read and has found a parent.
        /// </summary>
        public bool IsIncoming
        {
            get
            {
                return parentfolder == null ? true : parentfolder.IsIncoming;
            }
        }

        private string NewFolderPath
        {
            get { return Path.Combine(folderBrowser.SelectedFolderPath, teFolderName.Text); }
        }

        /// <summary>
        /// Falls back to "/" when the account has no IMAP delimiter stored.
        /// </summary>
        private string delimiter
        {
            get
            {
                if (string.IsNullOrEmpty(account.ImapDelimiter))
                    return "/";
                else
                    return account.ImapDelimiter;
            }
        }


        /// <summary>
        /// OK stays disabled while the name box is empty, so the dialog cannot close with OK on a
        /// blank name.
        /// </summary>
        private void teFolderName_EditValueChanged(object sender, EventArgs e)
        {
            DevExpress.XtraEditors.TextEdit ed = (sender as DevExpress.XtraEditors.TextEdit);

            if (!string.IsNullOrEmpty(ed.Text))
                btOK.Enabled = true;
            else
                btOK.Enabled = false;
        }

        /// <summary>
        /// Must be called before the dialog is used, because it fills folderBrowser and needs a
        /// non-null current folder to propose as the selection. The IMAP connection is disposed
        /// once the folder list has been read.
        /// </summary>
        public void ShowFolders()
        {

            if (isImap)
            {
                using (Imap Imap = EmailApp.GetImap(this.account))
                {
                    string tempPath = createTemporaryImapFolders(Imap);
                    string selected = Path.Combine(tempPath, this.account.MailAddress, this.folder.FolderName.Replace(delimiter, "\\"));

                    folderBrowser.ProposedPath = folder.FolderName;
                    folderBrowser.InitData(tempPath);
                }
            }
            else
            {
                string tempPath = CreateTemporaryLocalFolders();
                folderBrowser.ProposedPath = folder.FolderName;
                folderBrowser.InitData(tempPath);
            }
        }

        /// <summary>
        /// Creates one directory per server folder, with delimiter segments turned into nested
        /// directories; CreateDirectory also builds any missing intermediate levels. Returns
        /// rootPath rather than the account directory, so the account appears as the top node.
        /// </summary>
        private string createTemporaryImapFolders(Imap Imap)
        {
            string accountPath = Path.Combine(rootPath, this.account.MailAddress);
            string folderPath = string.Empty;

            ImapFolderCollection fColl = EmailModule.Utility.safeGetImapFolderColliction(Imap);
            foreach (Rebex.Net.ImapFolder f in fColl)
            {
                folderPath = Path.Combine(accountPath, f.Name.Replace(delimiter, "\\"));

                if (!Directory.Exists(folderPath))
                    Directory.CreateDirectory(folderPath);
            }

            return rootPath;
        }
        /// <summary>
        /// The "localfolders" directory is created even when there are no local folders. IMAP
        /// entries and the "localfolders" entry itself are skipped, and local names are split on a
        /// fixed '/'.
        /// </summary>
        private string CreateTemporaryLocalFolders()
        {
            string accountPath = Path.Combine(rootPath, "localfolders");
            string folderPath = string.Empty;

            if (!Directory.Exists(accountPath))
                Directory.CreateDirectory(accountPath);

            List<MailFolder> folders = DataHandling.getAllFolders(false);
            foreach (MailFolder f in folders)
            {
                if (!f.IsImap && f.FolderName != "localfolders")
                {
                    folderPath = Path.Combine(accountPath, f.FolderName.Replace('/', '\\'));

                    if (!Directory.Exists(folderPath))
                        Directory.CreateDirectory(folderPath);
                }
            }

            return rootPath;
        }

        private string relativePath
        {
            get { return NewFolderPath.Substring(rootPath.Length + 1); }
        }

        private void NewFolderView_Load(object sender, System.EventArgs e)
        {
            this.setValidationRule();
        }

        /// <summary>
        /// Attached at Load so that dxValidationProvider.Validate in FormClosing has a rule to
        /// check.
        /// </summary>
        private void setValidationRule()
        {
            FolderNameValidationRule rule = new FolderNameValidationRule();
            rule.ErrorText = string.Format(Strings.VAL_INVALIDFOLDERNAME, ValidationRuleHelper.InvalidCharMessage);
            rule.ErrorType = ErrorType.Critical;
            dxValidationProvider.SetValidationRule(teFolderName, rule);
        }

        /// <summary>
        /// Cancelling the close keeps the dialog open, so the caller only gets DialogResult.OK once
        /// the name is valid and not already in use.
        /// </summary>
        private void NewFolderView_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.DialogResult == System.Windows.Forms.DialogResult.OK)
            {
                if (dxValidationProvider.Validate() == false)
                {
                    e.Cancel = true;
                    return;
                }

                if (DataHandling.SubfolderExists(FolderName))
                {
                    // show error
                    DevExpress.XtraEditors.XtraMessageBox.Show(Strings.CREATEFOLDER_EXISTS, Constants.ProgramName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    e.Cancel = true;
                }
            }
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewFolderView));
            this.btCancel = new DevExpress.XtraEditors.SimpleButton();
            this.btOK = new DevExpress.XtraEditors.SimpleButton();
            this.teFolderName = new DevExpress.XtraEditors.TextEdit();
            this.lblName = new DevExpress.XtraEditors.LabelControl();
            this.lblFolder = new DevExpress.XtraEditors.LabelControl();
            this.dxValidationProvider = new DevExpress.XtraEditors.DXErrorProvider.DXValidationProvider(this.components);
            this.folderBrowser = new EmailModule.EmailDB.UserControls.folderBrowser();
            ((System.ComponentModel.ISupportInitialize)(this.teFolderName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dxValidationProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // btCancel
            // 
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btCancel, "btCancel");
            this.btCancel.Name = "btCancel";
            // 
            // btOK
            // 
            this.btOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btOK, "btOK");
            this.btOK.Name = "btOK";
            // 
            // teFolderName
            // 
            resources.ApplyResources(this.teFolderName, "teFolderName");
            this.teFolderName.Name = "teFolderName";
            this.teFolderName.EditValueChanged += new System.EventHandler(this.teFolderName_EditValueChanged);
            // 
            // lblName
            // 
            resources.ApplyResources(this.lblName, "lblName");
            this.lblName.Name = "lblName";
            // 
            // lblFolder
            // 
            resources.ApplyResources(this.lblFolder, "lblFolder");
            this.lblFolder.Name = "lblFolder";
            // 
            // folderBrowser
            // 
            resources.ApplyResources(this.folderBrowser, "folderBrowser");
            this.folderBrowser.Name = "folderBrowser";
            this.folderBrowser.ProposedPath = "";
            // 
            // NewFolderView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.folderBrowser);
            this.Controls.Add(this.lblFolder);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.teFolderName);
            this.Controls.Add(this.btOK);
            this.Controls.Add(this.btCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "NewFolderView";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.NewFolderView_FormClosing);
            this.Load += new System.EventHandler(this.NewFolderView_Load);
            ((System.ComponentModel.ISupportInitialize)(this.teFolderName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dxValidationProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private DevExpress.XtraEditors.SimpleButton btCancel;
        private DevExpress.XtraEditors.SimpleButton btOK;
        private DevExpress.XtraEditors.TextEdit teFolderName;
        private DevExpress.XtraEditors.LabelControl lblName;
        private DevExpress.XtraEditors.LabelControl lblFolder;
        private folderBrowser folderBrowser;
        private DevExpress.XtraEditors.DXErrorProvider.DXValidationProvider dxValidationProvider;

        #endregion
    }
}
