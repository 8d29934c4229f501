/*
 * Stores one member's entry on a general assembly's voter roll: section, member, voting right, the
 * read-only amount owed, a new-member flag, the time of qualifying and one present-at stamp for
 * each of three calls. OnChanged keeps Qualified in step with CanVote. Turning the right on for a
 * stored voter stamps the current time, and turning it off clears the stamp. Calls are numbered 1
 * to 3. PresentAt, SetPresent and PresentProperty map that number to the matching stamp. For any
 * other number PresentAt returns null, while the other two throw. Reason and ReasonFor build the
 * localized text that explains why a voter may not vote.
 */
using Framework;
using Framework.Attributes;
using Framework.XPO;
using DevExpress.Data;
using DevExpress.Xpo;
using System.Xml.Serialization;
using MelsaTor.Core.Entities.Transactors;

namespace MelsaTor.Core.Entities.Assemblies;

/// <summary>
/// Maps to dbo.tblAssemblyVoter with optimistic locking and deferred deletion off. The record id
/// serves as the title property.
/// </summary>
[Persistent("dbo.tblAssemblyVoter"), OptimisticLocking(false), DeferredDeletion(false), ClassSettings(false, Icon = "SvgImages/Business Objects/BO_Employee.svg", TitlePropertyName = nameof(AssemblyVoterId)), LicensedModule("secretariat"), HelpPage("general-assembly", "voter")]
public class AssemblyVoter : StampedDBItem
{
    /// <summary>
    /// Shares its value with the inherited RecordId, and the database generates it.
    /// </summary>
    [Key(true), MemberDesignTimeVisibility(false)]
    public int AssemblyVoterId
    {
        get { return base.RecordId; }
        set { base.RecordId = value; }
    }

    [XmlIgnore, LocalizedDescription(nameof(GeneralAssemblyId), typeof(Localization.Entities.Assemblies.AssemblyVoter)), Lookup(DisplayProperty = nameof(Framework.XPO.BaseDBItem.Header)), Association("FK_tblAssemblyVoter_tblGeneralAssembly"), PropertySettings(nameof(GeneralAssemblyRowId), nameof(GeneralAssemblyName), ExcludeFromCopy = true, VisibleInListView = true, VisibleOnFirstOpen = true)]
    public GeneralAssembly GeneralAssemblyId
    {
        get { return GetPropertyValue<GeneralAssembly>(nameof(GeneralAssemblyId)); }
        set { SetPropertyValue<GeneralAssembly>(nameof(GeneralAssemblyId), value); }
    }

    /// <summary>
    /// Section is the first ascending sort of the roll. Within a section, rows are then sorted by
    /// member (see the next property's SortOrderIndex).
    /// </summary>
    [LocalizedDescription(nameof(Section), typeof(Localization.Entities.Assemblies.AssemblyVoter)), PropertySettings(VisibleInListView = true, VisibleOnFirstOpen = true, VisibleIndex = 0, SortOrderIndex = ColumnSortOrder.Ascending)]
    public int Section
    {
        get { return GetPropertyValue<int>(nameof(Section)); }
        set { SetPropertyValue<int>(nameof(Section), value); }
    }

    /// <summary>
    /// Required reference to the member this entry is for. Unlike the assembly reference, it
    /// carries no Association.
    /// </summary>
    [XmlIgnore, LocalizedDescription(nameof(TransactorId), typeof(Localization.Entities.Assemblies.AssemblyVoter)), Lookup(DisplayProperty = nameof(Framework.XPO.BaseDBItem.Header)), PropertySettings(nameof(TransactorRowId), nameof(TransactorName), IsRequired = true, ExcludeFromCopy = true, VisibleInListView = true, VisibleOnFirstOpen = true, VisibleIndex = 1, SortOrderIndex = ColumnSortOrder.Ascending)]
    public Member TransactorId
    {
        get { return GetPropertyValue<Member>(nameof(TransactorId)); }
        set { SetPropertyValue<Member>(nameof(TransactorId), value); }
    }

    /// <summary>
    /// Changing this flag triggers the Qualified bookkeeping in OnChanged, and a false value makes
    /// Reason non-empty.
    /// </summary>
    [LocalizedDescription(nameof(CanVote), typeof(Localization.Entities.Assemblies.AssemblyVoter)), PropertySettings(VisibleInListView = true, VisibleOnFirstOpen = true, VisibleIndex = 2)]
    public bool CanVote
    {
        get { return GetPropertyValue<bool>(nameof(CanVote)); }
        set { SetPropertyValue<bool>(nameof(CanVote), value); }
    }

