/*
 * Reads pages of email rows from a Firebird database and writes changes to single email rows: read
 * state, status, category, preview text and folder, plus a per-account sync date. Each method
 * opens its own connection from connectionString and closes it in a finally block. The write
 * methods wrap one UPDATE in a transaction, roll back on any exception and report success as a
 * bool, while the readers let exceptions reach the caller. The three list queries share one shape:
 * FIRST 500 SKIP n paging, a search fragment and its parameters from
 * SearchOptions.GetSearchHandling, an ADDRESS alias on the sender or recipient column, and two
 * display columns added after the fill. MoveMailToFolder and the MoveMails overloads record an
 * origin folder in ORGFOLDERID, which RestoreDeleted later copies back into FOLDERID.
 */
using System;
using System.Data;
using FirebirdSql.Data.FirebirdClient;
using EmailModule.EmailDB.BLL;

namespace EmailModule.EmailDB.DAL
{
  using Utility = global::EmailModule.Utility;

  public partial class DataAccess
  {

    /// <summary>
    /// Get following mails for selected folder and account
    /// </summary>
    /// <param name="accountId"></param>
    /// <param name="folderId"></param>
    /// <param name="onlyUnread">If true only the unread emails will be returned.</param>
    /// <param name="initialSkipCount"></param>
    /// <returns></returns>
    DataSet getFollowingMailsByAccount(int accountId, int folderId, bool onlyUnread, SearchOptions options, int initialSkipCount)
    {
      // Picks which address column gets the ADDRESS alias below: the sender for incoming folders,
      // the recipient otherwise.
      bool isIncomingFolder = folderIsIncoming(folderId);

      // sh.Sql is appended verbatim after the fixed conditions, and its placeholders are bound
      // from sh.Parameters further down, so both must come from this same SearchHandling instance.
      SearchHandling sh = options.GetSearchHandling();
      string searchText = sh.Sql;

      // onlyUnread option
      string unreadOpt = "";
      // Matches only rows whose UNREAD column holds the character '1'.
      if (onlyUnread) unreadOpt = " AND EMAIL.UNREAD = '1'";

      // initialSkipCount
      int skipCount = initialSkipCount;
      // Clamps the offset so SKIP never gets a negative value; for example, -5 becomes 0, which
      // returns the first page.
      if (initialSkipCount < 0) skipCount = 0;

      // selecting the from-, to-text
      string sfrom;
      string sto;
      // Exactly one of the two fragments carries the ADDRESS alias, so the result always has one
      // ADDRESS column. Both end in a comma because they are spliced in front of EMAIL.SUBJECT
      // through {2}{3}.
      if (isIncomingFolder)
      {
        sfrom = "EMAIL.FROMADDRESS AS ADDRESS,";
        sto = "EMAIL.TOADDRESS,";
      }
      else
      {
        sfrom = "EMAIL.FROMADDRESS,";
        sto = "EMAIL.TOADDRESS AS ADDRESS,";
      }

      DataSet ds = new DataSet();
      FbConnection conn = null;
      try
      {
        conn = new FbConnection(connectionString);
        conn.Open();

        // The concatenation runs before string.Format, so unreadOpt and searchText become part of
        // the format string too. FIRST 500 SKIP n returns at most 500 rows, newest first;
        // initialSkipCount 500 gives rows 501 to 1000.
        string sql = string.Format("SELECT FIRST {0} SKIP {1} EMAIL.EMAILID, EMAIL.ACCOUNTID, EMAIL.FOLDERID, {2}{3}EMAIL.SUBJECT, EMAIL.RECEIVED, EMAIL.FILENAME, EMAIL.FILESIZE, EMAIL.STATUSVAL, EMAIL.CATEGORYVAL, EMAIL.HASATTACHMENT, EMAIL.UNREAD, EMAIL.EMAILIDSERVER, EMAIL.PREVIEW FROM EMAIL, MAILFOLDER WHERE EMAIL.FOLDERID = MAILFOLDER.FOLDERID AND EMAIL.ACCOUNTID = @accountid AND MAILFOLDER.FOLDERID = @folderid" + unreadOpt + searchText + " ORDER BY RECEIVED DESC;", 500, skipCount, sfrom, sto);
        
        FbCommand cmd = new FbCommand(sql, conn);
        // Account and folder are bound as parameters; the search parameters are added after them
        // from the same SearchHandling.
        cmd.Parameters.Add("@accountid", accountId);
        cmd.Parameters.Add("@folderid", folderId);
        cmd.Parameters.AddRange(sh.Parameters);

        FbDataAdapter da = new FbDataAdapter(cmd);
      
        // The table name "EMAIL" must match the ds.Tables["EMAIL"] lookups below, or they return
        // null.
        da.Fill(ds, "EMAIL");
      }
      finally
      {
        // There is no catch, so a failing Open or Fill still reaches the caller, but only after
        // the connection is closed.
        if (conn != null)
          conn.Close();
      }
      // DateGouping hinzufügen
      ds.Tables["EMAIL"].Columns.Add("DATEGROUPING");
      ds.Tables["EMAIL"].Columns.Add("TIMESTRING");

      // The two columns added above are filled per row from RECEIVED through getDateGr and
      // getTimeString. The cast requires RECEIVED to be non-null; a DBNull value would throw
      // InvalidCastException. An empty result simply skips the loop.
      foreach (DataRow r in ds.Tables["EMAIL"].Rows)
      {
        DateTime received = (DateTime)r["RECEIVED"];
        r["DATEGROUPING"] = getDateGr(received);
        r["TIMESTRING"] = getTimeString(received);
      }

      return ds;
    }


