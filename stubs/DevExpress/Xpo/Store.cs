// Stand-in for DevExpress.Xpo.DB: the SQL Server data store, kept as one SQLite file per database.
using System.Data;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using DevExpress.Data.Filtering;
using DevExpress.Xpo.DB.Exceptions;
using DevExpress.Xpo.Metadata;
using Mono.Data.Sqlite;

namespace DevExpress.Xpo.DB.Exceptions
{
    /// <summary>
    /// Imitates XPO's SQL Server data store on SQLite. MSSqlConnectionProvider opens an in-memory
    /// SQLite connection and attaches one file, chosen by data source and catalog, under the schema
    /// name dbo. It builds tables from the XPO class dictionary and reads and writes persistent
    /// objects. It runs SQL Server-style SQL after rewriting it, and registers SQLite functions
    /// that copy SQL Server built-ins.
    /// </summary>
    public class SqlExecutionErrorException : Exception
    {
        public SqlExecutionErrorException(string sql, string parameters, Exception innerException) : base($"Executing Sql '{sql}' with parameters '{parameters}' exception '{innerException?.Message}'", innerException) { Sql = sql; Parameters = parameters; }
        public string Sql { get; }
        public string Parameters { get; }
    }
    public class ConstraintViolationException : SqlExecutionErrorException
    {
        public ConstraintViolationException(string sql, string parameters, Exception innerException) : base(sql, parameters, innerException) { }
    }
    public class LockingException : Exception { public LockingException() : base("Cannot persist the object. It was modified or deleted (purged) by another application.") { } }
    public class PropertyTypeMappingMissingException : Exception { public PropertyTypeMappingMissingException(Type type) : base("Unable to map the type " + type) { } }
    public class SchemaCorrectionNeededException : Exception { public SchemaCorrectionNeededException(string message) : base(message) { } }
    public class UnableToCreateDBObjectException : Exception { public UnableToCreateDBObjectException(string objectType, string objectName, string parentObjectName, Exception innerException) : base($"Unable to create '{objectType}' '{objectName}'. Parent: '{parentObjectName}'. Error: {innerException?.Message}", innerException) { } }
    public class UnableToOpenDatabaseException : Exception { public UnableToOpenDatabaseException(string connectionString, Exception innerException) : base("Unable to open database. Connection string: '" + connectionString + "'; Error: '" + innerException?.Message + "'", innerException) { } }
}

namespace DevExpress.Xpo.DB
{
    public enum AutoCreateOption { DatabaseAndSchema, SchemaOnly, None, SchemaAlreadyExists }
    public enum SortingDirection { Ascending, Descending }
    public enum DBColumnType { Unknown, Boolean, Byte, SByte, Char, Decimal, Double, Single, Int32, UInt32, Int16, UInt16, Int64, UInt64, String, DateTime, Guid, TimeSpan, DateOnly, TimeOnly, ByteArray }

    public interface IDataStore { AutoCreateOption AutoCreateOption { get; } }
    public interface ISqlGeneratorFormatter { string FormatTable(string schema, string tableName); string FormatColumn(string columnName); }

    public class DBColumn
    {
        public DBColumn() { }
        public DBColumn(string name, bool isKey, string dbTypeName, int size, DBColumnType type) { Name = name; IsKey = isKey; DBTypeName = dbTypeName; Size = size; ColumnType = type; }
        public string Name { get; set; }
        public bool IsKey { get; set; }
        public bool IsIdentity { get; set; }
        public bool IsNullable { get; set; } = true;
        public string DBTypeName { get; set; }
        public int Size { get; set; }
        public DBColumnType ColumnType { get; set; }
        public object DefaultValue { get; set; }
        public override string ToString() => Name;
    }
    public class DBPrimaryKey { public DBPrimaryKey(IEnumerable<string> columns) { Columns = columns.ToList(); } public List<string> Columns { get; } }
    public class DBTable
    {
        public DBTable() { }
        public DBTable(string name) { Name = name; }
        public string Name { get; set; }
        public List<DBColumn> Columns { get; } = new();
        public DBPrimaryKey PrimaryKey { get; set; }
        public bool IsView { get; set; }
        public void AddColumn(DBColumn column) => Columns.Add(column);
        public DBColumn GetColumn(string name) => Columns.FirstOrDefault(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
        public override string ToString() => Name;
    }
    public class DBStoredProcedure { public string Name { get; set; } public override string ToString() => Name; }
    public class DBSchema
    {
        public DBSchema() { }
        public DBSchema(DBTable[] tables, DBTable[] views, DBStoredProcedure[] storedProcedures) { Tables = tables; Views = views; StoredProcedures = storedProcedures; }
        public DBTable[] Tables { get; set; } = Array.Empty<DBTable>();
        public DBTable[] Views { get; set; } = Array.Empty<DBTable>();
        public DBStoredProcedure[] StoredProcedures { get; set; } = Array.Empty<DBStoredProcedure>();
    }

    public class SelectStatementResultRow { public SelectStatementResultRow(object[] values) { Values = values; } public object[] Values { get; } }
    public class SelectStatementResult
    {
        public SelectStatementResult(params SelectStatementResultRow[] rows) { Rows = rows; }
        public SelectStatementResultRow[] Rows { get; }
    }
    public class SelectedData : System.ComponentModel.IListSource
    {
        public SelectedData(params SelectStatementResult[] resultSet) { ResultSet = resultSet; }
        public SelectStatementResult[] ResultSet { get; }
        // A query's first result as a data source: its rows with its columns by name.
        internal string[] Names = Array.Empty<string>();
        internal int DataAt;
        System.Collections.IList rows;
        bool System.ComponentModel.IListSource.ContainsListCollection => false;
        System.Collections.IList System.ComponentModel.IListSource.GetList()
        {
            if (rows != null) return rows;
            var table = new DataTable();
            foreach (var n in Names) table.Columns.Add(n, typeof(object));
            foreach (var r in ResultSet[DataAt].Rows) table.Rows.Add(r.Values);
            return rows = table.DefaultView;
        }
    }
    public class QueryParameterCollection : List<OperandValue>
    {
        public QueryParameterCollection() { }
        public QueryParameterCollection(params OperandValue[] parameters) : base(parameters) { }
    }

