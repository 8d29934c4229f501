// Stand-in for DevExpress.Data.Filtering.Helpers: evaluates criteria against objects (XPO objects, rows, plain objects).
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using DevExpress.Xpo;

namespace DevExpress.Data.Filtering.Helpers
{
    public class ExpressionEvaluator
    {
        readonly CriteriaEvaluator _engine;
        readonly CriteriaOperator _criteria;
        public ExpressionEvaluator(PropertyDescriptorCollection properties, CriteriaOperator criteria) : this(properties, criteria, false) { }
        public ExpressionEvaluator(PropertyDescriptorCollection properties, CriteriaOperator criteria, bool caseSensitive)
        { _engine = new CriteriaEvaluator { Descriptors = properties, CaseSensitive = caseSensitive }; _criteria = criteria; }
        public ExpressionEvaluator(PropertyDescriptorCollection properties, string criteria) : this(properties, CriteriaOperator.Parse(criteria)) { }
        public object Evaluate(object theObject) => _engine.Evaluate(_criteria, theObject);
        public bool Fit(object theObject) => _engine.Fit(_criteria, theObject);
        public object[] EvaluateOnObjects(IEnumerable objects) => objects.Cast<object>().Select(Evaluate).ToArray();
        public IEnumerable Filter(IEnumerable objects) => objects.Cast<object>().Where(Fit).ToList();
    }

    public abstract class ClientCriteriaLazyPatcherBase
    {
        public class AggregatesCommonProcessingBase
        {
            public CriteriaOperator Process(CriteriaOperator op) => Visit(op);

            protected CriteriaOperator Visit(CriteriaOperator op) => op switch
            {
                null => null,
                FunctionOperator f => Visit(f),
                GroupOperator g => new GroupOperator(g.OperatorType, g.Operands.Select(Visit)),
                BinaryOperator b => new BinaryOperator(Visit(b.LeftOperand), Visit(b.RightOperand), b.OperatorType),
                UnaryOperator u => new UnaryOperator(u.OperatorType, Visit(u.Operand)),
                InOperator i => new InOperator(Visit(i.LeftOperand), i.Operands.Select(Visit)),
                BetweenOperator bt => new BetweenOperator(Visit(bt.TestExpression), Visit(bt.BeginExpression), Visit(bt.EndExpression)),
                AggregateOperand a => new AggregateOperand(a.CollectionProperty, Visit(a.AggregatedExpression), a.AggregateType, Visit(a.Condition)),
                JoinOperand j => new JoinOperand(j.JoinTypeName, Visit(j.Condition), j.AggregateType, Visit(j.AggregatedExpression)),
                _ => op
            };

            public virtual CriteriaOperator Visit(FunctionOperator theOperator) => new FunctionOperator(theOperator.OperatorType, theOperator.Operands.Select(Visit));
        }
    }

    internal sealed class CriteriaEvaluator
    {
        public PropertyDescriptorCollection Descriptors;
        public bool CaseSensitive;
        public Session Session;
        public IList<object> TopLevelSet;

        sealed class Ctx
        {
            public object Obj; public Ctx Parent; public IEnumerable<object> Set;
            public Ctx(object obj, Ctx parent, IEnumerable<object> set = null) { Obj = obj; Parent = parent; Set = set; }
        }

        public object Evaluate(CriteriaOperator op, object obj) => op is null ? null : Eval(op, new Ctx(obj, null, TopLevelSet));
        public bool Fit(CriteriaOperator op, object obj) => op is null || ToBool(Evaluate(op, obj));

        static bool ToBool(object v) => v is bool b ? b : v != null && !(v is DBNull) && IsNumeric(v) && Convert.ToDecimal(v) != 0;

