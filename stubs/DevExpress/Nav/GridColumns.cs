// Stand-in for DevExpress XtraGrid columns and summaries: column settings, collections, sort info and summary items.
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid.Columns
{
    public enum FixedStyle { None, Left, Right }

    public class OptionsColumn
    {
        internal Action changed;
        bool allowEdit = true, readOnly;
        public bool AllowEdit { get => allowEdit; set { allowEdit = value; changed?.Invoke(); } }
        public bool ReadOnly { get => readOnly; set { readOnly = value; changed?.Invoke(); } }
        public DefaultBoolean AllowSort { get; set; }
        public bool AllowGroup { get; set; } = true;
        public bool AllowMove { get; set; } = true;
        public bool AllowSize { get; set; } = true;
        public bool AllowFocus { get; set; } = true;
        public bool ShowCaption { get; set; } = true;
        public bool ShowInCustomizationForm { get; set; } = true;
        public bool FixedWidth { get; set; }
        public bool Printable { get; set; } = true;
        public DefaultBoolean AllowFilter { get; set; }
    }
    public class OptionsColumnEditForm
    {
        public bool StartNewRow { get; set; }
        // Default unless set, as in the real grid: the edit form holds the visible columns.
        public DefaultBoolean Visible { get; set; } = DefaultBoolean.Default;
        public int VisibleIndex { get; set; }
        public int ColumnSpan { get; set; } = 1;
        public int RowSpan { get; set; } = 1;
        public string Caption { get; set; }
    }
    public class OptionsColumnFilter
    {
        public bool AllowFilter { get; set; } = true;
        public bool AllowAutoFilter { get; set; } = true;
    }

    public class GridColumn : Component
    {
        internal ColumnView view;
        string caption, fieldName;
        bool visible;
        int visibleIndex = -1, width = 75;
        ColumnSortOrder sortOrder;
        int sortIndex = -1, groupIndex = -1;
        RepositoryItem columnEdit;
        public GridColumn() { Summary = new GridColumnSummaryItemCollection(this); OptionsColumn.changed = () => view?.OnColumnEditRightsChanged(); }
        public string Name { get; set; } = "";
        public string FieldName { get => fieldName ?? ""; set { fieldName = value; Changed(true); } }
        public string Caption { get => caption; set { caption = value; Changed(false); } }
        public string GetCaption() => !string.IsNullOrEmpty(caption) ? caption : FieldName;
        public string CustomizationCaption { get; set; }
        public string ToolTip { get; set; }
        public object Tag { get; set; }
        public bool Visible
        {
            get => visible;
            set
            {
                if (visible == value) return;
                visible = value;
                if (!value) visibleIndex = -1;
                else if (visibleIndex < 0) visibleIndex = view == null ? 0 : view.Columns.Where(c => c.visible && c != this).Select(c => c.visibleIndex).DefaultIfEmpty(-1).Max() + 1;
                Changed(false);
            }
        }
        public int VisibleIndex
        {
            get => visible ? visibleIndex : -1;
            set { visibleIndex = value; visible = value >= 0; Changed(false); }
        }
        public int AbsoluteIndex => view?.Columns.IndexOf(this) ?? -1;
        /// <summary>
        /// Width takes any value in this stub. MinWidth and MaxWidth are stored but never clamp it,
        /// whereas in DevExpress they bound the column width.
        /// </summary>
        public int Width { get => width; set { width = value; Changed(false); } }
        public int MinWidth { get; set; }
        public int MaxWidth { get; set; }
        public int VisibleWidth => width;
        /// <summary>
        /// Setting Fixed here does not notify the view, so the column keeps its place and order. In
        /// DevExpress a column fixed left or right moves to that edge and stays put while the grid
        /// scrolls horizontally.
        /// </summary>
        public FixedStyle Fixed { get; set; }
        public ColumnSortOrder SortOrder
        {
            get => sortOrder;
            set { sortOrder = value; if (value != ColumnSortOrder.None && sortIndex < 0 && view != null) sortIndex = view.Columns.Count(c => c.sortOrder != ColumnSortOrder.None && c != this); if (value == ColumnSortOrder.None) sortIndex = -1; Changed(true); }
        }
        public int SortIndex
        {
            get => sortOrder == ColumnSortOrder.None ? -1 : sortIndex;
            set { sortIndex = value; if (value < 0) sortOrder = ColumnSortOrder.None; else if (sortOrder == ColumnSortOrder.None) sortOrder = ColumnSortOrder.Ascending; Changed(true); }
        }
        public ColumnSortMode SortMode { get; set; }
        public int GroupIndex { get => groupIndex; set { groupIndex = value; if (value >= 0 && sortOrder == ColumnSortOrder.None) sortOrder = ColumnSortOrder.Ascending; Changed(true); Changed(false); } }
        public ColumnGroupInterval GroupInterval { get; set; }
        public void Group() { if (groupIndex < 0) GroupIndex = view?.GroupedColumns.Count ?? 0; }
        public void UnGroup() => GroupIndex = -1;
        public RepositoryItem ColumnEdit { get => columnEdit; set { columnEdit = value; Changed(false); } }
        /// <summary>
        /// RealColumnEdit returns ColumnEdit as is, so it is null when no editor is assigned. In
        /// DevExpress it falls back to the default editor for the column's data type instead.
        /// </summary>
        public RepositoryItem RealColumnEdit => columnEdit;
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public FormatInfo GroupFormat { get; } = new FormatInfo();
        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
        public OptionsColumnEditForm OptionsEditForm { get; } = new OptionsColumnEditForm();
        public OptionsColumnFilter OptionsFilter { get; } = new OptionsColumnFilter();
        public AppearanceObjectEx AppearanceCell { get; } = new AppearanceObjectEx();
        public AppearanceObjectEx AppearanceHeader { get; } = new AppearanceObjectEx();
        public GridColumnSummaryItemCollection Summary { get; }
        public GridColumnSummaryItem SummaryItem => Summary.FirstOrDefault() ?? Summary.Add(SummaryItemType.None);
        public Type UnboundDataType { get; set; }
        public UnboundColumnType UnboundType { get; set; }
        public string UnboundExpression { get; set; }
        public bool IsUnbound => UnboundType != UnboundColumnType.Bound || (UnboundDataType != null && UnboundDataType != typeof(void)) || !string.IsNullOrEmpty(UnboundExpression);
        public Type ColumnType { get; internal set; }
        public ColumnView View => view;
        public void BestFit() => (view as GridView)?.BestFit(this);
        public override string ToString() => GetCaption();
        void Changed(bool data) => view?.OnColumnChanged(this, data);
    }

    public class GridColumnCollection : IEnumerable<GridColumn>
    {
        readonly List<GridColumn> items = new List<GridColumn>();
        readonly ColumnView view;
        public GridColumnCollection(ColumnView view) { this.view = view; }
        public int Count => items.Count;
        public GridColumn this[int index] => items[index];
        public GridColumn this[string fieldName] => ColumnByFieldName(fieldName);
        public GridColumn ColumnByFieldName(string fieldName) => items.FirstOrDefault(c => c.FieldName == fieldName);
        public GridColumn ColumnByName(string name) => items.FirstOrDefault(c => c.Name == name);
        public GridColumn Add() => Add(new GridColumn());
        public GridColumn Add(GridColumn column) { column.view = view; items.Add(column); view.OnColumnsChanged(); return column; }
        public void AddRange(GridColumn[] columns) { foreach (var c in columns) { c.view = view; items.Add(c); } view.OnColumnsChanged(); }
        public GridColumn AddVisible(string fieldName) => AddVisible(fieldName, fieldName);
        public GridColumn AddVisible(string fieldName, string caption)
        {
            var c = new GridColumn { FieldName = fieldName, Caption = caption, Name = "col" + fieldName };
            Add(c);
            c.Visible = true;
            return c;
        }
        public GridColumn AddField(string fieldName) => Add(new GridColumn { FieldName = fieldName, Name = "col" + fieldName });
        public void Insert(int index, GridColumn column) { column.view = view; items.Insert(index, column); view.OnColumnsChanged(); }
        public void Remove(GridColumn column) { if (items.Remove(column)) { column.view = null; view.OnColumnsChanged(); } }
        public void RemoveAt(int index) => Remove(items[index]);
        public void Clear() { foreach (var c in items) c.view = null; items.Clear(); view.OnColumnsChanged(); }
        public bool Contains(GridColumn column) => items.Contains(column);
        public int IndexOf(GridColumn column) => items.IndexOf(column);
        public void ForEach(Action<GridColumn> action) => items.ToList().ForEach(action);
        public IEnumerator<GridColumn> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
    }

    public class GridColumnReadOnlyCollection : ReadOnlyCollection<GridColumn>
    {
        public GridColumnReadOnlyCollection(IList<GridColumn> list) : base(list) { }
    }

    public class GridColumnSortInfo
    {
        public GridColumnSortInfo(GridColumn column, ColumnSortOrder sortOrder) { Column = column; SortOrder = sortOrder; }
        public GridColumn Column { get; }
        public ColumnSortOrder SortOrder { get; }
    }

    public class GridColumnSortInfoCollection : IEnumerable<GridColumnSortInfo>
    {
        readonly ColumnView view;
        internal GridColumnSortInfoCollection(ColumnView view) { this.view = view; }
        IEnumerable<GridColumn> Sorted => view.Columns.Where(c => c.SortOrder != ColumnSortOrder.None).OrderBy(c => c.GroupIndex < 0 ? 1 : 0).ThenBy(c => c.GroupIndex).ThenBy(c => c.SortIndex);
        public int Count => Sorted.Count();
        public int GroupCount => view.Columns.Count(c => c.GroupIndex >= 0);
        public GridColumnSortInfo this[int index] { get { var c = Sorted.ElementAt(index); return new GridColumnSortInfo(c, c.SortOrder); } }
        public void Add(GridColumnSortInfo info) { var n = Count; info.Column.SortOrder = info.SortOrder; info.Column.SortIndex = n; }
        public void AddRange(GridColumnSortInfo[] infos) { view.BeginSort(); foreach (var i in infos) Add(i); view.EndSort(); }
        public void Clear() { view.BeginSort(); foreach (var c in view.Columns) { c.GroupIndex = -1; c.SortOrder = ColumnSortOrder.None; } view.EndSort(); }
        public void ClearAndAddRange(GridColumnSortInfo[] infos) { view.BeginSort(); Clear(); AddRange(infos); view.EndSort(); }
        public void ClearAndAddRange(GridColumnSortInfo[] infos, int groupCount)
        {
            view.BeginSort(); Clear(); AddRange(infos);
            for (int i = 0; i < groupCount && i < infos.Length; i++) infos[i].Column.GroupIndex = i;
            view.EndSort();
        }
        public IEnumerator<GridColumnSortInfo> GetEnumerator() => Sorted.Select(c => new GridColumnSortInfo(c, c.SortOrder)).ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

namespace DevExpress.XtraGrid
{
    using DevExpress.XtraGrid.Columns;

    public enum ColumnSortMode { Default, Value, DisplayText, Custom }

    public class GridSummaryItem
    {
        public GridSummaryItem() { }
        public GridSummaryItem(SummaryItemType summaryType, string fieldName, string displayFormat) { SummaryType = summaryType; FieldName = fieldName; DisplayFormat = displayFormat; }
        public SummaryItemType SummaryType { get; set; }
        public string FieldName { get; set; }
        public string DisplayFormat { get; set; }
        public object Tag { get; set; }
        public object SummaryValue { get; internal set; }
        public SummaryMode Mode { get; set; }
        public string GetDisplayText(object value)
        {
            if (value is string s && SummaryType == SummaryItemType.Custom && string.IsNullOrEmpty(DisplayFormat)) return s;
            if (string.IsNullOrEmpty(DisplayFormat)) return Convert.ToString(value);
            return DisplayFormat.Contains("{") ? string.Format(DisplayFormat, value) : value is IFormattable f ? f.ToString(DisplayFormat, null) : Convert.ToString(value);
        }
    }

    public class GridColumnSummaryItem : GridSummaryItem
    {
        public GridColumnSummaryItem() { }
        public GridColumnSummaryItem(SummaryItemType summaryType) { SummaryType = summaryType; }
        public GridColumnSummaryItem(SummaryItemType summaryType, string fieldName, string displayFormat) : base(summaryType, fieldName, displayFormat) { }
        public GridColumnSummaryItem(SummaryItemType summaryType, string fieldName, string displayFormat, object tag) : base(summaryType, fieldName, displayFormat) { Tag = tag; }
        public GridColumn Column { get; internal set; }
        public string SummaryText => GetDisplayText(SummaryValue);
    }

    public class GridGroupSummaryItem : GridSummaryItem
    {
        public GridGroupSummaryItem() { }
        public GridGroupSummaryItem(SummaryItemType summaryType, string fieldName, GridColumn showInGroupColumnFooter, string displayFormat) : base(summaryType, fieldName, displayFormat) { ShowInGroupColumnFooter = showInGroupColumnFooter; }
        public GridColumn ShowInGroupColumnFooter { get; set; }
    }

    public class GridColumnSummaryItemCollection : Collection<GridColumnSummaryItem>
    {
        readonly GridColumn column;
        public GridColumnSummaryItemCollection(GridColumn column) { this.column = column; }
        public GridColumnSummaryItem Add(SummaryItemType type) => Add(type, column.FieldName, null);
        public GridColumnSummaryItem Add(SummaryItemType type, string fieldName, string displayFormat)
        {
            var item = new GridColumnSummaryItem(type, fieldName, displayFormat);
            Add(item);
            return item;
        }
        public void AddRange(GridColumnSummaryItem[] items) { foreach (var i in items) Add(i); }
        protected override void InsertItem(int index, GridColumnSummaryItem item)
        {
            item.Column = column;
            if (string.IsNullOrEmpty(item.FieldName)) item.FieldName = column.FieldName;
            base.InsertItem(index, item);
        }
    }

    public class GridGroupSummaryItemCollection : Collection<GridGroupSummaryItem>
    {
        public GridGroupSummaryItem Add(SummaryItemType type, string fieldName, GridColumn column, string displayFormat)
        {
            var item = new GridGroupSummaryItem(type, fieldName, column, displayFormat);
            Add(item);
            return item;
        }
        public void AddRange(GridGroupSummaryItem[] items) { foreach (var i in items) Add(i); }
    }
}
