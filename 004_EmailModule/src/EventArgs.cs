/*
 * Passes data from the senders of the mail module's events and background work to the handlers
 * that read it. Each class is a small holder that is filled through its constructor and then read.
 * The IMAP worker argument pairs one account with the folders to process, and the email and
 * message arguments carry the selected mail and how it should be shown. The progress and finish
 * arguments report counts and ids per account. No class checks its input, so null, empty or zero
 * values reach the handler exactly as they were given.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using EmailModule.EmailDB.BLL;
using BLL.Trace;
using Rebex;
using Rebex.Net;
using Rebex.Mime;
using Rebex.IO;
using BLL;

namespace EmailModule
{
    #region ImapWorkerArgu
    /// <summary>
    /// Bundles the account and the folder list handed to an IMAP worker; both are read-only after
    /// construction.
    /// </summary>
    internal class ImapWorkerArgu
    {
        private List<MailFolder> folders;
        private EmailDB.BLL.MailAccount account;

        /// <summary>
        /// Keeps the caller's list reference itself, so later changes the caller makes to that list
        /// show up through Folders.
        /// </summary>
        public ImapWorkerArgu(EmailDB.BLL.MailAccount acc, List<MailFolder> folders)
        {
            this.folders = folders;
            this.account = acc;
        }
        public EmailDB.BLL.MailAccount Account
        {
            get { return account; }
        }
        public List<MailFolder> Folders
        {
            get { return folders; }
        }
    }
    #endregion

    #region EmailEventArgs
    /// <summary>
    /// Hands a selected Email to handlers together with the MailDetail mode in which it should be
    /// shown.
    /// </summary>
    public class EmailEventArgs : EventArgs
    {
        private Email originalEmail;
        private MailDetail.Actions action;

        /// <summary>
        /// EventArgs with the selected email
        /// </summary>
        /// <param name="email">Email to show</param>
        public EmailEventArgs(Email email) : base()
        {
            // With this constructor the action field keeps the zero value of MailDetail.Actions,
            // so Action returns that member.
            this.originalEmail = email;
        }
        /// <summary>
        /// EventArgs with the selected email and the mode, in which the email should be shown
        /// </summary>
        /// <param name="email">Email to show</param>
        /// <param name="action">Mode, in which the email should be shown</param>
        public EmailEventArgs(Email email, MailDetail.Actions action)
            : base()
        {
            this.originalEmail = email;
            this.action = action;
        }
        public MailDetail.Actions Action
        {
            get { return this.action; }
        }
        public Email OriginalEmail
        {
            get { return this.originalEmail; }
        }
    }
    #endregion

    #region MailMessageEventArgs
    /// <summary>
    /// Wraps a Rebex MailMessage. Neither constructor sets EmailId or FolderId, so they read 0
    /// until the sender or a handler assigns them.
    /// </summary>
    public class MailMessageEventArgs : EventArgs
    {
        public bool WaitForAttachments { get; set; }
        public Rebex.Mail.MailMessage Msg { get; set; }
        public int EmailId { get; set; }
        public int FolderId { get; set; }
        /// <summary>
        /// WaitForAttachments stays false here; only the two-argument constructor or the setter
        /// changes it.
        /// </summary>
        public MailMessageEventArgs(Rebex.Mail.MailMessage msg)
            : base()
        {
            Msg = msg;
        }
        public MailMessageEventArgs(Rebex.Mail.MailMessage msg, bool wait)
            : base()
        {
            Msg = msg;
            WaitForAttachments = wait;
        }
    }
    #endregion

    #region SentMailEventArgs
    /// <summary>
    /// Reports a sent mail: the action that produced it, the id of the original mail it relates to,
    /// and whether the account is IMAP.
    /// </summary>
    public class SentMailEventArgs : EventArgs
    {
        public bool IsImap { get; set; }
        public int OriginalMailId { get; set; }
        public MailDetail.Actions Action { get; set; }
        public SentMailEventArgs(MailDetail.Actions action, int orgMailId, bool isImap)
        {
            Action = action;
            OriginalMailId = orgMailId;
            IsImap = isImap;
        }
    }
    #endregion

    #region IntDataEventArgs
    public class IntDataEventArgs : EventArgs
    {
        public int IntData { get; set; }
        /// <summary>
        /// EventArgs with storage for an integer
        /// </summary>
        /// <param name="intData">Value, that should be stored</param>
        public IntDataEventArgs(int intData)
            : base()
        {
            IntData = intData;
        }

    }
    #endregion

    #region MenuLayoutChangedArgs

    /// <summary>
    /// Tells listeners whether the current folder is the trash folder and whether the account is
    /// IMAP; both flags stay settable after construction.
    /// </summary>
    public class MenuLayoutChangedArgs : EventArgs
    {

        #region properties

        public bool IsTrashFolder { get; set; }
        public bool IsImap { get; set; }

        #endregion

        #region constructors

        /// <summary>
        /// EventArgs with the informatino, if the current folder is the trash folder
        /// </summary>
        /// <param name="isTrashFolder">Is the current folder the trash folder</param>
        public MenuLayoutChangedArgs(bool isTrashFolder, bool isImap)
            : base()
        {
            IsTrashFolder = isTrashFolder;
            IsImap = isImap;
        }

        #endregion

    }
    #endregion

    #region ImapMailsReceivedArgs

    /// <summary>
    /// Progress report for IMAP receiving: Current out of Total, a status text, and the account and
    /// folder being worked on. Actions is a plain int with no enum behind it here.
    /// </summary>
    public class ImapMailsReceivedArgs : EventArgs
    {

        #region properties

        public int Total { get; set; }
        public int Current { get; set; }
        public int AccountId { get; set; }
        public string StatusText { get; set; }
        public int CurrentFolderId { get; set; }
        public int Actions { get; set; }

        #endregion

        #region constructors

        /// <summary>
        /// The parameter order differs from the property order, because status comes before
        /// accountId and folderId. For example, new ImapMailsReceivedArgs(10, 3, "text", 7, 12, 0)
        /// yields Total 10, Current 3, AccountId 7 and CurrentFolderId 12.
        /// </summary>
        public ImapMailsReceivedArgs(int total, int current, string status, int accountId, int folderId, int actions)
        {
            this.Total = total;
            this.Current = current;
            this.AccountId = accountId;
            this.StatusText = status;
            this.CurrentFolderId = folderId;
            this.Actions = actions;
        }

        #endregion

    }
    #endregion

    #region IntStringDataEventArgs

    public class IntStringDataEventArgs : EventArgs
    {

        #region properties

        public int IntData { get; set; }
        public string StringData { get; set; }

        #endregion

        #region constructors

        /// <summary>
        /// EventArgs with storage for an interger and a string
        /// </summary>
        /// <param name="intData">Integer to be stored</param>
        /// <param name="stringData">String to be stored</param>
        public IntStringDataEventArgs(int intData, string stringData)
        {
            IntData = intData;
            StringData = stringData;
        }

        #endregion

    }
    #endregion

    #region AccountFinishedEventArgs

    /// <summary>
    /// Signals that receiving for one account has ended, with its new mail count and inbox folder
    /// id. The property names are lower-case, unlike the other classes here.
    /// </summary>
    public class AccountFinishedEventArgs : EventArgs
    {

        #region properties

        public int accountId { get; set; }
        public int inboxFolderId { get; set; }
        public int newMailCount { get; set; }
        public bool isImap { get; set; }
        public bool reallyFinished { get; set; }

        #endregion

        #region constructors

        /// <summary>
        /// inboxId comes last but is stored in inboxFolderId, and newMailCount comes second, before
        /// the two flags, so check argument positions when calling.
        /// </summary>
        public AccountFinishedEventArgs(int accountId, int newMailCount, bool isImap, bool reallyFinished, int inboxId)
        {
            this.accountId = accountId;
            this.newMailCount = newMailCount;
            this.isImap = isImap;
            this.reallyFinished = reallyFinished;
            this.inboxFolderId = inboxId;
        }

        #endregion

    }
    #endregion

    #region MergeFieldInsertedEventArgs

    /// <summary>
    /// Carries the name of an inserted merge field to the handler.
    /// </summary>
    public class MergeFieldInsertedEventArgs : EventArgs
    {
        public string FieldName { get; set; }

        public MergeFieldInsertedEventArgs(string fieldname)
        {
            FieldName = fieldname;
        }

    }
    #endregion

    #region TestMailRequestedEventArgs

    public class TestMailRequestedEventArgs : EventArgs
    {
        /// <summary>
        /// global:: resolves BLL from the root namespace, so the contact type is taken from there
        /// and never from a namespace of the same name nested under EmailModule.
        /// </summary>
        public global::BLL.FolderContactItem Contact { get; set; }
        public string TestAddress { get; set; }
        public TestMailRequestedEventArgs(global::BLL.FolderContactItem contact, string testAddress)
        {
            this.Contact = contact;
            this.TestAddress = testAddress;
        }
    }
    #endregion

}
