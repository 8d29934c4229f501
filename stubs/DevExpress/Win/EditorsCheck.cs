// Stand-in for DevExpress XtraEditors check, toggle, radio group, picture and progress editors over plain WinForms controls.
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Svg;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class BaseCheckEdit : BaseEdit
    {
        public bool AutoSizeInLayoutControl { get; set; }
        internal int AutoWidth => checkBox.PreferredSize.Width + 4;
        protected readonly CheckBox checkBox = new CheckBox { Dock = DockStyle.Fill, AutoCheck = true };
        bool showing;
        public BaseCheckEdit()
        {
            Controls.Add(checkBox);
            HookInner(checkBox);
            checkBox.CheckStateChanged += (s, e) => { if (!showing) SetEditValueCore(ValueOf(checkBox.CheckState), true); };
            Properties.PropertiesChanged += (s, e) => UpdateDisplay();
            fEditValue = ValueOf(CheckState.Unchecked);
            UpdateDisplay();
        }
        public override string EditorTypeName => "BaseCheckEdit";
        public new RepositoryItemBaseCheckEdit Properties => (RepositoryItemBaseCheckEdit)base.Properties;
        protected virtual object ValueOf(CheckState state) => Properties.ValueOf(state);
        protected virtual CheckState StateOf(object value) => Properties.StateOf(value);
        protected override void UpdateDisplay()
        {
            if (checkBox == null) return;
            showing = true;
            try
            {
                checkBox.Text = CaptionText;
                checkBox.AutoCheck = !Properties.ReadOnly;
                checkBox.ThreeState = Properties.AllowGrayed;
                checkBox.CheckState = StateOf(EditValue);
                Properties.Appearance.ApplyTo(checkBox);
            }
            finally { showing = false; }
        }
        protected virtual string CaptionText => Properties.Caption ?? "";
        public CheckState CheckState { get => StateOf(EditValue); set => EditValue = ValueOf(value); }
        public bool Checked { get => CheckState == CheckState.Checked; set => CheckState = value ? CheckState.Checked : CheckState.Unchecked; }
        protected override void RaiseEditValueChanged(EventArgs e)
        {
            base.RaiseEditValueChanged(e);
            CheckedChanged?.Invoke(this, EventArgs.Empty);
            CheckStateChanged?.Invoke(this, EventArgs.Empty);
        }
        public event EventHandler CheckedChanged;
        public event EventHandler CheckStateChanged;
        public override string Text { get => Properties.Caption ?? ""; set => Properties.Caption = value; }
        protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); checkBox.Focus(); }
    }

    public class CheckEdit : BaseCheckEdit
    {
        public override string EditorTypeName => "CheckEdit";
        public new RepositoryItemCheckEdit Properties => (RepositoryItemCheckEdit)base.Properties;
    }

    public class ToggleSwitch : BaseCheckEdit
    {
        /// <summary>
        /// The switch is drawn as an ordinary WinForms check box with its caption, not as the
        /// sliding on/off switch that DevExpress draws.
        /// </summary>
        public ToggleSwitch() { checkBox.Appearance = Appearance.Normal; }
        public override string EditorTypeName => "ToggleSwitch";
        public new RepositoryItemToggleSwitch Properties => (RepositoryItemToggleSwitch)base.Properties;
        public bool IsOn { get => Checked; set => Checked = value; }
        protected override string CaptionText => Properties.ShowText ? (Checked ? Properties.OnText : Properties.OffText) ?? "" : "";
        // IsOnChanged lets a binding of IsOn write to its object as the switch is toggled.
        protected override void RaiseEditValueChanged(EventArgs e) { base.RaiseEditValueChanged(e); Toggled?.Invoke(this, EventArgs.Empty); IsOnChanged?.Invoke(this, EventArgs.Empty); }
        public event EventHandler Toggled, IsOnChanged;
    }

    public class RadioGroup : BaseEdit
    {
        readonly TableLayoutPanel panel = new TableLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true };
        bool showing;
        public RadioGroup()
        {
            Controls.Add(panel);
            Properties.Items.CollectionChanged += (s, e) => Build();
            Properties.PropertiesChanged += (s, e) => Build();
            Size = new Size(100, 96);
        }
        public override string EditorTypeName => "RadioGroup";
        public new RepositoryItemRadioGroup Properties => (RepositoryItemRadioGroup)base.Properties;
        public int SelectedIndex
        {
            get { for (int i = 0; i < Properties.Items.Count; i++) if (DataSourceReader.SameValue(Properties.Items[i].Value, EditValue)) return i; return -1; }
            set => EditValue = value >= 0 && value < Properties.Items.Count ? Properties.Items[value].Value : null;
        }
        public event EventHandler SelectedIndexChanged;
        protected override void RaiseEditValueChanged(EventArgs e) { base.RaiseEditValueChanged(e); SelectedIndexChanged?.Invoke(this, EventArgs.Empty); }
        void Build()
        {
            panel.SuspendLayout();
            panel.Controls.Clear();
            var cols = Math.Max(1, Properties.Columns > 0 ? Properties.Columns : 1);
            panel.ColumnCount = cols;
            panel.ColumnStyles.Clear();
            for (int c = 0; c < cols; c++) panel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f / cols));
            foreach (var item in Properties.Items)
            {
                var it = item;
                var rb = new RadioButton { Text = it.Description ?? Convert.ToString(it.Value), AutoSize = true, Enabled = it.Enabled && !Properties.ReadOnly, Tag = it };
                rb.CheckedChanged += (s, e) => { if (!showing && rb.Checked) SetEditValueCore(it.Value, true); };
                HookInner(rb);
                panel.Controls.Add(rb);
            }
            panel.ResumeLayout();
            UpdateDisplay();
        }
        protected override void UpdateDisplay()
        {
            showing = true;
            try { foreach (Control c in panel.Controls) if (c is RadioButton rb && rb.Tag is RadioGroupItem it) rb.Checked = DataSourceReader.SameValue(it.Value, EditValue); }
            finally { showing = false; }
        }
    }

    public class PictureEdit : BaseEdit
    {
        readonly PictureBox box = new PictureBox { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom };
        SvgImage svgImage;
        public PictureEdit()
        {
            Controls.Add(box);
            HookInner(box);
            Properties.PropertiesChanged += (s, e) => UpdateDisplay();
            box.MouseUp += (s, e) => { if (e.Button == MouseButtons.Right && Properties.ShowMenu) ShowMenu(e.Location); };
            Size = new Size(100, 96);
        }
        public override string EditorTypeName => "PictureEdit";
        public new RepositoryItemPictureEdit Properties => (RepositoryItemPictureEdit)base.Properties;
        public Image Image { get => EditValue as Image ?? (EditValue is byte[] b ? ImageFromBytes(b) : null); set => EditValue = value; }
        public SvgImage SvgImage { get => svgImage; set { svgImage = value; UpdateDisplay(); } }
        public Size SvgImageSize { get; set; }
        static Image ImageFromBytes(byte[] data) { try { return data.Length == 0 ? null : Image.FromStream(new MemoryStream(data)); } catch { return null; } }
        protected override void UpdateDisplay()
        {
            // PictureSizeMode.Squeeze falls to Zoom here, so a small image is enlarged to fill the
            // box. DevExpress's Squeeze keeps an image that fits at its own size and shrinks only
            // one that is larger.
            box.SizeMode = Properties.SizeMode switch { PictureSizeMode.Stretch => PictureBoxSizeMode.StretchImage, PictureSizeMode.Clip => PictureBoxSizeMode.Normal, _ => PictureBoxSizeMode.Zoom };
            box.Image = Image ?? svgImage?.Render(SvgImageSize.IsEmpty ? new Size(Math.Max(1, Width), Math.Max(1, Height)) : SvgImageSize);
        }
        // The right-click menu: the repository item's PopupMenuShowing may add items; load and clear stand by default.
        void ShowMenu(Point p)
        {
            var menu = new DevExpress.Utils.Menu.DXPopupMenu();
            if (!Properties.ReadOnly)
            {
                // The menu offers only load and delete. DevExpress's picture menu also has cut,
                // copy, paste and save, plus camera and zoom items when the repository item asks
                // for them.
                menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Φόρτωση...", (s, e) => LoadImage()));
                menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Διαγραφή", (s, e) => SetEditValueCore(null, true)));
            }
            var args = new DevExpress.XtraEditors.Events.PopupMenuShowingEventArgs(menu, p);
            Properties.RaisePopupMenuShowing(this, args);
            if (!args.Cancel) menu.ShowPopup(this, p);
        }
        public void LoadImage()
        {
            using var d = new OpenFileDialog { Filter = "Images|*.png;*.jpg;*.jpeg;*.bmp;*.gif|All|*.*" };
            if (d.ShowDialog(FindForm()) != DialogResult.OK) return;
            var bytes = File.ReadAllBytes(d.FileName);
            SetEditValueCore(Properties.PictureStoreMode == PictureStoreMode.ByteArray ? bytes : (object)Image.FromStream(new MemoryStream(bytes)), true);
        }
        protected override void OnResize(EventArgs e) { base.OnResize(e); if (svgImage != null && SvgImageSize.IsEmpty) UpdateDisplay(); }
    }

    public class ProgressBarBaseControl : BaseEdit
    {
        protected readonly ProgressBar bar = new ProgressBar { Dock = DockStyle.Fill };
        public ProgressBarBaseControl() { Controls.Add(bar); Size = new Size(100, 18); }
        public override string EditorTypeName => "ProgressBarBaseControl";
        protected override void OnPaint(PaintEventArgs e) { }
    }

    public class ProgressBarControl : ProgressBarBaseControl
    {
        readonly Label text = new Label { BackColor = Color.Transparent, AutoSize = false, TextAlign = ContentAlignment.MiddleCenter, Dock = DockStyle.Right, Width = 0 };
        public ProgressBarControl()
        {
            Controls.Add(text);
            Properties.PropertiesChanged += (s, e) => UpdateDisplay();
            fEditValue = 0;
            UpdateDisplay();
        }
        public override string EditorTypeName => "ProgressBarControl";
        public new RepositoryItemProgressBar Properties => (RepositoryItemProgressBar)base.Properties;
        public int Position { get => EditValue == null || EditValue is DBNull ? 0 : Convert.ToInt32(EditValue); set => EditValue = value; }
        public void PerformStep() => Position = Math.Min(Properties.Maximum, Position + Properties.Step);
        public void Increment(int value) => Position = Math.Max(Properties.Minimum, Math.Min(Properties.Maximum, Position + value));
        public void Decrement(int value) => Increment(-value);
        public override void Reset() => Position = Properties.Minimum;
        public override void ResetText() => Reset();
        protected override string FormatValue(object value)
        {
            var pos = value == null || value is DBNull ? 0 : Convert.ToInt32(value);
            var range = Math.Max(1, Properties.Maximum - Properties.Minimum);
            return Properties.PercentView ? $"{(pos - Properties.Minimum) * 100 / range}%" : pos.ToString();
        }
        protected override void UpdateDisplay()
        {
            bar.Minimum = Math.Min(Properties.Minimum, Properties.Maximum);
            bar.Maximum = Math.Max(Properties.Minimum, Properties.Maximum);
            bar.Step = Math.Max(1, Properties.Step);
            bar.Value = Math.Max(bar.Minimum, Math.Min(bar.Maximum, Position));
            var t = Properties.ShowTitle ? DisplayText : "";
            text.Text = t;
            text.Width = string.IsNullOrEmpty(t) ? 0 : Math.Min(Width / 2, TextRenderer.MeasureText(t, text.Font).Width + 8);
        }
    }

    public class MarqueeProgressBarControl : ProgressBarBaseControl
    {
        /// <summary>
        /// The animation speed is fixed at 100 and the bar always runs, because the repository
        /// item's MarqueeAnimationSpeed and Stopped are not read. In DevExpress these set the speed
        /// and stop the animation.
        /// </summary>
        public MarqueeProgressBarControl() { bar.Style = ProgressBarStyle.Marquee; bar.MarqueeAnimationSpeed = 100; }
        public override string EditorTypeName => "MarqueeProgressBarControl";
        public new RepositoryItemMarqueeProgressBar Properties => (RepositoryItemMarqueeProgressBar)base.Properties;
        public override string Text { get => Properties.Title ?? ""; set => Properties.Title = value; }
    }

    public class TrackBarControl : BaseEdit
    {
        readonly TrackBar track = new TrackBar { Dock = DockStyle.Fill };
        public TrackBarControl() { Controls.Add(track); track.ValueChanged += (s, e) => SetEditValueCore(track.Value, true); fEditValue = 0; }
        public override string EditorTypeName => "TrackBarControl";
        public new RepositoryItemTrackBar Properties => (RepositoryItemTrackBar)base.Properties;
        public int Value { get => EditValue == null ? 0 : Convert.ToInt32(EditValue); set => EditValue = value; }
        /// <summary>
        /// The repository item's SmallChange and LargeChange are not passed to the track bar, which
        /// keeps WinForms' own step sizes. DevExpress applies them.
        /// </summary>
        protected override void UpdateDisplay() { track.Minimum = Properties.Minimum; track.Maximum = Math.Max(Properties.Minimum, Properties.Maximum); track.Value = Math.Max(track.Minimum, Math.Min(track.Maximum, Value)); }
    }
}

