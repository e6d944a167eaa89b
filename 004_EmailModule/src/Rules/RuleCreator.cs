/*
 * Shows a dialog for creating a new mail rule for one account or editing an existing one. The
 * account constructor installs a custom not-blank check on the name, while the rule constructor
 * looks up the rule's account and disables the all-accounts option. On Load the form labels the
 * account type, then either fills itself from the rule or adds one blank condition row and one
 * blank action row. Condition and action rows are user controls held in two flow panels, and their
 * add/remove events create and drop rows. After the dialog closes with OK, the caller reads
 * CurrentRule, CreateForAllAccounts and ExecuteNow.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using EmailModule.EmailDB.BLL.Rules;
using EmailModule.EmailDB.BLL;
using DevExpress.XtraEditors.DXErrorProvider;

namespace EmailModule.Rules
{
    public partial class RuleCreator : XtraForm
    {
        #region Properties
        /// <summary>
        /// Null when creating a new rule; when editing, this is the caller's instance, which
        /// CurrentRule updates in place and returns.
        /// </summary>
        private MailRule rule;

        /// <summary>
        /// Supplies the header label, the Imap/Pop3 wording and the IsImap flag handed to every
        /// action row.
        /// </summary>
        private MailAccount account;
        
        #endregion

        #region Constructor
        public RuleCreator(MailAccount account)
        {
            InitializeComponent();
            this.account = account;
            // Replaces the designer's IsNotBlank rule on teName with the nested rule carrying the
            // localized error text; only this constructor does it, so the edit path keeps the
            // designer's rule.
            RulenameNotBlankValidationRule ruleNameValidation = new RulenameNotBlankValidationRule();
            ruleNameValidation.ErrorText = Res.Strings.VAL_RULENAMEEMPTY;
            ruleNameValidation.ErrorType = ErrorType.Critical;
            dxvpRuleName.SetValidationRule(this.teName, ruleNameValidation);

        }

        public RuleCreator(MailRule rule)
        {
            InitializeComponent();
            // Load reads account.IsImap, so this lookup has to return an account or Load will
            // throw.
            this.account = DataHandling.getAccountById(rule.AccountId);
            this.rule = rule;
            // An existing rule belongs to a single account, so the all-accounts option is not
            // offered when editing.
            chkAllAccs.Enabled = false;
        }
        #endregion Constructor

        #region UI Events

        private void RuleCreator_Load(object sender, EventArgs e)
        {
            /* set title */
            string typeForLabels = account.IsImap ? "Imap" : "Pop3";
            lblAccount.Text = String.Format(MailRuleStrings.ACCOUNT,
                account.AccountName, typeForLabels);

            chkAllAccs.Text = String.Format(MailRuleStrings.CHK_ALL,
                typeForLabels);

            // Editing fills every control from the rule; a new rule starts with one empty
            // condition row, one empty action row and "All" matching.
            if (rule != null)
            {
                setRule(rule);
            }
            else
            {
                addCondition();
                addAction();
                rgConditions.SelectedIndex = 0;
            }
            // Raises the conditions flow panel to the top of the z-order inside its parent panel.
            flpConditions.BringToFront();
        }
        #endregion UI Events

        #region Props
        /// <summary>
        /// Rebuilt from the controls on every read. The name text goes into both Name and
        /// Description, and the condition and action lists are replaced with new lists read from
        /// the rows.
        /// </summary>
        public MailRule CurrentRule
        {
            get
            {
                MailRule tmpRule;
                if (rule != null)
                {
                    tmpRule = rule;
                }
                else
                {
                    tmpRule = new MailRule();
                }
                tmpRule.Name = teName.Text;
                tmpRule.Match = SelectedMatching;
                tmpRule.Conditions = CurrentConditions;
                tmpRule.Actions = CurrentActions;
                tmpRule.Description = teName.Text;
                return tmpRule;
            }
        }

        public bool CreateForAllAccounts
        {
            get
            {
                return chkAllAccs.Checked;
            }
        }

        public bool ExecuteNow
        {
            get
            {
                return chkExecuteNow.Checked;
            }
        }

        #endregion

        #region Set

        private void setRule(MailRule rule)
        {
            /* General */
            teName.Text = rule.Name;
            // Maps All to index 0, Any to 1 and every other value to 2. SelectedMatching reverses
            // the mapping, so index 2 comes back as None.
            if (rule.Match == MailRule.Matching.All)
            {
                rgConditions.SelectedIndex = 0;
            }
            else if (rule.Match == MailRule.Matching.Any)
            {
                rgConditions.SelectedIndex = 1;
            }
            else
            {
                rgConditions.SelectedIndex = 2;
            }

            loadConditions(rule);
            loadActions(rule);
        }

        #endregion

        #region Get Logic Props
        private MailRule.Matching SelectedMatching
        {
            get
            {
                if (rgConditions.SelectedIndex == 0)
                {
                    return MailRule.Matching.All;
                }
                else if (rgConditions.SelectedIndex == 1)
                {
                    return MailRule.Matching.Any;
                }
                else
                {
                    return MailRule.Matching.None;
                }
            }
        }

        /// <summary>
        /// Reads rows in panel order. A control that is not a RuleCreatorCondition throws on the
        /// cast and is skipped by the empty catch. An empty panel gives an empty list.
        /// </summary>
        private List<MailRuleCondition> CurrentConditions
        {
            get
            {
                List<MailRuleCondition> conditions = new List<MailRuleCondition>(); 
                RuleCreatorCondition condition;
                foreach (Control cControl in flpConditions.Controls)
                {
                    try
                    {
                        condition = (RuleCreatorCondition)cControl;
                        conditions.Add(condition.Condition);
                    }
                    catch
                    {
                        // there could be other controls...
                    }
                }
                return conditions;
            }
        }

        private List<MailRuleAction> CurrentActions
        {
            get
            {
                List<MailRuleAction> actions = new List<MailRuleAction>();
                RuleCreatorAction action;
                foreach (Control cControl in flpActions.Controls)
                {
                    try
                    {
                        action = (RuleCreatorAction)cControl;
                        actions.Add(action.Action);
                    }
                    catch
                    {
                        // there could be other controls...
                    }
                }
                return actions;
            }
        }
        #endregion

        #region Load Logic
        /// <summary>
        /// Adds one row per stored condition. A rule with no conditions leaves the panel empty
        /// rather than adding a blank row.
        /// </summary>
        private void loadConditions(MailRule rule)
        {
            foreach (MailRuleCondition c in rule.Conditions)
            {
                addCondition(c);
            }
        }
        private void addCondition()
        {
            RuleCreatorCondition condition = new RuleCreatorCondition();
            condition.AddRuleClicked += new EventHandler(condition_AddRuleClicked);
            condition.RemoveRuleClicked += new EventHandler(condition_RemoveRuleClicked);
            flpConditions.Controls.Add(condition);
            // Only the first row's minus button is changed here. Example: the first add leaves a
            // count of 1, so that row's minus is turned off; the second add makes the count 2, so
            // the first row's minus is turned back on.
            if (flpConditions.Controls.Count > 1)
            {
                RuleCreatorCondition fCondition = (RuleCreatorCondition)flpConditions.Controls[0];
                fCondition.SetMinusButtonStatus(true);
            }
            else
            {
                RuleCreatorCondition fCondition = (RuleCreatorCondition)flpConditions.Controls[0];
                fCondition.SetMinusButtonStatus(false);
            }
        }
        private void addCondition(MailRuleCondition Condition)
        {
            RuleCreatorCondition condition = new RuleCreatorCondition(Condition);
            condition.AddRuleClicked += new EventHandler(condition_AddRuleClicked);
            condition.RemoveRuleClicked += new EventHandler(condition_RemoveRuleClicked);
            flpConditions.Controls.Add(condition);
            if (flpConditions.Controls.Count > 1)
            {
                RuleCreatorCondition fCondition = (RuleCreatorCondition)flpConditions.Controls[0];
                fCondition.SetMinusButtonStatus(true);
            }
            else
            {
                RuleCreatorCondition fCondition = (RuleCreatorCondition)flpConditions.Controls[0];
                fCondition.SetMinusButtonStatus(false);
            }
        }
        private void removeCondition(RuleCreatorCondition condition)
        {
            flpConditions.Controls.Remove(condition);
            // When exactly one row is left after a removal, its minus button is turned off. The
            // cast assumes the remaining control is a condition row.
            if (flpConditions.Controls.Count == 1)
            {
                RuleCreatorCondition fCondition = (RuleCreatorCondition)flpConditions.Controls[0];
                fCondition.SetMinusButtonStatus(false);
            }
        }
        private void loadActions(MailRule rule)
        {
            // Same as loadConditions: a rule with no actions gets no action rows.
            foreach (MailRuleAction c in rule.Actions)
            {
                addAction(c);
            }
        }
        private void addAction()
        {
            // Every new action row receives the account's IMAP flag, both here and in the overload
            // that loads a stored action.
            RuleCreatorAction action = new RuleCreatorAction(account.IsImap);
            action.AddActionClicked += new EventHandler(action_AddActionClicked);
            action.RemoveActionClicked += new EventHandler(action_RemoveActionClicked);
            flpActions.Controls.Add(action);
            // Same minus-button rule as for conditions: with two or more rows the first row's
            // minus is enabled, and with a single row it is disabled.
            if (flpActions.Controls.Count > 1)
            {
                RuleCreatorAction fAction = (RuleCreatorAction)flpActions.Controls[0];
                fAction.SetMinusButtonStatus(true);
            }
            else
            {
                RuleCreatorAction fAction = (RuleCreatorAction)flpActions.Controls[0];
                fAction.SetMinusButtonStatus(false);
            }
        }
        private void addAction(MailRuleAction Action)
        {
            RuleCreatorAction action = new RuleCreatorAction(Action, account.IsImap);
            action.AddActionClicked += new EventHandler(action_AddActionClicked);
            action.RemoveActionClicked += new EventHandler(action_RemoveActionClicked);
            flpActions.Controls.Add(action);
            if (flpActions.Controls.Count > 1)
            {
                RuleCreatorAction fAction = (RuleCreatorAction)flpActions.Controls[0];
                fAction.SetMinusButtonStatus(true);
            }
            else
            {
                RuleCreatorAction fAction = (RuleCreatorAction)flpActions.Controls[0];
                fAction.SetMinusButtonStatus(false);
            }
        }
        private void removeAction(RuleCreatorAction action)
        {
            flpActions.Controls.Remove(action);
            // Mirrors removeCondition: a lone remaining action row gets its minus button disabled.
            if (flpActions.Controls.Count == 1)
            {
                RuleCreatorAction fAction = (RuleCreatorAction)flpActions.Controls[0];
                fAction.SetMinusButtonStatus(false);
            }
        }
        #endregion

        #region handle events
        private void condition_RemoveRuleClicked(object sender, EventArgs e)
        {
            // The sender is the row whose minus button raised the event; "as" yields null for any
            // other sender type.
            RuleCreatorCondition condition = sender as RuleCreatorCondition;
            removeCondition(condition);
        }

        private void condition_AddRuleClicked(object sender, EventArgs e)
        {
            // A click on any row's add button appends a new blank row at the end of the panel, not
            // after the clicked row.
            addCondition();
        }
        
        private void action_RemoveActionClicked(object sender, EventArgs e)
        {
            RuleCreatorAction action = sender as RuleCreatorAction;
            removeAction(action);
        }

        private void action_AddActionClicked(object sender, EventArgs e)
        {
            addAction();
        }
        #endregion

        /// <summary>
        /// Only closes with an OK result are checked, so Cancel always closes. A failed name check
        /// sets e.Cancel and keeps the dialog open.
        /// </summary>
        private void RuleCreator_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                if (!dxvpRuleName.Validate(teName))
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// The value is cast to String, and a null or empty name fails. A name made only of spaces
        /// still passes because IsNullOrEmpty does not trim.
        /// </summary>
        private class RulenameNotBlankValidationRule : ValidationRule
        {
            public override bool Validate(Control control, Object value)
            {
                String stringValue = (String)value;
                return !string.IsNullOrEmpty(stringValue);
            }
        }
    }
}
