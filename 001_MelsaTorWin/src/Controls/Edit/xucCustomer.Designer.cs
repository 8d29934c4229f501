namespace MelsaTor.Win.Controls.Edit
{
    partial class xucCustomer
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
            DevExpress.XtraEditors.Controls.EditorButtonImageOptions editorButtonImageOptions1 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject2 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject3 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject4 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.XtraEditors.Controls.EditorButtonImageOptions editorButtonImageOptions5 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(xucCustomer));
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject5 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject6 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject7 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject8 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.XtraEditors.Controls.EditorButtonImageOptions editorButtonImageOptions2 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject9 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject10 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject11 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject12 = new DevExpress.Utils.SerializableAppearanceObject();
            this.layoutControl1 = new Framework.Win.Controls.Base.LayoutControlEx();
            this.seBalance = new DevExpress.XtraEditors.SpinEdit();
            this.lueSecretaryGeneralId = new Framework.Win.Controls.Editor.AdvancedSearchLookupEdit();
            this.advancedSearchLookupEdit2View = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.luePresidentId = new Framework.Win.Controls.Editor.AdvancedSearchLookupEdit();
            this.advancedSearchLookupEdit1View = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.peLogo = new DevExpress.XtraEditors.PictureEdit();
            this.seVoucherExpireMonth = new DevExpress.XtraEditors.SpinEdit();
            this.seVoucherOverspendPercent = new DevExpress.XtraEditors.SpinEdit();
            this.seVoucherReturnGraceDays = new DevExpress.XtraEditors.SpinEdit();
            this.seVoucherTransactorInstallmentStartMonth = new DevExpress.XtraEditors.SpinEdit();
            this.seVoucherMemberInstallmentStartMonth = new DevExpress.XtraEditors.SpinEdit();
            this.seVoucherMaxAmount = new DevExpress.XtraEditors.SpinEdit();
            this.seVoucherPayrollMultiplier = new DevExpress.XtraEditors.SpinEdit();
            this.teAADEPassword = new DevExpress.XtraEditors.TextEdit();
            this.teAADEUsername = new DevExpress.XtraEditors.TextEdit();
            this.teSMSPrefix = new DevExpress.XtraEditors.TextEdit();
            this.teSMSName = new DevExpress.XtraEditors.TextEdit();
            this.teSMSApiKey = new DevExpress.XtraEditors.TextEdit();
            this.teEmailName = new DevExpress.XtraEditors.TextEdit();
            this.teEmailAPISecret = new DevExpress.XtraEditors.TextEdit();
            this.teEmailAPIKey = new DevExpress.XtraEditors.TextEdit();
            this.teName = new DevExpress.XtraEditors.TextEdit();
            this.teEmailFrom = new Framework.Win.Controls.Editor.DomainButtonEdit();
            this.Root = new DevExpress.XtraLayout.LayoutControlGroup();
            this.lciName = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciPresidentId = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciSecretaryGeneralId = new DevExpress.XtraLayout.LayoutControlItem();
            this.tabbedControlGroup1 = new DevExpress.XtraLayout.TabbedControlGroup();
            this.lcgChangeTracking = new DevExpress.XtraLayout.LayoutControlGroup();
            this.lcgEmail = new DevExpress.XtraLayout.LayoutControlGroup();
            this.lciEmailAPIKey = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciEmailAPISecret = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciEmailFrom = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciEmailName = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcgSMS = new DevExpress.XtraLayout.LayoutControlGroup();
            this.lciSMSApiKey = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciSMSName = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciSMSPrefix = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcgAADE = new DevExpress.XtraLayout.LayoutControlGroup();
            this.lciAADEUsername = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciAADEPassword = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcgVouchers = new DevExpress.XtraLayout.LayoutControlGroup();
            this.lciVoucherPayrollMultiplier = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciVoucherMemberInstallmentStartMonth = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciVoucherExpireMonth = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciVoucherOverspendPercent = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciVoucherReturnGraceDays = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciVoucherMaxAmount = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciVoucherTransactorInstallmentStartMonth = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcgLogo = new DevExpress.XtraLayout.LayoutControlGroup();
            this.lciLogo = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciBalance = new DevExpress.XtraLayout.LayoutControlItem();
            this.changeTracking = new Framework.Win.Controls.Editor.ChangeTracking();
            this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.seBalance.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lueSecretaryGeneralId.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.advancedSearchLookupEdit2View)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.luePresidentId.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.advancedSearchLookupEdit1View)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.peLogo.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.seVoucherExpireMonth.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.seVoucherOverspendPercent.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.seVoucherReturnGraceDays.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.seVoucherTransactorInstallmentStartMonth.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.seVoucherMemberInstallmentStartMonth.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.seVoucherMaxAmount.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.seVoucherPayrollMultiplier.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teAADEPassword.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teAADEUsername.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teSMSPrefix.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teSMSName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teSMSApiKey.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teEmailName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teEmailAPISecret.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teEmailAPIKey.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teEmailFrom.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciPresidentId)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciSecretaryGeneralId)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabbedControlGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcgChangeTracking)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcgEmail)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciEmailAPIKey)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciEmailAPISecret)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciEmailFrom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciEmailName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcgSMS)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciSMSApiKey)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciSMSName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciSMSPrefix)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcgAADE)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciAADEUsername)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciAADEPassword)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcgVouchers)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciVoucherPayrollMultiplier)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciVoucherMemberInstallmentStartMonth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciVoucherExpireMonth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciVoucherOverspendPercent)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciVoucherReturnGraceDays)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciVoucherMaxAmount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciVoucherTransactorInstallmentStartMonth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcgLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciBalance)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
            this.SuspendLayout();
            // 
            // layoutControl1
            // 
            this.layoutControl1.Controls.Add(this.changeTracking);
            this.layoutControl1.Controls.Add(this.seBalance);
            this.layoutControl1.Controls.Add(this.lueSecretaryGeneralId);
            this.layoutControl1.Controls.Add(this.luePresidentId);
            this.layoutControl1.Controls.Add(this.peLogo);
            this.layoutControl1.Controls.Add(this.seVoucherExpireMonth);
            this.layoutControl1.Controls.Add(this.seVoucherOverspendPercent);
            this.layoutControl1.Controls.Add(this.seVoucherReturnGraceDays);
            this.layoutControl1.Controls.Add(this.seVoucherTransactorInstallmentStartMonth);
            this.layoutControl1.Controls.Add(this.seVoucherMemberInstallmentStartMonth);
            this.layoutControl1.Controls.Add(this.seVoucherMaxAmount);
            this.layoutControl1.Controls.Add(this.seVoucherPayrollMultiplier);
            this.layoutControl1.Controls.Add(this.teAADEPassword);
            this.layoutControl1.Controls.Add(this.teAADEUsername);
            this.layoutControl1.Controls.Add(this.teSMSPrefix);
            this.layoutControl1.Controls.Add(this.teSMSName);
            this.layoutControl1.Controls.Add(this.teSMSApiKey);
            this.layoutControl1.Controls.Add(this.teEmailName);
            this.layoutControl1.Controls.Add(this.teEmailAPISecret);
            this.layoutControl1.Controls.Add(this.teEmailAPIKey);
            this.layoutControl1.Controls.Add(this.teName);
            this.layoutControl1.Controls.Add(this.teEmailFrom);
            this.layoutControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutControl1.Location = new System.Drawing.Point(0, 0);
            this.layoutControl1.Margin = new System.Windows.Forms.Padding(2);
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(887, 413, 920, 601);
            this.layoutControl1.Root = this.Root;
            this.layoutControl1.Size = new System.Drawing.Size(770, 368);
            this.layoutControl1.TabIndex = 0;
            this.layoutControl1.Text = "layoutControl1";
            // 
            // seBalance
            // 
            this.seBalance.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.seBalance.Location = new System.Drawing.Point(231, 36);
            this.seBalance.Name = "seBalance";
            editorButtonImageOptions5.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("editorButtonImageOptions5.SvgImage")));
            editorButtonImageOptions5.SvgImageSize = new System.Drawing.Size(16, 16);
            this.seBalance.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, true, false, false, editorButtonImageOptions1, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, serializableAppearanceObject2, serializableAppearanceObject3, serializableAppearanceObject4, "", null, null, DevExpress.Utils.ToolTipAnchor.Default),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "Νέα πληρωμή", -1, true, true, false, editorButtonImageOptions5, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject5, serializableAppearanceObject6, serializableAppearanceObject7, serializableAppearanceObject8, "", null, null, DevExpress.Utils.ToolTipAnchor.Default)});
            this.seBalance.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.seBalance.Size = new System.Drawing.Size(527, 24);
            this.seBalance.StyleController = this.layoutControl1;
            this.seBalance.TabIndex = 2;
            this.seBalance.Tag = "Balance";
            this.seBalance.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.seBalance_ButtonClick);
            // 
            // lueSecretaryGeneralId
            // 
            this.lueSecretaryGeneralId.Location = new System.Drawing.Point(231, 88);
            this.lueSecretaryGeneralId.Name = "lueSecretaryGeneralId";
            this.lueSecretaryGeneralId.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.lueSecretaryGeneralId.Properties.NullText = "";
            this.lueSecretaryGeneralId.Properties.PopupView = this.advancedSearchLookupEdit2View;
            this.lueSecretaryGeneralId.Size = new System.Drawing.Size(527, 20);
            this.lueSecretaryGeneralId.StyleController = this.layoutControl1;
            this.lueSecretaryGeneralId.TabIndex = 4;
            this.lueSecretaryGeneralId.Tag = "SecretaryGeneralId";
            // 
            // advancedSearchLookupEdit2View
            // 
            this.advancedSearchLookupEdit2View.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this.advancedSearchLookupEdit2View.Name = "advancedSearchLookupEdit2View";
            this.advancedSearchLookupEdit2View.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.advancedSearchLookupEdit2View.OptionsView.ShowGroupPanel = false;
            // 
            // luePresidentId
            // 
            this.luePresidentId.Location = new System.Drawing.Point(231, 64);
            this.luePresidentId.Name = "luePresidentId";
            this.luePresidentId.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.luePresidentId.Properties.NullText = "";
            this.luePresidentId.Properties.PopupView = this.advancedSearchLookupEdit1View;
            this.luePresidentId.Size = new System.Drawing.Size(527, 20);
            this.luePresidentId.StyleController = this.layoutControl1;
            this.luePresidentId.TabIndex = 3;
            this.luePresidentId.Tag = "PresidentId";
            // 
            // advancedSearchLookupEdit1View
            // 
            this.advancedSearchLookupEdit1View.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this.advancedSearchLookupEdit1View.Name = "advancedSearchLookupEdit1View";
            this.advancedSearchLookupEdit1View.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.advancedSearchLookupEdit1View.OptionsView.ShowGroupPanel = false;
            // 
            // peLogo
            // 
            this.peLogo.Location = new System.Drawing.Point(24, 147);
            this.peLogo.Name = "peLogo";
            this.peLogo.Properties.ShowCameraMenuItem = DevExpress.XtraEditors.Controls.CameraMenuItemVisibility.Auto;
            this.peLogo.Size = new System.Drawing.Size(722, 197);
            this.peLogo.StyleController = this.layoutControl1;
            this.peLogo.TabIndex = 1;
            // 
            // seVoucherExpireMonth
            // 
            this.seVoucherExpireMonth.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.seVoucherExpireMonth.Location = new System.Drawing.Point(243, 195);
            this.seVoucherExpireMonth.Name = "seVoucherExpireMonth";
            this.seVoucherExpireMonth.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.seVoucherExpireMonth.Size = new System.Drawing.Size(142, 20);
            this.seVoucherExpireMonth.StyleController = this.layoutControl1;
            this.seVoucherExpireMonth.TabIndex = 1;
            this.seVoucherExpireMonth.Tag = "VoucherExpireMonth";
            // 
            // seVoucherOverspendPercent
            // 
            this.seVoucherOverspendPercent.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.seVoucherOverspendPercent.Location = new System.Drawing.Point(608, 195);
            this.seVoucherOverspendPercent.Name = "seVoucherOverspendPercent";
            this.seVoucherOverspendPercent.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.seVoucherOverspendPercent.Properties.MaxValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.seVoucherOverspendPercent.Size = new System.Drawing.Size(138, 20);
            this.seVoucherOverspendPercent.StyleController = this.layoutControl1;
            this.seVoucherOverspendPercent.TabIndex = 1;
            this.seVoucherOverspendPercent.Tag = "VoucherOverspendPercent";
            // 
            // seVoucherReturnGraceDays
            // 
            this.seVoucherReturnGraceDays.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.seVoucherReturnGraceDays.Location = new System.Drawing.Point(608, 219);
            this.seVoucherReturnGraceDays.Name = "seVoucherReturnGraceDays";
            this.seVoucherReturnGraceDays.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.seVoucherReturnGraceDays.Properties.IsFloatValue = false;
            this.seVoucherReturnGraceDays.Properties.MaxValue = new decimal(new int[] {
            365,
            0,
            0,
            0});
            this.seVoucherReturnGraceDays.Size = new System.Drawing.Size(138, 20);
            this.seVoucherReturnGraceDays.StyleController = this.layoutControl1;
            this.seVoucherReturnGraceDays.TabIndex = 1;
            this.seVoucherReturnGraceDays.Tag = "VoucherReturnGraceDays";
            // 
            // seVoucherTransactorInstallmentStartMonth
            // 
            this.seVoucherTransactorInstallmentStartMonth.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.seVoucherTransactorInstallmentStartMonth.Location = new System.Drawing.Point(608, 171);
            this.seVoucherTransactorInstallmentStartMonth.Name = "seVoucherTransactorInstallmentStartMonth";
            this.seVoucherTransactorInstallmentStartMonth.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.seVoucherTransactorInstallmentStartMonth.Size = new System.Drawing.Size(138, 20);
            this.seVoucherTransactorInstallmentStartMonth.StyleController = this.layoutControl1;
            this.seVoucherTransactorInstallmentStartMonth.TabIndex = 1;
            this.seVoucherTransactorInstallmentStartMonth.Tag = "VoucherTransactorInstallmentStartMonth";
            // 
            // seVoucherMemberInstallmentStartMonth
            // 
            this.seVoucherMemberInstallmentStartMonth.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.seVoucherMemberInstallmentStartMonth.Location = new System.Drawing.Point(243, 171);
            this.seVoucherMemberInstallmentStartMonth.Name = "seVoucherMemberInstallmentStartMonth";
            this.seVoucherMemberInstallmentStartMonth.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.seVoucherMemberInstallmentStartMonth.Size = new System.Drawing.Size(142, 20);
            this.seVoucherMemberInstallmentStartMonth.StyleController = this.layoutControl1;
            this.seVoucherMemberInstallmentStartMonth.TabIndex = 1;
            this.seVoucherMemberInstallmentStartMonth.Tag = "VoucherMemberInstallmentStartMonth";
            // 
            // seVoucherMaxAmount
            // 
            this.seVoucherMaxAmount.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.seVoucherMaxAmount.Location = new System.Drawing.Point(608, 147);
            this.seVoucherMaxAmount.Name = "seVoucherMaxAmount";
            this.seVoucherMaxAmount.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.seVoucherMaxAmount.Size = new System.Drawing.Size(138, 20);
            this.seVoucherMaxAmount.StyleController = this.layoutControl1;
            this.seVoucherMaxAmount.TabIndex = 1;
            this.seVoucherMaxAmount.Tag = "VoucherMaxAmount";
            // 
            // seVoucherPayrollMultiplier
            // 
            this.seVoucherPayrollMultiplier.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.seVoucherPayrollMultiplier.Location = new System.Drawing.Point(243, 147);
            this.seVoucherPayrollMultiplier.Name = "seVoucherPayrollMultiplier";
            this.seVoucherPayrollMultiplier.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.seVoucherPayrollMultiplier.Size = new System.Drawing.Size(142, 20);
            this.seVoucherPayrollMultiplier.StyleController = this.layoutControl1;
            this.seVoucherPayrollMultiplier.TabIndex = 1;
            this.seVoucherPayrollMultiplier.Tag = "VoucherPayrollMultiplier";
            // 
            // teAADEPassword
            // 
            this.teAADEPassword.Location = new System.Drawing.Point(243, 171);
            this.teAADEPassword.Name = "teAADEPassword";
            this.teAADEPassword.Properties.UseSystemPasswordChar = true;
            this.teAADEPassword.Size = new System.Drawing.Size(503, 20);
            this.teAADEPassword.StyleController = this.layoutControl1;
            this.teAADEPassword.TabIndex = 1;
            this.teAADEPassword.Tag = "AADEPassword";
            // 
            // teAADEUsername
            // 
            this.teAADEUsername.Location = new System.Drawing.Point(243, 147);
            this.teAADEUsername.Name = "teAADEUsername";
            this.teAADEUsername.Size = new System.Drawing.Size(503, 20);
            this.teAADEUsername.StyleController = this.layoutControl1;
            this.teAADEUsername.TabIndex = 1;
            this.teAADEUsername.Tag = "AADEUsername";
            // 
            // teSMSPrefix
            // 
            this.teSMSPrefix.Location = new System.Drawing.Point(243, 195);
            this.teSMSPrefix.Name = "teSMSPrefix";
            this.teSMSPrefix.Size = new System.Drawing.Size(503, 20);
            this.teSMSPrefix.StyleController = this.layoutControl1;
            this.teSMSPrefix.TabIndex = 1;
            this.teSMSPrefix.Tag = "SMSPrefix";
            // 
            // teSMSName
            // 
            this.teSMSName.Location = new System.Drawing.Point(243, 171);
            this.teSMSName.Name = "teSMSName";
            this.teSMSName.Size = new System.Drawing.Size(503, 20);
            this.teSMSName.StyleController = this.layoutControl1;
            this.teSMSName.TabIndex = 1;
            this.teSMSName.Tag = "SMSName";
            // 
            // teSMSApiKey
            // 
            this.teSMSApiKey.Location = new System.Drawing.Point(243, 147);
            this.teSMSApiKey.Name = "teSMSApiKey";
            this.teSMSApiKey.Size = new System.Drawing.Size(503, 20);
            this.teSMSApiKey.StyleController = this.layoutControl1;
            this.teSMSApiKey.TabIndex = 1;
            this.teSMSApiKey.Tag = "SMSApiKey";
            // 
            // teEmailName
            // 
            this.teEmailName.Location = new System.Drawing.Point(243, 221);
            this.teEmailName.Name = "teEmailName";
            this.teEmailName.Size = new System.Drawing.Size(503, 20);
            this.teEmailName.StyleController = this.layoutControl1;
            this.teEmailName.TabIndex = 1;
            this.teEmailName.Tag = "EmailName";
            // 
            // teEmailAPISecret
            // 
            this.teEmailAPISecret.Location = new System.Drawing.Point(243, 171);
            this.teEmailAPISecret.Name = "teEmailAPISecret";
            this.teEmailAPISecret.Size = new System.Drawing.Size(503, 20);
            this.teEmailAPISecret.StyleController = this.layoutControl1;
            this.teEmailAPISecret.TabIndex = 1;
            this.teEmailAPISecret.Tag = "EmailApiSecret";
            // 
            // teEmailAPIKey
            // 
            this.teEmailAPIKey.Location = new System.Drawing.Point(243, 147);
            this.teEmailAPIKey.Name = "teEmailAPIKey";
            this.teEmailAPIKey.Size = new System.Drawing.Size(503, 20);
            this.teEmailAPIKey.StyleController = this.layoutControl1;
            this.teEmailAPIKey.TabIndex = 1;
            this.teEmailAPIKey.Tag = "EmailApiKey";
            // 
            // teName
            // 
            this.teName.Location = new System.Drawing.Point(231, 12);
            this.teName.Name = "teName";
            this.teName.Size = new System.Drawing.Size(527, 20);
            this.teName.StyleController = this.layoutControl1;
            this.teName.TabIndex = 0;
            this.teName.Tag = "Name";
            // 
            // teEmailFrom
            // 
            this.teEmailFrom.Location = new System.Drawing.Point(243, 195);
            this.teEmailFrom.Name = "teEmailFrom";
            this.teEmailFrom.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "Έλεγχος", -1, true, true, false, editorButtonImageOptions2, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject9, serializableAppearanceObject10, serializableAppearanceObject11, serializableAppearanceObject12, "", null, null, DevExpress.Utils.ToolTipAnchor.Default)});
            this.teEmailFrom.Size = new System.Drawing.Size(503, 22);
            this.teEmailFrom.StyleController = this.layoutControl1;
            this.teEmailFrom.TabIndex = 1;
            this.teEmailFrom.Tag = "EmailFrom";
            // 
            // Root
            // 
            this.Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.Root.GroupBordersVisible = false;
            this.Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lciName,
            this.lciPresidentId,
            this.lciSecretaryGeneralId,
            this.tabbedControlGroup1,
            this.lciBalance});
            this.Root.Name = "Root";
            this.Root.Size = new System.Drawing.Size(770, 368);
            this.Root.TextVisible = false;
            // 
            // lciName
            // 
            this.lciName.Control = this.teName;
            this.lciName.Location = new System.Drawing.Point(0, 0);
            this.lciName.Name = "lciName";
            this.lciName.Size = new System.Drawing.Size(750, 24);
            this.lciName.Text = "Όνομα:";
            this.lciName.TextSize = new System.Drawing.Size(207, 13);
            // 
            // lciPresidentId
            // 
            this.lciPresidentId.Control = this.luePresidentId;
            this.lciPresidentId.Location = new System.Drawing.Point(0, 52);
            this.lciPresidentId.Name = "lciPresidentId";
            this.lciPresidentId.Size = new System.Drawing.Size(750, 24);
            this.lciPresidentId.TextSize = new System.Drawing.Size(207, 13);
            // 
            // lciSecretaryGeneralId
            // 
            this.lciSecretaryGeneralId.Control = this.lueSecretaryGeneralId;
            this.lciSecretaryGeneralId.Location = new System.Drawing.Point(0, 76);
            this.lciSecretaryGeneralId.Name = "lciSecretaryGeneralId";
            this.lciSecretaryGeneralId.Size = new System.Drawing.Size(750, 24);
            this.lciSecretaryGeneralId.TextSize = new System.Drawing.Size(207, 13);
            // 
            // tabbedControlGroup1
            // 
            this.tabbedControlGroup1.Location = new System.Drawing.Point(0, 100);
            this.tabbedControlGroup1.Name = "tabbedControlGroup1";
            this.tabbedControlGroup1.SelectedTabPage = this.lcgChangeTracking;
            this.tabbedControlGroup1.Size = new System.Drawing.Size(750, 248);
            this.tabbedControlGroup1.TabPages.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lcgEmail,
            this.lcgSMS,
            this.lcgAADE,
            this.lcgVouchers,
            this.lcgChangeTracking,
            this.lcgLogo});
            // 
            // lcgChangeTracking
            // 
            this.lcgChangeTracking.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem1});
            this.lcgChangeTracking.Location = new System.Drawing.Point(0, 0);
            this.lcgChangeTracking.Name = "lcgChangeTracking";
            this.lcgChangeTracking.Size = new System.Drawing.Size(726, 201);
            this.lcgChangeTracking.Text = "Παρακολούθηση αλλαγών";
            // 
            // lcgEmail
            // 
            this.lcgEmail.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lciEmailAPIKey,
            this.lciEmailAPISecret,
            this.lciEmailFrom,
            this.lciEmailName});
            this.lcgEmail.Location = new System.Drawing.Point(0, 0);
            this.lcgEmail.Name = "lcgEmail";
            this.lcgEmail.Size = new System.Drawing.Size(726, 201);
            this.lcgEmail.Text = "Email";
            // 
            // lciEmailAPIKey
            // 
            this.lciEmailAPIKey.Control = this.teEmailAPIKey;
            this.lciEmailAPIKey.Location = new System.Drawing.Point(0, 0);
            this.lciEmailAPIKey.Name = "lciEmailAPIKey";
            this.lciEmailAPIKey.Size = new System.Drawing.Size(726, 24);
            this.lciEmailAPIKey.Text = "Email API Key:";
            this.lciEmailAPIKey.TextSize = new System.Drawing.Size(207, 13);
            // 
            // lciEmailAPISecret
            // 
            this.lciEmailAPISecret.Control = this.teEmailAPISecret;
            this.lciEmailAPISecret.Location = new System.Drawing.Point(0, 24);
            this.lciEmailAPISecret.Name = "lciEmailAPISecret";
            this.lciEmailAPISecret.Size = new System.Drawing.Size(726, 24);
            this.lciEmailAPISecret.Text = "Email API Secret:";
            this.lciEmailAPISecret.TextSize = new System.Drawing.Size(207, 13);
            // 
            // lciEmailFrom
            // 
            this.lciEmailFrom.Control = this.teEmailFrom;
            this.lciEmailFrom.Location = new System.Drawing.Point(0, 48);
            this.lciEmailFrom.Name = "lciEmailFrom";
            this.lciEmailFrom.Size = new System.Drawing.Size(726, 26);
            this.lciEmailFrom.TextSize = new System.Drawing.Size(207, 13);
            // 
            // lciEmailName
            // 
            this.lciEmailName.Control = this.teEmailName;
            this.lciEmailName.Location = new System.Drawing.Point(0, 74);
            this.lciEmailName.Name = "lciEmailName";
            this.lciEmailName.Size = new System.Drawing.Size(726, 127);
            this.lciEmailName.TextSize = new System.Drawing.Size(207, 13);
            // 
            // lcgSMS
            // 
            this.lcgSMS.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lciSMSApiKey,
            this.lciSMSName,
            this.lciSMSPrefix});
            this.lcgSMS.Location = new System.Drawing.Point(0, 0);
            this.lcgSMS.Name = "lcgSMS";
            this.lcgSMS.Size = new System.Drawing.Size(726, 201);
            this.lcgSMS.Text = "SMS";
            // 
            // lciSMSApiKey
            // 
            this.lciSMSApiKey.Control = this.teSMSApiKey;
            this.lciSMSApiKey.Location = new System.Drawing.Point(0, 0);
            this.lciSMSApiKey.Name = "lciSMSApiKey";
            this.lciSMSApiKey.Size = new System.Drawing.Size(726, 24);
            this.lciSMSApiKey.TextSize = new System.Drawing.Size(207, 13);
            // 
            // lciSMSName
            // 
            this.lciSMSName.Control = this.teSMSName;
            this.lciSMSName.Location = new System.Drawing.Point(0, 24);
            this.lciSMSName.Name = "lciSMSName";
            this.lciSMSName.Size = new System.Drawing.Size(726, 24);
            this.lciSMSName.TextSize = new System.Drawing.Size(207, 13);
            // 
            // lciSMSPrefix
            // 
            this.lciSMSPrefix.Control = this.teSMSPrefix;
            this.lciSMSPrefix.Location = new System.Drawing.Point(0, 48);
            this.lciSMSPrefix.Name = "lciSMSPrefix";
            this.lciSMSPrefix.Size = new System.Drawing.Size(726, 153);
            this.lciSMSPrefix.TextSize = new System.Drawing.Size(207, 13);
            // 
            // lcgAADE
            // 
            this.lcgAADE.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lciAADEUsername,
            this.lciAADEPassword});
            this.lcgAADE.Location = new System.Drawing.Point(0, 0);
            this.lcgAADE.Name = "lcgAADE";
            this.lcgAADE.Size = new System.Drawing.Size(726, 201);
            this.lcgAADE.Text = "ΑΑΔΕ";
            // 
            // lciAADEUsername
            // 
            this.lciAADEUsername.Control = this.teAADEUsername;
            this.lciAADEUsername.Location = new System.Drawing.Point(0, 0);
            this.lciAADEUsername.Name = "lciAADEUsername";
            this.lciAADEUsername.Size = new System.Drawing.Size(726, 24);
            this.lciAADEUsername.TextSize = new System.Drawing.Size(207, 13);
            // 
            // lciAADEPassword
            // 
            this.lciAADEPassword.Control = this.teAADEPassword;
            this.lciAADEPassword.Location = new System.Drawing.Point(0, 24);
            this.lciAADEPassword.Name = "lciAADEPassword";
            this.lciAADEPassword.Size = new System.Drawing.Size(726, 177);
            this.lciAADEPassword.TextSize = new System.Drawing.Size(207, 13);
            // 
            // lcgVouchers
            // 
            this.lcgVouchers.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lciVoucherPayrollMultiplier,
            this.lciVoucherMemberInstallmentStartMonth,
            this.lciVoucherExpireMonth,
            this.lciVoucherMaxAmount,
            this.lciVoucherTransactorInstallmentStartMonth,
            this.lciVoucherOverspendPercent,
            this.lciVoucherReturnGraceDays});
            this.lcgVouchers.Location = new System.Drawing.Point(0, 0);
            this.lcgVouchers.Name = "lcgVouchers";
            this.lcgVouchers.Size = new System.Drawing.Size(726, 201);
            this.lcgVouchers.Text = "Διατακτικές";
            // 
            // lciVoucherPayrollMultiplier
            // 
            this.lciVoucherPayrollMultiplier.Control = this.seVoucherPayrollMultiplier;
            this.lciVoucherPayrollMultiplier.Location = new System.Drawing.Point(0, 0);
            this.lciVoucherPayrollMultiplier.Name = "lciVoucherPayrollMultiplier";
            this.lciVoucherPayrollMultiplier.Size = new System.Drawing.Size(365, 24);
            this.lciVoucherPayrollMultiplier.TextSize = new System.Drawing.Size(207, 13);
            // 
            // lciVoucherMemberInstallmentStartMonth
            // 
            this.lciVoucherMemberInstallmentStartMonth.Control = this.seVoucherMemberInstallmentStartMonth;
            this.lciVoucherMemberInstallmentStartMonth.Location = new System.Drawing.Point(0, 24);
            this.lciVoucherMemberInstallmentStartMonth.Name = "lciVoucherMemberInstallmentStartMonth";
            this.lciVoucherMemberInstallmentStartMonth.Size = new System.Drawing.Size(365, 24);
            this.lciVoucherMemberInstallmentStartMonth.TextSize = new System.Drawing.Size(207, 13);
            // 
            // lciVoucherExpireMonth
            // 
            this.lciVoucherExpireMonth.Control = this.seVoucherExpireMonth;
            this.lciVoucherExpireMonth.Location = new System.Drawing.Point(0, 48);
            this.lciVoucherExpireMonth.Name = "lciVoucherExpireMonth";
            this.lciVoucherExpireMonth.Size = new System.Drawing.Size(365, 153);
            this.lciVoucherExpireMonth.TextSize = new System.Drawing.Size(207, 13);
            // 
            // lciVoucherOverspendPercent
            // 
            this.lciVoucherOverspendPercent.Control = this.seVoucherOverspendPercent;
            this.lciVoucherOverspendPercent.Location = new System.Drawing.Point(365, 48);
            this.lciVoucherOverspendPercent.Name = "lciVoucherOverspendPercent";
            this.lciVoucherOverspendPercent.Size = new System.Drawing.Size(361, 24);
            this.lciVoucherOverspendPercent.TextSize = new System.Drawing.Size(207, 13);
            // 
            // lciVoucherReturnGraceDays
            // 
            this.lciVoucherReturnGraceDays.Control = this.seVoucherReturnGraceDays;
            this.lciVoucherReturnGraceDays.Location = new System.Drawing.Point(365, 72);
            this.lciVoucherReturnGraceDays.Name = "lciVoucherReturnGraceDays";
            this.lciVoucherReturnGraceDays.Size = new System.Drawing.Size(361, 129);
            this.lciVoucherReturnGraceDays.TextSize = new System.Drawing.Size(207, 13);
            // 
            // lciVoucherMaxAmount
            // 
            this.lciVoucherMaxAmount.Control = this.seVoucherMaxAmount;
            this.lciVoucherMaxAmount.Location = new System.Drawing.Point(365, 0);
            this.lciVoucherMaxAmount.Name = "lciVoucherMaxAmount";
            this.lciVoucherMaxAmount.Size = new System.Drawing.Size(361, 24);
            this.lciVoucherMaxAmount.TextSize = new System.Drawing.Size(207, 13);
            // 
            // lciVoucherTransactorInstallmentStartMonth
            // 
            this.lciVoucherTransactorInstallmentStartMonth.Control = this.seVoucherTransactorInstallmentStartMonth;
            this.lciVoucherTransactorInstallmentStartMonth.Location = new System.Drawing.Point(365, 24);
            this.lciVoucherTransactorInstallmentStartMonth.Name = "lciVoucherTransactorInstallmentStartMonth";
            this.lciVoucherTransactorInstallmentStartMonth.Size = new System.Drawing.Size(361, 24);
            this.lciVoucherTransactorInstallmentStartMonth.TextSize = new System.Drawing.Size(207, 13);
            // 
            // lcgLogo
            // 
            this.lcgLogo.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lciLogo});
            this.lcgLogo.Location = new System.Drawing.Point(0, 0);
            this.lcgLogo.Name = "lcgLogo";
            this.lcgLogo.Size = new System.Drawing.Size(726, 201);
            this.lcgLogo.Text = "Λογότυπο";
            // 
            // lciLogo
            // 
            this.lciLogo.Control = this.peLogo;
            this.lciLogo.Location = new System.Drawing.Point(0, 0);
            this.lciLogo.Name = "lciLogo";
            this.lciLogo.Size = new System.Drawing.Size(726, 201);
            this.lciLogo.Text = "Λογότυπο";
            this.lciLogo.TextLocation = DevExpress.Utils.Locations.Right;
            this.lciLogo.TextVisible = false;
            // 
            // lciBalance
            // 
            this.lciBalance.Control = this.seBalance;
            this.lciBalance.Location = new System.Drawing.Point(0, 24);
            this.lciBalance.Name = "lciBalance";
            this.lciBalance.Size = new System.Drawing.Size(750, 28);
            this.lciBalance.TextSize = new System.Drawing.Size(207, 13);
            // 
            // changeTracking
            // 
            this.changeTracking.Location = new System.Drawing.Point(24, 147);
            this.changeTracking.Name = "changeTracking";
            this.changeTracking.Size = new System.Drawing.Size(722, 197);
            this.changeTracking.TabIndex = 5;
            // 
            // layoutControlItem1
            // 
            this.layoutControlItem1.Control = this.changeTracking;
            this.layoutControlItem1.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Size = new System.Drawing.Size(726, 201);
            this.layoutControlItem1.TextVisible = false;
            // 
            // xucCustomer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.layoutControl1);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "xucCustomer";
            this.Size = new System.Drawing.Size(770, 368);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
            this.layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.seBalance.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lueSecretaryGeneralId.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.advancedSearchLookupEdit2View)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.luePresidentId.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.advancedSearchLookupEdit1View)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.peLogo.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.seVoucherExpireMonth.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.seVoucherOverspendPercent.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.seVoucherReturnGraceDays.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.seVoucherTransactorInstallmentStartMonth.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.seVoucherMemberInstallmentStartMonth.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.seVoucherMaxAmount.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.seVoucherPayrollMultiplier.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teAADEPassword.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teAADEUsername.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teSMSPrefix.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teSMSName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teSMSApiKey.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teEmailName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teEmailAPISecret.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teEmailAPIKey.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teEmailFrom.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciPresidentId)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciSecretaryGeneralId)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabbedControlGroup1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcgChangeTracking)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcgEmail)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciEmailAPIKey)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciEmailAPISecret)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciEmailFrom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciEmailName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcgSMS)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciSMSApiKey)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciSMSName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciSMSPrefix)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcgAADE)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciAADEUsername)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciAADEPassword)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcgVouchers)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciVoucherPayrollMultiplier)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciVoucherMemberInstallmentStartMonth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciVoucherExpireMonth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciVoucherOverspendPercent)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciVoucherReturnGraceDays)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciVoucherMaxAmount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciVoucherTransactorInstallmentStartMonth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcgLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciBalance)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
            this.ResumeLayout(false);

        }

        private Framework.Win.Controls.Base.LayoutControlEx layoutControl1;
        private DevExpress.XtraLayout.LayoutControlGroup Root;
        private DevExpress.XtraEditors.TextEdit teName;
        private DevExpress.XtraLayout.LayoutControlItem lciName;
        private DevExpress.XtraEditors.TextEdit teEmailAPIKey;
        private DevExpress.XtraEditors.TextEdit teEmailAPISecret;
        private DevExpress.XtraEditors.TextEdit teEmailName;
        private DevExpress.XtraEditors.TextEdit teSMSApiKey;
        private DevExpress.XtraEditors.TextEdit teSMSName;
        private DevExpress.XtraEditors.TextEdit teSMSPrefix;
        private DevExpress.XtraEditors.TextEdit teAADEUsername;
        private DevExpress.XtraLayout.LayoutControlGroup lcgAADE;
        private DevExpress.XtraLayout.LayoutControlItem lciAADEUsername;
        private DevExpress.XtraEditors.TextEdit teAADEPassword;
        private DevExpress.XtraLayout.LayoutControlItem lciAADEPassword;
        private DevExpress.XtraEditors.SpinEdit seVoucherPayrollMultiplier;
        private DevExpress.XtraLayout.LayoutControlGroup lcgVouchers;
        private DevExpress.XtraLayout.LayoutControlItem lciVoucherPayrollMultiplier;
        private DevExpress.XtraEditors.SpinEdit seVoucherMaxAmount;
        private DevExpress.XtraLayout.LayoutControlItem lciVoucherMaxAmount;
        private DevExpress.XtraEditors.SpinEdit seVoucherMemberInstallmentStartMonth;
        private DevExpress.XtraLayout.LayoutControlItem lciVoucherMemberInstallmentStartMonth;
        private DevExpress.XtraEditors.SpinEdit seVoucherTransactorInstallmentStartMonth;
        private DevExpress.XtraLayout.LayoutControlItem lciVoucherTransactorInstallmentStartMonth;
        private DevExpress.XtraEditors.SpinEdit seVoucherExpireMonth;
        private DevExpress.XtraLayout.LayoutControlItem lciVoucherExpireMonth;
        private DevExpress.XtraEditors.SpinEdit seVoucherOverspendPercent;
        private DevExpress.XtraLayout.LayoutControlItem lciVoucherOverspendPercent;
        private DevExpress.XtraEditors.SpinEdit seVoucherReturnGraceDays;
        private DevExpress.XtraLayout.LayoutControlItem lciVoucherReturnGraceDays;
        private DevExpress.XtraEditors.PictureEdit peLogo;
        private DevExpress.XtraLayout.LayoutControlItem lciLogo;
        private Framework.Win.Controls.Editor.AdvancedSearchLookupEdit lueSecretaryGeneralId;
        private DevExpress.XtraGrid.Views.Grid.GridView advancedSearchLookupEdit2View;
        private Framework.Win.Controls.Editor.AdvancedSearchLookupEdit luePresidentId;
        private DevExpress.XtraGrid.Views.Grid.GridView advancedSearchLookupEdit1View;
        private DevExpress.XtraLayout.LayoutControlItem lciPresidentId;
        private DevExpress.XtraLayout.LayoutControlItem lciSecretaryGeneralId;
        private DevExpress.XtraLayout.TabbedControlGroup tabbedControlGroup1;
        private DevExpress.XtraLayout.LayoutControlGroup lcgEmail;
        private DevExpress.XtraLayout.LayoutControlItem lciEmailAPIKey;
        private DevExpress.XtraLayout.LayoutControlItem lciEmailAPISecret;
        private DevExpress.XtraLayout.LayoutControlItem lciEmailFrom;
        private DevExpress.XtraLayout.LayoutControlItem lciEmailName;
        private DevExpress.XtraLayout.LayoutControlGroup lcgSMS;
        private DevExpress.XtraLayout.LayoutControlItem lciSMSApiKey;
        private DevExpress.XtraLayout.LayoutControlItem lciSMSName;
        private DevExpress.XtraLayout.LayoutControlItem lciSMSPrefix;
        private DevExpress.XtraLayout.LayoutControlGroup lcgLogo;
        private DevExpress.XtraEditors.SpinEdit seBalance;
        private DevExpress.XtraLayout.LayoutControlItem lciBalance;
        private Framework.Win.Controls.Editor.DomainButtonEdit teEmailFrom;
        private DevExpress.XtraLayout.LayoutControlGroup lcgChangeTracking;
        private Framework.Win.Controls.Editor.ChangeTracking changeTracking;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
    }
}
