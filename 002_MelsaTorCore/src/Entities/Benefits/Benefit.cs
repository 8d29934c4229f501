using System.Xml.Serialization;

using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;

using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities.Accounting;
using MelsaTor.Core.Entities.Assemblies;
using MelsaTor.Core.Entities.Transactors;
using MelsaTor.Core.Localization.Entities.Benefits;
using MelsaTor.Core.Objects.Exceptions;

using Framework;
using Framework.Attributes;
using Framework.Entities.Filters;
using Framework.XPO;

using LocalizationBenefit = MelsaTor.Core.Localization.Entities.Benefits.Benefit;

namespace MelsaTor.Core.Entities.Benefits;

/// <summary>
/// An individual benefit request of one of the kinds defined in <see cref="Benefits.BenefitKind"/>,
/// made for a member and, where the kind asks for it, one of the member's children.
///
/// <para><b>Lifecycle</b> – a benefit is born <see cref="MelsaTor.Core.Common.Enums.BenefitStatus.Pending"/>,
/// becomes <see cref="MelsaTor.Core.Common.Enums.BenefitStatus.Approved"/> (or
/// <see cref="MelsaTor.Core.Common.Enums.BenefitStatus.Rejected"/>) once a decision is taken, and
/// ends either paid by a <see cref="Transaction"/> stored in <see cref="TransactionId"/> or, for an
/// in-kind gift, handed over on the date stored in <see cref="HandedOver"/>.
/// A benefit that has been paid or handed over can no longer be rejected.</para>
///
/// <para>A benefit may be <see cref="FromPortal"/>, when the member asked for it through the portal.</para>
///
/// <para>Every <c>Benefit</c> gets a <seealso cref="Day"/> (the event date, falling back on the
/// application date).</para>
/// </summary>
[Persistent("dbo.tblBenefit")]
[OptimisticLocking(false)]
[DeferredDeletion(false)]
[ClassSettings(false, "SvgImages/Icon Builder/Shopping_Gift.svg", nameof(BenefitId))]
[LicensedModule("benefits")]
public class Benefit : StampedDBItem
{
    private decimal? _suggested;
    private bool _decisionTyped;

    [Key(true)]
    [MemberDesignTimeVisibility(false)]
    public int BenefitId
    {
        get => RecordId;
        set => RecordId = value;
    }

    [XmlIgnore]
    [Lookup(DisplayProperty = nameof(Header))]
    [Association(@"FK_tblBenefit_tblBenefitKind")]
    [LocalizedDescription(nameof(BenefitKindId), typeof(LocalizationBenefit))]
    [PropertySettings(nameof(BenefitKindRowId), nameof(BenefitKindName), true, true, false, false, false, 0, ColumnSortOrder.None, 0, 0, false, false, 1, false, false, false, false)]
    public BenefitKind BenefitKindId
    {
        get => GetPropertyValue<BenefitKind>();
        set => SetPropertyValue(value);
    }

    [XmlIgnore]
    [Lookup(DisplayProperty = nameof(Header))]
    [LocalizedDescription(nameof(TransactorId), typeof(LocalizationBenefit))]
    [PropertySettings(nameof(TransactorRowId), nameof(TransactorName), true, true, false, false, false, 0, ColumnSortOrder.None, 0, 0, false, false, 2, false, false, false, false)]
    public Member TransactorId
    {
        get => GetPropertyValue<Member>();
        set => SetPropertyValue(value);
    }

    [XmlIgnore]
    [Lookup(DisplayProperty = nameof(Header))]
    [LocalizedDescription(nameof(ChildId), typeof(LocalizationBenefit))]
    [PropertySettings(nameof(ChildRowId), nameof(ChildName), true, true, false, false, false, 0, ColumnSortOrder.None, 0, 0, false, false, 3, false, false, false, false)]
    public Child ChildId
    {
        get => GetPropertyValue<Child>();
        set => SetPropertyValue(value);
    }

    [LocalizedDescription(nameof(ApplicationDate), typeof(LocalizationBenefit))]
    [PropertySettings("", null, true, true, false, false, false, 0, ColumnSortOrder.Descending, 0, 0, false, false, 4, false, false, false, false)]
    public DateTime ApplicationDate
    {
        get => GetPropertyValue<DateTime>();
        set => SetPropertyValue(value);
    }

