/*
 * An amount a transactor owes on a due date. What has been paid comes from its
 * InstallmentTransaction links, and Remain and Status are derived from that and from the due date.
 * Saving an installment owned by a Member asks the member to apply credit, unless CreditApplied
 * was called before that save. Deleting is refused while any live payment link remains. The static
 * helpers serve grids and summaries: they load the listed installments, their owners, payment
 * links and transactions in batches, and they work out counts and outstanding sums inside the
 * database through criteria evaluation.
 */
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using Framework.Attributes;
using Framework.Entities.Filters;
using Framework.Enums;
using Framework.Exceptions;
using Framework.XPO;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities.Transactors;
using MelsaTor.Core.Localization;
using MelsaTor.Core.Localization.Entities.Accounting;
using System.ComponentModel;
using System.Xml.Serialization;

namespace MelsaTor.Core.Entities.Accounting;

[Persistent("dbo.tblInstallment")]
[OptimisticLocking(false)]
[DeferredDeletion(false)]
[ClassSettings(false, "SvgImages/Business Objects/BO_Note.svg", nameof(DateDue))]
public class Installment : StampedDBItem
{
    /// <summary>
    /// Set by CreditApplied and cleared at the end of each OnSaving, so it skips credit application
    /// for one save only.
    /// </summary>
    private bool _creditApplied;

    [Key(true), MemberDesignTimeVisibility(false)]
    public int InstallmentId { get => RecordId; set => RecordId = value; }

    [LocalizedDescription(nameof(Amount), typeof(Core.Localization.Entities.Accounting.Installment)), PropertySettings("", visibleIndex: 1), BogusRule(nameof(Amount))]
    public decimal Amount { get => GetPropertyValue<decimal>(); set => SetPropertyValue(value); }

    [LocalizedDescription(nameof(DateDue), typeof(Core.Localization.Entities.Accounting.Installment)), PropertySettings("", null, true, true, false, false, false, 0, DevExpress.Data.ColumnSortOrder.Ascending, visibleIndex: 2), BogusRule("Date")]
    public DateTime DateDue { get => GetPropertyValue<DateTime>(); set => SetPropertyValue(value); }

    [NonPersistent]
    public string DateDueString => DateDue.ToString("dd/MM/yyyy");

    [LocalizedDescription(nameof(Core.Localization.Entities.Accounting.Installment.Notes), typeof(Core.Localization.Entities.Accounting.Installment)), Size(SizeAttribute.Unlimited)]
    public string Notes { get => GetPropertyValue<string>(); set => SetPropertyValue(value); }

    [Association("FK_tblInstallmentTransaction_tblInstallment"), Delayed(true)]
    public XPCollection<InstallmentTransaction> InstallmentTransactions => GetCollection<InstallmentTransaction>();

    /// <summary>
    /// Sums the links' AllocatedAmount in memory, loading the collection if needed. With no links
    /// the result is 0.
    /// </summary>
    [Delayed(true), NonPersistent, LocalizedDescription(nameof(Installment.Payments), typeof(Core.Localization.Entities.Accounting.Installment)), PropertySettings("", visibleIndex: 3)]
    public decimal Payments => InstallmentTransactions.Sum(it => it.AllocatedAmount);

    /// <summary>יתרה לתשלום: החיוב פחות מה ששולם.</summary>
    [Delayed(true), NonPersistent, LocalizedDescription(nameof(Remain), typeof(Core.Localization.Entities.Accounting.Installment)), PropertySettings("", visibleIndex: 4)]
    public decimal Remain => Amount - Payments;

    [NonPersistent, LocalizedDescription(nameof(Core.Localization.Entities.Accounting.Installment.Status), typeof(Core.Localization.Entities.Accounting.Installment))]
    public InstallmentStatus Status
    {
        get
        {
            var remain = Remain;
            // Checks run in this order: anything with nothing left (including overpaid) counts as
            // Paid, a past due date then wins over partial payment, and otherwise any payment
            // counts as PartlyPaid. For example, Amount 100 with 30 paid is PartlyPaid if due
            // tomorrow but Overdue if due yesterday.
            if (remain <= 0) { return InstallmentStatus.Paid; }
            if (DateDue.Date < DateTime.Today) { return InstallmentStatus.Overdue; }
            return remain < Amount ? InstallmentStatus.PartlyPaid : InstallmentStatus.Active;
        }
    }

    /// <summary>המועד האחרון שבו נרשם תשלום.</summary>
    [NonPersistent, LocalizedDescription(nameof(Core.Localization.Entities.Accounting.Installment.LastPaymentDate), typeof(Core.Localization.Entities.Accounting.Installment))]
    public DateTime? LastPaymentDate => InstallmentTransactions.Max(it => it.TransactionId?.TransactionDate);

    [Association("FK_tblInstallment_tblTransactor")]
    [XmlIgnore, PropertySettings("TransactorRowId", "TransactorName")]
    public TransactorBase TransactorId { get => GetPropertyValue<TransactorBase>(); set => SetPropertyValue(value); }

