/*
 * Writes new rows into the Firebird mail database and reads folder lists back as DataTables. The
 * rows are accounts, signatures, folders, emails with their download-log entries, IMAP sync
 * markers, and mail rules with their actions and conditions. Every database method opens its own
 * FbConnection from the shared connectionString field, runs its statements and closes the
 * connection in a finally block, so no connection outlives a call. Most inserts use Firebird's
 * RETURNING clause so that ExecuteScalar hands back the generated key, which the method returns.
 * Ids of 0 or -1 on the business objects are mostly written as NULL, and the folder queries later
 * filter on that with IS NULL and IS NOT NULL; only InsertEmail groups two statements in one
 * transaction.
 */
using System;
using System.Data;
using FirebirdSql.Data.FirebirdClient;
using EmailModule.EmailDB;
using EmailModule.EmailDB.BLL;
using EmailModule.EmailDB.BLL.Rules;

namespace EmailModule.EmailDB.DAL
{
    /// <summary>
    /// DataAccess layer
    /// </summary>
    public partial class DataAccess
    {
        #region Insert Methods

        /// <summary>
        /// Inserts every account setting in one statement and gets the generated ACCOUNTID back.
        /// Booleans become the integers 1 or 0, while the read-receipt response is stored as its
        /// ToString text. After the insert, the new id is written into account.AccountId and only
        /// then is MailCentral's account-created event raised, so listeners see the stored id. If
        /// the insert throws, no event is raised, the connection is still closed and the exception
        /// reaches the caller.
        /// </summary>
        internal Int32 InsertMailAccount(MailAccount account)
        {
            // Declared outside the try so the finally block can close whatever was opened; it
            // stays null if the constructor throws.
            FbConnection cn = null;
            // A failing insert leaves the method by exception before the return, so callers never
            // receive this -1 from a failed insert.
            Int32 oID = -1;
            try
            {
                // A new connection per call; if Open throws, cn is already set and the finally
                // block still calls Close on it.
                cn = new FbConnection(connectionString);
                cn.Open();

                // The column list and the VALUES placeholders match by position, so adding a
                // column means adding it to both lists and binding a parameter for it below.
                String sql = "INSERT INTO MAILACCOUNT (ACCOUNTNAME, OWNERNAME, MAILADDRESS, INSERVER, INPORT, INUSER, INPASS, INSECURE, INAUTOGET, ININTERVAL, RECEIVEONSTART, OUTSERVER, OUTPORT, OUTUSER, OUTPASS, OUTNEEDSAUTH, OUTSECURE, IMAP, POPLEAVEONSERVER, IMAPSAVEDRAFTS, IMAPSAVESENT, IMAPDRAFTFOLDER, IMAPSENTFOLDER, IMAPTRASHFOLDER, IMAPINBOXFOLDER, IMAPOFFLINE, IMAPDELIMITER, REQUESTREADRECEIPT, REQUESTDELIVERYRECEIPT, RESPONDREADRECEIPT, USEHTML, ISDEFAULT, NEW_SIGNATUREID, REPLY_SIGNATUREID,FWD_SIGNATUREID, COLORVALUE) VALUES (@accountname, @ownername, @mailaddress, @inserver, @inport, @inuser, @inpass, @insecure, @inautoget, @ininterval, @receiveonstart, @outserver, @outport, @outuser, @outpass, @outneedsauth, @outsecure, @imap, @popleaveonserver, @imapsavedrafts, @imapsavesent, @imapdraftfolder, @imapsentfolder, @imaptrashfolder, @imapinboxfolder, @imapoffline, @imapdelimiter, @requestreadreceipt, @requestdeliveryreceipt, @respondreadreceipt, @usehtml, @isdefault, @new_signature, @reply_signature, @fwd_signature, @colorvalue) RETURNING ACCOUNTID;";
                
                FbCommand cmd = new FbCommand(sql, cn);

                cmd.Parameters.Add("@accountname", account.AccountName);
                cmd.Parameters.Add("@ownername", account.OwnerName);
                cmd.Parameters.Add("@mailaddress", account.MailAddress);

                cmd.Parameters.Add("@inserver", account.InServer);
                cmd.Parameters.Add("@inport", account.InPort);
                cmd.Parameters.Add("@inuser", account.InUser);
                cmd.Parameters.Add("@inpass", account.InPass);
                // Yes/no settings are sent as the integers 1 or 0 rather than as booleans; the
                // same conversion is used for every flag column below.
                cmd.Parameters.Add("@insecure", account.InSecure ? 1 : 0);
                cmd.Parameters.Add("@inautoget", account.InAutoGet ? 1 : 0);
                cmd.Parameters.Add("@ininterval", account.InInterval);
                cmd.Parameters.Add("@receiveonstart", account.ReceiveOnStart ? 1 : 0);

                cmd.Parameters.Add("@outserver", account.OutServer);
                cmd.Parameters.Add("@outport", account.OutPort);
                cmd.Parameters.Add("@outuser", account.OutUser);
                cmd.Parameters.Add("@outpass", account.OutPass);
                cmd.Parameters.Add("@outneedsauth", account.OutNeedsAuth ? 1 : 0);
                cmd.Parameters.Add("@outsecure", account.OutSecure ? 1 : 0);

                cmd.Parameters.Add("@imap", account.IsImap ? 1 : 0);
                cmd.Parameters.Add("@popleaveonserver", account.PopLeaveOnServer ? 1 : 0);

                cmd.Parameters.Add("@imapsavedrafts", account.ImapSaveDrafts ? 1 : 0);
                cmd.Parameters.Add("@imapsavesent", account.ImapSaveSent ? 1 : 0);
                cmd.Parameters.Add("@imapdraftfolder", account.ImapDraftFolder);
                cmd.Parameters.Add("@imapsentfolder", account.ImapSentFolder);
                cmd.Parameters.Add("@imaptrashfolder", account.ImapTrashFolder);
                cmd.Parameters.Add("@imapinboxfolder", account.ImapInboxFolder);
                cmd.Parameters.Add("@imapoffline", account.ImapOffline ? 1 : 0);
                cmd.Parameters.Add("@imapdelimiter", account.ImapDelimiter);

                cmd.Parameters.Add("@requestreadreceipt", account.RequestReadReceipt ? 1 : 0);
                cmd.Parameters.Add("@requestdeliveryreceipt", account.RequestDeliveryReceipt ? 1 : 0);
                // Unlike the other receipt settings, this one is not turned into 1 or 0; its
                // ToString text is stored.
                cmd.Parameters.Add("@respondreadreceipt", account.RespondReadReceipt.ToString());
                cmd.Parameters.Add("@usehtml", account.UseHtml ? 1 : 0);

                cmd.Parameters.Add("@isdefault", account.IsDefault ? 1 : 0);

                // A signature id of 0 or -1 means no signature is chosen and is written as NULL.
                // For example, NewSigId 0 stores NULL in NEW_SIGNATUREID, while NewSigId 4 stores
                // 4; any other value, including other negatives, is passed through.
                if (account.NewSigId == 0 || account.NewSigId == -1)
                {
                    cmd.Parameters.Add("@new_signature", null);
                }
                else
                {
                    cmd.Parameters.Add("@new_signature", account.NewSigId);
                }

                if (account.RplSigId == 0 || account.RplSigId == -1)
                {
                    cmd.Parameters.Add("@reply_signature", null);
                }
                else
                {
                    cmd.Parameters.Add("@reply_signature", account.RplSigId);
                }
                if (account.FwdSigId == 0 || account.FwdSigId == -1)
                {
                    cmd.Parameters.Add("@fwd_signature", null);
                }
                else
                {
                    cmd.Parameters.Add("@fwd_signature", account.FwdSigId);
                }

                cmd.Parameters.Add("@colorvalue", account.ColorValue);
                // RETURNING makes the insert yield the generated ACCOUNTID as a scalar; the cast
                // expects it to arrive as a 32-bit integer.
                oID = (Int32)cmd.ExecuteScalar();
                // Written back before the event below so the account object already carries its
                // database id when listeners receive it.
                account.AccountId = oID;

                // Raised inside the try, so an exception thrown by a listener also propagates to
                // the caller, after the finally block has closed the connection.
                MailCentral.Instance.FireAccountCreated(account);
            }
            finally
            {
                if (cn != null)
                    cn.Close();
            }

            return oID;
        }