    [LocalizedDescription(nameof(EventDate), typeof(LocalizationBenefit))]
    [PropertySettings("", null, false, true, false, false, false, 0, ColumnSortOrder.None, 0, 0, false, false, 5, false, false, false, false)]
    public DateTime? EventDate
    {
        get => GetPropertyValue<DateTime?>();
        set => SetPropertyValue(value);
    }

    [LocalizedDescription(nameof(Amount), typeof(LocalizationBenefit))]
    [PropertySettings("", null, true, true, false, false, false, 0, ColumnSortOrder.None, 0, 0, false, false, 6, false, false, false, false)]
    public decimal Amount
    {
        get => GetPropertyValue<decimal>();
        set => SetPropertyValue(value);
    }

    [LocalizedDescription(nameof(Status), typeof(LocalizationBenefit))]
    [PropertySettings("", null, true, true, false, false, false, 0, ColumnSortOrder.None, 0, 0, false, false, 7, false, false, false, false)]
    public BenefitStatus Status
    {
        get => GetPropertyValue<BenefitStatus>();
        set => SetPropertyValue(value);
    }

    [LocalizedDescription(nameof(DecisionDate), typeof(LocalizationBenefit))]
    [PropertySettings("", null, true, true, false, false, false, 0, ColumnSortOrder.None, 0, 0, false, false, 8, false, false, false, false)]
    public DateTime? DecisionDate
    {
        get => GetPropertyValue<DateTime?>();
        set => SetPropertyValue(value);
    }

    [LocalizedDescription(nameof(Decision), typeof(LocalizationBenefit))]
    [PropertySettings("", null, false, true, false, false, false, 0, ColumnSortOrder.None, 0, 0, false, false, 9, false, false, false, false)]
    [Size(500)]
    public string Decision
    {
        get => GetPropertyValue<string>();
        set => SetPropertyValue(value);
    }

    [XmlIgnore]
    [Lookup(DisplayProperty = nameof(BoardMeetingItem.DecisionText))]
    [LocalizedDescription(nameof(BoardDecisionId), typeof(LocalizationBenefit))]
    [PropertySettings(nameof(BoardDecisionRowId), nameof(BoardDecisionName), false, true, false, false, true, 0, ColumnSortOrder.None, 0, 0, false, false, 9, false, false, false, false)]
    public BoardMeetingItem BoardDecisionId
    {
        get => GetPropertyValue<BoardMeetingItem>();
        set => SetPropertyValue(value);
    }

    [XmlIgnore]
    [MemberDesignTimeVisibility(false)]
    [PropertySettings("", null, false, false, false, false, false, 0, ColumnSortOrder.None, 0, 0, false, false, 999, false, false, false, false)]
    public Transaction TransactionId
    {
        get => GetPropertyValue<Transaction>();
        set => SetPropertyValue(value);
    }

    [NonPersistent]
    [LocalizedDescription(nameof(PaidDate), typeof(LocalizationBenefit))]
    [PropertySettings("", null, true, false, false, false, false, 0, ColumnSortOrder.None, 0, 0, false, false, 10, false, false, false, false)]
    public DateTime? PaidDate => TransactionId?.TransactionDate;

    [LocalizedDescription(nameof(HandedOver), typeof(LocalizationBenefit))]
    [PropertySettings("", null, true, true, false, false, false, 0, ColumnSortOrder.None, 0, 0, false, false, 11, false, false, false, false)]
    public DateTime? HandedOver
    {
        get => GetPropertyValue<DateTime?>();
        set => SetPropertyValue(value);
    }

    [LocalizedDescription(nameof(FromPortal), typeof(LocalizationBenefit))]
    [PropertySettings("", null, true, false, false, false, true, 0, ColumnSortOrder.None, 0, 0, false, false, 12, false, false, false, false)]
    public bool FromPortal
    {
        get => GetPropertyValue<bool>();
        set => SetPropertyValue(value);
    }

    [LocalizedDescription(nameof(MemberNotes), typeof(LocalizationBenefit))]
    [PropertySettings("", null, false, false, false, false, true, 0, ColumnSortOrder.None, 0, 0, false, false, 21, false, false, false, false)]
    [Size(1000)]
    public string MemberNotes
    {
        get => GetPropertyValue<string>();
        set => SetPropertyValue(value);
    }

    [NonPersistent]
    [LocalizedDescription(nameof(ChildAge), typeof(LocalizationBenefit))]
    [PropertySettings("", null, false, false, false, false, false, 0, ColumnSortOrder.None, 0, 0, false, false, 3, false, false, false, false)]
    public int? ChildAge => BenefitKind.AgeIn(ChildId?.DateOfBirth, Day.Year);