        object Eval(CriteriaOperator op, Ctx ctx)
        {
            switch (op)
            {
                case null: return null;
                case OperandProperty p: return GetPath(ctx, p.PropertyName);
                case OperandValue v: return v.Value is DBNull ? null : v.Value;
                case GroupOperator g:
                    if (g.OperatorType == GroupOperatorType.And) { foreach (var o in g.Operands) if (!ToBool(Eval(o, ctx))) return false; return true; }
                    foreach (var o in g.Operands) if (ToBool(Eval(o, ctx))) return true;
                    return false;
                case UnaryOperator u:
                    {
                        var val = Eval(u.Operand, ctx);
                        switch (u.OperatorType)
                        {
                            case UnaryOperatorType.IsNull: return val == null;
                            case UnaryOperatorType.Not: return !ToBool(val);
                            case UnaryOperatorType.Minus: return val == null ? null : Arith(BinaryOperatorType.Minus, 0, val);
                            case UnaryOperatorType.BitwiseNot: return val == null ? null : ~Convert.ToInt64(val);
                            default: return val;
                        }
                    }
                case BinaryOperator b: return EvalBinary(b, ctx);
                case InOperator i:
                    {
                        var left = Eval(i.LeftOperand, ctx);
                        foreach (var o in i.Operands) if (Compare(left, Eval(o, ctx)) == 0) return true;
                        return false;
                    }
                case BetweenOperator bt:
                    {
                        var v = Eval(bt.TestExpression, ctx);
                        return Compare(v, Eval(bt.BeginExpression, ctx)) >= 0 && Compare(v, Eval(bt.EndExpression, ctx)) <= 0;
                    }
                case FunctionOperator f: return EvalFunction(f, ctx);
                case AggregateOperand a:
                    {
                        IEnumerable<object> items;
                        Ctx itemParent = ctx;
                        if (a.IsTopLevel)
                        {
                            var set = FindSet(ctx);
                            if (set == null) return null;
                            items = set; itemParent = null;
                        }
                        else
                        {
                            var coll = GetPath(ctx, a.CollectionProperty.PropertyName);
                            items = coll is IEnumerable e && !(coll is string) ? e.Cast<object>() : Enumerable.Empty<object>();
                        }
                        return Aggregate(items, a.Condition, a.AggregatedExpression, a.AggregateType, itemParent, ctx);
                    }
                case JoinOperand j:
                    {
                        var session = Session ?? (ctx.Obj as IXPSimpleObject)?.Session;
                        if (session == null) return null;
                        var ci = session.Dictionary.QueryClassInfoByName(j.JoinTypeName);
                        if (ci == null) return null;
                        return Aggregate(session.GetObjects(ci, null, null, 0, false, false).Cast<object>(), j.Condition, j.AggregatedExpression, j.AggregateType, ctx, ctx);
                    }
            }
            throw new NotSupportedException(op.GetType().Name);
        }

        static IEnumerable<object> FindSet(Ctx ctx) { for (var c = ctx; c != null; c = c.Parent) if (c.Set != null) return c.Set; return null; }

        object Aggregate(IEnumerable<object> items, CriteriaOperator condition, CriteriaOperator expr, Aggregate type, Ctx parent, Ctx outer)
        {
            var matching = items.Where(it => condition is null || ToBool(Eval(condition, new Ctx(it, parent)))).ToList();
            switch (type)
            {
                case Filtering.Aggregate.Exists: return matching.Count > 0;
                case Filtering.Aggregate.Count: return matching.Count;
                case Filtering.Aggregate.Single: return matching.Count == 0 ? null : (expr is null ? matching[0] : Eval(expr, new Ctx(matching[0], parent)));
            }
            var values = matching.Select(it => expr is null ? it : Eval(expr, new Ctx(it, parent))).Where(v => v != null).ToList();
            if (values.Count == 0) return null;
            switch (type)
            {
                case Filtering.Aggregate.Max: return values.Aggregate((x, y) => Compare(y, x) > 0 ? y : x);
                case Filtering.Aggregate.Min: return values.Aggregate((x, y) => Compare(y, x) < 0 ? y : x);
                case Filtering.Aggregate.Sum: return values.Skip(1).Aggregate(values[0], (acc, v) => Arith(BinaryOperatorType.Plus, acc, v));
                default:
                    var sum = values.Skip(1).Aggregate(values[0], (acc, v) => Arith(BinaryOperatorType.Plus, acc, v));
                    return sum is double || sum is float ? Convert.ToDouble(sum) / values.Count : (object)(Convert.ToDecimal(sum) / values.Count);
            }
        }

