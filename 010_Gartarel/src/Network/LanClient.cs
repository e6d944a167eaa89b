/*
 * Talks to a LAN server over short TCP connections, each carrying NetMessage byte arrays. It posts
 * model updates and chat messages, runs a startup handshake that exchanges content info, and polls
 * for news and chat messages on a threading timer. Each Start method spawns a named background
 * thread. That worker resolves the server through GetServerInfo, connects, exchanges messages and
 * closes, all while holding sessionLock, so only one session runs at a time. clientStatus is
 * reported through clientStatusChanged only when it changes to a different value. News polling
 * does nothing until the startup session has set StartupSessionCompleted.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using Gartarel.Configuration;
using EvbeBex;
using EvbeBex.ModelClasses;

namespace Gartarel.Network
{
	public class LanClient
	{
		public enum ClientStatus
		{
			Uninitialized = 0,
			SuccesConnectedToServer = 1,
			ErrorServerUnreachable = 2,
			ErrorGeneral = 3
		}
		/// <summary>
		/// Invoked with no arguments after clientStatus has taken a new value. Handlers read
		/// clientStatus themselves and run on whichever worker or timer thread made the change.
		/// </summary>
		public delegate void ClientStatusChangedDelegate ();
		
        public ClientStatus clientStatus = ClientStatus.Uninitialized;
        /// <summary>
        /// A null field means no one is notified; every call site checks for null first.
        /// </summary>
        public ClientStatusChangedDelegate clientStatusChanged;
        
		private System.Threading.Timer newsGettingTimer;
		private EvbeBex.ModelClasses.Model model;
		/// <summary>
		/// Held for a whole session, from the server lookup to closing the socket, so update, chat,
		/// startup and news sessions never overlap. Threads started in the meantime wait here.
		/// </summary>
		private readonly object sessionLock = new object ();
		
		public LanClient (Model model)
		{
			this.model = model;
			// Created with a due time and period of -1, so it stays idle until
			// StartNewsGettingTimer.
			newsGettingTimer = new System.Threading.Timer (new TimerCallback (HandleNewsTimerTick), null, -1, -1);
		}

		/// <summary>
		/// Fills in the server address and port and returns true, or returns false. In Dynamic mode
		/// it uses the elected LAN server's address with LanServerListenPort. Otherwise
		/// LanClientConnectToHostName is used as a literal IP, or resolved by DNS taking the first
		/// address, with LanClientConnectToHostPort.
		/// </summary>
		private bool GetServerInfo (ref string resultingServerIp, ref int resultingServerPort)
		{
			if (Controller.ConfigGlobal.LanServerSetting == ConfigurationGlobal.LanServerSettings.Dynamic) {
				//Using LanServerScan  function for comless server/client mode, to seek to server
				if (Controller.LocalEnvironment != null && Controller.LocalEnvironment.ElectedLanServer != null) {
					resultingServerIp = Controller.LocalEnvironment.ElectedLanServer.IPAddress.ToString();
					resultingServerPort = Controller.ConfigGlobal.LanServerListenPort;
					return true;
				} else {
                    // A missing elected server is only logged; clientStatus is left unchanged
                    // here.
                    EvbeBex.Debug.WriteLogLine("LanClient::GetServerInfo() error 1");
                    return false;
				}
			} else {
                IPAddress staticServerIP;
                //try to convert hostname to ipaddress directly
                if (System.Net.IPAddress.TryParse(Controller.ConfigGlobal.LanClientConnectToHostName, out staticServerIP)) {
                    // For a literal IP, the port set here is replaced by
                    // LanClientConnectToHostPort after the if/else.
                    resultingServerIp = staticServerIP.ToString();
                    resultingServerPort = Controller.ConfigGlobal.LanServerListenPort;
                } else {
					//Using Hostname
					try {
						IPHostEntry hostEntry = System.Net.Dns.GetHostEntry (Controller.ConfigGlobal.LanClientConnectToHostName);
						if (hostEntry.AddressList.Length > 0) {
							resultingServerIp = hostEntry.AddressList [0].ToString ();
							resultingServerPort = Controller.ConfigGlobal.LanClientConnectToHostPort;
							return true;
						} else {
							// A DNS result with no addresses, or a lookup exception, sets
							// ErrorServerUnreachable and notifies only if the status was not
							// already that.
							if (clientStatus != ClientStatus.ErrorServerUnreachable) {
								clientStatus = ClientStatus.ErrorServerUnreachable;
								if (clientStatusChanged != null) {
									clientStatusChanged ();
								}
							}
                            EvbeBex.Debug.WriteLogLine("LanClient::GetServerInfo() error 2");
                            return false;
						}
					} catch (System.Exception ex) {
						if (clientStatus != ClientStatus.ErrorServerUnreachable) {
							clientStatus = ClientStatus.ErrorServerUnreachable;
							if (clientStatusChanged != null) {
								clientStatusChanged ();
							}
						}
						EvbeBex.Debug.WriteLogLine (ex, false);
						EvbeBex.Debug.WriteLogLine ("LanClient::GetServerInfo() error 3");
						return false;
					}
				}
                //using hostname port
                resultingServerPort = Controller.ConfigGlobal.LanClientConnectToHostPort;
                return true;
            }
		}
		
		/// <summary>
		/// Returns at once and posts the changes on a background thread. A failure to start the
		/// thread is only logged.
		/// </summary>
		public void StartUpdateSession (ModelContent contentChanges)
		{
			try {
				Thread sessionThread = new Thread (HandleUpdateSession);
				sessionThread.Name = "LanClientUpdateSessionThread";
				sessionThread.IsBackground = true;
				sessionThread.Start (contentChanges);
			} catch (System.Exception ex) {
				EvbeBex.Debug.WriteLogLine (ex);
			}
		}
		
		private void HandleUpdateSession (object changesObj)
		{
			if (Controller.ConfigGlobal.LanServerSetting == ConfigurationGlobal.LanServerSettings.StaticServer) {
				//dont do update sessions for static servers
				return;
			}
			
			try {
				// The payload arrives as object because of the parameterized thread start. A
				// non-ModelContent argument throws here and ends in ErrorGeneral.
				ModelContent changes = (ModelContent)changesObj;
				
				//open Connection
				lock (sessionLock) {
					LanSession session = new LanSession (null, "", Thread.CurrentThread);
					string staticServerIP = "";
					int staticServerPort = 0;
					if (!GetServerInfo (ref staticServerIP, ref staticServerPort)) {
						EvbeBex.Debug.WriteLogLine ("LanClient::HandleUpdateSession() - No server found");
						return;
					}
					EvbeBex.Debug.WriteLogLine ("Trying connection with server at " + staticServerIP + " : " + staticServerPort);
					TcpClient client = new TcpClient ();
					client.ExclusiveAddressUse = false;
					client.Connect (staticServerIP, staticServerPort);
					session.remoteClient = client;
					session.remoteIP = staticServerIP;
					// A successful connect sets SuccesConnectedToServer, notifying only on the
					// transition.
					if (clientStatus != ClientStatus.SuccesConnectedToServer) {
						clientStatus = ClientStatus.SuccesConnectedToServer;
						if (clientStatusChanged != null) {
							clientStatusChanged ();
						}
					}

					// This is a one-way post: UpdatePost is written and the socket is closed
					// without reading a reply.
					NetMessage message = new NetMessage (NetMessage.MessageType.UpdatePost);
					message.PayLoadObject = changes;
					byte[] ba = message.ToByteArray ();
					session.remoteClient.GetStream ().Write (ba, 0, ba.Length);

					// close connection
					session.remoteClient.Client.Close ();
					session.remoteClient.Close ();
				}

			} catch (System.Exception ex) {
				// Every failure here, whether connect, write or cast, is logged and sets
				// ErrorGeneral, even when the server was simply unreachable.
				EvbeBex.Debug.WriteLogLine (ex, false);
				if (clientStatus != ClientStatus.ErrorGeneral) {
					clientStatus = ClientStatus.ErrorGeneral;
					if (clientStatusChanged != null) {
						clientStatusChanged ();
					}
				}
			}
		}
		
		public void StartChatMessageSession (ChatMessage sendMsg)
		{
			try {
				Thread sessionThread = new Thread (HandleChatMessageSession);
				sessionThread.Name = "LanClientChatMessageSessionThread";
				sessionThread.IsBackground = true;
				sessionThread.Start (sendMsg);
			} catch (System.Exception ex) {
				EvbeBex.Debug.WriteLogLine (ex);
			}
		}
		
		/// <summary>
		/// Follows the same flow as HandleUpdateSession, but sends a ChatMessagePost carrying the
		/// chat message.
		/// </summary>
		private void HandleChatMessageSession (object msgObj)
		{
			if (Controller.ConfigGlobal.LanServerSetting == ConfigurationGlobal.LanServerSettings.StaticServer) {
				//dont do session for static servers
				return;
			}
			
			try {
				ChatMessage msg = (ChatMessage)msgObj;
				
				//open Connection
				lock (sessionLock) {
					LanSession session = new LanSession (null, "", Thread.CurrentThread);
					string staticServerIP = "";
					int staticServerPort = 0;
					if (!GetServerInfo (ref staticServerIP, ref staticServerPort)) {
						EvbeBex.Debug.WriteLogLine ("LanClient::HandleChatMessageSession() - no server found");
						return;
					}
					EvbeBex.Debug.WriteLogLine ("Trying connection with server at " + staticServerIP + " : " + staticServerPort);
					TcpClient client = new TcpClient ();
					client.ExclusiveAddressUse = false;
					client.Connect (staticServerIP, staticServerPort);
					EvbeBex.Debug.WriteLogLine ("success.");
					session.remoteClient = client;
					session.remoteIP = staticServerIP;
					if (clientStatus != ClientStatus.SuccesConnectedToServer) {
						clientStatus = ClientStatus.SuccesConnectedToServer;
						if (clientStatusChanged != null) {
							clientStatusChanged ();
						}
					}

					NetMessage message = new NetMessage (NetMessage.MessageType.ChatMessagePost);
					message.PayLoadObject = msg;
					byte[] ba = message.ToByteArray ();
					session.remoteClient.GetStream ().Write (ba, 0, ba.Length);

					// close connection
					session.remoteClient.Client.Close ();
					session.remoteClient.Close ();
				}

			} catch (System.Exception ex) {
				EvbeBex.Debug.WriteLogLine (ex, false);
				if (clientStatus != ClientStatus.ErrorGeneral) {
					clientStatus = ClientStatus.ErrorGeneral;
					if (clientStatusChanged != null) {
						clientStatusChanged ();
					}
				}
			}
		}
		
		public void StartStartupSession ()
		{
			try {
				Thread sessionThread = new Thread (HandleStartupSession);
				sessionThread.Name = "LanClientStartupSessionThread";
				sessionThread.IsBackground = true;
				sessionThread.Start ();
			} catch (System.Exception ex) {
				EvbeBex.Debug.WriteLogLine (ex);
			}
		}

		/// <summary>
		/// The loop bound is 1, so this makes a single connect attempt. On a SocketException it
		/// logs, waits 2000 ms and returns null. Any other exception is logged and also yields
		/// null.
		/// </summary>
		private TcpClient ConnectToLanServer(string ip, int port)
		{
			try {
				TcpClient client = new TcpClient ();
				client.ExclusiveAddressUse = false;
				for (int i = 0; i < 1; i++) {
					try {
						client.Connect (ip, port);
						return client;
					} catch (SocketException) {
						EvbeBex.Debug.WriteLogLine ("ConnectToLanServer() - Connection with static server at " + ip + " : " + port + " FAILED! TRYCOUNT: " + i);
						System.Threading.Thread.Sleep (2000);
					}
				}
				return null;
			} catch (System.Exception ex) {
				EvbeBex.Debug.WriteLogLine (ex);
				return null;
			}
		}

		/// <summary>
		/// Sends ClientStarted with the local ModelContentInfo and reads the server's
		/// ModelContentInfo back. It then sends ClientStartedPostDifferences with what
		/// model.GetContentForContentInfo returns for that info. StartupSessionCompleted is set on
		/// success, with a static server setting, or when this machine is the server. A failed
		/// lookup, a failed connection or an exception leaves it unset, which keeps news polling
		/// idle.
		/// </summary>
		private void HandleStartupSession ()
		{
			try {
				if (Controller.ConfigGlobal.LanServerSetting == ConfigurationGlobal.LanServerSettings.StaticServer) {
					Controller.LocalEnvironment.StartupSessionCompleted = true;
					return;
				}
				
				//open Connection
				lock (sessionLock) {
					LanSession session = new LanSession (null, "", Thread.CurrentThread);
					string serverIPAdr = "";
					int serverPort = 0;
					if (!GetServerInfo (ref serverIPAdr, ref serverPort)) {
						EvbeBex.Debug.WriteLogLine ("LanClient::HandleStartupSession() - No server found");
						return;
					}
					// Comparing the string forms of the two addresses detects that the resolved
					// server is this machine.
					if (serverIPAdr == Controller.LocalEnvironment.LocalIPAddress.ToString ()) {
						//von StartupSession sind jetzt alle Server/Client-Mode Clients ausgenommen (der Server)
						//das sind die Clients, welche auch Server sein k√∂nnen
						Controller.LocalEnvironment.StartupSessionCompleted = true;
						EvbeBex.Debug.WriteLogLine ("HandleStartupSession(), quit Client & Server");
						return;
					}

					TcpClient client = this.ConnectToLanServer(serverIPAdr, serverPort);
					if (client != null) {
						if (clientStatus != ClientStatus.SuccesConnectedToServer) {
							clientStatus = ClientStatus.SuccesConnectedToServer;
							if (clientStatusChanged != null) {
								clientStatusChanged ();
							}
						}
					} else {
						// A failed connection marks the elected server unreachable and sets
						// ErrorServerUnreachable.
						if (Controller.LocalEnvironment.ElectedLanServer != null) {
							Controller.LocalEnvironment.ElectedLanServer.Reachable = false;
						}
						if (clientStatus != ClientStatus.ErrorServerUnreachable) {
							clientStatus = ClientStatus.ErrorServerUnreachable;
							if (clientStatusChanged != null) {
								clientStatusChanged ();
							}
						}
						EvbeBex.Debug.WriteLogLine ("HandleStartupSession(), quit Keine Verbindung möglich");
						return;
					}
					session.remoteClient = client;
					session.remoteIP = serverIPAdr;

					NetMessage message = new NetMessage (NetMessage.MessageType.ClientStarted);
					message.PayLoadObject = model.GetModelContentInfo ();
					byte[] ba = message.ToByteArray ();
					client.GetStream ().Write (ba, 0, ba.Length);
					// Blocks until the server's reply is read; the cast expects its payload to be
					// a ModelContentInfo.
					NetMessage returnMessage = NetMessage.FromStream (client.GetStream ());
					ModelContentInfo serverModelInfo = (ModelContentInfo)returnMessage.PayLoadObject;
					NetMessage newMessage = new NetMessage (NetMessage.MessageType.ClientStartedPostDifferences);
					newMessage.PayLoadObject = model.GetContentForContentInfo (serverModelInfo);
					ba = newMessage.ToByteArray ();
					client.GetStream ().Write (ba, 0, ba.Length);

					if (session.remoteClient != null) {
						session.remoteClient.Client.Close ();
						session.remoteClient.Close ();
					}

					Controller.LocalEnvironment.StartupSessionCompleted = true;
				}

			} catch (System.Exception ex) {
				if (clientStatus != ClientStatus.ErrorGeneral) {
					clientStatus = ClientStatus.ErrorGeneral;
					if (clientStatusChanged != null) {
						clientStatusChanged ();
					}
				}
				EvbeBex.Debug.WriteLogLine (ex, false);
				EvbeBex.Debug.WriteLogLine ("HandleStartupSession(), quit Exception");
			}
		}
			
		public void StartNewsGettingTimer ()
		{
			EvbeBex.Debug.WriteLogLine ("LanClient - StartNewsGettingTimer()");
			// The first tick fires immediately, then one fires every NewsTimerIntervallMillis.
			newsGettingTimer.Change (0, Controller.ConfigGlobal.NewsTimerIntervallMillis);
		}
		
		public void StopNewsGettingTimer ()
		{
			EvbeBex.Debug.WriteLogLine ("LanClient - StopNewsGettingTimer()");
			// Setting both values to -1 stops further ticks; a tick already running still
			// completes.
			newsGettingTimer.Change (-1, -1);
		}
		
		/// <summary>
		/// Runs on a thread-pool thread and starts a news session thread only once LocalEnvironment
		/// exists and the startup session has completed. If a session is slow, the threads from
		/// later ticks queue on sessionLock.
		/// </summary>
		private void HandleNewsTimerTick (object state)
		{
			EvbeBex.Debug.WriteLogLine ("LanClient::HandleNewsTimerTick()");
			if (Controller.LocalEnvironment != null) {
				if (Controller.LocalEnvironment.StartupSessionCompleted) {
					this.StartGetNewsSession ();
				} else {
					EvbeBex.Debug.WriteLogLine ("LanClient::HandleNewsTimerTick() - StartupSessionCompleted = false");
				}
			} else {
				EvbeBex.Debug.WriteLogLine ("LanClient::HandleNewsTimerTick() - No LocalEnvironment");
			}
		}
		
		private void StartGetNewsSession ()
		{
			try {
				Thread sessionThread = new Thread (HandleGetNewsSession);
				sessionThread.Name = "LanClientGetNewsSessionThread";
				sessionThread.IsBackground = true;
				sessionThread.Start ();
			} catch (System.Exception ex) {
				EvbeBex.Debug.WriteLogLine (ex);
			}
		}

		private void HandleGetNewsSession ()
		{
			if (Controller.ConfigGlobal.LanServerSetting == ConfigurationGlobal.LanServerSettings.StaticServer) {
				//dont do get news session for static servers
				return;
			}
			// Created outside the try so that the finally block can reach whatever connection it
			// ends up holding.
			LanSession newsSession = new LanSession (null, "", Thread.CurrentThread);
			
			try {
				
				//open Connection
				lock (sessionLock) {
					string staticServerIP = "";
					int staticServerPort = 0;
					if (!GetServerInfo (ref staticServerIP, ref staticServerPort)) {
						EvbeBex.Debug.WriteLogLine ("LanClient::HandleGetNewsSession() - No Server found");
						return;
					}
					if(staticServerIP == Controller.LocalEnvironment.LocalIPAddress.ToString ()) {
						//von StartupSession aund getNewsSession sind jetzt alle Server/Client-Mode Clients ausgenommen (der Server)
						//das sind die Clients, welche auch Server sein k√∂nnen
						EvbeBex.Debug.WriteLogLine ("LanClient::HandleGetNewsSession() - Server & Client - Exit");
						return;
					}
					TcpClient client = new TcpClient ();
					client.ExclusiveAddressUse = false;
					// Connect failures are caught here rather than by the outer catch. They
					// therefore give ErrorServerUnreachable and mark the elected server
					// unreachable instead of setting ErrorGeneral.
					try {
						EvbeBex.Debug.WriteLogLine ("Trying connection (HandleGetNewsSession()) with server at " + staticServerIP + " : " + staticServerPort);
						client.Connect (staticServerIP, staticServerPort);
						EvbeBex.Debug.WriteLogLine ("  -> success.");
						if (clientStatus != ClientStatus.SuccesConnectedToServer) {
							clientStatus = ClientStatus.SuccesConnectedToServer;
							if (clientStatusChanged != null) {
								clientStatusChanged ();
							}
						}
					} catch (SocketException) {
						if (Controller.LocalEnvironment != null && Controller.LocalEnvironment.ElectedLanServer != null && Controller.LocalEnvironment.ElectedLanServer != null) {
							Controller.LocalEnvironment.ElectedLanServer.Reachable = false;
						}
						if (clientStatus != ClientStatus.ErrorServerUnreachable) {
							clientStatus = ClientStatus.ErrorServerUnreachable;
							if (clientStatusChanged != null) {
								clientStatusChanged ();
							}
						}
						EvbeBex.Debug.WriteLogLine ("HandleGetNewsSession() - Connection with server at " + staticServerIP + " : " + staticServerPort + " FAILED!");
						return;
					}
					// A successful connect marks the elected server reachable again.
					if (Controller.LocalEnvironment != null && Controller.LocalEnvironment.ElectedLanServer != null) {
						Controller.LocalEnvironment.ElectedLanServer.Reachable = true;
					}
					newsSession.remoteClient = client;
					newsSession.remoteIP = staticServerIP;

					//Erste Message: Holt neue Daten vom Server (ContentInfo)
					NetMessage message = new NetMessage (NetMessage.MessageType.GetNews);
					byte[] ba = message.ToByteArray ();
					newsSession.remoteClient.GetStream ().Write (ba, 0, ba.Length);
					// Both requests share one connection, and each write is followed by a blocking
					// read of its reply.
					NetMessage returnMessage = NetMessage.FromStream (newsSession.remoteClient.GetStream ());
					ModelContent modelContent = (ModelContent)returnMessage.PayLoadObject;
					if (modelContent != null) {
						// News is inserted only when at least one of the four lists is non-empty.
						// Null content or all-empty lists are ignored.
						if ((modelContent.users != null && modelContent.users.Count > 0)
							|| (modelContent.customAppointmentCategories != null && modelContent.customAppointmentCategories.Count > 0)
						    || (modelContent.customContactCategories != null && modelContent.customContactCategories.Count > 0)
						    || (modelContent.customContactFields != null && modelContent.customContactFields.Count > 0)) {
							EvbeBex.Debug.WriteLogLine ("  LanClient - Received News, Inserting...");
							model.InsertNews (modelContent);
						}
					}

					//Zweite Message: Holt ChatMessages
					NetMessage message2 = new NetMessage (NetMessage.MessageType.GetChatMessages);
					ba = message2.ToByteArray ();
					newsSession.remoteClient.GetStream ().Write (ba, 0, ba.Length);
					NetMessage returnMessage2 = NetMessage.FromStream (newsSession.remoteClient.GetStream ());
					List<ChatMessage> chatMsgs = (List<ChatMessage>)returnMessage2.PayLoadObject;
					// A null chat list is skipped, but an empty list is still passed to
					// InsertChatMessages.
					if (chatMsgs != null) {
						model.InsertChatMessages (chatMsgs);
					}
				}

			} catch (System.Exception ex) {
				if (clientStatus != ClientStatus.ErrorGeneral) {
					clientStatus = ClientStatus.ErrorGeneral;
					if (clientStatusChanged != null) {
						clientStatusChanged ();
					}
				}
				EvbeBex.Debug.WriteLogLine (ex, false);
			} finally {
				// Runs on every exit path. remoteClient is set only after a successful connect, so
				// only a connected socket is closed here.
				if (newsSession.remoteClient != null) {
					if (newsSession.remoteClient.Client != null) {
						newsSession.remoteClient.Client.Close ();
					}
					newsSession.remoteClient.Close ();
				}
			}
		}
		
		internal void DumpLocks ()
		{
		}
	}
}
