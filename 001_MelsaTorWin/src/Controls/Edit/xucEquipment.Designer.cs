namespace MelsaTor.Win.Controls.Edit
{
    partial class xucEquipment
    {
        private System.ComponentModel.IContainer components;
        private Framework.Win.Controls.Base.LayoutControlEx layoutControl1;
        private DevExpress.XtraLayout.LayoutControlGroup Root;
        private DevExpress.XtraEditors.TextEdit teName;
        private DevExpress.XtraLayout.LayoutControlItem lciName;
        private Framework.Win.Controls.Editor.AdvancedSearchLookupEdit lueEquipmentCategoryId;
        private DevExpress.XtraGrid.Views.Grid.GridView advancedSearchLookupEdit1View;
        private DevExpress.XtraLayout.LayoutControlItem lciEquipmentCategoryId;
        private DevExpress.XtraEditors.TextEdit teModel;
        private DevExpress.XtraLayout.LayoutControlItem lciModel;
        private DevExpress.XtraEditors.TextEdit teSerialNumber;
        private DevExpress.XtraLayout.LayoutControlItem lciSerialNumber;
        private DevExpress.XtraEditors.DateEdit dePurchaseDate;
        private DevExpress.XtraLayout.LayoutControlItem lciPurchaseDate;
        private DevExpress.XtraEditors.SpinEdit sePurchaseAmount;
        private DevExpress.XtraLayout.LayoutControlItem lciPurchaseAmount;
        private Framework.Win.Controls.Editor.AdvancedSearchLookupEdit lueEquipmentStatusId;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraLayout.LayoutControlItem lciEquipmentStatusId;
        private DevExpress.XtraEditors.DateEdit deWarrantyExpiryDate;
        private DevExpress.XtraLayout.LayoutControlItem lciWarrantyExpiryDate;
        private DevExpress.XtraEditors.MemoEdit meNotes;
        private DevExpress.XtraLayout.TabbedControlGroup tabbedControlGroup;
        private DevExpress.XtraLayout.LayoutControlGroup lcgNotes;
        private DevExpress.XtraLayout.LayoutControlItem lciNotes;
        private Framework.Win.Controls.Editor.CollectionEditUserControl ceAssignments;
        private DevExpress.XtraLayout.LayoutControlGroup lcgAssignments;
        private DevExpress.XtraLayout.LayoutControlItem lciAssignments;
        private DevExpress.XtraLayout.LayoutControlGroup lcgMaintenance;
        private Framework.Win.Controls.Editor.CollectionEditUserControl ceMaintenance;
        private DevExpress.XtraLayout.LayoutControlItem lciMaintenance;

        #region layout

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.layoutControl1 = new Framework.Win.Controls.Base.LayoutControlEx();
            this.Root = new DevExpress.XtraLayout.LayoutControlGroup();
            this.teName = new DevExpress.XtraEditors.TextEdit();
            this.lciName = new DevExpress.XtraLayout.LayoutControlItem();
            this.lueEquipmentCategoryId = new Framework.Win.Controls.Editor.AdvancedSearchLookupEdit();
            this.lciEquipmentCategoryId = new DevExpress.XtraLayout.LayoutControlItem();
            this.advancedSearchLookupEdit1View = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.teModel = new DevExpress.XtraEditors.TextEdit();
            this.lciModel = new DevExpress.XtraLayout.LayoutControlItem();
            this.teSerialNumber = new DevExpress.XtraEditors.TextEdit();
            this.lciSerialNumber = new DevExpress.XtraLayout.LayoutControlItem();
            this.dePurchaseDate = new DevExpress.XtraEditors.DateEdit();
            this.lciPurchaseDate = new DevExpress.XtraLayout.LayoutControlItem();
            this.sePurchaseAmount = new DevExpress.XtraEditors.SpinEdit();
            this.lciPurchaseAmount = new DevExpress.XtraLayout.LayoutControlItem();
            this.lueEquipmentStatusId = new Framework.Win.Controls.Editor.AdvancedSearchLookupEdit();
            this.lciEquipmentStatusId = new DevExpress.XtraLayout.LayoutControlItem();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.deWarrantyExpiryDate = new DevExpress.XtraEditors.DateEdit();
            this.lciWarrantyExpiryDate = new DevExpress.XtraLayout.LayoutControlItem();
            this.meNotes = new DevExpress.XtraEditors.MemoEdit();
            this.tabbedControlGroup = new DevExpress.XtraLayout.TabbedControlGroup();
            this.lcgNotes = new DevExpress.XtraLayout.LayoutControlGroup();
            this.lciNotes = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcgAssignments = new DevExpress.XtraLayout.LayoutControlGroup();
            this.lcgMaintenance = new DevExpress.XtraLayout.LayoutControlGroup();
            this.ceAssignments = new Framework.Win.Controls.Editor.CollectionEditUserControl();
            this.lciAssignments = new DevExpress.XtraLayout.LayoutControlItem();
            this.ceMaintenance = new Framework.Win.Controls.Editor.CollectionEditUserControl();
            this.lciMaintenance = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lueEquipmentCategoryId.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciEquipmentCategoryId)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.advancedSearchLookupEdit1View)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teModel.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciModel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teSerialNumber.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciSerialNumber)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dePurchaseDate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dePurchaseDate.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciPurchaseDate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sePurchaseAmount.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciPurchaseAmount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lueEquipmentStatusId.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciEquipmentStatusId)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.deWarrantyExpiryDate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.deWarrantyExpiryDate.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciWarrantyExpiryDate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.meNotes.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabbedControlGroup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcgNotes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciNotes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcgAssignments)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcgMaintenance)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciAssignments)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciMaintenance)).BeginInit();
            this.SuspendLayout();
            // 
            // layoutControl1
            // 
            this.layoutControl1.Controls.Add(this.ceMaintenance);
            this.layoutControl1.Controls.Add(this.ceAssignments);
            this.layoutControl1.Controls.Add(this.meNotes);
            this.layoutControl1.Controls.Add(this.deWarrantyExpiryDate);
            this.layoutControl1.Controls.Add(this.lueEquipmentStatusId);
            this.layoutControl1.Controls.Add(this.sePurchaseAmount);
            this.layoutControl1.Controls.Add(this.dePurchaseDate);
            this.layoutControl1.Controls.Add(this.teSerialNumber);
            this.layoutControl1.Controls.Add(this.teModel);
            this.layoutControl1.Controls.Add(this.lueEquipmentCategoryId);
            this.layoutControl1.Controls.Add(this.teName);
            this.layoutControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutControl1.Location = new System.Drawing.Point(0, 0);
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.Root = this.Root;
            this.layoutControl1.Size = new System.Drawing.Size(907, 530);
            this.layoutControl1.TabIndex = 0;
            this.layoutControl1.Text = "layoutControl1";
            // 
            // Root
            // 
            this.Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.Root.GroupBordersVisible = false;
            this.Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lciName,
            this.lciEquipmentCategoryId,
            this.lciModel,
            this.lciSerialNumber,
            this.lciPurchaseDate,
            this.lciPurchaseAmount,
            this.lciEquipmentStatusId,
            this.lciWarrantyExpiryDate,
            this.tabbedControlGroup});
            this.Root.Name = "Root";
            this.Root.Size = new System.Drawing.Size(907, 530);
            this.Root.TextVisible = false;
            // 
            // teName
            // 
            this.teName.Location = new System.Drawing.Point(138, 12);
            this.teName.Name = "teName";
            this.teName.Size = new System.Drawing.Size(757, 20);
            this.teName.StyleController = this.layoutControl1;
            this.teName.TabIndex = 4;
            this.teName.Tag = "Name";
            // 
            // lciName
            // 
            this.lciName.Control = this.teName;
            this.lciName.Location = new System.Drawing.Point(0, 0);
            this.lciName.Name = "lciName";
            this.lciName.Size = new System.Drawing.Size(887, 24);
            this.lciName.TextSize = new System.Drawing.Size(114, 13);
            // 
            // lueEquipmentCategoryId
            // 
            this.lueEquipmentCategoryId.Filter = null;
            this.lueEquipmentCategoryId.Location = new System.Drawing.Point(138, 36);
            this.lueEquipmentCategoryId.Name = "lueEquipmentCategoryId";
            this.lueEquipmentCategoryId.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.lueEquipmentCategoryId.Properties.NullText = "";
            this.lueEquipmentCategoryId.Properties.PopupView = this.advancedSearchLookupEdit1View;
            this.lueEquipmentCategoryId.Size = new System.Drawing.Size(757, 20);
            this.lueEquipmentCategoryId.StyleController = this.layoutControl1;
            this.lueEquipmentCategoryId.TabIndex = 5;
            this.lueEquipmentCategoryId.Tag = "EquipmentCategoryId";
            // 
            // lciEquipmentCategoryId
            // 
            this.lciEquipmentCategoryId.Control = this.lueEquipmentCategoryId;
            this.lciEquipmentCategoryId.Location = new System.Drawing.Point(0, 24);
            this.lciEquipmentCategoryId.Name = "lciEquipmentCategoryId";
            this.lciEquipmentCategoryId.Size = new System.Drawing.Size(887, 24);
            this.lciEquipmentCategoryId.TextSize = new System.Drawing.Size(114, 13);
            // 
            // advancedSearchLookupEdit1View
            // 
            this.advancedSearchLookupEdit1View.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this.advancedSearchLookupEdit1View.Name = "advancedSearchLookupEdit1View";
            this.advancedSearchLookupEdit1View.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.advancedSearchLookupEdit1View.OptionsView.ShowGroupPanel = false;
            // 
            // teModel
            // 
            this.teModel.Location = new System.Drawing.Point(138, 60);
            this.teModel.Name = "teModel";
            this.teModel.Size = new System.Drawing.Size(313, 20);
            this.teModel.StyleController = this.layoutControl1;
            this.teModel.TabIndex = 6;
            this.teModel.Tag = "Model";
            // 
            // lciModel
            // 
            this.lciModel.Control = this.teModel;
            this.lciModel.Location = new System.Drawing.Point(0, 48);
            this.lciModel.Name = "lciModel";
            this.lciModel.Size = new System.Drawing.Size(443, 24);
            this.lciModel.TextSize = new System.Drawing.Size(114, 13);
            // 
            // teSerialNumber
            // 
            this.teSerialNumber.Location = new System.Drawing.Point(581, 60);
            this.teSerialNumber.Name = "teSerialNumber";
            this.teSerialNumber.Size = new System.Drawing.Size(314, 20);
            this.teSerialNumber.StyleController = this.layoutControl1;
            this.teSerialNumber.TabIndex = 7;
            this.teSerialNumber.Tag = "SerialNumber";
            // 
            // lciSerialNumber
            // 
            this.lciSerialNumber.Control = this.teSerialNumber;
            this.lciSerialNumber.Location = new System.Drawing.Point(443, 48);
            this.lciSerialNumber.Name = "lciSerialNumber";
            this.lciSerialNumber.Size = new System.Drawing.Size(444, 24);
            this.lciSerialNumber.TextSize = new System.Drawing.Size(114, 13);
            // 
            // dePurchaseDate
            // 
            this.dePurchaseDate.EditValue = null;
            this.dePurchaseDate.Location = new System.Drawing.Point(138, 84);
            this.dePurchaseDate.Name = "dePurchaseDate";
            this.dePurchaseDate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.dePurchaseDate.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.dePurchaseDate.Size = new System.Drawing.Size(313, 20);
            this.dePurchaseDate.StyleController = this.layoutControl1;
            this.dePurchaseDate.TabIndex = 8;
            this.dePurchaseDate.Tag = "PurchaseDate";
            // 
            // lciPurchaseDate
            // 
            this.lciPurchaseDate.Control = this.dePurchaseDate;
            this.lciPurchaseDate.Location = new System.Drawing.Point(0, 72);
            this.lciPurchaseDate.Name = "lciPurchaseDate";
            this.lciPurchaseDate.Size = new System.Drawing.Size(443, 24);
            this.lciPurchaseDate.TextSize = new System.Drawing.Size(114, 13);
            // 
            // sePurchaseAmount
            // 
            this.sePurchaseAmount.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.sePurchaseAmount.Location = new System.Drawing.Point(581, 84);
            this.sePurchaseAmount.Name = "sePurchaseAmount";
            this.sePurchaseAmount.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.sePurchaseAmount.Size = new System.Drawing.Size(314, 20);
            this.sePurchaseAmount.StyleController = this.layoutControl1;
            this.sePurchaseAmount.TabIndex = 9;
            this.sePurchaseAmount.Tag = "PurchaseAmount";
            // 
            // lciPurchaseAmount
            // 
            this.lciPurchaseAmount.Control = this.sePurchaseAmount;
            this.lciPurchaseAmount.Location = new System.Drawing.Point(443, 72);
            this.lciPurchaseAmount.Name = "lciPurchaseAmount";
            this.lciPurchaseAmount.Size = new System.Drawing.Size(444, 24);
            this.lciPurchaseAmount.TextSize = new System.Drawing.Size(114, 13);
            // 
            // lueEquipmentStatusId
            // 
            this.lueEquipmentStatusId.Filter = null;
            this.lueEquipmentStatusId.Location = new System.Drawing.Point(138, 108);
            this.lueEquipmentStatusId.Name = "lueEquipmentStatusId";
            this.lueEquipmentStatusId.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.lueEquipmentStatusId.Properties.NullText = "";
            this.lueEquipmentStatusId.Properties.PopupView = this.gridView1;
            this.lueEquipmentStatusId.Size = new System.Drawing.Size(313, 20);
            this.lueEquipmentStatusId.StyleController = this.layoutControl1;
            this.lueEquipmentStatusId.TabIndex = 10;
            this.lueEquipmentStatusId.Tag = "EquipmentStatusId";
            // 
            // lciEquipmentStatusId
            // 
            this.lciEquipmentStatusId.Control = this.lueEquipmentStatusId;
            this.lciEquipmentStatusId.Location = new System.Drawing.Point(0, 96);
            this.lciEquipmentStatusId.Name = "lciEquipmentStatusId";
            this.lciEquipmentStatusId.Size = new System.Drawing.Size(443, 24);
            this.lciEquipmentStatusId.TextSize = new System.Drawing.Size(114, 13);
            // 
            // gridView1
            // 
            this.gridView1.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            // 
            // deWarrantyExpiryDate
            // 
            this.deWarrantyExpiryDate.EditValue = null;
            this.deWarrantyExpiryDate.Location = new System.Drawing.Point(581, 108);
            this.deWarrantyExpiryDate.Name = "deWarrantyExpiryDate";
            this.deWarrantyExpiryDate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.deWarrantyExpiryDate.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.deWarrantyExpiryDate.Size = new System.Drawing.Size(314, 20);
            this.deWarrantyExpiryDate.StyleController = this.layoutControl1;
            this.deWarrantyExpiryDate.TabIndex = 11;
            this.deWarrantyExpiryDate.Tag = "WarrantyExpiryDate";
            // 
            // lciWarrantyExpiryDate
            // 
            this.lciWarrantyExpiryDate.Control = this.deWarrantyExpiryDate;
            this.lciWarrantyExpiryDate.Location = new System.Drawing.Point(443, 96);
            this.lciWarrantyExpiryDate.Name = "lciWarrantyExpiryDate";
            this.lciWarrantyExpiryDate.Size = new System.Drawing.Size(444, 24);
            this.lciWarrantyExpiryDate.TextSize = new System.Drawing.Size(114, 13);
            // 
            // meNotes
            // 
            this.meNotes.Location = new System.Drawing.Point(24, 185);
            this.meNotes.Name = "meNotes";
            this.meNotes.Size = new System.Drawing.Size(859, 321);
            this.meNotes.StyleController = this.layoutControl1;
            this.meNotes.TabIndex = 12;
            this.meNotes.Tag = "Notes";
            // 
            // tabbedControlGroup
            // 
            this.tabbedControlGroup.Location = new System.Drawing.Point(0, 120);
            this.tabbedControlGroup.Name = "tabbedControlGroup";
            this.tabbedControlGroup.SelectedTabPage = this.lcgNotes;
            this.tabbedControlGroup.Size = new System.Drawing.Size(887, 390);
            this.tabbedControlGroup.Spacing = new DevExpress.XtraLayout.Utils.Padding(2, 2, 20, 2);
            this.tabbedControlGroup.TabPages.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lcgNotes,
            this.lcgAssignments,
            this.lcgMaintenance});
            // 
            // lcgNotes
            // 
            this.lcgNotes.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lciNotes});
            this.lcgNotes.Location = new System.Drawing.Point(0, 0);
            this.lcgNotes.Name = "lcgNotes";
            this.lcgNotes.Size = new System.Drawing.Size(863, 325);
            this.lcgNotes.Text = "Σημειώσεις";
            // 
            // lciNotes
            // 
            this.lciNotes.Control = this.meNotes;
            this.lciNotes.Location = new System.Drawing.Point(0, 0);
            this.lciNotes.Name = "lciNotes";
            this.lciNotes.Size = new System.Drawing.Size(863, 325);
            this.lciNotes.TextVisible = false;
            // 
            // lcgAssignments
            // 
            this.lcgAssignments.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lciAssignments});
            this.lcgAssignments.Location = new System.Drawing.Point(0, 0);
            this.lcgAssignments.Name = "lcgAssignments";
            this.lcgAssignments.Size = new System.Drawing.Size(863, 325);
            this.lcgAssignments.Text = "Αναθέσεις";
            // 
            // lcgMaintenance
            // 
            this.lcgMaintenance.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lciMaintenance});
            this.lcgMaintenance.Location = new System.Drawing.Point(0, 0);
            this.lcgMaintenance.Name = "lcgMaintenance";
            this.lcgMaintenance.Size = new System.Drawing.Size(863, 325);
            this.lcgMaintenance.Text = "Συντηρήσεις";
            // 
            // ceAssignments
            // 
            this.ceAssignments.CreateColumns = true;
            this.ceAssignments.DataSource = null;
            this.ceAssignments.Location = new System.Drawing.Point(24, 185);
            this.ceAssignments.Mode = Framework.Enums.CollectionEditMode.Insert;
            this.ceAssignments.Name = "ceAssignments";
            this.ceAssignments.ParentItem = null;
            this.ceAssignments.SelectCriteria = null;
            this.ceAssignments.Size = new System.Drawing.Size(859, 321);
            this.ceAssignments.TabIndex = 13;
            this.ceAssignments.Tag = "Assignments";
            // 
            // lciAssignments
            // 
            this.lciAssignments.Control = this.ceAssignments;
            this.lciAssignments.Location = new System.Drawing.Point(0, 0);
            this.lciAssignments.Name = "lciAssignments";
            this.lciAssignments.Size = new System.Drawing.Size(863, 325);
            this.lciAssignments.TextVisible = false;
            // 
            // ceMaintenance
            // 
            this.ceMaintenance.CreateColumns = true;
            this.ceMaintenance.DataSource = null;
            this.ceMaintenance.Location = new System.Drawing.Point(24, 185);
            this.ceMaintenance.Mode = Framework.Enums.CollectionEditMode.Insert;
            this.ceMaintenance.Name = "ceMaintenance";
            this.ceMaintenance.ParentItem = null;
            this.ceMaintenance.SelectCriteria = null;
            this.ceMaintenance.Size = new System.Drawing.Size(859, 321);
            this.ceMaintenance.TabIndex = 14;
            this.ceMaintenance.Tag = "Maintenance";
            // 
            // lciMaintenance
            // 
            this.lciMaintenance.Control = this.ceMaintenance;
            this.lciMaintenance.Location = new System.Drawing.Point(0, 0);
            this.lciMaintenance.Name = "lciMaintenance";
            this.lciMaintenance.Size = new System.Drawing.Size(863, 325);
            this.lciMaintenance.TextVisible = false;
            // 
            // xucEquipment
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.layoutControl1);
            this.Name = "xucEquipment";
            this.Size = new System.Drawing.Size(907, 530);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
            this.layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Root)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lueEquipmentCategoryId.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciEquipmentCategoryId)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.advancedSearchLookupEdit1View)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teModel.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciModel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teSerialNumber.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciSerialNumber)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dePurchaseDate.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dePurchaseDate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciPurchaseDate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sePurchaseAmount.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciPurchaseAmount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lueEquipmentStatusId.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciEquipmentStatusId)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.deWarrantyExpiryDate.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.deWarrantyExpiryDate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciWarrantyExpiryDate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.meNotes.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabbedControlGroup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcgNotes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciNotes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcgAssignments)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcgMaintenance)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciAssignments)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciMaintenance)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
