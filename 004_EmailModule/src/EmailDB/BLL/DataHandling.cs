/*
 * Turns rows from the shared data layer (EmailApp.Instance.DataAccess) into mail domain objects
 * (Email, MailAccount, MailFolder, MailRule, Signature) and into combo-box items, and passes most
 * other calls straight through to that layer. Single-object lookups return the first matching row,
 * or null (or -1 for folder ids) when nothing matches. The delete and move methods change the data
 * first and then report each affected mail to MailCentral.Instance.FireSingleMailDeleted, which is
 * also how moves are announced. The bool-returning ones report only when the data call returns
 * true. A few overloads take an explicit DataAccess instead of the shared one. The imported-mails
 * account and folder are created on first request when a lookup does not find them.
 */
using System.Collections.Generic;
using System.Data;
using System;
using EmailModule.EmailDB.DAL;

using System.Windows.Forms;
using Rebex.Mail;
using EmailModule.EmailDB.BLL.Rules;
using System.IO;
using Rebex.Net;
using EmailModule.Res;



namespace EmailModule.EmailDB.BLL
{
    public class DataHandling
    {

        #region Local Delivert relelated



        /// <summary>
        /// Groups every outbox row by its ACCOUNTID column into one list per account, keeping the
        /// table's row order inside each list. totalMails counts rows across all accounts. For
        /// example, rows for accounts 1, 2, 1 give {1: [first, third], 2: [second]} with totalMails
        /// = 3. An empty outbox gives an empty dictionary and 0.
        /// </summary>
        internal static Dictionary<int,List<Email>> getMailsToSend(out int totalMails){
            totalMails=0;
            Dictionary<int, List<Email>> accountMail = new Dictionary<int, List<Email>>();
            DataTable table = EmailApp.Instance.DataAccess.GetMailsFromOutbox();
            totalMails = table.Rows.Count;
            for (int i = 0; i < table.Rows.Count; i++){
                // The unboxing cast throws InvalidCastException if ACCOUNTID is DBNull or not a
                // boxed int.
                int accountId = (int)table.Rows[i]["ACCOUNTID"];
                // The first row seen for an account creates its list, so later rows only append.
                if (!accountMail.ContainsKey(accountId))
                {
                    accountMail.Add(accountId, new List<Email>());
                }
                accountMail[accountId].Add(new Email(table.Rows[i]));
            }
            
            return accountMail;
        }

        internal static DataTable getMoveRuleTargetFolders()
        {
            return EmailApp.Instance.DataAccess.GetMoveRuleAvailableTargetFolders();
        }
        #endregion

        #region Account related
        /// <summary>
        /// One MailAccount per account row, in table order. An empty table gives an empty list,
        /// never null.
        /// </summary>
        public static List<MailAccount> getAccountList()
        {
            List<MailAccount> accounts = new List<MailAccount>();
            DataTable dt = EmailApp.Instance.DataAccess.GetAccounts();
            foreach (DataRow row in dt.Rows)
            {
                accounts.Add(new MailAccount(row));
            }
            return accounts;
        }

        /// <summary>
        /// Same as the parameterless overload, but queries the DataAccess instance it is given
        /// instead of EmailApp.Instance.DataAccess.
        /// </summary>
        internal static List<MailAccount> getAccountList(DataAccess access)
        {
            List<MailAccount> accounts = new List<MailAccount>();
            DataTable dt = access.GetAccounts();
            foreach (DataRow row in dt.Rows)
            {
                accounts.Add(new MailAccount(row));
            }
            return accounts;
        }


        /// <summary>
        /// Builds each rule with its actions and conditions attached. This issues one query for the
        /// rules plus two per rule, so N rules cost 1 + 2N data calls.
        /// </summary>
        internal static List<MailRule> getRulesOfAccount(int accountId)
        {
            List<MailRule> rules = new List<MailRule>();
            DataTable ruledt = EmailApp.Instance.DataAccess.GetRulesOfAccount(accountId);
            foreach (DataRow r in ruledt.Rows)
            {
                MailRule rule = new MailRule(r);
                // Actions and conditions are looked up by the RuleId read from the constructed
                // MailRule, so that constructor must have filled it from the row first.
                DataTable ruleactiondt = EmailApp.Instance.DataAccess.GetActionsOfRule(rule.RuleId);
                foreach (DataRow ra in ruleactiondt.Rows)
                {
                    rule.Actions.Add(new MailRuleAction(ra));
                }
                DataTable ruleconditiondt = EmailApp.Instance.DataAccess.GetConditionsOfRule(rule.RuleId);
                foreach (DataRow con in ruleconditiondt.Rows)
                {
                    rule.Conditions.Add(new MailRuleCondition(con));
                }
                rules.Add(rule);
            }
            return rules;
        }

        #endregion