    /// <summary>
    /// Read-only in the UI and shown with two decimals. Any amount above 0 adds the owed text to
    /// ReasonFor.
    /// </summary>
    [LocalizedDescription(nameof(Owed), typeof(Localization.Entities.Assemblies.AssemblyVoter)), PropertySettings(VisibleInListView = true, VisibleOnFirstOpen = true, VisibleIndex = 3, AllowEdit = false, Format = "n2")]
    public decimal Owed
    {
        get { return GetPropertyValue<decimal>(nameof(Owed)); }
        set { SetPropertyValue<decimal>(nameof(Owed), value); }
    }

    /// <summary>
    /// Read-only flag. When set, it adds the new-member text to ReasonFor, which quotes the
    /// assembly's MinimumMonths.
    /// </summary>
    [LocalizedDescription(nameof(NewMember), typeof(Localization.Entities.Assemblies.AssemblyVoter)), PropertySettings(VisibleInListView = true, VisibleOnFirstOpen = true, VisibleIndex = 4, AllowEdit = false)]
    public bool NewMember
    {
        get { return GetPropertyValue<bool>(nameof(NewMember)); }
        set { SetPropertyValue<bool>(nameof(NewMember), value); }
    }

    /// <summary>
    /// Within this class, OnChanged is the only code that sets or clears this value, and it follows
    /// every real change of CanVote.
    /// </summary>
    [LocalizedDescription(nameof(Qualified), typeof(Localization.Entities.Assemblies.AssemblyVoter)), PropertySettings(VisibleInListView = true, VisibleOnFirstOpen = true, VisibleIndex = 5, AllowEdit = false)]
    public DateTime? Qualified
    {
        get { return GetPropertyValue<DateTime?>(nameof(Qualified)); }
        set { SetPropertyValue<DateTime?>(nameof(Qualified), value); }
    }

    /// <summary>
    /// One stamp per call; null means the voter was not counted present at that call. SetPresent
    /// and PresentAt reach these by call number.
    /// </summary>
    [LocalizedDescription(nameof(PresentFirstCall), typeof(Localization.Entities.Assemblies.AssemblyVoter)), PropertySettings(VisibleInListView = true, VisibleOnFirstOpen = true, VisibleIndex = 6, AllowEdit = false)]
    public DateTime? PresentFirstCall
    {
        get { return GetPropertyValue<DateTime?>(nameof(PresentFirstCall)); }
        set { SetPropertyValue<DateTime?>(nameof(PresentFirstCall), value); }
    }

    [LocalizedDescription(nameof(PresentSecondCall), typeof(Localization.Entities.Assemblies.AssemblyVoter)), PropertySettings(VisibleInListView = true, VisibleOnFirstOpen = true, VisibleIndex = 7, AllowEdit = false)]
    public DateTime? PresentSecondCall
    {
        get { return GetPropertyValue<DateTime?>(nameof(PresentSecondCall)); }
        set { SetPropertyValue<DateTime?>(nameof(PresentSecondCall), value); }
    }

    [LocalizedDescription(nameof(PresentThirdCall), typeof(Localization.Entities.Assemblies.AssemblyVoter)), PropertySettings(VisibleInListView = true, VisibleOnFirstOpen = true, VisibleIndex = 8, AllowEdit = false)]
    public DateTime? PresentThirdCall
    {
        get { return GetPropertyValue<DateTime?>(nameof(PresentThirdCall)); }
        set { SetPropertyValue<DateTime?>(nameof(PresentThirdCall), value); }
    }

    [LocalizedDescription(nameof(Notes), typeof(Localization.Entities.Assemblies.AssemblyVoter)), PropertySettings(VisibleInListView = true, VisibleOnFirstOpen = true, VisibleIndex = 9)]
    [Size(500)]
    public string Notes
    {
        get { return GetPropertyValue<string>(nameof(Notes)); }
        set { SetPropertyValue<string>(nameof(Notes), value); }
    }

