using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraLayout;
using Framework.Win.Controls.Base;
using Framework.Win.Controls.Editor;

namespace MelsaTor.Win.Controls.Edit
{
    partial class xucVoucherPacket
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            layoutControl = new Framework.Win.Controls.Base.LayoutControlEx();
            ceInstallments = new CollectionEditUserControl();
            ceVouchers = new CollectionEditUserControl();
            deDateReturned = new DevExpress.XtraEditors.DateEdit();
            slueTransactorId = new AdvancedSearchLookupEdit();
            searchLookUpEdit1View = new DevExpress.XtraGrid.Views.Grid.GridView();
            teRegCode = new DevExpress.XtraEditors.TextEdit();
            Root = new DevExpress.XtraLayout.LayoutControlGroup();
            lciRegCode = new DevExpress.XtraLayout.LayoutControlItem();
            lciTransactorId = new DevExpress.XtraLayout.LayoutControlItem();
            lciDateReturned = new DevExpress.XtraLayout.LayoutControlItem();
            tabbedControlGroup = new TabbedControlGroup();
            lcgVouchers = new LayoutControlGroup();
            lciVouchers = new LayoutControlItem();
            lcgInstallments = new LayoutControlGroup();
            lciInstallments = new LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)layoutControl).BeginInit();
            layoutControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)deDateReturned.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)deDateReturned.Properties.CalendarTimeProperties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)slueTransactorId.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)searchLookUpEdit1View).BeginInit();
            ((System.ComponentModel.ISupportInitialize)teRegCode.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)Root).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciRegCode).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciTransactorId).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciDateReturned).BeginInit();
            ((System.ComponentModel.ISupportInitialize)tabbedControlGroup).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcgVouchers).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciVouchers).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcgInstallments).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciInstallments).BeginInit();
            SuspendLayout();
            // 
            // layoutControl
            // 
            layoutControl.Controls.Add(ceInstallments);
            layoutControl.Controls.Add(ceVouchers);
            layoutControl.Controls.Add(deDateReturned);
            layoutControl.Controls.Add(slueTransactorId);
            layoutControl.Controls.Add(teRegCode);
            layoutControl.Dock = DockStyle.Fill;
            layoutControl.Location = new Point(0, 0);
            layoutControl.Name = "layoutControl";
            layoutControl.Root = Root;
            layoutControl.Size = new Size(936, 619);
            layoutControl.TabIndex = 0;
            layoutControl.Text = "layoutControl1";
            // 
            // ceInstallments
            // 
            ceInstallments.DataSource = null;
            ceInstallments.Location = new Point(32, 163);
            ceInstallments.Mode = Framework.Enums.CollectionEditMode.Insert;
            ceInstallments.Name = "ceInstallments";
            ceInstallments.ParentItem = null;
            ceInstallments.SelectCriteria = null;
            ceInstallments.Size = new Size(872, 424);
            ceInstallments.TabIndex = 8;
            ceInstallments.Tag = "Installments";
            // 
            // ceVouchers
            // 
            ceVouchers.DataSource = null;
            ceVouchers.Location = new Point(32, 163);
            ceVouchers.Mode = Framework.Enums.CollectionEditMode.Insert;
            ceVouchers.Name = "ceVouchers";
            ceVouchers.ParentItem = null;
            ceVouchers.SelectCriteria = null;
            ceVouchers.Size = new Size(872, 424);
            ceVouchers.TabIndex = 7;
            ceVouchers.Tag = "Vouchers";
            // 
            // deDateReturned
            // 
            deDateReturned.EditValue = null;
            deDateReturned.Location = new Point(109, 84);
            deDateReturned.Name = "deDateReturned";
            deDateReturned.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            deDateReturned.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            deDateReturned.Size = new Size(811, 28);
            deDateReturned.StyleController = layoutControl;
            deDateReturned.TabIndex = 6;
            deDateReturned.Tag = "DateReturned";
            // 
            // slueTransactorId
            // 
            slueTransactorId.Location = new Point(109, 50);
            slueTransactorId.Name = "slueTransactorId";
            slueTransactorId.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            slueTransactorId.Properties.PopupView = searchLookUpEdit1View;
            slueTransactorId.Size = new Size(811, 28);
            slueTransactorId.StyleController = layoutControl;
            slueTransactorId.TabIndex = 5;
            slueTransactorId.Tag = "TransactorId";
            // 
            // searchLookUpEdit1View
            // 
            searchLookUpEdit1View.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            searchLookUpEdit1View.Name = "searchLookUpEdit1View";
            searchLookUpEdit1View.OptionsSelection.EnableAppearanceFocusedCell = false;
            searchLookUpEdit1View.OptionsView.ShowGroupPanel = false;
            // 
            // teRegCode
            // 
            teRegCode.Location = new Point(109, 16);
            teRegCode.Name = "teRegCode";
            teRegCode.Size = new Size(811, 28);
            teRegCode.StyleController = layoutControl;
            teRegCode.TabIndex = 4;
            teRegCode.Tag = "RegCode";
            // 
            // Root
            // 
            Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.False;
            Root.GroupBordersVisible = false;
            Root.Items.AddRange(new BaseLayoutItem[] { lciRegCode, lciTransactorId, lciDateReturned, tabbedControlGroup });
            Root.Name = "Root";
            Root.Size = new Size(936, 619);
            Root.TextVisible = false;
            // 
            // lciRegCode
            // 
            lciRegCode.Control = teRegCode;
            lciRegCode.Location = new Point(0, 0);
            lciRegCode.Name = "lciRegCode";
            lciRegCode.Size = new Size(910, 34);
            lciRegCode.TextSize = new Size(77, 13);
            // 
            // lciTransactorId
            // 
            lciTransactorId.Control = slueTransactorId;
            lciTransactorId.Location = new Point(0, 34);
            lciTransactorId.Name = "lciTransactorId";
            lciTransactorId.Size = new Size(910, 34);
            lciTransactorId.TextSize = new Size(77, 13);
            // 
            // lciDateReturned
            // 
            lciDateReturned.Control = deDateReturned;
            lciDateReturned.Location = new Point(0, 68);
            lciDateReturned.Name = "lciDateReturned";
            lciDateReturned.Size = new Size(910, 34);
            lciDateReturned.TextSize = new Size(77, 13);
            // 
            // tabbedControlGroup
            // 
            tabbedControlGroup.Location = new Point(0, 102);
            tabbedControlGroup.Name = "tabbedControlGroup";
            tabbedControlGroup.SelectedTabPage = lcgInstallments;
            tabbedControlGroup.Size = new Size(910, 491);
            tabbedControlGroup.TabPages.AddRange(new BaseLayoutItem[] { lcgVouchers, lcgInstallments });
            // 
            // lcgVouchers
            // 
            lcgVouchers.Items.AddRange(new BaseLayoutItem[] { lciVouchers });
            lcgVouchers.Location = new Point(0, 0);
            lcgVouchers.Name = "lcgVouchers";
            lcgVouchers.Size = new Size(878, 430);
            lcgVouchers.Text = "Διατακτικές";
            // 
            // lciVouchers
            // 
            lciVouchers.Control = ceVouchers;
            lciVouchers.Location = new Point(0, 0);
            lciVouchers.Name = "lciVouchers";
            lciVouchers.Size = new Size(878, 430);
            lciVouchers.TextLocation = DevExpress.Utils.Locations.Top;
            lciVouchers.TextVisible = false;
            // 
            // lcgInstallments
            // 
            lcgInstallments.Items.AddRange(new BaseLayoutItem[] { lciInstallments });
            lcgInstallments.Location = new Point(0, 0);
            lcgInstallments.Name = "lcgInstallments";
            lcgInstallments.Size = new Size(878, 430);
            lcgInstallments.Text = "Δόσεις";
            // 
            // lciInstallments
            // 
            lciInstallments.Control = ceInstallments;
            lciInstallments.Location = new Point(0, 0);
            lciInstallments.Name = "lciInstallments";
            lciInstallments.Size = new Size(878, 430);
            lciInstallments.TextVisible = false;
            // 
            // xucVoucherPacket
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(layoutControl);
            Name = "xucVoucherPacket";
            Size = new Size(936, 619);
            ((System.ComponentModel.ISupportInitialize)layoutControl).EndInit();
            layoutControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)deDateReturned.Properties.CalendarTimeProperties).EndInit();
            ((System.ComponentModel.ISupportInitialize)deDateReturned.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)slueTransactorId.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)searchLookUpEdit1View).EndInit();
            ((System.ComponentModel.ISupportInitialize)teRegCode.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)Root).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciRegCode).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciTransactorId).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciDateReturned).EndInit();
            ((System.ComponentModel.ISupportInitialize)tabbedControlGroup).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcgVouchers).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciVouchers).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcgInstallments).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciInstallments).EndInit();
            ResumeLayout(false);
        }

        #endregion

        private LayoutControlEx layoutControl;
        private LayoutControlGroup Root;
        private DevExpress.XtraEditors.TextEdit teRegCode;
        private LayoutControlItem lciRegCode;
        private AdvancedSearchLookupEdit slueTransactorId;
        private DevExpress.XtraGrid.Views.Grid.GridView searchLookUpEdit1View;
        private LayoutControlItem lciTransactorId;
        private CollectionEditUserControl ceVouchers;
        private DevExpress.XtraEditors.DateEdit deDateReturned;
        private LayoutControlItem lciDateReturned;
        private TabbedControlGroup tabbedControlGroup;
        private LayoutControlGroup lcgVouchers;
        private LayoutControlItem lciVouchers;
        private LayoutControlGroup lcgInstallments;
        private CollectionEditUserControl ceInstallments;
        private LayoutControlItem lciInstallments;
    }
}