    internal static class SchemaBuilder
    {
        internal static (string schema, string table) Split(string name)
        {
            int dot = name.IndexOf('.');
            return dot < 0 ? ("dbo", name) : (name.Substring(0, dot), name.Substring(dot + 1));
        }
        internal static string Quote(string tableName) { var (_, t) = Split(tableName); return "[dbo].[" + t + "]"; }

        internal static bool NeedsObjectType(XPClassInfo root) { lock (root.Dictionary.Sync) return root.Dictionary.All.Any(c => c != root && c.IsPersistent && c.RootClass == root); }

        internal static IEnumerable<XPMemberInfo> MembersStoredAt(XPClassInfo c)
        {
            var pb = c.PersistentBaseClass;
            return c.PersistentProperties.Cast<XPMemberInfo>().Where(m => !m.IsKey && (pb == null || !pb.IsAssignableTo(m.Owner)));
        }

        /// <summary>Classes of c's chain (root first) that have their own table.</summary>
        internal static List<XPClassInfo> OwnTables(XPClassInfo c)
        {
            var chain = new List<XPClassInfo>();
            for (var x = c; x != null; x = x.PersistentBaseClass) if (x.IsPersistent && x.TableOwner == x) chain.Insert(0, x);
            return chain;
        }

        internal static (string type, DBColumnType ct, int size) ColumnType(XPMemberInfo m)
        {
            if (m.FindAttributeInfo(typeof(DbTypeAttribute)) is DbTypeAttribute dt) return (Regex.Replace(dt.DbColumnTypeName, @"\(\s*max\s*\)", "(2147483647)", RegexOptions.IgnoreCase), DBColumnType.Unknown, 0);
            var t = m.StorageType;
            if (t.IsEnum) t = Enum.GetUnderlyingType(t);
            if (t == typeof(string))
            {
                int size = m.MappingFieldSize;
                return (size <= 0 || size > 4000 ? "nvarchar(2147483647)" : $"nvarchar({size})", DBColumnType.String, size <= 0 ? 0 : size);
            }
            if (t == typeof(int)) return ("int", DBColumnType.Int32, 0);
            if (t == typeof(long)) return ("bigint", DBColumnType.Int64, 0);
            if (t == typeof(short)) return ("smallint", DBColumnType.Int16, 0);
            if (t == typeof(byte)) return ("tinyint", DBColumnType.Byte, 0);
            if (t == typeof(bool)) return ("bit", DBColumnType.Boolean, 0);
            if (t == typeof(decimal)) return ("decimal(28,8)", DBColumnType.Decimal, 0);
            if (t == typeof(double)) return ("float", DBColumnType.Double, 0);
            if (t == typeof(float)) return ("real", DBColumnType.Single, 0);
            if (t == typeof(DateTime)) return ("datetime", DBColumnType.DateTime, 0);
            if (t == typeof(Guid)) return ("uniqueidentifier", DBColumnType.Guid, 0);
            if (t == typeof(byte[])) return ("varbinary(2147483647)", DBColumnType.ByteArray, 0);
            if (t == typeof(char)) return ("nchar(1)", DBColumnType.Char, 1);
            if (t == typeof(TimeSpan)) return ("float", DBColumnType.TimeSpan, 0);
            return ("nvarchar(2147483647)", DBColumnType.String, 0);
        }

        internal static DBTable BuildTable(XPClassInfo owner)
        {
            var table = new DBTable(owner.TableName);
            var root = owner.RootClass;
            var key = root.KeyProperty;
            if (key != null)
            {
                var (kt, kct, ks) = ColumnType(key);
                bool identity = owner == root && key.IsIdentity;
                table.AddColumn(new DBColumn(key.MappingField, true, identity ? "INTEGER" : kt, ks, kct) { IsIdentity = identity, IsNullable = false });
                table.PrimaryKey = new DBPrimaryKey(new[] { key.MappingField });
            }
            if (owner == root && NeedsObjectType(root)) table.AddColumn(new DBColumn("ObjectType", false, "int", 0, DBColumnType.Int32));
            List<XPClassInfo> classes;
            lock (owner.Dictionary.Sync) classes = owner.Dictionary.All.Where(c => c.IsPersistent && c.TableOwner == owner).ToList();
            foreach (var c in classes)
                foreach (var m in MembersStoredAt(c))
                {
                    if (table.GetColumn(m.MappingField) != null) continue;
                    var (t, ct, size) = ColumnType(m);
                    // XPO's default (NullableBehavior.AlwaysAllowNulls): a column is NOT NULL only as the key or where [Nullable(false)] says so
                    table.AddColumn(new DBColumn(m.MappingField, false, t, size, ct) { IsNullable = (m.FindAttributeInfo(typeof(NullableAttribute)) as NullableAttribute)?.IsNullable ?? true });
                }
            return table;
        }

        internal static DBTable[] BuildTables(XPDictionary dictionary)
        {
            List<XPClassInfo> owners;
            lock (dictionary.Sync) owners = dictionary.All.Where(c => c.IsPersistent && c.TableOwner == c && c.KeyProperty != null).ToList();
            return owners.Select(BuildTable).ToArray();
        }
    }

    public partial class MSSqlConnectionProvider : IDataStore, ISqlGeneratorFormatter, IDisposable
    {
        static readonly object RegisterLock = new();
        static bool _functionsRegistered;
        [ThreadStatic] internal static MSSqlConnectionProvider Current;

