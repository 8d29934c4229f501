// Stand-in for DevExpress Utils: appearances, formats, tooltips, image options, shortcuts and small helper types.
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Svg;

namespace DevExpress.Utils
{
    public enum DefaultBoolean { True, False, Default }
    public enum HorzAlignment { Default, Near, Center, Far }
    public enum VertAlignment { Default, Top, Center, Bottom }
    public enum WordWrap { Default, Wrap, NoWrap }
    public enum Trimming { Default, None, Character, Word, EllipsisCharacter, EllipsisWord, EllipsisPath }
    public enum FormatType { None, Numeric, DateTime, Custom }
    public enum Locations { Default, Left, Top, Right, Bottom }
    public enum ToolTipAnchor { Default, BottomCenter, Cursor, Object }
    public enum ToolTipIconType { None, Application, Asterisk, Error, Exclamation, Hand, Information, Question, Warning, WindLogo }
    public enum ToolTipType { Default, Standard, SuperTip, Flyout }
    public enum ContextItemPanel { Center, Top, Bottom, Left, Right, Custom }
    public enum ContextItemPosition { Center, Near, Far, Left, Right, Top, Bottom }

    public class TextOptions
    {
        public HorzAlignment HAlignment { get; set; }
        public VertAlignment VAlignment { get; set; }
        public WordWrap WordWrap { get; set; }
        public Trimming Trimming { get; set; }
    }

    public class AppearanceOptions
    {
        public bool UseFont { get; set; }
        public bool UseForeColor { get; set; }
        public bool UseBackColor { get; set; }
        public bool UseBorderColor { get; set; }
        public bool UseTextOptions { get; set; }
        public bool UseImage { get; set; }
    }

    public class AppearanceObject : IDisposable
    {
        public static Font DefaultFont { get; set; } = Control.DefaultFont;
        Font font;
        /// <summary>
        /// Setting the font marks UseFont, but the ForeColor and BackColor setters below leave
        /// UseForeColor and UseBackColor unchanged, unlike the library, where setting a colour also
        /// sets its Use flag.
        /// </summary>
        public Font Font { get => font ?? DefaultFont; set { font = value; Options.UseFont = value != null; Changed?.Invoke(this, EventArgs.Empty); } }
        Color foreColor;
        public Color ForeColor { get => foreColor; set { foreColor = value; Changed?.Invoke(this, EventArgs.Empty); } }
        Color backColor;
        public Color BackColor { get => backColor; set { backColor = value; Changed?.Invoke(this, EventArgs.Empty); } }
        public Color BackColor2 { get; set; }
        public Color BorderColor { get; set; }
        public FontStyle FontStyleDelta { get; set; }
        public float FontSizeDelta { get; set; }
        public Image Image { get; set; }
        public TextOptions TextOptions { get; } = new TextOptions();
        public AppearanceOptions Options { get; } = new AppearanceOptions();
        public event EventHandler Changed;
        /// <summary>
        /// FontSizeDelta is ignored here, unlike the library, which also applies the size delta to
        /// the font it returns.
        /// </summary>
        public Font GetFont() => FontStyleDelta == FontStyle.Regular ? Font : new Font(Font, Font.Style | FontStyleDelta);
        public Color GetForeColor() => ForeColor.IsEmpty ? SystemColors.ControlText : ForeColor;
        public Color GetBackColor() => BackColor.IsEmpty ? SystemColors.Window : BackColor;
        public AppearanceObject GetBackColorAppearance() => this;
        /// <summary>
        /// The cache argument is ignored and a new brush is made on each call, unlike the library,
        /// which hands out a brush held by the cache.
        /// </summary>
        public Brush GetBackBrush(GraphicsCache cache) => new SolidBrush(GetBackColor());
        public Brush GetForeBrush(GraphicsCache cache) => new SolidBrush(GetForeColor());
        /// <summary>
        /// TextOptions.Trimming is not carried into the format, unlike the library, which applies
        /// trimming too.
        /// </summary>
        public StringFormat GetStringFormat()
        {
            var f = new StringFormat();
            f.Alignment = TextOptions.HAlignment switch { HorzAlignment.Center => StringAlignment.Center, HorzAlignment.Far => StringAlignment.Far, _ => StringAlignment.Near };
            f.LineAlignment = TextOptions.VAlignment switch { VertAlignment.Top => StringAlignment.Near, VertAlignment.Bottom => StringAlignment.Far, _ => StringAlignment.Center };
            if (TextOptions.WordWrap == WordWrap.NoWrap) f.FormatFlags |= StringFormatFlags.NoWrap;
            return f;
        }
        public virtual void Assign(AppearanceObject source)
        {
            if (source == null) return;
            // Options and TextOptions.Trimming are not copied, unlike the library's Assign, which
            // copies the Use flags as well.
            font = source.font; ForeColor = source.ForeColor; BackColor = source.BackColor; BackColor2 = source.BackColor2; BorderColor = source.BorderColor;
            FontStyleDelta = source.FontStyleDelta; FontSizeDelta = source.FontSizeDelta; Image = source.Image;
            TextOptions.HAlignment = source.TextOptions.HAlignment; TextOptions.VAlignment = source.TextOptions.VAlignment; TextOptions.WordWrap = source.TextOptions.WordWrap;
        }
        /// <summary>
        /// Image, FontSizeDelta, TextOptions and Options keep their values, unlike the library's
        /// Reset, which restores them all.
        /// </summary>
        public virtual void Reset() { font = null; ForeColor = BackColor = BackColor2 = BorderColor = Color.Empty; FontStyleDelta = FontStyle.Regular; }
        /// <summary>
        /// Both do nothing, so the font and colour setters raise Changed at once, unlike the
        /// library, which holds change notifications until EndUpdate.
        /// </summary>
        public void BeginUpdate() { }
        public void EndUpdate() { }
        public void Dispose() { }
        // Puts the colours and font that were set on a WinForms control.
        public void ApplyTo(Control control)
        {
            if (control == null) return;
            if (font != null) control.Font = GetFont(); else if (FontStyleDelta != FontStyle.Regular) control.Font = new Font(control.Font, control.Font.Style | FontStyleDelta);
            if (!ForeColor.IsEmpty) control.ForeColor = ForeColor;
            if (!BackColor.IsEmpty) control.BackColor = BackColor;
        }
    }

