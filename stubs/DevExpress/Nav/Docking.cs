// Stand-in for DevExpress XtraBars.Docking and Docking2010: dock panels as docked WinForms panels, documents as tabs.
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.Utils;

namespace DevExpress.XtraBars.Docking
{
    /// <summary>
    /// AutoHide keeps the panel shown and docked in this stub, because only Hidden clears Visible;
    /// in DevExpress an auto-hidden panel collapses to a tab on the form's edge.
    /// </summary>
    public enum DockVisibility { Visible, Hidden, AutoHide }
    public enum DockingStyle { Float, Top, Bottom, Left, Right, Fill }

    public class ControlContainer : Panel { public ControlContainer() { Dock = System.Windows.Forms.DockStyle.Fill; } }

    public class DockingOptions
    {
        public bool ShowCloseButton { get; set; } = true;
        public bool ShowAutoHideButton { get; set; } = true;
        public bool ShowMaximizeButton { get; set; } = true;
        public bool FloatOnDblClick { get; set; } = true;
    }

    // A panel docked on one side of the manager's form.
    public class DockPanel : Panel
    {
        DockingStyle dock = DockingStyle.Left;
        DockVisibility visibility = DockVisibility.Visible;
        public DockPanel() { Width = 200; Height = 200; }
        public Guid ID { get; set; } = Guid.NewGuid();
        public new DockingStyle Dock { get => dock; set { dock = value; ApplyDock(); } }
        public DockVisibility Visibility { get => visibility; set { visibility = value; base.Visible = value != DockVisibility.Hidden; } }
        public Size OriginalSize { get; set; }
        public DockingStyle SavedDock { get; set; }
        public int SavedIndex { get; set; }
        public DockManager DockManager { get; internal set; }
        public ImageOptions ImageOptions { get; } = new ImageOptions();
        public Options Options { get; } = new Options();
        public ControlContainer ControlContainer => Controls.OfType<ControlContainer>().FirstOrDefault();
        public new void Hide() => Visibility = DockVisibility.Hidden;
        public new void Show() => Visibility = DockVisibility.Visible;
        public void Close() => Visibility = DockVisibility.Hidden;
        /// <summary>
        /// Does nothing and ignores the panel passed in, whereas DevExpress joins the two panels
        /// into one tabbed container.
        /// </summary>
        public void DockAsTab(DockPanel panel) { }
        public void DockTo(DockingStyle style) => Dock = style;
        internal void ApplyDock()
        {
            // Float maps to DockStyle.None, so the panel stays inside the form at its own location
            // instead of moving to a floating window as it does in DevExpress.
            base.Dock = dock switch
            {
                DockingStyle.Top => System.Windows.Forms.DockStyle.Top,
                DockingStyle.Bottom => System.Windows.Forms.DockStyle.Bottom,
                DockingStyle.Left => System.Windows.Forms.DockStyle.Left,
                DockingStyle.Right => System.Windows.Forms.DockStyle.Right,
                DockingStyle.Fill => System.Windows.Forms.DockStyle.Fill,
                _ => System.Windows.Forms.DockStyle.None,
            };
            if (!OriginalSize.IsEmpty)
            {
                if (dock == DockingStyle.Left || dock == DockingStyle.Right) Width = OriginalSize.Width;
                else if (dock == DockingStyle.Top || dock == DockingStyle.Bottom) Height = OriginalSize.Height;
            }
        }
    }

    public class Options
    {
        public bool ShowCloseButton { get; set; } = true;
        public bool AllowFloating { get; set; } = true;
    }

    public class DockPanelCollection : IEnumerable<DockPanel>
    {
        internal readonly List<DockPanel> items = new List<DockPanel>();
        readonly DockManager manager;
        internal DockPanelCollection(DockManager manager) { this.manager = manager; }
        public int Count => items.Count;
        public DockPanel this[int index] => items[index];
        public DockPanel this[string name] => items.FirstOrDefault(p => p.Name == name);
        public void AddRange(DockPanel[] panels) { foreach (var p in panels) manager.Adopt(p); }
        public IEnumerator<DockPanel> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
    }

