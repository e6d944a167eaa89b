using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList;
using DevExpress.XtraWizard;
using EmailModule.EmailDB.BLL;
using EmailModule.EmailDB.BLL.Rules;
using EmailModule.EmailDB.DAL;
using EmailModule.EmailDB.UserControls;
using EmailModule.EmailDB.Views;
using EmailModule.Networking;
using Rebex.Net;
using Xunit;
using static EmailModule.Tests.MailTestSetup;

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

            string subject = "mnet test " + Guid.NewGuid().ToString("N");
            StoreMail(store, account, "outbox", subject, "hello");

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
            DataAccess store = NewStore();
            string subject = PutIntoMailbox("mnet load");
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
            // The list's Size column shows the mail's size.
            Assert.True(found.Size > 0);
        }

        /// <summary>
        /// The POP3 loader logs in, finds a mail it has not downloaded yet, saves it and records it
        /// in the local inbox.
        /// </summary>
        [Fact]
        public void PopLoaderStoresNewMailInInbox()
        {
            DataAccess store = NewStore();
            string subject = PutIntoMailbox("mpop load");
            MailAccount account = NewAccount(store, false);

            Email found = ReceiveByPop(account, store.GetIdOfStaticFolder("inbox"), subject);
            Assert.Equal(subject, found.Subject);
            Assert.True(File.Exists(Path.Combine(EmailApp.Instance.MailDataRoot, account.MailAddress, found.Filename)));
        }

        /// <summary>
        /// A received mail opened through the module (by id, as the Agenda does; the view opens it
        /// as on a double click) shows in the read window with its subject, sender, text and
        /// attachments, and is then read.
        /// </summary>
        [Fact]
        public void ReceivedMailOpensInReadWindow()
        {
            LogIn();
            DataAccess store = NewStore();
            MailAccount account = NewAccount(store, false);
            string subject = PutIntoMailbox("mread", "MIME-Version: 1.0\nContent-Type: " + Figures + "\n\n" + FiguresBody);
            Email received = ReceiveByPop(account, store.GetIdOfStaticFolder("inbox"), subject);

            using (ModuleEmail module = LoadModule())
            {
                module.OpenMail(received.EmailId);
                using (MailDetailReadOnly window = Application.OpenForms.OfType<MailDetailReadOnly>().Single())
                {
                    MailView shown = Field<MailView>(window, "mailView1");
                    Assert.Equal(subject, Field<Label>(shown, "lblSubject").Text);
                    Assert.Contains("mailtest@localhost", Field<LinkLabel>(shown, "lblFrom").Text);
                    Assert.Contains("see the figures", Field<TextBox>(shown, "txtBody").Text);
                    Assert.Equal(new[] { "figures.txt" }, Field<ListView>(shown, "listAttachments").Items.Cast<ListViewItem>().Select(i => i.Text));
                    // The mail fills the window under its captioned items.
                    Assert.Equal("Reply", Field<BarButtonItem>(window, "barButtonItemReply").Caption);
                    Assert.True(shown.Height > window.ClientSize.Height / 2 && shown.Width == window.ClientSize.Width, shown.Size.ToString());
                }
            }
            Assert.False(DataHandling.getEmailById(received.EmailId).Unread);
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
        /// A batch of downloads from an IMAP folder goes on past a mail that is no longer on the
        /// server: the next mail of the batch is still saved.
        /// </summary>
        [Fact]
        public void DownloadBatchSavesTheMailAfterOneThatIsGone()
        {
            DataAccess store = NewStore();
            string subject = PutIntoMailbox("mdl batch");
            MailAccount account = NewAccount(store);
            string uid = null;
            using (ImapEx imap = ImapPool.Instance.GetConnection(account))
            {
                for (int i = 0; i < 20 && uid == null; i++)
                {
                    imap.SelectFolder("INBOX");
                    uid = imap.GetMessageList(ImapListFields.Uid | ImapListFields.Envelope).Cast<ImapMessageInfo>().Where(m => m.Subject == subject).Select(m => m.UniqueId).FirstOrDefault();
                    if (uid == null) Thread.Sleep(500);
                }
            }
            Assert.NotNull(uid);
            string dir = NewDir("download");
            // Made off the test's synchronization context, which would wait for the never-ending worker.
            DownloadLocation location = System.Threading.Tasks.Task.Run(() => new DownloadLocation() { IsImap = true, AccountId = account.AccountId, ImapFolderPath = "INBOX" }).Result;
            // Both requests are handed over at once, so the location fetches them in one pass.
            location.Requests = new Queue<DownloadRequest>(new[] {
                new DownloadRequest { MailServerId = (long.Parse(uid) + 100000).ToString(), StoragePath = Path.Combine(dir, "gone.eml") },
                new DownloadRequest { MailServerId = uid, StoragePath = Path.Combine(dir, "kept.eml") } });
            for (int i = 0; i < 60 && !File.Exists(Path.Combine(dir, "kept.eml")); i++)
                Thread.Sleep(1000);
            Assert.True(File.Exists(Path.Combine(dir, "kept.eml")));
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
        /// Receiving with a wrong password on a POP3 and an IMAP account: once the pools give up
        /// (after one pass here), each login failure reaches the module's error event.
        /// </summary>
        [Fact]
        public void WrongPasswordOnReceiveReachesTheModulesErrors()
        {
            DataAccess store = NewStore();
            List<IntStringDataEventArgs> errors = new List<IntStringDataEventArgs>();
            EventHandler<IntStringDataEventArgs> collect = (s, e) => { lock (errors) errors.Add(e); };
            Networking.Networking.Instance.ErrorOccurred += collect;
            FieldInfo popTries = typeof(PopPool).GetField("m_iMaxTries", BindingFlags.NonPublic | BindingFlags.Instance);
            FieldInfo imapTries = typeof(ImapPool).GetField("m_iMaxTries", BindingFlags.NonPublic | BindingFlags.Instance);
            object popDefault = popTries.GetValue(PopPool.Instance), imapDefault = imapTries.GetValue(ImapPool.Instance);
            popTries.SetValue(PopPool.Instance, 1);
            imapTries.SetValue(ImapPool.Instance, 1);
            List<AccountLoader> loaders = new List<AccountLoader>();
            try
            {
                foreach (bool isImap in new[] { false, true })
                {
                    MailAccount account = NewAccount(store, isImap);
                    account.InPass = "wrong";
                    AccountLoader loader = isImap ? (AccountLoader)new AccountLoader_IMAP(account) : new AccountLoader_POP(account);
                    loader.CheckManuallyNow = true;
                    loader.StartTimer();
                    loaders.Add(loader);
                }
                for (int i = 0; i < 60 && errors.Select(e => e.IntData).Distinct().Count() < 2; i++)
                    Thread.Sleep(500);
            }
            finally
            {
                loaders.ForEach(l => l.ShutDown(true));
                Networking.Networking.Instance.ErrorOccurred -= collect;
                // The pools serve the other tests of this process with their own number of tries.
                popTries.SetValue(PopPool.Instance, popDefault);
                imapTries.SetValue(ImapPool.Instance, imapDefault);
            }
            Assert.Equal(loaders.Select(l => l.Account.AccountId).OrderBy(id => id), errors.Select(e => e.IntData).Distinct().OrderBy(id => id));
            Assert.All(errors, e => Assert.Contains(EmailModule.Res.Strings.ERR_LOGIN, e.StringData));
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
                    foreach (BaseWizardPage page in Field<WizardControl>(wizard, "wizardControl1").Pages)
                        AssertLabelsBesideFields(page);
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
                    // The fields, Sync folders, OK and Cancel stand in the window.
                    foreach (XtraTabPage page in Field<XtraTabControl>(konto, "xtraTabControl1").TabPages)
                        AssertLabelsBesideFields(page);
                    Control sync = Field<Control>(konto, "btSyncFolders");
                    Assert.True(sync.Parent.ClientRectangle.Contains(sync.Bounds));
                    Assert.True(konto.ClientRectangle.Contains(Field<XtraTabControl>(konto, "xtraTabControl1").Bounds));
                    foreach (string button in new[] { "simpleButtonOk", "simpleButtonCandel" })
                        Assert.True(konto.ClientRectangle.Contains(Field<Control>(konto, button).Bounds), button);
                    konto.tbAccountName.Text = "renamed";
                    Field<Button>(konto, "simpleButtonOk").PerformClick();
                });
                Assert.Equal("renamed", DataHandling.getAccountById(added.AccountId).AccountName);
            }
        }

        /// <summary>
        /// An IMAP account made by the wizard (its folders proposed when the signature page is
        /// left, then Finish) keeps its sent and drafts folder names, so its server inbox is
        /// stored as an incoming folder.
        /// </summary>
        [Fact]
        public void WizardImapAccountStoresItsInboxAsIncoming()
        {
            NewStore();
            using (AccountWizard wizard = new AccountWizard())
            {
                ImapWizardAtItsFolders(wizard);
                Call(wizard, "wizardControl1_FinishClick", wizard, new System.ComponentModel.CancelEventArgs());
            }
            MailAccount added = DataHandling.getAccountList().Single();
            Assert.True(added.IsImap);
            Assert.True(DataHandling.getFolderByName("INBOX", added.AccountId).IsIncoming);
        }

        /// <summary>
        /// On the wizard's IMAP folders page, Change... beside Trash opens the folder picker; the
        /// folder chosen there and Ok give the folder's name on the server, not its local path from
        /// the address on.
        /// </summary>
        [Fact]
        public void WizardFolderPickerGivesTheChosenServerName()
        {
            NewStore();
            using (AccountWizard wizard = new AccountWizard())
            {
                ImapWizardAtItsFolders(wizard);
                DrivingDialog<SelectImapFolderView>(wizard, "btChangeTrash", picker =>
                {
                    TreeList folders = Field<TreeList>(Field<imapFolderBrowser>(picker, "ifbAccount"), "tlImapFolders");
                    folders.FocusedNode = folders.Nodes.Single(n => n.GetValue("Name").Equals("INBOX"));
                    Field<SimpleButton>(picker, "btOk").PerformClick();
                });
                Assert.Equal("INBOX", Field<LabelControl>(wizard, "lblTrashFolderPath").Text);
            }
        }

        /// <summary>Every text box, combo box and Change button of the page has a label ending in ':' on its row, to its left.</summary>
        private static void AssertLabelsBesideFields(Control page)
        {
            List<Control> all = Descendants(page).ToList();
            List<Control> labels = all.Where(c => c is Label && c.Text.EndsWith(":")).ToList();
            foreach (Control field in all.Where(c => c is TextEdit || (c is SimpleButton && c.Text == "Change...")))
                Assert.True(labels.Any(l => Math.Abs(l.Top + l.Height / 2 - (field.Top + field.Height / 2)) <= 8 && l.Right <= field.Left),
                    "no label beside " + field.Name);
        }

        private static IEnumerable<Control> Descendants(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control d in Descendants(c)) yield return d;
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

        /// <summary>The wizard shown and filled for the test mailbox over IMAP, its signature page left: the IMAP folders proposed and mirrored, their page shown.</summary>
        private static void ImapWizardAtItsFolders(AccountWizard wizard)
        {
            wizard.Show();
            FillWizard(wizard, "mailtest");
            Field<RadioGroup>(wizard, "radioGroupType").EditValue = "Imap";
            Field<TextEdit>(wizard, "tbInboxPort").Text = "143";
            Call(wizard, "wpSignature_PageCommit", wizard, EventArgs.Empty);
            Field<WizardControl>(wizard, "wizardControl1").SelectedPage = Field<BaseWizardPage>(wizard, "wpImapSettings");
        }

        /// <summary>Clicks the owner's button (by caption or name) that opens a dialog of type T and drives that dialog while it shows.</summary>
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
                Buttons(owner).Single(b => b.Text == button || b.Name == button).PerformClick();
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

        /// <summary>Delivers a mail with a fresh subject (then the given headers and text) into the test mailbox through the local MTA.</summary>
        internal static string PutIntoMailbox(string prefix, string rest = "\nhello\n")
        {
            string subject = prefix + " " + Guid.NewGuid().ToString("N");
            Process sendmail = Process.Start(new ProcessStartInfo("/usr/sbin/sendmail", "-odi -t") { RedirectStandardInput = true, UseShellExecute = false });
            sendmail.StandardInput.Write("From: mailtest@localhost\nTo: mailtest@localhost\nSubject: " + subject + "\n" + rest);
            sendmail.StandardInput.Close();
            sendmail.WaitForExit();
            return subject;
        }

        internal static Email WaitForMail(DataAccess store, int folderId, string subject)
        {
            Email found = null;
            for (int i = 0; i < 60 && found == null; i++)
            {
                Thread.Sleep(1000);
                found = FindMail(store, folderId, subject);
            }
            return found;
        }

        internal static Email FindMail(DataAccess store, int folderId, string subject)
        {
            System.Data.DataRow row = store.GetMails(folderId, 500, new SearchOptions(false, false, true, false, subject), true, true)
                .Tables["EMAIL"].Rows.Cast<System.Data.DataRow>().SingleOrDefault();
            return row == null ? null : new Email(row);
        }
    }
}
