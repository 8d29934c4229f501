/*
 * Models a member's voucher stored in dbo.tblVoucher, from request through approval, printing,
 * return on a packet and charging as installments. Setting DateIssued derives ExpirationDate from
 * the account settings. Status and the expiration date together decide whether the voucher still
 * holds part of the member's allowance. CalculateLimit weighs the member's payroll-based allowance
 * against unpaid installments and open or used vouchers. OnSaving snapshots those figures onto a
 * new voucher and refuses the save when GetErrors reports a problem, and Approve repeats the limit
 * check in a fresh session before accepting. Return, Unreturn and DeleteInstallments move a
 * voucher between used, printed and charged states, and the static members supply grid filters and
 * a client-side menu handler.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using Framework;
using Framework.Attributes;
using Framework.BatchOperations;
using Framework.Entities.Customers;
using Framework.Entities.Filters;
using Framework.Enums;
using Framework.Functions;
using Framework.XPO;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities.Customers;
using MelsaTor.Core.Entities.Transactors;
using MelsaTor.Core.Localization.Entities.Accounting;
using MelsaTor.Core.Objects.Exceptions;
using NonPersistentAttribute = DevExpress.Xpo.NonPersistentAttribute;
using PersistentAttribute = DevExpress.Xpo.PersistentAttribute;

#endregion

namespace MelsaTor.Core.Entities.Accounting;

[Persistent("dbo.tblVoucher")]
[OptimisticLocking(true)]
[DeferredDeletion(false)]
[ClassSettings(false, @"SvgImages/Icon Builder/Shopping_Coupon.svg", "RegCode")]
[LicensedModule("vouchers")]
public class Voucher : NumberedDBItem
{
    /// <summary>
    /// Builds an instance without a session; unlike the session constructor it leaves DateIssued
    /// unset, so no expiration date is derived.
    /// </summary>
    public Voucher() { }

    /// <summary>
    /// Setting DateIssued here runs its setter, which also derives ExpirationDate from the account
    /// settings, so a new voucher starts with both dates filled in.
    /// </summary>
    public Voucher(Session session) : base(session)
    {
        DateIssued = DateTime.Now;
    }

    /// <summary>
    /// Exposes the base record's RecordId as the voucher's key, so reading or writing either one
    /// touches the same value.
    /// </summary>
    [Key(true)]
    [MemberDesignTimeVisibility(false)]
    public int VoucherId
    {
        get => RecordId;
        set => RecordId = value;
    }

    /// <summary>
    /// Despite its name this holds the Member object itself; TransactorRowId and TransactorName,
    /// declared at the end of the class, give the grid its numeric key and display text.
    /// </summary>
    [Lookup(DisplayProperty = "Header",
        RowIdAttributes = "[NonPersistent][MemberDesignTimeVisibility(false)][PropertySettings(gridVisible: false)]",
        NameAttributes = "[NonPersistent][MemberDesignTimeVisibility(false)][PropertySettings(gridVisible: false)]")]
    [XmlIgnore]
    [Association("FK_tblVoucher_tblTransactor"), PropertySettings(nameof(TransactorRowId), nameof(TransactorName), visibleIndex: 1)]
    public Member TransactorId
    {
        get => GetPropertyValue<Member>();
        set => SetPropertyValue(value);
    }

    /// <summary>
    /// PayrollAmount, MaxAmount, Remain, Unused and Total are filled by OnSaving from
    /// CalculateLimit when a new voucher is first saved. They hold the member's payroll (0 when
    /// none), the capped allowance, the unpaid installments, the open and used voucher amounts, and
    /// what was still available.
    /// </summary>
    [LocalizedDescription(nameof(PayrollAmount), typeof(Localization.Entities.Accounting.Voucher))]
    [PropertySettings("", null, false, true, false, false, true, 0, ColumnSortOrder.None, 0, 0, false, false, 999)]
    public decimal? PayrollAmount
    {
        get => GetPropertyValue<decimal?>();
        set => SetPropertyValue(value);
    }

    [LocalizedDescription(nameof(MaxAmount), typeof(Localization.Entities.Accounting.Voucher))]
    [PropertySettings("", null, false, true, false, false, true, 0, ColumnSortOrder.None, 0, 0, false, false, 999)]
    public decimal? MaxAmount
    {
        get => GetPropertyValue<decimal?>();
        set => SetPropertyValue(value);
    }

    [LocalizedDescription(nameof(Remain), typeof(Localization.Entities.Accounting.Voucher))]
    [PropertySettings("", null, false, true, false, false, true, 0, ColumnSortOrder.None, 0, 0, false, false, 999)]
    public decimal? Remain
    {
        get => GetPropertyValue<decimal?>();
        set => SetPropertyValue(value);
    }

    [LocalizedDescription(nameof(Unused), typeof(Localization.Entities.Accounting.Voucher))]
    [PropertySettings("", null, false, true, false, false, true, 0, ColumnSortOrder.None, 0, 0, false, false, 999)]
    public decimal? Unused
    {
        get => GetPropertyValue<decimal?>();
        set => SetPropertyValue(value);
    }

    [LocalizedDescription(nameof(Total), typeof(Localization.Entities.Accounting.Voucher))]
    [PropertySettings("", null, false, true, false, false, true, 0, ColumnSortOrder.None, 0, 0, false, false, 999)]
    public decimal? Total
    {
        get => GetPropertyValue<decimal?>();
        set => SetPropertyValue(value);
    }

    [LocalizedDescription(nameof(DateIssued), typeof(Localization.Entities.Accounting.Voucher))]
    [PropertySettings("", null, true, true, false, false, false, 0, ColumnSortOrder.Descending, 0, 0, false, false, 2)]
    public DateTime DateIssued
    {
        get => GetPropertyValue<DateTime>();
        set
        {
            // The value is stored first because the expiration below is computed through the
            // DateIssued getter.
            SetPropertyValue(value);
            // While XPO loads a stored record the saved ExpirationDate must stay as it is, so the
            // rule below runs only for values set by code or users.
            if (IsLoading) return;
            var customer = GenericFunctions.GetCustomer(Session);
            // With VoucherExpireMonth 3, a voucher issued 15 January expires 15 April; AddMonths
            // clamps to the month's end, so 31 January plus 1 gives the last day of February. A
            // zero setting leaves ExpirationDate untouched, and an unset DateTime.MinValue is read
            // elsewhere as no expiration.
            if (customer != null && customer.VoucherExpireMonth != 0)
                SetPropertyValue(nameof(ExpirationDate), DateIssued.AddMonths(customer.VoucherExpireMonth));
        }
    }

    [LocalizedDescription(nameof(ExpirationDate), typeof(Localization.Entities.Accounting.Voucher))]
    [PropertySettings("", null, true, true, false, false, true, 0, ColumnSortOrder.None, 0, 0, false, false, 3)]
    public DateTime ExpirationDate
    {
        get => GetPropertyValue<DateTime>();
        set => SetPropertyValue(value);
    }

    /// <summary>
    ///     An open voucher that has passed its expiration date.
    /// </summary>
    [NonPersistent]
    public bool IsExpired => IsOpen && ExpirationDate > DateTime.MinValue && ExpirationDate.Date < DateTime.Today;

    /// <summary>
    ///     Still an open voucher: requested, accepted or printed, and not yet used, charged or rejected.
    /// </summary>
    [NonPersistent]
    public bool IsOpen => Status == VoucherStatus.Requested || Status == VoucherStatus.Approved || Status == VoucherStatus.Issued;

    /// <summary>
    ///     Turned into installments for the member's debt: it either is marked as such, or already carries installments.
    /// </summary>
    [NonPersistent]
    public bool IsCharged => Status == VoucherStatus.InstallmentsCreated || Installments.Count > 0;

    /// <summary>
    ///     Whether this voucher still holds part of the member's allowance. An open voucher that has not passed its date
    ///     does. One that has passed its date only does while it is printed and still within the return grace period.
    /// </summary>
    public bool CountsAgainstLimit(int returnGraceDays)
    {
        // A voucher that is not open holds no allowance here; CalculateLimit counts used vouchers
        // and charged installments separately.
        if (!IsOpen) return false;
        if (!IsExpired) return true;

        // Example: with 10 grace days and an expiration of 1 March, a printed voucher still counts
        // through 11 March and stops on 12 March. An expired voucher that was only requested or
        // approved stops counting at once.
        return Status == VoucherStatus.Issued && ExpirationDate.Date.AddDays(returnGraceDays) >= DateTime.Today;
    }

    [LocalizedDescription(nameof(AmountIssued), typeof(Localization.Entities.Accounting.Voucher))]
    [PropertySettings("", null, true, true, false, false, false, 0, ColumnSortOrder.None, 0, 0, false, false, 4)]
    public decimal AmountIssued
    {
        get => GetPropertyValue<decimal>();
        set => SetPropertyValue(value);
    }

    [PropertySettings("", null, true, true, false, false, true, 0, ColumnSortOrder.None, 0, 0, false, false, 5)]
    public VoucherStatus Status
    {
        get => GetPropertyValue<VoucherStatus>();
        set => SetPropertyValue(value);
    }

    [LocalizedDescription(nameof(ApprovalPresident), typeof(Localization.Entities.Accounting.Voucher))]
    [PropertySettings("", null, true, true, false, false, true, 0, ColumnSortOrder.None, 0, 0, false, false, 999)]
    public bool? ApprovalPresident
    {
        get => GetPropertyValue<bool?>();
        set => SetPropertyValue(value);
    }

    [LocalizedDescription(nameof(ApprovalPresidentDate), typeof(Localization.Entities.Accounting.Voucher))]
    [PropertySettings("", null, false, true, false, false, true, 0, ColumnSortOrder.None, 0, 0, false, false, 999)]
    public DateTime? ApprovalPresidentDate
    {
        get => GetPropertyValue<DateTime?>();
        set => SetPropertyValue(value);
    }

    [LocalizedDescription(nameof(ApprovalGSecretary), typeof(Localization.Entities.Accounting.Voucher))]
    [PropertySettings("", null, true, true, false, false, true, 0, ColumnSortOrder.None, 0, 0, false, false, 999)]
    public bool? ApprovalGSecretary
    {
        get => GetPropertyValue<bool?>();
        set => SetPropertyValue(value);
    }

    [LocalizedDescription(nameof(ApprovalGSecretaryDate), typeof(Localization.Entities.Accounting.Voucher))]
    [PropertySettings("", null, false, true, false, false, true, 0, ColumnSortOrder.None, 0, 0, false, false, 999)]
    public DateTime? ApprovalGSecretaryDate
    {
        get => GetPropertyValue<DateTime?>();
        set => SetPropertyValue(value);
    }

    [LocalizedDescription(nameof(ApprovalMember), typeof(Localization.Entities.Accounting.Voucher))]
    public bool? ApprovalMember
    {
        get => GetPropertyValue<bool?>();
        set => SetPropertyValue(value);
    }

    [LocalizedDescription(nameof(DateUsed), typeof(Localization.Entities.Accounting.Voucher))]
    [PropertySettings("", null, true, true, false, false, true, 0, ColumnSortOrder.None, 0, 0, false, false, 6)]
    public DateTime? DateUsed
    {
        get => GetPropertyValue<DateTime?>();
        set => SetPropertyValue(value);
    }

    [LocalizedDescription(nameof(AmountUsed), typeof(Localization.Entities.Accounting.Voucher))]
    [PropertySettings("", null, true, true, false, false, true, 0, ColumnSortOrder.None, 0, 0, false, false, 7)]
    public decimal? AmountUsed
    {
        get => GetPropertyValue<decimal?>();
        set => SetPropertyValue(value);
    }

    [LocalizedDescription(nameof(InvoiceNo), typeof(Localization.Entities.Accounting.Voucher))]
    [PropertySettings("", null, true, true, false, false, true, 0, ColumnSortOrder.None, 0, 0, false, false, 8)]
    public string? InvoiceNo
    {
        get => GetPropertyValue<string>();
        set => SetPropertyValue(value);
    }

    [PropertySettings("VoucherPacketRowId", "VoucherPacketName", gridVisible: false),
     Lookup(DisplayProperty = "RegCode",
         RowIdAttributes = "[NonPersistent][MemberDesignTimeVisibility(false)][PropertySettings(gridVisible: false)]",
         NameAttributes =
             "[XmlIgnore][NonPersistent][MemberDesignTimeVisibility(false)][LocalizedDescription(nameof(VoucherPacketName), typeof(Localization.Entities.Accounting.Voucher))][PropertySettings(readOnly: true, visibleIndex: 9)]"),
     XmlIgnore]
    [Association("FK_tblVoucher_tblVoucherPacket")]
    public VoucherPacket? VoucherPacketId
    {
        get => GetPropertyValue<VoucherPacket>();
        set => SetPropertyValue(value);
    }

    /// <summary>
    ///     The member installments created from this voucher.
    /// </summary>
    [Association("FK_tblVoucherInstallment_tblVoucher")]
    [Delayed(true)]
    public XPCollection<VoucherInstallment> Installments => GetCollection<VoucherInstallment>();

    /// <summary>
    /// Display text joins the member's header, empty when there is no member, with the issued
    /// amount.
    /// </summary>
    public override string Header => $"{TransactorId?.Header} {AmountIssued}";

    #region Methods

    public void Approve(VoucherApprovalType type, bool approve, int? approverTransactorId)
    {
        // Reloading first makes the decision rest on the stored answers and status, not on values
        // left over in this session.
        Session.Reload(this);
        var customer = GenericFunctions.GetCustomer(Session);
        // With no customer account the expected id is null, and since approverTransactorId must
        // have a value to match, the call throws.
        var expectedApproverId = type == VoucherApprovalType.President ? customer?.PresidentRowId : customer?.SecretaryGeneralRowId;
        var isExpectedApprover = approverTransactorId.HasValue && approverTransactorId == expectedApproverId;
        // The check follows enum order: any status at or above Issued in VoucherStatus is closed
        // to approval, so the order of that enum's values matters here.
        if (!isExpectedApprover || Status >= VoucherStatus.Issued) throw new VoucherApprovalException();

        // Only the answer of the officer named by type changes; the other officer's stored answer
        // is carried over, and may still be null when unanswered.
        var voucherApprovalPresident = type == VoucherApprovalType.President ? approve : ApprovalPresident;
        var voucherApprovalGSecretary = type == VoucherApprovalType.SecretaryGeneral ? approve : ApprovalGSecretary;
        // A single refusal from either officer rejects the voucher. It is accepted only when both
        // have said yes, and otherwise it waits. For example, president yes and secretary
        // unanswered leaves it Requested.
        var voucherStatus =
            voucherApprovalPresident == false || voucherApprovalGSecretary == false
                ? VoucherStatus.Rejected
                : voucherApprovalPresident == true && voucherApprovalGSecretary == true
                    ? VoucherStatus.Approved
                    : VoucherStatus.Requested;

        // Re-check the member's limit before taking it, against the open balance as it is now, since other vouchers may
        // have been written off, and others issued, since this one was last recalculated.
        if (voucherStatus == VoucherStatus.Approved && Status != VoucherStatus.Approved)
        {
            string? limitError;
            // A separate session loads the stored voucher and its member's vouchers afresh, so the
            // sums are not taken from objects cached here. GetLimitError excludes the voucher
            // itself, so its own amount is tested against what remains. The session is disposed
            // without committing anything.
            using (var fresh = XPOHelper.CreateSession())
                limitError = fresh.GetObjectByKey<Voucher>(VoucherId).GetLimitError();

            // The limit check throws before any field is changed, so a refused approval leaves the
            // voucher as it was.
            if (limitError != null) throw new VoucherUsageException(limitError);
        }

        // A date is stamped only when that officer's answer actually changes, so repeating the
        // same answer keeps the first date.
        if (ApprovalPresident != voucherApprovalPresident)
        {
            ApprovalPresident = voucherApprovalPresident;
            ApprovalPresidentDate = DateTime.Now;
        }

        if (ApprovalGSecretary != voucherApprovalGSecretary)
        {
            ApprovalGSecretary = voucherApprovalGSecretary;
            ApprovalGSecretaryDate = DateTime.Now;
        }

        // Both answers, their dates and the new status are persisted together by this single Save.
        Status = voucherStatus;
        Save();
    }

    /// <summary>
    ///     Records the return of this voucher on a packet and marks it as used.
    /// </summary>
    public void Return(VoucherPacket? packet, DateTime dateUsed, decimal amountUsed, string? invoiceNo)
    {
        // A packet's edit error takes precedence. When there is no packet, or the packet has no
        // edit error, the usage checks run, so usage is validated unless the packet is refused
        // first.
        var packetError = packet?.GetEditError() ?? GetUsageError(dateUsed, amountUsed);
        if (packetError != null) throw new VoucherUsageException(packetError);

        // A null packet records the use without linking the voucher to any packet.
        VoucherPacketId = packet;
        Status = VoucherStatus.Used;
        DateUsed = dateUsed;
        AmountUsed = amountUsed;
        InvoiceNo = invoiceNo;

        Save();
    }

    /// <summary>
    ///     Takes a printed voucher out of its packet, as though it had never been returned: it is printed but not used
    ///     again. It cannot be taken out once installments have been created from it.
    /// </summary>
    public void Unreturn(VoucherPacket? packet)
    {
        // With no packet, only the installment check below applies.
        var packetError = packet?.GetEditError();
        if (packetError != null) throw new VoucherUsageException(packetError);

        // IsCharged also counts installments that exist under a status other than
        // InstallmentsCreated, so any installment blocks the undo.
        if (IsCharged)
            throw new VoucherUsageException(string.Format(Localization.Entities.Accounting.Voucher.VoucherHasInstallments, RegCode));

        // Every field that Return set is cleared and the status goes back to Issued, the state
        // GetUsageError accepts for a later return.
        VoucherPacketId = null;
        Status = VoucherStatus.Issued;
        DateUsed = null;
        AmountUsed = null;
        InvoiceNo = null;

        Save();
    }

    /// <summary>
    ///     The highest amount that may be recorded as actually used: the issued amount plus the overspend allowance set in
    ///     the account settings.
    /// </summary>
    public decimal GetMaxAmountUsed()
    {
        var customer = GenericFunctions.GetCustomer(Session);
        // Without a customer account the allowance is 0 and the cap equals AmountIssued.
        var overspendPercent = customer?.VoucherOverspendPercent ?? 0m;

        // Example: 200 issued with a 10 percent allowance gives 220.00; 99.99 with 15.5 percent
        // gives 115.48845, which rounds to 115.49.
        return Math.Round(AmountIssued * (1 + overspendPercent / 100), 2, MidpointRounding.AwayFromZero);
    }

    /// <summary>
    ///     Validates the return of this voucher and returns the error, if any. A return after the expiration date is
    ///     refused.
    /// </summary>
    public string? GetUsageError(DateTime dateUsed, decimal amountUsed)
    {
        // Used is accepted as well as Issued, so an already returned voucher can be validated
        // again, for instance with a new amount.
        if (Status != VoucherStatus.Issued && Status != VoucherStatus.Used)
            return string.Format(Localization.Entities.Accounting.Voucher.VoucherNotPrinted, RegCode);

        // The checks run in a fixed order, and only the first failure is returned.
        if (amountUsed <= 0) return string.Format(Localization.Entities.Accounting.Voucher.AmountUsedMustBePositive, RegCode);

        var maxAmountUsed = GetMaxAmountUsed();
        if (amountUsed > maxAmountUsed)
            return string.Format(Localization.Entities.Accounting.Voucher.AmountUsedExceedsLimit, RegCode, amountUsed.ToString("N2"),
                maxAmountUsed.ToString("N2"));

        // Only calendar dates are compared, so a use on the expiration day passes and one on the
        // next day fails; a MinValue expiration sets no limit.
        if (ExpirationDate > DateTime.MinValue && dateUsed.Date > ExpirationDate.Date)
            return string.Format(Localization.Entities.Accounting.Voucher.VoucherUsedAfterExpiration, RegCode,
                ExpirationDate.ToString("dd/MM/yyyy"));

        // A use on the issue day itself is allowed; only earlier days are refused.
        if (dateUsed.Date < DateIssued.Date)
            return string.Format(Localization.Entities.Accounting.Voucher.VoucherUsedBeforeIssue, RegCode,
                DateIssued.ToString("dd/MM/yyyy"));

        // An amount for which MemberVoucherInstallmentDefinition.GetByAmount finds no definition
        // is refused.
        if (MemberVoucherInstallmentDefinition.GetByAmount(Session, amountUsed) == null)
            return string.Format(Localization.Entities.Accounting.VoucherPacket.InstallmentDefinitionNotFound, RegCode,
                amountUsed.ToString("N2"));

        return null;
    }

    /// <summary>
    ///     The member's voucher allowance: the payroll amount multiplied by the factor, capped at the maximum amount, less
    ///     the unpaid installments, the amount of the vouchers that still count against the limit and the amount of the
    ///     used vouchers.
    /// </summary>
    /// <param name="exclude">A voucher to ignore, to test reissuing an amount that some other voucher already holds.</param>
    public static VoucherLimit CalculateLimit(Member? member, Voucher? exclude = null)
    {
        var limit = new VoucherLimit();
        // Without a member the limit keeps whatever defaults VoucherLimit gives it.
        if (member == null) return limit;

        var customer = GenericFunctions.GetCustomer(member.Session);
        // Enforcement depends only on a positive payroll multiplier; without one, GetLimitError
        // accepts any amount, though the figures are still computed.
        limit.IsEnforced = customer is { VoucherPayrollMultiplier: > 0 };
        limit.PayrollAmount = member.PayrollAmount;
        // Example: a payroll of 1000 times a multiplier of 3 gives 3000, and a VoucherMaxAmount of
        // 2500 caps it at 2500; a VoucherMaxAmount of 0 sets no cap. A missing payroll counts as
        // 0.
        var maxAmount = member.PayrollAmount.GetValueOrDefault() * (customer?.VoucherPayrollMultiplier ?? 0m);
        if (customer is { VoucherMaxAmount: > 0 } && maxAmount > customer.VoucherMaxAmount)
            maxAmount = customer.VoucherMaxAmount;

        limit.MaxAmount = maxAmount;

        // The excluded voucher and deleted ones are dropped once, and this list feeds both sums
        // below.
        var vouchers = member.Vouchers.Where(v => v != exclude && !v.IsDeleted).ToList();

        // Charged vouchers count through what is still owed on their installments; a negative
        // remainder counts as 0, so overpaying one installment does not raise the allowance.
        limit.UnpaidInstallments = vouchers.Where(v => v.Status == VoucherStatus.InstallmentsCreated)
            .SelectMany(v => v.Installments)
            .Sum(i => Math.Max(i.Remain, 0));

        var returnGraceDays = customer?.VoucherReturnGraceDays ?? 0;
        // Vouchers that still count against the limit add their issued amount, and used ones add
        // the amount actually used, or the issued amount when none was recorded. Rejected vouchers
        // add nothing.
        limit.OpenVouchers = vouchers.Where(v => v.CountsAgainstLimit(returnGraceDays)).Sum(v => v.AmountIssued) +
                             vouchers.Where(v => v.Status == VoucherStatus.Used).Sum(v => v.AmountUsed ?? v.AmountIssued);

        // Continuing the example: 2500 minus 400 unpaid minus 500 open and used leaves 1600; a
        // negative result becomes 0.
        limit.Available = Math.Max(0, limit.MaxAmount - limit.UnpaidInstallments - limit.OpenVouchers);

        return limit;
    }

    /// <summary>
    ///     Validates the issue of this voucher, if any.
    /// </summary>
    public string? GetErrors()
    {
        // Only a voucher not yet stored is checked; once saved, this returns null.
        if (!Session.IsNewObject(this)) return null;

        if (TransactorId == null) return Localization.Entities.Accounting.Voucher.MemberRequired;
        if (AmountIssued <= 0) return Localization.Entities.Accounting.Voucher.AmountIssuedMustBePositive;

        return GetLimitError();
    }

    private string? GetLimitError()
    {
        // Passing this voucher as exclude keeps its own amount out of the sums, since the member's
        // Vouchers collection can already contain it.
        var limit = CalculateLimit(TransactorId, this);
        if (!limit.IsEnforced) return null;

        // With enforcement on, a member without a payroll amount cannot receive a voucher at all.
        if (!limit.PayrollAmount.HasValue)
            return string.Format(Localization.Entities.Accounting.Voucher.MemberHasNoPayroll, TransactorId?.Header);

        if (AmountIssued > limit.Available)
            return string.Format(Localization.Entities.Accounting.Voucher.AmountIssuedExceedsLimit, AmountIssued.ToString("N2"),
                limit.Available.ToString("N2"));

        return null;
    }

    #endregion

    protected override void OnSaving()
    {
        base.OnSaving();

        // Only a new, undeleted voucher with a member gets the snapshot and the checks; saving
        // changes to a stored voucher skips both.
        if (IsDeleted || !Session.IsNewObject(this) || TransactorId == null) return;

        // The snapshot and the later GetErrors check both read the member's vouchers as they stand
        // at save time.
        var limit = CalculateLimit(TransactorId, this);
        PayrollAmount = limit.PayrollAmount ?? 0;
        MaxAmount = limit.MaxAmount;
        Remain = limit.UnpaidInstallments;
        Unused = limit.OpenVouchers;
        Total = limit.Available;

        var error = GetErrors();
        // Throwing from OnSaving stops this save, so an invalid new voucher is not written.
        if (error != null) throw new VoucherUsageException(error);
    }

    public void DeleteInstallments(OperationContext? context = null)
    {
        // A null context falls back to OperationContext.None, so the logging, progress and
        // cancellation calls below need no null checks.
        context ??= OperationContext.None;

        // The per-installment commits need a DBItemSession; with any other session type nothing is
        // deleted.
        if (Session is not DBItemSession dbSession) return;

        if (Installments.Count == 0) return;

        // If any installment already has a transaction, the whole deletion is refused with a
        // logged warning and no installment is removed.
        var alreadyPaidInstallment = Installments.FirstOrDefault(i => i.InstallmentTransactions.Any());
        if (alreadyPaidInstallment != null)
        {
            context.Log(
                new OperationLogMessage(
                    NotificationType.Warning,
                    string.Format(Localization.Entities.Accounting.Voucher.CannotDeleteInstallmentsDueToPayment, RegCode)));
            return;
        }

        var currentItem = 0;
        var totalItems = Installments.Count;

        // The collection is set to delete objects removed from it. ToList copies it so that
        // deleting during the loop does not disturb the enumeration.
        Installments.DeleteObjectOnRemove = true;
        Installments.ToList().ForEach(installment =>
        {
            // Returning here only skips this installment; ForEach still visits the rest, and each
            // of them is skipped the same way.
            if (context.IsCancellationRequested) return;
            context.ReportProgress(++currentItem, totalItems, "", ProgressBarEnum.Master);
            context.Log(
                new OperationLogMessage(NotificationType.Information,
                    string.Format(Localization.Entities.Accounting.Voucher.DeletingInstallment, installment.Header)));
            installment.Delete();
            // Each deletion is committed on its own, so installments deleted before a cancellation
            // stay deleted.
            dbSession.CommitChanges();
        });

        // After a cancellation the status is left unchanged, even if some installments were
        // already removed.
        if (context.IsCancellationRequested) return;

        // With its installments gone the voucher returns to Used, the status Return gives it.
        Status = VoucherStatus.Used;
        dbSession.CommitChanges();
    }

    #region GridView FIELDS & FILTERS

    #region Client Side

    /// <summary>
    /// Grid context-menu handler: the four approval items are sent back to the server for
    /// processing. The print item opens the print page in a new tab, passing the focused row's key
    /// as the v query value. It relies on a client grid object named gridView.
    /// </summary>
    public static readonly string ClientSideEventsContextMenuItemClick =
        "function (s,e) {  switch (e.item.name) {" +
        "     case 'approvePresident':" +
        "     case 'disapprovePresident':" +
        "     case 'approveSecretaryGeneral':" +
        "     case 'disapproveSecretaryGeneral':" +
        "         e.processOnServer = true;" +
        "         break;" +
        "     case 'print':" +
        "         window.open('/voucher_print?v=' + gridView.GetRowKey(gridView.GetFocusedRowIndex()), '_blank'); " +
        "         break;" +
        "  }" +
        "}";

    #endregion

    #region Filters

    /// <summary>
    /// Vouchers still waiting for a decision are those in Requested status.
    /// </summary>
    public static CriteriaOperator WaitingCriteria => CriteriaOperator.Parse("[Status] = ?", VoucherStatus.Requested);

    public static GridViewFilterItem WaitingFilter => new(VoucherStatus.Requested.GetEnumItemCaption(), "VoucherStatus/value",
        WaitingCriteria);

    /// <summary>
    ///     Vouchers still awaiting one of the two approvals, for an approver: waiting for them and not yet answered. Null
    ///     when the transactor is neither of the two, or no customer account exists.
    /// </summary>
    public static CriteriaOperator? WaitingForCriteria(Customer? customer, int? transactorId)
    {
        // Example: a transactor who is the president gets Requested vouchers with no president
        // answer; one holding both roles gets those missing either answer.
        if (customer == null || transactorId == null) return null;

        var criteria = new List<CriteriaOperator>();

        if (transactorId == customer.PresidentRowId) criteria.Add(CriteriaOperator.Parse("IsNull([ApprovalPresident])"));

        if (transactorId == customer.SecretaryGeneralRowId) criteria.Add(CriteriaOperator.Parse("IsNull([ApprovalGSecretary])"));

        // When the transactor holds neither role the list stays empty and null is returned instead
        // of a filter.
        return criteria.Count > 0 ? CriteriaOperator.And(WaitingCriteria, CriteriaOperator.Or(criteria)) : null;
    }

    public static List<GridViewFilterItem> GridFilters
    {
        get
        {
            var rtn = new List<GridViewFilterItem>();
            // Adds one filter per status value, ordered by GetHashCode, which for an int-based
            // enum equals its numeric value; a missing caption becomes an empty label.
            Enum.GetValues(typeof(VoucherStatus)).Cast<VoucherStatus>().OrderBy(v => v.GetHashCode()).ToList().ForEach(value =>
            {
                rtn.Add(new GridViewFilterItem(value.GetEnumItemCaption() ?? "", "VoucherStatus/value",
                    CriteriaOperator.Parse("Status = ?", value)));
            });

            return rtn;
        }
    }

    #endregion

    /// <summary>
    ///     Returns the unique identifier of the related transactor, if it exists.
    /// </summary>
    [NonPersistent, MemberDesignTimeVisibility(false)]
    [PropertySettings("", null, false, true, false, false, false, 0, ColumnSortOrder.None, 0, 0, false, false, 999)]
    public int? TransactorRowId
    {
        // Reads the member's own key; the setter looks the member up by that key in this voucher's
        // session.
        get => TransactorId?.TransactorId;
        set => TransactorId = Session.GetObjectByKey<Member>(value);
    }

    /// <summary>
    ///     Returns the name of the related transactor, if it exists.
    /// </summary>
    [NonPersistent, MemberDesignTimeVisibility(false)]
    [PropertySettings("", null, false, true, false, false, false, 0, ColumnSortOrder.None, 0, 0, false, false, 999)]
    public string? TransactorName => TransactorId?.Header;

    /// <summary>
    ///     Returns the unique identifier of the related packet, if it exists.
    /// </summary>
    [NonPersistent, MemberDesignTimeVisibility(false)]
    [PropertySettings("", null, false, true, false, false, false, 0, ColumnSortOrder.None, 0, 0, false, false, 999)]
    public int? VoucherPacketRowId
    {
        // Reads the packet's own key; the setter looks the packet up by that key in this voucher's
        // session.
        get => VoucherPacketId?.VoucherPacketId;
        set => VoucherPacketId = Session.GetObjectByKey<VoucherPacket>(value);
    }

    /// <summary>
    ///     Returns the register code of the related packet, if it exists.
    /// </summary>
    [XmlIgnore, NonPersistent, MemberDesignTimeVisibility(false),
     LocalizedDescription(nameof(VoucherPacketName), typeof(Localization.Entities.Accounting.Voucher))]
    [PropertySettings("", null, true, true, false, false, true, 0, ColumnSortOrder.None, 0, 0, false, false, 9)]
    public int? VoucherPacketName => VoucherPacketId?.RegCode;

    #endregion
}
