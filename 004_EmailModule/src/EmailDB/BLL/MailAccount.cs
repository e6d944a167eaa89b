/*
 * Holds the settings of one mail account: incoming and outgoing server data, IMAP folder names,
 * receipt options, signature ids and a display color, built empty or read from a MAILACCOUNTS
 * DataRow in which null columns other than ACCOUNTID fall back to fixed defaults and a flag counts
 * as true only when its column holds the string "1". Create passes the account to
 * DataAccess.InsertMailAccount and can then make a directory named after the mail address under a
 * mail data root; Update and UpdateIsDefault return the data layer's result. The static Default*
 * properties choose IMAP folder names by the current thread culture.
 */
using System;
using System.Data;

namespace EmailModule.EmailDB.BLL
{
    /// <summary>
    /// An profile containing all mailserver settings as needed by this application.
    /// </summary>
    public class MailAccount
    {
        // Felder
        private int accountId;
        private string accountName;
        private string ownerName;
        private string mailAddress;
        /// <summary>
        /// Incoming-server fields, filled from the IN* columns by the row constructor: a null
        /// string column becomes "" and a null port or interval becomes 0. The parameterless
        /// constructor leaves the strings null and the numbers 0, so callers can meet either null
        /// or "" depending on how the object was built.
        /// </summary>
        private string inServer;
        private int inPort;
        private string inUser;
        private string inPass;
        private bool inAutGet;
        private int inInterval;
        private bool inSecure;
        private bool receiveOnStart;
        /// <summary>
        /// Outgoing-server fields mirror the incoming set: null OUTSERVER, OUTUSER and OUTPASS
        /// become "", a null OUTPORT becomes 0, and OUTSECURE and OUTNEEDSAUTH are true only for
        /// the stored string "1".
        /// </summary>
        private string outServer;
        private int outPort;
        private string outUser;
        private string outPass;
        private bool outNeedsAuth;
        private bool outSecure;
        private bool isImap;

        private bool popLeaveOnServer;

        private bool imapSaveDrafts;
        private bool imapSaveSent;
        /// <summary>
        /// IMAP folder names stay "" when their columns are null; nothing in this class substitutes
        /// the Default* properties, so a caller that wants a named folder has to apply them itself.
        /// </summary>
        private string imapDraftFolder;
        private string imapSentFolder;
        private string imapTrashFolder;
        private string imapInboxFolder;
        private bool imapOffline;
        private string imapDelimiter;

        private bool requestReadReceipt;
        private bool requestDeliveryReceipt;
        /// <summary>
        /// The parameterless constructor leaves this at receiptOptions.always, the enum's first and
        /// therefore default member, whereas a row with a null or unknown RESPONDREADRECEIPT gives
        /// never, so the two construction paths start from different values.
        /// </summary>
        private receiptOptions respondReadReceipt;

        private bool useHtml;
        private bool isDefault;

        private int newSigId;
        private int rplSigId;
        private int fwdSigId;

        /// <summary>
        /// Packed ARGB integer in the form Color.FromArgb(int) takes: alpha in the top byte, then
        /// red, green and blue. A null COLORVALUE gives 0, which the Color property turns into
        /// fully transparent black.
        /// </summary>
        private int colorValue;

        // Enumeration
        public enum receiptOptions
        {
            /// <summary>
            /// always is member 0 and so the value any unset receiptOptions field holds; reordering
            /// these members changes what a new MailAccount() reports for RespondReadReceipt.
            /// </summary>
            always,
            ask,
            never
        }

        /// <summary>
        /// parameterless constructor
        /// </summary>
        public MailAccount()
        {
        }


