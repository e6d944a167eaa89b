/*
 * Holds one mail rule of an account, with a matching mode, an active flag and lists of conditions
 * and actions, read from a row or built empty. Create writes the rule through DataAccess first,
 * then each action and each condition under the id that first call returns.
 */
using System.Collections.Generic;
using System.Data;

namespace EmailModule.EmailDB.BLL.Rules
{
    public class MailRule
    {
        // fields
        private int ruleId;
        private int accountId;
        private string name;
        private string description;
        private Matching match;
        private bool isActive;
        private List<MailRuleCondition> conditions;
        private List<MailRuleAction> actions;

        //enums
        /// <summary>
        /// Defines the matching type for rule checks
        /// </summary>
        public enum Matching
        {
            All,
            Any,
            None
        }

        public MailRule()
        {
        }

        public MailRule(DataRow row)
        {
            // No DBNull checks here: RULEID, ACCOUNTID, NAME, DESCRIPTION, MATCHINGTYPE and
            // ISACTIVE must all be non-null, or the casts throw InvalidCastException.
            ruleId = (int)row["RULEID"];
            accountId = (int)row["ACCOUNTID"];
            name = (string)row["NAME"];
            description = (string)row["DESCRIPTION"];
            // Only the exact strings "All" and "Any" map to those members; anything else, "all"
            // included, becomes None.
            match = getMatchingFromString((string)row["MATCHINGTYPE"]);
            isActive = EmailModule.Utility.getBoolFromChar((string)row["ISACTIVE"]);
            // The row holds no conditions or actions, so both lists start empty and must be filled
            // separately; the parameterless constructor leaves them null.
            Actions = new List<MailRuleAction>();
            Conditions = new List<MailRuleCondition>();
        }

        public int RuleId
        {
            get { return ruleId; }
            set { ruleId = value; }
        }
        public int AccountId
        {
            get { return accountId; }
            set { accountId = value; }
        }
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        public string Description
        {
            get { return description; }
            set { description = value; }
        }
        public Matching Match
        {
            get { return match; }
            set { match = value; }
        }
        public bool IsActive
        {
            get { return isActive; }
            set { isActive = value; }
        }
        public List<MailRuleCondition> Conditions
        {
            get { return conditions; }
            set { conditions = value; }
        }
        public List<MailRuleAction> Actions
        {
            get { return actions; }
            set { actions = value; }
        }

        /// <summary>
        /// The rule insert comes first because its returned id is passed to every action and
        /// condition insert; the RuleId values inside those objects are neither read nor updated
        /// here. Null lists, as after new MailRule(), throw NullReferenceException at the foreach.
        /// </summary>
        public int Create(DAL.DataAccess dac)
        {
            int tmpRId = dac.InsertMailRule(this);

            foreach (MailRuleAction currAction in this.Actions)
            {
                dac.InsertRuleAction(currAction, tmpRId);
            }

            foreach (MailRuleCondition currCondition in this.Conditions)
            {
                dac.InsertRuleCondition(currCondition, tmpRId);
            }

            return tmpRId;
        }

        /// <summary>
        /// Only the rule itself goes to DataAccess.UpdateRule; this method does not walk Conditions
        /// or Actions.
        /// </summary>
        public bool Update(DAL.DataAccess dac)
        {
            return dac.UpdateRule(this);
        }


        private Matching getMatchingFromString(string matchString)
        {
            if (matchString == "All")
                return Matching.All;
            if (matchString == "Any")
                return Matching.Any;
            return Matching.None;
            
        }

    }
}
