/*
 * Describes a parameter that users fill in for a query, stored through XML serialization and
 * carrying default, user and runtime values while the program runs. FieldType is stored as a short
 * type name that gets a System. prefix on load. A lookup source is stored as the XML of a SQL data
 * source, and its presence decides whether the parameter is an In parameter or may be a range.
 * Default values are expressions, evaluated on every read unless an evaluated value was set. Clone
 * copies the writable properties by reflection and skips QueryIdentifier.
 */
using DevExpress.Data.Filtering.Helpers;
using Framework.Attributes;
using Framework.Automations;
using Framework.Localization.Entities;
using Framework.XPO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Xml.Serialization;
using DevExpress.DataAccess.Sql;
using System.Linq;
using System.Xml.Linq;
using Framework.Functions;

namespace Framework.Entities;

public class UserParameter : System.ICloneable
{
    public const string QUERY_CONDITION_PLACEHOLDER = "/*$w";
    public const string CLONE_CONTROL_SUFFIX = "_Clone";

    /// <summary>
    /// The XML names are swapped relative to the property names: Name is stored as ParamName and
    /// DisplayText as Name.
    /// </summary>
    [XmlElement("ParamName")] public System.String Name { get; set; }
    [XmlElement("Name")] public System.String DisplayText { get; set; }
    public System.Boolean Visible { get; set; } = true;
    public System.Boolean Required { get; set; }
    public System.Boolean MultiSelect { get; set; }
    public System.String FieldName { get; set; }
    [SkipCloning] public System.String QueryIdentifier { get; set; }
    /// <summary>
    /// Only System types round-trip. "Int32" loads as System.Int32, while an unknown name sets
    /// FieldType to null, and the getter then returns null.
    /// </summary>
    public System.String FieldTypeString { get => FieldType?.Name; set => FieldType = System.Type.GetType("System." + value); }
    public System.String DefaultOperator { get; set; } = "=";
    public System.String DefaultValueFrom { get; set; }
    public System.String DefaultValueTo { get; set; }
    public System.Collections.Generic.List<System.String> AllowedOperators { get; set; }
    [XmlIgnore] public System.Object EvaluatedDefaultValueFrom { get; set; }
    [XmlIgnore] public System.Object EvaluatedDefaultValueTo { get; set; }
    [XmlIgnore] public System.String RuntimeOperator { get; set; }
    [XmlIgnore] public System.Object RuntimeValueTo { get; set; }
    [XmlIgnore] public System.Object UserValueFrom { get; set; }
    [XmlIgnore] public System.Object UserValueTo { get; set; }
    /// <summary>
    /// Any assignment creates a new data source, even for null or empty text. A non-empty value is
    /// loaded only if it parses as XML, otherwise XElement.Parse throws.
    /// </summary>
    public string SqlDatasourceXml { get => SqlDataSource?.SaveToXml().ToString(); set
    {
        SqlDataSource = new SqlDataSource();
        if (!string.IsNullOrEmpty(value))
            SqlDataSource.LoadFromXml(XElement.Parse(value));
    } }
    
    [XmlIgnore]
    public string SqlDatasourceTable
    {
      get
      {
          SqlDataSource sqlDataSource = SqlDataSource;
          // The first query decides: a select query yields the name of its first table, a custom
          // SQL query yields its SQL text, and any other query, or no data source, yields null.
          if ((sqlDataSource != null ? sqlDataSource.Queries.FirstOrDefault() : null) is not SelectQuery selectQuery)
              return (SqlDataSource?.Queries.FirstOrDefault() as CustomSqlQuery)?.Sql;
          return selectQuery.Tables.FirstOrDefault()?.Name;
      }
    }
    [XmlIgnore]
    public SqlDataSource SqlDataSource { get; set; }
    [XmlIgnore] public AutomationUserFile AutomationUserFile { get; set; }
    [XmlIgnore] public System.Object ActualDefaultValueFrom
    {
        get
        {
            //Already evaluated
            if (EvaluatedDefaultValueFrom != null)
                return EvaluatedDefaultValueFrom;
            //Try to evaluate
            try
            {
                // Evaluates DefaultValueFrom as a criteria expression against the properties of a
                // new BaseDBItem on the default XPO session. The result is never stored back, so
                // every read evaluates again.
                BaseDBItem context = new(DevExpress.Xpo.XpoDefault.Session);
                ExpressionEvaluator expressionEvaluator = new(TypeDescriptor.GetProperties(context.GetType()), DefaultValueFrom);
                return expressionEvaluator.Evaluate(context);
            }
            catch (System.Exception)
            {
                // Any failure, including a parse error, returns the raw text, so callers may get
                // either an evaluated object or the original string.
                return DefaultValueFrom; //Could not evaluate; return as is
            }
        }
    }
    [XmlIgnore] public System.Object ActualDefaultValueTo
    {
        get
        {
            //Already evaluated
            if (EvaluatedDefaultValueTo != null)
                return EvaluatedDefaultValueTo;
            //Try to evaluate
            try
            {
                BaseDBItem context = new(DevExpress.Xpo.XpoDefault.Session);
                // Works the same way as ActualDefaultValueFrom, but for the upper bound.
                ExpressionEvaluator expressionEvaluator = new(TypeDescriptor.GetProperties(context.GetType()), DefaultValueTo);
                return expressionEvaluator.Evaluate(context);
            }
            catch (System.Exception)
            {
                return DefaultValueTo; //Could not evaluate; return as is
            }
        }
    }
    [XmlIgnore] public System.Type FieldType { get; set; } = typeof(System.String);
    [XmlIgnore] public System.Object RuntimeValue { get; set; }
    public System.Boolean IsDynamic { get; set; } = true;

    /// <summary>
    /// A range parameter uses the operator "=&gt;&lt;=" and has no lookup source; when both apply,
    /// being an In parameter wins.
    /// </summary>
    public System.Boolean IsRangeParameter()
    {
        if (IsInParameter())
            return false;
        return System.String.Equals(DefaultOperator, "=><=");
    }

    public System.Boolean IsInParameter()
    {
        // Any data source whose first query yields a table name or SQL text makes this an In
        // parameter.
        return !System.String.IsNullOrWhiteSpace(SqlDatasourceTable);
    }

    public System.Object Clone()
    {
        UserParameter clone = new UserParameter();
        // XmlIgnore has no effect here, so user, runtime and evaluated values are copied too.
        // SqlDatasourceXml and SqlDataSource are both writable, so the clone's data source comes
        // from whichever of the two the reflection loop visits last.
        foreach (System.Reflection.PropertyInfo property in GetType().GetProperties())
        {
            if (property.GetCustomAttribute<SkipCloningAttribute>() != null)
                continue;
            System.Reflection.PropertyInfo propertyInfo1 = clone.GetType().GetProperty(property.Name);
            System.Reflection.PropertyInfo propertyInfo2 = GetType().GetProperty(property.Name);
            if (property.CanWrite)
                propertyInfo1.SetValue(clone, propertyInfo2.GetValue(this));
        }
        return clone;
    }
}
