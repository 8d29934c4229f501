// Stand-in for small XPO/Data helpers: parameters, logger, criteria expansion and the select SQL generator.
using System.Globalization;
using System.Text;
using DevExpress.Data.Filtering;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Metadata;

namespace DevExpress.XtraEditors.Filtering
{
    public interface IFilterParameter { string Name { get; } Type Type { get; } }
}

namespace DevExpress.Data
{
    public interface IParameter : DevExpress.XtraEditors.Filtering.IFilterParameter { object Value { get; set; } }
    public interface IDisplayNameProvider { string GetDataSourceDisplayName(); string GetFieldDisplayName(string[] fieldAccessors); }
    /// <summary>
    /// Nothing in this stub reads this flag, whereas in DevExpress it switches off the data
    /// controller's detection of threading problems.
    /// </summary>
    public static class CurrencyDataController { public static bool DisableThreadingProblemsDetection { get; set; } }
}

namespace DevExpress.Data.Linq { internal static class Placeholder { } }
namespace DevExpress.Data.Linq.Helpers { internal static class Placeholder { } }

namespace DevExpress.Xpo.Logger
{
    public enum LogMessageType { DbCommand, Exception, Profiler }
    public class LogMessage
    {
        public LogMessage(LogMessageType type, string message) { MessageType = type; MessageText = message; Date = DateTime.Now; }
        public LogMessageType MessageType { get; }
        public string MessageText { get; }
        public DateTime Date { get; }
        public override string ToString() => MessageText;
    }
    public interface ILogger
    {
        int Count { get; }
        int LostMessageCount { get; }
        bool IsServerActive { get; }
        bool Enabled { get; set; }
        int Capacity { get; }
        void ClearLog();
        void Log(LogMessage message);
        void Log(LogMessage[] messages);
    }
}

namespace DevExpress.Xpo.Helpers
{
    public class ExpandedCriteriaHolder
    {
        public ExpandedCriteriaHolder(CriteriaOperator criteria) { ExpandedCriteria = criteria; }
        public CriteriaOperator ExpandedCriteria { get; }
    }

    public static class PersistentCriterionExpander
    {
        public static ExpandedCriteriaHolder ExpandToValue(Session session, XPClassInfo classInfo, CriteriaOperator op, bool doDetectPostProcessing)
            => new(Expand(classInfo, op, 0));

        static CriteriaOperator Expand(XPClassInfo ci, CriteriaOperator op, int depth)
        {
            if (depth > 8) return op;
            switch (op)
            {
                case OperandProperty p:
                    var m = ci.FindMember(p.PropertyName);
                    return m != null && m.IsAliased ? Expand(ci, m.AliasExpression, depth + 1) : p;
                case BinaryOperator b: return new BinaryOperator(Expand(ci, b.LeftOperand, depth), Expand(ci, b.RightOperand, depth), b.OperatorType);
                case GroupOperator g: return new GroupOperator(g.OperatorType, g.Operands.Select(o => Expand(ci, o, depth)));
                case UnaryOperator u: return new UnaryOperator(u.OperatorType, Expand(ci, u.Operand, depth));
                case InOperator i: return new InOperator(Expand(ci, i.LeftOperand, depth), i.Operands.Select(o => Expand(ci, o, depth)));
                case FunctionOperator f: return new FunctionOperator(f.OperatorType, f.Operands.Select(o => Expand(ci, o, depth)));
                default: return op;
            }
        }
    }

    // Writes a persistent object as its persistent members (a reference as its key); reads one into the UnitOfWork the services give.
    public class PersistentBaseConverterFactory : System.Text.Json.Serialization.JsonConverterFactory
    {
        readonly IServiceProvider _services;
        public PersistentBaseConverterFactory(IServiceProvider serviceProvider) { _services = serviceProvider; }
        public override bool CanConvert(Type typeToConvert) => typeof(PersistentBase).IsAssignableFrom(typeToConvert);
        public override System.Text.Json.Serialization.JsonConverter CreateConverter(Type typeToConvert, System.Text.Json.JsonSerializerOptions options)
            => (System.Text.Json.Serialization.JsonConverter)Activator.CreateInstance(typeof(Converter<>).MakeGenericType(typeToConvert), this);

        class Converter<T> : System.Text.Json.Serialization.JsonConverter<T> where T : PersistentBase
        {
            readonly PersistentBaseConverterFactory _f;
            public Converter(PersistentBaseConverterFactory f) { _f = f; }
            static IEnumerable<XPMemberInfo> Members(XPClassInfo ci) => ci.PersistentProperties.Where(m => m.IsPersistent && !m.IsCollection);