        /// <summary>
        /// Performs the same insert, signature handling and account-created event as the
        /// single-argument overload. The difference is that ACCOUNTID is bound from
        /// account.AccountId instead of being generated by the database.
        /// </summary>
        internal Int32 InsertMailAccount(MailAccount account, Boolean insertId)
        {
            FbConnection cn = null;
            Int32 oID = -1;
            try
            {
                cn = new FbConnection(connectionString);
                cn.Open();

                String sql = "INSERT INTO MAILACCOUNT (ACCOUNTID, ACCOUNTNAME, OWNERNAME, MAILADDRESS, INSERVER, INPORT, INUSER, INPASS, INSECURE, INAUTOGET, ININTERVAL, RECEIVEONSTART, OUTSERVER, OUTPORT, OUTUSER, OUTPASS, OUTNEEDSAUTH, OUTSECURE, IMAP, POPLEAVEONSERVER, IMAPSAVEDRAFTS, IMAPSAVESENT, IMAPDRAFTFOLDER, IMAPSENTFOLDER, IMAPTRASHFOLDER, IMAPINBOXFOLDER, IMAPOFFLINE, IMAPDELIMITER, REQUESTREADRECEIPT, REQUESTDELIVERYRECEIPT, RESPONDREADRECEIPT, USEHTML, ISDEFAULT, NEW_SIGNATUREID, REPLY_SIGNATUREID,FWD_SIGNATUREID, COLORVALUE) VALUES (@accountid, @accountname, @ownername, @mailaddress, @inserver, @inport, @inuser, @inpass, @insecure, @inautoget, @ininterval, @receiveonstart, @outserver, @outport, @outuser, @outpass, @outneedsauth, @outsecure, @imap, @popleaveonserver, @imapsavedrafts, @imapsavesent, @imapdraftfolder, @imapsentfolder, @imaptrashfolder, @imapinboxfolder, @imapoffline, @imapdelimiter, @requestreadreceipt, @requestdeliveryreceipt, @respondreadreceipt, @usehtml, @isdefault, @new_signature, @reply_signature, @fwd_signature, @colorvalue) RETURNING ACCOUNTID;";
                
                FbCommand cmd = new FbCommand(sql, cn);

                // This is the only parameter absent from the other overload; it fills the leading
                // ACCOUNTID column.
                cmd.Parameters.Add("@accountid", account.AccountId);
                cmd.Parameters.Add("@accountname", account.AccountName);
                cmd.Parameters.Add("@ownername", account.OwnerName);
                cmd.Parameters.Add("@mailaddress", account.MailAddress);

                cmd.Parameters.Add("@inserver", account.InServer);
                cmd.Parameters.Add("@inport", account.InPort);
                cmd.Parameters.Add("@inuser", account.InUser);
                cmd.Parameters.Add("@inpass", account.InPass);
                cmd.Parameters.Add("@insecure", account.InSecure ? 1 : 0);
                cmd.Parameters.Add("@inautoget", account.InAutoGet ? 1 : 0);
                cmd.Parameters.Add("@ininterval", account.InInterval);
                cmd.Parameters.Add("@receiveonstart", account.ReceiveOnStart ? 1 : 0);

                cmd.Parameters.Add("@outserver", account.OutServer);
                cmd.Parameters.Add("@outport", account.OutPort);
                cmd.Parameters.Add("@outuser", account.OutUser);
                cmd.Parameters.Add("@outpass", account.OutPass);
                cmd.Parameters.Add("@outneedsauth", account.OutNeedsAuth ? 1 : 0);
                cmd.Parameters.Add("@outsecure", account.OutSecure ? 1 : 0);

                cmd.Parameters.Add("@imap", account.IsImap ? 1 : 0);
                cmd.Parameters.Add("@popleaveonserver", account.PopLeaveOnServer ? 1 : 0);

                cmd.Parameters.Add("@imapsavedrafts", account.ImapSaveDrafts ? 1 : 0);
                cmd.Parameters.Add("@imapsavesent", account.ImapSaveSent ? 1 : 0);
                cmd.Parameters.Add("@imapdraftfolder", account.ImapDraftFolder);
                cmd.Parameters.Add("@imapsentfolder", account.ImapSentFolder);
                cmd.Parameters.Add("@imaptrashfolder", account.ImapTrashFolder);
                cmd.Parameters.Add("@imapinboxfolder", account.ImapInboxFolder);
                cmd.Parameters.Add("@imapoffline", account.ImapOffline ? 1 : 0);
                cmd.Parameters.Add("@imapdelimiter", account.ImapDelimiter);

                cmd.Parameters.Add("@requestreadreceipt", account.RequestReadReceipt ? 1 : 0);
                cmd.Parameters.Add("@requestdeliveryreceipt", account.RequestDeliveryReceipt ? 1 : 0);
                cmd.Parameters.Add("@respondreadreceipt", account.RespondReadReceipt.ToString());
                cmd.Parameters.Add("@usehtml", account.UseHtml ? 1 : 0);

                cmd.Parameters.Add("@isdefault", account.IsDefault ? 1 : 0);

                // Same rule as the other overload: 0 or -1 means no signature and is stored as
                // NULL.
                if (account.NewSigId == 0 || account.NewSigId == -1)
                {
                    cmd.Parameters.Add("@new_signature", null);
                }
                else
                {
                    cmd.Parameters.Add("@new_signature", account.NewSigId);
                }

                if (account.RplSigId == 0 || account.RplSigId == -1)
                {
                    cmd.Parameters.Add("@reply_signature", null);
                }
                else
                {
                    cmd.Parameters.Add("@reply_signature", account.RplSigId);
                }
                if (account.FwdSigId == 0 || account.FwdSigId == -1)
                {
                    cmd.Parameters.Add("@fwd_signature", null);
                }
                else
                {
                    cmd.Parameters.Add("@fwd_signature", account.FwdSigId);
                }

                cmd.Parameters.Add("@colorvalue", account.ColorValue);
                // The value returned by RETURNING replaces account.AccountId, so the object holds
                // exactly the id that was stored.
                oID = (Int32)cmd.ExecuteScalar();
                account.AccountId = oID;

                MailCentral.Instance.FireAccountCreated(account);
            }
            finally
            {
                if (cn != null)
                    cn.Close();
            }

            return oID;
        }
        /// <summary>
        /// The method insert new entry for Signature table and returns the signature id of the new entry.
        /// </summary>
        /// <param name="signature">The Signature object which wanted to write into db.</param>
        internal Int32 InsertSignature(Signature signature)
        {
            FbConnection cn = null;
            Int32 oID = -1;
            try
            {
                cn = new FbConnection(connectionString);
                cn.Open();

                // Only the name and content are stored. The returned SIGNATUREID is the kind of id
                // that the account inserts bind as NEW_, REPLY_ or FWD_SIGNATUREID when it is
                // neither 0 nor -1.
                String sql = "INSERT INTO SIGNATURE (NAME, CONTENT) VALUES (@name, @content) RETURNING SIGNATUREID;";
                
                FbCommand cmd = new FbCommand(sql, cn);

                cmd.Parameters.Add("@name", signature.Name);
                cmd.Parameters.Add("@content", signature.Content);
                oID = (Int32)cmd.ExecuteScalar();
            }
            finally
            {
                if (cn != null)
                    cn.Close();
            }

            return oID;
        }

