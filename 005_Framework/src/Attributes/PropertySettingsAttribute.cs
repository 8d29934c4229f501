/*
 * Holds per-property UI settings: the constructor folds many overlapping argument names into one
 * set of properties, with defaults where nothing is given. The short and lone-bool forms are
 * recognised by the runtime type of the first two arguments and shifted into their named slots
 * before anything else is read. Each property then takes the first non-null of its synonyms,
 * checked by Bool, Int or a cast. Named property assignments in an attribute usage run after the
 * constructor, so they override whatever it set.
 */
using DevExpress.Data;
using DevExpress.Utils;

namespace Framework.Attributes;

public enum LookUpFilterPropertyType { All }

public enum LookupDisplayMode { RowId }

public enum ShowInFilter { Default, True, False }

/// <summary>
/// Per-property UI settings (grid, edit form, lookup and sort). The positional form is
/// (idFieldName, nameFieldName, isVisible, isAllowEdit, isReadOnly, isAllowMerge, isSortable, width,
/// sortOrder, sortIndex, groupIndex, isDisplayFormatAddedToFilter, excludeFromExport,
/// visibilityIndex, isSizable, allowHtmlEditor, isAutoPostBack, isAddIndexForeignKey); the entities
/// give any prefix of it, the short form (idFieldName, isVisible, isAllowEdit) with a bool second,
/// a lone bool (isVisible), or the settings by name. Arguments are objects, so each one can be written as the entities
/// write it (a bool, an int, a DefaultBoolean or a sort order).
/// </summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, Inherited = true)]
public class PropertySettingsAttribute : Attribute
{
    public PropertySettingsAttribute(object idFieldName = null, object nameFieldName = null, object isVisible = null, object isAllowEdit = null,
        object isReadOnly = null, object isAllowMerge = null, object isSortable = null, object width = null, object sortOrder = null,
        object sortIndex = null, object groupIndex = null, object isDisplayFormatAddedToFilter = null, object excludeFromExport = null,
        object visibilityIndex = null, object isSizable = null, object allowHtmlEditor = null, object isAutoPostBack = null,
        object isAddIndexForeignKey = null,
        object visibleIndex = null, object allowEdit = null, object gridIndex = null, object gridVisible = null, object allowView = null,
        object allowFilter = null, object allowSort = null, object editorRows = null, object allowNewItems = null, object editItems = null,
        object allowMerge = null, object searchIndex = null, object visibleInLookup = null, object editFormVisible = null, object order = null,
        object indexForEditor = null, object isSortIndex = null, object gridSortIndex = null, object pageOrder = null, object isRequired = null,
        object size = null, object gridColWidth = null, object isDetail = null, object allowShow = null, object fixedPositionInLayout = null,
        object readOnly = null, object visibleInListView = null, object visibleInDashboard = null, object excelExportVisible = null,
        object isTopDetail = null, object gridLeftAlignment = null, object foreignKeyPropertyName = null, object displayPropertyName = null,
        object autoFilterByProperty = null, object autoFilterToProperty = null, object allowMove = null, object allowClone = null,
        object displayOrder = null, object printWidth = null, object gridWidth = null, object lookUpFilterProperty = null, object filterIndex = null,
        object parent = null, object addToLookup = null, object searchVisible = null, object canBeEmpty = null, object canBeNew = null,
        object displayMode = null, object allowLookup = null, object detailFormShow = null, object isHeader = null,
        object filterVisible = null, object rememberSearchIndex = null, object abstractPropertyVisible = null,
        object predefinedDetailViewEnabled = null, object showInDetailsHeader = null, object hidden = null, object calculated = null,
        object newLine = null, object isList = null, object showInFilterControl = null, object allowGroup = null)
    {
        // A bool in the second slot marks the short form: the tuple's right side is read before
        // any assignment, so isVisible takes that bool and isAllowEdit takes what was in the third
        // slot; e.g. ("CustomerId", false, true) gives IdFieldName CustomerId, GridVisible false
        // and AllowEdit true.
        if (nameFieldName is bool shown) (nameFieldName, isVisible, isAllowEdit) = (null, shown, isVisible);
        // A lone bool in the first slot becomes isVisible, e.g. (false) hides the grid column; if
        // the second slot also held a bool, this overwrites the isVisible the step above set.
        if (idFieldName is bool lone) (idFieldName, isVisible) = (null, lone);
        // The as-cast turns any non-string into null, and a positional name wins over the
        // foreignKeyPropertyName synonym.
        IdFieldName = (idFieldName ?? foreignKeyPropertyName) as string;
        NameFieldName = (nameFieldName ?? displayPropertyName) as string;
        // Visible by default unless hidden is true; an explicit gridVisible or isVisible beats
        // hidden, so (isVisible: true, hidden: true) stays visible.
        GridVisible = Bool(gridVisible ?? isVisible, hidden is true ? false : true);
        EditFormVisible = Bool(editFormVisible, true);
        AllowEdit = Bool(allowEdit ?? isAllowEdit, true);
        ReadOnly = Bool(readOnly ?? isReadOnly, false);
        IsRequired = Bool(isRequired, false);
        // Only a real ColumnSortOrder counts; an int or bool here leaves None.
        SortOrder = sortOrder is ColumnSortOrder so ? so : ColumnSortOrder.None;
        // ?? stops at the first non-null synonym before Int checks its type, so (sortIndex: "x",
        // gridSortIndex: 2) yields 0, not 2.
        SortIndex = Int(sortIndex ?? isSortIndex ?? gridSortIndex, 0);
        // The same first-non-null rule runs across seven synonyms; with none given the index is
        // 999.
        VisibleIndex = Int(visibleIndex ?? visibilityIndex ?? gridIndex ?? indexForEditor ?? order ?? displayOrder ?? pageOrder, 999);
        FilterIndex = Int(filterIndex, 0);
        AllowFilter = Bool(allowFilter, true);
        VisibleInListView = Bool(visibleInListView, true);
    }

