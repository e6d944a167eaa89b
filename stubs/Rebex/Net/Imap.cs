// Stand-in for Rebex (namespace Rebex.Net, IMAP part): holds only the members this project calls.
// Imap hands each call on to a MailKit ImapClient; messages are addressed by their UID.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using MailKit;
using MailKit.Net.Imap;
using MailKit.Security;
using MimeKit;
using Rebex.Mail;
using Rebex.Mime.Headers;

namespace Rebex.Net
{
    public enum ImapState { Closed, Connected }

    public enum ImapSecurity { Implicit, Explicit }

    public enum ImapAuthentication { ClearText, Plain, Login, CramMD5, DigestMD5, Ntlm }

    [Flags]
    public enum ImapOptions
    {
        None = 0,
        AutoDecodeHeaders = 1,
        AllowFetchAsSeen = 2,
        PeekMessages = 4,
        FastExistsCheck = 8,
        ImapUtf8Support = 16,
    }

    public enum ImapFolderListMode { All, Subscribed }

    public enum ImapFlagAction { Add, Remove }

    [Flags]
    public enum ImapMessageFlags
    {
        None = 0,
        Seen = 1,
        Answered = 2,
        /// <summary>Keywords are set (on a message) or may be set (in a folder's PermanentFlags).</summary>
        Keywords = 4,
        Keyword = Keywords,
    }

    /// <summary>What GetMessageList and GetMessageInfo fetch; the code names some items twice.</summary>
    [Flags]
    public enum ImapListFields
    {
        UniqueId = 1,
        Uid = UniqueId,
        Size = 2,
        MessageSize = Size,
        InternalDate = 4,
        Internaldate = InternalDate,
        Flags = 8,
        Keywords = Flags,
        Envelope = 16,
        Subject = Envelope,
        From = Envelope,
        To = Envelope,
        Date = Envelope,
        /// <summary>The envelope, the size and the structure (whether there are attachments).</summary>
        ShortHeaders = 32,
        Attachments = ShortHeaders,
        /// <summary>The text and HTML bodies.</summary>
        Body = 64,
        Preview = Body,
        UidInfo = UniqueId | Size | InternalDate,
        Default = UidInfo | Flags | Envelope,
        Standard = Default | ShortHeaders | Body,
        All = Standard,
    }

    public class ImapException : Exception
    {
        public ImapException(string message, Exception inner) : base(message, inner) { }
    }

    public class ImapFolder
    {
        internal ImapFolder(IMailFolder folder)
        {
            Name = folder.FullName;
            Delimiter = folder.DirectorySeparator == '\0' ? "" : folder.DirectorySeparator.ToString();
            IsSelectable = (folder.Attributes & (FolderAttributes.NoSelect | FolderAttributes.NonExistent)) == 0;
            CanContainInferiors = (folder.Attributes & FolderAttributes.NoInferiors) == 0;
            PermanentFlags = Imap.ToRebex(folder.PermanentFlags, folder.PermanentKeywords.Count > 0 || (folder.PermanentFlags & MessageFlags.UserDefined) != 0);
            Purpose = (folder.Attributes & FolderAttributes.Inbox) != 0 || folder.FullName.Equals("INBOX", StringComparison.OrdinalIgnoreCase) ? "Inbox"
                : (folder.Attributes & FolderAttributes.Trash) != 0 ? "Trash"
                : (folder.Attributes & FolderAttributes.Sent) != 0 ? "Sent"
                : (folder.Attributes & FolderAttributes.Drafts) != 0 ? "Drafts"
                : (folder.Attributes & FolderAttributes.Junk) != 0 ? "Junk"
                : (folder.Attributes & FolderAttributes.Archive) != 0 ? "Archive" : "";
        }

        public string Name { get; private set; }
        public string Delimiter { get; private set; }
        public bool IsSelectable { get; private set; }
        public bool CanContainInferiors { get; private set; }
        public ImapMessageFlags PermanentFlags { get; private set; }
        /// <summary>The special use of the folder ("Inbox", "Sent", "Drafts", "Trash", "Junk", "Archive"), or "".</summary>
        public string Purpose { get; private set; }
    }

    public class ImapFolderCollection : List<ImapFolder> { }

    public class ImapMessageCollection : List<ImapMessageInfo> { }

    public class ImapMessageSet
    {
        private readonly List<string> uids = new List<string>();
        public ImapMessageSet() { }
        public ImapMessageSet(IEnumerable<string> uniqueIds) { uids.AddRange(uniqueIds); }
        public void Add(string uniqueId) { uids.Add(uniqueId); }
        internal IList<UniqueId> ToUids() { return uids.Select(u => new UniqueId(uint.Parse(u))).ToList(); }
    }

    public class ImapMessageInfo
    {
        private readonly string[] keywords;

