namespace MelsaTor.Win.Controls.Edit
{
    partial class xucRequest
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            layoutControl = new Framework.Win.Controls.Base.LayoutControlEx();
            Root = new DevExpress.XtraLayout.LayoutControlGroup();
            slueTransactorId = new Framework.Win.Controls.Editor.AdvancedSearchLookupEdit();
            lciTransactorId = new DevExpress.XtraLayout.LayoutControlItem();
            searchLookUpEdit1View = new DevExpress.XtraGrid.Views.Grid.GridView();
            slueRequestCategoryId = new Framework.Win.Controls.Editor.AdvancedSearchLookupEdit();
            lciRequestCategoryId = new DevExpress.XtraLayout.LayoutControlItem();
            gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            deDate = new DevExpress.XtraEditors.DateEdit();
            lciDate = new DevExpress.XtraLayout.LayoutControlItem();
            teTitle = new DevExpress.XtraEditors.TextEdit();
            lciTitle = new DevExpress.XtraLayout.LayoutControlItem();
            meNotes = new DevExpress.XtraEditors.MemoEdit();
            lciNotes = new DevExpress.XtraLayout.LayoutControlItem();
            ceRequestHistory = new Framework.Win.Controls.Editor.CollectionEditUserControl();
            lciRequestHistory = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)layoutControl).BeginInit();
            layoutControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)Root).BeginInit();
            ((System.ComponentModel.ISupportInitialize)slueTransactorId.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciTransactorId).BeginInit();
            ((System.ComponentModel.ISupportInitialize)searchLookUpEdit1View).BeginInit();
            ((System.ComponentModel.ISupportInitialize)slueRequestCategoryId.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciRequestCategoryId).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gridView1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)deDate.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)deDate.Properties.CalendarTimeProperties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciDate).BeginInit();
            ((System.ComponentModel.ISupportInitialize)teTitle.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciTitle).BeginInit();
            ((System.ComponentModel.ISupportInitialize)meNotes.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciNotes).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciRequestHistory).BeginInit();
            SuspendLayout();
            // 
            // layoutControl
            // 
            layoutControl.Controls.Add(ceRequestHistory);
            layoutControl.Controls.Add(meNotes);
            layoutControl.Controls.Add(teTitle);
            layoutControl.Controls.Add(deDate);
            layoutControl.Controls.Add(slueRequestCategoryId);
            layoutControl.Controls.Add(slueTransactorId);
            layoutControl.Dock = System.Windows.Forms.DockStyle.Fill;
            layoutControl.Location = new System.Drawing.Point(0, 0);
            layoutControl.Name = "layoutControl";
            layoutControl.Root = Root;
            layoutControl.Size = new System.Drawing.Size(893, 616);
            layoutControl.TabIndex = 0;
            layoutControl.Text = "layoutControl1";
            // 
            // Root
            // 
            Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.False;
            Root.GroupBordersVisible = false;
            Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { lciTransactorId, lciRequestCategoryId, lciDate, lciTitle, lciNotes, lciRequestHistory });
            Root.Name = "Root";
            Root.Size = new System.Drawing.Size(893, 616);
            Root.TextVisible = false;
            // 
            // slueTransactorId
            // 
            slueTransactorId.Location = new System.Drawing.Point(128, 12);
            slueTransactorId.Name = "slueTransactorId";
            slueTransactorId.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            slueTransactorId.Properties.PopupView = searchLookUpEdit1View;
            slueTransactorId.Size = new System.Drawing.Size(753, 20);
            slueTransactorId.StyleController = layoutControl;
            slueTransactorId.TabIndex = 4;
            slueTransactorId.Tag = "TransactorId";
            // 
            // lciTransactorId
            // 
            lciTransactorId.Control = slueTransactorId;
            lciTransactorId.Location = new System.Drawing.Point(0, 0);
            lciTransactorId.Name = "lciTransactorId";
            lciTransactorId.Size = new System.Drawing.Size(873, 24);
            lciTransactorId.TextSize = new System.Drawing.Size(104, 13);
            // 
            // searchLookUpEdit1View
            // 
            searchLookUpEdit1View.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            searchLookUpEdit1View.Name = "searchLookUpEdit1View";
            searchLookUpEdit1View.OptionsSelection.EnableAppearanceFocusedCell = false;
            searchLookUpEdit1View.OptionsView.ShowGroupPanel = false;
            // 
            // slueRequestCategoryId
            // 
            slueRequestCategoryId.Location = new System.Drawing.Point(128, 36);
            slueRequestCategoryId.Name = "slueRequestCategoryId";
            slueRequestCategoryId.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            slueRequestCategoryId.Properties.PopupView = gridView1;
            slueRequestCategoryId.Size = new System.Drawing.Size(753, 20);
            slueRequestCategoryId.StyleController = layoutControl;
            slueRequestCategoryId.TabIndex = 5;
            slueRequestCategoryId.Tag = "RequestCategoryId";
            // 
            // lciRequestCategoryId
            // 
            lciRequestCategoryId.Control = slueRequestCategoryId;
            lciRequestCategoryId.Location = new System.Drawing.Point(0, 24);
            lciRequestCategoryId.Name = "lciRequestCategoryId";
            lciRequestCategoryId.Size = new System.Drawing.Size(873, 24);
            lciRequestCategoryId.TextSize = new System.Drawing.Size(104, 13);
            // 
            // gridView1
            // 
            gridView1.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            gridView1.Name = "gridView1";
            gridView1.OptionsSelection.EnableAppearanceFocusedCell = false;
            gridView1.OptionsView.ShowGroupPanel = false;
            // 
            // deDate
            // 
            deDate.EditValue = null;
            deDate.Location = new System.Drawing.Point(128, 60);
            deDate.Name = "deDate";
            deDate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            deDate.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            deDate.Size = new System.Drawing.Size(753, 20);
            deDate.StyleController = layoutControl;
            deDate.TabIndex = 6;
            deDate.Tag = "Date";
            // 
            // lciDate
            // 
            lciDate.Control = deDate;
            lciDate.Location = new System.Drawing.Point(0, 48);
            lciDate.Name = "lciDate";
            lciDate.Size = new System.Drawing.Size(873, 24);
            lciDate.TextSize = new System.Drawing.Size(104, 13);
            // 
            // teTitle
            // 
            teTitle.Location = new System.Drawing.Point(128, 84);
            teTitle.Name = "teTitle";
            teTitle.Size = new System.Drawing.Size(753, 20);
            teTitle.StyleController = layoutControl;
            teTitle.TabIndex = 7;
            teTitle.Tag = "Title";
            // 
            // lciTitle
            // 
            lciTitle.Control = teTitle;
            lciTitle.Location = new System.Drawing.Point(0, 72);
            lciTitle.Name = "lciTitle";
            lciTitle.Size = new System.Drawing.Size(873, 24);
            lciTitle.TextSize = new System.Drawing.Size(104, 13);
            // 
            // meNotes
            // 
            meNotes.Location = new System.Drawing.Point(128, 108);
            meNotes.Name = "meNotes";
            meNotes.Size = new System.Drawing.Size(753, 134);
            meNotes.StyleController = layoutControl;
            meNotes.TabIndex = 8;
            meNotes.Tag = "Notes";
            // 
            // lciNotes
            // 
            lciNotes.Control = meNotes;
            lciNotes.Location = new System.Drawing.Point(0, 96);
            lciNotes.Name = "lciNotes";
            lciNotes.Size = new System.Drawing.Size(873, 138);
            lciNotes.TextSize = new System.Drawing.Size(104, 13);
            // 
            // ceRequestHistory
            // 
            ceRequestHistory.DataSource = null;
            ceRequestHistory.Location = new System.Drawing.Point(12, 262);
            ceRequestHistory.Mode = Framework.Enums.CollectionEditMode.None;
            ceRequestHistory.Name = "ceRequestHistory";
            ceRequestHistory.SelectCriteria = null;
            ceRequestHistory.Size = new System.Drawing.Size(869, 342);
            ceRequestHistory.TabIndex = 9;
            ceRequestHistory.Tag = "RequestHistory";
            // 
            // lciRequestHistory
            // 
            lciRequestHistory.Control = ceRequestHistory;
            lciRequestHistory.Location = new System.Drawing.Point(0, 234);
            lciRequestHistory.Name = "lciRequestHistory";
            lciRequestHistory.Size = new System.Drawing.Size(873, 362);
            lciRequestHistory.TextLocation = DevExpress.Utils.Locations.Top;
            lciRequestHistory.TextSize = new System.Drawing.Size(104, 13);
            // 
            // xucRequest
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(layoutControl);
            Name = "xucRequest";
            Size = new System.Drawing.Size(893, 616);
            ((System.ComponentModel.ISupportInitialize)layoutControl).EndInit();
            layoutControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)Root).EndInit();
            ((System.ComponentModel.ISupportInitialize)slueTransactorId.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciTransactorId).EndInit();
            ((System.ComponentModel.ISupportInitialize)searchLookUpEdit1View).EndInit();
            ((System.ComponentModel.ISupportInitialize)slueRequestCategoryId.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciRequestCategoryId).EndInit();
            ((System.ComponentModel.ISupportInitialize)gridView1).EndInit();
            ((System.ComponentModel.ISupportInitialize)deDate.Properties.CalendarTimeProperties).EndInit();
            ((System.ComponentModel.ISupportInitialize)deDate.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciDate).EndInit();
            ((System.ComponentModel.ISupportInitialize)teTitle.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciTitle).EndInit();
            ((System.ComponentModel.ISupportInitialize)meNotes.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciNotes).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciRequestHistory).EndInit();
            ResumeLayout(false);
        }

        #endregion
        private Framework.Win.Controls.Base.LayoutControlEx layoutControl;
        private DevExpress.XtraLayout.LayoutControlGroup Root;
        private Framework.Win.Controls.Editor.CollectionEditUserControl ceRequestHistory;
        private DevExpress.XtraEditors.MemoEdit meNotes;
        private DevExpress.XtraEditors.TextEdit teTitle;
        private DevExpress.XtraEditors.DateEdit deDate;
        private Framework.Win.Controls.Editor.AdvancedSearchLookupEdit slueRequestCategoryId;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private Framework.Win.Controls.Editor.AdvancedSearchLookupEdit slueTransactorId;
        private DevExpress.XtraGrid.Views.Grid.GridView searchLookUpEdit1View;
        private DevExpress.XtraLayout.LayoutControlItem lciTransactorId;
        private DevExpress.XtraLayout.LayoutControlItem lciRequestCategoryId;
        private DevExpress.XtraLayout.LayoutControlItem lciDate;
        private DevExpress.XtraLayout.LayoutControlItem lciTitle;
        private DevExpress.XtraLayout.LayoutControlItem lciNotes;
        private DevExpress.XtraLayout.LayoutControlItem lciRequestHistory;
    }
}
