/*
 * Records one member's registration for an event: seats, single rooms, admission and completion
 * flags, notes and whether it came from the portal. The amount owed is not stored; it is asked of
 * the referenced event for the current seat and single-room counts. The paid total is summed from
 * the linked charges, and the remainder combines the two. Saving fills a missing position number
 * from the event and keeps single rooms within the seat count, while deleting calls
 * EventCharges.Remove before the base deletion. Key-based link properties let editors set and show
 * the event and member.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using DevExpress.Data;
using DevExpress.Xpo;
using Framework;
using Framework.Attributes;
using Framework.XPO;
using MelsaTor.Core.Entities.Accounting;
using MelsaTor.Core.Entities.Transactors;
using MelsaTor.Core.Localization.Entities.Events;
using MelsaTor.Core.Services;

namespace MelsaTor.Core.Entities.Events;

[Persistent("dbo.tblEventParticipant")]
[OptimisticLocking(false)]
[DeferredDeletion(false)]
[ClassSettings(false, "SvgImages/Business Objects/BO_Employee.svg", "EventParticipantId")]
[LicensedModule("secretariat")]
[HelpPage("event", "participants")]
public class EventParticipant : StampedDBItem
{
    #region Database properties
    /// <summary>
    /// Database-generated key mapped onto the base RecordId.
    /// </summary>
    [Key(true)]
    [MemberDesignTimeVisibility(false)]
    public int EventParticipantId
    {
        get => RecordId;
        set => RecordId = value;
    }

    /// <summary>
    /// Reference to the event through the named association; editors reach it by EventRowId and
    /// show EventName.
    /// </summary>
    [XmlIgnore]
    [Lookup(DisplayProperty = nameof(EventParticipant.Header))]
    [Association("FK_tblEventParticipant_tblEvent")]
    [LocalizedDescription(nameof(EventParticipant.EventId), typeof(Localization.Entities.Events.EventParticipant))]
    [PropertySettings(
        foreignKeyPropertyName: nameof(EventRowId),
        displayPropertyName: nameof(EventName),
        allowEdit: true,
        allowView: true,
        isReadOnly: false,
        allowFilter: false,
        allowSort: false,
        sortIndex: 0,
        sortOrder: ColumnSortOrder.None,
        groupIndex: 0,
        editorRows: 0,
        allowNewItems: false,
        editItems: false,
        gridIndex: 9)]
    public Event EventId
    {
        get => GetPropertyValue<Event>();
        set => SetPropertyValue(value);
    }

    /// <summary>
    /// Position within the event and the default ascending sort; 0 means not yet numbered, and
    /// OnSaving then takes the next number from the event.
    /// </summary>
    [LocalizedDescription(nameof(EventParticipant.Index), typeof(Localization.Entities.Events.EventParticipant))]
    [PropertySettings(
        allowEdit: true,
        allowView: true,
        isReadOnly: false,
        allowFilter: false,
        allowSort: false,
        sortIndex: 0,
        sortOrder: ColumnSortOrder.Ascending,
        groupIndex: 0,
        editorRows: 0,
        allowNewItems: false,
        editItems: false,
        gridIndex: 0)]
    public int Index
    {
        get => GetPropertyValue<int>();
        set => SetPropertyValue(value);
    }

    /// <summary>
    /// Typed as Member despite its name; the participant's Header comes from it.
    /// </summary>
    [XmlIgnore]
    [Lookup(DisplayProperty = nameof(EventParticipant.Header))]
    [Association("FK_tblEventParticipant_tblTransactor")]
    [LocalizedDescription(nameof(EventParticipant.TransactorId), typeof(Localization.Entities.Events.EventParticipant))]
    [PropertySettings(
        foreignKeyPropertyName: nameof(TransactorRowId),
        displayPropertyName: nameof(TransactorName),
        allowEdit: true,
        allowView: true,
        isReadOnly: false,
        allowFilter: false,
        allowSort: false,
        sortIndex: 0,
        sortOrder: ColumnSortOrder.None,
        groupIndex: 0,
        editorRows: 0,
        allowNewItems: false,
        editItems: false,
        gridIndex: 1)]
    public Member TransactorId
    {
        get => GetPropertyValue<Member>();
        set => SetPropertyValue(value);
    }

    [LocalizedDescription(nameof(EventParticipant.Seats), typeof(Localization.Entities.Events.EventParticipant))]
    [PropertySettings(
        allowEdit: true,
        allowView: true,
        isReadOnly: false,
        allowFilter: false,
        allowSort: false,
        sortIndex: 0,
        sortOrder: ColumnSortOrder.None,
        groupIndex: 0,
        editorRows: 0,
        allowNewItems: false,
        editItems: false,
        gridIndex: 2)]
    public int Seats
    {
        get => GetPropertyValue<int>();
        set => SetPropertyValue(value);
    }

    /// <summary>
    /// OnSaving clamps this between zero and the seat count.
    /// </summary>
    [LocalizedDescription(nameof(EventParticipant.SingleRooms), typeof(Localization.Entities.Events.EventParticipant))]
    [PropertySettings(
        allowEdit: true,
        allowView: true,
        isReadOnly: false,
        allowFilter: false,
        allowSort: false,
        sortIndex: 0,
        sortOrder: ColumnSortOrder.None,
        groupIndex: 0,
        editorRows: 0,
        allowNewItems: false,
        editItems: false,
        gridIndex: 7)]
    public int SingleRooms
    {
        get => GetPropertyValue<int>();
        set => SetPropertyValue(value);
    }

    /// <summary>
    /// Not stored: the event recomputes it from Seats and SingleRooms on each read, and it is null
    /// when no event is set. Changing either count changes the amount at once, before any save.
    /// </summary>
    [LocalizedDescription(nameof(EventParticipant.Amount), typeof(Localization.Entities.Events.EventParticipant))]
    [PropertySettings(
        allowEdit: true,
        allowView: false,
        isReadOnly: false,
        allowFilter: false,
        allowSort: false,
        sortIndex: 0,
        sortOrder: ColumnSortOrder.None,
        groupIndex: 0,
        editorRows: 0,
        allowNewItems: false,
        editItems: false,
        gridIndex: 8)]
    public decimal? Amount => EventId?.AmountFor(Seats, SingleRooms);

    [LocalizedDescription(nameof(EventParticipant.Admitted), typeof(Localization.Entities.Events.EventParticipant))]
    [PropertySettings(
        allowEdit: true,
        allowView: true,
        isReadOnly: false,
        allowFilter: false,
        allowSort: false,
        sortIndex: 0,
        sortOrder: ColumnSortOrder.None,
        groupIndex: 0,
        editorRows: 0,
        allowNewItems: false,
        editItems: false,
        gridIndex: 3)]
    public bool Admitted
    {
        get => GetPropertyValue<bool>();
        set => SetPropertyValue(value);
    }

    [LocalizedDescription(nameof(EventParticipant.Completed), typeof(Localization.Entities.Events.EventParticipant))]
    [PropertySettings(
        allowEdit: true,
        allowView: true,
        isReadOnly: false,
        allowFilter: false,
        allowSort: false,
        sortIndex: 0,
        sortOrder: ColumnSortOrder.None,
        groupIndex: 0,
        editorRows: 0,
        allowNewItems: false,
        editItems: false,
        gridIndex: 4)]
    public bool Completed
    {
        get => GetPropertyValue<bool>();
        set => SetPropertyValue(value);
    }

    [Size(500)]
    [LocalizedDescription(nameof(EventParticipant.Notes), typeof(Localization.Entities.Events.EventParticipant))]
    [PropertySettings(
        allowEdit: true,
        allowView: true,
        isReadOnly: false,
        allowFilter: false,
        allowSort: false,
        sortIndex: 0,
        sortOrder: ColumnSortOrder.None,
        groupIndex: 0,
        editorRows: 0,
        allowNewItems: false,
        editItems: false,
        gridIndex: 5)]
    public string Notes
    {
        get => GetPropertyValue<string>();
        set => SetPropertyValue(value);
    }

    [LocalizedDescription(nameof(EventParticipant.FromPortal), typeof(Localization.Entities.Events.EventParticipant))]
    [PropertySettings(
        allowEdit: true,
        allowView: true,
        isReadOnly: false,
        allowFilter: false,
        allowSort: false,
        sortIndex: 0,
        sortOrder: ColumnSortOrder.None,
        groupIndex: 0,
        editorRows: 0,
        allowNewItems: false,
        editItems: false,
        gridIndex: 6)]
    public bool FromPortal
    {
        get => GetPropertyValue<bool>();
        set => SetPropertyValue(value);
    }
    #endregion // Database properties

    #region Additional properties
    /// <summary>
    /// Gives an empty string rather than null when no member is set.
    /// </summary>
    public override string Header => TransactorId?.Header ?? "";

    /// <summary>
    /// Charges linked to this participant; Paid sums over them.
    /// </summary>
    [Association("FK_tblInstallment_tblEventParticipant")]
    [DevExpress.Xpo.MemberDesignTimeVisibility(false)]
    [XmlIgnore]
    public XPCollection<EventCharge> Charges => GetCollection<EventCharge>();

    /// <summary>
    /// Sums Payments over the charges not marked deleted, loading the collection on read; with no
    /// charges the sum is 0.
    /// </summary>
    [LocalizedDescription(nameof(EventParticipant.Paid), typeof(Localization.Entities.Events.EventParticipant))]
    [PropertySettings(
        allowEdit: true,
        allowView: false,
        isReadOnly: false,
        allowFilter: false,
        allowSort: false,
        sortIndex: 0,
        sortOrder: ColumnSortOrder.None,
        groupIndex: 0,
        editorRows: 0,
        allowNewItems: false,
        editItems: false,
        gridIndex: 10)]
    public decimal Paid => Charges.Where(charge => !charge.IsDeleted).Sum(charge => charge.Payments);

    /// <summary>
    /// Amount minus Paid when an amount exists, so 100 owed and 30 paid gives 70, and an
    /// overpayment gives a negative value. With no amount, any payment shows as a negative
    /// remainder (20 paid gives -20), and with nothing paid the result is null.
    /// </summary>
    [LocalizedDescription(nameof(EventParticipant.Remain), typeof(Localization.Entities.Events.EventParticipant))]
    [PropertySettings(
        allowEdit: true,
        allowView: false,
        isReadOnly: false,
        allowFilter: false,
        allowSort: false,
        sortIndex: 0,
        sortOrder: ColumnSortOrder.None,
        groupIndex: 0,
        editorRows: 0,
        allowNewItems: false,
        editItems: false,
        gridIndex: 11)]
    public decimal? Remain => Amount is not null ? Amount - Paid : Paid > 0 ? -Paid : null;
    #endregion // Additional properties

    /// <summary>
    /// New participants default to one seat; the IsLoading check keeps objects being loaded from
    /// storage from having their stored Seats overwritten.
    /// </summary>
    public EventParticipant() { if (!IsLoading) Seats = 1; }
    public EventParticipant(Session session) : base(session) { if (!IsLoading) Seats = 1; }

    /// <summary>
    /// EventCharges.Remove receives this participant before the base deletion logic runs.
    /// </summary>
    protected override void OnDeleting()
    {
        EventCharges.Remove(this);
        base.OnDeleting();
    }

    protected override void OnSaving()
    {
        base.OnSaving();
        // Base saving has already run; deleted participants skip the adjustments below.
        if (IsDeleted) return;
        // Asks the event for the next number only while Index is still 0 and an event is set, so a
        // non-zero Index is kept.
        if (Index == 0 && EventId is not null) Index = EventId.NextIndex(this);
        // Seats 2 with single rooms 5 saves as 2, and single rooms -1 as 0. Math.Max keeps the
        // upper bound at 0 or more, so seats -3 give 0 and Math.Clamp never gets a maximum below
        // its minimum, which would throw.
        SingleRooms = Math.Clamp(SingleRooms, 0, Math.Max(Seats, 0));
    }

    #region Object link properties	
    /// <summary>
    /// The getter returns the event's key or null; the setter loads the event with that key from
    /// the session and assigns it.
    /// </summary>
    [NonPersistent]
    [MemberDesignTimeVisibility(false)]
    [Delayed]
    public int? EventRowId
    {
        get => EventId?.EventId;
        set => EventId = Session.GetObjectByKey<Event>(value);
    }

    [NonPersistent]
    [MemberDesignTimeVisibility(false)]
    [Delayed]
    public string EventName => EventId?.Header;

    /// <summary>
    /// The same key-based access for the member, loaded as a Member.
    /// </summary>
    [NonPersistent]
    [MemberDesignTimeVisibility(false)]
    [Delayed]
    public int? TransactorRowId
    {
        get => TransactorId?.TransactorId;
        set => TransactorId = Session.GetObjectByKey<Member>(value);
    }

    [NonPersistent]
    [MemberDesignTimeVisibility(false)]
    [Delayed]
    public string TransactorName => TransactorId?.Header;
    #endregion // Object link properties
}
