// Stand-in for DevExpress.Data.Filtering: holds only the members this project calls.
// A criteria is a tree of operators that can be evaluated against an object's properties,
// written as text and read back from text (CriteriaOperator.Parse).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace DevExpress.Data.Filtering
{
    public abstract class CriteriaOperator
    {
        /// <summary>The value of this operand or condition for the given object.</summary>
        public abstract object Evaluate(object obj);

        /// <summary>True when the condition holds for the object.</summary>
        public bool Fit(object obj)
        {
            object v = Evaluate(obj);
            return v is bool && (bool)v;
        }

        public static CriteriaOperator Parse(string criteria, params object[] parameters)
        {
            if (string.IsNullOrEmpty(criteria) || criteria.Trim().Length == 0) return null;
            return new CriteriaParser(criteria, parameters).ParseAll();
        }

        public static string ToString(CriteriaOperator criteria)
        {
            return ReferenceEquals(criteria, null) ? string.Empty : criteria.ToString();
        }

        internal static object GetMember(object obj, string path)
        {
            foreach (string name in path.Split('.'))
            {
                if (obj == null) return null;
                var prop = obj.GetType().GetProperty(name);
                if (prop != null) { obj = prop.GetValue(obj, null); continue; }
                var field = obj.GetType().GetField(name);
                if (field == null) throw new InvalidOperationException("Property '" + name + "' not found on " + obj.GetType().Name);
                obj = field.GetValue(obj);
            }
            return obj;
        }

        internal static int Compare(object a, object b)
        {
            if (a == null || b == null) return a == null ? (b == null ? 0 : -1) : 1;
            if (a.GetType() != b.GetType() && a is IConvertible && b is IConvertible && !(a is string) && !(b is string))
            {
                if (a is DateTime || b is DateTime)
                    return Convert.ToDateTime(a, CultureInfo.InvariantCulture).CompareTo(Convert.ToDateTime(b, CultureInfo.InvariantCulture));
                if (!(a is Enum) && !(b is Enum))
                    return Convert.ToDecimal(a, CultureInfo.InvariantCulture).CompareTo(Convert.ToDecimal(b, CultureInfo.InvariantCulture));
            }
            if (a is Guid && b is string) b = new Guid((string)b);
            if (a is string && b is Guid) a = new Guid((string)a);
            if (a is Enum && !(b is Enum)) a = Convert.ToInt64(a);
            if (b is Enum && !(a is Enum)) b = Convert.ToInt64(b);
            if (a is string || b is string) return string.Compare(a.ToString(), b.ToString(), StringComparison.OrdinalIgnoreCase);
            IComparable c = a as IComparable;
            if (c != null && a.GetType() == b.GetType()) return c.CompareTo(b);
            return Equals(a, b) ? 0 : string.CompareOrdinal(a.ToString(), b.ToString());
        }
    }

    public class OperandProperty : CriteriaOperator
    {
        public OperandProperty() { }
        public OperandProperty(string propertyName) { PropertyName = propertyName; }
        public string PropertyName { get; set; }
        public override object Evaluate(object obj) { return GetMember(obj, PropertyName); }
        public override string ToString() { return "[" + PropertyName + "]"; }
    }

    public class OperandValue : CriteriaOperator
    {
        public OperandValue() { }
        public OperandValue(object value) { Value = value; }
        public object Value { get; set; }
        public override object Evaluate(object obj) { return Value; }

        public override string ToString()
        {
            if (Value == null) return "null";
            if (Value is string) return "'" + ((string)Value).Replace("'", "''") + "'";
            if (Value is bool) return (bool)Value ? "True" : "False";
            if (Value is DateTime) return "#" + ((DateTime)Value).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "#";
            if (Value is Guid) return "{" + Value + "}";
            if (Value is Enum) return Convert.ToInt64(Value).ToString(CultureInfo.InvariantCulture);
            IFormattable f = Value as IFormattable;
            return f != null ? f.ToString(null, CultureInfo.InvariantCulture) : "'" + Value + "'";
        }
    }

    /// <summary>
    /// Only comparisons and Like are defined. The library's enum also has arithmetic and bitwise
    /// operators, and neither the parser nor Evaluate here handles any of them.
    /// </summary>
    public enum BinaryOperatorType { Equal, NotEqual, Greater, Less, LessOrEqual, GreaterOrEqual, Like }

    public class BinaryOperator : CriteriaOperator
    {
        public BinaryOperator(CriteriaOperator leftOperand, CriteriaOperator rightOperand, BinaryOperatorType type)
        {
            LeftOperand = leftOperand; RightOperand = rightOperand; OperatorType = type;
        }
        public BinaryOperator(string propertyName, object value, BinaryOperatorType type)
            : this(new OperandProperty(propertyName), new OperandValue(value), type) { }
        public BinaryOperator(string propertyName, object value)
            : this(propertyName, value, BinaryOperatorType.Equal) { }

        public CriteriaOperator LeftOperand { get; set; }
        public CriteriaOperator RightOperand { get; set; }
        public BinaryOperatorType OperatorType { get; set; }

        public override object Evaluate(object obj)
        {
            object l = LeftOperand.Evaluate(obj), r = RightOperand.Evaluate(obj);
            switch (OperatorType)
            {
                case BinaryOperatorType.Equal: return Compare(l, r) == 0;
                case BinaryOperatorType.NotEqual: return Compare(l, r) != 0;
                case BinaryOperatorType.Greater: return Compare(l, r) > 0;
                case BinaryOperatorType.Less: return Compare(l, r) < 0;
                case BinaryOperatorType.LessOrEqual: return Compare(l, r) <= 0;
                case BinaryOperatorType.GreaterOrEqual: return Compare(l, r) >= 0;
                default:
                    if (l == null || r == null) return false;
                    string pattern = "^" + System.Text.RegularExpressions.Regex.Escape(r.ToString()).Replace("%", ".*").Replace("_", ".") + "$";
                    return System.Text.RegularExpressions.Regex.IsMatch(l.ToString(), pattern, System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Singleline);
            }
        }

        private static readonly string[] Signs = { "=", "<>", ">", "<", "<=", ">=", "Like" };

        public override string ToString()
        {
            return LeftOperand + " " + Signs[(int)OperatorType] + " " + RightOperand;
        }
    }

    public enum GroupOperatorType { And, Or }

    public class CriteriaOperatorCollection : List<CriteriaOperator> { }

    public class GroupOperator : CriteriaOperator
    {
        private readonly CriteriaOperatorCollection operands = new CriteriaOperatorCollection();

        public GroupOperator() { }
        public GroupOperator(params CriteriaOperator[] operands) : this(GroupOperatorType.And, operands) { }
        public GroupOperator(GroupOperatorType type, params CriteriaOperator[] operands)
        {
            OperatorType = type;
            this.operands.AddRange(operands);
        }

        public GroupOperatorType OperatorType { get; set; }
        public CriteriaOperatorCollection Operands { get { return operands; } }

        public override object Evaluate(object obj)
        {
            var present = operands.Where(o => !ReferenceEquals(o, null)).ToList();
            if (OperatorType == GroupOperatorType.And) return present.All(o => o.Fit(obj));
            return present.Any(o => o.Fit(obj));
        }

        public override string ToString()
        {
            var present = operands.Where(o => !ReferenceEquals(o, null)).Select(o => "(" + o + ")").ToArray();
            return string.Join(OperatorType == GroupOperatorType.And ? " And " : " Or ", present);
        }
    }

    /// <summary>
    /// The library's enum also has Plus and BitwiseNot, which are missing here. The parser here
    /// never produces Minus, because a leading '-' is read as part of a number; "-5" becomes the
    /// value -5, and "-[A]" fails to parse.
    /// </summary>
    public enum UnaryOperatorType { Not, IsNull, Minus }

    public class UnaryOperator : CriteriaOperator
    {
        public UnaryOperator(UnaryOperatorType type, CriteriaOperator operand) { OperatorType = type; Operand = operand; }
        public UnaryOperator(UnaryOperatorType type, string propertyName) : this(type, new OperandProperty(propertyName)) { }

        public UnaryOperatorType OperatorType { get; set; }
        public CriteriaOperator Operand { get; set; }

        public override object Evaluate(object obj)
        {
            switch (OperatorType)
            {
                case UnaryOperatorType.Not: return !Operand.Fit(obj);
                case UnaryOperatorType.IsNull:
                    object v = Operand.Evaluate(obj);
                    return v == null || v is DBNull;
                default: return -Convert.ToDecimal(Operand.Evaluate(obj), CultureInfo.InvariantCulture);
            }
        }

        public override string ToString()
        {
            switch (OperatorType)
            {
                case UnaryOperatorType.Not: return "Not (" + Operand + ")";
                case UnaryOperatorType.IsNull: return Operand + " Is Null";
                default: return "-" + Operand;
            }
        }
    }

    /// <summary>True when the collection property holds an element that fits the condition.</summary>
    public class ContainsOperator : CriteriaOperator
    {
        public ContainsOperator(string collectionProperty, CriteriaOperator condition)
            : this(new OperandProperty(collectionProperty), condition) { }
        public ContainsOperator(OperandProperty collectionProperty, CriteriaOperator condition)
        {
            CollectionProperty = collectionProperty; Condition = condition;
        }

        public OperandProperty CollectionProperty { get; set; }
        public CriteriaOperator Condition { get; set; }

        public override object Evaluate(object obj)
        {
            IEnumerable items = CollectionProperty.Evaluate(obj) as IEnumerable;
            if (items == null) return false;
            foreach (object item in items)
                if (ReferenceEquals(Condition, null) || Condition.Fit(item)) return true;
            return false;
        }

        public override string ToString()
        {
            return CollectionProperty + "[" + (ReferenceEquals(Condition, null) ? "" : Condition.ToString()) + "]";
        }
    }

    public class InOperator : CriteriaOperator
    {
        private readonly CriteriaOperatorCollection operands = new CriteriaOperatorCollection();

        public InOperator(CriteriaOperator leftOperand, IEnumerable<CriteriaOperator> operands)
        {
            LeftOperand = leftOperand;
            this.operands.AddRange(operands);
        }
        public InOperator(string propertyName, ICollection values)
            : this(new OperandProperty(propertyName), values.Cast<object>().Select(v => (CriteriaOperator)new OperandValue(v))) { }

        public CriteriaOperator LeftOperand { get; set; }
        public CriteriaOperatorCollection Operands { get { return operands; } }

        public override object Evaluate(object obj)
        {
            object l = LeftOperand.Evaluate(obj);
            return operands.Any(o => Compare(l, o.Evaluate(obj)) == 0);
        }

        public override string ToString()
        {
            return LeftOperand + " In (" + string.Join(", ", operands.Select(o => o.ToString()).ToArray()) + ")";
        }
    }

    /// <summary>Reads the text that the operators' ToString writes (and '?' parameters).</summary>
    internal class CriteriaParser
    {
        private readonly string text;
        private readonly object[] parameters;
        private int pos, paramIndex;

        public CriteriaParser(string text, object[] parameters)
        {
            this.text = text;
            this.parameters = parameters ?? new object[0];
        }

        public CriteriaOperator ParseAll()
        {
            CriteriaOperator result = ParseOr();
            SkipSpace();
            if (pos < text.Length) throw Error("unexpected '" + text.Substring(pos) + "'");
            return result;
        }

        /// <summary>
        /// Every parse error here is a FormatException, while DevExpress reports parse errors with
        /// its own CriteriaParserException, so a catch block written for the library's type will
        /// not catch these.
        /// </summary>
        private Exception Error(string message)
        {
            return new FormatException("Criteria '" + text + "': " + message + " at " + pos);
        }

        private void SkipSpace() { while (pos < text.Length && char.IsWhiteSpace(text[pos])) pos++; }

        private bool TryWord(string word)
        {
            SkipSpace();
            if (string.Compare(text, pos, word, 0, word.Length, StringComparison.OrdinalIgnoreCase) != 0) return false;
            int end = pos + word.Length;
            if (char.IsLetter(word[word.Length - 1]) && end < text.Length && (char.IsLetterOrDigit(text[end]) || text[end] == '_')) return false;
            pos = end;
            return true;
        }

        private CriteriaOperator ParseOr()
        {
            CriteriaOperator left = ParseAnd();
            while (TryWord("Or") || TryWord("||"))
                left = Join(GroupOperatorType.Or, left, ParseAnd());
            return left;
        }

        private CriteriaOperator ParseAnd()
        {
            CriteriaOperator left = ParseNot();
            while (TryWord("And") || TryWord("&&"))
                left = Join(GroupOperatorType.And, left, ParseNot());
            return left;
        }

        private static CriteriaOperator Join(GroupOperatorType type, CriteriaOperator left, CriteriaOperator right)
        {
            GroupOperator g = left as GroupOperator;
            if (g != null && g.OperatorType == type) { g.Operands.Add(right); return g; }
            return new GroupOperator(type, left, right);
        }

        private CriteriaOperator ParseNot()
        {
            if (TryWord("Not") || TryWord("!")) return new UnaryOperator(UnaryOperatorType.Not, ParseNot());
            return ParseComparison();
        }

        private CriteriaOperator ParseComparison()
        {
            CriteriaOperator left = ParseOperand();
            if (TryWord("Is"))
            {
                bool not = TryWord("Not");
                if (!TryWord("Null")) throw Error("Null expected");
                CriteriaOperator isNull = new UnaryOperator(UnaryOperatorType.IsNull, left);
                return not ? new UnaryOperator(UnaryOperatorType.Not, isNull) : isNull;
            }
            if (TryWord("In"))
            {
                if (!TryWord("(")) throw Error("'(' expected");
                var list = new List<CriteriaOperator>();
                if (!TryWord(")"))
                {
                    do list.Add(ParseOperand()); while (TryWord(","));
                    if (!TryWord(")")) throw Error("')' expected");
                }
                return new InOperator(left, list);
            }
            string[] signs = { "<>", "!=", "<=", ">=", "==", "=", "<", ">", "Like" };
            BinaryOperatorType[] types = { BinaryOperatorType.NotEqual, BinaryOperatorType.NotEqual, BinaryOperatorType.LessOrEqual,
                BinaryOperatorType.GreaterOrEqual, BinaryOperatorType.Equal, BinaryOperatorType.Equal, BinaryOperatorType.Less,
                BinaryOperatorType.Greater, BinaryOperatorType.Like };
            for (int i = 0; i < signs.Length; i++)
                if (TryWord(signs[i])) return new BinaryOperator(left, ParseOperand(), types[i]);
            return left;
        }

        /// <summary>
        /// Function calls such as Contains(...) or StartsWith(...), Between, and arithmetic from
        /// the library's criteria syntax are not read. For example, "Contains([A], 'x')" is read as
        /// the property Contains, and ParseAll then throws on the leftover "(".
        /// </summary>
        private CriteriaOperator ParseOperand()
        {
            SkipSpace();
            if (pos >= text.Length) throw Error("operand expected");
            char c = text[pos];
            if (c == '(')
            {
                pos++;
                CriteriaOperator inner = ParseOr();
                if (!TryWord(")")) throw Error("')' expected");
                return inner;
            }
            if (c == '[')
            {
                int end = text.IndexOf(']', pos);
                if (end < 0) throw Error("']' expected");
                var prop = new OperandProperty(text.Substring(pos + 1, end - pos - 1));
                pos = end + 1;
                if (pos < text.Length && text[pos] == '[')
                {
                    pos++;
                    CriteriaOperator cond = null;
                    if (!TryWord("]")) { cond = ParseOr(); if (!TryWord("]")) throw Error("']' expected"); }
                    return new ContainsOperator(prop, cond);
                }
                return prop;
            }
            if (c == '\'')
            {
                var sb = new StringBuilder();
                pos++;
                while (true)
                {
                    if (pos >= text.Length) throw Error("unterminated string");
                    if (text[pos] == '\'')
                    {
                        if (pos + 1 < text.Length && text[pos + 1] == '\'') { sb.Append('\''); pos += 2; continue; }
                        pos++;
                        break;
                    }
                    sb.Append(text[pos++]);
                }
                return new OperandValue(sb.ToString());
            }
            if (c == '#')
            {
                int end = text.IndexOf('#', pos + 1);
                if (end < 0) throw Error("'#' expected");
                var date = DateTime.Parse(text.Substring(pos + 1, end - pos - 1), CultureInfo.InvariantCulture);
                pos = end + 1;
                return new OperandValue(date);
            }
            if (c == '{')
            {
                int end = text.IndexOf('}', pos);
                if (end < 0) throw Error("'}' expected");
                var guid = new Guid(text.Substring(pos + 1, end - pos - 1));
                pos = end + 1;
                return new OperandValue(guid);
            }
            if (c == '?')
            {
                pos++;
                if (paramIndex >= parameters.Length) throw Error("missing parameter");
                return new OperandValue(parameters[paramIndex++]);
            }
            // Numbers are read as digits and dots only, so the library's type suffixes such as m
            // or L, and exponents, are not understood. "12" becomes an int, "3000000000" becomes a
            // long, and "1.5" becomes a decimal.
            if (char.IsDigit(c) || c == '-' || c == '.')
            {
                int start = pos++;
                while (pos < text.Length && (char.IsDigit(text[pos]) || text[pos] == '.')) pos++;
                string number = text.Substring(start, pos - start);
                if (number.Contains(".")) return new OperandValue(decimal.Parse(number, CultureInfo.InvariantCulture));
                long l = long.Parse(number, CultureInfo.InvariantCulture);
                return new OperandValue(l >= int.MinValue && l <= int.MaxValue ? (object)(int)l : l);
            }
            if (TryWord("True")) return new OperandValue(true);
            if (TryWord("False")) return new OperandValue(false);
            if (TryWord("Null")) return new OperandValue(null);
            if (char.IsLetter(c) || c == '_')
            {
                int start = pos;
                while (pos < text.Length && (char.IsLetterOrDigit(text[pos]) || text[pos] == '_' || text[pos] == '.')) pos++;
                return new OperandProperty(text.Substring(start, pos - start));
            }
            throw Error("unexpected '" + c + "'");
        }
    }
}
