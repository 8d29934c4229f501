/*
 * Stores an application that may be attached to a lawsuit, holding its member, date, type, number,
 * concerns, law firm, position and notes. LawsuitId is the other side of Lawsuit.Applications, and
 * HearingDate and Result are aliases read through that link, so both are null while the
 * application is unassigned. New instances created in code default Date to today. Every save
 * normalises Position: it is cleared when detached and taken from the lawsuit's NextPosition when
 * attached without one. WaitingFilter picks out applications not yet attached.
 */
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using Framework.Attributes;
using Framework.Entities.Filters;
using Framework.XPO;
using MelsaTor.Core.Common;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities.Transactors;

namespace MelsaTor.Core.Entities.Lawsuits;

[Persistent("dbo.tblLawsuitApplication"), OptimisticLocking(false), DeferredDeletion(false), ClassSettings(svgImage: "SvgImages/Icon Builder/Business_Briefcase.svg", defaultProperties: nameof(LawsuitApplicationId)), LicensedModule("secretariat")]
public class LawsuitApplication : StampedDBItem
{
	[Key(true), MemberDesignTimeVisibility(false)]
	public int LawsuitApplicationId { get => RecordId; set => RecordId = value; }

	/// <summary>
	/// References a Member through the transactor foreign key; TransactorRowId and TransactorName
	/// expose its key and header.
	/// </summary>
	[Lookup(DisplayProperty = nameof(Header)), Association("FK_tblLawsuitApplication_tblTransactor"), LocalizedDescription(nameof(TransactorId), typeof(Localization.Entities.Lawsuits.LawsuitApplication)), PropertySettings(nameof(TransactorRowId), nameof(TransactorName), allowMerge: true, FilterIndex = 1)]
	public Member? TransactorId { get => GetPropertyValue<Member>(); set => SetPropertyValue(value); }

	[LocalizedDescription(nameof(Date), typeof(Localization.Entities.Lawsuits.LawsuitApplication)), PropertySettings(allowMerge: true, SortOrder = DevExpress.Data.ColumnSortOrder.Descending, FilterIndex = 2)]
	public DateTime Date { get => GetPropertyValue<DateTime>(); set => SetPropertyValue(value); }

	[Lookup(DisplayProperty = nameof(Header)), PropertySettings(nameof(LawsuitTypeRowId), nameof(LawsuitTypeName), allowMerge: true, FilterIndex = 3)]
	public LawsuitType? LawsuitTypeId { get => GetPropertyValue<LawsuitType>(); set => SetPropertyValue(value); }

	[LocalizedDescription(nameof(ApplicationNumber), typeof(Localization.Entities.Lawsuits.LawsuitApplication)), PropertySettings(allowMerge: true, FilterIndex = 4)]
	public string ApplicationNumber { get => GetPropertyValue<string>(); set => SetPropertyValue(value); }

	[PropertySettings(allowMerge: true, FilterIndex = 5)]
	public LawsuitConcerns Concerns { get => GetPropertyValue<LawsuitConcerns>(); set => SetPropertyValue(value); }

	[Lookup(DisplayProperty = nameof(Header)), PropertySettings(nameof(LawFirmRowId), nameof(LawFirmName), allowMerge: true, FilterIndex = 6)]
	public LawFirm? LawFirmId { get => GetPropertyValue<LawFirm>(); set => SetPropertyValue(value); }

	[LocalizedDescription(nameof(LawyerDate), typeof(Localization.Entities.Lawsuits.LawsuitApplication)), PropertySettings(allowMerge: true, FilterIndex = 7)]
	public DateTime? LawyerDate { get => GetPropertyValue<DateTime?>(); set => SetPropertyValue(value); }

	/// <summary>
	/// Setting this moves the application into that lawsuit's Applications collection; null means
	/// the application is waiting, which WaitingCriteria selects.
	/// </summary>
	[Lookup(DisplayProperty = nameof(Header)), Association("FK_tblLawsuitApplication_tblLawsuit"), LocalizedDescription(nameof(LawsuitId), typeof(Localization.Entities.Lawsuits.LawsuitApplication)), PropertySettings(nameof(LawsuitRowId), nameof(LawsuitName), allowMerge: true, FilterIndex = 8)]
	public Lawsuit? LawsuitId { get => GetPropertyValue<Lawsuit>(); set => SetPropertyValue(value); }

	/// <summary>
	/// Order number within the lawsuit, taken from Lawsuit.NextPosition; null while unassigned, a
	/// rule kept by Lawsuit.Add, Lawsuit.Remove and OnSaving.
	/// </summary>
	[LocalizedDescription(nameof(Position), typeof(Localization.Entities.Lawsuits.LawsuitApplication)), PropertySettings(allowMerge: true, FilterIndex = 9)]
	public int? Position { get => GetPropertyValue<int?>(); set => SetPropertyValue(value); }

