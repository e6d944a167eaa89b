/*
 * Holds the settings of one mail account (identity, signature, POP, SMTP, IMAP, receipts and HTML
 * use) and loads them from an encrypted settings file. ReadAccountFromFile decrypts the whole file
 * with a fixed Rijndael key and IV and splits the text at a separator into positional fields. It
 * then parses fields 1 to 16 strictly and every later field with its own fallback. Only after
 * reading has ended does it copy the parsed locals into a new instance. A file with fewer fields
 * can still load, because absent later fields take defaults, and the IMAP folder defaults depend
 * on the thread culture at the moment of reading. The properties are plain get/set pairs with no
 * checks.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.IO;
using System.Security.Cryptography;

using BLL.Trace;

namespace EmailModule
{
    public class MailAccount
    {
        private string accountName;
        private string ownerName;
        private int accountNr;
        private string mailAddress;
        
        /// <summary>
        /// Signature text; the three flags below choose whether it is used for new mails, replies
        /// and forwards.
        /// </summary>
        private string sig;
        private bool useSigNew, useSigReply, useSigFwd;

        private string popServer;
        private string popUsername;
        private string popPassword;
        
        private int popPort;
        private bool popLeaveOnServer;
        private bool popGetAutomatically;
        private int popInterval;
        private bool popSecure;
        
        private string smtpServer;
        private string smtpUserName;
        private string smtpPassword;
        
        private int smtpPort;
        private bool smtpNeedsAuth;
        private bool smtpSecure;
        
        private bool isImap;
        private string imapServer;
        private string imapUsername;
        private string imapPassword;
        
        private int imapPort;
        private bool imapSynchAuto;
        private int imapInterval;
        private bool imapSecure;
        private bool imapSaveDraftsOnServer;
        private bool imapSaveSentOnServer;
        private string imapDraftFolderName;
        private string imapSentFolderName;
        private string imapDelFolderName;
        private bool receiveOnStart;
        private bool imapOffline;
        /// <summary>
        /// Read from field 38; "/" when that field is absent.
        /// </summary>
        private string imapDelimiter;

        private bool requestReadReceipt;
        private bool requestDeliveryReceipt;
        /// <summary>
        /// Read-receipt response policy, stored in the file as one of the exact words always, ask
        /// or never.
        /// </summary>
        private receiptOptions respondReadReceipt;

        private bool useHtml;
        private bool isDefault;

        private HashSet<string> downloadedMails;

        public string AccountName
        {
            get { return this.accountName; }
            set { this.accountName = value; }
        }
        public int AccountNr
        {
            get { return this.accountNr; }
            set { this.accountNr = value; }
        }
        public string MailAddress
        {
            get { return this.mailAddress; }
            set { this.mailAddress = value; }
        }
        public string OwnerName
        {
            get { return this.ownerName; }
            set { this.ownerName = value; }
        }
        public string Sig
        {
            get { return this.sig; }
            set { this.sig = value; }
        }
        public bool UseSigNew
        {
            get { return this.useSigNew; }
            set { this.useSigNew = value; }
        }
        public bool UseSigReply
        {
            get { return this.useSigReply; }
            set { this.useSigReply = value; }
        }
        public bool UseSigFwd
        {
            get { return this.useSigFwd; }
            set { this.useSigFwd = value; }
        }

        
        public string PopServer
        {
            get { return this.popServer; }
            set { this.popServer = value; }
        }
        public int PopPort
        {
            get { return this.popPort; }
            set { this.popPort = value; }
        }
        public string PopUsername
        {
            get { return this.popUsername; }
            set { this.popUsername = value; }
        }
        public string PopPassword
        {
            get { return this.popPassword; }
            set { this.popPassword = value; }
        }
        public bool PopLeaveOnServer
        {
            get { return this.popLeaveOnServer; }
            set { this.popLeaveOnServer = value; }
        }       
        public bool PopGetAutomatically
        {
            get { return this.popGetAutomatically; }
            set { this.popGetAutomatically = value; }
        }
        public int PopInterval
        {
            get { return this.popInterval; }
            set { this.popInterval = value; }
        }
        public bool PopSecure
        {
            get { return this.popSecure; }
            set { this.popSecure = value; }
        }
        
        public int SmtpPort
        {
            get { return this.smtpPort; }
            set { this.smtpPort = value; }
        }
        public string SmtpServer
        {
            get { return this.smtpServer; }
            set { this.smtpServer = value; }
        }
        public string SmtpUserName
        {
            get { return this.smtpUserName; }
            set { this.smtpUserName = value; }
        }
        public string SmtpPassword
        {
            get { return this.smtpPassword; }
            set { this.smtpPassword = value; }
        }
        public bool SmtpNeedsAuth
        {
            get { return this.smtpNeedsAuth; }
            set { this.smtpNeedsAuth = value; }
        }
        public bool SmtpSecure
        {
            get { return this.smtpSecure; }
            set { this.smtpSecure = value; }
        }

        public bool IsImap
        {
            get { return this.isImap; }
            set { this.isImap = value; }
        }
        public string ImapServer
        {
            get { return this.imapServer; }
            set { this.imapServer = value; }
        }
        public string ImapUser
        {
            get { return this.imapUsername; }
            set { this.imapUsername = value; }
        }
        public string ImapPass
        {
            get { return this.imapPassword; }
            set { this.imapPassword = value; }
        }
        public int ImapPort
        {
            get { return this.imapPort; }
            set { this.imapPort = value; }
        }
        public bool ImapSynchAuto
        {
            get { return this.imapSynchAuto; }
            set { this.imapSynchAuto = value; }
        }
        public int ImapInterval
        {
            get { return this.imapInterval; }
            set { this.imapInterval = value; }
        }
        public bool ImapSecure
        {
            get { return this.imapSecure; }
            set { this.imapSecure = value; }
        }
        public bool ImapSaveDraftsOnServer
        {
            get { return this.imapSaveDraftsOnServer; }
            set { this.imapSaveDraftsOnServer = value; }
        }
        public bool ImapSaveSentOnServer
        {
            get { return this.imapSaveSentOnServer; }
            set { this.imapSaveSentOnServer = value; }
        }
        public string ImapDraftFolderName
        {
            get { return this.imapDraftFolderName; }
            set { this.imapDraftFolderName = value; }
        }
        
        public string ImapSentFolderName
        {
            get { return this.imapSentFolderName; }
            set { this.imapSentFolderName = value; }
        }
        public string ImapDelFolderName
        {
            get { return this.imapDelFolderName; }
            set { this.imapDelFolderName = value; }
        }
        public bool ReceiveOnStart
        {
            get { return this.receiveOnStart; }
            set { this.receiveOnStart = value; }
        }
        public bool ImapOffline
        {
            get { return this.imapOffline; }
            set { this.imapOffline = value; }
        }
        public string ImapDelimiter
        {
            get { return this.imapDelimiter; }
            set { this.imapDelimiter = value; }
        }

        public bool RequestReadReceipt
        {
            get { return this.requestReadReceipt; }
            set { this.requestReadReceipt = value; }
        }
        public bool RequestDeliveryReceipt
        {
            get { return this.requestDeliveryReceipt; }
            set { this.requestDeliveryReceipt = value; }
        }
        public receiptOptions RespondReadReceipt
        {
            get { return this.respondReadReceipt; }
            set { this.respondReadReceipt = value; }
        }
        public bool UseHtml
        {
            get { return this.useHtml; }
            set { this.useHtml = value; }
        }
        public bool IsDefault
        {
            get { return this.isDefault; }
            set { this.isDefault = value; }
        }
        
        /// <summary>
        /// Returns a filled account, or null when reading failed and the file did not split into
        /// exactly 24 fields. Every setting is first held in a local with a default, so the new
        /// instance is written only once, after reading has ended.
        /// </summary>
        public static MailAccount ReadAccountFromFile(string path)
        {
            MailAccount account = new MailAccount();

            bool success = true;
            bool isEncrypted = false;

            #region Variables
            string accountName = "";
            string ownerName = "";
            int accountNr = 0;
            string mailAddress = "";
            string sig = "";
            // These defaults also apply whenever a later field is missing or fails to parse,
            // because each optional field's catch or else branch restores the same value.
            bool useSigNew = true, useSigReply = false, useSigFwd = false;
            string popServer = "";
            string popUsername = "";
            string popPassword = "";
            // 110, 25 and 143 are the standard ports for POP3, SMTP and IMAP.
            int popPort = 110;
            bool popLeaveOnServer = true;
            bool popGetAutomatically = true;
            int popInterval = 5;
            bool popSecure = false;
            string smtpServer = "";
            string smtpUserName = "";
            string smtpPassword = "";
            int smtpPort = 25;
            bool smtpNeedsAuth = false;
            bool smtpSecure = false;
            bool isImap = false;
            string imapServer = "";
            string imapUsername = "";
            string imapPassword = "";
            int imapPort = 143;
            bool imapSynchAuto = true;
            int imapInterval = 10;
            bool imapSecure = false;
            bool imapSaveDraftsOnServer = false;
            bool imapSaveSentOnServer = false;
            string imapDraftFolderName = DefaultImapDraftsFolder, imapSentFolderName = DefaultImapSentFolder, imapDelFolderName = DefaultImapDeletedFolder;
            bool receiveOnStart = true;
            bool imapOffline = false;
            string imapDelimiter = "/";
            bool requestReadReceipt = false;
            bool requestDeliveryReceipt = false;
            receiptOptions respondReadReceipt = receiptOptions.never;
            bool useHtml = true;
            bool isDefault = false;
            #endregion
            // Declared outside the try so the catch block can still close the file after a
            // failure.
            FileStream fileStream = null;
            #region read variables from file
            try
            {
                // Decryption uses Rijndael with a key and IV fixed in code, so the file must have
                // been written with the same key, IV and zero padding to yield readable text.
                SymmetricAlgorithm mCrypt = new RijndaelManaged();
                // With zero padding the decryptor removes nothing, so zero bytes filling the last
                // block can remain at the end of the text and become part of the last field.
                mCrypt.Padding = PaddingMode.Zeros;

                byte[] key = Encoding.ASCII.GetBytes("KEY_PLACEHOLDER_");
                byte[] iv = { 0x01, 0x01, 0x01, 0x00, 0x01, 0x00, 0x01, 0x01, 0x00, 0x00, 0x00, 0x01, 0x00, 0x01, 0x01, 0x00 };
                mCrypt.Key = key;
                mCrypt.IV = iv;

                // Zum Entschlüsseln öffnen wir die gewünschte Datei...

                fileStream = File.Open(path, FileMode.Open, FileAccess.Read);

                // ...erzeugen einen Entschlüsselungs-Algorithmus...
                ICryptoTransform enc = mCrypt.CreateDecryptor();

                //... einen Stream, der die entschlüsselten Daten liest...
                CryptoStream csr = new CryptoStream(fileStream, enc, CryptoStreamMode.Read);

                //... und einen Reader, der diesen Stream ausliest.
                StreamReader sr = new StreamReader(csr);

                // read previously saved string
                string readString = sr.ReadToEnd();
                // Only the file stream is closed here; the whole decrypted text is already held in
                // readString at this point.
                fileStream.Close();

                // Fields are separated by the three-character sequence "§|°".
                // StringSplitOptions.None keeps empty fields, so every setting stays at a fixed
                // index; for "------<MailAccount>------§|°Work§|°..." variables[0] is the header
                // and variables[1] is "Work".
                string[] variables = readString.Split(new string[] { "§|°" }, StringSplitOptions.None);

                // Exactly 24 fields sets isEncrypted, which later lets the account be returned
                // even if a step after this one failed.
                if (variables.Length == 24) { isEncrypted = true; /* version 1.1 */ }
                if (variables.Length < 16)
                {
                    success = false;
                }

                if (variables[0] != "------<MailAccount>------")
                {
                    success = false;
                }

                // Fields 1 to 16 have no fallback. A missing index, or text that int.Parse,
                // Convert.ToInt32 or bool.Parse rejects, throws and jumps to the outer catch; for
                // example, a file with 10 fields throws at variables[10].
                accountName = variables[1];
                ownerName = variables[2];
                accountNr = Convert.ToInt32(variables[3]);
                mailAddress = variables[4];
                
                popServer = variables[5];
                popUsername = variables[6];
                popPassword = variables[7];
                popPort = int.Parse(variables[8]);
                popLeaveOnServer = bool.Parse(variables[9]);
                popGetAutomatically = bool.Parse(variables[10]);
                popInterval = int.Parse(variables[11]);
                
                smtpServer = variables[12];
                smtpUserName = variables[13];
                smtpPassword = variables[14];
                smtpPort = int.Parse(variables[15]);
                smtpNeedsAuth = bool.Parse(variables[16]);

                try { sig = variables[17].Replace("$||°", "$|°"); }//escape charteacter für $|° ist "$||°"
                catch { sig = ""; }
                /* version 1.10 */
                try { useSigNew = bool.Parse(variables[18]); }
                catch { useSigNew = true; }
                try { useSigReply = bool.Parse(variables[19]); }
                catch { useSigReply = false; }
                try { useSigFwd = bool.Parse(variables[20]); }
                catch { useSigFwd = false; }
                /*version 2.0.0.1000*/
                try { popSecure = bool.Parse(variables[21]); }
                catch { popSecure = false; }
                try { smtpSecure = bool.Parse(variables[22]); }
                catch { smtpSecure = false; }
                try { isImap = bool.Parse(variables[23]); }
                catch { isImap = false; }
                // From here on, each field has its own catch. A file with 24 fields (indexes 0 to
                // 23) makes variables[24] throw IndexOutOfRangeException, so imapServer falls back
                // to "", and every later field falls back the same way.
                try { imapServer = variables[24]; }
                catch { imapServer = ""; }
                try { imapUsername = variables[25]; }
                catch { imapUsername = ""; }
                try { imapPassword = variables[26]; }
                catch { imapPassword = ""; }
                try { imapPort = int.Parse(variables[27]); }
                catch { imapPort = 143; }
                try { imapSynchAuto = bool.Parse(variables[28]); }
                catch { imapSynchAuto = true; }
                try { imapInterval = int.Parse(variables[29]); }
                catch { imapInterval = 10; }
                try { imapSecure = bool.Parse(variables[30]); }
                catch { imapSecure = false; }
                try { imapSaveDraftsOnServer = bool.Parse(variables[31]); }
                catch { imapSaveDraftsOnServer = false; }
                try { imapSaveSentOnServer = bool.Parse(variables[32]); }
                catch { imapSaveSentOnServer = false; }

                #region Orderordner
                // Folder names are checked with Length instead of try/catch, and an empty field
                // also takes the culture-dependent default, so a blank entry never becomes a
                // folder name.
                if (variables.Length > 33 && !string.IsNullOrEmpty(variables[33])) imapDraftFolderName = variables[33];
                else imapDraftFolderName = DefaultImapDraftsFolder;
                if (variables.Length > 34 && !string.IsNullOrEmpty(variables[34])) imapSentFolderName = variables[34];
                else imapSentFolderName = DefaultImapSentFolder;
                if (variables.Length > 35 && !string.IsNullOrEmpty(variables[35])) imapDelFolderName = variables[35];
                else imapDelFolderName = DefaultImapDeletedFolder;
                #endregion

                try { receiveOnStart = bool.Parse(variables[36]); }
                catch { receiveOnStart = true; }
                try { imapOffline = bool.Parse(variables[37]); }
                catch { imapOffline = false; }
                try { imapDelimiter = variables[38]; }
                catch { imapDelimiter = "/"; }
                try { requestReadReceipt = bool.Parse(variables[39]); }
                catch { requestReadReceipt = false; }
                try { requestDeliveryReceipt = bool.Parse(variables[40]); }
                catch { requestDeliveryReceipt = false; }
                try
                {
                    // The comparison is exact and case-sensitive, so "Always", an unknown word or
                    // a missing field all give never.
                    if (variables[41] == "always")
                    {
                        respondReadReceipt = receiptOptions.always;
                    }
                    else if (variables[41] == "ask")
                    {
                        respondReadReceipt = receiptOptions.ask;
                    }
                    else if (variables[41] == "never")
                    {
                        respondReadReceipt = receiptOptions.never;
                    }
                    else respondReadReceipt = receiptOptions.never;
                }
                catch { respondReadReceipt = receiptOptions.never; }
                try { useHtml = bool.Parse(variables[42]); }
                catch { useHtml = true; }
                try { isDefault = bool.Parse(variables[43]); }
                catch { isDefault = false; }

                success = true;
            }
            catch (Exception e)
            {
                // Read and parse errors are written to the tracer as errors and then reported only
                // through the return value.
                Tracer.Instance.WriteLine("MailAccount_ReadAccountFromFile(): " + e.ToString(), Tracer.MessageTypes.ERROR);
                // Closing is wrapped so that a second failure while closing does not escape the
                // catch block.
                try{ if (fileStream != null) fileStream.Close(); }
                catch { }
                success = false;
            }

            #endregion

            // An account is returned when parsing completed, or when the file had exactly 24
            // fields even if parsing then failed; settings that were not reached keep the defaults
            // set at the top. For example, 24 fields with a bad value in field 11 give an account
            // with popInterval 5 and every setting from SMTP onward at its default.
            if (success || isEncrypted)
            {
                #region set variables in account
                // Fields are set directly instead of through the properties; since the properties
                // only store their value, the result is the same.
                account.accountName = accountName;
                account.ownerName = ownerName;
                account.accountNr = accountNr;
                account.mailAddress = mailAddress;
                account.sig = sig;
                account.useSigNew = useSigNew;
                account.useSigReply = useSigReply;
                account.useSigFwd = useSigFwd;

                account.popServer = popServer;
                account.popUsername = popUsername;
                account.popPassword = popPassword;
                account.popPort = popPort;
                account.popLeaveOnServer = popLeaveOnServer;
                account.popGetAutomatically = popGetAutomatically;
                account.popInterval = popInterval;
                account.popSecure = popSecure;

                account.smtpServer = smtpServer;
                account.smtpUserName = smtpUserName;
                account.smtpPassword = smtpPassword;
                account.smtpPort = smtpPort;
                account.smtpNeedsAuth = smtpNeedsAuth;
                account.smtpSecure = smtpSecure;

                account.isImap = isImap;
                account.imapServer = imapServer;
                account.imapUsername = imapUsername;
                account.imapPassword = imapPassword;
                account.imapPort = imapPort;
                account.imapSynchAuto = imapSynchAuto;
                account.imapInterval = imapInterval;
                account.imapSecure = imapSecure;
                account.imapSaveDraftsOnServer = imapSaveDraftsOnServer;
                account.imapSaveSentOnServer = imapSaveSentOnServer;

                account.imapDraftFolderName = imapDraftFolderName;
                account.imapSentFolderName = imapSentFolderName;
                account.imapDelFolderName = imapDelFolderName;
                account.receiveOnStart = receiveOnStart;
                account.imapOffline = imapOffline;
                account.imapDelimiter = imapDelimiter;

                account.requestReadReceipt = requestReadReceipt;
                account.requestDeliveryReceipt = requestDeliveryReceipt;
                account.respondReadReceipt = respondReadReceipt;

                account.useHtml = useHtml;
                account.isDefault = isDefault;
                return account;
                #endregion
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Anything that shows the account as text shows its mail address.
        /// </summary>
        public override string ToString()
        {
            return this.MailAddress;
        }
        /// <summary>
        /// The culture is read from the current thread at call time. "de-DE" or "de-AT" give
        /// "Entwürfe" and "en-US" gives "Drafts", so reading a file on a thread with another
        /// culture changes which default is stored.
        /// </summary>
        public static string DefaultImapDraftsFolder
        {
            get
            {
                if (System.Threading.Thread.CurrentThread.CurrentCulture.ToString().StartsWith("de"))
                {
                    return "Entwürfe";
                }
                return "Drafts";
            }
        }
        /// <summary>
        /// Same culture rule: "de-CH" gives "Gesendete Elemente", any culture not starting with
        /// "de" gives "Sent".
        /// </summary>
        public static string DefaultImapSentFolder
        {
            get
            {
                if (System.Threading.Thread.CurrentThread.CurrentCulture.ToString().StartsWith("de"))
                {
                    return "Gesendete Elemente";
                }
                return "Sent";
            }
        }
        /// <summary>
        /// Same culture rule: "de-DE" gives "Gelöschte Elemente", "fr-FR" gives "Trash".
        /// </summary>
        public static string DefaultImapDeletedFolder
        {
            get
            {
                if (System.Threading.Thread.CurrentThread.CurrentCulture.ToString().StartsWith("de"))
                {
                    return "Gelöschte Elemente";
                }
                return "Trash";
            }
        }
        /// <summary>
        /// In the file these values are matched by their exact names when field 41 is parsed.
        /// </summary>
        public enum receiptOptions
        {
            always,
            ask,
            never
        }
    }
}
