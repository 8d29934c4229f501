/*
 * Stores one agenda item of a Board meeting as an XPO persistent object, with its decision number
 * and year, its result and its vote tallies. OnSaving normalizes the item before it is written. It
 * gives a new item the next index from its meeting and clamps negative tallies to zero. It also
 * drops non-positive numbers and any year left without a number, then calls the meeting's
 * NumberDecisions when a decision still lacks a number or a number lacks a year. Static helpers
 * find a decision from text such as "21/2026", list recent approvals and build grid filters, while
 * the unbound members at the end feed the meeting lookup.
 */
using System.Xml.Serialization;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using Framework;
using Framework.Attributes;
using Framework.Entities.Filters;
using Framework.XPO;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Localization.Entities.Assemblies;
using System.Text.RegularExpressions;

namespace MelsaTor.Core.Entities.Assemblies;

// A line of a decision list: one agenda item of one Board meeting, carrying the
// decision it took and the vote on it.
[Persistent("dbo.tblBoardMeetingItem")]
[OptimisticLocking(false)]
[DeferredDeletion(false)]
[ClassSettings(false, SvgImage, nameof(Title))]
[LicensedModule("secretariat")]
[HelpPage("board-meeting", "decisions")]
public class BoardMeetingItem: StampedDBItem
{
    /// <summary>
    /// Also passed to the ClassSettings attribute on the class, so it has to stay a compile-time
    /// constant.
    /// </summary>
    public const string SvgImage = "SvgImages/Business Objects/BO_Note.svg";
        
    
    /// <summary>
    /// Maps the table key onto the base class's RecordId, so both names read and write the same
    /// value.
    /// </summary>
    [Key(true), MemberDesignTimeVisibility(false)]
    public int BoardMeetingItemId { get => RecordId; set => RecordId = value; }
    /// <summary>
    /// Despite its name this holds the BoardMeeting object itself; the PropertySettings name
    /// BoardMeetingRowId and BoardMeetingName, the unbound pair at the end of the class, for its
    /// lookup.
    /// </summary>
    [XmlIgnore, Lookup(DisplayProperty = nameof(Header)), Association("FK_tblBoardMeetingItem_tblBoardMeeting")]
    [LocalizedDescription(nameof(BoardMeetingId), typeof(Localization.Entities.Assemblies.BoardMeetingItem))]
    [PropertySettings(nameof(BoardMeetingRowId), nameof(BoardMeetingName), true, true, false, false, true, GridViewGroupIndex = 0, SortIndex = 3)]
    public BoardMeeting BoardMeetingId { get => GetPropertyValue<BoardMeeting>(); set => SetPropertyValue(value); }
    /// <summary>
    /// An Index of 0 means the item has not been placed yet; OnSaving then takes the meeting's
    /// NextItemIndex.
    /// </summary>
    [LocalizedDescription(nameof(Index), typeof(Localization.Entities.Assemblies.BoardMeetingItem))]
    [PropertySettings(UseNullText = false, EditableInNewRecord = true, SortIndex = 4)]
    public int Index { get => GetPropertyValue<int>(); set => SetPropertyValue(value); }
    [LocalizedDescription(nameof(Title), typeof(Localization.Entities.Assemblies.BoardMeetingItem))]
    [Size(500), PropertySettings(UseNullText = false, EditableInNewRecord = true, SortIndex = 5)]
    public string Title { get => GetPropertyValue<string>(); set => SetPropertyValue(value); }
    [LocalizedDescription(nameof(Decision), typeof(Localization.Entities.Assemblies.BoardMeetingItem))]
    [Size(SizeAttribute.Unlimited), PropertySettings(SortIndex = 6)]
    public string Decision { get => GetPropertyValue<string>(); set => SetPropertyValue(value); }
    [LocalizedDescription(nameof(VotesFor), typeof(Localization.Entities.Assemblies.BoardMeetingItem))]
    [PropertySettings(SortIndex = 8)]
    public int? VotesFor { get => GetPropertyValue<int?>(); set => SetPropertyValue(value); }
    [LocalizedDescription(nameof(VotesAgainst), typeof(Localization.Entities.Assemblies.BoardMeetingItem))]
    [PropertySettings(SortIndex = 9)]
    public int? VotesAgainst { get => GetPropertyValue<int?>(); set => SetPropertyValue(value); }
    [LocalizedDescription(nameof(VotesBlank), typeof(Localization.Entities.Assemblies.BoardMeetingItem))]
    [PropertySettings(SortIndex = 10)]
    public int? VotesBlank { get => GetPropertyValue<int?>(); set => SetPropertyValue(value); }
    [LocalizedDescription(nameof(Minority), typeof(Localization.Entities.Assemblies.BoardMeetingItem))]
    [Size(500), PropertySettings(SortIndex = 11)]
    public string Minority { get => GetPropertyValue<string>(); set => SetPropertyValue(value); }
    [LocalizedDescription(nameof(Result), typeof(Localization.Entities.Assemblies.BoardMeetingItem))]
    [PropertySettings(SortIndex = 7)]
    public AssemblyItemResult Result { get => GetPropertyValue<AssemblyItemResult>(); set => SetPropertyValue(value); }
    /// <summary>
    /// DecisionNumber and DecisionYear identify a decision as a pair: Find queries both, and
    /// OnSaving clears the year whenever the number is missing.
    /// </summary>
    [LocalizedDescription(nameof(DecisionNumber), typeof(Localization.Entities.Assemblies.BoardMeetingItem))]
    [PropertySettings(EditableInNewRecord = true, SortIndex = 1, SortOrder = ColumnSortOrder.Descending)]
    public int? DecisionNumber { get => GetPropertyValue<int?>(); set => SetPropertyValue(value); }
    [LocalizedDescription(nameof(DecisionYear), typeof(Localization.Entities.Assemblies.BoardMeetingItem))]
    [PropertySettings(EditableInNewRecord = true, SortIndex = 0, SortOrder = ColumnSortOrder.Descending)]
    public int? DecisionYear { get => GetPropertyValue<int?>(); set => SetPropertyValue(value); }
    /// <summary>
    /// EvaluateAlias evaluates the alias expression, so this follows the linked meeting's Date and
    /// cannot be edited here.
    /// </summary>
    [PersistentAlias("[BoardMeetingId.Date]"), LocalizedDescription(nameof(MeetingDate), typeof(Localization.Entities.Assemblies.BoardMeetingItem))]
    [PropertySettings(UseNullText = false, AllowEdit = false, SortIndex = 2)]
    public DateTime? MeetingDate => EvaluateAlias() as DateTime?;

