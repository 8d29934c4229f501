// Stand-in for DevExpress Diagram: a diagram control that draws its shapes and connectors, zooms, selects, exports (PNG, PDF text, SVG) and prints
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Security;
using System.Windows.Forms;
using DevExpress.Diagram.Core;
using DevExpress.Utils;

namespace DevExpress.Diagram.Core
{
    public enum CanvasSizeMode { None, Fill, AutoSize }
    public enum ConnectorType { Straight, RightAngle, Curved, OrgChart }

    public class ShapeDescription
    {
        public ShapeDescription(string id) { Id = id; }
        public string Id { get; }
        public override string ToString() => Id;
    }

    public static class BasicShapes
    {
        public static ShapeDescription Rectangle { get; } = new("BasicShapes.Rectangle");
        public static ShapeDescription Ellipse { get; } = new("BasicShapes.Ellipse");
        public static ShapeDescription Hexagon { get; } = new("BasicShapes.Hexagon");
        public static ShapeDescription Diamond { get; } = new("BasicShapes.Diamond");
    }

    public static class BasicFlowchartShapes
    {
        public static ShapeDescription Process { get; } = new("BasicFlowchartShapes.Process");
        public static ShapeDescription Decision { get; } = new("BasicFlowchartShapes.Decision");
        public static ShapeDescription Data { get; } = new("BasicFlowchartShapes.Data");
        public static ShapeDescription Database { get; } = new("BasicFlowchartShapes.Database");
        public static ShapeDescription StartEnd { get; } = new("BasicFlowchartShapes.StartEnd");
        public static ShapeDescription Subprocess { get; } = new("BasicFlowchartShapes.Subprocess");
        public static ShapeDescription Document { get; } = new("BasicFlowchartShapes.Document");
    }

    public class DiagramTheme
    {
        internal DiagramTheme(string name, Color back, Color fore) { Name = name; Back = back; Fore = fore; }
        public string Name { get; }
        internal Color Back { get; }
        internal Color Fore { get; }
        public override string ToString() => Name;
    }

    public static class DiagramThemes
    {
        public static DiagramTheme Office { get; } = new("Office", Color.FromArgb(91, 155, 213), Color.White);
        public static DiagramTheme Linear { get; } = new("Linear", Color.White, Color.Black);
        public static DiagramTheme Integral { get; } = new("Integral", Color.FromArgb(68, 114, 196), Color.White);
        internal static DiagramTheme[] All => [Office, Linear, Integral];
    }
}

namespace DevExpress.XtraDiagram
{
    public class DiagramAppearanceOptions { public bool UseFont { get; set; } public bool UseBackColor { get; set; } public bool UseForeColor { get; set; } public bool UseBorderColor { get; set; } }

    public class DiagramAppearanceObject
    {
        Color _back = Color.Empty, _fore = Color.Empty, _border = Color.Empty;
        public Font Font { get; set; }
        public Color BackColor { get => _back; set { _back = value; Options.UseBackColor = true; } }
        public Color ForeColor { get => _fore; set { _fore = value; Options.UseForeColor = true; } }
        public Color BorderColor { get => _border; set { _border = value; Options.UseBorderColor = true; } }
        public DiagramAppearanceOptions Options { get; } = new();
    }

    public class PointCollection : List<PointFloat>
    {
        public PointCollection() { }
        public PointCollection(IEnumerable<PointFloat> points) : base(points) { }
    }

    public abstract class DiagramItem
    {
        /// <summary>
        /// Setting these or Content on an item already in Items does not repaint the control; only
        /// collection changes, options setters and EndUpdate do. In DevExpress, an item change
        /// redraws the diagram.
        /// </summary>
        public float X { get; set; }
        public float Y { get; set; }
        public float Width { get; set; } = 100;
        public float Height { get; set; } = 75;
        public object Tag { get; set; }
        public string Content { get; set; }
        public DiagramAppearanceObject Appearance { get; } = new();
        public RectangleF Bounds => new(X, Y, Width, Height);
    }

