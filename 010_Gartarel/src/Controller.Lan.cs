/*
 * Starts and steers the LAN connection of this machine unless the installation is single.
 * InitLocalNetworking builds a LocalEnvironment, hooks its server-change and election events, and
 * creates a LanServer and a LanClient. It then starts the server for a static server setting or a
 * startup session for a static client. With neither static setting the handlers decide later:
 * HandleLocalServerElectionNeeded elects this host or tears networking down and rebuilds it after
 * ten seconds. HandleLocalEnvironmentChanged starts or stops the local server as the elected host
 * moves, and a static client that loses its server retries every ten seconds.
 */
using System;
using System.Threading;
using EvbeBex.ModelClasses;
using Gartarel.Configuration;
using Gartarel.Network;
using Debug = EvbeBex.Debug;

namespace Gartarel
{
	/// <summary>
	/// The LAN start of the older generation's Controller, which its setup wizard calls
	/// (controller.InitLocalNetworking): InitLocalNetworking from Controller.Views.cs and the LAN
	/// handlers from Controller.WindowAndTimerEvents.cs, moved here while the nine Controller pieces stay out (without
	/// their refresh of the older main window, which stands nowhere; InstallationTypes.Local is
	/// named SingleInstallation in ConfigurationGlobal).
	/// </summary>
	public partial class Controller
	{
		/// <summary>
		/// The elected server as last acted on; HandleLocalEnvironmentChanged compares it with
		/// LocalEnvironment.ElectedLanServer to tell a first server, a changed server and a lost
		/// server apart.
		/// </summary>
		private Host controllerKnownLanServer;
		/// <summary>
		/// Retry timer of a static client; created in HandleLanClientStatusChanged and halted by
		/// HandleTestStaticServerReachable once the client is connected again.
		/// </summary>
		private System.Threading.Timer testStaticServerReachableTimer;

        /// <summary>
        /// RestartNetworking calls this with true. Any exception is only logged, so a caller cannot
        /// tell a failed start from a successful one.
        /// </summary>
        public void InitLocalNetworking(bool resetEnvironment)
        {

            try
            {

                // only connect to other computers if installation type is network
                if (ConfigGlobal.InstallationType == Configuration.ConfigurationGlobal.InstallationTypes.SingleInstallation)
                    return;


                // The handlers are attached before StartLocalNetworking, so any event raised while
                // starting already reaches them.
                LocalEnvironment = new Network.LocalEnvironment();

                // Connect chance, that a new local server appears
                LocalEnvironment.LocalServerChanged += new Network.LocalEnvironmentChangedDelegate(HandleLocalEnvironmentChanged);
                LocalEnvironment.LocalServerElectionNeeded += new Network.LocalEnvironmentChangedDelegate(HandleLocalServerElectionNeeded);

                // Start _LocalEnvironment and start the startup session
                LocalEnvironment.StartLocalNetworking(resetEnvironment);

                // Server and client are created anew on every call, replacing the instances of an
                // earlier call.
                lanServer = new Network.LanServer(Model.Instance);
                lanClient = new Network.LanClient(Model.Instance);
                lanClient.clientStatusChanged += new Network.LanClient.ClientStatusChangedDelegate(HandleLanClientStatusChanged);

                // If the ConfigurationSettings are Server, then -> start the server
                // else if the ConfigurationSettings are Client, then -> start the client and the startup session
                if (ConfigGlobal.LanServerSetting == Configuration.ConfigurationGlobal.LanServerSettings.StaticServer)
                {
                    if (!lanServer.ServerRunning)
                        lanServer.StartServer();
                }
                else if (ConfigGlobal.LanServerSetting == Configuration.ConfigurationGlobal.LanServerSettings.StaticClient)
                {
                    // A static client runs the startup session only while the environment has not
                    // marked it complete.
                    if (!LocalEnvironment.StartupSessionCompleted)
                    {
                        // Since the startup session is not completed yet, start the client to get news
                        lanClient.StartStartupSession();
                        lanClient.StartNewsGettingTimer();
                    }
                }
            }
            catch (Exception exc)
            {
                Debug.WriteLogLine(exc);
            }
        }

