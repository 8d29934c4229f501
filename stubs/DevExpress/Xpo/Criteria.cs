// Stand-in for the criteria language of DevExpress.Data.Filtering: object model, parser and text form.
using System.Collections;
using System.Globalization;
using System.Text;

namespace DevExpress.Data.Filtering
{
    public enum BinaryOperatorType { Equal, NotEqual, Greater, Less, LessOrEqual, GreaterOrEqual, Like, BitwiseAnd, BitwiseOr, BitwiseXor, Divide, Modulo, Multiply, Plus, Minus }
    public enum UnaryOperatorType { BitwiseNot, Plus, Minus, Not, IsNull }
    public enum GroupOperatorType { And, Or }
    public enum Aggregate { Exists, Count, Max, Min, Avg, Sum, Single }
    public enum FunctionOperatorType
    {
        None, Custom, CustomNonDeterministic, Iif, IsNull, IsNullOrEmpty, Trim, Len, Substring, Upper, Lower, Concat, Ascii, Char, ToStr, Replace, Reverse, Insert, CharIndex, Remove,
        Abs, Sqr, Cos, Sin, Atn, Exp, Log, Rnd, Tan, Power, Sign, Round, Ceiling, Floor, Max, Min, ToInt, ToLong, ToFloat, ToDouble, ToDecimal,
        LocalDateTimeThisYear, LocalDateTimeThisMonth, LocalDateTimeLastWeek, LocalDateTimeThisWeek, LocalDateTimeYesterday, LocalDateTimeToday, LocalDateTimeNow, LocalDateTimeTomorrow,
        LocalDateTimeDayAfterTomorrow, LocalDateTimeNextWeek, LocalDateTimeTwoWeeksAway, LocalDateTimeNextMonth, LocalDateTimeNextYear,
        AddTicks, AddMilliSeconds, AddSeconds, AddMinutes, AddHours, AddDays, AddMonths, AddYears, DateDiffTick, DateDiffSecond, DateDiffMinute, DateDiffHour, DateDiffDay, DateDiffMonth, DateDiffYear,
        GetDate, GetMilliSecond, GetSecond, GetMinute, GetHour, GetDay, GetMonth, GetYear, GetDayOfWeek, GetDayOfYear, GetTimeOfDay, Now, UtcNow, Today,
        StartsWith, EndsWith, Contains, PadLeft, PadRight
    }

    public interface ICustomFunctionOperator
    {
        string Name { get; }
        object Evaluate(params object[] operands);
        Type ResultType(params Type[] operands);
    }

    public class CriteriaOperatorCollection : List<CriteriaOperator>
    {
        public CriteriaOperatorCollection() { }
        public CriteriaOperatorCollection(IEnumerable<CriteriaOperator> items) : base(items) { }
    }

    public abstract class CriteriaOperator
    {
        internal static readonly Dictionary<string, ICustomFunctionOperator> CustomFunctions = new(StringComparer.OrdinalIgnoreCase);

        public static void RegisterCustomFunction(ICustomFunctionOperator function) { lock (CustomFunctions) CustomFunctions[function.Name] = function; }
        public static ICustomFunctionOperator GetCustomFunction(string name) { lock (CustomFunctions) return CustomFunctions.TryGetValue(name, out var f) ? f : null; }

        public static CriteriaOperator Parse(string criteria, params object[] parameters)
        {
            if (string.IsNullOrWhiteSpace(criteria)) return null;
            return new CriteriaParser(criteria, parameters ?? new object[] { null }).ParseAll();
        }

        public static CriteriaOperator Parse(string criteria, out OperandValue[] criteriaParametersList)
        {
            var parser = new CriteriaParser(criteria, null) { Placeholders = new List<OperandValue>() };
            var result = string.IsNullOrWhiteSpace(criteria) ? null : parser.ParseAll();
            criteriaParametersList = parser.Placeholders.ToArray();
            return result;
        }

