/*
 * Supplies the SQL Server specifics behind ISqlDialect: SqlClient connections, commands,
 * parameters and adapters, parameter and paging syntax, and the text of CRUD statements. Each
 * Build method returns a SqlStatement whose ParameterColumnNames lists the columns the caller must
 * bind, and FormatParameterName gives the matching @ name for each. Column names are
 * bracket-quoted while table names pass through unchanged.
 */
using Framework.SqlEngine.Models;
using Framework.SqlFilters;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Framework.SqlParsing.Utils;

namespace Framework.SqlEngine
{
    public class SqlServerDialect : ISqlDialect
    {
        /// <summary>
        /// True because BuildUpsert produces an update-then-insert batch that runs as one command.
        /// </summary>
        public bool SupportsNativeUpsert => true;

        private readonly string _quoteCharStart = "[";
        private readonly string _quoteCharEnd = "]";

        public IDbConnection CreateConnection(string connectionString)
        {
            return new Microsoft.Data.SqlClient.SqlConnection(connectionString);
        }

        public string FormatParameterName(string columnName)
        {
            if (string.IsNullOrWhiteSpace(columnName))
                return string.Empty;

            // Id becomes @Id, an already prefixed @Id stays as it is, and a blank name yields an
            // empty string.
            return columnName.StartsWith("@") ? columnName : $"@{columnName}";
        }

        public string FormatPagingStart(int skip, int take)
        {
            // SQL Server needs nothing before the column list; paging goes entirely at the end.
            return string.Empty;
        }

        public string FormatPagingEnd(int skip, int take)
        {
            // skip 20 and take 10 give OFFSET 20 ROWS FETCH NEXT 10 ROWS ONLY, while a take of
            // zero or less means no paging. SQL Server accepts OFFSET only after an ORDER BY.
            if (take > 0)
                return $"OFFSET {skip} ROWS FETCH NEXT {take} ROWS ONLY";
            return string.Empty;
        }

        // =========================================
        // 3. Factory Methods Implementation
        // =========================================

        public IDbCommand CreateCommand()
        {
            return new Microsoft.Data.SqlClient.SqlCommand();
        }

