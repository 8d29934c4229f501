/*
 * Holds legacy-database settings read from a JSON file in one static field shared by all callers.
 * LoadSettings must succeed before the connection-string methods are used, or they throw
 * InvalidOperationException; GetLegacyDatabases returns an empty list instead. Customer connection
 * strings come from a template whose {Guid} and {Password} placeholders are filled per database.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace Framework.Import {
	public static class Legacy {
		public const string SETTINGS_FILENAME = "LegacyDatabases.json";

		private static LegacySettings? _settings;

		public static bool LoadSettings(string path) {
			// Settings are cleared first, so a missing file, a JSON null or a deserialization
			// exception leaves them unloaded.
			_settings = null;
			if (!File.Exists(path)) {
				return false;
			}

			// Default serializer options apply, so property names must match case exactly.
			_settings = JsonSerializer.Deserialize<LegacySettings>(File.ReadAllText(path));
			return _settings is not null;
		}

		public static bool SettingsLoaded => _settings is not null;

		public static List<LegacyDatabase> GetLegacyDatabases() {
			// Copies each entry into a new LegacyDatabase and sorts the copies by Name.
			return _settings?.Databases
				.Select(d => new LegacyDatabase(d.Name, d.Guid, d.Password))
				.OrderBy(d => d.Name)
				.ToList() ?? [];
		}

		public static string GetLegacyCustomerConnectionString(Guid guid) {
			return GetLegacyCustomerConnectionString(GetLegacyDatabases().FirstOrDefault(d => d.Guid == guid));
		}

		public static string GetLegacyCustomerConnectionString(LegacyDatabase? database) {
			// Every occurrence of each placeholder is replaced, and Guid.ToString() gives the
			// hyphenated 36-character form.
			return RequireSettings().CustomerConnectionString
				.Replace("{Guid}", database!.Guid.ToString())
				.Replace("{Password}", database.Password);
		}

		public static string GetLegacyConnectionString() {
			return RequireSettings().MasterConnectionString;
		}

		private static LegacySettings RequireSettings() {
			return _settings ?? throw new InvalidOperationException("Legacy import settings are not loaded (LegacyDatabases.json).");
		}
	}

	public class LegacySettings {
		public string MasterConnectionString { get; set; } = string.Empty;
		public string CustomerConnectionString { get; set; } = string.Empty;
		public List<LegacySettingsDatabase> Databases { get; set; } = [];
	}

	public class LegacySettingsDatabase {
		public Guid Guid { get; set; }
		public string Name { get; set; } = string.Empty;
		public string Password { get; set; } = string.Empty;
	}

	public class LegacyDatabase {
		public string? Name { get; set; }
		public Guid Guid { get; set; }
		public string? Password { get; set; }

		public LegacyDatabase(string name, Guid guid, string password) {
			Name = name;
			Guid = guid;
			Password = password;
		}
	}
}