    /// <summary>
    /// Get following mails for selected folder for all accounts.
    /// </summary>
    /// <param name="folderId"></param>
    /// <param name="onlyUnread">If true only the unread emails will be returned.</param>
    /// <param name="initialSkipCount"></param>
    /// <returns></returns>
    DataSet getFollowingMailsAllAccounts(int folderId, bool onlyUnread, SearchOptions options, int initialSkipCount)
    {
      // Same query as getFollowingMailsByAccount but without the ACCOUNTID condition, so it
      // returns the folder's mails from every account that shares this folder id.
      bool isIncomingFolder = folderIsIncoming(folderId);

      SearchHandling sh = options.GetSearchHandling();
      string searchText = sh.Sql;

      // onlyUnread option
      string unreadOpt = "";
      if (onlyUnread) unreadOpt = " AND EMAIL.UNREAD = '1'";

      // initialSkipCount
      int skipCount = initialSkipCount;
      // A negative offset is clamped to the first page, as in the per-account variant.
      if (initialSkipCount < 0) skipCount = 0;

      string sfrom;
      string sto;
      if (isIncomingFolder)
      {
        sfrom = "EMAIL.FROMADDRESS AS ADDRESS,";
        sto = "EMAIL.TOADDRESS,";
      }
      else
      {
        sfrom = "EMAIL.FROMADDRESS,";
        sto = "EMAIL.TOADDRESS AS ADDRESS,";
      }


      DataSet ds = new DataSet();
      FbConnection conn = null;
      try
      {
        conn = new FbConnection(connectionString);
        conn.Open();

        // Only @folderid is bound here, so the statement must contain no @accountid placeholder;
        // the search parameters follow.
        string sql = string.Format("SELECT FIRST {0} SKIP {1} EMAIL.EMAILID, EMAIL.ACCOUNTID, EMAIL.FOLDERID, {2}{3}EMAIL.SUBJECT, EMAIL.RECEIVED, EMAIL.FILENAME, EMAIL.FILESIZE, EMAIL.STATUSVAL, EMAIL.CATEGORYVAL, EMAIL.HASATTACHMENT, EMAIL.UNREAD, EMAIL.EMAILIDSERVER, EMAIL.PREVIEW FROM EMAIL, MAILFOLDER WHERE EMAIL.FOLDERID = MAILFOLDER.FOLDERID AND MAILFOLDER.FOLDERID = @folderid" + unreadOpt + searchText + " ORDER BY EMAIL.RECEIVED DESC;", 500, skipCount, sfrom, sto);

        FbCommand cmd = new FbCommand(sql, conn);
        cmd.Parameters.Add("@folderid", folderId);
        cmd.Parameters.AddRange(sh.Parameters);

        FbDataAdapter da = new FbDataAdapter(cmd);
        // Fills a table named "EMAIL", which the post-processing below depends on.
        da.Fill(ds, "EMAIL");
      }
      finally
      {
        if (conn != null)
          conn.Close();
      }
      // DateGouping hinzufügen
      ds.Tables["EMAIL"].Columns.Add("DATEGROUPING");
      ds.Tables["EMAIL"].Columns.Add("TIMESTRING");

      // Adds the same two display columns from RECEIVED, so callers can treat both list queries
      // alike.
      foreach (DataRow r in ds.Tables["EMAIL"].Rows)
      {
        DateTime received = (DateTime)r["RECEIVED"];
        r["DATEGROUPING"] = getDateGr(received);
        r["TIMESTRING"] = getTimeString(received);
      }

      return ds;
    }


