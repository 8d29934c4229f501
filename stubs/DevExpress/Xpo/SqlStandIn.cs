// Stand-in for the SQL Server that Microsoft.Data.SqlClient and DacFx reach: their stand-ins (stubs/SqlClient, stubs/DacFx)
// hand on here to the same SQLite store as XPO's MSSqlConnectionProvider (one file per data source and initial catalog),
// with the catalog views the code reads (INFORMATION_SCHEMA, sys.columns/types, change tracking) and what
// ALTER DATABASE/TABLE ... CHANGE_TRACKING sets.
using System.Collections.Concurrent;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Text.RegularExpressions;
using DevExpress.Data.Filtering;
using Mono.Data.Sqlite;

namespace DevExpress.Xpo.DB
{
    /// <summary>
    /// Runs SQL Server commands, given by connection string, against one shared SQLite provider per
    /// database file. Query, NonQuery and Scalar first handle ALTER … CHANGE_TRACKING statements
    /// themselves and keep those settings in a file beside the store. When a statement names
    /// INFORMATION_SCHEMA or sys, they refill those catalog tables from the store before running
    /// it. Result values are converted to the .NET types that their declared columns map to.
    /// </summary>
    public static class SqlStandIn
    {
        /// <summary>One result of a command: column names and .NET types as SQL Server gives them, and the rows.</summary>
        public sealed class ResultSet
        {
            public string[] Names;
            public Type[] Types;
            public List<object[]> Rows = new();
        }

        static readonly ConcurrentDictionary<string, MSSqlConnectionProvider> Providers = new(StringComparer.OrdinalIgnoreCase);

        public static string DatabaseFile(string connectionString) => MSSqlConnectionProvider.DatabaseFile(connectionString);

        public static string Catalog(string connectionString) => Part(connectionString, "initial catalog", "database") ?? "master";
        public static string DataSource(string connectionString) => Part(connectionString, "data source", "server", "address", "addr", "network address") ?? "localhost";

        static string Part(string connectionString, params string[] keys)
        {
            var b = new DbConnectionStringBuilder();
            try { b.ConnectionString = connectionString ?? ""; } catch (ArgumentException) { return null; }
            foreach (var k in keys) if (b.TryGetValue(k, out var v) && !string.IsNullOrEmpty(v?.ToString())) return v.ToString();
            return null;
        }

        public static bool DatabaseExists(string connectionString) => File.Exists(DatabaseFile(connectionString));

        static MSSqlConnectionProvider Provider(string connectionString)
        {
            var file = DatabaseFile(connectionString);
            if (Providers.TryGetValue(file, out var known)) return known;
            lock (Providers) return Providers.GetOrAdd(file, _ =>
            {
                var p = new MSSqlConnectionProvider(connectionString, AutoCreateOption.None);
                lock (p)
                {
                    var names = new HashSet<string>(p.Rows("PRAGMA database_list").Select(r => (string)r["name"]), StringComparer.OrdinalIgnoreCase);
                    foreach (var schema in new[] { "INFORMATION_SCHEMA", "sys" }.Where(s => !names.Contains(s))) p.Exec($"ATTACH DATABASE ':memory:' AS [{schema}]");
                    foreach (var create in CatalogTables) p.Exec(create);
                }
                return p;
            });
        }

        // ---------- commands ----------

        /// <summary>Runs a command and gives its results (none for a statement that returns no rows).</summary>
        public static List<ResultSet> Query(string connectionString, string sql, string[] names, object[] values)
        {
            var p = Provider(connectionString);
            if (ChangeTracking(connectionString, sql)) return new List<ResultSet>();
            RefreshCatalog(p, connectionString, sql);
            var data = p.ExecuteQuery(sql, names, values, true);
            var sets = new List<ResultSet>();
            for (int i = 0; i + 1 < data.ResultSet.Length; i += 2) sets.Add(ToResultSet(data.ResultSet[i], data.ResultSet[i + 1]));
            return sets;
        }

        public static int NonQuery(string connectionString, string sql, string[] names, object[] values)
        {
            var p = Provider(connectionString);
            if (ChangeTracking(connectionString, sql)) return -1;
            RefreshCatalog(p, connectionString, sql);
            return p.ExecuteNonQuery(sql, names, values);
        }

        public static object Scalar(string connectionString, string sql, string[] names, object[] values)
        {
            var set = Query(connectionString, sql, names, values).FirstOrDefault(s => s.Names.Length > 0);
            return set == null || set.Rows.Count == 0 ? null : set.Rows[0][0];
        }