    public class AppearanceObjectEx : AppearanceObject { }
    public class SerializableAppearanceObject : AppearanceObject { }

    public class StateAppearances
    {
        public AppearanceObject Normal { get; } = new AppearanceObject();
        public AppearanceObject Hovered { get; } = new AppearanceObject();
        public AppearanceObject Pressed { get; } = new AppearanceObject();
        public AppearanceObject Disabled { get; } = new AppearanceObject();
        public AppearanceObject Selected { get; } = new AppearanceObject();
    }

    public class AppearanceDefault
    {
        public AppearanceDefault() { }
        public AppearanceDefault(Color foreColor, Color backColor) { ForeColor = foreColor; BackColor = backColor; }
        public Color ForeColor { get; set; }
        public Color BackColor { get; set; }
    }

    public class FormatInfo
    {
        public FormatType FormatType { get; set; }
        public string FormatString { get; set; } = "";
        public IFormatProvider Format { get; set; }
        public string GetDisplayText(object value)
        {
            if (value == null || value is DBNull) return "";
            // FormatType is never consulted, so any non-empty FormatString is applied, unlike the
            // library, which leaves values unformatted while FormatType is None.
            if (string.IsNullOrEmpty(FormatString)) return Convert.ToString(value);
            if (FormatString.Contains("{")) return string.Format(Format, FormatString, value);
            return value is IFormattable f ? f.ToString(FormatString, Format) : value.ToString();
        }
        public void Assign(FormatInfo info) { if (info == null) return; FormatType = info.FormatType; FormatString = info.FormatString; Format = info.Format; }
    }

    public class KeyShortcut
    {
        public static readonly KeyShortcut Empty = new KeyShortcut(Keys.None);
        public KeyShortcut() : this(Keys.None) { }
        public KeyShortcut(Keys key) { Key = key; }
        public Keys Key { get; }
        public bool IsExist => Key != Keys.None;
        public override string ToString() => Key == Keys.None ? "" : new KeysConverter().ConvertToString(Key);
    }

