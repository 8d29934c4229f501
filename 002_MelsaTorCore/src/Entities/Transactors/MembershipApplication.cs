/*
 * Stores one membership application as a persisted XPO record and moves it from waiting to
 * approved or rejected. SamePerson and Checks query existing members and other waiting
 * applications for matching tax number, AMKA, contact details or name and birth date, and turn the
 * hits into text for staff. Approve writes the applicant's details into a new or existing Member
 * and saves it before recording the decision. Reject records a trimmed reason. Both run
 * EnsureWaiting first, so only a waiting application is ever decided. Static criteria, filters and
 * a counter serve lists and badges, and non-persistent id and name properties let grids edit the
 * lookup references.
 */
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using Framework;
using Framework.Attributes;
using Framework.Entities.Filters;
using Framework.Enums;
using Framework.Exceptions;
using Framework.XPO;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities.Registries;
using MelsaTor.Core.Entities.Satellites;
using MelsaTor.Core.Objects.Exceptions;
using System.Xml.Serialization;
using MembershipApplicationResources = MelsaTor.Core.Localization.Entities.Transactors.MembershipApplication;

namespace MelsaTor.Core.Entities.Transactors;

/// <summary>
/// Membership application awaiting a staff decision.
/// </summary>
[DevExpress.Xpo.Persistent("dbo.tblMembershipApplication")]
[OptimisticLocking(false)]
[DeferredDeletion(false)]
[ClassSettings(false, "SvgImages/Business Objects/BO_Customer.svg", nameof(MembershipApplicationId))]
public class MembershipApplication : StampedDBItem
{
    /// <summary>
    /// The key is generated on insert and lives in the base class's RecordId, so
    /// MembershipApplicationId and RecordId always hold the same value.
    /// </summary>
    [Key(true), MemberDesignTimeVisibility(false)]
    public int MembershipApplicationId
    {
        get { return RecordId; }
        set { RecordId = value; }
    }

    #region Property

    /// <summary>
    /// Date is the column with a descending sort, and CountWaiting takes its minimum over waiting
    /// rows as the age of the oldest request.
    /// </summary>
    [LocalizedDescription(nameof(Date), typeof(MembershipApplicationResources)),
     PropertySettings("", 1, ColumnSortOrder.Descending)]
    public DateTime Date { get { return GetPropertyValue<DateTime>(nameof(Date)); } set { SetPropertyValue(nameof(Date), value); } }

    /// <summary>
    /// Approve sets this to Approved and Reject to Rejected. Both do so only after EnsureWaiting
    /// has confirmed it is still Waiting.
    /// </summary>
    [LocalizedDescription(nameof(Status), typeof(MembershipApplicationResources)), PropertySettings("", 2)]
    public MemberChangeStatus Status { get { return GetPropertyValue<MemberChangeStatus>(nameof(Status)); } set { SetPropertyValue(nameof(Status), value); } }

    [LocalizedDescription(nameof(LastName), typeof(MembershipApplicationResources)), Size(100), PropertySettings("", 3)]
    public string LastName { get { return GetPropertyValue<string>(nameof(LastName)); } set { SetPropertyValue(nameof(LastName), value); } }

    [LocalizedDescription(nameof(FirstName), typeof(MembershipApplicationResources)), Size(100), PropertySettings("", 4)]
    public string FirstName { get { return GetPropertyValue<string>(nameof(FirstName)); } set { SetPropertyValue(nameof(FirstName), value); } }

    [LocalizedDescription(nameof(FatherName), typeof(MembershipApplicationResources)), Size(100), PropertySettings("", 5, false)]
    public string FatherName { get { return GetPropertyValue<string>(nameof(FatherName)); } set { SetPropertyValue(nameof(FatherName), value); } }