        #region Signature
        internal static List<Signature> getSignatures()
        {
            List<Signature> signatures = new List<Signature>();
            DataTable signaturedt = EmailApp.Instance.DataAccess.GetSignatures();
            foreach (DataRow r in signaturedt.Rows)
            {
                signatures.Add(new Signature(r));
            }
            return signatures;
        }

        /// <summary>
        /// Returns a Signature only when exactly one row comes back. Zero rows, or several rows for
        /// the same id, both give null.
        /// </summary>
        internal static Signature getSignatureById(int signatureId)
        {
            DataTable signaturedt = EmailApp.Instance.DataAccess.GetSignatureById(signatureId);
            if (signaturedt.Rows.Count == 1) { return new Signature(signaturedt.Rows[0]); }
            return null;
            
        }
        #endregion

        #region Folder related

        /// <summary>
        /// Reads only the table named "EMAIL" from the returned DataSet. If that table is absent,
        /// the name indexer returns null and the foreach throws NullReferenceException.
        /// </summary>
        internal static List<Email> getMailsOfFolder(int folderId)
        {
            List<Email> mails = new List<Email>();
            DataSet dt = EmailApp.Instance.DataAccess.GetMailsByFolder(folderId);
            DataTable mailsdt = dt.Tables["EMAIL"];
            foreach (DataRow row in mailsdt.Rows)
            {
                mails.Add(new Email(row));
            }
            
            return mails;
        }

        internal static System.Data.DataTable getAccounts()
        {
            return EmailApp.Instance.DataAccess.GetAccounts();
        }
        /// <summary>
        /// The name is lowercased before the query, so callers may pass any casing. A null name
        /// throws at ToLower. When several folders match, the first row wins.
        /// </summary>
        internal static MailFolder getFolderByName(string name, int accountId)
        {
            DataTable dt=EmailApp.Instance.DataAccess.GetFolderByName(name.ToLower(),accountId);
            if (dt.Rows.Count > 0)
            {
                return new MailFolder(dt.Rows[0]);
            }
            return null;
        }
        /// <summary>
        /// Same as the overload above, but runs against the given DataAccess.
        /// </summary>
        internal static MailFolder getFolderByName(string name, int accountId, DataAccess access)
        {
            DataTable dt = access.GetFolderByName(name.ToLower(), accountId);
            if (dt.Rows.Count > 0)
            {
                return new MailFolder(dt.Rows[0]);
            }
            return null;
        }

        /// <summary>
        /// Looks up the outbox by the fixed name "outbox" among local folders; gives null when it
        /// is missing.
        /// </summary>
        internal static MailFolder getOutboxFolder()
        {
            DataTable outbox = EmailApp.Instance.DataAccess.GetLocalFolderByName("outbox");
            if (outbox.Rows.Count > 0)
            {
                return new MailFolder(outbox.Rows[0]);
            }
            return null;
        }

        /// <summary>
        /// Same lookup as getOutboxFolder, using the fixed name "draft".
        /// </summary>
        internal static MailFolder getDraftFolder()
        {
            DataTable outbox = EmailApp.Instance.DataAccess.GetLocalFolderByName("draft");
            if (outbox.Rows.Count > 0)
            {
                return new MailFolder(outbox.Rows[0]);
            }
            return null;
        }

        public static MailFolder getFolderById(int folderId)
        {
            DataTable dt = EmailApp.Instance.DataAccess.GetFolderById(folderId);
            if (dt.Rows.Count > 0)
            {
                return new MailFolder(dt.Rows[0]);
            }
            return null;
        }

        public static MailAccount getAccountById(int accountId)
        {
            DataTable dt = EmailApp.Instance.DataAccess.GetAccountById(accountId);
            if (dt.Rows.Count > 0)
            {
                return new MailAccount(dt.Rows[0]);
            }
            return null;
        }

        /// <summary>
        /// Whatever row the data layer marks as default; the first row wins if several come back,
        /// and null is returned when there is none.
        /// </summary>
        public static MailAccount getDefaultAccount()
        {
            DataTable dt = EmailApp.Instance.DataAccess.GetDefaultAccount();
            if (dt.Rows.Count > 0)
            {
                return new MailAccount(dt.Rows[0]);
            }
            return null;
        }

        /// <summary>
        /// Same as getAccountById(int), but against the given DataAccess.
        /// </summary>
        internal static MailAccount getAccountById(int accountId,DataAccess access)
        {
            DataTable dt = access.GetAccountById(accountId);
            if (dt.Rows.Count > 0)
            {
                return new MailAccount(dt.Rows[0]);
            }
            return null;
        }

        internal static Email getEmailById(int emailId)
        {
            DataTable dt = EmailApp.Instance.DataAccess.GetEmailById(emailId);
            if (dt.Rows.Count > 0)
            {
                return new Email(dt.Rows[0]);
            }
            return null;
        }

        
        

      