namespace DevExpress.XtraEditors.Events
{
    public class PopupMenuShowingEventArgs : CancelEventArgs
    {
        public PopupMenuShowingEventArgs(DevExpress.Utils.Menu.DXPopupMenu menu, Point point) { PopupMenu = menu; Point = point; }
        public DevExpress.Utils.Menu.DXPopupMenu PopupMenu { get; }
        public Point Point { get; }
        public bool RestoreMenu { get; set; }
    }
    public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);
}

namespace DevExpress.XtraEditors.Controls
{
    public class RadioGroupItem
    {
        public RadioGroupItem() { }
        public RadioGroupItem(object value, string description) { Value = value; Description = description; }
        public RadioGroupItem(object value, string description, bool enabled) : this(value, description) { Enabled = enabled; }
        public object Value { get; set; }
        public string Description { get; set; }
        public bool Enabled { get; set; } = true;
        public object Tag { get; set; }
    }
    public class RadioGroupItemCollection : Collection<RadioGroupItem>
    {
        public event EventHandler CollectionChanged;
        public void AddRange(RadioGroupItem[] items) { foreach (var i in items) Add(i); }
        public int GetItemIndexByValue(object value) { for (int i = 0; i < Count; i++) if (DataSourceReader.SameValue(this[i].Value, value)) return i; return -1; }
        protected override void InsertItem(int index, RadioGroupItem item) { base.InsertItem(index, item); CollectionChanged?.Invoke(this, EventArgs.Empty); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); CollectionChanged?.Invoke(this, EventArgs.Empty); }
        protected override void ClearItems() { base.ClearItems(); CollectionChanged?.Invoke(this, EventArgs.Empty); }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemBaseCheckEdit : RepositoryItem
    {
        public override string EditorTypeName => "BaseCheckEdit";
        string caption;
        public string Caption { get => caption; set { caption = value; OnPropertiesChanged(); } }
        public bool AllowGrayed { get; set; }
        public object ValueChecked { get; set; } = true;
        public object ValueUnchecked { get; set; } = false;
        public object ValueGrayed { get; set; }
        public string DisplayValueChecked { get; set; }
        public string DisplayValueUnchecked { get; set; }
        public string DisplayValueGrayed { get; set; }
        public bool AutoWidth { get; set; }
        public VertAlignment GlyphVerticalAlignment { get; set; }
        public HorzAlignment GlyphAlignment { get; set; }
        public CheckStyles CheckStyle { get; set; }
        public int RadioGroupIndex { get; set; } = -1;
        public bool FullFocusRect { get; set; }
        internal object ValueOf(CheckState s) => s switch { CheckState.Checked => ValueChecked, CheckState.Unchecked => ValueUnchecked, _ => ValueGrayed };
        internal CheckState StateOf(object v)
        {
            if (DataSourceReader.SameValue(v, ValueChecked)) return CheckState.Checked;
            if (DataSourceReader.SameValue(v, ValueUnchecked)) return CheckState.Unchecked;
            if (v is bool b) return b ? CheckState.Checked : CheckState.Unchecked;
            return AllowGrayed ? CheckState.Indeterminate : CheckState.Unchecked;
        }
        protected override string GetDisplayTextCore(FormatInfo format, object editValue) => StateOf(editValue) switch
        {
            CheckState.Checked => DisplayValueChecked ?? Convert.ToString(editValue),
            CheckState.Unchecked => DisplayValueUnchecked ?? Convert.ToString(editValue),
            _ => DisplayValueGrayed ?? "",
        };
        /// <summary>
        /// Assign copies only the caption, the grayed flag, and the checked, unchecked and grayed
        /// values and texts. DevExpress's Assign also copies the glyph alignment, check style and
        /// the other settings.
        /// </summary>
        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            if (item is not RepositoryItemBaseCheckEdit c) return;
            caption = c.caption; AllowGrayed = c.AllowGrayed; ValueChecked = c.ValueChecked; ValueUnchecked = c.ValueUnchecked; ValueGrayed = c.ValueGrayed;
            DisplayValueChecked = c.DisplayValueChecked; DisplayValueUnchecked = c.DisplayValueUnchecked; DisplayValueGrayed = c.DisplayValueGrayed;
        }
    }
    public class RepositoryItemCheckEdit : RepositoryItemBaseCheckEdit { public override string EditorTypeName => "CheckEdit"; }

    public class RepositoryItemToggleSwitch : RepositoryItemBaseCheckEdit
    {
        public override string EditorTypeName => "ToggleSwitch";
        public string OnText { get; set; } = "On";
        public string OffText { get; set; } = "Off";
        public bool ShowText { get; set; } = true;
        protected override string GetDisplayTextCore(FormatInfo format, object editValue) => StateOf(editValue) == CheckState.Checked ? OnText : OffText;
        public override void Assign(RepositoryItem item) { base.Assign(item); if (item is RepositoryItemToggleSwitch t) { OnText = t.OnText; OffText = t.OffText; ShowText = t.ShowText; } }
    }

    public class RepositoryItemRadioGroup : RepositoryItem
    {
        public RepositoryItemRadioGroup() { Items.CollectionChanged += (s, e) => OnPropertiesChanged(); }
        public override string EditorTypeName => "RadioGroup";
        public RadioGroupItemCollection Items { get; } = new RadioGroupItemCollection();
        int columns;
        public int Columns { get => columns; set { columns = value; OnPropertiesChanged(); } }
        public bool EnableFocusRect { get; set; }
        public DefaultBoolean ItemsLayout { get; set; }
        protected override string GetDisplayTextCore(FormatInfo format, object editValue)
        {
            var i = Items.GetItemIndexByValue(editValue);
            return i >= 0 ? Items[i].Description : base.GetDisplayTextCore(format, editValue);
        }
        public override void Assign(RepositoryItem item) { base.Assign(item); if (item is RepositoryItemRadioGroup r) { Items.Clear(); foreach (var i in r.Items) Items.Add(i); columns = r.columns; } }
    }

    public class RepositoryItemPictureEdit : RepositoryItem
    {
        public override string EditorTypeName => "PictureEdit";
        public PictureSizeMode SizeMode { get; set; } = PictureSizeMode.Zoom;
        public PictureStoreMode PictureStoreMode { get; set; }
        public string NullText { get; set; }
        public bool ShowMenu { get; set; } = true;
        public CameraMenuItemVisibility ShowCameraMenuItem { get; set; }
        public DefaultBoolean ShowZoomSubMenu { get; set; }
        public ContextItemCollection ContextButtons { get; } = new ContextItemCollection();
        public ContentAlignment PictureAlignment { get; set; } = ContentAlignment.MiddleCenter;
        public event DevExpress.XtraEditors.Events.PopupMenuShowingEventHandler PopupMenuShowing;
        internal void RaisePopupMenuShowing(object sender, DevExpress.XtraEditors.Events.PopupMenuShowingEventArgs e) => PopupMenuShowing?.Invoke(sender, e);
        protected override string GetDisplayTextCore(FormatInfo format, object editValue) => "";
        public override void Assign(RepositoryItem item) { base.Assign(item); if (item is RepositoryItemPictureEdit p) { SizeMode = p.SizeMode; PictureStoreMode = p.PictureStoreMode; NullText = p.NullText; ShowMenu = p.ShowMenu; PopupMenuShowing += p.PopupMenuShowing; } }
    }

    public class RepositoryItemBaseProgressBar : RepositoryItem
    {
        public override string EditorTypeName => "ProgressBarBaseControl";
        public bool ShowTitle { get; set; }
        public ProgressViewStyle ProgressViewStyle { get; set; }
        public Color StartColor { get; set; }
        public Color EndColor { get; set; }
        public ProgressKind ProgressKind { get; set; }
    }
    public enum ProgressKind { Horizontal, Vertical }

    public class RepositoryItemProgressBar : RepositoryItemBaseProgressBar
    {
        public override string EditorTypeName => "ProgressBarControl";
        int minimum, maximum = 100, step = 10; bool percentView;
        public int Minimum { get => minimum; set { minimum = value; OnPropertiesChanged(); } }
        public int Maximum { get => maximum; set { maximum = value; OnPropertiesChanged(); } }
        public int Step { get => step; set { step = value; OnPropertiesChanged(); } }
        public bool PercentView { get => percentView; set { percentView = value; OnPropertiesChanged(); } }
        public override void Assign(RepositoryItem item) { base.Assign(item); if (item is RepositoryItemProgressBar p) { minimum = p.minimum; maximum = p.maximum; step = p.step; percentView = p.percentView; ShowTitle = p.ShowTitle; } }
    }

    public class RepositoryItemMarqueeProgressBar : RepositoryItemBaseProgressBar
    {
        public override string EditorTypeName => "MarqueeProgressBarControl";
        public int MarqueeAnimationSpeed { get; set; } = 100;
        public string Title { get; set; }
        public bool Stopped { get; set; }
    }

    public class RepositoryItemTrackBar : RepositoryItem
    {
        public override string EditorTypeName => "TrackBarControl";
        public int Minimum { get; set; }
        public int Maximum { get; set; } = 10;
        public int SmallChange { get; set; } = 1;
        public int LargeChange { get; set; } = 5;
    }

    // A label showing HTML-like text; links raise OpenHyperlink.
    public class RepositoryItemHypertextLabel : RepositoryItem
    {
        public override string EditorTypeName => "HypertextLabel";
        public event OpenHyperlinkEventHandler OpenHyperlink;
        public void RaiseOpenHyperlink(object sender, string link) => OpenHyperlink?.Invoke(sender, new OpenHyperlinkEventArgs(link));
        /// <summary>
        /// Tags are removed and the rest is shown as plain text, whereas DevExpress draws the
        /// formatted text with its links.
        /// </summary>
        protected override string GetDisplayTextCore(FormatInfo format, object editValue) => System.Text.RegularExpressions.Regex.Replace(base.GetDisplayTextCore(format, editValue), "<[^>]+>", "");
        public override void Assign(RepositoryItem item) { base.Assign(item); if (item is RepositoryItemHypertextLabel h) OpenHyperlink += h.OpenHyperlink; }
    }
}

namespace DevExpress.XtraEditors
{
    public class HypertextLabel : BaseEdit
    {
        public override string EditorTypeName => "HypertextLabel";
        public new RepositoryItemHypertextLabel Properties => (RepositoryItemHypertextLabel)base.Properties;
    }
}