        public static CriteriaOperator And(params CriteriaOperator[] operands) => GroupOperator.Combine(GroupOperatorType.And, operands);
        public static CriteriaOperator And(IEnumerable<CriteriaOperator> operands) => GroupOperator.Combine(GroupOperatorType.And, operands);
        public static CriteriaOperator Or(params CriteriaOperator[] operands) => GroupOperator.Combine(GroupOperatorType.Or, operands);
        public static CriteriaOperator Or(IEnumerable<CriteriaOperator> operands) => GroupOperator.Combine(GroupOperatorType.Or, operands);
        public static bool CriterionEquals(CriteriaOperator a, CriteriaOperator b) => ReferenceEquals(a, b) || (a is not null && b is not null && a.ToString() == b.ToString());
        public static string ToString(CriteriaOperator criteria) => criteria?.ToString() ?? string.Empty;
        public static bool ReferenceEqualsNull(CriteriaOperator criteria) => criteria is null;

        internal abstract void Write(StringBuilder sb);
        public override string ToString() { var sb = new StringBuilder(); Write(sb); return sb.ToString(); }
        public string LegacyToString() => ToString();
        public override bool Equals(object obj) => obj is CriteriaOperator c && c.GetType() == GetType() && c.ToString() == ToString();
        public override int GetHashCode() => ToString().GetHashCode();

        internal static void WriteOperand(StringBuilder sb, CriteriaOperator op)
        {
            if (op is null) { sb.Append("null"); return; }
            bool wrap = op is GroupOperator || op is BinaryOperator || op is InOperator || op is BetweenOperator || (op is UnaryOperator u && u.OperatorType != UnaryOperatorType.Minus);
            if (wrap) sb.Append('(');
            op.Write(sb);
            if (wrap) sb.Append(')');
        }
    }

    public class OperandProperty : CriteriaOperator
    {
        public OperandProperty() { }
        public OperandProperty(string propertyName) { PropertyName = propertyName; }
        public string PropertyName { get; set; }
        internal override void Write(StringBuilder sb) => sb.Append('[').Append(PropertyName).Append(']');
    }

    public class OperandValue : CriteriaOperator
    {
        public OperandValue() { }
        public OperandValue(object value) { Value = value; }
        public virtual object Value { get; set; }
        public static implicit operator OperandValue(DateTime value) => new(value);
        internal override void Write(StringBuilder sb) => sb.Append(FormatValue(Value));

