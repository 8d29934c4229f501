// Stand-in for DevExpress DataAccess: SQL and object data sources, queries and their XML, connection parameters and the database schema
using System.Collections;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using DevExpress.DataAccess.ConnectionParameters;
using DevExpress.Xpo.DB;

namespace DevExpress.DataAccess
{
    public abstract class DataSourceParameterBase
    {
        public string Name { get; set; }
        public Type Type { get; set; } = typeof(string);
        public object Value { get; set; }
        public override string ToString() => Name;
    }
}

namespace DevExpress.DataAccess.Native { internal static class Placeholder { } }

namespace DevExpress.DataAccess.ConnectionParameters
{
    public abstract class DataConnectionParametersBase { public abstract string GetConnectionString(); }

    public class CustomStringConnectionParameters : DataConnectionParametersBase
    {
        public CustomStringConnectionParameters() { }
        public CustomStringConnectionParameters(string connectionString) { ConnectionString = connectionString; }
        public string ConnectionString { get; set; }
        public override string GetConnectionString() => ConnectionString;
    }

    public enum MsSqlAuthorizationType { Windows, SqlServer }

    public class MsSqlConnectionParameters : DataConnectionParametersBase
    {
        public MsSqlConnectionParameters() { }
        public MsSqlConnectionParameters(string serverName, string databaseName, string userName, string password, MsSqlAuthorizationType authorizationType)
        { ServerName = serverName; DatabaseName = databaseName; UserName = userName; Password = password; AuthorizationType = authorizationType; }
        public string ServerName { get; set; }
        public string DatabaseName { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public MsSqlAuthorizationType AuthorizationType { get; set; }
        public override string GetConnectionString() => AuthorizationType == MsSqlAuthorizationType.Windows
            ? $"data source={ServerName};initial catalog={DatabaseName};integrated security=SSPI"
            : $"data source={ServerName};initial catalog={DatabaseName};user id={UserName};password={Password}";
    }
}

namespace DevExpress.DataAccess.ObjectBinding
{
    public class ObjectDataSource : Component, IListSource
    {
        public ObjectDataSource() { }
        public ObjectDataSource(IContainer container) { container?.Add(this); }
        public string Name { get; set; }
        public object DataSource { get; set; }
        public string DataMember { get; set; }
        public bool ContainsListCollection => false;
        public IList GetList() => DataSource switch
        {
            null or Type => new ArrayList(),
            IList list => list,
            IEnumerable e => new ArrayList(e.Cast<object>().ToList()),
            _ => new ArrayList { DataSource }
        };
    }
}

namespace DevExpress.DataAccess.Sql
{
    public interface IDBSchemaProvider
    {
        DBSchema GetSchema(SqlDataConnection connection, List<string> allowedTables = null, List<string> allowedViews = null, List<string> allowedStoredProcedures = null);
        void LoadColumns(SqlDataConnection connection, params DBTable[] tables);
    }

    public class QueryParameter : DataSourceParameterBase
    {
        public QueryParameter() { }
        public QueryParameter(string name, Type type, object value) { Name = name; Type = type; Value = value; }
    }

    public abstract class SqlQuery
    {
        protected SqlQuery(string name) { Name = name; }
        public string Name { get; set; }
        public List<QueryParameter> Parameters { get; } = [];
        [Browsable(false)] public SqlDataSource DataSource { get; internal set; }
        internal abstract XElement ToXml();
        public override string ToString() => Name;
    }

    public class CustomSqlQuery : SqlQuery
    {
        public CustomSqlQuery() : base(null) { }
        public CustomSqlQuery(string name, string sql) : base(name) { Sql = sql; }
        public string Sql { get; set; }
        internal override XElement ToXml() => new("Query", new XAttribute("Type", "CustomSqlQuery"), new XAttribute("Name", Name ?? ""), new XElement("Sql", Sql ?? ""));
    }

    public class Table
    {
        public Table() { }
        public Table(string name) : this(name, name) { }
        public Table(string name, string alias) { Name = name; Alias = alias; }
        public string Name { get; set; }
        public string Alias { get; set; }
        public string ActualName => string.IsNullOrEmpty(Alias) ? Name : Alias;
        public override string ToString() => Name;
    }

    public class Column
    {
        public Column() { }
        public Column(Table table, string columnName, string alias = null) { Table = table; ColumnName = columnName; Alias = alias; }
        public Table Table { get; set; }
        public string ColumnName { get; set; }
        public string Alias { get; set; }
    }

    public class SelectQuery : SqlQuery
    {
        public SelectQuery() : base(null) { }
        public SelectQuery(string name) : base(name) { }
        public List<Table> Tables { get; } = [];
        public List<Column> Columns { get; } = [];
        public string FilterString { get; set; }
        public bool Distinct { get; set; }
        public int Top { get; set; }

