/*
 * Member is an XPO-persisted kind of person that holds membership dates, a leave reason, payroll,
 * bank, retirement, blood-donor and message-preference fields, and lookup references. Each lookup
 * has a RowId/Name pair that forms its editable key and its display text. OnLoaded and OnSaved
 * copy the register date, unregister date and leave reason into private fields. OnSaving compares
 * those copies with the current values, and when the register date has moved past the old leave
 * date it archives the old span as a MembershipPeriod in EarlierPeriods. Periods, IsMemberOn,
 * PeriodOn and the active-member criteria answer "was this member active on day X" from the
 * archived spans plus the current one. The credit methods find transactions with unallocated
 * amounts and link them to open installments by saving InstallmentTransaction rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using DevExpress.Xpo;
using DevExpress.Data.Filtering;

using Framework.Attributes;
using Framework.Enums;
using Framework.Functions;
using Framework.XPO;
using Framework.Entities.Filters;

using MelsaTor.Core.Entities.Accounting;
using MelsaTor.Core.Entities.Events;
using MelsaTor.Core.Entities.Lawsuits;
using MelsaTor.Core.Entities.Registries;
using MelsaTor.Core.Entities.Satellites;

namespace MelsaTor.Core.Entities.Transactors;

/// <summary>
/// Rows of this subclass are stored in the parent class's table rather than in a table of their
/// own.
/// </summary>
[MapInheritance(MapInheritanceType.ParentTable)]
[ClassSettings(false, "SvgImages/Business Objects/BO_Customer.svg", "RegCode")]
public class Member : Person {
	/// <summary>
	/// Register date, unregister date and leave reason as last read from or written to the
	/// database. OnLoaded and OnSaved refresh them, and TakenBackPeriod and OnSaving compare them
	/// with the current values. They stay null on an object that has not been saved yet.
	/// </summary>
	private DateTime? _savedRegisterDate;
	private DateTime? _savedUnRegisterDate;
	private LeaveReason _savedLeaveReason;

	public Member() {
	}

	public Member(Session session) : base(session) {
	}

	[LocalizedDescription("SpouseName", typeof(Localization.Entities.Transactors.Member))]
	[PropertySettings("", null, false, true, false, false, false, 0, DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 12, false, false, false, false)]
	public string SpouseName {
		get => GetPropertyValue<string>();
		set => SetPropertyValue(value);
	}

	[Lookup]
	[PropertySettings("SectorRowId", "SectorName", false, true, false, false, false, 0, DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 13, false, false, false, false)]
	public Sector SectorId {
		get => GetPropertyValue<Sector>();
		set => SetPropertyValue(value);
	}

	[Lookup]
	[PropertySettings("LocationRowId", "LocationName", false, true, false, false, false, 0, DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 14, false, false, false, false)]
	public Location LocationId {
		get => GetPropertyValue<Location>();
		set => SetPropertyValue(value);
	}

	[LocalizedDescription("RegisterDate", typeof(Localization.Entities.Transactors.Member))]
	[PropertySettings("", null, true, true, false, false, false, 0, DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 15, false, false, false, false)]
	public DateTime? RegisterDate {
		get => GetPropertyValue<DateTime?>();
		set => SetPropertyValue(value);
	}

	[LocalizedDescription("UnRegisterDate", typeof(Localization.Entities.Transactors.Member))]
	[PropertySettings("", null, true, true, false, false, false, 0, DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 16, false, false, false, false)]
	public DateTime? UnRegisterDate {
		get => GetPropertyValue<DateTime?>();
		set => SetPropertyValue(value);
	}

	[Lookup]
	[PropertySettings("LeaveReasonRowId", "LeaveReasonName", false, true, false, false, false, 0, DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 48, false, false, false, false)]
	public LeaveReason LeaveReasonId {
		get => GetPropertyValue<LeaveReason>();
		set => SetPropertyValue(value);
	}

	[LocalizedDescription("RegCode", typeof(Localization.Entities.Transactors.Member))]
	[PropertySettings("", null, true, true, false, false, false, 0, DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 17, false, true, false, false)]
	public string RegCode {
		get => GetPropertyValue<string>();
		set => SetPropertyValue(value);
	}

	[Lookup]
	[PropertySettings("PaymentTypeRowId", "PaymentTypeName", false, true, false, false, false, 0, DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 18, false, false, false, false)]
	public PaymentType PaymentTypeId {
		get => GetPropertyValue<PaymentType>();
		set => SetPropertyValue(value);
	}

	[LocalizedDescription("PayrollCode", typeof(Localization.Entities.Transactors.Member))]
	[PropertySettings("", null, true, true, false, false, false, 0, DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 19, false, true, false, false)]
	public string PayrollCode {
		get => GetPropertyValue<string>();
		set => SetPropertyValue(value);
	}

	[LocalizedDescription("PayrollAmount", typeof(Localization.Entities.Transactors.Member))]
	[PropertySettings("", null, false, true, false, false, false, 0, DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 20, false, false, false, false)]
	public decimal? PayrollAmount {
		get => GetPropertyValue<decimal?>();
		set => SetPropertyValue(value);
	}

	[Lookup]
	[PropertySettings("BankRowId", "BankName", false, true, false, false, false, 0, DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 21, false, false, false, false)]
	public Bank BankId {
		get => GetPropertyValue<Bank>();
		set => SetPropertyValue(value);
	}

	[LocalizedDescription("BankAccountNumber", typeof(Localization.Entities.Transactors.Member))]
	[PropertySettings("", null, true, true, false, false, false, 0, DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 22, false, true, false, false)]
	public string BankAccountNumber {
		get => GetPropertyValue<string>();
		set => SetPropertyValue(value);
	}

	[LocalizedDescription("RetirementDate", typeof(Localization.Entities.Transactors.Member))]
	[PropertySettings("", null, false, true, false, false, false, 0, DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 23, false, false, false, false)]
	public DateTime? RetirementDate {
		get => GetPropertyValue<DateTime?>();
		set => SetPropertyValue(value);
	}

	[Lookup]
	[PropertySettings("RetirementTypeRowId", "RetirementTypeName", false, true, false, false, false, 0, DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 24, false, false, false, false)]
	public RetirementType RetirementTypeId {
		get => GetPropertyValue<RetirementType>();
		set => SetPropertyValue(value);
	}

	[Lookup]
	[PropertySettings("RetirementIKATypeRowId", "RetirementIKATypeName", false, true, false, false, false, 0, DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 25, false, false, false, false)]
	public RetirementIKAType RetirementIKATypeId {
		get => GetPropertyValue<RetirementIKAType>();
		set => SetPropertyValue(value);
	}

	[Lookup]
	[PropertySettings("RetirementIKAConfirmationRowId", "RetirementIKAConfirmationName", false, true, false, false, false, 0, DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 26, false, false, false, false)]
	public RetirementIKAConfirmation RetirementIKAConfirmationId {
		get => GetPropertyValue<RetirementIKAConfirmation>();
		set => SetPropertyValue(value);
	}

	[Lookup]
	[PropertySettings("RetirementDurationRowId", "RetirementDurationName", false, true, false, false, false, 0, DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 27, false, false, false, false)]
	public RetirementDuration RetirementDurationId {
		get => GetPropertyValue<RetirementDuration>();
		set => SetPropertyValue(value);
	}

	[Lookup]
	[PropertySettings("RetirementCategoryRowId", "RetirementCategoryName", false, true, false, false, false, 0, DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 28, false, false, false, false)]
	public RetirementCategory RetirementCategoryId {
		get => GetPropertyValue<RetirementCategory>();
		set => SetPropertyValue(value);
	}

	[Lookup]
	[PropertySettings("RetirementRepositoryRowId", "RetirementRepositoryName", false, true, false, false, false, 0, DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 29, false, false, false, false)]
	public RetirementRepository RetirementRepositoryId {
		get => GetPropertyValue<RetirementRepository>();
		set => SetPropertyValue(value);
	}

	[LocalizedDescription("RetirementRulling", typeof(Localization.Entities.Transactors.Member))]
	[PropertySettings("", null, false, true, false, false, false, 0, DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 30, false, false, false, false)]
	public string RetirementRulling {
		get => GetPropertyValue<string>();
		set => SetPropertyValue(value);
	}

	[LocalizedDescription("RetirementAmount", typeof(Localization.Entities.Transactors.Member))]
	[PropertySettings("", null, false, true, false, false, false, 0, DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 31, false, false, false, false)]
	public decimal? RetirementAmount {
		get => GetPropertyValue<decimal?>();
		set => SetPropertyValue(value);
	}

	[LocalizedDescription("RetirementYears", typeof(Localization.Entities.Transactors.Member))]
	[PropertySettings("", null, false, true, false, false, false, 0, DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 32, false, false, false, false)]
	public int? RetirementYears {
		get => GetPropertyValue<int?>();
		set => SetPropertyValue(value);
	}

	[LocalizedDescription("RetirementPensionN612", typeof(Localization.Entities.Transactors.Member))]
	[PropertySettings("", null, false, true, false, false, false, 0, DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 33, false, false, false, false)]
	public bool RetirementPensionN612 {
		get => GetPropertyValue<bool>();
		set => SetPropertyValue(value);
	}

	[LocalizedDescription("RetirementAgeReductionPerc", typeof(Localization.Entities.Transactors.Member))]
	[PropertySettings("", null, false, true, false, false, false, 0, DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 34, false, false, false, false)]
	public decimal? RetirementAgeReductionPerc {
		get => GetPropertyValue<decimal?>();
		set => SetPropertyValue(value);
	}

	[LocalizedDescription("RetirementDisabilityPerc", typeof(Localization.Entities.Transactors.Member))]
	[PropertySettings("", null, false, true, false, false, false, 0, DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 35, false, false, false, false)]
	public decimal? RetirementDisabilityPerc {
		get => GetPropertyValue<decimal?>();
		set => SetPropertyValue(value);
	}

	[Lookup]
	[PropertySettings("EducationLevelRowId", "EducationLevelName", false, true, false, false, false, 0, DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 36, false, false, false, false)]
	public EducationLevel EducationLevelId {
		get => GetPropertyValue<EducationLevel>();
		set => SetPropertyValue(value);
	}

	[LocalizedDescription("IsBloodDonor", typeof(Localization.Entities.Transactors.Member))]
	[PropertySettings("", null, false, true, false, false, false, 0, DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 37, false, false, false, false)]
	public bool IsBloodDonor {
		get => GetPropertyValue<bool>();
		set => SetPropertyValue(value);
	}

	[LocalizedDescription("BloodDonorCode", typeof(Localization.Entities.Transactors.Member))]
	[PropertySettings("", null, false, true, false, false, false, 0, DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 38, false, true, false, false)]
	public string BloodDonorCode {
		get => GetPropertyValue<string>();
		set => SetPropertyValue(value);
	}

	[PropertySettings("", null, false, true, false, false, false, 0, DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 39, false, false, false, false)]
	public BloodType? BloodType {
		get => GetPropertyValue<BloodType?>();
		set => SetPropertyValue(value);
	}

	/// <summary>
	/// Not stored; it is the description text of the BloodType enum value and is recomputed on
	/// every read.
	/// </summary>
	[NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
	public string BloodTypeName => EnumFunctions.GetEnumDescription(BloodType);

	[Lookup]
	[PropertySettings("WorkRelationshipRowId", "WorkRelationshipName", false, true, false, false, false, 0, DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 40, false, false, false, false)]
	public WorkRelationship WorkRelationshipId {
		get => GetPropertyValue<WorkRelationship>();
		set => SetPropertyValue(value);
	}

	[LocalizedDescription("DIASCode", typeof(Localization.Entities.Transactors.Member))]
	[PropertySettings("", null, false, true, false, false, false, 0, DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 41, false, true, false, false)]
	public string DIASCode {
		get => GetPropertyValue<string>();
		set => SetPropertyValue(value);
	}

	[LocalizedDescription("AdjuvantCode", typeof(Localization.Entities.Transactors.Member))]
	[PropertySettings("", null, false, true, false, false, false, 0, DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 42, false, true, false, false)]
	public string AdjuvantCode {
		get => GetPropertyValue<string>();
		set => SetPropertyValue(value);
	}

	[LocalizedDescription("NoSms", typeof(Localization.Entities.Transactors.Member))]
	[PropertySettings("", null, false, true, false, false, false, 0, DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 43, false, false, false, false)]
	public bool NoSms {
		get => GetPropertyValue<bool>();
		set => SetPropertyValue(value);
	}

	[LocalizedDescription("NoEmail", typeof(Localization.Entities.Transactors.Member))]
	[PropertySettings("", null, false, true, false, false, false, 0, DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 44, false, false, false, false)]
	public bool NoEmail {
		get => GetPropertyValue<bool>();
		set => SetPropertyValue(value);
	}

	[LocalizedDescription("MessagePreferenceDate", typeof(Localization.Entities.Transactors.Member))]
	[PropertySettings("", null, false, true, false, false, true, 0, DevExpress.Data.ColumnSortOrder.None, 0, 0, true, false, 45, false, false, false, false)]
	public DateTime? MessagePreferenceDate {
		get => GetPropertyValue<DateTime?>();
		set => SetPropertyValue(value);
	}

	[LocalizedDescription("MessagePreferenceSource", typeof(Localization.Entities.Transactors.Member))]
	[PropertySettings("", null, false, true, false, false, true, 0, DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 46, false, false, false, false)]
	public Common.Enums.MessagePreferenceSource? MessagePreferenceSource {
		get => GetPropertyValue<Common.Enums.MessagePreferenceSource?>();
		set => SetPropertyValue(value);
	}

	[LocalizedDescription("Anonymised", typeof(Localization.Entities.Transactors.Member))]
	[PropertySettings("", null, false, true, false, false, true, 0, DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 47, false, false, false, false)]
	public DateTime? Anonymised {
		get => GetPropertyValue<DateTime?>();
		set => SetPropertyValue(value);
	}

	/// <summary>
	/// Only Email and SMS can be refused; any other message type returns false whatever the flags
	/// hold.
	/// </summary>
	public bool RefusesMessages(MessageType messageType) =>
		messageType switch {
			MessageType.Email => NoEmail,
			MessageType.SMS => NoSms,
			_ => false
		};

	/// <summary>
	/// Runs on every property change, including changes made during loading, which is why each
	/// branch checks IsLoading so database reads do not count as user edits.
	/// </summary>
	protected override void OnChanged(string propertyName, object oldValue, object newValue) {
		// A real change to either opt-out flag stamps the time and marks the office as the source.
		// Setting the two stamp properties raises this method again, but under other names, so it
		// does not loop.
		if (!IsLoading && (propertyName == "NoSms" || propertyName == "NoEmail")) {
			if (!Equals(oldValue, newValue)) {
				MessagePreferenceDate = DateTime.Now;
				MessagePreferenceSource = Common.Enums.MessagePreferenceSource.Office;
			}
		}
		// Clearing the leave date also clears the leave reason.
		if (!IsLoading && propertyName == nameof(UnRegisterDate) && newValue == null && LeaveReasonId is not null) LeaveReasonId = null;
		// The base call comes last, so listeners notified by the base see the stamp and the
		// cleared leave reason already in place.
		base.OnChanged(propertyName, oldValue, newValue);
	}

	/// <summary>
	/// Exposes the persisted snapshot, not the values currently being edited.
	/// </summary>
	public (DateTime? registered, DateTime? unregistered) SavedDates() => ( _savedRegisterDate, _savedUnRegisterDate );

	/// <summary>
	/// Snapshots the values after the base has finished loading, so the copies match what the
	/// database holds.
	/// </summary>
	protected override void OnLoaded() {
		base.OnLoaded();
		var registerDate = RegisterDate;
		var unRegisterDate = UnRegisterDate;
		var leaveReason = LeaveReasonId;
		_savedRegisterDate = registerDate;
		_savedUnRegisterDate = unRegisterDate;
		_savedLeaveReason = leaveReason;
	}

	/// <summary>
	/// Refreshes the snapshot once the save is complete. After that, TakenBackPeriod sees the new
	/// register date as the saved one, and the same span will not be archived again.
	/// </summary>
	protected override void OnSaved() {
		base.OnSaved();
		var registerDate = RegisterDate;
		var unRegisterDate = UnRegisterDate;
		var leaveReason = LeaveReasonId;
		_savedRegisterDate = registerDate;
		_savedUnRegisterDate = unRegisterDate;
		_savedLeaveReason = leaveReason;
	}

	/// <summary>
	/// The saved membership period (saved register date to saved unregister
	/// date) when the register date has since been moved to or past the saved
	/// unregister date and that period is not empty; null otherwise.
	/// </summary>
	public (DateTime From, DateTime To)? TakenBackPeriod() {
		// Example with days as numbers: saved register day 10, saved unregister day 40, register
		// now moved to day 50. Then 50 >= 40 and 40 > 10, so the result is (10, 40). If the
		// register date moved only to day 30, or the saved period was empty (unregister equal to
		// register), the result is null. Deleted and new objects have no meaningful saved period,
		// so they are excluded.
		if (!IsDeleted && !Session.IsNewObject(this) &&
			_savedRegisterDate is { } savedRegister &&
			_savedUnRegisterDate is { } savedUnRegister &&
			RegisterDate is { } newRegister &&
			newRegister.Date >= savedUnRegister.Date &&
			savedUnRegister.Date > savedRegister.Date) {
			return ( savedRegister.Date, savedUnRegister.Date );
		}

		return null;
	}

	/// <summary>
	/// Archives a taken-back period before the member row is written. Because the period is added
	/// to an aggregated collection, it is saved along with the member.
	/// </summary>
	protected override void OnSaving() {
		base.OnSaving();
		// Skips adding the period when a non-deleted EarlierPeriods entry already has the same
		// from and to days, for example when saving runs again before OnSaved has refreshed the
		// snapshot.
		if (TakenBackPeriod() is { } earlier &&
			!EarlierPeriods.Any(period => !period.IsDeleted && period.DateFrom.Date == earlier.From && period.DateTo.Date == earlier.To)) {
			EarlierPeriods.Add(new MembershipPeriod(Session) {
				DateFrom = earlier.From,
				DateTo = earlier.To,
				// The leave reason that applied to the saved membership.
				LeaveReasonId = _savedLeaveReason,
			});

			// The archived period keeps its leave reason; the current one no longer carries it.
			if (LeaveReasonId == _savedLeaveReason) LeaveReasonId = null;
		}

		// A member with no leave date never keeps a leave reason, whatever path led here.
		if (UnRegisterDate is null) LeaveReasonId = null;
	}

	/// <summary>
	/// Every active period this member has had, as <c>(From, To)</c> pairs,
	/// oldest first. <c>To</c> is exclusive; <c>null</c> means the membership
	/// is ongoing. Earlier periods come from <see cref="EarlierPeriods"/> and
	/// a not yet archived taken-back period; the current one from
	/// <c>RegisterDate</c>..<c>UnRegisterDate</c>.
	/// </summary>
	public List<(DateTime From, DateTime? To)> Periods() {
		// Only the date parts are kept, so periods compare by day. Deleted entries still sitting
		// in the collection are skipped.
		var periods = EarlierPeriods.Where(period => !period.IsDeleted)
									.Select(period => ( From: period.DateFrom.Date, To: (DateTime?)period.DateTo.Date ))
									.ToList();
		// The Contains check uses value equality on the tuples, so a taken-back period that
		// OnSaving has already archived is not listed twice.
		if (TakenBackPeriod() is { } superseded && !periods.Contains(( superseded.From, superseded.To ))) periods.Add(( superseded.From, superseded.To ));
		// A null UnRegisterDate gives an open-ended current period. With no RegisterDate, no
		// current period is added at all.
		if (RegisterDate is { } start) periods.Add(( start.Date, UnRegisterDate?.Date ));
		// OrderBy is stable, so periods with the same start keep their insertion order, and the
		// current period stays after an earlier one with the same start. PeriodOn depends on this.
		return periods.OrderBy(period => period.From).ToList();
	}

	/// <summary>Whether <paramref name="day"/> falls inside the given period.</summary>
	public static bool Covers((DateTime From, DateTime? To) period, DateTime day) =>
		period.From <= day.Date && (period.To is null || period.To > day.Date);

	/// <summary>Whether the member was active on the given day.</summary>
	public bool IsMemberOn(DateTime day) => Periods().Any(period => Covers(period, day));

	/// <summary>The latest period covering <paramref name="day"/>, or null if none.</summary>
	public (DateTime From, DateTime? To)? PeriodOn(DateTime day) =>
		Periods().Where(period => Covers(period, day)).Select(period => ((DateTime From, DateTime? To)?)period).LastOrDefault();

	/// <summary>
	/// The register date in place on a given day: the current register date
	/// when it is on or before that day, otherwise the start of the last
	/// earlier period covering it.
	/// </summary>
	public static DateTime? JoinedFor(DateTime? registerDate, IEnumerable<(DateTime From, DateTime To)> earlier, DateTime day) {
		if (registerDate is { } date && date.Date <= day.Date) return date.Date;
		return earlier.Where(period => period.From <= day.Date && period.To > day.Date).Select(period => (DateTime?)period.From).LastOrDefault();
	}

	/// <summary>
	/// Not stored and left out of both JSON serializers; it is recomputed from UnRegisterDate on
	/// every read.
	/// </summary>
	[NonPersistent]
	[System.Text.Json.Serialization.JsonIgnore]
	[Newtonsoft.Json.JsonIgnore]
	public bool IsInactive => HasLeft(UnRegisterDate);

	/// <summary>
	/// Whether a member with the given <paramref name="unRegisterDate"/> has left
	/// (the leave date is not in the future).
	/// </summary>
	public static bool HasLeft(DateTime? unRegisterDate) => unRegisterDate is { } date && date <= DateTime.Now;

	/// <summary>
	/// The next registration number: the highest numeric <see cref="RegCode"/>
	/// plus one. Non-numeric and blank codes are ignored. Returns an empty
	/// string when there are no numeric codes.
	/// </summary>
	public static string SuggestRegCode(Session session) {
		var view = new XPView(session, typeof(Member));
		view.AddProperty(nameof(RegCode));

		// Example: codes "7", " 12 ", "A3" and null. Trim turns " 12 " into "12", "A3" and null
		// fail to parse, Max ignores the nulls, so the highest is 12 and "13" is returned. If no
		// code parses, Max yields null.
		var highest = view.Cast<ViewRecord>()
						  .Select(record => (record[nameof(RegCode)] as string)?.Trim())
						  .Select(raw => long.TryParse(raw, out var number) ? (long?)number : null)
						  .Max();

		// Invariant culture keeps the digits free of culture-specific formatting.
		return highest is { } value ? ( value + 1 ).ToString(System.Globalization.CultureInfo.InvariantCulture) : string.Empty;
	}

	/// <summary>
	/// A null RegisterDate makes the lifted comparison false, so a member without a register date
	/// is never active. This uses the current time, unlike the day-based period checks above.
	/// </summary>
	[NonPersistent]
	public bool IsActive => RegisterDate <= DateTime.Now && (UnRegisterDate is null || UnRegisterDate > DateTime.Now);

	[Delayed(true)]
	[Association("FK_tblChild_tblTransactor")]
	public XPCollection<Child> Children => GetCollection<Child>();

	[Delayed(true)]
	[Association("FK_tblVoucher_tblTransactor")]
	public XPCollection<Voucher> Vouchers => GetCollection<Voucher>();

	/// <summary>
	/// Filled on first read from the inherited Installments and then cached for the life of the
	/// object. Installments added later do not appear here.
	/// </summary>
	private List<Subscription> _subscriptions;
	[NonPersistent]
	[Delayed(true)]
	public List<Subscription> Subscriptions => _subscriptions ??= Installments.OfType<Subscription>().ToList();

	/// <summary>
	/// Cached the same way after the first lookup by TransactorId. The session is passed through an
	/// as-cast, so it is null when the session does not implement IDBItemSession.
	/// </summary>
	private DBItemCollection<Registry> _registryEntries;
	[NonPersistent]
	[Delayed(true)]
	public DBItemCollection<Registry> RegistryEntries => _registryEntries ??= Registry.OfTransactor(Session as IDBItemSession, TransactorId);

	[Delayed(true)]
	[Association("FK_tblEventParticipant_tblTransactor")]
	public XPCollection<EventParticipant> EventParticipants => GetCollection<EventParticipant>();

	[Delayed(true)]
	[Aggregated]
	[Association("FK_tblLawsuitApplication_tblTransactor")]
	public XPCollection<LawsuitApplication> LawsuitApplications => GetCollection<LawsuitApplication>();

	[Delayed(true)]
	[Aggregated]
	[Association("FK_tblMemberChange_tblTransactor")]
	public XPCollection<MemberChange> MemberChanges => GetCollection<MemberChange>();

	/// <summary>
	/// Aggregated, so archived periods are saved and deleted together with the member. Periods,
	/// OnSaving and the active-member criteria all read this collection.
	/// </summary>
	[Delayed(true)]
	[Association("FK_tblMembershipPeriod_tblTransactor")]
	[Aggregated]
	public XPCollection<MembershipPeriod> EarlierPeriods => GetCollection<MembershipPeriod>();

	/// <summary>
	/// Sums the issued amount of vouchers that are open and not expired, loading the Vouchers
	/// collection on first use.
	/// </summary>
	[NonPersistent]
	[Delayed(true)]
	public decimal UnusedVouchers => Vouchers.Where(v => v.IsOpen && !v.IsExpired).Sum(v => v.AmountIssued);

	/// <summary>
	/// Appends the registration code in parentheses after the base header; a null or empty code
	/// leaves the header unchanged. ToString returns the same text.
	/// </summary>
	[NonPersistent]
	public override string Header {
		get {
			var text = base.Header;
			if (!string.IsNullOrEmpty(RegCode)) text += " (" + RegCode + ")";
			return text;
		}
	}

	public override string ToString() => Header;

	/// <summary>
	/// Every transaction of this member that still has unallocated credit,
	/// oldest first, read from the database. When <paramref name="freed"/> is
	/// given, its cash-in transactions of this member are added.
	/// </summary>
	public List<Transaction> GetCreditPayments(IEnumerable<Transaction> freed = null) {
		var criteria = CriteriaOperator.And(Transaction.WithUnallocatedAmount(),
											new BinaryOperator($"{nameof(Transaction.TransactorId)}.{nameof(TransactorId)}", TransactorId));
		// InTransaction evaluates the criteria against the session's uncommitted changes as well
		// as the database, so edits made earlier in this unit of work are taken into account.
		var candidates = new XPCollection<Transaction>(PersistentCriteriaEvaluationBehavior.InTransaction, Session, criteria).ToList();
		// Only freed cash-in transactions that belong to this member are merged in. Union already
		// removes duplicates by reference, so an object that is both queried and freed appears
		// once.
		if (freed != null) candidates = candidates.Union(freed.Where(p => p.TransactionType == Common.Enums.TransactionType.CashIn && p.TransactorId?.TransactorId == TransactorId)).Distinct().ToList();
		// Loads the payment links of all persisted candidates in one query.
		var persisted = candidates.Where(p => !Session.IsNewObject(p)).ToList();
		if (persisted.Count > 0) Session.PreFetch(Session.GetClassInfo<Transaction>(), persisted, nameof(Transaction.InstallmentTransactions));
		// Sorting by date and then by id gives a fixed oldest-first order even when several
		// transactions share a date; ApplyCredit draws credit in this order.
		return candidates.OrderBy(p => p.TransactionDate).ThenBy(p => p.TransactionId).ToList();
	}

	/// <summary>
	/// Total unallocated amount over the same candidate list, without any freed transactions.
	/// </summary>
	public decimal GetCredit() => GetCreditPayments().Sum(p => p.Unallocated);

	/// <summary>
	/// Applies the member's unallocated credit to the open installments,
	/// drawing from the oldest payment first. Returns the amount applied.
	/// </summary>
	public decimal ApplyCredit(IEnumerable<Transaction> freed = null) {
		// The whole pool is summed first so that both totals can stop the method early.
		var pool = GetCreditPayments(freed);
		var totalCredit = pool.Sum(p => p.Unallocated);
		if (totalCredit <= 0) return 0;

		// Loads all installments of this member, evaluated against pending changes as well.
		// Persisted ones then have their payments loaded in one call before their Remain is read.
		var installments = new XPCollection<Installment>(PersistentCriteriaEvaluationBehavior.InTransaction, Session,
														 new BinaryOperator("TransactorId.TransactorId", TransactorId))
							   .ToList();
		Installment.LoadPayments(Session, installments.Where(i => !Session.IsNewObject(i)).ToList());

		// Negative remains are treated as zero, and the amount applied is capped by the available
		// credit. Example: credit 50 + 30 = 80 and remains 60 and -5 give min(80, 60) = 60.
		var totalRemain = Math.Min(totalCredit, installments.Sum(i => Math.Max(i.Remain, 0)));
		if (totalRemain <= 0) return 0;

		// Mutable running balances, one per transaction that has credit. Their total is at least
		// totalRemain, so the source list does not run out while totalRemain is being spent.
		var sources = pool.Where(p => p.Unallocated > 0).Select(p => ( Txn: p, Balance: p.Unallocated )).ToList();
		var index = 0;
		// Each pair returned by AllocatePayment is paid by drawing from the current source and
		// moving to the next one when it is emptied. Example: sources 50 and 30 with one pair of
		// 60 saves links of 50 and 10, leaving the second source at 20. One pair can therefore
		// span several transactions.
		foreach (var (installment, amount) in TransactorBase.AllocatePayment(installments, totalRemain)) {
			var left = amount;
			while (left > 0) {
				var part = Math.Min(left, sources[index].Balance);
				new InstallmentTransaction(Session) {
					InstallmentId = installment,
					TransactionId = sources[index].Txn,
					Amount = part
				}.Save();
				sources[index] = ( sources[index].Txn, sources[index].Balance - part );
				if (sources[index].Balance == 0) index++;
				left -= part;
			}
		}

		// Returns the capped total handed to the allocation, and each link has already been saved
		// on its own along the way.
		return totalRemain;
	}

	/// <summary>The ids of all members with unallocated credit.</summary>
	public static HashSet<int> WithCredit(Session session) {
		var payments = new XPCollection<Transaction>(session, Transaction.WithUnallocatedAmount()).ToList();
		// Fetches the payment links in one query before Unallocated is read on each transaction. A
		// member is then kept only if the sum of its transactions' Unallocated is above zero.
		if (payments.Count > 0) session.PreFetch(session.GetClassInfo<Transaction>(), payments, nameof(Transaction.InstallmentTransactions));
		return payments.Where(p => p.TransactorId is Member)
					   .GroupBy(p => p.TransactorId.TransactorId)
					   .Where(member => member.Sum(p => p.Unallocated) > 0)
					   .Select(member => member.Key)
					   .ToHashSet();
	}

	/// <summary>
	/// The same day is bound to all four placeholders. A member matches on a current period
	/// containing the day, or on any archived EarlierPeriods entry with DateFrom on or before the
	/// day and DateTo after it; the second test is the same exclusive-end rule that Covers uses.
	/// </summary>
	public static CriteriaOperator GetActiveMemberCriteria(DateTime? date = null) {
		var day = (date ?? DateTime.Today).Date;
		return CriteriaOperator.Parse("([RegisterDate] <= ? And [RegisterDate] Is Not Null And ([UnRegisterDate] Is Null Or [UnRegisterDate] > ?)) Or [EarlierPeriods][[DateFrom] <= ? And [DateTo] > ?]",
									  day, day, day, day);
	}

	/// <summary>
	/// Each read builds new filter objects, so the active-members filter always uses the date of
	/// the moment it is read.
	/// </summary>
	public static List<GridViewFilterItem> GridFilters => [ActiveMembersFilter, NoMessagesFilter];

	public static GridViewFilterItem ActiveMembersFilter =>
		new GridViewFilterItem(Localization.Generic.EnabledMembers, string.Empty, GetActiveMemberCriteria());

	public static GridViewFilterItem NoMessagesFilter =>
		new GridViewFilterItem(Localization.Entities.Transactors.Member.FilterNoMessages, string.Empty, CriteriaOperator.Parse("[NoSms] = True Or [NoEmail] = True"));

	/// <summary>
	/// A RowId/Name pair like the ones below exists for each lookup, and its names match the
	/// strings in that lookup's PropertySettings. The RowId getter exposes the referenced object's
	/// key, and its setter replaces the reference with the object of that key from the same
	/// session. The Name property gives the display text.
	/// </summary>
	[NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
	public int? SectorRowId {
		get => SectorId?.SectorId;
		set => SectorId = Session.GetObjectByKey<Sector>(value);
	}

	[NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
	public string SectorName => SectorId?.Name;

	[NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
	public int? LocationRowId {
		get => LocationId?.LocationId;
		set => LocationId = Session.GetObjectByKey<Location>(value);
	}

	/// <summary>
	/// Name is read through GenericDBItem rather than through the Location type.
	/// </summary>
	[NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
	public string LocationName => ((GenericDBItem)LocationId)?.Name;

	[NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
	public int? LeaveReasonRowId {
		get => LeaveReasonId?.LeaveReasonId;
		set => LeaveReasonId = Session.GetObjectByKey<LeaveReason>(value);
	}

	[NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
	public string LeaveReasonName => LeaveReasonId?.Name;

	[NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
	public int? PaymentTypeRowId {
		get => PaymentTypeId?.PaymentTypeId;
		set => PaymentTypeId = Session.GetObjectByKey<PaymentType>(value);
	}

	[NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
	public string PaymentTypeName => PaymentTypeId?.Name;

	[NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
	public int? BankRowId {
		get => BankId?.BankId;
		set => BankId = Session.GetObjectByKey<Bank>(value);
	}

	[NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
	public string BankName => BankId?.Name;

	[NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
	public int? RetirementTypeRowId {
		get => RetirementTypeId?.RetirementTypeId;
		set => RetirementTypeId = Session.GetObjectByKey<RetirementType>(value);
	}

	[NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
	public string RetirementTypeName => RetirementTypeId?.Name;

	[NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
	public int? RetirementIKATypeRowId {
		get => RetirementIKATypeId?.RetirementIKATypeId;
		set => RetirementIKATypeId = Session.GetObjectByKey<RetirementIKAType>(value);
	}

	[NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
	public string RetirementIKATypeName => RetirementIKATypeId?.Name;

	[NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
	public int? RetirementIKAConfirmationRowId {
		get => RetirementIKAConfirmationId?.RetirementIKAConfirmationId;
		set => RetirementIKAConfirmationId = Session.GetObjectByKey<RetirementIKAConfirmation>(value);
	}

	[NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
	public string RetirementIKAConfirmationName => RetirementIKAConfirmationId?.Name;

	[NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
	public int? RetirementDurationRowId {
		get => RetirementDurationId?.RetirementDurationId;
		set => RetirementDurationId = Session.GetObjectByKey<RetirementDuration>(value);
	}

	[NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
	public string RetirementDurationName => RetirementDurationId?.Name;

	[NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
	public int? RetirementCategoryRowId {
		get => RetirementCategoryId?.RetirementCategoryId;
		set => RetirementCategoryId = Session.GetObjectByKey<RetirementCategory>(value);
	}

	[NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
	public string RetirementCategoryName => RetirementCategoryId?.Name;

	[NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
	public int? RetirementRepositoryRowId {
		get => RetirementRepositoryId?.RetirementRepositoryId;
		set => RetirementRepositoryId = Session.GetObjectByKey<RetirementRepository>(value);
	}

	[NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
	public string RetirementRepositoryName => RetirementRepositoryId?.Name;

	[NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
	public int? EducationLevelRowId {
		get => EducationLevelId?.EducationLevelId;
		set => EducationLevelId = Session.GetObjectByKey<EducationLevel>(value);
	}

	[NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
	public string EducationLevelName => EducationLevelId?.Name;

	/// <summary>
	/// Last lookup pair; it follows the same pattern as SectorRowId and SectorName.
	/// </summary>
	[NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
	public int? WorkRelationshipRowId {
		get => WorkRelationshipId?.WorkRelationshipId;
		set => WorkRelationshipId = Session.GetObjectByKey<WorkRelationship>(value);
	}

	[NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
	public string WorkRelationshipName => WorkRelationshipId?.Name;
}
