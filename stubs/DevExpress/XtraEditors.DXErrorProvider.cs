// Stands in for DevExpress (namespace DevExpress.XtraEditors.DXErrorProvider): holds only the members this project calls.
// Validation rules checked by a WinForms ErrorProvider, which shows each failing rule's ErrorText.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.DXErrorProvider
{
    public enum ErrorType { None, Default, Information, Warning, Critical, User1, User2, User3, User4, User5, User6, User7, User8, User9 }
    public enum ValidationMode { Default, Auto, Manual }
    public enum ConditionOperator { None, Equals, NotEquals, Between, NotBetween, Less, Greater, GreaterOrEqual, LessOrEqual, BeginsWith, EndsWith, Contains, NotContains, Like, NotLike, IsBlank, IsNotBlank, AnyOf, NotAnyOf }

    public abstract class ValidationRule
    {
        public string ErrorText { get; set; } = "";
        public ErrorType ErrorType { get; set; } = ErrorType.Default;
        public abstract bool Validate(Control control, object value);
    }

    public class ConditionValidationRule : ValidationRule
    {
        public ConditionOperator ConditionOperator { get; set; }
        public object Value1 { get; set; }
        public object Value2 { get; set; }
        public bool CaseSensitive { get; set; }

        /// <summary>
        /// Only the blank, equality, contains, begins-with and ends-with operators are checked,
        /// always on the text and ignoring CaseSensitive; every other operator passes, unlike
        /// DevExpress, which also tests ranges and comparisons.
        /// </summary>
        public override bool Validate(Control control, object value)
        {
            string text = value == null || value == DBNull.Value ? "" : value.ToString();
            switch (ConditionOperator)
            {
                case ConditionOperator.IsBlank: return text.Length == 0;
                case ConditionOperator.IsNotBlank: return text.Trim().Length > 0;
                case ConditionOperator.Equals: return Equals(text, Convert.ToString(Value1));
                case ConditionOperator.NotEquals: return !Equals(text, Convert.ToString(Value1));
                case ConditionOperator.Contains: return text.Contains(Convert.ToString(Value1));
                case ConditionOperator.NotContains: return !text.Contains(Convert.ToString(Value1));
                case ConditionOperator.BeginsWith: return text.StartsWith(Convert.ToString(Value1));
                case ConditionOperator.EndsWith: return text.EndsWith(Convert.ToString(Value1));
                default: return true;
            }
        }
    }

    /// <summary>The name spelled this way at 010 GroupView.cs.</summary>
    public class ConditionValidatonRule : ConditionValidationRule
    {
    }

    public class DXErrorProvider : ErrorProvider
    {
        public DXErrorProvider() { }
        public DXErrorProvider(IContainer container) : base(container) { }

        /// <summary>
        /// The errorType argument is ignored here, so every error shows the standard ErrorProvider
        /// icon, whereas DevExpress picks the icon by ErrorType.
        /// </summary>
        public void SetError(Control control, string errorText, ErrorType errorType)
        {
            SetError(control, errorText ?? "");
        }
    }

    /// <summary>Checks the rules set on controls; a failing rule's ErrorText is shown beside its control.</summary>
    public class DXValidationProvider : ErrorProvider
    {
        private readonly Dictionary<Control, ValidationRule> rules = new Dictionary<Control, ValidationRule>();

        public DXValidationProvider() { }
        public DXValidationProvider(IContainer container) : base(container) { }

        public ValidationMode ValidationMode { get; set; }

        public void SetValidationRule(Control control, ValidationRule rule)
        {
            if (rule == null) rules.Remove(control);
            else
            {
                if (!rules.ContainsKey(control)) control.Validated += (s, e) => { if (ValidationMode == ValidationMode.Auto) Validate(control); };
                rules[control] = rule;
            }
        }

        public ValidationRule GetValidationRule(Control control)
        {
            ValidationRule rule;
            return rules.TryGetValue(control, out rule) ? rule : null;
        }

        public bool Validate()
        {
            bool ok = true;
            foreach (Control control in rules.Keys)
                ok &= Validate(control);
            return ok;
        }

        public bool Validate(Control control)
        {
            ValidationRule rule = GetValidationRule(control);
            if (rule == null) return true;
            BaseEdit edit = control as BaseEdit;
            object value = edit != null ? edit.EditValue : control.Text;
            bool ok = rule.Validate(control, value);
            SetError(control, ok ? "" : rule.ErrorText);
            return ok;
        }
    }
}
