using System;
using System.Windows.Forms;
using Gartarel.Configuration;
using Gartarel.Network;

namespace Gartarel
{
	/// <summary>
	/// The static members of the older generation's Controller that its screens read. The nine
	/// Controller pieces (its own Main and main window) stay out of the build; these declarations
	/// are copied from Controller.cs and Controller.9.cs. (The LAN statics LocalEnvironment,
	/// lanServer, lanClient and NetworkStatusText join them when the LAN classes build.)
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
	}
}
