/*
 * Holds the program-wide settings: multicast and hello-test networking, LAN host/client role, SMTP
 * account, periodic backups and the news timer. The constructor fills every default through
 * SetDefaultValues, which also makes sure the backup folder exists. WriteConfiguration stores the
 * whole object with BinaryFormatter. ReadConfiguration restores it through ConfigurationBinder,
 * which limits the types that may be created, and returns a fresh default instance on any failure.
 * BackupPeriod and BackupRingSize clamp on read, so the stored values may be smaller than what
 * callers see.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Gartarel.Network;

namespace Gartarel.Configuration
{
	/// <summary>
	/// Needed because WriteConfiguration serializes this instance as a whole, so every field,
	/// private ones included, goes into the file.
	/// </summary>
	[Serializable]
	public class ConfigurationGlobal
	{
		private IPAddress multicastAddress;
		/// <summary>
		/// Not set in SetDefaultValues, so it stays null until a caller assigns it.
		/// </summary>
		private string selectedNetworkAdapterCaption;

		private int helloTestPort;
		private int maxRouterHops;
		/// <summary>
		/// The numbers are explicit because the serialized file stores enum fields by their
		/// underlying value; renumbering changes the meaning of stored files.
		/// </summary>
		public enum LanServerSettings
		{
			Dynamic      = 0, // Client und Host wird automatisch entschieden
			StaticServer = 1, // Rechner läuft immer als Host
			StaticClient = 2  // Rechner läuft immer als Client
		}
		public enum InstallationTypes
		{
			SingleInstallation  = 0,
			NetworkInstallation = 1
		}
		private int lanClientConnectToHostPort;
		private string lanClientConnectToHostName;

		private InstallationTypes installationType;
		private LanServerSettings lanServerSetting;
		/// <summary>
		/// A byte, so the priority ranges from 0 to 255.
		/// </summary>
		private byte hostPrio;
		private int lanServerListenPort;

		/// <summary>
		/// The three SMTP fields get no default and stay null until set; SmtpSettingsValid looks
		/// only at the host.
		/// </summary>
		private string smtpHost;
		private string smtpAccount;
		private string smptPassword;

		// Defaults
		public static readonly IPAddress DefMulticastAddress = IPAddress.Parse("226.254.82.222");
		public static readonly int DefHelloTestPort = 11200;
		public static readonly int DefMaxRouterHops = 0;
		public static readonly int DefLanServerPort = 11202;
		public static readonly InstallationTypes DefInstallationType = InstallationTypes.NetworkInstallation;
		public static readonly LanServerSettings DefLanServerSetting = LanServerSettings.Dynamic;
		public static readonly byte DefHostPrio    = 100;

		// Periodical Backupps
		private bool doPeriodicalBackups;
		private TimeSpan backupPeriod;
		private int backupRingSize;
		private string backupFolder;
		public static readonly bool DefDoPeriodicalBackups = true;
		public static readonly TimeSpan DefBackupPeriod = TimeSpan.FromMinutes(10);
		public static readonly int DefBackupRingSize = 10;

		/// <summary>
		/// SetDefaultValues does not read this field; it builds the backup folder from
		/// Controller.dataBasedir.
		/// </summary>
		public static readonly string DefBackupFolder = ""; 

		// news
		private int newsTimerIntervallMillis;
		/// <summary>
		/// 10000 ms, which is 10 seconds.
		/// </summary>
		public static readonly int DefNewsTimerIntervallMillis = 10000;
	
		public ConfigurationGlobal()
		{
			SetDefaultValues();
		}

		/// <summary>
		/// Also runs for the fallback object that ReadConfiguration returns, so a failed load still
		/// creates the backup folder.
		/// </summary>
		private void SetDefaultValues()
		{
			multicastAddress = DefMulticastAddress;

			helloTestPort = DefHelloTestPort;
			maxRouterHops = DefMaxRouterHops;

			// Client connect port and server listen port share one default, so a client and a
			// server left at defaults meet on the same port.
			lanClientConnectToHostPort = DefLanServerPort;
			lanClientConnectToHostName = "";
			lanServerListenPort = DefLanServerPort;

			installationType = DefInstallationType;
			lanServerSetting = DefLanServerSetting;
			hostPrio      = DefHostPrio;

			// Backuppsettings
			doPeriodicalBackups = DefDoPeriodicalBackups;
			backupPeriod = DefBackupPeriod;
			backupRingSize = DefBackupRingSize;
			// For example, a data base directory of D:\data gives D:\data\Backup.
			backupFolder   = Controller.dataBasedir+"\\Backup";

			// news
			newsTimerIntervallMillis = DefNewsTimerIntervallMillis;

			// Failure to create the folder is only logged, so the constructor never throws on I/O
			// and the folder may still be missing afterwards.
			try 
			{
				if (!Directory.Exists(backupFolder)) 
				{
					Directory.CreateDirectory(backupFolder);			
				}
			} 
			catch (Exception e) 
			{
				EvbeBex.Debug.WriteLogLine(e);
			}
		}

		public IPAddress MulticastAddress
		{
			get { return multicastAddress; }
			set { multicastAddress = value; }
		}
		public string SelectedNetworkAdapterCaption
		{
			get { return selectedNetworkAdapterCaption; }
			set { selectedNetworkAdapterCaption = value; }
		}
		public int HelloTestPort
		{
			get { return helloTestPort; }
			set {  helloTestPort = value; }
		}
		public int MaxRouterHops
		{
			get { return maxRouterHops; }
			set { maxRouterHops = value; }
		}
		public int LanClientConnectToHostPort
		{
			get { return lanClientConnectToHostPort; }
			set {  lanClientConnectToHostPort = value; }
		}
		public InstallationTypes InstallationType
		{
			get { return installationType; }
			set { installationType = value; }
		}
		public LanServerSettings LanServerSetting
		{
			get { return lanServerSetting; }
			set { lanServerSetting = value; }
		}
		public byte HostPrio
		{
			get { return hostPrio; }
			set { hostPrio = value; }
		}
		public string LanClientConnectToHostName
		{
			get { return lanClientConnectToHostName; }
			set { lanClientConnectToHostName = value; }
		}
		public int LanServerListenPort
		{
			get { return lanServerListenPort; }
			set { lanServerListenPort = value; }
		}

		#region SMTP
		public string SmtpHost
		{
			get { return smtpHost; }
			set { smtpHost = value; }
		}
		public string SmtpAccount
		{
			get { return smtpAccount; }
			set { smtpAccount = value; }
		}
		public string SmtpPassword
		{
			get { return smptPassword; }
			set { smptPassword = value; }
		}
		public bool SmtpSettingsValid
		{
			get
			{
				try
				{
					// Account and password are not examined; any exception from the hostname check
					// counts as invalid.
					return NetUtils.IsValidHostname(smtpHost);
				}
				catch(Exception e)
				{
					EvbeBex.Debug.WriteLogLine(e);
					return false;
				}
			}
		}
		#endregion

		#region Backups
		public bool DoPeriodicalBackups
		{
			get { return doPeriodicalBackups;}
			set{ doPeriodicalBackups = value; }
		}
		/// <summary>
		/// The setter stores the raw value; only the getter clamps, so 30 seconds stays in the
		/// field and is written to the file but reads back as 1 minute.
		/// </summary>
		public TimeSpan BackupPeriod
		{
			get 
			{
				// at least 1 minute
				if (backupPeriod.TotalMinutes >= 1) {
					return backupPeriod;
				} else {
					return TimeSpan.FromMinutes(1);
				}
			}
			set { backupPeriod = value; }			
		}
		#endregion

		#region News
		public int NewsTimerIntervallMillis
		{
			get { return newsTimerIntervallMillis; }
			set { newsTimerIntervallMillis = value; }			
		}
		#endregion

		public int BackupRingSize
		{
			// The getter clamps values below 1: for example, a stored 0 or -5 reads as 1.
			get { return Math.Max(backupRingSize, 1); }
			set { backupRingSize = value; }			
		}

		public string BackupFolder
		{
			get { return backupFolder; }
			set { backupFolder= value; }			
		}

		// Serialize & Deserialize Configuration
		public void WriteConfiguration(string path)
		{
			// FileMode.Create replaces an existing file, and FileShare.None keeps other readers
			// out while writing; exceptions reach the caller.
			IFormatter formatter = new BinaryFormatter();
			Stream stream = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.None);
			formatter.Serialize(stream, this);
			stream.Close();			
		}

		/// <summary>
		/// Never throws: a missing file, an unreadable stream or a type the binder rejects is
		/// logged and turned into a new default configuration.
		/// </summary>
		public static ConfigurationGlobal ReadConfiguration(string path)
		{
			ConfigurationGlobal conf = null;
			try
			{
				IFormatter formatter = new BinaryFormatter();
				// Allowed types are ConfigurationGlobal, IPAddress, AddressFamily and TimeSpan.
				// The binder also admits types nested in ConfigurationGlobal, such as the two
				// enums, and it admits primitives and string.
				formatter.Binder = new ConfigurationBinder(typeof(ConfigurationGlobal), typeof(IPAddress), typeof(AddressFamily), typeof(TimeSpan));
				Stream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
				conf = (ConfigurationGlobal)formatter.Deserialize(stream);
				stream.Close();

				// new Settings since 2.6.1787 (before, NewsTimerIntervallMillis was 0)
				if (conf.newsTimerIntervallMillis == 0) 
					conf.newsTimerIntervallMillis = DefNewsTimerIntervallMillis;

				// Before returning, a stored news interval of 0 has been replaced with
				// DefNewsTimerIntervallMillis, so callers never get a zero timer interval.
				return conf;
			}
			catch(Exception e)
			{
				EvbeBex.Debug.WriteLogLine(e);
				// Im Fehlerfall neue Config generieren
				return new ConfigurationGlobal();
			}			
		}

		// only the types that make up the configuration may be deserialized: the configuration
		// class (the first type given), its nested types and the other types given
		internal sealed class ConfigurationBinder : SerializationBinder
		{
			/// <summary>
			/// types[0] must be the configuration class, because nested types are accepted by
			/// comparing their DeclaringType with it; an empty array would fail on that index.
			/// </summary>
			private readonly Type[] types;

			public ConfigurationBinder(params Type[] types)
			{
				this.types = types;
			}

			/// <summary>
			/// A type from this program's own assembly is looked up there by name; any other type
			/// is resolved by its assembly-qualified name, and a failed lookup returns null instead
			/// of throwing. For example, ConfigurationGlobal+LanServerSettings passes as a nested
			/// type and Int32 passes as a primitive. Any other type throws SerializationException,
			/// which ReadConfiguration catches.
			/// </summary>
			public override Type BindToType(string assemblyName, string typeName)
			{
				Assembly own = typeof(ConfigurationGlobal).Assembly;
				Type type;
				// Only the simple assembly name is compared, so version and culture in the stored
				// name do not matter.
				if (new AssemblyName(assemblyName).Name == own.GetName().Name)
					type = own.GetType(typeName);
				else
					type = Type.GetType(typeName + ", " + assemblyName, false);

				if (type != null && (Array.IndexOf(types, type) >= 0 || type.DeclaringType == types[0] ||
					type.IsPrimitive || type == typeof(string)))
				{
					return type;
				}
				throw new SerializationException("Unexpected type in configuration: " + typeName);
			}
		}
	}
}
