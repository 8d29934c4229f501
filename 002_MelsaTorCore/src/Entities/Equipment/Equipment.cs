/*
 * Holds one piece of equipment in the equipment table. Plain fields are read and written through
 * the base class's property storage, with lookups to a category and a status. Two aggregated child
 * collections, assignments and maintenance records, feed the computed Holder and
 * NextMaintenanceDate values. Their alias expressions are built from shared private constants, so
 * XPO applies the same rules whether it evaluates them in memory or inside a query. Static
 * criteria built from those constants back four grid filters, and non-persistent key and name
 * properties let editors set and show the two lookups.
 */
using System;
using System.Collections.Generic;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using Framework;
using Framework.Attributes;
using Framework.Entities.Filters;
using Framework.XPO;
using MelsaTor.Core.Localization.Entities.Equipment;

namespace MelsaTor.Core.Entities.Equipment;

[Persistent("dbo.tblEquipment")]
[OptimisticLocking(false)]
[DeferredDeletion(false)]
[ClassSettings(false, "SvgImages/Icon Builder/Electronics_DesktopWindows.svg", nameof(Equipment.Name))]
[LicensedModule("secretariat")]
public class Equipment : StampedDBItem
{
    /// <summary>
    /// An assignment is current when it started today or earlier and has no end date or ends after
    /// today, so the end date is exclusive: an assignment whose DateEnd is today is already not
    /// current. Holder and InUseCriteria both embed this text.
    /// </summary>
    private const string CurrentAssignment = "[DateStart] <= LocalDateTimeToday() And (IsNull([DateEnd]) Or [DateEnd] > LocalDateTimeToday())";
    /// <summary>
    /// Earliest Date among maintenance records with Status 0 or 1 dated today or later; the
    /// NextMaintenanceDate alias treats a null result as no such record.
    /// </summary>
    private const string PlannedMaintenance =
        "[Maintenance][[Status] In (0, 1) And [Date] >= LocalDateTimeToday()].Min([Date])";
    /// <summary>
    /// Latest NextDate among maintenance records whose Status is not 3 and whose Date falls before
    /// tomorrow; adding one day to today is what lets records dated today count.
    /// </summary>
    private const string DueAfterLatest =
        "[Maintenance][[Status] <> 3 And [Date] < AddDays(LocalDateTimeToday(), 1)].Max([NextDate])";

    #region Database properties
    /// <summary>
    /// Database-generated key (Key(true)) mapped onto the base RecordId, so both names read and
    /// write the same value.
    /// </summary>
    [Key(true)]
    [MemberDesignTimeVisibility(false)]
    public int EquipmentId
    {
        get => RecordId;
        set => RecordId = value;
    }

    [LocalizedDescription(nameof(Equipment.Name), typeof(Localization.Entities.Equipment.Equipment))]
    [PropertySettings(
        allowEdit: true,
        allowView: true,
        isReadOnly: false,
        allowFilter: false,
        allowSort: false,
        sortIndex: 0,
        sortOrder: ColumnSortOrder.None,
        groupIndex: 0,
        editorRows: 0,
        allowNewItems: false,
        editItems: false,
        gridIndex: 1)]
    public string Name
    {
        get => GetPropertyValue<string>();
        set => SetPropertyValue(value);
    }

    /// <summary>
    /// Stored reference to the category; editors set it through EquipmentCategoryRowId and show
    /// EquipmentCategoryName, both near the end of the class.
    /// </summary>
    [Lookup(DisplayProperty = nameof(EquipmentCategory.Header))]
    [PropertySettings(
        foreignKeyPropertyName: nameof(EquipmentCategoryRowId),
        displayPropertyName: nameof(EquipmentCategoryName),
        allowEdit: true,
        allowView: true,
        isReadOnly: false,
        allowFilter: false,
        allowSort: false,
        sortIndex: 0,
        sortOrder: ColumnSortOrder.None,
        groupIndex: 0,
        editorRows: 0,
        allowNewItems: false,
        editItems: false,
        gridIndex: 2)]
    public EquipmentCategory EquipmentCategoryId
    {
        get => GetPropertyValue<EquipmentCategory>();
        set => SetPropertyValue(value);
    }

