using System.Collections.Generic;
using System.Data;
using System;

namespace DAL
{
    /// <summary>
    /// Base class for all DataLayer access objects.
    /// </summary>
    /// <remarks>
    /// Provides methods and properties for managing the database layer.
    /// </remarks>
    public abstract class DataLayer
    {
        /// <summary>
        /// The full file name of the GARTARELServer database.
        /// </summary>
        public const string DEFAULT_SERVER_DB_NAME = "PIMEROSERVER.FDB";
        
        /// <summary>
        /// The full name of the GARTARELWebserver database.
        /// </summary>
        public const string DEFAULT_WEBSERVER_DB_NAME = "PIMEROWEBSERVER";

        /// <summary>
        /// The prefix of a user database name.
        /// </summary>
        public const string DEFAULT_USER_DB_PREFIX = "PIMUSER";
        
        /// <summary>
        /// The default login name used for the server database.
        /// </summary>
        public const string DEFAULT_SERVER_DB_LOGIN = "pimeroadmin";

        /// <summary>
        /// The database name or location.
        /// </summary>
        protected string databaseName;
        /// <summary>
        /// The database server's user (probably 'root').
        /// </summary>
        protected string rootLogin;
        /// <summary>
        /// Password used for database root access.
        /// </summary>
        protected string rootPassword;
        /// <summary>
        /// The port used for database server communications (changing might be good for security).
        /// </summary>
        protected int dbServerPort;
        /// <summary>
        /// The user's database name (corresponds to DatabaseName for access files or includes the server's name).
        /// </summary>
        protected string userDatabase;
        /// <summary>
        /// The user's database account name.
        /// </summary>
        protected string userLogin;
        /// <summary>
        /// The user's database account password.
        /// </summary>
        protected string userPassword;

        /// <summary>
        /// Each back end decides this. In AccessFileDataLayer, reading it throws
        /// NotImplementedException, so callers that may hold that back end cannot use it as a plain
        /// yes/no test.
        /// </summary>
        public abstract bool IsRootAccessOk { get; }
        /// <summary>
        /// Read-only here. SetUserCredentials receives the user database name, but this getter is
        /// left to each back end. AccessFileDataLayer throws from it.
        /// </summary>
        public abstract string UserDatabase { get; }

        /// <summary>
        /// Stores the credentials required to access the database root account.
        /// </summary>
        /// <param name="rootLogin">The database root login name (i.e. 'root' for MySQL).</param>
        /// <param name="rootPassword">The database root password.</param>
        public abstract void SetRootCredentials(string rootLogin, string rootPassword);
        /// <summary>
        /// Provides an ISO8859_1 encoded connection string with root credentials and database name parameter filled in.
        /// </summary>
        /// <param name="database">The database name to include in the connection string.</param>
        /// <returns>An ISO8859 encoded connection string.</returns>
        public abstract string GetRootConnectionString_ISO8859_1(string database);
        /// <summary>
        /// Provides an UTF8 encoded connection string with root credentials and database name parameter filled in.
        /// </summary>
        /// <param name="database">The database name to include in the connection string.</param>
        /// <returns>An UTF8 encoded connection string.</returns>
        public abstract string GetRootConnectionString_UTF8(string database);
        /// <summary>
        /// Provides login information for the specific branch in the Gartarel client database.
        /// </summary>
        /// <param name="dbName">The name of the user database (including potential server name prefixes).</param>
        /// <param name="userLogin">The database account login name.</param>
        /// <param name="userPassword">The branch account password.</param>
        public abstract void SetUserCredentials(string dbName, string userLogin, string userPassword);
        /// <summary>
        /// Provides the UTF8 encoded connection string for a Gartarel client user branch previously specified in the SetUserCredentials method.
        /// </summary>
        /// <returns>An UTF8 encoded connection string.</returns>
        public abstract string GetUserConnectionString_UTF8();

