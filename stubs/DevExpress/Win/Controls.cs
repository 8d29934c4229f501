// Stand-in for DevExpress XtraEditors simple controls (label, button, panels, list box, tabs) and the painter/view-info/accessibility names.
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// Imitates DevExpress editor and tab controls by subclassing the matching Windows Forms
    /// controls and mapping the DevExpress properties onto them, while the painter, view-info and
    /// accessibility classes are empty type names; most extra properties, such as StyleController,
    /// ToolTip and the border and line settings, are only stored.
    /// </summary>
    public enum FindMode { Default, Always, FindClick }
    public enum FilterCriteriaDisplayStyle { Visual, Text }
    public enum FilterEditorViewMode { Visual, Text, VisualAndText, TextAndVisual }
    public enum NavigatorButtonsTextLocation { None, Center, Begin, End }
    public enum LabelAutoSizeMode { Default, None, Horizontal, Vertical, UseMaximumBounds }
    public enum ImageAlignToText { None, LeftTop, LeftCenter, LeftBottom, RightTop, RightCenter, RightBottom, TopLeft, TopCenter, TopRight, BottomLeft, BottomCenter, BottomRight }
    public enum ImageLocation { Default, TopCenter, TopLeft, TopRight, MiddleCenter, MiddleLeft, MiddleRight, BottomCenter, BottomLeft, BottomRight }

    public class LabelControlImageOptions : ImageOptions { }

    public class LabelControl : Label
    {
        public LabelControl() { AutoSize = true; Appearance.Changed += (s, e) => ApplyAppearance(); }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public LabelControlImageOptions ImageOptions { get; } = new LabelControlImageOptions();
        public IStyleController StyleController { get; set; }
        /// <summary>
        /// Unlike DevExpress, which draws supported tags such as &lt;b&gt; as formatting, this stub
        /// drops every tag, and Text then returns the stripped string rather than the one assigned.
        /// </summary>
        public bool AllowHtmlString { get; set; }
        // With AllowHtmlString the text shows formatted: <br> breaks the line and other tags are not shown.
        public override string Text { get => base.Text; set => base.Text = AllowHtmlString && value != null ? System.Text.RegularExpressions.Regex.Replace(value.Replace("<br>", "\n"), "<[^>]*>", "") : value; }
        public bool AutoSizeInLayoutControl { get; set; }
        public ImageAlignToText ImageAlignToText { get; set; }
        public BorderStyles BorderStyle { get; set; }
        public LabelLineOrientation LineOrientation { get; set; }
        public bool LineVisible { get; set; }
        public string ToolTip { get; set; }
        LabelAutoSizeMode autoSizeMode = LabelAutoSizeMode.Default;
        public new LabelAutoSizeMode AutoSizeMode
        {
            get => autoSizeMode;
            set { autoSizeMode = value; AutoSize = value == LabelAutoSizeMode.Default || value == LabelAutoSizeMode.Horizontal; UpdateHeight(); }
        }
        void ApplyAppearance()
        {
            Appearance.ApplyTo(this);
            TextAlign = (Appearance.TextOptions.HAlignment, Appearance.TextOptions.VAlignment) switch
            {
                (HorzAlignment.Center, VertAlignment.Top) => ContentAlignment.TopCenter,
                (HorzAlignment.Center, _) => ContentAlignment.MiddleCenter,
                (HorzAlignment.Far, VertAlignment.Top) => ContentAlignment.TopRight,
                (HorzAlignment.Far, _) => ContentAlignment.MiddleRight,
                (_, VertAlignment.Center) => ContentAlignment.MiddleLeft,
                _ => ContentAlignment.TopLeft,
            };
            UpdateHeight();
        }
        // Vertical auto size (and the layout's maximum bounds): the width stays, the height follows the wrapped text.
        internal bool WrapsText => autoSizeMode == LabelAutoSizeMode.Vertical || autoSizeMode == LabelAutoSizeMode.UseMaximumBounds;
        void UpdateHeight()
        {
            if (!WrapsText || Width <= 0) return;
            var h = TextRenderer.MeasureText(Text ?? "", Font, new Size(Math.Max(1, Width - Padding.Horizontal), int.MaxValue), TextFormatFlags.WordBreak).Height + Padding.Vertical;
            if (Height != h) Height = h;
        }
        protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); UpdateHeight(); }
        protected override void OnResize(EventArgs e) { base.OnResize(e); UpdateHeight(); }
        protected override void OnFontChanged(EventArgs e) { base.OnFontChanged(e); UpdateHeight(); }
        protected override void OnPaint(PaintEventArgs e)
        {
            var img = ImageOptions.GetImage();
            if (img != null && Image == null) Image = img;
            base.OnPaint(e);
        }
    }
    public enum LabelLineOrientation { Default, Horizontal, Vertical }

    public class HyperlinkLabelControl : LinkLabel
    {
        public HyperlinkLabelControl() { AutoSize = true; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public IStyleController StyleController { get; set; }
        public bool AllowHtmlString { get; set; }
        protected override void OnLinkClicked(LinkLabelLinkClickedEventArgs e)
        {
            base.OnLinkClicked(e);
            var link = e.Link?.LinkData as string ?? Text;
            HyperlinkClick?.Invoke(this, new HyperlinkClickEventArgs { Link = link, Text = Text });
        }
        public event HyperlinkClickEventHandler HyperlinkClick;
    }

    public class SimpleButtonImageOptions : ImageOptions
    {
        public ImageLocation Location { get; set; }
        public ImageAlignToText ImageToTextAlignment { get; set; }
        public int ImageToTextIndent { get; set; }
    }

    public class SimpleButton : Button
    {
        public SimpleButton() { ImageOptions.Changed += (s, e) => UpdateImage(); }
        public SimpleButtonImageOptions ImageOptions { get; } = new SimpleButtonImageOptions();
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public IStyleController StyleController { get; set; }
        public bool AutoWidthInLayoutControl { get; set; }
        public bool AllowFocus { get => GetStyle(ControlStyles.Selectable); set => SetStyle(ControlStyles.Selectable, value); }
        public string ToolTip { get; set; }
        public SuperToolTip SuperTip { get; set; }
        public BorderStyles ButtonStyle { get; set; }
        public DefaultBoolean AllowGlyphSkinning { get; set; }
        public new Image Image { get => ImageOptions.Image; set => ImageOptions.Image = value; }
        void UpdateImage()
        {
            var img = ImageOptions.GetImage();
            base.Image = img;
            if (img != null) { ImageAlign = ContentAlignment.MiddleLeft; TextImageRelation = string.IsNullOrEmpty(Text) ? TextImageRelation.Overlay : TextImageRelation.ImageBeforeText; }
        }
    }

    public class CheckButton : SimpleButton
    {
        bool isChecked;
        public bool Checked { get => isChecked; set { if (isChecked == value) return; isChecked = value; FlatStyle = value ? FlatStyle.Flat : FlatStyle.Standard; CheckedChanged?.Invoke(this, EventArgs.Empty); } }
        /// <summary>
        /// GroupIndex is only stored, so checking one button here never unchecks another, unlike
        /// DevExpress, where check buttons sharing a non-negative group index act as a radio group.
        /// </summary>
        public int GroupIndex { get; set; } = -1;
        protected override void OnClick(EventArgs e) { Checked = !Checked; base.OnClick(e); }
        public event EventHandler CheckedChanged;
    }

    public class PanelControl : Panel
    {
        public PanelControl() { }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        BorderStyles borderStyle;
        public new BorderStyles BorderStyle { get => borderStyle; set { borderStyle = value; base.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle; } }
        public IStyleController StyleController { get; set; }
    }

    public class GroupControl : PanelControl
    {
        public GroupControl() { Padding = new Padding(2, 20, 2, 2); }
        public AppearanceObject AppearanceCaption { get; } = new AppearanceObject();
        public bool ShowCaption { get; set; } = true;
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (ShowCaption) TextRenderer.DrawText(e.Graphics, Text, new Font(Font, FontStyle.Bold), new Rectangle(4, 2, Width - 8, 16), ForeColor, TextFormatFlags.Left);
        }
        protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); Invalidate(); }
    }

    public class SeparatorControl : Control
    {
        public SeparatorControl() { Height = 10; }
        public Orientation LineOrientation { get; set; } = Orientation.Horizontal;
        public Color LineColor { get; set; }
        public int LineThickness { get; set; } = 1;
        protected override void OnPaint(PaintEventArgs e)
        {
            using var p = new Pen(LineColor.IsEmpty ? SystemColors.ControlDark : LineColor, LineThickness);
            if (LineOrientation == Orientation.Horizontal) e.Graphics.DrawLine(p, 0, Height / 2, Width, Height / 2);
            else e.Graphics.DrawLine(p, Width / 2, 0, Width / 2, Height);
        }
    }

    public class ListBoxDrawItemEventArgs : EventArgs
    {
        public ListBoxDrawItemEventArgs(GraphicsCache cache, AppearanceObject appearance, Rectangle bounds, object item, int index, DrawItemState state)
        { Cache = cache; Appearance = appearance; Bounds = bounds; Item = item; Index = index; State = state; }
        public GraphicsCache Cache { get; }
        public Graphics Graphics => Cache.Graphics;
        public AppearanceObject Appearance { get; }
        public Rectangle Bounds { get; }
        public object Item { get; }
        public int Index { get; }
        public DrawItemState State { get; }
        public bool Handled { get; set; }
    }
    public delegate void ListBoxDrawItemEventHandler(object sender, ListBoxDrawItemEventArgs e);

    public class BaseListBoxControl : ListBox, ISupportInitialize
    {
        public void BeginInit() => BeginUpdate();
        public void EndInit() => EndUpdate();
        // A binding context of its own, so that a data source fills the list before the control sits on a form.
        public BaseListBoxControl() { IntegralHeight = false; BindingContext = new BindingContext(); Appearance.Changed += (s, e) => Appearance.ApplyTo(this); }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public IStyleController StyleController { get; set; }
        public bool HotTrackItems { get; set; }
        public string ToolTip { get; set; }
        public event ListBoxDrawItemEventHandler DrawItemEx;
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            if (DrawItemEx == null || e.Index < 0) { base.OnDrawItem(e); return; }
            var app = new AppearanceObject(); app.Assign(Appearance);
            if ((e.State & DrawItemState.Selected) != 0) { app.BackColor = SystemColors.Highlight; app.ForeColor = SystemColors.HighlightText; }
            var a = new ListBoxDrawItemEventArgs(new GraphicsCache(e.Graphics), app, e.Bounds, Items[e.Index], e.Index, e.State);
            DrawItemEx(this, a);
            if (!a.Handled) { e.DrawBackground(); TextRenderer.DrawText(e.Graphics, GetItemText(Items[e.Index]), e.Font, e.Bounds, e.ForeColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter); }
        }
    }
    public class ListBoxControl : BaseListBoxControl { }
    public class CheckedListBoxControl : CheckedListBox
    {
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public IStyleController StyleController { get; set; }
    }
}

