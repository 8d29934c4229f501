/*
 * Persists a general assembly through XPO, with up to three calls that each have a date and a
 * quorum percentage, a roll date, and aggregated voters, agenda items and elections. Both
 * constructors fill defaults for new objects, and OnSaving normalizes the numeric fields before
 * each save. CallDate and QuorumOf map a call number to its fields, and Calls, Required,
 * DuesCutoff, JoinedBy and IsNewMember derive values from them. UpcomingCriteria drives both the
 * grid filter and Next, which loads the earliest assembly that is not finished and whose last
 * scheduled call is today or later.
 */
using Framework.Attributes;
using Framework.Entities.Filters;
using Framework.XPO;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Metadata;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities.Registries;
using MelsaTor.Core.Localization.Entities.Assemblies;

namespace MelsaTor.Core.Entities.Assemblies
{
    [Persistent("dbo.tblGeneralAssembly"), OptimisticLocking(false), DeferredDeletion(false)]
    [ClassSettings(false, SvgImage, nameof(Title))]
    [LicensedModule("secretariat")]
    public class GeneralAssembly : StampedDBItem
    {
        public const string SvgImage = "SvgImages/Business Objects/BO_Department.svg";

        /// <summary>
        /// Upper bound for call numbers used by Calls and by the CurrentCall check in OnSaving.
        /// CallDate and QuorumOf map only 1 to 3, so raising this alone adds call numbers that
        /// always yield null.
        /// </summary>
        public const int MaxCalls = 3;

        [Key(true), MemberDesignTimeVisibility(false)]
        public int GeneralAssemblyId { get => RecordId; set => RecordId = value; }


        [LocalizedDescription(nameof(Title), typeof(Localization.Entities.Assemblies.GeneralAssembly)), Size(200), PropertySettings(EditMask = "", IsReadOnly = true, IsRequired = true, GridIndex = 1)]
        public string Title { get => GetPropertyValue<string>(); set => SetPropertyValue(value); }

        [LocalizedDescription(nameof(Kind), typeof(Localization.Entities.Assemblies.GeneralAssembly)), PropertySettings(EditMask = "", IsReadOnly = true, IsRequired = true, GridIndex = 2, EditorWidth = 200)]
        public GeneralAssemblyKind Kind { get => GetPropertyValue<GeneralAssemblyKind>(); set => SetPropertyValue(value); }

        /// <summary>
        /// Besides being required, FirstCall is the sort key in Next, the fallback date in
        /// UpcomingCriteria and the caption in Header.
        /// </summary>
        [LocalizedDescription(nameof(FirstCall), typeof(Localization.Entities.Assemblies.GeneralAssembly)), PropertySettings(EditMask = "", IsReadOnly = true, IsRequired = true, GridIndex = 3, SortOrder = DevExpress.Data.ColumnSortOrder.Descending, EditorWidth = 150, Format = MelsaTor.Core.Constants.Formats.DateTime)]
        public DateTime FirstCall { get => GetPropertyValue<DateTime>(); set => SetPropertyValue(value); }

        [LocalizedDescription(nameof(Location), typeof(Localization.Entities.Assemblies.GeneralAssembly)), Size(200), PropertySettings(EditMask = "", IsReadOnly = true, IsRequired = true, GridIndex = 4, EditorWidth = 200)]
        public string Location { get => GetPropertyValue<string>(); set => SetPropertyValue(value); }

        [LocalizedDescription(nameof(Status), typeof(Localization.Entities.Assemblies.GeneralAssembly)), PropertySettings(EditMask = "", IsReadOnly = true, IsRequired = true, GridIndex = 5)]
        public GeneralAssemblyStatus Status { get => GetPropertyValue<GeneralAssemblyStatus>(); set => SetPropertyValue(value); }

        [LocalizedDescription(nameof(RollDate), typeof(Localization.Entities.Assemblies.GeneralAssembly)), PropertySettings(EditMask = "", IsReadOnly = true, IsRequired = true, GridIndex = 6, Format = MelsaTor.Core.Constants.Formats.DateOnly, EditorWidth = 150)]
        public DateTime RollDate { get => GetPropertyValue<DateTime>(); set => SetPropertyValue(value); }


        /// <summary>
        /// A null value means the roll is still open; IsRollClosed only tests for a value.
        /// </summary>
        [LocalizedDescription(nameof(RollClosed), typeof(Localization.Entities.Assemblies.GeneralAssembly)), PropertySettings(EditMask = "", IsReadOnly = true, GridIndex = 7, Format = MelsaTor.Core.Constants.Formats.DateTime, EditorWidth = 180) ]
        public DateTime? RollClosed { get => GetPropertyValue<DateTime?>(); set => SetPropertyValue(value); }

