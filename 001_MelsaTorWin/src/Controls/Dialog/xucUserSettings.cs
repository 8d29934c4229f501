/*
 * Lets the user edit the shared global user configuration in place. The constructor fills the
 * theme, font, startup-grid and close-action editors, then binds each editor two-way to a
 * configuration property, so every edit is written straight back. On close, the configuration is
 * saved and the selected theme is applied. The current font and font size are then compared with
 * the values captured at construction.
 */
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data.Filtering;
using DevExpress.Skins;
using DevExpress.XtraEditors;
using Framework.Objects;
using Framework.Win;
using Framework.Win.Controls.Base;
using Framework.Win.Extensions;

namespace MelsaTor.Win.Controls.Dialog
{
	public partial class xucUserSettings : DialogUserControl
	{
		private IContainer? components;
		/// <summary>
		/// Field initializers run before the constructor body and its bindings, so these hold the
		/// font settings from before any edit in this dialog.
		/// </summary>
		private readonly string _fontWhenOpened = GlobalVariablesWin.UserConfiguration.Font;
		private readonly int _fontSizeWhenOpened = GlobalVariablesWin.UserConfiguration.FontSize;

		public xucUserSettings()
		{
			InitializeComponent();
			Initialize();
			InitializeLookupEdits();
			InitializeBindings();
		}

		private void InitializeLookupEdits()
		{
			// Theme and font lookups use the name as both display and value, so the bound
			// configuration properties store plain names.
			lueTheme.Properties.DataSource = SkinManager.Default.Skins.Cast<SkinContainer>();
			lueTheme.Properties.DisplayMember = "SkinName";
			lueTheme.Properties.ValueMember = "SkinName";
			slueFont.Properties.DataSource = System.Drawing.FontFamily.Families;
			slueFont.Properties.DisplayMember = "Name";
			slueFont.Properties.ValueMember = "Name";

			lueStartupGrid.FillFromType(LoadedObjectType);
			ecbCloseAction.Properties.EnumType = typeof(Framework.Win.Enums.ApplicationExitAction);
		}

		private void InitializeBindings()
		{
			var source = new BindingSource { DataSource = GlobalVariablesWin.UserConfiguration };
			// OnPropertyChanged writes each change into the configuration as soon as the editor
			// value changes, not only when focus leaves.
			lueTheme.DataBindings.Add("EditValue", source, "Theme", true, DataSourceUpdateMode.OnPropertyChanged);
			slueFont.DataBindings.Add("EditValue", source, "Font", true, DataSourceUpdateMode.OnPropertyChanged);
			seFontSize.DataBindings.Add("EditValue", source, "FontSize", true, DataSourceUpdateMode.OnPropertyChanged);
			// The spin editor limits entered sizes to the configuration's own minimum and maximum.
			seFontSize.Properties.MinValue = Framework.Win.Objects.UserConfiguration.MinFontSize;
			seFontSize.Properties.MaxValue = Framework.Win.Objects.UserConfiguration.MaxFontSize;
			lueStartupGrid.DataBindings.Add("EditValue", source, "StartupGrid", true, DataSourceUpdateMode.OnPropertyChanged);
			ecbCloseAction.DataBindings.Add("EditValue", source, "CloseAction", true, DataSourceUpdateMode.OnPropertyChanged);
		}

		public override void DialogClose()
		{
			// Saving comes first, so the stored configuration already holds the new theme when it
			// is applied.
			GlobalVariablesWin.UserConfiguration.SaveEncrypted();
			Framework.Win.Functions.ApplyTheme(GlobalVariablesWin.UserConfiguration.Theme);
			base.DialogClose();

			// Check if font or font size changed - prompt for restart after dialog closes
			if (GlobalVariablesWin.UserConfiguration.Font != _fontWhenOpened ||
			    GlobalVariablesWin.UserConfiguration.FontSize != _fontSizeWhenOpened)
			{
				Functions.OfferRestartForTextSize();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}
	}
}
