// Stand-in for DevExpress XtraEditors list editors: combo box, image combo, look-up (plain, grid, search, tree list) and checked combo, with list popups.
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    // Reads rows and member values from a data source (list, list source, binding list, enumerable).
    public static class DataSourceReader
    {
        public static IList<object> Rows(object dataSource)
        {
            if (dataSource == null) return new List<object>();
            if (dataSource is IListSource ls) dataSource = ls.GetList();
            if (dataSource is IEnumerable e && dataSource is not string) return e.Cast<object>().ToList();
            return new List<object> { dataSource };
        }
        public static object Value(object row, string member)
        {
            if (row == null || string.IsNullOrEmpty(member)) return row;
            object cur = row;
            foreach (var part in member.Split('.'))
            {
                if (cur == null) return null;
                var pd = TypeDescriptor.GetProperties(cur).Find(part, true);
                if (pd != null) { cur = pd.GetValue(cur); continue; }
                var pi = cur.GetType().GetProperty(part);
                if (pi != null) { cur = pi.GetValue(cur); continue; }
                var fi = cur.GetType().GetField(part);
                if (fi != null) { cur = fi.GetValue(cur); continue; }
                return null;
            }
            return cur;
        }
        public static bool SameValue(object a, object b)
        {
            if (a is DBNull) a = null;
            if (b is DBNull) b = null;
            if (Equals(a, b)) return true;
            if (a == null || b == null) return false;
            if (a is IConvertible && b is IConvertible && !(a is string) && !(b is string))
                try { return Convert.ToDecimal(a) == Convert.ToDecimal(b); } catch { }
            if (a.GetType().IsEnum || b.GetType().IsEnum)
                try { return Convert.ToInt64(a) == Convert.ToInt64(b); } catch { }
            return false;
        }
    }

    // The popup list of a list editor: an optional search box over a list view of rows.
    public class ListPopupControl : Panel
    {
        public readonly TextBox Search;
        public readonly ListView List;
        readonly Func<object, string[]> cells;
        IList<object> rows;
        public ListPopupControl(IList<object> rows, IList<(string caption, int width)> columns, Func<object, string[]> cells, bool search, bool showHeader, bool checkBoxes)
        {
            this.rows = rows; this.cells = cells;
            List = new PopupListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HideSelection = false, MultiSelect = false, CheckBoxes = checkBoxes, HeaderStyle = showHeader ? ColumnHeaderStyle.Nonclickable : ColumnHeaderStyle.None };
            foreach (var c in columns) List.Columns.Add(c.caption, c.width > 0 ? c.width : 120);
            Controls.Add(List);
            if (search)
            {
                Search = new TextBox { Dock = DockStyle.Top };
                // A search highlights its first match, which Enter picks.
                Search.TextChanged += (s, e) => { Fill(Search.Text); if (Search.Text.Length > 0 && List.Items.Count > 0) List.Items[0].Selected = true; };
                Search.KeyDown += (s, e) => { if (e.KeyCode == Keys.Down && List.Items.Count > 0) { List.Focus(); List.Items[0].Selected = true; } };
                Controls.Add(Search);
            }
            Fill("");
            // The popup is wide enough for each column's longest text (or its own width, if wider), and the columns fill the list in proportion.
            var widths = List.Columns.Cast<ColumnHeader>().Select(h => List.Items.Cast<ListViewItem>().Select(i => TextRenderer.MeasureText(i.SubItems[h.Index].Text, List.Font).Width + 12).Append(h.Width).Max()).ToArray();
            var width = Math.Max(200, widths.Sum() + 24);
            Size = new Size(width, Math.Min(300, 28 + (Search != null ? 22 : 0) + Math.Max(3, Math.Min(rows.Count, 12)) * 18));
            List.Resize += (s, e) => { for (int k = 0; k < widths.Length; k++) List.Columns[k].Width = Math.Max(50, (List.ClientSize.Width - 2) * widths[k] / widths.Sum()); };
        }
        void Fill(string filter)
        {
            List.BeginUpdate();
            List.Items.Clear();
            foreach (var row in rows)
            {
                var texts = cells(row);
                if (!string.IsNullOrEmpty(filter) && !texts.Any(t => t != null && t.IndexOf(filter, StringComparison.CurrentCultureIgnoreCase) >= 0)) continue;
                var item = new ListViewItem(texts.Length > 0 ? texts[0] : "") { Tag = row };
                for (int i = 1; i < texts.Length; i++) item.SubItems.Add(texts[i]);
                List.Items.Add(item);
            }
            List.EndUpdate();
        }
        // The rows anew (the data source changed while the popup is open), keeping the search and the selected row.
        public void SetRows(IList<object> rows) { var selected = SelectedRow; this.rows = rows; Fill(Search?.Text ?? ""); if (selected != null) Select(r => Equals(r, selected)); }
        public object SelectedRow => List.SelectedItems.Count > 0 ? List.SelectedItems[0].Tag : null;
        public bool HasSelection => List.SelectedItems.Count > 0;
        public void Select(Func<object, bool> match)
        {
            foreach (ListViewItem i in List.Items)
                if (match(i.Tag)) { i.Selected = true; i.Focused = true; i.EnsureVisible(); break; }
        }
        public IEnumerable<object> CheckedRows => List.CheckedItems.Cast<ListViewItem>().Select(i => i.Tag);
        public void SetChecked(Func<object, bool> isChecked) { foreach (ListViewItem i in List.Items) i.Checked = isChecked(i.Tag); }
        // Down in a list with no highlighted row highlights the first (Mono's list, focusing the first row then, moves on past it).
        sealed class PopupListView : ListView
        {
            public override bool PreProcessMessage(ref Message msg)
            {
                if (msg.Msg != 0x100 || (Keys)(int)msg.WParam != Keys.Down || SelectedItems.Count > 0 || Items.Count == 0) return base.PreProcessMessage(ref msg);
                Items[0].Selected = Items[0].Focused = true;
                return true;
            }
        }
    }

    public class ComboBoxEdit : PopupBaseAutoSearchEdit
    {
        protected override void InitializeDefaultProperties() => Properties.Buttons.Add(new EditorButton(ButtonPredefines.Combo));
        public override string EditorTypeName => "ComboBoxEdit";
        public new RepositoryItemComboBox Properties => (RepositoryItemComboBox)base.Properties;
        public object SelectedItem
        {
            get { var i = SelectedIndex; return i >= 0 ? Properties.Items[i] : null; }
            set => EditValue = ItemValue(value);
        }
        public int SelectedIndex
        {
            get { for (int i = 0; i < Properties.Items.Count; i++) if (DataSourceReader.SameValue(ItemValue(Properties.Items[i]), EditValue)) return i; return -1; }
            set => EditValue = value >= 0 && value < Properties.Items.Count ? ItemValue(Properties.Items[value]) : null;
        }
        protected virtual object ItemValue(object item) => item;
        protected virtual string ItemText(object item) => GetDisplayText(ItemValue(item));
        protected override Control CreatePopupControl()
        {
            // The popup lists the items in collection order even when Properties.Sorted is set,
            // which in DevExpress sorts them.
            var items = Properties.Items.Cast<object>().ToList();
            var p = new ListPopupControl(items, new[] { ("", Width) }, i => new[] { ItemText(i) }, false, false, false);
            p.Select(i => DataSourceReader.SameValue(ItemValue(i), EditValue));
            p.List.ItemActivate += (s, e) => ClosePopup();
            p.List.MouseClick += (s, e) => ClosePopup();
            if (Properties.DropDownRows > 0) p.Height = Math.Min(p.Height, 8 + Properties.DropDownRows * 18);
            return p;
        }
        protected override object GetPopupResult(Control popupControl) => popupControl is ListPopupControl p && p.HasSelection ? ItemValue(p.SelectedRow) : EditValue;
        protected internal override bool SetEditValueCore(object value, bool byUser)
        {
            var oldIndex = SelectedIndex;
            var ok = base.SetEditValueCore(value, byUser);
            if (ok && oldIndex != SelectedIndex) { SelectedIndexChanged?.Invoke(this, EventArgs.Empty); SelectedValueChanged?.Invoke(this, EventArgs.Empty); }
            return ok;
        }
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Handled || Properties.ReadOnly || IsPopupOpen || Properties.Items.Count == 0) return;
            if (e.KeyCode == Keys.Down && SelectedIndex < Properties.Items.Count - 1) { SetEditValueCore(ItemValue(Properties.Items[SelectedIndex + 1]), true); e.Handled = true; }
            else if (e.KeyCode == Keys.Up && SelectedIndex > 0) { SetEditValueCore(ItemValue(Properties.Items[SelectedIndex - 1]), true); e.Handled = true; }
        }
        public event EventHandler SelectedIndexChanged;
        public event EventHandler SelectedValueChanged;
    }

    public class ImageComboBoxEdit : ComboBoxEdit
    {
        public override string EditorTypeName => "ImageComboBoxEdit";
        public new RepositoryItemImageComboBox Properties => (RepositoryItemImageComboBox)base.Properties;
        protected override object ItemValue(object item) => item is ImageComboBoxItem i ? i.Value : item;
        /// <summary>
        /// Items are shown by their description alone: the item's ImageIndex and the SmallImages
        /// list are not drawn, unlike in DevExpress.
        /// </summary>
        protected override string ItemText(object item) => item is ImageComboBoxItem i ? i.Description : base.ItemText(item);
    }

    public class LookUpEditBase : PopupBaseAutoSearchEdit
    {
        protected override void InitializeDefaultProperties() => Properties.Buttons.Add(new EditorButton(ButtonPredefines.Combo));
        public override string EditorTypeName => "LookUpEditBase";
        public new RepositoryItemLookUpEditBase Properties => (RepositoryItemLookUpEditBase)base.Properties;
        protected override bool CommitWhileTyping => false;
        /// <summary>
        /// Text cannot be typed into a look-up here, though its TextEditStyle is Standard.
        /// DevExpress lets a Standard look-up take typed text to find a row.
        /// </summary>
        protected override bool TextEditable => false;
        public object GetSelectedDataRow() => Properties.GetDataSourceRowByKeyValue(EditValue);
        public object GetColumnValue(string fieldName) => DataSourceReader.Value(GetSelectedDataRow(), fieldName);
        public int ItemIndex
        {
            get { var rows = DataSourceReader.Rows(Properties.DataSource); for (int i = 0; i < rows.Count; i++) if (DataSourceReader.SameValue(Properties.KeyOf(rows[i]), EditValue)) return i; return -1; }
            set { var rows = DataSourceReader.Rows(Properties.DataSource); EditValue = value >= 0 && value < rows.Count ? Properties.KeyOf(rows[value]) : null; }
        }
        protected virtual bool PopupSearch => false;
        protected virtual bool PopupHeader => Properties.ShowHeader;
        protected virtual IList<(string caption, string field, int width, FormatInfo format)> PopupColumns()
        {
            var cols = Properties.PopupColumnsCore();
            if (cols.Count == 0) cols.Add(("", Properties.DisplayMember, Width, null));
            return cols;
        }
        // The rows the popup lists, in the order its view sorts them.
        protected virtual IList<object> PopupRows() => DataSourceReader.Rows(Properties.DataSource);
        protected override Control CreatePopupControl()
        {
            var rows = PopupRows();
            var cols = PopupColumns();
            string Cell(object row, (string caption, string field, int width, FormatInfo format) c)
            {
                var v = DataSourceReader.Value(row, c.field);
                return c.format != null && !string.IsNullOrEmpty(c.format.FormatString) ? c.format.GetDisplayText(v) : Convert.ToString(v);
            }
            var p = new ListPopupControl(rows, cols.Select(c => (c.caption, c.width)).ToList(), r => cols.Select(c => Cell(r, c)).ToArray(), PopupSearch, PopupHeader && cols.Count > 1, false);
            p.Select(r => DataSourceReader.SameValue(Properties.KeyOf(r), EditValue));
            p.List.ItemActivate += (s, e) => ClosePopup();
            p.List.MouseClick += (s, e) => ClosePopup();
            // The open popup follows its data source (a reload, an added or changed row) until it closes.
            if (Properties.DataSource is IBindingList source)
            {
                ListChangedEventHandler changed = (s, e) => p.SetRows(PopupRows());
                source.ListChanged += changed;
                unhookSource = () => source.ListChanged -= changed;
            }
            return p;
        }
        Action unhookSource;
        protected override void OnPopupClosed(PopupCloseMode closeMode) { unhookSource?.Invoke(); unhookSource = null; base.OnPopupClosed(closeMode); }
        protected override object GetPopupResult(Control popupControl) => popupControl is ListPopupControl p && p.HasSelection ? Properties.KeyOf(p.SelectedRow) : EditValue;
        // An empty look-up holds null (a binding hands DBNull for an empty value), which a nullable key property takes back.
        protected internal override bool SetEditValueCore(object value, bool byUser) => base.SetEditValueCore(value is DBNull ? null : value, byUser);
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (!e.Handled && (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back) && !Properties.ReadOnly && Properties.AllowNullInput != DefaultBoolean.False) { SetEditValueCore(null, true); e.Handled = true; }
        }
    }

    public class LookUpEdit : LookUpEditBase
    {
        public override string EditorTypeName => "LookUpEdit";
        public new RepositoryItemLookUpEdit Properties => (RepositoryItemLookUpEdit)base.Properties;
    }

    public partial class GridLookUpEditBase : LookUpEditBase
    {
        public override string EditorTypeName => "GridLookUpEditBase";
        public new RepositoryItemGridLookUpEditBase Properties => (RepositoryItemGridLookUpEditBase)base.Properties;
        protected override bool PopupHeader => Properties.PopupView is not DevExpress.XtraGrid.Views.Grid.GridView v || v.OptionsView.ShowColumnHeaders;
        /// <summary>
        /// Only the view's sort columns are applied to the rows; its filter and grouping are not.
        /// The rows appear in a plain list rather than in the grid view that DevExpress opens.
        /// </summary>
        protected override IList<object> PopupRows()
        {
            var rows = base.PopupRows().AsEnumerable();
            var compare = Comparer<object>.Create(DevExpress.XtraGrid.Views.Base.ColumnView.CompareValues);
            // By the view's sort columns, the last first: each sort is stable, so an earlier column decides before a later one.
            foreach (var s in Properties.PopupView.SortInfo.Reverse())
                rows = s.SortOrder == DevExpress.Data.ColumnSortOrder.Descending ? rows.OrderByDescending(r => DataSourceReader.Value(r, s.Column.FieldName), compare) : rows.OrderBy(r => DataSourceReader.Value(r, s.Column.FieldName), compare);
            return rows.ToList();
        }
    }

    public partial class GridLookUpEdit : GridLookUpEditBase
    {
        public override string EditorTypeName => "GridLookUpEdit";
        public new RepositoryItemGridLookUpEdit Properties => (RepositoryItemGridLookUpEdit)base.Properties;
    }

    public partial class SearchLookUpEdit : GridLookUpEditBase
    {
        public override string EditorTypeName => "SearchLookUpEdit";
        public new RepositoryItemSearchLookUpEdit Properties => (RepositoryItemSearchLookUpEdit)base.Properties;
        /// <summary>
        /// The search box keeps the rows whose cell text contains the typed text in any column,
        /// ignoring case. PopupFilterMode is not consulted, unlike in DevExpress.
        /// </summary>
        protected override bool PopupSearch => true;
        // As in DevExpress, the popup's find panel holds the Add New (with ShowAddNewButton) and Clear buttons, as the layout items lciAddNew and lciClear.
        protected override DevExpress.XtraEditors.Popup.PopupBaseForm CreatePopupForm()
        {
            var form = base.CreatePopupForm();
            var layout = new DevExpress.XtraLayout.LayoutControl { Dock = DockStyle.Fill };
            // The Add New button gets no click handler here, so clicking it does not raise
            // AddNewValue as it does in DevExpress.
            var addNew = layout.AddItem("", new SimpleButton { Text = "Add New" }); addNew.Name = "lciAddNew"; addNew.TextVisible = false; addNew.Visibility = Properties.ShowAddNewButton ? DevExpress.XtraLayout.Utils.LayoutVisibility.Always : DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            // The Clear button is shown whatever ShowClearButton holds, while DevExpress hides it
            // when ShowClearButton is false.
            var clear = layout.AddItem("", new SimpleButton { Text = "Clear" }); clear.Name = "lciClear"; clear.TextVisible = false; clear.Move(addNew, DevExpress.XtraLayout.Utils.InsertType.Right);
            clear.Control.Click += (s, e) => { SetEditValueCore(null, true); CancelPopup(); };
            var popup = new DevExpress.XtraEditors.Popup.SearchEditLookUpPopup { Dock = DockStyle.Top, Height = 40 };
            popup.Controls.Add(layout); form.Controls.Add(popup);
            // The popup view is the main view of the popup's grid, which holds the popup's data: its GridControl's form is the popup.
            var grid = new DevExpress.XtraGrid.GridControl { Visible = false, DataSource = Properties.DataSource }; form.Controls.Add(grid); grid.MainView = Properties.View;
            return form;
        }
    }

    public partial class TreeListLookUpEdit : GridLookUpEditBase
    {
        /// <summary>
        /// The rows are listed flat through the grid look-up popup, not as the tree that a
        /// DevExpress TreeListLookUpEdit shows.
        /// </summary>
        public override string EditorTypeName => "TreeListLookUpEdit";
        public new RepositoryItemTreeListLookUpEdit Properties => (RepositoryItemTreeListLookUpEdit)base.Properties;
    }

    public class CheckedComboBoxEdit : PopupBaseEdit
    {
        protected override void InitializeDefaultProperties() => Properties.Buttons.Add(new EditorButton(ButtonPredefines.Combo));
        public override string EditorTypeName => "CheckedComboBoxEdit";
        public new RepositoryItemCheckedComboBoxEdit Properties => (RepositoryItemCheckedComboBoxEdit)base.Properties;
        protected override bool TextEditable => false;
        IEnumerable<CheckedListBoxItem> AllItems()
        {
            if (Properties.DataSource != null)
                return DataSourceReader.Rows(Properties.DataSource).Select(r => new CheckedListBoxItem(DataSourceReader.Value(r, Properties.ValueMember), Convert.ToString(DataSourceReader.Value(r, Properties.DisplayMember))));
            return Properties.Items;
        }
        // The checked values, read from the edit value (a list of values, or a text joined by the separator).
        public List<object> CheckedValues()
        {
            var v = EditValue;
            if (v == null || v is DBNull) return new List<object>();
            if (v is IEnumerable e && v is not string) return e.Cast<object>().ToList();
            var sep = Properties.SeparatorChar.ToString();
            var parts = v.ToString().Split(new[] { sep }, StringSplitOptions.RemoveEmptyEntries).Select(p => p.Trim()).ToList();
            return AllItems().Where(i => parts.Contains(Convert.ToString(i.Value))).Select(i => i.Value).ToList();
        }
        public void SetEditValue(object value) => EditValue = value;
        public void CheckAll() => SetEditValueCore(string.Join(Properties.SeparatorChar + " ", AllItems().Select(i => Convert.ToString(i.Value))), true);
        public void RefreshEditValue() => UpdateDisplay();
        /// <summary>
        /// The popup holds only the items, with no Select All entry and no OK and Cancel buttons,
        /// though SelectAllItemVisible and ShowButtons default to true. An item's own CheckState
        /// and Enabled are not applied either: its check comes from the edit value alone, whereas
        /// DevExpress disables an item whose Enabled is false.
        /// </summary>
        protected override Control CreatePopupControl()
        {
            var items = AllItems().ToList<object>();
            var p = new ListPopupControl(items, new[] { ("", Width) }, i => new[] { ((CheckedListBoxItem)i).Description ?? Convert.ToString(((CheckedListBoxItem)i).Value) }, false, false, true);
            var current = CheckedValues();
            p.SetChecked(i => current.Any(c => DataSourceReader.SameValue(c, ((CheckedListBoxItem)i).Value)));
            return p;
        }
        protected override object GetPopupResult(Control popupControl)
        {
            var p = (ListPopupControl)popupControl;
            var values = p.CheckedRows.Cast<CheckedListBoxItem>().Select(i => Convert.ToString(i.Value)).ToList();
            return values.Count == 0 ? null : string.Join(Properties.SeparatorChar + " ", values);
        }
        protected override string FormatValue(object value)
        {
            var vals = CheckedValues();
            if (vals.Count == 0) return Properties.NullText ?? "";
            var all = AllItems().ToList();
            return string.Join(Properties.SeparatorChar + " ", vals.Select(v => all.FirstOrDefault(i => DataSourceReader.SameValue(i.Value, v))?.Description ?? Convert.ToString(v)));
        }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public class ComboBoxItemCollection : Collection<object>
    {
        public event EventHandler CollectionChanged;
        public void AddRange(IEnumerable items) { foreach (var i in items) Add(i); }
        public void AddRange(object[] items) { foreach (var i in items) Add(i); }
        /// <summary>
        /// BeginUpdate does nothing here: every add, insert and remove still raises
        /// CollectionChanged at once, and EndUpdate raises it one more time. In DevExpress the
        /// notices wait until EndUpdate.
        /// </summary>
        public void BeginUpdate() { }
        public void EndUpdate() => CollectionChanged?.Invoke(this, EventArgs.Empty);
        protected override void InsertItem(int index, object item) { base.InsertItem(index, item); CollectionChanged?.Invoke(this, EventArgs.Empty); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); CollectionChanged?.Invoke(this, EventArgs.Empty); }
        protected override void ClearItems() { base.ClearItems(); CollectionChanged?.Invoke(this, EventArgs.Empty); }
        public void Assign(ComboBoxItemCollection source) { Clear(); foreach (var i in source) Add(i); }
    }

    public class ImageComboBoxItem
    {
        public ImageComboBoxItem() { }
        public ImageComboBoxItem(object value) { Value = value; Description = Convert.ToString(value); }
        public ImageComboBoxItem(string description, object value) { Description = description; Value = value; }
        public ImageComboBoxItem(string description, object value, int imageIndex) : this(description, value) { ImageIndex = imageIndex; }
        public ImageComboBoxItem(object value, int imageIndex) : this(value) { ImageIndex = imageIndex; }
        public string Description { get; set; }
        public object Value { get; set; }
        public int ImageIndex { get; set; } = -1;
        public override string ToString() => Description;
    }
    public class ImageComboBoxItemCollection : ComboBoxItemCollection
    {
        public ImageComboBoxItem Add(string description, object value, int imageIndex) { var i = new ImageComboBoxItem(description, value, imageIndex); Add(i); return i; }
        public void AddEnum(Type enumType) { foreach (var v in Enum.GetValues(enumType)) Add(new ImageComboBoxItem(v.ToString(), v)); }
        public ImageComboBoxItem GetItem(object value) => this.OfType<ImageComboBoxItem>().FirstOrDefault(i => DataSourceReader.SameValue(i.Value, value));
    }

    public class LookUpColumnInfo
    {
        public LookUpColumnInfo() { }
        public LookUpColumnInfo(string fieldName) { FieldName = fieldName; Caption = fieldName; }
        public LookUpColumnInfo(string fieldName, string caption) { FieldName = fieldName; Caption = caption; }
        public LookUpColumnInfo(string fieldName, int width) : this(fieldName) { Width = width; }
        public LookUpColumnInfo(string fieldName, string caption, int width) : this(fieldName, caption) { Width = width; }
        public LookUpColumnInfo(string fieldName, string caption, int width, FormatType formatType, string formatString, bool visible, HorzAlignment alignment)
            : this(fieldName, caption, width) { FormatType = formatType; FormatString = formatString; Visible = visible; Alignment = alignment; }
        public LookUpColumnInfo(string fieldName, string caption, int width, FormatType formatType, string formatString, bool visible, HorzAlignment alignment, DevExpress.Data.ColumnSortOrder sortOrder, DefaultBoolean allowSort)
            : this(fieldName, caption, width, formatType, formatString, visible, alignment) { SortOrder = sortOrder; AllowSort = allowSort; }
        public DevExpress.Data.ColumnSortOrder SortOrder { get; set; }
        public string FieldName { get; set; }
        public string Caption { get; set; }
        public int Width { get; set; }
        public bool Visible { get; set; } = true;
        public FormatType FormatType { get; set; }
        public string FormatString { get; set; }
        public HorzAlignment Alignment { get; set; }
        public DefaultBoolean AllowSort { get; set; }
    }
    public class LookUpColumnInfoCollection : Collection<LookUpColumnInfo>
    {
        public void AddRange(LookUpColumnInfo[] columns) { foreach (var c in columns) Add(c); }
        public LookUpColumnInfo this[string fieldName] => this.FirstOrDefault(c => c.FieldName == fieldName);
        public int VisibleCount => this.Count(c => c.Visible);
    }

    public class CheckedListBoxItem
    {
        public CheckedListBoxItem() { }
        public CheckedListBoxItem(object value) { Value = value; }
        public CheckedListBoxItem(object value, string description) { Value = value; Description = description; }
        public CheckedListBoxItem(object value, bool isChecked) { Value = value; CheckState = isChecked ? CheckState.Checked : CheckState.Unchecked; }
        public CheckedListBoxItem(object value, string description, CheckState checkState) : this(value, description) { CheckState = checkState; }
        public CheckedListBoxItem(object value, string description, CheckState checkState, bool enabled) : this(value, description, checkState) { Enabled = enabled; }
        public object Value { get; set; }
        public string Description { get; set; }
        public CheckState CheckState { get; set; }
        public bool Enabled { get; set; } = true;
        public override string ToString() => Description ?? Convert.ToString(Value);
    }
    public class CheckedListBoxItemCollection : Collection<CheckedListBoxItem>
    {
        public CheckedListBoxItem Add(object value) { var i = new CheckedListBoxItem(value); base.Add(i); return i; }
        public CheckedListBoxItem Add(object value, string description) { var i = new CheckedListBoxItem(value, description); base.Add(i); return i; }
        public CheckedListBoxItem Add(object value, bool isChecked) { var i = new CheckedListBoxItem(value, isChecked); base.Add(i); return i; }
        public CheckedListBoxItem Add(object value, string description, CheckState state, bool enabled) { var i = new CheckedListBoxItem(value, description, state, enabled); base.Add(i); return i; }
        public void AddRange(CheckedListBoxItem[] items) { foreach (var i in items) base.Add(i); }
        public void BeginUpdate() { }
        public void EndUpdate() { }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemComboBox : RepositoryItemPopupBaseAutoSearchEdit
    {
        public RepositoryItemComboBox() : this(new ComboBoxItemCollection()) { }
        protected RepositoryItemComboBox(ComboBoxItemCollection items) { Items = items; Items.CollectionChanged += (s, e) => OnPropertiesChanged(); }
        public override string EditorTypeName => "ComboBoxEdit";
        public virtual ComboBoxItemCollection Items { get; }
        public int DropDownRows { get; set; } = 7;
        public int DropDownItemHeight { get; set; }
        public bool AutoComplete { get; set; } = true;
        public bool CaseSensitiveSearch { get; set; }
        public bool Sorted { get; set; }
        public bool UseCtrlScroll { get; set; }
        public bool CycleOnDblClick { get; set; } = true;
        public event ListBoxDrawItemEventHandler DrawItem;
        public event ProcessNewValueEventHandler ProcessNewValue;
        internal bool HasDrawItem => DrawItem != null;
        internal void RaiseDrawItem(object sender, ListBoxDrawItemEventArgs e) => DrawItem?.Invoke(sender, e);
        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            if (item is not RepositoryItemComboBox c) return;
            Items.Assign(c.Items); DropDownRows = c.DropDownRows; DrawItem += c.DrawItem;
        }
    }

    public class RepositoryItemImageComboBox : RepositoryItemComboBox
    {
        public RepositoryItemImageComboBox() : base(new ImageComboBoxItemCollection()) { }
        public override string EditorTypeName => "ImageComboBoxEdit";
        public new ImageComboBoxItemCollection Items => (ImageComboBoxItemCollection)base.Items;
        public object SmallImages { get; set; }
        public object LargeImages { get; set; }
        public HorzAlignment GlyphAlignment { get; set; }
        protected override string GetDisplayTextCore(FormatInfo format, object editValue)
        {
            var i = Items.GetItem(editValue);
            return i != null ? i.Description : base.GetDisplayTextCore(format, editValue);
        }
        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            if (item is RepositoryItemImageComboBox c) { Items.Assign(c.Items); SmallImages = c.SmallImages; LargeImages = c.LargeImages; }
        }
    }

    public class RepositoryItemLookUpEditBase : RepositoryItemPopupBaseAutoSearchEdit
    {
        public RepositoryItemLookUpEditBase() { TextEditStyle = TextEditStyles.Standard; }
        public override string EditorTypeName => "LookUpEditBase";
        object dataSource; string displayMember = "", valueMember = "";
        // The editor shows the chosen row's text anew when its data source changes (reloaded after the row was edited).
        public object DataSource { get => dataSource; set { if (dataSource is IBindingList old) old.ListChanged -= SourceChanged; dataSource = value; if (value is IBindingList b) b.ListChanged += SourceChanged; OnPropertiesChanged(); } }
        void SourceChanged(object sender, ListChangedEventArgs e) => OnPropertiesChanged();
        public string DisplayMember { get => displayMember; set { displayMember = value ?? ""; OnPropertiesChanged(); } }
        public string ValueMember { get => valueMember; set { valueMember = value ?? ""; OnPropertiesChanged(); } }
        public string KeyMember { get; set; }
        public bool ShowHeader { get; set; } = true;
        public bool ShowFooter { get; set; } = true;
        public int PopupWidth { get; set; }
        public int DropDownRows { get; set; } = 7;
        public SearchMode SearchMode { get; set; }
        public BestFitMode BestFitMode { get; set; }
        public bool ThrowExceptionOnInvalidLookUpEditValueType { get; set; }
        public event ProcessNewValueEventHandler ProcessNewValue;
        internal object KeyOf(object row) => string.IsNullOrEmpty(ValueMember) ? row : DataSourceReader.Value(row, ValueMember);
        public object GetDataSourceRowByKeyValue(object keyValue)
        {
            if (keyValue == null || keyValue is DBNull) return null;
            return DataSourceReader.Rows(DataSource).FirstOrDefault(r => DataSourceReader.SameValue(KeyOf(r), keyValue));
        }
        public object GetDataSourceValue(string fieldName, int rowIndex)
        {
            var rows = DataSourceReader.Rows(DataSource);
            return rowIndex >= 0 && rowIndex < rows.Count ? DataSourceReader.Value(rows[rowIndex], fieldName) : null;
        }
        public object GetDisplayValueByKeyValue(object keyValue) { var row = GetDataSourceRowByKeyValue(keyValue); return row == null ? null : DataSourceReader.Value(row, DisplayMember); }
        public object GetKeyValueByDisplayText(string displayText)
        {
            var row = DataSourceReader.Rows(DataSource).FirstOrDefault(r => string.Equals(Convert.ToString(DataSourceReader.Value(r, DisplayMember)), displayText, StringComparison.CurrentCultureIgnoreCase));
            return row == null ? null : KeyOf(row);
        }
        protected internal virtual List<(string caption, string field, int width, FormatInfo format)> PopupColumnsCore() => new();
        protected override string GetDisplayTextCore(FormatInfo format, object editValue)
        {
            if (editValue == null || editValue is DBNull) return NullText ?? "";
            var row = GetDataSourceRowByKeyValue(editValue);
            if (row == null) return DataSource == null ? base.GetDisplayTextCore(format, editValue) : NullText ?? "";
            var display = DataSourceReader.Value(row, DisplayMember);
            return string.IsNullOrEmpty(DisplayMember) && display is not string ? Convert.ToString(display) : base.GetDisplayTextCore(format, display);
        }
        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            if (item is not RepositoryItemLookUpEditBase l) return;
            dataSource = l.dataSource; displayMember = l.displayMember; valueMember = l.valueMember; KeyMember = l.KeyMember; ShowHeader = l.ShowHeader; ShowFooter = l.ShowFooter;
            ProcessNewValue += l.ProcessNewValue;
        }
    }

    public class RepositoryItemLookUpEdit : RepositoryItemLookUpEditBase
    {
        public override string EditorTypeName => "LookUpEdit";
        public LookUpColumnInfoCollection Columns { get; } = new LookUpColumnInfoCollection();
        public int AutoSearchColumnIndex { get; set; }
        public HorzAlignment HeaderClickMode { get; set; }
        public void PopulateColumns()
        {
            Columns.Clear();
            var row = DataSourceReader.Rows(DataSource).FirstOrDefault();
            if (row != null) foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(row)) if (pd.IsBrowsable) Columns.Add(new LookUpColumnInfo(pd.Name, pd.DisplayName));
        }
        /// <summary>
        /// Each column's Alignment, SortOrder and AllowSort are dropped, so the popup neither
        /// aligns nor sorts by them as DevExpress's look-up popup does.
        /// </summary>
        protected internal override List<(string caption, string field, int width, FormatInfo format)> PopupColumnsCore()
            => Columns.Where(c => c.Visible).Select(c => (c.Caption ?? c.FieldName, c.FieldName, c.Width, new FormatInfo { FormatType = c.FormatType, FormatString = c.FormatString ?? "" })).ToList();
        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            if (item is RepositoryItemLookUpEdit l) { Columns.Clear(); foreach (var c in l.Columns) Columns.Add(c); }
        }
    }

    public partial class RepositoryItemGridLookUpEditBase : RepositoryItemLookUpEditBase
    {
        public override string EditorTypeName => "GridLookUpEditBase";
        public bool ShowAddNewButton { get; set; }
        public bool ShowClearButton { get; set; } = true;
        public DevExpress.XtraEditors.Repository.PopupFilterMode PopupFilterMode { get; set; }
        public bool ImmediatePopup { get; set; }
        public event EventHandler AddNewValue;
    }
    public enum PopupFilterMode { Default, StartsWith, Contains }

    public partial class RepositoryItemGridLookUpEdit : RepositoryItemGridLookUpEditBase
    {
        public override string EditorTypeName => "GridLookUpEdit";
    }

    public partial class RepositoryItemSearchLookUpEdit : RepositoryItemGridLookUpEditBase
    {
        public override string EditorTypeName => "SearchLookUpEdit";
        public bool ShowFind { get; set; } = true;
    }

    public partial class RepositoryItemTreeListLookUpEdit : RepositoryItemGridLookUpEditBase
    {
        public override string EditorTypeName => "TreeListLookUpEdit";
    }

    public class RepositoryItemCheckedComboBoxEdit : RepositoryItemPopupBase
    {
        public RepositoryItemCheckedComboBoxEdit() { TextEditStyle = TextEditStyles.DisableTextEditor; }
        public override string EditorTypeName => "CheckedComboBoxEdit";
        public CheckedListBoxItemCollection Items { get; } = new CheckedListBoxItemCollection();
        public object DataSource { get; set; }
        public string DisplayMember { get; set; } = "";
        public string ValueMember { get; set; } = "";
        public char SeparatorChar { get; set; } = ',';
        public bool SelectAllItemVisible { get; set; } = true;
        public string SelectAllItemCaption { get; set; }
        public bool ShowButtons { get; set; } = true;
        public DefaultBoolean AllowMultiSelect { get; set; }
        public void SetFlags(Type enumType) { Items.Clear(); foreach (var v in Enum.GetValues(enumType)) Items.Add(v, v.ToString()); }
        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            if (item is not RepositoryItemCheckedComboBoxEdit c) return;
            Items.Clear(); foreach (var i in c.Items) Items.Add(i);
            DataSource = c.DataSource; DisplayMember = c.DisplayMember; ValueMember = c.ValueMember; SeparatorChar = c.SeparatorChar;
        }
    }
}
