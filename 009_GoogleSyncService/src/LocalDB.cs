/*
 * Extends the shared sync database class with Firebird queries for the Google sync: a folder's
 * name, an appointment query whose scope can be left open at either end, and every contact of one
 * folder. Each method opens its own connection from the stored connection string and disposes it
 * before returning. Contact loading fills five raw tables and one joined result through the
 * private Fill helper, which binds @folderId only when the SQL text uses it and names each table.
 */
using System;
using System.Data;
using FirebirdSql.Data.FirebirdClient;

namespace GoogleSyncService
{
    /// <summary>
    /// The sync services' database access (SyncService.Classes.LocalDB, shared with the BlackBerry
    /// page) with what the Google sync adds: folder names, open-ended appointment scopes and the
    /// whole contact folder.
    /// </summary>
    public class LocalDB : SyncService.Classes.LocalDB
    {
        /// <summary>
        /// Kept so the methods here can open their own connections; the base constructor receives
        /// the same string.
        /// </summary>
        private string connsstr;

        public LocalDB(string connectionString) : base(connectionString)
        {
            connsstr = connectionString;
        }

        /// <summary>
        /// The name of a folder, or an empty string when there is no such folder.
        /// </summary>
        internal string getGartarelFolderName(string folderId)
        {
            using (FbConnection objConn = new FbConnection(connsstr))
            {
                objConn.Open();
                using (FbCommand command = new FbCommand("SELECT \"Name\" FROM \"Folder\" WHERE OID = @folderId", objConn))
                {
                    // A null folder id is bound as an empty string, so the query runs and finds no
                    // folder.
                    command.Parameters.AddWithValue("@folderId", folderId ?? "");
                    // ExecuteScalar gives null when no row matches, and null + "" is "", which
                    // yields the empty-string result.
                    return command.ExecuteScalar() + "";
                }
            }
        }

        /// <summary>
        /// As the shared method; noScopeStart and noScopeEnd leave that end of the scope open.
        /// </summary>
        internal DataTable GetNonRecurringTable_ByFolder(string folderId, DateTime start, bool noScopeStart, DateTime end, bool noScopeEnd,
            out DataTable dtlSynchronizable, out DataTable dtlFolderItem,
            out DataTable dtlFolderRecurItem, out DataTable dtlFolderApptItem, out DataTable dtlAppt2Folder)
        {
            // An open end is replaced by the extreme DateTime value. For example, noScopeEnd true
            // turns the range start..end into start..DateTime.MaxValue before the shared overload
            // runs.
            return GetNonRecurringTable_ByFolder(folderId, noScopeStart ? DateTime.MinValue : start, noScopeEnd ? DateTime.MaxValue : end,
                out dtlSynchronizable, out dtlFolderItem, out dtlFolderRecurItem, out dtlFolderApptItem, out dtlAppt2Folder);
        }

