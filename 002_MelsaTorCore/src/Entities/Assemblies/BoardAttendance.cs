/*
 * Stores one seat in a board meeting's attendance list: position, role, optional custom title,
 * member, presence and notes. Both constructors call SetDefaults, which makes a fresh record an
 * ordinary member who is present. Records being loaded keep their stored values. OnSaving numbers
 * an unnumbered row from its meeting's NextAttendanceIndex. RoleName, FullName and Header build
 * display text from the title, the role caption and the member.
 */
using Framework;
using Framework.Attributes;
using Framework.XPO;
using DevExpress.Data;
using DevExpress.Xpo;
using System.Xml.Serialization;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities.Transactors;

namespace MelsaTor.Core.Entities.Assemblies;

/// <summary>
/// Maps to dbo.tblBoardAttendance with optimistic locking and deferred deletion off. The record id
/// serves as the title property.
/// </summary>
[Persistent("dbo.tblBoardAttendance"), OptimisticLocking(false), DeferredDeletion(false), ClassSettings(false, Icon = "SvgImages/Business Objects/BO_Employee.svg", TitlePropertyName = nameof(BoardAttendanceId)), LicensedModule("secretariat"), HelpPage("board-meeting", "attendance")]
public class BoardAttendance : StampedDBItem
{
    /// <summary>
    /// Shares its value with the inherited RecordId, and the database generates it.
    /// </summary>
    [Key(true), MemberDesignTimeVisibility(false)]
    public int BoardAttendanceId
    {
        get { return base.RecordId; }
        set { base.RecordId = value; }
    }

    [XmlIgnore, LocalizedDescription(nameof(BoardMeetingId), typeof(Localization.Entities.Assemblies.BoardAttendance)), Lookup(DisplayProperty = nameof(Framework.XPO.BaseDBItem.Header)), Association("FK_tblBoardAttendance_tblBoardMeeting"), PropertySettings(nameof(BoardMeetingRowId), nameof(BoardMeetingName), ExcludeFromCopy = true, VisibleInListView = true, VisibleOnFirstOpen = true)]
    public BoardMeeting BoardMeetingId
    {
        get { return GetPropertyValue<BoardMeeting>(nameof(BoardMeetingId)); }
        set { SetPropertyValue<BoardMeeting>(nameof(BoardMeetingId), value); }
    }

    /// <summary>
    /// Position within the meeting and the default ascending sort. The value 0 means unnumbered,
    /// and OnSaving then takes the next index from the meeting.
    /// </summary>
    [LocalizedDescription(nameof(Index), typeof(Localization.Entities.Assemblies.BoardAttendance)), PropertySettings(VisibleInListView = true, VisibleOnFirstOpen = true, VisibleIndex = 0, SortOrderIndex = ColumnSortOrder.Ascending)]
    public int Index
    {
        get { return GetPropertyValue<int>(nameof(Index)); }
        set { SetPropertyValue<int>(nameof(Index), value); }
    }

    /// <summary>
    /// Defaults to BoardRole.Member. It can be neither edited nor filtered in lists, and it
    /// supplies the caption for RoleName when Title is blank.
    /// </summary>
    [LocalizedDescription(nameof(Role), typeof(Localization.Entities.Assemblies.BoardAttendance)), PropertySettings(AllowFilter = false, VisibleInListView = true, VisibleOnFirstOpen = true, VisibleIndex = 1, AllowEdit = false)]
    public BoardRole Role
    {
        get { return GetPropertyValue<BoardRole>(nameof(Role)); }
        set { SetPropertyValue<BoardRole>(nameof(Role), value); }
    }

    /// <summary>
    /// Optional text of up to 100 characters. When it holds anything besides whitespace, it
    /// replaces the role caption in RoleName.
    /// </summary>
    [LocalizedDescription(nameof(Title), typeof(Localization.Entities.Assemblies.BoardAttendance)), PropertySettings(VisibleInListView = true, VisibleOnFirstOpen = true, VisibleIndex = 2)]
    [Size(100)]
    public string Title
    {
        get { return GetPropertyValue<string>(nameof(Title)); }
        set { SetPropertyValue<string>(nameof(Title), value); }
    }

