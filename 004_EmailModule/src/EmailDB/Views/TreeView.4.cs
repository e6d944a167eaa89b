using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraRichEdit;
using DevExpress.XtraGrid;
using DevExpress.XtraPrinting;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;


using EmailModule.EmailDB.BLL;

using Rebex.Mail;
using Rebex.Mime;
using Rebex.Net;
using Rebex.Mime.Headers;
using System.IO;

using BLL;
using BLL.Trace;
using FirebirdSql.Data.FirebirdClient;
using System.Xml.Serialization;
using System.IO.Compression;
using EmailModule.Networking;
using Ionic.Zip;
using EmailModule.EmailDB.Utility;

namespace EmailModule.EmailDB.Views
{
    public partial class TreeView : XtraUserControl, IEmailModuleView
    {
        #region Event Handlers
        /// <summary>
        /// Runs after the compose form sends a mail. For a reply or forward of an existing mail
        /// (OriginalMailId &gt; 0), it records the action on the original: status 2 for a reply or
        /// reply-all, 3 for a forward. Then it triggers the sender and refreshes the list.
        /// </summary>
        void newMail_SentMail(object sender, SentMailEventArgs e)
        {
            try
            {
                // Server-side folders also need the server flags updated. That happens only for
                // replies. A forward only changes the local status.
                if (e.IsImap &&
                    e.OriginalMailId > 0)
                {
                    if (e.Action == MailDetail.Actions.Reply ||
                        e.Action == MailDetail.Actions.ReplyAll)
                    {
                        // The original is loaded again by id, because its server id and folder
                        // name are needed to address it on the server.
                        Email originalMail = DataHandling.getEmailById(e.OriginalMailId);
                        MailFolder originalFolder = DataHandling.getFolderById(originalMail.FolderId);

                        ImapMessageSet set = new ImapMessageSet();
                        set.Add(originalMail.EmailIdServer);
                        using (Rebex.Net.Imap conn = ImapPool.Instance.GetConnection(originalMail.AccountId))
                        {
                            // SetMessageFlags works on the selected folder, so the folder must be
                            // selected before the flags are set.
                            conn.SelectFolder(originalFolder.FolderName);
                            // Answered and Seen are added, not replaced, so flags already on the
                            // message are kept.
                            conn.SetMessageFlags(set,
                                                 ImapFlagAction.Add,
                                                 ImapMessageFlags.Answered);
                            conn.SetMessageFlags(set,
                                                 ImapFlagAction.Add,
                                                 ImapMessageFlags.Seen);
                            // The local status is written only after both server calls return. If
                            // either call throws, the database keeps the old status and the catch
                            // below logs the error.
                            MailCentral.Instance.SetStatus_DB(e.OriginalMailId, 2, 0);
                        }
                    }
                    if (e.Action == MailDetail.Actions.Forward)
                    {
                        MailCentral.Instance.SetStatus_DB(e.OriginalMailId, 3, 0);
                    }
                }
                else if (e.OriginalMailId > 0)
                {
                    if (e.Action == MailDetail.Actions.Reply ||
                        e.Action == MailDetail.Actions.ReplyAll ||
                        e.Action == MailDetail.Actions.Forward)
                    {
                        int status;
                        // Same status codes as the server-side branch: 3 for forward, 2 for reply
                        // and reply-all.
                        if (e.Action == MailDetail.Actions.Forward) status = 3;
                        else status = 2;
                        MailCentral.Instance.SetStatus_DB(e.OriginalMailId, status, 0);
                    }
                }
                // Runs for every sent mail, including new mails with no original, so the sender is
                // always triggered once the status work is done.
                EmailApp.Instance.MailSender.Send();

            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmailModule::TreeView::SentMail_EventHandler::" + ex.ToString(), Tracer.MessageTypes.Error);
            }
            finally
            {
                // The refresh rebuilds the grid rows. The top row index is saved before it and
                // restored after it so the visible scroll position stays where it was. This runs
                // even when the code above throws.
                int focusedIndex = this.CurrentGridView.TopRowIndex;
                RefreshDataSource(true);
                RefreshList();
                // Restore focused index;
                this.CurrentGridView.TopRowIndex = focusedIndex;
            }
        }