	/// <summary>
	/// The alias expands to [LawsuitId.HearingDate], so the value comes from the linked lawsuit;
	/// nameof keeps the path valid when properties are renamed.
	/// </summary>
	[LocalizedDescription(nameof(HearingDate), typeof(Localization.Entities.Lawsuits.LawsuitApplication)), PersistentAlias("[" + nameof(LawsuitId) + "." + nameof(Lawsuit.HearingDate) + "]"), PropertySettings(allowMerge: true, FilterIndex = 10)]
	public DateTime? HearingDate => (DateTime?)EvaluateAlias();

	/// <summary>
	/// Reads the result name through [LawsuitId.LawsuitResultId.Name]; null if either link is
	/// missing. Name is inherited, as LawsuitResult does not declare it.
	/// </summary>
	[LocalizedDescription(nameof(Result), typeof(Localization.Entities.Lawsuits.LawsuitApplication)), PersistentAlias("[" + nameof(LawsuitId) + "." + nameof(Lawsuit.LawsuitResultId) + "." + nameof(LawsuitResult.Name) + "]"), PropertySettings(allowMerge: true, FilterIndex = 11)]
	public string? Result => (string?)EvaluateAlias();

	[LocalizedDescription(nameof(Notes), typeof(Localization.Entities.Lawsuits.LawsuitApplication)), PropertySettings(allowMerge: true, FilterIndex = 12)]
	public string? Notes { get => GetPropertyValue<string>(); set => SetPropertyValue(value); }

	/// <summary>
	/// Date is non-nullable, so the header always contains it; member M and type T give M, the date
	/// and T, separated by spaces.
	/// </summary>
	public override string Header
			=> string.Join(" ", new[] { TransactorName, Date.ToString("dd/MM/yyyy"), LawsuitTypeName }.Where(s => !string.IsNullOrWhiteSpace(s)));

	public LawsuitApplication() : base()
	{
		// The guard limits the default to objects created in code; objects loaded from the
		// database take their stored Date instead.
		if (!IsLoading)
			Date = DateTime.Today;
	}

	public LawsuitApplication(Session session) : base(session)
	{
		if (!IsLoading)
			Date = DateTime.Today;
	}

	#region Business Objects

	#region Grid Filters

	/// <summary>
	/// Selects applications not yet attached to any lawsuit.
	/// </summary>
	public static CriteriaOperator WaitingCriteria => CriteriaOperator.Parse("IsNull([LawsuitId])");
	public static GridViewFilterItem WaitingFilter => new(Localization.Entities.Lawsuits.LawsuitApplication.Waiting, string.Empty, WaitingCriteria);

	public static List<GridViewFilterItem> GridFilters =>
	[
		WaitingFilter,
	];

	#endregion Grid Filters

	#endregion Business Objects

	#region Non-Persistents

	[NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
	public int? TransactorRowId { get => TransactorId?.TransactorId; set => TransactorId = Session.GetObjectByKey<Member>(value); }

	[NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
	public string? TransactorName => TransactorId?.Header;

	[NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
	public int? LawsuitTypeRowId { get => LawsuitTypeId?.LawsuitTypeId; set => LawsuitTypeId = Session.GetObjectByKey<LawsuitType>(value); }

	[NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
	public string? LawsuitTypeName => LawsuitTypeId?.Header;

	[NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
	public int? LawFirmRowId { get => LawFirmId?.LawFirmId; set => LawFirmId = Session.GetObjectByKey<LawFirm>(value); }

	[NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
	public string? LawFirmName => LawFirmId?.Header;

	/// <summary>
	/// Setting the key resolves the lawsuit in this session, which updates both sides of the
	/// association just as setting LawsuitId does.
	/// </summary>
	[NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
	public int? LawsuitRowId { get => LawsuitId?.LawsuitId; set => LawsuitId = Session.GetObjectByKey<Lawsuit>(value); }

	[NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
	public string? LawsuitName => LawsuitId?.Header;

	#endregion Non-Persistents

	#region Actions

	/// <summary>
	/// Runs on every save, so changes made directly to LawsuitId or LawsuitRowId, which skip
	/// Lawsuit.Add, still follow the position rule.
	/// </summary>
	protected override void OnSaving()
	{
		base.OnSaving();

		// Deleted rows are not renumbered.
		if (IsDeleted) return;

		// A detached application loses any position it had. An attached one without a position
		// gets the next number: siblings at 1 and 2 give 3, with this application left out of the
		// maximum.
		if (LawsuitId == null)
			Position = null;
		else if (Position == null)
			Position = LawsuitId.NextPosition(this);
	}

	#endregion Actions
}
