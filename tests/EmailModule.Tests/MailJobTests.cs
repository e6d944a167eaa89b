using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraSpellChecker;
using EmailModule.EmailDB;
using EmailModule.EmailDB.BLL;
using EmailModule.EmailDB.BLL.Rules;
using EmailModule.EmailDB.DAL;
using EmailModule.EmailDB.Views;
using EmailModule.Networking;
using Xunit;
using static EmailModule.Tests.MailServerTests;
using static EmailModule.Tests.MailTestSetup;

namespace EmailModule.Tests
{
    /// <summary>
    /// Jobs of the module as the running program reaches them: later POP3 checks with a rule, the
    /// folder dialog, the spelling check of the compose window.
    /// </summary>
    public class MailJobTests
    {
        /// <summary>
        /// A later POP3 check sees the mail that arrived after the first one, and a rule of the
        /// account (subject contains, move to a folder, as SimpleRuleCreator builds it) moves it
        /// into the rule's folder; the first mail, which does not match, stays in the inbox.
        /// </summary>
        [Fact]
        public void LaterPopCheckBringsNewMailThatItsRuleMoves()
        {
            DataAccess store = NewStore();
            string first = PutIntoMailbox("mlater first");
            MailAccount account = NewAccount(store, false);
            MailFolder target = new MailFolder { FolderName = "later", DisplayName = "later", IsImap = false, AccountID = -1,
                ParentFolderID = store.GetIdOfStaticFolder("inbox"), IsIncoming = true };
            int targetId = target.Create(store, true);
            MailRule rule = new MailRule { AccountId = account.AccountId, Name = "later", Description = "later", IsActive = true,
                Match = MailRule.Matching.All, Conditions = new List<MailRuleCondition>(), Actions = new List<MailRuleAction>() };
            rule.Conditions.Add(new MailRuleCondition { Field = MailRuleCondition.Fields.Subject, Operator = MailRuleCondition.Operators.Contains, Value = "invoice" });
            rule.Actions.Add(new MailRuleAction { Action = MailRuleAction.Actions.Move, Value = targetId });
            rule.Create(store);

            AccountLoader_POP loader = new AccountLoader_POP(account);
            loader.CheckManuallyNow = true;
            loader.StartTimer();
            try
            {
                Assert.NotNull(WaitForMail(store, store.GetIdOfStaticFolder("inbox"), first));
                string later = PutIntoMailbox("mlater invoice");
                loader.CheckFullServer();
                Assert.NotNull(WaitForMail(store, targetId, later));
                Assert.Null(FindMail(store, store.GetIdOfStaticFolder("inbox"), later));
            }
            finally
            {
                loader.ShutDown(true);
            }
        }

        /// <summary>
        /// New folder on the local inbox: the dialog shows the folder tree with the inbox proposed,
        /// and the name typed there becomes a folder under the inbox.
        /// </summary>
        [Fact]
        public void NewFolderDialogCreatesFolderUnderTheInbox()
        {
            DataAccess store = NewStore();
            MailAccount account = NewAccount(store, false);
            bool created = false;
            using (Timer timer = new Timer { Interval = 200 })
            {
                timer.Tick += delegate
                {
                    NewFolderView dialog = Application.OpenForms.OfType<NewFolderView>().FirstOrDefault(f => f.Visible);
                    if (dialog == null) return;
                    timer.Stop();
                    Field<TextEdit>(dialog, "teFolderName").Text = "invoices";
                    Field<SimpleButton>(dialog, "btOK").PerformClick();
                };
                timer.Start();
                created = CommonViewFunctions.CreateMailFolder(store.GetIdOfStaticFolder("inbox"), account);
            }
            Assert.True(created);
            MailFolder folder = DataHandling.getLocalPopFolder("inbox/invoices");
            Assert.NotNull(folder);
            Assert.Equal(store.GetIdOfStaticFolder("inbox"), folder.ParentFolderID);
        }

        /// <summary>
        /// The IMAP folder picker (the account wizard's Change...) shows its "New folder..." caption in full.
        /// </summary>
        [Fact]
        public void ImapFolderPickerShowsNewFolderWhole()
        {
            using (SelectImapFolderView picker = new SelectImapFolderView())
            {
                SimpleButton newFolder = Field<SimpleButton>(picker, "btNewFolder");
                // The caption's width with the button's border on either side.
                int needed = TextRenderer.MeasureText(newFolder.Text, newFolder.Font).Width + 8;
                Assert.True(needed <= newFolder.Width, needed + " px in " + newFolder.Width);
            }
        }