        #region IMAP related

        

        /// <summary>
        /// Pass-through. The data layer returns the mails keyed by server id and fills idHash
        /// through the out parameter.
        /// </summary>
        internal static Dictionary<String, Email> getImapMailsOfFolder(int folderId,out HashSet<String> idHash)
        {
            
            return EmailApp.Instance.DataAccess.GetMailServerIdsByFolder(folderId,out idHash);
        }

        internal static Dictionary<String, Email> getImapMailsOfFolderWithBodyFetchInfo(int folderId,out HashSet<String> mailsWithBody)
        {

            return EmailApp.Instance.DataAccess.GetMailServerIdsByFolderWithBodyFetchInfo(folderId,out mailsWithBody);

        }

        internal static Dictionary<String,Email>getImapMailsOfFolderWithoutBody(int folderId,out HashSet<string> idHash)
        {
            return EmailApp.Instance.DataAccess.GetMailServerIdsByFolderWithoutBody(folderId,out idHash);
        }

        

        /// <summary>
        /// Records the mail id as downloaded for the account, using the caller's DataAccess rather
        /// than the shared one.
        /// </summary>
        internal static void InsertDownloadedEntry(string mailId, int accountId,DataAccess access)
        {
            access.InsertDownLoadedEntry(mailId, accountId);
        }
        #endregion

        #region mail deletion & moving
        /// <summary>
        /// The notification carries emailId 0 and an empty filename, because only the server id is
        /// known here. The data call returns nothing, so the event is raised even if no row was
        /// removed.
        /// </summary>
        internal static void DeleteMail( int accountId, int folderID, string emailServerId)
        {
            EmailApp.Instance.DataAccess.DeleteMail(accountId, folderID, emailServerId);
            MailCentral.Instance.FireSingleMailDeleted(accountId, folderID, 0, emailServerId, "");
        }

        /// <summary>
        /// The trash is resolved as the local "trash" folder whatever kind of account the mail
        /// belongs to. If that folder is missing, trashFolder is null and reading FolderID throws
        /// NullReferenceException.
        /// </summary>
        internal static void MoveMailToTrash(Email mail)
        {
            MailFolder trashFolder = getLocalPopFolder("trash");
            EmailApp.Instance.DataAccess.MoveMailToFolder(trashFolder.FolderID, mail);
            // Raised whatever the move returned, using the folder id held by the Email object, so
            // views showing that folder drop the mail.
            MailCentral.Instance.FireSingleMailDeleted(mail.AccountId, mail.FolderId, mail.EmailId,mail.EmailIdServer, mail.Filename);
        }

       

        internal static bool RestoreDeleted(int emailId)
        {
            return EmailApp.Instance.DataAccess.RestoreDeleted(emailId);

        }
        internal static bool DeleteMailsOfFolder(int folderId)
        {
            return EmailApp.Instance.DataAccess.DeleteMailsOfFolder(folderId);

        }
        /// <summary>
        /// Events are raised one per row, and only when the whole batch reports success. Each
        /// DataRowView must expose ACCOUNTID, FOLDERID and EMAILID as ints. A DBNull in
        /// EMAILIDSERVER or FILENAME becomes an empty string through ToString.
        /// </summary>
        internal static bool DeleteMails(List<DataRowView> rows)
        {
            
          bool result=  EmailApp.Instance.DataAccess.DeleteMails(rows);
            if (result)
            {
                foreach (var item in rows)
                {
                    MailCentral.Instance.FireSingleMailDeleted((int)item["ACCOUNTID"], (int)item["FOLDERID"], (int)item["EMAILID"], item["EMAILIDSERVER"].ToString(), item["FILENAME"].ToString());
                }
            }
            return result;
        }

        /// <summary>
        /// Same as the DataRowView overload, with the event values taken from each Email object's
        /// properties.
        /// </summary>
        internal static bool DeleteMails(List<Email> mails){
            bool result = EmailApp.Instance.DataAccess.DeleteMails(mails);
            if (result)
            {
                foreach (var item in mails)
                {
                    MailCentral.Instance.FireSingleMailDeleted(item.AccountId, item.FolderId, item.EmailId, item.EmailIdServer, item.Filename);
                }
            }
            return result;
        }

        /// <summary>
        /// A successful move is announced as a deletion, so views of the mail's folder (as held by
        /// the Email object) remove it.
        /// </summary>
        internal static bool MoveMail(int targetFolderId,Email mail)
        {
            bool result= EmailApp.Instance.DataAccess.MoveMailToFolder(targetFolderId, mail);
            if (result)
            {
                
                MailCentral.Instance.FireSingleMailDeleted(mail.AccountId, mail.FolderId, mail.EmailId, mail.EmailIdServer, mail.Filename);
                
            }
            return result;
        }

