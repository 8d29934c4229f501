// Stand-in for DevExpress XtraLayout: a layout control placing its items (captions and controls, groups, tabbed groups, empty space) in rows, hiding hidden items.
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout.Utils;

namespace DevExpress.XtraLayout.Utils
{
    public enum LayoutVisibility { Always, Never, OnlyInCustomization, OnlyInRuntime }
    public enum InsertType { Left, Right, Top, Bottom }
    public enum LayoutMode { Regular, Flow, Table }
    public enum LayoutType { Horizontal, Vertical }

    public struct Padding
    {
        public Padding(int all) : this(all, all, all, all) { }
        public Padding(int left, int right, int top, int bottom) { Left = left; Right = right; Top = top; Bottom = bottom; }
        public int Left { get; set; }
        public int Right { get; set; }
        public int Top { get; set; }
        public int Bottom { get; set; }
        public int All { get => Left == Right && Left == Top && Left == Bottom ? Left : -1; set => Left = Right = Top = Bottom = value; }
        public int Width => Left + Right;
        public int Height => Top + Bottom;
        public static readonly Padding Empty = new Padding(0);
    }
}

namespace DevExpress.XtraLayout
{
    public enum SizeConstraintsType { Default, SupportHorzAlignment, Custom }
    public enum TextAlignModeItem { UseParentOptions, AutoSize, CustomSize, AlignInGroups, AlignInLayout }
    public enum TextAlignModeGroup { UseParentOptions, AlignLocal, AutoSize, CustomSize, AlignWithChildren }
    public enum ItemDragDropMode { Default, Allow, Disable }
    public enum ContentHorzAlignment { Default = 0 }

    /// <summary>
    /// The tooltip settings are only stored here: this stub never shows a tooltip for an item. The
    /// library shows the tooltip when the pointer rests over the item's caption or content.
    /// </summary>
    public class OptionsToolTip { public string ToolTip { get; set; } public string ToolTipTitle { get; set; } public ToolTipIconType ToolTipIconType { get; set; } public SuperToolTip SuperTip { get; set; } }
    /// <summary>
    /// AllowDrag and AllowDrop are only stored: this stub's customization offers no dragging of
    /// items at all. In the library these settings decide whether an item can be dragged, or
    /// dropped onto, while the layout is being customized.
    /// </summary>
    public class OptionsCustomization { public ItemDragDropMode AllowDrag { get; set; } public ItemDragDropMode AllowDrop { get; set; } }
    public class OptionsTableLayoutItem { public int RowIndex { get; set; } public int ColumnIndex { get; set; } public int RowSpan { get; set; } = 1; public int ColumnSpan { get; set; } = 1; }
    public class ColumnDefinition { public SizeType SizeType { get; set; } public double Width { get; set; } }
    public class RowDefinition { public SizeType SizeType { get; set; } public double Height { get; set; } }
    public class ColumnDefinitions : Collection<ColumnDefinition> { public void AddRange(ColumnDefinition[] c) { foreach (var x in c) Add(x); } }
    public class RowDefinitions : Collection<RowDefinition> { public void AddRange(RowDefinition[] r) { foreach (var x in r) Add(x); } }
    /// <summary>
    /// The column and row definitions are only kept: the layout pass reads neither them nor
    /// LayoutMode, so a group in Table mode is still arranged in rows by item position. The library
    /// places such a group's items in the cells named by OptionsTableLayoutItem.
    /// </summary>
    public class OptionsTableLayoutGroup { public ColumnDefinitions ColumnDefinitions { get; } = new ColumnDefinitions(); public RowDefinitions RowDefinitions { get; } = new RowDefinitions(); }

    // An item of a layout: caption, size wishes, visibility; bindable (DataBindings) like a control.
    public class BaseLayoutItem : Component, IBindableComponent, ISupportInitialize
    {
        string text; LayoutVisibility visibility; bool textVisible = true; Point location; Size size;
        internal bool locationSet;
        internal int order;
        static int orderCounter;
        public BaseLayoutItem() { order = ++orderCounter; }
        public string Name { get; set; }
        public virtual string Text { get => text; set { text = value; Changed(); } }
        public string CustomizationFormText { get; set; }
        public object Tag { get; set; }
        public LayoutVisibility Visibility { get => visibility; set { if (visibility == value) return; visibility = value; Changed(); } }
        public bool IsHidden => hidden;
        internal bool hidden;
        public bool Enabled { get; set; } = true;
        public bool TextVisible { get => textVisible; set { textVisible = value; Changed(); } }
        public Size TextSize { get; set; }
        public Locations TextLocation { get; set; }
        public int TextToControlDistance { get; set; } = 5;
        public TextAlignModeItem TextAlignMode { get; set; }
        public bool AllowHtmlStringInCaption { get; set; }
        public Point Location { get => location; set { location = value; locationSet = true; } }
        public Size Size { get => size; set { size = value; Changed(); } }
        public int Width { get => size.Width; set => Size = new Size(value, size.Height); }
        public int Height { get => size.Height; set => Size = new Size(size.Width, value); }
        public int X => location.X;
        public int Y => location.Y;
        public Rectangle Bounds => new Rectangle(location, size);
        internal Size minSize;
        // The size set for custom constraints, else what the item's caption and control (or its items) need in its layout.
        public Size MinSize { get => SizeConstraintsType == SizeConstraintsType.Custom && !minSize.IsEmpty || Owner == null ? minSize : Owner.MinSizeOf(this); set => minSize = value; }
        public Size MaxSize { get; set; }
        public SizeConstraintsType SizeConstraintsType { get; set; }
        public Utils.Padding Padding { get; set; } = new Utils.Padding(2);
        public Utils.Padding Spacing { get; set; }
        public bool ShowInCustomizationForm { get; set; } = true;
        public string AccessibleDescription { get; set; }
        public string AccessibleName { get; set; }
        public ImageOptions ImageOptions { get; } = new ImageOptions();
        public AppearanceObject AppearanceItemCaption { get; } = new AppearanceObject();
        public OptionsToolTip OptionsToolTip { get; } = new OptionsToolTip();
        public OptionsCustomization OptionsCustomization { get; } = new OptionsCustomization();
        public OptionsTableLayoutItem OptionsTableLayoutItem { get; } = new OptionsTableLayoutItem();
        LayoutControlGroup parent;
        // Setting the parent moves the item into that group.
        public LayoutControlGroup Parent { get => parent; set { if (value == parent) return; if (value == null) parent?.Items.Remove(this); else value.AddItem(this); } }
        internal void SetParent(LayoutControlGroup group) => parent = group;
        public bool Visible => Owner != null && ActualItemVisibility && Visibility != LayoutVisibility.OnlyInCustomization;
        internal LayoutControl ownerOverride;
        public LayoutControl Owner => ownerOverride ?? Parent?.Owner ?? (this as LayoutGroup)?.ParentTabbedGroup?.Owner ?? (this as LayoutControlGroup)?.rootOwner;
        public bool IsGroup => this is LayoutGroup;
        public virtual string TypeName => GetType().Name;
        public bool ActualItemVisibility => Visibility != LayoutVisibility.Never && !hidden && (Parent == null || Parent.ActualItemVisibility);
        public void Move(BaseLayoutItem baseItem, InsertType type) => Parent?.MoveItem(this, baseItem, type);
        public void HideToCustomization() { hidden = true; Owner?.HiddenItems.AddIfMissing(this); Changed(); }
        public void RestoreFromCustomization() { hidden = false; Owner?.HiddenItems.Remove(this); Changed(); }
        public void BeginInit() { }
        public void EndInit() { }
        protected void Changed() => Owner?.RequestLayout();
        ControlBindingsCollection bindings; BindingContext bindingContext;
        public ControlBindingsCollection DataBindings { get { if (bindings == null) { bindings = new ControlBindingsCollection(this); bindings.CollectionChanged += BindingAdded; } return bindings; } }
        // A change of any property of the bound object reads the item's binding again, as the .NET binding manager pushes all
        // bindings of an object when one property changes (Mono's pushes only the one named); an object that raises no
        // PropertyChanged is followed through its bound property's value changes, as .NET's binding follows it.
        void BindingAdded(object sender, CollectionChangeEventArgs e)
        {
            if (e.Action != CollectionChangeAction.Add || e.Element is not Binding b || b.DataSource == null) return;
            PropertyChangedEventHandler read = (s, a) => { if (b.BindingManagerBase != null) b.ReadValue(); };
            if (b.DataSource is System.ComponentModel.INotifyPropertyChanged source)
            {
                source.PropertyChanged += read;
                Disposed += (s, a) => source.PropertyChanged -= read;
            }
            else if (TypeDescriptor.GetProperties(b.DataSource)[b.BindingMemberInfo.BindingField] is { } member)
            {
                EventHandler changed = (s, a) => read(s, null);
                member.AddValueChanged(b.DataSource, changed);
                Disposed += (s, a) => member.RemoveValueChanged(b.DataSource, changed);
            }
        }
        public BindingContext BindingContext { get => bindingContext ?? Owner?.BindingContext ?? (bindingContext = new BindingContext()); set => bindingContext = value; }
        public override string ToString() => Text ?? Name ?? base.ToString();
    }