    [LocalizedDescription(nameof(DateOfBirth), typeof(MembershipApplicationResources)), PropertySettings("", 6, false)]
    public DateTime? DateOfBirth { get { return GetPropertyValue<DateTime?>(nameof(DateOfBirth)); } set { SetPropertyValue(nameof(DateOfBirth), value); } }

    [LocalizedDescription(nameof(IDNumber), typeof(MembershipApplicationResources)), Size(100), PropertySettings("", 7, false)]
    public string IDNumber { get { return GetPropertyValue<string>(nameof(IDNumber)); } set { SetPropertyValue(nameof(IDNumber), value); } }

    /// <summary>
    /// SamePerson searches the tax number first, and the Checks query for other waiting requests
    /// also uses it as a key.
    /// </summary>
    [LocalizedDescription(nameof(TaxNumber), typeof(MembershipApplicationResources)), Size(100), PropertySettings("", 8)]
    public string TaxNumber { get { return GetPropertyValue<string>(nameof(TaxNumber)); } set { SetPropertyValue(nameof(TaxNumber), value); } }

    /// <summary>
    /// This is the second exact key in SamePerson. It is searched after the tax number, so a member
    /// found by both keeps the tax-number reason.
    /// </summary>
    [LocalizedDescription(nameof(AMKA), typeof(MembershipApplicationResources)), Size(100), PropertySettings("", 9, false)]
    public string AMKA { get { return GetPropertyValue<string>(nameof(AMKA)); } set { SetPropertyValue(nameof(AMKA), value); } }

    /// <summary>
    /// In Checks this is a contact key ORed with Email. In Approve, Newer lets a non-blank value
    /// here replace the member's mobile.
    /// </summary>
    [LocalizedDescription(nameof(Mobile), typeof(MembershipApplicationResources)), Size(100), PropertySettings("", 10)]
    public string Mobile { get { return GetPropertyValue<string>(nameof(Mobile)); } set { SetPropertyValue(nameof(Mobile), value); } }

    /// <summary>
    /// Approve compares this without regard to case. Only a real change replaces the member's
    /// address and marks it Untrusted.
    /// </summary>
    [LocalizedDescription(nameof(Email), typeof(MembershipApplicationResources)), Size(100), PropertySettings("", 11)]
    public string Email { get { return GetPropertyValue<string>(nameof(Email)); } set { SetPropertyValue(nameof(Email), value); } }

    [LocalizedDescription(nameof(Phone), typeof(MembershipApplicationResources)), Size(100), PropertySettings("", 12, false)]
    public string Phone { get { return GetPropertyValue<string>(nameof(Phone)); } set { SetPropertyValue(nameof(Phone), value); } }

    /// <summary>
    /// Approve copies Address, Area, PostCode and City as one block, and only when Address or City
    /// is non-blank.
    /// </summary>
    [LocalizedDescription(nameof(Address), typeof(MembershipApplicationResources)), Size(100), PropertySettings("", 13, false)]
    public string Address { get { return GetPropertyValue<string>(nameof(Address)); } set { SetPropertyValue(nameof(Address), value); } }

    [LocalizedDescription(nameof(Area), typeof(MembershipApplicationResources)), Size(100), PropertySettings("", 14, false)]
    public string Area { get { return GetPropertyValue<string>(nameof(Area)); } set { SetPropertyValue(nameof(Area), value); } }

    [LocalizedDescription(nameof(PostCode), typeof(MembershipApplicationResources)), Size(100), PropertySettings("", 15, false)]
    public string PostCode { get { return GetPropertyValue<string>(nameof(PostCode)); } set { SetPropertyValue(nameof(PostCode), value); } }

    [LocalizedDescription(nameof(City), typeof(MembershipApplicationResources)), Size(100), PropertySettings("", 16, false)]
    public string City { get { return GetPropertyValue<string>(nameof(City)); } set { SetPropertyValue(nameof(City), value); } }

