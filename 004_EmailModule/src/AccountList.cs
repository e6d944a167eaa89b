/*
 * Lists the mail accounts in a dialog and lets the user add one through AccountWizard, edit one
 * through Konto or delete one with its stored data. Every change goes to the database first, then
 * EmailApp reloads its account list and fillList redraws the box from it. Only after that is
 * AccountListChanged or AccountDeleted raised, so a subscriber that reads
 * EmailApp.Instance.AccountList already sees the new state. The ListBox holds the MailAccount
 * objects from that shared list, so editing changes the shared object itself.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using EmailModule.EmailDB.BLL;
using BLL.Trace;

namespace EmailModule
{
    /// <summary>
    /// The account manager: lists the mail accounts and opens the wizard (new account), Konto
    /// (edit account) or deletes an account. Raises AccountListChanged after a new or changed
    /// account and AccountDeleted after a deletion.
    /// </summary>
    public class AccountList : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Raised only after a deletion whose database steps all ran without an exception.
        /// </summary>
        public event EventHandler AccountDeleted;
        /// <summary>
        /// Raised after a wizard run that changed the account count, and after every confirmed
        /// Konto edit.
        /// </summary>
        public event EventHandler AccountListChanged;

        /// <summary>
        /// When true, Load opens the wizard straight away; see AccountList_Load.
        /// </summary>
        private readonly bool showWizard;
        private ListBox listAccounts;

        public AccountList(bool showWizard)
        {
            this.showWizard = showWizard;
            Text = "Accounts";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(420, 260);

            listAccounts = new ListBox();
            listAccounts.SetBounds(12, 12, 300, 236);
            listAccounts.DoubleClick += (s, e) => editAccount();
            // The buttons stack in the right column 29 pixels apart (tops 12, 41, 70); Close sits
            // at the bottom at 225.
            Button btnNew = newButton("New...", 12);
            btnNew.Click += (s, e) => newAccount();
            Button btnEdit = newButton("Edit...", 41);
            btnEdit.Click += (s, e) => editAccount();
            Button btnDelete = newButton("Delete", 70);
            btnDelete.Click += (s, e) => deleteAccount();
            Button btnClose = newButton(Res.Strings.CLOSE, 225);
            // Close returns OK and is also the CancelButton, so Esc closes the dialog the same
            // way.
            btnClose.DialogResult = DialogResult.OK;
            Controls.Add(listAccounts);
            CancelButton = btnClose;

            Load += AccountList_Load;
        }

        private Button newButton(string text, int top)
        {
            Button button = new Button();
            button.Text = text;
            button.SetBounds(320, top, 88, 23);
            Controls.Add(button);
            return button;
        }

        /// <summary>
        /// The list is filled on Load, not in the constructor, so it shows the accounts as they are
        /// when the dialog opens.
        /// </summary>
        private void AccountList_Load(object sender, EventArgs e)
        {
            fillList();
            // BeginInvoke runs the wizard after Load has finished and the form is on screen, so
            // the wizard opens with the visible list as its owner.
            if (showWizard)
                BeginInvoke(new MethodInvoker(newAccount));
        }

        private void fillList()
        {
            listAccounts.Items.Clear();
            foreach (MailAccount account in EmailApp.Instance.AccountList)
                listAccounts.Items.Add(account);
        }

        private void newAccount()
        {
            // The wizard gives back no result that is read here, so a change is detected by
            // comparing the account count before and after; a cancelled wizard leaves the count
            // unchanged, and then nothing is refreshed or raised.
            int before = EmailApp.Instance.AccountList.Count;
            using (AccountWizard wizard = new AccountWizard())
                wizard.ShowDialog(this);
            // The wizard stores the account and reloads EmailApp's account list itself.
            if (EmailApp.Instance.AccountList.Count != before)
            {
                // Runs only when the count changed, before the list is redrawn and the event
                // raised.
                EmailApp.Instance.UpdateProgressList();
                fillList();
                if (AccountListChanged != null)
                    AccountListChanged(this, EventArgs.Empty);
            }
        }

        private void editAccount()
        {
            // SelectedItem is null when nothing is selected, for example after a double-click on
            // an empty list, and then nothing happens.
            MailAccount account = listAccounts.SelectedItem as MailAccount;
            if (account == null)
                return;

            using (Konto konto = new Konto())
            {
                konto.Account = account;
                // Set before ShowDialog, while Konto is filled from the account.
                konto.IsOpening = true;
                // Any result other than OK returns before a field is copied, so a cancelled edit
                // leaves the account untouched.
                if (konto.ShowDialog(this) != DialogResult.OK)
                    return;

                // Each field is copied from Konto's controls onto the shared MailAccount object;
                // nothing is stored until Update below.
                account.AccountName = konto.tbAccountName.Text;
                account.OwnerName = konto.tbOwnerName.Text;
                account.MailAddress = konto.tbAddress.Text;
                account.ColorValue = konto.coleAccountColor.Color.ToArgb();
                account.NewSigId = konto.getSigIdNew;
                account.RplSigId = konto.getSigIdReply;
                account.FwdSigId = konto.getSigIdFwd;
                account.InServer = konto.tbInboxServer.Text;
                // int.Parse needs digits in the port and interval boxes; the fields above are
                // already on the object when it runs.
                account.InPort = int.Parse(konto.tbInboxPort.Text);
                account.InUser = konto.tbInboxUser.Text;
                account.InPass = konto.tbInboxPass.Text;
                account.InAutoGet = konto.chkInboxGetAuto.Checked;
                account.InInterval = int.Parse(konto.tbInterval.Text);
                account.InSecure = konto.chkInboxSecure.Checked;
                // Only the branch for the account's protocol is copied; the other protocol's
                // fields keep their stored values.
                if (account.IsImap)
                {
                    // Konto shows the folder names with backslashes; they are stored with the
                    // server's delimiter.
                    account.ImapSaveDrafts = konto.chkImapSaveDraftsOnServer.Checked;
                    account.ImapSaveSent = konto.chkImapSaveSentOnServer.Checked;
                    // Example: "INBOX\Sent" with delimiter "." becomes "INBOX.Sent".
                    account.ImapDraftFolder = konto.tbImapDraftsFolder.Text.Replace("\\", account.ImapDelimiter);
                    account.ImapSentFolder = konto.tbImapSentFolder.Text.Replace("\\", account.ImapDelimiter);
                    account.ImapTrashFolder = konto.tbImapTrashFolder.Text.Replace("\\", account.ImapDelimiter);
                    account.ImapInboxFolder = konto.tbImapInboxFolder.Text.Replace("\\", account.ImapDelimiter);
                    account.ImapOffline = konto.chkImapOffline.Checked;
                }
                else
                {
                    account.PopLeaveOnServer = konto.chkLeaveOnServer.Checked;
                    account.RequestReadReceipt = konto.chkRequestReadReceipt.Checked;
                    account.RequestDeliveryReceipt = konto.chkRequestDeliveryReceipt.Checked;
                    account.RespondReadReceipt = konto.getTrackingResponse;
                }
                account.OutServer = konto.tbSmtpServer.Text;
                account.OutPort = int.Parse(konto.tbSmtpPort.Text);
                account.OutUser = konto.tbSmtpUser.Text;
                account.OutPass = konto.tbSmtpPass.Text;
                account.OutNeedsAuth = konto.chkSmtpNeedsAuth.Checked;
                account.OutSecure = konto.chkSmtpSecure.Checked;
                account.ReceiveOnStart = konto.chkReceiveOnStart.Checked;
                account.UseHtml = konto.chkUseHtml.Checked;

                // Writes the edited account to the database through EmailApp's DataAccess.
                account.Update(EmailApp.Instance.DataAccess);
                // Runs only when Konto reports that the server folders have to be set up again.
                if (konto.ImapRefreshRequired)
                    Utility.SetupImapFolders(account.AccountId);
            }

            // Reloads EmailApp's accounts from the database before the box is redrawn from them.
            EmailApp.Instance.fillAccountList();
            fillList();
            if (AccountListChanged != null)
                AccountListChanged(this, EventArgs.Empty);
        }

        private void deleteAccount()
        {
            MailAccount account = listAccounts.SelectedItem as MailAccount;
            if (account == null)
                return;
            // Only an explicit Yes goes on; No or closing the box leaves everything as it was.
            if (MessageBox.Show(this, "Delete the account " + account.AccountName + "?", "Delete",
                                MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            try
            {
                // The account row goes last: its mails, folders, rules and sync records refer to it.
                DataHandling.DeleteMails(account.AccountId);
                DataHandling.DeleteFolders(account.AccountId);
                DataHandling.DeleteLastImapSync(account.AccountId);
                DataHandling.DeleteDownloadList(account.AccountId);
                foreach (EmailModule.EmailDB.BLL.Rules.MailRule rule in DataHandling.getRulesOfAccount(account.AccountId))
                    DataHandling.DeleteRule(rule.RuleId);
                // The account's folder holds its mail files; a new account with the address makes it anew.
                string folder = System.IO.Path.Combine(EmailApp.Instance.MailDataRoot, account.MailAddress);
                // The mail folder is removed only after DeleteMailAccount reports success, and
                // only if it exists; the delete is recursive.
                if (DataHandling.DeleteMailAccount(account.AccountId) && System.IO.Directory.Exists(folder))
                    System.IO.Directory.Delete(folder, true);
                EmailApp.Instance.fillAccountList();
                fillList();
                if (AccountDeleted != null)
                    AccountDeleted(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                // An exception stops the remaining steps: the steps already done stay done, the
                // list is not redrawn, no event is raised, and the error is only traced.
                Tracer.Instance.WriteLine("EmailModule::AccountList::deleteAccount: " + ex, Tracer.MessageTypes.Error);
            }
        }
    }
}
