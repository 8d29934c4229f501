/*
 * Stores amount bands that each map to an installment count and a start month, and finds the band
 * for a given amount. GetByAmount queries the session for every band whose inclusive MinAmount to
 * MaxAmount range contains the amount, sorts them by MinAmount and returns the first, or null when
 * none matches.
 */
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using Framework.Attributes;
using Framework.XPO;
using System.Linq;
using MemberVoucherInstallmentDefinitionResources = MelsaTor.Core.Localization.Entities.Customers.MemberVoucherInstallmentDefinition;

namespace MelsaTor.Core.Entities.Customers
{
    [Persistent("dbo.tblMemberVoucherInstallmentDefinition")]
    [OptimisticLocking(false)]
    [DeferredDeletion(false)]
    [ClassSettings(false, "SvgImages/Icon Builder/Business_Money.svg", nameof(Installments))]
    [LicensedModule("vouchers")]
    [HelpPage("voucher", "installment-definitions")]
    public class MemberVoucherInstallmentDefinition : BaseDBItem
    {
        /// <summary>
        /// Reads and writes the inherited RecordId, so both names hold the same key value.
        /// </summary>
        [Key(true), MemberDesignTimeVisibility(false)]
        public int MemberVoucherInstallmentDefinitionId
        {
            get => RecordId;
            set => RecordId = value;
        }

        /// <summary>
        /// Inclusive lower bound of the band. GetByAmount uses it both to filter and to pick among
        /// overlapping bands.
        /// </summary>
        [PropertySettings("", null, true, true, false, false, false, 0, ColumnSortOrder.Ascending, order: 999),
        LocalizedDescription(nameof(MinAmount), typeof(MemberVoucherInstallmentDefinitionResources))]
        public decimal MinAmount
        {
            get => GetPropertyValue<decimal>(nameof(MinAmount));
            set => SetPropertyValue(nameof(MinAmount), value);
        }

        /// <summary>
        /// Inclusive upper bound. If it is set below MinAmount, no amount can match this band.
        /// </summary>
        [PropertySettings("", true, true, order: 999),
        LocalizedDescription(nameof(MaxAmount), typeof(MemberVoucherInstallmentDefinitionResources))]
        public decimal MaxAmount
        {
            get => GetPropertyValue<decimal>(nameof(MaxAmount));
            set => SetPropertyValue(nameof(MaxAmount), value);
        }

        [PropertySettings("", true, true, order: 999),
        LocalizedDescription(nameof(Installments), typeof(MemberVoucherInstallmentDefinitionResources))]
        public int Installments
        {
            get => GetPropertyValue<int>(nameof(Installments));
            set => SetPropertyValue(nameof(Installments), value);
        }

        [PropertySettings("", true, true, order: 999),
        LocalizedDescription(nameof(StartMonth), typeof(MemberVoucherInstallmentDefinitionResources))]
        public int StartMonth
        {
            get => GetPropertyValue<int>(nameof(StartMonth));
            set => SetPropertyValue(nameof(StartMonth), value);
        }

        /// <summary>
        /// Joins the bounds and the count. For example, MinAmount 100, MaxAmount 500 and
        /// Installments 3 give "100-500: 3". Decimals print with their stored scale and the current
        /// culture.
        /// </summary>
        [NonPersistent]
        public override string Header => $"{MinAmount}-{MaxAmount}: {Installments}";

        public MemberVoucherInstallmentDefinition(Session session) : base(session)
        {
        }

        /// <summary>
        /// Both ends are inclusive, so adjacent bands can both match a boundary amount. With bands
        /// 100-500 and 500-1000, an amount of 500 matches both, and the ascending MinAmount sort
        /// returns 100-500.
        /// </summary>
        public static MemberVoucherInstallmentDefinition GetByAmount(Session session, decimal amount)
        {
            var criteria = CriteriaOperator.Parse("MinAmount <= ? AND MaxAmount >= ?", amount, amount);

            var list = new XPCollection<MemberVoucherInstallmentDefinition>(session, criteria,
                new SortProperty(nameof(MemberVoucherInstallmentDefinition.MinAmount), DevExpress.Xpo.DB.SortingDirection.Ascending));

            // Returns null when no band covers the amount, so callers must handle a missing
            // definition.
            return list.FirstOrDefault();
        }
    }
}
