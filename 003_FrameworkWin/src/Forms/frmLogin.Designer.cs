namespace Framework.Win.Forms
{
	partial class frmLogin
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmLogin));
			DevExpress.XtraEditors.Controls.EditorButtonImageOptions editorButtonImageOptions3 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
			DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
			DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject2 = new DevExpress.Utils.SerializableAppearanceObject();
			DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject3 = new DevExpress.Utils.SerializableAppearanceObject();
			DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject4 = new DevExpress.Utils.SerializableAppearanceObject();
			DevExpress.XtraEditors.Controls.EditorButtonImageOptions editorButtonImageOptions4 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
			DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject5 = new DevExpress.Utils.SerializableAppearanceObject();
			DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject6 = new DevExpress.Utils.SerializableAppearanceObject();
			DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject7 = new DevExpress.Utils.SerializableAppearanceObject();
			DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject8 = new DevExpress.Utils.SerializableAppearanceObject();
			this.ribbon = new DevExpress.XtraBars.Ribbon.RibbonControl();
			this.beiProgressBar = new DevExpress.XtraBars.BarEditItem();
			this.repositoryItemMarqueeProgressBar1 = new DevExpress.XtraEditors.Repository.RepositoryItemMarqueeProgressBar();
			this.bsiMessage = new DevExpress.XtraBars.BarStaticItem();
			this.ribbonStatusBar = new DevExpress.XtraBars.Ribbon.RibbonStatusBar();
			this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
			this.ceSafeMode = new DevExpress.XtraEditors.CheckEdit();
			this.lcCopyright = new DevExpress.XtraEditors.LabelControl();
			this.lcVersion = new DevExpress.XtraEditors.LabelControl();
			this.hlcResetPassword = new DevExpress.XtraEditors.HyperlinkLabelControl();
			this.lueDataSource = new DevExpress.XtraEditors.LookUpEdit();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.sbConnect = new DevExpress.XtraEditors.SimpleButton();
			this.teLoginPassword = new DevExpress.XtraEditors.TextEdit();
			this.teLoginUser = new DevExpress.XtraEditors.TextEdit();
			this.Root = new DevExpress.XtraLayout.LayoutControlGroup();
			this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
			this.lcgLogin = new DevExpress.XtraLayout.LayoutControlGroup();
			this.lciLoginUser = new DevExpress.XtraLayout.LayoutControlItem();
			this.lciLoginPassword = new DevExpress.XtraLayout.LayoutControlItem();
			this.lciConnect = new DevExpress.XtraLayout.LayoutControlItem();
			this.lciDataSource = new DevExpress.XtraLayout.LayoutControlItem();
			this.lciResetPassword = new DevExpress.XtraLayout.LayoutControlItem();
			this.lciSafeMode = new DevExpress.XtraLayout.LayoutControlItem();
			this.lciVersion = new DevExpress.XtraLayout.LayoutControlItem();
			this.lciCopyright = new DevExpress.XtraLayout.LayoutControlItem();
			((System.ComponentModel.ISupportInitialize)(this.ribbon)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemMarqueeProgressBar1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
			this.layoutControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ceSafeMode.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lueDataSource.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.teLoginPassword.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.teLoginUser.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Root)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lcgLogin)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lciLoginUser)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lciLoginPassword)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lciConnect)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lciDataSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lciResetPassword)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lciSafeMode)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lciVersion)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lciCopyright)).BeginInit();
			this.SuspendLayout();
			// 
			// ribbon
			// 
			resources.ApplyResources(this.ribbon, "ribbon");
			this.ribbon.ExpandCollapseItem.Id = 0;
			this.ribbon.ExpandCollapseItem.ImageOptions.ImageIndex = ((int)(resources.GetObject("ribbon.ExpandCollapseItem.ImageOptions.ImageIndex")));
			this.ribbon.ExpandCollapseItem.ImageOptions.ImageKey = resources.GetString("ribbon.ExpandCollapseItem.ImageOptions.ImageKey");
			this.ribbon.ExpandCollapseItem.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("ribbon.ExpandCollapseItem.ImageOptions.LargeImageIndex")));
			this.ribbon.ExpandCollapseItem.ImageOptions.LargeImageKey = resources.GetString("ribbon.ExpandCollapseItem.ImageOptions.LargeImageKey");
			this.ribbon.ExpandCollapseItem.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("ribbon.ExpandCollapseItem.ImageOptions.SvgImage")));
			this.ribbon.ExpandCollapseItem.SearchTags = resources.GetString("ribbon.ExpandCollapseItem.SearchTags");
			this.ribbon.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
			this.ribbon.ExpandCollapseItem,
			this.beiProgressBar,
			this.bsiMessage});
			this.ribbon.MaxItemId = 7;
			this.ribbon.Name = "ribbon";
			this.ribbon.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
			this.repositoryItemMarqueeProgressBar1});
			this.ribbon.ShowApplicationButton = DevExpress.Utils.DefaultBoolean.False;
			this.ribbon.ShowPageHeadersMode = DevExpress.XtraBars.Ribbon.ShowPageHeadersMode.Hide;
			this.ribbon.StatusBar = this.ribbonStatusBar;
			this.ribbon.ToolbarLocation = DevExpress.XtraBars.Ribbon.RibbonQuickAccessToolbarLocation.Hidden;
			// 
			// beiProgressBar
			// 
			resources.ApplyResources(this.beiProgressBar, "beiProgressBar");
			this.beiProgressBar.AutoFillWidthInMenu = DevExpress.Utils.DefaultBoolean.True;
			this.beiProgressBar.Edit = this.repositoryItemMarqueeProgressBar1;
			this.beiProgressBar.Id = 4;
			this.beiProgressBar.ImageOptions.ImageIndex = ((int)(resources.GetObject("beiProgressBar.ImageOptions.ImageIndex")));
			this.beiProgressBar.ImageOptions.ImageKey = resources.GetString("beiProgressBar.ImageOptions.ImageKey");
			this.beiProgressBar.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("beiProgressBar.ImageOptions.LargeImageIndex")));
			this.beiProgressBar.ImageOptions.LargeImageKey = resources.GetString("beiProgressBar.ImageOptions.LargeImageKey");
			this.beiProgressBar.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("beiProgressBar.ImageOptions.SvgImage")));
			this.beiProgressBar.Name = "beiProgressBar";
			this.beiProgressBar.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
			// 
			// repositoryItemMarqueeProgressBar1
			// 
			resources.ApplyResources(this.repositoryItemMarqueeProgressBar1, "repositoryItemMarqueeProgressBar1");
			this.repositoryItemMarqueeProgressBar1.Name = "repositoryItemMarqueeProgressBar1";
			this.repositoryItemMarqueeProgressBar1.ProgressViewStyle = DevExpress.XtraEditors.Controls.ProgressViewStyle.Broken;
			this.repositoryItemMarqueeProgressBar1.ShowTitle = true;
			// 
			// bsiMessage
			// 
			resources.ApplyResources(this.bsiMessage, "bsiMessage");
			this.bsiMessage.Id = 5;
			this.bsiMessage.ImageOptions.ImageIndex = ((int)(resources.GetObject("bsiMessage.ImageOptions.ImageIndex")));
			this.bsiMessage.ImageOptions.ImageKey = resources.GetString("bsiMessage.ImageOptions.ImageKey");
			this.bsiMessage.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("bsiMessage.ImageOptions.LargeImageIndex")));
			this.bsiMessage.ImageOptions.LargeImageKey = resources.GetString("bsiMessage.ImageOptions.LargeImageKey");
			this.bsiMessage.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("bsiMessage.ImageOptions.SvgImage")));
			this.bsiMessage.Name = "bsiMessage";
			this.bsiMessage.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
			// 
			// ribbonStatusBar
			// 
			resources.ApplyResources(this.ribbonStatusBar, "ribbonStatusBar");
			this.ribbonStatusBar.ItemLinks.Add(this.bsiMessage);
			this.ribbonStatusBar.ItemLinks.Add(this.beiProgressBar);
			this.ribbonStatusBar.Name = "ribbonStatusBar";
			this.ribbonStatusBar.Ribbon = this.ribbon;
			// 
			// layoutControl1
			// 
			resources.ApplyResources(this.layoutControl1, "layoutControl1");
			this.layoutControl1.Controls.Add(this.ceSafeMode);
			this.layoutControl1.Controls.Add(this.lcCopyright);
			this.layoutControl1.Controls.Add(this.lcVersion);
			this.layoutControl1.Controls.Add(this.hlcResetPassword);
			this.layoutControl1.Controls.Add(this.lueDataSource);
			this.layoutControl1.Controls.Add(this.pictureBox1);
			this.layoutControl1.Controls.Add(this.sbConnect);
			this.layoutControl1.Controls.Add(this.teLoginPassword);
			this.layoutControl1.Controls.Add(this.teLoginUser);
			this.layoutControl1.Name = "layoutControl1";
			this.layoutControl1.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(838, 289, 650, 400);
			this.layoutControl1.Root = this.Root;
			// 
			// ceSafeMode
			// 
			resources.ApplyResources(this.ceSafeMode, "ceSafeMode");
			this.ceSafeMode.MenuManager = this.ribbon;
			this.ceSafeMode.Name = "ceSafeMode";
			this.ceSafeMode.Properties.Caption = resources.GetString("ceSafeMode.Properties.Caption");
			this.ceSafeMode.Properties.DisplayValueChecked = resources.GetString("ceSafeMode.Properties.DisplayValueChecked");
			this.ceSafeMode.Properties.DisplayValueGrayed = resources.GetString("ceSafeMode.Properties.DisplayValueGrayed");
			this.ceSafeMode.Properties.DisplayValueUnchecked = resources.GetString("ceSafeMode.Properties.DisplayValueUnchecked");
			this.ceSafeMode.Properties.GlyphVerticalAlignment = ((DevExpress.Utils.VertAlignment)(resources.GetObject("ceSafeMode.Properties.GlyphVerticalAlignment")));
			this.ceSafeMode.StyleController = this.layoutControl1;
			// 
			// lcCopyright
			// 
			resources.ApplyResources(this.lcCopyright, "lcCopyright");
			this.lcCopyright.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("lcCopyright.Appearance.Font")));
			this.lcCopyright.Appearance.Options.UseFont = true;
			this.lcCopyright.Name = "lcCopyright";
			this.lcCopyright.StyleController = this.layoutControl1;
			// 
			// lcVersion
			// 
			resources.ApplyResources(this.lcVersion, "lcVersion");
			this.lcVersion.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("lcVersion.Appearance.Font")));
			this.lcVersion.Appearance.Options.UseFont = true;
			this.lcVersion.Name = "lcVersion";
			this.lcVersion.StyleController = this.layoutControl1;
			// 
			// hlcResetPassword
			// 
			resources.ApplyResources(this.hlcResetPassword, "hlcResetPassword");
			this.hlcResetPassword.Name = "hlcResetPassword";
			this.hlcResetPassword.StyleController = this.layoutControl1;
			this.hlcResetPassword.HyperlinkClick += new DevExpress.Utils.HyperlinkClickEventHandler(this.hlcResetPassword_HyperlinkClick);
			// 
			// lueDataSource
			// 
			resources.ApplyResources(this.lueDataSource, "lueDataSource");
			this.lueDataSource.MenuManager = this.ribbon;
			this.lueDataSource.Name = "lueDataSource";
			resources.ApplyResources(editorButtonImageOptions3, "editorButtonImageOptions3");
			editorButtonImageOptions3.SvgImageSize = new System.Drawing.Size(16, 16);
			resources.ApplyResources(editorButtonImageOptions4, "editorButtonImageOptions4");
			editorButtonImageOptions4.SvgImageSize = new System.Drawing.Size(16, 16);
			this.lueDataSource.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("lueDataSource.Properties.Buttons")))),
			new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("lueDataSource.Properties.Buttons1"))), resources.GetString("lueDataSource.Properties.Buttons2"), ((int)(resources.GetObject("lueDataSource.Properties.Buttons3"))), ((bool)(resources.GetObject("lueDataSource.Properties.Buttons4"))), ((bool)(resources.GetObject("lueDataSource.Properties.Buttons5"))), ((bool)(resources.GetObject("lueDataSource.Properties.Buttons6"))), editorButtonImageOptions3, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, serializableAppearanceObject2, serializableAppearanceObject3, serializableAppearanceObject4, resources.GetString("lueDataSource.Properties.Buttons7"), resources.GetString("lueDataSource.Properties.Buttons8"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("lueDataSource.Properties.Buttons9"))), ((DevExpress.Utils.ToolTipAnchor)(resources.GetObject("lueDataSource.Properties.Buttons10")))),
			new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("lueDataSource.Properties.Buttons11"))), resources.GetString("lueDataSource.Properties.Buttons12"), ((int)(resources.GetObject("lueDataSource.Properties.Buttons13"))), ((bool)(resources.GetObject("lueDataSource.Properties.Buttons14"))), ((bool)(resources.GetObject("lueDataSource.Properties.Buttons15"))), ((bool)(resources.GetObject("lueDataSource.Properties.Buttons16"))), editorButtonImageOptions4, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject5, serializableAppearanceObject6, serializableAppearanceObject7, serializableAppearanceObject8, resources.GetString("lueDataSource.Properties.Buttons17"), resources.GetString("lueDataSource.Properties.Buttons18"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("lueDataSource.Properties.Buttons19"))), ((DevExpress.Utils.ToolTipAnchor)(resources.GetObject("lueDataSource.Properties.Buttons20"))))});
			this.lueDataSource.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
			new DevExpress.XtraEditors.Controls.LookUpColumnInfo(resources.GetString("lueDataSource.Properties.Columns"), resources.GetString("lueDataSource.Properties.Columns1"))});
			this.lueDataSource.Properties.NullText = resources.GetString("lueDataSource.Properties.NullText");
			this.lueDataSource.Properties.ShowHeader = false;
			this.lueDataSource.Properties.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.lueDataSource_Properties_ButtonClick);
			this.lueDataSource.StyleController = this.layoutControl1;
			// 
			// pictureBox1
			// 
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			// 
			// sbConnect
			// 
			resources.ApplyResources(this.sbConnect, "sbConnect");
			this.sbConnect.AutoWidthInLayoutControl = true;
			this.sbConnect.ImageOptions.ImageKey = resources.GetString("sbConnect.ImageOptions.ImageKey");
			this.sbConnect.Name = "sbConnect";
			this.sbConnect.StyleController = this.layoutControl1;
			this.sbConnect.Click += new System.EventHandler(this.sbConnect_Click);
			// 
			// teLoginPassword
			// 
			resources.ApplyResources(this.teLoginPassword, "teLoginPassword");
			this.teLoginPassword.MenuManager = this.ribbon;
			this.teLoginPassword.Name = "teLoginPassword";
			this.teLoginPassword.Properties.UseSystemPasswordChar = true;
			this.teLoginPassword.StyleController = this.layoutControl1;
			// 
			// teLoginUser
			// 
			resources.ApplyResources(this.teLoginUser, "teLoginUser");
			this.teLoginUser.MenuManager = this.ribbon;
			this.teLoginUser.Name = "teLoginUser";
			this.teLoginUser.StyleController = this.layoutControl1;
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
			this.layoutControlItem1,
			this.lcgLogin,
			this.lciVersion,
			this.lciCopyright});
			this.Root.Name = "Root";
			this.Root.Size = new System.Drawing.Size(420, 403);
			this.Root.TextVisible = false;
			// 
			// layoutControlItem1
			// 
			resources.ApplyResources(this.layoutControlItem1, "layoutControlItem1");
			this.layoutControlItem1.Control = this.pictureBox1;
			this.layoutControlItem1.ImageOptions.ImageKey = resources.GetString("layoutControlItem1.ImageOptions.ImageKey");
			this.layoutControlItem1.Location = new System.Drawing.Point(0, 0);
			this.layoutControlItem1.MaxSize = new System.Drawing.Size(0, 104);
			this.layoutControlItem1.MinSize = new System.Drawing.Size(104, 104);
			this.layoutControlItem1.Name = "layoutControlItem1";
			this.layoutControlItem1.Size = new System.Drawing.Size(400, 104);
			this.layoutControlItem1.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
			this.layoutControlItem1.TextVisible = false;
			// 
			// lcgLogin
			// 
			resources.ApplyResources(this.lcgLogin, "lcgLogin");
			this.lcgLogin.BackgroundImageOptions.ImageKey = resources.GetString("lcgLogin.BackgroundImageOptions.ImageKey");
			this.lcgLogin.CaptionImageOptions.ImageKey = resources.GetString("lcgLogin.CaptionImageOptions.ImageKey");
			this.lcgLogin.ContentImageOptions.ImageKey = resources.GetString("lcgLogin.ContentImageOptions.ImageKey");
			this.lcgLogin.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
			this.lciLoginUser,
			this.lciLoginPassword,
			this.lciConnect,
			this.lciDataSource,
			this.lciResetPassword,
			this.lciSafeMode});
			this.lcgLogin.Location = new System.Drawing.Point(0, 134);
			this.lcgLogin.Name = "lcgLogin";
			this.lcgLogin.Size = new System.Drawing.Size(400, 249);
			this.lcgLogin.Spacing = new DevExpress.XtraLayout.Utils.Padding(2, 2, 20, 2);
			// 
			// lciLoginUser
			// 
			resources.ApplyResources(this.lciLoginUser, "lciLoginUser");
			this.lciLoginUser.Control = this.teLoginUser;
			this.lciLoginUser.ImageOptions.ImageKey = resources.GetString("lciLoginUser.ImageOptions.ImageKey");
			this.lciLoginUser.Location = new System.Drawing.Point(0, 28);
			this.lciLoginUser.Name = "lciLoginUser";
			this.lciLoginUser.Size = new System.Drawing.Size(376, 24);
			this.lciLoginUser.TextSize = new System.Drawing.Size(71, 13);
			// 
			// lciLoginPassword
			// 
			resources.ApplyResources(this.lciLoginPassword, "lciLoginPassword");
			this.lciLoginPassword.Control = this.teLoginPassword;
			this.lciLoginPassword.ImageOptions.ImageKey = resources.GetString("lciLoginPassword.ImageOptions.ImageKey");
			this.lciLoginPassword.Location = new System.Drawing.Point(0, 52);
			this.lciLoginPassword.Name = "lciLoginPassword";
			this.lciLoginPassword.Size = new System.Drawing.Size(376, 24);
			this.lciLoginPassword.TextSize = new System.Drawing.Size(71, 13);
			// 
			// lciConnect
			// 
			resources.ApplyResources(this.lciConnect, "lciConnect");
			this.lciConnect.ContentHorzAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.lciConnect.ContentVertAlignment = DevExpress.Utils.VertAlignment.Bottom;
			this.lciConnect.Control = this.sbConnect;
			this.lciConnect.ImageOptions.ImageKey = resources.GetString("lciConnect.ImageOptions.ImageKey");
			this.lciConnect.Location = new System.Drawing.Point(0, 100);
			this.lciConnect.Name = "lciConnect";
			this.lciConnect.Size = new System.Drawing.Size(376, 86);
			this.lciConnect.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 20, 0);
			this.lciConnect.TextVisible = false;
			// 
			// lciDataSource
			// 
			resources.ApplyResources(this.lciDataSource, "lciDataSource");
			this.lciDataSource.Control = this.lueDataSource;
			this.lciDataSource.ImageOptions.ImageKey = resources.GetString("lciDataSource.ImageOptions.ImageKey");
			this.lciDataSource.Location = new System.Drawing.Point(0, 0);
			this.lciDataSource.Name = "lciDataSource";
			this.lciDataSource.Size = new System.Drawing.Size(376, 28);
			this.lciDataSource.TextSize = new System.Drawing.Size(71, 13);
			// 
			// lciResetPassword
			// 
			resources.ApplyResources(this.lciResetPassword, "lciResetPassword");
			this.lciResetPassword.ContentHorzAlignment = DevExpress.Utils.HorzAlignment.Far;
			this.lciResetPassword.Control = this.hlcResetPassword;
			this.lciResetPassword.ImageOptions.ImageKey = resources.GetString("lciResetPassword.ImageOptions.ImageKey");
			this.lciResetPassword.Location = new System.Drawing.Point(273, 76);
			this.lciResetPassword.Name = "lciResetPassword";
			this.lciResetPassword.Size = new System.Drawing.Size(103, 24);
			this.lciResetPassword.TextVisible = false;
			// 
			// lciSafeMode
			// 
			resources.ApplyResources(this.lciSafeMode, "lciSafeMode");
			this.lciSafeMode.Control = this.ceSafeMode;
			this.lciSafeMode.ImageOptions.ImageKey = resources.GetString("lciSafeMode.ImageOptions.ImageKey");
			this.lciSafeMode.Location = new System.Drawing.Point(0, 76);
			this.lciSafeMode.Name = "lciSafeMode";
			this.lciSafeMode.Size = new System.Drawing.Size(273, 24);
			this.lciSafeMode.TextSize = new System.Drawing.Size(71, 13);
			// 
			// lciVersion
			// 
			resources.ApplyResources(this.lciVersion, "lciVersion");
			this.lciVersion.ContentHorzAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.lciVersion.Control = this.lcVersion;
			this.lciVersion.ImageOptions.ImageKey = resources.GetString("lciVersion.ImageOptions.ImageKey");
			this.lciVersion.Location = new System.Drawing.Point(0, 104);
			this.lciVersion.Name = "lciVersion";
			this.lciVersion.Size = new System.Drawing.Size(400, 15);
			this.lciVersion.TextVisible = false;
			// 
			// lciCopyright
			// 
			resources.ApplyResources(this.lciCopyright, "lciCopyright");
			this.lciCopyright.ContentHorzAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.lciCopyright.Control = this.lcCopyright;
			this.lciCopyright.ImageOptions.ImageKey = resources.GetString("lciCopyright.ImageOptions.ImageKey");
			this.lciCopyright.Location = new System.Drawing.Point(0, 119);
			this.lciCopyright.Name = "lciCopyright";
			this.lciCopyright.Size = new System.Drawing.Size(400, 15);
			this.lciCopyright.TextVisible = false;
			// 
			// frmLogin
			// 
			this.AcceptButton = this.sbConnect;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.layoutControl1);
			this.Controls.Add(this.ribbonStatusBar);
			this.Controls.Add(this.ribbon);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("frmLogin.IconOptions.Icon")));
			this.Name = "frmLogin";
			this.Ribbon = this.ribbon;
			this.StatusBar = this.ribbonStatusBar;
			((System.ComponentModel.ISupportInitialize)(this.ribbon)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemMarqueeProgressBar1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
			this.layoutControl1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ceSafeMode.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lueDataSource.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.teLoginPassword.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.teLoginUser.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Root)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lcgLogin)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lciLoginUser)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lciLoginPassword)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lciConnect)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lciDataSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lciResetPassword)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lciSafeMode)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lciVersion)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lciCopyright)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private DevExpress.XtraBars.Ribbon.RibbonControl ribbon;
		private DevExpress.XtraBars.Ribbon.RibbonStatusBar ribbonStatusBar;
		private DevExpress.XtraLayout.LayoutControl layoutControl1;
		private DevExpress.XtraLayout.LayoutControlGroup Root;
		private DevExpress.XtraEditors.TextEdit teLoginPassword;
		private DevExpress.XtraEditors.TextEdit teLoginUser;
		private DevExpress.XtraBars.BarEditItem beiProgressBar;
		private DevExpress.XtraEditors.Repository.RepositoryItemMarqueeProgressBar repositoryItemMarqueeProgressBar1;
		private DevExpress.XtraBars.BarStaticItem bsiMessage;
		private DevExpress.XtraEditors.SimpleButton sbConnect;
		private System.Windows.Forms.PictureBox pictureBox1;
		private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
		private DevExpress.XtraEditors.LookUpEdit lueDataSource;
		private DevExpress.XtraLayout.LayoutControlGroup lcgLogin;
		private DevExpress.XtraLayout.LayoutControlItem lciLoginUser;
		private DevExpress.XtraLayout.LayoutControlItem lciLoginPassword;
		private DevExpress.XtraLayout.LayoutControlItem lciConnect;
		private DevExpress.XtraLayout.LayoutControlItem lciDataSource;
		private DevExpress.XtraEditors.HyperlinkLabelControl hlcResetPassword;
		private DevExpress.XtraLayout.LayoutControlItem lciResetPassword;
		private DevExpress.XtraEditors.LabelControl lcVersion;
		private DevExpress.XtraLayout.LayoutControlItem lciVersion;
		private DevExpress.XtraEditors.LabelControl lcCopyright;
		private DevExpress.XtraLayout.LayoutControlItem lciCopyright;
		private DevExpress.XtraEditors.CheckEdit ceSafeMode;
		private DevExpress.XtraLayout.LayoutControlItem lciSafeMode;
	}
}
