/*
 * Models a board meeting under a term, with attendance rows and agenda items held in aggregated
 * child collections, and numbers both the meeting and its decisions within the calendar year of
 * its Date. On save, OnSaving assigns a meeting number from the highest saved one of the year,
 * then NumberDecisions fills decision years and hands out decision numbers. Quorum, Chair,
 * Secretary and Checks read the roll through CurrentAttendance and CurrentItems, which skip
 * deleted rows and sort them. Checks reports gaps and clashes as localized messages without
 * changing anything. Static criteria feed the grid filters and the lookup of the next planned
 * meeting.
 */
using System.Linq.Expressions;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using Framework.Attributes;
using Framework.Entities.Filters;
using Framework.XPO;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities.Registries;

namespace MelsaTor.Core.Entities.Assemblies;

/// <summary>
/// A board meeting held under a <see cref="BoardTerm"/>: the day's session, its
/// attendance, the agenda items and the recorded decisions. It numbers itself
/// within its year and gives its decision items their numbers within the year.
/// </summary>
[Persistent("dbo.tblBoardMeeting")]
[OptimisticLocking(false), DeferredDeletion(false)]
[ClassSettings(false, SvgImage, "Header"), LicensedModule("secretariat")]
public class BoardMeeting : StampedDBItem
{
    /// <summary>
    /// Used as the image argument of the class's own ClassSettings attribute.
    /// </summary>
    public const string SvgImage = "SvgImages/Business Objects/BO_Scheduler.svg";

    [Key(true), MemberDesignTimeVisibility(false)]
    public int BoardMeetingId { get => RecordId; set => RecordId = value; }

    /// <summary>
    /// The first two PropertySettings arguments name BoardTermRowId and BoardTermName, the key and
    /// display helpers in the lookup rows region.
    /// </summary>
    [LocalizedDescription(nameof(BoardTermId), typeof(Localization.Entities.Assemblies.BoardMeeting))]
    [System.Xml.Serialization.XmlIgnore]
    [Lookup(DisplayProperty = nameof(BoardTerm.Header))]
    [PropertySettings("BoardTermRowId", nameof(BoardTermName), true, true, false, false, false, 0, DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 1, false)]
    public BoardTerm? BoardTermId { get => GetPropertyValue<BoardTerm?>(); set => SetPropertyValue(value); }

    /// <summary>Meeting number within the year; <c>0</c> before the first save.</summary>
    [LocalizedDescription(nameof(Number), typeof(Localization.Entities.Assemblies.BoardMeeting)), PropertySettings("", null, true, true, false, false, false, 0, DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 2, false)]
    public int Number { get => GetPropertyValue<int>(); set => SetPropertyValue(value); }

    /// <summary>
    /// Date's year decides both the meeting number and the decision years, but neither is
    /// recomputed when Date later moves to another year, since numbering only runs while Number is
    /// 0 or below.
    /// </summary>
    [LocalizedDescription(nameof(Date), typeof(Localization.Entities.Assemblies.BoardMeeting)), PropertySettings("", null, true, true, false, false, false, 0, DevExpress.Data.ColumnSortOrder.Descending, 0, 0, true, false, 3, false)]
    public DateTime Date { get => GetPropertyValue<DateTime>(); set => SetPropertyValue(value); }

    [LocalizedDescription(nameof(Location), typeof(Localization.Entities.Assemblies.BoardMeeting)), Size(200), PropertySettings("", null, true, true, false, false, false, 0, DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 4, false)]
    public string? Location { get => GetPropertyValue<string?>(); set => SetPropertyValue(value); }

    [LocalizedDescription(nameof(Kind), typeof(Localization.Entities.Assemblies.BoardMeeting)), PropertySettings("", null, true, true, false, false, false, 0, DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 5, false)]
    public BoardMeetingKind Kind { get => GetPropertyValue<BoardMeetingKind>(); set => SetPropertyValue(value); }

    [LocalizedDescription(nameof(Status), typeof(Localization.Entities.Assemblies.BoardMeeting)), PropertySettings("", null, true, true, false, false, false, 0, DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 6, false)]
    public BoardMeetingStatus Status { get => GetPropertyValue<BoardMeetingStatus>(); set => SetPropertyValue(value); }