    public class DockManager : Component, ISupportInitialize
    {
        ContainerControl form;
        public DockManager() { Panels = new DockPanelCollection(this); HiddenPanels = new DockPanelCollection(this); RootPanels = Panels; }
        public DockManager(IContainer container) : this() { container?.Add(this); }
        public DockManager(ContainerControl form) : this() { Form = form; }
        public ContainerControl Form
        {
            get => form;
            set { form = value; foreach (var p in Panels) Place(p); }
        }
        public DockPanelCollection Panels { get; }
        /// <summary>
        /// Never filled in this stub: a hidden or closed panel stays in Panels, whereas DevExpress
        /// lists closed panels here.
        /// </summary>
        public DockPanelCollection HiddenPanels { get; }
        /// <summary>
        /// The same collection as Panels in this stub; in DevExpress it holds only top-level
        /// panels, not panels nested inside others.
        /// </summary>
        public DockPanelCollection RootPanels { get; }
        public StringCollection TopZIndexControls { get; } = new StringCollection();
        public DockingOptions DockingOptions { get; } = new DockingOptions();
        public object MenuManager { get; set; }
        public void BeginInit() { }
        public void EndInit() { foreach (var p in Panels) Place(p); }

        internal void Adopt(DockPanel panel)
        {
            if (!Panels.items.Contains(panel)) Panels.items.Add(panel);
            panel.DockManager = this;
            Place(panel);
        }
        void Place(DockPanel panel)
        {
            if (form == null || panel.IsDisposed) return;
            if (panel.Parent != form) form.Controls.Add(panel);
            panel.ApplyDock();
            // The controls named to stay on top (bars, ribbons, status bars) dock before the panels.
            foreach (Control c in form.Controls.Cast<Control>().ToList())
                if (TopZIndexControls.Contains(c.GetType().FullName) || c is BarDockControl || c is Ribbon.RibbonControl || c is Ribbon.RibbonStatusBar)
                    c.SendToBack();
        }

        public DockPanel AddPanel(DockingStyle dock)
        {
            var panel = new DockPanel { Name = "dockPanel" + (Panels.Count + 1) };
            panel.Controls.Add(new ControlContainer { Dock = System.Windows.Forms.DockStyle.Fill, Name = panel.Name + "_Container" });
            panel.Dock = dock;
            Adopt(panel);
            return panel;
        }
        public void RemovePanel(DockPanel panel) { Panels.items.Remove(panel); panel.Parent?.Controls.Remove(panel); }

        // The layout: each panel's id, dock side, visibility and size.
        public void SaveLayoutToStream(Stream stream)
        {
            // Writes this stub's own small XML format instead of DevExpress's layout format, so
            // layouts from one cannot be loaded by the other.
            var xml = new XElement("DockLayout", Panels.Select(p => new XElement("Panel",
                new XAttribute("ID", p.ID), new XAttribute("Dock", p.Dock), new XAttribute("Visibility", p.Visibility),
                new XAttribute("Width", p.Width), new XAttribute("Height", p.Height))));
            xml.Save(stream);
        }
        public void RestoreLayoutFromStream(Stream stream)
        {
            var xml = XElement.Load(stream);
            foreach (var e in xml.Elements("Panel"))
            {
                // A saved panel whose ID matches no current panel is skipped, and a missing Width
                // or Height keeps the panel's present size.
                var panel = Panels.FirstOrDefault(p => p.ID.ToString() == (string)e.Attribute("ID"));
                if (panel == null) continue;
                if (Enum.TryParse((string)e.Attribute("Dock"), out DockingStyle d)) panel.Dock = d;
                if (Enum.TryParse((string)e.Attribute("Visibility"), out DockVisibility v)) panel.Visibility = v;
                panel.Size = new Size((int?)e.Attribute("Width") ?? panel.Width, (int?)e.Attribute("Height") ?? panel.Height);
            }
        }
        public void SaveLayoutToXml(string path) { using var f = File.Create(path); SaveLayoutToStream(f); }
        public void RestoreLayoutFromXml(string path) { using var f = File.OpenRead(path); RestoreLayoutFromStream(f); }
    }

    public class StringCollection : Collection<string>
    {
        public void AddRange(string[] values) { foreach (var v in values) Add(v); }
    }
}

namespace DevExpress.XtraBars.Docking2010
{
    using DevExpress.XtraBars.Docking2010.Views;

