/*
 * Reads and writes a Firebird database for synchronisation. It covers folders, appointments,
 * contacts, users, phone numbers and the SYNCRES_ result tables. Each method opens its own
 * FbConnection from the stored connection string and closes it in a finally block; the multi-table
 * loaders and savers run several statements on that one connection. Queries are built by string
 * concatenation, with values passed through SqlEscape and the SYNCRES_ suffix through
 * SqlIdentifier. Loaders rename each DataTable after the database table it came from, because
 * SaveGenericDataSet writes to the table named by Tables[0].TableName. Most readers skip rows
 * whose SyncronizableItem.GCRecord is set, but the _ByFolder loaders, the Get_ table methods and
 * ItemExists do not.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using NorvaTro.Classes;
using System.Data;
using FirebirdSql.Data.FirebirdClient;
using System.Text;
using System.Security.Cryptography;

namespace NorvaTro.Classes
{
    /// <summary>
    /// An instance holds only the connection string and two date-formatting settings and keeps no
    /// connection open between calls. Each call therefore stands alone: nothing here spans calls
    /// with a shared connection or transaction.
    /// </summary>
    public class LocalDB
    {
        /// <summary>
        /// Passed to every new FbConnection. It is set once in the constructor and never changed
        /// afterwards.
        /// </summary>
        string connsstr = "";

        /// <summary>
        /// Used together with sqlDateTimeFormat whenever a DateTime becomes an SQL literal. With
        /// that pattern the culture affects only the ':' time separator and the calendar; the '-'
        /// between the date parts is a literal.
        /// </summary>
        readonly System.Globalization.CultureInfo germanDateInfo = new System.Globalization.CultureInfo("de-DE");

        /// <summary>
        /// Pattern for date literals: year-month-day, 24-hour clock, minutes only. Seconds are
        /// dropped, so a bound of 14:30:59 is written as 14:30.
        /// </summary>
        string sqlDateTimeFormat = "yyyy-MM-dd HH:mm";

        /// <summary>
        /// Stores the string without opening or checking it, so a bad connection string only fails
        /// when a method first calls Open.
        /// </summary>
        public LocalDB(string connectionString)
        {
            this.connsstr = connectionString;

        }

        /// <summary>
        /// Doubles every single quote so the value stays inside a '...' SQL literal: O'Neil becomes
        /// O''Neil. Null comes back as null. All other characters are left unchanged, including %
        /// and _, which keep their wildcard meaning wherever the value lands in a LIKE pattern.
        /// </summary>
        private static string SqlEscape(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Keeps only letters, digits and underscores, so the result can be appended to SYNCRES_
        /// unquoted. "APPT" stays "APPT", and "AP PT;" becomes "APPT". char.IsLetterOrDigit also
        /// accepts non-ASCII letters. An input with none of these characters gives an empty suffix,
        /// which makes the table name SYNCRES_ on its own.
        /// </summary>
        private static string SqlIdentifier(string value)
        {
            if (value == null)
                return null;

            StringBuilder builder = new StringBuilder();
            foreach (char ch in value)
            {
                if (char.IsLetterOrDigit(ch) || ch == '_')
                    builder.Append(ch);
            }
            return builder.ToString();
        }

        /// <summary>
        /// Deletes every confirmed iGartarel row from SYNCRES_APPT. The DELETE runs through
        /// FbDataAdapter.Fill, which executes the command; no result set comes back, so the DataSet
        /// stays empty and is discarded. CleanSyncRes calls this while its own connection is still
        /// open, so two connections are open during the delete.
        /// </summary>
        internal void CleanSyncResDo()
        {
            FbConnection fbcon = null;

            try
            {
                fbcon = new FbConnection(this.connsstr);
                fbcon.Open();

                string sql = "DELETE FROM SYNCRES_APPT WHERE RTYPE = 'iGartarel' AND CONFIRMED = 1";

                using (FbDataAdapter da = new FbDataAdapter(sql, fbcon))
                {
                    DataSet ds = new DataSet();
                    da.Fill(ds);
                }
            }
            finally
            {
                if (fbcon != null)
                    fbcon.Close();
            }


        }

        /// <summary>
        /// Loads every confirmed iGartarel row of SYNCRES_APPT into memory only to count it, then
        /// hands over to CleanSyncResDo when the count passes the threshold.
        /// </summary>
        internal void CleanSyncRes()
        {
            FbConnection fbcon = null;

            try
            {
                fbcon = new FbConnection(this.connsstr);
                fbcon.Open();

                string sql = "SELECT * FROM SYNCRES_APPT WHERE RTYPE = 'iGartarel' AND CONFIRMED = 1";

                using (FbDataAdapter da = new FbDataAdapter(sql, fbcon))
                {
                    DataSet ds = new DataSet();
                    da.Fill(ds);

                    // The test is strictly greater than, so 10000 rows trigger nothing. At 10001
                    // rows all 10001 are deleted, not just the excess over the threshold.
                    if (ds.Tables[0].Rows.Count > 10000)
                        CleanSyncResDo();
                }
            }
            finally
            {
                if (fbcon != null)
                    fbcon.Close();
            }


        }



        /// <summary>
        /// Returns the rows of SYNCRES_&lt;type&gt; that match both the host and the folder, in
        /// Tables[0] of a new DataSet. The type goes through SqlIdentifier, and the host and folder
        /// go through SqlEscape. Fill has already copied the rows, so the DataSet stays usable
        /// after finally closes the connection.
        /// </summary>
        internal DataSet GetSyncRes(string rHost, string type, string folderId)
        {
            FbConnection fbcon = null;

            try
            {
                fbcon = new FbConnection(this.connsstr);
               fbcon.Open();

                // rHost is matched against RHOST and folderId against FOLDEROID. When nothing
                // matches, the table has no rows; it is never null.
                string sql = "SELECT * FROM SYNCRES_" + SqlIdentifier(type) + " WHERE RHOST = '" + SqlEscape(rHost) + "' AND FOLDEROID = '" + SqlEscape(folderId) + "'";

                using (FbDataAdapter da = new FbDataAdapter(sql, fbcon))
                {
                    DataSet ds = new DataSet();
                    da.Fill(ds);

                    return ds;
                }
            }
            finally
            {
                if (fbcon != null)
                    fbcon.Close();
            }

        }

        /// <summary>
        /// Shorthand for the SYNCRES_APPT table.
        /// </summary>
        internal DataSet GetSyncResTransaction(string transactionId)
        {
            return GetSyncResTransaction(transactionId, "APPT");
        }

        /// <summary>
        /// Looks up rows by RID in SYNCRES_&lt;type&gt;. There may be none or several, and all of
        /// them are returned in Tables[0].
        /// </summary>
        internal DataSet GetSyncResTransaction(string transactionId, string type)
        {
            FbConnection fbcon = null;

            try
            {
                fbcon = new FbConnection(this.connsstr);
                fbcon.Open();

                string sql = "SELECT * FROM SYNCRES_" + SqlIdentifier(type) + " WHERE RID = '" + SqlEscape(transactionId) + "'";

                using (FbDataAdapter da = new FbDataAdapter(sql, fbcon))
                {
                    DataSet ds = new DataSet();
                    da.Fill(ds);

                    return ds;
                }
            }
            finally
            {
                if (fbcon != null)
                    fbcon.Close();
            }

        }

        /// <summary>
        /// Writes the added, changed and deleted rows of dsSyncRes.Tables[0] to
        /// SYNCRES_&lt;type&gt;. A null DataSet is ignored. A non-null one must hold at least one
        /// table, because Tables[0] is read without a check. Rows left in the Unchanged state
        /// produce no command.
        /// </summary>
        internal void SaveSyncRes(DataSet dsSyncRes, string type)
        {
            if (dsSyncRes == null)
                return;

            FbConnection fbcon = null;

            try
            {
                fbcon = new FbConnection(this.connsstr);
                fbcon.Open();

                // WHERE 1 = 0 returns no rows but still gives the adapter the column list. The
                // command builder derives its INSERT, UPDATE and DELETE statements from this
                // SELECT.
                string sql = "SELECT * FROM SYNCRES_" + SqlIdentifier(type) + " WHERE 1 = 0";

                using (FbDataAdapter da = new FbDataAdapter(sql, fbcon))
                {
                    // Fill into the caller's table by name adds any database column that table
                    // lacks, without adding rows. This leaves its pending changes as they are for
                    // Update.
                    da.Fill(dsSyncRes, dsSyncRes.Tables[0].TableName);
                    // The builder attaches itself to the adapter and supplies the commands that
                    // Update uses. It must exist before Update runs, even though the variable is
                    // never read again.
                    FbCommandBuilder cb = new FbCommandBuilder(da);
                    da.Update(dsSyncRes, dsSyncRes.Tables[0].TableName);
                }
            }
            finally
            {
                if (fbcon != null)
                    fbcon.Close();
            }

        }

        /// <summary>
        /// Finds the User row by Login, applies HashHelper.PlainMD5 to its stored Password column
        /// and compares the result with pass as plain strings. The caller must therefore pass pass
        /// in exactly the form PlainMD5 returns, including letter case. On a match it returns the
        /// OID as a string. An unknown login and a wrong pass both return null. If several rows
        /// share a login, only the first one returned is checked.
        /// </summary>
        internal string GetUserId(string login, string pass)
        {
            FbConnection fbcon = null;

            try
            {
                fbcon = new FbConnection(this.connsstr);
                fbcon.Open();

                // Mixed-case names such as "User" and "Login" are quoted because Firebird folds
                // unquoted identifiers to upper case.
                string sql = "SELECT * FROM \"User\" WHERE \"Login\" = '" + SqlEscape(login) + "'";

                using (FbDataAdapter da = new FbDataAdapter(sql, fbcon))
                {
                    DataSet ds = new DataSet();
                    da.Fill(ds);

                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        // string.Concat turns a DBNull Password into an empty string instead of
                        // throwing.
                        string p = string.Concat(ds.Tables[0].Rows[0]["Password"]);
                        if (HashHelper.PlainMD5(p) == pass)
                            return string.Concat(ds.Tables[0].Rows[0]["OID"]);
                    }

                    return null;
                }
            }
            finally
            {
                if (fbcon != null)
                    fbcon.Close();
            }

        }

        /// <summary>
        /// Runs one SELECT on its own connection and returns the first result table. Blank or
        /// whitespace-only SQL throws ArgumentException before any connection is opened. The
        /// returned table still belongs to the local DataSet, so adding it to another DataSet needs
        /// Copy or removal first.
        /// </summary>
        private DataTable _SelectQuery(string sql)
        {
            FbConnection fbcon = null;

            if (string.IsNullOrWhiteSpace(sql))
                throw new ArgumentException("SQL cannot be empty");

            try
            {
                fbcon = new FbConnection(this.connsstr);
                fbcon.Open();

                using (FbDataAdapter da = new FbDataAdapter(sql, fbcon))
                {
                    DataSet ds = new DataSet();
                    da.Fill(ds);
                    // Fill has already read every row, so closing the connection in finally leaves
                    // the returned table intact.
                    return ds.Tables[0];
                }
            }
            finally
            {
                if (fbcon != null)
                    fbcon.Close();
            }

        }

        /// <summary>
        /// Works like the one-argument overload and also sets TableName, which SaveGenericDataSet
        /// later uses as the table to write back to.
        /// </summary>
        private DataTable _SelectQuery(string sql, string tableName)
        {
            FbConnection fbcon = null;

            if (string.IsNullOrWhiteSpace(sql))
                throw new ArgumentException("SQL cannot be empty");
       


            try
            {
                fbcon = new FbConnection(this.connsstr);
                fbcon.Open();

                using (FbDataAdapter da = new FbDataAdapter(sql, fbcon))
                {
                    DataSet ds = new DataSet();
                    da.Fill(ds);
                    DataTable table = ds.Tables[0];
                    table.TableName = tableName;
                    return table;
                }
            }
            finally
            {
                if (fbcon != null)
                    fbcon.Close();
            }            
        }


        /// <summary>
        /// Phone number types that are not soft-deleted, with OID and both TypeName columns.
        /// </summary>
        internal DataTable GetPhoneTypes()
        {
            string sql = "SELECT a.OID, a.\"TypeName_EN\", a.\"TypeName_DE\" FROM \"PhoneNumberType\" a WHERE a.\"GCRecord\" IS null";
            return _SelectQuery(sql);
        }


        /// <summary>
        /// Phone numbers whose Contact is a SyncronizableItem with no GCRecord. The table is named
        /// PhoneNumber so that SaveGenericDataSet can write it back.
        /// </summary>
        internal DataTable GetPhoneNumbers()
        {
            string sql = "SELECT a.* FROM \"PhoneNumber\" a INNER JOIN \"SyncronizableItem\" si on (si.OID = a.\"Contact\") WHERE si.\"GCRecord\" is null";
            return _SelectQuery(sql, "PhoneNumber");
        }

        /// <summary>
        /// Appointment folders owned by userId, skipping soft-deleted ones. The ApptFolder join
        /// limits Folder rows to those that also have an ApptFolder row.
        /// </summary>
        internal DataTable GetApptFoldersOwning(string userId)
        {
            string sql = "SELECT F.OID, F.\"Name\" as NAME, F.\"ColorOle\" as COLOR FROM \"ApptFolder\" AF INNER JOIN \"Folder\" F ON (AF.OID =F.OID) INNER JOIN \"SyncronizableItem\" S ON (S.OID=F.OID) WHERE S.\"GCRecord\" is null AND F.\"Owner\" = '" + SqlEscape(userId) + "'";
            return _SelectQuery(sql);
        }

        /// <summary>
        /// Every live appointment folder, with owner, the AllUsersCanRead and AllUsersCanWrite
        /// flags and Parent. No user filter is applied.
        /// </summary>
        internal DataTable GetApptFoldersAll()
        {
            string sql = "SELECT F.OID, F.\"Name\" as NAME, F.\"ColorOle\" as COLOR , F.\"Owner\" as OWNER, F.\"AllUsersCanRead\" as AURead, F.\"AllUsersCanWrite\" as AUWrite, F.\"Parent\" as Parent FROM \"ApptFolder\" AF INNER JOIN \"Folder\" F ON (AF.OID =F.OID) INNER JOIN \"SyncronizableItem\" S ON (S.OID=F.OID) WHERE S.\"GCRecord\" is null";
            return _SelectQuery(sql);
        }

     
        /// <summary>
        /// Appointment folders granted directly to userId: a FolderRight with Read = 1 whose
        /// UserRight shares its OID and names the user. WRITEABLE passes FR.Write through
        /// unchanged. A folder reached through several such rights appears once per right, since
        /// nothing removes duplicates.
        /// </summary>
        internal DataTable GetApptFoldersAccess(string userId)
        {
            string sql = "SELECT F.OID, F.\"Name\" AS NAME, F.\"ColorOle\" AS COLOR, FR.\"Write\" AS WRITEABLE, F.\"Owner\" as OWNER " +
                  " FROM \"FolderRight\" FR " +
                  " INNER JOIN \"ApptFolder\" AF ON ( FR.\"Folder\" = AF.OID ) " +
                  " INNER JOIN \"Folder\" F ON ( F.OID = AF.OID ) " +
                  " INNER JOIN \"SyncronizableItem\" SI ON ( SI.OID = F.OID ) " +
                  " INNER JOIN \"UserRight\" UR ON ( UR.OID = FR.OID ) " +
                  " WHERE SI.\"GCRecord\" is null " +
                  " AND FR.\"Read\" = 1 " +
                  " AND UR.\"User\" = '" + SqlEscape(userId) + "'";
            return _SelectQuery(sql);
        }

        /// <summary>
        /// Same columns as GetApptFoldersAccess, but reached through group membership: User to
        /// UserUsers_GroupGroups to Group to GroupRight to FolderRight. A folder granted to two of
        /// the user's groups comes back twice.
        /// </summary>
        internal DataTable GetApptFoldersGroup(string userId)
        {
            string sql = "SELECT F.OID, F.\"Name\" AS NAME, F.\"ColorOle\" AS COLOR, FR.\"Write\" AS WRITEABLE, F.\"Owner\" as OWNER FROM \"User\" U " +
                  " INNER JOIN \"UserUsers_GroupGroups\" UG ON (UG.\"Users\" = U.OID) " +
                  " INNER JOIN \"Group\" G ON (G.OID = UG.\"Groups\") " +
                  " INNER JOIN \"GroupRight\" GR ON (GR.\"Group\" = G.OID) " +
                  " INNER JOIN \"FolderRight\" FR ON (FR.OID = GR.OID) " +
                  " INNER JOIN \"Folder\" F ON (F.OID = FR.\"Folder\") " +
                  " INNER JOIN \"ApptFolder\" AF ON (AF.OID = F.OID) " +
                  " INNER JOIN \"SyncronizableItem\" SI ON (SI.OID = F.OID) " +
                  " WHERE SI.\"GCRecord\" is null " +
                  " AND FR.\"Read\" = 1 " +
                  " AND U.OID = '" + SqlEscape(userId) + "'";
            return _SelectQuery(sql);
        }

        
        /// <summary>
        /// The contact-folder queries below mirror the appointment-folder ones, with ContactFolder
        /// in place of ApptFolder.
        /// </summary>
        internal DataTable GetContactFoldersOwning(string userId)
        {
            string sql = "SELECT F.OID, F.\"Name\" as NAME, F.\"ColorOle\" as COLOR FROM \"ContactFolder\" AF INNER JOIN \"Folder\" F ON (AF.OID =F.OID) INNER JOIN \"SyncronizableItem\" S ON (S.OID=F.OID) WHERE S.\"GCRecord\" is null AND F.\"Owner\" = '" + SqlEscape(userId) + "'";
            return _SelectQuery(sql);
        }
        internal DataTable GetContactFoldersAll()
        {
            string sql = "SELECT F.OID, F.\"Name\" as NAME, F.\"ColorOle\" as COLOR , F.\"Owner\" as OWNER, F.\"AllUsersCanRead\" as AURead, F.\"AllUsersCanWrite\" as AUWrite, F.\"Parent\" as Parent FROM \"ContactFolder\" AF INNER JOIN \"Folder\" F ON (AF.OID =F.OID) INNER JOIN \"SyncronizableItem\" S ON (S.OID=F.OID) WHERE S.\"GCRecord\" is null";
            return _SelectQuery(sql);
        }

        /// <summary>
        /// Contact folders readable through a direct user right. Rights that come through groups
        /// are handled by GetContactFoldersGroup.
        /// </summary>
        internal DataTable GetContactFoldersAccess(string userId)
        {
            string sql = "SELECT F.OID, F.\"Name\" AS NAME, F.\"ColorOle\" AS COLOR, FR.\"Write\" AS WRITEABLE, F.\"Owner\" as OWNER " +
                  " FROM \"FolderRight\" FR " +
                  " INNER JOIN \"ContactFolder\" AF ON ( FR.\"Folder\" = AF.OID ) " +
                  " INNER JOIN \"Folder\" F ON ( F.OID = AF.OID ) " +
                  " INNER JOIN \"SyncronizableItem\" SI ON ( SI.OID = F.OID ) " +
                  " INNER JOIN \"UserRight\" UR ON ( UR.OID = FR.OID ) " +
                  " WHERE SI.\"GCRecord\" is null " +
                  " AND FR.\"Read\" = 1 " +
                  " AND UR.\"User\" = '" + SqlEscape(userId) + "'";
            return _SelectQuery(sql);
        }

        /// <summary>
        /// Contact folders readable through the user's groups. A folder shared with several of
        /// those groups appears once per granting right.
        /// </summary>
        internal DataTable GetContactFoldersGroup(string userId)
        {
            string sql = "SELECT F.OID, F.\"Name\" AS NAME, F.\"ColorOle\" AS COLOR, FR.\"Write\" AS WRITEABLE, F.\"Owner\" as OWNER FROM \"User\" U " +
                  " INNER JOIN \"UserUsers_GroupGroups\" UG ON (UG.\"Users\" = U.OID) " +
                  " INNER JOIN \"Group\" G ON (G.OID = UG.\"Groups\") " +
                  " INNER JOIN \"GroupRight\" GR ON (GR.\"Group\" = G.OID) " +
                  " INNER JOIN \"FolderRight\" FR ON (FR.OID = GR.OID) " +
                  " INNER JOIN \"Folder\" F ON (F.OID = FR.\"Folder\") " +
                  " INNER JOIN \"ContactFolder\" AF ON (AF.OID = F.OID) " +
                  " INNER JOIN \"SyncronizableItem\" SI ON (SI.OID = F.OID) " +
                  " WHERE SI.\"GCRecord\" is null " +
                  " AND FR.\"Read\" = 1 " +
                  " AND U.OID = '" + SqlEscape(userId) + "'";
            return _SelectQuery(sql);
        }

        /// <summary>
        /// All users whose SyncronizableItem has no GCRecord. U.* returns every column, including
        /// Password.
        /// </summary>
        internal DataTable GetAllUsers()
        {
            string sql = "SELECT U.* FROM \"User\" U INNER JOIN \"SyncronizableItem\" SI ON (U.OID = SI.OID) WHERE SI.\"GCRecord\" is null";
            return _SelectQuery(sql);
        }






        /// <summary>
        /// Live contacts linked to folderId through the FolderContactItemItems_E07C250E link table.
        /// </summary>
        internal DataTable GetContacts(string folderId)
        {
            string sql = "SELECT FCI.* FROM \"FolderContactItem\" FCI " +
                  " INNER JOIN \"FolderContactItemItems_E07C250E\" FCII ON (FCI.OID = FCII.\"Items\") " +
                  " INNER JOIN \"SyncronizableItem\" SI ON (SI.OID = FCI.OID) " +
                  " WHERE SI.\"GCRecord\" is null " +
                  " AND FCII.\"Folders\" = '" + SqlEscape(folderId) + "'";

            return _SelectQuery(sql);
        }

        /// <summary>
        /// Every live contact that has at least one folder link. A contact linked to two folders
        /// appears twice, because the link table is joined without a folder filter.
        /// </summary>
        internal DataTable GetContactsAll()
        {
            string sql = "SELECT FCI.* FROM \"FolderContactItem\" FCI " +
                  " INNER JOIN \"FolderContactItemItems_E07C250E\" FCII ON (FCI.OID = FCII.\"Items\") " +
                  " INNER JOIN \"SyncronizableItem\" SI ON (SI.OID = FCI.OID) " +
                  " WHERE SI.\"GCRecord\" is null ";

            return _SelectQuery(sql);
        }
        /// <summary>
        /// One live contact by OID, with one row per folder link. A contact with no folder link or
        /// with GCRecord set gives an empty table.
        /// </summary>
        internal DataTable GetContactById(string id)
        {
            string sql = "SELECT FCI.* FROM \"FolderContactItem\" FCI " +
                  " INNER JOIN \"FolderContactItemItems_E07C250E\" FCII ON (FCI.OID = FCII.\"Items\") " +
                  " INNER JOIN \"SyncronizableItem\" SI ON (SI.OID = FCI.OID) " +
                  " WHERE SI.\"GCRecord\" is null " +
                  " AND SI.OID = '" + SqlEscape(id) + "'";

            return _SelectQuery(sql);
        }


        /// <summary>
        /// Non-recurring appointments of a folder that lie wholly inside the range, meaning Start
        /// &gt;= from and End &lt;= to. With to = 10:00, an appointment from 09:00 to 11:00 is left
        /// out even though it overlaps the range. Both bounds are cut to the minute by
        /// sqlDateTimeFormat.
        /// </summary>
        internal DataTable GetAppointments(string folderId, DateTime from, DateTime to)
        {
            string sql = "SELECT FRI.OID, FI.\"Subject\", FI.\"Description\", FRI.\"Location\", FRI.\"Start\", FRI.\"End\", SI.\"LastModified\", FRI.\"AllDay\", FRI.\"RecurPattern\", FRI.\"AppointmentType\", FAII.\"Folders\", FRI.\"Status\", FI.\"IsPrivate\" " +
                " FROM \"FolderRecurItem\" FRI " +
                " INNER JOIN \"FolderApptItemItems_Ap_DFF0F5F4\" FAII ON ( FRI.OID = FAII.\"Items\" ) " +
                " INNER JOIN \"SyncronizableItem\" SI ON ( SI.OID = FRI.OID ) " +
                " INNER JOIN \"FolderItem\" FI ON ( FI.OID = SI.OID) " +
                " WHERE (FRI.\"Start\" >= '" + from.ToString(this.sqlDateTimeFormat, this.germanDateInfo) + "' AND FRI.\"End\" <= '" + to.ToString(this.sqlDateTimeFormat, this.germanDateInfo) + "') " +
                " AND FRI.\"IsRecurrening\" = 0 " +
                " AND SI.\"GCRecord\" is null " +
                " AND FAII.\"Folders\" = '" + SqlEscape(folderId) + "'";
            return _SelectQuery(sql);
        }

        /// <summary>
        /// Uses the same containment rule as GetAppointments but covers all folders. An appointment
        /// linked to two folders appears once per folder, and the Folders column tells the rows
        /// apart.
        /// </summary>
        internal DataTable GetAppointmentsAll(DateTime from, DateTime to)
        {
            string sql = "SELECT FRI.OID, FI.\"Subject\", FI.\"Description\", FRI.\"Location\", FRI.\"Start\", FRI.\"End\", SI.\"LastModified\", FRI.\"AllDay\", FRI.\"RecurPattern\", FRI.\"AppointmentType\", FAII.\"Folders\", FRI.\"Status\", FI.\"IsPrivate\" " +
                " FROM \"FolderRecurItem\" FRI " +
                " INNER JOIN \"FolderApptItemItems_Ap_DFF0F5F4\" FAII ON ( FRI.OID = FAII.\"Items\" ) " +
                " INNER JOIN \"SyncronizableItem\" SI ON ( SI.OID = FRI.OID ) " +
                " INNER JOIN \"FolderItem\" FI ON ( FI.OID = SI.OID) " +
                " WHERE (FRI.\"Start\" >= '" + from.ToString(this.sqlDateTimeFormat, this.germanDateInfo) + "' AND FRI.\"End\" <= '" + to.ToString(this.sqlDateTimeFormat, this.germanDateInfo) + "') " +
                " AND FRI.\"IsRecurrening\" = 0 " +
                " AND SI.\"GCRecord\" is null ";
            return _SelectQuery(sql);
        }

        /// <summary>
        /// One appointment by OID, recurring or not, with one row per folder link. A missing or
        /// soft-deleted OID gives an empty table.
        /// </summary>
        internal DataTable GetAppointmentByID(string apptId)
        {
            string sql = "SELECT FRI.OID, FI.\"Subject\", FI.\"Description\", FRI.\"Location\", FRI.\"Start\", FRI.\"End\", SI.\"LastModified\", FRI.\"AllDay\", FRI.\"RecurPattern\", FRI.\"AppointmentType\", FAII.\"Folders\", FRI.\"Status\", FI.\"IsPrivate\" " +
                " FROM \"FolderRecurItem\" FRI " +
                " INNER JOIN \"FolderApptItemItems_Ap_DFF0F5F4\" FAII ON ( FRI.OID = FAII.\"Items\" ) " +
                " INNER JOIN \"SyncronizableItem\" SI ON ( SI.OID = FRI.OID ) " +
                " INNER JOIN \"FolderItem\" FI ON ( FI.OID = SI.OID) " +
                " WHERE SI.\"GCRecord\" is null " +
                " AND SI.OID = '" + SqlEscape(apptId) + "'";

            return _SelectQuery(sql);
        }

        /// <summary>
        /// Recurring appointments of a folder: IsRecurrening = 1 with a non-null RecurPattern. No
        /// date range applies here.
        /// </summary>
        internal DataTable GetAppointmentsRecurring(string folderId)
        {
            string sql = "SELECT FRI.OID, FI.\"Subject\", FI.\"Description\", FRI.\"Location\", FRI.\"Start\", FRI.\"End\", SI.\"LastModified\", FRI.\"AllDay\", FRI.\"RecurPattern\", FRI.\"AppointmentType\", FAII.\"Folders\", FRI.\"Status\", FI.\"IsPrivate\" " +
                " FROM \"FolderRecurItem\" FRI " +
                " INNER JOIN \"FolderApptItemItems_Ap_DFF0F5F4\" FAII ON ( FRI.OID = FAII.\"Items\" ) " +
                " INNER JOIN \"SyncronizableItem\" SI ON ( SI.OID = FRI.OID ) " +
                " INNER JOIN \"FolderItem\" FI ON ( FI.OID = SI.OID) " +
                " WHERE FRI.\"IsRecurrening\" = 1 " +
                " AND FRI.\"RecurPattern\" IS NOT null " +
                " AND SI.\"GCRecord\" is null " +
                " AND FAII.\"Folders\" = '" + SqlEscape(folderId) + "'";
            return _SelectQuery(sql);
        }

     
        /// <summary>
        /// Owned contact folders sorted by NAME, using the column alias in ORDER BY. Unlike
        /// GetContactFoldersOwning, it returns CF.OID and NAME only, without COLOR.
        /// </summary>
        internal DataTable GetContactFoldersForUser(string userId)
        {
            FbConnection fbcon = null;

            try
            {
                fbcon = new FbConnection(this.connsstr);
                fbcon.Open();

                string sql = " SELECT CF.OID, F.\"Name\" as NAME FROM \"ContactFolder\" CF INNER JOIN \"Folder\" F ON (CF.OID=F.OID) INNER JOIN \"SyncronizableItem\" S ON (S.OID=F.OID) WHERE S.\"GCRecord\" is null and F.\"Owner\" = '" + SqlEscape(userId) + "' ORDER BY NAME";

                using (FbDataAdapter da = new FbDataAdapter(sql, fbcon))
                {
                    DataSet ds = new DataSet();
                    da.Fill(ds);
                    return ds.Tables[0];
                }
            }
            finally
            {
                if (fbcon != null)
                    fbcon.Close();
            }
        }

        #region _TableMethods

        /// <summary>
        /// SyncronizableItem rows of the folder's appointments, loaded through Get_BaseTable.
        /// </summary>
        internal DataTable Get_Synchronizable(string folderId)
        {
            return Get_BaseTable("SyncronizableItem", folderId);
        }
        /// <summary>
        /// The whole SyncronizableItem table, with no folder or GCRecord filter.
        /// </summary>
        internal DataTable Get_Synchronizable()
        {
            string sql = "SELECT * FROM \"SyncronizableItem\"";
            return _SelectQuery(sql, "SyncronizableItem");
        }

        /// <summary>
        /// FolderItem rows of the folder's appointments, loaded through Get_BaseTable.
        /// </summary>
        internal DataTable Get_FolderItem(string folderId)
        {
            return Get_BaseTable("FolderItem", folderId);
        }
        /// <summary>
        /// FolderRecurItem rows of the folder's appointments, loaded through Get_BaseTable.
        /// </summary>
        internal DataTable Get_FolderRecurItem(string folderId)
        {
            return Get_BaseTable("FolderRecurItem", folderId);
        }

        /// <summary>
        /// FolderApptItem rows linked to the folder, both recurring and non-recurring, with
        /// soft-deleted ones included.
        /// </summary>
        internal DataTable Get_FolderApptItem(string folderId)
        {
            string sql = "SELECT \"FolderApptItem\".* " +
                                 " FROM \"FolderApptItem\" " +
                                 " INNER JOIN \"FolderRecurItem\" ON (\"FolderApptItem\".OID = \"FolderRecurItem\".OID) " +
                                 " INNER JOIN \"FolderItem\" ON (\"FolderApptItem\".OID = \"FolderItem\".OID) " +
                                 " INNER JOIN \"SyncronizableItem\" ON (\"FolderApptItem\".OID = \"SyncronizableItem\".OID) " +
                                 " INNER JOIN \"FolderApptItemItems_Ap_DFF0F5F4\" ON (\"SyncronizableItem\".OID = \"FolderApptItemItems_Ap_DFF0F5F4\".\"Items\") " +
                                 " WHERE (\"FolderApptItemItems_Ap_DFF0F5F4\".\"Folders\" = '" + SqlEscape(folderId) + "')";

            DataTable table = _SelectQuery(sql);
            // The rename gives SaveGenericDataSet the target table name. _SelectQuery(sql) leaves
            // the default name.
            table.TableName = "FolderApptItem";
            return table;
        }
        /// <summary>
        /// FolderContactItem rows linked to the folder, including soft-deleted contacts. The table
        /// is renamed for saving back.
        /// </summary>
        internal DataTable Get_FolderContactItem(string folderId)
        {
            string sql = "SELECT \"FolderContactItem\".* " +
                                  " FROM \"FolderContactItem\" " +
                                  " INNER JOIN \"FolderItem\" ON (\"FolderContactItem\".OID = \"FolderItem\".OID) " +
                                  " INNER JOIN \"SyncronizableItem\" ON (\"FolderContactItem\".OID = \"SyncronizableItem\".OID) " +
                                  " INNER JOIN \"FolderContactItemItems_E07C250E\" " +
                                  " ON (\"SyncronizableItem\".OID = \"FolderContactItemItems_E07C250E\".\"Items\") " +
                                  " WHERE \"FolderContactItemItems_E07C250E\".\"Folders\" = '" + SqlEscape(folderId) + "'";
            DataTable table =  _SelectQuery(sql);
            table.TableName = "FolderContactItem";
            return table;
        }
        /// <summary>
        /// The appointment link rows of one folder, named after the link table so they can be saved
        /// back.
        /// </summary>
        internal DataTable Get_Appt2Folder(string folderId)
        {
            DataTable table = _SelectQuery("SELECT * FROM \"FolderApptItemItems_Ap_DFF0F5F4\" WHERE \"Folders\" = '" + SqlEscape(folderId) + "'");
            table.TableName = "FolderApptItemItems_Ap_DFF0F5F4";
            return table;
        }
        /// <summary>
        /// The contact link rows of one folder, named after the contact link table.
        /// </summary>
        internal DataTable Get_Contact2Folder(string folderId)
        {
            DataTable table = _SelectQuery("SELECT * FROM \"FolderContactItemItems_E07C250E\" WHERE \"Folders\" = '" + SqlEscape(folderId) + "'");
            table.TableName = "FolderContactItemItems_E07C250E";
            return table;
        }

        /// <summary>
        /// Every appointment-to-folder link, for all folders.
        /// </summary>
        internal DataTable Get_FolderLinks()
        {
            DataTable table = _SelectQuery("SELECT * FROM \"FolderApptItemItems_Ap_DFF0F5F4\"");
            table.TableName = "FolderApptItemItems_Ap_DFF0F5F4";
            return table;
        }
        /// <summary>
        /// Every contact-to-folder link, for all folders.
        /// </summary>
        internal DataTable Get_FolderLinksContacts()
        {
            DataTable table = _SelectQuery("SELECT * FROM \"FolderContactItemItems_E07C250E\"");
            table.TableName = "FolderContactItemItems_E07C250E";
            return table;
        }
        #endregion


        /// <summary>
        /// Removes every folder link of one appointment but leaves the appointment's own rows in
        /// place. Like CleanSyncResDo, the DELETE runs through Fill, which executes it and returns
        /// no table.
        /// </summary>
        internal void ClearAppt2Folder(string apptOid)
        {
            FbConnection fbcon = null;

            try
            {
                fbcon = new FbConnection(this.connsstr);
                fbcon.Open();

                string sql = "DELETE FROM \"FolderApptItemItems_Ap_DFF0F5F4\" faii WHERE faii.\"Items\" = '" + SqlEscape(apptOid) + "'";

                using (FbDataAdapter da = new FbDataAdapter(sql, fbcon))
                {
                    DataSet ds = new DataSet();
                    da.Fill(ds);
                }
            }
            finally
            {
                if (fbcon != null)
                    fbcon.Close();
            }
        }

        /// <summary>
        /// Removes every contact-folder link whose Items equals apptOid, leaving the contact rows
        /// in place.
        /// </summary>
        internal void ClearContact2Folder(string apptOid)
        {
            FbConnection fbcon = null;

            try
            {
                fbcon = new FbConnection(this.connsstr);
                fbcon.Open();

                string sql = "DELETE FROM \"FolderContactItemItems_E07C250E\" faii WHERE faii.\"Items\" = '" + SqlEscape(apptOid) + "'";

                using (FbDataAdapter da = new FbDataAdapter(sql, fbcon))
                {
                    DataSet ds = new DataSet();
                    da.Fill(ds);
                }
            }
            finally
            {
                if (fbcon != null)
                    fbcon.Close();
            }
        }

        /// <summary>
        /// Selects table.* from the join of FolderRecurItem, FolderItem, SyncronizableItem and the
        /// appointment link table for one folder. The column list only resolves when table is one
        /// of the three item tables in that join. The name is quoted as given, and in this class it
        /// is only called with fixed names. No GCRecord or IsRecurrening filter is applied.
        /// </summary>
        private DataTable Get_BaseTable(string table, string folderId)
        {
            string sql = "SELECT \"" + table + "\".* " +
                               " FROM \"FolderRecurItem\" " +
                               " INNER JOIN \"FolderItem\" ON (\"FolderRecurItem\".OID = \"FolderItem\".OID) " +
                               " INNER JOIN \"SyncronizableItem\" ON (\"FolderRecurItem\".OID = \"SyncronizableItem\".OID) " +
                               " INNER JOIN \"FolderApptItemItems_Ap_DFF0F5F4\" ON (\"SyncronizableItem\".OID = \"FolderApptItemItems_Ap_DFF0F5F4\".\"Items\") " +
                               " WHERE (\"FolderApptItemItems_Ap_DFF0F5F4\".\"Folders\" = '" + SqlEscape(folderId) + "')";

            // Renamed after the source table so that the rows can be saved back through
            // SaveGenericDataSet.
            DataTable table2 = _SelectQuery(sql);
            table2.TableName = table;
            return table2;
        }



        /// <summary>
        /// Loads the non-recurring appointments of a folder on one connection. It fills five
        /// per-table copies through the out parameters and returns a flat summary. An appointment
        /// is included when its Start lies within [start, end] or its OID is listed in
        /// allLocalIdsForRemoteAppts, so listed items are loaded even when they fall outside the
        /// window. Soft-deleted items are not filtered out. allLocalIdsForRemoteAppts must not be
        /// null.
        /// </summary>
        internal DataTable GetNonRecurringTable_ByFolder(string folderId, DateTime start, DateTime end, out DataTable dtlSynchronizable, out DataTable dtlFolderItem, out DataTable dtlFolderRecurItem, out DataTable dtlFolderApptItem, out DataTable dtlAppt2Folder, List<string> allLocalIdsForRemoteAppts)

        {
            FbConnection fbcon = null;

            try
            {
                // Builds the IN list with 'SYNTAX_DUMMY' first so the list is never empty. With no
                // ids it ends as 'SYNTAX_DUMMY'. With ids a and b it becomes
                // 'SYNTAX_DUMMY','a','b'.
                StringBuilder builder = new StringBuilder();
                builder.Append("'SYNTAX_DUMMY',");
                foreach (string localApptId in allLocalIdsForRemoteAppts)
                    builder.Append(string.Format("'{0}',", SqlEscape(localApptId)));
                // Drops the comma after the last entry. There is always one to drop, because the
                // first entry ends with a comma.
                builder.Remove(builder.Length - 1, 1);

                // Escaped once and reused in all six queries below.
                string safeFolderId = SqlEscape(folderId);

                fbcon = new FbConnection(this.connsstr);
                fbcon.Open();

                // The following queries repeat the same joins and WHERE clause so that all five
                // tables describe the same appointments, and any change to the filter must be made
                // in every one. The date test and the IN test sit together inside the outer
                // parentheses, so the IsRecurrening and folder conditions apply to both. Start is
                // compared against both bounds, unlike GetAppointments, so an appointment that
                // starts in the window is kept even if it ends after it.
                string sql = "SELECT \"SyncronizableItem\".* " +
                                 " FROM \"FolderRecurItem\" " +
                                 " INNER JOIN \"FolderItem\" ON (\"FolderRecurItem\".OID = \"FolderItem\".OID) " +
                                 " INNER JOIN \"SyncronizableItem\" ON (\"FolderRecurItem\".OID = \"SyncronizableItem\".OID) " +
                                 " INNER JOIN \"FolderApptItemItems_Ap_DFF0F5F4\" ON (\"SyncronizableItem\".OID = \"FolderApptItemItems_Ap_DFF0F5F4\".\"Items\") " +
                                 " WHERE ((\"FolderRecurItem\".\"Start\" >= '" + start.ToString(this.sqlDateTimeFormat, this.germanDateInfo) + "'  AND \"FolderRecurItem\".\"Start\" <= '" + end.ToString(this.sqlDateTimeFormat, this.germanDateInfo) + "') OR \"SyncronizableItem\".OID IN (" + builder + ") )" +
                                 " AND \"FolderRecurItem\".\"IsRecurrening\" = 0 " +
                                 " AND (\"FolderApptItemItems_Ap_DFF0F5F4\".\"Folders\" = '" + safeFolderId + "')";

                using (FbDataAdapter da = new FbDataAdapter(sql, fbcon))
                {
                    DataSet ds = new DataSet();
                    da.Fill(ds);
                    // Each table is renamed after its source so that SaveNonRecurringTables can
                    // write it back to the same table.
                    dtlSynchronizable = ds.Tables[0];
                    dtlSynchronizable.TableName = "SyncronizableItem";
                }

                sql = "SELECT \"FolderItem\".* " +
                          " FROM \"FolderRecurItem\" " +
                          " INNER JOIN \"FolderItem\" ON (\"FolderRecurItem\".OID = \"FolderItem\".OID) " +
                          " INNER JOIN \"SyncronizableItem\" ON (\"FolderRecurItem\".OID = \"SyncronizableItem\".OID) " +
                          " INNER JOIN \"FolderApptItemItems_Ap_DFF0F5F4\" ON (\"SyncronizableItem\".OID = \"FolderApptItemItems_Ap_DFF0F5F4\".\"Items\") " +
                          " WHERE ((\"FolderRecurItem\".\"Start\" >= '" + start.ToString(this.sqlDateTimeFormat, this.germanDateInfo) + "'  AND \"FolderRecurItem\".\"Start\" <= '" + end.ToString(this.sqlDateTimeFormat, this.germanDateInfo) + "') OR \"SyncronizableItem\".OID IN (" + builder + ") )" +
                          " AND \"FolderRecurItem\".\"IsRecurrening\" = 0 " +
                          " AND (\"FolderApptItemItems_Ap_DFF0F5F4\".\"Folders\" = '" + safeFolderId + "')";

                using (FbDataAdapter da = new FbDataAdapter(sql, fbcon))
                {
                    DataSet ds = new DataSet();
                    da.Fill(ds);
                    dtlFolderItem = ds.Tables[0];
                    dtlFolderItem.TableName = "FolderItem";
                }

                sql = "SELECT \"FolderRecurItem\".* " +
                              " FROM \"FolderRecurItem\" " +
                              " INNER JOIN \"FolderItem\" ON (\"FolderRecurItem\".OID = \"FolderItem\".OID) " +
                              " INNER JOIN \"SyncronizableItem\" ON (\"FolderRecurItem\".OID = \"SyncronizableItem\".OID) " +
                              " INNER JOIN \"FolderApptItemItems_Ap_DFF0F5F4\" ON (\"SyncronizableItem\".OID = \"FolderApptItemItems_Ap_DFF0F5F4\".\"Items\") " +
                              " WHERE ((\"FolderRecurItem\".\"Start\" >= '" + start.ToString(this.sqlDateTimeFormat, this.germanDateInfo) + "'  AND \"FolderRecurItem\".\"Start\" <= '" + end.ToString(this.sqlDateTimeFormat, this.germanDateInfo) + "') OR \"SyncronizableItem\".OID IN (" + builder + ") )" +
                              " AND \"FolderRecurItem\".\"IsRecurrening\" = 0 " +
                              " AND (\"FolderApptItemItems_Ap_DFF0F5F4\".\"Folders\" = '" + safeFolderId + "')";

                using (FbDataAdapter da = new FbDataAdapter(sql, fbcon))
                {
                    DataSet ds = new DataSet();
                    da.Fill(ds);
                    dtlFolderRecurItem = ds.Tables[0];
                    dtlFolderRecurItem.TableName = "FolderRecurItem";
                }

                sql = "SELECT \"FolderApptItem\".* " +
                              " FROM \"FolderApptItem\" " +
                              " INNER JOIN \"FolderRecurItem\" ON (\"FolderApptItem\".OID = \"FolderRecurItem\".OID) " +
                              " INNER JOIN \"FolderItem\" ON (\"FolderApptItem\".OID = \"FolderItem\".OID) " +
                              " INNER JOIN \"SyncronizableItem\" ON (\"FolderApptItem\".OID = \"SyncronizableItem\".OID) " +
                              " INNER JOIN \"FolderApptItemItems_Ap_DFF0F5F4\" ON (\"SyncronizableItem\".OID = \"FolderApptItemItems_Ap_DFF0F5F4\".\"Items\") " +
                              " WHERE ((\"FolderRecurItem\".\"Start\" >= '" + start.ToString(this.sqlDateTimeFormat, this.germanDateInfo) + "'  AND \"FolderRecurItem\".\"Start\" <= '" + end.ToString(this.sqlDateTimeFormat, this.germanDateInfo) + "') OR \"SyncronizableItem\".OID IN (" + builder + ") )" +
                              " AND \"FolderRecurItem\".\"IsRecurrening\" = 0 " +
                              " AND (\"FolderApptItemItems_Ap_DFF0F5F4\".\"Folders\" = '" + safeFolderId + "')";

                using (FbDataAdapter da = new FbDataAdapter(sql, fbcon))
                {
                    DataSet ds = new DataSet();
                    da.Fill(ds);
                    dtlFolderApptItem = ds.Tables[0];
                    dtlFolderApptItem.TableName = "FolderApptItem";
                }

                // Loads the link table for the whole folder, not just the selected appointments.
                // It can therefore hold rows for items that are absent from the other four tables.
                sql = "SELECT * FROM \"FolderApptItemItems_Ap_DFF0F5F4\" WHERE \"Folders\" = '" + safeFolderId + "'";

                using (FbDataAdapter da = new FbDataAdapter(sql, fbcon))
                {
                    DataSet ds = new DataSet();
                    da.Fill(ds);
                    dtlAppt2Folder = ds.Tables[0];
                    dtlAppt2Folder.TableName = "FolderApptItemItems_Ap_DFF0F5F4";
                }

                // Flat summary of the same appointments. GCRecord is included because soft-deleted
                // items are not filtered out.
                sql = "SELECT \"FolderItem\".\"Description\" AS \"Description\" , " +
                         " \"FolderItem\".\"Subject\" AS \"Subject\", " +
                         " \"FolderRecurItem\".\"Location\"  AS \"Location\", " +
                         " \"FolderRecurItem\".\"Status\", " +
                         " \"FolderRecurItem\".\"Start\" AS \"Start\" , " +
                         " \"FolderRecurItem\".OID AS \"OID\", " +
                         " \"FolderRecurItem\".\"End\" AS \"End\", " +
                         " \"SyncronizableItem\".\"GCRecord\", " +
                         " \"FolderRecurItem\".\"AllDay\" AS \"AllDay\" " +
                         " FROM \"FolderApptItem\" " +
                         " INNER JOIN \"FolderRecurItem\" ON (\"FolderApptItem\".OID = \"FolderRecurItem\".OID) " +
                         " INNER JOIN \"FolderItem\" ON (\"FolderApptItem\".OID = \"FolderItem\".OID) " +
                         " INNER JOIN \"SyncronizableItem\" ON (\"FolderApptItem\".OID = \"SyncronizableItem\".OID) " +
                         " INNER JOIN \"FolderApptItemItems_Ap_DFF0F5F4\" ON (\"SyncronizableItem\".OID = \"FolderApptItemItems_Ap_DFF0F5F4\".\"Items\") " +
                         " WHERE ((\"FolderRecurItem\".\"Start\" >= '" + start.ToString(this.sqlDateTimeFormat, this.germanDateInfo) + "'  AND \"FolderRecurItem\".\"Start\" <= '" + end.ToString(this.sqlDateTimeFormat, this.germanDateInfo) + "') OR \"SyncronizableItem\".OID IN (" + builder + ") )" +
                         " AND \"FolderRecurItem\".\"IsRecurrening\" = 0 " +
                         " AND (\"FolderApptItemItems_Ap_DFF0F5F4\".\"Folders\" = '" + safeFolderId + "')";

                using (FbDataAdapter da = new FbDataAdapter(sql, fbcon))
                {
                    DataSet ds = new DataSet();
                    da.Fill(ds);
                    // The summary keeps the default table name. It is the only result not renamed
                    // for saving.
                    return ds.Tables[0];
                }
            }
            finally
            {
                if (fbcon != null)
                    fbcon.Close();
            }

        }


        /// <summary>
        /// Follows the same five-table pattern for recurring appointments of a folder. There is no
        /// date window and no extra id list, so every series with IsRecurrening = 1 in the folder
        /// is returned, soft-deleted ones included. The summary adds RecurPattern and
        /// AppointmentType.
        /// </summary>
        internal DataTable GetRecurringTable_ByFolder(string folderId, out DataTable dtlSynchronizable, out DataTable dtlFolderItem, out DataTable dtlFolderRecurItem, out DataTable dtlFolderApptItem, out DataTable dtlAppt2Folder)

        {
            FbConnection fbcon = null;

            try
            {
                fbcon = new FbConnection(this.connsstr);
                fbcon.Open();

                // Escaped once and reused in every query of this method.
                string safeFolderId = SqlEscape(folderId);
          
                #region SQL First
                string sql = "SELECT \"SyncronizableItem\".* " +
                                 " FROM \"FolderRecurItem\" " +
                                 " INNER JOIN \"FolderItem\" ON (\"FolderRecurItem\".OID = \"FolderItem\".OID) " +
                                 " INNER JOIN \"SyncronizableItem\" ON (\"FolderRecurItem\".OID = \"SyncronizableItem\".OID) " +
                                 " INNER JOIN \"FolderApptItemItems_Ap_DFF0F5F4\" ON (\"SyncronizableItem\".OID = \"FolderApptItemItems_Ap_DFF0F5F4\".\"Items\") " +
                                 " WHERE \"FolderRecurItem\".\"IsRecurrening\" = 1 " +
                                 " AND (\"FolderApptItemItems_Ap_DFF0F5F4\".\"Folders\" = '" + safeFolderId + "')";

                using (FbDataAdapter da = new FbDataAdapter(sql, fbcon))
                {
                    DataSet ds = new DataSet();
                    da.Fill(ds);
                    dtlSynchronizable = ds.Tables[0];
                    dtlSynchronizable.TableName = "SyncronizableItem";
                }

                sql = "SELECT \"FolderItem\".* " +
                          " FROM \"FolderRecurItem\" " +
                          " INNER JOIN \"FolderItem\" ON (\"FolderRecurItem\".OID = \"FolderItem\".OID) " +
                          " INNER JOIN \"SyncronizableItem\" ON (\"FolderRecurItem\".OID = \"SyncronizableItem\".OID) " +
                          " INNER JOIN \"FolderApptItemItems_Ap_DFF0F5F4\" ON (\"SyncronizableItem\".OID = \"FolderApptItemItems_Ap_DFF0F5F4\".\"Items\") " +
                          " WHERE \"FolderRecurItem\".\"IsRecurrening\" = 1 AND (\"FolderApptItemItems_Ap_DFF0F5F4\".\"Folders\" = '" + safeFolderId + "')";

                using (FbDataAdapter da = new FbDataAdapter(sql, fbcon))
                {
                    DataSet ds = new DataSet();
                    da.Fill(ds);
                    dtlFolderItem = ds.Tables[0];
                    dtlFolderItem.TableName = "FolderItem";
                }

                sql = "SELECT \"FolderRecurItem\".* " +
                              " FROM \"FolderRecurItem\" " +
                              " INNER JOIN \"FolderItem\" ON (\"FolderRecurItem\".OID = \"FolderItem\".OID) " +
                              " INNER JOIN \"SyncronizableItem\" ON (\"FolderRecurItem\".OID = \"SyncronizableItem\".OID) " +
                              " INNER JOIN \"FolderApptItemItems_Ap_DFF0F5F4\" ON (\"SyncronizableItem\".OID = \"FolderApptItemItems_Ap_DFF0F5F4\".\"Items\") " +
                              " WHERE \"FolderRecurItem\".\"IsRecurrening\" = 1 AND (\"FolderApptItemItems_Ap_DFF0F5F4\".\"Folders\" = '" + safeFolderId + "')";

                using (FbDataAdapter da = new FbDataAdapter(sql, fbcon))
                {
                    DataSet ds = new DataSet();
                    da.Fill(ds);
                    dtlFolderRecurItem = ds.Tables[0];
                    dtlFolderRecurItem.TableName = "FolderRecurItem";
                }

                sql = "SELECT \"FolderApptItem\".* " +
                              " FROM \"FolderApptItem\" " +
                              " INNER JOIN \"FolderRecurItem\" ON (\"FolderApptItem\".OID = \"FolderRecurItem\".OID) " +
                              " INNER JOIN \"FolderItem\" ON (\"FolderApptItem\".OID = \"FolderItem\".OID) " +
                              " INNER JOIN \"SyncronizableItem\" ON (\"FolderApptItem\".OID = \"SyncronizableItem\".OID) " +
                              " INNER JOIN \"FolderApptItemItems_Ap_DFF0F5F4\" ON (\"SyncronizableItem\".OID = \"FolderApptItemItems_Ap_DFF0F5F4\".\"Items\") " +
                              " WHERE \"FolderRecurItem\".\"IsRecurrening\" = 1 AND (\"FolderApptItemItems_Ap_DFF0F5F4\".\"Folders\" = '" + safeFolderId + "')";

                using (FbDataAdapter da = new FbDataAdapter(sql, fbcon))
                {
                    DataSet ds = new DataSet();
                    da.Fill(ds);
                    dtlFolderApptItem = ds.Tables[0];
                    dtlFolderApptItem.TableName = "FolderApptItem";
                }

                // Loads the link table for the whole folder, recurring or not, just as the
                // non-recurring loader does.
                sql = "SELECT * FROM \"FolderApptItemItems_Ap_DFF0F5F4\" WHERE \"Folders\" = '" + safeFolderId + "'";

                using (FbDataAdapter da = new FbDataAdapter(sql, fbcon))
                {
                    DataSet ds = new DataSet();
                    da.Fill(ds);
                    dtlAppt2Folder = ds.Tables[0];
                    dtlAppt2Folder.TableName = "FolderApptItemItems_Ap_DFF0F5F4";
                }

                // Flat summary of the recurring series in the folder, including GCRecord so that
                // deleted series can be recognised.
                sql = "SELECT \"FolderItem\".\"Description\" AS \"Description\" , " +
                          " \"FolderItem\".\"Subject\" AS \"Subject\", " +
                          " \"FolderRecurItem\".\"Location\"  AS \"Location\", " +
                          " \"FolderRecurItem\".\"Status\", " +
                          " \"FolderRecurItem\".\"RecurPattern\", " +
                          " \"FolderRecurItem\".\"AppointmentType\", " +
                          " \"FolderRecurItem\".\"Start\" AS \"Start\" , " +
                          " \"FolderRecurItem\".OID AS \"OID\", " +
                          " \"FolderRecurItem\".\"End\" AS \"End\", " +
                          " \"SyncronizableItem\".\"GCRecord\", " +
                          " \"FolderRecurItem\".\"AllDay\" AS \"AllDay\" " +
                          " FROM \"FolderApptItem\" " +
                          " INNER JOIN \"FolderRecurItem\" ON (\"FolderApptItem\".OID = \"FolderRecurItem\".OID) " +
                          " INNER JOIN \"FolderItem\" ON (\"FolderApptItem\".OID = \"FolderItem\".OID) " +
                          " INNER JOIN \"SyncronizableItem\" ON (\"FolderApptItem\".OID = \"SyncronizableItem\".OID) " +
                          " INNER JOIN \"FolderApptItemItems_Ap_DFF0F5F4\" ON (\"SyncronizableItem\".OID = \"FolderApptItemItems_Ap_DFF0F5F4\".\"Items\") " +
                          " WHERE \"FolderRecurItem\".\"IsRecurrening\" = 1 AND (\"FolderApptItemItems_Ap_DFF0F5F4\".\"Folders\" = '" + safeFolderId + "')";

                using (FbDataAdapter da = new FbDataAdapter(sql, fbcon))
                {
                    DataSet ds = new DataSet();
                    da.Fill(ds);
                    return ds.Tables[0];
                }
                #endregion
            }
            finally
            {
                if (fbcon != null)
                    fbcon.Close();
            }

        }



        /// <summary>
        /// Loads the contacts of a folder whose Lastname starts with fCharLastName on one
        /// connection. It fills four per-table copies plus the phone numbers through out parameters
        /// and returns a flat summary. Soft-deleted contacts are not filtered out.
        /// </summary>
        internal DataTable GetContactTable_ByFolder(string folderId, string fCharLastName, out DataTable dtlSynchronizable, out DataTable dtlFolderItem, out DataTable dtlFolderContactItem, out DataTable dtlContact2Folder, out DataTable dtlPhoneNumbers)

        {
            FbConnection fbcon = null;

            try
            {
                fbcon = new FbConnection(this.connsstr);
                fbcon.Open();

                string safeFolderId = SqlEscape(folderId);
                // Escaped once and reused in every LIKE clause below.
                string safeLastName = SqlEscape(fCharLastName);

                // There is no WHERE clause, so every SyncronizableItem row is loaded, including
                // rows from other folders and appointment items.
                string sql = "SELECT \"SyncronizableItem\".* " +
                             " FROM \"SyncronizableItem\"";

                using (FbDataAdapter da = new FbDataAdapter(sql, fbcon))
                {
                    DataSet ds = new DataSet();
                    da.Fill(ds);
                    dtlSynchronizable = ds.Tables[0];
                    dtlSynchronizable.TableName = "SyncronizableItem";
                }

                sql = "SELECT \"FolderItem\".* " +
                          " FROM \"FolderContactItem\" " +
                          " INNER JOIN \"FolderItem\" ON (\"FolderContactItem\".OID = \"FolderItem\".OID) " +
                          " INNER JOIN \"SyncronizableItem\" ON (\"FolderContactItem\".OID = \"SyncronizableItem\".OID) " +
                          " INNER JOIN \"FolderContactItemItems_E07C250E\" ON (\"SyncronizableItem\".OID = \"FolderContactItemItems_E07C250E\".\"Items\") " +
                          " WHERE \"FolderContactItemItems_E07C250E\".\"Folders\" = '" + safeFolderId + "' ";

                             // The column is upper-cased but the argument is not, so "M" matches
                             // Miller and miller while "m" matches neither. Any % or _ in the
                             // argument acts as a LIKE wildcard. A null or empty argument instead
                             // selects contacts with an empty or null Lastname. The same rule is
                             // repeated in three more queries and must stay in step with this one.
                             if (!string.IsNullOrEmpty(fCharLastName))
                         sql += " AND UPPER(\"FolderContactItem\".\"Lastname\") LIKE '" + safeLastName + "%'";
                       else
                             sql += " AND (\"FolderContactItem\".\"Lastname\" = '' OR \"FolderContactItem\".\"Lastname\" IS NULL)";
                  


                using (FbDataAdapter da = new FbDataAdapter(sql, fbcon))
                {
                    DataSet ds = new DataSet();
                    da.Fill(ds);
                    dtlFolderItem = ds.Tables[0];
                    dtlFolderItem.TableName = "FolderItem";
                }

                sql = "SELECT \"FolderContactItem\".* " +
                              " FROM \"FolderContactItem\" " +
                              " INNER JOIN \"FolderItem\" ON (\"FolderContactItem\".OID = \"FolderItem\".OID) " +
                              " INNER JOIN \"SyncronizableItem\" ON (\"FolderContactItem\".OID = \"SyncronizableItem\".OID) " +
                              " INNER JOIN \"FolderContactItemItems_E07C250E\" ON (\"SyncronizableItem\".OID = \"FolderContactItemItems_E07C250E\".\"Items\") " +
                              " WHERE \"FolderContactItemItems_E07C250E\".\"Folders\" = '" + safeFolderId + "'";

                if (!string.IsNullOrEmpty(fCharLastName))
                    sql += " AND UPPER(\"FolderContactItem\".\"Lastname\") LIKE '" + safeLastName + "%'";
                else
                    sql += " AND (\"FolderContactItem\".\"Lastname\" = '' OR \"FolderContactItem\".\"Lastname\" IS NULL)";

                using (FbDataAdapter da = new FbDataAdapter(sql, fbcon))
                {
                    DataSet ds = new DataSet();
                    da.Fill(ds);
                    dtlFolderContactItem = ds.Tables[0];
                    dtlFolderContactItem.TableName = "FolderContactItem";
                }

                // Loads the link table for the whole folder, without the last-name filter.
                sql = "SELECT * FROM \"FolderContactItemItems_E07C250E\" WHERE \"Folders\" = '" + safeFolderId + "'";

                using (FbDataAdapter da = new FbDataAdapter(sql, fbcon))
                {
                    DataSet ds = new DataSet();
                    da.Fill(ds);
                    dtlContact2Folder = ds.Tables[0];
                    dtlContact2Folder.TableName = "FolderContactItemItems_E07C250E";
                }

                // Phone numbers of the folder's contacts under the same last-name rule. A contact
                // with no numbers adds no rows.
                sql = "SELECT PN.* " +
                          " FROM \"PhoneNumber\" PN " +
                          " INNER JOIN \"FolderContactItem\" FCI  ON (FCI.OID = PN.\"Contact\") " +
                          " INNER JOIN \"FolderItem\" FI ON (FI.OID = FCI.OID) " +
                          " INNER JOIN \"FolderContactItemItems_E07C250E\" C2F ON (C2F.\"Items\" = FI.OID) " +
                          " WHERE C2F.\"Folders\" = '" + safeFolderId + "'";

                if (!string.IsNullOrEmpty(fCharLastName))
                    sql += " AND UPPER(FCI.\"Lastname\") LIKE '" + safeLastName + "%'";
                else
                    sql += " AND (FCI.\"Lastname\" = '' OR FCI.\"Lastname\" IS NULL)";

                using (FbDataAdapter da = new FbDataAdapter(sql, fbcon))
                {
                    DataSet ds = new DataSet();
                    da.Fill(ds);
                    dtlPhoneNumbers = ds.Tables[0];
                    dtlPhoneNumbers.TableName = "PhoneNumber";
                }


                // Summary with one row per contact link, holding address, e-mail and web columns
                // plus one number per phone type code from FIRST 1 subqueries. Each subquery feeds
                // the alias written after it. When a contact has several numbers of one code,
                // FIRST 1 without ORDER BY returns any one of them.
                sql = "SELECT \"FolderItem\".\"Description\" AS \"Description\" , " +
                         "\"SyncronizableItem\".\"GCRecord\", FCI.OID, " +
                         " FCI.\"Firstname\", " +
                         " FCI.\"Lastname\", " +
                         " FCI.\"Birthday\" , " +
                         " FCI.\"CompanyName\" ," +
                         " FCI.\"Department\" , " +
                         " FCI.\"JobTitle\" ," +
                         " FCI.\"HomeAddressStreet\" ," +
                         " FCI.\"HomeAddressPostalCode\" , " +
                         " FCI.\"HomeAddressCity\" ," +
                         " FCI.\"HomeAddressCountry\" ," +
                         " FCI.\"BusinessAddressStreet\" ," +
                         " FCI.\"BusinessAddressPostalCode\" ," +
                         " FCI.\"BusinessAddressCity\" ," +
                         " FCI.\"BusinessAddressCountry\" ," +
                         " FCI.\"Email1Address\" ," +
                         " FCI.\"Email2Address\" ," +
                         " FCI.\"Email3Address\",  " +
                         " FCI.\"WebPage\",  " +
                         " ( SELECT FIRST 1 PN.\"Number\" FROM \"PhoneNumber\" PN WHERE PN.\"Contact\"=FCI.OID AND PN.\"PhoneNumberType\" = 1) as P_WORK, " +
                         " ( SELECT FIRST 1 PN.\"Number\" FROM \"PhoneNumber\" PN WHERE PN.\"Contact\"=FCI.OID AND PN.\"PhoneNumberType\" = 5) as P_HOME, " +
                         " ( SELECT FIRST 1 PN.\"Number\" FROM \"PhoneNumber\" PN WHERE PN.\"Contact\"=FCI.OID AND PN.\"PhoneNumberType\" = 7) as P_MOB, " +
                         " ( SELECT FIRST 1 PN.\"Number\" FROM \"PhoneNumber\" PN WHERE PN.\"Contact\"=FCI.OID AND PN.\"PhoneNumberType\" = 3) as P_MAIN, " +
                         " ( SELECT FIRST 1 PN.\"Number\" FROM \"PhoneNumber\" PN WHERE PN.\"Contact\"=FCI.OID AND PN.\"PhoneNumberType\" = 10) as P_PAGER, " +
                         " ( SELECT FIRST 1 PN.\"Number\" FROM \"PhoneNumber\" PN WHERE PN.\"Contact\"=FCI.OID AND PN.\"PhoneNumberType\" = 11) as P_OTHER, " +
                         " ( SELECT FIRST 1 PN.\"Number\" FROM \"PhoneNumber\" PN WHERE PN.\"Contact\"=FCI.OID AND PN.\"PhoneNumberType\" = 4) as F_WORK, " +
                         " ( SELECT FIRST 1 PN.\"Number\" FROM \"PhoneNumber\" PN WHERE PN.\"Contact\"=FCI.OID AND PN.\"PhoneNumberType\" = 8) as F_HOME " +
                          " FROM \"FolderContactItem\" FCI " +
                          " INNER JOIN \"FolderItem\" ON (FCI.OID = \"FolderItem\".OID) " +
                          " INNER JOIN \"SyncronizableItem\" ON (FCI.OID = \"SyncronizableItem\".OID) " +
                          " INNER JOIN \"FolderContactItemItems_E07C250E\" ON (FCI.OID = \"FolderContactItemItems_E07C250E\".\"Items\") " +
                          " WHERE \"FolderContactItemItems_E07C250E\".\"Folders\" = '" + safeFolderId + "'";

                 if (!string.IsNullOrEmpty(fCharLastName))
                     sql += " AND UPPER(FCI.\"Lastname\") LIKE '" + safeLastName + "%'";
                else
                     sql += " AND (FCI.\"Lastname\" = '' OR FCI.\"Lastname\" IS NULL)";

       

                using (FbDataAdapter da = new FbDataAdapter(sql, fbcon))
                {
                    DataSet ds = new DataSet();
                    da.Fill(ds);
                    return ds.Tables[0];
                }

            }
            finally
            {
                if (fbcon != null)
                    fbcon.Close();
            }

        }

        /// <summary>
        /// Writes back five DataSets on one connection through SaveGenericDataSet. The target of
        /// each is its own Tables[0].TableName, whatever argument it was passed in. Null DataSets
        /// are skipped. If one save throws, the remaining ones are not attempted. No transaction
        /// spans the calls.
        /// </summary>
        internal void SaveNonRecurringTables(DataSet dslSynchronizable, DataSet dslFolderItem, DataSet dslFolderRecurItem, DataSet dslFolderApptItem, DataSet dslAppt2Folder)
        {
            #region Save Nonrecurring Tables
            FbConnection fbcon = null;

            try
            {
                fbcon = new FbConnection(this.connsstr);
                fbcon.Open();

                SaveGenericDataSet(fbcon, dslSynchronizable, "OID");
                SaveGenericDataSet(fbcon, dslFolderItem, "OID");
                SaveGenericDataSet(fbcon, dslFolderRecurItem, "OID");
                SaveGenericDataSet(fbcon, dslFolderApptItem, "OID");
                SaveGenericDataSet(fbcon, dslAppt2Folder, "OID");


            }
            finally
            {
                if (fbcon != null)
                    fbcon.Close();
            }
            #endregion
        }

        /// <summary>
        /// Same as SaveNonRecurringTables, but for the contact tables plus the phone numbers.
        /// </summary>
        internal void SaveContactTables(DataSet dslSynchronizable, DataSet dslFolderItem, DataSet dslFolderContactItem, DataSet dslContact2Folder, DataSet dslPhoneNumber)
        {
            #region Save Nonrecurring Tables
            FbConnection fbcon = null;

            try
            {
                fbcon = new FbConnection(this.connsstr);
                fbcon.Open();

                SaveGenericDataSet(fbcon, dslSynchronizable, "OID");
                SaveGenericDataSet(fbcon, dslFolderItem, "OID");
                SaveGenericDataSet(fbcon, dslFolderContactItem, "OID");
                SaveGenericDataSet(fbcon, dslContact2Folder, "OID");

                SaveGenericDataSet(fbcon, dslPhoneNumber, "OID");
            }
            finally
            {
                if (fbcon != null)
                    fbcon.Close();
            }
            #endregion
        }

        
        /// <summary>
        /// The four-table overload for contact data. It writes no phone numbers.
        /// </summary>
        internal void SaveContactTables(DataSet dslSynchronizable, DataSet dslFolderItem, DataSet dslFolderContactItem, DataSet dslContact2Folder)
        {
            #region Save Nonrecurring Tables
            FbConnection fbcon = null;

            try
            {
                fbcon = new FbConnection(this.connsstr);
                fbcon.Open();

                SaveGenericDataSet(fbcon, dslSynchronizable, "OID");
                SaveGenericDataSet(fbcon, dslFolderItem, "OID");
                SaveGenericDataSet(fbcon, dslFolderContactItem, "OID");
                SaveGenericDataSet(fbcon, dslContact2Folder, "OID");
                
               
            }
            finally
            {
                if (fbcon != null)
                    fbcon.Close();
            }
            #endregion
        }



        /// <summary>
        /// Writes the pending changes of ds.Tables[0] to the database table of the same name. A
        /// null DataSet is ignored.
        /// </summary>
        void SaveGenericDataSet(FbConnection fbcon, DataSet ds, string keyColumn)
        {
            if (ds == null)
                return;

            // Makes string comparisons within this DataSet case-sensitive. The flag is set on the
            // caller's DataSet and stays set after the save.
            ds.CaseSensitive = true;
            string tableName = ds.Tables[0].TableName;

            // The SELECT returns no rows as long as keyColumn is never null, yet it gives the
            // adapter the table schema to merge and generate commands from. The table name is
            // quoted to keep its case. keyColumn is unquoted, like OID everywhere else in this
            // class.
            string sql = "SELECT * FROM \"" + tableName + "\" WHERE " + keyColumn + " IS NULL";

            using (FbDataAdapter da = new FbDataAdapter(sql, fbcon))
            {
                // Adds any missing columns to the existing table without adding rows. Update then
                // sends each row as INSERT, UPDATE or DELETE according to its RowState.
                da.Fill(ds, tableName);
                FbCommandBuilder cb = new FbCommandBuilder(da);
                da.Update(ds, tableName);
            }
        }

        #region _ObjectTypes
        /// <summary>
        /// The whole XPObjectType table, with no filter.
        /// </summary>
        internal DataTable GetObjectTypesTable()
        {
            FbConnection fbcon = null;

            try
            {
                fbcon = new FbConnection(this.connsstr);
                fbcon.Open();

                string sql = "SELECT * FROM \"XPObjectType\"";

                using (FbDataAdapter da = new FbDataAdapter(sql, fbcon))
                {
                    DataSet ds = new DataSet();
                    da.Fill(ds);
                    return ds.Tables[0];
                }
            }
            finally
            {
                if (fbcon != null)
                    fbcon.Close();
            }
        }
        #endregion

        /// <summary>
        /// Returns true when a Folder with this OID exists and its SyncronizableItem has no
        /// GCRecord.
        /// </summary>
        internal bool CheckFolderId(string folderId)
        {
            FbConnection fbcon = null;

            try
            {
                fbcon = new FbConnection(this.connsstr);
                fbcon.Open();

                string sql = "SELECT Count(*) FROM \"Folder\" FO  INNER JOIN \"SyncronizableItem\" SY ON FO.OID = SY.oid WHERE FO.OID = '" + SqlEscape(folderId) + "' AND SY.\"GCRecord\" IS NULL";

                using (FbCommand cmd = new FbCommand(sql, fbcon))
                {
                    object res = cmd.ExecuteScalar();
                    // Convert.ToInt32 accepts whichever integer type the provider returns for
                    // COUNT(*).
                    int folderExists = Convert.ToInt32(res);
                    return folderExists > 0;
                }
            }
            catch (Exception)
            {
                // Every failure, including a failed Open, returns false, so an unreachable
                // database looks the same as a missing folder.
                return false;
            }
            finally
            {
                if (fbcon != null)
                    fbcon.Close();
            }

        }

        /// <summary>
        /// Returns true when any SyncronizableItem row has this OID, soft-deleted or not.
        /// CheckFolderId, by contrast, ignores deleted folders.
        /// </summary>
        internal bool ItemExists(string oid)
        {
            // Built before the try so the catch block can put the SQL text into the message of the
            // exception it throws.
            string sql = "SELECT Count(*) FROM \"SyncronizableItem\" SI WHERE SI.OID = '" + SqlEscape(oid) + "'";

            FbConnection fbcon = null;

            try
            {
                fbcon = new FbConnection(this.connsstr);
                fbcon.Open();


                using (FbCommand cmd = new FbCommand(sql, fbcon))
                {
                    object res = cmd.ExecuteScalar();
                    int folderExists = Convert.ToInt32(res);
                    return folderExists > 0;
                }


            }
            catch (Exception ex)
            {
                throw new Exception("ApptExistsError: " + ex.Message + "// SQL: " + sql);
            }
            finally
            {
                if (fbcon != null)
                    fbcon.Close();
            }

        }
    }
}
