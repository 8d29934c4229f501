/*
 * Edits a Transactor through DevExpress editors placed by a layout control, and the designer tags
 * each editor with a member name, such as FirmActivitiesList on the list box. The constructor
 * passes the Transactor to the base control, builds the editors, then fills the activities list.
 * The button on the tax-number editor looks the number up through GetAFMInfo with the loaded
 * object's session. It then copies the answer into the editors and writes the activities straight
 * to the Transactor.
 */
using DevExpress.XtraEditors.Controls;
using RallaDex.FirmRegistryInfoClient;
using Framework.Entities.Customers;
using Framework.Win;
using Framework.Win.Controls.Base;
using Framework.XPO;
using MelsaTor.Core.Entities.Transactors;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.Xpo;

namespace MelsaTor.Win.Controls.Edit;

public class xucTransactor : EditUserControl
{
    #region Private Properties

    private IContainer components;
    private LayoutControlEx layoutControl;
    private DevExpress.XtraLayout.LayoutControlGroup Root;
    private SpinEdit seVoucherCommission;
    private SpinEdit seVoucherInstallments;
    private TextEdit tePhone;
    private ListBoxControl lbFirmActivities;
    private CheckEdit ceNormalVatSystem;
    private TextEdit tePersonType;
    private TextEdit teFirmFlag;
    private TextEdit teLegalStatus;
    private DateEdit deStopDate;
    private DateEdit deRegistrationDate;
    private TextEdit teTaxOffice;
    private TextEdit teCity;
    private TextEdit tePostCode;
    private TextEdit teArea;
    private TextEdit teAddress;
    private CheckEdit ceActive;
    private TextEdit teCommercialName;
    private TextEdit teName;
    private DevExpress.XtraLayout.LayoutControlItem lciName;
    private DevExpress.XtraLayout.LayoutControlItem lciCommercialName;
    private DevExpress.XtraLayout.LayoutControlItem lciActive;
    private DevExpress.XtraLayout.LayoutControlItem lciAddress;
    private DevExpress.XtraLayout.LayoutControlItem lciArea;
    private DevExpress.XtraLayout.LayoutControlItem lciPostCode;
    private DevExpress.XtraLayout.LayoutControlItem lciCity;
    private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem2;
    private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem3;
    private DevExpress.XtraLayout.LayoutControlItem lciTaxNumber;
    private DevExpress.XtraLayout.LayoutControlItem lciTaxOffice;
    private DevExpress.XtraLayout.LayoutControlItem lciRegistrationDate;
    private DevExpress.XtraLayout.LayoutControlItem lciStopDate;
    private DevExpress.XtraLayout.LayoutControlItem lciLegalStatus;
    private DevExpress.XtraLayout.LayoutControlItem lciFirmFlag;
    private DevExpress.XtraLayout.LayoutControlItem lciPersonType;
    private DevExpress.XtraLayout.LayoutControlItem lciNormalVatSystem;
    private DevExpress.XtraLayout.LayoutControlItem lciFirmActivities;
    private DevExpress.XtraLayout.LayoutControlItem lciPhone;
    private DevExpress.XtraLayout.LayoutControlItem lciVoucherInstallments;
    private DevExpress.XtraLayout.LayoutControlItem lciVoucherCommission;
    private DevExpress.XtraLayout.LayoutControlGroup lciVouchers;
    private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem4;
    private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem5;
    private TextEdit teRegCode;
    private DevExpress.XtraLayout.LayoutControlItem lciRegCode;
    private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
    /// <summary>
    /// Its Plus button raises ButtonClick, which is wired to beTaxNumber_ButtonClick.
    /// </summary>
    private ButtonEdit beTaxNumber;

    #endregion

    #region Class constructor(s)

    public xucTransactor(Transactor transactor) : base(transactor)
    {
        // InitializeComponent creates the editors, so it must run before any line that reads or
        // binds them.
        InitializeComponent();

        Initialize();
        // A list box takes an IList or IListSource as its data source, not the Dictionary FirmActivitiesList, so its binding
        // shows nothing: the activities are handed over as a list, here and after a lookup.
        lbFirmActivities.DataSource = ((Transactor)LoadedObject).FirmActivitiesList.ToList();
    }

    #endregion