        /// <summary>
        /// Only EMAILID values are taken from the rows. For that reason the events carry account 0
        /// and an empty server id and filename, with sourceFolderID as the folder.
        /// </summary>
        internal static bool MoveMails(int sourceFolderID, int destinationFolderID, List<DataRowView> rows)
        {
            List<int> emailIds = new List<int>(rows.Count);
            foreach(DataRowView v in rows){
                emailIds.Add((int)v["EMAILID"]);
            }
            // Casting the list to IEnumerable<int> makes the call bind to the data-layer overload
            // that takes an id sequence.
            bool result= EmailApp.Instance.DataAccess.MoveMails(sourceFolderID, destinationFolderID, (IEnumerable<int>)emailIds);

            if (result)
            {
                foreach(int id in emailIds){
                    MailCentral.Instance.FireSingleMailDeleted(0, sourceFolderID, id,"", "");
                }
            }
            return result;
        }

        /// <summary>
        /// emailIds is enumerated twice, once by the data layer and once for the events. A lazily
        /// evaluated sequence is therefore run twice, and both passes must yield the same ids. The
        /// events carry account 0 and empty strings, as in the DataRowView overload.
        /// </summary>
        public static bool MoveMails(int sourceFolderID, int destinationFolderID, IEnumerable<int> emailIds)
        {
            bool result = EmailApp.Instance.DataAccess.MoveMails(sourceFolderID, destinationFolderID, emailIds);

            if (result)
            {
                foreach (int id in emailIds)
                {
                    MailCentral.Instance.FireSingleMailDeleted(0, sourceFolderID, id, "", "");
                }
            }
            return result;
           
        }

        /// <summary>
        /// resetOriginFolderId is passed through unchanged. The events use each row's own FOLDERID
        /// column, not sourceFolderID.
        /// </summary>
        internal static bool MoveMails(int sourceFolderID, int destinationFolderID, bool resetOriginFolderId, List<DataRowView> rows)
        {
            bool result= EmailApp.Instance.DataAccess.MoveMails(sourceFolderID, destinationFolderID, resetOriginFolderId, rows);
            
            if (result)
            {
                foreach (var item in rows)
                {
                    MailCentral.Instance.FireSingleMailDeleted((int)item["ACCOUNTID"],(int) item["FOLDERID"], (int)item["EMAILID"], item["EMAILIDSERVER"].ToString(), item["FILENAME"].ToString());
                }
            }
            return result;
        }

        /// <summary>
        /// The events take the account, folder, id, server id and filename from each Email object.
        /// </summary>
        internal static bool MoveMails(int sourceFolderID, int destinationFolderID, List<Email> rows)
        {
            bool result = EmailApp.Instance.DataAccess.MoveMails(sourceFolderID, destinationFolderID, rows);

            if (result)
            {
                foreach (var item in rows)
                {
                    MailCentral.Instance.FireSingleMailDeleted(item.AccountId, item.FolderId, item.EmailId, item.EmailIdServer, item.Filename);
                }

            }
            return result;
        }
        #endregion
       
       

        #endregion

        #region Category
        internal static bool setCategory(int emailId, int categoryVal)
        {
            return EmailApp.Instance.DataAccess.setCategory(emailId,categoryVal);
        }
        #endregion

        #region Combobox related
        /// <summary>
        /// IMAP accounts list their own folders in the name-sorted order the data layer returns.
        /// Other accounts list the shared POP folders. An unknown account id gives an empty list
        /// rather than null.
        /// </summary>
        internal static List<ComboObject> getOtherFolder(int accountId)
        {
            List<ComboObject> cbo = new List<ComboObject>();
            MailAccount account = getAccountById(accountId);
            if (account != null)
            {
                DataTable dt;
                if (account.IsImap)
                {
                    dt = EmailApp.Instance.DataAccess.GetNameSortedFoldersOfAccount(accountId);
                }
                else
                {
                    dt = EmailApp.Instance.DataAccess.GetPopFolders();
                }
                foreach (DataRow row in dt.Rows)
                {


                    // The account's IsImap flag decides whether each item shows FOLDERNAME or
                    // DISPLAYNAME.
                    cbo.Add(new ComboObject(row, account.IsImap));

                }
            }
            return cbo;
        }

        /// <summary>
        /// Local folders are always built as non-IMAP items, so they show DISPLAYNAME.
        /// </summary>
        internal static List<ComboObject> getLocalFolders()
        {
            List<ComboObject> cbo = new List<ComboObject>();
            DataTable local = EmailApp.Instance.DataAccess.GetPopFolders();
            foreach (DataRow row in local.Rows)
            {


                cbo.Add(new ComboObject(row, false));

            }
            return cbo;
        }

