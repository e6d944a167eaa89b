/*
 * Implements the WCF sync service over a Firebird database. The four sync operations delegate to
 * one FirebirdServerSyncProvider created per service instance. Failures are logged through Tracer
 * and mostly turned into empty results rather than faults. The check operations compare client
 * input with server values: the network password, the protocol number 47, the license-bounded
 * REGISTEREDCLIENTS table and the GUID in METAGUID. Two static helpers read and delete
 * REGISTEREDCLIENTS rows for management use, opening their own connection each time.
 */
#region

using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using BLL;
using BLL.Management;
using BLL.Shared;
using BLL.Trace;
using FirebirdSql.Data.FirebirdClient;
using Microsoft.Synchronization.Data;
#endregion

namespace SFService {
    public class Service1: IService1
    {
        /// <summary>
        /// Created in the constructor and shared by all sync calls on this instance, so its
        /// lifetime follows WCF's instancing of Service1.
        /// </summary>
        private FirebirdServerSyncProvider _serverSyncProvider;
        
        public Service1()
        {
            _serverSyncProvider = new FirebirdServerSyncProvider();
        }

        [DebuggerNonUserCode]
        public virtual SyncContext ApplyChanges(SyncGroupMetadata groupMetadata, DataSet dataSet, SyncSession syncSession)
        {
            // If the provider call throws, result keeps this fresh, empty context, because the
            // assignment never happens.
            SyncContext result = new SyncContext();
            try {
                result = _serverSyncProvider.ApplyChanges(groupMetadata, dataSet, syncSession);
                return result;
            }
            catch (SessionVariableException e)
            {
                // A SessionVariableException is logged with the name of the session parameter that
                // failed and is not rethrown, so the client receives an empty SyncContext.
                Tracer.Instance.WriteLine("SyncContext ApplyChanges: \r\n" + e.TargetSite + " \r\n" + e.SyncStage + " \r\n" + e.SyncSource + " \r\n" + e.Source + " \r\n" + e.Parameter.ParameterName + " \r\n" + e.HelpLink + " \r\n");
                return result;
            }
            catch (Exception e) {
                // Every other exception is logged and rethrown, so WCF returns it to the client as
                // a fault.
                Tracer.Instance.WriteLine("SyncContext ApplyChanges: \r\n" + e);
                throw;
            }            
        }

        [DebuggerNonUserCode]
        public virtual SyncContext GetChanges(SyncGroupMetadata groupMetadata, SyncSession syncSession)
        {
            // Unlike ApplyChanges, GetChanges swallows all exceptions and returns an empty
            // context, so a failed download looks like a download with no changes.
            SyncContext result = new SyncContext();
            try
            {
                result = _serverSyncProvider.GetChanges(groupMetadata, syncSession);
                return result;
            }
            catch (Exception e)
            {
                Tracer.Instance.WriteLine("SyncContext GetChanges: \r\n" + e);
                return result;
            }
        }

        [DebuggerNonUserCode]
        public virtual SyncSchema GetSchema(Collection<string> tableNames, SyncSession syncSession)
        {
            SyncSchema result = new SyncSchema();
            try
            {
                result = _serverSyncProvider.GetSchema(tableNames, syncSession);
                return result;
            }
            catch (Exception e)
            {
                Tracer.Instance.WriteLine("SyncSchema GetSchema: \r\n" + e);
                return result;
            }
        }

        [DebuggerNonUserCode]
        public virtual SyncServerInfo GetServerInfo(SyncSession syncSession)
        {
            // Starts as null rather than a new object, so on failure the client receives null here
            // but empty objects from GetChanges and GetSchema.
            SyncServerInfo result = null;
            try
            {
                result = _serverSyncProvider.GetServerInfo(syncSession);
                return result;
            }
            catch (Exception e)
            {
                Tracer.Instance.WriteLine("SyncServerInfo GetServerInfo: \r\n" + e);
                return result;
            }
        }

        public bool WCFLogin(string userInformation, string netzwerkPasswort) {
            // userInformation must not be null. The first three space-separated parts are used
            // only to format the failure trace.
            var userParameter = userInformation.Split(' ');
            // Success depends only on the password matching App.LoginSession.NetworkPassword
            // exactly; the user information is never checked.
            if (App.LoginSession.NetworkPassword == netzwerkPasswort) {
                return true;
            }
            if (userParameter.Length > 2) {
                Tracer.Instance.WriteLine("WCFLogin failed: " + userParameter[0] + " " + userParameter[1] +
                                          "\r\n" + userParameter[2]);
            }
            else {
                Tracer.Instance.WriteLine("WCFLogin failed: " + userInformation);
            }
            return false;
        }

