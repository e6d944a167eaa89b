/*
 * Connects the shared data-layer contract to a Microsoft Access file opened through the Jet 4.0
 * OLE DB provider. SetUserCredentials stores the database name, login and password in the
 * inherited fields, and GetUserConnectionString_UTF8 later reads the password back into the
 * connection string, so the credentials must be set before that string is built. Root-level
 * requests return a fixed message text instead of a connection string, and CloseAllConnections
 * only writes a trace entry. Most of the remaining overrides raise NotImplementedException, so
 * callers must know which layer they hold before using server, backup or query features.
 */
using System.Collections.Generic;
using System.Data;
using System;
using BLL.Trace;
using DAL;

namespace BLL.DAL
{
    /// <summary>
    /// Everything reaches this class through DataLayer, so any caller holding the base type can
    /// land on a member here that raises instead of returning.
    /// </summary>
    public class AccessFileDataLayer : DataLayer
    {
        /// <summary>
        /// Reading this property raises an exception rather than returning false, so a caller that
        /// checks root access first must catch it or must not be given this layer.
        /// </summary>
        public override bool IsRootAccessOk
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Not supported for Access databases.
        /// </summary>
        /// <param name="rootLogin">Not used.</param>
        /// <param name="rootPassword">Not used.</param>
        public override void SetRootCredentials(string rootLogin, string rootPassword)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Implementation of abstract method, returns a not supported message.
        /// </summary>
        /// <param name="database">Not used.</param>
        /// <returns>A not supported message.</returns>
        public override string GetRootConnectionString_ISO8859_1(string database)
        {
            // The message is returned as an ordinary string, so a caller cannot tell it from a
            // real connection string by its type. The database argument is ignored.
            return "AccessFileDataLayer::GetRootConnectionString() - Not supported.";
        }

        /// <summary>
        /// Implementation of abstract method, returns a not supported message.
        /// </summary>
        /// <param name="database">Not used.</param>
        /// <returns>A not supported message.</returns>
        public override string GetRootConnectionString_UTF8(string database)
        {
            // Returns the same fixed text as the ISO8859_1 variant. No encoding setting is added
            // because no root connection is built.
            return "AccessFileDataLayer::GetRootConnectionString() - Not supported.";
        }

        /// <summary>
        /// Stores the login name of the branch, password and database name.
        /// </summary>
        /// <param name="dbName">Together with userName used for identification.</param>
        /// <param name="userLogin">Together with dbName used for identification.</param>
        /// <param name="userPassword">Access password for user and database.</param>
        public override void SetUserCredentials(string dbName, string userLogin, string userPassword)
        {
            // The parameter has a different name from the field, so no this. qualifier is needed
            // here. For the next two assignments the parameters shadow the inherited fields, so
            // the qualifier is what makes the values reach the fields.
            userDatabase = dbName;
            this.userLogin = userLogin;
            this.userPassword = userPassword;
        }

        /// <summary>
        /// Only userPassword from SetUserCredentials appears in the result; the login is stored but
        /// not used by Jet. The name says UTF8, but no charset option is added.
        /// </summary>
        public override string GetUserConnectionString_UTF8()
        {
            // Values are concatenated as they are. For example, databaseName "C:\data\pim.mdb" and
            // password "x" give "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=C:\data\pim.mdb;Jet
            // OLEDB:Database Password=x;".
            return "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + databaseName + ";Jet OLEDB:Database Password=" + userPassword + ";";
        }

        public override void CreateDatabaseUser(string dbName, string dbUserLogin, string pwd)
        {
            throw new NotImplementedException();
        }

        public override bool DatabasesExists(string database)
        {
            throw new NotImplementedException();
        }

        public override bool CreateDatabase(string database)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Closes all open connections.
        /// </summary>
        /// <remarks>Not re-implemented since there's only one connection...</remarks>
        public override void CloseAllConnections()
        {
            // The method logs a FailureAudit entry and returns normally without closing anything,
            // so callers that close all connections before a file operation carry on without an
            // exception.
            Tracer.Instance.WriteLine("AccessFileDataLayer does not support CloseAllConnections() feature.", Tracer.MessageTypes.FailureAudit);
        }

        public override List<ForeignKeyDescriptor> DropAllForeignKeys()
        {
            throw new System.NotImplementedException();
        }

        public override void AddForeignKeys(List<ForeignKeyDescriptor> fks)
        {
            throw new System.NotImplementedException();
        }

