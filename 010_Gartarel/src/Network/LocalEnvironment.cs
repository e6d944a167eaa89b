/*
 * Tracks which machines on the local network run the program and decides which one acts as the LAN
 * server. A hello timer periodically multicasts a text hello carrying this host's ID, its elected
 * or configured server and the acting user. Meanwhile a background UDP thread receives other
 * hosts' hellos, parses them and merges them into the known-host list through UpdateActiveHost. In
 * Dynamic mode a one-shot startup timer makes the local host the server if no other server was
 * learned in time; later disagreements, or an unreachable server, raise the election-needed
 * callback. A TCP listener on the same port number accepts test connections so that peers can
 * check reachability, and StopLocalNetworking closes both sockets to end the listener threads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Net.Sockets;
using System.Net;
using System.DirectoryServices;
using EvbeBex;
using EvbeBex.ModelClasses;
using Gartarel.Configuration;

namespace Gartarel.Network
{
    /// <summary>
    /// Holds all state for one run of local networking. The hello timer, the startup timer and the
    /// UDP listener thread all call into the same instance, so knownHosts and electedServer are
    /// reached from several threads.
    /// </summary>
    public class LocalEnvironment
    {
        #region Vars
        /// <summary>
        /// Every host heard from, with the local host added first by ResetEnvironment. Entries are
        /// matched by IP address text and are not removed in this class; they are only updated or
        /// marked reachable.
        /// </summary>
        List<Host> knownHosts;
        /// <summary>
        /// Built once per ResetEnvironment from LocalIPAddress and the configured priority;
        /// HandleHelloTimerTick does nothing while it is null.
        /// </summary>
        Host localHost;
        Thread udpListenerThread;
        /// <summary>
        /// Bound to HelloTestPort and joined to the multicast group; closing it in
        /// StopLocalNetworking makes the blocking Receive in UdpListen throw and end that thread.
        /// </summary>
        UdpClient multicastListener;
        Thread tcpListenerThread;
        /// <summary>
        /// Accepts plain TCP connections on HelloTestPort so that CheckHostReachable on other
        /// machines can test whether this host answers.
        /// </summary>
        TcpListener unicastListener;

        /// <summary>
        /// Raised when the host list, the elected server or StartupSessionCompleted changes;
        /// exposed as LocalServerChanged.
        /// </summary>
        LocalEnvironmentChangedDelegate localEnvironmentChanged;
        /// <summary>
        /// Raised when the local view of the server conflicts with a peer's, or when the elected
        /// server is marked unreachable; the new election itself is left to the handler.
        /// </summary>
        LocalEnvironmentChangedDelegate localServerElectionNeeded;

        /// <summary>
        /// Null until a server is chosen, either by the startup timer picking the local host or by
        /// adopting the server named in a peer's hello.
        /// </summary>
        Host electedServer;
        bool startupSessionCompleted;

        /// <summary>
        /// Multiplied by 1000 for the one-shot startup timer, so 10 gives a due time of 10000 ms.
        /// </summary>
        int serverElectionTimeOut = 10;  // Sekunden
        /// <summary>
        /// Multiplied by 1000 for the hello timer period, so 5 gives a hello every 5000 ms.
        /// </summary>
        public int helloIntervall = 5;  // Sekunden

        System.Threading.Timer startupElectionTimer;
        System.Threading.Timer helloTimer;

        /// <summary>
        /// Diagnostic counters that are only incremented and then read back through the
        /// HelloMessages and HelloConnections properties; no lock guards them.
        /// </summary>
        int helloPackesSent;
        int helloPackesReceived;
        int helloConnectionsAccepted;
        int helloConnectionsTried;
        /// <summary>
        /// Reflects the outcome of the latest multicast send in SendMessage.
        /// </summary>
        bool multicastSendingPossible;

        /// <summary>
        /// Cleared when binding or joining the multicast group fails; the UDP thread is still
        /// started in that case.
        /// </summary>
        public bool multicastReceivingPossible = true;
        public bool unicastReceivingPossible = false;

        /// <summary>
        /// Number of active hosts at the last update; UpdateActiveHost compares against it to
        /// notice hosts joining or going inactive.
        /// </summary>
        int oldActiveCount = 0;

        /// <summary>
        /// Cached result of LocalIPAddress; once it is set, the adapter lookup and the dialog are
        /// not repeated.
        /// </summary>
        IPAddress activeLocalIP;
        #endregion

        #region Public methods
        public void PauseHelloTimer()
        {
            // Passing -1 for both due time and period stops the timer without disposing it, so
            // ResumeHelloTimer can restart it. The timer exists only after StartElectionSystem has
            // run.
            this.helloTimer.Change(-1, -1);
        }

        public void ResumeHelloTimer()
        {
            // Due time 0 sends a hello at once, then it repeats every helloIntervall seconds.
            this.helloTimer.Change(0, (int)this.helloIntervall * 1000);
        }

        /// <summary>
        /// Discards all known hosts and starts a fresh list holding only the local host. Reading
        /// LocalIPAddress here can show the adapter selection dialog the first time.
        /// </summary>
        public void ResetEnvironment()
        {
            this.knownHosts = new List<Host>();
            this.localHost = new Host(LocalIPAddress, Controller.ConfigGlobal.HostPrio);
            this.knownHosts.Add(this.localHost);
        }

        /// <summary>
        /// Each socket is closed before its thread is aborted, so a thread blocked in Receive or
        /// AcceptSocket leaves through its own exception handler. Errors are logged rather than
        /// rethrown.
        /// </summary>
        public void StopLocalNetworking()
        {
            try
            {
                // If StartElectionSystem never created helloTimer, this call throws; the outer
                // catch then logs it, and neither listener is closed.
                this.PauseHelloTimer();
                try
                {
                    try
                    {
                        this.multicastListener.Close();
                    }
                    catch (SocketException) { };
                    try { this.udpListenerThread.Abort(); }
                    catch (ThreadAbortException) { };
                }
                catch (Exception ex)
                {
                    Debug.WriteLogLine(ex, false);
                }

                try
                {
                    try
                    {
                        this.unicastListener.Stop();
                    }
                    catch (SocketException) { };
                    try { this.tcpListenerThread.Abort(); }
                    catch (ThreadAbortException) { };
                }
                catch (Exception ex)
                {
                    Debug.WriteLogLine(ex, false);
                }

            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex, false);
            }
        }

        /// <summary>
        /// The TCP listener starts first, and then the host list is rebuilt. The startup and hello
        /// timers are created only when resetEnvironment is true. The UDP listener starts last, so
        /// incoming hellos already find the fresh host list.
        /// </summary>
        public void StartLocalNetworking(bool resetEnvironment)
        {
            this.StartConnectionTestListener();
            this.ResetEnvironment();
            if (resetEnvironment)
                this.StartElectionSystem();
            this.StartHelloListener();
        }

        /// <summary>
        /// In Dynamic mode a one-shot timer calls HandleStartupElectionTimerTick after
        /// serverElectionTimeOut seconds; period -1 means it fires only once. The hello timer is
        /// created in every mode with due time 0, so the first hello goes out immediately.
        /// </summary>
        public void StartElectionSystem()
        {
            try
            {
                if (Controller.ConfigGlobal.LanServerSetting == ConfigurationGlobal.LanServerSettings.Dynamic)
                {
                    this.startupElectionTimer = new System.Threading.Timer(new System.Threading.TimerCallback(HandleStartupElectionTimerTick), (object)null, this.serverElectionTimeOut * 1000, -1);
                }
                this.helloTimer = new System.Threading.Timer(new System.Threading.TimerCallback(HandleHelloTimerTick), (object)null, 0, (int)this.helloIntervall * 1000);
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
            }


        }

        public void StartHelloListener()
        {
            try
            {
                // Binding to the port receives on all local interfaces; the MaxRouterHops value
                // passed to JoinMulticastGroup becomes the multicast time-to-live for this client.
                this.multicastListener = new UdpClient(Controller.ConfigGlobal.HelloTestPort);
                this.multicastListener.JoinMulticastGroup(Controller.ConfigGlobal.MulticastAddress, Controller.ConfigGlobal.MaxRouterHops);
            }
            catch (SocketException)
            {
                this.multicastReceivingPossible = false;
            }

            // The thread is a background thread, so it does not keep the process alive. It is
            // started even when setup above failed, and UdpListen then ends through one of its
            // exception handlers.
            this.udpListenerThread = new Thread(this.UdpListen);
            this.udpListenerThread.Name = "LocalEnvironmentHelloUDPListener";
            this.udpListenerThread.IsBackground = true;
            this.udpListenerThread.Start();
        }

        public void StartConnectionTestListener()
        {
            try
            {
                Debug.WriteLogLine("StartLocalNetworking() Listening on Port " + Controller.ConfigGlobal.HelloTestPort);
                // IPAddress.Any accepts test connections on every interface. It uses the same port
                // number as the UDP listener, which does not clash because TCP and UDP ports are
                // separate.
                this.unicastListener = new TcpListener(IPAddress.Any, Controller.ConfigGlobal.HelloTestPort);
                this.unicastListener.Start();
            }
            catch (SocketException sex)
            {
                Debug.WriteLogLine(sex);
                this.unicastReceivingPossible = false;
            }

            try
            {
                this.tcpListenerThread = new Thread(this.TcpListen);
                this.tcpListenerThread.Name = "LocalEnvironmentHelloTCPListener";
                this.tcpListenerThread.IsBackground = true;
                this.tcpListenerThread.Start();
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
                this.unicastReceivingPossible = false;
            }
            this.unicastReceivingPossible = true;
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Runs once, serverElectionTimeOut seconds after StartElectionSystem. If no hello in that
        /// time named a server, the local host elects itself, marks startup complete and raises the
        /// change callback. The StartupSessionCompleted setter also raises that callback on a
        /// change, so handlers can run twice here.
        /// </summary>
        private  void HandleStartupElectionTimerTick(object state)
        {
            if (this.electedServer == null)
            {    // Niemand schneller als ich!  
                Debug.WriteLogLine("Ich mach mich selbst zum Server (HandleStartupElectionTimerTick): " + this.LocalHost);
                this.electedServer = this.LocalHost;
                this.StartupSessionCompleted = true;
                if (localEnvironmentChanged != null)
                    localEnvironmentChanged.Invoke();
            }
        }

        /// <summary>
        /// Sends one datagram to the multicast group on HelloTestPort through a new UdpClient. A
        /// null message returns false without touching multicastSendingPossible; any failure clears
        /// it and returns false.
        /// </summary>
        bool SendMessage(byte[] message)
        {
            try
            {
                if (message == null)
                    return false;
                UdpClient udpClient = new UdpClient();
                udpClient.Send(message, message.Length, new IPEndPoint(Controller.ConfigGlobal.MulticastAddress, Controller.ConfigGlobal.HelloTestPort));
                multicastSendingPossible = true;
                return true;
            }
            catch (SocketException)
            {
                multicastSendingPossible = false;
                return false;
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
                multicastSendingPossible = false;
                return false;
            }

        }

        /// <summary>
        /// Builds the ASCII hello in the form
        /// Hello?From=&lt;id&gt;&amp;&lt;ServerKey&gt;=&lt;server&gt;&amp;ActingUserId=&lt;id or
        /// null&gt;. ParseHelloMessageBody relies on this field order and on the exact key lengths,
        /// so renaming a key changes its offsets. The middle key depends on the LAN server setting.
        /// </summary>
        void SendHelloMessage()
        {
            string messageAsString;
            if (Controller.ConfigGlobal.LanServerSetting == ConfigurationGlobal.LanServerSettings.StaticClient)
            {
                // A static client advertises its configured server as the number 255 formatted to
                // three digits, a dash and the configured host name, for example 255-somehost; the
                // receiver may resolve that name through DNS.
                string staticServerString = string.Format("{0:D3}-", 255) + Controller.ConfigGlobal.LanClientConnectToHostName;
                if (Controller.ApplicationSession.ActingUser == null)
                    messageAsString = "Hello?From=" + this.LocalHost.ReadableID + "&ConfiguredLanServer=" + staticServerString + "&ActingUserId=null";
                else messageAsString = "Hello?From=" + this.LocalHost.ReadableID + "&ConfiguredLanServer=" + staticServerString + "&ActingUserId=" + Controller.ApplicationSession.ActingUser.ItemId;
            }
            else if (Controller.ConfigGlobal.LanServerSetting == ConfigurationGlobal.LanServerSettings.StaticServer)
            {
                // A static server advertises itself as the LocalHost priority padded to three
                // digits and its IP; priority 7, for example, gives 007- followed by the address.
                if ((Controller.LocalEnvironment == null) || (Controller.LocalEnvironment.LocalHost==null))
                    return;
                string staticServerString = string.Format("{0:D3}-", Controller.LocalEnvironment.LocalHost.Prio) + Controller.LocalEnvironment.LocalHost.IPAddress.ToString();
                if (Controller.ApplicationSession.ActingUser == null)
                    messageAsString = "Hello?From=" + this.LocalHost.ReadableID + "&ConfiguredLanServer=" + staticServerString + "&ActingUserId=null";
                else messageAsString = "Hello?From=" + this.LocalHost.ReadableID + "&ConfiguredLanServer=" + staticServerString + "&ActingUserId=" + Controller.ApplicationSession.ActingUser.ItemId;

            }
            else
            {
                // In Dynamic mode the current elected server's ReadableID is sent, or the literal
                // text null while none is known.
                string electedServerString = this.electedServer == null ? "null" : this.electedServer.ReadableID;
                if (Controller.ApplicationSession.ActingUser == null)
                    messageAsString = "Hello?From=" + this.LocalHost.ReadableID + "&ElectedLanServer=" + electedServerString + "&ActingUserId=null";
                else messageAsString = "Hello?From=" + this.LocalHost.ReadableID + "&ElectedLanServer=" + electedServerString + "&ActingUserId=" + Controller.ApplicationSession.ActingUser.ItemId;

            }
            byte[] message = Encoding.ASCII.GetBytes(messageAsString);
            // Only successful sends are counted.
            bool sent = SendMessage(message);
            if (sent)
                helloPackesSent++;
        }

        /// <summary>
        /// Each tick first merges the local host's own entry through UpdateActiveHost, so the same
        /// election checks run even when no peer is heard. It then multicasts the hello and
        /// refreshes the debug view. Exceptions are logged, so the timer keeps firing.
        /// </summary>
        private void HandleHelloTimerTick(object state)
        {
            try
            {
                if (this.LocalHost == null)
                    return;
                this.UpdateActiveHost(this.LocalHost, ElectedLanServer, this.LocalHost.ConfiguredServer);
                SendHelloMessage();
                DebugHandler.UpdateView();
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
            }
        }

        /// <summary>
        /// Splits the datagram at the first ?; the text before it selects the type, and the rest
        /// becomes the body. type is only overwritten for Hello, so callers must preset it, as
        /// UdpListen does with Broken. Without a ?, Substring gets length -1 and throws, so the
        /// result is false with type Broken.
        /// </summary>
        private bool ParseMessage(byte[] message, ref MulticastMessageType type, ref string messageBody)
        {
            try
            {
                string messageAsString = Encoding.ASCII.GetString(message);
                string typeString = messageAsString.Substring(0, messageAsString.IndexOf("?"));
                if (typeString == MulticastMessageType.Hello.ToString())
                    type = MulticastMessageType.Hello;
                messageBody = messageAsString.Substring(typeString.Length + 1);
                return true;
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
                type = MulticastMessageType.Broken;
                messageBody = String.Empty;
                return false;
            }
        }

        /// <summary>
        /// Reads the hello body by fixed offsets: 5 skips From=, 18 skips &amp;ElectedLanServer=,
        /// 21 skips &amp;ConfiguredLanServer= and 14 skips &amp;ActingUserId=. Both ampersands must
        /// be present, or the method returns false. Host strings are read as three priority digits,
        /// one separator character and the IP text from index 4.
        /// </summary>
        private bool ParseHelloMessageBody(string messageBody, ref Host sender, ref Host electedServer, ref Host configuredServer)
        {
            try
            {
                int spacePos = messageBody.IndexOf("&");
                int spacePosElected = messageBody.IndexOf("&", spacePos + 1);
                if (spacePos < 0 || spacePosElected < 0)
                    return false;
                string senderString = messageBody.Substring(5, spacePos - 5);
                string electedServerString = "";
                string configuredServerString = "";
                if (messageBody.Contains("ElectedLanServer"))
                    electedServerString = messageBody.Substring(spacePos + 18, (spacePosElected - spacePos - 18));
                else configuredServerString = messageBody.Substring(spacePos + 21, (spacePosElected - spacePos - 21));

                // Everything after &ActingUserId= is taken, so when no user is acting the literal
                // text null is stored as the user ID.
                string actingUserId = messageBody.Substring(spacePosElected + 14);
                // The priority must be three digits that fit in a byte; for example 010 gives 10.
                // A malformed sender ID throws, and the whole parse then returns false.
                sender.Prio = Byte.Parse(senderString.Substring(0, 3));
                sender.IPAddress = IPAddress.Parse(senderString.Substring(4));
                sender.ActingUserId = actingUserId;

                try
                {
                    // A sender without a server sends null here. Substring(0, 3) then gives nul,
                    // Byte.Parse throws, and the catch below leaves electedServer null, which
                    // UpdateActiveHost treats as no server.
                    if (electedServerString != "")
                    {
                        string prio = electedServerString.Substring(0, 3);
                        electedServer.Prio = Byte.Parse(prio);
                        electedServer.IPAddress = IPAddress.Parse(electedServerString.Substring(4));
                        // Only one of the two server references is kept; the other is set to null,
                        // so the sender's mode shows in which one is non-null.
                        configuredServer = null;
                    }
                    else if (configuredServerString != "")
                    {
                        string prio = configuredServerString.Substring(0, 3);
                        configuredServer.Prio = Byte.Parse(prio);
                        IPAddress testForIP = IPAddress.None;
                        // A static client sends a host name rather than an IP, so when parsing
                        // fails the name is looked up by DNS and the first returned address is
                        // taken.
                        if (!IPAddress.TryParse(configuredServerString.Substring(4), out testForIP))
                        { // No ip address, can be name.
                            System.Net.IPHostEntry hostEntry = Dns.GetHostEntry(configuredServerString.Substring(4));
                            if (hostEntry.AddressList.Length > 0)
                                testForIP = hostEntry.AddressList[0];
                        }
                        configuredServer.IPAddress = testForIP;
                        electedServer = null;
                    }
                }
                catch (Exception)
                {
                    // A failure while reading the server part still lets the sender be recorded,
                    // with no elected server.
                    electedServer = null;
                }
                return true;
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
                return false;
            }
        }

        /// <summary>
        /// Loops on the blocking Receive until the socket is closed or the thread is aborted; both
        /// end the loop silently, while other errors are logged. Each datagram's source is compared
        /// with every DNS address of this machine, so that this host's own hellos arriving through
        /// the group are skipped.
        /// </summary>
        private void UdpListen()
        {
            try
            {
                while (true) // this will break itself on stop() by through an abort
                {
                    IPEndPoint data = null;
                    byte[] buffer = multicastListener.Receive(ref data);
                    bool packageMine = false;
                    // The local address list is looked up again for every datagram received.
                    IPAddress[] localIps = Dns.GetHostEntry(Dns.GetHostName()).AddressList;
                    for (int i = 0; (i) < (localIps.Length); i++)
                    {
                        if (data.Address.ToString() == localIps[i].ToString())
                            packageMine = true;
                    }
                    if (!packageMine)
                    {
                        string messageBody = string.Empty;
                        MulticastMessageType type = MulticastMessageType.Broken;
                        if (this.ParseMessage(buffer, ref type, ref messageBody))
                        {
                            switch (type)
                            {
                                case MulticastMessageType.Hello:
                                    {
                                        helloPackesReceived++;
                                        // Placeholder hosts with IPAddress.None, filled in by
                                        // ParseHelloMessageBody, which may set the server
                                        // references to null.
                                        Host sender = new Host(IPAddress.None);
                                        Host electedServer = new Host(IPAddress.None);
                                        Host configuredServer = new Host(IPAddress.None);
                                        bool parsed = this.ParseHelloMessageBody(messageBody, ref sender, ref electedServer, ref configuredServer);
                                        if (parsed)
                                        {
                                            // If the sender's IP is new, this parsed sender object
                                            // itself is added to knownHosts.
                                            this.UpdateActiveHost(sender, electedServer, configuredServer);
                                        }
                                        break;
                                    }

                                default:
                                    break;
                            }
                        }
                    }
                }
            }
            catch (SocketException)
            { }
            catch (ThreadAbortException)
            { }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
            }

        }

        /// <summary>
        /// Only counts accepted test connections; the peer only checks that its Connect succeeds,
        /// so the accepted socket is not read. Stopping the listener makes AcceptSocket throw,
        /// which ends the thread.
        /// </summary>
        private void TcpListen()
        {
            try
            {
                while (true) // this will break itself on stop() by through an abort
                {
                    this.unicastListener.AcceptSocket();
                    helloConnectionsAccepted++;
                }
            }
            catch (SocketException sex)
            {
                Debug.WriteLogLine(sex, false);
            }
            catch (ThreadAbortException tex)
            {
                Debug.WriteLogLine(tex, false);
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
            }

        }

        /// <summary>
        /// Merges one host's hello into knownHosts and evaluates the server election under
        /// updatingHostsObject. A known entry, matched by IP text, takes the new priority and
        /// acting user and is marked reachable; an unknown host is added as is. hostChanged
        /// collects whether the change callback is raised at the end.
        /// </summary>
        private void UpdateActiveHost(Host activeHost, Host hostElectedServer, Host configuredServer)
        {
            try
            {
                lock (this.updatingHostsObject)
                {

                    bool hostChanged = false;
                    if (activeHost == null)
                        return;
                    bool activeIsNew = true;
                    foreach (Host knownHost in this.knownHosts)
                    {
                        if (knownHost.IPAddress.ToString() ==
                            activeHost.IPAddress.ToString())
                        {
                            if (knownHost.Prio != activeHost.Prio || knownHost.ActingUserId != activeHost.ActingUserId)
                                hostChanged = true;
                            knownHost.HelloUpdate(activeHost.Prio, activeHost.ActingUserId);
                            knownHost.Reachable = true;
                            activeIsNew = false;
                            break;
                        }
                    }
                    if (activeIsNew)
                    {
                        this.knownHosts.Add(activeHost);
                        hostChanged = true;
                    }

                    // Keeps the separate electedServer object in step with the hello of the host
                    // it points to.
                    if (this.electedServer != null && activeHost.IPAddress.ToString() == this.electedServer.IPAddress.ToString())
                    {
                        this.electedServer.HelloUpdate(activeHost.Prio, activeHost.ActingUserId);
                    }

                    // ActiveHostsSorted depends on each host's IsActive, so a different count
                    // means a host joined or went inactive. oldActiveCount is updated here, before
                    // the election checks below compare against it.
                    if (this.ActiveHostsSorted.Count != oldActiveCount)
                    {
                        hostChanged = true;
                        oldActiveCount = this.ActiveHostsSorted.Count;
                    }


                    // Election checks run only in Dynamic mode; in the static modes this method
                    // never changes electedServer.
                    if (Controller.ConfigGlobal.LanServerSetting == ConfigurationGlobal.LanServerSettings.Dynamic)
                    {
                        // Case 1: while no server is known, the first non-null server named in a
                        // hello is adopted, and the startup session is marked incomplete. A sender
                        // that sent null, or that sent a configured server, arrives here with a
                        // null elected server and does not count.
                        if (this.electedServer == null && hostElectedServer != null)
                        {
                            // Last chance, getting somebody else, could be us, if we get to start
                            Debug.WriteLogLine("Wir übernehmen anderen Server da wir keinen kennen. Jetzt wirds: " + hostElectedServer);
                            this.electedServer = hostElectedServer;
                            this.StartupSessionCompleted = false;
                            hostChanged = true;

                        }
                        else
                            // Fall 2 - elected but two different servers
#region Pos
                            if (this.electedServer != null && hostElectedServer != null &&
                                this.electedServer.IPAddress.ToString() != hostElectedServer.IPAddress.ToString()
                                && this.ActiveHostsSorted.Count == this.oldActiveCount)
                            {
                                // Case 2: this host and the sender name different servers while
                                // the active count is unchanged. The conflict is logged and handed
                                // to the election-needed handler, and the change callback is
                                // suppressed for this update.
                                string message = "\n\nSERVERWECHSEL FALL 2 (zwei verschiedene)!\n\n";
                                message +=
                                "LocalHost: " + this.LocalHost + "\n" +
                                "activeHost: " + activeHost + "\n" +
                                "hostElectedServer: " + hostElectedServer + "\n" +
                                "this.electedServer: " + this.electedServer + "\n" +
                                "activeIsNew: " + activeIsNew + "\n" +
                                "oldActiveCount: " + oldActiveCount + "\n" +
                                "ActiveHostsSorted.Count: " + this.ActiveHostsSorted.Count + "\n";
                                Debug.WriteLogLine(message);
                                hostChanged = false;
                                if (this.localServerElectionNeeded != null)
                                    this.localServerElectionNeeded.Invoke();
                            }
                            else
                                // Fall 3 - sicher nicht nötig aber notwendig? Besser ist das!
                                if (this.electedServer != null &&!this.electedServer.Reachable)
                                {
                                    // Case 3: the elected server is flagged unreachable. When the
                                    // active count is unchanged, a new election is requested, and
                                    // the change callback is suppressed.
                                    Debug.WriteLogLine("Fall 3 ???? Current elected is " + this.electedServer);
                                    Debug.WriteLogLine("Reachable: " + this.electedServer.Reachable);
                                    Debug.WriteLogLine("IsActive (egal): " + this.electedServer.IsActive);
                                    if (this.ActiveHostsSorted.Count == this.oldActiveCount)
                                    {
                                        string message = "\n\nSERVERWECHSEL FALL 3 (wechgestorben)!\n\n";
                                        message +=
                                        "LocalHost: " + this.LocalHost + "\n" +
                                        "activeHost: " + activeHost + "\n" +
                                        "hostElectedServer: " + hostElectedServer + "\n" +
                                        "this.electedServer: " + this.electedServer + "\n" +
                                        "activeIsNew: " + activeIsNew + "\n" +
                                        "oldActiveCount: " + oldActiveCount + "\n" +
                                        "ActiveHostsSorted.Count: " + this.ActiveHostsSorted.Count + "\n";
                                        EvbeBex.Debug.WriteLogLine(message);
                                        if (this.localServerElectionNeeded != null)
                                            this.localServerElectionNeeded.Invoke();
                                        hostChanged = false;
                                    }
                                }
#endregion
                    }
                    // The server fields are written onto the passed-in host object after the
                    // checks, so the election logic above works from the parameters rather than
                    // from these fields.
                    activeHost.ElectedServer = hostElectedServer;
                    activeHost.ConfiguredServer = configuredServer;
                    if (hostChanged && this.localEnvironmentChanged != null)
                        this.localEnvironmentChanged.Invoke();
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
            }

        }

        /// <summary>
        /// Tests a host by opening a TCP connection to HelloTestPort, which the peer's TcpListen
        /// accepts. A successful connect counts as reachable, and the connection is closed
        /// immediately. The local host's own address is treated as reachable without connecting.
        /// Reachable is updated in every outcome except a null host or a failure in the outer
        /// block.
        /// </summary>
        private bool CheckHostReachable(Host checkHost)
        {
            try
            {
                if (checkHost == null)
                    return false;
                if (checkHost.IPAddress.ToString() == this.LocalHost.IPAddress.ToString())
                { // Eigene Adresse testen vergiss das
                    checkHost.Reachable = true;
                    return true;
                }
                AdvTcpClient client = new AdvTcpClient();
                try
                {
                    // Counted before connecting, so failed attempts are included.
                    this.helloConnectionsTried++;
                    // Timeouts are in milliseconds: 1000 for sending and 2000 for receiving.
                    client.SendTimeout = 1000;
                    client.ReceiveTimeout = 2000;

                    Debug.WriteLogLine("Trying connection (CheckHostReachable()) with server at " + checkHost.IPAddress + " : " + Controller.ConfigGlobal.HelloTestPort);
                    client.Connect(new IPEndPoint(checkHost.IPAddress, Controller.ConfigGlobal.HelloTestPort));
                    if (client.Connected)
                    {
                        client.Client.Close();
                        client.Close();
                        checkHost.Reachable = true;
                        return true;
                    }
                    else
                    {
                        checkHost.Reachable = false;
                        return false;
                    }
                }
                catch (SocketException)
                {
                    if (client.Connected)
                    {
                        client.Client.Close();
                        client.Close();
                    }
                    checkHost.Reachable = false;
                    return false;
                }
                catch (Exception ex)
                {
                    Debug.WriteLogLine(ex);

                    if (client.Connected)
                    {
                        client.Client.Close();
                        client.Close();
                    }
                    checkHost.Reachable = false;
                    return false;
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
                return false;
            }
        }
        #endregion


        #region Propertys
        /// <summary>
        /// A user counts as active if they are the acting user here, or the acting user of any host
        /// whose IsActive is true. Errors, such as knownHosts still being null before
        /// ResetEnvironment, give false.
        /// </summary>
        public bool IsUserActive(string userId)
        {
            try
            {
                if (Controller.ApplicationSession.ActingUser != null && userId == Controller.ApplicationSession.ActingUser.ItemId)
                    return true;
                foreach (Host host in this.knownHosts)
                {
                    if (host.IsActive && host.ActingUserId == userId)
                        return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
                return false;
            }
        }

        /// <summary>
        /// Builds a new list on each call with only the hosts whose IsActive is true, sorted by
        /// SortableID in descending order, so the host with the largest SortableID comes first.
        /// </summary>
        public List<Host> ActiveHostsSorted
        {
            get
            {
                List<Host> activeHosts = new List<Host>(this.knownHosts.Count);
                foreach (Host aHost in this.knownHosts)
                {
                    if (aHost.IsActive)
                        activeHosts.Add(aHost);
                }

                activeHosts.Sort(delegate(Host h1, Host h2)
                {
                    return h2.SortableID.CompareTo(h1.SortableID);
                });
                return activeHosts;
            }
        }

        public List<Host> KnownHosts
        {
            get { return knownHosts; }
        }

        public Host LocalHost
        {
            get { return localHost; }
        }

        DateTime lastServerChange = DateTime.MinValue;
        /// <summary>
        /// Picks the local IP once and caches it. It uses the configured adapter if that adapter is
        /// active, otherwise the only active adapter when none is configured, and otherwise asks
        /// the user in a dialog. Without any active adapter, or if the dialog throws, the first
        /// address DNS returns for the machine name is used.
        /// </summary>
        public IPAddress LocalIPAddress
        {

            get
            {
                try
                {
                    if (activeLocalIP == null)
                    {

                        if (!String.IsNullOrEmpty(Controller.ConfigGlobal.SelectedNetworkAdapterCaption) && Controller.networkHardware.IsAdapterActive(Controller.ConfigGlobal.SelectedNetworkAdapterCaption))
                            activeLocalIP = Controller.networkHardware.GetIPForAdapter(Controller.ConfigGlobal.SelectedNetworkAdapterCaption);
                        else if (String.IsNullOrEmpty(Controller.ConfigGlobal.SelectedNetworkAdapterCaption) && Controller.networkHardware.activeNetworkAdapters.Count == 1)
                            activeLocalIP = Controller.networkHardware.GetFirstIP();
                        else
                        {
                            if (Controller.networkHardware.activeNetworkAdapters.Count > 0)
                            {
                                try
                                {
                                    Gartarel.Dialogs.NetworkAdapterDialog netAdapterDialog = new Gartarel.Dialogs.NetworkAdapterDialog();
                                    netAdapterDialog.Adapters = Controller.networkHardware.activeNetworkAdapters;
                                    // Cancelling the dialog stores the first adapter's caption for
                                    // next time but leaves activeLocalIP null, so the DNS fallback
                                    // below supplies the address for this run.
                                    if (netAdapterDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                                    {
                                        this.activeLocalIP = netAdapterDialog.SelectedAdapter.ipAddress;
                                        Controller.ConfigGlobal.SelectedNetworkAdapterCaption = netAdapterDialog.SelectedAdapter.caption;
                                    }
                                    else if (Controller.networkHardware.activeNetworkAdapters.Count > 0)
                                        Controller.ConfigGlobal.SelectedNetworkAdapterCaption = Controller.networkHardware.activeNetworkAdapters[0].caption;
                                    else
                                        Debug.WriteLogLine("LocalEnvironment::LocalIPAddress will return null - No network adapter found. Good luck!");
                                }
                                catch (Exception ex)
                                {
                                    Debug.WriteLogLine(ex);
                                    activeLocalIP = System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName()).AddressList[0];
                                }

                            }
                            else
                            {
                                activeLocalIP = System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName()).AddressList[0];
                                Debug.WriteLogLine("No Adapter found using " + activeLocalIP.ToString());
                            }
                        }
                    }
                    // Last fallback for a null result, or for a lookup that returned the
                    // IPAddress.None instance itself.
                    if (activeLocalIP == null || activeLocalIP == IPAddress.None)
                    {
                        activeLocalIP = System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName()).AddressList[0];
                        Debug.WriteLogLine("LocalEnvironment::LocalIPAddress - nothing configured, nothing there, using " + activeLocalIP + " as last chance...");
                    }
                    return activeLocalIP;
                }
                catch (Exception ex)
                {
                    activeLocalIP = System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName()).AddressList[0];
                    Debug.WriteLogLine(ex);
                    return activeLocalIP;
                }
            }
        }

        /// <summary>
        /// First entry of ActiveHostsSorted, that is, the active host with the largest SortableID;
        /// falls back to LocalHost when no host is active.
        /// </summary>
        public Host HighestLanHost
        {
            get
            {
                List<Host> sortedActive = this.ActiveHostsSorted;
                if (sortedActive.Count > 0)
                    return sortedActive[0];
                else return this.LocalHost;
            }
        }

        public Host ElectedLanServer
        {
            get { return electedServer; }
            set { electedServer = value; }
        }

        /// <summary>
        /// The static settings decide directly. In Dynamic mode this host counts as the server
        /// while no server is elected, and afterwards only if the elected server's IP text equals
        /// the local host's.
        /// </summary>
        public bool IAmLocalServer
        {
            get
            {
                if (Controller.ConfigGlobal.LanServerSetting == global::Gartarel.Configuration.ConfigurationGlobal.LanServerSettings.StaticServer)
                    return true;
                else if (Controller.ConfigGlobal.LanServerSetting == global::Gartarel.Configuration.ConfigurationGlobal.LanServerSettings.StaticClient)
                    return false;
                else if (this.electedServer == null || this.HighestLanHost == null)
                    return true;
                else if (this.electedServer.IPAddress.ToString() == this.LocalHost.IPAddress.ToString())
                    return true;
                else return false;
            }
        }

        public int HelloMessagesSent
        {
            get { return helloPackesSent; }
        }
        public int HelloMessagesReceived
        {
            get { return helloPackesReceived; }
        }
        public int HelloConnectionsTried
        {
            get { return helloConnectionsTried; }
        }
        public int HelloConnectionsAccepted
        {
            get { return helloConnectionsAccepted; }
        }
        public bool MulticastSendingPossible
        {
            get { return this.multicastSendingPossible; }
        }

        /// <summary>
        /// Gets or sets the handler stored in localEnvironmentChanged; assigning a value replaces
        /// any earlier handler.
        /// </summary>
        public LocalEnvironmentChangedDelegate LocalServerChanged
        {
            get { return localEnvironmentChanged; }
            set { localEnvironmentChanged = value; }
        }

        public LocalEnvironmentChangedDelegate LocalServerElectionNeeded
        {
            get { return localServerElectionNeeded; ; }
            set { localServerElectionNeeded = value; }
        }

        /// <summary>
        /// The setter raises the change callback only when the value actually changes, and it does
        /// so before storing it, so a handler reading this property still sees the old value. Every
        /// set is logged, changed or not.
        /// </summary>
        public bool StartupSessionCompleted
        {
            get
            {
                return startupSessionCompleted;
            }
            set
            {
                if (this.startupSessionCompleted != value && localEnvironmentChanged != null)
                    this.localEnvironmentChanged.Invoke();
                startupSessionCompleted = value;
                Debug.WriteLogLine("## StartupSessionCompleted set to " + value);
            }
        }

        /// <summary>
        /// Lock object for UpdateActiveHost, which is called both from the UDP listener thread and
        /// from the hello timer callbacks.
        /// </summary>
        private object updatingHostsObject = new object();

        #endregion
    }
}
