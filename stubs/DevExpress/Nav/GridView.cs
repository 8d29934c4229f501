// Stand-in for DevExpress XtraGrid.Views.Grid: the grid view shown as a DataGridView (columns, styles, in-place and popup edit form, find panel, footer, menus).
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Localization;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraEditors
{
    public enum EditFormResult { None, Update, Cancel }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public enum DrawFocusRectStyle { None, CellFocus, RowFocus, RowFullFocus }
    public enum GridEditingMode { Default, Inplace, EditForm, EditFormInplace, EditFormInplaceHideCurrentRow }
    public enum GridMultiSelectMode { RowSelect, CellSelect, CheckBoxRowSelect }
    public enum DetailExpandButtonMode { Default, AlwaysEnabled, CheckAllDetails, CheckDefaultDetail }
    public enum EditFormBindingMode { Default, Direct, Cached, Complex }
    public enum GridMenuType { Column, Group, Footer, Row, User, Summary, AutoFilter }
    public enum GroupFooterShowMode { Hidden, VisibleIfExpanded, VisibleAlways }
    public enum NewItemRowPosition { None, Top, Bottom }

    public class GridOptionsView : ColumnViewOptionsView
    {
        bool columnAutoWidth = true, showIndicator = true, showColumnHeaders = true, evenRow, oddRow, showPreview;
        DefaultBoolean hLines, vLines;
        public bool ShowGroupPanel { get; set; } = true;
        public bool ColumnAutoWidth { get => columnAutoWidth; set { columnAutoWidth = value; changed?.Invoke(); } }
        public bool ShowColumnHeaders { get => showColumnHeaders; set { showColumnHeaders = value; changed?.Invoke(); } }
        public bool ShowIndicator { get => showIndicator; set { showIndicator = value; changed?.Invoke(); } }
        public bool EnableAppearanceEvenRow { get => evenRow; set { evenRow = value; changed?.Invoke(); } }
        public bool EnableAppearanceOddRow { get => oddRow; set { oddRow = value; changed?.Invoke(); } }
        public DefaultBoolean ShowHorizontalLines { get => hLines; set { hLines = value; changed?.Invoke(); } }
        public DefaultBoolean ShowVerticalLines { get => vLines; set { vLines = value; changed?.Invoke(); } }
        public GroupFooterShowMode GroupFooterShowMode { get; set; }
        public bool RowAutoHeight { get; set; }
        public bool ShowPreview { get => showPreview; set { showPreview = value; changed?.Invoke(); } }
        public bool AutoCalcPreviewLineCount { get; set; }
        public bool ShowDetailButtons { get; set; } = true;
        public bool ShowGroupedColumns { get; set; }
        public bool ShowGroupExpandCollapseButtons { get; set; } = true;
        public NewItemRowPosition NewItemRowPosition { get; set; }
    }
    public class GridOptionsBehavior : ColumnViewOptionsBehavior
    {
        public GridEditingMode EditingMode { get; set; }
        public bool AutoExpandAllGroups { get; set; }
        public bool AllowFixedGroups { get; set; }
        public bool KeepFocusedRowOnUpdate { get; set; } = true;
    }
    public class GridOptionsSelection : ColumnViewOptionsSelection
    {
        public GridMultiSelectMode MultiSelectMode { get; set; }
        public DefaultBoolean ShowCheckBoxSelectorInColumnHeader { get; set; }
        /// <summary>
        /// CheckBoxSelectorColumnWidth is a bool in this stub, while DevExpress declares it as an
        /// int, the selector column's width in pixels.
        /// </summary>
        public bool CheckBoxSelectorColumnWidth { get; set; }
    }
    public class GridOptionsDetail
    {
        public bool EnableMasterViewMode { get; set; } = true;
        public bool ShowDetailTabs { get; set; } = true;
        public bool AllowZoomDetail { get; set; } = true;
        public bool AllowExpandEmptyDetails { get; set; }
        public DetailExpandButtonMode SmartDetailExpandButtonMode { get; set; }
        public bool SmartDetailExpand { get; set; } = true;
    }
    public class GridOptionsEditForm
    {
        public int PopupEditFormWidth { get; set; } = 600;
        public int EditFormColumnCount { get; set; } = 2;
        public string FormCaptionFormat { get; set; }
        public EditFormBindingMode BindingMode { get; set; }
        // Default unless set, as in the real grid (the enum's first value is True): a double click opens the edit form only
        // where the code asks for it, and the list's own double click opens its edit screen alone.
        public DefaultBoolean ShowOnDoubleClick { get; set; } = DefaultBoolean.Default;
        public DefaultBoolean ShowOnEnterKey { get; set; } = DefaultBoolean.Default;
        public DefaultBoolean ShowOnF2Key { get; set; } = DefaultBoolean.Default;
        public DefaultBoolean ShowUpdateCancelPanel { get; set; } = DefaultBoolean.Default;
    }
    public class GridOptionsPrint
    {
        public bool EnableAppearanceOddRow { get; set; }
        public bool EnableAppearanceEvenRow { get; set; }
        public bool ExpandAllDetails { get; set; }
        public bool ExpandAllGroups { get; set; } = true;
        public bool PrintDetails { get; set; }
        public bool PrintFilterInfo { get; set; }
        public bool SplitCellPreviewAcrossPages { get; set; }
        public bool PrintHeader { get; set; } = true;
        public bool PrintFooter { get; set; } = true;
        public bool AutoWidth { get; set; } = true;
        public bool PrintHorzLines { get; set; } = true;
        public bool PrintVertLines { get; set; } = true;
    }
    public class GridOptionsCustomization
    {
        public bool AllowGroup { get; set; } = true;
        public bool AllowFilter { get; set; } = true;
        public bool AllowSort { get; set; } = true;
        public bool AllowColumnMoving { get; set; } = true;
        public bool AllowColumnResizing { get; set; } = true;
        public bool AllowQuickHideColumns { get; set; } = true;
        public bool AllowRowSizing { get; set; }
    }
    public class GridOptionsMenu
    {
        public bool EnableColumnMenu { get; set; } = true;
        public bool EnableGroupPanelMenu { get; set; } = true;
        public bool EnableFooterMenu { get; set; } = true;
        public bool ShowGroupSortSummaryItems { get; set; } = true;
    }

    public class RowStyleEventArgs : EventArgs
    {
        public RowStyleEventArgs(int rowHandle, AppearanceObject appearance) { RowHandle = rowHandle; Appearance = appearance; }
        public int RowHandle { get; }
        public AppearanceObject Appearance { get; }
        public bool HighPriority { get; set; }
        public DevExpress.XtraGrid.Views.Base.ViewInfo.GridRowCellState State { get; set; }
    }
    public delegate void RowStyleEventHandler(object sender, RowStyleEventArgs e);
    public class RowCellStyleEventArgs : EventArgs
    {
        public RowCellStyleEventArgs(int rowHandle, GridColumn column, object cellValue, AppearanceObject appearance) { RowHandle = rowHandle; Column = column; CellValue = cellValue; Appearance = appearance; }
        public int RowHandle { get; }
        public GridColumn Column { get; }
        public object CellValue { get; }
        public AppearanceObject Appearance { get; }
    }
    public delegate void RowCellStyleEventHandler(object sender, RowCellStyleEventArgs e);
    public class RowObjectCustomDrawEventArgs : EventArgs
    {
        public RowObjectCustomDrawEventArgs(int rowHandle, AppearanceObject appearance) { RowHandle = rowHandle; Appearance = appearance; }
        public int RowHandle { get; }
        public AppearanceObject Appearance { get; }
        public bool Handled { get; set; }
    }
    public delegate void RowObjectCustomDrawEventHandler(object sender, RowObjectCustomDrawEventArgs e);
    public class RowClickEventArgs : MouseEventArgs
    {
        public RowClickEventArgs(MouseEventArgs e, int rowHandle) : base(e.Button, e.Clicks, e.X, e.Y, e.Delta) { RowHandle = rowHandle; }
        public int RowHandle { get; }
        public bool Handled { get; set; }
    }
    public delegate void RowClickEventHandler(object sender, RowClickEventArgs e);

    public class PopupMenuShowingEventArgs : EventArgs
    {
        public PopupMenuShowingEventArgs(GridMenuType menuType, GridViewMenu menu, GridHitInfo hitInfo, Point point) { MenuType = menuType; Menu = menu; HitInfo = hitInfo; Point = point; }
        public GridMenuType MenuType { get; }
        public GridViewMenu Menu { get; set; }
        public GridHitInfo HitInfo { get; }
        public Point Point { get; }
        public bool Allow { get; set; } = true;
    }
    public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);

    public class EditFormHiddenEventArgs : EventArgs
    {
        public EditFormHiddenEventArgs(EditFormResult result) { Result = result; }
        public EditFormResult Result { get; }
    }
    public delegate void EditFormHiddenEventHandler(object sender, EditFormHiddenEventArgs e);
    public class EditFormPreparedEventArgs : EventArgs
    {
        public EditFormPreparedEventArgs(Control panel, int rowHandle, Dictionary<GridColumn, Control> controls) { Panel = panel; RowHandle = rowHandle; BindableControls = controls; }
        public Control Panel { get; }
        public int RowHandle { get; }
        public Dictionary<GridColumn, Control> BindableControls { get; }
    }
    public delegate void EditFormPreparedEventHandler(object sender, EditFormPreparedEventArgs e);
    public class ParseFindPanelTextEventArgs : EventArgs
    {
        public ParseFindPanelTextEventArgs(string findPanelText) { FindPanelText = findPanelText; }
        public string FindPanelText { get; }
        public bool Handled { get; set; }
        public CriteriaOperator Criteria { get; set; }
        public Func<string, string, DevExpress.Utils.Text.DisplayTextHighlightRange[]> HighlightedRangesGetter { get; set; }
        public void SetFindCriteriaAndHighlightedRangesGetterFromDisplayTextAndFieldName(CriteriaOperator criteria, Func<string, string, DevExpress.Utils.Text.DisplayTextHighlightRange[]> getter)
        { Criteria = criteria; HighlightedRangesGetter = getter; }
    }
    public class PrintInitializeEventArgs : EventArgs
    {
        public PrintInitializeEventArgs(object printingSystem) { PrintingSystem = printingSystem; }
        public object PrintingSystem { get; }
    }
    public delegate void PrintInitializeEventHandler(object sender, PrintInitializeEventArgs e);

    // The grid view: a DataGridView in virtual mode over the view's rows.
    public partial class GridView : ColumnView
    {
        Panel host;
        DataGridView grid;
        TextBox findBox;
        Panel findPanel;
        Label footer, caption;
        bool syncing;
        Control activeEditor;
        bool editorChanged;
        // Columns the user sized (dragged or best-fitted): they keep their width, and the others fill the rest or the grid scrolls.
        readonly HashSet<GridColumn> sized = new HashSet<GridColumn>();
        bool sizing;
        int menuRow = GridControl.InvalidRowHandle;

        public GridView()
        {
            OptionsView.changed = OptionsBehavior.changed = OptionsSelection.changed = OptionsFind.changed = ApplyOptions;
        }
        public GridView(GridControl gridControl) : this() { GridControl = gridControl; }
        public GridOptionsView OptionsView { get; } = new GridOptionsView();
        public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();
        public GridOptionsSelection OptionsSelection { get; } = new GridOptionsSelection();
        public ColumnViewOptionsFind OptionsFind { get; } = new ColumnViewOptionsFind();
        public GridOptionsDetail OptionsDetail { get; } = new GridOptionsDetail();
        public GridOptionsEditForm OptionsEditForm { get; } = new GridOptionsEditForm();
        public GridOptionsPrint OptionsPrint { get; } = new GridOptionsPrint();
        public GridOptionsCustomization OptionsCustomization { get; } = new GridOptionsCustomization();
        public GridOptionsMenu OptionsMenu { get; } = new GridOptionsMenu();
        public override ColumnViewOptionsBehavior BaseOptionsBehavior => OptionsBehavior;
        public override ColumnViewOptionsSelection BaseOptionsSelection => OptionsSelection;
        public override ColumnViewOptionsFind BaseOptionsFind => OptionsFind;
        public DrawFocusRectStyle FocusRectStyle { get; set; }
        public GridGroupSummaryItemCollection GroupSummary { get; } = new GridGroupSummaryItemCollection();
        public string GroupFormat { get; set; }
        public string PreviewFieldName { get; set; }
        public int PreviewLineCount { get; set; }
        public int DetailHeight { get; set; }
        public int RowHeight { get; set; }
        public int ColumnPanelRowHeight { get; set; }
        public string LevelName { get; set; }
        public string NewItemRowText { get; set; }
        public bool IsCustomizationFormVisible => customization?.Visible == true;

        public event RowStyleEventHandler RowStyle;
        public event RowCellStyleEventHandler RowCellStyle;
        public event PopupMenuShowingEventHandler PopupMenuShowing;
        public event EditFormHiddenEventHandler EditFormHidden;
        public event EditFormPreparedEventHandler EditFormPrepared;
        public event CustomSummaryEventHandler CustomSummaryCalculate;
        public event EventHandler<ParseFindPanelTextEventArgs> ParseFindPanelText;
        public event PrintInitializeEventHandler PrintInitialize;
        public event RowObjectCustomDrawEventHandler CustomDrawRowPreview;
        public event RowClickEventHandler RowClick;
        public event EventHandler CustomizationFormHidden;

        // The control
        internal protected override Control ViewControl
        {
            get
            {
                if (host != null) return host;
                host = new Panel { Dock = DockStyle.Fill };
                grid = new ViewGrid
                {
                    ShowDropDown = ShowDropDown, Tab = MoveByTab, Rebind = Rebind,
                    Dock = DockStyle.Fill, VirtualMode = true, AutoGenerateColumns = false, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
                    AllowUserToResizeRows = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect, BackgroundColor = SystemColors.Window,
                    BorderStyle = BorderStyle.None, RowHeadersWidth = 24, EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2, AllowUserToOrderColumns = true,
                    StandardTab = true,
                };
                findBox = new TextBox { Dock = DockStyle.Fill };
                findPanel = new Panel { Dock = DockStyle.Top, Height = findBox.PreferredHeight + 6, Padding = new Padding(3), Visible = false };
                // The find panel's button captions are fixed Greek text here, where DevExpress
                // takes them from the localizer (FindControlFindButton and
                // FindControlClearButton).
                var findButton = new Button { Text = "Εύρεση", Dock = DockStyle.Right, Width = 70 };
                var clearButton = new Button { Text = "Καθαρισμός", Dock = DockStyle.Right, Width = 80 };
                findPanel.Controls.Add(findBox); findPanel.Controls.Add(findButton); findPanel.Controls.Add(clearButton);
                // The panel and its buttons fit the buttons' text in the font they are shown with (too small a button draws no text).
                findPanel.Layout += (s, e) =>
                {
                    foreach (var b in new[] { findButton, clearButton }) { int w = TextRenderer.MeasureText(b.Text, b.Font).Width + 20; if (b.Width != w) b.Width = w; }
                    int h = Math.Max(findBox.PreferredHeight, TextRenderer.MeasureText(findButton.Text, findButton.Font).Height + 10) + findPanel.Padding.Vertical;
                    if (findPanel.Height != h) findPanel.Height = h;
                };
                findButton.Click += (s, e) => ApplyFindFilter(findBox.Text);
                clearButton.Click += (s, e) => { findBox.Text = ""; ClearFindFilter(); };
                findBox.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) { ApplyFindFilter(findBox.Text); e.SuppressKeyPress = true; } else if (e.KeyCode == Keys.Escape) { findBox.Text = ""; ClearFindFilter(); } };
                findBox.TextChanged += (s, e) => { if (OptionsFind.FindMode == FindMode.Always) ApplyFindFilter(findBox.Text); };
                caption = new Label { Dock = DockStyle.Top, Visible = false, TextAlign = ContentAlignment.MiddleCenter, Font = new Font(Control.DefaultFont, FontStyle.Bold), Height = 22 };
                footer = new Label { Dock = DockStyle.Bottom, Visible = false, AutoSize = false, Height = 22, TextAlign = ContentAlignment.MiddleLeft, BorderStyle = BorderStyle.FixedSingle };
                host.Controls.Add(grid); host.Controls.Add(footer); host.Controls.Add(caption); host.Controls.Add(findPanel);
                HookGrid();
                ApplyOptions();
                OnColumnsLayoutChanged();
                OnRowsChanged();
                return host;
            }
        }
        internal DataGridView Grid { get { _ = ViewControl; return grid; } }

        void ApplyOptions()
        {
            if (grid == null) return;
            grid.RowHeadersVisible = OptionsView.ShowIndicator;
            grid.ColumnHeadersVisible = OptionsView.ShowColumnHeaders;
            grid.MultiSelect = OptionsSelection.MultiSelect;
            FitColumns();
            grid.ReadOnly = !OptionsBehavior.Editable || OptionsBehavior.ReadOnly;
            var h = OptionsView.ShowHorizontalLines != DefaultBoolean.False; var v = OptionsView.ShowVerticalLines != DefaultBoolean.False;
            grid.CellBorderStyle = h && v ? DataGridViewCellBorderStyle.Single : h ? DataGridViewCellBorderStyle.SingleHorizontal : v ? DataGridViewCellBorderStyle.SingleVertical : DataGridViewCellBorderStyle.None;
            // Either EnableAppearanceEvenRow or EnableAppearanceOddRow turns on one fixed
            // alternating back colour in this stub, where DevExpress paints even and odd rows with
            // the view's own EvenRow and OddRow appearances.
            grid.AlternatingRowsDefaultCellStyle.BackColor = OptionsView.EnableAppearanceEvenRow || OptionsView.EnableAppearanceOddRow ? Color.FromArgb(245, 245, 250) : Color.Empty;
            findPanel.Visible = OptionsFind.AlwaysVisible || !string.IsNullOrEmpty(FindFilterText);
            caption.Visible = OptionsView.ShowViewCaption && !string.IsNullOrEmpty(ViewCaption);
            caption.Text = ViewCaption;
            OnColumnEditRightsChanged();
            if (OptionsView.ShowAutoFilterRow != filterRowShown) ShowFilterRow();
            UpdateFooter();
        }
        internal override void OnColumnEditRightsChanged() { if (grid != null) foreach (DataGridViewColumn c in grid.Columns) if (c.Tag is GridColumn gc) c.ReadOnly = !CanEdit(gc); }
        // The columns fill the grid's width when their minimum widths (a fixed or sized column's own width) fit; else they keep
        // those and the grid scrolls. Mono's grid scrolls by whole columns, no further than the overflow: the last column takes up
        // what ends the overflow at a column's edge, so the grid scrolled to its end shows the last column whole.
        void FitColumns()
        {
            var columns = grid.Columns.Cast<DataGridViewColumn>().ToList();
            bool fixedWidth(DataGridViewColumn c) => c.AutoSizeMode == DataGridViewAutoSizeColumnMode.None;
            int over = columns.Sum(c => fixedWidth(c) ? c.Width : c.MinimumWidth) + (grid.RowHeadersVisible ? grid.RowHeadersWidth : 0) + SystemInformation.VerticalScrollBarWidth - grid.ClientSize.Width;
            var wasSyncing = syncing; syncing = true;
            try
            {
                var mode = OptionsView.ColumnAutoWidth && over <= 0 ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
                if (grid.AutoSizeColumnsMode != mode) grid.AutoSizeColumnsMode = mode;
                if (mode == DataGridViewAutoSizeColumnsMode.Fill || !OptionsView.ColumnAutoWidth || columns.Count == 0) return;
                foreach (var c in columns.Where(c => !fixedWidth(c))) c.Width = c.MinimumWidth;
                int hidden = 0;
                foreach (var c in columns.Take(columns.Count - 1)) if (hidden < over) hidden += c.Width;
                if (hidden >= over) columns[columns.Count - 1].Width += hidden - over;
            }
            finally { syncing = wasSyncing; }
        }

        static bool IsCheck(RepositoryItem item) => item != null && item.GetType().Name.Contains("CheckEdit");
        Type FieldType(GridColumn column)
        {
            if (column.IsUnbound) return column.UnboundDataType ?? (column.UnboundType == UnboundColumnType.Boolean ? typeof(bool) : typeof(object));
            var pd = GetItemProperties().Find(column.FieldName, false);
            return pd == null ? null : Nullable.GetUnderlyingType(pd.PropertyType) ?? pd.PropertyType;
        }
        protected override void OnColumnsLayoutChanged()
        {
            if (grid == null) return;
            syncing = true;
            try
            {
                CloseEditor();
                grid.Columns.Clear();
                foreach (var column in VisibleColumns.Where(c => c.GroupIndex < 0 || OptionsView.ShowGroupedColumns))
                {
                    var type = FieldType(column);
                    column.ColumnType = type;
                    DataGridViewColumn c = (IsCheck(column.ColumnEdit) || (column.ColumnEdit == null && type == typeof(bool)))
                        ? new DataGridViewCheckBoxColumn { ThreeState = false }
                        : typeof(Image).IsAssignableFrom(type ?? typeof(object)) ? new DataGridViewImageColumn { ImageLayout = DataGridViewImageCellLayout.Zoom }
                        : new DataGridViewTextBoxColumn();
                    c.Tag = column;
                    c.Name = column.Name;
                    c.HeaderText = column.OptionsColumn.ShowCaption ? column.GetCaption() : "";
                    c.ToolTipText = column.ToolTip;
                    c.Width = Math.Max(column.Width, 20);
                    // The column keeps the width its caption needs (text, sort glyph), when filled or best-fitted as well.
                    c.MinimumWidth = Math.Max(Math.Max(column.MinWidth, 20), TextRenderer.MeasureText(c.HeaderText, grid.ColumnHeadersDefaultCellStyle.Font ?? grid.Font).Width + 24);
                    c.SortMode = DataGridViewColumnSortMode.Programmatic;
                    c.ReadOnly = !CanEdit(column);
                    if (column.OptionsColumn.FixedWidth || sized.Contains(column)) c.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                    c.HeaderCell.SortGlyphDirection = column.SortOrder == ColumnSortOrder.Ascending ? SortOrder.Ascending : column.SortOrder == ColumnSortOrder.Descending ? SortOrder.Descending : SortOrder.None;
                    grid.Columns.Add(c);
                }
            }
            finally { syncing = false; }
            FitColumns();
            ShowFilterRow();
            OnRowsChanged();
        }

        // Auto-filter row: under the column headers, a cell for each column (the column's editor where it picks a value, a
        // check box for a check column, a text box otherwise) whose value filters the view (SetAutoFilterValue).
        readonly Dictionary<GridColumn, Control> filterCells = new Dictionary<GridColumn, Control>();
        bool filterRowShown, typingFilter;
        int filterRowHeight, headerHeight;
        void ShowFilterRow()
        {
            if (grid == null) return;
            foreach (var cell in filterCells.Values) { grid.Controls.Remove(cell); cell.Dispose(); }
            filterCells.Clear();
            filterRowShown = OptionsView.ShowAutoFilterRow;
            var font = grid.ColumnHeadersDefaultCellStyle.Font ?? grid.Font;
            filterRowHeight = grid.Font.Height + 10;
            if (headerHeight == 0) headerHeight = grid.ColumnHeadersHeight;
            if (!filterRowShown) { grid.ColumnHeadersHeight = headerHeight; grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize; return; }
            grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            grid.ColumnHeadersHeight = TextRenderer.MeasureText("Ag", font).Height + 8 + filterRowHeight;
            foreach (DataGridViewColumn c in grid.Columns)
                if (c.Tag is GridColumn gc) { var cell = CreateFilterCell(gc); filterCells[gc] = cell; grid.Controls.Add(cell); }
            PlaceFilterCells();
        }
        Control CreateFilterCell(GridColumn column)
        {
            var value = GetAutoFilterValue(column);
            var type = column.ColumnType;
            Control cell;
            if (IsCheck(column.ColumnEdit) || (column.ColumnEdit == null && type == typeof(bool)))
            {
                var check = new CheckEdit();
                check.Properties.AllowGrayed = true;
                check.EditValue = value;
                check.EditValueChanged += (s, e) => SetFilterFromCell(column, check.EditValue, false);
                cell = check;
            }
            else if (column.ColumnEdit is RepositoryItemLookUpEditBase || column.ColumnEdit is RepositoryItemComboBox || column.ColumnEdit is RepositoryItemDateEdit)
            {
                var editor = column.ColumnEdit.CreateEditor();
                editor.Properties.ReadOnly = false;
                editor.EditValue = value;
                editor.EditValueChanged += (s, e) => SetFilterFromCell(column, editor.EditValue, false);
                TakeReturn(editor); // the editor takes its text, and so applies the filter
                cell = editor;
            }
            else
            {
                var box = new TextBox { Text = value is string text ? text : column.DisplayFormat.GetDisplayText(value), BorderStyle = BorderStyle.FixedSingle };
                box.TextChanged += (s, e) =>
                {
                    if (type == null || type == typeof(string) || type == typeof(object)) { SetFilterFromCell(column, box.Text, true); return; }
                    object typed;
                    try { typed = ConvertTo(box.Text, type); } catch { typed = null; }
                    SetFilterFromCell(column, typed, false);
                };
                cell = box;
            }
            cell.Enabled = column.OptionsFilter.AllowFilter && column.OptionsFilter.AllowAutoFilter && column.OptionsColumn.AllowFilter != DefaultBoolean.False;
            return cell;
        }
        void SetFilterFromCell(GridColumn column, object value, bool contains)
        {
            typingFilter = true;
            try { SetAutoFilterValue(column, value, contains); }
            finally { typingFilter = false; }
            // The rows shown anew scroll the grid back to its first column; the column being filtered is brought back in sight.
            var shownColumn = grid.Columns.Cast<DataGridViewColumn>().FirstOrDefault(c => c.Tag == column);
            if (shownColumn == null || grid.RowCount == 0 || grid.ClientRectangle.Contains(grid.GetCellDisplayRectangle(shownColumn.Index, -1, false))) return;
            syncing = true;
            try { grid.CurrentCell = grid[shownColumn.Index, grid.CurrentCell?.RowIndex ?? 0]; }
            catch (InvalidOperationException) { }
            finally { syncing = false; }
        }
        // The cells show the conditions of ActiveFilterCriteria when it is set otherwise (a saved filter or layout applied).
        void ShowFilterValues()
        {
            if (typingFilter || filterCells.Count == 0) return;
            foreach (var pair in filterCells)
            {
                var value = GetAutoFilterValue(pair.Key);
                if (pair.Value is BaseEdit edit) { if (!Equals(edit.EditValue, value)) edit.EditValue = value; }
                else { var text = value is string s ? s : pair.Key.DisplayFormat.GetDisplayText(value); if (pair.Value.Text != text) pair.Value.Text = text; }
            }
        }
        // With the row shown, a header draws its caption (and sort arrow) above the row's cell.
        void PaintHeader(DataGridViewCellPaintingEventArgs e)
        {
            if (!filterRowShown || e.RowIndex != -1 || !(ColumnAt(e.ColumnIndex) is GridColumn column)) return;
            e.PaintBackground(e.ClipBounds, false);
            var text = Convert.ToString(e.Value) + (column.SortOrder == ColumnSortOrder.Ascending ? " \u25B2" : column.SortOrder == ColumnSortOrder.Descending ? " \u25BC" : "");
            var r = new Rectangle(e.CellBounds.X + 2, e.CellBounds.Y, e.CellBounds.Width - 4, e.CellBounds.Height - filterRowHeight);
            TextRenderer.DrawText(e.Graphics, text, e.CellStyle.Font ?? grid.Font, r, e.CellStyle.ForeColor.IsEmpty ? SystemColors.ControlText : e.CellStyle.ForeColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            e.Handled = true;
        }
        void PlaceFilterCells()
        {
            if (grid == null || filterCells.Count == 0) return;
            foreach (DataGridViewColumn c in grid.Columns)
            {
                if (!(c.Tag is GridColumn gc) || !filterCells.TryGetValue(gc, out var cell)) continue;
                var r = grid.GetCellDisplayRectangle(c.Index, -1, false);
                cell.Visible = r.Width > 0;
                if (r.Width > 0) cell.Bounds = new Rectangle(r.X, r.Bottom - filterRowHeight, r.Width - 1, filterRowHeight - 1);
            }
        }

        protected override void OnRowsChanged()
        {
            BuildGroups();
            if (grid == null) return;
            syncing = true;
            try
            {
                CloseEditor();
                if (grid.ColumnCount > 0 && grid.RowCount != shown.Count) { grid.RowCount = 0; grid.RowCount = shown.Count; }
                foreach (DataGridViewColumn c in grid.Columns)
                    if (c.Tag is GridColumn gc) c.HeaderCell.SortGlyphDirection = gc.SortOrder == ColumnSortOrder.Ascending ? SortOrder.Ascending : gc.SortOrder == ColumnSortOrder.Descending ? SortOrder.Descending : SortOrder.None;
                ShowFocus();
                ShowSelection();
                grid.Invalidate();
            }
            finally { syncing = false; }
            UpdateFooter();
            if (findBox != null && findBox.Text != FindFilterText && !findBox.Focused) findBox.Text = FindFilterText;
        }
        void ShowFocus()
        {
            if (grid == null || grid.ColumnCount == 0) return;
            var h = FocusedRowHandle;
            var wasSyncing = syncing; syncing = true;
            try
            {
                var index = IndexOfHandle(h);
                if (index >= 0 && index < grid.RowCount)
                {
                    var colIndex = grid.CurrentCell?.ColumnIndex ?? FirstVisibleColumnIndex();
                    if (colIndex < 0) colIndex = FirstVisibleColumnIndex();
                    if (colIndex >= 0 && (grid.CurrentCell == null || grid.CurrentCell.RowIndex != index)) grid.CurrentCell = grid[colIndex, index];
                }
                else if (grid.RowCount == 0) grid.CurrentCell = null;
            }
            catch (InvalidOperationException) { }
            finally { syncing = wasSyncing; }
        }
        // Mono's control rebinds when its binding context changes (it is moved, as when the popup that shows it closes), going to
        // its first row and selecting only that: the view keeps its focused row and selection.
        void Rebind(Action rebind)
        {
            var wasSyncing = syncing; syncing = true;
            try { rebind(); } finally { syncing = wasSyncing; }
            ShowFocus(); ShowSelection();
        }
        int FirstVisibleColumnIndex() { foreach (DataGridViewColumn c in grid.Columns) if (c.Visible) return c.Index; return -1; }
        void ShowSelection()
        {
            if (grid == null) return;
            var wasSyncing = syncing; syncing = true;
            try
            {
                if (!OptionsSelection.MultiSelect) return;
                for (int i = 0; i < grid.RowCount; i++) { var sel = !FooterAt(i) && IsRowSelected(HandleAt(i)); if (grid.Rows[i].Selected != sel) grid.Rows[i].Selected = sel; }
            }
            finally { syncing = wasSyncing; }
        }
        protected override void OnFocusedRowMoved() => ShowFocus();
        protected override void OnSelectionShown() => ShowSelection();
        protected override void OnFindTextApplied() { if (findPanel != null) findPanel.Visible = OptionsFind.AlwaysVisible || !string.IsNullOrEmpty(FindFilterText); }
        protected override CriteriaOperator ParseFindText(string text)
        {
            if (ParseFindPanelText == null) return null;
            var e = new ParseFindPanelTextEventArgs(text);
            ParseFindPanelText(this, e);
            return e.Handled ? e.Criteria : null;
        }
        public void ShowFindPanel() { if (findPanel != null) { findPanel.Visible = true; findBox.Focus(); } }
        public void HideFindPanel() { if (findPanel != null && !OptionsFind.AlwaysVisible) findPanel.Visible = false; }
        public bool IsFindPanelVisible => findPanel?.Visible == true;

        GridColumn ColumnAt(int index) => index >= 0 && index < grid.ColumnCount ? grid.Columns[index].Tag as GridColumn : null;
        Point ToControl(Point gridPoint) => GridControl == null ? gridPoint : GridControl.PointToClient(grid.PointToScreen(gridPoint));
        MouseEventArgs ToControl(MouseEventArgs e) { var p = ToControl(e.Location); return new DXMouseEventArgs(e.Button, e.Clicks, p.X, p.Y, e.Delta); }

        void HookGrid()
        {
            // Mono's grid keeps its first shown column when it grows, with blank room after the last one: a new size starts at the first column.
            var hScroll = grid.Controls.OfType<HScrollBar>().First();
            grid.Resize += (s, e) => { hScroll.Value = 0; FitColumns(); };
            // Mono's grid places its scroll bars on layout only while they show, so a grid resized in a hidden tab lays them out when shown.
            grid.VisibleChanged += (s, e) => { if (grid.Visible) grid.PerformLayout(); };
            grid.CellValueNeeded += (s, e) =>
            {
                var column = ColumnAt(e.ColumnIndex);
                var handle = HandleAt(e.RowIndex);
                if (column != null && IsGroupRow(handle) && grid.Columns[e.ColumnIndex] is DataGridViewTextBoxColumn) e.Value = FooterAt(e.RowIndex) ? FooterText(handle, column) : null;
                if (column == null || !IsValidRowHandle(handle)) return;
                var value = GetRowCellValue(handle, column);
                var dgc = grid.Columns[e.ColumnIndex];
                if (dgc is DataGridViewCheckBoxColumn) e.Value = value is bool b ? b : value != null && !(value is DBNull) && Convert.ToBoolean(value);
                else if (dgc is DataGridViewImageColumn) e.Value = value as Image;
                else e.Value = GetDisplayText(column, GetDataSourceRowIndex(handle), value);
            };
            grid.CellValuePushed += (s, e) =>
            {
                var column = ColumnAt(e.ColumnIndex);
                var handle = HandleAt(e.RowIndex);
                if (column == null || !IsValidRowHandle(handle)) return;
                object value = e.Value;
                var type = column.ColumnType;
                if (type != null && type != typeof(object)) try { value = ConvertTo(value, type); } catch { return; }
                // The control commits its cell again when it is left: the row is written once per change.
                if (Equals(GetRowCellValue(handle, column), value)) return;
                SetRowCellValue(handle, column, value);
                RaiseRowUpdated(handle);
            };
            // A click ticks the check cell's editor: CellValueChanging tells the new value, written when the editor posts (or the cell is left).
            grid.CellContentClick += (s, e) => { if (e.RowIndex >= 0 && grid[e.ColumnIndex, e.RowIndex] is DataGridViewCheckBoxCell cell && cell.IsInEditMode) RaiseCellValueChanging(HandleAt(e.RowIndex), ColumnAt(e.ColumnIndex), cell.EditedFormattedValue); };
            grid.DataError += (s, e) => e.ThrowException = false;
            grid.CellFormatting += (s, e) =>
            {
                var handle = HandleAt(e.RowIndex);
                if (IsGroupRow(handle)) { FormatGroupCell(e.CellStyle); return; }
                if (!IsValidRowHandle(handle)) return;
                var column = ColumnAt(e.ColumnIndex);
                var appearance = new AppearanceObject();
                if (column != null) appearance.Assign(column.AppearanceCell);
                RowStyle?.Invoke(this, new RowStyleEventArgs(handle, appearance));
                if (column != null) RowCellStyle?.Invoke(this, new RowCellStyleEventArgs(handle, column, GetRowCellValue(handle, column), appearance));
                if (!appearance.ForeColor.IsEmpty) e.CellStyle.ForeColor = appearance.ForeColor;
                if (!appearance.BackColor.IsEmpty) e.CellStyle.BackColor = appearance.BackColor;
                if (appearance.Options.UseFont || appearance.FontStyleDelta != FontStyle.Regular) e.CellStyle.Font = appearance.GetFont();
                if (column?.AppearanceCell.TextOptions.WordWrap == WordWrap.Wrap) e.CellStyle.WrapMode = DataGridViewTriState.True;
            };
            grid.CellToolTipTextNeeded += (s, e) =>
            {
                if (!OptionsView.ShowPreview || string.IsNullOrEmpty(PreviewFieldName) || !IsValidRowHandle(HandleAt(e.RowIndex))) return;
                e.ToolTipText = Convert.ToString(GetRowCellValue(HandleAt(e.RowIndex), PreviewFieldName));
            };
            grid.CurrentCellChanged += (s, e) =>
            {
                if (syncing || grid.CurrentCell == null || FooterAt(grid.CurrentCell.RowIndex)) return;
                FocusedColumn = ColumnAt(grid.CurrentCell.ColumnIndex);
                SetFocusedRowFromControl(HandleAt(grid.CurrentCell.RowIndex));
            };
            grid.SelectionChanged += (s, e) =>
            {
                if (syncing) return;
                // Without multi-select only the focused row is selected (the control under Mono adds rows on Ctrl+click).
                if (!OptionsSelection.MultiSelect)
                {
                    if (grid.SelectedRows.Count > 1) foreach (DataGridViewRow r in grid.SelectedRows.Cast<DataGridViewRow>().Where(r => r.Index != grid.CurrentCell?.RowIndex).ToList()) r.Selected = false;
                    return;
                }
                SetSelectionFromControl(grid.SelectedRows.Cast<DataGridViewRow>().Where(r => !FooterAt(r.Index)).Select(r => HandleAt(r.Index)));
            };
            grid.ColumnHeaderMouseClick += (s, e) =>
            {
                var column = ColumnAt(e.ColumnIndex);
                if (e.Button != MouseButtons.Left || column == null || column.OptionsColumn.AllowSort == DefaultBoolean.False || !OptionsCustomization.AllowSort) return;
                var order = column.SortOrder == ColumnSortOrder.Ascending ? ColumnSortOrder.Descending : ColumnSortOrder.Ascending;
                BeginSort();
                if ((Control.ModifierKeys & Keys.Control) == 0) foreach (var c in Columns.Where(c => c != column && c.GroupIndex < 0)) c.SortOrder = ColumnSortOrder.None;
                column.SortOrder = order;
                EndSort();
            };
            grid.ColumnWidthChanged += (s, e) => { if (!syncing && e.Column.Tag is GridColumn gc) { if (sizing) sized.Add(gc); sizing = false; syncing = true; try { gc.Width = e.Column.Width; } finally { syncing = false; } } };
            grid.ColumnDisplayIndexChanged += (s, e) =>
            {
                if (syncing) return;
                syncing = true;
                try { foreach (DataGridViewColumn c in grid.Columns) if (c.Tag is GridColumn gc) gc.VisibleIndex = c.DisplayIndex; }
                finally { syncing = false; }
            };
            grid.CellBeginEdit += (s, e) =>
            {
                var column = ColumnAt(e.ColumnIndex);
                // The character of the key that opened the cell's editor comes to the grid after it, and begins the edit again: the editor stays.
                if (activeEditor?.Tag is ValueTuple<int, GridColumn> open && open.Item1 == HandleAt(e.RowIndex) && open.Item2 == column) { e.Cancel = true; return; }
                if (!IsValidRowHandle(HandleAt(e.RowIndex)) || !RaiseShowingEditor()) { e.Cancel = true; return; }
                if (column?.ColumnEdit != null && !IsCheck(column.ColumnEdit)) { e.Cancel = true; ShowInplaceEditor(HandleAt(e.RowIndex), e.RowIndex, e.ColumnIndex, column); }
            };
            grid.CellEndEdit += (s, e) => RaiseHiddenEditor();
            grid.MouseDown += (s, e) =>
            {
                var hit = grid.HitTest(e.X, e.Y);
                // Mono's grid shows this cursor over a column's edge, and sizes the column when the button is let go.
                sizing = e.Button == MouseButtons.Left && grid.Cursor == Cursors.VSplit;
                if (e.Button == MouseButtons.Right && hit.RowIndex >= 0 && hit.Type == DataGridViewHitTestType.Cell && IsValidRowHandle(HandleAt(hit.RowIndex)) && !IsRowSelected(HandleAt(hit.RowIndex)))
                {
                    if (OptionsSelection.MultiSelect) ClearSelection();
                    FocusedRowHandle = HandleAt(hit.RowIndex);
                }
                RaiseMouseDown(ToControl(e));
            };
            grid.MouseUp += (s, e) =>
            {
                RaiseMouseUp(ToControl(e));
                if (e.Button == MouseButtons.Right) ShowMenu(e.Location);
            };
            grid.MouseMove += (s, e) => RaiseMouseMove(ToControl(e));
            grid.CellMouseClick += (s, e) =>
            {
                if (e.RowIndex < 0 || FooterAt(e.RowIndex)) return;
                var p = grid.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false).Location;
                RowClick?.Invoke(this, new RowClickEventArgs(ToControl(new MouseEventArgs(e.Button, e.Clicks, p.X + e.X, p.Y + e.Y, e.Delta)), HandleAt(e.RowIndex)));
                if (e.Button == MouseButtons.Left && IsGroupRow(HandleAt(e.RowIndex))) SetGroupExpanded(HandleAt(e.RowIndex), !GetRowExpanded(HandleAt(e.RowIndex)));
                // The first click on a cell opens its editor, where the control opens it on a second click only, and reaches the editor's part under
                // the mouse (a look-up's text opens its popup, where the typed text searches).
                else if (e.Button == MouseButtons.Left && grid.CurrentCell?.RowIndex == e.RowIndex && grid.CurrentCell.ColumnIndex == e.ColumnIndex)
                {
                    ShowEditor();
                    if (!(activeEditor?.Tag is ValueTuple<int, GridColumn> open) || open.Item1 != HandleAt(e.RowIndex) || open.Item2 != ColumnAt(e.ColumnIndex)) return;
                    Control part = activeEditor; var at = e.Location;
                    for (Control inner; (inner = part.GetChildAtPoint(at)) != null; part = inner) at.Offset(-inner.Left, -inner.Top);
                    if (part != activeEditor) ((ViewGrid)grid).ClickOn(part);
                }
            };
            grid.Click += (s, e) => RaiseClick(ToControl(new MouseEventArgs(Control.MouseButtons, 1, grid.PointToClient(Control.MousePosition).X, grid.PointToClient(Control.MousePosition).Y, 0)));
            grid.DoubleClick += (s, e) =>
            {
                var p = grid.PointToClient(Control.MousePosition);
                var args = ToControl(new MouseEventArgs(MouseButtons.Left, 2, p.X, p.Y, 0));
                RaiseDoubleClick(args);
                var hit = grid.HitTest(p.X, p.Y);
                if (hit.RowIndex >= 0 && IsValidRowHandle(HandleAt(hit.RowIndex)) && OptionsEditForm.ShowOnDoubleClick == DefaultBoolean.True) ShowEditForm();
            };
            grid.RowPostPaint += (s, e) => PaintGroupRow(e);
            grid.CellPainting += (s, e) => PaintHeader(e);
            grid.Scroll += (s, e) => PlaceFilterCells();
            grid.ColumnWidthChanged += (s, e) => PlaceFilterCells();
            grid.ColumnDisplayIndexChanged += (s, e) => PlaceFilterCells();
            grid.SizeChanged += (s, e) => PlaceFilterCells();
            ColumnFilterChanged += (s, e) => ShowFilterValues();
            grid.KeyDown += (s, e) => RaiseKeyDown(e);
            grid.KeyUp += (s, e) => RaiseKeyUp(e);
            grid.KeyPress += (s, e) =>
            {
                RaiseKeyPress(e);
                // That character is typed into the editor, in place of the text it selected.
                if (!e.Handled && activeEditor is TextEdit te && !te.MaskBox.ReadOnly && !char.IsControl(e.KeyChar)) { te.SelectedText = e.KeyChar.ToString(); e.Handled = true; }
            };
            grid.GotFocus += (s, e) => RaiseGotFocus();
            grid.LostFocus += (s, e) => RaiseLostFocus();
            // The grid posts its open cell (a check cell's tick as well) when it is validated: as its form closes, or the focus leaves it.
            grid.Validating += (s, e) => PostEditor();
        }

        // Editing with the column's repository item editor, placed over the cell.
        void ShowInplaceEditor(int row, int rowIndex, int colIndex, GridColumn column)
        {
            CloseEditor();
            BaseEdit editor;
            try { editor = column.ColumnEdit.CreateEditor(); } catch { return; }
            editor.EditValue = GetRowCellValue(row, column);
            editor.Bounds = grid.GetCellDisplayRectangle(colIndex, rowIndex, false);
            grid.Controls.Add(editor);
            activeEditor = editor;
            editor.Tag = (row, column);
            // While it is changed the editor holds the value; the row is written when the editor posts.
            editor.EditValueChanged += (s, e) => { if (activeEditor == editor) { editorChanged = true; RaiseCellValueChanging(row, column, editor.EditValue); } };
            TakeReturn(editor, true); // the editor closes, where the grid would move to the next row; Tab moves on to the next cell, where the form would move to its next control
            editor.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Enter) { CloseEditor(); grid.Focus(); e.Handled = true; }
                else if (e.KeyCode == Keys.Tab) { CloseEditor(); grid.Focus(); MoveByTab(e.Shift); e.Handled = true; }
                else if (e.KeyCode == Keys.Escape) { HideEditor(); grid.Focus(); e.Handled = true; }
            };
            // Closed once the focus has moved on: a focused editor disposed while it leaves takes the focus with it.
            editor.Leave += (s, e) => grid.BeginInvoke((Action)(() => { if (activeEditor == editor) CloseEditor(); }));
            editor.Focus();
        }
        public override bool IsEditing => activeEditor != null || (grid?.IsCurrentCellInEditMode ?? false);
        public override bool PostEditor()
        {
            if (activeEditor is BaseEdit be && be.Tag is ValueTuple<int, GridColumn> t) { if (editorChanged) { editorChanged = false; SetRowCellValue(t.Item1, t.Item2, be.EditValue); } return true; }
            if (grid?.IsCurrentCellInEditMode == true) return grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
            return true;
        }
        public override void CloseEditor()
        {
            if (activeEditor != null) { PostEditor(); RemoveEditor(); }
            else if (grid?.IsCurrentCellInEditMode == true) grid.EndEdit();
        }
        public override void HideEditor()
        {
            if (activeEditor != null) RemoveEditor();
            else if (grid?.IsCurrentCellInEditMode == true) grid.CancelEdit();
        }
        // Return (and Tab, in a cell's editor) reaches the editor rather than the grid or form around it.
        static void TakeReturn(Control editor, bool tab = false) { foreach (Control inner in editor.Controls) inner.PreviewKeyDown += (s, e) => { if (e.KeyCode == Keys.Enter || tab && e.KeyCode == Keys.Tab) e.IsInputKey = true; }; }
        // Tab moves to the next cell (Shift+Tab to the previous one), over a row's end to the next row; past the last (first) cell it does not move.
        bool MoveByTab(bool back)
        {
            var columns = grid.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).ToList();
            if (grid.CurrentCell == null || columns.Count == 0) return false;
            var next = grid.CurrentCell.RowIndex * columns.Count + columns.IndexOf(grid.Columns[grid.CurrentCell.ColumnIndex]) + (back ? -1 : 1);
            if (next < 0 || next >= grid.RowCount * columns.Count) return false;
            grid.CurrentCell = grid[columns[next % columns.Count].Index, next / columns.Count];
            return true;
        }
        public override void ShowEditor() { if (grid?.CurrentCell != null) grid.BeginEdit(true); }
        // Alt+Down or F4 on a cell with a drop-down editor opens that editor with its drop-down, where the control would move down a row.
        bool ShowDropDown()
        {
            if (!(ColumnAt(grid.CurrentCell?.ColumnIndex ?? -1)?.ColumnEdit is RepositoryItemPopupBase)) return false;
            ShowEditor();
            (activeEditor as PopupBaseEdit)?.ShowPopup();
            return true;
        }
        sealed class ViewGrid : DataGridView
        {
            internal Func<bool> ShowDropDown;
            internal Func<bool, bool> Tab;
            internal Action<Action> Rebind;
            protected override void OnBindingContextChanged(EventArgs e) => Rebind(() => base.OnBindingContextChanged(e));
            internal void ClickOn(Control part) => InvokeOnClick(part, EventArgs.Empty);
            protected override bool ProcessDataGridViewKey(KeyEventArgs e) => ((e.KeyData == (Keys.Alt | Keys.Down) || e.KeyCode == Keys.F4) && ShowDropDown()) || base.ProcessDataGridViewKey(e);
            // Tab moves from cell to cell, in the control's own cell editor as well, and leaves the grid for the form's next control only past its last cell.
            protected override bool ProcessDialogKey(Keys keyData)
            {
                if ((keyData & ~Keys.Shift) != Keys.Tab || IsCurrentCellInEditMode && !EndEdit() || !Tab((keyData & Keys.Shift) != 0)) return base.ProcessDialogKey(keyData);
                return true;
            }
        }
        void RemoveEditor()
        {
            var e = activeEditor; activeEditor = null; editorChanged = false;
            if (e == null) return;
            grid.Controls.Remove(e);
            e.Dispose();
            RaiseHiddenEditor();
            grid.Invalidate();
        }

        // Hit test (points in grid control coordinates).
        public GridHitInfo CalcHitInfo(int x, int y) => CalcHitInfo(new Point(x, y));
        /// <summary>
        /// This hit test only yields a row cell, footer, row indicator, column header, column
        /// panel, empty row or none. DevExpress also reports column edges, filter buttons, row
        /// previews, details, the group panel and the filter panel.
        /// </summary>
        public GridHitInfo CalcHitInfo(Point pt)
        {
            var info = new GridHitInfo { HitPoint = pt, View = this };
            if (grid == null || GridControl == null) return info;
            var p = grid.PointToClient(GridControl.PointToScreen(pt));
            var hit = grid.HitTest(p.X, p.Y);
            info.Column = ColumnAt(hit.ColumnIndex);
            switch (hit.Type)
            {
                case DataGridViewHitTestType.Cell: info.HitTest = FooterAt(hit.RowIndex) ? GridHitTest.Footer : GridHitTest.RowCell; info.RowHandle = HandleAt(hit.RowIndex); break;
                case DataGridViewHitTestType.RowHeader: info.HitTest = GridHitTest.RowIndicator; info.RowHandle = HandleAt(hit.RowIndex); break;
                case DataGridViewHitTestType.ColumnHeader: info.HitTest = GridHitTest.Column; break;
                case DataGridViewHitTestType.TopLeftHeader: info.HitTest = GridHitTest.ColumnPanel; break;
                default: info.HitTest = grid.ClientRectangle.Contains(p) ? GridHitTest.EmptyRow : GridHitTest.None; break;
            }
            return info;
        }

        void ShowMenu(Point gridPoint)
        {
            var hit = CalcHitInfo(ToControl(gridPoint));
            var type = hit.InRow ? GridMenuType.Row : hit.InColumn ? GridMenuType.Column : GridMenuType.User;
            var menu = new GridViewMenu(this);
            // A group row stands for its column in the group panel: its menu is that column's, so a grouped column, no
            // longer among the row columns, can be ungrouped.
            var column = hit.InGroupRow ? GroupOf(hit.RowHandle).Column : type == GridMenuType.Column ? hit.Column : null;
            if (OptionsMenu.EnableColumnMenu && column != null) FillColumnMenu(menu, column);
            var e = new PopupMenuShowingEventArgs(type, menu, hit, ToControl(gridPoint));
            PopupMenuShowing?.Invoke(this, e);
            if (!e.Allow || e.Menu == null || e.Menu.Items.Count(i => i.Visible) == 0) return;
            e.Menu.ShowPopup(grid, gridPoint);
        }
        void FillColumnMenu(GridViewMenu menu, GridColumn column)
        {
            void Add(string caption, GridStringId id, Action action, bool beginGroup = false)
            {
                var item = new DXMenuItem(caption, (s, e) => action()) { Tag = id, BeginGroup = beginGroup };
                menu.Items.Add(item);
            }
            if (column.OptionsColumn.AllowSort != DefaultBoolean.False)
            {
                Add(GridLocalizer.GetString(GridStringId.MenuColumnSortAscending), GridStringId.MenuColumnSortAscending, () => { ClearSortingExceptGroups(); column.SortOrder = ColumnSortOrder.Ascending; });
                Add(GridLocalizer.GetString(GridStringId.MenuColumnSortDescending), GridStringId.MenuColumnSortDescending, () => { ClearSortingExceptGroups(); column.SortOrder = ColumnSortOrder.Descending; });
                Add(GridLocalizer.GetString(GridStringId.MenuColumnClearSorting), GridStringId.MenuColumnClearSorting, () => column.SortOrder = ColumnSortOrder.None);
            }
            if (OptionsCustomization.AllowGroup && column.OptionsColumn.AllowGroup)
            {
                if (column.GroupIndex < 0) Add(GridLocalizer.GetString(GridStringId.MenuColumnGroup), GridStringId.MenuColumnGroup, column.Group, true);
                else Add(GridLocalizer.GetString(GridStringId.MenuColumnUnGroup), GridStringId.MenuColumnUnGroup, column.UnGroup, true);
            }
            if (OptionsCustomization.AllowQuickHideColumns) Add(GridLocalizer.GetString(GridStringId.MenuColumnRemoveColumn), GridStringId.MenuColumnRemoveColumn, () => column.Visible = false, true);
            Add(GridLocalizer.GetString(GridStringId.MenuColumnColumnCustomization), GridStringId.MenuColumnColumnCustomization, ShowCustomization);
            Add(GridLocalizer.GetString(GridStringId.MenuColumnBestFit), GridStringId.MenuColumnBestFit, column.BestFit);
        }
        void ClearSortingExceptGroups() { BeginSort(); foreach (var c in Columns.Where(c => c.GroupIndex < 0)) c.SortOrder = ColumnSortOrder.None; EndSort(); }

        // Footer with the total summaries.
        protected override void UpdateFooter()
        {
            var parts = new List<string>();
            foreach (var column in Columns)
                foreach (var item in column.Summary)
                {
                    if (item.SummaryType == SummaryItemType.None) continue;
                    item.SummaryValue = Calculate(item);
                    var text = item.GetDisplayText(item.SummaryValue);
                    if (!string.IsNullOrEmpty(text)) parts.Add((column.Visible ? column.GetCaption() + ": " : "") + text);
                }
            if (footer == null) return;
            // The total summaries are joined into one line of text in a label under the grid here,
            // where DevExpress shows each summary in the footer cell under its own column.
            footer.Visible = OptionsView.ShowFooter;
            footer.Text = string.Join("    ", parts);
        }
        public void UpdateTotalSummary() => UpdateFooter();
        public void UpdateSummary() => UpdateFooter();
        object Calculate(GridSummaryItem item) => Calculate(item, 0, RowCount - 1);
        object Calculate(GridSummaryItem item, int first, int last)
        {
            if (item.SummaryType == SummaryItemType.Custom)
            {
                var e = new CustomSummaryEventArgs { Item = item, SummaryProcess = CustomSummaryProcess.Start };
                CustomSummaryCalculate?.Invoke(this, e);
                e.SummaryProcess = CustomSummaryProcess.Calculate;
                for (int i = first; i <= last && !e.TotalValueReady; i++)
                {
                    e.RowHandle = i; e.Row = GetRow(i); e.FieldValue = GetRowCellValue(i, item.FieldName);
                    CustomSummaryCalculate?.Invoke(this, e);
                }
                e.SummaryProcess = CustomSummaryProcess.Finalize;
                CustomSummaryCalculate?.Invoke(this, e);
                return e.TotalValue;
            }
            var values = Enumerable.Range(first, last - first + 1).Select(i => GetRowCellValue(i, item.FieldName)).Where(v => v != null && !(v is DBNull)).ToList();
            if (item.SummaryType == SummaryItemType.Count) return OptionsBehavior.SummariesIgnoreNullValues ? values.Count : last - first + 1;
            var numbers = values.Select(v => { try { return (decimal?)Convert.ToDecimal(v); } catch { return null; } }).Where(d => d.HasValue).Select(d => d.Value).ToList();
            switch (item.SummaryType)
            {
                case SummaryItemType.Sum: return numbers.Sum();
                case SummaryItemType.Average: return numbers.Count == 0 ? (object)null : numbers.Average();
                case SummaryItemType.Min: return values.Count == 0 ? null : values.OrderBy(v => v, Comparer<object>.Create(CompareValues)).First();
                case SummaryItemType.Max: return values.Count == 0 ? null : values.OrderBy(v => v, Comparer<object>.Create(CompareValues)).Last();
            }
            return null;
        }

        /// <summary>
        /// These master-detail calls do nothing in this stub, and GetMasterRowExpanded always gives
        /// false, unlike DevExpress, which opens and closes a master row's detail views and reports
        /// whether they are shown.
        /// </summary>
        public void ExpandMasterRow(int rowHandle) { }
        public void CollapseMasterRow(int rowHandle) { }
        public bool GetMasterRowExpanded(int rowHandle) => false;
        public void SetMasterRowExpanded(int rowHandle, bool expand) { }

        public void BestFitColumns()
        {
            if (grid == null || OptionsView.ColumnAutoWidth) return;
            grid.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.DisplayedCells);
            // A column's new width rebuilds the grid's columns, so the widths are read first and set in one update.
            var widths = grid.Columns.Cast<DataGridViewColumn>().Where(c => c.Tag is GridColumn).Select(c => ((GridColumn)c.Tag, c.Width)).ToList();
            BeginUpdate();
            try { foreach (var (column, width) in widths) column.Width = width; }
            finally { EndUpdate(); }
        }
        /// <summary>
        /// The fast argument is ignored, so both overloads fit the same way, where DevExpress lets
        /// it choose a quicker best fit.
        /// </summary>
        public void BestFitColumns(bool fast) => BestFitColumns();
        internal void BestFit(GridColumn column)
        {
            var shown = grid?.Columns.Cast<DataGridViewColumn>().FirstOrDefault(c => c.Tag == column);
            if (shown == null) return;
            sized.Add(column);
            syncing = true;
            try { shown.AutoSizeMode = DataGridViewAutoSizeColumnMode.None; grid.AutoResizeColumn(shown.Index, DataGridViewAutoSizeColumnMode.AllCells); }
            finally { syncing = false; }
            column.Width = shown.Width;
        }

        // Column chooser: the columns that may be shown, with a check for the visible ones.
        Form customization;
        public void ShowCustomization()
        {
            if (customization != null && !customization.IsDisposed) { customization.Activate(); return; }
            var form = new Form { Text = GridLocalizer.GetString(GridStringId.CustomizationCaption), FormBorderStyle = FormBorderStyle.SizableToolWindow, StartPosition = FormStartPosition.CenterParent, Size = new Size(240, 360), ShowInTaskbar = false };
            var list = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true, IntegralHeight = false };
            foreach (var c in Columns.Where(c => c.OptionsColumn.ShowInCustomizationForm || c.Visible)) list.Items.Add(c, c.Visible);
            list.ItemCheck += (s, e) => ((GridColumn)list.Items[e.Index]).Visible = e.NewValue == CheckState.Checked;
            form.Controls.Add(list);
            form.FormClosed += (s, e) => CustomizationFormHidden?.Invoke(this, EventArgs.Empty);
            customization = form;
            form.Show(GridControl?.FindForm());
        }
        public void HideCustomization() { customization?.Close(); customization = null; }
        public void ColumnsCustomization() => ShowCustomization();

        // Edit form: a dialog with an editor for each column shown in the form.
        public void ShowEditForm() => ShowPopupEditForm();
        /// <summary>
        /// ShowInplaceEditForm opens the same modal dialog as ShowEditForm here, whereas DevExpress
        /// shows the inline edit form in place of the focused row.
        /// </summary>
        public void ShowInplaceEditForm() => ShowPopupEditForm();
        public void HideEditForm() => editForm?.Close();
        /// <summary>
        /// CloseEditForm closes the dialog just as HideEditForm does, and a modal form closed this
        /// way ends with Cancel, so no edits are written. DevExpress's CloseEditForm saves the
        /// form's changes, and only HideEditForm discards them.
        /// </summary>
        public void CloseEditForm() => HideEditForm();
        public bool IsEditFormVisible => editForm?.Visible == true;
        Form editForm;
        public void ShowPopupEditForm()
        {
            var handle = FocusedRowHandle;
            if (!IsValidRowHandle(handle) || editForm != null) return;
            var columns = Columns.Where(c => c.OptionsEditForm.Visible == DefaultBoolean.True || (c.OptionsEditForm.Visible == DefaultBoolean.Default && c.Visible))
                .Select((c, i) => (c, i)).OrderBy(x => x.c.OptionsEditForm.VisibleIndex).ThenBy(x => x.c.Visible ? x.c.VisibleIndex : int.MaxValue).ThenBy(x => x.i).Select(x => x.c).ToList();
            var colCount = Math.Max(1, OptionsEditForm.EditFormColumnCount);
            var form = new Form
            {
                Text = string.IsNullOrEmpty(OptionsEditForm.FormCaptionFormat) ? ViewCaption ?? "" : SafeFormat(OptionsEditForm.FormCaptionFormat, handle),
                StartPosition = FormStartPosition.CenterParent, FormBorderStyle = FormBorderStyle.Sizable, MinimizeBox = false, MaximizeBox = false, ShowInTaskbar = false,
                Width = Math.Max(OptionsEditForm.PopupEditFormWidth, 300),
            };
            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = colCount * 2, AutoScroll = true, Padding = new Padding(8) };
            for (int i = 0; i < colCount; i++) { table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize)); table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f / colCount)); }
            var editors = new Dictionary<GridColumn, Control>();
            var initial = new Dictionary<GridColumn, object>();
            int cell = 0;
            foreach (var column in columns)
            {
                if (column.OptionsEditForm.StartNewRow && cell % colCount != 0) cell += colCount - cell % colCount;
                var value = GetRowCellValue(handle, column);
                initial[column] = value;
                var editor = CreateFormEditor(column, value);
                editors[column] = editor;
                var label = new Label { Text = column.GetCaption() + ":", AutoSize = true, Anchor = AnchorStyles.Top | AnchorStyles.Left, Margin = new Padding(3, 6, 3, 3) };
                table.Controls.Add(label, (cell % colCount) * 2, cell / colCount);
                editor.Dock = DockStyle.Fill;
                table.Controls.Add(editor, (cell % colCount) * 2 + 1, cell / colCount);
                cell++;
            }
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 38, Padding = new Padding(4) };
            var cancel = new Button { Text = "Ακύρωση", DialogResult = DialogResult.Cancel, Width = 90 };
            var update = new Button { Text = "Ενημέρωση", DialogResult = DialogResult.OK, Width = 90 };
            buttons.Controls.Add(cancel); buttons.Controls.Add(update);
            form.Controls.Add(table); form.Controls.Add(buttons);
            form.AcceptButton = update; form.CancelButton = cancel;
            form.Height = Math.Min(Math.Max(160, (cell / colCount + 1) * 32 + 110), Screen.PrimaryScreen?.WorkingArea.Height ?? 700);
            EditFormPrepared?.Invoke(this, new EditFormPreparedEventArgs(table, handle, editors));
            editForm = form;
            DialogResult result;
            try { result = form.ShowDialog(GridControl?.FindForm()); }
            finally { editForm = null; }
            if (result == DialogResult.OK)
            {
                foreach (var pair in editors)
                {
                    if (!CanEdit(pair.Key)) continue;
                    var value = pair.Value is BaseEdit be ? be.EditValue : pair.Value.Text;
                    if (Equals(value, initial[pair.Key]) || (value is string s && s.Length == 0 && initial[pair.Key] == null)) continue;
                    var type = pair.Key.ColumnType ?? FieldType(pair.Key);
                    if (type != null && type != typeof(object)) try { value = ConvertTo(value, type); } catch { continue; }
                    SetRowCellValue(handle, pair.Key, value);
                }
                RaiseRowUpdated(handle);
            }
            form.Dispose();
            EditFormHidden?.Invoke(this, new EditFormHiddenEventArgs(result == DialogResult.OK ? EditFormResult.Update : EditFormResult.Cancel));
        }
        string SafeFormat(string format, int handle) { try { return string.Format(format, GetRow(handle)); } catch (FormatException) { return format; } }
        Control CreateFormEditor(GridColumn column, object value)
        {
            var readOnly = !CanEdit(column);
            BaseEdit editor;
            if (column.ColumnEdit != null) editor = column.ColumnEdit.CreateEditor();
            else
            {
                var type = column.ColumnType ?? FieldType(column);
                editor = type == typeof(bool) ? new CheckEdit() : type == typeof(DateTime) ? new DateEdit() : type != null && type != typeof(string) && type.IsPrimitive ? new SpinEdit() : new TextEdit();
            }
            editor.EditValue = value;
            if (readOnly) editor.Properties.ReadOnly = true;
            return editor;
        }

        protected override void SaveExtraLayout(XElement xml) => xml.Add(new XElement("Options", new XAttribute("ColumnAutoWidth", OptionsView.ColumnAutoWidth), new XAttribute("ShowFooter", OptionsView.ShowFooter), new XAttribute("ShowGroupPanel", OptionsView.ShowGroupPanel), new XAttribute("ShowAutoFilterRow", OptionsView.ShowAutoFilterRow), new XAttribute("EvenRow", OptionsView.EnableAppearanceEvenRow), new XAttribute("OddRow", OptionsView.EnableAppearanceOddRow), new XAttribute("Indicator", OptionsView.ShowIndicator), new XAttribute("FindVisible", OptionsFind.AlwaysVisible)));
        protected override void RestoreExtraLayout(XElement xml)
        {
            var o = xml.Element("Options");
            if (o == null) return;
            OptionsView.ColumnAutoWidth = (bool?)o.Attribute("ColumnAutoWidth") ?? OptionsView.ColumnAutoWidth;
            OptionsView.ShowFooter = (bool?)o.Attribute("ShowFooter") ?? OptionsView.ShowFooter;
            OptionsView.ShowGroupPanel = (bool?)o.Attribute("ShowGroupPanel") ?? OptionsView.ShowGroupPanel;
            OptionsView.ShowAutoFilterRow = (bool?)o.Attribute("ShowAutoFilterRow") ?? OptionsView.ShowAutoFilterRow;
            OptionsView.EnableAppearanceEvenRow = (bool?)o.Attribute("EvenRow") ?? OptionsView.EnableAppearanceEvenRow;
            OptionsView.EnableAppearanceOddRow = (bool?)o.Attribute("OddRow") ?? OptionsView.EnableAppearanceOddRow;
            OptionsView.ShowIndicator = (bool?)o.Attribute("Indicator") ?? OptionsView.ShowIndicator;
            OptionsFind.AlwaysVisible = (bool?)o.Attribute("FindVisible") ?? OptionsFind.AlwaysVisible;
        }
        // The control's own clearing of its selection while it is disposed is not taken as the user's (it raises nothing).
        protected override void Dispose(bool disposing) { if (disposing) { syncing = true; host?.Dispose(); customization?.Dispose(); } base.Dispose(disposing); }
    }
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    public enum GridHitTest { None, Column, ColumnEdge, ColumnFilterButton, ColumnPanel, Row, RowCell, RowIndicator, RowPreview, RowDetail, GroupPanel, Footer, EmptyRow, FilterPanel, FixedLeftDiv, FixedRightDiv }
    public class GridHitInfo
    {
        public Point HitPoint { get; internal set; }
        public BaseView View { get; internal set; }
        public GridColumn Column { get; internal set; }
        public int RowHandle { get; internal set; } = GridControl.InvalidRowHandle;
        public GridHitTest HitTest { get; internal set; }
        public bool InRow => HitTest == GridHitTest.Row || HitTest == GridHitTest.RowCell || HitTest == GridHitTest.RowIndicator || HitTest == GridHitTest.RowPreview;
        public bool InRowCell => HitTest == GridHitTest.RowCell;
        public bool InDataRow => InRow && RowHandle >= 0;
        public bool InGroupRow => InRow && View is DevExpress.XtraGrid.Views.Grid.GridView g && g.IsGroupRow(RowHandle);
        public bool InColumn => HitTest == GridHitTest.Column;
        public bool InColumnPanel => HitTest == GridHitTest.Column || HitTest == GridHitTest.ColumnPanel;
        public bool InGroupPanel => HitTest == GridHitTest.GroupPanel;
        public bool InFooter => HitTest == GridHitTest.Footer;
        public bool IsValid => HitTest != GridHitTest.None;
    }
}