    public class LayoutControlItem : BaseLayoutItem
    {
        Control control;
        public LayoutControlItem() { }
        public LayoutControlItem(LayoutControl layoutControl, Control control) { ownerOverride = layoutControl; Control = control; }
        public Control Control
        {
            get => control;
            set
            {
                control = value;
                if (control != null && string.IsNullOrEmpty(Name)) Name = control.Name + "item";
                if (Size.IsEmpty && control != null) Size = new Size(control.Width + 100, control.Height + 4);
                // A label's new text may take more or fewer lines, so the layout is done again.
                if (control is LabelControl) control.TextChanged += (s, e) => Changed();
                Owner?.Adopt(this);
                Changed();
            }
        }
        public HorzAlignment ContentHorzAlignment { get; set; }
        public VertAlignment ContentVertAlignment { get; set; }
        public bool ContentVisible { get; set; } = true;
        public bool TrimClientAreaToControl { get; set; } = true;
        public Size ControlMaxSize { get; set; }
        public Size ControlMinSize { get; set; }
        public Size ControlSize => control?.Size ?? Size.Empty;
    }

    public class EmptySpaceItem : BaseLayoutItem { public EmptySpaceItem() { TextVisible = false; } public bool AllowHotTrack { get; set; } }
    public class SimpleSeparator : BaseLayoutItem { public SimpleSeparator() { TextVisible = false; } }
    /// <summary>
    /// Here a splitter only takes a fixed 6-pixel row, draws nothing and cannot be dragged. In the
    /// library, dragging a splitter resizes the items on either side of it.
    /// </summary>
    public class SplitterItem : BaseLayoutItem { public SplitterItem() { TextVisible = false; } public bool IsVertical { get; set; } public int SplitterWidth { get; set; } = 5; }
    public class SimpleLabelItem : BaseLayoutItem { }

    public class BaseItemCollection : Collection<BaseLayoutItem>
    {
        public void AddRange(BaseLayoutItem[] items) { foreach (var i in items) Add(i); }
        public BaseLayoutItem FindByName(string name) => this.FirstOrDefault(i => i.Name == name);
        public BaseLayoutItem this[string name] => FindByName(name);
        internal void AddIfMissing(BaseLayoutItem item) { if (!Contains(item)) Add(item); }
    }

    public class LayoutGroupItemCollection : BaseItemCollection
    {
        readonly LayoutGroup owner;
        public LayoutGroupItemCollection(LayoutGroup owner) { this.owner = owner; }
        protected override void InsertItem(int index, BaseLayoutItem item)
        {
            item.Parent?.Items.Remove(item);
            item.SetParent(owner as LayoutControlGroup);
            base.InsertItem(index, item);
            owner.OnItemAdded(item);
        }
        public LayoutControlItem AddItem() => owner.AddItem();
        protected override void RemoveItem(int index) { var i = this[index]; base.RemoveItem(index); if (i.Parent == owner) i.SetParent(null); owner.OnItemRemoved(i); }
        protected override void ClearItems() { foreach (var i in this.ToList()) { i.SetParent(null); owner.OnItemRemoved(i); } base.ClearItems(); }
    }

    public class LayoutGroup : BaseLayoutItem
    {
        public LayoutGroup() { Items = new LayoutGroupItemCollection(this); }
        public LayoutGroupItemCollection Items { get; }
        public bool GroupBordersVisible { get; set; } = true;
        public DefaultBoolean EnableIndentsWithoutBorders { get; set; }
        public LayoutMode LayoutMode { get; set; }
        public LayoutType DefaultLayoutType { get; set; } = LayoutType.Vertical;
        public OptionsTableLayoutGroup OptionsTableLayoutGroup { get; } = new OptionsTableLayoutGroup();
        bool expanded = true;
        public bool Expanded { get => expanded; set { expanded = value; Changed(); } }
        /// <summary>
        /// Only stored: this stub draws no expand button, so a group collapses only when Expanded
        /// is set in code. In the library this setting shows a button in the group caption that
        /// expands and collapses the group.
        /// </summary>
        public bool ExpandButtonVisible { get; set; }
        public ImageOptions CaptionImageOptions { get; } = new ImageOptions();
        public ImageOptions BackgroundImageOptions { get; } = new ImageOptions();
        public ImageOptions ContentImageOptions { get; } = new ImageOptions();
        public AppearanceObject AppearanceGroup { get; } = new AppearanceObject();
        public TextAlignModeGroup TextAlignMode2 { get; set; }
        public TabbedGroup ParentTabbedGroup { get; internal set; }
        public int ItemCount => Items.Count;
        internal virtual void OnItemAdded(BaseLayoutItem item) { Owner?.OnItemAdded(item); Changed(); }
        internal virtual void OnItemRemoved(BaseLayoutItem item) { if (item is LayoutControlItem li && li.Control != null && Owner != null) li.Control.Visible = false; Changed(); }
        internal void Place(BaseLayoutItem item, BaseLayoutItem baseItem, InsertType type)
        {
            if (baseItem == null || !Items.Contains(baseItem)) { PlaceAtEnd(item); return; }
            var b = baseItem.Location; var bs = baseItem.Size.IsEmpty ? new Size(100, 24) : baseItem.Size;
            item.Location = type switch
            {
                InsertType.Right => new Point(b.X + bs.Width, b.Y),
                InsertType.Left => new Point(b.X - 1, b.Y),
                InsertType.Top => new Point(b.X, b.Y - 1),
                _ => new Point(b.X, b.Y + bs.Height),
            };
            if (type == InsertType.Left) baseItem.Location = new Point(b.X + 1, b.Y);
            if (type == InsertType.Bottom || type == InsertType.Top)
                foreach (var other in Items.Where(o => o != item && o != baseItem && o.Location.Y >= item.Location.Y && type == InsertType.Bottom).ToList()) other.Location = new Point(other.Location.X, other.Location.Y + 1);
        }
        internal void PlaceAtEnd(BaseLayoutItem item)
        {
            var others = Items.Where(o => o != item).ToList();
            var y = others.Count == 0 ? 0 : others.Max(o => o.Location.Y + Math.Max(1, o.Size.Height));
            item.Location = new Point(0, y);
        }
        public LayoutControlItem AddItem() => AddItem("", (Control)null);
        public BaseLayoutItem AddItem(BaseLayoutItem item) { if (!item.locationSet) PlaceAtEnd2(item); else Items.Add(item); return item; }
        void PlaceAtEnd2(BaseLayoutItem item) { Items.Add(item); PlaceAtEnd(item); }
        public LayoutControlItem AddItem(string text) => AddItem(text, (Control)null);
        public LayoutControlItem AddItem(string text, Control control)
        {
            var item = new LayoutControlItem { Text = text, TextVisible = !string.IsNullOrEmpty(text) };
            item.Control = control;
            AddItem(item);
            return item;
        }
        public BaseLayoutItem AddItem(BaseLayoutItem item, BaseLayoutItem baseItem, InsertType insertType) { Items.Add(item); Place(item, baseItem, insertType); return item; }
        public LayoutControlItem AddItem(string text, Control control, BaseLayoutItem baseItem, InsertType insertType)
        {
            var item = new LayoutControlItem { Text = text, TextVisible = !string.IsNullOrEmpty(text) };
            item.Control = control;
            AddItem(item, baseItem, insertType);
            return item;
        }
        public LayoutControlItem AddItem(string text, BaseLayoutItem baseItem, InsertType insertType) => AddItem(text, null, baseItem, insertType);
        public LayoutControlGroup AddGroup() => AddGroup("");
        public LayoutControlGroup AddGroup(string text) { var g = new LayoutControlGroup { Text = text }; AddItem(g); return g; }
        public LayoutControlGroup AddGroup(LayoutControlGroup group) { AddItem(group); return group; }
        public LayoutControlGroup AddGroup(string text, BaseLayoutItem baseItem, InsertType insertType) { var g = new LayoutControlGroup { Text = text }; AddItem(g, baseItem, insertType); return g; }
        public TabbedControlGroup AddTabbedGroup() { var t = new TabbedControlGroup(); AddItem(t); return t; }
        public TabbedControlGroup AddTabbedGroup(TabbedControlGroup group) { AddItem(group); return group; }
        public void Remove(BaseLayoutItem item) => Items.Remove(item);
        public void Remove(BaseLayoutItem item, bool destroyAfterRemove) { Items.Remove(item); if (destroyAfterRemove) { (item as LayoutControlItem)?.Control?.Dispose(); item.Dispose(); } }
        internal void MoveItem(BaseLayoutItem item, BaseLayoutItem baseItem, InsertType type)
        {
            if (baseItem?.Parent != null && baseItem.Parent != this) { Items.Remove(item); baseItem.Parent.AddItem(item, baseItem, type); return; }
            Place(item, baseItem, type);
            Changed();
        }
        public void BeginUpdate() => Owner?.BeginUpdate();
        public void EndUpdate() => Owner?.EndUpdate();
        public void Clear() => Items.Clear();
        // All items below this group (groups, tabbed groups' pages, items).
        internal IEnumerable<BaseLayoutItem> Flatten()
        {
            foreach (var i in Items.ToList())
            {
                yield return i;
                if (i is LayoutGroup g) foreach (var x in g.Flatten()) yield return x;
                if (i is TabbedGroup t) foreach (var p in t.TabPages.ToList()) { yield return p; foreach (var x in p.Flatten()) yield return x; }
            }
        }
    }

