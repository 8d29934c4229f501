// Stand-in for DevExpress XtraReports: a report of bands and controls that renders the text of its controls, previews, prints, exports and saves its layout as XML
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Xml.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Data.Filtering.Helpers;
using DevExpress.Drawing;
using DevExpress.Drawing.Printing;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Drawing;
using DevExpress.XtraPrinting.Native;

namespace DevExpress.XtraReports.UI
{
    public enum PageBreak { None, BeforeBand, AfterBand, BeforeBandExceptFirstEntry, AfterBandExceptLastEntry }
    public enum XRColumnSortOrder { None, Ascending, Descending }

    public class ExpressionBinding
    {
        public ExpressionBinding() { }
        public ExpressionBinding(string eventName, string propertyName, string expression) { EventName = eventName; PropertyName = propertyName; Expression = expression; }
        public ExpressionBinding(string propertyName, string expression) : this("BeforePrint", propertyName, expression) { }
        public string EventName { get; set; } = "BeforePrint";
        public string PropertyName { get; set; }
        public string Expression { get; set; }
    }

    public class ExpressionBindingCollection : List<ExpressionBinding> { }

    public class GroupField
    {
        public GroupField() { }
        public GroupField(string fieldName) : this(fieldName, XRColumnSortOrder.Ascending) { }
        public GroupField(string fieldName, XRColumnSortOrder sortOrder) { FieldName = fieldName; SortOrder = sortOrder; }
        public string FieldName { get; set; }
        public XRColumnSortOrder SortOrder { get; set; }
    }

    public class GroupFieldCollection : List<GroupField> { }

    public class XRControlCollection : List<XRControl>
    {
        readonly XRControl _owner;
        public XRControlCollection(XRControl owner) { _owner = owner; }
        public new void Add(XRControl control) { control.Parent = _owner; base.Add(control); }
        public new void AddRange(IEnumerable<XRControl> controls) { foreach (XRControl c in controls) Add(c); }
        public XRControl this[string name] => this.FirstOrDefault(c => c.Name == name);
    }

    public class XRControl : Component
    {
        public XRControl() { Controls = new XRControlCollection(this); }
        public string Name { get; set; }
        public virtual string Text { get; set; } = string.Empty;
        public RectangleF BoundsF { get; set; }
        public PointF LocationF { get => BoundsF.Location; set => BoundsF = new RectangleF(value, BoundsF.Size); }
        public SizeF SizeF { get => BoundsF.Size; set => BoundsF = new RectangleF(BoundsF.Location, value); }
        public float WidthF { get => BoundsF.Width; set => BoundsF = new RectangleF(BoundsF.X, BoundsF.Y, value, BoundsF.Height); }
        public virtual float HeightF { get => BoundsF.Height; set => BoundsF = new RectangleF(BoundsF.X, BoundsF.Y, BoundsF.Width, value); }
        public DXFont Font { get; set; }
        public TextAlignment TextAlignment { get; set; } = TextAlignment.TopLeft;
        public BorderSide Borders { get; set; }
        public PaddingInfo Padding { get; set; }
        public bool WordWrap { get; set; } = true;
        public bool CanGrow { get; set; } = true;
        public bool CanShrink { get; set; }
        public bool Visible { get; set; } = true;
        public string TextFormatString { get; set; }
        public Color ForeColor { get; set; } = Color.Empty;
        public Color BackColor { get; set; } = Color.Empty;
        public object Tag { get; set; }
        [Browsable(false)] public XRControl Parent { get; internal set; }
        [Browsable(false)] public XRControlCollection Controls { get; }
        [Browsable(false)] public ExpressionBindingCollection ExpressionBindings { get; } = new();
        public XtraReport RootReport => this as XtraReport ?? Parent?.RootReport;
        public override string ToString() => $"{GetType().Name} {Name}".Trim();
    }

    public class XRLabel : XRControl { }
    public class XRRichText : XRLabel { }
    public class XRCheckBox : XRLabel { public bool Checked { get; set; } }
    public class XRPageInfo : XRLabel { public PageInfo PageInfo { get; set; } = PageInfo.NumberOfTotal; }
    public class XRLine : XRControl { }
    public class XRPageBreak : XRControl { }

    public class XRPictureBox : XRControl
    {
        public ImageSource ImageSource { get; set; }
        public ImageSizeMode Sizing { get; set; }
    }

