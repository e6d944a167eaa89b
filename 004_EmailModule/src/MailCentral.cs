/*
 * Central point for mail actions, reached through one shared instance. It deletes single mails,
 * loads a mail's full body and attachments in the background, changes read flags and status or
 * category values, and reports outcomes through events. Deletion and read-status changes branch on
 * whether the account or folder is IMAP. IMAP work also goes to the server, through ImapHandler or
 * a pooled connection, while DataHandling and the data-access layer keep the local records in
 * step. Full loads run one at a time: a request that arrives during a load replaces any earlier
 * waiting one, and the waiting mail is started when the current load finishes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using EmailModule.EmailDB;
using EmailModule.EmailDB.BLL;
using System.Threading;
using Rebex.Mail;
using Rebex.Mime;
using Rebex.Net;
using System.IO;
using EmailModule.EmailDB.Utility;
using System.Diagnostics;
using System.Threading.Tasks;

namespace EmailModule {
    public class MailCentral {

        /// <summary>
        /// Raised only when a mail is removed for good, that is, when it is deleted from the trash
        /// folder. Moving a mail into the trash raises nothing here.
        /// </summary>
        public event EventHandler<MCEmailEventArgs> SingleMailDeleted;
        public event EventHandler<MCEmailEventArgs> MailCompletelyLoaded;
        /// <summary>
        /// Raised by SetReadStatus_DB only after the database write reports success.
        /// </summary>
        public event EventHandler<MCEmailEventArgs> MailReadStatusChanged;
        /// <summary>
        /// Raised by SetStatus_DB only when the status or category actually differs from the stored
        /// value.
        /// </summary>
        public event EventHandler<MCEmailEventArgs> StatusChanged;
        public event EventHandler<MCAccountEventArgs> AccountCreated;
        public event EventHandler<MCAccountEventArgs> AccountDeleted;

        private static MailCentral instance = null;
        /// <summary>
        /// Created on first access, because the constructor is private.
        /// </summary>
        public static MailCentral Instance {
            get {
                if (instance == null) {
                    instance = new MailCentral();
                }
                return instance;
            }
        }

        private MailCentral() { 
        }

        /// <summary>
        /// Deletion has two stages. A mail outside the trash folder is moved into it. A mail
        /// already in the trash is removed for good, record and mail file, and then
        /// SingleMailDeleted fires. For IMAP the trash is the account's own trash folder. For POP3
        /// it is the local folder looked up by the name "trash".
        /// </summary>
        public void DeleteSingleMail(int accountId, int folderId, int localId, string serverId, string emailFileName) {
            var account = DataHandling.getAccountById(accountId);

             if (account.IsImap) {
                var trashFolderId = DataHandling.getTrashIdOfAccount(account);
                var trashFolder = DataHandling.getFolderById(trashFolderId);
                var currentFolder = DataHandling.getFolderById(folderId);

                    List<string> serverIds = new List<string>();
                    serverIds.Add(serverId);
                    // delete email on server
                    if (folderId == trashFolderId) {
                        // The server delete runs before the local file is removed, so if it
                        // throws, the local copy stays untouched.
                        ImapHandler.DeleteMails(trashFolder, serverIds, account);
                        // delete file in database
                        var tupleList = new List<Tuple<int, string>>();
                        // IOMaster takes pairs of account id and file name, so the single mail is
                        // wrapped in a one-item list.
                        var tuple = new Tuple<int, string>(accountId, emailFileName);
                        tupleList.Add(tuple);
                        IOMaster.deleteMails(tupleList);
                        // email deleted
                        FireSingleMailDeleted(accountId, folderId, localId, serverId, emailFileName);
                    } else {
                        // The server move must succeed before the local record is moved. On
                        // failure the exception leaves the database unchanged.
                        var success = ImapHandler.MoveMails(currentFolder, trashFolder, serverIds, account, true);
                        if (!success) 
                            throw new Exception("Can't delete email.");

                        // move to trash folder
                        List<int> emailIds = new List<int>();
                        emailIds.Add(localId);
                        // Only the local folder assignment changes here, and no event is raised
                        // for a move into the trash.
                        DataHandling.MoveMails(folderId, trashFolderId, emailIds);
                    }
            } else {
                // POP3
                
                // get trash folder
                var localTrashFolderId = DataHandling.getLocalPopFolder("trash").FolderID;
                // when deleting an email from there... bye bye
                var emailIds = new List<int>();
                emailIds.Add(localId);
                // POP3 mails exist only locally, so neither branch here talks to a server.
                if (folderId == localTrashFolderId) {
                    // remove from DB
                    EmailApp.Instance.DataAccess.DeleteMails(emailIds);
                    // remove email file
                    var tupleList = new List<Tuple<int, string>>();
                    var tuple = new Tuple<int, string>(accountId, emailFileName);
                    tupleList.Add(tuple);
                    IOMaster.deleteMails(tupleList);

                    FireSingleMailDeleted(accountId, folderId, localId, serverId, emailFileName);
                } else {
                    // if deleting from another folder than trash: move to trash
                    System.Threading.Thread.Sleep(1000);
                    DataHandling.MoveMails(folderId, localTrashFolderId, emailIds);
                }
            }
        }

        /// <summary>
        /// Builds a fresh MCEmail from the given values. Nothing happens when no handler is
        /// attached.
        /// </summary>
        public void FireSingleMailDeleted(int accountId, int folderId, int localId, string serverId, string emailFileName) {

            if (SingleMailDeleted != null) {
                var fireEmail = new MCEmail(accountId, folderId, localId, serverId, emailFileName);
                SingleMailDeleted(this, new MCEmailEventArgs(fireEmail));
            }

        }

        #region " MAIL LOADING "

        /// <summary>
        /// Holds the most recent load task together with its continuation.
        /// </summary>
        Task<MCEmail> loadingMailTask = null;
        /// <summary>
        /// Holds at most one waiting request, and a newer request overwrites it. For example,
        /// requesting A, B and C in quick succession loads A, then C; B is dropped.
        /// </summary>
        MCEmail nextMailToLoad = null;
        /// <summary>
        /// True while a load task runs. It is read and written under loadLock.
        /// </summary>
        bool loadingMail = false;
        readonly object loadLock = new object();

        /// <summary>
        /// Returns at once. The filled MCEmail arrives later through MailCompletelyLoaded, raised
        /// from the task continuation.
        /// </summary>
        public void LoadCompleteEmail(string serverMailId, int localMailId, int accountId, int folderId, string fileName) {

            lock (loadLock) {
            if (loadingMail) {
                nextMailToLoad = new MCEmail(accountId, folderId, localMailId, serverMailId, fileName);
            } else {
                loadingMail = true;
                // The flag is set under the lock before the task starts, so a second call in
                // between is queued instead of starting a parallel load.
                loadingMailTask = Task<MCEmail>.Factory.StartNew(
                        () => {
                            try {
                                MCEmail email = new MCEmail(accountId, folderId, localMailId, serverMailId, fileName);
                                DoLoadCompleteEmail(email);
                                loadingMail = false;
                                return email;
                            } finally {
                                // The finally block clears the flag even if building or loading
                                // the mail throws, so a later request can still start a load.
                                lock (loadLock) {
                                    loadingMail = false;
                                }
                            }
                        }
                     ).ContinueWith(
                            (t) => {
                                // t.Result rethrows if the load task faulted. In that case the
                                // waiting mail is not started and no event fires.
                                MCEmail loadEmail = t.Result;
                                lock (loadLock) {
                                if (nextMailToLoad != null) {
                                    var serverId = nextMailToLoad.serverId;
                                    var localId = nextMailToLoad.localId;
                                    var accId = nextMailToLoad.accountId;
                                    var folderid = nextMailToLoad.folderId;
                                    var filename = nextMailToLoad.emailFileName;
                                    // The field is cleared before the recursive call, so that call
                                    // sees an empty queue. Because loadingMail is already false,
                                    // it starts a new task rather than queuing again. Monitor lets
                                    // this thread re-enter loadLock.
                                    nextMailToLoad = null;

                                    LoadCompleteEmail(serverId, localId, accId, folderid, filename);
                                }
                                }
                                // Raised after the next load has been started, and outside the
                                // lock.
                                FireMailCompletelyLoaded(loadEmail);
                                return loadEmail;
                            }
                    );
            }
            }
        }

        /// <summary>
        /// Fills the given MCEmail in place. If the file exists under MailDataRoot, in a folder
        /// named after the account's mail address, it is read from there. Otherwise an IMAP message
        /// is fetched from the server and saved to that path, so later loads read the disk copy.
        /// Any exception is logged and turned into a plain-text error body instead of being passed
        /// on.
        /// </summary>
        private void DoLoadCompleteEmail(MCEmail loadMail) {
            try {
                var mcAccountId = loadMail.accountId;
                var mailAccount = DataHandling.getAccountById(mcAccountId);
                var accountFolder = System.IO.Path.Combine(EmailApp.Instance.MailDataRoot, mailAccount.MailAddress);
                var filepath = System.IO.Path.Combine(accountFolder, loadMail.emailFileName);

                MailMessage mailMessage = null;
                if (System.IO.File.Exists(filepath)) {
                    mailMessage = new MailMessage();
                    mailMessage.Options |= (MimeOptions)8;
                    mailMessage.Load(filepath);
                } else if (mailAccount.IsImap) {
                    // IMAP can't load emails without internet... again
                    // get email first, write it to disk, then proceed as usual
                    using (var imap = EmailApp.GetImap(mailAccount)) {
                        var mailFolder = DataHandling.getFolderById(loadMail.folderId);
                        imap.SelectFolder(mailFolder.FolderName);
                        // The server id identifies the message within the folder selected just
                        // above.
                        mailMessage = imap.GetMailMessage(loadMail.serverId);
                        mailMessage.Save(filepath);
                    }
                }
                // set body to BodyHtml or BodyText depending on IsBodyHtml, set attachments
                if (mailMessage.HasBodyHtml) {
                    loadMail.isBodyHtml = true;
                    loadMail.body = mailMessage.BodyHtml;
                } else {
                    loadMail.body = mailMessage.BodyText;
                }
                if (mailMessage.Attachments.Count > 0) {
                    foreach (var attachment in mailMessage.Attachments) {
                        // Each Rebex attachment is converted into an AttachedFile and added to the
                        // mail's list.
                        var newFile = AttachedFile.FromTemplate(attachment);
                        loadMail.attachments.Add(newFile);
                    }
                }
                // overwrite preview if needed
                if (string.IsNullOrEmpty(loadMail.preview)) {
                    // A preview is computed from the loaded body only when none was supplied.
                    loadMail.preview = Utility.getPreviewText(mailMessage.HasBodyHtml, mailMessage.BodyHtml, mailMessage.BodyText);
                }
                // The parsed message is kept on the MCEmail so event handlers can use it directly.
                loadMail.mailMessage = mailMessage;

            } catch (Exception e) {
                BLL.Trace.Tracer.Instance.WriteLine(e.ToString());
                loadMail.isBodyHtml = false;
                // The error text replaces the body, so the continuation still passes on a
                // displayable result.
                loadMail.body = "Could not load email - " + e.Message;
            }
        }

        /// <summary>
        /// Looks for the file first in the folder's save location, then in the import folder under
        /// MailDataLocalFolders. Returns null when it is in neither, otherwise the parsed message.
        /// </summary>
        private MailMessage LoadPopMailMessage(int accountId, int folderId, string filename) {
            var accountfolder = EmailApp.Instance.getEmailSaveLocation(accountId, folderId);
            var emailPath = System.IO.Path.Combine(accountfolder, filename);
            // try fetching from import folder if it's not there
            if (!System.IO.File.Exists(emailPath)) {
                // try to fetch from import folder; maybe it's there.
                accountfolder = System.IO.Path.Combine(EmailApp.Instance.MailDataLocalFolders,
                                                        EmailModule.Res.Strings.IMPORT_FOLDER_NAME);
                emailPath = System.IO.Path.Combine(accountfolder, filename);
                // if it's not there, return null.
                if (!File.Exists(emailPath)) {
                    return null;
                }
            }

            // mail exists, load it.
            MailMessage mailMessage = new MailMessage();
            mailMessage.Options |= (MimeOptions)8;
            mailMessage.Load(emailPath);
            return mailMessage;
        }

        public void FireMailCompletelyLoaded(MCEmail mcEmail) {
            if (MailCompletelyLoaded != null) {
                MailCompletelyLoaded(this, new MCEmailEventArgs(mcEmail));
            }
        }

        #endregion

        #region " READ STATUS OF EMAILS "

        // "DB" = only in database - The rest of *this method* will not be executed. Neither on server nor list.
        public bool SetReadStatus_DB(int accountId, int folderId, int localId, bool isUnread) {
            // Only the database changes. The event carries the ids and the new flag, with an empty
            // server id and file name.
            var success = EmailApp.Instance.DataAccess.setUnreadStatus(localId, isUnread);
            if (success && MailReadStatusChanged != null) {
                var fireMail = new MCEmail(accountId, folderId, localId, "", "");
                fireMail.unread = isUnread;
                MailReadStatusChanged(this, new MCEmailEventArgs(fireMail));
            }
            return success;
        }

        /// <summary>
        /// Does nothing when the mail already has the wanted state. Otherwise it updates the server
        /// (IMAP) and the database through SetReadStatusInFolder, then the passed object.
        /// </summary>
        public void SetReadStatus(MCEmail email, bool unread) {
            if (email.unread != unread) {
                var folder = DataHandling.getFolderById(email.folderId);
                var mailList = new List<MCEmail>();
                mailList.Add(email);
                SetReadStatusInFolder(folder, mailList, unread);
                email.unread = unread;
            }
        }

        /// <summary>
        /// After the shared work on a converted copy, the BLL object itself is updated too, because
        /// the copy is a separate MCEmail.
        /// </summary>
        public void SetReadStatus(EmailDB.BLL.Email mail, bool unread) {
            SetReadStatus(MCEmail.FromBLLEmail(mail), unread);
            mail.Unread = unread;
        }

        public void SetReadStatus(int localId, bool unread) {
            var mail = DataHandling.getEmailById(localId);
            SetReadStatus(mail, unread);
        }

        /// <summary>
        /// The Select is lazy, but it is enumerated inside the call below, before the rows are
        /// overwritten. So the filter there still sees the old UNREAD values.
        /// </summary>
        public void SetReadStatus(IEnumerable<DataRowView> emailRowViews, bool unread) {
            var emails = emailRowViews.Select(row => MCEmail.FromDataRowView(row));
            SetReadStatus(emails, unread);

            // in case the mail still exists, update it here.
            foreach (DataRowView row in emailRowViews) {
                // The column holds the strings "1" and "0", not a boolean.
                row["UNREAD"] = unread ? "1" : "0";
            }
        }

        /// <summary>
        /// Groups mails by account and then by folder, so each IMAP folder is selected once and
        /// flagged in one command. Mails already in the wanted state are filtered out before the
        /// update.
        /// </summary>
        public void SetReadStatus(IEnumerable<MCEmail> emails, bool unread) {
            // get all accounts involved in selection, do operation account by account...
            var accounts = emails.GroupBy(e => e.accountId);
            foreach (var accGroup in accounts) {
                if (accGroup.Any()) {
                    // get all folders involved in selection, do operation folder by folder... (works on all accounts)
                    var folders = accGroup.AsEnumerable().GroupBy(e => e.folderId);
                    foreach (var foldGroup in folders) {
                        var anymail = foldGroup.FirstOrDefault();
                        if (anymail != null) {
                            // we got a group of mails from the same account in the same folder
                            // they are all going to change into the same state (read or unread), do it.
                            var folder = DataHandling.getFolderById(anymail.folderId);
                            SetReadStatusInFolder(folder, foldGroup.Where(e => e.unread != unread), unread);
                        }
                    }
                }
            }
        }

        // DB-stuff is done separately from server-stuff.
        private void SetReadStatusInFolder(MailFolder folder, IEnumerable<MCEmail> mails, bool unread) {
            // The folder's IsImap flag alone picks the path: IMAP updates the server and the
            // database, POP3 only the database.
            if (folder.IsImap) {
                // IMAP must set read flags on server as well -> First server, then DB
                SetReadStatusInFolder_IMAP(folder, mails, unread);
            } else {
                // POP3 doesn't support this thing. Only set status of local mails in the database.
                SetReadStatusInFolder_POP(folder, mails, unread);
            }
        }

        private void SetReadStatusInFolder_IMAP(MailFolder folder, IEnumerable<MCEmail> mails, bool unread) {
            // One pooled connection per account is used for the whole batch and released by the
            // using block.
            using (var imap = Networking.ImapPool.Instance.GetConnection(folder.AccountID)) {
                imap.SelectFolder(folder.FolderName);
                var identifiers = new ImapMessageSet();
                foreach (var mail in mails) {
                    // Each database row is updated while the ids are collected, before the single
                    // server call. If that call throws, the database already holds the new state.
                    Instance.SetReadStatus_DB(mail.accountId, mail.folderId, mail.localId, unread);
                    identifiers.Add(mail.serverId);
                }
                // either add read-flag or remove it, according to the state we want the mails to be.
                if (unread) {   // remove Read-Flag
                    // IMAP marks a mail as read by the Seen flag, so removing the flag makes it
                    // unread and adding it makes it read.
                    imap.SetMessageFlags(identifiers, ImapFlagAction.Remove, ImapMessageFlags.Seen);
                } else {       // add Read-Flag
                    imap.SetMessageFlags(identifiers, ImapFlagAction.Add, ImapMessageFlags.Seen);
                }
            }
        }

        private void SetReadStatusInFolder_POP(MailFolder folder, IEnumerable<MCEmail> mails, bool unread) {
            foreach (var mail in mails) {
                // folder.FolderID matches each mail's folderId, because callers pass either the
                // mail's own folder or a group of mails from one folder.
                SetReadStatus_DB(mail.accountId, folder.FolderID, mail.localId, unread);
                mail.unread = unread;
            }
        }

        #endregion

        #region " SET STATUS / CATEGORY "

        /// <summary>
        /// A categoryval of 0 means the category is left alone: it neither triggers a write nor is
        /// written. For example, stored status 2 with arguments 2 and 0 does nothing. Arguments 2
        /// and 5 against a stored category of 3 write both values through setStatusAndCat. The
        /// event carries categoryval exactly as passed.
        /// </summary>
        public void SetStatus_DB(int emailId, int statusval, int categoryval=0) {
            var mail = DataHandling.getEmailById(emailId);
            var setDB = mail.Status != statusval;
            if (categoryval != 0) {
                if (mail.Category != categoryval) {
                    setDB = true;
                }
            }

            if (setDB) {
                // set status and maybe category if needed
                if (categoryval != 0) {
                    EmailApp.Instance.DataAccess.setStatusAndCat(emailId, statusval, categoryval);
                } else {
                    EmailApp.Instance.DataAccess.setStatus(emailId, statusval);
                }
                FireStatusChanged(mail.AccountId, mail.FolderId, mail.EmailId, mail.Filename, statusval, categoryval);
            }
        }

        public void FireStatusChanged(int accountId, int folderId, int localId, string emailFileName, int statusval, int categoryval) {
            if (StatusChanged != null) {
                var fireEmail = new MCEmail(accountId, folderId, localId, "", emailFileName);
                fireEmail.statusval = statusval;
                fireEmail.categoryval = categoryval;
                StatusChanged(this, new MCEmailEventArgs(fireEmail));
            }
        }

        #endregion

        #region " ACCOUNT SETUP ENGINE "

        internal void FireAccountCreated(MailAccount account) {
            if (AccountCreated != null) {
                // Passes the account id separately and also the full account object.
                AccountCreated(this, new MCAccountEventArgs(account.AccountId, account));
            }
        }


        internal void FireAccountDeleted(int accountId) {
            if (AccountDeleted != null) {
                // Only the id is passed; the account object is null.
                AccountDeleted(this, new MCAccountEventArgs(accountId, null));
            }
        }

        #endregion

    }
}