    public class LayoutControlGroup : LayoutGroup
    {
        internal LayoutControl rootOwner;
        public LayoutControlGroup() { }
        public LayoutControlGroup(LayoutControl owner) { rootOwner = owner; }
        public LayoutControlGroup(LayoutControl owner, LayoutControlGroup parent) : this(owner) { }
    }

    public class TabbedGroup : BaseLayoutItem
    {
        LayoutControlGroup selected;
        public TabbedGroup() { TabPages = new TabPageCollection(this); TextVisible = false; }
        public TabPageCollection TabPages { get; }
        public LayoutGroup SelectedTabPage
        {
            get => selected ?? (TabPages.Count > 0 ? TabPages[0] : null);
            set
            {
                var page = value as LayoutControlGroup;
                if (page == selected) return;
                var changing = new LayoutTabPageChangingEventArgs(selected, page);
                SelectedPageChanging?.Invoke(this, changing);
                if (changing.Cancel) return;
                var prev = selected;
                selected = page;
                Changed();
                SelectedPageChanged?.Invoke(this, new LayoutTabPageChangedEventArgs(prev, page));
            }
        }
        public int SelectedTabPageIndex { get => SelectedTabPage == null ? -1 : TabPages.IndexOf((LayoutControlGroup)SelectedTabPage); set => SelectedTabPage = value >= 0 && value < TabPages.Count ? TabPages[value] : null; }
        public DefaultBoolean MultiLine { get; set; }
        public DefaultBoolean ShowTabHeader { get; set; }
        public DevExpress.XtraTab.Buttons.CustomHeaderButtonCollection CustomHeaderButtons { get; } = new DevExpress.XtraTab.Buttons.CustomHeaderButtonCollection();
        public AppearanceObject AppearanceTabPage { get; } = new AppearanceObject();
        public event LayoutTabPageChangingEventHandler SelectedPageChanging;
        public event LayoutTabPageChangedEventHandler SelectedPageChanged;
        public LayoutControlGroup AddTabPage() => AddTabPage("");
        public LayoutControlGroup AddTabPage(string text) { var g = new LayoutControlGroup { Text = text }; TabPages.Add(g); return g; }
        public LayoutControlGroup AddTabPage(LayoutControlGroup page) { TabPages.Add(page); return page; }
        public LayoutControlGroup InsertTabPage(int index, LayoutControlGroup page) { TabPages.Insert(index, page); return page; }
        public void RemoveTabPage(LayoutControlGroup page) { TabPages.Remove(page); if (selected == page) selected = null; }
        internal void Touch() => Changed();
    }
    public class TabbedControlGroup : TabbedGroup { }

    public class TabPageCollection : Collection<LayoutControlGroup>
    {
        readonly TabbedGroup owner;
        public TabPageCollection(TabbedGroup owner) { this.owner = owner; }
        public void AddRange(LayoutControlGroup[] pages) { foreach (var p in pages) Add(p); }
        public void AddRange(BaseLayoutItem[] pages) { foreach (var p in pages.OfType<LayoutControlGroup>()) Add(p); }
        protected override void InsertItem(int index, LayoutControlGroup item) { item.ParentTabbedGroup = owner; item.ownerOverride = null; base.InsertItem(index, item); PageOwner(item); owner.Touch(); }
        protected override void RemoveItem(int index) { var p = this[index]; base.RemoveItem(index); p.ParentTabbedGroup = null; foreach (var c in p.Flatten().OfType<LayoutControlItem>()) if (c.Control != null) c.Control.Visible = false; owner.Touch(); }
        protected override void ClearItems() { foreach (var p in this) p.ParentTabbedGroup = null; base.ClearItems(); owner.Touch(); }
        void PageOwner(LayoutControlGroup page) => owner.Owner?.Adopt(page);
    }

    public class LayoutTabPageChangingEventArgs : CancelEventArgs
    {
        public LayoutTabPageChangingEventArgs(LayoutGroup prevPage, LayoutGroup page) { PrevPage = prevPage; Page = page; }
        public LayoutGroup PrevPage { get; }
        public LayoutGroup Page { get; }
    }
    public delegate void LayoutTabPageChangingEventHandler(object sender, LayoutTabPageChangingEventArgs e);
    public class LayoutTabPageChangedEventArgs : EventArgs
    {
        public LayoutTabPageChangedEventArgs(LayoutGroup prevPage, LayoutGroup page) { PrevPage = prevPage; Page = page; }
        public LayoutGroup PrevPage { get; }
        public LayoutGroup Page { get; }
    }
    public delegate void LayoutTabPageChangedEventHandler(object sender, LayoutTabPageChangedEventArgs e);

    public class OptionsCustomizationForm
    {
        public Rectangle DesignTimeCustomizationFormPositionAndSize { get; set; }
        public bool ShowLoadButton { get; set; } = true;
        public bool ShowSaveButton { get; set; } = true;
        public bool ShowUndoButton { get; set; } = true;
        public bool ShowRedoButton { get; set; } = true;
        public bool ShowPropertyGrid { get; set; }
        public bool EnableUndoManager { get; set; } = true;
    }
    public class OptionsFocus { public bool MoveFocusRightToLeft { get; set; } public bool AllowFocusTabbedGroups { get; set; } = true; public bool EnableAutoTabOrder { get; set; } = true; public bool ActivateSelectedControlOnGotFocus { get; set; } = true; }
    public class OptionsView { public bool UseDefaultDragAndDropRendering { get; set; } = true; public bool ShareLookAndFeelWithChildren { get; set; } = true; public bool AlwaysScrollActiveControlIntoView { get; set; } = true; public bool AllowItemSkinning { get; set; } = true; public bool UseParentAutoScaleFactor { get; set; } }