    /// <summary>
    /// The chair's name as typed; when filled in it outranks the attendance roll.
    /// </summary>
    [LocalizedDescription(nameof(ChairName), typeof(Localization.Entities.Assemblies.BoardMeeting)), Size(200), PropertySettings("", null, false, true, false, false, false, 0, DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 7, false)]
    public string? ChairName { get => GetPropertyValue<string?>(); set => SetPropertyValue(value); }

    [LocalizedDescription(nameof(SecretaryName), typeof(Localization.Entities.Assemblies.BoardMeeting)), Size(200), PropertySettings("", null, false, true, false, false, false, 0, DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 8, false)]
    public string? SecretaryName { get => GetPropertyValue<string?>(); set => SetPropertyValue(value); }

    /// <summary>
    /// The meeting's minutes as a document in the office registry.
    /// </summary>
    [LocalizedDescription(nameof(MinutesRegistryId), typeof(Localization.Entities.Assemblies.BoardMeeting))]
    [System.Xml.Serialization.XmlIgnore]
    [Lookup(DisplayProperty = nameof(Registry.Subject))]
    [PropertySettings("MinutesRegistryRowId", nameof(MinutesRegistryName), false, true, false, false, true, 0, DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 9, false)]
    public Registry? MinutesRegistryId { get => GetPropertyValue<Registry?>(); set => SetPropertyValue(value); }

    [LocalizedDescription(nameof(Notes), typeof(Localization.Entities.Assemblies.BoardMeeting)), Size(SizeAttribute.Unlimited), PropertySettings("", null, false, true, false, false, false, 0, DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 10, false)]
    public string? Notes { get => GetPropertyValue<string?>(); set => SetPropertyValue(value); }

    [Aggregated, Association("FK_tblBoardAttendance_tblBoardMeeting"), Delayed(true)]
    [LocalizedDescription(nameof(Attendance), typeof(Localization.Entities.Assemblies.BoardMeeting))]
    [System.Xml.Serialization.XmlIgnore]
    public XPCollection<BoardAttendance> Attendance => GetCollection<BoardAttendance>();

    [Aggregated, Association("FK_tblBoardMeetingItem_tblBoardMeeting"), Delayed(true)]
    [LocalizedDescription(nameof(Items), typeof(Localization.Entities.Assemblies.BoardMeeting))]
    [System.Xml.Serialization.XmlIgnore]
    public XPCollection<BoardMeetingItem> Items => GetCollection<BoardMeetingItem>();

    /// <summary>"3/2026", or <c>null</c> before the first save numbers the meeting.</summary>
    public string? NumberText => Number <= 0 ? null : $"{Number}/{Date.Year}";

    /// <summary>
    /// Unsaved meetings show only the date, because NumberText is null until OnSaving has set
    /// Number.
    /// </summary>
    public override string Header => Number <= 0
        ? string.Format(Localization.Entities.Assemblies.BoardMeeting.HeaderUnnumbered, Date)
        : string.Format(Localization.Entities.Assemblies.BoardMeeting.HeaderNumbered, NumberText, Date);

    /// <summary>The term's body, trimmed, or <c>null</c> when the term has none.</summary>
    public string? Body => BoardTermId?.Body is { } body && !string.IsNullOrWhiteSpace(body) ? body.Trim() : null;

    public BoardMeeting() => SetDefaults();

    public BoardMeeting(Session session) : base(session) => SetDefaults();

    /// <summary>
    /// Runs from both constructors; the IsLoading guard keeps records read from the database from
    /// having their stored Date overwritten.
    /// </summary>
    private void SetDefaults()
    {
        if (IsLoading)
            return;

        // New meetings default to today at 18:00.
        Date = DateTime.Today.AddHours(18);
    }

    protected override void OnSaving()
    {
        // The base step runs first; deleted meetings then return before any numbering.
        base.OnSaving();

        if (IsDeleted)
        {
            return;
        }

        // A meeting keeps its number once set; only a zero or negative value is replaced, e.g.
        // other meetings of 2026 topping out at 4 give this one 5.
        if (Number <= 0)
        {
            Number = NextNumber(Session, Date.Year, except: this);
        }

        // Runs on every save, so items added to a meeting that already has a number still get
        // decision numbers.
        NumberDecisions();
    }

    #region Attendance

    /// <summary>
    /// The attendance rows not deleted: members in order, alternates after them.
    /// </summary>
    public List<BoardAttendance> CurrentAttendance => [.. Attendance.Where(a => !a.IsDeleted).OrderBy(a => a.Role == BoardRole.Alternate ? 1 : 0).ThenBy(a => a.Index)];