        readonly SqliteConnection _connection;
        readonly Dictionary<string, string> _ensured = new(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<int, string> _typeNames = new();
        readonly Dictionary<string, int> _typeIds = new();
        int _txDepth;

        public MSSqlConnectionProvider(string connectionString, AutoCreateOption autoCreateOption)
        {
            ConnectionString = connectionString; AutoCreateOption = autoCreateOption;
            FilePath = DatabaseFile(connectionString);
            RegisterFunctions();
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                _connection = new SqliteConnection("Data Source=:memory:;BinaryGUID=False;Default Timeout=30");
                _connection.Open();
                Exec("ATTACH DATABASE @f AS dbo", ("@f", FilePath));
                Exec("PRAGMA dbo.journal_mode=WAL");
            }
            catch (Exception ex) when (ex is SqliteException || ex is IOException || ex is UnauthorizedAccessException)
            {
                throw new UnableToOpenDatabaseException(connectionString, ex);
            }
        }

        public string ConnectionString { get; }
        public AutoCreateOption AutoCreateOption { get; }
        public string FilePath { get; }
        public IDbConnection Connection => _connection;
        public void Dispose() { lock (this) _connection.Dispose(); }

        /// <summary>base folder / data source / initial catalog.sqlite; the base folder comes from the SqlStandInFolder setting.</summary>
        public static string DatabaseFile(string connectionString)
        {
            string source = SqlStandIn.DataSource(connectionString), catalog = SqlStandIn.Catalog(connectionString);
            string baseFolder = null;
            try
            {
                var config = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
                if (File.Exists(config))
                    baseFolder = System.Xml.Linq.XDocument.Load(config).Root?.Element("appSettings")?.Elements("add")
                        .FirstOrDefault(e => (string)e.Attribute("key") == "SqlStandInFolder")?.Attribute("value")?.Value;
            }
            catch (System.Xml.XmlException) { }
            if (string.IsNullOrEmpty(baseFolder)) baseFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SqlStandIn");
            static string Safe(string s) => string.IsNullOrEmpty(s) ? "default" : Regex.Replace(s, @"[^\w\-. ]", "_");
            return Path.Combine(baseFolder, Safe(source), Safe(catalog) + ".sqlite");
        }

        /// <summary>
        /// The schema argument is ignored, so the result is always [dbo].[table]; XPO's SQL Server
        /// provider writes the given schema into the name.
        /// </summary>
        public string FormatTable(string schema, string tableName) => "[dbo].[" + tableName + "]";
        public string FormatColumn(string columnName) => "[" + columnName + "]";

        // ---------- schema ----------
        internal void UpdateSchema(XPDictionary dictionary)
        {
            foreach (var t in SchemaBuilder.BuildTables(dictionary)) EnsureTable(t);
        }

        void EnsureClass(XPClassInfo ci)
        {
            var own = SchemaBuilder.OwnTables(ci);
            if (own.Count == 0) throw new InvalidOperationException($"The class {ci.FullName} is not persistent.");
            foreach (var owner in own) EnsureTable(SchemaBuilder.BuildTable(owner));
            if (own[0].KeyProperty == null) throw new InvalidOperationException($"The class {ci.FullName} has no key property.");
        }

        void EnsureTable(DBTable table)
        {
            var signature = string.Join(",", table.Columns.Select(c => c.Name));
            lock (this)
            {
                if (_ensured.TryGetValue(table.Name, out var s) && s == signature) return;
                var existing = GetColumnNames(SchemaBuilder.Split(table.Name).table);
                // With None, this stub creates nothing, raises no error and still marks the table
                // as done. XPO instead throws SchemaCorrectionNeededException when a table or
                // column is missing.
                if (AutoCreateOption != AutoCreateOption.None)
                {
                    try
                    {
                        if (existing.Count == 0)
                        {
                            var cols = table.Columns.Select(c => $"[{c.Name}] {c.DBTypeName}" + (c.IsIdentity ? " PRIMARY KEY AUTOINCREMENT" : c.IsKey ? " NOT NULL PRIMARY KEY" : c.IsNullable ? "" : " NOT NULL"));
                            Exec($"CREATE TABLE {SchemaBuilder.Quote(table.Name)} ({string.Join(", ", cols)})");
                        }
                        else
                            foreach (var c in table.Columns.Where(c => !existing.Contains(c.Name)))
                                Exec($"ALTER TABLE {SchemaBuilder.Quote(table.Name)} ADD COLUMN [{c.Name}] {c.DBTypeName}");
                    }
                    catch (SqliteException ex) { throw new UnableToCreateDBObjectException("Table", table.Name, "", ex); }
                }
                _ensured[table.Name] = signature;
            }
        }

        HashSet<string> GetColumnNames(string table)
        {
            var set = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            using var cmd = _connection.CreateCommand();
            cmd.CommandText = $"PRAGMA dbo.table_info([{table}])";
            using var r = cmd.ExecuteReader();
            while (r.Read()) set.Add(r.GetString(1));
            return set;
        }

        internal Dictionary<string, Dictionary<string, string>> ReadSchema()
        {
            var result = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
            var names = new List<(string, string)>();
            using (var cmd = _connection.CreateCommand())
            {
                cmd.CommandText = "SELECT name, type FROM dbo.sqlite_master WHERE type IN ('table','view') AND name NOT LIKE 'sqlite_%' AND name NOT LIKE '$%'";
                using var r = cmd.ExecuteReader();
                while (r.Read()) names.Add((r.GetString(0), r.GetString(1)));
            }
            foreach (var (name, type) in names)
            {
                // table_xinfo: with the columns the database calculates
                var cols = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase) { ["\u0001type"] = type };
                using var cmd = _connection.CreateCommand();
                cmd.CommandText = $"PRAGMA dbo.table_xinfo([{name}])";
                using var r = cmd.ExecuteReader();
                while (r.Read()) cols[r.GetString(1)] = r.IsDBNull(2) ? "" : r.GetString(2);
                result[name] = cols;
            }
            return result;
        }