    /// <summary>
    /// Despite its name this holds the Sector object, not a number. SectorRowId and SectorName,
    /// named in the settings, give grids its id and display name.
    /// </summary>
    [XmlIgnore, Lookup, PropertySettings("SectorRowId", "SectorName", 17, false)]
    public Sector SectorId { get { return GetPropertyValue<Sector>(nameof(SectorId)); } set { SetPropertyValue(nameof(SectorId), value); } }

    [XmlIgnore, Lookup, PropertySettings("LocationRowId", "LocationName", 18)]
    public Location LocationId { get { return GetPropertyValue<Location>(nameof(LocationId)); } set { SetPropertyValue(nameof(LocationId), value); } }

    [XmlIgnore, Lookup, PropertySettings("WorkRelationshipRowId", "WorkRelationshipName", 19, false)]
    public WorkRelationship WorkRelationshipId { get { return GetPropertyValue<WorkRelationship>(nameof(WorkRelationshipId)); } set { SetPropertyValue(nameof(WorkRelationshipId), value); } }

    [LocalizedDescription(nameof(PayrollCode), typeof(MembershipApplicationResources)), Size(100), PropertySettings("", 20, false)]
    public string PayrollCode { get { return GetPropertyValue<string>(nameof(PayrollCode)); } set { SetPropertyValue(nameof(PayrollCode), value); } }

    [LocalizedDescription(nameof(Consent), typeof(MembershipApplicationResources)), PropertySettings("", 21, false)]
    public bool Consent { get { return GetPropertyValue<bool>(nameof(Consent)); } set { SetPropertyValue(nameof(Consent), value); } }

    [LocalizedDescription(nameof(ConsentText), typeof(MembershipApplicationResources)), Size(SizeAttribute.Unlimited), PropertySettings("", 22, false, true)]
    public string ConsentText { get { return GetPropertyValue<string>(nameof(ConsentText)); } set { SetPropertyValue(nameof(ConsentText), value); } }

    [LocalizedDescription(nameof(Notes), typeof(MembershipApplicationResources)), Size(1000), PropertySettings("", 23, false, true)]
    public string Notes { get { return GetPropertyValue<string>(nameof(Notes)); } set { SetPropertyValue(nameof(Notes), value); } }

    /// <summary>
    /// Approve sets this to the member it created or updated, which links a decided application to
    /// its member.
    /// </summary>
    [XmlIgnore, Lookup(DisplayProperty = nameof(Member.Header)), LocalizedDescription(nameof(TransactorId), typeof(MembershipApplicationResources)),
     PropertySettings("TransactorRowId", "TransactorName", 24)]
    public Member TransactorId { get { return GetPropertyValue<Member>(nameof(TransactorId)); } set { SetPropertyValue(nameof(TransactorId), value); } }

    /// <summary>
    /// Set from the local clock by Approve and Reject, separately from the registration date the
    /// caller passes to Approve.
    /// </summary>
    [LocalizedDescription(nameof(DateDecided), typeof(MembershipApplicationResources)), PropertySettings("", 25, false)]
    public DateTime? DateDecided { get { return GetPropertyValue<DateTime?>(nameof(DateDecided)); } set { SetPropertyValue(nameof(DateDecided), value); } }

    /// <summary>
    /// Only Reject writes this. It is stored trimmed, or null when the given text is blank.
    /// </summary>
    [LocalizedDescription(nameof(Reason), typeof(MembershipApplicationResources)), Size(1000), PropertySettings("", 26, false, true)]
    public string Reason { get { return GetPropertyValue<string>(nameof(Reason)); } set { SetPropertyValue(nameof(Reason), value); } }

    [XmlIgnore, Lookup(DisplayProperty = nameof(Registry.Subject)), LocalizedDescription(nameof(RegistryId), typeof(MembershipApplicationResources)),
     PropertySettings("RegistryRowId", "RegistryName", 27, false)]
    public Registry RegistryId { get { return GetPropertyValue<Registry>(nameof(RegistryId)); } set { SetPropertyValue(nameof(RegistryId), value); } }