        public Table AddTable(string name) { Table t = new(name); Tables.Add(t); return t; }
        public Column SelectColumn(Table table, string columnName, string alias = null) { Column c = new(table, columnName, alias); Columns.Add(c); return c; }

        /// <summary>
        /// The schema argument is unused and only the first table is read, so further tables
        /// produce no join, unlike DevExpress, which builds the statement from all of the query's
        /// tables for the connection's SQL dialect.
        /// </summary>
        public string GetSql(DBSchema schema)
        {
            Table main = Tables.FirstOrDefault();
            if (main == null) return null;
            string columns = Columns.Count == 0 ? "*" : string.Join(", ", Columns.Select(c =>
                $"[{(c.Table ?? main).ActualName}].[{c.ColumnName}]" + (string.IsNullOrEmpty(c.Alias) ? "" : $" as [{c.Alias}]")));
            string sql = "select " + (Distinct ? "distinct " : "") + columns + $" from [{main.Name}]" + (main.ActualName != main.Name ? $" [{main.ActualName}]" : "");
            // Here the filter is rewritten as text, not parsed as a criteria expression as in
            // DevExpress: ?name becomes @name and each bracketed name without a dot gets the main
            // table's name in front, so [Age] > ?min on table Members gives where [Members].[Age]
            // > @min.
            if (!string.IsNullOrWhiteSpace(FilterString))
                sql += " where " + Regex.Replace(Regex.Replace(FilterString, @"\?(\w+)", "@$1"), @"\[([^\]\.]+)\]", $"[{main.ActualName}].[$1]");
            // Top is always written as a trailing limit clause whatever the server, whereas
            // DevExpress uses the dialect's own form, such as TOP on SQL Server.
            return Top > 0 ? sql + $" limit {Top}" : sql;
        }

        internal override XElement ToXml() => new("Query", new XAttribute("Type", "SelectQuery"), new XAttribute("Name", Name ?? ""),
            new XAttribute("Distinct", Distinct), new XAttribute("Top", Top),
            Tables.Select(t => new XElement("Table", new XAttribute("Name", t.Name ?? ""), new XAttribute("Alias", t.Alias ?? ""))),
            Columns.Select(c => new XElement("Column", new XAttribute("Table", (c.Table ?? Tables.FirstOrDefault())?.ActualName ?? ""), new XAttribute("Name", c.ColumnName ?? ""), c.Alias == null ? null : new XAttribute("Alias", c.Alias))),
            FilterString == null ? null : new XElement("Filter", FilterString));
    }

    public class SqlQueryCollection : List<SqlQuery>
    {
        readonly SqlDataSource _owner;
        public SqlQueryCollection(SqlDataSource owner) { _owner = owner; }
        public new void Add(SqlQuery query) { query.DataSource = _owner; base.Add(query); }
        public SqlQuery this[string name] => this.FirstOrDefault(q => q.Name == name);
    }

    public class SqlDataConnection : IDisposable
    {
        public SqlDataConnection() { }
        public SqlDataConnection(string name, DataConnectionParametersBase parameters) { Name = name; ConnectionParameters = parameters; }
        public string Name { get; set; }
        DataConnectionParametersBase _parameters;
        public DataConnectionParametersBase ConnectionParameters { get => _parameters; set { _parameters = value; ConnectionString = value?.GetConnectionString(); } }
        public string ConnectionString { get; set; }
        public bool IsConnected { get; private set; }
        IDataStore _store;

        public void Open()
        {
            if (string.IsNullOrEmpty(ConnectionString)) throw new InvalidOperationException("The connection string is empty.");
            _store = DevExpress.Xpo.XpoDefault.GetConnectionProvider(ConnectionString, AutoCreateOption.None);
            IsConnected = true;
        }
        public void Close() { (_store as IDisposable)?.Dispose(); _store = null; IsConnected = false; }
        public void Dispose() => Close();

        object Call(string method, params object[] args)
        {
            if (_store == null) Open();
            return _store.GetType().GetMethods().FirstOrDefault(m => m.Name == method && m.GetParameters().Length == args.Length)?.Invoke(_store, args);
        }

        string[] TableNames(bool views) => Call("GetStorageTablesList", views) as string[] ?? [];
        DBTable[] Tables(string[] names) => names.Length == 0 ? [] : Call("GetStorageTables", [names]) as DBTable[] ?? [];

