/*
 * Stores one membership period of a member: a start date, an end date, an optional leave reason
 * and notes, all mapped to the membership period table. Each instance keeps in _saved the dates as
 * last loaded or saved. OnLoaded and OnSaved refresh that snapshot, and it is cleared once a
 * deletion has been saved, so callers can use SavedDates to compare the stored dates with unsaved
 * edits. The static Load reads member keys and dates through a lightweight view and groups them
 * per member. LeaveReasonRowId and LeaveReasonName expose the leave reason reference as a plain
 * key and name.
 */
using DevExpress.Xpo;
using Framework.Attributes;
using Framework.Entities;
using Framework.Entities.Filters;
using Framework.External;
using Framework.Functions;
using MelsaTor.Core.Localization.Entities.Transactors;
using MelsaTor.Core.Entities.Satellites;
using Framework.XPO;
using System;
using System.Linq;
using System.Xml.Serialization;
using Texts = MelsaTor.Core.Localization.Entities.Transactors;

namespace MelsaTor.Core.Entities.Transactors
{
    [Persistent("dbo.tblMembershipPeriod")]
    [OptimisticLocking(false)]
    [DeferredDeletion(false)]
    [ClassSettings(false, "SvgImages/Scheduling/Calendar.svg", nameof(MembershipPeriodId))]
    [HelpPage("member", "periods")]
    public class MembershipPeriod : StampedDBItem
    {
        /// <summary>
        /// Holds the dates as last read from or written to the database, with their time parts
        /// kept. It is null on a new object until its first save, and null again once a deletion
        /// has been saved.
        /// </summary>
        private (DateTime From, DateTime To)? _saved;

        #region DBFields

        /// <summary>
        /// Exposes the base RecordId under this table's key name. Key(true) lets the key be
        /// generated on insert.
        /// </summary>
        [Key(true), MemberDesignTimeVisibility(false)]
        public Int32 MembershipPeriodId
        {
            get => RecordId;
            set => RecordId = value;
        }

        /// <summary>
        /// The owning member. XmlIgnore keeps the reference out of XML output, and Load reaches the
        /// member's key through this association.
        /// </summary>
        [XmlIgnore]
        [Association("FK_tblMembershipPeriod_tblTransactor"), MemberDesignTimeVisibility(false)]
        public Member TransactorId
        {
            get => GetPropertyValue<Member>(nameof(TransactorId));
            set => SetPropertyValue<Member>(nameof(TransactorId), value);
        }

        [LocalizedDescription(nameof(DateFrom), typeof(Texts.MembershipPeriod))]
        [PropertySettings(GridColumnSortOrder = DevExpress.Data.ColumnSortOrder.Descending, GridColumnOrder = 0)]
        public DateTime DateFrom
        {
            get => GetPropertyValue<DateTime>(nameof(DateFrom));
            set => SetPropertyValue<DateTime>(nameof(DateFrom), value);
        }

        [LocalizedDescription(nameof(DateTo), typeof(Texts.MembershipPeriod))]
        [PropertySettings(GridColumnOrder = 1)]
        public DateTime DateTo
        {
            get => GetPropertyValue<DateTime>(nameof(DateTo));
            set => SetPropertyValue<DateTime>(nameof(DateTo), value);
        }

        /// <summary>
        /// Reference to why transactor leaved the firm
        /// </summary>
        [Lookup]
        [PropertySettings("LeaveReasonRowId", "LeaveReasonName", GridColumnOrder = 2)]
        public LeaveReason LeaveReasonId
        {
            get
            {
                return GetPropertyValue<LeaveReason>(nameof(LeaveReasonId));
            }
            set
            {
                SetPropertyValue<LeaveReason>(nameof(LeaveReasonId), value);
            }
        }

        [LocalizedDescription(nameof(Notes), typeof(Texts.MembershipPeriod))]
        [Size(500), PropertySettings(GridColumnOrder = 3)]
        public string Notes
        {
            get => GetPropertyValue<string>(nameof(Notes));
            set => SetPropertyValue<string>(nameof(Notes), value);
        }

        #endregion

        #region Extra properties

        public override string Header => $"{DateFrom:d} - {DateTo:d}";

        #endregion

        #region Constructors

        public MembershipPeriod() : base() { }

        public MembershipPeriod(Session session) : base(session) { }

        #endregion

        /// <summary>
        /// DateFrom is inclusive and DateTo exclusive, and only calendar days are compared. For a
        /// period from 1 March to 31 March, any time on 30 March is covered but 31 March is not.
        /// </summary>
        public bool Covers(DateTime day)
        {
            return (DateFrom.Date <= day.Date && DateTo.Date > day.Date);
        }

        /// <summary>
        /// Lets callers see the stored dates before unsaved edits to DateFrom or DateTo. Returns
        /// null if the object was never loaded or saved.
        /// </summary>
        public (DateTime From, DateTime To)? SavedDates() { return _saved; }

        protected override void OnLoaded()
        {
            base.OnLoaded();
            // The snapshot is taken after the base load, so the properties already hold the
            // database values.
            _saved = (From: DateFrom, To: DateTo);
        }

        protected override void OnSaved()
        {
            base.OnSaved();
            // The cast gives both branches of the conditional a common nullable tuple type.
            _saved = IsDeleted ? null : ((DateTime From, DateTime To)?)(From: DateFrom, To: DateTo);
        }

        /// <summary>
        /// Builds no MembershipPeriod objects; it reads only the member key and the two dates. Rows
        /// without a member are dropped and both dates are cut to the day. Rows are sorted by start
        /// before grouping, so each member's sequence runs from the earliest start. For example,
        /// periods starting in May and in January for member 7 come back under key 7 as January
        /// first, then May.
        /// </summary>
        public static ILookup<int, (DateTime From, DateTime To)> Load(Session session)
        {
            XPView view = new XPView(session, typeof(MembershipPeriod));
            // Follows the association to the member's key rather than loading the member object.
            view.AddProperty("Member", "[TransactorId.TransactorId]");
            view.AddProperty("From", "[DateFrom]");
            view.AddProperty("To", "[DateTo]");
            return view.Cast<ViewRecord>()
                .Where(record => record["Member"] != null)
                .Select(record => (Member: Convert.ToInt32(record["Member"]), DateFrom: ((DateTime)record["From"]).Date, DateTo: ((DateTime)record["To"]).Date))
                .OrderBy(period => period.DateFrom)
                .ToLookup(period => period.Member, period => (period.DateFrom, period.DateTo));
        }

        /// <summary>
        /// Because naming with the suffix RowId and return reference, value error was raised on draw of the info node
        /// </summary>
        [NonPersistent, Delayed]
        [MemberDesignTimeVisibility(false)]
        public int? LeaveReasonRowId
        {
            get
            {
                return LeaveReasonId?.LeaveReasonId;
            }
            set
            {
                // Resolves the key to a LeaveReason object within this object's own session.
                LeaveReasonId = Session.GetObjectByKey<LeaveReason>(value);
            }
        }

        /// <summary>
        /// Because naming with the suffix RowId and return reference, value error was raised on draw of the info node
        /// </summary>
        [NonPersistent, Delayed]
        [MemberDesignTimeVisibility(false)]
        public string LeaveReasonName
        {
            get
            {
                return LeaveReasonId?.Name;
            }
        }
    }
}
