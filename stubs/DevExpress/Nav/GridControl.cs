// Stand-in for DevExpress XtraGrid.GridControl: hosts its main view, holds the data source and repository, exports and prints the visible rows as text.
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Native;

namespace DevExpress.XtraGrid
{
    public class GridLevelNode
    {
        public GridLevelNode() { Nodes = new GridLevelNodeCollection(); }
        public BaseView LevelTemplate { get; set; }
        public string RelationName { get; set; }
        public GridLevelNodeCollection Nodes { get; }
    }
    public class GridLevelNodeCollection : Collection<GridLevelNode>
    {
        public void AddRange(GridLevelNode[] nodes) { foreach (var n in nodes) Add(n); }
    }
    public class GridLevelTree : GridLevelNode { }

    public class ViewRepositoryCollection : Collection<BaseView>
    {
        readonly GridControl owner;
        internal ViewRepositoryCollection(GridControl owner) { this.owner = owner; }
        public void AddRange(BaseView[] views) { foreach (var v in views) Add(v); }
        protected override void InsertItem(int index, BaseView item) { base.InsertItem(index, item); item.GridControl ??= owner; }
    }

    public class NavigatorButton { public bool Visible { get; set; } = true; public bool Enabled { get; set; } = true; public string Hint { get; set; } }
    public class NavigatorButtons
    {
        public NavigatorButton First { get; } = new NavigatorButton();
        public NavigatorButton PrevPage { get; } = new NavigatorButton();
        public NavigatorButton Prev { get; } = new NavigatorButton();
        public NavigatorButton Next { get; } = new NavigatorButton();
        public NavigatorButton NextPage { get; } = new NavigatorButton();
        public NavigatorButton Last { get; } = new NavigatorButton();
        public NavigatorButton Append { get; } = new NavigatorButton();
        public NavigatorButton Remove { get; } = new NavigatorButton();
        public NavigatorButton Edit { get; } = new NavigatorButton();
        public NavigatorButton EndEdit { get; } = new NavigatorButton();
        public NavigatorButton CancelEdit { get; } = new NavigatorButton();
    }

    // The record counter under the grid.
    public class GridControlNavigator : Label
    {
        public GridControlNavigator() { Dock = DockStyle.Bottom; Height = 20; TextAlign = ContentAlignment.MiddleLeft; Visible = false; }
        /// <summary>
        /// These buttons are settings only. The navigator is a plain label showing the record
        /// counter, so no buttons are drawn and none can be clicked. The DevExpress embedded
        /// navigator shows working First, Prev, Next, Append and similar buttons.
        /// </summary>
        public NavigatorButtons Buttons { get; } = new NavigatorButtons();
        public DefaultBoolean AllowHtmlTextInToolTip { get; set; }
        public NavigatorButtonsTextLocation TextLocation { get; set; }
        public string ToolTip { get; set; }
        public ToolTipIconType ToolTipIconType { get; set; }
        public string ToolTipTitle { get; set; }
        public string TextStringFormat { get; set; } = "Εγγραφή {0} από {1}";
    }

    // Table exports shared by the grid and the tree list.
    internal static class TableExport
    {
        internal static object Cell(object value, string text, RepositoryItem edit)
        {
            bool plain = edit == null || edit is RepositoryItemSpinEdit || edit is RepositoryItemDateEdit || edit is RepositoryItemCheckEdit || edit.GetType() == typeof(RepositoryItemTextEdit);
            return plain && value is byte or short or int or long or float or double or decimal or DateTime or bool ? value : text ?? "";
        }
        static string Text(object cell) => cell switch { DateTime d => d.TimeOfDay == TimeSpan.Zero ? d.ToShortDateString() : d.ToString("g"), _ => Convert.ToString(cell) ?? "" };
        internal static string DocxTable(string title, List<object[]> rows)
        {
            var sb = new StringBuilder();
            if (!string.IsNullOrEmpty(title)) sb.Append(DocumentWriter.DocxParagraph(title, true, 12));
            sb.Append("<w:tbl><w:tblPr><w:tblW w:w=\"0\" w:type=\"auto\"/><w:tblBorders><w:top w:val=\"single\" w:sz=\"4\"/><w:left w:val=\"single\" w:sz=\"4\"/><w:bottom w:val=\"single\" w:sz=\"4\"/><w:right w:val=\"single\" w:sz=\"4\"/><w:insideH w:val=\"single\" w:sz=\"4\"/><w:insideV w:val=\"single\" w:sz=\"4\"/></w:tblBorders></w:tblPr>");
            for (int r = 0; r < rows.Count; r++)
            {
                sb.Append("<w:tr>");
                foreach (var cell in rows[r]) sb.Append("<w:tc>").Append(DocumentWriter.DocxParagraph(Text(cell), r == 0)).Append("</w:tc>");
                sb.Append("</w:tr>");
            }
            return sb.Append("</w:tbl>").Append(DocumentWriter.DocxParagraph("")).ToString();
        }
        // Rows as text lines, each column padded to its widest cell.
        internal static List<string> TextLines(List<object[]> rows)
        {
            var text = rows.Select(r => r.Select(Text).ToArray()).ToList();
            int n = text.Count == 0 ? 0 : text.Max(r => r.Length);
            var widths = Enumerable.Range(0, n).Select(i => text.Max(r => i < r.Length ? r[i].Length : 0)).ToArray();
            return text.Select(r => string.Join("  ", r.Select((t, i) => t.PadRight(widths[i]))).TrimEnd()).ToList();
        }
    }

