namespace MelsaTor.Win.Forms;

partial class frmPayment
{
    private System.ComponentModel.IContainer? components = null;
    private DevExpress.XtraBars.Ribbon.RibbonControl ribbonControl1;
    private DevExpress.XtraLayout.LayoutControl layoutControl1;
    private DevExpress.XtraEditors.SpinEdit seAmount;
    private DevExpress.XtraLayout.LayoutControlGroup Root;
    private DevExpress.XtraLayout.LayoutControlItem lciAmount;
    private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
    private DevExpress.XtraEditors.MarqueeProgressBarControl mpbProgress;
    private DevExpress.XtraEditors.SimpleButton sbPay;
    private DevExpress.XtraLayout.LayoutControlItem lciPay;
    private DevExpress.XtraLayout.LayoutControlItem lciProgress;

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
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPayment));
        this.ribbonControl1 = new DevExpress.XtraBars.Ribbon.RibbonControl();
        this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
        this.mpbProgress = new DevExpress.XtraEditors.MarqueeProgressBarControl();
        this.sbPay = new DevExpress.XtraEditors.SimpleButton();
        this.seAmount = new DevExpress.XtraEditors.SpinEdit();
        this.Root = new DevExpress.XtraLayout.LayoutControlGroup();
        this.lciAmount = new DevExpress.XtraLayout.LayoutControlItem();
        this.lciPay = new DevExpress.XtraLayout.LayoutControlItem();
        this.lciProgress = new DevExpress.XtraLayout.LayoutControlItem();
        this.emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
        ((System.ComponentModel.ISupportInitialize)(this.ribbonControl1)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
        this.layoutControl1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.mpbProgress.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.seAmount.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.Root)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.lciAmount)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.lciPay)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.lciProgress)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).BeginInit();
        this.SuspendLayout();
        // 
        // ribbonControl1
        // 
        resources.ApplyResources(this.ribbonControl1, "ribbonControl1");
        this.ribbonControl1.ExpandCollapseItem.Id = 0;
        this.ribbonControl1.ExpandCollapseItem.ImageOptions.ImageIndex = ((int)(resources.GetObject("ribbonControl1.ExpandCollapseItem.ImageOptions.ImageIndex")));
        this.ribbonControl1.ExpandCollapseItem.ImageOptions.ImageKey = resources.GetString("ribbonControl1.ExpandCollapseItem.ImageOptions.ImageKey");
        this.ribbonControl1.ExpandCollapseItem.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("ribbonControl1.ExpandCollapseItem.ImageOptions.LargeImageIndex")));
        this.ribbonControl1.ExpandCollapseItem.ImageOptions.LargeImageKey = resources.GetString("ribbonControl1.ExpandCollapseItem.ImageOptions.LargeImageKey");
        this.ribbonControl1.ExpandCollapseItem.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("ribbonControl1.ExpandCollapseItem.ImageOptions.SvgImage")));
        this.ribbonControl1.ExpandCollapseItem.SearchTags = resources.GetString("ribbonControl1.ExpandCollapseItem.SearchTags");
        this.ribbonControl1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
        this.ribbonControl1.ExpandCollapseItem});
        this.ribbonControl1.MaxItemId = 1;
        this.ribbonControl1.Name = "ribbonControl1";
        // 
        // layoutControl1
        // 
        resources.ApplyResources(this.layoutControl1, "layoutControl1");
        this.layoutControl1.Controls.Add(this.mpbProgress);
        this.layoutControl1.Controls.Add(this.sbPay);
        this.layoutControl1.Controls.Add(this.seAmount);
        this.layoutControl1.Name = "layoutControl1";
        this.layoutControl1.Root = this.Root;
        // 
        // mpbProgress
        // 
        resources.ApplyResources(this.mpbProgress, "mpbProgress");
        this.mpbProgress.MenuManager = this.ribbonControl1;
        this.mpbProgress.Name = "mpbProgress";
        this.mpbProgress.Properties.AutoHeight = ((bool)(resources.GetObject("mpbProgress.Properties.AutoHeight")));
        this.mpbProgress.StyleController = this.layoutControl1;
        // 
        // sbPay
        // 
        resources.ApplyResources(this.sbPay, "sbPay");
        this.sbPay.AutoWidthInLayoutControl = true;
        this.sbPay.ImageOptions.ImageKey = resources.GetString("sbPay.ImageOptions.ImageKey");
        this.sbPay.Name = "sbPay";
        this.sbPay.StyleController = this.layoutControl1;
        this.sbPay.Click += new System.EventHandler(this.sbPay_Click);
        // 
        // seAmount
        // 
        resources.ApplyResources(this.seAmount, "seAmount");
        this.seAmount.MenuManager = this.ribbonControl1;
        this.seAmount.Name = "seAmount";
        this.seAmount.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
        new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("seAmount.Properties.Buttons"))))});
        this.seAmount.StyleController = this.layoutControl1;
        this.seAmount.EditValueChanged += new System.EventHandler(this.SeAmount_EditValueChanged);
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
        this.lciAmount,
        this.lciPay,
        this.lciProgress,
        this.emptySpaceItem1});
        this.Root.Name = "Root";
        this.Root.Size = new System.Drawing.Size(425, 128);
        this.Root.TextVisible = false;
        // 
        // lciAmount
        // 
        resources.ApplyResources(this.lciAmount, "lciAmount");
        this.lciAmount.Control = this.seAmount;
        this.lciAmount.ImageOptions.ImageKey = resources.GetString("lciAmount.ImageOptions.ImageKey");
        this.lciAmount.Location = new System.Drawing.Point(0, 0);
        this.lciAmount.Name = "lciAmount";
        this.lciAmount.Size = new System.Drawing.Size(405, 24);
        this.lciAmount.TextSize = new System.Drawing.Size(102, 13);
        // 
        // lciPay
        // 
        resources.ApplyResources(this.lciPay, "lciPay");
        this.lciPay.ContentHorzAlignment = DevExpress.Utils.HorzAlignment.Center;
        this.lciPay.Control = this.sbPay;
        this.lciPay.ImageOptions.ImageKey = resources.GetString("lciPay.ImageOptions.ImageKey");
        this.lciPay.Location = new System.Drawing.Point(0, 82);
        this.lciPay.Name = "lciPay";
        this.lciPay.Size = new System.Drawing.Size(405, 26);
        this.lciPay.TextVisible = false;
        // 
        // lciProgress
        // 
        resources.ApplyResources(this.lciProgress, "lciProgress");
        this.lciProgress.Control = this.mpbProgress;
        this.lciProgress.ImageOptions.ImageKey = resources.GetString("lciProgress.ImageOptions.ImageKey");
        this.lciProgress.Location = new System.Drawing.Point(0, 68);
        this.lciProgress.Name = "lciProgress";
        this.lciProgress.Size = new System.Drawing.Size(405, 14);
        this.lciProgress.TextVisible = false;
        this.lciProgress.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
        // 
        // emptySpaceItem1
        // 
        resources.ApplyResources(this.emptySpaceItem1, "emptySpaceItem1");
        this.emptySpaceItem1.Location = new System.Drawing.Point(0, 24);
        this.emptySpaceItem1.Name = "emptySpaceItem1";
        this.emptySpaceItem1.Size = new System.Drawing.Size(405, 44);
        // 
        // frmPayment
        // 
        this.AcceptButton = this.sbPay;
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.layoutControl1);
        this.Controls.Add(this.ribbonControl1);
        this.Name = "frmPayment";
        this.Ribbon = this.ribbonControl1;
        ((System.ComponentModel.ISupportInitialize)(this.ribbonControl1)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
        this.layoutControl1.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.mpbProgress.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.seAmount.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.Root)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.lciAmount)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.lciPay)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.lciProgress)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