    /// <summary>
    /// Setting the key loads the transactor from this installment's session.
    /// </summary>
    [NonPersistent]
    public int? TransactorRowId { get => TransactorId?.TransactorId; set => TransactorId = Session.GetObjectByKey<TransactorBase>(value); }

    [NonPersistent, XmlIgnore, PropertySettings("", null, false, false)]
    public virtual string TransactorName => TransactorId?.Header;

    public override string Header => $"{DateDueString} {Amount}";

    /// <summary>
    /// Uses the singular caption of the runtime type, so subclasses show their own caption. If
    /// there is no caption the result is empty.
    /// </summary>
    [LocalizedDescription(nameof(BaseHeader), typeof(Core.Localization.Entities.Accounting.Installment))]
    public virtual string BaseHeader => Framework.Extensions.GetCaption(GetType(), CaptionType.Singular) ?? string.Empty;

    [NonPersistent, LocalizedDescription(nameof(Installment.Details), typeof(Core.Localization.Entities.Accounting.Installment))]
    public virtual string Details => null;

    /// <summary>
    /// The base installment has no income account. Subclasses such as EventCharge supply one.
    /// </summary>
    [NonPersistent, Browsable(false), MemberDesignTimeVisibility(false)]
    public virtual AccountingCategory IncomeAccount => null;

    public Installment() { }
    public Installment(Session session) : base(session) { }

    protected override void OnSaving()
    {
        base.OnSaving();
        // Credit is applied only for a Member transactor on an object that is not being deleted.
        // The flag is then cleared whether or not credit ran.
        if (!IsDeleted && !_creditApplied && TransactorId is Member member) { member.ApplyCredit(null); }
        _creditApplied = false;
    }

    protected override void OnDeleting()
    {
        // Any link not marked deleted blocks the delete. The exception carries this installment's
        // Header, and base.OnDeleting is not reached.
        if (InstallmentTransactions.Any(link => !link.IsDeleted))
        {
            throw new IgnoredException(string.Format(Core.Localization.Entities.Accounting.Installment.HasPayments, Header));
        }
        base.OnDeleting();
    }

    /// <summary>
    /// Call this before a save that should not trigger Member.ApplyCredit.
    /// </summary>
    internal void CreditApplied() { _creditApplied = true; }

    public static void LoadPayments(Session session, IList<Installment> installments)
    {
        // A null or empty list needs no work. Otherwise PreFetch loads the links of every listed
        // installment in one pass.
        if (installments is null || installments.Count == 0) { return; }
        session.PreFetch(session.GetClassInfo<Installment>(), installments, nameof(InstallmentTransactions));
    }

    public static bool IncludeBaseGridFilters => false;

    public static string[] GridPreFetch => [nameof(InstallmentTransactions)];

    public static List<XPCollection> GridPreLoad(Session session, Type type, CriteriaOperator criteria)
    {
        // The listed condition limits the grid's criteria to the requested installment type.
        var listed = Of(type, criteria);
        // Builds an Exists test over the named collection, so only owners with at least one listed
        // installment are loaded.
        CriteriaOperator Listed(string debts) => new AggregateOperand(debts, Aggregate.Exists, listed);

        var loaded = new List<XPCollection>();
        loaded.AddRange(XPOHelper.LoadEachClass(session, typeof(TransactorBase), Listed(nameof(TransactorBase.Installments))));
        loaded.AddRange(XPOHelper.LoadEachClass(session, typeof(VoucherPacket), Listed(nameof(VoucherPacket.Installments))));
        loaded.AddRange(XPOHelper.LoadEachClass(session, typeof(Voucher), Listed(nameof(Voucher.Installments))));
        // The owners are loaded first, then the installments together with their links and
        // transactions. All collections are returned together.
        loaded.AddRange(LoadWithPayments(session, type, criteria));
        return loaded;
    }

    public static List<XPCollection> LoadWithPayments(Session session, Type type, CriteriaOperator criteria)
    {
        var listed = Of(type, criteria);
        // With a filter present, this selects links whose installment, reached through the outer
        // (^) link, matches the listed condition. With no filter, joined stays null and nothing is
        // restricted.
        var joined = listed is null
            ? null
            : new JoinOperand(typeof(Installment).FullName, CriteriaOperator.And(
                new BinaryOperator(new OperandProperty(nameof(InstallmentTransaction.InstallmentId)), new OperandProperty($"^.{nameof(InstallmentTransaction.InstallmentId)}.{nameof(InstallmentTransaction.InstallmentId)}")),
                listed));
        var loaded = XPOHelper.LoadEachClass(session, type, criteria);
        // Loads, for each class, the transactions that have at least one link in that joined set.
        var paymentLinks = XPOHelper.LoadEachClass(session, typeof(Transaction), new AggregateOperand(nameof(InstallmentTransactions), Aggregate.Exists, joined));
        var links = new XPCollection(session, session.GetClassInfo<InstallmentTransaction>(), joined, []);
        links.Load();
        // Places the loaded links into each installment's InstallmentTransactions, so Payments and
        // Remain need no query per row.
        session.PreFetch(loaded.SelectMany(kind => kind.Cast<Installment>()), session.GetClassInfo<Installment>().GetMember(nameof(InstallmentTransactions)), links);
        return loaded.Concat(paymentLinks).Append(links).ToList();
    }

