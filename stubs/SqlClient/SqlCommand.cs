// Stand-in for Microsoft.Data.SqlClient's command, parameters and data adapter: the command's T-SQL and parameters go to
// the SQL Server stand-in (DevExpress.Xpo.DB.SqlStandIn) as written; rows come back in the types SQL Server gives.
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.DB.Exceptions;

namespace Microsoft.Data.SqlClient
{
    public sealed class SqlCommand : DbCommand
    {
        static readonly Regex NoExecRx = new(@"^\s*SET\s+NOEXEC\s+(ON|OFF)\s*;?\s*$", RegexOptions.IgnoreCase);
        SqlConnection _connection;

        public SqlCommand() { }
        public SqlCommand(string cmdText) { CommandText = cmdText; }
        public SqlCommand(string cmdText, SqlConnection connection) : this(cmdText) { _connection = connection; }
        public SqlCommand(string cmdText, SqlConnection connection, SqlTransaction transaction) : this(cmdText, connection) { Transaction = transaction; }

        public override string CommandText { get; set; }
        /// <summary>
        /// CommandTimeout is stored but never applied here.
        /// </summary>
        public override int CommandTimeout { get; set; } = 30;
        public override CommandType CommandType { get; set; } = CommandType.Text;
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        public new SqlConnection Connection { get => _connection; set => _connection = value; }
        protected override DbConnection DbConnection { get => _connection; set => _connection = (SqlConnection)value; }
        public new SqlParameterCollection Parameters { get; } = new();
        protected override DbParameterCollection DbParameterCollection => Parameters;
        public new SqlTransaction Transaction { get; set; }
        protected override DbTransaction DbTransaction { get => Transaction; set => Transaction = (SqlTransaction)value; }

        /// <summary>
        /// Cancel and Prepare do nothing here.
        /// </summary>
        public override void Cancel() { }
        public override void Prepare() { }
        public new SqlParameter CreateParameter() => new();
        protected override DbParameter CreateDbParameter() => CreateParameter();

        /// <summary>Runs the command on the stand-in; SET NOEXEC is kept on the connection, and while it is on nothing runs.</summary>
        T Run<T>(Func<string, string[], object[], T> text, Func<object[], T> procedure, T notRun)
        {
            if (_connection == null || _connection.State != ConnectionState.Open)
                throw new InvalidOperationException("The command requires an open and available Connection. The connection's current state is closed.");
            var noExec = NoExecRx.Match(CommandText ?? "");
            if (noExec.Success) { _connection.NoExec = noExec.Groups[1].Value.Equals("ON", StringComparison.OrdinalIgnoreCase); return notRun; }
            if (_connection.NoExec) return notRun;
            foreach (SqlParameter p in Parameters)
                if (p.Value == null && p.Direction == ParameterDirection.Input)
                    throw new SqlException($"The parameterized query expects the parameter '{p.ParameterName}', which was not supplied.", 8178);
            try
            {
                var parameters = Parameters.Cast<SqlParameter>().ToList();
                var values = parameters.Select(p => p.Value).ToArray();
                // A stored procedure gets its parameter values by position only and its names are
                // unused, where SqlClient binds them by name; output parameters never receive a
                // value here.
                return CommandType == CommandType.StoredProcedure ? procedure(values) : text(CommandText, parameters.Select(p => p.ParameterName).ToArray(), values);
            }
            catch (Exception e) when (e is SqlExecutionErrorException or DbException and not SqlException)
            {
                var inner = e is SqlExecutionErrorException && e.InnerException != null ? e.InnerException : e;
                // Every other failure becomes error number 50000 here, where SQL Server reports
                // the error's own number.
                throw new SqlException(inner.Message, 50000, e);
            }
        }

        public override int ExecuteNonQuery() => Run(
            (sql, names, values) => SqlStandIn.NonQuery(_connection.ConnectionString, sql, names, values),
            values => { SqlStandIn.Procedure(_connection.ConnectionString, CommandText, values); return -1; }, -1);

        public override object ExecuteScalar() => Run(
            (sql, names, values) => SqlStandIn.Scalar(_connection.ConnectionString, sql, names, values),
            values => SqlStandIn.Procedure(_connection.ConnectionString, CommandText, values).FirstOrDefault()?.Rows.FirstOrDefault()?[0], null);

