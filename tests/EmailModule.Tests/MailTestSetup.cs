using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using BLL;
using BLL.Config;
using DevExpress.XtraBars.Ribbon;
using EmailModule.EmailDB.BLL;
using EmailModule.EmailDB.DAL;
using EmailModule.Networking;
using Xunit;

// The tests hand the module its store through the one EmailApp instance, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EmailModule.Tests
{
    /// <summary>
    /// What the tests set up alike: a fresh mail store on the local Firebird server handed to the
    /// module, an account on the local servers, a mail stored in a folder, and a logged-in user.
    /// </summary>
    internal static class MailTestSetup
    {
        private const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;

        /// <summary>The text of a mail with the attachment figures.txt, as content type Figures.</summary>
        internal const string Figures = "multipart/mixed; boundary=b1";
        internal const string FiguresBody = "--b1\nContent-Type: text/plain\n\nsee the figures\n--b1\nContent-Type: text/plain; name=figures.txt\n" +
            "Content-Disposition: attachment; filename=figures.txt\n\n1,2,3\n--b1--\n";

        /// <summary>
        /// A fresh folder the Firebird server (user firebird) may write into. The code looks for
        /// fbserver/firebird.conf beside the program (here the test host); the port it falls back
        /// to is taken from the copy beside this assembly.
        /// </summary>
        internal static string NewDir(string prefix)
        {
            string dir = Path.Combine(Path.GetTempPath(), prefix + "-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Process.Start("chmod", "777 " + dir).WaitForExit();
            string conf = File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "fbserver", "firebird.conf")).First(l => l.StartsWith("RemoteServicePort"));
            global::DAL.FirebirdServerDataLayer.DefaulFirebirdPort = int.Parse(conf.Split('=')[1].Trim());
            return dir;
        }

        /// <summary>Ends the module's networking (its account loaders); the next use builds it anew.</summary>
        internal static void StopNetworking()
        {
            FieldInfo instance = typeof(Networking.Networking).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static);
            ((Networking.Networking)instance.GetValue(null))?.ShutDown();
            instance.SetValue(null, null);
        }

        internal static DataAccess NewStore()
        {
            // The loaders an earlier module started poll the same mailbox: a new store starts without them.
            StopNetworking();
            DataAccess store = new DataAccess("test", NewDir("mailnet"));

            // The module reaches its store through EmailApp.Instance, which the program builds after
            // a login; the test hands it this store instead.
            EmailApp app = (EmailApp)Activator.CreateInstance(typeof(EmailApp), true);
            typeof(EmailApp).GetField("userId", Any).SetValue(app, "mnet-" + Guid.NewGuid().ToString("N"));
            typeof(EmailApp).GetField("dataAccess", Any).SetValue(app, store);
            typeof(EmailApp).GetField("mailSender", Any).SetValue(app, new MailSender());
            typeof(EmailApp).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, app);
            Directory.CreateDirectory(app.MailTemp);
            // Account ids start again at 1 in each new store: a new store starts with new pools, as a
            // new run would.
            foreach (PopEx pop in Field<List<PopEx>>(PopPool.Instance, "m_Pool"))
                pop.Disconnect();
            typeof(PopPool).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            typeof(ImapPool).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            return store;
        }

        /// <summary>
        /// The test mailbox's account (exim on 25 delivers mailtest@localhost.localdomain to
        /// mailtest; the module takes only addresses with a dotted domain), over IMAP or POP3.
        /// </summary>
        internal static MailAccount NewAccount(DataAccess store, bool isImap = true)
        {
            MailAccount account = new MailAccount();
            account.AccountName = "local";
            account.MailAddress = "mailtest@localhost.localdomain";
            account.OwnerName = "Mail Test";
            account.OutServer = "localhost";
            account.OutPort = 25;
            account.OutSecure = false;
            account.OutNeedsAuth = false;
            account.InServer = "localhost";
            account.InPort = isImap ? 143 : 110;
            account.InSecure = false;
            account.InUser = "mailtest";
            account.InPass = "mailtest";
            account.IsImap = isImap;
            account.PopLeaveOnServer = true;
            account.AccountId = account.Create(store, EmailApp.Instance.MailDataRoot, false);
            Directory.CreateDirectory(Path.Combine(EmailApp.Instance.MailDataRoot, account.MailAddress));
            EmailApp.Instance.fillAccountList();
            return account;
        }

        /// <summary>Writes a mail from and to the account as an .eml file and records it in the folder.</summary>
        internal static Email StoreMail(DataAccess store, MailAccount account, string staticFolder, string subject, string body, string contentType = "text/plain")
        {
            string file = Guid.NewGuid().ToString("N") + ".eml";
            File.WriteAllText(Path.Combine(EmailApp.Instance.MailDataRoot, account.MailAddress, file),
                "From: Mail Test <" + account.MailAddress + ">\r\nTo: " + account.MailAddress + "\r\nSubject: " + subject +
                "\r\nDate: " + DateTime.UtcNow.ToString("r") + "\r\nMessage-ID: <" + Guid.NewGuid().ToString("N") + "@localhost>\r\nMIME-Version: 1.0\r\nContent-Type: " + contentType + "\r\n\r\n" + body + "\r\n");
            Email mail = new Email();
            mail.AccountId = account.AccountId;
            mail.FolderId = store.GetIdOfStaticFolder(staticFolder);
            mail.From = new EmailAddressField(account.MailAddress);
            mail.To = new EmailAddressField(account.MailAddress);
            mail.Subject = subject;
            mail.Date = DateTime.Now;
            mail.Filename = file;
            mail.Preview = body;
            mail.EmailIdServer = "";
            mail.EmailId = mail.Create(store, false);
            return mail;
        }

        /// <summary>Logs alice in on a fresh database, as the main window does before the module loads.</summary>
        internal static void LogIn()
        {
            string dir = NewDir("login");
            string db = Path.Combine(dir, "LOGIN.FDB");
            App.SetDataDirManually(dir);
            TestSupport.TestDatabase.CreateWithAlice(db, "mail_test");
        }

        /// <summary>The module on a ribbon page, started as the main window starts it.</summary>
        internal static ModuleEmail LoadModule()
        {
            ModuleEmail module = new ModuleEmail();
            RibbonPage page = new RibbonPage();
            new RibbonControl().Pages.Add(page);
            module.InitializeModule("en-US", page, App.DataDir);
            module.LoadData();
            return module;
        }

        internal static T Field<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, Any).GetValue(target);
        }

        internal static void Call(object target, string name, params object[] args)
        {
            target.GetType().GetMethod(name, Any).Invoke(target, args);
        }
    }
}
