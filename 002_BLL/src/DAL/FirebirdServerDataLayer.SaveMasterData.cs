/*
 * Saves and deletes master-data records in a Firebird database, with each operation opening its
 * own connection from GetUserConnectionString_UTF8. Most writes run on a task started with
 * Task.Factory.StartNew. Exceptions from the database work are written to the Tracer instead of
 * being rethrown, so callers get a completed Task even when the write failed. Each InsertOrUpdate
 * method loads the SyncronizableItem row and the type-specific row for one OID, creates either row
 * if it is absent, copies the object's fields in, and saves both in one transaction.
 * ForeignKeyDescriptor is a plain holder for the columns that describe a foreign key.
 */
using System;
using System.Data;
using System.Threading.Tasks;
using BLL;
using BLL.Trace;
using FirebirdSql.Data.FirebirdClient;

namespace DAL
{
    public partial class FirebirdServerDataLayer : DataLayer
    {
        /// <summary>
        /// These defaults are public, static and writable, so a change made anywhere is seen by
        /// every instance and every later reader.
        /// </summary>
        public static string DefaulRootLogin = "sysdba";
        public static string DefaulRootPass = "masterkey";
        public static string DefaulUserPass = "userkey";
        public static int DefaulFirebirdPort = 42000;
        /// <summary>
        /// Both start empty and are shared by all instances of the class.
        /// </summary>
        private static string serverPath = "";
        private static string serviceName = "";

        /// <summary>
        /// The SyncronizableItem row is not removed: its GCRecord column is set to a fixed value,
        /// and the type-specific row with the same OID is left alone. If no row has that OID, the
        /// update affects zero rows and raises no error.
        /// </summary>
        internal Task DeleteSyncronizableItem(SyncronizableItem si)
        {
            Task t = Task.Factory.StartNew(delegate {
                try
                {
                    using (FbConnection connection = new FbConnection(GetUserConnectionString_UTF8()))
                    {
                        connection.Open();
                        string query = @"
                            UPDATE ""SyncronizableItem"" si SET si.""GCRecord"" = 59
                            WHERE si.OID = @oid
                            ";
                        FbCommand fbc = new FbCommand(query, connection);
                        // Only the match between si.OID and this parameter decides which row
                        // changes, so the OID string must be in the stored form.
                        fbc.Parameters.AddWithValue("@oid", si.OidString);
                        fbc.ExecuteNonQuery();
                    }
                }
                catch (Exception z)
                {
                    Tracer.Instance.WriteLine(z.ToString(), Tracer.MessageTypes.Error);
                }
            });
            return t;
        }

