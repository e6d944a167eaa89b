using System;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using BLL.Config;
using GartarelChatClient;
using JalreRo;
using Xunit;

namespace JalreRo.Tests
{
    /// <summary>
    /// The chat server started as its window starts it ("Server starten" on 127.0.0.1), on the
    /// suite's server database (created from 002's schema SQL when it is missing).
    /// </summary>
    public class ChatServerFixture : IDisposable
    {
        private readonly Form1 window;

        public ChatServerFixture()
        {
            // The database ChatDB opens, the suite's server database (as the sync pages'): made when missing.
            SyncTests.SyncServer.EnsureDatabase();
            // The port is read from fbserver/firebird.conf beside the executable, which here is the test
            // host; the code's default then points at this machine's server.
            DAL.FirebirdServerDataLayer.DefaulFirebirdPort = 3050;
            window = new Form1();
            window.Show();
            window.Controls["TXT_IP"].Text = "127.0.0.1";
            ((Button)window.Controls["CB_START"]).PerformClick();
        }

        public void Dispose()
        {
            window.Dispose();
        }
    }

    public class ChatTests : IClassFixture<ChatServerFixture>
    {
        /// <summary>
        /// A client as the main window makes it: the local settings name the server (127.0.0.1 and
        /// the default chat port 8083); events go straight to the receiving thread.
        /// </summary>
        private static ChatClient LogIn(string name)
        {
            SynchronizationContext saved = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(null);
            try
            {
                ChatClient client = new ChatClient(new LocalConfig { ServerAddress = "127.0.0.1" }, new UserLocalConfig(), name);
                Assert.True(client.Login());
                return client;
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(saved);
            }
        }

        // The lists change on the receiving thread: the checks read copies.
        private static void WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 200 && !condition(); i++)
                Thread.Sleep(50);
            Assert.True(condition());
        }

        private static DataRow Stored(string text)
        {
            DataRow row = null;
            WaitFor(() => (row = ChatDB.Instance.GetAllMessages().Select().FirstOrDefault(r => (r["TEXTMSG"] as string) == text)) != null);
            return row;
        }

        [Fact]
        public void ABroadcastAndAPrivateMessageArriveAndAreStored()
        {
            string id = Guid.NewGuid().ToString("N").Substring(0, 8);
            ChatClient anna = LogIn("anna" + id);
            ChatClient ben = LogIn("ben" + id);
            int unreadAtBen = 0;
            ben.MessageReceived += (s, e) => unreadAtBen++;
            WaitFor(() => anna.Users.Contains(ben.UserName) && ben.Users.Contains(anna.UserName));

            Assert.True(anna.Send("to all " + id, null));
            WaitFor(() => ben.Messages.ToArray().Any(m => m != null && m.TextMessage == "to all " + id && m.Sender == anna.UserName && m.Receiver == null));
            // The client raises the event just after adding the message to the list.
            WaitFor(() => unreadAtBen > 0);
            Assert.Equal(1, unreadAtBen);

            Assert.True(ben.Send("to anna " + id, anna.UserName));
            WaitFor(() => anna.Messages.ToArray().Any(m => m != null && m.TextMessage == "to anna " + id && m.Sender == ben.UserName && m.Receiver == anna.UserName));

            DataRow broadcast = Stored("to all " + id);
            Assert.Equal(anna.UserName, broadcast["SENDER"]);
            Assert.Equal(0, Convert.ToInt32(broadcast["ISPRIVATE"]));
            DataRow privateMsg = Stored("to anna " + id);
            Assert.Equal(ben.UserName, privateMsg["SENDER"]);
            Assert.Equal(1, Convert.ToInt32(privateMsg["ISPRIVATE"]));
            Assert.Equal(anna.UserName, privateMsg["RECEIVER"]);

            ben.Logoff();
            WaitFor(() => !anna.Users.Contains(ben.UserName));
            anna.Logoff();
        }

        [Fact]
        public void ASecondLoginWithTheSameNameIsRenamed()
        {
            string name = "carl" + Guid.NewGuid().ToString("N").Substring(0, 8);
            ChatClient first = LogIn(name);
            WaitFor(() => first.Users.Contains(name));
            ChatClient second = LogIn(name);

            WaitFor(() => second.UserName == name + " #1");
            WaitFor(() => first.Users.Contains(name + " #1"));
            Assert.Equal(name, first.UserName);

            second.Logoff();
            first.Logoff();
        }

        [Fact]
        public void AThirdLoginWithTheSameNameGetsItsOwnNumber()
        {
            string name = "dora" + Guid.NewGuid().ToString("N").Substring(0, 8);
            ChatClient first = LogIn(name);
            WaitFor(() => first.Users.Contains(name));
            ChatClient second = LogIn(name);
            WaitFor(() => second.UserName == name + " #1");
            ChatClient third = LogIn(name);

            WaitFor(() => third.UserName == name + " #2");
            WaitFor(() => first.Users.Contains(name + " #2"));

            third.Logoff();
            second.Logoff();
            first.Logoff();
        }
    }
}
