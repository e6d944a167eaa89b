using System;
using System.Windows.Forms;
using Gartarel.Configuration;
using Gartarel.Network;

namespace Gartarel
{
	/// <summary>
	/// The static members of the older generation's Controller that its screens read. The nine
	/// Controller pieces (its own Main and main window) stay out of the build; these declarations
	/// are moved here from Controller.cs and Controller.Main.cs, the LAN statics and NetworkStatusText
	/// from Controller.cs and Controller.WindowAndTimerEvents.cs.
	/// </summary>
	public partial class Controller
	{
		public static ProductInfo ProductInfo;
		public static ConfigurationLocal ConfigLocal;
		public static ConfigurationGlobal ConfigGlobal;
		public static ApplicationSession ApplicationSession;
		public static NetworkHardware networkHardware;
		public static System.Windows.Forms.Form mainMessageLoopForm;
		public static String dataBasedir = Application.UserAppDataPath;
		public static DateTime programStart = DateTime.Now;
		public static LocalEnvironment LocalEnvironment;
		public static LanServer lanServer;
		public static LanClient lanClient;

		public static string NetworkStatusText
		{
			get
			{
				// GUI: show IP-Address of system/server
				string currentServerIPAdress = "";
				if (LocalEnvironment != null
					&& LocalEnvironment.ElectedLanServer != null)
					currentServerIPAdress = LocalEnvironment.ElectedLanServer.IPAddress.ToString();

				// GUI: show own IP-Address
				string localEnvironmentIPAdress = "";
				bool startupSessionCompleted = false;
				if (LocalEnvironment != null)
				{
					localEnvironmentIPAdress = LocalEnvironment.LocalIPAddress.ToString();
					startupSessionCompleted = LocalEnvironment.StartupSessionCompleted;
				}

				bool isElectedLanServerReachable = false;
				if (LocalEnvironment != null && LocalEnvironment.ElectedLanServer != null)
				{
					isElectedLanServerReachable = LocalEnvironment.ElectedLanServer.Reachable;
				}

				// GUI: client status (Controller.WindowAndTimerEvents.cs names Uninitialized NeverStartedYet)
				int clientStatus = (int)LanClient.ClientStatus.Uninitialized;
				if (lanClient != null)
				{
					clientStatus = (int)lanClient.clientStatus;
				}

				string networkStatusText = EvbeBex.ModelClasses.Model.Instance.GetNetworkStatusText(
					ConfigGlobal.LanServerSetting == ConfigurationGlobal.LanServerSettings.Dynamic,
					ConfigGlobal.LanServerSetting == ConfigurationGlobal.LanServerSettings.StaticClient,
					ConfigGlobal.LanServerSetting == ConfigurationGlobal.LanServerSettings.StaticServer,
					currentServerIPAdress,
					ConfigGlobal.LanClientConnectToHostName,
					ConfigGlobal.LanClientConnectToHostPort,
					localEnvironmentIPAdress,
					ConfigGlobal.LanServerListenPort,
					isElectedLanServerReachable,
					startupSessionCompleted,
					clientStatus);
				return networkStatusText;
			}
		}
	}
}