        /// <summary>
        /// Lists every folder of every account and picks the label per row from that row's ISIMAP
        /// column.
        /// </summary>
        internal static List<ComboObject> getOtherFolder()
        {
            List<ComboObject> cbo = new List<ComboObject>();
            
            DataTable dt=EmailApp.Instance.DataAccess.GetAllFolders();
            bool isimap;
            foreach(DataRow row in dt.Rows){
                // ISIMAP is read as a string. Only "1" counts as IMAP, and any other text counts
                // as POP. A non-string value, DBNull included, throws InvalidCastException.
                isimap = (((string)row["ISIMAP"]) == "1" ? true : false);
                cbo.Add(new ComboObject(row, isimap));
            }
            return cbo;
        }

        /// <summary>
        /// A null account gives an empty list. IMAP accounts offer all of their own folders, and
        /// other accounts offer the POP move-target folders.
        /// </summary>
        internal static List<ComboObject> getMoveTargets(MailAccount account, int currentFolderId)
        {
            List<ComboObject> cbo = new List<ComboObject>();
            if (account != null)
            {
                DataTable dt;
                if (account.IsImap)
                {
                    dt = EmailApp.Instance.DataAccess.GetFoldersOfAccount(account.AccountId);
                }
                else
                {
                    dt = EmailApp.Instance.DataAccess.GetPopMoveTargetFolders();
                }
                foreach (DataRow row in dt.Rows)
                {


                    cbo.Add(new ComboObject(row, account.IsImap));

                }
            }
            return cbo;
        }



        #endregion

        #region TreeView Binding Datasource

        /// <summary>
        /// One MailFolder per row returned by the trash-folder query, in table order.
        /// </summary>
        internal static List<MailFolder> getAllTrashFolders()
        {
            List<MailFolder> folders = new List<MailFolder>();
            DataTable tdt = EmailApp.Instance.DataAccess.GetAllTrashFolders();
            foreach (DataRow row in tdt.Rows)
            {
                folders.Add(new MailFolder(row));
            }
            return folders;
        }

        public static List<MailFolder> getFoldersOfAccount(int accountId)
        {
            List<MailFolder> folders = new List<MailFolder>();
            DataTable tdt = EmailApp.Instance.DataAccess.GetFoldersOfAccount(accountId);
            foreach (DataRow row in tdt.Rows)
            {
                folders.Add(new MailFolder(row));
            }
            return folders;

        }

        /// <summary>
        /// Folders the data layer returns as having no account, wrapped one MailFolder per row.
        /// </summary>
        public static List<MailFolder> getFoldersWithoutAccount()
        {
            List<MailFolder> folders = new List<MailFolder>();
            DataTable tdt = EmailApp.Instance.DataAccess.GetFoldersWithouAccount();
            foreach (DataRow row in tdt.Rows)
            {
                folders.Add(new MailFolder(row));
            }
            return folders;
        }

        /// <summary>
        /// Returns every stored folder. With addVirtualFolders true it also puts three built-in
        /// entries in front: a virtual root, then unread, then inbox.
        /// </summary>
        public static List<MailFolder> getAllFolders(bool addVirtualFolders)
        {
            List<MailFolder> folders = new List<MailFolder>();
            DataTable tdt = EmailApp.Instance.DataAccess.GetAllFolders();
            foreach (DataRow row in tdt.Rows)
            {
                folders.Add(new MailFolder(row));
            }
            
            
            // Inserting at 0, 1 and 2 in turn keeps the order root, unread, inbox ahead of all
            // database folders.
            if (addVirtualFolders) {

                MailFolder quick = new MailFolder();
                    quick.AccountID = Constants.AllAccountsId;
                    quick.FolderName = "vquick";
                    quick.DisplayName = Strings.VIRTUALFOLDER_ROOT;
                    quick.IsImap = false;
                    quick.IsIncoming = true;
                    quick.IsStatic = true;
                    // ParentFolderID -1 makes this the top of the virtual branch. The unread and
                    // inbox entries hang under it through Constants.vRootFolderId.
                    quick.ParentFolderID = -1;
                    quick.SetVirtualFolderId(Constants.vRootFolderId);
                    // Only the root gets a TreeSort value. It is the text "01" followed by its
                    // display name.
                    quick.TreeSort = "01" + quick.DisplayName;
                    folders.Insert(0, quick);
                    
                    MailFolder unread = new MailFolder();
                    unread.AccountID = Constants.AllAccountsId;
                    unread.FolderName = "vunread";
                    unread.DisplayName = Strings.VIRTUALFOLDER_UNREAD;
                    unread.IsImap = false;
                    unread.IsIncoming = true;
                    unread.IsStatic = true;
                    unread.ParentFolderID = Constants.vRootFolderId;
                    unread.SetVirtualFolderId(Constants.vUnreadFolderId);
                    folders.Insert(1, unread);

                    MailFolder inbox = new MailFolder();
                    inbox.AccountID = Constants.AllAccountsId;
                    inbox.FolderName = "vinbox";
                    inbox.DisplayName = Strings.VIRTUALFOLDER_INBOX;
                    inbox.IsImap = false;
                    inbox.IsIncoming = true;
                    inbox.IsStatic = true;
                    inbox.ParentFolderID = Constants.vRootFolderId;
                    inbox.SetVirtualFolderId(Constants.vInboxFolderId);
                    folders.Insert(2, inbox);
            }
            return folders;
        }

        
        #endregion
      
      
        

