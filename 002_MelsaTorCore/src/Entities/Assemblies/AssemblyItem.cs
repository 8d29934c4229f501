/*
 * Stores one agenda item of a general assembly as an XPO record, with its position, title,
 * decision text, three optional vote tallies and a result. When an item is saved and is not being
 * deleted, OnSaving first asks the parent assembly for an index if the item has none. It then
 * clamps each tally so that no saved count is below zero. Read-only members report whether any
 * tally was entered, the total cast and a dated title. Hidden non-persistent members expose the
 * parent by key and by name.
 */
using Framework;
using Framework.Attributes;
using Framework.XPO;
using DevExpress.Data;
using DevExpress.Xpo;
using System.Xml.Serialization;
using MelsaTor.Core.Common.Enums;

namespace MelsaTor.Core.Entities.Assemblies;

/// <summary>
/// Maps to dbo.tblAssemblyItem with optimistic locking off. Deferred deletion is also off, so a
/// delete removes the row instead of only marking it.
/// </summary>
[Persistent("dbo.tblAssemblyItem"), OptimisticLocking(false), DeferredDeletion(false), ClassSettings(false, Icon = "SvgImages/Business Objects/BO_List.svg", TitlePropertyName = nameof(Title)), LicensedModule("secretariat"), HelpPage("general-assembly", "item")]
public class AssemblyItem : StampedDBItem
{
    /// <summary>
    /// The key reads and writes the inherited RecordId, so both names always hold the same value.
    /// Key(true) lets the database generate it.
    /// </summary>
    [Key(true), MemberDesignTimeVisibility(false)]
    public int AssemblyItemId
    {
        get { return base.RecordId; }
        set { base.RecordId = value; }
    }

    /// <summary>
    /// Reference to the owning assembly. PropertySettings names the hidden key and name members,
    /// declared at the end of the class, that stand for it.
    /// </summary>
    [XmlIgnore, LocalizedDescription(nameof(GeneralAssemblyId), typeof(Localization.Entities.Assemblies.AssemblyItem)), Lookup(DisplayProperty = nameof(Framework.XPO.BaseDBItem.Header)), Association("FK_tblAssemblyItem_tblGeneralAssembly"), PropertySettings(nameof(GeneralAssemblyRowId), nameof(GeneralAssemblyName), ExcludeFromCopy = true, VisibleInListView = true, VisibleOnFirstOpen = true)]
    public GeneralAssembly GeneralAssemblyId
    {
        get { return GetPropertyValue<GeneralAssembly>(nameof(GeneralAssemblyId)); }
        set { SetPropertyValue<GeneralAssembly>(nameof(GeneralAssemblyId), value); }
    }

    /// <summary>
    /// Position of the item within its assembly, and the default ascending sort of lists. The value
    /// 0 means not yet numbered, and OnSaving fills it in from the parent.
    /// </summary>
    [LocalizedDescription(nameof(Index), typeof(Localization.Entities.Assemblies.AssemblyItem)), PropertySettings(VisibleInListView = true, VisibleOnFirstOpen = true, VisibleIndex = 0, SortOrderIndex = ColumnSortOrder.Ascending)]
    public int Index
    {
        get { return GetPropertyValue<int>(nameof(Index)); }
        set { SetPropertyValue<int>(nameof(Index), value); }
    }

    /// <summary>
    /// The stored title is limited to 500 characters; the decision below has no length limit.
    /// </summary>
    [LocalizedDescription(nameof(Title), typeof(Localization.Entities.Assemblies.AssemblyItem)), PropertySettings(VisibleInListView = true, VisibleOnFirstOpen = true, VisibleIndex = 1)]
    [Size(500)]
    public string Title
    {
        get { return GetPropertyValue<string>(nameof(Title)); }
        set { SetPropertyValue<string>(nameof(Title), value); }
    }

    [LocalizedDescription(nameof(Decision), typeof(Localization.Entities.Assemblies.AssemblyItem)), PropertySettings(VisibleInListView = true, VisibleOnFirstOpen = true, VisibleIndex = 2)]
    [Size(SizeAttribute.Unlimited)]
    public string Decision
    {
        get { return GetPropertyValue<string>(nameof(Decision)); }
        set { SetPropertyValue<string>(nameof(Decision), value); }
    }

    /// <summary>
    /// Each tally is nullable, so "not entered" (null) is kept apart from an actual count of 0.
    /// HasVotes and VotesCast both depend on that difference.
    /// </summary>
    [LocalizedDescription(nameof(VotesFor), typeof(Localization.Entities.Assemblies.AssemblyItem)), PropertySettings(VisibleInListView = true, VisibleOnFirstOpen = true, VisibleIndex = 3)]
    public int? VotesFor
    {
        get { return GetPropertyValue<int?>(nameof(VotesFor)); }
        set { SetPropertyValue<int?>(nameof(VotesFor), value); }
    }