            public override void Write(System.Text.Json.Utf8JsonWriter writer, T value, System.Text.Json.JsonSerializerOptions options)
            {
                writer.WriteStartObject();
                foreach (var m in Members(value.ClassInfo))
                {
                    object v = m.GetValue(value);
                    if (m.ReferenceType != null && v != null) v = m.ReferenceType.KeyProperty.GetValue(v);
                    writer.WritePropertyName(m.Name);
                    System.Text.Json.JsonSerializer.Serialize(writer, v, v?.GetType() ?? typeof(object), options);
                }
                writer.WriteEndObject();
            }

            public override T Read(ref System.Text.Json.Utf8JsonReader reader, Type typeToConvert, System.Text.Json.JsonSerializerOptions options)
            {
                var session = (Session)_f._services.GetService(typeof(UnitOfWork));
                var ci = session.GetClassInfo(typeToConvert);
                var values = System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, System.Text.Json.JsonElement>>(ref reader, options);
                object key = values.TryGetValue(ci.KeyProperty.Name, out var k) ? System.Text.Json.JsonSerializer.Deserialize(k, ci.KeyProperty.MemberType, options) : null;
                var obj = (key != null ? session.GetObjectByKey(ci, key) : null) ?? ci.CreateNewObject(session);
                foreach (var m in Members(ci).Where(m => !m.IsKey && values.ContainsKey(m.Name)))
                {
                    var e = values[m.Name];
                    m.SetValue(obj, m.ReferenceType == null ? System.Text.Json.JsonSerializer.Deserialize(e, m.MemberType, options)
                        : e.ValueKind == System.Text.Json.JsonValueKind.Null ? null : session.GetObjectByKey(m.ReferenceType, System.Text.Json.JsonSerializer.Deserialize(e, m.ReferenceType.KeyProperty.MemberType, options)));
                }
                return (T)obj;
            }
        }
    }
}

namespace DevExpress.Xpo.Generators
{
    public class CollectionCriteriaPatcher
    {
        public CollectionCriteriaPatcher(bool selectDeleted, TypesManager typesManager) { SelectDeleted = selectDeleted; }
        public bool SelectDeleted { get; }
    }
}

namespace DevExpress.Xpo.DB.Helpers
{
    public class SelectStatement
    {
        internal XPClassInfo ClassInfo; internal CriteriaOperator Condition; internal List<CriteriaOperator> Operands; internal SortingCollection Sorting; internal int? Skip, Top;
    }
    public class GeneratedCommand
    {
        public GeneratedCommand(string sql) { Sql = sql; }
        public string Sql { get; }
    }

    public static class ClientSelectSqlGenerator
    {
        public static SelectStatement GenerateSelect(XPClassInfo classInfo, CriteriaOperator criteria, CriteriaOperatorCollection properties, SortingCollection sorting, int? skip, int? top, Generators.CollectionCriteriaPatcher patcher, int dummy)
            => new() { ClassInfo = classInfo, Condition = criteria, Operands = properties.ToList(), Sorting = sorting, Skip = skip, Top = top };
    }

    public class SelectSqlGenerator
    {
        readonly ISqlGeneratorFormatter _formatter;
        public SelectSqlGenerator(ISqlGeneratorFormatter formatter) { _formatter = formatter; }

        public GeneratedCommand GenerateSql(SelectStatement s)
        {
            var sb = new StringBuilder("select ");
            sb.Append(s.Operands.Count == 0 ? "N0.*" : string.Join(",", s.Operands.Select(o => Sql(s.ClassInfo, o))));
            var (schema, table) = SchemaBuilder.Split(s.ClassInfo.TableName);
            sb.Append(" from ").Append(_formatter.FormatTable(schema, table)).Append(" N0");
            if (s.Condition is not null) sb.Append(" where ").Append(Sql(s.ClassInfo, s.Condition));
            if (s.Sorting != null && s.Sorting.Count > 0)
                sb.Append(" order by ").Append(string.Join(",", s.Sorting.Select(p => Sql(s.ClassInfo, p.Property) + (p.Direction == SortingDirection.Descending ? " desc" : " asc"))));
            // Skip is never written into the SQL in this stub, so skipped rows are still returned,
            // unlike XPO, which applies the statement's skip count as well as its top count.
            if (s.Top > 0) sb.Append(" limit ").Append(s.Top);
            return new GeneratedCommand(sb.ToString());
        }