    /// <summary>
    /// Get messages from all accounts
    /// </summary>
    /// <param name="folderType"></param>
    /// <returns></returns>
    DataSet getFollowingMailsAllAccounts(LocalFolderType folderType, bool justUnread, SearchOptions options, int initialSkipCount)
    {

      // The search fragment and its parameters again come from one SearchHandling and must stay
      // paired.
      SearchHandling sh = options.GetSearchHandling();
      string searchText = sh.Sql;

      string unreadOpt = "";
      if (justUnread)
      {
        unreadOpt = " AND EMAIL.UNREAD = '1'";
      }
      
      // initialSkipCount
      int skipCount = initialSkipCount;
      if (initialSkipCount < 0) skipCount = 0;

      // Folder ids for the requested folder type are inserted as literal text into the IN list, so
      // no folder parameters are bound for this query.
      string folderIdsInArgument = getFolderIdsInArgument(folderType);

      // selecting the from-, to-text
      string sfrom, sto;
      // Draft and sent folders show the recipient as ADDRESS; every other folder type shows the
      // sender.
      if (folderType == LocalFolderType.draft || folderType == LocalFolderType.sent)
      {
        sfrom = "EMAIL.FROMADDRESS,";
        sto = "EMAIL.TOADDRESS AS ADDRESS,";
      }
      else
      {
        sfrom = "EMAIL.FROMADDRESS AS ADDRESS,";
        sto = "EMAIL.TOADDRESS,";
      }

      DataSet ds = new DataSet();
      FbConnection conn = null;
      try
      {
        conn = new FbConnection(connectionString);
        conn.Open();
        // Here the search fragment precedes the IN clause, so each condition the fragment appends
        // must stay valid when followed by " AND MAILFOLDER.FOLDERID IN (...)".
        string SQL = 
        "SELECT " +
          "FIRST {0} SKIP {1} " +
          "EMAIL.EMAILID, EMAIL.ACCOUNTID, EMAIL.FOLDERID, {2}{3}EMAIL.SUBJECT, " +
          "EMAIL.RECEIVED, EMAIL.FILENAME, EMAIL.FILESIZE, EMAIL.STATUSVAL, " +
          "EMAIL.CATEGORYVAL, EMAIL.HASATTACHMENT, EMAIL.UNREAD, " +
          "EMAIL.EMAILIDSERVER, EMAIL.PREVIEW " +
        "FROM EMAIL, MAILFOLDER " +
        "WHERE EMAIL.FOLDERID = MAILFOLDER.FOLDERID" +
        unreadOpt + searchText +
        " AND MAILFOLDER.FOLDERID IN (" + folderIdsInArgument + ")" +
        " ORDER BY RECEIVED DESC;";

        // The format runs on the fully assembled string, so {0} to {3} are replaced in the select
        // list after the folder ids and search text are already in place.
        SQL = string.Format(SQL, 500, skipCount, sfrom, sto);
        FbCommand cmd = new FbCommand(SQL, conn);
        // Only search parameters are bound, because account and folder filters are not
        // parameterised in this query.
        cmd.Parameters.AddRange(sh.Parameters);

        FbDataAdapter da = new FbDataAdapter(cmd);

        da.Fill(ds, "EMAIL");
      }
      finally
      {
        if (conn != null)
          conn.Close();
      }
      // DateGouping hinzufügen
      ds.Tables["EMAIL"].Columns.Add("DATEGROUPING");
      ds.Tables["EMAIL"].Columns.Add("TIMESTRING");

      // Adds the same DATEGROUPING and TIMESTRING values as the folder-id overloads, keeping the
      // result shape identical.
      foreach (DataRow r in ds.Tables["EMAIL"].Rows)
      {
        DateTime received = (DateTime)r["RECEIVED"];
        r["DATEGROUPING"] = getDateGr(received);
        r["TIMESTRING"] = getTimeString(received);
      }

      return ds;
    }