    public class XRTableCell : XRLabel { }
    public class XRTableRow : XRControl { public IEnumerable<XRTableCell> Cells => Controls.OfType<XRTableCell>(); }
    public class XRTable : XRControl { public IEnumerable<XRTableRow> Rows => Controls.OfType<XRTableRow>(); }

    public class BandCollection : List<Band>
    {
        readonly XRControl _owner;
        public BandCollection(XRControl owner) { _owner = owner; }
        public new void Add(Band band) { band.Parent = _owner; base.Add(band); }
        public new void AddRange(IEnumerable<Band> bands) { foreach (Band b in bands) Add(b); }
        public Band this[string name] => this.FirstOrDefault(b => b.Name == name);
        public Band GetBandByType(Type type) => this.FirstOrDefault(type.IsInstanceOfType);
    }

    public class Band : XRControl
    {
        float _height = 100f;
        public override float HeightF { get => _height; set => _height = value; }
        public PageBreak PageBreak { get; set; }
    }

    public class TopMarginBand : Band { }
    public class BottomMarginBand : Band { }
    public class ReportHeaderBand : Band { }
    public class ReportFooterBand : Band { }
    public class PageHeaderBand : Band { }
    public class PageFooterBand : Band { }
    public class DetailBand : Band { }
    public class GroupFooterBand : Band { }
    public class GroupHeaderBand : Band
    {
        public GroupFieldCollection GroupFields { get; } = new();
        public bool RepeatEveryPage { get; set; }
    }

    public class XtraReportBase : Band
    {
        public XtraReportBase() { Bands = new BandCollection(this); }
        [Browsable(false)] public BandCollection Bands { get; }
        [Browsable(false)] public object DataSource { get; set; }
        public string DataMember { get; set; }
        public string FilterString { get; set; }
    }

    public class DetailReportBand : XtraReportBase { }

    public class PrintProgressEventArgs : EventArgs
    {
        public PrintProgressEventArgs(int pageIndex) { PageIndex = pageIndex; }
        public int PageIndex { get; }
    }

    public delegate void PrintProgressEventHandler(object sender, PrintProgressEventArgs e);

    public class XtraReport : XtraReportBase
    {
        List<string> _document;
        public DXPaperKind PaperKind { get; set; } = DXPaperKind.A4;
        public bool Landscape { get; set; }
        public DXMargins Margins { get; set; } = new(100, 100, 100, 100);
        public string DisplayName { get; set; }
        int? _pageWidth, _pageHeight;
        public int PageWidth { get => _pageWidth ?? (Landscape ? PaperSize.Height : PaperSize.Width); set => _pageWidth = value; }
        public int PageHeight { get => _pageHeight ?? (Landscape ? PaperSize.Width : PaperSize.Height); set => _pageHeight = value; }
        Size PaperSize => DXPrinterSettings.PageSize(PaperKind);
        [Browsable(false)] public PrintingSystemBase PrintingSystem { get; } = new PrintingSystem();
        public event PrintProgressEventHandler PrintProgress;

        // The document: one text line per printed row of controls.
        public void CreateDocument() => _document = ReportRenderer.Render(this);
        public IList<string> GetDocumentLines() => _document ?? (_document = ReportRenderer.Render(this));
        string Title => DisplayName ?? Name ?? string.Empty;

        public void ShowPreview() => Preview().Show();
        public void ShowPreviewDialog() { using System.Windows.Forms.Form form = Preview(); form.ShowDialog(); }
        System.Windows.Forms.Form Preview()
        {
            _document = null;
            return DocumentWriter.PreviewForm(Title, () => { CreateDocument(); return _document; }, (lines, printer) => Print(lines, printer));
        }

        public void Print() => Print(string.Empty);
        public void Print(string printerName) { CreateDocument(); Print(_document, printerName); }
        void Print(IEnumerable<string> lines, string printerName) =>
            DocumentWriter.Print(lines, printerName, Title, page => PrintProgress?.Invoke(this, new PrintProgressEventArgs(page - 1)), Landscape || PrintingSystem.PageSettings.Landscape);

