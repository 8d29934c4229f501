using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using Framework.Attributes;
using Framework.Entities.Filters;
using Framework.XPO;
using MelsaTor.Core.Common.Enums;
using Strings = MelsaTor.Core.Localization.Entities.Assemblies.BoardTerm;

namespace MelsaTor.Core.Entities.Assemblies
{
    /// <summary>
    /// A term of an assembly's board, running from one date to another, together
    /// with the people filling its positions.
    /// </summary>
    [LicensedModule("secretariat")]
    [Persistent("dbo.tblBoardTerm")]
    [ClassSettings(false, "SvgImages/Business Objects/BO_Position.svg", "Body")]
    [DeferredDeletion(false), OptimisticLocking(false)]
    public class BoardTerm : StampedDBItem
    {
        /// <summary>
        /// The record key.
        /// </summary>
        [Key(true), MemberDesignTimeVisibility(false)]
        public int BoardTermId { get => RecordId; set => RecordId = value; }

        /// <summary>
        /// Shown in the header ahead of the years and used as the display text wherever an election
        /// links to a term.
        /// </summary>
        [Size(200), LocalizedDescription("Body", typeof(Strings)), PropertySettings("", true, true, Order = 1)]
        public string Body
        {
            get => GetPropertyValue<string>();
            set => SetPropertyValue(value);
        }

        /// <summary>
        /// Grids list the newest terms first; the time of day is ignored when deciding whether a
        /// term serves.
        /// </summary>
        [LocalizedDescription("DateFrom", typeof(Strings)), PropertySettings("", true, true, SortOrder = DevExpress.Data.ColumnSortOrder.Descending, Order = 2)]
        public DateTime DateFrom
        {
            get => GetPropertyValue<DateTime>();
            set => SetPropertyValue(value);
        }

        /// <summary>
        /// Null leaves the term open-ended, so it keeps counting as current.
        /// </summary>
        [LocalizedDescription("DateTo", typeof(Strings)), PropertySettings("", true, true, Order = 3)]
        public DateTime? DateTo
        {
            get => GetPropertyValue<DateTime?>();
            set => SetPropertyValue(value);
        }

        [LocalizedDescription("TermEnds", typeof(Strings)), PropertySettings("", true, true, Order = 7)]
        public DateTime? TermEnds
        {
            get => GetPropertyValue<DateTime?>();
            set => SetPropertyValue(value);
        }

        [XmlIgnore, Lookup(DisplayProperty = "Body")]
        [LocalizedDescription("ElectionId", typeof(Strings)), PropertySettings("ElectionRowId", "ElectionName", true, true, IsNestedGridVisible = true, Order = 5)]
        public Election ElectionId
        {
            get => GetPropertyValue<Election>();
            set => SetPropertyValue(value);
        }

        [Size(SizeAttribute.Unlimited), LocalizedDescription("Notes", typeof(Strings)), PropertySettings("", false, true, Order = 6)]
        public string Notes
        {
            get => GetPropertyValue<string>();
            set => SetPropertyValue(value);
        }

        /// <summary>
        /// Whether the term serves <see cref="DateTime.Today"/>.
        /// </summary>
        [LocalizedDescription("IsCurrent", typeof(Strings)), PropertySettings("", true, false, Order = 4)]
        public bool IsCurrent => Serves(DateTime.Today);

        /// <summary>
        /// The filling of the board's positions.
        /// </summary>
        [XmlIgnore, Delayed(true), LocalizedDescription("Positions", typeof(Strings)), Aggregated, Association("FK_tblBoardPosition_tblBoardTerm")]
        public XPCollection<BoardPosition> Positions => GetCollection<BoardPosition>();

        /// <summary>
        /// The filings of the term.
        /// </summary>
        [XmlIgnore, Delayed(true), LocalizedDescription("Filings", typeof(Strings)), Aggregated, Association("FK_tblBoardFiling_tblBoardTerm")]
        public XPCollection<BoardFiling> Filings => GetCollection<BoardFiling>();

        /// <summary>
        /// The filings not yet deleted, ordered by number.
        /// </summary>
        public List<BoardFiling> CurrentFilings => Filings
            .Where(f => !f.IsDeleted)
            .OrderBy(f => f.Index)
            .ToList();

        /// <summary>
        /// DateTo is nullable, so an open-ended term renders with nothing after the dash; DateFrom
        /// always prints its year.
        /// </summary>
        public override string Header => $"{Body} {DateFrom:yyyy}–{DateTo:yyyy}";

        public BoardTerm() => SetDefaults();

        public BoardTerm(Session session) : base(session) => SetDefaults();

        private void SetDefaults()
        {
            // Objects read back from the database keep their stored DateFrom; only a newly created
            // term starts on today.
            if (IsLoading) return;
            DateFrom = DateTime.Today;
        }

        /// <summary>
        /// Whether the term serves a given day: from <see cref="DateFrom"/> until
        /// <see cref="DateTo"/>, open-ended while the latter is unknown.
        /// </summary>
        public bool Serves(DateTime day) => DateFrom.Date <= day.Date
            && (!DateTo.HasValue || DateTo.Value.Date >= day.Date);

        /// <summary>
        /// The filling of the positions not yet deleted, alternates after all
        /// others, each by ordering number.
        /// </summary>
        public List<BoardPosition> CurrentPositions => Positions
            .Where(p => !p.IsDeleted)
            .OrderBy(p => p.Role == BoardRole.Alternate ? 1 : 0)
            .ThenBy(p => p.Index)
            .ToList();

        /// <summary>
        /// The next ordering number tied onto this board's positions.
        /// </summary>
        public int NextIndex(BoardPosition except = null) => (Positions
            .Where(p => !ReferenceEquals(p, except) && !p.IsDeleted)
            .Select(p => (int?)p.Index)
            .Max() ?? 0) + 1;

        /// <summary>
        /// A criteria picking the terms serving <see cref="DateTime.Today"/>.
        /// </summary>
        public static CriteriaOperator CurrentCriteria => CriteriaOperator.Parse(
            "[DateFrom] <= LocalDateTimeToday() And ([DateTo] Is Null Or [DateTo] >= LocalDateTimeToday())");

        /// <summary>
        /// The filter's criteria and IsCurrent both count a term as serving on its last day, so the
        /// grid and the property agree on the same day.
        /// </summary>
        public static GridViewFilterItem CurrentFilter =>
            new(Strings.Current, string.Empty, CurrentCriteria);

        /// <summary>
        /// A fresh list on each read, so callers may add to it without touching other grids.
        /// </summary>
        public static List<GridViewFilterItem> GridFilters => new()
        {
            CurrentFilter
        };

        #region Custom NonPersistent properties

        /// <summary>
        /// Binding key for the election lookup; setting null or an unknown key clears the link, and
        /// reading yields null while no election is linked.
        /// </summary>
        [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
        public int? ElectionRowId
        {
            get => ElectionId?.ElectionId;
            // The election is fetched in this term's own session, so the reference never crosses
            // sessions.
            set => ElectionId = Session.GetObjectByKey<Election>(value);
        }

        /// <summary>
        /// Display text for the lookup, shown as null while no election is linked.
        /// </summary>
        [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
        public string ElectionName => ElectionId?.Body;

        #endregion
    }
}