    // Places the documents of its view (tabs) in the container control.
    public class DocumentManager : Component, ISupportInitialize
    {
        ContainerControl container;
        BaseView view;
        public DocumentManager() { }
        public DocumentManager(IContainer container) { container?.Add(this); }
        public ContainerControl ContainerControl { get => container; set { container = value; Attach(); } }
        /// <summary>
        /// Only stored: this stub never turns the MDI children of this control into documents,
        /// which DevExpress does when MdiParent is set.
        /// </summary>
        public Control MdiParent { get; set; }
        public object MenuManager { get; set; }
        public BaseView View { get => view; set { view = value; if (view != null) view.Manager = this; Attach(); } }
        /// <summary>
        /// Views added here are not attached; only the view assigned to View gets a host control in
        /// the container.
        /// </summary>
        public ViewCollection ViewCollection { get; } = new ViewCollection();
        public void BeginInit() { }
        public void EndInit() => Attach();
        void Attach()
        {
            if (container == null || view == null) return;
            var host = view.HostControl;
            if (host.Parent != container) { container.Controls.Add(host); host.BringToFront(); }
        }
    }

    public class ViewCollection : Collection<BaseView>
    {
        public void AddRange(BaseView[] views) { foreach (var v in views) Add(v); }
    }

    // The control that holds a document's control inside its tab.
    public class DocumentContainer : Panel
    {
        internal DocumentContainer(DocumentManager manager, BaseDocument document) { Manager = manager; Document = document; Dock = DockStyle.Fill; }
        public DocumentManager Manager { get; }
        public BaseDocument Document { get; }
    }
}

namespace DevExpress.XtraBars.Docking2010.Views
{
    public class DocumentEventArgs : EventArgs
    {
        public DocumentEventArgs(BaseDocument document) { Document = document; }
        public BaseDocument Document { get; }
    }
    public class DocumentCancelEventArgs : DocumentEventArgs
    {
        public DocumentCancelEventArgs(BaseDocument document) : base(document) { }
        public bool Cancel { get; set; }
    }
    public delegate void DocumentEventHandler(object sender, DocumentEventArgs e);
    public delegate void DocumentCancelEventHandler(object sender, DocumentCancelEventArgs e);

    public class BaseDocument
    {
        string caption;
        internal TabPage Page { get; set; }
        public Control Control { get; internal set; }
        public string Caption { get => caption; set { caption = value; if (Page != null) Page.Text = value; } }
        public string Header { get => Caption; set => Caption = value; }
        public ImageOptions ImageOptions { get; } = new ImageOptions();
        public object Tag { get; set; }
        public bool IsActive => Page?.Parent is TabControl t && t.SelectedTab == Page;
    }

    public class BaseDocumentCollection : IEnumerable<BaseDocument>
    {
        internal readonly List<BaseDocument> items = new List<BaseDocument>();
        public int Count => items.Count;
        public BaseDocument this[int index] => items[index];
        public IEnumerator<BaseDocument> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
    }

    public class BaseViewController
    {
        readonly BaseView view;
        internal BaseViewController(BaseView view) { this.view = view; }
        public bool Close(BaseDocument document) => view.Close(document);
        /// <summary>
        /// Always returns true in this stub, even when the document's control is not in Documents
        /// and nothing is activated.
        /// </summary>
        public bool Activate(BaseDocument document) { view.ActivateDocument(document.Control); return true; }
    }

    public class DocumentGroupProperties
    {
        readonly Func<TabControl> tabs;
        internal DocumentGroupProperties(Func<TabControl> tabs) { this.tabs = tabs; }
        bool showTabHeader = true;
        public bool ShowTabHeader
        {
            get => showTabHeader;
            set
            {
                showTabHeader = value;
                var t = tabs();
                if (!value) { t.Appearance = TabAppearance.FlatButtons; t.ItemSize = new Size(0, 1); t.SizeMode = TabSizeMode.Fixed; }
            }
        }
        /// <summary>
        /// Only stored; no document selector button exists in this stub.
        /// </summary>
        public DefaultBoolean ShowDocumentSelectorButton { get; set; }
    }

    // Documents as the tabs of a tab control; a tab closes from its context menu or with the middle button.
    public class BaseView : Component, ISupportInitialize
    {
        readonly TabControl tabs = new TabControl { Dock = DockStyle.Fill };
        public BaseView() { Controller = new BaseViewController(this); Init(); }
        public BaseView(IContainer container) : this() { container?.Add(this); }
        internal DocumentManager Manager { get; set; }
        internal Control HostControl => tabs;
        public BaseDocumentCollection Documents { get; } = new BaseDocumentCollection();
        public BaseViewController Controller { get; }
        public BaseDocument ActiveDocument => Documents.FirstOrDefault(d => d.Page == tabs.SelectedTab);
        public event DocumentEventHandler DocumentAdded;
        public event DocumentEventHandler DocumentActivated;
        public event DocumentEventHandler DocumentDeactivated;
        public event DocumentCancelEventHandler DocumentClosing;
        public event DocumentEventHandler DocumentClosed;
        public event DocumentEventHandler DocumentRemoved;
        public void BeginInit() { }
        public void EndInit() { }

