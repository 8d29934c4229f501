namespace MelsaTor.Win.Controls.Edit
{
    partial class xucVoucher
    {
        private System.ComponentModel.IContainer components = null;

        private Framework.Win.Controls.Base.LayoutControlEx layoutControl;
        private DevExpress.XtraLayout.LayoutControlGroup Root;
        private DevExpress.XtraEditors.TextEdit teRegCode;
        private DevExpress.XtraLayout.LayoutControlItem lciRegCode;
        private DevExpress.XtraEditors.SpinEdit sePayroll;
        private DevExpress.XtraLayout.LayoutControlItem lciPayroll;
        private DevExpress.XtraEditors.SpinEdit seMaxAmount;
        private DevExpress.XtraLayout.LayoutControlItem lciMaxAmount;
        private DevExpress.XtraEditors.SpinEdit seRemain;
        private DevExpress.XtraLayout.LayoutControlItem lciRemain;
        private DevExpress.XtraEditors.SpinEdit seUnused;
        private DevExpress.XtraLayout.LayoutControlItem lciUnused;
        private DevExpress.XtraEditors.SpinEdit seTotal;
        private DevExpress.XtraLayout.LayoutControlItem lciTotal;
        private DevExpress.XtraEditors.DateEdit deDateIssued;
        private DevExpress.XtraLayout.LayoutControlItem lciDateIssued;
        private DevExpress.XtraEditors.SpinEdit seAmountIssued;
        private DevExpress.XtraLayout.LayoutControlItem lciAmountIssued;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem2;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem3;
        private DevExpress.XtraGrid.Views.Grid.GridView dbLookupEdit1View;
        private Framework.Win.Controls.Editor.AdvancedSearchLookupEdit glueMember;
        private DevExpress.XtraGrid.Views.Grid.GridView gridLookUpEdit1View;
        private DevExpress.XtraLayout.LayoutControlItem lciMember;
        private DevExpress.XtraEditors.TextEdit teMember;
        private DevExpress.XtraLayout.LayoutControlItem lciMemberString;
        private DevExpress.XtraEditors.DateEdit deExpirationDate;
        private DevExpress.XtraLayout.LayoutControlItem lciExpirationDate;
        private Framework.Win.Controls.Editor.EnumComboBoxEdit ecmbStatus;
        private DevExpress.XtraLayout.LayoutControlItem lciStatus;
        private DevExpress.XtraEditors.DateEdit deApprovalPresidentDate;
        private DevExpress.XtraEditors.ToggleSwitch tsApprovalPresident;
        private DevExpress.XtraLayout.LayoutControlItem lciApprovalPresident;
        private DevExpress.XtraLayout.LayoutControlItem lciApprovalPresidentDate;
        private DevExpress.XtraEditors.DateEdit deApprovalGSecretaryDate;
        private DevExpress.XtraEditors.ToggleSwitch tsApprovalGSecretary;
        private DevExpress.XtraLayout.LayoutControlItem lciApprovalGSecretary;
        private DevExpress.XtraLayout.LayoutControlItem lciApprovalGSecretaryDate;
        private DevExpress.XtraLayout.LayoutControlGroup lcgApprovals;
        private DevExpress.XtraEditors.SpinEdit seAmountUsed;
        private DevExpress.XtraEditors.DateEdit deDateUsed;
        private DevExpress.XtraLayout.LayoutControlItem lciDateUsed;
        private DevExpress.XtraLayout.LayoutControlItem lciAmountUsed;
        private DevExpress.XtraEditors.TextEdit teVoucherPacketName;
        private DevExpress.XtraEditors.TextEdit teInvoiceNo;
        private DevExpress.XtraLayout.LayoutControlItem lciInvoiceNo;
        private DevExpress.XtraLayout.LayoutControlItem lciVoucherPacketName;
        private DevExpress.XtraLayout.LayoutControlGroup lcgPurchase;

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
            teMember = new DevExpress.XtraEditors.TextEdit();
            glueMember = new Framework.Win.Controls.Editor.AdvancedSearchLookupEdit();
            gridLookUpEdit1View = new DevExpress.XtraGrid.Views.Grid.GridView();
            seAmountIssued = new DevExpress.XtraEditors.SpinEdit();
            deDateIssued = new DevExpress.XtraEditors.DateEdit();
            seTotal = new DevExpress.XtraEditors.SpinEdit();
            seUnused = new DevExpress.XtraEditors.SpinEdit();
            seRemain = new DevExpress.XtraEditors.SpinEdit();
            seMaxAmount = new DevExpress.XtraEditors.SpinEdit();
            sePayroll = new DevExpress.XtraEditors.SpinEdit();
            teRegCode = new DevExpress.XtraEditors.TextEdit();
            Root = new DevExpress.XtraLayout.LayoutControlGroup();
            lciRegCode = new DevExpress.XtraLayout.LayoutControlItem();
            lciPayroll = new DevExpress.XtraLayout.LayoutControlItem();
            lciRemain = new DevExpress.XtraLayout.LayoutControlItem();
            lciTotal = new DevExpress.XtraLayout.LayoutControlItem();
            lciDateIssued = new DevExpress.XtraLayout.LayoutControlItem();
            lciAmountIssued = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem2 = new DevExpress.XtraLayout.EmptySpaceItem();
            lciMaxAmount = new DevExpress.XtraLayout.LayoutControlItem();
            lciUnused = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem3 = new DevExpress.XtraLayout.EmptySpaceItem();
            lciMember = new DevExpress.XtraLayout.LayoutControlItem();
            lciMemberString = new DevExpress.XtraLayout.LayoutControlItem();
            dbLookupEdit1View = new DevExpress.XtraGrid.Views.Grid.GridView();
            deExpirationDate = new DevExpress.XtraEditors.DateEdit();
            lciExpirationDate = new DevExpress.XtraLayout.LayoutControlItem();
            ecmbStatus = new Framework.Win.Controls.Editor.EnumComboBoxEdit();
            lciStatus = new DevExpress.XtraLayout.LayoutControlItem();
            tsApprovalPresident = new DevExpress.XtraEditors.ToggleSwitch();
            lciApprovalPresident = new DevExpress.XtraLayout.LayoutControlItem();
            deApprovalPresidentDate = new DevExpress.XtraEditors.DateEdit();
            lciApprovalPresidentDate = new DevExpress.XtraLayout.LayoutControlItem();
            tsApprovalGSecretary = new DevExpress.XtraEditors.ToggleSwitch();
            lciApprovalGSecretary = new DevExpress.XtraLayout.LayoutControlItem();
            deApprovalGSecretaryDate = new DevExpress.XtraEditors.DateEdit();
            lciApprovalGSecretaryDate = new DevExpress.XtraLayout.LayoutControlItem();
            lcgApprovals = new DevExpress.XtraLayout.LayoutControlGroup();
            deDateUsed = new DevExpress.XtraEditors.DateEdit();
            lciDateUsed = new DevExpress.XtraLayout.LayoutControlItem();
            seAmountUsed = new DevExpress.XtraEditors.SpinEdit();
            lciAmountUsed = new DevExpress.XtraLayout.LayoutControlItem();
            teInvoiceNo = new DevExpress.XtraEditors.TextEdit();
            lciInvoiceNo = new DevExpress.XtraLayout.LayoutControlItem();
            teVoucherPacketName = new DevExpress.XtraEditors.TextEdit();
            lciVoucherPacketName = new DevExpress.XtraLayout.LayoutControlItem();
            lcgPurchase = new DevExpress.XtraLayout.LayoutControlGroup();
            ((System.ComponentModel.ISupportInitialize)layoutControl).BeginInit();
            layoutControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)teMember.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)glueMember.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gridLookUpEdit1View).BeginInit();
            ((System.ComponentModel.ISupportInitialize)seAmountIssued.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)deDateIssued.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)deDateIssued.Properties.CalendarTimeProperties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)seTotal.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)seUnused.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)seRemain.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)seMaxAmount.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)sePayroll.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)teRegCode.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)Root).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciRegCode).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciPayroll).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciRemain).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciTotal).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciDateIssued).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciAmountIssued).BeginInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem2).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciMaxAmount).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciUnused).BeginInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem3).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciMember).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciMemberString).BeginInit();
            ((System.ComponentModel.ISupportInitialize)dbLookupEdit1View).BeginInit();
            ((System.ComponentModel.ISupportInitialize)deExpirationDate.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)deExpirationDate.Properties.CalendarTimeProperties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciExpirationDate).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ecmbStatus.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciStatus).BeginInit();
            ((System.ComponentModel.ISupportInitialize)tsApprovalPresident.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciApprovalPresident).BeginInit();
            ((System.ComponentModel.ISupportInitialize)deApprovalPresidentDate.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)deApprovalPresidentDate.Properties.CalendarTimeProperties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciApprovalPresidentDate).BeginInit();
            ((System.ComponentModel.ISupportInitialize)tsApprovalGSecretary.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciApprovalGSecretary).BeginInit();
            ((System.ComponentModel.ISupportInitialize)deApprovalGSecretaryDate.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)deApprovalGSecretaryDate.Properties.CalendarTimeProperties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciApprovalGSecretaryDate).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcgApprovals).BeginInit();
            ((System.ComponentModel.ISupportInitialize)deDateUsed.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)deDateUsed.Properties.CalendarTimeProperties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciDateUsed).BeginInit();
            ((System.ComponentModel.ISupportInitialize)seAmountUsed.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciAmountUsed).BeginInit();
            ((System.ComponentModel.ISupportInitialize)teInvoiceNo.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciInvoiceNo).BeginInit();
            ((System.ComponentModel.ISupportInitialize)teVoucherPacketName.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciVoucherPacketName).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcgPurchase).BeginInit();
            SuspendLayout();
            // 
            // layoutControl
            // 
            layoutControl.Controls.Add(teVoucherPacketName);
            layoutControl.Controls.Add(teInvoiceNo);
            layoutControl.Controls.Add(seAmountUsed);
            layoutControl.Controls.Add(deDateUsed);
            layoutControl.Controls.Add(deApprovalGSecretaryDate);
            layoutControl.Controls.Add(tsApprovalGSecretary);
            layoutControl.Controls.Add(deApprovalPresidentDate);
            layoutControl.Controls.Add(tsApprovalPresident);
            layoutControl.Controls.Add(ecmbStatus);
            layoutControl.Controls.Add(deExpirationDate);
            layoutControl.Controls.Add(teMember);
            layoutControl.Controls.Add(glueMember);
            layoutControl.Controls.Add(seAmountIssued);
            layoutControl.Controls.Add(deDateIssued);
            layoutControl.Controls.Add(seTotal);
            layoutControl.Controls.Add(seUnused);
            layoutControl.Controls.Add(seRemain);
            layoutControl.Controls.Add(seMaxAmount);
            layoutControl.Controls.Add(sePayroll);
            layoutControl.Controls.Add(teRegCode);
            layoutControl.Dock = System.Windows.Forms.DockStyle.Fill;
            layoutControl.Location = new System.Drawing.Point(0, 0);
            layoutControl.Name = "layoutControl";
            layoutControl.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(735, 0, 650, 400);
            layoutControl.Root = Root;
            layoutControl.Size = new System.Drawing.Size(593, 428);
            layoutControl.TabIndex = 0;
            layoutControl.Text = "layoutControl1";
            // 
            // teMember
            // 
            teMember.Location = new System.Drawing.Point(153, 60);
            teMember.Name = "teMember";
            teMember.Size = new System.Drawing.Size(428, 20);
            teMember.StyleController = layoutControl;
            teMember.TabIndex = 18;
            teMember.Enabled = false;
            // 
            // glueMember
            // 
            glueMember.Filter = null;
            glueMember.Location = new System.Drawing.Point(153, 36);
            glueMember.Name = "glueMember";
            glueMember.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            glueMember.Properties.NullText = "";
            glueMember.Properties.PopupView = gridLookUpEdit1View;
            glueMember.Size = new System.Drawing.Size(428, 20);
            glueMember.StyleController = layoutControl;
            glueMember.TabIndex = 17;
            glueMember.Tag = "TransactorId";
            glueMember.EditValueChanged += lueMember_EditValueChanged;
            // 
            // gridLookUpEdit1View
            // 
            gridLookUpEdit1View.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            gridLookUpEdit1View.Name = "gridLookUpEdit1View";
            gridLookUpEdit1View.OptionsSelection.EnableAppearanceFocusedCell = false;
            gridLookUpEdit1View.OptionsView.ShowGroupPanel = false;
            // 
            // seAmountIssued
            // 
            seAmountIssued.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            seAmountIssued.Location = new System.Drawing.Point(439, 156);
            seAmountIssued.Name = "seAmountIssued";
            seAmountIssued.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            seAmountIssued.Size = new System.Drawing.Size(142, 20);
            seAmountIssued.StyleController = layoutControl;
            seAmountIssued.TabIndex = 16;
            seAmountIssued.Tag = "AmountIssued";
            // 
            // deDateIssued
            // 
            deDateIssued.EditValue = null;
            deDateIssued.Location = new System.Drawing.Point(153, 156);
            deDateIssued.Name = "deDateIssued";
            deDateIssued.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            deDateIssued.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            deDateIssued.Size = new System.Drawing.Size(141, 20);
            deDateIssued.StyleController = layoutControl;
            deDateIssued.TabIndex = 15;
            deDateIssued.Tag = "DateIssued";
            // 
            // seTotal
            // 
            seTotal.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            seTotal.Location = new System.Drawing.Point(439, 132);
            seTotal.Name = "seTotal";
            seTotal.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            seTotal.Properties.ReadOnly = true;
            seTotal.Size = new System.Drawing.Size(142, 20);
            seTotal.StyleController = layoutControl;
            seTotal.TabIndex = 14;
            seTotal.Tag = "Total";
            // 
            // seUnused
            // 
            seUnused.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            seUnused.Location = new System.Drawing.Point(439, 108);
            seUnused.Name = "seUnused";
            seUnused.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            seUnused.Properties.ReadOnly = true;
            seUnused.Size = new System.Drawing.Size(142, 20);
            seUnused.StyleController = layoutControl;
            seUnused.TabIndex = 13;
            seUnused.Tag = "Unused";
            // 
            // seRemain
            // 
            seRemain.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            seRemain.Location = new System.Drawing.Point(153, 108);
            seRemain.Name = "seRemain";
            seRemain.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            seRemain.Properties.ReadOnly = true;
            seRemain.Size = new System.Drawing.Size(141, 20);
            seRemain.StyleController = layoutControl;
            seRemain.TabIndex = 12;
            seRemain.Tag = "Remain";
            // 
            // seMaxAmount
            // 
            seMaxAmount.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            seMaxAmount.Location = new System.Drawing.Point(439, 84);
            seMaxAmount.Name = "seMaxAmount";
            seMaxAmount.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            seMaxAmount.Properties.ReadOnly = true;
            seMaxAmount.Size = new System.Drawing.Size(142, 20);
            seMaxAmount.StyleController = layoutControl;
            seMaxAmount.TabIndex = 11;
            seMaxAmount.Tag = "MaxAmount";
            // 
            // sePayroll
            // 
            sePayroll.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            sePayroll.Location = new System.Drawing.Point(153, 84);
            sePayroll.Name = "sePayroll";
            sePayroll.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            sePayroll.Properties.ReadOnly = true;
            sePayroll.Size = new System.Drawing.Size(141, 20);
            sePayroll.StyleController = layoutControl;
            sePayroll.TabIndex = 10;
            sePayroll.Tag = "PayrollAmount";
            // 
            // teRegCode
            // 
            teRegCode.Location = new System.Drawing.Point(153, 12);
            teRegCode.Name = "teRegCode";
            teRegCode.Size = new System.Drawing.Size(99, 20);
            teRegCode.StyleController = layoutControl;
            teRegCode.TabIndex = 4;
            teRegCode.Tag = "RegCode";
            // 
            // Root
            // 
            Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            Root.GroupBordersVisible = false;
            Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { lciRegCode, lciPayroll, lciRemain, lciTotal, lciDateIssued, lciAmountIssued, emptySpaceItem2, lciMaxAmount, lciUnused, emptySpaceItem3, lciMember, lciMemberString, lciExpirationDate, lciStatus, lcgApprovals, lcgPurchase });
            Root.Name = "Root";
            Root.Size = new System.Drawing.Size(593, 428);
            Root.TextVisible = false;
            // 
            // lciRegCode
            // 
            lciRegCode.Control = teRegCode;
            lciRegCode.Location = new System.Drawing.Point(0, 0);
            lciRegCode.Name = "lciRegCode";
            lciRegCode.Size = new System.Drawing.Size(244, 24);
            lciRegCode.Text = "Κωδικός:";
            lciRegCode.TextSize = new System.Drawing.Size(129, 13);
            // 
            // lciPayroll
            // 
            lciPayroll.Control = sePayroll;
            lciPayroll.Location = new System.Drawing.Point(0, 72);
            lciPayroll.Name = "lciPayroll";
            lciPayroll.Size = new System.Drawing.Size(286, 24);
            lciPayroll.TextSize = new System.Drawing.Size(129, 13);
            // 
            // lciRemain
            // 
            lciRemain.Control = seRemain;
            lciRemain.Location = new System.Drawing.Point(0, 96);
            lciRemain.Name = "lciRemain";
            lciRemain.Size = new System.Drawing.Size(286, 24);
            lciRemain.TextSize = new System.Drawing.Size(129, 13);
            // 
            // lciTotal
            // 
            lciTotal.Control = seTotal;
            lciTotal.Location = new System.Drawing.Point(286, 120);
            lciTotal.Name = "lciTotal";
            lciTotal.Size = new System.Drawing.Size(287, 24);
            lciTotal.TextSize = new System.Drawing.Size(129, 13);
            // 
            // lciDateIssued
            // 
            lciDateIssued.Control = deDateIssued;
            lciDateIssued.Location = new System.Drawing.Point(0, 144);
            lciDateIssued.Name = "lciDateIssued";
            lciDateIssued.Size = new System.Drawing.Size(286, 24);
            lciDateIssued.TextSize = new System.Drawing.Size(129, 13);
            // 
            // lciAmountIssued
            // 
            lciAmountIssued.Control = seAmountIssued;
            lciAmountIssued.Location = new System.Drawing.Point(286, 144);
            lciAmountIssued.Name = "lciAmountIssued";
            lciAmountIssued.Size = new System.Drawing.Size(287, 48);
            lciAmountIssued.TextSize = new System.Drawing.Size(129, 13);
            // 
            // emptySpaceItem2
            // 
            emptySpaceItem2.Location = new System.Drawing.Point(244, 0);
            emptySpaceItem2.Name = "emptySpaceItem2";
            emptySpaceItem2.Size = new System.Drawing.Size(329, 24);
            // 
            // lciMaxAmount
            // 
            lciMaxAmount.Control = seMaxAmount;
            lciMaxAmount.Location = new System.Drawing.Point(286, 72);
            lciMaxAmount.Name = "lciMaxAmount";
            lciMaxAmount.Size = new System.Drawing.Size(287, 24);
            lciMaxAmount.TextSize = new System.Drawing.Size(129, 13);
            // 
            // lciUnused
            // 
            lciUnused.Control = seUnused;
            lciUnused.Location = new System.Drawing.Point(286, 96);
            lciUnused.Name = "lciUnused";
            lciUnused.Size = new System.Drawing.Size(287, 24);
            lciUnused.TextSize = new System.Drawing.Size(129, 13);
            // 
            // emptySpaceItem3
            // 
            emptySpaceItem3.Location = new System.Drawing.Point(0, 120);
            emptySpaceItem3.Name = "emptySpaceItem3";
            emptySpaceItem3.Size = new System.Drawing.Size(286, 24);
            // 
            // lciMember
            // 
            lciMember.Control = glueMember;
            lciMember.Location = new System.Drawing.Point(0, 24);
            lciMember.Name = "lciMember";
            lciMember.Size = new System.Drawing.Size(573, 24);
            lciMember.TextSize = new System.Drawing.Size(129, 13);
            // 
            // lciMemberString
            // 
            lciMemberString.Control = teMember;
            lciMemberString.Location = new System.Drawing.Point(0, 48);
            lciMemberString.Name = "lciMemberString";
            lciMemberString.Size = new System.Drawing.Size(573, 24);
            lciMemberString.Text = "Μέλος:";
            lciMemberString.TextSize = new System.Drawing.Size(129, 13);
            // 
            // dbLookupEdit1View
            // 
            dbLookupEdit1View.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            dbLookupEdit1View.Name = "dbLookupEdit1View";
            dbLookupEdit1View.OptionsSelection.EnableAppearanceFocusedCell = false;
            dbLookupEdit1View.OptionsView.ShowGroupPanel = false;
            // 
            // deExpirationDate
            // 
            deExpirationDate.EditValue = null;
            deExpirationDate.Location = new System.Drawing.Point(153, 180);
            deExpirationDate.Name = "deExpirationDate";
            deExpirationDate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            deExpirationDate.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            deExpirationDate.Size = new System.Drawing.Size(141, 20);
            deExpirationDate.StyleController = layoutControl;
            deExpirationDate.TabIndex = 19;
            deExpirationDate.Tag = "ExpirationDate";
            // 
            // lciExpirationDate
            // 
            lciExpirationDate.Control = deExpirationDate;
            lciExpirationDate.Location = new System.Drawing.Point(0, 168);
            lciExpirationDate.Name = "lciExpirationDate";
            lciExpirationDate.Size = new System.Drawing.Size(286, 24);
            lciExpirationDate.TextSize = new System.Drawing.Size(129, 13);
            // 
            // ecmbStatus
            // 
            ecmbStatus.Location = new System.Drawing.Point(153, 204);
            ecmbStatus.Name = "ecmbStatus";
            ecmbStatus.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            ecmbStatus.Size = new System.Drawing.Size(428, 20);
            ecmbStatus.StyleController = layoutControl;
            ecmbStatus.TabIndex = 20;
            ecmbStatus.Tag = "Status";
            // 
            // lciStatus
            // 
            lciStatus.Control = ecmbStatus;
            lciStatus.Location = new System.Drawing.Point(0, 192);
            lciStatus.Name = "lciStatus";
            lciStatus.Size = new System.Drawing.Size(573, 24);
            lciStatus.TextSize = new System.Drawing.Size(129, 13);
            // 
            // tsApprovalPresident
            // 
            tsApprovalPresident.Location = new System.Drawing.Point(165, 261);
            tsApprovalPresident.Name = "tsApprovalPresident";
            tsApprovalPresident.Properties.OffText = "Off";
            tsApprovalPresident.Properties.OnText = "On";
            tsApprovalPresident.Properties.ShowText = false;
            tsApprovalPresident.Size = new System.Drawing.Size(129, 18);
            tsApprovalPresident.StyleController = layoutControl;
            tsApprovalPresident.TabIndex = 21;
            tsApprovalPresident.Tag = "ApprovalPresident";
            // 
            // lciApprovalPresident
            // 
            lciApprovalPresident.Control = tsApprovalPresident;
            lciApprovalPresident.Location = new System.Drawing.Point(0, 0);
            lciApprovalPresident.Name = "lciApprovalPresident";
            lciApprovalPresident.Size = new System.Drawing.Size(274, 22);
            lciApprovalPresident.TextSize = new System.Drawing.Size(129, 13);
            // 
            // deApprovalPresidentDate
            // 
            deApprovalPresidentDate.EditValue = null;
            deApprovalPresidentDate.Location = new System.Drawing.Point(439, 261);
            deApprovalPresidentDate.Name = "deApprovalPresidentDate";
            deApprovalPresidentDate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            deApprovalPresidentDate.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            deApprovalPresidentDate.Size = new System.Drawing.Size(130, 20);
            deApprovalPresidentDate.StyleController = layoutControl;
            deApprovalPresidentDate.TabIndex = 22;
            deApprovalPresidentDate.Tag = "ApprovalPresidentDate";
            // 
            // lciApprovalPresidentDate
            // 
            lciApprovalPresidentDate.Control = deApprovalPresidentDate;
            lciApprovalPresidentDate.Location = new System.Drawing.Point(274, 0);
            lciApprovalPresidentDate.Name = "lciApprovalPresidentDate";
            lciApprovalPresidentDate.Size = new System.Drawing.Size(275, 24);
            lciApprovalPresidentDate.TextSize = new System.Drawing.Size(129, 13);
            // 
            // tsApprovalGSecretary
            // 
            tsApprovalGSecretary.Location = new System.Drawing.Point(165, 283);
            tsApprovalGSecretary.Name = "tsApprovalGSecretary";
            tsApprovalGSecretary.Properties.OffText = "Off";
            tsApprovalGSecretary.Properties.OnText = "On";
            tsApprovalGSecretary.Properties.ShowText = false;
            tsApprovalGSecretary.Size = new System.Drawing.Size(129, 18);
            tsApprovalGSecretary.StyleController = layoutControl;
            tsApprovalGSecretary.TabIndex = 23;
            tsApprovalGSecretary.Tag = "ApprovalGSecretary";
            // 
            // lciApprovalGSecretary
            // 
            lciApprovalGSecretary.Control = tsApprovalGSecretary;
            lciApprovalGSecretary.Location = new System.Drawing.Point(0, 22);
            lciApprovalGSecretary.Name = "lciApprovalGSecretary";
            lciApprovalGSecretary.Size = new System.Drawing.Size(274, 26);
            lciApprovalGSecretary.TextSize = new System.Drawing.Size(129, 13);
            // 
            // deApprovalGSecretaryDate
            // 
            deApprovalGSecretaryDate.EditValue = null;
            deApprovalGSecretaryDate.Location = new System.Drawing.Point(439, 285);
            deApprovalGSecretaryDate.Name = "deApprovalGSecretaryDate";
            deApprovalGSecretaryDate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            deApprovalGSecretaryDate.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            deApprovalGSecretaryDate.Size = new System.Drawing.Size(130, 20);
            deApprovalGSecretaryDate.StyleController = layoutControl;
            deApprovalGSecretaryDate.TabIndex = 24;
            deApprovalGSecretaryDate.Tag = "ApprovalGSecretaryDate";
            // 
            // lciApprovalGSecretaryDate
            // 
            lciApprovalGSecretaryDate.Control = deApprovalGSecretaryDate;
            lciApprovalGSecretaryDate.Location = new System.Drawing.Point(274, 24);
            lciApprovalGSecretaryDate.Name = "lciApprovalGSecretaryDate";
            lciApprovalGSecretaryDate.Size = new System.Drawing.Size(275, 24);
            lciApprovalGSecretaryDate.TextSize = new System.Drawing.Size(129, 13);
            // 
            // lcgApprovals
            // 
            lcgApprovals.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { lciApprovalGSecretaryDate, lciApprovalPresidentDate, lciApprovalGSecretary, lciApprovalPresident });
            lcgApprovals.Location = new System.Drawing.Point(0, 216);
            lcgApprovals.Name = "lcgApprovals";
            lcgApprovals.Size = new System.Drawing.Size(573, 93);
            lcgApprovals.Text = "Εγκρίσεις";
            // 
            // deDateUsed
            // 
            deDateUsed.EditValue = null;
            deDateUsed.Location = new System.Drawing.Point(165, 354);
            deDateUsed.Name = "deDateUsed";
            deDateUsed.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            deDateUsed.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            deDateUsed.Size = new System.Drawing.Size(129, 20);
            deDateUsed.StyleController = layoutControl;
            deDateUsed.TabIndex = 25;
            deDateUsed.Tag = "DateUsed";
            // 
            // lciDateUsed
            // 
            lciDateUsed.Control = deDateUsed;
            lciDateUsed.Location = new System.Drawing.Point(0, 0);
            lciDateUsed.Name = "lciDateUsed";
            lciDateUsed.Size = new System.Drawing.Size(274, 24);
            lciDateUsed.TextSize = new System.Drawing.Size(129, 13);
            // 
            // seAmountUsed
            // 
            seAmountUsed.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            seAmountUsed.Location = new System.Drawing.Point(439, 354);
            seAmountUsed.Name = "seAmountUsed";
            seAmountUsed.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            seAmountUsed.Size = new System.Drawing.Size(130, 20);
            seAmountUsed.StyleController = layoutControl;
            seAmountUsed.TabIndex = 26;
            seAmountUsed.Tag = "AmountUsed";
            // 
            // lciAmountUsed
            // 
            lciAmountUsed.Control = seAmountUsed;
            lciAmountUsed.Location = new System.Drawing.Point(274, 0);
            lciAmountUsed.Name = "lciAmountUsed";
            lciAmountUsed.Size = new System.Drawing.Size(275, 24);
            lciAmountUsed.TextSize = new System.Drawing.Size(129, 13);
            // 
            // teInvoiceNo
            // 
            teInvoiceNo.Location = new System.Drawing.Point(165, 378);
            teInvoiceNo.Name = "teInvoiceNo";
            teInvoiceNo.Size = new System.Drawing.Size(129, 20);
            teInvoiceNo.StyleController = layoutControl;
            teInvoiceNo.TabIndex = 27;
            teInvoiceNo.Tag = "InvoiceNo";
            // 
            // lciInvoiceNo
            // 
            lciInvoiceNo.Control = teInvoiceNo;
            lciInvoiceNo.Location = new System.Drawing.Point(0, 24);
            lciInvoiceNo.Name = "lciInvoiceNo";
            lciInvoiceNo.Size = new System.Drawing.Size(274, 30);
            lciInvoiceNo.TextSize = new System.Drawing.Size(129, 13);
            // 
            // teVoucherPacketName
            // 
            teVoucherPacketName.Location = new System.Drawing.Point(439, 378);
            teVoucherPacketName.Name = "teVoucherPacketName";
            teVoucherPacketName.Size = new System.Drawing.Size(130, 20);
            teVoucherPacketName.StyleController = layoutControl;
            teVoucherPacketName.TabIndex = 28;
            teVoucherPacketName.Tag = "VoucherPacketName";
            // 
            // lciVoucherPacketName
            // 
            lciVoucherPacketName.Control = teVoucherPacketName;
            lciVoucherPacketName.Location = new System.Drawing.Point(274, 24);
            lciVoucherPacketName.Name = "lciVoucherPacketName";
            lciVoucherPacketName.Size = new System.Drawing.Size(275, 30);
            lciVoucherPacketName.TextSize = new System.Drawing.Size(129, 13);
            // 
            // lcgPurchase
            // 
            lcgPurchase.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { lciVoucherPacketName, lciInvoiceNo, lciAmountUsed, lciDateUsed });
            lcgPurchase.Location = new System.Drawing.Point(0, 309);
            lcgPurchase.Name = "lcgPurchase";
            lcgPurchase.Size = new System.Drawing.Size(573, 99);
            lcgPurchase.Text = "Αγορά:";
            // 
            // xucVoucher
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(layoutControl);
            Name = "xucVoucher";
            Size = new System.Drawing.Size(593, 428);
            ((System.ComponentModel.ISupportInitialize)layoutControl).EndInit();
            layoutControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)teMember.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)glueMember.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)gridLookUpEdit1View).EndInit();
            ((System.ComponentModel.ISupportInitialize)seAmountIssued.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)deDateIssued.Properties.CalendarTimeProperties).EndInit();
            ((System.ComponentModel.ISupportInitialize)deDateIssued.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)seTotal.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)seUnused.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)seRemain.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)seMaxAmount.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)sePayroll.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)teRegCode.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)Root).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciRegCode).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciPayroll).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciRemain).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciTotal).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciDateIssued).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciAmountIssued).EndInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem2).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciMaxAmount).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciUnused).EndInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem3).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciMember).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciMemberString).EndInit();
            ((System.ComponentModel.ISupportInitialize)dbLookupEdit1View).EndInit();
            ((System.ComponentModel.ISupportInitialize)deExpirationDate.Properties.CalendarTimeProperties).EndInit();
            ((System.ComponentModel.ISupportInitialize)deExpirationDate.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciExpirationDate).EndInit();
            ((System.ComponentModel.ISupportInitialize)ecmbStatus.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciStatus).EndInit();
            ((System.ComponentModel.ISupportInitialize)tsApprovalPresident.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciApprovalPresident).EndInit();
            ((System.ComponentModel.ISupportInitialize)deApprovalPresidentDate.Properties.CalendarTimeProperties).EndInit();
            ((System.ComponentModel.ISupportInitialize)deApprovalPresidentDate.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciApprovalPresidentDate).EndInit();
            ((System.ComponentModel.ISupportInitialize)tsApprovalGSecretary.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciApprovalGSecretary).EndInit();
            ((System.ComponentModel.ISupportInitialize)deApprovalGSecretaryDate.Properties.CalendarTimeProperties).EndInit();
            ((System.ComponentModel.ISupportInitialize)deApprovalGSecretaryDate.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciApprovalGSecretaryDate).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcgApprovals).EndInit();
            ((System.ComponentModel.ISupportInitialize)deDateUsed.Properties.CalendarTimeProperties).EndInit();
            ((System.ComponentModel.ISupportInitialize)deDateUsed.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciDateUsed).EndInit();
            ((System.ComponentModel.ISupportInitialize)seAmountUsed.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciAmountUsed).EndInit();
            ((System.ComponentModel.ISupportInitialize)teInvoiceNo.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciInvoiceNo).EndInit();
            ((System.ComponentModel.ISupportInitialize)teVoucherPacketName.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciVoucherPacketName).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcgPurchase).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