    /// <summary>
    /// Keeps a wait form open for the whole lookup and closes it on both the empty path and the
    /// filled path.
    /// </summary>
    private void beTaxNumber_ButtonClick(object sender, ButtonPressedEventArgs e)
    {
        var customer = Framework.GlobalVariables.Customer;

        // If the customer is null, or either value is null or empty, this stops with an error box
        // before any wait form opens.
        if (string.IsNullOrEmpty(customer?.AADEUsername) || string.IsNullOrEmpty(customer?.AADEPassword))
        {
            XtraMessageBox.Show("Δεν έχουν οριστεί τα στοιχεία σύνδεσης με την ΑΑΔΕ.", @"Σφάλμα", MessageBoxButtons.OK, MessageBoxIcon.Error);

            return;
        }

        Functions.ShowWaitForm(FindForm(), "Σύνδεση με ΑΑΔΕ");

        // The tax number is sent exactly as typed, with no trimming or checks here.
        var result = MelsaTor.Core.Common.Functions.GetAFMInfo(beTaxNumber.Text, LoadedObject.Session);

        // With no result, no field is changed, and the wait form is closed.
        if (result == null)
        {
            Functions.CloseWaitForm();
            return;
        }

        this.ceActive.Checked = result.Active;
        this.teArea.Text = result.BusinessAddress?.Area;
        // Street and number are joined by a space: Street "Main" and Number "5" give "Main 5", and
        // with no business address the text is a single space.
        this.teAddress.Text = $"{result.BusinessAddress?.Street} {result.BusinessAddress?.Number}";
        this.tePostCode.Text = result.BusinessAddress?.ZipCode;
        this.teCommercialName.Text = result.CommercialName;
        this.teTaxOffice.Text = result.Doy.Description;
        ((Transactor)LoadedObject).FirmActivities = string.Join("@", result.FirmActivities.Select(fa => $"{fa.Code}|{fa.Description}"));
        this.lbFirmActivities.DataSource = ((Transactor)LoadedObject).FirmActivitiesList.ToList();
        this.teFirmFlag.Text = result.FirmFlag;
        this.teLegalStatus.Text = result.LegalStatus;
        this.teName.Text = result.Name;
        // A missing VAT flag leaves the box unchecked.
        this.ceNormalVatSystem.Checked = result.NormalVatSystem.GetValueOrDefault();
        // Only "Legal" gets the first label, and every other person type gets the second.
        this.tePersonType.Text = result.PersonType.ToString() == "Legal" ? "Νομικό" : "Φυσικό";
        this.deRegistrationDate.EditValue = result.RegistrationDate;
        this.deStopDate.EditValue = result.StopDate;

        Functions.CloseWaitForm();
    }

