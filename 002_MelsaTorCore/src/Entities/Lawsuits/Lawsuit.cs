/*
 * Stores a lawsuit with its filing, court, law firm, hearing and result data, plus the
 * applications linked to it through a two-sided association with LawsuitApplication.LawsuitId. Add
 * and Remove set or clear each application's back reference and Position, and NextPosition numbers
 * applications after the highest position held by the others. Deleting a lawsuit first detaches
 * its applications, so they remain as unassigned records. The RowId and Name pairs expose each
 * lookup as an integer key and display text, resolving keys in the object's own session.
 */
using DevExpress.Xpo;
using Framework.Attributes;
using Framework.Entities.Filters;
using Framework.XPO;
using DevExpress.Data.Filtering;
using DevExpress.Xpo.Metadata;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Common.CustomAttributes;
using MelsaTor.Core.Common;

namespace MelsaTor.Core.Entities.Lawsuits;

[Persistent("dbo.tblLawsuit"), OptimisticLocking(false), DeferredDeletion(false), ClassSettings(svgImage: "SvgImages/Business Objects/BO_Contract.svg", defaultProperties: nameof(FilingNumber)), LicensedModule("secretariat")]
public class Lawsuit : StampedDBItem
{
	[Key(true), MemberDesignTimeVisibility(false)]
	public int LawsuitId { get => RecordId; set => RecordId = value; }

	[LocalizedDescription(nameof(FilingNumber), typeof(Localization.Entities.Lawsuits.Lawsuit)), PropertySettings(allowMerge: true, FilterIndex = 1)]
	public string FilingNumber { get => GetPropertyValue<string>(); set => SetPropertyValue(value); }

	[LocalizedDescription(nameof(FilingDate), typeof(Localization.Entities.Lawsuits.Lawsuit)), PropertySettings(allowMerge: true, SortOrder = DevExpress.Data.ColumnSortOrder.Descending, FilterIndex = 2)]
	public DateTime? FilingDate { get => GetPropertyValue<DateTime?>(); set => SetPropertyValue(value); }

	[Lookup(DisplayProperty = nameof(Header)), PropertySettings(nameof(CourtRowId), nameof(CourtName), allowMerge: true, FilterIndex = 3)]
	public Court CourtId { get => GetPropertyValue<Court>(); set => SetPropertyValue(value); }

	[Lookup(DisplayProperty = nameof(Header)), PropertySettings(nameof(LawFirmRowId), nameof(LawFirmName), allowMerge: true, FilterIndex = 4)]
	public LawFirm LawFirmId { get => GetPropertyValue<LawFirm>(); set => SetPropertyValue(value); }

	[LocalizedDescription(nameof(HearingDate), typeof(Localization.Entities.Lawsuits.Lawsuit)), PropertySettings(allowMerge: true, FilterIndex = 5)]
	public DateTime? HearingDate { get => GetPropertyValue<DateTime?>(); set => SetPropertyValue(value); }

	[Lookup(DisplayProperty = nameof(Header)), PropertySettings(nameof(LawsuitResultRowId), nameof(LawsuitResultName), allowMerge: true, FilterIndex = 6)]
	public LawsuitResult? LawsuitResultId { get => GetPropertyValue<LawsuitResult>(); set => SetPropertyValue(value); }

	/// <summary>
	/// Counts Applications through a persistent alias, so the same expression works in database
	/// criteria and sorting; EvaluateAlias returns an object, hence the conversion.
	/// </summary>
	[LocalizedDescription(nameof(ApplicationCount), typeof(Localization.Entities.Lawsuits.Lawsuit)), PersistentAlias("[Applications][].Count()"), PropertySettings(allowMerge: true, FilterIndex = 7)]
	public int ApplicationCount => Convert.ToInt32(EvaluateAlias());

	[LocalizedDescription(nameof(WebCode), typeof(Localization.Entities.Lawsuits.Lawsuit)), PropertySettings(allowMerge: true, FilterIndex = 8)]
	public string? WebCode { get => GetPropertyValue<string>(); set => SetPropertyValue(value); }

	[LocalizedDescription(nameof(Notes), typeof(Localization.Entities.Lawsuits.Lawsuit)), PropertySettings(allowMerge: true, FilterIndex = 9)]
	public string? Notes { get => GetPropertyValue<string>(); set => SetPropertyValue(value); }

