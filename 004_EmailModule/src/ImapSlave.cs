/*
 * Runs IMAP mail synchronization on a BackgroundWorker and reports progress through events. DoWork
 * starts the worker with a minute value unless a run is already going. The worker walks a snapshot
 * of the accounts twice. The header pass lists each folder's messages, stores new ones, updates
 * status and category of known ones and deletes local mails no longer on the server. The body pass
 * then fetches bodies for the mails the database returns per folder and stores previews.
 * shallFetchMails decides from the minute value which accounts take part, DoAbort's cancellation
 * is polled between batches, folders and accounts, and Busy stays true from the start of a run
 * until the completion handler runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Rebex.Net;
using System.ComponentModel;
using System.IO;
using EmailModule.EmailDB.BLL;
using BLL;

using Rebex.Mail;
using StandardModules;
using Trace = BLL.Trace;

namespace EmailModule
{
    public class ImapSlave
    {
        #region fields
        /// <summary>
        /// One worker is reused for every run; its handlers are wired once in the constructor, and
        /// its IsBusy state is what keeps runs from overlapping.
        /// </summary>
        private BackgroundWorker worker;
        /// <summary>
        /// Counts mails dated after the account's previous sync. The header pass increases it, and
        /// it is zeroed at the start of each run and after each account the header pass finishes.
        /// The completion handler reports whatever it holds when the worker ends.
        /// </summary>
        private int currentNewMails;

        /// <summary>
        /// Backing field of Busy; change it through the property so BusyStateChanged fires.
        /// </summary>
        private bool busy;
        #endregion
        #region events
        /// <summary>
        /// ReceivingComplete Event for external use
        /// </summary>
        public event EventHandler<IntDataEventArgs> ReceivingComplete;

        /// <summary>
        /// BusyStateChanged Event for external use
        /// </summary>
        public event EventHandler BusyStateChanged;

        /// <summary>
        /// AccountStatusChanged Event for external use
        /// </summary>
        public event EventHandler<IntStringDataEventArgs> AccountStatusChanged;

        /// <summary>
        /// AccountFinished Event for external use.
        /// It is fired when the synchronization process in one account ends. 
        /// It carries information about the account, how many new mails has
        /// been downloaded, if there where any errors during this sync process and if so, 
        /// what was the error
        /// </summary>
        public event EventHandler<AccountFinishedEventArgs> AccountFinished;

        /// <summary>
        /// Event for external use. Will be fired when one folder has been fetched.
        /// </summary>
        public event EventHandler<ImapMailsReceivedArgs> ImapMailsReceived;

        /// <summary>
        /// This event will be fired when the unreadmail number must be refreshened
        /// </summary>
        public event EventHandler UnreadRefrehsNeeded;
        #endregion

        #region properties
        public bool Busy
        {
            get { return this.busy; }
            set
            {
                // BusyStateChanged is raised only on a real change, so setting the same value
                // twice notifies once.
                if (value == this.busy)
                    return;

                this.busy = value;
                if (this.BusyStateChanged != null)
                    this.BusyStateChanged(this, new EventArgs());
            }
        }
        #endregion
        
        /// <summary>
        /// constructor
        /// </summary>
        public ImapSlave()
        {
            // Cancellation support must be enabled, or CancelAsync in DoAbort would throw an
            // InvalidOperationException.
            worker = new BackgroundWorker();
            worker.WorkerSupportsCancellation = true;
            worker.DoWork += new DoWorkEventHandler(worker_DoWork);
            worker.RunWorkerCompleted +=
                new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
        }


        #region public methods - DoWork, Abort
        /// <summary>
        /// Call this method to let the worker open imap connection,
        /// check for new mail
        /// and close the connection.
        /// </summary>
        public void DoWork(int minute)
        {
            // A call made while a run is in progress is dropped, not queued. The minute travels to
            // the worker as the DoWork argument and is cast back to int in ReceiveAll.
            if (!worker.IsBusy)
            {
                // Busy is set before the worker starts; worker_RunWorkerCompleted resets it when
                // the run ends.
                this.Busy = true;
                worker.RunWorkerAsync(minute);
            }
        }
        /// <summary>
        /// call this method to signalize that the
        /// actual loop-operation has to be aborted.
        /// </summary>
        public void DoAbort()
        {
            // Only sets CancellationPending. The sync loops poll it at batch, folder and account
            // boundaries, so a server call already in progress completes first, and the completion
            // handler still runs.
            worker.CancelAsync();
        }
        #endregion

        /// <summary>
        /// Runs on the worker thread. The header pass goes first, so the body pass, which reads its
        /// mail list from the database, sees mails the header pass has just saved. Both passes get
        /// the same account array and minute, so the same accounts are chosen twice.
        /// </summary>
        internal void ReceiveAll(BackgroundWorker worker, DoWorkEventArgs e)
        {
            // Zeroed here because the field keeps its value between runs.
            currentNewMails = 0;
            int minute = (int)e.Argument;

            MailAccount[] currentAccs = this.getCurrentAccounts();

            //synchronize Headers
            synchronizeHeaders(worker, e, minute, currentAccs);
            // Stops before the body pass if the header pass was cancelled. Setting e.Cancel marks
            // the run as cancelled for worker_DoWork and for the completion event.
            if (worker.CancellationPending)
            {
                e.Cancel = true;
                return;
            }

            //synchronize Bodies
            synchronizeBodies(worker, e, minute, currentAccs);
        }

        /// <summary>
        /// For each IMAP account due at this minute, opens a connection and visits each selectable
        /// server folder that already has a database row. For each one it lists all message UIDs
        /// and flags and walks them in batches of ten from the highest index down. Known mails get
        /// their status and category synced, and unknown ones get their envelopes downloaded and
        /// saved. Finally, database mails whose UID was not in the listing are deleted.
        /// </summary>
        private void synchronizeHeaders(BackgroundWorker worker, DoWorkEventArgs e, int minute,
            MailAccount[] currentAccs)
        {
            bool shallFetch = false;
            Rebex.Net.Imap imap; //imap object from the Rebex Api
            foreach (MailAccount acc in currentAccs)
            {
                if (!acc.IsImap)
                    continue;

                //ask if it is its turn to start downloading mails
                shallFetch = this.shallFetchMails(acc, minute);
                if (!shallFetch)
                    continue;
                else
                {
                    // A null connection skips the account without raising AccountStatusChanged or
                    // AccountFinished.
                    imap = EmailApp.GetImap(acc);
                    if (imap == null)
                        continue;
                    // Adds PeekMessages without clearing the other options, so fetching envelopes
                    // in this pass does not mark messages as read on the server.
                    imap.Options |= ImapOptions.PeekMessages;

                    //status text
                    if (this.AccountStatusChanged != null)
                    {
                        AccountStatusChanged(this,
                            new IntStringDataEventArgs(acc.AccountId, Res.Strings.SENDRECEIVE_STATUS_INPROGRESS));
                    }

                    // Read before anything is stored. A downloaded mail counts as new only if its
                    // date is later than this previous sync time, and the stored date is moved
                    // forward only after the account is done.
                    LastImapSync lastSync = DataHandling.getLastSync(acc.AccountId);
                    string path = System.IO.Path.Combine(EmailApp.Instance.MailDataRoot, acc.MailAddress);
                      
                    // Any exception escaping the folder loop is logged and ends this account's
                    // folders, but the sync date is still saved and AccountFinished still fires
                    // below.
                    try
                    {
                        //get all folderes from server
                        ImapFolderCollection allMailFolders = Utility.safeGetImapFolderColliction(imap);
                        int totalFoldersCnt = allMailFolders.Count;
                        int currentFolders = 0;
                        //foreach folder, fetch the header of new mails
                        foreach (ImapFolder folder in allMailFolders)
                        {
                            bool shallUpdateUnreadFolder = false;
                            currentFolders++;
                            // Folders that are not selectable are counted but never opened.
                            if (folder.IsSelectable)
                            {
                                string folderName = folder.Name;

                                //does the folder already exist for this account in our
                                //DB folder table? (get it, if so) 
                                MailFolder f = DataHandling.getFolderByName(folderName, acc.AccountId);

                                //if the folder already exist in our folders table...
                                if (f != null)
                                {
                                    //fetch all mails from this folder
                                    Dictionary<string, Email> mailsInFolderInDb 
                                        = DataHandling.getImapMailsOfFolder(f.FolderID, out HashSet<string> mailUniqueIdList);

                                    //open folder from imapserver
                                    try
                                    {
                                        // A folder the server refuses to select is skipped and
                                        // keeps all its database mails, because the deletion step
                                        // below is never reached for it.
                                        imap.SelectFolder(f.FolderName);
                                    }
                                    catch (Exception)
                                    {
                                        continue;
                                    }

                                    ImapMessageCollection mailHdrCollection, mailHdrCollectionWithoutBody;
                                    // Fetches only UID and flags for the whole folder in one
                                    // listing. The heavier envelope fetch is done later, in
                                    // batches and only for UIDs the database does not know.
                                    mailHdrCollection = imap.GetMessageList(ImapListFields.UniqueId | ImapListFields.Flags);

                                    //process mails loop by loop to have less memory allocation 
                                    int countPerRequest = 10;

                                    //e.g for counting 10 emails with a split size of 3
                                    //message sequences of mailserver will be called like this:
                                    //getmessages(i = 0) = mail 10, 9, 8
                                    //getmessages(i = 1) = mail 7, 6, 5
                                    //getmessages(i = 2) = mail 4, 3, 2
                                    //getmessages(i = 3) = mail 1
                                    int totalCount = (int)mailHdrCollection.Count / countPerRequest + 1;
                                    // totalCount is count/10 + 1. With 25 messages that gives 3
                                    // passes covering indices 24–15, 14–5 and 4–0. With 20
                                    // messages it also gives 3, and the third pass starts at index
                                    // -1, so its inner loop adds nothing. emailsReceived carries
                                    // the number saved in one pass into the next progress event.
                                    int emailsReceived = 0;

                                    for (int i = 0; i < totalCount; i++)
                                    {
                                        // Number of messages already walked before this pass, used
                                        // only for the progress text and event.
                                        int currentCount = i * countPerRequest;
                                        int total = mailHdrCollection.Count;

                                        string fragmentString = string.Format(
                                            Res.Strings.SENDRECEIVE_STATUS_LOADHEADER,
                                            f.FolderName, currentCount, total);
                                        // Raised before each pass, so the received count it
                                        // carries belongs to the previous pass; the first event of
                                        // a folder always carries 0.
                                        ImapMailsReceived?.Invoke(this,
                                            new ImapMailsReceivedArgs(
                                            total, currentCount, fragmentString, acc.AccountId, f.FolderID, emailsReceived));
                                        emailsReceived = 0;
                                        #region get headers
                                        ImapMessageSet newEmailsMessageSet = new ImapMessageSet();
                                        // Index of the first message of this pass, counted from
                                        // the end of the listing. For example, with 25 messages
                                        // pass i=1 starts at 24-10=14 and ends at 14-10+1=5.
                                        int descidingStartCnt = (mailHdrCollection.Count - 1) - i * countPerRequest;
                                        int descidingEndCnt = descidingStartCnt - countPerRequest + 1;
                                        // Clamped so the last pass stops at index 0 instead of
                                        // reading before the start of the collection.
                                        if (descidingEndCnt < 0)
                                            descidingEndCnt = 0;

                                        for (int j = descidingStartCnt; j >= descidingEndCnt; j--)
                                        {
                                            ImapMessageInfo mail = mailHdrCollection[j];

                                            //checking if all mails are downloaded
                                            //or there are some missing
                                            if (mailUniqueIdList.Contains(mail.UniqueId))
                                            {
                                                // For a mail already in the database, the local
                                                // status comes from the flag names in the flags
                                                // text. Answered wins over Seen: an answered mail
                                                // gets 2 even if read, a read one 0, an unread one
                                                // 1.
                                                string s = mail.Flags.ToString();
                                                int status = 1;
                                                if (s.Contains("Answered"))
                                                {
                                                    status = 2; //category green
                                                }
                                                else if (s.Contains("Seen"))
                                                {
                                                    status = 0;
                                                }
                                                else
                                                {
                                                    status = 1;
                                                }

                                                // The category is the first keyword if it parses as
                                                // an integer. A first keyword of 3 gives 3, while a
                                                // non-numeric first keyword or no keywords give 0;
                                                // further keywords are ignored.
                                                int cat = 0;
                                                string[] kws = mail.GetKeywords();
                                                if (kws.Length > 0)
                                                {
                                                    if (int.TryParse(kws[0], out int kwcategory))
                                                    {
                                                        cat = kwcategory;
                                                    }
                                                    else
                                                    {
                                                        cat = 0;
                                                    }
                                                }
                                                else
                                                {
                                                    cat = 0;
                                                }

                                                // This lookup needs every UID in the set to also be
                                                // a key of the dictionary. A missing key throws, and
                                                // the outer catch then ends this account's folder
                                                // loop.
                                                Email e1 = mailsInFolderInDb[mail.UniqueId];

                                                //maybe the mail has been flagged on the
                                                //imap server due to our last fetch process
                                                if (e1.Status != status || e1.Category != cat)
                                                {
                                                    // Only changed mails are written. Any write marks
                                                    // the folder, so UnreadRefrehsNeeded is raised once
                                                    // after the folder is done.
                                                    EmailApp.Instance.DataAccess.setStatusAndCat(e1.EmailId, status, cat);
                                                    shallUpdateUnreadFolder = true;
                                                }
                                            }
                                            else // this mail is really new!
                                            {
                                                // Collected so the envelopes of all new mails in
                                                // this pass are fetched in one server request.
                                                newEmailsMessageSet.Add(mail.UniqueId);
                                            }
                                            //whatever is left in the list afterwards is no longer on the server
                                            mailUniqueIdList.Remove(mail.UniqueId);
                                        }

                                        // By now every UID seen in this pass has been removed from
                                        // mailUniqueIdList, so after the last pass it holds only
                                        // database mails missing from the server listing. Both
                                        // branches request the same envelope fields; they differ
                                        // only in whether SaveOfflineEmail or SaveOnlineEmail
                                        // stores each message.
                                        if (acc.ImapOffline)
                                        {
                                            mailHdrCollectionWithoutBody = imap.GetMessageList(newEmailsMessageSet,
                                                ImapListFields.Envelope
                                                | ImapListFields.Flags
                                                | ImapListFields.InternalDate
                                                | ImapListFields.Keywords
                                                | ImapListFields.Size
                                                | ImapListFields.UidInfo);
                                            foreach (ImapMessageInfo imi in mailHdrCollectionWithoutBody)
                                            {
                                                try
                                                {
                                                    //save header to xml
                                                    ImapHandler.SaveOfflineEmail(imi, acc, imap, (MailFolder)f);

                                                    // A message counts toward currentNewMails only when
                                                    // it has a date later than the previous sync, while
                                                    // emailsReceived counts every saved message
                                                    // regardless of date.
                                                    if (imi.Date != null)
                                                        if (imi.Date.LocalTime > lastSync.LastSyncDate)
                                                            currentNewMails++;
                                                    emailsReceived++;
                                                }
                                                catch (Exception ex)
                                                {
                                                    // A message that fails to save is logged and skipped
                                                    // without being counted, and the rest of the batch
                                                    // continues.
                                                    Trace.Tracer.WriteLine(
                                                        "ModuleEmail::ImapSlave::ReceiveAll_InnerLoop::EX: "
                                                        + ex.ToString(), Trace.Tracer.MessageTypes.ERROR);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            mailHdrCollectionWithoutBody = imap.GetMessageList(newEmailsMessageSet,
                                                ImapListFields.Envelope
                                                | ImapListFields.Flags
                                                | ImapListFields.InternalDate
                                                | ImapListFields.Keywords
                                                | ImapListFields.Size
                                                | ImapListFields.UidInfo);
                                            foreach (ImapMessageInfo imi in mailHdrCollectionWithoutBody)
                                            {
                                                try
                                                {
                                                    ImapHandler.SaveOnlineEmail(imi, acc, imap, (MailFolder)f, false);

                                                    if (imi.Date != null)
                                                        if (imi.Date.LocalTime > lastSync.LastSyncDate)
                                                            currentNewMails++;
                                                    emailsReceived++;
                                                }
                                                catch (Exception ex)
                                                {
                                                    // Same handling as the offline branch: log the
                                                    // message that failed and go on with the next one.
                                                    Trace.Tracer.WriteLine("ImapSlave_ReceiveAll_OnlineInnerLoop: "
                                                        + ex.ToString(), Trace.Tracer.MessageTypes.ERROR);
                                                }
                                            }
                                        }

                                        #endregion
                                        // Checked after each batch of ten, so at most one more
                                        // batch runs after DoAbort is called.
                                        if (worker.CancellationPending)
                                        {
                                            e.Cancel = true;
                                            break;
                                        }

                                    } //end foreach i
                                    // Leaving the folder loop here, before the deletion step,
                                    // matters. mailUniqueIdList still holds UIDs from passes that
                                    // never ran, and deleting those would remove mails still on
                                    // the server.
                                    if (worker.CancellationPending)
                                    {
                                        e.Cancel = true;
                                        break;
                                    }
                                    //get left uniqueids in db, which are not found on server and remove email from db
                                    foreach (string uniqueId in mailUniqueIdList)
                                    {
                                        try
                                        {
                                            // Each leftover UID was not in the server's listing of
                                            // this folder. A failed delete is logged and the
                                            // remaining UIDs are still processed.
                                            DataHandling.DeleteMail(acc.AccountId, f.FolderID, uniqueId);
                                        }
                                        catch (Exception em)
                                        {
                                            Trace.Tracer.WriteLine("ImapSlave_ReceiveAll_RemoveInnerLoop: " + em.Message, Trace.Tracer.MessageTypes.ERROR);
                                            continue;
                                        }
                                        // Breaking here ends only the deletion loop; the check
                                        // after the unread refresh then leaves the folder loop.
                                        if (worker.CancellationPending)
                                        {
                                            e.Cancel = true;
                                            break;
                                        }
                                    }

                                    //inform all modules, when the imap folder changed
                                    if (shallUpdateUnreadFolder) UnreadRefrehsNeeded?.Invoke(null, EventArgs.Empty);

                                    if (worker.CancellationPending)
                                    {
                                        e.Cancel = true;
                                        break;
                                    }
                                }
                            }
                        }

                        //now disconnect
                        imap.Disconnect();
                    }

                    catch (Exception ex)
                    {
                        Trace.Tracer.WriteLine("ImapSlave_ReceiveAll: " + ex.ToString(),
                            Trace.Tracer.MessageTypes.ERROR);
                    }

                    //save new syncDate
                    DataHandling.SetLastSyncDate(acc.AccountId);

                    // The sync date above is saved even when the folder loop failed or was
                    // cancelled. AccountFinished reports this account's count of new mails.
                    if (this.AccountFinished != null)
                    {
                        AccountFinished(this,
                        new AccountFinishedEventArgs(acc.AccountId, currentNewMails,
                                true, false, -1));
                    }

                    // On cancel the method returns before the reset below, so currentNewMails
                    // keeps this account's count for the completion event.
                    if (worker.CancellationPending)
                    {
                        e.Cancel = true;
                        return;
                    }

                    //reset
                    currentNewMails = 0;
                }
            }
        }
        /// <summary>
        /// For each IMAP account due at this minute, opens a connection and visits each selectable
        /// server folder with a database row. It takes that folder's database mails in batches of
        /// ten, fetches their bodies by UID and stores a preview for each. It raises
        /// AccountFinished with 0 new mails, and the finally block disconnects whatever happens
        /// inside the try.
        /// </summary>
        private void synchronizeBodies(BackgroundWorker worker, DoWorkEventArgs e, int minute,
            MailAccount[] currentAccs)
        {
            bool shallFetch = false;
            Rebex.Net.Imap imap; //imap object from the Rebex Api
            foreach (MailAccount acc in currentAccs)
            {
                if (!acc.IsImap)
                    continue;

                //ask if it is its turn to start downloading mails
                shallFetch = this.shallFetchMails(acc, minute);
                if (!shallFetch)
                    continue;
                else
                {
                    // A connection is requested again here, since the header pass disconnects the
                    // one it used.
                    imap = EmailApp.GetImap(acc);
                    if (imap == null)
                        continue;

                    //status text
                    if (this.AccountStatusChanged != null)
                    {
                        AccountStatusChanged(this,
                            new IntStringDataEventArgs(acc.AccountId, Res.Strings.SENDRECEIVE_STATUS_INPROGRESS));
                    }

                    // This try has only a finally. An exception other than the ImapException
                    // caught per batch leaves the body pass and the whole worker run, after the
                    // connection is closed.
                    try
                    {
                    ImapFolderCollection allMailFolders = Utility.safeGetImapFolderColliction(imap);
                    int totalFoldersCnt = allMailFolders.Count;
                    int currentFolders = 0;

                    //foreach folder, fetch the preview of the stored mails
                    foreach (ImapFolder folder in allMailFolders)
                    {
                        currentFolders++;
                        if (folder.IsSelectable)
                        {
                            string folderName = folder.Name;

                            //does the folder already exist for this account in our
                            //DB folder table? (get it, if so) 
                            MailFolder f = DataHandling.getFolderByName(folderName, acc.AccountId);

                            //if the folder already exist in our folders table...
                            if (f != null)
                            {
                                // The dictionary is keyed by UID, and its Count, not the server's
                                // message count, drives the batches, so only UIDs the database
                                // returned for this folder are requested.
                                Dictionary<string, Email> mailsInFolderInDb
                                    = DataHandling.getImapMailsOfFolderWithoutBody(f.FolderID, out HashSet<string> mailUniqueIdList);

                                //open folder from imapserver
                                try
                                {
                                    imap.SelectFolder(f.FolderName);
                                }
                                catch (Exception)
                                {
                                    continue;
                                }

                                //process mails loop by loop to have less memory allocation 
                                int countPerRequest = 10;
                                // Same batching as the header pass: 25 stored mails give passes
                                // over positions 24–15, 14–5 and 4–0.
                                int totalCount = (int)mailsInFolderInDb.Count / countPerRequest + 1;
                                int emailsReceived = 0;

                                for (int i = 0; i < totalCount; i++)
                                {
                                    int currentCount = i * countPerRequest;
                                    int total = mailsInFolderInDb.Count;

                                    string fragmentString = string.Format(
                                        Res.Strings.SENDRECEIVE_STATUS_LOADBODY,
                                        f.FolderName, currentCount, total);
                                    ImapMailsReceived?.Invoke(this,
                                        new ImapMailsReceivedArgs(
                                        total, currentCount, fragmentString, acc.AccountId, f.FolderID, emailsReceived));

                                    ImapMessageSet newEmailsMessageSet = new ImapMessageSet();
                                    int descidingStartCnt = (mailsInFolderInDb.Count - 1) - i * countPerRequest;
                                    int descidingEndCnt = descidingStartCnt - countPerRequest + 1;
                                    if (descidingEndCnt < 0)
                                        descidingEndCnt = 0;

                                    for (int j = descidingStartCnt; j >= descidingEndCnt; j--)
                                    {
                                        // Keys are taken by position in the dictionary's
                                        // enumeration order, and ElementAt walks the dictionary
                                        // from its start for each index.
                                        var e1 = mailsInFolderInDb.ElementAt(j);
                                        newEmailsMessageSet.Add(e1.Key);
                                    }

                                    emailsReceived = 0;
                                    imap.Encoding = Encoding.UTF8;

                                    try
                                    {
                                        // Only UID and body are requested. Each returned message
                                        // is matched back to its database mail through the UID
                                        // key, and AddPreview gets the HTML flag, the HTML body
                                        // and the text body.
                                        ImapMessageCollection collectionWithPreViewBody = imap.GetMessageList(newEmailsMessageSet,
                                            ImapListFields.UniqueId | ImapListFields.Body);
                                        for (int k = 0; k < collectionWithPreViewBody.Count; k++)
                                        {
                                            ImapMessageInfo receivedMail = collectionWithPreViewBody[k];
                                            Email email = mailsInFolderInDb[receivedMail.UniqueId];

                                            ImapHandler.AddPreview(email.EmailId, receivedMail.HasBodyHtml, receivedMail.BodyHtml, receivedMail.BodyText);

                                            //update emailsReceived
                                            emailsReceived++;
                                        }
                                    }
                                    catch (Rebex.Net.ImapException ex)
                                    {
                                        // An IMAP error skips only this batch; it is logged as
                                        // information and the next batch continues.
                                        Trace.Tracer.WriteLine("EmailModule::ImapSlave::SyncronizeBodies::InnerLoop::" + ex.Message, Trace.Tracer.MessageTypes.INFORMATION);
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
                    }

                    // The body pass always reports 0 new mails and passes true as the fourth
                    // argument, unlike the header pass.
                    if (this.AccountFinished != null)
                    {
                        AccountFinished(this,
                        new AccountFinishedEventArgs(acc.AccountId, 0,
                                true, true, -1));
                    }

                    if (worker.CancellationPending)
                    {
                        e.Cancel = true;
                        return;
                    }
                    }
                    finally
                    {
                        // Disconnect errors are logged and swallowed, so they do not replace an
                        // exception already leaving the try.
                        try
                        {
                            imap.Disconnect();
                        }
                        catch (Exception ex)
                        {
                            Trace.Tracer.WriteLine("ImapSlave_SynchronizeBodies_Disconnect: " + ex.Message,
                                Trace.Tracer.MessageTypes.ERROR);
                        }
                    }
                }
            }
        }

        #region worker events (finish, dowork...)
        /// <summary>
        /// Runs after the worker ends, whether normally, by cancellation or by exception. The
        /// finally returns Busy to false even if a ReceivingComplete handler throws, so DoWork can
        /// start a later run. The event has a null sender and carries currentNewMails as the passes
        /// left it.
        /// </summary>
        void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                if (this.ReceivingComplete != null)
                {
                    this.ReceivingComplete(null, new IntDataEventArgs(currentNewMails));
                }
            }
            finally
            {
                this.Busy = false;
            }
        }

        /// <summary>
        /// the main work of the worker
        /// </summary>        
        void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // BackgroundWorker runs this handler on a thread-pool thread, so the user's culture is
            // copied onto that thread for culture-dependent resources and formatting.
            BackgroundWorker worker = sender as BackgroundWorker;

            // setting culture of working thread to use of language/datesettings/etc.
            System.Threading.Thread.CurrentThread.CurrentCulture = App.Instance.GetUserLocalConfig().CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentUICulture = App.Instance.GetUserLocalConfig().CurrentCulture;

            // Runs both passes; ReceiveAll sets e.Cancel when it stops on a cancellation request.
            this.ReceiveAll(worker, e);

            //if the work has been cancelled, finish all imap accounts
            if (e.Cancel)
            {
                // After a cancel, every IMAP account gets an AccountFinished with 0 new mails.
                // This includes accounts that were not fetched in this run and accounts that were
                // already reported.
                MailAccount[] currentAccs = this.getCurrentAccounts();
                foreach (MailAccount acc in currentAccs)
                {
                    if (!acc.IsImap)
                        continue;

                    if (this.AccountFinished != null)
                    {
                        AccountFinished(this,
                            new AccountFinishedEventArgs(acc.AccountId, 0, true, true, -1));
                    }
                }
            }
        }
        #endregion


        #region helper methods
        /// <summary>
        /// Worked cases: an account with auto-get on and interval 5 is fetched at minute 10 (10 % 5
        /// == 0) but not at minute 7, and minute 0 fetches every auto-get account. Minute -1
        /// fetches every account. Minute 1 fetches only accounts with ReceiveOnStart; that test
        /// comes last, so it overrides the interval result.
        /// </summary>
        private bool shallFetchMails(MailAccount acc, int minute)
        {
            bool result = false;

            //ASK IF autoget of headers is for this mailaccount turned on
            //ASK IF this account has to receive mail of minute 'minute'
            if (acc.InAutoGet && minute % acc.InInterval == 0)
            {
                result = true;
            }

            //ASK IF we got a full sync turn (all Accounts get new Mails)
            if (minute == -1) result = true;

            //ASK IF we got the startup turn
            //(only Accounts receiving on start get new Mails)
            if (minute == 1)
                {
                    if (acc.ReceiveOnStart) result = true;
                    else result = false;
                }

            return result;
        }

        /// <summary>
        /// make it possible to work on a seperate array with the consens of all accounts
        /// </summary>
        /// <returns></returns>
        private MailAccount[] getCurrentAccounts()
        {
            // Copies the account list into a new array, so each loop walks a snapshot; changes to
            // AccountList do not affect a foreach already running.
            MailAccount[] currentAccs = new MailAccount[EmailApp.Instance.AccountList.Count];
            EmailApp.Instance.AccountList.CopyTo(currentAccs);
            return currentAccs;
        }
        #endregion
    }
}
