/*
 * Serves a SQL script editor and a type lookup. ScriptSqlTools caches each connection's tables,
 * columns and synonyms as shared tasks. It reads table references and aliases out of SQL text,
 * rewrites {{...}} templates and undeclared variables into SQL the server accepts, and compiles
 * that text under SET NOEXEC ON or previews its rows, both inside a transaction that is always
 * rolled back. ScriptTypeIndex maps public type names to their namespaces for a set of assembly
 * files, re-reading a file only when its last write time changes.
 */
namespace Framework.Win.Controls.Editor.ScriptEditor {
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Reflection.Metadata;

    internal static class ScriptSqlTools {
        /// <summary>
        /// Keyed by connection string, so callers for the same connection share one load task;
        /// entries stay until ClearSchemas runs or a failed task is replaced.
        /// </summary>
        private static readonly ConcurrentDictionary<string, Task<List<ScriptSqlTable>>> _schemas = new(StringComparer.Ordinal);
        /// <summary>
        /// Keys are "connectionKey|objectName" and compare case-insensitively, so dbo.Orders and
        /// DBO.ORDERS share one entry.
        /// </summary>
        private static readonly ConcurrentDictionary<string, Task<List<string>>> _objectColumns = new(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Accepts one to four dot-separated word parts, each optionally bracketed, such as Orders
        /// or [db].[dbo].[Orders]; names with spaces, quotes or semicolons fail and get an empty
        /// column list.
        /// </summary>
        private static readonly Regex _objectName = new(@"^(\[?\w+\]?\.){0,3}\[?\w+\]?$", RegexOptions.Compiled);
        /// <summary>
        /// Lazy and Singleline, so each {{...}} pair matches separately even when it spans lines.
        /// </summary>
        private static readonly Regex _templates = new(@"\{\{(.*?)\}\}", RegexOptions.Compiled | RegexOptions.Singleline);
        private static readonly Regex _variables = new(@"(?<![@\w])@(\w+)", RegexOptions.Compiled);
        private static readonly Regex _declared = new(@"(?<=\bDECLARE\s+(?:@\w+\s+(?:AS\s+)?[\w.\[\]]+(?:\s*\([\w\s,]*\))?(?:\s*=\s*[^,;@\r\n]*?)?\s*,\s*)*)@(\w+)", RegexOptions.Compiled | RegexOptions.IgnoreCase);
        /// <summary>
        /// Multiline makes ^ and $ match per line, so only lines holding nothing but GO are
        /// removed.
        /// </summary>
        private static readonly Regex _goLines = new(@"^\s*GO\s*$", RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.Multiline);

        /// <summary>
        /// Group 1 is an optional schema, group 2 the object name and group 3 a possible alias;
        /// "FROM dbo.Orders o" gives dbo, Orders, o, while "FROM Orders WHERE" captures WHERE as
        /// the alias, which the Keywords check then drops.
        /// </summary>
        private static readonly Regex _tableReferences = new(
            @"\b(?:FROM|JOIN|UPDATE|INTO)\s+(?:\[?(\w+)\]?\.)?\[?(\w+)\]?(?:\s+(?:AS\s+)?(\w+))?",
            RegexOptions.Compiled | RegexOptions.IgnoreCase);

        /// <summary>
        /// INTO is listed so that "SELECT ... INTO #t" is not treated as read-only.
        /// </summary>
        private static readonly Regex _writeKeywords = new(
            @"\b(INSERT|UPDATE|DELETE|MERGE|DROP|ALTER|CREATE|TRUNCATE|EXEC|EXECUTE|GRANT|REVOKE|DENY|BACKUP|RESTORE|SHUTDOWN|DBCC|INTO)\b",
            RegexOptions.Compiled | RegexOptions.IgnoreCase);

        /// <summary>
        /// Check returns no errors when any of these switches appear, since they would conflict
        /// with its own SET NOEXEC wrapping.
        /// </summary>
        private static readonly Regex _executionSwitches = new(@"\b(NOEXEC|PARSEONLY|FMTONLY)\b", RegexOptions.Compiled | RegexOptions.IgnoreCase);
        /// <summary>
        /// In T-SQL these statements must start a batch, and prepared text may begin with DECLARE
        /// statements, so Check skips such scripts.
        /// </summary>
        private static readonly Regex _batchFirstStatements = new(
            @"\b(CREATE|ALTER|CREATE\s+OR\s+ALTER)\s+(VIEW|PROC|PROCEDURE|FUNCTION|TRIGGER|SCHEMA)\b",
            RegexOptions.Compiled | RegexOptions.IgnoreCase);

        /// <summary>
        /// Also used to reject alias captures that are really the next clause keyword.
        /// </summary>
        public static readonly string[] Keywords = [
            "SELECT", "FROM", "WHERE", "AND", "OR", "NOT", "NULL", "IS", "IN", "EXISTS", "BETWEEN",
            "LIKE", "AS", "ON", "INNER", "LEFT", "RIGHT", "FULL", "OUTER", "CROSS", "JOIN", "APPLY",
            "GROUP", "ORDER", "BY", "HAVING", "DISTINCT", "TOP", "UNION", "ALL", "EXCEPT", "INTERSECT",
            "CASE", "WHEN", "THEN", "ELSE", "END", "ASC", "DESC", "WITH", "OVER", "PARTITION", "INSERT",
            "INTO", "VALUES", "UPDATE", "SET", "DELETE", "DECLARE", "CAST", "CONVERT", "ISNULL", "COALESCE",
            "COUNT", "SUM", "AVG", "MIN", "MAX", "GETDATE", "DATEADD", "DATEDIFF", "ROW_NUMBER", "OFFSET",
            "FETCH", "NEXT", "ROWS", "ONLY", "NOLOCK"
        ];

        /// <summary>
        /// Rollback failures are swallowed so a finally block cannot replace the exception from the
        /// status or query call.
        /// </summary>
        private static void RollbackQuietly(DbTransaction transaction) {
            try {
                transaction.Rollback();
            } catch(Exception) {
                // Preserve the original status/query exception.
            }
        }

        /// <summary>
        /// The connection is created only to read its connection string and is never opened. A task
        /// that has already faulted or been cancelled is evicted and started once more, so an
        /// earlier failure is not served forever; a task still running is shared as is.
        /// </summary>
        public static Task<List<ScriptSqlTable>> GetSchemaAsync(Func<DbConnection> connectionFactory) {
            string key;
            // A null connection string maps to an empty key.
            using(var connection = connectionFactory()) key = connection.ConnectionString ?? string.Empty;
            var task = _schemas.GetOrAdd(key, _ => Task.Run(() => LoadSchema(connectionFactory)));
            if(task.IsFaulted || task.IsCanceled) {
                _schemas.TryRemove(key, out _);
                task = _schemas.GetOrAdd(key, _ => Task.Run(() => LoadSchema(connectionFactory)));
            }
            return task;
        }

        /// <summary>
        /// Adds the database synonyms that are not already listed as tables.
        /// </summary>
        private static void AddSynonyms(DbConnection connection, List<ScriptSqlTable> tables) {
            // Any failure here leaves the table list as loaded from INFORMATION_SCHEMA.COLUMNS.
            try {
                using(var command = connection.CreateCommand()) {
                    command.CommandText = "SELECT SCHEMA_NAME(schema_id), name FROM sys.synonyms";
                    using(var reader = command.ExecuteReader()) {
                        while(reader.Read()) {
                            string schema = reader.GetString(0), name = reader.GetString(1);
                            // The check is linear and case-insensitive, and the added synonyms
                            // carry no columns.
                            if(!tables.Any(t => t.Schema.Equals(schema, StringComparison.OrdinalIgnoreCase) && t.Name.Equals(name, StringComparison.OrdinalIgnoreCase)))
                                tables.Add(new ScriptSqlTable(schema, name));
                        }
                    }
                }
            } catch(Exception) {
                // Optional info-schema source: a missing/locked sys.synonyms must not break completion.
            }
        }

        /// <summary>
        /// The caller supplies connectionKey, so it must identify the connection for the cache to
        /// stay correct; the cache works the same way as in GetSchemaAsync.
        /// </summary>
        public static Task<List<string>> GetObjectColumnsAsync(Func<DbConnection> connectionFactory, string connectionKey, string objectName) {
            if(!_objectName.IsMatch(objectName))
                return Task.FromResult(new List<string>());
            // "|" separates the connection key from the object name in the cache key.
            var key = connectionKey + "|" + objectName;
            var task = _objectColumns.GetOrAdd(key, _ => Task.Run(() => ReadObjectColumns(connectionFactory, objectName)));
            if(task.IsFaulted || task.IsCanceled) {
                _objectColumns.TryRemove(key, out _);
                task = _objectColumns.GetOrAdd(key, _ => Task.Run(() => ReadObjectColumns(connectionFactory, objectName)));
            }
            return task;
        }

        /// <summary>
        /// Runs on a worker thread through GetObjectColumnsAsync and opens its own connection.
        /// </summary>
        private static List<string> ReadObjectColumns(Func<DbConnection> connectionFactory, string objectName) {
            using(var connection = connectionFactory()) {
                connection.Open();
                using(var command = connection.CreateCommand()) {
                    // WHERE 1 = 0 together with SchemaOnly returns column metadata without reading
                    // rows.
                    command.CommandText = $"SELECT * FROM {objectName} WHERE 1 = 0";
                    // Columns with empty names, such as unaliased expressions in a view, are
                    // dropped.
                    using(var reader = command.ExecuteReader(CommandBehavior.SchemaOnly))
                        return Enumerable.Range(0, reader.FieldCount).Select(reader.GetName).Where(n => !string.IsNullOrEmpty(n)).ToList();
                }
            }
        }

        /// <summary>
        /// Tasks already running keep going, but their results are no longer returned from the
        /// caches.
        /// </summary>
        public static void ClearSchemas() {
            _schemas.Clear();
            _objectColumns.Clear();
        }

        /// <summary>
        /// Rows come sorted by schema, table and ordinal position, so each table's columns arrive
        /// together. A new ScriptSqlTable starts whenever schema or name changes by ordinal
        /// comparison. For example, dbo.A(x), dbo.A(y), dbo.B(z) yields A with x and y, then B with
        /// z.
        /// </summary>
        private static List<ScriptSqlTable> LoadSchema(Func<DbConnection> connectionFactory) {
            var result = new List<ScriptSqlTable>();
            using(var connection = connectionFactory()) {
                connection.Open();
                using(var command = connection.CreateCommand()) {
                    command.CommandText = "SELECT TABLE_SCHEMA, TABLE_NAME, COLUMN_NAME FROM INFORMATION_SCHEMA.COLUMNS ORDER BY TABLE_SCHEMA, TABLE_NAME, ORDINAL_POSITION";
                    using(var reader = command.ExecuteReader()) {
                        ScriptSqlTable table = null;
                        while(reader.Read()) {
                            string schema = reader.GetString(0), name = reader.GetString(1);
                            if(table == null || table.Schema != schema || table.Name != name) {
                                table = new ScriptSqlTable(schema, name);
                                result.Add(table);
                            }
                            table.Columns.Add(reader.GetString(2));
                        }
                    }
                }
                // Runs while the connection is still open, so synonyms come after all tables in
                // the list.
                AddSynonyms(connection, result);
                return result;
            }
        }

        /// <summary>
        /// Maps each referenced name and alias to its bracketed form, and later references
        /// overwrite earlier ones. "FROM dbo.Orders o JOIN Items i" gives Orders and o mapped to
        /// [dbo].[Orders], and Items and i mapped to [Items].
        /// </summary>
        public static Dictionary<string, string> GetQueryObjects(string sql) {
            var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach(Match match in _tableReferences.Matches(sql)) {
                string schema = match.Groups[1].Value, name = match.Groups[2].Value;
                string qualified = schema.Length > 0 ? $"[{schema}].[{name}]" : "[" + name + "]";
                result[name] = qualified;
                string alias = match.Groups[3].Value;
                if(alias.Length > 0 && !Keywords.Contains(alias, StringComparer.OrdinalIgnoreCase))
                    result[alias] = qualified;
            }
            return result;
        }

        /// <summary>
        /// A schema-qualified reference is looked up exactly first. Otherwise, or when that fails,
        /// it falls back to the first table in source order with that name in any schema. Unknown
        /// names are skipped, and results are keyed by the stored table name plus any alias.
        /// </summary>
        public static Dictionary<string, ScriptSqlTable> GetQueryTables(string sql, IEnumerable<ScriptSqlTable> tables) {
            var source = tables.ToList();
            var byName = source.GroupBy(t => t.Name, StringComparer.OrdinalIgnoreCase).ToDictionary(g => g.Key, g => g.First(), StringComparer.OrdinalIgnoreCase);
            var result = new Dictionary<string, ScriptSqlTable>(StringComparer.OrdinalIgnoreCase);
            foreach(Match match in _tableReferences.Matches(sql)) {
                string schema = match.Groups[1].Value, name = match.Groups[2].Value;
                ScriptSqlTable table = schema.Length > 0
                    ? source.FirstOrDefault(t => t.Schema.Equals(schema, StringComparison.OrdinalIgnoreCase) && t.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
                    : null;
                if(table == null && !byName.TryGetValue(name, out table))
                    continue;
                result[table.Name] = table;
                string alias = match.Groups[3].Value;
                if(alias.Length > 0 && !Keywords.Contains(alias, StringComparer.OrdinalIgnoreCase))
                    result[alias] = table;
            }
            return result;
        }

        /// <summary>
        /// Lazily yields aliases in text order and may yield the same alias more than once.
        /// </summary>
        public static IEnumerable<string> GetQueryAliases(string sql) {
            foreach(Match match in _tableReferences.Matches(sql)) {
                string alias = match.Groups[3].Value;
                if(alias.Length > 0 && !Keywords.Contains(alias, StringComparer.OrdinalIgnoreCase))
                    yield return alias;
            }
        }

        public static IEnumerable<string> GetSchemas(IEnumerable<ScriptSqlTable> tables) =>
            tables.Select(t => t.Schema).Distinct(StringComparer.OrdinalIgnoreCase);

        public static string PrepareForServer(string sql) {
            sql = _templates.Replace(sql, match => {
                string code = match.Groups[1].Value.Trim();
                // code[1..] drops the @ or $ marker, and the rest is trimmed, so {{ $ id }}
                // becomes @id.
                if(code.StartsWith("@", StringComparison.Ordinal) || code.StartsWith("$", StringComparison.Ordinal))
                    return "@" + code[1..].Trim();
                if(code.StartsWith("!", StringComparison.Ordinal))
                    return "NULL";
                return new string('\n', match.Value.Count(c => c == '\n'));
            });
            sql = _goLines.Replace(sql, string.Empty);
            // Variables declared in the script itself are left alone, so they are not declared
            // twice.
            var declared = new HashSet<string>(_declared.Matches(sql).Cast<Match>().Select(m => m.Groups[1].Value), StringComparer.OrdinalIgnoreCase);
            var variables = _variables.Matches(sql).Cast<Match>().Select(m => m.Groups[1].Value).Where(v => !declared.Contains(v)).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
            var builder = new StringBuilder();
            foreach(var name in variables)
                builder.Append($"DECLARE @{name} NVARCHAR(4000); ");
            // All added declarations sit on the first line with no newline, so they shift that
            // line's columns but not the line count.
            return builder + sql;
        }

        /// <summary>
        /// Compiles the prepared SQL without running it and returns server errors as ScriptError
        /// items. An empty list means no errors were found, or the check was skipped: a skip
        /// pattern matched, the provider class is not SqlConnection or RdpConnection, or
        /// cancellation was requested before starting.
        /// </summary>
        public static List<ScriptError> Check(Func<DbConnection> connectionFactory, string preparedSql, CancellationToken cancellationToken) {
            var errors = new List<ScriptError>();
            string probe = RemoveCommentsAndStrings(preparedSql);
            if(_executionSwitches.IsMatch(probe) || _batchFirstStatements.IsMatch(probe))
                return errors;
            try {
                using(var connection = connectionFactory()) {
                    // The provider is recognised by class name only, so a subclass with another
                    // name is skipped.
                    string provider = connection.GetType().Name;
                    if(provider != "SqlConnection" && provider != "RdpConnection")
                        return errors;
                    connection.Open();
                    if(cancellationToken.IsCancellationRequested)
                        return errors;
                    using var transaction = connection.BeginTransaction();
                    try {
                        // While NOEXEC is ON the server compiles the following batch but runs none
                        // of it.
                        Execute(connection, transaction, "SET NOEXEC ON");
                        try {
                            Execute(connection, transaction, preparedSql);
                        } finally {
                            // A failure turning NOEXEC off is ignored so it cannot hide the
                            // compile error; the rollback follows anyway.
                            try { Execute(connection, transaction, "SET NOEXEC OFF"); } catch(Exception) { }
                        }
                    } finally {
                        RollbackQuietly(transaction);
                    }
                }
            } catch(OperationCanceledException) {
                // Cancellation propagates to the caller and is not reported as a script error.
                throw;
            } catch(DbException exception) {
                int lastLine = Math.Max(0, preparedSql.Count(c => c == '\n'));
                errors.AddRange(GetErrors(exception).Select(e => e.ScriptLine <= lastLine
                    ? e
                    : new ScriptError(e.Text, e.Id, e.Message, lastLine, e.Column, e.Length, e.Severity)));
            } catch(Exception) {
                // Check-connection/network failures are not scanned results.
            }
            return errors;
        }

        private static void Execute(DbConnection connection, DbTransaction transaction, string sql) {
            using(var command = connection.CreateCommand()) {
                command.Transaction = transaction;
                command.CommandText = sql;
                command.CommandTimeout = 30;
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Reads an Errors collection by reflection, with LineNumber, Number and Message on each
        /// entry, the shape SqlException exposes, so no provider assembly is referenced. One-based
        /// server lines become zero-based, with -1 when no line is given. If there are no entries,
        /// one error built from the exception message is returned.
        /// </summary>
        private static IEnumerable<ScriptError> GetErrors(DbException exception) {
            var errors = exception.GetType().GetProperty("Errors")?.GetValue(exception) as System.Collections.IEnumerable;
            bool any = false;
            if(errors != null) {
                foreach(var error in errors) {
                    var type = error.GetType();
                    int line = (type.GetProperty("LineNumber")?.GetValue(error) as int?) ?? 0;
                    int number = (type.GetProperty("Number")?.GetValue(error) as int?) ?? 0;
                    string message = type.GetProperty("Message")?.GetValue(error) as string ?? exception.Message;
                    any = true;
                    yield return new ScriptError($"Msg {number}, line {line}: {message}", $"SQL{number}", message, line > 0 ? line - 1 : -1, 0, 1073741823, ScriptErrorSeverity.Error);
                }
            }
            if(!any)
                yield return new ScriptError(exception.Message, "", "", -1, 0, 0, ScriptErrorSeverity.Error);
        }

        /// <summary>
        /// After comments and strings are stripped, the text must start with SELECT or WITH and
        /// contain no write keyword. "SELECT * INTO #t FROM x" is false because of INTO.
        /// </summary>
        public static bool IsReadOnlyQuery(string sql) {
            string probe = RemoveCommentsAndStrings(sql).Trim();
            return (probe.StartsWith("SELECT", StringComparison.OrdinalIgnoreCase) || probe.StartsWith("WITH", StringComparison.OrdinalIgnoreCase)) && !_writeKeywords.IsMatch(probe);
        }

        /// <summary>
        /// Replaces SQL comments and quoted strings with short placeholders,
        /// so keyword detection ignores e.g. "--" and "/*" inside a string literal.
        /// </summary>
        public static string RemoveCommentsAndStrings(string sql) {
            // A line comment becomes one newline, so line count is kept. A block comment becomes
            // one space, so newlines inside it are lost. A string becomes '', so 'it''s' gives ''.
            // An unterminated comment or string consumes the rest of the text.
            var result = new StringBuilder(sql.Length);
            for(int i = 0; i < sql.Length; i++) {
                char c = sql[i];
                if(c == '-' && i + 1 < sql.Length && sql[i + 1] == '-') {
                    while(i < sql.Length && sql[i] != '\n') i++;
                    result.Append('\n');
                }
                else if(c == '/' && i + 1 < sql.Length && sql[i + 1] == '*') {
                    int end = sql.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    i = end < 0 ? sql.Length : end + 1;
                    result.Append(' ');
                }
                else if(c == '\'') {
                    i++;
                    // A doubled quote is skipped as a pair. The loop stops on the closing quote,
                    // which the outer loop's i++ then moves past.
                    while(i < sql.Length && (sql[i] != '\'' || (i + 1 < sql.Length && sql[i + 1] == '\'')))
                        i += sql[i] == '\'' ? 2 : 1;
                    result.Append("''");
                }
                else result.Append(c);
            }
            return result.ToString();
        }

        /// <summary>
        /// Runs the prepared SQL in a transaction that is always rolled back and copies at most
        /// maxRows rows; zero or less gives the columns with no rows.
        /// </summary>
        public static DataTable Preview(Func<DbConnection> connectionFactory, string preparedSql, int maxRows) {
            using(var connection = connectionFactory()) {
                connection.Open();
                using var transaction = connection.BeginTransaction();
                try {
                    using(var command = connection.CreateCommand()) {
                        command.Transaction = transaction;
                        command.CommandText = preparedSql;
                        command.CommandTimeout = 60;
                        var table = new DataTable("Preview");
                        using(var reader = command.ExecuteReader()) {
                            var names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                            for(int i = 0; i < reader.FieldCount; i++) {
                                // Empty names become ColumnN, counted from 1. Repeats get _2, _3
                                // and so on, so A, a, A become A, a_2, A_3 under case-insensitive
                                // comparison.
                                string name = string.IsNullOrEmpty(reader.GetName(i)) ? $"Column{i + 1}" : reader.GetName(i), unique = name;
                                for(int duplicate = 2; !names.Add(unique); duplicate++) unique = $"{name}_{duplicate}";
                                // A provider that reports no field type gets an object column.
                                table.Columns.Add(unique, reader.GetFieldType(i) ?? typeof(object));
                            }
                            var values = new object[reader.FieldCount];
                            while(table.Rows.Count < maxRows && reader.Read()) {
                                reader.GetValues(values);
                                table.Rows.Add(values);
                            }
                            // Cancels the command once enough rows are read and before the reader
                            // is disposed, so the rest of the result need not be read.
                            command.Cancel();
                        }
                        return table;
                    }
                } finally {
                    RollbackQuietly(transaction);
                }
            }
        }
    }

    /// <summary>
    /// Caches, per file path (case-insensitive), the file's last write time together with its map
    /// from type name to namespaces.
    /// </summary>
    internal static class ScriptTypeIndex {
        private static readonly ConcurrentDictionary<string, (DateTime Time, Dictionary<string, HashSet<string>> Types)> _cache = new(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Duplicate paths are checked once. Cancellation is checked before each file, and each
        /// file's namespaces come out in ordinal order.
        /// </summary>
        public static List<(string File, string Namespace)> Find(IEnumerable<string> files, string typeName, CancellationToken cancellationToken) {
            var result = new List<(string File, string Namespace)>();
            foreach(var file in files.Distinct(StringComparer.OrdinalIgnoreCase)) {
                cancellationToken.ThrowIfCancellationRequested();
                var types = GetTypes(file);
                if(types != null && types.TryGetValue(typeName, out var namespaces))
                    result.AddRange(namespaces.OrderBy(n => n, StringComparer.Ordinal).Select(n => (file, n)));
            }
            return result;
        }

        /// <summary>
        /// Returns null for a missing or unreadable file, which Find skips. Failures are not
        /// cached, and a changed write time forces a re-read.
        /// </summary>
        private static Dictionary<string, HashSet<string>> GetTypes(string file) {
            try {
                if(!File.Exists(file)) return null;
                var time = File.GetLastWriteTimeUtc(file);
                if(_cache.TryGetValue(file, out var cached) && cached.Time == time) return cached.Types;
                var result = ReadTypes(file);
                _cache[file] = (time, result);
                return result;
            } catch (Exception) {
                return null;
            }
        }

        /// <summary>
        /// A file without CLR metadata yields an empty map.
        /// </summary>
        private static Dictionary<string, HashSet<string>> ReadTypes(string file) {
            var result = new Dictionary<string, HashSet<string>>(StringComparer.Ordinal);
            using var stream = File.OpenRead(file);
            using var reader = new System.Reflection.PortableExecutable.PEReader(stream);
            if(!reader.HasMetadata) return result;
            var metadata = reader.GetMetadataReader();
            foreach(var handle in metadata.TypeDefinitions) {
                var type = metadata.GetTypeDefinition(handle);
                // This mask covers all visibility bits, so only top-level public types equal
                // Public; nested and non-public types are skipped.
                const System.Reflection.TypeAttributes nested = System.Reflection.TypeAttributes.NestedFamORAssem;
                if((type.Attributes & nested) != System.Reflection.TypeAttributes.Public)
                    continue;
                string ns = metadata.GetString(type.Namespace);
                // Types in the global namespace are left out.
                if(ns.Length == 0)
                    continue;
                string name = metadata.GetString(type.Name);
                // The generic arity suffix is cut, so List`1 is stored as List and shares an entry
                // with a non-generic List.
                int tick = name.IndexOf('`');
                if(tick > 0) name = name[..tick];
                if(!result.TryGetValue(name, out var namespaces))
                    result[name] = namespaces = new HashSet<string>(StringComparer.Ordinal);
                namespaces.Add(ns);
            }
            return result;
        }
    }
}