		private void HandleLocalServerElectionNeeded()
		{
			try
			{
				Debug.WriteLogLine("*** Controller::HandleLocalServerElectionNeeded()");

				if (LocalEnvironment.ActiveHostsSorted.Count > 0
					&& LocalEnvironment.LocalHost.IPAddress.ToString() == LocalEnvironment.ActiveHostsSorted[0].IPAddress.ToString()
					&& !lanServer.ServerRunning)
				{
					LocalEnvironment.ElectedLanServer = LocalEnvironment.LocalHost;
					LocalEnvironment.StartupSessionCompleted = true;
					lanServer.StartServer();
					// Recording the elected server lets the change handler treat it as already
					// known.
					controllerKnownLanServer = LocalEnvironment.ElectedLanServer;
					Debug.WriteLogLine("*** self-election");
				}
				else
				{
					// A host that loses the election stops its own server. RestartNetworking then
					// runs on a background thread because it sleeps ten seconds and would
					// otherwise block the thread that raised the event.
					if (lanServer.ServerRunning)
					{
						lanServer.StopServer();
					}

					Thread t = new Thread(RestartNetworking);
					t.IsBackground = true;
					t.Start();
				}
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
			}
		}

		private void RestartNetworking()
		{
			try
			{
				LocalEnvironment.StopLocalNetworking();

				// While this is null, HandleLocalEnvironmentChanged returns early, so changes
				// during the pause are ignored.
				LocalEnvironment = null;
				Debug.WriteLogLine("*** stopped");
				Thread.Sleep(10000);

				// InitLocalNetworking replaces the environment, server and client, so DebugHandler
				// is pointed at the new instances afterwards.
				InitLocalNetworking(true);
				Debug.WriteLogLine("*** started");
				DebugHandler.localEnvironment = LocalEnvironment;

				DebugHandler.lanServer = lanServer;
				DebugHandler.lanClient = lanClient;

			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
			}
		}