    /// <summary>
    /// Reads the sync record for an account and creates one on first use, so UpdateLastSyncDate,
    /// which only updates, later finds a row to change.
    /// </summary>
    internal LastImapSync GetLastImapSync(int accountId)
    {
      FbConnection conn = null;
      DataTable dt = new DataTable();

      LastImapSync ls = null;
      try
      {
        conn = new FbConnection(connectionString);
        conn.Open();

        string sql = "SELECT LASTIMAPSYNCID, ACCOUNTID, LASTSYNCDATE FROM LASTIMAPSYNC WHERE ACCOUNTID = @accountid;";

        FbCommand cmd = new FbCommand(sql, conn);
        cmd.Parameters.Add("@accountid", accountId);
        FbDataAdapter da = new FbDataAdapter(cmd);

        // An unknown account yields an empty table rather than an exception.
        da.Fill(dt);
      }
      finally
      {
        if (conn != null)
          conn.Close();
      }

      // With no stored row, a record dated DateTime.MinValue is built, inserted through
      // InsertLastImapSyncEntry and returned; otherwise only the first row is used, even if
      // several match.
      if (dt.Rows.Count < 1)
      {
        ls = new LastImapSync();
        ls.AccountId = accountId;
        ls.LastSyncDate = DateTime.MinValue;
        InsertLastImapSyncEntry(ls);
      }
      else
        ls = new LastImapSync(dt.Rows[0]);

      return ls;
    }

    /// <summary>
    /// Stores the preview and sets BODYFETCHED to '1' in one statement, so the two never disagree
    /// for that email.
    /// </summary>
    internal bool addPreviewText(int emailId, string preview)
    {
      bool res = false;
      FbConnection conn = null;
      FbTransaction tx = null;
      try
      {
        string sql = "UPDATE EMAIL SET PREVIEW = @preview, BODYFETCHED = '1' WHERE EMAILID = @emailid;";

        conn = new FbConnection(connectionString);
        conn.Open();
        tx = conn.BeginTransaction();
        FbCommand cmd = new FbCommand(sql, conn, tx);
        // The preview goes through LimitString with a limit of 4000 before binding.
        cmd.Parameters.Add("@preview", LimitString(preview, 4000));
        cmd.Parameters.Add("@emailid", emailId);

        cmd.ExecuteNonQuery();

        // Success reflects only that the statement ran. An emailId matching no row updates nothing
        // and still returns true, because the affected-row count is not checked.
        tx.Commit();
        res = true;
      }
      catch
      {
        // Any exception, including a failed Open where tx is still null, ends in false rather than
        // propagating.
        if (tx != null)
          tx.Rollback();
      }
      finally
      {
        if (conn != null)
          conn.Close();
      }

      return res;
    }

    /// <summary>
    /// Like addPreviewText, but also writes FILENAME in the same UPDATE, so preview, fetch flag and
    /// file name change together or not at all.
    /// </summary>
    internal bool addPreviewAndFileName(int emailId, string preview, string filename)
    {
            bool res = false;
            FbConnection conn = null;
            FbTransaction tx = null;
            try
            {
                string sql = "UPDATE EMAIL SET PREVIEW = @preview, BODYFETCHED = '1', FILENAME = @filename WHERE EMAILID = @emailid;";

                conn = new FbConnection(connectionString);
                conn.Open();
                tx = conn.BeginTransaction();
                FbCommand cmd = new FbCommand(sql, conn, tx);
                // The preview is passed through LimitString with 4000, as in addPreviewText; the
                // file name is bound unchanged.
                cmd.Parameters.Add("@preview", LimitString(preview, 4000));
                cmd.Parameters.Add("@emailid", emailId);
                cmd.Parameters.Add("@filename", filename);

                cmd.ExecuteNonQuery();

                tx.Commit();
                res = true;
            }
            catch
            {
                if (tx != null)
                    tx.Rollback();
            }
            finally
            {
                if (conn != null)
                    conn.Close();
            }

            return res;
    }