        public override void BackupUserDatabase(string destinationPath)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Reading this property raises an exception, even though SetUserCredentials stores the
        /// database name in the userDatabase field.
        /// </summary>
        public override string UserDatabase
        {
            get { throw new System.NotImplementedException(); }
        }

        public override bool DropDatabase(string database)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Not supported for Access databases.
        /// </summary>
        /// <param name="wildUserName">Not used.</param>
        public new static string MakeSafeUserName(string wildUserName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Not supported for Access databases.
        /// </summary>
        /// <param name="wildDatabaseName">Not used.</param>
        public new static string MakeSafeDatabaseName(string wildDatabaseName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Not implemented for Access databases.
        /// </summary>
        /// <param name="backupSource">Filename of Access DB to restore (overwrite current DB).</param>
        public override bool RestoreUserDatabase(string backupSource, string destinationDatabase)
        {
            throw new NotImplementedException();
        }

        public override void MakeDbSyncFrameworkCompatible(bool isClientDb, string database)
        {
            throw new NotImplementedException();
        }

        public override void DeleteAllTableData()
        {
            throw new NotImplementedException();
        }

        public override string GetClientId()
        {
            throw new NotImplementedException();
        }

        public override object GetSyncStats(bool single, string actingUser)
        {
            throw new NotImplementedException();
        }

        public override void getIdHash()
        {
            throw new NotImplementedException();
        }

        public override System.Data.DataTable GetNotesByRange(int start, int end)
        {
            throw new NotImplementedException();
        }

        public override int GetNoteItemCount()
        {
            throw new NotImplementedException();
        }

        public override System.Data.DataTable GetSingleApptData(int days)
        {
            throw new NotImplementedException();
        }

        public override void BackupNamedDatabase(string destinationPath, string dbName)
        {
            throw new NotImplementedException();
        }

        public override System.Data.DataTable GetRecApptData(int days)
        {
            throw new NotImplementedException();
        }

        public override void GrantAllTo(string userOrRole, string database)
        {
            throw new NotImplementedException();
        }

        public override void AddUserToGartarelRole(string database, string dbUserLogin)
        {
            throw new NotImplementedException();
        }

        public override void CreateGartarelRole(string database)
        {
            throw new NotImplementedException();
        }

        public override void RegisterXPObjectType(string typeName, string assemblyName)
        {
            throw new System.NotImplementedException();
        }

        public override DataTable GetContactsByRange(int start, int end)
        {
            throw new NotImplementedException();
        }

        public override System.Data.DataTable GetContactsByBirthday(string[] rights, System.DateTime start, System.DateTime end)
        {
            throw new NotImplementedException();
        }

        public override int GetContactItemCount()
        {
            throw new NotImplementedException();
        }

        public override System.Data.DataTable GetTasksByRange(int start, int end)
        {
            throw new NotImplementedException();
        }

        public override System.Data.DataTable GetLogtable()
        {
            throw new NotImplementedException();
        }

        public override bool DeleteLogtable()
        {
            throw new NotImplementedException();
        }

        public override void SwitchLogging(bool loggingEnable)
        {
            throw new NotImplementedException();
        }

        public override System.Data.DataTable GetContactsByRangeAndLetter(int start, int end, string letter)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// A caller that builds folder rights from this matrix gets an exception here instead of an
        /// empty dictionary, so it must not treat an Access layer as having no access rules.
        /// </summary>
        public override Dictionary<int, List<string>> GetFolderAccessMatrix(string userId)
        {
            throw new NotImplementedException();
        }

        public override bool UpdateAnchorsInServerDB(string database)
        {
            throw new NotImplementedException();
        }

        public override string GetDatabaseInfosForRestore(string database)
        {
            throw new NotImplementedException();
        }

        public override void ChangeDatabaseGuid(string database)
        {
            throw new NotImplementedException();
        }

        public override void ConvertStandAloneToServer(string database)
        {
            throw new NotImplementedException();
        }

        public override int GetContactItemCountLetter(string letter)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// This method raises before either out parameter is assigned, so a caller never sees a
        /// false return or default counts from it.
        /// </summary>
        public override bool GetDatabaseInfos(string database, out int syncItemCount, out DateTime sfLastModified)
        {
            throw new NotImplementedException();
        }

        public override DataSet GetUser()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The internal checks are reachable only from within the same assembly. They raise in the
        /// same way as the public stubs, so internal checks for database access or users cannot be
        /// run against an Access file.
        /// </summary>
        internal override bool HasDbAccess()
        {
            throw new NotImplementedException();
        }

        internal override bool HasUsers()
        {
            throw new NotImplementedException();
        }
    }
}
