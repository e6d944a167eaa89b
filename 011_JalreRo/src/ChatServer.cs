/*
 * Keeps the registry of logged-in chat clients and pushes ChatMessage frames to them over their
 * TCP streams. StartListening runs a background accept loop that hands each socket to a
 * Connection. That Connection then calls the static methods here to register the user, send the
 * roster and history, route messages and unregister. State lives in four static dictionaries keyed
 * by the client socket, which AddUser and RemoveUser fill and empty together. Every broadcast
 * copies the dictionary into arrays first, and a write failure to any client removes that client,
 * which in turn sends a logoff notice to the users still registered.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Net;
using System.Net.Sockets;
using WelsaTec;
using System.Drawing;
using System.Data;

namespace JalreRo
{
    class ChatServer
    {
        private IPAddress ipAddress;
        private int Port;
        private Thread thrListener;
        private TcpListener tcpListener;
        /// <summary>
        /// Loop flag for KeepListening; set before the accept thread starts and cleared at the end
        /// of RequestStop.
        /// </summary>
        private bool ServRunning;

        /// <summary>
        /// Maps each logged-in socket to its display name; the broadcast methods iterate this one,
        /// and AddUser uses it to reject a socket that is already registered.
        /// </summary>
        public static Dictionary<TcpClient, string> dicUsers = new Dictionary<TcpClient, string>();
        /// <summary>
        /// Per-socket color string as sent at login, later replaced by UserColorChanged.
        /// </summary>
        public static Dictionary<TcpClient, string> dicColors = new Dictionary<TcpClient, string>();
        /// <summary>
        /// Per-socket user picture sent at login, replayed to newcomers by SendUserList.
        /// </summary>
        public static Dictionary<TcpClient, System.Drawing.Image> dicImages = new Dictionary<TcpClient, System.Drawing.Image>();
        /// <summary>
        /// Holds the same name as dicUsers; RemoveUser checks this dictionary to decide whether a
        /// socket is still registered, and SendServerAliveMessage reads the name from it.
        /// </summary>
        public static Dictionary<TcpClient, string> dicConnections = new Dictionary<TcpClient, string>();

        /// <summary>
        /// Only stores the endpoint; nothing listens until StartListening is called.
        /// </summary>
        public ChatServer(IPAddress address, Int32 iPort)
        {
            ipAddress = address;
            Port = iPort;
            Logger.WriteLine("SERVER STARTED", "*************************************", "*************************************");
        }

        /// <summary>
        /// Registers a socket under the sender name, color and picture of its login message, then
        /// announces the user to everyone. The new user is included in that announcement, because
        /// it is already in dicUsers. Returns false when the socket is already registered or any
        /// step throws.
        /// </summary>
        public static bool AddUser(TcpClient tcpUser, ChatMessage inMsg)
        {
            try
            {
                if (!dicUsers.ContainsKey(tcpUser))
                {
                    dicUsers.Add(tcpUser, inMsg.Sender);
                    dicConnections.Add(tcpUser, inMsg.Sender);
                    dicColors.Add(tcpUser, inMsg.Color);
                    dicImages.Add(tcpUser, inMsg.UserImage);

                    AddUserToList(inMsg);
                    return true;
                }
                return false;
            }
            catch (Exception excp)
            {
                Logger.WriteLine("Error in \"AddUser\"", "", excp.ToString());
                return false;
            }

        }

        /// <summary>
        /// Unregisters a socket. The name passed in is replaced by the one stored in dicUsers. The
        /// socket's entries are removed from all four dictionaries, the socket is closed, and the
        /// remaining users get a DELETE_USER notice. For a socket no longer in dicConnections the
        /// call has no effect, so repeated removals from several error paths do nothing further.
        /// </summary>
        public static void RemoveUser(TcpClient tcpUser, string username)
        {
            try
            {
                if (dicConnections.ContainsKey(tcpUser))
                {
                    username = dicUsers[tcpUser];
                    dicConnections.Remove(tcpUser);
                    dicImages.Remove(tcpUser);
                    dicColors.Remove(tcpUser);
                    dicUsers.Remove(tcpUser);
                    if (tcpUser != null)
                        tcpUser.Close();
                    // Runs after this socket's entries are gone, so the notice is not written back
                    // to the client being removed.
                    DeleteUserFromList(username);
                }
            }
            catch (Exception excp)
            {
                Logger.WriteLine("Error in \"RemoveUser\" ", "", "Logged off not successfull" + "\r\n" + excp.ToString());
            }
        }

        /// <summary>
        /// Tells every registered client that the given user logged off. Keys and values are copied
        /// into arrays first because a failed write calls RemoveUser, which changes dicUsers and
        /// would otherwise break enumeration. That nested RemoveUser also broadcasts its own
        /// DELETE_USER notice to those still registered.
        /// </summary>
        public static void DeleteUserFromList(string username)
        {
            try
            {
                TcpClient[] users = new TcpClient[dicUsers.Count];
                string[] usernames = new string[dicUsers.Count];
                dicUsers.Keys.CopyTo(users, 0);
                dicUsers.Values.CopyTo(usernames, 0);

                for (int i = 0; i < users.Length; i++)
                {
                    try
                    {
                        if (users[i] == null)
                            continue;
                        ChatMessage msg = new ChatMessage();
                        msg.Sender = username;
                        msg.Receiver = "";
                        msg.Trigger = "DELETE_USER";
                        msg.Status = ChatMessage.StatusTypes.LOGGED_OFF;
                        msg.WriteBytes(users[i].GetStream());
                    }
                    catch (Exception)
                    {
                        // A client that cannot be written to is dropped on the spot; usernames[i]
                        // belongs to users[i] because both arrays were copied from the same
                        // dictionary.
                        RemoveUser(users[i], usernames[i]);
                    }
                }
            }
            catch (Exception excp)
            {
                Logger.WriteLine("Error in \"DeleteUserFromList\"", excp.ToString());
            }
        }

        /// <summary>
        /// Announces a newly registered user, with its color and picture, as an ADD_USER message to
        /// every client in dicUsers. Any client whose write fails is dropped, the same way as in
        /// DeleteUserFromList.
        /// </summary>
        public static void AddUserToList(ChatMessage inMsg)
        {
            try
            {
                TcpClient[] users = new TcpClient[dicUsers.Count];
                String[] usernames = new String[dicUsers.Count];
                dicUsers.Keys.CopyTo(users, 0);
                dicUsers.Values.CopyTo(usernames, 0);

                for (int i = 0; i < users.Length; i++)
                {
                    try
                    {
                        if (users[i] == null)
                            continue;
                        ChatMessage msg = new ChatMessage();
                        msg.Sender = inMsg.Sender;
                        msg.Receiver = "";
                        msg.Color = inMsg.Color;
                        msg.UserImage = inMsg.UserImage;
                        msg.Trigger = "ADD_USER";
                        msg.Status = ChatMessage.StatusTypes.LOGGED_IN;
                        msg.WriteBytes(users[i].GetStream());
                    }
                    catch (Exception)
                    {
                        RemoveUser(users[i], usernames[i]);
                    }
                }
            }
            catch (Exception excp)
            {
                Logger.WriteLine("Error in \"AddUserToList\"", excp.ToString());
            }
        }

        /// <summary>
        /// Sends the whole roster to one client as one ADD_USER message per registered user, its
        /// own entry included. Colors, names and pictures are paired by array position across
        /// dictionaries that AddUser and RemoveUser always change together. The first failed write
        /// returns false at once without removing anyone; the caller then removes the client.
        /// </summary>
        public static bool SendUserList(TcpClient tcpClient, string user)
        {
            try
            {
                string[] colors = new string[dicUsers.Count];
                string[] userNames = new string[dicUsers.Count];
                System.Drawing.Image[] images = new System.Drawing.Image[dicUsers.Count];
                TcpClient[] tcpUsers = new TcpClient[dicUsers.Count];

                dicColors.Values.CopyTo(colors, 0);
                dicUsers.Values.CopyTo(userNames, 0);
                dicUsers.Keys.CopyTo(tcpUsers, 0);
                dicImages.Values.CopyTo(images, 0);

                for(int i = 0; i < userNames.Length;i++)
                {
                    try
                    {
                        ChatMessage outMsg = new ChatMessage();
                        outMsg.Sender = userNames[i];
                        outMsg.Receiver = "";
                        outMsg.Color = colors[i];
                        outMsg.UserImage = images[i];
                        outMsg.Trigger = "ADD_USER";
                        outMsg.Status = ChatMessage.StatusTypes.LOGGED_IN;
                        outMsg.WriteBytes(tcpClient.GetStream());
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                }
                return true;
            }
            catch (Exception excp)
            {
                Logger.WriteLine("Error in \"SendUserList\"", excp.ToString());
                return false;
            }
        }

        /// <summary>
        /// Delivers a private text to every connection registered under exactly the name strTo.
        /// receiver is the full '|' separated recipient list, copied into the outgoing message so
        /// each recipient sees all addressees, and p_msg supplies the color. Connection calls this
        /// once per name in that list, so a name listed twice is delivered twice.
        /// </summary>
        public static void SendPrivateMessage(String From, String Message, String strTo, string receiver, ChatMessage p_msg)
        {
            try
            {
                TcpClient[] users = new TcpClient[dicUsers.Count];
                String[] usernames = new String[dicUsers.Count];
                dicUsers.Keys.CopyTo(users, 0);
                dicUsers.Values.CopyTo(usernames, 0);

                for (int i = 0; i < users.Length; i++)
                {
                    // The comparison is exact and case-sensitive, so a user registered as "Anna
                    // #1" only receives messages addressed to that full name.
                    if ((users[i] == null) || (usernames[i] != strTo))
                        continue;

                    try
                    {
                        ChatMessage msg = new ChatMessage();
                        // A null Trigger is what Connection treats as ordinary text when it reads
                        // a message.
                        msg.Trigger = null;
                        msg.Sender = From;
                        // The timestamp is the server clock at delivery, not a time carried by the
                        // sender.
                        msg.date = DateTime.Now;
                        msg.TextMessage = Message;
                        msg.Color = p_msg.Color;
                        msg.Receiver = receiver;
                        msg.WriteBytes(users[i].GetStream());
                    }
                    catch (Exception)
                    {
                        RemoveUser(users[i], usernames[i]);
                    }
                }
            }
            catch (Exception excp)
            {
                Logger.WriteLine("Error in \"SendPM\"", excp.ToString());
            }
        }

        /// <summary>
        /// Broadcasts a public text to every registered client, the sender included, with a fresh
        /// server timestamp and no Receiver. A failed write removes that client, as in the other
        /// broadcasts.
        /// </summary>
        public static void SendMessage(ChatMessage msg)
        {
            try
            {
                String from = msg.Sender;
                String message = msg.TextMessage;

                String[] usernames = new String[dicUsers.Count];
                TcpClient[] users = new TcpClient[dicUsers.Count];
                dicUsers.Keys.CopyTo(users, 0);
                dicUsers.Values.CopyTo(usernames, 0);

                for (int i = 0; i < users.Length; i++)
                {
                    try
                    {
                        if (users[i] == null)
                            continue;
                        ChatMessage outMsg = new ChatMessage();
                        outMsg.Trigger = null;
                        outMsg.date = DateTime.Now;
                        outMsg.Color = msg.Color;
                        outMsg.Sender = msg.Sender;
                        outMsg.TextMessage = msg.TextMessage;
                        outMsg.WriteBytes(users[i].GetStream());
                    }
                    catch (Exception)
                    {
                        RemoveUser(users[i], usernames[i]);
                    }
                }
            }
            catch (Exception excp)
            {
                Logger.WriteLine("Error in \"SendMessage\"", excp.ToString());
            }

        }

        /// <summary>
        /// Stores the color from the message when it differs from the stored one; a stored empty
        /// string is never replaced.
        /// </summary>
        public static void UserColorChanged(ChatMessage msg, TcpClient client)
        {
            try
            {
                string oldcolor = "";
                dicColors.TryGetValue(client, out oldcolor);

                if (oldcolor != "" && oldcolor != msg.Color)
                    dicColors[client] = msg.Color;
            }
            catch (Exception excp)
            {
                Logger.WriteLine("Error in \"UserColorChanged\"", excp.ToString());
            }
        }

        /// <summary>
        /// Stamps the message with the server time, overwriting the date it carried, before passing
        /// it to ChatDB; storage errors are only logged.
        /// </summary>
        public static void SaveMessage(ChatMessage msg)
        {
            try
            {
                msg.date = DateTime.Now;
                ChatDB.Instance.SaveMessageToDB(msg);
            }
            catch (Exception excp)
            {
                Logger.WriteLine("Error in \"SaveMessage\"", excp.ToString());
            }
        }

        /// <summary>
        /// Sends stored history to one client as a single HISTORY message whose dtMsgs holds the
        /// whole DataTable. strCase selects the range: "0" sends nothing and still succeeds, and
        /// "1" asks for messages of the current date. "2" to "4" ask for a window starting 7, 30 or
        /// 365 days back, "5" asks for everything, and any other value returns false.
        /// </summary>
        public static bool LoadOldMessages(TcpClient client, String currUser, string strCase)
        {
            try
            {
                DataTable dt = null;

                switch (strCase)
                {
                    case "0":
                        return true;

                    case "1":
                        dt = ChatDB.Instance.GetMessagesFromDate(DateTime.Now);
                        break;
                    case "2":
                        // The window ends one day after now, so messages that SaveMessage has just
                        // stamped with the current time fall inside it; for example "2" covers now
                        // minus 7 days to now plus 1 day.
                        dt = ChatDB.Instance.GetMessagesBetweenDates(DateTime.Now.AddDays(-7), DateTime.Now.AddDays(1));
                        break;
                    case "3":
                        dt = ChatDB.Instance.GetMessagesBetweenDates(DateTime.Now.AddDays(-30), DateTime.Now.AddDays(1));
                        break;
                    case "4":
                        dt = ChatDB.Instance.GetMessagesBetweenDates(DateTime.Now.AddDays(-365), DateTime.Now.AddDays(1));
                        break;
                    case "5":
                        dt = ChatDB.Instance.GetAllMessages();
                        break;
                    default:
                        return false;
                }

                // A null table from ChatDB counts as failure, which during login makes Connection
                // drop the client.
                if (dt == null)
                    return false;

                ChatMessage histMsg = new ChatMessage();
                histMsg.Sender = currUser;
                histMsg.Receiver = currUser;
                histMsg.date = DateTime.Now;
                histMsg.Trigger = "HISTORY";
                histMsg.dtMsgs = dt;
                histMsg.WriteBytes(client.GetStream());
                return true;
            }
            catch (Exception excp)
            {
                Logger.WriteLine("Error in \"GetHistory\" from " + currUser, excp.ToString());
                return false;
            }
        }

        /// <summary>
        /// Echoes the final display name back in a RENAMED message. msg.Sender may carry the " #n"
        /// suffix Connection adds for duplicate names, so this is how the client learns the name it
        /// was registered under.
        /// </summary>
        public static bool SendName(TcpClient client, ChatMessage msg)
        {
            try
            {
                ChatMessage oMsg = new ChatMessage();
                oMsg.Sender = msg.Sender;
                oMsg.TextMessage = "";
                oMsg.Color = msg.Color;
                oMsg.date = DateTime.Now;
                oMsg.Trigger = "RENAMED";
                oMsg.WriteBytes(client.GetStream());
                return true;
            }
            catch (Exception excp)
            {
                Logger.WriteLine("Error in \"SendName\"", excp.ToString());
                return false;
            }
        }

        /// <summary>
        /// Answers a keep-alive with a SERVERALIVE frame carrying the name and color stored for
        /// this socket rather than those in msg. A socket missing from dicConnections or dicColors
        /// makes the lookup throw; that is logged and returned as false, and Connection then
        /// removes the client.
        /// </summary>
        public static bool SendServerAliveMessage(TcpClient client, ChatMessage msg)
        {
            try
            {
                ChatMessage oMsg = new ChatMessage();
                oMsg.Sender = dicConnections[client];
                oMsg.TextMessage = "";
                oMsg.Color = dicColors[client];
                oMsg.date = DateTime.Now;
                oMsg.Trigger = "SERVERALIVE";
                oMsg.WriteBytes(client.GetStream());
                return true;
            }
            catch (Exception excp)
            {
                Logger.WriteLine("Error in \"SendServerAliveMessage\"", excp.ToString());
                return false;
            }
        }

        /// <summary>
        /// The accept loop runs on a background thread, so this call returns at once and the thread
        /// does not keep the process alive; ServRunning is set first so the loop is entered.
        /// </summary>
        public void StartListening()
        {
            tcpListener = new TcpListener(Port);
            tcpListener.Start();
            ServRunning = true;
            thrListener = new Thread(KeepListening);
            thrListener.IsBackground = true;
            thrListener.Start();
        }

        /// <summary>
        /// Accepts clients until ServRunning is cleared, giving each socket its own Connection,
        /// which starts its own thread. Stopping the listener makes AcceptTcpClient throw, and the
        /// empty catch is how the loop then ends.
        /// </summary>
        private void KeepListening()
        {
            try
            {
                while (ServRunning == true)
                {
                    TcpClient tcpClient = tcpListener.AcceptTcpClient();
                    // With this timeout a blocked read on the client stream fails after 3000 ms,
                    // which the Connection loop treats as a lost client.
                    tcpClient.ReceiveTimeout = 3000;
                    tcpClient.SendTimeout = 3000;
                    // The Connection is not stored; the thread it starts keeps it reachable.
                    new Connection(tcpClient);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Acts only while the accept thread is alive: it clears all four registries, stops the
        /// listener, logs the stop and aborts the thread.
        /// </summary>
        public void RequestStop()
        {
            if (thrListener != null)
            {
                if (thrListener.IsAlive == true)
                {
                    dicImages.Clear();
                    dicColors.Clear();
                    dicConnections.Clear();
                    dicUsers.Clear();

                    tcpListener.Stop();

                    Logger.WriteLine("SERVER GESTOPPT", "*************************************", "*************************************");
                    try
                    {
                        thrListener.Abort();
                    }
                    catch (System.Threading.ThreadAbortException excp)
                    {
                        Logger.WriteLine("OuterEx - RequestStop", excp.ToString());
                    }
                    // Cleared last; by then the loop has normally already left through the
                    // exception raised by the stopped listener.
                    ServRunning = false;
                }
            }
        }

    }
}
