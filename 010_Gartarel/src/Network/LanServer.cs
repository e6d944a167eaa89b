/*
 * Runs a TCP server for LAN peers. StartServer opens a listener on the configured port, and a
 * background thread accepts connections and hands each one to its own session thread. A session
 * reads one NetMessage, dispatches on its type to startup synchronisation, news delivery, update
 * or chat handling against the model, then closes the connection. Counters shared by these threads
 * feed StatistikInfo. StopServer stops the listener, which ends the accept loop; StartServer must
 * have run first, because it creates the listener, thread and session list.
 */
#region Using directives

using static Gartarel.Controller;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using EvbeBex;
using EvbeBex.ModelClasses;

#endregion

namespace Gartarel.Network
{
    public class LanServer
    {
        /// <summary>
        /// Both are created by StartServer and stay null before the first start, so calling
        /// StopServer earlier throws inside its try and the exception is only logged.
        /// </summary>
        private TcpListener mainListener;
        private Thread mainListeningThread;

        /// <summary>
        /// Sessions whose connection is still open: TcpListen adds each one before starting its
        /// thread, and FinishSession removes it. The list stays null until StartServer runs.
        /// </summary>
        private List<LanSession> runningSessions;

        private Model model;

        /// <summary>
        /// Set only after the listener has started, and cleared by StopServer or a failed start; it
        /// guards StartServer against a second start and selects the StatistikInfo text.
        /// </summary>
        private bool serverRunning = false;

        private DateTime serverStart;

        /// <summary>
        /// Per-run counters, zeroed by StartServer and raised by the accept and session threads.
        /// connectionsAccepted counts every accepted socket, even one whose message never parses.
        /// </summary>
        private int connectionsAccepted = 0;
        private int incomingClientStarted = 0;
        private int incomingGetNews = 0;
        private int incomingUpdatePost = 0;
        private int incomingChatMessagePost = 0;
        private int incomingUnknown = 0;
        /// <summary>
        /// Only the two replies written by HandleGetNewsSession add to this total.
        /// </summary>
        private int bytesSent = 0;

        public LanServer(Model model)
        {
            // The instance passed in serves the comparison and update calls, while news pots are
            // reached through Model.Instance.
            this.model = model;
        }

        public void StartServer()
        {
            try
            {
                // A second call while running returns early, so the counters, session list and
                // news pots are not reset under live sessions.
                if (serverRunning)
                {
                    Debug.WriteLogLine("LanServer::StartServer() - ignore, already running");
                    return;
                }

                Debug.WriteLogLine("Starting LAN-Server, Statistik Reset");
                serverStart = DateTime.Now;

                // Statistik
                connectionsAccepted = 0;
                incomingClientStarted = 0;
                incomingGetNews = 0;
                incomingUpdatePost = 0;
                incomingChatMessagePost = 0;
                incomingUnknown = 0;
                bytesSent = 0;

                runningSessions = new List<LanSession>();
                // Each run starts with empty news pots, and a peer's pot is recreated when its
                // next message arrives in HandleLanSession.
                Model.Instance.ResetNewsPots();
                
                mainListener = new TcpListener(IPAddress.Any, ConfigGlobal.LanServerListenPort);
                Debug.WriteLogLine("Staring Server, listening on Port " + ConfigGlobal.LanServerListenPort);
                
                // TcpListener only accepts this setting before Start binds the socket, so it has
                // to come first.
                mainListener.ExclusiveAddressUse = false;
                mainListener.Start();
                // The flag is raised only after Start succeeds; if binding throws, the catch
                // leaves it false and no accept thread is created.
                serverRunning = true;

                mainListeningThread = new Thread(TcpListen);
                mainListeningThread.Name = "LanServerMainListeningThread";
                // As a background thread it does not keep the process alive on exit.
                mainListeningThread.IsBackground = true;
                mainListeningThread.Start();
            }
            catch (Exception e)
            {
                Debug.WriteLogLine(e);
                serverRunning = false;
            }
        }

        public void StopServer()
        {
            try
            {
                Debug.WriteLogLine("Stopping Server, IP = " + Controller.LocalEnvironment.LocalHost.IPAddress);
                // Stopping the listener first makes the blocking AcceptTcpClient in TcpListen
                // throw a SocketException, which ends the loop. Session threads that are already
                // running are left to finish on their own.
                mainListener.Stop();
                serverRunning = false;
                mainListeningThread.Abort();
            }
            catch (ThreadAbortException)
            {
                // das wird damit quittiert, da Thread damit beendet wird
            }
            catch (Exception e)
            {
                Debug.WriteLogLine(e);
            }
        }