    [LocalizedDescription(nameof(VotesAgainst), typeof(Localization.Entities.Assemblies.AssemblyItem)), PropertySettings(VisibleInListView = true, VisibleOnFirstOpen = true, VisibleIndex = 4)]
    public int? VotesAgainst
    {
        get { return GetPropertyValue<int?>(nameof(VotesAgainst)); }
        set { SetPropertyValue<int?>(nameof(VotesAgainst), value); }
    }

    [LocalizedDescription(nameof(VotesBlank), typeof(Localization.Entities.Assemblies.AssemblyItem)), PropertySettings(VisibleInListView = true, VisibleOnFirstOpen = true, VisibleIndex = 5)]
    public int? VotesBlank
    {
        get { return GetPropertyValue<int?>(nameof(VotesBlank)); }
        set { SetPropertyValue<int?>(nameof(VotesBlank), value); }
    }

    [LocalizedDescription(nameof(Result), typeof(Localization.Entities.Assemblies.AssemblyItem)), PropertySettings(VisibleInListView = true, VisibleOnFirstOpen = true, VisibleIndex = 6)]
    public AssemblyItemResult Result
    {
        get { return GetPropertyValue<AssemblyItemResult>(nameof(Result)); }
        set { SetPropertyValue<AssemblyItemResult>(nameof(Result), value); }
    }

    /// <summary>
    /// True as soon as any single tally is set, even to 0. VotesCast counts a missing tally as 0,
    /// so For 12, Against null and Blank 3 give 15.
    /// </summary>
    public bool HasVotes => VotesFor != null || VotesAgainst != null || VotesBlank != null;
    public int VotesCast => VotesFor.GetValueOrDefault() + VotesAgainst.GetValueOrDefault() + VotesBlank.GetValueOrDefault();
    /// <summary>
    /// Display header is the bare title; DatedTitle adds the meeting date only when a parent is
    /// set.
    /// </summary>
    public override string Header => Title;
    /// <summary>The item's title, prefixed with the date of the meeting it was voted at.</summary>
    public string DatedTitle => GeneralAssemblyId is { } parent ? $"{parent.FirstCall:dd/MM/yyyy} · {Title}" : Title;
    public AssemblyItem() : base() { }
    /// <summary>
    /// Binds the new item to the given XPO session; the parameterless constructor leaves that to
    /// the base class.
    /// </summary>
    public AssemblyItem(Session session) : base(session) { }

    /// <summary>
    /// Runs the base save logic first, then stops for deletions so that an item being removed is
    /// neither renumbered nor changed.
    /// </summary>
    protected override void OnSaving()
    {
        base.OnSaving();

        if (IsDeleted)
        {
            return;
        }

        // Numbers the item only while Index is still 0 and a parent exists. An item without a
        // parent is saved with Index 0. The parent receives this item so it can work out the next
        // number.
        if (Index == 0 && GeneralAssemblyId is { } parent)
        {
            Index = parent.NextItemIndex(this);
        }

        // Applied on every save that is not a delete, so a value entered as -2 is stored as 0,
        // while null stays null.
        VotesFor = NotNegative(VotesFor);
        VotesAgainst = NotNegative(VotesAgainst);
        VotesBlank = NotNegative(VotesBlank);
    }

    /// <summary>
    /// Keeps null as null and raises negative counts to 0: -5 becomes 0 and 7 stays 7.
    /// </summary>
    private static int? NotNegative(int? votes) => votes is { } count ? Math.Max(count, 0) : null;

    /// <summary>
    /// The smallest number of votes forming an absolute majority of those present.
    /// </summary>
    public static int AbsoluteMajority(int present) => present <= 0 ? 0 : (present / 2) + 1;

    #region Obsolete

    /// <summary>
    /// Adds no column. The getter reads the parent's key, and the setter looks that key up in this
    /// item's own session and assigns the result as the parent.
    /// </summary>
    [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
    public int? GeneralAssemblyRowId
    {
        get { return GeneralAssemblyId?.GeneralAssemblyId; }
        set { GeneralAssemblyId = Session.GetObjectByKey<GeneralAssembly>(value); }
    }

    /// <summary>
    /// Parent's header, or null when no parent is set.
    /// </summary>
    [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
    public string GeneralAssemblyName => GeneralAssemblyId?.Header;

    #endregion
}