    public class DiagramShape : DiagramItem
    {
        public DiagramShape() { }
        public DiagramShape(ShapeDescription shape) { Shape = shape; }
        public ShapeDescription Shape { get; set; } = BasicShapes.Rectangle;
    }

    public class DiagramConnector : DiagramItem
    {
        /// <summary>
        /// The route is always drawn as straight segments from BeginPoint through Points to
        /// EndPoint, whatever Type holds. BeginItem and EndItem never move the end points either.
        /// In DevExpress, the connector type picks the routing, and an attached connector follows
        /// its shapes.
        /// </summary>
        public ConnectorType Type { get; set; } = ConnectorType.RightAngle;
        public PointFloat BeginPoint { get; set; }
        public PointFloat EndPoint { get; set; }
        public PointCollection Points { get; set; } = new();
        public bool CanChangeRoute { get; set; } = true;
        public bool CanDragBeginPoint { get; set; } = true;
        public bool CanDragEndPoint { get; set; } = true;
        public string BeginLeftLabel { get; set; }
        public string BeginRightLabel { get; set; }
        public float BeginLabelArrowOffset { get; set; }
        public float BeginLabelConnectorOffset { get; set; }
        public DiagramShape BeginItem { get; set; }
        public DiagramShape EndItem { get; set; }
        internal IEnumerable<PointF> Route() => new[] { (PointF)BeginPoint }.Concat(Points.Select(p => (PointF)p)).Append(EndPoint);
    }

    public class DiagramItemCollection : System.Collections.ObjectModel.Collection<DiagramItem>
    {
        readonly DiagramControl _owner;
        internal DiagramItemCollection(DiagramControl owner) { _owner = owner; }
        protected override void InsertItem(int index, DiagramItem item) { base.InsertItem(index, item); _owner.Changed(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); _owner.Changed(); }
        protected override void ClearItems() { base.ClearItems(); _owner.Changed(); }
    }

    public class DiagramOptionsView
    {
        readonly DiagramControl _owner;
        float _zoom = 1f;
        bool _grid = true, _rulers = true, _breaks = true;
        internal DiagramOptionsView(DiagramControl owner) { _owner = owner; }
        /// <summary>
        /// CanvasSizeMode is stored but never read here, while in DevExpress it sizes the canvas.
        /// PaperKind and Landscape only feed PageSize for FitToPage and FitToWidth.
        /// </summary>
        public CanvasSizeMode CanvasSizeMode { get; set; } = CanvasSizeMode.AutoSize;
        public DiagramTheme Theme { get; set; } = DiagramThemes.Office;
        public PaperKind PaperKind { get; set; } = PaperKind.Letter;
        public bool Landscape { get; set; }
        public float ZoomFactor { get => _zoom; set { _zoom = value; _owner.Changed(); } }
        public bool ShowGrid { get => _grid; set { _grid = value; _owner.Changed(); } }
        /// <summary>
        /// ShowRulers and ShowPageBreaks only trigger a repaint: OnPaint draws neither rulers nor
        /// page breaks, which DevExpress shows.
        /// </summary>
        public bool ShowRulers { get => _rulers; set { _rulers = value; _owner.Changed(); } }
        public bool ShowPageBreaks { get => _breaks; set { _breaks = value; _owner.Changed(); } }
        internal SizeF PageSize
        {
            get
            {
                Size s = PaperKind switch { PaperKind.A4 => new Size(827, 1169), PaperKind.A3 => new Size(1169, 1654), PaperKind.A5 => new Size(583, 827), PaperKind.Legal => new Size(850, 1400), _ => new Size(850, 1100) };
                return Landscape ? new SizeF(s.Height * 0.96f, s.Width * 0.96f) : new SizeF(s.Width * 0.96f, s.Height * 0.96f);
            }
        }
    }