        /// <summary>
        /// Runs on the listening thread and loops until an exception ends it: a SocketException
        /// after StopServer, or an abort.
        /// </summary>
        private void TcpListen()
        {
            try
            {
                while (true)
                {
                    TcpClient client = mainListener.AcceptTcpClient();
                    connectionsAccepted++;

                    Thread clientThread = new Thread(HandleLanSession);
                    clientThread.Name = "LanServerSessionThread";
                    clientThread.IsBackground = true;

                    // The remote IP starts empty and is filled in from the first message's sender
                    // field in HandleLanSession.
                    LanSession session = new LanSession(client, "", clientThread);
                    // The session is added before its thread starts, so FinishSession always finds
                    // the entry it removes.
                    runningSessions.Add(session);

                    clientThread.Start(session);
                }
            }
            catch (ThreadAbortException )
            {
                // alles prima, soll ja so beendet werden
                Debug.WriteLogLine("ThreadAbortException in LanServer::TcpListen() -> Server Listening Thread killed");
            }
            catch (System.Net.Sockets.SocketException)
            {
                Debug.WriteLogLine("SocketException in LanServer::TcpListen() -> Dieser Rechner ist nicht mehr LAN-Server");
            }
            catch (Exception e)
            {
                Debug.WriteLogLine(e);
            }
        }

        private void HandleLanSession(object sessionObj)
        {
            try
            {
                LanSession session = (LanSession)sessionObj;

                NetworkStream clientNetStream = session.remoteClient.GetStream();
                // Reads exactly one framed message. If the password differs from the local one,
                // FromStream marks the message Unknown, so it falls to the default branch and the
                // connection closes without a reply.
                NetMessage netMessage = NetMessage.FromStream(clientNetStream);
                session.remoteIP = netMessage.SenderIPString;

                switch (netMessage.Type)
                {
                    case NetMessage.MessageType.ClientStarted:
                        incomingClientStarted++;
                        // At startup the sender's news pot is always created anew. The other types
                        // create one only when it is missing and leave an existing pot as it is.
                        Model.Instance.ForceCreateNewsPot(netMessage.SenderIPString);
                        HandleStartupSession(session, netMessage);
                        break;
                    case NetMessage.MessageType.GetNews:
                        incomingGetNews++;
                        Model.Instance.CreateNewsPotIfNotExits(netMessage.SenderIPString);
                        HandleGetNewsSession(session, netMessage);
                        break;
                    case NetMessage.MessageType.UpdatePost:
                        incomingUpdatePost++;
                        Model.Instance.CreateNewsPotIfNotExits(netMessage.SenderIPString);
                        HandleUpdateSession(session, netMessage);
                        break;
                    case NetMessage.MessageType.ChatMessagePost:
                        incomingChatMessagePost++;
                        Model.Instance.CreateNewsPotIfNotExits(netMessage.SenderIPString);
                        HandleChatMessageSession(session, netMessage);
                        break;
                    default:
                        incomingUnknown++;
                        break;
                }

                // Runs after every known or unknown type, so the connection is closed and the
                // session leaves runningSessions.
                FinishSession(session);
            }
            catch (Exception e)
            {
                Debug.WriteLogLine(e);
            }
        }

