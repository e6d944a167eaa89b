using Gartarel.Network;

namespace Gartarel
{
	/// <summary>
	/// Keeps the LAN objects that the LAN start hands it. LocalEnvironment calls UpdateView on every
	/// hello tick; the network debug window it refreshed is opened only by the older Controller
	/// (out of the build), so there is no view to update.
	/// </summary>
	public static class DebugHandler
	{
		public static LocalEnvironment localEnvironment;
		public static LanServer lanServer;
		public static LanClient lanClient;

		public static void UpdateView()
		{
		}
	}
}