        void Export(Action<Stream, List<string>> write, Stream stream) { CreateDocument(); write(stream, _document); }
        void Export(Action<Stream, List<string>> write, string path) { using FileStream fs = File.Create(path); Export(write, fs); }
        /// <summary>
        /// Every ExportTo overload here ignores its options argument and writes only the plain text
        /// lines that CreateDocument produces, with each line as a single cell for XLSX and CSV.
        /// DevExpress, by contrast, exports the laid-out pages and applies those options.
        /// </summary>
        public void ExportToPdf(string path, PdfExportOptions options = null) => Export((s, l) => DocumentWriter.WritePdf(s, l, Title), path);
        public void ExportToPdf(Stream stream, PdfExportOptions options = null) => Export((s, l) => DocumentWriter.WritePdf(s, l, Title), stream);
        public void ExportToDocx(string path, DocxExportOptions options = null) => Export(DocumentWriter.WriteDocx, path);
        public void ExportToDocx(Stream stream, DocxExportOptions options = null) => Export(DocumentWriter.WriteDocx, stream);
        public void ExportToXlsx(string path, XlsxExportOptions options = null) => Export(WriteXlsx, path);
        public void ExportToXlsx(Stream stream, XlsxExportOptions options = null) => Export(WriteXlsx, stream);
        static void WriteXlsx(Stream s, List<string> l) => DocumentWriter.WriteXlsx(s, l.Select(x => new object[] { x }));
        public void ExportToCsv(string path, CsvExportOptions options = null) => Export((s, l) => DocumentWriter.WriteCsv(s, l.Select(x => new object[] { x })), path);
        public void ExportToText(string path, TextExportOptions options = null) => Export(DocumentWriter.WriteText, path);
        public void ExportToHtml(string path, HtmlExportOptions options = null) => Export((s, l) => DocumentWriter.WriteHtml(s, Title, l), path);
        public void ExportToMht(string path, MhtExportOptions options = null) => Export((s, l) => DocumentWriter.WriteMht(s, Title, l), path);
        public void ExportToRtf(string path, RtfExportOptions options = null) => Export(DocumentWriter.WriteRtf, path);
        public void ExportToImage(string path, ImageExportOptions options = null) => Export((s, l) => DocumentWriter.WriteImage(s, l, Format(options)), path);
        public void ExportToImage(Stream stream, ImageExportOptions options = null) => Export((s, l) => DocumentWriter.WriteImage(s, l, Format(options)), stream);
        static ImageFormat Format(ImageExportOptions options) => options?.Format switch { DXImageFormat.Jpeg => ImageFormat.Jpeg, DXImageFormat.Bmp => ImageFormat.Bmp, DXImageFormat.Gif => ImageFormat.Gif, _ => ImageFormat.Png };

        /// <summary>
        /// The XML written and read here is this stub's own plain layout of bands and controls, not
        /// the DevExpress layout serialization, so layout files do not load across the two.
        /// </summary>
        public void SaveLayoutToXml(string path) { using FileStream fs = File.Create(path); SaveLayoutToXml(fs); }
        public void SaveLayoutToXml(Stream stream) => ReportLayout.Write(this).Save(stream);
        public void SaveLayout(Stream stream) => SaveLayoutToXml(stream);
        public void SaveLayout(string path) => SaveLayoutToXml(path);
        public void LoadLayoutFromXml(string path) { using FileStream fs = File.OpenRead(path); LoadLayoutFromXml(fs); }
        public void LoadLayoutFromXml(Stream stream) => ReportLayout.Read(this, XDocument.Load(stream).Root);
        public void LoadLayout(Stream stream) => LoadLayoutFromXml(stream);
        public void LoadLayout(string path) => LoadLayoutFromXml(path);

        /// <summary>
        /// The loadState argument is ignored in this stub, and the stream must hold this stub's own
        /// XML layout.
        /// </summary>
        public static XtraReport FromStream(Stream stream, bool loadState = true) { XtraReport report = new(); report.LoadLayoutFromXml(stream); return report; }
        public static XtraReport FromFile(string path, bool loadState = true) { XtraReport report = new(); report.LoadLayoutFromXml(path); return report; }
    }

    // Walks the bands over the data rows and writes each row of controls as one text line.
    internal static class ReportRenderer
    {
        const float CharWidth = 6f;
        static readonly IComparer<object> Order = Comparer<object>.Create((a, b) => Comparer.Default.Compare(a, b));