    [ToolboxItem(false)]
    public class GridControl : Control, ISupportInitialize
    {
        public const int InvalidRowHandle = int.MinValue;
        public const int NewItemRowHandle = int.MinValue + 1;
        public const int AutoFilterRowHandle = int.MinValue + 2;
        object dataSource;
        string dataMember = "";
        BaseView mainView, defaultView;
        bool useNavigator;
        int initializing;

        public GridControl()
        {
            ViewCollection = new ViewRepositoryCollection(this);
            LevelTree = new GridLevelTree();
            Controls.Add(EmbeddedNavigator);
            Size = new Size(400, 200);
            // As in DevExpress, a new grid shows a GridView until another view is made its main view.
            MainView = defaultView = new GridView();
        }
        public object DataSource
        {
            get => dataSource;
            set { if (ReferenceEquals(dataSource, value)) return; dataSource = value; OnDataSourceChanged(); }
        }
        public string DataMember { get => dataMember; set { dataMember = value ?? ""; OnDataSourceChanged(); } }
        public BaseView MainView
        {
            get => mainView;
            set
            {
                if (mainView == value) return;
                if (mainView != null && mainView.ViewControl.Parent == this) Controls.Remove(mainView.ViewControl);
                if (mainView == defaultView && defaultView != null) { ViewCollection.Remove(defaultView); defaultView.Dispose(); defaultView = null; }
                mainView = value;
                if (mainView == null) return;
                if (!ViewCollection.Contains(mainView)) ViewCollection.Add(mainView);
                mainView.GridControl = this;
                var c = mainView.ViewControl;
                Controls.Add(c);
                c.BringToFront();
                if (initializing == 0) mainView.OnDataSourceChanged();
            }
        }
        public BaseView DefaultView => mainView;
        /// <summary>
        /// The setter ignores its value and the getter always returns the main view in this stub.
        /// In DevExpress, assigning FocusedView moves focus to that view, such as an opened detail
        /// view.
        /// </summary>
        public BaseView FocusedView { get => mainView; set { } }
        public ViewRepositoryCollection ViewCollection { get; }
        public IEnumerable<BaseView> Views => ViewCollection;
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
        public PersistentRepository ExternalRepository { get; set; }
        public GridLevelTree LevelTree { get; }
        public bool ShowOnlyPredefinedDetails { get; set; }
        public GridControlNavigator EmbeddedNavigator { get; } = new GridControlNavigator();
        public bool UseEmbeddedNavigator { get => useNavigator; set { useNavigator = value; EmbeddedNavigator.Visible = value; UpdateNavigator(); } }
        public IDXMenuManager MenuManager { get; set; }
        public event EventHandler DataSourceChanged;

