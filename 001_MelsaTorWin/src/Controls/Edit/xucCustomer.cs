/*
 * Edits the customer record held in GlobalVariables.Customer. The constructor wires the designer's
 * editors, adds a portal tab at runtime, hides the vouchers tab when vouchers are not licensed,
 * and shows any stored logo image. Save first writes the record through the base class, then
 * stores the logo and the change-tracking data, and finally reloads the global customer. The
 * balance editor's button opens a payment dialog and reloads the record when the dialog returns
 * OK.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraLayout.Utils;
using Framework.Entities.Customers;
using Framework.Enums;
using Framework.XPO;
using Framework.Win.Controls.Base;
using Framework.Win.Controls.Editor;
using Framework.Win.Objects;
using MelsaTor.Core.Entities.Accounting;
using Framework.Win.Forms;
using MelsaTor.Core.Entities.Transactors;
using Framework;
using MelsaTor.Win.Forms;
using Framework.Win.Helpers;
using DevExpress.XtraLayout;
using Framework.Entities.Binaries;
using Framework.Exceptions;
using Framework.Objects;
using Framework.Win.Localization;
using MelsaTor.Win.Localization;

namespace MelsaTor.Win.Controls.Edit
{
    public partial class xucCustomer : EditUserControl
    {

        /// <summary>
        /// Image binary attached to the loaded customer. It is null when the customer has none or
        /// LoadedObject is not a Customer.
        /// </summary>
        private Framework.Entities.Binaries.Binary _logo;

        public override bool ShowSaveAndNewMenuItem => false;
        /// <summary>
        /// Adds layout items at runtime. It must be created before AddPortalTab, which uses it to
        /// place the portal tab.
        /// </summary>
        readonly RuntimeLayoutItems _runtimeItems;
        public xucCustomer()
            : base(GlobalVariables.Customer)
        {
            InitializeComponent();
            // Both lookups list Employee records instead of their default type.
            luePresidentId.OverrideType = typeof(Employee);
            lueSecretaryGeneralId.OverrideType = typeof(Employee);
            _runtimeItems = new RuntimeLayoutItems(this, layoutControl1);
            Initialize();
            lcgEmail.Text = "Email";
            lcgChangeTracking.Text = "Παρακολούθηση αλλαγών";
            AddPortalTab();


            
            // Without a Voucher licence, the vouchers tab and its seven spin editors are never
            // shown.
            if (!GlobalVariables.IsLicensed(typeof(Voucher)))
            {
                lcgVouchers.Visibility = LayoutVisibility.Never;
            }
            changeTracking.DatabaseName = Framework.Win.GlobalVariablesWin.DatabaseConfiguration.InitialCatalog;
            // The cast yields null when LoadedObject is not a Customer, which leaves _logo null
            // and the picture empty.
            _logo = (LoadedObject as Customer)?.GetBinary(BinaryContentType.Image);
            if (_logo != null)
            {
                peLogo.Image = _logo.GetContent() as Bitmap;
            }
        }

        public override bool Save()
        {
            var result = base.Save();
            // A failed base save returns here, so the logo and change tracking are not written.
            if (!result)
            {
                return result;
            }
            // The picture editor's image becomes the binary's content, which is then committed
            // through its UnitOfWork session before the global customer is reloaded.
            _logo.SetContent(peLogo.Image, "CustomerLogo");
            _logo.Save();
            ((_logo.Session as DevExpress.Xpo.UnitOfWork)).CommitChanges();
            changeTracking.Save();
            GlobalVariables.Customer.Reload();
            return result;
        }

        private void AddPortalTab()
        {
            var portalSettings = new PortalSettings() { Name = "portalSettings" };
            // Each binding uses OnPropertyChanged, so the customer object updates on every change
            // rather than on validation.
            portalSettings.Switch.DataBindings.Add("Checked", LoadedObject, "MemberPortal", false, DataSourceUpdateMode.OnPropertyChanged);
            portalSettings.Website.DataBindings.Add("EditValue", LoadedObject, "Website", false, DataSourceUpdateMode.OnPropertyChanged);
            portalSettings.VoucherRequests.DataBindings.Add("Checked", LoadedObject, "PortalVoucherRequests", false, DataSourceUpdateMode.OnPropertyChanged);
            portalSettings.JoinSwitch.DataBindings.Add("Checked", LoadedObject, "PortalJoin", false,DataSourceUpdateMode.OnPropertyChanged);
            portalSettings.JoinConsent.DataBindings.Add("EditValue", LoadedObject, "JoinConsent", false,DataSourceUpdateMode.OnPropertyChanged);
            portalSettings.ShowVoucherRequests(GlobalVariables.IsLicensed(typeof(Voucher)));
            _runtimeItems.AddTab(tabbedControlGroup1, "lcgMemberPortal", MelsaTor.Win.Localization.Generic.PortalTab, portalSettings);
            // The address is loaded only after the tab has been added to the layout.
            portalSettings.LoadAddress();
        }

        private void seBalance_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            // The record is reloaded only after a payment is confirmed, so the bound editors show
            // any values the payment changed.
            if (new Forms.frmPayment().ShowDialog(FindForm()) == DialogResult.OK)
            {
                LoadedObject.Reload();
            }
        }
    }



}