    public struct PointFloat
    {
        public PointFloat(float x, float y) { X = x; Y = y; }
        public PointFloat(double x, double y) { X = (float)x; Y = (float)y; }
        public float X { get; set; }
        public float Y { get; set; }
        public static implicit operator PointF(PointFloat p) => new PointF(p.X, p.Y);
    }

    public abstract class BaseToolTipItem
    {
        public string Text { get; set; }
        public Image Image { get; set; }
        public ImageOptions ImageOptions { get; } = new ImageOptions();
        public bool AllowHtmlText { get; set; }
        public DefaultBoolean AllowHtmlTextDefault { get; set; }
    }
    public class ToolTipItem : BaseToolTipItem
    {
        public ToolTipItem() { }
        public ToolTipItem(string text) { Text = text; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }
    public class ToolTipTitleItem : ToolTipItem
    {
        public ToolTipTitleItem() { }
        public ToolTipTitleItem(string text) : base(text) { }
    }
    public class ToolTipSeparatorItem : BaseToolTipItem { }

    public class ToolTipItemCollection : Collection<BaseToolTipItem>
    {
        public ToolTipTitleItem AddTitle(string text) { var i = new ToolTipTitleItem(text); Add(i); return i; }
        public ToolTipItem Add(string text) { var i = new ToolTipItem(text); Add(i); return i; }
        public ToolTipSeparatorItem AddSeparator() { var i = new ToolTipSeparatorItem(); Add(i); return i; }
    }

    public class SuperToolTip
    {
        public ToolTipItemCollection Items { get; } = new ToolTipItemCollection();
        public DefaultBoolean AllowHtmlText { get; set; }
        public int MaxWidth { get; set; }
        public bool IsEmpty => Items.Count == 0;
        // The plain text of the tip: its items one a line.
        public override string ToString() => string.Join(Environment.NewLine, Items.Where(i => !string.IsNullOrEmpty(i.Text)).Select(i => i.Text));
        /// <summary>
        /// Footer text is dropped, unlike the library, which also adds a separator and the footer
        /// when footer text is set.
        /// </summary>
        public void Setup(SuperToolTipSetupArgs args)
        {
            Items.Clear();
            if (!string.IsNullOrEmpty(args.Title.Text)) Items.AddTitle(args.Title.Text);
            if (!string.IsNullOrEmpty(args.Contents.Text)) Items.Add(args.Contents.Text);
        }
    }
    public class SuperToolTipSetupArgs
    {
        public ToolTipItem Title { get; } = new ToolTipItem();
        public ToolTipItem Contents { get; } = new ToolTipItem();
        public ToolTipItem Footer { get; } = new ToolTipItem();
    }

    public class ToolTipControllerShowEventArgs : EventArgs
    {
        public string ToolTip { get; set; }
        public string Title { get; set; }
        public SuperToolTip SuperTip { get; set; }
        public ToolTipIconType IconType { get; set; }
        public ToolTipType ToolTipType { get; set; }
    }

    public class ToolTipController : Component
    {
        static ToolTipController defaultController;
        public static ToolTipController DefaultController => defaultController ??= new ToolTipController();
        readonly ToolTip tip = new ToolTip();
        public bool AllowHtmlText { get; set; }
        public int InitialDelay { get => tip.InitialDelay; set => tip.InitialDelay = value; }
        public int AutoPopDelay { get => tip.AutoPopDelay; set => tip.AutoPopDelay = value; }
        public ToolTipType ToolTipType { get; set; }
        public void ShowHint(string text) => ShowHint(text, Control.MousePosition);
        /// <summary>
        /// Shows a plain WinForms tooltip on the active form, 12 pixels right of and 18 pixels
        /// below the point, lasting 5 seconds when AutoPopDelay is not positive. With no active
        /// form nothing shows, unlike the library's own hint window. AllowHtmlText and ToolTipType
        /// have no effect.
        /// </summary>
        public void ShowHint(string text, Point screenLocation)
        {
            HideHint();
            var owner = Form.ActiveForm;
            if (owner == null || string.IsNullOrEmpty(text)) return;
            var p = owner.PointToClient(screenLocation);
            tip.Show(text, owner, p.X + 12, p.Y + 18, tip.AutoPopDelay > 0 ? tip.AutoPopDelay : 5000);
            shownOn = owner;
        }
        public void ShowHint(ToolTipControllerShowEventArgs args) => ShowHint(args?.ToolTip ?? args?.SuperTip?.ToString());
        Control shownOn;
        public void HideHint() { if (shownOn != null && !shownOn.IsDisposed) tip.Hide(shownOn); shownOn = null; }
        public void SetToolTip(Control control, string text) => tip.SetToolTip(control, text);
        /// <summary>
        /// The super tip is shown only as its plain text, unlike the library, which draws its
        /// title, items and images.
        /// </summary>
        public void SetSuperTip(Control control, SuperToolTip superTip) => tip.SetToolTip(control, superTip?.ToString());
        protected override void Dispose(bool disposing) { if (disposing) tip.Dispose(); base.Dispose(disposing); }
    }