    [LocalizedDescription(nameof(Equipment.Model), typeof(Localization.Entities.Equipment.Equipment))]
    [PropertySettings(
        allowEdit: true,
        allowView: true,
        isReadOnly: false,
        allowFilter: false,
        allowSort: false,
        sortIndex: 0,
        sortOrder: ColumnSortOrder.None,
        groupIndex: 0,
        editorRows: 0,
        allowNewItems: false,
        editItems: false,
        gridIndex: 4)]
    public string Model
    {
        get => GetPropertyValue<string>();
        set => SetPropertyValue(value);
    }

    [LocalizedDescription(nameof(Equipment.SerialNumber), typeof(Localization.Entities.Equipment.Equipment))]
    [PropertySettings(
        allowEdit: true,
        allowView: true,
        isReadOnly: false,
        allowFilter: false,
        allowSort: false,
        sortIndex: 0,
        sortOrder: ColumnSortOrder.None,
        groupIndex: 0,
        editorRows: 0,
        allowNewItems: false,
        editItems: false,
        gridIndex: 5)]
    public string SerialNumber
    {
        get => GetPropertyValue<string>();
        set => SetPropertyValue(value);
    }

    /// <summary>
    /// The only column here with a default sort, descending, so the newest purchases list first.
    /// </summary>
    [LocalizedDescription(nameof(Equipment.PurchaseDate), typeof(Localization.Entities.Equipment.Equipment))]
    [PropertySettings(
        allowEdit: true,
        allowView: true,
        isReadOnly: false,
        allowFilter: false,
        allowSort: false,
        sortIndex: 0,
        sortOrder: ColumnSortOrder.Descending,
        groupIndex: 0,
        editorRows: 0,
        allowNewItems: false,
        editItems: false,
        gridIndex: 6)]
    public DateTime? PurchaseDate
    {
        get => GetPropertyValue<DateTime?>();
        set => SetPropertyValue(value);
    }

    [LocalizedDescription(nameof(Equipment.PurchaseAmount), typeof(Localization.Entities.Equipment.Equipment))]
    [PropertySettings(
        allowEdit: true,
        allowView: true,
        isReadOnly: false,
        allowFilter: false,
        allowSort: false,
        sortIndex: 0,
        sortOrder: ColumnSortOrder.None,
        groupIndex: 0,
        editorRows: 0,
        allowNewItems: false,
        editItems: false,
        gridIndex: 7)]
    public decimal? PurchaseAmount
    {
        get => GetPropertyValue<decimal?>();
        set => SetPropertyValue(value);
    }

    [Lookup(DisplayProperty = nameof(EquipmentStatus.Header))]
    [PropertySettings(
        foreignKeyPropertyName: nameof(EquipmentStatusRowId),
        displayPropertyName: nameof(EquipmentStatusName),
        allowEdit: true,
        allowView: true,
        isReadOnly: false,
        allowFilter: false,
        allowSort: false,
        sortIndex: 0,
        sortOrder: ColumnSortOrder.None,
        groupIndex: 0,
        editorRows: 0,
        allowNewItems: false,
        editItems: false,
        gridIndex: 8)]
    public EquipmentStatus EquipmentStatusId
    {
        get => GetPropertyValue<EquipmentStatus>();
        set => SetPropertyValue(value);
    }

    [LocalizedDescription(nameof(Equipment.WarrantyExpiryDate), typeof(Localization.Entities.Equipment.Equipment))]
    [PropertySettings(
        allowEdit: true,
        allowView: true,
        isReadOnly: false,
        allowFilter: false,
        allowSort: false,
        sortIndex: 0,
        sortOrder: ColumnSortOrder.None,
        groupIndex: 0,
        editorRows: 0,
        allowNewItems: false,
        editItems: false,
        gridIndex: 9)]
    public DateTime? WarrantyExpiryDate
    {
        get => GetPropertyValue<DateTime?>();
        set => SetPropertyValue(value);
    }