        [LocalizedDescription(nameof(SecondCall), typeof(Localization.Entities.Assemblies.GeneralAssembly)), PropertySettings(EditMask = "", GridIndex = 8, Format = MelsaTor.Core.Constants.Formats.DateTime, EditorWidth = 150)]
        public DateTime? SecondCall { get => GetPropertyValue<DateTime?>(); set => SetPropertyValue(value); }

        [LocalizedDescription(nameof(ThirdCall), typeof(Localization.Entities.Assemblies.GeneralAssembly)), PropertySettings(EditMask = "", GridIndex = 9, Format = MelsaTor.Core.Constants.Formats.DateTime, EditorWidth = 150)]
        public DateTime? ThirdCall { get => GetPropertyValue<DateTime?>(); set => SetPropertyValue(value); }

        /// <summary>
        /// Quorums are stored as whole percentages, clamped to 0 to 100 on save, because Required
        /// divides them by 100.
        /// </summary>
        [LocalizedDescription(nameof(FirstQuorum), typeof(Localization.Entities.Assemblies.GeneralAssembly)), PropertySettings(EditMask = "P0;p", GridIndex = 10, EditorWidth = 120)]
        public decimal? FirstQuorum { get => GetPropertyValue<decimal?>(); set => SetPropertyValue(value); }

        [LocalizedDescription(nameof(SecondQuorum), typeof(Localization.Entities.Assemblies.GeneralAssembly)), PropertySettings(EditMask = "P0;p", GridIndex = 11, EditorWidth = 120)]
        public decimal? SecondQuorum { get => GetPropertyValue<decimal?>(); set => SetPropertyValue(value); }

        [LocalizedDescription(nameof(ThirdQuorum), typeof(Localization.Entities.Assemblies.GeneralAssembly)), PropertySettings(EditMask = "P0;p", GridIndex = 12, EditorWidth = 120)]
        public decimal? ThirdQuorum { get => GetPropertyValue<decimal?>(); set => SetPropertyValue(value); }


        /// <summary>
        /// One-based index into the three calls; OnSaving resets it to 1 when it is out of range or
        /// its call has no date.
        /// </summary>
        [LocalizedDescription(nameof(CurrentCall), typeof(Localization.Entities.Assemblies.GeneralAssembly)), PropertySettings(EditMask = "", GridIndex = 13)]
        public int CurrentCall { get => GetPropertyValue<int>(); set => SetPropertyValue(value); }


        [LocalizedDescription(nameof(MinimumMonths), typeof(Localization.Entities.Assemblies.GeneralAssembly)), PropertySettings(EditMask = "d0;-d0", IsRequired = true, GridIndex = 14, EditorWidth = 150)]
        public int MinimumMonths { get => GetPropertyValue<int>(); set => SetPropertyValue(value); }

        [LocalizedDescription(nameof(GraceMonths), typeof(Localization.Entities.Assemblies.GeneralAssembly)), PropertySettings(EditMask = "d0;-d0", IsRequired = true, GridIndex = 15, EditorWidth = 150)]
        public int GraceMonths { get => GetPropertyValue<int>(); set => SetPropertyValue(value); }

        [LocalizedDescription(nameof(PayAtDoor), typeof(Localization.Entities.Assemblies.GeneralAssembly)), PropertySettings(EditMask = "", IsRequired = true, GridIndex = 16, EditorWidth = 120)]
        public bool PayAtDoor { get => GetPropertyValue<bool>(); set => SetPropertyValue(value); }

        [LocalizedDescription(nameof(Sections), typeof(Localization.Entities.Assemblies.GeneralAssembly)), PropertySettings(EditMask = "d0;-d0", IsRequired = true, GridIndex = 17, EditorWidth = 80)]
        public int Sections { get => GetPropertyValue<int>(); set => SetPropertyValue(value); }

        [LocalizedDescription(nameof(ShowOnPortal), typeof(Localization.Entities.Assemblies.GeneralAssembly)), PropertySettings(EditMask = "", IsRequired = true, GridIndex = 17, EditorWidth = 120)]
        public bool ShowOnPortal { get => GetPropertyValue<bool>(); set => SetPropertyValue(value); }

        [LocalizedDescription(nameof(Notes), typeof(Localization.Entities.Assemblies.GeneralAssembly)), Size(SizeAttribute.Unlimited), PropertySettings(EditMask = "", GridIndex = 18)]
        public string Notes { get => GetPropertyValue<string>(); set => SetPropertyValue(value); }


        /// <summary>
        /// Aggregated, so the voters belong to this assembly and are loaded only on first access
        /// (Delayed).
        /// </summary>
        [LocalizedDescription(nameof(Voters), typeof(Localization.Entities.Assemblies.GeneralAssembly)), Association(@"FK_tblAssemblyVoter_tblGeneralAssembly"), Aggregated, Delayed(true), System.Xml.Serialization.XmlIgnore]
        public XPCollection<AssemblyVoter> Voters => GetCollection<AssemblyVoter>();