    [LocalizedDescription(nameof(Notes), typeof(LocalizationBenefit))]
    [PropertySettings("", null, false, true, false, false, false, 0, ColumnSortOrder.None, 0, 0, false, false, 20, false, false, false, false)]
    [Size(SizeAttribute.Unlimited)]
    public string Notes
    {
        get => GetPropertyValue<string>();
        set => SetPropertyValue(value);
    }

    #region State

    /// <summary>Whether a <see cref="Transaction"/> has paid it.</summary>
    public bool IsPaid => TransactionId != null;

    /// <summary>Whether the association has concluded it – a paid transaction or a handed over in-kind gift.</summary>
    public bool IsGiven => IsPaid || HandedOver != null;

    /// <summary>
    /// What the association turns over to the beneficiary: the <see cref="Amount"/> in currency, or
    /// the <see cref="BenefitKind"/>+band's gift for an in-kind benefit.
    /// </summary>
    public string Gives =>
        BenefitKindId is { InKind: true } k && k.BandFor(ChildAge)?.Gift is { Length: > 0 } gift
            ? gift
            : $"{Amount:N2} €";

    /// <summary>
    /// The day this benefit belongs to: its <see cref="EventDate"/>, or the
    /// <see cref="ApplicationDate"/>, when the event has none.
    /// </summary>
    public DateTime Day => (EventDate ?? ApplicationDate).Date;

    /// <summary>
    /// The title given to the <see cref="Transaction"/> that pays it out: the benefit kind, plus
    /// the child it's for.
    /// </summary>
    public string PaymentNotes =>
        ChildId != null
            ? $"{BenefitKindId?.Name} - {ChildId.Header}"
            : BenefitKindId?.Name ?? string.Empty;

    /// <summary>
    /// Null-tolerant so a new benefit with no kind or member still has a header, for example " - ".
    /// </summary>
    public override string Header => $"{BenefitKindId?.Name} - {TransactorId?.Header}";

    #endregion

    public Benefit() => SetDefaults();
    public Benefit(Session session) : base(session) => SetDefaults();

    private void SetDefaults()
    {
        if (IsLoading) return;
        // Only new objects get today as ApplicationDate. Objects being loaded keep their stored
        // value.
        ApplicationDate = DateTime.Today;
    }

    protected override void OnChanged(string propertyName, object oldValue, object newValue)
    {
        base.OnChanged(propertyName, oldValue, newValue);

        // Skips loading from the database and writes that change nothing, so fetched objects don't
        // reset children, amounts or decision dates.
        if (IsLoading || Equals(oldValue, newValue)) return;

        switch (propertyName)
        {
            case nameof(BenefitKindId):
                if (newValue is BenefitKind kind)
                {
                    // A kind that is not per-child cannot keep a child, so it is dropped before
                    // the amount is suggested. The suggestion then uses the flat amount.
                    if (!kind.ForChild)
                        ChildId = null;

                    SuggestAmount();
                }
                break;

            case nameof(TransactorId):
                // A child must belong to the chosen member. Switching members drops a child whose
                // ParentId is not the new member.
                if (ChildId != null && ChildId.ParentId != newValue)
                    ChildId = null;
                break;

            case nameof(ChildId):
            case nameof(EventDate):
            case nameof(ApplicationDate):
                // Each of these feeds the suggestion: ChildId gives the birth date, and EventDate
                // or ApplicationDate give the year through Day.
                SuggestAmount();
                break;

            case nameof(Status):
                // Pending means no decision, so it has no date. Any other status keeps an existing
                // decision date, or takes today's date if there is none.
                DecisionDate = Status switch
                {
                    BenefitStatus.Pending => null,
                    _ => DecisionDate ?? DateTime.Today,
                };

                // Only an approved benefit may point at a board item. Approving marks the decision
                // as changed, so OnSaving looks the link up again from the Decision text.
                if (Status != BenefitStatus.Approved)
                    BoardDecisionId = null;
                else
                    _decisionTyped = true;
                break;

            case nameof(Decision):
                _decisionTyped = true;
                break;
        }
    }