        public IDbDataParameter CreateParameter(string name, object value, ParameterDataType dataType)
        {
            // A null value becomes DBNull.Value so the parameter sends SQL NULL, and the DbType
            // comes from the shared mapping.
            return new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = name,
                Value = value ?? DBNull.Value,
                DbType = ParameterDataTypeUtils.MapToDbType(dataType)
            };
        }
        public IDbDataParameter CreateParameter(string name, object value)
        {
            // Without a DbType, SqlClient infers the type from the value.
            return new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = name,
                Value = value ?? DBNull.Value,
            };
        }

        public DbDataAdapter CreateDataAdapter(IDbCommand cmd = null)
        {
            if (cmd == null)
                return new Microsoft.Data.SqlClient.SqlDataAdapter();

            // The cast throws InvalidCastException for any IDbCommand that is not a SqlCommand.
            return new Microsoft.Data.SqlClient.SqlDataAdapter((Microsoft.Data.SqlClient.SqlCommand)cmd);
        }

        // =========================================
        // 4. SQL Building Logic
        // =========================================

        public SqlStatement BuildSelectSql(string tableName, string customSql, IEnumerable<string> columns)
        {
            // Custom SQL is returned verbatim and the columns are ignored.
            if (!string.IsNullOrWhiteSpace(customSql))
                return new SqlStatement { CommandText = customSql, ParameterColumnNames = [] };

            // * stays bare so that it still means all columns. Example: Id and Name on dbo.Orders
            // give SELECT [Id], [Name] FROM dbo.Orders.
            var colList = string.Join(", ", columns.Select(c => c == "*" ? c : QuoteIdentifier(c)));
            var sql = $"SELECT {colList} FROM {QuoteIdentifierTable(tableName)}";

            return new SqlStatement
            {
                CommandText = sql,
                ParameterColumnNames = [] // No params for simple select
            };
        }
        public SqlStatement BuildInsert(string tableName, IEnumerable<string> columns)
        {
            var colList = columns.ToList();
            var colNames = string.Join(", ", colList.Select(c => QuoteIdentifier(c)));
            // Example: Id and Name give INSERT INTO t ([Id], [Name]) VALUES (@Id, @Name); with
            // parameters listed in the same order.
            var paramNames = string.Join(", ", colList.Select(FormatParameterName));

            // Note: ParameterColumnNames is the actual list of column names used in the Values clause, 
            // in the exact same order as the parameters.
            var sql = $"INSERT INTO {QuoteIdentifierTable(tableName)} ({colNames}) VALUES ({paramNames});";

            return new SqlStatement
            {
                CommandText = sql,
                ParameterColumnNames = colList
            };
        }

        public SqlStatement BuildUpdate(string tableName, IEnumerable<string> columns, IEnumerable<string> primaryKeys)
        {
            var pKeys = primaryKeys.ToList();
            // Keys are matched case-insensitively, so columns Id, Name, Qty with key id give SET
            // [Name] = @Name, [Qty] = @Qty WHERE [id] = @id and parameters Name, Qty, id.
            var updateCols = columns.Where(c => !pKeys.Contains(c, StringComparer.InvariantCultureIgnoreCase)).ToList();
            // With no non-key columns, each key is set to itself so the statement stays valid and still counts matched rows.
            var setClause = updateCols.Count > 0
                ? string.Join(", ", updateCols.Select(c => $"{QuoteIdentifier(c)} = {FormatParameterName(c)}"))
                : string.Join(", ", pKeys.Select(k => $"{QuoteIdentifier(k)} = {QuoteIdentifier(k)}"));
            var whereClause = string.Join(" AND ", pKeys.Select(k => $"{QuoteIdentifier(k)} = {FormatParameterName(k)}"));

            var sql = $"UPDATE {QuoteIdentifierTable(tableName)} SET {setClause} WHERE {whereClause};";

            var allParams = new List<string>(updateCols.ToList());

            allParams.AddRange(pKeys);

            return new SqlStatement
            {
                CommandText = sql,
                ParameterColumnNames = allParams
            };
        }

        public SqlStatement BuildDelete(string tableName, IEnumerable<string> primaryKeys)
        {
            var pKeys = primaryKeys.ToList();
            // Each key adds an equality joined by AND, so a row is deleted only when all keys
            // match, and the keys are the parameters to bind.
            var whereClause = string.Join(" AND ", pKeys.Select(k => $"{QuoteIdentifier(k)} = {FormatParameterName(k)}"));

            var sql = $"DELETE FROM {QuoteIdentifierTable(tableName)} WHERE {whereClause};";

            return new SqlStatement
            {
                CommandText = sql,
                ParameterColumnNames = pKeys
            };
        }

        public SqlStatement BuildUpsert(string tableName, IEnumerable<string> columns, IEnumerable<string> primaryKeys)
        {
            var updateStmt = BuildUpdate(tableName, columns, primaryKeys);
            var insertStmt = BuildInsert(tableName, columns);
            // One name for each distinct column, in the caller's order; a key is bound only if it
            // also appears in columns, and columns is enumerated several times, so it must be
            // re-enumerable.
            var cols = columns.Distinct().ToList();

            // @@ROWCOUNT reads the count of the UPDATE right before it, so the INSERT runs only
            // when no row matched, and nothing may sit between the two. Both parts use the same @
            // names, so one parameter per column serves both.
            var sql = $@"{updateStmt.CommandText}
                                 IF @@ROWCOUNT = 0 
                                 BEGIN 
                                     {insertStmt.CommandText} 
                                 END";

            return new SqlStatement
            {

                CommandText = sql,
                ParameterColumnNames = cols
            };
        }

        public SqlStatement BuildSelectByKey(string tableName, IEnumerable<string> columns, IEnumerable<string> primaryKeys)
        {
            var pKeys = primaryKeys.ToList();
            var colList = string.Join(", ", columns.Select(c => QuoteIdentifier(c)));
            var whereClause = string.Join(" AND ", pKeys.Select(k => $"{QuoteIdentifier(k)} = {FormatParameterName(k)}"));
            var sql = $"SELECT {colList} FROM {QuoteIdentifierTable(tableName)} WHERE {whereClause}";

            // Only the keys take parameters; the selected columns are plain quoted names.
            return new SqlStatement
            {
                CommandText = sql,
                ParameterColumnNames = pKeys
            };
        }

        private string QuoteIdentifier(string identifier)
        {
            return _quoteCharStart + identifier + _quoteCharEnd;
        }

        private string QuoteIdentifierTable(string identifier)
        {
            // Table names are used exactly as passed, so a schema-qualified name such as
            // dbo.Orders keeps its dot.
            return identifier;
        }

        public string BuildUnifiedValue(object value)
        {
            // Passes the value straight to UtilsCore.UnifiedCharacters with nothing added.
            return UtilsCore.UnifiedCharacters(value);
        }
    }
}