        /// <summary>
        /// With the en_US dictionary installed where SpellDictionaries looks (README, .ci/run), Check
        /// spelling in the compose window shows each misspelt word with the dictionary's suggestions;
        /// Change on the right one puts it into the text, and the check ends with its message.
        /// </summary>
        [Fact]
        public void CheckSpellingChangesTheMisspeltWords()
        {
            LogIn();
            DataAccess store = NewStore();
            MailAccount account = NewAccount(store, false);
            BLL.App.Instance.GetUserLocalConfig().SpellCheckCulture = "en-US";
            using (MailDetail md = new MailDetail(account, false))
            {
                md.Show();
                SpellChecker checker = Field<SpellChecker>(md, "derChecker");
                for (int i = 0; i < 100 && checker.Dictionaries.Count == 0; i++)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(100);
                }
                DevExpress.XtraRichEdit.RichEditControl text = Field<DevExpress.XtraRichEdit.RichEditControl>(md, "richEditControl1");
                text.Text = "Thiss is a tset";
                string told = null;
                ModuleItemTests.Answer(() =>
                {
                    Form shown = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.Modal);
                    if (shown == null) return false;
                    if (shown.GetType().Name == "SpellingForm")
                    {
                        ListBox suggestions = shown.Controls.OfType<ListBox>().Single();
                        suggestions.SelectedItem = suggestions.Items.Cast<string>().First(w => w == "This" || w == "test");
                        shown.Controls.OfType<Button>().Single(b => b.Text == "Change").PerformClick();
                        return false;
                    }
                    if (shown.GetType().Name != "MessageBoxForm") return false;
                    // Mono's message box form keeps its text in msgbox_text.
                    told = Field<string>(shown, "msgbox_text");
                    shown.Close();
                    return true;
                }, Field<DevExpress.XtraBars.BarItem>(md, "bbi_check").PerformClick);
                Assert.Equal("The spelling check is complete.", told);
                Assert.Equal("This is a test", text.Text);
            }
        }

        /// <summary>
        /// A rule on the sender with "is not" or "contains not" leaves the mails of that sender
        /// (shown with a name, as received mails are) and takes the mails of others.
        /// </summary>
        [Fact]
        public void RuleWithSenderIsNotLeavesThatSendersMail()
        {
            Email fromBob = new Email { From = new EmailAddressField(), Subject = "hello" };
            fromBob.From.Contacts.Add(new EmailContact("bob@example.org", "Bob Smith"));
            Email fromAnn = new Email { From = new EmailAddressField(), Subject = "hello" };
            fromAnn.From.Contacts.Add(new EmailContact("ann@example.org", "Ann Lee"));
            MailRule rule = new MailRule { Match = MailRule.Matching.All, Conditions = new List<MailRuleCondition>(), Actions = new List<MailRuleAction>() };
            rule.Conditions.Add(new MailRuleCondition { Field = MailRuleCondition.Fields.From, Operator = MailRuleCondition.Operators.IsNot, Value = "bob@example.org" });
            Assert.False(Rules.RulesHandling.checkRule(fromBob, rule));
            Assert.True(Rules.RulesHandling.checkRule(fromAnn, rule));

            rule.Conditions[0].Operator = MailRuleCondition.Operators.ContainsNot;
            rule.Conditions[0].Value = "bob";
            Assert.False(Rules.RulesHandling.checkRule(fromBob, rule));
            Assert.True(Rules.RulesHandling.checkRule(fromAnn, rule));

            // A stored mail's sender, as "apply the rule to the existing messages" reads it.
            Email storedFromBob = new Email { From = new EmailAddressField("Bob Smith <bob@example.org>"), Subject = "hello" };
            rule.Conditions[0].Operator = MailRuleCondition.Operators.IsNot;
            rule.Conditions[0].Value = "bob@example.org";
            Assert.False(Rules.RulesHandling.checkRule(storedFromBob, rule));
        }
    }
}