    /// <summary>
    /// Links <see cref="BoardDecisionId"/> to the board-meeting item the <see cref="Decision"/>
    /// text belongs to – but only once <see cref="Status"/> or <see cref="Decision"/> has changed
    /// since the last save; a benefit that is not approved loses the link.
    /// </summary>
    protected override void OnSaving()
    {
        base.OnSaving();

        // Runs only when Status or Decision changed since the last save, so a board link chosen by
        // hand through the two-argument Approve, or left alone, is not overwritten by a text
        // lookup on every save. Deleted benefits are skipped so that saving a deletion does not
        // touch the link.
        if (IsDeleted || !_decisionTyped) return;

        // Cleared before the lookup so the next save does not look the item up again unless Status
        // or Decision changes once more.
        _decisionTyped = false;
        BoardDecisionId = Status == BenefitStatus.Approved
            ? BoardMeetingItem.Find(Session, Decision)
            : null;
    }

    /// <summary>
    /// Keeps <see cref="Amount"/> pre-filled with the requested kind's usual amount (its band's
    /// one, for one with age bands) – but never once anyone has typed an amount other than the
    /// last suggestion, and never for a benefit already given.
    /// </summary>
    private void SuggestAmount()
    {
        // A paid or handed-over benefit keeps its amount even when the kind, child or dates change
        // afterwards.
        if (BenefitKindId is not { } kind || IsGiven) return;
        // The user's own amount wins: a non-zero Amount that differs from the last suggestion
        // means it was typed, so it is left alone. An Amount of zero counts as empty and is always
        // refilled. _suggested starts null, so a benefit loaded with a stored amount is not
        // overwritten.
        if (Amount != default && Amount != _suggested) return;

        // Only kinds that are both per-child and banded look at the child's birth date and the
        // year of Day. Other kinds take the flat kind amount. With no child chosen, the birth date
        // passed on is null.
        decimal? suggested = kind.ForChild && kind.HasBands
            ? kind.AmountFor(ChildId?.DateOfBirth, Day.Year)
            : kind.Amount;

        // A null suggestion, such as a banded kind with no band for the child, leaves Amount and
        // _suggested as they were.
        if (suggested is not { } amount) return;

        // _suggested is set before Amount so that this object's own write is recognised as a
        // suggestion the next time the check above runs.
        _suggested = amount;
        Amount = amount;
    }

    #region Lifecycle

    /// <summary>
    /// Approves the benefit – unless it already is approved, in which case status and decision date
    /// stay as they are. Optionally saves the <paramref name="decision"/> text.
    /// </summary>
    public void Approve(string decision = null)
    {
        if (Status != BenefitStatus.Approved)
        {
            Status = BenefitStatus.Approved;
            // Setting Status already triggers OnChanged, which fills DecisionDate only if it is
            // empty. Writing it here afterwards forces it to today on a new approval.
            DecisionDate = DateTime.Today;
        }

        // Blank or whitespace-only text leaves any earlier Decision in place rather than wiping
        // it.
        if (!string.IsNullOrWhiteSpace(decision))
            Decision = decision.Trim();
    }

    /// <summary>
    /// Approves the benefit, recording the <paramref name="decision"/> text and pointing
    /// <see cref="BoardDecisionId"/> at the given <paramref name="board"/> item, so that the link is
    /// not re-derived from the text on saving (see <see cref="OnSaving"/>).
    /// </summary>
    public void Approve(string decision, BoardMeetingItem board)
    {
        // This call marks the decision as typed through OnChanged. The flag is cleared afterwards
        // so the given board item survives the next save.
        Approve(decision);
        BoardDecisionId = board;
        _decisionTyped = false;
    }

    /// <summary>
    /// Rejects the benefit for the given <paramref name="reason"/>, saved in <see cref="Decision"/>.
    /// Throws a <see cref="BenefitException"/> when the benefit has already been paid or handed over.
    /// </summary>
    public void Reject(string reason)
    {
        // Paid is checked first. A benefit that is both paid and handed over reports the payment
        // date.
        if (IsPaid)
            throw new BenefitException(string.Format(LocalizationBenefit.PaidCannotReject, PaidDate));

        if (HandedOver is { } handedOver)
            throw new BenefitException(string.Format(LocalizationBenefit.HandedOverCannotReject, handedOver));

        // Setting Status to Rejected also makes OnChanged clear BoardDecisionId. DecisionDate is
        // then set to today even if an earlier decision had a date.
        Status          = BenefitStatus.Rejected;
        DecisionDate    = DateTime.Today;

        if (!string.IsNullOrWhiteSpace(reason))
            Decision = reason.Trim();
    }

    #endregion

    #region Filters

    /// <summary>Benefits still waiting for a decision.</summary>
    public static CriteriaOperator PendingCriteria =>
        CriteriaOperator.Parse("[Status] = ?", BenefitStatus.Pending);

