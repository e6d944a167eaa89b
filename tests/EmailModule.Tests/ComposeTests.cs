using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraRichEdit;
using EmailModule.EmailDB.BLL;
using EmailModule.EmailDB.DAL;
using Xunit;
using static EmailModule.Tests.MailTestSetup;

namespace EmailModule.Tests
{
    /// <summary>
    /// The compose window against the local servers (exim on 25 delivers to /var/mail/mailtest),
    /// with alice logged in as the main window does before the module loads.
    /// </summary>
    public class ComposeTests
    {
        /// <summary>
        /// The merge field list that Insert opens shows each contact field that MMStrings captions
        /// (all 35 of them) under its plain caption.
        /// </summary>
        [Fact]
        public void MergeFieldListShowsTheFieldsCaptions()
        {
            using (MMInsert insert = new MMInsert())
            {
                ListBox list = Field<ListBox>(insert, "listFields");
                var shown = list.Items.Cast<object>().ToDictionary(i => (string)i.GetType().GetProperty("Name").GetValue(i), i => list.GetItemText(i));
                Assert.Equal(35, shown.Count);
                Assert.Equal(new[] { "Business city", "Home post office box", "Car phone", "E-mail", "Company", "Salutation" },
                    new[] { "BusinessAddressCity", "HomeAddressPostOfficeBox", "CarPhone", "Email1Address", "CompanyName", "Salutation" }.Select(n => shown[n]));
            }
        }

        /// <summary>
        /// A reply to a stored mail, with a file attached, goes through MailDetail's send button into
        /// the outbox and, as the views do on SentMail, out through MailSender to the SMTP server.
        /// </summary>
        [Fact]
        public void ReplyWithAttachmentArrivesAtSmtpServer()
        {
            LogIn();
            DataAccess store = NewStore();
            MailAccount account = NewAccount(store, false);
            string subject = "compose " + Guid.NewGuid().ToString("N");
            Email original = StoreMail(store, account, "inbox", subject, "please answer");
            string attachment = Path.Combine(Path.GetTempPath(), "figures-" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(attachment, "1,2,3");

            string arrived = Sent(account, original, MailDetail.Actions.Reply, "Re: " + subject, md => Call(md, "AttachFile", attachment));
            Assert.Contains(Path.GetFileName(attachment), arrived);
        }

        /// <summary>
        /// A reply from the Styled view to an IMAP mail goes out even when the server refuses to
        /// flag the original (its folder is gone from the server).
        /// </summary>
        [Fact]
        public void ReplyToImapMailGoesOutWhenItsFlagsFail()
        {
            LogIn();
            DataAccess store = NewStore();
            MailAccount account = NewAccount(store);
            string subject = "imap reply " + Guid.NewGuid().ToString("N");
            Email original = StoreMail(store, account, "inbox", subject, "please answer");
            store.MoveMailToFolder(new MailFolder { FolderName = "gone", DisplayName = "gone", AccountID = account.AccountId,
                ParentFolderID = original.FolderId, IsImap = true, IsIncoming = true }.Create(store), original);
            BLL.Config.UserLocalConfig config = BLL.App.Instance.GetUserLocalConfig();
            config.EmailSelectedView = BLL.Config.EmailModuleView.STYLED_TREE;
            try
            {
                using (ModuleEmail module = LoadModule())
                {
                    module.ReplyMail(original.EmailId);
                    using (MailDetail md = Application.OpenForms.OfType<MailDetail>().Single())
                        Field<BarButtonItem>(md, "barButtonItemSend").PerformClick();
                }
            }
            finally
            {
                config.EmailSelectedView = BLL.Config.EmailModuleView.IPAD;
            }
            string mbox = "";
            for (int i = 0; i < 40 && !mbox.Contains("Subject: Re: " + subject); i++)
            {
                Thread.Sleep(500);
                mbox = File.ReadAllText("/var/mail/mailtest");
            }
            Assert.Contains("Subject: Re: " + subject, mbox);
        }

        /// <summary>
        /// A forward, unlike a reply, takes the original's attachments into the compose window;
        /// they go out with the forwarded mail.
        /// </summary>
        [Fact]
        public void ForwardCarriesTheOriginalsAttachment()
        {
            LogIn();
            DataAccess store = NewStore();
            MailAccount account = NewAccount(store, false);
            string subject = "forward " + Guid.NewGuid().ToString("N");
            Email original = StoreMail(store, account, "inbox", subject, FiguresBody, Figures);

            string arrived = Sent(account, original, MailDetail.Actions.Forward, "Fwd: " + subject,
                md => Field<EmailAddressEdit3000>(md, "emailAddressEditTo").SetText(account.MailAddress));
            Assert.Contains("figures.txt", arrived);
        }

        /// <summary>
        /// In a new HTML mail, Paste pastes the clipboard's text and Insert picture the file chosen
        /// in its dialog; the picture goes out with the mail as an image its HTML shows.
        /// </summary>
        [Fact]
        public void PictureInsertedInANewHtmlMailArrivesAndPastePastes()
        {
            LogIn();
            MailAccount account = NewAccount(NewStore(), false);
            account.UseHtml = true;
            string subject = "picture " + Guid.NewGuid().ToString("N");
            string picture = Path.Combine(Path.GetTempPath(), "picture-" + Guid.NewGuid().ToString("N") + ".png");
            using (Bitmap image = new Bitmap(8, 8)) image.Save(picture, ImageFormat.Png);

            string arrived = Sent(new MailDetail(account, false), subject, md =>
            {
                Field<EmailAddressEdit3000>(md, "emailAddressEditTo").SetText(account.MailAddress);
                Field<TextEdit>(md, "textEditSubject").Text = subject;
                // The user goes into the text (a header field holds the items back from it).
                RichEditControl text = Field<RichEditControl>(md, "richEditControl1");
                text.Focus();
                Clipboard.SetText("pasted words");
                Field<BarItem>(md, "pasteItem1").PerformClick();
                Assert.Equal("pasted words", text.Text);
                ModuleItemTests.Answer(() =>
                {
                    // The form of the dialog (Mono's CommonDialog.DialogForm) knows its dialog.
                    OpenFileDialog dialog = Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.GetType().Name == "DialogForm")
                        .Select(f => Field<CommonDialog>(f, "owner")).OfType<OpenFileDialog>().FirstOrDefault();
                    if (dialog == null) return false;
                    ModuleItemTests.DialogPart<ComboBox>(dialog, "fileNameComboBox").Text = picture;
                    ModuleItemTests.DialogPart<Button>(dialog, "openSaveButton").PerformClick();
                    return true;
                }, Field<BarItem>(md, "insertPictureItem1").PerformClick);
            });
            Assert.Contains("Content-Type: image/png", arrived);
            Assert.Contains("<img src='cid:", arrived);
        }

