/*
 * Writes contacts, notes, folders and folder rights into a Firebird database that stores each
 * object across several tables sharing one OID, plus helpers that count or mark a folder's items.
 * Each writer reads the current rows for that OID into DataSets through GetDataSet, reuses or adds
 * one row per table with GetOrCreateSingleRow, copies the object's fields into the rows, and
 * passes every DataSet to SaveDataSet inside one transaction that is committed only after all
 * saves succeed. The table shared by every object, SyncronizableItem, is saved first, followed by
 * the more specific tables. Most writers run on a background task and send any exception to the
 * tracer without rethrowing it, so the returned task completes normally even when nothing was
 * written. Net2DB and Net2DB_Gender convert .NET values into the forms the columns store, and the
 * GetXxxTableName helpers map object types to table names.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using BLL;
using static BLL.App;
using System.Security.Cryptography;
using BLL.Trace;
using FirebirdSql.Data.FirebirdClient;

namespace DAL
{
    /// <summary>
    /// Db-Firebird-specific Methods Access Class
    /// </summary>
    public partial class FirebirdServerDataLayer : DataLayer  
    {
        /// <summary>
        /// Upserts one contact across SyncronizableItem, FolderItem and FolderContactItem on a
        /// background task. Reading and saving both run inside the same transaction on one
        /// connection. The returned task only signals that the attempt ended; a failure is traced,
        /// not rethrown.
        /// </summary>
        internal Task InsertOrUpdateContact(FolderContactItem contact)
        {
            // Task.Factory.StartNew runs the lambda on the default scheduler, and the caller gets
            // that task back without it being awaited here.
            Task task = Task.Factory.StartNew(() =>
            {
                try
                {
                    using (FbConnection conn = new FbConnection(GetUserConnectionString_UTF8()))
                    {
                        conn.Open();
                        using (FbTransaction trans = conn.BeginTransaction())
                        {
                            // retrieve table schemas
                            DataSet dsSynctable = GetDataSet("SyncronizableItem", "OID = @oid", trans, conn, Convert.ToString(contact.OID));
                            // Each query matches on the contact's OID. An empty table means the
                            // contact is new and a row will be added. If GetDataSet fails it
                            // returns null, and the Tables access below throws into the outer
                            // catch.
                            DataSet dsFolderitem = GetDataSet("FolderItem", "OID = @oid", trans, conn, Convert.ToString(contact.OID));
                            DataSet dsFolderContact = GetDataSet("FolderContactItem", "OID = @oid", trans, conn, Convert.ToString(contact.OID));

                            // An existing row comes back unchanged, while a new row comes back
                            // with RowState Added. That state is the only signal used to decide
                            // whether the insert-only columns get filled.
                            DataRow rowSynctable = GetOrCreateSingleRow(dsSynctable.Tables[0]);
                            if (rowSynctable.RowState == DataRowState.Added)
                            {
                                rowSynctable["OID"] = contact.OID;
                                rowSynctable["Created"] = contact.Created;
                                // ObjectType, Created and the lock field are written only when the
                                // row is first inserted; an update leaves the stored values as
                                // they are.
                                rowSynctable["ObjectType"] = 14;
                                rowSynctable["UPDATE_ORIGINATOR_ID"] = 0;
                                rowSynctable["OptimisticLockField"] = 1;
                            }
                            // LastModified is refreshed on both insert and update.
                            rowSynctable["LastModified"] = contact.LastModified;
                            
                            DataRow rowFolderitem = GetOrCreateSingleRow(dsFolderitem.Tables[0]);
                            if (rowFolderitem.RowState == DataRowState.Added)
                            {
                                rowFolderitem["OID"] = contact.OID;
                                rowFolderitem["UPDATE_ORIGINATOR_ID"] = 0;
                            }
                            rowFolderitem["LocalOutlookEntryId"] = contact.LocalOutlookEntryId;
                            rowFolderitem["Subject"] = contact.Subject;
                            rowFolderitem["Description"] = contact.Description;
                            rowFolderitem["Label"] = contact.Label;
                            // Net2DB stores the flag as the character '1' or '0', not as a number
                            // or boolean.
                            rowFolderitem["IsPrivate"] = Net2DB(contact.IsPrivate);

                            DataRow rowFolderContact = GetOrCreateSingleRow(dsFolderContact.Tables[0]);
                            if (rowFolderContact.RowState == DataRowState.Added)
                            {
                                rowFolderContact["OID"] = contact.OID;
                                rowFolderContact["UPDATE_ORIGINATOR_ID"] = 0;
                            }

                            rowFolderContact["Anniversary"] = contact.Anniversary;
                            rowFolderContact["AssistantName"] = contact.AssistantName;
                            rowFolderContact["Birthday"] = contact.Birthday;
                            rowFolderContact["BusinessAddressCity"] = contact.BusinessAddressCity;
                            rowFolderContact["BusinessAddressCountry"] = contact.BusinessAddressCountry;
                            rowFolderContact["BusinessAddressPostalCode"] = contact.BusinessAddressPostalCode;
                            rowFolderContact["BusinessAddressPostOfficeBox"] = contact.BusinessAddressPostOfficeBox;
                            rowFolderContact["BusinessAddressState"] = contact.BusinessAddressState;
                            rowFolderContact["BusinessAddressStreet"] = contact.BusinessAddressStreet;
                            rowFolderContact["Children"] = contact.Children;
                            rowFolderContact["CompanyName"] = contact.CompanyName;
                            rowFolderContact["CustomerID"] = contact.CustomerID;
                            rowFolderContact["Department"] = contact.Department;
                            rowFolderContact["Email1Address"] = contact.Email1Address;
                            rowFolderContact["Email2Address"] = contact.Email2Address;
                            rowFolderContact["Email3Address"] = contact.Email3Address;
                            rowFolderContact["FacebookId"] = contact.FacebookId;
                            rowFolderContact["Firstname"] = contact.Firstname;
                            // Unknown or unlisted genders become DBNull, so the column is left
                            // empty rather than given a code.
                            rowFolderContact["Gender"] = Net2DB_Gender(contact.Gender);
                            rowFolderContact["Hobby"] = contact.Hobby;
                            rowFolderContact["HomeAddressCity"] = contact.HomeAddressCity;
                            rowFolderContact["HomeAddressCountry"] = contact.HomeAddressCountry;
                            rowFolderContact["HomeAddressPostalCode"] = contact.HomeAddressPostalCode;
                            rowFolderContact["HomeAddressPostOfficeBox"] = contact.HomeAddressPostOfficeBox;
                            rowFolderContact["HomeAddressState"] = contact.HomeAddressState;
                            rowFolderContact["HomeAddressStreet"] = contact.HomeAddressStreet;
                            rowFolderContact["JobTitle"] = contact.JobTitle;
                            rowFolderContact["Language"] = contact.Language;
                            rowFolderContact["Lastname"] = contact.Lastname;
                            rowFolderContact["LinkedinId"] = contact.LinkedinId;
                            rowFolderContact["Middlename"] = contact.Middlename;
                            rowFolderContact["OfficeLocation"] = contact.OfficeLocation;
                            rowFolderContact["OtherAddressCity"] = contact.OtherAddressCity;
                            rowFolderContact["OtherAddressCountry"] = contact.OtherAddressCountry;
                            rowFolderContact["OtherAddressPostalCode"] = contact.OtherAddressPostalCode;
                            rowFolderContact["OtherAddressPostOfficeBox"] = contact.OtherAddressPostOfficeBox;
                            rowFolderContact["OtherAddressState"] = contact.OtherAddressState;
                            rowFolderContact["OtherAddressStreet"] = contact.OtherAddressStreet;
                            // When the caller asked for the picture, the row gets the caller's
                            // bytes. Otherwise the value depends on whether the row is new or
                            // already stored.
                            if (contact.pictureRequested)
                                rowFolderContact["Picture"] = contact.PictureByteArray;
                            else
                            {
                                // For a stored contact, the column is filled again from a separate
                                // DBLookup of the current Picture value. A newly added row skips
                                // this, so a new contact saved without a requested picture keeps
                                // Picture empty.
                                if (rowFolderContact.RowState == DataRowState.Modified)
                                    rowFolderContact["Picture"] = DBLookup("\"FolderContactItem\"", "\"Picture\"",
                                    "OID = '" + contact.OID + "'");
                            }

                            rowFolderContact["Salutation"] = contact.Salutation;
                            rowFolderContact["Spouse"] = contact.Spouse;
                            rowFolderContact["Suffix"] = contact.Suffix;
                            rowFolderContact["Title"] = contact.Title;
                            rowFolderContact["TwitterId"] = contact.TwitterId;
                            rowFolderContact["WebPage"] = contact.WebPage;

                            // save tables
                            SaveDataSet(dsSynctable, conn, trans);
                            // The order matches the other writers: the SyncronizableItem row goes
                            // first, then FolderItem, then the contact-specific table.
                            SaveDataSet(dsFolderitem, conn, trans);
                            SaveDataSet(dsFolderContact, conn, trans);

                            trans.Commit();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Every failure, from a bad OID to a failed save, ends here. Because Commit
                    // was never reached, disposing the transaction leaves none of the three tables
                    // changed.
                    Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                }
            });

            return task;
        }

        /// <summary>
        /// Returns the enum's underlying integer unchanged; the enum's numeric values are the
        /// stored codes.
        /// </summary>
        public static int Net2DB_PhoneNumberType(PhoneNumerTypes type)
        {
            return (int)type;
        }

        /// <summary>
        /// Maps MALE to 1 and FEMALE to 2. UNKNOWN, and any value outside the listed cases, becomes
        /// DBNull.Value, so the result is boxed as object.
        /// </summary>
        public static object Net2DB_Gender(FolderContactItem.Genders gender)
        {
            switch (gender)
            {
                case FolderContactItem.Genders.UNKNOWN:
                    return DBNull.Value;
                case FolderContactItem.Genders.MALE:
                    return 1;
                case FolderContactItem.Genders.FEMALE:
                    return 2;
                default:
                    return DBNull.Value; ;
            }
        }

        /// <summary>
        /// Same upsert pattern as InsertOrUpdateContact, but it writes to FolderNoteItem. Only the
        /// two desired-id strings are stored on the note row; this method creates no folder or
        /// category link rows.
        /// </summary>
        internal Task InsertOrUpdateNote(FolderNoteItem note)
        {
            Task task = Task.Factory.StartNew(() =>
            {
                try
                {
                    using (FbConnection conn = new FbConnection(GetUserConnectionString_UTF8()))
                    {
                        conn.Open();
                        using (FbTransaction trans = conn.BeginTransaction())
                        {
                            // retrieve table schemas
                            DataSet dsSynctable = GetDataSet("SyncronizableItem", "OID = @oid", trans, conn, Convert.ToString(note.OID));
                            DataSet dsFolderitem = GetDataSet("FolderItem", "OID = @oid", trans, conn, Convert.ToString(note.OID));
                            DataSet dsFolderNote = GetDataSet("FolderNoteItem", "OID = @oid", trans, conn, Convert.ToString(note.OID)); 

                            DataRow rowSynctable = GetOrCreateSingleRow(dsSynctable.Tables[0]);
                            if (rowSynctable.RowState == DataRowState.Added)
                            {
                                rowSynctable["OID"] = note.OID;
                                rowSynctable["Created"] = note.Created;
                                // The object type code for notes is written only on insert, as
                                // with contacts, and the lock field starts at 1.
                                rowSynctable["ObjectType"] = 20;
                                rowSynctable["OptimisticLockField"] = 1;
                                rowSynctable["UPDATE_ORIGINATOR_ID"] = 0;
                            }
                            rowSynctable["LastModified"] = note.LastModified;

                            DataRow rowFolderitem = GetOrCreateSingleRow(dsFolderitem.Tables[0]);
                            if (rowFolderitem.RowState == DataRowState.Added)
                            {
                                rowFolderitem["OID"] = note.OID;
                                rowFolderitem["UPDATE_ORIGINATOR_ID"] = 0;
                            }
                            rowFolderitem["LocalOutlookEntryId"] = note.LocalOutlookEntryId;
                            rowFolderitem["Subject"] = note.Subject;
                            rowFolderitem["Description"] = note.Description;
                            rowFolderitem["Label"] = note.Label;
                            // Unlike InsertNotes, this path also writes LocalOutlookEntryId, Label
                            // and IsPrivate on the FolderItem row.
                            rowFolderitem["IsPrivate"] = Net2DB(note.IsPrivate);

                            DataRow rowFolderNote = GetOrCreateSingleRow(dsFolderNote.Tables[0]);
                            if (rowFolderNote.RowState == DataRowState.Added)
                            {
                                rowFolderNote["OID"] = note.OID;
                                rowFolderNote["UPDATE_ORIGINATOR_ID"] = 0;
                            }
                            // The strings are stored as given, as semicolon-separated id lists;
                            // they are not parsed or checked here.
                            rowFolderNote["DesiredFolderIds"] = note.DesiredFolderIds;
                            rowFolderNote["DesiredCatIds"] = note.DesiredCatIds;
                           
                            // save tables
                            SaveDataSet(dsSynctable, conn, trans);
                            SaveDataSet(dsFolderitem, conn, trans);
                            SaveDataSet(dsFolderNote, conn, trans); 

                            trans.Commit();
                        }
                    }
                }
                catch (Exception ex)
                {
                    Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                }
            });

            return task;
        }

        /// <summary>
        /// Inserts a batch of new notes in one transaction, together with their folder and category
        /// link rows. It never updates existing rows, so a note whose OID already exists makes the
        /// insert fail and the whole batch is rolled back. A note without any folder id aborts the
        /// whole batch.
        /// </summary>
        internal Task InsertNotes(IEnumerable<FolderNoteItem> notes)
        {
            Task task = Task.Factory.StartNew(() =>
            {
                try
                {
                    using (FbConnection conn = new FbConnection(GetUserConnectionString_UTF8()))
                    {
                        conn.Open();
                        using (FbTransaction trans = conn.BeginTransaction())
                        {
                            // retrieve table schemas
                            DataSet dsSynctable = GetDataSet("SyncronizableItem", "OID IS NULL", trans, conn);
                            // The "OID IS NULL" filter returns no rows. That gives empty tables
                            // that still carry each table's columns, ready for NewRow.
                            DataSet dsFolderitem = GetDataSet("FolderItem", "OID IS NULL", trans, conn);
                            DataSet dsFolderNote = GetDataSet("FolderNoteItem", "OID IS NULL", trans, conn);
                            DataSet dsNoteToFolders = GetDataSet("NoteFolderFolders_Fold_801F169E", "OID IS NULL", trans, conn);
                            DataSet dsNoteToCats = GetDataSet("FolderItemFolderItems__0D3753B0", "OID IS NULL", trans, conn);

                            foreach (FolderNoteItem note in notes)
                            {
                                // The lists are split on ";" with empty entries dropped, so
                                // "a;;b;" yields two ids and an empty string yields none.
                                string[] desiredFolderids = note.DesiredFolderIds.Split(new string[]{";"}, StringSplitOptions.RemoveEmptyEntries);
                                string[] desiredCatids = note.DesiredCatIds.Split(new string[]{";"}, StringSplitOptions.RemoveEmptyEntries);
                                // This exception leaves the loop before anything is saved. The
                                // outer catch traces it, so no note from this batch is written,
                                // including notes processed earlier in the loop.
                                if (desiredFolderids.Length == 0)
                                    throw new Exception("Saving note without folder assignment is not supported.");

                                // Rows here are always added new, with no lookup, and LastModified
                                // and the lock field are set together with the insert-only
                                // columns.
                                DataRow rowSynctable = dsSynctable.Tables[0].NewRow();
                                rowSynctable["OID"] = note.OID;
                                rowSynctable["Created"] = note.Created;
                                rowSynctable["LastModified"] = note.LastModified;
                                rowSynctable["OptimisticLockField"] = 1;
                                rowSynctable["ObjectType"] = 20;
                                rowSynctable["UPDATE_ORIGINATOR_ID"] = 0;
                                dsSynctable.Tables[0].Rows.Add(rowSynctable);
                                
                                // Only Subject and Description are copied to FolderItem here.
                                // LocalOutlookEntryId, Label and IsPrivate are left at their
                                // column defaults.
                                DataRow rowFolderitem = dsFolderitem.Tables[0].NewRow();
                                rowFolderitem["OID"] = note.OID;
                                rowFolderitem["UPDATE_ORIGINATOR_ID"] = 0;
                                rowFolderitem["Subject"] = note.Subject;
                                rowFolderitem["Description"] = note.Description;
                                dsFolderitem.Tables[0].Rows.Add(rowFolderitem);

                                DataRow rowFolderNote = dsFolderNote.Tables[0].NewRow();
                                rowFolderNote["OID"] = note.OID;
                                rowFolderNote["UPDATE_ORIGINATOR_ID"] = 0;
                                rowFolderNote["DesiredFolderIds"] = note.DesiredFolderIds;
                                rowFolderNote["DesiredCatIds"] = note.DesiredCatIds;
                                dsFolderNote.Tables[0].Rows.Add(rowFolderNote);

                                // One link row is added per folder id. For example,
                                // DesiredFolderIds "X;Y" produces two rows, each with its own new
                                // OID, both pointing Items at this note.
                                foreach (string folderid in desiredFolderids)
                                {
                                    // new Guid throws a FormatException for text that is not a
                                    // GUID, which abandons the whole batch in the same way as a
                                    // missing folder.
                                    Guid folderGUID = new Guid(folderid);
                                    DataRow rowNoteToFolder = dsNoteToFolders.Tables[0].NewRow();
                                    // Link rows get their own freshly generated OID. The note's
                                    // OID goes into Items, and the folder's OID goes into Folders.
                                    rowNoteToFolder["OID"] = Guid.NewGuid();
                                    rowNoteToFolder["Folders"] = folderGUID;
                                    rowNoteToFolder["Items"] = note.OID;
                                    rowNoteToFolder["OptimisticLockField"] = 1;
                                    rowNoteToFolder["UPDATE_ORIGINATOR_ID"] = 0;
                                    
                                    dsNoteToFolders.Tables[0].Rows.Add(rowNoteToFolder);
                                }

                                // Category links follow the same pattern, using the Categories and
                                // FolderItems columns. No category ids simply means no rows are
                                // added.
                                foreach (string catid in desiredCatids)
                                {
                                    Guid catGUID = new Guid(catid);
                                    DataRow rowNoteToCat = dsNoteToCats.Tables[0].NewRow();
                                    rowNoteToCat["OID"] = Guid.NewGuid();
                                    rowNoteToCat["Categories"] = catGUID;
                                    rowNoteToCat["FolderItems"] = note.OID;
                                    rowNoteToCat["OptimisticLockField"] = 1;
                                    rowNoteToCat["UPDATE_ORIGINATOR_ID"] = 0;
                                    
                                    dsNoteToCats.Tables[0].Rows.Add(rowNoteToCat);
                                }
                            }

                            // save tables
                            SaveDataSet(dsSynctable, conn, trans);
                            // The base and note tables are saved before the two link tables that
                            // refer to the note's OID.
                            SaveDataSet(dsFolderitem, conn, trans);
                            SaveDataSet(dsFolderNote, conn, trans);
                            SaveDataSet(dsNoteToFolders, conn, trans);
                            SaveDataSet(dsNoteToCats, conn, trans);

                            // Commit happens only after all five saves succeed, so the batch is
                            // stored all or nothing.
                            trans.Commit();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A missing folder, a bad GUID or a database error all end here without
                    // rethrowing.
                    Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                }
            });

            return task;
        }

        /// <summary>
        /// Returns a boxed char, '1' for true and '0' for false; the flag columns hold these
        /// characters.
        /// </summary>
        private object Net2DB(bool value)
        {
            return value ? '1' : '0';
        }

        /// <summary>
        /// Writes every added, modified or deleted row of the DataSet's first table back to the
        /// database table of the same name. The adapter's select uses "OID IS NULL" and never
        /// fetches rows; FbCommandBuilder needs it only to learn the columns from which it builds
        /// the INSERT, UPDATE and DELETE statements. The table name must already match the database
        /// table, which GetDataSet ensures.
        /// </summary>
        private void SaveDataSet(DataSet ds, FbConnection conn, FbTransaction trans = null)
        {
            // Makes the DataSet's string comparisons case-sensitive before the update runs.
            ds.CaseSensitive = true;
            // The first table's name is both the SQL table name and the source table passed to
            // Update, so a DataSet holding several tables only saves the first.
            string tablename = ds.Tables[0].TableName;
            string sql = "SELECT * FROM \"" + tablename + "\" WHERE OID IS NULL";
            using (FbDataAdapter da = new FbDataAdapter(sql, conn))
            {
                // Without a transaction, each generated command runs on the connection on its own.
                if(trans != null)
                    da.SelectCommand.Transaction = trans;
                using (FbCommandBuilder cb = new FbCommandBuilder(da))
                {
                    // A command is generated and enlisted in the transaction only when rows of
                    // that state exist. For example, a brand-new contact has only Added rows, so
                    // only the INSERT command is built.
                    if (trans != null && ds.HasChanges(System.Data.DataRowState.Added))
                        cb.GetInsertCommand().Transaction = trans;
                    if (trans != null && ds.HasChanges(System.Data.DataRowState.Deleted))
                        cb.GetDeleteCommand().Transaction = trans;
                    if (trans != null && ds.HasChanges(System.Data.DataRowState.Modified))
                        cb.GetUpdateCommand().Transaction = trans;
                    // Update sends one statement per changed row and then accepts the changes,
                    // which resets the row states.
                    da.Update(ds, tablename);
                }
            }
        }

        private DataSet GetDataSet(string tableName, string where, FbTransaction trans, FbConnection conn, string oid = null)
        {
            try
            {
                // The table name is quoted, which keeps its exact case in Firebird. The where text
                // is inserted as written, so callers pass only fixed clauses and supply the OID
                // through the parameter.
                string sql = String.Format("SELECT * FROM \"{0}\" WHERE {1}", tableName, where);
                using (FbDataAdapter da = new FbDataAdapter(sql, conn))
                {
                    FbCommandBuilder cb = new FbCommandBuilder(da);
                    if (trans != null)
                        da.SelectCommand.Transaction = trans;
                    // A null oid is sent as an empty string, which matches no row and so yields an
                    // empty table, as for a new object.
                    if (where.Contains("@oid"))
                        da.SelectCommand.Parameters.AddWithValue("@oid", oid ?? string.Empty);
                    DataSet ds = new DataSet();
                    da.Fill(ds);
                    // Fill names the table "Table" by default; renaming it lets SaveDataSet
                    // address the real table.
                    ds.Tables[0].TableName = tableName;
                    return ds;
                }
            }
            catch (Exception)
            {
                // Callers index the result directly, so a null here becomes an exception in the
                // calling method and is traced there.
                return null;
            }
        }

        /// <summary>
        /// Chooses the folder-type-specific table from the FolderType property rather than from the
        /// runtime class, so the two can disagree.
        /// </summary>
        private String GetFolderTableName(Folder folder)
        {
            switch (folder.FolderType)
            {
                // General folders, and any unlisted type, have no detail table;
                // InsertOrUpdateFolder then skips the third table.
                case FolderTypes.General:
                    return null;
                case FolderTypes.AppointmentFolder:
                    return "ApptFolder";
                case FolderTypes.TaskFolder:
                    return "TaskFolder";
                case FolderTypes.NoteFolder:
                    return "NoteFolder";
                case FolderTypes.ContactFolder:
                    return "ContactFolder";
                default:
                    return null;
            }
        }

        /// <summary>
        /// Returns the first row of a table loaded for a single OID, or adds a new one when the
        /// table is empty. The new row's Added state is how callers tell an insert from an update.
        /// Rows after the first are ignored.
        /// </summary>
        private DataRow GetOrCreateSingleRow(DataTable table)
        {
            // An existing row comes back in whatever state it was loaded in, normally Unchanged.
            if (table.Rows.Count > 0)
                return table.Rows[0];
            DataRow rowSynctable = table.NewRow();
            // The column is set only if the table has it, since some detail tables, such as
            // UserRight, are never given this column by their callers.
            if (table.Columns.Contains("UPDATE_ORIGINATOR_ID"))
                rowSynctable["UPDATE_ORIGINATOR_ID"] = 0;
            table.Rows.Add(rowSynctable);
            return rowSynctable;
        }

        /// <summary>
        /// Upserts a folder into SyncronizableItem, Folder and, for typed folders, a detail table.
        /// It differs from the item writers in two ways: the reads run outside any transaction, and
        /// a transaction is opened only around the saves. The detail row only ever receives its
        /// OID.
        /// </summary>
        internal Task InsertOrUpdateFolder(Folder folder)
        {
            Task task = Task.Factory.StartNew(() =>
            {
                try
                {
                    using (FbConnection conn = new FbConnection(GetUserConnectionString_UTF8()))
                    {
                        // GetXPObjectType throws for a folder class it does not list, which aborts
                        // the save before any table is read.
                        conn.Open();

                        // retrieve folder's XPObjectType
                        int objecttype = GetXPObjectType(folder.GetType());

                        // retrieve table schemas
                        DataSet dsSynctable = GetDataSet("SyncronizableItem", "OID = @oid", null, conn, folder.OidString);
                        // These reads pass a null transaction, so they run on the connection
                        // without any transaction of their own.
                        DataSet dsFolder = GetDataSet("Folder", "OID = @oid", null, conn, folder.OidString);
                        DataSet dsFolderDetail = null;

                        // The detail table comes from FolderType, while the object type code comes
                        // from the runtime class.
                        String folderTableName = GetFolderTableName(folder);
                        if (folderTableName != null)
                            dsFolderDetail = GetDataSet(folderTableName, "OID = @oid", null, conn, folder.OidString);

                        DataRow rowSynctable = GetOrCreateSingleRow(dsSynctable.Tables[0]);
                        if (rowSynctable.RowState == DataRowState.Added)
                        {
                            rowSynctable["OID"] = folder.OID.ToString();
                            rowSynctable["Created"] = folder.Created;
                            rowSynctable["ObjectType"] = objecttype;
                            rowSynctable["UPDATE_ORIGINATOR_ID"] = 0;
                        }
                        // LastModified and OptimisticLockField are written on both insert and
                        // update. This sets the lock field back to 1 on every save, where the item
                        // writers set it only on insert.
                        rowSynctable["LastModified"] = folder.LastModified;
                        rowSynctable["OptimisticLockField"] = 1;

                        DataRow rowFolder = GetOrCreateSingleRow(dsFolder.Tables[0]);
                        if (rowFolder.RowState == DataRowState.Added)
                        {
                            rowFolder["OID"] = folder.OID.ToString();
                            rowFolder["UPDATE_ORIGINATOR_ID"] = 0;
                        }
                        // The owner and parent are stored twice, in Owner/Parent and in
                        // DesiredOwnerId/DesiredParentId, both as the referenced OID's string, or
                        // null when absent.
                        rowFolder["Owner"] = folder.Owner != null ? folder.Owner.OID.ToString() : null;
                        rowFolder["IsDefaultFolder"] = Net2DB(folder.IsDefaultFolder);
                        rowFolder["Name"] = folder.Name;
                        rowFolder["ColorOle"] = folder.ColorOle;
                        // When no picture was requested, the row keeps the stored picture it was
                        // read with, so the save writes it back unchanged.
                        if (folder.pictureRequested)
                            rowFolder["Picture"] = folder.PictureByteArray;
                        // A root folder with no Parent gets null in both Parent and
                        // DesiredParentId.
                        rowFolder["Parent"] = folder.Parent != null ? folder.Parent.OID.ToString() : null;
                        rowFolder["ORDERCOL"] = folder.ORDERCOL;
                        rowFolder["DesiredParentId"] = folder.Parent != null ? folder.Parent.OID.ToString() : null;
                        rowFolder["DesiredOwnerId"] = folder.Owner != null ? folder.Owner.OID.ToString() : null;
                        rowFolder["AllUsersCanCreate"] = Net2DB(folder.AllUsersCanCreate);
                        rowFolder["AllUsersCanRead"] = Net2DB(folder.AllUsersCanRead);
                        rowFolder["AllUsersCanRemove"] = Net2DB(folder.AllUsersCanRemove);
                        rowFolder["AllUsersCanWrite"] = Net2DB(folder.AllUsersCanWrite);
                        

                        // The detail row exists only so that the folder's OID appears in its typed
                        // table; no other column is set here.
                        if (folderTableName != null)
                        {
                            DataRow rowFolderDetail = GetOrCreateSingleRow(dsFolderDetail.Tables[0]);
                            if (rowFolderDetail.RowState == DataRowState.Added)
                            {
                                rowFolderDetail["OID"] = folder.OID.ToString();
                            }
                        }

                        // Saving starts only after every row has been prepared, so a failure while
                        // copying fields leaves the database untouched.
                        using (FbTransaction trans = conn.BeginTransaction())
                        {
                            // save tables
                            SaveDataSet(dsSynctable, conn, trans);
                            SaveDataSet(dsFolder, conn, trans);
                            if (folderTableName != null)
                                SaveDataSet(dsFolderDetail, conn, trans);

                            trans.Commit();
                        }
                    }
                }
                catch (Exception ex)
                {
                    Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                }
            });

            return task;
        }

        /// <summary>
        /// Counts a folder's items synchronously, on the calling thread, using the folder type's
        /// item-to-folder link table. Only items whose SyncronizableItem row has GCRecord IS NULL
        /// are counted. Folder types without a link table report 0.
        /// </summary>
        internal int GetItemCountForFolder(Folder folder)
        {
            String nmToF6 = GetItem2FolderTableName(folder);
            // A base Folder or any unlisted class has no link table, so 0 is returned without
            // opening a connection.
            if (nmToF6 == null)
                return 0;

            using (FbConnection conn = new FbConnection(GetUserConnectionString_UTF8()))
            {
                conn.Open();
                // The count covers link rows joined to their item. For example, three links to
                // this folder, one of whose items has GCRecord set, give 2.
                string sql = String.Format(@"
                    select count(1) 
                    from ""{0}"" I2F
                    inner join ""SyncronizableItem"" SI ON SI.OID = I2F.""Items""
                    where SI.""GCRecord"" IS NULL
                    and I2F.""Folders"" = @folderId
                ", nmToF6);
                // The folder id is bound as a parameter; the table name itself comes only from the
                // fixed mapping in GetItem2FolderTableName.
                FbCommand cmd = new FbCommand(sql, conn);
                cmd.Parameters.AddWithValue("@folderId", folder.OidString ?? string.Empty);
                object result = cmd.ExecuteScalar();
                // The scalar comes back as a provider-specific boxed type, and DB2Net_Int turns it
                // into an int.
                return ObjectFactory.DB2Net_Int(result);
            }
        }

        /// <summary>
        /// Maps a class to its object type code by exact type comparison, so a subclass of a listed
        /// type does not match. An unlisted type throws.
        /// </summary>
        private int GetXPObjectType(Type type)
        {
            // The listed codes are written into SyncronizableItem.ObjectType when the folder row
            // is first inserted.
            if (type == typeof(Folder))
                return 2;
            if (type == typeof(ApptFolder))
                return 3;
            if (type == typeof(TaskFolder))
                return 4;
            if (type == typeof(ContactFolder))
                return 6;
            if (type == typeof(NoteFolder))
                return 5;
            if (type == typeof(UserApptReminder))
                return 15;
            if (type == typeof(UserTaskReminder))
                return 18;
            // In InsertOrUpdateFolder this exception is caught and traced, so an unmapped folder
            // class is never saved.
            throw new Exception("No object type defined.");
        }

        /// <summary>
        /// Upserts a user's rights on a folder across SyncronizableItem, FolderRight and UserRight.
        /// As with folders, reading happens outside a transaction, and only the three saves run
        /// together in one.
        /// </summary>
        internal Task InsertOrUpdateUserRight(UserRight ur)
        {
            Task task = Task.Factory.StartNew(() =>
            {
                try
                {
                    using (FbConnection conn = new FbConnection(GetUserConnectionString_UTF8()))
                    {
                        conn.Open();

                        // retrieve table schemas
                        DataSet dsSynctable = GetDataSet("SyncronizableItem", "OID = @oid", null, conn, ur.OidString);
                        // FolderRight holds the rights common to users and groups, and UserRight
                        // adds the user reference under the same OID.
                        DataSet dsFolderRight = GetDataSet("FolderRight", "OID = @oid", null, conn, ur.OidString);
                        DataSet dsUserRight = GetDataSet("UserRight", "OID = @oid", null, conn, ur.OidString);

                        DataRow rowSynctable = GetOrCreateSingleRow(dsSynctable.Tables[0]);
                        if (rowSynctable.RowState == DataRowState.Added)
                        {
                            rowSynctable["OID"] = ur.OID.ToString();
                            rowSynctable["Created"] = ur.Created;
                            rowSynctable["ObjectType"] = 11;
                            rowSynctable["UPDATE_ORIGINATOR_ID"] = 0;
                        }
                        rowSynctable["LastModified"] = ur.LastModified;
                        // OptimisticLockField is set back to 1 on every save, as in
                        // InsertOrUpdateFolder.
                        rowSynctable["OptimisticLockField"] = 1;

                        DataRow rowFolderRight = GetOrCreateSingleRow(dsFolderRight.Tables[0]);
                        if (rowFolderRight.RowState == DataRowState.Added)
                        {
                            rowFolderRight["OID"] = ur.OID.ToString();
                            rowFolderRight["UPDATE_ORIGINATOR_ID"] = 0;
                        }
                        // A null Folder stores null in both folder columns, while the four rights
                        // flags are always written as '1' or '0'.
                        rowFolderRight["Folder"] = ur.Folder != null ? ur.Folder.OID.ToString() : null;
                        rowFolderRight["DesiredFolderId"] = ur.Folder != null ? ur.Folder.OID.ToString() : null;
                        rowFolderRight["Create"] = Net2DB(ur.Create);
                        rowFolderRight["Read"] = Net2DB(ur.Read);
                        rowFolderRight["Write"] = Net2DB(ur.Write);
                        rowFolderRight["Remove"] = Net2DB(ur.Remove);

                        DataRow rowUserRight = GetOrCreateSingleRow(dsUserRight.Tables[0]);
                        if (rowUserRight.RowState == DataRowState.Added)
                        {
                            rowUserRight["OID"] = ur.OID.ToString();
                        }
                        // User is read without a null check, so a right with no user throws here,
                        // is traced, and nothing is saved.
                        rowUserRight["User"] = ur.User.OidString;
                        rowUserRight["DesiredUserId"] = ur.User.OidString;

                        // The transaction covers only the saves; the rows read earlier are not
                        // locked against changes made in between.
                        using (FbTransaction trans = conn.BeginTransaction())
                        {
                            // save tables
                            SaveDataSet(dsSynctable, conn, trans);
                            SaveDataSet(dsFolderRight, conn, trans);
                            SaveDataSet(dsUserRight, conn, trans);

                            trans.Commit();
                        }
                    }
                }
                catch (Exception ex)
                {
                    Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                }
            });

            return task;
        }

        /// <summary>
        /// Mirrors InsertOrUpdateUserRight, with a different object type code and GroupRight
        /// holding the group reference. The variable rowUserRight here refers to the GroupRight
        /// row.
        /// </summary>
        internal Task InsertOrUpdateGroupRight(GroupRight ur)
        {
            Task task = Task.Factory.StartNew(() =>
            {
                try
                {
                    using (FbConnection conn = new FbConnection(GetUserConnectionString_UTF8()))
                    {
                        conn.Open();

                        // retrieve table schemas
                        DataSet dsSynctable = GetDataSet("SyncronizableItem", "OID = @oid", null, conn, ur.OidString);
                        DataSet dsFolderRight = GetDataSet("FolderRight", "OID = @oid", null, conn, ur.OidString);
                        DataSet dsGroupRight = GetDataSet("GroupRight", "OID = @oid", null, conn, ur.OidString);

                        DataRow rowSynctable = GetOrCreateSingleRow(dsSynctable.Tables[0]);
                        if (rowSynctable.RowState == DataRowState.Added)
                        {
                            rowSynctable["OID"] = ur.OID.ToString();
                            rowSynctable["Created"] = ur.Created;
                            rowSynctable["ObjectType"] = 12;
                            rowSynctable["UPDATE_ORIGINATOR_ID"] = 0;
                        }
                        rowSynctable["LastModified"] = ur.LastModified;
                        rowSynctable["OptimisticLockField"] = 1;

                        DataRow rowFolderRight = GetOrCreateSingleRow(dsFolderRight.Tables[0]);
                        if (rowFolderRight.RowState == DataRowState.Added)
                        {
                            rowFolderRight["OID"] = ur.OID.ToString();
                            rowFolderRight["UPDATE_ORIGINATOR_ID"] = 0;
                        }
                        rowFolderRight["Folder"] = ur.Folder != null ? ur.Folder.OID.ToString() : null;
                        rowFolderRight["DesiredFolderId"] = ur.Folder != null ? ur.Folder.OID.ToString() : null;
                        rowFolderRight["Create"] = Net2DB(ur.Create);
                        rowFolderRight["Read"] = Net2DB(ur.Read);
                        rowFolderRight["Write"] = Net2DB(ur.Write);
                        rowFolderRight["Remove"] = Net2DB(ur.Remove);

                        // GroupRight rows get only their OID on insert; no UPDATE_ORIGINATOR_ID is
                        // assigned here.
                        DataRow rowUserRight = GetOrCreateSingleRow(dsGroupRight.Tables[0]);
                        if (rowUserRight.RowState == DataRowState.Added)
                        {
                            rowUserRight["OID"] = ur.OID.ToString();
                        }
                        // Group must be set, for the same reason as User in the user-right writer.
                        rowUserRight["Group"] = ur.Group.OidString;
                        rowUserRight["DesiredGroupId"] = ur.Group.OidString;

                        using (FbTransaction trans = conn.BeginTransaction())
                        {
                            // save tables
                            SaveDataSet(dsSynctable, conn, trans);
                            SaveDataSet(dsFolderRight, conn, trans);
                            SaveDataSet(dsGroupRight, conn, trans);

                            trans.Commit();
                        }
                    }
                }
                catch (Exception ex)
                {
                    Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                }
            });

            return task;
        }

        /// <summary>
        /// Marks every item that is linked to this folder and to no other folder by setting its
        /// GCRecord to 58; items shared with other folders keep their state. GetItemCountForFolder
        /// counts only items with a null GCRecord, so marked items drop out of that count. The
        /// update is not deleted from the tables and runs as a single statement without an explicit
        /// transaction.
        /// </summary>
        internal Task DeleteAllFolderExclusiveItems(Folder folder)
        {
            Task task = Task.Factory.StartNew(() =>
            {
                try
                {
                    // Folder classes without a link table return before any connection is opened,
                    // and the task completes with nothing changed.
                    String nmToF6 = GetItem2FolderTableName(folder);
                    if (nmToF6 == null)
                        return;

                    using (FbConnection conn = new FbConnection(GetUserConnectionString_UTF8()))
                    {
                        conn.Open();
                        // The inner query lists each item linked to this folder, together with the
                        // number of its link rows in the same table across all folders. For
                        // example, if item A is linked to folders F and G, its count is 2 and it
                        // is left alone. If item B is linked only to F, its count is 1 and it is
                        // marked when F is passed.
                        string sql = string.Format(
                            @"
                            UPDATE ""SyncronizableItem"" si SET si.""GCRecord"" = 58
                            WHERE EXISTS
                            (
                              SELECT ITEMS FROM 
                                (select i2f.""Items"" as ITEMS, 
                                  (select count(*) from ""{0}"" i2f1
                                   where i2f1.""Items"" = i2f.""Items""
                                  ) FOLDERCOUNT
                                from ""{0}"" i2f
                                where i2f.""Folders"" = @folderId  
                              ) 
                              where FOLDERCOUNT = 1 AND ITEMS = si.OID
                            )                            
                            ", nmToF6);
                        // The folder id is the only parameter; a null OidString becomes an empty
                        // string and matches no links.
                        FbCommand cmd = new FbCommand(sql, conn);
                        cmd.Parameters.AddWithValue("@folderId", folder.OidString ?? string.Empty);
                        cmd.ExecuteNonQuery();
                    }
                }
                catch (Exception ex)
                {
                    Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                }
            });

            return task;
        }

        /// <summary>
        /// Picks the link table from the folder's runtime class, not from FolderType.
        /// </summary>
        private String GetItem2FolderTableName(Folder folder)
        {
            return GetItem2FolderTableName(folder.GetType());
        }

        /// <summary>
        /// Exact type comparison again, so only the four listed folder classes have a link table;
        /// any other type, including the base Folder, gets null.
        /// </summary>
        private String GetItem2FolderTableName(Type folderType)
        {
            if (folderType == typeof(ApptFolder))
                return "FolderApptItemItems_Ap_DFF0F5F4";
            if (folderType == typeof(TaskFolder))
                return "TaskFolderFolders_Fold_207F1058";
            if (folderType == typeof(ContactFolder))
                return "FolderContactItemItems_E07C250E";
            if (folderType == typeof(NoteFolder))
                return "NoteFolderFolders_Fold_801F169E";

            // Callers treat null as "this folder type holds no items": GetItemCountForFolder
            // returns 0, and DeleteAllFolderExclusiveItems does nothing.
            return null;
        }

        /// <summary>
        /// Maps an item class, despite the parameter's name, to its item-specific table name by
        /// exact type; any other type gives null.
        /// </summary>
        private String GetItemTableName(Type folderType)
        {
            if (folderType == typeof(FolderApptItem))
                return "FolderApptItem";
            if (folderType == typeof(FolderTaskItem))
                return "FolderTaskItem";
            if (folderType == typeof(FolderContactItem))
                return "FolderContactItem";
            if (folderType == typeof(FolderNoteItem))
                return "FolderNoteItem";

            return null;
        }
    }
}