    /// <summary>
    /// None of these flags is read. This stub offers no moving, resizing, rotating, editing,
    /// copying or adding of items by the user at all, whereas in DevExpress these options gate
    /// those actions.
    /// </summary>
    public class DiagramOptionsProtection
    {
        public bool AllowMoveItems { get; set; } = true;
        public bool AllowEditItems { get; set; } = true;
        public bool AllowAddRemoveItems { get; set; } = true;
        public bool AllowCopyItems { get; set; } = true;
        public bool AllowAttachDetachConnectors { get; set; } = true;
        public bool AllowResizeItems { get; set; } = true;
        public bool AllowRotateItems { get; set; } = true;
        public bool AllowChangeItemStyle { get; set; } = true;
    }

    public class DiagramControl : Control
    {
        int _updates;
        public DiagramControl()
        {
            DoubleBuffered = true;
            BackColor = Color.White;
            Items = new DiagramItemCollection(this);
            OptionsView = new DiagramOptionsView(this);
        }
        public DiagramItemCollection Items { get; }
        public DiagramOptionsView OptionsView { get; }
        public DiagramOptionsProtection OptionsProtection { get; } = new();
        public DiagramItem PrimarySelection { get; private set; }
        public event EventHandler SelectionChanged;

        public void BeginUpdate() => _updates++;
        public void EndUpdate() { if (--_updates <= 0) { _updates = 0; Changed(); } }
        internal void Changed() { if (_updates == 0) Invalidate(); }

        internal RectangleF Extent(IEnumerable<DiagramItem> items)
        {
            List<PointF> points = [];
            foreach (DiagramItem item in items)
            {
                if (item is DiagramConnector c) points.AddRange(c.Route());
                else { points.Add(new PointF(item.X, item.Y)); points.Add(new PointF(item.X + item.Width, item.Y + item.Height)); }
            }
            if (points.Count == 0) return RectangleF.Empty;
            float left = points.Min(p => p.X), top = points.Min(p => p.Y);
            return new RectangleF(left, top, points.Max(p => p.X) - left, points.Max(p => p.Y) - top);
        }

        public void FitToItems(IEnumerable<DiagramItem> items)
        {
            RectangleF extent = Extent(items);
            if (extent.Width <= 0 || extent.Height <= 0 || ClientSize.Width <= 0 || ClientSize.Height <= 0) return;
            OptionsView.ZoomFactor = Math.Min((ClientSize.Width - 40) / extent.Width, (ClientSize.Height - 40) / extent.Height);
            AutoScrollOffset = Point.Empty;
        }

        public void FitToPage() { SizeF page = OptionsView.PageSize; OptionsView.ZoomFactor = Math.Min(ClientSize.Width / page.Width, ClientSize.Height / page.Height); }
        public void FitToWidth() => OptionsView.ZoomFactor = ClientSize.Width / OptionsView.PageSize.Width;

        PointF Origin => Extent(Items) is { IsEmpty: false } e ? new PointF(20 - e.Left * OptionsView.ZoomFactor, 20 - e.Top * OptionsView.ZoomFactor) : new PointF(20, 20);

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The grid is vertical lines only, 20 pixels apart in control space, and does not
            // follow the zoom. The DevExpress grid has horizontal lines too.
            if (OptionsView.ShowGrid)
                using (Pen grid = new(Color.FromArgb(235, 235, 235)))
                    for (int x = 0; x < Width; x += 20) e.Graphics.DrawLine(grid, x, 0, x, Height);
            e.Graphics.TranslateTransform(Origin.X, Origin.Y);
            e.Graphics.ScaleTransform(OptionsView.ZoomFactor, OptionsView.ZoomFactor);
            Draw(e.Graphics);
        }