        public static List<string> Render(XtraReport report)
        {
            List<string> lines = [];
            // FilterString is never applied to these rows in this stub, unlike DevExpress, which
            // filters the report's data before printing.
            List<object> rows = report.DataSource == null ? [null] : Rows(report.DataSource, report.DataMember); // no data source: the detail prints once
            object first = rows.FirstOrDefault(), last = rows.LastOrDefault();
            Emit<TopMarginBand>(report, first, lines);
            Emit<PageHeaderBand>(report, first, lines);
            Emit<ReportHeaderBand>(report, first, lines);
            Body(report, rows, lines);
            Emit<ReportFooterBand>(report, last, lines);
            int pageFooterAt = lines.Count;
            Emit<PageFooterBand>(report, last, lines);
            Emit<BottomMarginBand>(report, last, lines);
            // Pages are counted at a fixed 60 text lines. The page header and page footer print
            // only once for the whole document, and group headers are not repeated. DevExpress
            // instead paginates by page height and repeats those bands on each page.
            int pages = Math.Max(1, (lines.Count + 59) / 60);
            for (int i = pageFooterAt; i < lines.Count; i++) lines[i] = lines[i].Replace("\u0001", pages.ToString()).Replace("\u0002", pages.ToString());
            for (int i = 0; i < pageFooterAt; i++) lines[i] = lines[i].Replace("\u0001", "1").Replace("\u0002", pages.ToString());
            return lines;
        }

        static void Body(XtraReportBase owner, List<object> rows, List<string> lines)
        {
            List<GroupHeaderBand> groups = owner.Bands.OfType<GroupHeaderBand>().ToList();
            List<GroupField> fields = groups.SelectMany(g => g.GroupFields).ToList();
            IEnumerable<object> ordered = rows;
            foreach (GroupField f in fields.Where(f => f.SortOrder != XRColumnSortOrder.None))
            {
                Func<object, object> key = r => Evaluate("[" + f.FieldName + "]", r);
                ordered = ordered is IOrderedEnumerable<object> o
                    ? (f.SortOrder == XRColumnSortOrder.Descending ? o.ThenByDescending(key, Order) : o.ThenBy(key, Order))
                    : (f.SortOrder == XRColumnSortOrder.Descending ? ordered.OrderByDescending(key, Order) : ordered.OrderBy(key, Order));
            }
            List<object> list = ordered.ToList();
            string previous = null;
            for (int i = 0; i < list.Count || (i == 0 && list.Count == 0); i++)
            {
                object row = list.Count == 0 ? null : list[i];
                string key = string.Join("\u0003", fields.Select(f => Convert.ToString(Evaluate("[" + f.FieldName + "]", row))));
                bool newGroup = i == 0 || (fields.Count > 0 && key != previous);
                if (newGroup && i > 0) foreach (GroupFooterBand footer in owner.Bands.OfType<GroupFooterBand>()) Band(footer, list[i - 1], lines);
                if (newGroup) foreach (GroupHeaderBand header in groups) Band(header, row, lines);
                previous = key;
                if (list.Count == 0) break;
                foreach (Band band in owner.Bands)
                {
                    if (band is DetailBand) Band(band, row, lines);
                    else if (band is DetailReportBand detail) Detail(detail, row, lines);
                }
            }
            if (list.Count > 0) foreach (GroupFooterBand footer in owner.Bands.OfType<GroupFooterBand>()) Band(footer, list[list.Count - 1], lines);
        }

        static void Detail(DetailReportBand detail, object parentRow, List<string> lines)
        {
            List<object> rows = detail.DataSource != null
                ? Rows(detail.DataSource, null).SelectMany(r => string.IsNullOrEmpty(detail.DataMember) ? [r] : Rows(Member(r, detail.DataMember), null)).ToList()
                : Rows(Member(parentRow, detail.DataMember), null);
            Emit<ReportHeaderBand>(detail, rows.FirstOrDefault() ?? parentRow, lines);
            Body(detail, rows, lines);
            Emit<ReportFooterBand>(detail, rows.LastOrDefault() ?? parentRow, lines);
        }

        static void Emit<T>(XtraReportBase owner, object row, List<string> lines) where T : Band
        {
            foreach (T band in owner.Bands.OfType<T>()) Band(band, row, lines);
        }

