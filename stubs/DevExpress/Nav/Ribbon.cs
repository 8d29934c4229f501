// Stand-in for DevExpress XtraBars.Ribbon: ribbon (page tabs over a toolbar of the selected page's groups), status bar and ribbon form.
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars.Ribbon
{
    [Flags] public enum RibbonItemStyles { Default = 0, Large = 1, SmallWithText = 2, SmallWithoutText = 4, All = 7 }
    public enum RibbonQuickAccessToolbarLocation { Default, Above, Below, Hidden }
    public enum RibbonControlStyle { Default, Office2007, Office2010, Office2013, Office2019, Office365, TabletOffice, OfficeUniversal, MacOffice }
    public enum ShowPageHeadersMode { Default, Show, Hide, ShowOnMultiplePages }
    public enum CommandLayout { Default, Classic, Simplified }
    public enum SearchItemPosition { Default, None, PageHeader, Caption }
    public enum RibbonControlColorScheme { Default, Yellow, Blue, Green, Orange, DarkBlue, Teal, Purple }
    public enum RibbonMdiMergeStyle { Default, Always, OnlyWhenMaximized, Never }

    public class RibbonCustomizationMenuEventArgs : EventArgs
    {
        public bool ShowCustomizationMenu { get; set; } = true;
        public BarItemLink Link { get; set; }
    }
    public delegate void RibbonCustomizationMenuEventHandler(object sender, RibbonCustomizationMenuEventArgs e);

    public class RibbonBarManager : BarManager
    {
        public RibbonBarManager(RibbonControl ribbon) { Ribbon = ribbon; }
        public RibbonControl Ribbon { get; }
    }

    public class RibbonExpandCollapseItem : BarButtonItem { }

    public class RibbonBarItems : BarItems
    {
        readonly RibbonControl ribbon;
        internal RibbonBarItems(RibbonControl ribbon) { this.ribbon = ribbon; }
        public BarButtonItem CreateButton(string caption) => Adopt(new BarButtonItem { Caption = caption });
        public BarSubItem CreateMenu(string caption) => Adopt(new BarSubItem { Caption = caption });
        public BarCheckItem CreateCheckItem(string caption, bool check) => Adopt(new BarCheckItem { Caption = caption, Checked = check });
        public BarStaticItem CreateStaticItem(string caption) => Adopt(new BarStaticItem { Caption = caption });
        T Adopt<T>(T item) where T : BarItem { Add(item); return item; }
        protected override void InsertItem(int index, BarItem item) { base.InsertItem(index, item); item.Manager ??= ribbon.Manager; }
    }

    public class RibbonPageGroup : Component
    {
        RibbonPage page;
        public RibbonPageGroup() { ItemLinks = new BarItemLinkCollection(() => page?.Ribbon?.RefreshView()); }
        public RibbonPageGroup(string text) : this() { Text = text; }
        public string Text { get; set; }
        public string Name { get; set; }
        public object Tag { get; set; }
        /// <summary>
        /// Visible is read only when the ribbon refreshes, so changing it alone leaves the toolbar
        /// as it was until the next page or link change. DevExpress shows or hides the group at
        /// once.
        /// </summary>
        public bool Visible { get; set; } = true;
        public bool ShowCaptionButton { get; set; } = true;
        public bool AllowTextClipping { get; set; }
        public ImageOptions ImageOptions { get; } = new ImageOptions();
        public BarItemLinkCollection ItemLinks { get; }
        public RibbonPage Page { get => page; internal set => page = value; }
        public RibbonControl Ribbon => page?.Ribbon;
    }

    public class RibbonPageGroupCollection : Collection<RibbonPageGroup>
    {
        readonly RibbonPage page;
        internal RibbonPageGroupCollection(RibbonPage page) { this.page = page; }
        public RibbonPageGroup this[string text] => this.FirstOrDefault(g => g.Text == text || g.Name == text);
        public void AddRange(RibbonPageGroup[] groups) { foreach (var g in groups) Add(g); }
        public RibbonPageGroup GetGroupByName(string name) => this.FirstOrDefault(g => g.Name == name);
        protected override void InsertItem(int index, RibbonPageGroup item) { base.InsertItem(index, item); item.Page = page; page.Ribbon?.RefreshView(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); page.Ribbon?.RefreshView(); }
        protected override void ClearItems() { base.ClearItems(); page.Ribbon?.RefreshView(); }
    }

    public class RibbonPage : Component
    {
        string text;
        public RibbonPage() { Groups = new RibbonPageGroupCollection(this); }
        public RibbonPage(string text) : this() { this.text = text; }
        public string Text { get => text; set { text = value; Ribbon?.RefreshView(); } }
        public string Name { get; set; }
        public object Tag { get; set; }
        /// <summary>
        /// As with a group, a page's Visible takes effect only at the next refresh.
        /// </summary>
        public bool Visible { get; set; } = true;
        public ImageOptions ImageOptions { get; } = new ImageOptions();
        public RibbonPageGroupCollection Groups { get; }
        public RibbonControl Ribbon { get; internal set; }
    }

    public class RibbonPageCollection : Collection<RibbonPage>
    {
        readonly RibbonControl ribbon;
        internal RibbonPageCollection(RibbonControl ribbon) { this.ribbon = ribbon; }
        public RibbonPage this[string text] => this.FirstOrDefault(p => p.Text == text || p.Name == text);
        public void AddRange(RibbonPage[] pages) { foreach (var p in pages) Add(p); }
        protected override void InsertItem(int index, RibbonPage item) { base.InsertItem(index, item); item.Ribbon = ribbon; ribbon.RefreshView(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); ribbon.RefreshView(); }
        protected override void ClearItems() { base.ClearItems(); ribbon.RefreshView(); }
    }

    public class RibbonQuickAccessToolbar
    {
        internal RibbonQuickAccessToolbar(Action changed) { ItemLinks = new BarItemLinkCollection(changed); }
        public bool ShowCustomizeItem { get; set; }
        public BarItemLinkCollection ItemLinks { get; }
    }
    public class RibbonEmptyAreaImageOptions : ImageOptions { }
    public class RibbonOptionsExpandCollapseMenu
    {
        public DefaultBoolean EnableExpandCollapseMenu { get; set; }
        public DefaultBoolean ShowQuickAccessToolbarItem { get; set; }
    }
    public class RibbonOptionsSearchMenu { public SearchItemPosition SearchItemPosition { get; set; } }

    public class RibbonMessage
    {
        public string Text { get; set; }
        public string Caption { get; set; }
        public MessageBoxIcon Icon { get; set; }
    }
    public class RibbonMessageArgs
    {
        public string Text { get; set; }
        public string Caption { get; set; }
        public MessageBoxIcon Icon { get; set; }
    }
    public class RibbonMessageCollection : Collection<RibbonMessage>
    {
        readonly RibbonControl ribbon;
        internal RibbonMessageCollection(RibbonControl ribbon) { this.ribbon = ribbon; }
        protected override void InsertItem(int index, RibbonMessage item) { base.InsertItem(index, item); ribbon.RefreshView(); }
        protected override void ClearItems() { base.ClearItems(); ribbon.RefreshView(); }
    }

    // Page headers (when several pages are shown) over a toolbar with the selected page's groups.
    public class RibbonControl : Control, ISupportInitialize, DevExpress.Utils.Menu.IDXMenuManager
    {
        readonly ToolStrip headers = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden, Dock = DockStyle.Top };
        // The commands go on over more rows where the ribbon is too narrow for them, as the real ribbon shows every group.
        readonly ToolStrip commands = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden, Dock = DockStyle.Top, ImageScalingSize = new Size(16, 16), LayoutStyle = ToolStripLayoutStyle.Flow, AutoSize = true };
        readonly Label message = new Label { Dock = DockStyle.Top, AutoSize = false, Visible = false, BackColor = SystemColors.Info, ForeColor = SystemColors.InfoText, Padding = new Padding(4, 2, 4, 2) };
        int initializing;
        RibbonPage selectedPage;

        public RibbonControl()
        {
            Manager = new RibbonBarManager(this);
            Items = new RibbonBarItems(this);
            Pages = new RibbonPageCollection(this);
            Messages = new RibbonMessageCollection(this);
            Toolbar = new RibbonQuickAccessToolbar(RefreshView);
            // These links only trigger a refresh, and RefreshView never shows them, unlike
            // DevExpress, which puts them in the form caption.
            CaptionBarItemLinks = new BarItemLinkCollection(RefreshView);
            Items.Add(ExpandCollapseItem);
            Dock = DockStyle.Top;
            TabStop = false;
            Controls.Add(message);
            message.Click += (s, e) => Messages.Clear();
            Controls.Add(commands);
            Controls.Add(headers);
            Height = commands.PreferredSize.Height;
        }
        public RibbonBarManager Manager { get; }
        public RibbonBarItems Items { get; }
        public RibbonPageCollection Pages { get; }
        public RibbonMessageCollection Messages { get; }
        public RibbonExpandCollapseItem ExpandCollapseItem { get; } = new RibbonExpandCollapseItem { Visibility = BarItemVisibility.Never };
        public RibbonQuickAccessToolbar Toolbar { get; }
        public BarItemLinkCollection CaptionBarItemLinks { get; }
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
        public int MaxItemId { get => Manager.MaxItemId; set => Manager.MaxItemId = value; }
        public DefaultBoolean ShowApplicationButton { get; set; }
        public RibbonQuickAccessToolbarLocation ToolbarLocation { get; set; }
        public RibbonControlStyle RibbonStyle { get; set; }
        ShowPageHeadersMode showPageHeadersMode;
        public ShowPageHeadersMode ShowPageHeadersMode { get => showPageHeadersMode; set { showPageHeadersMode = value; RefreshView(); } }
        public RibbonStatusBar StatusBar { get; set; }
        public bool ShowToolbarCustomizeItem { get; set; }
        public CommandLayout CommandLayout { get; set; }
        public RibbonEmptyAreaImageOptions EmptyAreaImageOptions { get; } = new RibbonEmptyAreaImageOptions();
        public int OptionsMenuMinWidth { get; set; }
        public DefaultBoolean ShowMoreCommandsButton { get; set; }
        public RibbonOptionsExpandCollapseMenu OptionsExpandCollapseMenu { get; } = new RibbonOptionsExpandCollapseMenu();
        public RibbonOptionsSearchMenu OptionsSearchMenu { get; } = new RibbonOptionsSearchMenu();
        public DefaultBoolean ShowDisplayOptionsMenuButton { get; set; }
        public DefaultBoolean ShowExpandCollapseButton { get; set; }
        public bool ShowItemCaptionsInPageHeader { get; set; }
        public DefaultBoolean ShowPageHeadersInFormCaption { get; set; }
        public bool ShowQatLocationSelector { get; set; }
        public bool ShowSearchItem { get; set; }
        public RibbonControlColorScheme ColorScheme { get; set; }
        public RibbonMdiMergeStyle MdiMergeStyle { get; set; }
        /// <summary>
        /// Minimized is only stored, and the ribbon always shows its commands, unlike DevExpress,
        /// where minimizing leaves only the page headers.
        /// </summary>
        public bool Minimized { get; set; }
        public event RibbonCustomizationMenuEventHandler ShowCustomizationMenu;
        public event EventHandler SelectedPageChanged;

        public RibbonPage SelectedPage
        {
            get => selectedPage != null && Pages.Contains(selectedPage) ? selectedPage : Pages.FirstOrDefault(p => p.Visible);
            set { selectedPage = value; RefreshView(); SelectedPageChanged?.Invoke(this, EventArgs.Empty); }
        }

        public void ShowMessage(string caption, string text, object icon)
        {
            Messages.Clear();
            Messages.Add(new RibbonMessage { Caption = caption, Text = text, Icon = icon is MessageBoxIcon i ? i : MessageBoxIcon.None });
        }
        public void ShowMessage(RibbonMessageArgs args)
        {
            Messages.Clear();
            Messages.Add(new RibbonMessage { Text = args.Text, Caption = args.Caption, Icon = args.Icon });
        }

        public void BeginInit() => initializing++;
        public void EndInit() { if (--initializing <= 0) { initializing = 0; RefreshView(); } }
        public void ForceInitialize() => RefreshView();

        internal void RefreshView()
        {
            if (initializing > 0 || IsDisposed) return;
            SuspendLayout();
            foreach (ToolStripItem i in headers.Items.Cast<ToolStripItem>().ToList()) i.Dispose();
            foreach (ToolStripItem i in commands.Items.Cast<ToolStripItem>().ToList()) i.Dispose();
            headers.Items.Clear(); commands.Items.Clear();
            var pages = Pages.Where(p => p.Visible).ToList();
            var current = SelectedPage;
            var showHeaders = ShowPageHeadersMode == ShowPageHeadersMode.Show || (ShowPageHeadersMode != ShowPageHeadersMode.Hide && pages.Count > 1);
            if (showHeaders)
                foreach (var page in pages)
                {
                    var p = page;
                    var b = new ToolStripButton(p.Text) { Checked = p == current, DisplayStyle = ToolStripItemDisplayStyle.Text, AutoToolTip = false };
                    b.Click += (s, e) => SelectedPage = p;
                    headers.Items.Add(b);
                }
            headers.Visible = showHeaders && headers.Items.Count > 0;
            // Quick access links always go first on the command row whatever ToolbarLocation says.
            // DevExpress places that toolbar above or below the ribbon, or hides it.
            foreach (var link in Toolbar.ItemLinks) commands.Items.Add(link.Item.CreateView(link, false, Manager));
            if (current != null)
                foreach (var group in current.Groups.Where(g => g.Visible))
                {
                    if (commands.Items.Count > 0 && group.ItemLinks.Count > 0) commands.Items.Add(new ToolStripSeparator());
                    // Groups run together on one toolbar split by separators, and group captions
                    // are not shown, unlike DevExpress, which draws each group with its caption.
                    group.ItemLinks.Fill(commands.Items, false, Manager);
                }
            var msg = Messages.LastOrDefault();
            message.Text = msg == null ? "" : string.IsNullOrEmpty(msg.Caption) ? msg.Text : msg.Caption + ": " + msg.Text;
            message.BackColor = msg?.Icon is MessageBoxIcon.Error ? Color.MistyRose : msg?.Icon is MessageBoxIcon.Warning ? Color.LemonChiffon : SystemColors.Info;
            message.Visible = msg != null;
            if (msg != null) message.Height = message.PreferredHeight + 4;
            ResumeLayout(true);
            FitHeight();
        }
        void FitHeight()
        {
            var rows = commands.GetPreferredSize(new Size(Math.Max(Width, 1), 0)).Height;
            Height = (headers.Visible ? headers.PreferredSize.Height : 0) + rows + (message.Visible ? message.Height : 0);
        }
        protected override void OnSizeChanged(EventArgs e) { base.OnSizeChanged(e); if (initializing == 0 && !IsDisposed) FitHeight(); }

        protected override void OnHandleCreated(EventArgs e) { base.OnHandleCreated(e); RefreshView(); }
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // No menu follows the event, whatever the handler sets, unlike DevExpress, which then
            // shows its customization menu. A right click over the child toolstrips goes to them,
            // so this fires only where no child covers the ribbon.
            if (e.Button == MouseButtons.Right) ShowCustomizationMenu?.Invoke(this, new RibbonCustomizationMenuEventArgs());
        }
    }

    // The status bar under a ribbon.
    public class RibbonStatusBar : Control
    {
        readonly StatusStrip strip = new StatusStrip { SizingGrip = false, Dock = DockStyle.Fill };
        public RibbonStatusBar()
        {
            ItemLinks = new BarItemLinkCollection(RefreshView);
            Dock = DockStyle.Bottom;
            TabStop = false;
            Controls.Add(strip);
            Height = strip.PreferredSize.Height;
        }
        public BarItemLinkCollection ItemLinks { get; }
        public RibbonControl Ribbon { get; set; }
        void RefreshView()
        {
            foreach (ToolStripItem i in strip.Items.Cast<ToolStripItem>().ToList()) i.Dispose();
            strip.Items.Clear();
            foreach (var link in ItemLinks)
            {
                var view = link.Item.CreateView(link, false, Ribbon?.Manager);
                if (link.Width > 0) { view.AutoSize = false; view.Width = link.Width; }
                strip.Items.Add(view);
            }
        }
    }

    public class RibbonForm : XtraForm
    {
        public RibbonControl Ribbon { get; set; }
        public RibbonStatusBar StatusBar { get; set; }
        /// <summary>
        /// AllowFormGlass, Ribbon and StatusBar are only stored. This form does not take the ribbon
        /// into its caption as the DevExpress ribbon form does.
        /// </summary>
        public bool AllowFormGlass { get; set; }
    }

    public class RibbonGalleryBarItem : BarItem { }
}

namespace DevExpress.XtraBars.Ribbon.ViewInfo { internal static class Placeholder { } }
