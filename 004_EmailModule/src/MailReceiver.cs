/*
 * Downloads new mail from the POP3 accounts on a background thread, saves each message into the
 * inbox and applies the account's mail rules. Receive starts the worker unless a pass is already
 * running, in which case it queues one follow-up pass. DoReceive walks the account list; for each
 * account due for fetching, it logs in, finds messages whose server unique ID is not yet stored,
 * downloads them and logs out. Progress, per-account results, login errors and the final count go
 * out through events. AbortMission can stop a pass from another thread through the shared
 * cancelled flag and the current Pop3 session.
 */
using System;
using System.Collections.Generic;

using System.Threading;
using Rebex.Net;
using Rebex.Mail;
using System.IO;

using EmailModule.EmailDB.BLL;
using EmailModule.Res;
using EmailModule.EmailDB.BLL.Rules;
using EmailModule.Rules;
using Trace = BLL.Trace;
using ModuleBase = BLL.ModuleBase;

namespace EmailModule
{
    public class MailReceiver
    {
        #region Fields

        /// <summary>
        /// A new worker thread is created for each pass, unless the previous one is Suspended, in
        /// which case it is started again.
        /// </summary>
        private Thread worker;
        /// <summary>
        /// Set when Receive is called during a running pass; DoReceive then runs one more pass
        /// before it finishes.
        /// </summary>
        private bool moreWorkToDo;
        /// <summary>
        /// Counts only messages whose downloadMail returned true; it is reported through
        /// ReceivingComplete.
        /// </summary>
        private int downLoadedMails = 0;
        private bool busy;
        /// <summary>
        /// Written by AbortMission, possibly from another thread, and checked by the worker after
        /// each message and after each account.
        /// </summary>
        private bool cancelled = false;

        /// <summary>
        /// The session of the account currently being fetched. loginPop replaces it for each
        /// account, and AbortMission aborts it.
        /// </summary>
        Pop3 pop;
        #endregion

        #region Events

        /// <summary>
        /// Raised with the account id and the in-progress status text just before the login to that
        /// account.
        /// </summary>
        public event EventHandler<IntStringDataEventArgs> AccountStatusChanged;

        public event EventHandler<AccountFinishedEventArgs> AccountFinished;

        /// <summary>
        /// Raised before each download with the total number of new messages and the zero-based
        /// index of the current one.
        /// </summary>
        public event EventHandler<ImapMailsReceivedArgs> MailReceived;

        /// <summary>
        /// Raised at the end of a pass with the number of successfully downloaded messages.
        /// </summary>
        public event EventHandler<IntDataEventArgs> ReceivingComplete;

        /// <summary>
        /// Raised by loginPop with a readable error text when connecting or logging in fails.
        /// </summary>
        public event EventHandler<ModuleBase.StringDataEventArgs> ErrorOccurred;

        public event EventHandler BusyStateChanged;
        #endregion

        #region Properties

        public bool Busy
        {
            get { return busy; }
            set
            {
                // Assigning the current value does nothing, so BusyStateChanged fires only on a
                // real change.
                if (value == busy)
                {
                    return;
                }
                busy = value;
                if (BusyStateChanged != null)
                {
                    BusyStateChanged(this, new EventArgs());
                }
                
            }
        }
        #endregion

        #region Constructor