        internal void Draw(Graphics g)
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;
            DiagramTheme theme = OptionsView.Theme ?? DiagramThemes.Office;
            foreach (DiagramConnector c in Items.OfType<DiagramConnector>())
            {
                using Pen pen = new(c.Appearance.Options.UseBorderColor ? c.Appearance.BorderColor : Color.DimGray, 1.5f) { CustomEndCap = new AdjustableArrowCap(4, 4) };
                g.DrawLines(pen, c.Route().ToArray());
                string label = c.BeginLeftLabel ?? c.BeginRightLabel;
                if (!string.IsNullOrEmpty(label))
                    g.DrawString(label, c.Appearance.Font ?? Font, Brushes.Black, c.BeginPoint.X + (c.BeginLeftLabel != null ? -c.BeginLabelArrowOffset - g.MeasureString(label, c.Appearance.Font ?? Font).Width : c.BeginLabelArrowOffset), c.BeginPoint.Y + c.BeginLabelConnectorOffset);
            }
            foreach (DiagramShape s in Items.OfType<DiagramShape>())
            {
                RectangleF r = s.Bounds;
                using GraphicsPath path = Outline(s.Shape?.Id ?? string.Empty, r);
                using SolidBrush fill = new(s.Appearance.Options.UseBackColor ? s.Appearance.BackColor : theme.Back);
                using Pen border = new(s == PrimarySelection ? Color.OrangeRed : s.Appearance.Options.UseBorderColor ? s.Appearance.BorderColor : Color.DimGray, s == PrimarySelection ? 3f : 1f);
                using SolidBrush text = new(s.Appearance.Options.UseForeColor ? s.Appearance.ForeColor : theme.Fore);
                g.FillPath(fill, path);
                g.DrawPath(border, path);
                g.DrawString(s.Content ?? string.Empty, s.Appearance.Font ?? Font, text, r, new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center });
            }
        }

        static GraphicsPath Outline(string id, RectangleF r)
        {
            GraphicsPath p = new();
            float w = r.Width, h = r.Height, x = r.X, y = r.Y, m = Math.Min(w, h) / 4;
            if (id.EndsWith("Decision") || id.EndsWith("Diamond")) p.AddPolygon([new PointF(x + w / 2, y), new PointF(x + w, y + h / 2), new PointF(x + w / 2, y + h), new PointF(x, y + h / 2)]);
            else if (id.EndsWith("Hexagon")) p.AddPolygon([new PointF(x + m, y), new PointF(x + w - m, y), new PointF(x + w, y + h / 2), new PointF(x + w - m, y + h), new PointF(x + m, y + h), new PointF(x, y + h / 2)]);
            else if (id.EndsWith(".Data")) p.AddPolygon([new PointF(x + m, y), new PointF(x + w, y), new PointF(x + w - m, y + h), new PointF(x, y + h)]);
            else if (id.EndsWith("StartEnd") || id.EndsWith("Ellipse"))
            {
                float d = Math.Min(h, w);
                p.AddArc(x, y, d, h, 90, 180); p.AddArc(x + w - d, y, d, h, 270, 180); p.CloseFigure();
            }
            else if (id.EndsWith("Database")) { p.AddEllipse(x, y, w, m); p.AddRectangle(new RectangleF(x, y + m / 2, w, h - m)); p.AddEllipse(x, y + h - m, w, m); }
            else { p.AddRectangle(r); if (id.EndsWith("Subprocess")) { p.AddLine(x + m / 2, y, x + m / 2, y + h); p.CloseFigure(); p.AddLine(x + w - m / 2, y, x + w - m / 2, y + h); } }
            return p;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            PointF at = new((e.X - Origin.X) / OptionsView.ZoomFactor, (e.Y - Origin.Y) / OptionsView.ZoomFactor);
            // Only shapes can be hit, and only one item is ever selected. Connectors are never
            // selected, unlike DevExpress, which selects connectors too and supports multiple
            // selection.
            DiagramItem hit = Items.OfType<DiagramShape>().LastOrDefault(s => s.Bounds.Contains(at));
            if (hit != PrimarySelection) { PrimarySelection = hit; SelectionChanged?.Invoke(this, EventArgs.Empty); Invalidate(); }
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            if ((ModifierKeys & Keys.Control) != 0) OptionsView.ZoomFactor = Math.Max(0.1f, Math.Min(5f, OptionsView.ZoomFactor * (e.Delta > 0 ? 1.1f : 1 / 1.1f)));
        }

        Bitmap Render()
        {
            RectangleF extent = Extent(Items);
            Bitmap bitmap = new((int)Math.Max(1, extent.Width + 40), (int)Math.Max(1, extent.Height + 40));
            using Graphics g = Graphics.FromImage(bitmap);
            g.Clear(Color.White);
            g.TranslateTransform(20 - extent.Left, 20 - extent.Top);
            Draw(g);
            return bitmap;
        }

        public void ExportDiagram(string fileName)
        {
            string extension = Path.GetExtension(fileName).ToLowerInvariant();
            using FileStream fs = File.Create(fileName);
            // PDF export writes only the shape texts as lines of text, not the drawing. SVG draws
            // every shape as a plain rectangle and each connector as a polyline without arrowhead.
            // DevExpress exports the rendered diagram in both formats.
            if (extension == ".pdf")
                DevExpress.XtraPrinting.Native.DocumentWriter.WritePdf(fs, ShapeLines());
            else if (extension == ".svg")
            {
                RectangleF ext = Extent(Items);
                System.Text.StringBuilder svg = new($"<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"{(int)ext.Width + 40}\" height=\"{(int)ext.Height + 40}\" viewBox=\"{(int)ext.Left - 20} {(int)ext.Top - 20} {(int)ext.Width + 40} {(int)ext.Height + 40}\">");
                foreach (DiagramConnector c in Items.OfType<DiagramConnector>())
                    svg.Append("<polyline fill=\"none\" stroke=\"dimgray\" points=\"").Append(string.Join(" ", c.Route().Select(p => FormattableString.Invariant($"{p.X},{p.Y}")))).Append("\"/>");
                foreach (DiagramShape s in Items.OfType<DiagramShape>())
                    svg.Append(FormattableString.Invariant($"<rect x=\"{s.X}\" y=\"{s.Y}\" width=\"{s.Width}\" height=\"{s.Height}\" fill=\"{ColorTranslator.ToHtml(s.Appearance.Options.UseBackColor ? s.Appearance.BackColor : Color.SteelBlue)}\" stroke=\"dimgray\"/>"))
                       .Append(FormattableString.Invariant($"<text x=\"{s.X + s.Width / 2}\" y=\"{s.Y + s.Height / 2}\" text-anchor=\"middle\" dominant-baseline=\"middle\" font-family=\"Tahoma\" font-size=\"11\">{SecurityElement.Escape(s.Content ?? string.Empty)}</text>"));
                byte[] bytes = System.Text.Encoding.UTF8.GetBytes(svg.Append("</svg>").ToString());
                fs.Write(bytes, 0, bytes.Length);
            }
            else
            {
                using Bitmap bitmap = Render();
                bitmap.Save(fs, extension is ".jpg" or ".jpeg" ? ImageFormat.Jpeg : extension == ".bmp" ? ImageFormat.Bmp : ImageFormat.Png);
            }
        }

        PrintDocument PrintDocument()
        {
            PrintDocument document = new();
            document.DefaultPageSettings.Landscape = OptionsView.Landscape;
            document.PrintPage += (_, e) =>
            {
                using Bitmap bitmap = Render();
                float scale = Math.Min(1f, Math.Min(e.MarginBounds.Width / (float)bitmap.Width, e.MarginBounds.Height / (float)bitmap.Height));
                e.Graphics.DrawImage(bitmap, e.MarginBounds.Left, e.MarginBounds.Top, bitmap.Width * scale, bitmap.Height * scale);
            };
            return document;
        }

        public void Print() { using PrintDocument document = PrintDocument(); document.Print(); }
        // The shapes' texts, top to bottom and left to right.
        IEnumerable<string> ShapeLines() => Items.OfType<DiagramShape>().OrderBy(s => s.Y).ThenBy(s => s.X).Select(s => s.Content ?? string.Empty);

        // The plain preview window the reports and lists use (PrintPreviewDialog draws nothing under Mono); Print prints the drawing.
        public void ShowPrintPreview()
        {
            using Form form = DevExpress.XtraPrinting.Native.DocumentWriter.PreviewForm(FindForm()?.Text, ShapeLines, (_, printer) =>
            {
                using PrintDocument document = PrintDocument();
                document.PrinterSettings.PrinterName = printer;
                document.Print();
            });
            // The preview lists the shape texts as lines rather than showing the diagram drawing
            // that DevExpress previews.
            form.ShowDialog(FindForm());
        }
    }
}