namespace DevExpress.XtraEditors.Drawing
{
    public class ControlGraphicsInfoArgs
    {
        public ControlGraphicsInfoArgs(object viewInfo, GraphicsCache cache, Rectangle bounds) { ViewInfo = viewInfo; Cache = cache; Bounds = bounds; }
        public object ViewInfo { get; }
        public GraphicsCache Cache { get; }
        public Graphics Graphics => Cache.Graphics;
        public Rectangle Bounds { get; }
    }
    public class BaseControlPainter
    {
        public virtual void Draw(ControlGraphicsInfoArgs info) => DrawContent(info);
        protected virtual void DrawContent(ControlGraphicsInfoArgs info) { }
    }
    public class BaseEditPainter : BaseControlPainter { }
    public class TextEditPainter : BaseEditPainter { }
    public class ButtonEditPainter : TextEditPainter { }
    public class PictureEditPainter : BaseEditPainter { }
}

namespace DevExpress.XtraEditors.ViewInfo
{
    public class BaseControlViewInfo { }
    public class BaseEditViewInfo : BaseControlViewInfo { }
    public class TextEditViewInfo : BaseEditViewInfo { }
    public class ButtonEditViewInfo : TextEditViewInfo { }
    public class PopupBaseEditViewInfo : ButtonEditViewInfo { }
    public class ComboBoxViewInfo : PopupBaseEditViewInfo { }
    public class LookUpEditViewInfo : PopupBaseEditViewInfo { }
    public class SearchLookUpEditBaseViewInfo : PopupBaseEditViewInfo { }
    public class PictureEditViewInfo : BaseEditViewInfo { }
}