    /// <summary>
    /// Frees the designer container only when disposing is true, then passes on to the base.
    /// </summary>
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
    /// BeginInit and SuspendLayout at the top pair with EndInit and ResumeLayout at the end, so the
    /// layout is applied once all settings are in. Full-width items are 854 wide, side-by-side
    /// pairs split 426 and 428, and both spin editors start at zero.
    /// </summary>
    private void InitializeComponent()
    {
            this.layoutControl = new Framework.Win.Controls.Base.LayoutControlEx();
            this.teRegCode = new DevExpress.XtraEditors.TextEdit();
            this.seVoucherCommission = new DevExpress.XtraEditors.SpinEdit();
            this.seVoucherInstallments = new DevExpress.XtraEditors.SpinEdit();
            this.tePhone = new DevExpress.XtraEditors.TextEdit();
            this.lbFirmActivities = new DevExpress.XtraEditors.ListBoxControl();
            this.ceNormalVatSystem = new DevExpress.XtraEditors.CheckEdit();
            this.tePersonType = new DevExpress.XtraEditors.TextEdit();
            this.teFirmFlag = new DevExpress.XtraEditors.TextEdit();
            this.teLegalStatus = new DevExpress.XtraEditors.TextEdit();
            this.deStopDate = new DevExpress.XtraEditors.DateEdit();
            this.deRegistrationDate = new DevExpress.XtraEditors.DateEdit();
            this.teTaxOffice = new DevExpress.XtraEditors.TextEdit();
            this.teCity = new DevExpress.XtraEditors.TextEdit();
            this.tePostCode = new DevExpress.XtraEditors.TextEdit();
            this.teArea = new DevExpress.XtraEditors.TextEdit();
            this.teAddress = new DevExpress.XtraEditors.TextEdit();
            this.ceActive = new DevExpress.XtraEditors.CheckEdit();
            this.teCommercialName = new DevExpress.XtraEditors.TextEdit();
            this.teName = new DevExpress.XtraEditors.TextEdit();
            this.beTaxNumber = new DevExpress.XtraEditors.ButtonEdit();
            this.Root = new DevExpress.XtraLayout.LayoutControlGroup();
            this.lciName = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciCommercialName = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciActive = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciAddress = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciArea = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciPostCode = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciCity = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem2 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem3 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.lciTaxNumber = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciTaxOffice = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciRegistrationDate = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciStopDate = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciLegalStatus = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciFirmFlag = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciPersonType = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciNormalVatSystem = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciFirmActivities = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciVouchers = new DevExpress.XtraLayout.LayoutControlGroup();
            this.lciVoucherCommission = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciVoucherInstallments = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem4 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem5 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.lciPhone = new DevExpress.XtraLayout.LayoutControlItem();
            this.lciRegCode = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl)).BeginInit();
            this.layoutControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.teRegCode.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.seVoucherCommission.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.seVoucherInstallments.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tePhone.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lbFirmActivities)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceNormalVatSystem.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tePersonType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teFirmFlag.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teLegalStatus.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.deStopDate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.deStopDate.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.deRegistrationDate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.deRegistrationDate.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teTaxOffice.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teCity.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tePostCode.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teArea.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teAddress.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceActive.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teCommercialName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.beTaxNumber.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciCommercialName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciActive)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciAddress)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciArea)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciPostCode)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciCity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciTaxNumber)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciTaxOffice)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciRegistrationDate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciStopDate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciLegalStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciFirmFlag)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciPersonType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciNormalVatSystem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciFirmActivities)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciVouchers)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciVoucherCommission)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciVoucherInstallments)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciPhone)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciRegCode)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).BeginInit();
            this.SuspendLayout();
            // 
            // layoutControl
            // 
            this.layoutControl.Controls.Add(this.teRegCode);
            this.layoutControl.Controls.Add(this.seVoucherCommission);
            this.layoutControl.Controls.Add(this.seVoucherInstallments);
            this.layoutControl.Controls.Add(this.tePhone);
            this.layoutControl.Controls.Add(this.lbFirmActivities);
            this.layoutControl.Controls.Add(this.ceNormalVatSystem);
            this.layoutControl.Controls.Add(this.tePersonType);
            this.layoutControl.Controls.Add(this.teFirmFlag);
            this.layoutControl.Controls.Add(this.teLegalStatus);
            this.layoutControl.Controls.Add(this.deStopDate);
            this.layoutControl.Controls.Add(this.deRegistrationDate);
            this.layoutControl.Controls.Add(this.teTaxOffice);
            this.layoutControl.Controls.Add(this.teCity);
            this.layoutControl.Controls.Add(this.tePostCode);
            this.layoutControl.Controls.Add(this.teArea);
            this.layoutControl.Controls.Add(this.teAddress);
            this.layoutControl.Controls.Add(this.ceActive);
            this.layoutControl.Controls.Add(this.teCommercialName);
            this.layoutControl.Controls.Add(this.teName);
            this.layoutControl.Controls.Add(this.beTaxNumber);
            this.layoutControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutControl.Location = new System.Drawing.Point(0, 0);
            this.layoutControl.Name = "layoutControl";
            this.layoutControl.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(1713, 201, 650, 400);
            this.layoutControl.Root = this.Root;
            this.layoutControl.Size = new System.Drawing.Size(880, 758);
            this.layoutControl.TabIndex = 0;
            this.layoutControl.Text = "layoutControl1";
            // 
            // teRegCode
            // 
            this.teRegCode.Location = new System.Drawing.Point(135, 16);
            this.teRegCode.Name = "teRegCode";
            this.teRegCode.Size = new System.Drawing.Size(301, 28);
            this.teRegCode.StyleController = this.layoutControl;
            this.teRegCode.TabIndex = 23;
            this.teRegCode.Tag = "RegCode";
            // 
            // seVoucherCommission
            // 
            this.seVoucherCommission.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.seVoucherCommission.Location = new System.Drawing.Point(561, 698);
            this.seVoucherCommission.Name = "seVoucherCommission";
            this.seVoucherCommission.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.seVoucherCommission.Size = new System.Drawing.Size(287, 28);
            this.seVoucherCommission.StyleController = this.layoutControl;
            this.seVoucherCommission.TabIndex = 22;
            this.seVoucherCommission.Tag = "VoucherCommission";
            // 
            // seVoucherInstallments
            // 
            this.seVoucherInstallments.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.seVoucherInstallments.Location = new System.Drawing.Point(151, 698);
            this.seVoucherInstallments.Name = "seVoucherInstallments";
            this.seVoucherInstallments.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.seVoucherInstallments.Size = new System.Drawing.Size(285, 28);
            this.seVoucherInstallments.StyleController = this.layoutControl;
            this.seVoucherInstallments.TabIndex = 21;
            this.seVoucherInstallments.Tag = "VoucherInstallments";
            // 
            // tePhone
            // 
            this.tePhone.Location = new System.Drawing.Point(135, 262);
            this.tePhone.Name = "tePhone";
            this.tePhone.Size = new System.Drawing.Size(729, 28);
            this.tePhone.StyleController = this.layoutControl;
            this.tePhone.TabIndex = 20;
            this.tePhone.Tag = "Phone";
            // 
            // lbFirmActivities
            // 
            this.lbFirmActivities.Location = new System.Drawing.Point(16, 539);
            this.lbFirmActivities.Name = "lbFirmActivities";
            this.lbFirmActivities.Size = new System.Drawing.Size(848, 95);
            this.lbFirmActivities.StyleController = this.layoutControl;
            this.lbFirmActivities.TabIndex = 19;
            this.lbFirmActivities.Tag = "FirmActivitiesList";
            // 
            // ceNormalVatSystem
            // 
            this.ceNormalVatSystem.Location = new System.Drawing.Point(135, 478);
            this.ceNormalVatSystem.Name = "ceNormalVatSystem";
            this.ceNormalVatSystem.Properties.Caption = "";
            this.ceNormalVatSystem.Size = new System.Drawing.Size(729, 22);
            this.ceNormalVatSystem.StyleController = this.layoutControl;
            this.ceNormalVatSystem.TabIndex = 18;
            this.ceNormalVatSystem.Tag = "NormalVatSystem";
            // 
            // tePersonType
            // 
            this.tePersonType.Location = new System.Drawing.Point(135, 444);
            this.tePersonType.Name = "tePersonType";
            this.tePersonType.Size = new System.Drawing.Size(729, 28);
            this.tePersonType.StyleController = this.layoutControl;
            this.tePersonType.TabIndex = 17;
            this.tePersonType.Tag = "PersonType";
            // 
            // teFirmFlag
            // 
            this.teFirmFlag.Location = new System.Drawing.Point(135, 410);
            this.teFirmFlag.Name = "teFirmFlag";
            this.teFirmFlag.Size = new System.Drawing.Size(729, 28);
            this.teFirmFlag.StyleController = this.layoutControl;
            this.teFirmFlag.TabIndex = 16;
            this.teFirmFlag.Tag = "FirmFlag";
            // 
            // teLegalStatus
            // 
            this.teLegalStatus.Location = new System.Drawing.Point(135, 376);
            this.teLegalStatus.Name = "teLegalStatus";
            this.teLegalStatus.Size = new System.Drawing.Size(729, 28);
            this.teLegalStatus.StyleController = this.layoutControl;
            this.teLegalStatus.TabIndex = 15;
            this.teLegalStatus.Tag = "LegalStatus";
            // 
            // deStopDate
            // 
            this.deStopDate.EditValue = null;
            this.deStopDate.Location = new System.Drawing.Point(561, 342);
            this.deStopDate.Name = "deStopDate";
            this.deStopDate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.deStopDate.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.deStopDate.Size = new System.Drawing.Size(303, 28);
            this.deStopDate.StyleController = this.layoutControl;
            this.deStopDate.TabIndex = 14;
            this.deStopDate.Tag = "StopDate";
            // 
            // deRegistrationDate
            // 
            this.deRegistrationDate.EditValue = null;
            this.deRegistrationDate.Location = new System.Drawing.Point(135, 342);
            this.deRegistrationDate.Name = "deRegistrationDate";
            this.deRegistrationDate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.deRegistrationDate.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.deRegistrationDate.Size = new System.Drawing.Size(301, 28);
            this.deRegistrationDate.StyleController = this.layoutControl;
            this.deRegistrationDate.TabIndex = 13;
            this.deRegistrationDate.Tag = "RegistrationDate";
            // 
            // teTaxOffice
            // 
            this.teTaxOffice.Location = new System.Drawing.Point(561, 308);
            this.teTaxOffice.Name = "teTaxOffice";
            this.teTaxOffice.Size = new System.Drawing.Size(303, 28);
            this.teTaxOffice.StyleController = this.layoutControl;
            this.teTaxOffice.TabIndex = 12;
            this.teTaxOffice.Tag = "TaxOffice";
            // 
            // teCity
            // 
            this.teCity.Location = new System.Drawing.Point(135, 228);
            this.teCity.Name = "teCity";
            this.teCity.Size = new System.Drawing.Size(729, 28);
            this.teCity.StyleController = this.layoutControl;
            this.teCity.TabIndex = 10;
            this.teCity.Tag = "City";
            // 
            // tePostCode
            // 
            this.tePostCode.Location = new System.Drawing.Point(561, 194);
            this.tePostCode.Name = "tePostCode";
            this.tePostCode.Size = new System.Drawing.Size(303, 28);
            this.tePostCode.StyleController = this.layoutControl;
            this.tePostCode.TabIndex = 9;
            this.tePostCode.Tag = "PostCode";
            // 
            // teArea
            // 
            this.teArea.Location = new System.Drawing.Point(135, 194);
            this.teArea.Name = "teArea";
            this.teArea.Size = new System.Drawing.Size(301, 28);
            this.teArea.StyleController = this.layoutControl;
            this.teArea.TabIndex = 8;
            this.teArea.Tag = "Area";
            // 
            // teAddress
            // 
            this.teAddress.Location = new System.Drawing.Point(135, 160);
            this.teAddress.Name = "teAddress";
            this.teAddress.Size = new System.Drawing.Size(729, 28);
            this.teAddress.StyleController = this.layoutControl;
            this.teAddress.TabIndex = 7;
            this.teAddress.Tag = "Address";
            // 
            // ceActive
            // 
            this.ceActive.Location = new System.Drawing.Point(135, 118);
            this.ceActive.Name = "ceActive";
            this.ceActive.Properties.Caption = "";
            this.ceActive.Size = new System.Drawing.Size(729, 22);
            this.ceActive.StyleController = this.layoutControl;
            this.ceActive.TabIndex = 6;
            this.ceActive.Tag = "Active";
            // 
            // teCommercialName
            // 
            this.teCommercialName.Location = new System.Drawing.Point(135, 84);
            this.teCommercialName.Name = "teCommercialName";
            this.teCommercialName.Size = new System.Drawing.Size(729, 28);
            this.teCommercialName.StyleController = this.layoutControl;
            this.teCommercialName.TabIndex = 5;
            this.teCommercialName.Tag = "CommercialName";
            // 
            // teName
            // 
            this.teName.Location = new System.Drawing.Point(135, 50);
            this.teName.Name = "teName";
            this.teName.Size = new System.Drawing.Size(729, 28);
            this.teName.StyleController = this.layoutControl;
            this.teName.TabIndex = 4;
            this.teName.Tag = "Name";
            // 
            // beTaxNumber
            // 
            this.beTaxNumber.Location = new System.Drawing.Point(135, 308);
            this.beTaxNumber.Name = "beTaxNumber";
            this.beTaxNumber.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Plus)});
            this.beTaxNumber.Size = new System.Drawing.Size(301, 28);
            this.beTaxNumber.StyleController = this.layoutControl;
            this.beTaxNumber.TabIndex = 11;
            this.beTaxNumber.Tag = "TaxNumber";
            this.beTaxNumber.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.beTaxNumber_ButtonClick);
            // 
            // Root
            // 
            this.Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.Root.GroupBordersVisible = false;
            this.Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lciName,
            this.lciCommercialName,
            this.lciActive,
            this.lciAddress,
            this.lciArea,
            this.lciPostCode,
            this.lciCity,
            this.emptySpaceItem2,
            this.emptySpaceItem3,
            this.lciTaxNumber,
            this.lciTaxOffice,
            this.lciRegistrationDate,
            this.lciStopDate,
            this.lciLegalStatus,
            this.lciFirmFlag,
            this.lciPersonType,
            this.lciNormalVatSystem,
            this.lciFirmActivities,
            this.lciVouchers,
            this.emptySpaceItem4,
            this.emptySpaceItem5,
            this.lciPhone,
            this.lciRegCode,
            this.emptySpaceItem1});
            this.Root.Name = "Root";
            this.Root.Size = new System.Drawing.Size(880, 758);
            this.Root.TextVisible = false;
            // 
            // lciName
            // 
            this.lciName.Control = this.teName;
            this.lciName.Location = new System.Drawing.Point(0, 34);
            this.lciName.Name = "lciName";
            this.lciName.Size = new System.Drawing.Size(854, 34);
            this.lciName.Text = "Όνομα";
            this.lciName.TextSize = new System.Drawing.Size(103, 13);
            // 
            // lciCommercialName
            // 
            this.lciCommercialName.Control = this.teCommercialName;
            this.lciCommercialName.Location = new System.Drawing.Point(0, 68);
            this.lciCommercialName.Name = "lciCommercialName";
            this.lciCommercialName.Size = new System.Drawing.Size(854, 34);
            this.lciCommercialName.Text = "Επωνυμία";
            this.lciCommercialName.TextSize = new System.Drawing.Size(103, 13);
            // 
            // lciActive
            // 
            this.lciActive.Control = this.ceActive;
            this.lciActive.Location = new System.Drawing.Point(0, 102);
            this.lciActive.Name = "lciActive";
            this.lciActive.Size = new System.Drawing.Size(854, 28);
            this.lciActive.Text = "Ενεργός";
            this.lciActive.TextSize = new System.Drawing.Size(103, 13);
            // 
            // lciAddress
            // 
            this.lciAddress.Control = this.teAddress;
            this.lciAddress.Location = new System.Drawing.Point(0, 144);
            this.lciAddress.Name = "lciAddress";
            this.lciAddress.Size = new System.Drawing.Size(854, 34);
            this.lciAddress.Text = "Διεύθυνση";
            this.lciAddress.TextSize = new System.Drawing.Size(103, 13);
            // 
            // lciArea
            // 
            this.lciArea.Control = this.teArea;
            this.lciArea.Location = new System.Drawing.Point(0, 178);
            this.lciArea.Name = "lciArea";
            this.lciArea.Size = new System.Drawing.Size(426, 34);
            this.lciArea.Text = "Περιοχή";
            this.lciArea.TextSize = new System.Drawing.Size(103, 13);
            // 
            // lciPostCode
            // 
            this.lciPostCode.Control = this.tePostCode;
            this.lciPostCode.Location = new System.Drawing.Point(426, 178);
            this.lciPostCode.Name = "lciPostCode";
            this.lciPostCode.Size = new System.Drawing.Size(428, 34);
            this.lciPostCode.Text = "Τ.Κ.";
            this.lciPostCode.TextSize = new System.Drawing.Size(103, 13);
            // 
            // lciCity
            // 
            this.lciCity.Control = this.teCity;
            this.lciCity.Location = new System.Drawing.Point(0, 212);
            this.lciCity.Name = "lciCity";
            this.lciCity.Size = new System.Drawing.Size(854, 34);
            this.lciCity.Text = "Πόλη";
            this.lciCity.TextSize = new System.Drawing.Size(103, 13);
            // 
            // emptySpaceItem2
            // 
            this.emptySpaceItem2.Location = new System.Drawing.Point(0, 130);
            this.emptySpaceItem2.MaxSize = new System.Drawing.Size(0, 14);
            this.emptySpaceItem2.MinSize = new System.Drawing.Size(10, 14);
            this.emptySpaceItem2.Name = "emptySpaceItem2";
            this.emptySpaceItem2.Size = new System.Drawing.Size(854, 14);
            this.emptySpaceItem2.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            // 
            // emptySpaceItem3
            // 
            this.emptySpaceItem3.Location = new System.Drawing.Point(0, 280);
            this.emptySpaceItem3.MaxSize = new System.Drawing.Size(0, 12);
            this.emptySpaceItem3.MinSize = new System.Drawing.Size(10, 12);
            this.emptySpaceItem3.Name = "emptySpaceItem3";
            this.emptySpaceItem3.Size = new System.Drawing.Size(854, 12);
            this.emptySpaceItem3.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            // 
            // lciTaxNumber
            // 
            this.lciTaxNumber.Control = this.beTaxNumber;
            this.lciTaxNumber.Location = new System.Drawing.Point(0, 292);
            this.lciTaxNumber.Name = "lciTaxNumber";
            this.lciTaxNumber.Size = new System.Drawing.Size(426, 34);
            this.lciTaxNumber.Text = "Α.Φ.Μ.";
            this.lciTaxNumber.TextSize = new System.Drawing.Size(103, 13);
            // 
            // lciTaxOffice
            // 
            this.lciTaxOffice.Control = this.teTaxOffice;
            this.lciTaxOffice.Location = new System.Drawing.Point(426, 292);
            this.lciTaxOffice.Name = "lciTaxOffice";
            this.lciTaxOffice.Size = new System.Drawing.Size(428, 34);
            this.lciTaxOffice.Text = "Δ.Ο.Υ.";
            this.lciTaxOffice.TextSize = new System.Drawing.Size(103, 13);
            // 
            // lciRegistrationDate
            // 
            this.lciRegistrationDate.Control = this.deRegistrationDate;
            this.lciRegistrationDate.Location = new System.Drawing.Point(0, 326);
            this.lciRegistrationDate.Name = "lciRegistrationDate";
            this.lciRegistrationDate.Size = new System.Drawing.Size(426, 34);
            this.lciRegistrationDate.Text = "Ημερομηνία Έναρξης";
            this.lciRegistrationDate.TextSize = new System.Drawing.Size(103, 13);
            // 
            // lciStopDate
            // 
            this.lciStopDate.Control = this.deStopDate;
            this.lciStopDate.Location = new System.Drawing.Point(426, 326);
            this.lciStopDate.Name = "lciStopDate";
            this.lciStopDate.Size = new System.Drawing.Size(428, 34);
            this.lciStopDate.Text = "Ημερομηνία Διακοπής";
            this.lciStopDate.TextSize = new System.Drawing.Size(103, 13);
            // 
            // lciLegalStatus
            // 
            this.lciLegalStatus.Control = this.teLegalStatus;
            this.lciLegalStatus.Location = new System.Drawing.Point(0, 360);
            this.lciLegalStatus.Name = "lciLegalStatus";
            this.lciLegalStatus.Size = new System.Drawing.Size(854, 34);
            this.lciLegalStatus.Text = "Legal Status";
            this.lciLegalStatus.TextSize = new System.Drawing.Size(103, 13);
            // 
            // lciFirmFlag
            // 
            this.lciFirmFlag.Control = this.teFirmFlag;
            this.lciFirmFlag.Location = new System.Drawing.Point(0, 394);
            this.lciFirmFlag.Name = "lciFirmFlag";
            this.lciFirmFlag.Size = new System.Drawing.Size(854, 34);
            this.lciFirmFlag.Text = "Firm Flag";
            this.lciFirmFlag.TextSize = new System.Drawing.Size(103, 13);
            // 
            // lciPersonType
            // 
            this.lciPersonType.Control = this.tePersonType;
            this.lciPersonType.Location = new System.Drawing.Point(0, 428);
            this.lciPersonType.Name = "lciPersonType";
            this.lciPersonType.Size = new System.Drawing.Size(854, 34);
            this.lciPersonType.Text = "Person Type";
            this.lciPersonType.TextSize = new System.Drawing.Size(103, 13);
            // 
            // lciNormalVatSystem
            // 
            this.lciNormalVatSystem.Control = this.ceNormalVatSystem;
            this.lciNormalVatSystem.Location = new System.Drawing.Point(0, 462);
            this.lciNormalVatSystem.Name = "lciNormalVatSystem";
            this.lciNormalVatSystem.Size = new System.Drawing.Size(854, 28);
            this.lciNormalVatSystem.Text = "Normal Vat System";
            this.lciNormalVatSystem.TextSize = new System.Drawing.Size(103, 13);
            // 
            // lciFirmActivities
            // 
            this.lciFirmActivities.Control = this.lbFirmActivities;
            this.lciFirmActivities.Location = new System.Drawing.Point(0, 504);
            this.lciFirmActivities.Name = "lciFirmActivities";
            this.lciFirmActivities.Size = new System.Drawing.Size(854, 120);
            this.lciFirmActivities.Text = "Δραστηριότητες";
            this.lciFirmActivities.TextLocation = DevExpress.Utils.Locations.Top;
            this.lciFirmActivities.TextSize = new System.Drawing.Size(103, 13);
            // 
            // lciVouchers
            // 
            this.lciVouchers.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lciVoucherCommission,
            this.lciVoucherInstallments});
            this.lciVouchers.Location = new System.Drawing.Point(0, 639);
            this.lciVouchers.Name = "lciVouchers";
            this.lciVouchers.Size = new System.Drawing.Size(854, 93);
            this.lciVouchers.Text = "Διατακτικές";
            // 
            // lciVoucherCommission
            // 
            this.lciVoucherCommission.Control = this.seVoucherCommission;
            this.lciVoucherCommission.Location = new System.Drawing.Point(410, 0);
            this.lciVoucherCommission.Name = "lciVoucherCommission";
            this.lciVoucherCommission.Size = new System.Drawing.Size(412, 34);
            this.lciVoucherCommission.Text = "Προμήθεια";
            this.lciVoucherCommission.TextSize = new System.Drawing.Size(103, 13);
            // 
            // lciVoucherInstallments
            // 
            this.lciVoucherInstallments.Control = this.seVoucherInstallments;
            this.lciVoucherInstallments.Location = new System.Drawing.Point(0, 0);
            this.lciVoucherInstallments.Name = "lciVoucherInstallments";
            this.lciVoucherInstallments.Size = new System.Drawing.Size(410, 34);
            this.lciVoucherInstallments.Text = "Δόσεις";
            this.lciVoucherInstallments.TextSize = new System.Drawing.Size(103, 13);
            // 
            // emptySpaceItem4
            // 
            this.emptySpaceItem4.Location = new System.Drawing.Point(0, 490);
            this.emptySpaceItem4.MaxSize = new System.Drawing.Size(0, 14);
            this.emptySpaceItem4.MinSize = new System.Drawing.Size(10, 14);
            this.emptySpaceItem4.Name = "emptySpaceItem4";
            this.emptySpaceItem4.Size = new System.Drawing.Size(854, 14);
            this.emptySpaceItem4.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            // 
            // emptySpaceItem5
            // 
            this.emptySpaceItem5.Location = new System.Drawing.Point(0, 624);
            this.emptySpaceItem5.MaxSize = new System.Drawing.Size(0, 15);
            this.emptySpaceItem5.MinSize = new System.Drawing.Size(10, 15);
            this.emptySpaceItem5.Name = "emptySpaceItem5";
            this.emptySpaceItem5.Size = new System.Drawing.Size(854, 15);
            this.emptySpaceItem5.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            // 
            // lciPhone
            // 
            this.lciPhone.Control = this.tePhone;
            this.lciPhone.Location = new System.Drawing.Point(0, 246);
            this.lciPhone.Name = "lciPhone";
            this.lciPhone.Size = new System.Drawing.Size(854, 34);
            this.lciPhone.Text = "Τηλέφωνο";
            this.lciPhone.TextSize = new System.Drawing.Size(103, 13);
            // 
            // lciRegCode
            // 
            this.lciRegCode.Control = this.teRegCode;
            this.lciRegCode.Location = new System.Drawing.Point(0, 0);
            this.lciRegCode.Name = "lciRegCode";
            this.lciRegCode.Size = new System.Drawing.Size(426, 34);
            this.lciRegCode.Text = "Κωδικός";
            this.lciRegCode.TextSize = new System.Drawing.Size(103, 13);
            // 
            // emptySpaceItem1
            // 
            this.emptySpaceItem1.Location = new System.Drawing.Point(426, 0);
            this.emptySpaceItem1.Name = "emptySpaceItem1";
            this.emptySpaceItem1.Size = new System.Drawing.Size(428, 34);
            // 
            // xucTransactor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.layoutControl);
            this.Name = "xucTransactor";
            this.Size = new System.Drawing.Size(880, 758);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl)).EndInit();
            this.layoutControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.teRegCode.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.seVoucherCommission.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.seVoucherInstallments.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tePhone.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lbFirmActivities)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceNormalVatSystem.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tePersonType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teFirmFlag.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teLegalStatus.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.deStopDate.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.deStopDate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.deRegistrationDate.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.deRegistrationDate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teTaxOffice.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teCity.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tePostCode.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teArea.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teAddress.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceActive.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teCommercialName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.beTaxNumber.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciCommercialName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciActive)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciAddress)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciArea)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciPostCode)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciCity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciTaxNumber)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciTaxOffice)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciRegistrationDate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciStopDate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciLegalStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciFirmFlag)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciPersonType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciNormalVatSystem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciFirmActivities)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciVouchers)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciVoucherCommission)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciVoucherInstallments)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciPhone)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lciRegCode)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).EndInit();
            this.ResumeLayout(false);

    }

    #endregion
}
