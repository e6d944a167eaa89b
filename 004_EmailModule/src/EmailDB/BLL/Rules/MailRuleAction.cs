using System;
using System.Data;

namespace EmailModule.EmailDB.BLL.Rules
{
    /// <summary>
    /// Represents an action of a maildatabase rule to be checked and executed
    /// </summary>
    public class MailRuleAction
    {
        public enum Actions
        {
            Move,
            Copy,
            Fwd,
            Reply,
            MarkRead,
            Categorize,
            Delete
        }

        // fields
        private int ruleActionId;
        private int ruleId;
        private Actions action;
        /// <summary>
        /// Kept as Object but always filled with a string when loaded from a row, e.g. a target
        /// folder or an address depending on the action.
        /// </summary>
        private Object value;


        /// <summary>
        /// Parameterless constructor
        /// </summary>
        public MailRuleAction()
        {
        }

        /// <summary>
        /// Create a MailRuleAction instance by a datarow.
        /// </summary>
        /// <param name="row"></param>
        public MailRuleAction(DataRow row)
        {
            ruleActionId = (int)row["RULEACTIONID"];
            ruleId = (int)row["RULEID"];
            action = getActionFromsString((string)row["ACTION"]);
            // A NULL action value becomes an empty string, so Value is never null after loading.
            if (row["ACTIONVALUE"].GetType() == typeof(System.DBNull))
                value = "";
            else
                this.value = (string)row["ACTIONVALUE"];
        }

        
        // properties
        public int RuleActionId
        {
            get { return ruleActionId; }
            set { ruleActionId = value; }
        }
        public int RuleId
        {
            get { return ruleId; }
            set { ruleId = value; }
        }

        /// <summary>
        /// the action enum value
        /// </summary>
        public Actions Action
        {
            get { return action; }
            set { action = value; }
        }

        /// <summary>
        /// the according action's value field saved in datasource
        /// </summary>
        public Object Value
        {
            get { return value; }
            set { this.value = value; }
        }

        /// <summary>
        /// Create a new database entry based on this dataobject
        /// </summary>
        /// <param name="dac">The dataAcces object used in this operation</param>
        /// <returns>The associated RuleActionId </returns>
        public int Create(DAL.DataAccess dac)
        {
            return dac.InsertRuleAction(this, ruleId);
        }

        /// <summary>
        /// Create a new database entry based on this dataobject
        /// </summary>
        /// <param name="dac">The dataAcces object used in this operation</param>
        /// <returns>The associated RuleActionId </returns>
        public int Create(DAL.DataAccess dac, int RuleId)
        {
            // Used when the rule id is known only after the rule has been inserted, as in
            // MailRule.Create.
            return dac.InsertRuleAction(this, RuleId);
        }

        public bool Update(DAL.DataAccess dac)
        {
            return dac.UpdateRuleAction(this);
        }

        /// <summary>
        /// Comparison is case-sensitive, and any unknown text falls back to Delete, so a corrupt
        /// ACTION value turns a rule into a delete rule.
        /// </summary>
        private Actions getActionFromsString(string actionString)
        {
            if (actionString == "Move")
                return Actions.Move;
            if (actionString == "Copy")
                return Actions.Copy;
            if (actionString == "Fwd")
                return Actions.Fwd;
            if (actionString == "Reply")
                return Actions.Reply;
            if (actionString == "MarkRead")
                return Actions.MarkRead;
            if (actionString == "Categorize")
                return Actions.Categorize;
            return Actions.Delete; 
        }
    }

}