        internal ImapMessageInfo(IMessageSummary summary, MailMessage body)
        {
            UniqueId = summary.UniqueId.Id.ToString();
            if (summary.Flags.HasValue) Flags = Imap.ToRebex(summary.Flags.Value, summary.Keywords.Count > 0);
            keywords = summary.Keywords.ToArray();
            if (summary.InternalDate.HasValue) ReceivedDate = new MailDateTime(summary.InternalDate.Value);
            if (summary.Size.HasValue) Length = summary.Size.Value;
            Envelope envelope = summary.Envelope;
            if (envelope != null)
            {
                Subject = envelope.Subject;
                From = new MailAddressCollection(envelope.From);
                To = new MailAddressCollection(envelope.To);
                CC = new MailAddressCollection(envelope.Cc);
                if (envelope.Date.HasValue) Date = new MailDateTime(envelope.Date.Value);
            }
            if (summary.Body != null) HasAttachment = summary.Attachments.Any();
            if (body != null)
            {
                BodyText = body.BodyText;
                BodyHtml = body.BodyHtml;
                HasAttachment = body.Attachments.Count > 0;
            }
        }

        public string UniqueId { get; private set; }
        public ImapMessageFlags Flags { get; private set; }
        public bool IsSeen { get { return (Flags & ImapMessageFlags.Seen) != 0; } }
        public MailDateTime Date { get; private set; }
        public MailDateTime ReceivedDate { get; private set; }
        public long Length { get; private set; }
        public string Subject { get; private set; }
        public MailAddressCollection From { get; private set; }
        public MailAddressCollection To { get; private set; }
        public MailAddressCollection CC { get; private set; }
        public bool HasAttachment { get; private set; }
        public string BodyText { get; private set; } = "";
        public string BodyHtml { get; private set; }
        public bool HasBodyHtml { get { return !string.IsNullOrEmpty(BodyHtml); } }
        public string[] GetKeywords() { return (string[])keywords.Clone(); }
    }

    public class Imap : IDisposable
    {
        private readonly ImapClient client = new ImapClient();
        private IMailFolder current;

        /// <summary>
        /// Options and Encoding are stored but never read in this stub, so flags such as
        /// PeekMessages or AllowFetchAsSeen make no difference here, unlike Rebex, which applies
        /// them when it fetches messages.
        /// </summary>
        public ImapOptions Options { get; set; }
        public Encoding Encoding { get; set; }
        public ImapState State { get { return client.IsConnected ? ImapState.Connected : ImapState.Closed; } }
        public bool IsAuthenticated { get { return client.IsAuthenticated; } }
        public ImapFolder CurrentFolder { get { return current == null || !current.IsOpen ? null : new ImapFolder(current); } }

        private static Exception Wrap(string message, Exception inner) { return new ImapException(message, inner); }

        public void Connect(string serverName, int serverPort)
        {
            Session.Run(() => Session.Connect(client, serverName, serverPort, null, SecureSocketOptions.None), Wrap);
        }

        public void Connect(string serverName, int serverPort, TlsParameters parameters, ImapSecurity security)
        {
            Session.Run(() => Session.Connect(client, serverName, serverPort, parameters,
                security == ImapSecurity.Implicit ? SecureSocketOptions.SslOnConnect : SecureSocketOptions.StartTls), Wrap);
        }

        public ImapAuthentication[] GetSupportedAuthenticationMethods()
        {
            return Session.Methods<ImapAuthentication>(client, (client.Capabilities & ImapCapabilities.LoginDisabled) == 0);
        }

        public void Login(string userName, string password) { Session.Run(() => Session.Login(client, userName, password, null), Wrap); }

        public void Login(string userName, string password, ImapAuthentication method) { Session.Run(() => Session.Login(client, userName, password, method), Wrap); }

        public void Disconnect()
        {
            Session.Run(() => { if (client.IsConnected) client.Disconnect(true); }, Wrap);
            current = null;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing) client.Dispose();
        }

        private IMailFolder Folder(string name) { return client.GetFolder(name); }

        private IMailFolder Selected
        {
            get
            {
                if (current == null || !current.IsOpen) throw new ImapException("No folder is selected.", null);
                return current;
            }
        }

        public void SelectFolder(string folderName)
        {
            Session.Run(() =>
            {
                IMailFolder folder = Folder(folderName);
                folder.Open(FolderAccess.ReadWrite);
                current = folder;
            }, Wrap);
        }

        public bool FolderExists(string folderName)
        {
            return Session.Run(() =>
            {
                try { return Folder(folderName).Exists; }
                catch (FolderNotFoundException) { return false; }
            }, Wrap);
        }

        public ImapFolder GetFolderInfo(string folderName) { return Session.Run(() => new ImapFolder(Folder(folderName)), Wrap); }

