/*
 * Wraps a DevExpress SqlDataSource whose first query can be edited in the query builder, turned
 * into SQL text, or run against SQL Server for a single value. The constructor takes the data
 * source from an explicit instance, else from saved XML, else builds a new one on the configured
 * connection, and makes sure it holds at least one query. Every other method works only on
 * Queries[0]. The Parameters defaults are merged into that query whenever Show runs. GetSql and
 * GetResult bind them as SqlParameters next to the query's own user parameters. The editor runs
 * through a nested runner whose schema is limited to the allowed objects and whose view hides the
 * preview button.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using DevExpress.Data;
using DevExpress.DataAccess;
using DevExpress.DataAccess.Native;
using DevExpress.DataAccess.Native.Sql.QueryBuilder;
using DevExpress.DataAccess.Sql;
using DevExpress.DataAccess.UI.Native.Sql.QueryBuilder;
using DevExpress.DataAccess.UI.Sql;
using DevExpress.DataAccess.UI.Wizard;
using DevExpress.DataAccess.UI.Wizard.Services;
using DevExpress.DataAccess.Wizard.Services;
using DevExpress.Utils;
using DevExpress.Xpo.DB;
using DevExpress.XtraLayout;
using Framework.Attributes;
using Microsoft.Data.SqlClient;

namespace Framework.Win.Controls.Editor;

public partial class SqlQueryBuilder
{
    public const bool QUERY_BUILDER_SHOW_PREVIEW = false;
    public const bool QUERY_BUILDER_SHOW_CUSTOMSQL = false;

	SqlDataSource _sqlDataSource;
    /// <summary>
    /// Default values known to the caller. Each one becomes a QueryParameter inside the builder and
    /// a SqlParameter when SQL is produced or run.
    /// </summary>
    public List<DefaultParameter> Parameters = [];

	/// <summary>
	/// These lists are handed to CustomDBSchemaProvider when the builder opens, to limit the schema
	/// it shows.
	/// </summary>
	List<string> _allowedTables;
	List<string> _allowedViews;
	List<string> _allowedStoredProcedures;

	string _sqlConnectionString;

	public SqlQueryBuilder()
	{

	}
    /// <summary>
    /// Precedence is datasource, then sqlDataSourceData, then a new data source. XML that fails to
    /// parse is silently treated like no XML.
    /// </summary>
    public SqlQueryBuilder(string sqlDataSourceData = null, SqlQuery query = null, List<string> allowedTables = null, List<string> allowedViews = null, List<string> allowedStoredProcedures = null, SqlDataSource datasource = null, string sqlConnectionString = null) : this()
    {
        _sqlConnectionString = sqlConnectionString;

        XElement sqlDataSourceXml = null;
        if (sqlDataSourceData != null)
        {
            TryParseXml(sqlDataSourceData, out sqlDataSourceXml);
        }

        _sqlDataSource = datasource;
        if (_sqlDataSource == null)
        {
            _sqlDataSource = sqlDataSourceXml != null
                        ? ParseSqlDataSourceData(sqlDataSourceXml)
                        : new SqlDataSource(GetConnectionParameters());
        }

		// A query is added only when the data source has none, so a query passed in alongside XML
		// or a data source that already has queries is ignored.
		if (_sqlDataSource.Queries.Count() == 0)
		{
			_sqlDataSource.Queries.Add(query == null ? new SelectQuery("newSelectQuery") : query);
			_sqlDataSource.Queries[0].Parameters.AddRange(GetQueryParameters());
        }

        _allowedTables = allowedTables;
		_allowedViews = allowedViews;
        _allowedStoredProcedures = allowedStoredProcedures;
    }
	/// <summary>
	/// The connection given to the builder, else the one of the current database.
	/// </summary>
	DevExpress.DataAccess.ConnectionParameters.DataConnectionParametersBase GetConnectionParameters() =>
		new DevExpress.DataAccess.ConnectionParameters.CustomStringConnectionParameters(_sqlConnectionString ?? GlobalVariablesWin.DatabaseConfiguration.ConnectionString);

	/// <summary>
	/// The connection details are never read from the XML. The name and parameters are replaced
	/// with the current ones, which matches Show, where the XML is saved with an empty connection
	/// string.
	/// </summary>
	SqlDataSource ParseSqlDataSourceData(XElement sqlDataSourceData)
	{
		SqlDataSource sqlDataSource = new SqlDataSource();
		sqlDataSource.LoadFromXml(sqlDataSourceData);

		sqlDataSource.ConnectionName = "Connection";
		sqlDataSource.ConnectionParameters = GetConnectionParameters();
		// Opened here because GetSql and GetResult read the schema through this connection.
		sqlDataSource.Connection.Open();

		return sqlDataSource;
	}

	List<QueryParameter> GetQueryParameters()
	{
        List<QueryParameter> parameters = [];
        foreach (DefaultParameter param in Parameters)
		{
			parameters.Add(new QueryParameter(param.Name, param.Type, param.Value));
        }
        return parameters;
	}

	public List<DbParameter> GetSqlParameters()
	{
        List<DbParameter> parameters = [];
        foreach (DefaultParameter param in Parameters)
        {
            parameters.Add(CreateDbParameter(param.Name, param.Value));
        }
        return parameters;
	}
	public static DbParameter CreateDbParameter(string name, object value)
	{
		return new SqlParameter
		{
			ParameterName = GetSqlParameterName(name),
			Value = value
		};
	}
	public static string GetSqlParameterName(string parameterName)
	{
		if (!string.IsNullOrEmpty(parameterName) && !parameterName.StartsWith('@'))
		{
			return "@" + parameterName;
		}
		return parameterName;
	}

	bool TryParseXml(string xml, out XElement element)
	{
		bool ret = false;
		element = null;
		try
		{
            element = XElement.Parse(xml);
			ret = true;
		}
		catch
		{
		}
		return ret;
	}

	/// <summary>
	/// Returns null when there is no first query. It also returns null for a query type other than
	/// SelectQuery or CustomSqlQuery, since sql is never assigned in that case.
	/// </summary>
	public string GetSql(string sqlDataSourceData = null, bool final = false)
	{
		string sql = null;
		if (_sqlDataSource.Queries.Count() == 0)
		{
			return sql;
		}

		SqlQuery query = _sqlDataSource.Queries[0];
		if (query == null)
		{
			return sql;
		}

		if (query is SelectQuery)
		{
			sql = (query as SelectQuery).GetSql(_sqlDataSource.Connection.GetDBSchema());
		}
		else if (query is CustomSqlQuery)
		{
			sql = (query as CustomSqlQuery).Sql;
		}

		// In final mode, parameter placeholders are replaced by quoted literals, so the text can
		// run without bound parameters.
		if (final)
		{
            List<DbParameter> pars = [];
            pars.AddRange(GetSqlParameters().ToArray());
            pars.AddRange(GetUserParameters(sqlDataSourceData).ToArray());

            Dictionary<string, string> literals = new Dictionary<string, string>();
            foreach (DbParameter p in pars)
			{
				if (!string.IsNullOrEmpty(p.ParameterName))
				{
					// TryAdd keeps the first value for a duplicate name, and default parameters
					// are added before user ones, so a default wins. A value O'Brien becomes
					// 'O''Brien', and a null value becomes ''.
					literals.TryAdd(p.ParameterName, $"'{p.Value?.ToString()?.Replace("'", "''")}'");
				}
			}

			if (literals.Count > 0)
			{
				// Longer names come first in the alternation, so with @Id and @IdList the text
				// @IdList is replaced whole and is not split into @Id plus "List".
				string pattern = string.Join("|", literals.Keys.OrderByDescending(k => k.Length).Select(Regex.Escape));
				sql = Regex.Replace(sql, pattern, m => literals[m.Value]);
			}
		}

		return sql;
	}
	/// <summary>
	/// Returns null when there is no query or the editor is cancelled. Otherwise it returns the
	/// whole data source as XML, which a later constructor call can load again.
	/// </summary>
	public string Show()
	{
		string ret = null;

		if (_sqlDataSource == null || _sqlDataSource.Queries.Count <= 0)
		{
			return ret;
		}
        SqlQuery query = _sqlDataSource.Queries[0];
        // The query's default parameters are rebuilt from Parameters on every call, so defaults added
        // or changed since construction show up in the builder, and any other parameters on the
        // query are kept.
        List<QueryParameter> defaultParameters = GetQueryParameters();
        // Removes by name, so a query parameter that shares a name with a default is replaced by
        // the default's current type and value.
        foreach (QueryParameter p in query.Parameters.Where(p => defaultParameters.Any(d => d.Name == p.Name)).ToList())
        {
            query.Parameters.Remove(p);
        }
        query.Parameters.AddRange(defaultParameters.ToArray());

        QueryBuilderEditQueryContext context = new QueryBuilderEditQueryContext
		{
			EnableCustomSql = true
		};
		// CreateQueryBuilderRunner is passed as the factory, so the editor uses the restricted
		// schema and the view without a preview button.
		if (SqlDataSourceUIHelper.EditQueryWithQueryBuilder(query, context, CreateQueryBuilderRunner))
		{
			// The connection string is cleared before saving so it is not written into the
			// returned XML. It is restored on the live data source afterwards.
			string connectionString = _sqlDataSource.Connection.ConnectionString;
			_sqlDataSource.Connection.ConnectionString = string.Empty;
			ret = _sqlDataSource.SaveToXml().ToString();
			_sqlDataSource.Connection.ConnectionString = connectionString;
		}
		return ret;
	}


	/// <summary>
	/// Runs only a SelectQuery, binding defaults and the query's user parameters, and returns
	/// ExecuteScalar's result, which is the first column of the first row. A custom SQL query, or
	/// any exception while connecting or executing, gives null.
	/// </summary>
	public object GetResult(string sqlDataSourceData)
	{
		object ret = null;
		if (_sqlDataSource.Queries.Count == 0)
		{
			return ret;
		}

		SelectQuery query = _sqlDataSource.Queries[0] as SelectQuery;
		if (query == null)
		{
			return ret;
		}

		try
		{

			// A separate SqlConnection is built from the data source's connection string, so the
			// command runs outside the DevExpress connection.
			using (DbConnection con = CreateDbConnection(_sqlDataSource.Connection.ConnectionString))
			{
				con.Open();
				using (DbCommand cmd = con.CreateCommand())
				{
					cmd.CommandText = query.GetSql(_sqlDataSource.Connection.GetDBSchema());
					cmd.Parameters.AddRange(GetSqlParameters().ToArray());
					cmd.Parameters.AddRange(GetUserParameters(query).ToArray());
					ret = cmd.ExecuteScalar();
				}
			}
		}
		catch
		{
		}
		return ret;
	}
	public static DbConnection CreateDbConnection(string connectionString)
	{
		return new SqlConnection(connectionString);
	}





	SelectQuery GetSelectQuery(string xml)
	{
		SelectQuery query = null;
		if (_sqlDataSource.Queries.Count == 0)
		{
			return query;
		}
		query = _sqlDataSource.Queries[0] as SelectQuery;
		return query;
	}
	/// <summary>
	/// Returns one alias per selected column, in column order, or an empty list when there is no
	/// select query.
	/// </summary>
	public List<string> GetFieldNames(string xml)
	{
        List<string> ret = [];
		SelectQuery query = GetSelectQuery(xml);
		if (query == null)
		{
			return ret;
		}
		ret.AddRange(query.Columns.Select(y => y.Alias).ToList());
		return ret;
	}

    public List<DbParameter> GetUserParameters(string xml)
    {
        List<DbParameter> ret = [];
        SelectQuery query = GetSelectQuery(xml);
        if (query == null)
        {
            return ret;
        }
        return GetUserParameters(query);
    }

    /// <summary>
    /// User parameters are the query's parameters whose names match no default. For example, with
    /// defaults {Id} and query parameters {Id, From}, only From is returned.
    /// </summary>
    List<DbParameter> GetUserParameters(SelectQuery query)
    {
        IEnumerable<string> defaultQueryParameters = GetQueryParameters().Select(p => p.Name);

        List<DbParameter> ret = [];
        foreach (DataSourceParameterBase par in query.Parameters.Where(p => !defaultQueryParameters.Contains(p.Name)).ToList())
        {
            ret.Add(CreateDbParameter(par.Name, par.Value));
        }

        return ret;
    }

    /// <summary>
    /// The dbSchema argument is not used. The schema comes from CustomDBSchemaProvider for the live
    /// connection and the allowed lists.
    /// </summary>
    QueryBuilderRunner CreateQueryBuilderRunner(DBSchema dbSchema, SqlDataConnection sqlDataConnection, QueryBuilderEditQueryContext context)
    {
		return new NoPreviewQueryBuilderRunner(new CustomDBSchemaProvider().GetSchema(sqlDataConnection, _allowedTables, _allowedViews, _allowedStoredProcedures), sqlDataConnection, context);
    }

    /// <summary>
    /// A single definition serves both the builder parameter, which uses Type, and the SQL
    /// parameter, which uses only Name and Value.
    /// </summary>
    public class DefaultParameter(string name, Type type, object value)
    {
        public string Name { get; set; } = name;
        public Type Type { get; set; } = type;
        public object Value { get; set; } = value;
    }

    class NoPreviewQueryBuilderRunner(DBSchema dbSchema, SqlDataConnection connection, QueryBuilderEditQueryContext context) : QueryBuilderRunner(dbSchema, connection, context)
    {
        protected override IQueryBuilderView CreateView(QueryBuilderViewModel queryBuilderViewModel)
        {
            // The base runner's options are forwarded unchanged. EnableCustomSql is inverted
            // because the view takes a noCustomSql flag.
            return new NoPreviewQueryBuilderView(queryBuilderViewModel, this.Owner, this.LookAndFeel, this.ParameterService, this.PropertyGridServices, !this.EnableCustomSql, this.Light, this.DisplayNameProvider, this.NoDiagramControl, this.LegacyExpressionEditor, this.LoaderExceptionHandler, this.RepositoryItemsProvider);
        }
        [HelpPage("automations", "query-builder")]
        class NoPreviewQueryBuilderView : QueryBuilderView
        {
            public NoPreviewQueryBuilderView(IQueryBuilderViewModel viewModel, System.Windows.Forms.IWin32Window owner, DevExpress.LookAndFeel.UserLookAndFeel lookAndFeel, IParameterService parameterService, System.IServiceProvider propertyGridServices, bool noCustomSql, bool light, IDisplayNameProvider displayNameProvider, bool noDiagram, bool legacyExpressionEditor, IExceptionHandler loaderExceptionHandler, IRepositoryItemsProvider repositoryItemsProvider) : base(viewModel, owner, lookAndFeel, parameterService, propertyGridServices, noCustomSql, light, displayNameProvider, noDiagram, legacyExpressionEditor, loaderExceptionHandler, repositoryItemsProvider)
            {
                // The filter and parameters buttons are put in the first two columns before the
                // preview button in the third column is hidden.
                layoutItemFilterButton.OptionsTableLayoutItem.ColumnIndex = 0;
                layoutItemParametersButton.OptionsTableLayoutItem.ColumnIndex = 1;
                layoutItemPreviewButton.OptionsTableLayoutItem.ColumnIndex = 2;
                layoutControl1.HideItem(layoutItemPreviewButton);
            }
        }
    }
}