        /// <summary>
        /// Startup handshake: the client's content hashes are compared with the server's, matching
        /// hashes are nulled, and the pruned info is returned as ClientStartedResponse. The method
        /// then blocks until the client replies with a ModelContent, which goes to
        /// ServerDataComparision together with the pruned info.
        /// </summary>
        private void HandleStartupSession(LanSession session, NetMessage message)
        {
            try
            {
                ModelContentInfo clientModelContentInfo = (ModelContentInfo)message.PayLoadObject;

                ArrayList checkedUsers = new ArrayList();
                // Each category or field set whose hash equals the server's has its hash set to
                // null in the client's info. A remaining non-null hash therefore marks a part that
                // differs.
                if (model.GetCustomAppointmentCategories(false).ContentHash.Equals(clientModelContentInfo.customAppointmentCategoryHash))
                { clientModelContentInfo.customAppointmentCategoryHash = null; }
                if (model.GetCustomContactCategories(false, true).ContentHash.Equals(clientModelContentInfo.customContactCategoryHash))
                { clientModelContentInfo.customContactCategoryHash = null; }
                if (model.GetCustomContactFields(false, true).ContentHash.Equals(clientModelContentInfo.customContactFieldHash))
                { clientModelContentInfo.customContactFieldHash = null; }
                
                // für alle ankommenden UserContentInfos (von allen Clients) paraleress pruefen
                foreach (UserContentInfo uInfo in clientModelContentInfo.allUserInfos)
                {
                    User myUser = model.GetUserForId(uInfo.userId);
                    // Every reported user id is recorded, including ids the server does not know,
                    // so ServerDataComparision receives the full list of ids the client reported.
                    checkedUsers.Add(uInfo.userId);
                    // Log eintrag und in checked users vormerken

                    if (myUser != null)
                        Debug.WriteLogLine("HandleStartupSession() - Comparing User " + myUser.ToString());
                    else
                        Debug.WriteLogLine("HandleStartupSession() - New User from Client: " + uInfo.userId);

                    // A user unknown to the server keeps all its hashes, so every part of it stays
                    // marked as differing.
                    if (myUser != null)
                    {
                        if (!myUser.ContentHash.Equals(uInfo.userHash))
                        {
                            Debug.WriteLogLine("  HSS() - User differs");
                            if (myUser.GetAppointmentsContentHash().Equals(uInfo.appoHash))
                            { uInfo.appoHash = null; Debug.WriteLogLine("  HSS() - not in appos"); }
                            if (myUser.GetRecurringAppointmentsContentHash().Equals(uInfo.recurringAppoHash))
                            { uInfo.recurringAppoHash = null; Debug.WriteLogLine("  HSS() - not in recurring appos"); }
                            if (myUser.GetTodosContentHash().Equals(uInfo.todoHash))
                            { uInfo.todoHash = null; Debug.WriteLogLine("  HSS() - not in todos"); }
                            if (myUser.GetContactsContentHash().Equals(uInfo.contactHash))
                            { uInfo.contactHash = null; Debug.WriteLogLine("  HSS() - not contacts"); }
                        }
                        else
                        {
                            Debug.WriteLogLine("  HSS() - User fully equal");
                            // A fully equal user has every hash nulled, so nothing of it is
                            // marked.
                            uInfo.userHash = null;
                            uInfo.appoHash = null;
                            uInfo.recurringAppoHash = null;
                            uInfo.todoHash = null;
                            uInfo.contactHash = null;
                        }
                    }
                }

                // 2. Statusinformation senden
                NetMessage netMessage = new NetMessage(NetMessage.MessageType.ClientStartedResponse);

                // leere Server-Version der Daten verschicken
                netMessage.PayLoadObject = clientModelContentInfo;

                byte[] answerBytes = netMessage.ToByteArray();
                // The write and the following blocking read run on this session thread; a client
                // that never answers holds the thread at FromStream.
                session.remoteClient.GetStream().Write(answerBytes, 0, answerBytes.Length);

                // auf Antwort vom Client warten
                NetMessage responseFromClient = NetMessage.FromStream(session.remoteClient.GetStream());

                // Gleicher Ablauf wie LAN-Sender-Thread
                ModelContent sendContent = (ModelContent)responseFromClient.PayLoadObject;

                // Receives the client's content, the pruned info, the checked ids and the client's
                // known custom ids; the sender argument is this server's own address.
                model.ServerDataComparision(
                    sendContent,
                    clientModelContentInfo,
                    responseFromClient.SenderIPString, 
                    checkedUsers,
                    clientModelContentInfo.allKnownCustomAppoCatIds,
                    clientModelContentInfo.allKnownCustomContactCatIds,
                    clientModelContentInfo.allKnownCustomContactFieldIds,
                    Controller.LocalEnvironment.LocalIPAddress.ToString()); // posting of senderIP is correct!
                Debug.WriteLogLine("HandleStartupSession at server finished. Last messsage: " + responseFromClient.ToString());
            }
            catch (Exception e)
            {
                Debug.WriteLogLine(e);
            }
        }