        /// <summary>The folders below path ("" for the top); with recursive, all levels below it.</summary>
        public ImapFolderCollection GetFolderList(string path, ImapFolderListMode mode, bool recursive)
        {
            return Session.Run(() =>
            {
                bool subscribed = mode == ImapFolderListMode.Subscribed;
                var result = new ImapFolderCollection();
                IMailFolder root = string.IsNullOrEmpty(path) ? client.GetFolder(client.PersonalNamespaces[0]) : Folder(path);
                if (recursive && string.IsNullOrEmpty(path))
                    result.AddRange(client.GetFolders(client.PersonalNamespaces[0], subscribed).Select(f => new ImapFolder(f)));
                else
                    AddFolders(result, root, subscribed, recursive);
                return result;
            }, Wrap);
        }

        private static void AddFolders(ImapFolderCollection result, IMailFolder parent, bool subscribed, bool recursive)
        {
            foreach (IMailFolder folder in parent.GetSubfolders(subscribed))
            {
                result.Add(new ImapFolder(folder));
                if (recursive) AddFolders(result, folder, subscribed, true);
            }
        }

        public void CreateFolder(string folderName)
        {
            Session.Run(() =>
            {
                FolderNamespace ns = client.PersonalNamespaces[0];
                int cut = ns.DirectorySeparator == '\0' ? -1 : folderName.LastIndexOf(ns.DirectorySeparator);
                IMailFolder parent = cut < 0 ? client.GetFolder(ns) : Folder(folderName.Substring(0, cut));
                parent.Create(folderName.Substring(cut + 1), true);
            }, Wrap);
        }

        public void DeleteFolder(string folderName)
        {
            Session.Run(() =>
            {
                IMailFolder folder = Folder(folderName);
                if (current != null && current.FullName == folder.FullName) current = null;
                folder.Delete();
            }, Wrap);
        }

        public void RenameFolder(string oldFolderName, string newFolderName)
        {
            Session.Run(() =>
            {
                FolderNamespace ns = client.PersonalNamespaces[0];
                int cut = ns.DirectorySeparator == '\0' ? -1 : newFolderName.LastIndexOf(ns.DirectorySeparator);
                IMailFolder parent = cut < 0 ? client.GetFolder(ns) : Folder(newFolderName.Substring(0, cut));
                Folder(oldFolderName).Rename(parent, newFolderName.Substring(cut + 1));
            }, Wrap);
        }

        public ImapMessageCollection GetMessageList(ImapListFields fields) { return List(null, fields); }

        public ImapMessageCollection GetMessageList(ImapMessageSet set, ImapListFields fields) { return List(set.ToUids(), fields); }

        public ImapMessageInfo GetMessageInfo(string uniqueId, ImapListFields fields)
        {
            ImapMessageCollection list = List(new ImapMessageSet(new[] { uniqueId }).ToUids(), fields);
            if (list.Count == 0) throw new ImapException("No message with UID " + uniqueId + ".", null);
            return list[0];
        }

        private ImapMessageCollection List(IList<UniqueId> uids, ImapListFields fields)
        {
            return Session.Run(() =>
            {
                var result = new ImapMessageCollection();
                IMailFolder folder = Selected;
                if (uids == null ? folder.Count == 0 : uids.Count == 0) return result;
                MessageSummaryItems items = MessageSummaryItems.UniqueId;
                if ((fields & (ImapListFields.Size | ImapListFields.ShortHeaders)) != 0) items |= MessageSummaryItems.Size;
                if ((fields & ImapListFields.InternalDate) != 0) items |= MessageSummaryItems.InternalDate;
                if ((fields & ImapListFields.Flags) != 0) items |= MessageSummaryItems.Flags;
                if ((fields & (ImapListFields.Envelope | ImapListFields.ShortHeaders)) != 0) items |= MessageSummaryItems.Envelope;
                if ((fields & ImapListFields.ShortHeaders) != 0) items |= MessageSummaryItems.BodyStructure;
                var request = new FetchRequest(items);
                IList<IMessageSummary> summaries = uids == null ? folder.Fetch(0, -1, request) : folder.Fetch(uids, request);
                foreach (IMessageSummary summary in summaries.OrderBy(s => s.Index))
                {
                    MailMessage body = null;
                    if ((fields & ImapListFields.Body) != 0)
                    {
                        body = new MailMessage();
                        body.Load(folder.GetMessage(summary.UniqueId));
                    }
                    result.Add(new ImapMessageInfo(summary, body));
                }
                return result;
            }, Wrap);
        }

        public MailMessage GetMailMessage(string uniqueId)
        {
            return Session.Run(() =>
            {
                var message = new MailMessage();
                message.Load(Selected.GetMessage(Uid(uniqueId)));
                return message;
            }, Wrap);
        }