        object EvalBinary(BinaryOperator b, Ctx ctx)
        {
            var l = Eval(b.LeftOperand, ctx); var r = Eval(b.RightOperand, ctx);
            switch (b.OperatorType)
            {
                case BinaryOperatorType.Equal: return Compare(l, r) == 0;
                case BinaryOperatorType.NotEqual: return Compare(l, r) != 0;
                case BinaryOperatorType.Greater: return Compare(l, r) is int g && g > 0;
                case BinaryOperatorType.GreaterOrEqual: return Compare(l, r) is int ge && ge >= 0;
                case BinaryOperatorType.Less: return Compare(l, r) is int ls && ls < 0;
                case BinaryOperatorType.LessOrEqual: return Compare(l, r) is int le && le <= 0;
                case BinaryOperatorType.Like:
                    if (l == null || r == null) return false;
                    return LikeMatch(ToText(l), ToText(r));
                default:
                    if (l == null || r == null) return null;
                    return Arith(b.OperatorType, l, r);
            }
        }

        bool LikeMatch(string value, string pattern)
        {
            var rx = "^" + System.Text.RegularExpressions.Regex.Escape(pattern).Replace("%", ".*").Replace("_", ".") + "$";
            return System.Text.RegularExpressions.Regex.IsMatch(value, rx, (CaseSensitive ? 0 : System.Text.RegularExpressions.RegexOptions.IgnoreCase) | System.Text.RegularExpressions.RegexOptions.Singleline);
        }

        static string ToText(object v) => v switch { null => null, string s => s, IFormattable f => f.ToString(null, CultureInfo.CurrentCulture), _ => v.ToString() };

        internal static bool IsNumeric(object v) => v is int || v is long || v is decimal || v is double || v is float || v is short || v is byte || v is sbyte || v is ushort || v is uint || v is ulong;

        static object Arith(BinaryOperatorType t, object l, object r)
        {
            if (l is Enum) l = Convert.ToInt64(l); if (r is Enum) r = Convert.ToInt64(r);
            if (t == BinaryOperatorType.Plus && (l is string || r is string)) return ToText(l) + ToText(r);
            if (l is DateTime dl)
            {
                if (r is DateTime dr && t == BinaryOperatorType.Minus) return dl - dr;
                if (r is TimeSpan ts) return t == BinaryOperatorType.Minus ? dl - ts : dl + ts;
            }
            if (l is bool lb) l = lb ? 1 : 0; if (r is bool rb) r = rb ? 1 : 0;
            if (l is double || l is float || r is double || r is float)
            {
                double a = Convert.ToDouble(l), c = Convert.ToDouble(r);
                return t switch { BinaryOperatorType.Plus => a + c, BinaryOperatorType.Minus => a - c, BinaryOperatorType.Multiply => a * c, BinaryOperatorType.Divide => a / c, BinaryOperatorType.Modulo => a % c, _ => (object)(double)((long)a & (long)c) };
            }
            bool integral = !(l is decimal) && !(r is decimal);
            if (integral && (t == BinaryOperatorType.BitwiseAnd || t == BinaryOperatorType.BitwiseOr || t == BinaryOperatorType.BitwiseXor))
            {
                long a = Convert.ToInt64(l), c = Convert.ToInt64(r);
                long res = t == BinaryOperatorType.BitwiseAnd ? a & c : t == BinaryOperatorType.BitwiseOr ? a | c : a ^ c;
                return l is long || r is long ? res : (object)(int)res;
            }
            decimal x = Convert.ToDecimal(l), y = Convert.ToDecimal(r);
            decimal result = t switch { BinaryOperatorType.Plus => x + y, BinaryOperatorType.Minus => x - y, BinaryOperatorType.Multiply => x * y, BinaryOperatorType.Divide => integral ? Math.Truncate(x / y) : x / y, BinaryOperatorType.Modulo => x % y, _ => 0 };
            if (!integral) return result;
            if (l is long || r is long) return (long)result;
            return result >= int.MinValue && result <= int.MaxValue ? (int)result : (object)(long)result;
        }