        public bool CheckSyncProtocoll(string userInformation, int protocollNumber) {
            var userParameter = userInformation.Split(' ');
            // The client must send exactly 47. Any other value is refused and logged together with
            // both numbers.
            if (47 == protocollNumber) {
                return true;
            }
            if (userParameter.Length > 2) {
                Tracer.Instance.WriteLine("CheckSyncProtocoll failed: " + userParameter[0] + " " + userParameter[1] +
                                          "\r\n" + userParameter[2] + " Server: " + 47 + " != Client:" + protocollNumber);
            }
            else {
                Tracer.Instance.WriteLine("CheckSyncProtocoll failed: " + userInformation);
            }
            return false;
        }

        public bool CheckLicense(string userInformation, string clientId) {
            // The connection is opened inside the try block below and closed on each of its
            // returning paths.
            FbConnection connection = new FbConnection(App.GetDefaultConnectionString());

            int licenseCount = Info.Instance.GetEffectiveUserLicenses(ProductDefs.SafeSCAN);

            // Each license allows two registered clients; Int32.MaxValue is left as is. For
            // example, 5 licenses give a cap of 10 clients.
            if (licenseCount < Int32.MaxValue) {
                licenseCount *= 2;
            }

            string sqlIsRegisteredClient = "SELECT COUNT(*) FROM \"REGISTEREDCLIENTS\" WHERE CLIENTID = @clientId;";
            string sqlClientCount = "SELECT COUNT(*) FROM \"REGISTEREDCLIENTS\"";
            // clientId must parse as a Guid. This runs before the try block, so a malformed or
            // null id throws to the caller instead of returning false.
            string clientIdHash = (new Guid(clientId)).GetHashCode().ToString();
            string sqlInsertNewClient = "INSERT INTO \"REGISTEREDCLIENTS\" (CLIENTID, CLIENTIDHASH, CLIENTINFORMATION, LASTLOGIN) Values  (@clientId, @clientIdHash, @clientInformation, @lastLogin);";
            string sqlUpdateClient = "UPDATE \"REGISTEREDCLIENTS\" SET LASTLOGIN = @lastLogin, CLIENTINFORMATION = @clientInformation WHERE CLIENTID = @clientId;";
            // Stored as text in the current culture's format; GetPartnershipInfos parses it back
            // with Convert.ToDateTime.
            string lastLogin = DateTime.Now.ToString();
            string clientInformation = userInformation ?? string.Empty;

            try {
                connection.Open();
                FbCommand selectCount = new FbCommand(sqlIsRegisteredClient, connection);
                selectCount.Parameters.AddWithValue("@clientId", clientId);
                // Exactly one existing row means a known client: its login time and information
                // are refreshed and it is accepted without counting licenses. A count of 0 or more
                // than 1 continues to the capacity check.
                if (Convert.ToInt32(selectCount.ExecuteScalar()) == 1) {
                    selectCount = new FbCommand(sqlUpdateClient, connection);
                    selectCount.Parameters.AddWithValue("@lastLogin", lastLogin);
                    selectCount.Parameters.AddWithValue("@clientInformation", clientInformation);
                    selectCount.Parameters.AddWithValue("@clientId", clientId);
                    selectCount.ExecuteNonQuery();
                    connection.Close();
                    return true;
                }
                selectCount = new FbCommand(sqlClientCount, connection);
                // The cap counts all registered rows. With a cap of 10, 9 existing rows lets this
                // client in as the tenth, while 10 refuses it.
                if (Convert.ToInt32(selectCount.ExecuteScalar()) >= licenseCount) {
                    connection.Close();
                    Tracer.Instance.WriteLine("CheckLicense, max licenseCount reached: " + userInformation);
                    return false;
                }
                // A new client is registered with its hash before true is returned, so later calls
                // with the same id take the update path above.
                selectCount = new FbCommand(sqlInsertNewClient, connection);
                selectCount.Parameters.AddWithValue("@clientId", clientId);
                selectCount.Parameters.AddWithValue("@clientIdHash", clientIdHash);
                selectCount.Parameters.AddWithValue("@clientInformation", clientInformation);
                selectCount.Parameters.AddWithValue("@lastLogin", lastLogin);
                selectCount.ExecuteNonQuery();
                connection.Close();
                return true;
            }
            catch (Exception e) {
                Tracer.Instance.WriteLine("CheckLicense failed: " + userInformation + "\r\n"  + e);
                return false;
            }
        }