        /// <summary>Runs a stored procedure with its parameters in order.</summary>
        public static List<ResultSet> Procedure(string connectionString, string name, object[] values)
        {
            var data = Provider(connectionString).ExecuteSproc(name, (values ?? Array.Empty<object>()).Select(v => new OperandValue(v is DBNull ? null : v)).ToArray());
            var sets = new List<ResultSet>();
            foreach (var r in data?.ResultSet ?? Array.Empty<SelectStatementResult>())
            {
                int width = r.Rows.Length == 0 ? 0 : r.Rows[0].Values.Length;
                // Columns here are named Column1, Column2 and so on, and each is typed by its
                // first non-null value, whereas SQL Server reports each result column's own name
                // and declared type.
                var set = new ResultSet { Names = Enumerable.Range(1, width).Select(i => "Column" + i).ToArray(), Types = new Type[width] };
                foreach (var row in r.Rows) set.Rows.Add(row.Values.Select(v => v ?? DBNull.Value).ToArray());
                for (int c = 0; c < width; c++) set.Types[c] = set.Rows.Select(x => x[c]).FirstOrDefault(v => v is not DBNull)?.GetType() ?? typeof(object);
                sets.Add(set);
            }
            return sets;
        }

        static readonly ConcurrentDictionary<string, int> Sessions = new(StringComparer.OrdinalIgnoreCase);

        /// <summary>A connection opens a session on its database.</summary>
        public static void OpenSession(string connectionString) => Sessions.AddOrUpdate(DatabaseFile(connectionString), 1, (_, n) => n + 1);