        public void GetMessage(string uniqueId, string filePath)
        {
            Session.Run(() => Selected.GetMessage(Uid(uniqueId)).WriteTo(filePath), Wrap);
        }

        private static UniqueId Uid(string uniqueId) { return new UniqueId(uint.Parse(uniqueId)); }

        public void SetMessageFlags(string uniqueId, ImapFlagAction action, ImapMessageFlags flags) { SetMessageFlags(new ImapMessageSet(new[] { uniqueId }), action, flags, null); }

        public void SetMessageFlags(string uniqueId, ImapFlagAction action, ImapMessageFlags flags, string[] keywords) { SetMessageFlags(new ImapMessageSet(new[] { uniqueId }), action, flags, keywords); }

        public void SetMessageFlags(ImapMessageSet set, ImapFlagAction action, ImapMessageFlags flags) { SetMessageFlags(set, action, flags, null); }

        public void SetMessageFlags(ImapMessageSet set, ImapFlagAction action, ImapMessageFlags flags, string[] keywords)
        {
            Store(set.ToUids(), action == ImapFlagAction.Add ? StoreAction.Add : StoreAction.Remove, ToMailKit(flags), keywords);
        }

        private void Store(IList<UniqueId> uids, StoreAction action, MessageFlags flags, IEnumerable<string> keywords)
        {
            Session.Run(() =>
            {
                if (uids.Count == 0) return;
                var request = new StoreFlagsRequest(action, flags) { Silent = true };
                if (keywords != null) foreach (string keyword in keywords) request.Keywords.Add(keyword);
                Selected.Store(uids, request);
            }, Wrap);
        }

        public void CopyMessage(ImapMessageSet set, string targetFolder)
        {
            Session.Run(() => { IList<UniqueId> uids = set.ToUids(); if (uids.Count > 0) Selected.CopyTo(uids, Folder(targetFolder)); }, Wrap);
        }

        /// <summary>Marks the messages as deleted; Purge removes them.</summary>
        public void DeleteMessage(ImapMessageSet set) { Store(set.ToUids(), StoreAction.Add, MessageFlags.Deleted, null); }

        public void Purge() { Session.Run(() => Selected.Expunge(), Wrap); }

        public void StoreMessage(string folderName, MailMessage message, ImapMessageFlags flags)
        {
            Session.Run(() => Folder(folderName).Append(message.ToMimeMessage(), ToMailKit(flags)), Wrap);
        }

        public void StoreMessage(string folderName, string filePath, ImapMessageFlags flags)
        {
            Session.Run(() => Folder(folderName).Append(MimeMessage.Load(filePath), ToMailKit(flags)), Wrap);
        }

        /// <summary>Waits up to timeout ms (IDLE, or one NOOP where the server has no IDLE) for new, removed or
        /// changed messages in the selected folder (INBOX when none is selected); true when there were any.</summary>
        public bool CheckForUpdates(int timeout)
        {
            return Session.Run(() =>
            {
                if (current == null || !current.IsOpen)
                {
                    current = client.Inbox;
                    current.Open(FolderAccess.ReadWrite);
                }
                bool changed = false;
                using (var done = new CancellationTokenSource(timeout))
                {
                    EventHandler<EventArgs> counted = (s, e) => { changed = true; done.Cancel(); };
                    EventHandler<MessageFlagsChangedEventArgs> flagged = (s, e) => { changed = true; done.Cancel(); };
                    EventHandler<MessageEventArgs> expunged = (s, e) => { changed = true; done.Cancel(); };
                    current.CountChanged += counted;
                    current.MessageFlagsChanged += flagged;
                    current.MessageExpunged += expunged;
                    try
                    {
                        if ((client.Capabilities & ImapCapabilities.Idle) != 0) client.Idle(done.Token);
                        else client.NoOp();
                    }
                    finally
                    {
                        current.CountChanged -= counted;
                        current.MessageFlagsChanged -= flagged;
                        current.MessageExpunged -= expunged;
                    }
                }
                return changed;
            }, Wrap);
        }

        internal static ImapMessageFlags ToRebex(MessageFlags flags, bool keywords)
        {
            ImapMessageFlags result = ImapMessageFlags.None;
            if ((flags & MessageFlags.Seen) != 0) result |= ImapMessageFlags.Seen;
            if ((flags & MessageFlags.Answered) != 0) result |= ImapMessageFlags.Answered;
            if (keywords) result |= ImapMessageFlags.Keywords;
            return result;
        }

        private static MessageFlags ToMailKit(ImapMessageFlags flags)
        {
            MessageFlags result = MessageFlags.None;
            if ((flags & ImapMessageFlags.Seen) != 0) result |= MessageFlags.Seen;
            if ((flags & ImapMessageFlags.Answered) != 0) result |= MessageFlags.Answered;
            return result;
        }
    }
}