        /// <summary>
        /// The language chosen on the compose window's Spelling page (English beside a German one, as
        /// a second dictionary folder adds it) is the one the next compose window starts with, and
        /// opening the window logs no error of the language box.
        /// </summary>
        [Fact]
        public void ComposeWindowKeepsTheChosenLanguage()
        {
            LogIn();
            MailAccount account = NewAccount(NewStore(), false);
            SpellCulture german = new SpellCulture { DirectoryName = "de_DE", Culture = new System.Globalization.CultureInfo("de-DE") };
            SpellDictionaries.Instance.spellCultures.Add(german);
            try
            {
                SpellCulture english = SpellDictionaries.Instance.spellCultures.First(c => c.Culture != null && c.Culture.Name == "en-US");
                object shown = null;
                foreach (bool choose in new[] { true, false })
                    using (MailDetail md = new MailDetail(account, false))
                    {
                        md.Show();
                        Application.DoEvents();
                        BarEditItem language = Field<BarEditItem>(md, "bbi_Language");
                        if (choose) language.EditValue = english; else shown = language.EditValue;
                    }
                Assert.Same(english, shown);
                Assert.DoesNotContain("bbi_Language", File.ReadAllText(BLL.Trace.Tracer.Instance.LogFile));
            }
            finally
            {
                SpellDictionaries.Instance.spellCultures.Remove(german);
            }
        }

        /// <summary>
        /// The HTML that goes out keeps the links the text already holds; only a bare address
        /// becomes a link.
        /// </summary>
        [Fact]
        public void HtmlKeepsItsLinksAndLinksBareAddresses()
        {
            LogIn();
            MailAccount account = NewAccount(NewStore(), false);
            using (MailDetail md = new MailDetail(account, false))
            {
                string html = (string)typeof(MailDetail).GetMethod("createCidUris", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(md, new object[] { "<p><a href=\"http://example.org/a\">the page</a> or www.example.org</p>" });
                Assert.Equal("<p><a href=\"http://example.org/a\">the page</a> or <a href=\"http://www.example.org\">http://www.example.org</a></p>", html);
            }
        }

        /// <summary>
        /// Opens the original in the compose window for the action, lets fill complete the mail,
        /// sends it and returns it as it arrived in the mailbox under the subject.
        /// </summary>
        private static string Sent(MailAccount account, Email original, MailDetail.Actions action, string subject, Action<MailDetail> fill)
        {
            return Sent(new MailDetail(account, original, DataHandling.getFolderById(original.FolderId), action), subject, fill);
        }

        private static string Sent(MailDetail window, string subject, Action<MailDetail> fill)
        {
            MailSender sender = new MailSender();
            ManualResetEvent done = new ManualResetEvent(false);
            string error = null;
            sender.ErrorOccurred += (s, e) => error = e.Data;
            sender.SendingComplete += (s, e) => done.Set();
            using (MailDetail md = window)
            {
                md.SentMail += (s, e) => sender.Send();
                md.Show();
                Application.DoEvents();
                fill(md);
                Field<BarButtonItem>(md, "barButtonItemSend").PerformClick();
            }
            Assert.True(done.WaitOne(60000));
            Assert.Null(error);

            string mbox = "";
            for (int i = 0; i < 40 && !mbox.Contains("Subject: " + subject); i++)
            {
                Thread.Sleep(500);
                mbox = File.ReadAllText("/var/mail/mailtest");
            }
            string arrived = mbox.Substring(mbox.IndexOf("Subject: " + subject));
            int next = arrived.IndexOf("\nFrom ");
            return next > 0 ? arrived.Substring(0, next) : arrived;
        }
    }
}
