/*
 * Persists one kind of benefit as an XPO entity with its payment rules, age bands and yearly
 * budgets, and works out what the kind pays and where its budget stands. AmountFor gets a member's
 * amount from the undeleted band that holds their calendar-year age, or from the flat Amount when
 * the kind has no undeleted bands. YearOf adds up approved and pending Benefit amounts for one
 * calendar year through Session queries and returns them in a BenefitYear with that year's budget.
 * The read-only this-year figures all share one cached BenefitYear. The static filters give grids
 * an active-only criterion.
 */
using System;
using System.Collections.Generic;
using DevExpress.Xpo;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using System.ComponentModel.DataAnnotations.Schema;
using MelsaTor.Core.Common.Enums;
using Framework.Attributes;
using MelsaTor.Core.Entities.Accounting;
using Framework.Entities.Filters;
using Framework.XPO;
using System.Linq;
using System.Xml.Serialization;

namespace MelsaTor.Core.Entities.Benefits
{
    /// <summary>
    /// One kind of benefit. Each kind carries its rule: how much, for whom,
    /// and for which ages, through its age bands.
    /// </summary>
    [Persistent("dbo.tblBenefitKind")]
    [OptimisticLocking(false)]
    [DeferredDeletion(false)]
    [ClassSettings(false, "SvgImages/Icon Builder/Shopping_Box.svg", nameof(BenefitKind.Name))]
    [LicensedModule("benefits")]
    public class BenefitKind : StampedDBItem
    {
        #region Properties

        /// <summary>
        /// Key(true) marks this as the XPO key with a generated value; it only aliases RecordId
        /// from the base class, so both always hold the same number.
        /// </summary>
        [Key(true), MemberDesignTimeVisibility(false)]
        public int BenefitKindId
        {
            get => RecordId;
            set => RecordId = value;
        }

        /// <summary>
        /// Also used as the display text, through Header and the ClassSettings attribute; Size(200)
        /// caps the column length.
        /// </summary>
        [Size(200)]
        [PropertySettings(hidden: false,
                          fixedPositionInLayout: true,
                          readOnly: false,
                          visibleInLookup: false,
                          calculated: false,
                          sortOrder: ColumnSortOrder.Ascending,
                          visibleIndex: 1)]
        [LocalizedDescription("Name", typeof(Localization.Entities.Benefits.BenefitKind))]
        public string Name
        {
            get => GetPropertyValue<string>();
            set => SetPropertyValue(value);
        }

        /// <summary>
        /// Used as the payment only while the kind has no undeleted bands; once a band exists, this
        /// value is ignored.
        /// </summary>
        [PropertySettings(fixedPositionInLayout: true,
                          visibleInLookup: false,
                          visibleIndex: 2)]
        [LocalizedDescription("Amount", typeof(Localization.Entities.Benefits.BenefitKind))]
        public decimal? Amount
        {
            get => GetPropertyValue<decimal?>();
            set => SetPropertyValue(value);
        }

        [PropertySettings(fixedPositionInLayout: true,
                  visibleInLookup: false,
                  visibleIndex: 3)]
        [LocalizedDescription("ForChild", typeof(Localization.Entities.Benefits.BenefitKind))]
        public bool ForChild
        {
            get => GetPropertyValue<bool>();
            set => SetPropertyValue(value);
        }

        [PropertySettings(fixedPositionInLayout: true,
                          visibleInLookup: false,
                          visibleIndex: 4)]
        [LocalizedDescription("Limit", typeof(Localization.Entities.Benefits.BenefitKind))]
        public BenefitLimit Limit
        {
            get => GetPropertyValue<BenefitLimit>();
            set => SetPropertyValue(value);
        }

        [PropertySettings(visibleInLookup: false,
                          visibleIndex: 5)]
        [LocalizedDescription("MinimumMonths", typeof(Localization.Entities.Benefits.BenefitKind))]
        public int MinimumMonths
        {
            get => GetPropertyValue<int>();
            set => SetPropertyValue(value);
        }

        [PropertySettings(visibleInLookup: false,
                          visibleIndex: 6)]
        [LocalizedDescription("DuesPaid", typeof(Localization.Entities.Benefits.BenefitKind))]
        public bool DuesPaid
        {
            get =>  GetPropertyValue<bool>();
            set => SetPropertyValue(value);
        }

        [PropertySettings(visibleInLookup: false,
                          visibleIndex: 7)]
        [LocalizedDescription("GraceMonths", typeof(Localization.Entities.Benefits.BenefitKind))]
        public int GraceMonths
        {
            get =>  GetPropertyValue<int>();
            set =>  SetPropertyValue(value);
        }