        /// <summary>
        /// Create a MailAccount item by a row returned from a query.
        /// </summary>
        /// <param name="row">DataRow representing a line of table MAILACCOUNTS</param>
        public MailAccount(DataRow row)
        {
            // ACCOUNTID is the only column read without a DBNull check, so the row must carry a
            // non-null Int32 there; a null throws InvalidCastException, as does unboxing any other
            // numeric type.
            accountId = (int)row["ACCOUNTID"];

            // String columns follow one pattern: a DBNull value, detected by its runtime type,
            // becomes "", otherwise the value is cast to string, which needs the column to be of
            // string type.
            if (row["ACCOUNTNAME"].GetType() == typeof(System.DBNull))
                accountName = "";
            else
                accountName = (string)row["ACCOUNTNAME"];

            if (row["OWNERNAME"].GetType() == typeof(System.DBNull))
                ownerName = "";
            else
                ownerName = (string)row["OWNERNAME"];

            if (row["MAILADDRESS"].GetType() == typeof(System.DBNull))
                mailAddress = "";
            else
                mailAddress = (string)row["MAILADDRESS"];

            if (row["INSERVER"].GetType() == typeof(System.DBNull))
                inServer = "";
            else
                inServer = (string)row["INSERVER"];

            // Numeric columns are unboxed with (int), so they must hold Int32; an Int16 or Int64
            // value throws InvalidCastException even when the number would fit. Null gives 0.
            if (row["INPORT"].GetType() == typeof(System.DBNull))
                inPort = 0;
            else
                inPort = (int)row["INPORT"];

            if (row["INUSER"].GetType() == typeof(System.DBNull))
                inUser = "";
            else
                inUser = (string)row["INUSER"];

            if (row["INPASS"].GetType() == typeof(System.DBNull))
                inPass = "";
            else
                inPass = (string)row["INPASS"];

            // Flags are stored as strings and only an exact "1" sets true: "1" gives true, while
            // "0", "true", "Y" or " 1" all give false, as does a null column.
            if (row["INSECURE"].GetType() == typeof(System.DBNull))
                inSecure = false;
            else
                inSecure = ((string)row["INSECURE"] == "1") ? true : false;

            if (row["INAUTOGET"].GetType() == typeof(System.DBNull))
                inAutGet = false;
            else
                inAutGet = ((string)row["INAUTOGET"] == "1") ? true : false;

            if (row["ININTERVAL"].GetType() == typeof(System.DBNull))
                inInterval = 0;
            else
                inInterval = (int)row["ININTERVAL"];

            if (row["RECEIVEONSTART"].GetType() == typeof(System.DBNull))
                receiveOnStart = false;
            else
                receiveOnStart = ((string)row["RECEIVEONSTART"] == "1") ? true : false;

            if (row["OUTSERVER"].GetType() == typeof(System.DBNull))
                outServer= "";
            else
                outServer = (string)row["OUTSERVER"];

            if (row["OUTPORT"].GetType() == typeof(System.DBNull))
                outPort = 0;
            else
                outPort = (int)row["OUTPORT"];

            if (row["OUTUSER"].GetType() == typeof(System.DBNull))
                outUser = "";
            else
                outUser = (string)row["OUTUSER"];

            if (row["OUTPASS"].GetType() == typeof(System.DBNull))
                outPass = "";
            else
                outPass = (string)row["OUTPASS"];

            if (row["OUTSECURE"].GetType() == typeof(System.DBNull))
                outSecure = false;
            else
                outSecure = ((string)row["OUTSECURE"] == "1") ? true : false;

            if (row["OUTNEEDSAUTH"].GetType() == typeof(System.DBNull))
                outNeedsAuth = false;
            else
                outNeedsAuth = ((string)row["OUTNEEDSAUTH"] == "1") ? true : false;

            if (row["IMAP"].GetType() == typeof(System.DBNull))
                isImap = false;
            else
                isImap = ((string)row["IMAP"] == "1") ? true : false;
            if (row["POPLEAVEONSERVER"].GetType() == typeof(System.DBNull))
                popLeaveOnServer = false;
            else
                popLeaveOnServer = ((string)row["POPLEAVEONSERVER"] == "1") ? true : false;

            if (row["IMAPSAVEDRAFTS"].GetType() == typeof(System.DBNull))
                imapSaveDrafts = false;
            else
                imapSaveDrafts = ((string)row["IMAPSAVEDRAFTS"] == "1") ? true : false;

            if (row["IMAPSAVESENT"].GetType() == typeof(System.DBNull))
                imapSaveSent = false;
            else
                imapSaveSent = ((string)row["IMAPSAVESENT"] == "1") ? true : false;

            if (row["IMAPDRAFTFOLDER"].GetType() == typeof(System.DBNull))
                imapDraftFolder = "";
            else
                imapDraftFolder = (string)row["IMAPDRAFTFOLDER"];

            if (row["IMAPSENTFOLDER"].GetType() == typeof(System.DBNull))
                imapSentFolder = "";
            else
                imapSentFolder = (string)row["IMAPSENTFOLDER"];

            if (row["IMAPTRASHFOLDER"].GetType() == typeof(System.DBNull))
                imapTrashFolder = "";
            else
                imapTrashFolder = (string)row["IMAPTRASHFOLDER"];

            if (row["IMAPINBOXFOLDER"].GetType() == typeof(System.DBNull))
                imapInboxFolder = "";
            else
                imapInboxFolder = (string)row["IMAPINBOXFOLDER"];

            if (row["IMAPOFFLINE"].GetType() == typeof(System.DBNull))
                imapOffline = false;
            else
                imapOffline = ((string)row["IMAPOFFLINE"] == "1") ? true : false;

            if (row["IMAPDELIMITER"].GetType() == typeof(System.DBNull))
                imapDelimiter = "";
            else
                imapDelimiter = (string)row["IMAPDELIMITER"];

            if (row["REQUESTREADRECEIPT"].GetType() == typeof(System.DBNull))
                requestReadReceipt = false;
            else
                requestReadReceipt = ((string)row["REQUESTREADRECEIPT"] == "1") ? true : false;

            if (row["REQUESTDELIVERYRECEIPT"].GetType() == typeof(System.DBNull))
                requestDeliveryReceipt = false;
            else
                requestDeliveryReceipt = ((string)row["REQUESTDELIVERYRECEIPT"] == "1") ? true : false;

            if (row["USEHTML"].GetType() == typeof(System.DBNull))
                useHtml = false;
            else
                useHtml = ((string)row["USEHTML"] == "1") ? true : false;

            if (row["ISDEFAULT"].GetType() == typeof(System.DBNull))
                isDefault = false;
            else
                isDefault = ((string)row["ISDEFAULT"] == "1") ? true : false;

            // Null signature columns become -1 rather than the 0 used for the other numbers; an
            // object from the parameterless constructor holds 0 in all three, so a test against -1
            // only recognises the row path.
            if (row["NEW_SIGNATUREID"].GetType() == typeof(System.DBNull))
                newSigId = -1;
            else
                newSigId = (int)row["NEW_SIGNATUREID"];

            if (row["REPLY_SIGNATUREID"].GetType() == typeof(System.DBNull))
                rplSigId = -1;
            else
                rplSigId = (int)row["REPLY_SIGNATUREID"];

            if (row["FWD_SIGNATUREID"].GetType() == typeof(System.DBNull))
                fwdSigId = -1;
            else
                fwdSigId = (int)row["FWD_SIGNATUREID"];

            // A null column gives never directly; a present value goes through getOption, which
            // also yields never for any string it does not know, so "Ask" with a capital gives
            // never, not ask.
            if (row["RESPONDREADRECEIPT"].GetType() == typeof(System.DBNull))
                respondReadReceipt = receiptOptions.never;
            else
                respondReadReceipt = getOption((string)row["RESPONDREADRECEIPT"]);


            if (row["COLORVALUE"].GetType() == typeof(System.DBNull))
                colorValue = 0;
            else
                colorValue = (int)row["COLORVALUE"];

        }

