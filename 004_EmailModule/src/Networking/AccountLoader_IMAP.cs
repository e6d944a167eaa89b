/*
 * Keeps a local mail database in step with one IMAP account in three stages that share queues and
 * a shutdown flag. A polling loop compares each server folder's message list with the stored
 * records. It updates read state, status and category, deletes records the server no longer lists,
 * and hands unknown messages to AddNewMailDownload and bodiless ones to AddBodylessMailDownload.
 * The header stage takes up to 20 entries from m_NewMails, saves their short headers and queues
 * them for bodies. The body stage takes small batches from m_BodylessMails and stores either the
 * whole message as an .eml file or only a preview. Both queues are read and changed under a lock
 * on the list itself.
 */
using EmailModule.EmailDB.BLL;
using Rebex.Net;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
namespace EmailModule.Networking
{
    /// <summary>
    /// Gives the IMAP versions of the three overridden loading steps for the account passed to the
    /// base constructor; the queues, status object and shutdown flag it uses are inherited members.
    /// </summary>
    public class AccountLoader_IMAP : AccountLoader
    {
        private int tmpCount = 0;
        private Dictionary<string, int> m_prevFirstUnseenMessageNumber = new Dictionary<string, int>();
        public AccountLoader_IMAP(MailAccount account)
            : base(account)
        {

        }

