namespace MelsaTor.Win.Controls.Edit
{
    partial class xucMember
    {
        /// <summary>
        /// Each editor's Tag names the record property it binds to; keep them matching.
        /// </summary>
        private void InitializeComponent()
        {
            DevExpress.XtraEditors.Controls.EditorButtonImageOptions editorButtonImageOptions1 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject2 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject3 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject4 = new DevExpress.Utils.SerializableAppearanceObject();
            layoutControl1 = new Framework.Win.Controls.Base.LayoutControlEx();
            ecbGender = new Framework.Win.Controls.Editor.EnumComboBoxEdit();
            teCitizenId = new DevExpress.XtraEditors.TextEdit();
            ceMessages = new Framework.Win.Controls.Editor.CollectionEditUserControl();
            ceChildren = new Framework.Win.Controls.Editor.CollectionEditUserControl();
            ceRequests = new Framework.Win.Controls.Editor.CollectionEditUserControl();
            ceTransactions = new Framework.Win.Controls.Editor.CollectionEditUserControl();
            lueRetirementRepositoryId = new Framework.Win.Controls.Editor.AdvancedSearchLookupEdit();
            lueRetirementCategoryId = new Framework.Win.Controls.Editor.AdvancedSearchLookupEdit();
            lueRetirementIKATypeId = new Framework.Win.Controls.Editor.AdvancedSearchLookupEdit();
            lueRetirementDurationId = new Framework.Win.Controls.Editor.AdvancedSearchLookupEdit();
            lueRetirementIKAConfirmationId = new Framework.Win.Controls.Editor.AdvancedSearchLookupEdit();
            lueRetirementTypeId = new Framework.Win.Controls.Editor.AdvancedSearchLookupEdit();
            ecbBloodType = new Framework.Win.Controls.Editor.EnumComboBoxEdit();
            teBloodDonorCode = new DevExpress.XtraEditors.TextEdit();
            seRetirementDisabilityPerc = new DevExpress.XtraEditors.SpinEdit();
            seRetirementAgeReductionPerc = new DevExpress.XtraEditors.SpinEdit();
            seRetirementYears = new DevExpress.XtraEditors.SpinEdit();
            seRetirementAmount = new DevExpress.XtraEditors.SpinEdit();
            teRetirementRulling = new DevExpress.XtraEditors.TextEdit();
            deRetirementDate = new DevExpress.XtraEditors.DateEdit();
            layoutControl3 = new DevExpress.XtraLayout.LayoutControl();
            teBankAccountNumber = new DevExpress.XtraEditors.TextEdit();
            lueBankId = new Framework.Win.Controls.Editor.AdvancedSearchLookupEdit();
            advancedSearchLookupEdit1View = new DevExpress.XtraGrid.Views.Grid.GridView();
            lueWorkRelationshipId = new Framework.Win.Controls.Editor.AdvancedSearchLookupEdit();
            lueEducationLevelId = new Framework.Win.Controls.Editor.AdvancedSearchLookupEdit();
            luePaymentType = new Framework.Win.Controls.Editor.AdvancedSearchLookupEdit();
            lueSectorId = new Framework.Win.Controls.Editor.AdvancedSearchLookupEdit();
            spPayrollAmount = new DevExpress.XtraEditors.SpinEdit();
            tePayrollCode = new DevExpress.XtraEditors.TextEdit();
            tllueLocation = new DevExpress.XtraEditors.TreeListLookUpEdit();
            treeListLookUpEdit1TreeList = new DevExpress.XtraTreeList.TreeList();
            colLocationRegCode = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            colLocationName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            layoutControlGroup2 = new DevExpress.XtraLayout.LayoutControlGroup();
            lciLocation = new DevExpress.XtraLayout.LayoutControlItem();
            lciPayrollCode = new DevExpress.XtraLayout.LayoutControlItem();
            lciPayrollAmount = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem7 = new DevExpress.XtraLayout.LayoutControlItem();
            lciPaymentType = new DevExpress.XtraLayout.LayoutControlItem();
            lciEducationLevelId = new DevExpress.XtraLayout.LayoutControlItem();
            lciWorkRelationshipId = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem8 = new DevExpress.XtraLayout.EmptySpaceItem();
            lciBankId = new DevExpress.XtraLayout.LayoutControlItem();
            lciBankAccountNumber = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControl2 = new DevExpress.XtraLayout.LayoutControl();
            ebeEmail = new Framework.Win.Controls.Editor.EmailButtonEdit();
            tePhone = new DevExpress.XtraEditors.TextEdit();
            teCity = new DevExpress.XtraEditors.TextEdit();
            tePostCode = new DevExpress.XtraEditors.TextEdit();
            teArea = new DevExpress.XtraEditors.TextEdit();
            teAddress = new DevExpress.XtraEditors.TextEdit();
            teMobile = new DevExpress.XtraEditors.TextEdit();
            layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            lciMobile = new DevExpress.XtraLayout.LayoutControlItem();
            lciAddress = new DevExpress.XtraLayout.LayoutControlItem();
            lciArea = new DevExpress.XtraLayout.LayoutControlItem();
            lciPostCode = new DevExpress.XtraLayout.LayoutControlItem();
            lciCity = new DevExpress.XtraLayout.LayoutControlItem();
            lciPhone = new DevExpress.XtraLayout.LayoutControlItem();
            lciEmail = new DevExpress.XtraLayout.LayoutControlItem();
            meNotes = new DevExpress.XtraEditors.MemoEdit();
            deUnRegisterDate = new DevExpress.XtraEditors.DateEdit();
            deRegisterDate = new DevExpress.XtraEditors.DateEdit();
            teAdjuvantCode = new DevExpress.XtraEditors.TextEdit();
            teDiasCode = new DevExpress.XtraEditors.TextEdit();
            teAMKA = new DevExpress.XtraEditors.TextEdit();
            teTaxNumber = new DevExpress.XtraEditors.TextEdit();
            teIDNumber = new DevExpress.XtraEditors.TextEdit();
            teBirthPlace = new DevExpress.XtraEditors.TextEdit();
            deDateOfBirth = new DevExpress.XtraEditors.DateEdit();
            teSpouseName = new DevExpress.XtraEditors.TextEdit();
            teMotherName = new DevExpress.XtraEditors.TextEdit();
            teFatherName = new DevExpress.XtraEditors.TextEdit();
            teLastName = new DevExpress.XtraEditors.TextEdit();
            teFirstName = new DevExpress.XtraEditors.TextEdit();
            teRegCode = new DevExpress.XtraEditors.TextEdit();
            ceIsBloodDonor = new DevExpress.XtraEditors.ToggleSwitch();
            ceRetirementPensionN612 = new DevExpress.XtraEditors.ToggleSwitch();
            Root = new DevExpress.XtraLayout.LayoutControlGroup();
            lciRegCode = new DevExpress.XtraLayout.LayoutControlItem();
            lciFirstName = new DevExpress.XtraLayout.LayoutControlItem();
            lciLastName = new DevExpress.XtraLayout.LayoutControlItem();
            tcgDetails = new DevExpress.XtraLayout.TabbedControlGroup();
            lcgInfo = new DevExpress.XtraLayout.LayoutControlGroup();
            lciFatherName = new DevExpress.XtraLayout.LayoutControlItem();
            lciMotherName = new DevExpress.XtraLayout.LayoutControlItem();
            lciSpouseName = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem2 = new DevExpress.XtraLayout.EmptySpaceItem();
            lciDateOfBirth = new DevExpress.XtraLayout.LayoutControlItem();
            lciBirthPlace = new DevExpress.XtraLayout.LayoutControlItem();
            lciIDNumber = new DevExpress.XtraLayout.LayoutControlItem();
            lciTaxNumber = new DevExpress.XtraLayout.LayoutControlItem();
            lciAMKA = new DevExpress.XtraLayout.LayoutControlItem();
            lciDiasCode = new DevExpress.XtraLayout.LayoutControlItem();
            lciRegisterDate = new DevExpress.XtraLayout.LayoutControlItem();
            lciUnRegisterDate = new DevExpress.XtraLayout.LayoutControlItem();
            lciNotes = new DevExpress.XtraLayout.LayoutControlItem();
            lciAdjuvantCode = new DevExpress.XtraLayout.LayoutControlItem();
            lciCitizenId = new DevExpress.XtraLayout.LayoutControlItem();
            lciGender = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem3 = new DevExpress.XtraLayout.EmptySpaceItem();
            lcgContact = new DevExpress.XtraLayout.LayoutControlGroup();
            layoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
            lcgWork = new DevExpress.XtraLayout.LayoutControlGroup();
            layoutControlItem3 = new DevExpress.XtraLayout.LayoutControlItem();
            lcgPension = new DevExpress.XtraLayout.LayoutControlGroup();
            lciRetirementDate = new DevExpress.XtraLayout.LayoutControlItem();
            lciRetirementRulling = new DevExpress.XtraLayout.LayoutControlItem();
            lciRetirementAmount = new DevExpress.XtraLayout.LayoutControlItem();
            lciRetirementYears = new DevExpress.XtraLayout.LayoutControlItem();
            lciRetirementPensionN612 = new DevExpress.XtraLayout.LayoutControlItem();
            lciRetirementAgeReductionPerc = new DevExpress.XtraLayout.LayoutControlItem();
            lciRetirementDisabilityPerc = new DevExpress.XtraLayout.LayoutControlItem();
            lciRetirementTypeId = new DevExpress.XtraLayout.LayoutControlItem();
            lciRetirementIKAConfirmationId = new DevExpress.XtraLayout.LayoutControlItem();
            lciRetirementDurationId = new DevExpress.XtraLayout.LayoutControlItem();
            lciRetirementIKATypeId = new DevExpress.XtraLayout.LayoutControlItem();
            lciRetirementCategoryId = new DevExpress.XtraLayout.LayoutControlItem();
            lciRetirementRepositoryId = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem9 = new DevExpress.XtraLayout.EmptySpaceItem();
            lcgOther = new DevExpress.XtraLayout.LayoutControlGroup();
            lcgBloodDonation = new DevExpress.XtraLayout.LayoutControlGroup();
            lciIsBloodDonor = new DevExpress.XtraLayout.LayoutControlItem();
            lciBloodDonorCode = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem6 = new DevExpress.XtraLayout.LayoutControlItem();
            lcgAccounting = new DevExpress.XtraLayout.LayoutControlGroup();
            layoutControlItem5 = new DevExpress.XtraLayout.LayoutControlItem();
            lcgRequests = new DevExpress.XtraLayout.LayoutControlGroup();
            layoutControlItem8 = new DevExpress.XtraLayout.LayoutControlItem();
            lcgChildren = new DevExpress.XtraLayout.LayoutControlGroup();
            layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            lcgMessages = new DevExpress.XtraLayout.LayoutControlGroup();
            layoutControlItem4 = new DevExpress.XtraLayout.LayoutControlItem();
            lcgViber = new DevExpress.XtraLayout.LayoutControlGroup();
            emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
            dbItemLookupEdit1View = new DevExpress.XtraGrid.Views.Grid.GridView();
            gridLookUpEdit6View = new DevExpress.XtraGrid.Views.Grid.GridView();
            gridLookUpEdit5View = new DevExpress.XtraGrid.Views.Grid.GridView();
            gridLookUpEdit4View = new DevExpress.XtraGrid.Views.Grid.GridView();
            gridView4 = new DevExpress.XtraGrid.Views.Grid.GridView();
            gridView3 = new DevExpress.XtraGrid.Views.Grid.GridView();
            gridView2 = new DevExpress.XtraGrid.Views.Grid.GridView();
            gridLookUpEdit3View = new DevExpress.XtraGrid.Views.Grid.GridView();
            colWorkRelationshipRegCode = new DevExpress.XtraGrid.Columns.GridColumn();
            colWorkRelationshipName = new DevExpress.XtraGrid.Columns.GridColumn();
            gridLookUpEdit2View = new DevExpress.XtraGrid.Views.Grid.GridView();
            colEducationLevelRegCode = new DevExpress.XtraGrid.Columns.GridColumn();
            colEducationLevelName = new DevExpress.XtraGrid.Columns.GridColumn();
            gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            colPaymentTypeRegCode = new DevExpress.XtraGrid.Columns.GridColumn();
            colPaymentTypeName = new DevExpress.XtraGrid.Columns.GridColumn();
            gridLookUpEdit1View = new DevExpress.XtraGrid.Views.Grid.GridView();
            colSectorRegCode = new DevExpress.XtraGrid.Columns.GridColumn();
            colSectorName = new DevExpress.XtraGrid.Columns.GridColumn();
            ((System.ComponentModel.ISupportInitialize)layoutControl1).BeginInit();
            layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)ecbGender.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)teCitizenId.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lueRetirementRepositoryId.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lueRetirementCategoryId.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lueRetirementIKATypeId.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lueRetirementDurationId.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lueRetirementIKAConfirmationId.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lueRetirementTypeId.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ecbBloodType.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)teBloodDonorCode.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)seRetirementDisabilityPerc.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)seRetirementAgeReductionPerc.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)seRetirementYears.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)seRetirementAmount.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)teRetirementRulling.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)deRetirementDate.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)deRetirementDate.Properties.CalendarTimeProperties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControl3).BeginInit();
            layoutControl3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)teBankAccountNumber.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lueBankId.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)advancedSearchLookupEdit1View).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lueWorkRelationshipId.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lueEducationLevelId.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)luePaymentType.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lueSectorId.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)spPayrollAmount.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)tePayrollCode.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)tllueLocation.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)treeListLookUpEdit1TreeList).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlGroup2).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciLocation).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciPayrollCode).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciPayrollAmount).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItem7).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciPaymentType).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciEducationLevelId).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciWorkRelationshipId).BeginInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem8).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciBankId).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciBankAccountNumber).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControl2).BeginInit();
            layoutControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)ebeEmail.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)tePhone.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)teCity.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)tePostCode.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)teArea.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)teAddress.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)teMobile.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlGroup1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciMobile).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciAddress).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciArea).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciPostCode).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciCity).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciPhone).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciEmail).BeginInit();
            ((System.ComponentModel.ISupportInitialize)meNotes.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)deUnRegisterDate.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)deUnRegisterDate.Properties.CalendarTimeProperties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)deRegisterDate.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)deRegisterDate.Properties.CalendarTimeProperties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)teAdjuvantCode.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)teDiasCode.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)teAMKA.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)teTaxNumber.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)teIDNumber.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)teBirthPlace.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)deDateOfBirth.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)deDateOfBirth.Properties.CalendarTimeProperties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)teSpouseName.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)teMotherName.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)teFatherName.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)teLastName.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)teFirstName.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)teRegCode.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ceIsBloodDonor.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ceRetirementPensionN612.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)Root).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciRegCode).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciFirstName).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciLastName).BeginInit();
            ((System.ComponentModel.ISupportInitialize)tcgDetails).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcgInfo).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciFatherName).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciMotherName).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciSpouseName).BeginInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem2).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciDateOfBirth).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciBirthPlace).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciIDNumber).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciTaxNumber).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciAMKA).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciDiasCode).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciRegisterDate).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciUnRegisterDate).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciNotes).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciAdjuvantCode).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciCitizenId).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciGender).BeginInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem3).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcgContact).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItem2).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcgWork).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItem3).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcgPension).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciRetirementDate).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciRetirementRulling).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciRetirementAmount).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciRetirementYears).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciRetirementPensionN612).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciRetirementAgeReductionPerc).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciRetirementDisabilityPerc).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciRetirementTypeId).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciRetirementIKAConfirmationId).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciRetirementDurationId).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciRetirementIKATypeId).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciRetirementCategoryId).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciRetirementRepositoryId).BeginInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem9).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcgOther).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcgBloodDonation).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciIsBloodDonor).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciBloodDonorCode).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItem6).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcgAccounting).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItem5).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcgRequests).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItem8).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcgChildren).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItem1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcgMessages).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItem4).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcgViber).BeginInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)dbItemLookupEdit1View).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gridLookUpEdit6View).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gridLookUpEdit5View).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gridLookUpEdit4View).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gridView4).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gridView3).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gridView2).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gridLookUpEdit3View).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gridLookUpEdit2View).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gridView1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gridLookUpEdit1View).BeginInit();
            SuspendLayout();

            layoutControl1.Controls.Add(ecbGender);
            layoutControl1.Controls.Add(teCitizenId);
            layoutControl1.Controls.Add(ceMessages);
            layoutControl1.Controls.Add(ceChildren);
            layoutControl1.Controls.Add(ceRequests);
            layoutControl1.Controls.Add(ceTransactions);
            layoutControl1.Controls.Add(lueRetirementRepositoryId);
            layoutControl1.Controls.Add(lueRetirementCategoryId);
            layoutControl1.Controls.Add(lueRetirementIKATypeId);
            layoutControl1.Controls.Add(lueRetirementDurationId);
            layoutControl1.Controls.Add(lueRetirementIKAConfirmationId);
            layoutControl1.Controls.Add(lueRetirementTypeId);
            layoutControl1.Controls.Add(ecbBloodType);
            layoutControl1.Controls.Add(teBloodDonorCode);
            layoutControl1.Controls.Add(seRetirementDisabilityPerc);
            layoutControl1.Controls.Add(seRetirementAgeReductionPerc);
            layoutControl1.Controls.Add(seRetirementYears);
            layoutControl1.Controls.Add(seRetirementAmount);
            layoutControl1.Controls.Add(teRetirementRulling);
            layoutControl1.Controls.Add(deRetirementDate);
            layoutControl1.Controls.Add(layoutControl3);
            layoutControl1.Controls.Add(layoutControl2);
            layoutControl1.Controls.Add(meNotes);
            layoutControl1.Controls.Add(deUnRegisterDate);
            layoutControl1.Controls.Add(deRegisterDate);
            layoutControl1.Controls.Add(teAdjuvantCode);
            layoutControl1.Controls.Add(teDiasCode);
            layoutControl1.Controls.Add(teAMKA);
            layoutControl1.Controls.Add(teTaxNumber);
            layoutControl1.Controls.Add(teIDNumber);
            layoutControl1.Controls.Add(teBirthPlace);
            layoutControl1.Controls.Add(deDateOfBirth);
            layoutControl1.Controls.Add(teSpouseName);
            layoutControl1.Controls.Add(teMotherName);
            layoutControl1.Controls.Add(teFatherName);
            layoutControl1.Controls.Add(teLastName);
            layoutControl1.Controls.Add(teFirstName);
            layoutControl1.Controls.Add(teRegCode);
            layoutControl1.Controls.Add(ceIsBloodDonor);
            layoutControl1.Controls.Add(ceRetirementPensionN612);
            layoutControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            layoutControl1.Location = new System.Drawing.Point(0, 0);
            layoutControl1.Name = "layoutControl1";
            layoutControl1.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(1270, 507, 650, 400);
            layoutControl1.Root = Root;
            layoutControl1.Size = new System.Drawing.Size(1299, 554);
            layoutControl1.TabIndex = 2;
            layoutControl1.Text = "layoutControl1";
            // 
            // ecbGender
            // 
            ecbGender.Location = new System.Drawing.Point(207, 108);
            ecbGender.Name = "ecbGender";
            ecbGender.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            ecbGender.Size = new System.Drawing.Size(440, 20);
            ecbGender.StyleController = layoutControl1;
            ecbGender.TabIndex = 23;
            ecbGender.Tag = "Gender";
            // 
            // teCitizenId
            // 
            teCitizenId.Location = new System.Drawing.Point(207, 252);
            teCitizenId.Name = "teCitizenId";
            teCitizenId.Size = new System.Drawing.Size(440, 20);
            teCitizenId.StyleController = layoutControl1;
            teCitizenId.TabIndex = 22;
            teCitizenId.Tag = "CitizenId";
            // 
            // ceMessages
            // 
            ceMessages.Location = new System.Drawing.Point(24, 108);
            ceMessages.Name = "ceMessages";
            ceMessages.Size = new System.Drawing.Size(1251, 422);
            ceMessages.TabIndex = 21;
            ceMessages.Tag = "MessageRecipients";
            // 
            // ceChildren
            // 
            ceChildren.Location = new System.Drawing.Point(24, 108);
            ceChildren.Name = "ceChildren";
            ceChildren.Size = new System.Drawing.Size(1251, 422);
            ceChildren.TabIndex = 20;
            ceChildren.Tag = "Children";
            // 
            // ceRequests
            // 
            ceRequests.Location = new System.Drawing.Point(24, 108);
            ceRequests.Name = "ceRequests";
            ceRequests.Size = new System.Drawing.Size(1251, 422);
            ceRequests.TabIndex = 19;
            ceRequests.Tag = "Requests";
            // 
            // ceTransactions
            // 
            ceTransactions.Location = new System.Drawing.Point(24, 108);
            ceTransactions.Name = "ceTransactions";
            ceTransactions.Size = new System.Drawing.Size(1251, 422);
            ceTransactions.TabIndex = 18;
            ceTransactions.Tag = "Installments";
            // 
            // lueRetirementRepositoryId
            // 
            lueRetirementRepositoryId.Location = new System.Drawing.Point(207, 180);
            lueRetirementRepositoryId.Name = "lueRetirementRepositoryId";
            lueRetirementRepositoryId.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            lueRetirementRepositoryId.Properties.NullText = "";
            lueRetirementRepositoryId.Size = new System.Drawing.Size(440, 20);
            lueRetirementRepositoryId.StyleController = layoutControl1;
            lueRetirementRepositoryId.TabIndex = 11;
            lueRetirementRepositoryId.Tag = "RetirementRepositoryId";
            // 
            // lueRetirementCategoryId
            // 
            lueRetirementCategoryId.Location = new System.Drawing.Point(834, 156);
            lueRetirementCategoryId.Name = "lueRetirementCategoryId";
            lueRetirementCategoryId.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            lueRetirementCategoryId.Properties.NullText = "";
            lueRetirementCategoryId.Size = new System.Drawing.Size(441, 20);
            lueRetirementCategoryId.StyleController = layoutControl1;
            lueRetirementCategoryId.TabIndex = 10;
            lueRetirementCategoryId.Tag = "RetirementCategoryId";
            // 
            // lueRetirementIKATypeId
            // 
            lueRetirementIKATypeId.Location = new System.Drawing.Point(207, 156);
            lueRetirementIKATypeId.Name = "lueRetirementIKATypeId";
            lueRetirementIKATypeId.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            lueRetirementIKATypeId.Properties.NullText = "";
            lueRetirementIKATypeId.Size = new System.Drawing.Size(440, 20);
            lueRetirementIKATypeId.StyleController = layoutControl1;
            lueRetirementIKATypeId.TabIndex = 9;
            lueRetirementIKATypeId.Tag = "RetirementIKATypeId";
            // 
            // lueRetirementDurationId
            // 
            lueRetirementDurationId.Location = new System.Drawing.Point(834, 132);
            lueRetirementDurationId.Name = "lueRetirementDurationId";
            lueRetirementDurationId.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            lueRetirementDurationId.Properties.NullText = "";
            lueRetirementDurationId.Size = new System.Drawing.Size(441, 20);
            lueRetirementDurationId.StyleController = layoutControl1;
            lueRetirementDurationId.TabIndex = 8;
            lueRetirementDurationId.Tag = "RetirementDurationId";
            // 
            // lueRetirementIKAConfirmationId
            // 
            lueRetirementIKAConfirmationId.Location = new System.Drawing.Point(207, 132);
            lueRetirementIKAConfirmationId.Name = "lueRetirementIKAConfirmationId";
            lueRetirementIKAConfirmationId.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            lueRetirementIKAConfirmationId.Properties.NullText = "";
            lueRetirementIKAConfirmationId.Size = new System.Drawing.Size(440, 20);
            lueRetirementIKAConfirmationId.StyleController = layoutControl1;
            lueRetirementIKAConfirmationId.TabIndex = 7;
            lueRetirementIKAConfirmationId.Tag = "RetirementIKAConfirmationId";
            // 
            // lueRetirementTypeId
            // 
            lueRetirementTypeId.Location = new System.Drawing.Point(834, 108);
            lueRetirementTypeId.Name = "lueRetirementTypeId";
            lueRetirementTypeId.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            lueRetirementTypeId.Properties.NullText = "";
            lueRetirementTypeId.Size = new System.Drawing.Size(441, 20);
            lueRetirementTypeId.StyleController = layoutControl1;
            lueRetirementTypeId.TabIndex = 6;
            lueRetirementTypeId.Tag = "RetirementTypeId";
            // 
            // ecbBloodType
            // 
            ecbBloodType.Location = new System.Drawing.Point(834, 163);
            ecbBloodType.Name = "ecbBloodType";
            ecbBloodType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            ecbBloodType.Size = new System.Drawing.Size(429, 20);
            ecbBloodType.StyleController = layoutControl1;
            ecbBloodType.TabIndex = 1;
            ecbBloodType.Tag = "BloodType";
            // 
            // teBloodDonorCode
            // 
            teBloodDonorCode.Location = new System.Drawing.Point(219, 163);
            teBloodDonorCode.Name = "teBloodDonorCode";
            teBloodDonorCode.Size = new System.Drawing.Size(428, 20);
            teBloodDonorCode.StyleController = layoutControl1;
            teBloodDonorCode.TabIndex = 1;
            teBloodDonorCode.Tag = "BloodDonorCode";
            // 
            // seRetirementDisabilityPerc
            // 
            seRetirementDisabilityPerc.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            seRetirementDisabilityPerc.Location = new System.Drawing.Point(207, 250);
            seRetirementDisabilityPerc.Name = "seRetirementDisabilityPerc";
            seRetirementDisabilityPerc.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            seRetirementDisabilityPerc.Size = new System.Drawing.Size(440, 20);
            seRetirementDisabilityPerc.StyleController = layoutControl1;
            seRetirementDisabilityPerc.TabIndex = 17;
            seRetirementDisabilityPerc.Tag = "RetirementDisabilityPerc";
            // 
            // seRetirementAgeReductionPerc
            // 
            seRetirementAgeReductionPerc.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            seRetirementAgeReductionPerc.Location = new System.Drawing.Point(834, 228);
            seRetirementAgeReductionPerc.Name = "seRetirementAgeReductionPerc";
            seRetirementAgeReductionPerc.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            seRetirementAgeReductionPerc.Size = new System.Drawing.Size(441, 20);
            seRetirementAgeReductionPerc.StyleController = layoutControl1;
            seRetirementAgeReductionPerc.TabIndex = 16;
            seRetirementAgeReductionPerc.Tag = "RetirementAgeReductionPerc";
            // 
            // seRetirementYears
            // 
            seRetirementYears.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            seRetirementYears.Location = new System.Drawing.Point(834, 204);
            seRetirementYears.Name = "seRetirementYears";
            seRetirementYears.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            seRetirementYears.Size = new System.Drawing.Size(441, 20);
            seRetirementYears.StyleController = layoutControl1;
            seRetirementYears.TabIndex = 14;
            seRetirementYears.Tag = "RetirementYears";
            // 
            // seRetirementAmount
            // 
            seRetirementAmount.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            seRetirementAmount.Location = new System.Drawing.Point(207, 204);
            seRetirementAmount.Name = "seRetirementAmount";
            seRetirementAmount.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            seRetirementAmount.Size = new System.Drawing.Size(440, 20);
            seRetirementAmount.StyleController = layoutControl1;
            seRetirementAmount.TabIndex = 13;
            seRetirementAmount.Tag = "RetirementAmount";
            // 
            // teRetirementRulling
            // 
            teRetirementRulling.Location = new System.Drawing.Point(834, 180);
            teRetirementRulling.Name = "teRetirementRulling";
            teRetirementRulling.Size = new System.Drawing.Size(441, 20);
            teRetirementRulling.StyleController = layoutControl1;
            teRetirementRulling.TabIndex = 12;
            teRetirementRulling.Tag = "RetirementRulling";
            // 
            // deRetirementDate
            // 
            deRetirementDate.EditValue = null;
            deRetirementDate.Location = new System.Drawing.Point(207, 108);
            deRetirementDate.Name = "deRetirementDate";
            deRetirementDate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            deRetirementDate.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            deRetirementDate.Size = new System.Drawing.Size(440, 20);
            deRetirementDate.StyleController = layoutControl1;
            deRetirementDate.TabIndex = 5;
            deRetirementDate.Tag = "RetirementDate";
            // 
            // layoutControl3
            // 
            layoutControl3.Controls.Add(teBankAccountNumber);
            layoutControl3.Controls.Add(lueBankId);
            layoutControl3.Controls.Add(lueWorkRelationshipId);
            layoutControl3.Controls.Add(lueEducationLevelId);
            layoutControl3.Controls.Add(luePaymentType);
            layoutControl3.Controls.Add(lueSectorId);
            layoutControl3.Controls.Add(spPayrollAmount);
            layoutControl3.Controls.Add(tePayrollCode);
            layoutControl3.Controls.Add(tllueLocation);
            layoutControl3.Location = new System.Drawing.Point(24, 108);
            layoutControl3.Name = "layoutControl3";
            layoutControl3.Root = layoutControlGroup2;
            layoutControl3.Size = new System.Drawing.Size(1251, 422);
            layoutControl3.TabIndex = 1;
            layoutControl3.Text = "layoutControl3";
            // 
            // teBankAccountNumber
            // 
            teBankAccountNumber.Location = new System.Drawing.Point(747, 108);
            teBankAccountNumber.Name = "teBankAccountNumber";
            teBankAccountNumber.Size = new System.Drawing.Size(492, 20);
            teBankAccountNumber.StyleController = layoutControl3;
            teBankAccountNumber.TabIndex = 9;
            teBankAccountNumber.Tag = "BankAccountNumber";
            // 
            // lueBankId
            // 
            lueBankId.Location = new System.Drawing.Point(132, 108);
            lueBankId.Name = "lueBankId";
            lueBankId.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            lueBankId.Properties.NullText = "";
            lueBankId.Properties.PopupView = advancedSearchLookupEdit1View;
            lueBankId.Size = new System.Drawing.Size(491, 20);
            lueBankId.StyleController = layoutControl3;
            lueBankId.TabIndex = 8;
            lueBankId.Tag = "BankId";
            // 
            // advancedSearchLookupEdit1View
            // 
            advancedSearchLookupEdit1View.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            advancedSearchLookupEdit1View.Name = "advancedSearchLookupEdit1View";
            advancedSearchLookupEdit1View.OptionsSelection.EnableAppearanceFocusedCell = false;
            advancedSearchLookupEdit1View.OptionsView.ShowGroupPanel = false;
            // 
            // lueWorkRelationshipId
            // 
            lueWorkRelationshipId.Location = new System.Drawing.Point(132, 132);
            lueWorkRelationshipId.Name = "lueWorkRelationshipId";
            lueWorkRelationshipId.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            lueWorkRelationshipId.Properties.NullText = "";
            lueWorkRelationshipId.Size = new System.Drawing.Size(491, 20);
            lueWorkRelationshipId.StyleController = layoutControl3;
            lueWorkRelationshipId.TabIndex = 7;
            lueWorkRelationshipId.Tag = "WorkRelationshipId";
            // 
            // lueEducationLevelId
            // 
            lueEducationLevelId.Location = new System.Drawing.Point(747, 84);
            lueEducationLevelId.Name = "lueEducationLevelId";
            lueEducationLevelId.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            lueEducationLevelId.Properties.NullText = "";
            lueEducationLevelId.Size = new System.Drawing.Size(492, 20);
            lueEducationLevelId.StyleController = layoutControl3;
            lueEducationLevelId.TabIndex = 6;
            lueEducationLevelId.Tag = "EducationLevelId";
            // 
            // luePaymentType
            // 
            luePaymentType.Location = new System.Drawing.Point(132, 84);
            luePaymentType.Name = "luePaymentType";
            luePaymentType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            luePaymentType.Properties.NullText = "";
            luePaymentType.Size = new System.Drawing.Size(491, 20);
            luePaymentType.StyleController = layoutControl3;
            luePaymentType.TabIndex = 5;
            luePaymentType.Tag = "PaymentTypeId";
            // 
            // lueSectorId
            // 
            lueSectorId.Location = new System.Drawing.Point(132, 36);
            lueSectorId.Name = "lueSectorId";
            lueSectorId.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            lueSectorId.Properties.NullText = "";
            lueSectorId.Size = new System.Drawing.Size(1107, 20);
            lueSectorId.StyleController = layoutControl3;
            lueSectorId.TabIndex = 2;
            lueSectorId.Tag = "SectorId";
            // 
            // spPayrollAmount
            // 
            spPayrollAmount.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            spPayrollAmount.Location = new System.Drawing.Point(747, 60);
            spPayrollAmount.Name = "spPayrollAmount";
            spPayrollAmount.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            spPayrollAmount.Size = new System.Drawing.Size(492, 20);
            spPayrollAmount.StyleController = layoutControl3;
            spPayrollAmount.TabIndex = 4;
            spPayrollAmount.Tag = "PayrollAmount";
            // 
            // tePayrollCode
            // 
            tePayrollCode.Location = new System.Drawing.Point(132, 60);
            tePayrollCode.Name = "tePayrollCode";
            tePayrollCode.Size = new System.Drawing.Size(491, 20);
            tePayrollCode.StyleController = layoutControl3;
            tePayrollCode.TabIndex = 3;
            tePayrollCode.Tag = "PayrollCode";
            // 
            // tllueLocation
            // 
            tllueLocation.EditValue = "";
            tllueLocation.Location = new System.Drawing.Point(132, 12);
            tllueLocation.Name = "tllueLocation";
            tllueLocation.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            tllueLocation.Properties.DisplayMember = "FullName";
            tllueLocation.Properties.TreeList = treeListLookUpEdit1TreeList;
            tllueLocation.Properties.ValueMember = "LocationId";
            tllueLocation.Size = new System.Drawing.Size(1107, 20);
            tllueLocation.StyleController = layoutControl3;
            tllueLocation.TabIndex = 0;
            tllueLocation.Tag = "LocationId";
            // 
            // treeListLookUpEdit1TreeList
            // 
            treeListLookUpEdit1TreeList.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] { colLocationRegCode, colLocationName });
            treeListLookUpEdit1TreeList.KeyFieldName = "LocationId";
            treeListLookUpEdit1TreeList.Location = new System.Drawing.Point(0, 0);
            treeListLookUpEdit1TreeList.Name = "treeListLookUpEdit1TreeList";
            treeListLookUpEdit1TreeList.OptionsView.ShowIndentAsRowStyle = true;
            treeListLookUpEdit1TreeList.ParentFieldName = "ParentId";
            treeListLookUpEdit1TreeList.PreviewFieldName = "Name";
            treeListLookUpEdit1TreeList.RootValue = null;
            treeListLookUpEdit1TreeList.Size = new System.Drawing.Size(400, 200);
            treeListLookUpEdit1TreeList.TabIndex = 0;
            treeListLookUpEdit1TreeList.ViewStyle = DevExpress.XtraTreeList.TreeListViewStyle.TreeView;
            // 
            // colLocationRegCode
            // 
            colLocationRegCode.Caption = "Κωδικός";
            colLocationRegCode.FieldName = "RegCode";
            colLocationRegCode.Name = "colLocationRegCode";
            colLocationRegCode.Visible = true;
            colLocationRegCode.VisibleIndex = 0;
            // 
            // colLocationName
            // 
            colLocationName.Caption = "Χώρος";
            colLocationName.FieldName = "Name";
            colLocationName.Name = "colLocationName";
            colLocationName.Visible = true;
            colLocationName.VisibleIndex = 1;
            // 
            // layoutControlGroup2
            // 
            layoutControlGroup2.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            layoutControlGroup2.GroupBordersVisible = false;
            layoutControlGroup2.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { lciLocation, lciPayrollCode, lciPayrollAmount, layoutControlItem7, lciPaymentType, lciEducationLevelId, lciWorkRelationshipId, emptySpaceItem8, lciBankId, lciBankAccountNumber });
            layoutControlGroup2.Name = "layoutControlGroup2";
            layoutControlGroup2.Size = new System.Drawing.Size(1251, 422);
            layoutControlGroup2.TextVisible = false;
            // 
            // lciLocation
            // 
            lciLocation.Control = tllueLocation;
            lciLocation.Location = new System.Drawing.Point(0, 0);
            lciLocation.Name = "lciLocation";
            lciLocation.Size = new System.Drawing.Size(1231, 24);
            lciLocation.Text = "Χώρος";
            lciLocation.TextSize = new System.Drawing.Size(108, 13);
            // 
            // lciPayrollCode
            // 
            lciPayrollCode.Control = tePayrollCode;
            lciPayrollCode.Location = new System.Drawing.Point(0, 48);
            lciPayrollCode.Name = "lciPayrollCode";
            lciPayrollCode.Size = new System.Drawing.Size(615, 24);
            lciPayrollCode.Text = "Κωδικός Μισθοδοσίας";
            lciPayrollCode.TextSize = new System.Drawing.Size(108, 13);
            // 
            // lciPayrollAmount
            // 
            lciPayrollAmount.Control = spPayrollAmount;
            lciPayrollAmount.Location = new System.Drawing.Point(615, 48);
            lciPayrollAmount.Name = "lciPayrollAmount";
            lciPayrollAmount.Size = new System.Drawing.Size(616, 24);
            lciPayrollAmount.Text = "Μισθός";
            lciPayrollAmount.TextSize = new System.Drawing.Size(108, 13);
            // 
            // layoutControlItem7
            // 
            layoutControlItem7.Control = lueSectorId;
            layoutControlItem7.Location = new System.Drawing.Point(0, 24);
            layoutControlItem7.Name = "layoutControlItem7";
            layoutControlItem7.Size = new System.Drawing.Size(1231, 24);
            layoutControlItem7.Text = "lciSectorId";
            layoutControlItem7.TextSize = new System.Drawing.Size(108, 13);
            // 
            // lciPaymentType
            // 
            lciPaymentType.Control = luePaymentType;
            lciPaymentType.Location = new System.Drawing.Point(0, 72);
            lciPaymentType.Name = "lciPaymentType";
            lciPaymentType.Size = new System.Drawing.Size(615, 24);
            lciPaymentType.TextSize = new System.Drawing.Size(108, 13);
            // 
            // lciEducationLevelId
            // 
            lciEducationLevelId.Control = lueEducationLevelId;
            lciEducationLevelId.Location = new System.Drawing.Point(615, 72);
            lciEducationLevelId.Name = "lciEducationLevelId";
            lciEducationLevelId.Size = new System.Drawing.Size(616, 24);
            lciEducationLevelId.TextSize = new System.Drawing.Size(108, 13);
            // 
            // lciWorkRelationshipId
            // 
            lciWorkRelationshipId.Control = lueWorkRelationshipId;
            lciWorkRelationshipId.Location = new System.Drawing.Point(0, 120);
            lciWorkRelationshipId.Name = "lciWorkRelationshipId";
            lciWorkRelationshipId.Size = new System.Drawing.Size(615, 282);
            lciWorkRelationshipId.TextSize = new System.Drawing.Size(108, 13);
            // 
            // emptySpaceItem8
            // 
            emptySpaceItem8.Location = new System.Drawing.Point(615, 120);
            emptySpaceItem8.Name = "emptySpaceItem8";
            emptySpaceItem8.Size = new System.Drawing.Size(616, 282);
            // 
            // lciBankId
            // 
            lciBankId.Control = lueBankId;
            lciBankId.Location = new System.Drawing.Point(0, 96);
            lciBankId.Name = "lciBankId";
            lciBankId.Size = new System.Drawing.Size(615, 24);
            lciBankId.TextSize = new System.Drawing.Size(108, 13);
            // 
            // lciBankAccountNumber
            // 
            lciBankAccountNumber.Control = teBankAccountNumber;
            lciBankAccountNumber.Location = new System.Drawing.Point(615, 96);
            lciBankAccountNumber.Name = "lciBankAccountNumber";
            lciBankAccountNumber.Size = new System.Drawing.Size(616, 24);
            lciBankAccountNumber.TextSize = new System.Drawing.Size(108, 13);
            // 
            // layoutControl2
            // 
            layoutControl2.Controls.Add(ebeEmail);
            layoutControl2.Controls.Add(tePhone);
            layoutControl2.Controls.Add(teCity);
            layoutControl2.Controls.Add(tePostCode);
            layoutControl2.Controls.Add(teArea);
            layoutControl2.Controls.Add(teAddress);
            layoutControl2.Controls.Add(teMobile);
            layoutControl2.Location = new System.Drawing.Point(24, 108);
            layoutControl2.Name = "layoutControl2";
            layoutControl2.Root = layoutControlGroup1;
            layoutControl2.Size = new System.Drawing.Size(1251, 422);
            layoutControl2.TabIndex = 1;
            layoutControl2.Text = "layoutControl2";
            // 
            // ebeEmail
            // 
            ebeEmail.Location = new System.Drawing.Point(709, 12);
            ebeEmail.Name = "ebeEmail";
            ebeEmail.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "Έλεγχος", -1, true, true, false, editorButtonImageOptions1, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, serializableAppearanceObject2, serializableAppearanceObject3, serializableAppearanceObject4, "", null, null, DevExpress.Utils.ToolTipAnchor.Default) });
            ebeEmail.Size = new System.Drawing.Size(530, 22);
            ebeEmail.StyleController = layoutControl2;
            ebeEmail.TabIndex = 13;
            ebeEmail.Tag = "Email";
            // 
            // tePhone
            // 
            tePhone.Location = new System.Drawing.Point(75, 132);
            tePhone.Name = "tePhone";
            tePhone.Size = new System.Drawing.Size(567, 20);
            tePhone.StyleController = layoutControl2;
            tePhone.TabIndex = 10;
            tePhone.Tag = "Phone";
            // 
            // teCity
            // 
            teCity.Location = new System.Drawing.Point(75, 108);
            teCity.Name = "teCity";
            teCity.Size = new System.Drawing.Size(567, 20);
            teCity.StyleController = layoutControl2;
            teCity.TabIndex = 9;
            teCity.Tag = "City";
            // 
            // tePostCode
            // 
            tePostCode.Location = new System.Drawing.Point(75, 84);
            tePostCode.Name = "tePostCode";
            tePostCode.Size = new System.Drawing.Size(567, 20);
            tePostCode.StyleController = layoutControl2;
            tePostCode.TabIndex = 8;
            tePostCode.Tag = "PostCode";
            // 
            // teArea
            // 
            teArea.Location = new System.Drawing.Point(75, 60);
            teArea.Name = "teArea";
            teArea.Size = new System.Drawing.Size(567, 20);
            teArea.StyleController = layoutControl2;
            teArea.TabIndex = 7;
            teArea.Tag = "Area";
            // 
            // teAddress
            // 
            teAddress.Location = new System.Drawing.Point(75, 36);
            teAddress.Name = "teAddress";
            teAddress.Size = new System.Drawing.Size(567, 20);
            teAddress.StyleController = layoutControl2;
            teAddress.TabIndex = 6;
            teAddress.Tag = "Address";
            // 
            // teMobile
            // 
            teMobile.Location = new System.Drawing.Point(75, 12);
            teMobile.Name = "teMobile";
            teMobile.Size = new System.Drawing.Size(567, 20);
            teMobile.StyleController = layoutControl2;
            teMobile.TabIndex = 4;
            teMobile.Tag = "Mobile";
            // 
            // layoutControlGroup1
            // 
            layoutControlGroup1.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            layoutControlGroup1.GroupBordersVisible = false;
            layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { lciMobile, lciAddress, lciArea, lciPostCode, lciCity, lciPhone, lciEmail });
            layoutControlGroup1.Name = "layoutControlGroup1";
            layoutControlGroup1.Size = new System.Drawing.Size(1251, 422);
            layoutControlGroup1.TextVisible = false;
            // 
            // lciMobile
            // 
            lciMobile.Control = teMobile;
            lciMobile.Location = new System.Drawing.Point(0, 0);
            lciMobile.Name = "lciMobile";
            lciMobile.Size = new System.Drawing.Size(634, 24);
            lciMobile.Text = "Κινητό";
            lciMobile.TextSize = new System.Drawing.Size(51, 13);
            // 
            // lciAddress
            // 
            lciAddress.Control = teAddress;
            lciAddress.Location = new System.Drawing.Point(0, 24);
            lciAddress.Name = "lciAddress";
            lciAddress.Size = new System.Drawing.Size(634, 24);
            lciAddress.Text = "Διεύθυνση";
            lciAddress.TextSize = new System.Drawing.Size(51, 13);
            // 
            // lciArea
            // 
            lciArea.Control = teArea;
            lciArea.Location = new System.Drawing.Point(0, 48);
            lciArea.Name = "lciArea";
            lciArea.Size = new System.Drawing.Size(634, 24);
            lciArea.Text = "Περιοχή";
            lciArea.TextSize = new System.Drawing.Size(51, 13);
            // 
            // lciPostCode
            // 
            lciPostCode.Control = tePostCode;
            lciPostCode.Location = new System.Drawing.Point(0, 72);
            lciPostCode.Name = "lciPostCode";
            lciPostCode.Size = new System.Drawing.Size(634, 24);
            lciPostCode.Text = "Τ.Κ.";
            lciPostCode.TextSize = new System.Drawing.Size(51, 13);
            // 
            // lciCity
            // 
            lciCity.Control = teCity;
            lciCity.Location = new System.Drawing.Point(0, 96);
            lciCity.Name = "lciCity";
            lciCity.Size = new System.Drawing.Size(634, 24);
            lciCity.Text = "Πόλη";
            lciCity.TextSize = new System.Drawing.Size(51, 13);
            // 
            // lciPhone
            // 
            lciPhone.Control = tePhone;
            lciPhone.Location = new System.Drawing.Point(0, 120);
            lciPhone.Name = "lciPhone";
            lciPhone.Size = new System.Drawing.Size(634, 282);
            lciPhone.Text = "Τηλέφωνο";
            lciPhone.TextSize = new System.Drawing.Size(51, 13);
            // 
            // lciEmail
            // 
            lciEmail.Control = ebeEmail;
            lciEmail.Location = new System.Drawing.Point(634, 0);
            lciEmail.Name = "lciEmail";
            lciEmail.Size = new System.Drawing.Size(597, 402);
            lciEmail.TextSize = new System.Drawing.Size(51, 13);
            // 
            // meNotes
            // 
            meNotes.Location = new System.Drawing.Point(207, 300);
            meNotes.Name = "meNotes";
            meNotes.Size = new System.Drawing.Size(1068, 230);
            meNotes.StyleController = layoutControl1;
            meNotes.TabIndex = 1;
            meNotes.Tag = "Notes";
            // 
            // deUnRegisterDate
            // 
            deUnRegisterDate.EditValue = null;
            deUnRegisterDate.Location = new System.Drawing.Point(833, 276);
            deUnRegisterDate.Name = "deUnRegisterDate";
            deUnRegisterDate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            deUnRegisterDate.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            deUnRegisterDate.Size = new System.Drawing.Size(442, 20);
            deUnRegisterDate.StyleController = layoutControl1;
            deUnRegisterDate.TabIndex = 1;
            deUnRegisterDate.Tag = "UnRegisterDate";
            // 
            // deRegisterDate
            // 
            deRegisterDate.EditValue = null;
            deRegisterDate.Location = new System.Drawing.Point(207, 276);
            deRegisterDate.Name = "deRegisterDate";
            deRegisterDate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            deRegisterDate.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            deRegisterDate.Size = new System.Drawing.Size(439, 20);
            deRegisterDate.StyleController = layoutControl1;
            deRegisterDate.TabIndex = 1;
            deRegisterDate.Tag = "RegisterDate";
            // 
            // teAdjuvantCode
            // 
            teAdjuvantCode.Location = new System.Drawing.Point(834, 252);
            teAdjuvantCode.Name = "teAdjuvantCode";
            teAdjuvantCode.Size = new System.Drawing.Size(441, 20);
            teAdjuvantCode.StyleController = layoutControl1;
            teAdjuvantCode.TabIndex = 1;
            teAdjuvantCode.Tag = "AdjuvantCode";
            // 
            // teDiasCode
            // 
            teDiasCode.Location = new System.Drawing.Point(833, 228);
            teDiasCode.Name = "teDiasCode";
            teDiasCode.Size = new System.Drawing.Size(442, 20);
            teDiasCode.StyleController = layoutControl1;
            teDiasCode.TabIndex = 1;
            teDiasCode.Tag = "DIASCode";
            // 
            // teAMKA
            // 
            teAMKA.Location = new System.Drawing.Point(207, 228);
            teAMKA.Name = "teAMKA";
            teAMKA.Size = new System.Drawing.Size(439, 20);
            teAMKA.StyleController = layoutControl1;
            teAMKA.TabIndex = 1;
            teAMKA.Tag = "AMKA";
            // 
            // teTaxNumber
            // 
            teTaxNumber.Location = new System.Drawing.Point(833, 204);
            teTaxNumber.Name = "teTaxNumber";
            teTaxNumber.Size = new System.Drawing.Size(442, 20);
            teTaxNumber.StyleController = layoutControl1;
            teTaxNumber.TabIndex = 1;
            teTaxNumber.Tag = "TaxNumber";
            // 
            // teIDNumber
            // 
            teIDNumber.Location = new System.Drawing.Point(207, 204);
            teIDNumber.Name = "teIDNumber";
            teIDNumber.Size = new System.Drawing.Size(439, 20);
            teIDNumber.StyleController = layoutControl1;
            teIDNumber.TabIndex = 1;
            teIDNumber.Tag = "IDNumber";
            // 
            // teBirthPlace
            // 
            teBirthPlace.Location = new System.Drawing.Point(833, 180);
            teBirthPlace.Name = "teBirthPlace";
            teBirthPlace.Size = new System.Drawing.Size(442, 20);
            teBirthPlace.StyleController = layoutControl1;
            teBirthPlace.TabIndex = 1;
            teBirthPlace.Tag = "BirthPlace";
            // 
            // deDateOfBirth
            // 
            deDateOfBirth.EditValue = null;
            deDateOfBirth.Location = new System.Drawing.Point(207, 180);
            deDateOfBirth.Name = "deDateOfBirth";
            deDateOfBirth.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            deDateOfBirth.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            deDateOfBirth.Size = new System.Drawing.Size(439, 20);
            deDateOfBirth.StyleController = layoutControl1;
            deDateOfBirth.TabIndex = 1;
            deDateOfBirth.Tag = "DateOfBirth";
            // 
            // teSpouseName
            // 
            teSpouseName.Location = new System.Drawing.Point(207, 156);
            teSpouseName.Name = "teSpouseName";
            teSpouseName.Size = new System.Drawing.Size(439, 20);
            teSpouseName.StyleController = layoutControl1;
            teSpouseName.TabIndex = 1;
            teSpouseName.Tag = "SpouseName";
            // 
            // teMotherName
            // 
            teMotherName.Location = new System.Drawing.Point(833, 132);
            teMotherName.Name = "teMotherName";
            teMotherName.Size = new System.Drawing.Size(442, 20);
            teMotherName.StyleController = layoutControl1;
            teMotherName.TabIndex = 1;
            teMotherName.Tag = "MotherName";
            // 
            // teFatherName
            // 
            teFatherName.Location = new System.Drawing.Point(207, 132);
            teFatherName.Name = "teFatherName";
            teFatherName.Size = new System.Drawing.Size(439, 20);
            teFatherName.StyleController = layoutControl1;
            teFatherName.TabIndex = 1;
            teFatherName.Tag = "FatherName";
            // 
            // teLastName
            // 
            teLastName.Location = new System.Drawing.Point(834, 36);
            teLastName.Name = "teLastName";
            teLastName.Size = new System.Drawing.Size(453, 20);
            teLastName.StyleController = layoutControl1;
            teLastName.TabIndex = 3;
            teLastName.Tag = "LastName";
            // 
            // teFirstName
            // 
            teFirstName.Location = new System.Drawing.Point(195, 36);
            teFirstName.Name = "teFirstName";
            teFirstName.Size = new System.Drawing.Size(452, 20);
            teFirstName.StyleController = layoutControl1;
            teFirstName.TabIndex = 2;
            teFirstName.Tag = "FirstName";
            // 
            // teRegCode
            // 
            teRegCode.Location = new System.Drawing.Point(195, 12);
            teRegCode.Name = "teRegCode";
            teRegCode.Size = new System.Drawing.Size(452, 20);
            teRegCode.StyleController = layoutControl1;
            teRegCode.TabIndex = 0;
            teRegCode.Tag = "RegCode";
            // 
            // ceIsBloodDonor
            // 
            ceIsBloodDonor.Location = new System.Drawing.Point(219, 141);
            ceIsBloodDonor.Name = "ceIsBloodDonor";
            ceIsBloodDonor.Properties.OffText = "Off";
            ceIsBloodDonor.Properties.OnText = "On";
            ceIsBloodDonor.Properties.ShowText = false;
            ceIsBloodDonor.Size = new System.Drawing.Size(1044, 18);
            ceIsBloodDonor.StyleController = layoutControl1;
            ceIsBloodDonor.TabIndex = 1;
            ceIsBloodDonor.Tag = "IsBloodDonor";
            // 
            // ceRetirementPensionN612
            // 
            ceRetirementPensionN612.Location = new System.Drawing.Point(207, 228);
            ceRetirementPensionN612.Name = "ceRetirementPensionN612";
            ceRetirementPensionN612.Properties.OffText = "Off";
            ceRetirementPensionN612.Properties.OnText = "On";
            ceRetirementPensionN612.Properties.ShowText = false;
            ceRetirementPensionN612.Size = new System.Drawing.Size(440, 18);
            ceRetirementPensionN612.StyleController = layoutControl1;
            ceRetirementPensionN612.TabIndex = 15;
            ceRetirementPensionN612.Tag = "RetirementPensionN612";
            // 
            // Root
            // 
            Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            Root.GroupBordersVisible = false;
            Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { lciRegCode, lciFirstName, lciLastName, tcgDetails, emptySpaceItem1 });
            Root.Name = "Root";
            Root.Size = new System.Drawing.Size(1299, 554);
            Root.TextVisible = false;
            // 
            // lciRegCode
            // 
            lciRegCode.Control = teRegCode;
            lciRegCode.Location = new System.Drawing.Point(0, 0);
            lciRegCode.Name = "lciRegCode";
            lciRegCode.Size = new System.Drawing.Size(639, 24);
            lciRegCode.Text = "A.M.";
            lciRegCode.TextSize = new System.Drawing.Size(171, 13);
            // 
            // lciFirstName
            // 
            lciFirstName.Control = teFirstName;
            lciFirstName.Location = new System.Drawing.Point(0, 24);
            lciFirstName.Name = "lciFirstName";
            lciFirstName.Size = new System.Drawing.Size(639, 24);
            lciFirstName.Text = "Όνομα";
            lciFirstName.TextSize = new System.Drawing.Size(171, 13);
            // 
            // lciLastName
            // 
            lciLastName.Control = teLastName;
            lciLastName.Location = new System.Drawing.Point(639, 24);
            lciLastName.Name = "lciLastName";
            lciLastName.Size = new System.Drawing.Size(640, 24);
            lciLastName.Text = "Επώνυμο";
            lciLastName.TextSize = new System.Drawing.Size(171, 13);
            // 
            // tcgDetails
            // 
            tcgDetails.Location = new System.Drawing.Point(0, 48);
            tcgDetails.MultiLine = DevExpress.Utils.DefaultBoolean.True;
            tcgDetails.Name = "tcgDetails";
            tcgDetails.SelectedTabPage = lcgInfo;
            tcgDetails.Size = new System.Drawing.Size(1279, 486);
            tcgDetails.Spacing = new DevExpress.XtraLayout.Utils.Padding(2, 2, 15, 2);
            tcgDetails.TabPages.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { lcgInfo, lcgContact, lcgWork, lcgPension, lcgOther, lcgAccounting, lcgRequests, lcgChildren, lcgMessages, lcgViber });
            // 
            // lcgInfo
            // 
            lcgInfo.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { lciFatherName, lciMotherName, lciSpouseName, emptySpaceItem2, lciDateOfBirth, lciBirthPlace, lciIDNumber, lciTaxNumber, lciAMKA, lciDiasCode, lciRegisterDate, lciUnRegisterDate, lciNotes, lciAdjuvantCode, lciCitizenId, lciGender, emptySpaceItem3 });
            lcgInfo.Location = new System.Drawing.Point(0, 0);
            lcgInfo.Name = "lcgInfo";
            lcgInfo.Size = new System.Drawing.Size(1255, 426);
            lcgInfo.Text = "Στοιχεία Μέλους";
            // 
            // lciFatherName
            // 
            lciFatherName.Control = teFatherName;
            lciFatherName.Location = new System.Drawing.Point(0, 24);
            lciFatherName.Name = "lciFatherName";
            lciFatherName.Size = new System.Drawing.Size(626, 24);
            lciFatherName.Text = "Όνομα Πατέρα";
            lciFatherName.TextSize = new System.Drawing.Size(171, 13);
            // 
            // lciMotherName
            // 
            lciMotherName.Control = teMotherName;
            lciMotherName.Location = new System.Drawing.Point(626, 24);
            lciMotherName.Name = "lciMotherName";
            lciMotherName.Size = new System.Drawing.Size(629, 24);
            lciMotherName.Text = "Όνομα Μητέρας";
            lciMotherName.TextSize = new System.Drawing.Size(171, 13);
            // 
            // lciSpouseName
            // 
            lciSpouseName.Control = teSpouseName;
            lciSpouseName.Location = new System.Drawing.Point(0, 48);
            lciSpouseName.Name = "lciSpouseName";
            lciSpouseName.Size = new System.Drawing.Size(626, 24);
            lciSpouseName.Text = "Όνομα Συζύγου";
            lciSpouseName.TextSize = new System.Drawing.Size(171, 13);
            // 
            // emptySpaceItem2
            // 
            emptySpaceItem2.Location = new System.Drawing.Point(626, 48);
            emptySpaceItem2.Name = "emptySpaceItem2";
            emptySpaceItem2.Size = new System.Drawing.Size(629, 24);
            // 
            // lciDateOfBirth
            // 
            lciDateOfBirth.Control = deDateOfBirth;
            lciDateOfBirth.Location = new System.Drawing.Point(0, 72);
            lciDateOfBirth.Name = "lciDateOfBirth";
            lciDateOfBirth.Size = new System.Drawing.Size(626, 24);
            lciDateOfBirth.Text = "Ημερομηνία γέννησης";
            lciDateOfBirth.TextSize = new System.Drawing.Size(171, 13);
            // 
            // lciBirthPlace
            // 
            lciBirthPlace.Control = teBirthPlace;
            lciBirthPlace.Location = new System.Drawing.Point(626, 72);
            lciBirthPlace.Name = "lciBirthPlace";
            lciBirthPlace.Size = new System.Drawing.Size(629, 24);
            lciBirthPlace.Text = "Τόπος γέννησης";
            lciBirthPlace.TextSize = new System.Drawing.Size(171, 13);
            // 
            // lciIDNumber
            // 
            lciIDNumber.Control = teIDNumber;
            lciIDNumber.Location = new System.Drawing.Point(0, 96);
            lciIDNumber.Name = "lciIDNumber";
            lciIDNumber.Size = new System.Drawing.Size(626, 24);
            lciIDNumber.Text = "Αρ. Ταυτότητας";
            lciIDNumber.TextSize = new System.Drawing.Size(171, 13);
            // 
            // lciTaxNumber
            // 
            lciTaxNumber.Control = teTaxNumber;
            lciTaxNumber.Location = new System.Drawing.Point(626, 96);
            lciTaxNumber.Name = "lciTaxNumber";
            lciTaxNumber.Size = new System.Drawing.Size(629, 24);
            lciTaxNumber.Text = "Α.Φ.Μ.";
            lciTaxNumber.TextSize = new System.Drawing.Size(171, 13);
            // 
            // lciAMKA
            // 
            lciAMKA.Control = teAMKA;
            lciAMKA.Location = new System.Drawing.Point(0, 120);
            lciAMKA.Name = "lciAMKA";
            lciAMKA.Size = new System.Drawing.Size(626, 24);
            lciAMKA.Text = "Α.Μ.Κ.Α.";
            lciAMKA.TextSize = new System.Drawing.Size(171, 13);
            // 
            // lciDiasCode
            // 
            lciDiasCode.Control = teDiasCode;
            lciDiasCode.Location = new System.Drawing.Point(626, 120);
            lciDiasCode.Name = "lciDiasCode";
            lciDiasCode.Size = new System.Drawing.Size(629, 24);
            lciDiasCode.Text = "Α.Μ. ΔΙΑΣ";
            lciDiasCode.TextSize = new System.Drawing.Size(171, 13);
            // 
            // lciRegisterDate
            // 
            lciRegisterDate.Control = deRegisterDate;
            lciRegisterDate.Location = new System.Drawing.Point(0, 168);
            lciRegisterDate.Name = "lciRegisterDate";
            lciRegisterDate.Size = new System.Drawing.Size(626, 24);
            lciRegisterDate.Text = "Ημερομηνία εγγραφής";
            lciRegisterDate.TextSize = new System.Drawing.Size(171, 13);
            // 
            // lciUnRegisterDate
            // 
            lciUnRegisterDate.Control = deUnRegisterDate;
            lciUnRegisterDate.Location = new System.Drawing.Point(626, 168);
            lciUnRegisterDate.Name = "lciUnRegisterDate";
            lciUnRegisterDate.Size = new System.Drawing.Size(629, 24);
            lciUnRegisterDate.Text = "Ημερομηνία διαγραφής";
            lciUnRegisterDate.TextSize = new System.Drawing.Size(171, 13);
            // 
            // lciNotes
            // 
            lciNotes.Control = meNotes;
            lciNotes.Location = new System.Drawing.Point(0, 192);
            lciNotes.Name = "lciNotes";
            lciNotes.Size = new System.Drawing.Size(1255, 234);
            lciNotes.Text = "Σημειώσεις";
            lciNotes.TextSize = new System.Drawing.Size(171, 13);
            // 
            // lciAdjuvantCode
            // 
            lciAdjuvantCode.Control = teAdjuvantCode;
            lciAdjuvantCode.Location = new System.Drawing.Point(627, 144);
            lciAdjuvantCode.Name = "lciAdjuvantCode";
            lciAdjuvantCode.Size = new System.Drawing.Size(628, 24);
            lciAdjuvantCode.Text = "Α.Μ. Επικουρικού";
            lciAdjuvantCode.TextSize = new System.Drawing.Size(171, 13);
            // 
            // lciCitizenId
            // 
            lciCitizenId.Control = teCitizenId;
            lciCitizenId.Location = new System.Drawing.Point(0, 144);
            lciCitizenId.Name = "lciCitizenId";
            lciCitizenId.Size = new System.Drawing.Size(627, 24);
            lciCitizenId.TextSize = new System.Drawing.Size(171, 13);
            // 
            // lciGender
            // 
            lciGender.Control = ecbGender;
            lciGender.Location = new System.Drawing.Point(0, 0);
            lciGender.Name = "lciGender";
            lciGender.Size = new System.Drawing.Size(627, 24);
            lciGender.TextSize = new System.Drawing.Size(171, 13);
            // 
            // emptySpaceItem3
            // 
            emptySpaceItem3.Location = new System.Drawing.Point(627, 0);
            emptySpaceItem3.Name = "emptySpaceItem3";
            emptySpaceItem3.Size = new System.Drawing.Size(628, 24);
            // 
            // lcgContact
            // 
            lcgContact.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { layoutControlItem2 });
            lcgContact.Location = new System.Drawing.Point(0, 0);
            lcgContact.Name = "lcgContact";
            lcgContact.Size = new System.Drawing.Size(1255, 426);
            lcgContact.Text = "Επικοινωνία";
            // 
            // layoutControlItem2
            // 
            layoutControlItem2.Control = layoutControl2;
            layoutControlItem2.Location = new System.Drawing.Point(0, 0);
            layoutControlItem2.Name = "layoutControlItem2";
            layoutControlItem2.Size = new System.Drawing.Size(1255, 426);
            layoutControlItem2.TextVisible = false;
            // 
            // lcgWork
            // 
            lcgWork.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { layoutControlItem3 });
            lcgWork.Location = new System.Drawing.Point(0, 0);
            lcgWork.Name = "lcgWork";
            lcgWork.Size = new System.Drawing.Size(1255, 426);
            lcgWork.Text = "Υπηρεσιακά";
            // 
            // layoutControlItem3
            // 
            layoutControlItem3.Control = layoutControl3;
            layoutControlItem3.Location = new System.Drawing.Point(0, 0);
            layoutControlItem3.Name = "layoutControlItem3";
            layoutControlItem3.Size = new System.Drawing.Size(1255, 426);
            layoutControlItem3.TextVisible = false;
            // 
            // lcgPension
            // 
            lcgPension.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { lciRetirementDate, lciRetirementRulling, lciRetirementAmount, lciRetirementYears, lciRetirementPensionN612, lciRetirementAgeReductionPerc, lciRetirementDisabilityPerc, lciRetirementTypeId, lciRetirementIKAConfirmationId, lciRetirementDurationId, lciRetirementIKATypeId, lciRetirementCategoryId, lciRetirementRepositoryId, emptySpaceItem9 });
            lcgPension.Location = new System.Drawing.Point(0, 0);
            lcgPension.Name = "lcgPension";
            lcgPension.Size = new System.Drawing.Size(1255, 426);
            lcgPension.Text = "Συνταξιοδοτικά";
            // 
            // lciRetirementDate
            // 
            lciRetirementDate.Control = deRetirementDate;
            lciRetirementDate.Location = new System.Drawing.Point(0, 0);
            lciRetirementDate.Name = "lciRetirementDate";
            lciRetirementDate.Size = new System.Drawing.Size(627, 24);
            lciRetirementDate.Text = "Ημερομηνία συνταξιοδότησης";
            lciRetirementDate.TextSize = new System.Drawing.Size(171, 13);
            // 
            // lciRetirementRulling
            // 
            lciRetirementRulling.Control = teRetirementRulling;
            lciRetirementRulling.Location = new System.Drawing.Point(627, 72);
            lciRetirementRulling.Name = "lciRetirementRulling";
            lciRetirementRulling.Size = new System.Drawing.Size(628, 24);
            lciRetirementRulling.Text = "Απόφαση συνταξιοδότησης";
            lciRetirementRulling.TextSize = new System.Drawing.Size(171, 13);
            // 
            // lciRetirementAmount
            // 
            lciRetirementAmount.Control = seRetirementAmount;
            lciRetirementAmount.Location = new System.Drawing.Point(0, 96);
            lciRetirementAmount.Name = "lciRetirementAmount";
            lciRetirementAmount.Size = new System.Drawing.Size(627, 24);
            lciRetirementAmount.Text = "Ποσό Συνταξιοδοτικής Απόφασης";
            lciRetirementAmount.TextSize = new System.Drawing.Size(171, 13);
            // 
            // lciRetirementYears
            // 
            lciRetirementYears.Control = seRetirementYears;
            lciRetirementYears.Location = new System.Drawing.Point(627, 96);
            lciRetirementYears.Name = "lciRetirementYears";
            lciRetirementYears.Size = new System.Drawing.Size(628, 24);
            lciRetirementYears.Text = "Συντάξιμα Έτη";
            lciRetirementYears.TextSize = new System.Drawing.Size(171, 13);
            // 
            // lciRetirementPensionN612
            // 
            lciRetirementPensionN612.Control = ceRetirementPensionN612;
            lciRetirementPensionN612.Location = new System.Drawing.Point(0, 120);
            lciRetirementPensionN612.Name = "lciRetirementPensionN612";
            lciRetirementPensionN612.Size = new System.Drawing.Size(627, 22);
            lciRetirementPensionN612.Text = "Συνταξιοδότηση με τον Ν.612/1977";
            lciRetirementPensionN612.TextSize = new System.Drawing.Size(171, 13);
            // 
            // lciRetirementAgeReductionPerc
            // 
            lciRetirementAgeReductionPerc.Control = seRetirementAgeReductionPerc;
            lciRetirementAgeReductionPerc.Location = new System.Drawing.Point(627, 120);
            lciRetirementAgeReductionPerc.Name = "lciRetirementAgeReductionPerc";
            lciRetirementAgeReductionPerc.Size = new System.Drawing.Size(628, 24);
            lciRetirementAgeReductionPerc.Text = "Ε.Α.Σ.";
            lciRetirementAgeReductionPerc.TextSize = new System.Drawing.Size(171, 13);
            // 
            // lciRetirementDisabilityPerc
            // 
            lciRetirementDisabilityPerc.Control = seRetirementDisabilityPerc;
            lciRetirementDisabilityPerc.Location = new System.Drawing.Point(0, 142);
            lciRetirementDisabilityPerc.Name = "lciRetirementDisabilityPerc";
            lciRetirementDisabilityPerc.Size = new System.Drawing.Size(627, 284);
            lciRetirementDisabilityPerc.Text = "Ποσοστό Αναπηρίας";
            lciRetirementDisabilityPerc.TextSize = new System.Drawing.Size(171, 13);
            // 
            // lciRetirementTypeId
            // 
            lciRetirementTypeId.Control = lueRetirementTypeId;
            lciRetirementTypeId.Location = new System.Drawing.Point(627, 0);
            lciRetirementTypeId.Name = "lciRetirementTypeId";
            lciRetirementTypeId.Size = new System.Drawing.Size(628, 24);
            lciRetirementTypeId.TextSize = new System.Drawing.Size(171, 13);
            // 
            // lciRetirementIKAConfirmationId
            // 
            lciRetirementIKAConfirmationId.Control = lueRetirementIKAConfirmationId;
            lciRetirementIKAConfirmationId.Location = new System.Drawing.Point(0, 24);
            lciRetirementIKAConfirmationId.Name = "lciRetirementIKAConfirmationId";
            lciRetirementIKAConfirmationId.Size = new System.Drawing.Size(627, 24);
            lciRetirementIKAConfirmationId.TextSize = new System.Drawing.Size(171, 13);
            // 
            // lciRetirementDurationId
            // 
            lciRetirementDurationId.Control = lueRetirementDurationId;
            lciRetirementDurationId.Location = new System.Drawing.Point(627, 24);
            lciRetirementDurationId.Name = "lciRetirementDurationId";
            lciRetirementDurationId.Size = new System.Drawing.Size(628, 24);
            lciRetirementDurationId.TextSize = new System.Drawing.Size(171, 13);
            // 
            // lciRetirementIKATypeId
            // 
            lciRetirementIKATypeId.Control = lueRetirementIKATypeId;
            lciRetirementIKATypeId.Location = new System.Drawing.Point(0, 48);
            lciRetirementIKATypeId.Name = "lciRetirementIKATypeId";
            lciRetirementIKATypeId.Size = new System.Drawing.Size(627, 24);
            lciRetirementIKATypeId.TextSize = new System.Drawing.Size(171, 13);
            // 
            // lciRetirementCategoryId
            // 
            lciRetirementCategoryId.Control = lueRetirementCategoryId;
            lciRetirementCategoryId.Location = new System.Drawing.Point(627, 48);
            lciRetirementCategoryId.Name = "lciRetirementCategoryId";
            lciRetirementCategoryId.Size = new System.Drawing.Size(628, 24);
            lciRetirementCategoryId.TextSize = new System.Drawing.Size(171, 13);
            // 
            // lciRetirementRepositoryId
            // 
            lciRetirementRepositoryId.Control = lueRetirementRepositoryId;
            lciRetirementRepositoryId.Location = new System.Drawing.Point(0, 72);
            lciRetirementRepositoryId.Name = "lciRetirementRepositoryId";
            lciRetirementRepositoryId.Size = new System.Drawing.Size(627, 24);
            lciRetirementRepositoryId.TextSize = new System.Drawing.Size(171, 13);
            // 
            // emptySpaceItem9
            // 
            emptySpaceItem9.Location = new System.Drawing.Point(627, 144);
            emptySpaceItem9.Name = "emptySpaceItem9";
            emptySpaceItem9.Size = new System.Drawing.Size(628, 282);
            // 
            // lcgOther
            // 
            lcgOther.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { lcgBloodDonation });
            lcgOther.Location = new System.Drawing.Point(0, 0);
            lcgOther.Name = "lcgOther";
            lcgOther.Size = new System.Drawing.Size(1255, 426);
            lcgOther.Text = "Άλλα Στοιχεία";
            // 
            // lcgBloodDonation
            // 
            lcgBloodDonation.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { lciIsBloodDonor, lciBloodDonorCode, layoutControlItem6 });
            lcgBloodDonation.Location = new System.Drawing.Point(0, 0);
            lcgBloodDonation.Name = "lcgBloodDonation";
            lcgBloodDonation.Size = new System.Drawing.Size(1255, 426);
            // 
            // lciIsBloodDonor
            // 
            lciIsBloodDonor.Control = ceIsBloodDonor;
            lciIsBloodDonor.Location = new System.Drawing.Point(0, 0);
            lciIsBloodDonor.Name = "lciIsBloodDonor";
            lciIsBloodDonor.Size = new System.Drawing.Size(1231, 22);
            lciIsBloodDonor.Text = "Αιμοδότης";
            lciIsBloodDonor.TextSize = new System.Drawing.Size(171, 13);
            // 
            // lciBloodDonorCode
            // 
            lciBloodDonorCode.Control = teBloodDonorCode;
            lciBloodDonorCode.Location = new System.Drawing.Point(0, 22);
            lciBloodDonorCode.Name = "lciBloodDonorCode";
            lciBloodDonorCode.Size = new System.Drawing.Size(615, 359);
            lciBloodDonorCode.Text = "Κωδικός Αιμοδότη";
            lciBloodDonorCode.TextSize = new System.Drawing.Size(171, 13);
            // 
            // layoutControlItem6
            // 
            layoutControlItem6.Control = ecbBloodType;
            layoutControlItem6.Location = new System.Drawing.Point(615, 22);
            layoutControlItem6.Name = "layoutControlItem6";
            layoutControlItem6.Size = new System.Drawing.Size(616, 359);
            layoutControlItem6.Text = "lciBloodType";
            layoutControlItem6.TextSize = new System.Drawing.Size(171, 13);
            // 
            // lcgAccounting
            // 
            lcgAccounting.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { layoutControlItem5 });
            lcgAccounting.Location = new System.Drawing.Point(0, 0);
            lcgAccounting.Name = "lcgAccounting";
            lcgAccounting.Size = new System.Drawing.Size(1255, 426);
            lcgAccounting.Text = "Ταμείο";
            // 
            // layoutControlItem5
            // 
            layoutControlItem5.Control = ceTransactions;
            layoutControlItem5.Location = new System.Drawing.Point(0, 0);
            layoutControlItem5.Name = "layoutControlItem5";
            layoutControlItem5.Size = new System.Drawing.Size(1255, 426);
            layoutControlItem5.TextVisible = false;
            // 
            // lcgRequests
            // 
            lcgRequests.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { layoutControlItem8 });
            lcgRequests.Location = new System.Drawing.Point(0, 0);
            lcgRequests.Name = "lcgRequests";
            lcgRequests.Size = new System.Drawing.Size(1255, 426);
            lcgRequests.Text = "Αιτήματα";
            // 
            // layoutControlItem8
            // 
            layoutControlItem8.Control = ceRequests;
            layoutControlItem8.Location = new System.Drawing.Point(0, 0);
            layoutControlItem8.Name = "layoutControlItem8";
            layoutControlItem8.Size = new System.Drawing.Size(1255, 426);
            layoutControlItem8.TextVisible = false;
            // 
            // lcgChildren
            // 
            lcgChildren.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { layoutControlItem1 });
            lcgChildren.Location = new System.Drawing.Point(0, 0);
            lcgChildren.Name = "lcgChildren";
            lcgChildren.Size = new System.Drawing.Size(1255, 426);
            lcgChildren.Text = "Παιδιά";
            // 
            // layoutControlItem1
            // 
            layoutControlItem1.Control = ceChildren;
            layoutControlItem1.Location = new System.Drawing.Point(0, 0);
            layoutControlItem1.Name = "layoutControlItem1";
            layoutControlItem1.Size = new System.Drawing.Size(1255, 426);
            layoutControlItem1.TextVisible = false;
            // 
            // lcgMessages
            // 
            lcgMessages.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { layoutControlItem4 });
            lcgMessages.Location = new System.Drawing.Point(0, 0);
            lcgMessages.Name = "lcgMessages";
            lcgMessages.Size = new System.Drawing.Size(1255, 426);
            lcgMessages.Text = "Μηνύματα";
            // 
            // layoutControlItem4
            // 
            layoutControlItem4.Control = ceMessages;
            layoutControlItem4.Location = new System.Drawing.Point(0, 0);
            layoutControlItem4.Name = "layoutControlItem4";
            layoutControlItem4.Size = new System.Drawing.Size(1255, 426);
            layoutControlItem4.TextVisible = false;
            // 
            // lcgViber
            // 
            lcgViber.Location = new System.Drawing.Point(0, 0);
            lcgViber.Name = "lcgViber";
            lcgViber.Size = new System.Drawing.Size(1255, 426);
            lcgViber.Text = "Viber";
            lcgViber.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            // 
            // emptySpaceItem1
            // 
            emptySpaceItem1.Location = new System.Drawing.Point(639, 0);
            emptySpaceItem1.Name = "emptySpaceItem1";
            emptySpaceItem1.Size = new System.Drawing.Size(640, 24);

            // 
            // dbItemLookupEdit1View
            // 
            dbItemLookupEdit1View.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            dbItemLookupEdit1View.Name = "dbItemLookupEdit1View";
            dbItemLookupEdit1View.OptionsSelection.EnableAppearanceFocusedCell = false;
            dbItemLookupEdit1View.OptionsView.ShowGroupPanel = false;
            // 
            // gridLookUpEdit6View
            // 
            gridLookUpEdit6View.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            gridLookUpEdit6View.Name = "gridLookUpEdit6View";
            gridLookUpEdit6View.OptionsSelection.EnableAppearanceFocusedCell = false;
            gridLookUpEdit6View.OptionsView.ShowGroupPanel = false;
            // 
            // gridLookUpEdit5View
            // 
            gridLookUpEdit5View.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            gridLookUpEdit5View.Name = "gridLookUpEdit5View";
            gridLookUpEdit5View.OptionsSelection.EnableAppearanceFocusedCell = false;
            gridLookUpEdit5View.OptionsView.ShowGroupPanel = false;
            // 
            // gridLookUpEdit4View
            // 
            gridLookUpEdit4View.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            gridLookUpEdit4View.Name = "gridLookUpEdit4View";
            gridLookUpEdit4View.OptionsSelection.EnableAppearanceFocusedCell = false;
            gridLookUpEdit4View.OptionsView.ShowGroupPanel = false;
            // 
            // gridView4
            // 
            gridView4.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            gridView4.Name = "gridView4";
            gridView4.OptionsSelection.EnableAppearanceFocusedCell = false;
            gridView4.OptionsView.ShowGroupPanel = false;
            // 
            // gridView3
            // 
            gridView3.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            gridView3.Name = "gridView3";
            gridView3.OptionsSelection.EnableAppearanceFocusedCell = false;
            gridView3.OptionsView.ShowGroupPanel = false;
            // 
            // gridView2
            // 
            gridView2.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            gridView2.Name = "gridView2";
            gridView2.OptionsSelection.EnableAppearanceFocusedCell = false;
            gridView2.OptionsView.ShowGroupPanel = false;
            // 
            // gridLookUpEdit3View
            // 
            gridLookUpEdit3View.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] { colWorkRelationshipRegCode, colWorkRelationshipName });
            gridLookUpEdit3View.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            gridLookUpEdit3View.Name = "gridLookUpEdit3View";
            gridLookUpEdit3View.OptionsSelection.EnableAppearanceFocusedCell = false;
            gridLookUpEdit3View.OptionsView.ShowGroupPanel = false;
            // 
            // colWorkRelationshipRegCode
            // 
            colWorkRelationshipRegCode.Caption = "Κωδικός";
            colWorkRelationshipRegCode.FieldName = "RegCode";
            colWorkRelationshipRegCode.Name = "colWorkRelationshipRegCode";
            colWorkRelationshipRegCode.Visible = true;
            colWorkRelationshipRegCode.VisibleIndex = 0;
            colWorkRelationshipRegCode.Width = 70;
            // 
            // colWorkRelationshipName
            // 
            colWorkRelationshipName.Caption = "Σχέση Εργασίας";
            colWorkRelationshipName.FieldName = "Name";
            colWorkRelationshipName.Name = "colWorkRelationshipName";
            colWorkRelationshipName.Visible = true;
            colWorkRelationshipName.VisibleIndex = 1;
            colWorkRelationshipName.Width = 615;
            // 
            // gridLookUpEdit2View
            // 
            gridLookUpEdit2View.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] { colEducationLevelRegCode, colEducationLevelName });
            gridLookUpEdit2View.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            gridLookUpEdit2View.Name = "gridLookUpEdit2View";
            gridLookUpEdit2View.OptionsSelection.EnableAppearanceFocusedCell = false;
            gridLookUpEdit2View.OptionsView.ShowGroupPanel = false;
            // 
            // colEducationLevelRegCode
            // 
            colEducationLevelRegCode.Caption = "Κωδικός";
            colEducationLevelRegCode.FieldName = "RegCode";
            colEducationLevelRegCode.Name = "colEducationLevelRegCode";
            colEducationLevelRegCode.Visible = true;
            colEducationLevelRegCode.VisibleIndex = 0;
            colEducationLevelRegCode.Width = 68;
            // 
            // colEducationLevelName
            // 
            colEducationLevelName.Caption = "Επίπεδο Σπουδών";
            colEducationLevelName.FieldName = "Name";
            colEducationLevelName.Name = "colEducationLevelName";
            colEducationLevelName.Visible = true;
            colEducationLevelName.VisibleIndex = 1;
            colEducationLevelName.Width = 617;
            // 
            // gridView1
            // 
            gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] { colPaymentTypeRegCode, colPaymentTypeName });
            gridView1.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            gridView1.Name = "gridView1";
            gridView1.OptionsSelection.EnableAppearanceFocusedCell = false;
            gridView1.OptionsView.ShowGroupPanel = false;
            // 
            // colPaymentTypeRegCode
            // 
            colPaymentTypeRegCode.Caption = "Κωδικός";
            colPaymentTypeRegCode.FieldName = "RegCode";
            colPaymentTypeRegCode.Name = "colPaymentTypeRegCode";
            colPaymentTypeRegCode.Visible = true;
            colPaymentTypeRegCode.VisibleIndex = 0;
            colPaymentTypeRegCode.Width = 71;
            // 
            // colPaymentTypeName
            // 
            colPaymentTypeName.Caption = "Τρόπος Πληρωμής";
            colPaymentTypeName.FieldName = "Name";
            colPaymentTypeName.Name = "colPaymentTypeName";
            colPaymentTypeName.Visible = true;
            colPaymentTypeName.VisibleIndex = 1;
            colPaymentTypeName.Width = 614;
            // 
            // gridLookUpEdit1View
            // 
            gridLookUpEdit1View.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] { colSectorRegCode, colSectorName });
            gridLookUpEdit1View.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            gridLookUpEdit1View.Name = "gridLookUpEdit1View";
            gridLookUpEdit1View.OptionsSelection.EnableAppearanceFocusedCell = false;
            gridLookUpEdit1View.OptionsView.ShowGroupPanel = false;
            // 
            // colSectorRegCode
            // 
            colSectorRegCode.Caption = "Κωδικός";
            colSectorRegCode.FieldName = "RegCode";
            colSectorRegCode.Name = "colSectorRegCode";
            colSectorRegCode.Visible = true;
            colSectorRegCode.VisibleIndex = 0;
            colSectorRegCode.Width = 69;
            // 
            // colSectorName
            // 
            colSectorName.Caption = "Κλάδος";
            colSectorName.FieldName = "Name";
            colSectorName.Name = "colSectorName";
            colSectorName.Visible = true;
            colSectorName.VisibleIndex = 1;
            colSectorName.Width = 616;
            // 
            // xucMember
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(layoutControl1);
            Name = "xucMember";
            Size = new System.Drawing.Size(1299, 554);
            ((System.ComponentModel.ISupportInitialize)layoutControl1).EndInit();
            layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)ecbGender.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)teCitizenId.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)lueRetirementRepositoryId.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)lueRetirementCategoryId.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)lueRetirementIKATypeId.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)lueRetirementDurationId.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)lueRetirementIKAConfirmationId.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)lueRetirementTypeId.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)ecbBloodType.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)teBloodDonorCode.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)seRetirementDisabilityPerc.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)seRetirementAgeReductionPerc.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)seRetirementYears.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)seRetirementAmount.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)teRetirementRulling.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)deRetirementDate.Properties.CalendarTimeProperties).EndInit();
            ((System.ComponentModel.ISupportInitialize)deRetirementDate.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutControl3).EndInit();
            layoutControl3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)teBankAccountNumber.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)lueBankId.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)advancedSearchLookupEdit1View).EndInit();
            ((System.ComponentModel.ISupportInitialize)lueWorkRelationshipId.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)lueEducationLevelId.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)luePaymentType.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)lueSectorId.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)spPayrollAmount.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)tePayrollCode.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)tllueLocation.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)treeListLookUpEdit1TreeList).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlGroup2).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciLocation).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciPayrollCode).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciPayrollAmount).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItem7).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciPaymentType).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciEducationLevelId).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciWorkRelationshipId).EndInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem8).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciBankId).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciBankAccountNumber).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutControl2).EndInit();
            layoutControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)ebeEmail.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)tePhone.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)teCity.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)tePostCode.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)teArea.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)teAddress.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)teMobile.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlGroup1).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciMobile).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciAddress).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciArea).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciPostCode).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciCity).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciPhone).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciEmail).EndInit();
            ((System.ComponentModel.ISupportInitialize)meNotes.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)deUnRegisterDate.Properties.CalendarTimeProperties).EndInit();
            ((System.ComponentModel.ISupportInitialize)deUnRegisterDate.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)deRegisterDate.Properties.CalendarTimeProperties).EndInit();
            ((System.ComponentModel.ISupportInitialize)deRegisterDate.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)teAdjuvantCode.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)teDiasCode.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)teAMKA.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)teTaxNumber.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)teIDNumber.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)teBirthPlace.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)deDateOfBirth.Properties.CalendarTimeProperties).EndInit();
            ((System.ComponentModel.ISupportInitialize)deDateOfBirth.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)teSpouseName.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)teMotherName.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)teFatherName.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)teLastName.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)teFirstName.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)teRegCode.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)ceIsBloodDonor.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)ceRetirementPensionN612.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)Root).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciRegCode).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciFirstName).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciLastName).EndInit();
            ((System.ComponentModel.ISupportInitialize)tcgDetails).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcgInfo).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciFatherName).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciMotherName).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciSpouseName).EndInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem2).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciDateOfBirth).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciBirthPlace).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciIDNumber).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciTaxNumber).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciAMKA).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciDiasCode).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciRegisterDate).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciUnRegisterDate).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciNotes).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciAdjuvantCode).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciCitizenId).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciGender).EndInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem3).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcgContact).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItem2).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcgWork).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItem3).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcgPension).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciRetirementDate).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciRetirementRulling).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciRetirementAmount).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciRetirementYears).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciRetirementPensionN612).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciRetirementAgeReductionPerc).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciRetirementDisabilityPerc).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciRetirementTypeId).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciRetirementIKAConfirmationId).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciRetirementDurationId).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciRetirementIKATypeId).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciRetirementCategoryId).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciRetirementRepositoryId).EndInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem9).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcgOther).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcgBloodDonation).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciIsBloodDonor).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciBloodDonorCode).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItem6).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcgAccounting).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItem5).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcgRequests).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItem8).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcgChildren).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItem1).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcgMessages).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItem4).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcgViber).EndInit();
            ((System.ComponentModel.ISupportInitialize)emptySpaceItem1).EndInit();
            ((System.ComponentModel.ISupportInitialize)dbItemLookupEdit1View).EndInit();
            ((System.ComponentModel.ISupportInitialize)gridLookUpEdit6View).EndInit();
            ((System.ComponentModel.ISupportInitialize)gridLookUpEdit5View).EndInit();
            ((System.ComponentModel.ISupportInitialize)gridLookUpEdit4View).EndInit();
            ((System.ComponentModel.ISupportInitialize)gridView4).EndInit();
            ((System.ComponentModel.ISupportInitialize)gridView3).EndInit();
            ((System.ComponentModel.ISupportInitialize)gridView2).EndInit();
            ((System.ComponentModel.ISupportInitialize)gridLookUpEdit3View).EndInit();
            ((System.ComponentModel.ISupportInitialize)gridLookUpEdit2View).EndInit();
            ((System.ComponentModel.ISupportInitialize)gridView1).EndInit();
            ((System.ComponentModel.ISupportInitialize)gridLookUpEdit1View).EndInit();
            ResumeLayout(false);
        }
    }
}
