using System;
using System.Data;

namespace EmailModule.EmailDB.BLL.Rules
{
    /// <summary>
    /// Contains information about a mail rule condition to be checked.
    /// </summary>
    public class MailRuleCondition
    {
        public enum Fields
        {
            Subject,
            From,
            To,
            CC,
            Date,
            Size,
            HasAttachment
        }
        public enum Operators
        {
            Is,
            IsNot,
            Contains,
            ContainsNot,
            StartsWith,
            EndsWith,
            Before,
            Past,
            GreaterThan,
            SmallerThan,
            Yes,
            No
        }


        // fields
        private int conditionId;
        private int ruleId;
        private Fields field;
        private Operators op;
        /// <summary>
        /// Kept as Object; loaded rows always provide a string, even for date and size conditions,
        /// so callers must parse it.
        /// </summary>
        private Object value;
       
        /// <summary>
        /// the parameterless constructor
        /// </summary>
        public MailRuleCondition()
        {
        }

        /// <summary>
        /// Instanciate a MailRuleCondition item by a datarow
        /// </summary>
        /// <param name="row"></param>
        public MailRuleCondition(DataRow row)
        {
            conditionId = (int)row["RULECONDITIONID"];
            ruleId = (int)row["RULEID"];
            // A NULL condition value becomes an empty string.
            if (row["CONDITIONVALUE"].GetType() == typeof(System.DBNull))
                value = "";
            else
                this.value = (string)row["CONDITIONVALUE"];
            field = getFieldsFromsString((string)row["FIELDNAME"]);
            op = getOperatorFromsString((string)row["OPERATOR"]);
        }


        // properties


        public int ConditionId
        {
            get { return conditionId; }
            set { conditionId = value; }
        }
        public int RuleId
        {
            get { return ruleId; }
            set { ruleId = value; }
        }

        /// <summary>
        /// the check's field enum value
        /// </summary>
        public Fields Field
        {
            get { return field; }
            set { field = value; }
        }
        /// <summary>
        /// the check's operator enum value
        /// </summary>
        public Operators Operator
        {
            get { return op; }
            set { op = value; }
        }
        /// <summary>
        /// the check's value field saved in datasource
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
            return dac.InsertRuleCondition(this, ruleId);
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
            return dac.InsertRuleCondition(this, RuleId);
        }

        public bool Update(DAL.DataAccess dac)
        {
            return dac.UpdateRuleCondition(this);
        }

        /// <summary>
        /// Case-sensitive, and any unrecognised field name becomes HasAttachment.
        /// </summary>
        private Fields getFieldsFromsString(string fieldsString)
        {
            if (fieldsString == "Subject")
                return Fields.Subject;
            if (fieldsString == "From")
                return Fields.From;
            if (fieldsString == "To")
                return Fields.To;
            if (fieldsString == "CC")
                return Fields.CC;
            if (fieldsString == "Date")
                return Fields.Date;
            if (fieldsString == "Size")
                return Fields.Size;
            else
                return Fields.HasAttachment;

        }

        /// <summary>
        /// Case-sensitive, and any unrecognised operator becomes No.
        /// </summary>
        private Operators getOperatorFromsString(string operatorString)
        {
            if (operatorString == "Is")
                return Operators.Is;
            if (operatorString == "IsNot")
                return Operators.IsNot;
            if (operatorString == "Contains")
                return Operators.Contains;
            if (operatorString == "ContainsNot")
                return Operators.ContainsNot;
            if (operatorString == "StartsWith")
                return Operators.StartsWith;
            if (operatorString == "EndsWith")
                return Operators.EndsWith;
            if (operatorString == "Before")
                return Operators.Before;
            if (operatorString == "Past")
                return Operators.Past;
            if (operatorString == "GreaterThan")
                return Operators.GreaterThan;
            if (operatorString == "SmallerThan")
                return Operators.SmallerThan;
            if (operatorString == "Yes")
                return Operators.Yes;
            else
                return Operators.No;
        }
    }

}