namespace DevExpress.XtraGrid.Menu
{
    public class GridViewMenu : DXPopupMenu
    {
        public GridViewMenu(DevExpress.XtraGrid.Views.Grid.GridView view) { View = view; }
        public DevExpress.XtraGrid.Views.Grid.GridView View { get; }
    }
    public class GridViewColumnMenu : GridViewMenu
    {
        public GridViewColumnMenu(DevExpress.XtraGrid.Views.Grid.GridView view) : base(view) { }
    }
}

namespace DevExpress.XtraGrid.Localization
{
    public enum GridStringId
    {
        MenuColumnSortAscending, MenuColumnSortDescending, MenuColumnClearSorting, MenuColumnGroup, MenuColumnUnGroup, MenuColumnMoveAndGroupByColumn,
        MenuColumnRemoveColumn, MenuColumnColumnCustomization, MenuColumnBestFit, MenuColumnFilterEditor, CustomizationCaption, FindControlFindButton, FindControlClearButton,
    }
    public class GridLocalizer
    {
        public static GridLocalizer Active { get; set; } = new GridLocalizer();
        public static string GetString(GridStringId id) => Active.GetLocalizedString(id);
        /// <summary>
        /// The default texts here are Greek, while DevExpress's default localizer gives English
        /// strings. An id with no entry here falls back to its enum name.
        /// </summary>
        public virtual string GetLocalizedString(GridStringId id) => id switch
        {
            GridStringId.MenuColumnSortAscending => "Αύξουσα ταξινόμηση",
            GridStringId.MenuColumnSortDescending => "Φθίνουσα ταξινόμηση",
            GridStringId.MenuColumnClearSorting => "Καθαρισμός ταξινόμησης",
            GridStringId.MenuColumnGroup => "Ομαδοποίηση κατά αυτή τη στήλη",
            GridStringId.MenuColumnUnGroup => "Κατάργηση ομαδοποίησης",
            GridStringId.MenuColumnMoveAndGroupByColumn => "Ομαδοποίηση",
            GridStringId.MenuColumnRemoveColumn => "Απόκρυψη στήλης",
            GridStringId.MenuColumnColumnCustomization => "Επιλογή στηλών",
            GridStringId.MenuColumnBestFit => "Βέλτιστο πλάτος",
            GridStringId.CustomizationCaption => "Στήλες",
            GridStringId.FindControlFindButton => "Εύρεση",
            GridStringId.FindControlClearButton => "Καθαρισμός",
            _ => id.ToString(),
        };
    }
}

namespace DevExpress.XtraGrid.Views.Base.ViewInfo
{
    [Flags] public enum GridRowCellState { Default = 0, Dirty = 1, Focused = 2, Selected = 4, Pressed = 8, FocusedCell = 16, GridFocused = 32, Even = 64, Odd = 128, FocusedAndGridFocused = 34, Hot = 256 }
}
namespace DevExpress.XtraGrid.Views.Layout { public class LayoutView : DevExpress.XtraGrid.Views.Grid.GridView { } }
namespace DevExpress.XtraGrid.Views.Layout.ViewInfo { public class LayoutViewHitInfo { } }
namespace DevExpress.XtraGrid.Views.Card { public class CardView : DevExpress.XtraGrid.Views.Grid.GridView { } }
namespace DevExpress.XtraGrid.Editors { internal static class Placeholder { } }