        /// <summary>
        /// Size(SizeAttribute.Unlimited) maps this to an unbounded text column, not a 200-character
        /// one like Name.
        /// </summary>
        [Size(SizeAttribute.Unlimited)]
        [PropertySettings(visibleInLookup: false,
                  visibleIndex: 8)]
        [LocalizedDescription("Documents", typeof(Localization.Entities.Benefits.BenefitKind))]
        public string Documents
        {
            get =>  GetPropertyValue<string>();
            set =>  SetPropertyValue(value);
        }

        /// <summary>
        /// Holds the AccountingCategory object itself, not an int, despite the name;
        /// PropertySettings points the editor at AccountingCategoryRowId and
        /// AccountingCategoryName, and XmlIgnore keeps the object out of XML output while the int
        /// key stays in.
        /// </summary>
        [XmlIgnore]
        [Lookup(DisplayProperty = nameof(AccountingCategory.Header))]
        [PropertySettings(nameof(AccountingCategoryRowId), nameof(AccountingCategoryName),
              visibleInLookup: false,
              visibleIndex: 9)]
        [LocalizedDescription("AccountingCategoryId", typeof(Localization.Entities.Benefits.BenefitKind))]
        public AccountingCategory AccountingCategoryId
        {
            get =>  GetPropertyValue<AccountingCategory>();
            set =>  SetPropertyValue(value);
        }

        /// <summary>
        /// ActiveCriteria tests this flag, so setting it hides the kind from the Active grid
        /// filter.
        /// </summary>
        [PropertySettings(fixedPositionInLayout: true,
                          visibleInLookup: false,
                          visibleIndex: 10)]
        [LocalizedDescription("Inactive", typeof(Localization.Entities.Benefits.BenefitKind))]
        public bool Inactive
        {
            get => GetPropertyValue<bool>();
            set => SetPropertyValue(value);
        }

        [PropertySettings(fixedPositionInLayout: true,
                      visibleInLookup: false,
                      visibleIndex: 15)]
        [LocalizedDescription("InKind", typeof(Localization.Entities.Benefits.BenefitKind))]
        public bool InKind
        {
            get => GetPropertyValue<bool>();
            set => SetPropertyValue(value);
        }

        [PropertySettings(fixedPositionInLayout: true,
                    visibleInLookup: false,
                    visibleIndex: 16)]
        [LocalizedDescription("PortalApply", typeof(Localization.Entities.Benefits.BenefitKind))]
        public bool PortalApply
        {
            get => GetPropertyValue<bool>();
            set => SetPropertyValue(value);
        }

        [Size(SizeAttribute.Unlimited)]
        [PropertySettings(visibleInLookup: false,
                  visibleIndex: 20)]
        [LocalizedDescription("Notes", typeof(Localization.Entities.Benefits.BenefitKind))]
        public string Notes
        {
            get => GetPropertyValue<string>();
            set => SetPropertyValue(value);
        }

        /// <summary>
        /// Aggregated makes the budgets owned by the kind, so XPO saves and deletes them with it;
        /// Delayed loads the collection only on first access.
        /// </summary>
        [Delayed(true), Aggregated, Association("FK_tblBenefitBudget_tblBenefitKind"), XmlIgnore, LocalizedDescription("Budgets", typeof(Localization.Entities.Benefits.BenefitKind))]
        public XPCollection<BenefitBudget> Budgets
        {
            get => GetCollection<BenefitBudget>();
        }

        /// <summary>
        /// Owned the same way as Budgets; the age methods skip bands with IsDeleted set, so a
        /// deleted band no longer counts as a band.
        /// </summary>
        [Delayed(true), Aggregated, Association("FK_tblBenefitBand_tblBenefitKind"), XmlIgnore, LocalizedDescription("Bands", typeof(Localization.Entities.Benefits.BenefitKind))]
        public XPCollection<BenefitBand> Bands
        {
            get => GetCollection<BenefitBand>();
        }

        #region Not Mapped


        //Collections
        [Delayed(true), Association("FK_tblBenefit_tblBenefitKind"), XmlIgnore]
        [MemberDesignTimeVisibility(false)]
        public XPCollection<Benefit> Benefits
        {
            // Not marked Aggregated, so benefits are not deleted with the kind; YearOf sums them
            // with Session queries and never reads this collection.
            get => GetCollection<Benefit>();
        }

