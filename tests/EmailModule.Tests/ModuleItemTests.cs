using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using BLL.Config;
using DevExpress.XtraBars;
using DevExpress.XtraGrid.Views.Grid;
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
    /// The module's items as a user reaches them after a start: mail merge and its address lists,
    /// deleting an account, Receive all, Save as .eml/HTML, attachments and contacts from every
    /// view and read window, the rows of the list view.
    /// </summary>
    public class ModuleItemTests
    {
        [DllImport("libc")]
        private static extern int umask(int mask);

        /// <summary>
        /// With an account stored, the first load of the module offers New merged mail, and the
        /// compose window it opens (after its contact picker) offers the mail merge items.
        /// </summary>
        [Fact]
        public void NewMergedMailOpensComposeWindowWithItsMergeItems()
        {
            LogIn();
            DataAccess store = NewStore();
            NewAccount(store, false);
            bool[] mergeItems = null;
            using (ModuleEmail module = LoadModule())
            {
                BarButtonItem merged = Field<BarButtonItem>(module, "bbi_newMergedMail");
                Assert.True(merged.Enabled);
                Answer(() =>
                {
                    ContactPicker picker = Shown<ContactPicker>();
                    MailDetail md = Shown<MailDetail>();
                    if (picker != null)
                        picker.DialogResult = DialogResult.Cancel;
                    else if (md != null)
                    {
                        mergeItems = new[] { "bbi_new_list", "barButtonEditList", "barButtonInsert", "barButtonPreview" }
                            .Select(n => Field<BarItem>(md, n).Enabled).ToArray();
                        md.Close();
                        return true;
                    }
                    return false;
                }, merged.PerformClick);
            }
            Assert.Equal(new[] { true, true, true, true }, mergeItems);
        }

        /// <summary>
        /// An address list put into To (as the contact picker does) is found again by its name, so
        /// the serial mail reaches its contacts.
        /// </summary>
        [Fact]
        public void AddressListPutIntoToResolves()
        {
            NewStore();
            string name = "team " + Guid.NewGuid().ToString("N");
            Directory.CreateDirectory(EmailApp.Instance.ConfigAdrList);
            Utility.serializeIt(new EmailAddressList { Id = 1, Name = name }, Path.Combine(EmailApp.Instance.ConfigAdrList, "1.pal"));
            using (EmailAddressEdit3000 to = new EmailAddressEdit3000())
            {
                to.AddContactList(name);
                Assert.True(to.ContainsList);
                Assert.Equal(name, to.AddressList?.Name);
            }
        }

        /// <summary>
        /// Deleting an account that has mail and a rule (Manage accounts, Delete, Yes) removes the
        /// account, its mail and its folder.
        /// </summary>
        [Fact]
        public void AccountWithMailIsDeleted()
        {
            DataAccess store = NewStore();
            MailAccount account = NewAccount(store, false);
            Email mail = StoreMail(store, account, "inbox", "kept " + Guid.NewGuid().ToString("N"), "hello");
            MailRule rule = new MailRule { AccountId = account.AccountId, Name = "r", Description = "r", IsActive = true, Match = MailRule.Matching.All,
                Conditions = new System.Collections.Generic.List<MailRuleCondition>(), Actions = new System.Collections.Generic.List<MailRuleAction>() };
            rule.Conditions.Add(new MailRuleCondition { Field = MailRuleCondition.Fields.Subject, Operator = MailRuleCondition.Operators.Contains, Value = "x" });
            rule.Actions.Add(new MailRuleAction { Action = MailRuleAction.Actions.MarkRead });
            rule.Create(store);
            using (AccountList list = new AccountList(false))
            {
                list.Show();
                Field<ListBox>(list, "listAccounts").SelectedItem = EmailApp.Instance.AccountList.Single(a => a.AccountId == account.AccountId);
                Answer(() =>
                {
                    Form question = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.Modal);
                    Button yes = question == null ? null : question.Controls.OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == "Yes");
                    if (yes != null)
                        yes.PerformClick();
                    return yes != null;
                }, list.Controls.OfType<Button>().Single(b => b.Text == "Delete").PerformClick);
            }
            Assert.DoesNotContain(DataHandling.getAccountList(), a => a.AccountId == account.AccountId);
            Assert.Null(FindMail(store, store.GetIdOfStaticFolder("inbox"), mail.Subject));
            Assert.False(Directory.Exists(Path.Combine(EmailApp.Instance.MailDataRoot, account.MailAddress)));
        }

        /// <summary>After a start with a stored account, "Receive all accounts" brings its new mail.</summary>
        [Fact]
        public void ReceiveAllBringsNewMail()
        {
            LogIn();
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", NewDir("mailhome"));
            umask(0);
            try
            {
                Start();
                NewAccount(EmailApp.Instance.DataAccess, false);
                Start();
                using (ModuleEmail module = LoadModule())
                {
                    string subject = PutIntoMailbox("mreceiveall");
                    Field<BarButtonItem>(module, "bbi_receiveall").PerformClick();
                    DataAccess store = EmailApp.Instance.DataAccess;
                    Assert.NotNull(WaitForMail(store, store.GetIdOfStaticFolder("inbox"), subject));
                }
            }
            finally
            {
                StopNetworking();
            }
        }

        /// <summary>Save as .eml and Save as HTML of the list view write the focused mail where the dialog says.</summary>
        [Fact]
        public void SaveAsEmlAndHtmlWriteTheFiles()
        {
            LogIn();
            DataAccess store = NewStore();
            MailAccount account = NewAccount(store, false);
            string subject = "saved " + Guid.NewGuid().ToString("N");
            StoreMail(store, account, "inbox", subject, "the minutes");
            string dir = NewDir("saved");
            using (ModuleEmail module = LoadModule())
            {
                SaveFileDialog dialog = Field<SaveFileDialog>(Field<IpadView>(module, "ipadView"), "sfdSaveMail");
                foreach (string file in new[] { "mail.eml", "mail.html" })
                {
                    Answer(() =>
                    {
                        // The dialog's own form, name box and Save button (Mono's FileDialog).
                        if (!DialogPart<Form>(dialog, "form").Visible)
                            return false;
                        DialogPart<ComboBox>(dialog, "fileNameComboBox").Text = Path.Combine(dir, file);
                        DialogPart<Button>(dialog, "openSaveButton").PerformClick();
                        return true;
                    }, Field<BarButtonItem>(module, file.EndsWith("eml") ? "bbi_save_eml" : "bbi_save_html").PerformClick);
                }
            }
            Assert.Contains("Subject: " + subject, File.ReadAllText(Path.Combine(dir, "mail.eml")));
            Assert.Contains("the minutes", File.ReadAllText(Path.Combine(dir, "mail.html")));
        }

        /// <summary>Save as HTML of an HTML mail keeps its markup but not the event-handler attributes of its tags.</summary>
        [Fact]
        public void SaveAsHtmlKeepsTheMarkupWithoutEventHandlers()
        {
            LogIn();
            DataAccess store = NewStore();
            StoreMail(store, NewAccount(store, false), "inbox", "newsletter", "<html><body onload=\"init()\"><p>the <b>minutes</b></p></body></html>", "text/html");
            string file = Path.Combine(NewDir("saved"), "mail.html");
            using (ModuleEmail module = LoadModule())
            {
                SaveFileDialog dialog = Field<SaveFileDialog>(Field<IpadView>(module, "ipadView"), "sfdSaveMail");
                Answer(() =>
                {
                    if (!DialogPart<Form>(dialog, "form").Visible)
                        return false;
                    DialogPart<ComboBox>(dialog, "fileNameComboBox").Text = file;
                    DialogPart<Button>(dialog, "openSaveButton").PerformClick();
                    return true;
                }, Field<BarButtonItem>(module, "bbi_save_html").PerformClick);
            }
            string saved = File.ReadAllText(file);
            Assert.Contains("<body><p>the <b>minutes</b></p></body>", saved);
            Assert.DoesNotContain("onload", saved);
        }

        /// <summary>
        /// After a switch to the tree view, a mail's read window hands its attachment and its
        /// sender's "Create contact" to the handlers subscribed to the module, as the main window
        /// subscribes them.
        /// </summary>
        [Fact]
        public void ReadWindowAfterViewSwitchReachesModuleHandlers()
        {
            LogIn();
            DataAccess store = NewStore();
            MailAccount account = NewAccount(store, false);
            Email mail = StoreMail(store, account, "inbox", "figures " + Guid.NewGuid().ToString("N"), FiguresBody, Figures);
            string opened = null, contact = null;
            using (ModuleEmail module = LoadModule())
            {
                module.OpenAttachment += (s, e) => opened = e.Data;
                module.CreateContact += (s, e) => contact = e.Data;
                Field<BarCheckItem>(module, "bci_viewTree").PerformClick();
                try
                {
                    Assert.NotNull(Field<EmailDB.Views.TreeView>(module, "treeView"));
                    module.OpenMail(mail.EmailId);
                    using (MailDetailReadOnly window = Application.OpenForms.OfType<MailDetailReadOnly>().Single())
                    {
                        MailView shown = Field<MailView>(window, "mailView1");
                        ListView attachments = Field<ListView>(shown, "listAttachments");
                        attachments.Items[0].Selected = true;
                        typeof(Control).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(attachments, new object[] { EventArgs.Empty });
                        Field<TextBox>(shown, "txtBody").ContextMenuStrip.Items[0].PerformClick();
                    }
                }
                finally
                {
                    // The view is a setting of the user: the other tests start in the list view.
                    Field<BarCheckItem>(module, "bci_viewList").PerformClick();
                }
            }
            Assert.Equal("figures.txt", Path.GetFileName(opened));
            Assert.Equal(account.MailAddress, contact);
        }

        /// <summary>
        /// The list view's rows are painted by its own custom-draw handlers: the stored mail's row
        /// shows text (dark pixels) where the grid alone would leave it blank.
        /// </summary>
        [Fact]
        public void ListViewRowsShowTheirMail()
        {
            LogIn();
            DataAccess store = NewStore();
            MailAccount account = NewAccount(store, false);
            StoreMail(store, account, "inbox", "drawn " + Guid.NewGuid().ToString("N"), "a preview of the text");
            using (Form form = new Form { ClientSize = new Size(900, 600) })
            using (ModuleEmail module = LoadModule())
            {
                module.Dock = DockStyle.Fill;
                form.Controls.Add(module);
                form.Show();
                Application.DoEvents();
                GridView view = (GridView)typeof(IpadView).GetProperty("CurrentGridView", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance)
                    .GetValue(Field<IpadView>(module, "ipadView"));
                Assert.Equal(1, view.RowCount);
                Rectangle row = view.GridControl.GetRowDisplayRectangle(0, false);
                using (Bitmap shot = new Bitmap(view.GridControl.Width, view.GridControl.Height))
                {
                    view.GridControl.DrawToBitmap(shot, new Rectangle(Point.Empty, shot.Size));
                    int dark = 0;
                    for (int x = row.Left + 4; x < Math.Min(row.Right, shot.Width) - 4; x++)
                        for (int y = row.Top + 2; y < row.Bottom - 2; y++)
                        {
                            Color c = shot.GetPixel(x, y);
                            if (c.R < 80 && c.G < 80 && c.B < 80) dark++;
                        }
                    Assert.True(dark > 50, "dark pixels in the row: " + dark);
                }
            }
        }

        /// <summary>
        /// After an account is added (the accounts list reloads the view, as after the wizard), the
        /// list view shows its account's mail in one group container that fills the navigation bar,
        /// also after the window grows.
        /// </summary>
        [Fact]
        public void ListViewShowsTheMailUnderItsAccountAfterAnAccountIsAdded()
        {
            LogIn();
            DataAccess store = NewStore();
            using (Form form = new Form { ClientSize = new Size(900, 600) })
            using (ModuleEmail module = LoadModule())
            {
                module.Dock = DockStyle.Fill;
                form.Controls.Add(module);
                form.Show();
                MailAccount account = NewAccount(store, false);
                StoreMail(store, account, "inbox", "listed " + Guid.NewGuid().ToString("N"), "x");
                IpadView view = Field<IpadView>(module, "ipadView");
                view.LoadData();
                form.ClientSize = new Size(900, 700);
                Application.DoEvents();
                DevExpress.XtraNavBar.NavBarControl bar = Field<DevExpress.XtraNavBar.NavBarControl>(view, "navBarAccounts");
                Control shown = bar.Controls.OfType<DevExpress.XtraNavBar.NavBarGroupControlContainer>().Single(c => c.Visible);
                Assert.Same(bar.ActiveGroup.ControlContainer, shown);
                Assert.Equal(bar.Height - 2 * 24, shown.Height);
                Assert.Equal(1, ((DevExpress.XtraGrid.GridControl)shown.Controls[0]).MainView.RowCount);
            }
        }

        /// <summary>Del after a click on a mail of the list view moves that mail to the trash.</summary>
        [Fact]
        public void DelDeletesTheClickedMail()
        {
            LogIn();
            DataAccess store = NewStore();
            MailAccount account = NewAccount(store, false);
            Email mail = StoreMail(store, account, "inbox", "deleted " + Guid.NewGuid().ToString("N"), "x");
            using (Form form = new Form { ClientSize = new Size(900, 600) })
            using (ModuleEmail module = LoadModule())
            {
                module.Dock = DockStyle.Fill;
                form.Controls.Add(module);
                form.Show();
                Application.DoEvents();
                GridView view = (GridView)typeof(IpadView).GetProperty("CurrentGridView", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Field<IpadView>(module, "ipadView"));
                Rectangle row = view.GridControl.GetRowDisplayRectangle(0, false);
                // A left click as the window system sends it: button down and up over the row.
                foreach (int message in new[] { 0x201, 0x202 })
                {
                    Message m = Message.Create(view.GridControl.Handle, message, (IntPtr)(message == 0x201 ? 1 : 0), (IntPtr)(((row.Top + 5) << 16) | (row.Left + 20)));
                    typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view.GridControl, new object[] { m });
                }
                Control focused = form.ActiveControl;
                while (focused is ContainerControl && ((ContainerControl)focused).ActiveControl != null)
                    focused = ((ContainerControl)focused).ActiveControl;
                Assert.Same(view.GridControl, focused);
                typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(focused, new object[] { new KeyEventArgs(Keys.Delete) });
            }
            Assert.Equal(DataHandling.getTrashIdOfAccount(account), DataHandling.getEmailById(mail.EmailId).FolderId);
        }

        /// <summary>
        /// The compose window's contact picker lists a contact with an address that was made after
        /// the module first read its contacts.
        /// </summary>
        [Fact]
        public void ContactPickerListsContactsMadeLater()
        {
            LogIn();
            NewStore();
            // A default contacts folder, as the first run makes it before alice logs in.
            BLL.Folder folder = BLL.ObjectFactory.CreateFolder(BLL.FolderTypes.ContactFolder, "Contacts", null);
            folder.IsDefaultFolder = true;
            BLL.App.Instance.AddFolder(folder).Wait();
            BLL.App.Instance.LoadFolderAccessMatrix();
            Assert.Empty(EmailApp.Instance.EmailContacts);
            BLL.FolderContactItem contact = BLL.ObjectFactory.CreateFolderContactItem();
            contact.Firstname = "Carla";
            contact.Lastname = "Cook";
            contact.Email1Address = "carla@example.org";
            BLL.App.Instance.AddContact(contact).Wait();
            BLL.App.Instance.AddContactToFolder(contact, (BLL.ContactFolder)folder).Wait();
            using (ContactPicker picker = new ContactPicker(null, false, false))
                Assert.Contains(Field<CheckedListBox>(picker, "listContacts").Items.Cast<EmailContact>(), c => c.Address == "carla@example.org");
        }

        /// <summary>
        /// In the Folder view, a word typed into the search box as it starts (no field ticked) lists
        /// the mail whose subject holds it, in a row below the search options.
        /// </summary>
        [Fact]
        public void SearchInTheFolderViewListsTheHitBelowItsOptions()
        {
            LogIn();
            DataAccess store = NewStore();
            MailAccount account = NewAccount(store, false);
            StoreMail(store, account, "inbox", "quarterly invoice", "x");
            StoreMail(store, account, "inbox", "team lunch", "x");
            InFolderView((module, view) =>
            {
                Field<DevExpress.XtraEditors.ButtonEdit>(view, "buttonEditSearch").Text = "invoice";
                Call(view, "timerSearch_Tick", view, EventArgs.Empty);
                Application.DoEvents();
                GridView grid = FolderList(view);
                Assert.Equal(1, grid.RowCount);
                Control options = Field<Control>(view, "popupControlSearchoptions");
                Assert.True(options.Visible);
                Assert.True(options.Bottom <= grid.GridControl.Top + grid.GridControl.GetRowDisplayRectangle(0, false).Top);
            });
        }

        /// <summary>
        /// In the list view, where a new user starts, a word typed into the search box as it
        /// starts lists the mail whose subject holds it, in a row the search options leave free.
        /// </summary>
        [Fact]
        public void SearchInTheListViewListsTheHitVisibly()
        {
            LogIn();
            DataAccess store = NewStore();
            MailAccount account = NewAccount(store, false);
            StoreMail(store, account, "inbox", "quarterly budget", "x");
            StoreMail(store, account, "inbox", "team lunch", "x");
            using (Form form = new Form { ClientSize = new Size(900, 600) })
            using (ModuleEmail module = LoadModule())
            {
                module.Dock = DockStyle.Fill;
                form.Controls.Add(module);
                form.Show();
                IpadView view = Field<IpadView>(module, "ipadView");
                ToolStrip bar = Field<Control>(view, "barDockControlTop").Controls.OfType<ToolStrip>().Single();
                DevExpress.XtraEditors.ButtonEdit search = bar.Items.OfType<ToolStripControlHost>().Select(h => h.Control)
                    .SelectMany(c => c.Controls.Cast<Control>().Concat(new[] { c })).OfType<DevExpress.XtraEditors.ButtonEdit>().Single();
                search.Text += "budget";
                Call(view, "timerEmail_Tick", view, EventArgs.Empty);
                Application.DoEvents();
                GridView grid = (GridView)typeof(IpadView).GetProperty("CurrentGridView", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
                Assert.Equal(1, grid.RowCount);
                Rectangle row = grid.GridControl.RectangleToScreen(grid.GridControl.GetRowDisplayRectangle(0, false));
                Control options = Field<Control>(view, "popupControlSearchoptions");
                Assert.False(options.Visible && options.RectangleToScreen(options.ClientRectangle).IntersectsWith(row));
            }
        }

        /// <summary>
        /// The Folder view after a restart: the folder tree's state read back from the settings
        /// (its tree is not saved) serves the tree that loads it, so the view loads its folders
        /// and offers New merged mail.
        /// </summary>
        [Fact]
        public void FolderViewLoadsWithItsStateReadBackFromTheSettings()
        {
            LogIn();
            DataAccess store = NewStore();
            NewAccount(store, false);
            UserLocalConfig config = BLL.App.Instance.GetUserLocalConfig();
            config.EmailSelectedView = EmailModuleView.TREE;
            config.MailFolderState = new EmailTreeListViewState(null);
            using (ModuleEmail module = LoadModule())
            {
                Assert.True(Field<BarButtonItem>(module, "bbi_newMergedMail").Enabled);
                Assert.NotEmpty(Field<DevExpress.XtraTreeList.TreeList>(Field<EmailDB.Views.TreeView>(module, "treeView"), "treeListFolders").Nodes.Cast<object>());
            }
            config.EmailSelectedView = EmailModuleView.IPAD;
        }

        /// <summary>
        /// In the Folder view a new mail arriving at the top of the focused folder leaves the
        /// focus on the mail that had it.
        /// </summary>
        [Fact]
        public void NewMailLeavesTheFocusOnItsMailInTheFolderView()
        {
            LogIn();
            DataAccess store = NewStore();
            MailAccount account = NewAccount(store, false);
            Email focused = StoreMail(store, account, "inbox", "focused", "x");
            InFolderView((module, view) =>
            {
                GridView grid = FolderList(view);
                grid.FocusedRowHandle = 0;
                Assert.Equal(focused.EmailId, (int)((System.Data.DataRowView)grid.GetFocusedRow())["EMAILID"]);
                System.Threading.Thread.Sleep(1100);
                Email arrived = StoreMail(store, account, "inbox", "arrived", "x");
                Networking.Networking.Instance.FireNewMailLoaded(account, arrived);
                Application.DoEvents();
                Assert.Equal(2, grid.RowCount);
                Assert.Equal(focused.EmailId, (int)((System.Data.DataRowView)grid.GetFocusedRow())["EMAILID"]);
            });
        }

        /// <summary>
        /// Select view, Folder view while the Folder view is shown leaves it loaded: a mail fetched
        /// afterwards shows in the open inbox.
        /// </summary>
        [Fact]
        public void ChoosingTheShownFolderViewAgainKeepsShowingNewMail()
        {
            LogIn();
            DataAccess store = NewStore();
            MailAccount account = NewAccount(store, false);
            StoreMail(store, account, "inbox", "first", "x");
            InFolderView((module, view) =>
            {
                Field<BarCheckItem>(module, "bci_viewTree").PerformClick();
                System.Threading.Thread.Sleep(1100);
                Networking.Networking.Instance.FireNewMailLoaded(account, StoreMail(store, account, "inbox", "arrived", "x"));
                Application.DoEvents();
                Assert.Equal(2, FolderList(view).RowCount);
            });
        }

        /// <summary>
        /// In the Folder view's list an unread mail's row is drawn bold: its subject has more dark
        /// pixels than the same subject of a read mail (a third mail holds the focus).
        /// </summary>
        [Fact]
        public void UnreadMailIsBoldInTheFolderView()
        {
            LogIn();
            DataAccess store = NewStore();
            MailAccount account = NewAccount(store, false);
            Email[] mails = Enumerable.Range(0, 3).Select(i => StoreMail(store, account, "inbox", "Quarterly figures", "x")).ToArray();
            MailCentral.Instance.SetReadStatus(mails[1], true);
            InFolderView((module, view) =>
            {
                GridView grid = FolderList(view);
                Func<Email, int> handle = m => Enumerable.Range(0, grid.RowCount).Single(h => (int)((System.Data.DataRowView)grid.GetRow(h))["EMAILID"] == m.EmailId);
                grid.FocusedRowHandle = handle(mails[0]);
                int subject = grid.GridControl.Columns.Cast<DataGridViewColumn>().Single(c => (c.Tag as DevExpress.XtraGrid.Columns.GridColumn)?.FieldName == "SUBJECT").Index;
                using (Bitmap shot = new Bitmap(grid.GridControl.Width, grid.GridControl.Height))
                {
                    grid.GridControl.DrawToBitmap(shot, new Rectangle(Point.Empty, shot.Size));
                    Func<Email, int> dark = m =>
                    {
                        Rectangle cell = grid.GridControl.GetCellDisplayRectangle(subject, handle(m), false);
                        int n = 0;
                        for (int x = cell.Left; x < cell.Right; x++)
                            for (int y = cell.Top; y < cell.Bottom; y++)
                                if (shot.GetPixel(x, y).GetBrightness() < 0.3) n++;
                        return n;
                    };
                    Assert.True(dark(mails[1]) > dark(mails[2]) * 5 / 4, "dark pixels, unread " + dark(mails[1]) + ", read " + dark(mails[2]));
                }
            });
        }

        /// <summary>
        /// Rules, Edit: a stored rule (subject contains, move to a folder) opens with its values
        /// and OK saves it unchanged.
        /// </summary>
        [Fact]
        public void StoredRuleOpensInEditAndSavesUnchanged()
        {
            DataAccess store = NewStore();
            MailAccount account = NewAccount(store, false);
            int targetId = new MailFolder { FolderName = "invoices", DisplayName = "invoices", IsImap = false, AccountID = -1,
                ParentFolderID = store.GetIdOfStaticFolder("inbox"), IsIncoming = true }.Create(store, true);
            MailRule rule = new MailRule { AccountId = account.AccountId, Name = "invoices", Description = "invoices", IsActive = true,
                Match = MailRule.Matching.All, Conditions = new System.Collections.Generic.List<MailRuleCondition>(), Actions = new System.Collections.Generic.List<MailRuleAction>() };
            rule.Conditions.Add(new MailRuleCondition { Field = MailRuleCondition.Fields.Subject, Operator = MailRuleCondition.Operators.Contains, Value = "invoice" });
            rule.Actions.Add(new MailRuleAction { Action = MailRuleAction.Actions.Move, Value = targetId });
            rule.Create(store);
            using (Rules.Rules rules = new Rules.Rules())
            {
                rules.Show();
                // The list shows the rule's active mark and name, and Close and Cancel stand in the dialog.
                GridView list = Field<GridView>(rules, "gridViewRules");
                Assert.Equal(new[] { "Active", "Name" }, list.VisibleColumns.Select(c => c.Caption));
                Assert.Equal("invoices", list.GetRowCellDisplayText(0, "Name"));
                foreach (string button in new[] { "btClose", "btCancel" })
                    Assert.True(rules.ClientRectangle.Contains(Field<Control>(rules, button).Bounds), button);
                Answer(() =>
                {
                    Rules.RuleCreator creator = Shown<Rules.RuleCreator>();
                    if (creator == null) return false;
                    Field<DevExpress.XtraEditors.SimpleButton>(creator, "btOK").PerformClick();
                    return true;
                }, () => Call(rules, "btEdit_Click", rules, EventArgs.Empty));
            }
            MailRule saved = DataHandling.getRulesOfAccount(account.AccountId).Single();
            MailRuleCondition condition = saved.Conditions.Single();
            Assert.Equal(new object[] { MailRuleCondition.Fields.Subject, MailRuleCondition.Operators.Contains, "invoice" }, new[] { condition.Field, condition.Operator, condition.Value });
            Assert.Equal(MailRuleAction.Actions.Move, saved.Actions.Single().Action);
            Assert.Equal(targetId.ToString(), saved.Actions.Single().Value);
        }

        /// <summary>
        /// A press on the arrow of "Select view", which a narrow window puts on the ribbon's second
        /// row, opens its menu with the current view checked; Folder view there switches to it.
        /// </summary>
        [Fact]
        public void SelectViewOpensOnItsArrowWithTheCurrentViewChecked()
        {
            LogIn();
            NewAccount(NewStore(), false);
            using (Form form = new Form { ClientSize = new Size(700, 500) })
            using (ModuleEmail module = LoadModule())
            {
                DevExpress.XtraBars.Ribbon.RibbonControl ribbon = Field<DevExpress.XtraBars.Ribbon.RibbonPage>(module, "ribbonPage").Ribbon;
                form.Controls.Add(ribbon);
                form.Show();
                Application.DoEvents();
                ToolStrip strip = (ToolStrip)((TabControl)ribbon.Controls[0]).SelectedTab.Controls[0];
                ToolStripSplitButton selectView = strip.Items.OfType<ToolStripSplitButton>().Single(i => i.Text == Field<BarButtonItem>(module, "bbi_viewMode").Caption);
                Assert.True(selectView.Bounds.Top >= strip.Items[0].Bounds.Bottom);
                MouseEventArgs press = new MouseEventArgs(MouseButtons.Left, 1, selectView.Bounds.Right - 4, selectView.Bounds.Top + selectView.Height / 2, 0);
                foreach (string step in new[] { "OnMouseMove", "OnMouseDown", "OnMouseUp" })
                    typeof(ToolStrip).GetMethod(step, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(strip, new object[] { press });
                Assert.True(selectView.DropDown.Visible);
                Assert.True(Field<BarCheckItem>(module, "bci_viewList").Checked);
                try
                {
                    selectView.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == Field<BarCheckItem>(module, "bci_viewTree").Caption).PerformClick();
                    Assert.NotNull(Field<EmailDB.Views.TreeView>(module, "treeView"));
                }
                finally
                {
                    BLL.App.Instance.GetUserLocalConfig().EmailSelectedView = EmailModuleView.IPAD;
                }
            }
        }

        /// <summary>In the Folder view a mail marked as read leaves the folder tree's nodes expanded.</summary>
        [Fact]
        public void FolderTreeKeepsItsExpandedNodesWhenAMailIsRead()
        {
            LogIn();
            DataAccess store = NewStore();
            Email mail = StoreMail(store, NewAccount(store, false), "inbox", "read", "x");
            using (Form form = new Form { ClientSize = new Size(900, 600) })
            using (ModuleEmail module = LoadModule())
            {
                module.Dock = DockStyle.Fill;
                form.Controls.Add(module);
                form.Show();
                Field<BarCheckItem>(module, "bci_viewTree").PerformClick();
                try
                {
                    DevExpress.XtraTreeList.TreeList tree = Field<DevExpress.XtraTreeList.TreeList>(Field<EmailDB.Views.TreeView>(module, "treeView"), "treeListFolders");
                    module.MarkAsRead(mail.EmailId);
                    Assert.All(tree.Nodes.Where(n => n.HasChildren), n => Assert.True(n.Expanded, n.Text));
                }
                finally
                {
                    Field<BarCheckItem>(module, "bci_viewList").PerformClick();
                }
            }
        }

        /// <summary>Print as text of the list view previews the pages of the focused mail (here without a printer).</summary>
        [Fact]
        public void PrintAsTextPreviewShowsTheMail()
        {
            LogIn();
            DataAccess store = NewStore();
            StoreMail(store, NewAccount(store, false), "inbox", "printed", "the printed words");
            int dark = 0;
            using (ModuleEmail module = LoadModule())
                Answer(() =>
                {
                    Form preview = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.Modal);
                    if (preview == null) return false;
                    Control pages = (Control)preview.Controls.OfType<DevExpress.XtraPrinting.Control.PrintControl>().FirstOrDefault() ?? preview;
                    using (Bitmap shot = new Bitmap(pages.Width, pages.Height))
                    {
                        pages.DrawToBitmap(shot, new Rectangle(Point.Empty, shot.Size));
                        for (int x = 0; x < shot.Width; x++)
                            for (int y = 0; y < shot.Height; y++)
                                if (shot.GetPixel(x, y).GetBrightness() < 0.3) dark++;
                    }
                    preview.Close();
                    return true;
                }, Field<BarButtonItem>(Field<IpadView>(module, "ipadView"), "bbi_printAsText").PerformClick);
            Assert.True(dark > 50, "dark pixels in the preview: " + dark);
        }

        /// <summary>Move in the list view's context menu offers the folders and moves the mail into the one chosen.</summary>
        [Fact]
        public void MoveInTheMailsContextMenuMovesIt()
        {
            LogIn();
            DataAccess store = NewStore();
            string subject = "moved " + Guid.NewGuid().ToString("N");
            StoreMail(store, NewAccount(store, false), "inbox", subject, "x");
            int archive = store.GetIdOfStaticFolder("archive");
            using (ModuleEmail module = LoadModule())
            {
                IpadView view = Field<IpadView>(module, "ipadView");
                GridView grid = (GridView)typeof(IpadView).GetProperty("CurrentGridView", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(view);
                Call(view, "grv_RowClick", grid, new RowClickEventArgs(new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0), 0));
                ContextMenuStrip menu = Field<ContextMenuStrip>(Field<PopupMenu>(view, "popupMenuEmail"), "strip");
                ToolStripMenuItem move = menu.Items.OfType<ToolStripMenuItem>().Single(i => i.Text == Field<BarButtonItem>(view, "bbi_moveMails").Caption);
                move.ShowDropDown();
                move.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == DataHandling.getFolderById(archive).DisplayName).PerformClick();
                menu.Close();
            }
            Assert.NotNull(FindMail(store, archive, subject));
        }

        /// <summary>
        /// A mail to an address, asked for while all accounts are shown, is written from the
        /// default account in the list view and in the Styled view: the compose window takes its
        /// HTML setting.
        /// </summary>
        [Fact]
        public void MailToAnAddressInAllAccountsIsWrittenFromTheDefaultAccount()
        {
            LogIn();
            DataAccess store = NewStore();
            MailAccount account = NewAccount(store, false);
            account.UseHtml = true;
            account.IsDefault = true;
            account.NewSigId = account.RplSigId = account.FwdSigId = -1;
            account.Update(store);
            account.UpdateIsDefault(store);
            EmailApp.Instance.fillAccountList();
            UserLocalConfig config = BLL.App.Instance.GetUserLocalConfig();
            try
            {
                foreach (EmailModuleView shown in new[] { EmailModuleView.IPAD, EmailModuleView.STYLED_TREE })
                {
                    config.EmailSelectedView = shown;
                    using (ModuleEmail module = LoadModule())
                    {
                        // The list view starts on the account's group; the Styled view on all accounts.
                        if (shown == EmailModuleView.IPAD)
                        {
                            DevExpress.XtraNavBar.NavBarControl bar = Field<DevExpress.XtraNavBar.NavBarControl>(Field<IpadView>(module, "ipadView"), "navBarAccounts");
                            bar.ActiveGroup = bar.Groups.Cast<DevExpress.XtraNavBar.NavBarGroup>().Single(g => (int)g.Tag == Constants.AllAccountsId);
                        }
                        module.CreateMail("carla@example.org");
                        using (MailDetail md = Shown<MailDetail>())
                            Assert.True(Field<BarCheckItem>(md, "barCheckItemHtml").Checked, shown.ToString());
                    }
                }
            }
            finally
            {
                config.EmailSelectedView = EmailModuleView.IPAD;
            }
        }

        /// <summary>The module's start: the process-wide parts built anew, then the module's own instance.</summary>
        /// <summary>The module in a form, showing the Folder view (the setting goes back to the list view after the test).</summary>
        private static void InFolderView(Action<ModuleEmail, EmailDB.Views.TreeView> test)
        {
            UserLocalConfig config = BLL.App.Instance.GetUserLocalConfig();
            config.EmailSelectedView = EmailModuleView.TREE;
            using (Form form = new Form { ClientSize = new Size(900, 600) })
            using (ModuleEmail module = LoadModule())
            {
                module.Dock = DockStyle.Fill;
                form.Controls.Add(module);
                form.Show();
                Application.DoEvents();
                test(module, Field<EmailDB.Views.TreeView>(module, "treeView"));
            }
            config.EmailSelectedView = EmailModuleView.IPAD;
        }

        /// <summary>The Folder view's list of the open folder.</summary>
        private static GridView FolderList(EmailDB.Views.TreeView view)
        {
            return (GridView)typeof(EmailDB.Views.TreeView).GetProperty("CurrentGridView", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
        }

        private static void Start()
        {
            StopNetworking();
            typeof(PopPool).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            typeof(EmailApp).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            Assert.NotNull(EmailApp.Instance);
        }

        internal static T DialogPart<T>(FileDialog dialog, string name)
        {
            return (T)typeof(FileDialog).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);
        }

        private static T Shown<T>() where T : Form
        {
            return Application.OpenForms.OfType<T>().LastOrDefault(f => f.Visible);
        }

        /// <summary>
        /// Presses an item whose dialogs a timer answers: answer runs on each tick until it says it
        /// is done; the messages are pumped until then.
        /// </summary>
        internal static void Answer(Func<bool> answer, Action press)
        {
            bool done = false;
            using (Timer timer = new Timer { Interval = 200 })
            {
                timer.Tick += delegate
                {
                    if (!done && answer())
                        done = true;
                };
                timer.Start();
                press();
                for (int i = 0; i < 150 && !done; i++)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(100);
                }
            }
            Assert.True(done);
        }
    }
}
