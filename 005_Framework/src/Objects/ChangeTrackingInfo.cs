/*
 * Reads and applies SQL Server change tracking settings for one database. The constructor queries
 * sys.change_tracking_databases at once, so GlobalVariables.ConnectionString must be set before an
 * instance is made. Callers then edit Enabled, AutoCleanUp and RetentionDays and call Save. Save
 * issues ALTER statements that either turn tracking on for the database and its untracked tables,
 * or turn it off for every table and then the database.
 */
using System;
using System.Data;
using Framework.SQL;
using Microsoft.Data.SqlClient;

namespace Framework.Objects
{
    public class ChangeTrackingInfo
    {
        public string DatabaseName { get; set; }

        public bool Enabled { get; set; }

        public bool AutoCleanUp { get; set; } = true;

        public int RetentionDays { get; set; } = 30;

        public ChangeTrackingInfo(string databaseName)
        {
            DatabaseName = databaseName;
            Load();
        }

        /// <summary>
        /// The database's row in sys.change_tracking_databases; no row while tracking is off.
        /// </summary>
        private DataTable ReadTrackingRow()
        {
            var sql = $@"SELECT * " +
                      $"FROM sys.change_tracking_databases " +
                      $"WHERE database_id = DB_ID(@databaseName);";
            return SqlHelper.GetDataTable(GlobalVariables.ConnectionString, sql,
                new SqlParameter("@databaseName", (object)DatabaseName ?? DBNull.Value));
        }

        private void Load()
        {
            var table = ReadTrackingRow();
            // No row means tracking is off, so Enabled stays false and AutoCleanUp and
            // RetentionDays keep their defaults of true and 30.
            if (table == null || table.Rows.Count == 0)
            {
                return;
            }
            var row = table.Rows[0];
            Enabled = true;
            // Only a value whose text is exactly "1" counts as on; anything else reads as off.
            AutoCleanUp = row["is_auto_cleanup_on"].ToString() == "1";
            RetentionDays = (int) row["retention_period"];
        }

        public void Save()
        {
            // Doubling each closing bracket keeps the name inside the [..] quoting of the ALTER
            // DATABASE statements, so a]b becomes [a]]b].
            var databaseName = DatabaseName?.Replace("]", "]]");
            if (Enabled)
            {
                //https://learn.microsoft.com/zh-cn/sql/relational-databases/track-changes/track-data-changes-sql-server?view=sql-server-ver16&tabs=powershell

                var autoCleanup = AutoCleanUp ? "ON" : "OFF";
                // A database that already tracks changes only takes the new options, since turning
                // tracking on a second time is refused.
                var databaseTracked = ReadTrackingRow()?.Rows.Count > 0;
                // Database tracking is set before any table, since a table cannot track changes
                // while its database does not. Example: RetentionDays 30 and AutoCleanUp true on
                // an already tracked database give SET CHANGE_TRACKING (CHANGE_RETENTION = 30
                // DAYS, AUTO_CLEANUP = ON).
                SqlHelper.ExecuteNonQuery(GlobalVariables.ConnectionString, 
                    $"ALTER DATABASE [{databaseName}] " +
                    (databaseTracked ? "SET CHANGE_TRACKING " : "SET CHANGE_TRACKING = ON ") +
                    $"(CHANGE_RETENTION = {RetentionDays} DAYS, " +
                    $"AUTO_CLEANUP = {autoCleanup});");
                // Tables that already track changes are left as they are.
                var trackedTables = SqlHelper.GetDataTable(GlobalVariables.ConnectionString,
                    "SELECT CONCAT(TABLE_SCHEMA, '.', TABLE_NAME) FROM INFORMATION_SCHEMA.TABLES " +
                    "WHERE OBJECT_ID(CONCAT(TABLE_SCHEMA, '.', TABLE_NAME)) IN (SELECT object_id FROM sys.change_tracking_tables);")
                    .Rows.Cast<DataRow>().Select(row => row[0].ToString()).ToList();
                // Except compares exact, case-sensitive strings, so a table is skipped only when
                // GetAllTables yields the same schema.name text that the query above builds.
                SqlHelper.GetAllTables(GlobalVariables.ConnectionString, DatabaseName).Except(trackedTables).ToList().ForEach(table =>
                {
                    SqlHelper.ExecuteNonQuery(GlobalVariables.ConnectionString, 
                        $"ALTER TABLE {table} " +
                        $"ENABLE CHANGE_TRACKING " +
                        $"WITH(TRACK_COLUMNS_UPDATED = ON);");
                });
            }
            else
            {
                // Tables are switched off first because SQL Server refuses to turn off database
                // tracking while any table still tracks changes.
                SqlHelper.GetAllTables(GlobalVariables.ConnectionString, DatabaseName).ForEach(table =>
                {
                    SqlHelper.ExecuteNonQuery(GlobalVariables.ConnectionString, 
                        "ALTER TABLE " + table + " DISABLE CHANGE_TRACKING; ");
                });
                SqlHelper.ExecuteNonQuery(GlobalVariables.ConnectionString, 
                    "ALTER DATABASE [" + databaseName + "] SET CHANGE_TRACKING = OFF; ");
            }
        }
    }
}
