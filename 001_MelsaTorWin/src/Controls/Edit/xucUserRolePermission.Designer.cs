namespace MelsaTor.Win.Controls.Edit {
    partial class xucUserRolePermission {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.layoutControl1 = new Framework.Win.Controls.Base.LayoutControlEx();
            this.tsCanDelete = new DevExpress.XtraEditors.ToggleSwitch();
            this.tsCanEdit = new DevExpress.XtraEditors.ToggleSwitch();
            this.tsCanCreate = new DevExpress.XtraEditors.ToggleSwitch();
            this.tsCanView = new DevExpress.XtraEditors.ToggleSwitch();
            this.Root = new DevExpress.XtraLayout.LayoutControlGroup();
            this.lciType = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.lciCanView = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciCanCreate = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciCanEdit = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciCanDelete = new DevExpress.XtraLayout.LayoutControlItem();
            this.lueType = new DevExpress.XtraEditors.SearchLookUpEdit();
            this.searchLookUpEdit1View = new DevExpress.XtraGrid.Views.Grid.GridView();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tsCanDelete.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tsCanEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tsCanCreate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tsCanView.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciCanView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciCanCreate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciCanEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciCanDelete)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lueType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.searchLookUpEdit1View)).BeginInit();
            this.SuspendLayout();
            // 
            // layoutControl1
            // 
            this.layoutControl1.Controls.Add(this.tsCanDelete);
            this.layoutControl1.Controls.Add(this.tsCanEdit);
            this.layoutControl1.Controls.Add(this.tsCanCreate);
            this.layoutControl1.Controls.Add(this.tsCanView);
            this.layoutControl1.Controls.Add(this.lueType);
            this.layoutControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutControl1.Location = new System.Drawing.Point(0, 0);
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(695, 127, 650, 400);
            this.layoutControl1.Root = this.Root;
            this.layoutControl1.Size = new System.Drawing.Size(648, 140);
            this.layoutControl1.TabIndex = 0;
            this.layoutControl1.Text = "layoutControl1";
            // 
            // tsCanDelete
            // 
            this.tsCanDelete.Location = new System.Drawing.Point(483, 36);
            this.tsCanDelete.Name = "tsCanDelete";
            this.tsCanDelete.Properties.OffText = "Off";
            this.tsCanDelete.Properties.OnText = "On";
            this.tsCanDelete.Properties.ShowText = false;
            this.tsCanDelete.Size = new System.Drawing.Size(153, 18);
            this.tsCanDelete.StyleController = this.layoutControl1;
            this.tsCanDelete.TabIndex = 8;
            this.tsCanDelete.Tag = "CanDelete";
            // 
            // tsCanEdit
            // 
            this.tsCanEdit.Location = new System.Drawing.Point(399, 36);
            this.tsCanEdit.Name = "tsCanEdit";
            this.tsCanEdit.Properties.OffText = "Off";
            this.tsCanEdit.Properties.OnText = "On";
            this.tsCanEdit.Properties.ShowText = false;
            this.tsCanEdit.Size = new System.Drawing.Size(80, 18);
            this.tsCanEdit.StyleController = this.layoutControl1;
            this.tsCanEdit.TabIndex = 7;
            this.tsCanEdit.Tag = "CanEdit";
            // 
            // tsCanCreate
            // 
            this.tsCanCreate.Location = new System.Drawing.Point(242, 36);
            this.tsCanCreate.Name = "tsCanCreate";
            this.tsCanCreate.Properties.OffText = "Off";
            this.tsCanCreate.Properties.OnText = "On";
            this.tsCanCreate.Properties.ShowText = false;
            this.tsCanCreate.Size = new System.Drawing.Size(80, 18);
            this.tsCanCreate.StyleController = this.layoutControl1;
            this.tsCanCreate.TabIndex = 6;
            this.tsCanCreate.Tag = "CanCreate";
            // 
            // tsCanView
            // 
            this.tsCanView.Location = new System.Drawing.Point(85, 36);
            this.tsCanView.Name = "tsCanView";
            this.tsCanView.Properties.OffText = "Off";
            this.tsCanView.Properties.OnText = "On";
            this.tsCanView.Properties.ShowText = false;
            this.tsCanView.Size = new System.Drawing.Size(80, 18);
            this.tsCanView.StyleController = this.layoutControl1;
            this.tsCanView.TabIndex = 5;
            this.tsCanView.Tag = "CanView";
            // 
            // Root
            // 
            this.Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.Root.GroupBordersVisible = false;
            this.Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lciType,
            this.emptySpaceItem1,
            this.lciCanView,
            this.lciCanCreate,
            this.lciCanEdit,
            this.lciCanDelete});
            this.Root.Name = "Root";
            this.Root.Size = new System.Drawing.Size(648, 140);
            this.Root.TextVisible = false;
            // 
            // lciType
            // 
            this.lciType.Control = this.lueType;
            this.lciType.Location = new System.Drawing.Point(0, 0);
            this.lciType.Name = "lciType";
            this.lciType.Size = new System.Drawing.Size(628, 24);
            this.lciType.TextSize = new System.Drawing.Size(61, 13);
            // 
            // emptySpaceItem1
            // 
            this.emptySpaceItem1.Location = new System.Drawing.Point(0, 46);
            this.emptySpaceItem1.Name = "emptySpaceItem1";
            this.emptySpaceItem1.Size = new System.Drawing.Size(628, 74);
            // 
            // lciCanView
            // 
            this.lciCanView.Control = this.tsCanView;
            this.lciCanView.Location = new System.Drawing.Point(0, 24);
            this.lciCanView.Name = "lciCanView";
            this.lciCanView.Size = new System.Drawing.Size(157, 22);
            this.lciCanView.TextSize = new System.Drawing.Size(61, 13);
            // 
            // lciCanCreate
            // 
            this.lciCanCreate.Control = this.tsCanCreate;
            this.lciCanCreate.Location = new System.Drawing.Point(157, 24);
            this.lciCanCreate.Name = "lciCanCreate";
            this.lciCanCreate.Size = new System.Drawing.Size(157, 22);
            this.lciCanCreate.TextSize = new System.Drawing.Size(61, 13);
            // 
            // lciCanEdit
            // 
            this.lciCanEdit.Control = this.tsCanEdit;
            this.lciCanEdit.Location = new System.Drawing.Point(314, 24);
            this.lciCanEdit.Name = "lciCanEdit";
            this.lciCanEdit.Size = new System.Drawing.Size(157, 22);
            this.lciCanEdit.TextSize = new System.Drawing.Size(61, 13);
            // 
            // lciCanDelete
            // 
            this.lciCanDelete.Control = this.tsCanDelete;
            this.lciCanDelete.Location = new System.Drawing.Point(471, 24);
            this.lciCanDelete.Name = "lciCanDelete";
            this.lciCanDelete.Size = new System.Drawing.Size(157, 22);
            this.lciCanDelete.TextVisible = true;
            // 
            // lueType
            // 
            this.lueType.Location = new System.Drawing.Point(85, 12);
            this.lueType.Name = "lueType";
            this.lueType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.lueType.Properties.NullText = "";
            this.lueType.Properties.PopupView = this.searchLookUpEdit1View;
            this.lueType.Size = new System.Drawing.Size(551, 20);
            this.lueType.StyleController = this.layoutControl1;
            this.lueType.TabIndex = 4;
            this.lueType.Tag = "Type";
            // 
            // searchLookUpEdit1View
            // 
            this.searchLookUpEdit1View.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this.searchLookUpEdit1View.Name = "searchLookUpEdit1View";
            this.searchLookUpEdit1View.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.searchLookUpEdit1View.OptionsView.ShowGroupPanel = false;
            // 
            // xucUserRolePermission
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.layoutControl1);
            this.Name = "xucUserRolePermission";
            this.Size = new System.Drawing.Size(648, 140);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
            this.layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tsCanDelete.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tsCanEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tsCanCreate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tsCanView.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciCanView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciCanCreate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciCanEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciCanDelete)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lueType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.searchLookUpEdit1View)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Framework.Win.Controls.Base.LayoutControlEx layoutControl1;
        private DevExpress.XtraLayout.LayoutControlGroup Root;
        private DevExpress.XtraEditors.SearchLookUpEdit lueType;
        private DevExpress.XtraLayout.LayoutControlItem lciType;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
        private DevExpress.XtraEditors.ToggleSwitch tsCanDelete;
        private DevExpress.XtraEditors.ToggleSwitch tsCanEdit;
        private DevExpress.XtraEditors.ToggleSwitch tsCanCreate;
        private DevExpress.XtraEditors.ToggleSwitch tsCanView;
        private DevExpress.XtraLayout.LayoutControlItem lciCanView;
        private DevExpress.XtraLayout.LayoutControlItem lciCanCreate;
        private DevExpress.XtraLayout.LayoutControlItem lciCanEdit;
        private DevExpress.XtraLayout.LayoutControlItem lciCanDelete;
        private DevExpress.XtraGrid.Views.Grid.GridView searchLookUpEdit1View;
    }
}