    /// <summary>
    /// Set the unread status of the selected email.
    /// </summary>
    /// <param name="emailId"></param>
    /// <param name="isUnread">True= sets the unread flag</param>
    /// <returns></returns>
    internal bool setUnreadStatus(int emailId, bool isUnread)
    {
      // Maps the flag to an integer: true binds 1 and false binds 0.
      int unread = 0;
      if (isUnread)
      {
        unread = 1;
      }

      bool res = false;
      FbConnection conn = null;
      FbTransaction tx = null;
      try
      {
        string sql = "UPDATE EMAIL SET UNREAD = @unreadstatus WHERE EMAILID = @emailid;";

        conn = new FbConnection(connectionString);
        conn.Open();
        tx = conn.BeginTransaction();
        FbCommand cmd = new FbCommand(sql, conn, tx);
        cmd.Parameters.Add("@unreadstatus", unread);
        cmd.Parameters.Add("@emailid", emailId);

        // A missing emailId changes no row and still counts as success.
        cmd.ExecuteNonQuery();

        tx.Commit();
        res = true;
      }
      catch
      {
        if (tx != null)
          tx.Rollback();
      }
      finally
      {
        if (conn != null)
          conn.Close();
      }

      return res;
    }


    /// <summary>
    /// Set a categorie-value for the selected email.
    /// </summary>
    /// <param name="emailId"></param>
    /// <param name="categoryval"></param>
    /// <returns></returns>
    internal bool setCategory(int emailId, int categoryval)
    {
      bool res = false;
      FbConnection conn = null;
      FbTransaction tx = null;
      try
      {
        // Overwrites CATEGORYVAL with the given integer; no range check is made here.
        string sql = "UPDATE EMAIL SET CATEGORYVAL = @category WHERE EMAILID = @emailid;";

        conn = new FbConnection(connectionString);
        conn.Open();
        tx = conn.BeginTransaction();
        FbCommand cmd = new FbCommand(sql, conn, tx);
        cmd.Parameters.Add("@category", categoryval);
        cmd.Parameters.Add("@emailid", emailId);

        cmd.ExecuteNonQuery();

        // Commits the single UPDATE; any failure rolls back and returns false.
        tx.Commit();
        res = true;
      }
      catch
      {
        if (tx != null)
          tx.Rollback();
      }
      finally
      {
        if (conn != null)
          conn.Close();
      }

      return res;
    }


    /// <summary>
    /// Set a status-value for the selected email.
    /// </summary>
    /// <param name="emailId"></param>
    /// <param name="statusVal"></param>
    /// <returns></returns>
    internal bool setStatus(int emailId, int statusVal)
    {
      bool res = false;
      FbConnection conn = null;
      FbTransaction tx = null;
      try
      {
        // Overwrites STATUSVAL only; UNREAD is left as it is, unlike in setStatusAndCat.
        string sql = "UPDATE EMAIL SET STATUSVAL = @status WHERE EMAILID = @emailid;";

        conn = new FbConnection(connectionString);
        conn.Open();
        tx = conn.BeginTransaction();
        FbCommand cmd = new FbCommand(sql, conn, tx);
        cmd.Parameters.Add("@status", statusVal);
        cmd.Parameters.Add("@emailid", emailId);

        cmd.ExecuteNonQuery();

        // Success means the statement ran, not that a row with this id existed.
        tx.Commit();
        res = true;
      }
      catch
      {
        if (tx != null)
          tx.Rollback();
      }
      finally
      {
        if (conn != null)
          conn.Close();
      }

      return res;
    }


