/*
 * Drives one client's synchronization with a server over a WCF net.tcp channel and reports its
 * progress as a small state machine. Sync calls InitWcfClient to open the channel and build the
 * sync agent. It then checks the server GUID stored in the local Firebird database, the login, the
 * protocol number and the license, and only then runs the agent. Every outcome ends in one
 * ClientState value. Progress reports from the agent pass through syncAgent_SyncProgressChanged
 * into ClientState and CurrentSyncTable, and LocalizedReadableState turns those into display text.
 * StartBackgroundSync repeats Sync on a background thread, and SuspendBackgroundSync aborts that
 * thread and closes the channel.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Windows.Forms;
using System.Data;
using FirebirdSql.Data.FirebirdClient;
using BLL.Trace;
using SFClient.Properties;
using System.Threading;


namespace SFClient
{
	/// <summary>
	/// StatusChanged and SyncProgressChanged are raised on whichever thread runs Sync, which is the
	/// BackgroundSyncer thread when it is started through StartBackgroundSync, and no member here
	/// takes a lock.
	/// </summary>
	public class Client
	{
        #region Nested Types

        /// <summary>
        /// The first four values track a sync in progress, and the success and failure values are
        /// the final results that Sync leaves behind.
        /// </summary>
        public enum ClientStates
        {
            /// <summary>
            /// This is the default value of clientState, so a new Client reports NC_DISCONNECTED
            /// until InitWcfClient sets Initializing.
            /// </summary>
            Unknown,
            Initializing,
            Connecting,
            Synchronizing,
            CompleteSuccess,
            /// <summary>
            /// Sync sets this when InitWcfClient fails and also for any exception caught during
            /// Sync, so it covers more than a refused connection.
            /// </summary>
            FailureCanNotConnect,
            FailureInvalidCredentials,
            FailureInsufficientLicenses,
            FailureInvalidVersion,
            /// <summary>
            /// Set when the local database already holds a server GUID that differs from the one
            /// the server returns.
            /// </summary>
            FailureInvalidServer,
            // The names the main window waits on while a sync runs.
            starting = Initializing,
            /// <summary>
            /// These aliases share their underlying values with the states above, so ClientState ==
            /// dirty is true exactly while the state is Connecting.
            /// </summary>
            dirty = Connecting,
            working = Synchronizing
        }

        #endregion
		
		#region Fields

        /// <summary>
        /// Raised by the ClientState and CurrentSyncTable setters, and only when the new value
        /// differs from the stored one.
        /// </summary>
        public event EventHandler StatusChanged;

        /// <summary>
        /// Writing this public field directly bypasses the ClientState setter, so StateTime is not
        /// updated and StatusChanged is not raised.
        /// </summary>
        public ClientStates clientState;
        /// <summary>
        /// Ordinal of the table being synced; it resets to 1 on XPObjectType, goes up by one on
        /// every other table change, and is never reset anywhere else.
        /// </summary>
        private int currentSyncTableNum;
        /// <summary>
        /// Time of the last ClientState change; LocalizedReadableState shows it as the completion
        /// time.
        /// </summary>
        private DateTime StateTime;
        /// <summary>
        /// The host:port text built in InitWcfClient; it stays null until then and fills the
        /// connecting, syncing and cannot-connect messages.
        /// </summary>
        private string serverDisplayName;
        /// <summary>
        /// Replaced on every InitWcfClient call, and closed by Sync's finally block, by Close and
        /// by SuspendBackgroundSync.
        /// </summary>
        private WCFTest.Service1Client wcfClient;
        private GartarelSyncAgent syncAgent;
        private string serverName;
        private int serverPort;
        private string connStr;
        private string actingUser;
        /// <summary>
        /// Assigned only after Synchronize returns, so a failed sync leaves the value from the last
        /// successful run in place.
        /// </summary>
        private Microsoft.Synchronization.Data.SyncStatistics syncStats;
		
		#endregion

        #region Properties

        public ClientStates ClientState
        {
            get { return clientState; }
            set
            {
                // The early return stops repeated progress reports from raising StatusChanged
                // again and from moving StateTime.
                if (value == clientState) return;

                clientState = value;
                StateTime = DateTime.Now;
                if (StatusChanged != null)
                    StatusChanged(this, new EventArgs());
            }
        }

        private string currentSyncTable="";
        public string CurrentSyncTable
        {
            get { return currentSyncTable; }
            set
            {
                if (value == currentSyncTable) return;

                currentSyncTable = value;

                // Example: the table sequence XPObjectType, User, Folder gives numbers 1, 2 and 3.
                // The same table reported twice in a row is caught by the early return above, so
                // it is counted only once.
                if (currentSyncTable == "XPObjectType") currentSyncTableNum = 1;
                else currentSyncTableNum++;
                
                if (StatusChanged != null)
                    StatusChanged(this, new EventArgs());
            }
        }

        public int CurrentSyncTableNum
        {
            get { return currentSyncTableNum; }
        }

        /// <summary>
        /// Maps the raw table name to a localized object label. Several tables share one label, and
        /// any name not listed, including the initial empty string, falls back to
        /// OBJNAME_OBJECTINFO.
        /// </summary>
        public string LocalizedReadableSyncTable
        {
            get
            {                
                if (CurrentSyncTable == "XPObjectType") return BLL.Resources.Strings.OBJNAME_OBJECTINFO;
                else if (CurrentSyncTable == "SyncronizableItem") return BLL.Resources.Strings.OBJNAME_OBJECTINFO;
                else if (CurrentSyncTable == "User") return BLL.Resources.Strings.OBJNAME_USER;
                else if (CurrentSyncTable == "Folder") return BLL.Resources.Strings.OBJNAME_FOLDER;
                else if (CurrentSyncTable == "ApptFolder") return BLL.Resources.Strings.OBJNAME_FOLDER;
                else if (CurrentSyncTable == "ContactFolder") return BLL.Resources.Strings.OBJNAME_FOLDER;
                else if (CurrentSyncTable == "CustomField") return BLL.Resources.Strings.OBJNAME_CUSTFIELD;
                else if (CurrentSyncTable == "FolderItem") return BLL.Resources.Strings.OBJNAME_FOLDERITEM;
                else if (CurrentSyncTable == "FolderRecurItem") return BLL.Resources.Strings.OBJNAME_FOLDERRECURITEM;
                else if (CurrentSyncTable == "FolderContactItem") return BLL.Resources.Strings.OBJNAME_CONTACT;
                else if (CurrentSyncTable == "FolderApptItem") return BLL.Resources.Strings.OBJNAME_APPT;
                else if (CurrentSyncTable == "FolderNoteItem") return BLL.Resources.Strings.OBJNAME_NOTE;
                else if (CurrentSyncTable == "FolderTaskItem") return BLL.Resources.Strings.OBJNAME_TASK;
                else if (CurrentSyncTable == "Group") return BLL.Resources.Strings.OBJNAME_GROUP;
                else if (CurrentSyncTable == "NoteFolder") return BLL.Resources.Strings.OBJNAME_FOLDER;
                else if (CurrentSyncTable == "TaskFolder") return BLL.Resources.Strings.OBJNAME_FOLDER;
                else if (CurrentSyncTable == "UserReminder") return BLL.Resources.Strings.OBJNAME_REMINDER;
                else if (CurrentSyncTable == "PhoneNumberType") return BLL.Resources.Strings.OBJNAME_PHONENUMBER;
                else if (CurrentSyncTable == "Category") return BLL.Resources.Strings.OBJNAME_CATEGORY;
                else if (CurrentSyncTable == "CustomValue") return BLL.Resources.Strings.OBJNAME_CUSTVALUE;
                else if (CurrentSyncTable == "FolderApptItemItems_Ap_DFF0F5F4") return BLL.Resources.Strings.OBJNAME_FOLDERREFERENCE;
                else if (CurrentSyncTable == "FolderContactItemConta_FE4F38FC") return BLL.Resources.Strings.OBJNAME_FOLDERREFERENCE;
                else if (CurrentSyncTable == "FolderContactItemItems_E07C250E") return BLL.Resources.Strings.OBJNAME_FOLDERREFERENCE;
                else if (CurrentSyncTable == "FolderItemFolderItems__0D3753B0") return BLL.Resources.Strings.OBJNAME_FOLDERREFERENCE;
                else if (CurrentSyncTable == "FolderRight") return BLL.Resources.Strings.OBJNAME_USERRIGHT;
                else if (CurrentSyncTable == "GroupRight") return BLL.Resources.Strings.OBJNAME_USERRIGHT;
                else if (CurrentSyncTable == "NoteFolderFolders_Fold_801F169E") return BLL.Resources.Strings.OBJNAME_FOLDERREFERENCE;
                else if (CurrentSyncTable == "PhoneNumber") return BLL.Resources.Strings.OBJNAME_PHONENUMBER;
                else if (CurrentSyncTable == "TaskFolderFolders_Fold_207F1058") return BLL.Resources.Strings.OBJNAME_FOLDERREFERENCE;
                else if (CurrentSyncTable == "UserApptReminder") return BLL.Resources.Strings.OBJNAME_REMINDER;
                else if (CurrentSyncTable == "UserRight") return BLL.Resources.Strings.OBJNAME_USERRIGHT;
                else if (CurrentSyncTable == "UserTaskReminder") return BLL.Resources.Strings.OBJNAME_REMINDER;
                else if (CurrentSyncTable == "UserUsers_GroupGroups") return BLL.Resources.Strings.OBJNAME_FOLDERREFERENCE;
                else if (CurrentSyncTable == "ContactFilter") return BLL.Resources.Strings.OBJNAME_FILTER;
                else if (CurrentSyncTable == "ATTENDEE") return BLL.Resources.Strings.OBJNAME_ATTENDEE;
                else return BLL.Resources.Strings.OBJNAME_OBJECTINFO;
            }
        }

        /// <summary>
        /// Builds the status text for the current ClientState. The placeholders are filled with
        /// serverDisplayName, the table label or StateTime, depending on the state.
        /// </summary>
        public string LocalizedReadableState
        {
            get
            {
                // The enum aliases carry the same values as the named states, so they land in the
                // same cases and need no case labels of their own.
                switch(ClientState)
                {
                    case ClientStates.Unknown:
                        return BLL.Resources.Strings.NC_DISCONNECTED;                    
                    case ClientStates.Initializing:
                        return BLL.Resources.Strings.NC_INIT;                    
                    case ClientStates.Connecting:
                        return string.Format(BLL.Resources.Strings.NC_CONNECTING, serverDisplayName);                    
                    case ClientStates.Synchronizing:
                        return string.Format(BLL.Resources.Strings.NC_SYNCING, LocalizedReadableSyncTable, serverDisplayName);                    
                    case ClientStates.CompleteSuccess:
                        // StateTime here is the moment CompleteSuccess was set, because the
                        // ClientState setter records the time on every change.
                        return string.Format(BLL.Resources.Strings.NC_SYNC_COMPLETE, StateTime);
                    case ClientStates.FailureCanNotConnect:
                        return string.Format(BLL.Resources.Strings.NC_CANTCONNECT, serverDisplayName); 
                    case ClientStates.FailureInvalidCredentials:
                        return string.Format(BLL.Resources.Strings.NC_INVALID_CREDS); 
                    case ClientStates.FailureInsufficientLicenses:
                        return string.Format(BLL.Resources.Strings.NC_InsufficientLicenses);
                    case ClientStates.FailureInvalidVersion:
                        return string.Format(BLL.Resources.Strings.NC_INVALID_VERSION);
                    case ClientStates.FailureInvalidServer:
                        return string.Format(BLL.Resources.Strings.NC_INVALID_SERVER);                   
                    // Reached only by a value cast into the enum outside its named members.
                    default:
                        return "-";
                }
            }
        }

        #endregion
		
		#region Constructors

        /// <summary>
        /// Only stores the settings; nothing connects until Sync runs. actingUser goes to
        /// GetSyncStats and is appended to the client id.
        /// </summary>
        public Client(string serverName, int serverPort, string connStr, string actingUser)
        {
            try
            {
                this.serverName = serverName;
                this.serverPort = serverPort;
                this.connStr = connStr;
                this.actingUser = actingUser;
            }
            catch (Exception x)
            {
                Tracer.Instance.WriteLine(x.ToString(), Tracer.MessageTypes.Error);            
            }
        }

        /// <summary>
        /// Leaves actingUser null, which is then passed to GetSyncStats and produces empty
        /// parentheses at the end of the client id.
        /// </summary>
        public Client(string serverName, int serverPort, string connStr)
        {
            try
            {
                this.serverName = serverName;
                this.serverPort = serverPort;
                this.connStr = connStr;
            }
            catch (Exception x)
            {
                Tracer.Instance.WriteLine(x.ToString(), Tracer.MessageTypes.Error);
            }
        }

		#endregion
		
		#region Methods

        /// <summary>
        /// Returns true once the channel is open and a new sync agent is attached to it. Any
        /// exception is traced and turned into false, which Sync reports as FailureCanNotConnect.
        /// Each call replaces both wcfClient and syncAgent, so every Sync works on a fresh channel.
        /// </summary>
        private bool InitWcfClient()
        {
            try
            {
                // Raises StatusChanged with Initializing before the connect attempt starts.
                ClientState = ClientStates.Initializing;

                serverDisplayName = serverName + ":" + serverPort;
                System.ServiceModel.NetTcpBinding binding = new System.ServiceModel.NetTcpBinding();

                binding.Name = "SFTcpBinding";
                binding.CloseTimeout = new TimeSpan(0, 1, 0);
                // Opening gives up after 10 seconds, while sending and receiving allow 24 hours,
                // so a long synchronize call is not cut off.
                binding.OpenTimeout = new TimeSpan(0, 0, 10);
                binding.SendTimeout = new TimeSpan(24, 0, 0);
                binding.ReceiveTimeout = new TimeSpan(24, 0, 0);
                binding.TransactionFlow = false;
                binding.TransferMode = System.ServiceModel.TransferMode.Buffered;
                binding.TransactionProtocol = System.ServiceModel.TransactionProtocol.OleTransactions;
                binding.HostNameComparisonMode = System.ServiceModel.HostNameComparisonMode.StrongWildcard;
                binding.ListenBacklog = 10;
                // The message and reader-quota limits are raised to the maximum so that large
                // change sets are not rejected by size checks.
                binding.MaxBufferPoolSize = 2147483647;
                binding.MaxBufferSize = int.MaxValue;
                binding.MaxReceivedMessageSize = 2147483647;

                binding.MaxConnections = 500;
                binding.ReaderQuotas.MaxDepth = int.MaxValue;
                binding.ReaderQuotas.MaxArrayLength = int.MaxValue;
                binding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
                binding.ReaderQuotas.MaxBytesPerRead = int.MaxValue;
                binding.ReaderQuotas.MaxNameTableCharCount = int.MaxValue;
                if (binding.ReliableSession != null) // null under Mono
                {
                    // An ordered reliable session whose 24-hour inactivity timeout matches the
                    // send and receive timeouts.
                    binding.ReliableSession.Enabled = true;
                    binding.ReliableSession.Ordered = true;
                    binding.ReliableSession.InactivityTimeout = new TimeSpan(24, 0, 0);
                }
                binding.Security.Mode = System.ServiceModel.SecurityMode.None;
                binding.Security.Transport.ClientCredentialType = System.ServiceModel.TcpClientCredentialType.Windows;
                binding.Security.Transport.ProtectionLevel = System.Net.Security.ProtectionLevel.EncryptAndSign;
            
                System.ServiceModel.EndpointAddress endpoint = new System.ServiceModel.EndpointAddress(
                    string.Format("net.tcp://{0}:{1}/", serverName, serverPort)); //address of the server where the service is hosted

                wcfClient = new WCFTest.Service1Client(binding, endpoint);

                // Blocks for up to the 10-second OpenTimeout, and throws into the catch blocks
                // below if the server cannot be reached.
                wcfClient.Open();
                // Under Mono, Open leaves an ambient transaction on this thread, in which every later
                // database connection of the sync would enlist (and keep the tables it reads locked).
                System.Transactions.Transaction.Current = null;

                // The agent is built on the channel that was just opened. The handler is attached
                // to each new agent, so every agent has exactly one subscription.
                syncAgent = new GartarelSyncAgent(wcfClient, connStr);
                syncAgent.SyncProgressChanged += new EventHandler<SyncProgressEventArgs>(syncAgent_SyncProgressChanged);

                return true;
            }
            catch (System.Threading.ThreadAbortException x)
            {
                // Logged as Critical because this exception arises when the sync thread is
                // aborted, as SuspendBackgroundSync does. The runtime rethrows it after this
                // block, so the false return does not reach the caller.
                Tracer.Instance.WriteLine(x.ToString(), Tracer.MessageTypes.Critical);
                return false;
            }
            catch (Exception x)
            {
                Tracer.Instance.WriteLine(x.ToString(), Tracer.MessageTypes.Error);
                return false;
            }
        }

        public Microsoft.Synchronization.Data.SyncStatistics SyncStats
        {
            get { return syncStats; }
        }

        public event EventHandler<SyncProgressEventArgs> SyncProgressChanged;

        /// <summary>
        /// Each progress report forces the Synchronizing state and updates the table name, so
        /// StatusChanged fires once per new state or table. The report is then passed on unchanged,
        /// with the agent as sender.
        /// </summary>
        private void syncAgent_SyncProgressChanged(object sender, SyncProgressEventArgs e)
        {
            ClientState = ClientStates.Synchronizing;
            CurrentSyncTable = e.TableName;
            if (SyncProgressChanged != null)
                SyncProgressChanged(sender, e);
        }
        
        /// <summary>
        /// Reads statistics from the data layer with false as the first argument, whereas Sync
        /// passes true when it refreshes singleStats.
        /// </summary>
        public BLL.SyncClient.SynchronizationSummary GetCompleteStats()
        {
            BLL.SyncClient.SynchronizationSummary completeStats = (BLL.SyncClient.SynchronizationSummary)BLL.App.Instance.DataLayer.GetSyncStats(false, actingUser);
            return completeStats;
        }
        /// <summary>
        /// Replaced after each successful Sync and left untouched when a sync fails.
        /// </summary>
        public BLL.SyncClient.SynchronizationSummary singleStats = new BLL.SyncClient.SynchronizationSummary();

        /// <summary>
        /// Returns true only after the agent's Synchronize call completes. Every other path sets a
        /// failure state and returns false, and any exception becomes FailureCanNotConnect. The
        /// finally block closes the database connection and the channel on every path.
        /// </summary>
        public bool Sync()
        {
            FbConnection conn = null;

            try
            {
                //Connect to client db and server. If success continue.                
                bool err = this.InitWcfClient();
                // The client id combines the machine name, the Windows user, the local client id
                // and actingUser. The same string is sent with the GUID check, the login and the
                // protocol check.
                string clientid = SystemInformation.ComputerName + " " + SystemInformation.UserName + " " + BLL.App.Instance.DataLayer.GetClientId() + " (" + actingUser + ")";
                // err holds InitWcfClient's success flag, so false here means the channel could
                // not be opened.
                if (!err)
                {
                    ClientState = ClientStates.FailureCanNotConnect;
                    return false;
                }

                // Set only after the channel is open and before the local database is touched.
                ClientState = ClientStates.Connecting;
                 
                conn = new FbConnection(connStr);
                conn.Open();

                #region Check servername

                string check1 = "SELECT SERVERGUID FROM METAGUID;";
                FbCommand cmd1 = new FbCommand(check1, conn);
                string t1 = null;
                // DBNull means no server GUID has been stored yet, and t1 stays null in that case.
                if (cmd1.ExecuteScalar() != System.DBNull.Value) t1 = (string)cmd1.ExecuteScalar();

                // Example: a fresh database holds NULL, so the server's GUID is written and the
                // sync goes on. A later sync against a server that returns a different GUID stops
                // here with FailureInvalidServer. Matching GUIDs skip this block entirely.
                if (t1 != wcfClient.CheckServerGuid(clientid))
                {
                    if (t1 == null)
                    {
                        //first sync 
                        string _w = " UPDATE METAGUID SET SERVERGUID = @serverGuid;";
                        cmd1 = new FbCommand(_w, conn);
                        cmd1.Parameters.AddWithValue("@serverGuid", wcfClient.CheckServerGuid(clientid));
                        cmd1.ExecuteNonQuery();
                    }
                    else
                    {
                        ClientState = ClientStates.FailureInvalidServer;
                        return false;
                    }
                }

                #endregion

                //Try to login with the passed username/pw
                if (!wcfClient.WCFLogin(clientid, BLL.App.LoginSession.NetworkPassword))
                {
                    ClientState = ClientStates.FailureInvalidCredentials;
                    return false;
                }

                //Version 
                if (!this.wcfClient.CheckSyncProtocoll(clientid, 47))
                {
                    ClientState = ClientStates.FailureInvalidVersion;
                    return false; 
                }                

                //check for valid licences
                if (!this.wcfClient.CheckLicense(SystemInformation.ComputerName + " " + SystemInformation.UserName, BLL.App.Instance.DataLayer.GetClientId()))
                {
                    ClientState = ClientStates.FailureInsufficientLicenses;
                    return false; 
                }              

                // A long call governed by the 24-hour send and receive timeouts. Progress events
                // arrive during it and move the state to Synchronizing.
                syncStats = syncAgent.Synchronize();


                singleStats = (BLL.SyncClient.SynchronizationSummary)BLL.App.Instance.DataLayer.GetSyncStats(true, actingUser);

                // Set last, so StateTime marks the moment of completion and listeners see success
                // only after singleStats has been refreshed.
                ClientState = ClientStates.CompleteSuccess;


                return true;
            }
            catch (System.Threading.ThreadAbortException x)
            {
                Tracer.Instance.WriteLine(x.ToString(), Tracer.MessageTypes.Critical);
                ClientState = ClientStates.FailureCanNotConnect;
                return false;
            }
            catch (Exception x)
            {
                Tracer.Instance.WriteLine(x.ToString(), Tracer.MessageTypes.Error);
                ClientState = ClientStates.FailureCanNotConnect;
                return false;
            }
            finally
            {
                // Errors during cleanup are traced and swallowed so they cannot change the result
                // that has already been decided.
                try
                {                    
                    // The State checks skip objects that are already closed, for example after an
                    // earlier close.
                    if (conn != null && conn.State != ConnectionState.Closed) conn.Close();
                    if (wcfClient != null && wcfClient.State != System.ServiceModel.CommunicationState.Closed)
                        wcfClient.Close();
                }
                catch (Exception x)
                {
                    Tracer.Instance.WriteLine(x.ToString(), Tracer.MessageTypes.Error);
                }
            }              
        }

        /// <summary>
        /// Closes only the channel. A running background thread keeps looping, and its next Sync
        /// opens a new channel through InitWcfClient.
        /// </summary>
        public void Close()
        {
            try
            {
                if (wcfClient != null) wcfClient.Close();             
            }
            catch (Exception x)
            {
                Tracer.Instance.WriteLine(x.ToString(), Tracer.MessageTypes.Error);
            }
            
        }
          
        /// <summary>
        /// Pause between syncs, in seconds. StartBackgroundSync overwrites it and
        /// ResumeBackgroundSync reuses it.
        /// </summary>
        private int syncIntervallSecs = 120;
        private System.Threading.Thread backgroundSyncer;
        /// <summary>
        /// Cleared on the worker's first run, so the initial delay applies once per Client and not
        /// after a resume.
        /// </summary>
        private bool firstBackgroundSync = true;
        private int initialDelaySecs = 25;

        /// <summary>
        /// Only one worker thread exists at a time. A second call while backgroundSyncer is set
        /// logs and returns, but it has already replaced the interval, which the running loop picks
        /// up at its next pause.
        /// </summary>
        public void StartBackgroundSync(int pauseSecondsAfterSync)
        {
            syncIntervallSecs = pauseSecondsAfterSync;

            if (backgroundSyncer != null)
            {
                Tracer.Instance.WriteLine("Client::StartBackgroundSync() - Thread already started.", Tracer.MessageTypes.Error);
                return;
            }

            backgroundSyncer = new Thread(new ThreadStart(DoBackgroundSync));
            // As a background thread, it does not keep the process alive once the foreground
            // threads exit.
            backgroundSyncer.IsBackground = true;
            backgroundSyncer.Name = "BackgroundSyncer";
            backgroundSyncer.Start();
        }
        
        /// <summary>
        /// Loops forever: sync, trace either the statistics or a failure line, then sleep. It ends
        /// only through a thread abort or an exception that escapes Sync's own handlers.
        /// </summary>
        private void DoBackgroundSync()
        {
            try
            {
                if (firstBackgroundSync)
                {
                    firstBackgroundSync = false; 
                    // The first sync waits 25 seconds after the thread starts.
                    Thread.Sleep(initialDelaySecs * 1000);
                }

                while (true)
                {
                    Tracer.Instance.WriteLine("Client::DoBackgroundSync()",Tracer.MessageTypes.Critical);
                    bool t = Sync();
                    // A successful sync whose Synchronize returned null statistics is traced as a
                    // failure line.
                    if (t && syncStats != null)
                    {
                        Tracer.Instance.WriteLine(string.Format("Client::DoBackgroundSync(), sucess = {0},\nDownloadChangesApplied = {1}, " +
                         "DownloadChangesFailed = {2}, TotalChangesDownloaded = {3}, TotalChangesUploaded = {4}, UploadChangesApplied = {5}, UploadChangesFailed = {6}, SyncStartTime = {7}, SyncCompleteTime = {8}",
                            t, syncStats.DownloadChangesApplied, syncStats.DownloadChangesFailed, syncStats.TotalChangesDownloaded, syncStats.TotalChangesUploaded
                            , syncStats.UploadChangesApplied, syncStats.UploadChangesFailed, syncStats.SyncStartTime, syncStats.SyncCompleteTime), Tracer.MessageTypes.Critical);
                    }
                    else
                    {
                        Tracer.Instance.WriteLine("Client::DoBackgroundSync() - NOPE", Tracer.MessageTypes.Error);
                    }
                    
                    // Example: with 120 seconds, the next sync starts two minutes after the
                    // previous one ends, not two minutes after it started.
                    Thread.Sleep(syncIntervallSecs*1000);                    
                }
            }
            catch (ThreadAbortException)
            { }
            catch (Exception x)
            {
                Tracer.Instance.WriteLine(x.ToString(), Tracer.MessageTypes.Error);
            }
        }

        /// <summary>
        /// The channel is closed before the thread is aborted. Clearing backgroundSyncer is what
        /// allows StartBackgroundSync, and therefore ResumeBackgroundSync, to create a new worker.
        /// </summary>
        public void SuspendBackgroundSync()
        {
            try
            {
                if (wcfClient != null) wcfClient.Close();

                try
                {
                    if (backgroundSyncer != null)
                    {
                        backgroundSyncer.Abort();
                        backgroundSyncer = null;
                    }
                }
                catch (ThreadAbortException)
                { }                
            }
            catch (Exception x)
            {
                Tracer.Instance.WriteLine(x.ToString(), Tracer.MessageTypes.Error);
            }
        }

        /// <summary>
        /// Restarts the worker with the last interval. firstBackgroundSync is already false by
        /// then, so the first sync after a resume runs without the initial delay.
        /// </summary>
        public void ResumeBackgroundSync()
        {
            try
            {
                StartBackgroundSync(syncIntervallSecs);              
            }
            catch (Exception x)
            {
                Tracer.Instance.WriteLine(x.ToString(), Tracer.MessageTypes.Error);
            }
        }

		#endregion
	}
}