    #endregion

    #region Read helpers
    /// <summary>
    /// Missing parts leave stray spaces, which Trim removes. With LastName "A" and FirstName null
    /// the interpolation gives "A ", which becomes "A". With both null the result is empty.
    /// </summary>
    public string FullName => $"{LastName} {FirstName}".Trim();

    /// <summary>
    /// Blank parts are dropped before joining, so an empty FullName leaves only the date. In the
    /// custom format the "/" becomes the current culture's date separator.
    /// </summary>
    public override string Header => string.Join(" ", new[] { FullName, Date.ToString("dd/MM/yyyy") }.Where(s => !string.IsNullOrWhiteSpace(s)));

    #endregion

    public MembershipApplication() { }

    public MembershipApplication(Session session) : base(session) { }

    /// <summary>
    /// All lookups and copies go through this. Null, empty or whitespace-only text becomes null,
    /// and anything else is trimmed, so " 12 " becomes "12".
    /// </summary>
    private static string? Clean(string? value) => string.IsNullOrWhiteSpace(value) ? null : value.Trim();

    /// <summary>A member this application may belong to, and why it was matched.</summary>
    public sealed record Match(Member Member, string Why);

    /// <summary>
    /// Members sharing this application's tax number or AMKA - active members first.
    /// </summary>
    public List<Match> SamePerson()
    {
        // The strongest hits first
        List<Match> found = [];
        // Every lookup compares Trim(col), so a value with whitespace around it still matches
        void FindBy(string property, string? value, string why)
        {
            // The key is cleaned the same way as the column, which Trim() compares on the database
            // side.
            string? v = Clean(value);
            // A blank key runs no query and adds nothing.
            if (v is null) return;
            // Only the property name is placed in the criteria text. The value goes in as a
            // parameter.
            foreach (Member member in new XPCollection<Member>(Session, CriteriaOperator.Parse($"Trim([{property}]) = ?", v)))
                // A member reachable by two roads is still one finding
                if (!found.Any(f => ReferenceEquals(f.Member, member)))
                    found.Add(new Match(member, why));
        }
        // The tax number is searched first, so its reason wins for a member who also matches on
        // AMKA.
        FindBy(nameof(TaxNumber), TaxNumber, MembershipApplicationResources.SameTaxNumber);
        FindBy(nameof(AMKA), AMKA, MembershipApplicationResources.SameAMKA);
        // OrderBy is stable, so active members move to the front and each group keeps its search
        // order. For example, an inactive tax match and an active AMKA match come out with the
        // AMKA match first.
        return found.OrderBy(f => f.Member.IsActive ? 0 : 1).ToList();
    }

