namespace Framework.Win.Controls.Base {
    partial class RecordInfoUserControl {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RecordInfoUserControl));
            DevExpress.XtraEditors.Controls.EditorButtonImageOptions editorButtonImageOptions7 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject2 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject3 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject4 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.XtraEditors.Controls.EditorButtonImageOptions editorButtonImageOptions1 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject5 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject6 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject7 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject8 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.XtraEditors.Controls.EditorButtonImageOptions editorButtonImageOptions2 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject9 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject10 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject11 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject12 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.XtraEditors.Controls.EditorButtonImageOptions editorButtonImageOptions3 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject13 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject14 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject15 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject16 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.XtraEditors.Controls.EditorButtonImageOptions editorButtonImageOptions4 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject17 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject18 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject19 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject20 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.XtraEditors.Controls.EditorButtonImageOptions editorButtonImageOptions5 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject21 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject22 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject23 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject24 = new DevExpress.Utils.SerializableAppearanceObject();
            this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            this.teRecordId = new DevExpress.XtraEditors.ButtonEdit();
            this.teGuid = new DevExpress.XtraEditors.ButtonEdit();
            this.teDateCreated = new DevExpress.XtraEditors.ButtonEdit();
            this.teUserCreated = new DevExpress.XtraEditors.ButtonEdit();
            this.teDateLastModified = new DevExpress.XtraEditors.ButtonEdit();
            this.teUserLastModified = new DevExpress.XtraEditors.ButtonEdit();
            this.Root = new DevExpress.XtraLayout.LayoutControlGroup();
            this.lciRecordId = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciGuid = new DevExpress.XtraLayout.LayoutControlItem();
            this.simpleSeparator1 = new DevExpress.XtraLayout.SimpleSeparator();
            this.lciDateCreated = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciUserCreated = new DevExpress.XtraLayout.LayoutControlItem();
            this.simpleSeparator2 = new DevExpress.XtraLayout.SimpleSeparator();
            this.lciDateLastModified = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciUserLastModified = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.teRecordId.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teGuid.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teDateCreated.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teUserCreated.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teDateLastModified.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teUserLastModified.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciRecordId)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciGuid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.simpleSeparator1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciDateCreated)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciUserCreated)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.simpleSeparator2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciDateLastModified)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciUserLastModified)).BeginInit();
            this.SuspendLayout();
            // 
            // layoutControl1
            // 
            resources.ApplyResources(this.layoutControl1, "layoutControl1");
            this.layoutControl1.Controls.Add(this.teRecordId);
            this.layoutControl1.Controls.Add(this.teGuid);
            this.layoutControl1.Controls.Add(this.teDateCreated);
            this.layoutControl1.Controls.Add(this.teUserCreated);
            this.layoutControl1.Controls.Add(this.teDateLastModified);
            this.layoutControl1.Controls.Add(this.teUserLastModified);
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(749, 188, 650, 400);
            this.layoutControl1.OptionsFocus.MoveFocusRightToLeft = false;
            this.layoutControl1.Root = this.Root;
            // 
            // teRecordId
            // 
            resources.ApplyResources(this.teRecordId, "teRecordId");
            this.teRecordId.Name = "teRecordId";
            this.teRecordId.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(editorButtonImageOptions7, "editorButtonImageOptions7");
            editorButtonImageOptions7.SvgImageSize = new System.Drawing.Size(16, 16);
            this.teRecordId.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("teRecordId.Properties.Buttons"))), resources.GetString("teRecordId.Properties.Buttons1"), ((int)(resources.GetObject("teRecordId.Properties.Buttons2"))), ((bool)(resources.GetObject("teRecordId.Properties.Buttons3"))), ((bool)(resources.GetObject("teRecordId.Properties.Buttons4"))), ((bool)(resources.GetObject("teRecordId.Properties.Buttons5"))), editorButtonImageOptions7, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, serializableAppearanceObject2, serializableAppearanceObject3, serializableAppearanceObject4, resources.GetString("teRecordId.Properties.Buttons6"), resources.GetObject("teRecordId.Properties.Buttons7"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("teRecordId.Properties.Buttons8"))), ((DevExpress.Utils.ToolTipAnchor)(resources.GetObject("teRecordId.Properties.Buttons9"))))});
            this.teRecordId.Properties.ReadOnly = true;
            this.teRecordId.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.teRecordId.StyleController = this.layoutControl1;
            // 
            // teGuid
            // 
            resources.ApplyResources(this.teGuid, "teGuid");
            this.teGuid.Name = "teGuid";
            this.teGuid.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(editorButtonImageOptions1, "editorButtonImageOptions1");
            editorButtonImageOptions1.SvgImageSize = new System.Drawing.Size(16, 16);
            this.teGuid.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("teGuid.Properties.Buttons"))), resources.GetString("teGuid.Properties.Buttons1"), ((int)(resources.GetObject("teGuid.Properties.Buttons2"))), ((bool)(resources.GetObject("teGuid.Properties.Buttons3"))), ((bool)(resources.GetObject("teGuid.Properties.Buttons4"))), ((bool)(resources.GetObject("teGuid.Properties.Buttons5"))), editorButtonImageOptions1, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject5, serializableAppearanceObject6, serializableAppearanceObject7, serializableAppearanceObject8, resources.GetString("teGuid.Properties.Buttons6"), resources.GetObject("teGuid.Properties.Buttons7"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("teGuid.Properties.Buttons8"))), ((DevExpress.Utils.ToolTipAnchor)(resources.GetObject("teGuid.Properties.Buttons9"))))});
            this.teGuid.Properties.ReadOnly = true;
            this.teGuid.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.teGuid.StyleController = this.layoutControl1;
            // 
            // teDateCreated
            // 
            resources.ApplyResources(this.teDateCreated, "teDateCreated");
            this.teDateCreated.Name = "teDateCreated";
            this.teDateCreated.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(editorButtonImageOptions2, "editorButtonImageOptions2");
            editorButtonImageOptions2.SvgImageSize = new System.Drawing.Size(16, 16);
            this.teDateCreated.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("teDateCreated.Properties.Buttons"))), resources.GetString("teDateCreated.Properties.Buttons1"), ((int)(resources.GetObject("teDateCreated.Properties.Buttons2"))), ((bool)(resources.GetObject("teDateCreated.Properties.Buttons3"))), ((bool)(resources.GetObject("teDateCreated.Properties.Buttons4"))), ((bool)(resources.GetObject("teDateCreated.Properties.Buttons5"))), editorButtonImageOptions2, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject9, serializableAppearanceObject10, serializableAppearanceObject11, serializableAppearanceObject12, resources.GetString("teDateCreated.Properties.Buttons6"), resources.GetObject("teDateCreated.Properties.Buttons7"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("teDateCreated.Properties.Buttons8"))), ((DevExpress.Utils.ToolTipAnchor)(resources.GetObject("teDateCreated.Properties.Buttons9"))))});
            this.teDateCreated.Properties.ReadOnly = true;
            this.teDateCreated.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.teDateCreated.StyleController = this.layoutControl1;
            // 
            // teUserCreated
            // 
            resources.ApplyResources(this.teUserCreated, "teUserCreated");
            this.teUserCreated.Name = "teUserCreated";
            this.teUserCreated.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(editorButtonImageOptions3, "editorButtonImageOptions3");
            editorButtonImageOptions3.SvgImageSize = new System.Drawing.Size(16, 16);
            this.teUserCreated.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("teUserCreated.Properties.Buttons"))), resources.GetString("teUserCreated.Properties.Buttons1"), ((int)(resources.GetObject("teUserCreated.Properties.Buttons2"))), ((bool)(resources.GetObject("teUserCreated.Properties.Buttons3"))), ((bool)(resources.GetObject("teUserCreated.Properties.Buttons4"))), ((bool)(resources.GetObject("teUserCreated.Properties.Buttons5"))), editorButtonImageOptions3, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject13, serializableAppearanceObject14, serializableAppearanceObject15, serializableAppearanceObject16, resources.GetString("teUserCreated.Properties.Buttons6"), resources.GetObject("teUserCreated.Properties.Buttons7"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("teUserCreated.Properties.Buttons8"))), ((DevExpress.Utils.ToolTipAnchor)(resources.GetObject("teUserCreated.Properties.Buttons9"))))});
            this.teUserCreated.Properties.ReadOnly = true;
            this.teUserCreated.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.teUserCreated.StyleController = this.layoutControl1;
            // 
            // teDateLastModified
            // 
            resources.ApplyResources(this.teDateLastModified, "teDateLastModified");
            this.teDateLastModified.Name = "teDateLastModified";
            this.teDateLastModified.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(editorButtonImageOptions4, "editorButtonImageOptions4");
            editorButtonImageOptions4.SvgImageSize = new System.Drawing.Size(16, 16);
            this.teDateLastModified.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("teDateLastModified.Properties.Buttons"))), resources.GetString("teDateLastModified.Properties.Buttons1"), ((int)(resources.GetObject("teDateLastModified.Properties.Buttons2"))), ((bool)(resources.GetObject("teDateLastModified.Properties.Buttons3"))), ((bool)(resources.GetObject("teDateLastModified.Properties.Buttons4"))), ((bool)(resources.GetObject("teDateLastModified.Properties.Buttons5"))), editorButtonImageOptions4, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject17, serializableAppearanceObject18, serializableAppearanceObject19, serializableAppearanceObject20, resources.GetString("teDateLastModified.Properties.Buttons6"), resources.GetObject("teDateLastModified.Properties.Buttons7"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("teDateLastModified.Properties.Buttons8"))), ((DevExpress.Utils.ToolTipAnchor)(resources.GetObject("teDateLastModified.Properties.Buttons9"))))});
            this.teDateLastModified.Properties.ReadOnly = true;
            this.teDateLastModified.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.teDateLastModified.StyleController = this.layoutControl1;
            // 
            // teUserLastModified
            // 
            resources.ApplyResources(this.teUserLastModified, "teUserLastModified");
            this.teUserLastModified.Name = "teUserLastModified";
            this.teUserLastModified.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(editorButtonImageOptions5, "editorButtonImageOptions5");
            editorButtonImageOptions5.SvgImageSize = new System.Drawing.Size(16, 16);
            this.teUserLastModified.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("teUserLastModified.Properties.Buttons"))), resources.GetString("teUserLastModified.Properties.Buttons1"), ((int)(resources.GetObject("teUserLastModified.Properties.Buttons2"))), ((bool)(resources.GetObject("teUserLastModified.Properties.Buttons3"))), ((bool)(resources.GetObject("teUserLastModified.Properties.Buttons4"))), ((bool)(resources.GetObject("teUserLastModified.Properties.Buttons5"))), editorButtonImageOptions5, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject21, serializableAppearanceObject22, serializableAppearanceObject23, serializableAppearanceObject24, resources.GetString("teUserLastModified.Properties.Buttons6"), resources.GetObject("teUserLastModified.Properties.Buttons7"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("teUserLastModified.Properties.Buttons8"))), ((DevExpress.Utils.ToolTipAnchor)(resources.GetObject("teUserLastModified.Properties.Buttons9"))))});
            this.teUserLastModified.Properties.ReadOnly = true;
            this.teUserLastModified.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.teUserLastModified.StyleController = this.layoutControl1;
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
            this.lciRecordId,
            this.lciGuid,
            this.simpleSeparator1,
            this.lciDateCreated,
            this.lciUserCreated,
            this.simpleSeparator2,
            this.lciDateLastModified,
            this.lciUserLastModified});
            this.Root.Name = "Root";
            this.Root.Size = new System.Drawing.Size(591, 178);
            this.Root.TextVisible = false;
            // 
            // lciRecordId
            // 
            resources.ApplyResources(this.lciRecordId, "lciRecordId");
            this.lciRecordId.Control = this.teRecordId;
            this.lciRecordId.ImageOptions.ImageKey = resources.GetString("lciRecordId.ImageOptions.ImageKey");
            this.lciRecordId.Location = new System.Drawing.Point(0, 0);
            this.lciRecordId.Name = "lciRecordId";
            this.lciRecordId.Size = new System.Drawing.Size(571, 26);
            this.lciRecordId.TextSize = new System.Drawing.Size(183, 13);
            // 
            // lciGuid
            // 
            resources.ApplyResources(this.lciGuid, "lciGuid");
            this.lciGuid.Control = this.teGuid;
            this.lciGuid.ImageOptions.ImageKey = resources.GetString("lciGuid.ImageOptions.ImageKey");
            this.lciGuid.Location = new System.Drawing.Point(0, 26);
            this.lciGuid.Name = "lciGuid";
            this.lciGuid.Size = new System.Drawing.Size(571, 26);
            this.lciGuid.TextSize = new System.Drawing.Size(183, 13);
            // 
            // simpleSeparator1
            // 
            resources.ApplyResources(this.simpleSeparator1, "simpleSeparator1");
            this.simpleSeparator1.Location = new System.Drawing.Point(0, 52);
            this.simpleSeparator1.Name = "simpleSeparator1";
            this.simpleSeparator1.Size = new System.Drawing.Size(571, 1);
            // 
            // lciDateCreated
            // 
            resources.ApplyResources(this.lciDateCreated, "lciDateCreated");
            this.lciDateCreated.Control = this.teDateCreated;
            this.lciDateCreated.ImageOptions.ImageKey = resources.GetString("lciDateCreated.ImageOptions.ImageKey");
            this.lciDateCreated.Location = new System.Drawing.Point(0, 53);
            this.lciDateCreated.Name = "lciDateCreated";
            this.lciDateCreated.Size = new System.Drawing.Size(571, 26);
            this.lciDateCreated.TextSize = new System.Drawing.Size(183, 13);
            // 
            // lciUserCreated
            // 
            resources.ApplyResources(this.lciUserCreated, "lciUserCreated");
            this.lciUserCreated.Control = this.teUserCreated;
            this.lciUserCreated.ImageOptions.ImageKey = resources.GetString("lciUserCreated.ImageOptions.ImageKey");
            this.lciUserCreated.Location = new System.Drawing.Point(0, 79);
            this.lciUserCreated.Name = "lciUserCreated";
            this.lciUserCreated.Size = new System.Drawing.Size(571, 26);
            this.lciUserCreated.TextSize = new System.Drawing.Size(183, 13);
            // 
            // simpleSeparator2
            // 
            resources.ApplyResources(this.simpleSeparator2, "simpleSeparator2");
            this.simpleSeparator2.Location = new System.Drawing.Point(0, 105);
            this.simpleSeparator2.Name = "simpleSeparator2";
            this.simpleSeparator2.Size = new System.Drawing.Size(571, 1);
            // 
            // lciDateLastModified
            // 
            resources.ApplyResources(this.lciDateLastModified, "lciDateLastModified");
            this.lciDateLastModified.Control = this.teDateLastModified;
            this.lciDateLastModified.ImageOptions.ImageKey = resources.GetString("lciDateLastModified.ImageOptions.ImageKey");
            this.lciDateLastModified.Location = new System.Drawing.Point(0, 106);
            this.lciDateLastModified.Name = "lciDateLastModified";
            this.lciDateLastModified.Size = new System.Drawing.Size(571, 26);
            this.lciDateLastModified.TextSize = new System.Drawing.Size(183, 13);
            // 
            // lciUserLastModified
            // 
            resources.ApplyResources(this.lciUserLastModified, "lciUserLastModified");
            this.lciUserLastModified.Control = this.teUserLastModified;
            this.lciUserLastModified.ImageOptions.ImageKey = resources.GetString("lciUserLastModified.ImageOptions.ImageKey");
            this.lciUserLastModified.Location = new System.Drawing.Point(0, 132);
            this.lciUserLastModified.Name = "lciUserLastModified";
            this.lciUserLastModified.Size = new System.Drawing.Size(571, 26);
            this.lciUserLastModified.TextSize = new System.Drawing.Size(183, 13);
            // 
            // RecordInfoUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.layoutControl1);
            this.Name = "RecordInfoUserControl";
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
            this.layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.teRecordId.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teGuid.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teDateCreated.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teUserCreated.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teDateLastModified.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teUserLastModified.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciRecordId)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciGuid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.simpleSeparator1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciDateCreated)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciUserCreated)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.simpleSeparator2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciDateLastModified)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciUserLastModified)).EndInit();
            this.ResumeLayout(false);
        }

        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        private DevExpress.XtraLayout.LayoutControlGroup Root;
        private DevExpress.XtraEditors.ButtonEdit teRecordId;
        private DevExpress.XtraEditors.ButtonEdit teGuid;
        private DevExpress.XtraEditors.ButtonEdit teDateCreated;
        private DevExpress.XtraEditors.ButtonEdit teUserCreated;
        private DevExpress.XtraEditors.ButtonEdit teDateLastModified;
        private DevExpress.XtraEditors.ButtonEdit teUserLastModified;
        private DevExpress.XtraLayout.LayoutControlItem lciRecordId;
        private DevExpress.XtraLayout.LayoutControlItem lciGuid;
        private DevExpress.XtraLayout.SimpleSeparator simpleSeparator1;
        private DevExpress.XtraLayout.LayoutControlItem lciDateCreated;
        private DevExpress.XtraLayout.LayoutControlItem lciUserCreated;
        private DevExpress.XtraLayout.SimpleSeparator simpleSeparator2;
        private DevExpress.XtraLayout.LayoutControlItem lciDateLastModified;
        private DevExpress.XtraLayout.LayoutControlItem lciUserLastModified;
    }
}