        public string[] GetStorageTablesList(bool includeViews)
        {
            lock (this) return ReadSchema().Where(t => includeViews || t.Value["\u0001type"] == "table").Select(t => "dbo." + t.Key).ToArray();
        }

        public DBTable[] GetStorageTables(params string[] tables)
        {
            lock (this)
            {
                var schema = ReadSchema();
                var result = new List<DBTable>();
                foreach (var name in tables)
                {
                    if (!schema.TryGetValue(SchemaBuilder.Split(name).table, out var cols)) continue;
                    var t = new DBTable(name) { IsView = cols["\u0001type"] == "view" };
                    using var cmd = _connection.CreateCommand();
                    cmd.CommandText = $"PRAGMA dbo.table_xinfo([{SchemaBuilder.Split(name).table}])";
                    using var r = cmd.ExecuteReader();
                    while (r.Read())
                    {
                        var decl = r.IsDBNull(2) ? "" : r.GetString(2);
                        var m = Regex.Match(decl, @"\((\d+)");
                        int size = m.Success ? int.Parse(m.Groups[1].Value) : 0;
                        if (size == int.MaxValue) size = 0;
                        bool key = r.GetInt64(5) > 0;
                        // Only columns are filled here: PrimaryKey stays null, unlike XPO, which
                        // reports each table's primary key.
                        t.AddColumn(new DBColumn(r.GetString(1), key, decl, size, TypeOf(decl)) { IsNullable = !key && r.GetInt64(3) == 0 });
                    }
                    result.Add(t);
                }
                return result.ToArray();
            }
        }

        static DBColumnType TypeOf(string decl)
        {
            var d = decl.ToLowerInvariant();
            if (d.StartsWith("int") ) return d == "integer" ? DBColumnType.Int32 : DBColumnType.Int32;
            if (d.StartsWith("bigint")) return DBColumnType.Int64;
            if (d.StartsWith("smallint")) return DBColumnType.Int16;
            if (d.StartsWith("tinyint")) return DBColumnType.Byte;
            if (d.StartsWith("bit")) return DBColumnType.Boolean;
            if (d.StartsWith("decimal") || d.StartsWith("money") || d.StartsWith("numeric")) return DBColumnType.Decimal;
            if (d.StartsWith("float")) return DBColumnType.Double;
            if (d.StartsWith("real")) return DBColumnType.Single;
            if (d.StartsWith("date")) return DBColumnType.DateTime;
            if (d.StartsWith("uniqueidentifier")) return DBColumnType.Guid;
            if (d.Contains("binary") || d.StartsWith("image") || d.StartsWith("blob")) return DBColumnType.ByteArray;
            if (d.Contains("char") || d.Contains("text")) return DBColumnType.String;
            return DBColumnType.Unknown;
        }

        // ---------- object persistence ----------
        internal void RunInTransaction(Action action)
        {
            lock (this)
            {
                bool outer = _txDepth == 0;
                if (outer) Exec("BEGIN");
                _txDepth++;
                try { action(); _txDepth--; if (outer) Exec("COMMIT"); }
                catch { _txDepth--; if (outer) { try { Exec("ROLLBACK"); } catch (SqliteException) { } } throw; }
            }
        }

        // Session.ExplicitBeginTransaction: the SQL the code sends itself until the matching commit or rollback is one transaction.
        internal void BeginExplicit() { lock (this) { if (_txDepth == 0) Exec("BEGIN"); _txDepth++; } }
        internal void EndExplicit(bool commit)
        {
            lock (this)
            {
                if (_txDepth == 0 || --_txDepth > 0) return;
                try { Exec(commit ? "COMMIT" : "ROLLBACK"); }
                catch (SqliteException) when (commit) { try { Exec("ROLLBACK"); } catch (SqliteException) { } throw; }
            }
        }

        static object DbValue(object v)
        {
            switch (v)
            {
                case null: return DBNull.Value;
                case Enum e: return Convert.ChangeType(e, Enum.GetUnderlyingType(e.GetType()));
                case TimeSpan ts: return ts.TotalSeconds;
                case char c: return c.ToString();
                case Guid g: return g.ToString();
                case PersistentBase p: return DbValue(p.ClassInfo.GetId(p));
                default: return v;
            }
        }

        int ObjectTypeId(XPClassInfo ci)
        {
            if (_typeIds.TryGetValue(ci.FullName, out var id)) return id;
            EnsureClass(ci.Dictionary.GetClassInfo(typeof(XPObjectType)));
            var found = Scalar("SELECT [OID] FROM [dbo].[XPObjectType] WHERE [TypeName] = @p0", ("@p0", ci.FullName));
            if (found == null || found is DBNull)
            {
                Exec("INSERT INTO [dbo].[XPObjectType] ([TypeName], [AssemblyName]) VALUES (@p0, @p1)", ("@p0", ci.FullName), ("@p1", ci.AssemblyName));
                found = Scalar("SELECT last_insert_rowid()");
            }
            id = Convert.ToInt32(found);
            _typeIds[ci.FullName] = id; _typeNames[id] = ci.FullName;
            return id;
        }

        string TypeNameOf(int id)
        {
            if (_typeNames.TryGetValue(id, out var n)) return n;
            n = Scalar("SELECT [TypeName] FROM [dbo].[XPObjectType] WHERE [OID] = @p0", ("@p0", id)) as string;
            if (n != null) { _typeNames[id] = n; _typeIds[n] = id; }
            return n;
        }