        /// <summary>
        /// Inserts one folder row and returns the generated FOLDERID. Parent and account ids of 0
        /// or -1 become NULL, which decides what the readers below return: a NULL parent keeps the
        /// folder out of GetAllFolders, and a NULL account puts it in GetFoldersWithouAccount. For
        /// example, ParentFolderID 0 with AccountID 3 stores a root folder owned by account 3;
        /// GetFoldersOfAccount(3) returns it but GetAllFolders does not.
        /// </summary>
        internal Int32 InsertMailFolder(MailFolder folder)
        {
            FbConnection cn = null;
            Int32 oID = -1;
            try
            {
                cn = new FbConnection(connectionString);
                cn.Open();

                String sql = "INSERT INTO MAILFOLDER (FOLDERNAME, DISPLAYNAME, PARENTFOLDERID, ISIMAP, ISSTATIC, ISINCOMING, ACCOUNTID) VALUES (@foldername, @displayname, @parentfolderid, @isimap, @isstatic, @isincoming, @accountid) RETURNING FOLDERID;";
                
                FbCommand cmd = new FbCommand(sql, cn);

                cmd.Parameters.Add("@foldername", folder.FolderName);
                cmd.Parameters.Add("@displayname", folder.DisplayName);

                if (folder.ParentFolderID == -1 || folder.ParentFolderID == 0)
                {
                    cmd.Parameters.Add("@parentfolderid", null);
                }
                else
                {
                    cmd.Parameters.Add("@parentfolderid", folder.ParentFolderID);
                }
                cmd.Parameters.Add("@isimap", folder.IsImap ? 1 : 0);
                cmd.Parameters.Add("@isstatic", folder.IsStatic ? 1 : 0);
                cmd.Parameters.Add("@isincoming", folder.IsIncoming ? 1 : 0);
                if (folder.AccountID == -1 || folder.AccountID == 0)
                {
                    cmd.Parameters.Add("@accountid", null);
                }
                else
                {
                    cmd.Parameters.Add("@accountid", folder.AccountID);
                }

                oID = (Int32)cmd.ExecuteScalar();
            }
            finally
            {
                if (cn != null)
                    cn.Close();
            }

            return oID;
        }