        /// <summary>
        /// PageBreak, CanGrow, CanShrink, WordWrap, Font and Padding play no part in this text
        /// rendering, though DevExpress uses them when laying out pages.
        /// </summary>
        static void Band(Band band, object row, List<string> lines)
        {
            if (!band.Visible) return;
            List<(XRControl Control, string Text, float X, float Y)> items = [];
            Collect(band, row, 0, 0, items);
            foreach (var line in items.GroupBy(i => (int)Math.Round(i.Y)).OrderBy(g => g.Key))
            {
                System.Text.StringBuilder sb = new();
                foreach (var item in line.OrderBy(i => i.X))
                {
                    int column = (int)(item.X / CharWidth), width = Math.Max(1, (int)(item.Control.WidthF / CharWidth));
                    string text = (item.Text ?? string.Empty).Replace("\r", "").Replace('\n', ' ');
                    if (text.Length < width)
                    {
                        string a = item.Control.TextAlignment.ToString();
                        int pad = width - text.Length;
                        text = a.EndsWith("Right") ? new string(' ', pad) + text : a.EndsWith("Center") ? new string(' ', pad / 2) + text + new string(' ', pad - pad / 2) : text + new string(' ', pad);
                    }
                    if (sb.Length < column) sb.Append(' ', column - sb.Length);
                    else if (sb.Length > 0 && sb[sb.Length - 1] != ' ') sb.Append(' ');
                    sb.Append(text);
                }
                if (line.Any(i => (i.Control.Borders & BorderSide.Top) != 0 && string.IsNullOrWhiteSpace(i.Text))) lines.Add(new string('_', Math.Max(10, sb.ToString().TrimEnd().Length)));
                else lines.Add(sb.ToString().TrimEnd());
            }
        }

        static void Collect(XRControl owner, object row, float dx, float dy, List<(XRControl, string, float, float)> items)
        {
            foreach (XRControl control in owner.Controls)
            {
                bool visible = control.Visible;
                string text = control.Text;
                // In this stub only bindings to Text and Visible take effect, and EventName is
                // ignored. DevExpress can bind most control properties.
                foreach (ExpressionBinding binding in control.ExpressionBindings)
                {
                    object value = Evaluate(binding.Expression, row);
                    if (binding.PropertyName == nameof(XRControl.Text)) text = Format(control.TextFormatString, value);
                    else if (binding.PropertyName == nameof(XRControl.Visible)) visible = value is bool b ? b : value != null;
                }
                if (!visible) continue;
                if (control is XRPageInfo info)
                {
                    string number = info.PageInfo switch { PageInfo.Number or PageInfo.NumberOfTotal => "\u0001", PageInfo.DateTime => DateTime.Now.ToString(CultureInfo.CurrentCulture), PageInfo.UserName => Environment.UserName, _ => string.Empty };
                    text = string.IsNullOrEmpty(info.TextFormatString) ? (info.PageInfo == PageInfo.NumberOfTotal ? "\u0001 / \u0002" : number) : string.Format(info.TextFormatString, number, "\u0002");
                }
                else if (control is XRPictureBox || control is XRTable || control is XRTableRow) text = null;
                else if (control.ExpressionBindings.Count == 0 && !string.IsNullOrEmpty(control.TextFormatString)) text = Format(control.TextFormatString, text);
                if (text != null) items.Add((control, text, dx + control.BoundsF.X, dy + control.BoundsF.Y));
                if (control.Controls.Count > 0)
                {
                    float x = control is XRTableRow ? 0 : control.BoundsF.X, y = control is XRTableCell ? 0 : control.BoundsF.Y;
                    if (control is XRTableRow) { float cx = dx; foreach (XRControl cell in control.Controls) { cell.LocationF = new PointF(cx - dx, 0); cx += cell.WidthF; } }
                    Collect(control, row, dx + (control is XRTableRow ? 0 : x), dy + y, items);
                }
            }
        }

        static string Format(string format, object value) => string.IsNullOrEmpty(format) ? Convert.ToString(value, CultureInfo.CurrentCulture) ?? string.Empty : string.Format(CultureInfo.CurrentCulture, format, value);

        static readonly Dictionary<string, CriteriaOperator> Parsed = [];

