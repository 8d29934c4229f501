// Stand-in for Microsoft.Data.SqlClient's connection, transaction, connection string builder and exception: a connection
// names a database of the SQL Server stand-in (DevExpress.Xpo.DB.SqlStandIn), the same SQLite file as XPO's for the same
// data source and initial catalog.
using System.Data;
using System.Data.Common;
using DevExpress.Xpo.DB;

namespace Microsoft.Data.SqlClient
{
    public sealed class SqlConnection : DbConnection
    {
        string _connectionString;
        ConnectionState _state = ConnectionState.Closed;

        public SqlConnection() { }
        public SqlConnection(string connectionString) { _connectionString = connectionString; }

        public override string ConnectionString { get => _connectionString; set => _connectionString = value; }
        public override string Database => SqlStandIn.Catalog(_connectionString);
        public override string DataSource => SqlStandIn.DataSource(_connectionString);
        /// <summary>
        /// A fixed version string, where SqlConnection reports the version of the connected server.
        /// </summary>
        public override string ServerVersion => "16.00.1000";
        public override ConnectionState State => _state;
        internal SqlTransaction Transaction { get; set; }
        /// <summary>SET NOEXEC ON: statements are taken and not run until SET NOEXEC OFF.</summary>
        internal bool NoExec { get; set; }

        public override void Open()
        {
            if (_state == ConnectionState.Open) throw new InvalidOperationException("The connection was not closed. The connection's current state is open.");
            if (!SqlStandIn.DatabaseExists(_connectionString))
                throw new SqlException($"Cannot open database \"{Database}\" requested by the login. The login failed.", 4060);
            SqlStandIn.OpenSession(_connectionString);
            _state = ConnectionState.Open;
        }

        public override void Close()
        {
            if (_state == ConnectionState.Closed) return;
            Transaction?.Rollback();
            _state = ConnectionState.Closed;
            SqlStandIn.CloseSession(_connectionString);
        }

        /// <summary>
        /// SqlConnection would switch to the named database; here every call throws.
        /// </summary>
        public override void ChangeDatabase(string databaseName) => throw new NotSupportedException("The SQL Server stand-in opens one database per connection.");

        public new SqlTransaction BeginTransaction() => (SqlTransaction)BeginDbTransaction(IsolationLevel.ReadCommitted);
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            if (_state != ConnectionState.Open) throw new InvalidOperationException("BeginTransaction requires an open and available Connection.");
            if (Transaction != null) throw new InvalidOperationException("SqlConnection does not support parallel transactions.");
            // The isolation level is only recorded on the transaction and never reaches
            // SqlStandIn, where SQL Server applies it.
            SqlStandIn.BeginTransaction(_connectionString);
            return Transaction = new SqlTransaction(this, isolationLevel);
        }

        public new SqlCommand CreateCommand() => new() { Connection = this };
        protected override DbCommand CreateDbCommand() => CreateCommand();

        protected override void Dispose(bool disposing)
        {
            if (disposing && _state == ConnectionState.Open) Close();
            base.Dispose(disposing);
        }
    }

    public sealed class SqlTransaction : DbTransaction
    {
        SqlConnection _connection;
        readonly IsolationLevel _isolationLevel;

        internal SqlTransaction(SqlConnection connection, IsolationLevel isolationLevel) { _connection = connection; _isolationLevel = isolationLevel; }

        public new SqlConnection Connection => _connection;
        protected override DbConnection DbConnection => _connection;
        public override IsolationLevel IsolationLevel => _isolationLevel;

        public override void Commit() => End(true);
        public override void Rollback() => End(false);

        void End(bool commit)
        {
            if (_connection == null) throw new InvalidOperationException("This SqlTransaction has completed; it is no longer usable.");
            var connection = _connection;
            _connection = null; connection.Transaction = null;
            SqlStandIn.EndTransaction(connection.ConnectionString, commit);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _connection != null) Rollback();
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// Any keyword is accepted here, as DbConnectionStringBuilder allows, where
    /// SqlConnectionStringBuilder rejects unknown ones with an ArgumentException.
    /// </summary>
    public sealed class SqlConnectionStringBuilder : DbConnectionStringBuilder
    {
        public SqlConnectionStringBuilder() { }
        public SqlConnectionStringBuilder(string connectionString) { ConnectionString = connectionString; }

        string Get(string key, params string[] synonyms)
        {
            foreach (var k in synonyms.Prepend(key)) if (TryGetValue(k, out var v)) return v?.ToString();
            return null;
        }
        void Set(string key, object value, params string[] synonyms)
        {
            foreach (var k in synonyms) Remove(k);
            this[key] = value;
        }

        public string DataSource { get => Get("Data Source", "server", "address", "addr", "network address") ?? ""; set => Set("Data Source", value, "server", "address", "addr", "network address"); }
        public string InitialCatalog { get => Get("Initial Catalog", "database") ?? ""; set => Set("Initial Catalog", value, "database"); }
        public int ConnectTimeout
        {
            get => int.TryParse(Get("Connect Timeout", "connection timeout", "timeout"), out var t) ? t : 15;
            set => Set("Connect Timeout", value, "connection timeout", "timeout");
        }
    }

    public sealed class SqlError
    {
        internal SqlError(int number, string message) { Number = number; Message = message; }
        public int Number { get; }
        public string Message { get; }
        /// <summary>
        /// LineNumber is always 1 here, where SQL Server reports the line of the failing statement.
        /// </summary>
        public int LineNumber { get; } = 1;
        public override string ToString() => Message;
    }

    public sealed class SqlErrorCollection : IEnumerable<SqlError>
    {
        readonly List<SqlError> _errors = new();
        internal void Add(SqlError e) => _errors.Add(e);
        public int Count => _errors.Count;
        public SqlError this[int index] => _errors[index];
        public IEnumerator<SqlError> GetEnumerator() => _errors.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public sealed class SqlException : DbException
    {
        internal SqlException(string message, int number, Exception inner = null) : base(message, inner)
        {
            Errors.Add(new SqlError(number, message));
        }
        public SqlErrorCollection Errors { get; } = new();
        public int Number => Errors[0].Number;
        public int LineNumber => Errors[0].LineNumber;
    }
}
