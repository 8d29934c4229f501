/*
 * Per-user settings stored by the Settings base class under SettingsPath, in a file named
 * userConfig.xml unless another name is given. LoadEncrypted reads a stored instance and copies
 * its values onto this one. It keeps the current font when the stored one is blank, keeps the
 * current size when the stored one is outside 6..30, and maps a close action from older files.
 */
using Framework.Functions;
using Framework.Objects;
using Framework.Security;
using Framework.Win.Enums;
using System.IO;
using System.Xml.Serialization;

namespace Framework.Win.Objects {
	public class UserConfiguration : Settings {
		public const int DefaultFontSize = 10;
		public const int MinFontSize = 6;
		public const int MaxFontSize = 30;


		private string _filename = "userConfig";
		public override string Filename => _filename;

		public string DataSource { get; set; }
		public string UserName { get; set; }
		public string Password { get; set; }
		public string LastClub { get; set; }

		public string Theme { get; set; } = "Basic";
		public string Font { get; set; } = "Tahoma";
		public int FontSize { get; set; } = DefaultFontSize;

		/// <summary>
		/// Default font size divided by 10. For example, a 12 pt font gives 1.2, and no font gives
		/// 1.
		/// </summary>
		public static float TextScale => (DevExpress.XtraEditors.WindowsFormsSettings.DefaultFont?.Size ?? 10f) / 10f;

		[XmlIgnore]
		public Type? StartupGrid { get; set; }
		[XmlElement("StartupGrid")]
		public string StartupGridName {
			get => StartupGrid?.FullName;
			set => StartupGrid = value.GetTypeFromExactString();
		}

		public ApplicationExitAction CloseAction { get; set; }
		public int CloseActionVersion { get; set; }

		/// <summary>
		/// The favourites page of the main menu; it is kept in its own file (favorites.xml), not here.
		/// </summary>
		[XmlIgnore]
		public MainMenuPage FavoritesPage { get; set; }

		/// <summary>
		/// Computed for every new instance; LoadEncrypted replaces it with the stored value.
		/// </summary>
		public string MachineId { get; set; } = FingerPrint.Value();

		/// <summary>
		/// Leaves FullName unset and CloseActionVersion at 0.
		/// </summary>
		public UserConfiguration() { }
		/// <summary>
		/// Use this constructor to override default filename
		/// </summary>
		public UserConfiguration(string filename = null) {
			if(!string.IsNullOrEmpty(filename)) {
				_filename = filename;
			}
			FullName = Path.Combine(GlobalVariables.SettingsPath, $"{Filename}.xml");
			CloseActionVersion = 1;
		}

		/// <summary>
		/// Hides the base method, so it runs only when called through a UserConfiguration
		/// reference. A null result, or one that is not a UserConfiguration, leaves every current
		/// value as it is.
		/// </summary>
		public new void LoadEncrypted() {
			UserConfiguration serialized = base.LoadEncrypted() as UserConfiguration;
			if(serialized == null) {
				return;
			}
			this.DataSource = serialized.DataSource;
			this.UserName = serialized.UserName;
			this.Password = serialized.Password;
			this.LastClub = serialized.LastClub;
			this.Theme = serialized.Theme;
			if(!string.IsNullOrWhiteSpace(serialized.Font)) {
				this.Font = serialized.Font;
			}
			var fontSize = serialized.FontSize;
			// For example, a stored size of 40 is ignored, and FontSize stays at 10 or at its
			// current value.
			if(fontSize >= MinFontSize && fontSize <= MaxFontSize) {
				this.FontSize = serialized.FontSize;
			}
			this.MachineId = serialized.MachineId;
			this.StartupGrid = serialized.StartupGrid;
			// A stored file with CloseActionVersion 0 and ExitOnly is read as None; from version 1
			// the stored value is kept. The version itself is not copied, so this instance keeps
			// its own.
			this.CloseAction = serialized.CloseActionVersion < 1 && serialized.CloseAction == ApplicationExitAction.ExitOnly
				? ApplicationExitAction.None
				: serialized.CloseAction;
		}
	}
}