        // The report expressions' FormatString('{0:...}', value, ...), registered unless the criteria evaluator knows it already.
        sealed class FormatStringFunction : ICustomFunctionOperator
        {
            public string Name => "FormatString";
            public object Evaluate(params object[] operands) => operands.Length == 0 ? null : string.Format(CultureInfo.CurrentCulture, Convert.ToString(operands[0]) ?? string.Empty, operands.Skip(1).ToArray());
            public Type ResultType(params Type[] operands) => typeof(string);
        }

        static ReportRenderer()
        {
            if (CriteriaOperator.GetCustomFunction("FormatString") == null) CriteriaOperator.RegisterCustomFunction(new FormatStringFunction());
        }

        public static object Evaluate(string expression, object row)
        {
            if (string.IsNullOrWhiteSpace(expression)) return null;
            try
            {
                if (!Parsed.TryGetValue(expression, out CriteriaOperator op)) Parsed[expression] = op = CriteriaOperator.Parse(expression);
                PropertyDescriptorCollection properties = row == null ? new PropertyDescriptorCollection(null) : TypeDescriptor.GetProperties(row);
                return new ExpressionEvaluator(properties, op).Evaluate(row);
            }
            catch (Exception e) when (e is not OutOfMemoryException)
            {
                return "#Error: " + e.Message;
            }
        }

        public static object Member(object row, string member)
        {
            if (row == null || string.IsNullOrEmpty(member)) return row;
            foreach (string part in member.Split('.'))
            {
                if (row == null) return null;
                PropertyDescriptor pd = TypeDescriptor.GetProperties(row)[part];
                row = pd?.GetValue(row);
            }
            return row;
        }

        public static List<object> Rows(object source, string member)
        {
            if (source is DevExpress.Xpo.XPObjectSource xpo)
                source = xpo.EntityType == null ? null : new DevExpress.Xpo.XPCollection(DevExpress.Xpo.XpoDefault.Session ?? new DevExpress.Xpo.Session(), xpo.EntityType, xpo.Filter);
            if (source is IListSource listSource) source = listSource.GetList();
            if (source is Type) return [];
            if (!string.IsNullOrEmpty(member) && source is not null && source is not IEnumerable) source = Member(source, member);
            return source switch { null => [], string s => [s], IEnumerable e => e.Cast<object>().ToList(), _ => [source] };
        }
    }

    // The layout as plain XML of its bands, controls and bindings.
    internal static class ReportLayout
    {
        const string UiNamespace = "DevExpress.XtraReports.UI.";
        static string F(float f) => f.ToString("R", CultureInfo.InvariantCulture);
        static float P(string s) => float.Parse(s, CultureInfo.InvariantCulture);

        public static XDocument Write(XtraReport report)
        {
            XElement root = Control(report);
            root.Add(new XAttribute("PaperKind", report.PaperKind), new XAttribute("Landscape", report.Landscape),
                new XAttribute("Margins", string.Join(",", new[] { report.Margins.Left, report.Margins.Right, report.Margins.Top, report.Margins.Bottom }.Select(F))));
            if (report.DisplayName != null) root.Add(new XAttribute("DisplayName", report.DisplayName));
            return new XDocument(root);
        }