        BaseDocument lastActive;
        void Init()
        {
            var menu = new ContextMenuStrip();
            var close = new ToolStripMenuItem("Κλείσιμο");
            TabPage menuPage = null;
            close.Click += (s, e) => { var d = Documents.FirstOrDefault(x => x.Page == menuPage); if (d != null) Close(d); };
            menu.Items.Add(close);
            tabs.MouseUp += (s, e) =>
            {
                var page = PageAt(e.Location);
                if (page == null) return;
                if (e.Button == MouseButtons.Middle) { var d = Documents.FirstOrDefault(x => x.Page == page); if (d != null) Close(d); }
                else if (e.Button == MouseButtons.Right) { menuPage = page; menu.Show(tabs, e.Location); }
            };
            tabs.SelectedIndexChanged += (s, e) => RaiseActivated();
        }
        TabPage PageAt(Point p)
        {
            for (int i = 0; i < tabs.TabCount; i++) if (tabs.GetTabRect(i).Contains(p)) return tabs.TabPages[i];
            return null;
        }
        void RaiseActivated()
        {
            var active = ActiveDocument;
            if (active == lastActive) return;
            if (lastActive != null && Documents.items.Contains(lastActive)) DocumentDeactivated?.Invoke(this, new DocumentEventArgs(lastActive));
            lastActive = active;
            if (active != null) DocumentActivated?.Invoke(this, new DocumentEventArgs(active));
        }

        public BaseDocument AddDocument(Control control) => AddDocument(control, control.Text);
        public BaseDocument AddDocument(Control control, string caption)
        {
            var doc = new BaseDocument { Control = control };
            var container = new DocumentContainer(Manager, doc);
            var page = new TabPage(caption ?? "");
            doc.Page = page;
            doc.Caption = caption;
            control.Dock = DockStyle.Fill;
            page.Controls.Add(container);
            Documents.items.Add(doc);
            tabs.TabPages.Add(page);
            container.Controls.Add(control);
            DocumentAdded?.Invoke(this, new DocumentEventArgs(doc));
            tabs.SelectedTab = page;
            RaiseActivated();
            return doc;
        }
        public void ActivateDocument(Control control)
        {
            var doc = Documents.FirstOrDefault(d => d.Control == control);
            if (doc == null) return;
            tabs.SelectedTab = doc.Page;
            RaiseActivated();
        }
        public void RemoveDocument(Control control) { var d = Documents.FirstOrDefault(x => x.Control == control); if (d != null) Remove(d); }
        internal bool Close(BaseDocument document)
        {
            var e = new DocumentCancelEventArgs(document);
            DocumentClosing?.Invoke(this, e);
            if (e.Cancel) return false;
            Remove(document);
            DocumentClosed?.Invoke(this, new DocumentEventArgs(document));
            document.Control?.Dispose();
            return true;
        }
        void Remove(BaseDocument document)
        {
            Documents.items.Remove(document);
            if (document.Page != null)
            {
                // A neighbour is selected first: Mono's TabControl keeps a removed selected page's place and paints no page.
                if (tabs.SelectedTab == document.Page && tabs.TabCount > 1) tabs.SelectedIndex = tabs.SelectedIndex > 0 ? tabs.SelectedIndex - 1 : 1;
                tabs.TabPages.Remove(document.Page);
                document.Page.Dispose();
            }
            DocumentRemoved?.Invoke(this, new DocumentEventArgs(document));
            RaiseActivated();
        }
    }
}

namespace DevExpress.XtraBars.Docking2010.Views.Tabbed
{
    public class Document : BaseDocument { }

    public class TabbedView : BaseView
    {
        public TabbedView() { DocumentGroupProperties = new DocumentGroupProperties(() => (TabControl)HostControl); }
        public TabbedView(IContainer container) : this() { container?.Add(this); }
        public DocumentGroupProperties DocumentGroupProperties { get; }
    }
}

namespace DevExpress.XtraBars.Docking2010.Views.WindowsUI
{
    /// <summary>
    /// A tab view like the others in this stub, unlike the DevExpress WindowsUIView, which lays
    /// documents out as tiles and full-screen pages.
    /// </summary>
    public class WindowsUIView : BaseView { }
}