        /// <summary>
        /// Stores an email's header data and, when asked, logs its server id in DOWNLOADLIST, both
        /// inside one transaction so that both rows are committed or neither is. The generated
        /// EMAILID is returned. Any exception is caught: the transaction is rolled back, the
        /// connection is closed, and the caller receives no exception, only mailId's value at that
        /// moment, which is -1 if the email insert itself failed.
        /// </summary>
        internal Int32 InsertEmail(Email mail, Boolean addDownloadedEntry)
        {
            FbConnection cn = null;
            FbTransaction trans = null;
            Int32 mailId = -1;
            try
            {
                cn = new FbConnection(connectionString);
                cn.Open();
                // Both inserts below are bound to this transaction, so the single commit further
                // down makes their rows visible together.
                trans = cn.BeginTransaction();

                String sql = "INSERT INTO EMAIL (ACCOUNTID, FOLDERID, FROMADDRESS, TOADDRESS, SUBJECT, RECEIVED, FILENAME, FILESIZE, STATUSVAL, CATEGORYVAL, ORGFOLDERID, HASATTACHMENT, UNREAD, EMAILIDSERVER, PREVIEW, BODYFETCHED) VALUES (@accountid, @folderid, @fromaddress, @toaddress, @subject, @received, @filename, @filesize, @statusval, @categoryval, @orgfolderid, @hasattachment, @unread, @emailidserver, @preview, @bodyfetched) RETURNING EMAILID;";
                
                FbCommand cmd = new FbCommand(sql, cn, trans);
                // Here only -1 means no account and becomes NULL; unlike the other id checks in
                // this class, 0 is passed through as an account id.
                if (mail.AccountId == -1)
                {
                    cmd.Parameters.Add("@accountid", null);
                }
                else
                {
                    cmd.Parameters.Add("@accountid", mail.AccountId);
                }

                cmd.Parameters.Add("@folderid", mail.FolderId);
                // From, To and Subject are cut to 255 characters by LimitString before binding.
                // For example, a 300-character subject is stored as its first 255 characters,
                // while shorter or null values pass through unchanged.
                cmd.Parameters.Add("@fromaddress", this.LimitString(mail.From.ToString(), 255));
                cmd.Parameters.Add("toaddress", this.LimitString(mail.To.ToString(), 255));
                cmd.Parameters.Add("@subject", this.LimitString(mail.Subject, 255));
                cmd.Parameters.Add("@received", mail.Date);
                cmd.Parameters.Add("@filename", mail.Filename);
                cmd.Parameters.Add("@filesize", mail.Size);
                cmd.Parameters.Add("@statusval", mail.Status);
                cmd.Parameters.Add("@categoryval", mail.Category);
                // An original-folder id of 0 or -1 is stored as NULL, as with the other optional
                // ids.
                if (mail.OrgFolderId == 0 || mail.OrgFolderId == -1)
                {
                    cmd.Parameters.Add("@orgfolderid", null);
                }
                else
                {
                    cmd.Parameters.Add("@orgfolderid", mail.OrgFolderId);
                }
                cmd.Parameters.Add("hasattachment", mail.HasAttachment ? 1 : 0);
                cmd.Parameters.Add("@unread", mail.Unread ? 1 : 0);
                cmd.Parameters.Add("@emailidserver", mail.EmailIdServer);
                // The preview text is capped at 4000 characters, using the same truncation as the
                // address fields.
                cmd.Parameters.Add("@preview", this.LimitString(mail.Preview, 4000));
                cmd.Parameters.Add("@bodyfetched", mail.BodyFetched ? 1 : 0);

                // Yields the new EMAILID through RETURNING; if this call throws, mailId keeps its
                // initial -1.
                mailId = (Int32)cmd.ExecuteScalar();

                // The download-log row is written only for mails that have an account and only
                // when addDownloadedEntry is true; a mail with AccountId -1 never gets one,
                // whatever the flag says.
                if (mail.AccountId != -1)
                {
                    if (addDownloadedEntry)
                    {
                        sql = "INSERT INTO DOWNLOADLIST(ACCOUNTID, EMAILIDSERVER) VALUES (@accountid, @emailidserver)";
                        // A fresh command reuses the same connection and transaction, so this row
                        // is committed or rolled back together with the email row.
                        cmd = new FbCommand(sql, cn, trans);
                        cmd.Parameters.Add("@accountid", mail.AccountId);
                        cmd.Parameters.Add("@emailidserver", mail.EmailIdServer);
                        cmd.ExecuteNonQuery();
                    }
                }
                trans.Commit();
            }
            catch 
            {
                // trans is null only if opening the connection or starting the transaction failed,
                // and in that case there is nothing to roll back.
                if (trans != null)
                {
                    trans.Rollback();
                }
            }
            finally
            {
                if (cn != null)
                    cn.Close();
            }
            return mailId;
        }

