namespace Framework.Win.Controls.Dialog
{
    using System.Diagnostics.CodeAnalysis;
    using Framework.Attributes;
    using Framework.Win.Controls.Base;

	partial class xucChangeLog : BaseUserControl
	{
        private System.ComponentModel.IContainer components = null;

        private System.Type _type;
        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        private DevExpress.XtraLayout.LayoutControlGroup Root;
        private DevExpress.XtraGrid.GridControl gridControl;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewProperties;
        private int _recordId;
        
        #region Protected Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
        #endregion

        #region Private Methods
        [SuppressMessage("ReSharper", "StructuredMessageTemplateProblem")]
        [SuppressMessage("CodeSmell", "S1192:String literals should not be duplicated", Justification = "Автогенерируемый код билдера.")]
        [SuppressMessage("CodeSmell", "S125:Sections of code should not be commented out", Justification = "Автогенерируемый код билдера.")]
        [SuppressMessage("CodeSmell", "S2184:Math operands should be cast before assignment", Justification = "Автогенерируемый код билдера.")]
        [SuppressMessage("CodeSmell", "S101:Types should be named in PascalCase", Justification = "Автогенерируемый код билдера.")]
        [SuppressMessage("CodeSmell", "S107:Parameters should not be duplicated", Justification = "Автогенерируемый код билдера.")]
        [SuppressMessage("CodeSmell", "S103:Lines should not be too long", Justification = "Автогенерируемый код билдера.")]
        [SuppressMessage("CodeSmell", "S109:Magic numbers should not be used", Justification = "Автогенерируемый код билдера.")]
        [SuppressMessage("CodeSmell", "S1135:Track uses of \"TODO\" tags")]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Framework.Win.Controls.Dialog.xucChangeLog));
            DevExpress.XtraGrid.GridLevelNode gridLevelNode1 = new DevExpress.XtraGrid.GridLevelNode();
            this.gridViewProperties = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridControl = new DevExpress.XtraGrid.GridControl();
            this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            this.Root = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
            this.SuspendLayout();
            // 
            // gridViewProperties
            // 
            resources.ApplyResources(this.gridViewProperties, "gridViewProperties");
            this.gridViewProperties.GridControl = this.gridControl;
            this.gridViewProperties.Name = "gridViewProperties";
            // 
            // gridControl
            // 
            resources.ApplyResources(this.gridControl, "gridControl");
            // 
            // gridControl.EmbeddedNavigator
            // 
            this.gridControl.EmbeddedNavigator.AccessibleDescription = resources.GetString("gridControl.EmbeddedNavigator.AccessibleDescription");
            this.gridControl.EmbeddedNavigator.AccessibleName = resources.GetString("gridControl.EmbeddedNavigator.AccessibleName");
            this.gridControl.EmbeddedNavigator.AllowHtmlTextInToolTip = ((DevExpress.Utils.DefaultBoolean)(resources.GetObject("gridControl.EmbeddedNavigator.AllowHtmlTextInToolTip")));
            this.gridControl.EmbeddedNavigator.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("gridControl.EmbeddedNavigator.Anchor")));
            this.gridControl.EmbeddedNavigator.AutoSize = ((bool)(resources.GetObject("gridControl.EmbeddedNavigator.AutoSize")));
            this.gridControl.EmbeddedNavigator.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("gridControl.EmbeddedNavigator.BackgroundImage")));
            this.gridControl.EmbeddedNavigator.BackgroundImageLayout = ((System.Windows.Forms.ImageLayout)(resources.GetObject("gridControl.EmbeddedNavigator.BackgroundImageLayout")));
            this.gridControl.EmbeddedNavigator.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("gridControl.EmbeddedNavigator.ImeMode")));
            this.gridControl.EmbeddedNavigator.Margin = ((System.Windows.Forms.Padding)(resources.GetObject("gridControl.EmbeddedNavigator.Margin")));
            this.gridControl.EmbeddedNavigator.MaximumSize = ((System.Drawing.Size)(resources.GetObject("gridControl.EmbeddedNavigator.MaximumSize")));
            this.gridControl.EmbeddedNavigator.TextLocation = ((DevExpress.XtraEditors.NavigatorButtonsTextLocation)(resources.GetObject("gridControl.EmbeddedNavigator.TextLocation")));
            this.gridControl.EmbeddedNavigator.ToolTip = resources.GetString("gridControl.EmbeddedNavigator.ToolTip");
            this.gridControl.EmbeddedNavigator.ToolTipIconType = ((DevExpress.Utils.ToolTipIconType)(resources.GetObject("gridControl.EmbeddedNavigator.ToolTipIconType")));
            this.gridControl.EmbeddedNavigator.ToolTipTitle = resources.GetString("gridControl.EmbeddedNavigator.ToolTipTitle");
            gridLevelNode1.LevelTemplate = this.gridViewProperties;
            gridLevelNode1.RelationName = "Properties";
            this.gridControl.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
            gridLevelNode1});
            this.gridControl.MainView = this.gridView;
            this.gridControl.Name = "gridControl";
            this.gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView,
            this.gridViewProperties});
            // 
            // gridView
            // 
            resources.ApplyResources(this.gridView, "gridView");
            this.gridView.GridControl = this.gridControl;
            this.gridView.Name = "gridView";
            // 
            // layoutControl1
            // 
            resources.ApplyResources(this.layoutControl1, "layoutControl1");
            this.layoutControl1.Controls.Add(this.gridControl);
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(1214, 238, 650, 400);
            this.layoutControl1.Root = this.Root;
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
            this.layoutControlItem1});
            this.Root.Name = "Root";
            this.Root.Size = new System.Drawing.Size(1257, 557);
            this.Root.TextVisible = false;
            // 
            // layoutControlItem1
            // 
            resources.ApplyResources(this.layoutControlItem1, "layoutControlItem1");
            this.layoutControlItem1.Control = this.gridControl;
            this.layoutControlItem1.ImageOptions.ImageKey = resources.GetString("layoutControlItem1.ImageOptions.ImageKey");
            this.layoutControlItem1.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Size = new System.Drawing.Size(1237, 537);
            this.layoutControlItem1.TextVisible = false;
            // 
            // xucChangeLog
            // 
            resources.ApplyResources(this, "$this");
            this.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("xucChangeLog.Appearance.Font")));
            this.Appearance.Options.UseFont = true;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.layoutControl1);
            this.Name = "xucChangeLog";
            ((System.ComponentModel.ISupportInitialize)(this.gridViewProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
            this.layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Root)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