        public DBSchema GetDBSchema() => GetDBSchema(true);
        /// <summary>
        /// loadColumns is ignored and columns are always loaded, and stored procedures always come
        /// back empty, unlike DevExpress, which lists them and leaves columns unloaded when
        /// loadColumns is false.
        /// </summary>
        public DBSchema GetDBSchema(bool loadColumns)
        {
            string[] tables = TableNames(false), all = TableNames(true);
            DBTable[] loaded = Tables(all);
            return new DBSchema(loaded.Where(t => tables.Contains(t.Name)).ToArray(), loaded.Where(t => !tables.Contains(t.Name)).ToArray(), []);
        }

        public void LoadDBColumns(params DBTable[] tables)
        {
            DBTable[] loaded = Tables(tables.Select(t => t.Name).ToArray());
            foreach (DBTable t in tables)
                if (loaded.FirstOrDefault(l => l.Name == t.Name) is DBTable l && !ReferenceEquals(l, t))
                {
                    t.Columns.Clear();
                    t.Columns.AddRange(l.Columns);
                }
        }
    }

    public class SqlDataSource : Component, IListSource
    {
        public SqlDataSource() { Queries = new SqlQueryCollection(this); }
        public SqlDataSource(DataConnectionParametersBase parameters) : this() { ConnectionParameters = parameters; }
        /// <summary>
        /// Only the name is stored: no connection string is looked up from application
        /// configuration, as DevExpress does for a named connection, so ConnectionString stays null
        /// and Open throws InvalidOperationException.
        /// </summary>
        public SqlDataSource(string connectionName) : this() { ConnectionName = connectionName; }
        public SqlDataSource(string connectionName, DataConnectionParametersBase parameters) : this(parameters) { ConnectionName = connectionName; }
        public SqlDataSource(IContainer container) : this() { container?.Add(this); }

        public string Name { get; set; }
        public SqlQueryCollection Queries { get; }
        public SqlDataConnection Connection { get; } = new();
        public string ConnectionName { get => Connection.Name; set => Connection.Name = value; }
        public DataConnectionParametersBase ConnectionParameters { get => Connection.ConnectionParameters; set => Connection.ConnectionParameters = value; }
        public bool ContainsListCollection => true;
        public IList GetList() => Queries;

        public XElement SaveToXml() => new("SqlDataSource", Name == null ? null : new XAttribute("Name", Name),
            new XElement("Connection", new XAttribute("Name", ConnectionName ?? ""), new XAttribute("ConnectionString", Connection.ConnectionString ?? "")),
            Queries.Select(q =>
            {
                XElement x = q.ToXml();
                x.Add(q.Parameters.Select(p => new XElement("Parameter", new XAttribute("Name", p.Name ?? ""), new XAttribute("Type", p.Type?.FullName ?? typeof(string).FullName),
                    new XAttribute("Value", Convert.ToString(p.Value, System.Globalization.CultureInfo.InvariantCulture) ?? ""), p.Value == null ? new XAttribute("Null", true) : null)));
                return x;
            }));

        public void LoadFromXml(XElement element)
        {
            Queries.Clear();
            Name = (string)element.Attribute("Name");
            if (element.Element("Connection") is XElement c) { ConnectionName = (string)c.Attribute("Name"); Connection.ConnectionString = (string)c.Attribute("ConnectionString"); }
            foreach (XElement q in element.Elements("Query"))
            {
                SqlQuery query;
                if ((string)q.Attribute("Type") == "CustomSqlQuery") query = new CustomSqlQuery((string)q.Attribute("Name"), (string)q.Element("Sql"));
                else
                {
                    SelectQuery select = new((string)q.Attribute("Name")) { Distinct = (bool?)q.Attribute("Distinct") ?? false, Top = (int?)q.Attribute("Top") ?? 0, FilterString = (string)q.Element("Filter") };
                    foreach (XElement t in q.Elements("Table")) select.Tables.Add(new Table((string)t.Attribute("Name"), (string)t.Attribute("Alias")));
                    foreach (XElement col in q.Elements("Column"))
                        select.Columns.Add(new Column(select.Tables.FirstOrDefault(t => t.ActualName == (string)col.Attribute("Table")), (string)col.Attribute("Name"), (string)col.Attribute("Alias")));
                    query = select;
                }
                foreach (XElement p in q.Elements("Parameter"))
                {
                    Type type = Type.GetType((string)p.Attribute("Type")) ?? typeof(string);
                    object value = (bool?)p.Attribute("Null") == true ? null : ConvertValue((string)p.Attribute("Value"), type);
                    query.Parameters.Add(new QueryParameter((string)p.Attribute("Name"), type, value));
                }
                Queries.Add(query);
            }
        }

        static object ConvertValue(string text, Type type)
        {
            try { return type == typeof(string) ? text : TypeDescriptor.GetConverter(type).ConvertFromInvariantString(text); }
            catch (Exception) { return text; }
        }
    }
}