        internal void Insert(Session session, PersistentBase obj, HashSet<PersistentBase> busy)
        {
            lock (this)
            {
                var ci = obj.ClassInfo; var root = ci.RootClass; var key = root.KeyProperty;
                EnsureClass(ci);
                foreach (var owner in SchemaBuilder.OwnTables(ci))
                {
                    var values = new List<(string, object)>();
                    bool identity = owner == root && key.IsIdentity;
                    if (!identity) values.Add((key.MappingField, DbValue(key.GetValue(obj))));
                    if (owner == root && SchemaBuilder.NeedsObjectType(root)) values.Add(("ObjectType", ObjectTypeId(ci)));
                    values.AddRange(ColumnValues(ci, owner, obj, busy));
                    var sql = values.Count == 0 ? $"INSERT INTO {SchemaBuilder.Quote(owner.TableName)} DEFAULT VALUES"
                        : $"INSERT INTO {SchemaBuilder.Quote(owner.TableName)} ({string.Join(", ", values.Select(v => "[" + v.Item1 + "]"))}) VALUES ({string.Join(", ", values.Select((v, i) => "@p" + i))})";
                    Exec(sql, values.Select((v, i) => ("@p" + i, v.Item2)).ToArray());
                    if (identity) key.SetValue(obj, ValueConvert.To(Scalar("SELECT last_insert_rowid()"), key.MemberType));
                }
            }
        }

        IEnumerable<(string, object)> ColumnValues(XPClassInfo ci, XPClassInfo owner, PersistentBase obj, HashSet<PersistentBase> busy)
        {
            var seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            for (var c = ci; c != null; c = c.BaseClass)
            {
                if (!c.IsPersistent || c.TableOwner != owner) continue;
                foreach (var m in SchemaBuilder.MembersStoredAt(c))
                {
                    if (!seen.Add(m.MappingField)) continue;
                    var v = m.GetValue(obj);
                    if (v is PersistentBase r && busy != null && busy.Contains(r)) v = null;
                    yield return (m.MappingField, DbValue(v));
                }
            }
        }

        internal void Update(Session session, PersistentBase obj)
        {
            lock (this)
            {
                var ci = obj.ClassInfo; var key = ci.RootClass.KeyProperty;
                EnsureClass(ci);
                foreach (var owner in SchemaBuilder.OwnTables(ci))
                {
                    var values = ColumnValues(ci, owner, obj, null).ToList();
                    if (values.Count == 0) continue;
                    var sql = $"UPDATE {SchemaBuilder.Quote(owner.TableName)} SET {string.Join(", ", values.Select((v, i) => "[" + v.Item1 + "] = @p" + i))} WHERE [{key.MappingField}] = @k";
                    Exec(sql, values.Select((v, i) => ("@p" + i, v.Item2)).Append(("@k", DbValue(key.GetValue(obj)))).ToArray());
                }
            }
        }

        internal void Delete(Session session, PersistentBase obj)
        {
            lock (this)
            {
                var ci = obj.ClassInfo; var key = ci.RootClass.KeyProperty;
                EnsureClass(ci);
                foreach (var owner in Enumerable.Reverse(SchemaBuilder.OwnTables(ci)))
                    Exec($"DELETE FROM {SchemaBuilder.Quote(owner.TableName)} WHERE [{key.MappingField}] = @k", ("@k", DbValue(key.GetValue(obj))));
            }
        }

        internal List<Dictionary<string, object>> SelectAll(Session session, XPClassInfo ci)
        {
            lock (this)
            {
                EnsureClass(ci);
                var root = ci.RootClass;
                var rows = Rows($"SELECT * FROM {SchemaBuilder.Quote(root.TableName)}");
                if (ci == root || rows.Count == 0 || !rows[0].ContainsKey("ObjectType")) return rows;
                return rows.Where(r => r["ObjectType"] is null || ResolveClass(session, root, r).IsAssignableTo(ci)).ToList();
            }
        }

        internal Dictionary<string, object> SelectByKey(Session session, XPClassInfo ci, object key)
        {
            lock (this)
            {
                EnsureClass(ci);
                var root = ci.RootClass;
                return Rows($"SELECT * FROM {SchemaBuilder.Quote(root.TableName)} WHERE [{root.KeyProperty.MappingField}] = @k", ("@k", DbValue(key))).FirstOrDefault();
            }
        }

        internal XPClassInfo ResolveClass(Session session, XPClassInfo requested, Dictionary<string, object> row)
        {
            if (row.TryGetValue("ObjectType", out var ot) && ot != null)
            {
                lock (this)
                {
                    var name = TypeNameOf(Convert.ToInt32(ot));
                    var ci = name == null ? null : requested.Dictionary.QueryClassInfoByName(name);
                    if (ci != null) return ci;
                }
            }
            return requested.RootClass.IsAbstract ? requested : requested.RootClass;
        }

        internal void LoadExtraTables(Session session, XPClassInfo actual, object key, Dictionary<string, object> row)
        {
            lock (this)
            {
                EnsureClass(actual);
                var keyField = actual.RootClass.KeyProperty.MappingField;
                foreach (var owner in SchemaBuilder.OwnTables(actual).Skip(1))
                {
                    var extra = Rows($"SELECT * FROM {SchemaBuilder.Quote(owner.TableName)} WHERE [{keyField}] = @k", ("@k", DbValue(key))).FirstOrDefault();
                    if (extra == null) continue;
                    foreach (var kv in extra) if (!string.Equals(kv.Key, keyField, StringComparison.OrdinalIgnoreCase)) row[kv.Key] = kv.Value;
                }
            }
        }

        // ---------- raw SQL ----------
        SqliteCommand Command(string sql, params (string, object)[] parameters)
        {
            var cmd = _connection.CreateCommand();
            cmd.CommandText = sql;
            foreach (var (n, v) in parameters) cmd.Parameters.AddWithValue(n, v ?? DBNull.Value);
            return cmd;
        }
        internal void Exec(string sql, params (string, object)[] parameters) { using var cmd = Command(sql, parameters); cmd.ExecuteNonQuery(); }
        object Scalar(string sql, params (string, object)[] parameters) { using var cmd = Command(sql, parameters); return cmd.ExecuteScalar(); }
        internal List<Dictionary<string, object>> Rows(string sql, params (string, object)[] parameters)
        {
            var list = new List<Dictionary<string, object>>();
            using var cmd = Command(sql, parameters);
            using var r = cmd.ExecuteReader();
            while (r.Read())
            {
                var row = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                for (int i = 0; i < r.FieldCount; i++) { var v = r.GetValue(i); row[r.GetName(i)] = v is DBNull ? null : v; }
                list.Add(row);
            }
            return list;
        }

