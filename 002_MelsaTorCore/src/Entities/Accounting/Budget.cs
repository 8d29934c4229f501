/*
 * Models one budget per year as an XPO entity that owns a set of aggregated BudgetLine rows.
 * Income, expense and result totals are recomputed from the non-deleted lines on every read. A new
 * budget defaults its Year to the next free year. OnChanged keeps Status and ApprovedDate
 * consistent when an approved assembly item is linked or the status changes. Checks runs
 * consistency rules against the lines and returns localized warning messages, using cash/bank
 * account and benefit-budget data from BudgetReport and BudgetFill. A static grid filter selects
 * the current year's budget.
 */
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using Framework.Attributes;
using Framework.Entities.Filters;
using Framework.XPO;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities.Assemblies;
using MelsaTor.Core.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Texts = MelsaTor.Core.Localization.Entities.Accounting.Budget;

namespace MelsaTor.Core.Entities.Accounting
{
    /// <summary>
    /// Maps to dbo.tblBudget, with optimistic locking and deferred deletion both switched off.
    /// </summary>
    [Persistent("dbo.tblBudget")]
    [OptimisticLocking(false)]
    [DeferredDeletion(false)]
    [ClassSettings(false, SvgImage, nameof(Header))]
    public class Budget : StampedDBItem
    {
        public const string SvgImage = "SvgImages/Icon Builder/Business_Calculator.svg";

        [Key(true)]
        [MemberDesignTimeVisibility(false)]
        public int BudgetId { get => this.RecordId; set => this.RecordId = value; }

        [LocalizedDescription(nameof(Year), typeof(Texts))]
        [PropertySettings("", null, true, true, false, false, false, 0, ColumnSortOrder.Descending, 8, 0, false, false, 0, false, true, false, false)]
        public int Year { get => this.GetPropertyValue<int>(); set => this.SetPropertyValue(value); }

        [LocalizedDescription(nameof(Status), typeof(Texts))]
        [PropertySettings("", null, true, true, false, false, false, 0, ColumnSortOrder.None, 12, 0, false, false, 1, false, false, false, false)]
        public BudgetStatus Status { get => this.GetPropertyValue<BudgetStatus>(); set => this.SetPropertyValue(value); }

        [LocalizedDescription(nameof(ApprovedDate), typeof(Texts))]
        [PropertySettings("", null, true, true, false, false, false, 0, ColumnSortOrder.None, 10, 0, false, false, 2, false, false, false, false)]
        public DateTime? ApprovedDate { get => this.GetPropertyValue<DateTime?>(); set => this.SetPropertyValue(value); }

        [XmlIgnore]
        [Lookup(DisplayProperty = nameof(AssemblyItem.DatedTitle))]
        [LocalizedDescription(nameof(AssemblyItemId), typeof(Texts))]
        [PropertySettings(nameof(AssemblyItemRowId), nameof(AssemblyItemName), false, true, false, false, false, 0, ColumnSortOrder.None, 0, 0, false, false, 3, false, false, false, false)]
        public AssemblyItem AssemblyItemId { get => this.GetPropertyValue<AssemblyItem>(); set => this.SetPropertyValue(value); }

        [Size(SizeAttribute.Unlimited)]
        [LocalizedDescription(nameof(Notes), typeof(Texts))]
        [PropertySettings("", null, false, true, false, false, false, 0, ColumnSortOrder.None, 0, 0, false, false, 7, false, false, false, false)]
        public string Notes { get => this.GetPropertyValue<string>(); set => this.SetPropertyValue(value); }

        /// <summary>
        /// The lines are aggregated children joined by the FK_tblBudgetLine_tblBudget association.
        /// They load on first access.
        /// </summary>
        [Delayed(true)]
        [Aggregated, Association("FK_tblBudgetLine_tblBudget")]
        [XmlIgnore]
        [LocalizedDescription(nameof(Lines), typeof(Texts))]
        public XPCollection<BudgetLine> Lines => this.GetCollection<BudgetLine>();

        /// <summary>
        /// Builds a new list on each access and leaves out lines flagged IsDeleted. The totals and
        /// Checks all read through this list.
        /// </summary>
        public List<BudgetLine> CurrentLines => this.Lines.Where(l => !l.IsDeleted).ToList();

        /// <summary>
        /// Recomputed on every read. Sum over no lines gives 0.
        /// </summary>
        [LocalizedDescription(nameof(IncomeTotal), typeof(Texts))]
        [PropertySettings("", null, true, true, false, false, false, 0, ColumnSortOrder.None, 12, 0, false, false, 4, false, false, false, false)]
        public decimal IncomeTotal => this.CurrentLines.Where(l => l.Side == BudgetSide.Income).Sum(l => l.Amount);

        [LocalizedDescription(nameof(ExpenseTotal), typeof(Texts))]
        [PropertySettings("", null, true, true, false, false, false, 0, ColumnSortOrder.None, 12, 0, false, false, 5, false, false, false, false)]
        public decimal ExpenseTotal => this.CurrentLines.Where(l => l.Side == BudgetSide.Expense).Sum(l => l.Amount);

        /// <summary>
        /// Income 1000 and expense 1200 give a Result of -200.
        /// </summary>
        [LocalizedDescription(nameof(Result), typeof(Texts))]
        [PropertySettings("", null, true, true, false, false, false, 0, ColumnSortOrder.None, 12, 0, false, false, 6, false, false, false, false)]
        public decimal Result => this.IncomeTotal - this.ExpenseTotal;