        internal int? Compare(object a, object b)
        {
            a = Normalize(a); b = Normalize(b);
            if (a == null && b == null) return 0;
            if (a == null || b == null) return null;
            if (a is IXPSimpleObject || b is IXPSimpleObject)
            {
                if (a is IXPSimpleObject && b is IXPSimpleObject) return ReferenceEquals(a, b) ? 0 : (int?)null;
                if (a is IXPSimpleObject oa) a = Normalize(oa.ClassInfo.GetId(oa)); else b = Normalize(((IXPSimpleObject)b).ClassInfo.GetId(b));
                if (a == null || b == null) return null;
            }
            if (a is string sa && b is string sb)
                return string.Compare(sa, sb, CultureInfo.CurrentCulture, CaseSensitive ? CompareOptions.None : CompareOptions.IgnoreCase);
            if (IsNumeric(a) && IsNumeric(b))
            {
                if (a is double || a is float || b is double || b is float) return Convert.ToDouble(a).CompareTo(Convert.ToDouble(b));
                return Convert.ToDecimal(a).CompareTo(Convert.ToDecimal(b));
            }
            if (a is bool ba && IsNumeric(b)) return (ba ? 1m : 0m).CompareTo(Convert.ToDecimal(b));
            if (b is bool bb && IsNumeric(a)) return Convert.ToDecimal(a).CompareTo(bb ? 1m : 0m);
            if (a.GetType() == b.GetType() && a is IComparable ca) return ca.CompareTo(b);
            try
            {
                if (a is string s1) a = ConvertText(s1, b.GetType()); else if (b is string s2) b = ConvertText(s2, a.GetType());
                else b = Convert.ChangeType(b, a.GetType(), CultureInfo.InvariantCulture);
                if (a is IComparable c2) return c2.CompareTo(b);
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException) { }
            return a.Equals(b) ? 0 : (int?)null;
        }

        static object ConvertText(string s, Type t)
        {
            if (t == typeof(Guid)) return Guid.Parse(s);
            if (t == typeof(DateTime)) return DateTime.Parse(s, CultureInfo.InvariantCulture);
            if (t == typeof(TimeSpan)) return TimeSpan.Parse(s, CultureInfo.InvariantCulture);
            return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
        }

        static object Normalize(object v)
        {
            if (v is DBNull) return null;
            if (v is Enum) return Convert.ToInt64(v);
            if (v is char c) return c.ToString();
            return v;
        }

        object GetPath(Ctx ctx, string path)
        {
            if (string.IsNullOrEmpty(path)) return ctx.Obj;
            var c = ctx;
            var parts = path.Split('.');
            int i = 0;
            while (i < parts.Length && parts[i] == "^") { c = c.Parent ?? c; i++; }
            object cur = c.Obj;
            bool root = c.Parent == null && ReferenceEquals(c.Obj, ctx.Obj) && ReferenceEquals(c, ctx);
            for (; i < parts.Length; i++)
            {
                if (cur == null) return null;
                var name = parts[i];
                if (name.Equals("This", StringComparison.OrdinalIgnoreCase)) { root = false; continue; }
                // a step cast to a class, <Member>PaymentTypeId: nothing when the object is not of that class
                if (name.StartsWith("<") && name.IndexOf('>') is int close and > 0)
                {
                    var type = name.Substring(1, close - 1);
                    if (!Ancestors(cur.GetType()).Any(t => t.Name == type || t.FullName == type)) return null;
                    name = name.Substring(close + 1);
                    if (name.Length == 0) continue;
                }
                cur = GetMember(cur, name, root);
                root = false;
            }
            return cur is DBNull ? null : cur;
        }

