/*
 * Carries out the mail actions of the view: saving mails as EML or HTML, opening compose, reply
 * and forward windows, opening mails and marking them read, moving and deleting mails, imports,
 * and the background workers that load the focused mail and the mail list. Actions on several
 * mails split the grid selection by account and then by folder through CommonViewFunctions, and
 * branch on the IMAP flag. IMAP actions talk to the server through an ImapPool connection or
 * EmailApp.GetImap and then change the database; local and POP actions go through DataHandling and
 * IOMaster. After most IMAP moves and deletes, ImapWorker is started with the affected folder when
 * it is idle. MailHandler takes the newest row from the shared EmailApp.Instance.rowStack, and
 * MailFetcher merges each fetched batch into dtSource and moves currentBatchCount on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;

using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;

using Rebex.Mail;
using Rebex.Net;

using BLL.Trace;

using EmailModule.EmailDB.Utility;
using EmailModule.EmailDB.BLL;
using EmailModule.EmailDB;
using EmailModule.EmailDB.DAL;
using System.Threading;

namespace EmailModule.EmailDB.Views
{
	public partial class IpadView : DevExpress.XtraEditors.XtraUserControl, IEmailModuleView
	{
        /// <summary>
        /// Writes each selected mail as HTML into one folder the user picks. The selection is
        /// grouped by account, then by folder. For IMAP, one pooled connection is held for the
        /// whole account, so each folder is selected once; a mail whose cached file exists in the
        /// account path is read from disk, and any other is fetched by its server id. POP and local
        /// mails are read from the account path, falling back to the import folder.
        /// </summary>
        private void saveMultipleMails_HTML()
        {
            DialogResult r = this.fbdSaveMails.ShowDialog();
            // A cancelled dialog ends the action before any mail is read or any connection is
            // opened.
            if (r != DialogResult.OK)
            {
                return;
            }

            // Keys are account ids; each value holds the selected rows of that account, which are
            // then split by folder below.
            Dictionary<int,List<DataRowView>> dicMailRows = CommonViewFunctions.SortSelectedMailsByAccountRow(
                this.SelectedRows);
            string selectedPath = this.fbdSaveMails.SelectedPath;

            foreach (int accId in dicMailRows.Keys)
            {
                var accMails = dicMailRows[accId];
                var currentAccount = CommonViewFunctions.GetCurrentAccount(accId);
                var accPath = EmailApp.Instance.getAccountPath(accId);
                // This one message object is loaded again for every POP or local mail below; the
                // IMAP branch builds a new message per mail instead.
                var emptyMail = new Rebex.Mail.MailMessage();

                    Dictionary<int, List<DataRowView>> dicRows = CommonViewFunctions.SortSelectedMailsByFolderRow(accMails);

                    if (currentAccount.IsImap == true)
                    {
                        // The connection is disposed in the finally block below, also when a load
                        // or save throws; the exception still leaves the method, and the remaining
                        // accounts are not saved.
                        var currImap = EmailModule.Networking.ImapPool.Instance.GetConnection(currentAccount);

                        try
                        {
                            foreach (var folderId in dicRows.Keys)
                            {
                                var folder = DataHandling.getFolderById(folderId);
                                // The folder must be selected before GetMailMessage, because IMAP
                                // server ids are looked up inside the selected folder.
                                currImap.SelectFolder(folder.FolderName);
                                var rows = dicRows[folderId];
                                foreach (var row in rows)
                                {
                                    var fileName = (string)row["FILENAME"];
                                    var filePath = Path.Combine(accPath, fileName);
                                    var mail = new Rebex.Mail.MailMessage();

                                    // The cached file is preferred, so the server is contacted
                                    // only for mails not yet stored in the account path.
                                    if (File.Exists(filePath))
                                    {
                                        mail.Load(filePath);
                                    }
                                    else
                                    {
                                        mail = currImap.GetMailMessage((string)row["EMAILIDSERVER"]);
                                    }
                                    CommonViewFunctions.SaveMailMessage_HTML(this.fbdSaveMails.SelectedPath, mail);
                                }
                            }
                        }
                        finally
                        {
                            if (currImap != null)
                            {
                                currImap.Dispose();
                            }
                        }
                    }
                  
                    else 
                    {
                        //Pop or LocalMail
                        foreach (int fid in dicRows.Keys)
                        {
                            var rows = dicRows[fid];
                            foreach (var row in rows)
                            {
                                var filename = (string)row["FILENAME"];
                                var filepath = Path.Combine(accPath, filename);
                                if (!File.Exists(filepath))
                                {
                                    // The fallback path is the folder named by
                                    // Res.Strings.IMPORT_FOLDER_NAME under MailDataLocalFolders,
                                    // with the same file name.
                                    filepath = Path.Combine(EmailApp.Instance.MailDataLocalFolders, Res.Strings.IMPORT_FOLDER_NAME, filename);
                                }
                                emptyMail.Load(filepath);
                                CommonViewFunctions.SaveMailMessage_HTML(this.fbdSaveMails.SelectedPath, emptyMail);
                            }
                        }
                    }
            }
        }
        
        /// <summary>
        /// Shows the rules dialog modally. rules_ruleExecuted is hooked before ShowDialog so it
        /// receives rule runs raised while the dialog is open; ShowDialog blocks until the dialog
        /// closes.
        /// </summary>
        private void openRulesDialog()
        {
            Rules.Rules r = new Rules.Rules();
            r.ruleExecuted += new EventHandler(rules_ruleExecuted);
            r.ShowDialog();
        }

        /// <summary>
        /// Opens a compose window addressed to preDefReceiver. SentMail and DraftCreated are hooked
        /// before Show, so this view updates status and list when the window sends a mail or saves
        /// a draft.
        /// </summary>
        internal void openMailDetail(string preDefReceiver)
        {
            MailAccount curAccount = CurrentAccount;
            // The all accounts group stands for no single account, so the mail is written from
            // the default account.
            if (curAccount.AccountId == Constants.AllAccountsId)
                curAccount = DataHandling.getDefaultAccount();
            MailDetail md = new MailDetail(curAccount,false);
            md.PreDefReceiver = preDefReceiver;
            md.SentMail += new EventHandler<SentMailEventArgs>(newMail_SentMail);
			md.DraftCreated += new EventHandler<IntDataEventArgs>(newMail_DraftCreated);
            md.Show();
        }

        /// <summary>
        /// Like the overload above, but prefills receiver, CC, BCC, subject and body. TopMost is
        /// applied after Show, so the window is raised once it is already visible.
        /// </summary>
        internal void openMailDetail(string to, string cc, string bcc, string subject, string body, bool topMost)
        {
            MailAccount curAccount = CurrentAccount;
            if (curAccount.AccountId == Constants.AllAccountsId)
                curAccount = DataHandling.getDefaultAccount();
            MailDetail md = new MailDetail(curAccount, false);
            md.PreDefReceiver = to;
			md.PreDefBCC = bcc;
			md.PreDefBody = body;
			md.PreDefCC = cc;
			md.PreDefSubject = subject;
            
            md.SentMail += new EventHandler<SentMailEventArgs>(newMail_SentMail);
			md.DraftCreated += new EventHandler<IntDataEventArgs>(newMail_DraftCreated);
            md.Show();
            md.TopMost = topMost;
        }

		/// <summary>
		/// Opens an empty compose window with no prefilled fields; newMergeMail goes to the
		/// MailDetail constructor unchanged.
		/// </summary>
		private void openMailDetail(bool newMergeMail)
		{
			MailAccount curAccount = CurrentAccount;
			if (curAccount.AccountId == Constants.AllAccountsId)
				curAccount = DataHandling.getDefaultAccount();
			MailDetail md = new MailDetail(curAccount, newMergeMail);
			md.SentMail += new EventHandler<SentMailEventArgs>(newMail_SentMail);
			md.DraftCreated += new EventHandler<IntDataEventArgs>(newMail_DraftCreated);
			md.Show();
		}

		/// <summary>
        /// opens mailDetail in an Action (forward OR reply)
        /// </summary>
        private void openMailDetail(MailDetail.Actions action)
        {
            // Account, focused mail and folder are read once at the start, so later focus changes
            // in the grid do not affect this window.
            MailAccount curAccount = CurrentAccount;
            Email focusedMail = FocusedEmail;
			MailFolder curFolder = CurrentFolder;
			
            //wrong curAccount 
            if (focusedMail.AccountId != curAccount.AccountId)
            {
                curAccount = DataHandling.getAccountById(focusedMail.AccountId);
            }

            // For an IMAP folder the mail is downloaded to MailDataRoot, then the account's mail
            // address, then the mail's file name, when no cached file exists there. A failed
            // download is only traced, and the window is still opened.
            if (curFolder.IsImap)
            {
                string localPath = Path.Combine(EmailApp.Instance.MailDataRoot, curAccount.MailAddress);
                localPath = Path.Combine(localPath, focusedMail.Filename);
                //cache mail local, if not cached yet
                if (!File.Exists(localPath))
                {
                    try
                    {
                        // The connection is made for this one download with EmailApp.GetImap
                        // rather than taken from the pool, and the using block closes it
                        // afterwards.
                        using (var inbox = EmailApp.GetImap(curAccount))
                        {
                            inbox.SelectFolder(curFolder.FolderName);
                            // GetMessage writes the raw message straight to localPath, which
                            // becomes the cached copy for later opens.
                            inbox.GetMessage(focusedMail.EmailIdServer, localPath);
                        }
                    }
                    catch (Exception ex)
                    {
						Tracer.Instance.WriteLine("EmailModule::IpadView::replyMail_Click::DownloadImagMSG: " + ex.ToString());
                    }
                    
                }
            }

            MailDetail md = new MailDetail(curAccount, focusedMail, curFolder, action);
            md.SentMail += new EventHandler<SentMailEventArgs>(newMail_SentMail);
			md.DraftCreated += new EventHandler<IntDataEventArgs>(newMail_DraftCreated);
            md.Show();
        }

        /// <summary>
        /// Same as the action overload above, but works from the given mail alone: account and
        /// folder come from the mail's own ids, not from the grid, so read-only windows can use it
        /// through mailRO_NewMailClicked.
        /// </summary>
        public void openMailDetail(Email mail, MailDetail.Actions action)
        {
            MailAccount curAccount = getCurrentAccount(mail.AccountId);
            Email focusedMail = mail;
            MailFolder curFolder = DataHandling.getFolderById(mail.FolderId);

            if (curFolder.IsImap)
            {
                string localPath = Path.Combine(EmailApp.Instance.MailDataRoot, curAccount.MailAddress);
                localPath = Path.Combine(localPath, focusedMail.Filename);
                //cache mail local, if not cached yet
                if (!File.Exists(localPath))
                {
                    try
                    {
                        using (var inbox = EmailApp.GetImap(curAccount))
                        {
                            inbox.SelectFolder(curFolder.FolderName);
                            inbox.GetMessage(focusedMail.EmailIdServer, localPath);
                        }
                    }
                    catch (Exception ex)
                    {
                        Tracer.Instance.WriteLine("EmailModule::IpadView::replyMail_Click::DownloadImagMSG: " + ex.ToString());
                    }

                }
            }

            MailDetail md = new MailDetail(curAccount, focusedMail, curFolder, action);
            md.SentMail += new EventHandler<SentMailEventArgs>(newMail_SentMail);
            md.DraftCreated += new EventHandler<IntDataEventArgs>(newMail_DraftCreated);
            md.Show();
        }

        /// <summary>
        /// A null mail does nothing. The read path is chosen by the IMAP flag of the current
        /// account, not by the mail's own account.
        /// </summary>
        private void openMail(Email mail)
        {
            if (mail == null)
            {
                return;
            }
            if (CurrentAccount.IsImap)
            {
                openImapMail(mail);
            }
            else
            {
                openPopMail(mail);
            }
        }

        /// <summary>
        /// Marks an unread POP or local mail as read and handles a read-receipt request in it. The
        /// timer is stopped for the whole call and restarted in finally on every return path.
        /// Returns true only when the database update succeeded; a mail already read returns false
        /// without any other work.
        /// </summary>
        private bool openPopMail(Email mail)
        {
            try
            {
                timer.Stop();
                if (mail.Unread)
                {
                    MailAccount account = getCurrentAccount(mail.AccountId);
                    // The full message is needed here because the receipt request is read from its
                    // headers.
                    MailMessage mailMsg = this.getMailMessage(mail, account);

                    //check for mail receipt and whether receipt was already confirmed
                    if (EmailModule.Utility.requestsReceipt(mailMsg) == true)
                    {
                        // An option value of 0 answers without asking, the ask option shows a
                        // dialog first, and any other value sends no answer; in every case the
                        // request headers are still removed below.
                        if ((int)account.RespondReadReceipt == 0)
                        {
                            respondReceiptRequest(mailMsg, account);
                        }
                        else if (account.RespondReadReceipt == MailAccount.receiptOptions.ask)
                        {
                            string sender;
                            // Only the first sender is used; its display name is preferred, and an
                            // empty one falls back to the bare address.
                            if (mailMsg.From[0].DisplayName != "")
                            {
                                sender = mailMsg.From[0].DisplayName;
                            }
                            else
                            {
                                sender = mailMsg.From[0].Address;
                            }
                            ReadRequestMessageBox rrmb = new ReadRequestMessageBox();
                            rrmb.lblInfo.Text = string.Format(Res.Strings.RECEIPT_TEXT, sender);
                            rrmb.StartPosition = FormStartPosition.CenterScreen;
                            DialogResult r = rrmb.ShowDialog();
                            if (r == DialogResult.Yes)
                            {
                                respondReceiptRequest(mailMsg, account);
                            }
                        }
                        //delete receipt request from file
                        string basePath = EmailApp.Instance.getAccountPath(account.AccountId);
                        string filePath = Path.Combine(basePath, mail.Filename);
                        // Both headers that can ask for a receipt are removed and the file is
                        // rewritten, so the stored mail no longer carries the request when it is
                        // opened again.
                        mailMsg.Headers.Remove("Return-Receipt-To");
                        mailMsg.Headers.Remove("Disposition-Notification-To");
                        mailMsg.Save(filePath);
                    }

                    // The grid row is the focused row, not looked up from mail, so the mail passed
                    // in must be the focused one for the right row to change.
                    DataRowView r_currRow = this.FocusedRow;

                    EmailModule.Utility.getBoolFromChar((string)r_currRow["UNREAD"]);
                    int emailId = (int)r_currRow["EMAILID"];
                    MCEmail eMail;
                    bool result;
                    //update database entry
                    eMail = MCEmail.FromDataRowView(r_currRow);
                    // The UNREAD cell of the grid is set to "0" only when this database update
                    // succeeds, so grid and database stay alike.
                    result = MailCentral.Instance.SetReadStatus_DB(eMail.accountId, eMail.folderId, eMail.localId, false);

                    //update GridView
					if (result == true) r_currRow["UNREAD"] = "0";
                    return result;
                }
            }
            finally
            {
                timer.Start();
            }
            return false;
        }

        /// <summary>
        /// IMAP counterpart of openPopMail: the database row is updated first, then the Seen flag
        /// is added on the server in the mail's folder. The timer is handled the same way. A mail
        /// already read returns false; otherwise true is returned once the server call completes.
        /// </summary>
        private bool openImapMail(Email mail)
        {
            try
            {
                timer.Stop();
                if (mail.Unread)
                {
                    ImapMessageSet mSet = new ImapMessageSet();
                    string serverKey;
                    bool result;

                    // As in openPopMail, the focused row must belong to the mail passed in.
                    DataRowView currRow = this.FocusedRow;
                    EmailModule.Utility.getBoolFromChar((string)currRow["UNREAD"]);
                    int emailId = (int)currRow["EMAILID"];
                    MCEmail eMail;
                    //update database entry
                    eMail = MCEmail.FromDataRowView(currRow);
                    // The server key is added to the set only when this update succeeds.
                    result = MailCentral.Instance.SetReadStatus_DB(eMail.accountId, eMail.folderId, eMail.localId, false);
                    //update gridview
					if(result == true)
					{
						currRow["UNREAD"] = "0";
						serverKey = (string)currRow["EMAILIDSERVER"];
						//update server
						mSet.Add(serverKey);
					}
                    // The pooled connection is disposed by the using block; the folder is selected
                    // first because server ids in the set belong to that folder.
                    using (Imap inbox = Networking.ImapPool.Instance.GetConnection(getCurrentAccount(mail.AccountId)))
                    {
                        MailFolder mailFolder = DataHandling.getFolderById(mail.FolderId);
                        inbox.SelectFolder(mailFolder.FolderName);
                        inbox.SetMessageFlags(mSet, ImapFlagAction.Add, ImapMessageFlags.Seen);
                    }
                    return true;
                }
            }
            finally
            {
                timer.Start();
            }
            return false;
        }

        /// <summary>
        /// Builds a read receipt from the first To address of the original back to its first sender
        /// and saves it as the account id, an underscore and a new GUID plus ".eml" under the
        /// account's mail folder, for example "7_&lt;guid&gt;.eml" for account 7. It is then
        /// recorded in the outbox as a read mail and MailSender is asked to send. Any failure is
        /// traced and the caller goes on.
        /// </summary>
        private void respondReceiptRequest(MailMessage orgMessage, MailAccount account)
        {
            try
            {
                string newFilename = String.Format("{0}_{1}.eml", account.AccountId, Guid.NewGuid());
                string path = Path.Combine(EmailApp.Instance.MailDataRoot, account.MailAddress, newFilename);
                MailFolder outbox = DataHandling.getOutboxFolder();

                MailMessage message = new MailMessage();
                // UTF-8 lets the localized subject and body texts be written without loss of
                // characters.
                message.DefaultCharset = System.Text.Encoding.UTF8;
                message.From.Add(orgMessage.To[0]);
                message.To.Add(orgMessage.From[0]);
                message.Subject = String.Format(Res.Strings.RESPONSE_SUBJECT, orgMessage.Subject);
                // The original date is given in universal time and the answer time in local time,
                // both in the full date and short time pattern "f".
                message.BodyHtml = String.Format(Res.Strings.RESPONSE_TEXT, orgMessage.To[0], orgMessage.Subject, orgMessage.Date.UniversalTime.ToString("f"), DateTime.Now.ToString("f"));
                message.Save(path);

                Email receipt = new Email();
                // The saved file is read back into an Email, so the database entry matches the
                // file; Unread is cleared before Create so the receipt is not counted as unread.
                receipt.ReadFromfile(path, newFilename, account.AccountId, outbox.FolderID);
                receipt.Unread = false;
                receipt.Create(EmailApp.Instance.DataAccess, false);
                EmailApp.Instance.MailSender.Send();
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmailModule::IpadView::RespondeReceiptRequest: " + ex.ToString());
            }
        }

        /// <summary>
        /// Local moves change only the database through DataHandling; the three overloads differ
        /// only in how the mails are given, here as grid rows.
        /// </summary>
        private void movePopMailsToFolder(int folderFromId, int folderToId, List<DataRowView> mailsToMove)
        {
            DataHandling.MoveMails(folderFromId, folderToId, mailsToMove);
        }

        private void movePopMailsToFolder(int folderFromId, int folderToId, List<Email> mailsToMove)
        {
            DataHandling.MoveMails(folderFromId, folderToId, mailsToMove);
        }

        /// <summary>
        /// this method moves pop mails to another folder
        /// </summary>
        private void movePopMailsToFolder(int folderFromId, int folderToId)
        {
            // This overload takes the current grid selection as the mails to move.
            DataHandling.MoveMails(folderFromId, folderToId, this.SelectedEmails);
        }

        /// <summary>
        /// this method moves imap mails to another folder
        /// </summary>
        private void moveImapMailsToFolder(int folderFromId, int folderToId, MailAccount account)
        {
            // Moves the selected mails on the server first and then in the database; if the server
            // call throws, the database is left unchanged. Unlike the list overloads below, this
            // one starts no ImapWorker sync.
            MailFolder fromFolder = DataHandling.getFolderById(folderFromId);
            MailFolder toFolder = DataHandling.getFolderById(folderToId);

            ImapHandler.MoveMails(fromFolder, toFolder, this.SelectedEmails, account , true);
            DataHandling.MoveMails(folderFromId, folderToId, this.SelectedEmails);
        }

        /// <summary>
        /// Moves the given rows on the server and in the database, then asks ImapWorker to sync the
        /// target folder. When the worker is already busy, no sync is started for this folder by
        /// this call.
        /// </summary>
        private void moveImapMailsToFolder(int folderFromId, int folderToId, MailAccount account, List<DataRowView> mailsToMove)
        {
            MailFolder fromFolder = DataHandling.getFolderById(folderFromId);
            MailFolder toFolder = DataHandling.getFolderById(folderToId);

            ImapHandler.MoveMails(fromFolder, toFolder, mailsToMove, account, true);
            DataHandling.MoveMails(folderFromId, folderToId, mailsToMove);

            List<MailFolder> lst_mFolder = new List<MailFolder>();
            lst_mFolder.Add(toFolder);

            ImapWorkerArgu argu = new ImapWorkerArgu(account, lst_mFolder);
            if (!this.ImapWorker.IsBusy)
            {
                this.ImapWorker.RunWorkerAsync(argu);
            }
        }

        /// <summary>
        /// Same steps as the row overload, for mails given as Email objects.
        /// </summary>
        private void moveImapMailsToFolder(int folderFromId, int folderToId, MailAccount account, List<Email> mailsToMove)
        {
            MailFolder fromFolder = DataHandling.getFolderById(folderFromId);
            MailFolder toFolder = DataHandling.getFolderById(folderToId);

            ImapHandler.MoveMails(fromFolder, toFolder, mailsToMove, account, true);
            DataHandling.MoveMails(folderFromId, folderToId, mailsToMove);

            List<MailFolder> lst_mFolder = new List<MailFolder>();
            lst_mFolder.Add(toFolder);

            ImapWorkerArgu argu = new ImapWorkerArgu(account, lst_mFolder);
            if (!this.ImapWorker.IsBusy)
            {
                this.ImapWorker.RunWorkerAsync(argu);
            }
        }

        /// <summary>
        /// Removes the mails from the database first and then their files through IOMaster; the
        /// three overloads differ only in where the mails come from, here the grid selection.
        /// </summary>
        private void deletePopMailsFinally()
        {
            DataHandling.DeleteMails(this.SelectedEmails);
            IOMaster.deleteMails(this.SelectedEmails);
        }

        private void deletePopMailsFinally(List<Email> mails)
        {
            DataHandling.DeleteMails(mails);
            IOMaster.deleteMails(mails);
        }

        private void deletePopMailsFinally(List<DataRowView> mails)
        {
            DataHandling.DeleteMails(mails);
            IOMaster.deleteMails(mails);
        }

        /// <summary>
        /// Deletes the selected mails on the server, asks ImapWorker to sync the folder when it is
        /// idle, and then removes the local files through IOMaster.
        /// </summary>
        private void deleteImapMailsFinally(MailAccount account, int folderId)
        {
            MailFolder deleteFolder = DataHandling.getFolderById(folderId);
            ImapHandler.DeleteMails(deleteFolder, this.SelectedEmails, account);
            
            List<MailFolder> lst_mFolder = new List<MailFolder>();
            lst_mFolder.Add(deleteFolder);
            ImapWorkerArgu argu = new ImapWorkerArgu(account, lst_mFolder);
            if (!this.ImapWorker.IsBusy)
            {
                this.ImapWorker.RunWorkerAsync(argu);
            }
            
            IOMaster.deleteMails(this.SelectedEmails);
        }

        /// <summary>
        /// Same steps as the overload above, for an explicit list of mails instead of the grid
        /// selection.
        /// </summary>
        private void deleteImapMailsFinally(MailAccount account, int folderId, List<Email> mails)
        {
            MailFolder deleteFolder = DataHandling.getFolderById(folderId);
            ImapHandler.DeleteMails(deleteFolder, mails, account);

            List<MailFolder> lst_mFolder = new List<MailFolder>();
            lst_mFolder.Add(deleteFolder);
            ImapWorkerArgu argu = new ImapWorkerArgu(account, lst_mFolder);
            if (!this.ImapWorker.IsBusy)
            {
                this.ImapWorker.RunWorkerAsync(argu);
            }

            IOMaster.deleteMails(mails);
        }

        /// <summary>
        /// The selected mails go to the trash of their account; mails already in the trash are
        /// deleted for good, on the server too for IMAP. The selection may hold mails of several
        /// accounts and folders, so it is handled folder by folder.
        /// </summary>
        private void deleteMails()
        {
            List<DataRowView> rows = this.SelectedRows;
            if (rows.Count < 1) return;

            Dictionary<int, List<DataRowView>> accountRows = CommonViewFunctions.SortSelectedMailsByAccountRow(rows);
            foreach (int accountId in accountRows.Keys)
            {
                MailAccount account = getCurrentAccount(accountId);
                // The trash id decides for each folder whether its mails are moved to the trash or
                // deleted for good. Example: with trash id 12 and selected rows in folders 5 and
                // 12, folder 5's rows are moved to 12 and folder 12's rows are deleted.
                int trashId = DataHandling.getTrashIdOfAccount(account);
                Dictionary<int, List<DataRowView>> folderRows = CommonViewFunctions.SortSelectedMailsByFolderRow(accountRows[accountId]);
                foreach (int folderId in folderRows.Keys)
                {
                    List<DataRowView> mails = folderRows[folderId];
                    if (account.IsImap)
                    {
                        // The IMAP final delete takes Email objects, so each row is converted with
                        // new Email(row).
                        if (folderId == trashId)
                            deleteImapMailsFinally(account, folderId, mails.ConvertAll(row => new Email(row)));
                        else
                            moveImapMailsToFolder(folderId, trashId, account, mails);
                    }
                    else
                    {
                        if (folderId == trashId)
                            deletePopMailsFinally(mails);
                        else
                            movePopMailsToFolder(folderId, trashId, mails);
                    }
                }
            }

            // Rows leave the grid only after all server and database work, inside one data update
            // so the grid redraws once; RefreshList then updates the list.
            this.CurrentGridView.BeginDataUpdate();
            this.CurrentGridView.DeleteSelectedRows();
            this.CurrentGridView.EndDataUpdate();
            RefreshList();
        }

        /// <summary>
        /// Deletes one mail given by the caller (start page, read-only window), in the same way as
        /// deleteMails.
        /// </summary>
        private void DeleteMail(Email mail)
        {
            // The branch follows the IMAP flag of the mail's folder, not of the current account.
            // Local mails are handed whole to CommonViewFunctions.DeletePopMails.
            MailFolder folder = DataHandling.getFolderById(mail.FolderId);
            if (folder.IsImap)
            {
                MailAccount account = getCurrentAccount(mail.AccountId);
                int trashId = DataHandling.getTrashIdOfAccount(account);
                List<Email> mails = new List<Email>();
                mails.Add(mail);
                if (mail.FolderId == trashId)
                    deleteImapMailsFinally(account, trashId, mails);
                else
                    moveImapMailsToFolder(mail.FolderId, trashId, account, mails);
            }
            else
            {
                CommonViewFunctions.DeletePopMails(mail);
            }

            // The shown list is reloaded only when currentFolderId equals the mail's folder or is
            // -1.
            if (this.currentFolderId == mail.FolderId || this.currentFolderId == -1)
                RefreshDataSource(false);
        }

        /// <summary>
        /// Moves the selected mails to the target folder. Mails move only between two IMAP folders
        /// or between two local folders; others stay where they are.
        /// </summary>
        private void moveMails(int targetFolderId)
        {
            List<DataRowView> rows = this.SelectedRows;
            if (rows.Count < 1) return;
            MailFolder targetFolder = DataHandling.getFolderById(targetFolderId);

            Dictionary<int, List<DataRowView>> folderRows = CommonViewFunctions.SortSelectedMailsByFolderRow(rows);
            foreach (int folderId in folderRows.Keys)
            {
                MailFolder sourceFolder = DataHandling.getFolderById(folderId);
                // Rows already in the target folder, and rows whose folder is of the other kind,
                // are skipped. Example: in a selection holding local and IMAP mails dropped on an
                // IMAP folder, only the IMAP rows move.
                if (folderId == targetFolderId || sourceFolder.IsImap != targetFolder.IsImap)
                    continue;

                List<DataRowView> mails = folderRows[folderId];
                // The account is read from the first row of the group, as all rows of one folder
                // belong to the same account.
                if (sourceFolder.IsImap)
                    moveImapMailsToFolder(folderId, targetFolderId, getCurrentAccount((int)mails[0]["ACCOUNTID"]), mails);
                else
                    movePopMailsToFolder(folderId, targetFolderId, mails);
            }

            // The list is reloaded afterwards, also when every group was skipped.
            RefreshDataSource(true);
        }

        private void RestoreDeleted()
        {
            // The rows are read by RestoreDeleted before they leave the grid.
            this.CurrentGridView.BeginDataUpdate();
            // currentFolderId is passed on with the selected rows.
            CommonViewFunctions.RestoreDeleted(this.SelectedRows, this.currentFolderId);
            this.CurrentGridView.DeleteSelectedRows();
            this.CurrentGridView.EndDataUpdate();
            // RefreshList runs after the grid update ends, as in deleteMails.
            RefreshList();
        }

        /// <summary>
        /// Empties the trash of the current account, only while that trash is shown.
        /// </summary>
        private void clearTrash()
        {
            MailAccount account = CurrentAccount;
            int trashId = DataHandling.getTrashIdOfAccount(account);
            // Nothing happens unless the trash of the current account is the folder shown, so the
            // action has no effect on any other folder.
            if (trashId != this.currentFolderId) return;

            // IMAP trash mails are read from the database for that folder and deleted on the
            // server; a local trash is emptied wholly by CommonViewFunctions.DeleteLocalTrash.
            if (account.IsImap)
                deleteImapMailsFinally(account, trashId, DataHandling.getMailsOfFolder(trashId));
            else
                CommonViewFunctions.DeleteLocalTrash(account, trashId);

            RefreshDataSource(true);
        }

        private void saveSingleMail_EML()
        {
            // Nothing happens without a focused mail. The message is loaded with the account and
            // folder taken from the mail's own ids.
            Email mail = this.FocusedEmail;
            if (mail == null) return;
            MailMessage message = getMailMessage(mail, getCurrentAccount(mail.AccountId), DataHandling.getFolderById(mail.FolderId));

            // The subject, made safe for the file system, is offered as the file name.
            this.sfdSaveMail.FileName = EmailModule.Utility.makeSafeFileName(message.Subject) + ".eml";
            this.sfdSaveMail.Filter = Res.Strings.SAVEFILEDIALOG_FILTER;
            if (this.sfdSaveMail.ShowDialog() == DialogResult.OK)
            {
                // After OK, FileName holds the full path the user chose.
                message.Save(this.sfdSaveMail.FileName);
            }
        }

        private void saveSingleMail_HTML()
        {
            Email mail = this.FocusedEmail;
            if (mail == null) return;
            // Loaded the same way as in saveSingleMail_EML; the offered name gets ".html" instead
            // of ".eml".
            MailMessage message = getMailMessage(mail, getCurrentAccount(mail.AccountId), DataHandling.getFolderById(mail.FolderId));

            this.sfdSaveMail.FileName = EmailModule.Utility.makeSafeFileName(message.Subject) + ".html";
            this.sfdSaveMail.Filter = Res.Strings.SAVEFILEDIALOG_FILTER_HTML;
            if (this.sfdSaveMail.ShowDialog() == DialogResult.OK)
            {
                // The attachments are written next to the chosen file.
                CommonViewFunctions.SaveMailMessage_HTML(Path.GetDirectoryName(this.sfdSaveMail.FileName), this.sfdSaveMail.FileName, message);
            }
        }

        private void saveMultipleMails_EML()
        {
            // Unlike the HTML variant, the selection is walked row by row without grouping. Each
            // mail is loaded through CommonViewFunctions.GetMailMessage with its own account and
            // saved into the chosen folder.
            if (this.fbdSaveMails.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            foreach (DataRowView row in this.SelectedRows)
            {
                Email mail = new Email(row);
                MailMessage message = CommonViewFunctions.GetMailMessage(mail, getCurrentAccount(mail.AccountId));
                CommonViewFunctions.SaveMailMessage_EML(message, this.fbdSaveMails.SelectedPath);
            }
        }

        /// <summary>
        /// Opens a mail read-only and marks it as read.
        /// </summary>
        private void ShowMailFormReadOnly(Email mail)
        {
            // The message is loaded before the window is built, and the mail is marked read before
            // the window appears.
            MailAccount account = getCurrentAccount(mail.AccountId);
            MailFolder folder = DataHandling.getFolderById(mail.FolderId);
            MailMessage message = CommonViewFunctions.GetMailMessage(mail, account);

            MailDetailReadOnly dro = new MailDetailReadOnly(account, mail, folder, message, string.Empty);
            attachReadOnlyEvents(dro);
            MarkAsRead(mail);
            dro.Show();
        }

        private void ShowMailFormReadOnly(string emlFilePath)
        {
            MailMessage message;
            string copyPath;
            // StoreExternalEml returns the stored Email and hands back the parsed message and the
            // path of the stored copy; the copy path is passed to the window.
            Email mail = CommonViewFunctions.StoreExternalEml(emlFilePath, out message, out copyPath);

            // The import account is no real mail account, so the window gets none.
            MailDetailReadOnly dro = new MailDetailReadOnly(null, mail, DataHandling.getFolderById(mail.FolderId), message, copyPath);
            attachReadOnlyEvents(dro);
            // Unlike the overload above, the mail is not marked read here.
            dro.Show();
        }

        /// <summary>
        /// New-mail and delete clicks of the read-only window come back to this view; address
        /// clicks, contact creation and attachment opening go to the same handlers the view's own
        /// mail display uses.
        /// </summary>
        private void attachReadOnlyEvents(MailDetailReadOnly dro)
        {
            dro.NewMailClicked += new EventHandler<EmailEventArgs>(mailRO_NewMailClicked);
            dro.DeleteMailClicked += new EventHandler<EmailEventArgs>(mailRO_DeleteMailClicked);
            dro.EmailAddressClicked += new EventHandler<global::BLL.ModuleBase.StringDataEventArgs>(mailView_EmailLinkClicked);
            dro.CreateContact += new EventHandler<global::BLL.ModuleBase.StringDataEventArgs>(mailView_CreateContact);
            dro.OpenAttachment += mailView1.RelayOpenAttachment;
        }

        /// <summary>
        /// Errors are traced instead of thrown, so a failed reply or forward does not reach the
        /// read-only window's event code.
        /// </summary>
        private void mailRO_NewMailClicked(object sender, EmailEventArgs e)
        {
            try
            {
                openMailDetail(e.OriginalEmail, e.Action);
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmailModule::IpadView::DetailReadOnly_NewMailClicked: " + ex.ToString());
            }
        }

        private void mailRO_DeleteMailClicked(object sender, EmailEventArgs e)
        {
            try
            {
                // Deletes the mail shown in the read-only window by its own ids; errors are
                // traced.
                DeleteMail(e.OriginalEmail);
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmailModule::IpadView::DetailReadOnly_DeleteClicked: " + ex.ToString());
            }
        }

        #region Import
        private void importFromOutlook()
        {
            // The window is shown without blocking; the EML import below is modal. Both report
            // back through importView_UnreadRefreshNeded.
            var importView = new OutlookEmailImport.OutlookImportView();
            importView.UnreadRefreshNeded += new EventHandler(importView_UnreadRefreshNeded);
            importView.Show();
        }

        private void importFromEml()
        {
            var importView = new ImportMailsView();
            importView.UnreadRefreshNeded += new EventHandler(importView_UnreadRefreshNeded);
            importView.ShowDialog();
        }

        /// <summary>
        /// The imports may run in the background; the list is reloaded on the UI thread.
        /// </summary>
        private void importView_UnreadRefreshNeded(object sender, EventArgs e)
        {
            try
            {
                // When raised off the UI thread, the handler calls itself through Invoke and
                // returns, so RefreshDataSource runs only on the UI thread.
                if (this.InvokeRequired)
                {
                    this.Invoke(new EventHandler(importView_UnreadRefreshNeded), sender, e);
                    return;
                }
                RefreshDataSource(false);
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmailModule::IpadView::Import_UnreadRefreshNeeded: " + ex.ToString());
            }
        }
        #endregion

        #region Rules
        void rules_ruleExecuted(object sender, EventArgs e)
        {
        }
        #endregion

        #region MailDetail_Events
        /// <summary>
        /// After a compose window sends, marks the original mail as answered or forwarded, then
        /// sends the outbox and reloads the grid. For IMAP replies the Answered and Seen flags are
        /// set on the server before the database status; IMAP forwards and all local mails change
        /// only the database, with status 2 for Reply or ReplyAll and 3 for Forward. An
        /// OriginalMailId of 0 or less skips the marking.
        /// </summary>
        private void newMail_SentMail(object sender, SentMailEventArgs e)
        {
            try
            {
                if (e.IsImap)
                {
                    if (e.OriginalMailId > 0)
                    {
                        if (e.Action == MailDetail.Actions.Reply || e.Action == MailDetail.Actions.ReplyAll)
                        {
                            Email orgMail = DataHandling.getEmailById(e.OriginalMailId);
                            MailFolder folder = DataHandling.getFolderById(orgMail.FolderId);
                            ImapMessageSet imapMSet = new ImapMessageSet();
                            imapMSet.Add(orgMail.EmailIdServer);

							using (var imap = Networking.ImapPool.Instance.GetConnection(orgMail.AccountId))
							{
								// The folder is selected only when the pooled connection is not
								// already in it, which avoids a needless folder change.
								if (imap.CurrentFolder == null || imap.CurrentFolder.Name != folder.FolderName)
								{
									imap.SelectFolder(folder.FolderName);
								}
								imap.SetMessageFlags(imapMSet, ImapFlagAction.Add, ImapMessageFlags.Answered);
								imap.SetMessageFlags(imapMSet, ImapFlagAction.Add, ImapMessageFlags.Seen);

								// The database status changes only after both flags were set; a
								// server error throws past it to the catch block.
								MailCentral.Instance.SetStatus_DB(e.OriginalMailId, 2, 0);
							}
                        }
                        if (e.Action == MailDetail.Actions.Forward)
                        {
                            MailCentral.Instance.SetStatus_DB(e.OriginalMailId, 3, 0);
                        }
                    }
                }
                else
                {
                    if (e.OriginalMailId > 0)
                    {
                        if ((e.Action == MailDetail.Actions.Reply) ||
                            e.Action == MailDetail.Actions.ReplyAll ||
                            e.Action == MailDetail.Actions.Forward)
                        {
                            int mailStatus;
                            if (e.Action == MailDetail.Actions.Forward)
                            {
                                mailStatus = 3;
                            }
                            else
                            {
                                mailStatus = 2;
                            }
                            MailCentral.Instance.SetStatus_DB(e.OriginalMailId, mailStatus, 0);
                            // Only the local branch refreshes here; the finally block below
                            // refreshes in every case as well.
                            this.RefreshList();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmailModule::IpadView::SentMail_EventHandler::" + ex.ToString());
            }
            finally
            {
				// The mail is sent even when the status update above failed (an IMAP server that is
				// unreachable or refuses the flags), so it does not stay in the outbox.
				EmailApp.Instance.MailSender.Send();
				// The index of the top visible row is kept across the reload, so the list stays at
				// the same scroll position.
				int tRI = this.CurrentGridView.TopRowIndex;
				this.RefreshDataSource(true);
				this.RefreshList();
				this.CurrentGridView.TopRowIndex = tRI;
            }
        }

        private void newMail_DraftCreated(object sender, IntDataEventArgs e)
        {
            try
            {
                // The list is reloaded only while the local draft folder is the one shown.
                MailFolder draftFolder = DataHandling.getLocalPopFolder("draft");
                if (this.currentFolderId == draftFolder.FolderID)
                {
                    RefreshDataSource(true);
                }

                //if mail account has imap_savemail turned on, level up and save message on imap server
                Email draft = DataHandling.getEmailById(e.IntData);
                MailAccount curAcc = DataHandling.getAccountById(draft.AccountId);
                if (curAcc.ImapSaveDrafts)
                {
                    // A null pooled connection stores nothing; otherwise the draft is stored in
                    // ImapDraftFolder with the Seen flag already set.
                    using (Imap inbox = EmailModule.Networking.ImapPool.Instance.GetConnection(curAcc))
                    {
                        if (inbox != null)
                        {
                            MailMessage draftMsg = getMailMessage(draft, curAcc);
                            inbox.StoreMessage(curAcc.ImapDraftFolder, draftMsg, ImapMessageFlags.Seen);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmailModule::IpadView::DraftCreated_Event::" + ex.ToString());
            }
        }
        #endregion

        #region EventHandler Definitions

        /// <summary>
        /// Runs in MailHandler to load the mail of the newest focused row. Rows pushed while the
        /// user moves through the list pile up on rowStack; each pass pops the top and clears the
        /// rest under the lock, so only the latest focus is loaded. The loop runs again if rows
        /// arrive while a mail loads. The result carries the message, its ids and whether
        /// attachments still follow.
        /// </summary>
        private void MailHandler_DoWork(object sender, DoWorkEventArgs e)
        {
            DataRowView row = null;
            MailMessage msg = null;
            bool isAttMail = false;
            int emailId = -1;
			int folderId = -1;

            // An empty stack gets one 100 ms wait; if it is still empty, the result carries a null
            // message with email id -1 and folder id -1.
            if (EmailApp.Instance.rowStack.Count < 1)
            {
                Thread.Sleep(100);
            }

            while (EmailApp.Instance.rowStack.Count > 0)
            {
                lock (EmailApp.Instance.rowStack)
                {
                    row = EmailApp.Instance.rowStack.Pop();
                    EmailApp.Instance.rowStack.Clear();
                }

                msg = loadImapMailMessage(row, out isAttMail, out emailId);
				folderId = (int)row["FOLDERID"];
            }

            // Both branches build the same result and differ only in WaitForAttachments.
            if (isAttMail)
            {
                MailMessageEventArgs _e = new MailMessageEventArgs(msg);
                _e.EmailId = emailId;
				_e.FolderId = folderId;
                _e.WaitForAttachments = true;
                e.Result = _e;
                return;
            }
            else
            {
				MailMessageEventArgs _e = new MailMessageEventArgs(msg);
				_e.EmailId = emailId;
				_e.FolderId = folderId;
				_e.WaitForAttachments = false;
                e.Result = _e;
            }
        }

        /// <summary>
        /// Back on the UI thread, a partial message is shown as waiting for attachments, a partial
        /// result without message clears the view, and any other result is shown as a full mail.
        /// </summary>
        private void MailHandler_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                MailMessageEventArgs _e = (MailMessageEventArgs)e.Result;
                if (_e.WaitForAttachments)
                {
                    if (_e.Msg == null)
                    {
                        this.mailView1.ClearView(true);
                    }
                    else
                    {
                        this.mailView1.ViewMail_WaitingForAttachments(_e.Msg, _e.EmailId);
                    }
                }
                else
                {
                    this.mailView1.ViewMail(_e.Msg, _e.EmailId);
                }
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmailModule::IpadView::MailHandler_Completed: " + ex.ToString());
            }
            // Rows pushed after the worker took its last one start it again; the check runs under
            // the stack lock so it matches the pops in MailHandler_DoWork.
            lock (EmailApp.Instance.rowStack)
            {
                if (EmailApp.Instance.rowStack.Count > 0 && !MailHandler.IsBusy)
                    MailHandler.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Marshals to the UI thread with Invoke. The message is shown only when currentFolderId is
        /// -1 or equals the message's folder; otherwise the view is cleared, so a mail from another
        /// folder is not shown.
        /// </summary>
        private void IpadView_ShowMessageRequested(object sender, MailMessageEventArgs e)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new EventHandler<MailMessageEventArgs>(IpadView_ShowMessageRequested), new object[] { sender, e });
                }
                else
                {
					if (currentFolderId == -1)
					{
						this.mailView1.ViewMail(e.Msg, e.EmailId);
					}
					else if (currentFolderId == e.FolderId)
					{
						this.mailView1.ViewMail(e.Msg, e.EmailId);
					}
					else 
					{
						this.mailView1.ClearView(true);
					}
                }
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmailModule::IpadView::ShowMessageRequested: " + ex.ToString());
            }
        }

        /// <summary>
        /// Updates the attachment list of the shown mail once the whole message is loaded,
        /// marshalled to the UI thread the same way.
        /// </summary>
        private void IpadView_AttachmentsLoaded(object sender, MailMessageEventArgs e)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new EventHandler<MailMessageEventArgs>(IpadView_AttachmentsLoaded), new object[] { sender, e });
                }
                else
                {
                    this.mailView1.RefreshAttachments(e.Msg, e.EmailId);
                }
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmailModule::IpadView::AttachmentsLoaded: " + ex.ToString());
            }
        }

        /// <summary>
        /// Runs in MailHandler. A mail not cached yet whose attachments must come from the server
        /// is returned at once from its header and bodies (isAttMail), and ImapMessageSaver fetches
        /// the whole message; any other mail goes through the shared loader, which caches what it
        /// fetches.
        /// </summary>
        private MailMessage loadImapMailMessage(DataRowView row, out bool isAttMail, out int emailId)
        {
            isAttMail = false;
            emailId = (int)row["EMAILID"];
            MailAccount account = getCurrentAccount((int)row["ACCOUNTID"]);
            MailFolder folder;
            // A null partial message sends the row through
            // CommonViewFunctions.LoadImapMailMessage, and isAttMail stays false.
            MailMessage partial = CommonViewFunctions.LoadImapMailHeader(row, account, out folder);
            if (partial == null)
                return CommonViewFunctions.LoadImapMailMessage(row, account);

            ImapMessageSaverItem item = new ImapMessageSaverItem((string)row["EMAILIDSERVER"], (string)row["FILENAME"], folder.FolderName, account, emailId);
            item.FolderId = folder.FolderID;
            bool startSaver;
            // The push and the read and set of imapSaverRunning share one lock, so of callers
            // arriving together only the first starts ImapMessageSaver.
            lock (imapMessagesToDownload)
            {
                imapMessagesToDownload.Push(item);
                startSaver = !imapSaverRunning;
                imapSaverRunning = true;
            }
            if (startSaver)
            {
                // A run still ending is waited for in 10 ms steps, because RunWorkerAsync throws
                // on a busy BackgroundWorker.
                while (ImapMessageSaver.IsBusy)
                    Thread.Sleep(10);
                ImapMessageSaver.RunWorkerAsync();
            }
            isAttMail = true;
            return partial;
        }

        /// <summary>
        /// The next batch of the list shown, skipCount rows on (batches of 500).
        /// </summary>
        private DataSet fetchFollowing(int skipCount)
        {
            // The account is the tag of the active navigation group; the query also uses the shown
            // folder, the local folder type, the unread filter and the search options.
            int accountId = (int)navBarAccounts.ActiveGroup.Tag;
            return EmailApp.Instance.DataAccess.GetMails(accountId, currentFolderId, localFolderType, onlyUnread, CurrentSearchOptions, skipCount);
        }

        private void MailFetcher_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Loads one batch into the shared ds field. Example: currentBatchCount 2 gives
                // starter 1000, so rows from 1000 on are fetched.
                BackgroundWorker worker = sender as BackgroundWorker;
                
                ds = null;
                int starter = 0;
                int counter = 0;
                starter = this.currentBatchCount * 500; // the limit for loading messages depending on the scrolling position
                ds = this.fetchFollowing(starter); // query the underlying xml with the starting delimiter

                // ds is read in MailFetcher_ProgressChanged on the UI thread, so the field hands
                // the batch over; an empty batch reports no progress.
                counter = ds.Tables["EMAIL"].Rows.Count;
                if (counter > 0)
                {
                    worker.ReportProgress(0); // report progress for 500 rows - DataTable.Merge updates the gridview in parts
                }
                if (this.moreMailsAvailable != null)
                {
                    this.moreMailsAvailable.Invoke(this, new EventArgs());//update the mailview with the addditional messages
                }
                // The count grows also for an empty batch; a throwing fetch skips this step and is
                // only traced.
                this.currentBatchCount += 1; // the starter for the next query
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmailModule::IpadView::MailFetcher_DoWork: " + ex.ToString());
            }
        }

        private void MailFetcher_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (this.ds != null)
            {
                // Runs on the UI thread, where the grid's source table can be changed.
                dtSource.Merge(ds.Tables["EMAIL"]);
            }
        }

        private void MailFetcher_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // isLoading is cleared also after a failed fetch, since MailFetcher_DoWork catches its
            // own errors.
            this.isLoading = false;
        }
        #endregion

        #region Events

        
        private void repItemChkUnread_CheckedChanged(object sender, EventArgs e)
        {
			this.Cursor = Cursors.WaitCursor;
            // The filter is set before the reload, which reads onlyUnread; the wait cursor is
            // restored in finally even when the reload throws.
            if ((sender as CheckEdit).Checked)
            {
                onlyUnread = true;
            }else
            {
                onlyUnread = false;
            }
            
            try
            {
                RefreshDataSource(true);
            }
            catch (Exception ex)
            {
				Tracer.Instance.WriteLine("EmailModule::IpadView::cheUnread_CheckedChanged: " + ex.ToString());
            }
			finally
			{
				this.Cursor = Cursors.Default;
			}
        }

        private void barSelectFolders_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // A link of another type makes the cast null, and the resulting error is traced.
            try
            {
                (e.Link as BarButtonItemLink).ShowPopup();
            }
			catch (Exception ex)
			{
				Tracer.Instance.WriteLine("EmailModule::IpadView::barItemSelectfolders_Click: " + ex.ToString());
			}
        }
        #endregion

		#region Drop down menu actions
		private void barChkInbox_CheckedChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// The folder items act like a radio group: an unchecking event does nothing, and a
			// checking one clears the other items.
			bool isChecked = (e.Item as BarCheckItem).Checked;

			if (!isChecked) return;

			// The unread filter item is shown for the inbox and hidden for drafts.
			barChkUnred.Visibility = BarItemVisibility.Always;

			barChkDraft.Checked = false;
			barChkSent.Checked = false;
			barChkTrash.Checked = false;

			localFolderType = DataAccess.LocalFolderType.inbox;
			this.Cursor = Cursors.WaitCursor;

			try
			{
				MailAccount accCurrent = this.CurrentAccount;

                bool isImap = accCurrent.IsImap;

                // The inbox id is looked up with the account's IMAP flag, becomes the shown
                // folder, and the list reloads.
                int accInboxId = DataHandling.getInboxIdOfAccount(accCurrent, isImap);
				this.currentFolderId = accInboxId;

				RefreshDataSource(true);
			}
			catch (Exception ex)
			{
				Tracer.Instance.WriteLine("ModuleEmail::IpadView::btInbox_Click: " + ex.ToString());
			}
			finally
			{
				this.Cursor = Cursors.Default;
			}
		}

		

		private void barChkDraft_CheckedChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			bool isChecked = (e.Item as BarCheckItem).Checked;

			if (!isChecked) return;

			// Drafts hide the unread filter item.
			barChkUnred.Visibility = BarItemVisibility.Never;

			barChkInbox.Checked = false;
			barChkSent.Checked = false;
			barChkTrash.Checked = false;

			localFolderType = DataAccess.LocalFolderType.draft;
			this.Cursor = Cursors.WaitCursor;

			try
			{
				MailAccount accCurrent = this.CurrentAccount;
                
                bool isImap = accCurrent.IsImap;

                // The draft folder id comes from the account alone; the IMAP flag read above does
                // not enter the lookup.
                int accDraftId = DataHandling.getDraftIdOfAccount(accCurrent);
                this.currentFolderId = accDraftId;

				// Unlike the inbox item, this reload goes through
				// RefreshDataSourceOverloadedOnlyUnread with false as its second argument.
				RefreshDataSourceOverloadedOnlyUnread(true, false);
			}
			catch (Exception ex)
			{
				Tracer.Instance.WriteLine("ModuleEmail::IpadView::btInbox_Click: " + ex.ToString());
			}
			finally
			{
				this.Cursor = Cursors.Default;
			}
		}
		
		#endregion
        
	}
}