        // SQL Server's plain scalar syntax that SQLite reads otherwise, rewritten outside literals, quoted names and comments:
        // N'..' literals, (max) sizes, CONVERT's type argument, LEFT(..) and ISNULL(..) (keywords in SQLite), SCOPE_IDENTITY().
        static readonly Regex ConvertRx = new(@"\bCONVERT(\s*\(\s*)([a-z]\w*(?:\s*\([^()]*\))?)(\s*,)", RegexOptions.IgnoreCase);
        static readonly Regex KeywordFunctionRx = new(@"\b(LEFT|ISNULL)(?=\s*\()", RegexOptions.IgnoreCase);
        static readonly Regex ScopeIdentityRx = new(@"\bSCOPE_IDENTITY\s*\(\s*\)", RegexOptions.IgnoreCase);
        static readonly Regex UnicodePrefixRx = new(@"(?<![\w@#$.\]])N$", RegexOptions.IgnoreCase);

        static string Normalize(string sql)
        {
            static string Code(string s)
            {
                s = Regex.Replace(s, @"\(\s*max\s*\)", "(2147483647)", RegexOptions.IgnoreCase);
                s = ConvertRx.Replace(s, m => "CONVERT" + m.Groups[1].Value + "'" + m.Groups[2].Value + "'" + m.Groups[3].Value);
                s = KeywordFunctionRx.Replace(s, "[$1]");
                return ScopeIdentityRx.Replace(s, "last_insert_rowid()");
            }
            static int Close(string s, int i, string close) { int j = s.IndexOf(close, i + 1, StringComparison.Ordinal); return j < 0 ? s.Length : j + close.Length; }
            var sb = new StringBuilder(sql.Length);
            int start = 0, i = 0;
            while (i < sql.Length)
            {
                char c = sql[i], next = i + 1 < sql.Length ? sql[i + 1] : '\0';
                int end = c is '\'' or '[' or '"' ? Close(sql, i, c == '[' ? "]" : c.ToString())
                    : c == '-' && next == '-' ? Close(sql, i, "\n") : c == '/' && next == '*' ? Close(sql, i, "*/") : -1;
                if (end < 0) { i++; continue; }
                // a doubled quote inside a literal or name goes on with it
                while (c is '\'' or '[' or '"' && end < sql.Length && sql[end] == sql[end - 1]) end = Close(sql, end, c == '[' ? "]" : c.ToString());
                var code = Code(sql.Substring(start, i - start));
                sb.Append(c == '\'' ? UnicodePrefixRx.Replace(code, "") : code).Append(sql, i, end - i);
                start = i = end;
            }
            return sb.Append(Code(sql.Substring(start))).ToString();
        }

        (string, object)[] Bind(string[] names, object[] values)
        {
            if (values == null) return Array.Empty<(string, object)>();
            return values.Select((v, i) =>
            {
                var n = names != null && i < names.Length ? names[i] : "@p" + i;
                if (!n.StartsWith("@") && !n.StartsWith(":") && !n.StartsWith("$")) n = "@" + n;
                return (n, DbValue(v is OperandValue ov ? ov.Value : v));
            }).ToArray();
        }

        T Raw<T>(string sql, string[] names, object[] values, Func<Batch, T> run, bool runText = true)
        {
            lock (this)
            {
                var prev = Current; Current = this;
                try
                {
                    var batch = new Batch(this, Bind(names, values));
                    if (runText) batch.RunText(sql);
                    return run(batch);
                }
                catch (SqliteException ex)
                {
                    var p = values == null ? "" : string.Join(",", values.Select(v => (v is OperandValue ov ? ov.Value : v)?.ToString() ?? "null"));
                    if (ex.Message.IndexOf("constraint", StringComparison.OrdinalIgnoreCase) >= 0) throw new ConstraintViolationException(sql, p, ex);
                    throw new SqlExecutionErrorException(sql, p, ex);
                }
                finally { Current = prev; if (Regex.IsMatch(sql, @"\b(CREATE|ALTER|DROP)\b", RegexOptions.IgnoreCase)) _ensured.Clear(); }
            }
        }

        // SQL Server's ExecuteScalar: the first value of the first result set.
        internal object ExecuteScalar(string sql, string[] names, object[] values) => Raw(sql, names, values, b => b.Results.FirstOrDefault()?.Rows.FirstOrDefault()?.FirstOrDefault());

        internal int ExecuteNonQuery(string sql, string[] names, object[] values) => Raw(sql, names, values, b => b.Affected);

        internal SelectedData ExecuteQuery(string sql, string[] names, object[] values, bool withMetadata) => Raw(sql, names, values, b => Selected(b.Results, withMetadata));

        static DBColumnType ColumnTypeOf(Type t) => t == typeof(byte[]) ? DBColumnType.ByteArray : Enum.TryParse<DBColumnType>(t.Name, out var c) ? c : DBColumnType.Unknown;