    /// <summary>
    /// For the base type the criteria pass through unchanged. For a subtype an IsInstanceOfType
    /// test is added, which also matches classes derived from it.
    /// </summary>
    private static CriteriaOperator Of(Type type, CriteriaOperator criteria) => type == typeof(Installment)
        ? criteria
        : CriteriaOperator.And(criteria, CriteriaOperator.Parse("IsInstanceOfType(This, ?)", type.FullName));

    /// <summary>
    /// Each link counts its own Amount, or the transaction's Amount if that is null. The sum is 0
    /// when there are no links. Example: Amount 100, one link of 40 and one null link on a 25
    /// transaction gives 100 - 65 = 35, which counts as unpaid.
    /// </summary>
    public static CriteriaOperator UnpaidCriteria() => CriteriaOperator.Parse("[Amount] - IsNull([InstallmentTransactions].Sum(IsNull([Amount], [TransactionId.Amount])), 0) > 0");

    public static List<GridViewFilterItem> GridFilters =>
    [
        new GridViewFilterItem(Framework.Localization.Generic.All, null, null),
        DueTodayFilter,
        OverdueFilter
    ];

    /// <summary>
    /// Today's date is read each time the property is evaluated.
    /// </summary>
    public static GridViewFilterItem DueTodayFilter => new(Localization.Generic.DueToday, string.Empty, CriteriaOperator.Parse("[DateDue] = ? AND Remain > 0", DateTime.Today));

    /// <summary>Overdue = DateDue &lt; DateTime.Today.</summary>
    public static GridViewFilterItem OverdueFilter => new(Localization.Generic.Overdue, string.Empty, CriteriaOperator.Parse("[DateDue] < ? AND Remain > 0", DateTime.Today));

    /// <summary>כמות תשלומים ויתרה בתשלום, ליום זה.</summary>
    public static (int Count, decimal Remain) SumDueToday(Session session) => SumUnpaid(session, "=");

    /// <summary>כמות תשלומים ויתרה בתשלום, שמועדם בעבר.</summary>
    public static (int Count, decimal Remain) SumOverdue(Session session) => SumUnpaid(session, "<");

    /// <summary>כמות תשלומים ויתרה בתשלום, של משלם בודד.</summary>
    public static (int Count, decimal Remain) SumUnpaidOf(Session session, int transactorId, bool dueByToday) => SumUnpaid(session, dueByToday ? "<=" : ">", transactorId);

    private static (int Count, decimal Remain) SumUnpaid(Session session, string dateOperator, int? transactorId = null)
    {
        // The prefix lets one condition serve both Installment (empty prefix) and
        // InstallmentTransaction (through "InstallmentId."). GetDate compares due dates by day.
        // With transactorId 7 and "<=", the text reads "GetDate([DateDue]) <= ? AND
        // [TransactorId.TransactorId] = ? AND [Amount] - IsNull(...) > 0", and its parameters are
        // today and then 7.
        string Filter(string prefix) => $"GetDate([{prefix}{nameof(DateDue)}]) {dateOperator} ? AND {(transactorId is null ? string.Empty : $"[{prefix}{nameof(TransactorId)}.{nameof(TransactorId)}] = ? AND ")}[{prefix}Amount] - {$"IsNull([{prefix}{nameof(InstallmentTransactions)}].Sum({"IsNull([Amount], [TransactionId.Amount])"}), 0) > 0"}";
        var criteria = transactorId is null
            ? CriteriaOperator.Parse(Filter(string.Empty), DateTime.Today)
            : CriteriaOperator.Parse(Filter(string.Empty), DateTime.Today, transactorId.Value);
        var count = Convert.ToInt32(session.Evaluate<Installment>(CriteriaOperator.Parse("Count()"), criteria) ?? 0);
        // With nothing unpaid, the two sum queries are skipped.
        if (count == 0) { return (0, 0); }

        var amount = Convert.ToDecimal(session.Evaluate<Installment>(CriteriaOperator.Parse("Sum([Amount])"), criteria) ?? 0m);
        var paidCriteria = transactorId is null
            ? CriteriaOperator.Parse(Filter("InstallmentId."), DateTime.Today)
            : CriteriaOperator.Parse(Filter("InstallmentId."), DateTime.Today, transactorId.Value);
        var paid = Convert.ToDecimal(session.Evaluate<InstallmentTransaction>(CriteriaOperator.Parse("Sum(IsNull([Amount], [TransactionId.Amount]))"), paidCriteria) ?? 0m);
        // The sum of the unpaid installments' amounts minus the payments linked to those same
        // installments. For example, 100 and 50 with 30 paid across them gives (2, 120).
        return (count, amount - paid);
    }
}
