/*
 * Holds the application's shared names, session keys, configuration names, the VAT factor and date
 * display formats as compile-time constants in one static class.
 */
namespace MelsaTor.Core
{
	public static class Constants
	{
		public const string APP_NAME = "MelsaTor";
		public const string EXTERNAL_LINK_ID = "melsator";
		/// <summary>
		/// Session keys are only names, so two features storing under the same string would
		/// overwrite each other's value, and each key must stay distinct.
		/// </summary>
		public const string MESSAGE_SEND_SESSION_RECIPIENT_LIST = "Recipients";
		public const string IMPORT_SESSION_FILE = "ImportUploadedFile";
		public const string IMPORT_SESSION_TABLE = "ImportTable";
		public const string IMPORT_SESSION_FIELDMATCHES = "ImportFieldMatches";
		public const string SESSION_NAMEDAYS = "NameDays";
		public const string GOOGLE_CLIENT_ID = "YOUR_GOOGLE_CLIENT_ID.apps.googleusercontent.com";
		public const string GOOGLE_CLIENT_SECRET = "YOUR_GOOGLE_CLIENT_SECRET";
		public const string DB_CONNECTION_STRING_NAME = "MelsaTor";
		public const string DATABASE_SCHEMA = "dbo";

		public const string SESSION_RETURN_LIST = "VoucherReturnList";

		/// <summary>
		/// Stored as a factor, not a rate: 100 × 1.24 gives 124.
		/// </summary>
		public const decimal VAT = 1.24M;

		/// <summary>
		/// Display formats of date fields.
		/// </summary>
		public static class Formats
		{
			/// <summary>
			/// In .NET formatting, "/" is replaced by the current culture's date separator and HH
			/// is the 24-hour clock.
			/// </summary>
			public const string DateTime = "dd/MM/yyyy HH:mm";
			public const string DateOnly = "dd/MM/yyyy";
		}
	}
}