    /// <summary>
    /// What staff see on the card - strongest matches first, and the same member
    /// in none of them more than once.
    /// </summary>
    public List<string> Checks()
    {
        // These key matches come first in the result. Their members seed the seen set, so the
        // weaker checks below do not report them again.
        List<Match> same = SamePerson();
        // Exact key matches first; weaker matches below skip the members already listed
        List<string> checks = [.. same.Select(m => string.Format(m.Why, Describe(m.Member)))];
        // Members already reported. It grows during the contact check so the name check skips
        // those members too.
        HashSet<Member> seen = same.Select(m => m.Member).ToHashSet();
        // Email and mobile are ORed into one query, so a member matching both comes back once and
        // gives one line.
        List<CriteriaOperator> keys = [];
        string? email = Clean(Email);
        if (email is not null)
            keys.Add(CriteriaOperator.Parse("Trim([Email]) = ?", email));
        string? mobile = Clean(Mobile);
        if (mobile is not null)
            keys.Add(CriteriaOperator.Parse("Trim([Mobile]) = ?", mobile));
        // With no usable contact value no query runs, because Or over an empty list is never
        // built.
        if (keys.Count > 0)
            foreach (Member member in new XPCollection<Member>(Session, CriteriaOperator.Or(keys)).Where(m => !seen.Contains(m)))
            {
                checks.Add(string.Format(MembershipApplicationResources.SameContact, Describe(member)));
                seen.Add(member);
            }

        // The name check needs birth date, last name and first name all present. The time part of
        // the applicant's birth date is dropped before the comparison.
        if (DateOfBirth is { } birth &&
            Clean(LastName) is { } lastName && Clean(FirstName) is { } firstName)
            foreach (Member member in new XPCollection<Member>(Session,
                         CriteriaOperator.Parse("Trim([LastName]) = ? And Trim([FirstName]) = ? And [DateOfBirth] = ?",
                             lastName, firstName, birth.Date)).Where(m => !seen.Contains(m)))
                checks.Add(string.Format(MembershipApplicationResources.SameName, Describe(member)));

        // Another request still waiting could be the same person applying twice - decided ones are left out
        List<CriteriaOperator> others = [];
        // Only tax number, email and mobile are keys here. A waiting request that matches none of
        // them is not listed.
        string? taxKey = Clean(TaxNumber);
        if (taxKey is not null) others.Add(CriteriaOperator.Parse("Trim([TaxNumber]) = ?", taxKey));
        string? emailKey = Clean(Email);
        if (emailKey is not null) others.Add(CriteriaOperator.Parse("Trim([Email]) = ?", emailKey));
        string? mobileKey = Clean(Mobile);
        if (mobileKey is not null) others.Add(CriteriaOperator.Parse("Trim([Mobile]) = ?", mobileKey));
        // This application is excluded by its own id, and only requests still in Waiting status
        // are considered.
        if (others.Count > 0)
            foreach (MembershipApplication other in new XPCollection<MembershipApplication>(Session,
                         CriteriaOperator.And(CriteriaOperator.Parse("[MembershipApplicationId] <> ? And [Status] = ?",
                             MembershipApplicationId, MemberChangeStatus.Waiting), CriteriaOperator.Or(others))))
                checks.Add(string.Format(MembershipApplicationResources.OtherWaiting, other.MembershipApplicationId, other.Date));

        // Order of lines: key matches (active first), contact matches, name matches, then other
        // waiting requests. The list is empty when nothing matches.
        return checks;
    }

    /// <summary>
    /// A matched member, described as active, as having left (with the date), or as not yet registered.
    /// </summary>
    private static string Describe(Member member) =>
        member.IsActive
            ? string.Format(MembershipApplicationResources.MemberActive, member.Header)
            : member.UnRegisterDate is { } unregistered
                ? string.Format(MembershipApplicationResources.MemberLeft, member.Header, unregistered)
                : string.Format(MembershipApplicationResources.MemberNotYet, member.Header);

    /// <summary>The member already using <paramref name="regCode"/>, if any.</summary>
    public static Member? RegCodeHolder(Session session, string? regCode) =>
        Clean(regCode) is not { } code ? null :
            new XPCollection<Member>(session, CriteriaOperator.Parse("Trim([RegCode]) = ?", code)).FirstOrDefault();