    /// <summary>
    /// Set status & category
    /// </summary>
    /// <param name="emailId"></param>
    /// <param name="statusval"></param>
    /// <param name="categoryval"></param>
    /// <returns></returns>
    internal bool setStatusAndCat(int emailId, int statusval, int categoryval)
    {
      bool res = false;
      FbConnection conn = null;
      FbTransaction tx = null;
      int unread = 0;
      // Read state follows the status: EmailStatus.New sets UNREAD to 1, and any other status sets
      // it to 0, so setting a mail back to New marks it unread again.
      if (statusval == (int)EmailStatus.New) unread = 1;
      try
      {
        // Category, status and read flag change in one statement, so they stay consistent for the
        // row.
        string sql = "UPDATE EMAIL SET CATEGORYVAL = @category, STATUSVAL = @status, UNREAD = @unread WHERE EMAILID = @emailid;";

        conn = new FbConnection(connectionString);
        conn.Open();
        tx = conn.BeginTransaction();
        FbCommand cmd = new FbCommand(sql, conn, tx);
        cmd.Parameters.Add("@category", categoryval);
        cmd.Parameters.Add("@status", statusval);
        cmd.Parameters.Add("@unread", unread);
        cmd.Parameters.Add("@emailid", emailId);

        cmd.ExecuteNonQuery();

        tx.Commit();
        res = true;
      }
      catch
      {
        if (tx != null)
          tx.Rollback();
      }
      finally
      {
        if (conn != null)
          conn.Close();
      }

      return res;
    }


    /// <summary>
    /// Get email to restore from the trash folder
    /// </summary>
    /// <param name="emailId"></param>
    /// <returns></returns>
    Email getMailToRestore(int emailId)
    {
      // SELECT * gives the Email(DataRow) constructor every column of the row.
      DataTable dt = new DataTable();
      FbConnection conn = null;
      try
      {
        conn = new FbConnection(connectionString);
        conn.Open();

        string sql = "SELECT * FROM EMAIL WHERE EMAILID = @emailid;";

        FbCommand cmd = new FbCommand(sql, conn);
        cmd.Parameters.Add("@emailid", emailId);
        FbDataAdapter da = new FbDataAdapter(cmd);

        da.Fill(dt);
      }
      finally
      {
        if (conn != null)
          conn.Close();
      }

      Email mail = null;
      // Returns null unless exactly one row matched, so an unknown id leads RestoreDeleted to
      // return false.
      if (dt.Rows.Count == 1)
      {
        mail = new Email(dt.Rows[0]);
      }

      return mail;
    }


    /// <summary>
    /// Restore the selected email
    /// </summary>
    /// <param name="emailId"></param>
    /// <returns></returns>
    internal bool RestoreDeleted(int emailId)
    {
      // Reading and writing use two separate connections, so the row can change between this read
      // and the UPDATE below.
      Email mail = getMailToRestore(emailId);
      if (mail == null || mail.OrgFolderId == -1)
      {
        // email should be restored to folder but original folder was not found or mail is not in trash-folder
        return false;
      }

      bool res = false;
      FbConnection conn = null;
      FbTransaction tx = null;
      try
      {
        // Only FOLDERID is changed, to the stored origin; ORGFOLDERID keeps its value.
        string sql = "UPDATE EMAIL SET FOLDERID = @folderid WHERE EMAILID = @emailid;";

        conn = new FbConnection(connectionString);
        conn.Open();
        tx = conn.BeginTransaction();
        FbCommand cmd = new FbCommand(sql, conn, tx);
        // Both values come from the row just read, not from caller input.
        cmd.Parameters.Add("@folderid", mail.OrgFolderId);
        cmd.Parameters.Add("@emailid", mail.EmailId);

        cmd.ExecuteNonQuery();

        tx.Commit();
        res = true;
      }
      catch
      {
        if (tx != null)
          tx.Rollback();
      }
      finally
      {
        if (conn != null)
          conn.Close();
      }

      return res;
    }