        /// <summary>
        /// Shortens the text form of value to at most p_MaxLength characters. Convert.ToString
        /// turns null into an empty string, so null or empty input returns the original object
        /// untouched, and so does text within the limit; only longer text comes back as a new
        /// string. For example, "abcdef" with limit 4 returns "abcd". A non-string value whose text
        /// exceeds the limit comes back as a truncated string, not as its original type.
        /// </summary>
        private object LimitString(object value, int p_MaxLength)
        {
            String temp = Convert.ToString(value);
            
            //empty check
            if (temp == "")
                return value;
            
            //trancation check
            if (temp.Length > p_MaxLength)
                return temp.Substring(0, p_MaxLength);
            else
                return value;
        }
        /// <summary>
        /// The method writes directly the downlaod log entry without creating a mail and writing it to email table.
        /// </summary>
        /// <param name="id">id of the mail on the server</param>
        /// <param name="accountId">id of the account the mail belongs to</param>
        internal void InsertDownLoadedEntry(String id, Int32 accountId)
        {
            FbConnection cn = null;
            try
            {
                cn = new FbConnection(connectionString);
                cn.Open();

                // Writes the same DOWNLOADLIST row shape that InsertEmail adds inside its
                // transaction, but on its own connection, with no transaction and no EMAIL row,
                // and no id is read back.
                String sql = "INSERT INTO DOWNLOADLIST(ACCOUNTID, EMAILIDSERVER) VALUES (@accountid, @emailidserver)";
                FbCommand cmd = new FbCommand(sql, cn);
                cmd.Parameters.Add("@accountid", accountId);
                cmd.Parameters.Add("@emailidserver", id);
                cmd.ExecuteNonQuery();
            }
            finally
            {
                if (cn != null)
                    cn.Close();
            }
        }