        static IEnumerable<Type> Ancestors(Type t) { for (; t != null; t = t.BaseType) yield return t; }

        object GetMember(object obj, string name, bool root)
        {
            if (root && Descriptors != null)
            {
                var pd = Descriptors.Find(name, false) ?? Descriptors.Find(name, true);
                if (pd != null) return pd.GetValue(obj);
            }
            switch (obj)
            {
                case IXPSimpleObject xo:
                    {
                        var m = xo.ClassInfo.FindMember(name);
                        if (m != null) return m.GetValue(obj);
                        break;
                    }
                case ViewRecord vr: return vr[name];
                case DataRowView drv: return drv.Row.Table.Columns.Contains(name) ? drv[name] : null;
                case DataRow dr: return dr.Table.Columns.Contains(name) ? dr[name] : null;
                case IDictionary<string, object> d: return d.TryGetValue(name, out var dv) ? dv : null;
                case IDictionary nd: return nd.Contains(name) ? nd[name] : null;
            }
            var prop = TypeDescriptor.GetProperties(obj).Find(name, false) ?? TypeDescriptor.GetProperties(obj).Find(name, true);
            if (prop != null) return prop.GetValue(obj);
            return obj.GetType().GetProperty(name)?.GetValue(obj);
        }

        object EvalFunction(FunctionOperator f, Ctx ctx)
        {
            var ops = f.Operands;
            object A(int i) => i < ops.Count ? Eval(ops[i], ctx) : null;
            DateTime? D(int i) { var v = A(i); return v == null ? null : v is DateTime d ? d : Convert.ToDateTime(v, CultureInfo.InvariantCulture); }
            string S(int i) => ToText(A(i));
            switch (f.OperatorType)
            {
                case FunctionOperatorType.Custom:
                case FunctionOperatorType.CustomNonDeterministic:
                    {
                        var name = (ops[0] as OperandValue)?.Value as string;
                        var args = ops.Skip(1).Select(o => Eval(o, ctx)).ToArray();
                        if (string.Equals(name, "IsExactType", StringComparison.OrdinalIgnoreCase))
                            return args[0] != null && args[0].GetType().FullName == args[1] as string;
                        if (string.Equals(name, "IsInstanceOfType", StringComparison.OrdinalIgnoreCase))
                        {
                            for (var t = args[0]?.GetType(); t != null; t = t.BaseType) if (t.FullName == args[1] as string) return true;
                            return false;
                        }
                        var fn = CriteriaOperator.GetCustomFunction(name) ?? throw new InvalidOperationException("Unknown function " + name);
                        return fn.Evaluate(args);
                    }
                case FunctionOperatorType.Iif:
                    for (int i = 0; i + 1 < ops.Count; i += 2) if (ToBool(A(i))) return A(i + 1);
                    return ops.Count % 2 == 1 ? A(ops.Count - 1) : null;
                case FunctionOperatorType.IsNull:
                    if (ops.Count == 1) return A(0) == null;
                    return A(0) ?? A(1);
                case FunctionOperatorType.IsNullOrEmpty: { var v = A(0); return v == null || (v is string s && s.Length == 0); }
                case FunctionOperatorType.Trim: return S(0)?.Trim();
                case FunctionOperatorType.Len: return S(0)?.Length;
                case FunctionOperatorType.Upper: return S(0)?.ToUpper();
                case FunctionOperatorType.Lower: return S(0)?.ToLower();
                case FunctionOperatorType.ToStr: return S(0);
                case FunctionOperatorType.Concat: return string.Concat(ops.Select((o, i) => S(i)));
                case FunctionOperatorType.Substring: { var s = S(0); if (s == null) return null; int st = Convert.ToInt32(A(1)); return ops.Count > 2 ? s.Substring(st, Math.Min(Convert.ToInt32(A(2)), s.Length - st)) : s.Substring(st); }
                case FunctionOperatorType.Replace: return S(0)?.Replace(S(1), S(2));
                case FunctionOperatorType.CharIndex: return S(1)?.IndexOf(S(0), StringComparison.Ordinal) ?? -1;
                case FunctionOperatorType.PadLeft: return S(0)?.PadLeft(Convert.ToInt32(A(1)));
                case FunctionOperatorType.PadRight: return S(0)?.PadRight(Convert.ToInt32(A(1)));
                case FunctionOperatorType.StartsWith: { var s = S(0); var p = S(1); return s != null && p != null && s.StartsWith(p, CaseSensitive ? StringComparison.CurrentCulture : StringComparison.CurrentCultureIgnoreCase); }
                case FunctionOperatorType.EndsWith: { var s = S(0); var p = S(1); return s != null && p != null && s.EndsWith(p, CaseSensitive ? StringComparison.CurrentCulture : StringComparison.CurrentCultureIgnoreCase); }
                case FunctionOperatorType.Contains: { var s = S(0); var p = S(1); return s != null && p != null && s.IndexOf(p, CaseSensitive ? StringComparison.CurrentCulture : StringComparison.CurrentCultureIgnoreCase) >= 0; }
                case FunctionOperatorType.Abs: { var v = A(0); return v == null ? null : v is double d ? Math.Abs(d) : (object)Math.Abs(Convert.ToDecimal(v)); }
                case FunctionOperatorType.Round: { var v = A(0); return v == null ? null : Math.Round(Convert.ToDecimal(v), ops.Count > 1 ? Convert.ToInt32(A(1)) : 0, MidpointRounding.AwayFromZero); }
                case FunctionOperatorType.Floor: { var v = A(0); return v == null ? null : Math.Floor(Convert.ToDecimal(v)); }
                case FunctionOperatorType.Ceiling: { var v = A(0); return v == null ? null : Math.Ceiling(Convert.ToDecimal(v)); }
                case FunctionOperatorType.Max: { var a = A(0); var b = A(1); return Compare(a, b) >= 0 ? a : b; }
                case FunctionOperatorType.Min: { var a = A(0); var b = A(1); return Compare(a, b) <= 0 ? a : b; }
                case FunctionOperatorType.ToInt: { var v = A(0); return v == null ? null : Convert.ToInt32(v, CultureInfo.InvariantCulture); }
                case FunctionOperatorType.ToLong: { var v = A(0); return v == null ? null : Convert.ToInt64(v, CultureInfo.InvariantCulture); }
                case FunctionOperatorType.ToDecimal: { var v = A(0); return v == null ? null : Convert.ToDecimal(v, CultureInfo.InvariantCulture); }
                case FunctionOperatorType.ToDouble: { var v = A(0); return v == null ? null : Convert.ToDouble(v, CultureInfo.InvariantCulture); }
                case FunctionOperatorType.ToFloat: { var v = A(0); return v == null ? null : Convert.ToSingle(v, CultureInfo.InvariantCulture); }
                case FunctionOperatorType.LocalDateTimeToday: case FunctionOperatorType.Today: return DateTime.Today;
                case FunctionOperatorType.LocalDateTimeNow: case FunctionOperatorType.Now: return DateTime.Now;
                case FunctionOperatorType.UtcNow: return DateTime.UtcNow;
                case FunctionOperatorType.LocalDateTimeYesterday: return DateTime.Today.AddDays(-1);
                case FunctionOperatorType.LocalDateTimeTomorrow: return DateTime.Today.AddDays(1);
                case FunctionOperatorType.LocalDateTimeDayAfterTomorrow: return DateTime.Today.AddDays(2);
                case FunctionOperatorType.LocalDateTimeThisMonth: return new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
                case FunctionOperatorType.LocalDateTimeNextMonth: return new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(1);
                case FunctionOperatorType.LocalDateTimeThisYear: return new DateTime(DateTime.Today.Year, 1, 1);
                case FunctionOperatorType.LocalDateTimeNextYear: return new DateTime(DateTime.Today.Year + 1, 1, 1);
                // The week here always starts on Monday, unlike DevExpress, which takes the start
                // of the week from the current culture: on a Wednesday (DayOfWeek 3), (3 + 6) % 7
                // = 2 days back; on a Sunday (0) it is 6 days back.
                case FunctionOperatorType.LocalDateTimeThisWeek: return DateTime.Today.AddDays(-(((int)DateTime.Today.DayOfWeek + 6) % 7));
                case FunctionOperatorType.LocalDateTimeLastWeek: return DateTime.Today.AddDays(-(((int)DateTime.Today.DayOfWeek + 6) % 7) - 7);
                case FunctionOperatorType.LocalDateTimeNextWeek: return DateTime.Today.AddDays(-(((int)DateTime.Today.DayOfWeek + 6) % 7) + 7);
                case FunctionOperatorType.LocalDateTimeTwoWeeksAway: return DateTime.Today.AddDays(-(((int)DateTime.Today.DayOfWeek + 6) % 7) + 14);
                case FunctionOperatorType.GetDate: return D(0)?.Date;
                case FunctionOperatorType.GetYear: return D(0)?.Year;
                case FunctionOperatorType.GetMonth: return D(0)?.Month;
                case FunctionOperatorType.GetDay: return D(0)?.Day;
                case FunctionOperatorType.GetHour: return D(0)?.Hour;
                case FunctionOperatorType.GetMinute: return D(0)?.Minute;
                case FunctionOperatorType.GetSecond: return D(0)?.Second;
                case FunctionOperatorType.GetMilliSecond: return D(0)?.Millisecond;
                case FunctionOperatorType.GetDayOfWeek: return (int?)D(0)?.DayOfWeek;
                case FunctionOperatorType.GetDayOfYear: return D(0)?.DayOfYear;
                case FunctionOperatorType.GetTimeOfDay: return D(0)?.TimeOfDay.Ticks;
                case FunctionOperatorType.AddDays: return D(0)?.AddDays(Convert.ToDouble(A(1)));
                case FunctionOperatorType.AddMonths: return D(0)?.AddMonths(Convert.ToInt32(A(1)));
                case FunctionOperatorType.AddYears: return D(0)?.AddYears(Convert.ToInt32(A(1)));
                case FunctionOperatorType.AddHours: return D(0)?.AddHours(Convert.ToDouble(A(1)));
                case FunctionOperatorType.AddMinutes: return D(0)?.AddMinutes(Convert.ToDouble(A(1)));
                case FunctionOperatorType.AddSeconds: return D(0)?.AddSeconds(Convert.ToDouble(A(1)));
                case FunctionOperatorType.AddMilliSeconds: return D(0)?.AddMilliseconds(Convert.ToDouble(A(1)));
                case FunctionOperatorType.AddTicks: return D(0)?.AddTicks(Convert.ToInt64(A(1)));
                case FunctionOperatorType.DateDiffDay: { var a = D(0); var b = D(1); return a == null || b == null ? null : (int)(b.Value.Date - a.Value.Date).TotalDays; }
                case FunctionOperatorType.DateDiffMonth: { var a = D(0); var b = D(1); return a == null || b == null ? null : (b.Value.Year - a.Value.Year) * 12 + b.Value.Month - a.Value.Month; }
                case FunctionOperatorType.DateDiffYear: { var a = D(0); var b = D(1); return a == null || b == null ? null : b.Value.Year - a.Value.Year; }
                case FunctionOperatorType.DateDiffHour: { var a = D(0); var b = D(1); return a == null || b == null ? null : (int)(b.Value - a.Value).TotalHours; }
                case FunctionOperatorType.DateDiffMinute: { var a = D(0); var b = D(1); return a == null || b == null ? null : (int)(b.Value - a.Value).TotalMinutes; }
                case FunctionOperatorType.DateDiffSecond: { var a = D(0); var b = D(1); return a == null || b == null ? null : (int)(b.Value - a.Value).TotalSeconds; }
            }
            // Function types not handled above, such as Sqrt, Power or Log, throw
            // NotSupportedException in this stub, while DevExpress's client-side evaluator
            // computes them.
            throw new NotSupportedException("Function " + f.OperatorType);
        }
    }
}