    /// <summary>
    /// Accepts a bool or a DevExpress DefaultBoolean; DefaultBoolean.Default, null and any other
    /// type fall back to the default.
    /// </summary>
    private static bool Bool(object value, bool defaultValue) => value switch
    {
        bool b => b,
        DefaultBoolean d when d != DefaultBoolean.Default => d == DefaultBoolean.True,
        _ => defaultValue
    };

    /// <summary>
    /// Only a boxed int is read; a long, short or string gives the default.
    /// </summary>
    private static int Int(object value, int defaultValue) => value is int i ? i : defaultValue;

    public string IdFieldName { get; set; }
    public string NameFieldName { get; set; }
    public bool GridVisible { get; set; }
    public bool EditFormVisible { get; set; }
    public bool AllowEdit { get; set; }
    public bool ReadOnly { get; set; }
    // Not ReadOnly, which disables the edit screen's editor: the assembly's title, kind and calls carry IsReadOnly and are
    // typed in its edit screen, which makes only the roll's closing date read-only itself.
    public bool IsReadOnly { get; set; }
    public bool IsRequired { get; set; }
    public bool IsUnique { get; set; }
    public bool IsPeriodDate { get; set; }
    public bool ShowTime { get; set; }
    public bool IsHtml { get; set; }
    public bool IsPreview { get; set; }
    public ColumnSortOrder SortOrder { get; set; }
    public int SortIndex { get; set; }
    public int VisibleIndex { get; set; }
    /// <summary>
    /// GridIndex, Order, GridColumnOrder and GridPosition all read and write VisibleIndex, so when
    /// several are set by name the last assignment wins.
    /// </summary>
    public int GridIndex { get => VisibleIndex; set => VisibleIndex = value; }
    public int Order { get => VisibleIndex; set => VisibleIndex = value; }
    public int FilterIndex { get; set; }
    public bool AllowFilter { get; set; }
    public bool VisibleInListView { get; set; }
    public bool VisibleOnFirstOpen { get; set; }
    public string EditMask { get; set; }
    public string Format { get; set; }
    public int EditorWidth { get; set; }
    public int GridColumnOrder { get => VisibleIndex; set => VisibleIndex = value; }
    public bool UseNullText { get; set; }
    public bool EditableInNewRecord { get; set; }
    public bool AllowMemberCreation { get; set; }
    public bool AllowMemberEdit { get; set; }
    /// <summary>
    /// Sorting, SortOrderIndex, GridColumnSortOrder and ColumnSortOrder are likewise views of the
    /// one SortOrder value.
    /// </summary>
    public ColumnSortOrder Sorting { get => SortOrder; set => SortOrder = value; }
    public int GridPosition { get => VisibleIndex; set => VisibleIndex = value; }
    public bool ExcludeFromCopy { get; set; }
    public bool AllowAdhoc { get; set; }
    public ColumnSortOrder SortOrderIndex { get => SortOrder; set => SortOrder = value; }
    public ColumnSortOrder GridColumnSortOrder { get => SortOrder; set => SortOrder = value; }
    public ColumnSortOrder ColumnSortOrder { get => SortOrder; set => SortOrder = value; }
    public bool AllowNew { get; set; }
    public int TopIndex { get; set; }
    public int GridViewGroupIndex { get; set; }
    public bool IsNestedGridVisible { get; set; }
    public int Index { get; set; }
    public bool IsMultiline { get; set; }
    public bool IsAuxillary { get; set; }
    public string MemberName { get; set; }
    public string DisplayName { get; set; }
}