        /// <summary>
        /// Records one sync timestamp for an account and returns the generated LASTIMAPSYNCID. Each
        /// call adds a new row and does not replace an earlier entry for the same account. Both
        /// values are bound as given, with no 0/-1 to NULL conversion.
        /// </summary>
        internal Int32 InsertLastImapSyncEntry(LastImapSync lastSyncEntry)
        {
            FbConnection cn = null;
            int oID = -1;
            try
            {
                cn = new FbConnection(connectionString);
                cn.Open();

                String sql = "INSERT INTO LASTIMAPSYNC (ACCOUNTID, LASTSYNCDATE) VALUES (@accountid, @lastsyncdate) RETURNING LASTIMAPSYNCID;";
                
                FbCommand cmd = new FbCommand(sql, cn);

                cmd.Parameters.Add("@accountid", lastSyncEntry.AccountId);
                cmd.Parameters.Add("@lastsyncdate", lastSyncEntry.LastSyncDate);
                oID = (Int32)cmd.ExecuteScalar();
            }
            finally
            {
                if (cn != null)
                    cn.Close();
            }
            
            return oID;
        }

        #region Rules
        
        /// <summary>
        /// Inserts the rule header and returns the generated RULEID, which is the id that
        /// InsertRuleAction and InsertRuleCondition take as ruleId. Each of these three methods
        /// uses its own connection without a shared transaction, so rows written by earlier calls
        /// remain if a later call throws. AccountId is bound as given, without the 0/-1 to NULL
        /// rule used elsewhere.
        /// </summary>
        internal Int32 InsertMailRule(MailRule rule)
        {
            FbConnection cn = null;
            int oID = -1;
            try
            {
                cn = new FbConnection(connectionString);
                cn.Open();

                String sql = "INSERT INTO RULE (ACCOUNTID, NAME, DESCRIPTION, MATCHINGTYPE, ISACTIVE) VALUES (@accountid, @name, @description, @matchingtype, @isactive) RETURNING RULEID;";
                
                FbCommand cmd = new FbCommand(sql, cn);

                cmd.Parameters.Add("@accountid", rule.AccountId);
                cmd.Parameters.Add("@name", rule.Name);
                cmd.Parameters.Add("@description", rule.Description);
                // The match mode is stored as its ToString text, and IsActive as 1 or 0.
                cmd.Parameters.Add("@matchingtype", rule.Match.ToString());
                cmd.Parameters.Add("@isactive", rule.IsActive ? 1 : 0);
                oID = (Int32)cmd.ExecuteScalar();
            }
            finally
            {
                if (cn != null)
                    cn.Close();
            }


            return oID;
        }