        internal static string FormatValue(object v)
        {
            switch (v)
            {
                case null: return "null";
                case string s: return "'" + s.Replace("'", "''") + "'";
                case char c: return "'" + (c == '\'' ? "''" : c.ToString()) + "'c";
                case bool b: return b ? "True" : "False";
                case DateTime d: return "#" + (d.TimeOfDay == TimeSpan.Zero ? d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : d.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture)) + "#";
                case Guid g: return "{" + g.ToString() + "}";
                case decimal m: return m.ToString(CultureInfo.InvariantCulture) + "m";
                case double dd: return dd.ToString("R", CultureInfo.InvariantCulture);
                case float f: return f.ToString("R", CultureInfo.InvariantCulture) + "f";
                case long l: return l.ToString(CultureInfo.InvariantCulture) + "L";
                case Enum e: return Convert.ToInt64(e).ToString(CultureInfo.InvariantCulture);
                case IFormattable fm: return fm.ToString(null, CultureInfo.InvariantCulture);
                default: return "'" + v.ToString().Replace("'", "''") + "'";
            }
        }
    }

    public class ConstantValue : OperandValue
    {
        public ConstantValue() { }
        public ConstantValue(object value) : base(value) { }
    }

    public class OperandParameter : OperandValue
    {
        public OperandParameter() { }
        public OperandParameter(string parameterName, object value = null) : base(value) { ParameterName = parameterName; }
        public string ParameterName { get; set; }
    }

    public class BinaryOperator : CriteriaOperator
    {
        public BinaryOperator() { }
        public BinaryOperator(CriteriaOperator left, CriteriaOperator right, BinaryOperatorType type = BinaryOperatorType.Equal) { LeftOperand = left; RightOperand = right; OperatorType = type; }
        public BinaryOperator(string propertyName, object value, BinaryOperatorType type = BinaryOperatorType.Equal) : this(new OperandProperty(propertyName), value as CriteriaOperator ?? new OperandValue(value), type) { }
        public CriteriaOperator LeftOperand { get; set; }
        public CriteriaOperator RightOperand { get; set; }
        public BinaryOperatorType OperatorType { get; set; }
        internal static string Symbol(BinaryOperatorType t) => t switch
        {
            BinaryOperatorType.Equal => "=", BinaryOperatorType.NotEqual => "<>", BinaryOperatorType.Greater => ">", BinaryOperatorType.Less => "<",
            BinaryOperatorType.LessOrEqual => "<=", BinaryOperatorType.GreaterOrEqual => ">=", BinaryOperatorType.Like => "Like", BinaryOperatorType.BitwiseAnd => "&",
            BinaryOperatorType.BitwiseOr => "|", BinaryOperatorType.BitwiseXor => "^", BinaryOperatorType.Divide => "/", BinaryOperatorType.Modulo => "%",
            BinaryOperatorType.Multiply => "*", BinaryOperatorType.Plus => "+", _ => "-"
        };
        internal override void Write(StringBuilder sb) { WriteOperand(sb, LeftOperand); sb.Append(' ').Append(Symbol(OperatorType)).Append(' '); WriteOperand(sb, RightOperand); }
    }

    public class UnaryOperator : CriteriaOperator
    {
        public UnaryOperator() { }
        public UnaryOperator(UnaryOperatorType type, CriteriaOperator operand) { OperatorType = type; Operand = operand; }
        public UnaryOperator(UnaryOperatorType type, string propertyName) : this(type, new OperandProperty(propertyName)) { }
        public CriteriaOperator Operand { get; set; }
        public UnaryOperatorType OperatorType { get; set; }
        internal override void Write(StringBuilder sb)
        {
            switch (OperatorType)
            {
                case UnaryOperatorType.IsNull: WriteOperand(sb, Operand); sb.Append(" Is Null"); break;
                case UnaryOperatorType.Not:
                    if (Operand is UnaryOperator u && u.OperatorType == UnaryOperatorType.IsNull) { WriteOperand(sb, u.Operand); sb.Append(" Is Not Null"); }
                    else { sb.Append("Not "); WriteOperand(sb, Operand); }
                    break;
                case UnaryOperatorType.Minus: sb.Append('-'); WriteOperand(sb, Operand); break;
                case UnaryOperatorType.Plus: sb.Append('+'); WriteOperand(sb, Operand); break;
                default: sb.Append('~'); WriteOperand(sb, Operand); break;
            }
        }
    }

    public class NotOperator : UnaryOperator
    {
        public NotOperator() : base(UnaryOperatorType.Not, (CriteriaOperator)null) { }
        public NotOperator(CriteriaOperator operand) : base(UnaryOperatorType.Not, operand) { }
    }

    public class NullOperator : UnaryOperator
    {
        public NullOperator() : base(UnaryOperatorType.IsNull, (CriteriaOperator)null) { }
        public NullOperator(CriteriaOperator operand) : base(UnaryOperatorType.IsNull, operand) { }
        public NullOperator(string propertyName) : base(UnaryOperatorType.IsNull, new OperandProperty(propertyName)) { }
    }

    public class GroupOperator : CriteriaOperator
    {
        public GroupOperator() { }
        public GroupOperator(params CriteriaOperator[] operands) : this(GroupOperatorType.And, operands) { }
        public GroupOperator(GroupOperatorType type, params CriteriaOperator[] operands) : this(type, (IEnumerable<CriteriaOperator>)operands) { }
        public GroupOperator(GroupOperatorType type, IEnumerable<CriteriaOperator> operands) { OperatorType = type; Operands.AddRange((operands ?? Enumerable.Empty<CriteriaOperator>()).Where(o => o is not null)); }
        public GroupOperatorType OperatorType { get; set; }
        public CriteriaOperatorCollection Operands { get; } = new();

        public static new CriteriaOperator And(params CriteriaOperator[] operands) => Combine(GroupOperatorType.And, operands);
        public static new CriteriaOperator And(IEnumerable<CriteriaOperator> operands) => Combine(GroupOperatorType.And, operands);
        public static new CriteriaOperator Or(params CriteriaOperator[] operands) => Combine(GroupOperatorType.Or, operands);
        public static new CriteriaOperator Or(IEnumerable<CriteriaOperator> operands) => Combine(GroupOperatorType.Or, operands);
        public static CriteriaOperator Combine(GroupOperatorType type, IEnumerable<CriteriaOperator> operands)
        {
            var list = new List<CriteriaOperator>();
            foreach (var op in operands ?? Enumerable.Empty<CriteriaOperator>())
            {
                if (op is null) continue;
                if (op is GroupOperator g && g.OperatorType == type) list.AddRange(g.Operands); else list.Add(op);
            }
            if (list.Count == 0) return null;
            if (list.Count == 1) return list[0];
            return new GroupOperator(type, list);
        }
        internal override void Write(StringBuilder sb)
        {
            for (int i = 0; i < Operands.Count; i++)
            {
                if (i > 0) sb.Append(OperatorType == GroupOperatorType.And ? " And " : " Or ");
                WriteOperand(sb, Operands[i]);
            }
        }
    }

    public class InOperator : CriteriaOperator
    {
        public InOperator() { }
        public InOperator(CriteriaOperator leftOperand, params CriteriaOperator[] operands) : this(leftOperand, (IEnumerable<CriteriaOperator>)operands) { }
        public InOperator(CriteriaOperator leftOperand, IEnumerable<CriteriaOperator> operands) { LeftOperand = leftOperand; Operands.AddRange(operands); }
        public InOperator(string propertyName, IEnumerable values) : this(new OperandProperty(propertyName), values.Cast<object>().Select(v => v as CriteriaOperator ?? new OperandValue(v))) { }
        public CriteriaOperator LeftOperand { get; set; }
        public CriteriaOperatorCollection Operands { get; } = new();
        internal override void Write(StringBuilder sb)
        {
            WriteOperand(sb, LeftOperand); sb.Append(" In (");
            for (int i = 0; i < Operands.Count; i++) { if (i > 0) sb.Append(", "); WriteOperand(sb, Operands[i]); }
            sb.Append(')');
        }
    }

    public class BetweenOperator : CriteriaOperator
    {
        public BetweenOperator() { }
        public BetweenOperator(CriteriaOperator test, CriteriaOperator begin, CriteriaOperator end) { TestExpression = test; BeginExpression = begin; EndExpression = end; }
        public BetweenOperator(string propertyName, object begin, object end) : this(new OperandProperty(propertyName), new OperandValue(begin), new OperandValue(end)) { }
        public CriteriaOperator TestExpression { get; set; }
        public CriteriaOperator BeginExpression { get; set; }
        public CriteriaOperator EndExpression { get; set; }
        internal override void Write(StringBuilder sb) { WriteOperand(sb, TestExpression); sb.Append(" Between("); WriteOperand(sb, BeginExpression); sb.Append(", "); WriteOperand(sb, EndExpression); sb.Append(')'); }
    }

    public class FunctionOperator : CriteriaOperator
    {
        public FunctionOperator() { }
        public FunctionOperator(FunctionOperatorType type, params CriteriaOperator[] operands) : this(type, (IEnumerable<CriteriaOperator>)operands) { }
        public FunctionOperator(FunctionOperatorType type, IEnumerable<CriteriaOperator> operands) { OperatorType = type; Operands.AddRange(operands); }
        public FunctionOperator(string customFunctionName, params CriteriaOperator[] operands) { OperatorType = FunctionOperatorType.Custom; Operands.Add(new ConstantValue(customFunctionName)); Operands.AddRange(operands); }
        public FunctionOperatorType OperatorType { get; set; }
        public CriteriaOperatorCollection Operands { get; } = new();
        internal override void Write(StringBuilder sb)
        {
            IEnumerable<CriteriaOperator> args = Operands;
            if (OperatorType == FunctionOperatorType.Custom || OperatorType == FunctionOperatorType.CustomNonDeterministic)
            {
                sb.Append((Operands.FirstOrDefault() as OperandValue)?.Value); args = Operands.Skip(1);
            }
            else sb.Append(OperatorType);
            sb.Append('(');
            bool first = true;
            foreach (var a in args) { if (!first) sb.Append(", "); first = false; if (a is null) sb.Append("null"); else a.Write(sb); }
            sb.Append(')');
        }
    }

    public class AggregateOperand : CriteriaOperator
    {
        public AggregateOperand() { }
        public AggregateOperand(OperandProperty collectionProperty, CriteriaOperator aggregatedExpression, Aggregate type, CriteriaOperator condition)
        { CollectionProperty = collectionProperty; AggregatedExpression = aggregatedExpression; AggregateType = type; Condition = condition; }
        public AggregateOperand(string collectionProperty, Aggregate type, CriteriaOperator condition) : this(new OperandProperty(collectionProperty), null, type, condition) { }
        public AggregateOperand(string collectionProperty, Aggregate type) : this(new OperandProperty(collectionProperty), null, type, null) { }
        public AggregateOperand(string collectionProperty, string aggregatedExpression, Aggregate type, CriteriaOperator condition) : this(new OperandProperty(collectionProperty), Parse(aggregatedExpression), type, condition) { }
        public OperandProperty CollectionProperty { get; set; }
        public CriteriaOperator AggregatedExpression { get; set; }
        public Aggregate AggregateType { get; set; }
        public CriteriaOperator Condition { get; set; }
        public bool IsTopLevel => CollectionProperty is null || string.IsNullOrEmpty(CollectionProperty.PropertyName);
        internal override void Write(StringBuilder sb)
        {
            if (!IsTopLevel)
            {
                CollectionProperty.Write(sb); sb.Append('[');
                if (Condition is not null) Condition.Write(sb);
                sb.Append("].");
            }
            sb.Append(AggregateType).Append('(');
            if (AggregatedExpression is not null) AggregatedExpression.Write(sb);
            sb.Append(')');
        }
    }

    public class JoinOperand : CriteriaOperator
    {
        public JoinOperand() { }
        public JoinOperand(string joinTypeName, CriteriaOperator condition) : this(joinTypeName, condition, Aggregate.Exists, null) { }
        public JoinOperand(string joinTypeName, CriteriaOperator condition, Aggregate type, CriteriaOperator aggregatedExpression)
        { JoinTypeName = joinTypeName; Condition = condition; AggregateType = type; AggregatedExpression = aggregatedExpression; }
        public string JoinTypeName { get; set; }
        public CriteriaOperator Condition { get; set; }
        public Aggregate AggregateType { get; set; }
        public CriteriaOperator AggregatedExpression { get; set; }
        internal override void Write(StringBuilder sb)
        {
            sb.Append("[<").Append(JoinTypeName).Append(">][");
            if (Condition is not null) Condition.Write(sb);
            sb.Append("].").Append(AggregateType).Append('(');
            if (AggregatedExpression is not null) AggregatedExpression.Write(sb);
            sb.Append(')');
        }
    }

    public class CriteriaParserException : Exception
    {
        public CriteriaParserException(string message) : base(message) { }
    }

    internal sealed class CriteriaParser
    {
        readonly string _s; readonly object[] _params; int _pos; int _paramIndex;
        public CriteriaParser(string s, object[] parameters) { _s = s; _params = parameters; }

        public CriteriaOperator ParseAll()
        {
            var r = ParseOr();
            SkipWs();
            if (_pos < _s.Length) throw Error("Unexpected text");
            return r;
        }

        Exception Error(string what) => new CriteriaParserException($"{what} at position {_pos} in criteria '{_s}'");
        void SkipWs() { while (_pos < _s.Length && char.IsWhiteSpace(_s[_pos])) _pos++; }
        bool Peek(string tok) { SkipWs(); return string.Compare(_s, _pos, tok, 0, tok.Length, StringComparison.Ordinal) == 0; }
        bool Take(string tok) { if (Peek(tok)) { _pos += tok.Length; return true; } return false; }
        bool PeekWord(string word)
        {
            SkipWs();
            if (string.Compare(_s, _pos, word, 0, word.Length, StringComparison.OrdinalIgnoreCase) != 0) return false;
            int end = _pos + word.Length;
            return end >= _s.Length || !(char.IsLetterOrDigit(_s[end]) || _s[end] == '_');
        }
        bool TakeWord(string word) { if (PeekWord(word)) { _pos += word.Length; return true; } return false; }
        void Expect(string tok) { if (!Take(tok)) throw Error($"'{tok}' expected"); }

        CriteriaOperator ParseOr()
        {
            var left = ParseAnd();
            while (TakeWord("Or") || Take("||")) left = GroupOperator.Combine(GroupOperatorType.Or, new[] { left, ParseAnd() });
            return left;
        }
        CriteriaOperator ParseAnd()
        {
            var left = ParseNot();
            while (TakeWord("And") || Take("&&")) left = GroupOperator.Combine(GroupOperatorType.And, new[] { left, ParseNot() });
            return left;
        }
        CriteriaOperator ParseNot()
        {
            if (TakeWord("Not") || (Peek("!") && !Peek("!=") && Take("!"))) return new NotOperator(ParseNot());
            return ParseComparison();
        }
        CriteriaOperator ParseComparison()
        {
            var left = ParseAdditive();
            while (true)
            {
                if (TakeWord("Is"))
                {
                    bool not = TakeWord("Not");
                    if (!TakeWord("Null")) throw Error("Null expected");
                    left = not ? new NotOperator(new NullOperator(left)) : new NullOperator(left);
                    continue;
                }
                int save = _pos;
                bool negate = TakeWord("Not");
                if (TakeWord("In"))
                {
                    Expect("(");
                    var items = new List<CriteriaOperator>();
                    if (!Take(")")) { do items.Add(ParseOr()); while (Take(",")); Expect(")"); }
                    CriteriaOperator r = new InOperator(left, items);
                    left = negate ? new NotOperator(r) : r; continue;
                }
                if (TakeWord("Like"))
                {
                    CriteriaOperator r = new BinaryOperator(left, ParseAdditive(), BinaryOperatorType.Like);
                    left = negate ? new NotOperator(r) : r; continue;
                }
                if (TakeWord("Between"))
                {
                    Expect("("); var a = ParseOr(); Expect(","); var b = ParseOr(); Expect(")");
                    CriteriaOperator r = new BetweenOperator(left, a, b);
                    left = negate ? new NotOperator(r) : r; continue;
                }
                if (negate) { _pos = save; return left; }
                BinaryOperatorType? t = null;
                if (Take("==") || Take("=")) t = BinaryOperatorType.Equal;
                else if (Take("<>") || Take("!=")) t = BinaryOperatorType.NotEqual;
                else if (Take("<=")) t = BinaryOperatorType.LessOrEqual;
                else if (Take(">=")) t = BinaryOperatorType.GreaterOrEqual;
                else if (Take("<")) t = BinaryOperatorType.Less;
                else if (Take(">")) t = BinaryOperatorType.Greater;
                if (t == null) return left;
                left = new BinaryOperator(left, ParseAdditive(), t.Value);
            }
        }
        CriteriaOperator ParseAdditive()
        {
            var left = ParseMultiplicative();
            while (true)
            {
                if (Take("+")) left = new BinaryOperator(left, ParseMultiplicative(), BinaryOperatorType.Plus);
                else if (Take("-")) left = new BinaryOperator(left, ParseMultiplicative(), BinaryOperatorType.Minus);
                else if (Peek("&") && !Peek("&&") && Take("&")) left = new BinaryOperator(left, ParseMultiplicative(), BinaryOperatorType.BitwiseAnd);
                else if (Peek("|") && !Peek("||") && Take("|")) left = new BinaryOperator(left, ParseMultiplicative(), BinaryOperatorType.BitwiseOr);
                else return left;
            }
        }
        CriteriaOperator ParseMultiplicative()
        {
            var left = ParseUnary();
            while (true)
            {
                if (Take("*")) left = new BinaryOperator(left, ParseUnary(), BinaryOperatorType.Multiply);
                else if (Take("/")) left = new BinaryOperator(left, ParseUnary(), BinaryOperatorType.Divide);
                else if (Take("%")) left = new BinaryOperator(left, ParseUnary(), BinaryOperatorType.Modulo);
                else return left;
            }
        }
        CriteriaOperator ParseUnary()
        {
            if (Take("-"))
            {
                var op = ParseUnary();
                if (op is OperandValue v && v.Value != null && v.Value is IConvertible && !(v.Value is string))
                {
                    switch (v.Value) { case int i: return new OperandValue(-i); case long l: return new OperandValue(-l); case decimal m: return new OperandValue(-m); case double d: return new OperandValue(-d); case float f: return new OperandValue(-f); }
                }
                return new UnaryOperator(UnaryOperatorType.Minus, op);
            }
            if (Take("+")) return ParseUnary();
            if (Take("~")) return new UnaryOperator(UnaryOperatorType.BitwiseNot, ParseUnary());
            return ParsePostfix(ParsePrimary());
        }

        CriteriaOperator ParsePostfix(CriteriaOperator op)
        {
            while (op is OperandProperty prop)
            {
                if (Peek("[") )
                {
                    // [Collection][condition] followed by an optional .Aggregate(expr)
                    Take("[");
                    CriteriaOperator cond = null;
                    if (!Take("]")) { cond = ParseOr(); Expect("]"); }
                    op = ParseAggregateTail(prop, cond, true);
                    continue;
                }
                if (Peek(".") && IsAggregateAhead())
                {
                    Take(".");
                    op = ParseAggregateTail(prop, null, false, alreadyDotted: true);
                    continue;
                }
                break;
            }
            return op;
        }

        bool IsAggregateAhead()
        {
            int save = _pos; Take(".");
            string word = ReadIdentifier();
            SkipWs();
            bool ok = word != null && Enum.TryParse<Aggregate>(word, true, out _) && _pos < _s.Length && _s[_pos] == '(';
            _pos = save; return ok;
        }

        CriteriaOperator ParseAggregateTail(OperandProperty prop, CriteriaOperator cond, bool bracket, bool alreadyDotted = false)
        {
            bool join = prop.PropertyName.StartsWith("<") && prop.PropertyName.EndsWith(">");
            if (alreadyDotted || Take("."))
            {
                string name = ReadIdentifier();
                if (name == null || !Enum.TryParse<Aggregate>(name, true, out var agg)) throw Error("Aggregate expected");
                Expect("(");
                CriteriaOperator expr = null;
                if (!Take(")")) { expr = ParseOr(); Expect(")"); }
                if (join) return new JoinOperand(prop.PropertyName.Substring(1, prop.PropertyName.Length - 2), cond, agg, expr);
                return new AggregateOperand(prop, expr, agg, cond);
            }
            if (join) return new JoinOperand(prop.PropertyName.Substring(1, prop.PropertyName.Length - 2), cond);
            return new AggregateOperand(prop, null, Aggregate.Exists, cond);
        }

        string ReadIdentifier()
        {
            SkipWs();
            int start = _pos;
            while (_pos < _s.Length && (char.IsLetterOrDigit(_s[_pos]) || _s[_pos] == '_')) _pos++;
            return _pos > start ? _s.Substring(start, _pos - start) : null;
        }

        public List<OperandValue> Placeholders;

        object NextParam()
        {
            if (Placeholders != null) { var v = new OperandValue(); Placeholders.Add(v); return v; }
            if (_paramIndex >= _params.Length) throw Error("Not enough parameters");
            return _params[_paramIndex++];
        }

        CriteriaOperator ParsePrimary()
        {
            SkipWs();
            if (_pos >= _s.Length) throw Error("Operand expected");
            char c = _s[_pos];
            if (c == '(') { _pos++; var r = ParseOr(); Expect(")"); return r; }
            if (c == '?') { _pos++; var p = NextParam(); return p as CriteriaOperator ?? new OperandValue(p); }
            if (c == '\'')
            {
                var sb = new StringBuilder(); _pos++;
                while (true)
                {
                    if (_pos >= _s.Length) throw Error("Unterminated string");
                    if (_s[_pos] == '\'') { if (_pos + 1 < _s.Length && _s[_pos + 1] == '\'') { sb.Append('\''); _pos += 2; continue; } _pos++; break; }
                    sb.Append(_s[_pos++]);
                }
                if (_pos < _s.Length && _s[_pos] == 'c' && sb.Length == 1 && (_pos + 1 >= _s.Length || !char.IsLetterOrDigit(_s[_pos + 1]))) { _pos++; return new OperandValue(sb[0]); }
                return new OperandValue(sb.ToString());
            }
            if (c == '#')
            {
                int end = _s.IndexOf('#', _pos + 1);
                if (end < 0) throw Error("Unterminated date");
                var text = _s.Substring(_pos + 1, end - _pos - 1); _pos = end + 1;
                // A date literal that DateTime cannot read throws the FormatException from
                // DateTime.Parse here, unlike DevExpress, which reports malformed criteria text as
                // a CriteriaParserException.
                return new OperandValue(DateTime.Parse(text, CultureInfo.InvariantCulture));
            }
            if (c == '{')
            {
                // A '{' with no closing '}' is not checked here: IndexOf gives -1, and Substring
                // then throws ArgumentOutOfRangeException. A bad Guid throws the FormatException
                // from Guid.Parse. DevExpress reports both cases as a CriteriaParserException.
                int end = _s.IndexOf('}', _pos);
                var g = Guid.Parse(_s.Substring(_pos + 1, end - _pos - 1)); _pos = end + 1;
                return new OperandValue(g);
            }
            if (char.IsDigit(c) || (c == '.' && _pos + 1 < _s.Length && char.IsDigit(_s[_pos + 1]))) return ParseNumber();
            if (c == '[')
            {
                int end = _s.IndexOf(']', _pos);
                if (end < 0) throw Error("Unterminated property");
                var name = _s.Substring(_pos + 1, end - _pos - 1); _pos = end + 1;
                return new OperandProperty(name);
            }
            if (c == '^' || char.IsLetter(c) || c == '_' || c == '@')
            {
                int start = _pos;
                while (_pos < _s.Length && (char.IsLetterOrDigit(_s[_pos]) || _s[_pos] == '_' || _s[_pos] == '.' || _s[_pos] == '^' || _s[_pos] == '@')) _pos++;
                string word = _s.Substring(start, _pos - start).TrimEnd('.');
                _pos = start + word.Length;
                // ^.[Property]: the bracketed property of the parent context
                if (word.Trim('^', '.').Length == 0 && _pos + 1 < _s.Length && _s[_pos] == '.' && _s[_pos + 1] == '[') { _pos++; return new OperandProperty(word + "." + ((OperandProperty)ParsePrimary()).PropertyName); }
                SkipWs();
                if (_pos < _s.Length && _s[_pos] == '(' && word.IndexOf('.') < 0) { _pos++; return ParseFunction(word); }
                switch (word.ToLowerInvariant())
                {
                    case "true": return new OperandValue(true);
                    case "false": return new OperandValue(false);
                    case "null": return new OperandValue(null);
                }
                return new OperandProperty(word);
            }
            throw Error("Unexpected character '" + c + "'");
        }

        CriteriaOperator ParseNumber()
        {
            int start = _pos;
            while (_pos < _s.Length && (char.IsDigit(_s[_pos]) || _s[_pos] == '.')) _pos++;
            if (_pos < _s.Length && (_s[_pos] == 'e' || _s[_pos] == 'E') && _pos + 1 < _s.Length && (char.IsDigit(_s[_pos + 1]) || _s[_pos + 1] == '-' || _s[_pos + 1] == '+'))
            { _pos += 2; while (_pos < _s.Length && char.IsDigit(_s[_pos])) _pos++; }
            string text = _s.Substring(start, _pos - start);
            char suffix = _pos < _s.Length ? char.ToLowerInvariant(_s[_pos]) : '\0';
            var inv = CultureInfo.InvariantCulture;
            switch (suffix)
            {
                case 'm': _pos++; return new OperandValue(decimal.Parse(text, NumberStyles.Float, inv));
                case 'l': _pos++; return new OperandValue(long.Parse(text, inv));
                case 'f': _pos++; return new OperandValue(float.Parse(text, NumberStyles.Float, inv));
                case 'd': _pos++; return new OperandValue(double.Parse(text, NumberStyles.Float, inv));
            }
            if (text.Contains('.') || text.Contains('e') || text.Contains('E')) return new OperandValue(double.Parse(text, NumberStyles.Float, inv));
            if (int.TryParse(text, NumberStyles.Integer, inv, out int i)) return new OperandValue(i);
            return new OperandValue(long.Parse(text, inv));
        }

        CriteriaOperator ParseFunction(string name)
        {
            var args = new List<CriteriaOperator>();
            if (!Take(")")) { do args.Add(ParseOr()); while (Take(",")); Expect(")"); }
            if (Enum.TryParse<Aggregate>(name, true, out var agg) && (agg != Aggregate.Max && agg != Aggregate.Min || args.Count <= 1))
                return new AggregateOperand((OperandProperty)null, args.FirstOrDefault(), agg, null);
            if (Enum.TryParse<FunctionOperatorType>(name, true, out var ft) && ft != FunctionOperatorType.Custom && ft != FunctionOperatorType.None && ft != FunctionOperatorType.CustomNonDeterministic)
                return new FunctionOperator(ft, args);
            return new FunctionOperator(name, args.ToArray());
        }
    }
}
