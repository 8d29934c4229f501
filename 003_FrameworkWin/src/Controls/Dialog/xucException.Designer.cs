namespace Framework.Win.Controls.Dialog {
    partial class xucException {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(xucException));
            this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            this.hllcMore = new DevExpress.XtraEditors.HyperlinkLabelControl();
            this.lcException = new DevExpress.XtraEditors.LabelControl();
            this.lcMessage = new DevExpress.XtraEditors.LabelControl();
            this.Root = new DevExpress.XtraLayout.LayoutControlGroup();
            this.lciMessage = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciException = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciMore = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciMessage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciException)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciMore)).BeginInit();
            this.SuspendLayout();
            // 
            // layoutControl1
            // 
            resources.ApplyResources(this.layoutControl1, "layoutControl1");
            this.layoutControl1.Controls.Add(this.hllcMore);
            this.layoutControl1.Controls.Add(this.lcException);
            this.layoutControl1.Controls.Add(this.lcMessage);
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.Root = this.Root;
            // 
            // hllcMore
            // 
            resources.ApplyResources(this.hllcMore, "hllcMore");
            this.hllcMore.Name = "hllcMore";
            this.hllcMore.StyleController = this.layoutControl1;
            this.hllcMore.HyperlinkClick += new DevExpress.Utils.HyperlinkClickEventHandler(this.hllcMore_HyperlinkClick);
            // 
            // lcException
            // 
            resources.ApplyResources(this.lcException, "lcException");
            this.lcException.Name = "lcException";
            this.lcException.StyleController = this.layoutControl1;
            // 
            // lcMessage
            // 
            resources.ApplyResources(this.lcMessage, "lcMessage");
            this.lcMessage.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
            this.lcMessage.ImageOptions.Alignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.lcMessage.Name = "lcMessage";
            this.lcMessage.StyleController = this.layoutControl1;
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
            this.lciMessage,
            this.lciException,
            this.lciMore});
            this.Root.Name = "Root";
            this.Root.Size = new System.Drawing.Size(542, 185);
            this.Root.TextVisible = false;
            // 
            // lciMessage
            // 
            resources.ApplyResources(this.lciMessage, "lciMessage");
            this.lciMessage.Control = this.lcMessage;
            this.lciMessage.ImageOptions.ImageKey = resources.GetString("lciMessage.ImageOptions.ImageKey");
            this.lciMessage.Location = new System.Drawing.Point(0, 0);
            this.lciMessage.Name = "lciMessage";
            this.lciMessage.Size = new System.Drawing.Size(522, 17);
            this.lciMessage.TextVisible = false;
            // 
            // lciException
            // 
            resources.ApplyResources(this.lciException, "lciException");
            this.lciException.Control = this.lcException;
            this.lciException.ImageOptions.ImageKey = resources.GetString("lciException.ImageOptions.ImageKey");
            this.lciException.Location = new System.Drawing.Point(0, 17);
            this.lciException.Name = "lciException";
            this.lciException.Size = new System.Drawing.Size(522, 37);
            this.lciException.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 20, 0);
            this.lciException.TextVisible = false;
            // 
            // lciMore
            // 
            resources.ApplyResources(this.lciMore, "lciMore");
            this.lciMore.Control = this.hllcMore;
            this.lciMore.ImageOptions.ImageKey = resources.GetString("lciMore.ImageOptions.ImageKey");
            this.lciMore.Location = new System.Drawing.Point(0, 54);
            this.lciMore.Name = "lciMore";
            this.lciMore.Size = new System.Drawing.Size(522, 111);
            this.lciMore.TextVisible = false;
            // 
            // xucException
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.layoutControl1);
            this.Name = "xucException";
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
            this.layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Root)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciMessage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciException)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciMore)).EndInit();
            this.ResumeLayout(false);
        }

        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        private DevExpress.XtraLayout.LayoutControlGroup Root;
        private DevExpress.XtraEditors.LabelControl lcMessage;
        private DevExpress.XtraLayout.LayoutControlItem lciMessage;
        private DevExpress.XtraEditors.LabelControl lcException;
        private DevExpress.XtraLayout.LayoutControlItem lciException;
        private DevExpress.XtraEditors.HyperlinkLabelControl hllcMore;
        private DevExpress.XtraLayout.LayoutControlItem lciMore;
    }
}