        #region DELETE

        internal static LastImapSync getLastSync(int accountId)
        {
            return EmailApp.Instance.DataAccess.GetLastImapSync(accountId);
        }

        internal static bool SetLastSyncDate(int accountId)
        {
            return EmailApp.Instance.DataAccess.UpdateLastSyncDate(accountId);
        }

        
        /// <summary>
        /// Pass-through to the data layer, keyed by account id.
        /// </summary>
        internal static bool AssignMailsOfAccountToImported(int accountId)
        {

            return EmailApp.Instance.DataAccess.AssignMailsOfAccountToImported(accountId);
        }

        /// <summary>
        /// Removes mail by account id. Unlike the list overloads, this one raises no
        /// FireSingleMailDeleted events.
        /// </summary>
        internal static bool DeleteMails(int accountId)
        {

            return EmailApp.Instance.DataAccess.DeleteMailOfAccounts(accountId);
        }

        


        

        /// <summary>
        /// Removes the folders of a whole account. DeleteFolder below removes a single folder by
        /// its id.
        /// </summary>
        internal static bool DeleteFolders(int accountId)
        {
            return EmailApp.Instance.DataAccess.DeleteFolders(accountId);
        }

        internal static bool DeleteFolder(int folderId)
        {
            return EmailApp.Instance.DataAccess.DeleteFolder(folderId);
        }

        internal static bool DeleteLastImapSync(int accountId)
        {
            return EmailApp.Instance.DataAccess.DeleteLastImapSync(accountId);
        }

        internal static bool DeleteDownloadList(int accountId)
        {
            return EmailApp.Instance.DataAccess.DeleteDownloadList(accountId);
        }

        internal static bool DeleteMailAccount(int accountId)
        {
            return EmailApp.Instance.DataAccess.DeleteAccount(accountId);
        }

        internal static bool DeleteRule(int ruleId)
        {
            return EmailApp.Instance.DataAccess.DeleteRule(ruleId);
        }

        internal static bool DeleteRuleAction(int ruleactionId)
        {
            return EmailApp.Instance.DataAccess.DeleteRuleAction(ruleactionId);
        }

        internal static bool DeleteRuleCondition(int ruleConditionId)
        {
            return EmailApp.Instance.DataAccess.DeleteRuleCondition(ruleConditionId);
        }

        internal static bool DeleteSiganture(int signatureId)
        {
            return EmailApp.Instance.DataAccess.DeleteSignature(signatureId);
        }

        /// <summary>
        /// Only the name is passed on, with no account or parent folder to narrow the check.
        /// </summary>
        internal static bool SubfolderExists(string name)
        {
            return EmailApp.Instance.DataAccess.FolderExists(name);
        }

       


        #endregion

        #region Account Specific Folders



        /// <summary>
        /// Looks up a local folder by the name as given. Unlike getFolderByName, the name is not
        /// lowercased first. Gives null when no row matches.
        /// </summary>
        internal static MailFolder getLocalPopFolder(string name)
        {
            DataTable dt = EmailApp.Instance.DataAccess.GetLocalFolderByName(name);
            if (dt.Rows.Count > 0)
            {
                return new MailFolder(dt.Rows[0]);
            }
            return null;

        }

        /// <summary>
        /// The isImap argument chooses the branch, not account.IsImap. For IMAP, each stored
        /// FOLDERNAME has "/" replaced by the account's delimiter and is uppercased, then compared
        /// with the uppercased ImapInboxFolder. For example, stored "INBOX/Work" with delimiter "."
        /// becomes "INBOX.WORK" and matches a setting of "Inbox.Work". The first match wins, and -1
        /// means none matched.
        /// </summary>
        internal static int getInboxIdOfAccount(MailAccount account,bool isImap)
        {
             if (isImap)
            {
                DataTable dt = EmailApp.Instance.DataAccess.GetFoldersOfAccount(account.AccountId);
                String name = "";
                int id = -1;
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    name = (string)dt.Rows[i]["FOLDERNAME"];
                    name = name.Replace("/", account.ImapDelimiter).ToUpper();
                    if (name == account.ImapInboxFolder.ToUpper())
                    {
                        id = (int)dt.Rows[i]["FOLDERID"];
                        break;
                    }
                }
                return id;
            }
            else
            {
                MailFolder folder = getLocalPopFolder("inbox");

                // Non-IMAP accounts share the local "inbox" folder; -1 when it is missing.
                if (folder != null) { return folder.FolderID; }

                return -1;
            }
         
        }

