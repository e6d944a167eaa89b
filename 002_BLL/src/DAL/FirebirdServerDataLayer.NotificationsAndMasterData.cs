/*
 * Reads and writes a Firebird database for several features: per-user notifications, phone sync
 * partnerships, per-type folder listings, recovery of soft-deleted items, user and task-reminder
 * queries, and loading master data into dictionaries keyed by OID. Nearly every method opens its
 * own connection from GetUserConnectionString_UTF8, runs one query or a short series of commands,
 * and closes the connection in finally. Rows count as deleted when their "SyncronizableItem" row
 * has a non-null "GCRecord", so most reads filter on GCRecord IS NULL, GetDeletedItems selects the
 * opposite, and UndeleteItems clears it again. Failures are always logged through the Tracer; some
 * methods then return null or false, and others rethrow. GetTaskCurrentReminders instead reuses a
 * connection held in a field across calls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using FirebirdSql.Data.FirebirdClient;
using FirebirdSql.Data.Services;
using System.Windows.Forms;
using System.Management;
using System.ServiceProcess;
using System.Diagnostics;
using BLL;

namespace DAL
{
    #region FIREBIRD SERVER UTILITY (without cached store)

    #region --------------- FirebidServerDataLayer ---

    public partial class FirebirdServerDataLayer : DataLayer
    {
        #region ============================ public Functions =========================
        /// <summary>
        /// get notification set for user
        /// </summary>
        /// <param name="p_strUserId">id of the user</param>
        internal DataSet GetNotificationSet(string p_strUserId)
        {
            // Declared outside the try so finally can close it; it stays null if the constructor
            // throws, which the null check in finally guards.
            FbConnection fbcon = null;

            try
            {
                fbcon = new FbConnection(GetUserConnectionString_UTF8());
                fbcon.Open();

                string strSql = "SELECT * FROM NOTIFICATION "
                    + "WHERE USERID = @USERID";
                FbDataAdapter adp = new FbDataAdapter(strSql, fbcon);
                // A null user id is bound as an empty string, so the query compares USERID with ''
                // instead of with NULL.
                adp.SelectCommand.Parameters.AddWithValue("@USERID", p_strUserId ?? string.Empty);
                DataSet ds = new DataSet();
                // Fill creates one table in the new DataSet, holding every notification column for
                // that user.
                adp.Fill(ds);
                return ds;

            }
            catch (Exception e)
            {
                BLL.Trace.Tracer.Instance.WriteLine(e.ToString(), BLL.Trace.Tracer.MessageTypes.Error);
                // On any failure the caller gets null, not an empty DataSet, so callers must check
                // for null.
                return null;
            }
            finally
            {
                if (fbcon != null)
                    fbcon.Close();
            }
        }

        /// <summary>
        /// Save notification set to database
        /// </summary>
        internal void SaveNotificationSet(DataSet dsNotification)
        {
            FbConnection fbcon = null;

            try
            {
                fbcon = new FbConnection(GetUserConnectionString_UTF8());
                fbcon.Open();

                // The select text gives the command builder a table and key columns from which to
                // derive insert, update and delete commands; Fill also merges any rows it returns
                // into the caller's table before the save.
                string strSql = "SELECT * FROM NOTIFICATION "
                    + "WHERE NID='-1'";
                FbDataAdapter adp = new FbDataAdapter(strSql, fbcon);
                // Only the first table of the caller's DataSet is filled and saved; a DataSet with
                // no tables throws here and the exception is rethrown below.
                adp.Fill(dsNotification, dsNotification.Tables[0].TableName);
                // The builder is not referenced again, but constructing it attaches it to adp, and
                // Update then uses the commands it generates.
                FbCommandBuilder builder = new FbCommandBuilder(adp);
                // Update sends each row according to its RowState, so added, modified and deleted
                // rows are written and unchanged rows are skipped.
                adp.Update(dsNotification, dsNotification.Tables[0].TableName);
                
            }
            catch (Exception e)
            {
                // Save errors are logged and then rethrown, so the caller can tell whether the
                // save succeeded.
                BLL.Trace.Tracer.Instance.WriteLine(e.ToString(), BLL.Trace.Tracer.MessageTypes.Error);                
                throw;
            }
            finally
            {
                if (fbcon != null)
                    fbcon.Close();
            }
        }

        public DataSet GetNotificationCount()
        {
            FbConnection fbcon = null;

            try
            {
                fbcon = new FbConnection(GetUserConnectionString_UTF8());
                fbcon.Open();

                // Counts notifications per user: the implicit join drops notifications whose
                // USERID has no matching User row, and each user gives one row with its count in
                // BATCH. For example, three notification rows for one user give one row with BATCH
                // 3.
                string strSql = "SELECT N.USERID, U.\"IGartarelSupport\", Count(*) as BATCH "
                    + "FROM notification N, \"User\" U "
                    + "WHERE U.OID=N.userid "
                    + "GROUP BY N.USERID, U.\"IGartarelSupport\"";
                FbDataAdapter adp = new FbDataAdapter(strSql, fbcon);
                DataSet ds = new DataSet();
                adp.Fill(ds);
                return ds;

            }
            catch (Exception e)
            {
                BLL.Trace.Tracer.Instance.WriteLine(e.ToString(), BLL.Trace.Tracer.MessageTypes.Error);
                return null;
            }
            finally
            {
                if (fbcon != null)
                    fbcon.Close();
            }
        }

        /// <summary>
        /// Returns only the first table of the filled DataSet, or null on failure.
        /// </summary>
        public DataTable GetPhonePartnerhips(string p_strRTYPE)
        {
            FbConnection fbcon = null;

            try
            {
                fbcon = new FbConnection(GetUserConnectionString_UTF8());
                fbcon.Open();

                // Combines the appointment and contact sync tables. UNION removes duplicates, so a
                // host and folder pair present in both appears once. The LEFT JOINs keep rows
                // whose folder or owner row does not exist, and those rows have null FOLDERNAME or
                // USERNAME. The outer select sorts the combined result.
                string strSql = "SELECT * FROM ("
                        + " SELECT DISTINCT S.RHOST, S.FOLDEROID, F.\"Name\" as FOLDERNAME, U.\"LastName\" || ', ' || U.\"FirstName\" as USERNAME "
                        + "FROM SYNCRES_APPT S "
                        + "LEFT JOIN \"Folder\" F ON (S.FOLDEROID = F.OID) LEFT JOIN \"User\" U ON (F.\"Owner\"=U.OID) "
                        + "WHERE RTYPE=@RTYPE1 "
                        + "UNION SELECT DISTINCT S.RHOST, S.FOLDEROID, F.\"Name\" as FOLDERNAME, U.\"LastName\" || ', ' || U.\"FirstName\" as USERNAME "
                        + "FROM SYNCRES_CONTACT S "
                        + "LEFT JOIN \"Folder\" F ON (S.FOLDEROID = F.OID) LEFT JOIN \"User\" U ON (F.\"Owner\"=U.OID) "
                        + "WHERE RTYPE=@RTYPE2 ) "
                        + "ORDER BY rhost, USERNAME, FOLDERNAME";
                FbDataAdapter adp = new FbDataAdapter(strSql, fbcon);
                // The same value is bound twice because each half of the UNION has its own
                // parameter.
                adp.SelectCommand.Parameters.AddWithValue("@RTYPE1", p_strRTYPE ?? string.Empty);
                adp.SelectCommand.Parameters.AddWithValue("@RTYPE2", p_strRTYPE ?? string.Empty);
                DataSet ds = new DataSet();
                adp.Fill(ds);
                return ds.Tables[0];

            }
            catch (Exception e)
            {
                BLL.Trace.Tracer.Instance.WriteLine(e.ToString(), BLL.Trace.Tracer.MessageTypes.Error);
                return null;
            }
            finally
            {
                if (fbcon != null)
                    fbcon.Close();
            }
        }

        public void DeletePhonePartnership(string rhost, string folderoid)
        {
            FbConnection fbcon = null;

            try
            {
                fbcon = new FbConnection(GetUserConnectionString_UTF8());
                fbcon.Open();

                // Removes the pair from both tables that GetPhonePartnerhips reads. The two
                // deletes run without a transaction, so if the second fails the first stays in
                // effect.
                string strSql = "DELETE FROM SYNCRES_APPT WHERE RHOST=@RHOST AND FOLDEROID=@FOLDEROID";
                FbCommand cmd = new FbCommand(strSql, fbcon);
                cmd.Parameters.AddWithValue("@RHOST", rhost ?? string.Empty);
                cmd.Parameters.AddWithValue("@FOLDEROID", folderoid ?? string.Empty);
                cmd.ExecuteNonQuery();

                strSql = "DELETE FROM SYNCRES_CONTACT WHERE RHOST=@RHOST AND FOLDEROID=@FOLDEROID";
                cmd = new FbCommand(strSql, fbcon);
                cmd.Parameters.AddWithValue("@RHOST", rhost ?? string.Empty);
                cmd.Parameters.AddWithValue("@FOLDEROID", folderoid ?? string.Empty);
                cmd.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                // Errors are logged and not rethrown, so the method returns normally whether or
                // not the rows were deleted.
                BLL.Trace.Tracer.Instance.WriteLine(e.ToString(), BLL.Trace.Tracer.MessageTypes.Error);
            }
            finally
            {
                if (fbcon != null)
                    fbcon.Close();
            }
        }

        #endregion

        #region ========================= static utility methods ==========================

        /// <summary>
        /// sets the generator to the current maximum value of the given column of the given table
        /// </summary>
        public static void SetCorrectGenerator(FbConnection fbcon, FbTransaction transe, string tableName, string col, string generatorName)
        {
            try
            {
                // The table name is quoted and the column name is inserted exactly as passed, so a
                // case-sensitive column name must arrive already quoted. The query runs inside the
                // caller's transaction.
                string strSql = "SELECT MAX(\"" + tableName + "\"." + col + ") AS GEN_MAX FROM \"" + tableName + "\"";
                FbCommand cmd = fbcon.CreateCommand();
                cmd.Transaction = transe;
                cmd.CommandText = strSql;
                object o = cmd.ExecuteScalar();
                // An empty table makes MAX return DBNull, and in that case the generator is left
                // unchanged.
                if (o != DBNull.Value && o != null)
                {
                    // Sets the generator to the current maximum, so the next increment by one
                    // continues past it. For example, a maximum of 41 sets the generator to 41,
                    // and the next value drawn is 42.
                    strSql = "SET GENERATOR \"" + generatorName + "\" TO " + (o);
                    cmd = fbcon.CreateCommand();
                    cmd.Transaction = transe;
                    cmd.CommandText = strSql;
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception e)
            {
                BLL.Trace.Tracer.Instance.WriteLine(e.ToString(), BLL.Trace.Tracer.MessageTypes.Error);
                // Rethrows so the caller, which owns the transaction, can roll it back.
                throw;
            }
        }

        public DataSet GetAllFoldersByOwner(string p_strFolderType)
        {
            FbConnection fbcon = null;

            try
            {
                fbcon = new FbConnection(GetUserConnectionString_UTF8());
                fbcon.Open();

                // {0} names the folder subtype table, so the inner join keeps only folders of that
                // type, and the SyncronizableItem join drops soft-deleted folders. OWNERNAME joins
                // last and first name with no separator; folders with no owner row get a null
                // OWNERNAME.
                string strSql = string.Format(
                    " SELECT U.\"LastName\" || U.\"FirstName\" as OWNERNAME, F.OID, F.\"Name\""
                    + " FROM \"Folder\" F"
                    + " INNER JOIN \"SyncronizableItem\" S ON F.OID=S.oid AND S.\"GCRecord\" IS NULL"
                    + " LEFT JOIN \"User\" U ON U.OID = F.\"Owner\""
                    + " INNER JOIN \"{0}\" AF ON AF.OID = F.OID"
                    + " ORDER BY U.\"LastName\", U.\"FirstName\", F.\"Name\"",
                    p_strFolderType);
                FbDataAdapter adp = new FbDataAdapter(strSql, fbcon);
                DataSet ds = new DataSet();
                adp.Fill(ds);
                return ds;

            }
            catch (Exception e)
            {
                BLL.Trace.Tracer.Instance.WriteLine(e.ToString(), BLL.Trace.Tracer.MessageTypes.Error);
                // Unlike the notification reads, failures here are rethrown to the caller after
                // logging.
                throw e;
            }
            finally
            {
                if (fbcon != null)
                    fbcon.Close();
            }
        }

        public DataSet GetDeletedItems(string p_strFolderType, DateTime p_start, DateTime p_end)
        {
            // Maps the folder type to its item table and to the SQL expression shown as "Subject".
            // Any other type leaves both strings empty, which produces SQL that does not parse, so
            // the call ends in the rethrown exception.
            string strTable = "";
            string strSubject = "";
            if (p_strFolderType == "ApptFolder")
            {
                strTable = "FolderApptItem";
                strSubject = "FI.\"Subject\"";
            }
            else if (p_strFolderType == "TaskFolder")
            {
                strTable = "FolderTaskItem";
                strSubject = "FI.\"Subject\"";
            }
            else if (p_strFolderType == "ContactFolder")
            {
                strTable = "FolderContactItem";
                // Contact items are labelled by first name, a space and last name, taken from the
                // contact table itself.
                strSubject = "FA.\"Firstname\" || ' ' || FA.\"Lastname\"";
            }
            else if (p_strFolderType == "NoteFolder")
            {
                strTable = "FolderNoteItem";
                strSubject = "FI.\"Description\"";
            }

            FbConnection fbcon = null;

            try
            {
                fbcon = new FbConnection(GetUserConnectionString_UTF8());
                fbcon.Open();

                // Selects soft-deleted items (GCRecord IS NOT NULL) of one type whose
                // sflastmodified lies between the two dates, with both ends included. The dates
                // are written into the SQL as literals using sqlDateTimeFormat and germanDateInfo.
                string strSql = string.Format(
                    " SELECT FI.OID, {3} as \"Subject\", S.sflastmodified"
                    + " FROM \"FolderItem\" FI "
                    + " INNER JOIN \"SyncronizableItem\" S ON S.OID = FI.OID AND S.\"GCRecord\" IS NOT NULL "
                    + " INNER JOIN \"{0}\" FA ON FA.OID=FI.OID"
                    + " WHERE S.sflastmodified >= '{1}' AND S.sflastmodified <= '{2}'",
                    strTable, p_start.ToString(sqlDateTimeFormat, germanDateInfo), p_end.ToString(sqlDateTimeFormat, germanDateInfo), strSubject);
                FbDataAdapter adp = new FbDataAdapter(strSql, fbcon);
                DataSet ds = new DataSet();
                adp.Fill(ds);
                return ds;

            }
            catch (Exception e)
            {
                BLL.Trace.Tracer.Instance.WriteLine(e.ToString(), BLL.Trace.Tracer.MessageTypes.Error);
                throw e;
            }
            finally
            {
                if (fbcon != null)
                    fbcon.Close();
            }
        }

        public int UndeleteItems(DataSet m_dsDeletedItems, string p_strDestination, string p_strDestType)
        {
            // Picks the link table that ties items of the destination type to folders. Any other
            // type leaves the name empty, so the first selected row fails on its insert and
            // everything is rolled back.
            string strTable = "";
            if (p_strDestType == "ApptFolder")
            {
                strTable = "FolderApptItemItems_Ap_DFF0F5F4";
            }
            else if (p_strDestType == "TaskFolder")
            {
                strTable = "TaskFolderFolders_Fold_207F1058";
            }
            else if (p_strDestType == "ContactFolder")
            {
                strTable = "FolderContactItemItems_E07C250E";
            }
            else if (p_strDestType == "NoteFolder")
            {
                strTable = "NoteFolderFolders_Fold_801F169E";
            }

            FbConnection fbcon = null;
            FbTransaction transe = null;

            try
            {
                fbcon = new FbConnection(GetUserConnectionString_UTF8());
                fbcon.Open();
                transe = fbcon.BeginTransaction();

                FbCommand cmd = null;
                string strSql = "";
                int i = 0;

                // Only the first table is read, and each row must have UNDELETE and OID columns.
                foreach (DataRow dr in m_dsDeletedItems.Tables[0].Rows)
                {
                    // A row is restored when UNDELETE is non-null and its text is not "False". A
                    // boolean true ("True") is restored, while false or DBNull is skipped.
                    if (dr["UNDELETE"] != DBNull.Value && string.Concat(dr["UNDELETE"]) != "False")
                    {
                        // undelete the item - remove the gcrecord
                        strSql = " UPDATE \"SyncronizableItem\" S SET S.\"GCRecord\" = NULL WHERE S.OID = @OID ";
                        // Clearing GCRecord makes the item visible again to every query here that
                        // filters on GCRecord IS NULL.
                        cmd = new FbCommand(strSql, fbcon, transe);
                        cmd.Parameters.AddWithValue("@OID", string.Concat(dr["OID"]));
                        cmd.ExecuteNonQuery();

                        // add data in Folder<Type>ItemItems_ table
                        strSql = " INSERT INTO \"" + strTable + "\" (OID, \"Items\", \"Folders\") VALUES (@OID, @ITEMS, @FOLDERS) ";
                        cmd = new FbCommand(strSql, fbcon, transe);
                        // Each link row gets a fresh Guid as its own OID and ties the restored
                        // item to the destination folder; a null destination is bound as an empty
                        // string.
                        cmd.Parameters.AddWithValue("@OID", Guid.NewGuid().ToString());
                        cmd.Parameters.AddWithValue("@ITEMS", string.Concat(dr["OID"]));
                        cmd.Parameters.AddWithValue("@FOLDERS", p_strDestination ?? string.Empty);
                        cmd.ExecuteNonQuery();

                        i++;                        
                    }
                }
                // All updates and inserts commit together, so the count returned is the number of
                // rows actually restored.
                transe.Commit();
                return i;
            }
            catch (Exception e)
            {
                // Any failure rolls back every restore made so far in this call, and the exception
                // is then rethrown.
                if (transe != null)
                    transe.Rollback();
                BLL.Trace.Tracer.Instance.WriteLine(e.ToString(), BLL.Trace.Tracer.MessageTypes.Error);
                throw e;
            }
            finally
            {
                if (fbcon != null)
                    fbcon.Close();
            }
        }

        #endregion

        #region helper methods

        public override DataSet GetUser()
        {
            FbConnection fbcon = null;

            try
            {
                fbcon = new FbConnection(GetUserConnectionString_UTF8());
                fbcon.Open();

                // Returns every column of users that are not soft-deleted, or null on failure.
                string strSql = @"SELECT U.* FROM ""User"" U
                                INNER JOIN ""SyncronizableItem"" S ON S.OID = U.OID
                                WHERE S.""GCRecord"" IS NULL";
                FbDataAdapter adp = new FbDataAdapter(strSql, fbcon);
                DataSet ds = new DataSet();
                adp.Fill(ds);
                return ds;
            }
            catch (Exception e)
            {
                BLL.Trace.Tracer.Instance.WriteLine(e.ToString(), BLL.Trace.Tracer.MessageTypes.Error);
                return null;
            }
            finally
            {
                if (fbcon != null)
                    fbcon.Close();
            }
        }

        public BindingList<TaskReminder> GetTaskCurrentReminders(Guid userId)
        {
            // Collects the current user's due reminders, as a BindingList that can be bound to the
            // UI.
            BindingList<TaskReminder> al = new BindingList<TaskReminder>();
            try
            {
                // The connection is kept in a field and reused across calls; it is opened only
                // when the field is null.
                if (reminderFbcon == null)
                {
                    reminderFbcon = new FbConnection(GetUserConnectionString_UTF8());
                    reminderFbcon.Open();
                }

                // Limits the results to this user's live reminders on tasks that are neither
                // finished nor cancelled and not soft-deleted. The Guid is inserted in its
                // standard string form.
                string strSql = @" SELECT T.OID, FI.""Subject"", T.""Deadline"", UR.""Reminder""
                                FROM ""UserReminder"" UR
                                INNER JOIN ""UserTaskReminder"" UTR ON UR.oid = UTR.oid
                                INNER JOIN ""FolderTaskItem"" T ON T.oid = UTR.""Task"" AND T.""Finished"" <> '1' AND T.""Cancelled"" <> '1'
                                INNER JOIN ""FolderItem"" FI ON T.OID = FI.OID
                                INNER JOIN ""SyncronizableItem"" S ON S.oid = T.oid AND S.""GCRecord"" IS NULL
                                WHERE UR.""GCRecord"" IS NULL AND UR.""UserId"" = '" + userId + "'";
                FbDataAdapter adp = new FbDataAdapter(strSql, reminderFbcon);
                DataSet ds = new DataSet();
                adp.Fill(ds);
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    // Concatenating with "" turns a DBNull reminder into an empty string, and
                    // empty reminders are skipped.
                    string strReminder = "" + row["Reminder"];
                    if (strReminder != "")
                    {
                        TaskReminder rem = new TaskReminder();
                        try
                        {
                            // Drops the first and last character and parses the rest as ticks. For
                            // example, a value of length 20 yields its 18 middle characters.
                            string strTicks = strReminder.Substring(1, strReminder.Length - 2);
                            // The tick value has an unspecified Kind, which ToLocalTime treats as
                            // UTC before converting to local time.
                            DateTime alertTime = new DateTime(Int64.Parse(strTicks)).ToLocalTime();
                            rem.AlertTime = alertTime;
                        }
                        catch (Exception)
                        {
                            // A reminder that cannot be parsed is logged and skipped, and the
                            // remaining rows are still processed.
                            BLL.Trace.Tracer.Instance.WriteLine("Can't parse Reminder: " + strReminder, BLL.Trace.Tracer.MessageTypes.Error);
                            continue;
                        }

                        // Only reminders that are already due are returned; those with a later
                        // alert time are skipped.
                        if (rem.AlertTime > DateTime.Now)
                            continue;

                        if (row["Deadline"] != DBNull.Value)
                            rem.Deadline = (DateTime)row["Deadline"];
                        // OID must be a valid Guid string; otherwise the exception reaches the
                        // outer catch and the whole call returns null.
                        rem.OID = new Guid("" + row["OID"]);
                        rem.Subject = "" + row["Subject"];

                        al.Add(rem);
                    }
                }
            }
            catch (Exception e)
            {
                BLL.Trace.Tracer.Instance.WriteLine(e.ToString(), BLL.Trace.Tracer.MessageTypes.Error);
                return null;
            }
            finally
            {
                // Every call is counted, failed ones too. On the 20th call the shared connection
                // is closed, disposed and cleared, so the next call opens a new one.
                reminderFbconHitcount++;
                if (reminderFbconHitcount >= 20 && reminderFbcon != null)
                {
                    reminderFbconHitcount = 0;
                    reminderFbcon.Close();
                    reminderFbcon.Dispose();
                    reminderFbcon = null;
                }
            }
            return al;
        }

        /// <summary>
        /// Reports only whether a connection can be opened; no query is run.
        /// </summary>
        internal override bool HasDbAccess()
        {
            FbConnection fbcon = null;
            try
            {

                fbcon = new FbConnection(GetUserConnectionString_UTF8());
                fbcon.Open();
                BLL.Trace.Tracer.Instance.WriteLine("DAL:HasDbAccess() - OK!", BLL.Trace.Tracer.MessageTypes.Information);
                return true;
            }
            catch (Exception e)
            {
                BLL.Trace.Tracer.Instance.WriteLine("DAL:HasDbAccess() throws " + e.ToString(), BLL.Trace.Tracer.MessageTypes.FailureAudit);
                return false;
            }
            finally
            {
                if (fbcon != null)
                    fbcon.Close();
            }
        }

        /// <summary>
        /// True only when at least one user that is not soft-deleted exists. Any error also yields
        /// false, so a connection failure looks the same as an empty user table.
        /// </summary>
        internal override bool HasUsers()
        {
            FbConnection fbcon = null;
            try
            {

                fbcon = new FbConnection(GetUserConnectionString_UTF8());
                fbcon.Open();
                using (var cmd = new FbCommand(@"select count(1) from ""User"" us inner join ""SyncronizableItem"" si on si.OID = us.OID where si.""GCRecord"" IS NULL", fbcon))
                {                    
                    return Convert.ToInt32(cmd.ExecuteScalar()) > 0;
                }                
            }
            catch (Exception e)
            {
                BLL.Trace.Tracer.Instance.WriteLine("DAL:HasDbAccess() throws " + e.ToString(), BLL.Trace.Tracer.MessageTypes.FailureAudit);
                return false;
            }
            finally
            {
                if (fbcon != null)
                    fbcon.Close();
            }
        }

        #endregion

        #region Load

        /// <summary>
        /// Builds a map of live users keyed by OID. Because the reader is opened with
        /// CloseConnection, closing it in finally also closes the connection.
        /// </summary>
        internal Dictionary<Guid, User> LoadUsers()
        {
            FbConnection fbcon = null;
            FbDataReader reader = null;
            try
            {
                fbcon = new FbConnection(GetUserConnectionString_UTF8());
                fbcon.Open();

                string sqlString = string.Format(@"
                    select si.OID, si.""Created"", si.""LastModified"", 
                    us.""FirstName"", us.""LastName"", us.""Login"", us.""Email"", us.""Password"", us.""MobilePhone"", us.""XConfigGoogle""

                    from ""User"" us 
                    inner join ""SyncronizableItem"" si on si.OID = us.OID
                    where si.""GCRecord"" is null");
                var cmd = new FbCommand(sqlString, fbcon);
                reader = cmd.ExecuteReader(CommandBehavior.CloseConnection);

                Dictionary<Guid, User> userMap = new Dictionary<Guid, User>();

                while (reader.Read())
                {
                    // ObjectFactory builds the user from the reader's current row, so the selected
                    // columns must be the ones it reads.
                    User user = ObjectFactory.CreateUser(reader);
                    // Dictionary.Add throws on a duplicate OID; the catch then logs the error and
                    // the whole load returns null.
                    userMap.Add(user.OID, user);
                }

                return userMap;
            }
            catch (Exception e)
            {
                BLL.Trace.Tracer.Instance.WriteLine(e.ToString(), BLL.Trace.Tracer.MessageTypes.Error);
                return null;
            }
            finally
            {
                if (reader != null && !reader.IsClosed)
                    reader.Close();
            }
        }

        /// <summary>
        /// Each Is...Folder subquery yields 1 when the folder's OID exists in that subtype table
        /// and NULL otherwise, so one query reports every folder's types.
        /// </summary>
        internal Dictionary<Guid, Folder> LoadFolders()
        {
            FbConnection fbcon = null;
            FbDataReader reader = null;
            try
            {
                fbcon = new FbConnection(GetUserConnectionString_UTF8());
                fbcon.Open();

                string sqlString = string.Format(@"
                    select si.OID, si.""Created"", si.""LastModified"", 
                    fo.""AllUsersCanCreate"", fo.""AllUsersCanRead"", fo.""AllUsersCanRemove"", fo.""AllUsersCanWrite"", fo.""ColorOle"",
                    fo.""DesiredOwnerId"", fo.""DesiredParentId"", fo.""IsDefaultFolder"", fo.""Name"", fo.ORDERCOL, fo.""Owner"", fo.""Parent"",

                    (select 1 from ""ApptFolder"" af where af.OID = fo.OID) as IsApptFolder,
                    (select 1 from ""ContactFolder"" cf where cf.OID = fo.OID) as IsContactFolder,
                    (select 1 from ""TaskFolder"" tf where tf.OID = fo.OID) as IsTaskFolder,
                    (select 1 from ""NoteFolder"" nf where nf.OID = fo.OID) as IsNoteFolder

                    from ""Folder"" fo 
                    inner join ""SyncronizableItem"" si on si.OID = fo.OID
                    where si.""GCRecord"" is null
                    ");
                var cmd = new FbCommand(sqlString, fbcon);
                reader = cmd.ExecuteReader(CommandBehavior.CloseConnection);

                Dictionary<Guid, Folder> folderMap = new Dictionary<Guid, Folder>();

                while (reader.Read())
                {
                    Folder folder = ObjectFactory.CreateFolder(reader);
                    folderMap.Add(folder.OID, folder);
                }

                return folderMap;
            }
            catch (Exception e)
            {
                BLL.Trace.Tracer.Instance.WriteLine(e.ToString(), BLL.Trace.Tracer.MessageTypes.Error);
                return null;
            }
            finally
            {
                if (reader != null && !reader.IsClosed)
                    reader.Close();
            }
        }

        /// <summary>
        /// Loads live categories keyed by OID; as with users, any failure, a duplicate key
        /// included, returns null.
        /// </summary>
        internal Dictionary<Guid, Category> LoadCategories()
        {
            FbConnection fbcon = null;
            FbDataReader reader = null;
            try
            {
                fbcon = new FbConnection(GetUserConnectionString_UTF8());
                fbcon.Open();

                string sqlString = string.Format(@"
                    select si.OID, si.""Created"", si.""LastModified"", 
                    cat.""ColorOle"", cat.""FolderType"", cat.""IsDefaultCategory"", cat.""Name"",
                    cat.ORDERCOL, cat.""Parent""

                    from ""Category"" cat 
                    inner join ""SyncronizableItem"" si on si.OID = cat.OID
                    where si.""GCRecord"" is null");
                var cmd = new FbCommand(sqlString, fbcon);
                reader = cmd.ExecuteReader(CommandBehavior.CloseConnection);

                Dictionary<Guid, Category> result = new Dictionary<Guid, Category>();

                while (reader.Read())
                {
                    Category obj = ObjectFactory.CreateCategory(reader);
                    result.Add(obj.OID, obj);
                }

                return result;
            }
            catch (Exception e)
            {
                BLL.Trace.Tracer.Instance.WriteLine(e.ToString(), BLL.Trace.Tracer.MessageTypes.Error);
                return null;
            }
            finally
            {
                if (reader != null && !reader.IsClosed)
                    reader.Close();
            }
        }

        /// <summary>
        /// Loads every phone number type, keyed by an int OID; this table is not joined to
        /// SyncronizableItem, so no rows are filtered out as deleted.
        /// </summary>
        internal Dictionary<int, PhoneNumberType> LoadPhoneNumberTypes()
        {
            FbConnection fbcon = null;
            FbDataReader reader = null;
            try
            {
                fbcon = new FbConnection(GetUserConnectionString_UTF8());
                fbcon.Open();

                string sqlString = @"select pt.OID, pt.""TypeName_DE"", pt.""TypeName_EN"" from ""PhoneNumberType"" pt";
                var cmd = new FbCommand(sqlString, fbcon);
                reader = cmd.ExecuteReader(CommandBehavior.CloseConnection);

                Dictionary<int, PhoneNumberType> result = new Dictionary<int, PhoneNumberType>();

                while (reader.Read())
                {
                    PhoneNumberType obj = ObjectFactory.CreatePhoneNumberType(reader);
                    result.Add(obj.OID, obj);
                }

                return result;
            }
            catch (Exception e)
            {
                BLL.Trace.Tracer.Instance.WriteLine(e.ToString(), BLL.Trace.Tracer.MessageTypes.Error);
                return null;
            }
            finally
            {
                if (reader != null && !reader.IsClosed)
                    reader.Close();
            }
        }

        /// <summary>
        /// Loads live custom field definitions keyed by OID, closing the connection through the
        /// reader as in the other loaders.
        /// </summary>
        internal Dictionary<Guid, CustomField> LoadCustomFields()
        {
            FbConnection fbcon = null;
            FbDataReader reader = null;
            try
            {
                fbcon = new FbConnection(GetUserConnectionString_UTF8());
                fbcon.Open();

                string sqlString = @"SELECT CF.""FieldComment"", CF.""FieldName"", CF.""FieldType"", CF.""FolderItemType"", CF.OID, CF.""Rows"", CF.""Sort"", SI.""Created"", SI.""LastModified""
                               FROM ""CustomField"" CF
                               INNER JOIN ""SyncronizableItem"" SI on SI.OID = CF.OID
                               WHERE SI.""GCRecord"" IS NULL";
                var cmd = new FbCommand(sqlString, fbcon);
                reader = cmd.ExecuteReader(CommandBehavior.CloseConnection);

                Dictionary<Guid, CustomField> result = new Dictionary<Guid, CustomField>();

                while (reader.Read())
                {
                    CustomField obj = ObjectFactory.CreateCustomField(reader);
                    result.Add(obj.OID, obj);
                }

                return result;
            }
            catch (Exception e)
            {
                BLL.Trace.Tracer.Instance.WriteLine(e.ToString(), BLL.Trace.Tracer.MessageTypes.Error);
                return null;
            }
            finally
            {
                if (reader != null && !reader.IsClosed)
                    reader.Close();
            }
        }

        #endregion
    }
    #endregion

    #endregion
}