    /// <summary>
    /// Computed and not stored. It is empty while the voter may vote. Otherwise ReasonFor is called
    /// with the parent's MinimumMonths, or 0 when no assembly is set.
    /// </summary>
    [NonPersistent, LocalizedDescription(nameof(Reason), typeof(Localization.Entities.Assemblies.AssemblyVoter)), PropertySettings(VisibleInListView = true, VisibleOnFirstOpen = false, VisibleIndex = 10)]
    public string Reason => CanVote ? string.Empty : ReasonFor(Owed, NewMember, GeneralAssemblyId?.MinimumMonths ?? 0);
    /// <summary>
    /// Header is the member's header, or null when no member is set.
    /// </summary>
    public override string Header => TransactorId?.Header;
    public AssemblyVoter() : base() { }
    public AssemblyVoter(Session session) : base(session) { }

    /// <summary>
    /// Reacts only to real changes of CanVote, so that Qualified records when the voting right was
    /// granted.
    /// </summary>
    protected override void OnChanged(string propertyName, object oldValue, object newValue)
    {
        base.OnChanged(propertyName, oldValue, newValue);

        // Skips changes made while the record loads from the database, changes to any other
        // property, and assignments that leave the value unchanged. Without this, loading could
        // restamp Qualified.
        if (IsLoading || propertyName != nameof(CanVote) || Equals(oldValue, newValue))
        {
            return;
        }

        // Stamps only when the right is switched on, no stamp exists yet, and the record is not
        // new according to IsNew(null). A voter still being created therefore gets no stamp, and
        // an existing stamp is kept.
        if (CanVote && Qualified == null && !IsNew(null))
        {
            Qualified = DateTime.Now;
        }
        else if (!CanVote)
        {
            // Switching the right off always clears the stamp. Switching it back on for a stored
            // voter then sets a fresh time.
            Qualified = null;
        }
    }

    /// <summary>
    /// The present-at stamp of the 1st/2nd/3rd call, or null if the call is neither of them.
    /// </summary>
    public DateTime? PresentAt(int call) => call switch
    {
        1 => PresentFirstCall,
        2 => PresentSecondCall,
        3 => PresentThirdCall,
        _ => null,
    };

    /// <summary>
    /// Records, or clears, that the voter was counted as present at the 1st/2nd/3rd call.
    /// </summary>
    public void SetPresent(int call, DateTime? time)
    {
        // Writes the stamp for the given call, and passing null clears it.
        switch (call)
        {
            case 1:
                PresentFirstCall = time;
                break;

            case 2:
                PresentSecondCall = time;
                break;

            case 3:
                PresentThirdCall = time;
                break;

            default:
                // Any call number outside 1 to 3 throws here, whereas PresentAt returns null for
                // the same input. A bad write therefore fails instead of being ignored.
                throw new ArgumentOutOfRangeException(nameof(call));
        }
    }

    /// <summary>
    /// The name of the present-at property of the 1st/2nd/3rd call.
    /// </summary>
    public static string PresentProperty(int call) => call switch
    {
        1 => nameof(PresentFirstCall),
        2 => nameof(PresentSecondCall),
        3 => nameof(PresentThirdCall),
        _ => throw new ArgumentOutOfRangeException(nameof(call)),
    };

    /// <summary>
    /// Static, so callers can build the text without a voter. Each cause that applies adds one
    /// localized string: owed above 0 formats the amount, and newMember formats minimumMonths. The
    /// strings are joined with " · ". For example, owed 25.50 with newMember true gives both texts,
    /// separated by " · ".
    /// </summary>
    public static string ReasonFor(decimal owed, bool newMember, int minimumMonths)
    {
        var reasons = new List<string>();
        if (owed > 0) reasons.Add(string.Format(Localization.Entities.Assemblies.AssemblyVoter.ReasonOwed, owed));
        if (newMember) reasons.Add(string.Format(Localization.Entities.Assemblies.AssemblyVoter.ReasonNewMember, minimumMonths));
        // With owed at 0 or less and newMember false, no cause is collected and the general
        // ReasonDecided text is returned instead.
        return reasons.Count > 0 ? string.Join(" · ", reasons) : Localization.Entities.Assemblies.AssemblyVoter.ReasonDecided;
    }

    #region Obsolete
    /// <summary>
    /// Adds no column. The getter gives the assembly's key, and the setter looks that key up in
    /// this voter's own session.
    /// </summary>
    [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
    public int? GeneralAssemblyRowId
    {
        get { return GeneralAssemblyId?.GeneralAssemblyId; }
        set { GeneralAssemblyId = Session.GetObjectByKey<GeneralAssembly>(value); }
    }

    [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
    public string GeneralAssemblyName => GeneralAssemblyId?.Header;

    /// <summary>
    /// Same pattern for the member: the getter reads the member's TransactorId, and the setter
    /// fetches a Member by that key from the same session.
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