    [LocalizedDescription(nameof(Equipment.Notes), typeof(Localization.Entities.Equipment.Equipment))]
    [PropertySettings(
        allowEdit: true,
        allowView: true,
        isReadOnly: false,
        allowFilter: false,
        allowSort: false,
        sortIndex: 0,
        sortOrder: ColumnSortOrder.None,
        groupIndex: 0,
        editorRows: 0,
        allowNewItems: false,
        editItems: false,
        gridIndex: 11)]
    public string Notes
    {
        get => GetPropertyValue<string>();
        set => SetPropertyValue(value);
    }

    /// <summary>
    /// Aggregated, so XPO deletes these assignment rows together with the equipment; Holder and
    /// InUseCriteria read them.
    /// </summary>
    [Aggregated]
    [Association("FK_tblEquipmentAssignment_tblEquipment")]
    [Delayed(true)]
    public XPCollection<EquipmentAssignment> Assignments => GetCollection<EquipmentAssignment>();

    /// <summary>
    /// Maintenance records, also aggregated; PlannedMaintenance and DueAfterLatest aggregate over
    /// them.
    /// </summary>
    [Aggregated]
    [Association("FK_tblEquipmentMaintenance_tblEquipment")]
    [Delayed(true)]
    public XPCollection<EquipmentMaintenance> Maintenance => GetCollection<EquipmentMaintenance>();

    /// <summary>
    /// Names both collections that the Holder and NextMaintenanceDate aliases aggregate over; a new
    /// array is built on each read.
    /// </summary>
    public static string[] GridPreFetch => [nameof(Equipment.Assignments), nameof(Equipment.Maintenance)];

    /// <summary>
    /// EvaluateAlias computes the holder in memory from the loaded Assignments, while the alias
    /// text lets criteria refer to Holder directly. The Max over "LastName FirstName" collapses
    /// overlapping current assignments to one name, the alphabetically later one.
    /// </summary>
    [LocalizedDescription(nameof(Equipment.Holder), typeof(Localization.Entities.Equipment.Equipment))]
    [PropertySettings(
        allowEdit: true,
        allowView: true,
        isReadOnly: false,
        allowFilter: false,
        allowSort: false,
        sortIndex: 0,
        sortOrder: ColumnSortOrder.None,
        groupIndex: 0,
        editorRows: 0,
        allowNewItems: false,
        editItems: false,
        gridIndex: 3)]
    [PersistentAlias("[Assignments][" + CurrentAssignment + "].Max(Concat([EmployeeId.LastName], ' ', [EmployeeId.FirstName]))")]
    public string Holder => (string)EvaluateAlias(nameof(Equipment.Holder));

    /// <summary>
    /// Takes the earlier of PlannedMaintenance and DueAfterLatest and ignores whichever is null.
    /// Planned day 10 and due day 5 gives day 5; planned day 10 with no due date gives day 10; both
    /// null gives null. On equal dates the last branch returns DueAfterLatest, which is the same
    /// value.
    /// </summary>
    [LocalizedDescription(nameof(Equipment.NextMaintenanceDate), typeof(Localization.Entities.Equipment.Equipment))]
    [PropertySettings(
        allowEdit: true,
        allowView: true,
        isReadOnly: false,
        allowFilter: false,
        allowSort: false,
        sortIndex: 0,
        sortOrder: ColumnSortOrder.None,
        groupIndex: 0,
        editorRows: 0,
        allowNewItems: false,
        editItems: false,
        gridIndex: 10)]
    [PersistentAlias($"Iif(IsNull({PlannedMaintenance}), {DueAfterLatest}, Iif(IsNull({DueAfterLatest}) Or {PlannedMaintenance} < {DueAfterLatest}, {PlannedMaintenance}, {DueAfterLatest}))")]
    public DateTime? NextMaintenanceDate => EvaluateAlias(nameof(Equipment.NextMaintenanceDate)) as DateTime?;
    #endregion // Database properties