        /// <summary>
        /// This and the next three figures all read the same cached ThisYear, so one YearOf call
        /// serves all four.
        /// </summary>
        [NonPersistent]
        [PropertySettings(readOnly: true,
                  visibleInLookup: false,
                  visibleIndex: 11)]
        [LocalizedDescription("BudgetThisYear", typeof(Localization.Entities.Benefits.BenefitKind))]
        public decimal? BudgetThisYear => ThisYear.Budget;

        [NonPersistent]
        [PropertySettings(readOnly: true,
                  visibleInLookup: false,
                  visibleIndex: 12)]
        [LocalizedDescription("ApprovedThisYear", typeof(Localization.Entities.Benefits.BenefitKind))]
        public decimal ApprovedThisYear => ThisYear.Approved;

        [NonPersistent]
        [PropertySettings(readOnly: true,
                  visibleInLookup: false,
                  visibleIndex: 13)]
        [LocalizedDescription("PendingThisYear", typeof(Localization.Entities.Benefits.BenefitKind))]
        public decimal PendingThisYear => ThisYear.Pending;

        /// <summary>
        /// Left is Budget minus Approved, with Pending not subtracted: a budget of 10000 with 7500
        /// approved and 1000 pending leaves 2500, and with no budget the result is null.
        /// </summary>
        [NonPersistent]
        [PropertySettings(readOnly: true,
          visibleInLookup: false,
          visibleIndex: 14)]
        [LocalizedDescription("LeftThisYear", typeof(Localization.Entities.Benefits.BenefitKind))]
        public decimal? LeftThisYear => ThisYear.Left;

        /// <summary>
        /// Filled on the first read of ThisYear and kept for the object's life; nothing in this
        /// class resets it, so the figures keep the sums and year taken at first access.
        /// </summary>
        private BenefitYear _thisYear;

        /// <summary>
        /// ??= calls YearOf only while the field is null; the year is taken from DateTime.Today at
        /// that moment.
        /// </summary>
        private BenefitYear ThisYear => _thisYear ??= YearOf(DateTime.Today.Year);

        /// <summary>
        /// Overrides the base display text, so lookups and lists show the kind's name.
        /// </summary>
        public override string Header => Name;

        #endregion

        #endregion

        #region Constructor
        
        /// <summary>
        /// Both constructors run SetDefaults; this one takes no session argument.
        /// </summary>
        public BenefitKind() : base() => SetDefaults();

        public BenefitKind(Session session) : base(session) => SetDefaults();

        /// <summary>
        /// A new kind asks that the dues are paid, with two months' grace.
        /// </summary>
        private void SetDefaults()
        {
            // IsLoading is true while XPO fills the object from the database, so returning here
            // keeps stored values from being overwritten by the defaults.
            if (IsLoading)
                return;

            DuesPaid    = true;
            GraceMonths = 2;
        }

        #endregion

        #region Methods

        #region Age

        /// <summary>
        /// Age of a member in <paramref name="year"/>, counted in calendar years:
        /// the birth year taken from the year.
        /// </summary>
        public static int? AgeIn(DateTime? dateOfBirth, int year) =>
            dateOfBirth is not { } dob ? null : year - dob.Year;

        /// <summary>
        /// A kind whose bands are all deleted counts as having none, and AmountFor then falls back
        /// to the flat Amount.
        /// </summary>
        public bool HasBands => Bands.Any(b => !b.IsDeleted);

        /// <summary>
        /// The band that catches this age, or none — an age ruled out by the kind
        /// applies for no amount.
        /// </summary>
        public BenefitBand BandFor(int? age) =>
            age is not { } years
                ? null
                : Bands.Where(b => !b.IsDeleted && b.Holds(years))
                       .OrderBy(b => b.FromAge)
                       .FirstOrDefault();

        /// <summary>
        /// The amount a kind pays for a member of this age — the amount of the band
        /// that catches the age when there are bands, the flat amount otherwise.
        /// </summary>
        public decimal? AmountFor(DateTime? dateOfBirth, int year)
        {
            // Without bands the birth date is not used at all, so a missing date of birth still
            // gives the flat Amount.
            if (!HasBands)
                return Amount;

            // With bands, a null birth date gives a null age and a null band, so the result is
            // null. AgeIn subtracts years only: born in November 2010 and asked about 2024, the
            // age is 14 for the whole year. When several bands hold an age, BandFor takes the one
            // with the lowest FromAge.
            return BandFor(AgeIn(dateOfBirth, year))?.Amount;
        }

        #endregion

        #region Budget position

