/*
 * Stores one list in an election: its name, its vote total, a hand-entered tie-break value and the
 * candidates standing on it. Seats is not stored and is taken from the election's count on each
 * read. Saving fills in a missing position and passes the votes through Election.NotNegative, and
 * deleting a list first detaches its candidates so they remain without it.
 */
using System.Linq;
using System.Xml.Serialization;
using DevExpress.Data;
using DevExpress.Xpo;
using Framework.Attributes;
using Framework.XPO;
using MelsaTor.Core.Localization.Entities.Assemblies;

namespace MelsaTor.Core.Entities.Assemblies;

[Persistent("dbo.tblElectionList")]
[OptimisticLocking(false)]
[DeferredDeletion(false)]
[ClassSettings(false, "SvgImages/Business Objects/BO_List.svg", nameof(Name))]
[LicensedModule("secretariat")]
[HelpPage("election", "slate")]
public class ElectionList : StampedDBItem
{
    public ElectionList()
    {
    }

    public ElectionList(Session session) : base(session)
    {
    }

    #region Properties

    [Key(true)]
    [MemberDesignTimeVisibility(false)]
    public int ElectionListId { get => RecordId; set => RecordId = value; }

    [XmlIgnore]
    [LocalizedDescription(nameof(ElectionId), typeof(Localization.Entities.Assemblies.ElectionList))]
    [Lookup(DisplayProperty = nameof(Header))]
    [Association("FK_tblElectionList_tblElection")]
    [PropertySettings(nameof(ElectionRowId), nameof(ElectionName), false, true, false, false, true,
        indexForEditor: 20)]
    public Election? ElectionId { get => GetPropertyValue<Election>(); set => SetPropertyValue(value); }

    [LocalizedDescription(nameof(Index), typeof(Localization.Entities.Assemblies.ElectionList))]
    [PropertySettings(indexForEditor: 0, groupIndex: ColumnSortOrder.Ascending)]
    public int Index { get => GetPropertyValue<int>(); set => SetPropertyValue(value); }

    [LocalizedDescription(nameof(Name), typeof(Localization.Entities.Assemblies.ElectionList))]
    [Size(200)]
    [PropertySettings(indexForEditor: 1)]
    public string? Name { get => GetPropertyValue<string>(); set => SetPropertyValue(value); }

    [LocalizedDescription(nameof(Votes), typeof(Localization.Entities.Assemblies.ElectionList))]
    [PropertySettings(indexForEditor: 2)]
    public int? Votes { get => GetPropertyValue<int?>(); set => SetPropertyValue(value); }

    [LocalizedDescription(nameof(TieBreak), typeof(Localization.Entities.Assemblies.ElectionList))]
    [PropertySettings(indexForEditor: 4)]
    public int? TieBreak { get => GetPropertyValue<int?>(); set => SetPropertyValue(value); }

    [LocalizedDescription(nameof(Seats), typeof(Localization.Entities.Assemblies.ElectionList))]
    [PropertySettings(allowEdit: false, indexForEditor: 3)]
    public int Seats => ElectionId?.Count().SeatsOf(this) ?? 0;

    [Association("FK_tblElectionCandidate_tblElectionList")]
    [XmlIgnore]
    [MemberDesignTimeVisibility(false)]
    public XPCollection<ElectionCandidate> Candidates => GetCollection<ElectionCandidate>();

    [NonPersistent]
    [Delayed]
    [MemberDesignTimeVisibility(false)]
    public int? ElectionRowId { get => ElectionId?.ElectionId; set => ElectionId = Session.GetObjectByKey<Election>(value); }

    [NonPersistent]
    [Delayed]
    [MemberDesignTimeVisibility(false)]
    public string? ElectionName => ElectionId?.Header;

    public override string? Header => Name;

    #endregion

    #region Events

    protected override void OnSaving()
    {
        base.OnSaving();
        if (IsDeleted) return;

        // As with candidates, 0 marks an unassigned position, which the election fills with its
        // next list index.
        if (Index == 0 && ElectionId != null)
            Index = ElectionId.NextListIndex(this);

        Votes = Election.NotNegative(Votes);
    }

    protected override void OnDeleting()
    {
        // The collection is copied first because clearing each candidate's list reference removes
        // it from Candidates, which would otherwise change the collection while it is being
        // walked; the candidates themselves are kept and only unlinked.
        foreach (ElectionCandidate candidate in Candidates.ToList()) 
            candidate.ElectionListId = null;
        // Runs after the unlinking, so the base deletion no longer finds candidates pointing at
        // this list.
        base.OnDeleting();
    }

    #endregion
}