        static XElement Control(XRControl c)
        {
            XElement e = new(c is XtraReport ? "XtraReport" : c is Band ? "Band" : "Control", new XAttribute("Kind", c.GetType().Name));
            void A(string name, object value) { if (value != null) e.Add(new XAttribute(name, value)); }
            A("Name", c.Name);
            if (!string.IsNullOrEmpty(c.Text)) A("Text", c.Text);
            if (c is Band band) { A("HeightF", F(band.HeightF)); if (band.PageBreak != PageBreak.None) A("PageBreak", band.PageBreak); }
            else A("Bounds", string.Join(",", new[] { c.BoundsF.X, c.BoundsF.Y, c.BoundsF.Width, c.BoundsF.Height }.Select(F)));
            if (c.Font != null) A("Font", $"{c.Font.Name}|{F(c.Font.Size)}|{c.Font.Style}");
            if (c.TextAlignment != TextAlignment.TopLeft) A("TextAlignment", c.TextAlignment);
            if (c.Borders != BorderSide.None) A("Borders", c.Borders);
            if (!c.Padding.Equals(default(PaddingInfo))) A("Padding", c.Padding);
            A("WordWrap", c.WordWrap); A("CanGrow", c.CanGrow); A("CanShrink", c.CanShrink);
            if (!c.Visible) A("Visible", false);
            A("TextFormatString", c.TextFormatString);
            if (c.ForeColor != Color.Empty) A("ForeColor", ColorTranslator.ToHtml(c.ForeColor));
            if (c.BackColor != Color.Empty) A("BackColor", ColorTranslator.ToHtml(c.BackColor));
            if (c is XRPageInfo info) A("PageInfo", info.PageInfo);
            if (c is XRCheckBox check) A("Checked", check.Checked);
            if (c is XRPictureBox picture)
            {
                A("Sizing", picture.Sizing);
                if (picture.ImageSource?.Image is Image image) { using MemoryStream ms = new(); image.Save(ms, ImageFormat.Png); A("Image", Convert.ToBase64String(ms.ToArray())); }
            }
            if (c is GroupHeaderBand group)
            {
                A("RepeatEveryPage", group.RepeatEveryPage);
                foreach (GroupField f in group.GroupFields) e.Add(new XElement("GroupField", new XAttribute("FieldName", f.FieldName ?? ""), new XAttribute("SortOrder", f.SortOrder)));
            }
            if (c is XtraReportBase owner)
            {
                A("DataMember", owner.DataMember);
                A("FilterString", owner.FilterString);
                if (DataSource(owner.DataSource) is XElement source) e.Add(source);
            }
            foreach (ExpressionBinding b in c.ExpressionBindings)
                e.Add(new XElement("ExpressionBinding", new XAttribute("EventName", b.EventName ?? ""), new XAttribute("PropertyName", b.PropertyName ?? ""), new XAttribute("Expression", b.Expression ?? "")));
            foreach (XRControl child in c.Controls) e.Add(Control(child));
            if (c is XtraReportBase withBands) foreach (Band child in withBands.Bands) e.Add(Control(child));
            return e;
        }

        static XElement DataSource(object source)
        {
            switch (source)
            {
                case null: return null;
                case DevExpress.DataAccess.ObjectBinding.ObjectDataSource ods:
                    return new XElement("DataSource", new XAttribute("Kind", "ObjectDataSource"), new XAttribute("Name", ods.Name ?? ""),
                        new XAttribute("Type", (ods.DataSource as Type ?? ods.DataSource?.GetType())?.AssemblyQualifiedName ?? ""));
                case DevExpress.Xpo.XPObjectSource xpo:
                    return new XElement("DataSource", new XAttribute("Kind", "XPObjectSource"), new XAttribute("Name", xpo.Name ?? ""),
                        new XAttribute("Type", xpo.EntityType?.AssemblyQualifiedName ?? ""), new XAttribute("Filter", xpo.Filter?.ToString() ?? ""));
                default:
                    Type type = source as Type ?? (source is IEnumerable e ? e.GetType().GetInterfaces().Where(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>)).Select(i => i.GetGenericArguments()[0]).FirstOrDefault() : source.GetType());
                    return new XElement("DataSource", new XAttribute("Kind", "Type"), new XAttribute("Type", type?.AssemblyQualifiedName ?? ""));
            }
        }

        public static void Read(XtraReport report, XElement root)
        {
            if (root == null || root.Name != "XtraReport") throw new InvalidDataException("The data is not a report layout.");
            report.Bands.Clear();
            report.Controls.Clear();
            report.ExpressionBindings.Clear();
            Fill(report, root);
            if (Enum.TryParse((string)root.Attribute("PaperKind"), out DXPaperKind kind)) report.PaperKind = kind;
            report.Landscape = (bool?)root.Attribute("Landscape") ?? false;
            float[] m = ((string)root.Attribute("Margins"))?.Split(',').Select(P).ToArray();
            if (m?.Length == 4) report.Margins = new DXMargins(m[0], m[1], m[2], m[3]);
            report.DisplayName = (string)root.Attribute("DisplayName");
        }

        static XRControl Create(XElement e)
        {
            Type type = typeof(XRControl).Assembly.GetType(UiNamespace + (string)e.Attribute("Kind"));
            if (type == null || !typeof(XRControl).IsAssignableFrom(type)) throw new InvalidDataException("Unknown report element " + (string)e.Attribute("Kind"));
            XRControl c = (XRControl)Activator.CreateInstance(type);
            Fill(c, e);
            return c;
        }