        /// <summary>
        /// Create branches on this value: 0, as left by the parameterless constructor, calls the
        /// one-argument InsertMailAccount, any other value the two-argument form with true.
        /// </summary>
        public int AccountId
        {
            get { return accountId; }
            set { accountId = value; }
        }

        public string AccountName
        {
            get { return accountName; }
            set { accountName = value; }
        }

        public string MailAddress
        {
            get { return mailAddress; }
            set { mailAddress = value; }
        }

        public string OwnerName
        {
            get { return ownerName; }
            set { ownerName = value; }
        }

        public string InServer
        {
            get { return inServer; }
            set { inServer = value; }
        }

        public int InPort
        {
            get { return inPort; }
            set { inPort = value; }
        }

        public string InUser
        {
            get { return inUser; }
            set { inUser = value; }
        }

        public string InPass
        {
            get { return inPass; }
            set { inPass = value; }
        }

        public bool PopLeaveOnServer
        {
            get { return popLeaveOnServer; }
            set { popLeaveOnServer = value; }
        }

        public bool InAutoGet
        {
            get { return inAutGet; }
            set { inAutGet = value; }
        }

        public int InInterval
        {
            get { return inInterval; }
            set { inInterval = value; }
        }

        public bool InSecure
        {
            get { return inSecure; }
            set { inSecure = value; }
        }