    public class LayoutMenuEventArgs : EventArgs { }
    public class LayoutHitInfo
    {
        public BaseLayoutItem Item { get; internal set; }
        public Point HitPoint { get; internal set; }
    }
    public class PopupMenuShowingEventArgs : CancelEventArgs
    {
        public PopupMenuShowingEventArgs(DevExpress.Utils.Menu.DXPopupMenu menu, LayoutHitInfo hitInfo, Point point) { Menu = menu; HitInfo = hitInfo; Point = point; }
        public DevExpress.Utils.Menu.DXPopupMenu Menu { get; }
        public LayoutHitInfo HitInfo { get; }
        public Point Point { get; }
        public bool Allow { get => !Cancel; set => Cancel = !value; }
    }
    public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);

    public class ReadOnlyItemCollection : BaseItemCollection { }

    // Places the items of its root group: rows by item position (items on one row share its width by their sizes),
    // captions left or top, groups with a caption frame, tabbed groups with a header strip; hidden items and their controls are not shown.
    public class LayoutControl : ContainerControl, IStyleController, ISupportInitialize
    {
        LayoutControlGroup root;
        int updateCount;
        bool laying;
        readonly Dictionary<TabbedGroup, FlowLayoutPanel> tabHeaders = new();
        readonly List<(Rectangle rect, string text, bool frame, Font font)> captions = new();
        public LayoutControl()
        {
            AutoScroll = true;
            Root = new LayoutControlGroup { Name = "Root", GroupBordersVisible = false, TextVisible = false };
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
        }
        public LayoutControl(bool createRoot) : this() { }
        public LayoutControlGroup Root
        {
            get => root;
            set { if (root != null) root.rootOwner = null; root = value; if (root != null) { root.rootOwner = this; root.SetParent(null); Adopt(root); } RequestLayout(); }
        }
        public ReadOnlyItemCollection Items { get { var c = new ReadOnlyItemCollection(); if (root != null) { c.Add(root); foreach (var i in root.Flatten()) c.Add(i); } foreach (var h in HiddenItems) if (!c.Contains(h)) c.Add(h); return c; } }
        public BaseItemCollection HiddenItems { get; } = new BaseItemCollection();
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        AppearanceObject IStyleController.Appearance => Appearance;
        public OptionsCustomizationForm OptionsCustomizationForm { get; } = new OptionsCustomizationForm();
        public OptionsFocus OptionsFocus { get; } = new OptionsFocus();
        public OptionsView OptionsView { get; } = new OptionsView();
        public bool AllowCustomization { get; set; } = true;
        public bool AllowCustomizationMenu { get; set; } = true;
        public bool IsUpdateLocked => updateCount > 0;
        public event EventHandler ItemAdded;
        public event EventHandler ItemRemoved;
        public event PopupMenuShowingEventHandler PopupMenuShowing;
        public event EventHandler ShowCustomization;
        public event EventHandler HideCustomization;
        internal void OnItemAdded(BaseLayoutItem item) { Adopt(item); ItemAdded?.Invoke(item, EventArgs.Empty); }
        // The controls of an item (and of the items below it) are the layout's children as soon as the item is in the layout.
        internal void Adopt(BaseLayoutItem item)
        {
            var below = item is LayoutGroup g ? g.Flatten() : item is TabbedGroup t ? t.TabPages.SelectMany(p => p.Flatten()) : Enumerable.Empty<BaseLayoutItem>();
            foreach (var li in below.Prepend(item).OfType<LayoutControlItem>())
                if (li.Control != null && li.Control.Parent != this && !li.Control.IsDisposed) Controls.Add(li.Control);
        }
        public LayoutControlItem AddItem() => root.AddItem();
        public BaseLayoutItem AddItem(BaseLayoutItem item) => root.AddItem(item);
        public LayoutControlItem AddItem(string text, Control control) => root.AddItem(text, control);
        public BaseLayoutItem AddItem(BaseLayoutItem item, BaseLayoutItem baseItem, InsertType insertType) => root.AddItem(item, baseItem, insertType);
        public LayoutControlItem AddItem(string text, Control control, BaseLayoutItem baseItem, InsertType insertType) => root.AddItem(text, control, baseItem, insertType);
        public LayoutControlGroup AddGroup(string text) => root.AddGroup(text);
        public LayoutControlGroup AddGroup(LayoutControlGroup group) => root.AddGroup(group);
        public TabbedControlGroup AddTabbedGroup() => root.AddTabbedGroup();
        public LayoutControlItem GetItemByControl(Control control) => Items.OfType<LayoutControlItem>().FirstOrDefault(i => i.Control == control);
        public LayoutControlItem GetItemByControl(Control control, LayoutControlGroup group) => group.Flatten().OfType<LayoutControlItem>().FirstOrDefault(i => i.Control == control);
        public void Remove(BaseLayoutItem item) => Remove(item, false);
        public void Remove(BaseLayoutItem item, bool destroyAfterRemove)
        {
            if (item == null) return;
            HiddenItems.Remove(item);
            if (item.Parent != null) item.Parent.Remove(item, destroyAfterRemove);
            else if (destroyAfterRemove) { (item as LayoutControlItem)?.Control?.Dispose(); item.Dispose(); }
            else if (item.ParentTabbedGroupOf() is TabbedGroup t) t.RemoveTabPage((LayoutControlGroup)item);
            ItemRemoved?.Invoke(item, EventArgs.Empty);
        }
        public void BeginUpdate() => updateCount++;
        public void EndUpdate() { if (--updateCount <= 0) { updateCount = 0; RequestLayout(); } }
        public void BeginInit() => BeginUpdate();
        public void EndInit() => EndUpdate();
        public string LayoutVersion { get; set; }
        public AutoSizeMode AutoSizeMode { get => GetAutoSizeMode(); set => SetAutoSizeMode(value); }
        public void HideItem(BaseLayoutItem item) => item?.HideToCustomization();
        public void BestFit() => RequestLayout();
        public void Clear() { root?.Items.Clear(); HiddenItems.Clear(); }
        // Opens the customization window (the registered type, else the plain one) beside the layout's form.
        public void ShowCustomizationForm()
        {
            if (CustomizationForm != null) { CustomizationForm.Activate(); return; }
            var f = (DevExpress.XtraLayout.Customization.CustomizationForm)Activator.CreateInstance(CustomizationFormType ?? typeof(DevExpress.XtraLayout.Customization.CustomizationForm));
            f.OwnerControl = this;
            CustomizationForm = f;
            f.Register();
            f.FormClosed += (s, e) => { CustomizationForm = null; RequestLayout(); HideCustomization?.Invoke(this, EventArgs.Empty); };
            ShowCustomization?.Invoke(this, EventArgs.Empty);
            f.Show(FindForm());
        }
        public void HideCustomizationForm() => CustomizationForm?.Close();
        public DevExpress.XtraLayout.Customization.CustomizationForm CustomizationForm { get; private set; }
        public bool IsCustomizationMode => CustomizationForm != null;
        public void RegisterUserCustomizationForm(Type customizationFormType) => CustomizationFormType = customizationFormType;
        public Type CustomizationFormType { get; private set; }
        public void SetDefaultLayout() { defaultLayout = SaveLayoutToXmlString(); }
        string defaultLayout;
        public void RestoreDefaultLayout() { if (defaultLayout != null) RestoreLayoutFromXmlString(defaultLayout); }

        // The saved layout: each named item's visibility, hidden state and text, one a line.
        public void SaveLayoutToStream(Stream stream) { var b = System.Text.Encoding.UTF8.GetBytes(SaveLayoutToXmlString()); stream.Write(b, 0, b.Length); }
        public void SaveLayoutToXml(string path) => File.WriteAllText(path, SaveLayoutToXmlString());
        /// <summary>
        /// Only the name, visibility, hidden state and caption of each named item are written. The
        /// library's layout XML also keeps every item's position, size and nesting, so a file saved
        /// here brings back no arrangement of items.
        /// </summary>
        public string SaveLayoutToXmlString()
        {
            var x = new System.Xml.Linq.XElement("Layout", Items.Where(i => !string.IsNullOrEmpty(i.Name)).Select(i =>
                new System.Xml.Linq.XElement("Item", new System.Xml.Linq.XAttribute("Name", i.Name), new System.Xml.Linq.XAttribute("Visibility", i.Visibility), new System.Xml.Linq.XAttribute("Hidden", i.IsHidden), new System.Xml.Linq.XAttribute("Text", i.Text ?? ""))));
            return x.ToString();
        }
        public void RestoreLayoutFromStream(Stream stream) { using var r = new StreamReader(stream); RestoreLayoutFromXmlString(r.ReadToEnd()); }
        public void RestoreLayoutFromXml(string path) => RestoreLayoutFromXmlString(File.ReadAllText(path));
        /// <summary>
        /// Reads back only visibility and the hidden state, not the saved Text attribute, and it
        /// moves no item. An item whose name is missing from the XML, and unreadable XML, leave
        /// everything as it was. The library's restore rebuilds the saved arrangement as well.
        /// </summary>
        public void RestoreLayoutFromXmlString(string xml)
        {
            System.Xml.Linq.XElement x;
            try { x = System.Xml.Linq.XElement.Parse(xml); } catch (System.Xml.XmlException) { return; }
            var items = Items.Where(i => !string.IsNullOrEmpty(i.Name)).GroupBy(i => i.Name).ToDictionary(g => g.Key, g => g.First());
            foreach (var e in x.Elements("Item"))
            {
                if (!items.TryGetValue((string)e.Attribute("Name") ?? "", out var item)) continue;
                if (Enum.TryParse<LayoutVisibility>((string)e.Attribute("Visibility"), out var v)) item.Visibility = v;
                if ((bool?)e.Attribute("Hidden") == true) item.HideToCustomization(); else if (item.IsHidden) item.RestoreFromCustomization();
            }
            RequestLayout();
        }

        internal void RequestLayout() { if (updateCount == 0 && !laying && IsHandleCreated) PerformLayout(); }
        protected override void OnControlAdded(ControlEventArgs e) { base.OnControlAdded(e); }
        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            if (updateCount > 0 || laying || root == null) return;
            laying = true;
            try
            {
                captions.Clear();
                itemRects.Clear();
                tabOrder = 0;
                var shown = new HashSet<Control>();
                var usedHeaders = new HashSet<TabbedGroup>();
                var width = ClientSize.Width - 4;
                var h = LayoutGroupItems(root, new Rectangle(2 + AutoScrollPosition.X, 2 + AutoScrollPosition.Y, Math.Max(50, width), Math.Max(20, ClientSize.Height - 4)), shown, usedHeaders, true);
                AutoScrollMinSize = h > ClientSize.Height ? new Size(0, h + 4) : Size.Empty;
                foreach (var li in Items.OfType<LayoutControlItem>())
                    if (li.Control != null && !shown.Contains(li.Control) && li.Control.Parent == this) li.Control.Visible = false;
                foreach (var kv in tabHeaders.ToList()) if (!usedHeaders.Contains(kv.Key)) { kv.Value.Visible = false; }
            }
            finally { laying = false; }
            Invalidate();
        }
        /// <summary>
        /// OnlyInCustomization items are left out even while the customization form is open. The
        /// library shows such items in customization mode and hides them at runtime.
        /// </summary>
        static bool Visible(BaseLayoutItem i) => i.Visibility != LayoutVisibility.Never && i.Visibility != LayoutVisibility.OnlyInCustomization && !i.IsHidden;
        // Lays out a group's items inside r; returns the height used. Rows: items with the same Y; flexible rows share spare height.
        int LayoutGroupItems(LayoutGroup group, Rectangle r, HashSet<Control> shown, HashSet<TabbedGroup> headers, bool fill)
        {
            var items = group.Items.Where(Visible).OrderBy(i => i.Location.Y).ThenBy(i => i.Location.X).ThenBy(i => i.order).ToList();
            var rows = new List<List<BaseLayoutItem>>();
            foreach (var i in items)
            {
                if (rows.Count > 0 && rows[rows.Count - 1][0].Location.Y == i.Location.Y && i.locationSet) rows[rows.Count - 1].Add(i);
                else rows.Add(new List<BaseLayoutItem> { i });
            }
            var heights = rows.Select(row => row.Max(i => PreferredHeight(i, Math.Max(20, r.Width / row.Count)))).ToList();
            var flexible = rows.Select(row => row.Any(IsFlexible)).ToList();
            var total = heights.Sum();
            if (fill && total < r.Height && flexible.Any(f => f))
            {
                var spare = r.Height - total; var n = flexible.Count(f => f);
                for (int k = 0; k < rows.Count; k++) if (flexible[k]) heights[k] += spare / n;
            }
            var y = r.Y;
            for (int k = 0; k < rows.Count; k++)
            {
                var row = rows[k];
                var fixedW = row.Select(i => FixedWidth(i)).ToList();
                var free = r.Width - fixedW.Where(w => w > 0).Sum();
                var weights = row.Select((i, n) => fixedW[n] > 0 ? 0 : Math.Max(10, i.Size.Width)).ToList();
                var wsum = Math.Max(1, weights.Sum());
                var widths = new List<int>();
                for (int n = 0, x0 = r.X; n < row.Count; x0 += widths[n], n++)
                    widths.Add(fixedW[n] > 0 ? fixedW[n] : (n == row.Count - 1 ? r.Right - x0 : free * weights[n] / wsum));
                // An item keeps its minimum width (its caption and some of its control), taken from the sibling with most to spare.
                var mins = row.Select(MinWidth).ToList();
                for (int n = 0; n < row.Count; n++)
                {
                    var m = Enumerable.Range(0, row.Count).Where(j => j != n && fixedW[j] == 0).OrderByDescending(j => widths[j] - mins[j]).DefaultIfEmpty(-1).First();
                    var give = m < 0 ? 0 : Math.Min(mins[n] - widths[n], widths[m] - mins[m]);
                    if (give > 0) { widths[n] += give; widths[m] -= give; }
                }
                var x = r.X;
                for (int n = 0; n < row.Count; n++)
                {
                    PlaceItem(row[n], new Rectangle(x, y, Math.Max(0, widths[n]), heights[k]), shown, headers);
                    x += widths[n];
                }
                y += heights[k];
            }
            return y - r.Y;
        }
        static int FixedWidth(BaseLayoutItem i)
        {
            if (i.SizeConstraintsType == SizeConstraintsType.Custom && i.MaxSize.Width > 0 && i.MaxSize.Width == i.minSize.Width) return i.MaxSize.Width;
            if (i is LayoutControlItem ci && ci.Control is BaseCheckEdit ce && ce.AutoSizeInLayoutControl) return ce.AutoWidth + i.Padding.Width;
            if (i is LayoutControlItem li && li.Control is SimpleButton b && (b.AutoWidthInLayoutControl || i.SizeConstraintsType == SizeConstraintsType.Custom)) return Math.Max(b.Width, TextRenderer.MeasureText(b.Text, b.Font).Width + b.Padding.Horizontal + 16 + (b.Image?.Width ?? 0)) + 6;
            return 0;
        }
        int MinWidth(BaseLayoutItem i) => i is LayoutControlItem { Control: not null } && CaptionWidth(i) > 0 ? CaptionWidth(i) + 60 + i.Padding.Width : 0;
        static bool IsFlexible(BaseLayoutItem i)
        {
            if (i is LayoutGroup g) return g.Items.Where(Visible).Any(IsFlexible);
            if (i is TabbedGroup t) return t.SelectedTabPage != null && IsFlexible(t.SelectedTabPage);
            if (i is LayoutControlItem li && li.Control != null)
            {
                if (i.SizeConstraintsType == SizeConstraintsType.Custom && i.MaxSize.Height > 0) return false;
                var c = li.Control;
                if (c is TextEdit && c is not MemoEdit) return false;
                if (c is BaseCheckEdit || c is LabelControl || c is SimpleButton || c is ProgressBarBaseControl || c is HyperlinkLabelControl) return false;
                return c is MemoEdit || c is ContainerControl || c is ListBox || c is ListView || c is TreeView || c is PictureEdit || c.GetType().Name.Contains("Grid") || c.GetType().Name.Contains("Tree") || c.Height > 60;
            }
            return false;
        }
        int CaptionWidth(BaseLayoutItem i)
        {
            if (!i.TextVisible || string.IsNullOrEmpty(i.Text) || i.TextLocation == Locations.Top || i.TextLocation == Locations.Bottom) return 0;
            // The stored width is the one shared by the captions aligned at the item's offset; an item alone at its offset (a row's second item) takes its caption's own.
            var alone = i.TextAlignMode != TextAlignModeItem.CustomSize && i.X > 0 && i.Parent != null && !i.Parent.Items.Any(o => o != i && o.X == i.X && o.TextVisible && Visible(o));
            if (!alone && i.TextSize.Width > 0 && (i.TextAlignMode == TextAlignModeItem.CustomSize || i.TextSize.Width < 400)) return i.TextSize.Width + i.TextToControlDistance;
            return TextRenderer.MeasureText(StripHtml(i.Text), i.AppearanceItemCaption.GetFont()).Width + i.TextToControlDistance;
        }
        int CaptionHeight(BaseLayoutItem i) => i.TextVisible && !string.IsNullOrEmpty(i.Text) && (i.TextLocation == Locations.Top || i.TextLocation == Locations.Bottom) ? Font.Height + 4 : 0;
        /// <summary>
        /// Tags are removed from every caption whatever AllowHtmlStringInCaption holds, so tags are
        /// never drawn, either as formatting or as plain text. The library renders them as
        /// formatting only when that property is true, and otherwise shows the caption as written.
        /// </summary>
        static string StripHtml(string s) => System.Text.RegularExpressions.Regex.Replace(s ?? "", "<[^>]+>", "");
        int PreferredHeight(BaseLayoutItem i, int width)
        {
            var pad = i.Padding.Height;
            switch (i)
            {
                case LayoutControlGroup g:
                    var header = g.GroupBordersVisible && g.TextVisible ? Font.Height + 8 : (g.GroupBordersVisible ? 6 : 0);
                    if (!g.Expanded) return header + 4;
                    return header + MeasureGroup(g, width - (g.GroupBordersVisible ? 12 : 0)) + (g.GroupBordersVisible ? 8 : 0);
                case TabbedGroup t:
                    var page = t.SelectedTabPage;
                    return 30 + (page == null ? 0 : MeasureGroup(page, width - 8)) + 6;
                case LayoutControlItem li:
                    var c = li.Control;
                    int ch = c == null ? 0 : (i.SizeConstraintsType == SizeConstraintsType.Custom && i.MaxSize.Height > 0 ? Math.Min(i.MaxSize.Height - pad, Math.Max(c.Height, i.minSize.Height - pad)) : ControlHeight(li));
                    return Math.Max(ch, i.TextVisible && !string.IsNullOrEmpty(i.Text) ? Font.Height + 2 : 0) + CaptionHeight(i) + pad;
                case EmptySpaceItem:
                    return i.SizeConstraintsType == SizeConstraintsType.Custom && i.minSize.Height > 0 ? i.minSize.Height : Math.Min(Math.Max(i.Size.Height, 4), 26);
                case SimpleSeparator or SplitterItem:
                    return 6;
                case SimpleLabelItem:
                    return Font.Height + 4 + pad;
                default:
                    return Math.Max(10, i.Size.Height);
            }
        }
        int ControlHeight(LayoutControlItem li)
        {
            var c = li.Control;
            if (c is LabelControl l && l.WrapsText) return l.Height;
            if (IsFlexible(li)) return Math.Max(60, Math.Min(li.Size.Height > 0 ? li.Size.Height - li.Padding.Height : c.Height, 400));
            if (c is TextEdit || c is BaseCheckEdit) return Math.Max(c.Height, Font.Height + 8);
            // A label that does not wrap gets the height of its text's lines, and at least one line of its font.
            if (c is LabelControl) return Math.Max(c.Height, TextRenderer.MeasureText(string.IsNullOrEmpty(c.Text) ? "X" : c.Text, c.Font).Height);
            return c.Height;
        }
        int MeasureGroup(LayoutGroup g, int width)
        {
            var items = g.Items.Where(Visible).OrderBy(i => i.Location.Y).ThenBy(i => i.Location.X).ThenBy(i => i.order).ToList();
            var total = 0; int? rowY = null; int rowMax = 0, rowCount = 0;
            foreach (var i in items)
            {
                if (rowY == i.Location.Y && i.locationSet) { rowCount++; rowMax = Math.Max(rowMax, PreferredHeight(i, Math.Max(20, width / rowCount))); continue; }
                total += rowMax; rowY = i.Location.Y; rowCount = 1; rowMax = PreferredHeight(i, width);
            }
            return total + rowMax;
        }
        readonly List<(BaseLayoutItem item, Rectangle rect)> itemRects = new();
        // With auto tab order, the controls (and tab headers) take their tab order from the order the layout places them in.
        int tabOrder;
        internal Size MinSizeOf(BaseLayoutItem i)
        {
            var width = itemRects.FirstOrDefault(x => x.item == i).rect.Width;
            return new Size(Math.Max(i.minSize.Width, CaptionWidth(i)), PreferredHeight(i, width > 0 ? width : Math.Max(50, ClientSize.Width - 4)));
        }
        public LayoutHitInfo CalcHitInfo(Point p) => new LayoutHitInfo { HitPoint = p, Item = itemRects.LastOrDefault(x => x.rect.Contains(p)).item };
        void PlaceItem(BaseLayoutItem i, Rectangle r, HashSet<Control> shown, HashSet<TabbedGroup> headers)
        {
            itemRects.Add((i, r));
            var inner = new Rectangle(r.X + i.Padding.Left, r.Y + i.Padding.Top, Math.Max(0, r.Width - i.Padding.Width), Math.Max(0, r.Height - i.Padding.Height));
            switch (i)
            {
                case LayoutControlGroup g:
                    var hh = g.GroupBordersVisible && g.TextVisible ? Font.Height + 8 : (g.GroupBordersVisible ? 6 : 0);
                    if (g.GroupBordersVisible) captions.Add((r, g.TextVisible ? StripHtml(g.Text) : "", true, new Font(Font, FontStyle.Bold)));
                    if (!g.Expanded) return;
                    var gi = g.GroupBordersVisible ? new Rectangle(r.X + 6, r.Y + hh, r.Width - 12, r.Height - hh - 6) : r;
                    LayoutGroupItems(g, gi, shown, headers, true);
                    return;
                case TabbedGroup t:
                    headers.Add(t);
                    var strip = TabHeader(t);
                    strip.Bounds = new Rectangle(r.X, r.Y, r.Width, 28);
                    strip.Visible = true;
                    if (OptionsFocus.EnableAutoTabOrder) strip.TabIndex = tabOrder++;
                    captions.Add((new Rectangle(r.X, r.Y + 28, r.Width, r.Height - 28), "", true, Font));
                    if (t.SelectedTabPage is LayoutGroup page) LayoutGroupItems(page, new Rectangle(r.X + 4, r.Y + 32, r.Width - 8, r.Height - 36), shown, headers, true);
                    return;
                case LayoutControlItem li:
                    var cw = CaptionWidth(i); var chh = CaptionHeight(i);
                    if (i.TextVisible && !string.IsNullOrEmpty(i.Text))
                    {
                        var cap = chh > 0 ? new Rectangle(inner.X, i.TextLocation == Locations.Bottom ? inner.Bottom - chh : inner.Y, inner.Width, chh)
                            : i.TextLocation == Locations.Right ? new Rectangle(inner.Right - cw, inner.Y, cw, Math.Min(inner.Height, Font.Height + 8)) : new Rectangle(inner.X, inner.Y, cw, Math.Min(inner.Height, Font.Height + 8));
                        captions.Add((cap, StripHtml(i.Text), false, i.AppearanceItemCaption.GetFont()));
                    }
                    var c = li.Control;
                    if (c == null) return;
                    if (c.Parent != this) Controls.Add(c);
                    var cr = new Rectangle(inner.X + (i.TextLocation == Locations.Right ? 0 : cw), inner.Y + (i.TextLocation == Locations.Bottom ? 0 : chh), Math.Max(0, inner.Width - cw), Math.Max(0, inner.Height - chh));
                    if (!IsFlexible(li) && !(c is LabelControl { WrapsText: true })) cr.Height = Math.Min(cr.Height, ControlHeight(li));
                    if (c is SimpleButton && li.SizeConstraintsType != SizeConstraintsType.Custom && FixedWidth(li) == 0 && li.ContentHorzAlignment == HorzAlignment.Default) { }
                    else if (li.ContentHorzAlignment == HorzAlignment.Center || li.ContentHorzAlignment == HorzAlignment.Far)
                    {
                        var w = Math.Min(cr.Width, c is SimpleButton { AutoWidthInLayoutControl: true } ? FixedWidth(li) - 6 : c.Width);
                        cr.X += li.ContentHorzAlignment == HorzAlignment.Center ? (cr.Width - w) / 2 : cr.Width - w; cr.Width = w;
                    }
                    c.Bounds = cr;
                    c.Visible = li.ContentVisible;
                    if (OptionsFocus.EnableAutoTabOrder) c.TabIndex = tabOrder++;
                    shown.Add(c);
                    return;
                case SimpleLabelItem:
                    if (!string.IsNullOrEmpty(i.Text)) captions.Add((inner, StripHtml(i.Text), false, i.AppearanceItemCaption.GetFont()));
                    return;
                case SimpleSeparator:
                    captions.Add((new Rectangle(r.X, r.Y + r.Height / 2, r.Width, 1), null, true, Font));
                    return;
            }
        }
        FlowLayoutPanel TabHeader(TabbedGroup t)
        {
            if (!tabHeaders.TryGetValue(t, out var strip))
            {
                strip = new FlowLayoutPanel { WrapContents = false, Margin = System.Windows.Forms.Padding.Empty, Padding = System.Windows.Forms.Padding.Empty };
                tabHeaders[t] = strip;
                Controls.Add(strip);
            }
            var pages = t.TabPages.Where(Visible).ToList();
            var buttons = t.CustomHeaderButtons.Where(b => b.Visible && b.Kind != DevExpress.XtraEditors.Controls.ButtonPredefines.Separator && (!string.IsNullOrEmpty(b.Caption) || b.ImageOptions.HasImage)).ToList();
            var current = strip.Controls.OfType<RadioButton>().Select(b => (b.Tag, b.Text)).ToList();
            if (current.Count != pages.Count || current.Zip(pages, (a, p) => a.Tag != p || a.Text != p.Text).Any(x => x) || strip.Controls.OfType<Button>().Count() != buttons.Count)
            {
                strip.Controls.Clear();
                foreach (var hb in buttons)
                {
                    var headerButton = hb;
                    var b = new Button { Text = hb.Caption ?? "", Image = hb.ImageOptions.GetImage(), TextImageRelation = TextImageRelation.ImageBeforeText, AutoSize = true, Enabled = hb.Enabled, Margin = new System.Windows.Forms.Padding(0, 0, 2, 0) };
                    b.Click += (s, e) => headerButton.RaiseClick();
                    strip.Controls.Add(b);
                }
                foreach (var p in pages)
                {
                    var page = p;
                    var b = new RadioButton { Appearance = System.Windows.Forms.Appearance.Button, Text = StripHtml(p.Text), AutoSize = true, Tag = p, Margin = new System.Windows.Forms.Padding(0, 0, 2, 0) };
                    b.Click += (s, e) => t.SelectedTabPage = page;
                    strip.Controls.Add(b);
                }
            }
            foreach (var b in strip.Controls.OfType<RadioButton>()) b.Checked = b.Tag == t.SelectedTabPage;
            return strip;
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            foreach (var c in captions)
            {
                if (c.frame)
                {
                    using var pen = new Pen(SystemColors.ControlDark);
                    if (c.text == null) { e.Graphics.DrawLine(pen, c.rect.Left, c.rect.Top, c.rect.Right, c.rect.Top); continue; }
                    var r = c.rect; r.Width -= 1; r.Height -= 1;
                    if (!string.IsNullOrEmpty(c.text))
                    {
                        var th = c.font.Height + 6;
                        using var b = new SolidBrush(SystemColors.ControlLight);
                        e.Graphics.FillRectangle(b, r.X, r.Y, r.Width, th);
                        TextRenderer.DrawText(e.Graphics, c.text, c.font, new Rectangle(r.X + 6, r.Y, r.Width - 12, th), ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                    }
                    e.Graphics.DrawRectangle(pen, r);
                }
                else TextRenderer.DrawText(e.Graphics, c.text, c.font, c.rect, ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.WordBreak);
            }
        }
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button != MouseButtons.Right) return;
            var menu = new DevExpress.Utils.Menu.DXPopupMenu();
            var hit = CalcHitInfo(e.Location);
            if (AllowCustomization && AllowCustomizationMenu)
            {
                if (IsCustomizationMode && hit.Item != null && hit.Item != root)
                {
                    var hide = new DevExpress.Utils.Menu.DXMenuItem("Απόκρυψη στοιχείου");
                    hide.Click += (s, a) => hit.Item.HideToCustomization();
                    menu.Items.Add(hide);
                }
                var customize = new DevExpress.Utils.Menu.DXMenuItem(IsCustomizationMode ? "Τέλος προσαρμογής" : "Προσαρμογή διάταξης");
                customize.Click += (s, a) => { if (IsCustomizationMode) HideCustomizationForm(); else ShowCustomizationForm(); };
                menu.Items.Add(customize);
            }
            var args = new PopupMenuShowingEventArgs(menu, hit, e.Location);
            PopupMenuShowing?.Invoke(this, args);
            if (!args.Cancel && menu.Items.Count > 0) menu.ShowPopup(this, e.Location);
        }
        public override void Refresh() { RequestLayout(); base.Refresh(); }
    }

    static class LayoutItemExtensions
    {
        internal static TabbedGroup ParentTabbedGroupOf(this BaseLayoutItem item) => (item as LayoutGroup)?.ParentTabbedGroup;
    }
}