        /// <summary>
        /// Creates a user database account.
        /// </summary>
        /// <param name="dbName">The database that the new user account has access to.</param>
        /// <param name="dbUserLogin">The user to create.</param>
        /// <param name="pwd">The password for this user.</param>
        public abstract void CreateDatabaseUser(string dbName, string dbUserLogin, string pwd);
        /// <summary>
        /// Grants all privileges of a database to a user.
        /// </summary>
        /// <param name="userOrRole">The user or role name.</param>
        /// <param name="database">The database name.</param>
        public abstract void GrantAllTo(string userOrRole, string database);
        /// <summary>
        /// Grants total access to a Gartarel server root database.
        /// </summary>
        /// <param name="database">The database to which to grant access.</param>
        /// <param name="dbUserLogin">The user which needs access privileges to this Gartarel's database server root database.</param>
        public abstract void AddUserToGartarelRole(string database, string dbUserLogin);
        /// <summary>
        /// Creates a new role for the specified database specific for all Gartarel databases.
        /// </summary>
        /// <param name="database">The Gartarel database which will get the role.</param>
        public abstract void CreateGartarelRole(string database);
        /// <summary>
        /// Checks whether the given database exists.
        /// </summary>
        /// <returns>
        /// True if the database exists.
        /// </returns>
        public abstract bool DatabasesExists(string database);
        /// <summary>
        /// Creates a database (and its collation) with the given name.
        /// </summary>
        /// <param name="database">The database to create.</param>
        /// <returns>false on error (check the log).</returns>
        public abstract bool CreateDatabase(string database);
        /// <summary>
        /// Closes all connections.
        /// </summary>
        public abstract void CloseAllConnections();
        /// <summary>
        /// Drops and returns all specified database's foreign keys. Afterwards, the database has no foreign keys defined anymore!
        /// </summary>
        /// <returns>The new list of foreign key descriptions.</returns>
        public abstract List<ForeignKeyDescriptor> DropAllForeignKeys();
        /// <summary>
        /// Adds all specified foreign keys to database.
        /// </summary>
        /// <param name="fks">The list of foreign key descriptions.</param>
        public abstract void AddForeignKeys(List<ForeignKeyDescriptor> fks);
        /// <summary>
        /// Backs up the user database.
        /// </summary>
        /// <param name="destinationPath">The path of the backup archive</param>
        public abstract void BackupUserDatabase(string destinationPath);
        /// <summary>
        /// Backs up the named database.
        /// </summary>
        /// <param name="destinationPath">The path of the backup archive</param>
        /// <param name="dbName">The database to back up.</param>
        public abstract void BackupNamedDatabase(string destinationPath, string dbName);

