/*
 * Runs the POP3 side of an account loader: a polling loop lists the server's unique ids and queues
 * a body-less stub for each id not yet recorded as downloaded, and a second routine drains that
 * queue in batches. For each queued mail it fetches the message, saves it as an .eml file, stores
 * it in the database and applies the account's mail rules. Both routines share m_BodylessMails,
 * which this file reads and trims only under a lock on the list itself. Progress is reported
 * through the inherited Status flags and Networking events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EmailModule;
using EmailModule.EmailDB.BLL;
using EmailModule.Rules;
using EmailModule.EmailDB.BLL.Rules;
using BLL.Trace;
using System.Threading;
using System.IO;
using Rebex.Mail;
using Rebex.Mime.Headers;
using Rebex.Net;
using EmailModule.Res;

namespace EmailModule.Networking
{
    public class AccountLoader_POP : AccountLoader
    {
        public AccountLoader_POP(MailAccount account)
            : base(account)
        { }

        /// <summary>
        /// Runs until m_ShuttingDown is set and checks again every 10 seconds. It fetches no bodies
        /// itself; it only queues stubs for DoLoadMailBodies.
        /// </summary>
        protected override void DoCheckMailHeaders()
        {
            //alle Mail-Downloads werden in die m_BodylessMails gepackt

            while (!m_ShuttingDown)
            {
                // The next automatic fetch is due InInterval minutes after the last completed
                // list. For example, a last list at 10:00 with an interval of 15 fetches on the
                // first pass after 10:15. With InAutoGet off, only a manual request triggers a
                // fetch.
                DateTime moreFrequentlyFetch = m_lastFullListDownload.AddMinutes(Account.InInterval);
                bool doDownload = Account.InAutoGet && DateTime.Now > moreFrequentlyFetch;
                // A manual request forces a fetch regardless of the interval and is reset here, so
                // it triggers only this pass unless it is set again.
                if (CheckManuallyNow)
                {
                    doDownload = true;
                    CheckManuallyNow = false;
                }
                if (doDownload)
                {
                    using (PopEx popConnection = PopPool.Instance.GetConnection(Account))
                    {
                        Status.IsCheckingFullServerLists = true;

                        int inboxId = EmailApp.Instance.DataAccess.GetIdOfStaticFolder("inbox");
                        MailFolder inbox = DataHandling.getFolderById(inboxId);
                        // Without an inbox the pass is abandoned: the busy flag is cleared and
                        // leaving the using block disposes the connection. m_lastFullListDownload
                        // stays unchanged, so the fetch is retried after the 10-second wait.
                        if (inbox == null)
                        {
                            Status.IsCheckingFullServerLists = false;
                            Thread.Sleep(10000);
                            continue;
                        }

                        // Server messages are matched by POP3 unique id against the ids stored as
                        // downloaded for this account. Only unknown ids are queued, each aimed at
                        // the inbox and still without a body.
                        HashSet<string> knownDownloads = EmailApp.Instance.DataAccess.GetDownloadedMails(Account.AccountId);
                        Pop3MessageCollection pop3Infos = popConnection.GetMessageList(Pop3ListFields.UniqueId);
                        foreach (Pop3MessageInfo msginfo in pop3Infos)
                        {
                            if (!knownDownloads.Contains(msginfo.UniqueId))
                            {
                                MCEmail mail = new MCEmail();
                                mail.accountId = Account.AccountId;
                                mail.folderId = inboxId;
                                mail.serverId = msginfo.UniqueId;
                                AddBodylessMailDownload(inbox, mail);
                            }
                        } // end foreach
                    }
                    Status.IsCheckingFullServerLists = false;
                    // Set only after a full list has completed, which restarts the InInterval
                    // countdown.
                    m_lastFullListDownload = DateTime.Now;
                }
                Thread.Sleep(10000);
            } // while (!m_ShuttingDown)
        }

        /// <summary>
        /// A missing date maps to DateTime.MaxValue, so it sorts after any real date; otherwise the
        /// UTC value is used.
        /// </summary>
        private DateTime MailDate(MailDateTime dt)
        {
            if (dt == null) return DateTime.MaxValue;
            else
                return dt.UniversalTime;
        }
        
        /// <summary>
        /// Empty: for POP3 accounts, all queueing happens in DoCheckMailHeaders.
        /// </summary>
        protected override void DoLoadMailHeaders()
        {
        }

        protected override void DoLoadMailBodies()
        {
            List<MCEmail> bodylessMails;
            const int maxMailCount = 10;
            lock (m_BodylessMails)
            {
                // Copies at most 10 queued mails while holding the lock: highest folder priority
                // first, then newest received date within a priority. The network work below then
                // runs without holding the lock.
                bodylessMails = m_BodylessMails
                    .OrderByDescending(mail => mail.folderPrioriry)
                    .ThenByDescending(mail => mail.receivedDate)
                    .Take(maxMailCount)
                    .ToList();
            }

            if (bodylessMails != null && bodylessMails.Any())
            {

                try
                {
                    Status.IsLoadingBodies = true;
                    // Grows by each batch size, so batches of 10 and then 3 give 10 and then 13.
                    // Status.LoadingBodyMailIndex is reset to 0 once the queue is found empty.
                    m_TotalBodyIndex += bodylessMails.Count;
                    Status.LoadingBodyMailIndex = m_TotalBodyIndex;

                    var options = new System.Threading.Tasks.ParallelOptions();
                    options.MaxDegreeOfParallelism = 4;

                    using (PopEx popConnection = PopPool.Instance.GetConnection(Account))
                    {
                        foreach (MCEmail mail in bodylessMails)
                        {
                            // The stored unique id is translated to this session's sequence
                            // number, since POP3 sequence numbers can differ between sessions.
                            // Null means the id is not on the server now.
                            int? seqNr = popConnection.GetMessageSequenceNumber(mail.serverId);
                            if (seqNr.HasValue)
                            {
                                // MAIL Download Anstoßen !!
                                downloadMail(mail.serverId, seqNr.Value, popConnection, mail.folderId);

                                // Download Info aus Queue löschen                            
                                lock (m_BodylessMails)
                                {
                                    // The mail is removed only after its download was attempted. A
                                    // mail with no sequence number is no longer on the server and
                                    // is dropped from the queue.
                                    if (m_BodylessMails.Contains(mail))
                                        m_BodylessMails.Remove(mail);
                                }

                                // Raised only after the mail has left the queue.
                                Networking.Instance.FireMailBodyLoaded(Account, mail);
                            }
                            else
                            {
                                Tracer.Instance.WriteLine("Can't get sequence number for mail", Tracer.MessageTypes.FehlerNichtKritisch);
                                lock (m_BodylessMails)
                                {
                                    if (m_BodylessMails.Contains(mail))
                                        m_BodylessMails.Remove(mail);
                                }
                            }
                        }
                    }
                } // end try
                catch (Exception ex)
                {
                    // Any exception aborts the rest of the batch. Mails not yet removed stay
                    // queued and are picked up again on the next call. The message shown to the
                    // user joins the account name, the login and message error texts, and the
                    // exception text.
                    Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Fehler);
                    Networking.Instance.FireErrorOccurred(Account,
                        Strings.ERR_ACCOUNT + Account.AccountName + ": \r\n" + Strings.ERR_LOGIN + "\r\n" + Strings.ERR_MESSAGE + "\r\n\r\n" + ex.Message);
                }
            }
            else
            {
                // An empty queue ends a loading run: progress is reset, and the mails collected in
                // m_NewMailsLoaded are announced in one event. The list is then cleared so they
                // are not announced twice.
                Status.IsLoadingBodies = false;
                Status.LoadingBodyMailCount = 0;
                Status.LoadingBodyMailIndex = 0;
                if (m_NewMailsLoaded.Count>0)
                {
                    Networking.Instance.FireNewMailsLoaded(Account, m_NewMailsLoaded);
                    m_NewMailsLoaded.Clear();
                }
            }
        }


        /// <summary>
        /// Fetches one message by sequence number and saves it as MailDataRoot/&lt;mail
        /// address&gt;/&lt;accountId&gt;_&lt;new guid&gt;.eml. It then stores the mail in the
        /// database and runs rules. It returns false if the fetch fails or a Delete action ran,
        /// true otherwise.
        /// </summary>
        private bool downloadMail(string uniqueId, int seqNr, Pop3 pop, int inboxId)
        {            
            MailAccount account = Account;
            bool doExitRule = true;
            Pop3MessageInfo info = pop.GetMessageInfo(seqNr, Pop3ListFields.Fast | Pop3ListFields.FullHeaders);

            string filename = string.Format("{0}_{1}.eml", account.AccountId, Guid.NewGuid());

            string mailbox = Path.Combine(EmailApp.Instance.MailDataRoot, account.MailAddress);
            MailMessage msg = new MailMessage();
            try
            {
                msg = pop.GetMailMessage(seqNr);
            }
            catch (Exception ex)
            {
                // If retrieval fails, nothing is saved or stored and the server copy is left in
                // place.
                Tracer.Instance.WriteLine("MailReceiver_downloadMail; Mail wohl nicht mehr da... " + ex.Message, Tracer.MessageTypes.Fehler);
                return false;
            }
            string fullPath = Path.Combine(mailbox, filename);
            msg.Save(fullPath);

            Email mail = new Email();
            // The database record is built from the saved file, so the file must be written first.
            // The value returned by Create becomes the mail's id.
            mail.ReadFromfile(fullPath, filename, Account.AccountId, inboxId);
            mail.OrgFolderId = inboxId;
            mail.EmailIdServer = uniqueId;
            int result = mail.Create(EmailApp.Instance.DataAccess, true);
            mail.EmailId = result;

            //Rules
            List<MailRule> rules = DataHandling.getRulesOfAccount(account.AccountId);
            if (rules.Count > 0)
            {
                // Only the single rule returned by checkAllRules is applied, and only when the
                // account has at least one rule.
                MailRule fulfilledRule = RulesHandling.checkAllRules(msg, account);
                if (fulfilledRule != null)
                {
                    //mit Move rechnen:
                    var folders = new List<MailFolder>();

                    // Actions run in listed order. Move targets are only collected here, while
                    // Copy, forward, mark-read and categorize take effect immediately.
                    foreach (MailRuleAction action in fulfilledRule.Actions)
                    {
                        if (action.Action == MailRuleAction.Actions.Move)
                        {
                            MailFolder target = RulesHandling.getTargetFolder(action);
                            if (target != null)
                                folders.Add(target);

                        }
                        else if (action.Action == MailRuleAction.Actions.Copy)
                        {
                            MailFolder target = RulesHandling.getTargetFolder(action);
                            if (target != null)
                                RulesHandling.doCopyAction(mail, account, target);

                        }
                        else if (action.Action == MailRuleAction.Actions.Fwd)
                        {
                            RulesHandling.doFwdAction(msg, account, action);

                        }
                        else if (action.Action == MailRuleAction.Actions.MarkRead)
                        {
                            RulesHandling.doMarkReadAction(mail);

                        }
                        else if (action.Action == MailRuleAction.Actions.Categorize)
                        {
                            RulesHandling.doCategorizeAction(mail, action);

                        }
                        else if (action.Action == MailRuleAction.Actions.Delete)
                        {
                            // Delete moves the mail to trash and stops any further actions. Move
                            // targets gathered before it are still applied below.
                            doExitRule = false;
                            DataHandling.MoveMailToTrash(mail);
                            break;
                        }
                    } // end foreach RUleAction

                    MailFolder folder;
                    // When several Move actions match, the last one wins: Move A then Move B
                    // leaves the mail in B.
                    if (folders.Count > 0)
                    {
                        //letzte Action nimmt Vorrang:
                        folder = folders[folders.Count - 1];
                        RulesHandling.doMoveAction(folder.FolderID, mail);
                    }


                } // end if fulfilledRule != null

            } // end if rules.count>0

            // Raised for every stored mail, whatever the rules did.
            Networking.Instance.FireNewMailLoaded(Account, mail);

            // Server removal comes only after the file and database record exist, so a failed save
            // exits before it. POP3 marks the message by sequence number and applies the deletion
            // when the session ends.
            if (!account.PopLeaveOnServer)
            {
                pop.Delete(seqNr);
            }

            return doExitRule;
        }

    }
}
