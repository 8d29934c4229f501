// Stand-in for Microsoft.Data.SqlClient's SqlBulkCopy: the rows of a DataTable go into the destination table (a #temp
// table too) of the SQL Server stand-in, on the connection's transaction, one parameterized INSERT a row.
using System.Data;

namespace Microsoft.Data.SqlClient
{
    [Flags]
    public enum SqlBulkCopyOptions { Default = 0, KeepIdentity = 1, CheckConstraints = 2, TableLock = 4, KeepNulls = 8, FireTriggers = 16, UseInternalTransaction = 32 }

    public sealed class SqlBulkCopyColumnMapping
    {
        public SqlBulkCopyColumnMapping(string sourceColumn, string destinationColumn) { SourceColumn = sourceColumn; DestinationColumn = destinationColumn; }
        public string SourceColumn { get; }
        public string DestinationColumn { get; }
    }

    public sealed class SqlBulkCopyColumnMappingCollection : List<SqlBulkCopyColumnMapping>
    {
        public SqlBulkCopyColumnMapping Add(string sourceColumn, string destinationColumn)
        {
            var mapping = new SqlBulkCopyColumnMapping(sourceColumn, destinationColumn);
            Add(mapping);
            return mapping;
        }
    }

    public sealed class SqlBulkCopy : IDisposable
    {
        readonly SqlConnection _connection;
        readonly SqlBulkCopyOptions _options;
        readonly SqlTransaction _transaction;

        public SqlBulkCopy(SqlConnection connection, SqlBulkCopyOptions copyOptions, SqlTransaction externalTransaction)
        {
            _connection = connection; _options = copyOptions; _transaction = externalTransaction;
        }

        public string DestinationTableName { get; set; }
        /// <summary>
        /// The timeout is stored but never applied here.
        /// </summary>
        public int BulkCopyTimeout { get; set; } = 30;
        public SqlBulkCopyColumnMappingCollection ColumnMappings { get; } = new();

        /// <summary>Without KeepNulls a null value is left out of its row's insert, so the column's default applies.</summary>
        public void WriteToServer(DataTable table)
        {
            // With no mappings, each column goes to the destination column of the same name here,
            // where SqlBulkCopy maps columns by ordinal position.
            var mappings = ColumnMappings.Count > 0 ? ColumnMappings.ToList()
                : table.Columns.Cast<DataColumn>().Select(c => new SqlBulkCopyColumnMapping(c.ColumnName, c.ColumnName)).ToList();
            foreach (DataRow row in table.Rows)
            {
                var values = mappings.Select(m => (m.DestinationColumn, Value: row[m.SourceColumn]))
                    .Where(v => _options.HasFlag(SqlBulkCopyOptions.KeepNulls) || v.Value is not DBNull).ToList();
                using var command = new SqlCommand(values.Count == 0 ? $"INSERT INTO {DestinationTableName} DEFAULT VALUES"
                    : $"INSERT INTO {DestinationTableName} ({string.Join(", ", values.Select(v => "[" + v.DestinationColumn + "]"))}) VALUES ({string.Join(", ", values.Select((v, i) => "@p" + i))})",
                    _connection, _transaction);
                for (int i = 0; i < values.Count; i++) command.Parameters.AddWithValue("@p" + i, values[i].Value);
                command.ExecuteNonQuery();
            }
        }

        public void Close() { }
        void IDisposable.Dispose() => Close();
    }
}
