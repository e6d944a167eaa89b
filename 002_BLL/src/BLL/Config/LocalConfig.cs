/*
 * Holds the client's and the server's settings in two serializable classes that raise
 * PropertyChanged when a setter receives a different value, and stores them as binary files. Save
 * detaches the event's subscriber list while BinaryFormatter writes the object and then restores
 * it. Load reads the file through a binder that accepts only the expected config type and the
 * event-handler type. If loading fails, the error is traced and a fresh instance with field
 * defaults is returned. Client settings also pass through CheckUpdateConfig, which upgrades older
 * files according to a stored version number.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using System.ComponentModel;
using System.Runtime.Serialization;

using BLL.Trace;


namespace BLL.Config
{
	[Serializable()]

	public class LocalConfig:INotifyPropertyChanged
	{
		/// <summary>
		/// Version stamp of the settings. The constructor and CheckUpdateConfig both set it to 92,
		/// and lower thresholds decide which upgrade steps an older file still needs.
		/// </summary>
		public int configFileVersion;

		String serverAddress;
		int serverPort = 8081;
		bool enableGartarelSync=true;
		int serverChatPort=8083;
		bool enableGartarelChat=true;
		int serverSyncServicePort = 8084;
		/// <summary>
		/// This defaults to false, but CheckUpdateConfig turns it on for any file below version 54.
		/// The Google, BB and iGartarel3 flags are turned on the same way below versions 55, 62 and
		/// 81.
		/// </summary>
		bool enableSyncService;
		int serverGoogleSyncServicePort = 8085;
		bool enableGoogleSyncService;
        int serverBBSyncServicePort = 8086;
        bool enableBBSyncService;
        int serveriGartarel3SyncServicePort = 8087;
        bool enableiGartarel3SyncService;
        /// <summary>
        /// No upgrade step sets this flag, so it keeps its stored or default value.
        /// </summary>
        bool hasFeatureiGartarel3SyncService;
		bool syncWithServer;
		int syncIntervall = 2;
		
		bool doBackups = true;
		/// <summary>
		/// Field initializers like this run only for new instances. BinaryFormatter creates
		/// deserialized objects without running them, so a loaded object holds the value from the
		/// file.
		/// </summary>
		string backupDir = App.DataDir + "\\Backup";
		int backupInterval = 60;
		int backupGenerations = 24;
		int backupCount;

        bool allowRssRead = true;
        bool allowEmail = true;
        bool allowAgenda =true;

		/// <summary>
		/// Removing the dot gives Int32.Parse("92"), so a new object already has the current
		/// version and CheckUpdateConfig skips every upgrade block for it.
		/// </summary>
		public LocalConfig()
		{
			configFileVersion = Int32.Parse("9.2".Replace(".", ""));
		}

		public String ServerAddress
		{
			get { return serverAddress; }
			// Every setter in both classes follows this pattern. An equal value returns early, so
			// PropertyChanged fires only on a real change.
			set 
			{
				if (serverAddress == value) 
					return;
				serverAddress = value;
				FirePropertyChanged("ServerAddress");
			}
		}

		public int ServerPort
		{
			get { return serverPort; }
			set 
			{
				if (serverPort == value) 
					return;
				serverPort = value;
				FirePropertyChanged("ServerPort");
			}
		}

		public bool EnableGartarelSync
		{
			get { return enableGartarelSync; }
			set 
			{
				if (enableGartarelSync == value) 
					return;
				enableGartarelSync = value;
				FirePropertyChanged("EnableGartarelSync");
			}
		}

		
		public int ServerChatPort
		{
			get { return serverChatPort; }
			set 
			{
				if (serverChatPort == value) 
					return;
				serverChatPort = value;
				FirePropertyChanged("ServerChatPort");
			}
		}

		public bool EnableGartarelChat
		{
			get { return enableGartarelChat; }
			set 
			{
				if (enableGartarelChat == value) 
					return;
				enableGartarelChat = value;
				FirePropertyChanged("EnableGartarelChat");
			}
		}

		public int ServerSyncServicePort
		{
			get { return serverSyncServicePort; }
			set 
			{
				if (serverSyncServicePort == value) 
					return;
				serverSyncServicePort = value;
				FirePropertyChanged("ServerSyncServicePort");
			}
		}

		public bool EnableSyncService
		{
			get { return enableSyncService; }
			set 
			{
				if (enableSyncService == value) 
					return;
				enableSyncService = value;
				FirePropertyChanged("EnableSyncService");
			}
		}

        public int ServerGoogleSyncServicePort
        {
            get { return serverGoogleSyncServicePort; }
            set
            {
                if (serverGoogleSyncServicePort == value)
                    return;
                serverGoogleSyncServicePort = value;
                FirePropertyChanged("ServerGoogleSyncServicePort");
            }
        }

        public bool EnableGoogleSyncService
        {
            get { return enableGoogleSyncService; }
            set
            {
                if (enableGoogleSyncService == value)
                    return;
                enableGoogleSyncService = value;
                FirePropertyChanged("EnableGoogleSyncService");
            }
        }


        public int ServerBBSyncServicePort
        {
            get { return serverBBSyncServicePort; }
            set
            {
                if (serverBBSyncServicePort == value)
                    return;
                serverBBSyncServicePort = value;
                FirePropertyChanged("ServerBBSyncServicePort");
            }
        }

        public bool EnableBBSyncService
        {
            get { return enableBBSyncService; }
            set
            {
                if (enableBBSyncService == value)
                    return;
                enableBBSyncService = value;
                FirePropertyChanged("EnableBBSyncService");
            }
        }

        public int ServeriGartarel3SyncServicePort
        {
            get { return serveriGartarel3SyncServicePort; }
            set
            {
                if (serveriGartarel3SyncServicePort == value)
                    return;
                serveriGartarel3SyncServicePort = value;
                FirePropertyChanged("ServeriGartarel3SyncServicePort");
            }
        }

        public bool EnableiGartarel3SyncService
        {
            get { return enableiGartarel3SyncService; }
            set
            {
                if (enableiGartarel3SyncService == value)
                    return;
                enableiGartarel3SyncService = value;
                FirePropertyChanged("EnableiGartarel3SyncService");
            }
        }

        public bool HasFeatureiGartarel3SyncService
        {
            get { return hasFeatureiGartarel3SyncService; }
            set
            {
                if (hasFeatureiGartarel3SyncService == value)
                    return;
                hasFeatureiGartarel3SyncService = value;
                FirePropertyChanged("HasFeatureiGartarel3SyncService");
            }
        }

		public bool SyncWithServer
		{
			get { return syncWithServer; }
			set 
			{
				if (syncWithServer == value) 
					return;
				syncWithServer = value;
				FirePropertyChanged("SyncWithServer");
			}
		}

		public int SyncIntervall
		{
			get{return syncIntervall;}
			set
			{
				if(syncIntervall == value)
					return;
				syncIntervall = value;
				FirePropertyChanged("SyncIntervall");
			}
		}

		public bool DoBackups
		{
			get { return doBackups; }
			set 
			{
				if (doBackups == value) 
					return;
				doBackups = value;
				FirePropertyChanged("DoBackups");
			}
		}

		public string BackupDir
		{
			get 
			{
				// A stored path containing "_tmp_" is replaced by the default backup folder when
				// read. The field is written directly, so no PropertyChanged is raised.
				if(backupDir.Contains("_tmp_"))
					backupDir = App.DataDir + "\\Backup";
				return backupDir; 
			}
			set 
			{
				if (backupDir == value) 
					return;
				backupDir = value;
				FirePropertyChanged("BackupDir");
			}
		}

		public int BackupInterval
		{
			get{return backupInterval;}
			set
			{
				if(backupInterval == value)
					return;
				backupInterval = value;
				FirePropertyChanged("BackupInterval");
			}
		}

		public int BackupGenerations
		{
			get{return backupGenerations;}
			set
			{
				if(backupGenerations == value)
					return;
				backupGenerations = value;
				FirePropertyChanged("BackupGenerations");
			}
		}

		public int BackupCount
		{
			get{return backupCount;}
			set
			{
				if(backupCount == value)
					return;
				backupCount = value;
				FirePropertyChanged("BackupCount");
			}
		}
	
		PropertyChangedEventHandler mc;
		/// <summary>
		/// Raises the event for the named property. It does nothing when no handler is attached, as
		/// on a freshly deserialized object, because Save writes the list as null.
		/// </summary>
		private void FirePropertyChanged(string property)
		{
			if(null != mc)
				mc(this, new PropertyChangedEventArgs(property));
		}

        public bool AllowRssRead
        {
            get { return allowRssRead; }
            set
            {
                if (allowRssRead == value)
                    return;
                allowRssRead = value;
                FirePropertyChanged("AllowRssRead");
            }
        }
        public bool AllowEmail
        {
            get { return allowEmail; }
            set
            {
                if (allowEmail == value)
                    return;
                allowEmail = value;
                FirePropertyChanged("AllowEmail");
            }
        }

        public bool AllowAgenda
        {
            get { return allowAgenda; }
            set
            {
                if (allowAgenda == value)
                    return;
                allowAgenda = value;
                FirePropertyChanged("AllowAgenda");
            }
        }

        /// <summary>
        /// Explicit accessors keep subscribers in mc, an ordinary serializable field, so Save can
        /// detach and restore them. Delegate.Combine and Remove both accept a null list.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
			add    { mc = (PropertyChangedEventHandler) System.Delegate.Combine(mc, value); }
			remove { mc = (PropertyChangedEventHandler) System.Delegate.Remove(mc, value); }
		}

		// Properties should not be serialized.
		public void Save(string path)
		{
			// The subscribers are set aside so that the written object carries no handlers.
			// FileMode.Create truncates any existing file.
			PropertyChangedEventHandler event_Renamed = mc;
			mc = null;
            System.Runtime.Serialization.IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            Stream stream = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.None);
            formatter.Serialize(stream,this);
			stream.Close();
			mc=event_Renamed;
		}
		/// <summary>
		/// Every path returns an object and passes it through CheckUpdateConfig. A missing file
		/// gives defaults without a trace, a readable file gives its contents, and any exception
		/// while opening, binding or casting is traced and also gives defaults.
		/// </summary>
		public static LocalConfig Load(string path)
		{
			LocalConfig localConfig=null;
			try
			{
				if(!File.Exists(path))
				{
					localConfig = new LocalConfig();
					CheckUpdateConfig(localConfig);
					return localConfig;
				}
                System.Runtime.Serialization.IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                // An unexpected type name makes the binder throw SerializationException, which the
                // catch below turns into defaults.
                formatter.Binder = new ConfigBinder(typeof(LocalConfig));
                using (Stream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    localConfig = (LocalConfig)formatter.Deserialize(stream);
                }
				CheckUpdateConfig(localConfig);
				return localConfig;
			}
			catch(Exception e)
			{
				Tracer.Instance.WriteLine(e.ToString(), Tracer.MessageTypes.FailureAudit, "Unable to load local configuration.");
				localConfig = new LocalConfig();
				CheckUpdateConfig(localConfig);
				return localConfig;
			}
		}

		/// <summary>
		/// Upgrades a settings object in place. A literal like 053 is plain decimal in C#, so it
		/// equals 53. For a file stored at version 60, the 53, 54 and 55 blocks are skipped. The
		/// blocks for 62, 81, 82 and 92 all apply, enabling BB on 8086, iGartarel3 on 8087,
		/// Gartarel sync, chat and agenda, and then the version becomes 92.
		/// </summary>
		static void CheckUpdateConfig(LocalConfig loadedConfig)
		{
			// A chat port of 0 is treated as unset. This goes through the property, whereas the
			// version blocks below write fields directly and raise no events.
			if(loadedConfig.ServerChatPort == 0)
				loadedConfig.ServerChatPort = 8083;

			if(loadedConfig.configFileVersion<053)
			{
				// Only this step bumps the version itself, and 53 is still below every later
				// threshold, so all the following blocks also apply to such a file.
				loadedConfig.configFileVersion=053;
				loadedConfig.allowEmail=true;
				loadedConfig.allowRssRead=true;
			}

			if(loadedConfig.configFileVersion<054)
			{
				loadedConfig.enableSyncService=true;
				loadedConfig.serverSyncServicePort = 8084;
			}

			if(loadedConfig.configFileVersion<055)
			{
				loadedConfig.enableGoogleSyncService=true;
				loadedConfig.serverGoogleSyncServicePort=8085;
			}
            if (loadedConfig.configFileVersion < 062)
            {
                loadedConfig.enableBBSyncService = true;
                loadedConfig.serverBBSyncServicePort = 8086;
            }
            if (loadedConfig.configFileVersion < 081)
            {
                loadedConfig.enableiGartarel3SyncService = true;
                loadedConfig.serveriGartarel3SyncServicePort = 8087;
            }
            if (loadedConfig.configFileVersion < 082)
            {
                loadedConfig.enableGartarelSync = true;
                loadedConfig.enableGartarelChat = true; 
            }
            if (loadedConfig.configFileVersion < 092)
            {
                loadedConfig.allowAgenda = true;
            }

			// Stamping the current version means a saved and reloaded object skips every block, so
			// flags the user turned off are not forced back on.
			loadedConfig.configFileVersion=Int32.Parse("9.2".Replace(".", ""));
		}
	}

	/// <summary>
	/// Server-side backup settings with the same change notification and binary storage as
	/// LocalConfig, but with no version field or upgrade step.
	/// </summary>
	[Serializable()]
	public class ServerConfig:INotifyPropertyChanged
	{

		bool doBackups = true;
		string backupDir = App.DataDir + "\\Backup";
		int backupInterval = 120; // min
		int backupGenerations = 50;
		int backupCount;
		
		public bool DoBackups
		{
			get { return doBackups; }
			set 
			{
				if (doBackups == value) 
					return;
				doBackups = value;
				FirePropertyChanged("DoBackups");
			}
		}

		/// <summary>
		/// Unlike LocalConfig.BackupDir, this getter returns the path unchanged, with no "_tmp_"
		/// reset.
		/// </summary>
		public string BackupDir
		{
			get { return backupDir; }
			set 
			{
				if (backupDir == value) 
					return;
				backupDir = value;
				FirePropertyChanged("BackupDir");
			}
		}

		public int BackupInterval
		{
			get{return backupInterval;}
			set
			{
				if(backupInterval == value)
					return;
				backupInterval = value;
				FirePropertyChanged("BackupInterval");
			}
		}

		public int BackupGenerations
		{
			get{return backupGenerations;}
			set
			{
				if(backupGenerations == value)
					return;
				backupGenerations = value;
				FirePropertyChanged("BackupGenerations");
			}
		}

		public int BackupCount
		{
			get{return backupCount;}
			set
			{
				if(backupCount == value)
					return;
				backupCount = value;
				FirePropertyChanged("BackupCount");
			}
		}

		// Properties should not be serialized.
		public void Save(string path)
		{
			try
			{
				PropertyChangedEventHandler event_Renamed = md;
                md = null;
                System.Runtime.Serialization.IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                Stream stream = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.None);
                formatter.Serialize(stream,this);
				stream.Close();
				md=event_Renamed;
			}
			catch(Exception ex)
			{
                // Exceptions while writing are traced as errors and not rethrown, so the caller
                // cannot tell whether the file was written.
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
			}
		}
		/// <summary>
		/// There is no existence check here. A missing file throws when opened and lands in the
		/// catch, so it is traced and replaced by defaults.
		/// </summary>
		public static ServerConfig Load(string path)
		{
			ServerConfig config=null;
			try
			{
                System.Runtime.Serialization.IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                formatter.Binder = new ConfigBinder(typeof(ServerConfig));
                using (Stream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    config = (ServerConfig)formatter.Deserialize(stream);
                }
				return config;
			}
			catch(Exception e)
			{
				Tracer.Instance.WriteLine(e.ToString(), Tracer.MessageTypes.FailureAudit, "Unable to load local configuration.");
				config = new ServerConfig();
				return config;
			}
		}

		/// <summary>
		/// Subscriber list handled like mc in LocalConfig, including being cleared during Save.
		/// </summary>
		PropertyChangedEventHandler md;
		public event PropertyChangedEventHandler PropertyChanged
		{
			add    { md = (PropertyChangedEventHandler) System.Delegate.Combine(md, value); }
			remove { md = (PropertyChangedEventHandler) System.Delegate.Remove(md, value); }
		}
		private void FirePropertyChanged(string property)
		{
			if(null != md)
				md(this, new PropertyChangedEventArgs(property));
		}


	}

	// Only lets the configuration type itself be read back from a settings file.
	sealed class ConfigBinder : SerializationBinder
	{
		readonly Type allowedType;

		public ConfigBinder(Type allowedType)
		{
			this.allowedType = allowedType;
		}

		/// <summary>
		/// Matches on the full type name only and ignores the assembly name. Apart from the
		/// configured type, only PropertyChangedEventHandler, the type of the event field, is
		/// accepted.
		/// </summary>
		public override Type BindToType(string assemblyName, string typeName)
		{
			if (typeName == allowedType.FullName)
				return allowedType;
			if (typeName == typeof(PropertyChangedEventHandler).FullName)
				return typeof(PropertyChangedEventHandler);
			// The exception propagates out of Deserialize, and both Load methods catch it and fall
			// back to a new default instance.
			throw new SerializationException("Unexpected type in configuration file: " + typeName);
		}
	}
}