    #region Additional properties
    public override string Header => Name;

    /// <summary>
    /// True when at least one assignment meets the current-assignment rule; it is parsed anew on
    /// every read.
    /// </summary>
    public static CriteriaOperator InUseCriteria
        => CriteriaOperator.Parse($"[Assignments][{CurrentAssignment}].Exists()");

    /// <summary>
    /// Refers to the NextMaintenanceDate alias by name, so the filter uses the whole alias
    /// expression. Only an exclusive upper bound of today plus 31 days applies, so overdue dates
    /// match too; a date 30 days ahead matches and one 31 days ahead does not.
    /// </summary>
    public static CriteriaOperator MaintenanceDueCriteria
        => CriteriaOperator.Parse($"Not IsNull([NextMaintenanceDate]) And [NextMaintenanceDate] < AddDays(LocalDateTimeToday(), 31)");

    /// <summary>
    /// Warranties ending from today up to three months ahead, with the upper end exclusive;
    /// warranties that expired before today do not match.
    /// </summary>
    public static CriteriaOperator WarrantyEndingCriteria
        => CriteriaOperator.Parse("[WarrantyExpiryDate] >= LocalDateTimeToday() And [WarrantyExpiryDate] < AddMonths(LocalDateTimeToday(), 3)");

    /// <summary>
    /// Not in use is built as the negation of InUseCriteria rather than as its own text, so the two
    /// filters are exact complements.
    /// </summary>
    public static List<GridViewFilterItem> GridFilters =>
    [
        new(
            Localization.Entities.Equipment.Equipment.InUse,
            string.Empty,
            InUseCriteria),
        new(
            Localization.Entities.Equipment.Equipment.NotInUse,
            string.Empty,
            new UnaryOperator(UnaryOperatorType.Not, InUseCriteria)),
        new(
            Localization.Entities.Equipment.Equipment.MaintenanceDue,
            string.Empty,
            MaintenanceDueCriteria),
        new(
            Localization.Entities.Equipment.Equipment.WarrantyEnding,
            string.Empty,
            WarrantyEndingCriteria)
    ];
    #endregion // Additional properties

    /// <summary>
    /// The session-bound constructor supplies the Session that the key setters below use for
    /// lookups.
    /// </summary>
    public Equipment() { }
    public Equipment(Session session) : base(session) { }

    #region Object link properties
    /// <summary>
    /// The getter returns the key of the referenced category, or null when none is set. The setter
    /// replaces the reference with the category loaded by that key from this object's session.
    /// </summary>
    [NonPersistent]
    [MemberDesignTimeVisibility(false)]
    [Delayed]
    public int? EquipmentCategoryRowId
    {
        get => EquipmentCategoryId?.EquipmentCategoryId;
        set => EquipmentCategoryId = Session.GetObjectByKey<EquipmentCategory>(value);
    }

    [NonPersistent]
    [MemberDesignTimeVisibility(false)]
    [Delayed]
    public string EquipmentCategoryName => EquipmentCategoryId?.Header;

    /// <summary>
    /// Key-based access to the status reference, working the same way as EquipmentCategoryRowId.
    /// </summary>
    [NonPersistent]
    [MemberDesignTimeVisibility(false)]
    [Delayed]
    public int? EquipmentStatusRowId
    {
        get => EquipmentStatusId?.EquipmentStatusId;
        set => EquipmentStatusId = Session.GetObjectByKey<EquipmentStatus>(value);
    }

    [NonPersistent]
    [MemberDesignTimeVisibility(false)]
    [Delayed]
    public string EquipmentStatusName => EquipmentStatusId?.Header;
    #endregion // Object link properties
}