    public class ImageUri
    {
        public string Uri { get; set; }
        public bool HasImage => !string.IsNullOrEmpty(Uri);
    }

    // Base of the image options of buttons, items and captions.
    public class ImageOptions
    {
        Image image;
        public Image Image { get => image; set { image = value; Changed?.Invoke(this, EventArgs.Empty); } }
        public Image LargeImage { get; set; }
        public Image DisabledImage { get; set; }
        public object Images { get; set; }
        public object LargeImages { get; set; }
        public string ImageKey { get; set; }
        public int ImageIndex { get; set; } = -1;
        public string LargeImageKey { get; set; }
        public int LargeImageIndex { get; set; } = -1;
        SvgImage svgImage;
        public SvgImage SvgImage { get => svgImage; set { svgImage = value; Changed?.Invoke(this, EventArgs.Empty); } }
        public Size SvgImageSize { get; set; }
        public SvgImageColorizationMode SvgImageColorizationMode { get; set; }
        public DefaultBoolean AllowGlyphSkinning { get; set; } = DefaultBoolean.Default;
        public ImageUri ImageUri { get; } = new ImageUri();
        public Padding ImagePadding { get; set; }
        public ContentAlignment Alignment { get; set; } = ContentAlignment.MiddleLeft;
        /// <summary>
        /// ImageIndex and ImageKey into Images count neither here nor in GetImage below, unlike the
        /// library, which resolves them from the image list.
        /// </summary>
        public bool HasImage => image != null || svgImage != null || LargeImage != null;
        public event EventHandler Changed;
        // The picture to show: the image, else the SVG image rendered at its size (default 16x16).
        public Image GetImage()
        {
            if (image != null) return image;
            if (svgImage == null) return null;
            var size = SvgImageSize.IsEmpty ? new Size(16, 16) : SvgImageSize;
            return svgImage.Render(size);
        }
        public virtual void Assign(ImageOptions source)
        {
            if (source == null) return;
            image = source.image; svgImage = source.svgImage; SvgImageSize = source.SvgImageSize; ImageKey = source.ImageKey; ImageIndex = source.ImageIndex;
            LargeImage = source.LargeImage; LargeImageKey = source.LargeImageKey; LargeImageIndex = source.LargeImageIndex; AllowGlyphSkinning = source.AllowGlyphSkinning;
        }
        public void Reset() { image = null; svgImage = null; ImageKey = null; ImageIndex = -1; }
    }

    public class ImageCollectionImageOptions : ImageOptions { }

    public class DXMouseEventArgs : MouseEventArgs
    {
        public DXMouseEventArgs(MouseButtons buttons, int clicks, int x, int y, int delta) : base(buttons, clicks, x, y, delta) { }
        public bool Handled { get; set; }
        public bool IsHMouseWheel { get; set; }
        public static DXMouseEventArgs GetMouseArgs(MouseEventArgs e) => e as DXMouseEventArgs ?? new DXMouseEventArgs(e.Button, e.Clicks, e.X, e.Y, e.Delta);
    }

    public class HyperlinkClickEventArgs : EventArgs
    {
        public string Link { get; set; }
        public string Text { get; set; }
        public MouseEventArgs MouseArgs { get; set; }
    }
    public delegate void HyperlinkClickEventHandler(object sender, HyperlinkClickEventArgs e);