        /// <summary>
        /// Runs until m_ShuttingDown is set, and each pass takes one pooled connection. A pass
        /// lists every folder in full when the interval has elapsed or a manual check was
        /// requested. Otherwise it asks the connection for updates and lists the folders only if it
        /// reports some. Folders are reconciled one by one, and an exception in one folder is
        /// reported and the loop moves on to the next.
        /// </summary>
        protected override void DoCheckMailHeaders()
        {
            while (!m_ShuttingDown)
            {
                #region Settings & Status
                // Worked example: last full listing at 10:00 with InInterval 30 gives 10:30, so a
                // pass at 10:31 lists fully, but only if InAutoGet is true.
                DateTime dailyTime = m_lastFullListDownload.AddMinutes(Account.InInterval);
                bool fullServerListCheck = Account.InAutoGet && DateTime.Now > dailyTime;
                // A manual request forces a full listing even with InAutoGet off, and the flag is
                // consumed here so it triggers only one pass.
                if (CheckManuallyNow)
                {
                    fullServerListCheck = true;
                    CheckManuallyNow = false;
                }

                // The timestamp is taken when the listing starts, not when it ends, so the next
                // interval is measured from the start of this one.
                if (fullServerListCheck) { m_lastFullListDownload = DateTime.Now; }
                #endregion

                // The using block disposes the connection at the end of every pass, and also on
                // the early returns inside it during shutdown.
                using (ImapEx imap = ImapPool.Instance.GetConnection(Account))
                {
                    bool hasUpdates = fullServerListCheck;
                    // Without a due full listing, the pass waits on CheckForUpdates with the
                    // argument 5000. Status.IsIdling is raised only around that call, so observers
                    // see when the loop is waiting on the server.
                    if (!fullServerListCheck)
                    {
                        Status.IsIdling = true;
                        hasUpdates = imap.CheckForUpdates(5000);
                        Status.IsIdling = false;
                    }

                    // When neither a full listing is due nor updates are reported, the pass ends
                    // here and the while loop starts the next one at once.
                    if (hasUpdates)
                    {
                        Status.IsCheckingFullServerLists = true;

                        ImapFolderCollection folders = Utility.safeGetImapFolderColliction(imap);

                        foreach (ImapFolder folder in folders)
                        {
                            // Checked per folder and again per message so that shutdown is not
                            // held up by a long folder list.
                            if (m_ShuttingDown) { return; }

                            try
                            {
                                // Folders that cannot be selected have no message list to compare
                                // and are skipped.
                                if (!folder.IsSelectable) { continue; }

                                string doOnFolder = folder.Name;
                                MailFolder localFolder = EmailDB.BLL.DataHandling.getFolderByName(doOnFolder, Account.AccountId);

                                // Server folders with no matching local folder record for this
                                // account are ignored, so their messages are never queued.
                                if (localFolder == null)
                                {
                                    continue;
                                }
                                HashSet<string> downloadedBodies;
                                // localMails maps server UID to the stored email, and
                                // downloadedBodies holds the UIDs whose body is already stored;
                                // both feed the comparison below.
                                Dictionary<string, EmailModule.EmailDB.BLL.Email> localMails = EmailModule.EmailDB.BLL.DataHandling.getImapMailsOfFolderWithBodyFetchInfo(localFolder.FolderID, out downloadedBodies);
                                imap.SelectFolder(localFolder.FolderName);

                                // Only UID, flags and internal date are fetched, which is enough
                                // to match, compare state and order the messages.
                                ImapMessageCollection serverMessages = imap.GetMessageList(ImapListFields.Uid | ImapListFields.Flags | ImapListFields.Internaldate);

                                // Messages are walked newest first by received time, so newer
                                // unknown mail is handed to AddNewMailDownload before older mail.
                                foreach (ImapMessageInfo emailInfo in serverMessages.OrderByDescending(e => e.ReceivedDate.UniversalTime))
                                {
                                    if (m_ShuttingDown) { return; }

                                    if (localMails.ContainsKey(emailInfo.UniqueId))// Email exists local, we check new status info
                                    {
                                        EmailModule.EmailDB.BLL.Email localMail = localMails[emailInfo.UniqueId];
                                        int newStatus;
                                        int newCategory;
                                        ParseStatusInfo(emailInfo, out newStatus, out newCategory); // Parse Flags to Info

                                        // Unread and IsSeen should be opposite. Equal values mean
                                        // they disagree: a stored mail with Unread true that the
                                        // server flags as Seen is written back with Unread false.
                                        if (localMail.Unread == emailInfo.IsSeen)
                                        {
                                            MailCentral.Instance.SetReadStatus_DB(Account.AccountId, localFolder.FolderID, localMail.EmailId, !emailInfo.IsSeen);
                                        }

                                        // Status and category are written only when either differs
                                        // from the values just parsed from the server flags and
                                        // keywords.
                                        if (localMail.Status != newStatus || localMail.Category != newCategory)
                                        {
                                            MailCentral.Instance.SetStatus_DB(localMail.EmailId, newStatus, newCategory);
                                        }

                                        // A known mail whose body was never stored is queued again
                                        // here. Its local id is copied so the body stage can
                                        // update the existing record.
                                        if (!downloadedBodies.Contains(emailInfo.UniqueId))
                                        {
                                            MCEmail tmp = new MCEmail();
                                            tmp.localId = localMail.EmailId;
                                            tmp.accountId = Account.AccountId;
                                            tmp.folderId = localFolder.FolderID;
                                            tmp.serverId = emailInfo.UniqueId;
                                            tmp.receivedDate = emailInfo.ReceivedDate.UniversalTime;
                                            AddBodylessMailDownload(localFolder, tmp);
                                        }

                                        // Removing each matched UID leaves only the stored mails
                                        // the server no longer lists, and those are deleted after
                                        // this loop.
                                        localMails.Remove(emailInfo.UniqueId);
                                    }
                                    else
                                    {
                                        //We have new mail, add it.
                                        MCEmail newInfo = new MCEmail();
                                        // No localId is set because the message has no stored
                                        // record yet; the header stage creates one.
                                        newInfo.accountId = Account.AccountId;
                                        newInfo.folderId = localFolder.FolderID;
                                        newInfo.serverId = emailInfo.UniqueId;
                                        newInfo.receivedDate = emailInfo.ReceivedDate.UniversalTime;
                                        AddNewMailDownload(localFolder, newInfo);
                                    }
                                }

                                //We are done checking, we delte all other mails
                                foreach (string delMsg in localMails.Keys)
                                {
                                    // Each deletion has its own try, so one failing delete is
                                    // traced and the remaining leftovers are still processed.
                                    try
                                    {
                                        EmailModule.EmailDB.BLL.DataHandling.DeleteMail(Account.AccountId, localFolder.FolderID, delMsg);
                                    }
                                    catch (Exception ex)
                                    {
                                        BLL.Trace.Tracer.Instance.WriteLine(ex.ToString(), BLL.Trace.Tracer.MessageTypes.Error);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // A failure anywhere in a folder's reconciliation is traced and
                                // raised as an account error, and the remaining folders are still
                                // processed.
                                BLL.Trace.Tracer.Instance.WriteLine(ex.ToString(), BLL.Trace.Tracer.MessageTypes.General);
                                Networking.Instance.FireErrorOccurred(Account, EmailModule.Res.Strings.ERR_ACCOUNT + Account.AccountName + ": " + "\r\n" + EmailModule.Res.Strings.ERR_LOGIN + "\r\n" + EmailModule.Res.Strings.ERR_MESSAGE + "\r\n\r\n" + ex.Message);
                            }
                        }

                        // Cleared after the folder loop completes; the early shutdown returns
                        // leave this flag as it was.
                        Status.IsCheckingFullServerLists = false;
                    }
                }
            }
        }

        /// <summary>
        /// Turns server flags and keywords into the numeric status and category stored locally. The
        /// flags enum is converted to text and searched, and Answered is tested before Seen. So
        /// flags of Seen and Answered give 2, Seen alone gives 0, and neither gives 1. Only the
        /// first keyword counts: "3" gives category 3, while a non-numeric keyword or no keyword
        /// gives 0.
        /// </summary>
        private static void ParseStatusInfo(ImapMessageInfo emailInfo, out int newStatus, out int newCategory)
        {
            string flags = emailInfo.Flags.ToString();
            if (flags.Contains("Answered"))
            {
                newStatus = 2;
            }
            else if (flags.Contains("Seen"))
            {
                newStatus = 0;
            }
            else
            {
                newStatus = 1;
            }

            string[] keywords = emailInfo.GetKeywords();
            if (keywords.Length > 0)
            {
                int val;
                if (Int32.TryParse(keywords[0], out val))
                {
                    newCategory = val;
                }
                else
                {
                    newCategory = 0;
                }
            }
            else
            {
                newCategory = 0;
            }

        }


        /// <summary>
        /// Takes one batch of queued new mails, saves their headers and moves each to the body
        /// queue. A call with an empty queue instead clears the header progress status and raises
        /// one event with all mails loaded since the last flush. Callers therefore see a run of
        /// batch calls ended by one empty call. Mails that fail to save, or whose folder is missing
        /// or unselectable, stay in m_NewMails and can be picked again later.
        /// </summary>
        protected override void DoLoadMailHeaders()
        {
            List<MCEmail> headers;
            lock (m_NewMails)
            {
                // select all mails of Today and Yesterday sorted by Folder Priority and Date
                var headersQuery = m_NewMails.Where(mail => mail.receivedDate.Date == DateTime.Today || mail.receivedDate.Date == DateTime.Today.AddDays(-1));
                // Preference example: with 30 queued mails, 5 of them from today or yesterday,
                // only those 5 are taken, ordered by folder priority and then date. With none that
                // recent, the 20 newest of all 30 are taken by date and then priority.
                if (headersQuery.Any())
                {
                    headers = headersQuery.OrderByDescending(mail => mail.folderPrioriry).ThenByDescending(mail => mail.receivedDate).Take(20).ToList();
                }
                else
                {
                    headers = m_NewMails.OrderByDescending(mail => mail.receivedDate).ThenByDescending(mail => mail.folderPrioriry).Take(20).ToList();
                }
            }

            // The batch is copied out so the network work below runs without holding the
            // m_NewMails lock.
            if (headers != null && headers.Any())
            {
                try
                {
                    Status.IsLoadingHeaders = true;
                    // The index counts mails taken so far across batches: two full batches give 20
                    // and then 40.
                    m_TotalHedaerIndex += headers.Count;
                    Status.LoadingHeaderMailIndex = m_TotalHedaerIndex;

                    using (Imap imap = EmailApp.GetImap(Account))
                    {
                        imap.Options |= ImapOptions.AllowFetchAsSeen;
                        imap.Encoding = Encoding.UTF8;

                        // Messages can only be fetched from the selected folder, so the batch is
                        // split by local folder id and each group is fetched with one request.
                        var foldergroups = headers.GroupBy(mc => mc.folderId);

                        foreach (var fg in foldergroups)
                        {

                            if (m_ShuttingDown) { return; }
                            EmailModule.EmailDB.BLL.MailFolder folder = EmailModule.EmailDB.BLL.DataHandling.getFolderById(fg.Key);

                            if (folder != null)
                            {
                                // The folder is looked up on the server by its stored name; a
                                // missing local record or an unselectable folder skips the whole
                                // group.
                                ImapFolder f = imap.GetFolderInfo(folder.FolderName);
                                if (f.IsSelectable)
                                {
                                    imap.SelectFolder(folder.FolderName);
                                    // The set is built from the queued UIDs, and short headers are
                                    // requested along with the fields used in the folder check.
                                    ImapMessageSet set = new ImapMessageSet(fg.Select(mail => mail.serverId).ToArray());
                                    ImapMessageCollection newinfos = imap.GetMessageList(set, ImapListFields.Uid | ImapListFields.Flags | ImapListFields.Internaldate | ImapListFields.ShortHeaders);
                                    foreach (ImapMessageInfo newInfo in newinfos)
                                    {
                                        if (m_ShuttingDown) { return; }
                                        try
                                        {
                                            // Each header is saved on its own, and its try block
                                            // keeps one failing message from stopping the rest of
                                            // the group.
                                            EmailModule.EmailDB.BLL.Email newMail = ImapHandler.SaveOnlineEmail(newInfo, Account, imap, folder, false);

                                            lock (m_NewMails)
                                            {
                                                // The queue entry is found again by folder and UID
                                                // and moved to the loaded list only if it is still
                                                // queued, so a mail is never added twice to
                                                // m_NewMailsLoaded.
                                                MCEmail headerInfo = m_NewMails.Where(m => m.folderId == folder.FolderID && m.serverId == newInfo.UniqueId).FirstOrDefault();
                                                if (headerInfo != null)
                                                {
                                                    m_NewMails.Remove(headerInfo);
                                                    m_NewMailsLoaded.Add(newMail);
                                                }
                                            }

                                            Networking.Instance.FireNewMailLoaded(Account, newMail);

                                            // The saved email is converted back to a queue entry
                                            // so the body stage can fetch its body under its new
                                            // local id.
                                            AddBodylessMailDownload(folder, MCEmail.FromBLLEmail(newMail));
                                        }
                                        catch (Exception ex)
                                        {
                                            // The failed message is not removed from m_NewMails,
                                            // so it stays queued.
                                            BLL.Trace.Tracer.Instance.WriteLine(ex.ToString(), BLL.Trace.Tracer.MessageTypes.Error);
                                            Networking.Instance.FireErrorOccurred(Account, EmailModule.Res.Strings.ERR_ACCOUNT + Account.AccountName + ": " + "\r\n" + EmailModule.Res.Strings.ERR_LOGIN + "\r\n" + EmailModule.Res.Strings.ERR_MESSAGE + "\r\n\r\n" + ex.Message);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    BLL.Trace.Tracer.Instance.WriteLine(ex.ToString(), BLL.Trace.Tracer.MessageTypes.Error);
                    Networking.Instance.FireErrorOccurred(Account, EmailModule.Res.Strings.ERR_ACCOUNT + Account.AccountName + ": " + "\r\n" + EmailModule.Res.Strings.ERR_LOGIN + "\r\n" + EmailModule.Res.Strings.ERR_MESSAGE + "\r\n\r\n" + ex.Message);
                }
            }
            else
            {
                // Reached only when the queue is empty, which is the only place the loading flag
                // is turned off and collected mails are reported together before the list is
                // cleared.
                Status.IsLoadingHeaders = false;
                Status.LoadingHeaderMailCount = 0;
                Status.LoadingHeaderMailIndex = 0;
                if (m_NewMailsLoaded.Count > 0)
                {
                    Networking.Instance.FireNewMailsLoaded(Account, m_NewMailsLoaded);
                    m_NewMailsLoaded.Clear();
                }
            }
        }

        /// <summary>
        /// Takes a small batch from m_BodylessMails and fetches its bodies. It returns at once when
        /// that queue is empty, and it clears the body progress status when the selection yields
        /// nothing. Each mail is removed from the queue only after its body or preview was stored,
        /// and then FireMailBodyLoaded is raised for it. Failures leave the mail queued.
        /// </summary>
        protected override void DoLoadMailBodies()
        {
            List<MCEmail> mails;
            lock (m_BodylessMails)
            {
                if (m_BodylessMails.Count == 0) { return; }

                // Batches stay at 2 while headers are still pending in m_NewMails, so body loading
                // does not hold up header loading, and grow to 10 once that queue is empty.
                int amount = 2;
                if (m_NewMails.Count == 0)
                {
                    amount = 10;
                }

                // select all mails of Today and Yesterday sorted by Folder Priority and Date
                var headersQuery = m_BodylessMails.Where(mail => mail.receivedDate.Date == DateTime.Today || mail.receivedDate.Date == DateTime.Today.AddDays(-1));
                if (headersQuery.Any())
                {
                    mails = headersQuery.OrderByDescending(mail => mail.folderPrioriry).ThenByDescending(mail => mail.receivedDate).Take(amount).ToList();
                    // mails.First() cannot fail here, because this branch runs only when the
                    // recent query has entries.
                    Log(this.Account.AccountName, "DoLoadMailBodies() - Found current bodies.", "First from " + mails.First().receivedDate, "Total count (all): " + m_BodylessMails.Count, "");
                }
                else
                {
                    mails = m_BodylessMails.OrderByDescending(mail => mail.receivedDate).ThenByDescending(mail => mail.folderPrioriry).Take(amount).ToList();
                    Log(this.Account.AccountName, "DoLoadMailBodies() - Only old bodies.", "First from " + mails.First().receivedDate, "Total count (all): " + m_BodylessMails.Count, "");
                }
            }

            if (mails != null && mails.Any())
            {

                try
                {

                    Status.IsLoadingBodies = true;
                    m_TotalBodyIndex += mails.Count;
                    Status.LoadingBodyMailIndex = m_TotalBodyIndex;

                    using (Imap imap = EmailApp.GetImap(Account))
                    {
                        imap.Options |= ImapOptions.AllowFetchAsSeen;
                        imap.Encoding = Encoding.UTF8;

                        var foldergroups = mails.GroupBy(mc => mc.folderId);

                        foreach (var fg in foldergroups)
                        {

                            if (m_ShuttingDown) { return; }

                            EmailModule.EmailDB.BLL.MailFolder folder = EmailModule.EmailDB.BLL.DataHandling.getFolderById(fg.Key);

                            if (folder != null)
                            {
                                ImapFolder f = imap.GetFolderInfo(folder.FolderName);
                                if (f.IsSelectable)
                                {
                                    imap.SelectFolder(folder.FolderName);
                                    Log(this.Account.AccountName, "Load mail bodies.", folder.FolderName, "", "");

                                    // Offline accounts keep the full message on disk, while other
                                    // accounts store only a preview fetched from the server.
                                    if (Account.ImapOffline)
                                    {
                                        //Load whole mail, save it as eml file, and recreate the preview.
                                        foreach (MCEmail loaded in fg)
                                        {
                                            try
                                            {
                                                if (m_ShuttingDown) { return; }
                                                Log(this.Account.AccountName, "Load mail body (for offline).", folder.FolderName, loaded.serverId, "");

                                                // A new GUID per file keeps names unique even for
                                                // the same server message, and files are grouped
                                                // under the account's mail address within
                                                // MailDataRoot.
                                                string filename = string.Format("{0}_{1}.eml", Account.AccountId, Guid.NewGuid());
                                                string path = Path.Combine(EmailApp.Instance.MailDataRoot, Account.MailAddress, filename);

                                                Rebex.Mail.MailMessage m = imap.GetMailMessage(loaded.serverId);
                                                m.Save(path);
                                                EmailModule.EmailDB.BLL.Email email = new EmailModule.EmailDB.BLL.Email();
                                                email.ReadFromfile(path, filename, Account.AccountId, folder.FolderID);
                                                email.EmailIdServer = loaded.serverId;
                                                loaded.emailFileName = filename;

                                                // Saving calendar file

                                                foreach (Rebex.Mail.AlternateView av in m.AlternateViews)
                                                {
                                                    // Each text/calendar view is written to a temp file
                                                    // named after the subject, made filename-safe, and
                                                    // attached to the loaded message.
                                                    if (av.MediaType == "text/calendar")
                                                    {
                                                        string tmpPath;
                                                        string tmpFile = m.Subject + ".vcs";
                                                        tmpFile = Utility.makeSafeFileName(tmpFile);

                                                        tmpPath = Path.Combine(EmailApp.Instance.MailTemp, tmpFile);

                                                        // An existing file with the same name is kept and
                                                        // not overwritten, so two mails with equal subjects
                                                        // share one calendar file.
                                                        if (!File.Exists(tmpPath))
                                                        {
                                                            using (StreamWriter writer = new StreamWriter(tmpPath))
                                                            {
                                                                writer.Write(av.ContentString);
                                                            }
                                                        }

                                                        m.Attachments.Add(new Rebex.Mail.Attachment(tmpPath, tmpFile));

                                                    }
                                                }


                                                // The preview and file name are stored for the local
                                                // id, and the returned preview is kept on the queue
                                                // entry that the event carries.
                                                loaded.preview = ImapHandler.AddPreviewAndFileName(loaded.localId, m.HasBodyHtml, m.BodyHtml, m.BodyText, filename);
                                                lock (m_BodylessMails)
                                                {
                                                    // The removal is checked under the lock because
                                                    // other code also changes m_BodylessMails.
                                                    if (m_BodylessMails.Contains(loaded)) { m_BodylessMails.Remove(loaded); }
                                                }
                                                Networking.Instance.FireMailBodyLoaded(Account, loaded);

                                            }
                                            catch (Exception ex)
                                            {
                                                BLL.Trace.Tracer.Instance.WriteLine(ex.ToString(), BLL.Trace.Tracer.MessageTypes.Error);
                                                Networking.Instance.FireErrorOccurred(Account, EmailModule.Res.Strings.ERR_ACCOUNT + Account.AccountName + ": " + "\r\n" + EmailModule.Res.Strings.ERR_LOGIN + "\r\n" + EmailModule.Res.Strings.ERR_MESSAGE + "\r\n\r\n" + ex.Message);
                                            }

                                        }

                                    }
                                    else
                                    {

                                        //Load a nothing but a preview.
                                        ImapMessageSet set = new ImapMessageSet(fg.Select(mail => mail.serverId).ToArray());
                                        // Only UID and preview are requested, which avoids
                                        // downloading whole messages for online accounts.
                                        ImapMessageCollection tmp = imap.GetMessageList(set, ImapListFields.Uid | ImapListFields.Preview);
                                        foreach (ImapMessageInfo info in tmp)
                                        {
                                            if (m_ShuttingDown) { return; }
                                            // Server results are matched back to the batch by UID;
                                            // a result with no match is logged and otherwise
                                            // ignored.
                                            var query = fg.Where(e => e.serverId == info.UniqueId);
                                            MCEmail loaded = query.FirstOrDefault();
                                            Log(this.Account.AccountName, "Load mail body (for online).", folder.FolderName, info.UniqueId, loaded != null ? loaded.receivedDate.ToString() : "");
                                            if (loaded != null)
                                            {
                                                loaded.preview = ImapHandler.AddPreview(loaded.localId, info.HasBodyHtml, info.BodyHtml, info.BodyText);
                                                lock (m_BodylessMails)
                                                {
                                                    if (m_BodylessMails.Contains(loaded)) { m_BodylessMails.Remove(loaded); }
                                                }
                                                Networking.Instance.FireMailBodyLoaded(Account, loaded);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    BLL.Trace.Tracer.Instance.WriteLine(ex.ToString(), BLL.Trace.Tracer.MessageTypes.Error);
                    Networking.Instance.FireErrorOccurred(Account, EmailModule.Res.Strings.ERR_ACCOUNT + Account.AccountName + ": " + "\r\n" + EmailModule.Res.Strings.ERR_LOGIN + "\r\n" + EmailModule.Res.Strings.ERR_MESSAGE + "\r\n\r\n" + ex.Message);
                }
            }
            else
            {
                // Progress is reset only when the selection is empty, so the loading flag stays on
                // across consecutive batches.
                Status.IsLoadingBodies = false;
                Status.LoadingBodyMailCount = 0;
                Status.LoadingBodyMailIndex = 0;
            }
        }
    }
}