    /// <summary>
    /// Builds a new list on every read, so callers that use it repeatedly, like Checks, work on
    /// fresh snapshots.
    /// </summary>
    public List<BoardMeetingItem> CurrentItems => [.. Items.Where(i => !i.IsDeleted).OrderBy(i => i.Index)];

    /// <summary>
    /// Highest index among live items other than except, plus one: indexes 1, 2 and 5 give 6, and
    /// no items give 1.
    /// </summary>
    public int NextItemIndex(BoardMeetingItem? except = null) => Items.Where(i => ReferenceEquals(i, except) is false && !i.IsDeleted).Select(i => i.Index).DefaultIfEmpty(0).Max() + 1;

    /// <summary>
    /// Same rule for attendance rows; except lets a row already in the collection ignore its own
    /// index.
    /// </summary>
    public int NextAttendanceIndex(BoardAttendance? except = null) => Attendance.Where(a => ReferenceEquals(a, except) is false && !a.IsDeleted).Select(a => a.Index).DefaultIfEmpty(0).Max() + 1;

    /// <summary>
    /// Adds everyone holding a position of the term on the meeting's date who
    /// is not yet on the roll; alternates are added as not present.
    /// </summary>
    /// <returns>How many rows were added; <c>0</c> when the roll is already complete.</returns>
    public int FillAttendance()
    {
        // Without a term there are no positions to draw from, so nothing is added.
        if (BoardTermId is not { } term)
        {
            return 0;
        }

        // Keyed by the transactor's own id; deleted rows are left out, so a person whose row was
        // deleted is added again.
        var attended = Attendance.Where(a => !a.IsDeleted && a.TransactorId is not null).Select(a => a.TransactorId!.TransactorId).ToHashSet();
        var added = 0;

        // Only positions that have a transactor and whose Holds check passes for the meeting's
        // Date are considered.
        foreach (var position in term.CurrentPositions.Where(p => p.TransactorId is not null && p.Holds(Date)))
        {
            // HashSet.Add returns false for a person already listed, which also stops someone
            // holding two positions of the term from getting two rows; the first position met
            // wins.
            if (attended.Add(position.TransactorId!.TransactorId) is false)
            {
                continue;
            }

            // Role and Title are copied from the position; alternates start absent, everyone else
            // present.
            var row = new BoardAttendance(Session) { TransactorId = position.TransactorId, Role = position.Role, Title = position.Title, Present = position.Role != BoardRole.Alternate };
            // The row joins the collection before its index is taken, and passing it as except
            // keeps it from counting itself.
            Attendance.Add(row);
            row.Index = NextAttendanceIndex(row);
            added++;
        }

        return added;
    }

    /// <summary>
    /// The board's quorum: an absolute majority of the members' seats, with
    /// present alternates counting only for members who are absent.
    /// </summary>
    public BoardQuorum Quorum()
    {
        // Read once so every count below uses the same snapshot.
        var attendance = CurrentAttendance;
        var members = attendance.Where(a => a.Role != BoardRole.Alternate).ToList();
        var absent = members.Count(a => !a.Present);
        var cover = attendance.Count(a => a.Role == BoardRole.Alternate && a.Present);
        // Present alternates fill only absent members' seats: 7 members with 2 absent and 3
        // alternates present give 5 + min(3, 2) = 7.
        var present = members.Count(a => a.Present) + Math.Min(cover, absent);

        // Seats counts members only, never alternates; the required count comes from
        // AssemblyItem.AbsoluteMajority for that seat count.
        return new BoardQuorum(members.Count, present, AssemblyItem.AbsoluteMajority(members.Count));
    }

    /// <summary>
    /// The chair/secretary of the day: the name typed, else the first present
    /// member holding the matching role.
    /// </summary>
    public string? Chair => Typed(ChairName) ?? PresentAs(BoardRole.President) ?? PresentAs(BoardRole.VicePresident);

    /// <summary>
    /// Falls back only to a present secretary general; unlike Chair there is no second role.
    /// </summary>
    public string? Secretary => Typed(SecretaryName) ?? PresentAs(BoardRole.SecretaryGeneral);

    /// <summary>
    /// Whitespace-only names count as not typed, so the roll is used instead.
    /// </summary>
    private static string? Typed(string? name) => string.IsNullOrWhiteSpace(name) ? null : name.Trim();