    /// <summary>
    /// Turn the request into a member - the registration date is when the person joined rather than
    /// when staff decided, so it comes from the caller - and return that member.
    /// Fields the member already has are kept rather than overwritten.
    /// </summary>
    /// <param name="existing">Join a member already found for this person rather than create another</param>
    /// <param name="regCode">Registration code for a new member</param>
    public Member Approve(DateTime registerDate, Member? existing = null, string? regCode = null)
    {
        // This runs first, so a decided request throws before any member is created or changed.
        EnsureWaiting();

        // Another member on the same code would fail at the save and leave the request waiting,
        // so it is caught here instead
        if (existing is null &&
            RegCodeHolder(Session, regCode) is { } holder)
            throw new MembershipApplicationRegCodeTakenException(Clean(regCode)!, holder.Header);

        // Fill only what the member is missing - what staff put on him stays
        string? Fill(string? kept, string? given) => Clean(kept) ?? Clean(given);
        // Contact details take the newer value when one was given
        string? Newer(string? kept, string? given) => Clean(given) ?? kept;
        // A new member gets the cleaned code and the date part of registerDate. An existing member
        // keeps its own code, and regCode is ignored.
        Member member = existing ?? new Member(Session)
        {
            RegCode = Clean(regCode),
            RegisterDate = registerDate.Date
        };
        // A member who has left, or was never registered, is registered again from this date;
        // an open registration stays as it is
        if (existing is not null && (Member.HasLeft(existing.UnRegisterDate) || existing.RegisterDate is null))
        {
            // Re-registration happens when Member.HasLeft reports the unregister date as a
            // departure, or when no register date exists. Clearing UnRegisterDate reopens the
            // membership.
            existing.RegisterDate = registerDate.Date;
            existing.UnRegisterDate = null;
        }

        // Fill keeps the member's value when it is non-blank. Kept "A" with given "B" gives "A",
        // and kept " " with given "B" gives "B". The result can still be null when both are blank.
        member.LastName = Fill(member.LastName, LastName)!;
        member.FirstName = Fill(member.FirstName, FirstName)!;
        member.FatherName = Fill(member.FatherName, FatherName);
        // Non-text fields follow the same rule through ??=: they are filled only when the member
        // has none.
        member.DateOfBirth ??= DateOfBirth;
        member.IDNumber = Fill(member.IDNumber, IDNumber);
        member.TaxNumber = Fill(member.TaxNumber, TaxNumber);
        member.AMKA = Fill(member.AMKA, AMKA);
        member.PayrollCode = Fill(member.PayrollCode, PayrollCode);
        member.SectorId ??= SectorId;
        member.LocationId ??= LocationId;
        member.WorkRelationshipId ??= WorkRelationshipId;
        string? email = Clean(Email);
        // A different address is written and its trust reset. The same address in other letter
        // case is left alone, and so is its status.
        if (email is not null && !string.Equals(Clean(member.Email), email, StringComparison.OrdinalIgnoreCase))
        {
            member.Email = email;
            member.EmailStatus = EmailStatus.Untrusted;
        }
        // Newer prefers the applicant's non-blank value. A blank one leaves the member's value
        // exactly as it was, uncleaned.
        member.Mobile = Newer(member.Mobile, Mobile);
        member.Phone = Newer(member.Phone, Phone);
        // All four fields are replaced together, blank ones as null. An application with Address
        // and City but no PostCode therefore clears the member's old post code.
        if (Clean(Address) is not null || Clean(City) is not null)
        {
            member.Address = Clean(Address);
            member.Area = Clean(Area);
            member.PostCode = Clean(PostCode);
            member.City = Clean(City);
        }
        // The member is saved before the application records the link and its decision.
        member.Save();

        TransactorId = member;
        Status = MemberChangeStatus.Approved;
        DateDecided = DateTime.Now;
        Save();

        return member;
    }

    public void Reject(string? reason)
    {
        // The same guard as Approve, so a rejected or approved request cannot be decided again.
        EnsureWaiting();

        Status = MemberChangeStatus.Rejected;
        Reason = Clean(reason);
        DateDecided = DateTime.Now;
        Save();
    }

    /// <summary>A decision stands - only requests still waiting can be approved or rejected</summary>
    private void EnsureWaiting()
    {
        // A new object has no stored row to reload from. A stored one is refreshed, so a decision
        // saved by another session is seen before the status check.
        if (!IsNew())
            // Reloaded to see whether somebody else decided it while the page was open
            Session.Reload(this);
        // A request decided elsewhere throws here, which stops Approve and Reject before they
        // change anything.
        if (Status != MemberChangeStatus.Waiting)
            throw new MembershipApplicationDecidedException();
    }

