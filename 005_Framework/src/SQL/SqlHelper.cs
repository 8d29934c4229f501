/*
 * Runs ad-hoc SQL and stored procedures against SQL Server. Each call opens its own connection
 * from the given connection string and disposes it when done. The ADO.NET methods catch every
 * exception, pass it to ErrorLog.Report and return a fallback instead of throwing: default(T) from
 * ExecuteScalar, or the DataTable created up front from the table methods. DatabaseExists and
 * GetAllTables build on these methods. ColumnExists instead goes through an XPO session from
 * XPOHelper and has no catch.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.Data.SqlClient;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using Framework.XPO;
using System.Linq;

namespace Framework.SQL {
	public static class SqlHelper {
		public static void ExecuteNonQuery(string connectionString, string commandText, params SqlParameter[] parameters) {
			try {
				using(SqlConnection conn = new SqlConnection(connectionString)) {
					conn.Open();
					using(SqlCommand command = conn.CreateCommand()) {
						command.CommandText = commandText;
						// The given parameters are added to the command; with none passed, params
						// supplies an empty array and the text runs without parameters.
						command.Parameters.AddRange(parameters);
						command.ExecuteNonQuery();
					}
					conn.Close();
				}
			} catch(Exception e) {
				ErrorLog.Report(e, "SqlHelper", "ExecuteNonQuery");
			}
		}
		public static T ExecuteScalar<T>(string connectionString, string commandText, params SqlParameter[] parameters) {
			T result = default(T);
			try {
				using(SqlConnection conn = new SqlConnection(connectionString)) {
					conn.Open();
					using(SqlCommand command = conn.CreateCommand()) {
						command.CommandText = commandText;
						command.Parameters.AddRange(parameters);
						object tmp = command.ExecuteScalar();
						// The scalar is kept only when its boxed runtime type is T; a null result,
						// DBNull or another numeric type such as long for T = int leaves
						// default(T).
						if(tmp is T) { result = (T)tmp; }
					}
					conn.Close();
				}
			} catch(Exception e) {
				ErrorLog.Report(e, "SqlHelper", "ExecuteScalar");
			}
			return result;
		}
		public static DataTable GetDataTable(string connectionString, string commandText, params SqlParameter[] parameters) {
			// Created before the try so a caller still gets a table, not null, when opening or
			// filling fails.
			DataTable result = new DataTable();
			try {
				using(SqlConnection conn = new SqlConnection(connectionString)) {
					conn.Open();
					using(SqlCommand command = conn.CreateCommand()) {
						command.CommandText = commandText;
						command.Parameters.AddRange(parameters);
						using(SqlDataAdapter adapter = new SqlDataAdapter(command)) {
							adapter.Fill(result);
						}
					}
					conn.Close();
				}
			} catch(Exception e) {
				ErrorLog.Report(e, "SqlHelper", "GetDataTable");
			}
			return result;
		}

		public static bool DatabaseExists(string connectionString, string dbName) {
			bool result = false;
			// A null or empty name returns false without contacting the server.
			if(string.IsNullOrEmpty(dbName)) return result;
			// DB_ID yields NULL for an unknown database, which ISNULL maps to -1; any other id
			// means it exists. Example: DB_ID('master') gives 1, and 1 != -1 returns true.
			result = ExecuteScalar<int>(connectionString, "SELECT ISNULL(DB_ID(@dbName), -1)", new SqlParameter("@dbName", dbName)) != -1;
			return result;
		}

		public static bool ColumnExists(string tableName, string columnName) {
			UnitOfWork session = XPOHelper.CreateSession();
			// COL_LENGTH returns NULL when the table or column is missing, so the bit is 0 then
			// and 1 otherwise; @p0 takes the table and @p1 the column, in that order.
			bool? result = session.ExecuteScalar("SELECT CAST(IIF(COL_LENGTH(@p0, @p1) IS NULL, 0, 1) as bit) ",
				new QueryParameterCollection(new OperandValue(tableName), new OperandValue(columnName))) as bool?;
			// A null result, or a scalar that is not a bool, becomes false.
			return result.GetValueOrDefault();
		}

		public static DataTable ExecuteStoredProcedure(string connectionString, string commandText, params SqlParameter[] parameters) {
			DataTable result = new DataTable();
			try {
				using (SqlConnection conn = new SqlConnection(connectionString)) {
					conn.Open();
					using (SqlCommand command = conn.CreateCommand()) {
						// With CommandType.StoredProcedure the command text is only the procedure
						// name, and the parameters are bound by name.
						command.CommandType = CommandType.StoredProcedure;
						command.CommandText = commandText;
						command.Parameters.AddRange(parameters);
						using (SqlDataAdapter adapter = new SqlDataAdapter(command)) {
							adapter.Fill(result);
						}
					}
					conn.Close();
				}
			}
			catch (Exception e) {
				ErrorLog.Report(e, "SqlHelper", "ExecuteStoredProcedure");
			}
			return result;
		}

		public static List<string> GetAllTables(string connectionString, string databaseName) {
			const string query = "SELECT TABLE_NAME " +
				"FROM INFORMATION_SCHEMA.TABLES " +
				"WHERE TABLE_TYPE = 'BASE TABLE' AND " +
				"TABLE_CATALOG=@databaseName";
			// A null name is sent as DBNull so the parameter still carries a value.
			DataTable data = SqlHelper.GetDataTable(connectionString, query, new SqlParameter("@databaseName", (object)databaseName ?? DBNull.Value));
			// Every name is read from the first column and gets a dbo. prefix, whatever schema the
			// table is in; for example, Orders becomes dbo.Orders.
			return data.Rows.Cast<DataRow>().Select(r => $"dbo.{r[0]}").ToList(); ;
		}
	}
}