        /// <summary>
        /// Adds one action row under ruleId and returns its RULEACTIONID. The action kind is stored
        /// as its ToString text. A null Value becomes NULL; any other Value is stored through its
        /// ToString, so readers get text back whatever type was set.
        /// </summary>
        internal Int32 InsertRuleAction(MailRuleAction action, Int32 ruleId)
        {
            FbConnection cn = null;
            int oID = -1;
            try
            {
                cn = new FbConnection(connectionString);
                cn.Open();

                String sql = "INSERT INTO RULEACTION (RULEID, ACTION, ACTIONVALUE) VALUES (@ruleid, @action, @actionvalue) RETURNING RULEACTIONID;";
                
                FbCommand cmd = new FbCommand(sql, cn);

                cmd.Parameters.Add("@ruleid", ruleId);
                cmd.Parameters.Add("@action", action.Action.ToString());
                if (action.Value == null)
                {
                    cmd.Parameters.Add("@actionvalue", null);
                }
                else
                {
                    cmd.Parameters.Add("@actionvalue", action.Value.ToString());
                }

                oID = (Int32)cmd.ExecuteScalar();
            }
            finally
            {
                if (cn != null)
                    cn.Close();
            }

            return oID;
        }

        /// <summary>
        /// Adds one condition row under ruleId and returns its RULECONDITIONID, storing the field
        /// and the operator as their ToString text. A null condition Value becomes NULL, and any
        /// other value is stored as text; for example, an integer 5 is stored as "5".
        /// </summary>
        internal Int32 InsertRuleCondition(MailRuleCondition condition, Int32 ruleId)
        {
            FbConnection cn = null;
            int oID = -1;
            try
            {
                cn = new FbConnection(connectionString);
                cn.Open();

                String sql = "INSERT INTO RULECONDITION (RULEID, FIELDNAME, OPERATOR, CONDITIONVALUE) VALUES (@ruleid, @fieldname, @operator, @conditionvalue) RETURNING RULECONDITIONID;";
                
                FbCommand cmd = new FbCommand(sql, cn);

                cmd.Parameters.Add("@ruleid", ruleId);
                cmd.Parameters.Add("@fieldname", condition.Field.ToString());
                cmd.Parameters.Add("@operator", condition.Operator.ToString());
                if (condition.Value == null)
                {
                    cmd.Parameters.Add("@conditionvalue", null);
                }
                else
                {
                    cmd.Parameters.Add("@conditionvalue", condition.Value.ToString());
                }

                oID = (Int32)cmd.ExecuteScalar();
            }
            finally
            {
                if (cn != null)
                    cn.Close();
            }

            return oID;
        }
        #endregion

        /// <summary>
        /// Lists the folders a move rule may target: non-IMAP folders whose FOLDERNAME is none of
        /// the seven names in the filter, ordered by FOLDERID. The result holds only FOLDERID,
        /// FOLDERNAME and DISPLAYNAME.
        /// </summary>
        internal DataTable GetMoveRuleAvailableTargetFolders()
        {
            FbConnection cn = null;
            // Created before the try, so a caller gets an empty table rather than null when no
            // folder qualifies.
            DataTable oMailFolders = new DataTable();
            try
            {
                cn = new FbConnection(connectionString);
                cn.Open();
                String sql = @"SELECT FOLDERID, FOLDERNAME, DISPLAYNAME FROM MAILFOLDER 
                    WHERE FOLDERNAME <> 'data' 
                        AND FOLDERNAME <> 'localfolders'
                        AND FOLDERNAME <> 'inbox' 
                        AND FOLDERNAME <> 'outbox'
                        AND FOLDERNAME <> 'sent' 
                        AND FOLDERNAME <> 'draft' 
                        AND FOLDERNAME <> 'trash'
                        AND ISIMAP = '0'
                    ORDER BY FOLDERID;";

                // The adapter runs the query on the connection that is already open and leaves it
                // open; the finally block is what closes it.
                FbDataAdapter dataAdapter = new FbDataAdapter(sql, cn);

                dataAdapter.Fill(oMailFolders);
            }
            finally
            {
                if (cn != null)
                    cn.Close();
            }

            return oMailFolders;
        }

        /// <summary>
        /// Returns every folder that has a parent, ordered by FOLDERID. Folders inserted with
        /// ParentFolderID 0 or -1 were stored with a NULL parent, so they are not in this table.
        /// </summary>
        internal DataTable GetAllFolders()
        {
            FbConnection cn = null;
            DataTable oMailFolders = new DataTable();
            try
            {
                cn = new FbConnection(connectionString);
                cn.Open();

                String sql = "SELECT FOLDERID, FOLDERNAME, DISPLAYNAME, PARENTFOLDERID, ISIMAP, ISSTATIC, ISINCOMING, ACCOUNTID FROM MAILFOLDER WHERE PARENTFOLDERID IS NOT NULL ORDER BY FOLDERID;";

                FbCommand cmd = new FbCommand(sql, cn);
                FbDataAdapter dataAdapter = new FbDataAdapter(cmd);

                dataAdapter.Fill(oMailFolders);
            }
            finally
            {
                if (cn != null)
                    cn.Close();
            }

            return oMailFolders;
        }