        /// <summary>
        /// Drops the database.
        /// </summary>
        /// <param name="database">The database to drop.</param>
        public abstract bool DropDatabase(string database);
        /// <summary>
        /// Removes all data stored in the database.
        /// </summary>
        public abstract void DeleteAllTableData();
        /// <summary>
        /// Restores database from backup.
        /// </summary>
        public abstract bool RestoreUserDatabase(string backupSource, string destinationDatabase);
        /// <summary>
        /// Makes a Gartarel client database compatible with the SyncFramework adapter.
        /// </summary>
        /// <param name="isClientDb">True if to prepare the client database, else the server database.</param>
        /// <param name="database">The database to make SyncFramework compatible.</param>
        public abstract void MakeDbSyncFrameworkCompatible(bool isClientDb, string database);
        /// <summary>
        /// Gets the tag of the database.
        /// </summary>
        /// <returns>The current database tag.</returns>
        public abstract string GetClientId();
        /// <summary>
        /// Gets the sync stats string.
        /// </summary>
        /// <param name="single">If single sync, it is false so it does not write to the database, but just gives it back.</param>
        /// <returns>Returns a string with the sync stats.</returns>
        public abstract object GetSyncStats(bool single, string actingUser);
        /// <summary>
        /// Returns nothing, so an override can only act through its own state or side effects. No
        /// result reaches the caller.
        /// </summary>
        public abstract void getIdHash();
        /// <summary>
        /// The days argument is passed through unchanged. Each back end decides which appointments
        /// it covers and which columns the DataTable has.
        /// </summary>
        public abstract System.Data.DataTable GetSingleApptData(int days);
        /// <summary>
        /// Same signature as GetSingleApptData. Callers that need both kinds of appointment call
        /// the two methods separately and get two tables.
        /// </summary>
        public abstract System.Data.DataTable GetRecApptData(int days);
        /// <summary>
        /// Gets a range of notes.
        /// </summary>
        /// <param name="start">Start index.</param>
        /// <param name="end">End index.</param>
        /// <returns>A DataTable with some special entry names.</returns>
        public abstract System.Data.DataTable GetNotesByRange(int start, int end);
        /// <summary>
        /// Get contacts by birthday.
        /// </summary>
        /// <param name="rights">Rights of the user.</param>
        /// <param name="start">Start date.</param>
        /// <param name="end">End date.</param>
        /// <returns>A data table in which all contacts have the start and end months in between.</returns>
        public abstract System.Data.DataTable GetContactsByBirthday(string[] rights, System.DateTime start, System.DateTime end);
        /// <summary>
        /// Gets a range of contacts.
        /// </summary>
        /// <param name="start">Start index.</param>
        /// <param name="end">End index.</param>
        /// <returns>A DataTable with some special entry names.</returns>
        public abstract System.Data.DataTable GetContactsByRange(int start, int end);
        /// <summary>
        /// Gets a range of contacts, where all entries begin with a special letter.
        /// </summary>
        /// <param name="start">Start index.</param>
        /// <param name="end">End index.</param>
        /// <param name="letter">Letter that should be in all entries</param>
        /// <returns>A DataTable with some special entry names.</returns>
        public abstract System.Data.DataTable GetContactsByRangeAndLetter(int start, int end, string letter);
        /// <summary>
        /// Gets a range of tasks.
        /// </summary>
        /// <param name="start">Start index.</param>
        /// <param name="end">End index.</param>
        /// <returns>A DataTable with some special entry names.</returns>
        public abstract System.Data.DataTable GetTasksByRange(int start, int end);
        /// <summary>
        /// Gets the count of all contact items in contact folder including the trash.
        /// </summary>
        /// <returns>The count.</returns>
        public abstract int GetContactItemCount();
        /// <summary>
        /// Gets the count of all contact items beginning with the special letter
        /// in contact folder including the trash.
        /// </summary>
        /// <param name="letter">The starting letter for the contacts to be counted.</param>
        /// <returns>The count.</returns>
        public abstract int GetContactItemCountLetter(string letter);
        /// <summary>
        /// Gets the count of all note items in notes folder including the trash.
        /// </summary>
        /// <returns>The count.</returns>
        public abstract int GetNoteItemCount();
        /// <summary>
        /// The type and its assembly are given as names, not as a Type object, so nothing here
        /// checks that either one exists.
        /// </summary>
        public abstract void RegisterXPObjectType(string typeName, string assemblyName);
        /// <summary>
        /// Returns the log as a DataTable. Its columns are defined by the back end, not by this
        /// class.
        /// </summary>
        public abstract System.Data.DataTable GetLogtable();
        /// <summary>
        /// Returns a bool result, unlike SwitchLogging, so the caller can tell whether the log was
        /// removed.
        /// </summary>
        public abstract bool DeleteLogtable();
        /// <summary>
        /// A single flag both enables and disables logging. Passing false turns it off; this call
        /// does not read the log or remove it.
        /// </summary>
        public abstract void SwitchLogging(bool loggingEnable);
        /// <summary>
        /// Updates the anchors in the server db, needed for addnewClient on the server side.
        /// </summary>
        public abstract bool UpdateAnchorsInServerDB(string database);
        /// <summary>
        /// Gets the infos from the DB needed for restore labeling.
        /// </summary>
        /// <returns>A string containing db name, last modified and the item count.</returns>
        public abstract string GetDatabaseInfosForRestore(string database);
        /// <summary>
        /// Changes the database guid.
        /// </summary>
        public abstract void ChangeDatabaseGuid(string database);
        /// <summary>
        /// Takes the database by name, like the other per-database operations. It does not use the
        /// credentials stored by SetUserCredentials through a parameter.
        /// </summary>
        public abstract void ConvertStandAloneToServer(string database);
        /// <summary>
        /// Gets folder access matrix from database.
        /// </summary>
        /// <param name="userId">Acting user id.</param>
        /// <returns>The folder access matrix.</returns>
        public abstract Dictionary<int, List<string>> GetFolderAccessMatrix(string userId);
        /// <summary>
        /// Gets the infos from the DB needed for the backup/restore wizard.
        /// </summary>
        /// <returns>True if the infos could be read.</returns>
        public abstract bool GetDatabaseInfos(string database, out int syncItemCount, out System.DateTime sfLastModified);
        /// <summary>
        ///  Gets the User infos from the Database Table.
        /// </summary>
        /// <returns>User data in a dataset.</returns>
        public abstract DataSet GetUser();
        /// <summary>
        /// Internal abstract, so only types in this assembly can derive from DataLayer. A subclass
        /// outside it could not override this member.
        /// </summary>
        internal abstract bool HasDbAccess();
        /// <summary>
        /// Internal like HasDbAccess. Outside code cannot call it and must rely on the public
        /// members.
        /// </summary>
        internal abstract bool HasUsers();

        /// <summary>
        /// Returns an empty user name.
        /// </summary>
        /// <param name="wildUserName">Not used.</param>
        /// <returns>An empty string.</returns>
        public static string MakeSafeUserName(string wildUserName)
        {
            // The argument is never read, so every call returns an empty string whatever name is
            // passed.
            string safeName = "";


            return safeName;
        }

        /// <summary>
        /// Returns an empty database name.
        /// </summary>
        /// <param name="wildDatabaseName">Not used.</param>
        /// <returns>An empty string.</returns>
        public static string MakeSafeDatabaseName(string wildDatabaseName)
        {
            // The same as MakeSafeUserName. The argument is ignored, and every call returns an
            // empty string.
            string safeName = "";

            return safeName;
        }
    }
}