namespace DevExpress.XtraLayout.Customization
{
    public class HiddenItemsList : ListBox, ISupportInitialize { public void BeginInit() { } public void EndInit() { } }
    public class TemplateList : ListBox, ISupportInitialize { public void BeginInit() { } public void EndInit() { } }
    public class LayoutTreeView : TreeView { }
    public class CustomizationPropertyGrid : PropertyGrid { }

    // The layout customization window: hidden items (double-click puts one back into the layout), the layout's items as a tree
    // (Delete hides the selected one) with their properties, and a toolbox of new items (double-click adds one).
    public class CustomizationForm : XtraForm
    {
        protected LayoutControl layoutControl1;
        protected LayoutControlGroup layoutControlGroup1, hiddenItemsGroup, layoutTreeViewGroup, templateListGroup, toolboxListGroup;
        protected TabbedControlGroup tabbedControlGroup1;
        protected HiddenItemsList hiddenItemsList1;
        protected TemplateList templateList;
        protected LayoutTreeView toolboxTreeView;
        protected LayoutTreeView layoutTreeView;
        protected CustomizationPropertyGrid customizationPropertyGrid1;
        protected PanelControl panelTemplate;
        protected SearchControl searchControlForHiddenItems, searchControlForLayoutTreeView, searchControlForTemplateList, searchControlForToolbox;
        protected LayoutControlItem hiddenItemsListItem, searchControlForHiddenItemsItem, layoutTreeViewItem, searchControlForLayoutTreeViewItem, propertyGridItem,
            templatesListLCI, searchControlForTemplateListItem, panelTemplateItem, toolboxTreeViewItem, searchControlForToolboxItem;
        protected SplitterItem splitterItem1, panelTemplateItemSplitterItem;
        public CustomizationForm()
        {
            Text = "Προσαρμογή";
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            layoutControl1 = new LayoutControl { Dock = DockStyle.Fill, AllowCustomization = false, Name = "layoutControl1" };
            layoutControlGroup1 = layoutControl1.Root;
            hiddenItemsList1 = new HiddenItemsList { Height = 300, IntegralHeight = false };
            templateList = new TemplateList { Height = 300, IntegralHeight = false };
            toolboxTreeView = new LayoutTreeView { Height = 300 };
            layoutTreeView = new LayoutTreeView { Height = 300, HideSelection = false };
            customizationPropertyGrid1 = new CustomizationPropertyGrid { Height = 300, ToolbarVisible = false };
            panelTemplate = new PanelControl { Height = 300 };
            searchControlForHiddenItems = new SearchControl(); searchControlForLayoutTreeView = new SearchControl(); searchControlForTemplateList = new SearchControl(); searchControlForToolbox = new SearchControl();
            layoutControl1.Controls.AddRange(new Control[] { hiddenItemsList1, templateList, toolboxTreeView, layoutTreeView, customizationPropertyGrid1, panelTemplate,
                searchControlForHiddenItems, searchControlForLayoutTreeView, searchControlForTemplateList, searchControlForToolbox });
            tabbedControlGroup1 = new TabbedControlGroup();
            layoutControl1.AddItem(tabbedControlGroup1);
            hiddenItemsGroup = tabbedControlGroup1.AddTabPage("Κρυφά στοιχεία");
            searchControlForHiddenItemsItem = hiddenItemsGroup.AddItem("", searchControlForHiddenItems);
            hiddenItemsListItem = hiddenItemsGroup.AddItem("", hiddenItemsList1);
            layoutTreeViewGroup = tabbedControlGroup1.AddTabPage("Διάταξη");
            searchControlForLayoutTreeViewItem = layoutTreeViewGroup.AddItem("", searchControlForLayoutTreeView);
            layoutTreeViewItem = layoutTreeViewGroup.AddItem("", layoutTreeView);
            splitterItem1 = new SplitterItem(); layoutTreeViewGroup.AddItem(splitterItem1);
            propertyGridItem = layoutTreeViewGroup.AddItem("", customizationPropertyGrid1);
            toolboxListGroup = tabbedControlGroup1.AddTabPage("Εργαλειοθήκη");
            searchControlForToolboxItem = toolboxListGroup.AddItem("", searchControlForToolbox);
            toolboxTreeViewItem = toolboxListGroup.AddItem("", toolboxTreeView);
            templateListGroup = tabbedControlGroup1.AddTabPage("Πρότυπα");
            templateListGroup.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            searchControlForTemplateListItem = templateListGroup.AddItem("", searchControlForTemplateList);
            templatesListLCI = templateListGroup.AddItem("", templateList);
            panelTemplateItemSplitterItem = new SplitterItem(); templateListGroup.AddItem(panelTemplateItemSplitterItem);
            panelTemplateItem = templateListGroup.AddItem("", panelTemplate);
            foreach (var n in new[] { "Κενός χώρος", "Ετικέτα", "Διαχωριστικό", "Ομάδα", "Ομάδα καρτελών" }) toolboxTreeView.Nodes.Add(n);
            Controls.Add(layoutControl1);
            ClientSize = new Size(420, 480);
            hiddenItemsList1.DoubleClick += (s, e) => RestoreHiddenItem(hiddenItemsList1.SelectedItem as BaseLayoutItem);
            toolboxTreeView.NodeMouseDoubleClick += (s, e) => AddNewItem(e.Node.Index);
            layoutTreeView.AfterSelect += (s, e) => customizationPropertyGrid1.SelectedObject = e.Node?.Tag;
            layoutTreeView.KeyDown += (s, e) => { if (e.KeyCode == Keys.Delete && layoutTreeView.SelectedNode?.Tag is BaseLayoutItem i && i != OwnerControl?.Root) { i.HideToCustomization(); FillLists(); } };
            searchControlForHiddenItems.EditValueChanged += (s, e) => FillLists();
            searchControlForLayoutTreeView.EditValueChanged += (s, e) => FillLists();
        }
        public LayoutControl OwnerControl { get; set; }
        protected virtual DevExpress.XtraTab.Buttons.CustomHeaderButton CreateSaveButton()
        {
            var b = new DevExpress.XtraTab.Buttons.CustomHeaderButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph) { Caption = "Αποθήκευση" };
            b.Click += (s, e) => { using var d = new SaveFileDialog { Filter = "XML|*.xml" }; if (d.ShowDialog(this) == DialogResult.OK) OwnerControl?.SaveLayoutToXml(d.FileName); };
            return b;
        }
        protected virtual DevExpress.XtraTab.Buttons.CustomHeaderButton CreateLoadButton()
        {
            var b = new DevExpress.XtraTab.Buttons.CustomHeaderButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph) { Caption = "Φόρτωση" };
            b.Click += (s, e) => { using var d = new OpenFileDialog { Filter = "XML|*.xml" }; if (d.ShowDialog(this) == DialogResult.OK) { OwnerControl?.RestoreLayoutFromXml(d.FileName); FillLists(); } };
            return b;
        }
        protected virtual void RegisterCore()
        {
            // The Save and Load header buttons are always added, because ShowSaveButton and
            // ShowLoadButton are never read, and no undo, redo or property-grid switch follows the
            // other options. In the library these options show or hide the matching buttons of the
            // customization form.
            tabbedControlGroup1.CustomHeaderButtons.Add(CreateSaveButton());
            tabbedControlGroup1.CustomHeaderButtons.Add(CreateLoadButton());
            if (OwnerControl == null) return;
            OwnerControl.ItemAdded += (s, e) => { if (!IsDisposed) FillLists(); };
            OwnerControl.ItemRemoved += (s, e) => { if (!IsDisposed) FillLists(); };
        }
        public void Register() { RegisterCore(); FillLists(); }
        protected override void OnShown(EventArgs e) { base.OnShown(e); FillLists(); }
        void RestoreHiddenItem(BaseLayoutItem item)
        {
            var owner = OwnerControl;
            if (item == null || owner == null) return;
            owner.HiddenItems.Remove(item);
            if (item.Parent == null && item != owner.Root) owner.Root.AddItem(item);
            else item.RestoreFromCustomization();
            FillLists();
        }
        void AddNewItem(int kind)
        {
            var owner = OwnerControl;
            if (owner == null) return;
            BaseLayoutItem item = kind switch
            {
                0 => new EmptySpaceItem(),
                1 => new SimpleLabelItem { Text = "Ετικέτα" },
                2 => new SimpleSeparator(),
                3 => new LayoutControlGroup { Text = "Ομάδα" },
                _ => new TabbedControlGroup(),
            };
            if (item is TabbedControlGroup t) t.AddTabPage("Καρτέλα");
            item.Name = item.GetType().Name + Guid.NewGuid().ToString("N").Substring(0, 6);
            owner.Root.AddItem(item);
            FillLists();
        }
        // Shows the owner's hidden items and its layout tree, filtered by the search texts.
        protected void FillLists()
        {
            var owner = OwnerControl;
            if (owner == null) return;
            var find = searchControlForHiddenItems.Text ?? "";
            hiddenItemsList1.BeginUpdate();
            hiddenItemsList1.Items.Clear();
            foreach (var h in owner.HiddenItems.Where(h => h.ShowInCustomizationForm && h.ToString().IndexOf(find, StringComparison.CurrentCultureIgnoreCase) >= 0)) hiddenItemsList1.Items.Add(h);
            hiddenItemsList1.EndUpdate();
            var findTree = searchControlForLayoutTreeView.Text ?? "";
            layoutTreeView.BeginUpdate();
            layoutTreeView.Nodes.Clear();
            if (owner.Root != null) layoutTreeView.Nodes.Add(TreeNodeOf(owner.Root, findTree));
            layoutTreeView.ExpandAll();
            layoutTreeView.EndUpdate();
        }
        static TreeNode TreeNodeOf(BaseLayoutItem item, string find)
        {
            var node = new TreeNode(string.IsNullOrEmpty(item.Text) ? item.Name ?? item.TypeName : item.Text) { Tag = item };
            IEnumerable<BaseLayoutItem> children = item is LayoutGroup g ? g.Items : item is TabbedGroup t ? t.TabPages : Enumerable.Empty<BaseLayoutItem>();
            foreach (var c in children.Where(c => !c.IsHidden))
            {
                var n = TreeNodeOf(c, find);
                if (find.Length == 0 || n.Nodes.Count > 0 || n.Text.IndexOf(find, StringComparison.CurrentCultureIgnoreCase) >= 0) node.Nodes.Add(n);
            }
            return node;
        }
    }
}

namespace DevExpress.XtraLayout.Helpers { internal static class Placeholder { } }
namespace DevExpress.XtraDataLayout { public class DataLayoutControl : DevExpress.XtraLayout.LayoutControl { public object DataSource { get; set; } public void RetrieveFields() { } } }
