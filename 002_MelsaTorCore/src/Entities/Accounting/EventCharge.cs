/*
 * An installment owed for a participant's place in an event, stored in the parent installment
 * table. Its title, details and income account come from the participant's event. A break anywhere
 * in that chain of references gives null.
 */
using DevExpress.Xpo;
using Framework.Attributes;
using MelsaTor.Core.Entities.Events;
using System.Xml.Serialization;

namespace MelsaTor.Core.Entities.Accounting;

/// <summary>
/// שורת חיוב בגין השתתפות באירוע.
/// </summary>
[MapInheritance(MapInheritanceType.ParentTable)]
[ClassSettings(false, "", nameof(Installment.DateDue)), HelpPage("event", "payments")]
public class EventCharge : Installment
{
    [Association("FK_tblInstallment_tblEventParticipant")]
    [XmlIgnore, PropertySettings("", null, false, false)]
    public EventParticipant EventParticipantId { get => GetPropertyValue<EventParticipant>(); set => SetPropertyValue(value); }

    /// <summary>
    /// The title is trimmed before the due date is added, and the result is trimmed again, so a
    /// missing title leaves only the date with no leading space.
    /// </summary>
    public override string Header => (EventParticipantId?.EventId?.Title?.Trim() + " " + DateDueString).Trim();

    public override string Details => EventParticipantId?.EventId?.Title?.Trim();

    /// <summary>
    /// Replaces the base class's null with the event's accounting category.
    /// </summary>
    public override AccountingCategory IncomeAccount => EventParticipantId?.EventId?.AccountingCategoryId;

    public EventCharge() { }
    public EventCharge(DevExpress.Xpo.Session session) : base(session) { }
}