        [LocalizedDescription(nameof(ChairName), typeof(Localization.Entities.Assemblies.GeneralAssembly)), Size(200), PropertySettings(EditMask = "", GridIndex = 19, EditorWidth = 200)]
        public string ChairName { get => GetPropertyValue<string>(); set => SetPropertyValue(value); }

        [LocalizedDescription(nameof(SecretaryName), typeof(Localization.Entities.Assemblies.GeneralAssembly)), Size(200), PropertySettings(EditMask = "", GridIndex = 20, EditorWidth = 200)]
        public string SecretaryName { get => GetPropertyValue<string>(); set => SetPropertyValue(value); }


        /// <summary>
        /// Holds the Registry object itself despite the Id suffix; the editor binds through
        /// MinutesRegistryRowId and shows MinutesRegistryName.
        /// </summary>
        [LocalizedDescription(nameof(MinutesRegistryId), typeof(Localization.Entities.Assemblies.GeneralAssembly)), Lookup(DisplayProperty = nameof(Registry.Subject)), PropertySettings(MemberName = nameof(MinutesRegistryRowId), DisplayName = nameof(MinutesRegistryName), IsReadOnly = true, GridIndex = 21), System.Xml.Serialization.XmlIgnore]
        public Registry MinutesRegistryId { get => GetPropertyValue<Registry>(); set => SetPropertyValue(value); }


        [LocalizedDescription(nameof(Items), typeof(Localization.Entities.Assemblies.GeneralAssembly)), Association(@"FK_tblAssemblyItem_tblGeneralAssembly"), Aggregated, Delayed(true), System.Xml.Serialization.XmlIgnore]
        public XPCollection<AssemblyItem> Items => GetCollection<AssemblyItem>();

        [LocalizedDescription(nameof(Elections), typeof(Localization.Entities.Assemblies.GeneralAssembly)), Association(@"FK_tblElection_tblGeneralAssembly"), Aggregated, Delayed(true), System.Xml.Serialization.XmlIgnore]
        public XPCollection<Election> Elections => GetCollection<Election>();


        /// <summary>
        /// Takes the highest Index among non-deleted elections other than except and adds one. The
        /// cast to int? makes Max return null on an empty set, giving 1. Example: indices 1, 2 and
        /// 5 give 6; passing the election with index 5 gives 3.
        /// </summary>
        public int NextElectionIndex(Election except = null) => Elections.Where(e => e != except && !e.IsDeleted).Select(e => (int?)e.Index).Max().GetValueOrDefault() + 1;


        /// <summary>
        /// A blank or whitespace title falls back to the first call date formatted as dd/MM/yyyy.
        /// </summary>
        public override string Header => string.IsNullOrWhiteSpace(Title) ? $"{FirstCall:dd/MM/yyyy}" : Title;

        /// <summary>
        /// Same rule as NextElectionIndex, applied to agenda items.
        /// </summary>
        public int NextItemIndex(AssemblyItem except = null) => Items.Where(i => i != except && !i.IsDeleted).Select(i => (int?)i.Index).Max().GetValueOrDefault() + 1;

        public GeneralAssembly() { SetDefaults(); }

        public GeneralAssembly(Session session) : base(session) { SetDefaults(); }

        private void SetDefaults()
        {
            // Skips defaults while the session is loading a stored record, so loaded values are
            // not overwritten.
            if (IsLoading) return;

            const int DefaultQuorum = 50;

            // New assemblies start at 18:00 today with a 50 percent first quorum. MinimumMonths
            // stays 0, so IsNewMember is false until it is set.
            FirstCall = DateTime.Today.AddHours(18);
            RollDate = DateTime.Today;
            FirstQuorum = DefaultQuorum;
            GraceMonths = 2;
            PayAtDoor = true;
            Sections = 1;
            CurrentCall = 1;
        }

        protected override void OnSaving()
        {
            // The base logic runs first; deleted objects then return early, so no normalization
            // happens on deletion.
            base.OnSaving();

            if (IsDeleted) return;

            // Negative month counts become 0 and Sections never drops below 1.
            MinimumMonths = Math.Max(MinimumMonths, 0);
            GraceMonths = Math.Max(GraceMonths, 0);
            Sections = Math.Max(Sections, 1);
            FirstQuorum = ClampQuorum(FirstQuorum);
            SecondQuorum = ClampQuorum(SecondQuorum);
            ThirdQuorum = ClampQuorum(ThirdQuorum);

            // Example: CurrentCall 2 with SecondCall null, or CurrentCall 4, is saved as 1.
            if (CurrentCall is < 1 or > MaxCalls || CallDate(CurrentCall) == null)
                CurrentCall = 1;
        }

