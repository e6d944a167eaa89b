/*
 * Sends queued outgoing mail over SMTP on a background thread, one account at a time. Send starts
 * the worker, or only sets a flag if one is running so that DoSend repeats itself after its pass.
 * DoSend gets pending mails grouped by account id and logs each account in through loginSmtp into
 * the shared smtp field. For each stored message file it sets delivery-notification options, sends
 * the file, moves the mail to the sent folder and may store a copy on the IMAP server, then it
 * calls logoutSmtp. Per-account flags drive Busy and BusyStateChanged, and AbortMission sets the
 * cancelled flag, which DoSend checks after each mail and each account.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Rebex.Net;
using EmailModule.EmailDB.BLL;
using EmailModule.Networking;
using BLL;
using BLL.Trace;
using ModuleBase = BLL.ModuleBase;

namespace EmailModule
{
    public class MailSender
    {
        #region Members

        /// <summary>
        /// Background thread that runs DoSend; Send creates it and replaces it on later calls
        /// unless it is in the Suspended state.
        /// </summary>
        private Thread worker;

        /// <summary>
        /// Set by Send when a request arrives during a pass; DoSend clears it and runs once more,
        /// so several requests during one pass give only one extra pass.
        /// </summary>
        private bool moreWorkToDo;

        /// <summary>
        /// Set by AbortMission and reset at the end of each DoSend call, so the next Send starts
        /// uncancelled.
        /// </summary>
        private bool cancelled;

        /// <summary>
        /// Set when a mail file is larger than the server's limit and cleared at the end of each
        /// DoSend call.
        /// </summary>
        private bool incredibleMailSize;

        /// <summary>
        /// Maps account id to whether that account is being sent; an entry is added on first use,
        /// stays in the map and is set back to false when the account finishes.
        /// </summary>
        private Dictionary<int, bool> accountBusyDict = new Dictionary<int, bool>();

        /// <summary>
        /// Session of the account being sent; loginSmtp creates it and sets it to null on failure,
        /// and logoutSmtp and AbortMission use it.
        /// </summary>
        private Smtp smtp;

        #endregion

        #region Accessors

        public bool Busy
        {
            // True while any account flag is true; an empty map gives false.
            get { return accountBusyDict.Values.Where(b => b).Any(); }
        }

        #endregion


        #region Events

        public event EventHandler<ModuleBase.StringDataEventArgs> ErrorOccurred;

        public event EventHandler BusyStateChanged;

        /// <summary>
        /// Raised at the start of each pass with -1 and the in-progress text.
        /// </summary>
        public event EventHandler<IntStringDataEventArgs> SendingStatusChanged;

        /// <summary>
        /// Raised before each mail with the total, the count sent so far and the sent folder id.
        /// </summary>
        public event EventHandler<ImapMailsReceivedArgs> BeforeSending;

        /// <summary>
        /// Raised at the end of every DoSend call, so a repeated pass raises it once for itself and
        /// again when the outer call finishes.
        /// </summary>
        public event EventHandler<AccountFinishedEventArgs> SendingComplete;

        public event EventHandler<IntStringDataEventArgs> EmailSent;

        #endregion


        #region Ctor

        public MailSender()
        {
        }

        #endregion

        /// <summary>
        /// Adds or updates the flag, then raises BusyStateChanged on every call, even when the
        /// value is unchanged; the event fires on the worker thread.
        /// </summary>
        private void SetAccountBusy(int accountId, bool busy)
        {
            if (!accountBusyDict.ContainsKey(accountId))
            {
                accountBusyDict.Add(accountId, busy);
            }
            else
            {
                accountBusyDict[accountId] = busy;
            }

            if (this.BusyStateChanged != null)
            {
                BusyStateChanged(this, new EventArgs());
            }
        }
        
        public bool GetAccountBusy(int accountId)
        {            
            // An account that was never sent reports false.
            return accountBusyDict.ContainsKey(accountId) && accountBusyDict[accountId];
        }

        #region Methods

        /// <summary>
        /// If any account is still flagged busy or the worker is still running, the request is only
        /// remembered; DoSend runs itself
        /// again once its current pass ends, so no second worker thread is started while one is
        /// sending.
        /// </summary>
        public void Send()
        {
            // Flags are cleared between accounts, so Busy alone can be false while the worker is
            // still alive; the IsAlive check covers that gap.
            if (Busy == true || (worker != null && worker.IsAlive))
            {
                moreWorkToDo = true;
                return;
            }

            if (worker == null || worker.ThreadState != ThreadState.Suspended)
            {
                worker = new Thread(new ThreadStart(DoSend));
                // A background thread does not keep the process alive, and copying the cultures
                // makes formatting and resource strings match the caller's thread.
                worker.IsBackground = true;
                worker.CurrentCulture = Thread.CurrentThread.CurrentCulture;
                worker.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            }
            worker.Start();
        }

        private void DoSend()
        {
            try
            {
                // Counts successful sends across all accounts in this pass; before the third of
                // five mails the message reads with 2 and 5.
                int sent = 0;
                if (SendingStatusChanged != null)
                {
                    SendingStatusChanged(this, new IntStringDataEventArgs(-1, Res.Strings.SENDRECEIVE_STATUS_INPROGRESS));
                }

                int total;

                //get mails to send in a dictionary with key = accountid
                Dictionary<int, List<Email>> mails = DataHandling.getMailsToSend(out total);

                // Looked up once per pass; its FolderID goes into BeforeSending and each sent mail
                // is moved into it.
                MailFolder sentFolder = DataHandling.getLocalPopFolder("sent");

                foreach (int accountId in mails.Keys)
                {
                    //get the account details in the object
                    MailAccount account = DataHandling.getAccountById(accountId);

                    // Account ids with no account record are passed over along with their mails.
                    if (account != null)
                    {
                        try
                        {
                            // Set before login so the flag covers the whole session; the finally
                            // clears it even when the login fails and the loop continues.
                            SetAccountBusy(account.AccountId, true);

                            loginSmtp(account);
                            // loginSmtp has already reported the error and set smtp to null, so
                            // this account's mails stay unsent in this pass.
                            if (this.smtp == null)
                            {
                                continue;
                            }


                            List<Email> emailList = mails[accountId];
                            foreach (Email email in emailList)
                            {
                                string sendMsg = string.Format("E-Mail {0} von {1} gesendet", sent, total);
                                if (BeforeSending != null)
                                {
                                    BeforeSending(this, new ImapMailsReceivedArgs(total, sent, sendMsg, -1, sentFolder.FolderID, 0));
                                }

                                try
                                {
                                    // Each message file is read from MailDataRoot, then the
                                    // account's mail address, then the mail's file name.
                                    string path = System.IO.Path.Combine(EmailApp.Instance.MailDataRoot, account.MailAddress);
                                    path = System.IO.Path.Combine(path, email.Filename);

                                    // An account-wide receipt setting asks for delay, failure and
                                    // success notices for every mail of the account.
                                    if (account.RequestDeliveryReceipt)
                                    {
                                        smtp.DeliveryStatusNotificationConditions =
                                                    DeliveryStatusNotificationConditions.Delay |
                                                    DeliveryStatusNotificationConditions.Failure |
                                                    DeliveryStatusNotificationConditions.Success;
                                        smtp.DeliveryStatusNotificationOriginalMessageMethod = DeliveryStatusNotificationOriginalMessageMethod.FullMessage;
                                    }
                                    else
                                    {
                                        // Otherwise the stored message is loaded to look for the
                                        // per-message notification header.
                                        Rebex.Mail.MailMessage dsnMailMessage = new Rebex.Mail.MailMessage();
                                        dsnMailMessage.Load(path);

                                        if (requestsDelivery(dsnMailMessage) == true)
                                        {
                                            smtp.DeliveryStatusNotificationConditions =
                                                                        DeliveryStatusNotificationConditions.Delay |
                                                                        DeliveryStatusNotificationConditions.Failure |
                                                                        DeliveryStatusNotificationConditions.Success;
                                            smtp.DeliveryStatusNotificationOriginalMessageMethod = DeliveryStatusNotificationOriginalMessageMethod.FullMessage;

                                            // The header is removed and the file saved back before
                                            // sending, so the stored and sent message no longer
                                            // carry it.
                                            dsnMailMessage.Headers.Remove("Gartarel-DeliveryNotification");
                                            dsnMailMessage.Save(path);
                                        }
                                        else
                                        {
                                            // The session's settings carry over from the previous
                                            // mail, so each branch sets both values; here only
                                            // failures are reported.
                                            smtp.DeliveryStatusNotificationConditions = DeliveryStatusNotificationConditions.Failure;
                                            smtp.DeliveryStatusNotificationOriginalMessageMethod = DeliveryStatusNotificationOriginalMessageMethod.FullMessage;
                                        }
                                    }

                                    System.IO.FileInfo mailInfo = new System.IO.FileInfo(path);
                                    // A MaxMailSize of zero means the server gave no limit. A
                                    // larger file is not sent, counted or moved to the sent folder;
                                    // the incredibleMailSize flag is set and an error is reported.
                                    if (smtp.MaxMailSize > 0 && mailInfo.Length > smtp.MaxMailSize)
                                    {
                                        incredibleMailSize = true;
                                        if (ErrorOccurred != null)
                                        {
                                            this.ErrorOccurred(this, new ModuleBase.StringDataEventArgs(Res.Strings.ERR_ACCOUNT + account.AccountName + ": \r\n" + Res.Strings.ERR_SEND));
                                        }
                                    }
                                    else
                                    {
                                        smtp.Send(path);
                                        // The mail is moved only after Send returns; if sending
                                        // throws, it is not moved or counted.
                                        EmailApp.Instance.DataAccess.MoveMailToSentFolder(sentFolder, email);

                                        sent++;   

                                        //upload to imap
                                        uploadImapMail(accountId, path);

                                        if (EmailSent != null)
                                        {
                                            EmailSent(this, new IntStringDataEventArgs(accountId, path));
                                        }
                                    }

                                    // This check sits inside the try, so it runs only after a mail
                                    // was sent or skipped for size; the check after logoutSmtp
                                    // still ends the pass.
                                    if (cancelled == true)
                                    {
                                        break;
                                    }
                                }
                                catch (Rebex.Net.SmtpException smtpEx)
                                {
                                    // Rejected addresses are joined with commas for the trace and
                                    // the error text; it stays empty when the server named none.
                                    string rejectedRecs = "";
                                    var rejRecs = smtpEx.GetRejectedRecipients();
                                    if (rejRecs != null && rejRecs.Length > 0)
                                    {
                                        List<SmtpRejectedRecipient> l = new List<SmtpRejectedRecipient>(rejRecs);
                                        rejectedRecs = string.Join(", ", l.Select(r => r.Address));
                                    }
                                    Tracer.Instance.WriteLine("MailSender_DoSend(): Skipped " + smtpEx.Message + " - " + rejectedRecs, Tracer.MessageTypes.Error);

                                    if (ErrorOccurred != null)
                                    {
                                        this.ErrorOccurred(this, new ModuleBase.StringDataEventArgs(Res.Strings.ERR_ACCOUNT + account.AccountName + ": \r\n" + Res.Strings.ERR_SEND + "\r\n" + Res.Strings.ERR_REJECTED_REC + ": " + rejectedRecs));
                                    }
                                }
                                catch (Exception e)
                                {
                                    // Any other error is traced and reported for this mail, and
                                    // the loop goes on with the account's next mail.
                                    Tracer.Instance.WriteLine("MailSender_DoSend(): " + e.ToString(), Tracer.MessageTypes.Fatal);

                                    if (ErrorOccurred != null)
                                    {
                                        this.ErrorOccurred(this, new ModuleBase.StringDataEventArgs(Res.Strings.ERR_ACCOUNT + account.AccountName + ": \r\n" + Res.Strings.ERR_SEND + "\r\n" + e.Message));
                                    }
                                }

                            }//foreach 

                            // Each account gets its own session, closed after all its mails are
                            // handled.
                            logoutSmtp();
                            if (cancelled == true)
                            {
                                break;
                            }
                        }
                        finally
                        {
                            // Clears the flag however the account's block ends, including break
                            // and continue.
                            SetAccountBusy(account.AccountId, false);
                        }
                    }
                    
                }//foreach
            }
            catch (Exception e)
            {
                // An error while getting mails or the sent folder ends the pass here, and
                // SendingComplete is still raised below.
                Tracer.Instance.WriteLine("MailSender_DoSend(): " + e.ToString(), Tracer.MessageTypes.Status);
            }
            
            if (moreWorkToDo == true)
            {
                moreWorkToDo = false;
                cancelled = false;
                // The repeat runs recursively on the same worker thread after clearing both flags,
                // so a cancel from the earlier pass does not stop it.
                DoSend();
            }

            cancelled = false;
            if (SendingComplete != null)
            {
                // The account id -1 marks completion of the whole pass rather than of one account.
                SendingComplete(this, new AccountFinishedEventArgs(-1, 0, false, true, -1));
            }

            this.incredibleMailSize = false;
        }

        /// <summary>
        /// Reloads the account and, for IMAP accounts that keep sent mail, stores the file in the
        /// configured sent folder marked Seen; the pooled connection is disposed by the using
        /// block.
        /// </summary>
        private void uploadImapMail(int accountId, string path)
        {
            MailAccount account = DataHandling.getAccountById(accountId);

            if (account.IsImap && account.ImapSaveSent)
            {
                using (var imap = ImapPool.Instance.GetConnection(account))
                {
                    imap.StoreMessage(account.ImapSentFolder, path, ImapMessageFlags.Seen);
                }
            }
        }

        /// <summary>
        /// Compares header names exactly, case included, and returns true at the first match.
        /// </summary>
        bool requestsDelivery(Rebex.Mail.MailMessage msg)
        {
            foreach (Rebex.Mime.MimeHeader h in msg.Headers)
            {
                if (h.Name == "Gartarel-DeliveryNotification")
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Creates a new Smtp object on every call; secure accounts connect with explicit TLS on
        /// OutPort, and their certificate is checked by a verifier built from the server name.
        /// </summary>
        private void loginSmtp(MailAccount acc)
        {
            try
            {
                this.smtp = new Smtp();

                if (acc.OutSecure)
                {
                    TlsParameters tlsparam = new TlsParameters();
                    tlsparam.CertificateVerifier = new EmailDB.Utility.CustomCertificateVerifier(acc.OutServer);
                    smtp.Connect(acc.OutServer, acc.OutPort, tlsparam, SmtpSecurity.Explicit);
                }
                else
                {
                    smtp.Connect(acc.OutServer, acc.OutPort);
                }

                if (acc.OutNeedsAuth)
                {
                    SmtpAuthentication[] auths = smtp.GetSupportedAuthenticationMethods(); 
                    // Uses the first method the server advertises; with none listed the library's
                    // default login is used.
                    if (auths.Length > 0)
                    {
                        smtp.Login(acc.OutUser, acc.OutPass, auths[0]);
                    }
                    else
                    {
                        smtp.Login(acc.OutUser, acc.OutPass);
                    }
                }

            }
            catch (Exception e)
            {
                Tracer.Instance.WriteLine("MailSender_loginSmtp(): " + e.ToString(), Tracer.MessageTypes.Status);
                // Disposing and nulling the session is the signal DoSend checks to skip the
                // account.
                if (this.smtp != null)
                {
                    this.smtp.Dispose();
                    this.smtp = null;
                }
                if (ErrorOccurred != null)
                {
                    this.ErrorOccurred(this, new ModuleBase.StringDataEventArgs(Res.Strings.ERR_ACCOUNT + acc.AccountName + ": \r\n" + Res.Strings.ERR_LOGIN + "\n" + Res.Strings.ERR_MESSAGE + "\n\n" + e.Message));
                }
            }
        }

        /// <summary>
        /// Disconnects, then disposes; any exception is only traced, and the field keeps its
        /// reference.
        /// </summary>
        private void logoutSmtp()
        {
            try 
            {
                smtp.Disconnect();
                smtp.Dispose();
            }
            catch (Exception e)
            {
                Tracer.Instance.WriteLine("MailSender_logoutSmtp(): " + e.Message, Tracer.MessageTypes.Fatal);
            }
        }

        /// <summary>
        /// Sets the flag first, then aborts the current session's operation; it is meant to be
        /// called from a thread other than the worker.
        /// </summary>
        public void AbortMission()
        {
            this.cancelled = true;

            if (this.smtp != null)
            {
                smtp.Abort();
            }
        }

        #endregion
    }
}