    /// <summary>
    /// Move a mail to the sent-Folder
    /// </summary>
    /// <param name="sentFolder"></param>
    /// <param name="mail"></param>
    /// <returns></returns>
    internal bool MoveMailToSentFolder(MailFolder sentFolder, Email mail)
    {
      bool res = false;
      FbConnection conn = null;
      FbTransaction tx = null;
      try
      {
        // The one @folderid parameter fills both columns, so the sent folder also becomes the
        // recorded origin, which is where RestoreDeleted would put the mail back.
        string sql = "UPDATE EMAIL SET FOLDERID = @folderid, ORGFOLDERID = @folderid WHERE EMAILID = @emailid;";

        conn = new FbConnection(connectionString);
        conn.Open();
        tx = conn.BeginTransaction();
        FbCommand cmd = new FbCommand(sql, conn, tx);
        // Only the folder id and mail id are used from the passed objects.
        cmd.Parameters.Add("@folderid", sentFolder.FolderID);
        cmd.Parameters.Add("@emailid", mail.EmailId);

        cmd.ExecuteNonQuery();

        tx.Commit();
        res = true;
      }
      catch
      {
        if (tx != null)
          tx.Rollback();
      }
      finally
      {
        if (conn != null)
          conn.Close();
      }

      return res;
    }


    /// <summary>
    /// Move a single email to a new folder
    /// </summary>
    /// <param name="targetFolderId"></param>
    /// <param name="mail"></param>
    /// <returns></returns>
    internal bool MoveMailToFolder(int targetFolderId, Email mail)
    {
      bool res = false;
      FbConnection conn = null;
      FbTransaction tx = null;
      try
      {
        // The origin is taken from mail.FolderId as held in memory, not re-read from the database,
        // so the caller's object must reflect the current folder.
        string sql = "UPDATE EMAIL SET FOLDERID = @folderid, ORGFOLDERID = @orgfolderid WHERE EMAILID = @emailid;";

        conn = new FbConnection(connectionString);
        conn.Open();
        tx = conn.BeginTransaction();
        FbCommand cmd = new FbCommand(sql, conn, tx);
        cmd.Parameters.Add("@folderid", targetFolderId);
        // For example, a mail held with FolderId 3 and moved to folder 7 gets FOLDERID 7 and
        // ORGFOLDERID 3.
        cmd.Parameters.Add("@orgfolderid", mail.FolderId);
        cmd.Parameters.Add("@emailid", mail.EmailId);

        cmd.ExecuteNonQuery();

        tx.Commit();
        res = true;
      }
      catch
      {
        if (tx != null)
          tx.Rollback();
      }
      finally
      {
        if (conn != null)
          conn.Close();
      }

      return res;
    }



    /// <summary>
    /// Moving a number of emails to a specific folder.
    /// </summary>
    /// <param name="sourceFolderID"></param>
    /// <param name="destinationFolderID"></param>
    /// <param name="emailIds"></param>
    /// <returns></returns>
    internal bool MoveMails(int sourceFolderID, int destinationFolderID, System.Collections.Generic.IEnumerable<int> emailIds)
    {
      bool res = false;
      FbConnection conn = null;
      FbTransaction tx = null;

      // The ids become literal text in the IN list through Utility.buildInArgument rather than
      // bound parameters.
      string emailsInArgument = Utility.buildInArgument(emailIds);

      try
      {
        // Every listed mail gets sourceFolderID as its origin, whatever folder it is in now.
        string sql = string.Format("UPDATE EMAIL SET FOLDERID = @folderid, ORGFOLDERID = @orgfolderid WHERE EMAILID IN ({0});", emailsInArgument);

        conn = new FbConnection(connectionString);
        conn.Open();
        // One transaction covers the whole batch, so either all listed mails move or, after an
        // exception, none do.
        tx = conn.BeginTransaction();
        FbCommand cmd = new FbCommand(sql, conn, tx);
        cmd.Parameters.Add("@folderid", destinationFolderID);
        cmd.Parameters.Add("@orgfolderid", sourceFolderID);

        cmd.ExecuteNonQuery();

        tx.Commit();
        res = true;
      }
      catch
      {
        if (tx != null)
          tx.Rollback();
      }
      finally
      {
        if (conn != null)
          conn.Close();
      }

      return res;
    }