        public MailReceiver()
        {
            
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Empfängt Mails und holt sie auf den Computer
        /// </summary>
        public void Receive()
        {
            // A minute of -1 makes shallFetchMails select every account, whatever its schedule.
            Receive(-1);
        }
        #region Receive
        /// <summary>
        /// Pop-Empfang der Mails und Inbox Liste aktualisieren
        /// </summary>
        public void Receive(int downloadMinute)
        {
            if (Busy)
            {
                // A call during a running pass is not run in parallel; it only asks the running
                // pass to repeat itself once.
                moreWorkToDo = true;
                return;
            }
            // When the receiver is locked, the call is dropped without queueing anything.
            if (EmailApp.Instance.ReceiverLocked)
            {
                return;
            }
            downLoadedMails = 0;
            cancelled = false;
            // Marked busy before the worker starts, so a second call meanwhile is queued, not run.
            Busy = true;

            if (worker == null || worker.ThreadState != ThreadState.Suspended)
            {
                // The minute value is passed as the thread parameter, and the caller's culture is
                // copied so that the worker's messages use the same language.
                worker = new Thread(new ParameterizedThreadStart(DoReceive));
                worker.IsBackground = true;
                worker.CurrentCulture = Thread.CurrentThread.CurrentCulture;
                worker.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            }
            worker.Start(downloadMinute);


        }
        #endregion


        #region DoReceive
        private void DoReceive(object minuteObject)
        {
            // Passed unchanged in every MailReceived event.
            int subWorkPackageSize=1; // seconds until sendercount goes up
            int minute = (int)minuteObject;
            // When the pass was started from Receive, Busy is already true, so this raises no
            // second BusyStateChanged.
            Busy = true;

            try
            {
                bool success;
                //1. Get list of accounts
                int inboxId = EmailApp.Instance.DataAccess.GetIdOfStaticFolder("inbox");

                List<MailAccount> accounts = EmailApp.Instance.AccountList;

                //2. Iterate over AccountList and download new mails
                foreach (MailAccount mailAccount in accounts)
                {
                    // Counts the messages handled for this account, successful or not, and is
                    // reported in AccountFinished.
                    int i = 0;
                    // IMAP accounts and the account named like the import folder are never polled
                    // here.
                    if (!mailAccount.IsImap && mailAccount.AccountName != EmailModule.Res.Strings.IMPORT_FOLDER_NAME)
                    {
                        if (shallFetchMails(mailAccount,minute))
                        {
                            //Set new translated Status
                            if (AccountStatusChanged != null)
                            {
                                AccountStatusChanged(this, new IntStringDataEventArgs(mailAccount.AccountId, Strings.SENDRECEIVE_STATUS_INPROGRESS));
                            }
                            try
                            {
                                loginPop(mailAccount);
                            }
                            catch {
                                continue;
                            }
                            Pop3MessageCollection messages = pop.GetMessageList(Pop3ListFields.Fast);
                            // Only messages whose server unique ID is not yet stored for this
                            // account are returned. For example, three messages on the server with
                            // one already stored give two sequence numbers.
                            List<int> newSequenceNrList = getNewSequenceNrList(messages, mailAccount);

                            int maxValue=newSequenceNrList.Count;
                            if (newSequenceNrList.Count > 0)
                            {
                                // The list is walked from its last entry to its first, so with
                                // sequence numbers 4, 5 and 6 the message 6 is fetched first.
                                for (int index = newSequenceNrList.Count - 1; index >= 0; index--)
                                {
                                    int seqNr = newSequenceNrList[index];

                                    String statusMessage = String.Format("E-Mail {0} von {1} empfangen", i, newSequenceNrList.Count);
                                    if (MailReceived != null)
                                    {
                                        MailReceived(this, new ImapMailsReceivedArgs(maxValue, i, statusMessage,mailAccount.AccountId,inboxId,subWorkPackageSize));
                                    }
                                    //download
                                    success = downloadMail(seqNr, mailAccount, pop, inboxId);
                                    if (success)
                                    {
                                        downLoadedMails++;
                                    }
                                    i++;
                                    if (cancelled)
                                    {
                                        break;
                                    }
                                }
                            }

                            // Logging out happens even after a cancel, so the session is closed
                            // before the loop ends.
                            logoutPop();
                            if (AccountFinished != null)
                            {
                                AccountFinished(this, new AccountFinishedEventArgs(mailAccount.AccountId, i, false, true, inboxId));
                            }
                            if (cancelled)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            catch (Pop3Exception)
            {
                // A Pop3Exception, such as one thrown when AbortMission aborts the session, is
                // traced only as a warning. Like any other exception, it ends the whole pass and
                // skips the remaining accounts.
                Trace.Tracer.WriteLine("MailReceiver_DoReceive(): Aborted", Trace.Tracer.MessageTypes.Warning);
            }
            catch (Exception ex)
            {
                Trace.Tracer.WriteLine("MailReceiver_DoReceive(): " + ex.ToString(), Trace.Tracer.MessageTypes.Error);
            }


            // The follow-up pass uses the same minute and does not reset downLoadedMails, so the
            // count accumulates. It also clears Busy and raises ReceivingComplete itself, and this
            // pass then raises ReceivingComplete again.
            if (moreWorkToDo)
            {
                moreWorkToDo = false;
                DoReceive(minute);
            }
            Busy = false;
            cancelled = false;

            if (ReceivingComplete != null)
            {
                ReceivingComplete(this, new IntDataEventArgs(downLoadedMails));
            }
        }


        /// <summary>
        /// decides if the email account shoud be unloaded
        /// </summary>
        /// <param name="acc"></param>
        /// <param name="minute"></param>
        /// <returns></returns>
        private bool shallFetchMails(MailAccount acc, int minute)
        {
            // The minute -1 always fetches. The minute 1 is decided only by ReceiveOnStart,
            // overriding the interval check. Any other minute fetches when auto-get is on and the
            // minute divides evenly by the interval: minute 30 with an interval of 15 fetches,
            // with 20 it does not.
            bool result = false;
            if (acc.InAutoGet && (minute % acc.InInterval) == 0)
            {
                result = true;
            }
            if (minute == -1)
            {
                result = true;
            }
            if (minute == 1)
            {
                if (acc.ReceiveOnStart)
                {
                    result = true;
                } else {
                    result = false;
                }
            }
            return result;
        }

        private void loginPop(MailAccount acc)
        {
            try
            {
                pop = new Pop3();
                // Secure accounts connect with implicit TLS, and the server certificate is checked
                // by a verifier bound to the server name.
                if (acc.InSecure)
                {
                    TlsParameters tls = new TlsParameters();
                    tls.CertificateVerifier = new EmailModule.EmailDB.Utility.CustomCertificateVerifier(acc.InServer);
                    pop.Connect(acc.InServer, acc.InPort, tls, Pop3Security.Implicit);
                }
                else
                {
                    pop.Connect(acc.InServer, acc.InPort);
                }
                // The first authentication method the server reports is used; if it reports none,
                // the default login is used.
                Pop3Authentication[] supportedAuths = pop.GetSupportedAuthenticationMethods();
                if (supportedAuths.Length > 0)
                {
                    pop.Login(acc.InUser, acc.InPass, supportedAuths[0]);
                }
                else
                {
                    pop.Login(acc.InUser, acc.InPass);
                }
            }
            catch (Exception ex)
            {
                if (ErrorOccurred != null)
                {
                    ErrorOccurred(this, new ModuleBase.StringDataEventArgs(Res.Strings.ERR_ACCOUNT + acc.AccountName + ": \r\n" + Res.Strings.ERR_LOGIN + "\r\n" + Res.Strings.ERR_MESSAGE + "\r\n\r\n" + ex.Message));
                }
                Trace.Tracer.WriteLine("MailReceiver_loginPop(): " + ex.ToString(), Trace.Tracer.MessageTypes.Error);
                // The exception is rethrown so that DoReceive can skip the account.
                throw ex;
            }
        }

        private void logoutPop()
        {
            try
            {
                //disconnect
                pop.Disconnect();
                pop.Dispose();
            }
            catch (Exception ex)
            {
                Trace.Tracer.WriteLine("MailReceiver_logoutPop(): " + ex.Message, Trace.Tracer.MessageTypes.Info);
            }
        }

        private List<int> getNewSequenceNrList(Pop3MessageCollection messages, MailAccount acc)
        {
            // The downloaded IDs are read once per account as a set, so each message-list entry
            // costs one lookup.
            HashSet<string> downloadedMails = EmailApp.Instance.DataAccess.GetDownloadedMails(acc.AccountId);

            List<int> result = new List<int>();

            foreach (Pop3MessageInfo messageInfo in messages)
            {
                if (!downloadedMails.Contains(messageInfo.UniqueId))
                {
                    result.Add(messageInfo.SequenceNumber);
                }
            }
            return result;
        }

        private bool downloadMail(int seqNr, MailAccount acc, Pop3 pop, int inboxId)
        {
            bool repeat = true;
            string filename;

            // The message info is read for its unique ID, which is stored with the email so that
            // the message is not fetched again.
            Pop3MessageInfo messageInfo = pop.GetMessageInfo(seqNr, Pop3ListFields.Fast);

            // The account id plus a new GUID make a file name that stays unique across repeated
            // downloads, for example 7_<guid>.eml.
            filename = string.Format("{0}_{1}.eml",
                acc.AccountId,
                Guid.NewGuid());

            String folderPath = Path.Combine(EmailApp.Instance.MailDataRoot, acc.MailAddress);
            MailMessage message = new MailMessage();

            try
            {
                message = pop.GetMailMessage(seqNr);
            }
            catch (Exception ex)
            {
                Trace.Tracer.WriteLine("MailReceiver_downloadMail; Mail wohl nicht mehr da... " + ex.Message, Trace.Tracer.MessageTypes.Info);
                // If the message cannot be retrieved, nothing is saved or deleted, and the message
                // stays unmarked for the next pass.
                return false;
            }

            //test for rules and folders

            Email email = doDownloadInInbox(message, folderPath, filename, inboxId, acc.AccountId, messageInfo.UniqueId);

            List<MailRule> rules = DataHandling.getRulesOfAccount(acc.AccountId);

            // The email is already saved and in the inbox before any rule runs, so the rules act
            // on a stored record.
            if (rules.Count > 0)
            {
                // Only the single rule returned here is applied, even if an account has several
                // rules.
                MailRule rule = RulesHandling.checkAllRules(message, acc);

                if (rule != null)
                {
                    List<MailFolder> folders = new List<MailFolder>();

                    foreach (MailRuleAction action in rule.Actions)
                    {
                        // Move targets are only collected here and applied after the loop; Copy,
                        // Fwd, MarkRead and Categorize run at once in the order of the actions.
                        if (action.Action == MailRuleAction.Actions.Move)
                        {
                            MailFolder folder = RulesHandling.getTargetFolder(action);

                            if (folder != null)
                                folders.Add(folder);
                        }
                        else if (action.Action == MailRuleAction.Actions.Copy)
                        {
                            MailFolder folder = RulesHandling.getTargetFolder(action);

                            if (folder != null)
                                RulesHandling.doCopyAction(email, acc, folder);
                        }
                        else if (action.Action == MailRuleAction.Actions.Fwd)
                        {
                            RulesHandling.doFwdAction(message, acc, action);
                        }
                        else if (action.Action == MailRuleAction.Actions.MarkRead)
                        {
                            RulesHandling.doMarkReadAction(email);
                        }
                        else if (action.Action == MailRuleAction.Actions.Categorize)
                        {
                            RulesHandling.doCategorizeAction(email, action);
                        }
                        else if (action.Action == MailRuleAction.Actions.Delete)
                        {
                            // Delete trashes the email and stops the remaining actions; the result
                            // false keeps it out of the downloaded count. Move targets collected
                            // before it are still applied below.
                            repeat = false;
                            DataHandling.MoveMailToTrash(email);
                            break;
                        }
                    }
                    //only the last matching Action
                    if (folders.Count > 0)
                    {
                        MailFolder folder = folders[folders.Count - 1];
                        RulesHandling.doMoveAction(folder.FolderID, email);
                    }
                }
            }

            // POP3 DELE only marks the message, and the server removes it when the session ends
            // normally. This runs even when a rule deleted the email locally.
            if (!acc.PopLeaveOnServer)
            {
                //delete the mail after downloading
                pop.Delete(seqNr);
            }

            return repeat;
        }

        private Email doDownloadInInbox(MailMessage msg, string folderPath, string filename, int inboxId, int accountId, string messageIdServer)
        {
            string filePath = Path.Combine(folderPath, filename);
            // The message is written to disk first and then parsed back from that file, so the
            // stored record matches the saved .eml file.
            msg.Save(filePath);

            Email email = new Email();
            email.ReadFromfile(filePath, filename, accountId, inboxId);
            email.OrgFolderId = inboxId;
            email.EmailIdServer = messageIdServer;
            // Create returns the new database id, which is stored on the object so that later rule
            // actions can refer to this record.
            int emailId = email.Create(EmailApp.Instance.DataAccess, true);
            email.EmailId = emailId;
            
            return email;
        }

        public void AbortMission()
        {
            // The flag is set before the session is aborted, so the loops see the cancel even when
            // the abort exception is caught elsewhere.
            cancelled = true;
            Trace.Tracer.WriteLine("MailReceiver: Aborted", Trace.Tracer.MessageTypes.Warning);
            if (pop != null)
            {
                // Aborting the session makes the POP3 call in progress fail, which ends in
                // DoReceive's exception handling.
                pop.Abort();
            }
        }
        #endregion

        #endregion
    }
}
