using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using Framework.Attributes;
using Framework.Entities.Filters;
using Framework.XPO;
using MelsaTor.Core.Entities.Registries;
using MelsaTor.Core.Localization.Entities.Assemblies;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace MelsaTor.Core.Entities.Assemblies;

/// <summary>
/// Optimistic locking is off, so saves are not checked against a lock field. Deferred deletion is
/// off, so a delete removes the row instead of marking it.
/// </summary>
[Persistent("dbo.tblBoardFiling"), OptimisticLocking(false), DeferredDeletion(false),
    ClassSettings(false, "SvgImages/Business Objects/BO_Task.svg", nameof(Name)), LicensedModule("secretariat"),
    HelpPage("board-term", "filings")]
public class BoardFiling : StampedDBItem
{
    #region ''' Атрибути '''

    /// <summary>
    /// The key lives in the inherited RecordId, so BoardFilingId and RecordId always read and write
    /// the same value.
    /// </summary>
    [Key(true), MemberDesignTimeVisibility(false)]
    public int BoardFilingId
    {
        get => RecordId;
        set => RecordId = value;
    }

    /// <summary>
    /// PropertySettings names BoardTermRowId and BoardTermName further down, which expose this
    /// reference as a plain key and as its Header text.
    /// </summary>
    [XmlIgnore,
        Lookup(DisplayProperty = nameof(BoardTerm.Header)),
        Association("FK_tblBoardFiling_tblBoardTerm"),
        LocalizedDescription(nameof(BoardTermId), typeof(Localization.Entities.Assemblies.BoardFiling)),
        PropertySettings(nameof(BoardTermRowId), nameof(BoardTermName), true, true, false, false, true, 0,
            DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 0, false, false, false, false)]
    public BoardTerm BoardTermId
    {
        get => GetPropertyValue<BoardTerm>();
        set => SetPropertyValue(value);
    }

    [LocalizedDescription(nameof(Index), typeof(Localization.Entities.Assemblies.BoardFiling)),
         PropertySettings("", null, true, true, false, false, false, 0,
             DevExpress.Data.ColumnSortOrder.Ascending, 0, 0, false, false, 1, false, false, false, false)]
    public int Index
    {
        get => GetPropertyValue<int>();
        set => SetPropertyValue(value);
    }

    [LocalizedDescription(nameof(Name), typeof(Localization.Entities.Assemblies.BoardFiling)),
        Size(200), PropertySettings("", null, true, true, false, false, false, 0,
            DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 2, false, false, false, true)]
    public string? Name
    {
        get => GetPropertyValue<string>();
        set => SetPropertyValue(value);
    }

    [LocalizedDescription(nameof(Recipient), typeof(Localization.Entities.Assemblies.BoardFiling)),
        Size(200), PropertySettings("", null, true, true, false, false, false, 0,
            DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 3, false, false, false, false)]
    public string? Recipient
    {
        get => GetPropertyValue<string>();
        set => SetPropertyValue(value);
    }

    [LocalizedDescription(nameof(DueDate), typeof(Localization.Entities.Assemblies.BoardFiling)),
        PropertySettings("", null, true, true, false, false, false, 0,
            DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 4, false, false, false, false)]
    public DateTime? DueDate
    {
        get => GetPropertyValue<DateTime?>();
        set => SetPropertyValue(value);
    }

    [LocalizedDescription(nameof(DoneDate), typeof(Localization.Entities.Assemblies.BoardFiling)),
        PropertySettings("", null, true, true, false, false, false, 0,
            DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 5, false, false, false, false)]
    public DateTime? DoneDate
    {
        get => GetPropertyValue<DateTime?>();
        set => SetPropertyValue(value);
    }

    [XmlIgnore, Lookup(DisplayProperty = nameof(Entities.Registries.Registry.Subject)),
        LocalizedDescription(nameof(RegistryId), typeof(Localization.Entities.Assemblies.BoardFiling)),
        PropertySettings(nameof(RegistryRowId), nameof(RegistryName), false, true, false, false, true, 0,
            DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 6, false, false, false, false)]
    public Registry? RegistryId
    {
        get => GetPropertyValue<Registry?>();
        set => SetPropertyValue(value);
    }

    [LocalizedDescription(nameof(Notes), typeof(Localization.Entities.Assemblies.BoardFiling)), Size(SizeAttribute.Unlimited),
        PropertySettings("", null, true, true, false, false, false, 0,
            DevExpress.Data.ColumnSortOrder.None, 0, 0, false, false, 7, false, false, false, false)]
    public string? Notes
    {
        get => GetPropertyValue<string>();
        set => SetPropertyValue(value);
    }

    #endregion//''' Атрибути '''

    /// <summary>
    /// Only calendar days are compared, and both a missing DoneDate and a present DueDate are
    /// required; with DueDate null the lifted comparison yields null, which reads as false.
    /// Example: due yesterday at 23:00 and checked today at 08:00 is overdue, while due today at
    /// 08:00 and checked today at 20:00 gives equal days and is not.
    /// </summary>
    public bool IsOverdue(DateTime day) => DoneDate == null && DueDate?.Date < day.Date;

    public BoardFiling() : base() { }
    public BoardFiling(Session session) : base(session) { }
    /// <summary>
    /// Unlike IsOverdue, this ignores DueDate. It selects open filings whose term started by today
    /// and has no end or ends today or later, with today coming from LocalDateTimeToday() when
    /// evaluated. The string is parsed again on each read.
    /// </summary>
    public static CriteriaOperator ToDoCriteria => CriteriaOperator.Parse("[DoneDate] Is Null And "
        + "[BoardTermId.DateFrom] <= LocalDateTimeToday() And "
        + "([BoardTermId.DateTo] Is Null Or [BoardTermId.DateTo] >= LocalDateTimeToday())");
    public static GridViewFilterItem ToDoFilter => new(Localization.Entities.Assemblies.BoardFiling.ToDo,
        string.Empty, ToDoCriteria);
    /// <summary>
    /// Each read builds a new list, so a caller can change its copy without affecting other
    /// callers.
    /// </summary>
    public static List<GridViewFilterItem> GridFilters =>
    [
        ToDoFilter,
    ];

    #region ''' Запитвания към обвързани таблици '''

    //... BoardTermRowId.
    [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
    public int? BoardTermRowId
    {
        get => BoardTermId?.BoardTermId;
        // The key is resolved in this filing's own Session, so the term is loaded through the same
        // Session as the filing.
        set => BoardTermId = Session.GetObjectByKey<BoardTerm>(value);
    }

    //... BoardTermName.
    [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
    public string? BoardTermName => BoardTermId?.Header;

    //... RegistryRowId.
    [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
    public int? RegistryRowId
    {
        get => RegistryId?.RegistryId;
        // Follows the same pattern as BoardTermRowId. Reading it gives null when no registry is
        // linked.
        set => RegistryId = Session.GetObjectByKey<Registry>(value);
    }

    //... RegistryName.
    [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
    public string? RegistryName => RegistryId?.Subject;
    #endregion//''' Запитвания към обвързани таблици '''
}