        /// <summary>
        /// The reader here is a DataTableReader over fully loaded tables rather than a
        /// SqlDataReader, so all result sets are read before the first row is handed out.
        /// </summary>
        public new DbDataReader ExecuteReader() => ExecuteDbDataReader(CommandBehavior.Default);
        public new DbDataReader ExecuteReader(CommandBehavior behavior) => ExecuteDbDataReader(behavior);
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            var sets = Run(
                (sql, names, values) => SqlStandIn.Query(_connection.ConnectionString, sql, names, values),
                values => SqlStandIn.Procedure(_connection.ConnectionString, CommandText, values), new List<SqlStandIn.ResultSet>());
            var tables = sets.Select(ToTable).ToArray();
            // With CloseConnection the connection closes here, before the reader is used, where
            // SqlClient closes it when the reader is closed; Close also rolls back any open
            // transaction.
            if (behavior.HasFlag(CommandBehavior.CloseConnection)) _connection.Close();
            return new DataTableReader(tables.Length == 0 ? new[] { new DataTable() } : tables);
        }

        static DataTable ToTable(SqlStandIn.ResultSet set)
        {
            var table = new DataTable();
            for (int i = 0; i < set.Names.Length; i++)
            {
                // a DataTable takes each name once: a repeated name gets a number, as DataTable.Load gives it
                var name = set.Names[i];
                for (int n = 1; table.Columns.Contains(name); n++) name = set.Names[i] + n;
                table.Columns.Add(name, set.Types[i]);
            }
            foreach (var row in set.Rows) table.Rows.Add(row);
            table.AcceptChanges();
            return table;
        }
    }

    public sealed class SqlParameter : DbParameter
    {
        public SqlParameter() { }
        public SqlParameter(string parameterName, object value) { ParameterName = parameterName; Value = value; }

        /// <summary>
        /// DbType stays String whatever Value holds, where SqlParameter infers it from the value;
        /// Run passes values on without it.
        /// </summary>
        public override DbType DbType { get; set; } = DbType.String;
        public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;
        public override bool IsNullable { get; set; }
        public override string ParameterName { get; set; }
        public override int Size { get; set; }
        public override string SourceColumn { get; set; }
        public override bool SourceColumnNullMapping { get; set; }
        public override object Value { get; set; }
        public override void ResetDbType() => DbType = DbType.String;
    }

    public sealed class SqlParameterCollection : DbParameterCollection
    {
        readonly List<SqlParameter> _items = new();

        public SqlParameter Add(SqlParameter value) { _items.Add(value); return value; }
        public SqlParameter AddWithValue(string parameterName, object value) => Add(new SqlParameter(parameterName, value));
        public override int Add(object value) { _items.Add((SqlParameter)value); return _items.Count - 1; }
        public override void AddRange(Array values) { foreach (var v in values) Add(v); }
        public override void Clear() => _items.Clear();
        public override bool Contains(object value) => _items.Contains(value as SqlParameter);
        public override bool Contains(string value) => IndexOf(value) >= 0;
        public override void CopyTo(Array array, int index) => ((System.Collections.ICollection)_items).CopyTo(array, index);
        public override int Count => _items.Count;
        public override object SyncRoot => _items;
        public override int IndexOf(object value) => _items.IndexOf(value as SqlParameter);
        public override int IndexOf(string parameterName) => _items.FindIndex(p => string.Equals(p.ParameterName, parameterName, StringComparison.OrdinalIgnoreCase));
        public override void Insert(int index, object value) => _items.Insert(index, (SqlParameter)value);
        public override void Remove(object value) => _items.Remove(value as SqlParameter);
        public override void RemoveAt(int index) => _items.RemoveAt(index);
        public override void RemoveAt(string parameterName) => _items.RemoveAt(IndexOf(parameterName));
        protected override DbParameter GetParameter(int index) => _items[index];
        protected override DbParameter GetParameter(string parameterName) => _items[IndexOf(parameterName)];
        protected override void SetParameter(int index, DbParameter value) => _items[index] = (SqlParameter)value;
        protected override void SetParameter(string parameterName, DbParameter value) => _items[IndexOf(parameterName)] = (SqlParameter)value;
        public override System.Collections.IEnumerator GetEnumerator() => _items.GetEnumerator();
    }

    public sealed class SqlDataAdapter : DbDataAdapter
    {
        public SqlDataAdapter() { }
        public SqlDataAdapter(SqlCommand selectCommand) { SelectCommand = selectCommand; }
    }
}