        /// <summary>
        /// Null stays null; 120 becomes 100 and -5 becomes 0.
        /// </summary>
        private static decimal? ClampQuorum(decimal? quorum) => quorum == null ? null : Math.Clamp(quorum.Value, 0, 100);

        /// <summary>
        /// Any number outside 1 to 3 gives null. FirstCall is non-nullable, so call 1 always has a
        /// date.
        /// </summary>
        public DateTime? CallDate(int call) => call switch
        {
            1 => FirstCall,
            2 => SecondCall,
            3 => ThirdCall,
            _ => null
        };

        public decimal? QuorumOf(int call) => call switch
        {
            1 => FirstQuorum,
            2 => SecondQuorum,
            3 => ThirdQuorum,
            _ => null
        };

        /// <summary>
        /// Call 1 is always listed and calls 2 and 3 only when their dates are set; with only
        /// ThirdCall set the result is 1, 3.
        /// </summary>
        public IEnumerable<int> Calls => Enumerable.Range(1, MaxCalls).Where(call => CallDate(call) != null);

        /// <summary>
        /// Rounds voters times percent over 100 up to a whole voter, after subtracting a tiny
        /// epsilon so a product that exceeds a whole number only by a decimal residue is not pushed
        /// up. Example: 7 voters at 50 gives 3.5 → 4; 10 at 50 gives 4.999999 → 5. A null, zero or
        /// negative percent gives 0.
        /// </summary>
        public static int Required(int voters, decimal? percent) => percent is > 0 ? (int)Math.Ceiling(voters * percent.Value / 100 - 0.000_001m) : 0;

        // RollDate − GraceMonths.
        public DateTime DuesCutoff => RollDate.Date.AddMonths(-Math.Max(GraceMonths, 0));

        /// <summary>
        /// Uses the roll date's day part minus MinimumMonths, with negatives treated as 0.
        /// AddMonths clamps the day, so a roll date on the 31st minus one month lands on the
        /// previous month's last day.
        /// </summary>
        public DateTime JoinedBy => RollDate.Date.AddMonths(-Math.Max(MinimumMonths, 0));

        /// <summary>
        /// True only when a minimum is configured and a registration date is given whose day falls
        /// after JoinedBy; a registration exactly on JoinedBy is not new.
        /// </summary>
        public bool IsNewMember(DateTime? registerDate) =>
            MinimumMonths > 0 && registerDate is { } date && date.Date > JoinedBy;

        public bool IsRollClosed => RollClosed != null;

        /// <summary>
        /// Picks ThirdCall if set, else SecondCall, else FirstCall, and compares its date part with
        /// today. An assembly therefore stays upcoming through the whole day of its
        /// highest-numbered scheduled call.
        /// </summary>
        public static CriteriaOperator UpcomingCriteria => CriteriaOperator.Parse("GetDate(Iif(IsNull([ThirdCall]), Iif(IsNull([SecondCall]), [FirstCall], [SecondCall]), [ThirdCall])) >= LocalDateTimeToday()");

        public static GridViewFilterItem UpcomingFilter => new(Localization.Entities.Assemblies.GeneralAssembly.Upcoming, string.Empty, UpcomingCriteria);

        /// <summary>
        /// The grid offers only the upcoming filter.
        /// </summary>
        public static List<GridViewFilterItem> GridFilters => [UpcomingFilter];

        /// <summary>
        /// Adds a Status filter that excludes finished assemblies and sorts by FirstCall ascending.
        /// TopReturnedObjects limits the query to one row, and the result is null when nothing
        /// matches.
        /// </summary>
        public static GeneralAssembly Next(Session session)
        {
            var collection = new XPCollection<GeneralAssembly>(session, CriteriaOperator.And(UpcomingCriteria, CriteriaOperator.Parse("[Status] <> ?", GeneralAssemblyStatus.Finished)), new SortProperty(nameof(FirstCall), SortingDirection.Ascending))
            {
                TopReturnedObjects = 1
            };

            return collection.FirstOrDefault();
        }

        /// <summary>
        /// The getter exposes the registry key for editor binding; the setter resolves the key to a
        /// Registry within this object's Session.
        /// </summary>
        [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
        public int? MinutesRegistryRowId { get => MinutesRegistryId?.RegistryId; set => MinutesRegistryId = Session.GetObjectByKey<Registry>(value); }

        /// <summary>
        /// Display text for the minutes registry lookup, null when none is linked.
        /// </summary>
        [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
        public string MinutesRegistryName => MinutesRegistryId?.Subject;
    }
}