        static void Fill(XRControl c, XElement e)
        {
            string S(string n) => (string)e.Attribute(n);
            c.Name = S("Name");
            c.Text = S("Text") ?? string.Empty;
            if (c is Band band) { band.HeightF = P(S("HeightF") ?? "0"); if (Enum.TryParse(S("PageBreak"), out PageBreak pb)) band.PageBreak = pb; }
            else if (S("Bounds") is string b) { float[] v = b.Split(',').Select(P).ToArray(); c.BoundsF = new RectangleF(v[0], v[1], v[2], v[3]); }
            if (S("Font")?.Split('|') is { Length: 3 } font) c.Font = new DXFont(font[0], P(font[1]), (DXFontStyle)Enum.Parse(typeof(DXFontStyle), font[2]));
            if (Enum.TryParse(S("TextAlignment"), out TextAlignment ta)) c.TextAlignment = ta;
            if (Enum.TryParse(S("Borders"), out BorderSide bs)) c.Borders = bs;
            if (S("Padding") is string pad) c.Padding = PaddingInfo.Parse(pad);
            c.WordWrap = (bool?)e.Attribute("WordWrap") ?? c.WordWrap;
            c.CanGrow = (bool?)e.Attribute("CanGrow") ?? c.CanGrow;
            c.CanShrink = (bool?)e.Attribute("CanShrink") ?? c.CanShrink;
            c.Visible = (bool?)e.Attribute("Visible") ?? true;
            c.TextFormatString = S("TextFormatString");
            if (S("ForeColor") is string fore) c.ForeColor = ColorTranslator.FromHtml(fore);
            if (S("BackColor") is string back) c.BackColor = ColorTranslator.FromHtml(back);
            if (c is XRPageInfo info && Enum.TryParse(S("PageInfo"), out PageInfo pi)) info.PageInfo = pi;
            if (c is XRCheckBox check) check.Checked = (bool?)e.Attribute("Checked") ?? false;
            if (c is XRPictureBox picture)
            {
                if (Enum.TryParse(S("Sizing"), out ImageSizeMode sizing)) picture.Sizing = sizing;
                if (S("Image") is string image) picture.ImageSource = new ImageSource(Image.FromStream(new MemoryStream(Convert.FromBase64String(image))));
            }
            if (c is GroupHeaderBand group)
            {
                group.RepeatEveryPage = (bool?)e.Attribute("RepeatEveryPage") ?? false;
                foreach (XElement f in e.Elements("GroupField"))
                    group.GroupFields.Add(new GroupField((string)f.Attribute("FieldName"), Enum.TryParse((string)f.Attribute("SortOrder"), out XRColumnSortOrder so) ? so : XRColumnSortOrder.Ascending));
            }
            if (c is XtraReportBase owner)
            {
                owner.DataMember = S("DataMember");
                owner.FilterString = S("FilterString");
                if (e.Element("DataSource") is XElement source) owner.DataSource = DataSource(source);
            }
            foreach (XElement b in e.Elements("ExpressionBinding"))
                c.ExpressionBindings.Add(new ExpressionBinding((string)b.Attribute("EventName"), (string)b.Attribute("PropertyName"), (string)b.Attribute("Expression")));
            foreach (XElement child in e.Elements("Control")) c.Controls.Add(Create(child));
            if (c is XtraReportBase withBands) foreach (XElement child in e.Elements("Band")) withBands.Bands.Add((Band)Create(child));
        }

        static object DataSource(XElement e)
        {
            Type type = string.IsNullOrEmpty((string)e.Attribute("Type")) ? null : Type.GetType((string)e.Attribute("Type"), false);
            switch ((string)e.Attribute("Kind"))
            {
                case "ObjectDataSource": return new DevExpress.DataAccess.ObjectBinding.ObjectDataSource { Name = (string)e.Attribute("Name"), DataSource = type };
                case "XPObjectSource":
                    DevExpress.Xpo.XPObjectSource xpo = new() { Name = (string)e.Attribute("Name") };
                    if (type != null) xpo.SetEntityType(type);
                    if (!string.IsNullOrEmpty((string)e.Attribute("Filter"))) xpo.Filter = CriteriaOperator.Parse((string)e.Attribute("Filter"));
                    return xpo;
                default: return type;
            }
        }
    }
}