        public int OutPort
        {
            get { return outPort; }
            set { outPort = value; }
        }

        public string OutServer
        {
            get { return outServer; }
            set { outServer = value; }
        }

        public string OutUser
        {
            get { return outUser; }
            set { outUser = value; }
        }

        public string OutPass
        {
            get { return outPass; }
            set { outPass = value; }
        }

        public bool OutNeedsAuth
        {
            get { return outNeedsAuth; }
            set { outNeedsAuth = value; }
        }

        public bool OutSecure
        {
            get { return outSecure; }
            set { outSecure = value; }
        }

        public bool IsImap
        {
            get { return isImap; }
            set { isImap = value; }
        }

        public bool ImapSaveDrafts
        {
            get { return imapSaveDrafts; }
            set { imapSaveDrafts = value; }
        }

        public bool ImapSaveSent
        {
            get { return imapSaveSent; }
            set { imapSaveSent = value; }
        }

        public string ImapDraftFolder
        {
            get { return imapDraftFolder; }
            set { imapDraftFolder = value; }
        }

        public string ImapSentFolder
        {
            get { return imapSentFolder; }
            set { imapSentFolder = value; }
        }

        public string ImapTrashFolder
        {
            get { return imapTrashFolder; }
            set { imapTrashFolder = value; }
        }

        public string ImapInboxFolder
        {
            get { return imapInboxFolder; }
            set { imapInboxFolder = value; }
        }

        public bool ReceiveOnStart
        {
            get { return receiveOnStart; }
            set { receiveOnStart = value; }
        }

        public bool ImapOffline
        {
            get { return imapOffline; }
            set { imapOffline = value; }
        }

        public string ImapDelimiter
        {
            get { return imapDelimiter; }
            set {imapDelimiter=value; }
        }

        public bool RequestReadReceipt
        {
            get { return requestReadReceipt; }
            set { requestReadReceipt = value; }
        }

        public bool RequestDeliveryReceipt
        {
            get { return requestDeliveryReceipt; }
            set { requestDeliveryReceipt = value;}
        }

        public receiptOptions RespondReadReceipt
        {
            get { return respondReadReceipt; }
            set { respondReadReceipt = value; }
        }

        public bool UseHtml
        {
            get { return useHtml; }
            set { useHtml = value; }
        }

        public bool IsDefault
        {
            get { return isDefault; }
            set { isDefault = value; }
        }

        public int NewSigId
        {
            get { return newSigId; }
            set { newSigId = value; }
        }

