// Stand-in for DevExpress Utils.Menu and DXErrorProvider: menu items shown as a context menu strip, and an error provider over WinForms' ErrorProvider.
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.Utils.Menu
{
    public class DXMenuItem
    {
        public DXMenuItem() : this("") { }
        public DXMenuItem(string caption) { Caption = caption; }
        public DXMenuItem(string caption, EventHandler click) : this(caption) { if (click != null) Click += click; }
        public DXMenuItem(string caption, EventHandler click, Image image) : this(caption, click) { ImageOptions.Image = image; }
        /// <summary>
        /// The imageDisabled argument is dropped in this stub, so ImageDisabled stays null, while
        /// the DevExpress constructor keeps it as the item's disabled image.
        /// </summary>
        public DXMenuItem(string caption, EventHandler click, Image image, Image imageDisabled) : this(caption, click, image) { }
        public string Caption { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
        public bool BeginGroup { get; set; }
        public object Tag { get; set; }
        public Keys Shortcut { get; set; }
        public DXMenuItemPriority MenuItemPriority { get; set; }
        public ImageOptions ImageOptions { get; } = new ImageOptions();
        public Image Image { get => ImageOptions.Image; set => ImageOptions.Image = value; }
        public Image ImageDisabled { get; set; }
        public SuperToolTip SuperTip { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public DXSubMenuItem Collection { get; internal set; }
        public event EventHandler Click;
        public void GenerateClickEvent() => OnClick();
        protected virtual void OnClick() => Click?.Invoke(this, EventArgs.Empty);
        // The plain menu item that stands for this one.
        internal virtual ToolStripItem ToToolStripItem()
        {
            // Appearance, SuperTip and ImageDisabled are not carried onto the strip item, so in
            // this stub they change nothing on screen, whereas DevExpress uses them when it draws
            // and hovers the item.
            var t = new ToolStripMenuItem(Caption) { Enabled = Enabled, Visible = Visible, Image = ImageOptions.GetImage(), Tag = this };
            if (Shortcut != Keys.None) t.ShortcutKeys = Shortcut;
            t.Click += (s, e) => OnClick();
            return t;
        }
    }
    public enum DXMenuItemPriority { Normal, High, Low }

    public class DXMenuCheckItem : DXMenuItem
    {
        public DXMenuCheckItem() { }
        public DXMenuCheckItem(string caption) : base(caption) { }
        public DXMenuCheckItem(string caption, bool check) : base(caption) { Checked = check; }
        public DXMenuCheckItem(string caption, bool check, Image image, EventHandler checkedChanged) : base(caption) { Checked = check; ImageOptions.Image = image; if (checkedChanged != null) CheckedChanged += checkedChanged; }
        bool isChecked;
        public bool Checked { get => isChecked; set { if (isChecked == value) return; isChecked = value; CheckedChanged?.Invoke(this, EventArgs.Empty); } }
        public event EventHandler CheckedChanged;
        protected override void OnClick() { Checked = !Checked; base.OnClick(); }
        internal override ToolStripItem ToToolStripItem() { var t = (ToolStripMenuItem)base.ToToolStripItem(); t.Checked = Checked; return t; }
    }

    public class DXMenuItemCollection : Collection<DXMenuItem>
    {
        readonly DXSubMenuItem owner;
        public DXMenuItemCollection(DXSubMenuItem owner) { this.owner = owner; }
        public void AddRange(IEnumerable<DXMenuItem> items) { foreach (var i in items) Add(i); }
        public DXMenuItem this[string caption] => this.FirstOrDefault(i => i.Caption == caption);
        protected override void InsertItem(int index, DXMenuItem item) { item.Collection = owner; base.InsertItem(index, item); }
        protected override void RemoveItem(int index) { this[index].Collection = null; base.RemoveItem(index); }
    }

    public class DXSubMenuItem : DXMenuItem
    {
        public DXSubMenuItem() { Items = new DXMenuItemCollection(this); }
        public DXSubMenuItem(string caption) : base(caption) { Items = new DXMenuItemCollection(this); }
        public DXSubMenuItem(string caption, EventHandler beforePopup) : this(caption) { if (beforePopup != null) BeforePopup += beforePopup; }
        public DXMenuItemCollection Items { get; }
        public event EventHandler BeforePopup;
        internal void RaiseBeforePopup() => BeforePopup?.Invoke(this, EventArgs.Empty);
        internal override ToolStripItem ToToolStripItem()
        {
            var t = new ToolStripMenuItem(Caption) { Enabled = Enabled, Visible = Visible, Image = ImageOptions.GetImage(), Tag = this };
            t.DropDownOpening += (s, e) => RaiseBeforePopup();
            AddTo(t.DropDownItems);
            return t;
        }
        internal void AddTo(ToolStripItemCollection target)
        {
            foreach (var i in Items)
            {
                if (!i.Visible) continue;
                if (i.BeginGroup && target.Count > 0) target.Add(new ToolStripSeparator());
                target.Add(i.ToToolStripItem());
            }
        }
    }

    public enum MenuViewType { Menu, RadialMenu }
    public class DXPopupMenu : DXSubMenuItem
    {
        public DXPopupMenu() { }
        public DXPopupMenu(EventHandler beforePopup) : base("", beforePopup) { }
        /// <summary>
        /// Only stored here, since ShowPopup always shows a plain context menu strip, so RadialMenu
        /// never gives the radial menu that DevExpress shows.
        /// </summary>
        public MenuViewType MenuViewType { get; set; }
        public event EventHandler CloseUp;
        // Shows the items as a context menu strip at a point of a control.
        public void ShowPopup(Control control, Point pos)
        {
            RaiseBeforePopup();
            var strip = new ContextMenuStrip();
            AddTo(strip.Items);
            if (strip.Items.Count == 0) { strip.Dispose(); return; }
            strip.Closed += (s, e) => { CloseUp?.Invoke(this, EventArgs.Empty); control.BeginInvoke(new Action(strip.Dispose)); };
            strip.Show(control, pos);
        }
        public ContextMenuStrip ToContextMenuStrip() { var strip = new ContextMenuStrip(); AddTo(strip.Items); return strip; }
    }
}

namespace DevExpress.XtraEditors.DXErrorProvider
{
    public enum ErrorType { None, Default, Information, Warning, Critical, User1, User2, User3, User4, User5, User6, User7, User8, User9 }

    public class ErrorInfo
    {
        public ErrorInfo() { }
        public ErrorInfo(string errorText, ErrorType errorType) { ErrorText = errorText; ErrorType = errorType; }
        public string ErrorText { get; set; }
        public ErrorType ErrorType { get; set; }
        public override string ToString() => ErrorText;
    }

    public interface IDXDataErrorInfo
    {
        void GetPropertyError(string propertyName, ErrorInfo info);
        void GetError(ErrorInfo info);
    }

    // Marks controls with an error text and an icon per error type.
    public class DXErrorProvider : Component, ISupportInitialize
    {
        readonly Dictionary<Control, ErrorInfo> errors = new();
        readonly Dictionary<ErrorType, ErrorProvider> providers = new();
        public DXErrorProvider() { }
        public void BeginInit() { }
        public void EndInit() { }
        public DXErrorProvider(IContainer container) { container?.Add(this); }
        public DXErrorProvider(ContainerControl parentControl) { ContainerControl = parentControl; }
        public ContainerControl ContainerControl { get; set; }
        public object DataSource { get; set; }
        public string DataMember { get; set; }
        public bool HasErrors => errors.Values.Any(e => e.ErrorType != ErrorType.None && !string.IsNullOrEmpty(e.ErrorText));
        public bool HasErrorsOfType(ErrorType type) => errors.Values.Any(e => e.ErrorType == type && !string.IsNullOrEmpty(e.ErrorText));
        ErrorProvider ProviderFor(ErrorType type)
        {
            if (!providers.TryGetValue(type, out var p))
            {
                p = new ErrorProvider { BlinkStyle = ErrorBlinkStyle.NeverBlink };
                var icon = type switch { ErrorType.Information => SystemIcons.Information, ErrorType.Warning => SystemIcons.Warning, _ => null };
                if (icon != null) p.Icon = new Icon(icon, 16, 16);
                providers[type] = p;
            }
            return p;
        }
        public void SetError(Control control, string errorText) => SetError(control, errorText, ErrorType.Default);
        public void SetError(Control control, string errorText, ErrorType errorType)
        {
            if (control == null) return;
            foreach (var p in providers.Values) p.SetError(control, "");
            if (string.IsNullOrEmpty(errorText) || errorType == ErrorType.None) { errors.Remove(control); return; }
            errors[control] = new ErrorInfo(errorText, errorType);
            ProviderFor(errorType).SetError(control, errorText);
        }
        public string GetError(Control control) => control != null && errors.TryGetValue(control, out var e) ? e.ErrorText : "";
        public ErrorType GetErrorType(Control control) => control != null && errors.TryGetValue(control, out var e) ? e.ErrorType : ErrorType.None;
        public Control[] GetControlsWithError() => errors.Keys.ToArray();
        public Control[] GetControlsWithError(ErrorType type) => errors.Where(e => e.Value.ErrorType == type).Select(e => e.Key).ToArray();
        public void ClearErrors()
        {
            foreach (var c in errors.Keys.ToList()) foreach (var p in providers.Values) p.SetError(c, "");
            errors.Clear();
        }
        public void SetIconAlignment(Control control, ErrorIconAlignment alignment) { foreach (var p in providers.Values) p.SetIconAlignment(control, alignment); }
        /// <summary>
        /// Empty in this stub, and DataSource and DataMember are only stored, so errors that an
        /// IDXDataErrorInfo source reports are never shown, while DevExpress reads them from the
        /// bound source.
        /// </summary>
        public void UpdateBinding() { }
        protected override void Dispose(bool disposing) { if (disposing) foreach (var p in providers.Values) p.Dispose(); base.Dispose(disposing); }
    }
}