namespace DevExpress.XtraDiagram.Bars
{
    using DevExpress.XtraBars;

    public interface IDiagramCommandItem { DiagramBarController Controller { get; set; } }

    public class DiagramBarItemCollection : System.Collections.ObjectModel.Collection<BarItem>
    {
        readonly DiagramBarController _owner;
        internal DiagramBarItemCollection(DiagramBarController owner) { _owner = owner; }
        protected override void InsertItem(int index, BarItem item) { base.InsertItem(index, item); if (item is IDiagramCommandItem c) c.Controller = _owner; }
    }

    public class DiagramBarController : Component, ISupportInitialize
    {
        DiagramControl _control;
        public DiagramBarController() { BarItems = new DiagramBarItemCollection(this); }
        public DiagramBarItemCollection BarItems { get; }
        public DiagramControl Control { get => _control; set { _control = value; Update(); } }
        internal void Update() { foreach (BarItem item in BarItems) if (item is DiagramCheckItem c) c.Sync(); }
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() => Update();
    }

    public abstract class DiagramButtonItem : BarButtonItem, IDiagramCommandItem
    {
        protected DiagramButtonItem() { ItemClick += (_, _) => { if (Controller?.Control is DiagramControl d) Execute(d); }; }
        public DiagramBarController Controller { get; set; }
        protected abstract void Execute(DiagramControl diagram);
    }

