/*
 * Stores one candidate in an election, linked to the election, optionally to a list, and to the
 * member who stands. Crosses and TieBreak are entered by hand, while Outcome and Rank are not
 * stored and are read back from the election's count each time they are requested. The nullable
 * row-id and name properties are non-persistent shims that let the editor bind plain keys and
 * display text to the three references. On save, a candidate with no position yet gets the next
 * one from its election, and its crosses are passed through Election.NotNegative.
 */
using System.Xml.Serialization;
using DevExpress.Data;
using DevExpress.Xpo;
using Framework.Attributes;
using Framework.XPO;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities.Transactors;
using MelsaTor.Core.Localization.Entities.Assemblies;

namespace MelsaTor.Core.Entities.Assemblies;

[Persistent("dbo.tblElectionCandidate")]
[OptimisticLocking(false)]
[DeferredDeletion(false)]
[ClassSettings(false, "SvgImages/Business Objects/BO_Employee.svg", nameof(ElectionCandidateId))]
[LicensedModule("secretariat")]
[HelpPage("election", "candidate")]
public class ElectionCandidate : StampedDBItem
{
    public ElectionCandidate()
    {
    }

    public ElectionCandidate(Session session) : base(session)
    {
    }

    #region Properties

    [Key(true)]
    [MemberDesignTimeVisibility(false)]
    public int ElectionCandidateId { get => RecordId; set => RecordId = value; }

    [XmlIgnore]
    [LocalizedDescription(nameof(ElectionId), typeof(Localization.Entities.Assemblies.ElectionCandidate))]
    [Lookup(DisplayProperty = nameof(Header))]
    [Association("FK_tblElectionCandidate_tblElection")]
    [PropertySettings(nameof(ElectionRowId), nameof(ElectionName), false, true, false, false, true,
        indexForEditor: 20)]
    public Election? ElectionId { get => GetPropertyValue<Election>(); set => SetPropertyValue(value); }

    [XmlIgnore]
    [LocalizedDescription(nameof(ElectionListId), typeof(Localization.Entities.Assemblies.ElectionCandidate))]
    [Lookup(DisplayProperty = nameof(Header))]
    [Association("FK_tblElectionCandidate_tblElectionList")]
    [PropertySettings(nameof(ElectionListRowId), nameof(ElectionListName), indexForEditor: 1)]
    public ElectionList? ElectionListId { get => GetPropertyValue<ElectionList>(); set => SetPropertyValue(value); }

    [LocalizedDescription(nameof(Index), typeof(Localization.Entities.Assemblies.ElectionCandidate))]
    [PropertySettings(indexForEditor: 0, groupIndex: ColumnSortOrder.Ascending)]
    public int Index { get => GetPropertyValue<int>(); set => SetPropertyValue(value); }

    [XmlIgnore]
    [LocalizedDescription(nameof(TransactorId), typeof(Localization.Entities.Assemblies.ElectionCandidate))]
    [Lookup(DisplayProperty = nameof(Header))]
    [PropertySettings(nameof(TransactorRowId), nameof(TransactorName), indexForEditor: 2)]
    public Member? TransactorId { get => GetPropertyValue<Member>(); set => SetPropertyValue(value); }

    [LocalizedDescription(nameof(Crosses), typeof(Localization.Entities.Assemblies.ElectionCandidate))]
    [PropertySettings(indexForEditor: 3)]
    public int? Crosses { get => GetPropertyValue<int?>(); set => SetPropertyValue(value); }

    [LocalizedDescription(nameof(TieBreak), typeof(Localization.Entities.Assemblies.ElectionCandidate))]
    [PropertySettings(indexForEditor: 6)]
    public int? TieBreak { get => GetPropertyValue<int?>(); set => SetPropertyValue(value); }

    [LocalizedDescription(nameof(Outcome), typeof(Localization.Entities.Assemblies.ElectionCandidate))]
    [PropertySettings(allowEdit: false, indexForEditor: 4)]
    public ElectionOutcome Outcome => ElectionId?.Count().Of(this).Outcome ?? ElectionOutcome.NotElected;

    [LocalizedDescription(nameof(Rank), typeof(Localization.Entities.Assemblies.ElectionCandidate))]
    [PropertySettings(allowEdit: false, indexForEditor: 5)]
    public int Rank => ElectionId?.Count().Of(this).Rank ?? 0;

    [NonPersistent]
    [Delayed]
    [MemberDesignTimeVisibility(false)]
    public int? ElectionRowId { get => ElectionId?.ElectionId; set => ElectionId = Session.GetObjectByKey<Election>(value); }

    [NonPersistent]
    [Delayed]
    [MemberDesignTimeVisibility(false)]
    public string? ElectionName => ElectionId?.Header;

    [NonPersistent]
    [Delayed]
    [MemberDesignTimeVisibility(false)]
    public int? ElectionListRowId { get => ElectionListId?.ElectionListId; set => ElectionListId = Session.GetObjectByKey<ElectionList>(value); }

    [NonPersistent]
    [Delayed]
    [MemberDesignTimeVisibility(false)]
    public string? ElectionListName => ElectionListId?.Header;

    [NonPersistent]
    [Delayed]
    [MemberDesignTimeVisibility(false)]
    public int? TransactorRowId { get => TransactorId?.TransactorId; set => TransactorId = Session.GetObjectByKey<Member>(value); }

    [NonPersistent]
    [Delayed]
    [MemberDesignTimeVisibility(false)]
    public string? TransactorName => TransactorId?.Header;

    /// <summary>
    /// A candidate is displayed by its member's header, so the header is empty until a member is
    /// chosen.
    /// </summary>
    public override string? Header => TransactorId?.Header;

    #endregion

    #region Events

    protected override void OnSaving()
    {
        base.OnSaving();
        // A deleted object skips the defaults below, because they only matter for rows that will
        // be written.
        if (IsDeleted) return;

        // Index 0 means no position has been assigned yet, so the election supplies the next one
        // and positions follow save order unless set by hand; without an election the index stays
        // 0.
        if (Index == 0 && ElectionId != null)
            Index = ElectionId.NextCandidateIndex(this);

        Crosses = Election.NotNegative(Crosses);
    }

    #endregion
}
