using System.Collections.Concurrent;
using System.ComponentModel;
using System.Data;
using System.Runtime.CompilerServices;
using DevExpress.Data.Filtering;
using DevExpress.Data.Filtering.Helpers;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;

namespace Framework.Automations;

/// <summary>
/// A parsed expression of AutomationHelper with its "?" placeholders (one per named parameter) and
/// the evaluators made for it, per type, per session and class, and per dictionary shape.
/// </summary>
internal class PreparedExpression
{
    public CriteriaOperator Criteria { get; set; }
    public OperandValue[] Placeholders { get; set; } = [];
    public string[] ParameterNames { get; set; } = [];
    public ConditionalWeakTable<object, ExpressionEvaluator> Evaluators { get; } = new();
    public ConditionalWeakTable<Session, ConcurrentDictionary<XPClassInfo, ExpressionEvaluator>> SessionEvaluators { get; } = new();
    public ConcurrentDictionary<string, ExpressionEvaluator> DictionaryEvaluators { get; } = new();
    public object Sync { get; } = new();
}

/// <summary>
/// The row views of a DataTable's default view, kept while its row and view counts stay the same.
/// </summary>
internal class RowViewCache
{
    public Dictionary<DataRow, DataRowView> RowViews { get; set; }
    public int RowCount { get; set; }
    public int ViewCount { get; set; }
    public PropertyDescriptorCollection Properties { get; set; }
}

/// <summary>
/// A property of a dictionary entry, so that an expression can read IDictionary values by key.
/// </summary>
internal class DictionaryValueDescriptor(string name, Type type) : PropertyDescriptor(name, null)
{
    public override Type ComponentType => typeof(IDictionary<string, object>);
    public override bool IsReadOnly => true;
    public override Type PropertyType => type;
    public override bool CanResetValue(object component) => false;
    public override object GetValue(object component) => component is IDictionary<string, object> dict && dict.TryGetValue(Name, out var value) ? value : null;
    public override void ResetValue(object component) { }
    public override void SetValue(object component, object value) { }
    public override bool ShouldSerializeValue(object component) => false;
}
