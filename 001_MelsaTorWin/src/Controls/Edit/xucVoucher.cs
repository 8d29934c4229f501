/*
 * Edits a single voucher on a designer-built layout. The member lookup offers only active members.
 * A new voucher lets the user pick a member and type the code, issue date and issued amount. A
 * saved one shows its stored member name read-only and locks those fields. Each member change
 * recalculates the read-only limit figures through Voucher.CalculateLimit and can cap the issued
 * amount. Save refuses to persist while the voucher reports errors.
 */
using System;
using System.Windows.Forms;
using DevExpress.Data.Filtering;
using DevExpress.XtraEditors;
using Framework.Win;
using Framework.Win.Controls.Base;
using MelsaTor.Core.Entities.Accounting;
using MelsaTor.Core.Entities.Transactors;

namespace MelsaTor.Win.Controls.Edit
{
    public partial class xucVoucher : EditUserControl
    {
        public xucVoucher(Voucher voucher) : base(voucher)
        {
            InitializeComponent();
            glueMember.Filter = Member.GetActiveMemberCriteria();
            Initialize();
            // A new voucher picks its member from the lookup. A saved one hides the lookup and
            // shows TransactorName in the disabled text box instead.
            if (voucher.IsNew())
            {
                lciMember.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
                lciMemberString.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            }
            else
            {
                teMember.Text = voucher.TransactorName;
                lciMember.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                lciMemberString.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            }
            // The code, issue date and issued amount can only be entered while the voucher is
            // unsaved.
            teRegCode.Enabled = voucher.IsNew();
            deDateIssued.Enabled = voucher.IsNew();
            seAmountIssued.Enabled = voucher.IsNew();
        }

        private void lueMember_EditValueChanged(object sender, EventArgs e)
        {
            // Deferred with BeginInvoke so the lookup reads the member after the editor has
            // finished committing its new value; while the screen is still being built (no handle
            // yet, the binding setting the saved member) it runs at once.
            if (IsHandleCreated) BeginInvoke(new MethodInvoker(UpdateMemberDetails));
            else UpdateMemberDetails();
        }

        private Voucher Voucher
        {
            get { return LoadedObject as Voucher; }
        }

        private void UpdateMemberDetails()
        {
            // A saved record (RecordId above zero) keeps the figures it already has, so a
            // recalculation only happens for unsaved vouchers.
            if (LoadedObject.RecordId > 0) return;
            // Every figure is cleared and the cap is reset before the member check. This way,
            // clearing the member leaves no figures from the previous member.
            sePayroll.EditValue = null;
            seMaxAmount.EditValue = null;
            seRemain.EditValue = null;
            seUnused.EditValue = null;
            seTotal.EditValue = null;
            seAmountIssued.Properties.MaxValue = 0;
            if (glueMember.EditValue == null || glueMember.EditValue == DBNull.Value) return;
            Functions.ShowWaitForm(FindForm(), "Ανανέωση δεδομένων");
            try
            {
                VoucherLimit voucherLimit = Voucher.CalculateLimit(Session.GetObjectByKey<Member>(glueMember.EditValue), Voucher);
                sePayroll.EditValue = voucherLimit.PayrollAmount;
                seMaxAmount.EditValue = voucherLimit.MaxAmount;
                seRemain.EditValue = voucherLimit.UnpaidInstallments;
                seUnused.EditValue = voucherLimit.OpenVouchers;
                seTotal.EditValue = voucherLimit.Available;
                // The cap applies only when the limit is enforced. For example, Available 300 with
                // IsEnforced limits AmountIssued to 300, while an unenforced limit leaves the
                // reset value in place.
                if (voucherLimit.IsEnforced)
                    seAmountIssued.Properties.MaxValue = voucherLimit.Available;
            }
            finally
            {
                Functions.CloseWaitForm();
            }
        }

        public override bool Save()
        {
            var errorMsg = Voucher?.GetErrors();
            if (errorMsg != null)
            {
                // A wait form the caller may have opened is closed before the warning is shown.
                // Returning false skips base.Save.
                Functions.CloseWaitForm();
                XtraMessageBox.Show(errorMsg, Framework.Localization.Generic.Error, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return base.Save();
        }
    }
}
