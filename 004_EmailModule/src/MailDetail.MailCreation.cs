/*
 * Turns the compose form into saved outgoing messages and builds the quoted text used when
 * replying to or forwarding a message. GetReplyBody and GetFwdBody turn an original message's
 * headers and body into plain text for the editor. prepareHtmlBody writes an original HTML body's
 * inline resources into MailTemp/_files and points the body at those files. CreateMailObject,
 * CreateSerialMails and CreateTestMailObject read the selected account, the editor, the address
 * fields, the attachments list and the ribbon check items. Each of them saves a .eml file under
 * MailDataRoot/<account address>, registers it with Email.Create and raises SentMail or
 * DraftCreated. After an outbox send, storeProposedContacts and createNewContact file recipients
 * who are not registered contacts into the proposed-contacts folder.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using BLL;
using BLL.Trace;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.API.Native;
using EmailModule.EmailDB.BLL;
using EmailModule.Res;
using Rebex.Mail;
using Rebex.Mime.Headers;

namespace EmailModule
{
    public partial class MailDetail : RibbonForm
    {
        #region Form relevant methodes

        /// <summary>
        /// Returns the text of the original message in the "My Letter Feel" style.
        /// </summary>
        /// <param name="original">The original message's body</param>
        private string GetReplyBody(string original, Boolean isHtml, MailMessage msg)
        {
            // Builds the reply quote in three parts: the formatted REPLY_HEADER, a blank line,
            // then every body line prefixed with "> ". For example, body "Hi\nBye" gives a
            // newline, "> Hi" and "> Bye" after the header.
            string orgBody;
            if (isHtml)
            {
                // The result goes into the editor as text, so markup is removed and only readable
                // text is quoted.
                orgBody = Utility.StripHtml(original); // hmtl out otherwise Tags will broke the compose Email
            }
            else
            {
                orgBody = original;
            }

            var sb = new StringBuilder();

            //first answer the question
            sb.AppendLine();

            // "\r\n" is listed before "\n" so Windows line breaks split cleanly without leaving a
            // stray "\r". StringSplitOptions.None keeps empty lines, which come out as bare "> "
            // lines.
            var text = orgBody
                .Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None);
            
            foreach (var s in text)
            {
                sb.Append("> ")
                    .AppendLine(s);
            }

            #region header
            //iterate trough From-Copy
            string headerFrom = "";
            // Addresses are joined with "; " and the trailing "; " is cut off, e.g. two senders
            // give "A <a@x>; B <b@y>". The Count check keeps Remove from getting a negative index
            // on an empty string.
            if (msg.From.Count > 0)
            {
                foreach (MailAddress temp in msg.From)
                {
                    headerFrom = headerFrom + temp.ToString() + "; ";
                }
                headerFrom = headerFrom.Remove(headerFrom.Length - 2, 2);
            }

            //iterate trough To-Copy
            string headerTo = "";
            if (msg.To.Count > 0)
            {
                foreach (MailAddress temp in msg.To)
                {
                    headerTo = headerTo + temp.ToString() + "; ";
                }
                headerTo = headerTo.Remove(headerTo.Length - 2, 2);
            }

            //replace smaller and greater signs
            headerFrom = headerFrom.Replace("<", "[[");
            // Angle brackets are swapped for "[[" and "]]" so that StripHtml at the end does not
            // take "<a@x>" for a tag and drop it. The markers are turned back into brackets after
            // stripping.
            headerFrom = headerFrom.Replace(">", "]]");
            headerTo = headerTo.Replace("<", "[[");
            headerTo = headerTo.Replace(">", "]]");

            string cc = "";
            // With no CC recipients, cc stays empty and fills the CC slot of the header format
            // unchanged. Otherwise it is wrapped by the REPLAY_CC format.
            if (msg.CC.Count > 0)
            {
                cc = "";
                foreach (MailAddress temp in msg.CC)
                {
                    cc = cc + temp.ToString() + "; ";
                }
                cc = cc.Remove(cc.Length - 2, 2);
                cc = cc.Replace("<", "[[");
                cc = cc.Replace(">", "]]");
                cc = string.Format(Strings.REPLAY_CC, cc);
            }
            // The format arguments are in the order From, date and time, To, CC, Subject. The date
            // is the message date in local time as long date and long time, separated by two
            // spaces.
            string replyHeader = string.Format(Strings.REPLY_HEADER,
                            new object[] {
                                    headerFrom, //From
                                    msg.Date.LocalTime.ToLongDateString()+"  "+msg.Date.LocalTime.ToLongTimeString(), //Date+Time
                                    headerTo, //To
                                    cc, //CC  
                                    msg.Subject}); //Subject
            #endregion

            // The whole formatted header is stripped of markup, since the resource format may
            // carry it. Only then are the markers restored, so the address brackets survive.
            string orgHeaderClean = Utility.StripHtml(replyHeader);
            orgHeaderClean = orgHeaderClean.Replace("[[", "<");
            orgHeaderClean = orgHeaderClean.Replace("]]", ">");

            return orgHeaderClean + sb.ToString();
        }

        /// <summary>
        /// Returns the text of the original message in the "My Letter Feel" style.
        /// </summary>
        /// <param name="original">The original message's body</param>
        private string GetFwdBody(string original, Boolean isHtml, MailMessage msg)
        {
            // Builds the forward text the same way as GetReplyBody but with FORWARD_HEADER. The
            // body is appended directly after the header, without "> " prefixes and without a
            // leading blank line.
            string orgBody;
            if (isHtml)
            {
                orgBody = Utility.StripHtml(original);
            }
            else
            {
                orgBody = original;
            }

            #region header

            //iterate trough From-Copy
            string headerFrom = "";
            // Same joining as in the reply: "; " between addresses, trailing separator cut, and
            // the Count check guards Remove on an empty string.
            if (msg.From.Count > 0)
            {
                foreach (MailAddress temp in msg.From)
                {
                    headerFrom = headerFrom + temp.ToString() + "; ";
                }
                headerFrom = headerFrom.Remove(headerFrom.Length - 2, 2);
            }

            //iterate trough To-Copy
            string headerTo = "";
            if (msg.To.Count > 0)
            {
                foreach (MailAddress temp in msg.To)
                {
                    headerTo = headerTo + temp.ToString() + "; ";
                }
                headerTo = headerTo.Remove(headerTo.Length - 2, 2);
            }

            //iterate trough CC-Copy
            string cc = "";
            // CC is joined, bracket-masked and wrapped in REPLAY_CC only when present; otherwise
            // the empty string goes into the header.
            if (msg.CC.Count > 0)
            {
                cc = "";
                foreach (MailAddress temp in msg.CC)
                {
                    cc = cc + temp.ToString() + "; ";
                }
                cc = cc.Remove(cc.Length - 2, 2);
                cc = cc.Replace("<", "[[");
                cc = cc.Replace(">", "]]");
                cc = string.Format(Strings.REPLAY_CC, cc);
            }

            //replace smaller and greater signs
            headerFrom = headerFrom.Replace("<", "[[");
            headerFrom = headerFrom.Replace(">", "]]");
            headerTo = headerTo.Replace("<", "[[");
            headerTo = headerTo.Replace(">", "]]");

            //write the body
            string fwdHeader = string.Format(Strings.FORWARD_HEADER,
                            new object[] {
                                headerFrom, //From
                                msg.Date.LocalTime.ToLongDateString()+"  "+msg.Date.LocalTime.ToLongTimeString(), //Date + Time
                                headerTo,   //To
                                cc,     //CC
                                msg.Subject}); //Subject

            #endregion

            // Markup is stripped from the header first, then "[[" and "]]" become "<" and ">"
            // again so addresses keep their brackets.
            string fwdHeaderClean = Utility.StripHtml(fwdHeader);
            fwdHeaderClean = fwdHeaderClean.Replace("[[", "<");
            fwdHeaderClean = fwdHeaderClean.Replace("]]", ">");

            return fwdHeaderClean + orgBody;
        }
        private string prepareHtmlBody(MailMessage msg)
        {
            //load the mail.htm-file and save all content Ids to embedded resources att msg
            var htmlBody = msg.BodyHtml;
            // Prepares an original HTML body for the editor by saving each inline resource into
            // MailTemp/_files and rewriting references to it. It returns the rewritten HTML and
            // also writes it to MailTemp/newMail.html.
            string mailTempDir = Path.Combine(EmailApp.Instance.MailTemp, "_files");
            if (!Directory.Exists(mailTempDir))
            {
                Directory.CreateDirectory(mailTempDir);
            }
            // Files from an earlier call are deleted first, so only this message's resources sit
            // in the folder; subfolders are left alone.
            string[] files = Directory.GetFiles(mailTempDir);
            foreach (string currFile in files)
            {
                File.Delete(currFile);
            }
            if (msg.Resources.Count > 0)
            {
                foreach (LinkedResource resource in msg.Resources)
                {
                    try
                    {
                        // A resource without a Content-ID cannot be referenced from the body, so
                        // it is not saved.
                        if (resource.ContentId == null)
                        {
                            continue;
                        }
                        //get extension of resource:
                        String mediaType = resource.ContentType.MediaType;
                        // The extension comes from the media type: "image/png" gives idx 3,
                        // Substring gives "/png" and the replace gives ".png", so the file becomes
                        // "<id>.png".
                        int idx = mediaType.IndexOf('/');
                        String ext = mediaType.Substring(idx);
                        ext = ext.Replace('/', '.');
                        //save resource:
                        string saveTo = Path.Combine(mailTempDir, resource.ContentId.Id + ext);
                        // The Content-ID comes from the message itself, so the combined path is
                        // checked to stay inside _files. An id whose path resolves outside the
                        // folder is logged and skipped.
                        if (!IsInsideFolder(mailTempDir, saveTo))
                        {
                            Tracer.Instance.WriteLine("MailDetail_PrepareHtmlBody(): skipped resource with invalid content id " + resource.ContentId.Id);
                            continue;
                        }
                        resource.Save(saveTo);
                        // Every occurrence of the id text in the body gets the extension appended,
                        // so "cid:abc" becomes "cid:abc.png" and, after the cid: rewrite below,
                        // "./_files/abc.png".
                        htmlBody = htmlBody.Replace(resource.ContentId.Id, resource.ContentId.Id + ext);
                    }
                    catch (Exception ex)
                    {
                        // A failure on one resource is only logged; the loop continues with the
                        // rest.
                        Tracer.Instance.WriteLine("MailDetail_PrepareHtmlBody(): " + ex.Message);
                    }
                }
            }
            //save mail.htm for the format as richtext
            string mailTempFile = Path.Combine(EmailApp.Instance.MailTemp, "newMail.html");
            // Script blocks are removed and "cid:" is turned into a relative path. Because
            // newMail.html is written to MailTemp, the parent of _files, those paths point at the
            // files saved above.
            htmlBody = Utility.StripBlock(htmlBody, "script");
            htmlBody = htmlBody.Replace("cid:", "./_files/");
            htmlBody = Utility.stripIncredimalImages(htmlBody);
            // The rewritten body is written as UTF-8, replacing any earlier newMail.html.
            File.WriteAllText(mailTempFile, htmlBody, System.Text.Encoding.UTF8);
            return htmlBody;
        }

        private static bool IsInsideFolder(string folder, string path)
        {
            // The folder is made absolute and given exactly one trailing separator. This way
            // "C:\t\_files" does not also match a sibling such as "C:\t\_files2\x".
            string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // GetFullPath resolves ".." segments before the prefix test. The comparison ignores
            // case, as Windows file names do.
            return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        private void PasteHtmlTextAtCurrentPosition(string sHtmlText)
        {
            // The text is passed to InsertRtfText, so it is inserted at the caret as RTF content.
            DocumentPosition pos = richEditControl1.Document.CaretPosition;

            richEditControl1.Document.InsertRtfText(pos, sHtmlText);
        }

        private void PasteTextAtCurrentPosition(string sText, DocumentPosition p)
        {
            // Inserts three line breaks at p, then the text as RTF. If either insertion throws,
            // for example on text that is not RTF, the catch repeats the line breaks and inserts
            // the text as plain text.
            try
            {
                richEditControl1.Document.InsertText(p, "\n\n\n");
                richEditControl1.Document.InsertRtfText(p, sText);
            }
            catch
            {
                richEditControl1.Document.InsertText(p, "\n\n\n");
                richEditControl1.Document.InsertText(p, sText);
            }
        }
        #endregion

        #region Attachment management

        private void AttachFile(String path)
        {
            // FromPath returning null means nothing is added. The attachments list is what all
            // three creation methods attach.
            AttachedFile att = AttachedFile.FromPath(path);
            if (att == null)
            {
                return;
            }
            this.attachments.Add(att);
        }

        private void RemoveAttachment(AttachedFile att)
        {
            // A null selection is ignored so callers can pass the current selection unchecked.
            if (att == null)
            {
                return;
            }
            this.attachments.Remove(att);
        }

        private void OpenSelectedAttachment(AttachedFile att)
        {
            // Opens the file's path with its default shell handler; any failure is only logged.
            try
            {
                if (att != null)
                {
                    System.Diagnostics.Process.Start(att.Path);
                }
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("MailDetail_OpenSelectedAttachment(): " + ex.ToString());
            }
        }

        #endregion

        /// <summary>
        /// Creates a new MailMessage object and saves it in the Outbox- or Draft-Folder as a file.
        /// The email object is created and send back within the event args ot the "Mail Created"-event..
        /// </summary>
        private void CreateMailObject(CreationType creationType)
        {
            // Without a selected account, nothing is saved and no event is raised.
            MailAccount acc = comboBoxEditAccounts.SelectedItem as MailAccount;

            if (acc == null)
            {
                return;
            }

            string saveFilePath, msgId;

            //create Message:
            MailMessage msg = new MailMessage();
            // The plain-text body is always set from the editor. The HTML body and its resources
            // are added only when the HTML toggle is checked, so an HTML message carries both.
            msg.BodyText = richEditControl1.Document.GetText(richEditControl1.Document.Range);
            if (barCheckItemHtml.Checked == true)
            {
                //save Temp
                string mailTempFile = Path.Combine(EmailApp.Instance.MailTemp, "mail.htm");
                MailDetail.UriProvider uriProvider = new MailDetail.UriProvider(Path.GetDirectoryName(mailTempFile));
                richEditControl1.SaveDocument(mailTempFile, DevExpress.XtraRichEdit.DocumentFormat.Html);
                string orgBody = richEditControl1.Document.GetHtmlText(richEditControl1.Document.Range, uriProvider);
                orgBody = Utility.stripMetaTag(orgBody);
                // Linked resources are collected from the exported HTML after meta-tag stripping.
                // The body itself is first rewritten by createCidUris.
                msg.BodyHtml = createCidUris(orgBody);
                LinkedResourceCollection orgResources = getLinkedRes(orgBody);
                foreach (LinkedResource resource in orgResources)
                {
                    msg.Resources.Add(resource);
                }
            }
            // The sender is always the selected account's address and owner name; the read-receipt
            // headers below use this first From entry.
            msg.From.Add(new MailAddress(acc.MailAddress, acc.OwnerName));
            msg.Subject = textEditSubject.Text;
            // Each To, CC and Bcc entry is trimmed of BadCharsInMailAddressesToTrim before a
            // MailAddress is built from it.
            foreach (string t in emailAddressEditTo.Addresses)
            {
                msg.To.Add(new MailAddress(t.Trim(Utility.BadCharsInMailAddressesToTrim)));
            }
            foreach (string c in emailAddressEditCC.Addresses)
            {
                msg.CC.Add(new MailAddress(c.Trim(Utility.BadCharsInMailAddressesToTrim)));
            }
            foreach (string b in emailAddressEditBCC.Addresses)
            {
                msg.Bcc.Add(new MailAddress(b.Trim(Utility.BadCharsInMailAddressesToTrim)));
            }

            //add attachments
            foreach (AttachedFile att in attachments)
            {
                // Disk attachments are copied into MailTemp under their file name, overwriting a
                // same-named copy, and attached from there. Other sources attach
                // TemplateAttachement as-is.
                if (att.FileSource == AttachedFile.FileSources.Disk)
                {
                    string dest = Path.Combine(EmailApp.Instance.MailTemp, att.FileName);
                    File.Copy(att.Path, dest, true);
                    msg.Attachments.Add(new Rebex.Mail.Attachment(dest));
                }
                else
                {
                    msg.Attachments.Add(att.TemplateAttachement);
                }
            }
            //add read receipts:
            if (acc.RequestReadReceipt || barCheckRead.Checked == true)
            {
                // Both receipt headers point at the account's address. They are requested when the
                // account asks for receipts by default or the read toggle is checked.
                msg.Headers.Add("Return-Receipt-To", msg.From[0].Address);
                msg.Headers.Add("Disposition-Notification-To", msg.From[0].Address);
            }

            //request notifications:
            if (barCheckDelivery.Checked == true)
            {
                // A custom header with value "true" is added only when the delivery toggle is
                // checked.
                msg.Headers.Add("Gartarel-DeliveryNotification", "true");
            }

            //save message file; 0 = outbox; 1 = draft
            MailFolder directory = creationType == CreationType.Outbox ? DataHandling.getOutboxFolder() : DataHandling.getDraftFolder();
            // The file goes to MailDataRoot/<account address>/<AccountId>_<guid>.eml; for account
            // 7 the name starts with "7_". The GUID gives each save a new name.
            saveFilePath = Path.Combine(EmailApp.Instance.MailDataRoot, acc.MailAddress);
            msgId = string.Format("{0}_{1}.eml", acc.AccountId, Guid.NewGuid());
            saveFilePath = Path.Combine(saveFilePath, msgId);
            // The message is written to disk before the database record is made, because
            // ReadFromfile reads this saved file.
            msg.Save(saveFilePath);

            // create Email and save to database!
            Email email = new Email();
            // The record is tied to the account and the chosen Outbox or Draft folder. It is
            // marked read because it was written locally.
            email.ReadFromfile(saveFilePath, msgId, acc.AccountId, directory.FolderID);
            email.Unread = false;

            // The new record id is only used for the DraftCreated event.
            int mailId = email.Create(EmailApp.Instance.DataAccess, false);

            // Clearing the flag after the save marks the form's content as stored.
            unsafedChanges = false;

            //raise Events for outbox/draft:
            if (creationType == CreationType.Outbox)
            {
                // Replies and forwards pass the original mail's EmailId in SentMailEventArgs;
                // other actions pass -1.
                if (this.currentAction == Actions.Reply || this.currentAction == Actions.Forward || this.currentAction == Actions.ReplyAll)
                {
                    if (SentMail != null)
                    {
                        SentMail(this, new SentMailEventArgs(this.currentAction, this.originalMail.EmailId, acc.IsImap));
                    }
                }
                else
                {
                    if (SentMail != null)
                        SentMail(this, new SentMailEventArgs(this.currentAction, -1, acc.IsImap));
                }
                // Proposed contacts are recorded only for outbox sends, not for drafts.
                storeProposedContacts(msg);
            }
            else
            {
                // The draft path raises DraftCreated with the database id returned by Create.
                if (DraftCreated != null)
                    DraftCreated(this, new IntDataEventArgs(mailId));
            }
        }

        /// <summary>
        /// Used for "Serial Mails" - create multiple isntances of MailMessage objects, each one with a
        /// address from "to" and inserts the appropriate FirstName + Lastname
        /// Sends all messages right after creation
        /// </summary>
        private void CreateSerialMails()
        {
            // Sends one outbox message per entry in Contacts, filling merge fields from each
            // contact. The editor text and HTML are read once, before the loop.
            MailAccount acc = comboBoxEditAccounts.SelectedItem as MailAccount;
            if (acc == null)
            {
                return;
            }

            string mailBody = richEditControl1.Document.GetText(richEditControl1.Document.Range);

            // Here the HTML export runs whether or not the HTML toggle is checked; its result is
            // used only when the toggle is on.
            string mailTempFile = Path.Combine(EmailApp.Instance.MailTemp, "mail.htm");
            MailDetail.UriProvider uriProvider = new MailDetail.UriProvider(Path.GetDirectoryName(mailTempFile));
            richEditControl1.SaveDocument(mailTempFile, DevExpress.XtraRichEdit.DocumentFormat.Html);
            string orgHtmlBody = richEditControl1.Document.GetHtmlText(richEditControl1.Document.Range, uriProvider);
            // Resources are collected from the raw export before meta stripping and cid rewriting.
            // The same LinkedResource objects are added to every message.
            LinkedResourceCollection orgResources = getLinkedRes(orgHtmlBody);
            orgHtmlBody = Utility.stripMetaTag(orgHtmlBody);
            orgHtmlBody = createCidUris(orgHtmlBody);
            List<FolderContactItem> l = Contacts;
            foreach (FolderContactItem contact in l)
            {
                //create messages for each recipient:
                string saveFilePath, msgId;
                // Each contact gets its own MailMessage. Merge fields are filled separately in the
                // text body and in the HTML body.
                MailMessage msg = new MailMessage();

                //write body
                msg.BodyText = Utility.insertMergeFieldValues(mailBody, contact);

                //write html-body
                if (barCheckItemHtml.Checked == true)
                {
                    msg.BodyHtml = Utility.insertMergeFieldValues(orgHtmlBody, contact);
                    foreach (LinkedResource resource in orgResources)
                    {
                        msg.Resources.Add(resource);
                    }
                }
                msg.From.Add(new MailAddress(acc.MailAddress, acc.OwnerName));
                msg.Subject = textEditSubject.Text;
                // Only Email1Address is used. A contact without one is skipped.
                if (string.IsNullOrWhiteSpace(contact.Email1Address))
                {
                    continue;
                }
                // The contact's address is trimmed like the form's address fields and becomes the
                // only To recipient.
                msg.To.Add(new MailAddress(contact.Email1Address.Trim(Utility.BadCharsInMailAddressesToTrim)));

                //add attachments
                foreach (AttachedFile att in attachments)
                {
                    // Disk attachments are copied again for every contact, overwriting the same
                    // file in MailTemp each time.
                    if (att.FileSource == AttachedFile.FileSources.Disk)
                    {
                        string dest = Path.Combine(EmailApp.Instance.MailTemp, att.FileName);
                        File.Copy(att.Path, dest, true);
                        msg.Attachments.Add(new Rebex.Mail.Attachment(dest));
                    }
                    else
                    {
                        msg.Attachments.Add(att.TemplateAttachement);
                    }
                }
                //add read receipts:
                if (acc.RequestReadReceipt || barCheckRead.Checked == true)
                {
                    msg.Headers.Add("Return-Receipt-To", msg.From[0].Address);
                    msg.Headers.Add("Disposition-Notification-To", msg.From[0].Address);
                }

                //request notifications:
                if (barCheckDelivery.Checked == true)
                {
                    msg.Headers.Add("Gartarel-DeliveryNotification", "true");
                }

                // Serial mails always go to the outbox, with the same file naming as
                // CreateMailObject.
                MailFolder directory = DataHandling.getOutboxFolder();
                saveFilePath = Path.Combine(EmailApp.Instance.MailDataRoot, acc.MailAddress);
                msgId = string.Format("{0}_{1}.eml", acc.AccountId, Guid.NewGuid());
                saveFilePath = Path.Combine(saveFilePath, msgId);
                msg.Save(saveFilePath);

                //create Email
                Email email = new Email();
                email.ReadFromfile(saveFilePath, msgId, acc.AccountId, directory.FolderID);
                // Every message gets its own record and its own SentMail event with NewMail and
                // -1. Unlike CreateMailObject, no proposed contacts are stored here.
                email.Create(EmailApp.Instance.DataAccess, false);

                //raise MailCreated-Event:
                if (SentMail != null)
                    SentMail(this, new SentMailEventArgs(Actions.NewMail, -1, acc.IsImap));
            }
        }

        /// <summary>
        /// Creates a test message with the data inside, send it to one address.
        /// </summary>
        private void CreateTestMailObject(FolderContactItem contact, string testAddress)
        {
            // Builds a single outbox message to testAddress, with merge fields filled from the
            // given contact, so the merged result can be checked before a serial send.
            MailAccount acc = comboBoxEditAccounts.SelectedItem as MailAccount;
            if (acc == null)
            {
                return;
            }

            string saveFilePath, msgId;
            MailMessage msg = new MailMessage();

            // Merge values come from contact, but the only recipient is testAddress.
            string mailBody = richEditControl1.Document.GetText(richEditControl1.Document.Range);
            msg.BodyText = Utility.insertMergeFieldValues(mailBody, contact);
            if (barCheckItemHtml.Checked == true)
            {
                string mailTempFile = Path.Combine(EmailApp.Instance.MailTemp, "mail.htm");
                MailDetail.UriProvider uriProvider = new MailDetail.UriProvider(Path.GetDirectoryName(mailTempFile));
                // Same HTML export and resource handling as CreateSerialMails, only done when the
                // HTML toggle is checked.
                richEditControl1.SaveDocument(mailTempFile, DevExpress.XtraRichEdit.DocumentFormat.Html);
                string orgHtml = richEditControl1.Document.GetHtmlText(richEditControl1.Document.Range, uriProvider);
                LinkedResourceCollection orgResources = getLinkedRes(orgHtml);
                orgHtml = Utility.stripMetaTag(orgHtml);
                orgHtml = createCidUris(orgHtml);
                msg.BodyHtml = Utility.insertMergeFieldValues(orgHtml, contact);
                foreach (LinkedResource resource in orgResources)
                {
                    msg.Resources.Add(resource);
                }
            }
            msg.From.Add(new MailAddress(acc.MailAddress, acc.OwnerName));
            msg.Subject = textEditSubject.Text;
            msg.To.Add(new MailAddress(testAddress.Trim(Utility.BadCharsInMailAddressesToTrim)));

            // Attachments, read receipts and the delivery header follow the same rules as the
            // other creation methods.
            foreach (AttachedFile att in attachments)
            {
                if (att.FileSource == AttachedFile.FileSources.Disk)
                {
                    string dest = Path.Combine(EmailApp.Instance.MailTemp, att.FileName);
                    File.Copy(att.Path, dest, true);
                    msg.Attachments.Add(new Rebex.Mail.Attachment(dest));
                }
                else
                {
                    msg.Attachments.Add(att.TemplateAttachement);
                }
            }
            //add read receipts:
            if (acc.RequestReadReceipt || barCheckRead.Checked == true)
            {
                msg.Headers.Add("Return-Receipt-To", msg.From[0].Address);
                msg.Headers.Add("Disposition-Notification-To", msg.From[0].Address);
            }

            //request notifications:
            if (barCheckDelivery.Checked == true)
            {
                msg.Headers.Add("Gartarel-DeliveryNotification", "true");
            }

            // The test message is saved to the outbox and recorded like a real send.
            MailFolder directory = DataHandling.getOutboxFolder();
            saveFilePath = Path.Combine(EmailApp.Instance.MailDataRoot, acc.MailAddress);
            msgId = string.Format("{0}_{1}.eml", acc.AccountId, Guid.NewGuid());
            saveFilePath = Path.Combine(saveFilePath, msgId);
            msg.Save(saveFilePath);

            //create Email
            Email email = new Email();
            email.ReadFromfile(saveFilePath, msgId, acc.AccountId, directory.FolderID);
            email.Create(EmailApp.Instance.DataAccess, false);

            //raise MailCreated-Event:
            if (SentMail != null)
                SentMail(this, new SentMailEventArgs(Actions.NewMail, -1, acc.IsImap));
        }

        private void storeProposedContacts(MailMessage msg)
        {
            List<string> addressList = new List<string>();

            string address;
            //first add all addresses to a list:
            foreach (MailAddress a in msg.To)
            {
                address = a.Address.Trim().ToLower();
                if (addressList.FindIndex(o => o == address) < 0)
                {
                    addressList.Add(address);
                }
            }
            foreach (MailAddress a in msg.CC)
            {
                address = a.Address.Trim().ToLower();
                if (addressList.FindIndex(o => o == address) < 0)
                {
                    addressList.Add(address);
                }
            }
            foreach (MailAddress a in msg.Bcc)
            {
                address = a.Address.Trim().ToLower();
                if (addressList.FindIndex(o => o == address) < 0)
                {
                    addressList.Add(address);
                }
            }
            //remove register contacts
            ContactFolder proposedFolders = EmailApp.Instance.GetProposedContactsFolder();
            var registeredContacts = App.Instance.GetContactsReadable();
            foreach (var cont in registeredContacts)
            {
                // Remove matches the stored Email1Address exactly and removes its single list
                // entry if present.
                addressList.Remove(cont.Email1Address);
            }
            //Register unregistered recipients, if they`re in the addresslist
            foreach (MailAddress c in msg.To)
            {
                // This pass walks the recipients again instead of the list, so each MailAddress's
                // display name is available to createNewContact.
                address = c.Address.Trim().ToLower();
                if (addressList.FindIndex(o => o == address) >= 0)
                {
                    createNewContact(address, proposedFolders, c);
                }
            }
            foreach (MailAddress c in msg.CC)
            {
                address = c.Address.Trim().ToLower();
                if (addressList.FindIndex(o => o == address) >= 0)
                {
                    createNewContact(address, proposedFolders, c);
                }
            }
            foreach (MailAddress c in msg.Bcc)
            {
                address = c.Address.Trim().ToLower();
                if (addressList.FindIndex(o => o == address) >= 0)
                {
                    createNewContact(address, proposedFolders, c);
                }
            }
            // The EmailContacts collection is reloaded after the contacts are registered.
            EmailApp.Instance.EmailContacts.Reload();
        }

        private void createNewContact(string address, ContactFolder proposedFolders, MailAddress receiver)
        {
            // The new contact stores the lowercased address. First and last name come from the
            // display name when one is present.
            FolderContactItem newContact = ObjectFactory.CreateFolderContactItem();
            newContact.Email1Address = address;
            if (!string.IsNullOrEmpty(receiver.DisplayName))
            {
                // Exactly two space-separated words give first and last name: "First Last" yields
                // Firstname "First" and Lastname "Last".
                var recList = receiver.DisplayName.Split(new char[] { ' ' });
                if (recList.Length == 2)
                {
                    newContact.Firstname = recList[0];
                    newContact.Lastname = recList[1];
                }
                // A comma is read as "Last, First" and overrides the space rule. "Last, First"
                // splits on space into "Last," and "First" first, then on comma into Lastname
                // "Last" and Firstname " First" with its leading space kept.
                recList = receiver.DisplayName.Split(new char[] { ',' });
                if (recList.Length >= 2)
                {
                    newContact.Firstname = recList[1];
                    newContact.Lastname = recList[0];
                }
            }

            // The contact is added and then put into the proposed folder on a background task, in
            // that order. This method returns before either step finishes, and exceptions inside
            // the task are not observed here.
            Task.Factory.StartNew(() =>
            {
                BLL.App.Instance.AddContact(newContact).Wait();
                BLL.App.Instance.AddContactToFolder(newContact, proposedFolders).Wait();
            });
        }

        #region Private Methods

        private void MailDetail_Shown(object sender, EventArgs e)
        {
            // For a new merged mail, the Mail Merge ribbon page is selected and the contact picker
            // opens for the To field.
            if (this.isNewMergedMail == true)
            {
                this.ribbonControl1.SelectedPage = this.ribbonPageMailMerge;
                OpenContactPicker(simpleButtonTo, true);
            }
            // initialising is cleared only once the form has been shown.
            initialising = false;
        }

        private void fillSignaturesMenu()
        {
            // Existing links are cleared first, so calling this again does not duplicate entries.
            this.popupMenuSignatures.ItemLinks.Clear();
            var signatures = DataHandling.getSignatures();
            foreach (var s in signatures)
            {
                BarButtonItem bi = new BarButtonItem(ribbonControl1.Manager, s.Name);
                // The SignatureId stored in Tag is read back in bbiAddSignature_ItemPress.
                bi.Tag = s.SignatureId;
                bi.ItemPress += new ItemClickEventHandler(bbiAddSignature_ItemPress);
                this.popupMenuSignatures.ItemLinks.Add(bi);
            }
        }

        private void bbiAddSignature_ItemPress(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // The Tag is unboxed as int and passed to changeSignature with -1 as the first
                // argument. Any exception is logged rather than shown.
                var sigId = (int)e.Item.Tag;
                changeSignature(-1, sigId);
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmailModule::MailDetail::AddSignature_ItemClick::EX: " + ex.ToString());
            }
        }

        #endregion
    }

}