    /// <summary>
    /// CurrentAttendance puts members before alternates and then sorts by Index, so the
    /// lowest-indexed present holder of the role is chosen.
    /// </summary>
    private string? PresentAs(BoardRole role) => CurrentAttendance.FirstOrDefault(a => a.Present && a.Role == role)?.FullName;

    #endregion

    #region Numbering

    /// <summary>
    /// The next meeting number for the year: the highest saved one of other
    /// meetings plus one.
    /// </summary>
    public static int NextNumber(Session session, int year, BoardMeeting? except = null) => session.Evaluate<BoardMeeting>(CriteriaOperator.Parse("Max([Number])"), CriteriaOperator.Parse("GetYear([Date]) = ? And [BoardMeetingId] <> ?", year, except?.BoardMeetingId ?? 0)) is int current ? current + 1 : 1;

    /// <summary>Gives every decision-bearing item its number within the year.</summary>
    public void NumberDecisions()
    {
        // Every decision year set below is the meeting's year, not the current one.
        var year = Date.Year;

        // A decision number written without a year takes the meeting's.
        foreach (var item in CurrentItems.Where(i => i.DecisionNumber is not null && i.DecisionYear is null))
        {
            // Only the year is filled; a typed number stays as it is even when it clashes, which
            // Checks reports.
            item.DecisionYear = year;
        }

        // Decisions without a number get the next free ones.
        var fresh = CurrentItems.Where(i => i.IsDecision && i.DecisionNumber is null).ToList();

        // Returning here skips the database query in NextDecisionNumber when nothing needs a
        // number.
        if (fresh.Count == 0)
        {
            return;
        }

        // Fresh items get consecutive numbers from here in Index order: 12 as the highest saved
        // elsewhere and 14 on this meeting give 15, 16 and so on.
        var next = NextDecisionNumber(year);

        foreach (var item in fresh)
        {
            item.DecisionYear = year;
            item.DecisionNumber = next++;
        }
    }

    /// <summary>The next free decision number for the year, over other meetings' saved items and this meeting's items.</summary>
    public int NextDecisionNumber(int year)
    {
        // Maximum over saved items of other meetings in the year; no match evaluates to null and
        // becomes 0. This meeting's items are left out here because they are counted from memory
        // below.
        var persisted = Session.Evaluate<BoardMeetingItem>(CriteriaOperator.Parse("Max([DecisionNumber])"), CriteriaOperator.Parse("[DecisionYear] = ? And [BoardMeetingId.BoardMeetingId] <> ?", year, BoardMeetingId)) is int n ? n : 0;
        // DecisionNumber is nullable, and Max skips nulls; when every number is null the result is
        // null and becomes 0.
        var pending = CurrentItems.Where(i => i.DecisionYear == year).Select(i => i.DecisionNumber).DefaultIfEmpty(0).Max() ?? 0;

        // The larger of the stored and in-memory maximum, plus one.
        return Math.Max(persisted, pending) + 1;
    }

    #endregion

    #region Checks

    /// <summary>
    /// What is wrong with the meeting's record; an empty list means nothing was found.
    /// </summary>
    public List<string> Checks()
    {
        var parts = new List<string>();

        if (BoardTermId is null)
        {
            parts.Add(Localization.Entities.Assemblies.BoardMeeting.CheckNoBody);
        }

        var quorum = Quorum();

        // Zero seats means the roll has no live non-alternate rows, so the quorum message is
        // replaced by a missing-attendance one.
        if (quorum.Seats == 0)
        {
            parts.Add(Localization.Entities.Assemblies.BoardMeeting.CheckNoAttendance);
        }
        else if (quorum.HasQuorum is false && Status != BoardMeetingStatus.Cancelled)
        {
            // A cancelled meeting is not reported for lacking quorum.
            parts.Add(string.Format(Localization.Entities.Assemblies.BoardMeeting.CheckNoQuorum, quorum.Present, quorum.Seats, quorum.Required));
        }

        foreach (var item in CurrentItems)
        {
            // Votes cast by an item may not exceed the people counted present; skipped when there
            // are no seats, which is reported above.
            if (quorum.Seats > 0 && item.VotesCast > quorum.Present)
            {
                parts.Add(string.Format(Localization.Entities.Assemblies.BoardMeeting.CheckVotes, item.Index, item.VotesCast, quorum.Present));
            }

            // Only items with both a number and a year can clash.
            if (item.DecisionNumber is not { } number || item.DecisionYear is not { } year)
            {
                continue;
            }

            // Each item of a clashing pair in this meeting adds its own message naming this
            // meeting.
            if (CurrentItems.Any(other => ReferenceEquals(other, item) is false && other.DecisionNumber == number && other.DecisionYear == year))
            {
                parts.Add(string.Format(Localization.Entities.Assemblies.BoardMeeting.CheckDuplicate, item.DecisionText, Header));
            }
            else if (this.TakenElsewhere(number, year) is { } elsewhere)
            {
                // Only checked when there is no clash inside the meeting, so one item yields at
                // most one duplicate message.
                parts.Add(string.Format(Localization.Entities.Assemblies.BoardMeeting.CheckDuplicate, item.DecisionText, elsewhere));
            }
        }

        // Distinct drops messages that came out identical, such as two items whose texts and clash
        // both match.
        return [.. parts.Distinct()];
    }