		private void HandleLocalEnvironmentChanged()
		{
			try
			{
				Debug.WriteLogLine("C::H = Controller::HandleLocalEnvironmentChanged()");
				// Only the dynamic setting reacts to environment changes; both static settings
				// leave the server and client as InitLocalNetworking set them.
				if (ConfigGlobal.LanServerSetting == ConfigurationGlobal.LanServerSettings.StaticServer)
				{
					Debug.WriteLogLine("C::H Static server configured -> no action");
				}
				else if (ConfigGlobal.LanServerSetting == ConfigurationGlobal.LanServerSettings.StaticClient)
				{
					Debug.WriteLogLine("C::H Static client configured -> no action");
				}
				else
				{
					Debug.WriteLogLine("C::H Dynamic server configured...");
					if (LocalEnvironment == null)
						return;

					if (LocalEnvironment.ElectedLanServer != null
						&& this.controllerKnownLanServer == null)
					{
						// First case: no server was known and one is elected now. This host starts
						// or stops its server by comparing the elected address with its own, then
						// starts the client.
						Debug.WriteLogLine("C::H Wechsel von kein Server auf einen neuen");

						if (!lanServer.ServerRunning
							&& LocalEnvironment.ElectedLanServer.IPAddress.Equals(LocalEnvironment.LocalHost.IPAddress))
						{
							Debug.WriteLogLine("C::H Wir sind der Server geworden -> Starting server");
							lanServer.StartServer();
						}
						else if (lanServer.ServerRunning
							&& !LocalEnvironment.ElectedLanServer.IPAddress.Equals(LocalEnvironment.LocalHost.IPAddress))
						{
							Debug.WriteLogLine("C::H Wir haben der Server-Status verloren -> Stopping server");
							lanServer.StopServer();
						}

						Debug.WriteLogLine("C::H Wenns einen Server gibt, starten wir auch den Client");
						lanClient.StartStartupSession();
						lanClient.StartNewsGettingTimer();
					}
					else if (LocalEnvironment.ElectedLanServer != null
						&& LocalEnvironment.ElectedLanServer.IPAddress.ToString() != this.controllerKnownLanServer.IPAddress.ToString())
					{
						// Second case: the elected server's address string differs from the known
						// one. The server role follows the new election and the startup session
						// restarts, while the news timer keeps running.
						Debug.WriteLogLine("C::H Der Server im Lan hat gewechselt");

						if (lanServer.ServerRunning
							&& !LocalEnvironment.ElectedLanServer.IPAddress.Equals(LocalEnvironment.LocalHost.IPAddress))
						{
							Debug.WriteLogLine("C::H Wir haben der Server-Status verloren");
							lanServer.StopServer();
						}
						else if (!lanServer.ServerRunning
							&& LocalEnvironment.ElectedLanServer.IPAddress.Equals(LocalEnvironment.LocalHost.IPAddress))
						{
							Debug.WriteLogLine("C::H Wir sind der Server geworden");
							lanServer.StartServer();
						}

						Debug.WriteLogLine("C::H -> StartStartupSession()");
						lanClient.StartStartupSession();
					}
					else if (LocalEnvironment.ElectedLanServer == null
						&& this.controllerKnownLanServer != null)
					{
						// Third case: the server vanished. Fetching news stops, the known server
						// is cleared and a running local server is stopped.
						Debug.WriteLogLine("C::H -> Wechsel von Server auf KEINEN");
						lanClient.StopNewsGettingTimer();
						this.controllerKnownLanServer = null;

						if (lanServer.ServerRunning)
						{
							Debug.WriteLogLine("C::H -> Wir haben der Server-Status verloren");
							lanServer.StopServer();
						}
					}

					// After any case, a present elected server becomes the known one, so the next
					// event compares against it.
					if (LocalEnvironment != null
						&& LocalEnvironment.ElectedLanServer != null)
					{
						Debug.WriteLogLine("C::H -> this.controllerKnownLanServer = " + LocalEnvironment.ElectedLanServer);
						this.controllerKnownLanServer = LocalEnvironment.ElectedLanServer;
					}
				}

			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
			}
		}

		private void HandleLanClientStatusChanged()
		{
			try
			{
				if (ConfigGlobal.LanServerSetting == ConfigurationGlobal.LanServerSettings.StaticClient)
				{
					// Only a static client with status ErrorGeneral or ErrorServerUnreachable
					// retries; any other status that is not connected is left alone.
					if (lanClient.clientStatus != LanClient.ClientStatus.SuccesConnectedToServer)
					{
						if (lanClient.clientStatus == LanClient.ClientStatus.ErrorGeneral
							|| lanClient.clientStatus == LanClient.ClientStatus.ErrorServerUnreachable)
						{
							LocalEnvironment.StartupSessionCompleted = false;
							// A due time of 0 fires the first retry at once, then every 10000 ms.
							testStaticServerReachableTimer = new System.Threading.Timer(
								HandleTestStaticServerReachable,
								null,
								0,
								10000);
						}
					}
				}

			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
			}
		}

		private void HandleTestStaticServerReachable(object state)
		{
			try
			{
				if (lanClient.clientStatus == LanClient.ClientStatus.SuccesConnectedToServer)
				{
					// Change with Infinite for both times stops further callbacks without
					// disposing the timer.
					testStaticServerReachableTimer.Change(Timeout.Infinite, Timeout.Infinite);
				}
				else
				{
					// Each tick while not connected tries the startup session again.
					lanClient.StartStartupSession();
				}
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
			}
		}
	}
}