namespace DevExpress.Accessibility
{
    public class BaseAccessible { }
    public class BaseEditAccessible : BaseAccessible { }
    public class ButtonEditAccessible : BaseEditAccessible { }
    public class PopupEditAccessible : ButtonEditAccessible { }
}

namespace DevExpress.XtraTab
{
    public enum TabHeaderLocation { Top, Bottom, Left, Right }
    public class XtraTabPage : TabPage
    {
        public XtraTabPage() { }
        public XtraTabPage(string text) : base(text) { }
        /// <summary>
        /// PageVisible is only stored and the tab stays shown in this stub, unlike DevExpress,
        /// which hides the page when it is false.
        /// </summary>
        public bool PageVisible { get; set; } = true;
        public bool PageEnabled { get => Enabled; set => Enabled = value; }
        public ImageOptions ImageOptions { get; } = new ImageOptions();
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }
    public class XtraTabControl : TabControl
    {
        public XtraTabPage SelectedTabPage { get => SelectedTab as XtraTabPage; set => SelectedTab = value; }
        public int SelectedTabPageIndex { get => SelectedIndex; set => SelectedIndex = value; }
        public TabHeaderLocation HeaderLocation { get => (TabHeaderLocation)(int)Alignment; set => Alignment = (TabAlignment)(int)value; }
        /// <summary>
        /// ShowTabHeader is only stored and the headers always show here, unlike DevExpress, which
        /// can hide them.
        /// </summary>
        public DevExpress.Utils.DefaultBoolean ShowTabHeader { get; set; }
        /// <summary>
        /// Buttons added here are never drawn or clicked in this stub, unlike DevExpress, which
        /// shows them in the tab header area.
        /// </summary>
        public DevExpress.XtraTab.Buttons.CustomHeaderButtonCollection CustomHeaderButtons { get; } = new DevExpress.XtraTab.Buttons.CustomHeaderButtonCollection();
        public event TabPageChangedEventHandler SelectedPageChanged;
        /// <summary>
        /// PrevPage is always null in this stub, unlike DevExpress, which passes the page that was
        /// selected before the change.
        /// </summary>
        protected override void OnSelectedIndexChanged(EventArgs e) { base.OnSelectedIndexChanged(e); SelectedPageChanged?.Invoke(this, new TabPageChangedEventArgs(null, SelectedTabPage)); }
    }
    public class TabPageChangedEventArgs : EventArgs
    {
        public TabPageChangedEventArgs(XtraTabPage prevPage, XtraTabPage page) { PrevPage = prevPage; Page = page; }
        public XtraTabPage PrevPage { get; }
        public XtraTabPage Page { get; }
    }
    public delegate void TabPageChangedEventHandler(object sender, TabPageChangedEventArgs e);
}

namespace DevExpress.XtraTab.Buttons
{
    public class CustomHeaderButton : DevExpress.XtraEditors.Controls.EditorButton
    {
        public CustomHeaderButton() { }
        public CustomHeaderButton(DevExpress.XtraEditors.Controls.ButtonPredefines kind) : base(kind) { }
        public CustomHeaderButton(DevExpress.XtraEditors.Controls.ButtonPredefines kind, string caption, int width, bool enabled, bool visible,
            DevExpress.XtraEditors.Controls.EditorButtonImageOptions imageOptions, AppearanceObject appearance, string toolTip, object tag, SuperToolTip superTip)
            : base(kind, caption, width, enabled, visible, false, imageOptions, KeyShortcut.Empty, appearance, null, null, null, toolTip, tag, superTip, ToolTipAnchor.Default) { }
    }
    public class CustomHeaderButtonCollection : Collection<CustomHeaderButton>
    {
        public void AddRange(CustomHeaderButton[] buttons) { foreach (var b in buttons) Add(b); }
    }
}
