using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraWizard;
using EmailModule.EmailDB.BLL;
using EmailModule.EmailDB.BLL.Rules;
using EmailModule.EmailDB.DAL;
using EmailModule.EmailDB.Views;
using EmailModule.Networking;
using Rebex.Net;
using Xunit;

namespace EmailModule.Tests
{
    /// <summary>
    /// Runs against the local servers that .ci/mail-setup.sh starts (exim4 on 25, dovecot IMAP on 143
    /// and POP3 on 110, user mailtest/mailtest, address mailtest@localhost); the forms run under Xvfb.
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
            string subject = PutIntoMailbox("mnet load");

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
            Email found = WaitForMail(store, folderId, subject);
            loader.ShutDown(true);
            Assert.Equal(subject, found.Subject);
        }

        /// <summary>
        /// The POP3 loader logs in, finds a mail it has not downloaded yet, saves it and records it
        /// in the local inbox.
        /// </summary>
        [Fact]
        public void PopLoaderStoresNewMailInInbox()
        {
            string subject = PutIntoMailbox("mpop load");
            DataAccess store = NewStore();
            MailAccount account = NewAccount(store, false);

            Email found = ReceiveByPop(account, store.GetIdOfStaticFolder("inbox"), subject);
            Assert.Equal(subject, found.Subject);
            Assert.True(File.Exists(Path.Combine(EmailApp.Instance.MailDataRoot, account.MailAddress, found.Filename)));
        }

        /// <summary>
        /// A rule as SimpleRuleCreator builds it (subject contains, move to a folder) moves a
        /// matching received mail into its folder; the other mail stays in the inbox.
        /// </summary>
        [Fact]
        public void RuleMovesMatchingReceivedMailToFolder()
        {
            string other = PutIntoMailbox("mrule other");
            string subject = PutIntoMailbox("mrule invoice");
            DataAccess store = NewStore();
            MailAccount account = NewAccount(store, false);
            MailFolder target = new MailFolder { FolderName = "invoices", DisplayName = "invoices", IsImap = false, AccountID = -1,
                ParentFolderID = store.GetIdOfStaticFolder("inbox"), IsIncoming = true };
            int targetId = target.Create(store, true);

            MailRule rule = new MailRule { AccountId = account.AccountId, Name = "invoices", Description = "invoices", IsActive = true,
                Match = MailRule.Matching.All, Conditions = new List<MailRuleCondition>(), Actions = new List<MailRuleAction>() };
            rule.Conditions.Add(new MailRuleCondition { Field = MailRuleCondition.Fields.Subject, Operator = MailRuleCondition.Operators.Contains, Value = "invoice" });
            rule.Actions.Add(new MailRuleAction { Action = MailRuleAction.Actions.Move, Value = targetId });
            rule.Create(store);

            Assert.Equal(subject, ReceiveByPop(account, targetId, subject).Subject);
            Assert.NotNull(WaitForMail(store, store.GetIdOfStaticFolder("inbox"), other));
            Assert.Null(FindMail(store, store.GetIdOfStaticFolder("inbox"), subject));
        }

        /// <summary>
        /// ImportMailsView imports the .eml files of the chosen directory into the chosen folder,
        /// for the chosen account.
        /// </summary>
        [Fact]
        public void EmlFileImportsIntoChosenFolder()
        {
            DataAccess store = NewStore();
            MailAccount account = NewAccount(store, false);
            int inbox = store.GetIdOfStaticFolder("inbox");
            string dir = Path.Combine(Path.GetTempPath(), "emlimport-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string subject = "eml import " + Guid.NewGuid().ToString("N");
            File.WriteAllText(Path.Combine(dir, "a.eml"), "From: alice@example.org\r\nTo: mailtest@localhost\r\nSubject: " + subject +
                "\r\nDate: " + DateTime.UtcNow.ToString("r") + "\r\n\r\nhello\r\n");

            using (ImportMailsView view = new ImportMailsView())
            {
                view.Show();
                Field<FolderBrowserDialog>(view, "fbdImport").SelectedPath = dir;
                ListBox folders = Field<ListBox>(view, "lbcDestinationFolder");
                folders.SelectedItem = folders.Items.Cast<object>().Single(f => Id(f) == inbox);
                ComboBox accounts = Field<ComboBox>(view, "comboAccount");
                accounts.SelectedItem = accounts.Items.Cast<object>().Single(a => Id(a) == account.AccountId);
                Call(view, "btImport_Click", view, EventArgs.Empty);
                for (int i = 0; i < 200 && Field<bool>(view, "isImporting"); i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(50);
                }
            }
            Email mail = FindMail(store, inbox, subject);
            Assert.Equal(account.AccountId, mail.AccountId);
            Assert.True(File.Exists(Path.Combine(EmailApp.Instance.MailDataRoot, account.MailAddress, mail.Filename)));
        }

        /// <summary>
        /// A wrong password fails the wizard's inbox page with the module's POP3 account error.
        /// </summary>
        [Fact]
        public void WrongPasswordShowsTheModulesLoginError()
        {
            NewStore();
            using (AccountWizard wizard = new AccountWizard())
            {
                wizard.Show();
                FillWizard(wizard, "wrong");
                WizardPageValidatingEventArgs e = new WizardPageValidatingEventArgs(Direction.Forward);
                List<string> shown = AnsweringMessageBoxes(() => Call(wizard, "wizardPage2_PageValidating", wizard, e));
                Assert.False(e.Valid);
                Assert.StartsWith(EmailModule.Res.Strings.ERR_NEWPOPACCOUNT, Assert.Single(shown));
            }
        }

        /// <summary>
        /// The account manager's "New..." runs the wizard (its inbox and outbox pages test the local
        /// servers, then Finish), which stores the account; "Edit..." opens it in Konto, whose
        /// changes are saved.
        /// </summary>
        [Fact]
        public void AccountListAddsAccountByWizardAndEditsItInKonto()
        {
            NewStore();
            using (AccountList list = new AccountList(false))
            {
                list.Show();
                List<string> shown = AnsweringMessageBoxes(() => DrivingDialog<AccountWizard>(list, "New...", wizard =>
                {
                    FillWizard(wizard, "mailtest");
                    // The inbox and outbox pages test their servers when left; each passes on the
                    // second Next, once its test has succeeded.
                    foreach (string page in new[] { "wizardPage2_PageValidating", "wizardPage2_PageValidating", "wizardPage3_PageValidating", "wizardPage3_PageValidating" })
                        Call(wizard, page, wizard, new WizardPageValidatingEventArgs(Direction.Forward));
                    Field<WizardControl>(wizard, "wizardControl1").SelectedPage = Field<BaseWizardPage>(wizard, "wpCompleted");
                    Buttons(wizard).Single(b => b.Text == "Finish").PerformClick();
                }));
                Assert.Empty(shown);
                MailAccount added = DataHandling.getAccountList().Single();
                Assert.Equal("mailtest@localhost.localdomain", added.MailAddress);
                Assert.Equal("localhost", added.InServer);
                Assert.False(added.IsImap);

                Field<ListBox>(list, "listAccounts").SelectedIndex = 0;
                DrivingDialog<Konto>(list, "Edit...", konto =>
                {
                    konto.tbAccountName.Text = "renamed";
                    Field<Button>(konto, "simpleButtonOk").PerformClick();
                });
                Assert.Equal("renamed", DataHandling.getAccountById(added.AccountId).AccountName);
            }
        }

        private static void FillWizard(AccountWizard wizard, string password)
        {
            Field<TextEdit>(wizard, "tbAccName").Text = "local";
            Field<TextEdit>(wizard, "tbOwnerName").Text = "Mail Test";
            Field<TextEdit>(wizard, "tbMailAddress").Text = "mailtest@localhost.localdomain";
            Field<TextEdit>(wizard, "tbInboxServer").Text = "localhost";
            Field<TextEdit>(wizard, "tbInboxUser").Text = "mailtest";
            Field<TextEdit>(wizard, "tbInboxPass").Text = password;
            Field<TextEdit>(wizard, "tbSmtpServer").Text = "localhost";
        }

        /// <summary>Clicks the owner's button that opens a dialog of type T and drives that dialog while it shows.</summary>
        private static void DrivingDialog<T>(Form owner, string button, Action<T> drive) where T : Form
        {
            bool driven = false;
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 })
            {
                timer.Tick += delegate
                {
                    T dialog = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                    if (dialog == null || driven) return;
                    driven = true;
                    drive(dialog);
                };
                timer.Start();
                Buttons(owner).Single(b => b.Text == button).PerformClick();
            }
            Assert.True(driven);
        }

        /// <summary>Answers every message box that turns up while the action runs, and returns their texts.</summary>
        private static List<string> AnsweringMessageBoxes(Action action)
        {
            List<string> texts = new List<string>();
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 })
            {
                timer.Tick += delegate
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                    {
                        texts.Add((string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f));
                        f.Close();
                    }
                };
                timer.Start();
                action();
            }
            return texts;
        }

        private static IEnumerable<Button> Buttons(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                if (c is Button) yield return (Button)c;
                foreach (Button b in Buttons(c)) yield return b;
            }
        }

        private static T Field<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(target);
        }

        private static void Call(object target, string name, params object[] args)
        {
            target.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
        }

        private static int Id(object comboObject)
        {
            return (int)comboObject.GetType().GetProperty("Id").GetValue(comboObject);
        }

        private static Email ReceiveByPop(MailAccount account, int folderId, string subject)
        {
            AccountLoader_POP loader = new AccountLoader_POP(account);
            loader.CheckManuallyNow = true;
            loader.StartTimer();
            Email found = WaitForMail(EmailApp.Instance.DataAccess, folderId, subject);
            loader.ShutDown(true);
            return found;
        }

        /// <summary>Delivers a mail with a fresh subject into the test mailbox through the local MTA.</summary>
        private static string PutIntoMailbox(string prefix)
        {
            string subject = prefix + " " + Guid.NewGuid().ToString("N");
            Process sendmail = Process.Start(new ProcessStartInfo("/usr/sbin/sendmail", "-odi -t") { RedirectStandardInput = true, UseShellExecute = false });
            sendmail.StandardInput.Write("From: mailtest@localhost\nTo: mailtest@localhost\nSubject: " + subject + "\n\nhello\n");
            sendmail.StandardInput.Close();
            sendmail.WaitForExit();
            return subject;
        }

        private static Email WaitForMail(DataAccess store, int folderId, string subject)
        {
            Email found = null;
            for (int i = 0; i < 60 && found == null; i++)
            {
                Thread.Sleep(1000);
                found = FindMail(store, folderId, subject);
            }
            return found;
        }

        private static Email FindMail(DataAccess store, int folderId, string subject)
        {
            System.Data.DataRow row = store.GetMails(folderId, 500, new SearchOptions(false, false, true, false, subject), true, true)
                .Tables["EMAIL"].Rows.Cast<System.Data.DataRow>().SingleOrDefault();
            return row == null ? null : new Email(row);
        }

        private static MailAccount NewAccount(DataAccess store, bool isImap = true)
        {
            MailAccount account = new MailAccount();
            account.AccountName = "local";
            account.MailAddress = "mailtest@localhost";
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
            typeof(EmailApp).GetField("userId", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(app, "mnet-" + Guid.NewGuid().ToString("N"));
            typeof(EmailApp).GetField("dataAccess", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(app, store);
            typeof(EmailApp).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, app);
            // Account ids start again at 1 in each new store, and a pooled POP3 session keeps the
            // mailbox as it was at its login (and dovecot keeps the mbox locked against delivery):
            // a new store starts with new pools, as a new run would.
            foreach (PopEx pop in (List<PopEx>)typeof(PopPool).GetField("m_Pool", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(PopPool.Instance))
                pop.Disconnect();
            typeof(PopPool).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            typeof(ImapPool).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            return store;
        }
    }
}