        public int RplSigId
        {
            get { return rplSigId; }
            set { rplSigId = value; }
        }

        public int FwdSigId
        {
            get { return fwdSigId; }
            set { fwdSigId = value; }
        }

        public int ColorValue {
            get { return colorValue; }
            set { colorValue = value;}
        }

        /// <summary>
        /// Derived on each read from colorValue and has no setter; Color.FromArgb splits the int
        /// into bytes, so -65536 (0xFFFF0000) gives opaque red and 0 gives transparent black.
        /// </summary>
        public System.Drawing.Color Color
        {
            get { return System.Drawing.Color.FromArgb(colorValue); }
        }


        // methods

        /// <summary>
        /// Persists a new mailaccount to the database.
        /// </summary>
        /// <param name="dac">DataAccess object</param>
        /// <param name="createFolder">set true if the respective local mailaccount_folder should be created</param>
        public int Create(DAL.DataAccess dac, bool createFolder)
        {
            int newId;

            if (createFolder && System.IO.Directory.Exists(System.IO.Path.Combine(EmailModule.EmailApp.Instance.MailDataRoot, mailAddress)))
            {
                throw new EmailModule.EmailDB.ExceptionHandling.PublicException(20010, new Object[] { this.mailAddress });
            }

            if (this.accountId == 0)
            {
                newId = dac.InsertMailAccount(this);
            }
            else
            {
                newId = dac.InsertMailAccount(this, true);     // namentlich: to-be update
            }

            // The folder is created only after the database call has returned; an existing
            // folder is rejected before the row is written.
            if (createFolder)
            {
                // createAccountFolder checks for the directory once more and throws if it now
                // exists; that happens after the data-layer call has returned, and this method
                // does not undo the insert.
                this.createAccountFolder(mailAddress);
            }
            // The id from the data layer is returned but not written to accountId; a caller that
            // keeps using this object must set AccountId itself if the object is to carry the new
            // id.
            return newId;
        }

        /// <summary>
        /// Persists a new mailaccount to the database.  (Overriding, specifying mailDataRoot)
        /// </summary>
        /// <param name="dac">DataAccess object</param>
        /// <param name="createFolder">Set true if the respective local mailaccount_folder should be created.</param>
        public int Create(DAL.DataAccess dac, string mailDataRoot, bool createFolder)
        {
            // Same sequence as the other Create, but the root comes from the mailDataRoot argument
            // instead of EmailApp.Instance.MailDataRoot, and the folder is made by the
            // two-argument helper with that same root.
            int newId;

            if (createFolder && System.IO.Directory.Exists(System.IO.Path.Combine(mailDataRoot, mailAddress)))
            {
                throw new EmailModule.EmailDB.ExceptionHandling.PublicException(20010, new Object[] { this.mailAddress });
            }

            if (this.accountId == 0)
            {
                newId = dac.InsertMailAccount(this);
            }
            else
            {
                newId = dac.InsertMailAccount(this, true);
            }


            if (createFolder)
            {
                createAccountFolder(mailAddress, mailDataRoot);
            }
            return newId;
        }

        /// <summary>
        /// Passes the whole object to DataAccess.UpdateMailAccount and returns its bool unchanged;
        /// this method does no folder work, so changing MailAddress does not rename the directory
        /// Create made.
        /// </summary>
        public bool Update(DAL.DataAccess dac)
        {
            
            return dac.UpdateMailAccount(this);
        }

        /// <summary>
        /// Returns the bool from DataAccess.UpdateAccountIsDefault unchanged; the method itself
        /// changes no field of this object.
        /// </summary>
        public bool UpdateIsDefault(DAL.DataAccess dac)
        {

            return dac.UpdateAccountIsDefault(this);
        }


