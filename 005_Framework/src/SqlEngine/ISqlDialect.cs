using System.Collections.Generic;
using System.Data;
using Framework.SqlEngine.Models;
using Framework.SqlFilters;

namespace Framework.SqlEngine;

/// <summary>
/// One implementation per database dialect; callers build SQL and ADO.NET objects through it so
/// dialect differences stay out of the calling code.
/// </summary>
public interface ISqlDialect
{
    // ── Core name formatting ─────────────────────────────────────────
    string FormatParameterName(string columnName);
    /// <summary>
    /// Paging has two halves that together wrap a query; FormatPagingStart and FormatPagingEnd take
    /// the same skip and take.
    /// </summary>
    string FormatPagingStart(int skip, int take);
    string FormatPagingEnd(int skip, int take);

    // ── Connection / DataSet ─────────────────────────────────────────
    IDbConnection CreateConnection(string connectionString);
    IDbCommand CreateCommand();
    /// <summary>
    /// The dataType overload sets the parameter type explicitly; the two-argument overload gives no
    /// type.
    /// </summary>
    IDbDataParameter CreateParameter(string name, object value, ParameterDataType dataType);
    IDbDataParameter CreateParameter(string name, object value);
    /// <summary>
    /// cmd defaults to null, so the adapter can be created without a command.
    /// </summary>
    System.Data.Common.DbDataAdapter CreateDataAdapter(IDbCommand cmd = null);

    // ── SQL statement command generator ──────────────────────────────
    SqlStatement BuildSelectSql(string tableName, string customSql, IEnumerable<string> columns);
    SqlStatement BuildInsert(string tableName, IEnumerable<string> columns);
    /// <summary>
    /// Columns are the values to set, and primaryKeys are the columns for the row condition.
    /// </summary>
    SqlStatement BuildUpdate(string tableName, IEnumerable<string> columns, IEnumerable<string> primaryKeys);
    /// <summary>
    /// Only primaryKeys are given, so they form the whole row condition.
    /// </summary>
    SqlStatement BuildDelete(string tableName, IEnumerable<string> primaryKeys);

    /// <summary>
    /// Whether this dialect has a native UPSERT syntax.
    /// </summary>
    bool SupportsNativeUpsert { get; }

    /// <summary>
    /// Builds a native UPSERT statement.
    /// </summary>
    SqlStatement BuildUpsert(string tableName, IEnumerable<string> columns, IEnumerable<string> primaryKeys);

    // ── Object-based CRUD generators ─────────────────────────────────
    /// <summary>
    /// Builds a SELECT statement for a single row lookup by primary key(s).
    /// </summary>
    SqlStatement BuildSelectByKey(string tableName, IEnumerable<string> columns, IEnumerable<string> primaryKeys);

    // ── Value formatting ─────────────────────────────────────────────
    /// <summary>
    /// Formats a CLR value as a SQL literal suitable for inline SQL string building.
    /// </summary>
    string BuildUnifiedValue(object value);
}
