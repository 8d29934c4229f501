/*
 * Stores one election: how it is polled, how many seats and alternates it fills, the ballot
 * totals, and its owned lists and candidates, all persisted through XPO sessions. Before each
 * save, OnSaving gives a new election the next ordering number from its general assembly and
 * brings the counts into range. Count gathers the candidates and lists that are not deleted into
 * ElectionCount entries. It then hands them to the majority or the proportional count, depending
 * on Method.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using DevExpress.Xpo;
using Framework.Attributes;
using Framework.XPO;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Services;
using Strings = MelsaTor.Core.Localization.Entities.Assemblies.Election;

namespace MelsaTor.Core.Entities.Assemblies
{
    /// <summary>
    /// One election held at a general assembly: a majority poll, or a
    /// proportional one over the lists submitted, electing <see cref="Seats"/>
    /// persons and, in a majority poll, <see cref="Alternates"/> alternates.
    /// </summary>
    [LicensedModule("secretariat")]
    [Persistent("dbo.tblElection")]
    [ClassSettings(false, "SvgImages/Business Objects/BO_Validation.svg", "Body")]
    [DeferredDeletion(false), OptimisticLocking(false)]
    public class Election : StampedDBItem
    {
        /// <summary>
        /// The record key.
        /// </summary>
        [Key(true), MemberDesignTimeVisibility(false)]
        public int ElectionId { get => RecordId; set => RecordId = value; }

        /// <summary>
        /// The owning general assembly. Its NextElectionIndex supplies Index when an election is
        /// first saved with Index still 0.
        /// </summary>
        [Association("FK_tblElection_tblGeneralAssembly"), XmlIgnore, Lookup(DisplayProperty = "Header")]
        [LocalizedDescription("GeneralAssemblyId", typeof(Strings)), PropertySettings("GeneralAssemblyRowId", "GeneralAssemblyName", false, true, IsNestedGridVisible = true, Order = 20)]
        public GeneralAssembly GeneralAssemblyId
        {
            get => GetPropertyValue<GeneralAssembly>();
            set => SetPropertyValue(value);
        }

        /// <summary>
        /// Ordering number within the general assembly; 0 means not yet assigned, and OnSaving
        /// replaces it when an assembly is set.
        /// </summary>
        [LocalizedDescription("Index", typeof(Strings)), PropertySettings("", true, true, SortOrder = DevExpress.Data.ColumnSortOrder.Ascending)]
        public int Index
        {
            get => GetPropertyValue<int>();
            set => SetPropertyValue(value);
        }

        [Size(200), LocalizedDescription("Body", typeof(Strings)), PropertySettings("", true, true, Order = 1)]
        public string Body
        {
            get => GetPropertyValue<string>();
            set => SetPropertyValue(value);
        }

        [LocalizedDescription("Method", typeof(Strings)), PropertySettings("", true, true, Order = 2)]
        public ElectionMethod Method
        {
            get => GetPropertyValue<ElectionMethod>();
            set => SetPropertyValue(value);
        }

        [LocalizedDescription("Seats", typeof(Strings)), PropertySettings("", true, true, Order = 3)]
        public int Seats
        {
            get => GetPropertyValue<int>();
            set => SetPropertyValue(value);
        }

        [LocalizedDescription("Alternates", typeof(Strings)), PropertySettings("", false, true, Order = 4)]
        public int Alternates
        {
            get => GetPropertyValue<int>();
            set => SetPropertyValue(value);
        }

        /// <summary>
        /// Nullable on purpose: OnSaving keeps null as null but raises any set value below 1 up to
        /// 1.
        /// </summary>
        [LocalizedDescription("MaxCrosses", typeof(Strings)), PropertySettings("", false, true, Order = 5)]
        public int? MaxCrosses
        {
            get => GetPropertyValue<int?>();
            set => SetPropertyValue(value);
        }

        [LocalizedDescription("CandidateMonths", typeof(Strings)), PropertySettings("", false, true, Order = 6)]
        public int CandidateMonths
        {
            get => GetPropertyValue<int>();
            set => SetPropertyValue(value);
        }

        /// <summary>
        /// Ballots cast; while this stays null, the computed Valid stays null too.
        /// </summary>
        [LocalizedDescription("Voted", typeof(Strings)), PropertySettings("", true, true, Order = 7)]
        public int? Voted
        {
            get => GetPropertyValue<int?>();
            set => SetPropertyValue(value);
        }

        [LocalizedDescription("Invalid", typeof(Strings)), PropertySettings("", true, true, Order = 8)]
        public int? Invalid
        {
            get => GetPropertyValue<int?>();
            set => SetPropertyValue(value);
        }

        /// <summary>
        /// Feeds Valid together with Invalid, with null counted as 0: Voted 100, Invalid 3, Blank
        /// null gives Valid 97.
        /// </summary>
        [LocalizedDescription("Blank", typeof(Strings)), PropertySettings("", true, true, Order = 9)]
        public int? Blank
        {
            get => GetPropertyValue<int?>();
            set => SetPropertyValue(value);
        }

        /// <summary>
        /// The ballots valid, recomputed from the totals taken; unknown while
        /// <see cref="Voted"/> is.
        /// </summary>
        [LocalizedDescription("Valid", typeof(Strings)), PropertySettings("", true, false, Order = 10)]
        public int? Valid => Voted - (Invalid ?? 0) - (Blank ?? 0);

        [Size(SizeAttribute.Unlimited), LocalizedDescription("Notes", typeof(Strings)), PropertySettings("", false, true, Order = 11)]
        public string Notes
        {
            get => GetPropertyValue<string>();
            set => SetPropertyValue(value);
        }

        /// <summary>
        /// The lists submitted; Count reads them only when Method is not Majority.
        /// </summary>
        [XmlIgnore]
        [Delayed(true), LocalizedDescription("Lists", typeof(Strings)), Aggregated, Association("FK_tblElectionList_tblElection")]
        public XPCollection<ElectionList> Lists => GetCollection<ElectionList>();

        [XmlIgnore]
        [Delayed(true), LocalizedDescription("Candidates", typeof(Strings)), Aggregated, Association("FK_tblElectionCandidate_tblElection")]
        public XPCollection<ElectionCandidate> Candidates => GetCollection<ElectionCandidate>();

        public override string Header => Body;

        /// <summary>
        /// Both constructors run SetDefaults, so a new election starts with one seat.
        /// </summary>
        public Election() => SetDefaults();

        public Election(Session session) : base(session) => SetDefaults();

        private void SetDefaults()
        {
            // An object being loaded keeps its stored values; without this check every load would
            // reset Seats to 1.
            if (IsLoading) return;
            Seats = 1;
        }

        protected override void OnSaving()
        {
            // The base save logic runs before the deletion check and the clamping.
            base.OnSaving();

            // A deleted election is neither renumbered nor clamped.
            if (IsDeleted) return;

            // Numbering happens only once, and only when an assembly is known; an election saved
            // without an assembly keeps Index 0 until a later save.
            if (Index == 0 && GeneralAssemblyId is not null)
                Index = GeneralAssemblyId.NextElectionIndex(this);

            // Floors at save time: Seats 0 becomes 1, and Alternates or CandidateMonths of -2
            // become 0.
            Seats = Math.Max(Seats, 1);
            Alternates = Math.Max(Alternates, 0);
            CandidateMonths = Math.Max(CandidateMonths, 0);
            MaxCrosses = MaxCrosses is null ? null : Math.Max(MaxCrosses.Value, 1);
            // Ballot totals keep null as unknown but cannot go below 0, so Valid is computed from
            // totals that are not negative.
            Voted = NotNegative(Voted);
            Invalid = NotNegative(Invalid);
            Blank = NotNegative(Blank);
        }

        /// <summary>
        /// Null stays null; -3 becomes 0 and 5 stays 5. It is internal, so other entities in the
        /// assembly can reuse it.
        /// </summary>
        internal static int? NotNegative(int? count) => count is null ? null : Math.Max(count.Value, 0);

        /// <summary>
        /// The lists not yet deleted, ordered by their ordering number.
        /// </summary>
        public List<ElectionList> CurrentLists => Lists
            .Where(l => !l.IsDeleted)
            .OrderBy(l => l.Index)
            .ToList();

        /// <summary>
        /// The candidates not yet deleted, the independents and the listed ones alike.
        /// </summary>
        public List<ElectionCandidate> CurrentCandidates => Candidates
            .Where(c => !c.IsDeleted)
            .ToList();

        /// <summary>
        /// The count of the election, per <see cref="Method"/>.
        /// </summary>
        public ElectionCount.Result Count()
        {
            // Each candidate that is not deleted becomes an entry. Its list is kept only while
            // that list is not deleted, and is passed as null otherwise. A missing header becomes
            // the empty string, and missing crosses count as 0.
            var standings = CurrentCandidates
                .Select(c => new ElectionCount.CandidateEntry(
                    c,
                    c.ElectionListId is { IsDeleted: false } list ? list : null,
                    c.Header ?? string.Empty,
                    c.Index,
                    c.Crosses ?? 0,
                    c.TieBreak))
                .ToList();

            // A majority count uses only the seats, the alternates and the candidate entries; the
            // lists are never built.
            if (Method == ElectionMethod.Majority)
                return ElectionCount.Majority(Seats, Alternates, standings);

            // Only lists that are not deleted are counted, in ordering-number order; a list with
            // no votes recorded counts as 0 votes.
            var lists = CurrentLists
                .Select(l => new ElectionCount.ListEntry(l, l.Name ?? string.Empty, l.Index, l.Votes ?? 0, l.TieBreak))
                .ToList();

            // The proportional count gets no Alternates value; only Seats, the lists and the
            // candidate entries are passed.
            return ElectionCount.Proportional(Seats, lists, standings);
        }

        /// <summary>
        /// The next ordering number tied onto this election's lists.
        /// </summary>
        public int NextListIndex(ElectionList except = null) => (Lists
            .Where(l => !ReferenceEquals(l, except) && !l.IsDeleted)
            .Select(l => (int?)l.Index)
            .Max() ?? 0) + 1;
        
        /// <summary>     
        /// The next ordering number tied onto this election's candidates.
        /// </summary>
        public int NextCandidateIndex(ElectionCandidate except = null) => (Candidates
            .Where(c => !ReferenceEquals(c, except) && !c.IsDeleted)
            .Select(c => (int?)c.Index)
            .Max() ?? 0) + 1;

        #region Custom NonPersistent properties

        /// <summary>
        /// Key-based view of GeneralAssemblyId for the grid lookup named in that property's
        /// settings; it is not stored itself.
        /// </summary>
        [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
        public int? GeneralAssemblyRowId
        {
            get => GeneralAssemblyId?.GeneralAssemblyId;
            // Setting a key looks the assembly up in this object's own Session and replaces the
            // reference.
            set => GeneralAssemblyId = Session.GetObjectByKey<GeneralAssembly>(value);
        }

        /// <summary>
        /// Display text of the linked assembly, or null when none is set.
        /// </summary>
        [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
        public string GeneralAssemblyName => GeneralAssemblyId?.Header;

        #endregion
    }
}