    // The decision's number as it reads on paper: number/year, the year falling back
    // to the year of the meeting.
    [LocalizedDescription(nameof(DecisionText), typeof(Localization.Entities.Assemblies.BoardMeetingItem))]
    public string DecisionText => DecisionNumber is { } number
                                      ? $@"{number}/{DecisionYear ?? BoardMeetingId?.Date.Year}"
                                      : null;
    
    // A decision, as opposed to an agenda item that only a meeting spoke on.
    public bool IsDecision => Result is AssemblyItemResult.Approved or AssemblyItemResult.Rejected;
    // A vote was taken.
    public bool HasVotes => VotesFor.HasValue || VotesAgainst.HasValue || VotesBlank.HasValue;
    /// <summary>
    /// Missing tallies count as zero, e.g. For 5, Against null and Blank 1 give 6; only HasVotes
    /// tells "no vote taken" apart from a total of 0.
    /// </summary>
    public int VotesCast => (VotesFor ?? 0) + (VotesAgainst ?? 0) + (VotesBlank ?? 0);
    /// <summary>
    /// With no DecisionNumber the header is just Title; otherwise HeaderNumbered is formatted with
    /// DecisionText as argument 0 and Title as argument 1.
    /// </summary>
    public override string Header => DecisionText is null ? Title : string.Format(Localization.Entities.Assemblies.BoardMeetingItem.HeaderNumbered, DecisionText, Title);
    
    public BoardMeetingItem(){}
    public BoardMeetingItem(Session session): base(session) { }

    protected override void OnSaving()
    {
        base.OnSaving();
        // Deleted items skip all normalizing below, so deleting an item never asks the meeting for
        // an index or for renumbering.
        if(IsDeleted) return;
        
        // A new item goes at the end of its meeting's list.
        if(Index == 0 && BoardMeetingId is not null) Index = BoardMeetingId.NextItemIndex(this);

        // A tally is a count; a count is not negative.
        VotesFor = NotNegative(VotesFor);
        VotesAgainst = NotNegative(VotesAgainst);
        VotesBlank = NotNegative(VotesBlank);

        // A decision without a number, or a number without a year, has its meeting
        // number its decisions.
        if(DecisionNumber is <= 0) DecisionNumber = null;
        // Runs after the clearing above, so a number of 0 or -4 first becomes null and then also
        // clears the year; a year is never kept without a number.
        if(DecisionNumber is null) DecisionYear = null;
        // && binds tighter than ||, so the meeting renumbers when an approved or rejected item has
        // no number, or when a positive number has no year.
        if(IsDecision && DecisionNumber is null || (DecisionNumber is not null && DecisionYear is null))
            BoardMeetingId?.NumberDecisions();
    }

