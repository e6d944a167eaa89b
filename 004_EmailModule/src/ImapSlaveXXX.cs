/*
 * Keeps a local store of IMAP mail in step with the account servers on a background thread. DoWork
 * starts a BackgroundWorker with a scheduling minute, and worker_DoWork sets the thread culture
 * from the user config before calling ReceiveAll. synchronizeHeaders visits each IMAP account and
 * each selectable folder that is due by shallFetchMails. It reads envelopes in blocks of ten from
 * the end of the list, updates status and category of known mails, saves new mails and deletes
 * local mails the server no longer lists. synchronizeBodies visits the same accounts and folders
 * to add previews to stored mails. Both flag each account busy in a shared dictionary and stop at
 * block, folder and account boundaries once DoAbort has requested cancellation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using BLL.Trace;
using EmailModule.EmailDB.BLL;
using Rebex.IO.Mime;
using Rebex.Net;
using System.Data;
using BLL;
using MessageSet = Rebex.Net.ImapMessageSet;
using MessageInfo = Rebex.Net.ImapMessageInfo;

namespace EmailModule
{
    public class ImapSlaveXXX
    {
        /// <summary>
        /// Cancellation is cooperative: CancelAsync only sets CancellationPending, which the sync
        /// loops poll between blocks, folders and accounts.
        /// </summary>
        private BackgroundWorker worker;

        /// <summary>
        /// Counts mails saved during the current account's header sync whose date lies after the
        /// account's previous sync date; it is set back to zero after each account that finishes
        /// without cancellation.
        /// </summary>
        private int currentNewMails;

        /// <summary>
        /// Maps account id to whether that account is being synchronized right now; entries are
        /// added on first use and never removed, so an absent id means the account has not been
        /// touched yet.
        /// </summary>
        private Dictionary<int, bool> accountBusyDict = new Dictionary<int, bool>();

        /// <summary>
        /// True while at least one account is flagged busy; false for an empty dictionary.
        /// </summary>
        public bool Busy
        {
            get
            {
                return accountBusyDict.Values.Where(b => b).Any();
            }
        }

        /// <summary>
        /// The handler is wired once, so every RunWorkerAsync call on this instance runs
        /// worker_DoWork.
        /// </summary>
        public ImapSlaveXXX()
        {
            this.worker = new BackgroundWorker();
            this.worker.WorkerSupportsCancellation = true;
            this.worker.DoWork += new DoWorkEventHandler(worker_DoWork);
        }

        /// <summary>
        /// The minute reaches the handler as DoWorkEventArgs.Argument. A call while the worker is
        /// still running is dropped, not queued, so that minute's scheduled fetch is skipped; -1
        /// and 1 have special meaning in shallFetchMails.
        /// </summary>
        public void DoWork(int minute)
        {
            if (!worker.IsBusy)
            {
                worker.RunWorkerAsync(minute);
            }
        }

        /// <summary>
        /// Only requests cancellation; a running pass finishes its current block of up to ten
        /// messages before it sees the request and stops.
        /// </summary>
        public void DoAbort()
        {
            worker.CancelAsync();
        }

        internal void ReceiveAll(BackgroundWorker worker, DoWorkEventArgs e)
        {

        }

        /// <summary>
        /// Brings each due IMAP account's local folders in line with the server: status and
        /// category of known mails, download of new mails and removal of mails the server no longer
        /// lists. An exception inside one account's folder work is logged and ends that account's
        /// folder loop, after which its last sync date is still written.
        /// </summary>
        private void synchronizeHeaders(BackgroundWorker worker, DoWorkEventArgs e, int minute, MailAccount[] currentAccs)
        {
            // loop thru accounts and synchronize (up to date) the local offline storage with the imap servers
            foreach (MailAccount acc in currentAccs)
            {
                try
                {
                    if (!acc.IsImap)
                        continue;

                    // The flag is set before the schedule check, so a skipped account is briefly
                    // marked busy; the finally block clears it again, since finally also runs on
                    // continue and break.
                    SetAccountBusy(acc.AccountId, true);

                    bool fetchMails = shallFetchMails(acc, minute);
                    if (!fetchMails)
                        continue;

                    // using on a null reference is allowed and simply calls no Dispose, which is
                    // why the null check can sit inside the block.
                    Imap currentImap = EmailApp.GetImap(acc);
                    using (currentImap)
                    {
                        // This continue also skips SetLastSyncDate, so an account without a
                        // connection keeps its old sync time.
                        if (currentImap == null)
                            continue;

                        currentImap.Options = currentImap.Options
                            | ImapOptions.FastExistsCheck;

                        // Read once per account before any download, so every mail of this pass is
                        // compared with the time of the previous pass.
                        LastImapSync lastSync = DataHandling.getLastSync(acc.AccountId);

                        string accPath = Path.Combine(EmailApp.Instance.MailDataRoot, acc.MailAddress);

                        try
                        {
                            // Any exception from here to the end of the folder loop is caught
                            // below, traced, and abandons the remaining folders of this account.
                            ImapFolderCollection folders = Utility.safeGetImapFolderColliction(currentImap);
                            int fcounter = folders.Count;

                            // handle messages per folder
                            int currentFolderPos = 0;
                            foreach (ImapFolder imapFolder in folders)
                            {
                                currentFolderPos++;

                                if (!imapFolder.IsSelectable)
                                    continue;

                                string imapFolderName = imapFolder.Name;
                                // Local folders are matched by the server folder's name; a server
                                // folder with no local counterpart is skipped, not created.
                                MailFolder folder = DataHandling.getFolderByName(imapFolderName, acc.AccountId);

                                if (folder == null)
                                {
                                    // the current mailfolder does not exist in local offline store (hmmm, how can this be ? seconds later it's not created too, by this.ImapHandler
                                    continue;
                                }

                                // we need a dictionary (EmailId/ExtRef?) to handle updates of flags/...
                                HashSet<string> serverMailSet;
                                // allOfflineMails maps the server unique id to the stored Email;
                                // serverMailSet starts out with the ids known locally for this
                                // folder. Each id seen on the server is removed from the set, so
                                // after all blocks it holds only local mails the server no longer
                                // lists.
                                Dictionary<string, Email> allOfflineMails = DataHandling.getImapMailsOfFolder(folder.FolderID, out serverMailSet);

                                // select the right folder on server
                                try
                                {
                                    // A folder the server refuses to select is skipped entirely,
                                    // deletion step included, so its local mails stay untouched.
                                    currentImap.SelectFolder(folder.FolderName);
                                }
                                catch (Exception)
                                {
                                    continue;
                                }

                                // download all mails
                                ImapMessageCollection mailCollection = currentImap.GetMessageList(
                                    ImapListFields.Envelope
                                    | ImapListFields.Uid
                                    );
                                // The envelope list is walked in blocks of ten from its end.
                                // headerFullBlockCount is Count/10+1, so 25 messages give 3
                                // blocks, 20 messages also give 3, and 0 messages give 1.
                                int HeaderBlockSize = 10;
                                int headerFullBlockCount = mailCollection.Count / HeaderBlockSize + 1;

                                int counter = 0;
                                for (int upperBlockRange = 0; upperBlockRange < headerFullBlockCount; upperBlockRange++)
                                {
                                    // beginning from the tail we build up a message list and fetch the next 10 mails
                                    counter = 0;
                                    MessageSet serversideMsgLst = new MessageSet();

                                    int messagePlaceholder = upperBlockRange * HeaderBlockSize;
                                    int messagePlaceholderCnt = mailCollection.Count;
                                    string statusText = string.Format(Res.Strings.SENDRECEIVE_STATUS_LOADHEADER, folder.FolderName, messagePlaceholder, messagePlaceholderCnt);
                                    // With 25 messages, block 0 covers indices 24 down to 15,
                                    // block 1 covers 14 down to 5, and block 2 covers 4 down to
                                    // -5, clamped to 0. With 20 messages the third block gets
                                    // upper limit -1, so the inner loop runs zero times and its
                                    // message set stays empty.
                                    int descendingUpperLimit = (mailCollection.Count - 1) - (upperBlockRange * HeaderBlockSize);
                                    int descendingLowerLimit = descendingUpperLimit - HeaderBlockSize + 1;
                                    if (descendingLowerLimit < 0)
                                        descendingLowerLimit = 0;

                                    // no data-offset for the messageset calculation [10,20,30,...]
                                    for (int x = descendingUpperLimit; x >= descendingLowerLimit; x--)
                                    {
                                        MessageInfo msg = mailCollection[x];

                                        // only the updates for flags/[status], since we implement history log
                                        if (serverMailSet.Contains(msg.UniqueId))
                                        {
                                            // Status is read from the text of the flag set:
                                            // Answered wins over Seen, so a mail with both becomes
                                            // FINISHED, one with only Seen becomes READ, and any
                                            // other NEW.
                                            string flags = msg.Flags.ToString();
                                            int status;
                                            if (flags.Contains("Answered"))
                                            {
                                                status = (int)Tools.EmailXmlIncludedStandards.MailUtility.StatusStandardIndices.FINISHED;
                                            }
                                            else if (flags.Contains("Seen"))
                                            {
                                                status = (int)Tools.EmailXmlIncludedStandards.MailUtility.StatusStandardIndices.READ;
                                            }
                                            else
                                            {
                                                status = (int)Tools.EmailXmlIncludedStandards.MailUtility.StatusStandardIndices.NEW;
                                            }

                                            // rebex treats custom defined flags as keywords
                                            string[] keywords = msg.GetKeywords();
                                            int category;
                                            // Only the first keyword counts, and only if it parses
                                            // as an int: keywords 7 then x give category 7, x then
                                            // 7 give 0, and no keywords give 0.
                                            if (keywords.Length > 0)
                                            {
                                                // fetch the first treated as category
                                                int parsedCategory;
                                                bool success = int.TryParse(keywords[0], out parsedCategory);
                                                if (success)
                                                    category = parsedCategory;
                                                else
                                                    category = 0;
                                            }
                                            else
                                            {
                                                category = 0;
                                            }

                                            // The lookup relies on each id in serverMailSet also
                                            // being a key of allOfflineMails, as both come from
                                            // the same getImapMailsOfFolder call. The database is
                                            // written only when status or category actually
                                            // differ.
                                            Email mail = allOfflineMails[msg.UniqueId];
                                            if (mail.Status != status || mail.Category != category)
                                            {
                                                MailCentral.Instance.SetStatus_DB(mail.EmailId, status, category);
                                            }

                                        }
                                        else
                                        {
                                            // a new message to sync
                                            serversideMsgLst.Add(msg.UniqueId);
                                        }
                                        // Removing the id here, for known and new mails alike,
                                        // keeps it out of the deletion loop below; Remove ignores
                                        // an id that is not in the set.
                                        serverMailSet.Remove(msg.UniqueId);
                                    }

                                    // download the whole message(s) and save it(them)
                                    // only if we keep a local copy of the messages
                                    if (acc.ImapOffline)
                                    {
                                        // All new ids of this block are fetched in one request; an
                                        // exception while saving one message is traced and the
                                        // rest of the block is still saved.
                                        ImapMessageCollection messages
                                            = currentImap.GetMessageList(serversideMsgLst, ImapListFields.All);

                                        foreach (ImapMessageInfo imapMsg in messages)
                                        {
                                            try
                                            {
                                                ImapHandler.SaveOfflineEmail(imapMsg, acc, currentImap, folder);

                                                // A mail counts as new only if its date in local
                                                // time is later than the sync date read before the
                                                // folder loop.
                                                if (imapMsg.Date != null && imapMsg.Date.LocalTime > lastSync.LastSyncDate)
                                                    currentNewMails++;

                                                // increment counter
                                                counter++;

                                            }
                                            catch (Exception ex)
                                            {
                                                Tracer.Instance.WriteLine("ModuleEmail::ImapSlave::ReceiveAll_InnerLoop::EX: " + ex.ToString(), Tracer.MessageTypes.EXCEPTION);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Online

                                        ImapMessageCollection messages
                                            = currentImap.GetMessageList(serversideMsgLst, ImapListFields.All);
                                        foreach (var item in messages)
                                        {
                                            try
                                            {
                                                // Online accounts store the message through
                                                // SaveOnlineEmail instead of SaveOfflineEmail.
                                                ImapHandler.SaveOnlineEmail(item, acc, currentImap, folder, false);

                                                if (item.Date != null && item.Date.LocalTime > lastSync.LastSyncDate)
                                                    currentNewMails++;

                                                // increment counter
                                                counter++;
                                            }
                                            catch (Exception ex)
                                            {
                                                Tracer.Instance.WriteLine("ImapSlave_ReceiveAll_OnlineInnerLoop: " + ex.ToString(), Tracer.MessageTypes.EXCEPTION);
                                            }
                                        }
                                    }

                                    // Checked after each block, so a cancel takes effect after at
                                    // most ten messages.
                                    if (worker.CancellationPending)
                                    {
                                        e.Cancel = true;
                                        break;
                                    }
                                }

                                // This check must precede the deletion loop: after an early break
                                // serverMailSet still holds ids from blocks never visited, and
                                // deleting them would remove local mails that are still on the
                                // server.
                                if (worker.CancellationPending)
                                {
                                    e.Cancel = true;
                                    break;
                                }

                                // remove local data sets for imap messages that are not available on server anymore
                                foreach (string uniqueMessageId in serverMailSet)
                                {
                                    // A failed delete is traced and the loop moves on to the next
                                    // id, skipping the cancel check for the failed one.
                                    try
                                    {
                                        DataHandling.DeleteMail(acc.AccountId, folder.FolderID, uniqueMessageId);
                                    }
                                    catch (Exception ex)
                                    {
                                        Tracer.Instance.WriteLine("ImapSlave_ReceiveAll_RemoveInnerLoop: " + ex.Message, Tracer.MessageTypes.EXCEPTION);
                                        continue;
                                    }

                                    if (worker.CancellationPending)
                                    {
                                        e.Cancel = true;
                                        break;
                                    }
                                }

                                if (worker.CancellationPending)
                                {
                                    e.Cancel = true;
                                    break;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Tracer.Instance.WriteLine("ImapSlave_ReceiveAll: " + ex.ToString(), Tracer.MessageTypes.EXCEPTION);
                        }
                    }

                    // Written for every account that got a connection, even when its folder loop
                    // ended by an exception or by cancellation.
                    DataHandling.SetLastSyncDate(acc.AccountId);

                    if (worker.CancellationPending)
                    {
                        e.Cancel = true;
                        break;
                    }
                    // Reset per account; a cancel breaks out before this line, so the last count
                    // stays in place.
                    currentNewMails = 0;
                }
                finally
                {
                    SetAccountBusy(acc.AccountId, false);
                }
            }
        }


        /// <summary>
        /// Adds previews to the stored mails returned by getImapMailsOfFolderWithoutBody, per due
        /// IMAP account and selectable folder, in blocks of ten. No last sync date is written. Of
        /// the preview fetch only ImapException is caught; other exceptions outside the select and
        /// add steps leave the method after finally has cleared the busy flag.
        /// </summary>
        private void synchronizeBodies(BackgroundWorker worker, DoWorkEventArgs e, int minute, MailAccount[] currentAccs)
        {
            // loop thru accounts and synchronize (up to date) the local offline storage with the imap servers
            foreach (MailAccount acc in currentAccs)
            {
                try
                {
                    if (!acc.IsImap)
                        continue;

                    // As in synchronizeHeaders, finally clears this flag on every exit, continue
                    // included.
                    SetAccountBusy(acc.AccountId, true);

                    bool fetchMails = shallFetchMails(acc, minute);
                    if (!fetchMails)
                        continue;

                    Imap currentImap = EmailApp.GetImap(acc);
                    using (currentImap)
                    {
                        if (currentImap == null)
                            continue;

                        ImapFolderCollection folders = Utility.safeGetImapFolderColliction(currentImap);
                        int fcounter = folders.Count;

                        // handle messages per folder
                        int currentFolderPos = 0;
                        foreach (ImapFolder imapFolder in folders)
                        {
                            currentFolderPos++;

                            if (!imapFolder.IsSelectable)
                                continue;

                            string imapFolderName = imapFolder.Name;
                            MailFolder folder = DataHandling.getFolderByName(imapFolderName, acc.AccountId);

                            if (folder == null)
                            {
                                // the current mailfolder does not exist in local offline store (hmmm, how can this be ? seconds later it's not created too, by this.ImapHandler
                                continue;
                            }

                            HashSet<string> serverMailSet;
                            // Here the local dictionary drives the blocks, not a server list: only
                            // mails already stored locally are requested, by their server unique
                            // id.
                            Dictionary<string, Email> allOfflineMails = DataHandling.getImapMailsOfFolderWithoutBody(folder.FolderID, out serverMailSet);

                            // select the right folder on server
                            try
                            {
                                currentImap.SelectFolder(folder.FolderName);
                            }
                            catch (Exception)
                            {
                                continue;
                            }

                            int HeaderBlockSize = 10;
                            // Same block arithmetic as for headers, based on the local count: 25
                            // stored mails give 3 blocks covering positions 24 to 15, 14 to 5 and
                            // 4 to 0.
                            int headerFullBlockCount = allOfflineMails.Count / HeaderBlockSize + 1;

                            int counter = 0;
                            for (int upperBlockRange = 0; upperBlockRange < headerFullBlockCount; upperBlockRange++)
                            {
                                // beginning from the tail we build up a message list and fetch the next 10 mails
                                MessageSet serversideMsgLst = new MessageSet();

                                int messagePlaceholder = upperBlockRange * HeaderBlockSize;
                                int messagePlaceholderCnt = allOfflineMails.Count;
                                string statusText = string.Format(Res.Strings.SENDRECEIVE_STATUS_LOADBODY, folder.FolderName, messagePlaceholder, messagePlaceholderCnt);
                                int descendingUpperLimit = (allOfflineMails.Count - 1) - (upperBlockRange * HeaderBlockSize);
                                int descendingLowerLimit = descendingUpperLimit - HeaderBlockSize + 1;
                                if (descendingLowerLimit < 0)
                                    descendingLowerLimit = 0;

                                // no data-offset for the messageset calculation [10,20,30,...]
                                for (int x = descendingUpperLimit; x >= descendingLowerLimit; x--)
                                {
                                    // ElementAt walks the dictionary's enumeration up to position
                                    // x on each call, so blocks follow enumeration order; any
                                    // exception from Add is swallowed and that mail is left out of
                                    // this block.
                                    var iter = allOfflineMails.ElementAt(x);
                                    try
                                    {
                                        serversideMsgLst.Add(iter.Key);
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }

                                // download the previews of the message(s)
                                counter = 0;

                                // UTF-8 is set on the connection before each preview request.
                                currentImap.Encoding = Encoding.UTF8;

                                try
                                {
                                    // Only Preview and Uid are requested, so the body texts handed
                                    // to AddPreview come from the preview data.
                                    ImapMessageCollection messages = currentImap.GetMessageList(
                                        serversideMsgLst,
                                        ImapListFields.Preview
                                        | ImapListFields.Uid
                                        );
                                    for (int msgLstIdx = 0; msgLstIdx < messages.Count; msgLstIdx++ )
                                    {
                                        MessageInfo imapMsg = messages[msgLstIdx];
                                        // Returned messages are matched back by unique id; one
                                        // without a local entry is ignored.
                                        if (allOfflineMails.ContainsKey(imapMsg.UniqueId))
                                        {
                                            Email mail = allOfflineMails[imapMsg.UniqueId];
                                            ImapHandler.AddPreview(mail.EmailId, imapMsg.HasBodyHtml, imapMsg.BodyHtml, imapMsg.BodyText);
                                            counter++;
                                        }
                                    }
                                }
                                catch (Rebex.Net.ImapException ex)
                                {
                                    // A server error for one block is logged as a warning and the
                                    // next block is still tried.
                                    Tracer.Instance.WriteLine("EmailModule::ImapSlave::SyncronizeBodies::InnerLoop::" + ex.Message, Tracer.MessageTypes.WARNING);
                                }

                                // A cancel takes effect after at most one block of ten previews.
                                if (worker.CancellationPending)
                                {
                                    e.Cancel = true;
                                    break;
                                }
                            }

                            if (worker.CancellationPending)
                            {
                                e.Cancel = true;
                                break;
                            }
                        }
                    }

                    if (worker.CancellationPending)
                    {
                        e.Cancel = true;
                        break;
                    }
                }
                finally
                {
                    SetAccountBusy(acc.AccountId, false);
                }

            }
        }

        /// <summary>
        /// Runs on the worker thread; sender is the worker built in the constructor and e.Argument
        /// holds the minute passed to DoWork.
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;

            // Set before any work, so culture-dependent formatting and resource lookups on this
            // thread follow the user's configured culture.
            Thread.CurrentThread.CurrentCulture = App.Instance.GetUserLocalConfig().CurrentCulture;
            Thread.CurrentThread.CurrentUICulture = App.Instance.GetUserLocalConfig().CurrentCulture;

            this.ReceiveAll(worker, e);

            if (e.Cancel)
            {
                MailAccount[] currentAccs = getCurrentAccounts();
                foreach (MailAccount acc in currentAccs)
                {
                    bool isImap = acc.IsImap;
                }
            }
        }

        /// <summary>
        /// Rules apply in order and later ones win: with InAutoGet and interval 15, minute 30 gives
        /// true and minute 31 false; minute -1 gives true; minute 1 gives exactly
        /// acc.ReceiveOnStart even when the interval matches. InInterval must be nonzero when
        /// InAutoGet is set, because the modulo would throw DivideByZeroException.
        /// </summary>
        private bool shallFetchMails(MailAccount acc, int minute)
        {
            bool shallFetch = false;
            // if the time is a good time, fetch the message of the current account
            if (acc.InAutoGet && ((minute % acc.InInterval) == 0))
            {
                shallFetch = true;
            }
            // if application is first starting, respect 'receive on start' outlook behaviour
            if (minute == -1)
            {
                shallFetch = true;
            }
            // on application startup respect the users preferences (receive existing mails - fetch headers too early leads to bodies without ie. attachments available)
            if (minute == 1)
            {
                if (acc.ReceiveOnStart)
                {
                    shallFetch = true;
                }
                else
                {
                    shallFetch = false;
                }
            }

            return shallFetch;

        }

        /// <summary>
        /// Copies the account list into a new array sized from its current count, so callers
        /// iterate a snapshot that later changes to AccountList do not affect.
        /// </summary>
        private MailAccount[] getCurrentAccounts()
        {
            MailAccount[] currentAccs = new MailAccount[EmailApp.Instance.AccountList.Count];
            EmailApp.Instance.AccountList.CopyTo(currentAccs);
            return currentAccs;
        }

        /// <summary>
        /// Adds the id on first use and overwrites afterwards, so repeated calls never fail on a
        /// duplicate key.
        /// </summary>
        private void SetAccountBusy(int accountId, bool busy)
        {
            if (!accountBusyDict.ContainsKey(accountId))
            {
                accountBusyDict.Add(accountId, busy);
                return;
            }
            accountBusyDict[accountId] = busy;
        }

        /// <summary>
        /// An account never passed to SetAccountBusy reports false.
        /// </summary>
        public bool GetAccountBusy(int accountId)
        {
            if (!accountBusyDict.ContainsKey(accountId))
            {
                return false;
            }
            return accountBusyDict[accountId];
        }
    }
}