        /// <summary>
        /// creates the new mailaccount's folder with root on initialized mailDataRoot
        /// </summary>
        private void createAccountFolder(string mailaddress)
        {

            // Builds the path from EmailApp.Instance.MailDataRoot and the given address; the
            // exception reports the field mailAddress, which equals the argument when called from
            // Create.
            System.String accountDir = System.IO.Path.Combine(EmailModule.EmailApp.Instance.MailDataRoot, mailaddress);
            if (System.IO.Directory.Exists(accountDir))
            {
                throw new EmailModule.EmailDB.ExceptionHandling.PublicException(20010, new Object[] { this.mailAddress });
            }

            // Directory.CreateDirectory also creates any missing parent directories, so a
            // MailDataRoot that does not exist yet is made along the way.
            System.IO.Directory.CreateDirectory(accountDir);
        }

        /// <summary>
        /// creates the new mailaccount's folder
        /// </summary>
        private void createAccountFolder(string mailaddress,string mailDataRoot)
        {

            // Same steps as the one-argument helper, rooted at the supplied mailDataRoot.
            System.String accountDir = System.IO.Path.Combine(mailDataRoot, mailaddress);
            if (System.IO.Directory.Exists(accountDir))
            {
                throw new EmailModule.EmailDB.ExceptionHandling.PublicException(20010, new Object[] { this.mailAddress });
            }

            System.IO.Directory.CreateDirectory(accountDir);
        }

        /// <summary>
        /// Returns MailAddress, so the string form is "" for a row with a null MAILADDRESS and null
        /// for a new MailAccount() whose address was never set.
        /// </summary>
        public override string ToString()
        {
            return this.MailAddress;
        }

        /// <summary>
        /// The test uses the culture name: "de-DE" or "de-CH" give the German name, "en-US" or
        /// "fr-FR" give "Drafts". It reads the calling thread's CurrentCulture, so two threads with
        /// different cultures can get different answers.
        /// </summary>
        public static string DefaultImapDraftsFolder
        {
            get
            {
                //try to guess the foldername in this server
                if (System.Threading.Thread.CurrentThread.CurrentCulture.ToString().StartsWith("de"))
                {
                    return "Entwürfe";
                }
                else
                {
                    //english
                    return "Drafts";
                }
            }
        }

        /// <summary>
        /// Same culture rule as DefaultImapDraftsFolder: a culture name starting with "de" selects
        /// the German sent-folder name, any other culture "Sent".
        /// </summary>
        public static string DefaultImapSentFolder
        {
            get
            {
                //try to guess the foldername in this server
                if (System.Threading.Thread.CurrentThread.CurrentCulture.ToString().StartsWith("de"))
                {
                    return "Gesendete Elemente";
                }
                else
                {
                    //english
                    return "Sent";
                }

            }
        }

        /// <summary>
        /// Same culture rule again: German cultures get the German deleted-items name, all others
        /// "Trash".
        /// </summary>
        public static string DefaultImapDeletedFolder 
        {
            get
            {
                //try to guess the foldername in this server
                if (System.Threading.Thread.CurrentThread.CurrentCulture.ToString().StartsWith("de"))
                {
                    return "Gelöschte Elemente";
                }
                else
                {
                    //english
                    return "Trash";
                }
            }
        }

        /// <summary>
        /// IMAP treats the mailbox name INBOX case-insensitively, so the lower-case spelling still
        /// names the inbox on a standard server.
        /// </summary>
        public static string DefaultImapInboxName
        {
            get
            {
                //rfc says inbox
                return "inbox";   //Return IMAP rfc-compliant Inbox no matter what (localized). Hacky...
            }
        }

        /// <summary>
        /// Maps stored text to the enum by an exact, case-sensitive match on the three member
        /// names; any other string, including "" or "Always", yields never.
        /// </summary>
        internal static receiptOptions getOption(string dbValue)
        {
            switch (dbValue)
            {
                case "always":
                    return receiptOptions.always;
                case "ask":
                    return receiptOptions.ask;
                case "never":
                    return receiptOptions.never;
                default:
                    return receiptOptions.never;
            }
        }
    }

}