        /// <summary>
        /// All contacts of folderId with one column per phone type and their department. The out
        /// tables hold the raw rows, named after their database tables, for SaveContactTables; the
        /// SyncronizableItem table is loaded unfiltered, as it also holds the phone numbers.
        /// </summary>
        internal DataTable GetContactTable_ByFolder(string folderId, out DataTable dtlSynchronizable,
                                                    out DataTable dtlFolderItem, out DataTable dtlFolderContactItem,
                                                    out DataTable dtlContact2Folder, out DataTable dtlPhoneNumbers)
        {
            using (FbConnection objConn = new FbConnection(connsstr))
            {
                objConn.Open();
                // Shared WHERE tail that keeps only contacts linked to the folder through the link
                // table; it contains @folderId, so Fill binds the parameter for every query that
                // appends it.
                string inFolder = " INNER JOIN \"FolderContactItemItems_E07C250E\" C2F ON (C2F.\"Items\" = FCI.OID) WHERE C2F.\"Folders\" = @folderId";
                // This SQL has no @folderId, so Fill adds no parameter.
                dtlSynchronizable = Fill(objConn, "SELECT * FROM \"SyncronizableItem\"", folderId, "SyncronizableItem");
                dtlFolderItem = Fill(objConn, "SELECT FI.* FROM \"FolderContactItem\" FCI INNER JOIN \"FolderItem\" FI ON (FI.OID = FCI.OID)" + inFolder, folderId, "FolderItem");
                dtlFolderContactItem = Fill(objConn, "SELECT FCI.* FROM \"FolderContactItem\" FCI" + inFolder, folderId, "FolderContactItem");
                // The link rows are filtered on their own Folders column, without the inFolder
                // join.
                dtlContact2Folder = Fill(objConn, "SELECT * FROM \"FolderContactItemItems_E07C250E\" WHERE \"Folders\" = @folderId", folderId, "FolderContactItemItems_E07C250E");
                dtlPhoneNumbers = Fill(objConn, "SELECT PN.* FROM \"PhoneNumber\" PN INNER JOIN \"FolderContactItem\" FCI ON (FCI.OID = PN.\"Contact\")" + inFolder, folderId, "PhoneNumber");

                // Template for one phone column: {0} is the phone type number and {1} the alias.
                // FIRST 1 keeps a single number when a contact has several of that type, and the
                // column is null when it has none. The trailing comma lets the templates chain
                // straight into the WebPage column.
                string phone = "( SELECT FIRST 1 PN.\"Number\" FROM \"PhoneNumber\" PN WHERE PN.\"Contact\"=FCI.OID AND PN.\"PhoneNumberType\" = {0}) as {1}, ";
                // The inner joins drop any contact without both a FolderItem row and a
                // SyncronizableItem row; S supplies GCRecord.
                string strSQL = "SELECT FI.\"Description\" AS \"Description\", S.\"GCRecord\", " +
                    "FCI.OID, FCI.\"Firstname\", FCI.\"Lastname\", FCI.\"Birthday\", FCI.\"CompanyName\", FCI.\"Department\", FCI.\"JobTitle\", " +
                    "FCI.\"HomeAddressStreet\", FCI.\"HomeAddressPostalCode\", FCI.\"HomeAddressCity\", FCI.\"HomeAddressCountry\", " +
                    "FCI.\"BusinessAddressStreet\", FCI.\"BusinessAddressPostalCode\", FCI.\"BusinessAddressCity\", FCI.\"BusinessAddressCountry\", " +
                    "FCI.\"Email1Address\", FCI.\"Email2Address\", FCI.\"Email3Address\", " +
                    string.Format(phone, 1, "P_WORK") + string.Format(phone, 5, "P_HOME") + string.Format(phone, 7, "P_MOB") +
                    string.Format(phone, 3, "P_MAIN") + string.Format(phone, 10, "P_PAGER") + string.Format(phone, 11, "P_OTHER") +
                    string.Format(phone, 4, "F_WORK") + string.Format(phone, 8, "F_HOME") +
                    "FCI.\"WebPage\" FROM \"FolderContactItem\" FCI INNER JOIN \"FolderItem\" FI ON (FI.OID = FCI.OID) " +
                    "INNER JOIN \"SyncronizableItem\" S ON (S.OID = FCI.OID)" + inFolder;
                return Fill(objConn, strSQL, folderId, "CONTACTS");
            }
        }

        private static DataTable Fill(FbConnection objConn, string strSQL, string folderId, string tableName)
        {
            using (FbDataAdapter dAdapter = new FbDataAdapter(strSQL, objConn))
            {
                // Queries without the placeholder get no parameter, as with the unfiltered
                // SyncronizableItem query.
                if (strSQL.Contains("@folderId"))
                    dAdapter.SelectCommand.Parameters.AddWithValue("@folderId", folderId ?? "");
                DataSet ds = new DataSet();
                dAdapter.Fill(ds);
                // A single SELECT fills exactly one table, which is taken as the result.
                DataTable table = ds.Tables[0];
                // The new name replaces the adapter's default table name, so callers can tell the
                // tables apart.
                table.TableName = tableName;
                return table;
            }
        }
    }
}