        void OnDataSourceChanged()
        {
            if (initializing > 0) return;
            mainView?.OnDataSourceChanged();
            DataSourceChanged?.Invoke(this, EventArgs.Empty);
            UpdateNavigator();
        }
        internal void UpdateNavigator()
        {
            if (!useNavigator || mainView is not ColumnView v) return;
            EmbeddedNavigator.Text = string.Format(EmbeddedNavigator.TextStringFormat, v.IsValidRowHandle(v.FocusedRowHandle) ? v.FocusedRowHandle + 1 : 0, v.RowCount);
        }
        public void BeginInit() => initializing++;
        public void EndInit()
        {
            if (--initializing > 0) return;
            initializing = 0;
            if (mainView is ColumnView v)
            {
                v.FocusedRowChanged -= NavigatorChanged; v.FocusedRowChanged += NavigatorChanged;
                v.RowCountChanged -= NavigatorCountChanged; v.RowCountChanged += NavigatorCountChanged;
            }
            if (dataSource != null) OnDataSourceChanged();
        }
        void NavigatorChanged(object sender, FocusedRowChangedEventArgs e) => UpdateNavigator();
        void NavigatorCountChanged(object sender, EventArgs e) => UpdateNavigator();
        public void BeginUpdate() => mainView?.BeginUpdate();
        public void EndUpdate() => mainView?.EndUpdate();
        public void RefreshDataSource() => mainView?.OnDataSourceChanged();
        internal bool Loaded { get; private set; }
        public void ForceInitialize() { Loaded = true; (mainView as ColumnView)?.PopulateIfEmpty(); }
        protected override void OnHandleCreated(EventArgs e) { base.OnHandleCreated(e); ForceInitialize(); }
        /// <summary>
        /// This is a fixed true here. In DevExpress the property reports whether the printing
        /// library is available, and it is false when that library is missing.
        /// </summary>
        public bool IsPrintingAvailable => true;
        // The view goes first, so its control is disposed by it, not as a plain child.
        protected override void Dispose(bool disposing) { if (disposing) mainView?.Dispose(); base.Dispose(disposing); }

        // The rows as printed: group rows (indented by level) and group footers among the data rows of a grouped view.
        static IEnumerable<(int Handle, bool Footer)> PrintOrder(ColumnView v) => v is GridView g ? g.PrintOrder() : Enumerable.Range(0, v.RowCount).Select(h => (h, false));
        static string GroupText(ColumnView v, int handle) => new string(' ', 2 * ((GridView)v).GetRowLevel(handle)) + ((GridView)v).GroupText(handle);
        static string CellText(ColumnView v, int handle, bool footer, Columns.GridColumn column) => footer ? ((GridView)v).FooterText(handle, column) : v.GetRowCellDisplayText(handle, column);

