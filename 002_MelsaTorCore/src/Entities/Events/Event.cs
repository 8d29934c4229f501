using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using Framework.Attributes;
using Framework.Entities.Filters;
using Framework.XPO;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities.Accounting;
using MelsaTor.Core.Services;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using EventTexts = MelsaTor.Core.Localization.Entities.Events.Event;
namespace MelsaTor.Core.Entities.Events
{
	// A club event that members can sign up to through the portal; the signed-up members are held
	// in <see cref="EventParticipant"/> records.
	[Persistent("dbo.tblEvent")]
	[OptimisticLocking(false)]
	[DeferredDeletion(false)]
	[ClassSettings(false, "SvgImages/Icon Builder/Actions_Calendar.svg", nameof(Title))]
	[LicensedModule("secretariat")]
	public class Event : StampedDBItem
	{
		/// <summary>
		/// The key is the record id that the base class keeps; setting either one sets both.
		/// </summary>
		[Key(true)]
		[MemberDesignTimeVisibility(false)]
		public int EventId { get => RecordId; set => RecordId = value; }
		/// <summary>
		/// The title is also the event's header, so it is what lookups and lists show for an event.
		/// </summary>
		[LocalizedDescription(nameof(Event.Title), typeof(EventTexts))]
		[PropertySettings("", null, true, true, false, false, false, 0, ColumnSortOrder.None, 0, 0, false, false, 1, false, false, false, false)]
		public string Title { get => GetPropertyValue<string>(nameof(Title)); set => SetPropertyValue(nameof(Title), value); }
		/// <summary>
		/// The start date is sorted newest first in grids; the sign-up cut-off falls back to it
		/// when no separate date is set.
		/// </summary>
		[LocalizedDescription(nameof(Event.DateStart), typeof(EventTexts))]
		[PropertySettings("", null, true, true, false, false, false, 0, ColumnSortOrder.Descending, 0, 0, true, false, 2, false, false, false, false)]
		public DateTime DateStart { get => GetPropertyValue<DateTime>(nameof(DateStart)); set => SetPropertyValue(nameof(DateStart), value); }
		[LocalizedDescription(nameof(Event.DateEnd), typeof(EventTexts))]
		[PropertySettings("", null, true, true, false, false, false, 0, ColumnSortOrder.None, 0, 0, true, false, 3, false, false, false, false)]
		public DateTime DateEnd { get => GetPropertyValue<DateTime>(nameof(DateEnd)); set => SetPropertyValue(nameof(DateEnd), value); }
		[LocalizedDescription(nameof(Event.Location), typeof(EventTexts))]
		[PropertySettings("", null, true, true, false, false, false, 0, ColumnSortOrder.None, 0, 0, false, false, 4, false, false, false, false)]
		public string Location { get => GetPropertyValue<string>(nameof(Location)); set => SetPropertyValue(nameof(Location), value); }
		[LocalizedDescription(nameof(Event.Status), typeof(EventTexts))]
		[PropertySettings("", null, true, true, false, false, false, 0, ColumnSortOrder.None, 0, 0, false, false, 5, false, false, false, false)]
		public EventStatus Status { get => GetPropertyValue<EventStatus>(nameof(Status)); set => SetPropertyValue(nameof(Status), value); }
		/// <summary>
		/// Counts every participant in the collection, as evaluated through the alias.
		/// </summary>
		[LocalizedDescription(nameof(Event.EventParticipantsCount), typeof(EventTexts))]
		[PersistentAlias("[" + nameof(EventParticipants) + "][].Count()")]
		[PropertySettings("", null, true, false, false, false, false, 0, ColumnSortOrder.None, 0, 0, false, false, 6, false, false, false, false)]
		public int EventParticipantsCount => Convert.ToInt32(EvaluateAlias(nameof(EventParticipantsCount)));
		[LocalizedDescription(nameof(Event.SeatsTaken), typeof(EventTexts))]
		// The seats of all participants summed; the no-participants branch keeps it a 0 instead of an
		// empty aggregate.
		[PersistentAlias("Iif([" + nameof(EventParticipants) + "][].Count() = 0, 0, [" + nameof(EventParticipants) + "][].Sum([" + nameof(EventParticipant.Seats) + "]))")]
		[PropertySettings("", null, true, false, false, false, false, 0, ColumnSortOrder.None, 0, 0, false, false, 7, false, false, false, false)]
		public int SeatsTaken => Convert.ToInt32(EvaluateAlias(nameof(SeatsTaken)));
		/// <summary>
		/// Null means the event has no seat limit; the seats left are then null as well, not zero.
		/// </summary>
		[LocalizedDescription(nameof(Event.Seats), typeof(EventTexts))]
		[PropertySettings("", null, true, true, false, false, false, 0, ColumnSortOrder.None, 0, 0, false, false, 8, false, false, false, false)]
		public int? Seats { get => GetPropertyValue<int?>(nameof(Seats)); set => SetPropertyValue(nameof(Seats), value); }
		[LocalizedDescription(nameof(Event.MinimumSeats), typeof(EventTexts))]
		[PropertySettings("", null, true, true, false, false, false, 0, ColumnSortOrder.None, 0, 0, false, false, 9, false, false, false, false)]
		public int? MinimumSeats { get => GetPropertyValue<int?>(nameof(MinimumSeats)); set => SetPropertyValue(nameof(MinimumSeats), value); }
		[LocalizedDescription(nameof(Event.PortalSignUp), typeof(EventTexts))]
		[PropertySettings("", null, true, true, false, false, false, 0, ColumnSortOrder.None, 0, 0, false, false, 10, false, false, false, false)]
		public bool PortalSignUp { get => GetPropertyValue<bool>(nameof(PortalSignUp)); set => SetPropertyValue(nameof(PortalSignUp), value); }
		[LocalizedDescription(nameof(Event.SignUpUntil), typeof(EventTexts))]
		[PropertySettings("", null, true, true, false, false, false, 0, ColumnSortOrder.None, 0, 0, false, false, 11, false, false, false, false)]
		public DateTime? SignUpUntil { get => GetPropertyValue<DateTime?>(nameof(SignUpUntil)); set => SetPropertyValue(nameof(SignUpUntil), value); }
		/// <summary>
		/// Kept at 1 or more by the save.
		/// </summary>
		[LocalizedDescription(nameof(Event.SeatsPerMember), typeof(EventTexts))]
		[PropertySettings("", null, true, true, false, false, false, 0, ColumnSortOrder.None, 0, 0, false, false, 12, false, false, false, false)]
		public int SeatsPerMember { get => GetPropertyValue<int>(nameof(SeatsPerMember)); set => SetPropertyValue(nameof(SeatsPerMember), value); }
		[LocalizedDescription(nameof(Event.MemberPrice), typeof(EventTexts))]
		[PropertySettings("", null, true, true, false, false, false, 0, ColumnSortOrder.None, 0, 0, false, false, 13, false, false, false, false)]
		public decimal? MemberPrice { get => GetPropertyValue<decimal?>(nameof(MemberPrice)); set => SetPropertyValue(nameof(MemberPrice), value); }
		[LocalizedDescription(nameof(Event.GuestPrice), typeof(EventTexts))]
		[PropertySettings("", null, false, true, false, false, false, 0, ColumnSortOrder.None, 0, 0, false, false, 14, false, false, false, false)]
		public decimal? GuestPrice { get => GetPropertyValue<decimal?>(nameof(GuestPrice)); set => SetPropertyValue(nameof(GuestPrice), value); }
		[LocalizedDescription(nameof(Event.SingleRoomSupplement), typeof(EventTexts))]
		[PropertySettings("", null, false, true, false, false, false, 0, ColumnSortOrder.None, 0, 0, false, false, 15, false, false, false, false)]
		public decimal? SingleRoomSupplement { get => GetPropertyValue<decimal?>(nameof(SingleRoomSupplement)); set => SetPropertyValue(nameof(SingleRoomSupplement), value); }
		[XmlIgnore]
		[Lookup(DisplayProperty = nameof(AccountingCategory.Header))]
		[LocalizedDescription(nameof(Event.AccountingCategoryId), typeof(EventTexts))]
		[PropertySettings(nameof(AccountingCategoryRowId), nameof(AccountingCategoryName), false, true, false, false, false, 0, ColumnSortOrder.None, 0, 0, false, false, 17, false, false, false, false)]
		public AccountingCategory AccountingCategoryId { get => GetPropertyValue<AccountingCategory>(nameof(AccountingCategoryId)); set => SetPropertyValue(nameof(AccountingCategoryId), value); }
		[LocalizedDescription(nameof(Event.Description), typeof(EventTexts))]
		[Size(SizeAttribute.Unlimited)]
		[PropertySettings("", null, false, true, false, false, false, 0, ColumnSortOrder.None, 0, 0, false, false, 16, false, false, false, false)]
		public string Description { get => GetPropertyValue<string>(nameof(Description)); set => SetPropertyValue(nameof(Description), value); }
		/// <summary>
		/// Aggregated: the participants belong to the event and are deleted with it. Delayed: the
		/// collection is only read from the database when first used.
		/// </summary>
		[Delayed(true)]
		[Aggregated]
		[Association("FK_tblEventParticipant_tblEvent")]
		[XmlIgnore]
		[LocalizedDescription(nameof(Event.EventParticipants), typeof(EventTexts))]
		public XPCollection<EventParticipant> EventParticipants { get => GetCollection<EventParticipant>(nameof(EventParticipants)); }
		/// <summary>
		/// Loads the participants together with the events for grids, since the seat totals,
		/// amounts and paid figures each walk this collection and would otherwise fetch it per row.
		/// </summary>
		public static string[] GridPreFetch => new[] { nameof(EventParticipants) };
		public override string Header => Title;
		// Charge changes of participations removed during a save. Not a column.
		[NonPersistent]
		[Browsable(false)]
		[MemberDesignTimeVisibility(false)]
		internal List<EventChargeChange> RemovedPaid { get; } = new List<EventChargeChange>();
		// Payments freed during a save. Not a column.
		[NonPersistent]
		[Browsable(false)]
		[MemberDesignTimeVisibility(false)]
		internal List<Transaction> FreedPayments { get; } = new List<Transaction>();
		/// <summary>
		/// The parameterless constructor still applies the defaults, so an event made without a
		/// session starts on today with one seat per member.
		/// </summary>
		public Event()
		{
			SetDefaults();
		}
		public Event(Session session) : base(session) { SetDefaults(); }
		private void SetDefaults()
		{
			// XPO runs the constructor while materialising stored rows too; without this guard the
			// loaded dates and seats per member would be overwritten with today and 1 and the
			// object marked as changed.
			if (IsLoading) return;
			var today = DateTime.Today;
			DateStart = today; DateEnd = today; SeatsPerMember = 1;
		}
		protected override void OnSaving()
		{
			base.OnSaving();
			// A deleted event is saved only to remove it, so its values are not adjusted.
			if (IsDeleted) return;
			// At least one seat per member is kept on every save, so a zero or negative value
			// typed in is stored as 1.
			if (SeatsPerMember < 1) SeatsPerMember = 1;
			// An end before the start is pulled up to the start, so a one-day event needs only the
			// start date; with a start of 12 March and an end of 10 March, both become 12 March.
			if (DateEnd < DateStart) DateEnd = DateStart;
		}
		// The last day members may sign up: the sign-up cut-off date, or failing that the event's start date.
		public DateTime AnswersUntil => (SignUpUntil ?? DateStart).Date;
		// Whether members may sign up through the portal: enabled, not cancelled and not past the sign-up
		// cut-off date.
		public bool IsAnswering(DateTime today) => PortalSignUp && Status != EventStatus.Cancelled && today.Date <= AnswersUntil;
		// The seats still free. There is no limit when <see cref="Seats"/> is not set; never negative.
		public int? SeatsLeft => Seats == null ? null : (int?)Math.Max(Seats.Value - SeatsTaken, 0);
		// The portal's events page: the club's portal address up to its first number sign, followed by
		// the events anchor. Empty when no address is configured.
		public static string PortalEventsAddress(string clubPortalAddress) =>
			string.IsNullOrWhiteSpace(clubPortalAddress) ? string.Empty : clubPortalAddress.Split('#')[0] + "#events";
		// Whether the event has any price set.
		public bool HasPrices => MemberPrice != null || GuestPrice != null || SingleRoomSupplement != null;
		// Whether a single-room supplement is set or any live participant has a single room.
		public bool UsesSingleRooms =>
			SingleRoomSupplement != null || EventParticipants.Any(p => !p.IsDeleted && p.SingleRooms > 0);
		// The price of a registration for that many seats and single rooms: the member price for the first
		// seat, the guest price (or the member price when there is none) for each further seat, and the
		// single-room supplement for each single room. `null` when the event carries no prices at all.
		public decimal? AmountFor(int seats, int singleRooms) => HasPrices
			? MemberPrice.GetValueOrDefault()
				+ Math.Max(seats - 1, 0) * (GuestPrice ?? MemberPrice.GetValueOrDefault())
				+ singleRooms * SingleRoomSupplement.GetValueOrDefault()
			: (decimal?)null;
		// The amounts of all live registrations together. `null` when the event carries no prices at all.
		public decimal? ParticipantsAmount => HasPrices
			? EventParticipants.Where(p => !p.IsDeleted).Sum(p => p.Amount.GetValueOrDefault())
			: (decimal?)null;
		// What has been paid for all live registrations together.
		public decimal ParticipantsPaid => EventParticipants.Where(p => !p.IsDeleted).Sum(p => p.Paid);
		// The number the next registration receives: one above the highest of the live registrations.
		public int NextIndex(EventParticipant except = null) =>
			EventParticipants.Where(p => p != except && !p.IsDeleted).Max(p => (int?)p.Index) + 1 ?? 1;
		// Enabled, not cancelled and the sign-up cut-off date (or, without one, the start date) has not
		// passed. This is <see cref="IsAnswering"/> as a filter.
		public static CriteriaOperator AnsweringCriteria => CriteriaOperator.Parse("[" + nameof(PortalSignUp) + "] = True And [" + nameof(Status) + "] <> ? And GetDate(Iif(IsNull([" + nameof(SignUpUntil) + "]), [" + nameof(DateStart) + "], [" + nameof(SignUpUntil) + "])) >= LocalDateTimeToday()", EventStatus.Cancelled);
		/// <summary>
		/// The same condition as the portal's sign-up check, offered as a grid filter so the list
		/// and the portal agree.
		/// </summary>
		public static GridViewFilterItem AnsweringFilter => new GridViewFilterItem(EventTexts.Answering, string.Empty, AnsweringCriteria);
		/// <summary>
		/// Keeps an event on the list until its last day has passed, so one running today still
		/// counts as upcoming.
		/// </summary>
		public static GridViewFilterItem UpcomingFilter => new GridViewFilterItem(EventTexts.Upcoming, string.Empty, CriteriaOperator.Parse("[" + nameof(DateEnd) + "] >= LocalDateTimeToday()"));
		public static List<GridViewFilterItem> GridFilters => new List<GridViewFilterItem> { AnsweringFilter, UpcomingFilter };
		// The events members may still sign up to through the portal, earliest first.
		public static List<Event> Answering(Session session) =>
			new XPCollection<Event>(session, AnsweringCriteria, new SortProperty(nameof(DateStart), DevExpress.Xpo.DB.SortingDirection.Ascending)).ToList();
		// The number of events open to sign-up, with the title and seat figures of the earliest of them.
		public static EventAnswersSummary SummarizeAnswering(Session session)
		{
			// Ordered by start date, so the first entry is the soonest event still open to
			// sign-up.
			var answers = Answering(session);
			var next = answers.FirstOrDefault();
			// With no events open, the count is 0, the title and limits are null and the seats
			// taken are 0 rather than null.
			return new EventAnswersSummary(answers.Count, next?.Title, next?.SeatsTaken ?? 0,
				next?.Seats, next?.MinimumSeats);
		}
		#region Compatibility with postponed data model
		/// <summary>
		/// Exposes the category's key as a plain number for editors and serialisation; setting it
		/// looks the category up in this object's session, so a key with no matching row leaves no
		/// category.
		/// </summary>
		[NonPersistent]
		[Delayed]
		[MemberDesignTimeVisibility(false)]
		public int? AccountingCategoryRowId { get => AccountingCategoryId?.AccountingCategoryId; set => AccountingCategoryId = Session.GetObjectByKey<AccountingCategory>(value); }
		/// <summary>
		/// Read-only display text for the category; null when no category is assigned.
		/// </summary>
		[NonPersistent]
		[Delayed]
		[MemberDesignTimeVisibility(false)]
		public string AccountingCategoryName { get => AccountingCategoryId?.Header; }
		#endregion
	}
	// The number of events open to sign-up, with the title and seat figures of the earliest of them.
	public sealed record EventAnswersSummary(int Count, string NextTitle, int NextSeatsTaken, int? NextSeats, int? NextMinimum);
}
