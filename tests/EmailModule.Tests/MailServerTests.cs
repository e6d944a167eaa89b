using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using EmailModule.EmailDB.BLL;
using EmailModule.EmailDB.DAL;
using EmailModule.Networking;
using Rebex.Net;
using Xunit;

namespace EmailModule.Tests
{
    /// <summary>
    /// Runs against the local servers that .ci/mail-setup.sh starts (exim4 on 25, dovecot IMAP on 143,
    /// user mailtest/mailtest, address mailtest@localhost).
    /// </summary>
    public class MailServerTests
    {
        /// <summary>
        /// A mail in the outbox goes out through MailSender over SMTP and arrives in the IMAP inbox,
        /// where a pooled connection of the module lists and fetches it.
        /// </summary>
        [Fact]
        public void SentMailArrivesInImapInbox()
        {
            DataAccess store = NewStore();
            MailAccount account = NewAccount(store);
            string dataRoot = EmailApp.Instance.MailDataRoot;

            string subject = "mnet test " + Guid.NewGuid().ToString("N");
            string dir = Path.Combine(dataRoot, account.MailAddress);
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "out1.eml"),
                "From: mailtest@localhost\r\nTo: mailtest@localhost\r\nSubject: " + subject +
                "\r\nDate: " + DateTime.UtcNow.ToString("r") + "\r\nMessage-ID: <" + Guid.NewGuid().ToString("N") + "@localhost>\r\n\r\nhello\r\n");

            Email mail = new Email();
            mail.AccountId = account.AccountId;
            mail.FolderId = store.GetIdOfStaticFolder("outbox");
            mail.From = new EmailAddressField("mailtest@localhost");
            mail.To = new EmailAddressField("mailtest@localhost");
            mail.Subject = subject;
            mail.Date = DateTime.Now;
            mail.Filename = "out1.eml";
            mail.Preview = "hello";
            mail.EmailIdServer = "";
            Assert.True(mail.Create(store, false) > 0);

            MailSender sender = new MailSender();
            string error = null;
            ManualResetEvent done = new ManualResetEvent(false);
            sender.ErrorOccurred += (s, e) => error = e.Data;
            sender.SendingComplete += (s, e) => done.Set();
            int sent = 0;
            sender.EmailSent += (s, e) => sent++;
            sender.Send();
            Assert.True(done.WaitOne(60000));
            Assert.Null(error);
            Assert.Equal(1, sent);

            using (ImapEx imap = ImapPool.Instance.GetConnection(account))
            {
                Assert.NotNull(imap);
                ImapMessageInfo found = null;
                for (int i = 0; i < 20 && found == null; i++)
                {
                    imap.SelectFolder("INBOX");
                    found = imap.GetMessageList(ImapListFields.Uid | ImapListFields.Envelope).Cast<ImapMessageInfo>().FirstOrDefault(m => m.Subject == subject);
                    if (found == null) Thread.Sleep(500);
                }
                Assert.NotNull(found);
                Rebex.Mail.MailMessage fetched = imap.GetMailMessage(found.UniqueId);
                Assert.Equal(subject, fetched.Subject);
            }
        }

        /// <summary>
        /// The IMAP loader logs in, lists the inbox and stores the header of a mail that was put
        /// there into the account's local inbox folder.
        /// </summary>
        [Fact]
        public void ImapLoaderStoresNewMailFromServer()
        {
            string subject = "mnet load " + Guid.NewGuid().ToString("N");
            Process sendmail = Process.Start(new ProcessStartInfo("/usr/sbin/sendmail", "-t") { RedirectStandardInput = true, UseShellExecute = false });
            sendmail.StandardInput.Write("From: mailtest@localhost\nTo: mailtest@localhost\nSubject: " + subject + "\n\nhello\n");
            sendmail.StandardInput.Close();
            sendmail.WaitForExit();

            DataAccess store = NewStore();
            MailAccount account = NewAccount(store);
            MailFolder inbox = new MailFolder();
            inbox.FolderName = "inbox";
            inbox.DisplayName = "INBOX";
            inbox.AccountID = account.AccountId;
            inbox.ParentFolderID = store.GetIdOfStaticFolder("inbox");
            inbox.IsImap = true;
            inbox.IsIncoming = true;
            int folderId = inbox.Create(store);

            AccountLoader_IMAP loader = new AccountLoader_IMAP(account);
            loader.CheckManuallyNow = true;
            loader.StartTimer();
            System.Data.DataTable found = null;
            for (int i = 0; i < 60 && (found == null || found.Rows.Count == 0); i++)
            {
                Thread.Sleep(1000);
                found = store.GetMails(folderId, 50, new SearchOptions(false, false, true, false, subject), true, true).Tables["EMAIL"];
            }
            loader.ShutDown(true);
            Assert.Equal(subject, new Email(found.Rows.Cast<System.Data.DataRow>().Single()).Subject);
        }

        private static MailAccount NewAccount(DataAccess store)
        {
            MailAccount account = new MailAccount();
            account.AccountName = "local";
            account.MailAddress = "mailtest@localhost";
            account.OutServer = "localhost";
            account.OutPort = 25;
            account.OutSecure = false;
            account.OutNeedsAuth = false;
            account.InServer = "localhost";
            account.InPort = 143;
            account.InSecure = false;
            account.InUser = "mailtest";
            account.InPass = "mailtest";
            account.IsImap = true;
            account.AccountId = account.Create(store, EmailApp.Instance.MailDataRoot, false);
            return account;
        }

        private static DataAccess NewStore()
        {
            string dir = Path.Combine(Path.GetTempPath(), "mailnet-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Process.Start("chmod", "777 " + dir).WaitForExit();
            string conf = File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "fbserver", "firebird.conf")).First(l => l.StartsWith("RemoteServicePort"));
            global::DAL.FirebirdServerDataLayer.DefaulFirebirdPort = int.Parse(conf.Split('=')[1].Trim());
            DataAccess store = new DataAccess("test", dir);

            // The module reaches its store through EmailApp.Instance, which the program builds after
            // a login; the test hands it this store instead.
            EmailApp app = (EmailApp)Activator.CreateInstance(typeof(EmailApp), true);
            typeof(EmailApp).GetField("userId", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(app, "mnet");
            typeof(EmailApp).GetField("dataAccess", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(app, store);
            typeof(EmailApp).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, app);
            return store;
        }
    }
}