    #region Filtering and display
    /// <summary>Not yet decided - the inbox shows these, and the start page counts them</summary>
    public static CriteriaOperator WaitingCriteria =>
        CriteriaOperator.Parse("[Status] = ?", MemberChangeStatus.Waiting);

    /// <summary>
    /// Requests still waiting for a staff decision
    /// </summary>
    public static GridViewFilterItem WaitingFilter => new(MembershipApplicationResources.Waiting, string.Empty, WaitingCriteria);

    // The waiting filter first, then one per other status
    public static List<GridViewFilterItem> GridFilters
    {
        get
        {
            // The waiting filter leads. The other statuses follow in the value order
            // Enum.GetValues returns, and each gets a filter on its own status.
            List<GridViewFilterItem> filters = [WaitingFilter];
            filters.AddRange(Enum.GetValues<MemberChangeStatus>()
                .Where(s => s != MemberChangeStatus.Waiting)
                .Select(s => new GridViewFilterItem(s.GetEnumItemCaption(), string.Empty, CriteriaOperator.Parse("[Status] = ?", s))));
            // Each read builds a new list, so callers can change it without affecting later reads.
            return filters;
        }
    }

    /// <summary>How many are waiting and the date of the oldest, for the badge</summary>
    public static (int Count, DateTime? Oldest) CountWaiting(Session session) =>
    (
        Convert.ToInt32(session.Evaluate<MembershipApplication>(CriteriaOperator.Parse("Count()"), WaitingCriteria) ?? 0),
        session.Evaluate<MembershipApplication>(CriteriaOperator.Parse("Min([Date])"), WaitingCriteria) as DateTime?
    );
    #endregion

    #region Link display properties
    // Non-persistent IDs and names for grid/lookup components
    [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
    public int? SectorRowId { get { return SectorId?.SectorId; } set { SectorId = Session.GetObjectByKey<Sector?>(value); } }

    /// <summary>
    /// Read-only name shown next to the sector id. It is null when no sector is set.
    /// </summary>
    [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
    public string? SectorName { get { return SectorId?.Name; } }

    /// <summary>
    /// Row-id properties read the id from the referenced object. Setting one resolves the id
    /// through this session and replaces the persisted reference.
    /// </summary>
    [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
    public int? LocationRowId { get { return LocationId?.LocationId; } set { LocationId = Session.GetObjectByKey<Location?>(value); } }

    /// <summary>
    /// The reference is cast to GenericDBItem so that Name is read through that type.
    /// </summary>
    [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
    public string? LocationName { get { return ((GenericDBItem?)LocationId)?.Name; } }

    [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
    public int? WorkRelationshipRowId
    { get { return WorkRelationshipId?.WorkRelationshipId; } set { WorkRelationshipId = Session.GetObjectByKey<WorkRelationship?>(value); } }

    [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
    public string? WorkRelationshipName { get { return WorkRelationshipId?.Name; } }

    /// <summary>
    /// The member's id is read from its TransactorId property. Setting a value links a member the
    /// same way Approve does.
    /// </summary>
    [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
    public int? TransactorRowId { get { return TransactorId?.TransactorId; } set { TransactorId = Session.GetObjectByKey<Member?>(value); } }

    /// <summary>
    /// Shows the member's Header, which is also the display property of the TransactorId lookup.
    /// </summary>
    [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
    public string? TransactorName { get { return TransactorId?.Header; } }

    [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
    public int? RegistryRowId { get { return RegistryId?.RegistryId; } set { RegistryId = Session.GetObjectByKey<Registry?>(value); } }

    /// <summary>
    /// The registry is displayed by its Subject, which matches the lookup's display property.
    /// </summary>
    [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
    public string? RegistryName { get { return RegistryId?.Subject; } }
    #endregion
}
