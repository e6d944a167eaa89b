using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BLL;
using BLL.Config;
using DevExpress.XtraBars;
using EmailModule.EmailDB.BLL;
using EmailModule.EmailDB.DAL;
using Xunit;

// The tests hand the module its store through the one EmailApp instance, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EmailModule.Tests
{
    /// <summary>
    /// The compose window against the local servers (exim on 25 delivers mailtest@localhost.localdomain
    /// to /var/mail/mailtest; the module takes only addresses with a dotted domain), with alice logged in as the main window does before the module loads.
    /// </summary>
    public class ComposeTests
    {
        /// <summary>
        /// A reply to a stored mail, with a file attached, goes through MailDetail's send button into
        /// the outbox and, as the views do on SentMail, out through MailSender to the SMTP server.
        /// </summary>
        [Fact]
        public void ReplyWithAttachmentArrivesAtSmtpServer()
        {
            string dir = Path.Combine(Path.GetTempPath(), "compose-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Process.Start("chmod", "777 " + dir).WaitForExit();
            string conf = File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "fbserver", "firebird.conf")).First(l => l.StartsWith("RemoteServicePort"));
            global::DAL.FirebirdServerDataLayer.DefaulFirebirdPort = int.Parse(conf.Split('=')[1].Trim());
            LogIn(dir);

            DataAccess store = new DataAccess("test", dir);
            EmailApp app = (EmailApp)Activator.CreateInstance(typeof(EmailApp), true);
            typeof(EmailApp).GetField("userId", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(app, "compose");
            typeof(EmailApp).GetField("dataAccess", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(app, store);
            typeof(EmailApp).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, app);
            Directory.CreateDirectory(app.MailTemp);

            MailAccount account = new MailAccount();
            account.AccountName = "local";
            account.MailAddress = "mailtest@localhost.localdomain";
            account.OwnerName = "Mail Test";
            account.OutServer = "localhost";
            account.OutPort = 25;
            account.InServer = "localhost";
            account.InUser = "mailtest";
            account.InPass = "mailtest";
            account.AccountId = account.Create(store, app.MailDataRoot, false);
            typeof(EmailApp).GetMethod("fillAccountList", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(app, null);

            string subject = "compose " + Guid.NewGuid().ToString("N");
            string accountDir = Path.Combine(app.MailDataRoot, account.MailAddress);
            Directory.CreateDirectory(accountDir);
            File.WriteAllText(Path.Combine(accountDir, "orig.eml"),
                "From: Mail Test <mailtest@localhost.localdomain>\r\nTo: mailtest@localhost.localdomain\r\nSubject: " + subject +
                "\r\nDate: " + DateTime.UtcNow.ToString("r") + "\r\nMessage-ID: <" + Guid.NewGuid().ToString("N") + "@localhost>\r\n\r\nplease answer\r\n");
            Email original = new Email();
            original.AccountId = account.AccountId;
            original.FolderId = store.GetIdOfStaticFolder("inbox");
            original.From = new EmailAddressField("mailtest@localhost.localdomain");
            original.To = new EmailAddressField("mailtest@localhost.localdomain");
            original.Subject = subject;
            original.Date = DateTime.Now;
            original.Filename = "orig.eml";
            original.Preview = "please answer";
            original.EmailIdServer = "";
            original.EmailId = original.Create(store, false);

            string attachment = Path.Combine(dir, "figures-" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(attachment, "1,2,3");

            MailSender sender = new MailSender();
            ManualResetEvent done = new ManualResetEvent(false);
            string error = null;
            sender.ErrorOccurred += (s, e) => error = e.Data;
            sender.SendingComplete += (s, e) => done.Set();
            using (MailDetail md = new MailDetail(account, original, DataHandling.getFolderById(original.FolderId), MailDetail.Actions.Reply))
            {
                md.SentMail += (s, e) => sender.Send();
                md.Show();
                Application.DoEvents();
                typeof(MailDetail).GetMethod("AttachFile", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(md, new object[] { attachment });
                ((BarButtonItem)typeof(MailDetail).GetField("barButtonItemSend", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(md)).PerformClick();
            }
            Assert.True(done.WaitOne(60000));
            Assert.Null(error);

            string mbox = "";
            for (int i = 0; i < 40 && !mbox.Contains("Subject: Re: " + subject); i++)
            {
                Thread.Sleep(500);
                mbox = File.ReadAllText("/var/mail/mailtest");
            }
            string arrived = mbox.Substring(mbox.IndexOf("Subject: Re: " + subject));
            int next = arrived.IndexOf("\nFrom ");
            if (next > 0) arrived = arrived.Substring(0, next);
            Assert.Contains(Path.GetFileName(attachment), arrived);
        }

        private static void LogIn(string dir)
        {
            string db = Path.Combine(dir, "COMPOSE.FDB");
            App.SetDataDirManually(dir);
            new LoginSession
            {
                DbName = db, DbUserLogin = "compose_test", DbUserPassword = "dbpw1", DbMode = App.DatabaseModes.FirebirdServerDB,
                Sf_User = "compose_sf", Sf_Password = "sfpw1", Sf_DbName = db, UserId = "alice", NetworkPassword = "net"
            }.WriteSessionNew(App.DataDir + "\\session");
            App.ReloadLoginSession();
            global::DAL.FirebirdServerDataLayer layer = new global::DAL.FirebirdServerDataLayer();
            Assert.True(layer.CreateDatabase(db, "compose_test", true));
            layer.CreateGartarelRole(db);
            layer.GrantAllTo("PIMEROROLE", db);
            App.Instance.LoadMasterDataAsync().Wait();
            App.Instance.AddUser(ObjectFactory.CreateUser("Alice", "A", "alice", "alice@example.org", "secret")).Wait();
            App.Instance.Login("alice", "secret");
        }
    }
}