        internal DataTable GetFoldersOfAccount(Int32 accountId)
        {
            FbConnection cn = null;
            DataTable oMailFolders = new DataTable();
            try
            {
                cn = new FbConnection(connectionString);
                cn.Open();

                String sql = "SELECT FOLDERID, FOLDERNAME, DISPLAYNAME, PARENTFOLDERID, ISIMAP, ISSTATIC, ISINCOMING, ACCOUNTID FROM MAILFOLDER WHERE ACCOUNTID = @accountid ORDER BY FOLDERID;";

                FbCommand cmd = new FbCommand(sql, cn);
                cmd.Parameters.Add("@accountid", accountId);
                
                FbDataAdapter dataAdapter = new FbDataAdapter(cmd);

                dataAdapter.Fill(oMailFolders);
            }
            finally
            {
                if (cn != null)
                    cn.Close();
            }

            return oMailFolders;
        }

        /// <summary>
        /// Returns the folders with a NULL ACCOUNTID, ordered by FOLDERID; these include every
        /// folder that InsertMailFolder wrote with AccountID 0 or -1.
        /// </summary>
        internal DataTable GetFoldersWithouAccount()
        {
            FbConnection cn = null;
            DataTable oMailFolders = new DataTable();
            try
            {
                cn = new FbConnection(connectionString);
                cn.Open();

                String sql = "SELECT FOLDERID, FOLDERNAME, DISPLAYNAME, PARENTFOLDERID, ISIMAP, ISSTATIC, ISINCOMING, ACCOUNTID FROM MAILFOLDER WHERE ACCOUNTID IS NULL ORDER BY FOLDERID;";

                FbCommand cmd = new FbCommand(sql, cn);
                FbDataAdapter dataAdapter = new FbDataAdapter(cmd);

                dataAdapter.Fill(oMailFolders);
            }
            finally
            {
                if (cn != null)
                    cn.Close();
            }

            return oMailFolders;
        }

        /// <summary>
        /// Returns only the direct children of parentId, ordered by FOLDERID, so walking a whole
        /// tree means calling it again for each returned FOLDERID. A parentId of 0 or -1 matches
        /// none of the root folders, which were stored with a NULL parent.
        /// </summary>
        internal DataTable GetChildFolders(Int32 parentId)
        {
            FbConnection cn = null;
            DataTable oMailFolders = new DataTable();
            try
            {
                cn = new FbConnection(connectionString);
                cn.Open();

                String sql = "SELECT FOLDERID, FOLDERNAME, DISPLAYNAME, PARENTFOLDERID, ISIMAP, ISSTATIC, ISINCOMING, ACCOUNTID FROM MAILFOLDER WHERE PARENTFOLDERID = @parentfolderid ORDER BY FOLDERID;";

                FbCommand cmd = new FbCommand(sql, cn);
                cmd.Parameters.Add("@parentfolderid", parentId);

                FbDataAdapter dataAdapter = new FbDataAdapter(cmd);

                dataAdapter.Fill(oMailFolders);
            }
            finally
            {
                if (cn != null)
                    cn.Close();
            }

            return oMailFolders;
        }

        /// <summary>
        /// Uses the same columns and account filter as GetFoldersOfAccount but orders by FOLDERNAME
        /// instead of FOLDERID. The row order therefore follows the database's sorting of the
        /// names, not the order of insertion.
        /// </summary>
        internal DataTable GetNameSortedFoldersOfAccount(Int32 accountId)
        {
            FbConnection cn = null;
            DataTable oMailFolders = new DataTable();
            try
            {
                cn = new FbConnection(connectionString);
                cn.Open();

                String sql = "SELECT FOLDERID, FOLDERNAME, DISPLAYNAME, PARENTFOLDERID, ISIMAP, ISSTATIC, ISINCOMING, ACCOUNTID FROM MAILFOLDER WHERE ACCOUNTID = @accountid ORDER BY FOLDERNAME;";

                FbCommand cmd = new FbCommand(sql, cn);
                cmd.Parameters.Add("@accountid", accountId);

            FbDataAdapter dataAdapter = new FbDataAdapter(cmd);

                dataAdapter.Fill(oMailFolders);
            }
            finally
            {
                if (cn != null)
                    cn.Close();
            }

            return oMailFolders;
        }

        #endregion
    }
}