        public string CheckServerGuid(string userInformation) {
            FbConnection connection = new FbConnection(App.GetDefaultConnectionString());

            string sqlGetGuid = "SELECT GUIDMETA FROM METAGUID";
            var userParameter = userInformation.Split(' ');
            try {
                connection.Open();
                FbCommand fbCommand = new FbCommand(sqlGetGuid, connection);
                // Returns the first row's GUIDMETA, or null if the table is empty. A value that
                // cannot be cast to string is caught below and also gives null.
                string sGuid = (string) fbCommand.ExecuteScalar();
                connection.Close();
                return sGuid;
            }
            catch (Exception e) {
                if (userParameter.Length > 2) {
                    Tracer.Instance.WriteLine("CheckServerGuid failed: " + userParameter[0] + " " + userParameter[1] +
                                              "\r\n" + userParameter[2] + e);
                }
                else {
                    Tracer.Instance.WriteLine("CheckServerGuid failed: " + userInformation +
                                              "\r\n" + e);
                }
                return null;
            }
        }

        /// <summary>
        /// Lists every registered client as a PartnershipInfo, each stamped with the single server
        /// GUID. Any exception, including an unparsable CLIENTID or LASTLOGIN, discards all rows
        /// read so far and returns an empty list.
        /// </summary>
        public static BindingList<PartnershipInfo> GetPartnershipInfos() {
            BindingList<PartnershipInfo> bl = new BindingList<PartnershipInfo>();

            FbConnection connection = null;
            try {
                Guid serverGuid = Guid.Empty;
                connection = new FbConnection(App.GetDefaultConnectionString());
                connection.Open();
                string sqlGetGuid = "SELECT GUIDMETA FROM \"METAGUID\"";
                FbCommand fbCommand = new FbCommand(sqlGetGuid, connection);
                FbDataReader reader = fbCommand.ExecuteReader();
                if (reader.Read()) {
                    // Concatenating with "" turns DB null into an empty string, which the Guid
                    // constructor then rejects. If METAGUID has no rows, serverGuid stays
                    // Guid.Empty.
                    serverGuid = new Guid("" + reader["GUIDMETA"]);
                }

                string sqlCommandString = "SELECT CLIENTID, CLIENTINFORMATION, LASTLOGIN FROM \"REGISTEREDCLIENTS\"";
                fbCommand = new FbCommand(sqlCommandString, connection);
                reader = fbCommand.ExecuteReader();
                while (reader.Read()) {
                    var partnershipInfo = new PartnershipInfo {
                        ClientId = new Guid("" + reader["CLIENTID"]),
                        LastSynced = Convert.ToDateTime("" + reader["LASTLOGIN"]),
                        Name = ("" + reader["CLIENTINFORMATION"]).Trim(),
                        ServerId = serverGuid
                    };
                    bl.Add(partnershipInfo);
                }

                Tracer.Instance.WriteLine("GetPartnershipInfos():", Tracer.MessageTypes.DEBUG);
                foreach(PartnershipInfo p in bl) {
                    Tracer.Instance.WriteLine("  - " + p,Tracer.MessageTypes.DEBUG);
                }

                return bl;
            }
            catch (Exception ex) {
                Tracer.Instance.WriteLine(ex.ToString());
                return new BindingList<PartnershipInfo>();
            }
            finally {
                // The connection is closed on success and on failure, since the catch only logs.
                if (connection != null) {
                    connection.Close();
                }
            }
        }

        public static void DeletePartnership(String value) {
            FbConnection connection = null;
            
            try {
                Tracer.Instance.WriteLine("DeletePartnership(" + value + ")", Tracer.MessageTypes.DEBUG);
                // value is expected as a 36-character server GUID string followed directly by the
                // client id. A shorter value throws here and is only logged, so nothing is
                // deleted.
                var serverId = value.Substring(0, 36);
                var clientId = value.Substring(36);
                Tracer.Instance.WriteLine("ServerId: " + serverId + ", ClientId: " + clientId, Tracer.MessageTypes.DEBUG);

                connection = new FbConnection(App.GetDefaultConnectionString());
                connection.Open();
                
                // Rows are deleted by client id alone, and the result count is logged; zero means
                // no matching client was registered.
                string sqlDeleteClientById = "DELETE FROM \"REGISTEREDCLIENTS\" WHERE CLIENTID=@clientId";
                var fbCommand = new FbCommand(sqlDeleteClientById, connection);
                fbCommand.Parameters.AddWithValue("@clientId", clientId);
                var result = fbCommand.ExecuteNonQuery();
                Tracer.Instance.WriteLine(sqlDeleteClientById + " - Result: " + result, Tracer.MessageTypes.DEBUG);

            }
            catch (Exception ex) {
                Tracer.Instance.WriteLine(ex.ToString());
            }
            finally {
                if (connection != null) {
                    connection.Close();
                }
            }
        }
    }
}