        /// <summary>
        /// Two-step reply on one connection: news first, then an ack whose content is ignored, then
        /// chat messages. The client must send something between the two replies, or this thread
        /// waits at the ack read.
        /// </summary>
        private void HandleGetNewsSession(LanSession session, NetMessage message)
        {
            try
            {
                // 1. Antwort mit News
                NetMessage netMessage = new NetMessage(NetMessage.MessageType.GetNewsResponse);
                ModelContent newsForClient = Model.Instance.GetNewsFromPot(message.SenderIPString);
                // With no news the payload stays null, so the reply is just a header with length
                // 0, and the receiver's PayLoadObject reads null.
                if (newsForClient != null)
                    netMessage.PayLoadObject = (object)newsForClient;
                byte[] answerBytes = netMessage.ToByteArray();
                session.remoteClient.GetStream().Write(answerBytes, 0, answerBytes.Length);
                bytesSent += answerBytes.Length;

                // Ack empfangen
                NetMessage.FromStream(session.remoteClient.GetStream());

                // 2. Antwort mit ChatNews
                netMessage = new NetMessage(NetMessage.MessageType.GetChatMessagesResponse);
                List<ChatMessage> chatMessagesForClient = Model.Instance.GetChatMessagesFromPot(message.SenderIPString);
                // Same rule as for news: a null chat list sends a header-only reply.
                if (chatMessagesForClient != null)
                    netMessage.PayLoadObject = (object)chatMessagesForClient;
                answerBytes = netMessage.ToByteArray();
                session.remoteClient.GetStream().Write(answerBytes, 0, answerBytes.Length);
                bytesSent += answerBytes.Length;
            }
            catch (Exception e)
            {
                Debug.WriteLogLine(e);
            }
        }

        /// <summary>
        /// Applies the posted ModelContent through ServerDataUpdate without writing a reply;
        /// HandleLanSession then closes the connection.
        /// </summary>
        private void HandleUpdateSession(LanSession session, NetMessage message)
        {
            try
            {
                Debug.WriteLogLine("LanServer::HandleUpdateSession");

                object obj = message.PayLoadObject;
                ModelContent content = (ModelContent)obj;

                model.ServerDataUpdate(
                    content, 
                    message.SenderIPString, 
                    Controller.LocalEnvironment.LocalIPAddress.ToString());
            }
            catch (Exception e)
            {
                Debug.WriteLogLine(e);
            }
        }

        /// <summary>
        /// Applies one posted ChatMessage through ServerChatMessagesUpdate without writing a reply;
        /// the caller closes the connection afterwards.
        /// </summary>
        private void HandleChatMessageSession(LanSession session, NetMessage message)
        {
            try
            {
                object obj = message.PayLoadObject;

                ChatMessage chatMessage = (ChatMessage)obj;

                model.ServerChatMessagesUpdate(
                    chatMessage,
                    message.SenderIPString,
                    Controller.LocalEnvironment.LocalIPAddress.ToString());
            }
            catch (Exception e)
            {
                Debug.WriteLogLine(e);
            }
        }

        private void FinishSession(LanSession session)
        {
            try
            {
                // Removes the session before closing, and any exception from either step is only
                // logged.
                runningSessions.Remove(session);
                session.remoteClient.Close();
            }
            catch (Exception e)
            {
                Debug.WriteLogLine(e);
            }
        }

        /// <summary>
        /// Returns the live list itself, not a copy, and it is null before the first StartServer.
        /// </summary>
        public List<LanSession> RunningSessions
        {
            get { return runningSessions; }
        }

        public string StatistikInfo
        {
            get
            {
                if (serverRunning)
                {
                    // The uptime shown runs from the last successful or attempted start.
                    TimeSpan ts = DateTime.Now - serverStart;

                    string str = "LAN-Server-Statistik\r\n";
                    str += "  Running: " + ts.ToString() + "\r\n";
                    str += "  Connections accepted: " + connectionsAccepted + "\r\n";
                    str += "  incomingClientStarted: " + incomingClientStarted + "\r\n";
                    str += "  incomingGetNews: " + incomingGetNews + "\r\n";
                    str += "  incomingUpdatePost: " + incomingUpdatePost + "\r\n";
                    str += "  incomingChatMessagePost: " + incomingChatMessagePost + "\r\n";
                    str += "  incomingUnknown: " + incomingUnknown + "\r\n";
                    // Integer division truncates. For example, 3,000,000 bytes gives 3000000/1024
                    // = 2929, then 2929/1024 = 2, so it shows "(2 MB)"; anything under 1,048,576
                    // bytes shows 0 MB.
                    str += "  Bytes sent: " + bytesSent + "(" + (bytesSent / 1024 / 1024) + " MB)\r\n";

                    return str;
                }
                return "LAN-Server not running";
            }
        }

        public bool ServerRunning
        {
            get { return serverRunning; }
        }
    }
}