        /// <summary>
        /// Physically removes the link rows between the folder and its items from whichever table
        /// GetItem2FolderTableName picks for this folder. This differs from
        /// DeleteSyncronizableItem, which only updates a column.
        /// </summary>
        internal Task DeleteAllItemsFromFolder(Folder folder)
        {
            Task t = Task.Factory.StartNew(delegate
            {
                try
                {
                    string table = GetItem2FolderTableName(folder);
                    // With no table for the folder, the delegate returns before any connection is
                    // opened, and the task completes with nothing deleted.
                    if (table == null)
                        return;
                    using (FbConnection connection = new FbConnection(GetUserConnectionString_UTF8()))
                    {
                        connection.Open();
                        // The table name is spliced into the text because parameters can only
                        // carry values, not identifiers. It is double-quoted so a mixed-case name
                        // is matched exactly instead of being folded to upper case.
                        string query = String.Format(@"
                            delete
                            from ""{0}"" 
                            where ""Folders"" = @folder
                            ", table);
                        FbCommand fbc = new FbCommand(query, connection);
                        // The folder OID goes in as a parameter, so every row whose Folders column
                        // equals it is deleted. One call can remove many rows or none.
                        fbc.Parameters.AddWithValue("@folder", folder.OidString);
                        fbc.ExecuteNonQuery();
                    }                    
                }
                catch (Exception z)
                {
                    Tracer.Instance.WriteLine(z.ToString(), Tracer.MessageTypes.Error);
                }
            });
            return t;
        }

       

        /// <summary>
        /// Runs on the caller's thread, unlike the task-based methods around it. It returns the
        /// first column of the first row, or null when the query yields no rows. It returns
        /// DBNull.Value when that value is SQL NULL, and it also returns null when anything throws,
        /// so a null result alone does not tell an empty result from a failure.
        /// </summary>
        internal object DBLookup(string table, string column, string condition)
        {            
            try
            {
                using (FbConnection connection = new FbConnection(GetUserConnectionString_UTF8()))
                {
                    connection.Open();
                    // The arguments are inserted verbatim, so each must already be valid SQL text.
                    // For example, table "\"User\"", column "\"Login\"" and condition "OID = 'x'"
                    // give SELECT "Login" FROM "User" WHERE OID = 'x'. Unquoted mixed-case names
                    // would be folded to upper case by Firebird.
                    string query = String.Format(@"SELECT {1} FROM {0} WHERE {2}", table, column, condition);
                    FbCommand fbc = new FbCommand(query, connection);
                    return fbc.ExecuteScalar();                    
                }
            }
            catch (Exception z)
            {
                Tracer.Instance.WriteLine(z.ToString(), Tracer.MessageTypes.Error);
                return null;
            }
        }

        /// <summary>
        /// Writes the category into the SyncronizableItem table and the Category table under the
        /// same OID. On a first call both rows are created. On a later call with the same OID the
        /// rows are read back and only the changing columns are overwritten.
        /// </summary>
        internal Task InsertOrUpdateCategory(BLL.Category cat)
        {
            Task t = Task.Factory.StartNew(delegate
            {
                try
                {
                    using (FbConnection connection = new FbConnection(GetUserConnectionString_UTF8()))
                    {
                        connection.Open();

                        // Both data sets are filtered on the same OID, which is placed inside
                        // single quotes in the filter text. Each table therefore yields at most
                        // the one row for this object.
                        DataSet dsSyncronizableItem = GetDataSet("SyncronizableItem", "OID = '" + cat.OidString + "'", null, connection);
                        DataSet dsCategory = GetDataSet("Category", "OID = '" + cat.OidString + "'", null, connection);

                        // A row in Added state means nothing stored matched the OID. Only then are
                        // OID, Created, ObjectType and UPDATE_ORIGINATOR_ID written, so a second
                        // save keeps the Created value and type from the first one.
                        DataRow rowSyncroItem = GetOrCreateSingleRow(dsSyncronizableItem.Tables[0]);
                        if (rowSyncroItem.RowState == DataRowState.Added)
                        {
                            rowSyncroItem["OID"] = cat.OID.ToString();
                            rowSyncroItem["Created"] = cat.Created;
                            rowSyncroItem["ObjectType"] = (int)SyncronizableItem.ObjectType.Category;
                            rowSyncroItem["UPDATE_ORIGINATOR_ID"] = 0;

                        }
                        // LastModified is copied on every save, while OptimisticLockField is
                        // always written as 1 and never incremented.
                        rowSyncroItem["LastModified"] = cat.LastModified;
                        rowSyncroItem["OptimisticLockField"] = 1;

                        // The same create-or-reuse check as for the SyncronizableItem row. A new
                        // Category row gets its OID and an originator of 0, while an existing row
                        // keeps what it had.
                        DataRow rowCategory = GetOrCreateSingleRow(dsCategory.Tables[0]);
                        if (rowCategory.RowState == DataRowState.Added)
                        {
                            rowCategory["OID"] = cat.OID.ToString();
                            rowCategory["UPDATE_ORIGINATOR_ID"] = 0;
                        }

                        rowCategory["IsDefaultCategory"] = Net2DB(cat.IsDefaultCategory);
                        rowCategory["Name"] = cat.Name;

                        // When the picture was never loaded, an existing row keeps its stored
                        // picture and a new row leaves the column unset, so an unloaded picture
                        // never wipes the stored one.
                        if (cat.pictureRequested)
                        {
                            rowCategory["Picture"] = cat.PictureByteArray;                            
                        }
                        rowCategory["ColorOle"] = cat.ColorOle;
                        // Only two folder types can be written here: Appointment when
                        // IsAppointmentCategory is true, and Contact otherwise.
                        rowCategory["FolderType"] = (int)(cat.IsAppointmentCategory ? FolderTypes.Appointment : FolderTypes.Contact);

                        if (cat.Parent != null)
                        {
                            // The parent is stored by its OID, taken from ParentOid rather than
                            // read from the Parent object.
                            rowCategory["Parent"] = cat.ParentOid;
                        }
                        else
                        {
                            rowCategory["Parent"] = null;
                        }

                        rowCategory["ORDERCOL"] = cat.ORDERCOL;

                        // Both saves share one transaction. If either save throws, Commit is
                        // skipped and the transaction is disposed uncommitted, so neither row is
                        // written.
                        using (FbTransaction transaction = connection.BeginTransaction())
                        {
                            // The SyncronizableItem row is saved before the type-specific row with
                            // the same OID. The same order is kept in every InsertOrUpdate method
                            // here.
                            SaveDataSet(dsSyncronizableItem, connection, transaction);
                            SaveDataSet(dsCategory, connection, transaction);

                            transaction.Commit();
                        }
                    }
                }
                catch (Exception z)
                {
                    Tracer.Instance.WriteLine(z.ToString(), Tracer.MessageTypes.Error);
                }
            });
            return t;
        }





        /// <summary>
        /// Follows the same load, create-if-absent, fill and save-in-one-transaction sequence as
        /// InsertOrUpdateCategory, with the item tagged as ObjectType.CustomField.
        /// </summary>
        internal Task InsertOrUpdateCustomField(BLL.CustomField cf)
        {
            Task t = Task.Factory.StartNew(delegate
            {
                try
                {
                    using (FbConnection connection = new FbConnection(GetUserConnectionString_UTF8()))
                    {
                        connection.Open();

                        DataSet dsSyncronizableItem = GetDataSet("SyncronizableItem", "OID = '" + cf.OidString + "'", null, connection);
                        DataSet dsCustomField = GetDataSet("CustomField", "OID = '" + cf.OidString + "'", null, connection);

                        DataRow rowSyncroItem = GetOrCreateSingleRow(dsSyncronizableItem.Tables[0]);
                        if (rowSyncroItem.RowState == DataRowState.Added)
                        {
                            rowSyncroItem["OID"] = cf.OID.ToString();
                            rowSyncroItem["Created"] = cf.Created;
                            rowSyncroItem["ObjectType"] = (int)SyncronizableItem.ObjectType.CustomField;
                            rowSyncroItem["UPDATE_ORIGINATOR_ID"] = 0;

                        }
                        rowSyncroItem["LastModified"] = cf.LastModified;
                        rowSyncroItem["OptimisticLockField"] = 1;

                        DataRow rowCustomField = GetOrCreateSingleRow(dsCustomField.Tables[0]);
                        if (rowCustomField.RowState == DataRowState.Added)
                        {
                            rowCustomField["OID"] = cf.OID.ToString();
                            rowCustomField["UPDATE_ORIGINATOR_ID"] = 0;
                        }

                        rowCustomField["FieldName"] = cf.FieldName;
                        rowCustomField["FieldComment"] = cf.FieldComment;
                        // FieldType is stored as the string from ToString(), while FolderItemType
                        // is cast and stored as an integer, so the two columns hold different
                        // kinds of value.
                        rowCustomField["FieldType"] = cf.FieldType.ToString();
                        rowCustomField["FolderItemType"] = (int)cf.FolderItemType;
                        rowCustomField["Rows"] = cf.Rows;
                        rowCustomField["Sort"] = cf.Sort;
                         

                        using (FbTransaction transaction = connection.BeginTransaction())
                        {
                            SaveDataSet(dsSyncronizableItem, connection, transaction);
                            SaveDataSet(dsCustomField, connection, transaction);
                            transaction.Commit();
                        }
                    }
                }
                catch (Exception z)
                {
                    Tracer.Instance.WriteLine(z.ToString(), Tracer.MessageTypes.Error);
                }
            });
            return t;
        }


        /// <summary>
        /// Stores one custom value under its own OID, plus its SyncronizableItem row, in the same
        /// way as the other InsertOrUpdate methods.
        /// </summary>
        internal Task InsertOrUpdateCustomValue(BLL.CustomValue cv)
        {
            Task t = Task.Factory.StartNew(delegate
            {
                try
                {
                    using (FbConnection connection = new FbConnection(GetUserConnectionString_UTF8()))
                    {
                        connection.Open();

                        DataSet dsSyncronizableItem = GetDataSet("SyncronizableItem", "OID = '" + cv.OidString + "'", null, connection);
                        DataSet dsCustomValue = GetDataSet("CustomValue", "OID = '" + cv.OidString + "'", null, connection);

                        DataRow rowSyncroItem = GetOrCreateSingleRow(dsSyncronizableItem.Tables[0]);
                        if (rowSyncroItem.RowState == DataRowState.Added)
                        {
                            rowSyncroItem["OID"] = cv.OID.ToString();
                            rowSyncroItem["Created"] = cv.Created;
                            rowSyncroItem["ObjectType"] = (int)SyncronizableItem.ObjectType.CustomValue;
                            rowSyncroItem["UPDATE_ORIGINATOR_ID"] = 0;

                        }
                        rowSyncroItem["LastModified"] = cv.LastModified;
                        rowSyncroItem["OptimisticLockField"] = 1;

                        DataRow rowCustomValue = GetOrCreateSingleRow(dsCustomValue.Tables[0]);
                        if (rowCustomValue.RowState == DataRowState.Added)
                        {
                            rowCustomValue["OID"] = cv.OID.ToString();
                            rowCustomValue["UPDATE_ORIGINATOR_ID"] = 0;
                        }

                        // FolderItem and CustomField must be non-null here. Otherwise the
                        // exception is caught and logged before the transaction starts, and
                        // nothing is saved.
                        rowCustomValue["FolderItem"] = cv.FolderItem.OID.ToString();
                        rowCustomValue["CustomField"] = cv.CustomField.OID.ToString();
                        rowCustomValue["InternalValue"] = cv.InternalValue;

                        using (FbTransaction transaction = connection.BeginTransaction())
                        {
                            SaveDataSet(dsSyncronizableItem, connection, transaction);
                            SaveDataSet(dsCustomValue, connection, transaction);
                            transaction.Commit();
                        }
                    }
                }
                catch (Exception z)
                {
                    Tracer.Instance.WriteLine(z.ToString(), Tracer.MessageTypes.Error);
                }
            });
            return t;
        }




        /// <summary>
        /// Stores a phone number and its SyncronizableItem row, using the same create-or-reuse
        /// steps by OID.
        /// </summary>
        internal Task InsertOrUpdatePhoneNumber(BLL.PhoneNumber phoneNumber)
        {
            Task t = Task.Factory.StartNew(delegate
            {
                try
                {
                    using (FbConnection connection = new FbConnection(GetUserConnectionString_UTF8()))
                    {
                        connection.Open();

                        DataSet dsSyncronizableItem = GetDataSet("SyncronizableItem", "OID = '" + phoneNumber.OidString + "'", null, connection);
                        DataSet dsPhoneNumber = GetDataSet("PhoneNumber", "OID = '" + phoneNumber.OidString + "'", null, connection);

                        DataRow rowSyncroItem = GetOrCreateSingleRow(dsSyncronizableItem.Tables[0]);
                        if (rowSyncroItem.RowState == DataRowState.Added)
                        {
                            rowSyncroItem["OID"] = phoneNumber.OID.ToString();
                            rowSyncroItem["Created"] = phoneNumber.Created;
                            rowSyncroItem["ObjectType"] = (int)SyncronizableItem.ObjectType.PhoneNumber;
                            rowSyncroItem["UPDATE_ORIGINATOR_ID"] = 0;

                        }
                        rowSyncroItem["LastModified"] = phoneNumber.LastModified;
                        rowSyncroItem["OptimisticLockField"] = 1;

                        DataRow rowPhoneNumber = GetOrCreateSingleRow(dsPhoneNumber.Tables[0]);
                        if (rowPhoneNumber.RowState == DataRowState.Added)
                        {
                            rowPhoneNumber["OID"] = phoneNumber.OID.ToString();
                            rowPhoneNumber["UPDATE_ORIGINATOR_ID"] = 0;
                        }

                        rowPhoneNumber["Number"] = phoneNumber.Number;
                        rowPhoneNumber["IsMainNumber"] = Net2DB(phoneNumber.IsMainNumber);
                        // The type is stored from PhoneNumberType.OID as it is, not converted with
                        // ToString() like the OIDs above. A null PhoneNumberType aborts the whole
                        // save through the catch.
                        rowPhoneNumber["PhoneNumberType"] = phoneNumber.PhoneNumberType.OID;
                        // The owning contact is linked only through ContactId, so this row refers
                        // to the contact by its identifier.
                        rowPhoneNumber["Contact"] = phoneNumber.ContactId;

                        using (FbTransaction transaction = connection.BeginTransaction())
                        {
                            SaveDataSet(dsSyncronizableItem, connection, transaction);
                            SaveDataSet(dsPhoneNumber, connection, transaction);
                            transaction.Commit();
                        }
                    }
                }
                catch (Exception z)
                {
                    Tracer.Instance.WriteLine(z.ToString(), Tracer.MessageTypes.Error);
                }
            });
            return t;
        }


        /// <summary>
        /// Stores a user and its SyncronizableItem row in the same way as the other InsertOrUpdate
        /// methods. Every user column except the picture is overwritten on each save.
        /// </summary>
        internal Task InsertOrUpdateUser(BLL.User user)
        {
            Task t = Task.Factory.StartNew(delegate
            {
                try
                {
                    using (FbConnection connection = new FbConnection(GetUserConnectionString_UTF8()))
                    {
                        connection.Open();

                        DataSet dsSyncronizableItem = GetDataSet("SyncronizableItem", "OID = '" + user.OidString + "'", null, connection);
                        DataSet dsUser = GetDataSet("User", "OID = '" + user.OidString + "'", null, connection);

                        DataRow rowSyncroItem = GetOrCreateSingleRow(dsSyncronizableItem.Tables[0]);
                        if (rowSyncroItem.RowState == DataRowState.Added)
                        {
                            rowSyncroItem["OID"] = user.OID.ToString();
                            rowSyncroItem["Created"] = user.Created;
                            rowSyncroItem["ObjectType"] = (int)SyncronizableItem.ObjectType.User;
                            rowSyncroItem["UPDATE_ORIGINATOR_ID"] = 0;

                        }
                        rowSyncroItem["LastModified"] = user.LastModified;
                        rowSyncroItem["OptimisticLockField"] = 1;

                        DataRow rowUser = GetOrCreateSingleRow(dsUser.Tables[0]);
                        if (rowUser.RowState == DataRowState.Added)
                        {
                            rowUser["OID"] = user.OID.ToString();
                            rowUser["UPDATE_ORIGINATOR_ID"] = 0;
                        }

                        rowUser["FirstName"] = user.FirstName;
                        rowUser["Email"] = user.Email;
                        rowUser["LastName"] = user.LastName;
                        rowUser["Login"] = user.Login;
                        rowUser["MobilePhone"] = user.MobilePhone;                        
                        rowUser["Password"] = user.Password;

                        // Without a loaded picture the row keeps the stored one it was read with.
                        if (user.pictureRequested)
                        {
                            rowUser["Picture"] = user.PictureByteArray;
                        }
                        
                        // XConfigGoogle is copied on every save, like the text columns above.
                        rowUser["XConfigGoogle"] = user.XConfigGoogle;

                        using (FbTransaction transaction = connection.BeginTransaction())
                        {
                            SaveDataSet(dsSyncronizableItem, connection, transaction);
                            SaveDataSet(dsUser, connection, transaction);
                            transaction.Commit();
                        }
                    }
                }
                catch (Exception z)
                {
                    Tracer.Instance.WriteLine(z.ToString(), Tracer.MessageTypes.Error);
                }
            });
            return t;
        }



        /// <summary>
        /// Stores a group and its SyncronizableItem row with the same create-or-reuse steps by OID.
        /// </summary>
        internal Task InsertOrUpdateGroup(BLL.Group group)
        {
            Task t = Task.Factory.StartNew(delegate
            {
                try
                {
                    using (FbConnection connection = new FbConnection(GetUserConnectionString_UTF8()))
                    {
                        connection.Open();

                        DataSet dsSyncronizableItem = GetDataSet("SyncronizableItem", "OID = '" + group.OidString + "'", null, connection);
                        DataSet dsGroup = GetDataSet("Group", "OID = '" + group.OidString + "'", null, connection);

                        DataRow rowSyncroItem = GetOrCreateSingleRow(dsSyncronizableItem.Tables[0]);
                        if (rowSyncroItem.RowState == DataRowState.Added)
                        {
                            rowSyncroItem["OID"] = group.OID.ToString();
                            rowSyncroItem["Created"] = group.Created;
                            rowSyncroItem["ObjectType"] = (int)SyncronizableItem.ObjectType.Group;
                            rowSyncroItem["UPDATE_ORIGINATOR_ID"] = 0;

                        }
                        rowSyncroItem["LastModified"] = group.LastModified;
                        rowSyncroItem["OptimisticLockField"] = 1;

                        DataRow rowGroup = GetOrCreateSingleRow(dsGroup.Tables[0]);
                        if (rowGroup.RowState == DataRowState.Added)
                        {
                            rowGroup["OID"] = group.OID.ToString();
                            rowGroup["UPDATE_ORIGINATOR_ID"] = 0;
                        }

                        rowGroup["Name"] = group.Name;
                        // All desired user identifiers go into this single column as one value.
                        // They are not written as rows of the UserUsers_GroupGroups link table.
                        rowGroup["DesiredUserIds"] = group.DesiredUserIds;

                        using (FbTransaction transaction = connection.BeginTransaction())
                        {
                            SaveDataSet(dsSyncronizableItem, connection, transaction);
                            SaveDataSet(dsGroup, connection, transaction);
                            transaction.Commit();
                        }
                    }
                }
                catch (Exception z)
                {
                    Tracer.Instance.WriteLine(z.ToString(), Tracer.MessageTypes.Error);
                }
            });
            return t;
        }

        /// <summary>
        /// Inserts one link row joining the user to the group. No check is made for an existing
        /// link, so adding the same pair twice inserts two rows unless a database constraint
        /// rejects the second one.
        /// </summary>
        internal Task AddUserToGroup(BLL.User user, BLL.Group group)
        {
            Task t = Task.Factory.StartNew(delegate
            {
                // Declared outside the try so that the finally block can close it after a failed
                // Open or a failed insert. It stays null only when the constructor itself throws.
                FbConnection connection = null;
                try
                {
                    connection = new FbConnection(GetUserConnectionString_UTF8());
                    connection.Open();
                    string query = @"
                        insert into ""UserUsers_GroupGroups"" 
                        (""Users"", ""Groups"", OID, UPDATE_ORIGINATOR_ID)
                        values (@users, @groups, @oid, 0)";
                    FbCommand fbc = new FbCommand(query, connection);
                    fbc.Parameters.AddWithValue("@users", user.OID.ToString());
                    fbc.Parameters.AddWithValue("@groups", group.OID.ToString());
                    // Each link row gets a fresh GUID as its own OID, independent of the user and
                    // group OIDs.
                    fbc.Parameters.AddWithValue("@oid", System.Guid.NewGuid().ToString());
                    fbc.ExecuteNonQuery(); 
                }
                catch (Exception z)
                {
                    Tracer.Instance.WriteLine(z.ToString(), Tracer.MessageTypes.Error);
                }
                finally
                {
                    if (connection != null)
                        connection.Close();
                }
            });
            return t;
        }

        /// <summary>
        /// Removes every link row that joins this user to this group, so duplicates made by
        /// repeated AddUserToGroup calls all go at once. A missing link deletes nothing and raises
        /// no error.
        /// </summary>
        internal Task DeleteUserToGroup(BLL.User user, BLL.Group group)
        {
            Task t = Task.Factory.StartNew(delegate
            {
                FbConnection connection = null;
                try
                {
                    connection = new FbConnection(GetUserConnectionString_UTF8());
                    connection.Open();
                    string query = @"
                        delete from ""UserUsers_GroupGroups"" 
                        where ""Users"" = @users and ""Groups"" = @groups";
                    FbCommand fbc = new FbCommand(query, connection);
                    fbc.Parameters.AddWithValue("@users", user.OID.ToString());
                    fbc.Parameters.AddWithValue("@groups", group.OID.ToString());
                    fbc.ExecuteNonQuery(); 
                }
                catch (Exception z)
                {
                    Tracer.Instance.WriteLine(z.ToString(), Tracer.MessageTypes.Error);
                }
                finally
                {
                    if (connection != null)
                        connection.Close();
                }
            });
            return t;
        }
    }






    /// <summary>
    /// Holds one foreign-key column description as plain public strings, one field per attribute.
    /// field_position is also kept as text.
    /// </summary>
    public class ForeignKeyDescriptor
    {
        public string constraint_name;
        public string table_name;
        public string field_name;
        public string description;
        public string is_deferrable;
        public string is_deferred;
        public string on_update;
        public string on_delete;
        public string match_type;
        public string references_table;
        public string references_field;
        public string field_position;

        /// <summary>
        /// Returns only the constraint name, so a list of descriptors displays by constraint. A
        /// descriptor whose constraint_name was never set yields null.
        /// </summary>
        public override string ToString()
        {
            return this.constraint_name;
        }
    }



}