        /// <summary>What is budgeted for this kind in <paramref name="year"/>, if anything is.</summary>
        public decimal? BudgetOf(int year) =>
            Budgets.Where(b => !b.IsDeleted && b.Year == year)
                   .Select(b => (decimal?)b.Amount)
                   .FirstOrDefault();

        /// <summary>What this kind has already committed in <paramref name="year"/> — approved, and what is held waiting on a decision.</summary>
        public BenefitYear YearOf(int year, Benefit except = null)
        {
            // Both stay 0 for a new kind, because the queries below only run once the object is no
            // longer new.
            var approved = 0m;
            var pending = 0m;

            if (!IsNew())
            {
                // The window is half-open: for 2024, from is 2024-01-01 and to is 2025-01-01, so a
                // date at midnight on 2025-01-01 counts toward 2025.
                var from = new DateTime(year, 1, 1);
                var to = from.AddYears(1);
                // The ? placeholders are bound in order to the arguments after the criteria
                // string: this kind, skip, the status, from, then to.
                var sameKind = "[BenefitKindId] = ? And [BenefitId] <> ?";
                var sum = CriteriaOperator.Parse("Sum([Amount])");
                // Lets a caller leave one benefit out of the sums; with except null, skip is 0, so
                // only a benefit with id 0 would be left out.
                var skip = except?.BenefitId ?? 0;

                // Approved amounts fall in the year by DecisionDate; Sum returns null when no row
                // matches, and ?? 0m turns that into zero.
                approved = Convert.ToDecimal(Session.Evaluate<Benefit>(sum,
                    CriteriaOperator.Parse(
                        $"{sameKind} And [{nameof(Benefit.Status)}] = ? And [{nameof(Benefit.DecisionDate)}] >= ? And [{nameof(Benefit.DecisionDate)}] < ?",
                        this, skip, BenefitStatus.Approved, from, to)) ?? 0m);

                // Pending amounts fall in the year by ApplicationDate, because a pending benefit
                // is not yet decided.
                pending = Convert.ToDecimal(Session.Evaluate<Benefit>(sum,
                    CriteriaOperator.Parse(
                        $"{sameKind} And [{nameof(Benefit.Status)}] = ? And [{nameof(Benefit.ApplicationDate)}] >= ? And [{nameof(Benefit.ApplicationDate)}] < ?",
                        this, skip, BenefitStatus.Pending, from, to)) ?? 0m);
            }

            // BudgetOf takes the first undeleted budget whose Year matches, so a second budget for
            // the same year is ignored, and it returns null when there is none.
            return new BenefitYear(year, BudgetOf(year), approved, pending);
        }

        #endregion

        #region Filters

        /// <summary>
        /// The kinds that are not switched off.
        /// </summary>
        public static CriteriaOperator ActiveCriteria => CriteriaOperator.Parse("[Inactive] = False");
        /// <summary>
        /// Wraps ActiveCriteria in a grid filter item labelled with the localized Active text.
        /// </summary>
        public static GridViewFilterItem ActiveFilter => new(Localization.Entities.Benefits.BenefitKind.Active, string.Empty, ActiveCriteria);

        /// <summary>
        /// Builds a new list on each read, so a caller can change the list it gets without touching
        /// other callers.
        /// </summary>
        public static List<GridViewFilterItem> GridFilters =>
            new()
            {
                ActiveFilter
            };

        #endregion

        #endregion

        #region Not Mapped Properties

        /// <summary>
        /// Lets the editor work with the category's int key: the getter reads it from the
        /// reference, and the setter fetches the matching AccountingCategory from this object's
        /// Session.
        /// </summary>
        [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
        public int? AccountingCategoryRowId
        {
            get => AccountingCategoryId?.AccountingCategoryId;
            set => AccountingCategoryId = Session.GetObjectByKey<AccountingCategory>(value);
        }

        /// <summary>
        /// Gives the category's Header for display, or null when no category is set.
        /// </summary>
        [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
        public string AccountingCategoryName => AccountingCategoryId?.Header;

        #endregion
    }

    /// <summary>Where a kind stands in one year — its budget set against what is committed.</summary>
    /// <param name="Year">The year this position is taken in.</param>
    /// <param name="Budget">What is budgeted for the kind in that year — none when nothing is.</param>
    /// <param name="Approved">What has been approved in the year.</param>
    /// <param name="Pending">What is held waiting on a decision.</param>
    public sealed record BenefitYear(int Year, decimal? Budget, decimal Approved, decimal Pending)
    {
        /// <summary>The budget less what has been approved — none when no budget is set.</summary>
        public decimal? Left => Budget - Approved;
    }
}