        // The visible columns and rows as text.
        (List<string> headers, List<List<string>> rows) Table()
        {
            var headers = new List<string>();
            var rows = new List<List<string>>();
            if (mainView is not ColumnView v) return (headers, rows);
            var cols = v.VisibleColumns;
            headers.AddRange(cols.Select(c => c.GetCaption()));
            foreach (var (handle, footer) in PrintOrder(v))
                rows.Add(v.IsGroupRow(handle) && !footer ? new List<string> { GroupText(v, handle) } : cols.Select(c => CellText(v, handle, footer, c)).ToList());
            return (headers, rows);
        }
        static string Csv(string s) => s.IndexOfAny(new[] { ',', '"', '\n', '\r', ';' }) >= 0 ? "\"" + s.Replace("\"", "\"\"") + "\"" : s;
        public void ExportToCsv(string filePath)
        {
            var (h, r) = Table();
            File.WriteAllLines(filePath, new[] { string.Join(",", h.Select(Csv)) }.Concat(r.Select(x => string.Join(",", x.Select(Csv)))), new UTF8Encoding(true));
        }
        public void ExportToText(string filePath)
        {
            var (h, r) = Table();
            File.WriteAllLines(filePath, new[] { string.Join("\t", h) }.Concat(r.Select(x => string.Join("\t", x))), new UTF8Encoding(true));
        }
        string Html()
        {
            var (h, r) = Table();
            var sb = new StringBuilder("<html><head><meta charset=\"utf-8\"><title>").Append(WebUtility.HtmlEncode((mainView as BaseView)?.ViewCaption ?? "")).Append("</title></head><body><table border=\"1\" cellspacing=\"0\"><tr>");
            foreach (var x in h) sb.Append("<th>").Append(WebUtility.HtmlEncode(x)).Append("</th>");
            sb.Append("</tr>");
            foreach (var row in r) { sb.Append("<tr>"); foreach (var x in row) sb.Append("<td>").Append(WebUtility.HtmlEncode(x)).Append("</td>"); sb.Append("</tr>"); }
            return sb.Append("</table></body></html>").ToString();
        }
        public void ExportToHtml(string filePath) => File.WriteAllText(filePath, Html(), Encoding.UTF8);
        public void ExportToMht(string filePath) => File.WriteAllText(filePath, "MIME-Version: 1.0\r\nContent-Type: text/html; charset=\"utf-8\"\r\n\r\n" + Html(), Encoding.UTF8);
        // The header row, then per row its cells: numbers, dates and flags as values, the rest as shown.
        List<object[]> Cells()
        {
            var rows = new List<object[]>();
            if (mainView is not ColumnView v) return rows;
            var cols = v.VisibleColumns;
            rows.Add(cols.Select(c => (object)c.GetCaption()).ToArray());
            foreach (var (handle, footer) in PrintOrder(v))
                rows.Add(v.IsGroupRow(handle) && !footer ? new object[] { GroupText(v, handle) }
                    : cols.Select(c => footer ? CellText(v, handle, true, c) : TableExport.Cell(v.GetRowCellValue(handle, c), v.GetRowCellDisplayText(handle, c), c.ColumnEdit)).ToArray());
            return rows;
        }
        string SheetName => string.IsNullOrEmpty((mainView as BaseView)?.ViewCaption) ? "Sheet1" : mainView.ViewCaption;
        // The old binary format has no writer here: an HTML table, which spreadsheet programs open.
        public void ExportToXls(string filePath) => ExportToHtml(filePath);
        public void ExportToXlsx(string filePath) { using var s = File.Create(filePath); ExportToXlsx(s); }
        public void ExportToXlsx(string filePath, XlsxExportOptions options) { using var s = File.Create(filePath); ExportToXlsx(s, options); }
        public void ExportToXlsx(Stream stream) => DocumentWriter.WriteXlsx(stream, Cells(), SheetName);
        public void ExportToXlsx(Stream stream, XlsxExportOptions options) => DocumentWriter.WriteXlsx(stream, Cells(), options?.SheetName is { Length: > 0 } n && n != "Sheet1" ? n : SheetName);
        public void ExportToRtf(string filePath)
        {
            var (h, r) = Table();
            var sb = new StringBuilder(@"{\rtf1\ansi\ansicpg1253\deff0{\fonttbl{\f0 Arial;}}\f0\fs18 ");
            foreach (var line in new[] { h }.Concat(r)) sb.Append(Rtf(string.Join("\t", line))).Append(@"\par ");
            File.WriteAllText(filePath, sb.Append("}").ToString(), Encoding.ASCII);
        }
        static string Rtf(string s)
        {
            var sb = new StringBuilder();
            foreach (var ch in s) { if (ch == '\\' || ch == '{' || ch == '}') sb.Append('\\').Append(ch); else if (ch > 127) sb.Append(@"\u").Append((short)ch).Append('?'); else sb.Append(ch); }
            return sb.ToString();
        }
        public void ExportToDocx(string filePath) { using var s = File.Create(filePath); DocumentWriter.WriteDocx(s, TableExport.DocxTable((mainView as BaseView)?.ViewCaption, Cells())); }
        /// <summary>
        /// The PDF holds the cells as padded text lines from TableExport.TextLines. DevExpress
        /// exports the grid as drawn, with cell borders and appearance.
        /// </summary>
        public void ExportToPdf(string filePath) { using var s = File.Create(filePath); DocumentWriter.WritePdf(s, TableExport.TextLines(Cells()), (mainView as BaseView)?.ViewCaption); }

        // Printing: the rows as text lines, previewed in the plain preview window that the reports use (PrintPreviewDialog
        // draws nothing under Mono without a printer) and printed on landscape pages.
        string PrintTitle => (mainView as BaseView)?.ViewCaption ?? "";
        List<string> PrintLines()
        {
            var (h, r) = Table();
            var lines = new List<string> { PrintTitle, string.Join("  |  ", h) };
            lines.AddRange(r.Select(x => string.Join("  |  ", x)));
            return lines;
        }
        public void ShowPrintPreview()
        {
            // The preview is the plain text window built by DocumentWriter.PreviewForm, so it has
            // no page settings or export toolbar. The DevExpress print preview offers both.
            using var form = DocumentWriter.PreviewForm(PrintTitle, PrintLines, (lines, printer) => DocumentWriter.Print(lines, printer, PrintTitle, null, true));
            form.ShowDialog(FindForm());
        }
        public void ShowRibbonPrintPreview() => ShowPrintPreview();
        /// <summary>
        /// The page is always landscape here; the true argument fixes it. DevExpress takes
        /// orientation and margins from the printing settings.
        /// </summary>
        public void Print() => DocumentWriter.Print(PrintLines(), null, PrintTitle, null, true);
    }
}
