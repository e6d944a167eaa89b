/*
 * Manages the mail rules of the account chosen in the combo box and can run one rule against that
 * account's inbox in the background. The combo drives everything: CurrentAccountId reads its
 * selection, RulesOfAccount loads that account's rules, and fillRulesGrid rebinds the grid after
 * every toolbar, grid or combo action, whether or not the action succeeded. Create, edit,
 * duplicate and delete go through the database layer. Creating or editing with the execute option
 * calls ExecuteRule, which pauses network downloads, disables the form and starts
 * backgroundWorker1. DoWork takes the IMAP or POP path, and RunWorkerCompleted raises
 * ruleExecuted, sends queued mail if a forward ran, restores the controls and resumes downloads.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Data;

using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

using Rebex.Mail;
using Rebex.Net;

namespace EmailModule.Rules
{
    using BLL = EmailModule.EmailDB.BLL;
    using Res = EmailModule.Res;

    public partial class Rules : XtraForm
    {
        #region EVENT

        public Rules()
        {
            InitializeComponent();
        }

        #region TOOLBAR EVENTS
        /// <summary>
        /// Every toolbar handler follows the same pattern: exceptions are only logged to the
        /// tracer, and the finally block rebinds the grid so it shows the database state even when
        /// the action failed partway.
        /// </summary>
        private void btNew_Click(object sender, EventArgs e)
        {
            try
            {
                CreateRule();
            }
            catch (Exception ex)
            {
                global::BLL.Trace.Tracer.Instance.WriteLine("EmailModule::Rules::NewRule_Click::EX: " + ex.ToString());
            }
            finally
            {
                // When CreateRule has just started a background execution, this refresh still
                // runs, and setButtonStatus then sees the busy worker and keeps the row buttons
                // disabled.
                fillRulesGrid();
            }
        }

        private void btEdit_Click(object sender, EventArgs e)
        {
            try
            {
                EditRule();
            }
            catch (Exception ex)
            {
                global::BLL.Trace.Tracer.Instance.WriteLine("EmailModule::Rules::EditRule_Click::EX: " + ex.ToString());
            }
            finally
            {
                fillRulesGrid();
            }
        }

        private void btDuplicate_Click(object sender, EventArgs e)
        {
            try
            {
                DuplicateRule();
            }
            catch (Exception ex)
            {
                global::BLL.Trace.Tracer.Instance.WriteLine("EmailModule::Rules::DuplicateRule_Click::EX: " + ex.ToString());
            }
            finally
            {
                fillRulesGrid();
            }
        }

        private void btDelete_Click(object sender, EventArgs e)
        {
            try
            {
                // Nothing is deleted unless the user confirms with OK; Cancel only leads to the
                // refresh below.
                if (DevExpress.XtraEditors.XtraMessageBox.Show(Res.Strings.ASK_DELETERULE, BLL.Constants.ProgramName, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    DeleteRule();
                }
            }
            catch (Exception ex)
            {
                global::BLL.Trace.Tracer.Instance.WriteLine("EmailModule::Rules::DeleteRule_Click::EX: " + ex.ToString());
            }
            finally
            {
                fillRulesGrid();
            }
        }
        #endregion

        /// <summary>
        /// The accounts must be loaded first, because fillRulesGrid reads CurrentAccountId from the
        /// combo's selected item.
        /// </summary>
        private void Rules_Load(object sender, EventArgs e)
        {
            try
            {
                fillAccounts();
                fillRulesGrid();
            }
            catch (Exception ex)
            {
                global::BLL.Trace.Tracer.Instance.WriteLine("EmailModule::Rules::Load::EX: " + ex.ToString());
            }
        }

        private void fillAccounts()
        {
            // Each row becomes a combo item carrying ACCOUNTID as its Id, which CurrentAccountId
            // later casts back to read.
            DataTable dtAccounts = EmailDB.BLL.DataHandling.getAccounts();
            ceAccounts.Properties.Items.Clear();
            foreach (DataRow row in dtAccounts.Rows)
            {
                ceAccounts.Properties.Items.Add(new EmailModule.EmailDB.BLL.ComboObjectCommonId(row, "ACCOUNTID", "ACCOUNTNAME"));
            }
            // Selects the first account so CurrentAccountId has a value; the rules grid always
            // starts on that account.
            ceAccounts.SelectedIndex = 0;
        }

        /// <summary>
        /// Loads the current account's rules from the database on every call, so the grid reflects
        /// stored data rather than edited in-memory objects.
        /// </summary>
        private void fillRulesGrid()
        {
            List<BLL.Rules.MailRule> allRules = RulesOfAccount;
            gridControlRules.DataSource = allRules;
            gridViewRules.RefreshData();

            // RuleCount reads the view's rows after the rebind, so an account with no rules
            // disables Edit, Duplicate and Delete, which all need a focused rule.
            if (RuleCount < 1)
                setButtonStatus(false);
            else
                setButtonStatus(true);
        }
        #endregion



        #region GRID-EVENTS
        /// <summary>
        /// Fires from the in-place check editor in the Active column. The new state is written to
        /// the database at once, and the rule does not wait for an edit dialog.
        /// </summary>
        private void repositoryItemCheckEdit1_CheckedChanged(object sender, EventArgs e)
        {
            int rowHandle = 0;

            try
            {
                // The focused row is remembered before the save, because fillRulesGrid replaces
                // the data source; the finally block puts focus back on the same row position.
                rowHandle = gridViewRules.FocusedRowHandle;
                BLL.Rules.MailRule selectedRule = SelectedRule;
                selectedRule.IsActive = ((sender as DevExpress.XtraEditors.CheckEdit).Checked);
                selectedRule.Update(EmailApp.Instance.DataAccess);
            }
            catch (Exception ex)
            {
                global::BLL.Trace.Tracer.Instance.WriteLine("EmailModule::Rules::IsActiveChanged::EX: " + ex.ToString());
            }
            finally
            {
                fillRulesGrid();
                gridViewRules.FocusedRowHandle = rowHandle;
            }
        }

        /// <summary>
        /// edit rule on double click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gridViewRules_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                EditRule();
            }
            catch (Exception ex)
            {
                global::BLL.Trace.Tracer.Instance.WriteLine("EmailModule::Rules::GridView_DblClick::EX: " + ex.ToString());
            }
            finally
            {
                fillRulesGrid();
            }
        }
        #endregion


        #region PROPERTIES

        /// <summary>
        /// Returns the rule bound to the focused grid row, or null when no row is focused or it
        /// holds no MailRule. Callers use the result directly, and an exception from a null ends in
        /// their handlers' log.
        /// </summary>
        private BLL.Rules.MailRule SelectedRule
        {
            get
            {
                try
                {
                    BLL.Rules.MailRule rule = gridViewRules.GetFocusedRow() as BLL.Rules.MailRule;
                    return rule;
                }
                catch { return null; }
            }
        }

        /// <summary>
        /// Throws a NullReferenceException when the combo has no selection, because the as-cast
        /// yields null before .Id is read; every caller sits inside a try block.
        /// </summary>
        private int CurrentAccountId
        {
            get
            {
                int currentAccountId = (ceAccounts.SelectedItem as BLL.ComboObjectCommonId).Id;
                return currentAccountId;
            }
        }

        /// <summary>
        /// Counts the rows the grid view shows, not a database count, so it is only meaningful
        /// right after the data source was set.
        /// </summary>
        private int RuleCount
        {
            get { return gridViewRules.RowCount; }
        }

        /// <summary>
        /// Each read runs a fresh database query for the selected account.
        /// </summary>
        private List<BLL.Rules.MailRule> RulesOfAccount
        {
            get { return BLL.DataHandling.getRulesOfAccount(CurrentAccountId); }
        }
        #endregion



        #region CRUD

        ///<summary>
        /// Creates a new Rule for the selected account
        /// </summary> 
        private void CreateRule()
        {
            // The account is fetched so the wizard can be set up for it; the new rule is stored
            // only when the dialog returns OK.
            var acc = EmailModule.EmailDB.BLL.DataHandling.getAccountById(CurrentAccountId);
            RuleCreator rc = new RuleCreator(acc);

            DialogResult dr = rc.ShowDialog();
            if (dr == DialogResult.OK)
            {
                BLL.Rules.MailRule rule = rc.CurrentRule;
                // Newly created rules are always active and bound to the account selected in the
                // combo, whatever the dialog set.
                rule.IsActive = true;
                rule.AccountId = CurrentAccountId;
                rule.Create(EmailApp.Instance.DataAccess);

                // Cloning runs after Create, so the source rule is stored first; an exception
                // while cloning leaves the source rule in place.
                if (rc.CreateForAllAccounts)
                    cloneRuleForAllAccounts(rule);

                // Only the source rule is executed, not its clones on other accounts.
                if (rc.ExecuteNow)
                    ExecuteRule(rule);
            }
        }

        /// <summary>
        /// Clone new rule for all accounts
        /// </summary> 
        private void cloneRuleForAllAccounts(BLL.Rules.MailRule rule)
        {
            // Copies the rule to every other account of the same kind, IMAP to IMAP or POP to POP,
            // taken from EmailApp's account list. The source account is skipped by id, so it does
            // not receive a second copy.
            var currentAccount = BLL.DataHandling.getAccountById(rule.AccountId);
            foreach(var account in EmailApp.Instance.AccountList)
            {
                // Example: with accounts 1 (IMAP, source), 2 (IMAP) and 3 (POP), only account 2
                // gets a copy.
                if (account.IsImap == currentAccount.IsImap && account.AccountId != rule.AccountId)
                {
                    BLL.Rules.MailRule newRule = new BLL.Rules.MailRule();
                    newRule.AccountId = account.AccountId;
                    newRule.Actions = rule.Actions;
                    newRule.IsActive = rule.IsActive;
                    newRule.Conditions = rule.Conditions;
                    newRule.Name = rule.Name;
                    newRule.Description = rule.Description;
                    newRule.Match = rule.Match;

                    newRule.Create(EmailApp.Instance.DataAccess);
                }
            }
        }

        /// <summary>
        /// opens rule creation wizard for edit action
        /// </summary>
        private void EditRule()
        {
            // Edits are written back by difference: the action and condition ids of the rule as it
            // was are compared with those of the rule the wizard returns.
            BLL.Rules.MailRule oldRule = SelectedRule;

            // The previous ids are captured before the dialog opens, since the wizard receives
            // oldRule itself and the comparison needs the ids as they were then.
            HashSet<int> newRuleActions = new HashSet<int>();
            HashSet<int> newRuleConditions = new HashSet<int>();
            HashSet<int> previousRuleActions = new HashSet<int>();
            HashSet<int> previousRuleConditions = new HashSet<int>();

            foreach (var ruleAction in oldRule.Actions)
            {
                previousRuleActions.Add(ruleAction.RuleActionId);
            }

            foreach (var ruleCondition in oldRule.Conditions)
            {
                previousRuleConditions.Add(ruleCondition.ConditionId);
            }

            // Nothing is written unless the dialog returns OK.
            RuleCreator rc = new RuleCreator(oldRule);

            DialogResult dr = rc.ShowDialog();
            if (dr == DialogResult.OK)
            {
                BLL.Rules.MailRule newRule = rc.CurrentRule;

                foreach (var a in newRule.Actions)
                    newRuleActions.Add(a.RuleActionId);

                foreach (var c in newRule.Conditions)
                    newRuleConditions.Add(c.ConditionId);

                // check if actions/conditions changed, if new/deleted to database
                foreach (BLL.Rules.MailRuleAction action in newRule.Actions) if (action.RuleActionId == 0) action.Create(EmailApp.Instance.DataAccess, newRule.RuleId); else action.Update(EmailApp.Instance.DataAccess);
                // Items with id 0 are new and get created under the rule's id; all others are
                // updated; previous ids that no longer appear are deleted. Example: previous
                // actions {4, 7}, returned actions with ids {4, 0} gives one create, an update of
                // 4 and a delete of 7.
                foreach (int i in previousRuleActions) if (!newRuleActions.Contains(i)) BLL.DataHandling.DeleteRuleAction(i);

                foreach (BLL.Rules.MailRuleCondition condition in newRule.Conditions) if (condition.ConditionId == 0) condition.Create(EmailApp.Instance.DataAccess, newRule.RuleId); else condition.Update(EmailApp.Instance.DataAccess);
                foreach (int i in previousRuleConditions) if (!newRuleConditions.Contains(i)) BLL.DataHandling.DeleteRuleCondition(i);

                newRule.Update(EmailApp.Instance.DataAccess);

                if (rc.ExecuteNow)
                    ExecuteRule(newRule);
            }
        }

        private void DuplicateRule()
        {
            // Calls Create on the focused rule object itself and does not build a separate copy
            // first.
            BLL.Rules.MailRule selectedRule = SelectedRule;
            selectedRule.Create(EmailApp.Instance.DataAccess);
        }

        private void DeleteRule()
        {
            BLL.Rules.MailRule selectedRule = SelectedRule;
            // Deletes by RuleId only; the grid is rebound by the caller's finally block.
            BLL.DataHandling.DeleteRule(selectedRule.RuleId);
        }
        #endregion


        #region HELPER METHODS
        /// <summary>
        /// The worker check keeps these three buttons disabled while a rule runs, even when a grid
        /// refresh during the run would otherwise enable them.
        /// </summary>
        private void setButtonStatus(bool enabled)
        {
            if (backgroundWorker1.IsBusy)
            {
                btEdit.Enabled = false;
                btDuplicate.Enabled = false;
                btDelete.Enabled = false;
            }
            else
            {
                btEdit.Enabled = enabled;
                btDuplicate.Enabled = enabled;
                btDelete.Enabled = enabled;
            }
        }

        private void comboAccounts_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                fillRulesGrid();
            }
            catch (Exception ex)
            {
                global::BLL.Trace.Tracer.Instance.WriteLine("EmailModule::Rules::comboAccounts_IndexChanged::EX: " + ex.ToString());
            }
        }

        /// <summary>
        /// Passing true enables the editing controls and disables the progress controls, and false
        /// does the reverse, so during a run only the progress label, bar and Cancel stay enabled.
        /// </summary>
        private void setControlStatus(bool status)
        {
            ceAccounts.Enabled = status;
            gridControlRules.Enabled = status;
            btNew.Enabled = status;
            btEdit.Enabled = status;
            btDuplicate.Enabled = status;
            btDelete.Enabled = status;
            btClose.Enabled = status;
            // The progress label, bar and Cancel button are always set to the opposite of the
            // editing controls.
            lblRules.Enabled = !status;
            progressBarControl1.Enabled = !status;
            btCancel.Enabled = !status;
        }
        #endregion

        #region asynchronous rule execution

        /// <summary>
        /// Raised on the UI thread when a run completes, with null as sender and as event data.
        /// </summary>
        public event System.EventHandler ruleExecuted;

        // Copy of the worker's result, readable in RunWorkerCompleted even after a cancel.
        private bool workerFwdEnabled;

        /// <summary>
        /// Bundles the rule and its account, because RunWorkerAsync passes exactly one argument to
        /// DoWork.
        /// </summary>
        internal class ExecuteRuleWorkerArgument
        {
            public BLL.Rules.MailRule rule { get; set; }
            public BLL.MailAccount acc { get; set; }

            public ExecuteRuleWorkerArgument(BLL.Rules.MailRule ru, BLL.MailAccount ma)
            {
                this.rule = ru;
                this.acc = ma;
            }
        }

        /// <summary>
        /// Pauses all account downloads before starting; RunWorkerCompleted resumes them in its
        /// finally block.
        /// </summary>
        private void ExecuteRule(BLL.Rules.MailRule rule)
        {
            //Pause accountdownload handler
            EmailModule.Networking.Networking.Instance.PauseAll();

            //setting progress bar value
            progressBarControl1.Properties.Minimum = 0;
            progressBarControl1.Properties.Maximum = 100;
            progressBarControl1.Position = 0;

            setControlStatus(false);
            // The grid is hidden as well as disabled for the length of the run and shown again on
            // completion.
            gridControlRules.Visible = false;

            var acc = BLL.DataHandling.getAccountById(rule.AccountId);

            ExecuteRuleWorkerArgument arg = new ExecuteRuleWorkerArgument(rule, acc);
            // RunWorkerAsync throws InvalidOperationException if the worker is already busy; the
            // disabled controls keep a second run from being started from this form.
            backgroundWorker1.RunWorkerAsync(arg);
        }

        /// <summary>
        /// Runs on a worker thread, so it reaches no form controls and reports only through
        /// ReportProgress and e.Result.
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            ExecuteRuleWorkerArgument arg = e.Argument as ExecuteRuleWorkerArgument;

            BLL.MailFolder folder;
            BLL.Rules.MailRule rule = arg.rule;
            BLL.MailAccount acc = arg.acc;

            // get current inbox folder
            if (acc.IsImap)
            {
                // get inbox
                DataTable dt = EmailApp.Instance.DataAccess.GetFolderByName("inbox", acc.AccountId);
                // An IMAP account must have a stored folder named inbox; without one, the run ends
                // at once with Result false and no forward sending.
                if (dt.Rows.Count > 0)
                    folder = new BLL.MailFolder(dt.Rows[0]);
                else folder = null;

                // inbox is null
                if (folder == null) { e.Result = false; return; }
            }
            else
            {
                // The POP inbox is looked up by name without an account id, so the execute loops
                // filter its mails by AccountId.
                folder = BLL.DataHandling.getLocalPopFolder("inbox");
            }

            if (acc.IsImap)
                ExecuteImapRule(e, worker, folder, rule, acc);
            else
                ExecutePopRule(e, worker, folder, rule, acc);

            // Both execute paths set e.Result to a bool before they return normally, so this cast
            // holds whenever the line is reached.
            workerFwdEnabled = (bool)e.Result;
        }

        /// <summary>
        /// Runs a rule over a POP inbox. Each matching mail is checked by loading its MIME file
        /// from disk, and its actions are applied to local storage one mail at a time. Result is
        /// true once any forward action ran.
        /// </summary>
        private void ExecutePopRule(DoWorkEventArgs e, BackgroundWorker worker, BLL.MailFolder folder, BLL.Rules.MailRule rule, BLL.MailAccount acc)
        {
            string MailFile;
            bool res;
            bool fwdEnabled = false;

            new Dictionary<BLL.MailFolder, List<BLL.Email>>();
            List<BLL.MailFolder> targetFolders = new List<BLL.MailFolder>();
            List<BLL.MailFolder> allFolders = new List<BLL.MailFolder>();
            int i = 0;

            // get current folders messages
            List<BLL.Email> emails = BLL.DataHandling.getMailsOfFolder(folder.FolderID);
            // for each message in inbox
            try
            {
                // The folder's mails are walked from the last index to the first.
                for (int j = emails.Count - 1; j >= 0; j--)
                {
                    BLL.Email mail = emails[j];
                    // Mails of other accounts are skipped before the counter below is increased,
                    // so progress counts only this account's mails against the total number of
                    // mails in the folder.
                    if (mail.AccountId != rule.AccountId)
                        continue;

                    // get mimemessage
                    MailFile = System.IO.Path.Combine(EmailApp.Instance.MailDataRoot, acc.MailAddress);
                    // The file path is MailDataRoot, then the account's mail address, then the
                    // mail's file name.
                    MailFile = System.IO.Path.Combine(MailFile, mail.Filename);

                    Rebex.Mail.MailMessage mime = new Rebex.Mail.MailMessage();
                    mime.Load(MailFile);

                    // check against every condition
                    res = RulesHandling.checkRule(mime, rule);
                    // Only mails that pass the rule's check get its actions; all others only
                    // advance the progress.
                    if (res)
                    {
                        // check every action
                        targetFolders.Clear();
                        // Actions run in list order. Moves are only collected, while copy, mark
                        // read, forward and categorize take effect at once.
                        foreach (BLL.Rules.MailRuleAction a in rule.Actions)
                        {
                            // condition fulfilled -> execute action
                            // Move
                            if (a.Action == BLL.Rules.MailRuleAction.Actions.Move)
                            {
                                BLL.MailFolder targetFolder = RulesHandling.getTargetFolder(a);
                                if (targetFolder != null)
                                    targetFolders.Add(targetFolder);
                            }
                            else if (a.Action == BLL.Rules.MailRuleAction.Actions.Copy)
                            {
                                BLL.MailFolder targetFolder = RulesHandling.getTargetFolder(a);
                                if (targetFolder != null) RulesHandling.doCopyAction(mail, acc, targetFolder);
                            }
                            else if (a.Action == BLL.Rules.MailRuleAction.Actions.MarkRead)
                            {
                                RulesHandling.doMarkReadAction(mail);
                            }
                            else if (a.Action == BLL.Rules.MailRuleAction.Actions.Fwd)
                            {
                                fwdEnabled = true;
                                RulesHandling.doFwdAction(mime, acc, a);
                            }
                            else if (a.Action == BLL.Rules.MailRuleAction.Actions.Categorize)
                            {
                                RulesHandling.doCategorizeAction(mail, a);
                            }
                            else if (a.Action == BLL.Rules.MailRuleAction.Actions.Delete)
                            {
                                // Delete moves the mail to trash and ends the action loop, so
                                // actions listed after it do not run; moves collected before it
                                // are still applied below.
                                BLL.DataHandling.MoveMailToTrash(mail);
                                break;
                            }
                        }

                        if (targetFolders.Count > 0)
                        {
                            // Several Move actions result in one move, to the target of the last
                            // one listed.
                            BLL.MailFolder f = targetFolders.Last();
                            RulesHandling.doMoveAction(f.FolderID, mail);
                        }
                    }
                    i++;
                    // Example: after the 3rd of 4 mails the bar gets Convert.ToInt32(3 * 25.0) =
                    // 75; with 3 mails the first step gives 33.33, rounded to 33.
                    worker.ReportProgress(Convert.ToInt32(i * (100.0 / emails.Count)));
                    // Cancellation is checked once per mail, after that mail's actions are
                    // complete, so CancelAsync never stops a mail halfway.
                    if (worker.CancellationPending)
                    {
                        e.Cancel = true;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the loop for all remaining mails and only its message is
                // logged; the forward flag gathered so far is still returned.
                global::BLL.Trace.Tracer.Instance.WriteLine("Rules_ExecutePopRule(): " + ex.Message);
            }
            e.Result = fwdEnabled;
        }

        /// <summary>
        /// Runs a rule over an IMAP folder through a pooled server connection. Matching uses the
        /// stored mail records, not MIME files. Forward, categorize and mark read are the only
        /// actions this path handles. Forwards are sent per mail, while read marks and categories
        /// are gathered and applied in batches after the scan.
        /// </summary>
        private void ExecuteImapRule(DoWorkEventArgs e, BackgroundWorker worker, BLL.MailFolder folder, BLL.Rules.MailRule rule, BLL.MailAccount acc)
        {
            bool res;
            int i = 0;
            bool fwdEnabled = false;

            // connect to imap
            Imap imap = EmailModule.Networking.ImapPool.Instance.GetConnection(acc);

            // The finally block disposes the connection on every exit, including the early return
            // after a cancel.
            try
            {
                // select current folder
                imap.SelectFolder(folder.FolderName);

                // Mails are collected here so read marks and categories are set in one server
                // operation each after the loop rather than per mail.
                List<BLL.Email> emailsToMarkRead = new List<BLL.Email>();
                List<BLL.Email> emailsToCategorize = new List<BLL.Email>();
                int categoryId = 0;

                // for each message in current folder
                try
                {
                    List<BLL.Email> emails = BLL.DataHandling.getMailsOfFolder(folder.FolderID);
                    // Walks the folder from the last mail to the first, with the same account
                    // filter and progress formula as the POP path.
                    for (int j = emails.Count - 1; j >= 0; j--)
                    {
                        BLL.Email mail = emails[j];
                        if (mail.AccountId != rule.AccountId)
                            continue;

                        // check against every condition
                        res = RulesHandling.checkRule(mail, rule);
                        if (res)
                        {
                            // check every action
                            foreach (BLL.Rules.MailRuleAction a in rule.Actions)
                            {
                                // condition fulfilled -> execute action
                                // FWD
                                if (a.Action == BLL.Rules.MailRuleAction.Actions.Fwd)
                                {
                                    fwdEnabled = true;
                                    RulesHandling.doFwdAction(mail, acc, a, imap);
                                }
                                // categoryId is overwritten by every Categorize action, so all
                                // collected mails get the category of the last one processed.
                                if (a.Action == BLL.Rules.MailRuleAction.Actions.Categorize)
                                {
                                    categoryId = RulesHandling.getCategory(a);
                                    emailsToCategorize.Add(mail);
                                }
                                else if (a.Action == BLL.Rules.MailRuleAction.Actions.MarkRead)
                                {
                                    emailsToMarkRead.Add(mail);
                                }
                            }
                        }
                        i++;
                        worker.ReportProgress(Convert.ToInt32(i * (100.0 / emails.Count)));
                        if (worker.CancellationPending)
                        {
                            e.Cancel = true;
                            break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    global::BLL.Trace.Tracer.Instance.WriteLine("Rules_ExecuteImapRule(): " + ex.Message);
                }
                // The result is set before the batch steps, so a cancel or an error in them still
                // leaves a valid forward flag.
                e.Result = fwdEnabled;

                // Do Mark Read
                if (worker.CancellationPending) return;
                // Reached only when no cancel is pending; a cancel skips both batches, although
                // forwards already sent stay sent.
                if (emailsToMarkRead.Count > 0)
                    RulesHandling.doMarkReadAction(emailsToMarkRead, folder, imap);

                // Do Categorize
                if (emailsToCategorize.Count > 0)
                    RulesHandling.doCategorizeAction(emailsToCategorize, categoryId, folder, imap);
            }
            finally
            {
                // Disposes the connection returned by the pool.
                if (imap != null) imap.Dispose();
            }
        }

        /// <summary>
        /// BackgroundWorker raises this on the UI thread, so the bar can be set directly.
        /// </summary>
        private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            progressBarControl1.Position = e.ProgressPercentage;
        }

        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Listeners are told before the forward sending and before the controls are
                // re-enabled.
                if (ruleExecuted != null)
                    ruleExecuted(null, null);

                // Result is a bool in every DoWork path; if DoWork threw, reading Result rethrows
                // that error, which the catch below logs. After a cancel the copied value is used.
                bool fwdEnabled = e.Cancelled ? workerFwdEnabled : (bool)e.Result;
                // Queued mail is sent only when at least one forward action ran during the run.
                if (fwdEnabled)
                    EmailApp.Instance.MailSender.Send();
            }
            catch (Exception ex)
            {
                global::BLL.Trace.Tracer.Instance.WriteLine("Rules_WorkerComplete(): " + ex.Message);
            }
            finally
            {
                // These steps run even when sending fails or the worker ended with an error, so
                // the form becomes usable again and downloads always resume.
                progressBarControl1.Position = 0;
                setControlStatus(true);
                gridControlRules.Visible = true;

                //resume accountdownload handler
                EmailModule.Networking.Networking.Instance.ResumeAll();
            }
        }

        /// <summary>
        /// Only requests cancellation; the loops notice it after finishing the current mail, and
        /// the form is restored in RunWorkerCompleted.
        /// </summary>
        private void btCancel_Click(object sender, EventArgs e)
        {
            backgroundWorker1.CancelAsync();
        }
        #endregion

    }
}
