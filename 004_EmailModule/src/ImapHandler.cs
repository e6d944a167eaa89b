/*
 * Synchronizes a mail account's IMAP folders with the local mail database, and carries out delete,
 * copy and move requests on the server. Receive compares the server's UIDs in each folder with the
 * UIDs stored locally. It hands each new message to SaveOfflineEmail, which writes the full
 * message to an .eml file, or to SaveOnlineEmail, which uses header fields only, and it deletes
 * local records whose UID is no longer on the server. Both save methods map IMAP flags and the
 * first keyword to status and category, run the account's mail rules (which may write flags back
 * to the server) and then create the database record. The delete and move methods catch and log
 * all their failures instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rebex.Net;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Data;
using Rebex.Mail;
using System.Data.SqlTypes;

using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.API.Native;




namespace EmailModule
{
    /// <summary>
    /// Holds no state. Each method that talks to the server opens its own connection through
    /// EmailApp.GetImap inside a using block, so the connection is disposed when the method
    /// returns. The save helpers reuse the connection and the selected folder of their caller.
    /// </summary>
    public static class ImapHandler
    {
        #region internal functions

        /// <summary>
        /// Brings the local copy of the given folders in line with the server for one account. All
        /// batches of a folder must finish before its deletion loop, because the deletion relies on
        /// localUIDs having been emptied of every UID still on the server.
        /// </summary>
        internal static void Receive(List<EmailModule.EmailDB.BLL.MailFolder> folders, EmailModule.EmailDB.BLL.MailAccount acc, BackgroundWorker worker, DoWorkEventArgs e)
        {
            // Accounts that are not IMAP are left untouched, and no connection is opened.
            if (!acc.IsImap)
                return;

            // GetImap can yield null, and the check below then ends the sync without touching any
            // folder.
            using (Imap imap = EmailApp.GetImap(acc))
            {
                if (imap == null)
                    return;
                // Adds UTF-8 support to whatever options the connection already carries and keeps
                // the others.
                imap.Options |= ImapOptions.ImapUtf8Support;

                // An exception that escapes the per-folder and per-message handlers below is only
                // logged, and it ends processing of all remaining folders.
                try
                {
                    ImapFolder info;
                    foreach(EmailModule.EmailDB.BLL.MailFolder mf in folders)
                    {
                        try
                        {
                            // Serves as an existence check: a folder the server does not know
                            // makes this call throw, and only that folder is skipped.
                            info = imap.GetFolderInfo(mf.FolderName);
                        }
                        catch
                        {
                            continue;
                        }

                        // Folders the server marks as not selectable cannot be opened for
                        // messages, so they are skipped.
                        if (info.IsSelectable)
                        {
                            HashSet<string> localUIDs;
                            // Fills localUIDs with the server UIDs already stored for this folder.
                            // Entries are removed below as they are found on the server.
                            EmailModule.EmailDB.BLL.DataHandling.getImapMailsOfFolder(mf.FolderID, out localUIDs);
                            imap.SelectFolder(mf.FolderName);
                            // Only the UID of each message is listed here, so the whole folder is
                            // compared before any message data is fetched.
                            ImapMessageCollection listOnlyUID = imap.GetMessageList(ImapListFields.UniqueId);

                            int select = 10;
                            // Batches of 10 are taken from the end of the list, working backwards.
                            // With 25 UIDs, itCount is 25 / 10 + 1 = 3, and the batches cover
                            // indices 24 to 15, 14 to 5 and 4 to 0. The last batch is clamped at 0
                            // below.
                            int itCount = listOnlyUID.Count / select + 1;
                            for (int it = 0; it < itCount; it++)
                            {
                                ImapMessageSet messageSet = new ImapMessageSet();
                                // Highest index of the current batch; it steps down by select on
                                // each iteration.
                                int emailUIDindex = listOnlyUID.Count - 1 - (it * select);
                                int firstInBuch = emailUIDindex - select + 1;
                                if (firstInBuch < 0)
                                    firstInBuch = 0;
                                for (int i = emailUIDindex; i >= firstInBuch; i--)
                                {
                                    ImapMessageInfo UID = listOnlyUID[i];
                                    // A UID unknown locally is queued for fetching. A known UID is
                                    // crossed off localUIDs, so after all batches the set holds
                                    // only UIDs that are gone from the server.
                                    if (!localUIDs.Contains(UID.UniqueId))
                                    {
                                        messageSet.Add(UID.UniqueId);
                                    }
                                    else
                                    {
                                        localUIDs.Remove(UID.UniqueId);
                                    }
                                }

                                // In offline mode each new message is downloaded in full and saved
                                // as a file. Otherwise only the listed header fields are fetched
                                // and stored.
                                if (acc.ImapOffline)
                                {
                                    // Default fields are listed for the batch; SaveOfflineEmail
                                    // then downloads each full message by its UID.
                                    ImapMessageCollection offlineList = imap.GetMessageList(messageSet, ImapListFields.Default);
                                    foreach (ImapMessageInfo message in offlineList)
                                    {
                                        // A failure on one message is logged, and the rest of the
                                        // batch still runs.
                                        try
                                        {
                                            //read and save Offline Mails:
                                            SaveOfflineEmail(message, acc, imap, mf);
                                        }
                                        catch (Exception ex)
                                        {
                                            BLL.Trace.Tracer.Instance.WriteLine("ModuleEmail::ImapSlave::ReceiveAll_InnerLoop::EX: " + ex.ToString(), BLL.Trace.Tracer.MessageTypes.Error);
                                        }
                                    }
                                }
                                else
                                {
                                    // Flags and keywords are requested because SaveOnlineEmail
                                    // derives status and category from them. Size and the
                                    // attachment flag fill the record without downloading the
                                    // body.
                                    ImapMessageCollection onlineList = imap.GetMessageList(messageSet,
                                        ImapListFields.UniqueId | ImapListFields.From | ImapListFields.To | ImapListFields.MessageSize | ImapListFields.Subject | ImapListFields.Date | ImapListFields.Attachments | ImapListFields.Flags | ImapListFields.Keywords);
                                    foreach (ImapMessageInfo message in onlineList)
                                    {
                                        try //save online email
                                        {
                                            // Passes true for bodyFetched on every message stored
                                            // through this path.
                                            SaveOnlineEmail(message, acc, imap, mf, true);
                                        }
                                        catch (Exception ex)
                                        {
                                            BLL.Trace.Tracer.Instance.WriteLine("ImapSlave_ReceiveAll_OnlineInnerLoop: " + ex.Message, BLL.Trace.Tracer.MessageTypes.Error);
                                        }
                                    }
                                }
                            }


                            // Every UID still in the set exists locally but not on the server, so
                            // its local record is deleted. A failure is logged and the next UID is
                            // tried.
                            foreach (string uid in localUIDs)
                            {
                                try
                                {
                                    EmailModule.EmailDB.BLL.DataHandling.DeleteMail(acc.AccountId, mf.FolderID, uid);
                                }
                                catch (Exception ex)
                                {
                                    BLL.Trace.Tracer.Instance.WriteLine("ImapSlave_ReceiveAll_RemoveInnerLoop: " + ex.Message, BLL.Trace.Tracer.MessageTypes.Error);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    BLL.Trace.Tracer.Instance.WriteLine("ImapHandler_Receive(): " + ex.Message, BLL.Trace.Tracer.MessageTypes.Error);
                }
            }
        }

        #region delete

        /// <summary>
        /// Removes the messages with the given server UIDs from a folder on the server. The folder
        /// is probed first, and a failed probe returns silently. Otherwise the messages are marked
        /// deleted and purged, and any other exception is logged, not thrown.
        /// </summary>
        public static void DeleteMails(EmailModule.EmailDB.BLL.MailFolder folder, IEnumerable<string> serverMailIDs, EmailModule.EmailDB.BLL.MailAccount account)
        {
            try
            {
                using (Imap imap = EmailApp.GetImap(account))
                {
                    try
                    {
                        // Existence check only; the result is discarded. The bare catch also
                        // covers a null connection from GetImap, because the member call on it
                        // throws here.
                        ImapFolder info = imap.GetFolderInfo(folder.FolderName);
                    }
                    catch
                    {
                        return;
                    }
                    // The folder must be selected, since the message-level commands below act on
                    // the selected folder.
                    imap.SelectFolder(folder.FolderName);

                    ImapMessageSet set = new ImapMessageSet();
                    foreach (string postId in serverMailIDs)
                    {
                        set.Add(postId);
                    }

                    // Deleting only marks the messages; Purge then removes the marked messages
                    // from the folder for good.
                    imap.DeleteMessage(set);
                    imap.Purge();
                }
            }
            catch (Exception ex)
            {
                BLL.Trace.Tracer.Instance.WriteLine("ModuleImail::ImapHandler::delete::EX: " + ex.ToString(), BLL.Trace.Tracer.MessageTypes.Error);
            }
        }

        /// <summary>
        /// Same server-side deletion as the UID overload, with the UIDs read from the EMAILIDSERVER
        /// column of each selected row.
        /// </summary>
        internal static void DeleteMails(EmailModule.EmailDB.BLL.MailFolder folder, List<DataRowView> selectedMails, EmailModule.EmailDB.BLL.MailAccount account)
        {
            try
            {
                using (Imap imap = EmailApp.GetImap(account))
                {
                    try
                    {
                        ImapFolder info = imap.GetFolderInfo(folder.FolderName);
                    }
                    catch
                    {
                        return;
                    }
                    imap.SelectFolder(folder.FolderName);

                    ImapMessageSet set = new ImapMessageSet();
                    string id;
                    foreach (DataRowView dr in selectedMails)
                    {
                        // The direct cast throws for a value that is not a string, such as DBNull.
                        // The outer catch then logs it before anything on the server is deleted.
                        id = (string)dr["EMAILIDSERVER"];
                        set.Add(id);
                    }

                    imap.DeleteMessage(set);
                    imap.Purge();
                }
            }
            catch (Exception ex)
            {
                BLL.Trace.Tracer.Instance.WriteLine("ModuleImail::ImapHandler::delete::EX: " + ex.ToString(), BLL.Trace.Tracer.MessageTypes.Error);
            }
        }

        /// <summary>
        /// Same server-side deletion, with the UIDs taken from EmailIdServer of each Email.
        /// </summary>
        internal static void DeleteMails(EmailModule.EmailDB.BLL.MailFolder folder, List<EmailModule.EmailDB.BLL.Email> selectedMails, EmailModule.EmailDB.BLL.MailAccount account)
        {
            try
            {
                using (Imap imap = EmailApp.GetImap(account))
                {
                    try
                    {
                        ImapFolder info = imap.GetFolderInfo(folder.FolderName);
                    }
                    catch
                    {
                        return;
                    }
                    imap.SelectFolder(folder.FolderName);

                    ImapMessageSet set = new ImapMessageSet();
                    string id;
                    foreach (EmailModule.EmailDB.BLL.Email mail in selectedMails)
                    {
                        id = mail.EmailIdServer;
                        set.Add(id);
                    }

                    imap.DeleteMessage(set);
                    imap.Purge();
                }
            }
            catch (Exception ex)
            {
                BLL.Trace.Tracer.Instance.WriteLine("ModuleImail::ImapHandler::delete::EX: " + ex.ToString(), BLL.Trace.Tracer.MessageTypes.Error);
            }
        }
        #endregion


        #region move

        /// <summary>
        /// copy's message from one to another folder and optinally, deletes the messages from the source folder
        /// </summary>
        public static bool MoveMails(EmailModule.EmailDB.BLL.MailFolder folderFrom, EmailModule.EmailDB.BLL.MailFolder folderTo, List<DataRowView> selectedRows, EmailModule.EmailDB.BLL.MailAccount account, bool delete)
        {
            // Collects the server UIDs from the EMAILIDSERVER column and delegates to the UID
            // overload. ToString is used rather than a cast, so a non-string value is converted
            // instead of throwing.
            List<string> uids = new List<string>();
            foreach (DataRowView dr in selectedRows)
            {
                uids.Add(dr["EMAILIDSERVER"].ToString());
            }
            return MoveMails(folderFrom, folderTo, uids, account, delete);
        }

        /// <summary>
        /// copy's message from one to another folder and optinally, deletes the messages from the source folder
        /// </summary>
        public static bool MoveMails(EmailModule.EmailDB.BLL.MailFolder folderFrom, EmailModule.EmailDB.BLL.MailFolder folderTo, IEnumerable<string> selectedMailServerIds, EmailModule.EmailDB.BLL.MailAccount account, bool delete)
        {
            // Returns false when either folder cannot be found or any step throws. Returns true
            // once the copy, plus the delete and purge when requested, have completed.
            try
            {
                using (Imap imap = EmailApp.GetImap(account))
                {
                    try
                    {
                        // Both folders are probed before anything is copied, so a missing target
                        // folder returns false before the source is changed.
                        ImapFolder temp = imap.GetFolderInfo(folderFrom.FolderName);
                    }
                    catch
                    {
                        return false;
                    }
                    try
                    {
                        ImapFolder info = imap.GetFolderInfo(folderTo.FolderName);
                    }
                    catch
                    {
                        return false;
                    }
                    // The source is selected because copying and deleting act on messages of the
                    // selected folder.
                    imap.SelectFolder(folderFrom.FolderName);
                    ImapMessageSet messages = new ImapMessageSet();
                    foreach (string id in selectedMailServerIds)
                    {
                        messages.Add(id);
                    }

                    // The copy comes first and the delete only afterwards. If the copy throws, the
                    // catch returns false and the source messages stay in place.
                    imap.CopyMessage(messages, folderTo.FolderName);
                    if (delete)
                    {
                        imap.DeleteMessage(messages);
                        imap.Purge();
                    }
                }
            }
            catch (Exception ex)
            {
                BLL.Trace.Tracer.Instance.WriteLine("ModuleEmail::ImapHandler::moveMails::EX: " + ex.Message, BLL.Trace.Tracer.MessageTypes.Error);
                // Any failure, an IMAP-level one too, counts as failure for the caller.
                return false;

            }
            // Reached only when no exception occurred.
            return true;
        }

        /// <summary>
        /// Same copy-then-optional-delete as the bool overload, with the UIDs taken from
        /// EmailIdServer. Here a missing folder or a failure ends the method silently, and nothing
        /// is reported to the caller.
        /// </summary>
        internal static void MoveMails(EmailModule.EmailDB.BLL.MailFolder folderFrom, EmailModule.EmailDB.BLL.MailFolder folderTo, List<EmailModule.EmailDB.BLL.Email> selectedMails, EmailModule.EmailDB.BLL.MailAccount account, bool delete)
        {
            try
            {
                using (Imap imap = EmailApp.GetImap(account))
                {
                    try
                    {
                        ImapFolder temp = imap.GetFolderInfo(folderFrom.FolderName);
                    }
                    catch
                    {
                        return;
                    }
                    try
                    {
                        ImapFolder info = imap.GetFolderInfo(folderTo.FolderName);
                    }
                    catch
                    {
                        return;
                    }
                    imap.SelectFolder(folderFrom.FolderName);
                    ImapMessageSet messages = new ImapMessageSet();
                    foreach (EmailModule.EmailDB.BLL.Email mail in selectedMails)
                    {
                        messages.Add(mail.EmailIdServer);
                    }

                    // When delete is false the source is left untouched, so the move becomes a
                    // copy.
                    imap.CopyMessage(messages, folderTo.FolderName);
                    if (delete)
                    {
                        imap.DeleteMessage(messages);
                        imap.Purge();
                    }
                }
            }
            catch (Exception ex)
            {
                BLL.Trace.Tracer.Instance.WriteLine("ModuleEmail::ImapHandler::moveMails::EX: " + ex.Message, BLL.Trace.Tracer.MessageTypes.Error);
            }
        }
        #endregion



        #region private functions

        /// <summary>
        /// Downloads a complete message by UID, saves it as an .eml file under the account's mail
        /// folder and builds the local record from that file. Exceptions are not caught here;
        /// Receive catches them per message.
        /// </summary>
        internal static EmailModule.EmailDB.BLL.Email SaveOfflineEmail(ImapMessageInfo info, EmailModule.EmailDB.BLL.MailAccount acc, Imap imap, EmailModule.EmailDB.BLL.MailFolder folder)
        {
            string filepath;
            // The account id prefix plus a new GUID gives each file a distinct name; account 7,
            // for example, yields "7_" followed by the GUID and ".eml".
            string filename = string.Format("{0}_{1}.eml", acc.AccountId, Guid.NewGuid());
            // The path is MailDataRoot, then the account's mail address, then the file name.
            filepath = Path.Combine(EmailApp.Instance.MailDataRoot, acc.MailAddress, filename);

            MailMessage msg = imap.GetMailMessage(info.UniqueId);
            msg.Save(filepath);

            EmailDB.BLL.Email mail = new EmailDB.BLL.Email();
            // Reading the saved file fills the record's fields. The server UID is set afterwards,
            // which ties the record to the server message.
            mail.ReadFromfile(filepath, filename, acc.AccountId, folder.FolderID);
            mail.EmailIdServer = info.UniqueId;

            string icsPath, safeName;
            // Each calendar part is written to the temp folder as the subject plus ".vcs", with
            // the name made file-safe, and is added as an attachment to the in-memory message. An
            // existing file with that name is reused, not overwritten.
            foreach (AlternateView av in msg.AlternateViews)
            {
                if (av.MediaType == "text/calendar")
                {
                    safeName = msg.Subject + ".vcs";
                    safeName = Utility.makeSafeFileName(safeName);
                    icsPath = Path.Combine(EmailApp.Instance.MailTemp, safeName);
                    if (!File.Exists(icsPath))
                    {
                        using (StreamWriter sw = new StreamWriter(icsPath))
                        {
                            sw.Write(av.ContentString);
                        }
                    }

                    msg.Attachments.Add(new Rebex.Mail.Attachment(icsPath, safeName));
                }
            }

            // Flags are matched by their names in the enum text. A message carrying both Answered
            // and Seen becomes Replied, because Answered is tested first.
            string st = info.Flags.ToString();
            if (st.Contains("Answered"))
            {
                mail.Status = EmailModule.EmailDB.BLL.MailKeywordFlags.Replied;
                mail.Unread = false;
            }
            else if (st.Contains("Seen"))
            {
                mail.Status = EmailModule.EmailDB.BLL.MailKeywordFlags.Read;
                mail.Unread = false;
            }
            else
            {
                mail.Status = EmailModule.EmailDB.BLL.MailKeywordFlags.Fresh;
            }
            // Only the keyword at index 0 is read, and it becomes the category when it parses as
            // an integer. Keywords ["3"] give category 3, while ["Important"] or no keywords at
            // all give DEFAULT.
            string[] keywords = info.GetKeywords();
            int category;
            if (keywords.Length > 0 && int.TryParse(keywords[0], out category))  //last Keyword
            {
                mail.Category = category;
            }
            else
                mail.Category = (int)EmailDB.BLL.MailCategoryTypes.DEFAULT;

            #region apply rules to message
            // Rules are evaluated only when the account has any. checkAllRules returns one
            // matching rule or null, and that rule's actions run in order.
            List<EmailModule.EmailDB.BLL.Rules.MailRule> rules = EmailModule.EmailDB.BLL.DataHandling.getRulesOfAccount(acc.AccountId);
            if (rules.Count > 0)
            {
                EmailModule.EmailDB.BLL.Rules.MailRule returned = EmailModule.Rules.RulesHandling.checkAllRules(mail, acc);
                if (returned != null)
                {
                    foreach (EmailModule.EmailDB.BLL.Rules.MailRuleAction action in returned.Actions)
                    {
                        if (action.Action == EmailModule.EmailDB.BLL.Rules.MailRuleAction.Actions.Fwd)
                        {
                            EmailModule.Rules.RulesHandling.doFwdAction(mail, acc, action, imap);
                        }
                        else if (action.Action == EmailModule.EmailDB.BLL.Rules.MailRuleAction.Actions.Categorize)
                        {
                            // The category keyword is stored on the server only if the selected
                            // folder allows keywords as permanent flags; otherwise the category
                            // set above is kept. A stored keyword is what the keyword parsing
                            // reads back on a later fetch.
                            if ((imap.CurrentFolder.PermanentFlags & ImapMessageFlags.Keywords) != ImapMessageFlags.None)
                            {
                                int actualCategory = EmailModule.Rules.RulesHandling.getCategory(action);
                                mail.Category = actualCategory;
                                imap.SetMessageFlags(mail.EmailIdServer, ImapFlagAction.Add, ImapMessageFlags.Keywords, new string[] { actualCategory.ToString() });
                            }
                        }
                        else if (action.Action == EmailModule.EmailDB.BLL.Rules.MailRuleAction.Actions.MarkRead)
                        {
                            mail.Status = EmailModule.EmailDB.BLL.MailKeywordFlags.Read;
                            mail.Unread = false;
                            // The Seen flag is also added on the server, so a later fetch of the
                            // message reads it as seen.
                            imap.SetMessageFlags(mail.EmailIdServer, ImapFlagAction.Add, ImapMessageFlags.Seen);
                        }
                    }
                }
            }
            #endregion
            // Create stores the record and returns its new id, which is kept on the returned
            // Email.
            mail.EmailId = mail.Create(EmailApp.Instance.DataAccess, true);

            return mail;
        }

        /// <summary>
        /// Builds preview text from the HTML or plain body and doubles every single quote, so
        /// "it's" becomes "it''s". It then stores the result for the mail id and returns the
        /// escaped text.
        /// </summary>
        internal static string AddPreview(int mailId, bool hasBodyHtml, string bodyHtml, string bodyText)
        {
            string previewString = Utility.getPreviewText(hasBodyHtml, bodyHtml, bodyText);
            previewString = previewString.Replace("'", "''");

            EmailApp.Instance.DataAccess.addPreviewText(mailId, previewString);
            return previewString;
        }

        /// <summary>
        /// Same as AddPreview, but the file name is stored together with the preview.
        /// </summary>
        internal static string AddPreviewAndFileName(int mailId, bool hasBodyHtml, string bodyHtml, string bodyText, string filename)
        {
            string previewString = Utility.getPreviewText(hasBodyHtml, bodyHtml, bodyText);
            previewString = previewString.Replace("'", "''");


            EmailApp.Instance.DataAccess.addPreviewAndFileName(mailId, previewString, filename);
            return previewString;
        }


        /// <summary>
        /// Builds a local record from header fields that were already listed, without downloading
        /// the message or writing a file; Filename only receives a generated name. Any exception is
        /// logged and null is returned, so callers get no exception from here.
        /// </summary>
        internal static EmailModule.EmailDB.BLL.Email SaveOnlineEmail(ImapMessageInfo info, EmailModule.EmailDB.BLL.MailAccount acc, Imap imap, EmailModule.EmailDB.BLL.MailFolder folder, bool bodyFetched)
        {
            try
            {
                string filename = string.Format("{0}_{1}.eml", acc.AccountId, Guid.NewGuid());

                EmailModule.EmailDB.BLL.Email mail = new EmailModule.EmailDB.BLL.Email();
                mail.Filename = filename;
                mail.EmailIdServer = info.UniqueId;
                // Empty sender or recipient lists get an empty address field rather than being
                // left unset.
                if (info.From.Count > 0)
                    mail.From = new EmailModule.EmailDB.BLL.EmailAddressField(info.From);
                else
                    mail.From = new EmailModule.EmailDB.BLL.EmailAddressField();
                
                if (info.To.Count > 0)
                    mail.To = new EmailModule.EmailDB.BLL.EmailAddressField(info.To);
                else
                    mail.To = new EmailModule.EmailDB.BLL.EmailAddressField();
                
                mail.Subject = info.Subject;
                // The date falls back from the message's header date to the server's received
                // date, and then to the current local time.
                if (info.Date != null)
                {
                    mail.Date = info.Date.LocalTime;
                }
                else if (info.ReceivedDate != null)       // if there is no date in the mail-meta
                {
                    mail.Date = info.ReceivedDate.LocalTime;
                }
                else
                {
                    mail.Date = DateTime.Now.ToLocalTime();
                }

                mail.AccountId = acc.AccountId;
                mail.FolderId = folder.FolderID;
                mail.HasAttachment = info.HasAttachment;
                // Starts as unread; the flag check below clears this for answered or seen
                // messages.
                mail.Unread = true;

                string st = info.Flags.ToString();
                if (st.Contains("Answered"))
                {
                    mail.Status = EmailModule.EmailDB.BLL.MailKeywordFlags.Replied;
                    mail.Unread = false;
                }
                else if (st.Contains("Seen"))
                {
                    mail.Status = EmailModule.EmailDB.BLL.MailKeywordFlags.Read;
                    mail.Unread = false;
                }
                else
                {
                    mail.Status = EmailModule.EmailDB.BLL.MailKeywordFlags.Fresh;
                }
                string[] keywords = info.GetKeywords();
                int category;
                if (keywords.Length > 0 && int.TryParse(keywords[0], out category))  //last Keyword
                {
                    mail.Category = category;
                }
                else
                    mail.Category = (int)EmailDB.BLL.MailCategoryTypes.DEFAULT;
                // Size is derived from the listed message length by Utility.calcMailSize.
                mail.Size = Utility.calcMailSize(info.Length);

                // The preview comes from whatever body data the listed info carries.
                mail.Preview = Utility.getPreviewText(info.HasBodyHtml, info.BodyHtml, info.BodyText);
                mail.BodyFetched = bodyFetched;

                #region apply rules to message
                List<EmailModule.EmailDB.BLL.Rules.MailRule> rules = EmailModule.EmailDB.BLL.DataHandling.getRulesOfAccount(acc.AccountId);
                if (rules.Count > 0)
                {
                    EmailModule.EmailDB.BLL.Rules.MailRule returned = EmailModule.Rules.RulesHandling.checkAllRules(mail, acc);
                    if (returned != null)
                    {
                        foreach (EmailModule.EmailDB.BLL.Rules.MailRuleAction action in returned.Actions)
                        {
                            if (action.Action == EmailModule.EmailDB.BLL.Rules.MailRuleAction.Actions.Fwd)
                            {
                                EmailModule.Rules.RulesHandling.doFwdAction(mail, acc, action, imap);
                            }
                            else if (action.Action == EmailModule.EmailDB.BLL.Rules.MailRuleAction.Actions.Categorize)
                            {
                                if ((imap.CurrentFolder.PermanentFlags & ImapMessageFlags.Keywords) != ImapMessageFlags.None)
                                {
                                    int actualCategory = EmailModule.Rules.RulesHandling.getCategory(action);
                                    mail.Category = actualCategory;
                                    imap.SetMessageFlags(mail.EmailIdServer, ImapFlagAction.Add, ImapMessageFlags.Keywords, new string[] { actualCategory.ToString() });
                                }
                            }
                            else if (action.Action == EmailModule.EmailDB.BLL.Rules.MailRuleAction.Actions.MarkRead)
                            {
                                mail.Status = EmailModule.EmailDB.BLL.MailKeywordFlags.Read;
                                mail.Unread = false;
                                // Marks the message seen on the server as well, matching the local
                                // Read status.
                                imap.SetMessageFlags(mail.EmailIdServer, ImapFlagAction.Add, ImapMessageFlags.Seen);
                            }
                        }
                    }
                }
                #endregion
                // Create stores the record before it is returned. If storing throws, the catch
                // returns null instead.
                mail.EmailId = mail.Create(EmailApp.Instance.DataAccess, true);

                return mail;
            }
            catch (Exception ex)
            {
                BLL.Trace.Tracer.Instance.WriteLine("EmailModule::ImapHandler::saveOnlineEmail::EX: " + ex.ToString(), BLL.Trace.Tracer.MessageTypes.Error);
                return null;
            }


        } // end saveOnlineMail
        #endregion private functions
        #endregion internal functions
    }
}
