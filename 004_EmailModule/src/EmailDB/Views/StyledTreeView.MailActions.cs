/*
 * Handles the mail actions of the mail list control: opening messages in read-only or editable
 * detail forms, marking them read or unread, printing, moving, deleting, and saving them as EML or
 * HTML. Detail forms are created here, and their events are wired back to handlers in this class,
 * so actions taken in a form reach the grid and the database. IMAP mails first change the server
 * through ImapHandler or an Imap connection, then the database, and then request a folder reload
 * on the ImapWorker if it is idle. Local mails go through CommonViewFunctions instead. Grid edits
 * are bracketed by BeginDataUpdate and EndDataUpdate, and RefreshList or RefreshGridDataSource
 * runs afterwards so that the list matches the stored state.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;

using Rebex.Mail;
using Rebex.Net;

using BLL.Trace;
using EmailModule.EmailDB.BLL;
using EmailModule.EmailDB.Utility;
using EmailModule.EmailDB.Views;
using EmailModule.Networking;
using EmailModule.Reports;
using Res = EmailModule.Res;
using BllModuleBase=BLL.ModuleBase;

namespace EmailModule.EmailDB.Views
{
    public partial class StyledTreeView : System.Windows.Forms.UserControl,IEmailModuleView
    {
        /// <summary>
        /// Opens a stored mail in a read-only detail form. The account is resolved from the mail's
        /// AccountId and the folder from its FolderId, and the parsed MailMessage is loaded through
        /// CommonViewFunctions before the form is built. The form's new-mail, delete, address,
        /// contact and attachment events are routed to this control's handlers.
        /// </summary>
        void ShowMailFormReadOnly(Email mail)
        {
            MailAccount account = CommonViewFunctions.GetCurrentAccount(mail.AccountId);
            MailFolder folder = DataHandling.getFolderById(mail.FolderId);
            MailMessage msg = CommonViewFunctions.GetMailMessage(mail, account);
            

            // An empty path is passed as the last argument; the import overload below passes the
            // path of its saved copy there instead.
            MailDetailReadOnly dro = new MailDetailReadOnly(account, mail, folder, msg,string.Empty);
            dro.NewMailClicked += mailRO_NewMailClicked;
            dro.EmailAddressClicked +=EmailAddressClicked;
            dro.DeleteMailClicked += mailRO_DeleteMailClicked;
            dro.CreateContact += new System.EventHandler<BllModuleBase.StringDataEventArgs>(mailView_CreateContact);
            dro.OpenAttachment += mailView.RelayOpenAttachment;
            // Marks the grid's focused row as read and refreshes the list before the form appears.
            MarkAsRead(this.FocusedRow);
            dro.Show();

        }

        /// <summary>
        /// Opens an external .eml file read-only by importing it first. The message is loaded from
        /// emlFilePath and saved as a copy in the import folder under the local-folders root. An
        /// Email record is then built from that copy and created in the database under the imported
        /// account and folder ids. The form receives a null account, the new record and the path of
        /// the copy.
        /// </summary>
        public void ShowMailFormReadOnly(string emlFilePath)
        {
            int mailAccountId = DataHandling.getImportedAccountId();
            int mailFolderId = DataHandling.getImportedFolderId();

            MailFolder mailFolder = DataHandling.getFolderById(mailFolderId);

            string saveFolder = Path.Combine(EmailApp.Instance.MailDataLocalFolders, Res.Strings.IMPORT_FOLDER_NAME);
            // The import folder is created on first use so that msg.Save below has a directory to
            // write into.
            if (!Directory.Exists(saveFolder))
            {
                Directory.CreateDirectory(saveFolder); 
            }


            // The account id prefix plus a new Guid gives a unique name on every import; for
            // example, account 7 gives "7_", the Guid, then ".eml". Importing the same file twice
            // therefore yields two separate copies and two records.
            string filename = mailAccountId + "_" + Guid.NewGuid() + ".eml";
            string tempFilename = Path.Combine(saveFolder, filename);

            //read from external path
            MailMessage msg = new MailMessage();
            // The stored copy is written by MailMessage.Save from the loaded message, not copied
            // byte for byte.
            msg.Load(emlFilePath);
            //save to external eml folder for writing email-object to db
            msg.Save(tempFilename);

            Email mail = new Email();
            // ReadFromfile fills the Email from the saved copy, so it must run after msg.Save has
            // written tempFilename.
            mail.ReadFromfile(tempFilename, filename, mailAccountId, mailFolderId);
            
            // The record is written before the form opens, so the imported mail stays in the
            // imported folder even if the form is closed without any action.
            mail.Create(EmailApp.Instance.DataAccess, false);

            // Event wiring matches the stored-mail overload, but this path marks nothing as read.
            MailDetailReadOnly dro = new MailDetailReadOnly(null, mail, mailFolder, msg,tempFilename);
            dro.NewMailClicked += mailRO_NewMailClicked;
            dro.DeleteMailClicked += mailRO_DeleteMailClicked;
            dro.EmailAddressClicked += EmailAddressClicked;
            dro.CreateContact += new System.EventHandler<BllModuleBase.StringDataEventArgs>(mailView_CreateContact);
            dro.OpenAttachment += mailView.RelayOpenAttachment;
            dro.Show();
        }

        /// <summary>
        /// Handles reply, forward or new-mail requests from a read-only form by opening an editable
        /// MailDetail for the original mail with the requested action. A failure is written to the
        /// trace instead of reaching the form, and the cursor is reset in finally either way.
        /// </summary>
        void mailRO_NewMailClicked(object sender, EmailEventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                this.ShowMailForm(e.OriginalEmail,e.Action);
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmailModule::StyledTreeView::DetailReadOnly_NewMailClicked: " + ex.ToString(), Tracer.MessageTypes.Info);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }
        /// <summary>
        /// Opens a new mail addressed to the clicked address through the string overload of
        /// ShowMailForm. Errors are traced, and the cursor is reset in finally.
        /// </summary>
        void EmailAddressClicked(object sender, BllModuleBase.StringDataEventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                this.ShowMailForm(e.Data);
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmailModule::StyledTreeView::MailView_EmailLinkClicked: " + ex.ToString(), Tracer.MessageTypes.Info);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }
        /// <summary>
        /// Deletes the mail shown in a read-only form through deleteMails(Email), which moves it to
        /// trash or deletes it for good depending on its folder. Failures are only traced, so the
        /// form never sees an error.
        /// </summary>
        void mailRO_DeleteMailClicked(object sender, EmailEventArgs e)
        {
            try
            {
                this.deleteMails(e.OriginalEmail);
           
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmailModule::StyledTreeView::MailDetailReadOnly_DeleteClicked: " + ex.ToString(), Tracer.MessageTypes.Info);
            }

        }
        #region mailview events
        /// <summary>
        /// Builds a report for the focused mail and shows its preview; any failure is traced.
        /// </summary>
        void mailView_PrintAsTextRequested(object sender, EventArgs e)
        {
            try
            {
                printAsText();
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmailModule::StyledTreeView::MailView_PrintAsText: " + ex.ToString(), Tracer.MessageTypes.Info);
            }
        }


        /// <summary>
        /// Saves the focused mail as HTML through a save dialog. Exceptions, including IMAP
        /// download failures, are traced rather than shown.
        /// </summary>
        void mailView_SaveAsHtmlRequested(object sender, EventArgs e)
        {
            try
            {
                saveSingleMail_HTML();
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmailModule::StyledTreeView::MailView_SaveAsHtml: " + ex.ToString(), Tracer.MessageTypes.Info);
            }
        }

        /// <summary>
        /// Saves the focused mail as EML; exceptions are traced rather than shown.
        /// </summary>
        private void mailView_SaveAsEmlRequested(object sender, System.EventArgs e)
        {
            try
            {
                saveSingleMail_EML();
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmailModule::StyledTreeView::MailView_SaveAsEml: " + ex.ToString(), Tracer.MessageTypes.Info);
            }

        }

        /// <summary>
        /// Relays the create-contact request, with its string data unchanged, to the createContact
        /// subscribers, with this control as sender. Nothing happens when there are no subscribers.
        /// </summary>
        private void mailView_CreateContact(object sender, BllModuleBase.StringDataEventArgs e)
        {
            try
            {
                if (createContact != null)
                {
                    createContact(this, e);
                }
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmailModule::StyledTreeView::MailView_CreateContact: " + ex.ToString(), Tracer.MessageTypes.Info);
            }

        }
        #endregion




        /// <summary>
        /// The mark methods pass false to SetReadStatus for read and true for unread, then refresh
        /// the list. This overload acts on all selected rows.
        /// </summary>
        private void MarkAsRead()
        {
            MailCentral.Instance.SetReadStatus(SelectedRows, false);
            this.RefreshList();
        }
        /// <summary>
        /// Converts the grid row to an email object through MCEmail.FromDataRowView before its
        /// status is set.
        /// </summary>
        private void MarkAsRead(DataRowView currentRow)
        {
            MailCentral.Instance.SetReadStatus(MCEmail.FromDataRowView(currentRow), false);
            this.RefreshList();
        }
        private void MarkAsRead(Email mail)
        {
            MailCentral.Instance.SetReadStatus(mail, false);
            this.RefreshList();
        }
        private void MarkAsUnRead(Email mail)
        {
            MailCentral.Instance.SetReadStatus(mail, true);
            this.RefreshList();
        }
        /// <summary>
        /// Besides refreshing, this method stops the timer, which the other mark methods leave
        /// running.
        /// </summary>
        private void MarkAsUnread()
        {
            MailCentral.Instance.SetReadStatus(SelectedRows, true);
            this.RefreshList();
            this.timer.Stop();
        }
        /// <summary>
        /// Builds a report for the focused mail, stores it in the shared report field and opens its
        /// page setup dialog.
        /// </summary>
        private void showPageSetup()
        {

            report = CommonViewFunctions.CreateReport(FocusedEmail);
            
            report.ShowPageSetupDialog();
        }



        /// <summary>
        /// Prints the focused mail as text by showing the report's preview dialog; the report is
        /// rebuilt on every call.
        /// </summary>
        private void printAsText()
        {

            report = CommonViewFunctions.CreateReport(FocusedEmail);
            report.ShowPreviewDialog();
        }

        /// <summary>
        /// Prints HTML mails through the mail view's own printing and falls back to the text report
        /// for mails without an HTML body.
        /// </summary>
        private void print()
        {
            MailMessage msg = CommonViewFunctions.GetMailMessage(FocusedEmail);

            if (msg.HasBodyHtml)
            {
                mailView.Print(msg);
                return;
            }
            printAsText();
        }

        /// <summary>
        /// Moves the selected rows from the current folder to targetFolderId. Nothing happens when
        /// source and target are the same folder, or when exactly one of them is an IMAP folder,
        /// because IMAP mails move on the server while local mails move only in the database. Local
        /// moves take one of three paths: out of trash, out of the virtual inbox, or out of any
        /// other folder. Afterwards the moved rows leave the grid, or the grid is reloaded for the
        /// virtual inbox, and unread-count listeners are notified.
        /// </summary>
        private void moveMails(int targetFolderId)
        {
            bool hideRows = true;
            bool sourceIsImap = false;

            int sourceFolderId = this.CurrentFolderId;
            if (sourceFolderId == targetFolderId)
            {
                return;
            }

            MailFolder sourceFolder = DataHandling.getFolderById(sourceFolderId);
            MailFolder targetFolder = DataHandling.getFolderById(targetFolderId);

            // A missing source folder counts as non-IMAP, so such a move takes the local path.
            sourceIsImap = sourceFolder != null && sourceFolder.IsImap;

            // Mixed moves return without a message; for example, a move from an IMAP inbox to a
            // local folder stops here.
            if (targetFolder.IsImap != sourceIsImap)
            {
                return;
            }

            if (sourceIsImap)
            {
                moveImapMailsToFolder(sourceFolder, targetFolder);
            }
            else
            {
                // folderTypedict must hold the current folder id, or the indexer throws
                // KeyNotFoundException.
                MailFolder.MailFolderType currentType = folderTypedict[CurrentFolderId];

                if (currentType == MailFolder.MailFolderType.trash)
                {
                    // The true flag is passed only when moving out of trash.
                    CommonViewFunctions.MovePopMailsToFolder(sourceFolderId, targetFolderId,
                        true, SelectedRows);
                }
                else if (CurrentFolderId == Constants.vInboxFolderId)
                {
                    // Rows are not deleted from the grid here; the grid data source is reloaded at
                    // the end instead.
                    hideRows = false;
                    CommonViewFunctions.MoveVirtualMailsToFolder(targetFolderId,
                         SelectedRows);
                }
                else
                {
                    CommonViewFunctions.MovePopMailsToFolder(sourceFolderId, targetFolderId,
                           false, SelectedRows);
                }
            }

            if (hideRows)
            {
                // Deleting the selected rows between BeginDataUpdate and EndDataUpdate updates the
                // grid once rather than row by row, without reloading the data source.
                this.gridViewMails.BeginDataUpdate();
                this.gridViewMails.DeleteSelectedRows();
                this.gridViewMails.EndDataUpdate();
            }
            else
            {
                this.RefreshGridDataSource(true);
            }
            
            // Listeners are notified on both paths, since a move changes the unread counts of both
            // folders.
            FireUnreadRefreshNeeded();
            
        }
        /// <summary>
        /// sourceFolder.IsImap must be true
        /// </summary>
        /// <param name="sourceFolder"></param>
        /// <param name="targetFolder"></param>
        private void moveImapMailsToFolder(MailFolder sourceFolder, MailFolder targetFolder)
        {

            //create connection to server and move messages 

            if (this.SelectedRows == null || this.SelectedRows.Count < 1)
            {
                // With no selection, the method returns and nothing is moved.
                return;
            }

            // The account comes from the first selected row only, so all selected rows are moved
            // with that account's connection.
            int accountId = (int)this.SelectedRows[0]["ACCOUNTID"];
            MailAccount account = DataHandling.getAccountById(accountId);

            // The server move comes first and the database move follows, so the local rows follow
            // the server state.
            ImapHandler.MoveMails(sourceFolder, targetFolder, this.SelectedRows, account,true);

            //move in db
            DataHandling.MoveMails(sourceFolder.FolderID, targetFolder.FolderID, this.SelectedRows);

            // Only the target folder is queued for reload. If the ImapWorker is already busy, this
            // request is dropped rather than queued.
            List<MailFolder> foldersToReload = new List<MailFolder>();

            foldersToReload.Add(targetFolder);

            ImapWorkerArgu arg = new ImapWorkerArgu(account, foldersToReload);
            if (!this.ImapWorker.IsBusy)
            {
                this.ImapWorker.RunWorkerAsync(arg);
            }
        }


        /// <summary>
        /// Opens a blank compose form. The virtual all-accounts selection is not a real account, so
        /// the default account is used there. newMergeMail is passed through to MailDetail
        /// unchanged.
        /// </summary>
        private void ShowMailForm(bool newMergeMail)
        {

            MailAccount theAccount = this.CurrentAccount;

            if (theAccount.AccountId == Constants.AllAccountsId)
            {
                theAccount = DataHandling.getDefaultAccount();
            }
            MailDetail m = new MailDetail(theAccount, newMergeMail);
            m.SentMail += new EventHandler<SentMailEventArgs>(newMail_SentMail);
            m.DraftCreated += new EventHandler<IntDataEventArgs>(newMail_DraftCreated);
            m.Show();

        }
        /// <summary>
        /// Opens a compose form for the focused mail with the given action. The account switches to
        /// the mail's own account when it differs from the current one, as happens in virtual
        /// folders. For IMAP folders the message file is fetched from the server into the mail-data
        /// root, under the account's address and the mail's file name, when it is not already
        /// there. A download failure is only traced, and the form still opens.
        /// </summary>
        private void ShowMailForm(MailDetail.Actions action)
        {
            MailAccount account = this.CurrentAccount;
            Email mail = FocusedEmail;
            MailFolder folder = DataHandling.getFolderById(mail.FolderId);

            // Mail can be from another account if it was opened from virtual folders
            if (mail.AccountId != account.AccountId)
            {
                account = DataHandling.getAccountById(mail.AccountId);
            }
            if (folder.IsImap)
            {
                string filename = Path.Combine(EmailApp.Instance.MailDataRoot, account.MailAddress);
                filename = Path.Combine(filename, mail.Filename);
                if (!File.Exists(filename))
                {
                    try
                    {
                        // The connection is disposed by the using block, whether the download
                        // succeeds or throws.
                        using (Imap imp = EmailApp.GetImap(account))
                        {
                            imp.SelectFolder(folder.FolderName);
                            imp.GetMessage(mail.EmailIdServer, filename);
                        }
                    }
                    catch (System.Exception ex)
                    {

                        Tracer.Instance.WriteLine("EmailModule::StyledTreeView::replyMail_Click::DownloadImagMSG: " + ex.ToString(), Tracer.MessageTypes.Info);
                    }
                }
            }


            // The sent and draft events lead back to newMail_SentMail and newMail_DraftCreated,
            // which update statuses and the grid.
            MailDetail m = new MailDetail(account, mail, folder, action);
            m.SentMail += new EventHandler<SentMailEventArgs>(newMail_SentMail);
            m.DraftCreated += new EventHandler<IntDataEventArgs>(newMail_DraftCreated);
            m.Show();
        }

        /// <summary>
        /// Works like the action overload but uses the given mail instead of the focused row, and
        /// resolves the account through CommonViewFunctions.GetCurrentAccount. The form is also
        /// brought to the front after Show.
        /// </summary>
        private void ShowMailForm(Email mail, MailDetail.Actions action)
        {


            MailAccount account = CommonViewFunctions.GetCurrentAccount(mail.AccountId);
            MailFolder folder = DataHandling.getFolderById(mail.FolderId);

            if (folder.IsImap)
            {
                string filename = Path.Combine(EmailApp.Instance.MailDataRoot, account.MailAddress);
                filename = Path.Combine(filename, mail.Filename);
                if (!File.Exists(filename))
                {
                    try
                    {
                        using (Imap imp = EmailApp.GetImap(account))
                        {
                            imp.SelectFolder(folder.FolderName);
                            imp.GetMessage(mail.EmailIdServer, filename);
                        }
                    }
                    catch (System.Exception ex)
                    {

                        Tracer.Instance.WriteLine("EmailModule::StyledTreeView::replyMail_Click::DownloadImagMSG: " + ex.ToString(), Tracer.MessageTypes.Info);
                    }
                }
            }

            MailDetail m = new MailDetail(account, mail, folder, action);
            m.SentMail += new EventHandler<SentMailEventArgs>(newMail_SentMail);
            m.DraftCreated += new EventHandler<IntDataEventArgs>(newMail_DraftCreated);
            m.Show();
            m.BringToFront();



        }

        /// <summary>
        /// opens a mail form, prefilling emailadress
        /// </summary>
        /// <param name="preDefReceiver"></param>
        private void ShowMailForm(string preDefReceiver)
        {

            MailAccount account = this.CurrentAccount;
            // As for a new mail, the all accounts id is written from the default account.
            if (account.AccountId == Constants.AllAccountsId)
            {
                account = DataHandling.getDefaultAccount();
            }


            // The form is not a merge mail; only the receiver is prefilled before Show.
            MailDetail m = new MailDetail(account, false);
            m.PreDefReceiver = preDefReceiver;
            m.SentMail += new EventHandler<SentMailEventArgs>(newMail_SentMail);
            m.DraftCreated += new EventHandler<IntDataEventArgs>(newMail_DraftCreated);
            m.Show();
        }
        /// <summary>
        /// Opens a mail form and fills fields with predefined informations
        /// </summary>
        /// <param name="to"></param>
        /// <param name="cc"></param>
        /// <param name="bcc"></param>
        /// <param name="subject"></param>
        /// <param name="body"></param>
        /// <param name="topMost"></param>
        private void ShowMailForm(string to, string cc, string bcc, string subject, string body, bool topMost)
        {

            MailAccount account = this.CurrentAccount;
            if (account.AccountId == Constants.AllAccountsId)
            {
                account = DataHandling.getDefaultAccount();
            }

            // All five prefill fields are set before Show; null or empty values are passed to the
            // form unchanged.
            MailDetail m = new MailDetail(account, false);
            m.PreDefReceiver = to;
            m.PreDefBCC = bcc;
            m.PreDefBody = body;
            m.PreDefCC = cc;
            m.PreDefSubject = subject;
            m.SentMail += new EventHandler<SentMailEventArgs>(newMail_SentMail);
            m.DraftCreated += new EventHandler<IntDataEventArgs>(newMail_DraftCreated);
            m.Show();
            // TopMost is set after Show, so it applies to the form once it is already visible.
            m.TopMost = topMost;
        }

        /// <summary>
        /// Runs after a compose form has sent a mail. It updates the original mail's status to
        /// answered or forwarded, then sends the outgoing queue and reloads the grid while keeping
        /// its scroll position. An OriginalMailId of 0 or less means there is no original mail, so
        /// no status changes.
        /// </summary>
        private void newMail_SentMail(object sender, SentMailEventArgs e)
        {
            try
            {

                if (e.IsImap)
                {
                    if (e.OriginalMailId > 0)
                    {
                        // For IMAP replies the server gets both the Answered and Seen flags on the
                        // original, and then the database status is set. Forwards update only the
                        // database and leave the server flags as they are.
                        if (e.Action == MailDetail.Actions.Reply || e.Action == MailDetail.Actions.ReplyAll)
                        {
                            Email imapMail = DataHandling.getEmailById(e.OriginalMailId);
                            MailFolder imapFolder = DataHandling.getFolderById(imapMail.FolderId);

                            ImapMessageSet messages = new ImapMessageSet();
                            messages.Add(imapMail.EmailIdServer);

                            // The connection comes from ImapPool by account id and is disposed at
                            // the end of the using block.
                            using (Imap imap = ImapPool.Instance.GetConnection(imapMail.AccountId))
                            {
                                imap.SelectFolder(imapFolder.FolderName);

                                //reply flag on imap server
                                imap.SetMessageFlags(messages, ImapFlagAction.Add,
                                    ImapMessageFlags.Answered);

                                //read flag on imap server
                                imap.SetMessageFlags(messages, ImapFlagAction.Add,
                                    ImapMessageFlags.Seen);

                            }

                            MailCentral.Instance.SetStatus_DB(e.OriginalMailId,
                            (int)EmailStatus.Answered, 0);
                        }
                        if (e.Action == MailDetail.Actions.Forward)
                        {

                            MailCentral.Instance.SetStatus_DB(e.OriginalMailId, (int)EmailStatus.Forwarded, 0);
                        }

                    }

                }
                else
                {
                    if (e.OriginalMailId > 0)
                    {
                        // Local mails get only a database status: Forwarded for Forward, Answered
                        // for Reply or ReplyAll. Any other action leaves the status unchanged.
                        if (e.Action == MailDetail.Actions.Reply || e.Action == MailDetail.Actions.ReplyAll || e.Action == MailDetail.Actions.Forward)
                        {
                            int icon;
                            if (e.Action == MailDetail.Actions.Forward)
                            {
                                icon = (int)EmailStatus.Forwarded;
                            }
                            else
                            {
                                icon = (int)EmailStatus.Answered;
                            }
                            MailCentral.Instance.SetStatus_DB(e.OriginalMailId, icon, 0);
                        }

                    }

                }
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmailModule::StyledTreeView::SentMail_EventHandler::" + ex.ToString(),Tracer.MessageTypes.Info);
            }
            finally
            {
                // The outgoing queue is sent even when the status update above failed (an IMAP
                // server that is unreachable or refuses the flags), so the mail does not stay in
                // the outbox.
                EmailApp.Instance.MailSender.Send();

                // The top visible row index is saved before the reload and written back
                // afterwards, so the list does not jump to its first row.
                int topRow = this.gridViewMails.TopRowIndex;
                this.RefreshGridDataSource(true);

                RefreshList();
                this.gridViewMails.TopRowIndex = topRow;
            }

        }
        /// <summary>
        /// Reacts to a saved draft. It reloads the grid if the local draft folder is shown, and for
        /// accounts with ImapSaveDrafts it stores a copy of the draft in the account's IMAP draft
        /// folder, flagged Seen. e.IntData is the draft's email id, and any failure, such as a
        /// server error, is only traced.
        /// </summary>
        private void newMail_DraftCreated(object sender, IntDataEventArgs e)
        {
            try
            {
                // The draft folder is looked up as a local POP folder, so the reload depends only
                // on whether that folder is currently open.
                MailFolder draftFolder = DataHandling.getLocalPopFolder("draft");

                if (this.CurrentFolderId == draftFolder.FolderID)
                    this.RefreshGridDataSource(true);



                Email draftEmail = DataHandling.getEmailById(e.IntData);
                MailAccount account = DataHandling.getAccountById(draftEmail.AccountId);

                if (account.ImapSaveDrafts)
                {
                    using (ImapPool.Instance.GetConnection(account))
                    {
                        MailMessage msg = CommonViewFunctions.GetMailMessage(draftEmail, account);
                        using (Imap imp = ImapPool.Instance.GetConnection(account))
                        {
                            imp.StoreMessage(account.ImapDraftFolder, msg, ImapMessageFlags.Seen);
                        }
                    }
                   
                }


            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmailModule::StyledTreeView::DraftCreated_Event::" + ex.ToString(), Tracer.MessageTypes.Info);
            }
            

        }

        
        /// <summary>
        /// Restores focus near a row handle after rows were removed. A handle past the end is
        /// clamped to the last row; for example, handle 9 with 7 rows left becomes 6. With select
        /// set to true, the row is also selected. When no rows remain, the handle becomes -1 and
        /// the mail view is cleared; otherwise the focused row is loaded into the view.
        /// </summary>
        private void restoreRowHandle(int currentRowHandle, bool select)
        {
            if (currentRowHandle >= gridViewMails.DataRowCount)
            {
                currentRowHandle = gridViewMails.DataRowCount - 1;
            }

            if (select)
            {
                gridViewMails.SelectRow(currentRowHandle);
                gridViewMails.FocusedRowHandle = currentRowHandle;
            }
            else
            {
                gridViewMails.FocusedRowHandle = currentRowHandle;
            }

            if (gridViewMails.DataRowCount <= 0)
            {
                mailView.ClearView(true);
            }
            else if (gridViewMails.DataRowCount >= 1)
            {
                loadFocusedRow();
            }
        }
        /// <summary>
        /// Computes the handle to refocus after the selection is deleted. With one or no selected
        /// row, it is the focused handle; with several, it subtracts count minus 1, so focused
        /// handle 10 with 3 selected gives 8. That result is the first selected row when the
        /// selection is a contiguous block ending at the focused row.
        /// </summary>
        private int saveCurrentRowHandle()
        {
            //backup rowhandle of the focused(last selected) row
            int currentRowHandle = gridViewMails.FocusedRowHandle;
            int selectedRowCount = SelectedRows.Count;
            int currentRowHandle2;
            if (selectedRowCount <= 1)
            {
                currentRowHandle2 = currentRowHandle;
            }
            else
            {
                currentRowHandle2 = currentRowHandle - selectedRowCount + 1;

            }
            return currentRowHandle2;
        }
        /// <summary>
        /// Deletes all selected rows, which can span accounts and folders, grouping them by account
        /// and then by folder. In IMAP accounts, mails outside trash move to the account's trash on
        /// the server and in the database, while mails already in trash are deleted from the server
        /// and the local store. Trash and every touched folder are then queued for reload if the
        /// ImapWorker is idle. Local mails are deleted folder by folder, and afterwards the grid
        /// drops the selected rows and focus returns near the old position.
        /// </summary>
        private void deleteMails()
        {
            this.Cursor = Cursors.WaitCursor;
            // The refocus handle is computed before any row is removed, while the selection is
            // still intact.
            int currentRowHandle = saveCurrentRowHandle();

            gridViewMails.BeginDataUpdate();
            try
            {

                // could contain imap or pop3 mails from different accounts and from diffrent folders
                Dictionary<int, List<System.Data.DataRowView>> mailbox_access =
                    CommonViewFunctions.SortSelectedMailsByAccountRow(this.SelectedRows);

                foreach (int accId in mailbox_access.Keys)
                {
                    MailAccount account = CommonViewFunctions.GetCurrentAccount(accId);
                    List<System.Data.DataRowView> mails2 = mailbox_access[accId];
                    // sort the mails in relation to the folders of the mails
                    Dictionary<int, List<System.Data.DataRowView>> mailDictFolders =
                        CommonViewFunctions.SortSelectedMailsByFolderRow(mails2);
                    if (account.IsImap)
                    {

                        List<MailFolder> mfolders = new List<MailFolder>();
                        int accountTrashId = DataHandling.getTrashIdOfAccount(account);


                        MailFolder trashf = DataHandling.getFolderById(accountTrashId);
                        // Trash always goes into the reload list, even when no mail is moved
                        // there.
                        mfolders.Add(trashf);

                        foreach (int folderId in mailDictFolders.Keys)
                        {
                            List<System.Data.DataRowView> mails = mailDictFolders[folderId];
                            MailFolder folder = DataHandling.getFolderById(folderId);
                            mfolders.Add(folder);

                        
                            // check if emptyTrash
                            if (folderId == accountTrashId)
                            {
                                // Mails selected inside trash itself are deleted for good instead
                                // of being moved to trash again.
                                deleteImapMailsFinally(account, trashf, mails);
                                continue;
                            }

                            //pass only ids to method                        
                            List<int> localIdsToMove = new List<int>();
                            List<string> serverIdsToMove = new List<string>();

                            foreach (System.Data.DataRowView row in mails)
                            {
                                // Only ids go to the move: EMAILID for the database and
                                // EMAILIDSERVER, as a string, for the server.
                                localIdsToMove.Add((int)row["EMAILID"]);
                                serverIdsToMove.Add(row["EMAILIDSERVER"].ToString());
                            }
                            moveImapMailsToFolder(folderId, accountTrashId, account,
                                serverIdsToMove, localIdsToMove
                                );
                        }
                        // One reload request is made per account. If the worker is still busy from
                        // an earlier account, this account's reload is skipped.
                        ImapWorkerArgu arg = new ImapWorkerArgu(account, mfolders);
                        if (!this.ImapWorker.IsBusy)
                        {
                            this.ImapWorker.RunWorkerAsync(arg);
                        }



                    }
                    else
                    {
                        foreach (int folderId in mailDictFolders.Keys)
                        {
                            List<System.Data.DataRowView> mails = mailDictFolders[folderId];
                            CommonViewFunctions.DeletePopMails(folderId, mails);
                        }


                    }



                }
            
                //finally update rows in grid
                this.ignoreFocusedChangedEvent = true;
                // The flag set just before keeps focused-row-changed handling off while rows
                // disappear; finally resets it.
                gridViewMails.DeleteSelectedRows();
            }
            finally
            {
                // The grid leaves its update and the focus events come back after a failed
                // server move or delete too.
                gridViewMails.EndDataUpdate();
                this.ignoreFocusedChangedEvent = false;
            }
            
            // Focus is restored after EndDataUpdate, when DataRowCount already reflects the
            // removed rows.
            restoreRowHandle(currentRowHandle, true);
            this.RefreshList();
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Deletes a single mail, as requested from a read-only form. IMAP mails go to trash, or
        /// are deleted for good when already in trash, and local mails are deleted through
        /// CommonViewFunctions. The grid is reloaded only when the mail's folder is the one shown.
        /// </summary>
        private void deleteMails(Email mail)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                gridViewMails.BeginDataUpdate();
                try
                {
                    MailFolder folder = DataHandling.getFolderById(mail.FolderId);

                    if (folder.IsImap)
                    {
                        deleteImapMails(mail);
                    }
                    else
                    {
                        CommonViewFunctions.DeletePopMails(mail);
                    }
                }
                finally
                {
                    gridViewMails.EndDataUpdate();
                }
                if (this.CurrentFolderId == mail.FolderId)
                {
                    this.RefreshGridDataSource(true);
                }
                this.RefreshList();
            }
            finally
            {
                // The wait cursor goes after a failed server move or delete too.
                this.Cursor = Cursors.Default;
            }
        }
        /// <summary>
        /// Chooses between final deletion and a move to trash by comparing the mail's folder with
        /// the account's trash id.
        /// </summary>
        private void deleteImapMails(Email mail)
        {
            MailAccount account = CommonViewFunctions.GetCurrentAccount(mail.AccountId);
            int currentFolderId = mail.FolderId;
            int accountTrashId = DataHandling.getTrashIdOfAccount(account);


            MailFolder currentFolder = DataHandling.getFolderById(currentFolderId);
            MailFolder trashFolder = DataHandling.getFolderById(accountTrashId);

            if (currentFolderId == accountTrashId)
            {
                deleteImapMailsFinally(account, accountTrashId, mail);
                return;
            }
            else
            {
                moveImapMailsToFolder(currentFolder, trashFolder, mail);
            }

        }
        /// <summary>
        /// Moves a single IMAP mail on the server, then in the database, then queues a reload of
        /// the target folder if the ImapWorker is idle.
        /// </summary>
        private void moveImapMailsToFolder(MailFolder sourceFolder, MailFolder targetFolder, Email mail)
        {
            List<Email> emailsToMove = new List<Email>();
            emailsToMove.Add(mail);

            MailAccount account = DataHandling.getAccountById(mail.AccountId);
            ImapHandler.MoveMails(sourceFolder, targetFolder, emailsToMove, account,true);

            //move in db
            DataHandling.MoveMails(sourceFolder.FolderID , targetFolder.FolderID, emailsToMove);
            
            List<MailFolder> foldersToReload = new List<MailFolder>();
            foldersToReload.Add(targetFolder);

            ImapWorkerArgu arg = new ImapWorkerArgu(account, foldersToReload);
            if (!this.ImapWorker.IsBusy)
            {
                this.ImapWorker.RunWorkerAsync(arg);
            }
        }
        /// <summary>
        /// Use this only if you are sure, that the serverids are existing on server aswell.
        /// Local mails will be moved
        /// </summary>
        /// <param name="folderFromId"></param>
        /// <param name="folderToId"></param>
        /// <param name="account"></param>
        /// <param name="serverIdsToMove"></param>
        /// <param name="localIdsToMove"></param>
        private void moveImapMailsToFolder(int folderFromId, int folderToId, MailAccount account,
            IEnumerable<string> serverIdsToMove, IEnumerable<int> localIdsToMove)
        {
            //create connection to server and move messages 

            MailFolder folderFrom = DataHandling.getFolderById(folderFromId);
            MailFolder folderTo = DataHandling.getFolderById(folderToId);
            // This id-based overload queues no folder reload; deleteMails queues one per account
            // after all of its folders are handled.
            ImapHandler.MoveMails(folderFrom, folderTo, serverIdsToMove, account,true);



            //move in db
            DataHandling.MoveMails(folderFromId, folderToId, localIdsToMove);


        }
        /// <summary>
        /// Deletes one mail from the server trash, queues a trash reload when the worker is idle,
        /// and then removes the local mail through IOMaster.
        /// </summary>
        private void deleteImapMailsFinally(MailAccount account, int trashFolderId, Email mail)
        {
            List<Email> emails = new List<Email>();
            emails.Add(mail);
            MailFolder trash = DataHandling.getFolderById(trashFolderId);

            ImapHandler.DeleteMails(trash, emails, account);

            List<MailFolder> foldersToReload = new List<MailFolder>();
            foldersToReload.Add(trash);

            ImapWorkerArgu arg = new ImapWorkerArgu(account, foldersToReload);
            if (!this.ImapWorker.IsBusy)
            {
                this.ImapWorker.RunWorkerAsync(arg);
            }

            IOMaster.deleteMails(emails);
        }
        /// <summary>
        /// Row-based final delete used by deleteMails: the server delete comes first, then the
        /// local delete. The caller's reload list already contains the trash folder.
        /// </summary>
        private void deleteImapMailsFinally(MailAccount account, MailFolder trashFolder, List<System.Data.DataRowView> mails)
        {

            // no goto asynch here

            ImapHandler.DeleteMails(trashFolder, mails, account);

            IOMaster.deleteMails(mails);

        }
        /// <summary>
        /// Saves the selection as EML. A single selected row goes through the single-mail save of
        /// the focused mail and several rows through the multiple-mail save; with no selection,
        /// nothing happens.
        /// </summary>
        private void saveSelectedMail_EML()
        {
            if (this.SelectedRows == null || this.SelectedRows.Count < 1)
            {
                return;
            }
            if (this.SelectedRows.Count == 1)
            {
                saveSingleMail_EML();
            }
            else
            {
                saveMultipleMails_EML();
            }
        }
        /// <summary>
        /// Same dispatch as the EML save, for HTML output.
        /// </summary>
        private void saveSelectedMail_HTML()
        {
            if (this.SelectedRows == null || this.SelectedRows.Count < 1)
            {
                return;
            }
            if (this.SelectedRows.Count == 1)
            {
                saveSingleMail_HTML();
            }
            else
            {
                saveMultipleMails_HTML();
            }
        }
        /// <summary>
        /// Loads the focused mail's message and writes it as HTML to a location the user chooses.
        /// The account's local file is used when it exists. Otherwise IMAP mails are downloaded
        /// from the server and local mails are read from the import folder.
        /// </summary>
        private void saveSingleMail_HTML()
        {
            if (this.FocusedEmail == null)
                return;

            Email email = this.FocusedEmail;

            MailMessage mailToSave = new MailMessage();
            // The option is set on this instance, which the Load calls fill; the IMAP download
            // assigns a new object instead.
            mailToSave.Options |= Rebex.Mime.MimeOptions.ConvertHtmlBodyToPlainText;
            MailAccount theAccount = CommonViewFunctions.GetCurrentAccount(email.AccountId);

            MailFolder correctFolder = DataHandling.getFolderById(email.FolderId);

            string dir = EmailApp.Instance.getAccountPath(theAccount.AccountId);
            String filenameLocal = Path.Combine(dir, email.Filename);
            if (theAccount.IsImap)
            {
                if (File.Exists(filenameLocal))
                {
                    mailToSave.Load(filenameLocal);
                }
                else
                {
                    using (Imap imp = ImapPool.Instance.GetConnection(theAccount))
                    {
                        imp.SelectFolder(correctFolder.FolderName);

                        mailToSave = imp.GetMailMessage(email.EmailIdServer);
                    }
                }
            }
            else
            {
                if (File.Exists(filenameLocal))
                {
                    mailToSave.Load(filenameLocal);
                }
                else
                {
                    // The three-part Combine gives the local-folders root, the import folder name
                    // and the file name, which is where ShowMailFormReadOnly(string) saves
                    // imported copies.
                    filenameLocal = Path.Combine(EmailApp.Instance.MailDataLocalFolders, Res.Strings.IMPORT_FOLDER_NAME, email.Filename);
                    mailToSave.Load(filenameLocal);
                }
            }

            // The subject, made safe for a file name, becomes the suggested name; for example,
            // subject Report gives Report.html.
            string fname = EmailModule.Utility.makeSafeFileName(mailToSave.Subject) + ".html";
            this.sfdSaveMail.FileName = fname;
            this.sfdSaveMail.Filter = Res.Strings.SAVEFILEDIALOG_FILTER_HTML;

            DialogResult result = sfdSaveMail.ShowDialog();
            if (result == DialogResult.OK)
            {
                // SaveMailMessage_HTML receives both the chosen directory and the full file name.
                string folder = System.IO.Path.GetDirectoryName(sfdSaveMail.FileName);
                CommonViewFunctions.SaveMailMessage_HTML(folder, this.sfdSaveMail.FileName, mailToSave);
            }
        }



    }
}