    /// <summary>Approved but not yet paid – money benefits without a <see cref="Transaction"/>.</summary>
    public static CriteriaOperator ToPayCriteria =>
        CriteriaOperator.Parse("[Status] = ? And [TransactionId] Is Null And [BenefitKindId.InKind] = False", BenefitStatus.Approved);

    /// <summary>Approved, but not yet handed over – in-kind gifts.</summary>
    public static CriteriaOperator ToHandOverCriteria =>
        CriteriaOperator.Parse("[Status] = ? And [HandedOver] Is Null And [BenefitKindId.InKind] = True", BenefitStatus.Approved);

    /// <summary>Benefits pending a decision.</summary>
    public static GridViewFilterItem PendingFilter => new(LocalizationBenefit.Pending, string.Empty, PendingCriteria);

    /// <summary>Approved money benefits not yet paid.</summary>
    public static GridViewFilterItem ToPayFilter => new(LocalizationBenefit.ToPay, string.Empty, ToPayCriteria);

    /// <summary>In-kind gifts approved but not yet handed over to their beneficiaries.</summary>
    public static GridViewFilterItem ToHandOverFilter => new(LocalizationBenefit.ToHandOver, string.Empty, ToHandOverCriteria);

    /// <summary>Still open – pending a decision, owed on their <see cref="Transaction"/>, or awaiting handover.</summary>
    public static GridViewFilterItem OpenFilter => new(LocalizationBenefit.Open, string.Empty, CriteriaOperator.Or(PendingCriteria, ToPayCriteria, ToHandOverCriteria));

    /// <summary>
    /// Compares the calendar year of ApplicationDate, not EventDate, with the local current year.
    /// </summary>
    public static GridViewFilterItem ThisYearFilter => new(LocalizationBenefit.ThisYear, string.Empty, CriteriaOperator.Parse("GetYear([ApplicationDate]) = GetYear(LocalDateTimeToday())"));

    public static List<GridViewFilterItem> GridFilters => new()
    {
        OpenFilter,
        PendingFilter,
        ToPayFilter,
        ToHandOverFilter,
        ThisYearFilter,
    };

    #endregion

    #region Queries

    /// <summary>
    /// Matches on the member's key through the reference, with the newest applications first.
    /// </summary>
    public static XPCollection<Benefit> OfMember(Session session, int memberId) => new(session, CriteriaOperator.Parse("[TransactorId.TransactorId] = ?", memberId), new SortProperty(nameof(ApplicationDate), SortingDirection.Descending));

    /// <summary>The approved money benefits the association has yet to pay, oldest decision first.</summary>
    public static List<Benefit> ToPay(Session session) => [.. new XPCollection<Benefit>(session, ToPayCriteria, new SortProperty(nameof(DecisionDate), SortingDirection.Ascending))];

    /// <summary>The in-kind gifts approved but not yet handed over, oldest decision first.</summary>
    public static List<Benefit> ToHandOver(Session session) => [.. new XPCollection<Benefit>(session, ToHandOverCriteria, new SortProperty(nameof(DecisionDate), SortingDirection.Ascending))];

    #endregion

    #region Grids/lookup props

    [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
    public int? BenefitKindRowId 
    { 
        get => BenefitKindId?.BenefitKindId; 
        // A null or unknown key makes GetObjectByKey give no object, so the kind is cleared. The
        // change still goes through OnChanged. The other RowId setters behave the same way.
        set => BenefitKindId = (BenefitKind)Session.GetObjectByKey(typeof(BenefitKind), value); 
    }
    [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
    public string BenefitKindName => BenefitKindId?.Header;

    [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
    public int? TransactorRowId 
    { 
        get => TransactorId?.TransactorId; 
        set => TransactorId = (Member)Session.GetObjectByKey(typeof(Member), value);
    }
    [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
    public string TransactorName => TransactorId?.Header;

    [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
    public int? ChildRowId 
    { 
        // The child's key is read from TransactorId, since a Child's own key is named that way.
        get => ChildId?.TransactorId; 
        set => ChildId = (Child)Session.GetObjectByKey(typeof(Child), value); 
    }
    [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
    public string ChildName => ChildId?.Header;

    [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
    public int? BoardDecisionRowId 
    { 
        get => BoardDecisionId?.BoardMeetingItemId; 
        set => BoardDecisionId = (BoardMeetingItem)Session.GetObjectByKey(typeof(BoardMeetingItem), value); 
    }
    [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
    public string BoardDecisionName => BoardDecisionId?.DecisionText;

    #endregion
}
