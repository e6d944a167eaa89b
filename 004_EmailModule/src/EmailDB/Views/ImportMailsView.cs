/*
 * Imports .eml files from a folder on disk into the local mail store, and can also import from its
 * subfolders. On load the form fills the destination-folder list and the account combo. The import
 * button then either starts a BackgroundWorker with an ImportMailsWorkerArgument or, during a run,
 * asks it to cancel. On the worker thread each file gets a database record and a copy under a
 * GUID-based name, and progress goes to the progress bar. Folder names reach the status label
 * through an event passed back to the UI thread. On completion the controls are unlocked, the
 * count or error is shown, and UnreadRefreshNeded is raised.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using System.Collections.Generic;
using EmailModule.EmailDB.BLL;
using EmailModule.Res;
using System.IO;
using BLL;
using System.ComponentModel;
using StringDataEventArgs = BLL.ModuleBase.StringDataEventArgs;

namespace EmailModule.EmailDB.Views
{
    public partial class ImportMailsView : XtraForm
    {
        /// <summary>
        /// Set when a run starts and cleared when the worker completes; it decides whether the
        /// import button starts or cancels.
        /// </summary>
        private bool isImporting;
        /// <summary>
        /// Running total across all folders of one run. It is incremented on the worker thread,
        /// reset in startImport and shown on completion.
        /// </summary>
        private int imported;

        /// <summary>
        /// Raised after every finished run with a null sender, so listeners can recount unread
        /// mails.
        /// </summary>
        public event EventHandler UnreadRefreshNeded;
        /// <summary>
        /// Raised from the worker thread with the name of each folder as it is entered; the form
        /// subscribes to it on load.
        /// </summary>
        public event EventHandler<StringDataEventArgs> importFolderChanged;
        public ImportMailsView()
        {
            InitializeComponent();
        }

        private void btSelectFolder_Click(object sender, EventArgs e)
        {
            // Only an OK result copies the chosen path into the text box; cancelling leaves the
            // previous text.
            if (fbdImport.ShowDialog() == DialogResult.OK)
            {
                tbPath.Text = fbdImport.SelectedPath;
            }
        }

        private void ImportMailsView_Load(object sender, EventArgs e)
        {
            fillTargetFolders();
            fillTargetAccounts();
            this.importFolderChanged += new EventHandler<StringDataEventArgs>(ImportMailsView_importFolderChanged);
        }

        void ImportMailsView_importFolderChanged(object sender, StringDataEventArgs e)
        {
            // The event fires on the worker thread, so the call is repeated on the UI thread
            // before the label is changed.
            if (this.InvokeRequired)
            {
                this.Invoke(new EventHandler<StringDataEventArgs>(ImportMailsView_importFolderChanged), new object[] { sender, e });
                return;
            }
            lblMessage.Text = string.Format(Strings.IMPORT_CURRENTFOLDER, e.Data);
        }
        private void fillTargetFolders()
        {
            List<ComboObject> folderList = DataHandling.getLocalFolders();
            lbcDestinationFolder.DataSource = folderList;
        }
        private void fillTargetAccounts()
        {
            List<MailAccount> accountList = DataHandling.getAccountList();
            List<ComboObject> displayList = new List<ComboObject>();
            foreach (MailAccount acc in accountList)
            {
                // IMAP accounts are left out, so only the other accounts can be import targets.
                if (!acc.IsImap)
                {
                    displayList.Add(new ComboObject(acc.AccountId, acc.AccountName));
                }
            }
            //add imported
            displayList.Add(new ComboObject(EmailModule.EmailDB.BLL.Constants.ImportedAccountId, Strings.IMPORT_DONT_ASSIGN));
            // The extra entry with the imported-account id is always last, so the combo has at
            // least one item even when no account qualifies.
            comboAccount.DataSource = displayList;
        }

        private void btImport_Click(object sender, EventArgs e)
        {
            // The same button starts a run or cancels the running one, depending on isImporting.
            if (!isImporting)
            {
                startImport();
            }
            else
            {
                stopImport();
            }
        }

        private void stopImport()
        {
            // This only sets CancellationPending. The worker stops at its next check, so the file
            // being processed still finishes.
            this.importWorker.CancelAsync();
        }

        private void startImport()
        {
            // The source path comes from the folder dialog's last selection. An empty selection
            // stops here, before any control is locked.
            string path = fbdImport.SelectedPath;
            if (string.IsNullOrEmpty(path))
            {
                XtraMessageBox.Show(Strings.IMPORT_NOFOLDER, Strings.IMPORT_NOTPOSSIBLE, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            isImporting = true;
            imported = 0;
            btImport.Text = Strings.IMPORT_BUTTONTEXT_CANCEL;
            // Inputs stay locked for the whole run and are unlocked only in
            // importWorker_RunWorkerCompleted.
            btClose.Enabled = false;
            btSelectFolder.Enabled = false;
            comboAccount.Enabled = false;
            lbcDestinationFolder.Enabled = false;
            chkUnread.Enabled = false;
            chkSubfolders.Enabled = false;
            proGress.Visible = true;
            // The cast expects SelectedValue to be the bound ComboObject item, whose Id is then
            // taken.
            int folderId = ((ComboObject)lbcDestinationFolder.SelectedValue).Id;
            int accountId = ((ComboObject)comboAccount.SelectedValue).Id;
            bool withSubfolders = chkSubfolders.Checked;
            bool unread = chkUnread.Checked;
            importIt(folderId, accountId, path, withSubfolders, unread);

        }
        private void importIt(int folderId, int accountId, string sourcePath, bool withSubfolders, bool markAsUnread)
        {
            DirectoryInfo importDir = new DirectoryInfo(sourcePath);
            ImportMailsWorkerArgument arg = new ImportMailsWorkerArgument(folderId, accountId, importDir, withSubfolders, markAsUnread);
            // importWorker_DoWork unpacks this argument on a background thread and calls
            // importMailsFromFolder.
            importWorker.RunWorkerAsync(arg);

        }

        private void importWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            ImportMailsWorkerArgument arg = (ImportMailsWorkerArgument)e.Argument;
            
            importMailsFromFolder(arg.FolderId, arg.AccountId, arg.WithSubfolders, arg.MarkAsUnread, arg.SourceFolderInfo, e, sender as BackgroundWorker);
          
        }

        private void importMailsFromFolder(int targetFolderId, int targetAccountId, bool withSubfolders, bool markAsUnread, DirectoryInfo sourceDir, DoWorkEventArgs e, BackgroundWorker worker)
        {
            // Cancellation is checked on entry, after each file and after each subfolder, so a
            // cancelled run stops between files.
            if (worker.CancellationPending)
            {
                return;
            }
            if (importFolderChanged != null)
            {
                importFolderChanged(this, new StringDataEventArgs(sourceDir.Name));
            }
            MailAccount targetAccount = DataHandling.getAccountById(targetAccountId);
            string targetAccountFolder = "";
            // The imported-account entry stores files in the import data folder. Any other account
            // uses a folder named after its mail address under the mail data root.
            if (targetAccountId == EmailModule.EmailDB.BLL.Constants.ImportedAccountId)
            {
                DataHandling.getImportedAccountId();
                targetAccountFolder = EmailApp.Instance.MailDataImport;

            }
            else
            {
                targetAccountFolder = Path.Combine(EmailApp.Instance.MailDataRoot, targetAccount.MailAddress);
            }
            // This counts only the current folder's files, so the progress bar restarts for each
            // subfolder.
            int processed = 0;
            // Only .eml files directly in this directory are taken here; subdirectories are
            // handled below.
            string[] filenames = Directory.GetFiles(sourceDir.FullName, "*.eml");
            foreach (string filename in filenames)
            {
                // For account 7 a name looks like 7_<guid>.eml, so copies of source files with the
                // same name cannot collide.
                string targetFilename = string.Format("{0}_{1}.eml", targetAccountId, Guid.NewGuid());


                Email email = new Email();
                email.ReadFromfile(filename, targetFilename, targetAccountId, targetFolderId);
                email.Unread = markAsUnread;
                // The record is written before the file is copied. An exception from either ends
                // the worker and reaches the completion handler as e.Error.
                email.Create(EmailApp.Instance.DataAccess, false);

                string targetFilenameFull = Path.Combine(targetAccountFolder, targetFilename);

                File.Copy(filename, targetFilenameFull);

                processed++;
                imported++;

                // Percent of this folder's files done; with 3 files the values are 33, 67 and 100.
                // An empty folder never reaches this line.
                worker.ReportProgress(Convert.ToInt32(processed * (100.0 / filenames.Length)));
                if (worker.CancellationPending)
                {
                    break;
                }
            }
            if (withSubfolders)
            {
                // Each subfolder is imported depth-first into the same target folder and account,
                // so the source folder hierarchy is not kept.
                string[] subdirs = Directory.GetDirectories(sourceDir.FullName);
                foreach (string subdir in subdirs)
                {
                    DirectoryInfo subinfo = new DirectoryInfo(subdir);
                    importMailsFromFolder(targetFolderId, targetAccountId, withSubfolders, markAsUnread, subinfo, e, worker);
                    if (worker.CancellationPending)
                    {
                        return;
                    }
                }
            }

        }
        private void importWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            proGress.Position = e.ProgressPercentage;
        }

        private void importWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            btImport.Text = Strings.IMPORT_BUTTONTEXT;
            isImporting = false;
            // The count is shown first and is replaced by the error message if the worker threw. A
            // cancelled run reports the count it reached.
            lblMessage.Text = string.Format(Strings.IMPORT_FINISHED, imported);
            if (e.Error != null)
            {
                lblMessage.Text = e.Error.Message;
                XtraMessageBox.Show(e.Error.Message, Strings.IMPORT_NOTPOSSIBLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            btClose.Enabled = true;
            btSelectFolder.Enabled = true;
            comboAccount.Enabled = true;
            chkUnread.Enabled = true;
            chkSubfolders.Enabled = true;
            lbcDestinationFolder.Enabled = true;
            proGress.Visible = false;
            // The bar is hidden at 100, and the next run shows it there until the first progress
            // report.
            proGress.Position = 100;
            if (UnreadRefreshNeded != null)
            {
                UnreadRefreshNeded(null, EventArgs.Empty);
            }

        }
    }
    /// <summary>
    /// Carries the user's choices from the UI thread into importWorker_DoWork as the worker's
    /// single argument.
    /// </summary>
    internal class ImportMailsWorkerArgument
    {
        public ImportMailsWorkerArgument(int folderid, int accountid, DirectoryInfo sourcefolderinfo, Boolean withsubfolders, Boolean markasunread)
        {
            FolderId = folderid;
            AccountId = accountid;
            WithSubfolders = withsubfolders;
            MarkAsUnread = markasunread;
            SourceFolderInfo = sourcefolderinfo;

        }
        public int FolderId { get; set; }
        public int AccountId { get; set; }
        public Boolean WithSubfolders { get; set; }
        public Boolean MarkAsUnread { get; set; }
        public DirectoryInfo SourceFolderInfo { get; set; }
    }
}
