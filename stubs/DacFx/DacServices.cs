// Stand-in for Microsoft.SqlServer.Dac (DacFx): DacServices exports a database of the SQL Server stand-in as a consistent
// copy of its store file, raising Message as DacFx does; deploying a dacpac model is not done here.
using DevExpress.Xpo.DB;

namespace Microsoft.SqlServer.Dac
{
    public enum DacMessageType { Message, Warning, Error }

    public sealed class DacMessage
    {
        internal DacMessage(DacMessageType type, string message) { MessageType = type; Message = message; }
        public DacMessageType MessageType { get; }
        public string Message { get; }
        public override string ToString() => Message;
    }

    public sealed class DacMessageEventArgs : EventArgs
    {
        internal DacMessageEventArgs(DacMessage message) { Message = message; }
        public DacMessage Message { get; }
    }

    public sealed class DacServices
    {
        readonly string _connectionString;

        public DacServices(string connectionString) { _connectionString = connectionString; }

        public event EventHandler<DacMessageEventArgs> Message;

        void Raise(DacMessageType type, string text) => Message?.Invoke(this, new DacMessageEventArgs(new DacMessage(type, text)));

        /// <summary>Writes the database named databaseName on the connection's server to packageFileName.</summary>
        public void ExportBacpac(string packageFileName, string databaseName)
        {
            var connectionString = $"data source={SqlStandIn.DataSource(_connectionString)};initial catalog={databaseName}";
            if (!SqlStandIn.DatabaseExists(connectionString))
                throw new DacServicesException($"Cannot open database \"{databaseName}\" requested by the login. The login failed.");
            Raise(DacMessageType.Message, $"Exporting database '{databaseName}'.");
            var tables = SqlStandIn.Query(connectionString, "SELECT TABLE_NAME FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_TYPE = 'BASE TABLE' ORDER BY TABLE_NAME", null, null)
                .SelectMany(s => s.Rows).Select(r => (string)r[0]).ToList();
            foreach (var table in tables) Raise(DacMessageType.Message, $"Processing Table '[dbo].[{table}]' done.");
            SqlStandIn.ExportCopy(connectionString, packageFileName);
            Raise(DacMessageType.Message, $"Successfully exported database '{databaseName}' ({tables.Count} tables) to '{packageFileName}'.");
        }

        public void Deploy(DacPackage package, string targetDatabaseName, bool upgradeExisting = false, DacDeployOptions options = null)
            => throw new DacServicesException("Deploying a dacpac is not done by the SQL Server stand-in: the club database stand-in makes the database.");
    }

    public sealed class DacServicesException : Exception { public DacServicesException(string message) : base(message) { } }

    public sealed class DacPackage
    {
        /// <summary>
        /// The stream is never read and an empty package is always returned, unlike DacFx, whose
        /// Load reads the dacpac from the stream and throws when its content is not a valid
        /// package.
        /// </summary>
        public static DacPackage Load(Stream stream) => new();
    }

    public sealed class DacDeployOptions
    {
        public bool BackupDatabaseBeforeChanges { get; set; }
        /// <summary>
        /// Every option here starts false or zero, while in DacFx BlockOnPossibleDataLoss starts
        /// true.
        /// </summary>
        public bool BlockOnPossibleDataLoss { get; set; }
        public int CommandTimeout { get; set; }
        public bool DropConstraintsNotInSource { get; set; }
        public bool DropDmlTriggersNotInSource { get; set; }
        public bool DropExtendedPropertiesNotInSource { get; set; }
        public bool DropIndexesNotInSource { get; set; }
        public bool DropObjectsNotInSource { get; set; }
        public bool GenerateSmartDefaults { get; set; }
        public bool RegisterDataTierApplication { get; set; }
        public bool VerifyDeployment { get; set; }
        public bool BlockWhenDriftDetected { get; set; }
    }
}

namespace Microsoft.SqlServer.Dac.Model
{
    // DatabaseConfiguration imports this namespace and calls nothing in it.
    internal static class ModelNamespace { }
}
