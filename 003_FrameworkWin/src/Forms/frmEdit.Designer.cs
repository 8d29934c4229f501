namespace Framework.Win.Forms
{
    partial class frmEdit
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmEdit));
            this.documentManager = new DevExpress.XtraBars.Docking2010.DocumentManager(this.components);
            this.ribbonControl = new DevExpress.XtraBars.Ribbon.RibbonControl();
            this.bbiHistory = new DevExpress.XtraBars.BarButtonItem();
            this.bbiSave = new DevExpress.XtraBars.BarButtonItem();
            this.bsiHistory = new DevExpress.XtraBars.BarStaticItem();
            this.bbiSaveNew = new DevExpress.XtraBars.BarButtonItem();
            this.bbiAdvancedLayoutEdit = new DevExpress.XtraBars.BarButtonItem();
            this.bbiMain = new DevExpress.XtraBars.BarButtonItem();
            this.bbiAttachments = new DevExpress.XtraBars.BarButtonItem();
            this.bbiRecordInfo = new DevExpress.XtraBars.BarButtonItem();
            this.bbiAdvancedResetLayout = new DevExpress.XtraBars.BarButtonItem();
            this.rpEdit = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.rpgActions = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rpgData = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rpAdvanced = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.rpgAdvancedLayout = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonStatusBar = new DevExpress.XtraBars.Ribbon.RibbonStatusBar();
            this.tabbedView = new DevExpress.XtraBars.Docking2010.Views.Tabbed.TabbedView(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.documentManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabbedView)).BeginInit();
            this.SuspendLayout();
            // 
            // documentManager
            // 
            this.documentManager.ContainerControl = this;
            this.documentManager.MenuManager = this.ribbonControl;
            this.documentManager.View = this.tabbedView;
            this.documentManager.ViewCollection.AddRange(new DevExpress.XtraBars.Docking2010.Views.BaseView[] {
            this.tabbedView});
            // 
            // ribbonControl
            // 
            resources.ApplyResources(this.ribbonControl, "ribbonControl");
            this.ribbonControl.EmptyAreaImageOptions.ImagePadding = new System.Windows.Forms.Padding(50, 53, 50, 53);
            this.ribbonControl.ExpandCollapseItem.Id = 0;
            this.ribbonControl.ExpandCollapseItem.ImageOptions.ImageIndex = ((int)(resources.GetObject("ribbonControl.ExpandCollapseItem.ImageOptions.ImageIndex")));
            this.ribbonControl.ExpandCollapseItem.ImageOptions.ImageKey = resources.GetString("ribbonControl.ExpandCollapseItem.ImageOptions.ImageKey");
            this.ribbonControl.ExpandCollapseItem.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("ribbonControl.ExpandCollapseItem.ImageOptions.LargeImageIndex")));
            this.ribbonControl.ExpandCollapseItem.ImageOptions.LargeImageKey = resources.GetString("ribbonControl.ExpandCollapseItem.ImageOptions.LargeImageKey");
            this.ribbonControl.ExpandCollapseItem.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("ribbonControl.ExpandCollapseItem.ImageOptions.SvgImage")));
            this.ribbonControl.ExpandCollapseItem.SearchTags = resources.GetString("ribbonControl.ExpandCollapseItem.SearchTags");
            this.ribbonControl.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.ribbonControl.ExpandCollapseItem,
            this.bbiHistory,
            this.bbiSave,
            this.bsiHistory,
            this.bbiSaveNew,
            this.bbiAdvancedLayoutEdit,
            this.bbiMain,
            this.bbiAttachments,
            this.bbiRecordInfo,
            this.bbiAdvancedResetLayout});
            this.ribbonControl.MaxItemId = 11;
            this.ribbonControl.Name = "ribbonControl";
            this.ribbonControl.OptionsMenuMinWidth = 550;
            this.ribbonControl.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.rpEdit,
            this.rpAdvanced});
            this.ribbonControl.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonControlStyle.Office2019;
            this.ribbonControl.ShowApplicationButton = DevExpress.Utils.DefaultBoolean.False;
            this.ribbonControl.ShowPageHeadersMode = DevExpress.XtraBars.Ribbon.ShowPageHeadersMode.ShowOnMultiplePages;
            this.ribbonControl.StatusBar = this.ribbonStatusBar;
            this.ribbonControl.ToolbarLocation = DevExpress.XtraBars.Ribbon.RibbonQuickAccessToolbarLocation.Hidden;
            // 
            // bbiHistory
            // 
            resources.ApplyResources(this.bbiHistory, "bbiHistory");
            this.bbiHistory.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.bbiHistory.Id = 2;
            this.bbiHistory.ImageOptions.ImageIndex = ((int)(resources.GetObject("bbiHistory.ImageOptions.ImageIndex")));
            this.bbiHistory.ImageOptions.ImageKey = resources.GetString("bbiHistory.ImageOptions.ImageKey");
            this.bbiHistory.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("bbiHistory.ImageOptions.LargeImageIndex")));
            this.bbiHistory.ImageOptions.LargeImageKey = resources.GetString("bbiHistory.ImageOptions.LargeImageKey");
            this.bbiHistory.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("bbiHistory.ImageOptions.SvgImage")));
            this.bbiHistory.Name = "bbiHistory";
            this.bbiHistory.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiHistory_ItemClick);
            // 
            // bbiSave
            // 
            resources.ApplyResources(this.bbiSave, "bbiSave");
            this.bbiSave.Id = 1;
            this.bbiSave.ImageOptions.ImageIndex = ((int)(resources.GetObject("bbiSave.ImageOptions.ImageIndex")));
            this.bbiSave.ImageOptions.ImageKey = resources.GetString("bbiSave.ImageOptions.ImageKey");
            this.bbiSave.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("bbiSave.ImageOptions.LargeImageIndex")));
            this.bbiSave.ImageOptions.LargeImageKey = resources.GetString("bbiSave.ImageOptions.LargeImageKey");
            this.bbiSave.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("bbiSave.ImageOptions.SvgImage")));
            this.bbiSave.Name = "bbiSave";
            this.bbiSave.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiSave_ItemClick);
            // 
            // bsiHistory
            // 
            resources.ApplyResources(this.bsiHistory, "bsiHistory");
            this.bsiHistory.Id = 3;
            this.bsiHistory.ImageOptions.ImageIndex = ((int)(resources.GetObject("bsiHistory.ImageOptions.ImageIndex")));
            this.bsiHistory.ImageOptions.ImageKey = resources.GetString("bsiHistory.ImageOptions.ImageKey");
            this.bsiHistory.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("bsiHistory.ImageOptions.LargeImageIndex")));
            this.bsiHistory.ImageOptions.LargeImageKey = resources.GetString("bsiHistory.ImageOptions.LargeImageKey");
            this.bsiHistory.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("bsiHistory.ImageOptions.SvgImage")));
            this.bsiHistory.Name = "bsiHistory";
            // 
            // bbiSaveNew
            // 
            resources.ApplyResources(this.bbiSaveNew, "bbiSaveNew");
            this.bbiSaveNew.Id = 4;
            this.bbiSaveNew.ImageOptions.ImageIndex = ((int)(resources.GetObject("bbiSaveNew.ImageOptions.ImageIndex")));
            this.bbiSaveNew.ImageOptions.ImageKey = resources.GetString("bbiSaveNew.ImageOptions.ImageKey");
            this.bbiSaveNew.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("bbiSaveNew.ImageOptions.LargeImageIndex")));
            this.bbiSaveNew.ImageOptions.LargeImageKey = resources.GetString("bbiSaveNew.ImageOptions.LargeImageKey");
            this.bbiSaveNew.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("bbiSaveNew.ImageOptions.SvgImage")));
            this.bbiSaveNew.Name = "bbiSaveNew";
            this.bbiSaveNew.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiSaveNew_ItemClick);
            // 
            // bbiAdvancedLayoutEdit
            // 
            resources.ApplyResources(this.bbiAdvancedLayoutEdit, "bbiAdvancedLayoutEdit");
            this.bbiAdvancedLayoutEdit.Id = 5;
            this.bbiAdvancedLayoutEdit.ImageOptions.ImageIndex = ((int)(resources.GetObject("bbiAdvancedLayoutEdit.ImageOptions.ImageIndex")));
            this.bbiAdvancedLayoutEdit.ImageOptions.ImageKey = resources.GetString("bbiAdvancedLayoutEdit.ImageOptions.ImageKey");
            this.bbiAdvancedLayoutEdit.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("bbiAdvancedLayoutEdit.ImageOptions.LargeImageIndex")));
            this.bbiAdvancedLayoutEdit.ImageOptions.LargeImageKey = resources.GetString("bbiAdvancedLayoutEdit.ImageOptions.LargeImageKey");
            this.bbiAdvancedLayoutEdit.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("bbiAdvancedLayoutEdit.ImageOptions.SvgImage")));
            this.bbiAdvancedLayoutEdit.Name = "bbiAdvancedLayoutEdit";
            this.bbiAdvancedLayoutEdit.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiAdvancedLayoutEdit_ItemClick);
            // 
            // bbiMain
            // 
            resources.ApplyResources(this.bbiMain, "bbiMain");
            this.bbiMain.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.bbiMain.Id = 7;
            this.bbiMain.ImageOptions.ImageIndex = ((int)(resources.GetObject("bbiMain.ImageOptions.ImageIndex")));
            this.bbiMain.ImageOptions.ImageKey = resources.GetString("bbiMain.ImageOptions.ImageKey");
            this.bbiMain.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("bbiMain.ImageOptions.LargeImageIndex")));
            this.bbiMain.ImageOptions.LargeImageKey = resources.GetString("bbiMain.ImageOptions.LargeImageKey");
            this.bbiMain.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("bbiMain.ImageOptions.SvgImage")));
            this.bbiMain.Name = "bbiMain";
            this.bbiMain.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiMain_ItemClick);
            // 
            // bbiAttachments
            // 
            resources.ApplyResources(this.bbiAttachments, "bbiAttachments");
            this.bbiAttachments.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.bbiAttachments.Id = 8;
            this.bbiAttachments.ImageOptions.ImageIndex = ((int)(resources.GetObject("bbiAttachments.ImageOptions.ImageIndex")));
            this.bbiAttachments.ImageOptions.ImageKey = resources.GetString("bbiAttachments.ImageOptions.ImageKey");
            this.bbiAttachments.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("bbiAttachments.ImageOptions.LargeImageIndex")));
            this.bbiAttachments.ImageOptions.LargeImageKey = resources.GetString("bbiAttachments.ImageOptions.LargeImageKey");
            this.bbiAttachments.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("bbiAttachments.ImageOptions.SvgImage")));
            this.bbiAttachments.Name = "bbiAttachments";
            this.bbiAttachments.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiAttachments_ItemClick);
            // 
            // bbiRecordInfo
            // 
            resources.ApplyResources(this.bbiRecordInfo, "bbiRecordInfo");
            this.bbiRecordInfo.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.bbiRecordInfo.Id = 9;
            this.bbiRecordInfo.ImageOptions.ImageIndex = ((int)(resources.GetObject("bbiRecordInfo.ImageOptions.ImageIndex")));
            this.bbiRecordInfo.ImageOptions.ImageKey = resources.GetString("bbiRecordInfo.ImageOptions.ImageKey");
            this.bbiRecordInfo.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("bbiRecordInfo.ImageOptions.LargeImageIndex")));
            this.bbiRecordInfo.ImageOptions.LargeImageKey = resources.GetString("bbiRecordInfo.ImageOptions.LargeImageKey");
            this.bbiRecordInfo.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("bbiRecordInfo.ImageOptions.SvgImage")));
            this.bbiRecordInfo.Name = "bbiRecordInfo";
            this.bbiRecordInfo.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiRecordInfo_ItemClick);
            // 
            // bbiAdvancedResetLayout
            // 
            resources.ApplyResources(this.bbiAdvancedResetLayout, "bbiAdvancedResetLayout");
            this.bbiAdvancedResetLayout.Id = 10;
            this.bbiAdvancedResetLayout.ImageOptions.ImageIndex = ((int)(resources.GetObject("bbiAdvancedResetLayout.ImageOptions.ImageIndex")));
            this.bbiAdvancedResetLayout.ImageOptions.ImageKey = resources.GetString("bbiAdvancedResetLayout.ImageOptions.ImageKey");
            this.bbiAdvancedResetLayout.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("bbiAdvancedResetLayout.ImageOptions.LargeImageIndex")));
            this.bbiAdvancedResetLayout.ImageOptions.LargeImageKey = resources.GetString("bbiAdvancedResetLayout.ImageOptions.LargeImageKey");
            this.bbiAdvancedResetLayout.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("bbiAdvancedResetLayout.ImageOptions.SvgImage")));
            this.bbiAdvancedResetLayout.Name = "bbiAdvancedResetLayout";
            this.bbiAdvancedResetLayout.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiAdvancedResetLayout_ItemClick);
            // 
            // rpEdit
            // 
            resources.ApplyResources(this.rpEdit, "rpEdit");
            this.rpEdit.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.rpgActions,
            this.rpgData});
            this.rpEdit.ImageOptions.ImageKey = resources.GetString("rpEdit.ImageOptions.ImageKey");
            this.rpEdit.Name = "rpEdit";
            // 
            // rpgActions
            // 
            resources.ApplyResources(this.rpgActions, "rpgActions");
            this.rpgActions.ImageOptions.ImageKey = resources.GetString("rpgActions.ImageOptions.ImageKey");
            this.rpgActions.ItemLinks.Add(this.bbiSave);
            this.rpgActions.ItemLinks.Add(this.bbiSaveNew);
            this.rpgActions.Name = "rpgActions";
            // 
            // rpgData
            // 
            resources.ApplyResources(this.rpgData, "rpgData");
            this.rpgData.ImageOptions.ImageKey = resources.GetString("rpgData.ImageOptions.ImageKey");
            this.rpgData.ItemLinks.Add(this.bbiMain);
            this.rpgData.ItemLinks.Add(this.bbiAttachments);
            this.rpgData.ItemLinks.Add(this.bbiRecordInfo);
            this.rpgData.ItemLinks.Add(this.bbiHistory);
            this.rpgData.Name = "rpgData";
            // 
            // rpAdvanced
            // 
            resources.ApplyResources(this.rpAdvanced, "rpAdvanced");
            this.rpAdvanced.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.rpgAdvancedLayout});
            this.rpAdvanced.ImageOptions.ImageKey = resources.GetString("rpAdvanced.ImageOptions.ImageKey");
            this.rpAdvanced.Name = "rpAdvanced";
            // 
            // rpgAdvancedLayout
            // 
            resources.ApplyResources(this.rpgAdvancedLayout, "rpgAdvancedLayout");
            this.rpgAdvancedLayout.ImageOptions.ImageKey = resources.GetString("rpgAdvancedLayout.ImageOptions.ImageKey");
            this.rpgAdvancedLayout.ItemLinks.Add(this.bbiAdvancedLayoutEdit);
            this.rpgAdvancedLayout.ItemLinks.Add(this.bbiAdvancedResetLayout);
            this.rpgAdvancedLayout.Name = "rpgAdvancedLayout";
            // 
            // ribbonStatusBar
            // 
            resources.ApplyResources(this.ribbonStatusBar, "ribbonStatusBar");
            this.ribbonStatusBar.ItemLinks.Add(this.bsiHistory);
            this.ribbonStatusBar.Name = "ribbonStatusBar";
            this.ribbonStatusBar.Ribbon = this.ribbonControl;
            // 
            // tabbedView
            // 
            this.tabbedView.DocumentGroupProperties.ShowTabHeader = false;
            // 
            // frmEdit
            // 
            resources.ApplyResources(this, "$this");
            this.Appearance.Options.UseFont = true;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ribbonStatusBar);
            this.Controls.Add(this.ribbonControl);
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("frmEdit.IconOptions.Icon")));
            this.Name = "frmEdit";
            this.Ribbon = this.ribbonControl;
            this.StatusBar = this.ribbonStatusBar;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmEdit_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.documentManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabbedView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private DevExpress.XtraBars.Docking2010.DocumentManager documentManager;
        private DevExpress.XtraBars.Docking2010.Views.Tabbed.TabbedView tabbedView;
        private DevExpress.XtraBars.Ribbon.RibbonControl ribbonControl;
        private DevExpress.XtraBars.Ribbon.RibbonPage rpEdit;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgActions;
        private DevExpress.XtraBars.BarButtonItem bbiSave;
        private DevExpress.XtraBars.Ribbon.RibbonStatusBar ribbonStatusBar;
        private DevExpress.XtraBars.BarButtonItem bbiHistory;
        private DevExpress.XtraBars.BarStaticItem bsiHistory;
        private DevExpress.XtraBars.BarButtonItem bbiSaveNew;
        private DevExpress.XtraBars.BarButtonItem bbiAdvancedLayoutEdit;
        private DevExpress.XtraBars.Ribbon.RibbonPage rpAdvanced;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgAdvancedLayout;
        private DevExpress.XtraBars.BarButtonItem bbiMain;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgData;
        private DevExpress.XtraBars.BarButtonItem bbiAttachments;
        private DevExpress.XtraBars.BarButtonItem bbiRecordInfo;
        private DevExpress.XtraBars.BarButtonItem bbiAdvancedResetLayout;
    }
}