        /// <summary>When the last session on a database ends, its #temp tables go, as SQL Server drops them with their session.</summary>
        public static void CloseSession(string connectionString)
        {
            if (Sessions.AddOrUpdate(DatabaseFile(connectionString), 0, (_, n) => n - 1) > 0) return;
            // All sessions on one file share one provider, so a temp table made by one session
            // stays visible to every open session until the last one closes, whereas SQL Server
            // scopes a local #temp table to the session that created it.
            var p = Provider(connectionString);
            lock (p)
            {
                foreach (var name in p.Rows("SELECT name FROM temp.sqlite_master WHERE type = 'table'").Select(r => (string)r["name"])) p.Exec($"DROP TABLE IF EXISTS temp.[{name.Replace("]", "]]")}]");
            }
        }

        public static void BeginTransaction(string connectionString) => Provider(connectionString).BeginExplicit();
        public static void EndTransaction(string connectionString, bool commit) => Provider(connectionString).EndExplicit(commit);

        /// <summary>A consistent copy of the database's store file (SQLite VACUUM INTO), the form an export takes here.</summary>
        public static void ExportCopy(string connectionString, string path)
        {
            var p = Provider(connectionString);
            if (File.Exists(path)) File.Delete(path);
            // SQLite gets the path as is: the code's "\\" separators (mapped by MONO_IOMAP for .NET calls) become the system's
            if (Path.DirectorySeparatorChar == '/') path = path.Replace('\\', '/');
            lock (p) p.Exec("VACUUM dbo INTO @path", ("@path", Path.GetFullPath(path)));
        }

        // ---------- result values in the types SQL Server gives ----------

        static ResultSet ToResultSet(SelectStatementResult meta, SelectStatementResult data)
        {
            int n = meta.Rows.Length;
            var set = new ResultSet { Names = meta.Rows.Select(r => (string)r.Values[0]).ToArray(), Types = new Type[n] };
            var rows = data.Rows.Select(r => r.Values.Select(v => v ?? DBNull.Value).ToArray()).ToList();
            for (int c = 0; c < n; c++)
            {
                var type = TypeOfDeclared((string)meta.Rows[c].Values[1]) ?? rows.Select(r => r[c]).FirstOrDefault(v => v is not DBNull)?.GetType() ?? typeof(object);
                try { foreach (var r in rows) if (r[c] is not DBNull && r[c].GetType() != type) r[c] = To(r[c], type); }
                catch (Exception e) when (e is FormatException or InvalidCastException or OverflowException) { type = typeof(object); }
                set.Types[c] = type;
            }
            set.Rows = rows;
            return set;
        }

        static object To(object v, Type type)
        {
            if (type == typeof(Guid)) return v is byte[] b ? new Guid(b) : Guid.Parse(Convert.ToString(v, CultureInfo.InvariantCulture));
            if (type == typeof(bool) && v is string s) return s == "1" || bool.Parse(s);
            if (type == typeof(DateTime) && v is string d) return DateTime.Parse(d, CultureInfo.InvariantCulture);
            if (type == typeof(byte[])) return v;
            return Convert.ChangeType(v, type, CultureInfo.InvariantCulture);
        }

        static Type TypeOfDeclared(string decl)
        {
            var d = Regex.Match(decl ?? "", @"^\s*(\w+)").Groups[1].Value.ToLowerInvariant();
            return d switch
            {
                "int" or "integer" => typeof(int),
                "bigint" => typeof(long),
                "smallint" => typeof(short),
                "tinyint" => typeof(byte),
                "bit" => typeof(bool),
                "decimal" or "numeric" or "money" or "smallmoney" => typeof(decimal),
                "float" => typeof(double),
                "real" => typeof(float),
                "date" or "datetime" or "datetime2" or "smalldatetime" => typeof(DateTime),
                "uniqueidentifier" => typeof(Guid),
                "varbinary" or "binary" or "image" or "blob" => typeof(byte[]),
                "nvarchar" or "varchar" or "nchar" or "char" or "text" or "ntext" => typeof(string),
                _ => null,
            };
        }

        // ---------- change tracking: what ALTER DATABASE/TABLE sets, kept beside the store file ----------

        static readonly Regex AlterDatabaseRx = new(@"^\s*ALTER\s+DATABASE\s+\[?(?<db>[^\]\s]+)\]?\s+SET\s+CHANGE_TRACKING\s*(=\s*(?<on>ON|OFF))?\s*(\(\s*CHANGE_RETENTION\s*=\s*(?<days>\d+)\s*DAYS\s*,\s*AUTO_CLEANUP\s*=\s*(?<clean>ON|OFF)\s*\))?\s*;?\s*$", RegexOptions.IgnoreCase);
        static readonly Regex AlterTableRx = new(@"^\s*ALTER\s+TABLE\s+(?<table>\S+)\s+(?<on>ENABLE|DISABLE)\s+CHANGE_TRACKING\b(\s*WITH\s*\(\s*TRACK_COLUMNS_UPDATED\s*=\s*(?<cols>ON|OFF)\s*\))?\s*;?\s*$", RegexOptions.IgnoreCase);

        sealed class Tracking
        {
            public bool Enabled; public bool AutoCleanUp = true; public int RetentionDays = 2;
            public Dictionary<string, bool> Tables = new(StringComparer.OrdinalIgnoreCase);
        }

        static string TrackingFile(string connectionString) => DatabaseFile(connectionString) + ".changetracking";

        static Tracking ReadTracking(string connectionString)
        {
            var t = new Tracking();
            var file = TrackingFile(connectionString);
            if (!File.Exists(file)) return t;
            foreach (var line in File.ReadAllLines(file))
            {
                var kv = line.Split(new[] { '=' }, 2);
                if (kv.Length < 2) continue;
                if (kv[0] == "database") { var v = kv[1].Split(','); t.Enabled = true; t.RetentionDays = int.Parse(v[0]); t.AutoCleanUp = v[1] == "1"; }
                else if (kv[0] == "table") { var v = kv[1].Split(','); t.Tables[v[0]] = v[1] == "1"; }
            }
            return t;
        }

        static void WriteTracking(string connectionString, Tracking t)
        {
            var lines = new List<string>();
            if (t.Enabled) lines.Add($"database={t.RetentionDays},{(t.AutoCleanUp ? 1 : 0)}");
            lines.AddRange(t.Tables.Select(x => $"table={x.Key},{(x.Value ? 1 : 0)}"));
            File.WriteAllLines(TrackingFile(connectionString), lines);
        }

        static Exception Error(string message) => new SqliteException(message);

        /// <summary>Runs an ALTER DATABASE/TABLE ... CHANGE_TRACKING statement; false for any other statement.</summary>
        static bool ChangeTracking(string connectionString, string sql)
        {
            var db = AlterDatabaseRx.Match(sql); var table = AlterTableRx.Match(sql);
            if (!db.Success && !table.Success) return false;
            lock (Providers)
            {
                var t = ReadTracking(connectionString);
                if (db.Success)
                {
                    // Only the connection's own catalog is accepted here, whereas SQL Server
                    // alters any existing database by name. A retention given in HOURS or MINUTES,
                    // which SQL Server also accepts, does not match the pattern and goes on to the
                    // store as ordinary SQL.
                    if (!string.Equals(db.Groups["db"].Value, Catalog(connectionString), StringComparison.OrdinalIgnoreCase))
                        throw Error($"Database '{db.Groups["db"].Value}' does not exist. Make sure that the name is entered correctly.");
                    // Without "= ON|OFF" the statement only changes the options of a database already tracked.
                    bool setsState = db.Groups["on"].Success;
                    if (!setsState && !t.Enabled) throw Error("Change tracking is not enabled on database '" + Catalog(connectionString) + "'.");
                    bool on = !setsState || db.Groups["on"].Value.Equals("ON", StringComparison.OrdinalIgnoreCase);
                    if (setsState && on && t.Enabled) throw Error("Change tracking is already enabled for database '" + Catalog(connectionString) + "'.");
                    if (!on && t.Tables.Count > 0) throw Error("Change tracking must be disabled on all tables in the database before it can be disabled on the database.");
                    t.Enabled = on;
                    if (db.Groups["days"].Success) t.RetentionDays = int.Parse(db.Groups["days"].Value);
                    if (db.Groups["clean"].Success) t.AutoCleanUp = db.Groups["clean"].Value.Equals("ON", StringComparison.OrdinalIgnoreCase);
                }
                else
                {
                    var name = Regex.Replace(SchemaBuilder.Split(table.Groups["table"].Value.Replace("[", "").Replace("]", "")).table, @"\s", "");
                    var p = Provider(connectionString);
                    bool exists; lock (p) exists = p.ReadSchema().ContainsKey(name);
                    if (!exists) throw Error($"Cannot find the object \"{name}\" because it does not exist or you do not have permissions.");
                    if (table.Groups["on"].Value.Equals("ENABLE", StringComparison.OrdinalIgnoreCase))
                    {
                        if (!t.Enabled) throw Error("Change tracking must be enabled on database '" + Catalog(connectionString) + "' before it can be enabled on table '" + name + "'.");
                        if (t.Tables.ContainsKey(name)) throw Error("Change tracking is already enabled for table '" + name + "'.");
                        t.Tables[name] = table.Groups["cols"].Value.Equals("ON", StringComparison.OrdinalIgnoreCase);
                    }
                    else if (!t.Tables.Remove(name)) throw Error("Change tracking is not enabled on table '" + name + "'.");
                }
                WriteTracking(connectionString, t);
                return true;
            }
        }

        // ---------- catalog views, filled from the store before a statement that reads them ----------

        static readonly string[] CatalogTables =
        {
            "CREATE TABLE IF NOT EXISTS INFORMATION_SCHEMA.TABLES (TABLE_CATALOG nvarchar(128) COLLATE NOCASE, TABLE_SCHEMA nvarchar(128) COLLATE NOCASE, TABLE_NAME nvarchar(128) COLLATE NOCASE, TABLE_TYPE varchar(10))",
            "CREATE TABLE IF NOT EXISTS INFORMATION_SCHEMA.COLUMNS (TABLE_CATALOG nvarchar(128) COLLATE NOCASE, TABLE_SCHEMA nvarchar(128) COLLATE NOCASE, TABLE_NAME nvarchar(128) COLLATE NOCASE, COLUMN_NAME nvarchar(128) COLLATE NOCASE, ORDINAL_POSITION int, IS_NULLABLE varchar(3), DATA_TYPE nvarchar(128), CHARACTER_MAXIMUM_LENGTH int)",
            "CREATE TABLE IF NOT EXISTS sys.types (user_type_id int, system_type_id tinyint, name nvarchar(128))",
            "CREATE TABLE IF NOT EXISTS sys.columns (object_id int, name nvarchar(128) COLLATE NOCASE, column_id int, system_type_id tinyint, user_type_id int, max_length smallint, precision tinyint, scale tinyint, is_nullable bit, is_identity bit, is_computed bit, default_object_id int)",
            "CREATE TABLE IF NOT EXISTS sys.synonyms (name nvarchar(128), schema_id int, base_object_name nvarchar(1035))",
            "CREATE TABLE IF NOT EXISTS sys.change_tracking_databases (database_id int, is_auto_cleanup_on tinyint, retention_period int, retention_period_units tinyint, retention_period_units_desc nvarchar(60), max_cleanup_version bigint)",
            "CREATE TABLE IF NOT EXISTS sys.change_tracking_tables (object_id int, is_track_columns_updated_on bit, min_valid_version bigint, begin_version bigint, cleanup_version bigint)",
        };

        static readonly string[] TypeNames = { "int", "bigint", "smallint", "tinyint", "bit", "decimal", "numeric", "money", "float", "real", "datetime", "date", "datetime2", "uniqueidentifier", "nvarchar", "varchar", "nchar", "char", "ntext", "text", "varbinary", "binary", "image" };
        static readonly Regex CatalogRx = new(@"\b(INFORMATION_SCHEMA|sys)\s*\.", RegexOptions.IgnoreCase);
        // OBJECT_DEFINITION of a column default: the definitions read at the last catalog refresh, by object id
        static readonly ConcurrentDictionary<long, string> Definitions = new();
        static int _nextDefinition = 1000000000;

        static void RefreshCatalog(MSSqlConnectionProvider p, string connectionString, string sql)
        {
            if (!CatalogRx.IsMatch(sql)) return;
            var catalog = Catalog(connectionString);
            var objectIds = p.ExecuteQuery("SELECT name, OBJECT_ID('dbo.' || name) FROM dbo.sqlite_master WHERE type = 'table' AND name NOT LIKE 'sqlite_%'", null, null, false)
                .ResultSet[0].Rows.ToDictionary(r => (string)r.Values[0], r => r.Values[1], StringComparer.OrdinalIgnoreCase);
            var tracking = ReadTracking(connectionString);
            lock (p)
            {
                var schema = p.ReadSchema();
                p.Exec("SAVEPOINT catalog");
                try
                {
                    foreach (var t in new[] { "INFORMATION_SCHEMA.TABLES", "INFORMATION_SCHEMA.COLUMNS", "sys.types", "sys.columns", "sys.change_tracking_databases", "sys.change_tracking_tables" }) p.Exec("DELETE FROM " + t);
                    // Type ids here run 34, 35 and so on in TypeNames order, with user_type_id
                    // equal to system_type_id, whereas SQL Server gives each type its own fixed id
                    // (int is 56, for instance).
                    for (int i = 0; i < TypeNames.Length; i++) p.Exec("INSERT INTO sys.types VALUES (@id, @id, @name)", ("@id", 34 + i), ("@name", TypeNames[i]));
                    foreach (var table in schema)
                    {
                        p.Exec("INSERT INTO INFORMATION_SCHEMA.TABLES VALUES (@c, 'dbo', @t, @k)", ("@c", catalog), ("@t", table.Key), ("@k", table.Value["\u0001type"] == "view" ? "VIEW" : "BASE TABLE"));
                        objectIds.TryGetValue(table.Key, out var objectId);
                        AddColumns(p, catalog, table.Key, objectId);
                        // min_valid_version, begin_version and cleanup_version are always 0 here,
                        // where SQL Server reports the versions of the table's tracked changes.
                        if (tracking.Tables.TryGetValue(table.Key, out var cols)) p.Exec("INSERT INTO sys.change_tracking_tables VALUES (@o, @c, 0, 0, 0)", ("@o", objectId), ("@c", cols));
                    }
                    if (tracking.Enabled)
                        p.Exec("INSERT INTO sys.change_tracking_databases VALUES (@id, @clean, @days, 3, 'DAYS', 0)", ("@id", DatabaseId(catalog)), ("@clean", tracking.AutoCleanUp ? 1 : 0), ("@days", tracking.RetentionDays));
                    p.Exec("RELEASE catalog");
                }
                catch { p.Exec("ROLLBACK TO catalog"); p.Exec("RELEASE catalog"); throw; }
            }
        }

        static void AddColumns(MSSqlConnectionProvider p, string catalog, string table, object objectId)
        {
            var columns = new List<object[]>();
            using (var cmd = (SqliteCommand)p.Connection.CreateCommand())
            {
                cmd.CommandText = $"PRAGMA dbo.table_info([{table}])";
                using var r = cmd.ExecuteReader();
                while (r.Read()) columns.Add(new object[] { r.GetInt32(0), r.GetString(1), r.IsDBNull(2) ? "" : r.GetString(2), r.GetInt32(3) != 0, r.IsDBNull(4) ? null : r.GetString(4), r.GetInt32(5) != 0 });
            }
            foreach (var c in columns)
            {
                var decl = (string)c[2];
                bool identity = (bool)c[5] && decl.Equals("INTEGER", StringComparison.OrdinalIgnoreCase);
                var m = Regex.Match(decl, @"^\s*(\w+)\s*(?:\(\s*(\d+)\s*(?:,\s*(\d+))?\s*\))?");
                var type = identity ? "int" : m.Groups[1].Value.ToLowerInvariant();
                int size = m.Groups[2].Success ? (int)Math.Min(int.MaxValue, long.Parse(m.Groups[2].Value)) : 0;
                bool text = type.Contains("char");
                // Sizes follow simpler rules than SQL Server's: any char type over 4000 counts as
                // max (-1), so varchar(5000) gets -1 rather than 5000. Decimal and numeric always
                // get 17 bytes, where SQL Server gives 5, 9, 13 or 17 by precision.
                int maxLength = text ? (size <= 0 || size > 4000 ? -1 : type.StartsWith("n") ? size * 2 : size)
                    : type switch { "bigint" or "float" or "datetime" or "datetime2" => 8, "smallint" => 2, "tinyint" or "bit" => 1, "uniqueidentifier" => 16, "decimal" or "numeric" => 17, "varbinary" or "binary" or "image" or "ntext" or "text" => -1, _ => 4 };
                int scale = m.Groups[3].Success ? int.Parse(m.Groups[3].Value) : 0;
                long defaultId = 0;
                if (c[4] is string def) { defaultId = Interlocked.Increment(ref _nextDefinition); Definitions[defaultId] = "(" + def + ")"; }
                int typeId = 34 + Math.Max(0, Array.IndexOf(TypeNames, type));
                bool nullable = !(bool)c[3] && !(bool)c[5];
                p.Exec("INSERT INTO INFORMATION_SCHEMA.COLUMNS VALUES (@c, 'dbo', @t, @n, @o, @null, @type, @len)", ("@c", catalog), ("@t", table), ("@n", c[1]),
                    ("@o", (int)c[0] + 1), ("@null", nullable ? "YES" : "NO"), ("@type", type), ("@len", text ? (object)(size <= 0 || size > 4000 ? -1 : size) : null));
                // Precision is 0 for every type but decimal and numeric, where SQL Server also
                // reports it for integer, float and date types (10 for int).
                p.Exec("INSERT INTO sys.columns VALUES (@o, @n, @id, @type, @type, @len, @prec, @scale, @null, @identity, 0, @def)", ("@o", objectId), ("@n", c[1]), ("@id", (int)c[0] + 1),
                    ("@type", typeId), ("@len", maxLength), ("@prec", type is "decimal" or "numeric" && size > 0 ? size : 0), ("@scale", scale), ("@null", nullable), ("@identity", identity), ("@def", defaultId));
            }
        }

        /// <summary>
        /// Ids here come from a hash of the lowercased catalog name, always between 5 and 30004,
        /// rather than from the order in which SQL Server created the databases.
        /// </summary>
        static int DatabaseId(string catalog) => Math.Abs((catalog ?? "").ToLowerInvariant().GetHashCode() % 30000) + 5;

        // ---------- SQL Server functions of the catalog ----------
        static object DbId(object name)
        {
            var current = MSSqlConnectionProvider.Current;
            if (current == null || name is null or DBNull) return null;
            var n = name.ToString().Trim('[', ']');
            if (n.Equals("master", StringComparison.OrdinalIgnoreCase)) return 1;
            var file = MSSqlConnectionProvider.DatabaseFile($"data source={DataSource(current.ConnectionString)};initial catalog={n}");
            return File.Exists(file) ? DatabaseId(n) : null;
        }

        [SqliteFunction(Name = "DB_ID", Arguments = 1, FuncType = FunctionType.Scalar)]
        internal sealed class DbIdFunction : SqliteFunction { public override object Invoke(object[] args) => DbId(args[0]); }
        [SqliteFunction(Name = "DB_ID", Arguments = 0, FuncType = FunctionType.Scalar)]
        internal sealed class DbIdFunction0 : SqliteFunction { public override object Invoke(object[] args) => MSSqlConnectionProvider.Current == null ? null : DatabaseId(Catalog(MSSqlConnectionProvider.Current.ConnectionString)); }
        /// <summary>
        /// Only column defaults read at the last catalog refresh are known here, under ids from
        /// 1000000001 upward, so any other object id gives null, where SQL Server also returns the
        /// text of views, procedures and other modules.
        /// </summary>
        [SqliteFunction(Name = "OBJECT_DEFINITION", Arguments = 1, FuncType = FunctionType.Scalar)]
        internal sealed class ObjectDefinitionFunction : SqliteFunction
        {
            public override object Invoke(object[] args) => args[0] is null or DBNull ? null : Definitions.TryGetValue(Convert.ToInt64(args[0], CultureInfo.InvariantCulture), out var d) ? d : null;
        }
    }
}