    /// <summary>
    /// Moving a number of emails to a specific folder.
    /// </summary>
    /// <param name="sourceFolderID"></param>
    /// <param name="destinationFolderID"></param>
    /// <param name="resetOriginFolderId"></param>
    /// <param name="rows"></param>
    /// <returns></returns>
    internal bool MoveMails(int sourceFolderID, int destinationFolderID, bool resetOriginFolderId, System.Collections.Generic.List<DataRowView> rows)
    {
      bool res = false;
      FbConnection conn = null;
      FbTransaction tx = null;

      // The id list here is built from DataRowView rows rather than plain ids; the statement and
      // transaction handling match the other overload.
      string emailsInArgument = Utility.buildInArgument(rows);

      try
      {
        string sql = string.Format("UPDATE EMAIL SET FOLDERID = @folderid, ORGFOLDERID = @orgfolderid WHERE EMAILID IN ({0});", emailsInArgument);

        conn = new FbConnection(connectionString);
        conn.Open();
        tx = conn.BeginTransaction();
        FbCommand cmd = new FbCommand(sql, conn, tx);
        cmd.Parameters.Add("@folderid", destinationFolderID);
        // When resetOriginFolderId is true the origin column is set to null instead of the source
        // folder.
        if (resetOriginFolderId)
        {
          cmd.Parameters.Add("@orgfolderid", null);
        }
        else
        {
          cmd.Parameters.Add("@orgfolderid", sourceFolderID);
        }

        cmd.ExecuteNonQuery();

        tx.Commit();
        res = true;
      }
      catch
      {
        if (tx != null)
          tx.Rollback();
      }
      finally
      {
        if (conn != null)
          conn.Close();
      }

      return res;
    }


    internal bool MoveMails(int sourceFolderID, int destinationFolderID, System.Collections.Generic.List<Email> mails)
    {
      bool res = false;
      FbConnection conn = null;
      FbTransaction tx = null;

      // Same batch move built from Email objects; the origin is sourceFolderID, not each mail's
      // own FolderId.
      string emailsInArgument = Utility.buildInArgument(mails);

      try
      {
        string sql = string.Format("UPDATE EMAIL SET FOLDERID = @folderid, ORGFOLDERID = @orgfolderid WHERE EMAILID IN ({0});", emailsInArgument);

        conn = new FbConnection(connectionString);
        conn.Open();
        tx = conn.BeginTransaction();
        FbCommand cmd = new FbCommand(sql, conn, tx);
        cmd.Parameters.Add("@folderid", destinationFolderID);
        // All mails in the list share this one origin value.
        cmd.Parameters.Add("@orgfolderid", sourceFolderID);

        cmd.ExecuteNonQuery();

        tx.Commit();
        res = true;
      }
      catch
      {
        if (tx != null)
          tx.Rollback();
      }
      finally
      {
        if (conn != null)
          conn.Close();
      }

      return res;
    }


    /// <summary>
    /// Saves the date of the latest imap mail sync.
    /// </summary>
    /// <param name="accountId"></param>
    /// <returns></returns>
    internal bool UpdateLastSyncDate(int accountId)
    {
      bool res = false;
      FbConnection conn = null;
      FbTransaction tx = null;
      try
      {
        // Only updates: if no LASTIMAPSYNC row exists for the account, which GetLastImapSync would
        // otherwise have created, nothing changes and the method still returns true.
        string sql = "UPDATE LASTIMAPSYNC SET LASTSYNCDATE = @syncdate WHERE ACCOUNTID = @accountid;";

        conn = new FbConnection(connectionString);
        conn.Open();
        tx = conn.BeginTransaction();
        FbCommand cmd = new FbCommand(sql, conn, tx);
        // Stores the local clock time from DateTime.Now at the moment of the call, not a time
        // supplied by the caller.
        cmd.Parameters.Add("@syncdate", System.DateTime.Now);
        cmd.Parameters.Add("@accountid", accountId);

        cmd.ExecuteNonQuery();

        tx.Commit();
        res = true;
      }
      catch
      {
        if (tx != null)
          tx.Rollback();
      }
      finally
      {
        if (conn != null)
          conn.Close();
      }

      return res;
    }


  }
}
