/*
 * Defines a persisted yearly budget for a benefit kind, holding a Year, an Amount and Notes. It
 * links to its BenefitKind the same way as the band entity, with BenefitKindRowId and
 * BenefitKindName serving the lookup. NextYear proposes the current year. If that year is already
 * used by another undeleted budget of the kind, it returns one past the highest used year. It does
 * not return the first free year after the current one.
 */
using DevExpress.Xpo;
using Framework.Attributes;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace MelsaTor.Core.Entities.Benefits
{
    [Persistent("dbo.tblBenefitBudget")]
    [ClassSettings(false, "SvgImages/Icon Builder/Business_Calculator.svg", "Year")]
    [LicensedModule("benefits")]
    [OptimisticLocking(false)]
    [DeferredDeletion(false)]
    [HelpPage("benefit-kind", "budgets")]
    public class BenefitBudget : Framework.XPO.StampedDBItem
    {
        [MemberDesignTimeVisibility(false)]
        [Key(true)]
        public int BenefitBudgetId { get => RecordId; set => RecordId = value; }

        [XmlIgnore]
        [Association("FK_tblBenefitBudget_tblBenefitKind")]
        [PropertySettings("BenefitKindRowId", "BenefitKindName", allowLookup: true)]
        [Lookup(DisplayProperty = nameof(Header))]
        [LocalizedDescription(nameof(BenefitKindId), typeof(Localization.Entities.Benefits.BenefitBudget))]
        public BenefitKind BenefitKindId { get => GetPropertyValue<BenefitKind>(nameof(BenefitKindId)); set => SetPropertyValue(nameof(BenefitKindId), value); }

        /// <summary>
        /// Grids list the newest year first.
        /// </summary>
        [PropertySettings(allowEdit: true, allowShow: true, sortOrder: DevExpress.Data.ColumnSortOrder.Descending, visibleIndex: 1)]
        [LocalizedDescription(nameof(Year), typeof(Localization.Entities.Benefits.BenefitBudget))]
        public int Year { get => GetPropertyValue<int>(nameof(Year)); set => SetPropertyValue(nameof(Year), value); }

        [PropertySettings(allowEdit: true, allowShow: true, visibleIndex: 2)]
        [LocalizedDescription(nameof(Amount), typeof(Localization.Entities.Benefits.BenefitBudget))]
        public decimal Amount { get => GetPropertyValue<decimal>(nameof(Amount)); set => SetPropertyValue(nameof(Amount), value); }

        [PropertySettings(allowEdit: true, allowShow: true, visibleIndex: 3)]
        [Size(500)] [LocalizedDescription(nameof(Notes), typeof(Localization.Entities.Benefits.BenefitBudget))]
        public string Notes { get => GetPropertyValue<string>(nameof(Notes)); set => SetPropertyValue(nameof(Notes), value); }

        /// <summary>
        /// Combines the kind's Name and the year. With no kind linked, the text is a space followed
        /// by the year.
        /// </summary>
        public override string Header => $"{BenefitKindId?.Name} {Year}";

        #region Constructors

        public BenefitBudget() { }
        public BenefitBudget(Session session) : base(session) { }

        #endregion

        // Suggested year for a new budget — the current year, or one past the latest year if that's already taken.
        public static int NextYear(BenefitKind kind, BenefitBudget except = null)
        {
            // The edited budget and deleted budgets are left out. A null kind gives an empty list,
            // so the current year is returned.
            var taken = kind?.Budgets.Where(b => b != except && !b.IsDeleted).Select(b => b.Year).ToList() ?? new List<int>();
            var year = System.DateTime.Today.Year;
            // Max runs only when the list contains the current year, so it is never empty here. If
            // the current year is Y and Y and Y+2 are taken, the result is Y+3.
            return taken.Contains(year) ? taken.Max() + 1 : year;
        }

        /// <summary>
        /// Setting a key loads the BenefitKind from the Session. The getter gives null when no kind
        /// is linked.
        /// </summary>
        [NonPersistent]
        [Delayed]
        [MemberDesignTimeVisibility(false)]
        public int? BenefitKindRowId { get => BenefitKindId?.BenefitKindId; set => BenefitKindId = Session.GetObjectByKey<BenefitKind>(value); }
        [NonPersistent]
        [Delayed]
        [MemberDesignTimeVisibility(false)]
        public string BenefitKindName => BenefitKindId?.Header;
    }
}
