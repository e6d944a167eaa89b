/*
 * A single row of the rule editor: the user picks a message field, an operator and a value, and
 * the plus and minus buttons ask the owning container to add or remove a row. On Load the field
 * list is bound, and changing the field swaps in the operator list for that field and chooses
 * which value editor is shown. If the row was built with a condition, Load copies it into the
 * controls. Reading Condition rebuilds a new object from the controls, keeping only the original
 * condition's id.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using EmailModule.EmailDB.BLL.Rules;

namespace EmailModule.Rules
{
    public partial class RuleCreatorCondition : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// Raised with this row as sender, so the owner knows which row to remove.
        /// </summary>
        public event EventHandler RemoveRuleClicked;
        public event EventHandler AddRuleClicked;
        /// <summary>
        /// Set only by the second constructor. It is used on Load to prefill the controls and by
        /// the Condition getter to carry the id over.
        /// </summary>
        private MailRuleCondition myCondition;
        #region Constructor

        public RuleCreatorCondition()
        {
            InitializeComponent();
        }

        public RuleCreatorCondition(MailRuleCondition Condition)
        {
            InitializeComponent();
            // The condition is only stored here. The combos are still empty until Load binds them,
            // so it cannot be applied yet.
            this.myCondition = Condition;
            
        }
        #endregion

        #region Properties
        /// <summary>
        /// Each read returns a new object. It needs Load to have run: with nothing selected,
        /// SelectedValue is null and the enum casts throw.
        /// </summary>
        public MailRuleCondition Condition
        {
            get
            {
                MailRuleCondition condition = new MailRuleCondition();
                condition.Field = (MailRuleCondition.Fields)this.comboFields.SelectedValue;
                condition.Operator = (MailRuleCondition.Operators)this.comboOperators.SelectedValue;
                // The Date field reads the date editor, HasAttachment has no value at all, and
                // every other field, Size included, reads the text box as a string.
                if (condition.Field == MailRuleCondition.Fields.Date) 
                    condition.Value = this.deValue.DateTime;
                else if(condition.Field == MailRuleCondition.Fields.HasAttachment)
                    condition.Value = null;
                else
                    condition.Value = this.textEditValue.Text;
                // Without a stored condition the id stays at its default, so the result is treated
                // as a new condition.
                if(this.myCondition != null)
                {
                    condition.ConditionId = this.myCondition.ConditionId;
                }
                return condition;
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// This can also be called by the owner after Load to overwrite the row with another
        /// condition.
        /// </summary>
        public void SetCondition(MailRuleCondition condition)
        {
            // The field is selected first because that replaces the operator list. Selecting the
            // operator before it would be lost. The lists' tables hold the enums as Int32.
            this.comboFields.SelectedValue = (int)condition.Field;
            this.comboOperators.SelectedValue = (int)condition.Operator;
            if (condition.Field == MailRuleCondition.Fields.Date)
            {
                // This runs after the field change has set the date editor to now, so the stored
                // date takes its place.
                this.deValue.DateTime = Convert.ToDateTime(condition.Value);
            }
            else if (condition.Field == MailRuleCondition.Fields.HasAttachment)
            {
                this.textEditValue.Text = "";
            }
            else
            {
                // Every field except Date and HasAttachment needs a non-null Value, or ToString
                // throws.
                this.textEditValue.Text = condition.Value.ToString();
            }
        }

        /// <summary>
        /// This lets the owner disable removal, for example when only one row is left.
        /// </summary>
        public void SetMinusButtonStatus(bool enable)
        {
            this.btMinus.Enabled = enable;
        }

        /// <summary>
        /// Each row pairs a display string with its enum value. DisplayMember and ValueMember are
        /// set before DataSource so the combo binds using those columns.
        /// </summary>
        private void fillFields()
        {
            DataTable data = new DataTable();
            data.Columns.Add("Text", typeof(string));
            data.Columns.Add("Field", typeof(MailRuleCondition.Fields));

            data.Rows.Add(MailRuleStrings.CON_SUBJECT, MailRuleCondition.Fields.Subject);
            data.Rows.Add(MailRuleStrings.CON_FROM, MailRuleCondition.Fields.From);
            data.Rows.Add(MailRuleStrings.CON_TO, MailRuleCondition.Fields.To);
            data.Rows.Add(MailRuleStrings.CON_CC, MailRuleCondition.Fields.CC);
            data.Rows.Add(MailRuleStrings.CON_DATE, MailRuleCondition.Fields.Date);
            data.Rows.Add(MailRuleStrings.CON_SIZE, MailRuleCondition.Fields.Size);
            data.Rows.Add(MailRuleStrings.CON_HASATTACHMENT, MailRuleCondition.Fields.HasAttachment);
            this.comboFields.DisplayMember = "Text";
            this.comboFields.ValueMember = "Field";
            // Binding selects the first row, Subject, so the string operators are loaded without
            // the user choosing a field.
            this.comboFields.DataSource = data;
        }


        private void fillYesNoOperators()
        {
            DataTable data = new DataTable();
            data.Columns.Add("Text", typeof(string));
            data.Columns.Add("Operator", typeof(MailRuleCondition.Operators));

            data.Rows.Add(MailRuleStrings.OP_YES, MailRuleCondition.Operators.Yes);
            data.Rows.Add(MailRuleStrings.OP_NO, MailRuleCondition.Operators.No);
            this.comboOperators.DisplayMember = "Text";
            this.comboOperators.ValueMember = "Operator";
            // Each fill method replaces the whole operator list, so any earlier operator choice is
            // discarded.
            this.comboOperators.DataSource = data;
        }

        private void fillSizeOparators()
        {
            DataTable data = new DataTable();
            data.Columns.Add("Text", typeof(string));
            data.Columns.Add("Operator", typeof(MailRuleCondition.Operators));

            data.Rows.Add(MailRuleStrings.OP_SMALLER, MailRuleCondition.Operators.SmallerThan);
            data.Rows.Add(MailRuleStrings.OP_GREATER, MailRuleCondition.Operators.GreaterThan);
            this.comboOperators.DisplayMember = "Text";
            this.comboOperators.ValueMember = "Operator";
            this.comboOperators.DataSource = data;
        }

        private void fillDateOparators()
        {
            DataTable data = new DataTable();
            data.Columns.Add("Text", typeof(string));
            data.Columns.Add("Operator", typeof(MailRuleCondition.Operators));

            data.Rows.Add(MailRuleStrings.OP_IS, MailRuleCondition.Operators.Is);
            data.Rows.Add(MailRuleStrings.OP_ISNOT, MailRuleCondition.Operators.IsNot);
            data.Rows.Add(MailRuleStrings.OP_BEFORE, MailRuleCondition.Operators.Before);
            // The "after" label is stored as the Past operator.
            data.Rows.Add(MailRuleStrings.OP_AFTER, MailRuleCondition.Operators.Past);
            this.comboOperators.DisplayMember = "Text";
            this.comboOperators.ValueMember = "Operator";
            this.comboOperators.DataSource = data;
        }

        private void fillStringOperators()
        {
            DataTable data = new DataTable();
            data.Columns.Add("Text", typeof(string));
            data.Columns.Add("Operator", typeof(MailRuleCondition.Operators));

            data.Rows.Add(MailRuleStrings.OP_IS, MailRuleCondition.Operators.Is);
            data.Rows.Add(MailRuleStrings.OP_ISNOT, MailRuleCondition.Operators.IsNot);
            data.Rows.Add(MailRuleStrings.OP_CONTAINS, MailRuleCondition.Operators.Contains);
            data.Rows.Add(MailRuleStrings.OP_CONTAINSNOT, MailRuleCondition.Operators.ContainsNot);
            data.Rows.Add(MailRuleStrings.OP_STARTSWITH, MailRuleCondition.Operators.StartsWith);
            data.Rows.Add(MailRuleStrings.OP_ENDSWITH, MailRuleCondition.Operators.EndsWith);

            this.comboOperators.DisplayMember = "Text";
            this.comboOperators.ValueMember = "Operator";
            this.comboOperators.DataSource = data;
        }
        #endregion Methods

        /// <summary>
        /// The field list is bound before the stored condition is applied, because SetCondition
        /// selects by value and needs the rows to exist.
        /// </summary>
        private void RuleCreatorCondition_Load(object sender, EventArgs e)
        {
            fillFields();
            if (this.myCondition != null)
            {
                SetCondition(this.myCondition);
            }
        }

        /// <summary>
        /// The text box and the date editor sit at the same position and size. Both are made
        /// visible, and BringToFront decides which one the user sees.
        /// </summary>
        private void comboFields_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox cb = sender as ComboBox;
            MailRuleCondition.Fields Field = (MailRuleCondition.Fields)cb.SelectedValue;
            if (Field == MailRuleCondition.Fields.Subject || Field == MailRuleCondition.Fields.From || Field == MailRuleCondition.Fields.To || Field == MailRuleCondition.Fields.CC)
            {
                fillStringOperators();
                deValue.Visible = true;
                textEditValue.Visible = true;
                textEditValue.BringToFront();
            }
            else if (Field == MailRuleCondition.Fields.Date)
            {
                fillDateOparators();
                deValue.Visible = true;
                textEditValue.Visible = true;
                deValue.BringToFront();
                // Choosing Date always resets the date to now, so any earlier date is lost when
                // the field changes.
                deValue.DateTime = DateTime.Now;
            }
            else if (Field == MailRuleCondition.Fields.Size)
            {
                fillSizeOparators();
                deValue.Visible = true;
                textEditValue.Visible = true;
                textEditValue.BringToFront();
            }
            else if (Field == MailRuleCondition.Fields.HasAttachment)
            {
                // HasAttachment needs only yes or no, so both value editors are hidden and the
                // getter stores null.
                fillYesNoOperators();
                deValue.Visible = false;
                textEditValue.Visible = false;
            }
        }

        private void btPlus_Click(object sender, EventArgs e)
        {
            // With no subscriber the click does nothing.
            if (this.AddRuleClicked != null)
            {
                // The row passes itself as sender, so the owner can insert a new row next to this
                // one.
                this.AddRuleClicked(this, new EventArgs());
            }
                
        }

        private void btMinus_Click(object sender, EventArgs e)
        {
            if (this.RemoveRuleClicked != null)
            {
                this.RemoveRuleClicked(this, new EventArgs());
            }
        }
    }
}
