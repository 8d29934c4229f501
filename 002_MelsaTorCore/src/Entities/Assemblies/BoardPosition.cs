/*
 * Stores one seat of a Board term as an XPO persistent object: an office, the member holding it
 * and optional dates of its own. From and Until fall back to the term's dates when the seat's own
 * are empty, and Holds uses them to test whether the seat is held on a given day. On save a new
 * seat gets the next index from its term. OfMember lists one member's seats, most recent term
 * first, and the unbound members at the end feed the term and member lookups.
 */
using System.Xml.Serialization;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using Framework;
using Framework.Attributes;
using Framework.XPO;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities.Transactors;
using MelsaTor.Core.Localization.Entities.Assemblies;

namespace MelsaTor.Core.Entities.Assemblies;

// A seat: one person in one office for one term.
[Persistent("dbo.tblBoardPosition")]
[OptimisticLocking(false)]
[DeferredDeletion(false)]
[ClassSettings(false, "SvgImages/Business Objects/BO_Employee.svg", nameof(BoardPositionId))]
[LicensedModule("secretariat")]
[HelpPage("board-term", "positions")]
public class BoardPosition: StampedDBItem
{
    
    /// <summary>
    /// Maps the table key onto the base class's RecordId, so both names read and write the same
    /// value.
    /// </summary>
    [Key(true), MemberDesignTimeVisibility(false)]
    public int BoardPositionId { get => RecordId; set => RecordId = value; }
    /// <summary>
    /// Holds the BoardTerm object itself; BoardTermRowId and BoardTermName at the end of the class
    /// serve its lookup.
    /// </summary>
    [XmlIgnore, Lookup(DisplayProperty = nameof(Header)), Association("FK_tblBoardPosition_tblBoardTerm")]
    [LocalizedDescription(nameof(BoardTermId), typeof(Localization.Entities.Assemblies.BoardPosition))]
    [PropertySettings(nameof(BoardTermRowId), nameof(BoardTermName), true, true, false, false, true, GridViewGroupIndex = 0, SortIndex = 0)]
    public BoardTerm BoardTermId { get => GetPropertyValue<BoardTerm>(); set => SetPropertyValue(value); }
    /// <summary>
    /// An Index of 0 means the seat has not been placed yet; OnSaving then takes the term's
    /// NextIndex.
    /// </summary>
    [LocalizedDescription(nameof(Index), typeof(Localization.Entities.Assemblies.BoardPosition))]
    [PropertySettings(UseNullText = false, EditableInNewRecord = true, SortOrder= ColumnSortOrder.Ascending, SortIndex = 1)]
    public int Index { get => GetPropertyValue<int>(); set => SetPropertyValue(value); }
    [LocalizedDescription(nameof(Role), typeof(Localization.Entities.Assemblies.BoardPosition))]
    [PropertySettings(UseNullText = false, EditableInNewRecord = true, SortIndex = 2)]
    public BoardRole Role { get => GetPropertyValue<BoardRole>(); set => SetPropertyValue(value); }
    /// <summary>
    /// When not blank, Title replaces the Role caption in RoleName and therefore in Header.
    /// </summary>
    [LocalizedDescription(nameof(Title), typeof(Localization.Entities.Assemblies.BoardPosition))]
    [Size(100), PropertySettings(EditableInNewRecord = true, SortIndex = 3)]
    public string Title { get => GetPropertyValue<string>(); set => SetPropertyValue(value); }
    /// <summary>
    /// Holds the Member object; TransactorRowId and TransactorName at the end of the class serve
    /// its lookup.
    /// </summary>
    [XmlIgnore, Lookup(DisplayProperty = nameof(Header))]
    [LocalizedDescription(nameof(TransactorId), typeof(Localization.Entities.Assemblies.BoardPosition))]
    [PropertySettings(nameof(TransactorRowId), nameof(TransactorName), true, true, false, false, false, SortIndex = 4)]
    public Member TransactorId { get => GetPropertyValue<Member>(); set => SetPropertyValue(value); }
    /// <summary>
    /// Leave empty to use the term's start; From applies that fallback.
    /// </summary>
    [LocalizedDescription(nameof(DateFrom), typeof(Localization.Entities.Assemblies.BoardPosition))]
    [PropertySettings(UseNullText = false, EditableInNewRecord = true, SortIndex = 5)]
    public DateTime? DateFrom { get => GetPropertyValue<DateTime?>(); set => SetPropertyValue(value); }
    [LocalizedDescription(nameof(DateTo), typeof(Localization.Entities.Assemblies.BoardPosition))]
    [PropertySettings(UseNullText = false, EditableInNewRecord = true, SortIndex = 6)]
    public DateTime? DateTo { get => GetPropertyValue<DateTime?>(); set => SetPropertyValue(value); }
    [LocalizedDescription(nameof(Notes), typeof(Localization.Entities.Assemblies.BoardPosition))]
    [Size(500), PropertySettings(UseNullText = false, EditableInNewRecord = true, SortIndex = 9)]
    public string Notes { get => GetPropertyValue<string>(); set => SetPropertyValue(value); }
    // The office as it reads on paper: the free text of a custom seat, otherwise the
    // enum's localized caption.
    [LocalizedDescription(nameof(RoleName), typeof(Localization.Entities.Assemblies.BoardPosition))]
    [PropertySettings(AllowEdit = false, SortIndex = 2)]
    public string RoleName => string.IsNullOrWhiteSpace(Title) ? Role.GetEnumItemCaption() : Title.Trim();
    /// <summary>
    /// If both this seat's DateFrom and the term's are null, From is null and Holds returns false
    /// for every day.
    /// </summary>
    [LocalizedDescription(nameof(From), typeof(Localization.Entities.Assemblies.BoardPosition))]
    [PropertySettings(UseNullText = false, AllowEdit = false, SortIndex = 7)]
    public DateTime? From => DateFrom ?? BoardTermId?.DateFrom;
    /// <summary>
    /// A null result means open-ended, so Holds then checks only the start; bounds are compared by
    /// date alone, so the last day itself counts.
    /// </summary>
    [LocalizedDescription(nameof(Until), typeof(Localization.Entities.Assemblies.BoardPosition))]
    [PropertySettings(UseNullText = false, AllowEdit = false, SortIndex = 8)]
    public DateTime? Until => DateTo ?? BoardTermId?.DateTo;
    /// <summary>
    /// Joins RoleName, a colon and the member's header; with no member linked the text simply ends
    /// after the colon.
    /// </summary>
    public override string Header => RoleName + @": " + TransactorId?.Header;
    