    /// <summary>
    /// Not marked required, so FullName and Header both allow for a missing member.
    /// </summary>
    [XmlIgnore, LocalizedDescription(nameof(TransactorId), typeof(Localization.Entities.Assemblies.BoardAttendance)), Lookup(DisplayProperty = nameof(Framework.XPO.BaseDBItem.Header)), PropertySettings(nameof(TransactorRowId), nameof(TransactorName), ExcludeFromCopy = true, VisibleInListView = true, VisibleOnFirstOpen = true, VisibleIndex = 3)]
    public Member TransactorId
    {
        get { return GetPropertyValue<Member>(nameof(TransactorId)); }
        set { SetPropertyValue<Member>(nameof(TransactorId), value); }
    }

    /// <summary>
    /// Defaults to true for new rows.
    /// </summary>
    [LocalizedDescription(nameof(Present), typeof(Localization.Entities.Assemblies.BoardAttendance)), PropertySettings(VisibleInListView = true, VisibleOnFirstOpen = true, VisibleIndex = 4)]
    public bool Present
    {
        get { return GetPropertyValue<bool>(nameof(Present)); }
        set { SetPropertyValue<bool>(nameof(Present), value); }
    }

    [LocalizedDescription(nameof(Notes), typeof(Localization.Entities.Assemblies.BoardAttendance)), PropertySettings(VisibleInListView = true, VisibleOnFirstOpen = true, VisibleIndex = 5)]
    [Size(200)]
    public string Notes
    {
        get { return GetPropertyValue<string>(nameof(Notes)); }
        set { SetPropertyValue<string>(nameof(Notes), value); }
    }

    /// <summary>
    /// Uses the trimmed Title when it has visible characters, otherwise the caption of Role. A
    /// Title of "  Secretary " gives "Secretary", and a Title of "   " falls back to the role
    /// caption.
    /// </summary>
    [LocalizedDescription(nameof(RoleName), typeof(Localization.Entities.Assemblies.BoardAttendance)), PropertySettings(VisibleInListView = true, VisibleOnFirstOpen = false, VisibleIndex = 1)]
    public string RoleName => !string.IsNullOrWhiteSpace(Title) ? Title.Trim() : Role.GetEnumItemCaption();
    /// <summary>
    /// Last name, then first name. The trim removes the spare space when one part is missing, so
    /// LastName "Smith" with no FirstName gives "Smith". Without a member the result is null.
    /// </summary>
    public string FullName => TransactorId != null ? $"{TransactorId.LastName} {TransactorId.FirstName}".Trim() : null;
    /// <summary>
    /// Role name and member header joined by ": ". Without a member, the text ends in ": " because
    /// a null header concatenates as empty.
    /// </summary>
    public override string Header => RoleName + ": " + TransactorId?.Header;
    public BoardAttendance() : base()
    {
        SetDefaults();
    }

    public BoardAttendance(Session session) : base(session)
    {
        SetDefaults();
    }

    /// <summary>
    /// Sets Role to Member and Present to true. The IsLoading check keeps these defaults from
    /// overwriting stored values when a record is loaded.
    /// </summary>
    private void SetDefaults()
    {
        if (IsLoading)
        {
            return;
        }

        Role = BoardRole.Member;
        Present = true;
    }

    /// <summary>
    /// Runs the base save logic first. Deleted rows are left alone so that removing a row does not
    /// renumber it.
    /// </summary>
    protected override void OnSaving()
    {
        base.OnSaving();

        if (IsDeleted)
        {
            return;
        }

        // Only an unnumbered row that belongs to a meeting is numbered, and the meeting receives
        // this row to choose the index. A row without a meeting is saved with Index 0.
        if (Index == 0 && BoardMeetingId != null)
        {
            Index = BoardMeetingId.NextAttendanceIndex(this);
        }
    }

    #region Obsolete
    /// <summary>
    /// Adds no column. The getter gives the meeting's key, and the setter looks that key up in this
    /// row's own session.
    /// </summary>
    [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
    public int? BoardMeetingRowId
    {
        get { return BoardMeetingId?.BoardMeetingId; }
        set { BoardMeetingId = Session.GetObjectByKey<BoardMeeting>(value); }
    }

    [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
    public string BoardMeetingName => BoardMeetingId?.Header;

    /// <summary>
    /// Same pattern for the member: the getter reads TransactorId, and the setter fetches a Member
    /// by that key from the same session.
    /// </summary>
    [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
    public int? TransactorRowId
    {
        get { return TransactorId?.TransactorId; }
        set { TransactorId = Session.GetObjectByKey<Member>(value); }
    }

    /// <summary>
    /// Member's header, or null when no member is set.
    /// </summary>
    [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
    public string TransactorName => TransactorId?.Header;
    #endregion
}