        /// <summary>
        /// Same name-matching scan as getInboxIdOfAccount, against ImapSentFolder, with the local
        /// "sent" folder for non-IMAP.
        /// </summary>
        internal static int getSentFolderIdOfAccount(MailAccount account, bool isImap)
        {
            if (isImap)
            {
                DataTable dt = EmailApp.Instance.DataAccess.GetFoldersOfAccount(account.AccountId);
                String name = "";
                int id = -1;
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    name = (string)dt.Rows[i]["FOLDERNAME"];
                    name = name.Replace("/", account.ImapDelimiter).ToUpper();
                    if (name == account.ImapSentFolder.ToUpper())
                    {
                        id = (int)dt.Rows[i]["FOLDERID"];
                        break;
                    }
                }
                return id;
            }
            else
            {
                MailFolder folder = getLocalPopFolder("sent");

                if (folder != null) { return folder.FolderID; }

                return -1;
            }
        }

        /// <summary>
        /// Returns the sent folder object instead of its id. It uses account.IsImap rather than a
        /// separate flag and gives null when nothing matches in either branch.
        /// </summary>
        internal static MailFolder getSentFolderOfAccount(MailAccount account)
        {
            MailFolder mf = null;
            if (account.IsImap)
            {
                DataTable dt = EmailApp.Instance.DataAccess.GetFoldersOfAccount(account.AccountId);
                String name = "";
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    name = (string)dt.Rows[i]["FOLDERNAME"];
                    name = name.Replace("/", account.ImapDelimiter).ToUpper();
                    if (name == account.ImapSentFolder.ToUpper())
                    {
                        mf = new MailFolder(dt.Rows[i]);
                        return mf;
                    }
                }
               
            }
            else
            {
                MailFolder folder = getLocalPopFolder("sent");

                if (folder != null) { return folder; }

            }
            return mf;
        }

        /// <summary>
        /// Same matching as the other folder-id lookups, against ImapDraftFolder, with the local
        /// "draft" folder when the account is not IMAP.
        /// </summary>
        internal static int getDraftIdOfAccount(MailAccount account)
        {
            if (account.IsImap)
            {
                DataTable dt = EmailApp.Instance.DataAccess.GetFoldersOfAccount(account.AccountId);
                String name = "";
                int id = -1;
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    name = (string)dt.Rows[i]["FOLDERNAME"];
                    name = name.Replace("/", account.ImapDelimiter).ToUpper();
                    if (name == account.ImapDraftFolder.ToUpper())
                    {
                        id = (int)dt.Rows[i]["FOLDERID"];
                        break;
                    }
                }
                return id;
            }
            else
            {
                MailFolder folder = getLocalPopFolder("draft");

                if (folder != null) { return folder.FolderID; }

                return -1;
            }
        }

        /// <summary>
        /// Same scan as the other folder-id lookups.
        /// </summary>
        public static int getTrashIdOfAccount(MailAccount account)
        {
            
            if (account.IsImap)
            {
                DataTable dt = EmailApp.Instance.DataAccess.GetFoldersOfAccount(account.AccountId);
                String name = "";
                int id = -1;
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    name = (string)dt.Rows[i]["FOLDERNAME"];
                    name = name.Replace("/", account.ImapDelimiter).ToUpper();
                    // A null ImapTrashFolder is compared as an empty string, so it does not throw,
                    // and the result is normally -1.
                    if (name == (account.ImapTrashFolder ?? "").ToUpper())
                    {
                        id = (int)dt.Rows[i]["FOLDERID"];
                        break;
                    }
                }
                return id;
            }
            else
            {
                MailFolder folder = getLocalPopFolder("trash");

                if (folder != null) { return folder.FolderID; }

                return -1;
            }
        }



        /// <summary>
        /// Returns the imported-mails account id when exactly one such account exists. Zero or
        /// several rows both lead to creating one and returning what Create returns.
        /// </summary>
        internal static int getImportedAccountId()
        {
            DataTable dt = EmailApp.Instance.DataAccess.GetImportedMailsAccount();
            if (dt.Rows.Count == 1)
            {
                return (int)dt.Rows[0]["ACCOUNTID"];
            }
            return createImportedMailsAccount();
            
        }

        /// <summary>
        /// Builds a POP account with the fixed id Constants.ImportedAccountId and the resource
        /// string Strings.IMPORT_FOLDER_NAME as its name, then stores it through the shared data
        /// layer.
        /// </summary>
        private static int createImportedMailsAccount()
        {
            MailAccount account = new MailAccount();
            account.AccountName = Strings.IMPORT_FOLDER_NAME;
            account.IsImap = false;
            account.AccountId = Constants.ImportedAccountId;
            
            return account.Create(EmailApp.Instance.DataAccess,false);
            
        }

        /// <summary>
        /// The lookup uses whatever value Strings.IMPORT_FOLDER_NAME has at call time, the same
        /// value createImportedMailsFolder stores as the folder name. Exactly one match returns its
        /// id; zero or several lead to creating a new folder.
        /// </summary>
        internal static int getImportedFolderId()
        {
            DataTable dt = EmailApp.Instance.DataAccess.GetLocalFolderByName(Strings.IMPORT_FOLDER_NAME);
            if (dt.Rows.Count == 1)
            {
                return (int)dt.Rows[0]["FOLDERID"];
            }
            return createImportedMailsFolder();
        }

        /// <summary>
        /// Creates the imported folder under the local "localfolders" folder. If that folder is
        /// missing, localFolders is null and reading FolderID throws. The database row is written
        /// before the directory is made, so a failure creating the directory leaves the row in
        /// place.
        /// </summary>
        private static int createImportedMailsFolder()
        {
            EmailModule.EmailDB.BLL.MailFolder localFolders= getLocalPopFolder("localfolders");
            MailFolder folder = new MailFolder();
            folder.AccountID = -1;
            folder.DisplayName = Strings.IMPORT_FOLDER_NAME;
            folder.FolderName = Strings.IMPORT_FOLDER_NAME;
            folder.IsImap = false;
            folder.IsIncoming = true;
            folder.ParentFolderID = localFolders.FolderID;
            int id = folder.Create(EmailApp.Instance.DataAccess);
            // The directory on disk has the same name as the folder and sits under
            // MailDataLocalFolders; it is only created when it does not already exist.
            string importfolder = System.IO.Path.Combine(EmailApp.Instance.MailDataLocalFolders, Strings.IMPORT_FOLDER_NAME);
            if (!Directory.Exists(importfolder))
            {
                Directory.CreateDirectory(importfolder);
            }
            return id;
        }
        #endregion

  
        internal static Dictionary<int, int> GetUnreadFolderDict()
        {
            return EmailApp.Instance.DataAccess.GetUnreadMailsPerFolder();
        }
     

        /// <summary>
        /// True as soon as the data layer returns at least one child row for the folder.
        /// </summary>
        internal static bool folderHasChildFolders(int folderId)
        {
            DataTable dt = EmailApp.Instance.DataAccess.GetChildFolders(folderId);
            return dt.Rows.Count > 0;
        }
    }

    /// <summary>
    /// A combo-box item that pairs a folder id with its text. ToString returns the text, which is
    /// what a WinForms ComboBox shows for plain objects.
    /// </summary>
    class ComboObject
    {
        string name;
        int id;

        public ComboObject(int id,string name)
        {
            this.id = id;
            this.name = name;
        }
        /// <summary>
        /// IMAP folders are labelled by FOLDERNAME and all others by DISPLAYNAME. Both columns must
        /// hold strings and FOLDERID must be an int, or the casts throw.
        /// </summary>
        public ComboObject(DataRow row, bool isImap)
        {
            id = (int)row["FOLDERID"];
            name = isImap ? ((string)row["FOLDERNAME"]) : ((string)row["DISPLAYNAME"]);
        }

        public string Name  	
        {
	        get { return name;}
	        set { name = value;}
        }
        public int Id  	
        {
	        get { return id;}
	        set { id = value;}
        }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// A combo-box item for a signature: it holds the id and shows the signature's name through
    /// ToString.
    /// </summary>
    class ComboObjectSignature
    {
        String value;
        int id;

        public ComboObjectSignature(int id, string value)
        {
            this.id = id;
            this.value = value;
        }
        public ComboObjectSignature(Signature signature )
        {
            id = signature.SignatureId;
            value = signature.Name;
        }

        public string Value  	
        {
	        get { return value;}
	        set { this.value = value;}
        }
        public int Id  	
        {
	        get { return id;}
	        set { id = value;}
        }

        public override string ToString()
        {
            return Value;
        }
    }

    /// <summary>
    /// A combo-box item whose id and text come from columns named by the caller. The id column must
    /// hold an int and the text column a string, so DBNull in either throws InvalidCastException.
    /// </summary>
    class ComboObjectCommonId
    {
        String value;
        int id;

      
        public ComboObjectCommonId(DataRow row, string idmember, string valuemember)
        {
            id = (int)row[idmember];
            value = (string)row[valuemember];
        }

        public string Value  	
        {
	        get { return value;}
	        set { this.value = value;}
        }
        public int Id  	
        {
	        get { return id;}
	        set { id = value;}
        }

        public override string ToString()
        {
            return Value;
        }
    }
}