        string Sql(XPClassInfo ci, CriteriaOperator op)
        {
            switch (op)
            {
                case null: return "null";
                case OperandProperty p:
                    var m = ci.FindMember(p.PropertyName) ?? throw new NotSupportedException("The property " + p.PropertyName + " cannot be mapped to a column.");
                    return "N0." + _formatter.FormatColumn(m.MappingField);
                // In this stub, values are written into the SQL text as quoted literals, unlike
                // XPO, whose generated query passes them as parameters.
                case OperandValue v:
                    return v.Value switch
                    {
                        null => "null",
                        string str => "N'" + str.Replace("'", "''") + "'",
                        bool b => b ? "1" : "0",
                        DateTime d => "'" + d.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "'",
                        Enum e => Convert.ToInt64(e).ToString(CultureInfo.InvariantCulture),
                        Guid g => "'" + g + "'",
                        IXPSimpleObject o => Sql(ci, new OperandValue(o.ClassInfo.GetId(o))),
                        IFormattable f => f.ToString(null, CultureInfo.InvariantCulture),
                        var x => "'" + x.ToString().Replace("'", "''") + "'"
                    };
                case BinaryOperator b:
                    if (b.RightOperand is OperandValue { Value: null } && b.OperatorType is BinaryOperatorType.Equal or BinaryOperatorType.NotEqual)
                        return "(" + Sql(ci, b.LeftOperand) + (b.OperatorType == BinaryOperatorType.Equal ? " is null)" : " is not null)");
                    return "(" + Sql(ci, b.LeftOperand) + " " + (b.OperatorType == BinaryOperatorType.Like ? "like" : BinaryOperator.Symbol(b.OperatorType)) + " " + Sql(ci, b.RightOperand) + ")";
                case GroupOperator g: return "(" + string.Join(g.OperatorType == GroupOperatorType.And ? " and " : " or ", g.Operands.Select(o => Sql(ci, o))) + ")";
                case UnaryOperator u:
                    return u.OperatorType switch
                    {
                        UnaryOperatorType.IsNull => "(" + Sql(ci, u.Operand) + " is null)",
                        UnaryOperatorType.Not => "not (" + Sql(ci, u.Operand) + ")",
                        UnaryOperatorType.Minus => "-" + Sql(ci, u.Operand),
                        _ => Sql(ci, u.Operand)
                    };
                case InOperator i: return Sql(ci, i.LeftOperand) + " in (" + string.Join(",", i.Operands.Select(o => Sql(ci, o))) + ")";
                case BetweenOperator bt: return "(" + Sql(ci, bt.TestExpression) + " between " + Sql(ci, bt.BeginExpression) + " and " + Sql(ci, bt.EndExpression) + ")";
                case FunctionOperator f:
                    var a = f.Operands.Select(o => Sql(ci, o)).ToList();
                    switch (f.OperatorType)
                    {
                        case FunctionOperatorType.IsNull: return a.Count == 1 ? "(" + a[0] + " is null)" : "isnull(" + a[0] + "," + a[1] + ")";
                        case FunctionOperatorType.Iif: return "iif(" + string.Join(",", a) + ")";
                        case FunctionOperatorType.Trim: return "trim(" + a[0] + ")";
                        case FunctionOperatorType.Upper: return "upper(" + a[0] + ")";
                        case FunctionOperatorType.Lower: return "lower(" + a[0] + ")";
                        case FunctionOperatorType.Len: return "len(" + a[0] + ")";
                        case FunctionOperatorType.StartsWith: return "(" + a[0] + " like " + a[1] + " || '%')";
                        case FunctionOperatorType.EndsWith: return "(" + a[0] + " like '%' || " + a[1] + ")";
                        case FunctionOperatorType.Contains: return "(" + a[0] + " like '%' || " + a[1] + " || '%')";
                        case FunctionOperatorType.GetYear: return "cast(strftime('%Y'," + a[0] + ") as int)";
                        case FunctionOperatorType.GetMonth: return "cast(strftime('%m'," + a[0] + ") as int)";
                        case FunctionOperatorType.GetDay: return "cast(strftime('%d'," + a[0] + ") as int)";
                        case FunctionOperatorType.GetDate: return "date(" + a[0] + ")";
                        case FunctionOperatorType.LocalDateTimeToday: return "date('now','localtime')";
                        case FunctionOperatorType.LocalDateTimeNow: case FunctionOperatorType.Now: return "datetime('now','localtime')";
                    }
                    break;
            }
            throw new NotSupportedException("The criteria " + op + " cannot be turned into SQL.");
        }
    }
}