    public class OpenHyperlinkEventArgs : EventArgs
    {
        public OpenHyperlinkEventArgs(string link) { Link = link; }
        public string Link { get; }
        public bool Handled { get; set; }
    }
    public delegate void OpenHyperlinkEventHandler(object sender, OpenHyperlinkEventArgs e);

    public class ContextItemAlignmentOptions
    {
        public ContextItemPanel Panel { get; set; }
        public ContextItemPosition Position { get; set; }
    }
    public class ContextItemImageOptionsCollection
    {
        public ImageOptions ItemNormal { get; } = new ImageOptions();
        public ImageOptions ItemHovered { get; } = new ImageOptions();
    }
    public abstract class ContextItem
    {
        public string Name { get; set; }
        public object Id { get; set; }
        public bool Visible { get; set; } = true;
        public bool Enabled { get; set; } = true;
        public string Caption { get; set; }
        public string ToolTip { get; set; }
        public object Tag { get; set; }
        public ContextItemAlignmentOptions AlignmentOptions { get; } = new ContextItemAlignmentOptions();
        public ContextItemImageOptionsCollection ImageOptionsCollection { get; } = new ContextItemImageOptionsCollection();
        public event ContextItemClickEventHandler Click;
        public void PerformClick(object dataItem) => Click?.Invoke(this, new ContextItemClickEventArgs(this, dataItem));
    }
    public class ContextButton : ContextItem { }
    public class ContextItemCollection : Collection<ContextItem> { }
    public class ContextItemClickEventArgs : EventArgs
    {
        public ContextItemClickEventArgs(ContextItem item, object dataItem) { Item = item; DataItem = dataItem; }
        public ContextItem Item { get; }
        public object DataItem { get; }
        public Rectangle ScreenBounds { get; set; }
    }
    public delegate void ContextItemClickEventHandler(object sender, ContextItemClickEventArgs e);

    // A floating panel shown beside its owner control.
    public class FlyoutPanel : UserControl
    {
        Form beakForm;
        public Control OwnerControl { get; set; }
        public FlyoutPanelOptions Options { get; } = new FlyoutPanelOptions();
        public bool IsPopupOpen => beakForm != null && beakForm.Visible;
        public void ShowBeakForm() => ShowBeakForm(Control.MousePosition);
        public void ShowBeakForm(Point screenLocation) => ShowBeakForm(screenLocation, false);
        /// <summary>
        /// Opens a plain tool window at the point with no beak and closes it whenever it loses
        /// focus, whatever Options.CloseOnOuterClick and Options.Location say, unlike the library's
        /// beak form.
        /// </summary>
        public void ShowBeakForm(Point screenLocation, bool immediate)
        {
            HideBeakForm();
            beakForm = new Form { FormBorderStyle = FormBorderStyle.FixedToolWindow, StartPosition = FormStartPosition.Manual, ShowInTaskbar = false, Location = screenLocation, ClientSize = ClientSize };
            Dock = DockStyle.Fill;
            beakForm.Controls.Add(this);
            beakForm.Deactivate += (s, e) => HideBeakForm();
            beakForm.Show(OwnerControl?.FindForm());
        }
        public void ShowPopup() => ShowBeakForm();
        public void HidePopup() => HideBeakForm();
        public void HideBeakForm()
        {
            var f = beakForm; beakForm = null;
            if (f == null) return;
            f.Controls.Remove(this);
            f.Close(); f.Dispose();
        }
    }
    public class FlyoutPanelOptions
    {
        public bool CloseOnOuterClick { get; set; }
        public Point Location { get; set; }
    }

    public static class DeserializationSettings
    {
        static readonly HashSet<Type> trusted = new HashSet<Type>();
        public static void RegisterTrustedClass(Type type) => trusted.Add(type);
        public static bool IsTrustedClass(Type type) => trusted.Contains(type);
    }

    public abstract class ControlFilter
    {
        public virtual bool FilterMethod(string methodName, object actionMethodItem) => true;
        public virtual bool FilterProperty(MemberDescriptor descriptor, object component) => true;
    }

