/*
 * Writes edits and removals for mail accounts, signatures, folders, rules, rule actions, rule
 * conditions and stored emails into a Firebird database, using the connectionString field of
 * DataAccess. Nearly every method follows the same pattern: it opens a new FbConnection, begins a
 * transaction, runs one statement, commits and returns true. If anything throws, the method
 * catches it, rolls back the transaction if one was begun, and returns false. A finally block
 * closes the connection in every case. DeleteMail is the exception: it uses no explicit
 * transaction and lets errors escape. DeleteRule runs three deletes in one transaction, and
 * DeleteAccount raises an account-deleted notification after a successful commit.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;

using FirebirdSql.Data.FirebirdClient;

// Custom
using EmailModule.EmailDB.BLL;
using EmailModule.EmailDB.BLL.Rules;

namespace EmailModule.EmailDB.DAL {
  using Utility = global::EmailModule.Utility;

  /// <summary>
  /// Summary description for DataAccess.
  /// </summary>
  public partial class DataAccess {

    /// <summary>
    /// Overwrites every stored setting of the MAILACCOUNT row whose ACCOUNTID equals
    /// account.AccountId with the object's current values. It returns true once the update commits
    /// and false on any exception. The count of affected rows is not checked, so an id that matches
    /// no row still yields true.
    /// </summary>
    internal bool UpdateMailAccount(MailAccount account) {
      bool retStatus = false;

      FbConnection connection = null;
      FbTransaction transaction = null;

      // The flag columns hold integers, so each bool is mapped to 1 or 0. For example, InAutoGet
      // true becomes 1 for INAUTOGET and false becomes 0.
      int inAutoGet = (account.InAutoGet) ? 1 : 0;
      int inSecure = (account.InSecure) ? 1 : 0;
      int receiveOnStart = (account.ReceiveOnStart) ? 1 : 0;

      int outNeedsAuth = (account.OutNeedsAuth) ? 1 : 0;
      int outSecure = (account.OutSecure) ? 1 : 0;

      int popLeaveOnServer = (account.PopLeaveOnServer) ? 1 : 0;

      int imapSaveDrafts = (account.ImapSaveDrafts) ? 1 : 0;
      int imapSaveSent = (account.ImapSaveSent) ? 1 : 0;
      int imapOffline = (account.ImapOffline) ? 1 : 0;

      int requestReadReceipt = (account.RequestReadReceipt) ? 1 : 0;
      int requestDeliveryReceipt = (account.RequestDeliveryReceipt) ? 1 : 0;


      int useHtml = (account.UseHtml) ? 1 : 0;

      // A value of -1 marks that no signature is set for forwards, replies or new mails, and it is
      // passed as null. Any other id is passed as its decimal text, so FwdSigId 7 becomes "7" and
      // FwdSigId -1 becomes null.
      object fwdSigId = (account.FwdSigId == -1) ? null : account.FwdSigId.ToString();
      object rplSigId = (account.RplSigId == -1) ? null : account.RplSigId.ToString();
      object newSigId = (account.NewSigId == -1) ? null : account.NewSigId.ToString();

      try {
        String sql = @"UPDATE MAILACCOUNT SET
                                              ACCOUNTNAME = @accountname,
                                              OWNERNAME = @ownername,
                                              MAILADDRESS = @mailaddress,
                                              INSERVER = @inserver,
                                              INPORT = @inport,
                                              INUSER = @inuser,
                                              INPASS = @inpass,
                                              INSECURE = @insecure,
                                              INAUTOGET = @inautoget,
                                              ININTERVAL = @ininterval,
                                              RECEIVEONSTART = @receiveonstart,
                                              OUTSERVER = @outserver,
                                              OUTPORT = @outport,
                                              OUTUSER = @outuser,
                                              OUTPASS = @outpass,
                                              OUTNEEDSAUTH = @outneedsauth,
                                              OUTSECURE = @outsecure,
                                              POPLEAVEONSERVER = @popleaveonserver,
                                              IMAPSAVEDRAFTS = @imapsavedrafts,
                                              IMAPSAVESENT = @imapsavesent,
                                              IMAPDRAFTFOLDER = @imapdraftfolder,
                                              IMAPSENTFOLDER = @imapsentfolder,
                                              IMAPTRASHFOLDER = @imaptrashfolder,
                                              IMAPINBOXFOLDER = @imapinboxfolder,
                                              IMAPOFFLINE = @imapoffline,
                                              IMAPDELIMITER = @imapdelimiter,
                                              REQUESTREADRECEIPT = @requestreadreceipt,
                                              REQUESTDELIVERYRECEIPT = @requestdeliveryreceipt,
                                              RESPONDREADRECEIPT = @respondreadreceipt,
                                              USEHTML = @usehtml,
                                              COLORVALUE = @colorvalue,
                                              NEW_SIGNATUREID = @new_signature,
                                              REPLY_SIGNATUREID = @reply_signature,
                                              FWD_SIGNATUREID = @fwd_signature
                      WHERE  ACCOUNTID = @accountid";

        // The connection and transaction are created inside the try, so a failure to open is
        // caught as well. In that case transaction stays null and the catch skips the rollback.
        connection = new FbConnection(this.connectionString);
        connection.Open();
        transaction = connection.BeginTransaction();

        FbCommand command = new FbCommand(sql, connection, transaction);

        // Each parameter name must match an @ placeholder in sql. The values are the raw account
        // properties, except for the flags and signature ids prepared above.
        command.Parameters.Add("@accountname", account.AccountName);
        command.Parameters.Add("@ownername", account.OwnerName);
        command.Parameters.Add("@mailaddress", account.MailAddress);
        command.Parameters.Add("@inserver", account.InServer);
        command.Parameters.Add("@inport", account.InPort);
        command.Parameters.Add("@inuser", account.InUser);
        command.Parameters.Add("@inpass", account.InPass);
        command.Parameters.Add("@insecure", inSecure);
        command.Parameters.Add("@inautoget", inAutoGet);
        command.Parameters.Add("@ininterval", account.InInterval);
        command.Parameters.Add("@receiveonstart", receiveOnStart);
        command.Parameters.Add("@outserver", account.OutServer);
        command.Parameters.Add("@outport", account.OutPort);
        command.Parameters.Add("@outuser", account.OutUser);
        command.Parameters.Add("@outpass", account.OutPass);
        command.Parameters.Add("@outneedsauth", outNeedsAuth);
        command.Parameters.Add("@outsecure", outSecure);
        command.Parameters.Add("@popleaveonserver", popLeaveOnServer);
        command.Parameters.Add("@imapsavedrafts", imapSaveDrafts);
        command.Parameters.Add("@imapsavesent", imapSaveSent);
        command.Parameters.Add("@imapdraftfolder", account.ImapDraftFolder);
        command.Parameters.Add("@imapsentfolder", account.ImapSentFolder);
        command.Parameters.Add("@imaptrashfolder", account.ImapTrashFolder);
        command.Parameters.Add("@imapinboxfolder", account.ImapInboxFolder);
        command.Parameters.Add("@imapoffline", imapOffline);
        command.Parameters.Add("@imapdelimiter", account.ImapDelimiter);
        command.Parameters.Add("@requestreadreceipt", requestReadReceipt);
        command.Parameters.Add("@requestdeliveryreceipt", requestDeliveryReceipt);
        // RespondReadReceipt is stored as the text from its ToString, not as a 1 or 0 flag like
        // the two request receipt settings.
        command.Parameters.Add("@respondreadreceipt", account.RespondReadReceipt.ToString());
        command.Parameters.Add("@usehtml", useHtml);
        command.Parameters.Add("@colorvalue", account.ColorValue);
        command.Parameters.Add("@new_signature", newSigId);
        command.Parameters.Add("@reply_signature", rplSigId);
        command.Parameters.Add("@fwd_signature", fwdSigId);
        command.Parameters.Add("@accountid", account.AccountId);

        // The commit happens only after the statement has run, and retStatus becomes true last, so
        // any throw above leaves the result false.
        command.ExecuteNonQuery();
        transaction.Commit();
        retStatus = true;
      }
      catch {
        // The exception is swallowed here, and callers learn of the failure only through the false
        // return value.
        if (transaction != null) { transaction.Rollback(); }
      }
      finally {
        // This runs on success and failure alike, so each call closes the connection it opened and
        // none is kept between calls.
        if (connection != null) { connection.Close(); }
      }

      return retStatus;
    }



    /// <summary>
    /// Writes only the ISDEFAULT column of one account, as 1 or 0. This method does not clear the
    /// flag on any other account row.
    /// </summary>
    internal bool UpdateAccountIsDefault(MailAccount account) {
      bool retStatus = false;

      FbConnection connection = null;
      FbTransaction transaction = null;

      int isDefault = (account.IsDefault) ? 1 : 0;
     
      try {
        string sql = "UPDATE MAILACCOUNT SET ISDEFAULT = @isdefault WHERE ACCOUNTID = @accountid;";

        connection = new FbConnection(this.connectionString);
        connection.Open();
        transaction = connection.BeginTransaction();

        FbCommand command = new FbCommand(sql, connection, transaction);
        command.Parameters.Add("@isdefault", isDefault);
        command.Parameters.Add("@accountid", account.AccountId);

        command.ExecuteNonQuery();
        transaction.Commit();
        retStatus = true;
      }
      catch {
        if (transaction != null) { transaction.Rollback(); }
      }
      finally {
        if (connection != null) { connection.Close(); }
      }

      return retStatus;
    }



    /// <summary>
    /// Moves every email of the given account to Constants.ImportedAccountId in a single statement,
    /// so those mails stay in EMAIL under that id instead of the old one. An account with no mails
    /// updates zero rows and still returns true.
    /// </summary>
    internal bool AssignMailsOfAccountToImported(int accountId) {
      bool retStatus = false;

      FbConnection connection = null;
      FbTransaction transaction = null;

      try {
        string sql = "UPDATE EMAIL SET ACCOUNTID = @newAccountId WHERE ACCOUNTID = @accountId;";

        connection = new FbConnection(this.connectionString);
        connection.Open();
        transaction = connection.BeginTransaction();

        FbCommand command = new FbCommand(sql, connection, transaction);

        // The target account id comes from Constants, not from the caller, so every reassigned
        // mail ends up under the same id.
        command.Parameters.Add("@newAccountId", Constants.ImportedAccountId);
        command.Parameters.Add("@accountId", accountId);

        command.ExecuteNonQuery();
        transaction.Commit();
        retStatus = true;
      }
      catch {
        if (transaction != null) { transaction.Rollback(); }
      }
      finally {
        if (connection != null) { connection.Close(); }
      }

      return retStatus;
    }



    /// <summary>
    /// Replaces the name and content of the SIGNATURE row with the given SignatureId, using the
    /// same open, commit, rollback-on-error and close steps as UpdateMailAccount.
    /// </summary>
    internal bool UpdateSiganture(Signature signature) {
      bool retStatus = false;

      FbConnection connection = null;
      FbTransaction transaction = null;

      try {
        string sql = @"UPDATE SIGNATURE SET
                                            NAME = @name,
                                            CONTENT = @content
                      WHERE SIGNATUREID = @signatureid";

        connection = new FbConnection(this.connectionString);
        connection.Open();
        transaction = connection.BeginTransaction();

        FbCommand command = new FbCommand(sql, connection, transaction);

        command.Parameters.Add("@name", signature.Name);
        command.Parameters.Add("@content", signature.Content);
        command.Parameters.Add("@signatureid", signature.SignatureId);

        command.ExecuteNonQuery();
        transaction.Commit();
        retStatus = true;
      }
      catch {
        if (transaction != null) { transaction.Rollback(); }
      }
      finally {
        if (connection != null) { connection.Close(); }
      }

      return retStatus;
    }



    /// <summary>
    /// Writes both FolderName and DisplayName for the row matching FolderID. Other MAILFOLDER
    /// columns, such as the owning account, are left as they were.
    /// </summary>
    internal bool UpdateFolder(MailFolder folder) {
      bool retStatus = false;

      FbConnection connection = null;
      FbTransaction transaction = null;

      try {

        String sql = @"UPDATE MAILFOLDER SET
                                FOLDERNAME = @foldername,
                                DISPLAYNAME = @displayname
              WHERE FOLDERID = @folderid";

        connection = new FbConnection(this.connectionString);
        connection.Open();
        transaction = connection.BeginTransaction();

        FbCommand command = new FbCommand(sql, connection, transaction);

        command.Parameters.Add("@foldername", folder.FolderName);
        command.Parameters.Add("@displayname", folder.DisplayName);
        command.Parameters.Add("@folderid", folder.FolderID);

        command.ExecuteNonQuery();
        transaction.Commit();
        retStatus = true;
      }
      catch {
        if (transaction != null) { transaction.Rollback(); }
      }
      finally {
        if (connection != null) { connection.Close(); }
      }

      return retStatus;
    }



    /// <summary>
    /// Updates only the RULE row's own columns. The rule's actions and conditions live in
    /// RULEACTION and RULECONDITION and are changed through UpdateRuleAction and
    /// UpdateRuleCondition.
    /// </summary>
    internal bool UpdateRule(MailRule rule) {
      bool retStatus = false;

      FbConnection connection = null;
      FbTransaction transaction = null;

      // ISACTIVE is stored as 1 for an active rule and 0 otherwise.
      int isActive = (rule.IsActive) ? 1 : 0;
      try {
        string sql = @"UPDATE RULE SET
                            NAME = @name,
                            DESCRIPTION = @name,
                            MATCHINGTYPE = @matchtype,
                            ISACTIVE = @isactive
                        WHERE RULEID = @ruleid;";

        connection = new FbConnection(this.connectionString);
        connection.Open();
        transaction = connection.BeginTransaction();

        FbCommand command = new FbCommand(sql, connection, transaction);
        command.Parameters.Add("@name", rule.Name);
        // The matching type is written as the text returned by Match.ToString().
        command.Parameters.Add("@matchtype", rule.Match.ToString());
        command.Parameters.Add("@isactive", isActive);
        command.Parameters.Add("@ruleid", rule.RuleId);

        command.ExecuteNonQuery();
        transaction.Commit();
        retStatus = true;
      }
      catch {
        if (transaction != null) { transaction.Rollback(); }
      }
      finally {
        if (connection != null) { connection.Close(); }
      }

      return retStatus;
    }



    /// <summary>
    /// Updates the action kind and value of the RULEACTION row matching RuleActionId, and returns
    /// false if anything throws.
    /// </summary>
    internal bool UpdateRuleAction(MailRuleAction action) {
      bool retStatus = false;

      FbConnection connection = null;
      FbTransaction transaction = null;

      // Calling ToString on a null Value would throw before the try block is entered, so the
      // string form of DBNull.Value is substituted and the bound parameter is always a string.
      string value = (action.Value == null) ? DBNull.Value.ToString() : action.Value.ToString();

      try {
        string sql = @"UPDATE RULEACTION SET
                            ACTION = @action,
                            ACTIONVALUE = @actionvalue
                        WHERE RULEACTIONID = @actionid";

        connection = new FbConnection(this.connectionString);
        connection.Open();
        transaction = connection.BeginTransaction();

        FbCommand command = new FbCommand(sql, connection, transaction);
        // The action kind is stored by its string form, so ACTION holds text.
        command.Parameters.Add("@action", action.Action.ToString());
        command.Parameters.Add("@actionvalue", value);
        command.Parameters.Add("@actionid", action.RuleActionId);

        command.ExecuteNonQuery();
        transaction.Commit();
        retStatus = true;
      }
      catch {
        if (transaction != null) { transaction.Rollback(); }
      }
      finally {
        if (connection != null) { connection.Close(); }
      }

      return retStatus;
    }



    /// <summary>
    /// Updates the field, operator and value of the RULECONDITION row matching ConditionId,
    /// following the same pattern as UpdateRuleAction.
    /// </summary>
    internal bool UpdateRuleCondition(MailRuleCondition condition) {
      bool retStatus = false;

      FbConnection connection = null;
      FbTransaction transaction = null;

      // This uses the same null guard as UpdateRuleAction, which keeps a null Value from throwing
      // outside the try.
      string value = (condition.Value == null) ? DBNull.Value.ToString() : condition.Value.ToString();

      try {
        string sql = @"UPDATE RULECONDITION SET
                            FIELDNAME = @fieldname,
                            OPERATOR = @operator,
                            CONDITIONVALUE = @conditionvalue
                        WHERE RULECONDITIONID = @conditionid";

        connection = new FbConnection(this.connectionString);
        connection.Open();
        transaction = connection.BeginTransaction();

        FbCommand command = new FbCommand(sql, connection, transaction);
        // Field and Operator are stored by their string forms, so FIELDNAME and OPERATOR hold text
        // rather than numbers.
        command.Parameters.Add("@fieldname", condition.Field.ToString());
        command.Parameters.Add("@operator", condition.Operator.ToString());
        command.Parameters.Add("@conditionvalue", value);
        command.Parameters.Add("@conditionid", condition.ConditionId);

        command.ExecuteNonQuery();
        transaction.Commit();
        retStatus = true;
      }
      catch {
        if (transaction != null) { transaction.Rollback(); }
      }
      finally {
        if (connection != null) { connection.Close(); }
      }

      return retStatus;
    }


    //
    // delete methods
    //

    internal void DeleteMail(int accountId, int folderId, string emailServerId) {
      // Removes mail rows that match the account, folder and server-side id together. There is no
      // explicit transaction and no catch, so any exception reaches the caller after the finally
      // closes the connection.
      FbConnection connection = null;
      try {
        connection = new FbConnection(this.connectionString);
        connection.Open();

        String sql = @"DELETE FROM EMAIL WHERE ACCOUNTID = @accountid AND FOLDERID = @folderid AND EMAILIDSERVER = @emailidserver;";
        

        FbCommand command = new FbCommand(sql, connection);
        command.Parameters.Add("@accountid", accountId);
        command.Parameters.Add("@folderid", folderId);
        // A null emailServerId is replaced with String.Empty before binding, so the parameter
        // value is never null.
        command.Parameters.Add("@emailidserver", emailServerId ?? String.Empty);
        command.ExecuteNonQuery();
      }
      finally {
        if (connection != null) { connection.Close(); }
      }

    }

    /// <summary>
    /// Collects the EMAILID of each row and hands the list to the IEnumerable&lt;int&gt; overload.
    /// A List&lt;int&gt; binds there because it matches neither List&lt;DataRowView&gt; nor
    /// List&lt;Email&gt;.
    /// </summary>
    internal bool DeleteMails(List<DataRowView> rows) {
      // extract the ids of processed emails
      List<int> localMailIds = new List<int>();
      foreach (DataRowView row in rows) {
        // The unboxing cast needs EMAILID to hold an int. It runs before any try block, so a row
        // holding another type throws InvalidCastException to the caller.
        localMailIds.Add((int)row["EMAILID"]);
      }

      return DeleteMails(localMailIds);
    }

    /// <summary>
    /// deletes mails from database
    /// </summary>
    /// <param name="localMailIds">local email ids</param>
    public bool DeleteMails(IEnumerable<int> localMailIds) {
      // Deletes every email whose EMAILID appears in the given ids with one statement inside one
      // transaction.
      bool status = false;

      FbConnection connection = null;
      FbTransaction transaction = null;

      // Utility.buildInArgument turns the ids into the text placed inside IN ( ). It runs outside
      // the try, so an exception it throws is not turned into a false return.
      string inArgument = Utility.buildInArgument(localMailIds);

      try {
        // The ids are placed into the statement text itself rather than bound as parameters, so
        // the command gets no Parameters entries.
        string sql = String.Format(@"DELETE FROM EMAIL WHERE EMAILID IN ({0});", inArgument);

        connection = new FbConnection(this.connectionString);
        connection.Open();
        transaction = connection.BeginTransaction();

        FbCommand command = new FbCommand(sql, connection, transaction);

        command.ExecuteNonQuery();
        transaction.Commit();
        status = true;
      }
      catch {
        if (transaction != null) { transaction.Rollback(); }
      }
      finally {
        if (connection != null) { connection.Close(); }
      }

      return status;
    }


    /// <summary>
    /// Performs the same delete as the IEnumerable&lt;int&gt; overload, but the IN list is built by
    /// Utility.buildInArgument directly from the Email objects.
    /// </summary>
    internal bool DeleteMails(List<Email> mails) {
      bool status = false;

      FbConnection connection = null;
      FbTransaction transaction = null;

      string inArgument = Utility.buildInArgument(mails);

      try {
        string sql = String.Format(@"DELETE FROM EMAIL WHERE EMAILID IN ({0});", inArgument);

        connection = new FbConnection(this.connectionString);
        connection.Open();
        transaction = connection.BeginTransaction();

        FbCommand command = new FbCommand(sql, connection, transaction);

        command.ExecuteNonQuery();
        transaction.Commit();
        status = true;

      }
      catch {
        if (transaction != null) { transaction.Rollback(); }
      }
      finally {
        if (connection != null) { connection.Close(); }
      }

      return status;
    }


    /// <summary>
    /// Deletes every email stored in the folder. The MAILFOLDER row itself is removed only by
    /// DeleteFolder.
    /// </summary>
    internal bool DeleteMailsOfFolder(int folderId) {
      bool retStatus = false;

      FbConnection connection = null;
      FbTransaction transaction = null;

      try {
        // The id is formatted into a quoted literal, so folderId 12 produces WHERE FOLDERID =
        // '12'. The other single-id deletes below use the same form.
        string sql = String.Format(@"DELETE FROM EMAIL WHERE FOLDERID = '{0}';", folderId);

        connection = new FbConnection(this.connectionString);
        connection.Open();
        transaction = connection.BeginTransaction();

        FbCommand command = new FbCommand(sql, connection, transaction);
        command.ExecuteNonQuery();
        transaction.Commit();
        retStatus = true;

      }
      catch {
        if (transaction != null) { transaction.Rollback(); }
      }
      finally {
        if (connection != null) { connection.Close(); }
      }

      return retStatus;
    }



    /// <summary>
    /// Deletes every email of the account, whatever folder it sits in.
    /// AssignMailsOfAccountToImported is the alternative that keeps those mails under another
    /// account id.
    /// </summary>
    internal bool DeleteMailOfAccounts(int accountId) {
      bool retStatus = false;

      FbConnection connection = null;
      FbTransaction transaction = null;

      try {
        string sql = String.Format(@"DELETE FROM EMAIL WHERE ACCOUNTID = '{0}';", accountId);

        connection = new FbConnection(this.connectionString);
        connection.Open();
        transaction = connection.BeginTransaction();

        FbCommand command = new FbCommand(sql, connection, transaction);
        command.ExecuteNonQuery();
        transaction.Commit();
        retStatus = true;

      }
      catch {
        if (transaction != null) { transaction.Rollback(); }
      }
      finally {
        if (connection != null) { connection.Close(); }
      }

      return retStatus;
    }

    /// <summary>
    /// Deletes all MAILFOLDER rows of the account. Emails in those folders are not touched here, so
    /// DeleteMailsOfFolder or DeleteMailOfAccounts must be called separately to remove them.
    /// </summary>
    internal bool DeleteFolders(int accountId) {
      bool retStatus = false;

      FbConnection connection = null;
      FbTransaction transaction = null;

      try {
        string sql = String.Format(@"DELETE FROM MAILFOLDER WHERE ACCOUNTID = '{0}';", accountId);

        connection = new FbConnection(this.connectionString);
        connection.Open();
        transaction = connection.BeginTransaction();

        FbCommand command = new FbCommand(sql, connection, transaction);
        command.ExecuteNonQuery();
        transaction.Commit();
        retStatus = true;

      }
      catch {
        if (transaction != null) { transaction.Rollback(); }
      }
      finally {
        if (connection != null) { connection.Close(); }
      }

      return retStatus;
    }



    /// <summary>
    /// Deletes one MAILFOLDER row by id. Its emails stay in EMAIL unless DeleteMailsOfFolder is
    /// also called.
    /// </summary>
    internal bool DeleteFolder(int folderId) {
      bool retStatus = false;

      FbConnection connection = null;
      FbTransaction transaction = null;

      try {
        string sql = String.Format(@"DELETE FROM MAILFOLDER WHERE FOLDERID = '{0}';", folderId);

        connection = new FbConnection(this.connectionString);
        connection.Open();
        transaction = connection.BeginTransaction();

        FbCommand command = new FbCommand(sql, connection, transaction);
        command.ExecuteNonQuery();
        transaction.Commit();
        retStatus = true;

      }
      catch {
        if (transaction != null) { transaction.Rollback(); }
      }
      finally {
        if (connection != null) { connection.Close(); }
      }

      return retStatus;
    }



    /// <summary>
    /// Removes the account's rows from LASTIMAPSYNC in one committed statement, and returns false
    /// if it throws.
    /// </summary>
    internal bool DeleteLastImapSync(int accountId) {
      bool retStatus = false;

      FbConnection connection = null;
      FbTransaction transaction = null;

      try {
        string sql = String.Format(@"DELETE FROM LASTIMAPSYNC WHERE ACCOUNTID = '{0}';", accountId);

        connection = new FbConnection(this.connectionString);
        connection.Open();
        transaction = connection.BeginTransaction();

        FbCommand command = new FbCommand(sql, connection, transaction);
        command.ExecuteNonQuery();
        transaction.Commit();
        retStatus = true;

      }
      catch {
        if (transaction != null) { transaction.Rollback(); }
      }
      finally {
        if (connection != null) { connection.Close(); }
      }

      return retStatus;
    }


    /// <summary>
    /// Removes the account's rows from DOWNLOADLIST, using the same quoted-id statement form as the
    /// other single-id deletes.
    /// </summary>
    internal bool DeleteDownloadList(int accountId) {
      bool retStatus = false;

      FbConnection connection = null;
      FbTransaction transaction = null;
      try {
        string sql = String.Format(@"DELETE FROM DOWNLOADLIST WHERE ACCOUNTID = '{0}';", accountId);

        connection = new FbConnection(this.connectionString);
        connection.Open();
        transaction = connection.BeginTransaction();

        FbCommand command = new FbCommand(sql, connection, transaction);
        command.ExecuteNonQuery();
        transaction.Commit();
        retStatus = true;

      }
      catch {
        if (transaction != null) { transaction.Rollback(); }
      }
      finally {
        if (connection != null) { connection.Close(); }
      }

      return retStatus;
    }



    /// <summary>
    /// Removes only the MAILACCOUNT row. Emails, folders, sync and download rows are removed by the
    /// other delete methods, none of which is called here. The notification below fires only when
    /// the commit succeeded, and only after the finally has closed the connection.
    /// </summary>
    internal bool DeleteAccount(int accountId) {
      bool retStatus = false;

      FbConnection connection = null;
      FbTransaction transaction = null;

      try {
        string sql = String.Format(@"DELETE FROM MAILACCOUNT WHERE ACCOUNTID = '{0}';", accountId);

        connection = new FbConnection(this.connectionString);
        connection.Open();
        transaction = connection.BeginTransaction();

        FbCommand command = new FbCommand(sql, connection, transaction);
        command.ExecuteNonQuery();
        transaction.Commit();
        retStatus = true;

      }
      catch {
        if (transaction != null) { transaction.Rollback(); }
      }
      finally {
        if (connection != null) { connection.Close(); }
      }
      // notify account is deleted
      if (retStatus) MailCentral.Instance.FireAccountDeleted(accountId);

      return retStatus;
    }


    /// <summary>
    /// Removes a rule together with its actions and conditions. The three deletes share one
    /// connection and one transaction.
    /// </summary>
    internal bool DeleteRule(int ruleId) {
      bool retStatus = false;

      FbConnection connection = null;
      FbTransaction transaction = null;

      try {
        connection = new FbConnection(this.connectionString);
        connection.Open();
        transaction = connection.BeginTransaction();

        // Actions and conditions are deleted first, then the RULE row. Because all three
        // statements are in one transaction, a failure in any step rolls back the others too.
        string sql = String.Format(@"DELETE FROM RULEACTION WHERE RULEID = '{0}';", ruleId);
        FbCommand command = new FbCommand(sql, connection, transaction);
        command.ExecuteNonQuery();

        sql = String.Format(@"DELETE FROM RULECONDITION WHERE RULEID = '{0}';", ruleId);
        command = new FbCommand(sql, connection, transaction);
        command.ExecuteNonQuery();

        sql = String.Format(@"DELETE FROM RULE WHERE RULEID = '{0}';", ruleId);
        command = new FbCommand(sql, connection, transaction);
        command.ExecuteNonQuery();

        // This single commit covers all three deletes, so a rule is never left with only some of
        // its rows removed.
        transaction.Commit();
        retStatus = true;
      }
      catch {
        if (transaction != null) { transaction.Rollback(); }
      }
      finally {
        if (connection != null) { connection.Close(); }
      }

      return retStatus;
    }


    /// <summary>
    /// Deletes one RULEACTION row by id and leaves its rule and the rule's other actions in place.
    /// </summary>
    internal bool DeleteRuleAction(int ruleActionId) {
      bool retStatus = false;

      FbConnection connection = null;
      FbTransaction transaction = null;

      try {
        string sql = String.Format(@"DELETE FROM RULEACTION WHERE RULEACTIONID = '{0}';", ruleActionId);

        connection = new FbConnection(this.connectionString);
        connection.Open();
        transaction = connection.BeginTransaction();

        FbCommand command = new FbCommand(sql, connection, transaction);
        command.ExecuteNonQuery();
        transaction.Commit();
        retStatus = true;
      }
      catch {
        if (transaction != null) { transaction.Rollback(); }
      }
      finally {
        if (connection != null) { connection.Close(); }
      }

      return retStatus;
    }


    /// <summary>
    /// Deletes one RULECONDITION row by id and leaves its rule and the rule's other conditions in
    /// place.
    /// </summary>
    internal bool DeleteRuleCondition(int ruleConditionId) {
      bool retStatus = false;

      FbConnection connection = null;
      FbTransaction transaction = null;

      try {
        string sql = String.Format(@"DELETE FROM RULECONDITION WHERE RULECONDITIONID = '{0}';", ruleConditionId);

        connection = new FbConnection(this.connectionString);
        connection.Open();
        transaction = connection.BeginTransaction();

        FbCommand command = new FbCommand(sql, connection, transaction);
        command.ExecuteNonQuery();
        transaction.Commit();
        retStatus = true;
      }
      catch {
        if (transaction != null) { transaction.Rollback(); }
      }
      finally {
        if (connection != null) { connection.Close(); }
      }

      return retStatus;
    }
  }
}
