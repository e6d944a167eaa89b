using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Net.Sockets;
using System.Threading;
using BLL.Config;
using BLL.Trace;
using WelsaTec;

namespace GartarelChatClient
{
    /// <summary>
    /// Client of the chat server (011 JalreRo). It logs in at the server address and chat port of the
    /// local settings, keeps the logged-in users and the messages, sends to all or to chosen users and
    /// shows them in its window. Every frame on the wire is one WelsaTec.ChatMessage.
    /// </summary>
    public class ChatClient
    {
        // The server drops a connection that sends nothing for 3 seconds, so the client says it is
        // alive more often than that.
        private const int AlivePeriod = 1000;

        private readonly LocalConfig localConfig;
        private readonly UserLocalConfig userConfig;
        private readonly SynchronizationContext context;
        private readonly object writeLock = new object();
        private TcpClient tcpClient;
        private Timer aliveTimer;
        private ChatWindow window;

        public string UserName { get; private set; }
        public bool LoggedIn { get; private set; }
        public List<string> Users { get; private set; }
        public List<ChatMessage> Messages { get; private set; }

        /// <summary>
        /// A message from another user arrived while the window is not shown (MainView counts these).
        /// </summary>
        public event EventHandler MessageReceived;

        /// <summary>
        /// The users or the messages changed.
        /// </summary>
        public event EventHandler Changed;

        public ChatClient(LocalConfig localConfig, UserLocalConfig userConfig, string userName)
        {
            this.localConfig = localConfig;
            this.userConfig = userConfig;
            this.UserName = userName;
            this.Users = new List<string>();
            this.Messages = new List<ChatMessage>();
            // Events and list changes are handed to the thread that created the client (the UI thread).
            this.context = SynchronizationContext.Current;
        }

        public string Color
        {
            get { return ColorTranslator.ToHtml(userConfig.SpeechBubbleColor); }
        }

        public bool Login()
        {
            if (LoggedIn)
                return true;
            try
            {
                tcpClient = new TcpClient(localConfig.ServerAddress, localConfig.ServerChatPort);

                // The first message logs in; its trigger is the range of the history the server sends back.
                ChatMessage msg = new ChatMessage();
                msg.Sender = UserName;
                msg.Color = Color;
                msg.Trigger = userConfig.LoadMessageHistory ? userConfig.LoadHistoryRange.ToString() : "0";
                Write(msg);
                LoggedIn = true;

                Thread thrReceiver = new Thread(Receive);
                thrReceiver.IsBackground = true;
                thrReceiver.Start(tcpClient);
                aliveTimer = new Timer(SendAlive, null, AlivePeriod, AlivePeriod);
                return true;
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error, "Chat login at " + localConfig.ServerAddress + ":" + localConfig.ServerChatPort + " failed.");
                Close();
                return false;
            }
        }

        /// <summary>
        /// Sends a message to all users (receivers null) or to the users named in receivers ("a|b").
        /// </summary>
        public bool Send(string text, string receivers)
        {
            if (!Login())
                return false;
            ChatMessage msg = new ChatMessage();
            msg.Sender = UserName;
            msg.TextMessage = text;
            msg.Receiver = receivers;
            msg.Color = Color;
            try
            {
                Write(msg);
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Warning, "Chat connection lost.");
                Close();
                return false;
            }

            // The server sends a private message to its receivers only, a public one to all.
            if (receivers != null)
            {
                msg.date = DateTime.Now;
                Post(Handle, msg);
            }
            return true;
        }

        public void Logoff()
        {
            if (!LoggedIn)
                return;
            try
            {
                ChatMessage msg = new ChatMessage();
                msg.Sender = UserName;
                msg.Receiver = "";
                msg.Trigger = "DELETE_USER";
                Write(msg);
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Warning);
            }
            Close();
        }

        public void OpenWindow()
        {
            Login();
            if (window == null || window.IsDisposed)
                window = new ChatWindow(this);
            window.Show();
            window.Activate();
        }

        private void Write(ChatMessage msg)
        {
            TcpClient client = tcpClient;
            if (client == null)
                throw new InvalidOperationException("Not logged in at the chat server.");
            lock (writeLock)
            {
                msg.WriteBytes(client.GetStream());
            }
        }

        private void SendAlive(object state)
        {
            try
            {
                ChatMessage msg = new ChatMessage();
                msg.Sender = UserName;
                msg.Trigger = "SERVERALIVE";
                Write(msg);
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Warning, "Chat connection lost.");
                Close();
            }
        }

        private void Receive(object client)
        {
            try
            {
                NetworkStream stream = ((TcpClient)client).GetStream();
                while (true)
                {
                    Post(Handle, ChatMessage.FromStream(stream));
                }
            }
            catch (Exception ex)
            {
                if (client == tcpClient)
                {
                    Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Warning, "Chat connection closed.");
                    Close();
                }
            }
        }

        private void Handle(object state)
        {
            ChatMessage msg = (ChatMessage)state;
            switch (msg.Trigger)
            {
                case "RENAMED":
                    // The server renames a user whose name is already logged in.
                    UserName = msg.Sender;
                    break;
                case "ADD_USER":
                    if (!Users.Contains(msg.Sender))
                        Users.Add(msg.Sender);
                    break;
                case "DELETE_USER":
                    Users.Remove(msg.Sender);
                    break;
                case "HISTORY":
                    foreach (DataRow row in msg.dtMsgs.Rows)
                    {
                        ChatMessage old = new ChatMessage();
                        old.date = (DateTime)row["FROMDATE"];
                        old.Sender = row["SENDER"] as string;
                        old.TextMessage = row["TEXTMSG"] as string;
                        old.Color = row["COLOR"] as string;
                        old.Receiver = row["RECEIVER"] as string;
                        // The history holds the private messages of all users.
                        if (old.Receiver == null || old.Sender == UserName || Array.IndexOf(old.Receiver.Split('|'), UserName) >= 0)
                            Messages.Add(old);
                    }
                    break;
                case null:
                    Messages.Add(msg);
                    if (msg.Sender != UserName && (window == null || !window.Visible) && MessageReceived != null)
                        MessageReceived(this, EventArgs.Empty);
                    break;
                default:
                    // SERVERALIVE: the answer to SendAlive.
                    return;
            }
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }

        private void Post(SendOrPostCallback callback, object state)
        {
            if (context != null)
                context.Post(callback, state);
            else
                callback(state);
        }

        private void Close()
        {
            LoggedIn = false;
            if (aliveTimer != null)
                aliveTimer.Dispose();
            aliveTimer = null;
            TcpClient client = tcpClient;
            tcpClient = null;
            if (client != null)
                client.Close();
            Post(delegate { Users.Clear(); if (Changed != null) Changed(this, EventArgs.Empty); }, null);
        }
    }
}
