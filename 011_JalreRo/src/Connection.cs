/*
 * Serves one client socket on its own background thread. The first message read is treated as a
 * login; after that, a loop reads further messages and routes them through ChatServer until a read
 * fails. Login registers the user, possibly under a " #n" suffixed name, then sends back the final
 * name, the roster and the requested history. Any failure in that sequence closes the socket.
 * Later messages are dispatched by Receiver and Trigger: addressed text goes privately,
 * unaddressed text is broadcast, and triggers handle keep-alives, history requests and logoff.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Net.Sockets;
using WelsaTec;
using BLL;

namespace JalreRo
{
    class Connection
    {
        private TcpClient tcpClient;
        private Thread thrSender;
        /// <summary>
        /// Name from the login message; RemoveUser looks up the stored, possibly suffixed name
        /// itself.
        /// </summary>
        private String currUser;
        private ChatMessage msg;

        /// <summary>
        /// The thread starts here, so constructing the object is all it takes to begin serving the
        /// socket.
        /// </summary>
        public Connection(TcpClient tcpCon)
        {
            this.tcpClient = tcpCon;
            this.thrSender = new Thread(AcceptClient);
            thrSender.IsBackground = true;
            this.thrSender.Start();
        }

        /// <summary>
        /// Closes this socket and aborts this connection's thread; called from that thread it ends
        /// AcceptClient at once. Errors are swallowed.
        /// </summary>
        public void CloseConnection()
        {
            try
            {
                if (this.tcpClient != null)
                    this.tcpClient.Close();
                this.thrSender.Abort();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Closes another client's socket without touching this connection.
        /// </summary>
        public void CloseConnection(TcpClient client)
        {
            try
            {
                if (client != null)
                    client.Close();
            }
            catch (Exception)
            {
            }
        }

        private void AcceptClient()
        {
            msg = null;
            try
            {
                msg = ChatMessage.FromStream(tcpClient.GetStream());
            }
            catch (Exception)
            {
            }

            try
            {
                if (msg == null)
                    return;

                currUser = msg.Sender;
                // An empty sender, or a SERVERALIVE frame as the first message, is refused and the
                // socket closed.
                if (currUser != "" && msg.Trigger != "SERVERALIVE")
                {
                    //check for same-named users to connect
                    int same = 0; //count of same users - 1
                    // Iterates a copy because RemoveUser below changes dicUsers. Only registered
                    // names containing the sender's name are examined. Connected ones equal to it,
                    // or starting with it plus " #", are counted; disconnected ones are
                    // unregistered and closed.
                    foreach (KeyValuePair<TcpClient, string> item in new List<KeyValuePair<TcpClient, string>>(ChatServer.dicUsers))
                    {
                        if (item.Value.Contains(msg.Sender))
                        {
                            //check that the same named user is connected, but not me
                            if (item.Key.Connected)
                            {
                                // When this entry's socket has the same LocalEndPoint reference as
                                // this connection, the login is abandoned and this socket closed.
                                if (item.Key.Client.LocalEndPoint == tcpClient.Client.LocalEndPoint)
                                {
                                    CloseConnection();
                                    return;
                                }
                                else
                                    if (item.Value == msg.Sender || item.Value.StartsWith(msg.Sender + " #"))
                                            same += 1;
                            }
                            else //same user was not connected -> delete
                            {
                                ChatServer.RemoveUser(item.Key, item.Value);
                                CloseConnection(item.Key);
                            }
                        }
                    }
                    // Example: "Anna" logs in while "Anna" and "Anna #1" are connected; same is 2,
                    // so the user is registered as "Anna #2". A sender already containing '#' is
                    // cut at that character before the suffix is added.
                    if (same > 0)
                    {
                        if (msg.Sender.Contains("#"))
                            msg.Sender = msg.Sender.Substring(0, msg.Sender.IndexOf("#"));

                        msg.Sender = msg.Sender + " #" + same;
                    }
                    if (ChatServer.AddUser(tcpClient, msg) == false)
                    {
                        this.CloseConnection();
                        return;
                    }
                    // AddUser has already registered and announced the user, so SendName now tells
                    // the client the possibly changed name.
                    if (ChatServer.SendName(tcpClient, msg) == false)
                    {
                        this.CloseConnection();
                        return;
                    }
                    if (ChatServer.SendUserList(tcpClient, msg.Sender) == false)
                    {
                        // From here on AddUser has succeeded, so failures also call RemoveUser to
                        // unregister the user and notify the others.
                        ChatServer.RemoveUser(tcpClient, msg.Sender);
                        this.CloseConnection();
                        return;
                    }
                    else
                    {
                        // The login message's Trigger is the history choice "0" to "5"; any other
                        // value makes login fail.
                        if (ChatServer.LoadOldMessages(tcpClient, msg.Sender, msg.Trigger) == false)
                        {
                            ChatServer.RemoveUser(tcpClient, msg.Sender);
                            CloseConnection();
                            return;
                        }
                    }
                }
                else
                {
                    CloseConnection();
                    return;
                }

            }
            catch (Exception)
            {
                CloseConnection();
                return;
            }

            try
            {
                while (tcpClient.GetStream() != null)
                {
                    msg = null;
                    try
                    {
                        // A failed read, including one that exceeds the receive timeout,
                        // unregisters the user and ends the thread.
                        msg = ChatMessage.FromStream(tcpClient.GetStream());
                    }
                    catch (Exception)
                    {
                        ChatServer.RemoveUser(tcpClient, currUser);
                        this.CloseConnection();
                        return;
                    }
                    if (msg != null)
                    {
                        // Every message except a keep-alive may update the stored color.
                        if (msg.Trigger != "SERVERALIVE")
                            ChatServer.UserColorChanged(msg, tcpClient);

                        // A non-null Receiver marks addressed traffic. With a Trigger, only
                        // DELETE_USER is acted on; without one, the text goes to each '|'
                        // separated name and is stored once.
                        if (msg.Receiver != null)
                        {
                            String[] receiver = msg.Receiver.Split('|');

                            if (msg.Trigger != null)
                            {
                                if (msg.Trigger == "DELETE_USER")
                                    ChatServer.RemoveUser(tcpClient, currUser);
                            }
                            else
                            {
                                if (receiver.Length > 0)
                                {
                                    foreach (string r in msg.Receiver.Split('|'))
                                        ChatServer.SendPrivateMessage(msg.Sender, msg.TextMessage, r, msg.Receiver, msg);
                                    ChatServer.SaveMessage(msg);
                                }
                            }
                        }
                        else
                        {
                            // Unaddressed frames: SERVERALIVE gets an echo, any other Trigger is
                            // taken as a history request, and text without a Trigger is broadcast
                            // and stored.
                            if (msg.Trigger != null)
                            {
                                if (msg.Trigger == "SERVERALIVE")
                                {
                                    if(ChatServer.SendServerAliveMessage(tcpClient, msg) == false)
                                    {
                                        ChatServer.RemoveUser(tcpClient, msg.Sender);
                                        this.CloseConnection();
                                        return;
                                    }
                                    
                                }
                                else
                                {
                                    // The result is ignored here, so an unknown history choice
                                    // after login sends nothing and keeps the client.
                                    ChatServer.LoadOldMessages(tcpClient, msg.Sender, msg.Trigger);
                                }
                            }
                            else
                            {
                                ChatServer.SendMessage(msg);
                                ChatServer.SaveMessage(msg);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                this.CloseConnection();
            }
        }
    }
}