    public abstract class DiagramCheckItem : BarCheckItem, IDiagramCommandItem
    {
        bool _syncing;
        protected DiagramCheckItem() { CheckedChanged += (_, _) => { if (!_syncing && Controller?.Control is DiagramControl d) Set(d, Checked); }; }
        DiagramBarController _controller;
        public DiagramBarController Controller { get => _controller; set { _controller = value; Sync(); } }
        internal void Sync() { if (Controller?.Control is DiagramControl d) { _syncing = true; Checked = Get(d); _syncing = false; } }
        protected abstract bool Get(DiagramControl diagram);
        protected abstract void Set(DiagramControl diagram, bool value);
    }

    public class DiagramCommandShowRulersBarCheckItem : DiagramCheckItem
    {
        protected override bool Get(DiagramControl d) => d.OptionsView.ShowRulers;
        protected override void Set(DiagramControl d, bool value) => d.OptionsView.ShowRulers = value;
    }

    public class DiagramCommandShowGridBarCheckItem : DiagramCheckItem
    {
        protected override bool Get(DiagramControl d) => d.OptionsView.ShowGrid;
        protected override void Set(DiagramControl d, bool value) => d.OptionsView.ShowGrid = value;
    }

    public class DiagramCommandShowPageBreaksBarCheckItem : DiagramCheckItem
    {
        protected override bool Get(DiagramControl d) => d.OptionsView.ShowPageBreaks;
        protected override void Set(DiagramControl d, bool value) => d.OptionsView.ShowPageBreaks = value;
    }

    public class DiagramCommandFitToPageBarButtonItem : DiagramButtonItem { protected override void Execute(DiagramControl d) => d.FitToPage(); }
    public class DiagramCommandFitToWidthBarButtonItem : DiagramButtonItem { protected override void Execute(DiagramControl d) => d.FitToWidth(); }

    // Each click moves to the next theme.
    public class DiagramCommandThemesBarGalleryItem : DiagramButtonItem
    {
        protected override void Execute(DiagramControl d)
        {
            DiagramTheme[] all = DiagramThemes.All;
            d.OptionsView.Theme = all[(Array.IndexOf(all, d.OptionsView.Theme) + 1) % all.Length];
            d.Invalidate();
        }
    }
}
