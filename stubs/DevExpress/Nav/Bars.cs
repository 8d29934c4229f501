// Stand-in for DevExpress XtraBars: bar manager, bars, items and links, shown as WinForms menus and toolbars.
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
    public enum BarItemVisibility { Always, Never, OnlyInCustomizing, OnlyInRuntime }
    public enum BarButtonStyle { Default, Check, DropDown, CheckDropDown }
    public enum BarItemPaintStyle { Standard, Caption, CaptionInMenu, CaptionGlyph }
    public enum BarItemImageToTextAlignment { Default, BeforeText, AfterText, AboveText, BelowText, Left, Right, Top, Bottom }
    public enum BarItemLinkAlignment { Default, Left, Right }
    public enum BarDockStyle { None, Left, Top, Right, Bottom, Standalone }
    [Flags] public enum BarCanDockStyle { None = 0, Floating = 1, Left = 2, Top = 4, Right = 8, Bottom = 16, Standalone = 32, All = 63 }
    public enum BarCheckStyles { Standard, Radio }
    public enum BarMdiMenuMergeStyle { Always, WhenChildActivated, OnlyWhenChildMaximized, Never }

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item, BarItemLink link) { Item = item; Link = link; }
        public BarItem Item { get; }
        public BarItemLink Link { get; }
    }
    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class HighlightedLinkChangedEventArgs : EventArgs
    {
        public HighlightedLinkChangedEventArgs(BarItemLink link, BarItemLink prevLink) { Link = link; PrevLink = prevLink; }
        public BarItemLink Link { get; }
        public BarItemLink PrevLink { get; }
    }
    public delegate void HighlightedLinkChangedEventHandler(object sender, HighlightedLinkChangedEventArgs e);

    public class BarItemImageOptions : ImageOptions { }
    public class BarItemAppearances : StateAppearances { }

    // One appearance of an item in a bar, menu, ribbon group or status bar.
    public class BarItemLink
    {
        internal BarItemLink(BarItem item, BarItemLinkCollection owner) { Item = item; Links = owner; }
        public BarItem Item { get; }
        internal BarItemLinkCollection Links { get; }
        public BarItem OwnerItem => Links?.OwnerItem;
        internal bool beginGroup;
        public bool BeginGroup { get => beginGroup; set { beginGroup = value; Links?.OnChanged(); } }
        public int Width { get; set; }
        public string Caption => Item.Caption;
        public bool Visible => Item.Visibility != BarItemVisibility.Never;
        public BarItemLinkAlignment Alignment => Item.Alignment;
    }

    public class BarItemLinkCollection : IEnumerable<BarItemLink>
    {
        readonly List<BarItemLink> links = new List<BarItemLink>();
        readonly Action changed;
        public BarItemLinkCollection(Action changed = null, BarItem ownerItem = null) { this.changed = changed; OwnerItem = ownerItem; }
        internal BarItem OwnerItem { get; }
        internal void OnChanged() => changed?.Invoke();
        public int Count => links.Count;
        public BarItemLink this[int index] => links[index];
        public BarItemLink Add(BarItem item) => Add(item, false);
        public BarItemLink Add(BarItem item, bool beginGroup)
        {
            var link = new BarItemLink(item, this);
            link.beginGroup = beginGroup;
            links.Add(link);
            OnChanged();
            return link;
        }
        public void AddRange(IEnumerable<BarItem> items) { foreach (var i in items) links.Add(new BarItemLink(i, this)); OnChanged(); }
        public void Remove(BarItemLink link) { if (links.Remove(link)) OnChanged(); }
        public void Clear() { links.Clear(); OnChanged(); }
        public void ForEach(Action<BarItemLink> action) => links.ToList().ForEach(action);
        public IEnumerator<BarItemLink> GetEnumerator() => links.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => links.GetEnumerator();

        // Puts the views of the links into a toolbar or menu; manager is that of the bar, ribbon or menu that shows them.
        internal void Fill(ToolStripItemCollection target, bool inMenu, BarManager manager = null)
        {
            foreach (var link in links)
            {
                if (link.BeginGroup && target.Count > 0) target.Add(new ToolStripSeparator());
                target.Add(link.Item.CreateView(link, inMenu, manager));
            }
        }
    }

    public class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem item) : this(item, false) { }
        public LinkPersistInfo(BarItem item, bool beginGroup) { Item = item; BeginGroup = beginGroup; }
        public BarItem Item { get; }
        public bool BeginGroup { get; set; }
    }

    public class LinksInfo : Collection<LinkPersistInfo>
    {
        readonly BarItemLinkCollection links;
        public LinksInfo(BarItemLinkCollection links) { this.links = links; }
        public void AddRange(LinkPersistInfo[] infos) { foreach (var i in infos) Add(i); }
        protected override void InsertItem(int index, LinkPersistInfo item) { base.InsertItem(index, item); links.Add(item.Item, item.BeginGroup); }
    }

    // A command shown as a toolbar button or menu entry in every place it is linked.
    [DesignTimeVisible(false), ToolboxItem(false)]
    public class BarItem : Component, IBindableComponent, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        readonly List<ToolStripItem> views = new List<ToolStripItem>();
        string caption, hint;
        bool enabled = true;
        BarItemVisibility visibility;
        public BarItem() { ImageOptions.Changed += (s, e) => UpdateViews(); }
        public BarItem(BarManager manager) : this() { Manager = manager; manager?.Items.Add(this); }
        public virtual BarManager Manager { get; set; }
        public string Caption { get => caption; set { caption = value; UpdateViews(); } }
        public string Name { get; set; }
        public int Id { get; set; }
        public object Tag { get; set; }
        public string Hint { get => hint; set { hint = value; UpdateViews(); } }
        public SuperToolTip SuperTip { get; set; }
        public string SearchTags { get; set; }
        public string Description { get; set; }
        public bool Enabled { get => enabled; set { enabled = value; UpdateViews(); } }
        public BarItemVisibility Visibility { get => visibility; set { visibility = value; UpdateViews(); } }
        public BarItemPaintStyle PaintStyle { get; set; }
        public Ribbon.RibbonItemStyles RibbonStyle { get; set; }
        public BarItemLinkAlignment Alignment { get; set; }
        public BarItemImageToTextAlignment ImageToTextAlignment { get; set; }
        /// <summary>
        /// The shortcut is only stored and never bound to a key handler, so pressing it does not
        /// click the item as it does in the library.
        /// </summary>
        public Keys ItemShortcut { get; set; }
        public BarItemImageOptions ImageOptions { get; } = new BarItemImageOptions();
        public BarItemAppearances ItemAppearance { get; } = new BarItemAppearances();
        public Image Glyph { get => ImageOptions.Image; set => ImageOptions.Image = value; }
        /// <summary>
        /// Only links whose toolbar or menu views exist right now are returned, so an item whose
        /// views were never built or were disposed reports no links; the library returns every link
        /// of the item.
        /// </summary>
        public IEnumerable<BarItemLink> Links => views.Select(v => v.Tag as BarItemLink).Where(l => l != null);

        public event ItemClickEventHandler ItemClick;
        public event ItemClickEventHandler ItemRightClick;
        /// <summary>
        /// ItemDoubleClick is never raised in this stub, while the library raises it when a link is
        /// double-clicked.
        /// </summary>
        public event ItemClickEventHandler ItemDoubleClick;

        public void PerformClick() => OnClick(null, null);
        // As the real bars do, the click's sender is the item's manager (for a ribbon, its RibbonBarManager); an item
        // linked without one gets the manager of the bar, ribbon or menu it was clicked in.
        protected internal virtual void OnClick(BarItemLink link, BarManager shownIn)
        {
            var e = new ItemClickEventArgs(this, link);
            var manager = Manager ?? shownIn;
            ItemClick?.Invoke((object)manager ?? this, e);
            manager?.RaiseItemClick(e);
        }
        internal void OnRightClick(BarItemLink link, BarManager shownIn) => ItemRightClick?.Invoke((object)(Manager ?? shownIn) ?? this, new ItemClickEventArgs(this, link));

        internal ToolStripItem CreateView(BarItemLink link, bool inMenu, BarManager shownIn = null)
        {
            var view = CreateViewCore(inMenu, Manager ?? shownIn);
            view.Tag = link;
            view.Alignment = Alignment == BarItemLinkAlignment.Right ? ToolStripItemAlignment.Right : ToolStripItemAlignment.Left;
            if (view is not ToolStripControlHost)
            {
                // A split button runs its command from its button part only; its arrow opens the drop-down, as the real one does.
                if (view is ToolStripSplitButton split) split.ButtonClick += (s, e) => OnClick(link, shownIn);
                else view.Click += (s, e) => { if (view is not ToolStripDropDownItem d || !d.HasDropDownItems) OnClick(link, shownIn); };
                view.MouseUp += (s, e) => { if (e.Button == MouseButtons.Right) OnRightClick(link, shownIn); };
            }
            view.Disposed += (s, e) => views.Remove(view);
            views.Add(view);
            UpdateView(view);
            return view;
        }
        protected virtual ToolStripItem CreateViewCore(bool inMenu, BarManager manager) => inMenu ? new ToolStripMenuItem() : new ToolStripButton();

        protected void UpdateViews() { foreach (var v in views.ToList()) UpdateView(v); }
        protected virtual void UpdateView(ToolStripItem view)
        {
            view.Text = Caption;
            view.ToolTipText = !string.IsNullOrEmpty(Hint) ? Hint : SuperTip?.ToString();
            view.Enabled = Enabled;
            view.Visible = Visibility != BarItemVisibility.Never && Visibility != BarItemVisibility.OnlyInCustomizing;
            Image image = null;
            try { image = ImageOptions.GetImage(); } catch { }
            view.Image = image;
            if (view is not ToolStripMenuItem)
                view.DisplayStyle = image == null || PaintStyle == BarItemPaintStyle.Caption ? ToolStripItemDisplayStyle.Text
                    : RibbonStyle == Ribbon.RibbonItemStyles.SmallWithoutText || (string.IsNullOrEmpty(Caption)) ? ToolStripItemDisplayStyle.Image : ToolStripItemDisplayStyle.ImageAndText;
            if (!ItemAppearance.Normal.ForeColor.IsEmpty) view.ForeColor = ItemAppearance.Normal.ForeColor;
        }

        // IBindableComponent, so that item properties (Down, Caption, Enabled, ...) can be bound.
        ControlBindingsCollection dataBindings;
        BindingContext bindingContext;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ControlBindingsCollection DataBindings => dataBindings ??= new ControlBindingsCollection(this);
        [Browsable(false)]
        public BindingContext BindingContext { get => bindingContext ??= Manager?.Form?.BindingContext ?? new BindingContext(); set => bindingContext = value; }
        protected override void Dispose(bool disposing)
        {
            if (disposing) foreach (var v in views.ToList()) v.Dispose();
            base.Dispose(disposing);
        }
    }

    public class BarButtonItem : BarItem
    {
        bool down;
        public BarButtonItem() { }
        public BarButtonItem(BarManager manager, string caption) : base(manager) { Caption = caption; }
        public BarButtonItem(BarManager manager, string caption, int imageIndex) : this(manager, caption) { ImageOptions.ImageIndex = imageIndex; }
        public BarButtonStyle ButtonStyle { get; set; }
        public int GroupIndex { get; set; }
        public bool AllowAllUp { get; set; } = true;
        public bool Down
        {
            get => down;
            set
            {
                if (down == value) return;
                down = value; UpdateViews();
                DownChanged?.Invoke(this, new ItemClickEventArgs(this, null));
                OnPropertyChanged(nameof(Down));
            }
        }
        public PopupMenu DropDownControl { get; set; }
        public bool ActAsDropDown { get; set; }
        public bool DropDownEnabled { get; set; } = true;
        public event ItemClickEventHandler DownChanged;
        protected internal override void OnClick(BarItemLink link, BarManager shownIn)
        {
            // GroupIndex and AllowAllUp are not used here: a check-style button only toggles its
            // own Down state and the other buttons of its group stay pressed, whereas the library
            // releases them and, without AllowAllUp, keeps the pressed one down.
            if (ButtonStyle == BarButtonStyle.Check || ButtonStyle == BarButtonStyle.CheckDropDown) Down = !Down;
            base.OnClick(link, shownIn);
        }
        protected override ToolStripItem CreateViewCore(bool inMenu, BarManager manager)
        {
            if (ButtonStyle == BarButtonStyle.DropDown && DropDownControl != null)
            {
                ToolStripDropDownItem d = inMenu ? new ToolStripMenuItem() : new ToolStripSplitButton();
                // The result of RaiseBeforePopup is ignored, so cancelling BeforePopup does not
                // stop this drop-down from opening, and the menu's Popup and CloseUp events are
                // not raised here; in the library cancelling keeps the menu from showing.
                d.DropDownOpening += (s, e) => { DropDownControl.RaiseBeforePopup(); d.DropDownItems.Clear(); DropDownControl.ItemLinks.Fill(d.DropDownItems, true, DropDownControl.Manager ?? manager); };
                d.DropDownItems.Add(new ToolStripMenuItem(""));
                return d;
            }
            return base.CreateViewCore(inMenu, manager);
        }
        protected override void UpdateView(ToolStripItem view)
        {
            base.UpdateView(view);
            if (view is ToolStripButton b) b.Checked = Down;
            else if (view is ToolStripMenuItem m && (ButtonStyle == BarButtonStyle.Check || ButtonStyle == BarButtonStyle.CheckDropDown)) m.Checked = Down;
        }
    }

    public class BarLargeButtonItem : BarButtonItem { }

    public class BarCheckItem : BarItem
    {
        bool isChecked;
        public BarCheckItem() { }
        public BarCheckItem(BarManager manager) : base(manager) { }
        public BarCheckItem(BarManager manager, bool check) : base(manager) { isChecked = check; }
        public bool Checked { get => isChecked; set { if (isChecked == value) return; isChecked = value; UpdateViews(); CheckedChanged?.Invoke(this, new ItemClickEventArgs(this, null)); } }
        public CheckBoxVisibility CheckBoxVisibility { get; set; }
        public BarCheckStyles CheckStyle { get; set; }
        public int GroupIndex { get; set; }
        public event ItemClickEventHandler CheckedChanged;
        // A group's items are those of the manager and, for items linked without one, the menu the item was clicked in.
        protected internal override void OnClick(BarItemLink link, BarManager shownIn)
        {
            var group = (Manager ?? shownIn)?.Items.AsEnumerable() ?? Enumerable.Empty<BarItem>();
            if (link?.Links != null) group = group.Concat(link.Links.Select(l => l.Item));
            if (GroupIndex != 0)
            {
                Checked = true;
                foreach (var other in group.OfType<BarCheckItem>().Where(i => i != this && i.GroupIndex == GroupIndex)) other.Checked = false;
            }
            else Checked = !Checked;
            base.OnClick(link, shownIn);
        }
        protected override void UpdateView(ToolStripItem view)
        {
            base.UpdateView(view);
            if (view is ToolStripButton b) b.Checked = Checked;
            else if (view is ToolStripMenuItem m) m.Checked = Checked;
        }
    }
    public enum CheckBoxVisibility { None, BeforeText, AfterText }

    public class BarStaticItem : BarItem
    {
        public BarStaticItem() { }
        public bool AutoSize { get; set; } = true;
        public int Width { get; set; }
        public StringAlignment TextAlignment { get; set; }
        protected override ToolStripItem CreateViewCore(bool inMenu, BarManager manager) => new ToolStripLabel();
    }

    public class BarHeaderItem : BarStaticItem { }

    // An item that hosts an editor; shown as its value's text.
    public class BarEditItem : BarItem
    {
        object editValue;
        public BarEditItem() { }
        public BarEditItem(BarManager manager, RepositoryItem edit) : base(manager) { Edit = edit; }
        public RepositoryItem Edit { get; set; }
        public object EditValue
        {
            get => editValue;
            set { if (Equals(editValue, value)) return; editValue = value; UpdateViews(); EditValueChanged?.Invoke(this, EventArgs.Empty); }
        }
        public int EditWidth { get; set; }
        public int EditHeight { get; set; }
        public bool AutoFillWidth { get; set; }
        public DefaultBoolean AutoFillWidthInMenu { get; set; }
        public event EventHandler EditValueChanged;
        /// <summary>
        /// The item is shown only as a label with its caption and the value's text, so the user
        /// cannot edit the value; the library hosts the editor from Edit in the bar.
        /// </summary>
        protected override ToolStripItem CreateViewCore(bool inMenu, BarManager manager) => new ToolStripLabel();
        protected override void UpdateView(ToolStripItem view)
        {
            base.UpdateView(view);
            var text = editValue?.ToString();
            view.Text = string.IsNullOrEmpty(Caption) ? text : string.IsNullOrEmpty(text) ? Caption : Caption + " " + text;
        }
    }

    public abstract class BarCustomContainerItem : BarItem
    {
        protected BarCustomContainerItem() { ItemLinks = new BarItemLinkCollection(RebuildViews, this); LinksPersistInfo = new LinksInfo(ItemLinks); }
        public BarItemLinkCollection ItemLinks { get; }
        public LinksInfo LinksPersistInfo { get; }
        public BarItemLink AddItem(BarItem item) => ItemLinks.Add(item);
        public void AddItems(params BarItem[] items) => ItemLinks.AddRange(items);
        /// <summary>
        /// The beforeLink argument is ignored and the item is always appended at the end, while the
        /// library inserts the new link before beforeLink.
        /// </summary>
        public BarItemLink InsertItem(BarItemLink beforeLink, BarItem item) => ItemLinks.Add(item);
        public event EventHandler Popup;
        public event EventHandler GetItemData;
        public event EventHandler CloseUp;
        // Each view of the container with the manager its links are shown under.
        readonly Dictionary<ToolStripDropDownItem, BarManager> containers = new Dictionary<ToolStripDropDownItem, BarManager>();
        void RebuildViews() { foreach (var c in containers.Keys.ToList()) Rebuild(c); }
        void Rebuild(ToolStripDropDownItem d)
        {
            d.DropDownItems.Clear();
            ItemLinks.Fill(d.DropDownItems, true, containers.TryGetValue(d, out var manager) ? manager : null);
            if (d.DropDownItems.Count == 0) d.DropDownItems.Add(new ToolStripMenuItem("") { Enabled = false });
        }
        protected override ToolStripItem CreateViewCore(bool inMenu, BarManager manager)
        {
            ToolStripDropDownItem d = inMenu ? new ToolStripMenuItem() : new ToolStripDropDownButton();
            containers[d] = manager;
            d.Disposed += (s, e) => containers.Remove(d);
            d.DropDownOpening += (s, e) =>
            {
                GetItemData?.Invoke(this, EventArgs.Empty);
                Popup?.Invoke(this, EventArgs.Empty);
                Rebuild(d);
            };
            d.DropDownClosed += (s, e) => CloseUp?.Invoke(this, EventArgs.Empty);
            Rebuild(d);
            return d;
        }
    }

    public class BarSubItem : BarCustomContainerItem
    {
        public BarSubItem() { }
        public BarSubItem(BarManager manager, string caption) : this() { Manager = manager; manager?.Items.Add(this); Caption = caption; }
        public BarSubItem(BarManager manager, string caption, BarItem[] items) : this(manager, caption) { AddItems(items); }
        public void AddItems(BarManager manager, params BarItem[] items) => AddItems(items);
        public void AddItems(BarItem[] items, bool beginGroup, int unused = 0) => AddItems(items);
    }

    // Puts its links inline where it is linked.
    public class BarLinkContainerItem : BarCustomContainerItem
    {
        /// <summary>
        /// This item inherits the drop-down view of BarCustomContainerItem, so its links appear in
        /// a sub-menu or drop-down button rather than inline in place of the item, as they do in
        /// the library.
        /// </summary>
        public BarLinkContainerItem() { }
    }

    public class BarItems : Collection<BarItem>
    {
        public BarItem this[string name] => this.FirstOrDefault(i => i.Name == name);
        public void AddRange(BarItem[] items) { foreach (var i in items) if (!Contains(i)) Add(i); }
        public BarItem FindById(int id) => this.FirstOrDefault(i => i.Id == id);
    }

    public class OptionsBar
    {
        public bool AllowQuickCustomization { get; set; } = true;
        public bool DrawDragBorder { get; set; } = true;
        public bool UseWholeRow { get; set; }
        public bool DisableClose { get; set; }
        public bool DisableCustomization { get; set; }
        public bool MultiLine { get; set; }
        public bool DrawBorder { get; set; } = true;
        public bool AllowRename { get; set; }
    }

    // A toolbar (or the main menu) shown in the dock control of its side.
    [DesignTimeVisible(false), ToolboxItem(false)]
    public class Bar : Component
    {
        BarManager manager;
        public Bar() { ItemLinks = new BarItemLinkCollection(() => manager?.Rebuild()); LinksPersistInfo = new LinksInfo(ItemLinks); }
        public Bar(BarManager manager) : this() { Manager = manager; manager?.Bars.Add(this); }
        public Bar(BarManager manager, string name) : this(manager) { BarName = name; Text = name; }
        public BarManager Manager { get => manager; set => manager = value; }
        public string BarName { get; set; }
        public string Text { get; set; }
        public int DockCol { get; set; }
        public int DockRow { get; set; }
        public BarDockStyle DockStyle { get; set; } = BarDockStyle.Top;
        public BarCanDockStyle CanDockStyle { get; set; } = BarCanDockStyle.All;
        /// <summary>
        /// Setting Visible does not rebuild the dock controls, so the bar stays as it was until
        /// something else rebuilds them; the library shows or hides the bar at once.
        /// </summary>
        public bool Visible { get; set; } = true;
        public OptionsBar OptionsBar { get; } = new OptionsBar();
        public BarItemLinkCollection ItemLinks { get; }
        public LinksInfo LinksPersistInfo { get; }
        public BarItemLink AddItem(BarItem item) => ItemLinks.Add(item);
        public void AddItems(BarItem[] items) => ItemLinks.AddRange(items);
        internal bool IsMainMenu => manager?.MainMenu == this;
    }

    public class Bars : Collection<Bar>
    {
        readonly BarManager manager;
        internal Bars(BarManager manager) { this.manager = manager; }
        public Bar this[string name] => this.FirstOrDefault(b => b.BarName == name);
        public void AddRange(Bar[] bars) { foreach (var b in bars) Add(b); }
        protected override void InsertItem(int index, Bar item) { base.InsertItem(index, item); item.Manager ??= manager; manager.Rebuild(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); manager.Rebuild(); }
    }

    public class BarDockControls : Collection<BarDockControl>
    {
        readonly BarManager manager;
        internal BarDockControls(BarManager manager) { this.manager = manager; }
        protected override void InsertItem(int index, BarDockControl item) { base.InsertItem(index, item); item.Manager ??= manager; manager.Rebuild(); }
    }

    // The strip along one side of the form that holds that side's bars.
    [ToolboxItem(false)]
    public class BarDockControl : Control
    {
        BarManager manager;
        public BarDockControl() { TabStop = false; Size = new Size(0, 0); }
        public BarManager Manager { get => manager; set { manager = value; manager?.Rebuild(); } }
        public BarDockStyle DockStyle => Dock switch { System.Windows.Forms.DockStyle.Top => BarDockStyle.Top, System.Windows.Forms.DockStyle.Bottom => BarDockStyle.Bottom, System.Windows.Forms.DockStyle.Left => BarDockStyle.Left, System.Windows.Forms.DockStyle.Right => BarDockStyle.Right, _ => BarDockStyle.None };
        internal void Show(IEnumerable<Bar> bars)
        {
            SuspendLayout();
            foreach (Control c in Controls.Cast<Control>().ToList()) { Controls.Remove(c); c.Dispose(); }
            int extent = 0;
            var vertical = Dock == System.Windows.Forms.DockStyle.Left || Dock == System.Windows.Forms.DockStyle.Right;
            foreach (var bar in bars.Where(b => b.Visible).OrderByDescending(b => b.DockRow).ThenByDescending(b => b.DockCol))
            {
                ToolStrip strip = bar.IsMainMenu ? new MenuStrip() : Dock == System.Windows.Forms.DockStyle.Bottom ? new StatusStrip() : new ToolStrip();
                strip.GripStyle = ToolStripGripStyle.Hidden;
                strip.Dock = vertical ? System.Windows.Forms.DockStyle.Left : System.Windows.Forms.DockStyle.Top;
                if (vertical) strip.LayoutStyle = ToolStripLayoutStyle.VerticalStackWithOverflow;
                bar.ItemLinks.Fill(strip.Items, false, manager);
                Controls.Add(strip);
                extent += vertical ? strip.PreferredSize.Width : strip.PreferredSize.Height;
            }
            if (vertical) Width = extent; else Height = extent;
            ResumeLayout(true);
        }
    }

    /// <summary>
    /// A dock control's DockStyle is derived from its Dock and is never Standalone, so a bar docked
    /// as Standalone is never shown in this stub; the library shows such a bar in its standalone
    /// dock control.
    /// </summary>
    public class StandaloneBarDockControl : BarDockControl { }

    [ToolboxItem(false)]
    public class BarManager : Component, ISupportInitialize, DevExpress.Utils.Menu.IDXMenuManager
    {
        Control form;
        int initializing;
        public BarManager() { Bars = new Bars(this); DockControls = new BarDockControls(this); }
        public BarManager(IContainer container) : this() { container?.Add(this); }
        public Bars Bars { get; }
        public BarItems Items { get; } = new BarItems();
        public BarDockControls DockControls { get; }
        public Control Form { get => form; set { form = value; Rebuild(); } }
        public int MaxItemId { get; set; }
        public Bar MainMenu { get; set; }
        public Bar StatusBar { get; set; }
        public bool HideBarsWhenMerging { get; set; }
        public bool ShowScreenTipsInMenus { get; set; }
        public bool AllowCustomization { get; set; }
        public bool AllowQuickCustomization { get; set; }
        public bool ShowFullMenus { get; set; }
        public BarMdiMenuMergeStyle MdiMenuMergeStyle { get; set; }
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
        public object Images { get; set; }
        public object LargeImages { get; set; }
        public event ItemClickEventHandler ItemClick;
        public event HighlightedLinkChangedEventHandler HighlightedLinkChanged;
        internal void RaiseItemClick(ItemClickEventArgs e) => ItemClick?.Invoke(this, e);
        internal void RaiseHighlightedLinkChanged(BarItemLink link) => HighlightedLinkChanged?.Invoke(this, new HighlightedLinkChangedEventArgs(link, null));
        public int GetNewItemId() => MaxItemId++;
        public void ForceInitialize() => Rebuild(true);
        public void BeginInit() => initializing++;
        public void EndInit() { if (--initializing <= 0) { initializing = 0; Rebuild(); } }
        public void BeginUpdate() => initializing++;
        public void EndUpdate() => EndInit();

        internal void Rebuild(bool force = false)
        {
            if (initializing > 0 && !force) return;
            foreach (var dock in DockControls)
                dock.Show(Bars.Where(b => b.DockStyle == dock.DockStyle));
        }
    }

    // A context menu of bar items.
    [ToolboxItem(false)]
    public class PopupMenu : Component
    {
        ContextMenuStrip strip;
        public PopupMenu() { ItemLinks = new BarItemLinkCollection(); }
        public PopupMenu(IContainer container) : this() { container?.Add(this); }
        public PopupMenu(BarManager manager) : this() { Manager = manager; }
        public BarManager Manager { get; set; }
        public BarItemLinkCollection ItemLinks { get; }
        public string MenuCaption { get; set; }
        /// <summary>
        /// MenuCaption and ShowCaption are only stored, and ShowPopup adds no caption header, which
        /// the library draws at the top of the menu when ShowCaption is true.
        /// </summary>
        public bool ShowCaption { get; set; }
        public bool Visible => strip?.Visible == true;
        public BarItemLink AddItem(BarItem item) => ItemLinks.Add(item);
        public void AddItems(BarItem[] items) => ItemLinks.AddRange(items);
        public void ClearLinks() => ItemLinks.Clear();
        public event CancelEventHandler BeforePopup;
        public event EventHandler Popup;
        public event EventHandler CloseUp;
        internal bool RaiseBeforePopup()
        {
            var e = new CancelEventArgs();
            BeforePopup?.Invoke(this, e);
            return !e.Cancel;
        }
        public void ShowPopup(Point screenPoint) => ShowPopup(null, screenPoint);
        public void ShowPopup(BarManager manager, Point screenPoint)
        {
            if (!RaiseBeforePopup()) return;
            HidePopup();
            strip = new ContextMenuStrip();
            ItemLinks.Fill(strip.Items, true, manager ?? Manager);
            strip.Closed += (s, e) => CloseUp?.Invoke(this, EventArgs.Empty);
            Popup?.Invoke(this, EventArgs.Empty);
            strip.Show(screenPoint);
        }
        public void HidePopup() { strip?.Close(); strip = null; }
        protected override void Dispose(bool disposing) { if (disposing) strip?.Dispose(); base.Dispose(disposing); }
    }

    public class PopupControlContainer : Panel
    {
        public BarManager Manager { get; set; }
        /// <summary>
        /// ShowPopup and HidePopup do nothing in this stub, so the container never appears; the
        /// library opens the container as a pop-up at the given screen point and closes it again.
        /// </summary>
        public void ShowPopup(Point p) { }
        public void HidePopup() { }
    }
}

namespace DevExpress.XtraBars.Commands { internal static class Placeholder { } }
namespace DevExpress.XtraBars.ToolbarForm
{
    public class ToolbarFormControl : Control { }
}
