/*
 * A budget line: one amount in a Budget, charged to an accounting category, on the income or
 * expense side. New objects start on the Expense side. Afterwards, choosing a category moves the
 * side to match the category's account kind through SideOf. Categories that are neither income nor
 * expense leave the side as it is. The non-persistent row-id and name members show the two
 * references as keys and display text, and a key that is set is looked up in the line's own
 * session.
 */
using DevExpress.Xpo;
using Framework.Attributes;
using Framework.XPO;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Localization.Entities.Accounting;
using System.Xml.Serialization;

namespace MelsaTor.Core.Entities.Accounting;

[Persistent("dbo.tblBudgetLine")]
[OptimisticLocking(false)]
[DeferredDeletion(false)]
[ClassSettings(false, "SvgImages/Icon Builder/Business_Calculator.svg", nameof(Header))]
[HelpPage("budget", "lines")]
public class BudgetLine : StampedDBItem
{
    /// <summary>
    /// The key is stored in the base RecordId, so BudgetLineId and RecordId always hold the same
    /// value.
    /// </summary>
    [Key(true), MemberDesignTimeVisibility(false)]
    public int BudgetLineId { get => RecordId; set => RecordId = value; }

    [XmlIgnore]
    [Lookup(DisplayProperty = nameof(BaseDBItem.Header))]
    [Association("FK_tblBudgetLine_tblBudget"), LocalizedDescription(nameof(BudgetId), typeof(Core.Localization.Entities.Accounting.BudgetLine)), PropertySettings("BudgetRowId", "BudgetName", false, true, false, false, true, visibleIndex: 0)]
    public Budget BudgetId { get => GetPropertyValue<Budget>(); set => SetPropertyValue(value); }

    [XmlIgnore, Lookup(DisplayProperty = nameof(BaseDBItem.Header))]
    [LocalizedDescription(nameof(AccountingCategoryId), typeof(Core.Localization.Entities.Accounting.BudgetLine)), PropertySettings("AccountingCategoryRowId", "AccountingCategoryName", true, true, false, false, false, 0, DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 1, false, false, false, true)]
    public AccountingCategory AccountingCategoryId { get => GetPropertyValue<AccountingCategory>(); set => SetPropertyValue(value); }

    [LocalizedDescription(nameof(Side), typeof(Core.Localization.Entities.Accounting.BudgetLine)), PropertySettings("", visibleIndex: 2)]
    public BudgetSide Side { get => GetPropertyValue<BudgetSide>(); set => SetPropertyValue(value); }

    [LocalizedDescription(nameof(Amount), typeof(Core.Localization.Entities.Accounting.BudgetLine)), PropertySettings("", visibleIndex: 3)]
    public decimal Amount { get => GetPropertyValue<decimal>(); set => SetPropertyValue(value); }

    [LocalizedDescription(nameof(BudgetLine.Notes), typeof(Core.Localization.Entities.Accounting.BudgetLine)), PropertySettings("", visibleIndex: 4), Size(500)]
    public string Notes { get => GetPropertyValue<string>(); set => SetPropertyValue(value); }

    /// <summary>
    /// Gives the category header followed by the amount with thousands separators and two decimals,
    /// so an Amount of 12345.5 appears as "&lt;category&gt; 12,345.50". With no category the text
    /// starts with a space.
    /// </summary>
    public override string Header => $"{AccountingCategoryId?.Header} {Amount:#,##0.00}";

    public BudgetLine() { SetDefaults(); }
    public BudgetLine(Session session) : base(session) { SetDefaults(); }

    private void SetDefaults()
    {
        // Objects being loaded from the database keep their stored side instead of being reset to
        // Expense.
        if (IsLoading) { return; }
        Side = BudgetSide.Expense;
    }

    protected override void OnChanged(string propertyName, object oldValue, object newValue)
    {
        base.OnChanged(propertyName, oldValue, newValue);
        // Loading is ignored so stored values are not overwritten, and a value set to what it
        // already was is ignored too. This means assigning the same category again keeps a side
        // the user changed by hand.
        if (IsLoading || Equals(oldValue, newValue)) { return; }
        // The side changes only for a non-null category whose kind maps to a side. Setting Side
        // raises OnChanged again, but for Side, which this condition does not match, so it does
        // not recurse.
        if (propertyName == nameof(AccountingCategoryId) && newValue is AccountingCategory account && SideOf(account) is { } side) { Side = side; }
    }

    /// <summary>צד שורת התקציב לפי סוג החשבון. NULL אם החשבון אינו הכנסה ואינו הוצאה.</summary>
    public static BudgetSide? SideOf(AccountingCategory account) => account?.AccountKind switch
    {
        AccountKind.Income => BudgetSide.Income,
        AccountKind.Expense => BudgetSide.Expense,
        _ => null
    };

    /// <summary>
    /// Setting the key loads the Budget with that key from this line's session and assigns it to
    /// BudgetId.
    /// </summary>
    [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
    public int? BudgetRowId { get => BudgetId?.BudgetId; set => BudgetId = Session.GetObjectByKey<Budget>(value); }

    [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
    public string BudgetName => BudgetId?.Header;

    /// <summary>
    /// Assigning through AccountingCategoryId raises OnChanged, so setting this key also updates
    /// Side.
    /// </summary>
    [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
    public int? AccountingCategoryRowId { get => AccountingCategoryId?.AccountingCategoryId; set => AccountingCategoryId = Session.GetObjectByKey<AccountingCategory>(value); }

    [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
    public string AccountingCategoryName => AccountingCategoryId?.Header;
}
