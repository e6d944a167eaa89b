/*
 * Reads and writes the link rows that tie items to folders, items to categories and contacts to
 * appointments, plus reminder rows and phone number types, in a Firebird user database opened with
 * GetUserConnectionString_UTF8. The Load methods that take folder IDs build an IN list with
 * BuildInClause and splice it into the SQL. Most of them hand back an open FbDataReader whose
 * connection closes with it, while the rest read rows into Guid lists. Every write opens its own
 * connection inside Task.Factory.StartNew, logs any exception through Tracer and returns the Task.
 * Inserting and deleting a reminder touch two tables in one transaction, sharing the reminder's
 * OID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using BLL;
using BLL.DAL;
using BLL.Trace;
using FirebirdSql.Data.FirebirdClient;
using FirebirdSql.Data.Isql;
using FirebirdSql.Data.Services;


namespace DAL
{
    public partial class FirebirdServerDataLayer : DataLayer
    {
        #region internal low level queries

        /// <summary>
        /// Returns one row per note item linked to any of the given folders, with its FolderItem
        /// fields and its Created and LastModified stamps. Rows whose SyncronizableItem has
        /// GCRecord set are skipped. The caller owns the reader and must close it, which also
        /// closes the connection. A null return means the query failed and the error was traced.
        /// </summary>
        internal FbDataReader LoadFolderNoteItems(List<string> folderIds)
        {
            FbConnection cnx = null;
            try
            {
                // The IN list is built before the connection is created, so a failure in
                // BuildInClause is caught before any connection exists.
                string allFolderIds = BuildInClause(folderIds);
                cnx = new FbConnection(GetUserConnectionString_UTF8());
                cnx.Open();
                // DISTINCT collapses the duplicate rows produced when a note is linked to more
                // than one of the requested folders, since each such link yields its own joined
                // row.
                string commandText = @"
                        select distinct notes.OID, 
                        fi.""LocalOutlookEntryId"", fi.""Subject"", fi.""Description"", fi.""Label"", fi.""IsPrivate"", 
                        si.""Created"", si.""LastModified""

                        from ""FolderNoteItem"" notes
                        inner join ""FolderItem"" fi on fi.OID = notes.OID
                        inner join ""SyncronizableItem"" si on si.OID = fi.OID
                        inner join ""NoteFolderFolders_Fold_801F169E"" c2f on c2f.""Items"" = fi.OID
                        inner join ""Folder"" folder on folder.OID = c2f.""Folders""
                        where folder.OID IN (" + allFolderIds + @") and si.""GCRecord"" is null
                    ";

                FbCommand command = new FbCommand(commandText, cnx);
                // CloseConnection ties the connection's lifetime to the reader. Nothing here
                // closes cnx on success, so closing the returned reader is what releases it.
                return command.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch (Exception ex)
            {
                // Failures surface only as a null return plus a trace entry, so callers must check
                // for null before reading.
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                return null;
            }
        }

        /// <summary>
        /// Returns distinct (Categories, FolderItems) pairs for every category link of the notes in
        /// the given folders. The two IS NOT NULL filters drop half-filled link rows, so readers
        /// can parse both columns without DBNull checks.
        /// </summary>
        internal FbDataReader LoadNoteItems2Cats(List<string> folderIds)
        {
            FbConnection cnx = null;
            try
            {
                string allFolderIds = BuildInClause(folderIds);
                cnx = new FbConnection(GetUserConnectionString_UTF8());
                cnx.Open();
                // The join to FolderItemFolderItems__0D3753B0 is made on the note ID alone. As a
                // result, all categories of a matching note come back, not only ones related to
                // the requested folders.
                string commandText = @"
                    select 
                    distinct c2f2.""Categories"", c2f2.""FolderItems""

                    from ""FolderNoteItem"" notes
                    inner join ""FolderItem"" fi on fi.OID = notes.OID
                    inner join ""SyncronizableItem"" si on si.OID = fi.OID
                    inner join ""NoteFolderFolders_Fold_801F169E"" c2f on c2f.""Items"" = fi.OID
                    inner join ""Folder"" folder on folder.OID = c2f.""Folders""
                    inner join ""FolderItemFolderItems__0D3753B0"" c2f2 on c2f2.""FolderItems"" = c2f.""Items""
                    where folder.OID IN (" + allFolderIds + @") and si.""GCRecord"" is null and c2f2.""Categories"" is not null and c2f2.""FolderItems"" is not null
                    ";

                FbCommand command = new FbCommand(commandText, cnx);
                return command.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                return null;
            }
        }

        /// <summary>
        /// Returns every folder link of the notes found in the given folders, not only the links to
        /// those folders. The second alias c2f2 on the same link table does this. For example, for
        /// a note N linked to folders A and B, asking for A matches c2f on (A, N), and c2f2 then
        /// yields both (A, N) and (B, N).
        /// </summary>
        internal FbDataReader LoadNoteItems2Folders(List<string> folderIds)
        {
            FbConnection cnx = null;
            try
            {
                string allFolderIds = BuildInClause(folderIds);
                cnx = new FbConnection(GetUserConnectionString_UTF8());
                cnx.Open();
                string commandText = @"
                    select 
                    distinct c2f2.""Folders"", c2f2.""Items""

                    from ""FolderNoteItem"" notes
                    inner join ""FolderItem"" fi on fi.OID = notes.OID
                    inner join ""SyncronizableItem"" si on si.OID = fi.OID
                    inner join ""NoteFolderFolders_Fold_801F169E"" c2f on c2f.""Items"" = fi.OID
                    inner join ""Folder"" folder on folder.OID = c2f.""Folders""
                    inner join ""NoteFolderFolders_Fold_801F169E"" c2f2 on c2f2.""Items"" = c2f.""Items""
                    where folder.OID IN (" + allFolderIds + @") and si.""GCRecord"" is null and c2f2.""Folders"" is not null and c2f2.""Items"" is not null
                    ";

                FbCommand command = new FbCommand(commandText, cnx);
                return command.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                return null;
            }
        }

        /// <summary>
        /// Reads the whole contact-appointment link table, with no folder filter, into a list of
        /// tuples. Item1 holds the Appointments ID and Item2 the Contacts ID, so callers must not
        /// infer the order from the variable name. Rows with either column null are skipped, and
        /// null is returned on any error.
        /// </summary>
        internal List<Tuple<Guid, Guid>> LoadContacts2Appointments()
        {
            FbConnection cnx = null;
            FbDataReader conRdr = null;

            try
            {
                cnx = new FbConnection(GetUserConnectionString_UTF8());
                cnx.Open();
                string commandText = "select c2a.\"Appointments\", c2a.\"Contacts\" from \"FolderContactItemConta_FE4F38FC\" c2a";

                FbCommand command = new FbCommand(commandText, cnx);
                conRdr = command.ExecuteReader(CommandBehavior.CloseConnection);

                List<Tuple<Guid, Guid>> contacts2Appts = new List<Tuple<Guid, Guid>>();

                while (conRdr.Read())
                {
                    // Both columns are checked because building a Guid from a null column would
                    // throw, and through the catch that would turn the whole result into null.
                    if (conRdr["Appointments"] != DBNull.Value && conRdr["Contacts"] != DBNull.Value)
                    {
                        // Values are parsed from their string form, so the columns must hold text
                        // that Guid accepts. A single malformed value makes the method return null
                        // rather than a partial list.
                        Tuple<Guid, Guid> c2a = new Tuple<Guid, Guid>(new Guid(conRdr["Appointments"].ToString()), new Guid(conRdr["Contacts"].ToString()));
                        contacts2Appts.Add(c2a);
                    }
                }

                return contacts2Appts;
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                return null;
            }
            finally
            {
                // Closing the reader also closes cnx through CloseConnection, so the connection
                // needs no separate cleanup once the reader exists.
                if (conRdr != null && !conRdr.IsClosed)
                {
                    conRdr.Close();
                }
            }
        }

        /// <summary>
        /// Looks up the distinct folders that contain any of the given contacts, using the
        /// FolderContactItemItems_E07C250E link table. It returns a List&lt;Guid&gt; that is
        /// already fully read, so it can be enumerated after the connection is gone. Null signals a
        /// traced failure.
        /// </summary>
        internal IEnumerable<Guid> LoadContactFolderIdsForContactIds(IEnumerable<Guid> contacts)
        {
            FbConnection cnx = null;
            FbDataReader conRdr = null;

            try
            {
                cnx = new FbConnection(GetUserConnectionString_UTF8());
                cnx.Open();

                string contactIds = BuildInClause(contacts);

                string commandText = @"select DISTINCT c2f.""Folders""
                                            from ""FolderContactItemItems_E07C250E"" c2f
                                            where c2f.""Items"" in (" + contactIds + ")";

                FbCommand command = new FbCommand(commandText, cnx);
                conRdr = command.ExecuteReader(CommandBehavior.CloseConnection);

                List<Guid> folders = new List<Guid>();

                while (conRdr.Read())
                {
                    // DISTINCT already removes repeated folders, so the list gets one entry per
                    // non-null folder ID.
                    if (conRdr["Folders"] != DBNull.Value)
                    {
                        folders.Add(new Guid(conRdr["Folders"].ToString()));
                    }
                }

                return folders;
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                return null;
            }
            finally
            {
                if (conRdr != null && !conRdr.IsClosed)
                {
                    conRdr.Close();
                }
            }
        }

        /// <summary>
        /// Links a contact to an appointment by inserting one row with a fresh Guid OID and
        /// UPDATE_ORIGINATOR_ID 0. No check for an existing pair is made here, so calling it twice
        /// for the same pair attempts a second row. Errors inside the task are traced and
        /// swallowed, so the returned Task does not fault from them.
        /// </summary>
        internal Task AddContactToAppointment(FolderApptItem appt, FolderContactItem contact)
        {
            Action taskAction = () =>
            {
                FbConnection cnx = null;
                try
                {
                    cnx = new FbConnection(GetUserConnectionString_UTF8());
                    cnx.Open();
                    string commandText = @"
                        insert into ""FolderContactItemConta_FE4F38FC"" 
                        (""Appointments"", ""Contacts"", OID, UPDATE_ORIGINATOR_ID)
                        values (@Appointments, @Contacts, @OID, 0)";

                    FbCommand command = new FbCommand(commandText, cnx);
                    command.Parameters.AddWithValue("@Appointments", Convert.ToString(appt.OID));
                    command.Parameters.AddWithValue("@Contacts", Convert.ToString(contact.OID));
                    // Each link row gets its own OID, unrelated to the two IDs it joins.
                    command.Parameters.AddWithValue("@OID", Guid.NewGuid().ToString());
                    command.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                }
                finally
                {
                    // cnx stays null if the constructor threw, hence the check before Close.
                    if (cnx != null)
                    {
                        cnx.Close();
                    }
                }
            };
            Task t = Task.Factory.StartNew(taskAction);
            return t;
        }

        /// <summary>
        /// Removes the link between an appointment and a contact. Every row holding that pair is
        /// deleted, and a missing pair simply affects zero rows without error. Failures inside the
        /// task are only traced.
        /// </summary>
        internal Task DeleteContactFromAppointment(FolderApptItem appt, FolderContactItem contact)
        {
            Action taskAction = () =>
            {
                FbConnection cnx = null;
                try
                {
                    cnx = new FbConnection(GetUserConnectionString_UTF8());
                    cnx.Open();
                    string commandText = @"
                        delete from ""FolderContactItemConta_FE4F38FC"" 
                        where ""Appointments"" = @Appointments and ""Contacts"" = @Contacts";

                    FbCommand command = new FbCommand(commandText, cnx);
                    command.Parameters.AddWithValue("@Appointments", Convert.ToString(appt.OID));
                    command.Parameters.AddWithValue("@Contacts", Convert.ToString(contact.OID));
                    command.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                }
                finally
                {
                    if (cnx != null)
                    {
                        cnx.Close();
                    }
                }
            };
            Task t = Task.Factory.StartNew(taskAction);
            return t;
        }

        /// <summary>
        /// Puts an item into a folder by inserting a link row into the table returned by
        /// GetItem2FolderTableName(folder), so one method serves every folder kind that helper
        /// maps. The row gets a new OID and UPDATE_ORIGINATOR_ID 0. Despite its name, the appt
        /// parameter can be any FolderItem.
        /// </summary>
        internal Task AddItemToFolder(FolderItem appt, Folder folder)
        {
            Action taskAction = () =>
            {
                FbConnection cnx = null;
                try
                {
                    cnx = new FbConnection(GetUserConnectionString_UTF8());
                    cnx.Open();
                    // The table name is resolved inside the try, so whatever that helper throws is
                    // traced like any other error.
                    string itemFolderTable = GetItem2FolderTableName(folder);

                    // Only the table name is spliced into the text, because identifiers cannot be
                    // bound as parameters. The ID values still go through @Items, @Folders and
                    // @OID.
                    string commandText = @"
                        insert into """ + itemFolderTable + @""" 
                        (""Items"", ""Folders"", OID, UPDATE_ORIGINATOR_ID)
                        values (@Items, @Folders, @OID, 0)";

                    FbCommand command = new FbCommand(commandText, cnx);
                    command.Parameters.AddWithValue("@Items", Convert.ToString(appt.OID));
                    command.Parameters.AddWithValue("@Folders", Convert.ToString(folder.OID));
                    command.Parameters.AddWithValue("@OID", Guid.NewGuid().ToString());
                    command.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                }
                finally
                {
                    if (cnx != null)
                    {
                        cnx.Close();
                    }
                }
            };
            Task t = Task.Factory.StartNew(taskAction);
            return t;
        }

        /// <summary>
        /// Reverse of AddItemToFolder. It deletes every row in the folder's link table that joins
        /// this item and folder, using the same GetItem2FolderTableName lookup so both methods hit
        /// the same table.
        /// </summary>
        internal Task DeleteItemFromFolder(FolderItem appt, Folder folder)
        {
            Action taskAction = () =>
            {
                FbConnection cnx = null;
                try
                {
                    cnx = new FbConnection(GetUserConnectionString_UTF8());
                    cnx.Open();
                    string itemFolderTable = GetItem2FolderTableName(folder);

                    string commandText = @"
                        delete from """ + itemFolderTable + @""" 
                        where ""Items"" = @Items and ""Folders"" = @Folders";

                    FbCommand command = new FbCommand(commandText, cnx);
                    command.Parameters.AddWithValue("@Items", Convert.ToString(appt.OID));
                    command.Parameters.AddWithValue("@Folders", Convert.ToString(folder.OID));
                    command.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                }
                finally
                {
                    if (cnx != null)
                    {
                        cnx.Close();
                    }
                }
            };
            Task t = Task.Factory.StartNew(taskAction);
            return t;
        }

        /// <summary>
        /// Contact counterpart of LoadNoteItems2Cats. It returns the distinct category links of
        /// contacts in the given folders, going through FolderContactItemItems_E07C250E instead of
        /// the note link table. The reader closes its connection when closed, and null means a
        /// traced failure.
        /// </summary>
        internal FbDataReader LoadContactItems2Cats(List<string> folderIds)
        {
            FbConnection cnx = null;
            try
            {
                string allFolderIds = BuildInClause(folderIds);
                cnx = new FbConnection(GetUserConnectionString_UTF8());
                cnx.Open();
                string commandText = @"
                    select 
                    distinct c2f2.""Categories"", c2f2.""FolderItems""

                    from ""FolderContactItem"" contacts
                    inner join ""FolderItem"" fi on fi.OID = contacts.OID
                    inner join ""SyncronizableItem"" si on si.OID = fi.OID
                    inner join ""FolderContactItemItems_E07C250E"" c2f on c2f.""Items"" = fi.OID
                    inner join ""Folder"" folder on folder.OID = c2f.""Folders""
                    inner join ""FolderItemFolderItems__0D3753B0"" c2f2 on c2f2.""FolderItems"" = c2f.""Items""
                    where folder.OID IN (" + allFolderIds + @") and si.""GCRecord"" is null and c2f2.""Categories"" is not null and c2f2.""FolderItems"" is not null
                    ";

                FbCommand command = new FbCommand(commandText, cnx);
                return command.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                return null;
            }
        }

        /// <summary>
        /// Contact counterpart of LoadNoteItems2Folders. It self-joins the link table, so a contact
        /// found in one requested folder also reports its links to any other folder.
        /// </summary>
        internal FbDataReader LoadContactItems2Folders(List<string> folderIds)
        {
            FbConnection cnx = null;
            try
            {
                string allFolderIds = BuildInClause(folderIds);
                cnx = new FbConnection(GetUserConnectionString_UTF8());
                cnx.Open();
                string commandText = @"
                    select 
                    distinct c2f2.""Folders"", c2f2.""Items""

                    from ""FolderContactItem"" contacts
                    inner join ""FolderItem"" fi on fi.OID = contacts.OID
                    inner join ""SyncronizableItem"" si on si.OID = fi.OID
                    inner join ""FolderContactItemItems_E07C250E"" c2f on c2f.""Items"" = fi.OID
                    inner join ""Folder"" folder on folder.OID = c2f.""Folders""
                    inner join ""FolderContactItemItems_E07C250E"" c2f2 on c2f2.""Items"" = c2f.""Items""
                    where folder.OID IN (" + allFolderIds + @") and si.""GCRecord"" is null and c2f2.""Folders"" is not null and c2f2.""Items"" is not null
                    ";

                FbCommand command = new FbCommand(commandText, cnx);
                return command.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                return null;
            }
        }

        /// <summary>
        /// Returns the phone numbers of contacts in the given folders, one row per number with its
        /// owning Contact, type, number and main flag. Both the contact's and the number's
        /// SyncronizableItem rows must have GCRecord null.
        /// </summary>
        internal FbDataReader LoadPhoneNumbers2Contacts(List<string> folderIds)
        {
            FbConnection cnx = null;
            try
            {
                string allFolderIds = BuildInClause(folderIds);
                cnx = new FbConnection(GetUserConnectionString_UTF8());
                cnx.Open();
                string commandText = @"
                    select distinct si.""Created"", si.""LastModified"",
                    pn.""Contact"", pn.OID, pn.""IsMainNumber"", pn.""PhoneNumberType"", pn.""Number""

                    from ""FolderContactItem"" contacts
                    inner join ""FolderItem"" fi on fi.OID = contacts.OID
                    inner join ""SyncronizableItem"" si on si.OID = fi.OID
                    inner join ""FolderContactItemItems_E07C250E"" c2f on c2f.""Items"" = fi.OID
                    inner join ""Folder"" folder on folder.OID = c2f.""Folders""
                    inner join ""PhoneNumber"" pn on pn.""Contact"" = c2f.""Items""
                    inner join ""SyncronizableItem"" sipn on sipn.OID = pn.OID
                    where folder.OID IN (" + allFolderIds + @") and si.""GCRecord"" is null and sipn.""GCRecord"" is null
                    ";

                FbCommand command = new FbCommand(commandText, cnx);
                return command.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                return null;
            }
        }

        /// <summary>
        /// Tags an item with a category by inserting a row into FolderItemFolderItems__0D3753B0,
        /// the same table the category readers query. A fresh OID is generated per row, and
        /// duplicates are not checked here. Failures are traced and swallowed inside the task.
        /// </summary>
        internal Task AddCategoryToItem(FolderItem folderItem, Category cat)
        {
            Action taskAction = () =>
            {
                FbConnection cnx = null;
                try
                {
                    cnx = new FbConnection(GetUserConnectionString_UTF8());
                    cnx.Open();
                    string commandText = @"
                        insert into ""FolderItemFolderItems__0D3753B0"" 
                        (""Categories"", ""FolderItems"", OID, UPDATE_ORIGINATOR_ID)
                        values (@Categories, @FolderItems, @OID, 0)";

                    FbCommand command = new FbCommand(commandText, cnx);
                    command.Parameters.AddWithValue("@Categories", Convert.ToString(cat.OID));
                    command.Parameters.AddWithValue("@FolderItems", Convert.ToString(folderItem.OID));
                    command.Parameters.AddWithValue("@OID", Guid.NewGuid().ToString());
                    command.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                }
                finally
                {
                    if (cnx != null)
                    {
                        cnx.Close();
                    }
                }
            };
            Task t = Task.Factory.StartNew(taskAction);
            return t;
        }

        /// <summary>
        /// Removes every row tying this category to this item. Zero matching rows is not an error.
        /// </summary>
        internal Task DeleteCategoryFromItem(FolderItem folderItem, Category cat)
        {
            Action taskAction = () =>
            {
                FbConnection cnx = null;
                try
                {
                    cnx = new FbConnection(GetUserConnectionString_UTF8());
                    cnx.Open();
                    string commandText = @"
                        delete from ""FolderItemFolderItems__0D3753B0"" 
                        where ""Categories"" = @Categories and ""FolderItems"" = @FolderItems";

                    FbCommand command = new FbCommand(commandText, cnx);
                    command.Parameters.AddWithValue("@Categories", Convert.ToString(cat.OID));
                    command.Parameters.AddWithValue("@FolderItems", Convert.ToString(folderItem.OID));
                    command.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                }
                finally
                {
                    if (cnx != null)
                    {
                        cnx.Close();
                    }
                }
            };
            Task t = Task.Factory.StartNew(taskAction);
            return t;
        }

        /// <summary>
        /// Deletes a reminder from its subtype table and then from UserReminder, in one transaction
        /// so that either both deletes take effect or neither does. A UserTaskReminder maps to the
        /// UserTaskReminder table, and any other reminder is treated as an appointment reminder.
        /// </summary>
        internal Task DeleteReminder(UserReminder reminder)
        {
            Action taskAction = () =>
            {
                FbConnection cnx = null;
                FbTransaction trans = null;
                try
                {
                    cnx = new FbConnection(GetUserConnectionString_UTF8());
                    cnx.Open();
                    trans = cnx.BeginTransaction();

                    string tableName = "UserApptReminder";
                    if (reminder is UserTaskReminder)
                    {
                        tableName = "UserTaskReminder";
                    }

                    // The subtype row goes first, the reverse of InsertReminder's order, so within
                    // the transaction a subtype row is never left without its UserReminder row.
                    string commandText = @"
                        delete from """ + tableName + @""" 
                        where OID = @OID";

                    // Both commands must carry trans. A command without it would run outside the
                    // transaction and would not be undone by Rollback.
                    FbCommand command = new FbCommand(commandText, cnx, trans);
                    command.Parameters.AddWithValue("@OID", Convert.ToString(reminder.OID));
                    command.ExecuteNonQuery();

                    commandText = @"
                        delete from ""UserReminder"" 
                        where OID = @OID";

                    command = new FbCommand(commandText, cnx, trans);
                    command.Parameters.AddWithValue("@OID", Convert.ToString(reminder.OID));
                    command.ExecuteNonQuery();

                    trans.Commit();
                }
                catch (Exception ex)
                {
                    // trans is null if Open or BeginTransaction failed, in which case there is
                    // nothing to roll back.
                    if (trans != null)
                    {
                        trans.Rollback();
                    }
                    Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                }
                finally
                {
                    if (cnx != null)
                    {
                        cnx.Close();
                    }
                }
            };

            Task t = Task.Factory.StartNew(taskAction);
            return t;
        }

        /// <summary>
        /// Inserts a reminder as two rows sharing reminder.OID: a UserReminder row with user,
        /// reminder value and object type, then a subtype row holding the linked ID, both in one
        /// transaction. For a UserTaskReminder with TaskId T, the second insert targets
        /// UserTaskReminder with Task = T. For any other reminder, it targets UserApptReminder with
        /// Appt = ApptId.
        /// </summary>
        internal Task InsertReminder(UserReminder reminder)
        {
            Action taskAction = () =>
            {
                FbConnection cnx = null;
                FbTransaction trans = null;
                try
                {
                    cnx = new FbConnection(GetUserConnectionString_UTF8());
                    cnx.Open();
                    trans = cnx.BeginTransaction();

                    string tableName;
                    string refId;
                    string colName;

                    if (reminder is UserTaskReminder)
                    {
                        tableName = "UserTaskReminder";
                        refId = (reminder as UserTaskReminder).TaskId.ToString();
                        colName = "Task";
                    }
                    else
                    {
                        tableName = "UserApptReminder";
                        // A reminder that is neither subtype makes the as-cast return null, so
                        // reading ApptId throws. The catch then rolls back and traces the error,
                        // leaving no rows.
                        refId = (reminder as UserApptReminder).ApptId.ToString();
                        colName = "Appt";
                    }

                    // The ObjectType value comes from GetXPObjectType for the reminder's runtime
                    // type and is spliced in as text rather than bound.
                    string commandText = @"
                        insert into ""UserReminder"" 
                        (""UserId"", ""Reminder"", OID, UPDATE_ORIGINATOR_ID, ""ObjectType"")
                        values (@UserId, @Reminder, @OID, 0, " +
                                         GetXPObjectType(reminder.GetType()) + @")";

                    FbCommand command = new FbCommand(commandText, cnx, trans);
                    command.Parameters.AddWithValue("@UserId", Convert.ToString(reminder.UserId));
                    command.Parameters.AddWithValue("@Reminder", Convert.ToString(reminder.Reminder));
                    command.Parameters.AddWithValue("@OID", Convert.ToString(reminder.OID));
                    command.ExecuteNonQuery();

                    // The base row is written before the subtype row, so the subtype row is never
                    // written ahead of its UserReminder row.
                    commandText = @"
                        insert into """ + tableName + @""" 
                        (""" + colName + @""", OID, UPDATE_ORIGINATOR_ID)
                        values (@RefId, @OID, 0)";

                    command = new FbCommand(commandText, cnx, trans);
                    command.Parameters.AddWithValue("@RefId", refId);
                    command.Parameters.AddWithValue("@OID", Convert.ToString(reminder.OID));
                    command.ExecuteNonQuery();

                    trans.Commit();
                }
                catch (Exception ex)
                {
                    if (trans != null)
                    {
                        trans.Rollback();
                    }
                    Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                }
                finally
                {
                    if (cnx != null)
                    {
                        cnx.Close();
                    }
                }
            };
            Task t = Task.Factory.StartNew(taskAction);
            return t;
        }

        /// <summary>
        /// Changes only the Reminder value in UserReminder; the subtype row and its linked ID stay
        /// as they were. An OID with no matching row updates nothing and raises no error.
        /// </summary>
        internal Task UpdateReminder(UserReminder reminder)
        {
            Action taskAction = () =>
            {
                FbConnection cnx = null;
                FbTransaction trans = null;
                try
                {
                    cnx = new FbConnection(GetUserConnectionString_UTF8());
                    cnx.Open();
                    trans = cnx.BeginTransaction();

                    string commandText = @"
                                                update ""UserReminder""
                                                set ""Reminder"" = @Reminder
                                                where OID = @OID";

                    FbCommand command = new FbCommand(commandText, cnx, trans);
                    command.Parameters.AddWithValue("@Reminder", Convert.ToString(reminder.Reminder));
                    command.Parameters.AddWithValue("@OID", Convert.ToString(reminder.OID));
                    command.ExecuteNonQuery();

                    trans.Commit();
                }
                catch (Exception ex)
                {
                    if (trans != null)
                    {
                        trans.Rollback();
                    }
                    Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                }
                finally
                {
                    if (cnx != null)
                    {
                        cnx.Close();
                    }
                }
            };
            Task t = Task.Factory.StartNew(taskAction);
            return t;
        }

        /// <summary>
        /// Runs the SQL script in SQL_RES.INSERT_NUMTYPES against the user database as a batch on
        /// one connection. Errors from parsing or execution are traced and swallowed inside the
        /// task.
        /// </summary>
        internal Task InsertPhoneNumberTypes()
        {
            Action taskAction = () =>
            {
                FbConnection cnx = null;
                try
                {
                    cnx = new FbConnection(GetUserConnectionString_UTF8());
                    cnx.Open();

                    //we read the build sql script first
                    FbScript orginalScript = new FbScript(SQL_RES.INSERT_NUMTYPES);
                    // Parse must run before AppendSqlStatements, since it splits the script text
                    // into the separate statements that the batch then executes one after another.
                    orginalScript.Parse();

                    //then we execute it
                    FbBatchExecution fbe = new FbBatchExecution(cnx);

                    fbe.AppendSqlStatements(orginalScript);

                    fbe.Execute();
                }
                catch (Exception ex)
                {
                    Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                }
                finally
                {
                    if (cnx != null)
                    {
                        cnx.Close();
                    }
                }
            };
            Task t = Task.Factory.StartNew(taskAction);
            return t;
        }

        #endregion
    }
}