    /// <summary>
    /// BeforeTransaction searches stored data as it was before the session's uncommitted changes;
    /// it returns the other meeting's Header, or null when there is no match.
    /// </summary>
    private string? TakenElsewhere(int number, int year) => Session.FindObject<BoardMeetingItem>(PersistentCriteriaEvaluationBehavior.BeforeTransaction, CriteriaOperator.Parse("[DecisionNumber] = ? And [DecisionYear] = ? And [BoardMeetingId.BoardMeetingId] <> ?", number, year, BoardMeetingId))?.BoardMeetingId?.Header;

    #endregion

    #region Grid filters

    /// <summary>
    /// Shared by UpcomingFilter and Next, so both treat only planned meetings from today onward as
    /// upcoming.
    /// </summary>
    public static CriteriaOperator UpcomingCriteria => CriteriaOperator.Parse("[Date] >= LocalDateTimeToday() And [Status] = ?", BoardMeetingStatus.Planned);

    public static GridViewFilterItem UpcomingFilter => new(Localization.Entities.Assemblies.BoardMeeting.Upcoming, string.Empty, UpcomingCriteria);

    /// <summary>
    /// Compares the calendar year of Date with the current year, whatever the status.
    /// </summary>
    public static GridViewFilterItem ThisYearFilter => new(Localization.Entities.Assemblies.BoardMeeting.ThisYear, string.Empty, CriteriaOperator.Parse("GetYear([Date]) = GetYear(LocalDateTimeToday())"));

    /// <summary>
    /// Upcoming comes first, then this year.
    /// </summary>
    public static List<GridViewFilterItem> GridFilters => [UpcomingFilter, ThisYearFilter];

    /// <summary>The next planned meeting from today on.</summary>
    public static BoardMeeting? Next(Session session) => new XPCollection<BoardMeeting>(session, UpcomingCriteria, new SortProperty(nameof(Date), SortingDirection.Ascending)) { TopReturnedObjects = 1 }.FirstOrDefault();

    #endregion

    #region Lookup rows

    /// <summary>
    /// Exposes the term as its plain key for editors; setting it loads the term by that key from
    /// this session.
    /// </summary>
    [MemberDesignTimeVisibility(false), NonPersistent, Delayed]
    public int? BoardTermRowId { get => BoardTermId?.BoardTermId; set => BoardTermId = Session.GetObjectByKey<BoardTerm>(value); }

    [MemberDesignTimeVisibility(false), NonPersistent, Delayed]
    public string? BoardTermName => BoardTermId?.Header;

    /// <summary>
    /// Same pattern for the minutes document, using the registry key.
    /// </summary>
    [MemberDesignTimeVisibility(false), NonPersistent, Delayed]
    public int? MinutesRegistryRowId { get => MinutesRegistryId?.RegistryId; set => MinutesRegistryId = Session.GetObjectByKey<Registry>(value); }

    [MemberDesignTimeVisibility(false), NonPersistent, Delayed]
    public string? MinutesRegistryName => MinutesRegistryId?.Subject;

    #endregion
}

/// <summary>The seats, the members counted present and the majority required.</summary>
public sealed record BoardQuorum(int Seats, int Present, int Required)
{
    /// <summary>
    /// An empty roll never has quorum, whatever Required is.
    /// </summary>
    public bool HasQuorum => Seats > 0 && Present >= Required;
}
