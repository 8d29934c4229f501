using System.Drawing;
using DevExpress.XtraEditors;
using Framework.Win.Controls.Editor;

namespace MelsaTor.Win.Controls.Dialog;

partial class xucUserSettings
{
	private DevExpress.XtraLayout.LayoutControl layoutControl;
	private DevExpress.XtraLayout.LayoutControlGroup Root;
	private LookUpEdit lueTheme;
	private SpinEdit seFontSize;
	private AdvancedSearchLookupEdit slueFont;
	private DevExpress.XtraGrid.Views.Grid.GridView searchLookUpEdit1View;
	private DevExpress.XtraLayout.TabbedControlGroup tabbedControlGroup;
	private DevExpress.XtraLayout.LayoutControlGroup lcgEnvironment;
	private DevExpress.XtraLayout.LayoutControlItem lciTheme;
	private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
	private DevExpress.XtraLayout.LayoutControlItem layoutControlItem2;
	private DevExpress.XtraLayout.LayoutControlGroup lcgGeneral;
	private AdvancedSearchLookupEdit lueStartupGrid;
	private DevExpress.XtraGrid.Views.Grid.GridView advancedSearchLookupEdit1View;
	private DevExpress.XtraLayout.LayoutControlItem lciStartupGrid;
	private EnumComboBoxEdit ecbCloseAction;
	private DevExpress.XtraLayout.LayoutControlItem lciCloseAction;
	private DevExpress.XtraLayout.LayoutControlGroup lcgErrorHandling;
	private System.Windows.Forms.CheckedListBox checkedListBox1;
	private DevExpress.XtraLayout.LayoutControlItem layoutControlItem3;

	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(xucUserSettings));
		this.layoutControl = new DevExpress.XtraLayout.LayoutControl();
		this.checkedListBox1 = new System.Windows.Forms.CheckedListBox();
		this.ecbCloseAction = new Framework.Win.Controls.Editor.EnumComboBoxEdit();
		this.lueStartupGrid = new Framework.Win.Controls.Editor.AdvancedSearchLookupEdit();
		this.advancedSearchLookupEdit1View = new DevExpress.XtraGrid.Views.Grid.GridView();
		this.seFontSize = new DevExpress.XtraEditors.SpinEdit();
		this.slueFont = new Framework.Win.Controls.Editor.AdvancedSearchLookupEdit();
		this.searchLookUpEdit1View = new DevExpress.XtraGrid.Views.Grid.GridView();
		this.lueTheme = new DevExpress.XtraEditors.LookUpEdit();
		this.Root = new DevExpress.XtraLayout.LayoutControlGroup();
		this.tabbedControlGroup = new DevExpress.XtraLayout.TabbedControlGroup();
		this.lcgGeneral = new DevExpress.XtraLayout.LayoutControlGroup();
		this.lciStartupGrid = new DevExpress.XtraLayout.LayoutControlItem();
		this.lciCloseAction = new DevExpress.XtraLayout.LayoutControlItem();
		this.lcgEnvironment = new DevExpress.XtraLayout.LayoutControlGroup();
		this.lciTheme = new DevExpress.XtraLayout.LayoutControlItem();
		this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
		this.layoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
		this.lcgErrorHandling = new DevExpress.XtraLayout.LayoutControlGroup();
		this.layoutControlItem3 = new DevExpress.XtraLayout.LayoutControlItem();
		((System.ComponentModel.ISupportInitialize)(this.layoutControl)).BeginInit();
		this.layoutControl.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.ecbCloseAction.Properties)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.lueStartupGrid.Properties)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.advancedSearchLookupEdit1View)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.seFontSize.Properties)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.slueFont.Properties)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.searchLookUpEdit1View)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.lueTheme.Properties)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.Root)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.tabbedControlGroup)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.lcgGeneral)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.lciStartupGrid)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.lciCloseAction)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.lcgEnvironment)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.lciTheme)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.lcgErrorHandling)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.layoutControlItem3)).BeginInit();
		this.SuspendLayout();
		// 
		// layoutControl
		// 
		resources.ApplyResources(this.layoutControl, "layoutControl");
		this.layoutControl.Controls.Add(this.checkedListBox1);
		this.layoutControl.Controls.Add(this.ecbCloseAction);
		this.layoutControl.Controls.Add(this.lueStartupGrid);
		this.layoutControl.Controls.Add(this.seFontSize);
		this.layoutControl.Controls.Add(this.slueFont);
		this.layoutControl.Controls.Add(this.lueTheme);
		this.layoutControl.Name = "layoutControl";
		this.layoutControl.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(626, 218, 804, 549);
		this.layoutControl.Root = this.Root;
		// 
		// checkedListBox1
		// 
		resources.ApplyResources(this.checkedListBox1, "checkedListBox1");
		this.checkedListBox1.FormattingEnabled = true;
		this.checkedListBox1.Name = "checkedListBox1";
		// 
		// ecbCloseAction
		// 
		resources.ApplyResources(this.ecbCloseAction, "ecbCloseAction");
		this.ecbCloseAction.Name = "ecbCloseAction";
		this.ecbCloseAction.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("ecbCloseAction.Properties.Buttons"))});
		this.ecbCloseAction.StyleController = this.layoutControl;
		// 
		// lueStartupGrid
		// 
		resources.ApplyResources(this.lueStartupGrid, "lueStartupGrid");
		this.lueStartupGrid.Filter = null;
		this.lueStartupGrid.Name = "lueStartupGrid";
		this.lueStartupGrid.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("lueStartupGrid.Properties.Buttons"))});
		this.lueStartupGrid.Properties.NullText = resources.GetString("lueStartupGrid.Properties.NullText");
		this.lueStartupGrid.Properties.PopupView = this.advancedSearchLookupEdit1View;
		this.lueStartupGrid.StyleController = this.layoutControl;
		// 
		// advancedSearchLookupEdit1View
		// 
		resources.ApplyResources(this.advancedSearchLookupEdit1View, "advancedSearchLookupEdit1View");
		this.advancedSearchLookupEdit1View.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
		this.advancedSearchLookupEdit1View.Name = "advancedSearchLookupEdit1View";
		this.advancedSearchLookupEdit1View.OptionsSelection.EnableAppearanceFocusedCell = false;
		this.advancedSearchLookupEdit1View.OptionsView.ShowGroupPanel = false;
		// 
		// seFontSize
		// 
		resources.ApplyResources(this.seFontSize, "seFontSize");
		this.seFontSize.Name = "seFontSize";
		this.seFontSize.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("seFontSize.Properties.Buttons"))});
		this.seFontSize.StyleController = this.layoutControl;
		// 
		// slueFont
		// 
		resources.ApplyResources(this.slueFont, "slueFont");
		this.slueFont.Filter = null;
		this.slueFont.Name = "slueFont";
		this.slueFont.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("slueFont.Properties.Buttons"))});
		this.slueFont.Properties.NullText = resources.GetString("slueFont.Properties.NullText");
		this.slueFont.Properties.PopupView = this.searchLookUpEdit1View;
		this.slueFont.StyleController = this.layoutControl;
		// 
		// searchLookUpEdit1View
		// 
		resources.ApplyResources(this.searchLookUpEdit1View, "searchLookUpEdit1View");
		this.searchLookUpEdit1View.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
		this.searchLookUpEdit1View.Name = "searchLookUpEdit1View";
		this.searchLookUpEdit1View.OptionsSelection.EnableAppearanceFocusedCell = false;
		this.searchLookUpEdit1View.OptionsView.ShowGroupPanel = false;
		// 
		// lueTheme
		// 
		resources.ApplyResources(this.lueTheme, "lueTheme");
		this.lueTheme.Name = "lueTheme";
		this.lueTheme.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("lueTheme.Properties.Buttons"))});
		this.lueTheme.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
			new DevExpress.XtraEditors.Controls.LookUpColumnInfo(resources.GetString("lueTheme.Properties.Columns"), resources.GetString("lueTheme.Properties.Columns1"), ((int)(resources.GetObject("lueTheme.Properties.Columns2"))), ((DevExpress.Utils.FormatType)(resources.GetObject("lueTheme.Properties.Columns3"))), resources.GetString("lueTheme.Properties.Columns4"), ((bool)(resources.GetObject("lueTheme.Properties.Columns5"))), ((DevExpress.Utils.HorzAlignment)(resources.GetObject("lueTheme.Properties.Columns6"))), ((DevExpress.Data.ColumnSortOrder)(resources.GetObject("lueTheme.Properties.Columns7"))), ((DevExpress.Utils.DefaultBoolean)(resources.GetObject("lueTheme.Properties.Columns8"))))});
		this.lueTheme.Properties.NullText = resources.GetString("lueTheme.Properties.NullText");
		this.lueTheme.Properties.PopupSizeable = false;
		this.lueTheme.StyleController = this.layoutControl;
		// 
		// Root
		// 
		resources.ApplyResources(this.Root, "Root");
		this.Root.BackgroundImageOptions.ImageKey = resources.GetString("Root.BackgroundImageOptions.ImageKey");
		this.Root.CaptionImageOptions.ImageKey = resources.GetString("Root.CaptionImageOptions.ImageKey");
		this.Root.ContentImageOptions.ImageKey = resources.GetString("Root.ContentImageOptions.ImageKey");
		this.Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
		this.Root.GroupBordersVisible = false;
		this.Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
			this.tabbedControlGroup});
		this.Root.Name = "Root";
		this.Root.Size = new Size(510, 544);
		this.Root.TextVisible = false;
		// 
		// tabbedControlGroup
		// 
		resources.ApplyResources(this.tabbedControlGroup, "tabbedControlGroup");
		this.tabbedControlGroup.Location = new Point(0, 0);
		this.tabbedControlGroup.Name = "tabbedControlGroup";
		this.tabbedControlGroup.SelectedTabPage = this.lcgGeneral;
		this.tabbedControlGroup.Size = new Size(490, 524);
		this.tabbedControlGroup.TabPages.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
			this.lcgGeneral,
			this.lcgEnvironment,
			this.lcgErrorHandling});
		// 
		// lcgGeneral
		// 
		resources.ApplyResources(this.lcgGeneral, "lcgGeneral");
		this.lcgGeneral.BackgroundImageOptions.ImageKey = resources.GetString("lcgGeneral.BackgroundImageOptions.ImageKey");
		this.lcgGeneral.CaptionImageOptions.ImageKey = resources.GetString("lcgGeneral.CaptionImageOptions.ImageKey");
		this.lcgGeneral.ContentImageOptions.ImageKey = resources.GetString("lcgGeneral.ContentImageOptions.ImageKey");
		this.lcgGeneral.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
			this.lciStartupGrid,
			this.lciCloseAction});
		this.lcgGeneral.Location = new Point(0, 0);
		this.lcgGeneral.Name = "lcgGeneral";
		this.lcgGeneral.Size = new Size(466, 477);
		// 
		// lciStartupGrid
		// 
		resources.ApplyResources(this.lciStartupGrid, "lciStartupGrid");
		this.lciStartupGrid.Control = this.lueStartupGrid;
		this.lciStartupGrid.ImageOptions.ImageKey = resources.GetString("lciStartupGrid.ImageOptions.ImageKey");
		this.lciStartupGrid.Location = new Point(0, 0);
		this.lciStartupGrid.Name = "lciStartupGrid";
		this.lciStartupGrid.Size = new Size(466, 40);
		this.lciStartupGrid.TextLocation = DevExpress.Utils.Locations.Left;
		this.lciStartupGrid.TextSize = new Size(167, 13);
		// 
		// lciCloseAction
		// 
		resources.ApplyResources(this.lciCloseAction, "lciCloseAction");
		this.lciCloseAction.Control = this.ecbCloseAction;
		this.lciCloseAction.ImageOptions.ImageKey = resources.GetString("lciCloseAction.ImageOptions.ImageKey");
		this.lciCloseAction.Location = new Point(0, 40);
		this.lciCloseAction.Name = "lciCloseAction";
		this.lciCloseAction.Size = new Size(466, 437);
		this.lciCloseAction.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 20, 0);
		this.lciCloseAction.TextLocation = DevExpress.Utils.Locations.Left;
		this.lciCloseAction.TextSize = new Size(167, 13);
		// 
		// lcgEnvironment
		// 
		resources.ApplyResources(this.lcgEnvironment, "lcgEnvironment");
		this.lcgEnvironment.BackgroundImageOptions.ImageKey = resources.GetString("lcgEnvironment.BackgroundImageOptions.ImageKey");
		this.lcgEnvironment.CaptionImageOptions.ImageKey = resources.GetString("lcgEnvironment.CaptionImageOptions.ImageKey");
		this.lcgEnvironment.ContentImageOptions.ImageKey = resources.GetString("lcgEnvironment.ContentImageOptions.ImageKey");
		this.lcgEnvironment.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
			this.lciTheme,
			this.layoutControlItem1,
			this.layoutControlItem2});
		this.lcgEnvironment.Location = new Point(0, 0);
		this.lcgEnvironment.Name = "lcgEnvironment";
		this.lcgEnvironment.Size = new Size(466, 477);
		// 
		// lciTheme
		// 
		resources.ApplyResources(this.lciTheme, "lciTheme");
		this.lciTheme.Control = this.lueTheme;
		this.lciTheme.ImageOptions.ImageKey = resources.GetString("lciTheme.ImageOptions.ImageKey");
		this.lciTheme.Location = new Point(0, 0);
		this.lciTheme.Name = "lciTheme";
		this.lciTheme.Size = new Size(466, 40);
		this.lciTheme.TextLocation = DevExpress.Utils.Locations.Left;
		this.lciTheme.TextSize = new Size(167, 13);
		// 
		// layoutControlItem1
		// 
		resources.ApplyResources(this.layoutControlItem1, "layoutControlItem1");
		this.layoutControlItem1.Control = this.slueFont;
		this.layoutControlItem1.ImageOptions.ImageKey = resources.GetString("layoutControlItem1.ImageOptions.ImageKey");
		this.layoutControlItem1.Location = new Point(0, 40);
		this.layoutControlItem1.Name = "layoutControlItem1";
		this.layoutControlItem1.Size = new Size(295, 437);
		this.layoutControlItem1.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 20, 0);
		this.layoutControlItem1.TextLocation = DevExpress.Utils.Locations.Left;
		this.layoutControlItem1.TextSize = new Size(167, 13);
		// 
		// layoutControlItem2
		// 
		resources.ApplyResources(this.layoutControlItem2, "layoutControlItem2");
		this.layoutControlItem2.Control = this.seFontSize;
		this.layoutControlItem2.ImageOptions.ImageKey = resources.GetString("layoutControlItem2.ImageOptions.ImageKey");
		this.layoutControlItem2.Location = new Point(295, 40);
		this.layoutControlItem2.Name = "layoutControlItem2";
		this.layoutControlItem2.Size = new Size(171, 437);
		this.layoutControlItem2.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 20, 0);
		this.layoutControlItem2.TextLocation = DevExpress.Utils.Locations.Left;
		this.layoutControlItem2.TextSize = new Size(167, 13);
		// 
		// lcgErrorHandling
		// 
		resources.ApplyResources(this.lcgErrorHandling, "lcgErrorHandling");
		this.lcgErrorHandling.BackgroundImageOptions.ImageKey = resources.GetString("lcgErrorHandling.BackgroundImageOptions.ImageKey");
		this.lcgErrorHandling.CaptionImageOptions.ImageKey = resources.GetString("lcgErrorHandling.CaptionImageOptions.ImageKey");
		this.lcgErrorHandling.ContentImageOptions.ImageKey = resources.GetString("lcgErrorHandling.ContentImageOptions.ImageKey");
		this.lcgErrorHandling.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
			this.layoutControlItem3});
		this.lcgErrorHandling.Location = new Point(0, 0);
		this.lcgErrorHandling.Name = "lcgErrorHandling";
		this.lcgErrorHandling.Size = new Size(466, 477);
		this.lcgErrorHandling.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
		// 
		// layoutControlItem3
		// 
		resources.ApplyResources(this.layoutControlItem3, "layoutControlItem3");
		this.layoutControlItem3.Control = this.checkedListBox1;
		this.layoutControlItem3.ImageOptions.ImageKey = resources.GetString("layoutControlItem3.ImageOptions.ImageKey");
		this.layoutControlItem3.Location = new Point(0, 0);
		this.layoutControlItem3.Name = "layoutControlItem3";
		this.layoutControlItem3.Size = new Size(466, 477);
		this.layoutControlItem3.TextLocation = DevExpress.Utils.Locations.Left;
		this.layoutControlItem3.TextSize = new Size(167, 13);
		// 
		// xucUserSettings
		// 
		resources.ApplyResources(this, "$this");
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.Controls.Add(this.layoutControl);
		this.Name = "xucUserSettings";
		((System.ComponentModel.ISupportInitialize)(this.layoutControl)).EndInit();
		this.layoutControl.ResumeLayout(false);
		((System.ComponentModel.ISupportInitialize)(this.ecbCloseAction.Properties)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.lueStartupGrid.Properties)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.advancedSearchLookupEdit1View)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.seFontSize.Properties)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.slueFont.Properties)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.searchLookUpEdit1View)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.lueTheme.Properties)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.Root)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.tabbedControlGroup)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.lcgGeneral)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.lciStartupGrid)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.lciCloseAction)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.lcgEnvironment)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.lciTheme)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.lcgErrorHandling)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.layoutControlItem3)).EndInit();
		this.ResumeLayout(false);
	}
}