        public void NewMail_Click(bool newMergeMail)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                ShowMailForm(newMergeMail);
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmailModule::TreeView::NewMail_Click: " + ex.ToString(), Tracer.MessageTypes.Error);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        public void ReplyMail_Click()
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                // The compose form opens first. The focused mail is then marked as read in the
                // grid row and in the database. Passing false to SetReadStatus_DB here means "not
                // unread".
                ShowMailForm(MailDetail.Actions.Reply);
                // The grid row is updated directly so it shows as read at once, without waiting
                // for a reload.
                this.FocusedRow["UNREAD"] = "0";
                MailCentral.Instance.SetReadStatus_DB(FocusedEmail.AccountId, FocusedEmail.FolderId, FocusedEmail.EmailId, false);
                RefreshList();
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmailModule::TreeView::Reply_Click: " + ex.ToString(), Tracer.MessageTypes.Error);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }
        public void ReplyAll_Click()
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                ShowMailForm(MailDetail.Actions.ReplyAll);
                this.FocusedRow["UNREAD"] = "0";
                MailCentral.Instance.SetReadStatus_DB(FocusedEmail.AccountId, FocusedEmail.FolderId, FocusedEmail.EmailId, false);
                RefreshList();
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmailModule::TreeView::ReplyAll_Click: " + ex.ToString(), Tracer.MessageTypes.Error);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }
        public void ForwardMail_Click()
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                ShowMailForm(MailDetail.Actions.Forward);
                this.FocusedRow["UNREAD"] = "0";
                MailCentral.Instance.SetReadStatus_DB(FocusedEmail.AccountId, FocusedEmail.FolderId, FocusedEmail.EmailId, false);
                RefreshList();
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmailModule::TreeView::Forward_Click: " + ex.ToString(), Tracer.MessageTypes.Error);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        public void SaveMail_EML_Click()
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                saveSelectedMail_EML();
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmailModule::TreeView::SaveEMLClick: " + ex.ToString(), Tracer.MessageTypes.Error);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }
        public void SaveMail_HTML_Click()
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                saveSelectedMail_HTML();
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmailModule::TreeView::SaveHTMLClick: " + ex.ToString(), Tracer.MessageTypes.Error);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        public void Delete_Click()
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                deleteMails();
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmailModule::TreeView::DeleteClick: " + ex.ToString(), Tracer.MessageTypes.Error);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        public void Restore_Click()
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                RestoreDeleted();
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmailModule::TreeView::Restore_Click: " + ex.ToString(), Tracer.MessageTypes.Error);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        public void ClearTrash_Click()
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                clearTrash();
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmailModule::TreeView::ClearTrash_Click: " + ex.ToString(), Tracer.MessageTypes.Error);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        public void ManageRules_Click()
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                openRulesDialog();
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmailModule::TreeView::ManageRules_Click: " + ex.ToString(), Tracer.MessageTypes.Error);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        public void OutlookImport_Click()
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                importFromOutlook();
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmailModule::TreeView::OutlookImport_Click: " + ex.ToString(), Tracer.MessageTypes.Error);
            }
            finally
            {
                this.Cursor = Cursors.Default;
                // The import may have added unread mails, so listeners are told to recount. This
                // runs in finally, so it also happens after a failed or partial import.
                FireUnreadRefreshNeeded(); // Refresh needed in ReadingMails
            }
        }

        public void EmlImport_Click()
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                importFromEml();
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmailModule::TreeView::EmlImport_Click: " + ex.ToString(), Tracer.MessageTypes.Error);
            }
            finally
            {
                this.Cursor = Cursors.Default;
                FireUnreadRefreshNeeded(); // Refresh needed in ReadingMails
            }
        }
        #endregion

        #region Basic functions
        /// <summary>
        /// In the SetReadStatus calls below, the bool is the unread flag: false marks as read, true
        /// marks as unread.
        /// </summary>
        private void MarkAsRead()
        {
            MailCentral.Instance.SetReadStatus(SelectedRows, false);
        }

        private void MarkAsRead(Email mail)
        {
            MailCentral.Instance.SetReadStatus(mail, false);
            return;
        }

        private void MarkAsUnRead(Email mail)
        {
            MailCentral.Instance.SetReadStatus(mail, true);
        }
        private void MarkAsRead(DataRowView currentRow)
        {
            MailCentral.Instance.SetReadStatus(MCEmail.FromDataRowView(currentRow), false);
        }


        private void MarkAsUnread()
        {
            MailCentral.Instance.SetReadStatus(SelectedRows, true);
            this.timer.Stop();

        }
        #endregion

        #region Save Mail function

        private void saveSelectedMail_EML()
        {
            // A null or empty selection does nothing. Exactly one selected mail opens a file
            // dialog; more than one opens a folder dialog.
            if (SelectedRows == null) return;
            if (SelectedRows.Count < 1) return;

            if (SelectedRows.Count == 1)
                saveSingleMail_EML();
            else
                saveMultipleMails_EML();
        }

        private void saveSelectedMail_HTML()
        {
            if (SelectedRows == null) return;
            if (SelectedRows.Count < 1) return;

            if (SelectedRows.Count == 1)
                saveSingleMail_HTML();
            else
                saveMultipleMails_HTML();
        }

        private void saveSingleMail_EML()
        {
            if (this.FocusedEmail == null) return;

            Email currentMail = this.FocusedEmail;
            MailMessage mailMsg = new MailMessage();
            // NoHeaderChecking lets stored or downloaded messages with malformed headers load and
            // save without the header validation error.
            mailMsg.Options |= MimeOptions.NoHeaderChecking;

            MailAccount account = CommonViewFunctions.GetCurrentAccount(currentMail.AccountId);
            MailFolder folder = DataHandling.getFolderById(currentMail.FolderId);
            string accountPath = EmailApp.Instance.getAccountPath(account.AccountId);
            string mail_fullpath = Path.Combine(accountPath, currentMail.Filename);

            // For a server-side account, the locally cached file is used when it exists. Otherwise
            // the message is downloaded by its server id from its folder.
            if (account.IsImap)
            {

                if (File.Exists(mail_fullpath))
                    mailMsg.Load(mail_fullpath);
                else
                {
                    using (Rebex.Net.Imap conn = ImapPool.Instance.GetConnection(account))
                    {
                        conn.SelectFolder(folder.FolderName);
                        mailMsg = conn.GetMailMessage(currentMail.EmailIdServer);
                    }
                }
            }
            else
            {
                // A local mail that is not under the account path is looked up in the import
                // folder instead. If it is in neither place, Load throws and the click handler
                // logs the error.
                if (!File.Exists(mail_fullpath))
                    mail_fullpath = Path.Combine(EmailApp.Instance.MailDataLocalFolders, Res.Strings.IMPORT_FOLDER_NAME, currentMail.Filename);
                mailMsg.Load(mail_fullpath);
            }

            // The file name comes from the subject, made safe for the file system, with ".eml"
            // appended.
            string filename = EmailModule.Utility.makeSafeFileName(mailMsg.Subject ) + ".eml";

            this.sfdSaveMail.FileName = filename;
            this.sfdSaveMail.Filter = Res.Strings.SAVEFILEDIALOG_FILTER;
            DialogResult result = this.sfdSaveMail.ShowDialog();
            if (result == DialogResult.OK)
            {
                mailMsg.Save(this.sfdSaveMail.FileName);
            }
        }

        private void saveSingleMail_HTML()
        {
            if (this.FocusedEmail == null) return;

            Email currentMail = this.FocusedEmail;
            MailMessage mailMsg = new MailMessage();
            mailMsg.Options |= MimeOptions.NoHeaderChecking;

            MailAccount account = CommonViewFunctions.GetCurrentAccount(currentMail.AccountId);
            MailFolder folder = DataHandling.getFolderById(currentMail.FolderId);
            string accountPath = EmailApp.Instance.getAccountPath(account.AccountId);
            string mail_fullpath = Path.Combine(accountPath, currentMail.Filename);

            if (account.IsImap)
            {

                if (File.Exists(mail_fullpath))
                    mailMsg.Load(mail_fullpath);
                else
                {
                    using (Rebex.Net.Imap conn = ImapPool.Instance.GetConnection(account))
                    {
                        conn.SelectFolder(folder.FolderName);
                        mailMsg = conn.GetMailMessage(currentMail.EmailIdServer);
                    }
                }
            }
            else
            {
                if (!File.Exists(mail_fullpath))
                    mail_fullpath = Path.Combine(EmailApp.Instance.MailDataLocalFolders, Res.Strings.IMPORT_FOLDER_NAME, currentMail.Filename);
                mailMsg.Load(mail_fullpath);
            }

            string filename = EmailModule.Utility.makeSafeFileName(mailMsg.Subject) + ".html";

            this.sfdSaveMail.FileName = filename;
            this.sfdSaveMail.Filter = Res.Strings.SAVEFILEDIALOG_FILTER_HTML;
            DialogResult result = this.sfdSaveMail.ShowDialog();
            if (result == DialogResult.OK)
            {
                //Save the html and attachments to a folder
                string saveFolderPath = Path.GetDirectoryName(this.sfdSaveMail.FileName);
                // The attachments and the html file are written next to the file the user chose.
                CommonViewFunctions.SaveMailMessage_HTML(saveFolderPath, this.sfdSaveMail.FileName, mailMsg);
            }
        }

        private void saveMultipleMails_EML()
        {
            DialogResult result = this.fbdSaveMails.ShowDialog();
            if (result != DialogResult.OK) return;

            // Mails are grouped by account, then by folder. This way each account opens one server
            // connection and each folder is selected once, not once per mail.
            Dictionary<int, List<DataRowView>> accountMailDict = CommonViewFunctions.SortSelectedMailsByAccountRow(SelectedRows);
            string folderPath = this.fbdSaveMails.SelectedPath;

            string mail_fullpath, accountPath;
            MailMessage mailMsg = new MailMessage();

            foreach (int accountId in accountMailDict.Keys)
            {
                MailAccount account = CommonViewFunctions.GetCurrentAccount(accountId);
                List<DataRowView> mailList = accountMailDict[accountId];
                accountPath = EmailApp.Instance.getAccountPath(accountId);

                mailMsg = new MailMessage();
                Dictionary<int, List<DataRowView>> folderMailDict = CommonViewFunctions.SortSelectedMailsByFolderRow(mailList);
                
                if (account.IsImap)
                {
                    using (Rebex.Net.Imap conn = ImapPool.Instance.GetConnection(account))
                    {
                        foreach (int folderId in folderMailDict.Keys)
                        {
                            MailFolder folder = DataHandling.getFolderById(folderId);
                            conn.SelectFolder(folder.FolderName);
                            List<DataRowView> mails = folderMailDict[folderId];
                            foreach (DataRowView mail in mails)
                            {
                                string filename = (string) mail["FILENAME"];
                                mail_fullpath = Path.Combine(accountPath, filename);
                                // A cached local copy is preferred, so only mails without one are
                                // downloaded.
                                if (File.Exists(mail_fullpath))
                                    mailMsg.Load(mail_fullpath);
                                else
                                    mailMsg = conn.GetMailMessage((string)mail["EMAILIDSERVER"]);

                                // Each message is written into the chosen folder. The file name is
                                // left to SaveMailMessage_EML.
                                CommonViewFunctions.SaveMailMessage_EML(mailMsg, this.fbdSaveMails.SelectedPath);
                            }
                        }
                    }
                }
                else
                {
                    foreach (int folderId in folderMailDict.Keys)
                    {
                        List<DataRowView> mails = folderMailDict[folderId];
                        foreach (DataRowView mail in mails)
                        {
                            string filename = (string)mail["FILENAME"];

                            mail_fullpath = Path.Combine(accountPath, filename);
                            if (!File.Exists(mail_fullpath))
                                mail_fullpath = Path.Combine(EmailApp.Instance.MailDataLocalFolders, Res.Strings.IMPORT_FOLDER_NAME, filename);
                            mailMsg.Load(mail_fullpath);

                            CommonViewFunctions.SaveMailMessage_EML(mailMsg, this.fbdSaveMails.SelectedPath);
                        }
                    }
                }
                

            }
        }

        private void saveMultipleMails_HTML()
        {
            DialogResult result = this.fbdSaveMails.ShowDialog();
            if (result != DialogResult.OK) return;

            Dictionary<int, List<DataRowView>> accountMailDict = CommonViewFunctions.SortSelectedMailsByAccountRow(SelectedRows);
            string folderPath = this.fbdSaveMails.SelectedPath;

            string mail_fullpath, accountPath;
            MailMessage mailMsg = new MailMessage();

            foreach (int accountId in accountMailDict.Keys)
            {
                MailAccount account = CommonViewFunctions.GetCurrentAccount(accountId);
                List<DataRowView> mailList = accountMailDict[accountId];
                accountPath = EmailApp.Instance.getAccountPath(accountId);

                mailMsg = new MailMessage();
                Dictionary<int, List<DataRowView>> folderMailDict = CommonViewFunctions.SortSelectedMailsByFolderRow(mailList);

                if (account.IsImap)
                {
                    using (Rebex.Net.Imap conn = ImapPool.Instance.GetConnection(account))
                    {
                        foreach (int folderId in folderMailDict.Keys)
                        {
                            MailFolder folder = DataHandling.getFolderById(folderId);
                            conn.SelectFolder(folder.FolderName);
                            List<DataRowView> mails = folderMailDict[folderId];
                            foreach (DataRowView mail in mails)
                            {
                                string filename = (string)mail["FILENAME"];
                                mail_fullpath = Path.Combine(accountPath, filename);
                                if (File.Exists(mail_fullpath))
                                    mailMsg.Load(mail_fullpath);
                                else
                                    mailMsg = conn.GetMailMessage((string)mail["EMAILIDSERVER"]);
                                CommonViewFunctions.SaveMailMessage_HTML(this.fbdSaveMails.SelectedPath, mailMsg);
                            }
                        }
                    }
                }
                else
                {
                    foreach (int folderId in folderMailDict.Keys)
                    {
                        List<DataRowView> mails = folderMailDict[folderId];
                        foreach (DataRowView mail in mails)
                        {
                            string filename = (string)mail["FILENAME"];

                            mail_fullpath = Path.Combine(accountPath, filename);
                            if (!File.Exists(mail_fullpath))
                                mail_fullpath = Path.Combine(EmailApp.Instance.MailDataLocalFolders, Res.Strings.IMPORT_FOLDER_NAME, filename);
                            mailMsg.Load(mail_fullpath);
                            CommonViewFunctions.SaveMailMessage_HTML(this.fbdSaveMails.SelectedPath, mailMsg);
                        }
                    }
                }


            }
        }

        #endregion

        #region move mails
        /// <summary>
        /// Moves the selected mails from the current folder to the target. Moving onto the same
        /// folder, or between a server-side and a local folder, returns without doing anything.
        /// </summary>
        private void moveMails(int targetFolderId)
        {
            bool removeRows = true;
            bool selectedMailsAreImap = false;

            int sourceFolderId = CurrentFolderId;

            //do not copy to itself
            if (sourceFolderId == targetFolderId) return; 

            MailFolder sourceFolder = DataHandling.getFolderById(sourceFolderId);
            MailFolder targetFolder = DataHandling.getFolderById(targetFolderId);

            // A null source folder, such as the search view, counts as local.
            if (sourceFolder != null)
                selectedMailsAreImap = sourceFolder.IsImap;

            // Mails can only move between two server-side folders or two local folders. Any mixed
            // move is dropped at this point.
            bool moveImap = (targetFolder.IsImap == selectedMailsAreImap);
            if (!moveImap) return;
            

            //If this is an imap folder, move the mails on the server
            if (selectedMailsAreImap )
            {
                moveImapMailsToFolder(sourceFolder, targetFolder);
                
            }
            else
            {
                // Local moves depend on the source. Leaving the trash passes true to
                // MovePopMailsToFolder, and the search folder (-98) uses the virtual-mail move.
                MailFolder.MailFolderType sourceFolderType = folderTypedict[CurrentFolderId];
                if ( sourceFolderType == MailFolder.MailFolderType.trash) // Moving out of trash
                    CommonViewFunctions.MovePopMailsToFolder(sourceFolderId, targetFolderId, true, SelectedRows);
                else if (CurrentFolderId == -98)
                {
                    // The search view lists mails from many folders, so its rows are reloaded
                    // rather than removed.
                    removeRows = false; // search folder-- no need to delete rows
                    CommonViewFunctions.MoveVirtualMailsToFolder(targetFolderId, SelectedRows);
                }
                else
                    CommonViewFunctions.MovePopMailsToFolder(sourceFolderId, targetFolderId, false, SelectedRows);
		
            }
            
			//remove
			if (removeRows)
			{
				// Only the selected rows leave the grid. Wrapping the delete in
				// Begin/EndDataUpdate makes the grid redraw once.
				this.CurrentGridView.BeginDataUpdate();

				this.CurrentGridView.DeleteSelectedRows();

				this.CurrentGridView.EndDataUpdate();
			}
			else
			{
				this.RefreshDataSource(true);
			}
            
            // Unread counts of both folders may have changed.
            FireUnreadRefreshNeeded();
        }

        private void moveImapMailsToFolder(MailFolder sourceFolder, MailFolder targetFolder)
        {
            if (SelectedRows == null) return;
            if (SelectedRows.Count < 1) return;

            // The account is taken from the first selected row. Mails from a single source folder
            // share one account.
            int accountId = (int)(SelectedRows[0]["ACCOUNTID"]);
            MailAccount account = DataHandling.getAccountById(accountId);

            // The server move runs before the database move. If the server call throws, the local
            // records stay in the source folder.
            ImapHandler.MoveMails(sourceFolder, targetFolder, SelectedRows, account, true);
            DataHandling.MoveMails(sourceFolder.FolderID, targetFolder.FolderID, SelectedRows);

            List<MailFolder> foldersToRefresh = new List<MailFolder>();
            foldersToRefresh.Add(targetFolder);

            ImapWorkerArgu workerArgu = new ImapWorkerArgu(account, foldersToRefresh);
            // Only the target folder is re-synced, in the background, to pick up the moved mails'
            // new server ids. If the worker is already running, this request is not queued and is
            // dropped.
            if (!ImapWorker.IsBusy)
                ImapWorker.RunWorkerAsync(workerArgu);
        }

        private void moveImapMailsToFolder(MailFolder sourceFolder, MailFolder targetFolder, Email mail)
        {
            List<Email> mails = new List<Email>();
            mails.Add(mail);
            MailAccount account = DataHandling.getAccountById(mail.AccountId);
            ImapHandler.MoveMails(sourceFolder, targetFolder, mails, account, true);
            DataHandling.MoveMails(sourceFolder.FolderID, targetFolder.FolderID, mails);

            List<MailFolder> foldersToRefresh = new List<MailFolder>();
            foldersToRefresh.Add(targetFolder);
            ImapWorkerArgu workerArgu = new ImapWorkerArgu(account, foldersToRefresh);
            if (!ImapWorker.IsBusy)
                ImapWorker.RunWorkerAsync(workerArgu);
        }

        /// <summary>
        /// This overload takes no refresh step. Its caller collects the folders and starts the
        /// worker once.
        /// </summary>
        private void moveImapMailsToFolder(int folderFromId, int folderToId, MailAccount account, List<DataRowView> mailsToMove)
        {
            MailFolder folderFrom = DataHandling.getFolderById(folderFromId);
            MailFolder folderTo = DataHandling.getFolderById(folderToId);

            ImapHandler.MoveMails(folderFrom, folderTo, mailsToMove, account, true);
            DataHandling.MoveMails(folderFromId, folderToId, mailsToMove);
        }

        private void ImapWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker bw = sender as BackgroundWorker;
            ImapWorkerArgu workerArgu = e.Argument as ImapWorkerArgu;
            // Runs on the worker thread. The folder list is passed on as the result so the
            // completion handler knows what was synced.
            ImapHandler.Receive(workerArgu.Folders, workerArgu.Account, bw, e);
            e.Result = workerArgu.Folders;
        }

        private void ImapWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // The completion handler may arrive off the UI thread. It is re-posted through
                // Invoke so the grid is touched only on the UI thread.
                if (InvokeRequired)
                {
                    Invoke(new EventHandler<RunWorkerCompletedEventArgs>(ImapWorker_RunWorkerCompleted), new object[] { sender, e });
                    return;
                }

                int folder_changed = -1;
                int currentFolderId = this.CurrentFolderId;

                List<MailFolder> folders = (List<MailFolder>)e.Result;
                // The grid is reloaded only if the folder on screen is among the synced ones. Null
                // entries, such as a missing trash folder, are skipped.
                foreach (MailFolder folder in folders)
                {
                    if (folder == null) continue;
                    if (folder.FolderID == currentFolderId)
                    {
                        folder_changed = folder.FolderID;
                        break;
                    }
                }
                if (folder_changed != -1)
                    RefreshDataSource(true);

            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmailModule::TreeView::ImapWorker_Completed: " + ex.ToString(), Tracer.MessageTypes.Error);
            }
        }
        #endregion

        #region Delete Mails
        /// <summary>
        /// Deleting moves mails into the account's trash. Mails already in the trash are removed
        /// for good, from the server for server-side accounts.
        /// </summary>
        private void deleteMails()
        {
            this.Cursor = Cursors.WaitCursor;
            // The current row handle is saved before rows are removed, so the focus can be placed
            // near the same position afterwards.
            int a = this.saveCurrentRowHandle();

            this.CurrentGridView.BeginDataUpdate();

            // Selected mails are grouped by account, then by folder. Each account has its own
            // trash, and server calls are made per folder.
            Dictionary<int, List<DataRowView>> accountMailDict = CommonViewFunctions.SortSelectedMailsByAccountRow(SelectedRows);

            foreach (int accountId in accountMailDict.Keys)
            {
                MailAccount account = CommonViewFunctions.GetCurrentAccount(accountId);
                List<DataRowView> mailsToDel = accountMailDict[accountId];
                Dictionary<int, List<DataRowView>> folderMailDict = CommonViewFunctions.SortSelectedMailsByFolderRow(mailsToDel);
                
                if (account.IsImap)
                {
                    List<MailFolder> foldersToRefresh = new List<MailFolder>();

                    int trashFolderId = DataHandling.getTrashIdOfAccount(account);
                    MailFolder trashFolder = DataHandling.getFolderById(trashFolderId);
                    // The trash is refreshed along with every source folder, because it receives
                    // the moved mails.
                    foldersToRefresh.Add(trashFolder);

                    foreach (int folderId in folderMailDict.Keys)
                    {
                        List<DataRowView> mails = folderMailDict[folderId];
                        MailFolder folder = DataHandling.getFolderById(folderId);
                        foldersToRefresh.Add(folder);

                        // Mails already in the trash are deleted from the server and from disk,
                        // not moved.
                        if (folderId == trashFolderId)
                        {
                            deleteImapMailsFinally(account, trashFolder, mails);
                        }
                        else
                        {
                            moveImapMailsToFolder(folderId, trashFolderId, account, mails);
                        }
                    }

                    ImapWorkerArgu workerArgu = new ImapWorkerArgu(account, foldersToRefresh);
                    // One background sync covers all folders of this account. If the worker is
                    // still busy from an earlier call, it is not started again.
                    if (!ImapWorker.IsBusy)
                        ImapWorker.RunWorkerAsync(workerArgu);
                } //end if
                else //not imap 
                {
                    foreach (int folderId in folderMailDict.Keys)
                    {
                        List<DataRowView> mails = folderMailDict[folderId];
                        CommonViewFunctions.DeletePopMails(folderId, mails);
                    }
                    
                }
            }
            // The flag suppresses the focused-row-changed handling while rows vanish. Without it,
            // each removed row would trigger that handling for a row that is being deleted.
            ignoreFocusedChangedEvent = true;
            this.CurrentGridView.DeleteSelectedRows();
            this.CurrentGridView.EndDataUpdate();
            ignoreFocusedChangedEvent = false;

            // The focus is restored after the rows are gone and the grid update has ended.
            restoreRowHandle(a, true);
            RefreshList();
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Deletes a single mail that is given directly rather than taken from the grid selection.
        /// </summary>
        private void deleteMails(Email mail)
        {
            this.Cursor = Cursors.WaitCursor;
            this.CurrentGridView.BeginDataUpdate();

            MailFolder folder = DataHandling.getFolderById(mail.FolderId);

            if (folder.IsImap)
            {
                deleteImapMails(mail);
            }//end if
            else
            {
                CommonViewFunctions.DeletePopMails(mail);
            }

            this.CurrentGridView.EndDataUpdate();
            // The grid is reloaded only when the mail's folder is the one on screen.
            if (this.CurrentFolderId == mail.FolderId)
                RefreshDataSource(true);
            RefreshList();
            this.Cursor = Cursors.Default;
        }

        private void deleteImapMails(Email mail)
        {
            MailAccount account = CommonViewFunctions.GetCurrentAccount(mail.AccountId);
            int folderFromId = mail.FolderId;
            int folderToId = DataHandling.getTrashIdOfAccount(account);

            MailFolder folderFrom = DataHandling.getFolderById(folderFromId);
            MailFolder folderTo = DataHandling.getFolderById(folderToId);

            // A mail already in the trash is removed from the server. Any other mail is moved into
            // the trash.
            if (folderFromId == folderToId)//remove from server
            {
                deleteImapMailsFinally(account, folderToId, mail);
            }
            else //move to trash
            {
                moveImapMailsToFolder(folderFrom, folderTo, mail);
            }

            this.CurrentGridView.DeleteSelectedRows();
            this.CurrentGridView.EndDataUpdate();
        }

        private void deleteImapMailsFinally(MailAccount account, MailFolder trashFolder, List<DataRowView> mails)
        {
            // Server deletion runs before the local files are removed. If the server call throws,
            // the local files stay.
            ImapHandler.DeleteMails(trashFolder, mails, account);
            IOMaster.deleteMails(mails);
        }
        #endregion
    }
}