    public class ResourceImageHelper
    {
        public static Image CreateImageFromResources(string name, System.Reflection.Assembly asm)
        {
            using var s = asm.GetManifestResourceStream(name);
            return s == null ? null : Image.FromStream(s);
        }
    }
}

namespace DevExpress.Utils.Svg
{
    public enum SvgImageRenderingMode { Default, HighQuality, HighSpeed }
}

namespace DevExpress.Utils
{
    public enum SvgImageColorizationMode { Default, None, Full, CommonPalette }
}

namespace DevExpress.Utils.Drawing
{
    public enum ObjectState { Normal = 0, Hot = 1, Pressed = 2, Disabled = 4, Selected = 8 }

    // Drawing helper over a Graphics.
    public class GraphicsCache : IDisposable
    {
        public GraphicsCache(Graphics g) { Graphics = g; }
        public GraphicsCache(PaintEventArgs e) { Graphics = e.Graphics; }
        public Graphics Graphics { get; }
        /// <summary>
        /// Each call makes a new brush or pen that the cache never frees, and Dispose frees
        /// nothing, unlike the library, which caches them and frees them on Dispose.
        /// </summary>
        public Brush GetSolidBrush(Color color) => new SolidBrush(color);
        public Pen GetPen(Color color) => new Pen(color);
        public Pen GetPen(Color color, int width) => new Pen(color, width);
        public Font GetFont(Font font, FontStyle style) => new Font(font, style);
        public void FillRectangle(Brush brush, Rectangle r) => Graphics.FillRectangle(brush, r);
        public void FillRectangle(Color color, Rectangle r) { using var b = new SolidBrush(color); Graphics.FillRectangle(b, r); }
        public void DrawRectangle(Pen pen, Rectangle r) => Graphics.DrawRectangle(pen, r);
        public void DrawRectangle(Rectangle r, Color color, int thickness) { using var p = new Pen(color, thickness); Graphics.DrawRectangle(p, r); }
        public void DrawLine(Pen pen, Point a, Point b) => Graphics.DrawLine(pen, a, b);
        public void DrawString(string s, Font font, Brush brush, Rectangle r, StringFormat format) => Graphics.DrawString(s, font, brush, r, format);
        public void DrawString(string s, Font font, Color color, Rectangle r, StringFormat format) { using var b = new SolidBrush(color); Graphics.DrawString(s, font, b, r, format); }
        public void DrawString(string s, Font font, Brush brush, Rectangle r) => Graphics.DrawString(s, font, brush, r);
        public void DrawImage(Image image, Point p) { if (image != null) Graphics.DrawImage(image, p); }
        public void DrawImage(Image image, Rectangle r) { if (image != null) Graphics.DrawImage(image, r); }
        public void DrawImage(Image image, int x, int y) { if (image != null) Graphics.DrawImage(image, x, y); }
        public SizeF CalcTextSize(string s, Font font) => Graphics.MeasureString(s, font);
        public void Dispose() { }
    }
}

namespace DevExpress.Utils.Text
{
    public class DisplayTextHighlightRange
    {
        public DisplayTextHighlightRange(int start, int length) { Start = start; Length = length; }
        public int Start { get; }
        public int Length { get; }
    }
}

namespace DevExpress.Utils.Extensions
{
    public static class EnumerableExtensions
    {
        // The items whose type is exactly T (not a subclass).
        public static IEnumerable<T> OfExactType<T>(this System.Collections.IEnumerable source) => source.Cast<object>().Where(o => o != null && o.GetType() == typeof(T)).Cast<T>();
    }
}
namespace DevExpress.Utils.Win { internal static class Placeholder { } }
namespace DevExpress.Utils.Design
{
    public interface ISmartTagFilter2
    {
        bool FilterMethod(string methodName, object actionMethodItem);
        bool FilterProperty(System.ComponentModel.MemberDescriptor descriptor, object component);
    }
    [AttributeUsage(AttributeTargets.Class)]
    public class SmartTagFilterAttribute : Attribute
    {
        public SmartTagFilterAttribute(Type filterType) { FilterType = filterType; }
        public Type FilterType { get; }
    }
}
