/*
 * Maps a row of dbo.Databases that describes one customer database on a SQL Server instance. It
 * reads catalog metadata about that database (creation date, version, size) through the SQL Server
 * connection string taken from the session's data layer, and keeps each value in a field after the
 * first read. GetUsers lists the e-mails in the customer database's tblUser table. Deleting the
 * record also drops the physical database and its login.
 */
using DevExpress.Xpo;
using Framework.Attributes;
using Framework.SQL;
using Framework.XPO;
using JetBrains.Annotations;

using Microsoft.Data.SqlClient;

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using Newtonsoft.Json;

namespace MelsaTor.Core.Entities
{
	[Persistent("dbo.Databases")]
	public class CustomerDatabaseCore : BaseDBItem
	{
		#region Database Info

		[Key(true), MemberDesignTimeVisibility(false)]
		public int DatabaseId { get => RecordId; set => RecordId = value; }

		public string Customer
		{
			get => GetPropertyValue<string>();
			set => SetPropertyValue(value);
		}
		public string DatabaseName
		{
			get => GetPropertyValue<string>();
			set => SetPropertyValue(value);
		}
		public string DatabaseUser
		{
			get => GetPropertyValue<string>();
			set => SetPropertyValue(value);
		}
		public string DatabasePassword
		{
			get => GetPropertyValue<string>();
			set => SetPropertyValue(value);
		}
		public string ServiceUrl
		{
			get => GetPropertyValue<string>();
			set => SetPropertyValue(value);
		}

		private DateTime? _dateCreated;
		[NonPersistent]
		public DateTime? DateCreated
		{
			get
			{
				// With no name there is nothing to look up, so this returns null without querying
				// or caching anything.
				if (string.IsNullOrEmpty(DatabaseName))
					return null;

				if (!_dateCreated.HasValue)
				{
					var sql = $"SELECT create_date " +
							  $"FROM sys.databases " +
							  $"WHERE name = @name";

					_dateCreated = SqlHelper.ExecuteScalar<DateTime>(ConnectionString, sql, NameParameter());
				}
				return _dateCreated;
			}
		}

		private string? _databaseVersion;
		[NonPersistent]
		public string DatabaseVersion
		{
			get
			{
				// The cache test is on emptiness, so a null or empty result is fetched again on
				// the next read.
				if (string.IsNullOrEmpty(_databaseVersion))
				{
					var sql = $"SELECT type_version " +
							  $"FROM [msdb].[dbo].[sysdac_instances_internal] " +
							  $"WHERE instance_name = @name";

					_databaseVersion = SqlHelper.ExecuteScalar<string>(ConnectionString, sql, NameParameter());
				}
				return _databaseVersion;
			}
		}

		private string? _databaseSize;
		[NonPersistent]
		public string DatabaseSize
		{
			get
			{
				if (string.IsNullOrEmpty( _databaseSize))
				{
					// The size column counts 8 KB pages, so 1280 pages gives 1280 * 8 / 1024 =
					// 10.00 MB, which is cached as "10.00 MB".
					var sql = $"SELECT total_size_mb = CAST(SUM(size) * 8. / 1024 AS DECIMAL(8,2)) " +
							  $"FROM sys.master_files WITH(NOWAIT) " +
							  $"WHERE database_id = DB_ID(@name) " +
							  $"GROUP BY database_id";

					var size	= SqlHelper.ExecuteScalar<decimal>(ConnectionString, sql, NameParameter());
					_databaseSize = $"{size} MB";
				}
				return _databaseSize;
			}
		}

		/// <summary>
		/// Virtual and false here, so only derived classes can report that an upgrade is needed.
		/// </summary>
		[NonPersistent]
		public virtual bool NeedsUpgrade => false;

		#endregion Database Info

		/// <summary> Very important. Conection string of the source database.  </summary>
		[NonPersistent, JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
		public string? ConnectionString => (Session.DataLayer as ThreadSafeDataLayer)?.ConnectionProvider is DevExpress.Xpo.DB.MSSqlConnectionProvider provider
			? provider.ConnectionString
			: null;

		#region Constructor

		public CustomerDatabaseCore()
			: base()
		{ }

		public CustomerDatabaseCore(Session session) : base(session) { }
		#endregion Constructor

		/// <summary>
		/// A null DatabaseName is sent as DBNull, so the queries compare against NULL. Each call
		/// builds a new parameter instance.
		/// </summary>
		private SqlParameter NameParameter()
			=> new SqlParameter("@name", (object?)DatabaseName ?? DBNull.Value);

		/// <summary>
		/// Doubles any closing bracket, so a]b becomes [a]b]]], and null gives [].
		/// </summary>
		private static string QuoteName(string? name)
			=> "[" + name?.Replace("]", "]]") + "]";

		public List<string> GetUsers()
		{
			var rtn = new List<string>();
			// The database name cannot be passed as a parameter, so it is bracket-quoted into the
			// statement text.
			var sql = "SELECT * FROM " + QuoteName(DatabaseName) + ".[dbo].[tblUser] ";
			var dt = SqlHelper.GetDataTable(ConnectionString, sql);
			// Only the email column is kept; a DBNull email becomes an empty string.
			dt.Rows.Cast<DataRow>().ToList().ForEach(row => rtn.Add(row["email"].ToString()));
			return rtn;
		}


		#region OnDelete
		protected override void OnDeleted()
		{
			// USE master moves off the target database. Single-user mode with immediate rollback
			// disconnects other sessions so the DROP is not blocked.
			base.OnDeleted();

			// Delete the database
			var sql = $"USE master; " +
					  $"ALTER DATABASE {QuoteName(DatabaseName)} SET single_user with rollback immediate; " +
					  $"DROP DATABASE {QuoteName(DatabaseName)}; ";

			SqlHelper.ExecuteNonQuery(ConnectionString, sql);
			// The login is server-level, so it is dropped in a separate statement after the
			// database.
			SqlHelper.ExecuteNonQuery(ConnectionString, "DROP LOGIN " + QuoteName(DatabaseUser) + " ");

		}
		#endregion OnDelete
	}
}
