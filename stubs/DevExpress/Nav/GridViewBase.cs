// Stand-in for DevExpress XtraGrid.Views.Base: the column view's data work (rows of the data source, filter through the criteria evaluator, sort, focus, selection, cell values, layout XML).
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Data.Filtering.Helpers;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Base
{
    /// <summary>
    /// Keeps a view's rows as a list of indices into the bound list, and treats a row handle as a
    /// position in that list. OnDataSourceChanged resolves the data source to an IList and
    /// subscribes to its ListChanged event. RefreshData then rebuilds the index list from the
    /// active filter, the find text and SortInfo. Selection and the focused row are tracked by list
    /// index, so they can be carried across a rebuild. Cell values are read through cached property
    /// descriptors, dotted paths, unbound expressions or the CustomUnboundColumnData event.
    /// BeginUpdate and BeginSort hold refreshes back until the matching End call, and the layout is
    /// written as a small XML of columns and the filter.
    /// </summary>
    public enum ShowButtonModeEnum { Default, ShowAlways, ShowForFocusedRow, ShowForFocusedCell, ShowOnlyInEditor }
    public enum ColumnFilterPopupMode { Default, Classic, Excel }

    public class FocusedRowChangedEventArgs : EventArgs
    {
        public FocusedRowChangedEventArgs(int prevFocusedRowHandle, int focusedRowHandle) { PrevFocusedRowHandle = prevFocusedRowHandle; FocusedRowHandle = focusedRowHandle; }
        public int PrevFocusedRowHandle { get; }
        public int FocusedRowHandle { get; }
    }
    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);

    public class FocusedColumnChangedEventArgs : EventArgs
    {
        public FocusedColumnChangedEventArgs(GridColumn prev, GridColumn focused) { PrevFocusedColumn = prev; FocusedColumn = focused; }
        public GridColumn PrevFocusedColumn { get; }
        public GridColumn FocusedColumn { get; }
    }
    public delegate void FocusedColumnChangedEventHandler(object sender, FocusedColumnChangedEventArgs e);

    public class CellValueChangedEventArgs : EventArgs
    {
        public CellValueChangedEventArgs(int rowHandle, GridColumn column, object value) { RowHandle = rowHandle; Column = column; Value = value; }
        public int RowHandle { get; }
        public GridColumn Column { get; }
        public object Value { get; }
    }
    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

    public class CustomColumnDisplayTextEventArgs : EventArgs
    {
        public CustomColumnDisplayTextEventArgs(GridColumn column, object value, string displayText, int listSourceRowIndex, int groupRowHandle)
        { Column = column; Value = value; DisplayText = displayText; ListSourceRowIndex = listSourceRowIndex; GroupRowHandle = groupRowHandle; }
        public GridColumn Column { get; }
        public object Value { get; }
        public string DisplayText { get; set; }
        public int ListSourceRowIndex { get; }
        public int GroupRowHandle { get; }
        public bool IsForGroupRow => GroupRowHandle < 0 && GroupRowHandle != GridControl.InvalidRowHandle;
    }
    public delegate void CustomColumnDisplayTextEventHandler(object sender, CustomColumnDisplayTextEventArgs e);

    public class CustomColumnDataEventArgs : EventArgs
    {
        public CustomColumnDataEventArgs(GridColumn column, int listSourceRowIndex, object row, object value, bool isGetData)
        { Column = column; ListSourceRowIndex = listSourceRowIndex; Row = row; Value = value; IsGetData = isGetData; }
        public GridColumn Column { get; }
        public int ListSourceRowIndex { get; }
        public object Row { get; }
        public object Value { get; set; }
        public bool IsGetData { get; }
        public bool IsSetData => !IsGetData;
    }
    public delegate void CustomColumnDataEventHandler(object sender, CustomColumnDataEventArgs e);

    public class RowObjectEventArgs : EventArgs
    {
        public RowObjectEventArgs(int rowHandle, object row) { RowHandle = rowHandle; Row = row; }
        public int RowHandle { get; }
        public object Row { get; }
    }
    public delegate void RowObjectEventHandler(object sender, RowObjectEventArgs e);
    public class RowDeletedEventArgs : RowObjectEventArgs { public RowDeletedEventArgs(int rowHandle, object row) : base(rowHandle, row) { } }
    public delegate void RowDeletedEventHandler(object sender, RowDeletedEventArgs e);

    public class SubstituteFilterEventArgs : EventArgs
    {
        public SubstituteFilterEventArgs(CriteriaOperator filter) { Filter = filter; }
        public CriteriaOperator Filter { get; set; }
    }

    public class ViewFilter
    {
        readonly ColumnView view;
        internal ViewFilter(ColumnView view) { this.view = view; }
        public CriteriaOperator Criteria => view.ActiveFilterCriteria;
        public string Expression => CriteriaOperator.ToString(view.ActiveFilterCriteria);
        public bool IsEmpty => view.ActiveFilterCriteria is null;
        public void Clear() => view.ActiveFilterCriteria = null;
    }

    public class ColumnViewOptionsBehavior
    {
        internal Action changed;
        bool editable = true, readOnly;
        public bool Editable { get => editable; set { editable = value; changed?.Invoke(); } }
        public bool ReadOnly { get => readOnly; set { readOnly = value; changed?.Invoke(); } }
        public bool AllowIncrementalSearch { get; set; }
        public bool AutoPopulateColumns { get; set; } = true;
        public bool FocusLeaveOnTab { get; set; }
        public bool SummariesIgnoreNullValues { get; set; }
        public DefaultBoolean AllowAddRows { get; set; }
        public DefaultBoolean AllowDeleteRows { get; set; }
    }
    public class ColumnViewOptionsSelection
    {
        internal Action changed;
        bool multiSelect;
        public bool MultiSelect { get => multiSelect; set { multiSelect = value; changed?.Invoke(); } }
        public bool EnableAppearanceFocusedCell { get; set; } = true;
        public bool EnableAppearanceFocusedRow { get; set; } = true;
        public bool EnableAppearanceHideSelection { get; set; } = true;
    }
    public class ColumnViewOptionsView
    {
        internal Action changed;
        bool showAutoFilterRow, showFooter;
        public bool ShowViewCaption { get; set; }
        public bool ShowAutoFilterRow { get => showAutoFilterRow; set { showAutoFilterRow = value; changed?.Invoke(); } }
        public bool ShowFooter { get => showFooter; set { showFooter = value; changed?.Invoke(); } }
        public ShowButtonModeEnum ShowButtonMode { get; set; }
        public FilterCriteriaDisplayStyle FilterCriteriaDisplayStyle { get; set; }
        public bool ShowFilterPanel { get; set; }
    }
    public class ColumnViewOptionsFind
    {
        internal Action changed;
        bool alwaysVisible;
        public bool AlwaysVisible { get => alwaysVisible; set { alwaysVisible = value; changed?.Invoke(); } }
        public bool AllowFindPanel { get; set; } = true;
        public bool SearchInPreview { get; set; }
        public FindMode FindMode { get; set; }
        public string FindNullPrompt { get; set; }
        public bool ShowCloseButton { get; set; } = true;
        public bool ShowFindButton { get; set; } = true;
        public bool ShowClearButton { get; set; } = true;
        public string FindFilterColumns { get; set; } = "*";
        public int FindDelay { get; set; }
        public bool HighlightFindResults { get; set; } = true;
    }
    public class ColumnViewOptionsFilter
    {
        public ColumnFilterPopupMode ColumnFilterPopupMode { get; set; }
        public FilterEditorViewMode DefaultFilterEditorView { get; set; }
        public bool AllowFilterEditor { get; set; } = true;
        public bool AllowColumnMRUFilterList { get; set; } = true;
        public bool AllowMRUFilterList { get; set; } = true;
    }
    public class ColumnViewOptionsLayout
    {
        public bool StoreAllOptions { get; set; }
        public bool StoreAppearance { get; set; }
        public bool StoreDataSettings { get; set; } = true;
        public bool StoreVisualOptions { get; set; } = true;
    }

    public class BaseViewAppearances
    {
        public AppearanceObject Row { get; } = new AppearanceObject();
        public AppearanceObject EvenRow { get; } = new AppearanceObject();
        public AppearanceObject OddRow { get; } = new AppearanceObject();
        public AppearanceObject FocusedRow { get; } = new AppearanceObject();
        public AppearanceObject SelectedRow { get; } = new AppearanceObject();
        public AppearanceObject HeaderPanel { get; } = new AppearanceObject();
        public AppearanceObject FooterPanel { get; } = new AppearanceObject();
        public AppearanceObject Preview { get; } = new AppearanceObject();
        public AppearanceObject ViewCaption { get; } = new AppearanceObject();
        public AppearanceObject GroupRow { get; } = new AppearanceObject();
        public AppearanceObject Empty { get; } = new AppearanceObject();
    }

    public abstract class BaseView : Component, ISupportInitialize
    {
        GridControl gridControl;
        protected int lockUpdate;
        public GridControl GridControl { get => gridControl; set { if (gridControl == value) return; gridControl = value; OnGridControlChanged(); } }
        public string Name { get; set; } = "";
        public object Tag { get; set; }
        public string ViewCaption { get; set; }
        public bool IsLoading => lockUpdate > 0;
        public BaseViewAppearances Appearance { get; } = new BaseViewAppearances();
        public BaseViewAppearances AppearancePrint { get; } = new BaseViewAppearances();
        /// <summary>
        /// Always false in this stub, unlike DevExpress, where a view cloned for a master row's
        /// detail reports true.
        /// </summary>
        public bool IsDetailView => false;
        /// <summary>
        /// Always null in this stub, unlike DevExpress, where a detail view returns the view of its
        /// master row.
        /// </summary>
        public BaseView ParentView => null;
        public BaseView SourceView => this;
        public bool IsFocusedView => gridControl?.FocusedView == this;
        public event EventHandler Click;
        public event EventHandler DoubleClick;
        public event MouseEventHandler MouseDown;
        public event MouseEventHandler MouseUp;
        public event MouseEventHandler MouseMove;
        public event KeyEventHandler KeyDown;
        public event KeyEventHandler KeyUp;
        public event KeyPressEventHandler KeyPress;
        public event EventHandler GotFocus;
        public event EventHandler LostFocus;
        public event EventHandler DataSourceChanged;
        public event EventHandler Layout;
        protected void RaiseClick(EventArgs e) => Click?.Invoke(this, e);
        protected void RaiseDoubleClick(EventArgs e) => DoubleClick?.Invoke(this, e);
        protected void RaiseMouseDown(MouseEventArgs e) => MouseDown?.Invoke(this, e);
        protected void RaiseMouseUp(MouseEventArgs e) => MouseUp?.Invoke(this, e);
        protected void RaiseMouseMove(MouseEventArgs e) => MouseMove?.Invoke(this, e);
        protected void RaiseKeyDown(KeyEventArgs e) => KeyDown?.Invoke(this, e);
        protected void RaiseKeyUp(KeyEventArgs e) => KeyUp?.Invoke(this, e);
        protected void RaiseKeyPress(KeyPressEventArgs e) => KeyPress?.Invoke(this, e);
        protected void RaiseGotFocus() => GotFocus?.Invoke(this, EventArgs.Empty);
        protected void RaiseLostFocus() => LostFocus?.Invoke(this, EventArgs.Empty);
        protected void RaiseDataSourceChanged() => DataSourceChanged?.Invoke(this, EventArgs.Empty);
        protected void RaiseLayout() => Layout?.Invoke(this, EventArgs.Empty);

        public virtual void BeginInit() => lockUpdate++;
        public virtual void EndInit() { if (--lockUpdate <= 0) { lockUpdate = 0; OnUnlocked(); } }
        public virtual void BeginUpdate() => lockUpdate++;
        public virtual void EndUpdate() => EndInit();
        public void CancelUpdate() { if (lockUpdate > 0) lockUpdate--; }
        public virtual void BeginDataUpdate() => BeginUpdate();
        public virtual void EndDataUpdate() => EndUpdate();
        protected virtual void OnUnlocked() { }
        protected virtual void OnGridControlChanged() { }
        internal protected abstract Control ViewControl { get; }
        internal protected virtual void OnDataSourceChanged() { }
        public virtual void RefreshData() { }
        public virtual void LayoutChanged() { }
        public virtual void Invalidate() => ViewControl?.Invalidate(true);
        public void Focus() => ViewControl?.Focus();
        public virtual void SaveLayoutToStream(Stream stream) { }
        public virtual void RestoreLayoutFromStream(Stream stream) { }
        public void SaveLayoutToXml(string path) { using var f = File.Create(path); SaveLayoutToStream(f); }
        public void RestoreLayoutFromXml(string path) { using var f = File.OpenRead(path); RestoreLayoutFromStream(f); }
        /// <summary>
        /// Does nothing in this stub, unlike DevExpress, which writes the layout to the given
        /// registry path; the matching restore below is empty too.
        /// </summary>
        public void SaveLayoutToRegistry(string path) { }
        public void RestoreLayoutFromRegistry(string path) { }
        public virtual void ShowPrintPreview() => gridControl?.ShowPrintPreview();
        public virtual void Print() => gridControl?.Print();
    }

    // Rows, columns, focus, selection, filter and sort of a view; shown through a DataGridView by the subclasses.
    public abstract class ColumnView : BaseView
    {
        IList list;
        IBindingList bindingList;
        readonly List<int> rows = new List<int>();
        readonly HashSet<int> selected = new HashSet<int>();
        readonly Dictionary<(GridColumn, int), object> unboundValues = new Dictionary<(GridColumn, int), object>();
        readonly Dictionary<(Type, string), PropertyDescriptor> props = new Dictionary<(Type, string), PropertyDescriptor>();
        CriteriaOperator activeFilter;
        bool activeFilterEnabled = true;
        string findFilterText = "";
        int focusedRowHandle = GridControl.InvalidRowHandle;
        int selectionLock, sortLock;
        bool selectionChangedPending, dataDirty;
        GridColumn focusedColumn;

        protected ColumnView()
        {
            Columns = new GridColumnCollection(this);
            SortInfo = new GridColumnSortInfoCollection(this);
            ActiveFilter = new ViewFilter(this);
        }
        public GridColumnCollection Columns { get; }
        public GridColumnSortInfoCollection SortInfo { get; }
        public ViewFilter ActiveFilter { get; }
        public ColumnViewOptionsLayout OptionsLayout { get; } = new ColumnViewOptionsLayout();
        public ColumnViewOptionsFilter OptionsFilter { get; } = new ColumnViewOptionsFilter();
        public abstract ColumnViewOptionsBehavior BaseOptionsBehavior { get; }
        public abstract ColumnViewOptionsSelection BaseOptionsSelection { get; }
        public abstract ColumnViewOptionsFind BaseOptionsFind { get; }

        public event FocusedRowChangedEventHandler FocusedRowChanged;
        public event FocusedColumnChangedEventHandler FocusedColumnChanged;
        public event EventHandler SelectionChanged;
        public event CellValueChangedEventHandler CellValueChanged;
        public event CellValueChangedEventHandler CellValueChanging;
        public event CustomColumnDisplayTextEventHandler CustomColumnDisplayText;
        public event CustomColumnDataEventHandler CustomUnboundColumnData;
        public event EventHandler RowCountChanged;
        public event CancelEventHandler ShowingEditor;
        public event EventHandler ShownEditor;
        public event EventHandler HiddenEditor;
        public event RowDeletedEventHandler RowDeleted;
        public event RowObjectEventHandler RowUpdated;
        public event EventHandler<SubstituteFilterEventArgs> SubstituteFilter;
        public event EventHandler ColumnFilterChanged;
        public event EventHandler StartSorting;
        public event EventHandler EndSorting;

        // Data source
        internal protected override void OnDataSourceChanged()
        {
            if (bindingList != null) bindingList.ListChanged -= OnListChanged;
            var ds = GridControl?.DataSource;
            list = null;
            if (ds != null)
            {
                var l = ListBindingHelper.GetList(ds, GridControl.DataMember);
                list = l as IList ?? (l is IEnumerable e ? new ArrayList(e.Cast<object>().ToList()) : null);
            }
            bindingList = list as IBindingList;
            if (bindingList != null) bindingList.ListChanged += OnListChanged;
            unboundValues.Clear();
            if (GridControl?.Loaded == true) PopulateIfEmpty();
            RefreshData();
            RaiseDataSourceChanged();
        }
        void OnListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemChanged) { ViewControl?.Invalidate(true); UpdateFooter(); return; }
            if (e.ListChangedType == ListChangedType.ItemAdded || e.ListChangedType == ListChangedType.ItemDeleted || e.ListChangedType == ListChangedType.Reset)
                unboundValues.Clear();
            RefreshData();
        }
        public object DataSource => GridControl?.DataSource;
        internal IList List => list;
        public PropertyDescriptorCollection GetItemProperties() => list == null ? new PropertyDescriptorCollection(null) : ListBindingHelper.GetListItemProperties(list);

        // As in DevExpress, a view with no columns gets them from its data when the grid loads (or its data changes once loaded).
        internal void PopulateIfEmpty() { if (Columns.Count == 0 && list != null && BaseOptionsBehavior.AutoPopulateColumns) PopulateColumns(); }
        public void PopulateColumns()
        {
            BeginUpdate();
            Columns.Clear();
            int i = 0;
            foreach (PropertyDescriptor pd in GetItemProperties())
            {
                if (!pd.IsBrowsable || typeof(IList).IsAssignableFrom(pd.PropertyType) && pd.PropertyType != typeof(string)) continue;
                var c = new GridColumn { FieldName = pd.Name, Caption = pd.DisplayName, Name = "col" + pd.Name };
                Columns.Add(c);
                c.VisibleIndex = i++;
            }
            EndUpdate();
        }

        // Values
        PropertyDescriptor FindProperty(object obj, string name)
        {
            if (obj is ICustomTypeDescriptor) return TypeDescriptor.GetProperties(obj).Find(name, false) ?? TypeDescriptor.GetProperties(obj).Find(name, true);
            var key = (obj.GetType(), name);
            if (!props.TryGetValue(key, out var pd))
                props[key] = pd = TypeDescriptor.GetProperties(obj).Find(name, false) ?? TypeDescriptor.GetProperties(obj).Find(name, true);
            return pd;
        }
        internal object GetFieldValue(object row, string field)
        {
            if (row == null || string.IsNullOrEmpty(field)) return null;
            var direct = FindProperty(row, field);
            if (direct != null) return direct.GetValue(row);
            object cur = row;
            foreach (var part in field.Split('.'))
            {
                if (cur == null || cur is DBNull) return null;
                var pd = FindProperty(cur, part);
                if (pd == null) return null;
                cur = pd.GetValue(cur);
            }
            return cur;
        }
        void SetFieldValue(object row, string field, object value)
        {
            if (row == null || string.IsNullOrEmpty(field)) return;
            object target = row;
            var pd = FindProperty(row, field);
            if (pd == null)
            {
                var parts = field.Split('.');
                for (int i = 0; i < parts.Length - 1 && target != null; i++) target = FindProperty(target, parts[i])?.GetValue(target);
                if (target == null) return;
                pd = FindProperty(target, parts[parts.Length - 1]);
            }
            if (pd == null || pd.IsReadOnly) return;
            pd.SetValue(target, ConvertTo(value, pd.PropertyType));
        }
        internal static object ConvertTo(object value, Type type)
        {
            if (value == null || value is DBNull) return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? (value is DBNull && type == typeof(DBNull) ? value : Activator.CreateInstance(type)) : null;
            var t = Nullable.GetUnderlyingType(type) ?? type;
            if (t.IsInstanceOfType(value)) return value;
            if (value is string s && string.IsNullOrEmpty(s) && (t.IsValueType || t != typeof(string))) return Nullable.GetUnderlyingType(type) != null || !t.IsValueType ? null : Activator.CreateInstance(t);
            if (t.IsEnum) return value is string es ? Enum.Parse(t, es) : Enum.ToObject(t, value);
            var conv = TypeDescriptor.GetConverter(t);
            if (value is string str && conv.CanConvertFrom(typeof(string))) return conv.ConvertFromString(null, System.Globalization.CultureInfo.CurrentCulture, str);
            return value is IConvertible ? Convert.ChangeType(value, t) : value;
        }

        object RowAt(int handle) => IsValidRowHandle(handle) ? list[rows[handle]] : null;
        object ColumnValue(GridColumn column, int listIndex)
        {
            if (list == null || listIndex < 0 || listIndex >= list.Count) return null;
            var row = list[listIndex];
            if (!column.IsUnbound) return GetFieldValue(row, column.FieldName);
            if (!string.IsNullOrEmpty(column.UnboundExpression))
            {
                try { return new ExpressionEvaluator(GetItemProperties(), CriteriaOperator.Parse(column.UnboundExpression)).Evaluate(row); } catch { return null; }
            }
            unboundValues.TryGetValue((column, listIndex), out var stored);
            var e = new CustomColumnDataEventArgs(column, listIndex, row, stored, true);
            CustomUnboundColumnData?.Invoke(this, e);
            return e.Value;
        }
        public object GetRowCellValue(int rowHandle, GridColumn column) => column == null || !IsValidRowHandle(rowHandle) ? null : ColumnValue(column, rows[rowHandle]);
        public object GetRowCellValue(int rowHandle, string fieldName)
        {
            var col = Columns.ColumnByFieldName(fieldName);
            if (col != null) return GetRowCellValue(rowHandle, col);
            return GetFieldValue(RowAt(rowHandle), fieldName);
        }
        public object GetListSourceRowCellValue(int listSourceRowIndex, string fieldName)
        {
            var col = Columns.ColumnByFieldName(fieldName);
            return col != null ? ColumnValue(col, listSourceRowIndex) : list != null && listSourceRowIndex >= 0 && listSourceRowIndex < list.Count ? GetFieldValue(list[listSourceRowIndex], fieldName) : null;
        }
        public string GetRowCellDisplayText(int rowHandle, GridColumn column) => IsValidRowHandle(rowHandle) && column != null ? GetDisplayText(column, rows[rowHandle], GetRowCellValue(rowHandle, column)) : "";
        public string GetRowCellDisplayText(int rowHandle, string fieldName) => GetRowCellDisplayText(rowHandle, Columns.ColumnByFieldName(fieldName));
        internal string GetDisplayText(GridColumn column, int listIndex, object value)
        {
            string text;
            if (column.ColumnEdit != null) text = column.ColumnEdit.GetDisplayText(column.DisplayFormat.FormatType != FormatType.None || !string.IsNullOrEmpty(column.DisplayFormat.FormatString) ? column.DisplayFormat : column.ColumnEdit.DisplayFormat, value);
            else text = column.DisplayFormat.GetDisplayText(value);
            if (CustomColumnDisplayText != null)
            {
                var e = new CustomColumnDisplayTextEventArgs(column, value, text, listIndex, GridControl.InvalidRowHandle);
                CustomColumnDisplayText(this, e);
                text = e.DisplayText;
            }
            return text ?? "";
        }
        public void SetRowCellValue(int rowHandle, GridColumn column, object value)
        {
            if (column == null || !IsValidRowHandle(rowHandle)) return;
            var listIndex = rows[rowHandle];
            if (column.IsUnbound)
            {
                unboundValues[(column, listIndex)] = value;
                CustomUnboundColumnData?.Invoke(this, new CustomColumnDataEventArgs(column, listIndex, list[listIndex], value, false));
            }
            else SetFieldValue(list[listIndex], column.FieldName, value);
            CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(rowHandle, column, value));
            RefreshRow(rowHandle);
            UpdateFooter();
        }
        // A cell's editor changed: the value it holds, not yet written (the row is written when the editor posts).
        internal void RaiseCellValueChanging(int rowHandle, GridColumn column, object value) => CellValueChanging?.Invoke(this, new CellValueChangedEventArgs(rowHandle, column, value));
        public void SetRowCellValue(int rowHandle, string fieldName, object value)
        {
            var col = Columns.ColumnByFieldName(fieldName);
            if (col != null) SetRowCellValue(rowHandle, col, value);
            else if (IsValidRowHandle(rowHandle)) { SetFieldValue(RowAt(rowHandle), fieldName, value); RefreshRow(rowHandle); }
        }
        public object GetFocusedRowCellValue(GridColumn column) => GetRowCellValue(FocusedRowHandle, column);
        public object GetFocusedRowCellValue(string fieldName) => GetRowCellValue(FocusedRowHandle, fieldName);
        public string GetFocusedRowCellDisplayText(GridColumn column) => GetRowCellDisplayText(FocusedRowHandle, column);
        public void SetFocusedRowCellValue(GridColumn column, object value) => SetRowCellValue(FocusedRowHandle, column, value);
        public void SetFocusedRowCellValue(string fieldName, object value) => SetRowCellValue(FocusedRowHandle, fieldName, value);
        public object GetFocusedValue() => GetFocusedRowCellValue(FocusedColumn);
        public object GetRowCellValueByListIndex(int listIndex, GridColumn column) => ColumnValue(column, listIndex);

        // Rows
        public virtual object GetRow(int rowHandle) => RowAt(rowHandle);
        public object GetFocusedRow() => RowAt(FocusedRowHandle);
        public DataRow GetDataRow(int rowHandle) => (RowAt(rowHandle) as DataRowView)?.Row;
        public DataRow GetFocusedDataRow() => GetDataRow(FocusedRowHandle);
        public int RowCount => rows.Count;
        /// <summary>
        /// Equals RowCount in this stub, because RefreshData never builds group rows and every
        /// handle is a data row. In DevExpress, a grid grouped by columns also counts group rows in
        /// RowCount, so the two can differ.
        /// </summary>
        public int DataRowCount => rows.Count;
        public bool IsValidRowHandle(int rowHandle) => rowHandle >= 0 && rowHandle < rows.Count;
        public bool IsDataRow(int rowHandle) => IsValidRowHandle(rowHandle);
        /// <summary>
        /// Always false in this stub, unlike DevExpress, where grouped views give group rows
        /// negative handles. Here a column's GroupIndex is stored and saved in the layout, but it
        /// never changes the rows.
        /// </summary>
        public virtual bool IsGroupRow(int rowHandle) => false;
        public bool IsNewItemRow(int rowHandle) => rowHandle == GridControl.NewItemRowHandle;
        public bool IsFilterRow(int rowHandle) => rowHandle == GridControl.AutoFilterRowHandle;
        public int GetDataSourceRowIndex(int rowHandle) => IsValidRowHandle(rowHandle) ? rows[rowHandle] : GridControl.InvalidRowHandle;
        public int GetRowHandle(int dataSourceIndex) { var i = rows.IndexOf(dataSourceIndex); return i < 0 ? GridControl.InvalidRowHandle : i; }
        public int GetVisibleRowHandle(int visibleIndex) => IsValidRowHandle(visibleIndex) ? visibleIndex : GridControl.InvalidRowHandle;
        public int GetVisibleIndex(int rowHandle) => IsValidRowHandle(rowHandle) ? rowHandle : -1;
        public int FindRow(object row)
        {
            if (list == null || row == null) return GridControl.InvalidRowHandle;
            var index = list.IndexOf(row);
            if (index < 0) return GridControl.InvalidRowHandle;
            if (!rows.Contains(index)) RefreshData();
            return GetRowHandle(index);
        }
        public int LocateByValue(string fieldName, object value)
        {
            for (int i = 0; i < rows.Count; i++) if (Equals(GetRowCellValue(i, fieldName), value)) return i;
            return GridControl.InvalidRowHandle;
        }
        public void DeleteRow(int rowHandle)
        {
            var row = RowAt(rowHandle);
            if (row == null) return;
            list.Remove(row);
            if (bindingList == null) RefreshData();
            RowDeleted?.Invoke(this, new RowDeletedEventArgs(rowHandle, row));
        }
        public void DeleteSelectedRows() { foreach (var r in GetSelectedRows().Select(RowAt).ToList()) list?.Remove(r); if (bindingList == null) RefreshData(); }
        public void AddNewRow() { if (bindingList?.AllowNew == true) { bindingList.AddNew(); RefreshData(); FocusedRowHandle = rows.Count - 1; } }
        public void UpdateCurrentRow() { PostEditor(); RowUpdated?.Invoke(this, new RowObjectEventArgs(FocusedRowHandle, GetFocusedRow())); }
        internal void RaiseRowUpdated(int handle) => RowUpdated?.Invoke(this, new RowObjectEventArgs(handle, RowAt(handle)));
        public virtual void RefreshRow(int rowHandle) => ViewControl?.Invalidate(true);
        public void RefreshRowCell(int rowHandle, GridColumn column) => RefreshRow(rowHandle);

        // Filter, find and sort: the visible rows in order.
        public CriteriaOperator ActiveFilterCriteria
        {
            get => activeFilter;
            set { activeFilter = value; if (value is not null) activeFilterEnabled = true; RefreshData(); ColumnFilterChanged?.Invoke(this, EventArgs.Empty); }
        }
        public string ActiveFilterString { get => CriteriaOperator.ToString(activeFilter); set => ActiveFilterCriteria = string.IsNullOrEmpty(value) ? null : CriteriaOperator.Parse(value); }
        public bool ActiveFilterEnabled { get => activeFilterEnabled; set { activeFilterEnabled = value; RefreshData(); } }
        public void ClearColumnsFilter() => ActiveFilterCriteria = null;
        // Auto-filter row: a column's condition (Contains for the text typed in a text cell, equals for a value, the same day for
        // a date with no time) is one operand of the And that ActiveFilterCriteria holds, replacing that column's previous one;
        // an empty cell drops it.
        static bool IsAutoFilterCondition(CriteriaOperator op, string field) =>
            op is FunctionOperator f && (f.OperatorType == FunctionOperatorType.Contains || f.OperatorType == FunctionOperatorType.StartsWith) && f.Operands.Count == 2 && f.Operands[0] is OperandProperty fp && fp.PropertyName == field && f.Operands[1] is OperandValue
            || op is BinaryOperator b && b.OperatorType == BinaryOperatorType.Equal && (b.LeftOperand is OperandProperty bp && bp.PropertyName == field || b.LeftOperand is FunctionOperator d && d.OperatorType == FunctionOperatorType.GetDate && d.Operands[0] is OperandProperty dp && dp.PropertyName == field) && b.RightOperand is OperandValue;
        IEnumerable<CriteriaOperator> FilterOperands => activeFilter is GroupOperator g && g.OperatorType == GroupOperatorType.And ? g.Operands : activeFilter is null ? Enumerable.Empty<CriteriaOperator>() : new[] { activeFilter };
        internal object GetAutoFilterValue(GridColumn column) => FilterOperands.FirstOrDefault(o => IsAutoFilterCondition(o, column.FieldName)) switch
        {
            FunctionOperator f => ((OperandValue)f.Operands[1]).Value,
            BinaryOperator b => ((OperandValue)b.RightOperand).Value,
            _ => null,
        };
        internal void SetAutoFilterValue(GridColumn column, object value, bool contains)
        {
            CriteriaOperator condition = value == null || value is DBNull || value is string s && s.Length == 0 ? null
                : contains ? new FunctionOperator(FunctionOperatorType.Contains, new OperandProperty(column.FieldName), new OperandValue(value))
                : value is DateTime date && date.TimeOfDay == TimeSpan.Zero ? new BinaryOperator(new FunctionOperator(FunctionOperatorType.GetDate, new OperandProperty(column.FieldName)), new OperandValue(date)) : new BinaryOperator(column.FieldName, value);
            ActiveFilterCriteria = CriteriaOperator.And(FilterOperands.Where(o => !IsAutoFilterCondition(o, column.FieldName)).Concat(new[] { condition }).ToList());
        }
        public string FindFilterText => findFilterText;
        public void ApplyFindFilter(string text) { findFilterText = text ?? ""; RefreshData(); OnFindTextApplied(); }
        public void ClearFindFilter() => ApplyFindFilter("");
        protected virtual void OnFindTextApplied() { }
        protected virtual CriteriaOperator ParseFindText(string text) => null;
        public void ClearSorting() => SortInfo.Clear();
        public void BeginSort() => sortLock++;
        public void EndSort() { if (--sortLock <= 0) { sortLock = 0; RefreshData(); } }
        public List<GridColumn> GroupedColumns => Columns.Where(c => c.GroupIndex >= 0).OrderBy(c => c.GroupIndex).ToList();
        public int GroupCount => GroupedColumns.Count;
        public List<GridColumn> VisibleColumns => Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).ThenBy(c => Columns.IndexOf(c)).ToList();
        public GridColumn GetVisibleColumn(int visibleIndex) => visibleIndex >= 0 && visibleIndex < VisibleColumns.Count ? VisibleColumns[visibleIndex] : null;

        internal void OnColumnChanged(GridColumn column, bool data)
        {
            if (data) RefreshData(); else OnColumnsChanged();
        }
        internal void OnColumnsChanged()
        {
            if (lockUpdate > 0) { dataDirty = true; return; }
            OnColumnsLayoutChanged();
        }
        protected virtual void OnColumnsLayoutChanged() { }
        // Edit rights set on a column already shown reach the shown column.
        internal virtual void OnColumnEditRightsChanged() { }
        protected override void OnUnlocked() { if (dataDirty || list != null) { dataDirty = false; OnColumnsLayoutChanged(); RefreshData(); } }

        public override void RefreshData()
        {
            if (lockUpdate > 0 || sortLock > 0) { dataDirty = true; return; }
            var focusedListIndex = IsValidRowHandle(focusedRowHandle) ? rows[focusedRowHandle] : -1;
            var oldCount = rows.Count;
            rows.Clear();
            if (list != null)
            {
                CriteriaOperator filter = activeFilterEnabled ? activeFilter : null;
                if (SubstituteFilter != null && filter is not null)
                {
                    var e = new SubstituteFilterEventArgs(filter);
                    SubstituteFilter(this, e);
                    filter = e.Filter;
                }
                var findCriteria = string.IsNullOrEmpty(findFilterText) ? null : ParseFindText(findFilterText);
                ExpressionEvaluator evaluator = null, findEvaluator = null;
                try { if (filter is not null) evaluator = new ExpressionEvaluator(GetItemProperties(), filter); } catch { }
                try { if (findCriteria is not null) findEvaluator = new ExpressionEvaluator(GetItemProperties(), findCriteria); } catch { }
                var visible = VisibleColumns;
                for (int i = 0; i < list.Count; i++)
                {
                    var row = list[i];
                    if (evaluator != null && !SafeFit(evaluator, row)) continue;
                    if (!string.IsNullOrEmpty(findFilterText))
                    {
                        if (findEvaluator != null) { if (!SafeFit(findEvaluator, row)) continue; }
                        else if (!visible.Any(c => GetDisplayText(c, i, ColumnValue(c, i)).IndexOf(findFilterText, StringComparison.CurrentCultureIgnoreCase) >= 0)) continue;
                    }
                    rows.Add(i);
                }
                var sorted = SortInfo.Select(s => s.Column).ToList();
                if (sorted.Count > 0)
                {
                    StartSorting?.Invoke(this, EventArgs.Empty);
                    var keys = rows.ToDictionary(r => r, r => sorted.Select(c => c.SortMode == ColumnSortMode.DisplayText ? GetDisplayText(c, r, ColumnValue(c, r)) : ColumnValue(c, r)).ToArray());
                    var order = rows.Select((r, pos) => (r, pos)).ToList();
                    order.Sort((a, b) =>
                    {
                        for (int k = 0; k < sorted.Count; k++)
                        {
                            var cmp = CompareValues(keys[a.r][k], keys[b.r][k]);
                            if (cmp != 0) return sorted[k].SortOrder == ColumnSortOrder.Descending ? -cmp : cmp;
                        }
                        return a.pos.CompareTo(b.pos);
                    });
                    rows.Clear();
                    rows.AddRange(order.Select(o => o.r));
                    EndSorting?.Invoke(this, EventArgs.Empty);
                }
            }
            selected.IntersectWith(rows);
            var prev = focusedRowHandle;
            var newHandle = focusedListIndex >= 0 ? rows.IndexOf(focusedListIndex) : -1;
            if (newHandle < 0) newHandle = rows.Count > 0 ? Math.Min(Math.Max(prev, 0), rows.Count - 1) : GridControl.InvalidRowHandle;
            focusedRowHandle = newHandle;
            OnRowsChanged();
            if (oldCount != rows.Count) RowCountChanged?.Invoke(this, EventArgs.Empty);
            if (prev != focusedRowHandle || (focusedListIndex >= 0 && (!IsValidRowHandle(focusedRowHandle) || rows[focusedRowHandle] != focusedListIndex)))
                FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(prev, focusedRowHandle));
        }
        static bool SafeFit(ExpressionEvaluator e, object row) { try { return e.Fit(row); } catch { return false; } }
        internal static int CompareValues(object a, object b)
        {
            if (a is DBNull) a = null;
            if (b is DBNull) b = null;
            if (a == null) return b == null ? 0 : -1;
            if (b == null) return 1;
            if (a is string sa && b is string sb) return string.Compare(sa, sb, StringComparison.CurrentCultureIgnoreCase);
            if (a is IComparable ca && a.GetType() == b.GetType()) return ca.CompareTo(b);
            if (a is IConvertible && b is IConvertible && !(a is string) && !(b is string))
                try { return Convert.ToDecimal(a).CompareTo(Convert.ToDecimal(b)); } catch { }
            return string.Compare(a.ToString(), b.ToString(), StringComparison.CurrentCultureIgnoreCase);
        }
        protected virtual void OnRowsChanged() { }
        protected virtual void UpdateFooter() { }

        // Focus and selection
        public int FocusedRowHandle
        {
            get => focusedRowHandle;
            set
            {
                var v = IsValidRowHandle(value) ? value : rows.Count > 0 && value >= rows.Count ? rows.Count - 1 : value == GridControl.InvalidRowHandle || rows.Count == 0 ? GridControl.InvalidRowHandle : value < 0 ? GridControl.InvalidRowHandle : value;
                if (v == focusedRowHandle) return;
                var prev = focusedRowHandle;
                focusedRowHandle = v;
                if (BaseOptionsSelection.MultiSelect && IsValidRowHandle(v) && selectionLock == 0)
                {
                    selected.Clear(); selected.Add(rows[v]); OnSelectionChanged();
                }
                OnFocusedRowMoved();
                FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(prev, v));
            }
        }
        internal void SetFocusedRowFromControl(int handle)
        {
            if (handle == focusedRowHandle) return;
            var prev = focusedRowHandle;
            focusedRowHandle = handle;
            FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(prev, handle));
        }
        protected virtual void OnFocusedRowMoved() { }
        public GridColumn FocusedColumn
        {
            get => focusedColumn;
            set { if (focusedColumn == value) return; var prev = focusedColumn; focusedColumn = value; FocusedColumnChanged?.Invoke(this, new FocusedColumnChangedEventArgs(prev, value)); }
        }
        public void MoveFirst() => FocusedRowHandle = 0;
        public void MoveLast() => FocusedRowHandle = rows.Count - 1;
        public void MoveNext() => FocusedRowHandle = focusedRowHandle + 1;
        public void MovePrev() => FocusedRowHandle = Math.Max(0, focusedRowHandle - 1);
        public int[] GetSelectedRows()
        {
            if (!BaseOptionsSelection.MultiSelect) return IsValidRowHandle(focusedRowHandle) ? new[] { focusedRowHandle } : new int[0];
            return selected.Select(GetRowHandle).Where(IsValidRowHandle).OrderBy(h => h).ToArray();
        }
        public int SelectedRowsCount => GetSelectedRows().Length;
        public bool IsRowSelected(int rowHandle) => BaseOptionsSelection.MultiSelect ? IsValidRowHandle(rowHandle) && selected.Contains(rows[rowHandle]) : rowHandle == focusedRowHandle && IsValidRowHandle(rowHandle);
        public void SelectRow(int rowHandle) { if (IsValidRowHandle(rowHandle) && selected.Add(rows[rowHandle])) OnSelectionChanged(); }
        public void UnselectRow(int rowHandle) { if (IsValidRowHandle(rowHandle) && selected.Remove(rows[rowHandle])) OnSelectionChanged(); }
        public void SelectRange(int start, int end) { BeginSelection(); for (int i = Math.Min(start, end); i <= Math.Max(start, end); i++) SelectRow(i); EndSelection(); }
        public void SelectAll() { BeginSelection(); foreach (var r in rows) selected.Add(r); selectionChangedPending = true; EndSelection(); }
        public void ClearSelection() { if (selected.Count == 0) return; selected.Clear(); OnSelectionChanged(); }
        public void BeginSelection() => selectionLock++;
        public void EndSelection() { if (--selectionLock <= 0) { selectionLock = 0; if (selectionChangedPending) OnSelectionChanged(); } }
        internal void SetSelectionFromControl(IEnumerable<int> handles)
        {
            var set = new HashSet<int>(handles.Where(IsValidRowHandle).Select(h => rows[h]));
            if (set.SetEquals(selected)) return;
            selected.Clear(); selected.UnionWith(set);
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }
        void OnSelectionChanged()
        {
            if (selectionLock > 0) { selectionChangedPending = true; return; }
            selectionChangedPending = false;
            OnSelectionShown();
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }
        protected virtual void OnSelectionShown() { }

        // Editing
        public virtual bool IsEditing => false;
        public virtual bool PostEditor() => true;
        public virtual void CloseEditor() { }
        public virtual void HideEditor() { }
        public virtual void ShowEditor() { }
        /// <summary>
        /// Always true in this stub, unlike DevExpress, where validation of the active editor's
        /// value can fail and return false.
        /// </summary>
        public bool ValidateEditor() => true;
        protected internal bool RaiseShowingEditor() { var e = new CancelEventArgs(); ShowingEditor?.Invoke(this, e); if (!e.Cancel) ShownEditor?.Invoke(this, EventArgs.Empty); return !e.Cancel; }
        protected internal void RaiseHiddenEditor() => HiddenEditor?.Invoke(this, EventArgs.Empty);
        public bool CanEdit(GridColumn column) => BaseOptionsBehavior.Editable && !BaseOptionsBehavior.ReadOnly && column != null && column.OptionsColumn.AllowEdit && !column.OptionsColumn.ReadOnly && !(column.ColumnEdit?.ReadOnly ?? false);

        // Layout: columns (visibility, order, width, sort, group) and the filter, as XML.
        public override void SaveLayoutToStream(Stream stream)
        {
            var xml = new XElement("GridLayout",
                new XElement("Filter", ActiveFilterString ?? ""),
                Columns.Select(c => new XElement("Column",
                    new XAttribute("Name", c.Name ?? ""), new XAttribute("FieldName", c.FieldName ?? ""), new XAttribute("Visible", c.Visible),
                    new XAttribute("VisibleIndex", c.VisibleIndex), new XAttribute("Width", c.Width), new XAttribute("SortOrder", c.SortOrder),
                    new XAttribute("SortIndex", c.SortIndex), new XAttribute("GroupIndex", c.GroupIndex))));
            SaveExtraLayout(xml);
            xml.Save(stream);
        }
        public override void RestoreLayoutFromStream(Stream stream)
        {
            XElement xml;
            try { xml = XElement.Load(stream); } catch (System.Xml.XmlException) { return; }
            BeginUpdate();
            try
            {
                foreach (var e in xml.Elements("Column"))
                {
                    var name = (string)e.Attribute("Name");
                    var col = (!string.IsNullOrEmpty(name) ? Columns.ColumnByName(name) : null) ?? Columns.ColumnByFieldName((string)e.Attribute("FieldName"));
                    if (col == null) continue;
                    col.Width = (int?)e.Attribute("Width") ?? col.Width;
                    var vi = (int?)e.Attribute("VisibleIndex") ?? -1;
                    if ((bool?)e.Attribute("Visible") == false) col.Visible = false; else col.VisibleIndex = vi;
                    if (Enum.TryParse((string)e.Attribute("SortOrder"), out ColumnSortOrder so)) col.SortOrder = so;
                    if (so != ColumnSortOrder.None) col.SortIndex = (int?)e.Attribute("SortIndex") ?? 0;
                    col.GroupIndex = (int?)e.Attribute("GroupIndex") ?? -1;
                }
                var filter = (string)xml.Element("Filter");
                try { activeFilter = string.IsNullOrEmpty(filter) ? null : CriteriaOperator.Parse(filter); } catch { }
                RestoreExtraLayout(xml);
            }
            finally { EndUpdate(); }
        }
        protected virtual void SaveExtraLayout(XElement xml) { }
        protected virtual void RestoreExtraLayout(XElement xml) { }
    }
}
