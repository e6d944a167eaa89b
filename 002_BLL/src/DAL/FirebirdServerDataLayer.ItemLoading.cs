/*
 * Reads synchronizable records from the user's Firebird database: custom values, groups,
 * user-to-group links, folder rights, reminders, and the appointments, contacts and tasks of a set
 * of folders. Every loader opens its own connection from GetUserConnectionString_UTF8 and runs SQL
 * text built by string formatting. Most queries treat a row whose SyncronizableItem has a non-null
 * GCRecord as deleted and filter it out. The small loaders turn rows into lists or OID-keyed
 * dictionaries through ObjectFactory and close their reader themselves. The folder item loaders
 * instead return a live FbDataReader opened with CloseConnection, and each appointment or task
 * loader has two companions that return item-to-folder and item-to-category pairs under the same
 * filters. Failures are logged through Tracer and mostly turned into a null return, except in
 * LoadFolderRights, which rethrows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection.Emit;
using System.Text;
using FirebirdSql.Data.FirebirdClient;
using BLL;
using BLL.Trace;
using System.Data.SqlClient;
using System.Data;
using System.Collections;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Globalization;

namespace DAL
{
    public partial class FirebirdServerDataLayer : DataLayer
    {
        /// <summary>
        /// Returns the live custom values attached to contacts (forContacts true) or tasks (false),
        /// keyed by OID. A value is kept only when the value, its owning item and its CustomField
        /// are all not marked deleted. A duplicate OID makes Dictionary.Add throw, and like any
        /// other failure this ends in a logged error and a null return rather than a partial
        /// dictionary.
        /// </summary>
        internal Dictionary<Guid, CustomValue> LoadCustomValues(bool forContacts)
        {


            FbConnection conn = null;
            FbDataReader reader = null;
            try
            {
                // Each loader uses a fresh connection, so calls share no reader or transaction
                // state with one another.
                conn = new FbConnection(GetUserConnectionString_UTF8());
                conn.Open();
                // The chosen class name is spliced into the EXISTS subquery as a quoted table
                // name, so only values whose FolderItem has a row in that table qualify.
                string folderClass = "FolderContactItem";
                if (!forContacts)
                {
                    folderClass = "FolderTaskItem";
                }

                // Created and LastModified come from the value's own SyncronizableItem row and are
                // read alongside CV.* by ObjectFactory.CreateCustomValue.
                string query =
string.Format(
                            @" SELECT CV.*, SI_CV.""Created"", SI_CV.""LastModified""
                                FROM ""CustomValue"" CV
                                INNER JOIN ""SyncronizableItem"" SI_CV ON SI_CV.OID = CV.OID
                                WHERE EXISTS (
	                                SELECT 1 FROM ""{0}"" C INNER JOIN ""SyncronizableItem"" SI ON SI.OID = C.OID WHERE SI.""GCRecord"" IS NULL AND SI.OID = CV.""FolderItem""
                                )
                                AND EXISTS (
	                                SELECT 1 FROM ""CustomField"" CF INNER JOIN ""SyncronizableItem"" SI ON SI.OID = CF.OID WHERE SI.""GCRecord"" IS NULL AND SI.OID = CV.""CustomField""
                                )
                                AND SI_CV.""GCRecord"" IS NULL",
                                        folderClass
                        );

                FbCommand command = new FbCommand(
query,
conn);

                // CloseConnection ties the connection's lifetime to the reader, so closing the
                // reader in the finally block also closes conn.
                reader = command.ExecuteReader(System.Data.CommandBehavior.CloseConnection);

                Dictionary<Guid, CustomValue> result = new Dictionary<Guid, CustomValue>();

                while (reader.Read())
                {
                    CustomValue item = ObjectFactory.CreateCustomValue(reader);
                    result.Add(item.OID, item);
                }

                return result;

            }
            catch (Exception ex)
            {
                // Callers must treat null as a load failure, distinct from an empty dictionary,
                // which means no matching rows.
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                return null;
            }
            finally
            {
                // reader is still null if the failure happened before ExecuteReader returned, for
                // example in conn.Open.
                if (reader != null && !reader.IsClosed)
                {
                    reader.Close();
                }
                   
            }
        }

        /// <summary>
        /// Loads every group whose SyncronizableItem is not marked deleted, keyed by OID, with the
        /// same null-on-failure and reader-closing pattern as LoadCustomValues.
        /// </summary>
        internal Dictionary<Guid, BLL.Group> LoadGroups()
        {


            FbConnection conn = null;
            FbDataReader reader = null;
            try
            {
                conn = new FbConnection(GetUserConnectionString_UTF8());
                conn.Open();

                string query = @"
                    select si.OID, si.""Created"", si.""LastModified"", gr.""Name""

                    from ""Group"" gr
                    inner join ""SyncronizableItem"" si on si.OID = gr.OID
                    where si.""GCRecord"" IS NULL
                    ";

                FbCommand command = new FbCommand(
query,
conn);

                reader = command.ExecuteReader(System.Data.CommandBehavior.CloseConnection);

                Dictionary<Guid, BLL.Group> result = new Dictionary<Guid, BLL.Group>();

                while (reader.Read())
                {
                    BLL.Group item = ObjectFactory.CreateGroup(reader);
                    result.Add(item.OID, item);
                }

                return result;

            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                return null;
            }
            finally
            {
                if (reader != null && !reader.IsClosed)
                {
                    reader.Close();
                }

            }
        }

        /// <summary>
        /// Returns raw membership pairs from the user/group link table as (user OID, group OID)
        /// tuples. No deletion filter is applied, and duplicate pairs are kept as separate entries.
        /// Returns null after logging on failure.
        /// </summary>
        internal List<Tuple<Guid, Guid>> LoadUsers2Groups()
        {


            FbConnection conn = null;
            FbDataReader reader = null;
            try
            {
                conn = new FbConnection(GetUserConnectionString_UTF8());
                conn.Open();

                string query = @"
                    select u2g.""Groups"", u2g.""Users""
                    from ""UserUsers_GroupGroups"" u2g
                    ";

                FbCommand command = new FbCommand(
query,
conn);

                reader = command.ExecuteReader(System.Data.CommandBehavior.CloseConnection);

                List<Tuple<Guid, Guid>> result = new List<Tuple<Guid, Guid>>();

                while (reader.Read())
                {
                    // The query selects Groups before Users, but Item1 is the user and Item2 the
                    // group, so consumers must read the tuple that way round.
                    Tuple<Guid, Guid> item = new
                        Tuple<Guid, Guid>(ObjectFactory.DB2Net_Guid(reader["Users"]), ObjectFactory.DB2Net_Guid(reader["Groups"]));
                    result.Add(item);
                }

                return result;

            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                return null;
            }
            finally
            {
                if (reader != null && !reader.IsClosed)
                {
                    reader.Close();
                }

            }
        }

        /// <summary>
        /// Collects folder rights in two passes: rights granted to users, then rights granted to
        /// groups. Each right, its UserRight or GroupRight row and the referenced user or group
        /// must all be undeleted. Unlike the other loaders here, a failure is logged and then
        /// rethrown to the caller instead of returning null.
        /// </summary>
        internal List<FolderRight> LoadFolderRights()
        {


            FbConnection conn = null;
            FbDataReader reader = null;
            try
            {
                conn = new FbConnection(GetUserConnectionString_UTF8());
                conn.Open();

                string query = @"
                    select si.OID, si.""Created"", si.""LastModified"", fr.""Create"", fr.""Folder"", fr.""Read"", fr.""Remove"", fr.""Write"",
                    ur.""User""

                    from ""FolderRight"" fr
                    inner join ""SyncronizableItem"" si on si.OID = fr.OID
                    inner join ""UserRight"" ur on ur.OID = fr.OID
                    inner join ""SyncronizableItem"" si_ur on si_ur.OID = ur.OID
                    inner join ""User"" us on us.OID = ur.""User""
                    inner join ""SyncronizableItem"" si_us on si_us.OID = us.OID                    
                    where si.""GCRecord"" IS NULL and si_ur.""GCRecord"" IS NULL and si_us.""GCRecord"" IS NULL
                    ";

                FbCommand command = new FbCommand(
query,
conn);

                reader = command.ExecuteReader(System.Data.CommandBehavior.CloseConnection);

                List<FolderRight> tmp = new List<FolderRight>();
                FolderRight item;
                while (reader.Read())
                {
                    // true is passed for rows from the user query, whose last column is User; the
                    // group pass below passes false for rows carrying a Group column instead.
                    item = ObjectFactory.CreateFolderRight(reader, true);
                    tmp.Add(item);
                }

                // The group query mirrors the user query with GroupRight and Group in place of
                // UserRight and User, and it runs on the same conn through a new command.
                query = @"
                    select si.OID, si.""Created"", si.""LastModified"", fr.""Create"", fr.""Folder"", fr.""Read"", fr.""Remove"", fr.""Write"",
                    gr.""Group""

                    from ""FolderRight"" fr
                    inner join ""SyncronizableItem"" si on si.OID = fr.OID
                    inner join ""GroupRight"" gr on gr.OID = fr.OID
                    inner join ""SyncronizableItem"" si_gr on si_gr.OID = gr.OID
                    inner join ""Group"" gp on gp.OID = gr.""Group""
                    inner join ""SyncronizableItem"" si_gp on si_gp.OID = gp.OID                    
                    where si.""GCRecord"" IS NULL and si_gr.""GCRecord"" IS NULL and si_gp.""GCRecord"" IS NULL
                    ";
                command = new FbCommand(
query,
conn);
                reader = command.ExecuteReader(System.Data.CommandBehavior.CloseConnection);

                while (reader.Read())
                {
                    FolderRight front = ObjectFactory.CreateFolderRight(reader, false);
                    tmp.Add(front);
                }

                // User rights come before group rights in the returned list, and nothing is merged
                // or de-duplicated across the two passes.
                return tmp;
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                throw ex;
            }
            finally
            {
                // Closing this reader also closes conn, because the command was executed with
                // CloseConnection.
                if (reader != null && !reader.IsClosed)
                {
                    reader.Close();
                }

            }
        }

        /// <summary>
        /// Turns string ids into the body of a SQL IN list, quoting each one and doubling embedded
        /// single quotes; for example a and b'c give 'a','b''c'. A null id is written as an empty
        /// quoted string ''. An empty sequence yields the placeholder literal 'DOES_NOT_EXIST' so
        /// the parentheses never come out empty.
        /// </summary>
        private string BuildInClause(IEnumerable<string> values)
        {
            // Any and the foreach each enumerate values, so a deferred sequence passed in is
            // evaluated twice. A null values throws here, inside the caller's try block.
            if (values.Any())
            {
                StringBuilder sb = new StringBuilder("");
                foreach (string id in values)
                {
                    sb.AppendFormat("'{0}',", id == null ? null : id.Replace("'", "''"));
                }
                // Strips the trailing comma left by the last AppendFormat; in this branch at least
                // one id was appended.
                if (sb.Length > 0)
                {
                    sb.Remove(sb.Length - 1, 1);
                }
                return sb.ToString();
            }
            else
            {
                return "'DOES_NOT_EXIST'";
            }

        }

        /// <summary>
        /// Guid variant: each id is written in its default hyphenated form inside single quotes and
        /// separated by commas. Unlike the string overload it has no placeholder, so an empty
        /// sequence returns an empty string.
        /// </summary>
        private string BuildInClause(IEnumerable<Guid> values)
        {
            StringBuilder sb = new StringBuilder("");
            foreach (Guid id in values)
            {
                sb.AppendFormat("'{0}',", id.ToString());
            }
            if (sb.Length > 0)
            {
                sb.Remove(sb.Length - 1, 1);
            }
            return sb.ToString();
        }

      /// <summary>
      /// Returns an open reader over the appointments linked to any of folderIds, one row per
      /// appointment, with recurrence, FolderItem and timestamp columns. The caller owns the reader
      /// and must close it, which also closes the connection. On failure the method logs and
      /// returns null, and no reader exists to close.
      /// </summary>
      internal FbDataReader LoadFolderApptItems(IEnumerable<string> folderIds, DateTime start1, DateTime end1, DateTime? start2 = null, DateTime? end2 = null)
        {


            FbConnection conn = null;
            try
            {
                // The IN list is built before the connection opens, so an exception from
                // BuildInClause is caught and logged like any other failure.
                string foldersInClause = this.BuildInClause(folderIds);

                conn = new FbConnection(GetUserConnectionString_UTF8());
                conn.Open();
                // The optional second window is added only when both start2 and end2 are given; if
                // just one of them is supplied, it is ignored.
                string anotherTimeFrame = "";
                if (start2.HasValue && end2.HasValue)
                {
                    // Dates are written as literals using sqlDateTimeFormat and the invariant
                    // culture, so the SQL text does not depend on the machine's regional settings.
                    anotherTimeFrame = string.Format("OR (RECS.\"Start\" >= '{0}' and RECS.\"Start\" <= '{1}')", ((DateTime)start2).ToString(sqlDateTimeFormat, CultureInfo.InvariantCulture), ((DateTime)end2).ToString(sqlDateTimeFormat, CultureInfo.InvariantCulture));
                }
                // Recurring appointments pass whatever their Start is. Non-recurring ones need a
                // Start within start1..end1 inclusive, or within the second window. DISTINCT
                // collapses the duplicates that arise when an appointment is linked to several
                // requested folders: one in folders A and B, with both requested, joins twice but
                // is returned once.
                string query = string.Format(@"
                    select distinct
                    appts.OID, 
                    recs.""Start"", recs.""End"", recs.""RecurPattern"", recs.""IsRecurrening"", recs.""AllDay"", recs.""Location"", recs.""Status"", recs.""AppointmentType"",
                    fi.""LocalOutlookEntryId"", fi.""Subject"", fi.""Description"", fi.""Label"", fi.""IsPrivate"", 
                    si.""Created"", si.""LastModified""
                    

                    from ""FolderApptItem"" appts
                    inner join ""FolderRecurItem"" recs on recs.OID = appts.OID
                    inner join ""FolderItem"" fi on fi.OID = recs.OID
                    inner join ""SyncronizableItem"" si on si.OID = fi.OID
                    inner join ""FolderApptItemItems_Ap_DFF0F5F4"" a2f on a2f.""Items"" = fi.OID
                    inner join ""Folder"" folder on folder.OID = a2f.""Folders""
                    where folder.OID IN ({0}) and si.""GCRecord"" is null
                    and (RECS.""IsRecurrening"" = '1' or (RECS.""Start"" >= '{1}' and RECS.""Start"" <= '{2}') {3})
                    ",
                    foldersInClause,
                    start1.ToString(sqlDateTimeFormat, CultureInfo.InvariantCulture),
                    end1.ToString(sqlDateTimeFormat, CultureInfo.InvariantCulture),
                    anotherTimeFrame);

                FbCommand command = new FbCommand(
query,
conn);


                // The reader is returned unclosed and keeps conn open until the caller closes or
                // disposes it.
                return command.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                return null;
            }
        }

      /// <summary>
      /// Returns every (Folders, Items) link of the appointments selected by the same filter as
      /// LoadFolderApptItems, including links to folders outside folderIds. The second join on the
      /// link table fetches all the folders of each matched item. For example, item X in folders A
      /// and B, queried with only A, yields (A, X) and (B, X).
      /// </summary>
      internal FbDataReader LoadApptItems2Folders(IEnumerable<string> folderIds, DateTime start1, DateTime end1, DateTime? start2 = null, DateTime? end2 = null)
        {


            FbConnection conn = null;
            try
            {
                string foldersInClause = this.BuildInClause(folderIds);

                conn = new FbConnection(GetUserConnectionString_UTF8());
                conn.Open();

                string anotherTimeFrame = "";
                if (start2.HasValue && end2.HasValue)
                {
                    anotherTimeFrame = string.Format("OR (RECS.\"Start\" >= '{0}' and RECS.\"Start\" <= '{1}')", ((DateTime)start2).ToString(sqlDateTimeFormat, CultureInfo.InvariantCulture), ((DateTime)end2).ToString(sqlDateTimeFormat, CultureInfo.InvariantCulture));
                }

                // Rows with a null side of the link are dropped. DISTINCT removes the repeats
                // produced when an item matches through more than one requested folder.
                string query = string.Format(@"
                    select 
                    distinct a2f2.""Folders"", a2f2.""Items""

                    from ""FolderApptItem"" appts
                    inner join ""FolderRecurItem"" recs on recs.OID = appts.OID
                    inner join ""FolderItem"" fi on fi.OID = recs.OID
                    inner join ""SyncronizableItem"" si on si.OID = fi.OID
                    inner join ""FolderApptItemItems_Ap_DFF0F5F4"" a2f on a2f.""Items"" = fi.OID
                    inner join ""Folder"" folder on folder.OID = a2f.""Folders""
                    inner join ""FolderApptItemItems_Ap_DFF0F5F4"" a2f2 on a2f2.""Items"" = a2f.""Items""
                    where folder.OID IN ({0}) and si.""GCRecord"" is null and a2f2.""Folders"" is not null and a2f2.""Items"" is not null
                    and (RECS.""IsRecurrening"" = '1' or (RECS.""Start"" >= '{1}' and RECS.""Start"" <= '{2}') {3})
                    ",
                    foldersInClause,
                    start1.ToString(sqlDateTimeFormat, CultureInfo.InvariantCulture),
                    end1.ToString(sqlDateTimeFormat, CultureInfo.InvariantCulture),
                    anotherTimeFrame);

                FbCommand command = new FbCommand(
query,
conn);


                return command.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                return null;
            }
        }

    /// <summary>
    /// Returns (Categories, FolderItems) pairs for the same appointment selection. Because the join
    /// to the category's SyncronizableItem is inner and filtered on GCRecord, categories that are
    /// marked deleted, or have no such row, are skipped. The caller owns the returned reader, as
    /// with LoadFolderApptItems.
    /// </summary>
    internal FbDataReader LoadApptItems2Cats(IEnumerable<string> folderIds, DateTime start1, DateTime end1, DateTime? start2 = null, DateTime? end2 = null)
    {


            FbConnection conn = null;
            try
            {
                string foldersInClause = this.BuildInClause(folderIds);

                conn = new FbConnection(GetUserConnectionString_UTF8());
                conn.Open();

                string anotherTimeFrame = "";
                if (start2.HasValue && end2.HasValue)
                {
                    anotherTimeFrame = string.Format("OR (RECS.\"Start\" >= '{0}' and RECS.\"Start\" <= '{1}')", ((DateTime)start2).ToString(sqlDateTimeFormat, CultureInfo.InvariantCulture), ((DateTime)end2).ToString(sqlDateTimeFormat, CultureInfo.InvariantCulture));
                }

                string query = string.Format(@"
                    select 
                    distinct a2c.""Categories"", a2c.""FolderItems""

                    from ""FolderApptItem"" appts
                    inner join ""FolderRecurItem"" recs on recs.OID = appts.OID
                    inner join ""FolderItem"" fi on fi.OID = recs.OID
                    inner join ""SyncronizableItem"" si on si.OID = fi.OID
                    inner join ""FolderApptItemItems_Ap_DFF0F5F4"" a2f on a2f.""Items"" = fi.OID
                    inner join ""Folder"" folder on folder.OID = a2f.""Folders""
                    inner join ""FolderItemFolderItems__0D3753B0"" a2c on a2c.""FolderItems"" = a2f.""Items""
inner join ""SyncronizableItem"" catSI ON catSI.OID = a2c.""Categories""
                    where folder.OID IN ({0}) and si.""GCRecord"" is null 
and catSI.""GCRecord"" is null and a2c.""Categories"" is not null and a2c.""FolderItems"" is not null
                    and (RECS.""IsRecurrening"" = '1' or (RECS.""Start"" >= '{1}' and RECS.""Start"" <= '{2}') {3})
                    ",
                    foldersInClause,
                    start1.ToString(sqlDateTimeFormat, CultureInfo.InvariantCulture),
                    end1.ToString(sqlDateTimeFormat, CultureInfo.InvariantCulture),
                    anotherTimeFrame);

                FbCommand command = new FbCommand(
query,
conn);


                return command.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                return null;
            }
        }

        /// <summary>
        /// Loads appointment reminders whose reminder row, appointment and user are all undeleted
        /// and whose Reminder text is neither null nor empty. Returns null after logging on
        /// failure.
        /// </summary>
        internal List<UserApptReminder> LoadApptReminder()
        {


            FbConnection conn = null;
            FbDataReader reader = null;
            try
            {
                conn = new FbConnection(GetUserConnectionString_UTF8());
                conn.Open();

                // GCRecord is read from UserReminder itself here, while the appointment and the
                // user are checked through their SyncronizableItem rows.
                string query =
                            @" select ur.OID, ur.""UserId"", ur.""Reminder"" , ar.""Appt"" 
                                from ""UserReminder"" ur 
                                inner join ""UserApptReminder"" ar on ar.OID = ur.OID
                                inner join ""SyncronizableItem"" si on ar.""Appt"" = si.OID
                                inner join ""SyncronizableItem"" siu on ur.""UserId"" = siu.OID
                                where ur.""GCRecord"" IS NULL and si.""GCRecord"" IS NULL and siu.""GCRecord"" IS NULL and ur.""Reminder"" IS NOT NULL and ur.""Reminder""  <> ''"
                        ;
                FbCommand command = new FbCommand(
query,
conn);

                reader = command.ExecuteReader(System.Data.CommandBehavior.CloseConnection);

                List<UserApptReminder> result = new List<UserApptReminder>();

                while (reader.Read())
                {
                    UserApptReminder res = ObjectFactory.CreateUserApptReminder(reader);
                    result.Add(res);

                }
                return result;
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                return null;
            }
            finally
            {
                if (reader != null && !reader.IsClosed)
                {
                    reader.Close();
                }

            }
        }

        /// <summary>
        /// Loads task reminders filtered only by the reminder's own GCRecord and a non-null
        /// Reminder. The task and user are not joined, so their deletion state is not checked, and
        /// empty Reminder strings are kept.
        /// </summary>
        internal List<UserTaskReminder> LoadTaskReminder()
        {


            FbConnection conn = null;
            FbDataReader reader = null;
            try
            {
                conn = new FbConnection(GetUserConnectionString_UTF8());
                conn.Open();

                string query =
                            @" select ur.OID, ur.""UserId"", ur.""Reminder"" , tr.""Task"" 
                                from ""UserReminder"" ur 
                                inner join ""UserTaskReminder"" tr on tr.OID = ur.OID
                                where ur.""GCRecord"" IS NULL and ur.""Reminder"" IS NOT NULL"
                        ;
                FbCommand command = new FbCommand(
query,
conn);

                reader = command.ExecuteReader(System.Data.CommandBehavior.CloseConnection);

                List<UserTaskReminder> result = new List<UserTaskReminder>();

                while (reader.Read())
                {
                    UserTaskReminder res = ObjectFactory.CreateUserTaskReminder(reader);
                    result.Add(res);

                }
                return result;
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                return null;
            }
            finally
            {
                if (reader != null && !reader.IsClosed)
                {
                    reader.Close();
                }

            }
        }

        /// <summary>
        /// Returns an open reader over the undeleted contacts linked to any of folderIds, with all
        /// contact columns plus FolderItem and timestamp columns. The folder link is tested with
        /// EXISTS, so a contact in several requested folders still appears once without DISTINCT.
        /// The caller must close the reader; null is returned after logging on failure.
        /// </summary>
        internal FbDataReader LoadFolderContactItems(List<string> folderIds)
        {
            FbConnection conn = null;
            try
            {
                string foldersInClause = this.BuildInClause(folderIds);

                conn = new FbConnection(GetUserConnectionString_UTF8());
                conn.Open();

                string query =
string.Format(
                            @"
                        select contacts.*, 
                        fi.""LocalOutlookEntryId"", fi.""Subject"", fi.""Description"", fi.""Label"", fi.""IsPrivate"", 
                        si.""Created"", si.""LastModified""

                        from ""FolderContactItem"" contacts
                        inner join ""FolderItem"" fi on fi.OID = contacts.OID
                        inner join ""SyncronizableItem"" si on si.OID = fi.OID
                        where exists (
                        	select 1 
                            from ""FolderContactItemItems_E07C250E"" c2f
                            where c2f.""Items"" = contacts.OID and c2f.""Folders"" IN ({0})
                        )
                        and si.""GCRecord"" is null
                    ",
                                    foldersInClause
                        );

                FbCommand command = new FbCommand(
query,
conn);

                return command.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                return null;
            }
        }

        /// <summary>
        /// Returns an open reader over the tasks linked to any of folderIds, with task, start,
        /// location, FolderItem and timestamp columns. When loadFinishedAndCancelled is false,
        /// tasks flagged Cancelled or Finished are left out. The caller owns the reader; null is
        /// returned after logging on failure.
        /// </summary>
        internal FbDataReader LoadFolderTaskItems(List<string> folderIds, bool loadFinishedAndCancelled)
        {
            FbConnection conn = null;
            try
            {
                string foldersInClause = this.BuildInClause(folderIds);

                conn = new FbConnection(GetUserConnectionString_UTF8());
                conn.Open();
                string cancFinWhereClause = "";
                // The filter requires both flags to differ from '1'. Under SQL comparison a NULL
                // flag makes the condition unknown, so such tasks are dropped too.
                if (!loadFinishedAndCancelled)
                {
                    cancFinWhereClause = "and (tasks.\"Cancelled\" <> '1' and tasks.\"Finished\" <> '1')";
                }
                // The inner join to FolderRecurItem means a task without a row there is not
                // returned by this query.
                string query = string.Format(@"
                        select distinct tasks.OID, tasks.""Priority"", tasks.""Progress"", tasks.""Finished"", tasks.""Deadline"", tasks.""EffortPlanned"", tasks.""EffortReal"",  tasks.""Cancelled"",
                        fr.""Start"", fr.""Location"",
                        fi.""Subject"",  fi.""Description"",
                        si.""Created"", si.""LastModified""

                        from ""FolderTaskItem"" tasks
                        inner join ""FolderRecurItem"" fr on fr.OID = tasks.OID
                        inner join ""FolderItem"" fi on fi.OID = tasks.OID
                        inner join ""SyncronizableItem"" si on si.OID = fi.OID
                        inner join ""TaskFolderFolders_Fold_207F1058"" c2f on c2f.""Items"" = fi.OID
                        inner join ""Folder"" folder on folder.OID = c2f.""Folders""
                        where folder.OID IN ({0}) and si.""GCRecord"" is null {1}
                    ",
                                    foldersInClause, cancFinWhereClause
                        );

                 FbCommand command = new FbCommand(
query,
conn);

                return command.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                return null;
            }
        }

        /// <summary>
        /// Returns all (Folders, Items) links of the tasks selected by folderIds and the status
        /// filter. As in LoadApptItems2Folders, the second join on the link table includes links to
        /// folders outside folderIds. This query does not join FolderRecurItem, so its item set can
        /// include tasks that LoadFolderTaskItems leaves out.
        /// </summary>
        internal FbDataReader LoadTaskItems2Folders(List<string> folderIds, bool loadFinishedAndCancelled)
        {
            FbConnection conn = null;
            try
            {
                string foldersInClause = this.BuildInClause(folderIds);

                conn = new FbConnection(GetUserConnectionString_UTF8());
                conn.Open();
                string cancFinWhereClause = "";
                if (!loadFinishedAndCancelled)
                {
                    cancFinWhereClause = "and (tasks.\"Cancelled\" <> '1' and tasks.\"Finished\" <> '1')";
                }
                string query = string.Format(@"
                        select 
                        distinct c2f2.""Folders"", c2f2.""Items""

                        from ""FolderTaskItem"" tasks
                        inner join ""FolderItem"" fi on fi.OID = tasks.OID
                        inner join ""SyncronizableItem"" si on si.OID = fi.OID
                        inner join ""TaskFolderFolders_Fold_207F1058"" c2f on c2f.""Items"" = fi.OID
                        inner join ""Folder"" folder on folder.OID = c2f.""Folders""
                        inner join ""TaskFolderFolders_Fold_207F1058"" c2f2 on c2f2.""Items"" = c2f.""Items""
                        where folder.OID IN ({0}) and si.""GCRecord"" is null {1} and c2f2.""Folders"" is not null and c2f2.""Items"" is not null
                    ",
                                    foldersInClause, cancFinWhereClause
                        );

                FbCommand command = new FbCommand(
query,
conn);

                return command.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                return null;
            }
        }

        /// <summary>
        /// Returns (Categories, FolderItems) pairs for the same task selection. Unlike
        /// LoadApptItems2Cats, it does not check whether the category is marked deleted. The caller
        /// owns the returned reader.
        /// </summary>
        internal FbDataReader LoadTaskItems2Cats(List<string> folderIds, bool loadFinishedAndCancelled)
        {
            FbConnection conn = null;
            try
            {
                string foldersInClause = this.BuildInClause(folderIds);

                conn = new FbConnection(GetUserConnectionString_UTF8());
                conn.Open();
                string cancFinWhereClause = "";
                if (!loadFinishedAndCancelled)
                {
                    cancFinWhereClause = "and (tasks.\"Cancelled\" <> '1' and tasks.\"Finished\" <> '1')";
                }
                string query = string.Format(@"
                        select 
                        distinct a2c.""Categories"", a2c.""FolderItems""

                        from ""FolderTaskItem"" tasks
                        inner join ""FolderItem"" fi on fi.OID = tasks.OID
                        inner join ""SyncronizableItem"" si on si.OID = fi.OID
                        inner join ""TaskFolderFolders_Fold_207F1058"" c2f on c2f.""Items"" = fi.OID
                        inner join ""Folder"" folder on folder.OID = c2f.""Folders""
                        inner join ""FolderItemFolderItems__0D3753B0"" a2c on a2c.""FolderItems"" = c2f.""Items""
                        where folder.OID IN ({0}) and si.""GCRecord"" is null {1} and a2c.""Categories"" is not null and a2c.""FolderItems"" is not null
                    ",
                                    foldersInClause, cancFinWhereClause
                        );

                FbCommand command = new FbCommand(
query,
conn);

                return command.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                return null;
            }
        }
    }
}