        public override string Header => string.Format(Texts.HeaderYear, this.Year);

        /// <summary>
        /// Both constructors set defaults. Without a session, SetDefaults returns at once and Year
        /// stays 0.
        /// </summary>
        public Budget() { this.SetDefaults(); }
        public Budget(Session session) : base(session) { this.SetDefaults(); }

        private void SetDefaults()
        {
            // Returning while loading keeps a stored Year from being overwritten by the default.
            if (this.IsLoading || this.Session == null) { return; }
            this.Year = Budget.NextYear(this.Session);
        }

        /// <summary>
        /// Max([Year]) is null when no budget exists, so the result is the current year. Otherwise
        /// it is the highest stored year plus one, but never earlier than the current year. If the
        /// highest year is last year, the result is this year. If it is this year, the result is
        /// next year.
        /// </summary>
        public static int NextYear(Session session)
        {
            var max = session.Evaluate<Budget>(CriteriaOperator.Parse("Max([Year])"), null);
            return max != null ? Math.Max(Convert.ToInt32(max) + 1, DateTime.Today.Year) : DateTime.Today.Year;
        }

        /// <summary>
        /// Returns null when no budget has that year.
        /// </summary>
        public static Budget Of(Session session, int year)
        { return session.FindObject<Budget>(CriteriaOperator.Parse("[Year] = ?", year)); }

        protected override void OnChanged(string propertyName, object oldValue, object newValue)
        {
            base.OnChanged(propertyName, oldValue, newValue);
            // Skips reactions while loading and when the value did not change.
            if (this.IsLoading || Equals(oldValue, newValue)) { return; }

            switch (propertyName)
            {
                case nameof(this.AssemblyItemId):
                    // Setting Status to Approved re-enters OnChanged, which fills ApprovedDate
                    // with today if it is empty. The next line then replaces that date with the
                    // general assembly's first-call date when the item has an assembly.
                    if (newValue is AssemblyItem item && item.Result == AssemblyItemResult.Approved)
                    {
                        this.Status = BudgetStatus.Approved;
                        if (item.GeneralAssemblyId != null) { this.ApprovedDate = item.GeneralAssemblyId.FirstCall.Date; }
                    }
                    break;
                case nameof(this.Status):
                    if (newValue is BudgetStatus st && st == BudgetStatus.Approved && this.ApprovedDate == null)
                    { this.ApprovedDate = DateTime.Today; }
                    // Resetting Status to the enum's default (zero) value clears ApprovedDate.
                    if (newValue is BudgetStatus s0 && s0 == default(BudgetStatus))
                    { this.ApprovedDate = null; }
                    break;
            }
        }

        /// <summary>
        /// Returns one message per finding. An empty list means no rule fired.
        /// </summary>
        public List<string> Checks()
        {
            List<string> result = [];

            // Lines without an accounting category are ignored by every check below.
            List<BudgetLine> lines = this.CurrentLines.Where(l => l.AccountingCategoryId != null).ToList();

            // Emits a single message for each category used on more than one line, however many
            // lines share it.
            foreach (IGrouping<int, BudgetLine> group in lines.GroupBy(l => l.AccountingCategoryId.AccountingCategoryId).Where(g => g.Count() > 1))
            { result.Add(string.Format(Texts.CheckTwice, group.First().AccountingCategoryId.Header)); }

            // Each line booked on a cash or bank account yields its own message.
            HashSet<int> cashOrBank = BudgetReport.CashAndBankAccounts(this.Session);

            foreach (BudgetLine line in lines.Where(l => cashOrBank.Contains(l.AccountingCategoryId.AccountingCategoryId)))
                { result.Add(string.Format(Texts.CheckCashAccount, line.AccountingCategoryId.Header)); }

            // For each benefit budget of this year, sums the expense lines on that account and
            // compares the sum exactly with the planned amount. An account with no lines sums to
            // 0, so any nonzero plan produces a message.
            foreach ((int accountId, string code, decimal planned) in BudgetFill.BenefitBudgets(this.Session, this.Year))
            {
                decimal total = lines.Where(l => l.AccountingCategoryId.AccountingCategoryId == accountId && l.Side == BudgetSide.Expense).Sum(l => l.Amount);
                if (total != planned)
                { result.Add(string.Format(Texts.CheckBenefits, code, this.Year, planned, total)); }
            }

            return result;
        }

        public static List<GridViewFilterItem> GridFilters => [Budget.ThisYearFilter];

        /// <summary>
        /// Reads today's year each time the property is accessed, returning a new filter item.
        /// </summary>
        public static GridViewFilterItem ThisYearFilter => new(Texts.FilterThisYear, string.Empty, CriteriaOperator.Parse("[Year] = ?", DateTime.Today.Year));

        /// <summary>
        /// Resolves the AssemblyItem by key in this budget's Session. The getter returns null when
        /// no item is linked.
        /// </summary>
        [NonPersistent]
        [Delayed]
        [MemberDesignTimeVisibility(false)]
        public int? AssemblyItemRowId { get => this.AssemblyItemId?.AssemblyItemId; set => this.AssemblyItemId = this.Session.GetObjectByKey<AssemblyItem>(value); }

        [NonPersistent]
        [Delayed]
        [MemberDesignTimeVisibility(false)]
        public string AssemblyItemName => this.AssemblyItemId?.DatedTitle;
    }
}