	/// <summary>
	/// The association name matches the one on LawsuitApplication.LawsuitId, which lets XPO keep
	/// this collection and each application's reference in step; Delayed defers loading until first
	/// access.
	/// </summary>
	[Delayed(true), Association("FK_tblLawsuitApplication_tblLawsuit"), LocalizedDescription(nameof(Applications), typeof(Localization.Entities.Lawsuits.Lawsuit))]
	public XPCollection<LawsuitApplication> Applications => GetCollection<LawsuitApplication>();

	/// <summary>
	/// Lists the collection to preload for grid display.
	/// </summary>
	public static string[] GridPreFetch
		=> [nameof(Applications)];

	/// <summary>
	/// Joins filing number, date and court name with single spaces, dropping null or blank parts:
	/// number A-7 with no date and court X gives "A-7 X". The / in the format becomes the current
	/// culture's date separator.
	/// </summary>
	public override string Header
		=> string.Join(" ", new[] { FilingNumber, FilingDate?.ToString("dd/MM/yyyy"), CourtName }.Where(s => !string.IsNullOrWhiteSpace(s)));

	public Lawsuit() : base()
	{
	}

	public Lawsuit(Session session) : base(session)
	{
	}

	protected override void OnDeleting()
	{
		// Detaching before the base delete clears each application's lawsuit and position, so the
		// applications survive as waiting records.
		this.Remove(Applications);
		base.OnDeleting();
	}

	#region Business Objects

	#region Grid Filters

	/// <summary>
	/// Matches hearings from the start of today up to, but excluding, the start of the 61st day
	/// ahead, so day 60 is included in full; lawsuits with no hearing date are not matched.
	/// </summary>
	public static CriteriaOperator UpcomingHearingCriteria => CriteriaOperator.Parse("[HearingDate] >= LocalDateTimeToday() And [HearingDate] < AddDays(LocalDateTimeToday(), 61)");
	public static GridViewFilterItem UpcomingHearingFilter => new(Localization.Entities.Lawsuits.Lawsuit.UpcomingHearings, string.Empty, UpcomingHearingCriteria);

	public static List<GridViewFilterItem> GridFilters =>
	[
		UpcomingHearingFilter,
	];

	#endregion Grid Filters

	#endregion Business Objects

	#region Functions

	/// <summary>
	/// Takes the highest Position among non-deleted applications other than except, ignoring nulls,
	/// and adds one; with none it returns 1. Positions 1, 4 and null give 5, so gaps are not
	/// filled, and excluding the application being numbered keeps its own old value out of the
	/// maximum.
	/// </summary>
	public int NextPosition(LawsuitApplication? except = null)
		=> (Applications.Where(a => a != except && !a.IsDeleted).Max(a => a.Position) ?? 0) + 1;

	public void Add(IEnumerable<LawsuitApplication> applications)
	{
		// The input is copied first because setting LawsuitId changes Applications, which may be
		// the very sequence passed in.
		foreach (var application in applications.ToList())
		{
			// An application moved from another lawsuit loses its old position so it is renumbered
			// here; one already attached keeps a position it has.
			if (application.LawsuitId != this)
			{
				application.LawsuitId = this;
				application.Position = null;
			}

			if (application.Position == null)
				application.Position = NextPosition(application);
		}
	}

	public void Remove(IEnumerable<LawsuitApplication> applications)
	{
		// Applications belonging to another lawsuit are left alone. The copy is needed because
		// clearing LawsuitId removes items from Applications, the source OnDeleting passes in.
		foreach (var application in applications.Where(a => a.LawsuitId == this || a.LawsuitId == null).ToList())
		{
			application.LawsuitId = null;
			application.Position = null;
		}
	}

	#endregion Functions

	#region NonPersistents

	/// <summary>
	/// The getter reads the court's key; the setter looks that key up in this object's Session, so
	/// the referenced court belongs to the same session.
	/// </summary>
	[NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
	public int? CourtRowId { get => CourtId?.CourtId; set => CourtId = Session.GetObjectByKey<Court>(value); }

	[NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
	public string? CourtName => CourtId?.Header;

	[NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
	public int? LawFirmRowId { get => LawFirmId?.LawFirmId; set => LawFirmId = Session.GetObjectByKey<LawFirm>(value); }

	[NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
	public string? LawFirmName => LawFirmId?.Header;

	[NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
	public int? LawsuitResultRowId { get => LawsuitResultId?.LawsuitResultId; set => LawsuitResultId = Session.GetObjectByKey<LawsuitResult>(value); }

	[NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
	public string? LawsuitResultName => LawsuitResultId?.Header;

	#endregion NonPersistents
}