        static readonly Regex CastRx = new(@"^\s*CAST\s*\(.*\s+AS\s+(\w+)(\s*\(.*\))?\s*\)\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);

        static readonly Regex DateShapeRx = new(@"^\d{4}-\d{2}-\d{2}[ T]\d{2}:\d{2}:\d{2}(\.\d{1,7})?$");

        static object ResultValue(SqliteDataReader r, int i)
        {
            var v = r.GetValue(i);
            if (v is DBNull) return null;
            var decl = r.GetDataTypeName(i) ?? "";
            if (decl.Length == 0)
            {
                var m = CastRx.Match(r.GetName(i));
                if (m.Success)
                {
                    switch (m.Groups[1].Value.ToLowerInvariant())
                    {
                        case "bit": return Convert.ToInt64(v) != 0;
                        case "int": return Convert.ToInt32(v);
                        case "decimal": case "money": case "numeric": return Convert.ToDecimal(v, CultureInfo.InvariantCulture);
                        case "nvarchar": case "varchar": return Convert.ToString(v, CultureInfo.InvariantCulture);
                    }
                }
            }
            if (v is long l && (decl.Length == 0 || decl.Equals("INTEGER", StringComparison.OrdinalIgnoreCase)) && l >= int.MinValue && l <= int.MaxValue) return (int)l;
            // a computed date (GETDATE, CONVERT, MAX of a date column) comes back as SQL Server gives it: a DateTime
            if (decl.Length == 0 && v is string s && DateShapeRx.IsMatch(s)) return DateTime.Parse(s, CultureInfo.InvariantCulture);
            return v;
        }

        internal SelectedData ExecuteSproc(string name, OperandValue[] parameters)
        {
            var values = (parameters ?? Array.Empty<OperandValue>()).Select(v => v?.Value).ToArray();
            return Raw("EXEC " + name, null, values, b =>
            {
                b.Call(name, values, Array.Empty<(string, object)>());
                return Selected(b.Results, false);
            }, runText: false);
        }

        // ---------- SQL Server functions the code's SQL uses ----------
        static void RegisterFunctions()
        {
            lock (RegisterLock)
            {
                if (_functionsRegistered) return;
                foreach (var t in new[] { typeof(IsNullFunction), typeof(GetDateFunction), typeof(LenFunction), typeof(ColLengthFunction), typeof(ObjectIdFunction), typeof(ObjectIdFunction1), typeof(NewIdFunction),
                    typeof(YearFunction), typeof(MonthFunction), typeof(DayFunction), typeof(ConcatFunction), typeof(LeftFunction), typeof(ConvertFunction), typeof(ConvertFunction3), typeof(SignFunction),
                    typeof(SqlStandIn.DbIdFunction), typeof(SqlStandIn.DbIdFunction0), typeof(SqlStandIn.ObjectDefinitionFunction) })
                    SqliteFunction.RegisterFunction(t);
                _functionsRegistered = true;
            }
        }

        /// <summary>
        /// The second argument comes back unchanged, whereas SQL Server converts ISNULL's result to
        /// the type of the first argument.
        /// </summary>
        [SqliteFunction(Name = "ISNULL", Arguments = 2, FuncType = FunctionType.Scalar)]
        sealed class IsNullFunction : SqliteFunction { public override object Invoke(object[] args) => args[0] is null or DBNull ? args[1] : args[0]; }
        /// <summary>
        /// Returns text, not a datetime value as SQL Server's GETDATE does. ResultValue turns text
        /// of this shape back into a DateTime only for an undeclared result column.
        /// </summary>
        [SqliteFunction(Name = "GETDATE", Arguments = 0, FuncType = FunctionType.Scalar)]
        sealed class GetDateFunction : SqliteFunction { public override object Invoke(object[] args) => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture); }
        [SqliteFunction(Name = "NEWID", Arguments = 0, FuncType = FunctionType.Scalar)]
        sealed class NewIdFunction : SqliteFunction { public override object Invoke(object[] args) => Guid.NewGuid().ToString(); }
        [SqliteFunction(Name = "LEN", Arguments = 1, FuncType = FunctionType.Scalar)]
        sealed class LenFunction : SqliteFunction { public override object Invoke(object[] args) => args[0] is null or DBNull ? null : (object)args[0].ToString().TrimEnd().Length; }
        [SqliteFunction(Name = "YEAR", Arguments = 1, FuncType = FunctionType.Scalar)]
        sealed class YearFunction : SqliteFunction { public override object Invoke(object[] args) => ToDate(args[0])?.Year; }
        [SqliteFunction(Name = "MONTH", Arguments = 1, FuncType = FunctionType.Scalar)]
        sealed class MonthFunction : SqliteFunction { public override object Invoke(object[] args) => ToDate(args[0])?.Month; }
        [SqliteFunction(Name = "DAY", Arguments = 1, FuncType = FunctionType.Scalar)]
        sealed class DayFunction : SqliteFunction { public override object Invoke(object[] args) => ToDate(args[0])?.Day; }
        [SqliteFunction(Name = "CONCAT", Arguments = -1, FuncType = FunctionType.Scalar)]
        sealed class ConcatFunction : SqliteFunction
        {
            /// <summary>
            /// Fewer than 2 arguments raise SQL Server's error, but more than 254 are accepted
            /// here, unlike SQL Server.
            /// </summary>
            public override object Invoke(object[] args) => args.Length < 2
                ? throw new SqliteException("The concat function requires 2 to 254 arguments.")
                : string.Concat(args.Select(a => a is null or DBNull ? "" : Convert.ToString(a, CultureInfo.InvariantCulture)));
        }
        [SqliteFunction(Name = "LEFT", Arguments = 2, FuncType = FunctionType.Scalar)]
        sealed class LeftFunction : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                if (args[0] is null or DBNull || args[1] is null or DBNull) return null;
                var text = Convert.ToString(args[0], CultureInfo.InvariantCulture); var n = Convert.ToInt64(args[1], CultureInfo.InvariantCulture);
                if (n < 0) throw new SqliteException("Invalid length parameter passed to the left function.");
                return n >= text.Length ? text : text.Substring(0, (int)n);
            }
        }
        [SqliteFunction(Name = "CONVERT", Arguments = 2, FuncType = FunctionType.Scalar)]
        sealed class ConvertFunction : SqliteFunction { public override object Invoke(object[] args) => ConvertTo(args[0]?.ToString(), args[1]); }
        /// <summary>
        /// The third argument, the style, is ignored here, while SQL Server uses it to choose how
        /// dates and numbers are formatted or parsed.
        /// </summary>
        [SqliteFunction(Name = "CONVERT", Arguments = 3, FuncType = FunctionType.Scalar)]
        sealed class ConvertFunction3 : SqliteFunction { public override object Invoke(object[] args) => ConvertTo(args[0]?.ToString(), args[1]); }

        static Exception ConversionFailed(object value, string type) => new SqliteException($"Conversion failed when converting the value '{value}' to data type {type}.");

        /// <summary>A value as SQL Server reads it as a date: a date text (ISO or yyyyMMdd), or a number of days since 1900-01-01.</summary>
        static DateTime? ToDate(object value) => value switch
        {
            null or DBNull => null,
            DateTime d => d,
            long or double => new DateTime(1900, 1, 1).AddDays(Convert.ToDouble(value, CultureInfo.InvariantCulture)),
            string s when DateTime.TryParseExact(s.Trim(), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var d) => d,
            string s when DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out var d) => d,
            _ => throw ConversionFailed(value, "datetime"),
        };

        static object ConvertTo(string type, object value)
        {
            if (value is null or DBNull) return null;
            var m = Regex.Match(type ?? "", @"^\s*(\w+)\s*(?:\(\s*(\d+)[^)]*\))?\s*$");
            var name = m.Groups[1].Value.ToLowerInvariant();
            try
            {
                switch (name)
                {
                    case "date": return ToDate(value).Value.Date;
                    case "datetime": case "datetime2": case "smalldatetime": return ToDate(value).Value;
                    case "bit": return value is string b ? (b.Equals("true", StringComparison.OrdinalIgnoreCase) ? 1L : b.Equals("false", StringComparison.OrdinalIgnoreCase) ? 0L : decimal.Parse(b, CultureInfo.InvariantCulture) != 0 ? 1L : 0L) : Convert.ToDouble(value, CultureInfo.InvariantCulture) != 0 ? 1L : 0L;
                    case "int": case "bigint": case "smallint": case "tinyint":
                        return value is string t ? long.Parse(t.Trim(), NumberStyles.AllowLeadingSign | NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture) : (long)Math.Truncate(Convert.ToDouble(value, CultureInfo.InvariantCulture));
                    case "decimal": case "numeric": case "money": case "smallmoney": case "float": case "real":
                        // The decimal, numeric, money and smallmoney types give a double here, not
                        // an exact decimal as in SQL Server.
                        return Convert.ToDouble(value is string f ? decimal.Parse(f.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture) : value, CultureInfo.InvariantCulture);
                    case "uniqueidentifier": return Guid.Parse(value.ToString()).ToString();
                    case "nvarchar": case "varchar": case "nchar": case "char":
                        var text = Convert.ToString(value, CultureInfo.InvariantCulture);
                        return m.Groups[2].Success && int.TryParse(m.Groups[2].Value, out var size) && size < text.Length ? text.Substring(0, size) : text;
                }
            }
            catch (Exception e) when (e is FormatException or OverflowException or InvalidCastException) { throw ConversionFailed(value, name); }
            throw new SqliteException($"Type {type} is not a defined system type.");
        }

        [SqliteFunction(Name = "COL_LENGTH", Arguments = 2, FuncType = FunctionType.Scalar)]
        sealed class ColLengthFunction : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                var schema = Current?.SchemaSnapshot();
                var table = Unquote(SchemaBuilder.Split(Unquote(args[0]?.ToString() ?? "")).table);
                if (schema == null || !schema.TryGetValue(table, out var cols) || !cols.TryGetValue(args[1]?.ToString() ?? "", out var decl)) return null;
                var m = Regex.Match(decl, @"\((\d+)");
                // SQL Server's COL_LENGTH gives the size in bytes (100 for nvarchar(50)) and -1
                // for max. This stub gives the declared number itself, so nvarchar(50) gives 50
                // and nvarchar(max), stored as nvarchar(2147483647), gives 2147483647. A column
                // with no size in parentheses always gives 4.
                return m.Success ? int.Parse(m.Groups[1].Value) : 4;
            }
        }
        [SqliteFunction(Name = "OBJECT_ID", Arguments = 2, FuncType = FunctionType.Scalar)]
        sealed class ObjectIdFunction : SqliteFunction { public override object Invoke(object[] args) => ObjectId(args[0]); }
        [SqliteFunction(Name = "OBJECT_ID", Arguments = 1, FuncType = FunctionType.Scalar)]
        sealed class ObjectIdFunction1 : SqliteFunction { public override object Invoke(object[] args) => ObjectId(args[0]); }

        static object ObjectId(object name)
        {
            var schema = Current?.SchemaSnapshot();
            var table = Unquote(SchemaBuilder.Split(Unquote(name?.ToString() ?? "")).table);
            if (schema == null || !schema.ContainsKey(table)) return null;
            // The number is taken from the hash code of the lower-cased name, not read from a
            // catalog of database objects as SQL Server's OBJECT_ID does; here only whether it is
            // null can be relied on.
            return Math.Abs(table.ToLowerInvariant().GetHashCode() % 1000000) + 1;
        }
        static string Unquote(string s) => s.Replace("[", "").Replace("]", "").Trim();

        Dictionary<string, Dictionary<string, string>> _snapshot;
        Dictionary<string, Dictionary<string, string>> SchemaSnapshot() => _snapshot;

        internal void RefreshSnapshotIfNeeded(string sql)
        {
            if (sql.IndexOf("COL_LENGTH", StringComparison.OrdinalIgnoreCase) >= 0 || sql.IndexOf("OBJECT_ID", StringComparison.OrdinalIgnoreCase) >= 0) _snapshot = ReadSchema();
        }
    }
}