    public BoardPosition(){}
    public BoardPosition(Session session): base(session) { }
    
    // A seat is held on a day that falls within its dates. A seat with no DateFrom
    // runs from the term's start; one with no DateTo, to its end.
    public bool Holds(DateTime day)
        => From is { } from && from.Date <= day.Date && (Until is not { } until || until.Date >= day.Date);

    protected override void OnSaving()
    {
        // The base runs first; then only a live seat with Index 0 and a term gets a new index, so
        // deleted seats and seats without a term keep 0.
        base.OnSaving();
        // A new position goes at the end of its term's line.
        if(!IsDeleted && Index == 0 && BoardTermId is not null) Index = BoardTermId.NextIndex(this);
    }
    
    /// <summary>
    /// Filters on the member's key through the TransactorId reference and sorts by the term's
    /// DateFrom, not the seat's own, newest first.
    /// </summary>
    public static XPCollection<BoardPosition> OfMember(Session session, int memberId) =>
        new(session, CriteriaOperator.Parse("[TransactorId.TransactorId] = ?", memberId), 
            new SortProperty(nameof(BoardTermId) + @"." + nameof(DateFrom), DevExpress.Xpo.DB.SortingDirection.Descending));
    
    #region Unbound
    
    /// <summary>
    /// Reads the linked term's key; setting it loads the term by that key from this seat's own
    /// Session and links it.
    /// </summary>
    [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
    public int? BoardTermRowId
    {
        get => BoardTermId?.BoardTermId;
        set => BoardTermId = Session.GetObjectByKey<BoardTerm>(value);
    }
    
    /// <summary>
    /// Null when no term is linked.
    /// </summary>
    [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
    public string BoardTermName => BoardTermId?.Header;
    
    /// <summary>
    /// Reads the member's key; setting it loads the Member by that key from this seat's Session and
    /// links it.
    /// </summary>
    [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
    public int? TransactorRowId
    {
        get => TransactorId?.TransactorId;
        set => TransactorId = Session.GetObjectByKey<Member>(value);
    }
    
    /// <summary>
    /// Null when no member is linked.
    /// </summary>
    [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
    public string TransactorName => TransactorId?.Header;
    
    #endregion
}