    /// <summary>
    /// Clamps a present count at zero and passes null through: -3 gives 0, 7 stays 7 and null stays
    /// null, so HasVotes is not changed.
    /// </summary>
    static int? NotNegative(int? votes) => votes is { } count ? Math.Max(count, 0) : null;

    /// <summary>
    /// Matches one to five digits, a slash with optional spaces, then four digits; the lookarounds
    /// forbid a digit or slash directly before or after, so "21/2026" and "21 / 2026" match but
    /// "1/2/2026" and "21/20261" do not.
    /// </summary>
    static readonly Regex NumberPattern = new(@"(?<![\d/])(\d{1,5})\s*/\s*(\d{4})(?![\d/])",
                                              RegexOptions.CultureInvariant);

    // Finds the decision a text refers to by its number/year, e.g. "No. 21/2026".
    public static BoardMeetingItem Find(Session session, string text)
    {
        // Only the first match in the text is used; blank text or text with no match returns null
        // without querying.
        if(string.IsNullOrWhiteSpace(text) || NumberPattern.Match(text) is not { Success: true } hit)
            return null;

        // Both groups must parse as int before the query runs; FindObject then returns an item
        // with exactly that number and year, or null if none is stored.
        return int.TryParse(hit.Groups[1].Value, out int number) && int.TryParse(hit.Groups[2].Value, out int year)
                   ? session.FindObject<BoardMeetingItem>(CriteriaOperator.Parse("[DecisionNumber] = ? And [DecisionYear] = ?", number, year))
                   : null;
    }

    // The most recent approved decisions.
    public static List<BoardMeetingItem> Approvals(Session session, int count = 30)
        => new XPCollection<BoardMeetingItem>(session, 
                                              CriteriaOperator.Parse("[Result] = ? And [DecisionNumber] Is Not Null", AssemblyItemResult.Approved),
                                              new SortProperty(nameof(DecisionYear), DevExpress.Xpo.DB.SortingDirection.Descending),
                                              new SortProperty(nameof(DecisionNumber), DevExpress.Xpo.DB.SortingDirection.Descending))
        {
            // Limits the result to count rows, 30 by default, taken after the year-then-number
            // descending sort, so the list starts with the latest year's highest numbers.
            TopReturnedObjects = count
        }.ToList();
    
    /// <summary>
    /// Any item with a number counts as a decision here, whatever its Result, whereas IsDecision
    /// goes by Result alone.
    /// </summary>
    public static CriteriaOperator DecisionsCriteria => CriteriaOperator.Parse("[DecisionNumber] Is Not Null");

    /// <summary>
    /// Each filter pairs a localized caption with an empty string and a criteria, and a new
    /// instance is built on every read.
    /// </summary>
    public static GridViewFilterItem DecisionsFilter => 
        new(Localization.Entities.Assemblies.BoardMeetingItem.Decisions, string.Empty, DecisionsCriteria);
    /// <summary>
    /// Compares DecisionYear, not the meeting date, with the current local year, so an item without
    /// a number never matches.
    /// </summary>
    public static GridViewFilterItem ThisYearFilter => 
        new(Localization.Entities.Assemblies.BoardMeetingItem.ThisYear, string.Empty, CriteriaOperator.Parse("[DecisionYear] = GetYear(LocalDateTimeToday())"));

    /// <summary>
    /// Pending means Result None or Postponed; Approved and Rejected items drop out.
    /// </summary>
    public static GridViewFilterItem PendingFilter => 
        new(Localization.Entities.Assemblies.BoardMeetingItem.Pending, string.Empty, CriteriaOperator.Parse("[Result] In (?, ?)", AssemblyItemResult.None, AssemblyItemResult.Postponed));

    /// <summary>
    /// Builds a fresh list on every read, in the order decisions, this year, pending.
    /// </summary>
    public static List<GridViewFilterItem> GridFilters => [DecisionsFilter, ThisYearFilter, PendingFilter];
    
    #region Unbound
    
    /// <summary>
    /// Reads the linked meeting's key; setting it loads the meeting by that key from this item's
    /// own Session and links it.
    /// </summary>
    [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
    public int? BoardMeetingRowId
    {
        get => BoardMeetingId?.BoardMeetingId;
        set => BoardMeetingId = Session.GetObjectByKey<BoardMeeting>(value);
    }
    
    /// <summary>
    /// Null when no meeting is linked.
    /// </summary>
    [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
    public string BoardMeetingName => BoardMeetingId?.Header;
    
    #endregion
}
