using System.Data;
using DevExpress.Xpo;
using Framework.XPO;

namespace Framework.SQL {
	public static class ChangeTrackingHelper {
		/// <summary>
		/// Looks for exactly one change-tracking row for the connected database. A failed
		/// query yields an empty table and therefore false.
		/// </summary>
		public static bool CheckEnabled() {
			string cmd = "SELECT database_id, " +
				"DB_NAME(database_id) AS DatabaseName, " +
				"is_auto_cleanup_on, retention_period, " +
				"retention_period_units_desc FROM sys.change_tracking_databases " +
				"WHERE database_id = DB_ID();";
			DataTable table = SqlHelper.GetDataTable(GlobalVariables.ConnectionString, cmd);
			return table.Rows.Count == 1;
		}
	}
}
