/*
 * Connects the mail view's commands to the mail stores: composing, replying and forwarding, saving
 * as EML or HTML, moving, deleting, restoring, emptying trash, rules, imports and printing. Each
 * public click method shows the wait cursor, calls a private worker and sends any exception to the
 * tracer. For IMAP accounts, changes go first to the server through ImapPool or ImapHandler and
 * then to the local database and files. Afterwards the ImapWorker background worker re-reads the
 * affected folders and reloads the grid if the folder on screen is one of them. Local accounts go
 * through CommonViewFunctions. The ignoreFocusedChangedEvent flag is set around tree and grid
 * reloads so that focus changes during a reload do not load mails a second time.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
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
        /// Handles SentMail for every compose window this view opens. If the sent mail answers or
        /// forwards an earlier mail, that mail's stored status is set: 2 for reply or reply all, 3
        /// for forward. For an IMAP original that was answered, the Answered and Seen flags are
        /// also added on the server. The finally block then runs the mail sender and reloads the
        /// list, however the status work turned out.
        /// </summary>
        void newMail_SentMail(object sender, SentMailEventArgs e)
        {
            try
            {
                // A sent mail whose OriginalMailId is 0 or below has no original, so it skips both
                // branches and only reaches the finally block.
                if (e.IsImap &&
                    e.OriginalMailId > 0)
                {
                    if (e.Action == MailDetail.Actions.Reply ||
                        e.Action == MailDetail.Actions.ReplyAll)
                    {
                        Email originalMail = DataHandling.getEmailById(e.OriginalMailId);
                        MailFolder originalFolder = DataHandling.getFolderById(originalMail.FolderId);

                        // The set holds only the original's server id. The folder must be selected
                        // before SetMessageFlags, because IMAP applies flags to messages in the
                        // selected folder.
                        ImapMessageSet set = new ImapMessageSet();
                        set.Add(originalMail.EmailIdServer);
                        using (Rebex.Net.Imap conn = ImapPool.Instance.GetConnection(originalMail.AccountId))
                        {
                            conn.SelectFolder(originalFolder.FolderName);
                            conn.SetMessageFlags(set,
                                                 ImapFlagAction.Add,
                                                 ImapMessageFlags.Answered);
                            conn.SetMessageFlags(set,
                                                 ImapFlagAction.Add,
                                                 ImapMessageFlags.Seen);
                            // The database status changes only after both server flag calls
                            // succeed. If either call throws, the catch block traces the error and
                            // the stored status stays as it was.
                            MailCentral.Instance.SetStatus_DB(e.OriginalMailId, 2, 0);
                        }
                    }
                    // A forwarded IMAP mail gets no server flag; only its local status changes to
                    // 3.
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
                        // The same numbers as the IMAP branch: Forward gives 3, and Reply or
                        // ReplyAll gives 2. For example, a forwarded POP mail with id 15 gets
                        // SetStatus_DB(15, 3, 0).
                        int status;
                        if (e.Action == MailDetail.Actions.Forward) status = 3;
                        else status = 2;
                        MailCentral.Instance.SetStatus_DB(e.OriginalMailId, status, 0);
                    }
                }
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmailModule::TreeView::SentMail_EventHandler::" + ex.ToString(), Tracer.MessageTypes.Error);
            }
            finally
            {
                // Runs for every sent mail, including new mails with no original, so the sender is
                // triggered even when the status work above failed (an IMAP server that is
                // unreachable or refuses the flags).
                EmailApp.Instance.MailSender.Send();
                // RefreshDataSource rebinds the rows and can reset scrolling, so the top row index
                // is saved first and written back afterwards. The index is positional: if rows are
                // added above it, a different mail shows at the top.
                int focusedIndex = this.CurrentGridView.TopRowIndex;
                RefreshDataSource(true);
                RefreshList();
                // Restore focused index;
                this.CurrentGridView.TopRowIndex = focusedIndex;
            }
        }

        /// <summary>
        /// The click methods below share one pattern: wait cursor on, call the worker, write any
        /// exception to the tracer, and put the default cursor back in finally. A failed action
        /// therefore never leaves the wait cursor showing.
        /// </summary>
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
                ShowMailForm(MailDetail.Actions.Reply);
                // This runs only after the compose window opened without throwing. The grid cell
                // is changed at once so the row shows as read before the list reloads. The false
                // argument means read here, as it does in MarkAsRead.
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
        /// <summary>
        /// Same steps as ReplyMail_Click, but the compose window answers every recipient of the
        /// focused mail.
        /// </summary>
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
        /// <summary>
        /// Same steps as ReplyMail_Click with the Forward action, so the focused mail is also
        /// marked read once the compose window is open.
        /// </summary>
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

        /// <summary>
        /// Saves the selected mails as .eml files: one mail through a save-file dialog, several
        /// into a chosen folder.
        /// </summary>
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
        /// <summary>
        /// Saves the selected mails as HTML. The single-mail and several-mail cases work as for
        /// EML.
        /// </summary>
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

        /// <summary>
        /// deleteMails sets and clears the wait cursor itself. If it throws, its own reset is
        /// skipped, and this finally block puts the default cursor back instead.
        /// </summary>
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

        /// <summary>
        /// Restores the selected mails from the trash folder on screen and removes them from the
        /// grid.
        /// </summary>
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

        /// <summary>
        /// Empties the trash folder on screen. clearTrash decides whether the server is involved.
        /// </summary>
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

        /// <summary>
        /// Opens the rules dialog modally. Unread counts are refreshed each time a rule runs while
        /// it is open.
        /// </summary>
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
                // The Outlook import window is shown modelessly, so this finally block runs as
                // soon as the window opens. Counts that change during the import are reported
                // through the window's own refresh event.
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
                // The EML import dialog is modal, so this refresh runs after the dialog closes, in
                // addition to the refreshes raised from inside it.
                FireUnreadRefreshNeeded(); // Refresh needed in ReadingMails
            }
        }
        #endregion

        #region Basic functions
        /// <summary>
        /// The overload without arguments marks every selected row read and reloads the counts. The
        /// single-mail overloads below leave the reload to their callers. For SetReadStatus, false
        /// means read and true means unread.
        /// </summary>
        private void MarkAsRead()
        {
            MailCentral.Instance.SetReadStatus(SelectedRows, false);
            RefreshList();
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
        /// <summary>
        /// Converts the grid row into a mail object with MCEmail.FromDataRowView before setting its
        /// status. The list is not reloaded here.
        /// </summary>
        private void MarkAsRead(DataRowView currentRow)
        {
            MailCentral.Instance.SetReadStatus(MCEmail.FromDataRowView(currentRow), false);
        }


        /// <summary>
        /// The timer is stopped after marking the rows unread. Otherwise a pending mark-as-read
        /// tick could mark the focused mail read again straight away.
        /// </summary>
        private void MarkAsUnread()
        {
            MailCentral.Instance.SetReadStatus(SelectedRows, true);
            RefreshList();
            this.timer.Stop();

        }
        #endregion

        #region Save Mail function

        /// <summary>
        /// A null or empty selection does nothing. One selected row is saved through FocusedEmail
        /// with a file dialog; more rows are saved together through a folder dialog.
        /// </summary>
        private void saveSelectedMail_EML()
        {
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

        /// <summary>
        /// Finds the message text before asking for a file name. For IMAP, the local cache file
        /// under the account path is used if present; otherwise the message is fetched from the
        /// server. For a local account, the account path is tried first and then the import folder.
        /// NoHeaderChecking lets Load accept messages whose headers would fail Rebex's checks.
        /// </summary>
        private void saveSingleMail_EML()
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
                    // The pooled connection is disposed when the using block ends. The folder has
                    // to be selected before GetMailMessage can find the message by its server id.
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

            // The subject is passed through makeSafeFileName before ".eml" is added, so the
            // suggested name contains no characters the file system rejects.
            string filename = EmailModule.Utility.makeSafeFileName(mailMsg.Subject ) + ".eml";

            this.sfdSaveMail.FileName = filename;
            this.sfdSaveMail.Filter = Res.Strings.SAVEFILEDIALOG_FILTER;
            // Cancelling the dialog discards the message that was already loaded or fetched;
            // nothing is written.
            DialogResult result = this.sfdSaveMail.ShowDialog();
            if (result == DialogResult.OK)
            {
                mailMsg.Save(this.sfdSaveMail.FileName);
            }
        }

        /// <summary>
        /// Finds the message the same way as saveSingleMail_EML and offers a name ending in
        /// ".html".
        /// </summary>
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
                CommonViewFunctions.SaveMailMessage_HTML(saveFolderPath, this.sfdSaveMail.FileName, mailMsg);
            }
        }

        /// <summary>
        /// The selected rows are grouped by account and then by folder. Each IMAP account opens one
        /// pooled connection, and each folder is selected once before its mails are fetched. A
        /// cached local file is used instead of the server whenever it exists. SaveMailMessage_EML
        /// chooses each file's name inside the chosen folder.
        /// </summary>
        private void saveMultipleMails_EML()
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

                // A new message object is created per account. Within the account each mail either
                // loads into it or replaces it with the one fetched from the server.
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
                                // FILENAME and EMAILIDSERVER are cast directly to string. A DBNull
                                // value throws and ends the whole save, keeping the files already
                                // written.
                                string filename = (string) mail["FILENAME"];
                                mail_fullpath = Path.Combine(accountPath, filename);
                                if (File.Exists(mail_fullpath))
                                    mailMsg.Load(mail_fullpath);
                                else
                                    mailMsg = conn.GetMailMessage((string)mail["EMAILIDSERVER"]);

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
                            // Local mails that are not under the account path are looked for in
                            // the import folder, as in the single-mail save.
                            if (!File.Exists(mail_fullpath))
                                mail_fullpath = Path.Combine(EmailApp.Instance.MailDataLocalFolders, Res.Strings.IMPORT_FOLDER_NAME, filename);
                            mailMsg.Load(mail_fullpath);

                            CommonViewFunctions.SaveMailMessage_EML(mailMsg, this.fbdSaveMails.SelectedPath);
                        }
                    }
                }
                

            }
        }

        /// <summary>
        /// Works like saveMultipleMails_EML, but each message goes to the HTML overload that
        /// receives only the target folder.
        /// </summary>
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
        /// Moves the selected mails from the folder on screen into targetFolderId. Mails move only
        /// between two IMAP folders or two non-IMAP folders. For example, moving from a local inbox
        /// to an IMAP folder makes moveImap false, and the method returns without changing
        /// anything. A source folder that cannot be found counts as non-IMAP.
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

            if (sourceFolder != null)
                selectedMailsAreImap = sourceFolder.IsImap;

            bool moveImap = (targetFolder.IsImap == selectedMailsAreImap);
            if (!moveImap) return;
            

            //If this is an imap folder, move the mails on the server
            if (selectedMailsAreImap )
            {
                // Moves the mails on the server and in the database, then starts a background
                // refresh of the target folder.
                moveImapMailsToFolder(sourceFolder, targetFolder);
                
            }
            else
            {
                // Moving out of trash passes true to MovePopMailsToFolder. The virtual inbox uses
                // its own move, and the grid is reloaded instead of having rows removed, because
                // the rows stay valid there.
                MailFolder.MailFolderType sourceFolderType = folderTypedict[CurrentFolderId];
                if ( sourceFolderType == MailFolder.MailFolderType.trash) // Moving out of trash
                    CommonViewFunctions.MovePopMailsToFolder(sourceFolderId, targetFolderId, true, SelectedRows);
                else if (CurrentFolderId == EmailModule.EmailDB.BLL.Constants.vInboxFolderId)
                {
                    removeRows = false; // search folder-- no need to delete rows
                    CommonViewFunctions.MoveVirtualMailsToFolder(targetFolderId, SelectedRows);
                }
                else
                    CommonViewFunctions.MovePopMailsToFolder(sourceFolderId, targetFolderId, false, SelectedRows);
		
            }
            
			//remove
			if (removeRows)
			{
				// The update brackets let the grid redraw once after all selected rows are
				// removed, not once per row.
				this.CurrentGridView.BeginDataUpdate();

				this.CurrentGridView.DeleteSelectedRows();

				this.CurrentGridView.EndDataUpdate();
			}
			else
			{
				this.RefreshDataSource(true);
			}
            
            // Tells outside listeners to re-read the unread counts, since both folders' counts
            // have changed.
            FireUnreadRefreshNeeded();
        }

        /// <summary>
        /// The account is read from the first selected row and used for all of them. The server
        /// move comes before the database move, so if the server call throws, the local records are
        /// left unchanged. If ImapWorker is already busy, the refresh of the target folder is
        /// skipped rather than queued.
        /// </summary>
        private void moveImapMailsToFolder(MailFolder sourceFolder, MailFolder targetFolder)
        {
            if (SelectedRows == null) return;
            if (SelectedRows.Count < 1) return;

            int accountId = (int)(SelectedRows[0]["ACCOUNTID"]);
            MailAccount account = DataHandling.getAccountById(accountId);

            ImapHandler.MoveMails(sourceFolder, targetFolder, SelectedRows, account, true);
            DataHandling.MoveMails(sourceFolder.FolderID, targetFolder.FolderID, SelectedRows);

            List<MailFolder> foldersToRefresh = new List<MailFolder>();
            foldersToRefresh.Add(targetFolder);

            ImapWorkerArgu workerArgu = new ImapWorkerArgu(account, foldersToRefresh);
            if (!ImapWorker.IsBusy)
                ImapWorker.RunWorkerAsync(workerArgu);
        }

        /// <summary>
        /// Single-mail version, used when one mail is moved to trash by deleteImapMails. It runs
        /// the same steps: server move, database move, then a target-folder refresh if the worker
        /// is idle.
        /// </summary>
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
        /// Moves one folder's rows on the server and in the database without starting a refresh.
        /// deleteMails starts a single refresh for all touched folders after its loop.
        /// </summary>
        private void moveImapMailsToFolder(int folderFromId, int folderToId, MailAccount account, List<DataRowView> mailsToMove)
        {
            MailFolder folderFrom = DataHandling.getFolderById(folderFromId);
            MailFolder folderTo = DataHandling.getFolderById(folderToId);

            ImapHandler.MoveMails(folderFrom, folderTo, mailsToMove, account, true);
            DataHandling.MoveMails(folderFromId, folderToId, mailsToMove);
        }

        /// <summary>
        /// Runs on the worker thread. The folder list is returned as Result so the completion
        /// handler can check whether the folder on screen was among those received.
        /// </summary>
        private void ImapWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker bw = sender as BackgroundWorker;
            ImapWorkerArgu workerArgu = e.Argument as ImapWorkerArgu;
            ImapHandler.Receive(workerArgu.Folders, workerArgu.Account, bw, e);
            e.Result = workerArgu.Folders;
        }

        /// <summary>
        /// The handler is moved to the UI thread if needed before it touches the grid. If DoWork
        /// threw, reading e.Result throws a TargetInvocationException, which the catch block
        /// traces.
        /// </summary>
        private void ImapWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                if (InvokeRequired)
                {
                    Invoke(new EventHandler<RunWorkerCompletedEventArgs>(ImapWorker_RunWorkerCompleted), new object[] { sender, e });
                    return;
                }

                // -1 means no match. For example, if folders 12 and 20 were refreshed while folder
                // 12 is on screen, folder_changed becomes 12 and the grid reloads. Null folders in
                // the list are skipped.
                int folder_changed = -1;
                int currentFolderId = this.CurrentFolderId;

                List<MailFolder> folders = (List<MailFolder>)e.Result;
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
        /// Deletes the selected mails account by account and folder by folder. For IMAP accounts,
        /// mails outside the trash are moved into the account's trash, and mails already in trash
        /// are deleted from the server and the disk. For local accounts, DeletePopMails is called
        /// for each folder. The grid rows are then removed, and focus goes to the row that moved
        /// into their place.
        /// </summary>
        private void deleteMails()
        {
            this.Cursor = Cursors.WaitCursor;
            // The handle is calculated before any row is removed, because it depends on the
            // current selection and focus.
            int a = this.saveCurrentRowHandle();

            this.CurrentGridView.BeginDataUpdate();
            try
            {

            Dictionary<int, List<DataRowView>> accountMailDict = CommonViewFunctions.SortSelectedMailsByAccountRow(SelectedRows);

            foreach (int accountId in accountMailDict.Keys)
            {
                MailAccount account = CommonViewFunctions.GetCurrentAccount(accountId);
                List<DataRowView> mailsToDel = accountMailDict[accountId];
                Dictionary<int, List<DataRowView>> folderMailDict = CommonViewFunctions.SortSelectedMailsByFolderRow(mailsToDel);
                
                if (account.IsImap)
                {
                    // The trash folder and each source folder are added to the refresh list, so
                    // one background run per account re-reads all of them.
                    List<MailFolder> foldersToRefresh = new List<MailFolder>();

                    int trashFolderId = DataHandling.getTrashIdOfAccount(account);
                    MailFolder trashFolder = DataHandling.getFolderById(trashFolderId);
                    foldersToRefresh.Add(trashFolder);

                    foreach (int folderId in folderMailDict.Keys)
                    {
                        List<DataRowView> mails = folderMailDict[folderId];
                        MailFolder folder = DataHandling.getFolderById(folderId);
                        foldersToRefresh.Add(folder);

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
                    // With several IMAP accounts selected, a later account's refresh is skipped if
                    // the worker is still busy with an earlier one.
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
            // Removing rows moves the focus. The flag keeps the focus handler from loading mails
            // for each intermediate row; restoreRowHandle loads the final row once. The finally
            // block clears the flag even if a delete throws.
            ignoreFocusedChangedEvent = true;
            this.CurrentGridView.DeleteSelectedRows();
            }
            finally
            {
                this.CurrentGridView.EndDataUpdate();
                ignoreFocusedChangedEvent = false;
            }

            // Runs only when the deletes succeeded. If they failed, the exception passes through
            // to Delete_Click after the grid update has been closed.
            restoreRowHandle(a, true);
            RefreshList();
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Deletes one mail given by object, for the Today page and the read-only mail window. The
        /// grid is reloaded only if that mail's folder is on screen; the unread counts are reloaded
        /// in every case.
        /// </summary>
        private void deleteMails(Email mail)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                this.CurrentGridView.BeginDataUpdate();
                try
                {
                    MailFolder folder = DataHandling.getFolderById(mail.FolderId);

                    // deleteImapMails removes the grid's selected rows itself and closes the data
                    // update itself.
                    if (folder.IsImap)
                    {
                        deleteImapMails(mail);
                    }//end if
                    else
                    {
                        CommonViewFunctions.DeletePopMails(mail);
                    }
                }
                finally
                {
                    this.CurrentGridView.EndDataUpdate();
                }
                if (this.CurrentFolderId == mail.FolderId)
                    RefreshDataSource(true);
                RefreshList();
            }
            finally
            {
                // The wait cursor goes after a failed server move or delete too.
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// An IMAP mail already in the account's trash is deleted from the server. Any other IMAP
        /// mail is moved into the trash.
        /// </summary>
        private void deleteImapMails(Email mail)
        {
            MailAccount account = CommonViewFunctions.GetCurrentAccount(mail.AccountId);
            int folderFromId = mail.FolderId;
            int folderToId = DataHandling.getTrashIdOfAccount(account);

            MailFolder folderFrom = DataHandling.getFolderById(folderFromId);
            MailFolder folderTo = DataHandling.getFolderById(folderToId);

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

        /// <summary>
        /// The server copies are deleted before the local files, using the trash folder given by
        /// the caller.
        /// </summary>
        private void deleteImapMailsFinally(MailAccount account, MailFolder trashFolder, List<DataRowView> mails)
        {
            ImapHandler.DeleteMails(trashFolder, mails, account);
            IOMaster.deleteMails(mails);
        }
        #endregion

        #region IEmailModuleView Members
        /// <summary>
        /// Stores the ribbon and user config and builds the menus. It also creates the mark-as-read
        /// timer, restores the tree width and preview layout, and subscribes to mail arrival
        /// events.
        /// </summary>
        public void InitializeView(DevExpress.XtraBars.Ribbon.RibbonBarManager ribbon, global::BLL.Config.UserLocalConfig config)
        {
            theRibbon = ribbon;
            userLocalConfig = config;
            initializeMenues();

            // The focused mail is marked read after EmailMarkAsReadTime ms; a negative time never.
            if (timer == null)
            {
                // The timer and its Tick handler are created only once, so a repeated
                // InitializeView does not add a second handler.
                timer = new Timer();
                timer.Tick += new EventHandler(timer_Tick);
            }
            // A WinForms Timer interval must be at least 1. For example, a setting of 1500 gives
            // 1500 ms, 0 gives 1 ms, and -1 gives int.MaxValue ms, about 24.8 days, so the timer
            // effectively never fires.
            timer.Interval = userLocalConfig.EmailMarkAsReadTime < 0 ? int.MaxValue : Math.Max(1, userLocalConfig.EmailMarkAsReadTime);

            // A width of zero or less keeps the splitter position from the designer.
            if (userLocalConfig.EmailTreeWidth > 0)
                splitContainerTreeAndList.SplitterPosition = userLocalConfig.EmailTreeWidth;
            setPreviewLayout();

            // Received mail shows in the list without a folder change.
            Networking.Networking.Instance.NewMailsLoaded -= Networking_NewMailsLoaded;
            Networking.Networking.Instance.NewMailsLoaded += Networking_NewMailsLoaded;
            Networking.Networking.Instance.NewMailLoaded -= Networking_NewMailLoaded;
            Networking.Networking.Instance.NewMailLoaded += Networking_NewMailLoaded;
        }

        /// <summary>
        /// Both arrival events are passed to newMailsArrived; the single-mail event wraps its mail
        /// in a one-element array.
        /// </summary>
        private void Networking_NewMailsLoaded(object sender, BLLEmailListEventArgs e)
        {
            newMailsArrived(e.Emails);
        }

        private void Networking_NewMailLoaded(object sender, BLLEmailEventArgs e)
        {
            newMailsArrived(new Email[] { e.Email });
        }

        /// <summary>
        /// Reloads the list when a new mail belongs to the folder shown (any mail for the virtual
        /// folders), and the unread counts in every case.
        /// </summary>
        private void newMailsArrived(IEnumerable<Email> mails)
        {
            // BeginInvoke queues the work on the UI thread without blocking the thread that raised
            // the event.
            if (InvokeRequired)
            {
                BeginInvoke(new Action<IEnumerable<Email>>(newMailsArrived), mails);
                return;
            }
            try
            {
                int folderId = CurrentFolderId;
                // Negative ids are the virtual folders, which reload for any new mail. For
                // example, with folder 7 on screen, mails in folders 7 and 9 reload the grid,
                // while mails only in folder 9 update just the counts.
                if (folderId < 0 || mails.Any(m => m.FolderId == folderId))
                    RefreshDataSource(true);
                RefreshList();
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmailModule::TreeView::NewMailsLoaded: " + ex.ToString(), Tracer.MessageTypes.Error);
            }
        }

        /// <summary>
        /// Shows the folders and focuses the local inbox, which loads its mails.
        /// </summary>
        public void LoadData()
        {
            // The flag keeps focus changes during tree binding from loading mails for folders that
            // are only passed through.
            ignoreFocusedChangedEvent = true;
            LoadTreeDataSource();
            ignoreFocusedChangedEvent = false;

            MailFolder inbox = DataHandling.getLocalPopFolder("inbox");
            TreeListNode node = inbox == null ? null : treeListFolders.FindNodeByKeyID(inbox.FolderID);
            // If no local inbox is found, or it is already focused, SetFocusedNode would raise no
            // change event. In that case the handler is called directly so the mails still load.
            if (node != null && treeListFolders.FocusedNode != node)
                treeListFolders.SetFocusedNode(node);
            else
                treeListFolders_FocusedNodeChanged(treeListFolders, null);
        }

        public void BringItToFront()
        {
            base.BringToFront();
        }

        public void InitializeGUI()
        {
        }

        /// <summary>
        /// Re-reads the unread counts of the folders and redraws tree and grid.
        /// </summary>
        public void RefreshList()
        {
            // The unread dictionary is replaced before the tree redraws, so the counts shown come
            // from this query.
            unreadMailsPerFolder = DataHandling.GetUnreadFolderDict();
            // The folder stays the same, so its mails are not loaded again.
            ignoreFocusedChangedEvent = true;
            treeListFolders.RefreshDataSource();
            ignoreFocusedChangedEvent = false;
            gridControlMails.RefreshDataSource();
        }

        public void ChangeLoadingStatus(bool isLoading)
        {
        }

        /// <summary>
        /// Every node is expanded before the state is captured, so the saved tree state records all
        /// folders as open.
        /// </summary>
        public void AfterViewChanged()
        {
            treeListFolders.ExpandAll();
            userLocalConfig.MailFolderState = new global::BLL.Config.EmailTreeListViewState(treeListFolders);
            userLocalConfig.MailFolderState.SaveState();
        }

        /// <summary>
        /// Undoes the subscriptions from InitializeView, so new mail no longer reloads a view that
        /// has been unloaded. A running ImapMessageSaver is only asked to cancel; it stops on its
        /// own schedule.
        /// </summary>
        public void UnloadView()
        {
            Networking.Networking.Instance.NewMailsLoaded -= Networking_NewMailsLoaded;
            Networking.Networking.Instance.NewMailLoaded -= Networking_NewMailLoaded;
            if (timer != null)
                timer.Stop();
            if (ImapMessageSaver.IsBusy)
                ImapMessageSaver.CancelAsync();
        }

        /// <summary>
        /// The Today methods take database ids and look each mail up with getEmailById before
        /// acting on it.
        /// </summary>
        public void TodayNewMail()
        {
            NewMail_Click(false);
        }

        public void TodayOpenMail(int id)
        {
            ShowMailFormReadOnly(DataHandling.getEmailById(id));
        }

        public void TodayReplyMail(int id)
        {
            ShowMailForm(DataHandling.getEmailById(id), MailDetail.Actions.Reply);
        }

        public void TodayForwardMail(int id)
        {
            ShowMailForm(DataHandling.getEmailById(id), MailDetail.Actions.Forward);
        }

        public void TodayMarkAsRead(int id)
        {
            // The single-mail MarkAsRead does not reload the counts, so RefreshList follows it
            // here.
            MarkAsRead(DataHandling.getEmailById(id));
            RefreshList();
        }

        public void TodayMarkAsUnRead(int id)
        {
            MarkAsUnRead(DataHandling.getEmailById(id));
            RefreshList();
        }

        public void TodayDeleteMail(int id)
        {
            deleteMails(DataHandling.getEmailById(id));
        }

        /// <summary>
        /// Opens a compose window with the given recipients filled in, sending from the current
        /// account.
        /// </summary>
        public void ExternalCreateMail(string recipients)
        {
            ShowMailForm(recipients);
        }

        public void ExternalOpenEmlFile(string emlFilepath)
        {
            // Shows an EML file from outside the program read-only, after CommonViewFunctions
            // stores a copy of it.
            ShowMailFormReadOnly(emlFilepath);
        }

        public void ExternalOpenEmailEditor(string to, string cc, string bcc, string subject, string body)
        {
            // The only compose path that passes true for topMost, so this window stays above other
            // windows.
            ShowMailForm(to, cc, bcc, subject, body, true);
        }
        #endregion

        #region Preview layout
        /// <summary>
        /// The three layout choices are written into the user config before setPreviewLayout reads
        /// them back.
        /// </summary>
        public void ListViewModeNoPreview_Click()
        {
            userLocalConfig.EmailSplitPanelOff = true;
            setPreviewLayout();
        }

        public void ListViewModePreviewRight_Click()
        {
            userLocalConfig.EmailSplitPanelOff = false;
            userLocalConfig.EmailSplitPanelDirectionHorz = true;
            setPreviewLayout();
        }

        public void ListViewModePreviewBottom_Click()
        {
            userLocalConfig.EmailSplitPanelOff = false;
            userLocalConfig.EmailSplitPanelDirectionHorz = false;
            setPreviewLayout();
        }

        /// <summary>
        /// Preview right shows the two-line vertical grid layout beside the mail view; preview
        /// bottom the column layout above it; with the preview off only the list is shown.
        /// </summary>
        private void setPreviewLayout()
        {
            // For example, with the preview on and horizontal set, right is true: the split
            // becomes horizontal and the grid uses gridViewVert. With the preview off, right is
            // false, Panel2 is hidden, and gridViewHorz is used.
            bool right = userLocalConfig.EmailSplitPanelDirectionHorz && !userLocalConfig.EmailSplitPanelOff;
            splitContainerListAndContent.Horizontal = right;
            splitContainerListAndContent.Panel2.Visible = !userLocalConfig.EmailSplitPanelOff;
            gridControlMails.MainView = right ? gridViewVert : gridViewHorz;
        }
        #endregion

        #region Mail forms
        private void ShowMailForm(bool newMergeMail)
        {
            MailAccount account = CurrentAccount;
            // The dummy account stands for no single account; a new mail is written from the
            // default account then.
            if (account.AccountId == EmailModule.EmailDB.BLL.Constants.AllAccountsId)
                account = DataHandling.getDefaultAccount();
            // The sent handler is attached so the list refreshes and the outgoing queue runs after
            // this mail is sent.
            MailDetail m = new MailDetail(account, newMergeMail);
            m.SentMail += new EventHandler<SentMailEventArgs>(newMail_SentMail);
            m.Show();
        }

        private void ShowMailForm(MailDetail.Actions action)
        {
            ShowMailForm(FocusedEmail, action);
        }

        /// <summary>
        /// Opens a reply or forward for a given mail. The account comes from the mail itself, not
        /// from the folder on screen.
        /// </summary>
        private void ShowMailForm(Email mail, MailDetail.Actions action)
        {
            MailAccount account = CommonViewFunctions.GetCurrentAccount(mail.AccountId);
            MailFolder folder = DataHandling.getFolderById(mail.FolderId);
            if (folder.IsImap)
            {
                // The compose window reads the original from the local cache, so an IMAP mail is
                // downloaded there first.
                string filename = Path.Combine(Path.Combine(EmailApp.Instance.MailDataRoot, account.MailAddress), mail.Filename);
                if (!File.Exists(filename))
                    CommonViewFunctions.GetMailMessage(mail, account).Save(filename);
            }
            MailDetail m = new MailDetail(account, mail, folder, action);
            m.SentMail += new EventHandler<SentMailEventArgs>(newMail_SentMail);
            m.Show();
        }

        private void ShowMailForm(string preDefReceiver)
        {
            ShowMailForm(preDefReceiver, null, null, null, null, false);
        }

        private void ShowMailForm(string to, string cc, string bcc, string subject, string body, bool topMost)
        {
            MailAccount account = CurrentAccount;
            if (account.AccountId == EmailModule.EmailDB.BLL.Constants.AllAccountsId)
                account = DataHandling.getDefaultAccount();
            // A new mail with each field preset; null fields are passed through unchanged. TopMost
            // is set after Show.
            MailDetail m = new MailDetail(account, false);
            m.PreDefReceiver = to;
            m.PreDefCC = cc;
            m.PreDefBCC = bcc;
            m.PreDefSubject = subject;
            m.PreDefBody = body;
            m.SentMail += new EventHandler<SentMailEventArgs>(newMail_SentMail);
            m.Show();
            m.TopMost = topMost;
        }

        /// <summary>
        /// Fetches the message through CommonViewFunctions and shows it read-only. The mail is then
        /// marked read, and the counts are reloaded.
        /// </summary>
        private void ShowMailFormReadOnly(Email mail)
        {
            MailAccount account = CommonViewFunctions.GetCurrentAccount(mail.AccountId);
            MailFolder folder = DataHandling.getFolderById(mail.FolderId);
            MailMessage msg = CommonViewFunctions.GetMailMessage(mail, account);
            showMailDetailReadOnly(new MailDetailReadOnly(account, mail, folder, msg, string.Empty));
            MarkAsRead(mail);
            RefreshList();
        }

        private void ShowMailFormReadOnly(string emlFilePath)
        {
            MailMessage msg;
            string copyPath;
            // StoreExternalEml returns the stored mail, the parsed message and the path of the
            // stored copy. No account is passed to the read-only window.
            Email mail = CommonViewFunctions.StoreExternalEml(emlFilePath, out msg, out copyPath);
            showMailDetailReadOnly(new MailDetailReadOnly(null, mail, DataHandling.getFolderById(mail.FolderId), msg, copyPath));
        }

        private void showMailDetailReadOnly(MailDetailReadOnly dro)
        {
            // Actions from the read-only window go through this view's own methods. Replies and
            // forwards therefore get the sent handler, and deletes update this grid.
            dro.NewMailClicked += delegate(object sender, EmailEventArgs e) { ShowMailForm(e.OriginalEmail, e.Action); };
            dro.DeleteMailClicked += delegate(object sender, EmailEventArgs e) { deleteMails(e.OriginalEmail); };
            dro.EmailAddressClicked += new EventHandler<global::BLL.ModuleBase.StringDataEventArgs>(mailView_EmailAddressClicked);
            dro.CreateContact += new EventHandler<global::BLL.ModuleBase.StringDataEventArgs>(mailView_CreateContact);
            dro.OpenAttachment += mailView.RelayOpenAttachment;
            dro.Show();
        }
        #endregion

        #region Trash, rules, import, print
        private void RestoreDeleted()
        {
            // SelectedRows is read before DeleteSelectedRows takes the rows out of the grid.
            CurrentGridView.BeginDataUpdate();
            // The restore call receives the rows before they are removed from the grid, with the
            // trash folder on screen as the source.
            CommonViewFunctions.RestoreDeleted(SelectedRows, CurrentFolderId);
            CurrentGridView.DeleteSelectedRows();
            CurrentGridView.EndDataUpdate();
            // The restored mails count as unread in their folders again, so outside listeners are
            // told to reload the counts.
            FireUnreadRefreshNeeded();
        }

        /// <summary>
        /// Empties the trash folder on screen: an IMAP trash on the server, then locally.
        /// </summary>
        private void clearTrash()
        {
            MailAccount account = CurrentAccount;
            if (account.IsImap)
            {
                // Only the account's trash can be emptied. For an IMAP account with any other
                // folder on screen, the method returns without deleting or refreshing.
                int trashId = DataHandling.getTrashIdOfAccount(account);
                if (trashId != CurrentFolderId)
                    return;
                List<Email> mails = DataHandling.getMailsOfFolder(trashId);
                MailFolder trashFolder = DataHandling.getFolderById(trashId);
                // Every mail of the trash folder is read from the database, deleted on the server,
                // and then its local files are removed.
                ImapHandler.DeleteMails(trashFolder, mails, account);
                IOMaster.deleteMails(mails);
            }
            else
            {
                // For local accounts the folder on screen is passed as the trash, and
                // CommonViewFunctions deletes its contents.
                CommonViewFunctions.DeleteLocalTrash(account, CurrentFolderId);
            }
            RefreshDataSource(false);
            FireUnreadRefreshNeeded();
        }

        private void openRulesDialog()
        {
            // Each executed rule raises an unread refresh, since rules can move or mark mails.
            var rules = new EmailModule.Rules.Rules();
            rules.ruleExecuted += delegate { FireUnreadRefreshNeeded(); };
            rules.ShowDialog();
        }

        private void importFromOutlook()
        {
            var import = new OutlookEmailImport.OutlookImportView();
            import.UnreadRefreshNeded += delegate { FireUnreadRefreshNeeded(); };
            import.Show();
        }

        private void importFromEml()
        {
            var import = new ImportMailsView();
            import.UnreadRefreshNeded += delegate { FireUnreadRefreshNeeded(); };
            import.ShowDialog();
        }

        /// <summary>
        /// Raises UnreadDictionaryRefreshNeeded for outside listeners. If no handler is attached,
        /// nothing happens.
        /// </summary>
        private void FireUnreadRefreshNeeded()
        {
            if (UnreadDictionaryRefreshNeeded != null)
                UnreadDictionaryRefreshNeeded(this, EventArgs.Empty);
        }

        private void showPageSetup()
        {
            // The report is kept in the report field before its page setup dialog opens.
            report = CommonViewFunctions.CreateReport(FocusedEmail);
            report.ShowPageSetupDialog();
        }

        private void printAsText()
        {
            report = CommonViewFunctions.CreateReport(FocusedEmail);
            report.ShowPreviewDialog();
        }

        /// <summary>
        /// HTML mails print through the mail view, plain text ones through the text report.
        /// </summary>
        private void print()
        {
            // The message is loaded once so HasBodyHtml can decide the print path. printAsText
            // builds a new report from FocusedEmail.
            MailMessage msg = CommonViewFunctions.GetMailMessage(FocusedEmail);
            if (msg.HasBodyHtml)
                mailView.Print(msg);
            else
                printAsText();
        }
        #endregion

        #region Row focus
        /// <summary>
        /// The row handle to focus after the selected rows are removed: the first selected row,
        /// which the row after the removed block moves into.
        /// </summary>
        private int saveCurrentRowHandle()
        {
            // For example, with rows 5, 6 and 7 selected and row 7 focused, the result is 7 - 3 +
            // 1 = 5. After the three rows are removed, the old row 8 sits at handle 5. With one
            // row selected, or none, the focused handle is returned unchanged.
            int selectedCount = SelectedRows.Count;
            int handle = CurrentGridView.FocusedRowHandle;
            return selectedCount <= 1 ? handle : handle - selectedCount + 1;
        }

        private void restoreRowHandle(int rowHandle, bool select)
        {
            // For example, if 4 rows remain and the saved handle is 5, focus goes to row 3. A
            // negative handle goes to row 0, or to -1 if the list is empty.
            GridView view = CurrentGridView;
            // A handle past the end of the shrunken list goes to the last row.
            if (rowHandle >= view.DataRowCount)
                rowHandle = view.DataRowCount - 1;
            if (rowHandle < 0)
                rowHandle = view.DataRowCount > 0 ? 0 : -1;

            // Focus and selection are set with the focus handler muted. The row is then loaded
            // once explicitly, or the mail view is cleared if no rows remain.
            ignoreFocusedChangedEvent = true;
            view.FocusedRowHandle = rowHandle;
            if (select && rowHandle >= 0)
                view.SelectRow(rowHandle);
            ignoreFocusedChangedEvent = false;

            if (rowHandle < 0)
                mailView.ClearView(true);
            else
                loadFocusedRow();
        }
        #endregion

        /// <summary>
        /// Single-mail form of the final delete: the mail is looked up in the trash folder by its
        /// id, deleted on the server, and then its local files are removed.
        /// </summary>
        private void deleteImapMailsFinally(MailAccount account, int trashFolderId, Email mail)
        {
            List<Email> mails = new List<Email>();
            mails.Add(mail);
            // The server copy goes first, so a server error leaves the local file in place.
            ImapHandler.DeleteMails(DataHandling.getFolderById(trashFolderId), mails, account);
            IOMaster.deleteMails(mails);
        }
    }
}
